using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Galrevia.Tests.Support;
using UnityEngine;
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
			// A plank, pressed where it is drawn, dragged onto the answer slot, which its trigger meets.
			void Drop(int plank) => GameScene.DragThrough(game.optionObjectArray[plank].GetComponent<P09_OptionScript_249_AL>().optionContainer, game.answerSlotObject, 1f,
				GameScene.OffCentre, game.answerSlotObject);
			AdaptiveLearningPlay.AnswerRight(game, () => Drop(0));
			AdaptiveLearningPlay.PlayToGameOver(game, () => Drop(1), "Number patterns");
		}

		/// <summary>Taps the game's submit button (submitButtonObject) where it is drawn, once the game has shown it.</summary>
		static void TapSubmit(Component game)
		{
			GameObject submit = Scene.Get<GameObject>(game, "submitButtonObject");
			Assert.True(EngineLoop.RunUntil(() => submit.activeInHierarchy && submit.transform.localScale != Vector3.zero
				&& (submit.GetComponent<TweenScale>() == null || !submit.GetComponent<TweenScale>().enabled), 10f));
			GameScene.AssertPressable(submit);
			GameScene.Tap(submit);
		}

		/// <summary>Taps the options that belong to the category (or the first that does not) for the claw, then submit.</summary>
		static void PickShapes(P61_GameManager_297_AL game, bool right)
		{
			foreach (GameObject option in game.optionObjectArray)
				if (option.GetComponent<P61_OptionScript_297_AL>().isCorrectAnswer == right)
				{
					GameScene.AssertPressable(option);
					GameScene.Tap(option);
					EngineLoop.Run(3f);
					if (!right)
						break;
				}
			TapSubmit(game);
		}

		[Fact]
		public void P297_ClawPicksTheShapesOfTheCategory()
		{
			P61_GameManager_297_AL game = AdaptiveLearningPlay.Start<P61_GameManager_297_AL>();
			Assert.Equal(new[] { "Kite", "Rhombus", "Square" }, game.answerStringList);
			AdaptiveLearningPlay.AnswerRight(game, () => PickShapes(game, true));
			AdaptiveLearningPlay.PlayToGameOver(game, () => PickShapes(game, false), "Classify two-dimensional figures");
		}
	
		/// <summary>
		/// Drags an option from the tray onto a slot, let go 20 px off it: the slot takes it and judges it. Given the other slot,
		/// the option is first let go halfway between the two empty slots, and fills neither.
		/// </summary>
		static void Drop(GameManager_ZapZapMath game, GameObject option, GameObject slot, bool right, GameObject other = null)
		{
			P44_QuestionSlotScript_231_AL taker = slot.GetComponent<P44_QuestionSlotScript_231_AL>();
			if (other != null)
			{
				GamesN3.DropOption(game, option, slot, other);
				EngineLoop.Run(1f);
				Assert.False(taker.isFilled || other.GetComponent<P44_QuestionSlotScript_231_AL>().isFilled);
			}
			GamesN3.DropOption(game, option, slot);
			Assert.Same(slot, option.GetComponent<P44_OptionScript_231_AL>().collidedObject);
			Assert.True(taker.isFilled);
			Assert.Equal(right, taker.isCorrect);
		}

		/// <summary>Drags into each empty slot, the lower then the upper, an option that fits it (or one that does not); a
		/// right one is first let go between the two.</summary>
		static void FillSlots(GameManager_ZapZapMath game, GameObject[] options, bool right, params GameObject[] slots)
		{
			EngineLoop.Run(2f);
			List<GameObject> free = new List<GameObject>(options);
			foreach (GameObject slot in slots)
			{
				P44_QuestionSlotScript_231_AL wanted = slot.GetComponent<P44_QuestionSlotScript_231_AL>();
				GameObject option = free.First(o => (o.GetComponent<P44_OptionScript_231_AL>().optionValue == wanted.optionValue
					&& o.GetComponent<P44_OptionScript_231_AL>().optionSpriteType == wanted.optionSpriteType) == right);
				free.Remove(option);
				Drop(game, option, slot, right, right && slot == slots[0] ? slots[1] : null);
			}
		}

		[Fact]
		public void P231_FillsTheRatioTableWithEquivalentRatios()
		{
			P44_GameManager_231_AL game = AdaptiveLearningPlay.Start<P44_GameManager_231_AL>();
			AdaptiveLearningPlay.AnswerRight(game, () => { FillSlots(game, game.optionObjectArray, true, game.slot1Object, game.slot2Object); TapSubmit(game); });
			AdaptiveLearningPlay.PlayToGameOver(game, () => { FillSlots(game, game.optionObjectArray, false, game.slot1Object, game.slot2Object); TapSubmit(game); }, "Equivalent ratios");
		}

	
		[Fact]
		public void P243_PoursTheTwoTapsToTheAskedVolume()
		{
			P48_GameManager_243_AL game = AdaptiveLearningPlay.Start<P48_GameManager_243_AL>();
			AdaptiveLearningPlay.AnswerRight(game, () => { GamesN3.Pour(game, true, 600); GamesN3.Pour(game, false, 800); GameScene.Tap(game.submitButtonObject, off: GameScene.OffCentre); });
			AdaptiveLearningPlay.PlayToGameOver(game, () => { GamesN3.Pour(game, false, 100); GameScene.Tap(game.submitButtonObject, off: GameScene.OffCentre); }, "Add volumes");
		}
	
		/// <summary>Draws the line from its first point, pressed where it is drawn, to its second (GamesN3.DrawLine), which it meets.</summary>
		static void DrawLine(GameManager_ZapZapMath game, string line)
		{
			Assert.True(GamesN3.DrawLine(game, line));
		}


		[Fact]
		public void P269_CutsTheShapeIntoEqualParts()
		{
			P37_GameManager_269_AL game = AdaptiveLearningPlay.Start<P37_GameManager_269_AL>();
			AdaptiveLearningPlay.AnswerRight(game, () => { DrawLine(game, "DH"); TapSubmit(game); });
			AdaptiveLearningPlay.PlayToGameOver(game, () => { DrawLine(game, "AB"); TapSubmit(game); }, "Partition shapes");
		}
	
		/// <summary>
		/// Drags each shape by the screen pixels to a point of the part of the diagram it belongs to (or every shape to the
		/// middle), where its trigger meets the circles it is then over, leaving out what belongs to neither; then submit.
		/// </summary>
		static void SortShapes(P55_GameManager_271_AL game, bool right)
		{
			GameObject[] circles = { game.vennDiagramWidgetParent.transform.Find("Left").gameObject, game.vennDiagramWidgetParent.transform.Find("Right").gameObject };
			for (int i = 0; i < game.optionObjectArray.Length; i++)
			{
				string shape = game.optionObjectArray[i].GetComponent<P55_OptionScript_271_AL>().optionShapeString;
				GameObject[] part = !right || game.centerAnswerList.Contains(shape) && Scene.Get<int>(game, "totalCenterAnswer") > 0 ? game.centerPointArray
					: game.leftAnswerList.Contains(shape) ? game.leftSidePointArray : game.rightAnswerList.Contains(shape) ? game.rightSidePointArray : null;
				if (part == null)
					continue;
				Assert.True(GameScene.DragPart(game.optionObjectArray[i], part[i], 1f, circles));
				// It counts in the part it was dropped in.
				Assert.Contains(game.optionObjectArray[i], part == game.centerPointArray ? game.userCenterOptionList : part == game.leftSidePointArray ? game.userLeftOptionList : game.userRightOptionList);
			}
			TapSubmit(game);
		}

		[Fact]
		public void P271_SortsShapesIntoTheDiagram()
		{
			P55_GameManager_271_AL game = AdaptiveLearningPlay.Start<P55_GameManager_271_AL>();
			// A shape let go halfway to the diagram meets neither circle and goes back to its place.
			AdaptiveLearningPlay.AnswerRight(game, () =>
			{
				GameObject shape = game.optionObjectArray[0];
				Vector3 start = shape.transform.localPosition;
				Assert.False(GameScene.DragPart(shape, game.centerPointArray[0], 0.5f, game.vennDiagramWidgetParent.transform.Find("Left").gameObject, game.vennDiagramWidgetParent.transform.Find("Right").gameObject));
				EngineLoop.Run(0.5f);
				Assert.Equal(start, shape.transform.localPosition);
				SortShapes(game, true);
			});
			AdaptiveLearningPlay.PlayToGameOver(game, () => SortShapes(game, false), "Classify shapes in a hierarchy");
		}
	
		[Fact]
		public void P225_AimsAtThePlanetsCoordinates()
		{
			P32_GameManager_225_AL game = AdaptiveLearningPlay.Start<P32_GameManager_225_AL>();
			P32_GameManager_225_AL.ResponseQuestion_P225 question = Scene.Get<P32_GameManager_225_AL.ResponseQuestion_P225>(game, "currentQuestionClass");
			Assert.Equal("(7, 10)", question.question);
			// The X laser let go partway to 7, between lines 4 and 5, snaps onto line 4; nothing is judged.
			GamesN3.Slide(game, "X", 7, 0.6f);
			EngineLoop.Run(0.5f);
			Assert.Equal(4f, game.nearestPointX);
			Assert.Equal(game.keyPointXParent.transform.GetChild(3).position.x, game.draggableXObject.transform.position.x, 4);
			Assert.Equal(string.Empty, game.userAnswerString);
			AdaptiveLearningPlay.AnswerRight(game, () => GamesN3.Aim(game, 7, 10));
			AdaptiveLearningPlay.PlayToGameOver(game, () => GamesN3.Aim(game, 3, 3), "Coordinate plane");
		}
	
		/// <summary>
		/// Once the table's intro lets the discs be dragged, drags the disc of each term (none where null) to the rule's slots
		/// in turn as NGUI sends a user's drag (DragThrough: pressed where the disc is drawn, in a slot too, the finger moved
		/// with it onto the slot, let go there; NGUI drops it on what its ray then meets): that slot alone holds it.
		/// </summary>
		static void SlotDiscs(P328_Ui ui, params string[] terms)
		{
			List<P328_DataDiscDragDrop> discs = Scene.Get<List<P328_DataDiscDragDrop>>(ui, "dataDiscs");
			Assert.True(EngineLoop.RunUntil(() => discs.All(disc => disc.interactable && disc.transform.localScale == Vector3.one), 10f));
			P328_DataDiscDropContainer[] slots = Scene.Get<P328_DataDiscDropContainer[]>(ui, "dropSlots");
			for (int i = 0; i < terms.Length; i++)
				if (terms[i] != null)
				{
					P328_DataDiscDragDrop disc = discs.First(d => d.variable == terms[i]);
					GameScene.DragThrough(disc.gameObject, slots[i].gameObject, 1f, GameScene.OffCentre);
					Assert.Equal(new[] { slots[i] }, slots.Where(slot => slot.slottedDisc == disc));
				}
		}

		/// <summary>The terms of the rule with another operator's disc (a wrong rule).</summary>
		static string[] WrongRule(GameManager_P328_AL game, P328_Ui ui)
		{
			List<string> terms = ((GameManager_P328_AL.ResponseQuestion_P328)typeof(GameManager_P328_AL).GetMethod("GetCurrentQuestion", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(game, null)).staticVars;
			string other = Scene.Get<List<P328_DataDiscDragDrop>>(ui, "dataDiscs").Select(disc => disc.variable).First(v => "+-*/".Contains(v) && v != terms[2]);
			return new[] { terms[1], other, terms[3] };
		}

		[Fact]
		public void P328_SlotsTheDiscsOfTheTablesEquation()
		{
			Scene.Fresh();
			GameManager_P328_AL game = GameScene.Open<GameManager_P328_AL>(adaptiveLearning: true);
			P328_Ui ui = Scene.Get<P328_Ui>(game, "gameUI");
			// While the discs wait unseen (scale 0) for the table's intro, a tap where the instruction's close button is drawn
			// meets the button and closes the instruction.
			AdaptiveLearningHintController hint = AdaptiveLearningManager.Instance.GetHintController();
			Assert.True(EngineLoop.RunUntil(hint.GetIsPlayingHintAnimation, 20f));
			Assert.All(Scene.Get<List<P328_DataDiscDragDrop>>(ui, "dataDiscs"), disc => Assert.Equal(Vector3.zero, disc.transform.localScale));
			GameScene.Tap(Scene.Get<UIButton>(hint, "closeButton").gameObject);
			Assert.True(EngineLoop.RunUntil(() => !hint.GetIsPlayingHintAnimation(), 1f));
			Assert.True(GameScene.RunUntilStarted(game, 20f));
			Assert.True(EngineLoop.RunUntil(() => AdaptiveLearningPlay.QuestionShownAt() > 0f, 20f));
			// The discs slotted in order make the equation the table's panel hands on; one slotted in the last slot first is
			// moved on from there to the first.
			AdaptiveLearningPlay.AnswerRight(game, () =>
			{
				SlotDiscs(ui, null, null, "3");
				SlotDiscs(ui, "3", "+", "x");
			});
			AdaptiveLearningPlay.PlayToGameOver(game, () => SlotDiscs(ui, WrongRule(game, ui)), "Write an equation for a table of values");
		}

		/// <summary>Once the valve opens, turns it where it is drawn until its label shows the area, then pulls the submit lever
		/// from where it is drawn down to its lower edge, on the screen (the code takes a drag at 1920 / the screen's height
		/// the pixel, so half the lever's height pulls it past its half).</summary>
		static void Fill(P330_Ui ui, int area)
		{
			P330_Valve valve = Scene.Get<P330_Valve>(ui, "valveController");
			Assert.True(EngineLoop.RunUntil(() => valve.interactable, 5f));
			Turn(valve.gameObject, 3600f, () => Scene.Get<UILabel>(valve, "currentFillLabel").text == area + " cm[sup]2[/sup]");
			GameObject lever = Scene.Get<P330_SubmitButton>(ui, "submitButton").gameObject;
			GameScene.AssertPressable(lever);
			GameScene.DragBy(lever, new Vector2(0f, -lever.GetComponent<UIWidget>().height / 2f));
		}

		[Fact]
		public void P330_FillsTheShapeWithItsArea()
		{
			GameManager_P330_AL game = AdaptiveLearningPlay.Start<GameManager_P330_AL>();
			P330_Ui ui = Scene.Get<P330_Ui>(game, "gameUI");
			// The valve's fill on submit hands on the area; a wrong one shows the last question's area in the correct-answer window.
			AdaptiveLearningPlay.AnswerRight(game, () => Fill(ui, 24));
			AdaptiveLearningPlay.PlayToGameOver(game, () => Fill(ui, 25), "Area of polygons");
			Assert.Equal("18 cm[sup]2[/sup]", Scene.Get<UILabel>(game, "answerLabel").text);
		}

		/// <summary>
		/// Taps the cards from the smallest number up (the fourth submits), or, for a wrong answer, the largest then
		/// the smallest until the three chances are gone.
		/// </summary>
		static void OrderCards(P22_GameManager_343_AL game, bool right)
		{
			List<GameObject> cards = game.optionObjectArray.Select(o => o.GetComponent<P22_OptionScript_343>()).OrderBy(o => int.Parse(o.optionValue)).Select(o => o.optionColliderObject).ToList();
			cards.ForEach(card => GameScene.AssertPressable(card));
			if (right)
				cards.ForEach(card => GameScene.Tap(card));
			for (int chance = 0; !right && chance < 3; chance++)
			{
				GameScene.Tap(cards[3]);
				GameScene.Tap(cards[0]);
				EngineLoop.Run(1f);
			}
		}

		[Fact]
		public void P343_TapsTheNumbersInOrder()
		{
			P22_GameManager_343_AL game = AdaptiveLearningPlay.Start<P22_GameManager_343_AL>();
			AdaptiveLearningPlay.AnswerRight(game, () => OrderCards(game, true));
			AdaptiveLearningPlay.PlayToGameOver(game, () => OrderCards(game, false), "Order numbers");
		}

		/// <summary>Clears the sand off every cell (the pointer held over each), then drags the slider's thumb from where it is drawn to
		/// the area of the fossils' total (plus the given number) and submits.</summary>
		static void DigAndMeasure(P35_GameManager_210_AL game, int off)
		{
			GameScene.HoldOver(game, "draggedObject", game.sandGridParent.GetComponentsInChildren<P35_SandGrid_210_AL>().Select(cell => cell.gameObject).ToList());
			Assert.True(EngineLoop.RunUntil(() => game.isAreaAmountSliderOn, 10f));
			GameScene.Slide(game.sliderControllerObject.GetComponent<UISlider>(), (game.totalFossilGridArea + off + 0.5f) / 30f);
			EngineLoop.RunFrames(2);
			TapSubmit(game);
		}

		[Fact]
		public void P210_DigsUpTheFossilsAndMeasuresTheirArea()
		{
			P35_GameManager_210_AL game = AdaptiveLearningPlay.Start<P35_GameManager_210_AL>();
			Assert.Equal(8, game.totalFossilGridArea);
			AdaptiveLearningPlay.AnswerRight(game, () => DigAndMeasure(game, 0));
			AdaptiveLearningPlay.PlayToGameOver(game, () => DigAndMeasure(game, 1), "Area of rectangles");
			Assert.Equal("8", game.answerLabelClass.text);
		}

		/// <summary>Turns the knob to the angle that reads the percentage (a full turn is 101 steps, clockwise), then taps submit
		/// where it is drawn.</summary>
		static void TurnKnob(P24_GameManager_212_AL game, int percentage)
		{
			GamesN3Tests.TurnKnob(game.knobObject, (100 - percentage + 0.5f) * 360f / 101f);
			GameScene.Tap(game.submitButtonObject);
		}

		[Fact]
		public void P212_TurnsTheKnobToTheFractionsPercentage()
		{
			P24_GameManager_212_AL game = AdaptiveLearningPlay.Start<P24_GameManager_212_AL>();
			Assert.Equal("20", game.answerPercentageLabelClass.text);
			AdaptiveLearningPlay.AnswerRight(game, () => TurnKnob(game, 20));
			AdaptiveLearningPlay.PlayToGameOver(game, () => TurnKnob(game, 23), "Fractions with denominator 100");
			Assert.Equal("3", Scene.Get<UILabel[]>(game, "rotatedAngleLabelClass")[0].text);
		}

		/// <summary>Onto each slot of the figure, presses the button of its shape (or, for the first slot, a cone's or a cube's
		/// instead) where it is drawn and draws the finger to the slot, the shape under it meeting the slots it passes over, and
		/// lets go: the slot takes that shape. Then taps submit where drawn.</summary>
		static void BuildFigure(P22_GameManager_315_AL game, bool right)
		{
			EngineLoop.Run(0.5f);
			GameObject[] buttons = { game.cubeButtonObject, game.cuboidButtonObject, game.cylinderButtonObject, game.coneButtonObject };
			P22_QuestionScript_315_AL figure = game.currentQuestionParent.GetComponent<P22_QuestionScript_315_AL>();
			GameObject[] slots = UnityEngine.Object.FindObjectsOfType<P22_SlotColliderScript_315_AL>().Select(slot => slot.gameObject).ToArray();
			for (int i = 0; i < figure.totalSlotObject; i++)
			{
				P22_SlotColliderScript_315_AL slot = figure.colliderObjectList[i].GetComponent<P22_SlotColliderScript_315_AL>();
				GameObject button = buttons[right || i > 0 ? (int)slot.answerShapeType : slot.answerShapeType == P22_GameManager_315_AL.ShapeType.CONE ? 0 : 3];
				GamesN3.PressAndDraw(game, button, "draggedShapeObject", 0f, slots, slot.gameObject);
				Assert.Equal(button.GetComponent<P22_SlotColliderScript_315_AL>().answerShapeType, slot.userShapeType);
			}
			GameScene.Tap(game.submitButtonObject);
		}

		[Fact]
		public void P315_BuildsTheFigureFromItsShapes()
		{
			P22_GameManager_315_AL game = AdaptiveLearningPlay.Start<P22_GameManager_315_AL>();
			Assert.Equal("Cone", Scene.Get<GameManager_ZapZapMath.ResponseQuestion>(game, "currentQuestionClass").question);
			AdaptiveLearningPlay.AnswerRight(game, () => BuildFigure(game, true));
			AdaptiveLearningPlay.PlayToGameOver(game, () => BuildFigure(game, false), "Identify 3D shapes");
			Assert.Equal("Cube, ", game.userAnswerString);
		}

		/// <summary>Picks the fuel knob, turns it to the amount of fuel (a full turn is 31 steps, clockwise), then submit, each
		/// tapped or pressed where it is drawn.</summary>
		static void Refuel(P37_GameManager_216_AL game, int fuel)
		{
			GameScene.Tap(game.fuelButtonObject);
			EngineLoop.Run(1f);
			GamesN3Tests.TurnKnob(game.knobObject, (30 - fuel + 0.5f) * 360f / 31f);
			GameScene.Tap(game.submitButtonObject);
		}

		/// <summary>Picks the slider with the energy button, drags its thumb to the amount of energy (of 30), then submit, each
		/// tapped or dragged where it is drawn.</summary>
		static void Energize(P37_GameManager_216_AL game, int energy)
		{
			GameScene.Tap(game.energyButtonObject);
			EngineLoop.Run(1f);
			GameScene.Slide(game.sliderObject.GetComponent<UISlider>(), (energy + 0.5f) / 30f);
			EngineLoop.Run(0.5f);
			GameScene.Tap(game.submitButtonObject);
		}

		/// <summary>Picks the time meter with the time button, sets each of its digits (from 0) by taps on its up button, or on its
		/// down button where that way is shorter, then submit, each tapped where it is drawn.</summary>
		static void SetTime(P37_GameManager_216_AL game, int minutes, int seconds)
		{
			GameScene.Tap(game.timeButtonObject);
			EngineLoop.Run(1f);
			(GameObject up, GameObject down, int value, int count)[] digits = { (game.minute10UpButtonObject, game.minute10DownButtonObject, minutes / 10, 6),
				(game.minute1UpButtonObject, game.minute1DownButtonObject, minutes % 10, 10), (game.second10UpButtonObject, game.second10DownButtonObject, seconds / 10, 6),
				(game.second1UpButtonObject, game.second1DownButtonObject, seconds % 10, 10) };
			foreach ((GameObject up, GameObject down, int value, int count) in digits)
			{
				bool upward = value <= count - value;
				for (int i = 0; i < (upward ? value : count - value); i++)
				{
					GameScene.AssertPressable(upward ? up : down);
					GameScene.Tap(upward ? up : down);
				}
			}
			Assert.Equal(minutes.ToString("00") + seconds.ToString("00"), game.minute10ValueLabelObject.GetComponent<UILabel>().text + game.minute1ValueLabelObject.GetComponent<UILabel>().text
				+ game.second10ValueLabelObject.GetComponent<UILabel>().text + game.second1ValueLabelObject.GetComponent<UILabel>().text);
			GameScene.Tap(game.submitButtonObject);
		}

		/// <summary>Answers the question with the control it asks for: the answer, or (wrong) one more, 14:48 for a time.</summary>
		static void Power(P37_GameManager_216_AL game, bool right)
		{
			int more = right ? 0 : 1;
			if (game.answerType == "F")
				Refuel(game, game.answerKnobValue + more);
			else if (game.answerType == "E")
				Energize(game, game.answerSliderValue + more);
			else
				SetTime(game, right ? game.answerMinuteValue : 14, right ? game.answerSecondValue : 48);
		}

		[Fact]
		public void P216_FillsTheFuelTheRateAsksFor()
		{
			P37_GameManager_216_AL game = AdaptiveLearningPlay.Start<P37_GameManager_216_AL>();
			AdaptiveLearningPlay.AnswerRight(game, () => Refuel(game, 2));
			// Two right at a level raise it: the energy question, then the time question.
			foreach (string asked in new[] { "F", "E", "E" })
			{
				Assert.Equal(asked, game.answerType);
				float shownAt = AdaptiveLearningPlay.QuestionShownAt();
				int was = Scene.Get<int>(game, "userCorrectCount");
				Power(game, true);
				Assert.True(EngineLoop.RunUntil(() => Scene.Get<int>(game, "userCorrectCount") == was + 1, 30f));
				AdaptiveLearningPlay.RunUntilNextQuestion(shownAt);
			}
			Assert.Equal("14 energy", GamesAL1.Answers[3].answer);
			Assert.Equal("T", game.answerType);
			// Wrong answers lower the level: the time, then the energy, then the fuel asked.
			List<string> given = new List<string>();
			AdaptiveLearningPlay.PlayToGameOver(game, () => { Power(game, false); given.Add(game.userAnswerString); }, "Unit rate problems");
			Assert.Equal(new[] { "14 minute and 48 second", "15 energy", "3 fuel" }, given.Distinct());
		}

		static void Load(P48_GameManager_246_AL game, int left, int right)
		{
			GamesN3Tests.Load(game.leftButtonObject, game.rightButtonObject, game.loadObjectParent, game.containerObject, left, right);
		}

		static void Unload(P48_GameManager_246_AL game)
		{
			GamesN3Tests.Unload(game.loadObjectParent, () => game.containerObject.GetComponent<P48_ContainerScript_246_AL>().currentLoadMass, game.rightAddMass);
		}

		[Fact]
		public void P246_LoadsTheWeightsToTheParcelsMass()
		{
			P48_GameManager_246_AL game = AdaptiveLearningPlay.Start<P48_GameManager_246_AL>();
			Assert.Equal(800, game.questionMassAmount);
			// 800g is two 300g weights and two 100g ones; a fifth (100g) is tapped out again.
			AdaptiveLearningPlay.AnswerRight(game, () => { Load(game, 2, 3); Unload(game); TapSubmit(game); });
			AdaptiveLearningPlay.PlayToGameOver(game, () => { Load(game, 1, 1); TapSubmit(game); }, "Add masses");
		}

		/// <summary>Once the buttons show, swipes a finger across the screen the way that slides the given suspect (0 the answer)
		/// into the detector, which reports it (to the right for the left arrow's step), then submit.</summary>
		static void Arrest(dynamic game, int suspect)
		{
			int place = game.randomArrangementArray[suspect];
			GameObject submit = game.submitButtonObject;
			Assert.True(EngineLoop.RunUntil(() => submit.activeSelf, 10f));
			if (place != 1)
			{
				GameScene.Swipe(place == 0 ? Vector2.right : Vector2.left);
				EngineLoop.Run(1f);
				// Slid in, the suspect (and no other) meets the detector's trigger.
				GameObject detector = game.detectorContainerObject;
				GameObject[] suspects = game.optionObjectArray;
				Assert.True(GameScene.Meet(detector, detector.transform, suspects));
				Assert.Same(suspects[suspect], detector.GetComponent<P51_DetectorScript>().collidedObject);
			}
			TapSubmit(game);
		}

		[Fact]
		public void P257_ArrestsTheShapeTheCluesDescribe()
		{
			P51_GameManager_257_AL game = AdaptiveLearningPlay.Start<P51_GameManager_257_AL>();
			AdaptiveLearningPlay.AnswerRight(game, () => Arrest(game, 0));
			AdaptiveLearningPlay.PlayToGameOver(game, () => Arrest(game, 1), "Classify two-dimensional figures");
		}

		[Fact]
		public void P304_ArrestsTheQuadrilateralTheCluesDescribe()
		{
			P51_GameManager_304_AL game = AdaptiveLearningPlay.Start<P51_GameManager_304_AL>();
			AdaptiveLearningPlay.AnswerRight(game, () => Arrest(game, 0));
			AdaptiveLearningPlay.PlayToGameOver(game, () => Arrest(game, 2), "Classify two-dimensional figures");
			Assert.Equal("Trapezoid", AdaptiveLearningManager.Instance.GetUserAnswerDataList().Last().answer);
		}

		/// <summary>
		/// Drops on each cell of the area model the chips of its two parts (red tens or ones, yellow tens or ones),
		/// each chip's trigger meeting the cell it is over when the mouse lets go; then dials the product's digits
		/// (plus the given number) by tapping each digit's up or down button where drawn, and taps submit where drawn.
		/// </summary>
		static void MultiplyByParts(P53_GameManager_259_AL game, int off)
		{
			int[][] parts = { new[] { 0, 2 }, new[] { 0, 3 }, new[] { 1, 2 }, new[] { 1, 3 } };
			for (int cell = 0; cell < 4; cell++)
				foreach (int part in parts[cell])
					Assert.True(DropChip(game, part, cell));
			// The four cells filled, the product's panel opens.
			Assert.Equal(4, game.isCorrectSlotCount);
			Assert.True(EngineLoop.RunUntil(() => game.submitButtonObject.transform.localScale == Vector3.one, 10f));
			int product = Scene.Get<int>(game, "question2RealAnswer") + off;
			GameObject[] raise = { game.value1UpButtonObject, game.value10UpButtonObject, game.value100UpButtonObject, game.value1000UpButtonObject };
			GameObject[] lower = { game.value1DownButtonObject, game.value10DownButtonObject, game.value100DownButtonObject, game.value1000DownButtonObject };
			for (int digit = 0; digit < 4; digit++, product /= 10)
			{
				// Up from 0 to a digit up to 5, down (round past 0) to one above.
				bool up = product % 10 <= 5;
				for (int i = 0; i < (up ? product % 10 : 10 - product % 10); i++)
				{
					GameScene.AssertPressable(up ? raise[digit] : lower[digit]);
					GameScene.Tap(up ? raise[digit] : lower[digit]);
				}
				Assert.Equal((product % 10).ToString(), game.userAnswerLabelClassArray[digit].text);
			}
			GameScene.Tap(game.submitButtonObject);
		}

		/// <summary>
		/// Once the part's button is shown, presses it where it is drawn, where the finger's chip comes out, and moves the finger
		/// by the screen pixels the share of the way to the cell (the chip under it meets the cell once over it), then lets go: a
		/// chip that met the cell is then drawn on it. True if it met the cell.
		/// </summary>
		static bool DropChip(P53_GameManager_259_AL game, int part, int cell, float share = 1f)
		{
			Assert.True(EngineLoop.RunUntil(() => game.optionButtonObjectArray[part].transform.localScale == new Vector3(0.8f, 0.8f, 1f), 5f));
			GamesN3.Press(game.optionButtonObjectArray[part]);
			EngineLoop.RunFrames(2);
			GameObject chip = Scene.Get<GameObject>(game, "selectedShapeObject");
			bool met = GameScene.MoveOver(chip, game.slotColliderObjectArray[cell], share);
			Input.SetMouseButton(0, false);
			EngineLoop.Run(0.5f);
			Assert.True(!met || game.slotColliderObjectArray[cell].GetComponent<Collider2D>().OverlapPoint(chip.transform.position));
			return met;
		}

		[Fact]
		public void P259_MultipliesWithTheAreaModel()
		{
			P53_GameManager_259_AL game = AdaptiveLearningPlay.Start<P53_GameManager_259_AL>();
			Assert.Equal(196, Scene.Get<int>(game, "question2RealAnswer"));
			// A chip let go halfway to its cell meets none and is taken away.
			AdaptiveLearningPlay.AnswerRight(game, () => { Assert.False(DropChip(game, 0, 0, 0.5f)); Assert.Equal(0, game.isCorrectSlotCount); MultiplyByParts(game, 0); });
			AdaptiveLearningPlay.PlayToGameOver(game, () => MultiplyByParts(game, 1), "Multiply with an area model");
		}

		/// <summary>Presses the first dot where it is drawn and draws the finger through the others by hand (curved 15 screen
		/// pixels), the drag's detector under it meeting the dots it passes over, lets go and taps submit where drawn.</summary>
		static void DrawThrough(P53_GameManager_303_AL game, params int[] dots)
		{
			P53_TriggerScript_303_AL[] grid = game.dotStyle3x3.GetComponentsInChildren<P53_TriggerScript_303_AL>();
			GameObject[] through = dots.Select(id => grid.First(dot => dot.dotID == id).gameObject).ToArray();
			GamesN3.PressAndDraw(game, through[0], "draggedItemSpriteObject", 15f, grid.Select(dot => dot.gameObject).ToArray(), through.Skip(1).ToArray());
			EngineLoop.Run(0.5f);
			GameScene.Tap(game.submitButtonObject);
		}

		[Fact]
		public void P303_DrawsTheAngleOnTheDots()
		{
			P53_GameManager_303_AL game = AdaptiveLearningPlay.Start<P53_GameManager_303_AL>();
			Assert.Equal("Right Angle", Scene.Get<GameManager_ZapZapMath.ResponseQuestion>(game, "currentQuestionClass").question);
			// A right angle of two diagonals, at the middle dot of the top corners.
			AdaptiveLearningPlay.AnswerRight(game, () => DrawThrough(game, 1, 5, 3));
			// Wrong: a straight line across the top row for an angle.
			AdaptiveLearningPlay.PlayToGameOver(game, () => DrawThrough(game, 1, 2, 3), "Points, lines and angles");
		}

		[Fact]
		public void P309_CountsTheFoodOnTheTables()
		{
			P62_GameManager_309_AL game = AdaptiveLearningPlay.Start<P62_GameManager_309_AL>();
			// The first table's one food is the count asked for.
			Assert.Equal(1, Scene.Get<int>(game, "totalAnswer"));
			AdaptiveLearningPlay.AnswerRight(game, () => GamesN3Tests.Dial(game.submitButtonObject, 1, game.nullNumScrollValue10Object, game.nullNumScrollValue1Object));
			AdaptiveLearningPlay.PlayToGameOver(game, () => GamesN3Tests.Dial(game.submitButtonObject, 12, game.nullNumScrollValue10Object, game.nullNumScrollValue1Object), "Add and subtract to count");
			Assert.Equal("12", game.userAnswerString);
		}

		[Fact]
		public void P335_SetsTheBoxPlotsFiveValues()
		{
			GameManager_P335_AL game = AdaptiveLearningPlay.Start<GameManager_P335_AL>();
			P335_Ui ui = Scene.Get<P335_Ui>(game, "gameUI");
			Assert.Equal("Drag the minimum and the maximum to their places on the box plot.", Scene.Get<UILabel>(ui, "questionLabel").text);
			// Each question's intro ends by lighting its submit button; the grid shows its nine numbers, which the shuffle
			// puts in order and back.
			void Answerable() => Assert.True(EngineLoop.RunUntil(() => Scene.Get<Collider>(ui, "submitButtonCollider").enabled, 5f));
			// The numbers shown on the screen, left to right.
			string Numbers() => string.Join(",", Scene.Get<UIGrid>(ui, "grid").GetComponentsInChildren<UILabel>()
				.Select(label => (label.text, at: UICamera.mainCamera.WorldToScreenPoint(label.transform.position)))
				.Where(label => label.at.x >= 0f && label.at.x <= Screen.width).OrderBy(label => label.at.x).Select(label => label.text));
			// The UI camera's ray at each pip where it starts meets that pip if it can be taken, else (its collider off) nothing:
			// no neighbour's collider nor a button lies over it.
			void RayMeetsEachPip()
			{
				foreach (P335_BoxPlotPip pip in ui.boxPlotController.pips)
				{
					GameScene.PointAt(pip.gameObject);
					Assert.Same(pip.interactable ? pip.GetComponent<Collider>() : null, UICamera.lastHit.collider);
				}
			}
			// Drags each pip given (its place in the plot's list) to its place, pressed where it is drawn and moved along the plot (42
			// of its units a place, the drag's pixels scaled to a 1920-high screen) with the finger on the screen, then taps submit
			// where it is drawn.
			void Answer(params (int pip, int place)[] moves)
			{
				Answerable();
				foreach ((int pip, int place) in moves)
				{
					P335_BoxPlotPip moved = ui.boxPlotController.pips[pip];
					GameScene.DragThrough(moved.gameObject, moved.gameObject, 0f, new Vector2((place - moved.index) * 42f * Screen.height / 1920f, 0f));
				}
				AppScreen.Tap(Scene.Get<UIButton>(ui, "submitButton"));
			}
			Answerable();
			RayMeetsEachPip();
			Assert.Equal("4,8,2,9,5,1,7,3,6", Numbers());
			AppScreen.Tap(Scene.Get<UIButton>(ui, "shuffleButton"));
			Assert.Equal("1,2,3,4,5,6,7,8,9", Numbers());
			AppScreen.Tap(Scene.Get<UIButton>(ui, "shuffleButton"));
			Assert.Equal("4,8,2,9,5,1,7,3,6", Numbers());
			// On submit the plot's pips hand on their places: minimum, quartiles, median and maximum of 4,8,2,9,5,1,7,3,6, the
			// minimum and maximum dragged there.
			AdaptiveLearningPlay.AnswerRight(game, () => Answer((0, 1), (4, 9)));
			// A second right answer (10 to 18) climbs to level 2: the median of 10 to 18 again, its pip dragged to place 14.
			float shownAt = AdaptiveLearningPlay.QuestionShownAt();
			Answer((0, 10), (4, 18));
			AdaptiveLearningPlay.RunUntilNextQuestion(shownAt);
			Assert.Equal("Drag the median to its place on the box plot.", Scene.Get<UILabel>(ui, "questionLabel").text);
			Answerable();
			RayMeetsEachPip();
			shownAt = AdaptiveLearningPlay.QuestionShownAt();
			Answer((2, 14));
			Assert.Equal("10,11,14,16,18", ui.boxPlotController.GetPipValues());
			AdaptiveLearningPlay.RunUntilNextQuestion(shownAt);
			Assert.Equal(new[] { 2, 3 }, new[] { AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel(), Scene.Get<int>(game, "userCorrectCount") });
			// Submitted with the pips where the question scatters them.
			AdaptiveLearningPlay.PlayToGameOver(game, () => Answer(), "Summarise data with a box plot");
		}

		[Fact]
		public void P331_ScrollsTheInequalitysSignAndNumber()
		{
			GameManager_P331_AL game = AdaptiveLearningPlay.Start<GameManager_P331_AL>();
			P331_Ui ui = Scene.Get<P331_Ui>(game, "gameUI");
			// "x > 3" is the arrow turned to ">" and the strip dragged to 3.
			AdaptiveLearningPlay.AnswerRight(game, () => Scroll(ui, ">", 3));
			AdaptiveLearningPlay.PlayToGameOver(game, () => Scroll(ui, "<", 3), "Write and graph inequalities", () => AnswerShown(game));
		}

		/// <summary>
		/// No correct-answer device shows until the window slides in after a wrong answer; there the question's devices show,
		/// in the window, each with its inequality, the sign's arrow alone and the number, all apart; they hide with the window.
		/// </summary>
		static void AnswerShown(GameManager_P331_AL game)
		{
			CorrectAnswerDisplay window = Scene.Get<CorrectAnswerDisplay>(game, "correctAnswerUI");
			P331_CorrectAnswerDisplayDevice[] devices = Scene.Get<P331_CorrectAnswerDisplayDevice[]>(game, "twoDevices").Append(Scene.Get<P331_CorrectAnswerDisplayDevice>(game, "oneDevice")).ToArray();
			Assert.DoesNotContain(devices, device => device.gameObject.activeInHierarchy);
			Assert.True(EngineLoop.RunUntil(() => window.panel.gameObject.activeInHierarchy && window.panel.transform.localPosition == Vector3.zero, 10f));
			var question = (GameManager_P331_AL.ResponseQuestion_P331)GamesAL1.Question(game);
			P331_CorrectAnswerDisplayDevice[] shown = question.HasQuestion2() ? devices.Take(2).ToArray() : devices.Skip(2).ToArray();
			Assert.Equal(devices.Where(device => device.gameObject.activeInHierarchy), shown);
			for (int i = 0; i < shown.Length; i++)
			{
				Assert.True(shown[i].transform.IsChildOf(window.panel.transform));
				Assert.Equal(question.questions[i].question + " " + question.questions[i].answerNumber, shown[i].questionLabel.text + " " + shown[i].correctNumberLabel.text);
				Assert.Equal(question.questions[i].symbol == GameManager_P331_AL.ResponseQuestion_P331.P331_SymbolType.GREATER, shown[i].rightArrow.activeInHierarchy);
				Assert.NotEqual(shown[i].rightArrow.activeInHierarchy, shown[i].leftArrow.activeInHierarchy);
			}
			Vector3[] parts = shown.SelectMany(device => new[] { device.questionLabel.transform, device.rightArrow.transform, device.correctNumberLabel.transform }).Select(part => part.position).ToArray();
			Assert.Equal(parts.Length, parts.Distinct().Count());
			Assert.True(EngineLoop.RunUntil(() => !window.panel.gameObject.activeInHierarchy, 10f));
			Assert.DoesNotContain(devices, device => device.gameObject.activeInHierarchy);
		}

		/// <summary>
		/// Once the stage's intro lets the first scroller be used: its arrow button tapped where it is drawn until it shows
		/// the sign; its number strip pressed where it is drawn and dragged as NGUI sends it, a few pixels at a time, until
		/// the number stands at the strip's centre, let go (the strip centres the nearest number); submit tapped where drawn.
		/// </summary>
		static void Scroll(P331_Ui ui, string sign, int number)
		{
			P331_NumberScroller scroller = Scene.Get<P331_NumberScroller[]>(ui, "numberScrollers")[0];
			GameObject submit = Scene.Get<UIButton>(ui, "submitButton").gameObject;
			Assert.True(EngineLoop.RunUntil(() => submit.GetComponent<Collider>().enabled, 5f));
			GameObject arrow = Scene.Get<UIButton>(scroller, "arrowToggler").gameObject;
			GameScene.AssertPressable(arrow);
			if (scroller.getGreaterOrLessSymbol != sign)
				GameScene.Tap(arrow);
			Assert.Equal(sign, scroller.getGreaterOrLessSymbol);
			Transform node = scroller.GetComponentsInChildren<P331_NumberNode>().First(n => n.number == number).transform;
			float off() => UICamera.mainCamera.WorldToScreenPoint(scroller.transform.position).x - UICamera.mainCamera.WorldToScreenPoint(node.position).x;
			GameScene.AssertPressable(scroller.gameObject);
			UICamera.currentTouch = new UICamera.MouseOrTouch { pos = Input.mousePosition, pressed = scroller.gameObject };
			UICamera.Notify(scroller.gameObject, "OnPress", true);
			for (int steps = 0; Mathf.Abs(off()) > 10f && steps < 200; steps++)
			{
				UICamera.currentTouch.delta = new Vector2(Mathf.Sign(off()) * 20f, 0f);
				UICamera.Notify(scroller.gameObject, "OnDrag", UICamera.currentTouch.delta);
			}
			UICamera.Notify(scroller.gameObject, "OnPress", false);
			UICamera.currentTouch = null;
			EngineLoop.Run(0.5f);
			GameScene.AssertPressable(submit);
			GameScene.Tap(submit);
		}

		/// <summary>
		/// Once the asteroids' HUD opens the input, holds the rotate button (pressed where drawn) toward the asteroid that
		/// carries the question's value (or one that does not) until the turret aims at it, taps shoot; the laser flies along
		/// the barrel and meets the first rock its collider comes to overlap (the engine's contact: its trigger handler called
		/// with the rock's collider), which must be the one aimed at.
		/// </summary>
		static void Shoot(GameManager_P326_AL game, bool right)
		{
			P326_Ui ui = Scene.Get<P326_Ui>(game, "gameUI");
			Assert.True(EngineLoop.RunUntil(() => Scene.Get<bool>(ui, "interactable"), 10f));
			string answer = Scene.Get<GameManager_P326_AL.ResponseQuestion_P326>(ui, "cachedQuestion").answer;
			List<P326_Asteroid> asteroids = Scene.Get<List<P326_Asteroid>>(ui, "currentAsteroidsPtr");
			Collider aimed = asteroids.First(a => (a.answerId == answer) == right).rock.GetComponent<Collider>();
			Transform muzzle = Scene.Get<Transform>(ui, "muzzlePoint");
			System.Func<float> off = () => Vector2.SignedAngle(muzzle.up, aimed.bounds.center - muzzle.position);
			GameObject rotate = Scene.Get<Collider>(ui, off() > 0f ? "rotateLeftButtonCollider" : "rotateRightButtonCollider").gameObject;
			GameScene.PointAt(rotate, GameScene.OffCentre);
			Assert.Same(rotate, UICamera.hoveredObject);
			Input.SetMouseButton(0, true);
			UICamera.Notify(rotate, "OnPress", true);
			Assert.True(EngineLoop.RunUntil(() => Mathf.Abs(off()) < 2f, 5f));
			Input.SetMouseButton(0, false);
			UICamera.Notify(rotate, "OnPress", false);
			GameObject shoot = Scene.Get<UIEventTrigger>(ui, "shootButton").gameObject;
			GameScene.AssertPressable(shoot);
			GameScene.Tap(shoot);
			P326_Bullet laser = Scene.Get<P326_Bullet>(ui, "bullet");
			Assert.True(EngineLoop.RunUntil(() => laser.gameObject.activeSelf, 2f));
			GameScene.Contacts3D contacts = new GameScene.Contacts3D(laser.GetComponents<Collider>(), asteroids.Select(a => a.rock.GetComponent<Collider>()));
			while (contacts.First == null && laser.gameObject.activeSelf)
			{
				EngineLoop.RunFrames(1);
				contacts.Step();
			}
			Assert.Same(aimed, contacts.First);
		}

		[Fact]
		public void P326_ShootsTheAsteroidWithTheValue()
		{
			GameManager_P326_AL game = AdaptiveLearningPlay.Start<GameManager_P326_AL>();
			Assert.Equal("2^{3}", Scene.Get<UILabel>(Scene.Get<P326_Ui>(game, "gameUI"), "expressionLabel").text);
			AdaptiveLearningPlay.AnswerRight(game, () => Shoot(game, true));
			AdaptiveLearningPlay.PlayToGameOver(game, () => Shoot(game, false), "Evaluate whole-number exponents");
		}
	
		[Fact]
		public void P142_ChargesTheBatteryWithTheMissingFraction()
		{
			P14_GameManager_142_AL game = AdaptiveLearningPlay.Start<P14_GameManager_142_AL>();
			Assert.Equal(new[] { 1, 3 }, new[] { game.answerNumerator, game.answerDenominator });
			// The option battery of the missing fraction (or of another) dragged into the empty place, which its trigger meets.
			void PlugIn(bool right)
			{
				GameObject battery = new[] { game.option1BatteryObject, game.option2BatteryObject, game.option3BatteryObject, game.option4BatteryObject }.First(option =>
					(option.GetComponent<P14_BatteryScript_142_AL>().numeratorValue * game.answerDenominator == game.answerNumerator * option.GetComponent<P14_BatteryScript_142_AL>().denominatorValue) == right);
				GameObject place = new[] { game.leftBatteryColliderPoint, game.middleBatteryColliderPoint, game.rightBatteryColliderPoint }.First(point => point.activeSelf);
				GameScene.DragInto(battery, place, battery, place);
			}
			// An equation battery's add and minus buttons, tapped where drawn, show its fraction in higher terms and back.
			P14_BatteryScript_142_AL shown = new[] { game.leftBatteryObject, game.middleBatteryObject, game.rightBatteryObject }
				.Select(battery => battery.GetComponent<P14_BatteryScript_142_AL>()).First(battery => battery.addValueButtonObject.activeInHierarchy);
			string Fraction() => shown.numeratorLabelObject.GetComponent<UILabel>().text + "/" + shown.denominatorLabelObject.GetComponent<UILabel>().text;
			string terms = Fraction();
			GameScene.AssertPressable(shown.addValueButtonObject);
			GameScene.Tap(shown.addValueButtonObject);
			Assert.Equal((shown.numeratorValue * (shown.multiplierValue + 1)) + "/" + (shown.denominatorValue * (shown.multiplierValue + 1)), Fraction());
			GameScene.AssertPressable(shown.minusValueButtonObject);
			GameScene.Tap(shown.minusValueButtonObject);
			Assert.Equal(terms, Fraction());
			// A battery let go halfway to the empty place meets none and goes back to its start.
			AdaptiveLearningPlay.AnswerRight(game, () =>
			{
				GameObject place = new[] { game.leftBatteryColliderPoint, game.middleBatteryColliderPoint, game.rightBatteryColliderPoint }.First(point => point.activeSelf);
				Vector3 start = game.option1BatteryObject.transform.localPosition;
				Assert.False(GameScene.DragPart(game.option1BatteryObject, place, 0.5f, place));
				Assert.Equal(start, game.option1BatteryObject.transform.localPosition);
				PlugIn(true);
			});
			AdaptiveLearningPlay.PlayToGameOver(game, () => PlugIn(false), "Add and subtract fractions");
		}
	
		/// <summary>Taps as many gifts as the order asks for, of its shape (or, once one of its shape is packed and taken back out,
		/// of another), then submit.</summary>
		static void PackGifts(P26_GameManager_194_AL game, bool right)
		{
			if (!right)
			{
				// A right gift packed first is taken back out of its box by a tap on the box's button where drawn.
				GameObject packed = game.optionObjectArray.First(o => o.GetComponent<P26_OptionScript_194_AL>().isAnswer);
				GameScene.Tap(packed);
				EngineLoop.Run(1f);
				Assert.True(game.chosenGiftSpriteObjectArray[0].activeSelf);
				GameScene.AssertPressable(game.chosenGiftButtonArray[0]);
				GameScene.Tap(game.chosenGiftButtonArray[0]);
				Assert.False(game.chosenGiftSpriteObjectArray[0].activeSelf);
			}
			foreach (GameObject option in game.optionObjectArray.Where(o => o.GetComponent<P26_OptionScript_194_AL>().isAnswer == right).Take(game.totalAnswerNumber).ToList())
			{
				GameScene.AssertPressable(option);
				GameScene.Tap(option);
			}
			EngineLoop.Run(1f);
			TapSubmit(game);
		}

		[Fact]
		public void P194_PacksTheGiftsOfTheOrderedShape()
		{
			P26_GameManager_194_AL game = AdaptiveLearningPlay.Start<P26_GameManager_194_AL>();
			AdaptiveLearningPlay.AnswerRight(game, () => PackGifts(game, true));
			AdaptiveLearningPlay.PlayToGameOver(game, () => PackGifts(game, false), "Recognise shapes");
		}
	
		/// <summary>
		/// Taps each suspect where it is drawn and swipes its aim onto the suspect's point (the first one a step
		/// beside it for a wrong answer), then submit.
		/// </summary>
		static void AimAtSuspects(P25_GameManager_302_AL game, bool right)
		{
			P25_ButtonScript_302[] suspects = Scene.Get<P25_ButtonScript_302[]>(game, "suspect" + game.totalAnswerAmount + "ButtonScriptArray");
			for (int i = 0; i < game.totalAnswerAmount; i++)
			{
				GameScene.AssertPressable(suspects[i].gameObject);
				GameScene.Tap(suspects[i].gameObject);
				CoordinateGetSetScript aim = game.aimingObjectArray[i].GetComponent<CoordinateGetSetScript>();
				GamesN3.SwipeAim(aim, Scene.Get<int>(suspects[i], "answerX") + (right || i > 0 ? 0 : aim.currentX > 1 ? -1 : 1), Scene.Get<int>(suspects[i], "answerY"));
			}
			EngineLoop.Run(1f);
			Assert.True(Scene.Get<bool>(game, "isAllSuspectsTapped"));
			TapSubmit(game);
		}

		[Fact]
		public void P302_AimsAtEachSuspectsCoordinates()
		{
			P25_GameManager_302_AL game = AdaptiveLearningPlay.Start<P25_GameManager_302_AL>();
			// The correct-answer panel stays hidden until a wrong answer slides it in.
			Assert.False(game.answerDisplayScript.panel.gameObject.activeSelf);
			AdaptiveLearningPlay.AnswerRight(game, () => AimAtSuspects(game, true));
			AdaptiveLearningPlay.PlayToGameOver(game, () => AimAtSuspects(game, false), "Plot ordered pairs");
			// The correct-answer panel marked each suspect's point on its own grid.
			P25_ButtonScript_302[] suspects = Scene.Get<P25_ButtonScript_302[]>(game, "suspect" + game.totalAnswerAmount + "ButtonScriptArray");
			for (int i = 0; i < game.totalAnswerAmount; i++)
				Assert.Equal(AnswerCell(game.answerGridParent, Scene.Get<int>(suspects[i], "answerX"), Scene.Get<int>(suspects[i], "answerY")), game.answerAimingObjectArray[i].transform.localPosition);
		}

		/// <summary>Where the cell of the correct-answer panel's grid at these coordinates sits (hidden with the game's panel once the result page shows).</summary>
		static Vector3 AnswerCell(GameObject grid, int x, int y)
		{
			return grid.GetComponentsInChildren<CoordinateGetSetScript>(true).Single(cell => cell.currentX == x && cell.currentY == y).transform.localPosition;
		}
	
	
		/// <summary>Turns the wheel its three turns to "equal" (clockwise) or to "not equal": the right way for the question or
		/// the other.</summary>
		static void TurnWheel(GameManager_P327_AL game, bool right)
		{
			GameManager_P327_AL.ResponseQuestion_P327 question = (GameManager_P327_AL.ResponseQuestion_P327)GamesAL1.Question(game);
			P327_Knob wheel = Scene.Get<P327_Knob>(Scene.Get<P327_Ui>(game, "gameUI"), "wheel");
			EngineLoop.RunUntil(() => wheel.interactable, 5f);
			Turn(wheel.gameObject, ((question.answer == "TRUE") == right ? 1f : -1f) * (3 * 360f + 20f));
		}

		/// <summary>
		/// Turns a wheel NGUI's drag turns round its middle (planets 327 and 330) as NGUI sends a user's drag: pressed where it is
		/// drawn, 100 px right of its middle (the UI camera's ray there meets it), the finger drawn round it 10 degrees a frame,
		/// clockwise for a positive turn, each step NGUI's drag with the touch where the finger is, until the degrees are turned
		/// or what the user turns for shows (done), then let go.
		/// </summary>
		static void Turn(GameObject wheel, float degrees, System.Func<bool> done = null)
		{
			Vector3 centre = UICamera.mainCamera.WorldToScreenPoint(wheel.transform.position);
			Vector3 At(float turned) => centre + new Vector3(Mathf.Cos(-turned * Mathf.Deg2Rad), Mathf.Sin(-turned * Mathf.Deg2Rad), 0f) * 100f;
			Input.SetMousePosition(At(0f));
			Input.SetMouseButton(0, true);
			EngineLoop.RunFrames(1);
			Assert.Same(wheel, UICamera.hoveredObject);
			UICamera.currentCamera = UICamera.mainCamera;
			UICamera.currentTouch = new UICamera.MouseOrTouch { pos = Input.mousePosition, pressed = wheel };
			UICamera.Notify(wheel, "OnPress", true);
			for (float turned = 10f; turned <= Mathf.Abs(degrees) && done?.Invoke() != true; turned += 10f)
			{
				Vector2 from = Input.mousePosition;
				Input.SetMousePosition(At(turned * Mathf.Sign(degrees)));
				UICamera.currentTouch.pos = Input.mousePosition;
				UICamera.currentTouch.delta = UICamera.currentTouch.pos - from;
				UICamera.Notify(wheel, "OnDrag", UICamera.currentTouch.delta);
				EngineLoop.RunFrames(1);
			}
			UICamera.Notify(wheel, "OnPress", false);
			Input.SetMouseButton(0, false);
			UICamera.currentTouch = null;
		}

		[Fact]
		public void P327_LaunchesTheRocketWhenBothSidesAreEqual()
		{
			GameManager_P327_AL game = AdaptiveLearningPlay.Start<GameManager_P327_AL>();
			Assert.Equal("3 + 4", Scene.Get<UILabel>(Scene.Get<P327_Ui>(game, "gameUI"), "leftEquation").text);
			AdaptiveLearningPlay.AnswerRight(game, () => TurnWheel(game, true));
			AdaptiveLearningPlay.PlayToGameOver(game, () => TurnWheel(game, false), "Understand the meaning of the equal sign");
			// After the last wrong answer the correct-answer window names in words whether its two sides are equal.
			Assert.Equal(new[] { "2 + 8 = 5 + 5", "Equal" }, new[] { Scene.Get<UILabel>(game, "questionLabel").text, Scene.Get<UILabel>(game, "answerLabel").text });
		}
	
		/// <summary>The template judges no answer right (its check is left for a game to fill in): each submit costs a life.</summary>
		[Fact]
		public void Template_CountsEverySubmitWrongUntilTheGameIsOver()
		{
			GameManager_Template_AL.GameManager_Template_AL game = AdaptiveLearningPlay.Start<GameManager_Template_AL.GameManager_Template_AL>();
			AdaptiveLearningPlay.PlayToGameOver(game, game.SubmitAnswer, "Template game");
		}

		/// <summary>In normal mode each of its five submits is recorded once among the answers the game ends with.</summary>
		[Fact]
		public void Template_RecordsEachSubmitOnceInNormalMode()
		{
			Scene.Fresh();
			GameManager_Template_AL.GameManager_Template_AL game = GamesN1.Start<GameManager_Template_AL.GameManager_Template_AL>();
			GamesN1.Finish(game, game.SubmitAnswer);
			Assert.Equal(5, DataManager.GetLastUserResultData().GetUserAnswerDataList().Count);
		}
	
		[Fact]
		public void P239_PutsTheEquivalentRatioOnTheBelt()
		{
			P34_GameManager_239_AL game = AdaptiveLearningPlay.Start<P34_GameManager_239_AL>();
			Assert.Equal("1000:1", game.optionObjectArray[0].GetComponent<P34_OptionScript_239_AL>().optionValue);
			// The option, pressed on its sprite once the options are up, dragged into the slot: the slot meets its sprite.
			void Drop(int option)
			{
				EngineLoop.Run(1f);
				GameScene.DragThrough(game.optionObjectArray[option].GetComponent<P34_OptionScript_239_AL>().optionSpriteObject,
					game.answerSlotObject, 1f, GameScene.OffCentre, game.answerSlotObject);
			}
			AdaptiveLearningPlay.AnswerRight(game, () => Drop(0));
			AdaptiveLearningPlay.PlayToGameOver(game, () => Drop(1), "Convert units with ratios");
		}

		/// <summary>Once the coin buttons have grown in, taps money buttons where they are drawn one after another, each adding its
		/// coin or bill, then submit.</summary>
		static void Pay(P20_GameManager_125_AL game, params string[] handlers)
		{
			Assert.True(EngineLoop.RunUntil(() => game.coin1ButtonObject.transform.localScale == Vector3.one, 5f));
			foreach (string handler in handlers)
			{
				M1Games.TapButton(game.gameObject, handler);
				EngineLoop.Run(1f);
			}
			TapSubmit(game);
		}

		[Fact]
		public void P125_PaysTheAskedAmount()
		{
			P20_GameManager_125_AL game = AdaptiveLearningPlay.Start<P20_GameManager_125_AL>();
			AdaptiveLearningPlay.AnswerRight(game, () => Pay(game, nameof(game.OnClickCoin50Button), nameof(game.OnClickCoin10Button), nameof(game.OnClickCoin10Button), nameof(game.OnClickCoin10Button), nameof(game.OnClickCoin10Button)));
			AdaptiveLearningPlay.PlayToGameOver(game, () => Pay(game, nameof(game.OnClickCoin1Button)), "Count money");
		}
	
		/// <summary>Holds the satellite's button where it is drawn until the dish is a little past the angle from A, lets go so it
		/// snaps to its ten, then taps submit where it is drawn.</summary>
		static void TurnSatellite(P23_GameManager_185_AL game, int degrees)
		{
			GamesN3Tests.TurnDish(game.rotateSaterlliteButtonObject, () => Scene.Get<float>(game, "angleFromA"), () => game.isSnapping, degrees);
			GameScene.Tap(game.submitButtonObject);
		}

		[Fact]
		public void P185_TurnsTheSatelliteToTheAngle()
		{
			P23_GameManager_185_AL game = AdaptiveLearningPlay.Start<P23_GameManager_185_AL>();
			Assert.Equal("60° from B", game.questionLabelClass.text);
			AdaptiveLearningPlay.AnswerRight(game, () => TurnSatellite(game, 120));
			AdaptiveLearningPlay.PlayToGameOver(game, () => TurnSatellite(game, 50), "Measure angles");
		}

		/// <summary>The satellite let go a little short of the angle snaps up to it, the nearest ten, and is judged right.</summary>
		[Fact]
		public void P185_SnapsTheSatelliteToTheNearestTen()
		{
			P23_GameManager_185_AL game = AdaptiveLearningPlay.Start<P23_GameManager_185_AL>();
			AdaptiveLearningPlay.AnswerRight(game, () => TurnSatellite(game, 114));
		}
	
		/// <summary>
		/// Goes through the suspects with the right arrow (for a wrong answer, round the other way with the left arrow), tapped
		/// where drawn, and swipes each one's aim onto its point of the pattern (the first a step beside it for a wrong answer),
		/// then submit.
		/// </summary>
		static void AimAtPattern(P57_GameManager_274_AL game, bool right)
		{
			int[][] answers = { game.answer1IntArray, game.answer2IntArray, game.answer3IntArray, game.answer4IntArray };
			GameObject arrow = game.screenDetailParent.transform.Find(right ? "RightSuspectButton" : "LeftSuspectButton").gameObject;
			for (int k = 0; k < game.totalAnswerAmount; k++)
			{
				for (int tap = 0; tap < 4 && game.currentAimingIndex != k; tap++)
				{
					GameScene.AssertPressable(arrow);
					GameScene.Tap(arrow);
					EngineLoop.Run(0.5f);
				}
				Assert.Equal(k, game.currentAimingIndex);
				CoordinateGetSetScript aim = game.aimingObjectArray[k].GetComponent<CoordinateGetSetScript>();
				GamesN3.SwipeAim(aim, answers[k][0] + (right || k > 0 ? 0 : aim.currentX > 1 ? -1 : 1), answers[k][1]);
				EngineLoop.Run(0.5f);
			}
			TapSubmit(game);
		}

		[Fact]
		public void P274_AimsAtTheSuspectsOfThePattern()
		{
			P57_GameManager_274_AL game = AdaptiveLearningPlay.Start<P57_GameManager_274_AL>();
			AdaptiveLearningPlay.AnswerRight(game, () => AimAtPattern(game, true));
			AdaptiveLearningPlay.PlayToGameOver(game, () => AimAtPattern(game, false), "Numerical patterns on a grid");
			int[][] answers = { game.answer1IntArray, game.answer2IntArray, game.answer3IntArray, game.answer4IntArray };
			for (int i = 0; i < game.totalAnswerAmount; i++)
				Assert.Equal(AnswerCell(game.answerGridParent, answers[i][0], answers[i][1]), game.answerAimingObjectArray[i].transform.localPosition);
		}
	
		/// <summary>Drags the two options made for the empty slots onto them, the lower then the upper, in order (the first let
		/// go between the two first) or swapped, then submit.</summary>
		static void Convert(P44_GameManager_237_AL game, bool right)
		{
			EngineLoop.Run(2f);
			Drop(game, game.optionObjectArray[right ? 0 : 1], game.slot1Object, right, right ? game.slot2Object : null);
			Drop(game, game.optionObjectArray[right ? 1 : 0], game.slot2Object, right);
			TapSubmit(game);
		}

		[Fact]
		public void P237_FillsTheConversionTable()
		{
			P44_GameManager_237_AL game = AdaptiveLearningPlay.Start<P44_GameManager_237_AL>();
			AdaptiveLearningPlay.AnswerRight(game, () => Convert(game, true));
			AdaptiveLearningPlay.PlayToGameOver(game, () => Convert(game, false), "Convert measurement units");
		}
	
		[Fact]
		public void P250_CutsTheGemAlongItsLineOfSymmetry()
		{
			P04_GameManager_250_AL game = AdaptiveLearningPlay.Start<P04_GameManager_250_AL>();
			Assert.Equal("BF", Scene.Get<P04_GameManager_250_AL.ResponseQuestion_P250>(game, "currentQuestionClass").answer_option_1);
			AdaptiveLearningPlay.AnswerRight(game, () => DrawLine(game, "BF"));
			// A second right answer (the triangle turned a quarter, cut along DH) climbs to level 2, whose gems are its own:
			// the diamond first.
			float shownAt = AdaptiveLearningPlay.QuestionShownAt();
			DrawLine(game, "DH");
			AdaptiveLearningPlay.RunUntilNextQuestion(shownAt);
			Assert.Equal(2, AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel());
			Assert.True(game.diamondParent.activeSelf);
			AdaptiveLearningPlay.PlayToGameOver(game, () => DrawLine(game, "AB"), "Lines of symmetry");
		}

		/// <summary>Counts the numerator to the answer's (and the given number past it) with taps on its right arrow (with an
		/// answer off it, down with its left arrow, round past the lowest), then drags the dot to its key point, then submit.</summary>
		static void DialDecimal(P33_GameManager_316_AL game, int off)
		{
			Assert.True(EngineLoop.RunUntil(() => game.numeratorRightButton.transform.localScale == Vector3.one, 5f));
			GameObject arrow = off == 0 ? game.numeratorRightButton : game.numeratorLeftButton;
			for (int taps = 0; game.userNumeratorLabelClass.text != (game.answerNumerator + off).ToString(); taps++)
			{
				Assert.True(taps <= game.maxAnswerNumerator - game.minAnswerNumerator);
				GameScene.AssertPressable(arrow);
				GameScene.Tap(arrow);
			}
			P33_DraggedDialScript_316 dial = game.draggedDotSpriteObject.GetComponent<P33_DraggedDialScript_316>();
			GameObject point = dial.keyPointObjectArray[game.answerDraggedKeyPoint];
			GameScene.DragInto(dial.gameObject, point, dial.gameObject, point);
			EngineLoop.Run(0.5f);
			TapSubmit(game);
		}

		[Fact]
		public void P316_CountsTheHundredthsAndDialsTheDot()
		{
			P33_GameManager_316_AL game = AdaptiveLearningPlay.Start<P33_GameManager_316_AL>();
			AdaptiveLearningPlay.AnswerRight(game, () => DialDecimal(game, 0));
			AdaptiveLearningPlay.PlayToGameOver(game, () => DialDecimal(game, 1), "Multiply decimals");
		}

		[Fact]
		public void P128_DialsTheMissingNumberOfTheFractions()
		{
			P13_GameManager_128_AL game = AdaptiveLearningPlay.Start<P13_GameManager_128_AL>();
			AdaptiveLearningPlay.AnswerRight(game, () => GamesN3Tests.Dial(game.submitButtonObject, 3, game.scrollerValue10Object, game.scrollerValue1Object));
			AdaptiveLearningPlay.PlayToGameOver(game, () => GamesN3Tests.Dial(game.submitButtonObject, 4, game.scrollerValue10Object, game.scrollerValue1Object), "Equivalent fractions");
		}

		/// <summary>Holds the screen and moves the finger across the places of the pieces of the question's path in order, leaving
		/// off the given number of the last ones; a whole path is sent as the finger lifts, a part of one by a tap where the submit
		/// button is drawn while the screen is held.</summary>
		static void Link(GameManager_ZapZapMath game, GameObject[] pieces, int leftOff)
		{
			int[] path = Scene.Get<int[]>(game, "generatedArrangementArray");
			GameScene.HoldAcross(game, "undraggableObject", path.Take(Scene.Get<int>(game, "totalPiecesAvailable") - leftOff).Select(id => pieces[id - 1].transform.position), pieces);
			if (leftOff > 0)
				GameScene.Tap(game.transform.Find("SubmitButton").gameObject);
			Input.SetMouseButton(0, false);
		}

		[Fact]
		public void P119_LinksTheEquationAcrossTheHexagons()
		{
			P08_GameManager_119_AL game = AdaptiveLearningPlay.Start<P08_GameManager_119_AL>();
			AdaptiveLearningPlay.AnswerRight(game, () => Link(game, game.hexagonPiecesArray, 0));
			AdaptiveLearningPlay.PlayToGameOver(game, () => Link(game, game.hexagonPiecesArray, 1), "Add and subtract within 20");
		}

		[Fact]
		public void P133_LinksTheEquationOfTheHive()
		{
			P08_GameManager_133_AL game = AdaptiveLearningPlay.Start<P08_GameManager_133_AL>();
			AdaptiveLearningPlay.AnswerRight(game, () => Link(game, game.hexagonPiecesArray, 0));
			AdaptiveLearningPlay.PlayToGameOver(game, () => Link(game, game.hexagonPiecesArray, 1), "Add and subtract within 10000");
		}

		/// <summary>
		/// Presses the topping's button where it is drawn and moves the finger by the screen pixels the share of the way to the
		/// cake piece (the topping under it meets the piece's collider once over it), then lets go. True if it met the piece.
		/// </summary>
		static bool TopPiece(P31_GameManager_207_AL game, P31_GameManager_207_AL.ToppingType type, int piece, float share = 1f)
		{
			GameObject button = System.Array.Find(new[] { game.orangeButtonObject, game.cherryButtonObject, game.kiwiButtonObject, game.peachButtonObject, game.blueBerryButtonObject, game.mangoButtonObject },
				b => b.GetComponent<P31_CakeScript_207_AL>().buttonToppyingType == type);
			bool met = GameScene.PressAndMoveOver(button, game.draggedToppingSpriteObject, game.currentQuestionCakeSliceScriptList[piece].colliderWidget, share);
			EngineLoop.RunFrames(2);
			return met;
		}

		/// <summary>Drags each button's topping onto as many cake pieces as it asks for, one piece each, then submit.</summary>
		static void Top(P31_GameManager_207_AL game)
		{
			P31_GameManager_207_AL.ToppingType[] types = { game.button1ToppingType, game.button2ToppingType, game.button3ToppingType };
			int piece = 0;
			for (int i = 0; i < 3; i++)
				for (int n = Scene.Get<int>(game, "answerTopping" + (i + 1)); n > 0 && types[i] != P31_GameManager_207_AL.ToppingType.NONE; n--)
					Assert.True(TopPiece(game, types[i], piece++));
			SubmitCake(game);
		}

		/// <summary>Taps submit where it is drawn once the game shows it.</summary>
		static void SubmitCake(P31_GameManager_207_AL game)
		{
			Assert.True(EngineLoop.RunUntil(() => game.submitButtonObject.transform.localScale == Vector3.one, 10f));
			GameScene.AssertPressable(game.submitButtonObject);
			GameScene.Tap(game.submitButtonObject);
		}

		[Fact]
		public void P207_TopsTheCakePiecesAsRequested()
		{
			P31_GameManager_207_AL game = AdaptiveLearningPlay.Start<P31_GameManager_207_AL>();
			// A topping let go halfway to the cake meets no piece and tops none.
			AdaptiveLearningPlay.AnswerRight(game, () =>
			{
				Assert.False(TopPiece(game, game.button1ToppingType, 0, 0.5f));
				Assert.False(game.currentQuestionCakeSliceScriptList[0].isOccupied);
				Top(game);
			});
			// Wrong: the cake sent without its toppings.
			AdaptiveLearningPlay.PlayToGameOver(game, () => SubmitCake(game), "Partition shapes into equal shares");
		}

		/// <summary>
		/// Plays the board once the Intro animation has started it: each falling block is flung sideways to the column of
		/// its number's band (or the next column) and flung down, and is then shown on the screen in its column, in the lane
		/// it fell down.
		/// </summary>
		static void StackBlocks(GameManager_P334_AL game, bool right)
		{
			P334_Ui ui = Scene.Get<P334_Ui>(game, "gameUI");
			P334_Controller controller = Scene.Get<P334_Controller>(ui, "controller");
			Vector3 OnScreen(Component part) => UICamera.mainCamera.WorldToScreenPoint(part.transform.position);
			Assert.True(EngineLoop.RunUntil(() => Scene.Get<bool>(ui.gameBoard, "gameRunning"), 10f));
			while (Scene.Get<bool>(ui.gameBoard, "gameRunning"))
			{
				P334_ActiveBlock token = Scene.Get<P334_ActiveBlock>(ui.gameBoard, "token");
				int column = ((token.value - 1) / 3 + (right ? 0 : 1)) % 4;
				for (int step = token.position.x; step < column; step++)
					Fling(controller, new Vector2(300f, 0f));
				for (int step = token.position.x; step > column; step--)
					Fling(controller, new Vector2(-300f, 0f));
				float lane = OnScreen(Scene.Get<P334_GameBlock>(ui.gameBoard, "tokenVisual")).x;
				Fling(controller, new Vector2(0f, -300f));
				EngineLoop.Run(0.5f);
				Vector3 landed = OnScreen(Scene.Get<List<P334_GameBlock>>(ui.gameBoard, "blocks").Last());
				Assert.Equal(lane, landed.x, 1f);
				Assert.InRange(landed.y, 0f, Screen.height);
			}
		}

		/// <summary>A quick swipe by the screen pixels on the pad where it is drawn, as NGUI sends it: the press meets the pad
		/// (the UI camera's ray there), dragged, let go, NGUI's touch telling how far and how long.</summary>
		static void Fling(P334_Controller controller, Vector2 pixels)
		{
			GameScene.PointAt(controller.gameObject, GameScene.OffCentre);
			Assert.Same(controller.gameObject, UICamera.hoveredObject);
			UICamera.currentTouch = new UICamera.MouseOrTouch { pressTime = Time.unscaledTime, totalDelta = pixels };
			UICamera.Notify(UICamera.hoveredObject, "OnPress", true);
			UICamera.Notify(UICamera.hoveredObject, "OnDrag", pixels);
			UICamera.Notify(UICamera.hoveredObject, "OnPress", false);
			UICamera.currentTouch = null;
		}

		/// <summary>
		/// The correct-answer window, once shown, slides its blocks in from off the screen's right; once in, each column's
		/// blocks are drawn on the screen in the lane of its board column.
		/// </summary>
		static void AssertAnswerWindowSlidesIn(GameManager_P334_AL game)
		{
			GameObject window = Scene.Get<CorrectAnswerDisplay>(game, "correctAnswerUI").panel.gameObject;
			Transform[] lanes = Scene.Get<P334_Ui>(game, "gameUI").gameBoard.columns;
			List<p334_CorrectAnswerColumn> shown = Scene.Get<List<p334_CorrectAnswerColumn>>(Scene.Get<P334_CorrectAnswer>(game, "correctAnswerData"), "columnBlocks");
			Vector3 Drawn(Transform part) => UICamera.mainCamera.WorldToScreenPoint(part.position);
			Assert.True(EngineLoop.RunUntil(() => window.activeSelf, 30f));
			Transform first = shown.SelectMany(column => column.blocks).First(block => block.activeSelf).transform;
			float start = Drawn(first).x;
			EngineLoop.Run(0.5f);
			float midway = Drawn(first).x;
			EngineLoop.Run(0.75f);
			Assert.True(start > Screen.width && start > midway && midway > Drawn(first).x, "the window's blocks do not slide in: " + start + ", " + midway);
			for (int i = 0; i < lanes.Length; i++)
				Assert.All(shown[i].blocks.Where(block => block.activeInHierarchy), block =>
				{
					Assert.Equal(Drawn(lanes[i]).x, Drawn(block.transform).x, 1f);
					Assert.InRange(Drawn(block.transform).y, 0f, Screen.height);
				});
		}

		[Fact]
		public void P334_StacksTheBlocksInTheColumnsOfTheirBands()
		{
			GameManager_P334_AL game = AdaptiveLearningPlay.Start<GameManager_P334_AL>();
			AdaptiveLearningPlay.AnswerRight(game, () => StackBlocks(game, true));
			AdaptiveLearningPlay.PlayToGameOver(game, () => StackBlocks(game, false), "Add within 100 by place value", () => AssertAnswerWindowSlidesIn(game));
		}

		/// <summary>The places of two or three of the values that add up to the total (or of the first alone, for a wrong answer).</summary>
		static int[] Adding(IList<int> values, int total, bool right)
		{
			IEnumerable<int[]> picks = from a in Enumerable.Range(0, values.Count) from b in Enumerable.Range(a + 1, values.Count - a - 1)
				from c in Enumerable.Range(b, values.Count - b) select c == b ? new[] { a, b } : new[] { a, b, c };
			return right ? picks.First(pick => pick.Sum(k => values[k]) == total) : new[] { 0 };
		}

		/// <summary>Taps two or three tiles that add up to the number (or the smallest alone), then submit.</summary>
		static void LoadPlate(P02_GameManager_107_AL game, bool right)
		{
			foreach (int k in Adding(Scene.Get<List<int>>(game, "optionValueList"), game.questionAnswer, right))
			{
				GameObject tile = Scene.Get<P02_OptionScript_107_AL[]>(game, "optionScriptArray")[k].mainParent;
				GameScene.AssertPressable(tile);
				GameScene.Tap(tile);
			}
			EngineLoop.Run(0.5f);
			TapSubmit(game);
		}

		[Fact]
		public void P107_LoadsThePlateWithTilesThatMakeTheNumber()
		{
			P02_GameManager_107_AL game = AdaptiveLearningPlay.Start<P02_GameManager_107_AL>();
			Assert.Equal(350, game.questionAnswer);
			AdaptiveLearningPlay.AnswerRight(game, () => LoadPlate(game, true));
			AdaptiveLearningPlay.PlayToGameOver(game, () => LoadPlate(game, false), "Subtract within 1000");
		}

		/// <summary>Taps two or three number cards that add up to the question's number (or the first alone) to board the rocket, then submit.</summary>
		static void BoardCards(P02_GameManager_157_AL game, bool right)
		{
			P02_NumberCardScript_AL[] cards = Scene.Get<P02_NumberCardScript_AL[]>(game, "cardScriptArray").Take(Scene.Get<int>(game, "totalCardAmount")).ToArray();
			foreach (int k in Adding(cards.Select(card => card.cardIntValue).ToList(), Scene.Get<int>(game, "questionAnswer"), right))
			{
				// Tapped where it stands once it has flown to its place (the code flies it there again every half second).
				Assert.True(EngineLoop.RunUntil(() => cards[k].GetComponent<Collider2D>().enabled && cards[k].transform.localPosition == cards[k].targetPosition.transform.localPosition, 5f));
				GameScene.AssertPressable(cards[k].gameObject);
				GameScene.Tap(cards[k].gameObject);
			}
			EngineLoop.Run(0.5f);
			TapSubmit(game);
		}

		[Fact]
		public void P157_BoardsTheCardsThatMakeTheNumber()
		{
			P02_GameManager_157_AL game = AdaptiveLearningPlay.Start<P02_GameManager_157_AL>();
			Assert.Equal(7, Scene.Get<int>(game, "questionAnswer"));
			AdaptiveLearningPlay.AnswerRight(game, () => BoardCards(game, true));
			AdaptiveLearningPlay.PlayToGameOver(game, () => BoardCards(game, false), "Make a number from parts");
		}

		/// <summary>
		/// Drags into the bowl as many sushi of each shape as the order asks for (or one triangle alone), each one a user can
		/// touch, let go 20 px off it, its own live collider meeting the bowl's on the way, then submit.
		/// </summary>
		static void ServeSushi(P01_GameManager_112_AL game, bool right)
		{
			GameObject bowl = game.sushiBowlParentObject.transform.Find("Bowl").gameObject;
			P01_GameManager_112_AL.ResponseQuestion_P112 order = Scene.Get<P01_GameManager_112_AL.ResponseQuestion_P112>(game, "currentQuestionClass");
			GameObject[][] belt = { game.sushiTriangleObjectArray, game.sushiQuadObjectArray, game.sushiPentagonObjectArray, game.sushiHexagonObjectArray };
			string[] amounts = right ? new[] { order.answer_angle3, order.answer_angle4, order.answer_angle5, order.answer_angle6 } : new[] { "1", "0", "0", "0" };
			for (int shape = 0; shape < 4; shape++)
				for (int i = 0; i < int.Parse(amounts[shape]); i++)
					Assert.True(GameScene.DragThrough(GameScene.Reachable(belt[shape].Where(sushi => sushi.activeSelf)), bowl, 1f, GameScene.OffCentre, bowl));
			TapSubmit(game);
		}

		[Fact]
		public void P112_ServesTheSushiOfTheOrderedShapes()
		{
			P01_GameManager_112_AL game = AdaptiveLearningPlay.Start<P01_GameManager_112_AL>();
			Assert.Equal("3 Triangles and 1 Quadrilateral", Scene.Get<P01_GameManager_112_AL.ResponseQuestion_P112>(game, "currentQuestionClass").question);
			AdaptiveLearningPlay.AnswerRight(game, () => ServeSushi(game, true));
			AdaptiveLearningPlay.PlayToGameOver(game, () => ServeSushi(game, false), "Sum of interior angles");
		}

		/// <summary>Runs until the gears can be dragged: the question is ready to answer from then (the game tells the manager so again).</summary>
		static void RunUntilGearsEnabled(GameManager_P7_New_AL game)
		{
			Assert.True(EngineLoop.RunUntil(() => Scene.Get<P7_Gear_AL[]>(game, "gears")[0].GetComponent<UIDragDropItem>().interactable, 10f));
		}

		/// <summary>Drags the gear of the question's comparison (or of another) from where it is drawn onto the answer slot and
		/// lets it go there, as NGUI sends a user's drag.</summary>
		static void DropGear(GameManager_P7_New_AL game, bool right)
		{
			string answer = ((GameManager_ZapZapMath.ResponseQuestion)GamesAL1.Question(game)).answer;
			string[] symbols = { "", ">", "=", "<" };
			P7_Gear_AL gear = System.Array.Find(Scene.Get<P7_Gear_AL[]>(game, "gears"), g => (symbols[(int)g.GetSelectedGearType()] == answer) == right);
			RunUntilGearsEnabled(game);
			GameScene.DragThrough(gear.gameObject, Scene.Get<Transform>(game, "answerSlotTransform").gameObject, 1f, GameScene.OffCentre);
		}

		[Fact]
		public void P7_DropsTheGearOfTheComparison()
		{
			GameManager_P7_New_AL game = AdaptiveLearningPlay.Start<GameManager_P7_New_AL>();
			RunUntilGearsEnabled(game);
			// Each side of the comparison shows its own number (the first questions' have no third part).
			dynamic question = GamesAL1.Question(game);
			Assert.Equal(new[] { question.left_question_1 + question.left_question_2, question.right_question_1 + question.right_question_2 },
				new[] { "leftQuestion", "rightQuestion" }.Select(side => Scene.Get<UILabel>(Scene.Get<P7_Question>(game, side), "questionLabel").text));
			AdaptiveLearningPlay.AnswerRight(game, () => DropGear(game, true));
			AdaptiveLearningPlay.PlayToGameOver(game, () => DropGear(game, false), "Compare numbers and expressions");
		}

		/// <summary>
		/// Plants every shape the buttons offer (or a single one) on the farm: each shape's button is pressed where it is drawn,
		/// the shape held by the finger at the middle of the first free block of cells it fits, the cells it covers meeting its
		/// trigger, and the finger lifted: the shape is planted, drawn over the block. Then taps submit where drawn.
		/// </summary>
		static void Plant(P12_GameManager_165_AL game, bool right)
		{
			List<P12_GridScript> cells = Scene.Get<List<P12_GridScript>>(game, "grid6x6ScriptList");
			HashSet<P12_GridScript> used = new HashSet<P12_GridScript>();
			foreach (P12_OptionButtonScript button in Scene.Get<P12_OptionButtonScript[]>(game, "buttonScriptArray").Take(right ? 4 : 1))
				for (int n = right ? button.currentAmount : 1; n > 0; n--)
				{
					GamesN3.Press(button.mainParent);
					P12_OptionShapeScript planted = game.selectedShapeObject.GetComponent<P12_OptionShapeScript>();
					P12_GridScript corner = cells.First(c => Block(cells, c, button.scaleX, button.scaleY).All(b => b != null && !used.Contains(b)));
					P12_GridScript[] block = Block(cells, corner, button.scaleX, button.scaleY).ToArray();
					used.UnionWith(block);
					Vector3 middle = block.Aggregate(Vector3.zero, (sum, cell) => sum + cell.transform.position) / block.Length;
					GameScene.HoldPieceOver(game, "selectedShapeObject", middle, cells.Select(cell => cell.gameObject));
					UICamera.Notify(button.mainParent, "OnPress", false);
					Assert.True(Vector3.Distance(UICamera.mainCamera.WorldToScreenPoint(middle), UICamera.mainCamera.WorldToScreenPoint(planted.optionParent.transform.position)) < 1f, "the shape is drawn off its cells");
				}
			GameScene.Tap(game.submitButtonObject);
		}

		/// <summary>The cells of a block of the given size from its top-left cell (null where it leaves the farm).</summary>
		static IEnumerable<P12_GridScript> Block(List<P12_GridScript> cells, P12_GridScript corner, int width, int height)
		{
			for (int x = 0; x < width; x++)
				for (int y = 0; y < height; y++)
					yield return cells.FirstOrDefault(c => c.posXID == corner.posXID + x && c.posYID == corner.posYID + y);
		}

		[Fact]
		public void P165_PlantsShapesCoveringTheArea()
		{
			P12_GameManager_165_AL game = AdaptiveLearningPlay.Start<P12_GameManager_165_AL>();
			AdaptiveLearningPlay.AnswerRight(game, () => Plant(game, true));
			AdaptiveLearningPlay.PlayToGameOver(game, () => Plant(game, false), "Area of composite shapes");
		}

		/// <summary>
		/// Drags the pieces onto the cells that make the question's sum, one first let go over the filled answer row, which
		/// does not place it (TetraPuzzle.FitPieces); or leaves the board empty, or with the dealt piece of two cells alone
		/// placed (pair); then submit.
		/// </summary>
		static void AssemblePuzzle(P22_GameManager_195_AL game, bool right, bool pair = false)
		{
			if (pair)
				TetraPuzzle.PlacePair(game.gridArray, game.activePuzzlePiecesList);
			if (right)
				TetraPuzzle.FitPieces(game.gridArray, game.activePuzzlePiecesList, game.questionIntValueArray);
			TapSubmit(game);
		}

		[Fact]
		public void P195_AssemblesThePuzzleOfTheSum()
		{
			P22_GameManager_195_AL game = AdaptiveLearningPlay.Start<P22_GameManager_195_AL>();
			AdaptiveLearningPlay.AnswerRight(game, () => AssemblePuzzle(game, true));
			// The first wrong answer: a piece of two cells placed where it fits, the board left unfinished.
			int wrong = 0;
			AdaptiveLearningPlay.PlayToGameOver(game, () => AssemblePuzzle(game, false, wrong++ == 0), "Add within 10000");
		}

		/// <summary>
		/// Selects the row's expected step (or the first three blocks, when that is not the step) as NGUI sends a user's touch:
		/// its first block pressed where it is drawn, the finger dragged to the right until the highlighter's box covers the
		/// step's last block (the blocks it comes to overlap meet its trigger), then let go. Where the level offers choices,
		/// the step's result (or another value) is then tapped where it is drawn.
		/// </summary>
		static void Select(P337_Ui ui, bool rightStep, bool rightChoice = true)
		{
			object[] move = { 0, null };
			int start = (int)typeof(P337_Ui).GetMethod("GetStartIndexOfCorrectMove", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ui, move);
			if (!rightStep)
				(start, move[0]) = (start == 0 ? 2 : 0, 3);
			List<P337_IceBlock> row = ui.iceRows[ui.currentRow].GetBlocksWithData(), step = row.Skip(start).Take((int)move[0]).ToList();
			P337_HighlightCollider highlight = ui.GetComponentInChildren<P337_HighlightCollider>(true);
			GameScene.Contacts3D contacts = new GameScene.Contacts3D(highlight.GetComponents<Collider>(), row.Select(b => b.GetComponent<Collider>()));
			GameObject pressed = step[0].gameObject;
			GameScene.PointAt(pressed);
			Assert.Same(pressed, UICamera.hoveredObject);
			UICamera.currentCamera = UICamera.mainCamera;
			UICamera.currentTouch = new UICamera.MouseOrTouch { pos = Input.mousePosition, pressed = pressed };
			UICamera.Notify(pressed, "OnPress", true);
			contacts.Step();
			for (int pixels = 0; !contacts.Touches(step.Last().GetComponent<Collider>()) && pixels < 600; pixels += 4)
			{
				UICamera.Notify(pressed, "OnDrag", new Vector2(4f, 0f));
				contacts.Step();
			}
			UICamera.Notify(pressed, "OnPress", false);
			UICamera.currentTouch = null;
			if (rightStep && !Scene.Get<bool>(ui, "disableSolutionChoice"))
			{
				string result = ((string)move[1]).Split("= ")[1];
				P337_SolutionButton choice = Scene.Get<P337_SolutionButton[]>(Scene.Get<P337_Highlighter>(ui, "highlighter"), "solutionButtons")
					.First(button => (button.character == result) == rightChoice);
				GameScene.AssertPressable(choice.gameObject);
				GameScene.Tap(choice.gameObject);
			}
		}

		/// <summary>
		/// Plays the question's rows as the stage's animation opens them (its intro the first, each shot the next): every
		/// step right until one block is left, or twice a mistake (the step's result not picked, then a wrong step); the end
		/// of the win or the game over answers.
		/// </summary>
		static void BreakTheIce(GameManager_P337_AL game, bool right)
		{
			P337_Ui ui = Scene.Get<P337_Ui>(game, "gameUI");
			System.Func<bool> solved = () => Scene.Get<List<string>>(ui, "currentRowBlocks").Count == 1;
			int row = 0;
			for (int step = 0; step < (right ? 5 : 2); step++)
			{
				Assert.True(EngineLoop.RunUntil(() => ui.currentRow == row && (P337_Ui.iceBlockInteractable || solved()), 10f));
				if (solved())
					return;
				Select(ui, right || step == 0, right);
				if (right)
					row++;
			}
		}

		[Fact]
		public void P337_BreaksTheIceInTheOrderOfOperations()
		{
			GameManager_P337_AL game = AdaptiveLearningPlay.Start<GameManager_P337_AL>();
			// Each block of the five rows takes a press where it is drawn.
			foreach (P337_IceBlock block in Scene.Get<P337_Ui>(game, "gameUI").iceRows.SelectMany(row => row.iceBlockList))
				GameScene.AssertPressable(block.gameObject);
			AdaptiveLearningPlay.AnswerRight(game, () => BreakTheIce(game, true));
			// Three more right answers climb through level 2 (a product in brackets, a number by a bracketed one) to
			// level 3; each wrong answer then shows the right step, going down a level every second one.
			for (int right = 2; right <= 4; right++)
			{
				float shownAt = AdaptiveLearningPlay.QuestionShownAt();
				BreakTheIce(game, true);
				AdaptiveLearningPlay.RunUntilNextQuestion(shownAt);
			}
			Assert.Equal(3, AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel());
			AdaptiveLearningPlay.PlayToGameOver(game, () => BreakTheIce(game, false), "Order of operations");
			string answer = Scene.Get<UILabel>(game, "answerEquationLabel").text;
			Assert.Matches(@"^\d+ x \d+ = \d+$", answer);
			// The window's labels, highlighter and answer hide with it once it has closed: none is left on the play screen.
			Assert.DoesNotContain(Scene.Get<UILabel[]>(game, "iceBlockLabels").Select(label => label.transform).Append(Scene.Get<Transform>(game, "highlighter"))
				.Append(Scene.Get<UILabel>(game, "answerEquationLabel").transform), part => part.gameObject.activeInHierarchy);
			// The correct-answer window's highlighter covers the labels of the step the answer names, from its first to its last.
			float OnScreen(Vector3 place) => UICamera.mainCamera.WorldToScreenPoint(place).x;
			Vector3[] span = Scene.Get<Transform>(game, "highlighter").GetComponent<UIWidget>().worldCorners;
			IEnumerable<string> covered = Scene.Get<UILabel[]>(game, "iceBlockLabels")
				.Where(label => OnScreen(label.transform.position) > OnScreen(span[0]) - 1f && OnScreen(label.transform.position) < OnScreen(span[2]) + 1f).Select(label => label.text);
			Assert.Equal(answer.Split(" = ")[0], string.Join(" ", covered));
		}

		/// <summary>
		/// P343 in normal mode on served questions: its tutorial's three chances lost (the largest card then the smallest, three
		/// times), the cards are tapped again where drawn, from the smallest up, and the tutorial moves on to its next step.
		/// </summary>
		[Fact]
		public void P343_TutorialTakesTheCardsAgainAfterItsThreeChancesAreLost()
		{
			Scene.Fresh();
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(343, 1, string.Join(",", Enumerable.Repeat("{\"id\":\"1\",\"question\":\"1,2,3,4\",\"difficulty\":\"1\"}", 5)))))
			{
				GameSetting.ChangeDomainName(server.Url);
				P22_GameManager_343_AL game = GameScene.Open<P22_GameManager_343_AL>(questionsServed: true);
				GameScene.PlayTutorial();
				Assert.True(EngineLoop.RunUntil(() => game.tutorialStepObjectList[0].activeSelf, 5f));
				EngineLoop.Run(1f);
				OrderCards(game, false);
				EngineLoop.Run(4f);
				OrderCards(game, true);
				Assert.True(EngineLoop.RunUntil(() => game.tutorialStepObjectList[1].activeSelf, 5f));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		/// <summary>On a phone whose language writes a decimal comma, the answer counted and dialled right is judged right.</summary>
		[Fact]
		public void P316_RightDecimalIsJudgedRightWhereDecimalsAreWrittenWithAComma()
		{
			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				P33_GameManager_316_AL game = AdaptiveLearningPlay.Start<P33_GameManager_316_AL>();
				AdaptiveLearningPlay.AnswerRight(game, () => DialDecimal(game, 0));
			}
			finally
			{
				System.Globalization.CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void P309_TutorialAtDifficultyThreeShowsItsRatioQuestion()
		{
			// The normal game of a player on difficulty 3, its tutorial played: its question is the ratio one of that
			// difficulty, 3 tens less 4 fives.
			string question = "{\"id\":\"1\",\"difficulty\":\"3\",\"question\":\"What is the total number of\",\"used_object_1\":\"2, 3\",\"used_object_2\":\"4, 1\",\"question_type\":\"Add\"}";
			string reply = "{\"status\":\"success\",\"data\":{\"planet\":{\"id\":\"309\",\"name\":\"Planet\"},\"status\":{\"difficulty\":\"3\"},\"planet_top_score\":[],\"questions\":[" + question + "]}}";
			using (LocalServer server = new LocalServer(request => reply))
			{
				Scene.Fresh();
				GameSetting.ChangeDomainName(server.Url);
				P62_GameManager_309_AL game = GameScene.Open<P62_GameManager_309_AL>(questionsServed: true);
				Assert.True(EngineLoop.RunUntil(() => GameScene.Status(game) == GameManager_ZapZapMath.GameStatus.READY, 10f), "the questions were not loaded");
				GameScene.PlayTutorial();
				EngineLoop.Run(3f);
				Assert.Equal(10, Scene.Get<int>(game, "totalAnswer"));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
