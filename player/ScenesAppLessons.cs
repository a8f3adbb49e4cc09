using System.Collections.Generic;
using System.Reflection;
using Com.PelneLia.MyGam;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the scenes of the app's lesson, test, download, percentile, demo, rating and multiplayer screens hold beyond
	/// the generic wiring and what their code looks up: the pieces their lists hold, the panels hidden until shown, and
	/// the values the scene sets on them.
	/// </summary>
	public static partial class SceneBuilder
	{
		static readonly bool ScenesAppLessons =
			// A battery sits in its own panel, which it goes back to from the hook (the wiring made the panel its child).
			AddScene(typeof(P14_BatteryScript), battery =>
			{
				Transform panel = ((P14_BatteryScript)battery).ownPanel.transform;
				panel.SetParent(battery.transform.parent, false);
				battery.transform.SetParent(panel, false);
			})
			// Its four answer options, each telling it which was chosen: in a row below the question, 400 apart, each the
			// object its code places (mainParent) for a slot, its button (the collider the code turns on and off) drawn at
			// a button's size and tapped to OnClickOption.
			&& AddScene(typeof(PrePostTest_Manager), screen =>
			{
				PrePostTest_Manager test = (PrePostTest_Manager)screen;
				for (int i = test.optionObjectList.Count; i < 4; i++)
				{
					PrePostTest_OptionScript option = (PrePostTest_OptionScript)Create(typeof(PrePostTest_OptionScript), "Option" + i, test.optionParent.transform, new List<Component> { test });
					option.transform.localPosition = new Vector3(-600f + 400f * i, -250f, 0f);
					option.mainParent = option.gameObject;
					TappedAt(option.optionCollider.gameObject, Vector3.zero, option, nameof(PrePostTest_OptionScript.OnClickOption));
					test.optionObjectList.Add(option.gameObject);
				}
				// The offline warning's OK button and the result panel's, below their middles, tapped to their handlers.
				PrePostOkButtons(test);
			})
			// The older lesson player: each grade's animator has a controller holding the grade's clip, named as its code
			// names it (art: a blank placeholder, 2 s long); its buttons are drawn where a user taps them (LessonButtons).
			&& AddScene(typeof(AnimatedLessonManager), lessons =>
			{
				foreach (string grade in new[] { "K", "1", "2", "3", "4", "5", "6" })
				{
					AnimationClip clip = new AnimationClip((string)FindField(typeof(AnimatedLessonManager), "grade" + grade + "ClipName").GetValue(lessons), 2f);
					((Animator)FindField(typeof(AnimatedLessonManager), "grade" + grade + "Animator").GetValue(lessons)).runtimeAnimatorController = new RuntimeAnimatorController { name = "Grade" + grade }.State(clip);
				}
				LessonButtons((AnimatedLessonManager)lessons);
				LessonControls((AnimatedLessonManager)lessons);
			})
			// The older lesson menu: a row of grade buttons, each tapped to its grade's handler, 275 apart (a page shows three,
			// the code sliding the row 550 a page and scaling the others to nothing), between the arrows that page it; the
			// topic button below, tapped to OnClickVideoButton with its label's topic; the video panel's play button.
			&& AddScene(typeof(AnimatedLessonMenuScript), LessonMenu)
			// The newer lesson player: the lesson's animator has a controller whose state (named as the player names it)
			// plays the lesson's clip (art: a blank placeholder, 2 s long) at the speed the player sets; the notifier that
			// the player's end event calls sits on the animator's object. Its pause and play buttons (one shown at a time) stand
			// at the screen's foot, the fast-forward button right of them, each drawn at a button's size and tapped to Pause,
			// Play and FastForward.
			&& AddScene(typeof(AnimatedLessonPlayerManager), manager =>
			{
				Animator animator = (Animator)FindField(typeof(AnimatedLessonPlayerManager), "animator").GetValue(manager);
				FindField(typeof(AnimatedLessonPlayerManager), "eventNotifier").SetValue(manager, animator.gameObject.AddComponent<AnimationEventNotifier>());
				AnimatedLessonPlayer player = manager.GetComponentInChildren<AnimatedLessonPlayer>(true);
				AnimationClip clip = new AnimationClip((string)FindField(typeof(AnimatedLessonPlayer), "animatedState").GetValue(player), 2f);
				FindField(typeof(AnimatedLessonPlayerManager), "animationClip").SetValue(manager, clip);
				animator.runtimeAnimatorController = new RuntimeAnimatorController { name = "Lesson" }.State(clip, (string)FindField(typeof(AnimatedLessonPlayer), "ANIMATOR_SPEED").GetValue(player));
				foreach ((string button, float x, string handler) in new[] { ("pauseButton", 0f, nameof(AnimatedLessonPlayer.Pause)), ("playButton", 0f, nameof(AnimatedLessonPlayer.Play)),
					("fastForwardReleaseButton", 300f, nameof(AnimatedLessonPlayer.FastForward)) })
					TappedAt((GameObject)FindField(typeof(AnimatedLessonPlayer), button).GetValue(player), new Vector3(x, -420f, 0f), player, handler);
				LessonReset(player);
			})
			// Outside a game's frame (where the game's own speakers are listed): a robot whose intro says hello and bye.
			&& AddScene(typeof(VoiceOverAssetBundleManager), manager =>
			{
				if (Object.FindObjectOfType<UiManager_ZapZapMath>() != null)
					return;
				Component robot = Create(typeof(VoiceOverAssetBundleHandler), "Robot", null, new List<Component>(), "isVoiceOverAvailable", true);
				FindField(typeof(VoiceOverAssetBundleHandler), "specifiedKeyword").SetValue(robot, "Intro");
				VoiceOverAssetBundleHandler.AudioClipDataGroup hello = new VoiceOverAssetBundleHandler.AudioClipDataGroup(), bye = new VoiceOverAssetBundleHandler.AudioClipDataGroup();
				hello.SetContext("hello");
				hello.SetClipName("Hello");
				bye.SetContext("bye");
				bye.SetClipName("Bye");
				((VoiceOverAssetBundleHandler)robot).SetVoiceOverArray(new[] { hello, bye });
				((List<VoiceOverAssetBundleHandler>)FindField(typeof(VoiceOverAssetBundleManager), "voiceOverHandlerList").GetValue(manager)).Add((VoiceOverAssetBundleHandler)robot);
			})
			// A badge for each percentile level, hidden until the player's is shown.
			&& AddScene(typeof(WorldPercentilePopUpPage), page =>
			{
				Transform container = ((GameObject)FindField(typeof(WorldPercentilePopUpPage), "badgeContainerObject").GetValue(page)).transform;
				GameObject[] badges = new GameObject[((int[])FindField(typeof(WorldPercentilePopUpPage), "badgePercentageLevels").GetValue(page)).Length];
				for (int i = 0; i < badges.Length; i++)
					(badges[i] = Child("Badge" + i, container).gameObject).SetActive(false);
				FindField(typeof(WorldPercentilePopUpPage), "badgeObjects").SetValue(page, badges);
			})
			// Its quiz server is the game's own (the address its admin panel keeps is used only without one). Its start button
			// is drawn below the logo, tapped to OnClickStartButton; the offline warning holds the button that tells it the
			// internet is back, below its middle, tapped to OnClickGotInternetButton; the register panel its play button below
			// its middle, tapped to OnClickPlayButton with the name, email, state, school and phone typed in its fields, and its
			// skip button right of it, tapped to OnClickSkipButton; the invalid-email warning its edit button below its middle,
			// tapped to OnClickEditEmailButton; the admin panel holds its submit button at the lower right, tapped to
			// ChangeIPAddress, and the business mode's switch at the lower left, showing the mode's label, tapped to
			// OnClickSetIsBusiness. The start button's label, above its middle, goes down while the button is pressed
			// (OnPressButton) and back on its release (OnReleaseButton).
			&& AddScene(typeof(DemoMenuScript), screen =>
			{
				DemoMenuScript menu = (DemoMenuScript)screen;
				menu.domainName = GameSetting.DOMAIN_NAME_NO_VERSION.TrimEnd('/');
				TappedAt(menu.startButtonObject, new Vector3(0f, -300f, 0f), menu, nameof(DemoMenuScript.OnClickStartButton));
				TappedAt(Child("GotInternetButton", menu.offlineWarningPanel.transform).gameObject, new Vector3(0f, -150f, 0f), menu, nameof(DemoMenuScript.OnClickGotInternetButton));
				menu.playButtonObject.transform.SetParent(menu.userRegisterPanel.transform, false);
				TappedAt(menu.playButtonObject, new Vector3(0f, -300f, 0f), menu, nameof(DemoMenuScript.OnClickPlayButton));
				Typed(menu.playButtonObject, menu.txtName, menu.txtEmail, menu.txtState, menu.txtSchool, menu.txtPhone);
				TappedAt(Child("SubmitButton", menu.PanelAdmin.transform).gameObject, new Vector3(650f, -380f, 0f), menu, nameof(DemoMenuScript.ChangeIPAddress));
				TappedButton(menu.userRegisterPanel, "SkipButton", new Vector3(400f, -300f, 0f), menu, nameof(DemoMenuScript.OnClickSkipButton));
				TappedButton(menu.invalidEmailWarningPanel, "EditEmailButton", new Vector3(0f, -150f, 0f), menu, nameof(DemoMenuScript.OnClickEditEmailButton));
				GameObject business = TappedButton(menu.PanelAdmin, "BusinessButton", new Vector3(-650f, -380f, 0f), menu, nameof(DemoMenuScript.OnClickSetIsBusiness));
				menu.businessModeLabelClass.transform.SetParent(business.transform, false);
				Transform label = Child("Label", menu.startButtonObject.transform);
				label.gameObject.AddComponent<UILabel>().transform.localPosition = new Vector3(0f, 50f, 0f);
				UIEventTrigger press = menu.startButtonObject.AddComponent<UIEventTrigger>();
				(press.onPress, press.onRelease) = (new List<EventDelegate> { new EventDelegate(menu, nameof(DemoMenuScript.OnPressButton)) },
					new List<EventDelegate> { new EventDelegate(menu, nameof(DemoMenuScript.OnReleaseButton)) });
				press.onPress[0].parameters[0].value = press.onRelease[0].parameters[0].value = label.gameObject;
				// The game its skip and play turn on: P08's Hexcavation in demo mode (its scene as the game's own), the menu its
				// menu, asleep until turned on.
				Object.DestroyImmediate(menu.gameScriptManager);
				menu.gameScriptManager = Create(typeof(P08_ScriptManager), "GameScriptManager", menu.transform, new List<Component> { menu }, "isDemo", true).gameObject;
				menu.gameScriptManager.SetActive(false);
			})
			// The result page the demo's game asks of the menu's object (opened alone, it opens with its menu) shows in the game's
			// result panel: its main panel, grown when it wakes, holds its panels; the your-score panel the player's name and
			// score, and its end button below them, tapped to OnClickEndGameButtonISTE; the offline warning its got-internet
			// button below its middle, tapped to OnClickGotInternetButton; the register panel its enter button below its middle,
			// tapped to OnClickEnterButton with the name, email, state, school and phone typed in its fields, and its no-thanks
			// button right of it, tapped to OnClickNoThanksButton; the invalid-email warning its edit button below its middle,
			// tapped to OnClickEditEmailButton; the leaderboard its OK button at its foot, tapped to OnClickOKEndGameButton,
			// hidden until the code shows it.
			&& AddScene(typeof(DemoResultPageScript), typeof(DemoMenuScript))
			&& AddScene(typeof(DemoResultPageScript), component =>
			{
				DemoResultPageScript page = (DemoResultPageScript)component;
				page.resultMainPanel.transform.SetParent(page.demoMenuScript.gameScriptManager.GetComponent<P08_ScriptManager>().resultPanel.transform, false);
				foreach (GameObject panel in new[] { page.resultPanel, page.leaderBoardPanel, page.yourScorePanel, page.registerUserPanel, page.thankYouPanel,
					page.invalidEmailWarningPanel, page.offlineWarningPanel, page.updatingDataPanel })
					panel.transform.SetParent(page.resultMainPanel.transform, false);
				page.displayNameLabelClassISTE.transform.SetParent(page.yourScorePanel.transform, false);
				page.displayScoreLabelClassISTE.transform.SetParent(page.yourScorePanel.transform, false);
				TappedButton(page.yourScorePanel, "EndButton", new Vector3(0f, -300f, 0f), page, nameof(DemoResultPageScript.OnClickEndGameButtonISTE));
				TappedButton(page.offlineWarningPanel, "GotInternetButton", new Vector3(0f, -150f, 0f), page, nameof(DemoResultPageScript.OnClickGotInternetButton));
				Transform register = page.registerUserPanel.transform;
				page.enterButtonObject.transform.SetParent(register, false);
				TappedAt(page.enterButtonObject, new Vector3(0f, -300f, 0f), page, nameof(DemoResultPageScript.OnClickEnterButton));
				foreach (GameObject field in new[] { page.txtState, page.txtSchool, page.txtPhone })
					field.transform.SetParent(register, false);
				Typed(page.enterButtonObject, Child("NameInput", register).gameObject, Child("EmailInput", register).gameObject, page.txtState, page.txtSchool, page.txtPhone);
				TappedButton(page.registerUserPanel, "NoThanksButton", new Vector3(400f, -300f, 0f), page, nameof(DemoResultPageScript.OnClickNoThanksButton));
				TappedButton(page.invalidEmailWarningPanel, "EditEmailButton", new Vector3(0f, -150f, 0f), page, nameof(DemoResultPageScript.OnClickEditEmailButton));
				page.okButtonObject.transform.SetParent(page.leaderBoardPanel.transform, false);
				TappedAt(page.okButtonObject, new Vector3(0f, -400f, 0f), page, nameof(DemoResultPageScript.OnClickOKEndGameButton));
				page.okButtonObject.SetActive(false);
			})
			// The quick tool's canvas (UiCanvas) holds its profile field, 1200 by 100 above the middle, and its button below it,
			// tapped to ClickToSetCurrentSelectedProfile.
			&& AddScene(typeof(B2C_QuickTool), tool =>
			{
				UiCanvas(tool.gameObject, false);
				UiDrawn(Get<Component>(tool, "inputForSettingCurrentSelectedProfile").gameObject, new Vector3(0f, 100f, 0f), 1200f, 100f);
				UiTapped(Child("SetProfileButton", tool.transform).gameObject, new Vector3(0f, -100f, 0f), 300f, (MonoBehaviour)tool, nameof(B2C_QuickTool.ClickToSetCurrentSelectedProfile));
			})
			// The formulas the demo writes.
			&& AddScene(typeof(DemoManager), demo =>
			{
				object[] formulas = { "input", "Add", "wholeNumber", "1", "numerator", "3", "denomenator", "4", "hasLine", true, "radicand", "9", "index", "3" };
				for (int i = 0; i < formulas.Length; i += 2)
					Set(demo, (string)formulas[i], formulas[i + 1]);
			})
			// The feedback form stays shown where its screen or game holds it (its page opens with its tween): no window of its
			// own that its toggle would close.
			&& LeaveOut(typeof(FeedbackForm), typeof(IndividualWindow))
			// Its cancel and send buttons are drawn on its page, shown with it, at its foot either side of its middle (its code
			// stands each inside its point, 600 left and right of it), the cancel tapped to ToggleWindow, closing it, and to
			// ClearInputFields, the send to SubmitForm; its subject and message fields in a row above its middle (Fields); the
			// button that opens it in its container at the screen's upper right, clear of the adaptive GUI's pause button at its
			// right, tapped to ToggleWindow.
			&& AddScene(typeof(FeedbackForm), component =>
			{
				FeedbackForm form = (FeedbackForm)component;
				// The tween its toggle plays as it shows its page and pauses the game (a kind of UITweener, as an app screen's
				// parts get one: Kinds), in a game's scene too.
				Kinds(form);
				foreach (UIButton button in new[] { form.leftButton, form.rightButton })
					button.transform.SetParent(form.feedbackPageObject.transform, false);
				form.leftButtonPoint.localPosition = new Vector3(-600f, 0f, 0f);
				form.rightButtonPoint.localPosition = new Vector3(600f, 0f, 0f);
				TappedAt(form.leftButton.gameObject, new Vector3(0f, -350f, 0f), form, nameof(FeedbackForm.ToggleWindow));
				form.leftButton.onClick.Add(new EventDelegate(form, nameof(FeedbackForm.ClearInputFields)));
				TappedAt(form.rightButton.gameObject, new Vector3(0f, -350f, 0f), form, nameof(FeedbackForm.SubmitForm));
				Fields(form, form.feedbackPageObject.transform, 150f, nameof(FeedbackForm.inputHeader), nameof(FeedbackForm.inputBody));
				TappedButton(form.Container, "FeedbackButton", new Vector3(620f, 450f, 0f), form, nameof(FeedbackForm.ToggleWindow));
			})
			// The planet menu the rating card hides while it is shown; the card's feedback and no-thanks buttons apart below its
			// middle, tapped to FeedbackRedirectLink and NoThanksDisable, and its rate button above them, tapped to StoreRedirectLink
			// and opening the parental gate's answer panel (onOffPanel), whose right answer opens the link set. The gate (its
			// dashboard's button left out) stands above the card's buttons.
			&& AddScene(typeof(RatingPageScript), component =>
			{
				RatingPageScript page = (RatingPageScript)component;
				page.ObjectDisables = new[] { Child("PlanetMenu", null).gameObject };
				TappedButton(page.RatingCard, "FeedbackButton", new Vector3(-300f, -300f, 0f), page, nameof(RatingPageScript.FeedbackRedirectLink));
				TappedButton(page.RatingCard, "NoThanksButton", new Vector3(300f, -300f, 0f), page, nameof(RatingPageScript.NoThanksDisable));
				GameObject rate = TappedButton(page.RatingCard, "RateButton", new Vector3(0f, -150f, 0f), page, nameof(RatingPageScript.StoreRedirectLink));
				ParentalGateManager gate = (ParentalGateManager)Create(typeof(ParentalGateManager), "ParentalGate", page.transform, new List<Component> { page, page.unlockNewGameScript });
				gate.transform.localPosition = new Vector3(0f, 300f, 0f);
				gate.transform.Find("VisitDashboardButton").gameObject.SetActive(false);
				EventDelegate open = new EventDelegate(gate, nameof(ParentalGateManager.onOffPanel));
				open.parameters[0].value = gate.verifyPanel;
				rate.GetComponent<UIButton>().onClick.Add(open);
			})
			&& AddScene(typeof(Hub_Multiplayer), Lobby)
			&& AddScene(typeof(Com.PelneLia.MyGame.networkmanager), network =>
			{
				// The players' flags it spawns are the prefabs Player1 and Player2.
				Com.PelneLia.MyGame.networkmanager spawner = (Com.PelneLia.MyGame.networkmanager)network;
				Object.Destroy(spawner.playerPrefab);
				Object.Destroy(spawner.playerprefab2);
				spawner.playerPrefab = Resources.Load<GameObject>("Player1");
				spawner.playerprefab2 = Resources.Load<GameObject>("Player2");
			})
			&& AddScene(typeof(WhackAMoleGameManager), Match);

		/// <summary>The fields whose typed values the button's tap hands its handler, in its order: each an NGUI input.</summary>
		static void Typed(GameObject button, params GameObject[] fields)
		{
			EventDelegate.Parameter[] typed = button.GetComponent<UIButton>().onClick[0].parameters;
			for (int i = 0; i < fields.Length; i++)
			{
				Need(fields[i], typeof(UIInput));
				(typed[i].obj, typed[i].field) = (fields[i].GetComponent<UIInput>(), nameof(UIInput.value));
			}
		}

		/// <summary>
		/// The older lesson player's buttons, each drawn at a button's size and tapped to its handler: the menu's play button
		/// below its middle; the lesson's large play button at the middle of the lesson's panels; the back button at the left
		/// of the top button panel, which stands at the screen's top when in; the rating's yes and no below its middle, and
		/// the back-to-menu confirmation's yes and no, apart above them.
		/// </summary>
		static void LessonButtons(AnimatedLessonManager lessons)
		{
			TappedAt(Child("PlayAnimationButton", lessons.menuPanelsParent.transform).gameObject, new Vector3(0f, -300f, 0f), lessons, nameof(AnimatedLessonManager.OnClickPlayAnimationButton));
			lessons.largePlayButton.transform.SetParent(lessons.animatedPanelsParent.transform, false);
			TappedAt(lessons.largePlayButton, Vector3.zero, lessons, nameof(AnimatedLessonManager.OnClickPlayButton));
			lessons.buttonTopPanel.transform.localPosition = new Vector3(0f, 440f, 0f);
			TappedAt(Child("BackButton", lessons.buttonTopPanel.transform).gameObject, new Vector3(-700f, 0f, 0f), lessons, nameof(AnimatedLessonManager.OnClickBackVideoMenuButton));
			foreach ((GameObject button, float x, string handler) in new[] { (lessons.ratingYesButtonObject, -250f, nameof(AnimatedLessonManager.OnClickRatingYesButton)),
				(lessons.ratingNoButtonObject, 250f, nameof(AnimatedLessonManager.OnClickRatingNoButton)) })
			{
				button.transform.SetParent(lessons.ratingPanel.transform, false);
				TappedAt(button, new Vector3(x, -350f, 0f), lessons, handler);
			}
			TappedAt(Child("YesButton", lessons.confirmBackMenuPanel.transform).gameObject, new Vector3(-250f, -100f, 0f), lessons, nameof(AnimatedLessonManager.OnClickYesBackMenuButton));
			TappedAt(Child("NoButton", lessons.confirmBackMenuPanel.transform).gameObject, new Vector3(250f, -100f, 0f), lessons, nameof(AnimatedLessonManager.OnClickNoBackMenuButton));
		}

		/// <summary>
		/// The older lesson menu's buttons, each drawn at a button's size and tapped to its handler: the grade buttons (each
		/// grade's button parent, which the code scales) in a row above the middle, K at -275 and each next grade 275 on, the
		/// left and right arrows at the row's ends, the topic button (its label on it) below the row, and the play button
		/// low on the video panel.
		/// </summary>
		static void LessonMenu(Component screen)
		{
			AnimatedLessonMenuScript menu = (AnimatedLessonMenuScript)screen;
			string[] grades = { "K", "1", "2", "3", "4", "5", "6" };
			for (int i = 0; i < grades.Length; i++)
			{
				GameObject grade = (GameObject)FindField(typeof(AnimatedLessonMenuScript), "grade" + grades[i] + "VideoMenuButtonParent").GetValue(menu);
				grade.transform.SetParent(menu.gradeButtonsParent.transform, false);
				TappedAt(grade, new Vector3(275f * (i - 1), 200f, 0f), menu, "OnClickGrade" + grades[i] + "Button");
				grade.GetComponent<UIWidget>().SetDimensions(240, 120);
			}
			TappedAt(menu.gradeLeftButtonObject, new Vector3(-600f, 200f, 0f), menu, nameof(AnimatedLessonMenuScript.OnClickLeftButton));
			TappedAt(menu.gradeRightButtonObject, new Vector3(600f, 200f, 0f), menu, nameof(AnimatedLessonMenuScript.OnClickRightButton));
			TappedAt(menu.topicButton1, new Vector3(0f, -150f, 0f), menu, nameof(AnimatedLessonMenuScript.OnClickVideoButton));
			EventDelegate.Parameter topic = menu.topicButton1.GetComponent<UIButton>().onClick[0].parameters[0];
			(topic.obj, topic.field) = (menu.topicButtonLabelClass, nameof(UILabel.text));
			menu.topicButtonLabelClass.transform.SetParent(menu.topicButton1.transform, false);
			TappedAt(menu.playVideoButtonObject, new Vector3(0f, -350f, 0f), menu, nameof(AnimatedLessonMenuScript.OnClickPlayVideoButton));
			LessonMenuBack(menu);
			menu.playVideoButtonObject.transform.SetParent(menu.displayVideoPanel.transform, false);
		}

		/// <summary>
		/// The multiplayer lobby: its sound first among its children, the avatar parts, its three buttons sliding in
		/// (each with its collider: back into the upper left, leaderboard and wardrobe above the foot's left and right, tapped
		/// to quitmulti, Button_LeaderboardOpen and loadwardrobe) and its play button, sliding up from below the screen to
		/// above its foot, tapped to Connect, each drawn at a button's size; the leaderboard's dimmer and panel with ten rows
		/// of name, score and rank, growing from nothing, and its close button at the upper right, tapped to
		/// Button_LeaderboardClose; the panels it shows on an event hidden, the no-leaderboard note with its close button
		/// below its middle, tapped to closenoleaderboard.
		/// </summary>
		static void Lobby(Component screen)
		{
			Hub_Multiplayer lobby = (Hub_Multiplayer)screen;
			Transform sound = Child("Sound", lobby.transform);
			sound.gameObject.AddComponent<AudioSource>();
			sound.SetAsFirstSibling();
			lobby.partsList = HubPartsList();
			foreach ((UIButton button, Vector3 place, string handler) in new[] { (lobby.backbutton, new Vector3(-750f, 420f, 0f), nameof(Hub_Multiplayer.quitmulti)),
				(lobby.leaderboardbutton, new Vector3(-600f, -380f, 0f), nameof(Hub_Multiplayer.Button_LeaderboardOpen)), (lobby.wardrobebutton, new Vector3(600f, -380f, 0f), nameof(Hub_Multiplayer.loadwardrobe)) })
			{
				button.transform.SetParent(lobby.button_Parent, false);
				button.gameObject.AddComponent<BoxCollider2D>();
				TweenPosition slid = button.gameObject.AddComponent<TweenPosition>();
				(slid.from, slid.to, slid.enabled) = (place + new Vector3(0f, place.y > 0f ? 300f : -300f, 0f), place, false);
				TappedAt(button.gameObject, place, lobby, handler);
			}
			GameObject play = Child("PlayButton", lobby.button_Parent).gameObject;
			play.AddComponent<BoxCollider2D>();
			TweenPosition slide = play.AddComponent<TweenPosition>();
			(slide.from, slide.to, slide.enabled) = (new Vector3(0f, -700f, 0f), new Vector3(0f, -380f, 0f), false);
			TappedAt(play, slide.to, lobby, nameof(Hub_Multiplayer.Connect));
			for (int i = 0; i < 2; i++)
				Child("Portrait", Child("Frame", Child("Slot" + i, lobby.slot_Parent))).gameObject.AddComponent<TweenAlpha>();
			Child("Dim", lobby.leaderboard_TweenAlpha.transform);
			Transform panel = Child("Panel", lobby.leaderboard_TweenAlpha.transform);
			panel.gameObject.AddComponent<TweenScale>().from = Vector3.zero;
			for (int i = 0; i < 10; i++)
			{
				Transform row = Child("Row" + i, panel);
				lobby.leaderboardname.Add(Child("Name", row).gameObject.AddComponent<UILabel>());
				lobby.leaderboardscore.Add(Child("Score", row).gameObject.AddComponent<UILabel>());
				lobby.leaderboardrank.Add(Child("Rank", row).gameObject.AddComponent<UILabel>());
			}
			TappedAt(Child("CloseButton", lobby.noleaderboard.transform).gameObject, new Vector3(0f, -200f, 0f), lobby, nameof(Hub_Multiplayer.closenoleaderboard));
			TappedButton(panel.gameObject, "CloseButton", new Vector3(600f, 400f, 0f), lobby, nameof(Hub_Multiplayer.Button_LeaderboardClose));
			foreach (GameObject shown in new[] { lobby.failgetapipanel, lobby.noleaderboard, lobby.findplayerloading, lobby.loadingscreenship })
				shown.SetActive(false);
		}

		/// <summary>
		/// The match the lobby loads (WhackAMole_Demo): the avatar parts, nine moles on the game panel, each with its
		/// antenna points; the players' flags are the ones the network manager spawns. The moles stand in three rows of three,
		/// 400 apart across and 300 down, each the object its code places and scales (mainOptionParent), on the collider the
		/// code turns on and off, drawn at a button's size and tapped to OnClickOption; the ready panel's button, below its
		/// middle, is tapped to OnClickReadyMultiplayerButton; the result panel's back button, below its middle, to
		/// OnClickBackLobbyButton.
		/// </summary>
		static void Match(Component game)
		{
			WhackAMoleGameManager match = (WhackAMoleGameManager)game;
			match.partsList = HubPartsList();
			Object.Destroy(match.flagPlayerObject);
			Object.Destroy(match.flag3Object);
			match.flagPlayerObject = match.flag3Object = null;
			List<Component> scene = new List<Component> { match };
			for (int i = match.optionObjectList.Count; i < 9; i++)
			{
				OptionScript_Multiplayer mole = (OptionScript_Multiplayer)Create(typeof(OptionScript_Multiplayer), "Mole" + i, match.gamePanel.transform, scene);
				mole.mainOptionParent = mole.gameObject;
				mole.gameObject.AddComponent<BoxCollider2D>();
				TappedAt(mole.gameObject, new Vector3(-400f + 400f * (i % 3), 250f - 300f * (i / 3), 0f), mole, nameof(OptionScript_Multiplayer.OnClickOption));
				match.optionObjectList.Add(mole.gameObject);
				match.leftAntennaPointList.Add(Child("LeftAntenna" + i, match.gamePanel.transform).gameObject);
				match.rightAntennaPointList.Add(Child("RightAntenna" + i, match.gamePanel.transform).gameObject);
			}
			TappedAt(Child("ReadyButton", match.readyPanel.transform).gameObject, new Vector3(0f, -200f, 0f), match, nameof(WhackAMoleGameManager.OnClickReadyMultiplayerButton));
			TappedAt(Child("BackButton", match.resultPanel.transform).gameObject, new Vector3(0f, -350f, 0f), match, nameof(WhackAMoleGameManager.OnClickBackLobbyButton));
		}
	}
}
