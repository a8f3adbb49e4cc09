using Galrevia.Player;
using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>The hub scene as the player opens it (its scene manager with its parts), and the server state a student's play leaves.</summary>
	public static class HubScene
	{
		/// <summary>Opens the hub and runs it until its server calls are answered and its parts set up.</summary>
		public static Hub_SceneManager Open()
		{
			// As the app launches: no guided tutorial of an earlier hub is running, no scene was left for the hub, no floor picked to build.
			Hub_SceneManager.isGuidedTutorial = false;
			Hub_FastTravel.lastScene = null;
			Hub_RewardSystem.buildingToBuildInt = 0;
			Hub_SceneManager hub = (Hub_SceneManager)SceneBuilder.OpenScreen(typeof(Hub_SceneManager));
			EngineLoop.Step();
			EngineLoop.RunUntil(() => Hub_GetAPI.isApiReady && !Hub_SceneManager.isAnimating, 20f);
			EngineLoop.Run(1f);
			return hub;
		}

		/// <summary>Opens the open hub's daily-mission panel by a tap on its button where it is drawn, and runs the panel's sequence to its end.</summary>
		public static void OpenMissions(Hub_SceneManager hub)
		{
			AppScreen.Tap(hub.dailyMission.gameObject, nameof(DailyMission.openpanel));
			EngineLoop.Step();
			EngineLoop.RunUntil(() => !Hub_SceneManager.isAnimating, 20f);
		}

		/// <summary>Opens fast travel by a tap on the portal where it is drawn, then taps its button to the handler given.</summary>
		public static void Travel(string handler)
		{
			Hub_FastTravel travel = Part<Hub_FastTravel>();
			AppScreen.Tap(travel.portalButton.GetComponent<UIButton>());
			EngineLoop.Run(2f);
			AppScreen.Tap(travel.fastTravel, handler);
		}

		/// <summary>A part of the open hub.</summary>
		public static T Part<T>() where T : Component
		{
			return Object.FindObjectOfType<T>();
		}

		/// <summary>A student who has been through the hub's guided tutorial.</summary>
		public static void Regular(Galrevia.GameServer.Student student)
		{
			student.GuidedTutorial["hub"] = "1";
		}

		/// <summary>
		/// The user map's two daily missions of a signed-in student whose first mission a pass has just completed, read
		/// by the hub (left open) as its scene manager reads them.
		/// </summary>
		public static UserMap.DailyMission[] FirstMissionPassed(Galrevia.GameServer.Server server)
		{
			server.Store.AnnouncementVersion = null;
			Regular(SignedIn.Student(server, "Ana", "1", 900));
			PostResult(Open().dailyMission.pid1.ToString(), true);
			EngineLoop.Reset();
			Open();
			return UserMap.currentUserMapResponse.data.profile.daily_missions.ToArray();
		}

		/// <summary>A game's result posted as the frame posts it: its planet, score, pass and difficulty.</summary>
		public static void PostResult(string planetID, bool passed, int difficulty = 1)
		{
			// A holder of the post's coroutine, gone at once after it so that the next screen opened is not taken for it.
			GameObject poster = new GameObject("ResultPoster");
			poster.AddComponent<UIRoot>().StartCoroutine(new ServerRequest().wwwPOSTGameResult(planetID,
				"{\"score\":\"" + (passed ? 900 : 200) + "\",\"status\":\"" + (passed ? "true" : "false") + "\",\"difficulty\":\"" + difficulty + "\"}"));
			EngineLoop.Run(1f);
			Object.DestroyImmediate(poster);
		}
	}
}
