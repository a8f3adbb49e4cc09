using Galrevia.Player;
using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>Opens a game of group M1 (its own manager) in its scene, as the player does, and reads what it shows.</summary>
	public static class M1Games
	{
		public static T Open<T>(bool fresh = true, float seconds = 0.1f) where T : Component
		{
			if (fresh)
				Scene.Fresh();
			T game = GameScene.Open<T>();
			EngineLoop.Run(seconds);
			return game;
		}

		/// <summary>Runs until the game has its questions: its loading panel is gone.</summary>
		public static void Loaded(GameObject panelLoading)
		{
			Xunit.Assert.True(EngineLoop.RunUntil(() => !panelLoading.activeSelf, 10f));
		}

		/// <summary>The game's server on this machine: the planet's questions (the JSON of data.questions) for its
		/// question request, success to anything else.</summary>
		public static LocalServer Serve(string planetID, string questions)
		{
			string reply = "{\"status\":\"success\",\"data\":{\"planet\":{\"id\":\"" + planetID + "\"},\"status\":{\"difficulty\":\"2\"},"
				+ "\"planet_top_score\":[{\"score\":5000}],\"questions\":" + questions + "}}";
			LocalServer server = new LocalServer(request => request.Path.EndsWith("game/play/" + planetID) ? reply : "{\"status\":\"success\"}");
			Scene.Fresh();
			GameSetting.ChangeDomainName(server.Url);
			return server;
		}

		/// <summary>Runs until the game posts its result to the planet's result path; gives the result's JSON.</summary>
		public static string PostedResult(LocalServer server, string planetID, float maxSeconds)
		{
			LocalServer.Request post = null;
			EngineLoop.RunUntil(() => (post = server.Requests.Find(r => r.Path.EndsWith("game/play/" + planetID + "/result"))) != null, maxSeconds);
			Xunit.Assert.NotNull(post);
			string field = post.Body.Split('&')[0];
			return System.Uri.UnescapeDataString(field.Substring(field.IndexOf('=') + 1).Replace('+', ' '));
		}

		/// <summary>Runs until the result page is shown and has counted up to the game's result.</summary>
		public static void ResultPageShows(string score, string accuracy)
		{
			ResultPageScript_Normal page = GameScene.RunUntilResultPage();
			Xunit.Assert.NotNull(page);
			EngineLoop.RunUntil(() => page.lblScore.text == score && page.lblAccuracy.text == accuracy, 10f);
			Xunit.Assert.Equal(score, page.lblScore.text);
			Xunit.Assert.Equal(accuracy, page.lblAccuracy.text);
		}

		/// <summary>Gives an array field of the scene's objects as many objects as the scene holds.</summary>
		public static void Size(Component game, int count, params string[] fields)
		{
			foreach (string field in fields)
				Scene.Set(game, field, System.Array.CreateInstance(Scene.Get<System.Array>(game, field).GetType().GetElementType(), count));
			SceneBuilder.Furnish(game);
		}

		/// <summary>Objects the scene holds hidden until the game shows them (tutorial steps, feedback panels).</summary>
		public static void Hidden(System.Collections.Generic.IEnumerable<GameObject> objects)
		{
			foreach (GameObject hidden in objects)
				hidden.SetActive(false);
		}

		/// <summary>The feedback cards, hidden as the scene holds them until an answer is judged.</summary>
		public static PanelFeedbackScript HiddenCards(PanelFeedbackScript feedback)
		{
			feedback.correctCard.SetActive(false);
			feedback.wrongCard.SetActive(false);
			return feedback;
		}

		public static string Text(GameObject labelObject)
		{
			return labelObject.GetComponent<UILabel>().text;
		}

		/// <summary>A label's text as the scene holds it before the game writes it.</summary>
		public static void Text(GameObject labelObject, string text)
		{
			labelObject.GetComponent<UILabel>().text = text;
		}
	}
}
