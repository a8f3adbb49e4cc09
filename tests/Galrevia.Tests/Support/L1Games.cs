using System;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests.Support
{
	/// <summary>What the tests of group L1's own managers share: the Franken labs' five rounds on their dials.</summary>
	public static class L1Games
	{
		/// <summary>Turns each dial (by its label's field) up with its arrow (Increase and its name) until it shows the
		/// digit of the number at its place.</summary>
		public static void Dial(Component game, string digits, params string[] dials)
		{
			for (int i = 0; i < dials.Length; i++)
				while (Scene.Get<UILabel>(game, dials[i]).text != digits[i].ToString())
					game.SendMessage("Increase" + dials[i]);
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
			game.DenyTutorial();
			dialRight();
			game.SubmitAnswer();
			Assert.True(EngineLoop.RunUntil(() => game.wincard.activeSelf, 5f));
			Assert.True(EngineLoop.RunUntil(() => game.userscore.text == "1000", 1f));
			for (int question = 2; question <= 5; question++)
			{
				Assert.True(EngineLoop.RunUntil(() => !game.submitRestrict, 10f));
				Assert.Equal(question, (int)game.level);
				game.SubmitAnswer();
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
	}
}
