using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the scenes of group N1's games hold beyond the generic wiring: the entries of the lists and arrays their
	/// code indexes, objects of their own where several fields of one class would share one, and the values the
	/// scene sets (positions, counts, rates).
	/// </summary>
	public static partial class SceneBuilder
	{
		static readonly bool ScenesN1 =
			AddScene(typeof(GameManager_P273), component =>
			{
				// The twenty explosion sprites of a wrong answer; the reset and submit buttons, on the colliders the code turns on
				// and off, apart at the lower left and right (PressedTexts); each fraction's plus button tapped to increasecount with the fraction's count label
				// and power line (PlusButtons).
				GameManager_P273 game = (GameManager_P273)component;
				for (int i = 0; i < 20; i++)
					game.explosions.Add(Child("Explosion" + i, game.transform).gameObject);
				ButtonsApart(game, (game.resetcollider.gameObject, nameof(GameManager_P273.resetcount)), (game.submitcollider.gameObject, nameof(GameManager_P273.SubmitAnswer)));
				PressedTexts(game, game.submitcollider, game.resetcollider);
				Animator[] lines = { game.powerline1, game.powerline2, game.powerline3, game.powerline4, game.powerline5 };
				PlusButtons(game, new Component[] { game.count1plus, game.count2plus, game.count3plus, game.count4plus, game.count5plus },
					new[] { game.q1countlabel, game.q2countlabel, game.q3countlabel, game.q4countlabel, game.q5countlabel }, i => lines[i]);
			})
			&& AddScene(typeof(GameManager_P256), component =>
			{
				// Five shots a round; the score label starts at 0; the tutorial's success overlay hidden until shown; the
				// three targets shot (Targets).
				GameManager_P256 game = (GameManager_P256)component;
				game.AmmoCount = 5;
				game.myscore.text = "0";
				HiddenUntilShown(game, "tutorialsucess");
				Targets(game);
				// The monster's eyes above the targets, each drawn 200 square with its lid on it (where the code closes the lid
				// and opens it again) and tapped to close it: the left and right eyes 178 above the screen's middle, the middle
				// eye above them.
				foreach ((GameObject eye, GameObject lid, Vector3 place, string handler) in new[] {
					(game.EyeL, game.EyeCloseL, new Vector3(-266f, 178f, 0f), nameof(GameManager_P256.CloseEyeL)),
					(game.Eyemid, game.EyeCloseLid, new Vector3(0f, 330f, 0f), nameof(GameManager_P256.CloseEyeMid)),
					(game.EyeR, game.EyeCloseR, new Vector3(265f, 178f, 0f), nameof(GameManager_P256.CloseEyeR)) })
				{
					lid.transform.localPosition = place;
					TappedAt(eye, place, game, handler);
					eye.GetComponent<UIWidget>().SetDimensions(200, 200);
					eye.GetComponent<UIWidget>().ResizeCollider();
				}
			})
			&& AddScene(typeof(GameManager_P198), component =>
			{
				// The tutorial's success overlay hidden until shown; submit (submitcollider's) apart at the lower right, tapped
				// to SubmitAnswer; each digit's up and down buttons (the colliders the code turns on and off, buttoncollider)
				// tapped to increasenumber and decreasenumber with the digit (DigitButtons).
				GameManager_P198 game = (GameManager_P198)component;
				HiddenUntilShown(game, "tutorialsuccess");
				ButtonsApart(game, (game.submitcollider.gameObject, nameof(GameManager_P198.SubmitAnswer)));
				game.buttoncollider.AddRange(DigitButtons(game, nameof(GameManager_P198.increasenumber), nameof(GameManager_P198.decreasenumber), game.hundred, game.tens, game.ones));
			})
			&& AddScene(typeof(GameManager_P222), component =>
			{
				// Submit (submitcollider's) apart at the lower right, tapped to SubmitAnswer; each digit wheel's up and down
				// buttons tapped to increase and decrease with the digit (DigitButtons).
				GameManager_P222 game = (GameManager_P222)component;
				ButtonsApart(game, (game.submitcollider.gameObject, nameof(GameManager_P222.SubmitAnswer)));
				DigitButtons(game, nameof(GameManager_P222.increase), nameof(GameManager_P222.decrease), game.hundred, game.tens, game.ones, game.tenths,
					game.hundredths, game.thousandths, game.tenthousandths);
			})
			&& AddScene(typeof(GameManager_P18_New), component =>
			{
				// A ruler, two creatures and two pieces of trash; the ruler's ends stand apart from the UFO that moves along it,
				// 1000 apart about the screen's middle, so the whole ruler, its last mark too, is on the screen.
				GameManager_P18_New game = (GameManager_P18_New)component;
				foreach (string array in new[] { "rulerArray", "creatureArray", "trashArray" })
					FindField(game.GetType(), array).SetValue(game, N1Objects(array, game.transform, 3));
				P18_UFO ufo = (P18_UFO)FindField(game.GetType(), "ufo").GetValue(game);
				foreach ((string end, float x) in new[] { ("startPoint", -500f), ("endPoint", 500f) })
				{
					Transform point = (Transform)FindField(ufo.GetType(), end).GetValue(ufo);
					point.SetParent(game.transform, false);
					point.localPosition = new Vector3(x, 0f, 0f);
				}
				RulerUfo(game);
			})
			&& AddScene(typeof(GameManager_P197), component =>
			{
				// Four number stones of their own, each carrying its answer label, in place of the bare one wired, each at
				// its home in the stones' rows (where the round puts it), which its Start keeps to go back to when let go
				// off a step; the tutorial's success overlay hidden until shown. The stones' panel stands 1150 below the
				// bridge's (its slots' bands and places are its steps' and Jones's, 1150 up), the bridge 328 above the
				// screen's middle, so the bridge from Jones to its top step and the stones' homes below it fill the screen.
				GameManager_P197 game = (GameManager_P197)component;
				HiddenUntilShown(game, "tutorialsuccess");
				game.transform.localPosition = new Vector3(0f, 328f, 0f);
				Transform stones = Child("Stones", game.transform);
				stones.localPosition = new Vector3(0f, -1150f, 0f);
				UILabel[] labels = { game.anslabel1, game.anslabel2, game.anslabel3, game.anslabel4 };
				for (int i = 0; i < 4; i++)
				{
					GameP197_Drag drag = Child("Drag" + (i + 1), stones).gameObject.AddComponent<GameP197_Drag>();
					drag.manager = game;
					drag.childlabel = labels[i];
					labels[i].transform.SetParent(drag.transform, false);
					drag.sprite = drag.gameObject.AddComponent<UI2DSprite>();
					drag.highlight = Child("Highlight", drag.transform).gameObject;
					drag.transform.localPosition = new Vector3(i % 2 == 0 ? -175f : 175f, i < 2 ? 539f : 368f, 0f);
					InPlace(game, "drag" + (i + 1), drag);
				}
			})
			&& AddScene(typeof(GameManager_DatalienMissionV2), component =>
			{
				// Two guards and their calm and laughing sprites; the case's arrow and submit tapped where drawn.
				GameManager_DatalienMissionV2 game = (GameManager_DatalienMissionV2)component;
				N1FillArrays(game, 2);
				CaseButtons(game, game.objectCurrentQuestionWindow, game.objectAnswerSubmitButton);
			})
			&& AddScene(typeof(GameManager_DatalienMissionV3), component =>
			{
				GameManager_DatalienMissionV3 game = (GameManager_DatalienMissionV3)component;
				N1FillArrays(game, 3);
				CaseButtons(game, game.objectCurrentQuestionWindow, game.objectAnswerSubmitButton);
			})
			// The template's submit (no field names it) drawn in the lower right and tapped to TapButtonSubmit.
			&& AddScene(typeof(GameManager_NewGameAlt), game => SubmitLowerRight(game, Child("Submit", game.transform).gameObject, nameof(GameManager_NewGameAlt.TapButtonSubmit)))
			&& AddScene(typeof(GameManager_Example), component =>
			{
				// The number line runs 800 from its start at the screen's middle to its end, every mark on the screen; the
				// saucer is dragged along it and submit tapped (SaucerOnTheLine). The tutorial's two steps, hidden until shown:
				// how to place the saucer, and the try again after a wrong answer (a right one skips it into the round).
				GameManager_Example game = (GameManager_Example)component;
				game.endPoint.transform.localPosition = new Vector3(800f, 0f, 0f);
				SaucerOnTheLine(game, game.ufo, game.distancePoint, game.btnSubmit, nameof(GameManager_Example.SubmitAnswer));
				foreach (GameObject step in N1Objects("TutorialStep", game.transform, 2))
				{
					step.SetActive(false);
					game.list_TutorialSteps.Add(step);
				}
			})
			&& AddScene(typeof(GameManager_FriendlyMuncher), component =>
			{
				N1FillArrays(component, 4);
				// Its reset and submit buttons, which the code names only by their handlers, stand apart at the lower left and
				// right, its help button at the upper right; the four fruits in a row apart above them, each drawn and tapped to
				// its TapFood handler.
				ButtonsApart((MonoBehaviour)component, (Child("ButtonReset", component.transform).gameObject, nameof(GameManager_FriendlyMuncher.TapButtonReset)),
					(Child("ButtonSubmit", component.transform).gameObject, nameof(GameManager_FriendlyMuncher.TapButtonSubmit)));
				TappedAt(Child("ButtonHelp", component.transform).gameObject, new Vector3(700f, 400f, 0f), (MonoBehaviour)component, nameof(GameManager_FriendlyMuncher.TapButtonHelp));
				GameObject[] food = ((GameManager_FriendlyMuncher)component).objectFood;
				for (int i = 0; i < food.Length; i++)
				{
					food[i].transform.localPosition = new Vector3(-675f + 450f * i, -150f, 0f);
					N1Need<UI2DSprite>(food[i]).SetDimensions(200, 200);
					Tapped(food[i], (MonoBehaviour)component, "TapFood" + (i + 1));
				}
			})
			&& AddScene(typeof(GameManager_JunkConverterV2), component => N1JunkMachine(component, 4))
			&& AddScene(typeof(GameManager_JunkPlot), PlotArrows)
			&& AddScene(typeof(GameManager_JunkPlot2), PlotArrows)
			&& AddScene(typeof(GameManager_JunkPlot3), PlotArrows)
			&& AddScene(typeof(GameManager_JunkDifferenceV2), component =>
			{
				// The phone and transistor measuring tools show four icons each (the last two their units).
				N1JunkMachine(component, 3);
				Size(component, field => field.Name.StartsWith("objectMeasuringToolIconAlt"));
				// Each measuring tool's icon in a column at the screen's left, 250 apart (its tween, which the round plays,
				// brings it there), drawn at a button's size and tapped (untinted) to its TapIconMeasurement1..3, which shows the tool
				// and fades the icon.
				GameObject[] icons = ((GameManager_JunkDifferenceV2)component).objectMeasuringToolIcon;
				for (int i = 0; i < icons.Length; i++)
				{
					TweenPosition slide = N1Need<TweenPosition>(icons[i]);
					slide.from = slide.to = new Vector3(-750f, 300f - 250f * i, 0f);
					UntintedAt(icons[i], slide.to, 300, 120, (MonoBehaviour)component, "TapIconMeasurement" + (i + 1));
				}
			})
			&& AddScene(typeof(GameManager_JunkComparatorV2), component =>
			{
				// Three knobs (two lengths and their difference) and the two pieces of junk compared.
				GameManager_JunkComparatorV2 game = (GameManager_JunkComparatorV2)component;
				N1JunkMachine(game, 3);
				Array.Resize(ref game.spriteMeasureJunk, 2);
			})
			&& AddScene(typeof(GameManager_JunkEstimatorV2), component =>
			{
				N1JunkMachine(component, 4);
				((GameManager_JunkEstimatorV2)component).pixelPerUnitPerDifficulty = new[] { 20, 20, 20, 20, 20 };
				JunkToPick(component);
			})
			&& AddScene(typeof(GameManager_DigitalTimeV2), component =>
			{
				// Three clocks to drag into the machine (animated, holding the submitted clock), which stands apart from
				// them, each drawn on the piece dragged with it, whose press and release the game hears of
				// (N1ClocksDragged); the tray slides in.
				GameManager_DigitalTimeV2 game = (GameManager_DigitalTimeV2)component;
				N1FillArrays(game, 3);
				game.tweenerTray = Child("Tray", game.transform).gameObject.AddComponent<TweenPosition>();
				for (int i = 0; i < 3; i++)
				{
					game.listDragClock[i].transform.localPosition = new Vector3(-300f + 300f * i, -400f, 0f);
					game.listObjectClock[i].transform.SetParent(game.listDragClock[i].transform, false);
				}
				game.positionClockSubmit.localPosition = new Vector3(0f, 400f, 0f);
				Transform machine = Child("Machine", game.transform);
				machine.gameObject.AddComponent<Animator>();
				game.objectClockSubmit.transform.SetParent(machine, false);
				N1ClocksDragged(game);
			})
			&& AddScene(typeof(GameManager_P218_2), component =>
			{
				// Nine food pieces (sprite and number label), each with its collider, particle and answer picture, drawn apart
				// in a pile of three rows left of the middle: its entry (LingoIn) shows its sprite and brings it there from the
				// pipe, where the code puts it (484, -199) hidden. Each is tapped to removefood with its animator, particle and label.
				GameManager_P218_2 game = (GameManager_P218_2)component;
				for (int i = 0; i < 9; i++)
				{
					Transform food = Child("Lingo" + i, game.transform);
					food.gameObject.AddComponent<UI2DSprite>().SetDimensions(160, 160);
					UILabel label = Child("Label", food).gameObject.AddComponent<UILabel>();
					AnimationClip enter = new AnimationClip("LingoIn", 1.333f);
					enter.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, 484f, 1.333f, -500f + 200f * (i % 3)));
					enter.SetCurve("", typeof(Transform), "localPosition.y", AnimationCurve.Linear(0f, -199f, 1.333f, 200f - 200f * (i / 3)));
					enter.SetCurve("", typeof(UI2DSprite), "m_Enabled", AnimationCurve.Constant(0f, 1.333f, 1f));
					game.lingoanimator.Add(food.gameObject.AddComponent<Animator>());
					game.lingoanimator[i].runtimeAnimatorController = new RuntimeAnimatorController { name = "Lingo" }.State(enter);
					game.lingocoll.Add(food.gameObject.AddComponent<BoxCollider2D>());
					game.lingoparticle.Add(Child("Particle", food).gameObject.AddComponent<ParticleSystem>());
					game.showcorrectlingo.Add(Child("ShowCorrectLingo" + i, game.transform).gameObject);
					EventDelegate eat = new EventDelegate(game, nameof(GameManager_P218_2.removefood));
					eat.parameters[0].value = game.lingoanimator[i];
					eat.parameters[1].value = game.lingoparticle[i];
					eat.parameters[2].value = label;
					N1Need<UIButton>(food.gameObject).onClick.Add(eat);
				}
				// The submit button, on the collider the code turns on once food is eaten, stands apart at the lower right; the pipe
				// the food comes from (shootfoodanim's), where the code starts each piece's entry, drawn 200 square and tapped to
				// addfood, which shoots an eaten piece back onto the pile.
				ButtonsApart(game, (game.submitcollider.gameObject, nameof(GameManager_P218_2.SubmitAnswer)));
				TappedAt(game.shootfoodanim.gameObject, new Vector3(484f, -199f, 0f), game, nameof(GameManager_P218_2.addfood));
				game.shootfoodanim.GetComponent<UIWidget>().SetDimensions(200, 200);
				game.shootfoodanim.GetComponent<UIWidget>().ResizeCollider();
			})
			&& AddScene(typeof(FlashCardGameManager), component =>
			{
				// Each of the four gems shows a value as a number, a word or that many animated objects (1 to 10); the gems
				// stand in a row apart (the places the rounds shuffle them among), each tapped on its collider's object to
				// its OnClickOption.
				FlashCardGameManager game = (FlashCardGameManager)component;
				foreach (GameObject option in game.optionObjectArray)
				{
					P22_OptionScript_343 script = option.GetComponent<P22_OptionScript_343>();
					option.transform.localPosition = new Vector3(-600f + 400f * Array.IndexOf(game.optionObjectArray, option), -100f, 0f);
					N1Need<UI2DSprite>(script.optionColliderObject).SetDimensions(300, 300);
					Tapped(script.optionColliderObject, script, nameof(P22_OptionScript_343.OnClickOption));
					for (int value = 1; value <= 10; value++)
					{
						Transform objects = Child("Objects" + value, option.transform);
						for (int i = 0; i < value; i++)
							Child("Object" + i, objects).gameObject.AddComponent<Animator>();
						script.optionObjectValueList.Add(objects.gameObject);
					}
				}
			})
			&& AddScene(typeof(GameManager_Example2), component =>
			{
				// Six stops on the path, the three gears to drop in the slot (more, equal, less) on the machine and the
				// entries of the scene's other arrays.
				GameManager_Example2 game = (GameManager_Example2)component;
				N1FillArrays(game, 6, "btnP07Arr", "lblSymbols");
				N1FillArrays(game, 3);
				game.btnP07Arr[0].name = "btnMore";
				game.btnP07Arr[1].name = "btnEqual";
				game.btnP07Arr[2].name = "btnLess";
				SymbolGears(game, game.btnP07Arr, game.userAnswerSlot, game.userAnswerPanel, typeof(Example2_ButtonScript));
			})
			// The factory's floor; the lever at the lower right, its knob tapped to TapButtonSubmit (JunkControls).
			&& AddScene(typeof(GameManager_DatabarFactoryV2), component =>
			{
				N1FactoryFloor(component);
				JunkControls(component, nameof(GameManager_DatabarFactoryV2.TapButtonSubmit));
			})
			&& AddScene(typeof(GameManager_DatalienFactoryV2), component =>
			{
				N1FactoryFloor(component);
				JunkControls(component, nameof(GameManager_DatalienFactoryV2.TapButtonSubmit));
			})
			&& AddScene(typeof(GameManager_DatalienSpyV3), component =>
			{
				// Three buildings of heights 0 to 2 with their highlights, shapes and guards. The buildings line up in three
				// places 400 apart above the screen's middle (where the round puts the first, second and third), each place
				// (no sprite of its own: its selectable highlight, which the code fades out, drawn in it at a building's size)
				// tapped over a building's size to its TapOnHeight handler.
				GameManager_DatalienSpyV3 game = (GameManager_DatalienSpyV3)component;
				N1FillArrays(game, 3);
				game.objectHeightsFirstPosition = new Vector3(-400f, 150f, 0f);
				game.objectHeightsOtherPositionOffset = new Vector3(400f, 0f, 0f);
				for (int i = 0; i < 3; i++)
				{
					game.listObjectHeights[i].objectHeight = i;
					Transform place = Child("Place" + i, game.transform);
					place.localPosition = game.objectHeightsFirstPosition + game.objectHeightsOtherPositionOffset * i;
					place.gameObject.AddComponent<BoxCollider>().size = new Vector3(300f, 300f, 0f);
					Tapped(place.gameObject, game, "TapOnHeight" + (i + 1));
					game.listObjectHeightsHighlightSelectable[i].transform.SetParent(place, false);
					game.listObjectHeightsHighlightSelectable[i].SetDimensions(300, 300);
				}
			})
			&& AddScene(typeof(GameManager_P110), component => N1Orbs(component, 6, P110Columns))
			&& AddScene(typeof(GameManager_P121), component => N1Orbs(component, 6, P121Columns))
			&& AddScene(typeof(Selector_P208), component =>
			{
				// The selector's line is a prefab, not one of the children its Awake clears.
				Selector_P208 selector = (Selector_P208)component;
				selector.line.transform.SetParent(null, false);
				selector.line.AddComponent<UIWidget>();
			})
			&& AddScene(typeof(GameManager_P208), component =>
			{
				// One tutorial step whose first child forwards presses; the passenger's face and the question's label.
				GameManager_P208 game = (GameManager_P208)component;
				Transform step = Child("Step", game.tutorial_Objects.transform);
				Child("Button", step).gameObject.AddComponent<UIEventTrigger>();
				for (int i = 0; i < 2; i++)
				{
					Child("Mood", Child("Face" + i, game.passenger.transform)).gameObject.AddComponent<UI2DSprite>();
					Child("Label" + i, game.question_Object.transform).gameObject.AddComponent<UILabel>().gameObject.AddComponent<TweenScale>();
				}
				// Passengers (named as the carriages and the selector look for them) drawn from one sprite, their selection mark
				// (first) hidden until the selector selects them.
				game.passenger.name = "Passenger";
				Child("Mood", game.passenger.transform.GetChild(1)).SetSiblingIndex(0);
				game.passenger.transform.GetChild(0).gameObject.SetActive(false);
				N1Need<TweenPosition>(game.passenger);
				N1Need<UI2DSprite>(game.passenger);
				N1Need<BoxCollider2D>(game.passenger);
				// A carriage: its target mark, its count label and the six passengers it shows.
				Carriage_P208 carriage = N1Need<Carriage_P208>(game.carriage);
				N1Need<BoxCollider2D>(game.carriage);
				N1Need<UI2DSprite>(game.carriage);
				Child("Target", game.carriage.transform);
				Child("Count", game.carriage.transform).gameObject.AddComponent<UILabel>().text = "0";
				carriage.arr_PassengersSprites = N1Objects("Seat", game.carriage.transform, 6);
				game.list_PassengerSprites.Add(new Sprite());
				// A carriage is tapped to make it the target (or to let its last passenger off); the touch area over the
				// passengers where the code puts them, pressed to draw the selector; submit apart.
				Tapped(game.carriage, carriage, nameof(Carriage_P208.ResetTargetCarriage));
				Selecting(game, Child("touchArea", game.transform).gameObject, game.selector, game.selector.GetComponent<Selector_P208>().line, new Vector3(0f, -360f, 0f), 1000, 500);
				ButtonsApart(game, (game.button_Submit, nameof(GameManager_P208.Button_Submit)));
			})
			&& AddScene(typeof(GameManager_ChooChooDelivery_Old), component =>
			{
				// The mathling's animated body; five small cargo slots (animated, number, highlight) with the four signs
				// between them, and the group's last child.
				GameManager_ChooChooDelivery_Old game = (GameManager_ChooChooDelivery_Old)component;
				N1AnswerRows(game.correctAnsDisplay);
				Child("Body", game.mathling.transform).gameObject.AddComponent<Animator>();
				for (int i = 0; i < 6; i++)
				{
					Transform cargo = Child("Cargo" + i, game.cargoGroup.transform);
					cargo.gameObject.AddComponent<Animator>();
					Child("Number", cargo).gameObject.AddComponent<UILabel>();
					Child("Highlight", cargo).gameObject.AddComponent<UI2DSprite>();
					if (i > 0 && i < 5)
						Child("Sign" + i, game.multiplyGroup.transform);
				}
				// The short train (levels 1 to 3) and the long one (4 and 5): smoke, a head with its wheel, and cargo (its two
				// looks, tapped to break it into the small cargo put on the train) holding a number, the power's or the plain
				// one as the question puts them, with the power's exponent shown while it is the power: one cargo on the short
				// train; on the long one the front cargo and the body with the sign between them (b^e±n, n±b^e). Then the answer.
				GameObject[] trains = N1Objects("Train", game.transform, 2);
				FindField(game.GetType(), "trains").SetValue(game, trains);
				Func<string, Transform, Number_ChooChooDelivery.NumberType, float, Number_ChooChooDelivery> number = (name, parent, type, x) =>
				{
					Number_ChooChooDelivery made = (Number_ChooChooDelivery)Create(typeof(Number_ChooChooDelivery), name, parent, new List<Component> { game }, "numberType", type);
					made.transform.localPosition = new Vector3(x, 0f, 0f);
					return made;
				};
				for (int t = 0; t < trains.Length; t++)
				{
					Transform train = trains[t].transform;
					train.gameObject.AddComponent<TweenPosition>();
					for (int i = 0; i < 2; i++)
						Child("Smoke" + i, train).gameObject.AddComponent<ParticleSystem>();
					Child("Wheel", Child("Head", train)).gameObject.AddComponent<Animator>();
					for (int body = 0; body <= t; body++)
					{
						Cargo_ChooChooDelivery cargo = (Cargo_ChooChooDelivery)Create(typeof(Cargo_ChooChooDelivery), "Cargo" + body, train, new List<Component> { game });
						N1FillArrays(cargo, 2);
						cargo.parent = train;
						cargo.transform.localPosition = new Vector3(400f * body, 0f, 0f);
						cargo.gameObject.AddComponent<BoxCollider2D>();
						cargo.gameObject.AddComponent<UIEventTrigger>().onClick.Add(new EventDelegate(cargo, nameof(Cargo_ChooChooDelivery.OpenCargo)));
						Number_ChooChooDelivery held = number("Number", cargo.transform, Number_ChooChooDelivery.NumberType.QuestionOrNumber, 0f);
						held.isBody = body == 1;
						FindField(typeof(Number_ChooChooDelivery), "exponentObjects").SetValue(held, new[] { number("Power", held.transform, Number_ChooChooDelivery.NumberType.Power, 100f).gameObject });
					}
					if (t == 1)
						number("Operator", train, Number_ChooChooDelivery.NumberType.Operator, 200f);
					number("Answer", train, Number_ChooChooDelivery.NumberType.Answer, 600f);
				}
				FindField(game.GetType(), "questionNumbers").SetValue(game, N1WorkedAnswerLayouts(game.transform));
				// Four boxes float by, 300 apart along the row below the train, from the screen's middle (their reset border);
				// the answer box the scene names is one of them, not a box of its own over the train's cargo.
				Put(game, "boxStartPosition", new Vector3(0f, -350f, 0f));
				Put(game, "intervalBetweenBoxes", new Vector3(300f, 0f, 0f));
				Transform boxes = (Transform)FindField(game.GetType(), "boxGroup").GetValue(game);
				game.AnswerBox.transform.SetParent(boxes, false);
				while (boxes.GetComponentsInChildren<Box_ChooChooDelivery>(true).Length < 4)
					Create(typeof(Box_ChooChooDelivery), "Box" + boxes.GetComponentsInChildren<Box_ChooChooDelivery>(true).Length, boxes, new List<Component> { game }).gameObject.SetActive(true);
			})
			&& AddScene(typeof(GameManager_EngineSlotter_Proto), component =>
			{
				// The hint screen, shrunk away until shown.
				GameManager_EngineSlotter_Proto game = (GameManager_EngineSlotter_Proto)component;
				game.hintscreen = Child("HintScreen", game.transform).gameObject;
				game.hintscreen.transform.localScale = Vector3.zero;
				// The two slots above the three power cells, each out of the others' reach.
				game.objectQuestionSide1.transform.localPosition = new Vector3(-300f, 400f, 0f);
				game.objectQuestionSide2.transform.localPosition = new Vector3(300f, 400f, 0f);
				// The tween the code replays on a slot when a cell is slotted leaves it in its place; once played, it sounds the
				// slotted power (PlaySoundSlotPower with the slot's label). Under each slot its empty slot is drawn a cell's size (a
				// blank placeholder on its collider), seen while the code hides the slot reading "0".
				foreach (GameObject side in new[] { game.objectQuestionSide1, game.objectQuestionSide2 })
				{
					TweenPosition settle = N1Need<TweenPosition>(side);
					settle.from = settle.to = side.transform.localPosition;
					EventDelegate sounded = new EventDelegate(game, nameof(GameManager_EngineSlotter_Proto.PlaySoundSlotPower));
					sounded.parameters[0].value = (side == game.objectQuestionSide1 ? game.labelQuestionSide1 : game.labelQuestionSide2).gameObject;
					settle.onFinished.Add(sounded);
					UI2DSprite empty = Child("Empty" + side.name, game.transform).gameObject.AddComponent<UI2DSprite>();
					empty.transform.localPosition = side.transform.localPosition;
					empty.SetDimensions(200, 200);
					empty.depth = -1;
					empty.gameObject.AddComponent<BoxCollider2D>();
				}
				game.objectAnswer1.transform.localPosition = new Vector3(-400f, -400f, 0f);
				game.objectAnswer2.transform.localPosition = new Vector3(0f, -400f, 0f);
				game.objectAnswer3.transform.localPosition = new Vector3(400f, -400f, 0f);
				// Each cell is drawn 200 units square by its sprite, its number on that; NGUI drags it, telling the manager.
				GameObject[] cells = { game.objectAnswer1, game.objectAnswer2, game.objectAnswer3 };
				UI2DSprite[] sprites = { game.answer1child, game.answer2child, game.answer3child };
				UILabel[] numbers = { game.labelAnswer1, game.labelAnswer2, game.labelAnswer3 };
				for (int i = 0; i < 3; i++)
				{
					sprites[i].transform.SetParent(cells[i].transform, false);
					sprites[i].SetDimensions(200, 200);
					numbers[i].transform.SetParent(sprites[i].transform, false);
					N1DraggedForManager(cells[i], game);
				}
				// Submit, drawn at a button's size right of the cells, is tapped to TapButtonSubmit.
				Tapped(game.submitButtonObject, game, nameof(GameManager_EngineSlotter_Proto.TapButtonSubmit));
				game.submitButtonObject.transform.localPosition = new Vector3(750f, -400f, 0f);
				N1Need<UISprite>(game.submitButtonObject).SetDimensions(300, 120);
				// Each slot holds its number label and, next to it, the effect shown when a cell is slotted.
				foreach (UILabel label in new[] { game.labelQuestionSide1, game.labelQuestionSide2 })
				{
					label.transform.SetParent((label == game.labelQuestionSide1 ? game.objectQuestionSide1 : game.objectQuestionSide2).transform, false);
					label.transform.SetSiblingIndex(0);
					Child("Effect", label.transform.parent).SetSiblingIndex(1);
				}
			})
			&& AddScene(typeof(GameManager_KnobTest), component =>
			{
				// The timer label pops at each count of the countdown.
				GameManager_KnobTest game = (GameManager_KnobTest)component;
				game.labelCurrentTime.gameObject.AddComponent<TweenScale>();
				// The knob, drawn 300 units square at the screen's middle, turns only while touched: its press enables it
				// (KnobEnable) and its release disables it (KnobDisable).
				DrawnTappable(game.objectKnob.gameObject, 300, 300);
				Held(game.objectKnob.gameObject, game.objectKnob, nameof(AnswerManipulation_KnobRotation.KnobEnable), nameof(AnswerManipulation_KnobRotation.KnobDisable));
			})
			&& AddScene(typeof(GameManager_P209), component =>
			{
				// Four weights of their own (in place of the bare one wired, each drawn), the first the right one, each hung
				// on its scale in the drop zone the code takes a weight in (P209Scales), each showing its value (P209Values).
				// A weight's tween takes it back to its row when it is let go off the scale: it stands still until the code
				// plays it. Each weight pulses and the right one blinks by tweens of its own (P209Tweens).
				GameManager_P209 game = (GameManager_P209)component;
				BalancingDrag[] weights = new BalancingDrag[4];
				for (int i = 0; i < 4; i++)
				{
					weights[i] = Child("drag" + (i + 1), game.transform).gameObject.AddComponent<BalancingDrag>();
					weights[i].manager = game;
					weights[i].answer = i + 1;
					weights[i].defaultparent = game.gameObject;
					weights[i].destinationparent = Child("scale" + (i + 1), game.transform).gameObject;
					weights[i].tw = weights[i].gameObject.AddComponent<TweenPosition>();
					weights[i].tw.enabled = false;
					weights[i].gameObject.AddComponent<UI2DSprite>();
					InPlace(game, "drag" + (i + 1), weights[i]);
				}
				game.drag1allfraction.AddRange(P209Values(game));
				P209Tweens(game);
				P209Scales(game);
			})
			&& AddScene(typeof(GameManager_P209_QuestionSolver), component =>
			{
				// Four weights of their own on the game (in place of the bare one wired), each with the scale it hangs on, the
				// first the right one, each showing its value (P209Values); a weight's tween, on the weight itself, takes it
				// back to its row when it is let go off the scale, and stands still until the code plays it. Each weight
				// pulses and the right one blinks by tweens of its own (P209Tweens).
				GameManager_P209_QuestionSolver game = (GameManager_P209_QuestionSolver)component;
				for (int i = 0; i < 4; i++)
				{
					P209_BalancingDrag weight = (P209_BalancingDrag)Create(typeof(P209_BalancingDrag), "drag" + (i + 1), game.transform, new List<Component> { game });
					TweenPosition back = weight.gameObject.AddComponent<TweenPosition>();
					back.enabled = false;
					InPlace(weight, "tw", back);
					weight.manager = game;
					weight.answer = i + 1;
					weight.defaultparent = game.gameObject;
					weight.destinationparent = Child("scale" + (i + 1), game.transform).gameObject;
					InPlace(game, "drag" + (i + 1), weight);
				}
				game.drag1allfraction.AddRange(P209Values(game));
				P209Tweens(game);
				N1FillArrays(component, 8);
				P209Scales(game);
				// The hint button, drawn, marks the hint watched when tapped. After a wrong answer its tween slides it in from off
				// the screen's right edge to the right of the scale, and back out after a right one; it waits off the screen
				// until then.
				TweenPosition hint = game.hintButton;
				(hint.from, hint.to) = (new Vector3(1500f, 300f, 0f), new Vector3(1100f, 300f, 0f));
				hint.transform.localPosition = hint.from;
				hint.gameObject.AddComponent<UISprite>();
				Tapped(hint.gameObject, game, nameof(GameManager_P209_QuestionSolver.clickOnHintButton));
				// The result card's next button below its middle, tapped to ToNextScene: on to the question solver's menu.
				game.toNextSceneName = nameof(SystemMenu_QuestionSolver);
				TappedAt(Child("NextButton", game.QS_ResultCard.transform).gameObject, new Vector3(0f, -250f, 0f), game, nameof(GameManager_P209_QuestionSolver.ToNextScene));
				// Its own revision bar, a star for each right answer of the streak that passes: each star grows by its tween
				// when the code plays it, empty until then. The stars stand side by side where the code plays its particle
				// for each (from particleStartPos, particlePosMultiplier apart), the line growing from the first to the right;
				// the bar stands so that its row shows at the screen's top.
				ProgressionBar_RevisionModule bar = (ProgressionBar_RevisionModule)Create(typeof(ProgressionBar_RevisionModule), "RevisionBar", component.transform, new List<Component> { component });
				N1FillArrays(bar, DataStorage_QuestionSolver.howManyInARowToPass);
				bar.transform.localPosition = new Vector3(0f, -200f, 0f);
				bar.progressLine.transform.localPosition = bar.particleStartPos;
				for (int i = 0; i < bar.starArr.Length; i++)
				{
					TweenScale star = bar.starArr[i];
					star.transform.localPosition = bar.particleStartPos + new Vector3(bar.particlePosMultiplier * i, 0f, 0f);
					star.from = Vector3.zero;
					star.to = Vector3.one;
					star.enabled = false;
				}
			})
			&& AddScene(typeof(GameManager_P10_New), component =>
			{
				N1CellPool(component, typeof(P10_CellController_New));
				N1CellButtons(component);
				RemovalBar(component, nameof(GameManager_P10_New.ClickToRemoveTens), nameof(GameManager_P10_New.ClickToRemoveOnes));
			})
			&& AddScene(typeof(GameManager_P10_Proto), component =>
			{
				// Its correct answer shows a row of cells and a row of labels per place value (ones to thousands).
				Transform rows = ((GameManager_P10_Proto)component).correctAnsDisplay.animStuff_Parent;
				N1AnswerRows(((GameManager_P10_Proto)component).correctAnsDisplay);
				for (int place = 0; place < 4; place++)
				{
					Child("Cells" + place, rows.GetChild(0));
					Child("Label" + place, rows.GetChild(1)).gameObject.AddComponent<UILabel>();
				}
				N1CellPool(component, typeof(P10_CellController_Proto));
				// Its reset and submit buttons are enabled through their colliders, as NGUI's are (a cell takes a press only
				// while submit is).
				N1CellButtons(component);
				RemovalBar(component, nameof(GameManager_P10_Proto.ClickToRemoveHundreds), nameof(GameManager_P10_Proto.ClickToRemoveTens), nameof(GameManager_P10_Proto.ClickToRemoveOnes));
			})
			&& AddScene(typeof(ChooChooDelivery.Manager.GameManager_ChooChooDelivery), component =>
			{
				N1AnswerRows(((ChooChooDelivery.Manager.GameManager_ChooChooDelivery)component).correctAnsDisplay);
				((ChooChooDelivery.Manager.GameManager_ChooChooDelivery)component).questionNumbers = N1WorkedAnswerLayouts(component.transform);
				// Four answer boxes float by, 360 apart across the row below the train the drag hint starts from (the code's
				// hint runs from (0, -700) to the train stopped at (0, 0)): the game's world stands 350 above the screen's
				// middle, so the train and the row both show; the boxes stand in the row from the start, where the code's
				// ResetObject puts them. The long train of levels 4 and 5 is a train of its own.
				component.transform.localPosition = new Vector3(0f, 350f, 0f);
				Vector3 start = new Vector3(-900f, -700f, 0f);
				const float apart = 360f;
				Transform boxes = (Transform)FindField(component.GetType(), "answerBoxGroup").GetValue(component);
				while (boxes.GetComponentsInChildren<AnswerBox_ChooChooDelivery>(true).Length < 4)
					Create(typeof(AnswerBox_ChooChooDelivery), "AnswerBox" + boxes.GetComponentsInChildren<AnswerBox_ChooChooDelivery>(true).Length, boxes, new List<Component> { component }).gameObject.SetActive(true);
				for (int i = 0; i < 4; i++)
					boxes.GetChild(i).localPosition = start + new Vector3(apart * (i + 1), 0f, 0f);
				Put(component, "answerBoxStartPos", start);
				Put(component, "distanceBetweenAnswerBox", apart);
				Put(component, "longTrain", Create(typeof(LongTrain_ChooChooDelivery), "longTrain", component.transform, new List<Component>()));
			})
			// A train's head and cargo boxes, each its own, the head in front of the box a user taps; a cargo box's own
			// numbers, its animated body first, and the group it breaks into: five small boxes with the four signs between them.
			&& AddScene(typeof(Train_ChooChooDelivery), train =>
			{
				Own(train, "head", "woodenBox", "metalBox");
				((Train_ChooChooDelivery)train).head.transform.localPosition = new Vector3(400f, 0f, 0f);
			})
			&& AddScene(typeof(LongTrain_ChooChooDelivery), train => Own(train, "head", "woodenBox", "metalBox", "woodenTailBox", "metalTailBox"))
			&& AddScene(typeof(CargoBase_ChooChooDelivery), cargo => Own(cargo, "wholeNumber"))
			&& AddScene(typeof(CargoBox_ChooChooDelivery), component =>
			{
				CargoBox_ChooChooDelivery box = (CargoBox_ChooChooDelivery)component;
				Own(box, "wholeNumber", "exponent", "cargoGroup");
				for (int i = 0; i < 5; i++)
				{
					Create(typeof(CargoBase_ChooChooDelivery), "Box" + i, box.cargoGroup.boxGroup, new List<Component>());
					if (i > 0)
						Child("Sign" + i, box.cargoGroup.multiplyGroup);
				}
				Transform body = Child("Body", box.transform);
				body.SetSiblingIndex(0);
				body.gameObject.AddComponent<Animator>();
			})
			&& AddScene(typeof(GameManager_AirlineLuggage), component =>
			{
				// Four containers spread on the floor, 200 apart, and above them on the belt the question's two and the empty
				// one it is answered in (the last), each standing at its rest place, drawn 160 units square with its label on
				// it and its own collider (the code's); NGUI drags the four on the floor, telling the manager.
				GameManager_AirlineLuggage game = (GameManager_AirlineLuggage)component;
				game.objectContainer = new UITweener[7];
				game.objectContainerCollider = new BoxCollider2D[7];
				for (int i = 0; i < 7; i++)
				{
					TweenPosition container = Child("Container" + i, game.transform).gameObject.AddComponent<TweenPosition>();
					container.from = container.to = container.transform.localPosition = i < 4 ? new Vector3(-300f + 200f * i, -400f, 0f) : new Vector3(-400f + 400f * (i - 4), 350f, 0f);
					container.gameObject.AddComponent<UI2DSprite>().SetDimensions(160, 160);
					game.objectContainer[i] = container;
					game.objectContainerCollider[i] = container.gameObject.AddComponent<BoxCollider2D>();
					if (i < 4)
						N1DraggedForManager(container.gameObject, game);
				}
				N1FillArrays(game, 7);
				for (int i = 0; i < 7; i++)
					game.objectContainerLabel[i].transform.SetParent(game.objectContainer[i].transform, false);
				foreach (GameObject sign in game.objectSign)
				{
					sign.AddComponent<TweenPosition>();
					sign.AddComponent<TweenRotation>();
				}
				foreach (GameObject icon in game.listMachineResultIcon)
					icon.AddComponent<TweenScale>();
			});

		/// <summary>A part the game's manager takes the drag of (the general drag rule leaves managers out): NGUI's UIDragObject
		/// moves it, its press calling the manager's DragOn and its release DragOff.</summary>
		static void N1DraggedForManager(GameObject part, MonoBehaviour game)
		{
			N1Need<UIDragObject>(part);
			Held(part, game, "DragOn", "DragOff");
		}

		/// <summary>
		/// The number-line saucer (GameManager_Example, GameManagerP18): pressed on its own collider (which its code turns on
		/// and off), NGUI drags it along the line, and with it its marker (distancePoint), whose place the code reads; let go,
		/// it calls adjustUFO, which snaps both to the nearest mark. Submit, drawn at a button's size in the lower right clear
		/// of the line, is tapped to the game's handler on the collider its code turns on and off.
		/// </summary>
		static void SaucerOnTheLine(MonoBehaviour game, GameObject ufo, GameObject marker, GameObject submit, string handler)
		{
			foreach (GameObject moved in new[] { ufo, marker })
			{
				UIDragObject drag = ufo.AddComponent<UIDragObject>();
				drag.target = moved.transform;
				drag.dragMovement = Vector3.right;
			}
			ufo.AddComponent<UIEventTrigger>().onRelease.Add(new EventDelegate(game, "adjustUFO"));
			Tapped(submit, game, handler);
			submit.transform.localPosition = new Vector3(700f, -400f, 0f);
			N1Need<UISprite>(submit).SetDimensions(300, 120);
		}

		/// <summary>
		/// The junk machines: their arrays' entries, the tweens of the failure smoke, knobs that turn a notch per 10 pixels
		/// dragged, and their controls as a user works them (JunkControls; each submits by TapButtonSubmit).
		/// </summary>
		static void N1JunkMachine(Component game, int count)
		{
			N1FillArrays(game, count);
			N1SmokeTweens(game);
			AnswerKnob_JunkRecycler[] knobs = (AnswerKnob_JunkRecycler[])FindField(game.GetType(), "listAnswerKnob")?.GetValue(game);
			foreach (AnswerKnob_JunkRecycler knob in knobs ?? new AnswerKnob_JunkRecycler[0])
				knob.dragRequirementToSwitch = 10f;
			JunkControls(game, "TapButtonSubmit");
		}

		/// <summary>
		/// The junk plots (JunkPlot, JunkPlot2, JunkPlot3): a junk machine of five knobs, one a point of the line plot, and each
		/// point's arrows (no field names them): its up arrow above its knob and its down arrow below it, each drawn 200 by 100
		/// on a collider of its own and tapped to the game's TapButtonAnswerChange of that point (1Up, 1Dn ... 5Dn).
		/// </summary>
		static void PlotArrows(Component game)
		{
			N1JunkMachine(game, 5);
			AnswerKnob_JunkRecycler[] knobs = Get<AnswerKnob_JunkRecycler[]>(game, "listAnswerKnob");
			for (int i = 0; i < knobs.Length; i++)
				foreach ((string way, float y) in new[] { ("Up", 130f), ("Dn", -130f) })
				{
					GameObject arrow = Child("Arrow" + way, knobs[i].transform).gameObject;
					TappedAt(arrow, new Vector3(0f, y, 0f), (MonoBehaviour)game, "TapButtonAnswerChange" + (i + 1) + way);
					arrow.GetComponent<UIWidget>().SetDimensions(200, 100);
					arrow.GetComponent<UIWidget>().ResizeCollider();
				}
		}

		/// <summary>
		/// The factories: three kinds of part (each with its collider), their labels and gauges, the smoke's tweens. The parts
		/// come in on the belt near the screen's top and fall down the screen away from a point high above it; the bin stands
		/// on the floor near the bottom, clear of them until a drag takes it under one, drawn by its sprite (which its code
		/// scales as a part lands), so NGUI's box on it spans what a user sees and presses.
		/// </summary>
		static void N1FactoryFloor(Component game)
		{
			N1FillArrays(game, 3);
			foreach (ObjectPart_DatalienFactory part in (ObjectPart_DatalienFactory[])FindField(game.GetType(), "objectPartsPrefab").GetValue(game))
			{
				part.gameObject.AddComponent<BoxCollider2D>();
				part.moveAwayFromThisPoint = new Vector3(0f, 5000f, 0f);
			}
			Put(game, "objectPartsSpawnPoint", new Vector3(0f, 400f, 0f));
			Transform bin = Get<Component>(game, "draggableBin").transform;
			bin.localPosition = new Vector3(0f, -380f, 0f);
			Get<UI2DSprite>(game, "spriteDraggableBin").transform.SetParent(bin, false);
			N1SmokeTweens(game);
		}

		/// <summary>Each failure smoke fades and moves by its tweens.</summary>
		static void N1SmokeTweens(Component game)
		{
			foreach (UI2DSprite smoke in (UI2DSprite[])FindField(game.GetType(), "spriteFailSmoke").GetValue(game))
			{
				smoke.gameObject.AddComponent<TweenAlpha>();
				smoke.gameObject.AddComponent<TweenPosition>();
			}
		}

		/// <summary>The clock games' clocks (DigitalTimeV2's, N2Clocks's): a clock's press and release (an event trigger on it)
		/// tell the game a clock is dragged (DragClockOn: it stays where the drag takes it) and let go (DragClockOff: it is
		/// taken if let go at the slot, else it goes back to its place). The clock the code sets to the right time after a wrong
		/// answer in adaptive mode stands in the answer panel, which slides in and out with it.</summary>
		static void N1ClocksDragged(Component game)
		{
			foreach (UIDragObject clock in (UIDragObject[])FindField(game.GetType(), "listDragClock").GetValue(game))
				Held(clock.gameObject, game, "DragClockOn", "DragClockOff");
			InAnswerWindow(Get<CorrectAnswerDisplay>(game, "panelAnswerDisplay"), Get<ObjectClock_TellingTime>(game, "objectClockAnswerDisplay").gameObject);
		}

		/// <summary>
		/// The pool the cells are spawned from into the game, under the UI root that scales them to the screen: a one, a
		/// ten, a hundred (breakable or not) and a thousand cell, each of its type and worth, with a pop and a charging sound
		/// and its sphere, the collider its code takes for its own (there before the script that asks for a collider); the
		/// walls just past either side of the screen, as high as it, that a cell rolling off leaves the play through (known by
		/// their names, on colliders), and the line at the screen's bottom that a cell falling past goes back to the pool at.
		/// A held cell is sought through the UI camera that shows the cells.
		/// </summary>
		static void N1CellPool(Component game, Type cellController)
		{
			foreach ((string wall, float side) in new[] { ("Out_Left", -1f), ("Out_Right", 1f) })
			{
				Transform edge = Child(wall, game.transform);
				edge.localPosition = new Vector3(side * 1010f, 0f, 0f);
				edge.gameObject.AddComponent<BoxCollider>().size = new Vector3(100f, 1080f, 1f);
			}
			InPlace(game, "inputCamera", UICamera.mainCamera);
			((Transform)FindField(game.GetType(), "bottomLine").GetValue(game)).localPosition = new Vector3(0f, -540f, 0f);
			GameObject pool = EmptyPool();
			string[] cells = { "Cell_One", "Cell_Ten", "Cell_Hundred", "Cell_Hundred_Unbreakable", "Cell_Thousand" };
			int[] worths = { 1, 10, 100, 100, 1000 };
			for (int i = 0; i < cells.Length; i++)
			{
				string cell = cells[i];
				GameObject original = Child(cell, pool.transform).gameObject;
				original.SetActive(false);
				Need(original, typeof(Rigidbody), typeof(SphereCollider));
				Component controller = original.AddComponent(cellController);
				Wire(controller, 0, new List<Component> { game, controller });
				Put(controller, "cellType", Enum.Parse(FindField(cellController, "cellType").FieldType, cell.Substring(5)));
				Put(controller, "isBreakable", cell != "Cell_Hundred_Unbreakable");
				Put(controller, "pointWorth", worths[i]);
				Put(controller, "s_popArr", new[] { new AudioClip() });
				Put(controller, "s_chargeArr", new[] { new AudioClip() });
				PoolingSystem.Instance.Register(cell, original, game.transform);
			}
		}

		/// <summary>
		/// The cell games' reset and submit buttons (P10), each drawn at a button's size and tapped to its handler, in the
		/// screen's lower corners clear of the cells played at its middle: reset on the left, submit on the right.
		/// </summary>
		static void N1CellButtons(Component game)
		{
			foreach ((string button, string handler, float x) in new[] { ("resetButton", "ClickToReset", -700f), ("submitButton", "ClickToSubmit", 700f) })
			{
				GameObject holder = ((UIButton)FindField(game.GetType(), button).GetValue(game)).gameObject;
				Tapped(holder, (MonoBehaviour)game, handler);
				holder.transform.localPosition = new Vector3(x, -400f, 0f);
				N1Need<UISprite>(holder).SetDimensions(300, 120);
			}
		}

		/// <summary>The cell games' removal bar (P10; no field names its buttons): a button for each place value given, from the
		/// largest, in a row between reset and submit at the screen's foot, each drawn 200 by 120 and tapped to its handler,
		/// which takes that much off the points collected.</summary>
		static void RemovalBar(Component game, params string[] handlers)
		{
			Transform bar = Child("RemovalBar", game.transform);
			for (int i = 0; i < handlers.Length; i++)
			{
				GameObject button = Child(handlers[i], bar).gameObject;
				TappedAt(button, new Vector3(250f * (i - (handlers.Length - 1) / 2f), -400f, 0f), (MonoBehaviour)game, handlers[i]);
				button.GetComponent<UIWidget>().SetDimensions(200, 120);
				button.GetComponent<UIWidget>().ResizeCollider();
			}
		}

		/// <summary>The scene's PoolingSystem, awake with no objects of its own to pool.</summary>
		static GameObject EmptyPool()
		{
			GameObject pool = new GameObject("PoolingSystem");
			pool.SetActive(false);
			FindField(typeof(PoolingSystem), "poolingObjectDataList").SetValue(pool.AddComponent<PoolingSystem>(), new PoolingSystem.PoolingObjectData[0]);
			pool.SetActive(true);
			return pool;
		}

		/// <summary>The correct-answer display's animation holder: the solution and answer labels (or cell and label rows).</summary>
		static void N1AnswerRows(CorrectAnswerDisplay display)
		{
			for (int i = 0; i < 2; i++)
				Child("Row" + i, display.animStuff_Parent).gameObject.AddComponent<UILabel>();
		}

		/// <summary>The orb games: their orb lists, the six orb colours, the answer's number, colour and code slots, the row, and
		/// the submit button drawn at a button's size at the lower right, clear of the orbs, on the collider the code turns on once
		/// every slot is filled (submitcollider), and tapped to SubmitAnswer.</summary>
		static void N1Orbs(Component game, int count, float[] columns)
		{
			UI2DSprite submit = Get<UI2DSprite>(game, "submitbutton");
			submit.transform.localPosition = new Vector3(700f, -400f, 0f);
			submit.SetDimensions(240, 120);
			UnityEngine.Object.DestroyImmediate(submit.GetComponent<BoxCollider>());
			InPlace(game, "submitcollider", submit.gameObject.AddComponent<BoxCollider2D>());
			Tapped(submit.gameObject, (MonoBehaviour)game, "SubmitAnswer");
			// The orbs dropped in a round (chosenorb) are the code's own list, empty until a drop.
			N1FillArrays(game, count, "chosenorb");
			OrbRow(game, columns);
			foreach (string colours in new[] { "maincolor", "glowcolor", "touchglowcolor" })
				((List<Color>)FindField(game.GetType(), colours).GetValue(game)).AddRange(new[] { Color.blue, Color.yellow, Color.green, Color.magenta, Color.red, Color.red });
			foreach (string slots in new[] { "answerstring", "answercolor", "orbcolorcode" })
				for (int i = 0; i < count; i++)
					((List<string>)FindField(game.GetType(), slots).GetValue(game)).Add(string.Empty);
		}

		/// <summary>The middle of each x range in which an orb's release takes a slot (OrbDrag_110's a1 to a6, OrbDrag_121's a1 to a5).</summary>
		static readonly float[] P110Columns = { -465f, -260f, -60f, 105f, 285f, 455f }, P121Columns = { -385f, -200f, 0f, 197.5f, 415f };

		/// <summary>
		/// The orb games' row (normal and adaptive modes): a release in the tray an orb is dragged in takes the slot whose x range
		/// holds it, between local y -30 and 180, and puts the orb 154 above that slot's holder. So each slot's holder stands at
		/// its range's middle in the tray, the one every orb names, and the question's orb of that slot 154 above it, where a
		/// dropped orb fills its gap, one orb a slot (P121 has five), as OrbRowSlots stands them. The orbs wait in a row below
		/// the window, each apart, and a missed one slides home on its own tween. The choice orb the manager deals a number and
		/// colour to is the orb its script drags (the manager's choice index is the orb's ball): its sprite, glow (glow2, drawn
		/// under it), touch glow (glow, drawn over it and lit while held), shadow and label.
		/// </summary>
		static void OrbRow(Component game, float[] columns)
		{
			System.Collections.IList orbs = (System.Collections.IList)FindField(game.GetType(), "orblist").GetValue(game);
			Transform tray = ((GameObject)FindField(orbs[0].GetType(), "defaultparent").GetValue(orbs[0])).transform;
			for (int i = 0; i < columns.Length; i++)
			{
				Transform holder = Child("orbholder" + (i + 1), tray);
				holder.localPosition = new Vector3(columns[i], 0f, 0f);
				foreach (Component orb in orbs)
					FindField(orb.GetType(), holder.name).SetValue(orb, holder.gameObject);
			}
			OrbRowSlots(game, new[] { "mainorb", "mainorbglow", "mainorbtouchglow", "mainorblabel", "mainorbshadow" }, "pedestal", tray, columns, 154f);
			for (int i = 0; i < orbs.Count; i++)
			{
				Component orb = (Component)orbs[i];
				orb.transform.localPosition = new Vector3(-450f + 180f * i, -250f, 0f);
				TweenPosition slide = orb.GetComponent<TweenPosition>() ?? orb.gameObject.AddComponent<TweenPosition>();
				slide.enabled = false;
				FindField(orb.GetType(), "tweenpos").SetValue(orb, slide);
				FindField(orb.GetType(), "ball").SetValue(orb, i);
				foreach (string[] names in ChoiceParts)
				{
					System.Collections.IList choice = (System.Collections.IList)FindField(game.GetType(), names[0]).GetValue(game);
					Component own = (Component)FindField(orb.GetType(), names[1]).GetValue(orb);
					UnityEngine.Object.DestroyImmediate(RowPart(game, names[0], i).gameObject);
					choice[i] = choice is List<GameObject> ? own.gameObject : (object)own;
				}
			}
		}

		/// <summary>The manager's list of each part of its choice orbs, and the orb's own field for that part.</summary>
		static readonly string[][] ChoiceParts =
		{
			new[] { "choiceorb", "selforb" }, new[] { "choiceorbglow", "glow2" }, new[] { "choiceorbtouchglow", "glow" },
			new[] { "choiceorbshadow", "shadow" }, new[] { "choiceorblabel", "selflabel" }
		};

		/// <summary>
		/// A row of orbs the code names by its lists (orb, glow, touch glow, label, and shadow where it has one), one a slot, at
		/// the slots' columns and this height under the parent. The code makes a gap by hiding its orb (and shadow) alone, and a
		/// dropped orb shows the shadow: so the orb's glow, touch glow and label stand under the orb, the shadow beside it. A
		/// slot whose pedestal the game names (pedestal1, pedestal5: P121 hides its short row's outer slots by them) holds its
		/// orb and shadow.
		/// </summary>
		static void OrbRowSlots(Component game, string[] parts, string pedestal, Transform parent, float[] columns, float y)
		{
			foreach (string part in parts)
			{
				System.Collections.IList row = (System.Collections.IList)FindField(game.GetType(), part).GetValue(game);
				for (int i = row.Count - 1; i >= columns.Length; i--)
				{
					UnityEngine.Object.DestroyImmediate(RowPart(game, part, i).gameObject);
					row.RemoveAt(i);
				}
			}
			for (int i = 0; i < columns.Length; i++)
			{
				Transform stand = parent, shown = RowPart(game, parts[0], i);
				Vector3 place = new Vector3(columns[i], y, 0f);
				if (pedestal != null && FindField(game.GetType(), pedestal + (i + 1))?.GetValue(game) is GameObject held)
				{
					held.transform.SetParent(parent, false);
					held.transform.localPosition = place;
					stand = held.transform;
					place = Vector3.zero;
				}
				// The orb and its shadow (the fifth part) stand at the slot, the glows and label under the orb.
				for (int k = 0; k < parts.Length; k++)
				{
					bool standing = k == 0 || k == 4;
					Transform part = RowPart(game, parts[k], i);
					part.SetParent(standing ? stand : shown, false);
					part.localPosition = standing ? place : Vector3.zero;
				}
			}
		}

		/// <summary>The object of the row's part (an orb's sprite, glow, shadow or label) in that slot.</summary>
		static Transform RowPart(Component game, string part, int slot)
		{
			object shown = ((System.Collections.IList)FindField(game.GetType(), part).GetValue(game))[slot];
			return (shown as GameObject ?? ((Component)shown).gameObject).transform;
		}

		/// <summary>
		/// P209's balance (all its games): what each weight hangs on (its destinationparent: P209's scale, P209_AL's rope)
		/// stands in the drop zone its code takes a weight let go in (local x -119 to 58, y 201 to 366), and the game is drawn
		/// at 0.7 of its size, so the code's places from the weights' row (y -661) to the zone's top show on the 1080-high
		/// screen.
		/// </summary>
		static void P209Scales(Component game)
		{
			for (int i = 1; i <= 4; i++)
				Get<GameObject>(Get<Component>(game, "drag" + i), "destinationparent").transform.localPosition = new Vector3(-30f, 280f, 0f);
			game.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
		}

		/// <summary>
		/// P209's tweens (all its games), on the weights the code plays them for: twscale1 to twscale4 each weight's pulse
		/// (drag1 to drag4), played while a question is asked and stopped on submit; correctanswerblink the right answer's
		/// blink (drag1, which a wrong answer shows beside the ring leader's text), fading it out and back twice and leaving it
		/// shown. Each stands still until the code plays it.
		/// </summary>
		static void P209Tweens(Component game)
		{
			for (int i = 1; i <= 4; i++)
			{
				TweenScale pulse = Get<Component>(game, "drag" + i).gameObject.AddComponent<TweenScale>();
				(pulse.from, pulse.to, pulse.style, pulse.duration) = (Vector3.one, new Vector3(1.1f, 1.1f, 1f), UITweener.Style.PingPong, 0.5f);
				pulse.enabled = false;
				InPlace(game, "twscale" + i, pulse);
			}
			TweenAlpha blink = Get<Component>(game, "drag1").gameObject.AddComponent<TweenAlpha>();
			(blink.from, blink.to, blink.duration) = (0f, 1f, 1.5f);
			blink.animationCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.25f, 0f), new Keyframe(0.5f, 1f), new Keyframe(0.75f, 0f), new Keyframe(1f, 1f));
			blink.enabled = false;
			InPlace(game, "correctanswerblink", blink);
		}

		/// <summary>
		/// P209's values (all its games), on the weights drag1 to drag4 (the answer, then options 1 to 3) as the code shows
		/// them by difficulty. From 3 up, numbers: a weight's numerator above its middle (where the code puts it at 4 and 5,
		/// or at the middle for a whole number), its line and denominator under it, the line hidden until the code shows it;
		/// the question's own (questionnumer, divlinequestion, questiondenom, shown at 4 and 5) stand so at the game's middle.
		/// At 1 and 2, shapes: each of One…, Two…, Three… and Four…DivisionN (the question's Question… at the game's
		/// middle) holds its N pieces (…DivisionNlist) side by side as a bar across its weight; the code shades them (by
		/// colour, or by showing the shaded ones) and shows the shape the denominator names, all hidden until then. Gives
		/// drag1's pieces, the right answer's that its code tints.
		/// </summary>
		static List<UI2DSprite> P209Values(Component game)
		{
			List<UI2DSprite> answer = new List<UI2DSprite>();
			string[] shapes = { "Question", "One", "Two", "Three", "Four" };
			for (int which = 0; which < shapes.Length; which++)
			{
				Transform weight = which > 0 ? Get<Component>(game, "drag" + which).transform : game.transform;
				string numer = which > 0 ? "answer" + which + "numer" : "questionnumer";
				string divline = which > 0 ? "divline" + which : "divlinequestion";
				string denom = which > 0 ? "answer" + which + "denom" : "questiondenom";
				foreach ((string part, float y) in new[] { (numer, 24f), (divline, -7f), (denom, -38f) })
				{
					object value = Get<object>(game, part);
					Transform shown = value is GameObject line ? line.transform : ((Component)value).transform;
					shown.SetParent(weight, false);
					shown.localPosition = new Vector3(0f, y, 0f);
				}
				Get<GameObject>(game, divline).SetActive(false);
				foreach (int count in new[] { 2, 3, 4, 6, 8 })
				{
					string name = shapes[which] + "Division" + count;
					GameObject shape = Get<GameObject>(game, name);
					shape.transform.SetParent(weight, false);
					shape.SetActive(false);
					System.Collections.IList pieces = Get<System.Collections.IList>(game, name + "list");
					for (int i = 0; i < count; i++)
					{
						UI2DSprite piece = Child(name + "list" + i, shape.transform).gameObject.AddComponent<UI2DSprite>();
						piece.width = 96 / count;
						piece.height = 40;
						piece.transform.localPosition = new Vector3(96f * (i + 0.5f) / count - 48f, 0f, 0f);
						pieces.Add(pieces is List<GameObject> ? (object)piece.gameObject : piece);
						if (which == 1)
							answer.Add(piece);
					}
				}
			}
			return answer;
		}

		/// <summary>A Datalien Mission's buttons: in the question window, the left arrow that shortens the case and, right of
		/// it, the right arrow that lengthens it, above submit at the lower right, each tapped to the game's handler (TapOnLeft,
		/// TapOnRight, TapButtonSubmit).</summary>
		static void CaseButtons(MonoBehaviour game, GameObject window, GameObject submit)
		{
			TappedAt(Child("LeftArrow", window.transform).gameObject, new Vector3(300f, -200f, 0f), game, "TapOnLeft");
			TappedAt(Child("RightArrow", window.transform).gameObject, new Vector3(650f, -200f, 0f), game, "TapOnRight");
			TappedAt(submit, new Vector3(650f, -380f, 0f), game, "TapButtonSubmit");
		}

		/// <summary>Gives each empty public array (or list) of objects or positions the count of entries the scene holds.</summary>
		static void N1FillArrays(Component owner, int count, params string[] runTime)
		{
			foreach (System.Reflection.FieldInfo field in owner.GetType().GetFields().Where(field => !runTime.Contains(field.Name)))
			{
				if (field.GetValue(owner) is System.Collections.IList list && !(list is Array) && list.Count == 0
					&& typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType.GetGenericArguments()[0]))
					for (int i = 0; i < count; i++)
						list.Add(Fill(owner, field, field.FieldType.GetGenericArguments()[0], field.Name + i, 1, new List<Component> { owner }));
				Type element = field.FieldType.GetElementType();
				if (element == null || !(field.GetValue(owner) is Array array) || array.Length > 0 || field.FieldType.GetArrayRank() != 1)
					continue;
				array = Array.CreateInstance(element, count);
				for (int i = 0; i < count; i++)
					if (typeof(UnityEngine.Object).IsAssignableFrom(element))
						array.SetValue(Fill(owner, field, element, field.Name + i, 1, new List<Component> { owner }), i);
				field.SetValue(owner, array);
			}
		}

		/// <summary>The worked answer's two layouts (a power, or a power and a number around a sign): number labels each with its exponent label.</summary>
		static GameObject[] N1WorkedAnswerLayouts(Transform parent)
		{
			GameObject[] layouts = N1Objects("QuestionNumbers", parent, 2);
			foreach (GameObject layout in layouts)
				for (int i = 0; i < 3; i++)
					Child("Exponent", Child("Number" + i, layout.transform).gameObject.AddComponent<UILabel>().transform).gameObject.AddComponent<UILabel>();
			return layouts;
		}

		/// <summary>
		/// Parts that are the owner's own (a box's numbers, a train's cargo): a field the generic wiring pointed at
		/// another's part of its type (or left empty) gets one of its own.
		/// </summary>
		static void Own(Component owner, params string[] fields)
		{
			foreach (string name in fields)
			{
				System.Reflection.FieldInfo field = FindField(owner.GetType(), name);
				if (!(field.GetValue(owner) is Component part && part != null && part.name == name && part.transform.parent == owner.transform))
					field.SetValue(owner, Create(field.FieldType, name, owner.transform, new List<Component>()));
			}
		}

		/// <summary>Planet 256's three targets (target1 to target3, for "&lt;", "=" and "&gt;" as the code explodes them) in a row
		/// below the screen's middle, where a shot counts, each drawn at a button's size and tapped to Answering with its sign
		/// (its onClick's parameter).</summary>
		static void Targets(MonoBehaviour game)
		{
			for (int i = 0; i < 3; i++)
			{
				GameObject target = Get<UI2DSprite>(game, "target" + (i + 1)).gameObject;
				TappedAt(target, new Vector3(500f * i - 500f, -200f, 0f), game, "Answering");
				target.GetComponent<UIButton>().onClick[0].parameters[0].value = "<=>"[i].ToString();
			}
		}

		/// <summary>Planet 273's plus buttons, one a fraction (on the collider the code turns on and off), in a row apart above
		/// submit, each drawn at a button's size and tapped to increasecount with the fraction's count label and what the code
		/// plays on the count (an EventDelegate with its parameters).</summary>
		static void PlusButtons(MonoBehaviour game, Component[] plus, UILabel[] counts, Func<int, Component> played)
		{
			for (int i = 0; i < plus.Length; i++)
			{
				plus[i].transform.localPosition = new Vector3(-600f + 300f * i, -200f, 0f);
				N1Need<UISprite>(plus[i].gameObject).SetDimensions(160, 120);
				EventDelegate count = new EventDelegate(game, "increasecount");
				count.parameters[0].value = counts[i];
				count.parameters[1].value = played(i);
				N1Need<UIButton>(plus[i].gameObject).onClick.Add(count);
			}
		}

		/// <summary>Planet 273's reset (at the lower left, tapped to resetcount) and submit buttons (its games', ButtonsApart):
		/// each shows its text a little above its middle, which its press takes down (submitpressed, resetpressed with the
		/// text: an event trigger's press).</summary>
		static void PressedTexts(MonoBehaviour game, Component submit, Component reset)
		{
			foreach ((Component button, string handler) in new[] { (submit, "submitpressed"), (reset, "resetpressed") })
			{
				UILabel text = Child("Text", button.transform).gameObject.AddComponent<UILabel>();
				text.transform.localPosition = new Vector3(0f, 8f, 0f);
				EventDelegate pressed = new EventDelegate(game, handler);
				pressed.parameters[0].value = text.gameObject;
				N1Need<UIEventTrigger>(button.gameObject).onPress.Add(pressed);
			}
		}

		/// <summary>A digit wheel's buttons (no field names them): for each digit, left to right 200 apart across the screen's
		/// middle, its up button above and its down button below, each drawn at a button's size on a collider of its own and
		/// tapped to the game's handler with the digit's label (its onClick's parameter). Gives their colliders.</summary>
		static IEnumerable<BoxCollider2D> DigitButtons(MonoBehaviour game, string up, string down, params UILabel[] digits)
		{
			List<BoxCollider2D> colliders = new List<BoxCollider2D>();
			for (int i = 0; i < digits.Length; i++)
				foreach ((string handler, float y) in new[] { (up, 150f), (down, -150f) })
				{
					GameObject button = Child(digits[i].name + handler, game.transform).gameObject;
					colliders.Add(button.AddComponent<BoxCollider2D>());
					TappedAt(button, new Vector3(200f * i - 100f * (digits.Length - 1), y, 0f), game, handler);
					button.GetComponent<UISprite>().SetDimensions(160, 120);
					button.GetComponent<UISprite>().ResizeCollider();
					button.GetComponent<UIButton>().onClick[0].parameters[0].value = digits[i];
				}
			return colliders;
		}

		static T N1Need<T>(GameObject holder) where T : Component
		{
			return holder.GetComponent<T>() ?? holder.AddComponent<T>();
		}

		/// <summary>Gives the object each of the parts it lacks, in turn.</summary>
		static void Need(GameObject holder, params Type[] parts)
		{
			foreach (Type part in parts)
				if (holder.GetComponent(part) == null)
					holder.AddComponent(part);
		}

		static GameObject[] N1Objects(string name, Transform parent, int count)
		{
			return Array.ConvertAll(Places(parent, name, count), place => place.gameObject);
		}
	}
}
