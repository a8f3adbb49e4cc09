using System.Linq;
using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class LoginScreenTests
	{
		/// <summary>
		/// Counts stored events whose "action" field equals the given text; the store lives as long
		/// as the server, so counts add up across launches in one test.
		/// </summary>
		static int Tracked(Server server, string action)
		{
			return server.Store.Events.Count(e => e.Fields["action"] == action);
		}

		/// <summary>
		/// Resetting the loop first lets one test launch twice; the one-second run gives start-up
		/// requests time to answer.
		/// </summary>
		static void Launch()
		{
			EngineLoop.Reset();
			Program.Open(Program.LoginScene);
			EngineLoop.Run(1f);
		}

		[Fact]
		public void FirstLaunchIsTrackedOnceAndLoginScreenKeepsTheFirstGameCode()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				PlayerPrefs.SetString("X-game-code", "first01");

				Launch();
				Assert.Equal(1, PlayerPrefs.GetInt(GameSetup.IS_FIRST_TIME_TO_LAUNCH_APP));
				Assert.Equal("true", PlayerPrefs.GetString("isShowAnnouncementBefore"));
				// On the first launch the current game code is copied to the old-code key.
				Assert.Equal("first01", PlayerPrefs.GetString("Old-X-game-code"));
				Assert.Contains(server.Store.Requests, r => r.Contains("apps/version/com.brinefen.zapzapmath/"));
				Assert.Equal(1, Tracked(server, "launched_app_for_the_first_time"));

				// A second launch with a new code leaves "first01" in place, the first-time event
				// stays at one, and only the plain launch event grows to two.
				PlayerPrefs.SetString("X-game-code", "second02");
				Launch();
				Assert.Equal("first01", PlayerPrefs.GetString("Old-X-game-code"));
				Assert.Equal(1, Tracked(server, "launched_app_for_the_first_time"));
				Assert.Equal(2, Tracked(server, "launched_app"));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void DeveloperConsoleOpensOnTheTwentySixthTapAndChangesTheDomainOnlyWithThePassword()
		{
			Scene.Fresh();
			// Port 9 on the local host: the console's domain changes can be checked without any
			// server answering.
			GameSetting.ChangeDomainName("http://127.0.0.1:9/developers/api/");
			Launch();
			LoginManagerGeneral login = Object.FindObjectOfType<LoginManagerGeneral>();
			UILabel message = login.lblDomainNameChanged.GetComponent<UILabel>();

			GameObject trigger = login.transform.Find("DeveloperConsoleTrigger").gameObject;
			// Twenty-five taps leave the label empty; the twenty-sixth opens the console and shows
			// a staging domain.
			for (int tap = 1; tap <= 25; tap++)
				AppScreen.Tap(trigger);
			Assert.Equal("", message.text);
			AppScreen.Tap(trigger);
			Assert.StartsWith("http://staging.", message.text);
			EngineLoop.Run(0.5f);

			// The console's fields typed and its submit tapped where drawn: a wrong password is refused, the right one changes the domain.
			GameObject submit = login.panelDeveloperConsole.transform.Find("SubmitButton").gameObject;
			AppScreen.Type(login.txtDomainName, "http://127.0.0.1:8/developers/api/");
			AppScreen.Type(login.txtDomainNamePwd, "guess");
			AppScreen.Tap(submit);
			Assert.Equal("Access Denied !", message.text);
			// The wrong password leaves the domain as set above, with "2.0/" appended to the given
			// path.
			Assert.Equal("http://127.0.0.1:9/developers/api/2.0/", GameSetting.DOMAIN_NAME);
			Assert.False(login.DebugPanel.activeSelf);

			AppScreen.Type(login.txtDomainNamePwd, "YOUR_DEVELOPER_CONSOLE_PASSWORD");
			AppScreen.Tap(submit);
			Assert.Equal("http://127.0.0.1:8/developers/api/2.0/", GameSetting.DOMAIN_NAME);
			Assert.True(login.DebugPanel.activeSelf);

			// The device's back key shows the exit prompt: its close button hides it, its exit button quits the app.
			GameObject exit = Scene.Get<GameObject>(login, "exitGamePanelObject");
			// The first pass closes the prompt, the second quits, so the prompt is still shown
			// after the loop and Quit was called once.
			foreach (string button in new[] { nameof(LoginManagerGeneral.ClickToCloseExitGamePanel), nameof(LoginManagerGeneral.ClickToExitGame) })
			{
				Input.SetKey(KeyCode.Escape, true);
				EngineLoop.RunFrames(1);
				Input.SetKey(KeyCode.Escape, false);
				// Closed after the first, the second press shows it again.
				Assert.True(exit.activeSelf);
				AppScreen.Tap(exit, button);
				EngineLoop.RunFrames(1);
			}
			Assert.True(exit.activeSelf);
			Assert.Equal(1, Application.QuitCount);
		}

		[Fact]
		public void PanelsSwitchBetweenStudentAndParentAndANewerStoreVersionForcesTheUpdate()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.LatestAppVersion = "4.2.0";
				Program.Open(Program.LoginScene);
				EngineLoop.Run(1f);
				LoginManagerGeneral login = Object.FindObjectOfType<LoginManagerGeneral>();
				GameObject toStudent = Scene.Get<GameObject>(login, "btnSwitchToStudent"), toParent = Scene.Get<GameObject>(login, "btnSwtichToParent");
				TweenRotation pivot = Scene.Get<GameObject>(login, "pivot").GetComponent<TweenRotation>();

				AppScreen.Tap(toParent);
				// 1.1 seconds lets the tweens finish: toward the parent side the buttons sit at
				// -750 and 750 and the pivot at 180 degrees; back to the student side, -250 and 0.
				EngineLoop.Run(1.1f);
				Assert.Equal(new Vector3(-750, -470, 0), toStudent.transform.localPosition);
				Assert.Equal(new Vector3(750, -470, 0), toParent.transform.localPosition);
				Assert.Equal(180f, pivot.transform.localEulerAngles.y, 1);
				AppScreen.Tap(toStudent);
				EngineLoop.Run(1.1f);
				Assert.Equal(new Vector3(-250, -470, 0), toStudent.transform.localPosition);
				Assert.Equal(0f, pivot.transform.localEulerAngles.y, 1);

				GameMessageBox box = Object.FindObjectOfType<GameMessageBox>();
				Assert.Equal("Update available!", Scene.Get<UILabel>(box, "titleLabel").text);
				Assert.Equal("Update", box.transform.Find("Button_OK/Label").GetComponent<UILabel>().text);
				Assert.True(AssetBundleDownloader.Instance.GetIsCheckingForLatestPremiumContentInterrupted());
				// The update prompt halts the launch before the announcement flag is set.
				Assert.Equal("", PlayerPrefs.GetString("isShowAnnouncementBefore"));
				// Two taps open the store page twice and the box stays, so the update cannot be
				// dismissed.
				AppScreen.Tap(Scene.Get<UIButton[]>(box, "buttonList")[0]);
				AppScreen.Tap(Scene.Get<UIButton[]>(box, "buttonList")[0]);
				EngineLoop.Run(0.1f);
				Assert.Equal(new[] { "market://details?id=com.brinefen.zapzapmath", "market://details?id=com.brinefen.zapzapmath" }, Application.OpenedURLs);
				Assert.True(box != null);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void AVersionCheckAnsweredWithoutItsVersionsLetsTheLaunchGoOn()
		{
			// The version request succeeds but carries no versions; every other path answers
			// failed.
			using (LocalServer server = new LocalServer(request => request.Path.Contains("/apps/version/") ? "{\"status\":\"success\"}" : "{\"status\":\"failed\",\"message\":\"\"}"))
			{
				Scene.Fresh();
				GameSetting.ChangeDomainName(server.Url);
				Launch();
				// The announcement flag shows the launch went on past the version check.
				Assert.Equal("true", PlayerPrefs.GetString("isShowAnnouncementBefore"));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
