using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class HubTests
	{
		[Fact]
		public void DailyLoginRewardAndAPassedGamesCoinsAreAddedOnTheServerAndShownInTheHub()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.AnnouncementVersion = null;
				Student student = SignedIn.Student(server, "Ana", "1", 900);
				HubScene.Regular(student);
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				// The separated app's play button, tapped where drawn, checks the student in.
				AppScreen.Tap(SceneBuilder.OpenScreen(typeof(SappLogin)).transform.Find("PlayButton").gameObject);
				EngineLoop.Run(1f);
				Assert.Equal("Hub_Intro", loaded);
				Assert.Equal(950, student.Coins);
				Assert.Equal(50, PlayerPrefs.GetInt("ana123loginreward"));

				// A failed game earns nothing; a passed one its coins (111 is no daily mission's planet).
				HubScene.PostResult("111", false);
				Assert.Equal(950, student.Coins);
				HubScene.PostResult("111", true);
				Assert.Equal(1000, student.Coins);

				EngineLoop.Reset();
				Assert.Equal("1000", HubScene.Open().list_CoinLabels[0].text);
				DailyLoginRewardSystem daily = HubScene.Part<DailyLoginRewardSystem>();
				Assert.Equal("50", daily.todaycoinlabel.text);
				Assert.Equal("950", daily.fakecoinlabel.text);
				Assert.True(daily.todaycoin.activeSelf);
				AppScreen.Tap(daily.tapcoll.GetComponent<UIButton>());
				EngineLoop.Run(3.5f);
				Assert.Equal("1000", daily.fakecoinlabel.text);
				Assert.Equal(0, PlayerPrefs.GetInt("ana123loginreward"));
				// The next tap collects it: the panel folds away, and a press there meets the hub's walk area.
				AppScreen.Tap(daily.tapcoll.GetComponent<UIButton>());
				EngineLoop.Run(1f);
				GameScene.PointAt(daily.tapcoll.gameObject);
				Assert.Same(HubScene.Part<Hub_AreaManager>().gameObject, UICamera.hoveredObject);
				// Its button at the screen's top opens the panel again, and a tap there folds it.
				AppScreen.Tap(UICamera.mainCamera.gameObject, nameof(DailyLoginRewardSystem.openpanel));
				EngineLoop.Run(1f);
				AppScreen.Tap(daily.tapcoll.GetComponent<UIButton>());
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void DailyMissionsOfTheUserMapAreCompletedByPassedGamesEarnTheirCoinsAndBothTogetherAdd500Coins()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.AnnouncementVersion = null;
				Student student = SignedIn.Student(server, "Ana", "1", 900);
				HubScene.Regular(student);
				DailyMission missions = HubScene.Open().dailyMission;
				string first = missions.pid1.ToString(), second = missions.pid2.ToString();
				Assert.Equal(new[] { "Planet " + first, "Planet " + second }, new[] { missions.planetgamename1.text, missions.planetgamename2.text });
				// The panel opens on the missions' planets as the planet listings hold them (the second is Number Bridge's);
				// next, with no mission done, goes to the first mission's game.
				AppScreen.Tap(missions.gameObject, nameof(DailyMission.openpanel));
				EngineLoop.Run(2f);
				Assert.NotNull(missions.planetA.sprite2D);
				Assert.NotNull(missions.planetB.sprite2D);
				AppScreen.Tap(missions.popUp.gameObject, nameof(DailyMission.nextplanet));
				EngineLoop.RunFrames(2);
				Assert.Equal("P107_MegaBuilder", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
				HubScene.PostResult(first, false);
				EngineLoop.Reset();
				missions = HubScene.Open().dailyMission;
				Assert.True(missions.planet1glow.activeSelf);
				Assert.False(missions.planet3glow.activeSelf);

				// A pass completes its mission: the pass's coins and the mission's, which the hub's total holds.
				HubScene.PostResult(first, true);
				Assert.Equal(1050, student.Coins);
				EngineLoop.Reset();
				Hub_SceneManager hub = HubScene.Open();
				Assert.True(hub.dailyMission.planet2glow.activeSelf);
				Assert.Equal("1050", hub.list_CoinLabels[0].text);
				HubScene.OpenMissions(hub);
				Assert.Equal("1", PlayerPrefs.GetString("ana123mission1_id&completed"));
				AppScreen.Tap(hub.dailyMission.popUp.gameObject, nameof(DailyMission.nextplanet));
				EngineLoop.RunFrames(2);
				Assert.Equal("P110_NumberBridge", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

				// The second pass adds both missions' 500 once: the panel's sequence ends on the server's coins, the hub unlocked.
				HubScene.PostResult(second, true);
				Assert.Equal(1200, student.Coins);
				EngineLoop.Reset();
				hub = HubScene.Open();
				Assert.True(hub.dailyMission.planet3glow.activeSelf);
				HubScene.OpenMissions(hub);
				Assert.False(Hub_SceneManager.isAnimating);
				Assert.True(hub.dailyMission.closebuttoncoll.enabled);
				Assert.Equal(new[] { "1700", "1700" }, new[] { student.Coins.ToString(), hub.list_CoinLabels[0].text });
				Assert.Equal("1", PlayerPrefs.GetString("ana123mission2_id&completed"));
				EngineLoop.Reset();
				Assert.Equal("1700", HubScene.Open().list_CoinLabels[0].text);
				Assert.Equal(1700, student.Coins);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void DailyMissionsBothPassedBeforeThePanelOpensLeaveNextIdleAndClosePuttingThePanelAway()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.AnnouncementVersion = null;
				HubScene.Regular(SignedIn.Student(server, "Ana", "1", 900));
				DailyMission missions = HubScene.Open().dailyMission;
				HubScene.PostResult(missions.pid1.ToString(), true);
				HubScene.PostResult(missions.pid2.ToString(), true);
				EngineLoop.Reset();
				Hub_SceneManager hub = HubScene.Open();
				HubScene.OpenMissions(hub);
				Assert.True(hub.dailyMission.blocker.activeSelf);
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				// No mission is left: next, tapped twice, opens no game, and close still puts the panel away.
				for (int tap = 0; tap < 2; tap++)
				{
					AppScreen.Tap(hub.dailyMission.popUp.gameObject, nameof(DailyMission.nextplanet));
					EngineLoop.RunFrames(2);
				}
				Assert.Null(loaded);
				AppScreen.Tap(hub.dailyMission.popUp.gameObject, nameof(DailyMission.closepanel));
				EngineLoop.Run(2f);
				Assert.False(hub.dailyMission.blocker.activeSelf);
				Assert.False(Hub_SceneManager.isAnimating);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void SpaceshipFloorsAndGachaItemsSpendCoinsOnTheServerAndAFloorWithoutEnoughCoinsIsRefused()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.AnnouncementVersion = null;
				Student student = SignedIn.Student(server, "Ana", "1", 650);
				HubScene.Regular(student);
				Hub_SceneManager hub = HubScene.Open();
				GachaManager gacha = HubScene.Part<GachaManager>();
				Hub_RewardSystem rewards = hub.hub_RewardSystem;
				Floor first = rewards.list_Floors[0], second = rewards.list_Floors[1];
				AppScreen.Tap(first.building_Locked);
				EngineLoop.Run(2f);
				Assert.Equal(" 500", rewards.popUp_Label.text);
				AppScreen.Tap(rewards.popUp_ConfirmBuild, nameof(Hub_RewardSystem.BuildBuildingToBuild));
				EngineLoop.Run(10f);
				Assert.Equal(new[] { "1" }, student.UnlockedFloors);
				Assert.Equal(150, student.Coins);
				Assert.True(first.building_Unlocked.activeSelf);
				Assert.Equal("150", hub.list_CoinLabels[0].text);
				// The built floor's pop-up is closed by its OK.
				Assert.True(rewards.popUp_BuildingUnlocked.activeSelf);
				AppScreen.Tap(rewards.popUp_BuildingUnlocked, nameof(Hub_RewardSystem.BuildingUnlocked_Close));
				EngineLoop.Run(2f);
				Assert.False(rewards.popUp_BuildingUnlocked.activeSelf);

				// The gift box of the new floor gives its first item; the second floor costs more than is left.
				AppScreen.Tap(first.list_ItemTypes[0].giftbox);
				EngineLoop.Run(1f);
				Assert.True(first.list_ItemTypes[0].list_Items[0].obj.activeSelf);
				AppScreen.Tap(second.building_Locked);
				EngineLoop.Run(2f);
				Assert.Equal(1, Hub_RewardSystem.buildingToBuildInt);
				AppScreen.Tap(rewards.popUp_ConfirmBuild, nameof(Hub_RewardSystem.BuildBuildingToBuild));
				EngineLoop.Run(3f);
				Assert.True(hub.notEnoughCoins.activeSelf);
				Assert.Equal(new[] { "1" }, student.UnlockedFloors);
				AppScreen.Tap(hub.notEnoughCoins, nameof(Hub_SceneManager.NotEnoughCoins_Close));
				EngineLoop.Run(2f);
				Assert.False(hub.notEnoughCoins.activeSelf);

				// The built floor is edited: its item opens the item panel, whose close puts it away; the gacha called there
				// is closed, called again and played.
				AppScreen.Tap(first.building_Unlocked);
				EngineLoop.Run(3f);
				GameObject firstItem = first.list_ItemTypes[0].list_Items[0].obj;
				AppScreen.Tap(firstItem);
				EngineLoop.Run(3f);
				Assert.True(rewards.ui.gameObject.activeSelf);
				AppScreen.Tap(rewards.ui.gameObject, nameof(Hub_RewardSystem.ItemEdit_Close));
				EngineLoop.Run(3f);
				Assert.False(rewards.ui.gameObject.activeSelf);
				AppScreen.Tap(rewards.gachaanim);
				EngineLoop.Run(3f);
				Assert.True(gacha.gachabody.activeSelf);
				AppScreen.Tap(gacha.gachabody, nameof(GachaManager.GachaOut));
				EngineLoop.Run(3f);
				Assert.False(gacha.gachabody.activeSelf);
				AppScreen.Tap(rewards.gachaanim);
				EngineLoop.Run(3f);
				Assert.Equal(" 100", gacha.price_Label.text);
				AppScreen.Tap(gacha.gachabody, nameof(GachaManager.ClickPlayGacha));
				EngineLoop.RunUntil(() => gacha.tap_Label.activeSelf && !Hub_SceneManager.isAnimating, 20f);
				// The floor came with its first item; the gacha gives one more.
				string item = Assert.Single(student.UnlockedItems, unlocked => unlocked != "1");
				Assert.Equal(new[] { "1", item }, student.UnlockedItems);
				Assert.Equal(50, student.Coins);
				Assert.Contains(item, student.SelectedItems["1"]);
				// The prize ball collected, the machine goes; called again, it costs more than is left: the not-enough box's OK,
				// drawn over the floor's item and building, closes it. The edit's back button ends the edit, and the hub then
				// takes the daily mission's tap.
				AppScreen.Tap(gacha.prizeball.gameObject);
				EngineLoop.Step();
				EngineLoop.RunUntil(() => !Hub_SceneManager.isAnimating, 10f);
				Assert.False(gacha.gachabody.activeSelf);
				AppScreen.Tap(rewards.gachaanim);
				EngineLoop.Run(3f);
				AppScreen.Tap(gacha.gachabody, nameof(GachaManager.ClickPlayGacha));
				EngineLoop.Run(3f);
				Assert.True(hub.notEnoughCoins.activeSelf);
				AppScreen.Tap(hub.notEnoughCoins, nameof(Hub_SceneManager.NotEnoughCoins_Close));
				EngineLoop.Run(2f);
				Assert.False(hub.notEnoughCoins.activeSelf);
				AppScreen.Tap(gacha.gachabody, nameof(GachaManager.GachaOut));
				EngineLoop.Run(3f);
				AppScreen.Tap(rewards.backButton.gameObject);
				EngineLoop.RunUntil(() => !rewards.popUp_BuildingEdit.activeSelf && !Hub_SceneManager.isAnimating, 10f);
				Assert.False(rewards.popUp_BuildingEdit.activeSelf);
				HubScene.OpenMissions(hub);
				Assert.Equal(Vector3.one, Scene.Get<Transform>(hub.dailyMission, "popUp").localScale);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void HubPartsShowTheProfileOfTheServerAndJoinAClassAfterAnEmptyCode()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.AnnouncementVersion = null;
				Student student = SignedIn.Student(server, "Ana", "1", 300);
				HubScene.PostResult("111", true);
				HubScene.Regular(student);
				Hub_SceneManager manager = HubScene.Open();
				Assert.Equal(new[] { "1", "350" }, new[] { manager.stars_Label.text, manager.list_CoinLabels[0].text });
				// Clothes: the mathling wears the outfit of its profile; noticeboard: nothing published.
				Assert.Same(HubScene.Part<Hub_ChangeClothes>().partsList.list_Hats[0].hat, manager.mathling.GetComponent<ZapZapMulti_MathlingParts>().hat.sprite2D);
				Hub_Noticeboard noticeboard = HubScene.Part<Hub_Noticeboard>();
				Assert.True(noticeboard.noNotices.gameObject.activeSelf);

				// Join a class: its terminal in the start room opens it; an empty code is asked for, a class code joins the class on the
				// server, and the pop-up closes on the terminal.
				Hub_JoinClass joinClass = HubScene.Part<Hub_JoinClass>();
				AppScreen.Tap(HubScene.Part<Hub_FastTravel>().obj_JoinAClassTerminal);
				EngineLoop.Run(3f);
				Assert.True(joinClass.popUp.activeSelf);
				AppScreen.Type(joinClass.inputClassCode, " ");
				AppScreen.Tap(joinClass.popUp, nameof(Hub_JoinClass.ClassQuizSubmit));
				EngineLoop.Run(1f);
				Assert.Equal("Please put in your class code to continue.", joinClass.labelWindowMessageBody.text);
				AppScreen.Type(joinClass.inputClassCode, "CLS 042");
				AppScreen.Tap(joinClass.popUp, nameof(Hub_JoinClass.ClassQuizSubmit));
				EngineLoop.Run(6f);
				Assert.Equal("CLS042", student.ClassCode);
				Assert.Equal("You've successfully joined the class", joinClass.labelWindowMessageBody.text);
				Assert.False(joinClass.popUp.activeSelf);

				// Areas: held on the right of the screen (a press there meets the walk area), the mathling faces and walks right
				// to the area's bound and the camera follows to its own; held on the left, it turns back and walks left.
				Hub_AreaManager area = HubScene.Part<Hub_AreaManager>();
				Transform mathling = Hub_SceneManager.GetMathlingObj;
				Input.SetMousePosition(new Vector3(Screen.width * 0.9f, Screen.height / 2f, 0f));
				Input.SetMouseButton(0, true);
				EngineLoop.RunFrames(1);
				GameObject held = UICamera.hoveredObject;
				Assert.Same(area.gameObject, held);
				UICamera.Notify(held, "OnPress", true);
				EngineLoop.Run(6f);
				float right = mathling.localPosition.x;
				Assert.InRange(right, 2800f, 3000f);
				Assert.Equal(Vector3.one, mathling.localScale);
				Assert.Equal(area.maxXCamPos, Hub_SceneManager.GetCameraObj.localPosition.x, 1f);
				Input.SetMousePosition(new Vector3(Screen.width * 0.1f, Screen.height / 2f, 0f));
				EngineLoop.Run(1f);
				Input.SetMouseButton(0, false);
				UICamera.Notify(held, "OnPress", false);
				Assert.Equal(new Vector3(-1f, 1f, 1f), mathling.localScale);
				Assert.True(mathling.localPosition.x < right - 500f);
				// Let go, it no longer follows the pointer.
				Input.SetMousePosition(new Vector3(Screen.width * 0.9f, Screen.height / 2f, 0f));
				EngineLoop.Run(1f);
				Assert.Equal(new Vector3(-1f, 1f, 1f), mathling.localScale);

				// Fast travel: the floors the server keeps locked are greyed and cannot be tapped.
				Hub_FastTravel travel = HubScene.Part<Hub_FastTravel>();
				GameScene.Tap(travel.portalButton, off: GameScene.OffCentre);
				EngineLoop.Run(2f);
				Assert.True(travel.fastTravel.activeSelf);
				Assert.Equal(Color.grey, travel.button_RewardSystem1.GetComponent<UI2DSprite>().color);
				Assert.False(travel.button_RewardSystem1.GetComponent<BoxCollider2D>().enabled);
				// Its settings button opens the settings on the main tab, then the audio tab.
				Hub_Settings settings = HubScene.Part<Hub_Settings>();
				AppScreen.Tap(travel.fastTravel, nameof(Hub_Settings.PopUp_Open));
				EngineLoop.Run(1f);
				Assert.True(settings.settings_Main.activeSelf);
				AppScreen.Tap(settings.settings_TweenScale.gameObject, nameof(Hub_Settings.PopUp_ChangeTab));
				Assert.Equal(new[] { false, true }, new[] { settings.settings_Main.activeSelf, settings.settings_Audio.activeSelf });
				// Its language tab's five buttons each choose the game's language, English again last; a term with no Russian of its
				// own keeps its English.
				AppScreen.Tap(settings.settings_TweenScale.gameObject.transform.Find("LanguageTab").gameObject);
				Assert.True(settings.settings_Language.activeSelf);
				foreach ((string button, string language) in new[] { (nameof(Hub_Settings.ChangeLanguage_CN), "zh-CN"), (nameof(Hub_Settings.ChangeLanguage_MS), "ms"),
					(nameof(Hub_Settings.ChangeLanguage_SP), "es"), (nameof(Hub_Settings.ChangeLanguage_RU), "ru") })
				{
					AppScreen.Tap(settings.settings_Language, button);
					Assert.Equal(language, GameUtilZap.GetSelectedLanguageCode());
				}
				Assert.Equal("Equal", GameSetting.GetLocalizedString("327_EQUAL"));
				AppScreen.Tap(settings.settings_Language, nameof(Hub_Settings.ChangeLanguage_US));
				Assert.Equal("en-us", GameUtilZap.GetSelectedLanguageCode());
				AppScreen.Tap(settings.settings_TweenScale.gameObject, nameof(Hub_Settings.PopUp_Close));
				EngineLoop.Run(1f);
				GameScene.Tap(travel.fastTravel.transform.Find("CloseButton").gameObject, off: GameScene.OffCentre);
				EngineLoop.Run(2f);
				Assert.False(travel.fastTravel.activeSelf);

				// Fast travel's login button leaves for the login.
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				HubScene.Travel(nameof(Hub_FastTravel.GoToLogin));
				EngineLoop.RunUntil(() => loaded != null, 5f);
				Assert.Equal("#newlogin", loaded);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void EngineRoomShowsItsPoliciesAndKeysRefusesAKeyWithoutPaymentAndEachPopUpClosesByItsTap()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.AnnouncementVersion = null;
				HubScene.Regular(SignedIn.Student(server, "Ana", "2", 300));
				HubScene.Open();
				Hub_EngineRoom room = HubScene.Part<Hub_EngineRoom>();
				Hub_GradeButton[] keys = room.purchaseGradeList.GetComponentsInChildren<Hub_GradeButton>();
				AppScreen.Tap(HubScene.Part<Hub_AreaManager>().list_Containers[1].Find("EngineRoomDoor"));
				Settle();
				// The door set the room up: each key shows its price.
				Assert.All(keys, key => Assert.True(key.accountType_Price.activeInHierarchy));
				// The policies open from the pop-up's bottom and close by their own close buttons.
				foreach ((string open, TweenScale policy) in new[] { (nameof(Hub_EngineRoom.PrivacyPolicy_Open), room.pricingPolicy_TweenScale),
					(nameof(Hub_EngineRoom.ChildPrivacyPolicy_Open), room.childPrivacyPolicy_TweenScale) })
				{
					AppScreen.Tap(room.popUp_TweenPos.gameObject, open);
					Settle();
					Assert.Equal(Vector3.one, policy.transform.localScale);
					AppScreen.Tap(policy.transform.Find("CloseButton").gameObject);
					Settle();
					Assert.Equal(Vector3.zero, policy.transform.localScale);
				}
				// Grade 3's key: its info links the terms and the privacy policy, its close puts it away; bought, the store takes no
				// payment and the failure's OK closes it.
				AppScreen.Tap(keys[3]);
				Settle();
				AppScreen.Tap(room.gradeInfo_TweenScale.gameObject, nameof(Hub_EngineRoom.ViewTermsOfUse));
				AppScreen.Tap(room.gradeInfo_TweenScale.gameObject, nameof(Hub_EngineRoom.ViewPrivacyPolicy));
				Assert.Equal(2, Application.OpenedURLs.Count);
				AppScreen.Tap(room.gradeInfo_TweenScale.gameObject, nameof(Hub_EngineRoom.GradeInfo_Close));
				Settle();
				Assert.Equal(Vector3.zero, room.gradeInfo_TweenScale.transform.localScale);
				AppScreen.Tap(keys[3]);
				Settle();
				AppScreen.Tap(room.gradeInfo_TweenScale.gameObject, nameof(Hub_EngineRoom.PurchaseGrade));
				Settle();
				Assert.Equal("PaymentDeclined", room.purchase_Failed_UiLabel.text);
				Assert.DoesNotContain(server.Store.Requests, request => request.Contains("subscription"));
				AppScreen.Tap(room.purchase_F_TweenScale.gameObject, nameof(Hub_EngineRoom.PurchaseFailed_Close));
				Settle();
				Assert.Equal(Vector3.zero, room.purchase_F_TweenScale.transform.localScale);

				// Its close button closes the engine room.
				AppScreen.Tap(room.purchaseGradeList_CloseButton);
				Settle();
				Assert.Equal(new Vector3(0f, -1200f, 0f), room.popUp_TweenPos.transform.localPosition);
				// Opened again, its keys are on the screen.
				AppScreen.Tap(HubScene.Part<Hub_AreaManager>().list_Containers[1].Find("EngineRoomDoor"));
				Settle();
				AppScreen.Tap(keys[7]);
				Settle();
				Assert.Equal("ALL GRADES", room.gradeInfo_Title.text);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void HubsDoorsLeadOutsideAndBackInAndToTheAnimatedLessonsTheQuizMenuAndTheMultiplayerLobby()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.AnnouncementVersion = null;
				HubScene.Regular(SignedIn.Student(server, "Ana", "1", 100));
				// The exit room's door leads outside, where the door back in leads to the exit room again.
				HubScene.Open();
				Hub_FastTravel travel = HubScene.Part<Hub_FastTravel>();
				GameObject inside = HubScene.Part<Hub_AreaManager>().gameObject, outside = travel.list_Areas[1];
				// Held on the left of the screen, the walk area walks the mathling (and the camera) left to the exit room.
				Input.SetMousePosition(new Vector3(Screen.width * 0.1f, Screen.height / 2f, 0f));
				Input.SetMouseButton(0, true);
				EngineLoop.RunFrames(1);
				Assert.Same(inside, UICamera.hoveredObject);
				UICamera.Notify(inside, "OnPress", true);
				EngineLoop.Run(6f);
				Input.SetMouseButton(0, false);
				UICamera.Notify(inside, "OnPress", false);
				AppScreen.Tap(travel.door_ToInterior.gameObject);
				EngineLoop.Step();
				EngineLoop.RunUntil(() => !Hub_SceneManager.isAnimating, 10f);
				Assert.Equal(new[] { false, true }, new[] { inside.activeSelf, outside.activeSelf });
				AppScreen.Tap(travel.obj_DoorToExterior);
				EngineLoop.Step();
				EngineLoop.RunUntil(() => !Hub_SceneManager.isAnimating, 10f);
				Assert.Equal(new[] { true, false }, new[] { inside.activeSelf, outside.activeSelf });
				foreach ((string door, string scene) in new[] { ("door_ToAnimatedLesson", "AnimatedLessonMenuScene"), ("door_ToQuiz", GameSetting.SCENE_OF_QUIZ_MENU),
					("door_ToMultiplayer", "Hub_Multiplayer") })
				{
					EngineLoop.Reset();
					HubScene.Open();
					AppScreen.Tap(Scene.Get<Animator>(HubScene.Part<Hub_FastTravel>(), door).gameObject);
					Assert.True(EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == scene, 10f), door);
				}
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void TheBuildPopUpsBuildIsTappedInFrontOfTheLessonsDoorWhichStillLeadsToTheLessons()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.AnnouncementVersion = null;
				Student student = SignedIn.Student(server, "Ana", "1", 600);
				HubScene.Regular(student);
				Hub_RewardSystem rewards = HubScene.Open().hub_RewardSystem;
				GameObject door = HubScene.Part<Hub_FastTravel>().door_ToAnimatedLesson.gameObject;
				// Floor 2's building opens the build pop-up, the camera coming to its room, whose Build, tapped at its left over
				// the door, builds it; the built floor's OK, over the join-a-class terminal, closes its pop-up, and the door leads
				// to the lessons.
				AppScreen.Tap(rewards.list_Floors[1].building_Locked);
				Settle();
				Assert.Equal(rewards.list_Floors[1].room.transform.localPosition.x, UICamera.mainCamera.transform.localPosition.x);
				GameObject build = rewards.popUp_ConfirmBuild.transform.Find("BuildButton").gameObject;
				GameScene.Tap(build, off: new Vector2(-100f, 0f));
				Assert.Same(build, UICamera.hoveredObject);
				EngineLoop.Run(10f);
				Assert.Equal(new[] { "2" }, student.UnlockedFloors);
				AppScreen.Tap(rewards.popUp_BuildingUnlocked, nameof(Hub_RewardSystem.BuildingUnlocked_Close));
				Settle();
				AppScreen.Tap(door);
				Assert.True(EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "AnimatedLessonMenuScene", 10f));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		/// <summary>Runs the hub until the step a tap began has ended.</summary>
		static void Settle()
		{
			EngineLoop.Step();
			EngineLoop.RunUntil(() => !Hub_SceneManager.isAnimating, 10f);
			EngineLoop.Run(0.5f);
		}

		[Fact]
		public void ShopShowsItsPartsWithTheServersPricesBuysALockedHatAndRefusesAnEyeWithoutEnoughCoins()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.AnnouncementVersion = null;
				Student student = SignedIn.Student(server, "Ana", "1", 150);
				HubScene.Regular(student);
				Hub_SceneManager hub = HubScene.Open();
				Hub_Shop shop = HubScene.Part<Hub_Shop>();
				HubScene.Travel(nameof(Hub_FastTravel.GoToShop));
				EngineLoop.Run(10f);
				Assert.True(shop.popUp.gameObject.activeSelf);
				// The hat worn is in the centre, unlocked; the next one is locked at the server's price.
				Hub_PartSelection hats = shop.selection_Hat;
				Assert.Equal(new[] { "H_1", "H_2" }, hats.list_SelectionParts);
				Assert.False(hats.list_ItemParents[2].lock_Obj.activeSelf);
				Assert.True(hats.list_ItemParents[3].lock_Obj.activeSelf);
				Assert.Equal("100", hats.list_ItemParents[3].price.text);

				// The girl's button dresses the mathling as a girl, the boy's back; the hats' buttons turn to the next hat and back.
				AppScreen.Tap(shop.popUp.Find("GirlButton"));
				EngineLoop.Run(2f);
				Assert.Equal("F", Hub_Shop.genderToSet);
				Assert.True(shop.gender_F_Obj.activeSelf);
				AppScreen.Tap(shop.popUp.Find("BoyButton"));
				EngineLoop.Run(2f);
				Assert.Equal("M", Hub_Shop.genderToSet);
				AppScreen.Tap(shop.popUp.Find(hats.name + "Right"));
				EngineLoop.Run(4f);
				AppScreen.Tap(shop.popUp.Find(hats.name + "Left"));
				EngineLoop.Run(4f);
				Assert.Equal("H_1", Hub_Shop.arr_CurrClothes[0]);
				AppScreen.Tap(shop.popUp.Find(hats.name + "Right"));
				EngineLoop.Run(4f);
				Assert.Equal("H_2", Hub_Shop.arr_CurrClothes[0]);
				AppScreen.Tap(shop.popUp.gameObject, nameof(Hub_Shop.Submit_Char));
				EngineLoop.Run(4f);
				Assert.True(shop.purchase_Confirm.activeSelf);
				Assert.Equal(new[] { "H_2" }, shop.list_ItemIdsToBuy);
				Assert.Equal("100", shop.list_ItemWindows[0].price.text);
				AppScreen.Tap(shop.purchase_Confirm, nameof(Hub_Shop.BuySprite));
				EngineLoop.Run(5f);
				Assert.Equal(50, student.Coins);
				Assert.Contains("H_2", student.OutfitItems);
				Assert.Equal("50", hub.list_CoinLabels[0].text);

				// An eye costs 100 more coins than the 50 left: the pop-up says so and nothing is bought.
				AppScreen.Tap(shop.popUp.Find(shop.selection_Eye.name + "Right"));
				EngineLoop.Run(4f);
				AppScreen.Tap(shop.popUp.gameObject, nameof(Hub_Shop.Submit_Char));
				EngineLoop.Run(4f);
				Assert.True(shop.purchase_NotEnough.activeSelf);
				Assert.False(shop.purchase_Confirm.activeSelf);
				Assert.Equal("You need 50 more coins to purchase this part.", shop.purchase_NotEnough.GetComponentInChildren<UILabel>().text);
				Assert.Equal(50, student.Coins);
				Assert.DoesNotContain("E_2", student.OutfitItems);

				// The not-enough window's close puts the purchase pop-up away; the shop's close, the eye changed, asks first, and
				// not saving leaves the shop, the mathling back in the hub in the outfit it has.
				AppScreen.Tap(shop.purchase_NotEnough, nameof(Hub_Shop.PurchasePart_Close));
				EngineLoop.Run(3f);
				Assert.Equal(Vector3.zero, shop.purchase_TweenScale.transform.localScale);
				AppScreen.Tap(shop.closeButton);
				EngineLoop.Run(2f);
				Assert.Equal(Vector3.one, shop.confirmSelect_TweenScale.transform.localScale);
				AppScreen.Tap(shop.confirmSelect_TweenScale.gameObject, nameof(Hub_Shop.ConfirmSelect_Close));
				EngineLoop.RunUntil(() => !shop.popUp.gameObject.activeSelf && !Hub_SceneManager.isAnimating, 10f);
				Assert.False(shop.popUp.gameObject.activeSelf);
				Assert.NotSame(shop.mathling_Pivot, Hub_SceneManager.GetMathlingObj.parent);
				Assert.Equal("H_2", Hub_GetAPI.user_Profile.current[0]);
				Assert.DoesNotContain("E_2", Hub_GetAPI.user_Profile.current);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void HubIntroLoadsTheUserMapAndANewStudentTakesTheHubsGuidedTutorialToItsEndWhichUnlocksTheFirstFloorThenGoesToThePlanetMenu()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.AnnouncementVersion = null;
				Student student = SignedIn.SignedUp(server, "Ana", "1");
				HubScene.PostResult("110", true);
				Hub_Intro intro = (Hub_Intro)SceneBuilder.OpenScreen(typeof(Hub_Intro));
				EngineLoop.Run(0.1f);
				Assert.False(intro.animator.enabled);
				EngineLoop.Run(3f);
				Assert.True(intro.animator.enabled);
				Assert.Equal(student.GameCode, UserMap.currentUserMapResponse.data.profile.username);

				EngineLoop.Reset();
				Hub_SceneManager hub = HubScene.Open();
				Assert.True(Hub_SceneManager.isGuidedTutorial);
				Assert.Equal(0, Hub_GuidedTutorial.currStep);
				Assert.Equal("0", hub.stars_Label.text);
				// A tap on the tour's text box goes on to its next text; the portal, tapped during the tour, ends it: the tour's first
				// floor is unlocked whatever the coins (which the tour then sets to 100), the tour is done and fast travel opens.
				Hub_GuidedTutorial tour = HubScene.Part<Hub_GuidedTutorial>();
				AppScreen.Tap(tour.guidedTutorial_TextBox.GetComponent<UIButton>());
				EngineLoop.Run(1f);
				Assert.Equal("Tap the portal to travel.", tour.guidedTutorial_Label.text);
				Hub_FastTravel travel = HubScene.Part<Hub_FastTravel>();
				AppScreen.Tap(travel.portalButton.GetComponent<UIButton>());
				EngineLoop.RunUntil(() => travel.fastTravel.activeSelf && !Hub_SceneManager.isAnimating, 20f);
				Assert.False(Hub_SceneManager.isGuidedTutorial);
				Assert.Equal(new[] { "1" }, student.UnlockedFloors);
				Assert.Equal(new[] { "1", "100" }, new[] { student.GuidedTutorial["hub"], student.Coins.ToString() });

				// Fast travel's planet menu: the mathling boards the ship, which leaves for the planet menu.
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				AppScreen.Tap(travel.fastTravel, nameof(Hub_FastTravel.GoToPlanetSelect));
				EngineLoop.RunUntil(() => loaded != null, 20f);
				Assert.Equal("PlanetSelectionMenuV3.1", loaded);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
