using System.Linq;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	/// <summary>Group L2: the hexagon games, the shape scanners and the New Year puzzle, each on its own manager, opened
	/// in its scene and played to its result.</summary>
	[Collection("engine")]
	public class GamesL2bTests
	{
		/// <summary>Its questions multiply with an X: "1X2=2".</summary>
		[Fact]
		public void HexcavationXJudgesTheEquationDrawnAcrossItsPiecesAndEndsAfterItsQuestions()
		{
			GamesM2.PlayHexagons<P08_Hexagon2GameScript>(172, GamesM2.HexcavationQuestions.Replace("\"+\"", "\"X\"").Replace("\"3\"", "\"2\""), "1X2=2", "X1=22");
		}

		[Fact]
		public void NumberHiveJudgesTheEquationDrawnAcrossItsHiveAndEndsAfterItsQuestions()
		{
			GamesM2.PlayHexagons<P08_NumberHive_GameScript>(133, GamesM2.HexcavationQuestions, "1+2=3", "+1=23");
		}

		[Fact]
		public void DiamondScannerJudgesTheSidesDialledForTheUnknownFraction()
		{
			GamesL2b.ScanShapes<P13_ShapeGenerator>(128);
		}

		[Fact]
		public void DiamondScannerPlusJudgesTheDialledAnswerAgainstItsQuestions()
		{
			GamesL2b.ScanShapes<P13_ShapeGenerator_Plus>(137);
		}

		[Fact]
		public void DiamondScannerPlusPlusJudgesTheDialledAnswerAgainstItsQuestions()
		{
			GamesL2b.ScanShapes<P13_ShapeGenerator_PlusPlus>(143);
		}

		/// <summary>
		/// Each box holds its row's number plus its column's; a box chosen closes the others of its row and column (one
		/// tapped then is refused); the four chosen, one a row and column, add up to the year, and the end panel shows.
		/// </summary>
		[Fact]
		public void NewYearPuzzleTakesOneBoxARowAndColumnAndItsFourAddUpToTheYear()
		{
			Scene.Fresh();
			CNY_Dog_Manager puzzle = GameScene.Open<CNY_Dog_Manager>();
			EngineLoop.Run(0.1f);
			int Number(int box) => int.Parse(puzzle.label[box].text);
			Assert.Equal(Number(0) + Number(5), Number(1) + Number(4));
			Assert.Equal(Number(10) + Number(15), Number(11) + Number(14));

			GameScene.AssertPressable(puzzle.box[1]);
			GameScene.Tap(puzzle.box[1]);
			GameScene.Tap(puzzle.box[2]);
			Assert.Same(puzzle.box[1], puzzle.chosen1);
			Assert.Null(puzzle.chosen2);
			foreach (int box in new[] { 4, 11, 14 })
				GameScene.Tap(puzzle.box[box], 0f, GameScene.OffCentre);
			Assert.Equal(new[] { puzzle.box[1], puzzle.box[4], puzzle.box[11], puzzle.box[14] }, new[] { puzzle.chosen1, puzzle.chosen2, puzzle.chosen3, puzzle.chosen4 });
			Assert.Equal(2018, new[] { 1, 4, 11, 14 }.Sum(Number));
			Assert.False(puzzle.End.activeSelf);
			Assert.True(EngineLoop.RunUntil(() => puzzle.End.activeSelf, 15f));
			// Its end panel's button, tapped where drawn, plays again: the scene is loaded anew.
			M1Games.TapButton(puzzle.End, nameof(CNY_Dog_Manager.restartscene));
			EngineLoop.RunFrames(2);
			Assert.True(puzzle == null);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void NumberHiveJudgesAnEquationOfItsMultiplicationTileRight()
		{
			// Its questions multiply: "1x2=2".
			GamesM2.PlayHexagons<P08_NumberHive_GameScript>(133, GamesM2.HexcavationQuestions.Replace("\"+\"", "\"x\"").Replace("\"3\"", "\"2\""), "1x2=2", "x1=22");
		}

		/// <summary>The Diamond Scanner's time bonus waits while the tutorial prompt is up: a player who reads it for 100 s,
		/// then answers the first question right and the rest wrong, is posted the score of nearly the whole bonus.</summary>
		[Fact]
		public void DiamondScannerTimeBonusWaitsWhileTheTutorialPromptIsUp()
		{
			string question = "{\"id\":\"9\",\"answer\":\"2\",\"difficulty\":\"1\",\"c1\":\"0\",\"c1u\":\"3\",\"c1d\":\"?\",\"c1au\":\"3\",\"c1ad\":\"2\","
				+ "\"c2\":\"1\",\"c2u\":\"4\",\"c2d\":\"2\",\"c2au\":\"4\",\"c2ad\":\"2\",\"c3\":\"2\",\"c3u\":\"6\",\"c3d\":\"3\",\"c3au\":\"6\",\"c3ad\":\"3\","
				+ "\"c4\":\"3\",\"c4u\":\"8\",\"c4d\":\"4\",\"c4au\":\"8\",\"c4ad\":\"4\"}";
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(128, 1, string.Join(",", Enumerable.Repeat(question, 5)))))
			{
				P13_ShapeGenerator game = GamesM2.Open<P13_ShapeGenerator>(server);
				EngineLoop.Run(100f);
				M1Games.TapButton(game.panel_TutorialConfirm, "Panel_ToGame");
				EngineLoop.Run(0.5f);
				foreach (int digit in new[] { 2, 0, 0, 0, 0 })
				{
					GamesL2b.Dial(game.knobRotationScript, digit);
					GameScene.Tap(game.knobRotationScript.SubmitButton);
					EngineLoop.Run(3f);
				}
				EngineLoop.Run(1f);
				string result = GamesM2.PostedResult(server, 128);
				Assert.Contains("\"answer\":\"2\",\"correct\":\"1\"", result);
				// 1000 for the right answer and 50 a second of the 240 s bonus: the play took under 10 s of it.
				int score = int.Parse(System.Text.RegularExpressions.Regex.Match(result, "\"score\":\"(\\d+)\"").Groups[1].Value);
				Assert.True(score > 1000 + 230 * 50, "scored " + score);
			}
		}
	}
}
