using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the scenes of the app's login, account and parent screens hold beyond the generic wiring and what their
	/// code looks up: the values the scene sets on them.
	/// </summary>
	public static partial class SceneBuilder
	{
		static readonly bool ScenesAppLogins =
			// The student/parent switch turns its pivot half round; its two buttons stand apart at the screen's foot (its code
			// slides them 500 further apart), the Chinese language button at the upper right and the developer console's
			// trigger at the upper left, each drawn at a button's size and tapped to its handler; the console's and the exit
			// prompt's parts (LoginPanels).
			AddScene(typeof(LoginManagerGeneral), component =>
			{
				LoginManagerGeneral login = (LoginManagerGeneral)component;
				TweenRotation turn = Get<GameObject>(login, "pivot").AddComponent<TweenRotation>();
				turn.to = new Vector3(0f, 180f, 0f);
				turn.enabled = false;
				// The debug panel shows once the developer console's password is right.
				login.DebugPanel.SetActive(false);
				TappedAt(Get<GameObject>(login, "btnSwitchToStudent"), new Vector3(-250f, -470f, 0f), login, nameof(LoginManagerGeneral.switchToStudent));
				TappedAt(Get<GameObject>(login, "btnSwtichToParent"), new Vector3(250f, -470f, 0f), login, nameof(LoginManagerGeneral.switchToParent));
				TappedButton(login.gameObject, "ChineseButton", new Vector3(800f, 470f, 0f), login, nameof(LoginManagerGeneral.ClickToSelectLanguageOfChinese));
				TappedButton(login.gameObject, "DeveloperConsoleTrigger", new Vector3(-800f, 470f, 0f), login, nameof(LoginManagerGeneral.clickedTriggerDeveloperConsole));
				LoginPanels(login);
			})
			// The pop-up box's close button below its middle on its base (which scales in), tapped to Close.
			&& AddScene(typeof(PopUpMessageBox), box => TappedButton(Get<GameObject>(box, "panelBase"), "CloseButton", new Vector3(0f, -300f, 0f), (MonoBehaviour)box, nameof(PopUpMessageBox.Close)))
			// The message boxes' test screens draw their title and message fields and their submit button on a canvas (MessageTester).
			&& AddScene(typeof(TestAnnouncementBox), screen => MessageTester(screen, nameof(TestAnnouncementBox.SubmitAnnouncement)))
			&& AddScene(typeof(TestGameMessageBox2), screen => MessageTester(screen, nameof(TestGameMessageBox2.SubmitMessage)))
			&& AddScene(typeof(TestGameMessageBox3), screen => MessageTester(screen, nameof(TestGameMessageBox3.SubmitMessage)))
			// The offline indicator's canvas spans the screen (Screen Space Overlay) and its container over it (the one the code
			// fits to it) holds the indicator, tapped to ClickToShowMessage, and the offline message box, 800 by 500 at the middle,
			// whose close button below its middle is tapped to ClickToHideMessage.
			&& AddScene(typeof(OfflineWarningIndicator), component =>
			{
				OfflineWarningIndicator indicator = (OfflineWarningIndicator)component;
				UiCanvas(indicator.gameObject, true);
				RectTransform container = Get<RectTransform>(indicator, "containerRectTransform");
				(container.anchorMin, container.anchorMax) = (Vector2.zero, Vector2.one);
				UnityEngine.Object.Destroy(Get<GameObject>(indicator, "containerObject"));
				Put(indicator, "containerObject", container.gameObject);
				RectTransform warning = Get<RectTransform>(indicator, "warningIndicatorRect");
				warning.SetParent(container, false);
				UiTapped(warning.gameObject, Vector3.zero, 100f, indicator, nameof(OfflineWarningIndicator.ClickToShowMessage));
				GameObject box = Get<CanvasGroup>(indicator, "offlineMessageBox").gameObject;
				box.transform.SetParent(container, false);
				UiDrawn(box, Vector3.zero, 800f, 500f);
				UiTapped(Child("Button_Close", box.transform).gameObject, new Vector3(0f, -150f, 0f), 300f, indicator, nameof(OfflineWarningIndicator.ClickToHideMessage));
			})
			// The message panel, hidden until shown, with an icon per category (in the order of Category). A screen's general
			// message (its panelGeneralMessage), drawn over the screen's pop-ups, holds its OK below its middle, tapped to close;
			// a created profile's message holds the buttons its screen's rule draws.
			&& AddScene(typeof(PanelGeneralMessageScript), panel =>
			{
				List<GameObject> icons = new List<GameObject>();
				foreach (string category in Enum.GetNames(typeof(PanelGeneralMessageScript.Category)))
					icons.Add(Child("Icon_" + category, panel.transform).gameObject);
				FindField(typeof(PanelGeneralMessageScript), "iconTypes").SetValue(panel, icons.ToArray());
				if (panel.name == "panelGeneralMessage")
				{
					OnTop(panel.gameObject, 60);
					TappedAt(Child("OkButton", panel.transform).gameObject, new Vector3(0f, -120f, 0f), (MonoBehaviour)panel, nameof(PanelGeneralMessageScript.close));
				}
				panel.gameObject.SetActive(false);
			})
			// The sign-in's name and password fields in a row across the top, its Login button below them, tapped to
			// submitLoginStudent; choosing the password field calls selectingPassword (its event trigger's onSelect). Below
			// them the sign-up pages, one a step, in a row (Row) centred there, each with its fields: the class code, the first
			// name and initial, the age and grade pickers, the country's drop-down (CountryPicker). Its other steps (StudentSteps).
			&& AddScene(typeof(LoginManagerStudent), component =>
			{
				LoginManagerStudent login = (LoginManagerStudent)component;
				// Its code turns the password field's 2D collider on and off in the guided login.
				Get<UIInput>(login, "inputPassword_Student").gameObject.AddComponent<BoxCollider2D>();
				Fields(login, login.transform, 400f, "inputUsername_Student", "inputPassword_Student");
				TappedButton(login.gameObject, "LoginButton", new Vector3(0f, 250f, 0f), login, nameof(LoginManagerStudent.submitLoginStudent));
				UIEventTrigger chosen = Get<UIInput>(login, "inputPassword_Student").gameObject.AddComponent<UIEventTrigger>();
				chosen.onSelect.Add(new EventDelegate(login, nameof(LoginManagerStudent.selectingPassword)));
				Warnings(login);
				Pages(login, "ParentEmail", "Name", "AgeGrade", "Country");
				Transform signUp = Child("SignUp", login.transform);
				signUp.localPosition = new Vector3(0f, 80f, 0f);
				Row(login, signUp, nameof(LoginManagerStudent.submitParentEmail), nameof(LoginManagerStudent.submitFirstLastName), nameof(LoginManagerStudent.submitAgeGrade),
					nameof(LoginManagerStudent.submitCountry));
				CountryPicker(login);
				OnPages(login, new[] { "inputParentEmail" }, new[] { "inputFirstName", "inputLastInitial" }, new[] { "popupListAge", "popupListGrade" }, new[] { "dropDownCountry" });
				StudentSteps(login);
			})
			// The quick forms' sign-up and sign-in buttons (their code wires their taps) stand apart at the lower left and
			// right, each drawn at a button's size, its collider that size; the quick demo's button that opens its sign-in form
			// stands in the screen's upper left, drawn at a button's size and tapped to OpenSignInPanel.
			&& AddScene(typeof(QuickDemoManager), quick =>
			{
				foreach ((string form, string name, float x) in new[] { ("signUpForm", "signUpButton", -400f), ("signInForm", "signInButton", 400f) })
				{
					GameObject button = Get<UIButton>(Get<Component>(quick, form), name).gameObject;
					button.transform.localPosition = new Vector3(x, -380f, 0f);
					DrawnTappable(button, 300, 120);
				}
				TappedAt(Child("SignInPanelButton", quick.transform).gameObject, new Vector3(-700f, 400f, 0f), (MonoBehaviour)quick, nameof(QuickDemoManager.OpenSignInPanel));
				// Beside it the button that opens its sign-up form; its purchase panel's monthly and yearly buttons (QuickDemoParts).
				QuickDemoParts((MonoBehaviour)quick);
			})
			&& AddScene(typeof(ProfileLogin), component =>
			{
				ProfileLogin screen = (ProfileLogin)component;
				Pages(screen, "ParentEmail", "Name", "AgeGrade", "Country");
				// The profile tiles are cloned into the scroll view from the tile prefab, a button drawn at a tile's size (the code
				// stands them 400 apart), its collider that size, tapped to the tile's OpenProfile (its code adds its own handler).
				// The tile's login panel, right of them, holds its password field above its Login button, tapped to LoginProfile.
				Need((GameObject)FindField(typeof(ProfileLogin), "ProfileScrollView").GetValue(screen), typeof(UIScrollView));
				GameObject tile = Prefab(screen, "ProfilePrefab").gameObject;
				Tapped(tile, tile.GetComponent<Profile>(), nameof(Profile.OpenProfile));
				DrawnTappable(tile, 600, 300);
				screen.panelProfileLogin.transform.localPosition = new Vector3(600f, 0f, 0f);
				Fields(screen, screen.panelProfileLogin.transform, 200f, nameof(ProfileLogin.ProfileLoginInputPassword));
				TappedButton(screen.panelProfileLogin, "LoginButton", new Vector3(0f, 50f, 0f), screen, nameof(ProfileLogin.LoginProfile));
				// The add-player button, in the tiles' first place (the code stands it 400 below the last), shows the sign-in panel
				// (ActiveObjectOnClick with it); the panel, below the tile's, holds the name and password fields above its Login
				// button, tapped to submitLoginStudent.
				GameObject signIn = Get<GameObject>(screen, "panelStudentLogin"), add = Get<GameObject>(screen, "AddPlayerbtn");
				TappedAt(add, new Vector3(-75f, 300f, 0f), screen, nameof(ProfileLogin.ActiveObjectOnClick));
				Parameters(add, signIn);
				signIn.transform.localPosition = new Vector3(600f, 0f, 0f);
				Fields(screen, signIn.transform, -150f, "inputUsername_Student");
				Fields(screen, signIn.transform, -270f, "inputPassword_Student");
				TappedButton(signIn, "LoginButton", new Vector3(0f, -400f, 0f), screen, nameof(ProfileLogin.submitLoginStudent));
				Warnings(screen);
				// The practice-mode offer, hidden until the code shows it, holds its button below its middle, tapped to
				// EnterPracticeMode.
				GameObject practice = Get<GameObject>(screen, "panelEnterPracticeMode");
				TappedButton(practice, "EnterButton", new Vector3(0f, -400f, 0f), screen, nameof(ProfileLogin.EnterPracticeMode));
				practice.SetActive(false);
				// The language panel's back button follows its anchor.
				GameObject back = (GameObject)FindField(typeof(ProfileLogin), "BtnLanguageBack").GetValue(screen);
				AnchorFollower follower = back.GetComponent<AnchorFollower>() ?? back.AddComponent<AnchorFollower>();
				follower.anchor = follower.anchor ?? Child("LanguageBackAnchor", screen.transform);
				// In its own scene (not the copy another screen's scene holds under it), its start, language, sign-up, edit,
				// remember and forget parts (ProfileParts).
				if (screen.transform.parent == null)
					ProfileParts(screen);
			})
			// Four slots of its own: the three profiles and the selected one, each telling its manager its number; the three in
			// a row across the middle, each drawn at a tile's size and tapped to tell it, the select button below them tapped to
			// SelectProfile and the play button right of it to http_ProfileCheckIn; the create-profile panel's name field and
			// its button, tapped to CreateProfile, along the foot. The parent's sign-up pages along the top (SappSignUp).
			&& AddScene(typeof(SappLogin), component =>
			{
				SappLogin sapp = (SappLogin)component;
				SappSignUp(sapp);
				foreach (string slot in new[] { "profile1", "profile2", "profile3", "selectedprofile" })
				{
					SappProfile profile = (SappProfile)Create(typeof(SappProfile), slot, sapp.transform, new List<Component> { sapp });
					// Unity's serializer also fills the nested serializable avatar of the slot's details.
					profile.profiledetails.avatar = new ParentProfileResponse_Data_Profile_Avatar();
					profile.profilenum = slot == "selectedprofile" ? 0 : slot[7] - '0';
					FindField(typeof(SappLogin), slot).SetValue(sapp, profile);
					if (profile.profilenum > 0)
					{
						TappedAt(profile.gameObject, new Vector3(-1200f + 600f * profile.profilenum, 10f, 0f), profile, nameof(SappProfile.TellManagerWhichProfileClicked));
						DrawnTappable(profile.gameObject, 400, 300);
					}
				}
				TappedButton(sapp.gameObject, "SelectButton", new Vector3(0f, -200f, 0f), sapp, nameof(SappLogin.SelectProfile));
				TappedButton(sapp.gameObject, "PlayButton", new Vector3(700f, -200f, 0f), sapp, nameof(SappLogin.http_ProfileCheckIn));
				Fields(sapp, sapp.PanelCreateProfile.transform, -400f, nameof(SappLogin.InputCreateProfileName));
				TappedButton(sapp.PanelCreateProfile.gameObject, "CreateButton", new Vector3(700f, -400f, 0f), sapp, nameof(SappLogin.CreateProfile));
				// The terms and marketing ticks start unticked.
				sapp.Tick1.SetActive(false);
				sapp.Tick2.SetActive(false);
				// Its pop-ups, menu, language, back and link parts (SappParts).
				SappParts(sapp);
			})
			// The pupils' demo login: the success panel shows on a right PIN. The welcome panel's finish button at its lower right,
			// tapped to finishwelcome; on the login panel the username's field (its label the one the code reads) at the top, the
			// PIN keypad (Keys) tapped to enterpassword with the PIN's two labels, and the login button at the lower right, tapped
			// to login.
			&& AddScene(typeof(KidLogin), component =>
			{
				KidLogin kids = (KidLogin)component;
				Keypad(kids.transform);
				kids.successpanel.SetActive(false);
				TappedAt(Child("FinishButton", kids.welcomepanel.transform).gameObject, new Vector3(700f, -400f, 0f), kids, nameof(KidLogin.finishwelcome));
				GameObject username = Child("UsernameInput", kids.loginpanel.transform).gameObject;
				username.AddComponent<UIInput>().label = kids.usernamelabel;
				kids.usernamelabel.transform.SetParent(username.transform, false);
				username.transform.localPosition = new Vector3(0f, 300f, 0f);
				DrawnTappable(username, 560, 100);
				Keys(kids.transform.Find("Keypad"), kids.loginpanel, kids, nameof(KidLogin.enterpassword), kids.playerloginpasswordlabel, kids.choosenprofilepasswordlabel);
				TappedButton(kids.loginpanel, "LoginButton", new Vector3(700f, -400f, 0f), kids, nameof(KidLogin.login));
				// Its welcome pages' buttons, the saved pupils' tiles and the chosen profile's keypad and buttons (KidParts).
				KidParts(kids);
			})
			// The parent login: its sign-in and sign-up buttons (LoginButtons); the sign-up panel, shown on a click, its pages
			// in a row (PagesInRow), each with its fields: the country's drop-down (CountryPicker), the name, the email, the
			// password and its confirmation. Its other steps (ParentSteps).
			&& AddScene(typeof(LoginManagerParent), login =>
			{
				Pages(login, "Country", "Name", "Email", "Password");
				ForgotPassword(login);
				LoginButtons(login, nameof(LoginManagerParent.clickedSignUp));
				CountryPicker(login);
				OnPages(login, new[] { "dropDownCountry" }, new[] { "inputParentName" }, new[] { "inputParentEmail" }, new[] { "inputParentPassword", "inputParentConfirmPassword" });
				PagesInRow(login, nameof(LoginManagerParent.clickedSubmitCountry), nameof(LoginManagerParent.clickedSubmitName), nameof(LoginManagerParent.clickedSubmitEmail),
					nameof(LoginManagerParent.clickedSubmitPassword));
				ParentSteps((LoginManagerParent)login);
			})
			// The parent portal's login, as the parent login's, its sign-up button tapped to ParentSignUpOnOff; its pages' fields
			// the name, with the country's drop-down above it (its code names only the label: CountryPicker), then the email, the
			// password and its confirmation. Its other parts (ParentManagerSteps).
			&& AddScene(typeof(ParentManager), login =>
			{
				Pages(login, "Name", "Email");
				ForgotPassword(login);
				LoginButtons(login, nameof(ParentManager.ParentSignUpOnOff));
				OnPages(login, new[] { "inputParentName" }, new[] { "inputParentEmail", "inputParentPassword", "inputParentConfirmPassword" });
				UIPopupList countries = Child("CountryDropDown", ((GameObject[])FindField(typeof(ParentManager), "pages").GetValue(login))[0].transform).gameObject.AddComponent<UIPopupList>();
				countries.transform.localPosition = new Vector3(0f, 150f, 0f);
				DrawnTappable(countries.gameObject, 560, 100);
				CountryPicker(Get<UILabel>(login, "lblDropDownCountry"), countries);
				PagesInRow(login, nameof(ParentManager.clickedSubmitName), nameof(ParentManager.clickedSubmitEmail));
				ParentManagerSteps((ParentManager)login);
			})
			// The parents' and teachers' demo walkthrough: the pupils' tiles and the PIN keypad; each step's panel shows
			// when reached, the welcome pages first; its buttons drawn and tapped (WalkthroughButtons, WalkthroughSteps).
			&& AddScene(typeof(ParentTeacherLogin), component =>
			{
				ParentTeacherLogin walkthrough = (ParentTeacherLogin)component;
				Transform pupils = Child("Pupils", walkthrough.transform);
				foreach (string name in new[] { "PupilA72", "PupilB98", "PupilC41", "PupilD65" })
				{
					Transform pupil = Child(name, pupils);
					Child("Avatar", pupil).gameObject.AddComponent<UISprite>().spriteName = "avatar_" + name;
					Child("Name", pupil).gameObject.AddComponent<UILabel>().text = name;
					Child("Grade", pupil).gameObject.AddComponent<UILabel>().text = "Grade 1";
				}
				Keypad(walkthrough.transform);
				foreach (GameObject panel in new[] { walkthrough.previousclasspanel, walkthrough.successpanel, walkthrough.previoususerpanel,
					walkthrough.classloginpanel, walkthrough.emailloginpanel, walkthrough.choosenprofilepanel })
					panel.SetActive(false);
				WalkthroughButtons(walkthrough);
				WalkthroughSteps(walkthrough);
			})
			// The planet menu's sign-up button of the free grade K (a free student of that grade has none), in its own group;
			// the sign-up panel shows on a click: the button is drawn at a button's size in the screen's upper right, on its
			// collider, which takes the tap its own OnClick answers.
			&& AddScene(typeof(ShowSignUp), component =>
			{
				ShowSignUp button = (ShowSignUp)component;
				UiManager();
				button.isFree = true;
				button.gradeLevel = "K";
				button.signUpPanel.SetActive(false);
				button.transform.SetParent(new GameObject("SignUp").transform, false);
				button.transform.localPosition = new Vector3(700f, 400f, 0f);
				button.gameObject.AddComponent<BoxCollider>();
				UIWidget drawn = button.gameObject.AddComponent<UISprite>();
				drawn.autoResizeBoxCollider = true;
				drawn.SetDimensions(300, 120);
			})
			&& AddScene(typeof(SelfRegistrar), label =>
			{
				// The system name label registers with the scene's UI manager.
				((SelfRegistrar)label).uIManager = UiManager();
			})
			// The thanks note, shown once after a sign-up; the topic icons it hides are the planet menu's.
			&& AddScene(typeof(ThanksForSginingUp), component =>
			{
				UiManager();
				((ThanksForSginingUp)component).topicIcons.transform.SetParent(null, false);
				Child("Label_Thanks", component.transform).gameObject.SetActive(false);
			})
			// The parent portal (the object tagged GameController that the student cards find): the student card prefab (cloned
			// into the list, where the add-profile button joins the cards), the create-profile pages sliding in; in its own scene
			// its parts apart (PortalApart). The one the login scene holds for its cards (made tagged at the scene's top) stands
			// under the UI root, its parts hidden: no code of the login shows them.
			&& AddScene(typeof(NewParentPortalManager), component =>
			{
				bool ofLogin = component.gameObject.CompareTag("GameController");
				component.gameObject.tag = "GameController";
				Prefab(component, "StudentCardPrefab").gameObject.AddComponent<UI2DSprite>();
				// The quick create form's pickers show their prompts until picked.
				((UILabel)FindField(typeof(NewParentPortalManager), "popupListAge_Quick").GetValue(component)).text = "Age";
				((UILabel)FindField(typeof(NewParentPortalManager), "popupListGrade_Quick").GetValue(component)).text = "Grade";
				((GameObject)FindField(typeof(NewParentPortalManager), "ParentAddProfile").GetValue(component)).AddComponent<UI2DSprite>();
				Slides(component, "panelCreateProfilePage1", "panelCreateProfilePage2", "panelCreateProfilePage1_Quick", "panelCreateProfilePage2_Quick");
				CreateProfilePages(component);
				// Also where a card's scene finds it by its tag: it holds what its code looks up.
				Furnish(component, false);
				if (!ofLogin)
				{
					PortalApart(component);
					return;
				}
				component.transform.SetParent(UnityEngine.Object.FindObjectOfType<UIRoot>().transform, false);
				foreach (Transform part in component.transform)
					part.gameObject.SetActive(false);
			})
			&& AddScene(typeof(ParentPortalManager), portal =>
			{
				Slides(portal, "panelCreateProfilePage1", "panelCreateProfilePage2");
				CreateProfilePages(portal);
			})
			// A how-to-play label of a fractions game: its term and what its symbols stand for.
			&& AddScene(typeof(HowToPlayTextLocalize), label =>
			{
				HowToPlayTextLocalize howToPlay = (HowToPlayTextLocalize)label;
				howToPlay.textToLocalize = "{0} half + {1} quarter = {2} inside the bag.";
				howToPlay.replaceCharacter = new List<ReplaceSymbol>
				{
					new ReplaceSymbol { symbolToReplace = "{0}", text = "2" },
					new ReplaceSymbol { symbolToReplace = "{1}", text = "4" },
					new ReplaceSymbol { symbolToReplace = "{2}", text = "a whole", isLocalizeKey = true },
				};
			})
			// A confirmation dialog of its own (a game's tutorial dialog is the game's scene's) speaks its question over the
			// scene's music; its yes and no buttons stand apart below its middle, tapped to ClickYes and ClickNo (PromptButtons).
			&& AddScene(typeof(ConfirmationDialogBox), dialog =>
			{
				if (dialog.transform.parent != null)
					return;
				((ConfirmationDialogBox)dialog).speechAudioClips = new[] { AudioClip.Create("speech", 441000, 1, 44100, false) };
				PromptButtons((MonoBehaviour)dialog, dialog.gameObject, nameof(ConfirmationDialogBox.ClickYes), nameof(ConfirmationDialogBox.ClickNo));
				if (UnityEngine.Object.FindObjectOfType<SoundManager_ZapZapMath>() == null)
					Create(typeof(SoundManager_ZapZapMath));
			})
			// The parental gate: its answer panels fade in; a right answer opens the parents' dashboard. The dashboard's
			// button, drawn below the gate's middle, is tapped to OnClickVisitParentDashboardButton and opens the answer panel
			// (onOffPanel with it); the panel's submit button, below the answer field, is tapped to VerifyTheAnswer. The answer
			// field (the label the gate reads) is typed in at the panel's middle.
			&& AddScene(typeof(ParentalGateManager), component =>
			{
				ParentalGateManager gate = (ParentalGateManager)component;
				gate.verifyPanel.AddComponent<UIPanel>();
				gate.verificationNegativeFeedback.AddComponent<UIPanel>();
				gate.parentDashBoardURL = "https://www.mathgame.example/parents/dashboard";
				GameObject dashboard = Child("VisitDashboardButton", gate.transform).gameObject;
				TappedAt(dashboard, new Vector3(0f, -400f, 0f), gate, nameof(ParentalGateManager.OnClickVisitParentDashboardButton));
				EventDelegate open = new EventDelegate(gate, nameof(ParentalGateManager.onOffPanel));
				open.parameters[0].value = gate.verifyPanel;
				dashboard.GetComponent<UIButton>().onClick.Add(open);
				TappedAt(Child("SubmitButton", gate.verifyPanel.transform).gameObject, new Vector3(0f, -200f, 0f), gate, nameof(ParentalGateManager.VerifyTheAnswer));
				UIInput answer = gate.answerField.AddComponent<UIInput>();
				answer.label = gate.VerificationAnswerTxt;
				answer.label.transform.SetParent(answer.transform, false);
				answer.transform.SetParent(gate.verifyPanel.transform, false);
				answer.transform.localPosition = Vector3.zero;
				DrawnTappable(gate.answerField, 500, 100);
			});

		/// <summary>
		/// The planet menu's UI manager (tag UIManager) that its sign-up parts find: the object recorder, the sign-up's
		/// sounds and the user map.
		/// </summary>
		static GameObject UiManager()
		{
			GameObject manager = GameObject.FindWithTag("UIManager");
			if (manager != null)
				return manager;
			return Build(typeof(ObjectRecorder), "UIManager", null, new List<Component>(), recorder =>
			{
				recorder.gameObject.tag = "UIManager";
				recorder.gameObject.AddComponent<AudioSource>();
				recorder.gameObject.AddComponent<UI2SFX>();
				recorder.gameObject.AddComponent<UserMapAPI_SM2>();
			}, new object[0]).gameObject;
		}

		/// <summary>
		/// The separated app's parent sign-up: the first page (name and country) at the top, sliding off to the left as the second
		/// (email and passwords) slides in from the right; the first holds the name field above the country's drop-down (its label
		/// on it, showing the prompt its code checks until a country is picked: CountryPicker) and its next button at the right, tapped to ParentSignUpStep1; the second its three fields in a row (Fields),
		/// below them the terms' box, tapped to checkbox with its tick (in the box), and the submit button, tapped to
		/// ParentSignUpStep2.
		/// </summary>
		static void SappSignUp(SappLogin sapp)
		{
			(sapp.SignUpPage1.from, sapp.SignUpPage1.to, sapp.SignUpPage1.enabled) = (new Vector3(-1920f, 0f, 0f), Vector3.zero, false);
			(sapp.SignUpPage2.from, sapp.SignUpPage2.to, sapp.SignUpPage2.enabled) = (new Vector3(1920f, 0f, 0f), Vector3.zero, false);
			sapp.SignUpPage2.transform.localPosition = sapp.SignUpPage2.from;
			Fields(sapp, sapp.SignUpPage1.transform, 430f, nameof(SappLogin.ParentSignUpName));
			sapp.dropdowncountry.transform.SetParent(sapp.SignUpPage1.transform, false);
			sapp.dropdowncountry.transform.localPosition = new Vector3(0f, 310f, 0f);
			DrawnTappable(sapp.dropdowncountry, 560, 100);
			CountryPicker(sapp.ParentlblDropDownCountry, N1Need<UIPopupList>(sapp.dropdowncountry));
			TappedButton(sapp.SignUpPage1.gameObject, "NextButton", new Vector3(700f, 370f, 0f), sapp, nameof(SappLogin.ParentSignUpStep1));
			Fields(sapp, sapp.SignUpPage2.transform, 430f, nameof(SappLogin.ParentSignUpEmail), nameof(SappLogin.ParentSignUpPassword), nameof(SappLogin.ParentSignUpConfirmPassword));
			GameObject terms = TappedButton(sapp.SignUpPage2.gameObject, "TermsBox", new Vector3(-300f, 300f, 0f), sapp, nameof(SappLogin.checkbox));
			Parameters(terms, sapp.Tick1);
			sapp.Tick1.transform.SetParent(terms.transform, false);
			TappedButton(sapp.SignUpPage2.gameObject, "SubmitButton", new Vector3(300f, 300f, 0f), sapp, nameof(SappLogin.ParentSignUpStep2));
		}

		/// <summary>The student sign-in's warnings, shown when its code finds a field empty.</summary>
		static void Warnings(Component login)
		{
			foreach (string warning in new[] { "lblWarningUserName_Student", "lblWarningPassword_Student" })
				Get<UILabel>(login, warning).gameObject.SetActive(false);
		}

		/// <summary>The screen's sign-up pages, in their order.</summary>
		static void Pages(Component screen, params string[] names)
		{
			List<GameObject> pages = new List<GameObject>();
			foreach (string name in names)
				pages.Add(Child(name, screen.transform).gameObject);
			FindField(screen.GetType(), "pages").SetValue(screen, pages.ToArray());
		}

		/// <summary>The login panel's email and password fields in a row above its middle (Fields), its sign-in and sign-up
		/// buttons apart below it, drawn at a button's size and tapped to submitLoginParent and the sign-up handler given.</summary>
		static void LoginButtons(Component login, string signUp)
		{
			Transform panel = ((GameObject)FindField(login.GetType(), "panelParentLogin").GetValue(login)).transform;
			Fields(login, panel, 250f, "inputUsername_Parent", "inputPassword_Parent");
			TappedAt(Child("SignInButton", panel).gameObject, new Vector3(-400f, -200f, 0f), (MonoBehaviour)login, "submitLoginParent");
			TappedAt(Child("SignUpButton", panel).gameObject, new Vector3(400f, -200f, 0f), (MonoBehaviour)login, signUp);
		}

		/// <summary>The sign-up panel (panelSignUpForParent, hidden until shown) holds the screen's sign-up pages in a row (Row).</summary>
		static void PagesInRow(Component screen, params string[] submits)
		{
			GameObject panel = (GameObject)FindField(screen.GetType(), "panelSignUpForParent").GetValue(screen);
			Row(screen, panel.transform, submits);
			panel.SetActive(false);
		}

		/// <summary>
		/// The holder holds the screen's sign-up pages in a row 1920 apart, in the grid its code centres (gridAsCenter) in a
		/// scroll view clipped to the screen's size, that NGUI springs to the page centred at the holder's middle (its clip
		/// region's centre stays there as it moves), so each page shows on the screen in turn; each page's submit button,
		/// below its middle, is tapped to the screen's handler given, in the pages' order.
		/// </summary>
		static void Row(Component screen, Transform holder, params string[] submits)
		{
			GameObject view = Child("ScrollView", holder).gameObject;
			UIPanel clipped = view.AddComponent<UIPanel>();
			clipped.clipping = UIDrawCall.Clipping.SoftClip;
			clipped.baseClipRegion = new Vector4(0f, 0f, 1920f, 1080f);
			view.AddComponent<UIScrollView>();
			Transform grid = ((UICenterOnChild)FindField(screen.GetType(), "gridAsCenter").GetValue(screen)).transform;
			grid.SetParent(view.transform, false);
			GameObject[] pages = (GameObject[])FindField(screen.GetType(), "pages").GetValue(screen);
			for (int i = 0; i < pages.Length; i++)
			{
				pages[i].transform.SetParent(grid, false);
				pages[i].transform.localPosition = new Vector3(1920f * i, 0f, 0f);
				TappedAt(Child("SubmitButton", pages[i].transform).gameObject, new Vector3(0f, -400f, 0f), (MonoBehaviour)screen, submits[i]);
			}
		}

		/// <summary>Each sign-up page's fields (Fields, across its middle), the pages in their order.</summary>
		static void OnPages(Component screen, params string[][] fields)
		{
			GameObject[] pages = (GameObject[])FindField(screen.GetType(), "pages").GetValue(screen);
			for (int i = 0; i < fields.Length; i++)
				Fields(screen, pages[i].transform, 0f, fields[i]);
		}

		/// <summary>The screen's fields a user types in or picks from (inputs, pickers), in a row across the holder at the
		/// height given, 620 apart, each drawn at a field's size, its collider that size.</summary>
		static void Fields(Component screen, Transform holder, float y, params string[] fields)
		{
			for (int i = 0; i < fields.Length; i++)
			{
				Component field = Get<Component>(screen, fields[i]);
				field.transform.SetParent(holder, false);
				field.transform.localPosition = new Vector3(620f * (i - (fields.Length - 1) / 2f), y, 0f);
				DrawnTappable(field.gameObject, 560, 100);
			}
		}

		/// <summary>
		/// The portal's create-profile pages: the first (names) at the middle slides off to the left as the second (age and
		/// grade) slides in from the right; the first's name and initial fields and the second's age and grade pickers in a row
		/// above their middle (Fields), their next button and create button (btnCreateProfile) below it, tapped to
		/// checkIsInputEmpty and clickCreateProfile; the created profile's message holds its OK button above them, tapped to
		/// clickedCreatedNewStudent. Each drawn at a button's size.
		/// </summary>
		static void CreateProfilePages(Component portal)
		{
			MonoBehaviour screen = (MonoBehaviour)portal;
			TweenPosition names = (TweenPosition)FindField(portal.GetType(), "panelCreateProfilePage1").GetValue(portal);
			TweenPosition ageGrade = (TweenPosition)FindField(portal.GetType(), "panelCreateProfilePage2").GetValue(portal);
			(names.from, names.to, ageGrade.from, ageGrade.to) = (Vector3.zero, new Vector3(-1920f, 0f, 0f), new Vector3(1920f, 0f, 0f), Vector3.zero);
			ageGrade.transform.localPosition = ageGrade.from;
			Fields(portal, names.transform, 120f, "inputStudentName", "inputStudentInitial");
			Fields(portal, ageGrade.transform, 120f, "popupListAge", "popupListGrade");
			TappedAt(Child("NextButton", names.transform).gameObject, new Vector3(0f, -280f, 0f), screen, "checkIsInputEmpty");
			GameObject create = (GameObject)FindField(portal.GetType(), "btnCreateProfile").GetValue(portal);
			create.transform.SetParent(ageGrade.transform, false);
			TappedAt(create, new Vector3(0f, -280f, 0f), screen, "clickCreateProfile");
			Component created = (Component)FindField(portal.GetType(), "panelCreatedProfile").GetValue(portal);
			TappedAt(Child("OkButton", created.transform).gameObject, new Vector3(0f, -120f, 0f), screen, "clickedCreatedNewStudent");
		}

		/// <summary>The pages whose UITweener the screen plays: they slide when it plays them.</summary>
		static void Slides(Component screen, params string[] pages)
		{
			foreach (string page in pages)
			{
				TweenPosition slide = Child(page, screen.transform).gameObject.AddComponent<TweenPosition>();
				slide.enabled = false;
				FindField(screen.GetType(), page).SetValue(screen, slide);
			}
		}

		/// <summary>The forgot-password panel, shown on a click: its email field sits in a box that shakes when sent empty.</summary>
		static void ForgotPassword(Component login)
		{
			GameObject panel = (GameObject)FindField(login.GetType(), "panelForgotPassword_Parent").GetValue(login);
			panel.SetActive(false);
			Transform box = Child("EmailBox", panel.transform);
			box.gameObject.AddComponent(CodeLookups.KindOf(typeof(UITweener)));
			((UIInput)FindField(login.GetType(), "inputForgotPassword").GetValue(login)).transform.SetParent(box, false);
		}

		/// <summary>
		/// The prefab in a screen's field that it clones: one of its own (not a component the scene built elsewhere), kept
		/// under an inactive holder, so that only its clones wake.
		/// </summary>
		static Component Prefab(Component screen, string field)
		{
			FieldInfo prefabField = FindField(screen.GetType(), field);
			Component prefab = (Component)prefabField.GetValue(screen);
			if (prefab == null || prefab.transform.parent != screen.transform)
				prefabField.SetValue(screen, prefab = Create(prefabField.FieldType, field, screen.transform, new List<Component> { screen }));
			Transform prefabs = screen.transform.Find("Prefabs") ?? Child("Prefabs", screen.transform);
			prefabs.gameObject.SetActive(false);
			prefab.transform.SetParent(prefabs, false);
			return prefab;
		}

		/// <summary>A message box's test screen: on a canvas of its own (UiCanvas), its container holds the title and message fields
		/// in a row above its middle, 620 apart, each 560 by 100, and its submit button below them, tapped to the handler given.</summary>
		static void MessageTester(Component screen, string submit)
		{
			Transform container = Get<GameObject>(screen, "containerObject").transform;
			UiCanvas(screen.gameObject, false);
			foreach ((string field, float x) in new[] { ("titleInput", -310f), ("messageInput", 310f) })
			{
				GameObject input = Get<Component>(screen, field).gameObject;
				input.transform.SetParent(container, false);
				UiDrawn(input, new Vector3(x, 150f, 0f), 560f, 100f);
			}
			UiTapped(Child("SubmitButton", container).gameObject, new Vector3(0f, -150f, 0f), 300f, (MonoBehaviour)screen, submit);
		}

		/// <summary>
		/// The holder is a uGUI canvas: over the whole screen (Screen Space Overlay), else seen through the UI camera where its
		/// scene puts it (Screen Space Camera: under the UI root, a unit a pixel); its GraphicRaycaster meets its graphics for the
		/// scene's event system, made if the scene has none.
		/// </summary>
		static void UiCanvas(GameObject holder, bool overlay)
		{
			Canvas canvas = holder.AddComponent<Canvas>();
			if (!overlay)
				(canvas.renderMode, canvas.worldCamera) = (RenderMode.ScreenSpaceCamera, GameObject.FindWithTag("NGUICamera").GetComponent<Camera>());
			holder.AddComponent<UnityEngine.UI.GraphicRaycaster>();
			if (UnityEngine.Object.FindObjectOfType<UnityEngine.EventSystems.EventSystem>() == null)
				new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
		}

		/// <summary>A uGUI part drawn at the place given in its parent: its image, the graphic a ray meets, of the size given.</summary>
		static void UiDrawn(GameObject part, Vector3 place, float width, float height)
		{
			Need(part, typeof(UnityEngine.UI.Image));
			((RectTransform)part.transform).sizeDelta = new Vector2(width, height);
			part.transform.localPosition = place;
		}

		/// <summary>A uGUI button drawn (UiDrawn) the width given and 120 high, its click calling the target's handler of that name.</summary>
		static void UiTapped(GameObject button, Vector3 place, float width, MonoBehaviour target, string handler)
		{
			UiDrawn(button, place, width, 120f);
			Need(button, typeof(UnityEngine.UI.Button));
			button.GetComponent<UnityEngine.UI.Button>().onClick.AddListener((UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), target, handler));
		}

		/// <summary>A part a user taps, drawn at the size given, its collider that size (as NGUI fits a widget's).</summary>
		static void DrawnTappable(GameObject part, int width, int height)
		{
			if (part.GetComponent<Collider>() == null && part.GetComponent<Collider2D>() == null)
				part.AddComponent<BoxCollider>();
			UIWidget drawn = part.GetComponent<UIWidget>() ?? part.AddComponent<UISprite>();
			drawn.autoResizeBoxCollider = true;
			drawn.SetDimensions(width, height);
			drawn.ResizeCollider();
		}

		/// <summary>
		/// The walkthrough's buttons, each drawn at a button's size: the welcome panel's finish button at its lower right, tapped
		/// to finishwelcome; the email panel's login button below its middle, tapped to emaillogin with the email label; the
		/// class panel's class button at its middle, tapped to selectedclass; the pupils' tiles in a row across the upper half
		/// of the pupils' panel, each tapped to selectprofile with its avatar, name and grade; on the chosen profile's panel,
		/// the keypad's keys three a row below its middle, each tapped to enterpassword with the PIN label and itself, and its
		/// login button at the lower right, tapped to loginprofile.
		/// </summary>
		static void WalkthroughButtons(ParentTeacherLogin walkthrough)
		{
			TappedAt(Child("FinishButton", walkthrough.welcomepanel.transform).gameObject, new Vector3(700f, -400f, 0f), walkthrough, nameof(ParentTeacherLogin.finishwelcome));
			Parameters(TappedButton(walkthrough.emailloginpanel, "LoginButton", new Vector3(0f, -300f, 0f), walkthrough, nameof(ParentTeacherLogin.emaillogin)), walkthrough.emaillabel);
			TappedButton(walkthrough.previousclasspanel, "ClassButton", Vector3.zero, walkthrough, nameof(ParentTeacherLogin.selectedclass));
			Transform pupils = walkthrough.transform.Find("Pupils");
			pupils.SetParent(walkthrough.previoususerpanel.transform, false);
			for (int i = 0; i < pupils.childCount; i++)
			{
				Transform pupil = pupils.GetChild(i);
				TappedAt(pupil.gameObject, new Vector3(-600f + 400f * i, 300f, 0f), walkthrough, nameof(ParentTeacherLogin.selectprofile));
				Parameters(pupil.gameObject, pupil.Find("Avatar").GetComponent<UISprite>(), pupil.Find("Name").GetComponent<UILabel>(), pupil.Find("Grade").GetComponent<UILabel>());
			}
			Keys(walkthrough.transform.Find("Keypad"), walkthrough.choosenprofilepanel, walkthrough, nameof(ParentTeacherLogin.enterpassword), walkthrough.choosenprofilepasswordlabel);
			TappedButton(walkthrough.choosenprofilepanel, "LoginButton", new Vector3(700f, -400f, 0f), walkthrough, nameof(ParentTeacherLogin.loginprofile));
		}

		/// <summary>The PIN keypad on the panel: its keys three a row below its middle, each tapped to the handler with the labels
		/// given and itself.</summary>
		static void Keys(Transform keypad, GameObject panel, MonoBehaviour target, string handler, params object[] labels)
		{
			keypad.SetParent(panel.transform, false);
			for (int k = 0; k < keypad.childCount; k++)
			{
				GameObject key = keypad.GetChild(k).gameObject;
				TappedAt(key, new Vector3(-320f + 320f * (k % 3), 100f - 150f * (k / 3), 0f), target, handler);
				Parameters(key, labels.Append(key).ToArray());
			}
		}

		/// <summary>A button the panel holds by that name, drawn and tapped to the handler (TappedAt).</summary>
		static GameObject TappedButton(GameObject panel, string name, Vector3 place, MonoBehaviour target, string handler)
		{
			GameObject button = Child(name, panel.transform).gameObject;
			TappedAt(button, place, target, handler);
			return button;
		}

		/// <summary>The values the button's tap hands its handler, as NGUI's parameters.</summary>
		static void Parameters(GameObject button, params object[] values)
		{
			EventDelegate call = button.GetComponent<UIButton>().onClick[0];
			for (int i = 0; i < values.Length; i++)
				call.parameters[i].value = values[i];
		}

		/// <summary>A PIN keypad: the keys Key, Key (1) ... Key (8), which the demo logins read by name.</summary>
		static void Keypad(Transform screen)
		{
			Transform keypad = Child("Keypad", screen);
			Child("Key", keypad);
			for (int i = 1; i <= 8; i++)
				Child("Key (" + i + ")", keypad);
		}
	}
}
