using System.Linq;
using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class PlanetMenuTests
	{
		[Fact]
		public void PlanetMenuShowsTheUserMapsStarsAndTheSystemMenuEntersOnlyAnUnlockedPlanetsScene()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				SignedIn.Student(server, "Ana", "1", 300);
				// The pass earns its coins and its daily mission's (110 is one).
				HubScene.PostResult("110", true, 3);
				HubScene.PostResult("120", false, 2);
				PlanetSelectionMenuV4 menu = (PlanetSelectionMenuV4)SceneBuilder.OpenScreen(typeof(PlanetSelectionMenuV4));
				EngineLoop.Run(2f);
				Assert.Equal(new[] { "3", "450" }, new[] { Scene.Get<UILabel>(menu, "totalBestStarLabel").text, Scene.Get<UILabel>(menu, "userCoinLabel").text });
				// Each planet of the map starts at the difficulty of its stars.
				Assert.Equal(new[] { "3", "1" }, new[] { GameSetting.GetPlanetDiff("110"), GameSetting.GetPlanetDiff("120") });

				// A new save opens the system menu with its intro, which, skipped, gives the save its gender and marks it seen.
				EngineLoop.Reset();
				SystemMenuV4 system = (SystemMenuV4)SceneBuilder.OpenScreen(typeof(SystemMenuV4));
				EngineLoop.Run(1f);
				Assert.True(system.objectPanelIntroCutscene.activeSelf);
				M1Games.TapButton(system.objectPanelIntroCutscene, nameof(SystemMenuV4.SkipCutscene));
				EngineLoop.Run(5f);
				GameSystemDataManagement.Load();
				Assert.Equal(new object[] { true, 1 }, new object[] { GameSystemDataManagement_Data.data.seenIntro, GameSystemDataManagement_Data.data.playerGender });
				// The ship starts within reach of a locked planet, an open one further right.
				SystemMenuV4_PlanetInfo[] planets = Object.FindObjectsOfType<SystemMenuV4_PlanetInfo>();
				SystemMenuV4_PlanetInfo open = System.Array.Find(planets, planet => !planet.isLocked), locked = System.Array.Find(planets, planet => planet.isLocked);
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				AppScreen.Tap(locked.GetComponent<UIButton>());
				EngineLoop.Run(2f);
				Assert.False(system.objectButtonEnterPlanet.activeSelf);
				Assert.Null(loaded);

				// A finger held on the screen right of the ship fires its thruster and steers it there, within reach of the open planet.
				float start = system.objectPlayerShip.transform.localPosition.x;
				Hold(new Vector2(Screen.width / 2f + 400f, Screen.height / 2f), 4f);
				EngineLoop.Run(2f);
				Assert.InRange(system.objectPlayerShip.transform.localPosition.x - start, 250f, 650f);
				Assert.True(system.objectButtonEnterPlanet.activeSelf);
				Assert.Equal(open.planetInfoHeader, system.labelPlanetInfoHeader.text);
				M1Games.TapButton(system.gameObject, nameof(SystemMenuV4.EnterSelectedPlanet));
				EngineLoop.RunUntil(() => loaded != null, 20f);
				Assert.Equal(open.planetSceneName, loaded);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void TheMenuOpensWithNoPopUpAndAfterAPracticeModeSignInWithOnlyItsDescriptionClosedByOneTap()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				SignedIn.Student(server, "Ana", "1");
				PlanetSelectionMenuV4 menu = (PlanetSelectionMenuV4)SceneBuilder.OpenScreen(typeof(PlanetSelectionMenuV4));
				EngineLoop.Run(2f);
				Assert.Empty(menu.GetComponentsInChildren<PopUpMessageBox>());
				// No button is drawn at the screen's middle: a press there meets none.
				Input.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f));
				EngineLoop.RunFrames(2);
				Assert.Null(UICamera.hoveredObject?.GetComponent<UIButton>());
				// The profile login's practice-mode sign-in (its test) leaves the login scene in practice mode, her map kept by the menu.
				EngineLoop.Reset();
				UserProfileManager.SetCurrentPlayerLoginMode(UserProfileManager.PlayerLoginMode.PRACTICE);
				SceneTransition.lastScene = GameSetting.SCENE_OF_PLAYER_LOGIN;
				menu = (PlanetSelectionMenuV4)SceneBuilder.OpenScreen(typeof(PlanetSelectionMenuV4));
				EngineLoop.Run(2f);
				PopUpMessageBox description = Scene.Get<PopUpMessageBox>(menu, "practiceModeDescriptionPopUp");
				Assert.Equal(new[] { description }, menu.GetComponentsInChildren<PopUpMessageBox>());
				AppScreen.Tap(description.gameObject, nameof(PopUpMessageBox.Close));
				EngineLoop.Run(1f);
				Assert.False(description.gameObject.activeSelf);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void ANewStudentPicksASubsystemOfTheGradesSystemAndAPlanetItListsKeepsHigherDifficultiesLockedAndPlayLoadsItsScene()
		{
			using (Server server = ServerStandIn.Start())
			{
				SubsystemSelectModifier system = GradesSystem(server, "Ana", "1", out UserInformationWindow window);
				GameObject first = system.subsystemButtonList[0].gameObject;
				GameScene.Tap(first, off: GameScene.OffCentre);
				Assert.Same(first, UICamera.hoveredObject);
				EngineLoop.Run(3f);
				// Its first subsystem's planets, the grade's first three, none played.
				PlanetDisplayAndSelect planets = window.planetManager;
				Assert.Equal(new[] { 110, 111, 119 }, planets.objectPlanetList.ConvertAll(planet => planet.planetID));
				Assert.Equal("0", planets.selectedPlanetStar);
				// A drag across the systems, pressed where their scroll view is drawn beside the subsystems, puts the planets away; the
				// subsystem, tapped again, lists them.
				DragAcross(window.systemBoxScrollViewPanel.gameObject, new Vector2(1750f, 860f), -300f);
				EngineLoop.Run(2f);
				Assert.Empty(planets.objectPlanetList);
				GameScene.Tap(first, off: GameScene.OffCentre);
				EngineLoop.Run(3f);
				Assert.Equal(3, planets.objectPlanetList.Count);

				// A drag across the planets turns the ring to the next one, back again, and a tap picks the one in front.
				GameScene.DragThrough(planets.objectDraggableArea, planets.objectDraggableArea, 0f, new Vector2(-300f, 0f));
				EngineLoop.Run(2f);
				Assert.Equal("Shape Collector", planets.labelPlanetName.text);
				GameScene.DragThrough(planets.objectDraggableArea, planets.objectDraggableArea, 0f, new Vector2(300f, 0f));
				EngineLoop.Run(2f);
				M1Games.TapButton(planets.gameObject, nameof(PlanetDisplayAndSelect.PlanetTouch));
				EngineLoop.Run(1f);
				Assert.Equal(110, PlanetDisplayAndSelect.planetTouchedID);
				// Difficulty 2, its circle tapped, stays locked with no star; difficulty 1 is played by Play, which stands still where
				// the avatar stopped, frame after frame.
				AppScreen.Tap(planets.spriteCircleDifficulty[1]);
				Assert.Equal(1, planets.currentStar);
				string loaded = Play(planets);
				Assert.Equal("P110_NumberBridge", loaded);
				Assert.Equal("1", PlayerPrefs.GetString("playerSelectedDiff"));
				// The player opens the planet's game by the scene's name.
				Program.Open(new[] { loaded });
				Assert.Equal("110", Scene.Get<string>(Object.FindObjectOfType<GameManager_P110>(), "planetID"));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void AKindergartenPlanetThatNoGamesClassNamesIsPlayedInTheSceneThatNamesIt()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				SignedIn.SignedUp(server, "Kai", "K");
				UserInformationWindow window = UserInformationWindowTests.Open();
				SubsystemSelectModifier system = window.systemBoxScrollViewPanel.transform.Find("SystemBox0").GetComponent<SubsystemSelectModifier>();
				// Tap Ones (planet 501, P10_TapOnes_501_AL's) stands alone in the second subsystem.
				GameScene.Tap(system.subsystemButtonList[1].gameObject, off: GameScene.OffCentre);
				EngineLoop.Run(3f);
				PlanetDisplayAndSelect planets = window.planetManager;
				Assert.Equal(new[] { 501 }, planets.objectPlanetList.ConvertAll(planet => planet.planetID));
				M1Games.TapButton(planets.gameObject, nameof(PlanetDisplayAndSelect.PlanetTouch));
				EngineLoop.Run(1f);
				Assert.Equal("P10_TapOnes_501_AL", Play(planets));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void AGradeSixStudentSeesTheGradesSystemAndEntersIt()
		{
			using (Server server = ServerStandIn.Start())
			{
				// The grade, built last, shows its system's row as the others do; its first subsystem, tapped where drawn, lists its planets.
				SubsystemSelectModifier system = GradesSystem(server, "Di", "6", out UserInformationWindow window);
				GameObject first = system.subsystemButtonList[0].gameObject;
				GameScene.AssertDrawn(first);
				AppScreen.Tap(first);
				EngineLoop.Run(3f);
				Assert.NotEmpty(window.planetManager.objectPlanetList);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void AGradeFourStudentsPlanetPickedByTapsPlaysItsGame()
		{
			using (Server server = ServerStandIn.Start())
			{
				SubsystemSelectModifier system = GradesSystem(server, "Ben", "4", out UserInformationWindow window);
				AppScreen.Tap(system.subsystemButtonList[0]);
				EngineLoop.Run(3f);
				PlanetDisplayAndSelect planets = window.planetManager;
				Assert.Equal(new[] { 135, 142, 185, 210 }, planets.objectPlanetList.ConvertAll(planet => planet.planetID));
				// The ring turned to the next planet, Battery Fractions (142), which a tap picks; Play, tapped where drawn, loads its game.
				GameScene.DragThrough(planets.objectDraggableArea, planets.objectDraggableArea, 0f, new Vector2(-300f, 0f));
				EngineLoop.Run(2f);
				Assert.Equal("Battery Fractions", planets.labelPlanetName.text);
				AppScreen.Tap(planets.objectDraggableArea);
				EngineLoop.Run(1f);
				Assert.Equal(142, PlanetDisplayAndSelect.planetTouchedID);
				string loaded = Play(planets);
				Assert.Equal(nameof(P14_GameManager_142), loaded);
				Assert.Same(typeof(P14_GameManager_142), SceneBuilder.FindType(loaded));
				// Back on the menu, the subsystem played is shown again, its planets listed, frame after frame with nothing thrown.
				window = UserInformationWindowTests.Open();
				EngineLoop.Run(2f);
				Assert.Equal(4, window.planetManager.objectPlanetList.Count);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void AGradeThreeStudentsUnsubscribedGradeShowsGiftBoxesInPlaceOfItsEmptySubsystemsAndOneTappedShowsTheUnlockMoreGamesPopUp()
		{
			using (Server server = ServerStandIn.Start())
			{
				// The student's grade, unsubscribed, is locked: its second system (one planet, in its first subsystem) shows a gift
				// box in place of each other subsystem, right of the screen until the systems are dragged across.
				GradesSystem(server, "Cy", "3", out UserInformationWindow window);
				SubsystemSelectModifier system = window.systemBoxScrollViewPanel.transform.Find("SystemBox1").GetComponent<SubsystemSelectModifier>();
				Assert.Equal("System 305", system.labelSystemName.text);
				Assert.Equal(new[] { false, true, true, true }, System.Array.ConvertAll(system.signUpGiftBoxList, gift => gift.gameObject.activeSelf));
				// The table of contents, opened and closed by taps where drawn, clear of the boxes; the profile's button then shows
				// the unpaid profile's window alone.
				AppScreen.Tap(window.button_TOC);
				EngineLoop.Run(1f);
				Assert.True(window.displayTableOfContents);
				AppScreen.Tap(window.panelTableOfContentsButton, nameof(UserInformationWindow.HideTableOfContents));
				Assert.False(window.displayTableOfContents);
				EngineLoop.Run(1f);
				AppScreen.Tap(window.gameObject, nameof(UserInformationWindow.ShowUserFeatures));
				EngineLoop.Run(1f);
				Assert.Equal(new[] { true, false }, System.Array.ConvertAll(window.windowUserFeatures, features => features.activeInHierarchy));
				AppScreen.Tap(window.panelUserFeatures, nameof(UserInformationWindow.HideUserFeatures));
				EngineLoop.Run(1f);
				DragAcross(window.systemBoxScrollViewPanel.gameObject, new Vector2(1750f, 760f), -1200f);
				EngineLoop.Run(2f);
				GameObject gift = system.signUpGiftBoxList[1].gameObject;
				GameScene.AssertDrawn(gift);
				Assert.False(window.tweenerUnlockMoreGamesPopup.gameObject.activeInHierarchy);
				AppScreen.Tap(gift);
				EngineLoop.Run(1f);
				Assert.True(window.tweenerUnlockMoreGamesPopup.gameObject.activeInHierarchy);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void TheSystemMenusRecordsJigsawPiecesAndSettingsAreOpenedTurnedAndClosedByTaps()
		{
			Scene.Fresh();
			SystemMenuV4 menu = (SystemMenuV4)SceneBuilder.OpenScreen(typeof(SystemMenuV4));
			EngineLoop.Run(1f);
			M1Games.TapButton(menu.objectPanelIntroCutscene, nameof(SystemMenuV4.SkipCutscene));
			EngineLoop.Run(5f);
			// The records: each tab shows its page; on the ships' one the next ship slides in from the right, the one before from the
			// left (the one ship there is); cancel puts the records away.
			GameObject records = menu.objectPanelPlayerRecords;
			AppScreen.Tap(menu.gameObject, nameof(SystemMenuV4.PanelRecordsOpen));
			EngineLoop.Run(1f);
			Assert.True(records.activeSelf);
			for (int tab = 2; tab >= 0; tab--)
			{
				AppScreen.Tap(records, "PanelRecordsSwitchTab" + tab);
				Assert.Equal(new[] { tab == 0, tab == 1, tab == 2 }, System.Array.ConvertAll(menu.objectPanelPlayerRecordsTab, page => page.activeSelf));
			}
			AppScreen.Tap(records, "PanelRecordsSwitchTab1");
			AppScreen.Tap(records, nameof(SystemMenuV4.PanelRecordsChangeShipNext));
			Assert.Equal(300f, menu.panelScrollViewPlayerShip.transform.localPosition.x);
			EngineLoop.Run(1f);
			AppScreen.Tap(records, nameof(SystemMenuV4.PanelRecordsChangeShipPrev));
			Assert.Equal(-300f, menu.panelScrollViewPlayerShip.transform.localPosition.x);
			Assert.Equal("Default", menu.labelPlayerShipName.text);
			AppScreen.Tap(records, nameof(SystemMenuV4.PanelRecordsCloseNoShipChange));
			Assert.False(records.activeSelf);

			// The jigsaw pieces: a page on and back, the puzzle zoomed in (its back button hides) and out, then put away.
			GameObject jigsaw = menu.panelJigsawPuzzlePieces.gameObject;
			AppScreen.Tap(menu.gameObject, nameof(SystemMenuV4.PanelJigsawPuzzlePiecesOpen));
			EngineLoop.Run(1f);
			AppScreen.Tap(jigsaw, nameof(SystemMenuV4.PanelJigsawPuzzlePiecesPageNext));
			Assert.Equal(1, GameSystemDataManagement_Data.data.jigsawPuzzlePiecesPageCurrent);
			AppScreen.Tap(jigsaw, nameof(SystemMenuV4.PanelJigsawPuzzlePiecesPagePrev));
			Assert.Equal(0, GameSystemDataManagement_Data.data.jigsawPuzzlePiecesPageCurrent);
			AppScreen.Tap(jigsaw, nameof(SystemMenuV4.PanelJigsawPuzzlePiecesZoom));
			EngineLoop.Run(1f);
			Assert.False(menu.objectJigsawPuzzleButtonBack.activeSelf);
			AppScreen.Tap(jigsaw, nameof(SystemMenuV4.PanelJigsawPuzzlePiecesZoom));
			EngineLoop.Run(1f);
			AppScreen.Tap(menu.objectJigsawPuzzleButtonBack);
			Assert.False(jigsaw.activeSelf);

			// The settings: the name change keeps an empty name's window open and takes a name; the reset asks a parent, who answers
			// wrong and cancels; the language's pop-up, opened three times, switches to Chinese, back to English, and closes, each
			// tapped where drawn; the credits load their scene.
			GameObject settings = menu.panelSettings.gameObject;
			AppScreen.Tap(menu.gameObject, nameof(SystemMenuV4.PanelSettingsOpen));
			EngineLoop.Run(1f);
			AppScreen.Tap(settings, nameof(SystemMenuV4.PanelSettingsNameChangeOpen));
			GameObject nameChange = menu.panelSettingsNameChange.gameObject;
			AppScreen.Type(menu.inputSettingsNameChange, "");
			AppScreen.Tap(nameChange, nameof(SystemMenuV4.PanelSettingsNameChangeClose));
			Assert.True(nameChange.activeSelf);
			AppScreen.Type(menu.inputSettingsNameChange, "Zed");
			AppScreen.Tap(nameChange, nameof(SystemMenuV4.PanelSettingsNameChangeClose));
			Assert.False(nameChange.activeSelf);
			Assert.Equal("Zed", PlayerPrefs.GetString("title_username"));
			AppScreen.Tap(settings, nameof(SystemMenuV4.PanelResetConfirmOpen));
			AppScreen.Tap(menu.tweenerWindowResetConfirm.gameObject, nameof(SystemMenuV4.PerformGameReset));
			EngineLoop.Run(1f);
			Assert.True(menu.objectWindowResetParentGate.activeSelf);
			AppScreen.Type(menu.inputWindowParentGateAnswer, "1");
			AppScreen.Tap(menu.objectWindowResetParentGate, nameof(SystemMenuV4.SubmitParentGateAnswer));
			EngineLoop.Run(1f);
			Assert.Equal("Incorrect answer.", menu.labelNotificationWindow.text);
			AppScreen.Tap(menu.objectWindowResetParentGate, nameof(SystemMenuV4.ParentGateCancel));
			Assert.False(menu.objectWindowResetParentGate.activeSelf);
			AppScreen.Tap(menu.tweenerWindowResetConfirm.gameObject, nameof(SystemMenuV4.PanelResetConfirmClose));
			foreach ((string button, string language) in new[] { ("Button_Chinese", "zh-CN"), ("Button_English", "en-us"), ("Button_Close", "en-us") })
			{
				AppScreen.Tap(settings, nameof(SystemMenuV4.PanelSettingsLanguageSelectionOpen));
				EvraRa_LanguagePopUp popUp = Object.FindObjectOfType<EvraRa_LanguagePopUp>();
				AppScreen.Tap(popUp.transform.Find(button).gameObject);
				EngineLoop.RunFrames(1);
				Assert.True(popUp == null);
				Assert.Equal(language, I2.Loc.LocalizationManager.CurrentLanguageCode);
			}
			string loaded = null;
			UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
			AppScreen.Tap(settings, nameof(SystemMenuV4.GoToCreditsScene));
			EngineLoop.RunUntil(() => loaded != null, 10f);
			Assert.Equal(menu.creditsSceneName, loaded);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void TheSystemMenusResetAnsweredRightAtItsParentGateWipesTheSavedRecordsShipsAndProgressButADownloadedBundlesAndLoadsTheTitle()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				SignedIn.Student(server, "Ana", "1");
				// Grade 1's games, downloaded before: the records their downloader keeps of the bundle.
				const string bundlePath = "CachedPremiumContentAssetBundleFilePath_grade_1_games_al.dlc", bundlePatch = "CachedPremiumContentAssetBundlePatchNumber_grade_1_games_al.dlc";
				PlayerPrefs.SetString(bundlePath, "https://origin.assets.example/premium_content_v2/p3/grade_1_games_al.dlc");
				PlayerPrefs.SetInt(bundlePatch, 3);
				// The Chinese font's bundle, downloaded before: the records its font manager keeps of it.
				const string fontPath = "DownloadedChineseFontPathKey", fontVersion = "DownloadedChineseFontPathVersion";
				PlayerPrefs.SetString(fontPath, "font_file/chinese_font/" + AssetBundles.Utility.GetPlatformName() + "/chinese_font_v1");
				PlayerPrefs.SetInt(fontVersion, 1);
				// The intro skipped, the ship used from the records and a name given in the settings are saved.
				SystemMenuV4 menu = (SystemMenuV4)SceneBuilder.OpenScreen(typeof(SystemMenuV4));
				EngineLoop.Run(1f);
				M1Games.TapButton(menu.objectPanelIntroCutscene, nameof(SystemMenuV4.SkipCutscene));
				EngineLoop.Run(5f);
				AppScreen.Tap(menu.gameObject, nameof(SystemMenuV4.PanelRecordsOpen));
				EngineLoop.Run(1f);
				AppScreen.Tap(menu.objectPanelPlayerRecords, "PanelRecordsSwitchTab1");
				AppScreen.Tap(menu.objectPlayerShipUseButton[1]);
				GameObject settings = menu.panelSettings.gameObject;
				AppScreen.Tap(menu.gameObject, nameof(SystemMenuV4.PanelSettingsOpen));
				EngineLoop.Run(1f);
				AppScreen.Tap(settings, nameof(SystemMenuV4.PanelSettingsNameChangeOpen));
				AppScreen.Type(menu.inputSettingsNameChange, "Zed");
				AppScreen.Tap(menu.panelSettingsNameChange.gameObject, nameof(SystemMenuV4.PanelSettingsNameChangeClose));
				Assert.Contains("\"seenIntro\":true", PlayerPrefs.GetString("ana123_PlayerInfo"));
				Assert.Equal("Zed", PlayerPrefs.GetString("title_username"));

				// The reset, confirmed, asks a parent, who answers right: the title loads with all that gone but the bundles' records.
				AppScreen.Tap(settings, nameof(SystemMenuV4.PanelResetConfirmOpen));
				AppScreen.Tap(menu.tweenerWindowResetConfirm.gameObject, nameof(SystemMenuV4.PerformGameReset));
				EngineLoop.Run(1f);
				AppScreen.Type(menu.inputWindowParentGateAnswer, (5 * int.Parse(menu.labelWindowParentGateMessage.text.Split(' ')[2])).ToString());
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				AppScreen.Tap(menu.objectWindowResetParentGate, nameof(SystemMenuV4.SubmitParentGateAnswer));
				EngineLoop.RunUntil(() => loaded != null, 10f);
				Assert.Equal(menu.stringSceneNameTitle, loaded);
				Assert.Equal(new[] { false, false, false }, new[] { "ana123_PlayerInfo", "title_username", "X-game-code" }.Select(PlayerPrefs.HasKey));
				Assert.Equal(("https://origin.assets.example/premium_content_v2/p3/grade_1_games_al.dlc", 3), (PlayerPrefs.GetString(bundlePath), PlayerPrefs.GetInt(bundlePatch)));
				Assert.Equal(("font_file/chinese_font/" + AssetBundles.Utility.GetPlatformName() + "/chinese_font_v1", 1), (PlayerPrefs.GetString(fontPath), PlayerPrefs.GetInt(fontVersion)));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		/// <summary>A new student of the grade on the planet menu: its first system's box, the grade's (System N01).</summary>
		static SubsystemSelectModifier GradesSystem(Server server, string name, string grade, out UserInformationWindow window)
		{
			Scene.Fresh();
			SignedIn.SignedUp(server, name, grade);
			window = UserInformationWindowTests.Open();
			SubsystemSelectModifier system = window.systemBoxScrollViewPanel.transform.Find("SystemBox0").GetComponent<SubsystemSelectModifier>();
			Assert.Equal("System " + grade + "01", system.labelSystemName.text);
			return system;
		}

		/// <summary>The planets' Play, which stands at one place on the screen frame after frame, tapped where drawn: the scene it
		/// loads.</summary>
		static string Play(PlanetDisplayAndSelect planets)
		{
			string loaded = null;
			UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
			Vector3 drawn = planets.buttonPlay.transform.position;
			for (int frame = 0; frame < 3; frame++)
			{
				EngineLoop.RunFrames(1);
				Assert.Equal(drawn, planets.buttonPlay.transform.position);
			}
			AppScreen.Tap(planets.buttonPlay);
			EngineLoop.RunUntil(() => loaded != null, 10f);
			return loaded;
		}

		/// <summary>A finger held on the screen at the point for the seconds given, as NGUI sends it: what its ray meets there
		/// pressed as it goes down, released as it lifts.</summary>
		static void Hold(Vector2 at, float seconds)
		{
			GameScene.Finger(GameScene.Aimed(at, "the finger"), TouchPhase.Began);
			GameObject pressed = UICamera.hoveredObject;
			UICamera.Notify(pressed, "OnPress", true);
			GameScene.Finger(at, TouchPhase.Stationary);
			EngineLoop.Run(seconds);
			GameScene.Finger(at, TouchPhase.Ended);
			UICamera.Notify(pressed, "OnPress", false);
			Input.SetTouches();
		}

		/// <summary>NGUI's drag of the part by a finger, put down at the screen point (where the ray meets the part) and moved
		/// across by the screen pixels given in 15 steps, NGUI's touch carrying each step's move, then lifted.</summary>
		static void DragAcross(GameObject part, Vector2 at, float dx)
		{
			GameScene.Finger(GameScene.Aimed(at, part.name), TouchPhase.Began);
			Assert.Same(part, UICamera.hoveredObject);
			UICamera.currentTouch = new UICamera.MouseOrTouch { pressed = part, delta = new Vector2(dx / 15f, 0f) };
			UICamera.Notify(part, "OnPress", true);
			for (int step = 1; step <= 15; step++)
			{
				UICamera.Notify(part, "OnDrag", UICamera.currentTouch.delta);
				GameScene.Finger(GameScene.Aimed(at + UICamera.currentTouch.delta * step, part.name), TouchPhase.Moved);
			}
			UICamera.Notify(part, "OnPress", false);
			UICamera.currentTouch = null;
			Input.SetTouches();
		}
	}
}
