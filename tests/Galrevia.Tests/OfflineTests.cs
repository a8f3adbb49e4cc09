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
