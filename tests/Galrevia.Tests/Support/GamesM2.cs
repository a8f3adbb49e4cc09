using System;
using System.Linq;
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
			ResultPageScript_Normal page = GameScene.RunUntilResultPage<ResultPageScript_Normal>();
			EngineLoop.Run(2f);
			return EngineLoop.ExceptionCount == 0 ? page.lblAccuracy.text : null;
		}

		/// <summary>Three Hexcavation questions, each the equation 1+2=3.</summary>
		public static readonly string HexcavationQuestions = string.Join(",", Enumerable.Range(0, 3).Select(i => "{\"id\":" + i + ",\"param_1\":\"1\",\"param_2\":\"+\",\"param_3\":\"2\",\"param_4\":\"=\",\"param_5\":\"3\",\"param_6\":\"\",\"param_7\":\"\",\"hexagon_path\":\"a\",\"difficulty\":1}"));

		/// <summary>
		/// A hexagon game served three questions (the first of a reply is never played, so two are): asks for its planet's
		/// questions only; skips the tutorial by its prompt's button, tapped where drawn; draws an equation across the hexagons
		/// with the button held and the finger moved to each piece's place on the board in turn, pieces 1, 2, 3, 4, 7 (the
		/// right one: shown, judged right) then 2, 1, 4, 3, 7 (the wrong one), each piece under the pointer, of whichever
		/// game's kind, met and also handed to the game's register where it has one; the posted result and the result page
		/// (scored on three questions at the least) show one right of three.
		/// </summary>
		public static void PlayHexagons<T>(int planet, string questions, string right, string wrong, Func<T, Action<GameObject>> register = null) where T : Component
		{
			using (LocalServer server = Serve(Questions(planet, 1, questions)))
			{
				T game = Open<T>(server);
				Xunit.Assert.Equal(new[] { planet.ToString() }, server.Requests.Where(r => r.Method == "GET" && r.Path.Contains("/game/play/")).Select(r => r.Path.Substring(r.Path.LastIndexOf('/') + 1)));
				M1Games.TapButton(Scene.Get<GameObject>(game, "tutorialConfirmationPanel"), "OnClickNoTutorialButton");
				EngineLoop.Run(2f);
				DrawEquations(game, right, wrong, register?.Invoke(game));
				Xunit.Assert.Equal("1", M1Games.Text(Scene.Get<GameObject>(game, "questionCountLabelObject")));
				Xunit.Assert.Contains("\"answer\":\"" + wrong + "\",\"correct\":0", PostedResult(server, planet));
				Xunit.Assert.Equal("33%", ShownAccuracy());
			}
		}

		/// <summary>The right equation drawn across the hexagons (pieces 1, 2, 3, 4, 7: shown, judged right), then the wrong one
		/// (2, 1, 4, 3, 7), each with the screen held and let go once drawn.</summary>
		public static void DrawEquations(Component game, string right, string wrong, Action<GameObject> register = null)
		{
			GameObject[] pieces = Scene.Get<GameObject[]>(game, "hexagonPiecesArray");
			foreach (int[] path in new[] { new[] { 1, 2, 3, 4, 7 }, new[] { 2, 1, 4, 3, 7 } })
			{
				GameScene.HoldAcross(game, "undraggableObject", path.Select(id => pieces[id - 1].transform.position), pieces, register);
				EngineLoop.Step();
				Xunit.Assert.Equal(path[0] == 1 ? right : wrong, M1Games.Text(Scene.Get<GameObject>(game, "userEquationLabelObject")));
				Input.SetMouseButton(0, false);
				Xunit.Assert.Equal(path[0] == 1, EngineLoop.RunUntil(() => Scene.Get<GameObject>(game, "PFeedbackObject").activeSelf, 2f));
				EngineLoop.Run(4f);
			}
		}

		/// <summary>
		/// Five Toy Factory questions: the first two options put in the two slots (the right way round the first time,
		/// swapped after) and submitted by the submit button tapped where drawn; shown runs once the question's feedback is up.
		/// The options are put by the manager's handler: their script reports a drop only to the new games' managers.
		/// </summary>
		public static void PutOptionsInSlots(Action<GameObject, GameObject> put, GameObject[] options, GameObject slot1, GameObject slot2, GameObject submit, Action<int> shown)
		{
			for (int question = 0; question < 5; question++)
			{
				put(options[question == 0 ? 0 : 1], slot1);
				put(options[question == 0 ? 1 : 0], slot2);
				M1Games.TapButton(submit, "OnClickSubmitButton");
				EngineLoop.Run(question == 0 ? 8f : 6f);
				shown(question);
				EngineLoop.Run(question == 0 ? 5f : 7f);
			}
		}

		/// <param name="flag">A preference a launch left at 1 (the holiday flag), or none.</param>
		public static T Open<T>(LocalServer server, string flag = null) where T : Component
		{
			Scene.Fresh();
			if (flag != null)
				PlayerPrefs.SetInt(flag, 1);
			GameSetting.ChangeDomainName(server.Url);
			T game = GameScene.Open<T>(questionsServed: true);
			EngineLoop.RunUntil(() => server.Requests.Count > 0, 5f);
			EngineLoop.Run(0.5f);
			return game;
		}
	}
}
