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
	}
}
