using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	/// <summary>The games of group M1, each on its own manager, opened in its scene as the player does.</summary>
	[Collection("engine")]
	public class GamesM1Tests
	{
		[Fact]
		public void HexSumIsJudgedOnSubmit()
		{
			GameManagerP_Hex game = M1Games.Open<GameManagerP_Hex>();
			void Tap(string symbols)
			{
				foreach (char symbol in symbols)
				{
					HexScript hex = new GameObject("hex" + symbol + Random.value).AddComponent<HexScript>();
					hex.myName = symbol.ToString();
					hex.gameManager = game;
					hex.SendMessage("OnPress", true);
				}
			}
			Tap("2+3=5");
			Assert.Equal("2+3=5", M1Games.Text(game.lblSumStr));
			game.submit();
			EngineLoop.Run(0.1f);
			Assert.True(game.imgCorrect.activeSelf);
			Tap("4=2*3");
			game.submit();
			EngineLoop.Run(0.1f);
			Assert.True(game.imgWrong.activeSelf);
			Assert.False(game.imgCorrect.activeSelf);
			Assert.Equal("", M1Games.Text(game.lblSumStr));
		}

		[Fact]
		public void TrueOrFalseRaceScoresAndEndsWhenTheTimeIsUp()
		{
			GameManagerP00 game = M1Games.Open<GameManagerP00>();
			game.startGame();
			EngineLoop.Run(9.1f);
			Assert.Equal("1 + 2 = 2 + 1", M1Games.Text(game.lblQuestion));
			game.pressedTrue();
			Assert.Equal("1", M1Games.Text(game.lblScoreFriendly));
			Assert.True(game.imgCorrect.activeSelf);
			EngineLoop.Run(1f);
			Assert.Equal("3 + 4 = 4 - 3", M1Games.Text(game.lblQuestion));
			game.pressedTrue();
			Assert.Equal("0", M1Games.Text(game.lblScoreFriendly));
			Assert.True(game.imgWrong.activeSelf);
			EngineLoop.Run(30f);
			Assert.True(game.panelEndGame.activeSelf);
			Assert.True(game.lblLose.activeSelf);
			Assert.Equal("0", M1Games.Text(game.lblTimer));
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void EscapeRoomMenuSlidesToTheCreditsAndBack()
		{
			EscapeRoomScriptManager game = M1Games.Open<EscapeRoomScriptManager>();
			Assert.True(game.menuPanel.activeSelf);
			Assert.False(game.gamePanel.activeSelf);
			game.CreditButtonFunction();
			EngineLoop.Run(1.1f);
			Assert.True(game.creditPanel.activeSelf);
			Assert.False(game.menuPanel.activeSelf);
			Assert.Equal(Vector3.zero, game.creditPanel.transform.localPosition);
			game.BackMenuFromCreditFunction();
			Assert.True(game.menuPanel.activeSelf);
			Assert.False(game.creditPanel.activeSelf);
		}
	}
}
