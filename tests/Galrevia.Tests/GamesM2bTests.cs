using System.Linq;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	/// <summary>More games of group M2, each on its own manager, opened in its scene and played to its result page.</summary>
	[Collection("engine")]
	public class GamesM2bTests
	{
		[Fact]
		public void CakeDeluxeJudgesThePiecesDroppedOnTheShadowAndEndsAfterFiveCakes()
		{
			string questions = string.Join(",", Enumerable.Range(1, 5).Select(id => "{\"id\":" + id + ",\"question\":\"4\",\"difficulty\":1}"));
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(199, 1, questions)))
			{
				P26_ScriptManager_CakeDeluxe game = GamesM2.Open<P26_ScriptManager_CakeDeluxe>(server);
				Assert.True(game.tutorialConfirmationPanel.activeSelf);
				game.OnClickNoTutorialButton();
				EngineLoop.Run(0.5f);
				bool decorated = false;
				for (int cake = 0; cake < 5; cake++)
				{
					// Each piece of a two-piece cake dragged over the two cells its shadow covers and let go there.
					P26_CakeDecoShapeScript[] pieces = game.optionShapeArray.Take(game.totalShapeObject).Select(piece => piece.GetComponent<P26_CakeDecoShapeScript>()).ToArray();
					P26_CakeGridScript[][] cells = pieces.Select(piece => game.gridObjectArray.Select(cell => cell.GetComponent<P26_CakeGridScript>())
						.Where(cell => cell.answerShapeTypeList.Contains(piece.currentShapeType)).ToArray()).ToArray();
					bool decorate = !decorated && pieces.Length == 2 && cells.All(pair => pair.Length == 2);
					for (int i = 0; decorate && i < 2; i++)
					{
						pieces[i].OnPressOptionShape();
						foreach (P26_CakeGridScript cell in cells[i])
							pieces[i].SendMessage("OnTriggerEnter2D", cell.wholeGridCollider.GetComponent<BoxCollider2D>());
						EngineLoop.Step();
						pieces[i].OnReleaseOptionShape();
					}
					game.OnClickSubmitButton();
					EngineLoop.Run(1.5f);
					Assert.Equal(decorate, game.pFeedbackObject.activeSelf);
					Assert.Equal(!decorate, game.nFeedbackObject.activeSelf);
					EngineLoop.Run(3f);
					decorated |= decorate;
				}
				Assert.Equal("1000", game.userScoreLabelObject.GetComponent<UILabel>().text);
				Assert.Contains("\"question_id\":5", GamesM2.PostedResult(server, 199));
				Assert.Equal("20%", GamesM2.ShownAccuracy());
			}
		}
	}
}
