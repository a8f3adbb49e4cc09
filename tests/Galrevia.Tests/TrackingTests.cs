/*
 * Uses a signed-in student on ServerStandIn to check three things. Events from TrackZapEvent must
 * reach the server's event store with their category, action and label, in order. The Firebase and
 * Facebook logging calls must raise no engine exceptions. TotalPlayTimeCounter's total over two
 * timed sessions must reach the server and be saved in PlayerPrefs.
 */
using System.Linq;
using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class TrackingTests
	{
		[Fact]
		public void EventsAndThePlayersTotalPlayTimeReachTheServerAndTheAnalyticsStandInsKeepTheGameRunning()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				Student student = SignedIn.Student(server, "Tia", "2");
				FacebookManager facebook = SceneBuilder.Create<FacebookManager>();
				FirebaseManager firebase = SceneBuilder.Create<FirebaseManager>();
				EngineLoop.Run(0.5f);

				TrackZapEvent.TrackEvent(TrackZapEvent.Category.HUB, "Opened shop", "floor 1");
				TrackZapEvent.TrackEvent(TrackZapEvent.Category.IN_GAME, "Played", "planet 7");
				firebase.LogEventAppOpen();
				facebook.LogSignUp("Tia", "student");
				EngineLoop.Run(1f);
				// Events whose category begins with "Intro" are filtered out, so only the two
				// tracked here must remain, in this order.
				Assert.Equal(new[] { "Hub|Opened shop|floor 1", "In Game|Played|planet 7" },
					server.Store.Events.Select(e => e.Fields["category"] + "|" + e.Fields["action"] + "|" + e.Fields["label"]).Where(e => !e.StartsWith("Intro")));

				// Two sessions of play time: the timer runs on the engine's clock and the total is posted on each scene load.
				TotalPlayTimeCounter.Instance.StartTimer();
				// 5.05 seconds of engine time must give a total within 4900 to 5100 ms.
				EngineLoop.Run(5.05f);
				TotalPlayTimeCounter.Instance.StopTimer();
				UnityEngine.SceneManagement.SceneManager.LoadScene("Hub");
				EngineLoop.Run(1f);
				Assert.InRange(student.PlayTimeMs, 4900, 5100);

				TotalPlayTimeCounter.Instance.StartTimer();
				EngineLoop.Run(3.05f);
				TotalPlayTimeCounter.Instance.StopTimer();
				UnityEngine.SceneManagement.SceneManager.LoadScene("PlanetSelectionMenuV4");
				EngineLoop.Run(1f);
				// The second session of 3.05 s adds to the first, so the total must be near 8000
				// ms, not 3000.
				Assert.InRange(student.PlayTimeMs, 7900, 8100);
				// The PlayerPrefs key "tia123_TotalPlayTime" must hold the same millisecond count
				// the server has.
				Assert.Equal(student.PlayTimeMs.ToString(), PlayerPrefs.GetString("tia123_TotalPlayTime"));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
