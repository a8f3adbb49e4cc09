using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>
	/// What the tests of the games with their own manager share: the server's question reply the game asks
	/// for (game/play/{planet}) and a success for each result it posts, and the game opened in its scene.
	/// </summary>
	public static class GamesM2
	{
		public static LocalServer Serve(string questions)
		{
			return new LocalServer(request => request.Method == "GET" && request.Path.Contains("/game/play/") ? questions : "{\"status\":\"success\"}");
		}

		/// <summary>The reply of game/play/{planet}: the planet, the player's difficulty and the questions.</summary>
		public static string Questions(int planet, int difficulty, string questions)
		{
			return "{\"status\":\"success\",\"data\":{\"planet\":{\"id\":" + planet + "},\"status\":{\"difficulty\":" + difficulty
				+ "},\"coin_rewards\":{},\"planet_top_score\":[{\"score\":\"5000\"}],\"questions\":[" + questions + "]}}";
		}

		/// <summary>The game_result the game posted for the planet, decoded.</summary>
		public static string PostedResult(LocalServer server, int planet)
		{
			LocalServer.Request post = server.Requests.Find(r => r.Method == "POST" && r.Path.EndsWith("game/play/" + planet + "/result"));
			return post == null ? null : System.Net.WebUtility.UrlDecode(post.Body);
		}

		/// <summary>Runs until the result page is shown and has counted up to the accuracy it shows (null if an exception was logged).</summary>
		public static string ShownAccuracy()
		{
			ResultPageScript_Normal page = GameScene.RunUntilResultPage();
			EngineLoop.Run(2f);
			return EngineLoop.ExceptionCount == 0 ? page.lblAccuracy.text : null;
		}

		public static T Open<T>(LocalServer server) where T : Component
		{
			Scene.Fresh();
			GameSetting.ChangeDomainName(server.Url);
			T game = GameScene.Open<T>(questionsServed: true);
			EngineLoop.RunUntil(() => server.Requests.Count > 0, 5f);
			EngineLoop.Run(0.5f);
			return game;
		}
	}
}
