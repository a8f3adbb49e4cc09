using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// Parts of the account screens' scene rules (ScenesAppLogins): the login scene's panels, the student and parent logins' and
	/// the demo walkthrough's steps, the sign-up's country picker, the parent portal's own scene, the separated app's engine
	/// room.
	/// </summary>
	public static partial class SceneBuilder
	{
		static readonly bool ScenesAccounts =
			// The separated app's engine room: its parent confirmation panel holds the parent's email and password fields in a
			// row above its middle (Fields), below them its login button, tapped to http_ParentLogin, and right of it the
			// subscribe button, tapped to StartSubscribe. Its links, plans, sales page and advertisement (EngineRoomButtons).
			AddScene(typeof(SappEngineRoom), component =>
			{
				SappEngineRoom room = (SappEngineRoom)component;
				GameObject panel = room.PanelParentConfirmation.gameObject;
				Fields(room, panel.transform, 200f, nameof(SappEngineRoom.ParentLoginEmail), nameof(SappEngineRoom.ParentLoginPassword));
				TappedButton(panel, "LoginButton", new Vector3(-300f, -100f, 0f), room, nameof(SappEngineRoom.http_ParentLogin));
				TappedButton(panel, "SubscribeButton", new Vector3(300f, -100f, 0f), room, nameof(SappEngineRoom.StartSubscribe));
				EngineRoomButtons(room);
			});

		/// <summary>The sign-up's country drop-down (dropDownCountry) holds its label (lblDropDownCountry), which shows the prompt
		/// its code checks, the localized "Country", until a country is picked, then the one picked (NGUI's SetCurrentSelection
		/// on the list's change).</summary>
		static void CountryPicker(Component screen)
		{
			CountryPicker(Get<UILabel>(screen, "lblDropDownCountry"), Get<UIPopupList>(screen, "dropDownCountry"));
		}

		static void CountryPicker(UILabel label, UIPopupList list)
		{
			label.transform.SetParent(list.transform, false);
			label.text = GameSetting.GetLocalizedString("Country");
			list.onChange.Add(new EventDelegate(label, nameof(UILabel.SetCurrentSelection)));
		}

		/// <summary>
		/// The parent portal's own scene: the parts of the profile screen it holds (StudentManager), to which it only adds the
		/// profiles played from it, hidden (no code of the portal shows them) but those the portal shows itself (the message
		/// panels and the selected profile's card the scene shares with it); the parent login (ParentManager's object, with its sign-up) slides up
		/// off the screen as the portal shows (ParentLogInTweenPos played back) and down again as the parent logs out. The
		/// portal's panel, hidden until its code shows it after the parent's sign-in, holds the create-profile pages, its log-out
		/// button at the upper right, tapped to ParentLogOut, and its back button at the upper left, tapped to backToMainMenu.
		/// </summary>
		static void PortalApart(Component portal)
		{
			List<Transform> shown = typeof(NewParentPortalManager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
				.Select(field => field.GetValue(portal)).Select(value => value is Component part ? part.transform : (value as GameObject)?.transform).ToList();
			foreach (Transform part in Get<Component>(portal, "StudentManager").transform)
				if (!shown.Contains(part))
					part.gameObject.SetActive(false);
			TweenPosition slide = Get<Component>(portal, "ParentManager").gameObject.AddComponent<TweenPosition>();
			(slide.from, slide.to, slide.duration, slide.enabled) = (new Vector3(0f, 1200f, 0f), Vector3.zero, 0.3f, false);
			InPlace(portal, "ParentLogInTweenPos", slide);
			GameObject panel = Get<GameObject>(portal, "PanelParentPortal");
			TappedButton(panel, "LogOutButton", new Vector3(750f, 440f, 0f), (MonoBehaviour)portal, nameof(NewParentPortalManager.ParentLogOut));
			TappedButton(panel, "BackButton", new Vector3(-750f, 440f, 0f), (MonoBehaviour)portal, nameof(NewParentPortalManager.backToMainMenu));
			PortalSteps((NewParentPortalManager)portal, panel);
			foreach (string page in new[] { "panelCreateProfilePage1", "panelCreateProfilePage2" })
				Get<UITweener>(portal, page).transform.SetParent(panel.transform, false);
			panel.SetActive(false);
		}

		/// <summary>
		/// The portal's other parts: each student card drawn at a card's size, its collider that size (its own OnPress selects
		/// it); the selected profile's panel, faded out until its code fades it in, holds its play button at the lower right and its close button at the lower left,
		/// tapped to clickedPlayWithThisProfile and closeSelectedProfile; the created profile's message holds its card (filled as
		/// its code shows the message) and the created profile's panel, which holds its edit button right of the OK, tapped to
		/// ClickEditBtn; the edit panel, hidden until its code shows it for a created profile, its cancel button left of it, tapped
		/// to canceledit, drawn over the portal's create-profile page: its new username and password fields in a row above the OK
		/// (Fields), its confirm button below the OK, tapped to http_ChangeUsernameAndPassword; the practice-mode panel is hidden
		/// until shown; the portal's panel holds its restore button at the right, tapped to ClickToRestoreProfiles.
		/// </summary>
		static void PortalSteps(NewParentPortalManager portal, GameObject panel)
		{
			DrawnTappable(Get<StudentCard>(portal, "StudentCardPrefab").gameObject, 180, 180);
			GameObject selecting = Get<GameObject>(portal, "panelSelectingProfile");
			// The selected profile's card shows its frame and the avatar its code sets (its second sprite).
			Transform selected = Get<SingleStudentCardScript>(portal, "selectedProfile").transform;
			Need(selected.gameObject, typeof(UI2DSprite));
			if (selected.GetComponentsInChildren<UI2DSprite>().Length < 2)
				Child("Avatar", selected).gameObject.AddComponent<UI2DSprite>();
			TweenAlpha fade = selecting.GetComponent<TweenAlpha>();
			(fade.from, fade.to, fade.enabled) = (0f, 1f, false);
			selecting.AddComponent<UIPanel>().alpha = 0f;
			TappedButton(selecting, "PlayButton", new Vector3(750f, -400f, 0f), portal, nameof(NewParentPortalManager.clickedPlayWithThisProfile));
			TappedButton(selecting, "CloseButton", new Vector3(-750f, -400f, 0f), portal, nameof(NewParentPortalManager.closeSelectedProfile));
			Get<StudentCard>(portal, "createdSingleStudentCard").transform.SetParent(Get<Component>(portal, "panelCreatedProfile").transform, false);
			GameObject edit = Get<TweenScale>(portal, "EditProfileBtn").gameObject;
			edit.transform.SetParent(Get<GameObject>(portal, "PanelProfileCreated").transform, false);
			edit.transform.parent.SetParent(Get<Component>(portal, "panelCreatedProfile").transform, false);
			TappedAt(edit, new Vector3(350f, -120f, 0f), portal, nameof(NewParentPortalManager.ClickEditBtn));
			GameObject editing = Get<GameObject>(portal, "PanelEditprofile");
			TappedButton(editing, "CancelButton", new Vector3(-350f, -120f, 0f), portal, nameof(NewParentPortalManager.canceledit));
			OnTop(editing, 30);
			Fields(portal, editing.transform, 100f, "InputNewUsername", "InputNewPassword");
			TappedButton(editing, "ConfirmButton", new Vector3(0f, -270f, 0f), portal, nameof(NewParentPortalManager.http_ChangeUsernameAndPassword));
			foreach (string hidden in new[] { "PanelEditprofile", "panelEnterPracticeMode" })
				Get<GameObject>(portal, hidden).SetActive(false);
			TappedButton(panel, "RestoreButton", new Vector3(750f, 300f, 0f), portal, nameof(NewParentPortalManager.ClickToRestoreProfiles));
			QuickClaim(portal);
		}

		/// <summary>
		/// The portal's claim of the device's anonymous profile: the banner its code shows for it holds its convert button at the
		/// left, tapped to clickedConvertFromBanner; the banner and the quick form (panelCreatedProfileQuick) grow in as their code
		/// shows them (ScaledIn). The quick form's first page (at the middle, sliding off to the left as the second slides in from
		/// the right) holds the name and initial fields in a row just below the screen's middle (clear of the full form's above)
		/// and its next button near the foot, tapped to checkIsInputEmpty_Quick; the second the age and
		/// grade pickers there, each holding the label its code reads (its prompt until picked, then the one picked), and its
		/// claim button (btnCreateProfile_Quick, with the 2D collider its code turns off) near the foot, tapped to
		/// claimExistingProfile.
		/// </summary>
		static void QuickClaim(NewParentPortalManager portal)
		{
			TappedButton(Get<GameObject>(portal, "bannerExistingGameCode"), "ConvertButton", new Vector3(-750f, 300f, 0f), portal, nameof(NewParentPortalManager.clickedConvertFromBanner));
			TweenPosition names = (TweenPosition)Get<UITweener>(portal, "panelCreateProfilePage1_Quick");
			TweenPosition ageGrade = (TweenPosition)Get<UITweener>(portal, "panelCreateProfilePage2_Quick");
			(names.from, names.to, ageGrade.from, ageGrade.to) = (Vector3.zero, new Vector3(-1920f, 0f, 0f), new Vector3(1920f, 0f, 0f), Vector3.zero);
			ageGrade.transform.localPosition = ageGrade.from;
			GameObject form = Get<GameObject>(portal, "panelCreatedProfileQuick");
			names.transform.SetParent(form.transform, false);
			ageGrade.transform.SetParent(form.transform, false);
			ScaledIn(form);
			ScaledIn(Get<GameObject>(portal, "bannerExistingGameCode"));
			Fields(portal, names.transform, -5f, "inputStudentName_Quick", "inputStudentInitial_Quick");
			TappedAt(Child("NextButton", names.transform).gameObject, new Vector3(0f, -420f, 0f), portal, nameof(NewParentPortalManager.checkIsInputEmpty_Quick));
			string[] labels = { "popupListAge_Quick", "popupListGrade_Quick" };
			for (int i = 0; i < labels.Length; i++)
			{
				UIPopupList picker = Child(labels[i].Replace("popupList", "Picker"), ageGrade.transform).gameObject.AddComponent<UIPopupList>();
				picker.transform.localPosition = new Vector3(620f * i - 310f, -5f, 0f);
				DrawnTappable(picker.gameObject, 560, 100);
				UILabel label = Get<UILabel>(portal, labels[i]);
				label.transform.SetParent(picker.transform, false);
				picker.onChange.Add(new EventDelegate(label, nameof(UILabel.SetCurrentSelection)));
			}
			GameObject claim = Get<GameObject>(portal, "btnCreateProfile_Quick");
			claim.transform.SetParent(ageGrade.transform, false);
			claim.AddComponent<BoxCollider2D>();
			TappedAt(claim, new Vector3(0f, -420f, 0f), portal, nameof(NewParentPortalManager.claimExistingProfile));
		}

		/// <summary>A panel its code shows and hides by playing its tween (its UITweener): it grows from nothing, a scale tween in
		/// place of the alpha one, and takes no tap until shown.</summary>
		static void ScaledIn(GameObject panel)
		{
			UnityEngine.Object.DestroyImmediate(panel.GetComponent<UITweener>());
			TweenScale grow = panel.AddComponent<TweenScale>();
			(grow.from, grow.to, grow.duration, grow.enabled) = (Vector3.zero, Vector3.one, 0.3f, false);
			panel.transform.localScale = Vector3.zero;
		}

		/// <summary>
		/// The login scene's developer console (panelDeveloperConsole, which its trigger opens, growing in: ScaledIn) holds the
		/// domain and password fields in a row above its middle (Fields) and its submit button below them, tapped to
		/// ChangeDomainName. The exit prompt the device's back key shows (exitGamePanelObject, hidden until then) holds its exit
		/// and close buttons side by side below its middle, tapped to ClickToExitGame and ClickToCloseExitGamePanel (PromptButtons).
		/// </summary>
		static void LoginPanels(LoginManagerGeneral login)
		{
			Fields(login, login.panelDeveloperConsole.transform, 150f, nameof(LoginManagerGeneral.txtDomainName), nameof(LoginManagerGeneral.txtDomainNamePwd));
			TappedButton(login.panelDeveloperConsole, "SubmitButton", new Vector3(0f, -100f, 0f), login, nameof(LoginManagerGeneral.ChangeDomainName));
			ScaledIn(login.panelDeveloperConsole);
			GameObject exit = Get<GameObject>(login, "exitGamePanelObject");
			PromptButtons(login, exit, nameof(LoginManagerGeneral.ClickToExitGame), nameof(LoginManagerGeneral.ClickToCloseExitGamePanel));
			exit.SetActive(false);
		}

		/// <summary>
		/// The walkthrough's other steps: the welcome panel's three pages, the first shown, with its next and previous buttons at
		/// its right and left, tapped to nextpage and previouspage; the class panel's back button at its upper left, tapped to
		/// backtoemaillogin with the class panel; the chosen profile's panel's other-profile button at its lower left, tapped to
		/// chooseotherprofile. Each drawn at a button's size.
		/// </summary>
		static void WalkthroughSteps(ParentTeacherLogin walkthrough)
		{
			for (int i = 1; i <= 3; i++)
			{
				GameObject page = Child("WelcomePage" + i, walkthrough.welcomepanel.transform).gameObject;
				page.SetActive(i == 1);
				walkthrough.welcomepage.Add(page);
			}
			TappedButton(walkthrough.welcomepanel, "NextButton", new Vector3(700f, 0f, 0f), walkthrough, nameof(ParentTeacherLogin.nextpage));
			TappedButton(walkthrough.welcomepanel, "PreviousButton", new Vector3(-700f, 0f, 0f), walkthrough, nameof(ParentTeacherLogin.previouspage));
			GameObject back = TappedButton(walkthrough.previousclasspanel, "BackButton", new Vector3(-750f, 440f, 0f), walkthrough, nameof(ParentTeacherLogin.backtoemaillogin));
			Parameters(back, walkthrough.previousclasspanel);
			TappedButton(walkthrough.choosenprofilepanel, "OtherProfileButton", new Vector3(-700f, -400f, 0f), walkthrough, nameof(ParentTeacherLogin.chooseotherprofile));
		}

		/// <summary>
		/// The student login's other steps: the name field's change calls isTypingStudentUserName (which lets the guided login
		/// go on to the password); the first sign-up page's home-player and teacher buttons above its field, tapped to
		/// clickedHomePlayer and clickedTeacher; the created profile's play button below its middle, tapped to
		/// clickedPlayWithThisProfile. A returning student's welcome panel slides up off the screen when played (its tween),
		/// its login button at the right, tapped to clickedLoginFromWelcomeBack; below it the return login's name and password
		/// fields in a row below the screen's middle (Fields), its warnings hidden until shown, choosing the password calling
		/// selectingPassword_Return (its event trigger's onSelect), and its login button right of them, tapped to
		/// submitLoginStudent_Return. The migration prompt's button at the lower left (Migration).
		/// </summary>
		static void StudentSteps(LoginManagerStudent login)
		{
			Get<UIInput>(login, "inputUsername_Student").onChange.Add(new EventDelegate(login, nameof(LoginManagerStudent.isTypingStudentUserName)));
			GameObject emailPage = login.pages[0];
			TappedButton(emailPage, "HomePlayerButton", new Vector3(-400f, 200f, 0f), login, nameof(LoginManagerStudent.clickedHomePlayer));
			TappedButton(emailPage, "TeacherButton", new Vector3(400f, 200f, 0f), login, nameof(LoginManagerStudent.clickedTeacher));
			TappedButton(Get<Component>(login, "panelCreatedProfile").gameObject, "PlayButton", new Vector3(0f, -150f, 0f), login, nameof(LoginManagerStudent.clickedPlayWithThisProfile));
			GameObject welcome = Get<GameObject>(login, "panelWelcomeBack");
			UnityEngine.Object.DestroyImmediate(welcome.GetComponent<UITweener>());
			TweenPosition slide = welcome.AddComponent<TweenPosition>();
			(slide.from, slide.to, slide.duration, slide.enabled) = (Vector3.zero, new Vector3(0f, 1200f, 0f), 0.3f, false);
			TappedButton(welcome, "LoginButton", new Vector3(800f, 150f, 0f), login, nameof(LoginManagerStudent.clickedLoginFromWelcomeBack));
			GameObject back = Get<GameObject>(login, "panelStudentLogin_Return");
			Fields(login, back.transform, -150f, "inputUsername_Student_Return", "inputPassword_Student_Return");
			Get<UIInput>(login, "inputPassword_Student_Return").gameObject.AddComponent<UIEventTrigger>().onSelect.Add(new EventDelegate(login, nameof(LoginManagerStudent.selectingPassword_Return)));
			foreach (string warning in new[] { "lblWarningUserName_Student_Return", "lblWarningPassword_Student_Return" })
				Get<UILabel>(login, warning).gameObject.SetActive(false);
			TappedButton(back, "LoginButton", new Vector3(800f, -150f, 0f), login, nameof(LoginManagerStudent.submitLoginStudent_Return));
			Migration(login, "Student", new Vector3(-800f, -300f, 0f), nameof(LoginManagerStudent.clickedMigration_Student));
		}

		/// <summary>
		/// The parent login's other steps: choosing its password field calls selectingPassword_Parent (its event trigger's
		/// onSelect); its forgot-password button below the sign-in buttons, tapped to clickedForgotPassword, and the forgot
		/// panel's email box above its middle (the field drawn in it) and submit button below it, tapped to
		/// submitForgotPasswordEmail; the last sign-up page's back-to-login button at its lower right (above the parent's switch
		/// button, which its code moves to the screen's lower right, and right of the login's sign-up button), tapped to
		/// clickedSignUpSucessful. The country page's submit (btnSubmitCountry) holds the 2D collider its code turns off while
		/// the country drop-down is open (a tap on the drop-down calls lockBtnCountry, a country picked unlockBtnCountry). The
		/// migration prompt's button below its middle (Migration).
		/// </summary>
		static void ParentSteps(LoginManagerParent login)
		{
			UIInput password = Get<UIInput>(login, "inputPassword_Parent");
			password.gameObject.AddComponent<UIEventTrigger>().onSelect.Add(new EventDelegate(login, nameof(LoginManagerParent.selectingPassword_Parent)));
			TappedButton(Get<GameObject>(login, "panelParentLogin"), "ForgotPasswordButton", new Vector3(0f, -350f, 0f), login, nameof(LoginManagerParent.clickedForgotPassword));
			GameObject forgot = Get<GameObject>(login, "panelForgotPassword_Parent");
			Transform box = forgot.transform.Find("EmailBox");
			box.localPosition = new Vector3(0f, 100f, 0f);
			DrawnTappable(Get<UIInput>(login, "inputForgotPassword").gameObject, 560, 100);
			TappedButton(forgot, "SubmitButton", new Vector3(0f, -100f, 0f), login, nameof(LoginManagerParent.submitForgotPasswordEmail));
			TappedButton(login.pages[3], "BackToLoginButton", new Vector3(750f, -300f, 0f), login, nameof(LoginManagerParent.clickedSignUpSucessful));
			GameObject submitCountry = login.pages[0].transform.Find("SubmitButton").gameObject;
			UnityEngine.Object.DestroyImmediate(submitCountry.GetComponent<BoxCollider>());
			submitCountry.AddComponent<BoxCollider2D>();
			submitCountry.GetComponent<UIWidget>().ResizeCollider();
			InPlace(login, "btnSubmitCountry", submitCountry);
			UIPopupList country = Get<UIPopupList>(login, "dropDownCountry");
			Tapped(country.gameObject, login, nameof(LoginManagerParent.lockBtnCountry));
			country.onChange.Add(new EventDelegate(login, nameof(LoginManagerParent.unlockBtnCountry)));
			Migration(login, "Parent", new Vector3(0f, -200f, 0f), nameof(LoginManagerParent.clickedMigration_Parent));
		}

		/// <summary>
		/// The portal's parent login's other parts: its forgot-password button below the sign-in buttons plays the forgot panel
		/// in (NGUI's UIPlayTween, enabling it; no handler of its code shows it), whose email box above its middle (the field
		/// drawn in it) and submit button below it, tapped to submitForgotPasswordEmail, and close button at its left, tapped
		/// to ClearForgetPassword and playing it out; the clear button right of the login fields, tapped to
		/// ClearParentUsernameAndPassword; the kid-profile button at the left, tapped to KidProfilePageOnOff (its page hidden
		/// until then).
		/// </summary>
		static void ParentManagerSteps(ParentManager login)
		{
			GameObject panel = Get<GameObject>(login, "panelParentLogin"), forgot = Get<GameObject>(login, "panelForgotPassword_Parent");
			TweenAlpha fade = forgot.GetComponent<TweenAlpha>() ?? forgot.AddComponent<TweenAlpha>();
			(fade.from, fade.to, fade.enabled) = (0f, 1f, false);
			GameObject open = Child("ForgotPasswordButton", panel.transform).gameObject;
			open.transform.localPosition = new Vector3(0f, -270f, 0f);
			DrawnTappable(open, 300, 120);
			UIPlayTween play = open.AddComponent<UIPlayTween>();
			(play.tweenTarget, play.ifDisabledOnPlay) = (forgot, AnimationOrTween.EnableCondition.EnableThenPlay);
			forgot.transform.Find("EmailBox").localPosition = new Vector3(0f, 100f, 0f);
			DrawnTappable(Get<UIInput>(login, "inputForgotPassword").gameObject, 560, 100);
			TappedButton(forgot, "SubmitButton", new Vector3(0f, -100f, 0f), login, nameof(ParentManager.submitForgotPasswordEmail));
			GameObject close = TappedButton(forgot, "CloseButton", new Vector3(-750f, -100f, 0f), login, nameof(ParentManager.ClearForgetPassword));
			UIPlayTween shut = close.AddComponent<UIPlayTween>();
			(shut.tweenTarget, shut.playDirection, shut.disableWhenFinished) = (forgot, AnimationOrTween.Direction.Reverse, AnimationOrTween.DisableCondition.DisableAfterReverse);
			TappedButton(panel, "ClearButton", new Vector3(800f, 250f, 0f), login, nameof(ParentManager.ClearParentUsernameAndPassword));
			TappedButton(panel, "KidProfileButton", new Vector3(-750f, -250f, 0f), login, nameof(ParentManager.KidProfilePageOnOff));
			Get<GameObject>(login, "panelKidProfilePage").SetActive(false);
		}

		/// <summary>The migration prompt its sign-in shows for records of the old database (panelMigration + who), and the success
		/// panel after it, both hidden until shown; the prompt's migrate button at the place given, tapped to the handler.</summary>
		static void Migration(MonoBehaviour login, string who, Vector3 place, string handler)
		{
			GameObject prompt = Get<GameObject>(login, "panelMigration" + who);
			TappedButton(prompt, "MigrateButton", place, login, handler);
			prompt.SetActive(false);
			Get<GameObject>(login, "panelMigration" + who + "Success").SetActive(false);
		}
}
}
