using System.Linq;
using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class ParentLoginTests
	{
		static void Type(object screen, string input, string text)
		{
			AppScreen.Type(Scene.Get<UIInput>(screen, input), text);
		}

		static void Write(object form, string label, string text)
		{
			Scene.Get<UILabel>(form, label).text = text;
		}

		static GameObject LoginPart(LoginManagerParent login, string button)
		{
			return Scene.Get<GameObject>(login, "panelParentLogin").transform.Find(button).gameObject;
		}

		/// <summary>Taps the submit button of the sign-up page given where it is drawn, then waits for NGUI to centre the next.</summary>
		static void Submit(LoginManagerParent login, int page)
		{
			AppScreen.Tap(login.pages[page].transform.Find("SubmitButton").gameObject);
			EngineLoop.Run(1f);
		}

		/// <summary>Taps the OK of the newest universal message box where it is drawn.</summary>
		static void CloseLastMessageBox()
		{
			GameMessageBox[] boxes = Object.FindObjectsOfType<GameMessageBox>();
			AppScreen.Tap(Scene.Get<UIButton[]>(boxes[boxes.Length - 1], "buttonList")[0]);
			EngineLoop.RunFrames(1);
		}

		[Fact]
		public void ParentSignsUpPageByPageAndSignsInAndTheQuickFormsTheDemoWalkthroughAndThePlanetMenuSignUpPartsWork()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				// The login scene, switched to the parent's panel (the switch button moving itself to the screen's lower right).
				Program.Open(Program.LoginScene);
				LoginManagerParent login = (LoginManagerParent)SceneBuilder.OpenScreen(typeof(LoginManagerParent));
				PanelGeneralMessageScript message = Scene.Get<PanelGeneralMessageScript>(login, "panelGeneralMessage");
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				EngineLoop.Run(0.5f);
				AppScreen.Tap(Scene.Get<GameObject>(Object.FindObjectOfType<LoginManagerGeneral>(), "btnSwtichToParent"));
				EngineLoop.Run(1f);

				// Sign-up, a page at a time, each page's fields typed and its submit tapped where drawn once the page is centred;
				// no country picked and an email without a dot are refused on their pages. The country drop-down shows the country
				// picked on its label.
				AppScreen.Tap(LoginPart(login, "SignUpButton"));
				EngineLoop.Run(1f);
				Submit(login, 0);
				Assert.Equal("Please Select a Country.", AppScreen.Message(message));
				Assert.Equal(0, Scene.Get<int>(login, "signUpPageIndex"));
				// While the drop-down is open, the page's submit takes no tap; a country picked frees it.
				BoxCollider2D submitCountry = Scene.Get<GameObject>(login, "btnSubmitCountry").GetComponent<BoxCollider2D>();
				AppScreen.Tap(Scene.Get<UIPopupList>(login, "dropDownCountry").gameObject);
				Assert.False(submitCountry.enabled);
				AppScreen.Pick(Scene.Get<UIPopupList>(login, "dropDownCountry"), "Malaysia");
				Assert.True(submitCountry.enabled);
				Submit(login, 0);
				Type(login, "inputParentName", "Mei Tan");
				Submit(login, 1);
				Type(login, "inputParentEmail", "mei@home");
				Submit(login, 2);
				Assert.Equal("Please provide a valid email address.", AppScreen.Message(message));
				Type(login, "inputParentEmail", "mei@home.example");
				Submit(login, 2);
				Type(login, "inputParentPassword", "sunny42");
				Type(login, "inputParentConfirmPassword", "sunny42");
				Submit(login, 3);
				EngineLoop.Run(1f);
				Parent parent = Assert.Single(server.Store.Parents);
				Assert.Equal(new[] { "Mei Tan", "mei@home.example", "sunny42", "Malaysia", "app", "parent" },
					new[] { parent.Name, parent.Email, parent.Password, parent.Country, parent.RegisterFrom, parent.Role });
				Assert.Equal("Your account is ready!", AppScreen.Title(message));
				Submit(login, 3);
				Assert.StartsWith("That email address has already been used.", AppScreen.Message(message));
				AppScreen.CloseMessage(message);
				// The last page's back-to-login button, met all over where drawn (near each corner), leaves the sign-up for the login.
				GameObject back = login.pages[3].transform.Find("BackToLoginButton").gameObject;
				foreach (Vector2 corner in new[] { new Vector2(-140f, -50f), new Vector2(140f, -50f), new Vector2(-140f, 50f), new Vector2(140f, 50f) })
				{
					GameScene.PointAt(back, corner);
					Assert.Same(back, UICamera.hoveredObject);
				}
				AppScreen.Tap(back);
				Assert.False(Scene.Get<GameObject>(login, "panelSignUpForParent").activeSelf);
				Assert.True(Scene.Get<GameObject>(login, "panelParentLogin").activeSelf);

				// Forgot password, in the login scene: an empty email is not sent, an unknown one is refused, the account's gets the
				// reset link.
				AppScreen.Tap(LoginPart(login, "ForgotPasswordButton"));
				GameObject forgot = Scene.Get<GameObject>(login, "panelForgotPassword_Parent");
				Assert.True(forgot.activeSelf);
				AppScreen.Tap(forgot.transform.Find("SubmitButton").gameObject);
				EngineLoop.Run(1f);
				Assert.DoesNotContain(server.Store.Requests, r => r.Contains("forgot-password"));
				Type(login, "inputForgotPassword", "nobody@home.example");
				AppScreen.Tap(forgot.transform.Find("SubmitButton").gameObject);
				EngineLoop.Run(1f);
				Assert.Equal("Oh no!", AppScreen.Title(message));
				AppScreen.CloseMessage(message);
				Type(login, "inputForgotPassword", "mei@home.example");
				AppScreen.Tap(forgot.transform.Find("SubmitButton").gameObject);
				EngineLoop.Run(1f);
				Assert.StartsWith("Email sent to", AppScreen.Title(message));

				// The login fields hold the new account; a wrong password is refused, the right one opens the portal.
				Assert.Equal("mei@home.example", Scene.Get<UIInput>(login, "inputUsername_Parent").value);
				// Choosing the password field with the email emptied warns for the email.
				string email = Scene.Get<UIInput>(login, "inputUsername_Parent").value;
				Type(login, "inputUsername_Parent", "");
				Type(login, "inputPassword_Parent", "");
				Assert.True(Scene.Get<UILabel>(login, "lblWarningUserName_Parent").gameObject.activeSelf);
				Type(login, "inputUsername_Parent", email);
				Type(login, "inputPassword_Parent", "sunny24");
				AppScreen.Tap(LoginPart(login, "SignInButton"));
				EngineLoop.Run(1f);
				Assert.Equal("We can't find that email address in our records.", AppScreen.Message(message));
				AppScreen.CloseMessage(message);
				Assert.Null(loaded);
				Type(login, "inputPassword_Parent", "sunny42");
				AppScreen.Tap(LoginPart(login, "SignInButton"));
				EngineLoop.Run(1f);
				Assert.Equal(parent.Id, PlayerPrefs.GetString("X-Parent-Id"));
				Assert.Equal("ParentPortal", loaded);

				// An account with records of the old database is asked to migrate them first, from the prompt its sign-in shows.
				EngineLoop.Reset();
				parent.OldDb = true;
				login = (LoginManagerParent)SceneBuilder.OpenScreen(typeof(LoginManagerParent));
				EngineLoop.Run(0.2f);
				Type(login, "inputUsername_Parent", parent.Email);
				Type(login, "inputPassword_Parent", parent.Password);
				AppScreen.Tap(LoginPart(login, "SignInButton"));
				EngineLoop.Run(1f);
				Accounts.Migrate(login, "Parent");
				Assert.False(parent.OldDb);

				// The quick forms: a sign-up, the demo credentials the sign-in form starts with, then the new account's.
				EngineLoop.Reset();
				QuickDemoManager quick = (QuickDemoManager)SceneBuilder.OpenScreen(typeof(QuickDemoManager));
				EngineLoop.RunFrames(2);
				QuickSignUpForm signUp = Scene.Get<QuickSignUpForm>(quick, "signUpForm");
				Write(signUp, "nameLabel", "Raj Kumar");
				Write(signUp, "emailLabel", "raj@home.example");
				Write(signUp, "passwordLabel", "kite77");
				Write(signUp, "countryLabel", "India");
				Write(signUp, "registerFromLabel", "quick");
				AppScreen.Tap(Scene.Get<UIButton>(signUp, "signUpButton"));
				EngineLoop.Run(1f);
				Assert.Equal(new[] { "Sign Up", "Sign Up Success" }, AppScreen.LastMessageBox());
				Parent quickParent = server.Store.Parents.Single(p => p.Email == "raj@home.example");
				Assert.Equal(new[] { "Raj Kumar", "kite77", "India", "quick" }, new[] { quickParent.Name, quickParent.Password, quickParent.Country, quickParent.RegisterFrom });
				CloseLastMessageBox();

				QuickSignInForm signIn = Scene.Get<QuickSignInForm>(quick, "signInForm");
				AppScreen.Tap(Scene.Get<UIButton>(signIn, "signInButton"));
				EngineLoop.Run(1f);
				Assert.Equal(new[] { "Sign In", "Sign In failed" }, AppScreen.LastMessageBox());
				Assert.False(signIn.gameObject.activeSelf);
				CloseLastMessageBox();
				GameScene.Tap(quick.transform.Find("SignInPanelButton").gameObject, off: GameScene.OffCentre);
				Write(signIn, "emailLabel", "raj@home.example");
				Write(signIn, "passwordLabel", "kite77");
				AppScreen.Tap(Scene.Get<UIButton>(signIn, "signInButton"));
				EngineLoop.Run(1f);
				Assert.Equal(new[] { "Sign In", "Sign In Success" }, AppScreen.LastMessageBox());
				Assert.Equal("Bearer " + quickParent.Token, B2C_SeparatedAppsManager.GetApiRequestHeadersWithCurrentAuthorization(WWWProcessor.RequestMethodType.GET)["Authorization"]);

				// The parent/teacher demo walkthrough: an unknown email is cleared, the teacher's leads to the class and a pupil's keypad code.
				EngineLoop.Reset();
				ParentTeacherLogin walkthrough = (ParentTeacherLogin)SceneBuilder.OpenScreen(typeof(ParentTeacherLogin));
				EngineLoop.RunFrames(1);
				// The welcome pages turn on its next and previous buttons.
				GameScene.Tap(walkthrough.welcomepanel.transform.Find("NextButton").gameObject, off: GameScene.OffCentre);
				GameScene.Tap(walkthrough.welcomepanel.transform.Find("NextButton").gameObject, off: GameScene.OffCentre);
				GameScene.Tap(walkthrough.welcomepanel.transform.Find("PreviousButton").gameObject, off: GameScene.OffCentre);
				Assert.Equal(new[] { false, true, false }, walkthrough.welcomepage.Select(page => page.activeSelf));
				GameScene.Tap(walkthrough.welcomepanel.transform.Find("FinishButton").gameObject, off: GameScene.OffCentre);
				GameObject emailLogin = walkthrough.emailloginpanel.transform.Find("LoginButton").gameObject;
				walkthrough.emaillabel.text = "someone@mail.example";
				GameScene.Tap(emailLogin, off: GameScene.OffCentre);
				Assert.Equal("", walkthrough.emaillabel.text);
				Assert.False(walkthrough.previousclasspanel.activeSelf);
				walkthrough.emaillabel.text = "teacher@mail.example";
				GameScene.Tap(emailLogin, off: GameScene.OffCentre);
				Assert.True(walkthrough.previousclasspanel.activeSelf);
				// The class panel's back button goes back to the email login.
				GameScene.Tap(walkthrough.previousclasspanel.transform.Find("BackButton").gameObject, off: GameScene.OffCentre);
				Assert.True(walkthrough.emailloginpanel.activeSelf);
				Assert.False(walkthrough.previousclasspanel.activeSelf);
				GameScene.Tap(emailLogin, off: GameScene.OffCentre);
				GameScene.Tap(walkthrough.previousclasspanel.transform.Find("ClassButton").gameObject, off: GameScene.OffCentre);
				// Another profile can be chosen from the chosen one's panel.
				GameScene.Tap(walkthrough.previoususerpanel.transform.Find("Pupils/PupilB98").gameObject, off: GameScene.OffCentre);
				GameScene.Tap(walkthrough.choosenprofilepanel.transform.Find("OtherProfileButton").gameObject, off: GameScene.OffCentre);
				Assert.False(walkthrough.choosenprofilepanel.activeSelf);
				GameScene.Tap(walkthrough.previoususerpanel.transform.Find("Pupils/PupilA72").gameObject, off: GameScene.OffCentre);
				Assert.Equal("PupilA72", walkthrough.loginname.text);
				foreach (string key in new[] { "Key (1)", "Key (4)", "Key", "Key (7)" })
					GameScene.Tap(walkthrough.choosenprofilepanel.transform.Find("Keypad/" + key).gameObject, off: GameScene.OffCentre);
				GameScene.Tap(walkthrough.choosenprofilepanel.transform.Find("LoginButton").gameObject, off: GameScene.OffCentre);
				Assert.True(walkthrough.successpanel.activeSelf);
				Assert.Equal("T", PlayerPrefs.GetString("_testTorP"));

				// The planet menu's sign-up parts, offline for a free grade-2 student whose last online visit saved the user type:
				// the sign-up button (hidden at the free grade), the system name label registering, the thanks shown once.
				PlayerPrefs.SetString("UserTypeX", "2");
				PlayerPrefs.SetString("Grade", "2");
				PlayerPrefs.SetString("SignUpNote", "1");
				Application.internetReachability = NetworkReachability.NotReachable;
				ShowSignUp button = (ShowSignUp)SceneBuilder.OpenScreen(typeof(ShowSignUp));
				SelfRegistrar systemName = (SelfRegistrar)SceneBuilder.OpenScreen(typeof(SelfRegistrar));
				ObjectRecorder recorder = GameObject.FindWithTag("UIManager").GetComponent<ObjectRecorder>();
				Assert.Same(systemName.gameObject, recorder.GetSystemNameLabel);
				ThanksForSginingUp thanks = (ThanksForSginingUp)SceneBuilder.OpenScreen(typeof(ThanksForSginingUp));
				EngineLoop.RunFrames(2);
				Assert.True(button.transform.parent.gameObject.activeSelf);
				GameScene.Tap(button.gameObject, off: GameScene.OffCentre);
				Assert.True(button.signUpPanel.activeSelf);
				Assert.False(button.mainUIRoot.activeSelf);
				Assert.False(recorder.PlanetsRing.gameObject.activeSelf);
				Assert.Equal("t", PlayerPrefs.GetString("ActivePlanets"));
				Assert.True(thanks.transform.Find("Label_Thanks").gameObject.activeSelf);
				Assert.False(recorder.CurrentScrollView.gameObject.activeSelf);
				Assert.Equal("2", PlayerPrefs.GetString("SignUpNote"));
				// A student at the button's own free grade has no sign-up button; the thanks shows once.
				PlayerPrefs.SetString("Grade", "K");
				ShowSignUp atItsGrade = (ShowSignUp)SceneBuilder.OpenScreen(typeof(ShowSignUp));
				ThanksForSginingUp nextVisit = (ThanksForSginingUp)SceneBuilder.OpenScreen(typeof(ThanksForSginingUp));
				EngineLoop.RunFrames(2);
				Assert.False(atItsGrade.transform.parent.gameObject.activeSelf);
				Assert.False(nextVisit.gameObject.activeSelf);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void TheSignUpButtonOpenedOfflineBeforeAnyOnlineVisitHidesAtItsFreeGrade()
		{
			// No online visit has saved the user type: the default, a student, is kept.
			Scene.Fresh();
			PlayerPrefs.SetString("Grade", "K");
			Application.internetReachability = NetworkReachability.NotReachable;
			ShowSignUp button = (ShowSignUp)SceneBuilder.OpenScreen(typeof(ShowSignUp));
			EngineLoop.RunFrames(2);
			Assert.False(button.transform.parent.gameObject.activeSelf);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}
	}
}
