using System.Collections.Generic;
using System.Linq;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	/// <summary>More games of group M1, each on its own manager, opened in its scene as the player does.</summary>
	[Collection("engine")]
	public class GamesM1bTests
	{
		[Fact]
		public void VerticalRaceScoresTheOptionsPickedAndRanksThePlayerWhenTheTimeIsUp()
		{
			string reply = LocalData.PM01.Replace("\"opponent\":[]", "\"opponent\":[{\"play_id\":\"1\",\"level\":\"1\",\"score\":\"0\",\"ghost_data\":[]}]");
			using (LocalServer server = new LocalServer(request => request.Method == "GET" ? reply : "{\"status\":\"success\"}"))
			{
				Scene.Fresh();
				GameSetting.ChangeDomainName(server.Url);
				GameManagerP00_Vertical game = M1Games.Open<GameManagerP00_Vertical>(false);
				game.GETQuestionUrl = "game/play/";
				game.gameType = "PM01";
				game.POSTAnswerUrl = "game/play/PM01/result";
				game.gameTimeCountDown = 20;
				game.totalCapacity = 100;
				game.panelSelection.GetComponent<P00PanelSelection>().ClickToSelectNumberOfPlayers(1);
				Assert.True(EngineLoop.RunUntil(() => game.currentGameState == GameManagerP00_Vertical.gameState.start, 15f));
				Assert.Equal("3 + 4", M1Games.Text(game.lblQuestion));
				game.pressedButtonC();
				Assert.True(game.imgCorrect.activeSelf);
				EngineLoop.Run(1f);
				Assert.Equal("1000", M1Games.Text(game.lblScoreFriendly));
				Assert.Equal("8 - 5", M1Games.Text(game.lblQuestion));
				game.pressedButtonA();
				Assert.True(game.imgWrong.activeSelf);
				EngineLoop.Run(1f);
				Assert.Equal("750", M1Games.Text(game.lblScoreFriendly));
				Assert.True(EngineLoop.RunUntil(() => server.Requests.Exists(request => request.Method == "POST"), 60f));
				Assert.True(game.lblWin.activeSelf);
				Assert.Equal("RED TEAM", M1Games.Text(game.lblWinnerRedBlue));
				Assert.Equal("You", game.rankArr[0].GetComponent<MultiPlayerRankBar>().nameLabel.text);
				Assert.Contains("\"score\":\"750\"", System.Net.WebUtility.UrlDecode(server.Requests.Find(request => request.Method == "POST").Body));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void StandardAlgorithmFillsTheBlanksWithTheDigitsTappedAsTheyPass()
		{
			const string sum = "x1234+1234=2468";
			string question = "{\"id\":\"8\",\"question\":\"" + sum + "\",\"difficulty\":\"1\"}";
			using (LocalServer server = M1Games.Serve("0", "[" + string.Join(",", Enumerable.Repeat(question, 5)) + "]"))
			{
				GameManager_StandardAlgorithm game = M1Games.Open<GameManager_StandardAlgorithm>(false);
				M1Games.Loaded(game.panel_Loading);
				Assert.True(game.panel_TutorialConfirm.activeSelf);
				game.Panel_ToGame();
				// Each blank gets the digit the sum had there (once a wrong one): the passing digit is tapped, rises
				// and meets the blank above it.
				void Fill(bool right)
				{
					foreach (Vector2 blank in game.grid_NodeBlank)
					{
						GameObject cell = game.grid_NodeArray[(int)blank.x, (int)blank.y];
						string digit = sum[(int)blank.y * 5 + (int)blank.x].ToString();
						if (!right)
							digit = digit == "1" ? "2" : "1";
						Transform passing = null;
						Assert.True(EngineLoop.RunUntil(() => (passing = game.node_AnswerSpawner.transform.Cast<Transform>()
							.FirstOrDefault(answer => M1Games.Text(answer.GetChild(0).gameObject) == digit)) != null && passing.GetComponent<TweenPosition>().enabled, 15f));
						passing.GetComponent<NodeManager>().Node_MoveUp();
						passing.localPosition = new Vector3(passing.localPosition.x, cell.transform.localPosition.y + 1f, 0f);
						passing.SendMessage("OnTriggerEnter2D", cell.GetComponent<BoxCollider2D>());
						Assert.Equal(digit, M1Games.Text(cell.transform.GetChild(0).gameObject));
					}
					game.Game_QuestionSubmit();
				}
				Fill(true);
				Assert.True(EngineLoop.RunUntil(() => game.object_CardCorrect.activeSelf, 1f));
				Assert.True(EngineLoop.RunUntil(() => M1Games.Text(game.label_UserScore) == "1000", 3f));
				EngineLoop.Run(1f);
				Fill(false);
				Assert.True(EngineLoop.RunUntil(() => game.object_CardWrong.activeSelf, 1f));
				for (int i = 0; i < 3; i++)
				{
					EngineLoop.Run(3f);
					game.Game_QuestionSubmit();
				}
				string result = M1Games.PostedResult(server, "0", 10f);
				Assert.Contains(";1234+1234=2468\",\"correct\":\"1\"},{\"question_id\":\"8\"", result);
				Assert.Contains("\"correct\":\"0\"", result);
				Assert.Equal("1000", M1Games.Text(game.label_UserScore));
				M1Games.ResultPageShows("19000", "20%");
			}
		}

		[Fact]
		public void MultiSelectorLoadsTheCartWithTheOresSelectedForEachStep()
		{
			string question = "{\"id\":\"4\",\"question\":\"2x3=?,3x2=?\",\"answer\":\"6\",\"difficulty\":\"1\"}";
			using (LocalServer server = M1Games.Serve("0", "[" + string.Join(",", Enumerable.Repeat(question, 5)) + "]"))
			{
				MultiSelector_GameManager game = M1Games.Open<MultiSelector_GameManager>(false);
				M1Games.Loaded(game.panel_Loading);
				Assert.True(game.panel_TutorialConfirm.activeSelf);
				game.Panel_ToGame();
				Selector_P234_AL selector = game.selector.GetComponent<Selector_P234_AL>();
				UILabel cart = game.train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>();
				// The selector dragged over so many ores of the grid (it meets each one's trigger), then let go.
				void Select(int ores)
				{
					Assert.True(EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "bool_Submitting"), 20f));
					game.selector_Start();
					foreach (Transform ore in game.ore_Parent.transform.Cast<Transform>().Where(ore => ore.gameObject.activeSelf).Take(ores))
						selector.SendMessage("OnTriggerEnter2D", ore.GetComponent<BoxCollider2D>());
					game.selector_End();
					EngineLoop.Run(0.1f);
				}
				UILabel shown = game.question_Object.transform.GetChild(1).GetComponent<UILabel>();
				Select(6);
				Assert.True(EngineLoop.RunUntil(() => cart.text == "6", 5f));
				Select(6);
				Assert.Equal("2x3=6, 3x2=?", shown.text);
				Assert.True(EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "bool_Submitting"), 10f));
				game.Game_QuestionSubmit();
				Assert.True(EngineLoop.RunUntil(() => game.object_CardCorrect.activeSelf, 10f));
				Assert.True(EngineLoop.RunUntil(() => M1Games.Text(game.label_UserScore) == "1000", 5f));
				for (int round = 1; round < 5; round++)
				{
					Select(6);
					Select(round == 1 ? 5 : 6);
					Assert.True(EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "bool_Submitting"), 10f));
					game.Game_QuestionSubmit();
					if (round == 1)
						Assert.True(EngineLoop.RunUntil(() => game.object_CardWrong.activeSelf, 10f));
				}
				string result = M1Games.PostedResult(server, "0", 20f);
				Assert.Contains("\"correct\":\"0\"", result);
				Assert.Equal("4000", M1Games.Text(game.label_UserScore));
				M1Games.ResultPageShows("25000", "80%");
			}
		}

		[Fact]
		public void SeperatorSharesThePassengersOutAmongTheCarriages()
		{
			string question = "{\"id\":\"6\",\"question_param_1\":\"4\",\"question_param_2\":\"2\",\"answer\":\"2\",\"difficulty\":\"1\"}";
			using (LocalServer server = M1Games.Serve("0", "[" + string.Join(",", Enumerable.Repeat(question, 5)) + "]"))
			{
				GameManager_Seperator game = M1Games.Open<GameManager_Seperator>(false);
				M1Games.Loaded(game.panel_Loading);
				Assert.True(game.panel_TutorialConfirm.activeSelf);
				game.Panel_ToGame();
				// The carriage tapped, the selector dragged over so many waiting passengers (it meets each one's
				// trigger) and let go; they walk into the carriage (they meet its trigger).
				void Board(Transform train, int riders)
				{
					Assert.True(EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "bool_Submitting") && !game.isPassengerMoving, 20f));
					Seperator_Carriage carriage = train.GetChild(0).GetComponent<Seperator_Carriage>();
					carriage.ResetTargetCarriage();
					game.selector_Start();
					List<Transform> boarding = game.passenger_Parent.transform.Cast<Transform>().Where(rider => rider.gameObject.activeSelf).Take(riders).ToList();
					foreach (Transform rider in boarding)
						game.selector.SendMessage("OnTriggerEnter2D", rider.GetComponent<BoxCollider2D>());
					game.selector_End();
					EngineLoop.Run(1.5f);
					foreach (Transform rider in boarding)
						carriage.SendMessage("OnTriggerEnter2D", rider.GetComponent<BoxCollider2D>());
					Assert.True(EngineLoop.RunUntil(() => !game.isPassengerMoving, 10f));
				}
				Board(game.train1.transform, 2);
				Board(game.train2.transform, 2);
				Assert.Equal("2", M1Games.Text(game.train2.transform.GetChild(0).GetChild(1).gameObject));
				game.Game_QuestionSubmit();
				Assert.True(EngineLoop.RunUntil(() => game.object_CardCorrect.activeSelf, 1f));
				Assert.True(EngineLoop.RunUntil(() => M1Games.Text(game.label_UserScore) == "1000", 5f));
				for (int round = 1; round < 5; round++)
				{
					Board(game.train1.transform, round == 1 ? 4 : 2);
					if (round > 1)
						Board(game.train2.transform, 2);
					game.Game_QuestionSubmit();
					if (round == 1)
						Assert.True(EngineLoop.RunUntil(() => game.object_CardWrong.activeSelf, 1f));
				}
				string result = M1Games.PostedResult(server, "0", 20f);
				Assert.Contains("\"correct\":\"0\"", result);
				Assert.Equal("4000", M1Games.Text(game.label_UserScore));
				M1Games.ResultPageShows("25000", "80%");
			}
		}
	}
}
