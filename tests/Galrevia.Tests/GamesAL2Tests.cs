using Galrevia.Tests.Support;
using Xunit;

namespace Galrevia.Tests
{
	/// <summary>
	/// Group AL2: each adaptive-learning game, offline on its planet's bundled questions, through its own input
	/// handler: one right answer, then wrong ones until the lives run out and the result page says the game is over.
	/// </summary>
	[Collection("engine")]
	public class GamesAL2Tests
	{
		[Fact]
		public void P249_FixesTheBridgeWithThePatternsRule()
		{
			P09_GameManager_249_AL game = AdaptiveLearningPlay.Start<P09_GameManager_249_AL>();
			Assert.Equal("+2", game.optionObjectArray[0].GetComponent<P09_OptionScript_249_AL>().optionValue);
			AdaptiveLearningPlay.AnswerRight(game, () => game.OnClickSubmitButton(game.optionObjectArray[0]));
			AdaptiveLearningPlay.PlayToGameOver(game, () => game.OnClickSubmitButton(game.optionObjectArray[1]), "Number patterns");
		}
	}
}
