using System.Collections.Generic;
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
			GameScene.DragTo(lever.gameObject, new Vector3(x, 0f, 0f));
		}

		[Fact]
		public void P205RoundsToTheRulerEndTheLeverIsPulledTo()
		{
			GameManager_P205_AL game = GamesAL1.Open<GameManager_P205_AL>();
			Assert.Equal("47 40 50", game.question.text + " " + game.rulerL.text + " " + game.rulerR.text);
			Assert.True(GamesAL1.Answer(() => Release(game.answerdrag, 250f)));
			Assert.Equal("132 130 140", game.question.text + " " + game.rulerL.text + " " + game.rulerR.text);
			Assert.False(GamesAL1.Answer(() => Release(game.answerdrag, 250f)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("Round to nearest Tens: 132 130 140", game.showcorrectround.text + ": " + game.showcorrectquestion.text + " " + game.showcorrectleft.text + " " + game.showcorrectright.text);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Release(game.answerdrag, game.rulerR.text == GamesAL1.Question(game).answer ? -250f : 250f)), "Round numbers to the nearest ten, hundred and thousand");
		}

		[Fact]
		public void P222RoundsDecimalsToThePlaceOfTheLevel()
		{
			GameManager_P222_AL game = GamesAL1.Open<GameManager_P222_AL>();
			// Level 1 rounds to tens.
			Assert.Equal("215.3201 210 220", game.question.text + " " + game.rulerL.text + " " + game.rulerR.text);
			Assert.True(GamesAL1.Answer(() => Release(game.answerdrag, 250f)));
			Assert.Equal("348.6512 340 350", game.question.text + " " + game.rulerL.text + " " + game.rulerR.text);
			Assert.False(GamesAL1.Answer(() => Release(game.answerdrag, -250f)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("348.6512 340 350", game.showcorrectquestion.text + " " + game.showcorrectleft.text + " " + game.showcorrectright.text);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Release(game.answerdrag, float.Parse(game.rulerR.text) == float.Parse(GamesAL1.Question(game).answer) ? -250f : 250f)), "Round decimals to tens, hundreds, tenths, hundredths and thousandths");
		}

		[Fact]
		public void P222SetsUpItsRulerInNormalMode()
		{
			// Normal mode on its dummy questions, the tutorial skipped: a player on difficulty 1 rounds the first to tens.
			Scene.Fresh();
			GameManager_P222_AL game = GameScene.Open<GameManager_P222_AL>();
			GameScene.SkipTutorial();
			EngineLoop.Run(1f);
			Assert.Equal("215.3201 210 220", game.question.text + " " + game.rulerL.text + " " + game.rulerR.text);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		/// <summary>Breaks the robots apart (a tap where they are drawn each, until the console is up), turns each dial shown to its
		/// digit of a number, pressed where drawn and dragged up by 100 a digit below its 0 (past 5 it comes round again, as the
		/// code wraps it), the finger on the screen, then taps the lever where it is drawn.</summary>
		static void Dial(GameManager_P201_AL game, int number)
		{
			for (int i = 0; i < 8 && !Scene.Get<bool>(game, "doneseperate"); i++)
			{
				GameScene.Tap(game.breakrobotcollider.gameObject);
				EngineLoop.Run(1.5f);
			}
			Assert.True(EngineLoop.RunUntil(() => game.submitcollider.enabled, 15f));
			recomposerscroll_AL[] dials = { game.scrollhundred, game.scrolltens, game.scrollones };
			for (int i = 0; i < 3; i++)
			{
				int digit = number / (int)Mathf.Pow(10, 2 - i) % 10;
				if (!dials[i].gameObject.activeInHierarchy)
					continue;
				GameScene.DragThrough(dials[i].gameObject, dials[i].gameObject, 0f, new Vector2(0f, 100f * ((10 - digit) % 10)));
				// A dial shown, turned, is still pressed in its window.
				GameScene.AssertPressable(dials[i].gameObject, dials[i].transform.parent.gameObject);
			}
			EngineLoop.Step();
			GameScene.AssertPressable(game.submitcollider.gameObject);
			GameScene.Tap(game.submitcollider.gameObject);
		}

		[Fact]
		public void P201AddsTheMachinesOnTheDials()
		{
			GameManager_P201_AL game = GamesAL1.Open<GameManager_P201_AL>();
			// No dial is drawn at the screen's middle: a press there meets none.
			Input.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f));
			EngineLoop.RunFrames(2);
			Assert.Null(UICamera.hoveredObject?.GetComponent<recomposerscroll_AL>());
			Assert.Equal("11 + 22", game.machinebody1.text + " + " + game.machinebody2.text);
			Assert.True(GamesAL1.Answer(() => Dial(game, 33)));
			Assert.Equal("21 + 42", game.machinebody1.text + " + " + game.machinebody2.text);
			Assert.True(GamesAL1.Answer(() => Dial(game, 63)));
			// Level 2 adds three machines, level 3 four, whose sum shows the hundreds dial beside the tens and ones.
			Assert.Equal("12 + 24 + 36", game.machinebody1.text + " + " + game.machinebody2.text + " + " + game.machinebody3.text);
			Assert.True(GamesAL1.Answer(() => Dial(game, 72)));
			Assert.True(GamesAL1.Answer(() => Dial(game, 77)));
			Assert.Equal("31 + 62 + 93 + 12", game.machinebody1.text + " + " + game.machinebody2.text + " + " + game.machinebody3.text + " + " + game.machinebody4.text);
			Assert.True(game.ScrollHundredHolder.activeInHierarchy);
			Assert.False(GamesAL1.Answer(() => Dial(game, 134)));
			Assert.Equal(4, GamesAL1.Manager.GetNumberOfLives());
			// Asked again and answered right, the fifth right answer fills the bar: the game ends, short of the three stars a pass takes.
			Dial(game, 198);
			AdaptiveLearningResultPageForEnterprise page = GameScene.RunUntilResultPage<AdaptiveLearningResultPageForEnterprise>(30f);
			Assert.Equal("134 198", GamesAL1.Answers[4].answer + " " + GamesAL1.Answers[5].answer);
			AdaptiveLearningPlay.AssertGameOver(page, "Add two-digit multiples with tens and ones");
			// The board under the result page takes no press: where its submit button and robot are drawn, a press meets neither.
			foreach (Collider2D part in new[] { game.submitcollider, game.breakrobotcollider })
			{
				GameScene.PointAt(part.gameObject);
				Assert.NotSame(part.gameObject, UICamera.hoveredObject);
			}
			// On its next page, its Retry is pressed where it is drawn, its Home tapped there goes back to the planet menu.
			GamesAL1.NextPage(page);
			GameScene.AssertPressable(Scene.Get<UIButton>(page, "playButton").gameObject);
			AppScreen.Tap(page.gameObject, nameof(AdaptiveLearningResultPageForEnterprise.ClickToMainMenu));
			Assert.True(EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == GameSetting.SCENE_OF_PLANET_SELECTION_MENU, 5f));
		}

		/// <summary>Flies the UFO where it stands to a point of the ruler (of the question's units); let go off it, it settles on
		/// the ruler at that point's mark (past an end, the end's); then taps submit where it is drawn.</summary>
		static void Fly(GameManager_P18_New_AL game, int point)
		{
			P18_UFO_AL ufo = Scene.Get<P18_UFO_AL>(game, "ufo");
			Transform start = Scene.Get<Transform>(ufo, "startPoint"), end = Scene.Get<Transform>(ufo, "endPoint");
			float share = point / float.Parse((string)GamesAL1.Question(game).option_until_total);
			GamesN1.FlyTo(ufo.gameObject, start, end, share);
			Vector3 mark = Vector3.Lerp(start.localPosition, end.localPosition, share);
			Assert.True(EngineLoop.RunUntil(() => Vector3.Distance(ufo.transform.localPosition, mark) < 0.5f, 1f), "the UFO rests at " + ufo.transform.localPosition);
			GameScene.Tap(Scene.Get<UIButton>(game, "submitButton").gameObject, 0f, GameScene.OffCentre);
		}

		[Fact]
		public void P18MeasuresWhereTheUfoStopsOnTheRuler()
		{
			GameManager_P18_New_AL game = GamesAL1.Open<GameManager_P18_New_AL>();
			Assert.Equal("3from0", Scene.Get<UILabel>(game, "questionLabel").text);
			Assert.True(GamesAL1.Answer(() => Fly(game, 3)));
			Assert.Equal("7from0", Scene.Get<UILabel>(game, "questionLabel").text);
			// Answered wrong, the correct-answer window slides in with its UFO drawn at 7, where the player's ruler's mark 7 is drawn.
			Assert.False(GamesAL1.Answer(() =>
			{
				Fly(game, 6);
				Assert.True(EngineLoop.RunUntil(() => game.correctAnsDisplay.panel.gameObject.activeInHierarchy, 10f));
				EngineLoop.Run(game.correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.1f);
				GameScene.AssertDrawn(game.showcorrectufo.gameObject);
				P18_UFO_AL ufo = Scene.Get<P18_UFO_AL>(game, "ufo");
				Vector3 mark = Vector3.Lerp(Scene.Get<Transform>(ufo, "startPoint").position, Scene.Get<Transform>(ufo, "endPoint").position, 0.7f);
				Assert.True(Vector3.Distance(UICamera.mainCamera.WorldToScreenPoint(mark), UICamera.mainCamera.WorldToScreenPoint(game.showcorrectufo.transform.position)) < 1f);
			}));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("6", GamesAL1.Answers[1].answer);
			AdaptiveLearningResultPageForEnterprise page = GamesAL1.RunToEnd(() => Fly(game, 11));
			AdaptiveLearningPlay.AssertGameOver(page, "Measure length on a ruler");
			Assert.Equal("10", GamesAL1.Answers.Last().answer);
			// The next page's Retry reloads the game's own scene, named by its class: that name opens the game again.
			GamesAL1.NextPage(page);
			GameScene.Reopened<GameManager_P18_New_AL>(() => AppScreen.Tap(Scene.Get<UIButton>(page, "playButton")));
			Assert.Equal(nameof(GameManager_P18_New_AL), UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.NotNull(AdaptiveLearningManager.Instance);
		}

		/// <summary>Once the tray has slid in, drags the mean (0), median (1) or mode (2) tile from where it is drawn into the
		/// sphinx's mouth (NGUI drops it in the container its ray then meets).</summary>
		static void Drop(P325_Ui ui, int tile)
		{
			Transform tray = Scene.Get<TweenPosition>(ui, "tray").transform;
			Assert.True(EngineLoop.RunUntil(() => tray.localPosition == tray.GetComponent<TweenPosition>().to, 5f));
			GameScene.DragThrough(Scene.Get<List<P325_DragDropAnswer>>(ui, "answerButtons")[tile].gameObject, Scene.Get<GameObject>(Scene.Get<P325_Sphinx>(ui, "sphinx"), "mouth"), 1f, GameScene.OffCentre);
		}

		[Fact]
		public void P325NamesTheStatisticTheSphinxShows()
		{
			GameManager_P325_AL game = GamesAL1.Open<GameManager_P325_AL>();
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
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Drop(gameUI, (int.Parse(GamesAL1.Question(game).answer) + 1) % 3)), "Mean, median and mode of a data set");
		}

		/// <summary>Once the stage's intro opens the input, orders the dealt letter tiles in the grid as the player drags them: each
		/// letter in turn dragged from where it is drawn onto the tile in its place, the grid making room; then taps submit.</summary>
		static void Arrange(P324_Ui ui, string answer)
		{
			UIButton submit = Scene.Get<UIButton>(ui, "submitButton");
			Assert.True(EngineLoop.RunUntil(() => submit.isEnabled, 10f));
			UIGrid grid = Scene.Get<UIGrid>(ui, "grid");
			// Each tile dealt is pressed where the grid shows it.
			foreach (Transform dealt in grid.GetChildList())
				GameScene.AssertPressable(dealt.gameObject);
			for (int i = 0; i < answer.Length; i++)
			{
				System.Collections.Generic.List<Transform> tiles = grid.GetChildList();
				Transform tile = tiles.Skip(i).First(t => t.GetComponent<P324_TileDragDrop>().tileCharacter == answer[i].ToString());
				if (tile != tiles[i])
					GameScene.DragThrough(tile.gameObject, tiles[i].gameObject, 1f, GameScene.OffCentre);
				EngineLoop.RunFrames(2);
			}
			Assert.Equal(answer, string.Concat(grid.GetChildList().Select(t => t.GetComponent<P324_TileDragDrop>().tileCharacter)));
			GameScene.AssertPressable(submit.gameObject);
			GameScene.Tap(submit.gameObject);
		}

		[Fact]
		public void P324OrdersTheDigitsIntoTheNumberAsked()
		{
			GameManager_P324_AL game = GamesAL1.Open<GameManager_P324_AL>();
			P324_Ui gameUI = Scene.Get<P324_Ui>(game, "gameUI");
			// The greatest number from 3 and 7, then the smallest from 8 and 5.
			Assert.Equal("Arrange the digits of 37 to make the greatest number.", Scene.Get<UILabel>(gameUI, "questionLabel").text);
			Assert.True(GamesAL1.Answer(() => Arrange(gameUI, "73")));
			Assert.Equal("58", GamesAL1.Question(game).answer);
			Assert.False(GamesAL1.Answer(() => Arrange(gameUI, "85")));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("85", GamesAL1.Answers[1].answer);
			Assert.Equal("Arrange the digits of 85 to make the smallest number that does not start with 0.", Scene.Get<UILabel>(game, "questionLabel").text);
			Assert.Equal("58", string.Concat(Scene.Get<System.Collections.Generic.List<P324_TileDragDrop>>(game, "tileSlots").Where(t => t.gameObject.activeSelf).Select(t => t.tileCharacter)));
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Arrange(gameUI, new string(((string)GamesAL1.Question(game).answer).ToCharArray().Reverse().ToArray()))), "Greatest and smallest numbers from given digits");
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		/// <summary>Taps the counters of the reactor's fractions (1/2 to 1/6) the given times (Count), then taps submit where it is
		/// drawn.</summary>
		static void Charge(GameManager_P273_AL game, params int[] taps)
		{
			Count(game, taps);
			GameScene.AssertPressable(game.submitcollider.gameObject);
			GameScene.Tap(game.submitcollider.gameObject);
		}

		static void Count(GameManager_P273_AL game, params int[] taps)
		{
			UILabel[] counters = { game.q1countlabel, game.q2countlabel, game.q3countlabel, game.q4countlabel, game.q5countlabel };
			for (int i = 0; i < taps.Length; i++)
				for (int tap = 0; tap < taps[i]; tap++)
					M1Games.TapButton(counters[i].gameObject, nameof(GameManager_P273_AL.increasecount));
		}

		[Fact]
		public void P273ChargesTheReactorWithUnitFractions()
		{
			GameManager_P273_AL game = GamesAL1.Open<GameManager_P273_AL>();
			// 2 x 1/3: two taps on the 1/3 counter.
			Assert.Equal("2 1 3", game.q0basiclabel.text + " " + game.q0toplabel.text + " " + game.q0botlabel.text);
			// Submit's and reset's texts stand above their middles until a press where drawn takes each down.
			Transform submitText = game.submitcollider.transform.Find("Text"), resetText = game.resetcollider.transform.Find("Text");
			Assert.Equal(new[] { 8f, 8f }, new[] { submitText.localPosition.y, resetText.localPosition.y });
			Assert.True(GamesAL1.Answer(() => Charge(game, 0, 2)));
			Assert.Equal(Vector3.zero, submitText.localPosition);
			// 3 x 1/4 is not one half (the counters first tapped otherwise and reset, tapped where drawn).
			Assert.Equal("3 1 4", game.q0basiclabel.text + " " + game.q0toplabel.text + " " + game.q0botlabel.text);
			Assert.False(GamesAL1.Answer(() =>
			{
				Count(game, 0, 0, 2);
				GameScene.AssertPressable(game.resetcollider.gameObject);
				GameScene.Tap(game.resetcollider.gameObject);
				Assert.Equal(Vector3.zero, resetText.localPosition);
				Assert.Equal("0 0 0 0 0", string.Join(" ", game.q1countlabel.text, game.q2countlabel.text, game.q3countlabel.text, game.q4countlabel.text, game.q5countlabel.text));
				Charge(game, 1);
			}));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			// The correct answer shown: three taps on 1/4.
			Assert.Equal("0 0 3 0 0", string.Join(" ", game.cq1countlabel.text, game.cq2countlabel.text, game.cq3countlabel.text, game.cq4countlabel.text, game.cq5countlabel.text));
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Charge(game, 9)), "Multiply a unit fraction by a whole number");
		}

		/// <summary>Counts the product's part the game asks for (the one whose buttons are live: the denominator, or the numerator)
		/// up with its + button from the 0 it starts at, one past the number, and back with its - button, then taps submit,
		/// each where it is drawn.</summary>
		static void Product(GameManager_P260_AL game, int number)
		{
			bool numerator = game.numerpluscollider.enabled;
			for (int i = 0; i <= number; i++)
				M1Games.TapButton(game.gameObject, numerator ? nameof(GameManager_P260_AL.increasenumer) : nameof(GameManager_P260_AL.increasedenom));
			M1Games.TapButton(game.gameObject, numerator ? nameof(GameManager_P260_AL.decreasenumer) : nameof(GameManager_P260_AL.decreasedenom));
			Assert.Equal(number.ToString(), (numerator ? game.answernumer : game.answerdenom).text);
			GameScene.AssertPressable(game.submitcollider.gameObject);
			GameScene.Tap(game.submitcollider.gameObject);
		}

		[Fact]
		public void P260MultipliesFractionsOnTheMinefield()
		{
			GameManager_P260_AL game = GamesAL1.Open<GameManager_P260_AL>();
			// 1/2 x 1/2: the numerator 1 is given, the denominator is asked.
			Assert.Equal("1/2 x 1/2 = 1/0", game.q1toplabel.text + "/" + game.q1botlabel.text + " x " + game.q2toplabel.text + "/" + game.q2botlabel.text + " = " + game.answernumer.text + "/" + game.answerdenom.text);
			Assert.True(GamesAL1.Answer(() => Product(game, 4)));
			Assert.Equal("1/2 x 1/3", game.q1toplabel.text + "/" + game.q1botlabel.text + " x " + game.q2toplabel.text + "/" + game.q2botlabel.text);
			Assert.True(GamesAL1.Answer(() => Product(game, 6)));
			// Two right raise the level: the denominator given, the numerator asked (answered one too many).
			string[] product = ((string)GamesAL1.Question(game).answer).Split('/');
			Assert.Equal("0/" + product[1], game.answernumer.text + "/" + game.answerdenom.text);
			Assert.False(GamesAL1.Answer(() => Product(game, int.Parse(product[0]) + 1)));
			Assert.Equal(3, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal((int.Parse(product[0]) + 1) + "/" + product[1], GamesAL1.Answers[2].answer);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Product(game, 1)), "Multiply fractions with an area model");
		}

		/// <summary>Steps the charged battery's fraction up with its arrow (from 0 1/denominator) one past and back with its arrow
		/// down, then taps submit where it is drawn.</summary>
		internal static void ChargeBattery(GameManager_P298_AL game, int taps)
		{
			// A step too many taken back with the arrow down.
			for (int i = 0; i <= taps; i++)
				M1Games.TapButton(game.finalnumer.gameObject, nameof(GameManager_P298_AL.lastincrease));
			M1Games.TapButton(game.finalnumer.gameObject, nameof(GameManager_P298_AL.lastdecrease));
			GameScene.AssertPressable(game.submitcollider.gameObject);
			GameScene.Tap(game.submitcollider.gameObject);
		}

		/// <summary>Holds the box (its script reads the held button) until the cards are dealt, drags the two fraction cards from
		/// where they are drawn into the machine, then taps the two batteries they charge where drawn, the first poured into the
		/// second; gives their charges after.</summary>
		internal static string Pour(GameManager_P298_AL game)
		{
			GameScene.Tap(Scene.Get<Component>(game, "holding").gameObject, 1f);
			Assert.True(EngineLoop.RunUntil(() => game.Card4.activeInHierarchy, 5f));
			foreach (GameObject card in new[] { game.Card2, game.Card4 })
			{
				GameScene.AssertPressable(card);
				GameScene.DragTo(card, new Vector3(0f, 300f, 0f));
			}
			EngineLoop.Run(1.5f);
			Component[] batteries = { Scene.Get<Component>(game, "batteryfraction1"), Scene.Get<Component>(game, "batteryfraction2") };
			foreach (Component battery in batteries)
			{
				GameScene.AssertPressable(battery.gameObject);
				GameScene.Tap(battery.gameObject);
			}
			EngineLoop.Run(5f);
			return string.Join(" ", batteries.Select(battery => Scene.Get<float>(battery, "selfnum")));
		}

		[Fact]
		public void P298AddsFractionsIntoTheBattery()
		{
			GameManager_P298_AL game = GamesAL1.Open<GameManager_P298_AL>();
			// 3/4 + 2/4 = 1 1/4: 3/4 poured into 2/4 leaves 1/4 and a full battery; three steps up from 0 1/4.
			Assert.Equal("3/4 + 2/4", game.up1.text + "/" + game.bot1.text + " + " + game.up2.text + "/" + game.bot2.text);
			Assert.Equal("1 4", Pour(game));
			Assert.True(GamesAL1.Answer(() => ChargeBattery(game, 3)));
			// 2/3 + 2/3 is not 1/3.
			Assert.Equal("2/3 + 2/3", game.up1.text + "/" + game.bot1.text + " + " + game.up2.text + "/" + game.bot2.text);
			Assert.False(GamesAL1.Answer(() => ChargeBattery(game, 0)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("0+1+3", GamesAL1.Answers[1].answer);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => ChargeBattery(game, 0)), "Add fractions and mixed numbers with like denominators");
		}

		[Fact]
		public void P256ShootsTheSignComparingTheProducts()
		{
			GameManager_P256_AL game = GamesAL1.Open<GameManager_P256_AL>();
			// The monster's eyes, tapped where drawn, close (their lids stretched), and open again two seconds later.
			GameObject[] lids = { game.EyeCloseL, game.EyeCloseLid, game.EyeCloseR };
			foreach (GameObject lid in lids)
			{
				GameScene.AssertPressable(lid);
				GameScene.Tap(lid);
			}
			EngineLoop.Run(0.5f);
			Assert.All(lids, lid => Assert.True(lid.transform.localScale.y > 2f));
			EngineLoop.Run(3f);
			Assert.All(lids, lid => Assert.Equal(1f, lid.transform.localScale.y, 3));
			// 1/3 x 2 < 4 x 2/3: the "<" target is hit.
			Assert.Equal("1/3x2", game.q1toplabel.text + "/" + game.q1botlabel.text + "x" + game.q1midlabel.text);
			Assert.True(GamesAL1.Answer(() => GamesN1.TapWith(game, "Answering", "<")));
			// 2/3 x 3 = 4 x 2/4, not ">".
			Assert.Equal("2/3x3 4x2/4", GamesAL1.Question(game).left_question_1 + " " + GamesAL1.Question(game).right_question_1);
			Assert.False(GamesAL1.Answer(() => GamesN1.TapWith(game, "Answering", ">")));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("=", game.ctarget.text);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => GamesN1.TapWith(game, "Answering", GamesAL1.Question(game).answer == ">" ? "<" : ">")), "Compare products of fractions and whole numbers");
		}

		[Fact]
		public void P256MakesItsDummyQuestionsInNormalMode()
		{
			Scene.Fresh();
			GameManager_P256_AL game = GameScene.Open<GameManager_P256_AL>();
			// With dummy data the game gets ready on its own questions and offers its tutorial.
			Assert.True(EngineLoop.RunUntil(() => GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.READY, 10f), "the dummy questions were not made");
			Assert.True(EngineLoop.RunUntil(() => UiManager_ZapZapMath.Instance.GetTutorialDialogBox().activeSelf, 10f), "the tutorial was not offered");
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		/// <summary>Waits until the alien with the sign floats to rest where the shot meets it (SceneBuilder.P265Aims), drawn on the
		/// screen's upper half, then taps the screen's lower half below it, as the player fires the mathling drawn there.</summary>
		static void Shoot(GameManager_P265_AL game, string sign)
		{
			GameScene.AssertDrawn(game.mathling.gameObject);
			int chosen = System.Array.IndexOf(new[] { "=", ">", "<" }, sign);
			GameObject alien = new[] { game.sign1, game.sign2, game.sign3 }[chosen];
			Assert.True(EngineLoop.RunUntil(() => Mathf.Abs(alien.transform.localPosition.x - Galrevia.Player.SceneBuilder.P265Aims[chosen]) < 1f, 10f), sign + " never floats where the shot meets it");
			Vector3 at = UICamera.mainCamera.WorldToScreenPoint(alien.transform.position);
			Assert.True(at.x > 0f && at.x < Screen.width && at.y > Screen.height / 2 && at.y < Screen.height, sign + " is drawn at " + at);
			Input.SetMousePosition(new Vector3(at.x, 100f, 0f));
			Input.SetMouseButton(0, true);
			EngineLoop.Step();
			Input.SetMouseButton(0, false);
		}

		[Fact]
		public void P265ShootsTheAlienComparingTheDecimals()
		{
			GameManager_P265_AL game = GamesAL1.Open<GameManager_P265_AL>();
			Assert.Equal("0.5 0.45", game.q1basic.text + " " + game.q2basic.text);
			Assert.True(GamesAL1.Answer(() => Shoot(game, ">")));
			Assert.Equal("0.3 0.30", game.q1basic.text + " " + game.q2basic.text);
			Assert.False(GamesAL1.Answer(() => Shoot(game, "<")));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("<", GamesAL1.Answers[1].answer);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Shoot(game, GamesAL1.Question(game).answer == ">" ? "<" : ">")), "Compare decimals, fractions and place values");
		}

		/// <summary>Once the planks are dealt (laid out by the answer-in), drops those showing these numbers onto the first and
		/// third gaps of the bridge.</summary>
		static void Bridge(GameManager_P203_AL game, string first, string third)
		{
			Assert.True(EngineLoop.RunUntil(() => game.submit, 10f));
			NewBridgeDrag_AL[] planks = { game.answerchoice1, game.answerchoice2, game.answerchoice3, game.answerchoice4 };
			NewBridgeDrag_AL firstPlank = planks.First(p => p.childlabel.text == first);
			NewBridgeDrag_AL thirdPlank = planks.First(p => p.childlabel.text == third && p != firstPlank);
			Drop(firstPlank, game.step1);
			Drop(thirdPlank, game.step3);
		}

		/// <summary>A dealt plank that is neither end of the pattern.</summary>
		static string Distractor(GameManager_P203_AL game)
		{
			dynamic question = GamesAL1.Question(game);
			return new[] { game.ans1label.text, game.ans2label.text, game.ans3label.text, game.ans4label.text }
				.First(n => n != question.question_option_1 && n != question.question_option_3);
		}

		/// <summary>Drags the plank from where it is drawn to the gap, let go at a user's aim there.</summary>
		static void Drop(NewBridgeDrag_AL plank, UI2DSprite gap)
		{
			GameScene.DragThrough(plank.gameObject, gap.gameObject, 1f, GameScene.OffCentre);
			Assert.Equal(gap.transform.position, plank.transform.position);
		}

		[Fact]
		public void P203CompletesTheCountingBridge()
		{
			GameManager_P203_AL game = GamesAL1.Open<GameManager_P203_AL>();
			// _, 25, _ counting on by tens from 15.
			Assert.Equal("25", game.step2num.text);
			Assert.True(GamesAL1.Answer(() => Bridge(game, "15", "35")));
			Assert.Equal("30", game.step2num.text);
			// 20 and another plank dealt instead of 40.
			string other = Distractor(game);
			Assert.False(GamesAL1.Answer(() => Bridge(game, "20", other)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("20 , 30 , " + other, GamesAL1.Answers[1].answer);
			Assert.Equal("? , 30 , ? = 20 30 40", game.showcorrectlabel.text + " = " + string.Join(" ", game.showcorrectplanklabel.Take(3).Select(l => l.text)));
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Bridge(game, GamesAL1.Question(game).question_option_1, Distractor(game))), "Count on by tens, hundreds and thousands");
		}

		/// <summary>Taps the answer node the arm holds out with this number (or any other), then taps submit where it is drawn.</summary>
		static void TapNode(GameManager_P245_AL game, string number, bool other = false)
		{
			EngineLoop.RunUntil(() => !game.bool_Submitting, 30f);
			Transform node = game.answer_Parent.transform.Cast<Transform>().First(n => (n.GetChild(1).GetComponent<UILabel>().text == number) != other);
			GameScene.AssertPressable(node.gameObject);
			GameScene.Tap(node.gameObject);
			EngineLoop.RunUntil(() => !game.bool_Submitting, 30f);
			GameScene.AssertPressable(game.buttonSubmit_Animator.gameObject);
			GameScene.Tap(game.buttonSubmit_Animator.gameObject);
		}

		[Fact]
		public void P245FindsTheMissingAddend()
		{
			GameManager_P245_AL game = GamesAL1.Open<GameManager_P245_AL>();
			Assert.Equal("?+4=11", game.node_Parent2.GetComponent<UILabel>().text);
			Assert.True(GamesAL1.Answer(() => TapNode(game, "7")));
			Assert.Equal("?+3=8", game.node_Parent2.GetComponent<UILabel>().text);
			Assert.False(GamesAL1.Answer(() => TapNode(game, "5", true)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("5", game.correctAnsDisplay.animStuff_Parent.GetChild(0).GetChild(0).GetComponent<UILabel>().text);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => TapNode(game, GamesAL1.Question(game).answer, true)), "Find the missing number in addition and subtraction");
		}

		/// <summary>Holds the answer tablet with this number (or any other) where drawn, its label growing, lets it go, then taps it
		/// and presses submit.</summary>
		static void TapTablet(GameManager_P223_AL game, string number, bool other = false)
		{
			EngineLoop.RunUntil(() => !game.bool_Submitting, 30f);
			Transform tablet = game.tablet_Parent.transform.Cast<Transform>().First(t => (t.GetChild(0).GetComponent<UILabel>().text == number) != other);
			// Its label grows while it is held, and shrinks back once it is let go.
			GamesN3.Press(tablet.gameObject);
			EngineLoop.Run(1f);
			Assert.True(tablet.GetChild(0).localScale.x > 1.1f);
			UICamera.Notify(tablet.gameObject, "OnPress", false);
			Input.SetMouseButton(0, false);
			EngineLoop.Run(1f);
			Assert.Equal(1f, tablet.GetChild(0).localScale.x, 3);
			M1Games.TapButton(tablet.gameObject, nameof(UnderwaterDoor_Tablet_AL.Tablet_Pressed));
			EngineLoop.RunUntil(() => !game.bool_Submitting, 30f);
			M1Games.TapButton(game.gameObject, "Button_Submit");
		}

		static string Row(GameObject row)
		{
			return string.Concat(row.transform.Cast<Transform>().Select(t => t.GetChild(0).GetComponent<UILabel>().text));
		}

		[Fact]
		public void P223DividesWithTheRelatedMultiplication()
		{
			GameManager_P223_AL game = GamesAL1.Open<GameManager_P223_AL>();
			Assert.Equal("6÷2=? ?x2=6", Row(game.tablet_Parent1) + " " + Row(game.tablet_Parent2));
			Assert.True(GamesAL1.Answer(() => TapTablet(game, "3")));
			Assert.Equal("8÷2=? ?x2=8", Row(game.tablet_Parent1) + " " + Row(game.tablet_Parent2));
			Assert.False(GamesAL1.Answer(() => TapTablet(game, "4", true)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("4", game.correctAnsDisplay.animStuff_Parent.GetChild(0).GetChild(0).GetComponent<UILabel>().text);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => TapTablet(game, GamesAL1.Question(game).answer, true)), "Divide using the related multiplication");
		}

		/// <summary>Taps the door tablet with this number (or any other), then presses submit.</summary>
		static void TapTablet(GameManager_P226_AL game, string number, bool other = false)
		{
			EngineLoop.RunUntil(() => !game.bool_Submitting, 30f);
			Transform tablet = game.tablet_Parent.transform.Cast<Transform>().First(t => (t.GetChild(0).GetComponent<UILabel>().text == number) != other);
			M1Games.TapButton(tablet.gameObject, nameof(SpaceDoor_Tablet_AL.Tablet_Pressed));
			EngineLoop.RunUntil(() => !game.bool_Submitting, 30f);
			M1Games.TapButton(game.gameObject, "Button_Submit");
		}

		[Fact]
		public void P226FindsTheMissingFactorOnTheDoor()
		{
			GameManager_P226_AL game = GamesAL1.Open<GameManager_P226_AL>();
			Assert.Equal("2x?=4", game.q_Label.GetComponent<UILabel>().text);
			Assert.True(GamesAL1.Answer(() => TapTablet(game, "2")));
			Assert.Equal("2x?=10", game.q_Label.GetComponent<UILabel>().text);
			Assert.False(GamesAL1.Answer(() => TapTablet(game, "5", true)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("5", game.correctAnsDisplay.animStuff_Parent.GetChild(0).GetChild(0).GetComponent<UILabel>().text);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => TapTablet(game, GamesAL1.Question(game).answer, true)), "Find the missing factor in multiplication and division");
		}

		/// <summary>Presses the meal button with this number (or any other), then submit, pressed where drawn: its face sinks
		/// (hidden) while it is held and shows again once it is let go, which submits.</summary>
		static void PressMeal(GameManager_P242_AL game, string number, bool other = false)
		{
			EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "bool_Submitting"), 30f);
			Transform meal = game.answer_Parent.Cast<Transform>().First(b => (b.GetChild(0).GetChild(0).GetComponent<UILabel>().text == number) != other);
			M1Games.TapButton(meal.gameObject, nameof(AnswerButton_P242_AL.Button_Pressed));
			EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "bool_Submitting"), 30f);
			GameObject submit = game.button_Submit.gameObject, face = game.button_Submit.GetChild(0).gameObject;
			GamesN3.Press(submit);
			Assert.False(face.activeSelf);
			UICamera.Notify(submit, "OnPress", false);
			Input.SetMouseButton(0, false);
			Assert.True(face.activeSelf);
			UICamera.Notify(submit, "OnClick", null);
		}

		[Fact]
		public void P242SolvesTheWordProblem()
		{
			GameManager_P242_AL game = GamesAL1.Open<GameManager_P242_AL>();
			EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "bool_Submitting"), 30f);
			Assert.Equal("The chef cooks 3 meals and then 4 more. How many meals are there?", game.q_Label1.text + " " + game.q_Label2.text);
			Assert.True(GamesAL1.Answer(() => PressMeal(game, "7")));
			EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "bool_Submitting"), 30f);
			Assert.Equal("There are 9 meals and 5 are eaten. How many meals are left?", game.q_Label1.text + " " + game.q_Label2.text);
			Assert.False(GamesAL1.Answer(() => PressMeal(game, "4", true)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("4", game.correctAnsDisplay.animStuff_Parent.GetChild(0).GetChild(1).GetComponent<UILabel>().text);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => PressMeal(game, GamesAL1.Question(game).answer, true)), "Solve one- and two-step word problems");
		}

		/// <summary>Drags the planks showing these numbers, pressed where drawn, onto the bridge's third and fifth gaps (its faded
		/// steps) where drawn, and lets go there.</summary>
		static void Build(GameManager_P197_AL game, string third, string fifth)
		{
			GameP197_Drag_AL[] planks = { game.drag1, game.drag2, game.drag3, game.drag4 };
			GameP197_Drag_AL thirdPlank = planks.First(p => p.childlabel.text == third);
			GameP197_Drag_AL fifthPlank = planks.First(p => p.childlabel.text == fifth && p != thirdPlank);
			foreach (var (plank, gap) in new[] { (thirdPlank, game.step3), (fifthPlank, game.step5) })
			{
				GameScene.AssertOnScreen(plank.gameObject);
				GameScene.AssertOnScreen(gap.gameObject);
				GameScene.DragThrough(plank.gameObject, gap.gameObject, 1f, Vector2.zero);
			}
		}

		/// <summary>A dealt plank that goes in neither gap.</summary>
		static string Distractor(GameManager_P197_AL game)
		{
			dynamic question = GamesAL1.Question(game);
			return new[] { game.anslabel1.text, game.anslabel2.text, game.anslabel3.text, game.anslabel4.text }
				.First(n => n != question.question_option_3 && n != question.question_option_5);
		}

		[Fact]
		public void P197BuildsTheSkipCountingBridge()
		{
			GameManager_P197_AL game = GamesAL1.Open<GameManager_P197_AL>();
			// A plank let go short of the gaps (halfway to its neighbour in the row) goes back to its place there.
			Vector3 dealt = game.drag1.transform.localPosition;
			GameScene.DragThrough(game.drag1.gameObject, game.drag2.gameObject, 0.5f, Vector2.zero);
			Assert.Equal(dealt, game.drag1.transform.localPosition);
			GameScene.AssertOnScreen(game.drag1.gameObject);
			// 5, 10, _, 20, _
			Assert.Equal("5 10 20", game.label1.text + " " + game.label2.text + " " + game.label4.text);
			Assert.True(GamesAL1.Answer(() => Build(game, "15", "25")));
			Assert.Equal("2 4 8", game.label1.text + " " + game.label2.text + " " + game.label4.text);
			string other = Distractor(game);
			Assert.False(GamesAL1.Answer(() => Build(game, "6", other)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("2 4 6 8 10", string.Join(" ", game.showcorrectplanklabel.Select(l => l.text)));
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Build(game, GamesAL1.Question(game).question_option_3, Distractor(game))), "Skip counting to complete a sequence");
		}

		/// <summary>
		/// Once the snake has come in, it eats the fruits with these numbers, in order: for each, the floor is held where it is drawn halfway between
		/// the snake's head and the fruit, the finger moved onto the fruit, and held there while the snake (its head, under the
		/// pointer's pull) crawls over, the engine's contacts between the head's collider and the fruits' made on the way
		/// (Contacts); let go once the fruit is swallowed.
		/// </summary>
		static void Eat(GameManager_CountingSnake_AL game, params string[] numbers)
		{
			GameObject head = game.snake_Head.gameObject;
			GameObject floor = game.floor.gameObject;
			// The snake has come in and its mouth is open.
			Assert.True(EngineLoop.RunUntil(() => !GameManager_CountingSnake_AL.bool_Submitting && head.GetComponent<Collider2D>().enabled, 20f));
			foreach (string number in numbers)
			{
				GameObject fruit = game.list_Fruits.First(f => f.label.text == number).gameObject;
				GameScene.Contacts contacts = new GameScene.Contacts(head.GetComponents<Collider2D>(), game.list_Fruits.Select(f => f.gameObject).ToArray());
				Input.SetMouseButton(0, true);
				Input.SetMousePosition(GameScene.Aimed(UICamera.mainCamera.WorldToScreenPoint((head.transform.position + fruit.transform.position) / 2f), "the floor"));
				EngineLoop.RunFrames(2);
				Assert.Same(floor, UICamera.hoveredObject);
				UICamera.Notify(floor, "OnPress", true);
				GameScene.PointAt(fruit);
				Assert.True(EngineLoop.RunUntil(() => { contacts.Step(); return !fruit.activeSelf; }, 20f));
				UICamera.Notify(floor, "OnPress", false);
				Input.SetMouseButton(0, false);
				EngineLoop.Run(2f);
			}
		}

		[Fact]
		public void CountingSnakeEatsTheFruitsInCountingOrder()
		{
			GameManager_CountingSnake_AL game = GamesAL1.Open<GameManager_CountingSnake_AL>();
			// Counting on from 3 (planet 300's first question).
			Assert.Equal("3 4 5 6 7", string.Join(" ", game.list_Labels.Select(l => l.text)));
			Assert.True(GamesAL1.Answer(() => Eat(game, "4", "5", "6", "7")));
			Assert.Equal("2 3 4 5 6", string.Join(" ", game.list_Labels.Select(l => l.text)));
			Assert.False(GamesAL1.Answer(() => Eat(game, "3", "5")));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("2, 3, 5", GamesAL1.Answers[1].answer);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Eat(game, game.list_Labels[2].text)), "Find common factors and the greatest common factor");
		}

		static string Tablets(GameManager_P211_AL game)
		{
			return string.Concat(game.tablet_Parent.transform.Cast<Transform>().Select(t => t.GetChild(0).GetComponent<UILabel>().text));
		}

		/// <summary>Swaps tablets two at a time (tapping each) until the row reads the expression, then presses submit.</summary>
		static void Order(GameManager_P211_AL game, string expression)
		{
			for (int i = 0; i < expression.Length; i++)
			{
				EngineLoop.RunUntil(() => !game.bool_Submitting, 30f);
				List<Transform> tablets = game.tablet_Parent.transform.Cast<Transform>().ToList();
				if (tablets[i].GetChild(0).GetComponent<UILabel>().text == expression[i].ToString())
					continue;
				Transform other = tablets.Skip(i + 1).First(t => t.GetChild(0).GetComponent<UILabel>().text == expression[i].ToString());
				M1Games.TapButton(tablets[i].gameObject, "SwapSetUp");
				M1Games.TapButton(other.gameObject, "SwapSetUp");
			}
			EngineLoop.RunUntil(() => !game.bool_Submitting, 30f);
			M1Games.TapButton(game.gameObject, "Button_Submit");
		}

		[Fact]
		public void P211OrdersTheBracketedExpressionToItsValue()
		{
			GameManager_P211_AL game = GamesAL1.Open<GameManager_P211_AL>();
			// The tablets dealt are the expression's, shuffled.
			Assert.Equal(string.Concat("2x(1+1)".OrderBy(c => c)), string.Concat(Tablets(game).OrderBy(c => c)));
			Assert.True(GamesAL1.Answer(() => Order(game, "2x(1+1)")));
			// The tablets of 3x(2+1) = 9 put in another order.
			Assert.Equal(string.Concat("3x(2+1)".OrderBy(c => c)), string.Concat(Tablets(game).OrderBy(c => c)));
			Assert.False(GamesAL1.Answer(() => Order(game, "(3x2)+1")));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("(3x2)+1", GamesAL1.Answers[1].answer);
			// Reversed, the expression reads as none.
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Order(game, new string(((string)GamesAL1.Question(game).question).Split('=')[0].Reverse().ToArray()))), "Evaluate expressions with brackets");
		}

		/// <summary>Drags the answer battery showing this fraction (or another) from where it is drawn into the holder, drawn on
		/// the screen, and lets go.</summary>
		static void Plug(GameManager_P135_reskin_AL game, string fraction, bool other = false)
		{
			ChargeUpDragReskin battery = new[] { game.bat1, game.bat2, game.bat3, game.bat4 }
				.First(b => (b.numerlabel.text + "/" + b.denomlabel.text == fraction) != other);
			GameScene.AssertDrawn(game.batteryholder);
			GameScene.DragThrough(battery.gameObject, game.batteryholder, 1f, GameScene.OffCentre);
		}

		[Fact]
		public void P135ChargesTheBatteryWithTheSum()
		{
			GameManager_P135_reskin_AL game = GamesAL1.Open<GameManager_P135_reskin_AL>();
			Assert.Equal("1/4 + 2/4", Fraction(game.q1battery) + " + " + Fraction(game.q2battery));
			// The four answer batteries are pressed where they are drawn; one let go halfway to the holder goes back to its
			// place in the row, nothing judged.
			Assert.Equal(4, GameScene.PressedWhereDrawn());
			Vector3 home = game.bat1.transform.position;
			GameScene.DragThrough(game.bat1.gameObject, game.batteryholder, 0.5f, Vector2.zero);
			Assert.Equal(home, game.bat1.transform.position);
			Assert.Empty(GamesAL1.Answers);
			Assert.True(GamesAL1.Answer(() => Plug(game, "3/4")));
			Assert.Equal("1/3 + 1/3", Fraction(game.q1battery) + " + " + Fraction(game.q2battery));
			Assert.False(GamesAL1.Answer(() => Plug(game, "2/3", true)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			// The correct-answer window showed the question's two fractions.
			Assert.Equal("1/3 + 1/3", game.numer1.text + "/" + game.denom1.text + " + " + game.numer2.text + "/" + game.denom2.text);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Plug(game, GamesAL1.Question(game).answer, true)), "Add fractions with unlike denominators");
		}

		static string Fraction(GameObject battery)
		{
			return battery.transform.GetChild(0).GetComponent<UILabel>().text + "/" + battery.transform.GetChild(1).GetComponent<UILabel>().text;
		}

		/// <summary>Drags the answer battery showing this fraction (or another) from where it is drawn onto the answer slot, drawn
		/// on the screen, and lets go.</summary>
		static void Plug(GameManager_P135_AL game, string fraction, bool other = false)
		{
			ChargeUpDrag battery = new[] { game.bat1, game.bat2, game.bat3, game.bat4 }
				.First(b => (b.numerlabel.text + "/" + b.denomlabel.text == fraction) != other);
			GameScene.AssertDrawn(game.answerSlot);
			GameScene.DragThrough(battery.gameObject, game.answerSlot, 1f, GameScene.OffCentre);
		}

		[Fact]
		public void P135FirstSkinChargesTheBatteryWithTheSum()
		{
			GameManager_P135_AL game = GamesAL1.Open<GameManager_P135_AL>();
			Assert.Equal("1/4 + 2/4", Fraction(game.q1battery) + " + " + Fraction(game.q2battery));
			// The four answer batteries are pressed where they are drawn (a press stops the battery's animation and throws
			// nothing); one let go halfway to the slot goes back to its place in the row, nothing judged.
			Assert.Equal(4, GameScene.PressedWhereDrawn());
			Vector3 home = game.bat1.transform.position;
			GameScene.DragThrough(game.bat1.gameObject, game.answerSlot, 0.5f, Vector2.zero);
			Assert.Equal(0, EngineLoop.ExceptionCount);
			Assert.Equal(home, game.bat1.transform.position);
			Assert.Empty(GamesAL1.Answers);
			Assert.True(GamesAL1.Answer(() => Plug(game, "3/4")));
			Assert.Equal("1/3 + 1/3", Fraction(game.q1battery) + " + " + Fraction(game.q2battery));
			Assert.False(GamesAL1.Answer(() => Plug(game, "2/3", true)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Plug(game, GamesAL1.Question(game).answer, true)), "Add fractions with unlike denominators");
		}

		[Fact]
		public void P135TutorialsTakeTheRightBattery()
		{
			// Normal mode on its dummy questions, in both skins: the tutorial's 1/4 + 2/4 charged with 3/4 ends the tutorial and
			// starts the game.
			Scene.Fresh();
			TutorialTakesTheRightBattery(GameScene.Open<GameManager_P135_reskin_AL>(), game => Plug((GameManager_P135_reskin_AL)game, "3/4"));
			Scene.Fresh();
			TutorialTakesTheRightBattery(GameScene.Open<GameManager_P135_AL>(), game => Plug((GameManager_P135_AL)game, "3/4"));
		}

		static void TutorialTakesTheRightBattery(GameManager_ZapZapMath game, System.Action<GameManager_ZapZapMath> plug)
		{
			List<GameObject> steps = Scene.Get<List<GameObject>>(game, "tutorialStepObjectList");
			GameObject question = Scene.Get<GameObject>(game, "q1battery");
			GameScene.PlayTutorial();
			Assert.True(EngineLoop.RunUntil(() => steps[0].activeSelf && Fraction(question) == "1/4", 5f), "the tutorial's batteries were not dealt");
			EngineLoop.Run(0.5f);
			plug(game);
			Assert.True(EngineLoop.RunUntil(() => GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.GAME_STARTED, 15f), "the right battery did not end the tutorial");
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		/// <summary>The fraction a card (or the question stick) shows as a bar of pieces: its lit pieces of those shown.</summary>
		static string Shown(Component card)
		{
			UI2DSprite[] pieces = card.GetComponentsInChildren<UI2DSprite>().Where(piece => piece.transform != card.transform).ToArray();
			return pieces.Count(piece => piece.color == Color.white) + "/" + pieces.Length;
		}

		/// <summary>Drags a card from where it is drawn onto its rope and lets go there.</summary>
		static void Hang(BalancingDrag_AL card)
		{
			GameScene.DragThrough(card.gameObject, card.destinationparent, 1f, GameScene.OffCentre);
		}

		[Fact]
		public void P209PicksTheEquivalentFraction()
		{
			GameManager_P209_AL game = GamesAL1.Open<GameManager_P209_AL>();
			// 1/2: the card 2/4 is the equivalent one (the first card holds it). The four cards stand apart, each pressed
			// where it is drawn and showing its fraction as a bar of pieces, its numerator's count of them lit.
			Assert.Equal("1/2", GamesAL1.Question(game).question);
			Assert.Equal(4, GameScene.PressedWhereDrawn());
			Assert.Equal("2/4 3/8 5/6 2/3", string.Join(" ", new[] { game.drag1, game.drag2, game.drag3, game.drag4 }.Select(Shown)));
			Assert.True(GamesAL1.Answer(() => Hang(game.drag1)));
			Assert.Equal("3/4", GamesAL1.Question(game).question);
			Assert.False(GamesAL1.Answer(() =>
			{
				// After a wrong card the right one is shown beside the question stick in the correct-answer window, each with
				// its fraction.
				Hang(game.drag2);
				Assert.True(EngineLoop.RunUntil(() => game.drag1.transform.parent == game.showcorrectparent.transform, 5f));
				Assert.False(game.drag1.gameObject.activeInHierarchy);
				Assert.True(EngineLoop.RunUntil(() => game.drag1.gameObject.activeInHierarchy, 5f));
				Assert.Equal("3/4 6/8", Shown(game.stickquestion.transform) + " " + Shown(game.drag1));
			}));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("1/2", GamesAL1.Answers[1].answer);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Hang(game.drag3)), "Find equivalent fractions");
		}

		/// <summary>Presses the fly button where it is drawn, which pushes the game's own mathling up (no physics lifts it out of
		/// its lane, the lowest: "&lt;"), lets go, and taps submit where it is drawn.</summary>
		static void Fly(GameManager_P229_AL game)
		{
			GameScene.AssertPressable(game.flybutton.gameObject);
			GameScene.Tap(game.flybutton.gameObject, 0.2f);
			Assert.True(game.character.velocity.y > 0f);
			GameScene.AssertPressable(game.submitcollider.gameObject);
			GameScene.Tap(game.submitcollider.gameObject);
		}

		[Fact]
		public void P229FliesInTheLaneOfTheComparison()
		{
			GameManager_P229_AL game = GamesAL1.Open<GameManager_P229_AL>();
			Assert.Equal("45 ? 54", game.leftpanellabel.text + " " + game.middlepanellabel.text + " " + game.rightpanellabel.text);
			Assert.True(GamesAL1.Answer(() => Fly(game)));
			Assert.Equal("80 ? 80", game.leftpanellabel.text + " " + game.middlepanellabel.text + " " + game.rightpanellabel.text);
			Assert.False(GamesAL1.Answer(() => Fly(game)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("<", GamesAL1.Answers[1].answer);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Fly(game)), "Compare numbers and expressions with <, = and >");
		}

		/// <summary>
		/// For each place of the quotient in turn, once its submit is lit, swipes its wheel left the given number of steps
		/// (each NGUI's drag of the wheel from where it is drawn onto its left multiple) and taps the slot's submit where it is
		/// drawn; stops at a slot the game turns down.
		/// </summary>
		static void Divide(GameManager_P306_AL game, params int[] steps)
		{
			for (int slot = 0; slot < steps.Length; slot++)
			{
				EngineLoop.RunUntil(() => !GameManager_P306_AL.bool_Submitting && Scene.Get<int>(game, "slotInt") == slot && game.list_Buttons[slot].GetComponent<Collider2D>().enabled, 30f);
				if (Scene.Get<int>(game, "slotInt") != slot)
					return;
				AnswerWheel_P306_AL wheel = game.list_Slots[slot];
				for (int step = 0; step < steps[slot]; step++)
				{
					GameScene.DragThrough(wheel.gameObject, wheel.labelL.gameObject, 1f, Vector2.zero);
					EngineLoop.RunUntil(() => !GameManager_P306_AL.bool_Submitting, 10f);
				}
				GameScene.AssertPressable(game.list_Buttons[slot].gameObject);
				GameScene.Tap(game.list_Buttons[slot].gameObject);
			}
		}

		[Fact]
		public void P306DividesPlaceByPlaceOnTheWheels()
		{
			GameManager_P306_AL game = GamesAL1.Open<GameManager_P306_AL>();
			// 1234 / 2 = 617: no thousands, then 2 x 600, 2 x 10 and 2 x 7.
			Assert.Equal("2", game.divisor_Label.text);
			Assert.True(GamesAL1.Answer(() => Divide(game, 0, 2, 2, 2)));
			// 846 / 2 = 423: one step short on the hundreds.
			Assert.False(GamesAL1.Answer(() => Divide(game, 0, 1)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Divide(game, 1)), "Long division with place-value partial quotients");
		}

		/// <summary>
		/// Digs the rectangle of rows by columns (each side's drag let go where its label shows the count) and taps the
		/// first submit where it is drawn; if it was the rectangle asked, sets the product's numerator and denominator with
		/// their arrows and taps the submit that has slid in where it is drawn.
		/// </summary>
		static void Excavate(GameManager_P314_AL game, int rows, int columns, int numerator, int denominator)
		{
			Slide(game.verdrag, rows);
			Slide(game.hordrag, columns);
			GameScene.AssertPressable(game.firstsubmitcollider.gameObject);
			GameScene.Tap(game.firstsubmitcollider.gameObject);
			if (Scene.Get<bool>(game, "wrong1"))
				return;
			EngineLoop.Run(5f);
			// Each counted one past and back with its arrow down.
			foreach ((UILabel label, int count) in new[] { (game.answernumer, numerator), (game.answerdenom, denominator) })
			{
				for (int i = 0; i <= count; i++)
					M1Games.TapButton(label.gameObject, nameof(GameManager_P314_AL.increaselabel));
				M1Games.TapButton(label.gameObject, nameof(GameManager_P314_AL.decreaselabel));
				Assert.Equal(count.ToString(), label.text);
			}
			GameScene.AssertPressable(game.secondsubmitcollider.gameObject);
			GameScene.Tap(game.secondsubmitcollider.gameObject);
		}

		/// <summary>Presses a side's drag where it is drawn, slides it down to its end, then up half a line at a time until its label
		/// shows the count, the finger on it and on the screen all the way, and lets go.</summary>
		static void Slide(MixedMineralDrag_AL side, int count)
		{
			void Move(float pixels)
			{
				UICamera.Notify(side.gameObject, "OnDrag", new Vector2(0f, pixels));
				Input.SetMousePosition(Input.mousePosition + new Vector3(0f, pixels, 0f));
				EngineLoop.Step();
				GameScene.AssertOnScreen(side.gameObject);
			}
			Input.SetMouseButton(0, true);
			GameScene.PointAt(side.gameObject);
			Assert.Same(side.gameObject, UICamera.hoveredObject);
			UICamera.Notify(side.gameObject, "OnPress", true);
			UICamera.Notify(side.gameObject, "OnDragStart", null);
			Move(-side.transform.localPosition.y);
			for (int i = 0; i < 40 && side.targetlabel.text != count.ToString(); i++)
				Move(30f);
			UICamera.Notify(side.gameObject, "OnDragEnd", null);
			UICamera.Notify(side.gameObject, "OnPress", false);
			Input.SetMouseButton(0, false);
		}

		static int Numerator(string fraction)
		{
			return int.Parse(fraction.Split('/')[0]);
		}

		[Fact]
		public void P314MultipliesFractionsByDiggingTheirArea()
		{
			GameManager_P314_AL game = GamesAL1.Open<GameManager_P314_AL>();
			// 1/2 x 1/3: a 1 by 1 rectangle of sixths.
			Assert.Equal("1/2x1/3", GamesAL1.Question(game).question);
			Assert.True(GamesAL1.Answer(() => Excavate(game, 1, 1, 1, 6)));
			// 1/2 x 1/4 is not dug as 1 by 2.
			Assert.Equal("1/2x1/4", GamesAL1.Question(game).question);
			Assert.False(GamesAL1.Answer(() => Excavate(game, 1, 2, 0, 0)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			// One column too many each time.
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Excavate(game, Numerator(GamesAL1.Question(game).question_param_1), Numerator(GamesAL1.Question(game).question_param_2) + 1, 0, 0)), "Multiply fractions and mixed numbers with an area model");
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}
			/// <summary>Taps the icon of each slot's ingredient where it is drawn the given times, then taps submit where it is drawn.</summary>
		static void Stack(GameManager_P153_AL game, params int[] taps)
		{
			for (int slot = 0; slot < 3; slot++)
				for (int i = 0; i < taps[slot]; i++)
				{
					GameObject icon = Scene.Get<List<GameObject>>(game, "displayicons")[slot];
					GameScene.AssertOnScreen(icon, GameScene.OffCentre);
					M1Games.TapButton(icon, "ingredient" + (slot + 1) + "select");
					EngineLoop.Run(0.3f);
				}
			GameScene.AssertPressable(game.submitcoll.gameObject);
			GameScene.Tap(game.submitcoll.gameObject);
		}

		[Fact]
		public void P153StacksTheBurgerInTheRatio()
		{
			GameManager_P153_AL game = GamesAL1.Open<GameManager_P153_AL>();
			// 1 patty to 2 greens (a two-part burger stacks the second on the third slot): 2 to 4 holds it.
			Assert.True(GamesAL1.Answer(() => Stack(game, 2, 0, 4)));
			// 2 to 3 is not 2 to 2.
			Assert.False(GamesAL1.Answer(() => Stack(game, 2, 0, 2)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("2  : 2", GamesAL1.Answers[1].answer);
			Assert.Equal("2 3", game.showcorrectratio1.text + " " + game.showcorrectratio3.text);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Stack(game, 0, 0, 1)), "Build burgers in a given ratio");
		}

		[Fact]
		public void P153SetsUpItsBurgerInNormalMode()
		{
			// Normal mode on its dummy questions, the tutorial skipped: the burger is set up and the hint hand shows after 5 idle seconds.
			Scene.Fresh();
			GameManager_P153_AL game = GameScene.Open<GameManager_P153_AL>();
			GameScene.SkipTutorial();
			Assert.True(EngineLoop.RunUntil(() => game.hand.activeSelf, 7f), "the hint hand was not shown");
			Assert.Equal("1 : 2", game.ratiolabel.text);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void P153TutorialTakesTheRightBurger()
		{
			// Normal mode on its dummy questions: the tutorial's 1 : 2 burger stacked 1 to 2 ends the tutorial and starts the game.
			Scene.Fresh();
			GameManager_P153_AL game = GameScene.Open<GameManager_P153_AL>();
			GameScene.PlayTutorial();
			Assert.True(EngineLoop.RunUntil(() => game.tutorialStepObjectList[0].activeSelf, 5f));
			Stack(game, 1, 0, 2);
			Assert.True(EngineLoop.RunUntil(() => GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.GAME_STARTED, 15f), "the right burger did not end the tutorial");
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		/// <summary>
		/// Drags into each empty slot of the board, from where it waits, the orb of the number and colour taken out of it (into the
		/// first, when wrong, a decoy fitting no empty slot), each let go on its gap in the row, then taps submit where it is drawn.
		/// </summary>
		static void FillOrbs(dynamic game, bool right, int slots)
		{
			List<int> empty = Enumerable.Range(0, slots).Where(i => game.answerstring[i] == string.Empty).ToList();
			List<MonoBehaviour> used = new List<MonoBehaviour>();
			foreach (int slot in empty)
			{
				bool decoy = !right && slot == empty[0];
				MonoBehaviour orb = ((IEnumerable<dynamic>)game.orblist).First(o => !used.Contains((MonoBehaviour)o)
					&& (decoy ? empty : new List<int> { slot }).Any(i => o.ballnumber == game.mainorblabel[i].text && o.ballcolor == game.orbcolorcode[i]) != decoy);
				used.Add(orb);
				GameScene.DragOnto(orb.gameObject, ((UI2DSprite)game.mainorb[slot]).transform.position);
			}
			GameScene.AssertPressable(((UI2DSprite)game.submitbutton).gameObject);
			GameScene.Tap(((UI2DSprite)game.submitbutton).gameObject);
		}

		[Fact]
		public void P110CompletesThePatternOfPairs()
		{
			GameManager_P110_AL game = GamesAL1.Open<GameManager_P110_AL>();
			// Yellow 1 2, red 3 4, orange 5 6 with two orbs taken out.
			Assert.Equal("1 2 3 4 5 6", string.Join(" ", game.mainorblabel.Select(l => l.text)));
			GamesN1.AssertOrbRow(game, 0, 1, 2, 3, 4, 5);
			Assert.True(GamesAL1.Answer(() => FillOrbs(game, true, 6)));
			Assert.Equal("2 4 6 8 10 12", string.Join(" ", game.mainorblabel.Select(l => l.text)));
			Assert.False(GamesAL1.Answer(() => { FillOrbs(game, false, 6); GamesN1.AssertAnswerRow(game, "2 4 6 8 10 12", 0, 1, 2, 3, 4, 5); }));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => FillOrbs(game, false, 6)), "Continue a pattern of pairs");
		}
			[Fact]
		public void P121ContinuesTheRepeatingPattern()
		{
			GameManager_P121_AL game = GamesAL1.Open<GameManager_P121_AL>();
			// Level 1 shows three orbs in the middle slots: blue 1, red 2, blue 1, one of them taken out.
			Assert.Equal("1 2 1", string.Join(" ", game.mainorblabel.Skip(1).Take(3).Select(l => l.text)));
			GamesN1.AssertOrbRow(game, 1, 2, 3);
			Assert.True(GamesAL1.Answer(() => FillOrbs(game, true, 5)));
			Assert.Equal("3 5 3", string.Join(" ", game.mainorblabel.Skip(1).Take(3).Select(l => l.text)));
			Assert.False(GamesAL1.Answer(() => { FillOrbs(game, false, 5); GamesN1.AssertAnswerRow(game, "3 5 3", 1, 2, 3); }));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => FillOrbs(game, false, 5)), "Continue a repeating pattern");
		}
			/// <summary>Drags the card of this number, pressed where drawn, onto the machine's slot where drawn and lets go.</summary>
		static void Feed(GameManager_P120_AL game, string number)
		{
			P120_DraggableCard_AL card = game.draggableParent.GetComponentsInChildren<P120_DraggableCard_AL>().First(c => c.answer == number);
			GameScene.AssertPressable(card.gameObject);
			GameScene.AssertOnScreen(card.target, GameScene.OffCentre);
			GameScene.DragThrough(card.gameObject, card.target, 1f, GameScene.OffCentre);
		}

		[Fact]
		public void P120FeedsEachBoxTheFliesOfARow()
		{
			GameManager_P120_AL game = GamesAL1.Open<GameManager_P120_AL>();
			// 4 rows of 2 nests: 4 flies in each of the 2 boxes.
			Assert.Equal("4x2=8", GamesAL1.Question(game).question);
			Assert.True(GamesAL1.Answer(() => Feed(game, "4")));
			// The machine counts out the flies the card gives the boxes.
			Assert.Equal("8", game.displayAnswer.text);
			Assert.Equal("3x2=6", GamesAL1.Question(game).question);
			Assert.False(GamesAL1.Answer(() => Feed(game, "5")));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("10", game.displayAnswer.text);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Feed(game, "9")), "Multiplication as equal rows and columns");
		}
				/// <summary>Once the pizzas are served, taps the first to slice it into more pieces, then presses submit.</summary>
		static void Slice(GameManager_P310_AL game, int taps)
		{
			EngineLoop.RunUntil(() => !game.bool_Submitting, 30f);
			for (int i = 0; i < taps; i++)
			{
				M1Games.TapButton(Scene.Get<List<TweenPosition>>(game, "list_PizzaTweenPos")[0].gameObject, "Pizza_Pressed");
				EngineLoop.Run(0.7f);
			}
			M1Games.TapButton(game.gameObject, "Button_Submit");
		}

		[Fact]
		public void P310SlicesThePizzasToShareThem()
		{
			GameManager_P310_AL game = GamesAL1.Open<GameManager_P310_AL>();
			// 1 pizza for 2 customers: cut in halves.
			Assert.Equal("1/2", GamesAL1.Question(game).question);
			Assert.True(GamesAL1.Answer(() => Slice(game, 1)));
			// 3 pizzas for 4 customers cannot be shared uncut.
			Assert.Equal("3/4", GamesAL1.Question(game).question);
			Assert.False(GamesAL1.Answer(() => Slice(game, 0)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			// Recorded as pieces each over the pieces' greatest divisor: halves give each 1/2; three whole pizzas 0/3.
			Assert.Equal("1/2 0/3", GamesAL1.Answers[0].answer + " " + GamesAL1.Answers[1].answer);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Slice(game, 0)), "Fractions as division: share pizzas among customers");
		}
	

		/// <summary>Once the shape, the scanner and the question have come in, presses the true or false button where it is
		/// drawn and lets it go.</summary>
		static void Release(GameManager_CorrectCollector_AL game, bool pressTrue)
		{
			Assert.True(EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "bool_Submitting"), 10f));
			GameObject button = (pressTrue ? game.button_True : game.button_False).gameObject;
			GameScene.AssertPressable(button);
			GameScene.Tap(button, 0.1f);
		}

		[Fact]
		public void CorrectCollectorJudgesTrueOrFalseOnTheScannedShape()
		{
			GameManager_CorrectCollector_AL game = GamesAL1.Open<GameManager_CorrectCollector_AL>();
			Assert.Equal("This is a Circle", game.q_Label.text);
			Assert.True(GamesAL1.Answer(() => Release(game, true)));
			Assert.Equal("This is a Triangle", game.q_Label.text);
			Assert.False(GamesAL1.Answer(() => Release(game, false)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("This is a Triangle TRUE", game.correctAnsDisplay.corrAnsUi_qLabel().text + " " + game.correctAnsDisplay.animStuff_Parent.GetChild(0).GetComponent<UILabel>().text);
			Assert.Equal("FALSE", GamesAL1.Answers[1].answer);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Release(game, GamesAL1.Question(game).answer != "TRUE")), "Recognise 2D shapes and their sides and corners");
		}

		/// <summary>Drags the coins of each number's factor pairs from where they are drawn onto its box's insert point
		/// (GamesN2.DropCoin), then picks the factor with the arrow (then, to reset, taps reset) and submits it, each tapped
		/// where it is drawn once the panel of the factor has slid in.</summary>
		static void Serve(GameManager_P300_AL game, int factor, bool reset = false)
		{
			dynamic question = GamesAL1.Question(game);
			foreach (string point in new[] { "LeftInsertPoint", "RightInsertPoint" })
				foreach (string pair in (point == "LeftInsertPoint" ? (string)question.answer_number1 : (string)question.answer_number2).Split(','))
					GamesN2.DropCoin(game, pair, point);
			Assert.True(EngineLoop.RunUntil(() => game.submitButtonObject.activeSelf, 10f));
			Assert.True(EngineLoop.RunUntil(() => game.panelTwoButtonRight.activeSelf, 10f));
			GameScene.AssertPressable(game.panelTwoButtonRight);
			for (int i = 1; i < factor; i++)
				GameScene.Tap(game.panelTwoButtonRight);
			Assert.Equal(factor.ToString(), game.answerNumberLabel.text);
			if (reset)
				GamesN2.Reset(game);
			GameScene.AssertPressable(game.submitButtonObject);
			GameScene.Tap(game.submitButtonObject);
		}

		[Fact]
		public void P300FindsTheFactorPairsThenTheGreatestCommonFactor()
		{
			GameManager_P300_AL game = GamesAL1.Open<GameManager_P300_AL>();
			Assert.Equal("3 9", game.leftBoxLabel.text + " " + game.rightBoxLabel.text);
			Assert.True(GamesAL1.Answer(() => Serve(game, 3)));
			// The game deals 3 / 3 pieces of one ingredient and 9 / 3 of the other over the whole tray, then tops each of the three burgers.
			Assert.Equal(1 + 3 + 3, Scene.Get<List<GameObject>>(game, "ingredientObjectList").Count);
			Assert.Equal("2 4", game.leftBoxLabel.text + " " + game.rightBoxLabel.text);
			GamesN2.PushOutOfEachBox(game, "5 x 3", "3 x 4");
			Assert.False(GamesAL1.Answer(() => Serve(game, 3, true)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("3 1", GamesAL1.Answers[0].answer + " " + GamesAL1.Answers[1].answer);
			Assert.Equal("2", game.correctAnsDisplay.animStuff_Parent.GetChild(0).GetChild(2).GetComponent<UILabel>().text);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Serve(game, 1)), "Find common factors and the greatest common factor");
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		/// <summary>Once the console is open, turns each blank's knob (its box dragged down from where it is drawn, stroke
		/// after stroke) until its wheel shows the missing number, or another, then taps submit where it is drawn.</summary>
		static void Crack(GameManager_P268_AL game, bool right)
		{
			Assert.True(EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "bool_Submitting"), 20f));
			string[] numbers = ((string)GamesAL1.Question(game).question).Split(',');
			for (int i = 0; i < numbers.Length; i++)
			{
				AnswerKnob_P268_AL knob = game.answer_Parent.transform.GetChild(i).GetComponent<AnswerKnob_P268_AL>();
				if (!knob.transform.GetChild(3).gameObject.activeSelf)
					continue;
				UILabel shown = knob.transform.GetChild(3).GetChild(1).GetComponent<UILabel>();
				Assert.True(Knob.TurnUntil(knob.draggableBox.gameObject, new Vector2(0f, -60f), () => (shown.text == numbers[i]) == right));
			}
			GameScene.Tap(game.buttonSubmit_Animator.gameObject);
		}

		[Fact]
		public void P268FillsTheMissingNumbersOfTheSequenceWithTheKnobs()
		{
			GameManager_P268_AL game = GamesAL1.Open<GameManager_P268_AL>();
			Assert.Equal("2,4,6,8,10", GamesAL1.Question(game).question);
			Assert.True(EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "bool_Submitting"), 20f));
			AnswerKnob_P268_AL blank = game.answer_Parent.GetComponentsInChildren<AnswerKnob_P268_AL>().First(knob => knob.transform.GetChild(3).gameObject.activeSelf);
			Knob.LetGoHalfway(blank.draggableBox.gameObject, new Vector2(0f, -60f), () => blank.node_Label.text);
			// Each of the five knobs is pressed where it is drawn, and no other; the blank's stands under its number.
			Assert.Equal(5, GameScene.PressedWhereDrawn());
			Vector3 under = UICamera.mainCamera.WorldToScreenPoint(blank.transform.position), number = UICamera.mainCamera.WorldToScreenPoint(blank.node_Label.transform.position);
			Assert.True(Mathf.Abs(under.x - number.x) < 10f && under.y < number.y - 100f, "the knob is drawn at " + under + ", its number at " + number);
			Assert.True(GamesAL1.Answer(() => Crack(game, true)));
			Assert.Equal("5,10,15,20,25", GamesAL1.Question(game).question);
			Assert.False(GamesAL1.Answer(() => Crack(game, false)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			// The correct-answer window shows the sequence with its blank, and the missing number in the box lit under it.
			UI2DSprite box = game.correctAnsDisplay.animStuff_Parent.GetComponentsInChildren<UI2DSprite>(true).Single(lit => lit.color == Color.white);
			Assert.Equal("5, 10, 15, 20, 25", game.correctAnsDisplay.corrAnsUi_qLabel().text.Replace("?", box.transform.GetChild(0).GetComponent<UILabel>().text));
			Assert.NotEqual(box.transform.GetChild(0).GetComponent<UILabel>().text, GamesAL1.Answers[1].answer);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Crack(game, false)), "Complete skip-counting sequences");
		}

		/// <summary>Once the platforms have risen, taps the platform at each grid index along the path, then the finish, each where
		/// it is drawn (the tap meets it).</summary>
		static void Walk(GameManager_P247_AL game, params int[] path)
		{
			Assert.True(EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "bool_Submitting"), 20f));
			foreach (int index in path.Append(game.grid_Parent.transform.childCount - 1))
			{
				GameObject platform = game.grid_Parent.transform.GetChild(index).gameObject;
				GameScene.Tap(platform, 0f, GameScene.OffCentre);
				Assert.Same(platform, UICamera.hoveredObject);
				EngineLoop.RunUntil(() => game.node_Current == platform, 10f);
			}
		}

		/// <summary>Once the correct-answer window stands in the screen's middle: its question label shows the question, and it
		/// and each step label shown are drawn apart.</summary>
		static void AnswerWindowShown(GameManager_P247_AL game)
		{
			CorrectAnswerDisplay window = game.correctAnsDisplay;
			Assert.True(EngineLoop.RunUntil(() => window.panel.gameObject.activeInHierarchy && window.panel.transform.localPosition == Vector3.zero, 20f));
			Assert.Equal((string)GamesAL1.Question(game).question, window.corrAnsUi_qLabel().text);
			Rect[] drawn = window.animStuff_Parent.GetChild(1).GetComponentsInChildren<UILabel>().Prepend(window.corrAnsUi_qLabel()).Select(label =>
			{
				Vector3[] corners = label.worldCorners;
				return Rect.MinMaxRect(corners[0].x, corners[0].y, corners[2].x, corners[2].y);
			}).ToArray();
			Assert.True(drawn.Length > 1);
			Assert.All(drawn, one => Assert.Single(drawn, other => other.Overlaps(one)));
		}

		[Fact]
		public void P247WalksThePowerPathFromTheQuestionToTheAnswer()
		{
			GameManager_P247_AL game = GamesAL1.Open<GameManager_P247_AL>();
			// 100 to 10: the first platform multiplies by 10, the second divides.
			Assert.Equal("100 10 x10 ÷10", game.start.GetComponentInChildren<UILabel>().text + " " + game.finish.GetComponentInChildren<UILabel>().text + " "
				+ game.grid_Parent.transform.GetChild(1).GetChild(1).GetComponent<UILabel>().text + " " + game.grid_Parent.transform.GetChild(2).GetChild(1).GetComponent<UILabel>().text);
			Assert.True(GamesAL1.Answer(() => Walk(game, 2)));
			// 30 to 300 is not by dividing.
			Assert.Equal("30 300", game.start.GetComponentInChildren<UILabel>().text + " " + game.finish.GetComponentInChildren<UILabel>().text);
			Assert.False(GamesAL1.Answer(() => { Walk(game, 2); AnswerWindowShown(game); }));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("100÷10=10 30÷10=3", GamesAL1.Answers[0].answer + " " + GamesAL1.Answers[1].answer);
			Assert.Equal("x10", game.correctAnsDisplay.animStuff_Parent.GetChild(1).GetChild(0).GetComponentInChildren<UILabel>(true).text);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Walk(game, int.Parse(GamesAL1.Question(game).question) < int.Parse(GamesAL1.Question(game).answer) ? 2 : 1)), "Multiply and divide by 10, 100 and 1000");
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		/// <summary>For each slice given, taps the pickles' button where it is drawn, presses the topping ball in the slingshot,
		/// pulls it back from the slice and lets it go (the ball under the pointer while held, the spring on once released), and
		/// the flight, followed through the code, ends in the slice's hit; then taps submit where it is drawn.</summary>
		static void Pickles(GameManager_P263_AL game, params UI2DSprite[] slices)
		{
			foreach (UI2DSprite slice in slices)
			{
				GameScene.AssertPressable(game.chooseIng2);
				GameScene.Tap(game.chooseIng2);
				GameObject ball = game.ingredient.gameObject;
				Assert.True(ball.activeInHierarchy);
				Vector2 pull = (Vector2)(ball.transform.position - slice.transform.position).normalized * 150f;
				GameScene.DragFrom(ball, UICamera.mainCamera.WorldToScreenPoint(ball.transform.position), pull);
				Assert.True(game.ingredient.spring.enabled && !game.ingredient.ball.isKinematic);
				game.ingredient.SendMessage("OnCollisionEnter2D", new Collision2D(slice.GetComponent<Collider2D>(), game.projectilecollider));
				EngineLoop.Step();
				InTheSlingshot(game);
			}
			GameScene.AssertPressable(game.submitcollider.gameObject);
			GameScene.Tap(game.submitcollider.gameObject);
		}

		/// <summary>The pickles' button tapped where drawn, the topping ball pulled from where it is drawn and let go at no slice:
		/// three seconds on, it is back.</summary>
		static void Miss(GameManager_P263_AL game)
		{
			GameScene.Tap(game.chooseIng2);
			GameObject ball = game.ingredient.gameObject;
			GameScene.DragFrom(ball, UICamera.mainCamera.WorldToScreenPoint(ball.transform.position), new Vector2(-100f, -100f));
			Assert.NotSame(game.slingshot.transform, ball.transform.parent);
			EngineLoop.Run(3f);
			InTheSlingshot(game);
		}

		/// <summary>The topping ball rests in the game's slingshot, pressed where drawn there.</summary>
		static void InTheSlingshot(GameManager_P263_AL game)
		{
			Assert.Same(game.slingshot.transform, game.ingredient.transform.parent);
			Assert.True(Vector3.Distance(game.slingshot.transform.position, game.ingredient.transform.position) < 0.01f);
			GameScene.AssertPressable(game.ingredient.gameObject);
		}

		[Fact]
		public void P263TopsThePizzaSlicesOfTheFraction()
		{
			// After each shot, a hit or a miss, the ball is back in the slingshot, and no error is logged.
			List<string> errors = new List<string>();
			Application.LogCallback listen = (message, stackTrace, type) => { if (type == LogType.Error) errors.Add(message); };
			Application.logMessageReceived += listen;
			try
			{
				GameManager_P263_AL game = GamesAL1.Open<GameManager_P263_AL>();
				Assert.Equal("1/2", game.fraction2Top.text + "/" + game.fraction2Bot.text);
				Assert.True(GamesAL1.Answer(() => Pickles(game, game.pizza2_1)));
				// Two thirds asked, a shot missed, one third topped.
				Assert.Equal("2/3", game.fraction2Top.text + "/" + game.fraction2Bot.text);
				Assert.False(GamesAL1.Answer(() => { Miss(game); Pickles(game, game.pizza3_2); }));
				Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
				Assert.Equal("pepperoni on pizza 0/3, pickle on pizza 1/3, mushroom on pizza 0/3", GamesAL1.Answers[1].answer);
				Assert.Equal("2/3", game.correcttop2.text + "/" + game.correctbot2.text);
				AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Pickles(game)), "Show fractions of a pizza with toppings");
				Assert.Equal(0, EngineLoop.ExceptionCount);
				Assert.Empty(errors);
			}
			finally
			{
				Application.logMessageReceived -= listen;
			}
		}

		/// <summary>Once the level is open, drags the width, length and height sliders' thumbs from where they are drawn to these
		/// numbers, then taps submit where it is drawn.</summary>
		static void Build(GameManager_P319_AL game, int width, int length, int height)
		{
			Assert.True(EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "bool_Submitting"), 20f));
			GameScene.Slide(game.sliderX, (width + 0.5f) / 6f);
			GameScene.Slide(game.sliderZ, (length + 0.5f) / 6f);
			GameScene.Slide(game.sliderY, (height + 0.5f) / 6f);
			GameScene.AssertPressable(game.button_Submit_BoxCollider2D.gameObject);
			GameScene.Tap(game.button_Submit_BoxCollider2D.gameObject);
		}

		/// <summary>A fraction shown as its numerator and denominator labels.</summary>
		static string Fraction(Transform fraction)
		{
			return fraction.GetChild(0).GetComponent<UILabel>().text + "/" + fraction.GetChild(1).GetComponent<UILabel>().text;
		}

		[Fact]
		public void P319BuildsTheTowerOfTheFractionsOfABlock()
		{
			GameManager_P319_AL game = GamesAL1.Open<GameManager_P319_AL>();
			// 1/2, 2/2 and 3/2 of a block: 1 wide, 2 long, 3 high.
			Assert.Equal("1/2", Fraction(game.frac_X.GetChild(1)));
			Assert.True(GamesAL1.Answer(() => Build(game, 1, 2, 3)));
			Assert.Equal("6", game.cannon_Labels_Total.GetComponent<UILabel>().text);
			// 1/3, 2/3 and 3/3: one block too low.
			Assert.Equal("1/3", Fraction(game.frac_X.GetChild(1)));
			Assert.False(GamesAL1.Answer(() => Build(game, 1, 2, 2)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("Width: 1, Length: 2, Height: 2", GamesAL1.Answers[1].answer);
			Assert.Equal("1,2,3", string.Join(",", new[] { 0, 2, 4 }.Select(i => game.correctAnsDisplay.animStuff_Parent.GetChild(3).GetChild(i).GetComponent<UILabel>().text)));
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Build(game, 1, 1, 1)), "Place fractions greater than one on a number line");
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		/// <summary>Once the nets are dealt (none on the building, where one sent home would land), drags the one for the
		/// building (or another) from where it is drawn onto the building and lets go there (NGUI's press, drag and release,
		/// the contact from the colliders' overlap).</summary>
		static void PickNet(GameManager_P318_AL game, bool right)
		{
			Assert.True(EngineLoop.RunUntil(() => !game.bool_Submitting, 30f));
			Transform building = game.questions_Parent.GetChild(0);
			Assert.DoesNotContain(game.answers_Parent.Cast<Transform>(), n => n.GetComponent<Collider2D>().IsTouching(building.GetComponent<Collider2D>()));
			Transform net = game.answers_Parent.Cast<Transform>().First(n => (n.name == building.name) == right);
			Assert.True(GameScene.DragThrough(net.gameObject, building.gameObject, 1f, Vector2.zero, building.gameObject));
		}

		[Fact]
		public void P318PicksTheNetThatFoldsIntoTheBuilding()
		{
			GameManager_P318_AL game = GamesAL1.Open<GameManager_P318_AL>();
			Assert.Equal("Cube0", game.questions_Parent.GetChild(0).name);
			Assert.True(GamesAL1.Answer(() => PickNet(game, true)));
			Assert.Equal("Cube1", game.questions_Parent.GetChild(0).name);
			Assert.False(GamesAL1.Answer(() => PickNet(game, false)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("Correct net Wrong net", GamesAL1.Answers[0].answer + " " + GamesAL1.Answers[1].answer);
			Assert.Equal("Cube1", game.correctAnsDisplay.animStuff_Parent.GetChild(0).name);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => PickNet(game, false)), "Match nets to the cubes they fold into");
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		/// <summary>Once the farmer is ready, drags the selector over the cells (column, row) to dig them, then presses submit.</summary>
		static void Dig(GameManager_P296_AL game, params (int column, int row)[] cells)
		{
			Assert.True(EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "bool_Submitting"), 20f));
			// The finger held down on the field, the selector following it over each cell.
			Input.SetMouseButton(0, true);
			foreach ((int column, int row) in cells)
				Assert.True(GameScene.MoveOver(game.selector, Scene.Get<GameObject[,]>(game, "arr_GridPoints")[column, row]));
			Input.SetMouseButton(0, false);
			M1Games.TapButton(game.gameObject, "Button_Submit");
		}

		[Fact]
		public void P296FencesAFieldOfTheAreaAsked()
		{
			GameManager_P296_AL game = GamesAL1.Open<GameManager_P296_AL>();
			Assert.Equal("Area = 2 square units.", game.q_Label.text);
			Assert.True(GamesAL1.Answer(() => Dig(game, (2, 2), (3, 2))));
			// Area 3 asked, 2 fenced: 6 fences round it.
			Assert.Equal("Area = 3 square units.", game.q_Label.text);
			Assert.False(GamesAL1.Answer(() => Dig(game, (2, 2), (3, 2))));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("Area: 2 Perimeter: 6", game.area_Label.text + " " + game.peri_Label.text);
			Assert.Equal("Area: 2 Area: 2", GamesAL1.Answers[0].answer + " " + GamesAL1.Answers[1].answer);
			Assert.Equal(3, game.correctAnsDisplay.animStuff_Parent.Cast<Transform>().Count(point => point.GetChild(1).gameObject.activeSelf));
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Dig(game, (0, 0))), "Build shapes with a given area and perimeter");
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		/// <summary>Once the batteries are in, drags the one charged to the fraction asked (or another) onto the first machine and lets go.</summary>
		static void PlugIn(GameManager_P301_AL game, bool right)
		{
			Assert.True(EngineLoop.RunUntil(() => !game.bool_Submitting, 20f));
			string asked = GamesAL1.Question(game).question_param_1;
			Transform battery = game.battery_Parent.transform.Cast<Transform>().First(b => (Fraction(b.GetChild(3)) == asked) == right);
			GameScene.AssertOnScreen(battery.gameObject);
			GameScene.AssertOnScreen(game.machine1, GameScene.OffCentre);
			Assert.True(GameScene.DragThrough(battery.gameObject, game.machine1, 1f, GameScene.OffCentre, game.machine1));
		}

		[Fact]
		public void P301PicksTheBatteryOfTheTenthsTheMachineShowsInHundredths()
		{
			GameManager_P301_AL game = GamesAL1.Open<GameManager_P301_AL>();
			Assert.Equal("30/100", Scene.Get<UILabel>(game, "machine1UiLabelU").text + "/" + Scene.Get<UILabel>(game, "machine1UiLabelD").text);
			Assert.True(GamesAL1.Answer(() => PlugIn(game, true)));
			Assert.Equal("70/100", Scene.Get<UILabel>(game, "machine1UiLabelU").text + "/" + Scene.Get<UILabel>(game, "machine1UiLabelD").text);
			Assert.False(GamesAL1.Answer(() => PlugIn(game, false)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			// The example answer: the 7/10 battery for 70/100.
			Assert.Equal("7/10 70/100", Fraction(game.correctAnsDisplay.animStuff_Parent.GetChild(0).GetChild(2)) + " "
				+ Scene.Get<UILabel>(game, "correctAnsDisplay_ULabel1").text + "/" + Scene.Get<UILabel>(game, "correctAnsDisplay_DLabel1").text);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => PlugIn(game, false)), "Tenths and hundredths as equivalent fractions and their sums");
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		/// <summary>Above level 1, once the second part is in: the knob pressed where drawn and turned about its middle, a frame a
		/// step clockwise, until it shows the hundredths given; then submit tapped where drawn (held down while pressed).</summary>
		static void Dial(GameManager_P301_AL game, int hundredths)
		{
			Assert.True(EngineLoop.RunUntil(() => game.bool_Submitting, 5f) && EngineLoop.RunUntil(() => !game.bool_Submitting, 30f));
			GameScene.AssertPressable(game.knob);
			Vector3 middle = UICamera.mainCamera.WorldToScreenPoint(game.knob.transform.position);
			GameScene.Tap(game.knob, 0f, new Vector2(100f, 0f), () =>
			{
				for (int step = 1; step < 200 && game.a_LabelU.text != hundredths.ToString(); step++)
				{
					Input.SetMousePosition(GameScene.Aimed(middle + new Vector3(100f * Mathf.Cos(-0.05f * step), 100f * Mathf.Sin(-0.05f * step), 0f), "the knob's turn"));
					EngineLoop.RunFrames(1);
				}
			});
			Assert.Equal(hundredths + "/100", game.a_LabelU.text + "/" + game.a_LabelD.text);
			GameScene.AssertPressable(game.button_Submit);
			GameScene.Tap(game.button_Submit, 0f, GameScene.OffCentre, () => Assert.False(game.button_Submit.transform.GetChild(0).gameObject.activeSelf));
		}

		/// <summary>The two batteries of the question asked, in hundredths added.</summary>
		static int Hundredths(GameManager_P301_AL game)
		{
			dynamic question = GamesAL1.Question(game);
			return new[] { (string)question.question_param_1, (string)question.question_param_2 }.Sum(fraction => int.Parse(fraction.Split('/')[0]) * (fraction.EndsWith("/100") ? 1 : 10));
		}

		[Fact]
		public void P301AddsTheSecondBatteryOnTheKnobFromLevel2()
		{
			GameManager_P301_AL game = GamesAL1.Open<GameManager_P301_AL>();
			Assert.True(GamesAL1.Answer(() => PlugIn(game, true)));
			Assert.True(GamesAL1.Answer(() => PlugIn(game, true)));
			Assert.Equal(2, GamesAL1.Manager.GetCurrentDifficultyLevel());
			// The battery asked plugged in, the second machine takes it and a second battery: their sum dialled in hundredths.
			// Two right answers climb to level 3.
			for (int i = 0; i < 2; i++)
				Assert.True(GamesAL1.Answer(() => { PlugIn(game, true); Dial(game, Hundredths(game)); }));
			Assert.Equal(3, GamesAL1.Manager.GetCurrentDifficultyLevel());
			int sum = Hundredths(game);
			Assert.False(GamesAL1.Answer(() => { PlugIn(game, true); Dial(game, sum + 1); }));
			Assert.Equal(sum + 1 + "/100", GamesAL1.Answers.Last().answer);
			// The example answer's knob shows the sum.
			Assert.Equal(sum + "/100", Fraction(game.correctAnsDisplay.animStuff_Parent.GetChild(1).GetChild(1).GetChild(1)));
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		/// <summary>Once the answer panel is in, steps the answer with the up or down arrow (a tap each where it is drawn) to each
		/// number in turn, then taps submit where it is drawn.</summary>
		static void Share(GameManager_P313_AL game, params int[] answers)
		{
			Assert.True(EngineLoop.RunUntil(() => game.arrowdowncollider.enabled, 30f));
			foreach (int answer in answers)
			{
				int steps = answer - int.Parse(game.answerlabel.text);
				GameObject arrow = (steps > 0 ? game.arrowupcollider : game.arrowdowncollider).gameObject;
				for (int i = 0; i < System.Math.Abs(steps); i++)
					GameScene.Tap(arrow);
				Assert.Equal(answer.ToString(), game.answerlabel.text);
			}
			GameScene.AssertPressable(game.submitcollider.gameObject);
			GameScene.Tap(game.submitcollider.gameObject);
		}

		[Fact]
		public void P313SharesAUnitFractionOfCakeAmongTheCustomers()
		{
			GameManager_P313_AL game = GamesAL1.Open<GameManager_P313_AL>();
			// 1/2 of a cake shared by 2: each gets 1/4.
			Assert.Equal("1/2 2 1", game.qnumer.text + "/" + game.qdenom.text + " " + game.qwhole.text + " " + game.answerlabel.text);
			Assert.True(GamesAL1.Answer(() => Share(game, 4)));
			// 1/3 shared by 2 is not 1/5 (raised past it to 7, lowered to 5).
			Assert.Equal("1/3 2", game.qnumer.text + "/" + game.qdenom.text + " " + game.qwhole.text);
			Assert.False(GamesAL1.Answer(() => Share(game, 7, 5)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("4 5", GamesAL1.Answers[0].answer + " " + GamesAL1.Answers[1].answer);
			Assert.False(string.IsNullOrEmpty(GamesAL1.Answers[1].question_id));
			Assert.Equal("3 2 6", game.showcorrectquestionbase.text + " " + game.showcorrectquestionbasic.text + " " + game.showcorrectanswer.text);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Share(game, int.Parse(GamesAL1.Question(game).answer) + 1)), "Divide a unit fraction by a whole number");
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		/// <summary>The number a food shows (a sum, "3+4", on the hardest level).</summary>
		static int FoodNumber(Transform food)
		{
			return food.GetChild(0).GetChild(4).GetComponent<UILabel>().text.Split('+').Sum(int.Parse);
		}

		/// <summary>Waits for a food with an odd (or even) number to come along the belt and taps it where it is drawn, which
		/// throws it to the alien.</summary>
		internal static void Feed(GameManager_P204_AL game, bool odd)
		{
			Transform food = null;
			Assert.True(EngineLoop.RunUntil(() => (food = game.food_Spawner.transform.Cast<Transform>().FirstOrDefault(f => f.gameObject.activeSelf && FoodNumber(f) % 2 == (odd ? 1 : 0))) != null, 120f));
			GameScene.Tap(food.gameObject);
		}

		[Fact]
		public void P204FeedsTheAlienOddOrEvenNumbers()
		{
			GameManager_P204_AL game = GamesAL1.Open<GameManager_P204_AL>();
			Assert.Equal("Feed me odd numbers!", game.q_Label.text);
			Assert.True(GamesAL1.Answer(() => Feed(game, true)));
			Assert.False(GamesAL1.Answer(() => Feed(game, false)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal(0, int.Parse(GamesAL1.Answers[1].answer) % 2);
			Assert.Equal("That is not an odd number!", game.scientist.transform.GetChild(5).GetChild(0).GetComponent<UILabel>().text);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Feed(game, game.q_Label.text.Contains("even"))), "Odd and even numbers");
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		/// <summary>
		/// Fills each blank of the grid, the lower first, with the conveyor tile of its digit (for the first, when wrong, the digit
		/// above): waits for the tile to come along the belt under the blank's column, taps it where it is drawn, and lets it rise
		/// into the blank (the contacts made as its collider comes to overlap the cells'); then presses submit.
		/// </summary>
		static void Fill(GameManager_P193_AL game, bool right)
		{
			string question = GamesAL1.Question(game).question;
			GameObject[] cells = game.node_Parent.Cast<Transform>().Select(cell => cell.gameObject).ToArray();
			bool wrong = !right;
			foreach (Vector2 blank in game.list_Blanks.OrderByDescending(blank => blank.y))
			{
				int x = (int)blank.x, y = (int)blank.y;
				Transform cell = game.node_Parent.Find("Node [" + x + ", " + y + "]");
				string digit = ((question[y * 5 + x] - '0' + (wrong ? 1 : 0)) % 10).ToString();
				wrong = false;
				M1Games.TapUnder(() => game.answer_Parent.Find(digit), cell.gameObject, cells);
				Assert.Equal(digit, cell.GetChild(0).GetComponent<UILabel>().text);
			}
			M1Games.TapButton(game.gameObject, nameof(GameManager_P193_AL.SubmitAnswer));
		}

		[Fact]
		public void P193FillsTheBlanksOfTheColumnSum()
		{
			GameManager_P193_AL game = GamesAL1.Open<GameManager_P193_AL>();
			Assert.Equal("xxx12+xx15=xx27", GamesAL1.Question(game).question);
			// The first question's shown cells stand apart, and a press where each blank is drawn meets it.
			Transform[] cells = game.node_Parent.Cast<Transform>().Where(cell => cell.gameObject.activeSelf).ToArray();
			Assert.Equal(cells.Length, cells.Select(cell => cell.localPosition).Distinct().Count());
			foreach (Vector2 blank in game.list_Blanks)
				GameScene.AssertPressable(game.node_Parent.Find("Node [" + blank.x + ", " + blank.y + "]").gameObject);
			Assert.True(GamesAL1.Answer(() => Fill(game, true)));
			Assert.Equal("12+15 = 27", GamesAL1.Answers[0].answer);
			Assert.Equal("xxx21+xx34=xx55", GamesAL1.Question(game).question);
			Assert.False(GamesAL1.Answer(() => Fill(game, false)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			// The correct-answer window (closed again, hidden) showed the sum's digits.
			Assert.Equal("213455", string.Concat(game.correctAnsDisplay.animStuff_Parent.GetChild(0).GetComponentsInChildren<UILabel>(true).Select(l => l.text)));
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Fill(game, false)), "Add and subtract in columns");
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		/// <summary>Draws the selection box over this many ores on the grid (a block of them from its top left corner, as many
		/// rows as it takes), pressing the touch area where the first is drawn and letting go over the last: they load into
		/// the train.</summary>
		static void Select(GameManager_P234_AL game, int count)
		{
			Assert.True(EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "bool_Submitting"), 30f));
			int columns = Enumerable.Range(1, 11).Last(c => count % c == 0 && count / c <= 8);
			GameObject[] ores = game.ore_Parent.transform.Cast<Transform>().Select(ore => ore.gameObject).ToArray();
			Selecting.Draw(game.touchArea, game.selector, ores[0], ores[(count / columns - 1) * 11 + columns - 1], ores);
		}

		/// <summary>Loads the train for the first product, then for the second (the factors swapped), and taps submit where drawn.</summary>
		static void Load(GameManager_P234_AL game, int first, int second)
		{
			Select(game, first);
			Select(game, second);
			Assert.True(EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "bool_Submitting"), 30f));
			GameScene.Tap(game.button_Submit);
		}

		[Fact]
		public void P234LoadsTheOreOfBothOrdersOfTheFactors()
		{
			GameManager_P234_AL game = GamesAL1.Open<GameManager_P234_AL>();
			UILabel question = game.question_Object.transform.GetChild(1).GetComponent<UILabel>();
			Assert.Equal("2x1=?", question.text);
			GameScene.AssertPressable(game.button_Reset);
			Assert.True(GamesAL1.Answer(() => Load(game, 2, 2)));
			Assert.Equal("3x2=?", question.text);
			// 3 x 2 loaded right, then 2 x 3 one short.
			Assert.False(GamesAL1.Answer(() => Load(game, 6, 5)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("3x2=?\n2x3=? 6", game.correctAnsDisplay.corrAnsUi_qLabel().text + " " + game.correctAnsDisplay.animStuff_Parent.GetChild(0).GetComponent<UILabel>().text);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Load(game, int.Parse(GamesAL1.Question(game).answer), int.Parse(GamesAL1.Question(game).answer) + 1)), "Multiply two and three factors");
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void P234AndP273RecordTheWrongAnswerThePlayerGave()
		{
			// P234: 2 x 1 loaded right, then 3 x 2 and 2 x 3 one short: the train's 5 is recorded, not the product 6.
			GameManager_P234_AL ore = GamesAL1.Open<GameManager_P234_AL>();
			Assert.True(GamesAL1.Answer(() => Load(ore, 2, 2)));
			Assert.False(GamesAL1.Answer(() => Load(ore, 6, 5)));
			Assert.Equal("5", GamesAL1.Answers[GamesAL1.Answers.Count - 1].answer);
			// P273: 2 x 1/3 charged right, then one half for 3 x 1/4: the half is recorded, not the three quarters.
			GameManager_P273_AL reactor = GamesAL1.Open<GameManager_P273_AL>();
			Assert.True(GamesAL1.Answer(() => Charge(reactor, 0, 2)));
			Assert.False(GamesAL1.Answer(() => Charge(reactor, 1)));
			Assert.Equal("0.5", GamesAL1.Answers[GamesAL1.Answers.Count - 1].answer);
		}

		/// <summary>
		/// For each carriage in turn: taps it where drawn to make it the target (the first is at the start), draws the selection
		/// box from the touch area over this many passengers still on the platform and lets go; they walk to the carriage and
		/// board it as each reaches it. Then taps submit where drawn.
		/// </summary>
		static void Board(GameManager_P208_AL game, params int[] counts)
		{
			System.Func<bool> ready = () => !Scene.Get<bool>(game, "bool_Submitting") && !game.isPassengerMoving;
			Assert.True(EngineLoop.RunUntil(ready, 30f));
			Selecting.Board(game.transform.Find("touchArea").gameObject, game.selector, game.passenger_Parent.transform, game.arr_Carriages, ready, counts);
			GameScene.Tap(game.button_Submit);
		}

		[Fact]
		public void P208SharesThePassengersEquallyAmongTheCarriages()
		{
			GameManager_P208_AL game = GamesAL1.Open<GameManager_P208_AL>();
			UILabel question = game.question_Object.transform.GetChild(1).GetComponent<UILabel>();
			Assert.True(EngineLoop.RunUntil(() => question.text == "6 ÷ 2", 30f));
			// The adaptive manager times the answer from when the question is ready.
			Assert.True(EngineLoop.RunUntil(() => Scene.Get<float>(GamesAL1.Manager, "questionStartedTime") > 0f, 5f));
			Assert.True(GamesAL1.Answer(() => Board(game, 3, 3)));
			// Each train's carriage is recorded.
			Assert.Equal("3, 3", GamesAL1.Answers[0].answer);
			Assert.True(EngineLoop.RunUntil(() => question.text == "8 ÷ 4", 30f));
			// The last of the four carriages left empty.
			Assert.False(GamesAL1.Answer(() => Board(game, 2, 2, 2)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("8÷4 2", game.correctAnsDisplay.corrAnsUi_qLabel().text + " " + game.correctAnsDisplay.animStuff_Parent.GetChild(1).GetChild(2).GetChild(0).GetComponent<UILabel>().text);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Board(game, 1)), "Share people equally among carriages");
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void P208SetsUpServedQuestionsInNormalMode()
		{
			// Normal mode on served questions, the tutorial skipped: a player on difficulty 2 gets 6 people for 2 carriages.
			Scene.Fresh();
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(208, 2, string.Join(",", Enumerable.Repeat("{\"id\":\"1\",\"question_param_1\":\"6\",\"question_param_2\":\"2\",\"difficulty\":\"2\"}", 5)))))
			{
				GameSetting.ChangeDomainName(server.Url);
				GameManager_P208_AL game = GameScene.Open<GameManager_P208_AL>(questionsServed: true);
				GameScene.SkipTutorial();
				UILabel question = game.question_Object.transform.GetChild(1).GetComponent<UILabel>();
				Assert.True(EngineLoop.RunUntil(() => question.text == "6 ÷ 2", 30f), "the served question was not set up");
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		/// <summary>
		/// Boards this many passengers into each carriage in turn as a user does (Selecting.Board: each carriage but the first
		/// tapped where drawn, the selection box, which takes the press anywhere, drawn over the passengers, who walk into the
		/// carriage), then taps submit where drawn.
		/// </summary>
		static void Board(GameManager_P208_AL_New game, params int[] counts)
		{
			GameObject[] carriages = new[] { game.train1, game.train2 }.SelectMany(train => train.Cast<Transform>().Skip(1)).Where(c => c.gameObject.activeSelf).Select(c => c.gameObject).ToArray();
			System.Func<bool> ready = () => !GameManager_P208_AL_New.GetBoolSubmitting();
			Selecting.Board(null, game.selector, game.passenger_Parent, carriages, ready, counts);
			Assert.True(EngineLoop.RunUntil(ready, 30f));
			M1Games.TapButton(game.gameObject, "Button_Submit");
		}

		[Fact]
		public void P208NewSharesThePassengersEquallyAmongTheCarriages()
		{
			GameManager_P208_AL_New game = GamesAL1.Open<GameManager_P208_AL_New>();
			Assert.Equal("6 ÷ 2", game.q_Label.text);
			Assert.True(GamesAL1.Answer(() => Board(game, 3, 3)));
			Assert.Equal("3", GamesAL1.Answers[0].answer);
			Assert.Equal("8 ÷ 4", game.q_Label.text);
			// Two in each carriage but the last, which gets one.
			Assert.False(GamesAL1.Answer(() => Board(game, 2, 2, 2, 1)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal("1", GamesAL1.Answers[1].answer);
			Assert.Equal("2", game.correctAnsDisplay.animStuff_Parent.GetChild(1).GetChild(2).GetChild(0).GetComponent<UILabel>().text);
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Board(game, 1)), "Share people equally among carriages");
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		static double Value(Transform part)
		{
			return GameManager_P220_AL.Evaluate(part.GetChild(0).GetComponent<UILabel>().text);
		}

		/// <summary>Drags the thruster from where the screen shows it onto the port (it touches the ports it passes over), the
		/// pointer kept on the screen, and lets go: it docks on the port in this one drag and snaps in.</summary>
		static void Plug(RocketEnginNear_Thruster_AL thruster, Transform port, GameObject[] ports)
		{
			Rect screen = new Rect(0f, 0f, Screen.width, Screen.height);
			Assert.True(screen.Contains(UICamera.mainCamera.WorldToScreenPoint(thruster.transform.position)));
			Assert.True(GameScene.DragThrough(thruster.gameObject, port.gameObject, 1f, GameScene.OffCentre, ports));
			Assert.True(screen.Contains(Input.mousePosition));
			Assert.Same(port, thruster.transform.parent);
			EngineLoop.Run(1f);
		}

		/// <summary>Plugs each thruster the astronaut hands over into the empty port of equal value (when wrong, of another value).</summary>
		static void Fit(GameManager_P220_AL game, bool right)
		{
			List<Transform> empty;
			while ((empty = game.list_Ports.Select(p => p.transform).Where(p => p.gameObject.activeSelf && !p.GetChild(p.childCount - 1).name.Contains("Thruster")).ToList()).Count > 0)
			{
				Transform thruster = null;
				Assert.True(EngineLoop.RunUntil(() => !game.bool_Submitting && (thruster = game.thrusters_Parent.transform.Cast<Transform>().FirstOrDefault(t => t.gameObject.activeSelf)) != null, 30f));
				Transform match = empty.FirstOrDefault(p => Value(p) == Value(thruster));
				Plug(thruster.GetComponent<RocketEnginNear_Thruster_AL>(), right ? match : empty.FirstOrDefault(p => p != match) ?? match, game.list_Ports.Where(p => p.activeSelf).ToArray());
			}
		}

		[Fact]
		public void P220PlugsTheThrustersOfEqualValueIntoThePorts()
		{
			GameManager_P220_AL game = GamesAL1.Open<GameManager_P220_AL>();
			Assert.Equal("2+3 3+3", string.Join(" ", game.list_Ports.Where(p => p.activeSelf).Select(p => p.transform.GetChild(0).GetComponent<UILabel>().text).OrderBy(t => t)));
			Assert.True(GamesAL1.Answer(() => Fit(game, true)));
			Assert.Equal("5+2 6+2", string.Join(" ", game.list_Ports.Where(p => p.activeSelf).Select(p => p.transform.GetChild(0).GetComponent<UILabel>().text).OrderBy(t => t)));
			// Two right go up to three ports; that question lost goes back down to two, and the thruster docked in the third
			// port, now hidden, is no spare: the next round still hands each thruster out.
			Assert.True(GamesAL1.Answer(() => Fit(game, true)));
			Assert.Equal(3, game.list_Ports.Count(p => p.activeSelf));
			Assert.False(GamesAL1.Answer(() => Fit(game, false)));
			Assert.Equal("Find The Equal Parts", game.correctAnsDisplay.corrAnsUi_qLabel().text);
			Assert.False(GamesAL1.Answer(() => Fit(game, false)));
			Assert.Equal(2, GamesAL1.Manager.GetNumberOfLives());
			Assert.Equal(2, game.list_Ports.Count(p => p.activeSelf));
			Assert.True(GamesAL1.Answer(() => Fit(game, true)));
			AdaptiveLearningPlay.AssertGameOver(GamesAL1.RunToEnd(() => Fit(game, false)), "Match expressions of equal value");
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}
	}
}
