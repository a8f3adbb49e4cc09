using System.Collections.Generic;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// The profile screens' parts beyond their sign-in (called from their rules in ScenesAppLogins): the profile screen's start,
	/// language, sign-up, created-profile, edit, remember-password, forget-profile and migration parts.
	/// </summary>
	public static partial class SceneBuilder
	{
		// A portal's student card: its claim button (hidden until its code shows it for a profile of an old game code) at its
		// lower right, drawn at a button's size and tapped to clickedClaim.
		static readonly bool ScenesProfiles = AddScene(typeof(StudentCard), card =>
			{
				TappedAt(((StudentCard)card).objBtnClaim, new Vector3(250f, -60f, 0f), (StudentCard)card, nameof(StudentCard.clickedClaim));
				((StudentCard)card).objBtnClaim.SetActive(false);
			})
			// The planet menu window's log-in form, over the window while shown: its email and password fields in a row above its
			// middle, each calling OnUiInputSelected when chosen (its event trigger's onSelect), its log-in and sign-up buttons
			// apart below them (ClickToLogIn, ClickToSignUp).
			&& AddScene(typeof(LogInForm), form =>
			{
				FormFields(form, 150f, "emailInput", "passwordInput");
				TappedButton(form.gameObject, "LogInButton", new Vector3(-200f, -50f, 0f), (MonoBehaviour)form, nameof(LogInForm.ClickToLogIn));
				TappedButton(form.gameObject, "SignUpButton", new Vector3(200f, -50f, 0f), (MonoBehaviour)form, nameof(LogInForm.ClickToSignUp));
			})
			// Its sign-up form, likewise: the name and email fields in a row, the password and its confirmation below them, the
			// adult toggle (its change calls UpdateAdultToggle) left of the sign-up button (ClickToSignUp) below them, and below
			// those the parent and teacher toggles side by side, one group (one on at a time), each change calling
			// UpdateParentTeacherToggle; its panel over the log-in form's (the tray's sign-up button shows it with the log-in form
			// still up).
			&& AddScene(typeof(SignUpForm), form =>
			{
				FormFields(form, 250f, "nameInput", "emailInput");
				FormFields(form, 130f, "passwordInput", "confirmedPasswordInput");
				OnTop(form.gameObject, 51);
				void Toggle(string name, Vector3 at, int group, string handler)
				{
					UIToggle toggle = Get<UIToggle>(form, name);
					toggle.transform.SetParent(form.transform, false);
					toggle.transform.localPosition = at;
					toggle.group = group;
					DrawnTappable(toggle.gameObject, 300, 120);
					toggle.onChange.Add(new EventDelegate((MonoBehaviour)form, handler));
				}
				Toggle("adultToggle", new Vector3(-300f, -20f, 0f), 0, nameof(SignUpForm.UpdateAdultToggle));
				Toggle("parentToggle", new Vector3(-300f, -170f, 0f), 1, nameof(SignUpForm.UpdateParentTeacherToggle));
				Toggle("teacherToggle", new Vector3(100f, -170f, 0f), 1, nameof(SignUpForm.UpdateParentTeacherToggle));
				TappedButton(form.gameObject, "SignUpButton", new Vector3(300f, -20f, 0f), (MonoBehaviour)form, nameof(SignUpForm.ClickToSignUp));
			});

		/// <summary>A submission form's fields in a row at the height given (Fields), over the window (its panel on top), each
		/// calling the form's OnUiInputSelected when chosen.</summary>
		static void FormFields(Component form, float y, params string[] fields)
		{
			OnTop(form.gameObject, 50);
			Fields(form, form.transform, y, fields);
			foreach (string field in fields)
				N1Need<UIEventTrigger>(Get<UIInput>(form, field).gameObject).onSelect.Add(new EventDelegate((MonoBehaviour)form, nameof(SubmissionForm.OnUiInputSelected)));
		}

		/// <summary>
		/// The profile screen's further parts, each drawn at a button's size (a field's where typed in) and tapped to its handler.
		/// The start panel (panelZero) slides off to the left on its play button, tapped to ClickPlayButton as the login panel
		/// slides in, whose end calls FirstTimeOpenApp. The language panel, above the screen until its code slides it down over it
		/// (its panel on top), holds the five languages in a row across its middle and its back button (at its anchor, upper
		/// left) that slides it up again. The student login panel's clear button left of
		/// its password field empties both fields (ClearProfileInput), choosing the password field calls selectpassword (its event
		/// trigger's onSelect), and its sign-up button left of its Login opens the sign-up panel (StudentSignUpOnOff), over the screen, that holds the sign-up pages in a row (Row):
		/// the first with its home-player and teacher buttons above its field, the last with the country's drop-down (its label on
		/// it, showing its prompt). The created profile's message, over the sign-up, holds along its foot its OK
		/// (btnOK_CreatedProfile_Delay), tapped to playNewProfile, its play button, tapped to clickedPlayWithThisProfile, and its
		/// edit and no-edit buttons (the objects its tweens scale), tapped to OpenPanelEditUsernameAndPassword and noEditAccount;
		/// the edit panel, over it, its two fields above its confirm and close buttons. The tile's login panel holds the
		/// remember-password box (its tick in it) and the forget-profile button above its password field; the remember-password
		/// panel, left of the tiles, its password field above its OK (http_RememberPasswordCheck) and clear buttons; the
		/// forget-profile panel, over the screen, its six numbers, each held to fill its bar, whose end calls
		/// ResetForgetProfileFillBar. The migration panel's button, over the screen, is tapped to clickedMigration_Student
		/// (Migration: the panel and its success panel hidden until shown).
		/// </summary>
		static void ProfileParts(ProfileLogin screen)
		{
			TweenPosition zero = Get<TweenPosition>(screen, "panelZeroTWPos");
			(zero.from, zero.to, zero.enabled, screen.LoginPanelTWPos.enabled) = (Vector3.zero, new Vector3(-1920f, 0f, 0f), false, false);
			GameObject play = TappedButton(zero.gameObject, "PlayButton", new Vector3(0f, -300f, 0f), screen, nameof(ProfileLogin.ClickPlayButton));
			play.GetComponent<UIButton>().onClick.Add(new EventDelegate(zero, nameof(UITweener.PlayForward)));
			play.GetComponent<UIButton>().onClick.Add(new EventDelegate(screen.LoginPanelTWPos, nameof(UITweener.PlayForward)));
			screen.LoginPanelTWPos.onFinished.Add(new EventDelegate(screen, nameof(ProfileLogin.FirstTimeOpenApp)));

			GameObject languages = Get<GameObject>(screen, "PanelLanguageSelection");
			TweenPosition slide = languages.GetComponent<TweenPosition>();
			(slide.from, slide.to, slide.enabled) = (new Vector3(0f, 1200f, 0f), Vector3.zero, false);
			languages.transform.localPosition = slide.from;
			OnTop(languages, 30);
			string[] selects = { nameof(ProfileLogin.SelectLanguageEng), nameof(ProfileLogin.SelectLanguageCN), nameof(ProfileLogin.SelectLanguageEsp),
				nameof(ProfileLogin.SelectLanguageMS), nameof(ProfileLogin.SelectLanguageRUS) };
			for (int i = 0; i < selects.Length; i++)
				TappedButton(languages, selects[i].Substring("SelectLanguage".Length) + "Button", new Vector3(-640f + 320f * i, 0f, 0f), screen, selects[i]);
			GameObject back = Get<GameObject>(screen, "BtnLanguageBack");
			Transform anchor = back.GetComponent<AnchorFollower>().anchor;
			anchor.SetParent(languages.transform, false);
			anchor.localPosition = new Vector3(-700f, 400f, 0f);
			back.transform.SetParent(languages.transform, false);
			Tapped(back, slide, nameof(UITweener.PlayReverse));
			DrawnTappable(back, 300, 120);

			GameObject signUp = Get<GameObject>(screen, "panelStudentSignUp"), signIn = Get<GameObject>(screen, "panelStudentLogin");
			TappedButton(signIn, "SignUpButton", new Vector3(-330f, -400f, 0f), screen, nameof(ProfileLogin.StudentSignUpOnOff));
			TappedButton(signIn, "ClearButton", new Vector3(-330f, -270f, 0f), screen, nameof(ProfileLogin.ClearProfileInput));
			N1Need<UIEventTrigger>(Get<UIInput>(screen, "inputPassword_Student").gameObject).onSelect.Add(new EventDelegate(screen, nameof(ProfileLogin.selectpassword)));
			Row(screen, signUp.transform, nameof(ProfileLogin.submitParentEmail), nameof(ProfileLogin.submitFirstLastName), nameof(ProfileLogin.submitAgeGrade),
				nameof(ProfileLogin.submitCountry));
			OnTop(Child("ScrollView", signUp.transform).gameObject, 10);
			Transform country = Child("CountryDropDown", screen.pages[3].transform);
			Need(country.gameObject, typeof(UIPopupList));
			UILabel countryLabel = Get<UILabel>(screen, "lblDropDownCountry");
			countryLabel.transform.SetParent(country, false);
			countryLabel.text = "Country";
			country.GetComponent<UIPopupList>().onChange.Add(new EventDelegate(countryLabel, nameof(UILabel.SetCurrentSelection)));
			Fields(screen, screen.pages[0].transform, 0f, "inputParentEmail");
			Fields(screen, screen.pages[1].transform, 0f, "inputFirstName", "inputLastInitial");
			Fields(screen, screen.pages[2].transform, 0f, "popupListAge", "popupListGrade");
			DrawnTappable(country.gameObject, 560, 100);
			TappedButton(screen.pages[0], "HomePlayerButton", new Vector3(-165f, 170f, 0f), screen, nameof(ProfileLogin.clickedHomePlayer));
			TappedButton(screen.pages[0], "TeacherButton", new Vector3(165f, 170f, 0f), screen, nameof(ProfileLogin.clickedTeacher));
			signUp.SetActive(false);

			// The created profile's message is the scene's own (the login scene's copy of the screen has none).
			Component created = Get<Component>(screen, "panelCreatedProfile");
			if (created != null)
				CreatedProfileButtons(screen, created.gameObject);

			GameObject edit = Get<GameObject>(screen, "panelChangeUsernameAndPassword");
			OnTop(edit, 30);
			Fields(screen, edit.transform, 100f, "InputNewUsername", "InputNewPassword");
			TappedButton(edit, "ConfirmButton", new Vector3(-200f, -100f, 0f), screen, nameof(ProfileLogin.ConfirmEdit));
			TappedButton(edit, "CloseButton", new Vector3(200f, -100f, 0f), screen, nameof(ProfileLogin.ClosePanelEditUsernameAndPassword));
			foreach (string warning in new[] { "lblWarningChangeUsername", "lblWarningChangePassword" })
				Get<UILabel>(screen, warning).gameObject.SetActive(false);
			edit.SetActive(false);

			GameObject remember = TappedButton(screen.panelProfileLogin, "RememberPasswordButton", new Vector3(-150f, 350f, 0f), screen, nameof(ProfileLogin.OnClickRememberPassword));
			screen.RememberPasswordTick.transform.SetParent(remember.transform, false);
			GameObject forget = Get<GameObject>(screen, "panelForgetProfile");
			GameObject forgetButton = TappedButton(screen.panelProfileLogin, "ForgetProfileButton", new Vector3(180f, 350f, 0f), screen, nameof(ProfileLogin.ActiveObjectOnClick));
			Parameters(forgetButton, forget);
			forgetButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(screen, nameof(ProfileLogin.randomizeForgetProfileSecurity)));
			Transform asking = Get<TweenAlpha>(screen, "RememberPasswordPanelTWAlpha").transform;
			asking.localPosition = new Vector3(-665f, 0f, 0f);
			Fields(screen, asking, 150f, "RememberPasswordInput");
			TappedButton(asking.gameObject, "OkButton", Vector3.zero, screen, nameof(ProfileLogin.http_RememberPasswordCheck));
			TappedButton(asking.gameObject, "ClearButton", new Vector3(0f, -150f, 0f), screen, nameof(ProfileLogin.ClearRememberOrForget));

			OnTop(forget, 40);
			List<GameObject> numbers = Get<List<GameObject>>(screen, "forgetprofilebtnchoices");
			while (numbers.Count < 6)
				numbers.Add(Child("Number" + numbers.Count, forget.transform).gameObject);
			for (int i = 0; i < numbers.Count; i++)
			{
				numbers[i].transform.SetParent(forget.transform, false);
				numbers[i].transform.localPosition = new Vector3(-320f + 320f * (i % 3), 100f - 200f * (i / 3), 0f);
				DrawnTappable(numbers[i], 300, 120);
				Child("Label", numbers[i].transform).gameObject.AddComponent<UILabel>();
				Held(numbers[i], screen, nameof(ProfileLogin.HoldingToForgetProfile), nameof(ProfileLogin.ReleaseForgetProfile));
			}
			TweenScale bar = Get<TweenScale>(screen, "ForgetprofileFillBar");
			(bar.from, bar.to, bar.duration, bar.enabled) = (new Vector3(0f, 1f, 1f), Vector3.one, 3f, false);
			bar.transform.localScale = bar.from;
			bar.onFinished.Add(new EventDelegate(screen, nameof(ProfileLogin.ResetForgetProfileFillBar)));
			forget.SetActive(false);

			OnTop(Get<GameObject>(screen, "panelMigrationStudent"), 40);
			Migration(screen, "Student", new Vector3(0f, -200f, 0f), nameof(ProfileLogin.clickedMigration_Student));
		}

		/// <summary>The created profile's message (over the sign-up) and its buttons along its foot, in a row: its OK, its play,
		/// edit and no-edit buttons, the last two scaled away by their tweens (played by no-edit and by an edit kept).</summary>
		static void CreatedProfileButtons(ProfileLogin screen, GameObject created)
		{
			OnTop(created, 20);
			(string field, string handler)[] choices = { ("btnOK_CreatedProfile_Delay", nameof(ProfileLogin.playNewProfile)), ("", nameof(ProfileLogin.clickedPlayWithThisProfile)),
				("EditProfileButtonTWScale", nameof(ProfileLogin.OpenPanelEditUsernameAndPassword)), ("NoEditProfileButtonTWScale", nameof(ProfileLogin.noEditAccount)) };
			for (int i = 0; i < choices.Length; i++)
			{
				GameObject button = choices[i].field == "" ? Child("PlayButton", created.transform).gameObject : Get<Component>(screen, choices[i].field).gameObject;
				button.transform.SetParent(created.transform, false);
				TappedAt(button, new Vector3(-480f + 320f * i, -300f, 0f), screen, choices[i].handler);
			}
			foreach (string away in new[] { "EditProfileButtonTWScale", "NoEditProfileButtonTWScale" })
			{
				TweenScale tween = Get<TweenScale>(screen, away);
				(tween.from, tween.to, tween.enabled) = (Vector3.one, Vector3.zero, false);
			}
		}

		/// <summary>
		/// The separated app's further parts, each drawn at a button's size and tapped to its handler. Its pop-ups scale in from
		/// nothing (drawn over the screen, met by no tap until shown): the parent gate's, whose hold button, held, fills its bar
		/// (HoldingToForgetProfile, ReleaseHoldToForgetProfile; the bar's end calls ResetHoldToForgetProfile); the parent login's,
		/// whose email and password fields stand in a row above its login button (ParentLogin; their warnings hidden until the code
		/// shows them), whose forgot-password link shows the forgot-password pop-up (its email field above its submit button, ForgotPassword)
		/// and whose close button clears its warnings (clearwarnings); the sign-up's end, whose OK resets the sign-up
		/// (ResetParentSignUp), at the lower left over the parent button; the delete notification, whose back button is tapped to BackButtonDeleteProfile; the language
		/// pop-up, with the five languages in a row. On the screen: the main menu's play button between the profile slots and the
		/// sign-up's first page, 100 high (ClickMainMenuPlayButton), its parent button (ParentGateOpen) and language
		/// button at the lower left, the profile list's back and done buttons (BackButtonSelectProfile, ClearDeleteProfileButton)
		/// beside its select button, the terms and privacy links either side of the sign-up's second page. The three slots start
		/// empty, their contents hidden until a profile fills them.
		/// </summary>
		static void SappParts(SappLogin sapp)
		{
			TweenScale language = Child("LanguagePanel", sapp.transform).gameObject.AddComponent<TweenScale>();
			foreach (TweenScale popUp in new[] { sapp.ParentGateUI, sapp.PanelParentLoginUI, sapp.ForgotPassword1UI, sapp.SignUpCompleteUI, sapp.DeleteProfileNotification,
				sapp.DeleteProfileConfirmation, sapp.DeleteProfileDone, sapp.EditProfileNotification, sapp.EditProfileConfirmation, sapp.EditProfileDone, language })
			{
				(popUp.from, popUp.to, popUp.enabled) = (Vector3.zero, Vector3.one, false);
				popUp.transform.localScale = Vector3.zero;
				OnTop(popUp.gameObject, 40);
			}
			TappedButton(sapp.PanelMainMenu.gameObject, "ParentButton", new Vector3(-700f, -200f, 0f), sapp, nameof(SappLogin.ParentGateOpen));
			DrawnTappable(TappedButton(sapp.PanelMainMenu.gameObject, "PlayButton", new Vector3(0f, 210f, 0f), sapp, nameof(SappLogin.ClickMainMenuPlayButton)), 300, 100);
			foreach (SappProfile slot in new[] { sapp.profile1, sapp.profile2, sapp.profile3 })
				slot.PanelContent.SetActive(false);
			GameObject hold = Child("HoldButton", sapp.ParentGateUI.transform).gameObject;
			DrawnTappable(hold, 300, 120);
			Held(hold, sapp, nameof(SappLogin.HoldingToForgetProfile), nameof(SappLogin.ReleaseHoldToForgetProfile));
			TweenScale bar = sapp.ParentGateFillbar;
			(bar.from, bar.to, bar.duration, bar.enabled) = (new Vector3(0f, 1f, 1f), Vector3.one, 3f, false);
			bar.transform.localScale = bar.from;
			bar.onFinished.Add(new EventDelegate(sapp, nameof(SappLogin.ResetHoldToForgetProfile)));

			GameObject forgot = Child("ForgotButton", sapp.PanelParentLoginUI.transform).gameObject;
			Tapped(forgot, sapp.PanelForgetPassword1, nameof(UITweener.PlayForward));
			TappedAt(forgot, new Vector3(0f, -300f, 0f), sapp.ForgotPassword1UI, nameof(UITweener.PlayForward));
			TappedButton(sapp.PanelParentLoginUI.gameObject, "CloseButton", new Vector3(0f, -450f, 0f), sapp, nameof(SappLogin.clearwarnings));
			Fields(sapp, sapp.PanelParentLoginUI.transform, 100f, nameof(SappLogin.ParentLoginEmail), nameof(SappLogin.ParentLoginPassword));
			TappedButton(sapp.PanelParentLoginUI.gameObject, "LoginButton", new Vector3(0f, -150f, 0f), sapp, nameof(SappLogin.ParentLogin));
			sapp.WarningLoginEmail.SetActive(false);
			sapp.WarningLoginPassword.SetActive(false);
			OnTop(sapp.ForgotPassword1UI.gameObject, 50);
			Transform box = Child("EmailBox", sapp.ForgotPassword1UI.transform);
			box.gameObject.AddComponent<TweenPosition>().enabled = false;
			Fields(sapp, box, 100f, nameof(SappLogin.InputForgotPassword));
			sapp.WarningForgotmPassowrd.transform.SetParent(box, false);
			sapp.WarningForgotmPassowrd.SetActive(false);
			TappedButton(sapp.ForgotPassword1UI.gameObject, "SubmitButton", new Vector3(0f, -50f, 0f), sapp, nameof(SappLogin.ForgotPassword));
			TappedButton(sapp.SignUpCompleteUI.gameObject, "OkButton", new Vector3(-700f, -200f, 0f), sapp, nameof(SappLogin.ResetParentSignUp));
			TappedButton(sapp.DeleteProfileNotification.gameObject, "BackButton", new Vector3(0f, -200f, 0f), sapp, nameof(SappLogin.BackButtonDeleteProfile));

			TappedAt(Child("LanguageButton", sapp.PanelMainMenu.transform).gameObject, new Vector3(-700f, -400f, 0f), language, nameof(UITweener.PlayForward));
			string[] selects = { nameof(SappLogin.SelectLanguageEng), nameof(SappLogin.SelectLanguageCN), nameof(SappLogin.SelectLanguageEsp),
				nameof(SappLogin.SelectLanguageMS), nameof(SappLogin.SelectLanguageRUS) };
			for (int i = 0; i < selects.Length; i++)
			{
				GameObject select = TappedButton(language.gameObject, selects[i].Substring("SelectLanguage".Length) + "Button", new Vector3(-640f + 320f * i, 0f, 0f), sapp, selects[i]);
				select.GetComponent<UIButton>().onClick.Add(new EventDelegate(language, nameof(UITweener.PlayReverse)));
			}

			TappedButton(sapp.gameObject, "BackButton", new Vector3(-350f, -200f, 0f), sapp, nameof(SappLogin.BackButtonSelectProfile));
			TappedButton(sapp.gameObject, "DoneButton", new Vector3(350f, -200f, 0f), sapp, nameof(SappLogin.ClearDeleteProfileButton));
			TappedButton(sapp.SignUpPage2.gameObject, "TermsLink", new Vector3(-700f, 300f, 0f), sapp, nameof(SappLogin.OpenTerms));
			TappedButton(sapp.SignUpPage2.gameObject, "PrivacyLink", new Vector3(700f, 300f, 0f), sapp, nameof(SappLogin.OpenPrivacy));
			SappDeleteParts(sapp);
		}

		/// <summary>
		/// The separated app's delete-profile and edit-profile flows. Each of the three profile slots is held (SappLongPress, two
		/// seconds) to slide its delete and edit buttons up from under its card (drawn below the card's depth) to side by side just
		/// above it, its card growing and shaking while held. The delete button, tapped, fades the delete panel in
		/// (PanelDeleteProfile, over the screen) and calls ResetDeleteProfileFlow, which scales its notification in; the edit
		/// button likewise fades the edit panel in (PanelEditProfile) and calls ResetEditProfileFlow. Each panel holds its
		/// notification, whose next button scales it away and its confirmation in (the code only hides it), with the parent's
		/// email and password fields in a row above its submit button (DeleteProfile, EditProfile), and its done pop-up, whose OK
		/// scales it away and fades its panel out.
		/// </summary>
		static void SappDeleteParts(SappLogin sapp)
		{
			(TweenAlpha panel, TweenScale notification, TweenScale confirmation, TweenScale done, string email, string password, string submit)[] flows = {
				(sapp.PanelDeleteProfile, sapp.DeleteProfileNotification, sapp.DeleteProfileConfirmation, sapp.DeleteProfileDone,
					nameof(SappLogin.ParentDeleteProfileEmail), nameof(SappLogin.ParentDeleteProfilePassword), nameof(SappLogin.DeleteProfile)),
				(sapp.PanelEditProfile, sapp.EditProfileNotification, sapp.EditProfileConfirmation, sapp.EditProfileDone,
					nameof(SappLogin.ParentEditeProfileEmail), nameof(SappLogin.ParentEditProfilePassword), nameof(SappLogin.EditProfile)) };
			foreach ((TweenAlpha panel, TweenScale notification, TweenScale confirmation, TweenScale done, string email, string password, string submit) in flows)
			{
				(panel.from, panel.to, panel.enabled) = (0f, 1f, false);
				OnTop(panel.gameObject, 35);
				panel.GetComponent<UIPanel>().alpha = 0f;
				foreach (TweenScale popUp in new[] { notification, confirmation, done })
					popUp.transform.SetParent(panel.transform, false);
				GameObject next = TappedButton(notification.gameObject, "NextButton", Vector3.zero, confirmation, nameof(UITweener.PlayForward));
				next.GetComponent<UIButton>().onClick.Add(new EventDelegate(notification, nameof(UITweener.PlayReverse)));
				Fields(sapp, confirmation.transform, 100f, email, password);
				TappedButton(confirmation.gameObject, "SubmitButton", new Vector3(0f, -100f, 0f), sapp, submit);
				GameObject ok = TappedButton(done.gameObject, "OkButton", new Vector3(0f, -200f, 0f), done, nameof(UITweener.PlayReverse));
				ok.GetComponent<UIButton>().onClick.Add(new EventDelegate(panel, nameof(UITweener.PlayReverse)));
			}
			foreach (SappProfile slot in new[] { sapp.profile1, sapp.profile2, sapp.profile3 })
			{
				TweenPosition delete = slot.DeleteProfileButtonTWPos, edit = slot.EditProfileButtonTWPos;
				foreach ((TweenPosition button, float x, TweenAlpha panel, string reset) in new[] { (delete, -110f, sapp.PanelDeleteProfile, nameof(SappLogin.ResetDeleteProfileFlow)),
					(edit, 110f, sapp.PanelEditProfile, nameof(SappLogin.ResetEditProfileFlow)) })
				{
					(button.from, button.to, button.enabled) = (Vector3.zero, new Vector3(x, 200f, 0f), false);
					TappedAt(button.gameObject, Vector3.zero, sapp, reset);
					button.GetComponent<UIButton>().onClick.Add(new EventDelegate(panel, nameof(UITweener.PlayForward)));
					DrawnTappable(button.gameObject, 200, 100);
					button.GetComponent<UIWidget>().depth = slot.GetComponent<UIWidget>().depth - 1;
				}
				TweenPosition shake = slot.PanelContent.AddComponent<TweenPosition>();
				(shake.from, shake.to, shake.style, shake.duration, shake.enabled) = (Vector3.zero, new Vector3(8f, 0f, 0f), UITweener.Style.PingPong, 0.1f, false);
				TweenScale grow = slot.PanelContent.AddComponent<TweenScale>();
				(grow.from, grow.to, grow.enabled) = (Vector3.one, new Vector3(1.1f, 1.1f, 1f), false);
				SappLongPress press = slot.gameObject.AddComponent<SappLongPress>();
				(press.holdtimelimit, press.delete, press.edit, press.ProfileShake, press.Profilescale) = (2f, delete, edit, shake, grow);
			}
		}

		/// <summary>
		/// The separated app's engine room's further buttons, each drawn at a button's size and tapped to its handler: the terms and
		/// privacy links at the upper left and right (OpenTerms, OpenPrivacy); the yearly and monthly plans in a row between the
		/// parent's fields and its login button, each holding its tick (SubscribeYearlyButton, SubscribeMonthlyButton); the sales
		/// page's button at the lower left (PlanetSelectionOpenSalesPage). The advertisement holds its scroll view, a strip along
		/// the foot clipped to 1200 by 200, whose pages, twice as wide and starting at its left, are dragged across it
		/// (UIDragScrollView), and its reset button at the lower right (resetAdvertisement).
		/// </summary>
		static void EngineRoomButtons(SappEngineRoom room)
		{
			TappedButton(room.gameObject, "TermsButton", new Vector3(-700f, 400f, 0f), room, nameof(SappEngineRoom.OpenTerms));
			TappedButton(room.gameObject, "PrivacyButton", new Vector3(700f, 400f, 0f), room, nameof(SappEngineRoom.OpenPrivacy));
			foreach ((GameObject tick, string name, float x, string handler) in new[] { (room.SelectYearly, "YearlyButton", -300f, nameof(SappEngineRoom.SubscribeYearlyButton)),
				(room.SelectMonthly, "MonthlyButton", 300f, nameof(SappEngineRoom.SubscribeMonthlyButton)) })
				tick.transform.SetParent(TappedButton(room.gameObject, name, new Vector3(x, 40f, 0f), room, handler).transform, false);
			TappedButton(room.gameObject, "SalesPageButton", new Vector3(-600f, -250f, 0f), room, nameof(SappEngineRoom.PlanetSelectionOpenSalesPage));
			UIPanel strip = room.AdvertisementScrollView.panel;
			strip.transform.SetParent(room.Advertisement.transform, false);
			strip.transform.localPosition = new Vector3(0f, -420f, 0f);
			(strip.clipping, strip.baseClipRegion, strip.clipSoftness) = (UIDrawCall.Clipping.SoftClip, new Vector4(0f, 0f, 1200f, 200f), Vector2.zero);
			GameObject pages = Child("Pages", strip.transform).gameObject;
			pages.transform.localPosition = new Vector3(600f, 0f, 0f);
			DrawnTappable(pages, 2400, 200);
			pages.AddComponent<UIDragScrollView>();
			TappedButton(room.Advertisement.gameObject, "ResetButton", new Vector3(600f, -250f, 0f), room, nameof(SappEngineRoom.resetAdvertisement));
		}

		/// <summary>
		/// The pupils' demo login's further parts, each drawn at a button's size and tapped to its handler: the welcome panel's
		/// three pages, the first shown, and its previous and next buttons along its foot (previouspage, nextpage) left of its finish button; the saved pupils' tiles
		/// in a column at the left of the saved pupils' panel (the code stacks them 200 apart), each tapped to chooseprofile
		/// with its avatar, name and grade, and the panel's add button at its lower right (addprofile); on the chosen profile's
		/// panel, a PIN keypad of its own (Keys) tapped to enterpassword with the PIN's two labels, its login button at the lower
		/// right (loginprofile) and its other-profile button at the lower left (chooseotherprofile).
		/// </summary>
		static void KidParts(KidLogin kids)
		{
			TappedButton(kids.welcomepanel, "PreviousButton", new Vector3(-300f, -400f, 0f), kids, nameof(KidLogin.previouspage));
			TappedButton(kids.welcomepanel, "NextButton", new Vector3(300f, -400f, 0f), kids, nameof(KidLogin.nextpage));
			// Its three welcome pages, the first shown.
			while (kids.welcomepage.Count < 3)
				kids.welcomepage.Add(Child("WelcomePage" + kids.welcomepage.Count, kids.welcomepanel.transform).gameObject);
			for (int i = 1; i < kids.welcomepage.Count; i++)
				kids.welcomepage[i].SetActive(false);
			string[] pupils = { "PupilA72", "PupilB98", "PupilC41", "PupilD65" };
			while (kids.sandygeorgetimmylist.Count < pupils.Length)
				kids.sandygeorgetimmylist.Add(Child(pupils[kids.sandygeorgetimmylist.Count], kids.previoisuserpanel.transform).gameObject);
			for (int i = 0; i < kids.sandygeorgetimmylist.Count; i++)
			{
				GameObject tile = kids.sandygeorgetimmylist[i];
				tile.transform.SetParent(kids.previoisuserpanel.transform, false);
				TappedAt(tile, new Vector3(-500f, 0f, 0f), kids, nameof(KidLogin.chooseprofile));
				UILabel name = Child("Name", tile.transform).gameObject.AddComponent<UILabel>();
				name.text = pupils[i];
				UILabel grade = Child("Grade", tile.transform).gameObject.AddComponent<UILabel>();
				grade.text = "Grade 1";
				Parameters(tile, tile.GetComponent<UISprite>(), name, grade);
			}
			TappedButton(kids.previoisuserpanel, "AddButton", new Vector3(500f, -300f, 0f), kids, nameof(KidLogin.addprofile));
			Keypad(kids.choosenprofilepanel.transform);
			Keys(kids.choosenprofilepanel.transform.Find("Keypad"), kids.choosenprofilepanel, kids, nameof(KidLogin.enterpassword), kids.playerloginpasswordlabel, kids.choosenprofilepasswordlabel);
			TappedButton(kids.choosenprofilepanel, "LoginButton", new Vector3(700f, -400f, 0f), kids, nameof(KidLogin.loginprofile));
			TappedButton(kids.choosenprofilepanel, "OtherProfileButton", new Vector3(-700f, -400f, 0f), kids, nameof(KidLogin.chooseotherprofile));
			kids.choosenprofilepanel.SetActive(false);
		}

		/// <summary>The quick demo's button that opens its sign-up form, right of the sign-in form's, tapped to OpenSignUpPanel (the
		/// form's close button, its code wiring its tap, above its sign-up button); its
		/// purchase panel's monthly and yearly buttons apart above the screen's middle, tapped to BuyMonthly and BuyYearly; each
		/// drawn at a button's size.</summary>
		static void QuickDemoParts(MonoBehaviour quick)
		{
			TappedAt(Child("SignUpPanelButton", quick.transform).gameObject, new Vector3(-350f, 400f, 0f), quick, nameof(QuickDemoManager.OpenSignUpPanel));
			GameObject close = Get<UIButton>(Get<Component>(quick, "signUpForm"), "closeButton").gameObject;
			close.transform.localPosition = new Vector3(-400f, -230f, 0f);
			DrawnTappable(close, 300, 120);
			GameObject purchase = Get<GameObject>(quick, "purchasePanel");
			TappedButton(purchase, "MonthlyButton", new Vector3(-300f, 100f, 0f), quick, nameof(QuickDemoManager.BuyMonthly));
			TappedButton(purchase, "YearlyButton", new Vector3(300f, 100f, 0f), quick, nameof(QuickDemoManager.BuyYearly));
		}

		/// <summary>The pre/post test's OK buttons, each drawn at a button's size on its panel, below the answer options: the
		/// offline warning's right of its middle, tapped to OnClickOfflineWarningOKButton, and the result panel's at its middle,
		/// tapped to OnClickResultOKButton.</summary>
		static void PrePostOkButtons(PrePostTest_Manager test)
		{
			test.offlineOKButtonObject.transform.SetParent(test.offlineWarningPanel.transform, false);
			TappedAt(test.offlineOKButtonObject, new Vector3(300f, -420f, 0f), test, nameof(PrePostTest_Manager.OnClickOfflineWarningOKButton));
			test.resultOKButtonObject.transform.SetParent(test.resultPanel.transform, false);
			TappedAt(test.resultOKButtonObject, new Vector3(0f, -420f, 0f), test, nameof(PrePostTest_Manager.OnClickResultOKButton));
		}

		/// <summary>A panel drawn over the screen: its own panel at the depth given, so its parts take a press over the screen's.</summary>
		static void OnTop(GameObject holder, int depth)
		{
			(holder.GetComponent<UIPanel>() ?? holder.AddComponent<UIPanel>()).depth = depth;
		}
	}
}
