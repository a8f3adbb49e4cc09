using System.Linq;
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

		/// <summary>
		/// The column sums' passing digit (GameManager_StandardAlgorithm, GameManager_P193_AL): waits for the tile to come along
		/// the belt (its tween playing) under the cell's column, taps it where it is drawn, and lets it rise, the contacts made as
		/// its collider comes to overlap the cells'.
		/// </summary>
		public static void TapUnder(System.Func<Transform> tile, GameObject cell, GameObject[] cells)
		{
			float column = UICamera.mainCamera.WorldToScreenPoint(cell.transform.position).x;
			Transform passing = null;
			Xunit.Assert.True(EngineLoop.RunUntil(() => (passing = tile()) != null && passing.GetComponent<TweenPosition>().enabled
				&& Mathf.Abs(UICamera.mainCamera.WorldToScreenPoint(passing.position).x - column) < 10f, 30f));
			GameScene.Tap(passing.gameObject, off: GameScene.OffCentre);
			GameScene.Contacts contacts = new GameScene.Contacts(passing.GetComponents<Collider2D>(), cells);
			for (int frame = 0; frame < 30 && passing.GetComponent<TweenPosition>().enabled; frame++)
			{
				EngineLoop.RunFrames(1);
				contacts.Step();
			}
		}

		/// <summary>Runs until the game has its questions: its loading panel is gone.</summary>
		public static void Loaded(GameObject panelLoading)
		{
			Xunit.Assert.True(EngineLoop.RunUntil(() => !panelLoading.activeSelf, 10f));
		}

		/// <summary>A development build's dummy run, with no server reply: the game opened with its dummy questions on, at the
		/// difficulty last chosen, 1, its tutorial declined; then play, with no exception logged.</summary>
		public static void DummyRun<T>(System.Action<T> play) where T : Component
		{
			Scene.Fresh();
			Debug.SetDebugBuild(true);
			try
			{
				PlayerPrefs.SetString("playerSelectedDiff", "1");
				T game = GameScene.Open<T>();
				Scene.Set(game, "useDummyQuestion", true);
				Loaded(Scene.Get<GameObject>(game, "panelLoading"));
				TapButton(Scene.Get<GameObject>(game, "panelTutorial"), "TutorialNo");
				play(game);
				Xunit.Assert.Equal(0, EngineLoop.ExceptionCount);
			}
			finally
			{
				Debug.SetDebugBuild(false);
			}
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
			ResultPageScript_Normal page = GameScene.RunUntilResultPage<ResultPageScript_Normal>();
			Xunit.Assert.NotNull(page);
			EngineLoop.RunUntil(() => page.lblScore.text == score && page.lblAccuracy.text == accuracy, 10f);
			Xunit.Assert.Equal(score, page.lblScore.text);
			Xunit.Assert.Equal(accuracy, page.lblAccuracy.text);
		}

		/// <summary>Taps, where it is drawn and at a user's aim off its centre, the button in the holder (a prompt's panel, a
		/// window, the game) that the scene wires to the game's handler of that name; the tap must meet it.</summary>
		public static void TapButton(GameObject holder, string handler)
		{
			GameObject button = holder.GetComponentsInChildren<UIButton>().Single(each => each.onClick.Any(call => call.methodName == handler)).gameObject;
			GameScene.Tap(button, 0f, GameScene.OffCentre);
			Xunit.Assert.Same(button, UICamera.hoveredObject);
		}

		public static string Text(GameObject labelObject)
		{
			return labelObject.GetComponent<UILabel>().text;
		}

		/// <summary>
		/// A factory game, served five questions (parts 3|1|1, answer 2): skips the tutorial, catches the parts
		/// with the dragged bin (GamesN1.HoldBin) and pulls the lever on the turning answer 2, then on another; drags
		/// the bin aside the three last questions (two parts missed end each as wrong); the result page shows the score.
		/// </summary>
		public static void PlayFactory<T>(string planetID, string score) where T : Component
		{
			string questions = "[" + string.Join(",", System.Linq.Enumerable.Range(1, 5).Select(id => "{\"id\":" + id
				+ ",\"question\":\"What's the difference between Parts A & B?\",\"answer\":\"2\",\"question_param_1\":3,\"question_param_2\":1,\"question_param_3\":1}")) + "]";
			using (LocalServer server = Serve(planetID, questions))
			{
				T game = Open<T>(false);
				Loaded(Scene.Get<GameObject>(game, "panelLoading"));
				TapButton(game.gameObject, "DisableTutorial");
				UILabel answer = Scene.Get<UILabel>(game, "labelCurrentAnswer");
				UILabel playerScore = Scene.Get<UILabel>(game, "labelPlayerScore");
				P11_PanelFeedbackScript feedback = Scene.Get<P11_PanelFeedbackScript>(game, "panelFeedback");
				void CatchAndPick(bool right)
				{
					Xunit.Assert.True(EngineLoop.RunUntil(() => answer.text == "", 10f));
					Xunit.Assert.True(EngineLoop.RunUntil(() => GamesN1.HoldBin(game), 10f));
					Xunit.Assert.True(EngineLoop.RunUntil(() => answer.text != "", 30f));
					Xunit.Assert.Equal("5/5", Scene.Get<UILabel>(game, "labelPartsCaughtAndTotal").text);
					Xunit.Assert.True(EngineLoop.RunUntil(() => (answer.text == "2") == right && answer.text != "", 10f));
					TapButton(game.gameObject, "SubmitAnswer");
				}
				CatchAndPick(true);
				Xunit.Assert.True(EngineLoop.RunUntil(() => feedback.pFeedback02.activeSelf, 10f));
				Xunit.Assert.True(EngineLoop.RunUntil(() => playerScore.text == "1000", 5f));
				CatchAndPick(false);
				Xunit.Assert.True(EngineLoop.RunUntil(() => feedback.nFeedback.activeSelf, 10f));
				bool shownWrong = false;
				EngineLoop.RunUntil(() =>
				{
					GamesN1.HoldBin(game, true);
					shownWrong |= feedback.nFeedback.activeSelf;
					return server.Requests.Exists(request => request.Path.EndsWith(planetID + "/result"));
				}, 150f);
				Xunit.Assert.True(shownWrong);
				string result = PostedResult(server, planetID, 1f);
				Xunit.Assert.Contains("\"answer\":\"2\",\"correct\":\"1\"},{\"question_id\":\"2\"", result);
				Xunit.Assert.DoesNotContain("\"question_id\":\"3\"", result);
				Xunit.Assert.Equal("1000", playerScore.text);
				ResultPageShows(score, "20%");
			}
		}

		/// <summary>
		/// An alien feeder on planet 204, served five questions at difficulty 2 (even numbers): taps an even token
		/// crossing the lane (it flies to the bowl, the hunger bar fills, the round is right), then three odd ones (the
		/// sick bar fills, the round is wrong), then an even one in each of the three last rounds; the posted result
		/// and the result page show 4 of 5, the score under the 25000 of no time taken (the result page waits hidden,
		/// so the time bonus runs down while the rounds are played).
		/// </summary>
		public static void FeedTheAlien<T>() where T : Component
		{
			string question = "{\"id\":\"3\",\"question\":\"Feed even\",\"answer\":\"2\",\"difficulty\":\"2\"}";
			using (LocalServer server = Serve("204", GamesN1.FiveOf(question)))
			{
				T game = Open<T>(false);
				Loaded(Scene.Get<GameObject>(game, "panel_Loading"));
				TapButton(game.gameObject, "Panel_ToGame");
				Transform spawner = Scene.Get<GameObject>(game, "answerSpawner").transform;
				// Taps the first token crossing the lane whose number is even (or odd); gives its number.
				string Tap(bool even)
				{
					Transform token = null;
					Xunit.Assert.True(EngineLoop.RunUntil(() => (token = spawner.Cast<Transform>().FirstOrDefault(each => each.gameObject.activeSelf
						&& each.GetComponent<TweenPosition>().enabled && each.localPosition.x > 0f && int.Parse(Text(each.gameObject)) % 2 == 0 == even)) != null, 40f));
					GameScene.Tap(token.gameObject, 0f, GameScene.OffCentre);
					Xunit.Assert.Same(token.gameObject, UICamera.hoveredObject);
					return Text(token.gameObject);
				}
				Tap(true);
				Xunit.Assert.True(EngineLoop.RunUntil(() => Scene.Get<GameObject>(game, "object_CardCorrect").activeSelf, 5f));
				GameObject score = Scene.Get<GameObject>(game, "label_UserScore");
				Xunit.Assert.True(EngineLoop.RunUntil(() => Text(score) == "1000", 5f));
				string odd = null;
				for (int i = 0; i < 3; i++)
					odd = Tap(false);
				Xunit.Assert.True(EngineLoop.RunUntil(() => Scene.Get<GameObject>(game, "object_CardWrong").activeSelf, 5f));
				for (int round = 0; round < 3; round++)
				{
					Tap(true);
					Xunit.Assert.True(EngineLoop.RunUntil(() => Scene.Get<GameObject>(game, "object_CardCorrect").activeSelf, 5f));
				}
				string result = PostedResult(server, "204", 10f);
				Xunit.Assert.Contains("\"answer\":\"" + odd + "\",\"correct\":\"0\"", result);
				Xunit.Assert.Contains("\"score\":\"21526\"", result);
				Xunit.Assert.Equal("4000", Text(score));
				ResultPageShows("21526", "80%");
			}
		}
	}
}
