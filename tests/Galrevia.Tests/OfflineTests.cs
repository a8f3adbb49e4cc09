using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class OfflineTests
	{
		static UIButton Button(Component box, string path)
		{
			return box.transform.Find(path).GetComponent<UIButton>();
		}

		/// <summary>
		/// The login screens as the player starts them alone (`-- LoginManagerGeneral LoginManagerStudent`), whose scene holds no
		/// offline indicator: the login's code makes it from its prefab. A student signs in where the fields and button are drawn
		/// and the hub's intro scene loads, then the hub's, the indicator kept across the loads; offline in the hub, its message
		/// shows and a tap on its close button where it is drawn closes it.
		/// </summary>
		[Fact]
		public void AfterASignInTheOfflineMessageShownInTheNextSceneIsClosedByATapWhereItIsDrawn()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				// Nothing published on the hub's noticeboard (whose pictures the hub's code keeps for the process's life).
				server.Store.AnnouncementVersion = null;
				server.Store.Students.Add(new Student { Id = "70", StudentId = "S70", GameCode = "ana123", Password = "1234", FirstName = "Ana", Initial = "B", Grade = "1" });
				Program.Open(new[] { "GameSetup", nameof(LoginManagerGeneral), nameof(LoginManagerStudent) });
				EngineLoop.Run(0.5f);
				LoginManagerStudent login = Object.FindObjectOfType<LoginManagerStudent>();
				AppScreen.Type(Scene.Get<UIInput>(login, "inputUsername_Student"), "ana123");
				AppScreen.Type(Scene.Get<UIInput>(login, "inputPassword_Student"), "1234");
				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				AppScreen.Tap(login.transform.Find("LoginButton").gameObject);
				Assert.True(EngineLoop.RunUntil(() => loaded != null, 5f));
				Assert.Equal("AnimationHub_IntroAnimation", loaded);
				SceneBuilder.OpenScreen(typeof(Hub_Intro));
				Assert.True(EngineLoop.RunUntil(() => loaded == "Hub", 30f));
				HubScene.Open();

				GameObject message = Scene.Get<CanvasGroup>(OfflineWarningIndicator.Instance, "offlineMessageBox").gameObject;
				Application.internetReachability = NetworkReachability.NotReachable;
				EngineLoop.Run(6f);
				Assert.True(message.activeSelf);
				AppScreen.Tap(message.transform.Find("Button_Close").GetComponent<UnityEngine.UI.Button>());
				Assert.False(message.activeSelf);
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
			UserProfileManager.SetCurrentPlayerLoginMode(UserProfileManager.PlayerLoginMode.Invalid);
		}

		[Fact]
		public void OfflineWarningsComeForAPlayerSignedInOnTheScreensAndInARunningRoundAndGoWhenTheConnectionIsBack()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				Program.Open(Program.LoginScene);
				EngineLoop.Run(1f);
				OfflineWarningIndicator indicator = OfflineWarningIndicator.Instance;
				GameObject warning = Scene.Get<RectTransform>(indicator, "warningIndicatorRect").gameObject;
				GameObject message = Scene.Get<CanvasGroup>(indicator, "offlineMessageBox").gameObject;

				// Offline on the login screen, where nobody plays yet: no warning.
				Application.internetReachability = NetworkReachability.NotReachable;
				EngineLoop.Run(6f);
				Assert.False(warning.activeSelf);
				Assert.False(OfflineChecker.Instance.HasOfflineMessageObject());

				// A player signed in by game code: the indicator with its message and the offline box.
				UserProfileManager.SetCurrentPlayerLoginMode(UserProfileManager.PlayerLoginMode.GameCode);
				EngineLoop.Run(6f);
				Assert.True(warning.activeSelf);
				Assert.True(message.activeSelf);
				InGameOfflineMessageBox box = Object.FindObjectOfType<InGameOfflineMessageBox>();
				Assert.True(OfflineChecker.Instance.HasOfflineMessageObject());
				Assert.StartsWith("Log-out (", Scene.Get<UILabel>(box, "logOutButtonLabel").text);
				AppScreen.Tap(message.transform.Find("Button_Close").GetComponent<UnityEngine.UI.Button>());
				Assert.False(message.activeSelf);
				AppScreen.Tap(Button(box, "Button_Reconnect"));
				EngineLoop.Run(1f);
				Assert.True(box != null);

				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				EngineLoop.Run(6f);
				Assert.True(box == null);
				Assert.False(warning.activeSelf);
				Assert.False(OfflineChecker.Instance.HasOfflineMessageObject());
			}

			// The same player in a mini-game: a round running offline pauses under the game's own offline box.
			EngineLoop.Reset();
			GameManager_Example game = GameScene.Open<GameManager_Example>();
			GameScene.SkipTutorial();
			Assert.True(GameScene.RunUntilStarted(game));
			BackButtonScript back = UiManager_ZapZapMath.Instance.GetGuiPanel().GetComponent<BackButtonScript>();

			// A drop shorter than the 3 s tolerance is let go.
			Application.internetReachability = NetworkReachability.NotReachable;
			EngineLoop.Run(3f);
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			EngineLoop.Run(1f);
			Assert.Null(Object.FindObjectOfType<InGameOfflineMessageBox>());

			Application.internetReachability = NetworkReachability.NotReachable;
			EngineLoop.Run(6f);
			InGameOfflineMessageBox gameBox = Object.FindObjectOfType<InGameOfflineMessageBox>();
			Assert.NotNull(gameBox);
			Assert.False(back.enabled);
			Assert.False(Scene.Get<UIButton>(gameBox, "logOutButton").isEnabled);
			EngineLoop.Run(10f);
			Assert.Equal("Log-out", Scene.Get<UILabel>(gameBox, "logOutButtonLabel").text);
			Assert.True(Scene.Get<UIButton>(gameBox, "logOutButton").isEnabled);

			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			EngineLoop.Run(3f);
			Assert.True(gameBox == null);
			Assert.True(back.enabled);
			Assert.Equal(0, EngineLoop.ExceptionCount);
			// The login mode is the process's own: the next test starts as a new launch, with none chosen.
			UserProfileManager.SetCurrentPlayerLoginMode(UserProfileManager.PlayerLoginMode.Invalid);
		}
	}
}
