using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	/// <summary>
	/// Group L1's frame games written for the first commit's parts, each played as the player opens it: one right
	/// answer and one wrong judged by its rule, then to its result page or its posted result.
	/// </summary>
	[Collection("engine")]
	public class GamesL1bTests
	{
		public GamesL1bTests()
		{
			Scene.Fresh();
		}

		[Fact]
		public void P204_FeedsTheAlienEvenSumsOfItsDummySet()
		{
			// Its dummy set is the hardest level: sums, the even ones fed.
			GameManager_P204 game = GamesN1.Start<GameManager_P204>();
			Assert.Equal("Feed me even numbers!", game.q_Label.text);
			GamesN1.Answer(game, true, () => GamesAL1Tests.Feed(game, false));
			Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
			GamesN1.Answer(game, false, () => GamesAL1Tests.Feed(game, true));
			Assert.Equal("That is not an even number!", game.scientist.transform.GetChild(5).GetChild(0).GetComponent<UILabel>().text);
			Assert.Equal(1, GamesN1.CorrectCount(game));
			GamesN1.Finish(game, () => GamesAL1Tests.Feed(game, true));
		}

		[Fact]
		public void P286Proto_ZapplesAddedThenCountedInTheContainer()
		{
			GamesN2Tests.BakeZapplePie<GameManager_P286_Proto>();
		}

		[Fact]
		public void P298_AddsFractionsIntoTheBattery()
		{
			GameManager_P298 game = GamesAL1.Open<GameManager_P298>();
			// 3/4 + 2/4 = 1 1/4: 3/4 poured into 2/4 leaves 1/4 and a full battery; three steps up from 0 1/4; 2/3 + 2/3 is not 1/3.
			Assert.Equal("3/4 + 2/4", game.up1.text + "/" + game.bot1.text + " + " + game.up2.text + "/" + game.bot2.text);
			Assert.Equal("1 4", GamesAL1Tests.Pour(game));
			Assert.True(GamesAL1.Answer(() => GamesAL1Tests.ChargeBattery(game, 3)));
			Assert.False(GamesAL1.Answer(() => GamesAL1Tests.ChargeBattery(game, 0)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("0+1+3", GamesAL1.Answers[1].answer);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => GamesAL1Tests.ChargeBattery(game, 0)), "Add fractions and mixed numbers with like denominators");
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void Sushimetry503_LooseSushiOfTheAskedShapeServed()
		{
			GamesN2Tests.ServeAskedShape<P01_Sushimetry_K_503_ScriptManager>();
		}

		[Fact]
		public void ShapeSage_JudgesTheOrbsDroppedInTheSlotsOnItsPlanet()
		{
			GamesM2Tests.MixOrbs<P17_GameManager_ShapeSage>(116);
		}
	}
}
