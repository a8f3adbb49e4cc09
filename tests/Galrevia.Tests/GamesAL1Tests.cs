using System.Linq;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	/// <summary>
	/// Group AL1: adaptive-learning games on the frame, each played offline on its planet's bundled questions:
	/// one right and one wrong answer through the game's own input, then wrong answers until the lives run out
	/// and the result page.
	/// </summary>
	[Collection("engine")]
	public class GamesAL1Tests
	{
		/// <summary>Releases a lever dragged to x: far enough right or left it submits round up or round down.</summary>
		static void Release(MonoBehaviour lever, float x)
		{
			lever.transform.localPosition = new Vector3(x, 0f, 0f);
			lever.SendMessage("OnPress", false);
		}

		static void AssertGameOver(AdaptiveLearningResultPageForEnterprise page, string skill)
		{
			Assert.NotNull(page);
			Assert.Equal("GAME OVER", Scene.Get<UILabel>(page, "resultPageTitleLabel").text);
			Assert.Equal(skill, Scene.Get<UILabel>(page, "lblSkillName").text);
		}

		[Fact]
		public void P205RoundsToTheRulerEndTheLeverIsPulledTo()
		{
			GameManager_P205_AL game = GamesAL1.Open<GameManager_P205_AL>(g => g.correctAnsDisplay.UI.AddComponent<TweenPosition>());
			Assert.Equal("47 40 50", game.question.text + " " + game.rulerL.text + " " + game.rulerR.text);
			Assert.True(GamesAL1.Answer(() => Release(game.answerdrag, 250f)));
			Assert.Equal("132 130 140", game.question.text + " " + game.rulerL.text + " " + game.rulerR.text);
			Assert.False(GamesAL1.Answer(() => Release(game.answerdrag, 250f)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("Round to nearest Tens: 132 130 140", game.showcorrectround.text + ": " + game.showcorrectquestion.text + " " + game.showcorrectleft.text + " " + game.showcorrectright.text);
			AssertGameOver(GamesAL1.RunToEnd(() => Release(game.answerdrag, game.rulerR.text == GamesAL1.Question(game).answer ? -250f : 250f)), "Round numbers to the nearest ten, hundred and thousand");
		}

		[Fact]
		public void P222RoundsDecimalsToThePlaceOfTheLevel()
		{
			GameManager_P222_AL game = GamesAL1.Open<GameManager_P222_AL>(g => g.correctAnsDisplay.UI.AddComponent<TweenPosition>());
			// Level 1 rounds to tens.
			Assert.Equal("215.3201 210 220", game.question.text + " " + game.rulerL.text + " " + game.rulerR.text);
			Assert.True(GamesAL1.Answer(() => Release(game.answerdrag, 250f)));
			Assert.Equal("348.6512 340 350", game.question.text + " " + game.rulerL.text + " " + game.rulerR.text);
			Assert.False(GamesAL1.Answer(() => Release(game.answerdrag, -250f)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("348.6512 340 350", game.showcorrectquestion.text + " " + game.showcorrectleft.text + " " + game.showcorrectright.text);
			AssertGameOver(GamesAL1.RunToEnd(() => Release(game.answerdrag, float.Parse(game.rulerR.text) == float.Parse(GamesAL1.Question(game).answer) ? -250f : 250f)), "Round decimals to tens, hundreds, tenths, hundredths and thousandths");
		}

		/// <summary>Turns the dials to the digits of a number, as the player releases each on its digit, then pulls the lever.</summary>
		static void Dial(GameManager_P201_AL game, int number)
		{
			recomposerscroll_AL[] dials = { game.scrollhundred, game.scrolltens, game.scrollones };
			for (int i = 0; i < 3; i++)
			{
				int digit = number / (int)Mathf.Pow(10, 2 - i) % 10;
				dials[i].transform.localPosition = new Vector3(0f, digit <= 5 ? -100f * digit : 100f * (10 - digit), 0f);
				dials[i].SendMessage("OnPress", false);
			}
			EngineLoop.Step();
			game.SubmitAnswer();
		}

		[Fact]
		public void P201AddsTheMachinesOnTheDials()
		{
			// Three dials of their own (the builder points fields of one class at one object).
			GameManager_P201_AL game = GamesAL1.Open<GameManager_P201_AL>(g =>
			{
				g.scrolltens = GamesAL1.Add<recomposerscroll_AL>(g, "scrolltens");
				g.scrollones = GamesAL1.Add<recomposerscroll_AL>(g, "scrollones");
				g.scrolltens.manager = g.scrollones.manager = g;
			});
			Assert.Equal("11 + 22", game.machinebody1.text + " + " + game.machinebody2.text);
			Assert.True(GamesAL1.Answer(() => Dial(game, 33)));
			Assert.Equal("21 + 42", game.machinebody1.text + " + " + game.machinebody2.text);
			Assert.False(GamesAL1.Answer(() => Dial(game, 64)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("64", GamesAL1.Answers[1].answer);
			AssertGameOver(GamesAL1.RunToEnd(() => Dial(game, 999)), "Add two-digit multiples with tens and ones");
		}

		/// <summary>Flies the UFO to a point of the ruler and presses submit.</summary>
		static void Fly(GameManager_P18_New_AL game, int point)
		{
			Scene.Get<P18_UFO_AL>(game, "ufo").transform.localPosition = new Vector3(point, 0f, 0f);
			game.CallToSubmitAnswer();
		}

		[Fact]
		public void P18MeasuresWhereTheUfoStopsOnTheRuler()
		{
			GameManager_P18_New_AL game = GamesAL1.Open<GameManager_P18_New_AL>(g =>
			{
				// The scene's rulers, creatures and trash, and a ruler one unit a point.
				foreach (string array in new[] { "rulerArray", "creatureArray", "trashArray" })
					Scene.Set(g, array, new[] { GamesAL1.Child(g, array) });
				g.showcorrectruler.Add(GamesAL1.Child(g, "showcorrectruler"));
				P18_UFO_AL ufo = Scene.Get<P18_UFO_AL>(g, "ufo");
				Scene.Set(ufo, "useLocalPosition", true);
				Scene.Get<Transform>(ufo, "endPoint").localPosition = new Vector3(10f, 0f, 0f);
			});
			Assert.Equal("3from0", Scene.Get<UILabel>(game, "questionLabel").text);
			Assert.True(GamesAL1.Answer(() => Fly(game, 3)));
			Assert.Equal("7from0", Scene.Get<UILabel>(game, "questionLabel").text);
			Assert.False(GamesAL1.Answer(() => Fly(game, 6)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("6", GamesAL1.Answers[1].answer);
			AssertGameOver(GamesAL1.RunToEnd(() => Fly(game, 10)), "Measure length on a ruler");
		}

		/// <summary>Drops the mean (0), median (1) or mode (2) tile into the sphinx's mouth.</summary>
		static void Drop(P325_Ui ui, int tile)
		{
			ui.SendMessage("OnSubmitAnswer", tile);
		}

		[Fact]
		public void P325NamesTheStatisticTheSphinxShows()
		{
			GameManager_P325_AL game = GamesAL1.Open<GameManager_P325_AL>(g =>
			{
				P325_Ui ui = Scene.Get<P325_Ui>(g, "gameUI");
				P325_Sphinx sphinx = Scene.Get<P325_Sphinx>(ui, "sphinx");
				Scene.Set(sphinx, "sphinxAnimator", sphinx.gameObject.AddComponent<Animator>());
				sphinx.vomit = sphinx.gameObject.AddComponent<ParticleSystem>();
				for (int i = 0; i < 6; i++)
				{
					P325_DataSlot slot = GamesAL1.Add<P325_DataSlot>(ui, "DataSlot" + i);
					slot.gameObject.AddComponent<TweenAlpha>();
					Scene.Set(slot, "label", slot.gameObject.AddComponent<UILabel>());
					Scene.Get<System.Collections.Generic.List<P325_DataSlot>>(ui, "dataSlots").Add(slot);
				}
			});
			P325_Ui gameUI = Scene.Get<P325_Ui>(game, "gameUI");
			// 2, 2, 4, 8, 9: mean 5, median 4, mode 2; the sphinx shows one of them.
			Assert.Contains(gameUI.questionLabel.text, new[] { "5", "4", "2" });
			Assert.True(GamesAL1.Answer(() => Drop(gameUI, int.Parse(GamesAL1.Question(game).answer))));
			// 1, 1, 3, 5, 10: mean 4, median 3, mode 1.
			string shown = gameUI.questionLabel.text;
			int right = int.Parse(GamesAL1.Question(game).answer);
			Assert.Equal(new[] { "4", "3", "1" }[right], shown);
			Assert.False(GamesAL1.Answer(() => Drop(gameUI, (right + 1) % 3)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("[ 1, 1, 3, 5, 10 ]", Scene.Get<UILabel>(game, "questionLabel").text);
			Assert.Equal(shown + " = " + new[] { "MEAN", "MEDIAN", "MODE" }[right], Scene.Get<UILabel>(game, "answerLabel").text);
			AssertGameOver(GamesAL1.RunToEnd(() => Drop(gameUI, (int.Parse(GamesAL1.Question(game).answer) + 1) % 3)), "Mean, median and mode of a data set");
		}

		/// <summary>Orders the dealt letter tiles in the grid as the player drags them, then presses submit.</summary>
		static void Arrange(P324_Ui ui, string answer)
		{
			UIGrid grid = Scene.Get<UIGrid>(ui, "grid");
			for (int i = 0; i < answer.Length; i++)
				for (int j = i; j < grid.transform.childCount; j++)
				{
					Transform tile = grid.transform.GetChild(j);
					if (tile.gameObject.activeSelf && tile.GetComponent<P324_TileDragDrop>().tileCharacter == answer[i].ToString())
					{
						tile.SetSiblingIndex(i);
						break;
					}
				}
			EventDelegate.Execute(Scene.Get<UIButton>(ui, "submitButton").onClick);
		}

		[Fact]
		public void P324OrdersTheDigitsIntoTheNumberAsked()
		{
			GameManager_P324_AL game = GamesAL1.Open<GameManager_P324_AL>(g =>
			{
				// The tile prefab with its letter; the UI deals its tiles from it again.
				P324_Ui ui = Scene.Get<P324_Ui>(g, "gameUI");
				Scene.Get<UIGrid>(ui, "grid").hideInactive = true;
				P324_TileDragDrop prefab = Scene.Get<P324_TileDragDrop>(ui, "tilePrefab");
				prefab.gameObject.AddComponent<TweenAlpha>();
				Scene.Set(prefab, "charLabel", prefab.gameObject.AddComponent<UILabel>());
				ui.SendMessage("Awake");
				// The correct-answer window's own row of tiles.
				for (int i = 0; i < 6; i++)
				{
					GameObject holder = GamesAL1.Child(g, "AnswerTile" + i);
					holder.SetActive(false);
					P324_TileDragDrop tile = holder.AddComponent<P324_TileDragDrop>();
					Scene.Set(tile, "charLabel", holder.AddComponent<UILabel>());
					holder.SetActive(true);
					Scene.Get<System.Collections.Generic.List<P324_TileDragDrop>>(g, "tileSlots").Add(tile);
				}
			});
			P324_Ui gameUI = Scene.Get<P324_Ui>(game, "gameUI");
			// The greatest number from 3 and 7, then the smallest from 8 and 5.
			Assert.True(GamesAL1.Answer(() => Arrange(gameUI, "73")));
			Assert.Equal("58", GamesAL1.Question(game).answer);
			Assert.False(GamesAL1.Answer(() => Arrange(gameUI, "85")));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("85", GamesAL1.Answers[1].answer);
			Assert.Equal("58", string.Concat(Scene.Get<System.Collections.Generic.List<P324_TileDragDrop>>(game, "tileSlots").Where(t => t.gameObject.activeSelf).Select(t => t.tileCharacter)));
			AssertGameOver(GamesAL1.RunToEnd(() => Arrange(gameUI, new string(((string)GamesAL1.Question(game).answer).ToCharArray().Reverse().ToArray()))), "Greatest and smallest numbers from given digits");
		}

		/// <summary>Taps the counters of the reactor's fractions (1/2 to 1/6) the given times, then presses submit.</summary>
		static void Charge(GameManager_P273_AL game, params int[] taps)
		{
			UILabel[] counters = { game.q1countlabel, game.q2countlabel, game.q3countlabel, game.q4countlabel, game.q5countlabel };
			for (int i = 0; i < taps.Length; i++)
				for (int tap = 0; tap < taps[i]; tap++)
					game.increasecount(counters[i], counters[i].GetComponent<TweenAlpha>());
			game.SubmitAnswer();
		}

		[Fact]
		public void P273ChargesTheReactorWithUnitFractions()
		{
			GameManager_P273_AL game = GamesAL1.Open<GameManager_P273_AL>(g =>
			{
				for (int i = 0; i < 4; i++)
				{
					GameObject glow = GamesAL1.Child(g, "ExplodeGlow" + i);
					glow.AddComponent<UI2DSprite>();
					g.explodeglow.Add(glow.AddComponent<TweenAlpha>());
				}
				foreach (UILabel counter in new[] { g.q1countlabel, g.q2countlabel, g.q3countlabel, g.q4countlabel, g.q5countlabel })
					counter.gameObject.AddComponent<TweenAlpha>();
			});
			// 2 x 1/3: two taps on the 1/3 counter.
			Assert.Equal("2 1 3", game.q0basiclabel.text + " " + game.q0toplabel.text + " " + game.q0botlabel.text);
			Assert.True(GamesAL1.Answer(() => Charge(game, 0, 2)));
			// 3 x 1/4 is not one half.
			Assert.Equal("3 1 4", game.q0basiclabel.text + " " + game.q0toplabel.text + " " + game.q0botlabel.text);
			Assert.False(GamesAL1.Answer(() => Charge(game, 1)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			// The correct answer shown: three taps on 1/4.
			Assert.Equal("0 0 3 0 0", string.Join(" ", game.cq1countlabel.text, game.cq2countlabel.text, game.cq3countlabel.text, game.cq4countlabel.text, game.cq5countlabel.text));
			AssertGameOver(GamesAL1.RunToEnd(() => Charge(game, 9)), "Multiply a unit fraction by a whole number");
		}

		/// <summary>Counts the product's denominator up with its + button from the 0 it starts at, then presses submit.</summary>
		static void Denominator(GameManager_P260_AL game, int denominator)
		{
			for (int i = 0; i < denominator; i++)
				game.increasedenom();
			game.SubmitAnswer();
		}

		[Fact]
		public void P260MultipliesFractionsOnTheMinefield()
		{
			GameManager_P260_AL game = GamesAL1.Open<GameManager_P260_AL>();
			// 1/2 x 1/2: the numerator 1 is given, the denominator is asked.
			Assert.Equal("1/2 x 1/2 = 1/0", game.q1toplabel.text + "/" + game.q1botlabel.text + " x " + game.q2toplabel.text + "/" + game.q2botlabel.text + " = " + game.answernumer.text + "/" + game.answerdenom.text);
			Assert.True(GamesAL1.Answer(() => Denominator(game, 4)));
			Assert.Equal("1/2 x 1/3", game.q1toplabel.text + "/" + game.q1botlabel.text + " x " + game.q2toplabel.text + "/" + game.q2botlabel.text);
			Assert.False(GamesAL1.Answer(() => Denominator(game, 5)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("1/5", GamesAL1.Answers[1].answer);
			AssertGameOver(GamesAL1.RunToEnd(() => Denominator(game, 1)), "Multiply fractions with an area model");
		}
	}
}
