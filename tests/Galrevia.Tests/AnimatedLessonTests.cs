using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class AnimatedLessonTests
	{
		[Fact]
		public void ALessonMenuWithNoBundleOnThisMachineEndsInTheErrorBoxWhoseRetryTriesAgainAndHomeGoesToTheHub()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				SignedIn.Student(server, "Ana", "1");
				SceneBuilder.OpenScreen(typeof(AnimatedLessonMenuManager));
				EngineLoop.Run(5f);
				AnimatedLessonErrorMessageBox box = Object.FindObjectOfType<AnimatedLessonErrorMessageBox>();
				Assert.EndsWith("Error Code: 600", Scene.Get<UILabel>(box, "messageLabel").text);
				Assert.Equal(1, server.Store.Requests.FindAll(r => r == "POST game/premium-assets").Count);

				// Retry closes the box and asks again: the member-only content is refused again.
				AppScreen.Tap(Scene.Get<UIButton>(box, "retryButton"));
				EngineLoop.Run(5f);
				Assert.True(box == null);
				box = Object.FindObjectOfType<AnimatedLessonErrorMessageBox>();
				Assert.NotNull(box);
				Assert.Equal(2, server.Store.Requests.FindAll(r => r == "POST game/premium-assets").Count);

				string loaded = null;
				UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
				AppScreen.Tap(Scene.Get<UIButton>(box, "homeButton"));
				EngineLoop.Run(5f);
				Assert.Equal("Hub", loaded);
			}
		}
	}
}
