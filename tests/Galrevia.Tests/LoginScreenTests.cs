using System.Linq;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class LoginScreenTests
	{
		const string OlderVersion = "{\"status\":\"success\",\"data\":{\"ios\":\"4.0.0\",\"android\":\"4.0.0\"}}";

		static string Answer(LocalServer.Request request)
		{
			return request.Path.Contains("apps/version/") ? OlderVersion : "{\"status\":\"success\"}";
		}

		static int Tracked(LocalServer server, string action)
		{
			return server.Requests.Count(r => r.Path.EndsWith("game/event_tracking") && r.Body.Contains("action=" + action + "&"));
		}

		static void Launch()
		{
			EngineLoop.Reset();
			Program.Open(Program.LoginScene);
			EngineLoop.Run(1f);
		}

		[Fact]
		public void FirstLaunchIsTrackedOnceAndLoginScreenKeepsTheFirstGameCode()
		{
			using (LocalServer server = new LocalServer(Answer))
			{
				Scene.Fresh();
				GameSetting.ChangeDomainName(server.Url);
				PlayerPrefs.SetString("X-game-code", "first01");

				Launch();
				Assert.Equal(1, PlayerPrefs.GetInt(GameSetup.IS_FIRST_TIME_TO_LAUNCH_APP));
				Assert.Equal("true", PlayerPrefs.GetString("isShowAnnouncementBefore"));
				Assert.Equal("first01", PlayerPrefs.GetString("Old-X-game-code"));
				Assert.Contains(server.Requests, r => r.Path.Contains("apps/version/com.brinefen.zapzapmath/"));
				Assert.Equal(1, Tracked(server, "launched_app_for_the_first_time"));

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
			GameSetting.ChangeDomainName("http://127.0.0.1:9/developers/api/");
			Launch();
			LoginManagerGeneral login = Object.FindObjectOfType<LoginManagerGeneral>();
			login.panelDeveloperConsole.AddComponent<TweenScale>();
			UILabel message = login.lblDomainNameChanged.GetComponent<UILabel>();
			login.lblDomainNameChanged.AddComponent<TweenAlpha>();
			login.DebugPanel.SetActive(false);

			for (int tap = 1; tap <= 25; tap++)
				login.clickedTriggerDeveloperConsole();
			Assert.Equal("", message.text);
			login.clickedTriggerDeveloperConsole();
			Assert.StartsWith("http://staging.", message.text);

			login.txtDomainName.value = "http://127.0.0.1:8/developers/api/";
			login.txtDomainNamePwd.value = "guess";
			login.ChangeDomainName();
			Assert.Equal("Access Denied !", message.text);
			Assert.Equal("http://127.0.0.1:9/developers/api/2.0/", GameSetting.DOMAIN_NAME);

			login.txtDomainNamePwd.value = "YOUR_DEVELOPER_CONSOLE_PASSWORD";
			login.ChangeDomainName();
			Assert.Equal("http://127.0.0.1:8/developers/api/2.0/", GameSetting.DOMAIN_NAME);
			Assert.True(login.DebugPanel.activeSelf);
		}
	}
}
