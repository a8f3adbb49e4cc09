using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests.Support
{
	/// <summary>What the tests of group L1's own managers share: the Franken labs' five rounds on their dials, the jetpack runs'.</summary>
	public static class L1Games
	{
		/// <summary>Turns each dial (by its label's field) up with its arrow (Increase and its name), tapped where drawn, until
		/// it shows the digit of the number at its place.</summary>
		public static void Dial(Component game, string digits, params string[] dials)
		{
			for (int i = 0; i < dials.Length; i++)
				while (Scene.Get<UILabel>(game, dials[i]).text != digits[i].ToString())
					M1Games.TapButton(Scene.Get<UILabel>(game, dials[i]).gameObject, "Increase" + dials[i]);
		}

		/// <summary>
		/// A Franken lab's five served questions (one planet, one path for the three labs): the tutorial declined, the
		/// first dialled right and submitted (the mathling wakes: 1000), the rest submitted as the dials show the
		/// question (a zap each); gives the posted result once the result page shows the score at 20%.
		/// </summary>
		public static string FrankenRounds(LocalServer server, string planetID, dynamic game, Action dialRight, string score)
		{
			M1Games.Loaded(game.panel_Loading);
			Assert.True(game.ConfirmTutorial.activeSelf);
			M1Games.TapButton(game.ConfirmTutorial, "DenyTutorial");
			dialRight();
			Submit(game);
			Assert.True(EngineLoop.RunUntil(() => game.wincard.activeSelf, 5f));
			Assert.True(EngineLoop.RunUntil(() => game.userscore.text == "1000", 1f));
			for (int question = 2; question <= 5; question++)
			{
				Assert.True(EngineLoop.RunUntil(() => !game.submitRestrict, 10f));
				Assert.Equal(question, (int)game.level);
				Submit(game);
				if (question == 2)
					Assert.True(EngineLoop.RunUntil(() => game.wrongcard.activeSelf, 5f));
			}
			string result = M1Games.PostedResult(server, planetID, 10f);
			Assert.Equal("1000", game.userscore.text);
			Assert.Contains("\"score\":\"" + score + "\"", result);
			M1Games.ResultPageShows(score, "20%");
			Assert.Equal(0, EngineLoop.ExceptionCount);
			return result;
		}

		/// <summary>Taps submit where it is drawn, on the screen.</summary>
		static void Submit(dynamic game)
		{
			GameScene.AssertOnScreen(game.Submitbutton, GameScene.OffCentre);
			M1Games.TapButton(game.Submitbutton, "SubmitAnswer");
		}

		/// <summary>
		/// A jetpack run's five served questions (one path for the three runs): the tutorial declined, the fly button
		/// pressed once (it pushes the mathling up), each submitted where the mathling flies in unlifted, the lowest lane ("&lt;"): the first (123 &lt; 124) right, the rest (121 &gt; 112)
		/// wrong; gives the posted result once the result page shows the score at 20%.
		/// </summary>
		public static string JetpackRun<T>(string planetID, string score) where T : Component
		{
			string Question(string left, string answer, string right) => "{\"id\":\"" + left + "\",\"difficulty\":\"1\",\"questions\":{\"left_question_1\":\""
				+ left + "\",\"left_question_2\":\"\",\"left_question_3\":\"\",\"right_question_1\":\"" + right
				+ "\",\"right_question_2\":\"\",\"right_question_3\":\"\"},\"answers\":{\"answer\":\"" + answer + "\"}}";
			string questions = "[" + Question("123", "<", "124") + string.Concat(Enumerable.Repeat("," + Question("121", ">", "112"), 4)) + "]";
			using (LocalServer server = M1Games.Serve(planetID, questions))
			{
				T run = M1Games.Open<T>(false);
				dynamic game = run;
				M1Games.Loaded(game.panel_Loading);
				M1Games.TapButton(game.paneltutorialconfirm, "DenyTutorial");
				for (int question = 1; question <= 5; question++)
				{
					// The mathling has flown in and falls: the controls are on.
					Assert.True(EngineLoop.RunUntil(() => game.level == question && !Scene.Get<bool>(run, "enablegravity"), 10f));
					Assert.Equal(question == 1 ? "124" : "112", (string)game.questionR.text);
					if (question == 1)
					{
						// A press of the fly button where drawn pushes the mathling up (no physics moves it out of its lane).
						GameObject flyButton = Scene.Get<GameObject>(run, run is ComparisonManager ? "flybutto" : "flybutton");
						GameScene.Tap(flyButton, Time.fixedDeltaTime);
						Assert.Same(flyButton, UICamera.hoveredObject);
						Assert.True(((Rigidbody2D)game.character).velocity.y > 0f);
					}
					GameScene.Tap(((BoxCollider2D)game.submitcollider).gameObject);
					Assert.Equal("<", (string)game.SubmitString);
					Assert.True(EngineLoop.RunUntil(() => (question == 1 ? game.wincard : game.losecard).activeSelf, 5f));
					Assert.True(EngineLoop.RunUntil(() => game.userscore.text == "1000", 1f));
				}
				string result = M1Games.PostedResult(server, planetID, 10f);
				Assert.Contains("{\"question_id\":\"123\",\"answer\":\"<\",\"correct\":\"1\"},{\"question_id\":\"121\",\"answer\":\"<\",\"correct\":\"0\"}", result);
				Assert.Contains("\"score\":\"" + score + "\"", result);
				M1Games.ResultPageShows(score, "20%");
				Assert.Equal(0, EngineLoop.ExceptionCount);
				return result;
			}
		}
	}
}
