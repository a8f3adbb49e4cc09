using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class UserInformationWindowTests
	{
		/// <summary>The planet menu's window, as the app loads its scene (PlanetSelectionMenuV3.1) and the player opens it.</summary>
		internal static UserInformationWindow Open()
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene("PlanetSelectionMenuV3.1");
			EngineLoop.Step();
			UserInformationWindow window = (UserInformationWindow)SceneBuilder.OpenScreen(typeof(UserInformationWindow));
			EngineLoop.Run(3f);
			return window;
		}

		static string Shown(UserInformationWindow window, string label)
		{
			return Scene.Get<UILabel>(window, label).text;
		}

		[Fact]
		public void UserInformationShowsTheProfileTheGradesTopicsKeepsASettingSavesAClassCodeAfterTwoWrongOnesShowsTheContentsLogsOutAndGoesToTheSpaceship()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				Student student = SignedIn.Student(server, "Ana", "1", 300);
				student.Nickname1 = "Brave";
				student.Nickname2 = "Aki";
				// The pass earns its coins and its daily mission's (110 is one).
				HubScene.PostResult("110", true, 2);
				UserInformationWindow window = Open();
				Assert.Equal(new[] { "Ana", "Brave Aki", "GRADE 1", "2", "450" },
					new[] { Shown(window, "labelUserName"), Shown(window, "labelUserInfo1"), Shown(window, "labelUserInfo2"), Shown(window, "labelUserInfo3"), Shown(window, "labelUserInfo4") });
				// Grades: the student's grade lists its system of the map; grade 2 has none.
				UIPanel systems = Scene.Get<UIPanel>(window, "systemBoxScrollViewPanel");
				Assert.Equal("System 101", systems.transform.Find("SystemBox0").GetComponent<SubsystemSelectModifier>().labelSystemName.text);
				window.CreateTopicListGrade2();
				Assert.False(systems.transform.Find("SystemBox0").gameObject.activeSelf);

				// A setting: the user window, opened from the profile, switches the pre/post test on for this student and keeps it.
				M1Games.TapButton(window.gameObject, nameof(UserInformationWindow.ShowUserFeatures));
				EngineLoop.Run(1f);
				M1Games.TapButton(window.panelUserFeatures, nameof(UserInformationWindow.TogglePrePost));
				Assert.Equal(1, PlayerPrefs.GetInt(student.ParentId + " PrePostToggleBool"));

				window.inputClassCode.value = " ";
				window.ClassQuizSubmit();
				Assert.Equal("Please put in your class code to continue.", window.labelWindowMessageBody.text);
				window.inputClassCode.value = "CLS";
				window.ClassQuizSubmit();
				EngineLoop.Run(1f);
				Assert.Equal("Please put in a valid class code to continue.", window.labelWindowMessageBody.text);
				window.inputClassCode.value = "CLS042";
				window.ClassQuizSubmit();
				EngineLoop.Run(1f);
				Assert.Equal("You've successfully joined the class", window.labelWindowMessageBody.text);
				Assert.Equal("CLS042", student.ClassCode);

				// The table of contents shows; log out goes to the login; the spaceship's button, on the menu opened again, to the
				// spaceship.
				M1Games.TapButton(window.gameObject, nameof(UserInformationWindow.ShowTableOfContents));
				EngineLoop.Run(1f);
				Assert.True(window.panelTableOfContents.activeSelf);
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				M1Games.TapButton(window.gameObject, nameof(UserInformationWindow.SceneTransferButtonBack));
				EngineLoop.RunUntil(() => loaded == "#newlogin", 5f);
				Assert.Equal("#newlogin", loaded);
				M1Games.TapButton(Open().gameObject, nameof(UserInformationWindow.ClickToCoinRewardSystem));
				EngineLoop.RunUntil(() => loaded == "CoinRewardSystem", 5f);
				Assert.Equal("CoinRewardSystem", loaded);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
