using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	/// <summary>The screens found later: the credits, the mathling wardrobe, the intros, the prototype games' menu and the other versions of listed screens.</summary>
	[Collection("engine")]
	public class LaterScreensTests
	{
		string loaded;

		void Loads()
		{
			loaded = null;
			UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
		}

		[Fact]
		public void TheCreditsCloseOnCancelWithoutClosingAgainLaterAndOtherwiseAfter30Seconds()
		{
			Scene.Fresh();
			CreditsScript credits = (CreditsScript)SceneBuilder.OpenScreen(typeof(CreditsScript));
			UIButton open = credits.creditsButtonObject.GetComponent<UIButton>();
			EngineLoop.RunFrames(1);
			Assert.False(credits.creditsPanel.activeSelf);
			AppScreen.Tap(open);
			EngineLoop.Run(5f);
			Assert.True(credits.creditsPanel.activeSelf);
			// The labels rise from their start below the view (y -2300), through the view (720 high) halfway, above it near the end.
			Assert.InRange(credits.labelsParent.transform.localPosition.y, -2000f, -1000f);
			Assert.False(credits.tapToStartButtonObject.activeSelf);
			Assert.Equal(BackButtonScript.SceneType.CreditPanel, credits.backButtonScriptObject.mSceneType);
			AppScreen.Tap(credits.creditsPanel.transform.Find("CancelButton").GetComponent<UIButton>());
			EngineLoop.Run(1f);
			Assert.False(credits.creditsPanel.activeSelf);
			Assert.True(credits.tapToStartButtonObject.activeSelf);
			Assert.Equal(BackButtonScript.SceneType.ConfirmationPage, credits.backButtonScriptObject.mSceneType);

			// Opened again: the cancelled opening's 30 s pass without closing it, its own 30 s close it.
			AppScreen.Tap(open);
			EngineLoop.Run(15f);
			Assert.InRange(credits.labelsParent.transform.localPosition.y, -360f, 360f);
			EngineLoop.Run(12f);
			Assert.True(credits.labelsParent.transform.localPosition.y > 360f);
			Assert.True(credits.creditsPanel.activeSelf);
			EngineLoop.Run(4f);
			Assert.False(credits.creditsPanel.activeSelf);
			Assert.Equal(BackButtonScript.SceneType.ConfirmationPage, credits.backButtonScriptObject.mSceneType);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void TheMockSignInOpensTheWardrobeWhereAHatIsBoughtWithCoinsTheNextRefusedForWantOfCoinsAndTheBoughtOneWorn()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				Student student = SignedIn.Student(server, "Ana", "1", 150);
				SignInMockScript signIn = (SignInMockScript)SceneBuilder.OpenScreen(typeof(SignInMockScript));
				Loads();
				GameScene.Tap(signIn.mocksignin[0].transform.Find("NextButton").gameObject, off: GameScene.OffCentre);
				Assert.Equal(new[] { false, true }, new[] { signIn.mocksignin[0].activeSelf, signIn.mocksignin[1].activeSelf });
				GameScene.Tap(signIn.mocksignin[1].transform.Find("PlayButton").gameObject, off: GameScene.OffCentre);
				EngineLoop.Run(1.5f);
				Assert.Equal("CustomizeMathling", loaded);

				CustomizeMathlingScript wardrobe = (CustomizeMathlingScript)SceneBuilder.OpenScreen(typeof(CustomizeMathlingScript));
				EngineLoop.Run(10f);
				Assert.Equal(1, PlayerPrefs.GetInt("PlayedMulti"));
				UILabel wallet = Scene.Get<UILabel>(wardrobe, "wallet_UiLabel");
				Assert.Equal("150", wallet.text);
				// The hat strip around the worn H_1: H_2, H_3, H_1, H_2, H_3; a tap on the worn (owned) one, whose collider the code
				// turns off, meets nothing and opens no shop.
				Transform strip = wardrobe.selection_Hat.GetChild(2).GetChild(0);
				GameScene.Tap(strip.GetChild(2).gameObject, off: GameScene.OffCentre);
				Assert.Null(UICamera.hoveredObject);
				EngineLoop.Run(2f);
				Assert.False(wardrobe.shop.gameObject.activeSelf);
				GameScene.Tap(strip.GetChild(3).gameObject, off: GameScene.OffCentre);
				EngineLoop.Run(2f);
				Assert.Equal("100", Scene.Get<UILabel>(wardrobe, "price").text);
				Assert.True(Scene.Get<GameObject>(wardrobe, "shop_Yay").activeSelf);
				GameScene.Tap(Scene.Get<GameObject>(wardrobe, "shop_Yay").transform.Find("BuyButton").gameObject, off: GameScene.OffCentre);
				EngineLoop.Run(3f);
				Assert.Equal(50, student.Coins);
				Assert.Equal("50", wallet.text);
				Assert.False(strip.GetChild(3).GetChild(1).gameObject.activeSelf);

				GameScene.Tap(strip.GetChild(4).gameObject, off: GameScene.OffCentre);
				EngineLoop.Run(2f);
				GameObject refused = Scene.Get<GameObject>(wardrobe, "shop_Nay");
				Assert.True(refused.activeSelf);
				Assert.Equal("You need 50 more coins to purchase this part.", refused.transform.GetChild(0).GetComponent<UILabel>().text);
				GameScene.Tap(refused.transform.Find("CloseButton").gameObject, off: GameScene.OffCentre);
				EngineLoop.Run(2f);

				// The next hat, the bought one, is worn and saved; the wardrobe goes back to the multiplayer menu.
				GameScene.Tap(wardrobe.selection_Hat.Find("Increase").gameObject, off: GameScene.OffCentre);
				EngineLoop.Run(2f);
				GameScene.Tap(wardrobe.selection_Hat.parent.Find("ConfirmButton").gameObject, off: GameScene.OffCentre);
				EngineLoop.Run(2f);
				Assert.Equal("H_2", student.CurrentOutfit[0]);
				Assert.Equal("ZapZapMulti_MainMenu", loaded);

				// Opened again, its back button goes back to the menu too.
				loaded = null;
				wardrobe = (CustomizeMathlingScript)SceneBuilder.OpenScreen(typeof(CustomizeMathlingScript));
				EngineLoop.Run(2f);
				GameScene.Tap(wardrobe.selection_Hat.parent.Find("BackButton").gameObject, off: GameScene.OffCentre);
				EngineLoop.Run(2f);
				Assert.Equal("ZapZapMulti_MainMenu", loaded);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void TheIntroIsDraggedAndTappedPageByPageToItsEndWhichGoesToTheLoginAndThePrototypesIntroGoesToTheirMenu()
		{
			Scene.Fresh();
			SceneBuilder.OpenScreen(typeof(PrototypeIntroScript));
			Loads();
			EngineLoop.Run(13f);
			Assert.Null(loaded);
			EngineLoop.Run(1f);
			Assert.Equal("protoNavigation", loaded);

			EngineLoop.Reset();
			IntroManager intro = (IntroManager)SceneBuilder.OpenScreen(typeof(IntroManager));
			Loads();
			EngineLoop.Run(1f);
			Assert.Equal("[SKIP]", intro.labelCloseButton.text);
			GameScene.AssertPressable(intro.draggableBox.gameObject);
			GameScene.DragThrough(intro.draggableBox.gameObject, intro.draggableBox.gameObject, 0f, new Vector2(-300f, 0f));
			EngineLoop.RunFrames(2);
			Assert.Equal(1, intro.currentPage);
			// A drag too short turns no page.
			GameScene.DragThrough(intro.draggableBox.gameObject, intro.draggableBox.gameObject, 0f, new Vector2(-100f, 0f));
			EngineLoop.RunFrames(2);
			Assert.Equal(1, intro.currentPage);
			AppScreen.Tap(intro.transform.Find("Next").GetComponent<UIButton>());
			EngineLoop.Run(2f);
			Assert.Equal(2, intro.currentPage);
			Assert.InRange(intro.panelMovable.transform.localPosition.x, -2 * 1440 - 2f, -2 * 1440 + 2f);
			Assert.Null(loaded);
			AppScreen.Tap(intro.panelMovable.transform.GetChild(2).Find("StartButton").GetComponent<UIButton>());
			EngineLoop.RunFrames(1);
			Assert.Equal(GameSetting.SCENE_OF_PLAYER_LOGIN, loaded);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void ThePrototypeMenusButtonsLoadTheirGamesScenes()
		{
			Scene.Fresh();
			foreach ((string button, string scene) in new[] { ("SpaceHighway", "P07_SpaceHighway_288_AL"), ("SpeedTaxi", "P02_SpaceTaxi_K_505_AL"), ("HighFiveHeight", "P24_HighFive_281_Proto") })
			{
				EngineLoop.Reset();
				Component menu = SceneBuilder.OpenScreen(typeof(ProtoNavigate));
				Loads();
				AppScreen.Tap(menu.transform.Find(button).GetComponent<UIButton>());
				EngineLoop.RunFrames(1);
				Assert.Equal(scene, loaded);
			}
			// The player opens the High Five scene by its name: its game runs, its hand pressable where drawn.
			Program.Open(new[] { loaded });
			EngineLoop.Run(1f);
			GameScene.AssertPressable(Object.FindObjectOfType<GameManager_HighFive_Proto>().hand.gameObject);
			Assert.Equal(0, EngineLoop.ExceptionCount);
			// The Shape Finder's scene, opened by its name, plays its kids' glow (a tween of their widget's height) with no exception.
			EngineLoop.Reset();
			Program.Open(new[] { "ShapeFinder_287_Proto" });
			EngineLoop.Run(2f);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void ThePrototypeMenusScenesOpenTheirGamesOnTheirPlanetsAndAdaptiveWhereTheirCodeIs()
		{
			// Space Highway's code plays no adaptive mode: its scene opens it on its planet only; the others' read the adaptive
			// manager's difficulty: each, its instruction closed, starts its round on its planet's bundled questions.
			Scene.Fresh();
			Program.Open(new[] { "P07_SpaceHighway_288_AL" });
			Assert.Equal("288", Scene.Get<string>(Object.FindObjectOfType<GameManager_SpaceHighway>(), "planetID"));
			Assert.False(GameSetting.IsAdaptiveLearningMode());
			foreach ((string scene, string planet) in new[] { ("P10_TapOnes_501_AL", "501"), ("P02_SpaceTaxi_K_504_AL", "504"), ("P02_SpaceTaxi_K_505_AL", "505"),
				("Pxx_FishingNumbers_P279_AL", "279"), ("P22_CountingStars_275_AL", "275") })
			{
				Scene.Fresh();
				Program.Open(new[] { scene });
				Assert.Equal(planet, Scene.Get<string>(Object.FindObjectOfType<GameManager_ZapZapMath>(), "planetID"));
				Assert.True(GameSetting.IsAdaptiveLearningMode());
				GameScene.CloseHint();
				Assert.True(EngineLoop.RunUntil(() => AdaptiveLearningPlay.QuestionShownAt() > 0f, 20f), scene + " showed no question");
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
			// Counting Stars's first question, each of its stars tapped where drawn, is one of its bundled level-one ones, answered right.
			GameManager_P275_Proto stars = Object.FindObjectOfType<GameManager_P275_Proto>();
			foreach (Transform star in stars.star_Parent.transform)
				GameScene.Tap(star.gameObject, 0f, GameScene.OffCentre);
			M1Games.TapButton(stars.gameObject, nameof(GameManager_P275_Proto.Button_Submit));
			Assert.True(EngineLoop.RunUntil(() => AdaptiveLearningManager.Instance.GetUserAnswerDataList().Count == 1, 20f));
			Assert.Contains(AdaptiveLearningManager.Instance.GetUserAnswerDataList()[0].question_id, new[] { "27501", "27502" });
			Assert.Equal("1", AdaptiveLearningManager.Instance.GetUserAnswerDataList()[0].correct);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void TheSecondDailyMissionPanelFillsTheRouteOfACompletedMissionShowsItsRewardAndGoesToTheNextMission()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				// The hub's scene holding this version of the panel, given the user map's missions as the hub gives its own.
				UserMap.DailyMission[] daily = HubScene.FirstMissionPassed(server);
				DailyMissionv2 missions = (DailyMissionv2)SceneBuilder.OpenScreen(typeof(DailyMissionv2));
				EngineLoop.RunFrames(1);
				missions.SetPlanet(daily[0].planet_id, daily[0].is_completed, daily[0].game_name, daily[1].planet_id, daily[1].is_completed, daily[1].game_name);
				Assert.Equal(new[] { "Planet " + daily[0].planet_id, "Planet 110" }, new[] { missions.planetgamename1.text, missions.planetgamename2.text });
				Assert.True(missions.planet2glow.activeSelf);
				Assert.Equal(Vector3.zero, missions.reward2scale.transform.localScale);
				Loads();
				AppScreen.Tap(missions.gameObject, nameof(DailyMissionv2.openpanel));
				EngineLoop.Run(1f);
				// Next while the route fills is ignored (its collider off: the tap meets the hub's walk area behind).
				GameScene.Tap(missions.nextbuttoncoll.gameObject, off: GameScene.OffCentre);
				EngineLoop.RunUntil(() => !Hub_SceneManager.isAnimating, 10f);
				Assert.Null(loaded);
				Assert.NotNull(missions.planetB.sprite2D);
				Assert.Equal(Vector3.one, missions.reward2scale.transform.localScale);
				AppScreen.Tap(missions.popUp.gameObject, nameof(DailyMissionv2.nextplanet));
				EngineLoop.RunFrames(2);
				Assert.Equal("P110_NumberBridge", loaded);
				Assert.Equal("Hub", DataManager.GetFromSceneInDailyMission());
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void TheEarlierDailyMissionPanelMovesItsPlanetChainOnToACompletedMissionsNextAndGoesThere()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				UserMap.DailyMission[] daily = HubScene.FirstMissionPassed(server);
				DailyMissiondup missions = (DailyMissiondup)SceneBuilder.OpenScreen(typeof(DailyMissiondup));
				EngineLoop.RunFrames(1);
				missions.SetPlanet(daily[0].planet_id, daily[0].is_completed, daily[0].game_name, daily[1].planet_id, daily[1].is_completed, daily[1].game_name);
				Assert.Equal("Planet " + daily[0].planet_id, missions.planetgamename.text);
				Assert.Equal(860f, missions.planetchainmove.transform.localPosition.y);
				Loads();
				AppScreen.Tap(missions.gameObject, nameof(DailyMissiondup.openpanel));
				EngineLoop.Run(1f);
				// Closing while the chain moves is ignored (its collider off: the tap meets the hub's walk area behind).
				GameScene.Tap(missions.closebuttoncoll.gameObject, off: GameScene.OffCentre);
				EngineLoop.RunUntil(() => !Hub_SceneManager.isAnimating, 10f);
				Assert.True(missions.blocker.activeSelf);
				Assert.Equal("Planet 110", missions.planetgamename.text);
				Assert.Equal(140f, missions.planetchainmove.transform.localPosition.y, 1);
				AppScreen.Tap(missions.popUp.gameObject, nameof(DailyMissiondup.nextplanet));
				EngineLoop.RunFrames(2);
				Assert.Equal("P110_NumberBridge", loaded);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void TheOlderLessonMenuPagesItsGradesOpensAGradesListOnlyOnItsPageAndPlaysItsLesson()
		{
			Scene.Fresh();
			AnimatedLessonMenuScript menu = (AnimatedLessonMenuScript)SceneBuilder.OpenScreen(typeof(AnimatedLessonMenuScript));
			EngineLoop.Run(0.5f);
			GameScene.Tap(menu.grade1VideoMenuButtonParent, off: GameScene.OffCentre);
			EngineLoop.Run(1f);
			Assert.Equal(new[] { "1", "Meaning Of The Equal Sign" }, new[] { menu.currentVideoListGrade, menu.topicButtonLabelClass.text });
			Assert.Equal(575, menu.videoListMiddleBGSpriteClass.height);
			GameScene.Tap(menu.gradeRightButtonObject, off: GameScene.OffCentre);
			EngineLoop.Run(1f);
			GameScene.Tap(menu.gradeRightButtonObject, off: GameScene.OffCentre);
			EngineLoop.Run(1f);
			Assert.Equal(3, menu.currentGradeButtonsParentPosID);
			Assert.Equal(-1100f, menu.gradeButtonsParent.transform.localPosition.x, 1);
			// Grade 2 is on no slot of the third page (scaled to nothing): a tap where it stood takes no grade.
			GameScene.Tap(menu.grade2VideoMenuButtonParent, off: GameScene.OffCentre);
			EngineLoop.Run(1f);
			Assert.Equal("0", menu.currentVideoListGrade);
			Assert.Null(UICamera.hoveredObject);
			GameScene.Tap(menu.grade4VideoMenuButtonParent, off: GameScene.OffCentre);
			EngineLoop.Run(1f);
			Assert.Equal(new[] { "4", "Multiplication of Two Two Digit Numbers" }, new[] { menu.currentVideoListGrade, menu.topicButtonLabelClass.text });
			Assert.Equal(575, menu.videoListLeftBGSpriteClass.height);
			GameScene.Tap(menu.topicButton1, off: GameScene.OffCentre);
			EngineLoop.Run(1f);
			Assert.Equal(new[] { "4", "Multiplication of Two Two Digit Numbers" }, new[] { menu.gradeDisplayLabelClass.text, menu.topicLabelClass.text });
			Assert.Equal(Vector3.one, menu.displayVideoPanel.transform.localScale);
			GameScene.Tap(menu.playVideoButtonObject, off: GameScene.OffCentre);
			EngineLoop.Run(1f);
			Assert.Equal("4", AnimatedLessonManager.currentGrade);
			// Opened again (the lesson left), its back button goes to the hub.
			EngineLoop.Reset();
			menu = (AnimatedLessonMenuScript)SceneBuilder.OpenScreen(typeof(AnimatedLessonMenuScript));
			EngineLoop.Run(0.5f);
			AppScreen.Tap(menu.gameObject, nameof(AnimatedLessonMenuScript.OnClickBackHubButton));
			EngineLoop.RunFrames(2);
			Assert.Equal("Hub", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		/// <summary>NGUI's drag of the carousel's area, pressed where it is drawn, across by the screen pixels given, then a
		/// frame for its snap back.</summary>
		static void Swipe(PlanetController carousel, float dx)
		{
			GameScene.DragThrough(carousel.objectDraggableArea, carousel.objectDraggableArea, 0f, new Vector2(dx, 0f));
			EngineLoop.RunFrames(2);
		}

		[Fact]
		public void TheCarouselPicksATappedPlanetAndTheNextOnALongDragWrappingRoundButNotOnAShortOne()
		{
			Scene.Fresh();
			PlanetController carousel = (PlanetController)SceneBuilder.OpenScreen(typeof(PlanetController));
			EngineLoop.RunFrames(2);
			// A finger put down where the planet camera draws the third planet: NGUI's ray, following it, meets the planet through
			// that camera, and the tap picks it.
			Vector2 at = carousel.planetCamera.WorldToScreenPoint(carousel.objectPlanetList[2].transform.position);
			GameScene.Finger(at, TouchPhase.Began);
			UICamera.Notify(UICamera.hoveredObject, "OnClick", null);
			GameScene.Finger(at, TouchPhase.Ended);
			Assert.Equal(2, PlanetController.currentSelectedPlanetID);
			Assert.Equal(112, PlanetController.planetTouchedID);
			GameScene.AssertPressable(carousel.objectDraggableArea);
			Swipe(carousel, -300f);
			Assert.Equal(3, PlanetController.currentSelectedPlanetID);
			Assert.Equal(85f, carousel.planetCameraPivot.transform.eulerAngles.y, 1);
			Swipe(carousel, -100f);
			Assert.Equal(3, PlanetController.currentSelectedPlanetID);
			Swipe(carousel, -300f);
			Assert.Equal(0, PlanetController.currentSelectedPlanetID);
			Swipe(carousel, 300f);
			Assert.Equal(3, PlanetController.currentSelectedPlanetID);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void TheBackKeyOnTheCreditsScreenOpensTheExitPromptAndPressedAgainClosesIt()
		{
			Scene.Fresh();
			// A new launch: no pause or exit prompt shown yet.
			BackButtonScript.isEnablePauseMenu = false;
			CreditsScript credits = (CreditsScript)SceneBuilder.OpenScreen(typeof(CreditsScript));
			EngineLoop.RunFrames(1);
			AppScreen.Tap(credits.creditsButtonObject.GetComponent<UIButton>());
			EngineLoop.Run(1f);
			AppScreen.Tap(credits.creditsPanel.transform.Find("CancelButton").GetComponent<UIButton>());
			EngineLoop.Run(1f);
			BackButtonScript back = credits.backButtonScriptObject;
			Assert.Equal(BackButtonScript.SceneType.ConfirmationPage, back.mSceneType);
			for (int press = 1; press <= 2; press++)
			{
				Input.SetKey(KeyCode.Escape, true);
				EngineLoop.RunFrames(1);
				Input.SetKey(KeyCode.Escape, false);
				EngineLoop.RunFrames(1);
				Assert.Equal(press == 1, back.exitGamePanel.activeSelf);
			}
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}
	}
}
