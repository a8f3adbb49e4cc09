using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the scenes of group N3's games hold beyond the generic wiring: the components their prefabs and objects
	/// carry, and the values the scene sets.
	/// </summary>
	public static partial class SceneBuilder
	{
		static readonly bool ScenesN3 =
			AddScene(typeof(P08_GameManager_119), component =>
			{
				// The pointer, the round's time, a tick and a note for each of the seven pieces, which lie on the board as the code
				// links them and report to their game; the submit button (no field of the code names it) drawn at the lower right
				// and tapped to OnClickSubmitButton.
				Pointer(component);
				SubmitLowerRight(component, Child("SubmitButton", component.transform).gameObject);
				((P08_GameManager_119)component).timerPerLvl = 180f;
				((P08_GameManager_119)component).hexagonPiecesMusicalAudio = new AudioClip[7];
				((P08_GameManager_119)component).hexagonPiecesTickAudio = new AudioClip[7];
				Honeycomb(((P08_GameManager_119)component).hexagonPiecesArray);
				foreach (GameObject piece in ((P08_GameManager_119)component).hexagonPiecesArray)
				{
					piece.GetComponent<P08_HexagonPieces>().is_119 = true;
					piece.GetComponent<P08_HexagonPieces>().gameManager119 = (P08_GameManager_119)component;
				}
			})
			&& AddScene(typeof(P08_GameManager_133), component =>
			{
				Pointer(component);
				SubmitLowerRight(component, Child("SubmitButton", component.transform).gameObject);
				((P08_GameManager_133)component).timerPerLvl = 180f;
				((P08_GameManager_133)component).hexagonPiecesMusicalAudio = new AudioClip[7];
				((P08_GameManager_133)component).hexagonPiecesTickAudio = new AudioClip[7];
				Honeycomb(((P08_GameManager_133)component).hexagonPiecesArray);
				foreach (GameObject piece in ((P08_GameManager_133)component).hexagonPiecesArray)
				{
					piece.GetComponent<P08_HexagonPieces>().is_133 = true;
					piece.GetComponent<P08_HexagonPieces>().gameManager133 = (P08_GameManager_133)component;
				}
			})
			&& AddScene(typeof(P13_GameManager_128), component =>
				NumberScrollers((P13_GameManager_128)component, ((P13_GameManager_128)component).submitButtonObject, ((P13_GameManager_128)component).scrollerValue10Object, ((P13_GameManager_128)component).scrollerValue1Object))
			&& AddScene(typeof(P14_GameManager_142), component =>
			{
				// The batteries stand on their places, the options report to their game.
				BatteryPlaces(component);
				foreach (GameObject battery in new[] { ((P14_GameManager_142)component).option1BatteryObject, ((P14_GameManager_142)component).option2BatteryObject, ((P14_GameManager_142)component).option3BatteryObject, ((P14_GameManager_142)component).option4BatteryObject })
				{
					battery.GetComponent<P14_BatteryScript>().is142 = true;
					battery.GetComponent<P14_BatteryScript>().gameManager142 = (P14_GameManager_142)component;
				}
			})
			&& AddScene(typeof(P31_GameManager_207_ver2), component =>
			{
				// Each fruit's button carries its topping; pressed, its event trigger calls OnPressingIngredientButton with it,
				// let go, OnReleaseIngredientButton. The places a round's one, two or three buttons go to stand in a row below the
				// box a topping is let go in, 200 units apart; they come in from its left. Each cake's pieces stand under it (the
				// cake under its shape) round the box's middle, 300 units out, their colliders ("Ten") apart; the dragged topping
				// starts over no piece. The submit button is drawn at the lower right and tapped to OnClickSubmitButton.
				P31_GameManager_207_ver2 game = (P31_GameManager_207_ver2)component;
				GameObject[] buttons = { game.orangeButtonObject, game.cherryButtonObject, game.kiwiButtonObject, game.peachButtonObject, game.blueBerryButtonObject, game.mangoButtonObject };
				for (int i = 0; i < buttons.Length; i++)
					buttons[i].AddComponent<PartitionCakeScript>().buttonToppyingType = (P31_GameManager_207_ver2.ToppingType)(i + 1);
				ToppingButtons(game, buttons, game.submitButtonObject);
				game.initialButtonPosition.transform.localPosition = new Vector3(-900f, -480f, 0f);
				foreach (GameObject[] row in new[] { new[] { game.oneButtonPosition }, game.twoButtonPositionArray, game.threeButtonPositionArray })
					for (int i = 0; i < row.Length; i++)
						row[i].transform.localPosition = new Vector3(200f * i - 100f * (row.Length - 1), -480f, 0f);
				foreach (FieldInfo field in typeof(P31_GameManager_207_ver2).GetFields())
				{
					if (!field.Name.EndsWith("PiecesArray") || !(field.GetValue(game) is GameObject[] pieces) || pieces.Length == 0)
						continue;
					string name = field.Name.Substring(0, field.Name.Length - "PiecesArray".Length);
					Transform cake = ((GameObject)typeof(P31_GameManager_207_ver2).GetField(name + "Parent").GetValue(game)).transform;
					cake.SetParent((name.StartsWith("rect") ? game.rectangleCakeParent : game.circleCakeParent).transform, false);
					for (int i = 0; i < pieces.Length; i++)
					{
						float angle = Mathf.PI * (0.5f - 2f * (i + 0.5f) / pieces.Length);
						pieces[i].transform.SetParent(cake, false);
						pieces[i].transform.localPosition = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * 300f;
						Carries(pieces[i].GetComponent<PartitionCakeScript>().colliderWidget, "Ten");
					}
				}
				PartitionCakeScript topping = game.draggedToppingSpriteObject.GetComponent<PartitionCakeScript>();
				UnityEngine.Object.DestroyImmediate(topping.collidedCakePieces);
				topping.collidedCakePieces = null;
			})
			&& AddScene(typeof(P20_GameManager_125), component =>
			{
				// The money pieces are sprites. The money's buttons (which the code shows and hides by their scale) stand in a row
				// at the screen's lower left, 180 units apart, each drawn 160 units square and tapped to its OnClickBill.../
				// OnClickCoin... handler.
				P20_GameManager_125 game = (P20_GameManager_125)component;
				foreach (GameObject piece in new[] { game.bill1Prefab, game.bill5Prefab, game.coin1Prefab, game.coin5Prefab, game.coin10Prefab, game.coin50Prefab })
					piece.AddComponent<UI2DSprite>();
				string[] money = { "Bill1", "Bill5", "Coin1", "Coin5", "Coin10", "Coin50" };
				for (int i = 0; i < money.Length; i++)
				{
					GameObject button = Get<GameObject>(game, char.ToLower(money[i][0]) + money[i].Substring(1) + "ButtonObject");
					TappedAt(button, new Vector3(180f * i - 850f, -380f, 0f), game, "OnClick" + money[i] + "Button");
					button.GetComponent<UIWidget>().SetDimensions(160, 160);
				}
				SubmitLowerRight(game);
			})
			&& AddScene(typeof(P48_GameManager_243), Beaker)
			// Each ratio-belt option's sprite is the piece the slot's trigger meets (the answer slot's own sprite, whose script
			// reports to no game, is no such piece); its release goes to the scene's game.
			&& AddScene(typeof(P34_OptionScript), component =>
			{
				P34_OptionScript option = (P34_OptionScript)component;
				option.isOld = option.scriptManager != null;
				option.isNew = option.gameManager239 != null;
				if (option.isOld || option.isNew)
					Carries(option.optionSpriteObject, "One");
			})
			&& AddScene(typeof(P34_GameManager_239_New), game =>
			{
				P34_GameManager_239_New belt = (P34_GameManager_239_New)game;
				AnswerSlot(belt.answerSlotObject, typeof(P34_OptionScript));
				StartRow(belt, "optionPositionObjectArray", "optionSpriteObject", belt.answerSlotObject);
			})
			// The dial's five key points meet its trigger by their tag (planet 316, normal and AL). The dial is dragged by its
			// mainParent, which holds it, along the key points beside it, 200 units apart by rising x (its Update clamps the
			// drag between the first and the last; ResetDial sets it on the first). It starts over no key point.
			&& AddScene(typeof(P33_DraggedDialScript_316), component =>
			{
				P33_DraggedDialScript_316 dial = (P33_DraggedDialScript_316)component;
				UnityEngine.Object.DestroyImmediate(dial.collidedObject);
				dial.collidedObject = null;
				Transform track = dial.transform.parent;
				dial.mainParent.transform.SetParent(track, false);
				dial.transform.SetParent(dial.mainParent.transform, false);
				for (int i = 0; i < dial.keyPointObjectArray.Length; i++)
				{
					Carries(dial.keyPointObjectArray[i], "One").transform.SetParent(track, false);
					dial.keyPointObjectArray[i].transform.localPosition = new Vector3(-400f + 200f * i, 0f, 0f);
				}
			})
			// Planet 316's numerator arrows, which count the numerator label they are given up and down, are drawn side by side in
			// the screen's lower left (down left of up) and tapped to OnClickNumeratorRightButton and OnClickNumeratorLeftButton;
			// submit in its lower right.
			&& AddScene(typeof(P33_GameManager_316), component =>
			{
				P33_GameManager_316 game = (P33_GameManager_316)component;
				foreach ((GameObject arrow, float x, string handler) in new[] { (game.numeratorRightButton, -650f, nameof(P33_GameManager_316.OnClickNumeratorRightButton)),
					(game.numeratorLeftButton, -840f, nameof(P33_GameManager_316.OnClickNumeratorLeftButton)) })
				{
					arrow.transform.localPosition = new Vector3(x, -380f, 0f);
					N1Need<UI2DSprite>(arrow).SetDimensions(160, 120);
					Tapped(arrow, game, handler);
					arrow.GetComponent<UIButton>().onClick[0].parameters[0].value = game.userNumeratorLabelClass.gameObject;
				}
				SubmitLowerRight(game);
			})
			&& AddScene(typeof(P04_GameManager_250), LinePoints)
			&& AddScene(typeof(P37_GameManager_269), component => { LinePoints(component); SubmitLowerRight(component); })
			// The bridge's answer slot, where a plank is dropped, meets the plank's trigger by its tag; each plank's place out
			// of the screen (ResetOptionOutScreen) below its own in the row.
			&& AddScene(typeof(P09_GamaManager_249), component =>
			{
				P09_GamaManager_249 game = (P09_GamaManager_249)component;
				StartRow(game, "initialPositionObjectArray", "optionContainer", Carries(game.answerSlotObject, "One"));
				for (int i = 0; i < game.optionObjectArray.Length; i++)
					game.optionObjectArray[i].GetComponent<P09_OptionScript>().initialPosition.transform.localPosition = new Vector3(300f * (i - 1.5f), -800f, 0f);
			})
			// Each toy-factory option's sprite is the piece a slot's trigger meets (ToyPiece); its release goes to the scene's game.
			&& AddScene(typeof(P44_OptionScript), component =>
			{
				P44_OptionScript option = (P44_OptionScript)component;
				ToyPiece(option.optionSpriteObject);
				option.is231 = option.scriptManager231 != null;
				option.is237 = option.scriptManager237 != null;
			})
			&& AddScene(typeof(P44_QuestionSlotScript), SlotCollider)
			// Each of the eight shapes' options carries its shape as the question's codes name it (the code's SetUpOptionDetail
			// maps each code to its option: BX the cube, LBX the cuboid, PR the pyramid, CL the cylinder, S the square, R the
			// rectangle, T the triangle, C the circle); arrows and submit along the lower edge.
			&& AddScene(typeof(P44_GameManager_289), component =>
			{
				foreach ((string shape, P44_OptionScript_289.ShapeType type) in new[] { ("cube", P44_OptionScript_289.ShapeType.BX), ("cuboid", P44_OptionScript_289.ShapeType.LBX),
					("pyramid", P44_OptionScript_289.ShapeType.PR), ("cylinder", P44_OptionScript_289.ShapeType.CL), ("square", P44_OptionScript_289.ShapeType.S),
					("rectangle", P44_OptionScript_289.ShapeType.R), ("triangle", P44_OptionScript_289.ShapeType.T), ("circle", P44_OptionScript_289.ShapeType.C) })
					Get<GameObject>(component, shape + "OptionObject").GetComponent<P44_OptionScript_289>().optionShapeType = type;
				ArrowsAndSubmit(component);
			})
			// The toy factories' submit stands above the options' row.
			&& AddScene(typeof(P44_GameManager_231_New), component => { ToyFactoryPlaces(component); SubmitLowerRight(component, height: -150f); })
			&& AddScene(typeof(P44_GameManager_237_New), component => { ToyFactoryPlaces(component); SubmitLowerRight(component, height: -150f); })
			// A six by six grid of 100-unit squares; the suspects' taps go to the game.
			&& AddScene(typeof(P25_GameManager_302), component => { Grid(6, 6)(component); Suspects(component); SubmitLowerRight(component); })
			&& AddScene(typeof(P57_GameManager_274), component =>
			{
				// A seven by six grid of 100-unit squares. The clue panel's arrows to the next and the previous suspect (parts the
				// code names no field for) stand right and left of the grid, each drawn at a button's size and tapped to
				// OnClickRightSuspectButton or OnClickLeftSuspectButton.
				Grid(7, 6)(component);
				foreach ((string side, float x) in new[] { ("Right", 650f), ("Left", -650f) })
				{
					GameObject arrow = Child(side + "SuspectButton", ((P57_GameManager_274)component).screenDetailParent.transform).gameObject;
					arrow.transform.localPosition = new Vector3(x, 0f, 0f);
					N1Need<UI2DSprite>(arrow).SetDimensions(160, 120);
					Tapped(arrow, (MonoBehaviour)component, "OnClick" + side + "SuspectButton");
				}
				SubmitLowerRight(component);
			})
			&& AddScene(typeof(P32_GameManager_225), Axes)
			&& AddScene(typeof(P23_GameManager_185), component => { DishButton(component, new Vector3(-650f, -380f, 0f)); SubmitLowerRight(component); })
			&& AddScene(typeof(P24_GameManager_212), component => { PressedKnob(component); SubmitLowerRight(component); })
			&& AddScene(typeof(TeleporterZ.Manager.GameManager_TeleporterZ), component =>
			{
				// Three lands of five mathlings, a number line of five points, three answer buttons with their
				// indicators; each mathling and effect plays on the animator of its first child. The buttons stand in a row
				// below the number line, 400 units apart, each drawn at a button's size and tapped on its box (its code
				// wires its own UIButton).
				TeleporterZ.Manager.GameManager_TeleporterZ game = (TeleporterZ.Manager.GameManager_TeleporterZ)component;
				List<Component> built = new List<Component>();
				GameObject Animated(GameObject holder)
				{
					new GameObject("Animator").AddComponent<Animator>().transform.parent = holder.transform;
					return holder;
				}
				game.environments = new Environment_TeleporterZ[3];
				for (int land = 0; land < 3; land++)
				{
					Environment_TeleporterZ environment = game.environments[land] = (Environment_TeleporterZ)Create(typeof(Environment_TeleporterZ), "Environment" + land, game.transform, built);
					environment.mathlings = new Mathling_TeleporterZ[5];
					for (int i = 0; i < 5; i++)
						Animated((environment.mathlings[i] = (Mathling_TeleporterZ)Create(typeof(Mathling_TeleporterZ), "Mathling" + i, environment.transform, built)).teleportObject);
				}
				QuestionUI_TeleporterZ ui = game.questionUI;
				ui.numberLineLabels = new UILabel[5];
				ui.indicatorPosition = new Vector3[5];
				for (int i = 0; i < 5; i++)
				{
					ui.numberLineLabels[i] = new GameObject("Number" + i).AddComponent<UILabel>();
					ui.indicatorPosition[i] = new Vector3(-400f + 200f * i, 0f, 0f);
				}
				ui.indicators = new GameObject[3];
				ui.buttons = new Button_TeleporterZ[3];
				for (int i = 0; i < 3; i++)
				{
					ui.indicators[i] = new GameObject("Indicator" + i);
					new GameObject("Arrow").transform.parent = ui.indicators[i].transform;
					new GameObject("Label").AddComponent<UILabel>().transform.parent = ui.indicators[i].transform;
					(ui.buttons[i] = (Button_TeleporterZ)Create(typeof(Button_TeleporterZ), "Button" + i, ui.transform, built)).gameObject.AddComponent<TweenScale>();
					ui.buttons[i].transform.localPosition = new Vector3(400f * (i - 1), -350f, 0f);
					N1Need<UISprite>(ui.buttons[i].gameObject).SetDimensions(240, 120);
					InPlace(ui.buttons[i], "button", N1Need<UIButton>(ui.buttons[i].gameObject));
				}
				CorrectAnswer_TeleporterZ correct = game.correctAnswerObject;
				correct.type1Mathlings = new Transform[5];
				correct.type2Mathlings = new Transform[5];
				correct.type3Mathlings = new Transform[5];
				correct.type1IdleClips = new AnimationClip[5];
				correct.type2IdleClips = new AnimationClip[5];
				correct.type3IdleClips = new AnimationClip[5];
				for (int i = 0; i < 5; i++)
				{
					correct.type1Mathlings[i] = Animated(new GameObject("Type1Mathling" + i)).transform;
					correct.type2Mathlings[i] = Animated(new GameObject("Type2Mathling" + i)).transform;
					correct.type3Mathlings[i] = Animated(new GameObject("Type3Mathling" + i)).transform;
					correct.type1IdleClips[i] = new AnimationClip();
				}
			})
			&& AddScene(typeof(SnakesAndLadders.Manager.GameManager_SnakesAndLadders), component =>
			{
				// Six lanes of a pawn, a ladder of ten rungs and a six-sided die; ten board lines 100 units apart, from low to
				// high about the drag area at the screen's centre, all on the screen, whose line (an NGUI sprite) reads the pointer
				// through the UI camera, a deviation dial up to 10 and six dice for the correct answer.
				SnakesAndLadders.Manager.GameManager_SnakesAndLadders game = (SnakesAndLadders.Manager.GameManager_SnakesAndLadders)component;
				List<Component> built = new List<Component>();
				for (int i = 0; i < 6; i++)
				{
					Create(typeof(Pawn_SnakesAndLadders), "Pawn" + i, game.pawnGroup, built);
					Ladder_SnakesAndLadders ladder = (Ladder_SnakesAndLadders)Create(typeof(Ladder_SnakesAndLadders), "Ladder" + i, game.ladderGroup, built);
					for (int rung = 0; rung < 10; rung++)
						new GameObject("Rung" + rung).transform.parent = ladder.horizontalGroup;
					Dice_SnakesAndLadders dice = (Dice_SnakesAndLadders)Create(typeof(Dice_SnakesAndLadders), "Dice" + i, game.diceGroup, built);
					dice.maxDiceNumber = 6;
					Dice_SnakesAndLadders answer = (Dice_SnakesAndLadders)Create(typeof(Dice_SnakesAndLadders), "Dice" + i, game.firstStageCorrectAnswer.transform, built);
					game.firstStageCorrectAnswer.dice.Add(answer);
					// Each die, one a lane, stands in its row 200 units from the next, drawn 150 units square and pressed (its
					// OnPress) on a collider of its own that size.
					foreach (Dice_SnakesAndLadders die in new[] { dice, answer })
					{
						die.transform.localPosition = new Vector3(200f * (i - 2.5f), 0f, 0f);
						N1Need<UISprite>(die.gameObject).SetDimensions(150, 150);
						InPlace(die, "boxCollider", die.gameObject.AddComponent<BoxCollider2D>());
						die.boxCollider.size = new Vector2(150f, 150f);
					}
				}
				// The dice slide in by the group's own tween, still until the code plays it, from below the screen to their row
				// above the small device, and back out before the big device comes up. The correct answers' dice and deviation
				// are the game's pieces in the correct-answer window, hidden until it shows them.
				(game.diceGroupStart, game.diceGroupEnd, game.diceGroupDuration) = (new Vector3(0f, -900f, 0f), new Vector3(0f, -100f, 0f), 0.5f);
				TweenPosition slide = game.diceGroup.gameObject.AddComponent<TweenPosition>();
				slide.enabled = false;
				InPlace(game, "diceGroupTween", slide);
				game.firstStageCorrectAnswer.transform.SetParent(game.correctAnsDisplay.animStuff_Parent, false);
				game.secondStageCorrectAnswer.transform.SetParent(game.correctAnsDisplay.animStuff_Parent, false);
				game.dragArea.dragPoints = new Transform[10];
				for (int i = 0; i < 10; i++)
				{
					game.dragArea.dragPoints[i] = new GameObject("Line" + (i + 1)).transform;
					game.dragArea.dragPoints[i].SetParent(game.dragArea.transform, false);
					game.dragArea.dragPoints[i].localPosition = new Vector3(0f, 100f * i - 450f, 0f);
				}
				game.dragArea.boxCollider.size = new Vector2(5000f, 5000f);
				UnityEngine.Object.DestroyImmediate(game.dragArea.cam.gameObject);
				game.dragArea.cam = UICamera.mainCamera;
				game.bigDevice.maximumValue = 10f;
				// The answer devices slide in by their own tween (the one their Initialize adds) from their start off the screen
				// to their end on it, and back when hidden: the small one from the right to the lower right, clear of the dice
				// at the middle; the big one up from below the board, its - and + buttons either side of its value and its submit
				// button under it. Each button is drawn at its own size.
				(game.smallDevice.start, game.smallDevice.end, game.smallDevice.duration) = (new Vector3(1300f, -350f, 0f), new Vector3(700f, -350f, 0f), 0.5f);
				(game.bigDevice.start, game.bigDevice.end, game.bigDevice.duration) = (new Vector3(0f, -900f, 0f), new Vector3(0f, -250f, 0f), 0.5f);
				InPlace(game.smallDevice, "tweenPos", null);
				InPlace(game.bigDevice, "tweenPos", null);
				foreach ((UIButton button, Vector3 place, int width) in new[] { (game.smallDevice.button, Vector3.zero, 300), (game.bigDevice.decreaseButton, new Vector3(-250f, 0f, 0f), 120),
					(game.bigDevice.increaseButton, new Vector3(250f, 0f, 0f), 120), (game.bigDevice.submitButton, new Vector3(0f, -170f, 0f), 300) })
				{
					button.transform.localPosition = place;
					N1Need<UISprite>(button.gameObject).SetDimensions(width, 120);
				}
			})
			&& AddScene(typeof(P48_GameManager_246), component => { Loads(component); SubmitLowerRight(component); })
			&& AddScene(typeof(P51_GameManager_257), component =>
			{
				// Each suspect meets the detector's trigger. The suspects stand in the line-up the arrows move (optionParent), at the
				// three places the code puts them (600 units apart, the middle one at the line-up's middle), and the detector at the
				// screen's middle takes the one the line-up brings there, on a box of its own (the engine's shapeless Collider2D
				// meets nothing).
				P51_GameManager_257 game = (P51_GameManager_257)component;
				foreach (GameObject suspect in game.optionObjectArray)
				{
					suspect.AddComponent<BoxCollider2D>();
					suspect.transform.SetParent(game.optionParent.transform, false);
				}
				for (int i = 0; i < game.initialPositionObjectArray.Length; i++)
					game.initialPositionObjectArray[i].transform.localPosition = new Vector3(600f * (i - 1), 0f, 0f);
				UnityEngine.Object.DestroyImmediate(game.detectorContainerObject.GetComponent<Collider2D>());
				Put(game.detectorContainerObject.GetComponent<P51_DetectorScript>(), "detectorCollider", game.detectorContainerObject.AddComponent<BoxCollider2D>());
				ArrowsAndSubmit(component);
			})
			&& AddScene(typeof(P02_SpaceShuttle_K_505_ScriptManager), component =>
			{
				// Twenty seconds a question; submit drawn at the lower right and tapped.
				N2CardSizes(component);
				((P02_SpaceShuttle_K_505_ScriptManager)component).gameTimer = 20f;
				SubmitLowerRight(component);
			})
			&& AddScene(typeof(P62_GameManager_309), component =>
			{
				P62_GameManager_309 game = (P62_GameManager_309)component;
				NumberScrollers(game, game.submitButtonObject, game.nullNumScrollValue10Object, game.nullNumScrollValue1Object, game.equationNumScrollValue10Object, game.equationNumScrollValue1Object);
			})
			&& AddScene(typeof(P22_GameManager_315), component =>
			{
				// Each layout holds as many slots as its difficulty asks shapes, a slot's collider found by its tag, the slots
				// apart (ShapeSlots); each shape's button carries its shape, pressed and let go where drawn (ShapeFigure).
				P22_GameManager_315 game = (P22_GameManager_315)component;
				List<Component> built = new List<Component>();
				foreach (FieldInfo field in typeof(P22_GameManager_315).GetFields())
					if (field.Name.StartsWith("diff") && field.Name.EndsWith("Parent"))
					{
						P22_QuestionScript_315 layout = ((GameObject)field.GetValue(game)).GetComponent<P22_QuestionScript_315>();
						for (int i = 0; i < field.Name[4] - '0'; i++)
						{
							GameObject slot = Create(typeof(P22_SlotColliderScript_315), "Slot" + i, layout.transform, built).gameObject;
							slot.tag = "One";
							slot.AddComponent<BoxCollider2D>();
							layout.colliderObjectList.Add(slot);
							layout.displayObjectList.Add(Create(typeof(P22_DisplayObjectScript_315), "Display" + i, layout.transform, built).gameObject);
							layout.positionObjectList.Add(Child("Position" + i, layout.transform).gameObject);
						}
						ShapeSlots(layout, layout.positionObjectList);
					}
				ShapeFigure(game);
				game.cubeButtonObject.AddComponent<P22_SlotColliderScript_315>().answerShapeType = P22_GameManager_315.ShapeType.CUBE;
				game.cuboidButtonObject.AddComponent<P22_SlotColliderScript_315>().answerShapeType = P22_GameManager_315.ShapeType.CUBOID;
				game.cylinderButtonObject.AddComponent<P22_SlotColliderScript_315>().answerShapeType = P22_GameManager_315.ShapeType.CYLINDER;
				game.coneButtonObject.AddComponent<P22_SlotColliderScript_315>().answerShapeType = P22_GameManager_315.ShapeType.CONE;
				// The dragged shape starts over no slot.
				game.draggedShapeObject.GetComponent<P22_DraggedTriggerScript_315>().collidedObject = null;
			})
			&& AddScene(typeof(P30_SnakeScript_300), component =>
			{
				// The snake's five body pieces, each with its number's label (which blinks).
				P30_SnakeScript_300 snake = (P30_SnakeScript_300)component;
				for (int i = 0; i < 5; i++)
				{
					snake.snakeBodyObjectList.Add(Child("Body" + i, snake.transform).gameObject);
					snake.snakeBodyObjectList[i].AddComponent<UI2DSprite>();
					snake.snakeBodyLabelObjectList.Add(Child("BodyLabel" + i, snake.transform).gameObject);
					snake.snakeBodyLabelObjectList[i].AddComponent<UILabel>();
					snake.snakeBodyLabelObjectList[i].AddComponent<TweenColor>();
				}
			})
			&& AddScene(typeof(Teleporter.Manager.GameManager_Teleporter), component =>
			{
				// The swipes' input manager (a swipe is 50 pixels or more within half a second); a scale of five floors 600
				// units apart, each with its label, light and character in each of the three buildings, and a mathling (on the
				// animator of its first child) of each type for the correct answer.
				Teleporter.Manager.GameManager_Teleporter game = (Teleporter.Manager.GameManager_Teleporter)component;
				List<Component> built = new List<Component>();
				InputManager swipes = (InputManager)Create(typeof(InputManager));
				(swipes.minimumSwipeDistance, swipes.maximumSwipeTime) = (50f, 0.5f);
				game.teleportCam.floorHeights = new float[] { 0f, 600f, 1200f, 1800f, 2400f };
				QuestionUI_Teleporter ui = game.questionUI;
				ui.scaleLabels = new UILabel[5];
				ui.indicatorPosition = new Vector3[5];
				ui.questionObjectPosition = new Vector3[5];
				for (int i = 0; i < 5; i++)
					ui.scaleLabels[i] = Child("Scale" + i, ui.transform).gameObject.AddComponent<UILabel>();
				// Submit, which the code wires to its handler on each question, is drawn at a button's size at the lower right.
				ui.submitButton.transform.localPosition = new Vector3(650f, -380f, 0f);
				N1Need<UISprite>(ui.submitButton.gameObject).SetDimensions(240, 120);
				game.buildingArr = new BuildingCharacterType_Teleporter[3];
				for (int type = 0; type < 3; type++)
				{
					BuildingCharacterType_Teleporter building = game.buildingArr[type] = (BuildingCharacterType_Teleporter)Create(typeof(BuildingCharacterType_Teleporter), "Building" + type, game.transform, built);
					building.floorLights = new GameObject[5];
					building.floorCharacters = new Animator[5];
					for (int i = 0; i < 5; i++)
					{
						building.floorLights[i] = Child("Light" + i, building.transform).gameObject;
						building.floorCharacters[i] = Child("Character" + i, building.transform).gameObject.AddComponent<Animator>();
					}
				}
				CorrectAnswer_Teleporter correct = game.correctAnswerObject;
				Transform[][] mathlings = { correct.type1Mathlings = new Transform[5], correct.type2Mathlings = new Transform[5], correct.type3Mathlings = new Transform[5] };
				correct.type1IdleClips = new AnimationClip[5];
				correct.type3IdleClips = new AnimationClip[5];
				for (int i = 0; i < 5; i++)
				{
					for (int type = 0; type < 3; type++)
						Child("Animator", mathlings[type][i] = Child("Type" + (type + 1) + "Mathling" + i, correct.transform)).gameObject.AddComponent<Animator>();
					correct.type1IdleClips[i] = new AnimationClip();
					correct.type3IdleClips[i] = new AnimationClip();
				}
			})
			&& AddScene(typeof(WindowSpotterIII.Manager.GameManager_WindowSpotterIII), component =>
			{
				// The swipes' input manager; four buildings (one a difficulty, the last two's), each with a door and
				// a window at each point of its ten by ten grid, 100 units apart; two thieves and their icons, two
				// aims; the console's increase and decrease buttons, counting up to 20, held where drawn at its lower left
				// (their press and release the code wires), and its submit (the code wires its tap) at its lower right, each
				// at a button's size.
				WindowSpotterIII.Manager.GameManager_WindowSpotterIII game = (WindowSpotterIII.Manager.GameManager_WindowSpotterIII)component;
				List<Component> built = new List<Component>();
				Create(typeof(InputManager));
				game.buildings = new Building_WindowSpotterIII[4];
				for (int b = 0; b < 4; b++)
				{
					Building_WindowSpotterIII building = game.buildings[b] = (Building_WindowSpotterIII)Create(typeof(Building_WindowSpotterIII), "Building" + b, game.transform, built, "doorTween", null);
					building.doorTween = building.gameObject.AddComponent<TweenPosition>();
					for (int x = 0; x < 10; x++)
						for (int y = 0; y < 10; y++)
						{
							Point_WindowSpotterIII point = Child("Point" + x + y, building.transform).gameObject.AddComponent<Point_WindowSpotterIII>();
							point.coordinate = new Vector2(x, y);
							point.transform.localPosition = new Vector3(100f * x, 100f * y, 0f);
						}
				}
				game.theifs = new TweenObject_WindowSpotterIII[2];
				game.iconGroup.theifGroup = new GameObject[2];
				game.iconGroup.aimIconGroup = new GameObject[2];
				for (int i = 0; i < 2; i++)
				{
					game.theifs[i] = (TweenObject_WindowSpotterIII)Create(typeof(TweenObject_WindowSpotterIII), "Thief" + i, game.transform, built);
					game.iconGroup.theifGroup[i] = Child("ThiefIcon" + i, game.iconGroup.transform).gameObject;
					game.iconGroup.aimIconGroup[i] = Child("AimIcon" + i, game.iconGroup.transform).gameObject;
				}
				Console_WindowSpotterIII console = game.console;
				console.maximumValue = 20;
				console.valueButtons = new UIButton[2];
				string[] names = { "increase_btn", "decrease_btn" };
				for (int i = 0; i < 2; i++)
				{
					console.valueButtons[i] = Child(names[i], console.transform).gameObject.AddComponent<UIButton>();
					console.valueButtons[i].gameObject.AddComponent<UIEventTrigger>();
					console.valueButtons[i].gameObject.AddComponent<TweenScale>();
					console.valueButtons[i].transform.localPosition = new Vector3(-450f - 300f * i, -380f, 0f);
					console.valueButtons[i].gameObject.AddComponent<UISprite>().SetDimensions(240, 120);
					console.valueButtons[i].gameObject.AddComponent<BoxCollider>();
				}
				console.submitButtons.transform.localPosition = new Vector3(650f, -380f, 0f);
				N1Need<UISprite>(console.submitButtons.gameObject).SetDimensions(240, 120);
			})
			&& AddScene(typeof(SpaceInvader.Manager.GameManager_SpaceInvader), component =>
			{
				// Twenty seconds a question; the ships found by name by the shots that hit them, each flying in a second to its
				// place (the player's below, the enemy's above), bobbing there and shaking when hit; the enemy's laser, grown
				// down from it, reaches the player's ship in about a second; TRUE and FALSE side by side below, each tapped to
				// SubmitTrueAnswer or SubmitFalseAnswer.
				SpaceInvader.Manager.GameManager_SpaceInvader game = (SpaceInvader.Manager.GameManager_SpaceInvader)component;
				game.countDown = 20f;
				game.playerShip.playerObj.gameObject.name = "Player Spaceship";
				game.playerShip.playerObj.gameObject.AddComponent<BoxCollider2D>();
				game.enemyShip.enemyObj.gameObject.name = "Enemy Spaceship";
				game.enemyShip.enemyObj.gameObject.AddComponent<BoxCollider2D>();
				PlayerShip_SpaceInvader player = game.playerShip;
				EnemyShip_SpaceInvader enemy = game.enemyShip;
				(player.playerStartPos, player.playerEndPos, player.playerIdleMotionStart, player.playerIdleMotionEnd) = (new Vector3(0f, -800f), new Vector3(0f, -250f), new Vector3(0f, -250f), new Vector3(0f, -230f));
				(player.playerShakeLeft, player.playerShakeRight, player.playerDuration, player.motionDuration, player.shakeDuration) = (new Vector3(-10f, -250f), new Vector3(10f, -250f), 1f, 1f, 0.1f);
				(enemy.enemyStartPos, enemy.enemyEndPos, enemy.enemyIdleMotionStart, enemy.enemyIdleMotionEnd) = (new Vector3(0f, 800f), new Vector3(0f, 300f), new Vector3(0f, 300f), new Vector3(0f, 320f));
				(enemy.enemyShakeLeft, enemy.enemyShakeRight, enemy.enemyDuration, enemy.motionDuration, enemy.shakeDuration) = (new Vector3(-10f, 300f), new Vector3(10f, 300f), 1f, 1f, 0.1f);
				// The curves the ships' tween plays: the move eased from start to end, the idle bob eased from its low to its high
				// place (played there and back), the shake out to one side and back (looped).
				AnimationCurve Eased() => AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
				AnimationCurve Shake() => new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
				(player.moveCurve, player.idleCurve, player.shakeCurve) = (Eased(), Eased(), Shake());
				(enemy.moveCurve, enemy.idleCurve, enemy.shakeCurve) = (Eased(), Eased(), Shake());
				enemy.laser.transform.SetParent(enemy.enemyObj.transform, false);
				enemy.laser.speed = new Vector3(0f, 6f, 0f);
				BoxCollider2D beam = enemy.laser.gameObject.AddComponent<BoxCollider2D>();
				(beam.size, beam.offset) = (new Vector2(20f, 100f), new Vector2(0f, -50f));
				foreach ((UIButton button, float x, string handler) in new[] { (game.trueButton, -200f, "SubmitTrueAnswer"), (game.falseButton, 200f, "SubmitFalseAnswer") })
				{
					button.transform.localPosition = new Vector3(x, -450f, 0f);
					N1Need<UISprite>(button.gameObject).SetDimensions(300, 120);
					Tapped(button.gameObject, game, handler);
				}
			})
			&& AddScene(typeof(PlayerShip_SpaceInvader), component =>
			{
				// Two bullets side by side on the ship, each at the place it is put back at before a launch, flying up.
				PlayerShip_SpaceInvader ship = (PlayerShip_SpaceInvader)component;
				for (int i = 0; i < 2; i++)
				{
					Bullet_SpaceInvader bullet = (Bullet_SpaceInvader)Create(typeof(Bullet_SpaceInvader), "Bullet" + i, ship.playerObj.transform, new List<Component>());
					bullet.transform.localPosition = bullet.resetPosition = new Vector3(-30f + 60f * i, 0f, 0f);
					bullet.speed = new Vector3(0f, 1000f, 0f);
					ship.bullets.Add(bullet);
				}
			})
			&& AddScene(typeof(P53_GameManager_303), component =>
			{
				// The three by three and four by four boards' dots and arrows, a line drawn from each; a line is a sprite, as is
				// the detector; submit apart, right of the boards.
				P53_GameManager_303 game = (P53_GameManager_303)component;
				Need(game.lineObjectPrefab, typeof(UI2DSprite));
				Fingertip(game.draggedItemSpriteObject);
				Submit(game, new Vector3(700f, -420f, 0f));
				Dots(game, typeof(P53_TriggerScript_303), game.dotStyle3x3, 3);
				Dots(game, typeof(P53_TriggerScript_303), game.dotStyle4x4, 4);
				Arrows(game, typeof(P53_TriggerScript_303), game.dotStyle3x3, game.dotStyle3x3ArrowParent, 3);
				Arrows(game, typeof(P53_TriggerScript_303), game.dotStyle4x4, game.dotStyle4x4ArrowParent, 4);
			})
			&& AddScene(typeof(P12_GameManager_165), component =>
			{
				// A farm cell is its own parent, tagged by the game and met by the shapes' triggers through its collider.
				P12_GameManager_165 game = (P12_GameManager_165)component;
				game.farmGridPrefab.GetComponent<P12_GridScript>().gridParent = game.farmGridPrefab;
				game.farmGridPrefab.AddComponent<UI2DSprite>();
				game.farmGridPrefab.AddComponent<BoxCollider2D>();
				FarmShapes(game);
				FarmChoices(game);
			})
			// A shape planted on the farm (planet 165, normal and AL) is the object its code moves and sizes (optionParent), with
			// its collider and widget: the code sets its place among the farm's cells once planted.
			&& AddScene(typeof(P12_OptionShapeScript), shape =>
			{
				InPlace(shape, "optionParent", shape.gameObject);
				Need(shape.gameObject, typeof(UIWidget), typeof(BoxCollider2D));
			})
			// The puzzle with its airships, each piece and cell reporting to this game.
			&& AddScene(typeof(P22_GameManager_195), component => { TetraPuzzle(component, "isNew"); SubmitLowerRight(component); })
			&& AddScene(typeof(P26_GameManager_194), component =>
			{
				// The six gifts stand in two rows of three, 400 units apart (the code reads their places as the places it deals
				// them to), each drawn 200 units square and tapped, on the collider the code turns on and off, to its
				// OnClickedOption. The two boxes (the code's chosenGiftParentArray, of which it shows as many as the question has
				// answers) stand below them, 400 units apart, each holding its chosen gift at the same place in it (where the code
				// drops a gift in) over its button, tapped on a box 200 units square (the collider the code turns off while a
				// question is dealt or judged) to OnClickChosenOption1 or 2, which takes the gift out again.
				P26_GameManager_194 game = (P26_GameManager_194)component;
				for (int i = 0; i < game.optionObjectArray.Length; i++)
				{
					GameObject gift = game.optionObjectArray[i];
					gift.transform.localPosition = new Vector3(400f * (i % 3 - 1), i < 3 ? 200f : -150f, 0f);
					N1Need<UI2DSprite>(gift).SetDimensions(200, 200);
					Tapped(gift, gift.GetComponent<P26_OptionScript_194>(), nameof(P26_OptionScript_194.OnClickedOption));
				}
				for (int i = 0; i < game.chosenGiftSpriteObjectArray.Length; i++)
				{
					GameObject chosen = game.chosenGiftSpriteObjectArray[i];
					Transform box = game.chosenGiftParentArray[i].transform;
					box.localPosition = new Vector3(400f * i - 200f, -420f, 0f);
					chosen.transform.SetParent(box, false);
					chosen.transform.localPosition = Vector3.zero;
					GameObject button = game.chosenGiftButtonArray[i];
					button.transform.SetParent(box, false);
					button.transform.localPosition = Vector3.zero;
					N1Need<BoxCollider2D>(button).size = new Vector2(200f, 200f);
					Tapped(button, game, "OnClickChosenOption" + (i + 1));
				}
				SubmitLowerRight(game);
			})
			&& AddScene(typeof(P53_GameManager_259), component =>
			{
				// The area model spans 600 by 500 units at the screen's middle (the code cuts it into the four cells, their
				// colliders sized as it sizes their widgets, met by an option's trigger by their tag); the six options' places
				// stand in two columns of three right of it, 250 units apart and 200 down each, each option drawn 160 by 120 where
				// it is pressed and dragged.
				P53_GameManager_259 game = (P53_GameManager_259)component;
				N1Need<UIWidget>(game.spaceAreaContainer).SetDimensions(600, 500);
				foreach (GameObject cell in game.colliderObjectArray)
					Carries(cell, "One");
				for (int i = 0; i < game.initialPositionObjectArray.Length; i++)
				{
					game.initialPositionObjectArray[i].transform.localPosition = new Vector3(i < 3 ? 450f : 700f, 250f - 200f * (i % 3), 0f);
					N1Need<UI2DSprite>(game.optionObjectArray[i]).SetDimensions(160, 120);
				}
				SubmitLowerRight(game);
			})
			&& AddScene(typeof(P61_GameManager_297_New), component =>
			{
				// The claw's five options stand in two rows across the screen's lower half, three then two, 400 units apart,
				// and their slots in two rows above them; each option is its own main part (the code puts it at its place and
				// turns its collider on and off), drawn 160 units square and tapped to OnClickOptionObject with itself.
				P61_GameManager_297_New game = (P61_GameManager_297_New)component;
				float[] rows = { -150f, -400f, 350f, 150f };
				game.optionFirstRowYPoint.transform.localPosition = new Vector3(0f, rows[0], 0f);
				game.optionSecondRowYPoint.transform.localPosition = new Vector3(0f, rows[1], 0f);
				game.slotFirstRowYPoint.transform.localPosition = new Vector3(0f, rows[2], 0f);
				game.slotSecondRowYPoint.transform.localPosition = new Vector3(0f, rows[3], 0f);
				for (int i = 0; i < game.optionObjectArray.Length; i++)
				{
					float x = i < 3 ? 400f * (i - 1) : 400f * (i - 3.5f);
					GameObject option = game.optionObjectArray[i];
					P61_OptionScript_297 script = option.GetComponent<P61_OptionScript_297>();
					option.transform.localPosition = new Vector3(x, rows[i < 3 ? 0 : 1], 0f);
					game.slotObjectArray[i].transform.localPosition = new Vector3(x, rows[i < 3 ? 2 : 3], 0f);
					InPlace(script, "mainParent", option);
					script.optionSpriteClass.SetDimensions(160, 160);
					N1Need<BoxCollider2D>(option);
					Tapped(option, game, nameof(P61_GameManager_297_New.OnClickOptionObject));
					option.GetComponent<UIButton>().onClick[0].parameters[0].value = option;
				}
				SubmitLowerRight(game);
			})
			&& AddScene(typeof(P04_GemScript), component =>
			{
				// Each cut of a gem is a separated gem of two pieces.
				foreach (string angle in new[] { "angle1", "angle2" })
					foreach (string cut in new[] { "AE", "BF", "CG", "DH" })
					{
						FieldInfo field = FindField(component.GetType(), angle + cut + "CutParent");
						field.SetValue(component, Create(typeof(P04_SeparatedGemScript), field.Name, component.transform, new List<Component>()).gameObject);
					}
			});

		/// <summary>
		/// The beaker's full height and the taps' pace (planet 243, normal and AL). Each tap's button, drawn 200 units square
		/// left and right of the beaker, apart, is held to pour: its press and release go to the game's pair
		/// (OnPressingLeftTapButton, OnReleaseLeftTapButton...). Submit, drawn 160 by 80 in the lower right, is tapped to the
		/// game's handler.
		/// </summary>
		static void Beaker(Component game)
		{
			Put(game, "maxFillHeight", 750);
			Put(game, "cooldownDuration", 0.5f);
			foreach ((string side, float x) in new[] { ("Left", -600f), ("Right", 600f) })
			{
				GameObject tap = Get<GameObject>(game, side.ToLower() + "ButtonObject");
				tap.transform.localPosition = new Vector3(x, 0f, 0f);
				tap.AddComponent<UI2DSprite>().SetDimensions(200, 200);
				tap.AddComponent<BoxCollider2D>();
				UIEventTrigger trigger = tap.AddComponent<UIEventTrigger>();
				trigger.onPress.Add(new EventDelegate((MonoBehaviour)game, "OnPressing" + side + "TapButton"));
				trigger.onRelease.Add(new EventDelegate((MonoBehaviour)game, "OnRelease" + side + "TapButton"));
			}
			GameObject submit = Get<GameObject>(game, "submitButtonObject");
			submit.transform.localPosition = new Vector3(700f, -400f, 0f);
			submit.AddComponent<UI2DSprite>().SetDimensions(160, 80);
			Tapped(submit, (MonoBehaviour)game, "OnClickSubmitButton");
		}

		/// <summary>
		/// Planet 246's loads (normal and AL): a load is caught by the container's trigger by its tag; the load the code copies
		/// waits off the screen. The loads lie in the 2D world the code spreads them in (its offsets of up to 3 units about a
		/// tap's point): the loads' parent is drawn at that world's scale (a unit 108 screen units, the camera's 5 units half the
		/// screen's height), each load a button 1.2 units square. The left tap's (big) loads drop into the container's left
		/// half and the right tap's (small) ones into its right half, below the taps, 3.6 units out from its middle, so the
		/// loads of a tap lie spread apart and the two taps' side by side; the container's trigger spans them. A load is a
		/// button that calls its script's OnClickLoadObject, so a tap on a load takes it out of the container. The taps'
		/// buttons (which the code shows and hides by their scale) stand left and right of the container, each tapped to the
		/// game's OnClickLeftTapButton or OnClickRightTapButton.
		/// </summary>
		static void Loads(Component game)
		{
			TappedAt(Get<GameObject>(game, "leftButtonObject"), new Vector3(-600f, 0f, 0f), (MonoBehaviour)game, "OnClickLeftTapButton");
			TappedAt(Get<GameObject>(game, "rightButtonObject"), new Vector3(600f, 0f, 0f), (MonoBehaviour)game, "OnClickRightTapButton");
			GameObject load = Get<GameObject>(game, "loadObjectPrefab");
			load.tag = "One";
			load.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
			MonoBehaviour script = load.GetComponent<P48_LoadScript>();
			if (script == null)
				script = load.GetComponent<P48_LoadScript_246_AL>();
			load.AddComponent<UIButton>().onClick.Add(new EventDelegate(script, nameof(P48_LoadScript.OnClickLoadObject)));
			load.transform.localPosition = new Vector3(0f, 2000f, 0f);
			Get<GameObject>(game, "loadObjectParent").transform.localScale = new Vector3(108f, 108f, 1f);
			Get<GameObject>(game, "leftLoadGeneratedPoint").transform.localPosition = new Vector3(-3.6f, -2.5f, 0f);
			Get<GameObject>(game, "rightLoadGeneratedPoint").transform.localPosition = new Vector3(3.6f, -2.5f, 0f);
			BoxCollider2D trigger = N1Need<BoxCollider2D>(Get<GameObject>(game, "containerObject"));
			trigger.offset = new Vector2(0f, -270f);
			trigger.size = new Vector2(1700f, 200f);
		}

		/// <summary>A grid of the given squares across and down, each 100 units (planets 302 and 274, normal and AL).</summary>
		static Action<Component> Grid(int across, int down)
		{
			return game =>
			{
				Put(game, "totalGridX", across);
				Put(game, "totalGridY", down);
				Put(game, "gridSize", 100);
			};
		}

		/// <summary>Planet 302's suspects (normal and AL) send their taps to the game's own object. The buttons of each count
		/// of suspects stand under the panel the code shows for it, in a column left of the grid, 150 units apart, each drawn
		/// 300 by 120 and tapped (NGUI's click, which its script takes) on a collider that size.</summary>
		static void Suspects(Component game)
		{
			foreach (P25_ButtonScript_302 suspect in game.GetComponentsInChildren<P25_ButtonScript_302>(true))
				suspect.gameManagerObject = game.gameObject;
			for (int count = 2; count <= 5; count++)
			{
				P25_ButtonScript_302[] buttons = Get<P25_ButtonScript_302[]>(game, "suspect" + count + "ButtonScriptArray");
				for (int i = 0; i < buttons.Length; i++)
				{
					buttons[i].transform.SetParent(Get<GameObject>(game, "suspectGraphParent" + count).transform, false);
					buttons[i].transform.localPosition = new Vector3(-700f, 300f - 150f * i, 0f);
					N1Need<UIWidget>(buttons[i].gameObject).SetDimensions(300, 120);
					N1Need<BoxCollider>(buttons[i].gameObject);
				}
			}
		}

		/// <summary>
		/// The correct-answer panel's grid (planets 302 and 274, AL): a cell tagged "One" with its coordinate for each
		/// of the play grid's squares, laid out as the code lays out the play grid round its centre.
		/// </summary>
		static void AnswerGrid(Component game)
		{
			int across = Get<int>(game, "totalGridX"), down = Get<int>(game, "totalGridY"), size = Get<int>(game, "gridSize");
			for (int y = 1; y <= down; y++)
				for (int x = 1; x <= across; x++)
				{
					GameObject cell = Child("Cell" + x + "_" + y, Get<GameObject>(game, "answerGridParent").transform).gameObject;
					cell.tag = "One";
					cell.AddComponent<CoordinateGetSetScript>().SetCurrentCoordinate(x, y);
					cell.transform.localPosition = new Vector3(x * size - across * size / 2, y * size - down * size / 2, 0f);
				}
		}

		/// <summary>
		/// The satellite dish's button (planet 185, all its games), drawn 240 units square at the place given: held, it turns
		/// the dish (an event trigger on it, its press and release calling the game's OnPressingMovingSaterlliteButton and
		/// OnReleasingMovingSaterlliteButton); its press is taken on the collider it has, else a box of its own.
		/// </summary>
		static void DishButton(Component game, Vector3 place)
		{
			GameObject button = Get<GameObject>(game, "rotateSaterlliteButtonObject");
			button.transform.localPosition = place;
			N1Need<UI2DSprite>(button).SetDimensions(240, 240);
			if (button.GetComponent<Collider>() == null)
				N1Need<BoxCollider2D>(button);
			Held(button, game, "OnPressingMovingSaterlliteButton", "OnReleasingMovingSaterlliteButton");
		}

		/// <summary>A knob the code turns after the finger while it is pressed (planets 212 and 216): drawn 300 units round, its
		/// round collider that size, an event trigger on it calling the game's OnPressingKnobButton and OnReleasingKnobButton.</summary>
		static void PressedKnob(Component game)
		{
			GameObject knob = Get<GameObject>(game, "knobObject");
			N1Need<UI2DSprite>(knob).SetDimensions(300, 300);
			Held(knob, game, "OnPressingKnobButton", "OnReleasingKnobButton");
		}

		/// <summary>A part held down: an event trigger on it calls the game's handlers of those names on its press and release.</summary>
		static void Held(GameObject part, Component game, string press, string release)
		{
			UIEventTrigger held = N1Need<UIEventTrigger>(part);
			held.onPress.Add(new EventDelegate((MonoBehaviour)game, press));
			held.onRelease.Add(new EventDelegate((MonoBehaviour)game, release));
		}

		/// <summary>Planets 142's and 171's batteries: the equation's three stand in a row, 400 units apart, each on its place,
		/// which meets an option's trigger by its tag (the empty one's place is shown in its stead), each with its add button
		/// above it and its minus button below it, drawn 120 by 80 and tapped to its OnClickAddValue or OnClickMinusValue (which
		/// show its fraction scaled up or down); the four options start in a row below them, each dragged by NGUI's
		/// UIDragObject, its event trigger calling OnClicking on its press and OnReleasing on its release.</summary>
		static void BatteryPlaces(Component game)
		{
			string[] places = { "left", "middle", "right" };
			for (int i = 0; i < places.Length; i++)
			{
				GameObject battery = Get<GameObject>(game, places[i] + "BatteryObject");
				battery.transform.localPosition = Carries(Get<GameObject>(game, places[i] + "BatteryColliderPoint"), "Player").transform.localPosition = new Vector3(400f * i - 400f, 150f, 0f);
				P14_BatteryScript script = battery.GetComponent<P14_BatteryScript>();
				foreach ((GameObject button, float y, string handler) in new[] { (script.addValueButtonObject, 170f, nameof(P14_BatteryScript.OnClickAddValue)),
					(script.minusValueButtonObject, -170f, nameof(P14_BatteryScript.OnClickMinusValue)) })
				{
					button.transform.SetParent(battery.transform, false);
					TappedAt(button, new Vector3(0f, y, 0f), script, handler);
					button.GetComponent<UIWidget>().SetDimensions(120, 80);
				}
			}
			for (int i = 0; i < 4; i++)
			{
				GameObject battery = Get<GameObject>(game, "option" + (i + 1) + "BatteryObject");
				P14_BatteryScript option = battery.GetComponent<P14_BatteryScript>();
				option.initialPointObject.transform.localPosition = battery.transform.localPosition = new Vector3(200f * i - 300f, -300f, 0f);
				battery.AddComponent<UIDragObject>().target = battery.transform;
				Held(battery, option, nameof(P14_BatteryScript.OnClicking), nameof(P14_BatteryScript.OnReleasing));
			}
		}

		/// <summary>The submit button (submitButtonObject, or the part given) drawn at a button's size in the screen's lower right,
		/// clear of what is played at its middle (above a row of options along its lower edge, at the height given), and tapped
		/// to OnClickSubmitButton, or the handler given.</summary>
		static void SubmitLowerRight(Component game, GameObject submit = null, string handler = "OnClickSubmitButton", float height = -380f)
		{
			submit = submit ?? Get<GameObject>(game, "submitButtonObject");
			submit.transform.localPosition = new Vector3(650f, height, 0f);
			(submit.GetComponent<UIWidget>() ?? submit.AddComponent<UI2DSprite>()).SetDimensions(240, 120);
			Tapped(submit, (MonoBehaviour)game, handler);
		}

		/// <summary>The option row's arrows and submit (planets 289 and 257), each drawn at a button's size and tapped to its
		/// handler on the collider it has, along the screen's lower edge below the row: the left arrow (leftButtonObject) at the
		/// left, submit at the middle, the right arrow at the right.</summary>
		static void ArrowsAndSubmit(Component game)
		{
			foreach ((string button, string handler, float x) in new[] { ("left", "OnClickLeftButton", -700f), ("submit", "OnClickSubmitButton", 0f), ("right", "OnClickRightButton", 700f) })
			{
				GameObject part = Get<GameObject>(game, button + "ButtonObject");
				part.transform.localPosition = new Vector3(x, -400f, 0f);
				N1Need<UI2DSprite>(part).SetDimensions(240, 120);
				Tapped(part, (MonoBehaviour)game, handler);
			}
		}

		/// <summary>
		/// Planet 225's grid (the old game, the new one in normal and AL modes): its axes run ten 80-unit steps right and up
		/// from the origin at (-400, -400). Each laser is dragged by its handle (its sprites, 80 units square), the X laser's
		/// below the x axis, the Y laser's left of the y axis, apart: NGUI's drag moves it along its axis only, and its press
		/// and release go to the game's pair (OnPressingDraggableX, OnReleasingDraggableX...). The submit button, drawn 160 by
		/// 80 and tapped to the game's handler, stands right of the grid: the new game puts it at (0, -830) under its parent
		/// (300 units right of that in its tutorial), so it stands under a place 830 units above where it shows.
		/// </summary>
		static void Axes(Component game)
		{
			Get<GameObject>(game, "leftXObject").transform.localPosition = new Vector3(-400f, -400f, 0f);
			Get<GameObject>(game, "rightXObject").transform.localPosition = new Vector3(400f, -400f, 0f);
			Get<GameObject>(game, "bottomYObject").transform.localPosition = new Vector3(-400f, -400f, 0f);
			Get<GameObject>(game, "topYObject").transform.localPosition = new Vector3(-400f, 400f, 0f);
			foreach ((string axis, Vector3 handle, Vector3 along) in new[] { ("X", new Vector3(-400f, -480f, 0f), Vector3.right), ("Y", new Vector3(-480f, -400f, 0f), Vector3.up) })
			{
				GameObject laser = Get<GameObject>(game, "draggable" + axis + "Object");
				laser.transform.localPosition = handle;
				laser.AddComponent<UIDragObject>().dragMovement = along;
				UIEventTrigger trigger = laser.AddComponent<UIEventTrigger>();
				trigger.onPress.Add(new EventDelegate((MonoBehaviour)game, "OnPressingDraggable" + axis));
				trigger.onRelease.Add(new EventDelegate((MonoBehaviour)game, "OnReleasingDraggable" + axis));
				// The old game's laser is its own sprite; the new game's sprites stand under it.
				UIWidget drawn = laser.GetComponent<UIWidget>();
				if (drawn == null)
				{
					drawn = Get<GameObject>(game, "drag" + axis + "SpritesParent").GetComponent<UIWidget>();
					drawn.transform.SetParent(laser.transform, false);
				}
				drawn.SetDimensions(80, 80);
			}
			GameObject submit = Get<GameObject>(game, "submitButtonObject");
			Tapped(submit, (MonoBehaviour)game, game is P32_ScriptManager ? nameof(P32_ScriptManager.OnPressingSubmitButton) : "OnClickSubmitButton");
			submit.GetComponent<UI2DSprite>().SetDimensions(160, 80);
			if (game is P32_ScriptManager)
				submit.transform.localPosition = new Vector3(560f, -400f, 0f);
			else
			{
				submit.transform.SetParent(Child("SubmitButtonPlace", game.transform), false);
				submit.transform.parent.localPosition = new Vector3(560f, 430f, 0f);
			}
		}

		/// <summary>
		/// The ratio belt's answer slot (planet 239, normal and AL): the option script on it is the slot's side of the
		/// trigger pair, which tells the option dropped on it that it may be placed there.
		/// </summary>
		static void AnswerSlot(GameObject slot, Type option)
		{
			Wire(slot.AddComponent(option), 1, new List<Component>());
			Need(slot, typeof(BoxCollider2D));
		}

		/// <summary>
		/// Where a game's code names no place for its target or for the places its options start from (the ratio belts' and
		/// the bridges' answer slot, the weight lifter's and the toy factories' options): the target above the middle, the
		/// options' places in a row 300 units apart below it, and what each option's code moves (sets to its place, snaps to
		/// the target) starting on its own, apart from the target and the others. The options' own objects stay where the
		/// target's parent is, as that snap to the target's local position needs.
		/// </summary>
		static void StartRow(Component game, string places, string moved, GameObject target = null)
		{
			if (target != null)
				target.transform.localPosition = new Vector3(0f, 200f, 0f);
			GameObject[] options = Get<GameObject[]>(game, "optionObjectArray"), starts = Get<GameObject[]>(game, places);
			for (int i = 0; i < starts.Length; i++)
			{
				starts[i].transform.localPosition = new Vector3(300f * (i - (starts.Length - 1) / 2f), -400f, 0f);
				MonoBehaviour option = Array.Find(options[i].GetComponents<MonoBehaviour>(), script => FindField(script.GetType(), moved) != null);
				Get<GameObject>(option, moved).transform.localPosition = starts[i].transform.localPosition;
			}
		}

		/// <summary>
		/// The cake-topping games (P31_207_ver2, its adaptive mode): the fruit buttons (IngredientButtons); the submit button is
		/// drawn at the lower right and tapped to OnClickSubmitButton.
		/// </summary>
		static void ToppingButtons(MonoBehaviour game, GameObject[] buttons, GameObject submit)
		{
			IngredientButtons(game, buttons);
			submit.transform.localPosition = new Vector3(700f, -400f, 0f);
			submit.AddComponent<UI2DSprite>().SetDimensions(240, 120);
			Tapped(submit, game, "OnClickSubmitButton");
		}

		/// <summary>The cake-topping games' fruit buttons (P31_207 old and ver2, its adaptive mode): each button's event trigger
		/// calls the game's OnPressingIngredientButton with it when pressed and OnReleaseIngredientButton when let go.</summary>
		static void IngredientButtons(MonoBehaviour game, GameObject[] buttons)
		{
			foreach (GameObject button in buttons)
			{
				UIEventTrigger trigger = button.AddComponent<UIEventTrigger>();
				EventDelegate press = new EventDelegate(game, "OnPressingIngredientButton");
				press.parameters[0].value = button;
				trigger.onPress.Add(press);
				trigger.onRelease.Add(new EventDelegate(game, "OnReleaseIngredientButton"));
			}
		}

		/// <summary>
		/// The toy factory's places (planets 231 and 237, old, new and AL): its table, whose two slots of a question are two of
		/// its own (the game points them at each question's), the options' row below it, and in the AL games the table's
		/// mirror on the correct-answer panel.
		/// </summary>
		static void ToyFactoryPlaces(Component game)
		{
			GameObject[] right = Get<GameObject[]>(game, "rightSlotObjectArray");
			Table(Get<GameObject>(game, "questionObject1"), Get<GameObject>(game, "questionObject2"), Get<GameObject[]>(game, "leftSlotObjectArray"), right);
			for (int slot = 1; slot <= 2; slot++)
				InPlace(game, "slot" + slot + "Object", right[slot]);
			StartRow(game, "optionPositionObjectArray", "optionSpriteObject");
			if (FindField(game.GetType(), "answerDisplayScript") is FieldInfo display)
			{
				Transform panel = ((CorrectAnswerDisplay)display.GetValue(game)).panel.transform;
				GameObject OnPanel(Component cell) { cell.transform.parent = panel; return cell.gameObject; }
				GameObject[] Column(string side) => Array.ConvertAll(Get<Component[]>(game, "answer" + side + "SlotScriptArray"), OnPanel);
				Table(OnPanel(Get<Component>(game, "answerLeftOptionScript")), OnPanel(Get<Component>(game, "answerRightOptionScript")), Column("Left"), Column("Right"));
			}
		}

		/// <summary>
		/// A toy-factory table: its belt brings the two columns' rows of slots down from y 800 and takes them to y -70 at one
		/// speed, row 0 in 1 s and out in 0.4 s, row 2 in 0.4 s and out in 1 s, so row i stands at 800 - 870 (1 - 0.3 i) / 1.4
		/// (179, 365, 551); the question's pair heads it a row above.
		/// </summary>
		static void Table(GameObject question1, GameObject question2, GameObject[] left, GameObject[] right)
		{
			for (int row = 0; row < 4; row++)
			{
				float y = 800f - 870f * (1f - 0.3f * row) / 1.4f;
				(row < 3 ? left[row] : question1).transform.localPosition = new Vector3(-200f, y, 0f);
				(row < 3 ? right[row] : question2).transform.localPosition = new Vector3(200f, y, 0f);
			}
		}

		/// <summary>
		/// A toy-factory slot's collider, which its code switches on the parent of its sprite, is on the slot's own object, whose
		/// trigger meets an option's sprite there (planets 231 and 237, all modes). No widget sizes it (its widget is the sprite
		/// under it): it spans the empty slot its code draws, 150 by 150, so that the rows' slots, 186 apart (Table), stand 36
		/// apart.
		/// </summary>
		static void SlotCollider(Component slot)
		{
			InPlace(slot, "questionOptionParent", slot.gameObject);
			Need(slot.gameObject, typeof(BoxCollider2D));
			slot.GetComponent<BoxCollider2D>().size = new Vector2(150f, 150f);
		}

		/// <summary>
		/// A toy-factory option's sprite (planets 231 and 237, all modes), the piece a slot's trigger meets: tagged "One", under
		/// the option its handler reads. Its 2D collider, the contact one, which the code switches on the sprite, is a point at
		/// the sprite's middle, no widget's size: the sprite (180 by 192, scaled 1.8 at rest and 2 held) is taller than the rows
		/// stand apart, so one its size would meet two slots at once, and the slot entered last would take the piece. So the
		/// piece meets the slot it is let go over, and none between two. NGUI's touch, which the sprite takes (it carries the
		/// drag), meets NGUI's box there, the sprite's widget's (Fitted), which spans the sprite as drawn and makes no 2D contact.
		/// </summary>
		static void ToyPiece(GameObject sprite)
		{
			Carries(sprite, "One").GetComponent<BoxCollider2D>().size = Vector2.zero;
			sprite.AddComponent<BoxCollider>();
		}

		/// <summary>
		/// The eight points a line is drawn between (planets 250 and 269, normal and AL) meet the line's detector by their tag.
		/// They stand round the shape, A to H clockwise from its top left corner, 300 units out: opposite points make the lines
		/// through its middle that the answers name (BF and DH a rectangle's, AE and CG besides for a square). A line is drawn
		/// from a point pressed where it is drawn: its event trigger calls the game's OnPressPoint…Label of that point, and let
		/// go, OnReleasePointLabels.
		/// </summary>
		static void LinePoints(Component game)
		{
			Vector2[] places = { new Vector2(-1f, 1f), new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(1f, 0f), new Vector2(1f, -1f), new Vector2(0f, -1f), new Vector2(-1f, -1f), new Vector2(-1f, 0f) };
			for (int i = 0; i < places.Length; i++)
			{
				GameObject point = Carries(Get<GameObject>(game, "point" + "ABCDEFGH"[i] + "Object"), "One");
				point.transform.localPosition = places[i] * 300f;
				Held(point, game, "OnPressPoint" + "ABCDEFGH"[i] + "Label", "OnReleasePointLabels");
			}
		}

		/// <summary>
		/// A layout of planet 315's figure (normal and AL): the layout is what its code shows (questionParent, the layout the game
		/// sets at scale zero and PutQuestionInScreen grows back), its slots with it; the places its code puts the slots at stand
		/// in a column 210 units apart at the figure's middle, so the dragged shape (100 by 100) is never over two slots
		/// (100 by 100) at once.
		/// </summary>
		static void ShapeSlots(Component layout, List<GameObject> places)
		{
			InPlace(layout, "questionParent", layout.gameObject);
			for (int i = 0; i < places.Count; i++)
				places[i].transform.localPosition = new Vector3(0f, 210f * ((places.Count - 1) / 2f - i), 0f);
		}

		/// <summary>
		/// Planet 315's scene (normal and AL): the four shape buttons (cube, cuboid, cylinder, cone) in a column left of the
		/// figure, each drawn 140 by 140: pressed, a button calls the game's OnPressShapeButton with itself (its shape then
		/// follows the finger), let go, OnReleaseOption (the shape fills the slot it is over). Submit, drawn 200 by 100 right of
		/// the figure, is tapped to OnClickSubmitButton. The pause panel waits folded away: while it is open the code hides the
		/// figure.
		/// </summary>
		static void ShapeFigure(MonoBehaviour game)
		{
			Get<GameObject>(game, "pauseMenuPanel").transform.localScale = Vector3.zero;
			string[] shapes = { "cube", "cuboid", "cylinder", "cone" };
			for (int i = 0; i < shapes.Length; i++)
			{
				GameObject button = Get<GameObject>(game, shapes[i] + "ButtonObject");
				button.transform.localPosition = new Vector3(-600f, 240f - 160f * i, 0f);
				N1Need<UI2DSprite>(button).SetDimensions(140, 140);
				button.AddComponent<BoxCollider>();
				UIEventTrigger trigger = button.AddComponent<UIEventTrigger>();
				EventDelegate press = new EventDelegate(game, "OnPressShapeButton");
				press.parameters[0].value = button;
				trigger.onPress.Add(press);
				trigger.onRelease.Add(new EventDelegate(game, "OnReleaseOption"));
			}
			Submit(game, new Vector3(600f, -360f, 0f));
		}

		/// <summary>The game's submit button (submitButtonObject) drawn 200 by 100 at the place, apart from the parts played, and
		/// tapped to its OnClickSubmitButton.</summary>
		static void Submit(MonoBehaviour game, Vector3 place)
		{
			GameObject submit = Get<GameObject>(game, "submitButtonObject");
			submit.transform.localPosition = place;
			N1Need<UI2DSprite>(submit).SetDimensions(200, 100);
			Tapped(submit, game, "OnClickSubmitButton");
		}

		/// <summary>
		/// Planet 165's farm (normal and AL): the four shape choices in a column right of the farm, each drawn 160 by 160 where it
		/// takes the press (its mainParent, whose collider the code turns on and off): pressed, its event trigger calls the
		/// choice's OnPressShapeButton, and the shape it makes follows the finger, planted where the finger lets go. Submit
		/// stands left of the farm.
		/// </summary>
		static void FarmChoices(MonoBehaviour game)
		{
			GameObject[] choices = Get<GameObject[]>(game, "shapeButtonObjectArray");
			for (int i = 0; i < choices.Length; i++)
			{
				P12_OptionButtonScript choice = choices[i].GetComponent<P12_OptionButtonScript>();
				choice.transform.localPosition = new Vector3(620f, 270f - 180f * i, 0f);
				foreach (UIWidget drawn in choice.mainParent.GetComponents<UIWidget>())
					drawn.SetDimensions(160, 160);
				N1Need<UIEventTrigger>(choice.mainParent).onPress.Add(new EventDelegate(choice, nameof(P12_OptionButtonScript.OnPressShapeButton)));
			}
			Submit(game, new Vector3(-620f, -280f, 0f));
		}

		/// <summary>
		/// The dots of planet 303's board of size by size (normal and AL), numbered row by row from 1, each found by its tag
		/// ("Two", for the drag's detector) and name and met over its sprite, blinking by its own tween. They stand 200 units
		/// apart, the board centred on its object, so the 3x3 and 4x4 boards' dots never share a place.
		/// </summary>
		static void Dots(Component game, Type dotType, GameObject board, int size)
		{
			List<Component> built = new List<Component> { game };
			for (int id = 1; id <= size * size; id++)
			{
				int column = (id - 1) % size + 1, row = (id - 1) / size + 1;
				Component dot = BoardTrigger(game, dotType, "Dot", id, board.transform, built, column, row,
					new Vector3((column - (size + 1) / 2f) * 200f, ((size + 1) / 2f - row) * 200f, 0f));
				Need(Get<UI2DSprite>(dot, "blinkSpriteClass").gameObject, typeof(TweenAlpha));
			}
		}

		/// <summary>
		/// The arrows of planet 303's board of size by size (normal and AL): one by each dot on the board's edge, numbered row by
		/// row from 1 as those dots (on the 3x3 board 1, 2, 3 by its top row, 4 and 5 by its middle row's ends, 6, 7, 8 by its
		/// bottom row), in its dot's column and row (a dot and an arrow link in one cell), a dot's step (200 units) out of the
		/// board from it, diagonally at a corner. Found and met as the dots are, under the board's arrow parent, which is shown
		/// with the board.
		/// </summary>
		static void Arrows(Component game, Type arrowType, GameObject board, GameObject arrowParent, int size)
		{
			arrowParent.transform.SetParent(board.transform, false);
			List<Component> built = new List<Component> { game };
			int id = 0;
			for (int row = 1; row <= size; row++)
				for (int column = 1; column <= size; column++)
				{
					int outX = column == 1 ? -1 : column == size ? 1 : 0, outY = row == 1 ? 1 : row == size ? -1 : 0;
					if (outX == 0 && outY == 0)
						continue;
					BoardTrigger(game, arrowType, "Arrow", ++id, arrowParent.transform, built, column, row,
						new Vector3((column - (size + 1) / 2f + outX) * 200f, ((size + 1) / 2f - row + outY) * 200f, 0f));
				}
		}

		/// <summary>
		/// Planet 303's detector (normal and AL): the pointer sprite its code moves under the finger from the press to the release,
		/// drawn as large as a fingertip (NGUI's touch thresholds, 40 pixels), its collider with it. It meets the dots and arrows
		/// the finger passes over, and, smaller than a dot, a diagonal drawn between two dots passes between their cell's other
		/// two, as the code links diagonal neighbours.
		/// </summary>
		static void Fingertip(GameObject detector)
		{
			UI2DSprite sprite = detector.AddComponent<UI2DSprite>();
			sprite.width = sprite.height = 40;
		}

		/// <summary>A dot or an arrow of planet 303's board (kind "Dot" or "Arrow", its is… flag and id), in its column and row
		/// at its place, found by its tag ("Two", for the drag's detector) and name and met over its sprite. A line is drawn
		/// from it: pressed there, its event trigger calls the game's OnPressTriggerObject with it, let go, OnReleaseTriggerObject.</summary>
		static Component BoardTrigger(Component game, Type type, string kind, int id, Transform parent, List<Component> built, int column, int row, Vector3 place)
		{
			Component trigger = Create(type, kind + id, parent, built);
			Put(trigger, "is" + kind, true);
			Put(trigger, kind.ToLower() + "ID", id);
			Put(trigger, "columnX", column);
			Put(trigger, "rowY", row);
			Carries(trigger.gameObject, "Two");
			trigger.transform.localPosition = place;
			UIEventTrigger drawn = trigger.gameObject.AddComponent<UIEventTrigger>();
			EventDelegate press = new EventDelegate((MonoBehaviour)game, "OnPressTriggerObject");
			press.parameters[0].value = trigger.gameObject;
			drawn.onPress.Add(press);
			drawn.onRelease.Add(new EventDelegate((MonoBehaviour)game, "OnReleaseTriggerObject"));
			return trigger;
		}

		/// <summary>
		/// The number scrollers of planets 128 and 309, given in pairs (tens, units; a second pair above the first), at the
		/// screen's lower right, the game's submit button right of them, drawn at a button's size and tapped to
		/// OnClickSubmitButton. Each scroller's window (numberScrollerMainParent, which the code shows and hides by its scale)
		/// holds its scroll view, whose panel clips the numbers 0 to 9, one under another 100 units apart in its grid, to three
		/// about the window's middle; NGUI centres the nearest one on release (UICenterOnChild on the grid), so the number there
		/// stands at the panel's clip offset the code reads. The window carries the box a user drags, its drag view moving the
		/// scroll view, its press and release calling the game's OnDraggingScrollBar and OnReleaseScrollBar.
		/// </summary>
		static void NumberScrollers(MonoBehaviour game, GameObject submit, params GameObject[] scrollers)
		{
			for (int s = 0; s < scrollers.Length; s++)
			{
				P62_NumberScroller_309 numbers = scrollers[s].GetComponent<P62_NumberScroller_309>();
				scrollers[s].transform.localPosition = new Vector3(500f + 140f * (s % 2), -300f + 400f * (s / 2), 0f);
				GameObject window = numbers.numberScrollerMainParent;
				numbers.scrollViewObject.transform.SetParent(window.transform, false);
				numbers.numberLabelsParent.transform.SetParent(numbers.scrollViewObject.transform, false);
				UIPanel panel = numbers.scrollViewObject.GetComponent<UIPanel>();
				panel.clipping = UIDrawCall.Clipping.SoftClip;
				panel.baseClipRegion = new Vector4(0f, 0f, 120f, 300f);
				UIScrollView view = numbers.scrollViewObject.AddComponent<UIScrollView>();
				view.movement = UIScrollView.Movement.Vertical;
				UIGrid grid = numbers.numberLabelsParent.GetComponent<UIGrid>();
				grid.arrangement = UIGrid.Arrangement.Vertical;
				grid.cellHeight = 100f;
				numbers.numberLabelsParent.AddComponent<UICenterOnChild>();
				for (int i = 0; i < 10; i++)
				{
					GameObject label = Child("Number" + i, numbers.numberLabelsParent.transform).gameObject;
					label.transform.localPosition = new Vector3(0f, -100f * i, 0f);
					label.AddComponent<UILabel>().text = i.ToString();
					numbers.numberLabelObjectList.Add(label);
				}
				window.AddComponent<BoxCollider>().size = new Vector3(120f, 300f, 0f);
				window.AddComponent<UIDragScrollView>().scrollView = view;
				UIEventTrigger pressed = window.AddComponent<UIEventTrigger>();
				pressed.onPress.Add(new EventDelegate(game, "OnDraggingScrollBar"));
				pressed.onRelease.Add(new EventDelegate(game, "OnReleaseScrollBar"));
			}
			submit.transform.localPosition = new Vector3(820f, -300f, 0f);
			N1Need<UISprite>(submit).SetDimensions(200, 120);
			Tapped(submit, game, "OnClickSubmitButton");
		}
	}
}
