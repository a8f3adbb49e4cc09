using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.SimpleAndroidNotifications;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the scenes of the planet menu, the user window, the hub and its shop, rewards and missions, the avatar
	/// selection, the spaceship and the audio settings hold beyond the generic wiring and what their code looks up: the
	/// parts of the hub's and the spaceship's scenes, the entries of the lists the code walks, the values the scene sets.
	/// </summary>
	public static partial class SceneBuilder
	{
		/// <summary>
		/// The hub's parts, which its scene manager (and they each other) reach through their statics, and the scene's
		/// other controllers (the gacha machine, the energy gate, the notifications of the energy and the daily login reward), in
		/// the order they wake and update: the gate before the notifications that read it.
		/// </summary>
		static readonly Type[] HubParts = { typeof(Hub_GetAPI), typeof(Hub_ChangeClothes), typeof(Hub_FastTravel), typeof(Hub_GuidedTutorial),
			typeof(Hub_Shop), typeof(Hub_RewardSystem), typeof(Hub_Noticeboard), typeof(DailyMission), typeof(DailyLoginRewardSystem), typeof(Hub_Settings),
			typeof(Hub_JoinClass), typeof(Hub_EngineRoom), typeof(Hub_TrackingTimers), typeof(GachaManager), typeof(EnergyGate), typeof(Notification) };

		static readonly bool ScenesAppHub =
			AddScene(typeof(Hub_SceneManager), hub => Hub((Hub_SceneManager)hub))
			&& HubParts.All(part => AddScene(part, typeof(Hub_SceneManager)))
			// The hub's intro: its animator's object holds the intro's events, whose clip ends by closing the blocker and
			// going on to the hub.
			&& AddScene(typeof(Hub_Intro), screen =>
			{
				Hub_Intro intro = (Hub_Intro)screen;
				intro.animator.gameObject.AddComponent<Hub_IntroAnimEvents>().circleBlocker = intro.circleBlocker;
				intro.animator.runtimeAnimatorController = new RuntimeAnimatorController { name = "Hub_Intro" }
					.State(new AnimationClip("Intro", 1f, At(1f, nameof(Hub_IntroAnimEvents.GoToScene))));
			})
			// The spaceship's scene: its coin reward system with the spaceship it points at, and the scene's sound; the
			// processing overlay shows only while a request is out.
			&& AddScene(typeof(Spaceship), typeof(CoinRewardSystem))
			&& AddScene(typeof(CoinRewardSystem), coins =>
			{
				Create(typeof(SpaceshipSoundController), null, coins.transform, new List<Component>());
				((GameObject)FindField(typeof(CoinRewardSystem), "processingObject").GetValue(coins)).SetActive(false);
			})
			&& AddScene(typeof(Spaceship), spaceship => SpaceshipFloors((Spaceship)spaceship))
			// The energy gate shows the time to the next energy on a label; an energy comes back in 30 minutes, as the remote
			// setting's default has it.
			&& AddScene(typeof(EnergyGate), gate =>
			{
				((EnergyGate)gate).labelTimeRemainDisplay = new[] { Child("Label_TimeRemain", gate.transform).gameObject.AddComponent<UILabel>() };
				((EnergyGate)gate).timeNextEnergyMinute = 30;
			})
			// The achievement system lists its achievement as the editor's menu makes one: the item's own defaults, a blank icon.
			&& AddScene(typeof(AchievementSystem), system =>
			{
				AchievementItem item = ScriptableObject.CreateInstance<AchievementItem>();
				item.achievementIcon = new Sprite();
				((AchievementSystem)system).achievementItems = new[] { item };
			})
			// The avatar carousel: the six avatars (named by id, tagged One), 500 apart, and their icons in the nickname lists.
			&& AddScene(typeof(AvatarSelection_Manager), manager =>
			{
				AvatarSelection_Manager avatars = (AvatarSelection_Manager)manager;
				for (int id = 1; id <= 6; id++)
				{
					GameObject avatar = Child(id.ToString(), avatars.panelAvatarDisplay.transform).gameObject;
					avatar.tag = "One";
					avatar.transform.localPosition = new Vector3(-500f * (id - 1), 0f, 0f);
					avatar.AddComponent<UI2DSprite>();
				}
				avatars.listSpriteNicknameInputAvatarIcon = Enumerable.Range(0, 6).Select(i => new Sprite()).ToArray();
				AvatarButtons(avatars);
			})
			// The mathling's avatar selection: the hub's parts it dresses through and posts with, the carousel's five mathlings,
			// and the outfits to choose from, each of the parts list's as a boy and as a girl.
			&& AddScene(typeof(Hub_AvatarSelection), screen =>
			{
				Hub_AvatarSelection selection = (Hub_AvatarSelection)screen;
				MathlingCarousel(selection);
				Hub_PartsList parts = HubPartsList();
				for (int i = 0; i < 5; i++)
					Create(typeof(ZapZapMulti_MathlingParts), "Mathling" + i, selection.avatar_Parent, new List<Component>());
				Create(typeof(Hub_GetAPI), null, selection.transform, new List<Component>());
				Create(typeof(Hub_ChangeClothes), null, selection.transform, new List<Component>(), "partsList", parts);
				for (int i = 0; i < parts.list_Hats.Count; i++)
					foreach (string gender in new[] { "M", "F" })
						selection.list_MathlingOutfits.Add(new MathlingOutfit { gender = gender, arr_CurrentClothes = new[] { parts.list_Hats[i].id, parts.list_Eyes[i].id,
							parts.list_Skins[i].id, (gender == "M" ? parts.list_ClothesM : parts.list_ClothesF)[i].id } });
			})
			// Each audio toggle's knob slides between its On place on the left and its Off place on the right; a drag turns
			// it only past the marker a quarter of the way from the other side, where the UI camera puts the pointer. The music's
			// toggle stands above the effects', 200 apart, each side's trigger drawn 100 by 120 on its place; the save button
			// below them is tapped to ClickToSave.
			&& AddScene(typeof(AudioSettingsUI), settings =>
			{
				InPlace(settings, "inputCamera", UICamera.mainCamera);
				foreach ((string toggle, float y) in new[] { ("BackgroundMusic", 150f), ("SoundEffect", -50f) })
				{
					Place(settings, "positionOf" + toggle + "On", -50f, y);
					Place(settings, "positionOf" + toggle + "Off", 50f, y);
					Place(settings, "slidePosOf" + toggle + "On", -25f, y);
					Place(settings, "slidePosOf" + toggle + "Off", 25f, y);
					((GameObject)FindField(typeof(AudioSettingsUI), char.ToLower(toggle[0]) + toggle.Substring(1) + "ButtonObject").GetValue(settings)).transform.localPosition = new Vector3(-50f, y, 0f);
					foreach ((string side, float x) in new[] { ("On", -50f), ("Off", 50f) })
					{
						GameObject trigger = Get<UIEventTrigger>(settings, "triggerOf" + toggle + side).gameObject;
						trigger.transform.localPosition = new Vector3(x, y, 0f);
						DrawnTappable(trigger, 100, 120);
					}
				}
				TappedButton(settings.gameObject, "SaveButton", new Vector3(0f, -300f, 0f), (MonoBehaviour)settings, nameof(AudioSettingsUI.ClickToSave));
				// The scene's sounds the settings mute by their tags: its music and a click.
				Transform music = Child("Music", settings.transform);
				music.tag = AudioSettingManager.BACKGROUND_MUSIC_TAG;
				music.gameObject.AddComponent<AudioSource>();
				Transform click = Child("Click", settings.transform);
				click.tag = AudioSettingManager.SOUND_EFFECT_TAG;
				click.gameObject.AddComponent<AudioSource>();
			})
			&& AddScene(typeof(SystemMenuV4), menu => SystemMenu((SystemMenuV4)menu))
			&& AddScene(typeof(UserInformationWindow), window => PlanetWindow((UserInformationWindow)window))
			// The planet display's art, work-in-progress marks, and the stars and circles of the five difficulties. The planet's
			// window stands low on the screen (the play button the code keeps 405 above it comes below the planets); its circles
			// in a row under the play button, 125 apart (the avatar's step between them), each drawn 120 square and tapped to its
			// difficultyChange. The area over the planets, drawn 1200 by 300 on its collider, is dragged across to turn the ring
			// (its press and release told to the display) and tapped to PlanetTouch, the planet at the front. The avatar (and the play
			// button with it) moves at the class's own rate to the one picked and stops on it.
			&& AddScene(typeof(PlanetDisplayAndSelect), display =>
			{
				PlanetDisplayAndSelect planets = (PlanetDisplayAndSelect)display;
				planets.planetSpriteList = new[] { new Sprite() };
				planets.planetList = PlanetListings();
				planets.spriteWIP = new[] { Child("WIP0", planets.transform).gameObject, Child("WIP1", planets.transform).gameObject };
				planets.spriteStarSelectBack = new UI2DSprite[5];
				planets.spriteStarSelectBackBtm = new UI2DSprite[5];
				planets.windowPlanetMain.transform.localPosition = new Vector3(0f, -700f, 0f);
				Transform circles = Child("Difficulties", planets.windowPlanetMain.transform);
				circles.localPosition = new Vector3(0f, 250f, 0f);
				planets.spriteCircleDifficulty = Enumerable.Range(0, 5).Select(i => Child("Difficulty" + i, circles).gameObject.AddComponent<UI2DSprite>()).ToArray();
				for (int i = 0; i < 5; i++)
				{
					TappedAt(planets.spriteCircleDifficulty[i].gameObject, new Vector3(-250f + 125f * i, 0f, 0f), planets, "difficultyChange" + (i + 1));
					planets.spriteCircleDifficulty[i].SetDimensions(120, 120);
				}
				planets.planetPrefab.sRenderer = planets.planetPrefab.gameObject.AddComponent<SpriteRenderer>();
				GameObject area = planets.objectDraggableArea;
				TappedAt(area, new Vector3(0f, 30f, 0f), planets, nameof(PlanetDisplayAndSelect.PlanetTouch));
				area.GetComponent<UIWidget>().SetDimensions(1200, 300);
				area.AddComponent<UIDragObject>().dragMovement = Vector3.right;
				UIEventTrigger press = area.AddComponent<UIEventTrigger>();
				press.onPress.Add(new EventDelegate(planets, nameof(PlanetDisplayAndSelect.onPressTrue)));
				press.onRelease.Add(new EventDelegate(planets, nameof(PlanetDisplayAndSelect.onPressFalse)));
			});

		/// <summary>
		/// The hub's scene, around its scene manager: the mathling it walks, the UI root's camera as the scene camera,
		/// the walk area over the three rooms, and the parts, each under the scene manager so that they wake after it.
		/// </summary>
		static void Hub(Hub_SceneManager hub)
		{
			// Only the scene's own scene manager holds the scene, not one a field of another asks for.
			if (hub.transform.parent != null)
				return;
			List<Component> scene = hub.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c.GetType().Assembly == typeof(GameSetup).Assembly).Cast<Component>().ToList();
			// The mathling fades when the spaceship's floors are edited; the hub's count of coins shows on one label.
			hub.mathling.gameObject.AddComponent<TweenAlpha>();
			hub.list_CoinLabels.Add(Child("Label_Coins", hub.transform).gameObject.AddComponent<UILabel>());
			// The scene camera is the UI camera, which the walk area reads the pointer through.
			UnityEngine.Object.DestroyImmediate(hub.sceneCamera.gameObject);
			hub.sceneCamera = UICamera.mainCamera.transform;
			hub.sceneCamera.gameObject.AddComponent<TweenPosition>();
			// The walk area over the hub's three rooms, as far as the bounds the scene gives the mathling; held, it walks the
			// mathling: its event trigger sends its press and release to the area's Button_OnPress and Button_OnRelease.
			Hub_AreaManager area = (Hub_AreaManager)Create(typeof(Hub_AreaManager), null, hub.transform, scene, "maxXPos", 3000f);
			UIEventTrigger held = area.GetComponent<UIEventTrigger>();
			held.onPress.Add(new EventDelegate(area, nameof(Hub_AreaManager.Button_OnPress)));
			held.onRelease.Add(new EventDelegate(area, nameof(Hub_AreaManager.Button_OnRelease)));
			for (int i = 0; i < 3; i++)
				area.list_Containers.Add(Child("Container" + i, area.transform));
			// The interior's rooms are the walk area's containers: the exit, the start (with the noticeboard) and the shop; the
			// multiplayer door leads to the lobby's scene (Hub_Multiplayer). The shop's four part pickers are pickers of their own kinds.
			Dictionary<Type, object[]> settings = new Dictionary<Type, object[]>
			{
				[typeof(Hub_ChangeClothes)] = new object[] { "partsList", HubPartsList() },
				[typeof(Hub_FastTravel)] = new object[] { "room_Start", area.list_Containers[1].gameObject, "room_ExitToInterior", area.list_Containers[0].gameObject,
					"room_Shop", area.list_Containers[2].gameObject, "room_Noticeboard", area.list_Containers[1].gameObject, "multiplayer", "Hub_Multiplayer" },
				[typeof(Hub_Shop)] = new object[] { "selection_Hat", Picker(Hub_PartSelection.PartType.Hat, hub), "selection_Eye", Picker(Hub_PartSelection.PartType.Eye, hub),
					"selection_Skin", Picker(Hub_PartSelection.PartType.Skin, hub), "selection_Clothes", Picker(Hub_PartSelection.PartType.Clothes, hub) },
			};
			// A part the scene manager points at is that one (its daily mission, noticeboard, rewards).
			foreach (Type part in HubParts)
				if (!scene.Exists(part.IsInstanceOfType))
					Create(part, null, hub.transform, scene, settings.TryGetValue(part, out object[] set) ? set : new object[0]);
			// The pop-ups the hub's parts put in its holder stay on the screen as the camera follows the mathling.
			hub.forPopUps.SetParent(hub.sceneCamera, false);
			Floors(Part<Hub_RewardSystem>(scene), area.list_Containers[1], hub.sceneCamera);
			Chests(Part<DailyLoginRewardSystem>(scene));
			// The daily login's button stands at the screen's top, tapped to openpanel.
			TappedButton(hub.sceneCamera.gameObject, "DailyLoginButton", new Vector3(0f, 450f, 0f), Part<DailyLoginRewardSystem>(scene), nameof(DailyLoginRewardSystem.openpanel));
			Shop(Part<Hub_Shop>(scene), hub.sceneCamera);
			// The gacha machine, shown while it is called, stands on the screen; its play button below its middle. Its caller, shown
			// while a floor is edited, stands at the screen's right, tapped to CallGacha.
			GachaManager gacha = Part<GachaManager>(scene);
			gacha.gachabody.transform.SetParent(hub.sceneCamera, false);
			gacha.gachabody.SetActive(false);
			TappedButton(gacha.gachabody, nameof(GachaManager.ClickPlayGacha), new Vector3(0f, -400f, 0f), gacha, nameof(GachaManager.ClickPlayGacha));
			GameObject caller = hub.hub_RewardSystem.gachaanim.gameObject;
			caller.transform.SetParent(hub.sceneCamera, false);
			caller.SetActive(false);
			TappedAt(caller, new Vector3(750f, 200f, 0f), gacha, nameof(GachaManager.CallGacha));
			ShopWaysOut(Part<Hub_Shop>(scene), hub.sceneCamera);
			BuildBoxes(hub, hub.hub_RewardSystem);
			FloorEdit(hub.hub_RewardSystem, gacha, hub.sceneCamera);
			DailyMission mission = Part<DailyMission>(scene);
			MissionPlanets(mission, mission.Display.transform);
			MissionButtons(mission, new Vector3(-600f, 300f, 0f));
			// The engine room's grades, K to 6 and all, with their keys' prices. Its door stands in the start room, tapped to PopUp_Open;
			// its pop-up, in the hub's holder of pop-ups, slides up from below the screen to the middle, holding the grades' keys in
			// two rows of four above its middle, each tapped to OpenGradeInfo, and among its panels a key's info, which grows from
			// nothing, its buy button below its middle tapped to PurchaseGrade.
			Hub_EngineRoom engineRoom = Part<Hub_EngineRoom>(scene);
			engineRoom.list_BodyText = new[] { "K", "1", "2", "3", "4", "5", "6", "All" };
			engineRoom.list_Prices = new[] { "$1", "$1", "$2", "$3", "$4", "$5", "$6", "$9" };
			TappedButton(area.list_Containers[1].gameObject, "EngineRoomDoor", new Vector3(0f, -450f, 0f), engineRoom, nameof(Hub_EngineRoom.PopUp_Open));
			Transform engine = engineRoom.popUp_TweenPos.transform;
			engine.SetParent(hub.forPopUps, false);
			engineRoom.popUp_TweenPos.from = engine.localPosition = new Vector3(0f, -1200f, 0f);
			engineRoom.popUp_TweenPos.enabled = false;
			engineRoom.purchaseGradeList.SetParent(engine, false);
			string[] grades = { "K", "1", "2", "3", "4", "5", "6", "all" };
			for (int i = 0; i < grades.Length; i++)
			{
				Hub_GradeButton key = (Hub_GradeButton)Create(typeof(Hub_GradeButton), "Grade" + grades[i], engineRoom.purchaseGradeList, new List<Component>());
				key.grade = grades[i];
				TappedAt(key.gameObject, new Vector3(360f * (i % 4) - 540f, 275f - 150f * (i / 4), 0f), key, nameof(Hub_GradeButton.OpenGradeInfo));
			}
			engineRoom.panels.SetParent(engine, false);
			engineRoom.gradeInfo_TweenScale.transform.SetParent(engineRoom.panels, false);
			engineRoom.gradeInfo_TweenScale.from = Vector3.zero;
			engineRoom.gradeInfo_TweenScale.enabled = false;
			TappedButton(engineRoom.gradeInfo_TweenScale.gameObject, "BuyButton", new Vector3(0f, -200f, 0f), engineRoom, nameof(Hub_EngineRoom.PurchaseGrade));
			EngineRoomPopUps(engineRoom, area.list_Containers[1].Find("EngineRoomDoor").gameObject);
			Hub_FastTravel travel = Part<Hub_FastTravel>(scene);
			travel.room_NotUnlocked = Color.grey;
			travel.list_Areas.Add(area.gameObject);
			foreach (Transform button in new[] { travel.button_RewardSystem1, travel.button_RewardSystem2, travel.button_RewardSystem3, travel.button_RewardSystem4 })
			{
				button.SetParent(travel.fastTravel_ButtonsParent, false);
				button.gameObject.AddComponent<UI2DSprite>();
				button.gameObject.AddComponent<BoxCollider2D>();
			}
			// The portal button and the fast-travel panel stay on the screen as the camera follows the mathling: the portal in
			// its lower left, over the walk area, tapped to FastTravel_Open with itself; the panel's close button in its upper
			// right, tapped to FastTravel_Close.
			travel.portalButton.transform.SetParent(hub.sceneCamera, false);
			TappedAt(travel.portalButton, new Vector3(-750f, -400f, 0f), travel, nameof(Hub_FastTravel.FastTravel_Open));
			travel.portalButton.GetComponent<UIButton>().onClick[0].parameters[0].value = travel.portalButton;
			travel.portalButton.GetComponent<UIWidget>().depth = 10;
			travel.fastTravel.transform.SetParent(hub.sceneCamera, false);
			TappedAt(Child("CloseButton", travel.fastTravel.transform).gameObject, new Vector3(750f, 400f, 0f), travel, nameof(Hub_FastTravel.FastTravel_Close));
			// Across its middle, 400 apart, the panel's ways on: the shop, the planet menu, the settings and the login.
			MonoBehaviour[] ways = { travel, travel, Part<Hub_Settings>(scene), travel };
			string[] handlers = { nameof(Hub_FastTravel.GoToShop), nameof(Hub_FastTravel.GoToPlanetSelect), nameof(Hub_Settings.PopUp_Open), nameof(Hub_FastTravel.GoToLogin) };
			for (int i = 0; i < ways.Length; i++)
				TappedButton(travel.fastTravel, handlers[i], new Vector3(-600f + 400f * i, 0f, 0f), ways[i], handlers[i]);
			// The settings grow from nothing on the screen by their own scale tween; along their top the audio tab's button, tapped to
			// PopUp_ChangeTab with the audio tab, and their close button, tapped to PopUp_Close.
			Hub_Settings hubSettings = Part<Hub_Settings>(scene);
			GameObject panel = hubSettings.settings_TweenScale.gameObject;
			panel.transform.SetParent(hub.sceneCamera, false);
			hubSettings.settings_TweenScale.from = Vector3.zero;
			hubSettings.settings_TweenScale.enabled = false;
			Parameters(TappedButton(panel, "AudioTab", new Vector3(-400f, 420f, 0f), hubSettings, nameof(Hub_Settings.PopUp_ChangeTab)), hubSettings.settings_Audio);
			TappedButton(panel, "CloseButton", new Vector3(400f, 420f, 0f), hubSettings, nameof(Hub_Settings.PopUp_Close));
			HubRooms(travel, hubSettings, Part<Hub_Shop>(scene));
			Outside(hub, travel, scene);
			// The join-a-class terminal stands in the start room, tapped to PopUp_Open; the pop-up stands on the screen, its class code
			// field above its middle (Fields) and its submit button below, tapped to ClassQuizSubmit.
			Hub_JoinClass joinClass = Part<Hub_JoinClass>(scene);
			travel.obj_JoinAClassTerminal.transform.SetParent(area.list_Containers[1], false);
			TappedAt(travel.obj_JoinAClassTerminal, new Vector3(-350f, -450f, 0f), joinClass, nameof(Hub_JoinClass.PopUp_Open));
			joinClass.popUp.transform.SetParent(hub.sceneCamera, false);
			Fields(joinClass, joinClass.popUp.transform, 100f, nameof(Hub_JoinClass.inputClassCode));
			TappedButton(joinClass.popUp, "SubmitButton", new Vector3(0f, -300f, 0f), joinClass, nameof(Hub_JoinClass.ClassQuizSubmit));
			// The guided tutorial's first step says hello, then points to the portal. Its text box slides up into the screen's lower
			// middle, above the portal's row, as the camera follows the mathling; a tap on it goes on with the text.
			Hub_GuidedTutorial tour = Part<Hub_GuidedTutorial>(scene);
			tour.list_TutorialSteps.Add(new TutorialTextList { list_TutorialTexts = { new TutorialText { text = "Hello!" }, new TutorialText { text = "Tap the portal to travel." } } });
			tour.guidedTutorial_TextBox.transform.SetParent(hub.sceneCamera, false);
			tour.guidedTutorial_TextBox.from = new Vector3(0f, -700f, 0f);
			tour.guidedTutorial_TextBox.to = new Vector3(0f, -250f, 0f);
			TappedAt(tour.guidedTutorial_TextBox.gameObject, tour.guidedTutorial_TextBox.to, tour, nameof(Hub_GuidedTutorial.ContinueText));
		}

		/// <summary>
		/// The spaceship's four floors, each with four gift boxes over four item groups of four items, and the shop's
		/// sixteen slots, the items of a floor; its back button at the screen's upper left (beside the ship, which zooms), and the
		/// intro panel in front, drawn over the whole screen, that a tap closes. A tap on the ship's middle zooms in; the floors
		/// stand one above another on the floor grid the code moves, 200 apart, each with its gate's wheel in its middle, over it
		/// the gate's collider at a button's size (tapped to Focus), its gift boxes in a row, 240 apart, and its edit button
		/// (ClickToSelectFloor) at its right, shown once the ship zooms in; a selected floor moves up to
		/// stand over its shop, whose slots lie in four rows of four below the middle, each tapped to its ClickToSelect. The
		/// gachapon slides in from below the screen to the right of the slots; the preview board's close button stands at
		/// its upper right.
		/// </summary>
		static void SpaceshipFloors(Spaceship spaceship)
		{
			GameObject back = ((UIButton)FindField(typeof(Spaceship), "backButton").GetValue(spaceship)).gameObject;
			back.transform.SetParent(spaceship.transform.parent, false);
			TappedAt(back, new Vector3(-750f, 420f, 0f), spaceship, nameof(Spaceship.ClickToClose));
			TappedAt(Get<BoxCollider2D>(spaceship, "zoomInCollider").gameObject, Vector3.zero, spaceship, nameof(Spaceship.ClickToZoomIn));
			Get<Transform>(spaceship, "floorMoveToPoint").localPosition = new Vector3(0f, 300f, 0f);
			SpaceshipGachapon gachapon = spaceship.GetGachapon();
			gachapon.transform.localPosition = new Vector3(620f, -900f, 0f);
			Get<Transform>(gachapon, "moveToPoint").localPosition = new Vector3(0f, 900f, 0f);
			Wheel(gachapon, "twisterCollider");
			SpaceshipItemPreviewBoard preview = spaceship.GetItemPreviewBoard();
			GameObject board = Get<GameObject>(preview, "boardObject");
			TweenScale shown = board.AddComponent<TweenScale>();
			shown.enabled = false;
			InPlace(preview, "boardTweenScale", shown);
			TappedButton(board, "CloseButton", new Vector3(600f, 300f, 0f), preview, nameof(SpaceshipItemPreviewBoard.ClickToClose));
			MonoBehaviour intro = (MonoBehaviour)Create(typeof(SpaceshipIntroduction), "Panel_Introduction", spaceship.transform.parent, new List<Component> { spaceship });
			intro.gameObject.AddComponent<UIPanel>();
			intro.gameObject.AddComponent<BoxCollider>();
			intro.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(intro, nameof(SpaceshipIntroduction.ClickToClose)));
			UIWidget cover = intro.gameObject.AddComponent<UIWidget>();
			cover.SetDimensions(1920, 1080);
			cover.autoResizeBoxCollider = true;
			cover.ResizeCollider();
			List<SpaceshipFloor> floors = (List<SpaceshipFloor>)FindField(typeof(Spaceship), "floorList").GetValue(spaceship);
			for (int f = 1; f <= 4; f++)
			{
				SpaceshipFloor floor = (SpaceshipFloor)Create(typeof(SpaceshipFloor), "Floor" + f, Get<Transform>(spaceship, "floorGrid"), new List<Component>());
				floor.transform.localPosition = new Vector3(0f, 200f * f - 500f, 0f);
				Wheel(floor.GetGate(), "doorVaultCollider");
				BoxCollider2D gate = Child("Gate", floor.GetGate().transform).gameObject.AddComponent<BoxCollider2D>();
				InPlace(floor.GetGate(), "gateCollider", gate);
				TappedAt(gate.gameObject, Vector3.zero, floor, nameof(SpaceshipFloor.Focus));
				GameObject edit = Get<GameObject>(floor, "editButtonObject");
				edit.SetActive(false);
				TappedAt(edit, new Vector3(600f, 0f, 0f), floor, nameof(SpaceshipFloor.ClickToSelectFloor));
				// The gate stands closed until its GateOpen plays, whose last frame tells the gate it is open.
				floor.GetGate().GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "FloorGate" }.State(new AnimationClip("GateIdle", 1f))
					.State(new AnimationClip("GateOpen", 1f, At(1f, nameof(SpaceshipFloorGate.OnGateOpeningComplete))));
				SpaceshipGiftBox[] boxes = new SpaceshipGiftBox[4];
				SpaceshipFloor.AnimatorGroup[] groups = new SpaceshipFloor.AnimatorGroup[4];
				for (int g = 0; g < 4; g++)
				{
					// A gift box shows when its group's first item comes (the gate's, a bought one).
					GameObject box = Child("GiftBox" + g, floor.transform).gameObject;
					box.SetActive(false);
					// Its appearing and opening clips each tell the box at their last frame; a tap on it opens it.
					box.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "GiftBox" }
						.State(new AnimationClip("Appearing_Scale_Anim", 1f, At(1f, nameof(SpaceshipGiftBox.OnShowingBoxComplete))))
						.State(new AnimationClip("GiftBox_OpenBox", 1f, At(1f, nameof(SpaceshipGiftBox.OnOpeningBoxComplete))));
					box.AddComponent<BoxCollider2D>().size = new Vector2(120f, 120f);
					box.transform.localPosition = new Vector3(240f * g - 360f, 0f, 0f);
					boxes[g] = box.AddComponent<SpaceshipGiftBox>();
					box.AddComponent<UIEventTrigger>().onClick.Add(new EventDelegate(boxes[g], nameof(SpaceshipGiftBox.OpenBox)));
					FindField(typeof(SpaceshipGiftBox), "particlePoint").SetValue(boxes[g], box.transform);
					SpaceshipFloor.AnimatorData[] items = new SpaceshipFloor.AnimatorData[4];
					for (int i = 0; i < 4; i++)
					{
						GameObject item = Child("Item" + g + i, floor.transform).gameObject;
						item.SetActive(false);
						items[i] = new SpaceshipFloor.AnimatorData();
						FindField(typeof(SpaceshipFloor.AnimatorData), "containerObject").SetValue(items[i], item);
						FindField(typeof(SpaceshipFloor.AnimatorData), "animators").SetValue(items[i], new[] { item.AddComponent<Animator>() });
						FindField(typeof(SpaceshipFloor.AnimatorData), "effectPoints").SetValue(items[i], new Transform[0]);
					}
					groups[g] = new SpaceshipFloor.AnimatorGroup();
					FindField(typeof(SpaceshipFloor.AnimatorGroup), "objectAnimatorData").SetValue(groups[g], items);
				}
				FindField(typeof(SpaceshipFloor), "giftBoxes").SetValue(floor, boxes);
				FindField(typeof(SpaceshipFloor), "animatorGroups").SetValue(floor, groups);
				floors.Add(floor);
			}
			SpaceshipShop shop = (SpaceshipShop)FindField(typeof(Spaceship), "itemShop").GetValue(spaceship);
			shop.shopItems = new SpaceshipShopItem[16];
			shop.gameObject.SetActive(false);
			for (int i = 0; i < 16; i++)
			{
				shop.shopItems[i] = (SpaceshipShopItem)Create(typeof(SpaceshipShopItem), "ShopItem" + i, shop.transform, new List<Component> { spaceship });
				TappedAt(shop.shopItems[i].gameObject, new Vector3(240f * (i % 4) - 360f, 100f - 150f * (i / 4), 0f), shop.shopItems[i], nameof(SpaceshipShopItem.ClickToSelect));
				shop.shopItems[i].GetComponent<UIWidget>().SetDimensions(200, 100);
			}
		}

		/// <summary>
		/// The system menu's ship (the one its names give: the default), with its map icon and sprite, and the planets
		/// of the map: the ship starts within reach of the locked Shape Lab, 250 to its left, Number Bridge 650 to its right. The
		/// ship and the planets are on the navigation group the code moves to keep the ship (or the planet chosen) in view; each
		/// planet is drawn at a button's size and tapped to PlanetTouch with itself, the enter button below them to
		/// EnterSelectedPlanet, and the intro's skip button at its upper right to SkipCutscene. The screen, held behind them,
		/// fires the ship's thruster (EnableShipThruster, DisableShipThruster once let go); the records' category progress
		/// shows when its code opens it.
		/// </summary>
		static void SystemMenu(SystemMenuV4 menu)
		{
			menu.objectPlayerShip.transform.SetParent(menu.objectGroupNavigation.transform, false);
			TappedAt(menu.objectButtonEnterPlanet, new Vector3(0f, -400f, 0f), menu, nameof(SystemMenuV4.EnterSelectedPlanet));
			TappedButton(menu.objectPanelIntroCutscene, "SkipButton", new Vector3(750f, 420f, 0f), menu, nameof(SystemMenuV4.SkipCutscene));
			menu.objectPanelPlayerRecordsCategoryProgressDisplay.SetActive(false);
			GameObject screen = Child("Thruster", menu.transform).gameObject;
			screen.AddComponent<BoxCollider2D>();
			DrawnAt(screen, 1920, 1080, 0);
			UIEventTrigger held = screen.AddComponent<UIEventTrigger>();
			held.onPress.Add(new EventDelegate(menu, nameof(SystemMenuV4.EnableShipThruster)));
			held.onRelease.Add(new EventDelegate(menu, nameof(SystemMenuV4.DisableShipThruster)));
			// The title menu opens the system menu with its intro for a save that has not seen it.
			GameSystemDataManagement.Load();
			SystemMenuV4.showIntroCutscenes = !GameSystemDataManagement_Data.data.seenIntro;
			int ships = menu.stringPlayerShipName.Length;
			menu.objectPlayerShipType = Enumerable.Range(0, ships).Select(i => Child("Ship" + i, menu.transform).gameObject).ToArray();
			menu.objectMapIconPlayerShipType = Enumerable.Range(0, ships).Select(i => Child("ShipIcon" + i, menu.transform).gameObject).ToArray();
			menu.spritePlayerShipList = Enumerable.Range(0, ships).Select(i => new Sprite()).ToArray();
			foreach (object[] planet in new[] { new object[] { "Number Bridge", "P110_NumberBridge", false, 650f }, new object[] { "Shape Lab", "P120_ShapeLab", true, -250f } })
			{
				SystemMenuV4_PlanetInfo info = Child((string)planet[0], menu.objectPlayerShip.transform.parent).gameObject.AddComponent<SystemMenuV4_PlanetInfo>();
				info.gameObject.AddComponent<UI2DSprite>().sprite2D = new Sprite();
				info.planetInfoHeader = (string)planet[0];
				info.planetSceneName = (string)planet[1];
				info.isLocked = (bool)planet[2];
				TappedAt(info.gameObject, GameSystemDataManagement_Data.data.playerShipLastPos + new Vector3((float)planet[3], 0f, 0f), menu, nameof(SystemMenuV4.PlanetTouch));
				Parameters(info.gameObject, info);
			}
			SystemMenuParts(menu);
		}

		/// <summary>The game's planet listings (assets), one a grade K to 6: grade 1 holds Number Bridge, grade 2 Mega Builder
		/// (planet 107, the grade the game's planet list gives it); the daily missions name both. Their art is blank.</summary>
		static PlanetListing[] PlanetListings()
		{
			PlanetListing[] listings = new PlanetListing[7];
			for (int grade = 0; grade < 7; grade++)
			{
				listings[grade] = ScriptableObject.CreateInstance<PlanetListing>();
				listings[grade].planetGrade = GameSetup.GameGrade.KINDERGARTEN + grade;
				listings[grade].listPlanetData = GamePlanetsOfGrade(grade);
			}
			listings[1].listPlanetData.Add(new PlanetData { planetID = 110, planetSceneName = "P110_NumberBridge", planetSpriteFileName = "P110_NumberBridge" });
			listings[2].listPlanetData.Add(new PlanetData { planetID = 107, planetSceneName = "P107_MegaBuilder", planetSpriteFileName = "P107_MegaBuilder" });
			return listings;
		}

		/// <summary>
		/// The planet selection's user window: a colour for each grade K to 6, the planet window's back and bottom colours for
		/// each subsystem 1 to 4, the planet listings, and its system box (the prefab the code makes a box a system of, in slot
		/// 1, kept out of the scene, so that its copies wake shown; it slides into place, the first box across the top of the
		/// screen, the next ones 1200 apart to its right), with its four subsystem buttons (subsystems 1 to 4 of the user map),
		/// in a row 320 apart, each drawn at a button's size, and a sign-up gift box at each one's place, at its size (the code
		/// shows it in place of the button in a grade the student is not subscribed to), tapped to OpenSignUpMenu, with its
		/// envelope's animator, hidden until the tap shows it; free-play marks; the planets' play button,
		/// tapped to SceneTransferButtonPlay. Along the screen's top, each drawn at a button's size: the profile's button, which
		/// opens the user window (ShowUserFeatures), where the pre/post test's button below its middle is tapped to
		/// TogglePrePost and the class code's button below it opens the class code's window (in the user window), which holds its
		/// field right of the middle above its submit button, tapped to ClassQuizSubmit; the user window's own windows (the first
		/// it opens, its purchase's, subscription's, parent login's and key swap's, and the class code's) are those its close
		/// (HideUserFeatures) closes; the
		/// spaceship's (ClickToCoinRewardSystem), the table of contents' (ShowTableOfContents) and the log-out button
		/// (SceneTransferButtonBack). The grade buttons K to 6 in a column
		/// at the left, each drawn 100 square and tapped to its CreateTopicListGrade. The practice coins' claim button (shown in
		/// the normal mode while practice results wait) and the reconnect button (shown in practice mode), hidden until the code
		/// brings one in to its place at the right, tapped to ClickToClaimAccumulatedCoinsInPracticeMode and
		/// ClickToShowInternetReconnectionInPracticeMode. Its windows and pop-up boxes, each one of its own, are hidden until its
		/// code opens one. The table of contents' three kinds (CCSS's two, KSSR) have two pages each, as their contents; it holds
		/// its toggles (CCSS, the list's default, above KSSR) at its right, each tapped to its TableOfContentsChangeType and to
		/// select itself in the list. The systems' scroll view is dragged on its collider across the screen behind the boxes' row.
		/// </summary>
		static void PlanetWindow(UserInformationWindow window)
		{
			TappedButton(window.gameObject, nameof(UserInformationWindow.ShowUserFeatures), new Vector3(-750f, 470f, 0f), window, nameof(UserInformationWindow.ShowUserFeatures));
			TappedButton(window.gameObject, nameof(UserInformationWindow.ClickToCoinRewardSystem), new Vector3(-400f, 470f, 0f), window, nameof(UserInformationWindow.ClickToCoinRewardSystem));
			TappedAt(window.button_TOC, new Vector3(400f, 470f, 0f), window, nameof(UserInformationWindow.ShowTableOfContents));
			TappedAt(window.button_LogOut, new Vector3(750f, 470f, 0f), window, nameof(UserInformationWindow.SceneTransferButtonBack));
			GameObject prePost = Get<UIButton>(window, "buttonButton").gameObject;
			prePost.transform.SetParent(window.panelUserFeatures.transform, false);
			TappedAt(prePost, new Vector3(0f, -200f, 0f), window, nameof(UserInformationWindow.TogglePrePost));
			TappedButton(window.panelUserFeatures, "ClassCodeButton", new Vector3(0f, -350f, 0f), window.panelClassCode, nameof(IndividualWindow.OpenWindow));
			window.panelClassCode.transform.SetParent(window.panelUserFeatures.transform, false);
			window.panelClassCode.transform.localPosition = new Vector3(480f, 0f, 0f);
			Fields(window, window.panelClassCode.transform, -200f, nameof(UserInformationWindow.inputClassCode));
			TappedButton(window.panelClassCode.gameObject, "SubmitButton", new Vector3(0f, -350f, 0f), window, nameof(UserInformationWindow.ClassQuizSubmit));
			window.listIndividualWindowUserFeatures = typeof(UserInformationWindow).GetFields().Where(field => field.Name.StartsWith("individualWindow"))
				.Select(field => (IndividualWindow)field.GetValue(window)).Append(window.panelClassCode).ToArray();
			for (int grade = 0; grade <= 6; grade++)
			{
				GameObject button = Child("Grade" + grade, window.quickScrollGradeButtons.transform).gameObject;
				Tapped(button, window, "CreateTopicListGrade" + grade);
				button.transform.localPosition = new Vector3(-860f, 330f - 110f * grade, 0f);
				DrawnTappable(button, 100, 100);
			}
			foreach (FieldInfo field in typeof(UserInformationWindow).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(field => field.FieldType == typeof(IndividualWindow) || field.FieldType == typeof(PopUpMessageBox)))
				((Component)field.GetValue(window)).gameObject.SetActive(false);
			Place(window, "claimCoinButtonPos", 800f, -300f);
			foreach ((string button, string handler) in new[] { ("claimCoinButton", nameof(UserInformationWindow.ClickToClaimAccumulatedCoinsInPracticeMode)),
				("reconnectButton", nameof(UserInformationWindow.ClickToShowInternetReconnectionInPracticeMode)) })
			{
				GameObject shown = Get<UIButton>(window, button).gameObject;
				TappedAt(shown, Vector3.zero, window, handler);
				shown.SetActive(false);
			}
			window.panelTableOfContentsPageQuantity = new[] { 2, 2, 2 };
			UIButtonToggleList toggles = Get<UIButtonToggleList>(window, "tocButtonToggleListRef");
			toggles.transform.SetParent(window.panelTableOfContents.transform, false);
			GameObject[] types = { Get<UIButton>(toggles, "defaultSelectedButton").gameObject, Get<GameObject>(window, "kssrButtonObject") };
			for (int i = 0; i < types.Length; i++)
			{
				types[i].transform.SetParent(toggles.transform, false);
				TappedAt(types[i], new Vector3(800f, 150f - 200f * i, 0f), window, "TableOfContentsChangeType" + 2 * i);
				EventDelegate select = new EventDelegate(toggles, nameof(UIButtonToggleList.SelectButton));
				select.parameters[0].value = types[i].GetComponent<UIButton>();
				types[i].GetComponent<UIButton>().onClick.Add(select);
			}
			BoxCollider strip = window.systemBoxScrollViewPanel.GetComponent<BoxCollider>();
			strip.center = new Vector3(0f, 320f, 1f);
			strip.size = new Vector3(1920f, 240f, 0f);
			window.systemBoxScrollViewPanel.gameObject.AddComponent<UIDragScrollView>();
			window.systemBoxGradeColor = Enumerable.Repeat(Color.white, 7).ToArray();
			window.spriteWindowPlanetBackColor = window.spriteWindowPlanetBackBtmColor = Enumerable.Repeat(Color.white, 4).ToArray();
			window.planetList = PlanetListings();
			window.systemBoxSpawnPointInitial = new Vector3(0f, 320f, 0f);
			window.systemBoxSpawnPointPerOther = new Vector3(1200f, 0f, 0f);
			TappedAt(window.planetManager.buttonPlay.gameObject, Vector3.zero, window, nameof(UserInformationWindow.SceneTransferButtonPlay));
			window.planetManager.buttonPlay.transform.SetParent(window.planetManager.windowPlanetMain.transform, false);
			SubsystemSelectModifier box = (SubsystemSelectModifier)Create(typeof(SubsystemSelectModifier), "SystemBoxPrefab", window.transform, new List<Component>());
			KeptAsPrefab(window, box.gameObject);
			box.gameObject.AddComponent<UIWidget>();
			box.gameObject.AddComponent<UIDragScrollView>();
			box.gameObject.AddComponent<TweenPosition>();
			box.subsystemButtonList = new SubsystemSelect[4];
			box.signUpGiftBoxList = new GiftBoxClick[4];
			box.objectFreeIndicatorBack = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				box.subsystemButtonList[i] = Child("Subsystem" + i, box.transform).gameObject.AddComponent<SubsystemSelect>();
				box.subsystemButtonList[i].subsystemNumber = i + 1;
				box.subsystemButtonList[i].transform.localPosition = new Vector3(-480f + 320f * i, 0f, 0f);
				box.subsystemButtonList[i].gameObject.AddComponent<UI2DSprite>();
				DrawnTappable(box.subsystemButtonList[i].gameObject, 300, 120);
				box.subsystemButtonList[i].dragScrollView = box.subsystemButtonList[i].gameObject.AddComponent<UIDragScrollView>();
				GiftBoxClick gift = box.signUpGiftBoxList[i] = Child("GiftBox" + i, box.transform).gameObject.AddComponent<GiftBoxClick>();
				gift.transform.localPosition = box.subsystemButtonList[i].transform.localPosition;
				DrawnTappable(gift.gameObject, 300, 120);
				Tapped(gift.gameObject, gift, nameof(GiftBoxClick.OpenSignUpMenu));
				gift.animatorEnvelope = Child("Envelope", gift.transform).gameObject.AddComponent<Animator>();
				gift.animatorEnvelope.gameObject.SetActive(false);
				gift.gameObject.AddComponent<UIDragScrollView>();
				box.objectFreeIndicatorBack[i] = Child("Free" + i, box.transform).gameObject;
			}
			window.systemBoxPrefab = new[] { null, box };
			PlanetWindowParts(window);
		}

		/// <summary>Puts the object a field of the owner holds at the x and y given, in the owner's space.</summary>
		static void Place(Component owner, string field, float x, float y)
		{
			((Transform)FindField(owner.GetType(), field).GetValue(owner)).localPosition = new Vector3(x, y, 0f);
		}

		static T Part<T>(List<Component> scene) where T : Component
		{
			return (T)scene.Find(c => c is T);
		}

		/// <summary>The avatar parts asset the hub's scenes share: two of each part, ids by kind as the shop reads them.</summary>
		public static Hub_PartsList HubPartsList()
		{
			Hub_PartsList parts = ScriptableObject.CreateInstance<Hub_PartsList>();
			parts.list_Hats = new List<Hat>();
			parts.list_Eyes = new List<Eye>();
			parts.list_Skins = new List<Skin>();
			parts.list_ClothesM = new List<Clothes>();
			parts.list_ClothesF = new List<Clothes>();
			for (int i = 1; i <= 2; i++)
			{
				parts.list_Hats.Add(new Hat { id = "H_" + i, hat = new Sprite(), helmet = new Sprite() });
				parts.list_Eyes.Add(new Eye { id = "E_" + i, eye = new Sprite(), eyeBrow = new Sprite() });
				parts.list_Skins.Add(new Skin { id = "S_" + i, body = new Sprite(), arm = new Sprite(), leg = new Sprite() });
				// Each of the clothes as a boy's and as a girl's, under one id (the shop keeps the id as the gender changes).
				parts.list_ClothesM.Add(new Clothes { id = "C_" + i, shirt = new Sprite(), sleeve = new Sprite(), pants = new Sprite(), shoe = new Sprite() });
				parts.list_ClothesF.Add(new Clothes { id = "C_" + i, shirt = new Sprite(), sleeve = new Sprite(), pants = new Sprite(), shoe = new Sprite() });
			}
			return parts;
		}

		/// <summary>
		/// One of the shop's four part pickers: five slots, the centre one its centre object, every slot a lock, a price
		/// tag and the part's sprites.
		/// </summary>
		static Hub_PartSelection Picker(Hub_PartSelection.PartType kind, Component hub)
		{
			Hub_PartSelection picker = (Hub_PartSelection)Create(typeof(Hub_PartSelection), kind + "Picker", hub.transform, new List<Component>(), "partType", kind);
			for (int i = 0; i < 5; i++)
			{
				GameObject slot = i == 2 ? picker.centerObj : Child("Slot" + i, picker.transform).gameObject;
				slot.AddComponent<BoxCollider2D>();
				Transform item = Child("Item", slot.transform).gameObject.AddComponent<UI2DSprite>().transform;
				for (int part = 0; part < 7; part++)
					Child("Part" + part, item).gameObject.AddComponent<UI2DSprite>();
				UILabel price = Child("Price", Child("PriceTag", slot.transform)).gameObject.AddComponent<UILabel>();
				picker.list_ItemParents.Add(new Hub_PartSelection.ItemParent { obj = slot, lock_Obj = Child("Lock", slot.transform).gameObject, itemParent = item,
					highlight = Child("Highlight", slot.transform).gameObject.AddComponent<UI2DSprite>(), price = price });
			}
			return picker;
		}

		/// <summary>
		/// The purchase pop-up's item windows, one for each of the four parts a basket holds, and its shortfall label. The shop's
		/// pop-up stands on the screen as the camera comes to the shop, its submit button at its lower right and each part picker's
		/// button to its next part (MoveRight) in a square about its middle; the purchase window in it holds its buy button below
		/// its middle.
		/// </summary>
		static void Shop(Hub_Shop shop, Transform camera)
		{
			for (int i = 0; i < 4; i++)
				shop.list_ItemWindows.Add((Hub_ItemWindow)Create(typeof(Hub_ItemWindow), "ItemWindow" + i, shop.transform, new List<Component>()));
			Child("Label", shop.purchase_NotEnough.transform).gameObject.AddComponent<UILabel>();
			shop.popUp.SetParent(camera, false);
			shop.purchase_Confirm.transform.SetParent(shop.popUp, false);
			TappedButton(shop.popUp.gameObject, nameof(Hub_Shop.Submit_Char), new Vector3(700f, -400f, 0f), shop, nameof(Hub_Shop.Submit_Char));
			TappedButton(shop.purchase_Confirm, nameof(Hub_Shop.BuySprite), new Vector3(0f, -300f, 0f), shop, nameof(Hub_Shop.BuySprite));
			Hub_PartSelection[] pickers = { shop.selection_Hat, shop.selection_Eye, shop.selection_Skin, shop.selection_Clothes };
			for (int i = 0; i < pickers.Length; i++)
				TappedButton(shop.popUp.gameObject, pickers[i].name + "Right", new Vector3(700f * (i % 2) - 350f, 150f - 300f * (i / 2), 0f), pickers[i], nameof(Hub_PartSelection.MoveRight));
		}

		/// <summary>The daily login panel's seven chests, one a day, each with its lid, body, reward animation and tick, and its tap.</summary>
		static void Chests(DailyLoginRewardSystem daily)
		{
			for (int day = 1; day <= 7; day++)
			{
				daily.chestanim.Add(Child("Chest" + day, daily.transform).gameObject.AddComponent<Animator>());
				daily.energyandcoinanim.Add(Child("Reward" + day, daily.transform).gameObject.AddComponent<Animator>());
				daily.chesttop.Add(Child("Lid" + day, daily.transform).gameObject);
				daily.chestbody.Add(Child("Body" + day, daily.transform).gameObject);
				daily.tick.Add(Child("Tick" + day, daily.transform).gameObject.AddComponent<TweenScale>());
			}
			daily.todayenergybooster.AddComponent<UI2DSprite>();
			// A tap anywhere on the panel (its tap collider's button on the main panel, drawn over the whole screen in front of
			// the hub's, its panel's depth above theirs) opens the chest and hides the tap-anywhere label.
			(daily.GetComponent<UIPanel>() ?? daily.gameObject.AddComponent<UIPanel>()).depth = 10;
			daily.tapcoll.transform.SetParent(daily.mainpanel.transform, false);
			EventDelegate open = new EventDelegate(daily, nameof(DailyLoginRewardSystem.openchest));
			open.parameters[0].value = Child("Label_TapAnywhere", daily.tapcoll.transform).gameObject;
			daily.tapcoll.gameObject.AddComponent<UIButton>().onClick.Add(open);
			UIWidget anywhere = daily.tapcoll.gameObject.AddComponent<UIWidget>();
			anywhere.SetDimensions(1920, 1080);
			anywhere.autoResizeBoxCollider = true;
			anywhere.ResizeCollider();
			// The tap that collects the reward folds the main panel flat by its own scale tween (openpanel unfolds it).
			TweenScale fold = daily.mainpanel.AddComponent<TweenScale>();
			fold.to = new Vector3(1f, 0f, 1f);
			fold.enabled = false;
			InPlace(daily, "selftweenscale", fold);
		}

		/// <summary>A wheel (the owner's rotating gesture) pressed where it is drawn, 200 across on the collider its owner turns on and
		/// off by the field given, and turned about its place on the screen as the UI camera shows it.</summary>
		static void Wheel(Component owner, string collider)
		{
			RotatingGesture wheel = Get<RotatingGesture>(owner, "rotator");
			UnityEngine.Object.DestroyImmediate(wheel.GetComponent<Collider2D>());
			CircleCollider2D round = wheel.gameObject.AddComponent<CircleCollider2D>();
			round.radius = 100f;
			InPlace(owner, collider, round);
			InPlace(wheel, "mainCamera", UICamera.mainCamera);
		}

		/// <summary>
		/// A daily mission panel's buttons: its open button at the place given; its pop-up grows from nothing by its own scale
		/// tween, its next button at its lower right and its close button at its upper right, over the hub's walk area.
		/// </summary>
		static void MissionButtons(MonoBehaviour mission, Vector3 open)
		{
			TappedButton(mission.gameObject, "openpanel", open, mission, "openpanel");
			Transform popUp = Get<Transform>(mission, "popUp");
			TweenScale grow = popUp.gameObject.AddComponent<TweenScale>();
			grow.from = Vector3.zero;
			grow.enabled = false;
			InPlace(mission, "wholepanelscale", grow);
			string[] buttons = { "nextbuttoncoll", "closebuttoncoll" }, handlers = { "nextplanet", "closepanel" };
			for (int i = 0; i < buttons.Length; i++)
			{
				GameObject button = Get<BoxCollider2D>(mission, buttons[i]).gameObject;
				button.transform.SetParent(popUp, false);
				TappedAt(button, new Vector3(500f + 100f * i, -300f + 650f * i, 0f), mission, handlers[i]);
				button.GetComponent<UIWidget>().depth = 10;
			}
		}

		/// <summary>
		/// The spaceship's four floors in the hub, rooms in a row across the start room, 480 apart, each with its building (locked,
		/// then built) above its middle and its gift box below, drawn at a button's size, over the sixteen items the server numbers
		/// on it: the locked building tapped to PopUp_Open with its room and to SetBuildingToBuild with its two buildings, the built
		/// one to BeginEdit with its room, the gift box to GiftBox_Open. The build pop-up stands on the screen, its build button below
		/// its middle in front of the rooms (nearer the camera), tapped to BuildBuildingToBuild.
		/// </summary>
		static void Floors(Hub_RewardSystem rewards, Transform start, Transform camera)
		{
			rewards.popUp_ConfirmBuild.transform.SetParent(camera, false);
			// The camera a building's tap brings to its room is the scene camera.
			rewards.camera = camera.GetComponent<TweenPosition>();
			TappedButton(rewards.popUp_ConfirmBuild, "BuildButton", new Vector3(0f, -300f, -1f), rewards, nameof(Hub_RewardSystem.BuildBuildingToBuild));
			for (int f = 1; f <= 4; f++)
			{
				Transform room = Child("Room" + f, start);
				room.localPosition = new Vector3(480f * f - 1200f, 0f, 0f);
				Floor floor = new Floor { id = f.ToString(), room = room.gameObject, unlockedObj = Child("Unlocked" + f, rewards.transform).gameObject,
					building_Locked = Child("Locked" + f, room).gameObject, building_Unlocked = Child("Built" + f, room).gameObject };
				floor.building_Unlocked.AddComponent<TweenScale>();
				TappedAt(floor.building_Locked, new Vector3(0f, 100f, 0f), rewards, nameof(Hub_RewardSystem.PopUp_Open));
				Parameters(floor.building_Locked, room);
				EventDelegate build = new EventDelegate(rewards, nameof(Hub_RewardSystem.SetBuildingToBuild));
				build.parameters[0].value = floor.building_Locked;
				build.parameters[1].value = floor.building_Unlocked;
				floor.building_Locked.GetComponent<UIButton>().onClick.Add(build);
				TappedAt(floor.building_Unlocked, new Vector3(0f, 100f, 0f), rewards, nameof(Hub_RewardSystem.BeginEdit));
				Parameters(floor.building_Unlocked, room);
				GameObject giftbox = Child("GiftBox" + f, room).gameObject;
				giftbox.AddComponent<AudioSource>();
				giftbox.AddComponent<Animator>();
				TappedAt(giftbox, new Vector3(0f, -150f, 0f), giftbox.AddComponent<Hub_GiftBox>(), nameof(Hub_GiftBox.GiftBox_Open));
				ItemType items = new ItemType { giftbox = giftbox };
				for (int i = 1; i <= 16; i++)
					items.list_Items.Add(new Item { id = ((f - 1) * 16 + i).ToString(), icon = new Sprite(), obj = Child("Item" + ((f - 1) * 16 + i), rewards.transform).gameObject });
				floor.list_ItemTypes.Add(items);
				rewards.list_Floors.Add(floor);
			}
		}
	}
}
