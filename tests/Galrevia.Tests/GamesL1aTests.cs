using System.Linq;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	/// <summary>The games of group L1 on their own managers, opened in their scenes as the player does, served their questions.</summary>
	[Collection("engine")]
	public class GamesL1aTests
	{
		[Fact]
		public void DrillerDigsTheQuotientDigitByDigitAndBreaksOnThreeWrongDigits()
		{
			string question = "{\"id\":\"7\",\"question\":\"2101\",\"question_divisor\":\"2\",\"answer\":\"1050\",\"answer_remainder\":\"1\",\"difficulty\":\"2\"}";
			using (LocalServer server = M1Games.Serve("224", GamesN1.FiveOf(question)))
			{
				DrillerManager game = M1Games.Open<DrillerManager>(false);
				M1Games.Loaded(game.panel_Loading);
				game.Denytutorial();
				// A digit dialled down with the arrow (from 1, the remainder's from 0) and submitted.
				void Dial(int digit)
				{
					EngineLoop.RunFrames(1);
					Assert.True(EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "disableinput"), 10f));
					while (game.InputLabel.text != digit.ToString())
						game.DecreaseInput();
					game.Submit();
				}
				Assert.Equal("2", game.Drill1label.text);
				foreach (int digit in new[] { 1, 0, 5, 0, 1 })
					Dial(digit);
				Assert.Equal("1050", game.Answer1label.text + game.Answer2label.text + game.Answer3label.text + game.Answer4label.text);
				Assert.True(EngineLoop.RunUntil(() => game.wincard.activeSelf, 3f));
				Assert.Equal("1000", game.userscore.text);
				Assert.True(EngineLoop.RunUntil(() => game.level == 2, 5f));
				Dial(2);
				Assert.Equal(2, game.health);
				Assert.False(game.healthbar[2].activeSelf);
				Assert.True(game.healthbar[3].activeSelf);
				for (int wrong = 0; wrong < 11; wrong++)
					Dial(2);
				string result = M1Games.PostedResult(server, "224", 10f);
				Assert.Contains("{\"question_id\":\"7\",\"answer\":\"remainder1\",\"correct\":\"1\"},{\"question_id\":\"7\",\"answer\":\"thousands answered wrong 2\",\"correct\":\"0\"}", result);
				Assert.Equal("1000", game.userscore.text);
				Assert.Contains("\"score\":\"16901\"", result);
				M1Games.ResultPageShows("16901", "20%");
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
