using System.Linq;
using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class ParentPortalTests
	{
		static void Type(object screen, string input, string text)
		{
			AppScreen.Type(Scene.Get<UIInput>(screen, input), text);
		}

		/// <summary>Types the player's name and taps the names page's next button where it is drawn, then picks the age (unless
		/// null) and grade and taps the create button once its page has slid in.</summary>
		static void CreateProfile(Component portal, string name, string initial, string age, string grade)
		{
			Type(portal, "inputStudentName", name);
			Type(portal, "inputStudentInitial", initial);
			Tap(Scene.Get<UITweener>(portal, "panelCreateProfilePage1").transform.Find("NextButton").gameObject);
			EngineLoop.Run(1f);
			PickAndCreate(portal, age, grade);
		}

		static void PickAndCreate(Component portal, string age, string grade)
		{
			if (age != null)
				AppScreen.Pick(Scene.Get<UIPopupList>(portal, "popupListAge"), age);
			AppScreen.Pick(Scene.Get<UIPopupList>(portal, "popupListGrade"), grade);
			Tap(Scene.Get<GameObject>(portal, "btnCreateProfile"));
			EngineLoop.Run(1f);
		}

		/// <summary>Fills the quick claim's pages where drawn: the names, its next button, then the age and grade picked (none
		/// where the age is null).</summary>
		static void FillClaim(Component portal, string name, string initial, string age, string grade)
		{
			Type(portal, "inputStudentName_Quick", name);
			Type(portal, "inputStudentInitial_Quick", initial);
			Tap(Scene.Get<UITweener>(portal, "panelCreateProfilePage1_Quick").transform.Find("NextButton").gameObject);
			EngineLoop.Run(1f);
			if (age == null)
				return;
			Transform page = Scene.Get<UITweener>(portal, "panelCreateProfilePage2_Quick").transform;
			AppScreen.Pick(page.Find("PickerAge_Quick").GetComponent<UIPopupList>(), age);
			AppScreen.Pick(page.Find("PickerGrade_Quick").GetComponent<UIPopupList>(), grade);
		}

		static void Tap(GameObject button)
		{
			AppScreen.Tap(button);
		}

		/// <summary>Taps the submit button of the portal's sign-up page given where it is drawn, then waits for NGUI to centre the next.</summary>
		static void Submit(ParentManager login, int page)
		{
			Tap(login.pages[page].transform.Find("SubmitButton").gameObject);
			EngineLoop.Run(1f);
		}

		static GameObject LoginPart(ParentManager login, string button)
		{
			return Scene.Get<GameObject>(login, "panelParentLogin").transform.Find(button).gameObject;
		}

		/// <summary>Types the email and password in the portal's own login where drawn and taps its sign-in button.</summary>
		static void SignIn(ParentManager login, string email, string password)
		{
			Type(login, "inputUsername_Parent", email);
			Type(login, "inputPassword_Parent", password);
			Tap(LoginPart(login, "SignInButton"));
			EngineLoop.Run(2f);
		}

		/// <summary>Taps the OK button of the created profile's message where it is drawn.</summary>
		static void CloseCreated(Component portal)
		{
			Tap(Scene.Get<Component>(portal, "panelCreatedProfile").transform.Find("OkButton").gameObject);
		}

		static readonly string SavedProfiles = Application.persistentDataPath + "/savefile/profiles.list";

		/// <summary>A student the login scene's profile screen saves on this device: its add-player button, the game code and
		/// password typed, Login tapped where drawn.</summary>
		static void SavedOnDevice(Student student)
		{
			ProfileLogin screen = (ProfileLogin)SceneBuilder.OpenScreen(typeof(ProfileLogin));
			EngineLoop.Run(1f);
			Tap(Scene.Get<GameObject>(screen, "AddPlayerbtn"));
			Type(screen, "inputUsername_Student", student.GameCode);
			Type(screen, "inputPassword_Student", student.Password);
			Tap(Scene.Get<GameObject>(screen, "panelStudentLogin").transform.Find("LoginButton").gameObject);
			EngineLoop.Run(1f);
			Assert.True(System.IO.File.Exists(SavedProfiles));
			EngineLoop.Reset();
		}

		[Fact]
		public void AParentSignedInOnTheLoginScreenSignsInOnThePortalsOwnLoginUnderNoneOfThePortalsPartsAndReachesTheCards()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.Parents.Add(new Parent { Id = "p2", Name = "Ona", Email = "ona@example.com", Password = "secret8", Role = "parent", Token = "token-ona" });
				server.Store.Students.Add(new Student { Id = "82", StudentId = "S82", ParentId = "p2", GameCode = "kai812", Password = "4321", FirstName = "Kai", Grade = "3", AvatarId = "1" });
				// The login scene: the switch to the parent's panel, the account typed and signed in load the portal's scene.
				Program.Open(Program.LoginScene);
				LoginManagerParent login = (LoginManagerParent)SceneBuilder.OpenScreen(typeof(LoginManagerParent));
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				EngineLoop.Run(0.5f);
				Tap(Scene.Get<GameObject>(Object.FindObjectOfType<LoginManagerGeneral>(), "btnSwtichToParent"));
				EngineLoop.Run(1f);
				Type(login, "inputUsername_Parent", "ona@example.com");
				Type(login, "inputPassword_Parent", "secret8");
				Tap(Scene.Get<GameObject>(login, "panelParentLogin").transform.Find("SignInButton").gameObject);
				EngineLoop.Run(1f);
				Assert.Equal("ParentPortal", loaded);

				// The portal, opened by its scene's name, opens on its own login: neither the portal's panel (its log-out button), the
				// quick claim's form (its next button), the created profile's card (its claim button) and panel (its edit button), the
				// edit panel (its cancel button) nor the selected profile's panel (its play and close buttons) is met where drawn until
				// their code shows them. Its sign-in shows the portal with the parent's cards.
				EngineLoop.Reset();
				Program.Open(new[] { loaded });
				NewParentPortalManager portal = Object.FindObjectOfType<NewParentPortalManager>();
				ParentManager parentLogin = Scene.Get<ParentManager>(portal, "ParentManager");
				GameObject panel = Scene.Get<GameObject>(portal, "PanelParentPortal");
				StudentCard created = Scene.Get<StudentCard>(portal, "createdSingleStudentCard");
				EngineLoop.Run(0.2f);
				Assert.False(created.gameObject.activeInHierarchy);
				Transform selecting = Scene.Get<GameObject>(portal, "panelSelectingProfile").transform;
				foreach (Transform part in new[] { panel.transform.Find("LogOutButton"), Scene.Get<UITweener>(portal, "panelCreateProfilePage1_Quick").transform.Find("NextButton"), created.objBtnClaim.transform,
					Scene.Get<TweenScale>(portal, "EditProfileBtn").transform, Scene.Get<GameObject>(portal, "PanelEditprofile").transform.Find("CancelButton"), selecting.Find("PlayButton"), selecting.Find("CloseButton") })
				{
					GameScene.PointAt(part.gameObject);
					Assert.NotSame(part.gameObject, UICamera.hoveredObject);
				}
				SignIn(parentLogin, "ona@example.com", "secret8");
				Assert.True(panel.activeSelf);
				StudentCard card = Assert.Single(portal.gridListOfStudent.GetComponentsInChildren<StudentCard>());
				Tap(card.gameObject);
				Assert.Equal("kai812", Scene.Get<SingleStudentCardScript>(portal, "selectedProfile").username);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void ACardWhoseSignInIsAnsweredByAnErrorPageStillPutsTheLoadingPanelAwayAndShowsTheCards()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.Parents.Add(new Parent { Id = "p6", Name = "Ida", Email = "ida@example.com", Password = "secret6", Role = "parent", Token = "token-ida" });
				NewParentPortalManager portal = (NewParentPortalManager)SceneBuilder.OpenScreen(typeof(NewParentPortalManager));
				EngineLoop.Run(0.2f);
				ParentManager login = Scene.Get<ParentManager>(portal, "ParentManager");
				Type(login, "inputUsername_Parent", "ida@example.com");
				Type(login, "inputPassword_Parent", "secret6");
				Tap(LoginPart(login, "SignInButton"));
				Assert.True(EngineLoop.RunUntil(() => PlayerPrefs.GetString("X-Parent-Id") == "p6", 1f));
				// Her list comes, and her card's sign-in is answered by a page that is no server reply.
				string list = "{\"status\":\"success\",\"data\":{\"game_profiles\":[{\"username\":\"kai812\",\"password\":\"4321\",\"student_id\":\"S82\",\"avatar\":{\"id\":\"1\"}}]}}";
				using (LocalServer page = new LocalServer(request => request.Path.EndsWith("/students") ? list : "<html>Bad Gateway</html>"))
				{
					GameSetting.ChangeDomainName(page.Url);
					EngineLoop.Run(2f);
				}
				Assert.False(portal.panelHTTPLoading.activeSelf);
				Assert.Equal(1f, Assert.Single(portal.gridListOfStudent.GetComponentsInChildren<StudentCard>()).GetComponent<UI2DSprite>().alpha);
			}
		}

		[Fact]
		public void ACreatedProfileEditedInThePortalSignsInWithItsNewUsernameAndPasswordAndASecondOneIsRefusedTheFirstsUsername()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				if (System.IO.File.Exists(SavedProfiles))
					System.IO.File.Delete(SavedProfiles);
				server.Store.Parents.Add(new Parent { Id = "p3", Name = "Mei", Email = "mei@example.com", Password = "secret7", Role = "parent", Token = "token-mei" });
				NewParentPortalManager portal = (NewParentPortalManager)SceneBuilder.OpenScreen(typeof(NewParentPortalManager));
				EngineLoop.Run(0.2f);
				SignIn(Scene.Get<ParentManager>(portal, "ParentManager"), "mei@example.com", "secret7");
				StudentCard created = Scene.Get<StudentCard>(portal, "createdSingleStudentCard");
				GameObject editing = Scene.Get<GameObject>(portal, "PanelEditprofile");
				void Edit(string username, string password)
				{
					Tap(Scene.Get<TweenScale>(portal, "EditProfileBtn").gameObject);
					EngineLoop.Run(0.5f);
					Type(portal, "InputNewUsername", username);
					Type(portal, "InputNewPassword", password);
					Tap(editing.transform.Find("ConfirmButton").gameObject);
					EngineLoop.Run(1f);
				}
				// A profile created, its edit button shows the edit panel: the new username and password typed there and confirmed.
				CreateProfile(portal, "Adam", "Lee", "7", "2");
				Student adam = server.Store.Students.Last();
				Edit("adamlee", "rocket7");
				Assert.Equal(new[] { "adamlee", "rocket7" }, new[] { adam.GameCode, adam.Password });
				Assert.Equal("adamlee", Scene.Get<UILabel>(created, "lblUserName").text);
				CloseCreated(portal);
				EngineLoop.Run(2f);

				// A second profile edited to Adam's username is refused; the message's OK puts it away, and nothing changes. Its age,
				// back at its prompt, is asked for until picked.
				CreateProfile(portal, "Bea", "Tan", null, "1");
				Assert.Equal("Please select your age.", AppScreen.Message(Scene.Get<PanelGeneralMessageScript>(portal, "panelGeneralMessage")));
				AppScreen.CloseMessage(Scene.Get<PanelGeneralMessageScript>(portal, "panelGeneralMessage"));
				PickAndCreate(portal, "6", "1");
				Student bea = server.Store.Students.Last();
				string[] beas = { bea.GameCode, bea.Password };
				Edit("adamlee", "comet8");
				PanelGeneralMessageScript message = Scene.Get<PanelGeneralMessageScript>(portal, "panelGeneralMessage");
				Assert.Equal("Sorry, that username has already been taken. Please create another one.", AppScreen.Message(message));
				AppScreen.CloseMessage(message);
				Assert.Equal(beas, new[] { bea.GameCode, bea.Password });
				Assert.Equal(new[] { "adamlee", "rocket7" }, new[] { adam.GameCode, adam.Password });
				Assert.Equal(bea.GameCode, Scene.Get<UILabel>(created, "lblUserName").text);
				Assert.Equal(0, EngineLoop.ExceptionCount);

				// Adam signs in on the login screen with his new username and password.
				int signIns = adam.SignIns;
				SavedOnDevice(adam);
				Assert.Equal(signIns + 1, adam.SignIns);
				System.IO.File.Delete(SavedProfiles);
			}
		}

		[Fact]
		public void APlayerOfAnOldGameCodeIsListedInThePortalWithItsClaimButtonWhichAsksForItsNewProfile()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.Parents.Add(new Parent { Id = "p1", Name = "Rae", Email = "rae@example.com", Password = "secret9", Role = "parent", Token = "token-rae" });
				// A player of the old game, its game code only (no username yet).
				server.Store.Students.Add(new Student { Id = "71", StudentId = "OLD771", ParentId = "p1", FirstName = "Ivy", Grade = "2", AvatarId = "1" });
				NewParentPortalManager portal = (NewParentPortalManager)SceneBuilder.OpenScreen(typeof(NewParentPortalManager));
				ParentManager parentLogin = Scene.Get<ParentManager>(portal, "ParentManager");
				EngineLoop.Run(0.2f);
				SignIn(parentLogin, "rae@example.com", "secret9");
				StudentCard card = Assert.Single(portal.gridListOfStudent.GetComponentsInChildren<StudentCard>());
				Assert.Equal("OLD771", card.gameCode);
				Assert.True(card.objBtnClaim.activeSelf);
				Tap(card.objBtnClaim);
				EngineLoop.Run(1f);
				Assert.Equal("OLD771", Scene.Get<UILabel>(portal, "lblExistingGameCode").text);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void ASecondClaimWhoseAgeAndGradeAreLeftAtTheirPromptsIsRefused()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.Parents.Add(new Parent { Id = "p1", Name = "Rae", Email = "rae@example.com", Password = "secret9", Role = "parent", Token = "token-rae" });
				server.Store.Students.Add(new Student { Id = "71", StudentId = "OLD771", ParentId = "p1", FirstName = "Ivy", Grade = "2", AvatarId = "1" });
				// The device's player, of no parent yet, is the game code the launch kept as the device's old one.
				PlayerPrefs.SetString("Old-X-game-code", SignedIn.Student(server, "Nia", "2").GameCode);
				NewParentPortalManager portal = (NewParentPortalManager)SceneBuilder.OpenScreen(typeof(NewParentPortalManager));
				PanelGeneralMessageScript message = Scene.Get<PanelGeneralMessageScript>(portal, "panelGeneralMessage");
				EngineLoop.Run(0.2f);
				SignIn(Scene.Get<ParentManager>(portal, "ParentManager"), "rae@example.com", "secret9");
				// The device's player claimed from the banner with its age and grade picked; then the old player by its card's
				// button, its age and grade left at the prompts the first claim put back.
				foreach (bool fromBanner in new[] { true, false })
				{
					Tap(fromBanner ? Scene.Get<GameObject>(portal, "bannerExistingGameCode").transform.Find("ConvertButton").gameObject
						: portal.gridListOfStudent.GetComponentsInChildren<StudentCard>().Single(card => card.gameCode == "OLD771").objBtnClaim);
					EngineLoop.Run(1f);
					FillClaim(portal, "Nina", "Tan", fromBanner ? "8" : null, "3");
					Tap(Scene.Get<GameObject>(portal, "btnCreateProfile_Quick"));
					EngineLoop.Run(1f);
					if (fromBanner)
						CloseCreated(portal);
					EngineLoop.Run(2f);
				}
				Assert.Equal("Please select your age.", AppScreen.Message(message));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void ParentSignsUpInThePortalAddsPlayersSeesThemListedAndOnlyTheRightGateAnswerOpensTheDashboard()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				if (System.IO.File.Exists(SavedProfiles))
					System.IO.File.Delete(SavedProfiles);
				// On a device where a student has played.
				// Its player, of no parent yet, is the game code the launch kept as the device's old one.
				Student nia = SignedIn.Student(server, "Nia", "2");
				SavedOnDevice(nia);
				PlayerPrefs.SetString("Old-X-game-code", nia.GameCode);
				NewParentPortalManager portal = (NewParentPortalManager)SceneBuilder.OpenScreen(typeof(NewParentPortalManager));
				ParentManager parentLogin = Scene.Get<ParentManager>(portal, "ParentManager");
				PanelGeneralMessageScript message = Scene.Get<PanelGeneralMessageScript>(parentLogin, "panelGeneralMessage");
				EngineLoop.Run(0.2f);

				// Sign-up in the portal: a five-letter password is refused, then the account is made and signed in.
				Tap(LoginPart(parentLogin, "SignUpButton"));
				EngineLoop.Run(1f);
				Type(parentLogin, "inputParentName", "Siti Aziz");
				Submit(parentLogin, 0);
				Assert.Equal("Please Select a Country.", AppScreen.Message(message));
				AppScreen.Pick(Scene.Get<UILabel>(parentLogin, "lblDropDownCountry").GetComponentInParent<UIPopupList>(), "Malaysia");
				Submit(parentLogin, 0);
				Type(parentLogin, "inputParentEmail", "siti@home.example");
				Type(parentLogin, "inputParentPassword", "abc12");
				Type(parentLogin, "inputParentConfirmPassword", "abc12");
				Submit(parentLogin, 1);
				Assert.Equal("Please enter a password at least 6 characters long", AppScreen.Message(message));
				Assert.Empty(server.Store.Parents);
				Type(parentLogin, "inputParentPassword", "abc123");
				Type(parentLogin, "inputParentConfirmPassword", "abc123");
				Submit(parentLogin, 1);
				EngineLoop.Run(2f);
				Parent parent = Assert.Single(server.Store.Parents);
				Assert.Equal(parent.Id, PlayerPrefs.GetString("X-Parent-Id"));
				Assert.True(Scene.Get<GameObject>(portal, "PanelParentPortal").activeSelf);
				Assert.True(Scene.Get<GameObject>(portal, "lblWelcomeMessage").activeSelf);
				Assert.Equal("Create Profile", Scene.Get<UILabel>(portal, "addProfileLabel").text);
				// The account's welcome message, its OK tapped, goes.
				Assert.Equal("Your account is ready!", AppScreen.Title(message));
				AppScreen.CloseMessage(message);
				// Logged out, the login slides back: a wrong password is refused, the right one shows the portal again.
				Tap(Scene.Get<GameObject>(portal, "PanelParentPortal").transform.Find("LogOutButton").gameObject);
				EngineLoop.Run(1f);
				Assert.False(Scene.Get<GameObject>(portal, "PanelParentPortal").activeSelf);
				// The login's forgot-password button opens its panel: closed, its email is cleared; the account's email gets the
				// reset link.
				GameObject forgot = Scene.Get<GameObject>(parentLogin, "panelForgotPassword_Parent");
				Tap(LoginPart(parentLogin, "ForgotPasswordButton"));
				EngineLoop.Run(1.5f);
				Assert.True(forgot.activeSelf);
				Type(parentLogin, "inputForgotPassword", "siti@");
				Tap(forgot.transform.Find("CloseButton").gameObject);
				EngineLoop.Run(1.5f);
				Assert.Equal("", Scene.Get<UIInput>(parentLogin, "inputForgotPassword").value);
				Assert.False(forgot.activeSelf);
				Tap(LoginPart(parentLogin, "ForgotPasswordButton"));
				EngineLoop.Run(1.5f);
				Type(parentLogin, "inputForgotPassword", "siti@home.example");
				Tap(forgot.transform.Find("SubmitButton").gameObject);
				EngineLoop.Run(1f);
				Assert.StartsWith("Email sent to", AppScreen.Title(message));
				// Its clear button empties the login's fields; the kid-profile button shows and hides its page.
				Type(parentLogin, "inputUsername_Parent", "siti@home");
				Tap(LoginPart(parentLogin, "ClearButton"));
				Assert.Equal("", Scene.Get<UIInput>(parentLogin, "inputUsername_Parent").value);
				GameObject kids = Scene.Get<GameObject>(parentLogin, "panelKidProfilePage");
				Tap(LoginPart(parentLogin, "KidProfileButton"));
				Assert.True(kids.activeSelf);
				Tap(LoginPart(parentLogin, "KidProfileButton"));
				Assert.False(kids.activeSelf);
				SignIn(parentLogin, "siti@home.example", "abc124");
				Assert.StartsWith("We can't find that username or password in our records.", AppScreen.Message(message));
				// The refusal's OK puts it away and leaves her on the login.
				AppScreen.CloseMessage(message);
				Assert.False(Scene.Get<GameObject>(portal, "PanelParentPortal").activeSelf);
				SignIn(parentLogin, "siti@home.example", "abc123");
				Assert.True(Scene.Get<GameObject>(portal, "PanelParentPortal").activeSelf);

				// The device's player is claimed from the banner: a name left empty is refused, then the quick form's pages are
				// filled and the claim confirmed. Its card shows in the message, with no claim button met.
				Assert.Equal(nia.GameCode, Scene.Get<UILabel>(portal, "lblExistingGameCode").text);
				Tap(Scene.Get<GameObject>(portal, "bannerExistingGameCode").transform.Find("ConvertButton").gameObject);
				EngineLoop.Run(0.5f);
				GameObject quickNext = Scene.Get<UITweener>(portal, "panelCreateProfilePage1_Quick").transform.Find("NextButton").gameObject;
				Tap(quickNext);
				Assert.Equal("Name cannot be empty.", AppScreen.Message(Scene.Get<PanelGeneralMessageScript>(portal, "panelGeneralMessage")));
				AppScreen.CloseMessage(Scene.Get<PanelGeneralMessageScript>(portal, "panelGeneralMessage"));
				FillClaim(portal, "Nina", "Tan", "8", "3");
				Tap(Scene.Get<GameObject>(portal, "btnCreateProfile_Quick"));
				EngineLoop.Run(1f);
				Assert.Equal(new[] { parent.Id, "Nina", "T", "3", "8" }, new[] { nia.ParentId, nia.FirstName, nia.Initial, nia.Grade, nia.Age });
				Assert.Equal("Player Profile Claimed!", AppScreen.Title(Scene.Get<PanelGeneralMessageScript>(portal, "panelCreatedProfile")));
				StudentCard claimed = Scene.Get<StudentCard>(portal, "createdSingleStudentCard");
				Assert.True(claimed.gameObject.activeInHierarchy);
				GameScene.PointAt(claimed.objBtnClaim);
				Assert.NotSame(claimed.objBtnClaim, UICamera.hoveredObject);
				CloseCreated(portal);
				EngineLoop.Run(2f);
				// A player added: it is listed with its game code and password.
				CreateProfile(portal, "Adam", "Lee", "7", "2");
				Student adam = server.Store.Students.Last();
				Assert.Equal(new[] { parent.Id, "Adam", "L", "2", "7" }, new[] { adam.ParentId, adam.FirstName, adam.Initial, adam.Grade, adam.Age });
				Assert.Equal(adam.GameCode, Scene.Get<StudentCard>(portal, "createdSingleStudentCard").username);
				// Its edit button folds the created profile away for the edit form; cancel brings it back.
				GameObject created = Scene.Get<GameObject>(portal, "PanelProfileCreated");
				Tap(Scene.Get<TweenScale>(portal, "EditProfileBtn").gameObject);
				EngineLoop.Run(0.5f);
				Assert.Equal(0f, created.transform.localScale.x);
				Tap(Scene.Get<GameObject>(portal, "PanelEditprofile").transform.Find("CancelButton").gameObject);
				EngineLoop.Run(0.5f);
				Assert.Equal(1f, created.transform.localScale.x);
				CloseCreated(portal);
				EngineLoop.Run(2f);
				StudentCard card = portal.gridListOfStudent.GetComponentsInChildren<StudentCard>().Single(c => c.username == adam.GameCode);
				Assert.Equal(new[] { adam.GameCode, adam.Password, adam.Id }, new[] { card.username, card.password, card.id });
				Assert.Equal(1f, card.GetComponent<UI2DSprite>().alpha);
				Assert.Equal("Add New Profile", Scene.Get<UILabel>(portal, "addProfileLabel").text);
				// No receipt restores no profile.
				Tap(Scene.Get<GameObject>(portal, "PanelParentPortal").transform.Find("RestoreButton").gameObject);
				EngineLoop.Run(1f);
				Assert.Equal("No receipt found", AppScreen.Message(Scene.Get<PanelGeneralMessageScript>(portal, "panelGeneralMessage")));
				// Both players are listed.
				string[] players = server.Store.Students.Where(x => x.ParentId == parent.Id).Select(x => x.GameCode).ToArray();
				Assert.Equal(players, portal.gridListOfStudent.GetComponentsInChildren<StudentCard>().Select(c => c.username));
				// The card selects its profile, closed again, then, once faded in again, played: the device keeps it with the saved one.
				GameObject selecting = Scene.Get<GameObject>(portal, "panelSelectingProfile");
				Tap(card.gameObject);
				Assert.Equal(adam.GameCode, Scene.Get<SingleStudentCardScript>(portal, "selectedProfile").username);
				EngineLoop.Run(1.5f);
				Assert.Equal(1f, selecting.GetComponent<TweenAlpha>().value);
				Tap(selecting.transform.Find("CloseButton").gameObject);
				EngineLoop.Run(1.5f);
				Assert.Equal(0f, selecting.GetComponent<TweenAlpha>().value);
				Tap(card.gameObject);
				EngineLoop.Run(1.5f);
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				int signIns = adam.SignIns;
				Tap(selecting.transform.Find("PlayButton").gameObject);
				EngineLoop.Run(2f);
				Assert.Equal(adam.GameCode, PlayerPrefs.GetString("X-game-code"));
				Assert.Equal(signIns + 1, adam.SignIns);
				Assert.Equal("PlanetSelectionMenuV3.1", loaded);
				Assert.Equal(0, EngineLoop.ExceptionCount);

				// The portal's back button, once signed in, goes back to the login scene.
				EngineLoop.Reset();
				portal = (NewParentPortalManager)SceneBuilder.OpenScreen(typeof(NewParentPortalManager));
				EngineLoop.Run(0.2f);
				SignIn(Scene.Get<ParentManager>(portal, "ParentManager"), "siti@home.example", "abc123");
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				Tap(Scene.Get<GameObject>(portal, "PanelParentPortal").transform.Find("BackButton").gameObject);
				EngineLoop.Run(2f);
				Assert.Equal("#newlogin", loaded);
				Assert.Equal(0, EngineLoop.ExceptionCount);

				// The portal scene of the parent signed in: the players as single student cards, one more added once an age is picked.
				EngineLoop.Reset();
				ParentPortalManager parentPortal = (ParentPortalManager)SceneBuilder.OpenScreen(typeof(ParentPortalManager));
				PanelGeneralMessageScript portalMessage = Scene.Get<PanelGeneralMessageScript>(parentPortal, "panelGeneralMessage");
				EngineLoop.Run(2f);
				GameObject grid = Scene.Get<GameObject>(parentPortal, "gridListOfStudent");
				Assert.Equal(players, grid.GetComponentsInChildren<SingleStudentCardScript>().Select(c => c.username));
				CreateProfile(parentPortal, "Bella", "Lee", null, "K");
				Assert.Equal("Please select your age.", AppScreen.Message(portalMessage));
				AppScreen.CloseMessage(portalMessage);
				Assert.Equal(players.Length, server.Store.Students.Count(x => x.ParentId == parent.Id));
				PickAndCreate(parentPortal, "5", "K");
				Student bella = server.Store.Students.Last();
				Assert.Equal(new[] { parent.Id, "Bella", "K" }, new[] { bella.ParentId, bella.FirstName, bella.Grade });
				CloseCreated(parentPortal);
				EngineLoop.Run(2f);
				SingleStudentCardScript[] cards = grid.GetComponentsInChildren<SingleStudentCardScript>();
				Assert.Equal(players.Append(bella.GameCode), cards.Select(c => c.username));
				Assert.Equal(bella.Password, cards.Last().transform.Find("Password/Label").GetComponent<UILabel>().text);
				// The next player's age, back at its prompt, is asked for again.
				CreateProfile(parentPortal, "Cara", "Lee", null, "K");
				Assert.Equal("Please select your age.", AppScreen.Message(portalMessage));
				AppScreen.CloseMessage(portalMessage);
				Assert.Equal(players.Length + 1, server.Store.Students.Count(x => x.ParentId == parent.Id));

				// The parental gate before the dashboard: a wrong answer shows the feedback and asks another question.
				ParentalGateManager gate = (ParentalGateManager)SceneBuilder.OpenScreen(typeof(ParentalGateManager));
				EngineLoop.RunFrames(1);
				GameScene.Tap(gate.transform.Find("VisitDashboardButton").gameObject, off: GameScene.OffCentre);
				EngineLoop.Run(0.5f);
				Assert.True(gate.verifyPanel.activeSelf);
				AppScreen.Answer(gate, false);
				Assert.True(gate.verificationNegativeFeedback.activeSelf);
				Assert.Empty(Application.OpenedURLs);
				Assert.Equal(" 0 ", gate.VerificationAnswerTxt.text);
				AppScreen.Answer(gate, true);
				Assert.Equal(new[] { gate.parentDashBoardURL }, Application.OpenedURLs);
				Assert.StartsWith("https://", gate.parentDashBoardURL);
				Assert.Equal(1, PlayerPrefs.GetInt("isKnowDashboard"));
				Assert.Equal(0, EngineLoop.ExceptionCount);
				System.IO.File.Delete(SavedProfiles);
			}
		}

		[Fact]
		public void APlayerPlayedFromThePortalOnTheDevelopServerKeepsTheDaysLoginReward()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				// The develop server, which the sign-in's daily reward is read from.
				GameSetting.ChangeDomainName(server.Url.Replace("/developers/", "/develop.example/"));
				server.Store.Parents.Add(new Parent { Id = "p6", Name = "Ada", Email = "ada@example.com", Password = "secret6", Role = "parent", Token = "token-ada" });
				Student leo = new Student { Id = "86", StudentId = "S86", ParentId = "p6", GameCode = "leo861", Password = "5678", FirstName = "Leo", Grade = "2", AvatarId = "1" };
				server.Store.Students.Add(leo);
				NewParentPortalManager portal = (NewParentPortalManager)SceneBuilder.OpenScreen(typeof(NewParentPortalManager));
				EngineLoop.Run(0.2f);
				SignIn(Scene.Get<ParentManager>(portal, "ParentManager"), "ada@example.com", "secret6");
				Tap(Assert.Single(portal.gridListOfStudent.GetComponentsInChildren<StudentCard>()).gameObject);
				EngineLoop.Run(1.5f);
				// The card was listed yesterday, its sign-in taking that day's reward: the play is today's first sign-in.
				leo.LastCheckIn = null;
				Tap(Scene.Get<GameObject>(portal, "panelSelectingProfile").transform.Find("PlayButton").gameObject);
				EngineLoop.Run(2f);
				Assert.Equal(new[] { 100, 2 }, new[] { PlayerPrefs.GetInt("leo861loginreward"), PlayerPrefs.GetInt("leo861loginday") });
				Assert.Equal(0, EngineLoop.ExceptionCount);
				System.IO.File.Delete(SavedProfiles);
			}
		}

		[Fact]
		public void AClaimSentWhileTheServerCannotBeReachedIsSentAgainByItsButtonOnceItAnswers()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.Parents.Add(new Parent { Id = "p5", Name = "Lin", Email = "lin@example.com", Password = "secret5", Role = "parent", Token = "token-lin" });
				// The device's player, of no parent yet, is the game code the launch kept as the device's old one.
				Student nia = SignedIn.Student(server, "Nia", "2");
				PlayerPrefs.SetString("Old-X-game-code", nia.GameCode);
				NewParentPortalManager portal = (NewParentPortalManager)SceneBuilder.OpenScreen(typeof(NewParentPortalManager));
				PanelGeneralMessageScript message = Scene.Get<PanelGeneralMessageScript>(portal, "panelGeneralMessage");
				EngineLoop.Run(0.2f);
				SignIn(Scene.Get<ParentManager>(portal, "ParentManager"), "lin@example.com", "secret5");
				// Claimed from the banner, the quick form's pages filled.
				Tap(Scene.Get<GameObject>(portal, "bannerExistingGameCode").transform.Find("ConvertButton").gameObject);
				EngineLoop.Run(0.5f);
				FillClaim(portal, "Nina", "Tan", "8", "3");
				// Sent while the server cannot be reached: the offline message, put away.
				GameObject claim = Scene.Get<GameObject>(portal, "btnCreateProfile_Quick");
				GameSetting.ChangeDomainName("http://127.0.0.1:9/developers/api/");
				Tap(claim);
				Assert.True(EngineLoop.RunUntil(() => message.gameObject.activeSelf, 10f));
				Assert.Equal("You are currently offline.", AppScreen.Message(message));
				AppScreen.CloseMessage(message);
				Assert.Equal("", nia.ParentId);
				// The server answering again, the same button sends the claim again, which goes through.
				GameSetting.ChangeDomainName(server.Url);
				Tap(claim);
				EngineLoop.Run(1f);
				Assert.Equal("p5", nia.ParentId);
				Assert.Equal("Player Profile Claimed!", AppScreen.Title(Scene.Get<PanelGeneralMessageScript>(portal, "panelCreatedProfile")));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
