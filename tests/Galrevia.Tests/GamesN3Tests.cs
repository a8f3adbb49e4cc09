using System.Linq;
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
		public void SnakesAndLadders_MeanDrawnAndDeviationRolled()
		{
			string question = GamesN1.Question("id", "1", "question", "10,8,10,8", "answer1", "9", "answer2", "1");
			using (GamesN3.Serve(GamesN1.FiveOf(question), out SnakesAndLadders.Manager.GameManager_SnakesAndLadders game))
			{
				GamesN1.Answer(game, true, () => { Draw(game, 9); Roll(game, 1); Dial(game.bigDevice, 10); GameScene.Tap(game.bigDevice.submitButton.gameObject); }, 60f);
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				// Wrong: each die rolled one past its distance from the mean.
				GamesN1.Answer(game, false, () => { Draw(game, 9); Roll(game, 2); }, 60f);
				Assert.Equal(1, GamesN1.CorrectCount(game));
				Assert.Equal("Mean = 9", game.correctQuestionLabel.text);
				GamesN1.Finish(game, () => { Draw(game, 9); Roll(game, 2); });
			}
		}

		/// <summary>Draws a line with the mouse from the given board line where it is drawn across the board (past the line's
		/// full width), the pointer on the screen, and waits for the dice.</summary>
		static void Draw(SnakesAndLadders.Manager.GameManager_SnakesAndLadders game, int line)
		{
			EngineLoop.Run(3f);
			Camera camera = game.dragArea.cam;
			Transform point = game.dragArea.dragPoints[line - 1];
			Vector3 from = camera.WorldToScreenPoint(point.position), to = camera.WorldToScreenPoint(point.parent.TransformPoint(point.localPosition + new Vector3(game.dragArea.lineMaxWidth + 50f, 0f, 0f)));
			Rect screen = new Rect(0f, 0f, Screen.width, Screen.height);
			Assert.True(screen.Contains(from) && screen.Contains(to), "board line " + line + " drawn from " + from + " to " + to);
			Input.SetMousePosition(from);
			Input.SetMouseButton(0, true);
			EngineLoop.RunFrames(2);
			Input.SetMousePosition(to);
			EngineLoop.RunFrames(2);
			Input.SetMouseButton(0, false);
			EngineLoop.Run(5f);
		}

		/// <summary>Taps the big device's increase button where it is drawn the given times.</summary>
		static void Dial(BigDevice_SnakesAndLadders device, int taps)
		{
			for (int i = 0; i < taps; i++)
			{
				GameScene.Tap(device.increaseButton.gameObject);
				EngineLoop.RunFrames(1);
			}
		}

		/// <summary>Taps each die of a lane where it is drawn the given times, then the small device's button where it is drawn.</summary>
		static void Roll(SnakesAndLadders.Manager.GameManager_SnakesAndLadders game, int taps)
		{
			foreach (Dice_SnakesAndLadders dice in game.diceList.Where(d => d.gameObject.activeSelf))
				for (int i = 0; i < taps; i++)
				{
					GameScene.Tap(dice.gameObject);
					EngineLoop.Run(2f);
				}
			GameScene.Tap(game.smallDevice.button.gameObject);
			EngineLoop.Run(8f);
		}

		[Fact]
		public void TeleporterZ_PointOfTheNumberLineTeleported()
		{
			string question = GamesN1.Question("id", "1", "questionparam_1", "Which number is greater?", "questionparam_4", "1", "questionparam_5", "0,1,2,3,4", "question", "1,3", "answer", "3");
			using (GamesN3.Serve(GamesN1.FiveOf(question), out TeleporterZ.Manager.GameManager_TeleporterZ game))
			{
				// The answer button of the value tapped where it is drawn.
				void Tap(string value)
				{
					EngineLoop.Run(2f);
					GameObject button = System.Array.Find(game.questionUI.buttons, b => b.currentValue == value).gameObject;
					GameScene.AssertPressable(button);
					GameScene.Tap(button);
				}
				GamesN1.Answer(game, true, () => Tap("3"));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Tap("1"));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				Assert.Equal("3", game.correctAnswerLabel.text);
				GamesN1.Finish(game, () => Tap("1"));
			}
		}

		[Fact]
		public void TeleporterZ_IndicatorsMarkTheirButtonsValues()
		{
			// The question lists its values against the number line's order: each button's indicator still marks its value's point.
			string question = GamesN1.Question("id", "1", "questionparam_1", "Which number is greater?", "questionparam_4", "1", "questionparam_5", "0,1,2,3,4", "question", "3,1", "answer", "3");
			using (GamesN3.Serve(GamesN1.FiveOf(question), out TeleporterZ.Manager.GameManager_TeleporterZ game))
			{
				EngineLoop.Run(2f);
				for (int i = 0; i < 2; i++)
					Assert.Equal(game.questionUI.indicatorPosition[int.Parse(game.questionUI.buttons[i].currentValue)], game.questionUI.indicators[i].transform.localPosition);
			}
		}

		[Fact]
		public void P08_119_EquationLinkedAcrossTheHexagons()
		{
			using (GamesN3.Serve(out P08_GameManager_119 game))
			{
				// The black cover over the game shrinks away by its game button, tapped where drawn.
				Assert.Equal(Vector3.one, game.blackCoverSpriteObject.transform.localScale);
				M1Games.TapButton(game.blackCoverSpriteObject, nameof(P08_GameManager_119.OnClickGameButton));
				Assert.True(EngineLoop.RunUntil(() => game.blackCoverSpriteObject.transform.localScale == Vector3.zero, 1f));
				// The game keeps no progress bar: its label counts the right answers, a wrong one shows the equation.
				Link(game, game.hexagonPiecesArray, 0);
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				Assert.Equal("1", game.questionCountLabelObject.GetComponent<UILabel>().text);
				// The finger held between two pieces meets neither.
				EngineLoop.Run(2f);
				GameScene.HoldAcross(game, "undraggableObject", new[] { Vector3.Lerp(game.hexagonPiecesArray[0].transform.position, game.hexagonPiecesArray[1].transform.position, 0.5f) }, game.hexagonPiecesArray);
				Assert.Empty(game.registeredPieceList);
				Input.SetMouseButton(0, false);
				Link(game, game.hexagonPiecesArray, 1);
				Assert.Equal(1, GamesN1.CorrectCount(game));
				Assert.Equal("2X2=4", game.displayAnswerLabelObject.GetComponent<UILabel>().text);
				GamesN1.Finish(game, () => Link(game, game.hexagonPiecesArray, 1));
			}
		}

		[Fact]
		public void P08_133_EquationOfTheHiveLinked()
		{
			using (GamesN3.Serve(out P08_GameManager_133 game))
			{
				Link(game, game.hexagonPiecesArray, 0);
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				Assert.Equal("1", game.questionCountLabelObject.GetComponent<UILabel>().text);
				Link(game, game.hexagonPiecesArray, 1);
				Assert.Equal(1, GamesN1.CorrectCount(game));
				Assert.Equal("8+4=12", game.displayAnswerLabelObject.GetComponent<UILabel>().text);
				GamesN1.Finish(game, () => Link(game, game.hexagonPiecesArray, 1));
			}
		}

		[Fact]
		public void P13_AnswerDialedOnTheTensAndUnitsScrollers()
		{
			using (GamesN3.Serve(out P13_GameManager_128 game))
			{
				int Answer() => int.Parse(GamesN3.Answer(game));
				GamesN1.Answer(game, true, () => Dial(game.submitButtonObject, Answer(), game.scrollerValue10Object, game.scrollerValue1Object));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Dial(game.submitButtonObject, Answer() + 1, game.scrollerValue10Object, game.scrollerValue1Object));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Dial(game.submitButtonObject, Answer() + 1, game.scrollerValue10Object, game.scrollerValue1Object));
			}
		}

		/// <summary>
		/// The value dialed on the tens and units scrollers (planets 128 and 309), once they are shown: each pressed where its
		/// window is drawn and dragged as NGUI sends it, 20 pixels at a time, until the digit is the number nearest the window's
		/// middle, held there (submit hides while a scroller is held), let go (the scroller centres that number, the one the
		/// code reads); submit tapped where drawn once it is back.
		/// </summary>
		internal static void Dial(GameObject submit, int value, GameObject tens, GameObject units)
		{
			foreach (System.ValueTuple<GameObject, int> dial in new[] { (tens, value / 10 % 10), (units, value % 10) })
			{
				P62_NumberScroller_309 scroller = dial.Item1.GetComponent<P62_NumberScroller_309>();
				GameObject window = scroller.numberScrollerMainParent;
				GameObject number = scroller.numberLabelObjectList[dial.Item2];
				Assert.True(EngineLoop.RunUntil(() => scroller.isActivated && window.transform.localScale == Vector3.one, 10f));
				float off() => UICamera.mainCamera.WorldToScreenPoint(window.transform.position).y - UICamera.mainCamera.WorldToScreenPoint(number.transform.position).y;
				GameScene.AssertPressable(window);
				UICamera.currentTouch = new UICamera.MouseOrTouch { pos = Input.mousePosition, pressed = window };
				UICamera.Notify(window, "OnPress", true);
				for (int steps = 0; Mathf.Abs(off()) > 30f && steps < 100; steps++)
				{
					UICamera.currentTouch.delta = new Vector2(0f, Mathf.Sign(off()) * 20f);
					UICamera.Notify(window, "OnDrag", UICamera.currentTouch.delta);
				}
				EngineLoop.Run(0.2f);
				Assert.Equal(Vector3.zero, submit.transform.localScale);
				UICamera.Notify(window, "OnPress", false);
				UICamera.currentTouch = null;
				EngineLoop.Run(1f);
				Assert.InRange(off(), -1f, 1f);
				GameScene.AssertPressable(window, number);
			}
			Assert.True(EngineLoop.RunUntil(() => submit.transform.localScale == Vector3.one, 2f));
			GameScene.AssertPressable(submit);
			GameScene.Tap(submit);
		}

		[Fact]
		public void P33_HundredthsCountedAndTheDotDialed()
		{
			using (GamesN3.Serve(out P33_GameManager_316 game))
			{
				// The dial let go halfway to the next key point meets none and goes back to the first.
				GamesN1.Answer(game, true, () =>
				{
					EngineLoop.Run(2f);
					P33_DraggedDialScript_316 dial = game.draggedDotSpriteObject.GetComponent<P33_DraggedDialScript_316>();
					Assert.False(GameScene.DragPart(dial.gameObject, dial.keyPointObjectArray[1], 0.5f, dial.keyPointObjectArray));
					EngineLoop.Run(0.5f);
					Assert.Equal(dial.keyPointObjectArray[0].transform.position, dial.transform.position);
					Dial(game, 1, 1);
					TapSubmit(game.submitButtonObject);
				});
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => { Dial(game, 0, 1); TapSubmit(game.submitButtonObject); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { Dial(game, 1, 0); TapSubmit(game.submitButtonObject); });
			}
		}

		/// <summary>Once the arrows show, counts the numerator up to the given number past the answer's with its up arrow, then
		/// down the given times with its down arrow, each tapped where drawn, then drags the dot to its key point.</summary>
		static void Dial(P33_GameManager_316 game, int up, int down)
		{
			Assert.True(EngineLoop.RunUntil(() => game.numeratorRightButton.transform.localScale == Vector3.one, 10f));
			GameScene.AssertPressable(game.numeratorRightButton);
			GameScene.AssertPressable(game.numeratorLeftButton);
			for (int i = game.minAnswerNumerator; i < game.answerNumerator + up; i++)
				GameScene.Tap(game.numeratorRightButton);
			for (int i = 0; i < down; i++)
				GameScene.Tap(game.numeratorLeftButton);
			P33_DraggedDialScript_316 dial = game.draggedDotSpriteObject.GetComponent<P33_DraggedDialScript_316>();
			GameObject point = dial.keyPointObjectArray[game.answerDraggedKeyPoint];
			GameScene.DragInto(dial.gameObject, point, dial.gameObject, point);
			EngineLoop.Run(0.5f);
		}

		/// <summary>Taps submit where it is drawn once the game shows it (active at its full size).</summary>
		static void TapSubmit(GameObject submit)
		{
			Assert.True(EngineLoop.RunUntil(() => submit.activeInHierarchy && submit.transform.localScale == Vector3.one, 10f));
			GameScene.AssertPressable(submit);
			GameScene.Tap(submit);
		}

		[Fact]
		public void P31_CakePiecesToppedAsRequested()
		{
			using (GamesN3.Serve(out P31_GameManager_207_ver2 game))
			{
				// A topping let go halfway to the cake meets no piece and tops none.
				GamesN1.Answer(game, true, () =>
				{
					Assert.True(EngineLoop.RunUntil(() => Shown(game), 10f));
					Assert.False(TopPiece(game, game.button1ToppingType, 0, 0.5f));
					Assert.False(game.currentQuestionCakePiecesArray[0].GetComponent<PartitionCakeScript>().isOccupied);
					Assert.Equal(0, EngineLoop.ExceptionCount);
					Top(game);
					Submit(game);
				});
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				// Wrong: the cake sent without its toppings.
				GamesN1.Answer(game, false, () => Submit(game));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Submit(game));
			}
		}

		/// <summary>
		/// Presses the topping's button where it is drawn and moves the finger the share of the way to the cake piece (the topping
		/// under it meets each piece's collider it is then over), then lets go. True if it met any.
		/// </summary>
		static bool TopPiece(P31_GameManager_207_ver2 game, P31_GameManager_207_ver2.ToppingType type, int piece, float share = 1f)
		{
			GameObject button = System.Array.Find(new[] { game.orangeButtonObject, game.cherryButtonObject, game.kiwiButtonObject, game.peachButtonObject, game.blueBerryButtonObject, game.mangoButtonObject },
				b => b.GetComponent<PartitionCakeScript>().buttonToppyingType == type);
			GameObject[] pieces = game.currentQuestionCakePiecesArray.Select(p => p.GetComponent<PartitionCakeScript>().colliderWidget).ToArray();
			bool met = GameScene.PressAndMoveOver(button, game.draggedToppingSpriteObject, pieces[piece], share, pieces);
			EngineLoop.RunFrames(2);
			return met;
		}

		/// <summary>Once the buttons are in (Shown), drags each button's topping onto as many cake pieces as it asks for, one piece
		/// each.</summary>
		static void Top(P31_GameManager_207_ver2 game)
		{
			Assert.True(EngineLoop.RunUntil(() => Shown(game), 10f));
			P31_GameManager_207_ver2.ToppingType[] types = { game.button1ToppingType, game.button2ToppingType, game.button3ToppingType };
			int piece = 0;
			for (int i = 0; i < 3; i++)
				for (int n = Scene.Get<int>(game, "answerTopping" + (i + 1)); n > 0 && types[i] != P31_GameManager_207_ver2.ToppingType.NONE; n--)
					Assert.True(TopPiece(game, types[i], piece++));
		}

		/// <summary>Taps submit where it is drawn once the game shows it (Shown).</summary>
		static void Submit(P31_GameManager_207_ver2 game)
		{
			Assert.True(EngineLoop.RunUntil(() => Shown(game), 10f));
			GameScene.AssertPressable(game.submitButtonObject);
			GameScene.Tap(game.submitButtonObject);
		}

		/// <summary>The question is in: the black cover gone, the buttons landed and submit shown.</summary>
		static bool Shown(P31_GameManager_207_ver2 game)
		{
			return !game.blackCoverSpriteObject.activeSelf && game.submitButtonObject.transform.localScale == Vector3.one;
		}

		/// <summary>
		/// Holds the screen and moves the finger across the places of the pieces of the question's path in order, leaving off
		/// the given number of the last ones; a whole path is sent as the finger lifts, a part of one by a tap where the submit
		/// button is drawn while the screen is held. Waits for the next question.
		/// </summary>
		static void Link(GameManager_ZapZapMath game, GameObject[] pieces, int leftOff)
		{
			EngineLoop.Run(2f);
			int[] path = Scene.Get<int[]>(game, "generatedArrangementArray");
			int count = Scene.Get<int>(game, "totalPiecesAvailable");
			GameScene.HoldAcross(game, "undraggableObject", path.Take(count - leftOff).Select(id => pieces[id - 1].transform.position), pieces);
			int index = Scene.Get<int>(game, "currentQuestionIndex");
			if (leftOff > 0)
				GameScene.Tap(game.transform.Find("SubmitButton").gameObject);
			Input.SetMouseButton(0, false);
			EngineLoop.RunUntil(() => Scene.Get<int>(game, "currentQuestionIndex") > index || GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.GAME_ENDED, 10f);
		}

		[Fact]
		public void P14_FractionBatteryOfTheSumChosen()
		{
			using (GamesN3.Serve(out P14_GameManager_142 game))
			{
				// A shown battery's fraction scaled up by its add button and back by its minus button, each tapped where drawn;
				// the answer stays the battery plugged in.
				GamesN1.Answer(game, true, () =>
				{
					EngineLoop.Run(2f);
					GameObject shown = new[] { game.leftBatteryObject, game.middleBatteryObject, game.rightBatteryObject }
						.First(battery => battery.activeInHierarchy && battery.GetComponent<P14_BatteryScript>().addValueButtonObject.activeSelf);
					P14_BatteryScript script = shown.GetComponent<P14_BatteryScript>();
					string numerator = M1Games.Text(script.numeratorLabelObject);
					M1Games.TapButton(shown, nameof(P14_BatteryScript.OnClickAddValue));
					Assert.NotEqual(numerator, M1Games.Text(script.numeratorLabelObject));
					M1Games.TapButton(shown, nameof(P14_BatteryScript.OnClickMinusValue));
					Assert.Equal(numerator, M1Games.Text(script.numeratorLabelObject));
					PlugIn(game, true);
				});
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => PlugIn(game, false));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => PlugIn(game, false));
			}
		}

		/// <summary>Drags the option battery of the missing fraction (or one of another value) from where it is drawn into the
		/// empty place, let go off its centre, the place meeting its trigger there.</summary>
		internal static void PlugIn(P14_GameManager_142 game, bool right)
		{
			EngineLoop.Run(2f);
			GameObject battery = new[] { game.option1BatteryObject, game.option2BatteryObject, game.option3BatteryObject, game.option4BatteryObject }.First(option =>
				(option.GetComponent<P14_BatteryScript>().numeratorValue * game.answerDenominator == game.answerNumerator * option.GetComponent<P14_BatteryScript>().denominatorValue) == right);
			GameObject place = new[] { game.leftBatteryColliderPoint, game.middleBatteryColliderPoint, game.rightBatteryColliderPoint }.First(point => point.activeSelf);
			Assert.True(GameScene.DragThrough(battery, place, 1f, GameScene.OffCentre, place));
		}

		[Fact]
		public void P44_289_ShapeOfTheClueTurnedToTheMiddle()
		{
			// The circle asked of a circle, a triangle and a pyramid (no question's answer a cube): the circle right, the triangle wrong.
			string circle = GamesN1.Question("id", "1", "question", "It's a circle.", "answer_option_1", "C", "answer_option_2", "T", "answer_option_3", "PR", "difficulty", "1");
			using (GamesN3.Serve(GamesN1.FiveOf(circle), out P44_GameManager_289 game))
			{
				GamesN1.Answer(game, true, () => { TurnTo(game, 0, true); TapSubmit(game.submitButtonObject); });
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => { TurnTo(game, 1, true); TapSubmit(game.submitButtonObject); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { TurnTo(game, 1, false); TapSubmit(game.submitButtonObject); });
			}
		}

		[Fact]
		public void P09_PlankOfThePatternsStepDropped()
		{
			using (GamesN3.Serve(out P09_GamaManager_249 game))
			{
				// The plank of the answer (or another), pressed where it is drawn, dragged onto the answer slot, which its trigger meets.
				void Drop(bool right)
				{
					P09_OptionScript plank = System.Array.Find(game.optionObjectArray, o => (o.GetComponent<P09_OptionScript>().optionValue == GamesN3.Answer(game)) == right).GetComponent<P09_OptionScript>();
					GameScene.DragThrough(plank.optionContainer, game.answerSlotObject, 1f, GameScene.OffCentre, game.answerSlotObject);
				}
				// Each plank pressed where it is drawn: none on the screen until the row is shown, then the four.
				Assert.Equal(0, GameScene.PressedWhereDrawn());
				// A plank let go halfway meets no slot.
				EngineLoop.Run(2f);
				Assert.Equal(4, GameScene.PressedWhereDrawn());
				P09_OptionScript first = game.optionObjectArray[0].GetComponent<P09_OptionScript>();
				Assert.False(GameScene.DragThrough(first.optionContainer, game.answerSlotObject, 0.5f, Vector2.zero, game.answerSlotObject));
				EngineLoop.Run(1f);
				Assert.NotSame(game.answerSlotObject, first.collidedObject);
				GamesN1.Answer(game, true, () => Drop(true));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Drop(false));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { EngineLoop.Run(1f); Drop(false); });
			}
		}

		[Fact]
		public void P20_PriceCountedOutInBillsAndCoins()
		{
			using (GamesN3.Serve(out P20_GameManager_125 game))
			{
				GamesN1.Answer(game, true, () => { Pay(game, true); TapSubmit(game.submitButtonObject); });
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => { Pay(game, false); TapSubmit(game.submitButtonObject); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { Pay(game, false); TapSubmit(game.submitButtonObject); });
			}
		}

		/// <summary>Once the round's money buttons and submit are shown, taps those shown where they are drawn, largest first, to
		/// make up the price (or, wrong, the price and the smallest money shown).</summary>
		static void Pay(P20_GameManager_125 game, bool right)
		{
			int[] values = { 500, 100, 50, 10, 5, 1 };
			GameObject[] buttons = { game.bill5ButtonObject, game.bill1ButtonObject, game.coin50ButtonObject, game.coin10ButtonObject, game.coin5ButtonObject, game.coin1ButtonObject };
			bool Shown(GameObject button) => button.transform.localScale == Vector3.one;
			EngineLoop.Run(1f);
			Assert.True(EngineLoop.RunUntil(() => Shown(game.submitButtonObject) && buttons.Any(Shown), 10f));
			int cents = game.questionAmount + (right ? 0 : values[System.Array.FindLastIndex(buttons, Shown)]);
			for (int i = 0; i < values.Length; i++)
				for (; Shown(buttons[i]) && cents >= values[i]; cents -= values[i])
				{
					GameScene.AssertPressable(buttons[i]);
					GameScene.Tap(buttons[i]);
					EngineLoop.RunFrames(2);
				}
			Assert.Equal(0, cents);
		}

		[Fact]
		public void P61_ClawPicksEveryOptionOfTheAnswer()
		{
			using (GamesN3.Serve(out P61_GameManager_297_New game))
			{
				GamesN1.Answer(game, true, () => { Pick(game, true); TapSubmit(game.submitButtonObject); });
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => { Pick(game, false); TapSubmit(game.submitButtonObject); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { if (Pick(game, false)) TapSubmit(game.submitButtonObject); });
			}
		}

		/// <summary>Taps the options of the answer (or one that is not) where they are drawn, once the claw takes a tap; the claw
		/// puts each in its slot, the move run to its end. False if the claw took no tap (the game ended).</summary>
		static bool Pick(P61_GameManager_297_New game, bool right)
		{
			EngineLoop.Run(2f);
			System.Collections.Generic.List<string> answer = Scene.Get<System.Collections.Generic.List<string>>(game, "answerStringList");
			foreach (GameObject option in game.optionObjectArray)
				if (option.activeInHierarchy && answer.Contains(option.GetComponent<P61_OptionScript_297>().optionValue) == right)
				{
					if (!EngineLoop.RunUntil(() => option.GetComponent<Collider2D>().enabled, 10f))
						return false;
					GameScene.AssertPressable(option);
					GameScene.Tap(option);
					Assert.True(option.GetComponent<P61_OptionScript_297>().isLocatedSlot);
					EngineLoop.Run(3f);
					if (!right)
						return true;
				}
			return true;
		}

		[Fact]
		public void P26_GiftsOfTheShapeBoxed()
		{
			using (GamesN3.Serve(out P26_GameManager_194 game))
			{
				// A gift that is no answer boxed first, then taken out again by a tap on it in its box where drawn (on the box's
				// button); the answers boxed and submitted, a tap there while the submit plays takes none out.
				GamesN1.Answer(game, true, () =>
				{
					GiftsShown(game);
					GameObject wrong = game.optionObjectArray.First(option => !option.GetComponent<P26_OptionScript_194>().isAnswer);
					GameScene.Tap(wrong);
					EngineLoop.Run(1f);
					GameScene.Tap(game.chosenGiftSpriteObjectArray[0], 0f, GameScene.OffCentre);
					Assert.Same(game.chosenGiftButtonArray[0], UICamera.hoveredObject);
					EngineLoop.Run(0.5f);
					Assert.False(game.chosenGiftSpriteObjectArray[0].activeSelf);
					Box(game, true);
					TapSubmit(game.submitButtonObject);
					EngineLoop.Run(0.5f);
					GameScene.Tap(game.chosenGiftSpriteObjectArray[0], 0f, GameScene.OffCentre);
					EngineLoop.Run(0.5f);
					Assert.True(game.chosenGiftSpriteObjectArray[0].activeSelf);
				});
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => { Box(game, false); TapSubmit(game.submitButtonObject); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { Box(game, false); TapSubmit(game.submitButtonObject); });
			}
		}

		/// <summary>Waits until the game shows the gifts (at no alpha until the customers have walked in) and the submit after them.</summary>
		static void GiftsShown(P26_GameManager_194 game)
		{
			Assert.True(EngineLoop.RunUntil(() => game.submitButtonObject.transform.localScale == Vector3.one, 10f));
		}

		/// <summary>Taps the gifts that are answers (or as many that are not) to put them into the boxes, of which as many are shown
		/// (one or two) as there are answers.</summary>
		static void Box(P26_GameManager_194 game, bool right)
		{
			GiftsShown(game);
			Assert.Equal(game.optionObjectArray.Count(option => option.GetComponent<P26_OptionScript_194>().isAnswer), game.chosenGiftButtonArray.Count(button => button.activeInHierarchy));
			foreach (GameObject option in game.optionObjectArray)
				if (option.GetComponent<P26_OptionScript_194>().isAnswer == right)
				{
					GameScene.AssertPressable(option);
					GameScene.Tap(option);
					EngineLoop.Run(1f);
				}
		}

		[Fact]
		public void P34_MeasureOfTheRatioDroppedInTheSlot()
		{
			using (GamesN3.Serve(out P34_GameManager_239_New game))
			{
				// The option of the answer (or another), pressed on its sprite, dragged into the slot: the slot meets its sprite.
				void Drop(bool right)
				{
					EngineLoop.Run(1f);
					P34_OptionScript option = System.Array.Find(game.optionObjectArray, o => (o.GetComponent<P34_OptionScript>().optionValue == GamesN3.Answer(game)) == right).GetComponent<P34_OptionScript>();
					GameScene.DragThrough(option.optionSpriteObject, game.answerSlotObject, 1f, GameScene.OffCentre, game.answerSlotObject);
				}
				// An option let go halfway meets no slot.
				EngineLoop.Run(2f);
				P34_OptionScript first = game.optionObjectArray[0].GetComponent<P34_OptionScript>();
				Assert.False(GameScene.DragThrough(first.optionSpriteObject, game.answerSlotObject, 0.5f, Vector2.zero, game.answerSlotObject));
				EngineLoop.Run(1f);
				Assert.NotSame(game.answerSlotObject, first.collidedObject);
				GamesN1.Answer(game, true, () => Drop(true));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Drop(false));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Drop(false));
			}
		}

		[Fact]
		public void P44_231_NumberAndShapeOfBothSlotsPicked()
		{
			using (GamesN3.Serve(out P44_GameManager_231_New game))
			{
				void Fill(bool right) => FillSlots(game, game.optionObjectArray, new[] { game.slot1Object, game.slot2Object }, right);
				// An option let go halfway to a slot meets none and fills none.
				EngineLoop.Run(3f);
				P44_OptionScript first = game.optionObjectArray[0].GetComponent<P44_OptionScript>();
				GameScene.DragThrough(first.optionSpriteObject, game.slot1Object, 0.5f, Vector2.zero, game.slot1Object, game.slot2Object);
				EngineLoop.Run(1f);
				Assert.False(game.slot1Object.GetComponent<P44_QuestionSlotScript>().isFilled);
				GamesN1.Answer(game, true, () => { Fill(true); TapSubmit(game.submitButtonObject); });
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => { Fill(false); TapSubmit(game.submitButtonObject); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { Fill(false); TapSubmit(game.submitButtonObject); });
			}
		}

		[Fact]
		public void P44_237_NumberAndShapeOfBothSlotsPicked()
		{
			using (GamesN3.Serve(out P44_GameManager_237_New game))
			{
				void Fill(bool right) => FillSlots(game, game.optionObjectArray, new[] { game.slot1Object, game.slot2Object }, right);
				GamesN1.Answer(game, true, () => { Fill(true); TapSubmit(game.submitButtonObject); });
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => { Fill(false); TapSubmit(game.submitButtonObject); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { Fill(false); TapSubmit(game.submitButtonObject); });
			}
		}

		/// <summary>
		/// Drags into each slot, the lower then the upper, the option of its value and shape (or one of another, into the lower
		/// slot only), let go 20 px off it: that slot takes it and judges it. When right, the lower slot's option is first let go
		/// halfway between the two empty slots, and fills neither.
		/// </summary>
		static void FillSlots(GameManager_ZapZapMath game, GameObject[] options, GameObject[] slots, bool right)
		{
			EngineLoop.Run(2f);
			foreach (GameObject slot in right ? slots : new[] { slots[0] })
			{
				P44_QuestionSlotScript wanted = slot.GetComponent<P44_QuestionSlotScript>();
				P44_OptionScript option = System.Array.Find(options, o => (o.GetComponent<P44_OptionScript>().optionValue == wanted.optionValue
					&& o.GetComponent<P44_OptionScript>().optionSpriteType == wanted.optionSpriteType) == right).GetComponent<P44_OptionScript>();
				// The options show once the code has brought them in, out of the screen until then.
				Assert.True(EngineLoop.RunUntil(() => UICamera.mainCamera.WorldToScreenPoint(option.optionSpriteObject.transform.position).x > 0f, 10f));
				GameScene.AssertOnScreen(option.optionSpriteObject);
				if (right && slot == slots[0])
				{
					GamesN3.DropOption(game, option.gameObject, slots[0], slots[1]);
					EngineLoop.Run(1f);
					Assert.False(option.isPlacedOnSlot);
					Assert.DoesNotContain(slots, empty => empty.GetComponent<P44_QuestionSlotScript>().isFilled);
				}
				GamesN3.DropOption(game, option.gameObject, slot);
				Assert.Same(slot, option.collidedObject);
				Assert.True(wanted.isFilled);
				Assert.Equal(right, wanted.isCorrect);
			}
		}

		[Fact]
		public void P53_259_AreaModelProductsPlacedInTheirCells()
		{
			using (GamesN3.Serve(out P53_GameManager_259 game))
			{
				GamesN1.Answer(game, true, () => PlaceProducts(game, 4));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => { PlaceProducts(game, 3); TapSubmit(game.submitButtonObject); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { PlaceProducts(game, 1); TapSubmit(game.submitButtonObject); });
			}
		}

		/// <summary>Once the options are shown, drags those holding the cells' products from where they are drawn onto the first
		/// cells of the area model, let go off their middle, the cells meeting them on the way (the fourth submits): each cell
		/// takes its option.</summary>
		static void PlaceProducts(P53_GameManager_259 game, int cells)
		{
			Assert.True(EngineLoop.RunUntil(() => game.optionObjectArray.All(o => o.activeInHierarchy), 10f));
			System.Collections.Generic.List<GameObject> used = new System.Collections.Generic.List<GameObject>();
			for (int i = 0; i < cells; i++)
			{
				int product = Scene.Get<int>(game, "answerValue" + (i + 1));
				GameObject option = System.Array.Find(game.optionObjectArray, o => !used.Contains(o) && o.GetComponent<P53_OptionScript>().optionValue == product);
				used.Add(option);
				GameScene.DragThrough(option, game.colliderObjectArray[i], 1f, GameScene.OffCentre, game.colliderObjectArray);
				EngineLoop.RunFrames(2);
				Assert.False(option.activeSelf);
			}
		}

		[Fact]
		public void P48_243_TwoTapsPouredToTheAskedVolume()
		{
			using (GamesN3.Serve(out P48_GameManager_243 game))
			{
				GamesN1.Answer(game, true, () => { GamesN3.Pour(game, true, 600); GamesN3.Pour(game, false, 800); GameScene.Tap(game.submitButtonObject, off: GameScene.OffCentre); });
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => { GamesN3.Pour(game, false, 100); GameScene.Tap(game.submitButtonObject, off: GameScene.OffCentre); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { EngineLoop.Run(2f); GamesN3.Pour(game, false, 100); GameScene.Tap(game.submitButtonObject, off: GameScene.OffCentre); });
			}
		}

		[Fact]
		public void P04_LineOfSymmetryDrawnBetweenTwoPoints()
		{
			using (GamesN3.Serve(out P04_GameManager_250 game))
			{
				// A line let go halfway to its second point meets none and is not drawn.
				GamesN1.Answer(game, true, () =>
				{
					Assert.False(GamesN3.DrawLine(game, GamesN3.Answer(game, "answer_option_1"), 0.5f));
					Assert.False(game.isCompleteLine);
					Assert.True(GamesN3.DrawLine(game, GamesN3.Answer(game, "answer_option_1")));
				});
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => GamesN3.DrawLine(game, OtherLine(GamesN3.Answer(game, "answer_option_1"))));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => GamesN3.DrawLine(game, OtherLine(GamesN3.Answer(game, "answer_option_1"))));
			}
		}

		[Fact]
		public void P37_ShapeCutIntoEqualParts()
		{
			using (GamesN3.Serve(out P37_GameManager_269 game))
			{
				GamesN1.Answer(game, true, () => { GamesN3.DrawLine(game, GamesN3.Answer(game).Split(',')[0]); TapSubmit(game.submitButtonObject); });
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => { GamesN3.DrawLine(game, OtherLine(GamesN3.Answer(game))); TapSubmit(game.submitButtonObject); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { GamesN3.DrawLine(game, OtherLine(GamesN3.Answer(game))); TapSubmit(game.submitButtonObject); });
			}
		}

		/// <summary>A line between two points that no line of the answer touches (P04 submits a line once drawn).</summary>
		static string OtherLine(string answer)
		{
			return new string("ABCDEFGH".Where(point => !answer.Contains(point)).Take(2).ToArray());
		}

		[Fact]
		public void P25_AimsSwipedOntoTheSuspectsCoordinates()
		{
			using (GamesN3.Serve(out P25_GameManager_302 game))
			{
				GamesN1.Answer(game, true, () => { Aim(game, 0); TapSubmit(game.submitButtonObject); });
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => { Aim(game, 1); TapSubmit(game.submitButtonObject); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { if (Aim(game, 1)) TapSubmit(game.submitButtonObject); });
			}
		}

		/// <summary>
		/// Taps each suspect where drawn for its aim and swipes it onto the suspect's coordinates (the first
		/// one off by the given columns), once the question is set up; every suspect is then tapped, which the submit waits for.
		/// False if no question was set up (the game ended).
		/// </summary>
		static bool Aim(P25_GameManager_302 game, int off)
		{
			if (!EngineLoop.RunUntil(() => Scene.Get<bool>(game, "isAbleSwiping"), 10f))
				return false;
			int suspects = Scene.Get<int>(game, "totalAnswerAmount");
			P25_ButtonScript_302[] buttons = Scene.Get<P25_ButtonScript_302[]>(game, "suspect" + suspects + "ButtonScriptArray");
			Aim(game, suspects, game.aimingObjectArray, i => { GameScene.AssertPressable(buttons[i].gameObject); GameScene.Tap(buttons[i].gameObject); }, i => (Scene.Get<int>(buttons[i], "answerX") + (i == 0 ? off : 0), Scene.Get<int>(buttons[i], "answerY")));
			Assert.True(Scene.Get<bool>(game, "isAllSuspectsTapped"));
			return true;
		}

		static void Aim(GameManager_ZapZapMath game, int suspects, GameObject[] aims, System.Action<int> pick, System.Func<int, System.ValueTuple<int, int>> target)
		{
			EngineLoop.RunUntil(() => Scene.Get<bool>(game, "isAbleSwiping"), 10f);
			for (int i = 0; i < suspects; i++)
			{
				pick(i);
				EngineLoop.Run(1f);
				System.ValueTuple<int, int> place = target(i);
				GamesN3.SwipeAim(aims[i].GetComponent<CoordinateGetSetScript>(), place.Item1, place.Item2);
			}
		}

		[Fact]
		public void P57_AimsSwipedByTheSuspectsMoves()
		{
			using (GamesN3.Serve(out P57_GameManager_274 game))
			{
				// The clue panel's arrow to the next suspect (or the previous one), tapped where drawn until it shows the suspect.
				string arrow = "RightSuspectButton";
				void Pick(int suspect)
				{
					GameObject next = game.screenDetailParent.transform.Find(arrow).gameObject;
					for (int i = 0; i < 4 && Scene.Get<int>(game, "currentAimingIndex") != suspect; i++)
					{
						GameScene.Tap(next);
						EngineLoop.Run(1f);
					}
					Assert.Equal(suspect, Scene.Get<int>(game, "currentAimingIndex"));
				}
				void Aim57(int off) => Aim(game, Scene.Get<int>(game, "totalAnswerAmount"), game.aimingObjectArray, Pick,
					i => { int[] answer = Scene.Get<int[]>(game, "answer" + (i + 1) + "IntArray"); return (answer[0] + (i == 0 ? off : 0), answer[1]); });
				// The right answer's line-up turned back by the left arrow (from the first suspect round to the last, then down).
				arrow = "LeftSuspectButton";
				GamesN1.Answer(game, true, () => { Aim57(0); TapSubmit(game.submitButtonObject); });
				arrow = "RightSuspectButton";
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => { Aim57(1); TapSubmit(game.submitButtonObject); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { Aim57(1); TapSubmit(game.submitButtonObject); });
			}
		}

		[Fact]
		public void P32_SlidersAimedAtThePlanetsCoordinates()
		{
			using (GamesN3.Serve(out P32_GameManager_225 game))
			{
				int X() => int.Parse(GamesN3.Answer(game, "answer_x"));
				int Y() => int.Parse(GamesN3.Answer(game, "answer_y"));
				// The X laser let go partway to 7, between lines 4 and 5, snaps onto line 4; nothing is judged.
				EngineLoop.Run(1.5f);
				GamesN3.Slide(game, "X", X(), 0.6f);
				EngineLoop.Run(0.5f);
				Assert.Equal(4f, game.nearestPointX);
				Assert.Equal(game.keyPointXParent.transform.GetChild(3).position.x, game.draggableXObject.transform.position.x, 4);
				Assert.Equal(string.Empty, game.userAnswerString);
				GamesN1.Answer(game, true, () => Aim(game, X(), Y()));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Aim(game, X() + 1, Y()));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Aim(game, X() + 1, Y()));
			}
		}

		/// <summary>Once the lasers are shown, aims them at the point (x, y) of the grid and taps submit, each where drawn.</summary>
		static void Aim(P32_GameManager_225 game, int x, int y)
		{
			EngineLoop.Run(1.5f);
			GamesN3.Aim(game, x, y);
		}

		[Fact]
		public void P24_KnobTurnedToThePercentage()
		{
			using (GamesN3.Serve(out P24_GameManager_212 game))
			{
				int Percentage() => Scene.Get<int>(game, "answerPercentage");
				GamesN1.Answer(game, true, () => { TurnKnob(game, Percentage()); GameScene.Tap(game.submitButtonObject); });
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => { TurnKnob(game, Percentage() + 3); GameScene.Tap(game.submitButtonObject); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { TurnKnob(game, Percentage() + 3); GameScene.Tap(game.submitButtonObject); });
			}
		}

		/// <summary>Turns the knob to the angle that reads the percentage (a full turn is 101 steps, clockwise).</summary>
		static void TurnKnob(P24_GameManager_212 game, int percentage)
		{
			TurnKnob(game.knobObject, (100 - percentage + 0.5f) * 360f / 101f);
		}

		/// <summary>
		/// Turns a knob the code turns after the finger while it is pressed (planets 212 and 216): presses it where it is drawn,
		/// 100 px out from its middle along its facing, once the UI camera's ray there meets it (the game has turned its collider
		/// on), drags the finger round it to the given angle and lets go.
		/// </summary>
		internal static void TurnKnob(GameObject knob, float degrees)
		{
			Vector3 centre = UICamera.mainCamera.WorldToScreenPoint(knob.transform.position);
			GameScene.PointAt(knob, knob.transform.right * 100f);
			Assert.True(EngineLoop.RunUntil(() => UICamera.hoveredObject == knob, 10f), "the knob was pressed as " + UICamera.hoveredObject?.name);
			Input.SetMouseButton(0, true);
			UICamera.Notify(knob, "OnPress", true);
			EngineLoop.RunFrames(2);
			Input.SetMousePosition(centre + new Vector3(Mathf.Cos(degrees * Mathf.Deg2Rad), Mathf.Sin(degrees * Mathf.Deg2Rad), 0f) * 100f);
			EngineLoop.RunFrames(2);
			Input.SetMouseButton(0, false);
			UICamera.Notify(knob, "OnPress", false);
			EngineLoop.RunFrames(2);
		}

		[Fact]
		public void P23_DishTurnedToTheAngle()
		{
			using (GamesN3.Serve(out P23_GameManager_185 game))
			{
				int Angle() => int.Parse(GamesN3.Answer(game)) * 10;
				GamesN1.Answer(game, true, () => { TurnDish(game, Angle()); GameScene.Tap(game.submitButtonObject); });
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => { TurnDish(game, Angle() == 90 ? 120 : 90); GameScene.Tap(game.submitButtonObject); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { TurnDish(game, Angle() == 90 ? 120 : 90); GameScene.Tap(game.submitButtonObject); });
			}
		}

		/// <summary>The dish let go a little short of the asked angle snaps up to it, the nearest ten, and is judged right.</summary>
		[Fact]
		public void P23_DishLetGoJustShortOfTheAngleSnapsUpToIt()
		{
			using (GamesN3.Serve(out P23_GameManager_185 game))
			{
				int angle = int.Parse(GamesN3.Answer(game)) * 10;
				GamesN1.Answer(game, true, () => { TurnDish(game, angle - 6); GameScene.Tap(game.submitButtonObject); });
			}
		}

		/// <summary>Turns the dish to a little past the angle once the question is shown (TurnDish).</summary>
		static void TurnDish(P23_GameManager_185 game, int angle)
		{
			EngineLoop.Run(1.5f);
			TurnDish(game.rotateSaterlliteButtonObject, () => Scene.Get<float>(game, "angleFromA"), () => game.isSnapping, angle);
		}

		/// <summary>
		/// Holds the satellite's button (planet 185, all its games) where it is drawn (the UI camera's ray there meets it) until the
		/// dish reads a little past the angle, lets go (it snaps to the nearest ten degrees) and waits for the snap.
		/// </summary>
		internal static void TurnDish(GameObject button, System.Func<float> reading, System.Func<bool> snapping, int angle)
		{
			GameScene.PointAt(button, GameScene.OffCentre);
			Assert.True(EngineLoop.RunUntil(() => UICamera.hoveredObject == button, 10f), "the dish's button was pressed as " + UICamera.hoveredObject?.name);
			Input.SetMouseButton(0, true);
			UICamera.Notify(button, "OnPress", true);
			Assert.True(EngineLoop.RunUntil(() => reading() > angle + 1f && reading() < angle + 6f, 30f));
			Input.SetMouseButton(0, false);
			UICamera.Notify(button, "OnPress", false);
			Assert.True(EngineLoop.RunUntil(() => !snapping(), 20f));
		}

		/// <summary>Once the buttons are on and faded in, turns the option carousel by a finger swiped across the screen (the way
		/// it turns), or with its arrows, tapped where drawn, until the game's option of that index (0 the answer) is in front.</summary>
		static void TurnTo(P44_GameManager_289 game, int option, bool swipe)
		{
			string[] positions = { "left", "middle", "right" };
			string target = positions[game.optionObjectArray[option].GetComponent<P44_OptionScript_289>().optionPositionID];
			Assert.True(EngineLoop.RunUntil(() => game.submitButtonObject.GetComponent<Collider2D>().enabled && game.submitButtonObject.GetComponent<UIWidget>().alpha == 1f, 10f));
			for (int i = 0; i < 3 && Scene.Get<string>(game, "optionParentPositionID") != target; i++)
			{
				Turn(game, target == "left" || Scene.Get<string>(game, "optionParentPositionID") == "right", swipe);
				EngineLoop.Run(1.5f);
			}
			Assert.Equal(target, Scene.Get<string>(game, "optionParentPositionID"));
		}

		/// <summary>A line-up (P44's options, P51's suspects) turned a step: by a finger swiped across the screen, to the right
		/// for the left arrow's step, or by that arrow (else the right one) tapped where drawn.</summary>
		static void Turn(GameManager_ZapZapMath game, bool left, bool swipe)
		{
			if (swipe)
				GameScene.Swipe(left ? Vector2.right : Vector2.left);
			else
				GameScene.Tap(Scene.Get<GameObject>(game, left ? "leftButtonObject" : "rightButtonObject"));
		}

		[Fact]
		public void P48_246_OrangesLoadedToTheAskedMass()
		{
			using (GamesN3.Serve(out P48_GameManager_246 game))
			{
				// 800g from loads of 300g and 100g, a fifth load (100g) tapped out again.
				GamesN1.Answer(game, true, () => { Load(game, 2, 3); Unload(game); TapSubmit(game.submitButtonObject); });
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => { Load(game, 0, 1); TapSubmit(game.submitButtonObject); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { Load(game, 0, 1); TapSubmit(game.submitButtonObject); });
			}
		}

		static void Load(P48_GameManager_246 game, int left, int right)
		{
			Load(game.leftButtonObject, game.rightButtonObject, game.loadObjectParent, game.containerObject, left, right);
		}

		static void Unload(P48_GameManager_246 game)
		{
			Unload(game.loadObjectParent, () => game.containerObject.GetComponent<P48_ContainerScript>().currentLoadMass, game.rightAddMass);
		}

		/// <summary>Planet 246 (both modes): once the taps' buttons have grown in, taps the left and right ones where drawn, at a
		/// user's aim off their centre, the given times; each load falls into the container (the contact where it overlaps the
		/// container's trigger); a press where the first load of each tap is drawn reaches it.</summary>
		internal static void Load(GameObject leftButton, GameObject rightButton, GameObject loads, GameObject container, int left, int right)
		{
			EngineLoop.Run(2f);
			for (int i = 0; i < left + right; i++)
			{
				GameObject button = i < left ? leftButton : rightButton;
				GameScene.Tap(button, 0f, GameScene.OffCentre);
				Assert.Same(button, UICamera.hoveredObject);
				Transform load = loads.transform.GetChild(loads.transform.childCount - 1);
				new GameScene.Contacts(load.GetComponents<Collider2D>(), container).Step();
				EngineLoop.Run(0.5f);
				if (i == 0 || i == left)
					GameScene.AssertPressable(load.gameObject);
			}
		}

		/// <summary>Planet 246 (both modes): taps the last load made that no other covers at its middle (one a user sees whole)
		/// where it is drawn; the tap meets that load, the container lets it go, its mass less the load's, and it is gone.</summary>
		internal static void Unload(GameObject loads, System.Func<int> mass, int load)
		{
			Transform[] all = loads.transform.Cast<Transform>().ToArray();
			Transform tapped = all.Last(one => all.All(other => other == one || !other.GetComponent<Collider2D>().OverlapPoint(one.position)));
			int before = mass();
			GameScene.Tap(tapped.gameObject);
			Assert.Same(tapped.gameObject, UICamera.hoveredObject);
			EngineLoop.Run(0.5f);
			Assert.Equal(before - load, mass());
			Assert.True(tapped == null, "the tapped load stays");
		}


		[Fact]
		public void P51_SuspectOfTheDescriptionJailed()
		{
			using (GamesN3.Serve(out P51_GameManager_257 game))
			{
				GamesN1.Answer(game, true, () => { Line(game, true, true); TapSubmit(game.submitButtonObject); });
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => { Line(game, false, true); TapSubmit(game.submitButtonObject); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { Line(game, false, false); TapSubmit(game.submitButtonObject); });
			}
		}

		/// <summary>
		/// Once the buttons show, turns the line-up by a finger swiped across the screen (the way it moves), or with its arrows,
		/// tapped where drawn, until the suspect of the answer (or another) stands in the middle, where the detector's trigger
		/// meets it (the contacts made from the colliders' overlap).
		/// </summary>
		static void Line(P51_GameManager_257 game, bool right, bool swipe)
		{
			Assert.True(EngineLoop.RunUntil(() => game.submitButtonObject.activeSelf, 10f));
			float answerAt = Scene.Get<float>(game, "answerPosX");
			float target = right ? answerAt : answerAt == 0f ? 600f : 0f;
			for (int i = 0; i < 2 && game.optionParent.transform.localPosition.x != target; i++)
			{
				Turn(game, game.optionParent.transform.localPosition.x < target, swipe);
				EngineLoop.Run(1f);
			}
			Assert.Equal(target, game.optionParent.transform.localPosition.x);
			int slot = (int)((600f - target) / 600f);
			GameObject suspect = game.optionObjectArray[System.Array.IndexOf(game.randomArrangementArray, slot)];
			GameScene.Contacts detector = new GameScene.Contacts(game.detectorContainerObject.GetComponents<Collider2D>(), game.optionObjectArray);
			detector.Step();
			Assert.True(detector.Met);
			Assert.Same(suspect, game.detectorContainerObject.GetComponent<P51_DetectorScript>().collidedObject);
		}


		[Fact]
		public void SpaceShuttle505_EveryCardOfTheNumberBoarded()
		{
			GamesN2Tests.BoardShuttle<P02_SpaceShuttle_K_505_ScriptManager>("505", game => game.cardObjectArray, game => game.submitButtonObject);
		}


		[Fact]
		public void P62_TotalOfTheTablesDialed()
		{
			using (GamesN3.Serve(out P62_GameManager_309 game))
			{
				int Total() => Scene.Get<int>(game, "totalAnswer");
				GamesN1.Answer(game, true, () => Dial(game, Total()));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Dial(game, Total() + 1));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Dial(game, Total() + 1));
			}
		}

		/// <summary>Dials the value on the tens and units scrollers of the question's kind (a plain total at difficulty 1, else the equation's) and submits.</summary>
		static void Dial(P62_GameManager_309 game, int value)
		{
			bool plain = Scene.Get<P62_GameManager_309.ResponseQuestion_P309>(game, "currentQuestionClass").difficulty == "1";
			if (plain)
				Dial(game.submitButtonObject, value, game.nullNumScrollValue10Object, game.nullNumScrollValue1Object);
			else
				Dial(game.submitButtonObject, value, game.equationNumScrollValue10Object, game.equationNumScrollValue1Object);
		}


		[Fact]
		public void P22_315_ShapesOfTheViewDraggedIntoTheirSlots()
		{
			using (GamesN3.Serve(out P22_GameManager_315 game))
			{
				GamesN1.Answer(game, true, () => FillShapes(game, true));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => FillShapes(game, false));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => FillShapes(game, false));
			}
		}

		/// <summary>Once the buttons are shown, presses each slot's shape's button (or, for the first slot, another's) where it is
		/// drawn and draws the finger to the slot, the shape under it meeting the slots it passes over, and lets go: the slot
		/// takes that shape. Then taps submit where drawn.</summary>
		static void FillShapes(P22_GameManager_315 game, bool right)
		{
			EngineLoop.Run(3f);
			GameObject[] buttons = { game.cubeButtonObject, game.cuboidButtonObject, game.cylinderButtonObject, game.coneButtonObject };
			GameObject[] slots = UnityEngine.Object.FindObjectsOfType<P22_SlotColliderScript_315>().Select(slot => slot.gameObject).ToArray();
			foreach (P22_SlotColliderScript_315 slot in game.currentQuestionParent.GetComponent<P22_QuestionScript_315>().colliderObjectList.Take(right ? 5 : 1).Select(slot => slot.GetComponent<P22_SlotColliderScript_315>()))
			{
				GameObject button = buttons[((int)slot.answerShapeType + (right ? 0 : 1)) % 4];
				GamesN3.PressAndDraw(game, button, "draggedShapeObject", 0f, slots, slot.gameObject);
				Assert.Equal(button.GetComponent<P22_SlotColliderScript_315>().answerShapeType, slot.userShapeType);
			}
			GameScene.Tap(game.submitButtonObject);
		}


		[Fact]
		public void P30_SnakeEatsTheEggsInCountingOrder()
		{
			using (GamesN3.Serve(out P30_GameManager_300 game))
			{
				GamesN1.Answer(game, true, () => Eat(game, true));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Eat(game, false));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Eat(game, false));
			}
		}

		/// <summary>The snake steered to the eggs' cells in counting order (or first to the egg after next, which it eats wrong): a
		/// finger swiped across the screen the way of its next step (Way) where it heads elsewhere, before each of its steps.</summary>
		static void Eat(P30_GameManager_300 game, bool right)
		{
			EngineLoop.Run(3f);
			P30_SnakeScript_300 snake = game.GetComponent<P30_SnakeScript_300>();
			int[] eggs = System.Linq.Enumerable.Range(0, 4).OrderBy(i => game.eggValueList[i + 1]).ToArray();
			foreach (int egg in right ? eggs : eggs.Skip(1).Take(1))
				for (int step = 0; step < 60 && game.eggObjectArray[egg].activeSelf; step++)
				{
					Vector2 way = Way(game, snake, game.eggGridIDList[egg]);
					if (way != (snake.isMoveUp ? Vector2.up : snake.isMoveDown ? Vector2.down : snake.isMoveLeft ? Vector2.left : snake.isMoveRight ? Vector2.right : Vector2.zero))
						GameScene.Swipe(way);
					int x = snake.currentHeadX, y = snake.currentHeadY;
					EngineLoop.RunUntil(() => snake.currentHeadX != x || snake.currentHeadY != y, 2f);
				}
		}

		/// <summary>The way of the snake's next step on a shortest way to the cell (its grid id), searched back from the cell over the
		/// 9 by 10 grid round the obstacles, the other eggs left and the snake's body but its tail (which moves on).</summary>
		static Vector2 Way(P30_GameManager_300 game, P30_SnakeScript_300 snake, int target)
		{
			Vector2[] ways = { Vector2.up, Vector2.down, Vector2.left, Vector2.right };
			int Id(Vector2 cell) => game.ReturnGridIDAccordingXY((int)cell.x, (int)cell.y);
			System.Collections.Generic.HashSet<int> blocked = new System.Collections.Generic.HashSet<int>(game.prefixGridIDList.Concat(snake.bodyGridIDList.Take(snake.bodyGridIDList.Count - 1))
				.Concat(game.eggGridIDList.Where((id, i) => id != target && game.eggObjectArray[i].activeSelf)));
			bool Free(Vector2 cell) => cell.x >= 1 && cell.x <= 9 && cell.y >= 1 && cell.y <= 10 && !blocked.Contains(Id(cell));
			System.Collections.Generic.Dictionary<int, int> far = new System.Collections.Generic.Dictionary<int, int> { [target] = 0 };
			System.Collections.Generic.Queue<Vector2> next = new System.Collections.Generic.Queue<Vector2>(new[] { new Vector2(target % 9 + 1, target / 9 + 1) });
			while (next.Count > 0)
			{
				Vector2 cell = next.Dequeue();
				foreach (Vector2 to in ways.Select(way => cell + way).Where(to => Free(to) && !far.ContainsKey(Id(to))))
				{
					far[Id(to)] = far[Id(cell)] + 1;
					next.Enqueue(to);
				}
			}
			Vector2 head = new Vector2(snake.currentHeadX, snake.currentHeadY);
			return ways.Where(way => Free(head + way) && far.ContainsKey(Id(head + way))).OrderBy(way => far[Id(head + way)]).First();
		}


		[Fact]
		public void Teleporter_SwipedUpTheScaleToTheAnswer()
		{
			string question = GamesN1.Question("id", "1", "questionparam_1", "Which number is greater?", "questionparam_2", "1", "questionparam_3", "0,1,2,3,4", "question", "1", "answer", "3");
			using (GamesN3.Serve(GamesN1.FiveOf(question), out Teleporter.Manager.GameManager_Teleporter game))
			{
				void Teleport(int floors)
				{
					EngineLoop.Run(1f);
					for (int i = 0; i < floors; i++)
					{
						GameScene.Swipe(Vector2.up);
						EngineLoop.Run(2f);
					}
					GameScene.AssertPressable(game.questionUI.submitButton.gameObject);
					GameScene.Tap(game.questionUI.submitButton.gameObject);
				}
				GamesN1.Answer(game, true, () => Teleport(2));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Teleport(0));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				Assert.Equal("3", game.correctAnswerLabel.text);
				GamesN1.Finish(game, () => Teleport(0));
			}
		}


		[Fact]
		public void SpaceInvader_StatementJudgedTrueOrFalse()
		{
			string question = GamesN1.Question("id", "1", "question", "5 > 3", "answer", "TRUE");
			using (GamesN3.Serve(GamesN1.FiveOf(question), out SpaceInvader.Manager.GameManager_SpaceInvader game))
			{
				// The ships fly in from off the screen (the enemy's above, the player's below) through the way to their stops,
				// then bob there (the screen heights of the enemy's ship and the player's).
				Vector2 At() => new Vector2(UICamera.mainCamera.WorldToScreenPoint(game.enemyShip.enemyObj.transform.position).y,
					UICamera.mainCamera.WorldToScreenPoint(game.playerShip.playerObj.transform.position).y);
				Vector2 start = At();
				Assert.True(start.x > Screen.height && start.y < 0f);
				EngineLoop.Run(0.5f);
				Vector2 midway = At();
				EngineLoop.RunUntil(() => game.trueButton.gameObject.activeSelf, 5f);
				Vector2 stop = At();
				Assert.True(midway.x < start.x && midway.x > stop.x && midway.y > start.y && midway.y < stop.y, "midway at " + midway);
				EngineLoop.Run(0.5f);
				Assert.True(At().x > stop.x && At().y > stop.y, "bobbing at " + At());
				GamesN1.Answer(game, true, () => Judge(game, game.trueButton));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Judge(game, game.falseButton));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				Assert.Equal("TRUE", game.correctAnswerLabel.text);
				GamesN1.Finish(game, () => Judge(game, game.falseButton));
			}
		}

		/// <summary>Taps a button once it shows, where it is drawn (the tap meets it); the player's bullets, apart from the enemy
		/// ship until then, fly to it (a right answer) or its laser grows down to the player's ship, meeting it as the engine
		/// does (Contacts).</summary>
		static void Judge(SpaceInvader.Manager.GameManager_SpaceInvader game, UIButton button)
		{
			EngineLoop.RunUntil(() => game.trueButton.gameObject.activeSelf, 10f);
			GameScene.Contacts bullets = new GameScene.Contacts(game.playerShip.bullets.Select(bullet => bullet.GetComponent<Collider2D>()), game.enemyShip.enemyObj.gameObject);
			GameScene.Contacts laser = new GameScene.Contacts(game.enemyShip.laser.GetComponents<Collider2D>(), game.playerShip.playerObj.gameObject);
			bullets.Step();
			laser.Step();
			Assert.False(bullets.Met || laser.Met);
			GameScene.Tap(button.gameObject, 0f, GameScene.OffCentre);
			Assert.Same(button.gameObject, UICamera.hoveredObject);
			EngineLoop.RunUntil(() => { bullets.Step(); laser.Step(); return game.playerShip.isAllBulletsHit || game.enemyShip.isLaserHit; }, 5f);
		}


		[Fact]
		public void WindowSpotterIII_DistanceBetweenTheWindowsCounted()
		{
			string question = GamesN1.Question("id", "1", "question_option_1", "3,4", "question_option_2", "3,9", "answer", "5");
			using (GamesN3.Serve(GamesN1.FiveOf(question), out WindowSpotterIII.Manager.GameManager_WindowSpotterIII game))
			{
				void Count(int taps)
				{
					EngineLoop.RunUntil(() => game.console.submitButtons.gameObject.activeSelf, 20f);
					GameObject increase = game.console.valueButtons[0].gameObject;
					GameScene.AssertPressable(increase);
					for (int i = 0; i < taps; i++)
					{
						GameScene.Tap(increase);
						EngineLoop.RunFrames(1);
					}
					GameScene.AssertPressable(game.console.submitButtons.gameObject);
					GameScene.Tap(game.console.submitButtons.gameObject);
				}
				GamesN1.Answer(game, true, () => Count(5));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Count(4));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				Assert.Equal("5 Units", game.correctAnswerLabel.text);
				GamesN1.Finish(game, () => Count(4));
			}
		}


		[Fact]
		public void P53_303_AngleDrawnBetweenTheDots()
		{
			// Two angles on the four by four board, a line on the three by three, a ray on the four by four, an angle on the three
			// by three.
			string[] grids = { "4", "4", "3", "4", "3" }, types = { "Right Angle", "Right Angle", "Line", "Ray", "Right Angle" };
			string questions = "[" + string.Join(",", grids.Select((grid, i) => GamesN1.Question("id", "1", "difficulty", "1", "question", types[i], "question_param_1", grid, "question_param_2", "An angle whose measure is exactly 90°"))) + "]";
			using (GamesN3.Serve(questions, out P53_GameManager_303 game))
			{
				// A right angle of two diagonals, at dot 11 of dots 6 and 8.
				GamesN1.Answer(game, true, () => DrawThrough(game, "Dot6", "Dot11", "Dot8"));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				// Wrong: a straight line down the second column.
				GamesN1.Answer(game, false, () => DrawThrough(game, "Dot2", "Dot6", "Dot10"));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				// A line runs from the arrow above the middle column to the one below it; a ray from a dot to the arrow right of
				// the third row.
				GamesN1.Answer(game, true, () => DrawThrough(game, "Arrow2", "Dot2", "Dot5", "Dot8", "Arrow7"));
				GamesN1.Answer(game, true, () => DrawThrough(game, "Dot11", "Dot12", "Arrow8"));
				GamesN1.Finish(game, () => DrawThrough(game, "Dot2", "Dot5", "Dot4"));
			}
		}

		/// <summary>Presses the first dot or arrow of the board on show where it is drawn and draws the finger through the others
		/// by hand (curved 15 screen pixels), the detector under it meeting the dots and arrows it passes over, then lets go and
		/// taps submit where drawn.</summary>
		static void DrawThrough(P53_GameManager_303 game, params string[] triggers)
		{
			EngineLoop.Run(3f);
			GameObject[] board = (game.dotStyle4x4.activeSelf ? game.dotStyle4x4 : game.dotStyle3x3).GetComponentsInChildren<P53_TriggerScript_303>().Select(trigger => trigger.gameObject).ToArray();
			GameObject[] through = triggers.Select(name => board.First(trigger => trigger.name == name)).ToArray();
			GamesN3.PressAndDraw(game, through[0], "draggedItemSpriteObject", 15f, board, through.Skip(1).ToArray());
			GameScene.Tap(game.submitButtonObject);
		}


		[Fact]
		public void P12_ShapesPlacedOnTheFarmToTheArea()
		{
			string question = GamesN1.Question("id", "1", "difficulty", "1", "question", "9", "option1", "A33", "option1_num", "1", "option2", "A11", "option2_num", "1",
				"option3", "A12", "option3_num", "1", "option4", "A13", "option4_num", "1");
			using (GamesN3.Serve(GamesN1.FiveOf(question), out P12_GameManager_165 game))
			{
				GamesN1.Answer(game, true, () => Place(game, "A33", 3));
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => Place(game, "A11", 1));
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => Place(game, "A11", 1));
			}
		}

		/// <summary>
		/// Presses the button of a square shape where it is drawn, holds the screen at the middle of the top-left cells of the six
		/// by six farm it is to cover (the shape under the finger meets the cells it covers) and lets go: the shape is planted,
		/// drawn over those cells. Then taps submit where drawn and waits for the next question (the harvest takes long).
		/// </summary>
		static void Place(P12_GameManager_165 game, string shape, int size)
		{
			EngineLoop.Run(3f);
			GameObject button = System.Array.Find(game.shapeButtonObjectArray, b => b.GetComponent<P12_OptionButtonScript>().optionString == shape).GetComponent<P12_OptionButtonScript>().mainParent;
			System.Collections.Generic.List<GameObject> cells = Scene.Get<System.Collections.Generic.List<GameObject>>(game, "grid6x6ObjectList");
			GameObject[] covered = cells.Where(cell => cell.GetComponent<P12_GridScript>().posXID < size && cell.GetComponent<P12_GridScript>().posYID < size).ToArray();
			Vector3 middle = covered.Aggregate(Vector3.zero, (sum, cell) => sum + cell.transform.position) / covered.Length;
			GamesN3.Press(button);
			P12_OptionShapeScript planted = game.selectedShapeObject.GetComponent<P12_OptionShapeScript>();
			GameScene.HoldPieceOver(game, "selectedShapeObject", middle, cells);
			UICamera.Notify(button, "OnPress", false);
			Assert.True(Vector3.Distance(UICamera.mainCamera.WorldToScreenPoint(middle), UICamera.mainCamera.WorldToScreenPoint(planted.optionParent.transform.position)) < 1f, "the shape is drawn off its cells");
			int index = Scene.Get<int>(game, "currentQuestionIndex");
			GameScene.Tap(game.submitButtonObject);
			EngineLoop.RunUntil(() => Scene.Get<int>(game, "currentQuestionIndex") > index || GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.GAME_ENDED, 30f);
		}


		[Fact]
		public void P22_195_PiecesOfTheSumFittedOnTheGrid()
		{
			string question = GamesN1.Question("id", "1", "difficulty", "1", "question", "3962+3433=7395");
			using (GamesN3.Serve(GamesN1.FiveOf(question), out P22_GameManager_195 game))
			{
				// Right: the pieces fitted to the sum. Wrong: a piece of two cells placed where it fits, the board left unfinished.
				GamesN1.Answer(game, true, () => { EngineLoop.Run(3f); TetraPuzzle.FitPieces(game.gridArray, game.activePuzzlePiecesList, Scene.Get<int[]>(game, "questionIntValueArray")); TapSubmit(game.submitButtonObject); });
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
				GamesN1.Answer(game, false, () => { EngineLoop.Run(3f); TetraPuzzle.PlacePair(game.gridArray, game.activePuzzlePiecesList); TapSubmit(game.submitButtonObject); });
				Assert.Equal(1, GamesN1.CorrectCount(game));
				GamesN1.Finish(game, () => { EngineLoop.Run(3f); TapSubmit(game.submitButtonObject); });
			}
		}

		/// <summary>The dish let go a little past the asked angle and submitted as soon as submit is drawn again, while it still
		/// snaps to its ten, is judged on the snapped angle: right.</summary>
		[Fact]
		public void P23_DishSubmittedWhileItSnapsIsJudgedOnItsSnappedAngle()
		{
			using (GamesN3.Serve(out P23_GameManager_185 game))
			{
				int angle = int.Parse(GamesN3.Answer(game)) * 10;
				GamesN1.Answer(game, true, () =>
				{
					EngineLoop.Run(1.5f);
					TurnDish(game.rotateSaterlliteButtonObject, () => Scene.Get<float>(game, "angleFromA"), () => false, angle);
					EngineLoop.Run(0.15f);
					Assert.True(game.isSnapping);
					GameScene.Tap(game.submitButtonObject);
				});
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
			}
		}

		/// <summary>The snake swiped to a free side and at once back the way it came, both before its next step: it turns to the
		/// side (the way back is refused, as from its last step) and lives.</summary>
		[Fact]
		public void P30_SnakeSwipedSideThenBackWithinAStepTurnsAndLives()
		{
			using (GamesN3.Serve(out P30_GameManager_300 game))
			{
				Assert.True(EngineLoop.RunUntil(() => game.isAbleSwiping, 10f));
				P30_SnakeScript_300 snake = game.GetComponent<P30_SnakeScript_300>();
				Vector2 Head() => new Vector2(snake.currentHeadX, snake.currentHeadY);
				Vector2 heading = snake.initialHeadAngleString == "up" ? Vector2.up : snake.initialHeadAngleString == "down" ? Vector2.down
					: snake.initialHeadAngleString == "left" ? Vector2.left : Vector2.right;
				Vector2 start = Head();
				GameScene.Swipe(heading);
				EngineLoop.RunUntil(() => Head() != start, 2f);
				Vector2 head = Head();
				System.Collections.Generic.HashSet<int> blocked = new System.Collections.Generic.HashSet<int>(game.prefixGridIDList.Concat(snake.bodyGridIDList)
					.Concat(game.eggGridIDList));
				Vector2 side = new[] { new Vector2(heading.y, heading.x), new Vector2(-heading.y, -heading.x) }.First(way =>
				{
					Vector2 cell = head + way;
					return cell.x >= 1 && cell.x <= 9 && cell.y >= 1 && cell.y <= 10 && !blocked.Contains(game.ReturnGridIDAccordingXY((int)cell.x, (int)cell.y));
				});
				GameScene.Swipe(side);
				GameScene.Swipe(-heading);
				Assert.True(EngineLoop.RunUntil(() => Head() != head, 2f));
				Assert.Equal(head + side, Head());
				Assert.False(snake.isDead);
			}
		}

		[Fact]
		public void P61_TwoWordShapesOfTheAnswerPickedAreJudgedRight()
		{
			string question = GamesN1.Question("id", "1", "question", "Triangle", "answer", "Scalene Triangle, Acute Triangle", "answer_option_1", "Scalene Triangle",
				"answer_option_2", "Square", "answer_option_3", "Acute Triangle", "answer_option_4", "Hexagon", "answer_option_5", "Kite", "difficulty", "1");
			using (GamesN3.Serve(GamesN1.FiveOf(question), out P61_GameManager_297_New game))
			{
				// The two triangles, tapped where drawn once the claw takes a tap, then submit.
				GamesN1.Answer(game, true, () =>
				{
					EngineLoop.Run(2f);
					foreach (GameObject option in game.optionObjectArray.Where(o => o.GetComponent<P61_OptionScript_297>().optionValue.EndsWith(" Triangle")))
					{
						Assert.True(EngineLoop.RunUntil(() => option.GetComponent<Collider2D>().enabled, 10f));
						GameScene.Tap(option);
						EngineLoop.Run(3f);
					}
					TapSubmit(game.submitButtonObject);
				});
				Assert.Equal("1000", UiManager_ZapZapMath.Instance.GetUserScore());
			}
		}
	}
}
