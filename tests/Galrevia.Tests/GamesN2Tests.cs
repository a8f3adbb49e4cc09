using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	/// <summary>
	/// Group N2: games on the frame played in normal mode through their own input handlers, one right answer and one
	/// wrong, then to the end and the result page.
	/// </summary>
	[Collection("engine")]
	public class GamesN2Tests
	{
		public GamesN2Tests()
		{
			Scene.Fresh();
		}

		[Fact]
		public void P107_CardsLoadedOnThePlateMakeTheAmount()
		{
			LoadPlate<P02_GameManager_107>("107", game => game.OnClickOption, game => game.OnClickSubmitButton);
		}

		[Fact]
		public void P108_CardsLoadedOnThePlateMakeTheAmount()
		{
			LoadPlate<P02_GameManager_108>("108", game => game.OnClickOption, game => game.OnClickSubmitButton);
		}

		[Fact]
		public void P130_CardsLoadedOnThePlateMakeTheAmount()
		{
			LoadPlate<P02_GameManager_130>("130", game => game.OnClickOption, game => game.OnClickSubmitButton);
		}

		[Fact]
		public void P156_CardsLoadedOnThePlateMakeTheAmount()
		{
			LoadPlate<P02_GameManager_156>("156", game => game.OnClickOption, game => game.OnClickSubmitButton);
		}

		/// <summary>The plate games: the cards tapped (their value and picture) add up to the amount asked, 350.</summary>
		static void LoadPlate<T>(string planetID, System.Func<T, System.Action<int, int>> option, System.Func<T, System.Action> submit) where T : GameManager_ZapZapMath
		{
			using (GamesN2.ServeFiveTimes(planetID, "id", "1", "question", "350", "answer_option_1", "260", "answer_option_2", "90", "answer_option_3", "10",
				"answer_option_4", "", "answer_option_5", "", "answer_option_6", ""))
			{
				T game = GamesN1.Start<T>(true);
				GamesN1.Answer(game, true, () => { option(game)(90, 1); option(game)(260, 2); submit(game)(); });
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => { option(game)(10, 0); submit(game)(); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, submit(game));
			}
		}
	}
}
