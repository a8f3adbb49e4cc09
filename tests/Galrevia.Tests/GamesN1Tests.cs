using System.Collections.Generic;
using System.Linq;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	/// <summary>
	/// Group N1: games on the frame played in normal mode through their own input handlers, one right answer and one
	/// wrong, then to the end and the result page.
	/// </summary>
	[Collection("engine")]
	public class GamesN1Tests
	{
		public GamesN1Tests()
		{
			Scene.Fresh();
		}

		[Fact]
		public void P273_FractionPowerLinesAddUpToTheProduct()
		{
			GameManager_P273 game = GamesN1.Start<GameManager_P273>();
			// Two taps counted, then reset (tapped where drawn, its text taken down by the press) clears them.
			for (int i = 0; i < 2; i++)
				M1Games.TapButton(game.count1plus.gameObject, nameof(GameManager_P273.increasecount));
			M1Games.TapButton(game.resetcollider.gameObject, nameof(GameManager_P273.resetcount));
			Assert.Equal("0", game.q1countlabel.text);
			Assert.Equal(Vector3.zero, game.resetcollider.transform.Find("Text").localPosition);
			for (int i = 0; i < 4; i++)
				M1Games.TapButton(game.count1plus.gameObject, nameof(GameManager_P273.increasecount));
			Assert.Equal("4", game.q1countlabel.text);
			void Submit() => M1Games.TapButton(game.submitcollider.gameObject, nameof(GameManager_P273.SubmitAnswer));
			Assert.Equal(new[] { 1, 1 }, GamesN1.RightWrongThenFinish(game, Submit, Submit, Submit));
		}

		[Fact]
		public void P222_DecimalRoundedByItsDigitWheels()
		{
			using (GamesN1.Serve("222", GamesN1.Questions("220.0001", "220.0000", "215.3201", "220.0000", "215.3201", "220.0000", "215.3201", "220.0000", "215.3201", "220.0000")))
			{
				GameManager_P222 game = GamesN1.Start<GameManager_P222>(true);
				GamesN1.TapWith(game, nameof(GameManager_P222.decrease), game.tenthousandths);
				void Submit() => M1Games.TapButton(game.submitcollider.gameObject, nameof(GameManager_P222.SubmitAnswer));
				GamesN1.Answer(game, true, Submit);
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, Submit);
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, Submit);
			}
		}

		[Fact]
		public void P222_DummyDecimalShownOnItsDigitWheels()
		{
			GameManager_P222 game = GamesN1.Start<GameManager_P222>();
			string Wheels() => game.hundred.text + game.tens.text + game.ones.text + "." + game.tenths.text + game.hundredths.text + game.thousandths.text + game.tenthousandths.text;
			string first = Wheels();
			Assert.Equal(game.question.text, first);
			// The wheels left at the question are judged wrong against its answer, and the next question comes.
			GamesN1.Answer(game, false, () => M1Games.TapButton(game.submitcollider.gameObject, nameof(GameManager_P222.SubmitAnswer)));
			Assert.NotEqual(first, Wheels());
			Assert.Equal(game.question.text, Wheels());
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void P198_NumberRoundedToTensByItsDigitButtons()
		{
			using (GamesN1.Serve("198", GamesN1.Questions("21", "20", "16", "20", "34", "30", "45", "50", "57", "60")))
			{
				GameManager_P198 game = GamesN1.Start<GameManager_P198>(true);
				GamesN1.TapWith(game, nameof(GameManager_P198.decreasenumber), game.ones);
				void Submit() => M1Games.TapButton(game.submitcollider.gameObject, nameof(GameManager_P198.SubmitAnswer));
				GamesN1.Answer(game, true, Submit);
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, Submit);
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, Submit);
			}
		}

		[Fact]
		public void P256_ComparisonShotAtTheMonster()
		{
			GameManager_P256 game = GamesN1.Start<GameManager_P256>();
			// Each of the monster's eyes tapped where drawn shuts its lid, which opens again after a while.
			EngineLoop.Run(1f);
			GameObject[] lids = { game.EyeCloseL, game.EyeCloseLid, game.EyeCloseR };
			foreach (string eye in new[] { nameof(GameManager_P256.CloseEyeL), nameof(GameManager_P256.CloseEyeMid), nameof(GameManager_P256.CloseEyeR) })
				M1Games.TapButton(game.gameObject, eye);
			EngineLoop.Run(0.5f);
			Assert.All(lids, lid => Assert.True(lid.transform.localScale.y > 2f, lid.name + " is open"));
			EngineLoop.Run(3.5f);
			Assert.All(lids, lid => Assert.Equal(1f, lid.transform.localScale.y, 2));
			GamesN1.Answer(game, true, () => GamesN1.TapWith(game, "Answering", "<"));
			Assert.Equal("1000", game.myscore.text);
			GamesN1.Answer(game, false, () => GamesN1.TapWith(game, "Answering", "<"));
			Assert.Equal(1, GamesN1.CorrectCount(game));
			GamesN1.Finish(game, () => GamesN1.TapWith(game, "Answering", "="));
		}
	
		[Fact]
		public void P256_TwoFractionsOnEachSideAtLevel3()
		{
			string question = "{\"id\":\"1\",\"questions\":{\"left_question_1\":\"3/4x2/3\",\"right_question_1\":\"1/3x3/5\"},\"answers\":{\"answer\":\">\"}}";
			using (GamesN1.Serve("256", GamesN1.FiveOf(question), "3"))
			{
				GameManager_P256 game = GamesN1.Start<GameManager_P256>(true);
				Assert.Equal("3/4x2/3", game.q1toplabel.text + "/" + game.q1botlabel.text + "x" + game.q1toplabel2.text + "/" + game.q1botlabel2.text);
				Assert.Equal("1/3x3/5", game.q2toplabel.text + "/" + game.q2botlabel.text + "x" + game.q2toplabel2.text + "/" + game.q2botlabel2.text);
			}
		}

		[Fact]
		public void P256_FractionTimesWholeOnTheLeftAtLevel4()
		{
			string question = "{\"id\":\"1\",\"questions\":{\"left_question_1\":\"4/9x18\",\"right_question_1\":\"6x2/3\"},\"answers\":{\"answer\":\">\"}}";
			using (GamesN1.Serve("256", GamesN1.FiveOf(question), "4"))
			{
				GameManager_P256 game = GamesN1.Start<GameManager_P256>(true);
				Assert.Equal("4/9x18", game.q1toplabel.text + "/" + game.q1botlabel.text + "x" + game.q1midlabel.text);
			}
		}

		[Fact]
		public void P18New_UfoDraggedToTheNumberOnTheRuler()
		{
			GameManager_P18_New game = GamesN1.Start<GameManager_P18_New>();
			P18_UFO saucer = Scene.Get<P18_UFO>(game, "ufo");
			Transform ufo = saucer.transform, start = Scene.Get<Transform>(saucer, "startPoint"), end = Scene.Get<Transform>(saucer, "endPoint");
			// Submit tapped where it is drawn.
			System.Action submit = () => GameScene.Tap(Scene.Get<UIButton>(game, "submitButton").gameObject, 0f, GameScene.OffCentre);
			EngineLoop.Run(3f);
			// Pressed where it stands at the ruler's start, dragged aslant: it moves along the ruler only and, let go, snaps to
			// its nearest mark.
			GameScene.AssertPressable(ufo.gameObject);
			float along = ufo.localPosition.y;
			AppScreen.Drag(ufo.gameObject, start.localPosition.x + 690f - ufo.localPosition.x, 40f);
			EngineLoop.Run(0.5f);
			Assert.Equal(start.localPosition.x + 700f, ufo.localPosition.x, 3);
			Assert.Equal(along, ufo.localPosition.y);
			GamesN1.Answer(game, true, submit);
			Assert.Equal(1, GamesN1.CorrectCount(game));
			EngineLoop.Run(3f);
			// The ruler's last mark, 10, is drawn on the screen: the saucer is flown there (a wrong answer to 2).
			GamesN1.FlyTo(ufo.gameObject, start, end, 1f);
			EngineLoop.Run(0.5f);
			Assert.Equal(10, saucer.GetCurrentPoint());
			GamesN1.Answer(game, false, submit);
			Assert.Equal(1, GamesN1.CorrectCount(game));
			GamesN1.Finish(game, () => { EngineLoop.Run(3f); submit(); });
		}
	
		[Fact]
		public void P18New_TutorialUfoFlownToItsAnswerMovesTheTutorialOn()
		{
			GameManager_P18_New game = GameScene.Open<GameManager_P18_New>();
			Assert.True(EngineLoop.RunUntil(() => GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.READY, 10f), "the questions were not loaded");
			GameScene.PlayTutorial();
			EngineLoop.Run(3f);
			P18_UFO saucer = Scene.Get<P18_UFO>(game, "ufo");
			// The tutorial's ruler runs 0 to 10 and asks for 5: the saucer is flown to its middle mark and submitted.
			GamesN1.FlyTo(saucer.gameObject, Scene.Get<Transform>(saucer, "startPoint"), Scene.Get<Transform>(saucer, "endPoint"), 0.5f);
			EngineLoop.Run(0.5f);
			Assert.Equal(5, saucer.GetCurrentPoint());
			GameScene.Tap(Scene.Get<UIButton>(game, "submitButton").gameObject, 0f, GameScene.OffCentre);
			Assert.True(EngineLoop.RunUntil(() => game.tutorialStepObjectList[1].activeSelf, 10f), "the right tutorial answer was judged wrong");
			Assert.False(game.tutorialStepObjectList[0].activeSelf);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void NewGameAlt_TemplateJudgesItsEmptyInputAgainstTheAnswer()
		{
			using (GamesN1.Serve("0", "[{\"id\":\"1\",\"question\":\"1 + 0\",\"answer\":\"\"}," + GamesN1.Questions("1 + 0", "1", "2 + 0", "2", "3 + 0", "3", "4 + 0", "4").Substring(1)))
			{
				GameManager_NewGameAlt game = GamesN1.Start<GameManager_NewGameAlt>(true);
				void Submit() => M1Games.TapButton(game.gameObject, nameof(GameManager_NewGameAlt.TapButtonSubmit));
				GamesN1.Answer(game, true, Submit);
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, Submit);
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, Submit);
			}
		}

		[Fact]
		public void NewGameAlt_TapHidingTheLastTutorialStepLeavesTheAnswerToThePlayer()
		{
			GameManager_NewGameAlt game = GameScene.Open<GameManager_NewGameAlt>();
			Assert.True(EngineLoop.RunUntil(() => GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.READY, 10f), "the questions were not loaded");
			GameScene.PlayTutorial();
			void Submit() => M1Games.TapButton(game.gameObject, nameof(GameManager_NewGameAlt.TapButtonSubmit));
			foreach (GameObject step in game.tutorialStepObjectList)
			{
				Assert.True(EngineLoop.RunUntil(() => step.activeSelf, 5f), "the tutorial step was not shown");
				Submit();
				EngineLoop.RunFrames(2);
			}
			// No answer is judged until the player submits one.
			EngineLoop.Run(3f);
			Assert.False(game.objectTutorialResult[1].activeSelf);
			Submit();
			Assert.True(EngineLoop.RunUntil(() => game.objectTutorialResult[1].activeSelf, 5f), "the submitted answer was not judged");
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}
	
		/// <summary>P197's stone of the number dragged onto the step.</summary>
		static void Drop(GameP197_Drag[] stones, string number, UI2DSprite step)
		{
			GameScene.Place(System.Array.Find(stones, d => d.childlabel.text == number), step);
		}

		static readonly string[] P197Pattern = { "id", "1", "question", "5", "question_option_1", "5", "question_option_2", "10", "question_option_3", "15", "question_option_4", "20", "question_option_5", "25" };

		[Fact]
		public void P197_MissingStepsOfTheNumberPatternDraggedIn()
		{
			using (GamesN1.ServeFiveTimes("197", P197Pattern))
			{
				GameManager_P197 game = GamesN1.Start<GameManager_P197>(true);
				GameP197_Drag[] drags = { game.drag1, game.drag2, game.drag3, game.drag4 };
				GamesN1.Answer(game, true, () =>
				{
					// Let go halfway to the top step (shown, no slot), a stone goes back to its home in the stones' rows on the
					// screen, where it is pressed again and placed.
					GameP197_Drag stone = System.Array.Find(drags, d => d.childlabel.text == "15");
					Vector3 home = stone.transform.position;
					GameScene.DragThrough(stone.gameObject, game.step1.gameObject, 0.5f, Vector2.zero);
					Assert.Equal(home, stone.transform.position);
					Drop(drags, "15", game.step3);
					Drop(drags, "25", game.step5);
				});
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => { Drop(drags, "25", game.step3); Drop(drags, "15", game.step5); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () =>
				{
					EngineLoop.Run(2f);
					Drop(drags, "25", game.step3);
					Drop(drags, "15", game.step5);
				});
			}
		}
	
		/// <summary>P197's own dummy questions, with no server, lay out a bridge counting by the first one's number.</summary>
		[Fact]
		public void P197_DummyQuestionCountsAlongTheBridge()
		{
			Scene.Fresh();
			GameManager_P197 game = GamesN1.Start<GameManager_P197>();
			EngineLoop.Run(1f);
			Assert.Equal(new[] { "3", "6", "", "12", "" }, new[] { game.label1, game.label2, game.label3, game.label4, game.label5 }.Select(label => label.text));
			GameP197_Drag[] drags = { game.drag1, game.drag2, game.drag3, game.drag4 };
			GamesN1.Answer(game, true, () => { Drop(drags, "9", game.step3); Drop(drags, "15", game.step5); });
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void P197_TutorialShowsItsStepsOneAtATimeThenTheGame()
		{
			using (GamesN1.ServeFiveTimes("197", P197Pattern))
			{
				GameManager_P197 game = GameScene.Open<GameManager_P197>(false, true);
				EngineLoop.RunUntil(() => GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.READY, 10f);
				GameScene.PlayTutorial();
				EngineLoop.Run(1f);
				Assert.Equal(new[] { true, false }, game.tutorialStepObjectList.Select(step => step.activeSelf));
				Assert.False(game.tutorialsuccess.activeSelf);
				GameP197_Drag[] drags = { game.drag1, game.drag2, game.drag3, game.drag4 };
				System.Action<bool> answer = right =>
				{
					Drop(drags, "15", right ? game.step3 : game.step5);
					Drop(drags, "25", right ? game.step5 : game.step3);
				};
				answer(false);
				Assert.True(EngineLoop.RunUntil(() => game.tutorialStepObjectList[1].activeSelf, 10f), "no step after a wrong answer");
				Assert.Equal(new[] { false, true }, game.tutorialStepObjectList.Select(step => step.activeSelf));
				Assert.Equal(GameManager_ZapZapMath.GameStatus.TUTORIAL, GameScene.Status(game));
				answer(true);
				Assert.True(GameScene.RunUntilStarted(game, 10f), "the tutorial did not end into the game");
				Assert.True(game.tutorialsuccess.activeSelf);
				Assert.DoesNotContain(game.tutorialStepObjectList, step => step.activeSelf);
			}
		}

		[Fact]
		public void DatalienMissionV2_RopeLengthSetByTheArrowsAndSubmitted()
		{
			GameManager_DatalienMissionV2 game = GamesN1.Start<GameManager_DatalienMissionV2>();
			EngineLoop.Run(1.5f);
			Assert.Equal(new[] { 1, 1 }, GamesN1.RightWrongThenFinish(game, GamesN1.TapThenSubmit(2, game.objectCurrentQuestionWindow, game.objectAnswerSubmitButton, 1),
				GamesN1.TapThenSubmit(2, game.objectCurrentQuestionWindow, game.objectAnswerSubmitButton),
				() => { EngineLoop.Run(1.5f); GamesN1.TapThenSubmit(2, game.objectCurrentQuestionWindow, game.objectAnswerSubmitButton)(); }));
		}
	
		[Fact]
		public void DatalienMissionV3_RopeLengthSetByTheArrowsAndSubmitted()
		{
			GameManager_DatalienMissionV3 game = GamesN1.Start<GameManager_DatalienMissionV3>();
			EngineLoop.Run(1.5f);
			Assert.Equal(new[] { 1, 1 }, GamesN1.RightWrongThenFinish(game, GamesN1.TapThenSubmit(2, game.objectCurrentQuestionWindow, game.objectAnswerSubmitButton, 1),
				GamesN1.TapThenSubmit(2, game.objectCurrentQuestionWindow, game.objectAnswerSubmitButton),
				() => { EngineLoop.Run(1.5f); GamesN1.TapThenSubmit(2, game.objectCurrentQuestionWindow, game.objectAnswerSubmitButton)(); }));
		}

		[Fact]
		public void P121_MissingOrbOfThePatternDropped()
		{
			using (GamesN1.Serve("121", GamesN1.FiveOf(GamesN1.Question("id", "1", "question", "Pattern", "number_1", "2", "number_2", "4", "number_3", "6",
				"number_4", "0", "number_5", "0", "color_1", "B", "color_2", "Y", "color_3", "G", "color_4", "0", "color_5", "0")), "2"))
			{
				GameManager_P121 game = GamesN1.Start<GameManager_P121>(true);
				Assert.Equal(new[] { 1, 1 }, GamesN1.RightWrongThenFinish(game, () => DropOrb(game, true),
					() => DropOrb(game, false),
					() => DropOrb(game, false)));
			}
		}

		/// <summary>
		/// Drags the orb of the missing number and colour (or another) from its place onto the gap of the row's three orbs
		/// (difficulty 2), which shows no number or glow, sets it there on the gap's shadow, and taps submit where drawn.
		/// </summary>
		static void DropOrb(GameManager_P121 game, bool right)
		{
			EngineLoop.Run(1f);
			GamesN1.AssertOrbRow(game, 1, 2, 3);
			int gap = game.mainorb.FindIndex(orb => !orb.gameObject.activeSelf);
			OrbDrag_121 orb = game.orblist.Find(o => (o.ballnumber == game.mainorblabel[gap].text && o.ballcolor == game.orbcolorcode[gap]) == right);
			GameScene.DragOnto(orb.gameObject, game.mainorb[gap].transform.position);
			Assert.True(game.mainorbshadow[gap].activeInHierarchy);
			EngineLoop.RunFrames(2);
			GameScene.Tap(game.submitbutton.gameObject);
		}

		[Fact]
		public void P110_TwoMissingOrbsOfTheRowDropped()
		{
			using (GamesN1.ServeFiveTimes("110", "id", "1", "question", "Row", "number_1", "1", "number_2", "2", "number_3", "3", "number_4", "4", "number_5", "5", "number_6", "6",
				"color_1", "B", "color_2", "Y", "color_3", "G", "color_4", "P", "color_5", "O", "color_6", "R"))
			{
				GameManager_P110 game = GamesN1.Start<GameManager_P110>(true);
				Assert.Equal(new[] { 1, 1 }, GamesN1.RightWrongThenFinish(game, () => DropOrbs(game, true),
					() => DropOrbs(game, false),
					() => DropOrbs(game, false)));
			}
		}

		/// <summary>
		/// Drags the orbs of the missing numbers and colours from their places onto the row's two gaps, which show no number or
		/// glow (or a wrong one onto the second) and taps submit where drawn; the first of the right ones is let go first between its gap and
		/// the next slot: it is not taken and slides home.
		/// </summary>
		static void DropOrbs(GameManager_P110 game, bool right)
		{
			EngineLoop.Run(1f);
			GamesN1.AssertOrbRow(game, 0, 1, 2, 3, 4, 5);
			List<OrbDrag_110> unused = new List<OrbDrag_110>(game.orblist);
			List<int> gaps = Enumerable.Range(0, 6).Where(i => !game.mainorb[i].gameObject.activeSelf).ToList();
			for (int k = 0; k < gaps.Count; k++)
			{
				int gap = gaps[k];
				OrbDrag_110 orb = unused.Find(o => (o.ballnumber == game.mainorblabel[gap].text && o.ballcolor == game.orbcolorcode[gap]) == (right || k == 0));
				unused.Remove(orb);
				if (right && k == 0)
				{
					Vector3 home = orb.transform.position;
					GameScene.DragOnto(orb.gameObject, Vector3.Lerp(game.mainorb[gap].transform.position, game.mainorb[gap + 1].transform.position, 0.5f));
					EngineLoop.Run(1.5f);
					Assert.Equal(string.Empty, game.answerstring[gap]);
					Assert.Equal(home, orb.transform.position);
				}
				GameScene.DragOnto(orb.gameObject, game.mainorb[gap].transform.position);
			}
			EngineLoop.RunFrames(2);
			GameScene.Tap(game.submitbutton.gameObject);
		}

		/// <summary>A cell in play pressed where it is drawn, the finger slid 300 pixels off it (NGUI sending the drag) and let go
		/// there: the cell is held or tapped, not dragged, so the press ends off it and it stays in play, uncollected.</summary>
		static void SlidOff<T>() where T : MonoBehaviour
		{
			EngineLoop.Run(1f);
			GameObject cell = Object.FindObjectsOfType<T>().First(each => each.gameObject.activeInHierarchy).gameObject;
			GameScene.PointAt(cell);
			Assert.Same(cell, UICamera.hoveredObject);
			Input.SetMouseButton(0, true);
			UICamera.Notify(cell, "OnPress", true);
			Input.SetMousePosition(Input.mousePosition + new Vector3(300f, 0f, 0f));
			UICamera.Notify(cell, "OnDrag", new Vector2(300f, 0f));
			EngineLoop.RunFrames(2);
			Input.SetMouseButton(0, false);
			UICamera.Notify(cell, "OnPress", false);
			EngineLoop.Run(1.5f);
			Assert.True(cell.activeInHierarchy);
		}

		/// <summary>A cell in play that touches the wall on that side leaves the play's plane.</summary>
		static void RollsOut<T>(string wall) where T : MonoBehaviour
		{
			EngineLoop.Run(1f);
			T cell = Object.FindObjectsOfType<T>().First(each => each.gameObject.activeInHierarchy);
			cell.SendMessage("OnTriggerEnter", GameObject.Find(wall).GetComponent<Collider>());
			Assert.Equal(200f, cell.transform.localPosition.z);
		}

		[Fact]
		public void P10New_CellsCollectedToTheNumber()
		{
			using (GamesN1.ServeFiveTimes("10", "id", "1", "question", "1", "answer", "1", "option_type", "ten", "option_generate", "1"))
			{
				GameManager_P10_New game = GamesN1.Start<GameManager_P10_New>(true);
				GameScene.AssertPressable(game.resetButton.gameObject);
				SlidOff<P10_CellController_New>();
				RollsOut<P10_CellController_New>("Out_Left");
				// A ten collected and taken off again by the removal bar's tens button (tapped where drawn), then a one.
				GamesN1.Answer(game, true, () =>
				{
					TapCell<P10_CellController_New>(10);
					EngineLoop.Run(1f);
					M1Games.TapButton(game.gameObject, nameof(GameManager_P10_New.ClickToRemoveTens));
					TapCell<P10_CellController_New>(1, 10, true);
					GameScene.Tap(game.submitButton.gameObject);
				});
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => { TapCell<P10_CellController_New>(10); GameScene.Tap(game.submitButton.gameObject); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { TapCell<P10_CellController_New>(10); GameScene.Tap(game.submitButton.gameObject); });
			}
		}

		[Fact]
		public void P10Proto_CellsCollectedToTheNumber()
		{
			using (GamesN1.ServeFiveTimes("10", "id", "1", "question", "10", "answer", "10", "option_type", "hundred", "option_generate", "1"))
			{
				// The tutorial's offer read a second before it is skipped, as a user does: the game locks its buttons the frame
				// after its set-up, and a cell takes a press only while submit is on (again with the first question).
				GameManager_P10_Proto game = GameScene.Open<GameManager_P10_Proto>(false, true);
				EngineLoop.Run(1f);
				GameScene.SkipTutorial();
				GameScene.AssertPressable(game.resetButton.gameObject);
				SlidOff<P10_CellController_Proto>();
				RollsOut<P10_CellController_Proto>("Out_Right");
				// Eleven collected, then a one taken off by the removal bar's ones button (tapped where drawn).
				Assert.Equal(new[] { 1, 1 }, GamesN1.RightWrongThenFinish(game, () =>
					{
						TapCell<P10_CellController_Proto>(10, 100);
						TapCell<P10_CellController_Proto>(1, 10);
						EngineLoop.Run(1f);
						M1Games.TapButton(game.gameObject, nameof(GameManager_P10_Proto.ClickToRemoveOnes));
						GameScene.Tap(game.submitButton.gameObject);
					},
					() => { TapCell<P10_CellController_Proto>(100); GameScene.Tap(game.submitButton.gameObject); },
					() => { TapCell<P10_CellController_Proto>(100); GameScene.Tap(game.submitButton.gameObject); }));
			}
		}

		/// <summary>The tutorial's question (one from ten ones) answered right by a one tapped and submit: the tutorial
		/// ends and the game starts.</summary>
		[Fact]
		public void P10Proto_TutorialPassedByTheRightTotal()
		{
			using (GamesN1.ServeFiveTimes("10", "id", "1", "question", "10", "answer", "10", "option_type", "hundred", "option_generate", "1"))
			{
				GameManager_P10_Proto game = GameScene.Open<GameManager_P10_Proto>(false, true);
				EngineLoop.Run(1f);
				GameScene.PlayTutorial();
				TapCell<P10_CellController_Proto>(1);
				EngineLoop.Run(1f);
				GameScene.Tap(game.submitButton.gameObject);
				Assert.True(EngineLoop.RunUntil(() => GameScene.Status(game) != GameManager_ZapZapMath.GameStatus.TUTORIAL, 15f), "the tutorial was not passed");
			}
		}

		/// <summary>
		/// Taps a cell in play worth the points given; with a larger worth given, a cell of that worth is held first till it
		/// splits into ten of the next (all ten in play), one of which is tapped (aside: off its centre, GamesN1.TapCell).
		/// </summary>
		static void TapCell<T>(int worth, int split = 0, bool aside = false) where T : MonoBehaviour
		{
			EngineLoop.Run(1f);
			System.Func<int, T[]> inPlay = points => Object.FindObjectsOfType<T>().Where(cell => cell.gameObject.activeInHierarchy && Scene.Get<int>(cell, "pointWorth") == points).ToArray();
			if (split > 0)
			{
				GameScene.Tap(inPlay(split)[0].gameObject, 1f);
				EngineLoop.Run(0.5f);
				Assert.Equal(10, inPlay(worth).Length);
			}
			if (aside)
				GamesN1.TapCell(inPlay(worth)[0], inPlay(worth));
			else
				GameScene.Tap(inPlay(worth)[0].gameObject);
		}

		[Fact]
		public void Example_UfoPlacedOnTheNumberLine()
		{
			string questions = "[" + string.Join(",", new[] { "7", "2", "5", "3", "9" }.Select((mark, i) => GamesN1.Question("id", "q" + i, "question", mark,
				"answer", mark, "option_from", "0", "option_until_total", "10", "ruler_type", "1"))) + "]";
			using (GamesN1.Serve("0", questions))
			{
				GameManager_Example game = GamesN1.Start<GameManager_Example>(true);
				// Submit tapped where it is drawn.
				System.Action submit = () => GameScene.Tap(game.btnSubmit, 0f, GameScene.OffCentre);
				MoveMarker(game, 7);
				GamesN1.Answer(game, true, submit);
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				Assert.Equal("2 from 0", game.lblQuestion.GetComponent<UILabel>().text);
				MoveMarker(game, 10);
				GamesN1.Answer(game, false, submit);
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { MoveMarker(game, 1); submit(); });
			}
		}

		[Fact]
		public void Example2_ComparisonGearDroppedInTheSlot()
		{
			GameManager_Example2 game = GamesN1.Start<GameManager_Example2>();
			Assert.Equal(new[] { 1, 1 }, GamesN1.RightWrongThenFinish(game, () => DropGear(game, "btnLess"),
				() => DropGear(game, "btnMore"),
				() => DropGear(game, "btnMore")));
		}

		/// <summary>Drags the named gear from where it is drawn onto the answer slot and lets it go there, as NGUI sends a user's
		/// drag; its release checks the answer.</summary>
		static void DropGear(GameManager_Example2 game, string gear)
		{
			EngineLoop.Run(3f);
			GameScene.DragThrough(System.Array.Find(game.btnP07Arr, g => g.name == gear), game.userAnswerSlot, 1f, GameScene.OffCentre);
		}

		/// <summary>Flies the saucer to about the given step where it is drawn and lets go (the release snaps it and its marker there).</summary>
		static void MoveMarker(GameManager_Example game, int step)
		{
			EngineLoop.Run(0.5f);
			GamesN1.FlyTo(game.ufo, game.startPoint.transform, game.endPoint.transform, step / game.total);
			EngineLoop.Run(0.5f);
			Assert.Equal(step * 80f, game.distancePoint.transform.localPosition.x);
		}
	
		[Fact]
		public void FriendlyMuncher_FruitsEatenMultiplyTheNumber()
		{
			GameManager_FriendlyMuncher game = GamesN1.Start<GameManager_FriendlyMuncher>();
			// The help window, opened by itself on the first question, is closed by help tapped where drawn; a fruit eaten,
			// then reset tapped where drawn brings the fruits and the number back before the right two are eaten.
			EngineLoop.Run(1.5f);
			string number = game.objectCharacterPlayerLabel.text;
			Assert.True(game.animatorWindowHelp.GetBool("help"));
			M1Games.TapButton(game.gameObject, nameof(GameManager_FriendlyMuncher.TapButtonHelp));
			EngineLoop.RunFrames(2);
			Assert.False(game.animatorWindowHelp.GetBool("help"));
			Eat(game.objectFood[0]);
			Assert.NotEqual(number, game.objectCharacterPlayerLabel.text);
			M1Games.TapButton(game.gameObject, nameof(GameManager_FriendlyMuncher.TapButtonReset));
			EngineLoop.Run(2f);
			Assert.Equal(number, game.objectCharacterPlayerLabel.text);
			Assert.All(game.objectFood, food => Assert.True(food.activeSelf));
			GamesN1.Answer(game, true, () => EatAndSubmit(game, true));
			Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
			GamesN1.Answer(game, false, () => EatAndSubmit(game, false));
			Assert.Equal(1, GamesN1.CorrectCount(game));
			GamesN1.Finish(game, () => EatAndSubmit(game, false));
		}

		/// <summary>Taps the two fruits whose multipliers make the answer (or only the first fruit), then submit, each where it is
		/// drawn.</summary>
		static void EatAndSubmit(GameManager_FriendlyMuncher game, bool right)
		{
			EngineLoop.Run(1.5f);
			int number = int.Parse(game.objectCharacterPlayerLabel.text), answer = int.Parse(game.objectCharacterAnswerLabel.text);
			GameObject[] taps = game.objectFood;
			if (!right)
				Eat(taps[0]);
			for (int i = 0; i < 4 && right; i++)
				for (int j = i + 1; j < 4 && right; j++)
					if (number * Multiplier(game, i) * Multiplier(game, j) == answer)
					{
						Eat(taps[i]);
						Eat(taps[j]);
						right = false;
					}
			GameScene.Tap(game.transform.Find("ButtonSubmit").gameObject, 0f, GameScene.OffCentre);
		}

		static int Multiplier(GameManager_FriendlyMuncher game, int food) => int.Parse(game.objectFoodLabel[food].text.Substring(1));

		static void Eat(GameObject food)
		{
			GameScene.Tap(food, 0f, GameScene.OffCentre);
			Assert.Same(food, UICamera.hoveredObject);
			EngineLoop.Run(2f);
		}
	
		[Fact]
		public void JunkConverterV2_LengthConvertedOnTheDigitKnobs()
		{
			using (GamesN1.ServeFiveTimes("0", "id", "1", "question", "300", "question_unit", "m", "answer_1", "3", "answer_1_unit", "m", "answer_2", "0", "answer_2_unit", "cm"))
			{
				GameManager_JunkConverterV2 game = GamesN1.Start<GameManager_JunkConverterV2>(true);
				System.Action<int> dial = ones => Dial(game, (3, () => game.labelCurrentValue[3].text == ones.ToString()));
				Assert.Equal(new[] { 1, 1 }, GamesN1.RightWrongThenFinish(game, () => dial(3), () => dial(4), () => dial(1)));
			}
		}

		[Fact]
		public void JunkPlot3_JunkCountedOnTheLinePlot()
		{
			using (GamesN1.ServeFiveTimes("0", "id", "1", "question", "Plot the junk", "plot_point", "1 - 3", "question_object", "1, 1 1/2",
				"answer_option_1", "1", "answer_option_2", "0", "answer_option_3", "1", "answer_option_4", "0", "answer_option_5", "0"))
			{
				GameManager_JunkPlot3 game = GamesN1.Start<GameManager_JunkPlot3>(true);
				Assert.Equal(new[] { 1, 1 }, GamesN1.RightWrongThenFinish(game, () => PlotByArrows(game, 1, 0, 1, 0, 0), () => PlotByArrows(game, 1, 0, 0, 0, 0),
					() => Plot(game, 0, 1, 0, 0, 0)));
			}
		}

		[Fact]
		public void JunkPlot2_WholeLengthsCountedOnTheLinePlot()
		{
			using (GamesN1.ServeFiveTimes("0", "id", "1", "question", "Plot the junk", "plot_point", "1 - 5", "question_object", "2, 2, 4",
				"answer_option_1", "0", "answer_option_2", "2", "answer_option_3", "0", "answer_option_4", "1", "answer_option_5", "0"))
			{
				GameManager_JunkPlot2 game = GamesN1.Start<GameManager_JunkPlot2>(true);
				Assert.Equal(new[] { 1, 1 }, GamesN1.RightWrongThenFinish(game, () => PlotByArrows(game, 0, 2, 0, 1, 0), () => PlotByArrows(game, 0, 1, 0, 0, 0),
					() => Plot(game, 1, 0, 0, 0, 0)));
			}
		}

		[Fact]
		public void JunkPlot_LengthsCountedOnTheLinePlot()
		{
			using (GamesN1.ServeFiveTimes("0", "id", "1", "question", "Plot the junk", "plot_point", "1-5", "question_object", "3,3,5",
				"answer_option_1", "0", "answer_option_2", "0", "answer_option_3", "2", "answer_option_4", "0", "answer_option_5", "1"))
			{
				GameManager_JunkPlot game = GamesN1.Start<GameManager_JunkPlot>(true);
				Assert.Equal(new[] { 1, 1 }, GamesN1.RightWrongThenFinish(game, () => PlotByArrows(game, 0, 0, 2, 0, 1), () => PlotByArrows(game, 0, 0, 0, 0, 1),
					() => Plot(game, 1, 0, 0, 0, 0)));
			}
		}

		[Fact]
		public void JunkEstimatorV2_JunkOfTheGivenLengthPicked()
		{
			using (GamesN1.ServeFiveTimes("0", "id", "1", "question", "Which junk is 6 units long?", "answer", "6", "answer_option", "3"))
			{
				GameManager_JunkEstimatorV2 game = GamesN1.Start<GameManager_JunkEstimatorV2>(true);
				int Marked() => System.Array.FindIndex(game.spriteAnswerDisplayJunkArrow, arrow => arrow.gameObject.activeSelf);
				// The junk of the given length (the longest) tapped at a user's aim off its centre, a short one at its centre.
				System.Action<int> pick = shift =>
				{
					EngineLoop.Run(1.5f);
					GameScene.Tap(game.spriteMeasureJunk[(Marked() + shift) % 3].gameObject, 0f, shift == 0 ? GameScene.OffCentre : Vector2.zero);
					EngineLoop.RunFrames(2);
					GameScene.Tap(game.spriteLeverKnobSubmit.gameObject);
				};
				Assert.Equal(new[] { 1, 1 }, GamesN1.RightWrongThenFinish(game, () => pick(0), () => pick(1), () => pick(1)));
			}
		}

		[Fact]
		public void JunkDifferenceV2_TwoLengthsMeasuredOnTheDials()
		{
			using (GamesN1.ServeFiveTimes("0", "id", "1", "question", "Measure both", "question_unit", "cm", "answer_1", "3", "answer_1_unit", "cm", "answer_2", "2", "answer_2_unit", "cm"))
			{
				GameManager_JunkDifferenceV2 game = GamesN1.Start<GameManager_JunkDifferenceV2>(true);
				System.Action<int, int> dial = (first, second) => Dial(game, (0, () => game.labelCurrentAnswer1.text == first.ToString()),
					(1, () => game.labelCurrentAnswer2.text == second.ToString()));
				// The first tool's icon tapped where drawn: the icon fades, and stays so, and its tool shows over the junk.
				System.Action measure = () =>
				{
					EngineLoop.Run(1f);
					GameScene.Tap(game.objectMeasuringToolIcon[0], 0f, GameScene.OffCentre);
					Assert.Same(game.objectMeasuringToolIcon[0], UICamera.hoveredObject);
					EngineLoop.Run(0.5f);
					Assert.Equal(0f, game.objectMeasuringToolIcon[0].GetComponent<UIWidget>().alpha);
					Assert.True(game.objectMeasuringToolCustom1Sprite[0].gameObject.activeSelf || game.objectMeasuringToolSprite[0].gameObject.activeSelf, "the first tool is not shown");
				};
				Assert.Equal(new[] { 1, 1 }, GamesN1.RightWrongThenFinish(game, () => { measure(); dial(3, 2); }, () => dial(2, 2), () => dial(1, 1)));
			}
		}

		[Fact]
		public void AirlineLuggage_ContainerWithTheSumDroppedOnTheBelt()
		{
			using (GamesN1.ServeFiveTimes("0", "id", "1", "question", "Solve this equation!", "question_number1", "20", "question_operator", "+", "question_number2", "10", "answer", "30"))
			{
				GameManager_AirlineLuggage game = GamesN1.Start<GameManager_AirlineLuggage>(true);
				Assert.Equal(new[] { 1, 1 }, GamesN1.RightWrongThenFinish(game, () => DropContainer(game, true),
					() => DropContainer(game, false),
					() => DropContainer(game, false)));
			}
		}

		[Fact]
		public void DigitalTimeV2_ClockShowingTheTimeDraggedIn()
		{
			using (GamesN1.ServeFiveTimes("0", "id", "1", "question", "Find 3 o'clock", "option_hour", "3", "option_minute", "0", "answer", "3:00"))
			{
				GameManager_DigitalTimeV2 game = GamesN1.Start<GameManager_DigitalTimeV2>(true);
				// The clock that shows the right time after a wrong answer in adaptive mode slides in with the answer panel.
				Assert.True(game.objectClockAnswerDisplay.transform.IsChildOf(game.panelAnswerDisplay.panel.transform));
				GamesN1.Answer(game, true, () =>
				{
					EngineLoop.Run(2f);
					GamesN1.ClockLetGoHalfway(game.listDragClock[0], game.positionClockSubmit, game.listObjectClock[0]);
					DragClock(game, true);
				});
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				// The tutorial's result cards show only on a tutorial answer.
				Assert.DoesNotContain(game.objectTutorialResult, card => card.activeSelf);
				GamesN1.Answer(game, false, () => DragClock(game, false));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => DragClock(game, false));
			}
		}

		/// <summary>Drags the clock that reads 03:00 (or another) from where it is drawn into the machine's slot and lets go.</summary>
		static void DragClock(GameManager_DigitalTimeV2 game, bool right)
		{
			EngineLoop.Run(2f);
			int pick = System.Array.FindIndex(game.listObjectClock, clock => (clock.labelDigitalDisplay.text == "03:00") == right);
			GameScene.Place(game.listDragClock[pick], game.positionClockSubmit);
		}

		[Fact]
		public void P218_2_FoodEatenDownToTheDifference()
		{
			using (GamesN1.ServeFiveTimes("218", "id", "1", "question", "30 - 10", "question_option_1", "30", "question_option_2", "10", "answer", "20"))
			{
				GameManager_P218_2 game = GamesN1.Start<GameManager_P218_2>(true);
				// Where asked, pieces shot back onto the pile by the pipe, tapped where drawn, once they are eaten.
				System.Action<int, int> eat = (pieces, back) =>
				{
					EngineLoop.Run(3f);
					for (int i = 0; i < pieces; i++)
					{
						GameScene.Tap(game.lingoanimator[i].gameObject, 0f, GameScene.OffCentre);
						Assert.Same(game.lingoanimator[i].gameObject, UICamera.hoveredObject);
					}
					for (int i = 0; i < back; i++)
					{
						M1Games.TapButton(game.gameObject, nameof(GameManager_P218_2.addfood));
						EngineLoop.Run(1.5f);
					}
					GameScene.Tap(game.submitcollider.gameObject, 0f, GameScene.OffCentre);
				};
				GamesN1.Answer(game, true, () => eat(2, 1));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => eat(2, 0));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => eat(2, 0));
			}
		}

		[Fact]
		public void CrashTen_ParkedCarTappedAgainKeepsItsSlot()
		{
			// A team A car in the parking rectangle, two slots, tapped where drawn: it parks in the first slot, then is
			// tapped twice more where it stands.
			CrashTenDrag car = (CrashTenDrag)Galrevia.Player.SceneBuilder.OpenScreen(typeof(CrashTenDrag));
			car.gameObject.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 0f);
			car.TeamA = true;
			car.minx = car.miny = -300;
			car.maxx = car.maxy = 300;
			car.manager.fixedcarpos = new[] { new Vector3(100f, 0f, 0f), new Vector3(200f, 0f, 0f) };
			for (int i = 0; i < 3; i++)
				AppScreen.Tap(car.gameObject);
			Assert.Equal(new Vector3(100f, 0f, 0f), car.transform.localPosition);
			Assert.Equal(1, car.manager.teamAcarnum);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void FlashCard_GemsTappedInCountingOrder()
		{
			using (GamesN1.ServeFiveTimes("0", "id", "1", "question", "7,8,9,10", "difficulty", "2"))
			{
				FlashCardGameManager game = GamesN1.Start<FlashCardGameManager>(true);
				// The rounds play the served questions.
				Assert.Equal(new[] { 1, 1 }, GamesN1.RightWrongThenFinish(game, () =>
					{
						TapGems(game, true);
						Assert.Equal(new[] { "7", "8", "9", "10" }, game.optionObjectArray.Select(o => o.GetComponent<P22_OptionScript_343>().optionValue).OrderBy(int.Parse));
					},
					() => TapGems(game, false),
					() => TapGems(game, false)));
			}
		}

		[Fact]
		public void FlashCard_TutorialPassedAfterItsThreeChancesAreLost()
		{
			using (GamesN1.ServeFiveTimes("0", "id", "1", "question", "7,8,9,10", "difficulty", "2"))
			{
				FlashCardGameManager game = GameScene.Open<FlashCardGameManager>(false, true);
				Assert.True(EngineLoop.RunUntil(() => GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.READY, 10f));
				GameScene.PlayTutorial();
				Assert.True(EngineLoop.RunUntil(() => game.tutorialStepObjectList[0].activeSelf, 10f));
				// Three chances lost, then the gems tapped in counting order pass the tutorial.
				TapGems(game, false);
				EngineLoop.Run(3f);
				TapGems(game, true);
				Assert.True(EngineLoop.RunUntil(() => game.tutorialStepObjectList[1].activeSelf, 5f));
				Assert.False(game.tutorialStepObjectList[0].activeSelf);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		/// <summary>Taps the four gems where drawn from the smallest value up, or three times the smallest then the largest (a chance
		/// lost each time).</summary>
		static void TapGems(FlashCardGameManager game, bool right)
		{
			EngineLoop.Run(1f);
			P22_OptionScript_343[] gems = game.optionObjectArray.Select(o => o.GetComponent<P22_OptionScript_343>()).OrderBy(g => int.Parse(g.optionValue)).ToArray();
			if (right)
				foreach (P22_OptionScript_343 gem in gems)
					TapGem(gem);
			else
				for (int i = 0; i < 3; i++)
				{
					TapGem(gems[0]);
					TapGem(gems[3]);
					EngineLoop.Run(0.6f);
				}
		}

		/// <summary>Taps the gem where it is drawn, at a user's aim off its centre: the tap meets its collider.</summary>
		static void TapGem(P22_OptionScript_343 gem)
		{
			GameScene.Tap(gem.optionColliderObject, 0f, GameScene.OffCentre);
			Assert.Same(gem.optionColliderObject, UICamera.hoveredObject);
		}

		[Fact]
		public void DatabarFactoryV2_PartsCaughtThenTheirCountPicked()
		{
			using (GamesN1.ServeFiveTimes("0", "id", "1", "question", "How many blue parts?", "question_param_1", "2", "question_param_2", "1", "question_param_3", "0", "answer", "2"))
			{
				GameManager_DatabarFactoryV2 game = GamesN1.Start<GameManager_DatabarFactoryV2>(true);
				void Lever() => M1Games.TapButton(game.gameObject, nameof(GameManager_DatabarFactoryV2.TapButtonSubmit));
				Assert.Equal(new[] { 1, 1 }, GamesN1.RightWrongThenFinish(game, () => GamesN1.CatchAndPick(game, game.labelCurrentAnswer, Lever, true),
					() => GamesN1.CatchAndPick(game, game.labelCurrentAnswer, Lever, false),
					() => GamesN1.CatchAndPick(game, game.labelCurrentAnswer, Lever, false)));
			}
		}

		[Fact]
		public void DatalienFactoryV2_PartsCaughtThenTheirCountPicked()
		{
			using (GamesN1.ServeFiveTimes("0", "id", "1", "question", "How many parts?", "question_param_1", "1", "question_param_2", "1", "question_param_3", "0", "answer", "2"))
			{
				GameManager_DatalienFactoryV2 game = GamesN1.Start<GameManager_DatalienFactoryV2>(true);
				void Lever() => M1Games.TapButton(game.gameObject, nameof(GameManager_DatalienFactoryV2.TapButtonSubmit));
				Assert.Equal(new[] { 1, 1 }, GamesN1.RightWrongThenFinish(game, () => GamesN1.CatchAndPick(game, game.labelCurrentAnswer, Lever, true),
					() => GamesN1.CatchAndPick(game, game.labelCurrentAnswer, Lever, false),
					() => GamesN1.CatchAndPick(game, game.labelCurrentAnswer, Lever, false)));
			}
		}

		[Fact]
		public void DatalienSpyV3_TallestBuildingTapped()
		{
			using (GamesN1.ServeFiveTimes("0", "id", "1", "question", "Spy", "question_1", "Which is the tallest?", "question_2", "Go", "question_shapes", "0", "answer_option_1", "3", "answer_option_2", "0"))
			{
				GameManager_DatalienSpyV3 game = GamesN1.Start<GameManager_DatalienSpyV3>(true);
				// The place of the building of that height (its selectable highlight's) tapped where drawn, at a user's aim off its centre.
				System.Action<int> tap = height =>
				{
					EngineLoop.Run(3f);
					GameObject place = game.listObjectHeightsHighlightSelectable[game.listObjectHeights.FindIndex(b => b.objectHeight == height)].transform.parent.gameObject;
					GameScene.Tap(place, 0f, GameScene.OffCentre);
					Assert.Same(place, UICamera.hoveredObject);
				};
				Assert.Equal(new[] { 1, 1 }, GamesN1.RightWrongThenFinish(game, () => tap(2), () => tap(0), () => tap(0)));
			}
		}

		/// <summary>Once the four containers are pressed where each stands and its number is drawn, drags the one showing the
		/// answer (or another) onto the belt's empty one and lets go; the others then take no press until the next round.</summary>
		static void DropContainer(GameManager_AirlineLuggage game, bool right)
		{
			EngineLoop.Run(4f);
			for (int i = 0; i < 4; i++)
				GameScene.AssertPressable(game.objectContainer[i].gameObject, game.objectContainerLabel[i].gameObject);
			int sum = int.Parse(game.objectContainerLabel[4].text) + (game.objectSignLabel[0].text == "+" ? 1 : -1) * int.Parse(game.objectContainerLabel[5].text);
			int pick = System.Array.FindIndex(game.objectContainerLabel, 0, 4, label => (label.text == sum.ToString()) == right);
			GameScene.DragThrough(game.objectContainer[pick].gameObject, game.objectContainer[6].gameObject, 1f, GameScene.OffCentre);
			GameScene.PointAt(game.objectContainer[(pick + 1) % 4].gameObject);
			Assert.Null(UICamera.hoveredObject);
		}

		[Fact]
		public void JunkComparatorV2_DifferenceOfTwoLengthsDialled()
		{
			using (GamesN1.ServeFiveTimes("0", "id", "1", "question", "How much longer?", "question_object_1", "5", "question_object_2", "2", "answer", "3"))
			{
				GameManager_JunkComparatorV2 game = GamesN1.Start<GameManager_JunkComparatorV2>(true);
				System.Action<int> dial = value =>
				{
					EngineLoop.Run(1f);
					Assert.True(Knob.TurnUntil(game.listAnswerKnob[2].draggableBox.gameObject, new Vector2(11f, 0f), () => game.labelCurrentAnswer.text.Split(' ')[0] == value.ToString()));
					GameScene.Tap(game.spriteLeverKnobSubmit.gameObject);
				};
				EngineLoop.Run(1f);
				Knob.LetGoHalfway(game.listAnswerKnob[2].draggableBox.gameObject, new Vector2(11f, 0f), () => game.labelCurrentAnswer.text);
				Assert.Equal(new[] { 1, 1 }, GamesN1.RightWrongThenFinish(game, () => dial(3), () => dial(4), () => dial(1)));
			}
		}

		/// <summary>
		/// A junk machine's answer as a user dials it: once the question is in, each knob given turned by strokes dragged from
		/// where its box is drawn until it shows what is wanted (Knob.TurnUntil), then the lever's knob tapped where drawn.
		/// </summary>
		static void Dial(Component game, params (int knob, System.Func<bool> shows)[] turns)
		{
			EngineLoop.Run(1f);
			AnswerKnob_JunkRecycler[] knobs = Scene.Get<AnswerKnob_JunkRecycler[]>(game, "listAnswerKnob");
			foreach ((int knob, System.Func<bool> shows) in turns)
				Assert.True(Knob.TurnUntil(knobs[knob].draggableBox.gameObject, new Vector2(11f, 0f), shows));
			GameScene.Tap(Scene.Get<UI2DSprite>(game, "spriteLeverKnobSubmit").gameObject);
		}

		/// <summary>A junk plot's counts dialled, a knob for each point of the line plot (its count held by the game).</summary>
		static void Plot(Component game, params int[] counts)
		{
			Dial(game, counts.Select((count, point) => (point, (System.Func<bool>)(() => Scene.Get<int[]>(game, "currentAnswer")[point] == count))).ToArray());
		}

		/// <summary>A junk plot's counts set by its arrows, each tapped where drawn at a user's aim off its centre: a point's up
		/// arrow once past its count, then its down arrow once; then the lever's knob.</summary>
		static void PlotByArrows(Component game, params int[] counts)
		{
			EngineLoop.Run(1f);
			for (int point = 0; point < counts.Length; point++)
				foreach ((string way, int taps) in new[] { ("Up", counts[point] + 1), ("Dn", 1) })
					for (int tap = 0; tap < taps; tap++)
						M1Games.TapButton(game.gameObject, "TapButtonAnswerChange" + (point + 1) + way);
			Assert.Equal(counts, Scene.Get<int[]>(game, "currentAnswer"));
			GameScene.Tap(Scene.Get<UI2DSprite>(game, "spriteLeverKnobSubmit").gameObject);
		}

		[Fact]
		public void P208_PassengersSharedEquallyAmongTheCarriages()
		{
			GameManager_P208 game = GamesN1.Start<GameManager_P208>();
			GamesN1.Answer(game, true, () => Board(game, 2, 2));
			Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
			GamesN1.Answer(game, false, () => Board(game, 3, 1));
			Assert.Equal(1, GamesN1.CorrectCount(game));
			GamesN1.Finish(game, () => Board(game, 4, 0));
		}

		/// <summary>A served question's answer records the carriages of both trains.</summary>
		[Fact]
		public void P208_AnswerRecordsBothTrainsCarriages()
		{
			using (GamesN1.ServeFiveTimes("208", "id", "1", "difficulty", "2", "question_param_1", "4", "question_param_2", "2"))
			{
				GameManager_P208 game = GamesN1.Start<GameManager_P208>(true);
				GamesN1.Answer(game, false, () => Board(game, 3, 1));
				Assert.Equal("3, 1", Scene.Get<System.Collections.Generic.List<GameManager_ZapZapMath.JsonAnswer>>(game, "userAnswerList")[0].answer);
			}
		}

		/// <summary>Once the trains are in, boxes passengers with the selector into each carriage in turn (a tap on a carriage makes it
		/// the target; the selector drawn from the touch area over them), then taps submit where drawn.</summary>
		static void Board(GameManager_P208 game, params int[] perCarriage)
		{
			System.Func<bool> ready = () => !game.bool_Submitting && !game.isPassengerMoving;
			Assert.True(EngineLoop.RunUntil(() => ready() && game.arr_Carriages.Any(carriage => carriage.transform.GetChild(0).gameObject.activeSelf), 15f));
			Selecting.Board(game.transform.Find("touchArea").gameObject, game.selector, game.passenger_Parent.transform, game.arr_Carriages, ready, perCarriage);
			GameScene.Tap(game.button_Submit);
		}

		[Fact]
		public void EngineSlotterProto_PowerCellDraggedIntoTheEmptySlot()
		{
			string round = GamesN1.Question("id", "1", "question", "5", "question_multiplier_1", "2", "question_multiplier_2", "0", "question_row_1", "3", "question_row_2", "1", "answer", "4");
			using (GamesN1.Serve("0", "[" + string.Join(",", round, round, round, round, round) + "]"))
			{
				GameManager_EngineSlotter_Proto game = GamesN1.Start<GameManager_EngineSlotter_Proto>(true);
				System.Action<GameObject> slot = option =>
				{
					EngineLoop.RunUntil(() => game.submitButtonObject.transform.localScale == Vector3.one, 15f);
					// The slot stands where the scene put it, at the start and after a cell was slotted into it.
					Assert.Equal(new Vector3(300f, 400f, 0f), game.objectQuestionSide2.transform.localPosition);
					// Each cell is pressed where it and its number are drawn; the one picked is dragged into the empty slot, then
					// submit is tapped where it is drawn.
					foreach ((GameObject cell, UILabel number) in new[] { (game.objectAnswer1, game.labelAnswer1), (game.objectAnswer2, game.labelAnswer2), (game.objectAnswer3, game.labelAnswer3) })
						GameScene.AssertPressable(cell, number.gameObject);
					// The empty slot is drawn and met where the cell is let go.
					GameScene.PointAt(game.objectQuestionSide2, GameScene.OffCentre);
					GameScene.AssertDrawn(UICamera.hoveredObject);
					GameScene.DragThrough(option, game.objectQuestionSide2, 1f, GameScene.OffCentre);
					EngineLoop.RunFrames(2);
					GameScene.Tap(game.submitButtonObject, 0f, GameScene.OffCentre);
				};
				GamesN1.Answer(game, true, () => slot(game.objectAnswer1));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Answer(game, false, () => slot(game.objectAnswer2));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => slot(game.objectAnswer2));
			}
		}

		/// <summary>
		/// KnobTest has no questions and never submits or ends: after its countdown it counts the knob's steps until 200,
		/// then shows the time taken and the spin rate.
		/// </summary>
		[Fact]
		public void KnobTest_TwoHundredStepsTurnedShowTheSpinRate()
		{
			using LocalServer server = GamesN1.Serve("0", "[]");
			GameManager_KnobTest game = GamesN1.Start<GameManager_KnobTest>(true);
			EngineLoop.Run(3.6f);
			Vector3 centre = game.objectKnob.mainCamera.WorldToScreenPoint(game.objectKnob.transform.position);
			// A finger put on the knob where it is drawn presses it (NGUI's press on what the ray meets), then circles the
			// knob's middle until the count is done, and is lifted: the knob, let go, stays still however the screen is touched.
			System.Func<int, Vector2> around = frame => (Vector2)centre + 100f * new Vector2(Mathf.Cos(frame * 30f * Mathf.Deg2Rad), Mathf.Sin(frame * 30f * Mathf.Deg2Rad));
			GameScene.Finger(GameScene.Aimed(around(0), "the knob"), TouchPhase.Began);
			GameObject knob = UICamera.hoveredObject;
			Assert.Same(game.objectKnob.gameObject, knob);
			UICamera.Notify(knob, "OnPress", true);
			int turned = 0;
			for (; turned < 400 && game.labelSpinRate.text?.EndsWith("RPM") != true; turned++)
				GameScene.Finger(around(turned), TouchPhase.Moved);
			Assert.Equal("200", game.labelCurrentAnswer.text);
			Assert.EndsWith(" RPM", game.labelSpinRate.text);
			GameScene.Finger(around(turned), TouchPhase.Ended);
			UICamera.Notify(knob, "OnPress", false);
			Quaternion letGo = game.objectKnob.transform.rotation;
			for (int frame = turned; frame < turned + 6; frame++)
				GameScene.Finger(around(frame), TouchPhase.Moved);
			Input.ResetStandIn();
			Assert.Equal(letGo, game.objectKnob.transform.rotation);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}

		[Fact]
		public void ChooChooDelivery_WoodenBoxBrokenThenTheBaseDroppedOnIt()
		{
			// Level 3 asks the power's base: the wooden box, tapped, breaks into as many boxes as the power, which take it.
			using (GamesN1.Serve("0", GamesN1.Questions("2^3", "8", "3^2", "9", "2^2", "4", "5^2", "25", "4^2", "16"), "3"))
			{
				ChooChooDelivery.Manager.GameManager_ChooChooDelivery game = GamesN1.Start<ChooChooDelivery.Manager.GameManager_ChooChooDelivery>(true);
				System.Action<bool> deliver = right =>
				{
					EngineLoop.Run(6f);
					Train_ChooChooDelivery train = Scene.Get<Train_ChooChooDelivery>(game, "currentTrain");
					GameScene.Tap(train.woodenBox.gameObject, 0f, GameScene.OffCentre);
					Assert.Same(train.woodenBox.gameObject, UICamera.hoveredObject);
					EngineLoop.Run(3f);
					int power = int.Parse(Scene.Get<string>(game, "current_question").Split('^')[1]);
					Assert.Equal(power + " " + power, train.woodenBox.cargoGroup.ActiveBoxsInList().Count + " " + train.submitArea.Count);
					string answer = Scene.Get<string>(game, "correct_answer");
					AnswerBox_ChooChooDelivery box = Scene.Get<List<AnswerBox_ChooChooDelivery>>(game, "answerBoxList").First(b => (b.label.text == answer) == right);
					// The four boxes are pressed where they are drawn; let go halfway to the train, the box is not delivered
					// (it floats back to its row); dragged onto the train's last box, it is.
					Assert.Equal(4, GameScene.PressedWhereDrawn());
					GameObject target = train.submitArea[power - 1].gameObject;
					GameScene.DragThrough(box.gameObject, target, 0.5f, Vector2.zero);
					EngineLoop.RunFrames(1);
					Assert.True(box.gameObject.activeSelf);
					GameScene.DragThrough(box.gameObject, target, 1f, GameScene.OffCentre);
				};
				GamesN1.Answer(game, true, () => deliver(true));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Answer(game, false, () => deliver(false));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => deliver(false));
			}
		}

		[Fact]
		public void ChooChooDeliveryOld_BoxWithThePowerDroppedOnItsTarget()
		{
			// Level 5 asks the power's base, the power first or last (b^e±n, n±b^e): the long train shows the question with
			// "?" for the base, and its cargo holding the power, tapped, breaks into a "?" box for each power.
			string[] questions = { "6+2^5", "38", "2^3-1", "7", "3^2+4", "13", "10-2^3", "2", "4^2+1", "17" };
			using (GamesN1.Serve("0", "[" + string.Join(",", Enumerable.Range(0, 5).Select(i => GamesN1.Question("id", (i + 1).ToString(), "question", questions[2 * i], "answer", questions[2 * i + 1], "difficulty", "5"))) + "]", "5"))
			{
				GameManager_ChooChooDelivery_Old game = GamesN1.Start<GameManager_ChooChooDelivery_Old>(true);
				System.Action<bool> deliver = right =>
				{
					EngineLoop.Run(6f);
					List<Number_ChooChooDelivery> numbers = Scene.Get<List<Number_ChooChooDelivery>>(game, "numberList");
					string answer = Scene.Get<string>(game, "questionAnswer");
					Assert.Equal(questions[2 * Scene.Get<int>(game, "currentQuestionIndex")].Replace(answer + "^", "?^"), string.Concat(numbers
						.Where(n => n.gameObject.activeInHierarchy && n.GetNumberType() != Number_ChooChooDelivery.NumberType.Answer)
						.OrderBy(n => n.transform.position.x).Select(n => (n.GetNumberType() == Number_ChooChooDelivery.NumberType.Power ? "^" : "") + n.GetValue())));
					Number_ChooChooDelivery asked = numbers.First(n => n.GetNumberType() == Number_ChooChooDelivery.NumberType.Question);
					int power = int.Parse(numbers.First(n => n.GetNumberType() == Number_ChooChooDelivery.NumberType.Power).GetValue());
					GameObject cargo = Scene.Get<List<Cargo_ChooChooDelivery>>(game, "cargoObjects").First(c => c.isClickable).gameObject;
					GameScene.Tap(cargo, 0f, GameScene.OffCentre);
					Assert.Same(cargo, UICamera.hoveredObject);
					EngineLoop.RunUntil(() => game.cargoList.Count(c => c.gameObject.activeSelf) == power, 10f);
					Assert.Equal(Enumerable.Repeat("?", power), game.cargoList.Where(c => c.gameObject.activeSelf).Select(c => c.GetComponentInChildren<UILabel>().text));
					Assert.Equal(power - 1, game.multiplyList.Count(sign => sign.gameObject.activeSelf));
					// Let go halfway to the "?", the box floats on; dragged onto it, it is delivered.
					Box_ChooChooDelivery box = Scene.Get<List<Box_ChooChooDelivery>>(game, "boxList").First(b => (b.GetValue() == answer) == right);
					GameScene.DragOnto(box.gameObject, Vector3.Lerp(box.transform.position, asked.transform.position, 0.5f));
					Assert.True(box.gameObject.activeSelf);
					GameScene.DragOnto(box.gameObject, asked.transform.position);
				};
				GamesN1.Answer(game, true, () => deliver(true));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Answer(game, false, () => deliver(false));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => deliver(false));
			}
		}

		[Fact]
		public void P209_EquivalentFractionWeightDroppedOnTheScale()
		{
			using (GamesN1.Serve("209", GamesN1.FiveOf(GamesN1.Question("id", "1", "question", "1/2", "answer", "2/4", "answer_option_1", "1/3", "answer_option_2", "3/4", "answer_option_3", "2/3")), "4"))
			{
				GameManager_P209 game = GamesN1.Start<GameManager_P209>(true);
				BalancingDrag[] weights = { game.drag1, game.drag2, game.drag3, game.drag4 };
				System.Action<BalancingDrag> drop = weight =>
				{
					// From the first question the four weights stand apart, each pressed where it is drawn (at a user's aim
					// too) and showing its fraction on it; one is dropped on its scale.
					Assert.Equal(4, GameScene.PressedWhereDrawn());
					Assert.Equal("2/4 1/3 3/4 2/3", string.Join(" ", weights.Select(w => string.Join("/", w.GetComponentsInChildren<UILabel>()
						.OrderByDescending(label => label.transform.localPosition.y).Select(label => label.text)))));
					GameScene.AssertPressable(weight.gameObject);
					GameScene.DragThrough(weight.gameObject, weight.destinationparent, 1f, GameScene.OffCentre);
				};
				GamesN1.Answer(game, true, () => drop(game.drag1));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				// After a wrong one the right weight, shown beside the ring leader's text, blinks.
				GamesN1.Answer(game, false, () =>
				{
					drop(game.drag2);
					Assert.True(EngineLoop.RunUntil(() => game.drag1.transform.parent == game.ringleadertext.transform && game.drag1.GetComponent<UI2DSprite>().alpha < 0.5f, 5f));
				});
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => drop(game.drag3));
			}
		}

		/// <summary>The question solver keeps its own revision bar: a star per right answer in a row, all lost on a wrong one, its result card at the streak.</summary>
		[Fact]
		public void P209QuestionSolver_StreakOfEquivalentFractionsFillsItsRevisionBar()
		{
			GameManager_P209_QuestionSolver game = GameScene.Open<GameManager_P209_QuestionSolver>();
			Assert.True(GameScene.RunUntilStarted(game), "it starts once its questions are in, with no tutorial");
			// The four weights are pressed where they are drawn (no bare one left at its middle). At its first difficulty each
			// shows its fraction (2/4, 3/8, 5/6, 2/3) as a shape on it: its numerator's count of pieces shown, each drawn on it.
			Assert.Equal(4, GameScene.PressedWhereDrawn());
			foreach ((P209_BalancingDrag weight, List<GameObject> pieces, int shaded) in new[] { (game.drag1, game.OneDivision4list, 2),
				(game.drag2, game.TwoDivision8list, 3), (game.drag3, game.ThreeDivision6list, 5), (game.drag4, game.FourDivision3list, 2) })
			{
				Assert.Equal(shaded, pieces.Count(piece => piece.activeInHierarchy));
				foreach (GameObject piece in pieces.Where(piece => piece.activeInHierarchy))
					GameScene.AssertPressable(weight.gameObject, piece);
			}
			ProgressionBar_RevisionModule bar = ProgressionBar_RevisionModule.Instance;
			System.Func<string> stars = () => string.Concat(bar.starArr.Select(star => star.transform.localScale == Vector3.one ? "*" : "-"));
			System.Action<P209_BalancingDrag> drop = weight =>
			{
				EngineLoop.Run(3f);
				GameScene.DragThrough(weight.gameObject, weight.destinationparent, 1f, GameScene.OffCentre);
				EngineLoop.Run(8f);
			};
			// A weight let go beside the scale goes back to its row (it is pressed there again for the wrong answer).
			EngineLoop.Run(3f);
			GameScene.DragThrough(game.drag2.gameObject, game.drag2.destinationparent, 1f, new Vector2(250f, 0f));
			EngineLoop.Run(2f);
			Assert.Equal(game.drag2.defaultpos, game.drag2.transform.localPosition);
			drop(game.drag1);
			Assert.Equal(1, GamesN1.CorrectCount(game));
			Assert.Equal("*----", stars());
			drop(game.drag2);
			Assert.Equal(1, GamesN1.CorrectCount(game));
			Assert.Equal("-----", stars());
			// After the wrong answer the hint button has slid in, where a tap marks the hint watched.
			GameScene.Tap(game.hintButton.gameObject, 0f, GameScene.OffCentre);
			Assert.True(game.isWatchedHint);
			for (int i = 0; i < 10 && !game.QS_ResultCard.activeSelf; i++)
			{
				drop(game.drag1);
				// Each star fills where the code plays its particle for it, beside the one before along the bar.
				Assert.Equal(bar.progressParticle.transform.localPosition, bar.starArr[stars().LastIndexOf('*')].transform.localPosition);
			}
			Assert.True(game.QS_ResultCard.activeSelf);
			Assert.Equal("*****", stars());
			Assert.Equal(0, EngineLoop.ExceptionCount);
			// The result card's next button, tapped where drawn, goes on to the question solver's menu.
			M1Games.TapButton(game.QS_ResultCard, nameof(GameManager_P209_QuestionSolver.ToNextScene));
			Assert.True(EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == nameof(SystemMenu_QuestionSolver), 2f));
		}
	}
}
