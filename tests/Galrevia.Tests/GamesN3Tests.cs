using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	/// <summary>
	/// Group N3: games on the frame played in normal mode through their own input handlers, on a served reply of their
	/// own dummy questions, one right answer and one wrong, then to the end and the result page.
	/// </summary>
	[Collection("engine")]
	public class GamesN3Tests
	{
		public GamesN3Tests()
		{
			Scene.Fresh();
		}

		[Fact]
		public void P14_FractionBatteryOfTheSumChosen()
		{
			using (GamesN3.Serve(out P14_GameManager_142 game))
			{
				GamesN1.Answer(game, true, () => { string[] answer = GamesN3.Answer(game).Split('/'); game.SetAndCheckAnswer(int.Parse(answer[0]) * 2, int.Parse(answer[1]) * 2); });
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => game.SetAndCheckAnswer(0, 0));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => game.SetAndCheckAnswer(0, 0));
			}
		}

		[Fact]
		public void P44_289_ShapeOfTheClueTurnedToTheMiddle()
		{
			using (GamesN3.Serve(out P44_GameManager_289 game))
			{
				GamesN1.Answer(game, true, () => { TurnTo(game, 0); game.OnClickSubmitButton(); });
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => { TurnTo(game, 1); game.OnClickSubmitButton(); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { TurnTo(game, 1); game.OnClickSubmitButton(); });
			}
		}

		[Fact]
		public void P09_PlankOfThePatternsStepDropped()
		{
			using (GamesN3.Serve(out P09_GamaManager_249 game))
			{
				GameObject Option(bool right) => System.Array.Find(game.optionObjectArray, o => (o.GetComponent<P09_OptionScript>().optionValue == GamesN3.Answer(game)) == right);
				GamesN1.Answer(game, true, () => game.OnClickSubmitButton(Option(true)));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => game.OnClickSubmitButton(Option(false)));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { EngineLoop.Run(1f); game.OnClickSubmitButton(Option(false)); });
			}
		}

		/// <summary>Turns the option carousel with its arrows until the game's option of that index (0 the answer) is in front.</summary>
		static void TurnTo(P44_GameManager_289 game, int option)
		{
			string[] positions = { "left", "middle", "right" };
			string target = positions[game.optionObjectArray[option].GetComponent<P44_OptionScript_289>().optionPositionID];
			EngineLoop.Run(1.5f);
			for (int i = 0; i < 3 && Scene.Get<string>(game, "optionParentPositionID") != target; i++)
			{
				if (target == "left" || Scene.Get<string>(game, "optionParentPositionID") == "right")
					game.OnClickLeftButton();
				else
					game.OnClickRightButton();
				EngineLoop.Run(1.5f);
			}
		}
	}
}
