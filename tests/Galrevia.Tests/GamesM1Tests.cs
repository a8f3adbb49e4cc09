/*
 * Plays group M1's games through their own managers, one xUnit fact for each game or case. Most
 * facts serve questions from a LocalServer, open the game's scene and answer as a player would:
 * taps, drags, knob turns or handler calls. They then check the feedback cards, the score label,
 * the result posted to the server and the result page. The engine runs under EngineLoop, so every
 * wait is in seconds or frames of game time. Each step waits for the state the next one needs
 * before acting. The facts share the "engine" collection, so they run one at a time on the same
 * engine.
 */
using System.Collections.Generic;
using System.Linq;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	/// <summary>The games of group M1, each on its own manager, opened in its scene as the player does.</summary>
	[Collection("engine")]
	public class GamesM1Tests
	{
		/// <summary>
		/// Builds two sums out of the hexagons on the board and submits each one. The true sum
		/// shows the correct image; the false one shows the wrong image, hides the correct image
		/// left over from the first sum, and empties the built sum's label.
		/// </summary>
		[Fact]
		public void HexSumIsJudgedOnSubmit()
		{
			GameManagerP_Hex game = M1Games.Open<GameManagerP_Hex>();
			// Each hexagon of the sum pressed where it is drawn, at a user's aim off its centre.
			void Tap(string symbols)
			{
				// Each character picks the first HexScript whose myName is that character, so the
				// board needs a hexagon for every symbol used. "4=2*3" looks up 4, =, 2, * and 3
				// in that order.
				foreach (char symbol in symbols)
					GameScene.Tap(game.GetComponentsInChildren<HexScript>().First(hex => hex.myName == symbol.ToString()).gameObject, 0f, GameScene.OffCentre);
			}
			Tap("2+3=5");
			Assert.Equal("2+3=5", M1Games.Text(game.lblSumStr));
			M1Games.TapButton(game.gameObject, nameof(GameManagerP_Hex.submit));
			EngineLoop.Run(0.1f);
			Assert.True(game.imgCorrect.activeSelf);
			// 4=2*3 is false, since 2*3 is 6. The same submit handler now shows the wrong image,
			// and the label is asserted empty afterwards.
			Tap("4=2*3");
			M1Games.TapButton(game.gameObject, nameof(GameManagerP_Hex.submit));
			EngineLoop.Run(0.1f);
			Assert.True(game.imgWrong.activeSelf);
			Assert.False(game.imgCorrect.activeSelf);
			Assert.Equal("", M1Games.Text(game.lblSumStr));
		}

		[Fact]
		public void TrueOrFalseRaceScoresAndEndsWhenTheTimeIsUp()
		{
			GameManagerP00 game = M1Games.Open<GameManagerP00>();
			M1Games.TapButton(game.gameObject, nameof(GameManagerP00.startGame));
			// The race does not start at once: 9.1 s after startGame the first question label
			// reads "1 + 2 = 2 + 1".
			EngineLoop.Run(9.1f);
			Assert.Equal("1 + 2 = 2 + 1", M1Games.Text(game.lblQuestion));
			// 1 + 2 = 2 + 1 holds, so True is right: the friendly score goes from 0 to 1 and the
			// correct image shows straight away, before any wait.
			M1Games.TapButton(game.btnTrue, nameof(GameManagerP00.pressedTrue));
			Assert.Equal("1", M1Games.Text(game.lblScoreFriendly));
			Assert.True(game.imgCorrect.activeSelf);
			EngineLoop.Run(1f);
			Assert.Equal("3 + 4 = 4 - 3", M1Games.Text(game.lblQuestion));
			// 3 + 4 = 4 - 3 does not hold (7 against 1), so True is wrong. The friendly score
			// falls from 1 back to 0 and the wrong image shows.
			M1Games.TapButton(game.btnTrue, nameof(GameManagerP00.pressedTrue));
			Assert.Equal("0", M1Games.Text(game.lblScoreFriendly));
			Assert.True(game.imgWrong.activeSelf);
			// 30 more seconds run the clock out. The end panel and the lose label show, and the
			// timer label reads 0.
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
			// The credit button slides the credit panel in. After 1.1 s it is active at local
			// position zero and the menu is hidden. The back button then swaps them at once, with
			// no wait before the asserts.
			M1Games.TapButton(game.menuPanel, nameof(EscapeRoomScriptManager.CreditButtonFunction));
			EngineLoop.Run(1.1f);
			Assert.True(game.creditPanel.activeSelf);
			Assert.False(game.menuPanel.activeSelf);
			Assert.Equal(Vector3.zero, game.creditPanel.transform.localPosition);
			M1Games.TapButton(game.creditPanel, nameof(EscapeRoomScriptManager.BackMenuFromCreditFunction));
			Assert.True(game.menuPanel.activeSelf);
			Assert.False(game.creditPanel.activeSelf);
		}
	
		[Fact]
		public void CellCloningJudgesTheClonesAndPostsTheResult()
		{
			// Every question has 3 rows, 3 columns and 3 boxes, and 3 is its answer. The right
			// choice clones nine flies, matching the nine slots checked below.
			string question = "{\"id\":\"7\",\"answer\":\"3\",\"option_rows\":3,\"option_columns\":3,\"option_boxes\":3}";
			using (LocalServer server = M1Games.Serve("120", GamesN1.FiveOf(question)))
			{
				// The loading panel is waited out before the prompt's go-to-game handler is
				// called. The 2 s after it let the first question's numbers come up before they
				// are looked up by name.
				GameManagerP120 game = M1Games.Open<GameManagerP120>(false);
				M1Games.Loaded(game.panelLoading);
				M1Games.TapButton(game.panel_TutorialConfirm, nameof(GameManagerP120.Panel_ToGame));
				EngineLoop.Run(2f);
				PanelFeedbackScript feedback = game.panelFeedbackCard.GetComponent<PanelFeedbackScript>();
				// A number is chosen by dragging it from its row onto the machine's slot; let go halfway (the nearest, the
				// middle one), it bounces back to its place, unchosen.
				GameObject Choice(string number) => game.questionSlotArr.First(choice => choice.name == number);
				void Choose(string number) => GameScene.DragOnto(Choice(number), game.topSlot.transform.position);
				// The 3's local position is kept before the half drag, so that its return to the
				// row can be compared exactly.
				GameObject three = Choice("3");
				Vector3 row = three.transform.localPosition;
				// Lerp at 0.5 gives the midpoint between the 3's world position and the slot's.
				// After 0.5 s the 3 must be back at the kept position, and the slot must still be
				// hidden.
				GameScene.DragOnto(three, Vector3.Lerp(three.transform.position, game.topSlot.transform.position, 0.5f));
				EngineLoop.Run(0.5f);
				Assert.Equal(row, three.transform.localPosition);
				Assert.False(game.topSlot.activeSelf);
				// This time the 3 is dropped on the slot itself. Since 3 is the answer, this
				// starts the cloning that the next asserts wait for.
				Choose("3");
				// Nine clones, each flying to its own slot of the grid; the last, dragged from there onto the fence (a little past
				// it, as it keeps flying back to its slot while held), dies there when its own collider meets the fence's: its
				// heaven ring shows only then.
				Assert.True(EngineLoop.RunUntil(() => Enumerable.Range(0, 9).All(i => game.fliesArr[i].transform.position == game.fliesSlotArr[i].transform.position), 10f));
				// Counting distinct world positions among the first nine flies: a result of 9
				// means no two clones share a slot.
				Assert.Equal(9, game.fliesArr.Take(9).Select(each => each.transform.position).Distinct().Count());
				// The flies not cloned wait off the screen: each of the nine is pressed where it is drawn.
				Assert.Equal(9, GameScene.PressedWhereDrawn());
				P120_FlieScript fly = game.fliesArr[8].GetComponentInChildren<P120_FlieScript>();
				Assert.False(fly.heavenRing.activeSelf);
				GameObject fence = GameObject.Find("dieFence");
				// The drag runs to 1.2 of the way to the fence, past it. It must report success,
				// and afterwards the fly shows its heaven ring and has lost isPermissionToFly.
				Assert.True(GameScene.DragThrough(fly.gameObject, fence, 1.2f, GameScene.OffCentre, fence));
				Assert.True(fly.heavenRing.activeSelf && !fly.isPermissionToFly);
				// The first question scores 1000 within 15 s and shows the correct card. The 5 s
				// after that let the next question come up before the wrong choice of 1.
				Assert.True(EngineLoop.RunUntil(() => M1Games.Text(game.lblUserScore) == "1000", 15f));
				Assert.True(feedback.correctCard.activeSelf);
				EngineLoop.Run(5f);
				Choose("1");
				Assert.True(EngineLoop.RunUntil(() => feedback.wrongCard.activeSelf, 15f));
				Assert.Equal("3", M1Games.Text(game.lblStepThreeCounter));
				// The last three questions are each answered 3. The first waits 7 s after the
				// wrong answer's feedback; the other two wait 15 s each for the round before to
				// finish.
				for (int i = 0; i < 3; i++)
				{
					EngineLoop.Run(i == 0 ? 7f : 15f);
					Choose("3");
				}
				// The posted result must carry score 19015 and the second answer, 1, marked
				// correct 0. The game panel is closed by then, and the result page shows 19015 at
				// 80%: four right of five.
				string result = M1Games.PostedResult(server, "120", 30f);
				Assert.Contains("\"score\":\"19015\"", result);
				Assert.Contains("\"answer\":\"1\",\"correct\":\"0\"", result);
				Assert.False(game.panelGame.activeSelf);
				M1Games.ResultPageShows("19015", "80%");
			}
		}
	
		[Fact]
		public void NumberLineUfoRescuesAtTheRightDistance()
		{
			// Every question asks to fly 3 on a ruler from 0 up to a total of 10, with answer 3.
			string question = "{\"id\":\"3\",\"question\":\"Fly 3\",\"option_from\":\"0\",\"option_until_total\":10,\"answer\":\"3\",\"ruler_type\":\"1\"}";
			using (LocalServer server = M1Games.Serve("18", GamesN1.FiveOf(question)))
			{
				GameManagerP18 game = M1Games.Open<GameManagerP18>(false, 0f);
				M1Games.Loaded(game.panelLoading);
				// The prompt's tutorial button tapped where it is drawn.
				M1Games.TapButton(game.panel_TutorialConfirm, nameof(GameManagerP18.Panel_ToTutorial));
				// The question label joins the text with its start point: "Fly 3" from "0" reads
				// "Fly 3 from 0".
				Assert.Equal("Fly 3 from 0", M1Games.Text(game.lblQuestion));
				Assert.True(game.list_TutorialSteps[0].activeSelf);
				PanelFeedbackScript feedback = game.panelFeedback2.GetComponent<PanelFeedbackScript>();
				// The saucer, back at the line's start, flown to the mark where it is drawn, submit tapped where it is drawn.
				void Fly(int mark)
				{
					EngineLoop.Run(0.5f);
					// The mark is divided by game.total and passed as the share of the way from
					// startPoint to endPoint. A tap off centre on submit then follows.
					GamesN1.FlyTo(game.ufo, game.startPoint.transform, game.endPoint.transform, mark / game.total);
					EngineLoop.Run(0.3f);
					GameScene.Tap(game.btnSubmit, 0f, GameScene.OffCentre);
				}
				// The tutorial's try again after a wrong answer, then a right one ends it unscored: the round's timer runs.
				Fly(5);
				// A wrong mark in the tutorial does not end it; it moves the tutorial on to its
				// second step, where the right mark is tried.
				Assert.True(EngineLoop.RunUntil(() => game.list_TutorialSteps[1].activeSelf, 10f));
				Fly(3);
				Assert.True(EngineLoop.RunUntil(() => feedback.correctCard.activeSelf, 10f));
				UI2DSprite timer = game.fillTimer.GetComponent<UI2DSprite>();
				Assert.True(EngineLoop.RunUntil(() => timer.fillAmount < 1f, 10f));
				Assert.DoesNotContain(game.list_TutorialSteps, step => step.activeSelf);
				// The tutorial's right answer shows the correct card but leaves the score label
				// empty, and the fill timer starts going down.
				Assert.Equal("", M1Games.Text(game.lblUserScore));
				Fly(3);
				// Right after flying to 3, the saucer stands at local x -200. The exact float is
				// compared, so the flight must end on that point.
				Assert.Equal(-200f, game.ufo.transform.localPosition.x);
				Assert.True(EngineLoop.RunUntil(() => feedback.correctCard.activeSelf, 10f));
				Assert.True(EngineLoop.RunUntil(() => M1Games.Text(game.lblUserScore) == "1000", 5f));
				EngineLoop.Run(1f);
				// 10 is the far end of the ruler, not 3. The second scored question is judged
				// wrong and is later found in the result as answer 10, correct 0.
				Fly(10);
				Assert.True(EngineLoop.RunUntil(() => feedback.wrongCard.activeSelf, 10f));
				EngineLoop.Run(4f);
				// The other three of the five questions, right.
				for (int i = 0; i < 3; i++)
				{
					Fly(3);
					EngineLoop.Run(9f);
				}
				string result = M1Games.PostedResult(server, "18", 10f);
				Assert.Contains("\"answer\":\"10\",\"correct\":\"0\"", result);
				// Four scored questions right give 4000 on the game's label. The result page shows
				// a score of 20081 and 80%.
				Assert.Equal("4000", M1Games.Text(game.lblUserScore));
				M1Games.ResultPageShows("20081", "80%");
			}
		}
	
		[Fact]
		public void ShapeTrueOrFalseCardsComeFromTheBundledQuestionsAndFillTheProgressBar()
		{
			// Collects only the log messages "Right" and "Wrong" that the game writes as it
			// judges. They are this test's record of each judgement, in order.
			List<string> judged = new List<string>();
			Application.LogCallback listen = (message, stackTrace, type) => { if (message == "Right" || message == "Wrong") judged.Add(message); };
			// The callback is removed in finally, so an assert that fails does not leave it
			// collecting messages from later tests.
			Application.logMessageReceived += listen;
			try
			{
				// No server is started, and the cards' texts must be among the five listed, the
				// bundled questions.
				GameManagerP03_1 game = M1Games.Open<GameManagerP03_1>(true, 1f);
				UISlider progress = game.progressBar.GetComponent<UISlider>();
				for (int answer = 0; answer < 5; answer++)
				{
					Assert.Contains(M1Games.Text(game.lblQuestion), new[] { "This shape has 4 equal sides.", "Half of this circle is shaded.",
						"This triangle has 4 corners.", "One third of the bar is shaded.", "The clock shows 3 o'clock." });
					// currentAnswer is read from the game's private state, so the test knows which
					// button is right for the card now shown.
					bool cardIsTrue = Scene.Get<string>(game, "currentAnswer") == "TRUE";
					// Every answer is right except the second. For answer 0 on a TRUE card, true
					// != true is false, so True is tapped. For answer 1 the right side is false,
					// so a TRUE card gets False and a FALSE card gets True.
					if (cardIsTrue != (answer != 1))
						M1Games.TapButton(game.btnFalse, nameof(GameManagerP03_1.asnwerFalse));
					else
						M1Games.TapButton(game.btnTrue, nameof(GameManagerP03_1.answerTrue));
					EngineLoop.Run(1f);
				}
				// The log holds the one wrong answer at the second card. userAnswerCount is 5, and
				// the progress bar's value lies between 0.95 and 1.
				Assert.Equal(new[] { "Right", "Wrong", "Right", "Right", "Right" }, judged);
				Assert.Equal(5, game.userAnswerCount);
				Assert.InRange(progress.value, 0.95f, 1f);
				Assert.NotNull(game.imgQuestion.GetComponent<UITexture>().mainTexture);
			}
			finally
			{
				Application.logMessageReceived -= listen;
			}
		}
	
		[Fact]
		public void PictureTrueOrFalsePlaysTheBundledQuestionsWhenTheServerHasNoneAndPostsToItsPlanet()
		{
			// Scene.Fresh, then a ServerStandIn that records every request path in its store. The
			// using declaration disposes it at the end of the method.
			Scene.Fresh();
			using Galrevia.GameServer.Server server = ServerStandIn.Start();
			GameManagerP03_i game = M1Games.Open<GameManagerP03_i>(false, 0f);
			M1Games.Loaded(game.panelLoading);
			Assert.True(game.panelStory.activeSelf);
			JsonResponseP03_i questions = Scene.Get<JsonResponseP03_i>(game, "sQuestions");
			// The questions the game holds name planet 141. The same id must appear in both the
			// GET and the POST paths checked below.
			Assert.Equal("141", questions.data.planet.id);
			PanelFeedbackScript feedback = game.panelFeedback.GetComponent<PanelFeedbackScript>();
			for (int i = 0; i < 5; i++)
			{
				EngineLoop.Run(1f);
				Assert.Equal(questions.data.questions[i].question, M1Games.Text(game.lblQuestion));
				// True is tapped when "the card's answer is TRUE" matches i != 1, so every
				// question is answered right but the second.
				if ((questions.data.questions[i].answer == "TRUE") == (i != 1))
					M1Games.TapButton(game.btnTrue, nameof(GameManagerP03_i.selectTrue));
				else
					M1Games.TapButton(game.btnFalse, nameof(GameManagerP03_i.selectFalse));
				EngineLoop.Run(0.5f);
				Assert.True(i == 1 ? feedback.wrongCard.activeSelf : feedback.correctCard.activeSelf);
				EngineLoop.Run(1.6f);
				// The score after each question: 1000 after the first, still 1000 after the wrong
				// second, then 2000, 3000 and 4000. That is i × 1000 from i = 2 on, which the
				// expression reproduces.
				Assert.Equal((i == 0 ? 1000 : i * 1000).ToString(), M1Games.Text(game.lblUserScore));
			}
			M1Games.ResultPageShows("19000", "80%");
			// The only game/play requests are the questions fetched and the result posted, both
			// for planet 141, in that order.
			Assert.Equal(new[] { "GET game/play/141/request", "POST game/play/141/result" }, server.Store.Requests.Where(path => path.Contains("game/play")));
			// Each stored answer pairs its question id with correct 1, except the second
			// question's, which carries 0.
			Assert.Equal(questions.data.questions.Select(q => q.id + " " + (q == questions.data.questions[1] ? "0" : "1")),
				Scene.Get<List<AnswerP03_i>>(game, "userAnswerArr").Select(a => a.question_id + " " + a.correct));
		}
	
		[Fact]
		public void PlanetMenuOfflineShowsEachPlanetsStarsFromItsSavedDifficulty()
		{
			Scene.Fresh();
			// The domain is changed and planet 105's difficulty saved as 3 before the menu opens,
			// so the menu reads them as it starts.
			GameSetting.ChangeDomainName("http://127.0.0.1:9/developers/api/");
			GameSetting.SetPlanetDiff("105", "3");
			GameManagerPlanetMenu menu = M1Games.Open<GameManagerPlanetMenu>(false, 0f);
			// The panel shown is the system the scene sets (here the first, add and subtract).
			Assert.True(menu.planetPanelAddSub.activeSelf);
			Assert.False(menu.planetPanelArea51.activeSelf);
			PanelStarScript[] planets = menu.planetsArr.Select(p => p.GetComponent<PanelStarScript>()).ToArray();
			Assert.Equal(new[] { "105", "106" }, planets.Select(planet => planet.planetID));
			EngineLoop.Run(1f);
			// After 1 s, planet 105 with difficulty 3 lights the first two of its three stars.
			// Planet 106 lights none.
			Assert.Equal(new[] { true, true, false }, planets[0].starObjects.Select(star => star.activeSelf));
			Assert.Equal(new[] { false, false, false }, planets[1].starObjects.Select(star => star.activeSelf));
		}
	
		[Fact]
		public void SmartShoppingJudgesTheBasketDroppedIn()
		{
			// Every question asks for one Apple on a budget of 20; item slots 2 to 4 are empty
			// with 0 wanted.
			string question = "{\"id\":\"9\",\"essential_item_1\":\"Apple\",\"item_number_1\":\"1\",\"essential_item_2\":\"\",\"item_number_2\":\"0\","
				+ "\"essential_item_3\":\"\",\"item_number_3\":\"0\",\"essential_item_4\":\"\",\"item_number_4\":\"0\",\"budget\":\"20\"}";
			// The questions and the price list travel together in one object. The list puts an
			// Apple at 3 and Milk at 5.
			string questions = "{\"question\":" + GamesN1.FiveOf(question) + ",\"price_list\":[{\"item_name\":\"Apple\",\"item_price\":3},{\"item_name\":\"Milk\",\"item_price\":5}]}";
			using (LocalServer server = M1Games.Serve("124", questions))
			{
				GameManagerP124 game = M1Games.Open<GameManagerP124>(false);
				P11_PanelFeedbackScript feedback = game.panelFeedbackCard.GetComponent<P11_PanelFeedbackScript>();
				// Here the tutorial is closed before the loading panel is waited out, the reverse
				// of the other server tests.
				M1Games.TapButton(game.panelTutorial, nameof(GameManagerP124.doneTutorial));
				M1Games.Loaded(game.panelLoading);
				Assert.Equal("20", M1Games.Text(game.lblBudget));
				Assert.Equal("0/1", M1Games.Text(game.buyItemLabelArr[0]));
				// The items in play are the shelf's: the apple and milk they are copied from stand nowhere.
				Assert.All(Object.FindObjectsOfType<SmartShopItemScript>(), item => Assert.Contains(item.gameObject, Scene.Get<List<GameObject>>(game, "shoppingItems")));
				// Each of the twelve on the shelf is pressed where it is drawn, none stacked on another.
				Scene.Get<List<GameObject>>(game, "shoppingItems").ForEach(item => GameScene.AssertPressable(item));

				// An apple and another item dragged from the shelf into the basket (let go apart there), the other one dragged
				// back to its place on the shelf; submit tapped where it is drawn.
				List<GameObject> shelf = Scene.Get<List<GameObject>>(game, "shoppingItems").ToList();
				// other is the first shelf item that is not the apple. Both prices are read from
				// the items' own scripts, so the balance checks hold whichever item it is.
				GameObject apple = shelf.Find(item => item.name == "Apple"), other = shelf.Find(item => item != apple);
				int[] prices = { apple.GetComponent<SmartShopItemScript>().price, other.GetComponent<SmartShopItemScript>().price };
				// Both land in the basket and are parented to it. With the apple at 3 and, say,
				// milk at 5, the balance reads 20 - 3 - 5 = 12.
				GameScene.DragThrough(apple, game.parentBucket, 1f, new Vector2(-80f, 0f), game.parentBucket);
				GameScene.DragThrough(other, game.parentBucket, 1f, new Vector2(80f, 0f), game.parentBucket);
				Assert.All(new[] { apple, other }, item => Assert.Same(game.parentBucket.transform, item.transform.parent));
				Assert.Equal((20 - prices[0] - prices[1]).ToString(), M1Games.Text(game.lblBalance));
				// The item is dragged to the shelf position its own index names. It is parented
				// back to the shelf block, the apple's need label reads 1/1, and the balance is 20
				// less the apple's price: 17 with the apple at 3.
				GameScene.DragThrough(other, game.parentBlock.GetComponent<BlockScriptP124>().posArr[other.GetComponent<SmartShopItemScript>().index], 1f, Vector2.zero, game.parentBucket);
				Assert.Same(game.parentBlock.transform, other.transform.parent);
				Assert.Equal("1/1", M1Games.Text(game.buyItemLabelArr[0]));
				Assert.Equal((20 - prices[0]).ToString(), M1Games.Text(game.lblBalance));
				// Submitting the one apple shows pFeedback02 after 0.5 s, and 2 s later the score
				// is 1000.
				GameScene.Tap(game.btnSubmit);
				EngineLoop.Run(0.5f);
				Assert.True(feedback.pFeedback02.activeSelf);
				EngineLoop.Run(2f);
				Assert.Equal("1000", M1Games.Text(game.lblUserScore));
				// Questions 2 to 5 are submitted with an empty basket, each showing nFeedback. The
				// score stays 1000, one of five right shows 20%, and the result page's score is
				// 14500.
				for (int round = 1; round < 5; round++)
				{
					// Each new shelf's twelve are pressed where drawn: the last question's are gone from under them.
					Scene.Get<List<GameObject>>(game, "shoppingItems").ForEach(item => GameScene.AssertPressable(item));
					GameScene.Tap(game.btnSubmit);
					EngineLoop.Run(0.5f);
					Assert.True(feedback.nFeedback.activeSelf);
					EngineLoop.Run(2f);
				}
				Assert.Equal("1000", M1Games.Text(game.lblUserScore));
				string result = M1Games.PostedResult(server, "124", 5f);
				Assert.Contains("\"correct\":\"0\"", result);
				M1Games.ResultPageShows("14500", "20%");
			}
		}
	
		[Fact]
		public void DatalienMissionDropsTheAgentByTheCaseLengthChosen()
		{
			// Six questions, all with answer 3 and the same prompt. Only the tutorial's and five
			// scored answers are given below.
			string questions = "[" + string.Join(",", Enumerable.Range(1, 6).Select(id => "{\"id\":" + id + ",\"question\":\"How far do I need to drop?\",\"answer\":\"3\"}")) + "]";
			using (LocalServer server = M1Games.Serve("215", questions))
			{
				GameManager_DatalienMission game = M1Games.Open<GameManager_DatalienMission>(false);
				M1Games.Loaded(game.panelLoading);
				// The length set by the right arrow, past it by the overshoot given and back by the left arrow.
				void Answer(int length, int over = 0)
				{
					Assert.True(EngineLoop.RunUntil(() => game.labelCurrentLength.text == "0" && game.objectCurrentQuestionWindow.activeSelf, 10f));
					// Taps right length + over times, then left over times. Answer(3, 2) taps
					// right five times and left twice and ends on 3; the label assert proves the
					// overshoot came back.
					for (int tap = 0; tap < length + 2 * over; tap++)
					{
						M1Games.TapButton(game.objectCurrentQuestionWindow, tap < length + over ? nameof(GameManager_DatalienMission.TapOnRight) : nameof(GameManager_DatalienMission.TapOnLeft));
						EngineLoop.RunFrames(1);
					}
					Assert.Equal(length.ToString(), game.labelCurrentLength.text);
					M1Games.TapButton(game.objectAnswerSubmitButton, nameof(GameManager_DatalienMission.SubmitAnswer));
				}
				// Tutorial chosen. Its first step waits for the case to be dragged halfway toward
				// the objective, which moves it to the second step.
				M1Games.TapButton(game.panelTutorial, nameof(GameManager_DatalienMission.TutorialYes));
				EngineLoop.Run(0.5f);
				// The tutorial's first step: the case pressed where it is drawn and dragged halfway down to the objective.
				Assert.True(game.objectTutorialStep[0].activeSelf);
				GameScene.DragThrough(game.objectCase.collision, game.spriteObjective.gameObject, 0.5f, Vector2.zero);
				Assert.True(game.objectTutorialStep[1].activeSelf);
				// The tutorial's answer is 3 with one tap past. Its fourth step is then closed by
				// calling SubmitAnswer on that step's object.
				Answer(3, 1);
				Assert.True(EngineLoop.RunUntil(() => game.objectTutorialStep[3].activeSelf, 10f));
				M1Games.TapButton(game.objectTutorialStep[3], nameof(GameManager_DatalienMission.SubmitAnswer));
				EngineLoop.Run(1f);

				// The first scored question, dialled 3 with two past, is right (panelFeedback[0]).
				// The second, dialled 4, is wrong (panelFeedback[1]) and the screen flash shows.
				Answer(3, 2);
				Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[0].activeSelf, 10f));
				Answer(4);
				Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[1].activeSelf, 10f));
				Assert.True(game.spriteScreenFlash.gameObject.activeSelf);
				EngineLoop.Run(1.5f);
				ProgressBar progress = game.panelProgressBar;
				// The progress bar's first two slots now hold the correct sprite and then the
				// incorrect one, in the order the questions were answered.
				Assert.Equal(new[] { progress.correctAnsSprite, progress.IncorrectAnsSprite }, progress.resultObjSlots.Take(2).Select(slot => slot.GetComponent<UI2DSprite>().sprite2D));
				for (int question = 3; question <= 5; question++)
					Answer(3);
				string result = M1Games.PostedResult(server, "215", 10f);
				// The posted answer 4 is marked correct 0. The three remaining 3s make four right
				// of five, shown as 80% with 20267.
				Assert.Contains("\"answer\":\"4\",\"correct\":\"0\"", result);
				M1Games.ResultPageShows("20267", "80%");
			}
		}

		/// <summary>A development build's dummy questions, with no server reply, are judged and end on the result page.</summary>
		[Fact]
		public void DatalienMissionOnItsDummyQuestionsEndsOnTheResultPage()
		{
			// Each of the five dummy questions gets a length of 1 from one right tap and is judged
			// wrong, so the result page shows a score of 0 and 0%.
			M1Games.DummyRun<GameManager_DatalienMission>(game =>
			{
				// The dummy drops are 3 to 10 long, so a length of 1 is wrong.
				for (int question = 1; question <= 5; question++)
				{
					Assert.True(EngineLoop.RunUntil(() => game.labelCurrentLength.text == "0" && game.objectCurrentQuestionWindow.activeSelf, 10f));
					M1Games.TapButton(game.objectCurrentQuestionWindow, nameof(GameManager_DatalienMission.TapOnRight));
					EngineLoop.RunFrames(1);
					M1Games.TapButton(game.objectAnswerSubmitButton, nameof(GameManager_DatalienMission.SubmitAnswer));
					Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[1].activeSelf, 10f));
				}
				M1Games.ResultPageShows("0", "0%");
			});
		}
	
		[Fact]
		public void TellingTimeTeleportsOnTheClockShowingTheTimeAdded()
		{
			// Five questions of 10:15 plus 01:30, whose answer is 11:45.
			string questions = "[" + string.Join(",", Enumerable.Range(1, 5).Select(id => "{\"id\":" + id + ",\"question\":\"10:15\",\"question_object_1\":\"01:30\",\"question_object_2\":\"\",\"answer\":\"11:45\"}")) + "]";
			using (LocalServer server = M1Games.Serve("235", questions))
			{
				GameManager_TellingTime game = M1Games.Open<GameManager_TellingTime>(false);
				M1Games.Loaded(game.panelLoading);
				// Submit, once it has risen into view, tapped where drawn; a tutorial step goes on by its own button.
				void Submit()
				{
					EngineLoop.Run(0.2f);
					M1Games.TapButton(game.objectButtonSubmit, nameof(GameManager_TellingTime.TapSubmit));
				}
				// It first waits until some clock starts with the time, so a wrong pick is still
				// made with the right clock on screen. With right true it takes the first clock
				// that starts with the time; with right false, the first that doesn't.
				void Pick(string time, bool right)
				{
					Assert.True(EngineLoop.RunUntil(() => game.objectClock.Any(clock => clock.labelDigitalDisplay.text.StartsWith(time)), 10f));
					int clock = System.Array.FindIndex(game.objectClock, c => c.labelDigitalDisplay.text.StartsWith(time) == right);
					// Each clock has its own handler, named from its 1-based index: clock 0 is
					// TapClock1. The glow must show a frame later.
					M1Games.TapButton(game.objectClock[clock].gameObject, "TapClock" + (clock + 1));
					EngineLoop.RunFrames(1);
					Assert.True(game.spriteClockGlow.gameObject.activeSelf);
					Submit();
				}
				// Tutorial: its first step is closed by TapSubmit, then one more submit is made.
				// The tutorial's clock 12:30 is picked right, and its third step is closed by
				// TapSubmit.
				M1Games.TapButton(game.panelTutorial, nameof(GameManager_TellingTime.TutorialYes));
				EngineLoop.RunFrames(2);
				Assert.True(game.objectTutorialStep[0].activeSelf);
				M1Games.TapButton(game.objectTutorialStep[0], nameof(GameManager_TellingTime.TapSubmit));
				EngineLoop.RunFrames(2);
				Submit();
				Pick("12:30", true);
				Assert.True(EngineLoop.RunUntil(() => game.objectTutorialStep[2].activeSelf, 10f));
				M1Games.TapButton(game.objectTutorialStep[2], nameof(GameManager_TellingTime.TapSubmit));

				// First scored question, right. The increment label spells the 01:30 out as "1
				// hour and 30 minutes", and the score reaches 1000 within 3 s.
				Pick("11:45", true);
				Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[0].activeSelf, 5f));
				Assert.Equal("Add the time above by 1 hour and 30 minutes", game.labelQuestionIncrement.text);
				Assert.True(EngineLoop.RunUntil(() => game.labelPlayerScore.text == "1000", 3f));
				EngineLoop.Run(2f);
				// Second question: the first clock not showing 11:45 is picked, so it is judged
				// wrong and the screen flashes.
				Pick("11:45", false);
				Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[1].activeSelf, 5f));
				Assert.True(game.spriteScreenFlash.gameObject.activeSelf);
				for (int question = 3; question <= 5; question++)
				{
					EngineLoop.Run(3f);
					Pick("11:45", true);
				}
				// The result is posted with a correct 0. The label reads 4000 for the four right,
				// and the page shows 24833 at 80%.
				string result = M1Games.PostedResult(server, "235", 10f);
				Assert.Contains("\"correct\":\"0\"", result);
				Assert.Equal("4000", game.labelPlayerScore.text);
				M1Games.ResultPageShows("24833", "80%");
			}
		}

		[Fact]
		public void TellingTimeShowsAClocksTimeInDigitsOnlyOnItsDigitalFace()
		{
			// At difficulty 5 each question's clocks are digital or analog by chance.
			string questions = "[" + string.Join(",", Enumerable.Range(1, 5).Select(id => "{\"id\":" + id + ",\"question\":\"10:15\",\"question_object_1\":\"01:30\",\"question_object_2\":\"\",\"answer\":\"11:45\"}")) + "]";
			// The reply is built here rather than by M1Games.Serve so its difficulty can be 5.
			// Every request other than a GET gets a bare success.
			string reply = "{\"status\":\"success\",\"data\":{\"status\":{\"difficulty\":\"5\"},\"planet_top_score\":[{\"score\":5000}],\"questions\":" + questions + "}}";
			using (LocalServer server = new LocalServer(request => request.Method == "GET" ? reply : "{\"status\":\"success\"}"))
			{
				Scene.Fresh();
				GameSetting.ChangeDomainName(server.Url);
				GameManager_TellingTime game = M1Games.Open<GameManager_TellingTime>(false);
				M1Games.Loaded(game.panelLoading);
				M1Games.TapButton(game.panelTutorial, nameof(GameManager_TellingTime.TutorialNo));
				List<bool> analog = new List<bool>();
				for (int question = 1; question <= 5; question++)
				{
					// Waits until neither feedback card shows, then two more frames, so the next
					// question's clocks are set up before they are checked.
					Assert.True(EngineLoop.RunUntil(() => !game.panelFeedback[0].activeSelf && !game.panelFeedback[1].activeSelf, 10f));
					EngineLoop.RunFrames(2);
					// A clock's digits are shown with its digital face, and not beside an analog one's hands (those left over
					// from an earlier question or the spin after a wrong answer).
					foreach (ObjectClock_TellingTime clock in game.objectClock)
						Assert.Equal(clock.objectDigital.activeInHierarchy, clock.labelDigitalDisplay.gameObject.activeInHierarchy);
					// Records whether the first clock is analog, question by question. SkipWhile
					// drops the leading analog questions, so analog, digital, analog leaves a true
					// behind and passes, while five digital ones leave nothing true.
					analog.Add(game.objectClock[0].objectAnalog.activeSelf);
					// The first clock is picked for every question; whether it is right does not
					// matter to this test.
					M1Games.TapButton(game.objectClock[0].gameObject, "TapClock1");
					EngineLoop.Run(0.2f);
					M1Games.TapButton(game.objectButtonSubmit, nameof(GameManager_TellingTime.TapSubmit));
					Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[0].activeSelf || game.panelFeedback[1].activeSelf, 10f));
				}
				// Analog clocks came after digital ones.
				Assert.Contains(true, analog.SkipWhile(shown => shown));
			}
		}

		/// <summary>A development build's dummy questions, with no server reply, are judged and end on the result page.</summary>
		[Fact]
		public void TellingTimeOnItsDummyQuestionsEndsOnTheResultPage()
		{
			// The first clock is picked for every question and each verdict counted from
			// panelFeedback[0]. The page's accuracy must come to 20 for each right one: 2 right
			// shows 40%.
			M1Games.DummyRun<GameManager_TellingTime>(game =>
			{
				int right = 0;
				for (int question = 1; question <= 5; question++)
				{
					Assert.True(EngineLoop.RunUntil(() => !game.panelFeedback[0].activeSelf && !game.panelFeedback[1].activeSelf, 10f));
					EngineLoop.RunFrames(2);
					M1Games.TapButton(game.objectClock[0].gameObject, "TapClock1");
					EngineLoop.Run(0.2f);
					M1Games.TapButton(game.objectButtonSubmit, nameof(GameManager_TellingTime.TapSubmit));
					Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[0].activeSelf || game.panelFeedback[1].activeSelf, 10f));
					right += game.panelFeedback[0].activeSelf ? 1 : 0;
				}
				// RunUntilResultPage gives the page, which must not be null. Its accuracy label is
				// then polled for up to 10 s.
				ResultPageScript_Normal page = GameScene.RunUntilResultPage<ResultPageScript_Normal>();
				Assert.NotNull(page);
				Assert.True(EngineLoop.RunUntil(() => page.lblAccuracy.text == right * 20 + "%", 10f));
			});
		}
	
		[Fact]
		public void JunkEstimatorPicksTheJunkOfTheAskedLength()
		{
			// Every question: "Pick the junk", answer_option 3, answer 6.
			string questions = "[" + string.Join(",", Enumerable.Range(1, 5).Select(id => "{\"id\":" + id + ",\"question\":\"Pick the junk\",\"answer_option\":\"3\",\"answer\":\"6\"}")) + "]";
			using (LocalServer server = M1Games.Serve("227", questions))
			{
				GameManager3_JunkRecycler game = M1Games.Open<GameManager3_JunkRecycler>(false);
				M1Games.Loaded(game.panelLoading);
				void Pick(bool right)
				{
					Assert.True(EngineLoop.RunUntil(() => game.objectCurrentQuestionWindow.activeSelf && game.spriteReferenceObject.gameObject.activeSelf, 10f));
					// The asked length is the first word of the question label's second line, at
					// 20 pixels a unit: a line beginning with 6 gives a width of 120.
					int length = int.Parse(game.labelCurrentQuestion.text.Split('\n')[1].Split(' ')[0]) * 20;
					// With right true, the first junk of that width is picked; with right false,
					// the first of any other width.
					int junk = System.Array.FindIndex(game.spriteMeasureJunk, sprite => (sprite.width == length) == right);
					EngineLoop.Run(1f);
					// The right junk is tapped off centre and the wrong one dead centre. Either
					// way the lever knob's glow must show a frame later.
					GameScene.Tap(game.spriteMeasureJunk[junk].gameObject, 0f, right ? GameScene.OffCentre : Vector2.zero);
					EngineLoop.RunFrames(1);
					Assert.True(game.spriteLeverKnobGlow.gameObject.activeSelf);
					GameScene.Tap(game.spriteLeverKnobSubmit.gameObject);
				}
				// Tutorial chosen: a right pick, then its third step, which waits for the lever
				// alone.
				M1Games.TapButton(game.panelTutorial, nameof(GameManager3_JunkRecycler.TutorialYes));
				Pick(true);
				Assert.True(EngineLoop.RunUntil(() => game.objectTutorialStep[2].activeSelf, 10f));
				GameScene.Tap(game.spriteLeverKnobSubmit.gameObject);

				Pick(true);
				Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[0].activeSelf, 10f));
				Assert.True(EngineLoop.RunUntil(() => game.labelPlayerScore.text == "1000", 3f));
				Pick(false);
				Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[1].activeSelf, 10f));
				// A wrong pick shows every fail smoke sprite.
				Assert.True(game.spriteFailSmoke.All(smoke => smoke.gameObject.activeSelf));
				for (int question = 3; question <= 5; question++)
				{
					Pick(true);
					Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[0].activeSelf, 10f));
				}
				// Posted with a correct 0. The label reads 4000 for four right, and the page shows
				// 24587 at 80%.
				string result = M1Games.PostedResult(server, "227", 20f);
				Assert.Contains("\"correct\":\"0\"", result);
				Assert.Equal("4000", game.labelPlayerScore.text);
				M1Games.ResultPageShows("24587", "80%");
			}
		}

		/// <summary>A development build's dummy questions, with no server reply, are judged and end on the result page.</summary>
		[Fact]
		public void JunkEstimatorOnItsDummyQuestionsEndsOnTheResultPage()
		{
			M1Games.DummyRun<GameManager3_JunkRecycler>(game =>
			{
				// At difficulty 1 the junk is drawn 10 pixels a unit; a junk not of the asked length is picked.
				for (int question = 1; question <= 5; question++)
				{
					Assert.True(EngineLoop.RunUntil(() => game.objectCurrentQuestionWindow.activeSelf && game.spriteReferenceObject.gameObject.activeSelf, 10f));
					// Each question's junk picked has a width different from the asked length ×
					// 10, so all five are wrong: 0 and 0%.
					int length = int.Parse(game.labelCurrentQuestion.text.Split('\n')[1].Split(' ')[0]) * 10;
					int junk = System.Array.FindIndex(game.spriteMeasureJunk, sprite => sprite.width != length);
					EngineLoop.Run(1f);
					GameScene.Tap(game.spriteMeasureJunk[junk].gameObject, 0f, Vector2.zero);
					EngineLoop.RunFrames(1);
					GameScene.Tap(game.spriteLeverKnobSubmit.gameObject);
					Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[1].activeSelf, 10f));
				}
				M1Games.ResultPageShows("0", "0%");
			});
		}
	
		[Fact]
		public void ShapeCollectorJudgesTrueOrFalseOnTheScannedShape()
		{
			// Five questions whose answer is TRUE. False on the second is the wrong answer, posted
			// as FALSE with correct 0.
			string questions = "[" + string.Join(",", Enumerable.Range(1, 5).Select(id => "{\"id\":\"" + id + "\",\"question\":\"It has 4 sides\",\"question_type\":\"A\",\"question_object_1\":\"1\",\"question_object_2\":\"0\",\"answer\":\"TRUE\"}")) + "]";
			using (LocalServer server = M1Games.Serve("111", questions))
			{
				GameManager_CorrectCollector1 game = M1Games.Open<GameManager_CorrectCollector1>(false);
				// Here the test waits for the tutorial prompt itself rather than for the loading
				// panel.
				Assert.True(EngineLoop.RunUntil(() => game.panel_TutorialConfirm.activeSelf, 10f));
				M1Games.TapButton(game.panel_TutorialConfirm, nameof(GameManager_CorrectCollector1.Panel_ToGame));
				EngineLoop.Run(1f);
				Assert.Equal("It has 4 sides", game.label_Question.GetComponent<UILabel>().text);
				// True on the first question shows the correct card on the next frame and a score
				// of 1000 within 5 s.
				M1Games.TapButton(game.object_ButtonTrue, nameof(GameManager_CorrectCollector1.Answer_True));
				EngineLoop.RunFrames(1);
				Assert.True(game.object_CardCorrect.activeSelf);
				Assert.True(EngineLoop.RunUntil(() => game.label_UserScore.GetComponent<UILabel>().text == "1000", 5f));
				EngineLoop.Run(2f);
				M1Games.TapButton(game.object_ButtonFalse, nameof(GameManager_CorrectCollector1.Answer_False));
				EngineLoop.RunFrames(1);
				Assert.True(game.object_CardWrong.activeSelf);
				for (int question = 3; question <= 5; question++)
				{
					EngineLoop.Run(4f);
					M1Games.TapButton(game.object_ButtonTrue, nameof(GameManager_CorrectCollector1.Answer_True));
				}
				string result = M1Games.PostedResult(server, "111", 10f);
				Assert.Contains("\"answer\":\"FALSE\",\"correct\":\"0\"", result);
				Assert.Equal("4000", game.label_UserScore.GetComponent<UILabel>().text);
				M1Games.ResultPageShows("24285", "80%");
			}
		}
	
		[Fact]
		public void TapTenAfterItsTutorialAnimationCountsTheCollectedCellsAgainstTheNumberAsked()
		{
			// Every question: "Make 23" from three tens, answer 23. That takes two tens and three
			// ones.
			string questions = "[" + string.Join(",", Enumerable.Range(1, 5).Select(id => "{\"id\":\"" + id + "\",\"question\":\"Make 23\",\"option_generate\":\"3\",\"option_type\":\"ten\",\"answer\":23}")) + "]";
			using (LocalServer server = M1Games.Serve("10", questions))
			{
				GameManagerP10 game = M1Games.Open<GameManagerP10>(false, 0f);
				GameManagerP10_Bridge bridge = game.GetComponentInChildren<GameManagerP10_Bridge>();
				M1Games.Loaded(game.panelLoading);
				Assert.True(game.panel_TutorialConfirm.activeSelf);
				// The prompt's tutorial button, then the animation's next and exit buttons, tapped where they are drawn.
				M1Games.TapButton(game.panel_TutorialConfirm, nameof(GameManagerP10_Bridge.ShowTutorialAnimation));
				Assert.False(game.panel_TutorialConfirm.activeSelf);
				M1Games.TapButton(bridge.tutorialAnimationRef.gameObject, nameof(GameTutorialAnimation.ClickToNextStep));
				M1Games.TapButton(bridge.tutorialAnimationRef.gameObject, nameof(GameTutorialAnimation.ClickToExitTutorial));
				Assert.Equal("Make 23", M1Games.Text(game.lblQuestion));
				// Taps the three tens in play, or two and holds the third till it splits into ones, three of which are tapped.
				void Collect(bool split)
				{
					// The tens are collected before any tap, so tens[2] still names the third ten
					// whatever the taps do to the others.
					P10CellController[] tens = InPlay(P10CellController.Type.Ten);
					foreach (P10CellController ten in tens.Take(split ? 2 : 3))
						GameScene.Tap(ten.gameObject);
					if (split)
					{
						// The 1f makes the tap a 1 s hold; after it ten ones are in play, and
						// three of them tapped make 20 + 3 = 23.
						GameScene.Tap(tens[2].gameObject, 1f);
						EngineLoop.Run(0.5f);
						Assert.Equal(10, InPlay(P10CellController.Type.One).Length);
						foreach (P10CellController one in InPlay(P10CellController.Type.One).Take(3))
							GameScene.Tap(one.gameObject);
					}
					M1Games.TapButton(game.btnOK, nameof(GameManagerP10.submit));
				}
				Collect(true);
				// The hundred, ten and one labels read 0, 2 and 3, and the correct card shows on
				// the spot.
				Assert.Equal(new[] { "0", "2", "3" }, new[] { game.lblHundred, game.lblTen, game.lblOne }.Select(M1Games.Text));
				Assert.True(game.correctCard.activeSelf);
				Assert.True(EngineLoop.RunUntil(() => M1Games.Text(game.lblUserScore) == "1000", 5f));
				EngineLoop.Run(1f);
				// Three whole tens make 30, which is posted as answer 30 with correct 0. The other
				// three questions are split the right way.
				Collect(false);
				Assert.True(game.wrongCard.activeSelf);
				for (int question = 3; question <= 5; question++)
				{
					EngineLoop.Run(4f);
					Collect(true);
				}
				string result = M1Games.PostedResult(server, "10", 10f);
				Assert.Contains("\"answer\":\"30\",\"correct\":\"0\"", result);
				M1Games.ResultPageShows("23115", "80%");
			}
		}
	
		/// <summary>With no tutorial animation in its scene, Tap Ten's tutorial button goes on to the game.</summary>
		[Fact]
		public void TapTenWithNoTutorialAnimationGoesFromItsTutorialButtonToTheGame()
		{
			using (LocalServer server = M1Games.Serve("10", "[" + string.Join(",", Enumerable.Repeat("{\"id\":\"1\",\"question\":\"Make 23\",\"option_generate\":\"3\",\"option_type\":\"ten\",\"answer\":23}", 5)) + "]"))
			{
				GameManagerP10 game = M1Games.Open<GameManagerP10>(false, 0f);
				// The bridge's animation reference is cleared before loading is waited out. The
				// tutorial button must then reach the first question, "Make 23", with no
				// exception.
				game.GetComponentInChildren<GameManagerP10_Bridge>().tutorialAnimationRef = null;
				M1Games.Loaded(game.panelLoading);
				M1Games.TapButton(game.panel_TutorialConfirm, nameof(GameManagerP10_Bridge.ShowTutorialAnimation));
				Assert.Equal("Make 23", M1Games.Text(game.lblQuestion));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		/// <summary>Tap Ten's cells of the type in play.</summary>
		static P10CellController[] InPlay(P10CellController.Type type)
		{
			// Cells of the given type that are active in the hierarchy, in the order the engine
			// returns them. The callers only take the first few, so which cells they get is not
			// fixed.
			return Object.FindObjectsOfType<P10CellController>().Where(cell => cell.gameObject.activeInHierarchy && cell.type == type).ToArray();
		}

		[Fact]
		public void JunkConverterTakesTheConvertedLengthDialledDigitByDigit()
		{
			// Every question asks in m for 300 cm, answer 3 m. Four knobs give four digits; 0 3 0
			// 0 is the right dialling.
			string questions = "[" + string.Join(",", Enumerable.Range(1, 5).Select(id => "{\"id\":" + id + ",\"question_unit\":\"m\",\"answer_1\":\"300\",\"answer_1_unit\":\"cm\",\"answer_2\":\"\",\"answer_2_unit\":\"\"}")) + "]";
			using (LocalServer server = M1Games.Serve("230", questions))
			{
				GameManager_JunkConverter game = M1Games.Open<GameManager_JunkConverter>(false);
				M1Games.Loaded(game.panelLoading);
				void Dial(params int[] digits)
				{
					// A question is ready once the junk shows and the last digit reads 0. Dial
					// then turns each knob until its label matches, asserts all four together and
					// pulls the lever.
					Assert.True(EngineLoop.RunUntil(() => game.spriteMeasureJunk.gameObject.activeSelf && game.labelCurrentValue[3].text == "0", 10f));
					// The lambda captures the loop's knob, but TurnUntil runs it within the same
					// pass, so each check reads that pass's knob.
					for (int knob = 0; knob < 4; knob++)
						Assert.True(Knob.TurnUntil(game.listAnswerKnob[knob].draggableBox.gameObject, new Vector2(110f, 0f), () => game.labelCurrentValue[knob].text == digits[knob].ToString()));
					Assert.Equal(digits.Select(digit => digit.ToString()), game.labelCurrentValue.Select(label => label.text));
					GameScene.Tap(game.spriteLeverKnobSubmit.gameObject);
				}
				M1Games.TapButton(game.panelTutorial, nameof(GameManager_JunkConverter.TutorialYes));
				// The tutorial's own answer is 0 0 2 4. Its second step then waits for the lever
				// alone.
				Dial(0, 0, 2, 4);
				Assert.True(EngineLoop.RunUntil(() => game.objectTutorialStep[1].activeSelf, 10f));
				GameScene.Tap(game.spriteLeverKnobSubmit.gameObject);

				Assert.True(EngineLoop.RunUntil(() => game.labelCurrentValue[1].text == "0" && !game.objectTutorialStep[1].activeSelf, 10f));
				// The second knob is let go halfway, its label given so LetGoHalfway can see how
				// it reads after.
				Knob.LetGoHalfway(game.listAnswerKnob[1].draggableBox.gameObject, new Vector2(110f, 0f), () => game.labelCurrentValue[1].text);
				Dial(0, 3, 0, 0);
				Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[0].activeSelf, 10f));
				// The question shows "3 m" and 0 3 0 0 was right. The second question, dialled 0 5
				// 2 0, is posted as "520 cm" with correct 0.
				Assert.Equal("3 m", game.labelCurrentQuestion.text);
				Dial(0, 5, 2, 0);
				Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[1].activeSelf, 10f));
				for (int question = 3; question <= 5; question++)
				{
					Dial(0, 3, 0, 0);
					Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[0].activeSelf, 10f));
				}
				string result = M1Games.PostedResult(server, "230", 10f);
				Assert.Contains("\"answer\":\"520 cm\",\"correct\":\"0\"", result);
				M1Games.ResultPageShows("24303", "80%");
			}
		}

		/// <summary>A metre question worked back from 250 cm asks for 2.5 m, not a rounded 3 m; a centimetre question worked
		/// back from 2.15 m is right when 2.15 is dialled to the hundredth.</summary>
		[Fact]
		public void JunkConverterAsksAFractionOfAMetreAndTakesHundredthsDialled()
		{
			// Question 1 asks in m from 250 cm; questions 2 to 5 ask in cm from 2.15 m.
			string questions = "[" + string.Join(",", Enumerable.Range(1, 5).Select(id => id == 1
				? "{\"id\":1,\"question_unit\":\"m\",\"answer_1\":\"250\",\"answer_1_unit\":\"cm\",\"answer_2\":\"\",\"answer_2_unit\":\"\"}"
				: "{\"id\":" + id + ",\"question_unit\":\"cm\",\"answer_1\":\"2.15\",\"answer_1_unit\":\"m\",\"answer_2\":\"\",\"answer_2_unit\":\"\"}")) + "]";
			using (LocalServer server = M1Games.Serve("230", questions))
			{
				GameManager_JunkConverter game = M1Games.Open<GameManager_JunkConverter>(false);
				M1Games.Loaded(game.panelLoading);
				void Dial(params int[] digits)
				{
					Assert.True(EngineLoop.RunUntil(() => game.spriteMeasureJunk.gameObject.activeSelf && game.labelCurrentValue[3].text == "0", 10f));
					for (int knob = 0; knob < 4; knob++)
						Assert.True(Knob.TurnUntil(game.listAnswerKnob[knob].draggableBox.gameObject, new Vector2(110f, 0f), () => game.labelCurrentValue[knob].text == digits[knob].ToString()));
					GameScene.Tap(game.spriteLeverKnobSubmit.gameObject);
				}
				M1Games.TapButton(game.panelTutorial, nameof(GameManager_JunkConverter.TutorialNo));
				// 0 2 5 0 dialled while "2.5 m" shows is judged right.
				Dial(0, 2, 5, 0);
				Assert.Equal("2.5 m", game.labelCurrentQuestion.text);
				Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[0].activeSelf, 10f));
				// 0 2 1 5 dialled while "215 cm" shows. Either card ends the wait, so a wrong
				// verdict fails on the message given rather than by timing out.
				Dial(0, 2, 1, 5);
				Assert.Equal("215 cm", game.labelCurrentQuestion.text);
				Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[0].activeSelf || game.panelFeedback[1].activeSelf, 10f));
				Assert.True(game.panelFeedback[0].activeSelf, "2.15 m dialled was judged wrong");
			}
		}

		/// <summary>A development build's dummy questions, with no server reply, are judged and end on the result page.</summary>
		[Fact]
		public void JunkConverterOnItsDummyQuestionsEndsOnTheResultPage()
		{
			M1Games.DummyRun<GameManager_JunkConverter>(game =>
			{
				for (int question = 1; question <= 5; question++)
				{
					Assert.True(EngineLoop.RunUntil(() => game.spriteMeasureJunk.gameObject.activeSelf && game.labelCurrentValue[3].text == "0", 10f));
					// Only the last knob is turned, to 1. Every dummy question is judged wrong: 0
					// and 0%.
					Assert.True(Knob.TurnUntil(game.listAnswerKnob[3].draggableBox.gameObject, new Vector2(110f, 0f), () => game.labelCurrentValue[3].text == "1"));
					GameScene.Tap(game.spriteLeverKnobSubmit.gameObject);
					Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[1].activeSelf, 10f));
				}
				M1Games.ResultPageShows("0", "0%");
			});
		}
	
		[Fact]
		public void JunkUniterTakesBothLengthsDialledOnItsKnobs()
		{
			// Six questions of 3 ft and 4 in; five are played.
			string questions = "[" + string.Join(",", Enumerable.Range(1, 6).Select(id => "{\"id\":" + id + ",\"question\":\"How long?\",\"answer_1\":\"3\",\"answer_1_unit\":\"ft\",\"answer_2\":\"4\",\"answer_2_unit\":\"in\"}")) + "]";
			using (LocalServer server = M1Games.Serve("240", questions))
			{
				GameManager_JunkUniter game = M1Games.Open<GameManager_JunkUniter>(false);
				M1Games.Loaded(game.panelLoading);
				void Dial(int first, int second)
				{
					Assert.True(EngineLoop.RunUntil(() => game.objectCurrentQuestionWindow.activeSelf && game.labelCurrentAnswer1.text == "0", 10f));
					// The first knob sets the first length and the second knob the second, each
					// turned until its own label reads the digit.
					Assert.True(Knob.TurnUntil(game.listAnswerKnob[0].draggableBox.gameObject, new Vector2(110f, 0f), () => game.labelCurrentAnswer1.text == first.ToString()));
					Assert.True(Knob.TurnUntil(game.listAnswerKnob[1].draggableBox.gameObject, new Vector2(110f, 0f), () => game.labelCurrentAnswer2.text == second.ToString()));
					GameScene.Tap(game.spriteLeverKnobSubmit.gameObject);
				}
				M1Games.TapButton(game.panelTutorial, nameof(GameManager_JunkUniter.TutorialNo));
				Assert.True(EngineLoop.RunUntil(() => game.objectCurrentQuestionWindow.activeSelf, 10f));
				// The first knob is let go halfway before the first question is dialled.
				Knob.LetGoHalfway(game.listAnswerKnob[0].draggableBox.gameObject, new Vector2(110f, 0f), () => game.labelCurrentAnswer1.text);
				Dial(3, 4);
				Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[0].activeSelf, 10f));
				// Swapped, 4 and 3 is wrong and is posted as "4 ft + 3 in" with correct 0. Four
				// right give 80% and 24053.
				Dial(4, 3);
				Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[1].activeSelf, 10f));
				for (int question = 3; question <= 5; question++)
				{
					Dial(3, 4);
					Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[0].activeSelf, 10f));
				}
				string result = M1Games.PostedResult(server, "240", 10f);
				Assert.Contains("\"answer\":\"4 ft + 3 in\",\"correct\":\"0\"", result);
				M1Games.ResultPageShows("24053", "80%");
			}
		}

		/// <summary>A development build's dummy questions, with no server reply, are judged and end on the result page.</summary>
		[Fact]
		public void JunkUniterOnItsDummyQuestionsEndsOnTheResultPage()
		{
			M1Games.DummyRun<GameManager_JunkUniter>(game =>
			{
				for (int question = 1; question <= 5; question++)
				{
					Assert.True(EngineLoop.RunUntil(() => game.objectCurrentQuestionWindow.activeSelf && game.labelCurrentAnswer1.text == "0", 10f));
					Assert.True(Knob.TurnUntil(game.listAnswerKnob[0].draggableBox.gameObject, new Vector2(110f, 0f), () => game.labelCurrentAnswer1.text == "1"));
					Assert.True(Knob.TurnUntil(game.listAnswerKnob[1].draggableBox.gameObject, new Vector2(110f, 0f), () => game.labelCurrentAnswer2.text == "1"));
					GameScene.Tap(game.spriteLeverKnobSubmit.gameObject);
					Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[1].activeSelf, 10f));
				}
				M1Games.ResultPageShows("0", "0%");
			});
		}
	
		[Fact]
		public void JunkRecyclerTakesTheMeasuredLengthSetWithItsButtons()
		{
			string questions = "[" + string.Join(",", Enumerable.Range(1, 5).Select(id => "{\"id\":" + id + ",\"question\":\"How long is the junk?\",\"answer\":\"5\",\"question_unit\":\"in\"}")) + "]";
			using (LocalServer server = M1Games.Serve("219", questions))
			{
				GameManager_JunkRecycler game = M1Games.Open<GameManager_JunkRecycler>(false);
				M1Games.Loaded(game.panelLoading);
				// The value's buttons tapped where drawn (up the given times, then down the given times) and, given, the unit's up
				// and down again; then the lever.
				void Measure(int up, int down = 0, bool unit = false)
				{
					Assert.True(EngineLoop.RunUntil(() => game.objectCurrentQuestionWindow.activeSelf, 10f));
					// Taps are queued as pairs of knob index and handler name: up times TapValueUp
					// and down times TapValueDown on knob 0, then, given unit, one TapTypeUp and
					// one TapTypeDown on knob 1. So Measure(5, 1) ends on 4.
					foreach ((int knob, string handler) in Enumerable.Repeat((0, "TapValueUp"), up).Concat(Enumerable.Repeat((0, "TapValueDown"), down))
						.Concat(unit ? new[] { (1, "TapTypeUp"), (1, "TapTypeDown") } : new (int, string)[0]))
					{
						M1Games.TapButton(game.listAnswerKnob[knob].gameObject, handler);
						EngineLoop.RunFrames(1);
					}
					GameScene.Tap(game.spriteLeverKnobSubmit.gameObject);
					EngineLoop.RunFrames(1);
				}
				M1Games.TapButton(game.panelTutorial, nameof(GameManager_JunkRecycler.TutorialNo));
				// The ruler's icon, slid in, tapped where drawn: the ruler shows, and the icon stays faded.
				Assert.True(EngineLoop.RunUntil(() => game.objectCurrentQuestionWindow.activeSelf, 10f));
				EngineLoop.Run(1f);
				// The icon is tapped off centre, and the UI camera must be hovering the icon
				// itself there, with nothing drawn over it.
				GameScene.Tap(game.objectMeasuringToolIcon[0], 0f, GameScene.OffCentre);
				Assert.Same(game.objectMeasuringToolIcon[0], UICamera.hoveredObject);
				EngineLoop.Run(0.5f);
				Assert.True(game.objectMeasuringToolSprite[0].gameObject.activeSelf);
				// After 0.5 s the ruler sprite is active and the icon's widget alpha is 0.
				Assert.Equal(0f, game.objectMeasuringToolIcon[0].GetComponent<UIWidget>().alpha);
				// 5 with the unit turned and back is right; 5 up then 1 down, that is 4, is wrong.
				Measure(5, unit: true);
				Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[0].activeSelf, 10f));
				Measure(5, 1);
				Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[1].activeSelf, 10f));
				for (int question = 3; question <= 5; question++)
				{
					Measure(5);
					Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[0].activeSelf, 10f));
				}
				string result = M1Games.PostedResult(server, "219", 10f);
				Assert.Contains("\"correct\":\"0\"", result);
				M1Games.ResultPageShows("24779", "80%");
			}
		}

		/// <summary>A development build's dummy questions, with no server reply, are judged and end on the result page.</summary>
		[Fact]
		public void JunkRecyclerOnItsDummyQuestionsEndsOnTheResultPage()
		{
			M1Games.DummyRun<GameManager_JunkRecycler>(game =>
			{
				for (int question = 1; question <= 5; question++)
				{
					Assert.True(EngineLoop.RunUntil(() => game.objectCurrentQuestionWindow.activeSelf && game.labelCurrentAnswer1.text == "0", 10f));
					// One tap up gives 1 for every dummy question, each judged wrong: 0 and 0%.
					M1Games.TapButton(game.listAnswerKnob[0].gameObject, nameof(GameManager_JunkRecycler.TapValueUp));
					EngineLoop.RunFrames(1);
					GameScene.Tap(game.spriteLeverKnobSubmit.gameObject);
					Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[1].activeSelf, 10f));
				}
				M1Games.ResultPageShows("0", "0%");
			});
		}
	
		[Fact]
		public void GearComparisonTakesTheSymbolGearDroppedInTheSlot()
		{
			// Ten copies of 7 against 5 with the answer ">", dropped as the btnMore gear.
			string question = "{\"id\":\"4\",\"questions\":{\"left_question_1\":\"7\",\"left_question_2\":\"\",\"left_question_3\":\"\",\"right_question_1\":\"5\",\"right_question_2\":\"\",\"right_question_3\":\"\"},\"answers\":{\"answer\":\">\"}}";
			using (LocalServer server = M1Games.Serve("7", "[" + string.Join(",", Enumerable.Repeat(question, 10)) + "]"))
			{
				GameManagerP07 game = M1Games.Open<GameManagerP07>(false);
				// gears is in the same order as btnP07Arr, so a gear's name gives its index:
				// btnLess is 2.
				string[] gears = { "btnMore", "btnEqual", "btnLess" };
				Assert.True(EngineLoop.RunUntil(() => game.panel_TutorialConfirm.activeSelf && !game.panelLoading.activeSelf, 10f));
				M1Games.TapButton(game.panel_TutorialConfirm, nameof(GameManagerP07.Panel_ToGame));
				void Drop(string gear)
				{
					// Waits on the private isNextQuestionReady flag, so each gear is dropped on a
					// question that is ready for it.
					Assert.True(EngineLoop.RunUntil(() => Scene.Get<bool>(game, "isNextQuestionReady"), 15f));
					GameScene.DragThrough(game.btnP07Arr[System.Array.IndexOf(gears, gear)], game.userAnswerSlot, 1f, GameScene.OffCentre);
				}
				Drop("btnMore");
				Assert.True(EngineLoop.RunUntil(() => game.correctCard.activeSelf, 10f));
				Assert.Equal("7", M1Games.Text(game.lblLeft1));
				// btnLess is posted as "<" and judged wrong. The other nine questions get btnMore,
				// so the page shows 22301 at 90%.
				Drop("btnLess");
				Assert.True(EngineLoop.RunUntil(() => game.wrongCard.activeSelf, 15f));
				for (int round = 3; round <= 10; round++)
				{
					Drop("btnMore");
					Assert.True(EngineLoop.RunUntil(() => game.correctCard.activeSelf, 15f));
				}
				string result = M1Games.PostedResult(server, "7", 15f);
				Assert.Contains("\"answer\":\"<\",\"correct\":\"0\"", result);
				M1Games.ResultPageShows("22301", "90%");
			}
		}
	
		[Fact]
		public void KindergartenMapWalksToAnOpenStageAndRefusesALockedOne()
		{
			Scene.Fresh();
			PlayerPrefs.SetString("isIntroPlanet1Played", "played");
			GameManager_KPlanet1 map = M1Games.Open<GameManager_KPlanet1>(false);
			// Stage 1 is open. After 1.5 s the saved _LastPos is 0.5 and the stage detail panel is
			// parented under stage 1.
			M1Games.TapButton(map.stages[1], nameof(GameManager_KPlanet1.walkToPercentage));
			EngineLoop.Run(1.5f);
			Assert.Equal(0.5f, PlayerPrefs.GetFloat("_LastPos"));
			Assert.Equal(map.stages[1].transform, map.PanelStageDetail.transform.parent);
			// Stage 2 refuses the same tap. The saved position stays 0.5 and the panel stays under
			// stage 1, with no exception.
			M1Games.TapButton(map.stages[2], nameof(GameManager_KPlanet1.walkToPercentage));
			EngineLoop.Run(1.5f);
			Assert.Equal(0.5f, PlayerPrefs.GetFloat("_LastPos"));
			Assert.Equal(map.stages[1].transform, map.PanelStageDetail.transform.parent);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}
	
		[Fact]
		public void JunkDifferenceTakesTheDifferenceDialledOnTheAnswerKnob()
		{
			// Every question: 7 against 4, a difference of 3.
			string questions = "[" + string.Join(",", Enumerable.Range(1, 5).Select(id => "{\"id\":" + id + ",\"question\":\"What is the difference?\",\"question_object_1\":\"7\",\"question_object_2\":\"4\",\"answer\":\"3\"}")) + "]";
			using (LocalServer server = M1Games.Serve("228", questions))
			{
				GameManager2_JunkRecycler game = M1Games.Open<GameManager2_JunkRecycler>(false);
				M1Games.Loaded(game.panelLoading);
				void Dial(int difference)
				{
					Assert.True(EngineLoop.RunUntil(() => game.labelCurrentAnswer.text == "0 in", 10f));
					// The answer knob is the third, index 2. Its label reads the value then a
					// space and the unit, so StartsWith("3 ") matches 3 in and not 30.
					Assert.True(Knob.TurnUntil(game.listAnswerKnob[2].draggableBox.gameObject, new Vector2(110f, 0f), () => game.labelCurrentAnswer.text.StartsWith(difference + " ")));
					GameScene.Tap(game.spriteLeverKnobSubmit.gameObject);
				}
				M1Games.TapButton(game.panelTutorial, nameof(GameManager2_JunkRecycler.TutorialNo));
				Assert.True(EngineLoop.RunUntil(() => game.labelCurrentAnswer.text == "0 in", 10f));
				Knob.LetGoHalfway(game.listAnswerKnob[2].draggableBox.gameObject, new Vector2(110f, 0f), () => game.labelCurrentAnswer.text);
				Dial(3);
				Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[0].activeSelf, 10f));
				// 2 is wrong. The other three questions get 3: 80% and 24588.
				Dial(2);
				Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[1].activeSelf, 10f));
				for (int round = 3; round <= 5; round++)
				{
					Dial(3);
					Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[0].activeSelf, 10f));
				}
				string result = M1Games.PostedResult(server, "228", 10f);
				Assert.Contains("\"correct\":\"0\"", result);
				M1Games.ResultPageShows("24588", "80%");
			}
		}

		/// <summary>A development build's dummy questions, with no server reply, are judged and end on the result page.</summary>
		[Fact]
		public void JunkDifferenceOnItsDummyQuestionsEndsOnTheResultPage()
		{
			M1Games.DummyRun<GameManager2_JunkRecycler>(game =>
			{
				// Difficulty 1's lengths are 1 to 9, so a difference of 9 is wrong.
				for (int round = 1; round <= 5; round++)
				{
					Assert.True(EngineLoop.RunUntil(() => game.labelCurrentAnswer.text.StartsWith("0 "), 10f));
					Assert.True(Knob.TurnUntil(game.listAnswerKnob[2].draggableBox.gameObject, new Vector2(110f, 0f), () => game.labelCurrentAnswer.text.StartsWith("9 ")));
					GameScene.Tap(game.spriteLeverKnobSubmit.gameObject);
					Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[1].activeSelf, 10f));
				}
				M1Games.ResultPageShows("0", "0%");
			});
		}
	
		[Fact]
		public void DatabarFactoryTakesTheDifferenceOfThePartsCaughtInTheBin()
		{
			// Both factory facts go through one M1Games helper with the same "8543", only the
			// manager and planet id differing: 264 here, 202 below.
			M1Games.PlayFactory<GameManager_DatabarFactory>("264", "8543");
		}

		[Fact]
		public void DatalienFactoryTakesTheDifferenceOfThePartsCaughtInTheBin()
		{
			M1Games.PlayFactory<GameManager_DatalienFactory>("202", "8543");
		}

		[Fact]
		public void DatalienSpyClimbsTheGuardsLinedUpInTheOrderAsked()
		{
			// Five questions with the same two prompts, question_shapes 0 and answer options 1 and
			// 1.
			string questions = "[" + string.Join(",", Enumerable.Range(1, 5).Select(id => "{\"id\":" + id + ",\"question_1\":\"Identify the Shortest Object\","
				+ "\"question_2\":\"Arrange the Objects by Ascending Order\",\"question_shapes\":\"0\",\"answer_option_1\":\"1\",\"answer_option_2\":\"1\"}")) + "]";
			using (LocalServer server = M1Games.Serve("213", questions))
			{
				GameManager_DatalienSpy game = M1Games.Open<GameManager_DatalienSpy>(false);
				M1Games.Loaded(game.panelLoading);
				M1Games.TapButton(game.panelTutorial, nameof(GameManager_DatalienSpy.TutorialNo));
				// The guard in a place tapped where the place (its highlight's) is drawn, the two of a swap at a user's pace.
				void Tap(int place) => M1Games.TapButton(game.listObjectHeightsHighlightSelectable[place].transform.parent.gameObject, "TapOnHeight" + (place + 1));
				void LineUp(bool ascending)
				{
					Assert.True(EngineLoop.RunUntil(() => game.objectSubmitButton.activeSelf, 20f));
					EngineLoop.Run(2f);
					// Each place in turn gets the guard with the height it needs, looked up again
					// after every swap. Heights 2, 0, 1 lined up ascending swap places 0 and 1
					// (giving 0, 2, 1), then 1 and 2 (giving 0, 1, 2); place 2 is then already
					// right and is skipped.
					for (int place = 0; place < 3; place++)
					{
						int guard = game.listObjectHeights.FindIndex(height => height.objectHeight == (ascending ? place : 2 - place));
						if (guard == place)
							continue;
						Tap(place);
						EngineLoop.Run(0.6f);
						Tap(guard);
						EngineLoop.Run(0.6f);
					}
					Assert.Equal(ascending ? new[] { 0, 1, 2 } : new[] { 2, 1, 0 }, game.listObjectHeights.Select(height => height.objectHeight));
					M1Games.TapButton(game.objectSubmitButton, nameof(GameManager_DatalienSpy.SubmitAnswer));
					// Submit hides once the answer is taken. The next LineUp waits up to 20 s for
					// it to show again, then 2 s more.
					Assert.True(EngineLoop.RunUntil(() => !game.objectSubmitButton.activeSelf, 5f));
				}
				LineUp(true);
				Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[0].activeSelf, 30f));
				// Descending where ascending is wanted is judged wrong; questions 3 to 5 are lined
				// up ascending. The page shows 15332 at 80%.
				LineUp(false);
				Assert.True(EngineLoop.RunUntil(() => game.panelFeedback[1].activeSelf, 30f));
				for (int question = 3; question <= 5; question++)
					LineUp(true);
				string result = M1Games.PostedResult(server, "213", 60f);
				Assert.Contains("\"correct\":\"0\"", result);
				M1Games.ResultPageShows("15332", "80%");
			}
		}

		/// <summary>The template of a game's manager: no input sets its answer; offline it reads its bundled
		/// questions (localData/0000) when asked, and judges the answer it holds on submit.</summary>
		[Fact]
		public void TemplateReadsItsBundledQuestionsOfflineAndJudgesTheAnswerItHolds()
		{
			// The template is asked for its questions while the network is marked unreachable. The
			// setting is put back in finally, so the tests after it see a reachable network even
			// if GETQuestion throws.
			GameManagerTemplate game = M1Games.Open<GameManagerTemplate>();
			Application.internetReachability = NetworkReachability.NotReachable;
			try
			{
				game.SendMessage("GETQuestion");
			}
			finally
			{
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			}
			Assert.Equal("Offline", M1Games.Text(game.lblHighScore));
			ProgressBar progress = game.panelProgressBar.GetComponent<ProgressBar>();
			// Submitting with no answer set puts the incorrect sprite in the first progress slot
			// after 2.5 s.
			M1Games.TapButton(game.btnSubmit, nameof(GameManagerTemplate.submitAnswer));
			EngineLoop.Run(2.5f);
			Assert.Equal(progress.IncorrectAnsSprite, progress.resultObjSlots[0].GetComponent<UI2DSprite>().sprite2D);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		/// <summary>The skeleton of a new game: outside a development build's dummy set it still sets up its
		/// (blank) questions and leaves loading for the tutorial prompt.</summary>
		[Fact]
		public void NewGameSkeletonLeavesLoadingForTheTutorialPromptOutsideADevelopmentBuild()
		{
			// Opened with true and 5 s. After that the loading panel is gone, the tutorial prompt
			// is up, the example object is hidden and the score reads "0".
			GameManager_NewGame game = M1Games.Open<GameManager_NewGame>(true, 5f);
			Assert.False(game.panelLoading.activeSelf);
			Assert.True(game.panelTutorial.activeSelf);
			Assert.False(game.exampleObject.activeSelf);
			Assert.Equal("0", game.labelPlayerScore.text);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void AlienFeederFillsTheHungerBarOnEvenNumbersAndTheSickBarOnOdd()
		{
			// FeedTheAlien serves both feeder managers, this one and the adaptive pack's below.
			M1Games.FeedTheAlien<GameManager_AlienFeeder>();
			// Each round launched its tokens one after another without a fault.
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void AlienFeederOfTheAdaptivePackFillsTheHungerBarOnEvenNumbersAndTheSickBarOnOdd()
		{
			M1Games.FeedTheAlien<GameManager_AlienFeeder_AL>();
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void BridgeWalksOverTheSumDraggedOntoTheLastStep()
		{
			// Every question is 3 with modifier 4. The sum 7 goes on the last step, step5num.
			string questions = "[" + string.Join(",", Enumerable.Range(1, 5).Select(id => "{\"id\":\"" + id + "\",\"question\":\"3\",\"question_modifier\":\"4\",\"difficulty\":\"1\"}")) + "]";
			using (LocalServer server = M1Games.Serve("197", questions))
			{
				BridgeGameManager1 game = M1Games.Open<BridgeGameManager1>(false);
				M1Games.Loaded(game.panel_Loading);
				M1Games.TapButton(game.panelTutorialConfirm, nameof(BridgeGameManager1.tutorialdeny));
				BridgeDrag2[] tiles = { game.answer1, game.answer2, game.answer3, game.answer4 };
				// With right true, the tile labelled 7 is placed; with right false, the first tile
				// not labelled 7, whose number is later matched only as digits.
				void Drag(bool right)
				{
					// 6.5 s for the bridge's question to come in. Then the first step must show 3
					// and all four tiles must be pressed where they are drawn.
					EngineLoop.Run(6.5f);
					Assert.Equal("3", game.step1num.text);
					Assert.Equal(4, GameScene.PressedWhereDrawn());
					GameScene.Place(tiles.First(each => (each.childlabel.text == "7") == right), game.step5num);
				}
				Drag(true);
				Assert.True(EngineLoop.RunUntil(() => game.WinCard.activeSelf, 5f));
				Assert.True(EngineLoop.RunUntil(() => game.userscore.text == "1000", 8f));
				Drag(false);
				Assert.True(EngineLoop.RunUntil(() => game.WrongCard.activeSelf, 5f));
				for (int question = 3; question <= 5; question++)
				{
					// Waits for Level to reach the question's number without asserting, then
					// drags.
					EngineLoop.RunUntil(() => game.Level == question, 10f);
					Drag(true);
				}
				string result = M1Games.PostedResult(server, "197", 20f);
				// The pattern requires question 1 answered 7 and right, directly followed by
				// question 2 with some number and correct 0. The score 20572 is posted, with 4000
				// on the label and 80% on the page.
				Assert.Matches("\"question_id\":\"1\",\"answer\":\"7\",\"correct\":\"1\"},\\{\"question_id\":\"2\",\"answer\":\"\\d+\",\"correct\":\"0\"", result);
				Assert.Contains("\"score\":\"20572\"", result);
				Assert.Equal("4000", game.userscore.text);
				M1Games.ResultPageShows("20572", "80%");
			}
		}

		[Fact]
		public void BridgeTutorialsSumIsNotPostedWithTheRoundsAnswers()
		{
			string questions = "[" + string.Join(",", Enumerable.Range(1, 5).Select(id => "{\"id\":\"" + id + "\",\"question\":\"3\",\"question_modifier\":\"4\",\"difficulty\":\"1\"}")) + "]";
			using (LocalServer server = M1Games.Serve("197", questions))
			{
				BridgeGameManager1 game = M1Games.Open<BridgeGameManager1>(false);
				M1Games.Loaded(game.panel_Loading);
				// The tutorial is chosen this time.
				M1Games.TapButton(game.panelTutorialConfirm, nameof(BridgeGameManager1.tutorialconfirm));
				BridgeDrag2[] tiles = { game.answer1, game.answer2, game.answer3, game.answer4 };
				void Drag(string sum)
				{
					EngineLoop.Run(6.5f);
					GameScene.Place(tiles.First(each => each.childlabel.text == sum), game.step5num);
				}
				// The tutorial's 2 + 4, then a key goes on to the round's five 3 + 4.
				Drag("6");
				Assert.True(EngineLoop.RunUntil(() => game.Diamond.activeSelf, 10f));
				// Space held for one frame goes on from the diamond; tutorial is then false.
				Input.SetKey(KeyCode.Space, true);
				EngineLoop.RunFrames(1);
				Input.SetKey(KeyCode.Space, false);
				Assert.False(game.tutorial);
				for (int question = 1; question <= 5; question++)
				{
					EngineLoop.RunUntil(() => game.Level == question, 10f);
					Drag("7");
				}
				string result = M1Games.PostedResult(server, "197", 20f);
				// The answers start with question 1 answered 7, so the tutorial's 6 is not among
				// them. All five right make 5000.
				Assert.Contains("\"answers\":[{\"question_id\":\"1\",\"answer\":\"7\",\"correct\":\"1\"},{\"question_id\":\"2\"", result);
				Assert.DoesNotContain("\"answer\":\"6\"", result);
				Assert.Equal("5000", game.userscore.text);
			}
		}

		[Fact]
		public void HoloBridgeTutorialRetriesAWrongBoardThenPlaysTheRoundToTheResult()
		{
			// Options 3, 6 and 9 for steps 1 to 3, as 3 × step.
			string questions = "[" + string.Join(",", Enumerable.Range(1, 5).Select(id => "{\"id\":\"" + id + "\",\"difficulty\":\"1\""
				+ string.Concat(Enumerable.Range(1, 3).Select(step => ",\"question_option_" + step + "\":\"" + 3 * step + "\"")) + "}")) + "]";
			using (LocalServer server = M1Games.Serve("203", questions))
			{
				BridgeGameManager game = M1Games.Open<BridgeGameManager>(false);
				M1Games.Loaded(game.panel_Loading);
				M1Games.TapButton(game.panelTutorialConfirm, nameof(BridgeGameManager.tutorialconfirm));
				BridgeDrag[] tiles = { game.answer1, game.answer2, game.answer3, game.answer4 };
				// Checks the number shown on the middle step, then places first on step 1 and
				// third on step 3.
				void Drag(string second, string first, string third)
				{
					EngineLoop.Run(6.5f);
					Assert.Equal(second, game.step2num.text);
					Assert.Equal(4, GameScene.PressedWhereDrawn());
					foreach ((string number, UILabel step) in new[] { (first, game.step1num), (third, game.step3num) })
						GameScene.Place(tiles.First(each => each.childlabel.text == number), step);
				}
				// A tile (the 6) let go halfway to a step goes back to its row, where it is pressed and placed again.
				EngineLoop.Run(6.5f);
				Vector3 row = game.answer4.transform.position;
				GameScene.DragThrough(game.answer4.gameObject, game.step1num.gameObject, 0.5f, Vector2.zero);
				Assert.Equal(row, game.answer4.transform.position);
				// On the tutorial board 4 is in the middle. 6, 4, 2 is wrong: the wrong card shows
				// and goes, then 2, 4, 6 is right.
				Drag("4", "6", "2");
				Assert.True(EngineLoop.RunUntil(() => game.WrongCard.activeSelf, 5f));
				Assert.True(EngineLoop.RunUntil(() => !game.WrongCard.activeSelf, 5f));
				Drag("4", "2", "6");
				Assert.True(EngineLoop.RunUntil(() => game.Diamond.activeSelf, 10f));
				Input.SetKey(KeyCode.Space, true);
				EngineLoop.RunFrames(1);
				Input.SetKey(KeyCode.Space, false);
				Assert.False(game.tutorial);
				// The tutorial leaves the score empty. The round is five 3, 6, 9 boards, each
				// posted as "3,6,9" and right: 5000, and 19233 at 100%.
				Assert.Equal("", game.userscore.text);
				for (int question = 1; question <= 5; question++)
				{
					EngineLoop.RunUntil(() => game.Level == question, 15f);
					Drag("6", "3", "9");
				}
				Assert.Contains("{\"question_id\":\"5\",\"answer\":\"3,6,9\",\"correct\":\"1\"}", M1Games.PostedResult(server, "203", 30f));
				Assert.Equal("5000", game.userscore.text);
				M1Games.ResultPageShows("19233", "100%");
			}
		}

		[Fact]
		public void HoloBridgeTileTakenOffItsStepOntoAFilledOneLeavesItsStepFree()
		{
			string questions = "[" + string.Join(",", Enumerable.Range(1, 5).Select(id => "{\"id\":\"" + id + "\",\"difficulty\":\"1\""
				+ string.Concat(Enumerable.Range(1, 3).Select(step => ",\"question_option_" + step + "\":\"" + 3 * step + "\"")) + "}")) + "]";
			using (LocalServer server = M1Games.Serve("203", questions))
			{
				BridgeGameManager game = M1Games.Open<BridgeGameManager>(false);
				M1Games.Loaded(game.panel_Loading);
				M1Games.TapButton(game.panelTutorialConfirm, nameof(BridgeGameManager.tutorialdeny));
				BridgeDrag[] tiles = { game.answer1, game.answer2, game.answer3, game.answer4 };
				EngineLoop.Run(6.5f);
				BridgeDrag three = tiles.First(each => each.childlabel.text == "3");
				Vector3 row = three.transform.position;
				// The 3 is placed on the first step, then dragged on to the filled second one: it goes back to its row.
				GameScene.Place(three, game.step1num);
				GameScene.DragThrough(three.gameObject, game.step2num.gameObject, 1f, Vector2.zero);
				Assert.Equal(row, three.transform.position);
				// With the 9 on the third step the first is still open: the bridge waits, the 3 in its row.
				GameScene.Place(tiles.First(each => each.childlabel.text == "9"), game.step3num);
				EngineLoop.Run(2f);
				Assert.Equal(row, three.transform.position);
				Assert.False(game.WrongCard.activeSelf || game.WinCard.activeSelf);
				GameScene.Place(three, game.step1num);
				// With the 3 placed on step 1 again, the board 3, 6, 9 is complete and scores
				// 1000.
				Assert.True(EngineLoop.RunUntil(() => game.userscore.text == "1000", 15f));
			}
		}

		[Fact]
		public void SkipCountingBridgeWalksOverTheNumbersDraggedOntoTheMissingSteps()
		{
			// Difficulty 2, with options 2, 4, 6, 8 and 10 as 2 × step. 6 shows on the middle
			// step; 4 and 8 are the missing ones.
			string questions = "[" + string.Join(",", Enumerable.Range(1, 5).Select(id => "{\"id\":\"" + id + "\",\"difficulty\":\"2\""
				+ string.Concat(Enumerable.Range(1, 5).Select(step => ",\"question_option_" + step + "\":\"" + 2 * step + "\"")) + "}")) + "]";
			using (LocalServer server = M1Games.Serve("197", questions))
			{
				GameMangerP197 game = M1Games.Open<GameMangerP197>(false);
				M1Games.Loaded(game.panel_Loading);
				M1Games.TapButton(game.panelTutorialConfirm, nameof(GameMangerP197.tutorialdeny));
				GameP197_DragObjectItem[] tiles = { game.answer1, game.answer2, game.answer3, game.answer4 };
				// The two missing numbers may lie on any tile, the last one too.
				bool onLastTile = false;
				void Drag(string second, string fourth)
				{
					EngineLoop.Run(6.5f);
					Assert.Equal("6", game.step3num.text);
					Assert.Equal(4, GameScene.PressedWhereDrawn());
					// Notes whether a missing number ever sits on the fourth tile, asserted at the
					// end, so the last tile's drag is known to have been made.
					onLastTile |= game.ans4label.text == "4" || game.ans4label.text == "8";
					foreach ((string number, UILabel step) in new[] { (second, game.step2num), (fourth, game.step4num) })
						GameScene.Place(tiles.First(each => each.childlabel.text == number), step);
				}
				Drag("4", "8");
				Assert.True(EngineLoop.RunUntil(() => game.CorrectCard.activeSelf, 10f));
				Assert.True(EngineLoop.RunUntil(() => game.userscore.text == "1000", 10f));
				// Waits, without asserting, until level 2 with the correct card gone.
				EngineLoop.RunUntil(() => game.Level == 2 && !game.CorrectCard.activeSelf, 10f);
				Drag("8", "4");
				Assert.True(EngineLoop.RunUntil(() => game.WrongCard.activeSelf, 10f));
				for (int question = 3; question <= 5; question++)
				{
					EngineLoop.RunUntil(() => game.Level == question, 15f);
					Drag("4", "8");
				}
				string result = M1Games.PostedResult(server, "197", 30f);
				// Swapped, 8 and 4 are posted as "2,8,6,4,10" with correct 0; the last question is
				// posted as "2,4,6,8,10" with correct 1.
				Assert.Contains("{\"question_id\":\"2\",\"answer\":\"2,8,6,4,10\",\"correct\":\"0\"},{\"question_id\":\"3\"", result);
				Assert.Contains("{\"question_id\":\"5\",\"answer\":\"2,4,6,8,10\",\"correct\":\"1\"}", result);
				Assert.Equal("4000", game.userscore.text);
				Assert.True(onLastTile);
				M1Games.ResultPageShows("19169", "80%");
			}
		}

		/// <summary>A tile let go off to the side, as far from the world's origin as a step but nowhere near it, goes back.</summary>
		[Fact]
		public void SkipCountingBridgeTileLetGoAwayFromTheStepsGoesBack()
		{
			string questions = "[" + string.Join(",", Enumerable.Range(1, 5).Select(id => "{\"id\":\"" + id + "\",\"difficulty\":\"2\""
				+ string.Concat(Enumerable.Range(1, 5).Select(step => ",\"question_option_" + step + "\":\"" + 2 * step + "\"")) + "}")) + "]";
			using (M1Games.Serve("197", questions))
			{
				GameMangerP197 game = M1Games.Open<GameMangerP197>(false);
				M1Games.Loaded(game.panel_Loading);
				M1Games.TapButton(game.panelTutorialConfirm, nameof(GameMangerP197.tutorialdeny));
				EngineLoop.Run(6.5f);
				// home is kept, and radius is the second step's distance from the origin. The
				// point (-0.6, √(r² − 0.36)) lies at that same distance, because 0.36 + r² − 0.36
				// = r².
				Vector3 home = game.answer1.transform.position;
				float radius = game.step2num.transform.position.magnitude;
				GameScene.DragOnto(game.answer1.gameObject, new Vector3(-0.6f, Mathf.Sqrt(radius * radius - 0.36f), 0f));
				Assert.Equal(home, game.answer1.transform.position);
				// The tile is back home and step 2 is still marked empty.
				Assert.True(game.step2Empty);
			}
		}

		[Fact]
		public void VerticalRaceScoresTheOptionsPickedAndRanksThePlayerWhenTheTimeIsUp()
		{
			// The bundled PM01 reply, given one opponent at level 1 with score 0 and no ghost data
			// in place of an empty list.
			string reply = LocalData.PM01.Replace("\"opponent\":[]", "\"opponent\":[{\"play_id\":\"1\",\"level\":\"1\",\"score\":\"0\",\"ghost_data\":[]}]");
			using (LocalServer server = new LocalServer(request => request.Method == "GET" ? reply : "{\"status\":\"success\"}"))
			{
				Scene.Fresh();
				GameSetting.ChangeDomainName(server.Url);
				GameManagerP00_Vertical game = M1Games.Open<GameManagerP00_Vertical>(false);
				GameObject onePlayer = game.panelSelection.transform.Find("Players1").gameObject;
				// The one-player choice is tapped off centre and must be the hovered object, with
				// nothing drawn over it.
				GameScene.Tap(onePlayer, 0f, GameScene.OffCentre);
				Assert.Same(onePlayer, UICamera.hoveredObject);
				Assert.True(EngineLoop.RunUntil(() => game.currentGameState == GameManagerP00_Vertical.gameState.start, 15f));
				Assert.Equal("3 + 4", M1Games.Text(game.lblQuestion));
				// 3 + 4: C is right and the score becomes 1000. 8 - 5: A is wrong and the score
				// falls from 1000 to 750.
				M1Games.TapButton(game.btnC, nameof(GameManagerP00_Vertical.pressedButtonC));
				Assert.True(game.imgCorrect.activeSelf);
				EngineLoop.Run(1f);
				Assert.Equal("1000", M1Games.Text(game.lblScoreFriendly));
				Assert.Equal("8 - 5", M1Games.Text(game.lblQuestion));
				M1Games.TapButton(game.btnA, nameof(GameManagerP00_Vertical.pressedButtonA));
				Assert.True(game.imgWrong.activeSelf);
				EngineLoop.Run(1f);
				Assert.Equal("750", M1Games.Text(game.lblScoreFriendly));
				// Waits up to 60 s of play for the result POST. By then the win label shows, RED
				// TEAM is named winner and "You" heads the ranks over the opponent's 0.
				Assert.True(EngineLoop.RunUntil(() => server.Requests.Exists(request => request.Method == "POST"), 60f));
				Assert.True(game.lblWin.activeSelf);
				Assert.Equal("RED TEAM", M1Games.Text(game.lblWinnerRedBlue));
				Assert.Equal("You", game.rankArr[0].GetComponent<MultiPlayerRankBar>().nameLabel.text);
				// The POST body is URL-encoded, so it is decoded before the score 750 is looked
				// for.
				Assert.Contains("\"score\":\"750\"", System.Net.WebUtility.UrlDecode(server.Requests.Find(request => request.Method == "POST").Body));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void StandardAlgorithmFillsTheBlanksWithTheDigitsTappedAsTheyPass()
		{
			// The sum lays out as three rows of five cells: "x1234", "+1234" and "=2468".
			const string sum = "x1234+1234=2468";
			string question = "{\"id\":\"8\",\"question\":\"" + sum + "\",\"difficulty\":\"1\"}";
			using (LocalServer server = M1Games.Serve("0", GamesN1.FiveOf(question)))
			{
				GameManager_StandardAlgorithm game = M1Games.Open<GameManager_StandardAlgorithm>(false);
				M1Games.Loaded(game.panel_Loading);
				Assert.True(game.panel_TutorialConfirm.activeSelf);
				M1Games.TapButton(game.panel_TutorialConfirm, nameof(GameManager_StandardAlgorithm.Panel_ToGame));
				// Each blank gets the digit the sum had there (once a wrong one), the lower blanks first: the passing digit is
				// tapped where it is drawn as it comes under the blank's column, rises, and meets the blank above it (the
				// contacts made as its collider comes to overlap the cells').
				void Fill(bool right)
				{
					GameObject[] cells = game.grid_NodeArray.Cast<GameObject>().ToArray();
					foreach (Vector2 blank in game.grid_NodeBlank.OrderByDescending(blank => blank.y))
					{
						GameObject cell = game.grid_NodeArray[(int)blank.x, (int)blank.y];
						// Cell (x, y) holds character y × 5 + x, so blank (1, 2) is index 11, a
						// "2". For a wrong fill a 1 becomes 2 and every other digit becomes 1, so
						// each blank differs from the sum.
						string digit = sum[(int)blank.y * 5 + (int)blank.x].ToString();
						if (!right)
							digit = digit == "1" ? "2" : "1";
						// TapUnder taps the first spawned answer whose label is the digit, under
						// the blank's column. The blank's own label must then read that digit.
						M1Games.TapUnder(() => game.node_AnswerSpawner.transform.Cast<Transform>().FirstOrDefault(answer => M1Games.Text(answer.GetChild(0).gameObject) == digit), cell, cells);
						Assert.Equal(digit, M1Games.Text(cell.transform.GetChild(0).gameObject));
					}
					M1Games.TapButton(game.panel_Game, nameof(GameManager_StandardAlgorithm.Game_QuestionSubmit));
				}
				Fill(true);
				Assert.True(EngineLoop.RunUntil(() => game.object_CardCorrect.activeSelf, 1f));
				Assert.True(EngineLoop.RunUntil(() => M1Games.Text(game.label_UserScore) == "1000", 3f));
				EngineLoop.Run(1f);
				Fill(false);
				Assert.True(EngineLoop.RunUntil(() => game.object_CardWrong.activeSelf, 1f));
				// Three more submits with nothing filled, all wrong: one right of five, 20%.
				for (int i = 0; i < 3; i++)
				{
					EngineLoop.Run(3f);
					M1Games.TapButton(game.panel_Game, nameof(GameManager_StandardAlgorithm.Game_QuestionSubmit));
				}
				string result = M1Games.PostedResult(server, "0", 10f);
				Assert.Contains(";1234+1234=2468\",\"correct\":\"1\"},{\"question_id\":\"8\"", result);
				Assert.Contains("\"correct\":\"0\"", result);
				Assert.Equal("1000", M1Games.Text(game.label_UserScore));
				// The time bonus ran down while the answers were made: 1000 + 75 for each second of its 240 left (182.88).
				M1Games.ResultPageShows("14716", "20%");
			}
		}

		[Fact]
		public void MultiSelectorLoadsTheCartWithTheOresSelectedForEachStep()
		{
			// Every question: 2x3 and 3x2, answer 6.
			string question = "{\"id\":\"4\",\"question\":\"2x3=?,3x2=?\",\"answer\":\"6\",\"difficulty\":\"1\"}";
			using (LocalServer server = M1Games.Serve("0", GamesN1.FiveOf(question)))
			{
				MultiSelector_GameManager game = M1Games.Open<MultiSelector_GameManager>(false);
				M1Games.Loaded(game.panel_Loading);
				Assert.True(game.panel_TutorialConfirm.activeSelf);
				Assert.Equal(1000f, game.train.transform.localPosition.x);   // off to the right until it drives in
				M1Games.TapButton(game.panel_TutorialConfirm, nameof(MultiSelector_GameManager.Panel_ToGame));
				UILabel cart = game.train.transform.GetChild(1).GetChild(0).GetComponent<UILabel>();
				// The selector drawn over a block of the grid's ores (so many columns and rows from its top left corner), pressed
				// on the touch area where the first is drawn and let go over the last; the ores its box comes over meet it.
				void Select(int columns, int rows)
				{
					Assert.True(EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "bool_Submitting"), 20f));
					GameObject[] ores = game.ore_Parent.transform.Cast<Transform>().Select(ore => ore.gameObject).ToArray();
					// The selector goes from the first ore to the one rows − 1 down and columns −
					// 1 across on the 11-wide grid. Select(3, 2) ends on ore 13 and covers 6.
					Selecting.Draw(game.touchArea, game.selector, ores[0], ores[(rows - 1) * 11 + columns - 1], ores);
					EngineLoop.Run(0.1f);
				}
				UILabel shown = game.question_Object.transform.GetChild(1).GetComponent<UILabel>();
				// The ores stand apart in the grid, under the touch area; reset is drawn apart from submit.
				Assert.True(EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "bool_Submitting"), 20f));
				// 88 distinct positions, 8 rows of 11 ores, none stacked on another. Reset must be
				// pressable where it is drawn.
				Assert.Equal(88, game.ore_Parent.transform.Cast<Transform>().Select(ore => ore.position).Distinct().Count());
				GameScene.AssertPressable(game.button_Reset);
				Select(3, 2);
				// 3 × 2 puts 6 in the cart for the first step. 2 × 3 for the second makes the
				// shown question "2x3=6, 3x2=?".
				Assert.True(EngineLoop.RunUntil(() => cart.text == "6", 5f));
				Select(2, 3);
				Assert.Equal("2x3=6, 3x2=?", shown.text);
				Assert.True(EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "bool_Submitting"), 10f));
				GameScene.Tap(game.button_Submit);
				Assert.True(EngineLoop.RunUntil(() => game.object_CardCorrect.activeSelf, 10f));
				Assert.True(EngineLoop.RunUntil(() => M1Games.Text(game.label_UserScore) == "1000", 5f));
				for (int round = 1; round < 5; round++)
				{
					// Round 2 takes 15 ores first (the cart shows each; the surplus goes back), then one short.
					if (round == 1)
					{
						// Select(5, 3) ends on ore 26 and takes 15. Select(5, 1) ends on ore 4 and
						// takes 5, one short of 6, so round 2 is wrong.
						Select(5, 3);
						Assert.True(EngineLoop.RunUntil(() => cart.text == "15", 5f));
						Select(5, 1);
					}
					else
					{
						Select(3, 2);
						Select(2, 3);
					}
					Assert.True(EngineLoop.RunUntil(() => !Scene.Get<bool>(game, "bool_Submitting"), 10f));
					GameScene.Tap(game.button_Submit);
					if (round == 1)
						Assert.True(EngineLoop.RunUntil(() => game.object_CardWrong.activeSelf, 10f));
				}
				string result = M1Games.PostedResult(server, "0", 20f);
				Assert.Contains("\"correct\":\"0\"", result);
				Assert.Equal("4000", M1Games.Text(game.label_UserScore));
				M1Games.ResultPageShows("16862", "80%");   // the time bonus ran down while the rounds were played
			}
		}

		[Fact]
		public void SeperatorSharesThePassengersOutAmongTheCarriages()
		{
			// Every question: 4 passengers shared between 2 carriages, 2 each.
			string question = "{\"id\":\"6\",\"question_param_1\":\"4\",\"question_param_2\":\"2\",\"answer\":\"2\",\"difficulty\":\"1\"}";
			using (LocalServer server = M1Games.Serve("0", GamesN1.FiveOf(question)))
			{
				GameManager_Seperator game = M1Games.Open<GameManager_Seperator>(false);
				M1Games.Loaded(game.panel_Loading);
				Assert.True(game.panel_TutorialConfirm.activeSelf);
				M1Games.TapButton(game.panel_TutorialConfirm, nameof(GameManager_Seperator.Panel_ToGame));
				// Each carriage in turn tapped where drawn (the first is the target at the start), the selector drawn from the
				// touch area over so many waiting passengers and let go; they walk into the carriage (meeting it where their
				// colliders come over its own). Then submit tapped where drawn.
				void Board(params int[] riders)
				{
					System.Func<bool> ready = () => !Scene.Get<bool>(game, "bool_Submitting") && !game.isPassengerMoving;
					Assert.True(EngineLoop.RunUntil(ready, 20f));
					Selecting.Board(game.transform.Find("touchArea").gameObject, game.selector, game.passenger_Parent.transform, game.arr_Carriages, ready, riders);
					GameScene.Tap(game.button_Submit);
				}
				// 2 and 2: the second train's label reads 2 and the correct card shows within 1 s.
				Board(2, 2);
				Assert.Equal("2", M1Games.Text(game.train2.transform.GetChild(0).GetChild(1).gameObject));
				Assert.True(EngineLoop.RunUntil(() => game.object_CardCorrect.activeSelf, 1f));
				Assert.True(EngineLoop.RunUntil(() => M1Games.Text(game.label_UserScore) == "1000", 5f));
				for (int round = 1; round < 5; round++)
				{
					// Round 2 boards all 4 into the first carriage and is wrong. The other rounds
					// board 2 and 2, so four of five are right: 4000 and 80%.
					if (round == 1)
						Board(4);
					else
						Board(2, 2);
					if (round == 1)
						Assert.True(EngineLoop.RunUntil(() => game.object_CardWrong.activeSelf, 1f));
				}
				string result = M1Games.PostedResult(server, "0", 20f);
				Assert.Contains("\"correct\":\"0\"", result);
				Assert.Equal("4000", M1Games.Text(game.label_UserScore));
				M1Games.ResultPageShows("19000", "80%");   // the time bonus ran down while the rounds were played
			}
		}
	}
}
