using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the scenes of group N2's games hold beyond the generic wiring: the entries of the lists and arrays their
	/// code indexes, and the values the scene sets.
	/// </summary>
	public static partial class SceneBuilder
	{
		static readonly bool ScenesN2 =
			AddScene(typeof(P02_OptionScript_107), component =>
			{
				// A card of planet 107, 108, 130 or 156: the slots of its layouts for three to six cards (PlateTile), and the flag
				// of the level whose manager it reports to.
				P02_OptionScript_107 option = (P02_OptionScript_107)component;
				PlateTile(option, option.mainParent, nameof(P02_OptionScript_107.OnClickOption), option.initialPosition3, option.initialPosition4,
					option.initialPosition5, option.initialPosition6);
				option.is107 = option.gameManager107 != null;
				option.is108 = option.gameManager108 != null;
				option.is130 = option.gameManager130 != null;
				option.is156 = option.gameManager156 != null;
			})
			// Submit drawn in the lower right and tapped.
			&& AddScene(typeof(P02_GameManager_107), game => SubmitLowerRight(game))
			&& AddScene(typeof(P02_GameManager_108), game => SubmitLowerRight(game))
			&& AddScene(typeof(P02_GameManager_130), game => SubmitLowerRight(game))
			&& AddScene(typeof(P02_GameManager_156), game => SubmitLowerRight(game))
			&& AddScene(typeof(P02_NumberCardScript), NumberCardLevel)
			// The template's submit (no field names it) drawn in the lower right and tapped to SubmitAnswer.
			&& AddScene(typeof(GameManager_Template2), game => SubmitLowerRight(game, Child("Submit", game.transform).gameObject, nameof(GameManager_Template2.SubmitAnswer)))
			&& AddScene(typeof(P02_NumberCardScript_Proto), NumberCardLevel)
			&& AddScene(typeof(GameManager_P511), component =>
			{
				// The swipe handle at its rest point below the crossing.
				MazeEscapeSwipe swipe = Child("Swipe", component.transform).gameObject.AddComponent<MazeEscapeSwipe>();
				swipe.manager = (GameManager_P511)component;
				swipe.transform.localPosition = new Vector3(0f, -250f, 0f);
			})
			&& AddScene(typeof(P01_Sushimetry_K_SushiScript), component => N2OwnLevelOnly(component, "sushimetry112ScriptManager"))
			&& AddScene(typeof(P01_Sushimetry_K_SushiScript_Proto), component => N2OwnLevelOnly(component, "sushimetry112ScriptManager"))
			&& AddScene(typeof(P01_Sushimetry_K_503_ScriptManager_Proto), component =>
			{
				// The belt's sushi, which pulse now and then; the sushi of each shape and the bowl; submit at the lower right.
				P01_Sushimetry_K_503_ScriptManager_Proto game = (P01_Sushimetry_K_503_ScriptManager_Proto)component;
				for (int i = 0; i < 4; i++)
					Child("Sushi" + i, game.sushiObjectsParent.transform).gameObject.AddComponent<Animator>();
				SushiBowl(game, "is503", (game.sushiCircleObjectArray, game.servedSushiCircleArray, P01_Sushimetry_K_SushiScript_Proto.ShapeType.CIRCLE),
					(game.sushiTriangleObjectArray, game.servedSushiTriangleArray, P01_Sushimetry_K_SushiScript_Proto.ShapeType.TRIANGLE),
					(game.sushiSquareObjectArray, game.servedSushiSquareArray, P01_Sushimetry_K_SushiScript_Proto.ShapeType.SQUARE),
					(game.sushiRectangleObjectArray, game.servedSushiRectangleArray, P01_Sushimetry_K_SushiScript_Proto.ShapeType.RECTANGLE));
				SubmitLowerRight(game);
			})
			&& AddScene(typeof(P01_GameManager_112), component =>
			{
				// The sushi of each shape and the bowl; submit at the lower right.
				P01_GameManager_112 game = (P01_GameManager_112)component;
				SushiBowl(game, "isNew112", (game.sushiTriangleObjectArray, game.servedSushiTriangleArray, P01_Sushimetry_K_SushiScript.ShapeType.TRIANGLE),
					(game.sushiQuadObjectArray, game.servedSushiQuadArray, P01_Sushimetry_K_SushiScript.ShapeType.QUADRILATERAL),
					(game.sushiPentagonObjectArray, game.servedSushiPentagonArray, P01_Sushimetry_K_SushiScript.ShapeType.PENTAGON),
					(game.sushiHexagonObjectArray, game.servedSushiHexagonArray, P01_Sushimetry_K_SushiScript.ShapeType.HEXAGON));
				SubmitLowerRight(game);
			})
			&& AddScene(typeof(GameManager_P300), component =>
			{
				// Ten slots on the table, one bun each; two ingredients; seven tutorial steps, hidden until shown; the two boxes' insert points;
				// the coin the code copies and the row of its copies; each box's push and reset (P300Buttons).
				GameManager_P300 game = (GameManager_P300)component;
				P300InsertPoints(game.panelOneObject);
				P300Coins(game.draggableChoiceRef, game.gridOfChoices, game.panelOneObject);
				for (int i = 0; i < 10; i++)
					game.tableSlotList.Add(Child("TableSlot" + i, game.transform));
				for (int i = 0; i < 2; i++)
				{
					GameObject ingredient = Child("Ingredient" + i, game.transform).gameObject;
					ingredient.AddComponent<UI2DSprite>();
					ingredient.AddComponent<OffsetPoint>();
					game.burgerIngredientRefList.Add(ingredient);
				}
				TutorialSteps(game, game.tutorialStepObjectList, 7);
				// The counter's arrow up stands on the panel of the greatest common factor (it slides in with it, hidden until
				// shown there; its arrow down below), and submit apart at the lower right, each drawn at a button's size and tapped to its handler.
				HiddenUntilShown(game, "panelTwoButtonRight");
				game.panelTwoButtonRight.transform.SetParent(game.panelTwoObject.transform, false);
				game.panelTwoButtonRight.transform.localPosition = new Vector3(250f, 400f, 0f);
				N1Need<UISprite>(game.panelTwoButtonRight).SetDimensions(120, 120);
				Tapped(game.panelTwoButtonRight, game, nameof(GameManager_P300.ClickToNextNumber));
				// Its arrow down the same on the panel's other side, tapped to ClickToPreviousNumber.
				HiddenUntilShown(game, "panelTwoButtonLeft");
				game.panelTwoButtonLeft.transform.SetParent(game.panelTwoObject.transform, false);
				game.panelTwoButtonLeft.transform.localPosition = new Vector3(-250f, 400f, 0f);
				N1Need<UISprite>(game.panelTwoButtonLeft).SetDimensions(120, 120);
				Tapped(game.panelTwoButtonLeft, game, nameof(GameManager_P300.ClickToPreviousNumber));
				// The tutorial's first step goes on to the next by its button (StepsGoOn).
				StepsGoOn(game, nameof(GameManager_P300.GoToTutorialStepOne), game.tutorialStepObjectList[0]);
				ButtonsApart(game, (game.submitButtonObject, nameof(GameManager_P300.ClickToSubmitAnswer)));
				P300Buttons(game, game.panelOneObject);
			})
			// P300's coin is dragged by NGUI's UIDragDropItem, which drops it where the pointer is let go.
			&& LeaveOut(typeof(DraggableFactorChoice), typeof(UIDragObject))
			// A factor slot of either P300 scene: its red X hidden until a wrong coin shows it.
			&& AddScene(typeof(FactorSlot), slot => HiddenUntilShown(slot, "warningObject"))
			&& AddScene(typeof(GameManager_P7_New), component =>
			{
				// The robot's five stops, the platform's stop on each of its three ways, a gear of each comparison on the machine.
				// The robot, at its stops at the screen's upper left clear of the machine, is drawn 200 square and tapped to its
				// PlayTapped.
				GameManager_P7_New game = (GameManager_P7_New)component;
				P7_Robot robot = Get<P7_Robot>(game, "mainCharacter");
				Transform[] stops = Places(game.transform, "RobotStop", 5);
				foreach (Transform stop in stops)
					stop.localPosition = new Vector3(-700f, 250f, 0f);
				FindField(typeof(P7_Robot), "movePointArray").SetValue(robot, stops);
				TappedAt(robot.gameObject, stops[0].localPosition, robot, nameof(P7_Robot.PlayTapped));
				robot.GetComponent<UIWidget>().SetDimensions(200, 200);
				robot.GetComponent<UIWidget>().ResizeCollider();
				foreach (string way in new[] { "Top", "Middle", "Bottom" })
					FindField(typeof(P7_MovingPlatform), "movePointArrayFor" + way).SetValue(Get<P7_MovingPlatform>(game, "movingPlatform"),
						new[] { new P7_MovingPlatform.MovePointData(Child("PlatformStop" + way, game.transform), 0.5f) });
				P7_Gear.GearType[] types = { P7_Gear.GearType.MORE_THAN, P7_Gear.GearType.EQUAL_TO, P7_Gear.GearType.LESS_THAN };
				P7_Gear[] gears = new P7_Gear[types.Length];
				GameObject[] parts = P7Machine(game, gears.Length);
				for (int i = 0; i < gears.Length; i++)
				{
					gears[i] = parts[i].AddComponent<P7_Gear>();
					FindField(typeof(P7_Gear), "selectedGearType").SetValue(gears[i], types[i]);
				}
				FindField(typeof(GameManager_P7_New), "gears").SetValue(game, gears);
			})
			&& AddScene(typeof(GameManager_TellingTimeV2), N2Clocks)
			&& AddScene(typeof(GameManager_TickTockV2), N2Clocks)
			&& AddScene(typeof(GameManager_TimeOutV2), N2Clocks)
			&& AddScene(typeof(GameManager_TimesUpV2), component =>
			{
				// The answer slots are drawn at the slot, with the slot's clock.
				N2Clocks(component);
				GameManager_TimesUpV2 game = (GameManager_TimesUpV2)component;
				foreach (GameObject slot in new[] { game.objectAnswerSlotDigital, game.objectAnswerSlotAnalog })
					slot.transform.localPosition = game.positionClockSubmit.localPosition;
				// A clock pressed grows (its press calls its TapClock1..4, which plays its tween to 1.2 of its size) until the
				// code shrinks it back once it is let go off the slot.
				for (int i = 0; i < game.listDragClock.Length; i++)
				{
					GameObject clock = game.listDragClock[i].gameObject;
					N1Need<TweenScale>(clock).to = new Vector3(1.2f, 1.2f, 1f);
					clock.GetComponent<UIEventTrigger>().onPress.Add(new EventDelegate(game, "TapClock" + (i + 1)));
				}
			})
			&& AddScene(typeof(GameManager_SpaceHighway), component =>
			{
				// Three ship pictures; the ships bump with their colliders as they fly in and are pushed off by force. The ship of
				// each side the code copies (Instantiate) is an asset, out of the scene.
				GameManager_SpaceHighway game = (GameManager_SpaceHighway)component;
				N1FillArrays(game, 3);
				foreach (GameObject ship in new[] { game.prefabVehicleLeft, game.prefabVehicleRight })
				{
					ship.AddComponent<BoxCollider2D>();
					ship.AddComponent<Rigidbody2D>();
					KeptAsPrefab(game, ship);
				}
				// Its submit button, which the code names only by its handler, stands apart at the lower right; its three sign
				// buttons (>, =, <, named so too) in a row apart left of it.
				ButtonsApart(game, (Child("ButtonSubmit", game.transform).gameObject, nameof(GameManager_SpaceHighway.TapButtonSubmit)));
				for (int i = 1; i <= 3; i++)
					TappedAt(Child("TapButtonAnswer" + i, game.transform).gameObject, new Vector3(-700f + 350f * i, -400f, 0f), game, "TapButtonAnswer" + i);
				// The patrol character above the fleets (its tween keeps it there), drawn 200 square and tapped to
				// TapCharacterOrganizeShips, which lines the ships up to be counted.
				TweenPosition patrol = game.tweenPositionCharacterPatrol;
				patrol.from = patrol.to = new Vector3(0f, 380f, 0f);
				TappedAt(patrol.gameObject, patrol.from, game, nameof(GameManager_SpaceHighway.TapCharacterOrganizeShips));
				patrol.GetComponent<UIWidget>().SetDimensions(200, 200);
				patrol.GetComponent<UIWidget>().ResizeCollider();
			})
			&& AddScene(typeof(GameManager_VolumeCube), component =>
			{
				// Its submit button, which the code names only by its handler, stands apart at the lower right; above it the
				// buttons held to count the volume up and, above that, down (named so too), each drawn at a button's size, its
				// press and release heard.
				ButtonsApart((MonoBehaviour)component, (Child("ButtonSubmit", component.transform).gameObject, nameof(GameManager_VolumeCube.TapButtonSubmit)));
				foreach ((string way, float y) in new[] { ("Up", -200f), ("Down", 0f) })
				{
					GameObject held = Child("ButtonValue" + way, component.transform).gameObject;
					held.transform.localPosition = new Vector3(700f, y, 0f);
					N1Need<UISprite>(held).SetDimensions(300, 120);
					N1Need<BoxCollider2D>(held);
					Held(held, component, "ButtonHoldOnValue" + way, "ButtonHoldOffValue" + way);
				}
			})
			&& AddScene(typeof(GameManager_TileConstructions), component => N2Construction(component, 3))
			&& AddScene(typeof(GameManager_ZapConstructions), component =>
			{
				// Its arrows, which step the answer down or up by five and by one, stand apart between the dials and submit.
				N2Construction(component, 3);
				foreach ((string handler, float x) in new[] { ("TapButtonLeft5", -340f), ("TapButtonLeft", -180f), ("TapButtonRight", 180f), ("TapButtonRight5", 340f) })
					N2LaptopButton(component, Child(handler, component.transform).gameObject, handler, x, 120);
			})
			&& AddScene(typeof(GameManager_UnitSquareConstructions), component =>
			{
				// The shapes of unit squares hold one square more each.
				N2Construction(component, 10);
				SpriteList_UnitSquareConstructions[] shapes = ((GameManager_UnitSquareConstructions)component).listSquareShape;
				for (int i = 0; i < shapes.Length; i++)
					N1FillArrays(shapes[i], i + 1);
			})
			&& AddScene(typeof(P02_GameManager_157), component => { N2CardSizes(component); SubmitLowerRight(component); })
			&& AddScene(typeof(P02_GameManager_Proto), component => { N2CardSizes(component); SubmitLowerRight(component); })
			&& AddScene(typeof(P02_SpaceShuttle_K_504_ScriptManager), component => { N2CardSizes(component); SubmitLowerRight(component); })
			&& AddScene(typeof(P02_SpaceShuttle_K_504_Proto), component =>
			{
				N2ProtoCards(component, ((P02_SpaceShuttle_K_504_Proto)component).correctAnsDisplay);
				SubmitLowerRight(component);
			})
			&& AddScene(typeof(P02_SpaceShuttle_K_505_Proto), component =>
			{
				N2ProtoCards(component, ((P02_SpaceShuttle_K_505_Proto)component).correctAnsDisplay);
				SubmitLowerRight(component);
			})
			&& AddScene(typeof(MusicalCells.Manager.GameManager_MusicalCells), component =>
			{
				// A worksheet of each kind to play and another to show the right answer on (the decimal division one
				// of its own), each its own symbol cell and the same digit cells in its rows, from the top: a sum's
				// three-digit numbers and an answer with a carry; a two-digit by two-digit product's partial products;
				// a long division's three-digit dividend, divisor, answer (a two-digit one from its second cell) and
				// five working rows; a decimal one's "dd.d" and "0.d" exactly, as its swaps of the point take them.
				// The five tunes played on a right answer. Its submit button, which the code names only by its handler, stands
				// apart at the lower right.
				foreach (string sheet in new[] { "decimalDivisionType", "correctPlusMinusType", "correctMultiplicationType", "correctDivisionType", "correctDecimalDivisionType" })
				{
					FieldInfo field = FindField(component.GetType(), sheet);
					field.SetValue(component, Create(field.FieldType, sheet, component.transform, new List<Component>()));
				}
				MusicalCells.Manager.GameManager_MusicalCells game = (MusicalCells.Manager.GameManager_MusicalCells)component;
				foreach (PlusMinus_MusicalCells sheet in new[] { game.plusMinusType, game.correctPlusMinusType })
					N2Cells(sheet, new[] { sheet.questionRow1Parent, sheet.questionRow2Parent, sheet.answerParent }, 3, 3, 4);
				foreach (Multiplication_MusicalCells sheet in new[] { game.multiplicationType, game.correctMultiplicationType })
					N2Cells(sheet, new[] { sheet.questionRow1Parent, sheet.questionRow2Parent, sheet.answer1Parent, sheet.answer2Parent, sheet.answer3Parent }, 2, 2, 4, 4, 4);
				foreach (Division_MusicalCells sheet in new[] { game.divisionType, game.correctDivisionType })
					N2Cells(sheet, N2DivisionRows(sheet), 3, 2, 3, 3, 3, 3, 3, 3);
				foreach (Division_MusicalCells sheet in new[] { game.decimalDivisionType, game.correctDecimalDivisionType })
					N2Cells(sheet, N2DivisionRows(sheet), 4, 3, 4, 4, 4, 4, 4, 4);
				N1FillArrays(component, 5);
				ButtonsApart(game, (Child("ButtonSubmit", game.transform).gameObject, nameof(MusicalCells.Manager.GameManager_MusicalCells.CheckUserAnswer)));
			})
			&& AddScene(typeof(GameManager_P320), component =>
			{
				// The grid's points from (-6,-6) to (6,6), 60 apart; five draggable points; the eight shapes, each with
				// its box of five corner labels, its width and height (each its own label); five lines; eight tutorial
				// steps, hidden until shown; the unlock button (on the collider the code turns on and off) apart at the lower
				// right, tapped to checkAnswer.
				GameManager_P320 game = (GameManager_P320)component;
				game.gameObject.tag = "GameManager";
				for (int x = -6; x <= 6; x++)
					for (int y = -6; y <= 6; y++)
					{
						P320_CoordinatePoint point = Child("Point" + x + "_" + y, game.coordinateParent).gameObject.AddComponent<P320_CoordinatePoint>();
						point.coordinate = new Vector2(x, y);
						point.transform.localPosition = new Vector3(x * 60f, y * 60f, 0f);
					}
				for (int i = 0; i < 5; i++)
				{
					P320_DraggablePoint point = (P320_DraggablePoint)Create(typeof(P320_DraggablePoint), "Draggable" + i, game.draggableParent, new List<Component> { game });
					point.tutorialID = i + 1;
				}
				for (int i = 0; i < 8; i++)
				{
					Child("Shape" + i, game.AllShapeParent);
					Transform box = Child("Box" + i, game.AllBoxParent);
					for (int corner = 0; corner < 5; corner++)
						Child("Corner" + corner, box).gameObject.AddComponent<UILabel>();
					Child("Width" + i, game.AllWidthParent).gameObject.AddComponent<UILabel>();
					Child("Height" + i, game.AllHeightParent).gameObject.AddComponent<UILabel>();
					// Each tutorial step shows its button to start the tutorial again at the screen's upper left, tapped to
					// ResetTutorial.
					Transform step = Child("Step" + i, game.tutorialObject);
					TappedAt(Child("AgainButton", step).gameObject, new Vector3(-700f, 400f, 0f), game, nameof(GameManager_P320.ResetTutorial));
					step.gameObject.SetActive(false);
				}
				for (int i = 0; i < 5; i++)
					Child("Line" + i, game.lineParent).gameObject.AddComponent<UI2DSprite>();
				ButtonsApart(game, (game.unlockButton, nameof(GameManager_P320.checkAnswer)));
			})
			&& AddScene(typeof(GameManager_P279), component =>
			{
				// The fish the hook catches by name, each swimming its row (Shoal) and wiggling by its own tweens, its number
				// label on it (the code places and turns the label as the fish's child); the correct answer's label in the
				// popup that shows it (showcorrect), hidden with it until the code plays the popup's tween; the hook at its
				// rest below the boat, the pause menu shrunk away; the tutorial's steps (the generic furnishing's) on the screen.
				GameManager_P279 game = (GameManager_P279)component;
				Tutorial(game);
				UI2DSprite[] fish = { game.fish1, game.fish2, game.fish3, game.fish4, game.fish5 };
				UILabel[] labels = { game.label1, game.label2, game.label3, game.label4, game.label5 };
				game.correctanswerlabel.transform.SetParent(game.showcorrect.transform, false);
				(game.showcorrect.enabled, game.showcorrect.transform.localScale) = (false, Vector3.zero);
				for (int i = 0; i < fish.Length; i++)
				{
					fish[i].gameObject.name = "Fish" + (i + 1);
					labels[i].transform.SetParent(fish[i].transform, false);
					FindField(game.GetType(), "fish" + (i + 1) + "tweenpos").SetValue(game, fish[i].gameObject.AddComponent<TweenPosition>());
					FindField(game.GetType(), "fish" + (i + 1) + "tweenrot").SetValue(game, fish[i].gameObject.AddComponent<TweenRotation>());
				}
				Shoal(game, fish, game.tutorialStepObjectList);
				game.GameHook.transform.localPosition = new Vector3(-10.3f, 216.8f, 0f);
				game.pausemenu.transform.localScale = Vector3.zero;
			})
			// The maze's four ways (a passage, its answer label and the label's holder each), a chart's bars.
			&& AddScene(typeof(Map_MazeEscape), component => N1FillArrays(component, 4))
			&& AddScene(typeof(Chart_MazeEscape), component => N1FillArrays(component, 5))
			&& AddScene(typeof(MazeEscape.Manager.GameManager_MazeEscape), component =>
			{
				// The two charts of a pair, a guard and the hunter's start on each way; a swipe counts when it is
				// quick and long enough and ends on the input area, which covers the screen, read through the NGUI camera.
				MazeEscape.Manager.GameManager_MazeEscape game = (MazeEscape.Manager.GameManager_MazeEscape)component;
				N1FillArrays(game, 4);
				game.minimumSwipeDistance = 50f;
				game.maximumSwipeTime = 0.5f;
				game.inputCollider.size = new Vector2(1920f, 1080f);
				UnityEngine.Object.DestroyImmediate(game.nguiCam.gameObject);
				game.nguiCam = UICamera.mainCamera;
			})
			&& AddScene(typeof(GameManager_P273_2), component =>
			{
				// The core's four explosion glows (sprites that fade), its explosions and tutorial steps; the reset and submit
				// buttons, on the colliders the code turns on and off, apart at the lower left and right (PressedTexts). Each fraction's plus button (on the collider the
				// code turns on and off) tapped to increasecount with the fraction's count label and the button's own flash (a
				// fading sprite; PlusButtons).
				GameManager_P273_2 game = (GameManager_P273_2)component;
				N1FillArrays(game, 4);
				game.explodeglow.ForEach(glow => glow.gameObject.AddComponent<UI2DSprite>());
				ButtonsApart(game, (game.resetcollider.gameObject, nameof(GameManager_P273_2.resetcount)), (game.submitcollider.gameObject, nameof(GameManager_P273_2.SubmitAnswer)));
				PressedTexts(game, game.submitcollider, game.resetcollider);
				BoxCollider2D[] plus = { game.count1plus, game.count2plus, game.count3plus, game.count4plus, game.count5plus };
				PlusButtons(game, plus, new[] { game.q1countlabel, game.q2countlabel, game.q3countlabel, game.q4countlabel, game.q5countlabel },
					i => Child("Flash", plus[i].transform).gameObject.AddComponent<UI2DSprite>().gameObject.AddComponent<TweenAlpha>());
			})
			&& AddScene(typeof(GameManager_P321), component =>
			{
				// The submit button, on the collider the code turns on and off, apart at the lower right. The working's digits
				// (rows 3 to 5, each from its units up) stand in rows 130 apart down the screen, right to left 110 apart, each
				// drawn 100 square on a button of its own (its sprite and shadow) tapped to exchange with the three.
				GameManager_P321 game = (GameManager_P321)component;
				ButtonsApart(game, (game.submitcollider.gameObject, nameof(GameManager_P321.SubmitAnswer)));
				UILabel[][] rows = { new[] { game.row3_1, game.row3_2, game.row3_3, game.row3_4, game.row3_5 },
					new[] { game.row4_1, game.row4_2, game.row4_3, game.row4_4, game.row4_5 },
					new[] { game.row5_1, game.row5_2, game.row5_3, game.row5_4, game.row5_5, game.row5_6 } };
				for (int row = 0; row < rows.Length; row++)
					for (int i = 0; i < rows[row].Length; i++)
					{
						UILabel digit = rows[row][i];
						digit.transform.localPosition = new Vector3(300f - 110f * i, 200f - 130f * row, 0f);
						digit.SetDimensions(100, 100);
						N1Need<BoxCollider2D>(digit.gameObject);
						EventDelegate swap = new EventDelegate(game, nameof(GameManager_P321.exchange));
						swap.parameters[0].value = digit;
						swap.parameters[1].value = Child("Button", digit.transform).gameObject.AddComponent<UI2DSprite>();
						swap.parameters[2].value = Child("Shadow", digit.transform).gameObject.AddComponent<UI2DSprite>();
						N1Need<UIButton>(digit.gameObject).onClick.Add(swap);
					}
			})
			&& AddScene(typeof(GameManager_P286), component =>
			{
				// The scene's pool; the zapple it copies (its body's sprite on a panel of its own, drawn over the container,
				// its fading puff and its shine), kept out of play; the animated art of the dispenser, oven, chef and counter, the counter's eleven
				// digits; the container the zapples fall into (a dish 400 wide), and below it the killbox that takes one falling past it;
				// submit (no field names it) apart at the lower right, tapped to Button_Submit.
				GameManager_P286 game = (GameManager_P286)component;
				Create(typeof(PoolingSystem), "PoolingSystem", game.transform.parent, new List<Component>(), "poolingObjectDataList", new PoolingSystem.PoolingObjectData[0]);
				game.zapple.name = "Zapple";
				Child("Body", game.zapple.transform).gameObject.AddComponent<UI2DSprite>();
				game.zapple.AddComponent<UIPanel>().depth = 1;
				GameObject puff = Child("Puff", game.zapple.transform).gameObject;
				puff.AddComponent<TweenAlpha>();
				puff.AddComponent<TweenScale>();
				Child("Shine", game.zapple.transform).gameObject.AddComponent<TweenScale>();
				KeptAsPrefab(game, game.zapple);
				foreach (GameObject part in new[] { game.dispenser, game.oven, game.chef, game.numbers })
					Child("Art", part.transform).gameObject.AddComponent<Animator>();
				Transform digits = Child("Digits", game.numbers.transform.GetChild(0));
				Places(digits, "Digit", 11);
				BoxCollider2D dish = game.container.AddComponent<BoxCollider2D>();
				dish.isTrigger = true;
				dish.size = new Vector2(400f, 150f);
				Transform killbox = Child("Killbox", game.transform);
				killbox.localPosition = new Vector3(0f, -500f, 0f);
				killbox.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
				ButtonsApart(game, (Child("ButtonSubmit", game.transform).gameObject, nameof(GameManager_P286.Button_Submit)));
			})
			&& AddScene(typeof(GameManager_P318), component =>
			{
				// The cube's net the pool copies (its animated art holding six faces; its tweens played by the code; its
				// press starting its drag and its release ending it), kept out of play, and the cube's five styles of six
				// face sprites; the grid's 100-wide cell; the nets offered in a row below the grid; a tutorial step with its
				// button.
				GameManager_P318 game = (GameManager_P318)component;
				Transform shape = Child("Cube", game.transform);
				foreach (Type part in new[] { typeof(BoxCollider2D), typeof(TweenScale), typeof(UIPanel), typeof(UIDragObject), typeof(TweenPosition), typeof(TweenRotation), typeof(ShapeManager_P318) })
					if (shape.gameObject.AddComponent(part) is UITweener tween)
						tween.enabled = false;
				ShapeManager_P318 net = shape.GetComponent<ShapeManager_P318>();
				UIEventTrigger pressed = shape.gameObject.AddComponent<UIEventTrigger>();
				pressed.onPress.Add(new EventDelegate(net, nameof(ShapeManager_P318.StartDrag)));
				pressed.onRelease.Add(new EventDelegate(net, nameof(ShapeManager_P318.StopDrag)));
				Transform faces = Child("Faces", Child("Art", shape).gameObject.AddComponent<Animator>().transform);
				Transform styles = Child("Cube", game.sprites_Parent);
				for (int i = 0; i < 6; i++)
					Child("Face" + i, faces).gameObject.AddComponent<UI2DSprite>();
				for (int style = 0; style < 5; style++)
				{
					Transform sprites = Child("Style" + style, styles);
					for (int i = 0; i < 6; i++)
						Child("Face" + i, sprites).gameObject.AddComponent<UI2DSprite>();
				}
				game.list_Shapes.Add(shape);
				KeptAsPrefab(game, shape.gameObject);
				game.answers_Parent.localPosition = new Vector3(0f, -430f, 0f);
				UIWidget node = game.grid_Node.gameObject.AddComponent<UIWidget>();
				node.width = node.height = 100;
				Child("Button", Child("Step0", game.tutorial_Objects.transform)).gameObject.AddComponent<UIEventTrigger>();
			})
			&& AddScene(typeof(GameManager_P301), component =>
			{
				// Planet 301's layout: each battery a fill, two parts and its fraction (two labels) fourth; the animated
				// character, machines (the first's fill and labels, and the box a battery is plugged into) and the 100
				// indicator's two bars; the submit button's sprite and its fading answer third; a tutorial step with
				// its button. The batteries' holder and the first machine stand in the game's panel (P301Panel).
				GameManager_P301 game = (GameManager_P301)component;
				game.battery_Parent.name = "Battery_Parent";
				P301Panel(game.panel_Game, game.battery_Parent, game.machine1);
				foreach (Transform battery in new[] { game.battery.transform, game.battery_Part2.transform })
				{
					Child("fill", battery).gameObject.AddComponent<TweenScale>();
					Child("part", battery);
					Child("part", battery);
					Fraction(battery);
				}
				BatteryMachines(game.character.transform, game.machine1.transform, game.machine1_100Indicator.transform, game.machine2.transform, game.button_Submit.transform);
				game.machine1.AddComponent<BoxCollider2D>().isTrigger = true;
				Child("Button", Child("Step0", game.tutorial_Objects.transform)).gameObject.AddComponent<UIEventTrigger>();
				// The submit button drawn at a button's size at the lower right, held down by its press (Button_Pressed: its
				// sprite hidden, its answer raised) until its release (Button_Released).
				game.button_Submit.transform.localPosition = new Vector3(700f, -400f, 0f);
				DrawnTappable(game.button_Submit, 300, 120);
				Held(game.button_Submit, game, nameof(GameManager_P301.Button_Pressed), nameof(GameManager_P301.Button_Released));
				// The battery each of the three is copied from (NGUITools.AddChild) is an asset, out of the scene.
				KeptAsPrefab(game, game.battery);
			})
			&& AddScene(typeof(GameManager_P275_Proto), component =>
			{
				// The star the sky is filled with (100 wide, its glow and ring), the sky's size (its stars clear of submit,
				// which no field of the code names, apart at the lower right, tapped to Button_Submit); the worked answer's
				// count label and twenty stars; the animated mathling, the speech bubble, the counter's eleven digits;
				// the spawner three levels deep in Santa's sleigh.
				GameManager_P275_Proto game = (GameManager_P275_Proto)component;
				UIWidget sky = N1Need<UIWidget>(game.star_Parent);
				sky.width = 1600;
				sky.height = 600;
				// Its minus button (no field names it either) at the lower left, tapped to Button_DecreaseAnswer; each of the two
				// grows while pressed (its press and release call Button_Pressed and Button_Released with it).
				GameObject minus = Child("ButtonDecrease", game.transform).gameObject, submit = Child("ButtonSubmit", game.transform).gameObject;
				ButtonsApart(game, (minus, nameof(GameManager_P275_Proto.Button_DecreaseAnswer)), (submit, nameof(GameManager_P275_Proto.Button_Submit)));
				foreach (GameObject button in new[] { minus, submit })
				{
					button.AddComponent<TweenScale>().enabled = false;
					UIEventTrigger held = button.AddComponent<UIEventTrigger>();
					foreach ((List<EventDelegate> on, string handler) in new[] { (held.onPress, nameof(GameManager_P275_Proto.Button_Pressed)), (held.onRelease, nameof(GameManager_P275_Proto.Button_Released)) })
					{
						EventDelegate call = new EventDelegate(game, handler);
						call.parameters[0].value = button.transform;
						on.Add(call);
					}
				}
				N2Star(game.star);
				Child("Count", game.correctAnsDisplay.animStuff_Parent).gameObject.AddComponent<UILabel>();
				Transform stars = Child("Stars", game.correctAnsDisplay.animStuff_Parent);
				stars.gameObject.AddComponent<UIWidget>().width = 400;
				for (int i = 0; i < 20; i++)
				{
					GameObject star = Child("Star" + i, stars).gameObject;
					star.AddComponent<CountingStars_StarOnClick_Proto>();
					N2Star(star);
				}
				GameObject mathling = Child("Body", game.mathling.transform).gameObject;
				mathling.AddComponent<Animator>();
				mathling.AddComponent<AudioSource>();
				mathling.AddComponent<CountingStars_MainCharAnim_Proto>();
				Child("Bubble", game.mathling_Bubble.transform).gameObject.AddComponent<TweenAlpha>();
				Transform digits = Child("Digits", Child("Counter", game.numbers.transform));
				digits.gameObject.AddComponent<TweenScale>();
				digits.gameObject.AddComponent<TweenAlpha>();
				Places(digits, "Digit", 11);
				game.star_Spawner.transform.SetParent(Child("Sack", Child("Sleigh", Child("Santa", game.transform))), false);
			})
			&& AddScene(typeof(GameManager_P279_Proto), component =>
			{
				// The fish the hook catches by name, each its sprite, collider and tweens (swimming its row: Shoal) with its
				// number label and bubble; a boat of each level, the labels the question is shown on and the feedback (in the sea),
				// the tutorial's steps (on the screen), ten spoken numbers a level; the hint shrunk away (the hook moves only while
				// it is hidden); the correct fish's label in the popup that shows it (showcorrect), hidden with it until the code
				// plays the popup's tween. The view's own tween, which the code plays as a question starts, takes it from the
				// surface to its rest (-0.6), as P279's code does.
				GameManager_P279_Proto game = (GameManager_P279_Proto)component;
				game.correctfishlabel.transform.SetParent(game.showcorrect.transform, false);
				(game.showcorrect.enabled, game.showcorrect.transform.localScale) = (false, Vector3.zero);
				TweenPosition dive = game.GetComponent<TweenPosition>();
				(dive.from, dive.to, dive.duration, dive.enabled) = (Vector3.zero, new Vector3(0f, -0.6f, 0f), 1f, false);
				// The hook's collider the code turns off while the hook goes down (GameHookcoll) is the hook's own, which meets a fish.
				InPlace(game, "GameHookcoll", game.GameHook.AddComponent<BoxCollider2D>());
				Animator[] fish = { game.fish1anim, game.fish2anim, game.fish3anim, game.fish4anim, game.fish5anim };
				for (int i = 0; i < fish.Length; i++)
				{
					fish[i].gameObject.name = "Fish" + (i + 1);
					Need(fish[i].gameObject, typeof(UI2DSprite), typeof(BoxCollider2D), typeof(TweenPosition), typeof(TweenRotation));
					Child("Label", fish[i].transform).gameObject.AddComponent<UILabel>();
					Child("Bubble", fish[i].transform);
				}
				N1FillArrays(game, 5);
				Shoal(game, fish, game.tutorialStepObjectList);
				N1FillArrays(game.questionAudioListScript, 10);
				game.hint.transform.localScale = Vector3.zero;
			})
			&& AddScene(typeof(GameManager_P299_Proto), component =>
			{
				// Each creature the field is filled with: its kind, drawn 150 square on its own collider, which takes the
				// taps it hears of (OnPress), its highlight third and two sound sources fifth and sixth; the field's twelve
				// spots, in three rows of four apart, and the worked answer's eleven; the counter's eleven digits; the submit
				// button, on the collider the code turns on and off, apart at the lower right.
				GameManager_P299_Proto game = (GameManager_P299_Proto)component;
				GameObject[] creatures = { game.bearprefab, game.alienprefab, game.rabbitprefab, game.lionprefab };
				foreach (GameObject creature in creatures)
				{
					TapAnimal_Proto animal = N1Need<TapAnimal_Proto>(creature);
					N1Need<UI2DSprite>(creature).SetDimensions(150, 150);
					N1Need<BoxCollider2D>(creature);
					animal.bear = creature == game.bearprefab;
					animal.alien = creature == game.alienprefab;
					animal.rabbit = creature == game.rabbitprefab;
					animal.lion = creature == game.lionprefab;
					for (int i = 0; i < 6; i++)
					{
						Transform part = Child("Part" + i, creature.transform);
						part.SetSiblingIndex(i);
						if (i >= 4)
							part.gameObject.AddComponent<AudioSource>();
					}
					creature.transform.GetChild(2).gameObject.SetActive(false);
				}
				for (int i = 0; i < 12; i++)
				{
					game.aliens.Add(Child("Spot" + i, game.transform).gameObject);
					game.aliens[i].transform.localPosition = new Vector3(-600f + 400f * (i % 4), 250f - 250f * (i / 4), 0f);
				}
				for (int i = 0; i < 11; i++)
					game.showcorrectanimalsparent.Add(Child("AnswerSpot" + i, game.transform).gameObject);
				Transform digits = Child("Digits", Child("Counter", game.numbers_Obj));
				digits.gameObject.AddComponent<TweenScale>();
				digits.gameObject.AddComponent<TweenAlpha>();
				Places(digits, "Digit", 11);
				ButtonsApart(game, (game.submitcollider.gameObject, nameof(GameManager_P299_Proto.SubmitAnswer)));
			});

		/// <summary>A number card (or its prototype's), tapped to its OnClickCard, reports its taps to the manager of its level.</summary>
		static void NumberCardLevel(Component card)
		{
			Tapped(card.gameObject, (MonoBehaviour)card, "OnClickCard");
			Put(card, "is504", !IsNull(Get<object>(card, "ss504ScriptManager")));
			Put(card, "is505", !IsNull(Get<object>(card, "ss505ScriptManager")));
			Put(card, "is157", !IsNull(Get<object>(card, "gameManager157")));
		}

		/// <summary>P300's two boxes' insert points on the panel of factor pairs: the drop targets its coins know by name,
		/// each the box's opening (a collider the pointer's ray meets), side by side near the panel's top, which stands
		/// below the screen's bottom.</summary>
		static void P300InsertPoints(GameObject panel)
		{
			foreach (string point in new[] { "LeftInsertPoint", "RightInsertPoint" })
			{
				Transform insert = Child(point, panel.transform);
				insert.gameObject.AddComponent<UIDragDropContainer>();
				insert.localPosition = new Vector3(point.StartsWith("Left") ? -450f : 450f, 650f, 0f);
				UIWidget opening = insert.gameObject.AddComponent<UIWidget>();
				opening.width = 300;
				opening.height = 150;
				insert.gameObject.AddComponent<BoxCollider>();
			}
		}

		/// <summary>P300's buttons no field of its code names (in either P300 scene), each drawn at a button's size and tapped to
		/// the game's handler it is named for: beside each box's opening on the panel of factor pairs, outside it, the one that
		/// pushes the box's last coin out; at the screen's lower left, clear of the coins' row, reset.</summary>
		static void P300Buttons(MonoBehaviour game, GameObject panel)
		{
			foreach (string side in new[] { "Left", "Right" })
				HandlerButton(game, panel.transform, "PushCoinFrom" + side + "Box", new Vector3(side == "Left" ? -750f : 750f, 650f, 0f), 200, 120);
			HandlerButton(game, game.transform, "ClickToResetAll", new Vector3(-700f, -400f, 0f), 300, 120);
		}

		/// <summary>P300's coin the code copies (in either P300 scene), kept out of play at the engine's scale, its press on a
		/// box its sprite's size; the copies lie in a row on the panel of factor pairs, below the insert points.</summary>
		static void P300Coins(Component coin, UIGrid row, GameObject panel)
		{
			UIWidget drawn = Get<UI2DSprite>(coin, "choiceImage");
			KeptAsPrefab(coin, coin.gameObject, true);
			coin.gameObject.AddComponent<BoxCollider>().size = new Vector3(drawn.width, drawn.height, 0f);
			row.transform.SetParent(panel.transform, false);
			row.transform.localPosition = new Vector3(0f, 350f, 0f);
			row.pivot = UIWidget.Pivot.Center;
		}

		/// <summary>
		/// P7's comparison machine (either mode): the gears in the gear grid and the answer slot (GearMachine). Each question
		/// display the game shows is its own (the wiring gave them one), its left side's left of the slot, its right side's
		/// right of it. Gives the gears.
		/// </summary>
		static GameObject[] P7Machine(Component game, int count)
		{
			UIGrid row = Get<UIGrid>(game, "gearGrid");
			GameObject[] gears = new GameObject[count];
			for (int i = 0; i < count; i++)
				gears[i] = Child("Gear" + i, row.transform).gameObject;
			GearMachine(row, Get<Transform>(game, "answerSlotTransform"), gears);
			List<P7_Question> shown = new List<P7_Question>();
			foreach (FieldInfo field in game.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (field.FieldType == typeof(P7_Question))
				{
					P7_Question side = (P7_Question)field.GetValue(game);
					if (shown.Contains(side))
						field.SetValue(game, side = (P7_Question)Create(typeof(P7_Question), field.Name, game.transform, new List<Component>()));
					shown.Add(side);
					side.transform.localPosition = new Vector3(field.Name.ToLower().Contains("left") ? -300f : 300f, 60f, 0f);
				}
			return gears;
		}

		/// <summary>
		/// A comparison machine's gears (P7's, P07's and Example2's symbol buttons) in a row in its grid along the screen's foot,
		/// each drawn a gear's size with its own collider and dragged by NGUI's UIDragDropItem; the answer slot above them a
		/// container whose reparent target is the slot (its only child the gear let go on it), drawn a gear's size with its
		/// collider, as NGUI drops an item where the pointer's ray meets.
		/// </summary>
		static void GearMachine(UIGrid row, Transform slot, GameObject[] gears)
		{
			row.transform.localPosition = new Vector3(0f, -380f, 0f);
			row.pivot = UIWidget.Pivot.Center;
			row.cellWidth = 250f;
			foreach (GameObject gear in gears)
			{
				gear.transform.SetParent(row.transform, false);
				gear.AddComponent<UISprite>().SetDimensions(160, 160);
				N1Need<BoxCollider2D>(gear);
				gear.AddComponent<UIDragDropItem>();
			}
			slot.localPosition = new Vector3(0f, 60f, 0f);
			slot.gameObject.AddComponent<UIWidget>().SetDimensions(200, 200);
			slot.gameObject.AddComponent<BoxCollider2D>();
			slot.gameObject.AddComponent<UIDragDropContainer>().reparentTarget = slot;
		}

		/// <summary>A Musical Cells worksheet's rows of digit cells (so many in each), the rows 110 apart down the screen and each
		/// row's cells 110 apart across it, each drawn 90 square on its own collider (the one the code turns on and off), which
		/// takes its taps; and its own symbol cell, where it has one.</summary>
		static void N2Cells(QuestionSetup_MusicalCells sheet, Transform[] rows, params int[] counts)
		{
			for (int row = 0; row < rows.Length; row++)
			{
				rows[row].localPosition = new Vector3(0f, 330f - 110f * row, 0f);
				for (int i = 0; i < counts[row]; i++)
				{
					Cell_MusicalCells cell = (Cell_MusicalCells)Create(typeof(Cell_MusicalCells), "Cell" + i, rows[row], new List<Component>());
					cell.transform.localPosition = new Vector3(110f * (i - (counts[row] - 1) / 2f), 0f, 0f);
					UnityEngine.Object.DestroyImmediate(cell.boxCollider.gameObject);
					N1Need<UI2DSprite>(cell.gameObject).SetDimensions(90, 90);
					cell.boxCollider = N1Need<BoxCollider2D>(cell.gameObject);
				}
			}
			if (!(sheet is Division_MusicalCells))
				Own(sheet, "symbolCell");
		}

		/// <summary>A long division's rows: the dividend, the divisor, the answer and the five working rows.</summary>
		static Transform[] N2DivisionRows(Division_MusicalCells sheet)
		{
			return new[] { sheet.dividendParent, sheet.divisorParent, sheet.answerParent, sheet.option1Parent, sheet.option2Parent, sheet.option3Parent, sheet.option4Parent, sheet.option5Parent };
		}

		/// <summary>A star of planet 275: 100 wide and high, tweened in, its glow (scaling, fading) and ring (fading).</summary>
		static void N2Star(GameObject star)
		{
			Need(star, typeof(TweenPosition), typeof(TweenRotation), typeof(TweenScale), typeof(BoxCollider2D), typeof(AudioSource));
			UIWidget size = N1Need<UIWidget>(star);
			size.width = size.height = 100;
			GameObject glow = Child("Glow", star.transform).gameObject;
			glow.AddComponent<TweenAlpha>();
			glow.AddComponent<TweenScale>();
			Child("Ring", star.transform).gameObject.AddComponent<TweenAlpha>();
		}

		/// <summary>
		/// The space shuttle prototypes: their layouts' example cards, the card their correct-answer display pops in, and
		/// six ships of each difficulty with their flames and particles.
		/// </summary>
		static void N2ProtoCards(Component game, CorrectAnswerDisplay display)
		{
			N2CardSizes(game);
			foreach (System.Reflection.FieldInfo field in game.GetType().GetFields())
				if (System.Text.RegularExpressions.Regex.IsMatch(field.Name, @"^diff\dShip") && field.GetValue(game) is List<GameObject> ships && ships.Count == 0)
					for (int i = 0; i < 6; i++)
					{
						ships.Add(Child(field.Name + i, game.transform).gameObject);
						if (field.Name.Contains("Particle"))
							ships[i].AddComponent<ParticleSystem>();
					}
			GameObject card = Child("Card", display.animStuff_Parent).gameObject;
			card.AddComponent<UI2DSprite>();
			card.AddComponent<TweenScale>();
		}

		/// <summary>
		/// The clock games: the tray, which slides in, holding four clocks side by side (each drawn clock on the piece dragged
		/// with it: the code hides the one whose piece is let go in the slot), whose press and release the game hears of
		/// (N1ClocksDragged), and the slot a clock is dragged into above them on the screen, far enough that one let go halfway
		/// is not taken, with its clock in its animator there.
		/// </summary>
		static void N2Clocks(Component game)
		{
			FindField(game.GetType(), "tweenerTray").SetValue(game, Child("Tray", game.transform).gameObject.AddComponent<TweenPosition>());
			N1FillArrays(game, 4);
			UIDragObject[] clocks = (UIDragObject[])FindField(game.GetType(), "listDragClock").GetValue(game);
			ObjectClock_TellingTime[] drawn = (ObjectClock_TellingTime[])FindField(game.GetType(), "listObjectClock").GetValue(game);
			for (int i = 0; i < clocks.Length; i++)
			{
				clocks[i].transform.localPosition = new Vector3(-450f + 300f * i, 0f, 0f);
				drawn[i].transform.SetParent(clocks[i].transform, false);
			}
			Transform slot = (Transform)FindField(game.GetType(), "positionClockSubmit").GetValue(game);
			slot.localPosition = new Vector3(0f, 450f, 0f);
			// The slot's clock sits in the animated holder that drops it on a wrong answer.
			Transform holder = Child("ClockSlot", game.transform);
			holder.localPosition = slot.localPosition;
			holder.gameObject.AddComponent<Animator>();
			((Component)FindField(game.GetType(), "objectClockSubmit").GetValue(game)).transform.SetParent(holder, false);
			N1ClocksDragged(game);
		}

		/// <summary>
		/// The construction games: their two digit dials, gates that slide open, hint hands and tutorial results (and
		/// the rows of unit squares, ten by ten). The laptop that rises with the blueprint holds the answer row along the
		/// screen's foot: the tens and ones dials at its left, each a vertical scroll view whose panel clips its labels to
		/// the number in its window, the next number above it and the one before below; NGUI drags the dial over a box on
		/// that window, its press and release calling the game's DragOn and DragOff (the code eases the dial back itself,
		/// so the view is not held within its panel); submit at the row's right, tapped to TapButtonSubmit.
		/// </summary>
		static void N2Construction(Component game, int count)
		{
			string[] dial = { "panelAnswerUnit", "labelAnswerUnitNext", "labelAnswerUnitCurrent", "labelAnswerUnitPrevious" };
			N1FillArrays(game, count, dial);
			N1FillArrays(game, 2);
			UITweener[] gates = (UITweener[])FindField(game.GetType(), "tweenPositionGate").GetValue(game);
			for (int i = 0; i < gates.Length; i++)
				gates[i] = Child("Gate" + i, game.transform).gameObject.AddComponent<TweenPosition>();
			Transform laptop = ((GameObject)FindField(game.GetType(), "panelLaptop").GetValue(game)).transform;
			UIPanel[] dials = (UIPanel[])FindField(game.GetType(), dial[0]).GetValue(game);
			for (int i = 0; i < dials.Length; i++)
			{
				GameObject holder = dials[i].gameObject;
				holder.transform.SetParent(laptop, false);
				holder.transform.localPosition = new Vector3(-660f + 120f * i, -380f, 0f);
				dials[i].clipping = UIDrawCall.Clipping.SoftClip;
				dials[i].baseClipRegion = new Vector4(0f, 0f, 100f, 200f);
				UIScrollView view = holder.AddComponent<UIScrollView>();
				view.movement = UIScrollView.Movement.Vertical;
				view.restrictWithinPanel = false;
				holder.AddComponent<BoxCollider>().size = new Vector3(100f, 200f, 0f);
				holder.AddComponent<UIDragScrollView>().scrollView = view;
				Held(holder, game, "DragOn", "DragOff");
				for (int row = 1; row < dial.Length; row++)
				{
					Transform label = ((UILabel[])FindField(game.GetType(), dial[row]).GetValue(game))[i].transform;
					label.SetParent(holder.transform, false);
					label.localPosition = new Vector3(0f, 200f - 100f * row, 0f);
				}
			}
			GameObject submit = FindField(game.GetType(), "objectButtonSubmit")?.GetValue(game) as GameObject;
			N2LaptopButton(game, submit ?? Child("ButtonSubmit", game.transform).gameObject, "TapButtonSubmit", 660f, 300);
		}

		/// <summary>A button of a construction game's answer row, in its laptop, drawn at its place and width and tapped to the
		/// game's handler.</summary>
		static void N2LaptopButton(Component game, GameObject holder, string handler, float x, int width)
		{
			holder.transform.SetParent(((GameObject)FindField(game.GetType(), "panelLaptop").GetValue(game)).transform, false);
			holder.transform.localPosition = new Vector3(x, -380f, 0f);
			N1Need<UISprite>(holder).SetDimensions(width, 120);
			Tapped(holder, (MonoBehaviour)game, handler);
		}

		/// <summary>A scene holds one game: the field naming another level's manager stays empty.</summary>
		static void N2OwnLevelOnly(Component owner, string field)
		{
			FieldInfo manager = FindField(owner.GetType(), field);
			if (manager.GetValue(owner) is Component other && other != null)
				other.gameObject.SetActive(false);
			manager.SetValue(owner, null);
		}

		/// <summary>
		/// A sushi belt game's bowl (a collider tagged "Player") and its sushi of each shape: on the belt (tagged "One"), each
		/// of its shape, dragged by NGUI's UIDragObject and reporting to this game (its flag) when it touches the bowl; served
		/// in the bowl (tagged "Two"), each slot with the served sushi's script. The pause panel (and the tutorial's animation
		/// panel, where the game has one) waits folded away: while it is open the code keeps the sushi's colliders off.
		/// </summary>
		static void SushiBowl(Component game, string flag, params (GameObject[] belt, GameObject[] served, Enum shape)[] shapes)
		{
			foreach (string panel in new[] { "pauseMenuPanel", "tutorialAnimationPanel" })
				if (FindField(game.GetType(), panel)?.GetValue(game) is GameObject folded)
					folded.transform.localScale = Vector3.zero;
			Child("Bowl", ((GameObject)FindField(game.GetType(), "sushiBowlParentObject").GetValue(game)).transform).gameObject.AddComponent<BoxCollider2D>().gameObject.tag = "Player";
			foreach ((GameObject[] belt, GameObject[] served, Enum shape) in shapes)
			{
				foreach (GameObject sushi in belt)
				{
					Component piece = sushi.GetComponent(shape.GetType().DeclaringType);
					SushiPoint(game, piece);
					FindField(piece.GetType(), "currentShapeType").SetValue(piece, shape);
					FindField(piece.GetType(), flag).SetValue(piece, true);
					sushi.tag = "One";
					sushi.AddComponent<UIDragObject>();
				}
				foreach (GameObject slot in served)
				{
					if (slot.GetComponent<P01_Sushimetry_K_ServedSushiScript>() == null)
						Wire(slot.AddComponent<P01_Sushimetry_K_ServedSushiScript>(), 1, new List<Component>());
					slot.tag = "Two";
				}
			}
		}

		/// <summary>
		/// Where a sushi game's belt sushi come out (planets 503 and 112, all modes): around the game's sushi point, which each
		/// sushi's code reads as its generatedPoint (within 350 across it, from 30 below to 100 above), standing 300 above the
		/// middle, where the bowl stops; so a sushi meets the bowl only once dragged onto it.
		/// </summary>
		static void SushiPoint(Component game, Component sushi)
		{
			GameObject point = Get<GameObject>(game, "sushiObjectGeneratedPoint");
			point.transform.localPosition = new Vector3(0f, 300f, 0f);
			InPlace(sushi, "generatedPoint", point);
		}

		/// <summary>The card games' example cards of each layout, whose picture gives the cards their size (a card's, 180 by 240),
		/// and the places of each layout the cards fly to, in a row 260 apart above submit.</summary>
		static void N2CardSizes(Component game)
		{
			foreach (System.Reflection.FieldInfo field in game.GetType().GetFields())
				if (System.Text.RegularExpressions.Regex.IsMatch(field.Name, @"^card\dSizeObject$"))
					((GameObject)field.GetValue(game)).AddComponent<UI2DSprite>().SetDimensions(180, 240);
				else if (System.Text.RegularExpressions.Regex.IsMatch(field.Name, @"^card\dPositionArray$"))
				{
					GameObject[] places = (GameObject[])field.GetValue(game);
					for (int i = 0; i < places.Length; i++)
						places[i].transform.localPosition = new Vector3(260f * (i - (places.Length - 1) / 2f), -150f, 0f);
				}
		}

		/// <summary>
		/// The fishing game's sea (P279 and its prototype). Its code follows the hook by moving its own object in world
		/// units (FixedUpdate), inte a step: from the rest it takes as a question starts (-0.6) down to -1.4 or -1.9
		/// while the hook goes deep, and back. That object carries the view (the UI camera stands on it) and stands at
		/// the scene's top, where its units are the world's; the frame's panels (progress bar, GUI, pause menu, tutorial
		/// dialog, feedback, result page ...) and the game's own screen parts (its tutorial's steps) stand on the camera,
		/// which takes the UI root's scale, at the places and scales the root gives them, so they keep their places and
		/// sizes on the screen while the view goes, as NGUI's anchors keep them, however the frame's code scales them.
		/// What it looks at, the other parts wired under it (its boats, question labels, feedback), stands
		/// under the UI root as the sea, in the code's pixels: those of a screen 1440 high (a world unit 720 of them),
		/// whose edges (±1280) lie a little past where its code turns its fish (±1250); so the hook rests at the top of the view at its rest and is in
		/// view where the code starts to bring the view back up (-1155, -1660), and the view follows the hook down at its
		/// pace (10 a step). The fish, each in its row below the hook's rest, one under another, the first three in the
		/// view at its rest, the fourth and fifth in the views it goes down to for four and five, swim across the screen
		/// to those edges, back and forth, the odd ones from the left, the even ones from the right, each at its own pace.
		/// </summary>
		static void Shoal(Component game, Component[] fish, List<GameObject> screen)
		{
			Transform root = game.transform.parent, sea = Child("Sea", root);
			sea.localScale = Vector3.one / (720f * root.lossyScale.y);
			while (game.transform.childCount > 0)
			{
				Transform part = game.transform.GetChild(0);
				part.SetParent(screen.Contains(part.gameObject) ? root : sea, false);
			}
			Transform view = root.GetComponentInChildren<Camera>(true).transform;
			view.SetParent(game.transform, false);
			view.localScale = root.lossyScale;
			game.transform.SetParent(null, false);
			for (int i = 0; i < root.childCount; )
				if (root.GetChild(i) == sea)
					i++;
				else
					root.GetChild(i).SetParent(view, false);
			FindField(game.GetType(), "inte").SetValue(game, 10f / 720f);
			for (int i = 0; i < fish.Length; i++)
			{
				TweenPosition swim = fish[i].GetComponent<TweenPosition>();
				float side = i % 2 == 0 ? -1280f : 1280f, row = -60f - 380f * i;
				(swim.from, swim.to, swim.style, swim.duration) = (new Vector3(side, row, 0f), new Vector3(-side, row, 0f), UITweener.Style.PingPong, 5f + i % 3);
				fish[i].transform.localPosition = swim.from;
			}
		}

		/// <summary>A tile of the plate games (planets 107, 108, 130 and 156, normal and AL): the slots of its layouts for three
		/// to six tiles, in a row below the screen's middle 300 apart; the tile (which the code puts in a slot) drawn 200 square
		/// and tapped to its handler.</summary>
		static void PlateTile(MonoBehaviour option, GameObject tile, string handler, params List<GameObject>[] layouts)
		{
			for (int i = 0; i < 6; i++)
				for (int layout = 0; layout < layouts.Length; layout++)
				{
					int count = layout + 3;
					layouts[layout].Add(Child("Position" + count + "_" + i, option.transform).gameObject);
					if (i < count)
						layouts[layout][i].transform.localPosition = new Vector3((i - (count - 1) / 2f) * 300f, -150f, 0f);
				}
			N1Need<UI2DSprite>(tile).SetDimensions(200, 200);
			Tapped(tile, option, handler);
		}
	}
}
