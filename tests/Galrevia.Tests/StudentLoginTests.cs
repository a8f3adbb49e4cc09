using System.Collections.Generic;
using System.Linq;
using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class StudentLoginTests
	{
		/// <summary>The login scene with its student panel.</summary>
		static LoginManagerStudent OpenStudentLogin()
		{
			Program.Open(Program.LoginScene);
			LoginManagerStudent login = (LoginManagerStudent)SceneBuilder.OpenScreen(typeof(LoginManagerStudent));
			EngineLoop.Run(0.5f);
			return login;
		}

		static string Shown(object owner, string label)
		{
			return Scene.Get<UILabel>(owner, label).text;
		}

		static void Type(Component screen, string field, string text)
		{
			AppScreen.Type(Scene.Get<UIInput>(screen, field), text);
		}

		/// <summary>Types the name and password where their fields are drawn and taps Login.</summary>
		static void SignIn(LoginManagerStudent login, string username, string password)
		{
			Type(login, "inputUsername_Student", username);
			Type(login, "inputPassword_Student", password);
			AppScreen.Tap(login.transform.Find("LoginButton").gameObject);
			EngineLoop.Run(1f);
		}

		/// <summary>Taps the submit button of the screen's sign-up page where it is drawn, then waits for NGUI to centre the next.</summary>
		static void Submit(Component screen, int page)
		{
			AppScreen.Tap(Scene.Get<GameObject[]>(screen, "pages")[page].transform.Find("SubmitButton").gameObject);
			EngineLoop.Run(1f);
		}

		/// <summary>Makes a student with the class code CLS042, page by page as the sign-up panel shows them, each page's fields
		/// typed or picked where drawn; the last page's submit tapped with the country given picked, or none.</summary>
		static void CreateStudent(LoginManagerStudent login, string firstName, string initial, string country = "Malaysia")
		{
			Type(login, "inputParentEmail", "CLS042");
			Submit(login, 0);
			NameAgeGrade(login, firstName, initial, "8", "3");
			if (country != null)
				AppScreen.Pick(Scene.Get<UIPopupList>(login, "dropDownCountry"), country);
			Submit(login, 3);
		}

		/// <summary>The sign-up's name page typed and its age and grade page picked where drawn, each page's submit tapped.</summary>
		static void NameAgeGrade(Component screen, string firstName, string initial, string age, string grade)
		{
			Type(screen, "inputFirstName", firstName);
			Type(screen, "inputLastInitial", initial);
			Submit(screen, 1);
			AppScreen.Pick(Scene.Get<UIPopupList>(screen, "popupListAge"), age);
			AppScreen.Pick(Scene.Get<UIPopupList>(screen, "popupListGrade"), grade);
			Submit(screen, 2);
		}

		[Fact]
		public void StudentMadeWithAClassCodeSignsInWithItsGameCodeAndPasswordAndNotWithAWrongOne()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				LoginManagerStudent login = OpenStudentLogin();
				PanelGeneralMessageScript message = Scene.Get<PanelGeneralMessageScript>(login, "panelGeneralMessage");
				// The first page asks a home player for a parent's email and a pupil of a class for the class code.
				AppScreen.Tap(login.pages[0].transform.Find("HomePlayerButton").gameObject);
				Assert.Equal("Parent's Email Address", Shown(login, "lblTitleEnterParentEmail"));
				AppScreen.Tap(login.pages[0].transform.Find("TeacherButton").gameObject);
				Assert.Equal("Enter Your Class Code", Shown(login, "lblTitleEnterParentEmail"));
				// A class code sent empty is refused on its page.
				Submit(login, 0);
				Assert.Equal("That's not right. Make sure you've spelled it correctly!", Shown(message, "lblMessage"));
				// No country picked is refused on the last page; the country picked shows on the drop-down's label and is sent.
				CreateStudent(login, "Esmé", "B", null);
				Assert.Equal("Please Select a Country.", Shown(message, "lblMessage"));
				Assert.Empty(server.Store.Students);
				AppScreen.Pick(Scene.Get<UIPopupList>(login, "dropDownCountry"), "Malaysia");
				Assert.Equal("Malaysia", Shown(login, "lblDropDownCountry"));
				Submit(login, 3);

				Student student = Assert.Single(server.Store.Students);
				Assert.Equal(new[] { "Esmé", "B", "3", "CLS042", "Malaysia" }, new[] { student.FirstName, student.Initial, student.Grade, student.ClassCode, student.Country });
				// A game code a request header can carry.
				Assert.Equal("esme" + student.Id, student.GameCode);
				Assert.Equal("Player Profile Created!", Shown(Scene.Get<PanelGeneralMessageScript>(login, "panelCreatedProfile"), "lblTitle"));
				SingleStudentCardScript card = Scene.Get<SingleStudentCardScript>(login, "createdSingleStudentCard");
				Assert.Equal(student.GameCode, Shown(card, "lblUserName"));
				Assert.Equal(student.Password, Shown(card, "lblPassword"));

				// Choosing the password field before the name is typed warns for the name; with the name, for the password left empty.
				Type(login, "inputPassword_Student", "");
				Assert.True(Scene.Get<UILabel>(login, "lblWarningUserName_Student").gameObject.activeSelf);
				Assert.False(Scene.Get<UILabel>(login, "lblWarningPassword_Student").gameObject.activeSelf);
				SignIn(login, student.GameCode, "");
				Assert.False(Scene.Get<UILabel>(login, "lblWarningUserName_Student").gameObject.activeSelf);
				Assert.True(Scene.Get<UILabel>(login, "lblWarningPassword_Student").gameObject.activeSelf);
				SignIn(login, student.GameCode, student.Password + "1");
				Assert.Equal("We can't find that username or password in our records. Make sure you've put it in correctly!", Shown(message, "lblMessage"));
				AppScreen.CloseMessage(message);
				Assert.Equal("", Scene.Get<UIInput>(login, "inputUsername_Student").value);
				Assert.Equal(0, student.SignIns);
				Assert.Equal(UserProfileManager.PlayerLoginMode.Invalid, UserProfileManager.GetCurrentPlayerLoginMode());

				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				SignIn(login, student.GameCode, student.Password);
				Assert.Equal(1, student.SignIns);
				Assert.Equal("AnimationHub_IntroAnimation", loaded);
				// Signed in, the menus it leads to are played online.
				Assert.Equal(UserProfileManager.PlayerLoginMode.NORMAL_MODE, UserProfileManager.GetCurrentPlayerLoginMode());
				Assert.Equal(student.GameCode, PlayerPrefs.GetString("X-game-code"));
				Assert.Equal("Esmé", PlayerPrefs.GetString("LastLoginFirstName"));

				// The next launch welcomes the student back with the profile signed in.
				EngineLoop.Reset();
				login = OpenStudentLogin();
				Assert.True(Scene.Get<GameObject>(login, "panelWelcomeBack").activeSelf);
				Assert.Equal(student.GameCode, Shown(login, "lblWelcomeBack_FirstName"));
				Assert.Equal(student.Password, Scene.Get<UIInput>(login, "inputPassword_Student_Return").value);
				// Its login button slides the welcome away; the return login warns for an empty name, then signs in.
				GameObject welcome = Scene.Get<GameObject>(login, "panelWelcomeBack");
				AppScreen.Tap(welcome.transform.Find("LoginButton").gameObject);
				EngineLoop.Run(0.5f);
				Assert.Equal(1200f, welcome.transform.localPosition.y);
				GameObject returnLogin = Scene.Get<GameObject>(login, "panelStudentLogin_Return").transform.Find("LoginButton").gameObject;
				Type(login, "inputUsername_Student_Return", "");
				Type(login, "inputPassword_Student_Return", student.Password);
				Assert.True(Scene.Get<UILabel>(login, "lblWarningUserName_Student_Return").gameObject.activeSelf);
				AppScreen.Tap(returnLogin);
				Assert.Equal(1, student.SignIns);
				Type(login, "inputUsername_Student_Return", student.GameCode);
				Type(login, "inputPassword_Student_Return", student.Password);
				Assert.False(Scene.Get<UILabel>(login, "lblWarningUserName_Student_Return").gameObject.activeSelf);
				// Records of the old database are migrated first, from the prompt the sign-in shows.
				student.OldDb = true;
				AppScreen.Tap(returnLogin);
				EngineLoop.Run(1f);
				Assert.Equal(2, student.SignIns);
				Accounts.Migrate(login, "Student");
				Assert.False(student.OldDb);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		/// <summary>A device with no profiles saved: the saved profiles' file (its path) removed.</summary>
		static string NoSavedProfiles()
		{
			string savedProfiles = Application.persistentDataPath + "/savefile/profiles.list";
			if (System.IO.File.Exists(savedProfiles))
				System.IO.File.Delete(savedProfiles);
			return savedProfiles;
		}

		/// <summary>The profile screen of the login scene.</summary>
		static ProfileLogin OpenProfileLogin()
		{
			ProfileLogin screen = (ProfileLogin)SceneBuilder.OpenScreen(typeof(ProfileLogin));
			EngineLoop.Run(1f);
			return screen;
		}

		static Profile[] Tiles(ProfileLogin screen)
		{
			return Scene.Get<GameObject>(screen, "ProfileScrollView").GetComponentsInChildren<Profile>();
		}

		/// <summary>Taps a profile tile (its button fills and opens the login panel), types the password given there and taps Login.</summary>
		static void PlayProfile(ProfileLogin screen, Profile tile, string password)
		{
			AppScreen.Tap(tile.GetComponent<UIButton>());
			if (password != null)
				AppScreen.Type(screen.ProfileLoginInputPassword, password);
			AppScreen.Tap(screen.panelProfileLogin.transform.Find("LoginButton").gameObject);
			EngineLoop.Run(1f);
		}

		[Fact]
		public void ProfileScreenSignsUpAHomePlayerPageByPageEditsItsUsernameAndPasswordAndPlaysItThenPlaysAPupilLeftUnedited()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				string savedProfiles = NoSavedProfiles();
				server.Store.Parents.Add(new Parent { Id = "p1", Name = "Rae", Email = "rae@example.com", Password = "secret9", Role = "parent", Token = "token-rae" });
				// A launch of the app with the language picked at the launch before.
				PlayerPrefs.SetString("FirstTimeLanguage", "true");
				SceneTransition.lastScene = null;
				ProfileLogin screen = OpenProfileLogin();
				PanelGeneralMessageScript message = Scene.Get<PanelGeneralMessageScript>(screen, "panelGeneralMessage");
				// The start panel's play button slides the login panel in: on a first launch it shows the sign-in, whose sign-up
				// button opens the sign-up pages.
				AppScreen.Tap(Scene.Get<TweenPosition>(screen, "panelZeroTWPos").transform.Find("PlayButton").gameObject);
				EngineLoop.Run(1.5f);
				GameObject signIn = Scene.Get<GameObject>(screen, "panelStudentLogin");
				Assert.True(signIn.activeSelf);
				AppScreen.Tap(signIn.transform.Find("SignUpButton").gameObject);
				Assert.True(Scene.Get<GameObject>(screen, "panelStudentSignUp").activeSelf);

				// A parent's email is asked once the home player's button is tapped (a class code's six letters before, as the
				// teacher's button asks).
				Type(screen, "inputParentEmail", "rae@example.com");
				Submit(screen, 0);
				Assert.Equal("That's not right. Make sure you've spelled it correctly!", AppScreen.Message(message));
				AppScreen.Tap(screen.pages[0].transform.Find("TeacherButton").gameObject);
				Assert.Equal("Enter Your Class Code", Shown(screen, "lblTitleEnterParentEmail"));
				AppScreen.Tap(screen.pages[0].transform.Find("HomePlayerButton").gameObject);
				Assert.Equal("Parent's Email Address", Shown(screen, "lblTitleEnterParentEmail"));
				Submit(screen, 0);
				Submit(screen, 1);
				Assert.Equal("Name cannot be empty.", AppScreen.Message(message));
				NameAgeGrade(screen, "Zoe", "K", "7", "2");
				// The country's drop-down shows its prompt until a country is picked.
				Submit(screen, 3);
				Assert.Equal("Please Select a Country.", AppScreen.Message(message));
				Assert.Empty(server.Store.Students);
				AppScreen.Pick(screen.pages[3].transform.Find("CountryDropDown").GetComponent<UIPopupList>(), "Malaysia");
				Submit(screen, 3);
				Student zoe = Assert.Single(server.Store.Students);
				Assert.Equal(new[] { "Zoe", "2", "p1" }, new[] { zoe.FirstName, zoe.Grade, zoe.ParentId });

				// The created profile's edit button opens the edit panel (its close button shuts it): an empty password is refused,
				// then the new ones are kept.
				GameObject created = Scene.Get<PanelGeneralMessageScript>(screen, "panelCreatedProfile").gameObject;
				Assert.True(created.activeSelf);
				GameObject editButton = Scene.Get<TweenScale>(screen, "EditProfileButtonTWScale").gameObject;
				AppScreen.Tap(editButton);
				GameObject edit = Scene.Get<GameObject>(screen, "panelChangeUsernameAndPassword");
				Assert.True(edit.activeSelf);
				AppScreen.Tap(edit.transform.Find("CloseButton").gameObject);
				Assert.False(edit.activeSelf);
				AppScreen.Tap(editButton);
				Type(screen, "InputNewUsername", "zoe.home");
				Type(screen, "InputNewPassword", "");
				AppScreen.Tap(edit.transform.Find("ConfirmButton").gameObject);
				Assert.True(Scene.Get<UILabel>(screen, "lblWarningChangePassword").gameObject.activeSelf);
				Type(screen, "InputNewPassword", "pine77");
				AppScreen.Tap(edit.transform.Find("ConfirmButton").gameObject);
				EngineLoop.Run(1f);
				Assert.Equal(new[] { "zoe.home", "pine77" }, new[] { zoe.GameCode, zoe.Password });
				Assert.False(edit.activeSelf);
				Assert.Equal(new[] { "zoe.home" }, Tiles(screen).Select(t => Shown(t, "Usernamelbl")));

				// Its OK plays the new profile: the card closes and the tile's login panel shows it, with its password.
				AppScreen.Tap(Scene.Get<TweenScale>(screen, "btnOK_CreatedProfile_Delay").gameObject);
				EngineLoop.Run(1f);
				Assert.False(created.activeSelf);
				Assert.True(screen.panelProfileLogin.activeSelf);
				Assert.Equal("zoe.home", screen.ProfileLoginUsernamelbl.text);
				Assert.Equal("pine77", screen.ProfileLoginInputPassword.value);
				AppScreen.Tap(screen.panelProfileLogin.transform.Find("LoginButton").gameObject);
				EngineLoop.Run(1f);
				Assert.Equal(1, zoe.SignIns);

				// At the next launch the home player's tile, tied to the parent, fills in her password, its remember box ticked.
				EngineLoop.Reset();
				screen = OpenProfileLogin();
				AppScreen.Tap(Assert.Single(Tiles(screen)).GetComponent<UIButton>());
				Assert.Equal("pine77", screen.ProfileLoginInputPassword.value);
				Assert.True(screen.RememberPasswordTick.activeSelf);
				// A pupil signs up with a class code: the created profile's no-edit button puts the edit and no-edit buttons away,
				// and its play button starts the login scene's guided login with the new profile.
				AppScreen.Tap(Scene.Get<GameObject>(screen, "AddPlayerbtn"));
				AppScreen.Tap(Scene.Get<GameObject>(screen, "panelStudentLogin").transform.Find("SignUpButton").gameObject);
				Type(screen, "inputParentEmail", "CLS042");
				Submit(screen, 0);
				NameAgeGrade(screen, "Ivy", "M", "8", "3");
				AppScreen.Pick(screen.pages[3].transform.Find("CountryDropDown").GetComponent<UIPopupList>(), "Malaysia");
				Submit(screen, 3);
				Student ivy = server.Store.Students.Single(x => x.FirstName == "Ivy");
				TweenScale[] editButtons = { Scene.Get<TweenScale>(screen, "EditProfileButtonTWScale"), Scene.Get<TweenScale>(screen, "NoEditProfileButtonTWScale") };
				AppScreen.Tap(editButtons[1].gameObject);
				EngineLoop.Run(1.5f);
				Assert.All(editButtons, b => Assert.Equal(Vector3.zero, b.transform.localScale));
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				AppScreen.Tap(Scene.Get<Component>(screen, "panelCreatedProfile").transform.Find("PlayButton").gameObject);
				EngineLoop.Run(1f);
				Assert.Equal("#newlogin", loaded);
				Assert.Equal(new[] { "true", ivy.GameCode, ivy.Password }, new[] { "IsFromParentPortal", "StudentUsernameFromParentPortal", "StudentPasswordFromParentPortal" }.Select(PlayerPrefs.GetString));
				Assert.Equal(0, EngineLoop.ExceptionCount);
				System.IO.File.Delete(savedProfiles);
			}
		}

		[Fact]
		public void ProfileScreenRemembersAPasswordAskedOnceMigratesOldRecordsAndForgetsAProfileHeldThreeSeconds()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				string savedProfiles = NoSavedProfiles();
				Student ana = SignedIn.SignedUp(server, "Ana", "3");
				PlayerPrefs.DeleteAll();
				PlayerPrefs.SetString("FirstTimeLanguage", "true");
				ProfileLogin screen = OpenProfileLogin();
				// Ana signs in by the add-player panel; its clear button empties what was typed first.
				AppScreen.Tap(Scene.Get<GameObject>(screen, "AddPlayerbtn"));
				GameObject signIn = Scene.Get<GameObject>(screen, "panelStudentLogin");
				// Sent empty, the name is warned; choosing the password field puts the warning away.
				AppScreen.Tap(signIn.transform.Find("LoginButton").gameObject);
				GameObject nameWarning = Scene.Get<UILabel>(screen, "lblWarningUserName_Student").gameObject;
				Assert.True(nameWarning.activeSelf);
				Type(screen, "inputPassword_Student", "x");
				Assert.False(nameWarning.activeSelf);
				Type(screen, "inputUsername_Student", "someone");
				AppScreen.Tap(signIn.transform.Find("ClearButton").gameObject);
				Assert.Equal(new[] { "", "" }, new[] { Scene.Get<UIInput>(screen, "inputUsername_Student").value, Scene.Get<UIInput>(screen, "inputPassword_Student").value });
				Type(screen, "inputUsername_Student", ana.GameCode);
				Type(screen, "inputPassword_Student", ana.Password);
				AppScreen.Tap(signIn.transform.Find("LoginButton").gameObject);
				EngineLoop.Run(1f);
				Profile tile = Assert.Single(Tiles(screen));

				// Her password is not remembered: the remember box asks it, a wrong one is refused, the right one ticks it.
				AppScreen.Tap(tile.GetComponent<UIButton>());
				Assert.Equal("", screen.ProfileLoginInputPassword.value);
				GameObject remember = screen.panelProfileLogin.transform.Find("RememberPasswordButton").gameObject;
				AppScreen.Tap(remember);
				EngineLoop.Run(1f);
				Transform asking = Scene.Get<TweenAlpha>(screen, "RememberPasswordPanelTWAlpha").transform;
				AppScreen.Type(Scene.Get<UIInput>(screen, "RememberPasswordInput"), ana.Password + "9");
				AppScreen.Tap(asking.Find("OkButton").gameObject);
				EngineLoop.Run(1f);
				Assert.Equal("The password you enter is incorrect.", AppScreen.Message(Scene.Get<PanelGeneralMessageScript>(screen, "panelGeneralMessage")));
				Assert.False(screen.RememberPasswordTick.activeSelf);
				AppScreen.Tap(asking.Find("ClearButton").gameObject);
				Assert.Equal("", Scene.Get<UIInput>(screen, "RememberPasswordInput").value);
				AppScreen.Type(Scene.Get<UIInput>(screen, "RememberPasswordInput"), ana.Password);
				AppScreen.Tap(asking.Find("OkButton").gameObject);
				EngineLoop.Run(1f);
				Assert.True(screen.RememberPasswordTick.activeSelf);
				// The next launch fills it in.
				EngineLoop.Reset();
				screen = OpenProfileLogin();
				AppScreen.Tap(Assert.Single(Tiles(screen)).GetComponent<UIButton>());
				Assert.Equal(ana.Password, screen.ProfileLoginInputPassword.value);
				// With records of the old database, her tile's login shows the migration prompt, whose button moves them.
				ana.OldDb = true;
				AppScreen.Tap(screen.panelProfileLogin.transform.Find("LoginButton").gameObject);
				EngineLoop.Run(1f);
				Accounts.Migrate(screen, "Student");
				Assert.False(ana.OldDb);
				Assert.False(Scene.Get<GameObject>(screen, "panelMigrationStudent").activeSelf);

				// The forget button asks for a number held three seconds: let go after one, the profile stays; held, it goes.
				AppScreen.Tap(screen.panelProfileLogin.transform.Find("ForgetProfileButton").gameObject);
				GameObject forget = Scene.Get<GameObject>(screen, "panelForgetProfile");
				Assert.True(forget.activeSelf);
				GameObject number = Scene.Get<List<GameObject>>(screen, "forgetprofilebtnchoices")[0];
				GameScene.Tap(number, hold: 1f);
				EngineLoop.Run(1f);
				Assert.Single(Tiles(screen));
				GameScene.Tap(number, hold: 3.5f);
				EngineLoop.Run(1f);
				Assert.Empty(Tiles(screen));
				EngineLoop.Reset();
				Assert.Empty(Tiles(OpenProfileLogin()));
				Assert.Equal(0, EngineLoop.ExceptionCount);
				System.IO.File.Delete(savedProfiles);
			}
		}

		[Fact]
		public void ProfileScreenRefusesASecondSignUpWhoseAgeAndGradeAreLeftAtTheirPrompts()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				string savedProfiles = NoSavedProfiles();
				PlayerPrefs.SetString("FirstTimeLanguage", "true");
				SceneTransition.lastScene = null;
				ProfileLogin screen = OpenProfileLogin();
				PanelGeneralMessageScript message = Scene.Get<PanelGeneralMessageScript>(screen, "panelGeneralMessage");
				AppScreen.Tap(Scene.Get<TweenPosition>(screen, "panelZeroTWPos").transform.Find("PlayButton").gameObject);
				EngineLoop.Run(1.5f);
				AppScreen.Tap(Scene.Get<GameObject>(screen, "panelStudentLogin").transform.Find("SignUpButton").gameObject);
				Type(screen, "inputParentEmail", "CLS042");
				Submit(screen, 0);
				NameAgeGrade(screen, "Ivy", "M", "8", "3");
				AppScreen.Pick(screen.pages[3].transform.Find("CountryDropDown").GetComponent<UIPopupList>(), "Malaysia");
				Submit(screen, 3);
				AppScreen.Tap(Scene.Get<TweenScale>(screen, "btnOK_CreatedProfile_Delay").gameObject);
				EngineLoop.Run(1f);

				// A second pupil's sign-up, its age and grade lists back at their prompts: each is asked for until picked.
				AppScreen.Tap(Scene.Get<GameObject>(screen, "AddPlayerbtn"));
				AppScreen.Tap(Scene.Get<GameObject>(screen, "panelStudentLogin").transform.Find("SignUpButton").gameObject);
				Type(screen, "inputParentEmail", "CLS042");
				Submit(screen, 0);
				Type(screen, "inputFirstName", "Max");
				Type(screen, "inputLastInitial", "T");
				Submit(screen, 1);
				Submit(screen, 2);
				Assert.Equal("Please select your age.", AppScreen.Message(message));
				AppScreen.CloseMessage(message);
				AppScreen.Pick(Scene.Get<UIPopupList>(screen, "popupListAge"), "9");
				Submit(screen, 2);
				Assert.Equal("Please select your grade.", AppScreen.Message(message));
				Assert.Single(server.Store.Students);
				Assert.Equal(0, EngineLoop.ExceptionCount);
				System.IO.File.Delete(savedProfiles);
			}
		}

		[Fact]
		public void SeparatedAppRefusesASignUpWithNoCountryLinksItsTermsResetsItsSignUpOpensTheParentLoginThroughAGateHeldThreeSecondsToSendAForgottenPasswordAndLeavesTheDeleteFlow()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				SappLogin sapp = OpenSappLogin();
				// The language pop-up, from the main menu's language button.
				AppScreen.Tap(sapp.PanelMainMenu.transform.Find("LanguageButton").gameObject);
				EngineLoop.Run(1f);
				AppScreen.Tap(sapp.transform.Find("LanguagePanel/EspButton").gameObject);
				EngineLoop.Run(1f);
				Assert.Equal("true", PlayerPrefs.GetString("FirstTimeLanguage"));
				Assert.Equal(0f, sapp.transform.Find("LanguagePanel").localScale.x, 3);

				// The sign-up's first page is refused with no country picked; its second page links the terms and the privacy
				// policy; its end's OK starts the sign-up again.
				AppScreen.Type(sapp.ParentSignUpName, "Nora Lim");
				GameObject next = sapp.SignUpPage1.transform.Find("NextButton").gameObject;
				AppScreen.Tap(next);
				EngineLoop.Run(1f);
				Assert.Equal("Please Select a Country.", AppScreen.Message(Scene.Get<PanelGeneralMessageScript>(sapp, "panelGeneralMessage")));
				AppScreen.CloseMessage(Scene.Get<PanelGeneralMessageScript>(sapp, "panelGeneralMessage"));
				Assert.Equal(sapp.SignUpPage2.from, sapp.SignUpPage2.transform.localPosition);
				AppScreen.Pick(sapp.dropdowncountry.GetComponent<UIPopupList>(), "Singapore");
				AppScreen.Tap(next);
				EngineLoop.Run(1f);
				int opened = Application.OpenedURLs.Count;
				AppScreen.Tap(sapp.SignUpPage2.transform.Find("TermsLink").gameObject);
				AppScreen.Tap(sapp.SignUpPage2.transform.Find("PrivacyLink").gameObject);
				Assert.Equal(2, Application.OpenedURLs.Count - opened);
				Assert.Contains("terms", Application.OpenedURLs[opened]);
				AppScreen.Type(sapp.ParentSignUpEmail, "nora@home.example");
				AppScreen.Type(sapp.ParentSignUpPassword, "tulip55");
				AppScreen.Type(sapp.ParentSignUpConfirmPassword, "tulip55");
				AppScreen.Tap(sapp.SignUpPage2.transform.Find("TermsBox").gameObject);
				AppScreen.Tap(sapp.SignUpPage2.transform.Find("SubmitButton").gameObject);
				EngineLoop.Run(2f);
				Assert.Single(server.Store.Parents);
				AppScreen.Tap(sapp.SignUpCompleteUI.transform.Find("OkButton").gameObject);
				EngineLoop.Run(1f);
				Assert.Equal(new[] { "", "Country" }, new[] { sapp.ParentSignUpName.value, sapp.ParentlblDropDownCountry.text });
				// A player's slot held two seconds slides its delete button out, whose tap opens the delete notification; its back
				// button fades the delete panel out, and the profile list's done button puts the delete button away.
				AddPlayer(sapp, "Mia");
				GameScene.Tap(sapp.profile1.gameObject, hold: 2.5f);
				EngineLoop.Run(1.5f);
				TweenPosition delete = sapp.profile1.DeleteProfileButtonTWPos;
				Assert.Equal(delete.to, delete.transform.localPosition);
				AppScreen.Tap(delete.gameObject);
				EngineLoop.Run(1.5f);
				Assert.Equal(new[] { 1f, 1f }, new[] { sapp.DeleteProfileNotification.transform.localScale.x, sapp.PanelDeleteProfile.GetComponent<UIPanel>().alpha });
				AppScreen.Tap(sapp.DeleteProfileNotification.transform.Find("BackButton").gameObject);
				EngineLoop.Run(1.5f);
				Assert.Equal(0f, sapp.PanelDeleteProfile.GetComponent<UIPanel>().alpha);
				AppScreen.Tap(sapp.transform.Find("DoneButton").gameObject);
				EngineLoop.Run(1.5f);
				Assert.Equal(delete.from, delete.transform.localPosition);

				// With the parent's email kept, the main menu's parent button opens the gate: let go after a second, the parent
				// login stays shut; held three and a half, it opens.
				AppScreen.Tap(sapp.PanelMainMenu.transform.Find("ParentButton").gameObject);
				EngineLoop.Run(1f);
				GameObject hold = sapp.ParentGateUI.transform.Find("HoldButton").gameObject;
				GameScene.Tap(hold, hold: 1f);
				EngineLoop.Run(1f);
				Assert.Equal(0f, sapp.PanelParentLoginUI.transform.localScale.x, 3);
				GameScene.Tap(hold, hold: 3.5f);
				EngineLoop.Run(1f);
				Assert.Equal(1f, sapp.PanelParentLoginUI.transform.localScale.x, 3);

				// Its forgot-password link: an email sent empty is warned, then the parent's is sent; its close clears the warning.
				AppScreen.Tap(sapp.PanelParentLoginUI.transform.Find("ForgotButton").gameObject);
				EngineLoop.Run(1f);
				GameObject send = sapp.ForgotPassword1UI.transform.Find("SubmitButton").gameObject;
				AppScreen.Tap(send);
				EngineLoop.Run(1f);
				Assert.True(sapp.WarningForgotmPassowrd.activeSelf);
				AppScreen.CloseMessage(Scene.Get<PanelGeneralMessageScript>(sapp, "panelGeneralMessage"));
				AppScreen.Type(sapp.InputForgotPassword, "nora@home.example");
				AppScreen.Tap(send);
				EngineLoop.Run(1f);
				Assert.Equal("", sapp.InputForgotPassword.value);
				AppScreen.Tap(sapp.PanelParentLoginUI.transform.Find("CloseButton").gameObject);
				Assert.False(sapp.WarningForgotmPassowrd.activeSelf);
				// The profile list's back button, with the create-profile panel in (as the scene starts), deselects.
				AppScreen.Tap(sapp.transform.Find("BackButton").gameObject);
				EngineLoop.Run(1f);
				Assert.True(sapp.ProfilesTransition.GetCurrentAnimatorStateInfo(0).IsName("ProfileDeselect"));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void SeparatedAppDeletesAProfileOnceItsConfirmationIsFilledAndRenamesAnotherOnceTheParentSignsInAgain()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				SappLogin sapp = SignedUpWith("Mia", "Leo");

				// Mia's slot held slides its delete and edit buttons out; the delete's notification leads to its confirmation,
				// which refuses the parent's email without a password, then deletes her; its done pop-up's OK fades the panel out.
				GameScene.Tap(sapp.profile1.gameObject, hold: 2.5f);
				EngineLoop.Run(1.5f);
				AppScreen.Tap(sapp.profile1.DeleteProfileButtonTWPos.gameObject);
				EngineLoop.Run(1.5f);
				AppScreen.Tap(sapp.DeleteProfileNotification.transform.Find("NextButton").gameObject);
				EngineLoop.Run(1.5f);
				AppScreen.Type(sapp.ParentDeleteProfileEmail, "nora@home.example");
				GameObject delete = sapp.DeleteProfileConfirmation.transform.Find("SubmitButton").gameObject;
				AppScreen.Tap(delete);
				EngineLoop.Run(1f);
				Assert.True(sapp.WarningDeletePassword.activeSelf);
				Assert.Equal(2, server.Store.Students.Count);
				AppScreen.CloseMessage(Scene.Get<PanelGeneralMessageScript>(sapp, "panelGeneralMessage"));
				AppScreen.Type(sapp.ParentDeleteProfilePassword, "tulip55");
				AppScreen.Tap(delete);
				EngineLoop.Run(1.5f);
				Assert.Equal(new[] { "Leo" }, server.Store.Students.Select(x => x.FirstName));
				Assert.Equal(new[] { "Mia", "Leo" }, new[] { sapp.DeletedProfileName.text, sapp.profile1.LblName.text });
				Assert.False(sapp.profile2.PanelContent.activeSelf);
				AppScreen.Tap(sapp.DeleteProfileDone.transform.Find("OkButton").gameObject);
				EngineLoop.Run(1.5f);
				Assert.Equal(0f, sapp.PanelDeleteProfile.GetComponent<UIPanel>().alpha);

				// Leo, now in the first slot, picked: his edit button's confirmation signs the parent in again, refused with a
				// wrong password; with the right one the create-profile panel's button renames him.
				AppScreen.Tap(sapp.profile1.gameObject);
				AppScreen.Tap(sapp.profile1.EditProfileButtonTWPos.gameObject);
				EngineLoop.Run(1.5f);
				AppScreen.Tap(sapp.EditProfileNotification.transform.Find("NextButton").gameObject);
				EngineLoop.Run(1.5f);
				AppScreen.Type(sapp.ParentEditeProfileEmail, "nora@home.example");
				AppScreen.Type(sapp.ParentEditProfilePassword, "tulip");
				GameObject edit = sapp.EditProfileConfirmation.transform.Find("SubmitButton").gameObject;
				AppScreen.Tap(edit);
				EngineLoop.Run(1.5f);
				Assert.StartsWith("We can't find that email or password", AppScreen.Message(Scene.Get<PanelGeneralMessageScript>(sapp, "panelGeneralMessage")));
				AppScreen.CloseMessage(Scene.Get<PanelGeneralMessageScript>(sapp, "panelGeneralMessage"));
				AppScreen.Type(sapp.ParentEditProfilePassword, "tulip55");
				AppScreen.Tap(edit);
				EngineLoop.Run(1.5f);
				AddPlayer(sapp, "Leon");
				Assert.Equal(new[] { "Leon" }, server.Store.Students.Select(x => x.FirstName));
				Assert.Equal("Leon", sapp.profile1.LblName.text);
				AppScreen.Tap(sapp.EditProfileDone.transform.Find("OkButton").gameObject);
				EngineLoop.Run(1.5f);
				Assert.Equal(0f, sapp.PanelEditProfile.GetComponent<UIPanel>().alpha);

				// Back on the main menu, her later sign-in through the gate lists the profiles and puts the login away.
				AppScreen.Tap(sapp.transform.Find("BackButton").gameObject);
				EngineLoop.Run(1.5f);
				AppScreen.Tap(sapp.PanelMainMenu.transform.Find("ParentButton").gameObject);
				EngineLoop.Run(1f);
				GameScene.Tap(sapp.ParentGateUI.transform.Find("HoldButton").gameObject, hold: 3.5f);
				EngineLoop.Run(1f);
				AppScreen.Type(sapp.ParentLoginEmail, "nora@home.example");
				AppScreen.Type(sapp.ParentLoginPassword, "tulip55");
				AppScreen.Tap(sapp.PanelParentLoginUI.transform.Find("LoginButton").gameObject);
				EngineLoop.Run(1.5f);
				Assert.Equal(0f, sapp.PanelParentLoginUI.transform.localScale.x, 3);
				Assert.True(sapp.ProfilesAnim.GetCurrentAnimatorStateInfo(0).IsName("PlayerProfileIN"));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void SeparatedAppsRenameTheServerRefusesPutsTheDonePopUpAwayAndBringsTheEditNotificationBack()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				SappLogin sapp = SignedUpWith("Mia");

				// Mia's edit confirmation signs the parent in again; a new name of blanks is refused by the server, so nothing is
				// done: the done pop-up goes away and the notification is back to start the edit again.
				GameScene.Tap(sapp.profile1.gameObject, hold: 2.5f);
				EngineLoop.Run(1.5f);
				AppScreen.Tap(sapp.profile1.gameObject);
				AppScreen.Tap(sapp.profile1.EditProfileButtonTWPos.gameObject);
				EngineLoop.Run(1.5f);
				AppScreen.Tap(sapp.EditProfileNotification.transform.Find("NextButton").gameObject);
				EngineLoop.Run(1.5f);
				AppScreen.Type(sapp.ParentEditeProfileEmail, "nora@home.example");
				AppScreen.Type(sapp.ParentEditProfilePassword, "tulip55");
				AppScreen.Tap(sapp.EditProfileConfirmation.transform.Find("SubmitButton").gameObject);
				EngineLoop.Run(1.5f);
				AddPlayer(sapp, "   ");
				Assert.Equal("Name cannot be empty.", AppScreen.Message(Scene.Get<PanelGeneralMessageScript>(sapp, "panelGeneralMessage")));
				AppScreen.CloseMessage(Scene.Get<PanelGeneralMessageScript>(sapp, "panelGeneralMessage"));
				Assert.Equal("Mia", Assert.Single(server.Store.Students).FirstName);
				Assert.Equal(0f, sapp.EditProfileDone.transform.localScale.x, 3);
				Assert.True(sapp.EditProfileNotification.gameObject.activeSelf);
				Assert.Equal(1f, sapp.EditProfileNotification.transform.localScale.x, 3);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void SeparatedAppsPlayWithNoAccountStoredOpensTheParentLoginWhichRefusesAnEmptyFieldAndAWrongPasswordAndWithTheAccountStoredListsItsProfiles()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				// A parent whose account was made on the login screen (its sign-up's register_from), with a player of hers.
				server.Store.Parents.Add(new Parent { Id = "p1", Name = "Rae", Email = "rae@example.com", Password = "secret9", Role = "parent", RegisterFrom = "app", Token = "token-rae" });
				server.Store.Students.Add(new Student { Id = "71", StudentId = "S71", ParentId = "p1", GameCode = "mia123", Password = "1234", FirstName = "Mia", Grade = "1" });
				// The main menu's Play, no account stored on this device, opens the parent login: an empty field is warned and
				// a wrong password refused; the right one lists her profiles.
				SappLogin sapp = OpenSappLogin();
				AppScreen.Tap(sapp.PanelMainMenu.transform.Find("PlayButton").gameObject);
				EngineLoop.Run(1f);
				Assert.Equal(1f, sapp.PanelParentLoginUI.transform.localScale.x, 3);
				GameObject login = sapp.PanelParentLoginUI.transform.Find("LoginButton").gameObject;
				AppScreen.Type(sapp.ParentLoginEmail, "rae@example.com");
				AppScreen.Tap(login);
				EngineLoop.Run(1f);
				Assert.True(sapp.WarningLoginPassword.activeSelf);
				AppScreen.CloseMessage(Scene.Get<PanelGeneralMessageScript>(sapp, "panelGeneralMessage"));
				AppScreen.Type(sapp.ParentLoginPassword, "secret8");
				AppScreen.Tap(login);
				EngineLoop.Run(1f);
				Assert.False(sapp.WarningLoginPassword.activeSelf);
				Assert.StartsWith("We can't find that email or password", AppScreen.Message(Scene.Get<PanelGeneralMessageScript>(sapp, "panelGeneralMessage")));
				Assert.Equal(("", 1f), (PlayerPrefs.GetString("ParentEmail"), sapp.PanelParentLoginUI.transform.localScale.x));
				AppScreen.CloseMessage(Scene.Get<PanelGeneralMessageScript>(sapp, "panelGeneralMessage"));
				AppScreen.Type(sapp.ParentLoginPassword, "secret9");
				AppScreen.Tap(login);
				Listed();

				// Relaunched, with her account stored: Play lists her profiles.
				EngineLoop.Reset();
				sapp = OpenSappLogin();
				Assert.Equal("", sapp.profile1.LblName.text);
				AppScreen.Tap(sapp.PanelMainMenu.transform.Find("PlayButton").gameObject);
				Listed();
				Assert.Equal(0, EngineLoop.ExceptionCount);

				// The profile list comes in (its animator's intro, which then switches it off), Mia in its first slot, the parent
				// login put away.
				void Listed()
				{
					Assert.True(EngineLoop.RunUntil(() => sapp.ProfilesAnim.GetCurrentAnimatorStateInfo(0).IsName("PlayerProfileIN"), 2f));
					EngineLoop.Run(1f);
					Assert.Equal(("Mia", 0f), (sapp.profile1.LblName.text, sapp.PanelParentLoginUI.transform.localScale.x));
				}
			}
		}

		/// <summary>The separated app's login with its three profile slots and the selected one.</summary>
		static SappLogin OpenSappLogin()
		{
			SappLogin sapp = (SappLogin)SceneBuilder.OpenScreen(typeof(SappLogin));
			EngineLoop.Run(1f);
			return sapp;
		}

		/// <summary>The separated app opened, its parent signed up (the terms agreed, the done pop-up's OK tapped) and these
		/// players added.</summary>
		static SappLogin SignedUpWith(params string[] players)
		{
			SappLogin sapp = OpenSappLogin();
			FillSignUp(sapp);
			AppScreen.Tap(sapp.SignUpPage2.transform.Find("TermsBox").gameObject);
			AppScreen.Tap(sapp.SignUpPage2.transform.Find("SubmitButton").gameObject);
			EngineLoop.Run(2f);
			AppScreen.Tap(sapp.SignUpCompleteUI.transform.Find("OkButton").gameObject);
			EngineLoop.Run(1f);
			foreach (string player in players)
				AddPlayer(sapp, player);
			return sapp;
		}

		/// <summary>Fills the separated app's parent sign-up where drawn: the name, the country picked from the drop-down (its label
		/// shows the country picked), its next button, then the email and the password twice.</summary>
		static void FillSignUp(SappLogin sapp)
		{
			AppScreen.Type(sapp.ParentSignUpName, "Nora Lim");
			AppScreen.Pick(sapp.dropdowncountry.GetComponent<UIPopupList>(), "Singapore");
			AppScreen.Tap(sapp.SignUpPage1.transform.Find("NextButton").gameObject);
			EngineLoop.Run(1f);
			AppScreen.Type(sapp.ParentSignUpEmail, "nora@home.example");
			AppScreen.Type(sapp.ParentSignUpPassword, "tulip55");
			AppScreen.Type(sapp.ParentSignUpConfirmPassword, "tulip55");
		}

		/// <summary>Types the player's name in the create-profile panel's field and taps its button where drawn.</summary>
		static void AddPlayer(SappLogin sapp, string name)
		{
			AppScreen.Type(sapp.InputCreateProfileName, name);
			AppScreen.Tap(sapp.PanelCreateProfile.transform.Find("CreateButton").gameObject);
			EngineLoop.Run(1f);
		}

		[Fact]
		public void StudentProfilesFromGameCodesAndParentSlotsPlayOnlineAndOfflineOnlyACachedOneEntersPracticeMode()
		{
			Server server = ServerStandIn.Start();
			Scene.Fresh();
			string savedProfiles = NoSavedProfiles();
			LoginManagerStudent login = OpenStudentLogin();
			CreateStudent(login, "Ana", "B");
			// Her created profile's play button starts the guided login with her game code and password at the next launch.
			string loaded = null;
			UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
			AppScreen.Tap(Scene.Get<Component>(login, "panelCreatedProfile").transform.Find("PlayButton").gameObject);
			EngineLoop.Run(1f);
			Assert.Equal("#newlogin", loaded);
			Student ana = server.Store.Students[0];
			EngineLoop.Reset();
			login = OpenStudentLogin();
			Assert.True(Scene.Get<GameObject>(login, "panelLoginTutorial").activeSelf);
			Assert.Equal(ana.GameCode, Shown(login, "lblUsernameTutorial"));
			SignIn(login, ana.GameCode, ana.Password);
			Assert.Equal(1, ana.SignIns);
			Assert.Equal("", PlayerPrefs.GetString("IsFromParentPortal"));
			// The sign-up pages start again at the next launch.
			EngineLoop.Reset();
			login = OpenStudentLogin();
			CreateStudent(login, "Ben", "C");
			Student ben = server.Store.Students[1];
			SignIn(login, ben.GameCode, ben.Password);

			// Next launch (the language picked at an earlier one): the last student signed in is a profile already; another
			// signs in by game code, once without a password.
			EngineLoop.Reset();
			PlayerPrefs.SetString("FirstTimeLanguage", "true");
			loaded = null;
			UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
			ProfileLogin screen = OpenProfileLogin();
			Assert.Equal(new[] { ben.GameCode }, Tiles(screen).Select(t => Shown(t, "Usernamelbl")));
			AppScreen.Tap(Scene.Get<GameObject>(screen, "AddPlayerbtn"));
			Assert.False(Scene.Get<UILabel>(screen, "lblWarningPassword_Student").gameObject.activeSelf);
			GameObject signIn = Scene.Get<GameObject>(screen, "panelStudentLogin").transform.Find("LoginButton").gameObject;
			Type(screen, "inputUsername_Student", ana.GameCode);
			AppScreen.Tap(signIn);
			Assert.True(Scene.Get<UILabel>(screen, "lblWarningPassword_Student").gameObject.activeSelf);
			Assert.Equal(1, ana.SignIns);
			Type(screen, "inputPassword_Student", ana.Password);
			AppScreen.Tap(signIn);
			EngineLoop.Run(1f);
			Assert.Equal(2, ana.SignIns);
			Assert.Equal(new[] { ben.GameCode, ana.GameCode }, Tiles(screen).Select(t => Shown(t, "Usernamelbl")));
			Assert.Equal(new[] { "Grade 3", "Grade 3" }, Tiles(screen).Select(t => Shown(t, "Gradelbl")));

			// Ana's tile: no password remembered for her, so she types it and plays online.
			PlayProfile(screen, Tiles(screen)[1], null);
			Assert.Equal("", screen.ProfileLoginInputPassword.value);
			Assert.Equal(2, ana.SignIns);
			AppScreen.CloseMessage(Scene.Get<PanelGeneralMessageScript>(screen, "panelGeneralMessage"));
			PlayProfile(screen, Tiles(screen)[1], ana.Password);
			Assert.Equal(3, ana.SignIns);
			Assert.Equal(UserProfileManager.PlayerLoginMode.NORMAL_MODE, UserProfileManager.GetCurrentPlayerLoginMode());
			Assert.Equal(ana.GameCode, PlayerPrefs.GetString("X-game-code"));
			Assert.Equal("PlanetSelectionMenuV3.1", loaded);
			// The planet menu she reaches keeps her user map for practice mode.
			SceneBuilder.OpenScreen(typeof(PlanetSelectionMenuV4));
			EngineLoop.Run(2f);
			Assert.NotEqual("", PlayerPrefs.GetString("UserMap_" + ana.GameCode));
			Assert.Equal(0, EngineLoop.ExceptionCount);

			// The separated app: a parent signs up (refused until the terms are ticked) and is signed in, adds two players
			// to the profile slots, picks the second and plays: checked in for the day's reward.
			EngineLoop.Reset();
			loaded = null;
			UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
			SappLogin sapp = OpenSappLogin();
			FillSignUp(sapp);
			GameObject submit = sapp.SignUpPage2.transform.Find("SubmitButton").gameObject;
			AppScreen.Tap(submit);
			Assert.Equal("You must agree to the terms of service and privacy policy to continue", AppScreen.Message(Scene.Get<PanelGeneralMessageScript>(sapp, "panelGeneralMessage")));
			AppScreen.Tap(sapp.SignUpPage2.transform.Find("TermsBox").gameObject);
			AppScreen.Tap(submit);
			EngineLoop.Run(2f);
			Parent nora = Assert.Single(server.Store.Parents);
			Assert.Equal(new[] { "Nora Lim", "Singapore", "app-grade-1" }, new[] { nora.Name, nora.Country, nora.RegisterFrom });
			AddPlayer(sapp, "Mia");
			AddPlayer(sapp, "Leo");
			Assert.Equal(new[] { "Mia", "Leo", "" }, new[] { sapp.profile1, sapp.profile2, sapp.profile3 }.Select(p => p.LblName.text));
			Assert.Equal(new[] { "Mia", "Leo" }, server.Store.Students.Where(x => x.ParentId == nora.Id).Select(x => x.FirstName));
			AppScreen.Tap(sapp.profile2.gameObject);
			AppScreen.Tap(sapp.transform.Find("SelectButton").gameObject);
			Assert.Equal("Leo", sapp.selectedprofile.LblName.text);
			AppScreen.Tap(sapp.transform.Find("PlayButton").gameObject);
			EngineLoop.Run(1f);
			Student leo = server.Store.Students.Single(x => x.FirstName == "Leo");
			Assert.Equal(new[] { 1, 50 }, new[] { leo.LoginDay, leo.Coins });
			Assert.Equal("Hub_Intro", loaded);
			Assert.Equal(0, EngineLoop.ExceptionCount);

			// Next launch with the server down: the saved profiles come back; each goes to the practice-mode offer,
			// which only Ana, whose map is kept, can take.
			server.Dispose();
			EngineLoop.Reset();
			loaded = null;
			UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
			screen = OpenProfileLogin();
			Assert.Equal(new[] { ben.GameCode, ana.GameCode }, Tiles(screen).Select(t => Shown(t, "Usernamelbl")));
			PlayProfile(screen, Tiles(screen)[0], null);
			Assert.Equal(ben.Password, screen.ProfileLoginInputPassword.value);
			GameObject practice = Scene.Get<GameObject>(screen, "panelEnterPracticeMode");
			Assert.True(practice.activeSelf);
			AppScreen.Tap(practice.transform.Find("EnterButton").gameObject);
			Assert.Null(loaded);
			PlayProfile(screen, Tiles(screen)[1], ana.Password);
			AppScreen.Tap(practice.transform.Find("EnterButton").gameObject);
			EngineLoop.Run(0.5f);
			Assert.Equal(UserProfileManager.PlayerLoginMode.PRACTISE_MODE, UserProfileManager.GetCurrentPlayerLoginMode());
			Assert.Equal("PlanetSelectionMenuV3.1", loaded);
			Assert.Equal(0, EngineLoop.ExceptionCount);

			// The pupils' demo login: its welcome pages turn both ways; a wrong PIN is cleared, the right one saves the pupil, who
			// is then listed at the top.
			EngineLoop.Reset();
			KidLogin kids = (KidLogin)SceneBuilder.OpenScreen(typeof(KidLogin));
			EngineLoop.RunFrames(1);
			Assert.True(kids.welcomepanel.activeSelf);
			Assert.False(kids.successpanel.activeSelf);
			AppScreen.Tap(kids.welcomepanel.transform.Find("NextButton").gameObject);
			AppScreen.Tap(kids.welcomepanel.transform.Find("NextButton").gameObject);
			AppScreen.Tap(kids.welcomepanel.transform.Find("PreviousButton").gameObject);
			Assert.Equal(new[] { false, true, false }, kids.welcomepage.Select(p => p.activeSelf));
			AppScreen.Tap(kids.welcomepanel.transform.Find("FinishButton").gameObject);
			AppScreen.Type(kids.loginpanel.transform.Find("UsernameInput").GetComponent<UIInput>(), "pupilb98");
			foreach (string[] keys in new[] { new[] { "Key (1)", "Key", "Key (4)", "Key (4)" }, new[] { "Key (1)", "Key", "Key (4)", "Key (3)" } })
			{
				foreach (string key in keys)
					AppScreen.Tap(kids.loginpanel.transform.Find("Keypad/" + key).gameObject);
				AppScreen.Tap(kids.loginpanel.transform.Find("LoginButton").gameObject);
			}
			Assert.True(kids.successpanel.activeSelf);
			Assert.Equal("****", kids.playerloginpasswordlabel.text);
			Assert.Equal(new[] { false, true, false, false }, kids.sandygeorgetimmylist.Select(p => p.activeSelf));
			Assert.Equal(0f, kids.sandygeorgetimmylist[1].transform.localPosition.y);
			Assert.Equal(0, EngineLoop.ExceptionCount);
			// Next launch: the saved pupil's tile opens the chosen profile's panel: its other-profile button goes back, a wrong PIN
			// there is cleared and the right one signs in; the add button opens the login panel.
			EngineLoop.Reset();
			kids = (KidLogin)SceneBuilder.OpenScreen(typeof(KidLogin));
			EngineLoop.RunFrames(1);
			Assert.True(kids.previoisuserpanel.activeSelf);
			GameObject pupil = kids.sandygeorgetimmylist[1];
			AppScreen.Tap(pupil);
			Assert.Equal("PupilB98", kids.loginname.text);
			AppScreen.Tap(kids.choosenprofilepanel.transform.Find("OtherProfileButton").gameObject);
			Assert.False(kids.choosenprofilepanel.activeSelf);
			AppScreen.Tap(pupil);
			foreach (string[] keys in new[] { new[] { "Key (1)", "Key", "Key (4)", "Key (4)" }, new[] { "Key (1)", "Key", "Key (4)", "Key (3)" } })
			{
				Assert.False(kids.successpanel.activeSelf);
				foreach (string key in keys)
					AppScreen.Tap(kids.choosenprofilepanel.transform.Find("Keypad/" + key).gameObject);
				AppScreen.Tap(kids.choosenprofilepanel.transform.Find("LoginButton").gameObject);
			}
			Assert.True(kids.successpanel.activeSelf);
			AppScreen.Tap(kids.previoisuserpanel.transform.Find("AddButton").gameObject);
			Assert.True(kids.loginpanel.activeSelf);
			Assert.False(kids.previoisuserpanel.activeSelf);
			Assert.Equal(0, EngineLoop.ExceptionCount);
			// The login mode is the process's own: the next test starts as a new launch, with none chosen; and the saved
			// profiles the device's: it starts with none saved (their tiles would stand over the login scene's other screens).
			UserProfileManager.SetCurrentPlayerLoginMode(UserProfileManager.PlayerLoginMode.Invalid);
			System.IO.File.Delete(savedProfiles);
		}
	}
}
