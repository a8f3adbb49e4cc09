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
		/// <summary>The login scene with its student panel, and the scene objects the panel reads that the builder leaves out.</summary>
		static LoginManagerStudent OpenStudentLogin()
		{
			Program.Open(Program.LoginScene);
			LoginManagerStudent login = SceneBuilder.Create<LoginManagerStudent>();
			login.pages = new[] { new GameObject("ParentEmail"), new GameObject("Name"), new GameObject("AgeGrade"), new GameObject("Country") };
			Scene.Set(Scene.Get<PanelGeneralMessageScript>(login, "panelGeneralMessage"), "iconTypes",
				new[] { new GameObject("Good"), new GameObject("Warning"), new GameObject("NoConnection") });
			Scene.Get<SingleStudentCardScript>(login, "createdSingleStudentCard").gameObject.AddComponent<UIDragScrollView>();
			new GameObject("GameController").tag = "GameController";
			Scene.Get<GameObject>(login, "panelStudentLogin").AddComponent<UIPanel>();
			foreach (string panel in new[] { "panelStudentLogin_Return", "panelWelcomeBack", "panelZero", "pivotStudent" })
				Scene.Get<GameObject>(login, panel).AddComponent<TweenScale>();
			EngineLoop.Run(0.5f);
			return login;
		}

		static string Shown(object owner, string label)
		{
			return Scene.Get<UILabel>(owner, label).text;
		}

		static void SignIn(LoginManagerStudent login, string username, string password)
		{
			Scene.Get<UIInput>(login, "inputUsername_Student").value = username;
			login.selectingPassword();
			Scene.Get<UIInput>(login, "inputPassword_Student").value = password;
			login.submitLoginStudent();
			EngineLoop.Run(1f);
		}

		[Fact]
		public void StudentMadeWithAClassCodeSignsInWithItsGameCodeAndPasswordAndNotWithAWrongOne()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				LoginManagerStudent login = OpenStudentLogin();
				Scene.Get<UIInput>(login, "inputParentEmail").value = "CLS042";
				login.submitParentEmail();
				Scene.Get<UIInput>(login, "inputFirstName").value = "Ana";
				Scene.Get<UIInput>(login, "inputLastInitial").value = "B";
				login.submitFirstLastName();
				Scene.Get<UIPopupList>(login, "popupListAge").value = "8";
				Scene.Get<UIPopupList>(login, "popupListGrade").value = "3";
				login.submitAgeGrade();
				Scene.Get<UILabel>(login, "lblDropDownCountry").text = "Malaysia";
				login.submitCountry();
				EngineLoop.Run(1f);

				Student student = Assert.Single(server.Store.Students);
				Assert.Equal(new[] { "Ana", "B", "3", "CLS042" }, new[] { student.FirstName, student.Initial, student.Grade, student.ClassCode });
				PanelGeneralMessageScript message = Scene.Get<PanelGeneralMessageScript>(login, "panelGeneralMessage");
				Assert.Equal("Player Profile Created!", Shown(message, "lblTitle"));
				SingleStudentCardScript card = Scene.Get<SingleStudentCardScript>(login, "createdSingleStudentCard");
				Assert.Equal(student.GameCode, Shown(card, "lblUserName"));
				Assert.Equal(student.Password, Shown(card, "lblPassword"));

				SignIn(login, student.GameCode, student.Password + "1");
				Assert.Equal("We can't find that username or password in our records. Make sure you've put it in correctly!", Shown(message, "lblMessage"));
				Assert.Equal("", Scene.Get<UIInput>(login, "inputUsername_Student").value);
				Assert.Equal(0, student.SignIns);

				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				SignIn(login, student.GameCode, student.Password);
				Assert.Equal(1, student.SignIns);
				Assert.Equal("AnimationHub_IntroAnimation", loaded);
				Assert.Equal(student.GameCode, PlayerPrefs.GetString("X-game-code"));
				Assert.Equal("Ana", PlayerPrefs.GetString("LastLoginFirstName"));

				// The next launch welcomes the student back with the profile signed in.
				EngineLoop.Reset();
				login = OpenStudentLogin();
				Assert.True(Scene.Get<GameObject>(login, "panelWelcomeBack").activeSelf);
				Assert.Equal(student.GameCode, Shown(login, "lblWelcomeBack_FirstName"));
				Assert.Equal(student.Password, Scene.Get<UIInput>(login, "inputPassword_Student_Return").value);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
