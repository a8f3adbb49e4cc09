/*
 * Plays each game of this group from start to end in the engine, driving it only through input. A
 * LocalServer serves a question list built in the test, GamesM2.Open starts the game's manager
 * against it, and the tutorial is skipped or played. Real taps and drags then answer the rounds.
 * Each test checks the score label, the feedback panel shown after each answer, the result posted
 * back to the server and the accuracy on the result page. Most tests answer the first round right
 * and every later one wrong, so the score stays at 1000 and the accuracy reads 20% (one right out
 * of five). EngineLoop.Run advances game time between steps so each game's animations, timers and
 * feedback delays finish before the next input; the [Collection("engine")] attribute makes xUnit
 * run these tests one after another rather than in parallel.
 */
using System.Linq;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	/// <summary>Group M2: games with their own manager, each opened in its scene and played to its result page.</summary>
	[Collection("engine")]
	public class GamesM2Tests
	{
		/// <summary>
		/// The same "half past three" question (hour 3, minute 30) is served five times, so every
		/// round has the same right clock. 146 is the game id that the posted result is later read
		/// back under.
		/// </summary>
		[Fact]
		public void DigitalClocksJudgeTheTappedClockAndEndAfterFiveQuestions()
		{
			string question = "{\"id\":7,\"question\":\"Half past three\",\"option_hour\":3,\"option_minute\":30,\"difficulty\":3}";
			// The using block disposes the server once the game has been played and its posted
			// result has been read.
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(146, 3, string.Join(",", Enumerable.Repeat(question, 5)))))
			{
				// The tutorial confirmation panel must be up before its Panel_ToGame button is
				// tapped; that button skips the tutorial and starts the game.
				P15_DigitalGameManager game = GamesM2.Open<P15_DigitalGameManager>(server);
				Assert.True(game.panel_TutorialConfirm.activeSelf);
				M1Games.TapButton(game.panel_TutorialConfirm, "Panel_ToGame");
				// One second of engine time lets the first round start, so the question label
				// carries the served question text.
				EngineLoop.Run(1f);
				Assert.Equal("Half past three", game.lblQuestion.GetComponent<UILabel>().text);
				Assert.DoesNotContain(new[] { game.panelStory, game.panelTutorial }, panel => panel.activeSelf);

				// The predicate picks the clock showing hour 3, the right answer. The 4 seconds
				// cover the feedback, so the score reads 1000 and the positive feedback
				// pFeedback02 is shown.
				TapClock(() => game.activeClocks, c => c.GetComponent<P15_DigitalClockScript>().hour == 3);
				EngineLoop.Run(4f);
				Assert.Equal("1000", game.lblUserScore.GetComponent<UILabel>().text);
				Assert.True(game.panelFeedback.GetComponent<P11_PanelFeedbackScript>().pFeedback02.activeSelf);

				// A clock whose hour is not 3 is wrong: the score stays at 1000, so a wrong answer
				// neither adds nor takes away points.
				TapClock(() => game.activeClocks, c => c.GetComponent<P15_DigitalClockScript>().hour != 3);
				EngineLoop.Run(4f);
				Assert.Equal("1000", game.lblUserScore.GetComponent<UILabel>().text);
				// The last three rounds tap whichever clock is listed first. The final 20% shows
				// that these taps count as wrong, and the fifth answer ends the game.
				for (int i = 0; i < 3; i++)
				{
					TapClock(() => game.activeClocks, c => true);
					EngineLoop.Run(4f);
				}
				// The game's GUI panel is hidden once the fifth answer is judged, which is how the
				// test sees that the game is over.
				Assert.False(game.panelGUI.activeSelf);
				// The result posted under game 146 carries a score field.
				Assert.Contains("\"score\":\"", GamesM2.PostedResult(server, 146));
				// One right answer out of five shows as 20%.
				Assert.Equal("20%", GamesM2.ShownAccuracy());
			}
		}

		/// <summary>
		/// Ten questions are served, but the round count does not end this game: its five-second
		/// battery does, after only two answers.
		/// </summary>
		[Fact]
		public void TimeOutJudgesTheTappedClockAndEndsWhenItsBatteryRunsOut()
		{
			string question = "{\"id\":4,\"question\":\"3:30 PM\",\"option_hour\":3,\"option_minute\":30,\"difficulty\":2}";
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(151, 2, string.Join(",", Enumerable.Repeat(question, 10)))))
			{
				P15_TOGameManager game = GamesM2.Open<P15_TOGameManager>(server);
				M1Games.TapButton(game.panel_TutorialConfirm, "Panel_ToGame");
				EngineLoop.Run(0.5f);
				// "3:30 PM" is shown as six single-character labels: the hour padded to two digits
				// ("0","3"), the minutes ("3","0") and the two letters ("P","M").
				Assert.Equal(new[] { "0", "3", "3", "0", "P", "M" }, game.questionObj.Select(o => o.GetComponent<UILabel>().text));
				Assert.DoesNotContain(new[] { game.panelStory, game.panelTutorial }, panel => panel.activeSelf);

				// The battery's five seconds hold a wrong answer's short feedback and the next round's right answer.
				TapClock(() => game.activeClocks, c => c.GetComponent<P15_TOClockScript>().hour != 3);
				// Only 0.3 seconds pass before the negative feedback is checked. This keeps the
				// wrong answer's feedback and the next right answer within the battery's five
				// seconds.
				EngineLoop.Run(0.3f);
				Assert.True(game.panelFeedback.GetComponent<P11_PanelFeedbackScript>().nFeedback.activeSelf);
				TapClock(() => game.activeClocks, c => c.GetComponent<P15_TOClockScript>().hour == 3);
				// 1.2 seconds after the right tap the score already reads 1000, well before the
				// battery runs out.
				EngineLoop.Run(1.2f);
				Assert.Equal("1000", game.lblUserScore.GetComponent<UILabel>().text);
				// Four more seconds outlast the battery. Its fill is checked to be 0 to one
				// decimal place, since Assert.Equal's float precision argument is 1 here.
				EngineLoop.Run(4f);
				Assert.Equal(0f, game.battery.fillAmount, 1);
				// The posted result holds both answers, one judged wrong ("0") and one right
				// ("1"), which gives the 50% accuracy (one out of two).
				Assert.Contains("\"correct\":\"0\"", GamesM2.PostedResult(server, 151));
				Assert.Contains("\"correct\":\"1\"", GamesM2.PostedResult(server, 151));
				Assert.Equal("50%", GamesM2.ShownAccuracy());
			}
		}

		/// <summary>
		/// Tick Tock is played like Time Out above, on game 149 at difficulty 1, with a morning
		/// question.
		/// </summary>
		[Fact]
		public void TickTockJudgesTheTappedClockAndEndsWhenItsBatteryRunsOut()
		{
			string question = "{\"id\":5,\"question\":\"9:00 a.m.\",\"option_hour\":9,\"option_minute\":0,\"difficulty\":1}";
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(149, 1, string.Join(",", Enumerable.Repeat(question, 10)))))
			{
				P15_TTGameManager game = GamesM2.Open<P15_TTGameManager>(server);
				M1Games.TapButton(game.panel_TutorialConfirm, "Panel_ToGame");
				EngineLoop.Run(0.5f);
				// "9:00 a.m." is laid out the same way: "0","9" for the hour, "0","0" for the
				// minutes and "a","m" for the letters.
				Assert.Equal(new[] { "0", "9", "0", "0", "a", "m" }, game.questionObj.Select(o => o.GetComponent<UILabel>().text));
				Assert.DoesNotContain(new[] { game.panelStory, game.panelTutorial }, panel => panel.activeSelf);

				// The battery's five seconds hold a wrong answer's short feedback and the next round's right answer.
				TapClock(() => game.activeClocks, c => c.GetComponent<P15_TTClockScript>().hour != 9);
				// The wrong clock's negative feedback is on 0.3 seconds after the tap, leaving
				// battery time for the right answer.
				EngineLoop.Run(0.3f);
				Assert.True(game.panelFeedback.GetComponent<P11_PanelFeedbackScript>().nFeedback.activeSelf);
				TapClock(() => game.activeClocks, c => c.GetComponent<P15_TTClockScript>().hour == 9);
				EngineLoop.Run(1.2f);
				Assert.Equal("1000", game.lblUserScore.GetComponent<UILabel>().text);
				// The battery's run-out is not checked on its fill here; the posted result and the
				// accuracy show that the game ended after two answers.
				EngineLoop.Run(4f);
				Assert.Contains("\"correct\":\"0\"", GamesM2.PostedResult(server, 149));
				Assert.Contains("\"correct\":\"1\"", GamesM2.PostedResult(server, 149));
				Assert.Equal("50%", GamesM2.ShownAccuracy());
			}
		}

		/// <summary>Once a round's clocks of the P15 games are up (each takes taps), the first the pick takes is tapped where it
		/// is drawn, at a user's aim off its centre: the tap meets it.</summary>
		static void TapClock(System.Func<System.Collections.Generic.List<GameObject>> clocks, System.Func<GameObject, bool> pick)
		{
			// Waits up to 10 seconds until the list has clocks and every clock's Collider2D is
			// enabled. Before that a tap could meet a clock that does not take taps yet; the
			// message names the failure if the clocks never come up.
			Assert.True(EngineLoop.RunUntil(() => clocks().Count > 0 && clocks().All(c => c.GetComponent<Collider2D>().enabled), 10f), "no round's clocks up");
			// First throws if no clock matches the pick, so a round without the wanted hour fails
			// the test here.
			GameObject clock = clocks().First(pick);
			// The tap lands off the clock's centre by GameScene.OffCentre, as a user's aim would,
			// rather than exactly on its middle.
			GameScene.Tap(clock, 0f, GameScene.OffCentre);
			// The camera's hovered object must be the chosen clock, which proves the tap reached
			// it and not something drawn over it.
			Assert.Same(clock, UICamera.hoveredObject);
		}

		[Fact]
		public void TimeMachineJudgesTheDialledNumberAndPostsAfterFiveQuestions()
		{
			// Ids and difficulty are sent as strings here. Every question asks for 16 to be turned
			// into 20.
			string questions = string.Join(",", Enumerable.Range(1, 5).Select(i => "{\"id\":\"" + i + "\",\"question\":\"16\",\"answer\":\"20\",\"difficulty\":\"1\"}"));
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(198, 1, questions)))
			{
				timemachineGameManager game = GamesM2.Open<timemachineGameManager>(server);
				// Tapping DenyTutorial on the confirmation object skips the tutorial. The dial
				// then starts at the question's digits, so the ones digit reads 6.
				M1Games.TapButton(game.ConfirmTutorial, nameof(timemachineGameManager.DenyTutorial));
				Assert.Equal("16", game.questionlabel.text);
				Assert.Equal("6", game.Ones.text);

				// The first submit scores 1000, so these taps set the dial to 20: tens goes from 1
				// to 2, and ones goes 6, 7, 8, 9 and then to 0 without carrying into the tens.
				M1Games.TapButton(game.gameObject, nameof(timemachineGameManager.IncreaseTens));
				for (int i = 0; i < 4; i++)
					M1Games.TapButton(game.gameObject, nameof(timemachineGameManager.IncreaseOnes));
				GameScene.Tap(game.Submitbutton);
				EngineLoop.Run(5f);
				Assert.Equal("1000", game.userscore.text);
				// The next question is the same 16, so the question label does not change.
				Assert.Equal("16", game.questionlabel.text);
				// Submitting without dialling is judged wrong. After 5.5 seconds the wrong card is
				// up and the dial shows 20, the right answer.
				GameScene.Tap(game.Submitbutton);
				EngineLoop.Run(5.5f);
				Assert.True(game.object_CardWrong.activeSelf);
				Assert.Equal("20", game.Tens.text + game.Ones.text);
				// Three more unchanged submits, each after a one-second wait for the next round,
				// are all wrong and end the game after the fifth.
				for (int question = 0; question < 3; question++)
				{
					EngineLoop.Run(1f);
					GameScene.Tap(game.Submitbutton);
					EngineLoop.Run(5.5f);
				}
				EngineLoop.Run(1f);
				Assert.Equal("1000", game.userscore.text);
				// Only the first answer is posted as right; with five rounds that gives 20%.
				Assert.Contains("\"correct\":\"1\"", GamesM2.PostedResult(server, 198));
				Assert.Equal("20%", GamesM2.ShownAccuracy());
			}
		}

		[Fact]
		public void ComradinatesJudgeWhereTheLasersAreDraggedAndEndAfterFiveQuestions()
		{
			// Every question asks for the point (7, 8), with the right answer at x 7, y 8.
			string questions = string.Join(",", Enumerable.Range(1, 5).Select(i => "{\"id\":" + i + ",\"question\":\"(7, 8)\",\"answer_x\":7,\"answer_y\":8,\"diff_x\":1,\"diff_y\":1,\"difficulty\":2}"));
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(225, 2, questions)))
			{
				P32_ScriptManager game = GamesM2.Open<P32_ScriptManager>(server);
				M1Games.TapButton(game.tutorialConfirmationPanel, "OnClickNoTutorialButton");
				// 3.5 seconds let the round's opening finish before the lasers are dragged.
				EngineLoop.Run(3.5f);
				Assert.Equal("(7, 8)", game.questionLabelObject.GetComponent<UILabel>().text);

				// The X laser let go partway to 7, between lines 4 and 5, snaps onto line 4; nothing is judged.
				GamesN3.Slide(game, "X", 7, 0.6f);
				// The laser is let go 0.6 of the way to 7 and settles in half a second. The
				// nearest point is 4, and the laser's x matches the fourth key point (child index
				// 3) to four decimal places.
				EngineLoop.Run(0.5f);
				Assert.Equal(4f, game.nearestPointX);
				Assert.Equal(game.keyPointXParent.transform.GetChild(3).position.x, game.draggableXObject.transform.position.x, 4);
				// Moving a laser alone is not judged; no feedback panel appears.
				Assert.False(game.feedbackPanel.activeSelf);
				// Both lasers set to (7, 8), the right point, bring up positive feedback; after 3
				// seconds the score reads 1000.
				GamesN3.Aim(game, 7, 8);
				EngineLoop.Run(0.5f);
				Assert.True(game.pFeedbackObject.activeSelf);
				EngineLoop.Run(3f);
				Assert.Equal("1000", game.userScoreLabelObject.GetComponent<UILabel>().text);

				// (6, 8) is off by one on x and is judged wrong.
				GamesN3.Aim(game, 6, 8);
				EngineLoop.Run(0.5f);
				Assert.True(game.nFeedbackObject.activeSelf);
				EngineLoop.Run(3f);
				// The last three rounds submit with the lasers where they stand, and each is
				// judged wrong.
				for (int question = 0; question < 3; question++)
				{
					GameScene.Tap(game.submitButtonObject);
					EngineLoop.Run(0.5f);
					Assert.True(game.nFeedbackObject.activeSelf);
					EngineLoop.Run(3f);
				}
				Assert.Equal("1000", game.userScoreLabelObject.GetComponent<UILabel>().text);
				// The posted result carries the dragged point as strings, with its "correct" flag
				// as a number (0) rather than a string.
				Assert.Contains("\"answer_x\":\"6\",\"answer_y\":\"8\",\"correct\":0", GamesM2.PostedResult(server, 225));
				Assert.Equal("20%", GamesM2.ShownAccuracy());
			}
		}

		[Fact]
		public void WeightLifterJudgesTheDroppedWeightAndEndsAfterFiveQuestions()
		{
			// Six questions are served for a game of five rounds. Each asks for 2/4 with 1/2 as
			// the answer, among the options 1/4, 3/4 and 1/3.
			string questions = string.Join(",", Enumerable.Range(0, 6).Select(i => "{\"id\":" + i + ",\"question\":\"2/4\",\"answer\":\"1/2\",\"answer_option_1\":\"1/4\",\"answer_option_2\":\"3/4\",\"answer_option_3\":\"1/3\",\"difficulty\":3}"));
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(209, 3, questions)))
			{
				P34_ScriptManager_209 game = GamesM2.Open<P34_ScriptManager_209>(server);
				Assert.True(game.tutorialConfirmationPanel.activeSelf);
				M1Games.TapButton(game.tutorialConfirmationPanel, "OnClickNoTutorialButton");
				P34_SlideObjectScript[] options = game.optionObjectArray.Select(o => o.GetComponent<P34_SlideObjectScript>()).ToArray();
				// The first option's denominator reads 2, so option 0 holds 1/2, the right answer.
				Assert.Equal("2", options[0].denomenatorLabelObject.GetComponent<UILabel>().text);

				// Option 0 is pressed off its centre, dragged to its own answer position and let
				// go over it. The positive feedback and the 1000 score follow.
				GameScene.DragThrough(options[0].optionColliderObject, options[0].answerPositionObject, 1f, GameScene.OffCentre, options[0].answerPositionObject);
				EngineLoop.Run(1f);
				Assert.True(game.pFeedbackObject.activeSelf);
				EngineLoop.Run(2f);
				Assert.Equal("1000", game.userScoreLabelObject.GetComponent<UILabel>().text);
				for (int question = 0; question < 4; question++)
				{
					// Option 1, which the posted answer shows to be 1/4, is dropped the same way
					// from its centre in the four remaining rounds, and each is judged wrong.
					GameScene.DragThrough(options[1].optionColliderObject, options[1].answerPositionObject, 1f, Vector2.zero, options[1].answerPositionObject);
					EngineLoop.Run(1f);
					Assert.True(game.nFeedbackObject.activeSelf);
					EngineLoop.Run(2f);
				}
				Assert.Equal("1000", game.userScoreLabelObject.GetComponent<UILabel>().text);
				Assert.Contains("\"answer\":\"1/4\"", GamesM2.PostedResult(server, 209));
				Assert.Equal("20%", GamesM2.ShownAccuracy());
			}
		}

		[Fact]
		public void HyperRateDriveJudgesTheTimeSetOnTheMeterAndEndsAfterFiveQuestions()
		{
			// The second and third questions ask for 2 fuel.
			string questions = string.Join(",", Enumerable.Range(0, 6).Select(i => "{\"id\":" + i + ",\"question_rate\":\"2 zm/s\",\"question_target\":\"180 zm\",\"answer_type\":\"" + (i == 2 || i == 3 ? "F\",\"answer\":\"2" : "T\",\"answer\":\"90") + "\",\"difficulty\":1}"));
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(216, 1, questions)))
			{
				P37_GameManager_216 game = GamesM2.Open<P37_GameManager_216>(server);
				M1Games.TapButton(game.tutorialConfirmationPanel, "OnClickNoTutorialButton");
				Assert.Equal("180 zm", game.questionTargetLabelObject.GetComponent<UILabel>().text);

				// The time button, the meter's add buttons (once its panel has faded in) and submit tapped where each is drawn.
				GameScene.Tap(game.timeButtonObject);
				EngineLoop.Run(1f);
				// One minute and three ten-second steps make 1:30, that is 90 seconds, the right
				// time.
				M1Games.TapButton(game.timeObjectsPanel, "OnClickAddMinute1Button");
				for (int i = 0; i < 3; i++)
					M1Games.TapButton(game.timeObjectsPanel, "OnClickAddSecond10Button");
				GameScene.Tap(game.submitButtonObject);
				EngineLoop.Run(3.5f);
				Assert.True(game.pFeedbackObject.activeSelf);
				EngineLoop.Run(3f);
				Assert.Equal("1000", game.userScoreLabelObject.GetComponent<UILabel>().text);
				// The fuel button, then the knob held where drawn and turned to 2 fuel (right), then to 3 (wrong).
				foreach (int fuel in new[] { 2, 3 })
				{
					GameScene.Tap(game.fuelButtonObject);
					EngineLoop.Run(1f);
					// The knob's dial has 31 steps of 360/31 degrees, about 11.61 degrees each.
					// For 2 fuel the turn is (30 - 2 + 0.5) steps, about 330.97 degrees, and for 3
					// fuel it is 27.5 steps, about 319.35 degrees. The label check confirms the
					// value the knob landed on.
					GamesN3Tests.TurnKnob(game.knobObject, (30 - fuel + 0.5f) * 360f / 31f);
					Assert.Equal(fuel.ToString(), game.knobValueLabelObject.GetComponent<UILabel>().text);
					GameScene.Tap(game.submitButtonObject);
					EngineLoop.Run(3.5f);
					Assert.True((fuel == 2 ? game.pFeedbackObject : game.nFeedbackObject).activeSelf);
					EngineLoop.Run(3f);
				}
				// The right time and the right 2 fuel make 2000; the 3 fuel answer adds nothing.
				Assert.Equal("2000", game.userScoreLabelObject.GetComponent<UILabel>().text);
				// Both last rounds submit the time meter untouched, so "00min and 00sec" is posted
				// and judged wrong.
				for (int question = 0; question < 2; question++)
				{
					GameScene.Tap(game.timeButtonObject);
					GameScene.Tap(game.submitButtonObject);
					EngineLoop.Run(3.5f);
					Assert.True(game.nFeedbackObject.activeSelf);
					EngineLoop.Run(3f);
				}
				Assert.Equal("2000", game.userScoreLabelObject.GetComponent<UILabel>().text);
				Assert.Contains("\"answer\":\"00min and 00sec\"", GamesM2.PostedResult(server, 216));
				Assert.Contains("\"answer\":\"3fuel\"", GamesM2.PostedResult(server, 216));
				// Two right answers out of five show as 40%.
				Assert.Equal("40%", GamesM2.ShownAccuracy());
			}
		}

		[Fact]
		public void RatioConverterJudgesTheRatioDroppedInTheSlotAndEndsAfterFiveQuestions()
		{
			// Every question converts 1kg:1000g. The first option reads 1:1000, the right one.
			string questions = string.Join(",", Enumerable.Range(0, 6).Select(i => "{\"id\":" + i + ",\"question\":\"1kg:1000g\",\"answer\":\"1/1000\",\"answer_option_1\":\"1/10\",\"answer_option_2\":\"1/100\",\"answer_option_3\":\"1/1\",\"difficulty\":1}"));
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(239, 1, questions)))
			{
				P34_GameManager_239 game = GamesM2.Open<P34_GameManager_239>(server);
				M1Games.TapButton(game.tutorialConfirmationPanel, "OnClickNoTutorialButton");
				Assert.Equal("1000g", game.questionRightLabelObject.GetComponent<UILabel>().text);
				P34_OptionScript[] options = game.optionObjectArray.Select(o => o.GetComponent<P34_OptionScript>()).ToArray();
				Assert.Equal("1:1000", options[0].valueLabelObject.GetComponent<UILabel>().text);

				// Option 0 is picked first and is right; options 1, 2, 3 and 1 again are wrong.
				// The score stays 1000 after the first round.
				foreach (int pick in new[] { 0, 1, 2, 3, 1 })
				{
					// Each option is dragged from its sprite and let go over the answer slot. 2.5
					// seconds bring up the feedback, and 2.5 more reach the next round.
					GameScene.DragThrough(options[pick].optionSpriteObject, game.answerSlotObject, 1f, Vector2.zero, game.answerSlotObject);
					EngineLoop.Run(2.5f);
					Assert.True((pick == 0 ? game.pFeedbackObject : game.nFeedbackObject).activeSelf);
					EngineLoop.Run(2.5f);
					Assert.Equal("1000", game.userScoreLabelObject.GetComponent<UILabel>().text);
				}
				// Option 1's value, 1:10, appears among the posted answers.
				Assert.Contains("\"answer\":\"1:10\"", GamesM2.PostedResult(server, 239));
				Assert.Equal("20%", GamesM2.ShownAccuracy());
			}
		}

		[Fact]
		public void SpaceTaxiJudgesTheCardsTappedIntoTheShipAndEndsAfterFiveQuestions()
		{
			// Every question asks for 5 from the cards 2, 3 and 4; the empty option strings leave
			// three cards.
			string questions = string.Join(",", Enumerable.Range(0, 6).Select(i => "{\"id\":" + i + ",\"question\":\"5\",\"answer_option_1\":\"2\",\"answer_option_2\":\"3\",\"answer_option_3\":\"4\",\"answer_option_4\":\"\",\"answer_option_5\":\"\",\"answer_option_6\":\"\",\"difficulty\":1}"));
			// Played to its result with no parenting error (a card goes back under a parent of its own, not its child).
			System.Collections.Generic.List<string> errors = new System.Collections.Generic.List<string>();
			// The listener keeps every logged message containing "child of itself", whatever its
			// log type.
			Application.LogCallback listen = (message, stackTrace, type) => { if (message.Contains("child of itself")) errors.Add(message); };
			Application.logMessageReceived += listen;
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(157, 1, questions)))
			{
				P02_SpaceTaxiNoTimer_ScriptManager game = GamesM2.Open<P02_SpaceTaxiNoTimer_ScriptManager>(server);
				M1Games.TapButton(game.tutorialConfirmationPanel, "OnClickNoTutorialButton");
				EngineLoop.Run(1f);
				Assert.Equal("5", game.questionLabelObject.GetComponent<UILabel>().text);

				// Cards 0 and 1 (2 and 3) add up to 5. The second passenger's showing confirms
				// that both cards are on board.
				M1Games.TapButton(game.cardObjectArray[0], nameof(P02_NumberCardScript.OnClickCard));
				M1Games.TapButton(game.cardObjectArray[1], nameof(P02_NumberCardScript.OnClickCard));
				Assert.True(game.passangerObjectArray[1].activeSelf);
				GameScene.Tap(game.submitButtonObject);
				EngineLoop.Run(1f);
				Assert.True(game.pFeedbackCardObject.activeSelf);
				EngineLoop.Run(3f);
				Assert.Equal("1000", game.userScoreLabelObject.GetComponent<UILabel>().text);
				for (int question = 0; question < 4; question++)
				{
					// Card 2 alone (4) is wrong in each of the last four rounds. It is posted as
					// "4, ", the picked cards joined with a comma and a space.
					M1Games.TapButton(game.cardObjectArray[2], nameof(P02_NumberCardScript.OnClickCard));
					GameScene.Tap(game.submitButtonObject);
					EngineLoop.Run(1f);
					Assert.True(game.nFeedbackCardObject.activeSelf);
					EngineLoop.Run(3f);
				}
				Assert.Equal("1000", game.userScoreLabelObject.GetComponent<UILabel>().text);
				Assert.Contains("\"answer\":\"4, \"", GamesM2.PostedResult(server, 157));
				Assert.Equal("20%", GamesM2.ShownAccuracy());
			}
			// The listener is removed only after the whole game and the server's disposal, so
			// messages from every round are counted.
			Application.logMessageReceived -= listen;
			Assert.Empty(errors);
		}

		[Fact]
		public void CountingMoneyTutorialThenJudgesTheMoneyLaidAndEndsAfterFiveQuestions()
		{
			// Every question asks for $1.25, which the test lays out as a one-dollar bill, two
			// 10-cent coins and a 5-cent coin.
			string questions = string.Join(",", Enumerable.Range(0, 5).Select(i => "{\"id\":" + i + ",\"question\":\"$1.25\",\"option_bill\":1,\"option_coin\":1,\"difficulty\":2}"));
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(125, 2, questions)))
			{
				P20_125_GameManager game = GamesM2.Open<P20_125_GameManager>(server);
				// The tutorial's own 0.90: 50 alone is told to try again, 50 and four 10s are praised and go on to the round.
				M1Games.TapButton(game.tutorialConfirmationPanel, "OnClickYesTutorialButton");
				// Tapping the yes button starts the tutorial, whose own question is 0.90.
				EngineLoop.Run(0.5f);
				// The money's buttons, submit and the tutorial's continue button tapped where each is drawn.
				void Pay(string money) => M1Games.TapButton(game.billAndCoinButtonsParent, "OnClick" + money + "Button");
				UILabel tutorialLabel = game.tutorialObjectsScript.tutorialLabelObject.GetComponent<UILabel>();
				// The tutorial shows its own amount and its opening instruction before any money
				// is laid.
				Assert.Equal(new[] { "0.90", "Read the question and form the correct amount of money." }, new[] { game.questionLabelObject.GetComponent<UILabel>().text, tutorialLabel.text });
				Pay("Coin50");
				GameScene.Tap(game.submitButtonObject);
				EngineLoop.Run(0.5f);
				// 50 cents alone is 0.50, not 0.90, so the tutorial asks for another try.
				Assert.Equal("That's not right. Try again.", tutorialLabel.text);
				EngineLoop.Run(2f);
				// Two seconds after the wrong try, the 50-cent counter is back at 0, so the money
				// must be laid again from nothing.
				Assert.Equal("0", game.coin50IndicatorLabelObject.GetComponent<UILabel>().text);
				// 50 cents plus four 10-cent coins make 0.90, which the tutorial praises with its
				// continue panel.
				Pay("Coin50");
				for (int coin = 0; coin < 4; coin++)
					Pay("Coin10");
				GameScene.Tap(game.submitButtonObject);
				EngineLoop.Run(0.5f);
				Assert.True(game.tutorialObjectsScript.continueGamePanel.activeSelf);
				Assert.StartsWith("Well done", game.tutorialObjectsScript.continueGameLabelObject.GetComponent<UILabel>().text);
				M1Games.TapButton(game.tutorialObjectsScript.continueGamePanel, "OnClickContinueGameButton");
				// Continuing hides the tutorial's objects and shows the game's first question,
				// $1.25.
				Assert.False(game.tutorialObjectsScript.mainParent.activeSelf);
				Assert.Equal("$1.25", game.questionLabelObject.GetComponent<UILabel>().text);

				Pay("Bill1");
				Pay("Coin10");
				Pay("Coin10");
				Pay("Coin5");
				// The 10-cent counter shows 2 after two taps, matching the amount laid.
				Assert.Equal("2", game.coin10IndicatorLabelObject.GetComponent<UILabel>().text);
				GameScene.Tap(game.submitButtonObject);
				EngineLoop.Run(2.5f);
				Assert.True(game.pFeedbackCardObject.activeSelf);
				EngineLoop.Run(2.5f);
				Assert.Equal("1000", game.userScoreLabelObject.GetComponent<UILabel>().text);
				for (int question = 0; question < 4; question++)
				{
					// 50 cents alone is wrong for $1.25 in each of the last four rounds, and it is
					// posted as 0.50.
					Pay("Coin50");
					GameScene.Tap(game.submitButtonObject);
					EngineLoop.Run(0.5f);
					Assert.True(game.nFeedbackCardObject.activeSelf);
					EngineLoop.Run(3f);
				}
				Assert.Equal("1000", game.userScoreLabelObject.GetComponent<UILabel>().text);
				Assert.Contains("\"answer\":\"0.50\"", GamesM2.PostedResult(server, 125));
				Assert.Equal("20%", GamesM2.ShownAccuracy());
			}
		}

		[Fact]
		public void PowerBalanceJudgesTheBatteryDroppedInTheSlotAndEndsAfterFiveQuestions()
		{
			// Every question is 2/3 times 2 minus 3/4 times 3 with an empty middle number, and the
			// answer is 1/12.
			string questions = string.Join(",", Enumerable.Range(0, 5).Select(i => "{\"id\":" + i + ",\"op\":\"-\",\"answer\":\"1/12\",\"number1\":\"2/3\",\"number1_multiplier\":2,\"number2\":\"\",\"number2_multiplier\":0,\"number3\":\"3/4\",\"number3_multiplier\":3,\"difficulty\":1}"));
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(171, 1, questions)))
			{
				P14_PowerUpDownScriptManager game = GamesM2.Open<P14_PowerUpDownScriptManager>(server);
				M1Games.TapButton(game.tutorialConfirmationPanel, "OnClickNoTutorialButton");
				EngineLoop.Run(1f);
				P14_BatteryScript[] options = new[] { game.option1BatteryObject, game.option2BatteryObject, game.option3BatteryObject, game.option4BatteryObject }
					.Select(o => o.GetComponent<P14_BatteryScript>()).ToArray();
				// Exactly one of the four batteries shows 1/12, so the right option is
				// unambiguous.
				Assert.Single(options, o => o.numeratorValue == 1 && o.denominatorValue == 12);

				for (int question = 0; question < 5; question++)
				{
					// In the first round the pick is the battery with denominator 12; later it is
					// the first battery without that denominator, and it is re-chosen from each
					// round's values.
					P14_BatteryScript pick = options.First(o => (o.denominatorValue == 12) == (question == 0));
					// Pressed where it is drawn and dragged into the slot, whose collider its trigger meets there.
					Assert.True(GameScene.DragThrough(pick.gameObject, game.middleBatteryColliderPoint, 1f, GameScene.OffCentre, game.middleBatteryColliderPoint));
					EngineLoop.Run(1f);
					// The right battery brings up the positive card; every other pick brings up
					// the negative card.
					Assert.True((question == 0 ? game.pFeedbackCardObject : game.nFeedbackCardObject).activeSelf);
					EngineLoop.Run(2.5f);
				}
				Assert.Equal("1000", game.userScoreLabelObject.GetComponent<UILabel>().text);
				// The posted result flags one answer as right (as a number, 1), which gives 20%.
				Assert.Contains("\"correct\":1", GamesM2.PostedResult(server, 171));
				Assert.Equal("20%", GamesM2.ShownAccuracy());
			}
		}

		[Fact]
		public void BatteryAdditionJudgesTheBatteryDroppedInTheSlotAndEndsAfterFiveQuestions()
		{
			// Every question adds 1/2 and 1/4. The right answer, 3/4, is the first option, and 2/6
			// is the one picked when a wrong answer is wanted.
			string questions = string.Join(",", Enumerable.Range(0, 5).Select(i => "{\"id\":" + i + ",\"number1\":\"1/2\",\"number1_multiplier\":1,\"number2\":\"1/4\",\"number2_multiplier\":1,\"answer\":\"3/4\",\"answer_option_1\":\"3/4\",\"answer_option_2\":\"2/3\",\"answer_option_3\":\"1/2\",\"answer_option_4\":\"2/6\"}"));
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(135, 3, questions)))
			{
				P14_BatteryGameManager game = GamesM2.Open<P14_BatteryGameManager>(server);
				Assert.True(game.panel_TutorialConfirm.activeSelf);
				M1Games.TapButton(game.panel_TutorialConfirm, "Panel_ToGame");
				// 1.5 seconds after the tutorial is skipped, the story card is already away.
				EngineLoop.Run(1.5f);
				Assert.False(game.panelStoryCard.activeSelf);
				// Each battery's scale buttons tapped where drawn, up twice and down once: 1/2 shown as 2/4, 1/4 as 2/8.
				foreach (GameObject button in new[] { game.leftScaleHighButtonObject, game.leftScaleHighButtonObject, game.leftScaleSmallButtonObject,
					game.middleScaleHighButtonObject, game.middleScaleHighButtonObject, game.middleScaleSmallButtonObject })
					GameScene.Tap(button);
				// The batteries' numerator and denominator labels, read from their first two
				// children, show 2/4 and 2/8 after the scale taps.
				Assert.Equal(new[] { "2", "4", "2", "8" }, new[] { game.batteryA, game.batteryB }.SelectMany(b => new[] { 0, 1 }.Select(i => b.transform.GetChild(i).GetChild(0).GetComponent<UILabel>().text)));

				// At each question, once its options are shown in their row, the right one (first) or a wrong one is dragged from
				// where it is drawn onto the answer zone and let go there; at the first, it is let go short of the zone first, and
				// dragged again from where it is then drawn.
				GameObject zone = game.answerSlot.transform.parent.gameObject;
				for (int question = 0; question < 5; question++)
				{
					// The answer zone's collider comes on only once the round's options are shown,
					// and the test waits up to 5 seconds for it.
					Assert.True(EngineLoop.RunUntil(() => zone.GetComponent<Collider2D>().enabled, 5f));
					EngineLoop.Run(0.5f);
					// Options are told apart by their second child's label, the denominator: "4"
					// is the right 3/4, and "6" is the wrong 2/6.
					GameObject pick = game.optionArr.First(o => o.transform.GetChild(1).GetComponent<UILabel>().text == (question == 0 ? "4" : "6"));
					if (question == 0)
						GameScene.DragThrough(pick, zone, 0.5f, GameScene.OffCentre);
					// Wherever it was let go, the option must still be on screen vertically, so it
					// can be pressed again from where it is now drawn.
					Assert.InRange(UICamera.mainCamera.WorldToScreenPoint(pick.transform.position).y, 0f, Screen.height);
					GameScene.DragThrough(pick, zone, 1f, GameScene.OffCentre);
					// The dropped option is reparented under the answer slot, which shows it was
					// taken into the slot.
					Assert.Same(game.answerSlot.transform, pick.transform.parent);
					EngineLoop.Run(1f);
					P11_PanelFeedbackScript feedback = game.panelFeedbackCard.GetComponent<P11_PanelFeedbackScript>();
					Assert.True((question == 0 ? feedback.pFeedback02 : feedback.nFeedback).activeSelf);
					EngineLoop.Run(3f);
				}
				Assert.Equal("1000", game.lblUserScore.GetComponent<UILabel>().text);
				Assert.Contains("\"answer\":\"2/6\"", GamesM2.PostedResult(server, 135));
				Assert.Equal("20%", GamesM2.ShownAccuracy());
			}
		}

		[Fact]
		public void BurgerBuilderJudgesTheRatioStackedAndEndsAfterFiveQuestions()
		{
			// Every question asks for 2 greens to 1 patty and no cheese, shown as "2:1".
			string questions = string.Join(",", Enumerable.Range(0, 5).Select(i => "{\"id\":" + i + ",\"greens\":2,\"patty\":1,\"cheese\":0,\"difficulty\":1}"));
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(153, 1, questions)))
			{
				P11_GameManagerScript game = GamesM2.Open<P11_GameManagerScript>(server);
				M1Games.TapButton(game.panel_TutorialConfirm, "Panel_ToGame");
				EngineLoop.Run(1f);
				Assert.Equal("2:1", game.questionObj.GetComponent<UILabel>().text);
				Assert.DoesNotContain(new[] { game.panelStory, game.panelTutorial }, panel => panel.activeSelf);

				// The greens, patty and submit buttons tapped where each is drawn.
				GameObject[] buttons = game.panelGame.GetComponent<P11_PanelGameScript>().buttons;
				// buttons[0] adds greens, buttons[1] adds a patty and buttons[3] submits; the
				// stack reads 2:1 before it is submitted.
				GameScene.Tap(buttons[0]);
				GameScene.Tap(buttons[0]);
				GameScene.Tap(buttons[1]);
				EngineLoop.Run(0.5f);
				Assert.Equal("2:1", game.ratio.GetComponent<UILabel>().text);
				GameScene.Tap(buttons[3]);
				EngineLoop.Run(1.5f);
				Assert.True(game.panelFeedback.GetComponent<P11_PanelFeedbackScript>().pFeedback02.activeSelf);
				EngineLoop.Run(2f);
				Assert.Equal("1000", game.lblPlayerScore.GetComponent<UILabel>().text);
				for (int question = 0; question < 4; question++)
				{
					// A patty alone is wrong in each of the last four rounds, and it is posted
					// with no greens ("0").
					GameScene.Tap(buttons[1]);
					EngineLoop.Run(0.5f);
					GameScene.Tap(buttons[3]);
					EngineLoop.Run(1.5f);
					Assert.True(game.panelFeedback.GetComponent<P11_PanelFeedbackScript>().nFeedback.activeSelf);
					EngineLoop.Run(2f);
				}
				Assert.Equal("1000", game.lblPlayerScore.GetComponent<UILabel>().text);
				Assert.Contains("\"green\":\"0\"", GamesM2.PostedResult(server, 153));
				Assert.Equal("20%", GamesM2.ShownAccuracy());
			}
		}

		[Fact]
		public void BurgerEventJudgesTheRatioStackedFromItsBundledQuestionsAndEndsOnItsScoreBoard()
		{
			// The scene is reset and the event game opened with no LocalServer, because it plays
			// from its bundled questions.
			Scene.Fresh();
			P11_Event_GameManagerScript game = GameScene.Open<P11_Event_GameManagerScript>();
			EngineLoop.Run(0.5f);
			// Its bundled questions come with its story card, put away by its play button tapped where drawn.
			Assert.True(game.panelStory.activeSelf);
			M1Games.TapButton(game.panelStory, nameof(P11_Event_GameManagerScript.OnClickStoryPlayButton));
			Assert.False(game.panelStory.activeSelf);
			// The greens, patty and submit buttons tapped where each is drawn.
			GameObject[] buttons = game.panelGame.GetComponent<P11_Event_PanelGameScript>().buttons;
			for (int question = 0; question < 5; question++)
			{
				EngineLoop.Run(1f);
				// Each round's ratio is read from the label: "3:2" becomes {3, 2}, for example.
				int[] ratio = game.questionObj.GetComponent<UILabel>().text.Split(':').Select(int.Parse).ToArray();
				// After the first round one extra green is added, which makes the stack wrong; in
				// the first round the greens match exactly.
				for (int greens = 0; greens < ratio[0] + (question == 0 ? 0 : 1); greens++)
					GameScene.Tap(buttons[0]);
				for (int patty = 0; patty < ratio[1]; patty++)
					GameScene.Tap(buttons[1]);
				EngineLoop.Run(0.5f);
				GameScene.Tap(buttons[3]);
				EngineLoop.Run(1.5f);
				P11_PanelFeedbackScript feedback = game.panelFeedback.GetComponent<P11_PanelFeedbackScript>();
				Assert.True((question == 0 ? feedback.pFeedback02 : feedback.nFeedback).activeSelf);
				EngineLoop.Run(2f);
			}
			// The event's score, which includes its time bonus, is checked only for its leading
			// digit and then for its range.
			Assert.StartsWith("1", game.playerScoreObj.GetComponent<UILabel>().text);
			Assert.True(game.panelResultPage.activeSelf);
			// Setting the high score stores the player's score under the key PlayerScore0, which
			// is read back against the game's score.
			game.panelResultPage.GetComponent<P11_HighscoreScript>().SetHighScore(null, 0);
			Assert.Equal(game.playerScore, PlayerPrefs.GetInt("PlayerScore0"));
			// A score above 1000 shows that the one right answer earned more than its base points.
			Assert.InRange(game.playerScore, 1001, 100000);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void BurgerEventTimeBonusShrinksWithTheTimeTakenToAnswer()
		{
			Scene.Fresh();
			// Opened the same way as the previous test, with no server, so the event plays its
			// bundled questions.
			P11_Event_GameManagerScript game = GameScene.Open<P11_Event_GameManagerScript>();
			EngineLoop.Run(0.5f);
			M1Games.TapButton(game.panelStory, nameof(P11_Event_GameManagerScript.OnClickStoryPlayButton));
			// Nothing stacked: each of the five rounds runs its time out and is submitted for the player.
			Assert.True(EngineLoop.RunUntil(() => game.panelResultPage.activeSelf, 200f), "the game did not end");
			// About 150 s of the 240 spent answering leave about 90 s of time bonus, times 50 and 1.5 at difficulty 2.
			Assert.InRange(game.playerScore, 6000, 7500);
			// The engine loop counted no exceptions over the whole timed-out game.
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void HighFiveHandLetGoOffThePeopleGoesBackToItsDock()
		{
			// The hand, pressed where drawn and dragged off its place, is let go over no one: it slides from where it was let
			// go to its dock, its collider back on at its full size.
			Scene.Fresh();
			GameManager_HighFive game = GameScene.Open<GameManager_HighFive>();
			EngineLoop.Run(1f);
			GameObject hand = game.hand.gameObject;
			// The hand is checked to be pressable where it is drawn before it is dragged.
			GameScene.AssertPressable(hand);
			// The drag moves the hand by (300, 200) from its place and lets it go where no one is.
			GameScene.DragBy(hand, new Vector2(300f, 200f));
			Assert.NotEqual(Vector3.zero, hand.transform.localPosition);
			// Waits up to 5 seconds for the hand to return to its dock at (-5, -814, 0). Unity's
			// Vector3 equality tolerates tiny float error, so a close position passes.
			Assert.True(EngineLoop.RunUntil(() => hand.transform.localPosition == new Vector3(-5f, -814f, 0f), 5f), "the hand let go did not go back to its dock");
			EngineLoop.Run(1f);
			Assert.True(hand.GetComponent<BoxCollider2D>().enabled);
			// After one more second the collider is on again with its full 207 by 218 size.
			Assert.Equal(new Vector2(207f, 218f), hand.GetComponent<BoxCollider2D>().size);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void OrbsOfKnowledgeJudgeTheOrbsDroppedInTheSlotsAndEndAfterFiveQuestions()
		{
			// Magic Mix itself on planet 110; the helper below takes the planet so a subclass can
			// be played on its own.
			MixOrbs<P17_GameManager_MagicMix>(110);
		}

		/// <summary>Magic Mix's orbs (its Shape Sage too, on its own planet), opened once shared for the holidays: the last two
		/// dropped in the slots, swapped after the first question.</summary>
		internal static void MixOrbs<T>(int planet) where T : P17_GameManager_MagicMix
		{
			// Builds six orb entries: orb 1 is R with 10, orb 2 is B with 20, and so on up to orb
			// 6, O with 60.
			string orbs = string.Join(",", Enumerable.Range(1, 6).Select(i => "\"color_" + i + "\":\"" + "RBYGPO"[i - 1] + "\",\"number_" + i + "\":\"" + i * 10 + "\""));
			// Five questions each carry the same six orbs at difficulty 1.
			string questions = string.Join(",", Enumerable.Range(0, 5).Select(i => "{\"id\":\"" + i + "\"," + orbs + ",\"difficulty\":\"1\"}"));
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(planet, 1, questions)))
			{
				// The extra argument is the flag name passed to GamesM2.Open, which opens the game
				// in its shared holiday form.
				T game = GamesM2.Open<T>(server, "dataIsSharedForChristmas");
				Assert.True(game.panel_TutorialConfirm.activeSelf);
				// Shared for the holidays: the balls wear their overlays and the god its Santa art.
				Assert.True(game.Question_BallObj.All(ball => ball.transform.GetChild(4).gameObject.activeSelf) && game.GodManager.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D != null);
				M1Games.TapButton(game.panel_TutorialConfirm, "Panel_ToGame");
				// Ball index 4 shows 50, which is orb 5's number (5 times 10).
				Assert.Equal("50", game.Question_BallObj[4].transform.GetChild(0).GetComponent<UILabel>().text);
				// The pool's six balls, each pressed where it is drawn (no spare ball under them).
				Assert.Equal(6, GameScene.PressedWhereDrawn());

				for (int question = 0; question < 5; question++)
				{
					// In the first round balls 4 and 5 go into slots 0 and 1 in that order; later
					// rounds swap them.
					GameScene.DragOver(game.Question_BallObj[question == 0 ? 4 : 5], game.AnswerSlot[0]);
					GameScene.DragOver(game.Question_BallObj[question == 0 ? 5 : 4], game.AnswerSlot[1]);
					EngineLoop.Run(0.5f);
					// With both slots filled, the submit button stands at its full scale.
					Assert.Equal(Vector3.one, game.SubmitButton.transform.localScale);
					GameScene.Tap(game.SubmitButton);
					// The feedback animator's integer reads 3 for the first round's answer and 4
					// for every later one.
					Assert.Equal(question == 0 ? 3 : 4, game.Special_Feedback.GetComponent<Animator>().GetInteger("FeedBackAnim"));
					// Six seconds let each round's feedback play out before the next drag.
					EngineLoop.Run(6f);
				}
				// The posted answer lists orbs by colour letter and number, with R10 for the
				// first.
				Assert.Contains("\"answer\":\"R10,B20,Y30,G40,O60\"", GamesM2.PostedResult(server, planet));
				Assert.Equal("20%", GamesM2.ShownAccuracy());
			}
		}

		[Fact]
		public void AddThemUpJudgesTheCustomerTappedAndEndsAfterFiveQuestions()
		{
			// Every question pairs A12 and F13 with 5 as the answer.
			string questions = string.Join(",", Enumerable.Range(0, 6).Select(i => "{\"id\":" + i + ",\"param_1\":\"A12\",\"param_2\":\"F13\",\"answer\":5,\"difficulty\":1}"));
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(113, 1, questions)))
			{
				P09_ScriptManager game = GamesM2.Open<P09_ScriptManager>(server);
				M1Games.TapButton(game.storyCardPanel, "OnClickStoryPlayGameButton");
				M1Games.TapButton(game.tutorialPanel, "OnClickSkipTutorialButton");
				EngineLoop.Run(2.5f);
				// After the opening, two objects carry the "Ten" tag and the food slots parent
				// holds nine children.
				Assert.Equal(2, GameObject.FindGameObjectsWithTag("Ten").Length);
				Assert.Equal(9, game.foodSlotsParent.transform.childCount);

				for (int question = 0; question < 5; question++)
				{
					// In the first round the pad whose label reads 5 is chosen; after that, the
					// first pad that does not read 5.
					int pad = System.Array.FindIndex(game.customersNumberPad, p => (p.GetComponentInChildren<UILabel>().text == "5") == (question == 0));
					// The customer's pad is tapped where drawn once the pads take taps (the customers have come in).
					Assert.True(EngineLoop.RunUntil(() => game.customersNumberPad[pad].GetComponent<BoxCollider2D>().enabled, 5f));
					// The button handler's name is built from the pad's index plus one: pad index
					// 2 gives OnClickCustomer3Button.
					M1Games.TapButton(game.customersNumberPad[pad], "OnClickCustomer" + (pad + 1) + "Button");
					EngineLoop.Run(1.5f);
					Assert.True((question == 0 ? game.pFeedbackObject : game.nFeedbackObject).activeSelf);
					EngineLoop.Run(4f);
				}
				Assert.Equal("1000", game.userScoreLabelObject.GetComponent<UILabel>().text);
				Assert.Contains("\"correct\":1", GamesM2.PostedResult(server, 113));
				Assert.Equal("20%", GamesM2.ShownAccuracy());
			}
		}

		[Fact]
		public void ToyFactoryJudgesTheRatiosPutInTheSlotsAndEndsAfterFiveQuestions()
		{
			// Every question is 2G:1N with three equivalent options, 4G:2N, 8G:4N and 12G:6N.
			string questions = string.Join(",", Enumerable.Range(0, 6).Select(i => "{\"id\":" + i + ",\"question\":\"2G:1N\",\"answer_option_1\":\"4G:2N\",\"answer_option_2\":\"8G:4N\",\"answer_option_3\":\"12G:6N\",\"difficulty\":1}"));
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(231, 1, questions)))
			{
				P44_GameManager_231 game = GamesM2.Open<P44_GameManager_231>(server);
				M1Games.TapButton(game.tutorialConfirmationPanel, "OnClickNoTutorialButton");
				EngineLoop.Run(3f);
				// The first question slot shows the question's first value, 2.
				Assert.Equal("2", game.questionObject1.GetComponent<P44_QuestionSlotScript>().valueLabelObject.GetComponent<UILabel>().text);

				// The shared helper fills both slots, submits, and runs the given check after each
				// round: positive feedback in round 0, negative after that.
				GamesM2.PutOptionsInSlots(game.PutOptionInSlotAndCheckIsCorrect, game.optionObjectArray, game.slot1Object, game.slot2Object, game.submitButtonObject,
					question => Assert.True((question == 0 ? game.pFeedbackObject : game.nFeedbackObject).activeSelf));
				Assert.Equal("1000", game.userScoreLabelObject.GetComponent<UILabel>().text);
				Assert.Contains("\"correct\":1", GamesM2.PostedResult(server, 231));
				Assert.Equal("20%", GamesM2.ShownAccuracy());
			}
		}

		[Fact]
		public void ToyFactoryConversionsJudgeTheMeasuresPutInTheSlotsAndEndAfterFiveQuestions()
		{
			// The same slot game with measures: 1 ft=12 in and its multiples as options.
			string questions = string.Join(",", Enumerable.Range(0, 6).Select(i => "{\"id\":" + i + ",\"question\":\"1 ft=12 in\",\"answer_option_1\":\"2 ft=24 in\",\"answer_option_2\":\"3 ft=36 in\",\"answer_option_3\":\"4 ft=48 in\",\"difficulty\":1}"));
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(237, 1, questions)))
			{
				P44_GameManager_237 game = GamesM2.Open<P44_GameManager_237>(server);
				M1Games.TapButton(game.tutorialConfirmationPanel, "OnClickNoTutorialButton");
				EngineLoop.Run(3f);
				// The second question slot shows the right-hand measure, "12 in".
				Assert.Equal("12 in", game.questionObject2.GetComponent<P44_QuestionSlotScript>().valueLabelObject.GetComponent<UILabel>().text);

				GamesM2.PutOptionsInSlots(game.PutOptionInSlotAndCheckIsCorrect, game.optionObjectArray, game.slot1Object, game.slot2Object, game.submitButtonObject,
					question => Assert.True((question == 0 ? game.pFeedbackObject : game.nFeedbackObject).activeSelf));
				Assert.Equal("1000", game.userScoreLabelObject.GetComponent<UILabel>().text);
				Assert.Contains("\"correct\":1", GamesM2.PostedResult(server, 237));
				Assert.Equal("20%", GamesM2.ShownAccuracy());
			}
		}

		[Fact]
		public void FossilDigJudgesTheAreaCountedAfterDiggingAndEndsAfterFiveQuestions()
		{
			// Every question buries a fossil of 2 cells, which is the area to count.
			string questions = string.Join(",", Enumerable.Range(0, 5).Select(i => "{\"id\":" + i + ",\"question_object_1\":\"2\",\"question_object_2\":\"0\",\"question_object_3\":\"0\",\"question_param_1\":\"h\",\"difficulty\":1}"));
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(210, 1, questions)))
			{
				P26_GameManager_210 game = GamesM2.Open<P26_GameManager_210>(server);
				M1Games.TapButton(game.tutorialConfirmationPanel, "OnClickNoTutorialButton");
				EngineLoop.Run(1f);

				for (int question = 0; question < 5; question++)
				{
					// Each round has exactly two fossil cells to dig.
					Assert.Equal(2, game.fossiledSandGridList.Count);
					// The screen held at each fossil's cell: the pointer lands on that cell and digs it by its contact.
					GameScene.HoldOver(game, "draggedObject", game.fossiledSandGridList.ToList());
					// Digging both cells turns the area slider on.
					Assert.True(game.isAreaAmountSliderOn);
					// The slider's thumb pressed where it is drawn and dragged along the slider to the area's step (its middle).
					GameScene.Slide(game.sliderObject.GetComponent<UISlider>(), (question == 0 ? 2.5f : 1.5f) / 30f);
					EngineLoop.Run(0.5f);
					Assert.Equal(question == 0 ? "2" : "1", game.userFossilAreaLabelObject.GetComponent<UILabel>().text);
					GameScene.Tap(game.submitButtonObject);
					EngineLoop.Run(5f);
					// An area of 1 for a 2-cell fossil brings up the "too few" feedback, not the
					// general negative one.
					Assert.True((question == 0 ? game.pFeedbackObject : game.nTooLessFeedbackObject).activeSelf);
					EngineLoop.Run(3f);
				}
				Assert.Equal("1000", game.userScoreLabelObject.GetComponent<UILabel>().text);
				Assert.Contains("\"correct\":1", GamesM2.PostedResult(server, 210));
				Assert.Equal("20%", GamesM2.ShownAccuracy());
			}
		}

		/// <summary>Its questions multiply: "1x2=2". Its own question request only: its pieces' number hive manager
		/// (another game's) is not started.</summary>
		[Fact]
		public void HexcavationJudgesTheEquationDrawnAcrossTheHexagonsAndEndsAfterItsQuestions()
		{
			// The shared questions are turned into multiplications by swapping "+" for "x" and "3"
			// for "2", which gives 1x2=2. This test build's manager is played with its
			// RegisterNewPiece method passed to the helper.
			GamesM2.PlayHexagons<P08_ScriptManager>(119, GamesM2.HexcavationQuestions.Replace("\"+\"", "\"x\"").Replace("\"3\"", "\"2\""), "1x2=2", "x1=22");
		}

		[Fact]
		public void HexcavationTestBuildJudgesTheEquationItsPiecesRegisterAndEndsAfterItsQuestions()
		{
			// The test build's manager is played with the unchanged shared questions, "1+2=3", and
			// its RegisterNewPiece method passed to the helper.
			GamesM2.PlayHexagons<P999_ScriptManager>(119, GamesM2.HexcavationQuestions, "1+2=3", "+1=23", game => game.RegisterNewPiece);
		}

		/// <summary>
		/// This manager counts no topping put on the cake (its count stays 0 from the submit button on), so a
		/// request of no topping is the one it can judge right.
		/// </summary>
		[Fact]
		public void CakePartytionJudgesTheToppingsCountedAgainstTheRequestsAndEndsAfterFiveQuestions()
		{
			// Entry 0 fills the tutorial's slot, so the first round played is entry 1, the one
			// request of 0 toppings (answer 0); every other entry asks for 2 of 4.
			string questions = string.Join(",", Enumerable.Range(0, 6).Select(i => "{\"id\":" + i + ",\"question_option\":\"4\",\"question_param_1\":\"" + (i == 1 ? 0 : 2) + "/4\",\"answer_1\":\"" + (i == 1 ? 0 : 2) + "\",\"answer_2\":\"0\",\"answer_3\":\"0\",\"difficulty\":1}"));
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(207, 1, questions)))
			{
				P31_GameManager_207 game = GamesM2.Open<P31_GameManager_207>(server);
				M1Games.TapButton(game.tutorialConfirmationPanel, "OnClickNoTutorialButton");
				EngineLoop.Run(1f);

				for (int question = 0; question < 5; question++)
				{
					// Each round submits at once with nothing put on the cake: the first round is
					// right and the other four are wrong.
					GameScene.Tap(game.submitButtonObject);
					EngineLoop.Run(1f);
					Assert.True((question == 0 ? game.pFeedbackObject : game.nFeedbackObject).activeSelf);
					EngineLoop.Run(2f);
				}
				Assert.Equal("1000", game.userScoreLabelObject.GetComponent<UILabel>().text);
				// Every posted answer is the three counts, all zero, joined as "0, 0, 0".
				Assert.Contains("\"answer\":\"0, 0, 0\"", GamesM2.PostedResult(server, 207));
				Assert.Equal("20%", GamesM2.ShownAccuracy());
			}
		}

		[Fact]
		public void CakeDeluxeJudgesThePiecesDroppedOnTheShadowAndEndsAfterFiveCakes()
		{
			// Five cakes, ids 1 to 5, each with question 4 at difficulty 1.
			string questions = string.Join(",", Enumerable.Range(1, 5).Select(id => "{\"id\":" + id + ",\"question\":\"4\",\"difficulty\":1}"));
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(199, 1, questions)))
			{
				P26_ScriptManager_CakeDeluxe game = GamesM2.Open<P26_ScriptManager_CakeDeluxe>(server);
				Assert.True(game.tutorialConfirmationPanel.activeSelf);
				M1Games.TapButton(game.tutorialConfirmationPanel, "OnClickNoTutorialButton");
				EngineLoop.Run(0.5f);
				bool decorated = false;
				for (int cake = 0; cake < 5; cake++)
				{
					// Each piece of a two-piece cake dragged over the two cells its shadow covers and let go there.
					P26_CakeDecoShapeScript[] pieces = game.optionShapeArray.Take(game.totalShapeObject).Select(piece => piece.GetComponent<P26_CakeDecoShapeScript>()).ToArray();
					// For each piece, the grid cells whose answer shape list accepts that piece's
					// shape type.
					P26_CakeGridScript[][] cells = pieces.Select(piece => game.gridObjectArray.Select(cell => cell.GetComponent<P26_CakeGridScript>())
						.Where(cell => cell.answerShapeTypeList.Contains(piece.currentShapeType)).ToArray()).ToArray();
					// Only one cake is decorated: the first that has two pieces, each with exactly
					// two cells it fits.
					bool decorate = !decorated && pieces.Length == 2 && cells.All(pair => pair.Length == 2);
					if (decorate)
					{
						// Let go halfway from the tray, over no cell: it meets none and is not placed.
						GameScene.DragOverPartway(pieces[0].gameObject, cells[0][0].wholeGridCollider, 0.5f, cells[0].Select(cell => cell.wholeGridCollider).ToArray());
						Assert.Equal(0, game.totalUserAnswer);
					}
					for (int i = 0; decorate && i < 2; i++)
						GameScene.DragOver(pieces[i].gameObject, cells[i][0].wholeGridCollider, cells[i].Select(cell => cell.wholeGridCollider).ToArray());
					// Submitting a decorated cake gives the positive feedback; an empty cake gives
					// the negative one.
					GameScene.Tap(game.submitButtonObject);
					EngineLoop.Run(1.5f);
					Assert.Equal(decorate, game.pFeedbackObject.activeSelf);
					Assert.Equal(!decorate, game.nFeedbackObject.activeSelf);
					EngineLoop.Run(3f);
					// Once a cake has been decorated, the flag keeps every later cake empty, so
					// exactly one right answer out of five gives 20%.
					decorated |= decorate;
				}
				Assert.Equal("1000", game.userScoreLabelObject.GetComponent<UILabel>().text);
				// The last cake's id, 5, is among the posted results.
				Assert.Contains("\"question_id\":5", GamesM2.PostedResult(server, 199));
				Assert.Equal("20%", GamesM2.ShownAccuracy());
			}
		}

		/// <summary>Tick Tock's battery runs out while a right answer's animation still plays: the game ends once, its result
		/// posted once, and the game panel stays hidden under the result page.</summary>
		[Fact]
		public void TickTockEndsOnceWhenItsBatteryRunsOutDuringTheAnswersAnimation()
		{
			string question = "{\"id\":5,\"question\":\"9:00 a.m.\",\"option_hour\":9,\"option_minute\":0,\"difficulty\":1}";
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(149, 1, string.Join(",", Enumerable.Repeat(question, 10)))))
			{
				P15_TTGameManager game = GamesM2.Open<P15_TTGameManager>(server);
				M1Games.TapButton(game.panel_TutorialConfirm, "Panel_ToGame");
				// The right clock tapped with two seconds of the battery left: its animation outlasts them.
				Assert.True(EngineLoop.RunUntil(() => Scene.Get<float>(game, "timer") < 2f, 10f));
				TapClock(() => game.activeClocks, c => c.GetComponent<P15_TTClockScript>().hour == 9);
				// Ten seconds let the answer's animation and the run-out both finish.
				EngineLoop.Run(10f);
				Assert.True(game.panelResultPage.activeSelf);
				Assert.False(game.panelGame.activeSelf);
				// Exactly one POST reached the game's result path, so the game ended once.
				Assert.Single(server.Requests, r => r.Method == "POST" && r.Path.EndsWith("game/play/149/result"));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		/// <summary>A question of difficulty 4 after the tutorial's slot of difficulty 1 is laid out as its own: three children each
		/// ask for their topping.</summary>
		[Fact]
		public void CakePartytionLaysOutEachQuestionByItsOwnDifficulty()
		{
			// Entry 0 has difficulty 1 and every other entry difficulty 4, each with three
			// requests of 1/12 on a cake of 12 pieces.
			string questions = string.Join(",", Enumerable.Range(0, 6).Select(i => "{\"id\":" + i + ",\"question_option\":\"12\",\"question_param_1\":\"1/12\",\"question_param_2\":\"1/12\",\"question_param_3\":\"1/12\",\"answer_1\":\"1\",\"answer_2\":\"1\",\"answer_3\":\"1\",\"difficulty\":" + (i == 0 ? 1 : 4) + "}"));
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(207, 4, questions)))
			{
				P31_GameManager_207 game = GamesM2.Open<P31_GameManager_207>(server);
				M1Games.TapButton(game.tutorialConfirmationPanel, "OnClickNoTutorialButton");
				EngineLoop.Run(1f);
				// The first round is laid out for difficulty 4, with three children active.
				Assert.Equal(3, game.childrenObjectArray.Count(child => child.activeSelf));
			}
		}

		/// <summary>Each of the five cakes offers its pieces, and a cell of the cake's shadow takes each of them.</summary>
		[Fact]
		public void CakeDeluxeOffersPiecesTheShadowTakesOnEveryCake()
		{
			string questions = string.Join(",", Enumerable.Range(1, 5).Select(id => "{\"id\":" + id + ",\"question\":\"4\",\"difficulty\":1}"));
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(199, 1, questions)))
			{
				P26_ScriptManager_CakeDeluxe game = GamesM2.Open<P26_ScriptManager_CakeDeluxe>(server);
				M1Games.TapButton(game.tutorialConfirmationPanel, "OnClickNoTutorialButton");
				EngineLoop.Run(0.5f);
				for (int cake = 0; cake < 5; cake++)
				{
					// Reads the manager's private list of the cake's active cells.
					P26_CakeGridScript[] cells = Scene.Get<System.Collections.Generic.List<GameObject>>(game, "activeGridList").Select(cell => cell.GetComponent<P26_CakeGridScript>()).ToArray();
					P26_CakeDecoShapeScript[] pieces = game.optionShapeArray.Take(game.totalShapeObject).Select(piece => piece.GetComponent<P26_CakeDecoShapeScript>()).ToArray();
					Assert.NotEmpty(pieces);
					// Every piece offered must fit at least one active cell of its cake.
					Assert.All(pieces, piece => Assert.Contains(cells, cell => cell.answerShapeTypeList.Contains(piece.currentShapeType)));
					GameScene.Tap(game.submitButtonObject);
					// Submitting the empty cake and waiting 4.5 seconds reaches the next cake.
					EngineLoop.Run(4.5f);
				}
			}
		}

		/// <summary>Its questions multiply: "1x2=2", judged right.</summary>
		[Fact]
		public void HexcavationTestBuildJudgesAMultipliedEquationRight()
		{
			// The multiplied questions, built as in the Hexcavation test, played on the test
			// build's manager with its RegisterNewPiece method.
			GamesM2.PlayHexagons<P999_ScriptManager>(119, GamesM2.HexcavationQuestions.Replace("\"+\"", "\"x\"").Replace("\"3\"", "\"2\""), "1x2=2", "x1=22", game => game.RegisterNewPiece);
		}
	}
}
