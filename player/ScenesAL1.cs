using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the scenes of group AL1's adaptive-learning games hold beyond the generic wiring: the entries of the
	/// lists and arrays their code indexes, objects of their own where several fields of one class would share one,
	/// and the values the scene sets.
	/// </summary>
	public static partial class SceneBuilder
	{
		static readonly bool ScenesAL1 =
			AddScene(typeof(GameManager_CountingSnake_AL), component =>
			{
				// The snake's five number labels (riding on its body), the five counting labels, four fruits (a label and
				// a sprite, a collider a fruit's size) under the fruits' parent on four spawn points at the screen's
				// corners, an arrow pointing at each, and the obstacle sets of levels 2 to 5. The snake's head (its
				// script, which swallows a fruit it meets, a fruit's size, its collider turned on once the snake has come
				// in) on its body; the floor drawn over the whole screen behind them, held to steer the snake (its press
				// and release start and end its move); the snake's camera sees as the UI camera does.
				GameManager_CountingSnake_AL game = (GameManager_CountingSnake_AL)component;
				Transform fruits = Child("fruits", game.transform);
				CountingSnake_Snake snake = SnakeHead(game, fruits);
				for (int i = 0; i < 5; i++)
				{
					UILabel snakeLabel = Child("snakeLabel" + i, game.snake_Obj).gameObject.AddComponent<UILabel>();
					snake.list_Labels.Add(snakeLabel.transform);
					snakeLabel.gameObject.AddComponent<TweenScale>();
					game.list_SnakeLabels.Add(snakeLabel);
					game.list_Labels.Add(Child("label" + i, game.transform).gameObject.AddComponent<UILabel>());
				}
				for (int i = 0; i < 4; i++)
				{
					CountingSnake_Fruit fruit = Child("fruit" + i, fruits).gameObject.AddComponent<CountingSnake_Fruit>();
					fruit.label = Child("label", fruit.transform).gameObject.AddComponent<UILabel>();
					Child("sprite", fruit.transform).gameObject.AddComponent<UI2DSprite>();
					fruit.gameObject.AddComponent<CircleCollider2D>().radius = 60f;
					game.list_Fruits.Add(fruit);
					Transform spawnPoint = Child("spawnPoint" + i, fruits);
					spawnPoint.localPosition = new Vector3(i % 2 == 0 ? -600f : 600f, i < 2 ? 300f : -300f, 0f);
					game.list_SpawnPoints.Add(spawnPoint);
					CountingSnake_ArrowIndicator arrow = Child("arrow" + i, game.transform).gameObject.AddComponent<CountingSnake_ArrowIndicator>();
					arrow.fruits_Parent = Child("fruits", arrow.transform);
					arrow.pivot = arrow.gameObject;
					game.list_Arrows.Add(arrow);
					game.list_Obstacles.Add(Child("obstacles" + i, game.transform).gameObject);
				}
			})
			&& AddScene(typeof(GameManager_P110_AL), game => Orbs(game, P110Columns))
			&& AddScene(typeof(GameManager_P120_AL), component =>
			{
				// The game found by its tag; twenty-five nests; twenty-five flies (a panel each); the question sets
				// of two to five boxes (each a highlight and its number label); cards 1 to 9 in a row 180 apart (dropped on
				// the machine's slot; the code reads a card's place in the row), the tray they slide in on, the machine's
				// shake and steps, and the worked solution's number labels. The card dropped is the one the code then holds
				// (draggableHolder): none before. The machine stands in a holder of its own 650 below the game's middle, so
				// the code's places for it, y 1900 (out of the screen) and 1000 (brought down), show its slot above the row.
				GameManager_P120_AL game = (GameManager_P120_AL)component;
				game.gameObject.tag = "GameManager";
				Transform holder = Child("machineHolder", game.transform);
				holder.localPosition = new Vector3(0f, -650f, 0f);
				game.machine.transform.SetParent(holder, false);
				for (int i = 0; i < 25; i++)
				{
					Child("nest" + i, game.nestParent.transform);
					Transform fly = Child("fly" + i, game.flyParent.transform);
					P120_Fly insect = fly.gameObject.AddComponent<P120_Fly>();
					insect.layer = fly.gameObject.AddComponent<UIPanel>();
					insect.wings = Child("wings", fly).gameObject;
					insect.eye = Child("eye", fly).gameObject;
					insect.deadEye = Child("deadEye", fly).gameObject;
					insect.mouth = Child("mouth", fly).gameObject;
				}
				for (int boxes = 2; boxes <= 5; boxes++)
				{
					Transform set = Child("questionSet" + boxes, game.questionSetParent.transform);
					set.gameObject.AddComponent<P120_QuestionSet>().highLightArr = new[] { Child("highlight", set).gameObject };
					Child("QuestionNumber", set).gameObject.AddComponent<UILabel>();
				}
				Transform slot = Child("slot", game.machine.transform);
				for (int i = 1; i <= 9; i++)
				{
					GameObject card = Child("card" + i, game.draggableParent.transform).gameObject;
					card.AddComponent<BoxCollider2D>();
					card.AddComponent<AudioSource>();
					P120_DraggableCard_AL draggable = card.AddComponent<P120_DraggableCard_AL>();
					draggable.answer = i.ToString();
					draggable.target = slot.gameObject;
					card.transform.localPosition = new Vector3(180f * (i - 5), 0f, 0f);
				}
				InPlace(game, "draggableHolder", null);
				game.draggableParent.AddComponent<TweenPosition>();
				game.machine.AddComponent<TweenRotation>();
				game.machineStep = new[] { Child("step0", game.machine.transform).gameObject, Child("step1", game.machine.transform).gameObject };
				foreach (GameObject step in game.machineStep)
					step.AddComponent<TweenPosition>();
				for (int i = 0; i < 5; i++)
				{
					game.evensetnumber.Add(Child("evensetnumber" + i, game.transform).gameObject.AddComponent<UILabel>());
					game.oddsetnumber.Add(Child("oddsetnumber" + i, game.transform).gameObject.AddComponent<UILabel>());
				}
			})
			&& AddScene(typeof(GameManager_P121_AL), game => Orbs(game, P121Columns))
			&& AddScene(typeof(GameManager_P135_AL), component =>
			{
				// Each battery shows its fraction (numerator, denominator) over a charge bar; each answer battery
				// can be dragged (one of its own, its press stopping its own animator), in a row in the game panel
				// (P135Batteries).
				GameManager_P135_AL game = (GameManager_P135_AL)component;
				GameObject[] answers = { game.option1battery, game.option2battery, game.option3battery, game.option4battery };
				foreach (GameObject battery in new[] { game.q1battery, game.q2battery }.Concat(answers))
				{
					Child("numerator", battery.transform).gameObject.AddComponent<UILabel>();
					Child("denominator", battery.transform).gameObject.AddComponent<UILabel>();
					Transform charge = Child("charge", battery.transform);
					charge.gameObject.AddComponent<UI2DSprite>();
					charge.gameObject.AddComponent<TweenHeight>();
					Child("top", charge).gameObject.AddComponent<UI2DSprite>();
					Child("bottom", charge).gameObject.AddComponent<UI2DSprite>();
					battery.AddComponent<UI2DSprite>();
				}
				ChargeUpDrag[] drags = new ChargeUpDrag[4];
				for (int i = 0; i < 4; i++)
				{
					drags[i] = answers[i].AddComponent<ChargeUpDrag>();
					answers[i].AddComponent<UIDragObject>();
					drags[i].gameManager = game;
					drags[i].numerlabel = answers[i].transform.GetChild(0).GetComponent<UILabel>();
					drags[i].denomlabel = answers[i].transform.GetChild(1).GetComponent<UILabel>();
					drags[i].twpos = answers[i].AddComponent<TweenPosition>();
					answers[i].AddComponent<Animator>();
				}
				P135Batteries(game, game.panelgame, -625f, 150f, game.answerSlot, new Vector3(365f, 410f, 0f));
				// The tutorial's eight steps, hidden until the game shows one; its right battery goes past the last.
				TutorialSteps(game, game.tutorialStepObjectList, 8);
			})
			&& AddScene(typeof(GameManager_P135_reskin_AL), component =>
			{
				// Each battery shows its fraction (numerator, denominator) over a charge bar; each answer battery
				// can be dragged (one of its own), in a row in the battery panel (P135Batteries).
				GameManager_P135_reskin_AL game = (GameManager_P135_reskin_AL)component;
				GameObject[] answers = { game.option1battery, game.option2battery, game.option3battery, game.option4battery };
				foreach (GameObject battery in new[] { game.q1battery, game.q2battery }.Concat(answers))
				{
					Child("numerator", battery.transform).gameObject.AddComponent<UILabel>();
					Child("denominator", battery.transform).gameObject.AddComponent<UILabel>();
					Child("charge", battery.transform).gameObject.AddComponent<TweenScale>();
				}
				ChargeUpDragReskin[] drags = new ChargeUpDragReskin[4];
				for (int i = 0; i < 4; i++)
				{
					drags[i] = answers[i].AddComponent<ChargeUpDragReskin>();
					answers[i].AddComponent<UIDragObject>();
					drags[i].gameManager = game;
					drags[i].numerlabel = answers[i].transform.GetChild(0).GetComponent<UILabel>();
					drags[i].denomlabel = answers[i].transform.GetChild(1).GetComponent<UILabel>();
					drags[i].twpos = answers[i].AddComponent<TweenPosition>();
					drags[i].twscale = drags[i].childtwscale = answers[i].GetComponentInChildren<TweenScale>();
					drags[i].shadow = Child("shadow", answers[i].transform).gameObject;
				}
				P135Batteries(game, game.batteryparent, -777f, 300f, game.batteryholder, new Vector3(355f, 240f, 0f));
				// The correct-answer window copies the question's fractions from the question batteries' labels, which the code writes.
				for (int i = 0; i < 4; i++)
					InPlace(game, "bat" + (i / 2 + 1) + (i % 2 == 0 ? "numer" : "denom"), (i < 2 ? game.q1battery : game.q2battery).transform.GetChild(i % 2).GetComponent<UILabel>());
				// The tutorial's eight steps, hidden until the game shows one; its right battery goes past the last.
				TutorialSteps(game, game.tutorialStepObjectList, 8);
			})
			&& AddScene(typeof(GameManager_P153_AL), component =>
			{
				// The two shades (fill, outline) of each colour group, the three slots' indicator parts and
				// ingredient sprites, and the icons' pop and button, in a row of their own 200 above the game's middle, so
				// the code's places for the icons dealt (y -595) show at the screen's foot; submit (submitcoll's) drawn at
				// the lower right and tapped to SubmitAnswer.
				GameManager_P153_AL game = (GameManager_P153_AL)component;
				Transform row = Child("icons", game.transform);
				row.localPosition = new Vector3(0f, 200f, 0f);
				foreach (List<Color> shades in new[] { game.redcolor, game.yellowcolor, game.greencolor, game.bluecolor })
					shades.AddRange(new[] { Color.white, Color.black });
				for (int i = 0; i < 3; i++)
				{
					foreach (List<UI2DSprite> parts in new[] { game.indicatorcircle, game.indicatoroutline, game.indicatorarrowin, game.indicatorarrowout })
						parts.Add(Child("indicator" + i, game.transform).gameObject.AddComponent<UI2DSprite>());
					game.displayingredientsprites.Add(null);
				}
				foreach (GameObject icon in new[] { game.eggicon, game.majerinicon, game.baconicon, game.grillicon, game.ketchupicon, game.meaticon, game.onionicon, game.tomatoicon, game.vegeicon })
				{
					icon.transform.SetParent(row, false);
					icon.AddComponent<TweenScale>();
					icon.AddComponent<UIButton>();
					icon.AddComponent<BoxCollider2D>();
				}
				SubmitLowerRight(game, game.submitcoll.gameObject, nameof(GameManager_P153_AL.SubmitAnswer));
				// The tutorial's eight steps, hidden until the game shows one; its right burger goes past the last.
				TutorialSteps(game, game.tutorialStepObjectList, 8);
			})
			&& AddScene(typeof(GameManager_P18_New_AL), component =>
			{
				GameManager_P18_New_AL game = (GameManager_P18_New_AL)component;
				// One ruler (ruler_type 1), creature and piece of trash; the UFO measures on the ruler's local units: the ruler
				// is drawn 1000 wide across the screen's middle, its ends (startPoint, endPoint) beside the UFO in the UFO's
				// parent, where the code reads the UFO's place against theirs, the UFO at its start; its ten marks 100 apart. The
				// correct-answer window's ruler is drawn so in the window (which slides in over the player's ruler), with the answer
				// UFO (showcorrectufo, drawn 100 across, which the code only sets at the answer's mark: it takes no press) on it.
				foreach (string array in new[] { "rulerArray", "creatureArray", "trashArray" })
					Put(game, array, new[] { Child(array, game.transform).gameObject });
				game.showcorrectruler.Add(Child("showcorrectruler", game.transform).gameObject);
				InAnswerWindow(game.correctAnsDisplay, game.showcorrectruler[0]);
				game.showcorrectufo.transform.SetParent(game.showcorrectruler[0].transform, false);
				game.showcorrectufo.gameObject.AddComponent<UISprite>().SetDimensions(100, 100);
				game.showcorrectufo.GetComponent<Collider2D>().enabled = false;
				P18_UFO_AL ufo = Get<P18_UFO_AL>(game, "ufo");
				foreach ((P18_UFO_AL each, GameObject ruler) in new[] { (ufo, Get<GameObject[]>(game, "rulerArray")[0]), (game.showcorrectufo, game.showcorrectruler[0]) })
				{
					Put(each, "useLocalPosition", true);
					ruler.AddComponent<UISprite>().SetDimensions(1000, 80);
					for (int end = 0; end < 2; end++)
					{
						Transform point = Get<Transform>(each, end == 0 ? "startPoint" : "endPoint");
						point.SetParent(each.transform.parent, false);
						point.localPosition = new Vector3(-500f + 1000f * end, 0f, 0f);
					}
					each.transform.localPosition = new Vector3(-500f, 0f, 0f);
				}
				RulerUfo(game);
			})
			&& AddScene(typeof(GameManager_P197_AL), component =>
			{
				// Four planks of their own (the wiring's out of play), each carrying its answer label; the correct bridge's five
				// planks. The planks lie under an object of their own 1150 below the bridge's steps, so the gaps the code takes
				// a plank in (local y 610 to 1470) are the steps' places (y -375 to 126); the game is drawn at 0.7 of its size,
				// 150 up, so the planks' rows (y 368 and 539, where each stands from the start and goes back to off a gap) and
				// the gaps show on the screen.
				GameManager_P197_AL game = (GameManager_P197_AL)component;
				game.transform.localPosition = new Vector3(0f, 150f, 0f);
				game.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
				Transform row = Child("planks", game.transform);
				row.localPosition = new Vector3(0f, -1150f, 0f);
				UILabel[] labels = { game.anslabel1, game.anslabel2, game.anslabel3, game.anslabel4 };
				GameP197_Drag_AL[] planks = new GameP197_Drag_AL[4];
				for (int i = 0; i < 4; i++)
				{
					Get<GameP197_Drag_AL>(game, "drag" + (i + 1)).gameObject.SetActive(false);
					planks[i] = Child("drag" + (i + 1), row).gameObject.AddComponent<GameP197_Drag_AL>();
					planks[i].transform.localPosition = new Vector3(i % 2 == 0 ? -175f : 175f, i < 2 ? 539f : 368f, 0f);
					planks[i].manager = game;
					planks[i].childlabel = labels[i];
					labels[i].transform.SetParent(planks[i].transform, false);
					planks[i].sprite = planks[i].gameObject.AddComponent<UI2DSprite>();
					planks[i].highlight = Child("highlight", planks[i].transform).gameObject;
				}
				game.drag1 = planks[0];
				game.drag2 = planks[1];
				game.drag3 = planks[2];
				game.drag4 = planks[3];
				for (int i = 0; i < 5; i++)
				{
					Transform plank = Child("showcorrectplank" + i, game.transform);
					game.showcorrectplank.Add(plank.gameObject.AddComponent<UI2DSprite>());
					game.showcorrectplanklabel.Add(Child("label", plank).gameObject.AddComponent<UILabel>());
				}
			})
			&& AddScene(typeof(GameManager_P201_AL), component =>
			{
				// Three dials of their own (the wiring's tens and ones out of play), each in the holder the code places (the dial at
				// its first digit in it), drawn as its strip of digits 100 apart over the 1200 it turns through (the one in the holder
				// shown), and touched on the collider the code turns on and off as it judges: a turned dial is pressed in its holder
				// still. The robots (breakrobotcollider's part) are drawn at the upper left and tapped to breakrobot; the lever
				// (submitcollider's) at the lower right, tapped to SubmitAnswer.
				GameManager_P201_AL game = (GameManager_P201_AL)component;
				game.scrolltens.gameObject.SetActive(false);
				game.scrollones.gameObject.SetActive(false);
				game.scrolltens = Child("scrolltens", game.transform).gameObject.AddComponent<recomposerscroll_AL>();
				game.scrollones = Child("scrollones", game.transform).gameObject.AddComponent<recomposerscroll_AL>();
				game.scrolltens.manager = game.scrollones.manager = game;
				string[] places = { "hundred", "tens", "ones" };
				GameObject[] holders = { game.ScrollHundredHolder, game.ScrollTensHolder, game.ScrollOnesHolder };
				for (int i = 0; i < 3; i++)
				{
					recomposerscroll_AL dial = Get<recomposerscroll_AL>(game, "scroll" + places[i]);
					dial.transform.SetParent(holders[i].transform, false);
					Child("digits", dial.transform).gameObject.AddComponent<UIWidget>().height = 1300;
					InPlace(game, "scroll" + places[i] + "collider", dial.gameObject.AddComponent<BoxCollider2D>());
				}
				GameObject robots = game.breakrobotcollider.gameObject;
				robots.transform.localPosition = new Vector3(-550f, 250f, 0f);
				robots.AddComponent<UI2DSprite>().SetDimensions(300, 300);
				Tapped(robots, game, nameof(GameManager_P201_AL.breakrobot));
				SubmitLowerRight(game, game.submitcollider.gameObject, nameof(GameManager_P201_AL.SubmitAnswer));
			})
			&& AddScene(typeof(GameManager_P203_AL), component =>
			{
				// Four planks of their own, each carrying its answer label; the correct-answer window's eight plank labels.
				// The planks lie under the answer-in animator's object, which stands the bridge's gaps (local y 720 to 920)
				// and the planks' start (y -150) on the screen at 0.9 (as the character's walks to the gaps put them); its
				// AnswerIn lays them out from their start into the row the scene holds them in, where each one set aside
				// goes back (defaultpos). The bridge's steps stand in its gaps (of levels 1 and 2; 4 and 5 in those of
				// levels 3 to 5).
				GameManager_P203_AL game = (GameManager_P203_AL)component;
				Transform answers = game.answerinanim.transform;
				answers.localPosition = new Vector3(-270f, -300f, 0f);
				answers.localScale = new Vector3(0.9f, 0.9f, 1f);
				AnimationClip answerIn = new AnimationClip("AnswerIn", 1f);
				game.answerinanim.runtimeAnimatorController = new RuntimeAnimatorController { name = "P203_Answers" }.State(new AnimationClip("Idle", 1f)).State(answerIn);
				UI2DSprite[] steps = { game.step1, game.step2, game.step3, game.step4, game.step5 };
				float[] gaps = { 50f, 290f, 520f, 420f, 555f };
				for (int i = 0; i < steps.Length; i++)
				{
					steps[i].transform.SetParent(answers, false);
					steps[i].transform.localPosition = new Vector3(gaps[i], 820f, 0f);
				}
				UILabel[] labels = { game.ans1label, game.ans2label, game.ans3label, game.ans4label };
				for (int i = 0; i < 4; i++)
				{
					NewBridgeDrag_AL plank = Child("answerchoice" + (i + 1), answers).gameObject.AddComponent<NewBridgeDrag_AL>();
					plank.manager = game;
					plank.childlabel = labels[i];
					labels[i].transform.SetParent(plank.transform, false);
					plank.transform.localPosition = plank.defaultpos = new Vector3(220f * i - 330f, -150f, 0f);
					answerIn.SetCurve(plank.name, typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, 0f, 1f, plank.defaultpos.x));
					InPlace(game, plank.name, plank);
				}
				for (int i = 0; i < 8; i++)
					game.showcorrectplanklabel.Add(Child("showcorrectplanklabel" + i, game.transform).gameObject.AddComponent<UILabel>());
			})
			&& AddScene(typeof(GameManager_P209_AL), component =>
			{
				// As P209's: four cards of their own (in place of the bare one wired, each drawn), the first the right one, each
				// hung on its rope in the drop zone the code takes a card in (P209Scales), each showing its value (P209Values)
				// and pulsing by a tween of its own (P209Tweens); its return tween waits for the code to play it. The question's value stands on the question stick, which the
				// code shows beside the right card in the correct-answer window after a wrong answer.
				GameManager_P209_AL game = (GameManager_P209_AL)component;
				for (int i = 0; i < 4; i++)
				{
					BalancingDrag_AL card = Child("drag" + (i + 1), game.transform).gameObject.AddComponent<BalancingDrag_AL>();
					card.manager = game;
					card.answer = i + 1;
					card.defaultparent = game.gameObject;
					card.destinationparent = Child("rope" + (i + 1), game.transform).gameObject;
					card.tw = card.gameObject.AddComponent<TweenPosition>();
					card.tw.enabled = false;
					card.gameObject.AddComponent<UI2DSprite>();
					InPlace(game, card.name, card);
				}
				game.drag1allfraction.AddRange(P209Values(game));
				P209Tweens(game);
				P209Scales(game);
				foreach (Component part in new Component[] { game.questionnumer, game.divlinequestion.transform, game.questiondenom, game.QuestionDivision2.transform,
					game.QuestionDivision3.transform, game.QuestionDivision4.transform, game.QuestionDivision6.transform, game.QuestionDivision8.transform })
					part.transform.SetParent(game.stickquestion.transform, false);
				InAnswerWindow(game.correctAnsDisplay, game.showcorrectparent);
			})
			&& AddScene(typeof(GameManager_P211_AL), component =>
			{
				// No tablet picked yet; the tablet the row is dealt from (apart, above the row; its label and selection mark; 150 high, each
				// as wide as the code makes it in the row's 1400 and tapped to its SwapSetUp; its swap slides, when the code
				// plays it, a quarter second, so the slide has ended when the code sets it back in its place), the
				// correct-answer window's row of twelve tiles, the animated figures and door; submit (button_Submit)
				// drawn at the lower right and tapped to Button_Submit.
				GameManager_P211_AL game = (GameManager_P211_AL)component;
				game.tabletToSwap1 = game.tabletToSwap2 = null;
				UIWidget drawn = game.tablet.AddComponent<UIWidget>();
				drawn.height = 150;
				drawn.autoResizeBoxCollider = true;
				TweenPosition swap = game.tablet.AddComponent<TweenPosition>();
				swap.duration = 0.25f;
				swap.enabled = false;
				game.tablet.AddComponent<TweenAlpha>();
				game.tablet.AddComponent<Animator>();
				Tapped(game.tablet, game.tablet.GetComponent<TreasureDoor_TabletSwapAnim_AL>(), nameof(TreasureDoor_TabletSwapAnim_AL.SwapSetUp));
				game.tablet.transform.localPosition = new Vector3(0f, 400f, 0f);
				game.tablet_Parent.GetComponent<UIWidget>().width = 1400;
				Child("label", game.tablet.transform).gameObject.AddComponent<UILabel>();
				Child("selected", game.tablet.transform);
				game.correctAnsDisplay.animStuff_Parent.gameObject.AddComponent<UIWidget>().width = 1100;
				for (int i = 0; i < 12; i++)
				{
					Transform tile = Child("tile" + i, game.correctAnsDisplay.animStuff_Parent);
					tile.gameObject.AddComponent<UIWidget>();
					tile.gameObject.AddComponent<TweenScale>();
					Child("label", tile).gameObject.AddComponent<UILabel>();
				}
				Child("animator", game.mainChar.transform).gameObject.AddComponent<TreasureDoor_CharAnimEvents_AL>().gameObject.AddComponent<Animator>();
				Child("animator", game.monster.transform).gameObject.AddComponent<TreasureDoor_MonsterAnimEvents_AL>().gameObject.AddComponent<Animator>();
				Child("animator", game.door.transform).gameObject.AddComponent<Animator>();
				SubmitLowerRight(game, game.button_Submit, nameof(GameManager_P211_AL.Button_Submit));
			})
			&& AddScene(typeof(GameManager_P223_AL), component =>
			{
				// Four answer tablets (in a row below the screen's middle, 320 apart, each drawn at a button's size on the collider
				// the code turns on and off and tapped to its Tablet_Pressed, its label growing a fifth while it is held: its press
				// and release go to Tablet_HoverOver and Tablet_HoverRelease), the two rows of five equation tablets (each a label that fades), the
				// animated figures and the correct-answer label; submit drawn at the lower right and tapped to Button_Submit.
				GameManager_P223_AL game = (GameManager_P223_AL)component;
				foreach (GameObject row in new[] { game.tablet_Parent, game.tablet_Parent1, game.tablet_Parent2 })
					for (int i = 0; i < (row == game.tablet_Parent ? 4 : 5); i++)
					{
						Transform tablet = Child("tablet" + i, row.transform);
						Transform label = Child("label", tablet);
						label.gameObject.AddComponent<UILabel>();
						label.gameObject.AddComponent<TweenAlpha>();
						TweenScale grows = label.gameObject.AddComponent<TweenScale>();
						if (row == game.tablet_Parent)
						{
							tablet.gameObject.AddComponent<Animator>();
							tablet.gameObject.AddComponent<BoxCollider2D>();
							UnderwaterDoor_Tablet_AL pressed = tablet.gameObject.AddComponent<UnderwaterDoor_Tablet_AL>();
							TappedAt(tablet.gameObject, new Vector3(320f * i - 480f, -150f, 0f), pressed, nameof(UnderwaterDoor_Tablet_AL.Tablet_Pressed));
							grows.to = new Vector3(1.2f, 1.2f, 1f);
							grows.enabled = false;
							Held(tablet.gameObject, pressed, nameof(UnderwaterDoor_Tablet_AL.Tablet_HoverOver), nameof(UnderwaterDoor_Tablet_AL.Tablet_HoverRelease));
						}
					}
				Child("animator", game.mainChar.transform).gameObject.AddComponent<UnderwaterDoor_CharAnimEvents_AL>().gameObject.AddComponent<Animator>();
				Child("animator", game.monster.transform).gameObject.AddComponent<UnderwaterDoor_MonsterAnimEvents_AL>().gameObject.AddComponent<Animator>();
				Child("animator", game.treasure.transform).gameObject.AddComponent<Animator>();
				Child("animator", game.gate.transform).gameObject.AddComponent<Animator>();
				Child("label", Child("answer", game.correctAnsDisplay.animStuff_Parent)).gameObject.AddComponent<UILabel>();
				SubmitLowerRight(game, game.button_Submit, nameof(GameManager_P223_AL.Button_Submit));
			})
			&& AddScene(typeof(GameManager_P226_AL), component =>
			{
				// Four answer tablets (in a row below the screen's middle, 320 apart, each drawn at a button's size and tapped to
				// its Tablet_Pressed), the animated figures and gate, and the correct-answer label; submit drawn at the
				// lower right and tapped to Button_Submit.
				GameManager_P226_AL game = (GameManager_P226_AL)component;
				for (int i = 0; i < 4; i++)
				{
					Transform tablet = Child("tablet" + i, game.tablet_Parent.transform);
					TappedAt(tablet.gameObject, new Vector3(320f * i - 480f, -150f, 0f), tablet.gameObject.AddComponent<SpaceDoor_Tablet_AL>(), nameof(SpaceDoor_Tablet_AL.Tablet_Pressed));
					tablet.gameObject.AddComponent<Animator>();
					Transform label = Child("label", tablet);
					label.gameObject.AddComponent<UILabel>();
					label.gameObject.AddComponent<TweenScale>();
				}
				Child("animator", game.mainChar.transform).gameObject.AddComponent<SpaceDoor_CharAnimEvents_AL>().gameObject.AddComponent<Animator>();
				Child("animator", game.monster.transform).gameObject.AddComponent<SpaceDoor_MonsterAnimEvents_AL>().gameObject.AddComponent<Animator>();
				Child("animator", game.gate.transform).gameObject.AddComponent<SpaceDoor_GateAnimEvent_AL>().gameObject.AddComponent<Animator>();
				Child("label", Child("answer", game.correctAnsDisplay.animStuff_Parent)).gameObject.AddComponent<UILabel>();
				SubmitLowerRight(game, game.button_Submit, nameof(GameManager_P226_AL.Button_Submit));
			})
			&& AddScene(typeof(GameManager_P229_AL), component =>
			{
				// As the jetpack runs have it: the fly button lifts the game's own mathling (its body and animator) while held,
				// its pressed look hidden until a press shows it; drawn at the lower left, it takes touches on its colliders (the
				// two its code turns on and off, and flycollider). The submit button (submitcollider's) is drawn at the lower right
				// and tapped to SubmitAnswer.
				GameManager_P229_AL game = (GameManager_P229_AL)component;
				ComparisonFlyButton_AL fly = game.flybutton;
				InPlace(fly, "character", game.character);
				InPlace(fly, "characteranim", game.characteranim);
				fly.pressed.SetActive(false);
				fly.transform.localPosition = new Vector3(-700f, -350f, 0f);
				fly.gameObject.AddComponent<UI2DSprite>().SetDimensions(200, 200);
				fly.gameObject.AddComponent<BoxCollider2D>();
				InPlace(game, "flycollider", fly.gameObject.AddComponent<BoxCollider2D>());
				GameObject submit = game.submitcollider.gameObject;
				submit.transform.localPosition = new Vector3(700f, -350f, 0f);
				submit.AddComponent<UI2DSprite>().SetDimensions(240, 120);
				Tapped(submit, game, nameof(GameManager_P229_AL.SubmitAnswer));
			})
			&& AddScene(typeof(GameManager_P242_AL), component =>
			{
				// Five meal buttons on the arm (a face and a hidden side, each with its label; in a row below the screen's
				// middle, 320 apart, each drawn at a button's size and tapped to its Button_Pressed) beside the hand
				// hologram, one door, the spy inside a fading holder, the submit button's face and the correct-answer
				// window's two labels; submit drawn at the lower right and tapped to Button_Submit.
				GameManager_P242_AL game = (GameManager_P242_AL)component;
				Transform arm = Child("arm", game.transform);
				game.answer_Parent.SetParent(arm, false);
				Transform hologram = Child("hologram", arm);
				hologram.gameObject.AddComponent<TweenScale>();
				Child("back", hologram);
				Child("ui", hologram).gameObject.AddComponent<TweenAlpha>();
				for (int i = 0; i < 5; i++)
				{
					Transform button = Child("meal" + i, game.answer_Parent);
					AnswerButton_P242_AL meal = button.gameObject.AddComponent<AnswerButton_P242_AL>();
					meal.gameManager = game;
					TappedAt(button.gameObject, new Vector3(320f * i - 640f, -150f, 0f), meal, nameof(AnswerButton_P242_AL.Button_Pressed));
					button.gameObject.AddComponent<Animator>();
					Child("label", Child("face", button)).gameObject.AddComponent<UILabel>();
					Child("label", Child("hidden", button)).gameObject.AddComponent<UILabel>();
				}
				Child("door", Child("door0", game.door_Parent)).gameObject.AddComponent<TweenScale>();
				Transform spy = Child("spy", game.transform);
				spy.gameObject.AddComponent<TweenAlpha>();
				game.spyAnimator.transform.SetParent(spy, false);
				Child("face", game.button_Submit);
				Transform answer = Child("answer", game.correctAnsDisplay.animStuff_Parent);
				Child("label1", answer).gameObject.AddComponent<UILabel>();
				Child("label2", answer).gameObject.AddComponent<UILabel>();
				SubmitLowerRight(game, game.button_Submit.gameObject, nameof(GameManager_P242_AL.Button_Submit));
				// Its face sinks while it is held: its press and release go to Button_Pressed and Button_Released.
				Held(game.button_Submit.gameObject, game, nameof(GameManager_P242_AL.Button_Pressed), nameof(GameManager_P242_AL.Button_Released));
			})
			&& AddScene(typeof(GameManager_P245_AL), component =>
			{
				// The answer node the arm deals (a back tapped where drawn, its collider sized with it, its label), the arm
				// 665 wide (its nodes 100 wide, 110 apart), the submission plate's and the correct answer window's labels, the
				// control panel's part; the submit button (buttonSubmit_Animator's) drawn at the lower right and tapped to
				// SubmitAnswer.
				GameManager_P245_AL game = (GameManager_P245_AL)component;
				game.answer_Node.AddComponent<BoxCollider>();
				game.answer_Node.AddComponent<UIWidget>().autoResizeBoxCollider = true;
				N1Need<UIWidget>(game.spy_Arm).width = 665;
				Child("back", game.answer_Node.transform);
				Transform label = Child("label", game.answer_Node.transform);
				label.gameObject.AddComponent<Animator>();
				label.gameObject.AddComponent<UILabel>();
				game.answer_Node.AddComponent<AnswerNode_P245_AL>().gameManager = game;
				Child("label", game.submission_Object.transform).gameObject.AddComponent<UILabel>();
				Child("label", Child("answer", game.correctAnsDisplay.animStuff_Parent)).gameObject.AddComponent<UILabel>();
				Child("part", game.controlPanel_Part1.transform);
				SubmitLowerRight(game, game.buttonSubmit_Animator.gameObject, nameof(GameManager_P245_AL.SubmitAnswer));
			})
			// The three targets; the monster's eyes above them, each lid (left, middle, right, where the code opens it again)
			// drawn at a button's size and tapped to close its eye.
			&& AddScene(typeof(GameManager_P256_AL), component =>
			{
				GameManager_P256_AL game = (GameManager_P256_AL)component;
				game.AmmoCount = 5;
				Targets(game);
				TappedAt(game.EyeCloseL, new Vector3(-267.7f, 178.9f, 0f), game, nameof(GameManager_P256_AL.CloseEyeL));
				TappedAt(game.EyeCloseLid, new Vector3(0f, 300f, 0f), game, nameof(GameManager_P256_AL.CloseEyeMid));
				TappedAt(game.EyeCloseR, new Vector3(265f, 178.9f, 0f), game, nameof(GameManager_P256_AL.CloseEyeR));
			})
			&& AddScene(typeof(GameManager_P265_AL), component =>
			{
				// The pause menu waits shrunk away and the hint window hidden while the round plays. The three aliens float
				// under alienmove, at half size so that every place the code sends them to (the jump of the one shot, the
				// attack on the mathling) is on the screen; its AlienFloat clip takes each in turn to rest 1.5 s where the shot
				// meets it (P265Aims: "=" right, ">" middle, "<" left), the other two resting then at the others' places. The
				// mathling stands in mathlingjump (the tween a shot plays, which leaves it in place), 500 above the centre, so
				// that the place the code gives it (y -756) is at the screen's foot, where the aliens attack it.
				GameManager_P265_AL game = (GameManager_P265_AL)component;
				game.pausemenu.transform.localScale = Vector3.zero;
				game.hintwindow.SetActive(false);
				game.mathling.transform.SetParent(game.mathlingjump.transform, false);
				game.mathlingjump.from = game.mathlingjump.to = game.mathlingjump.transform.localPosition = new Vector3(0f, 500f, 0f);
				game.alienmove.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
				AnimationClip floating = new AnimationClip("AlienFloat", 6f) { wrapMode = WrapMode.Loop };
				game.alienmove.runtimeAnimatorController = new RuntimeAnimatorController { name = "P265_Aliens" }.State(floating);
				GameObject[] aliens = { game.sign1, game.sign2, game.sign3 };
				for (int i = 0; i < 3; i++)
				{
					aliens[i].transform.SetParent(game.alienmove.transform, false);
					AnimationCurve x = new AnimationCurve();
					for (int turn = 0; turn <= 3; turn++)
					{
						x.AddKey(2f * turn, P265Aims[(6 + 2 * turn - i) % 3]);
						if (turn < 3)
							x.AddKey(2f * turn + 1.5f, P265Aims[(6 + 2 * turn - i) % 3]);
					}
					floating.SetCurve(aliens[i].name, typeof(Transform), "localPosition.x", x);
					floating.SetCurve(aliens[i].name, typeof(Transform), "localPosition.y", AnimationCurve.Constant(0f, 6f, 500f));
				}
			})
			&& AddScene(typeof(GameManager_P273_AL), component =>
			{
				// The four warning glows, and the counters' tap flash; submit (submitcollider's) drawn at the lower right and tapped to
				// SubmitAnswer.
				GameManager_P273_AL game = (GameManager_P273_AL)component;
				for (int i = 0; i < 4; i++)
				{
					GameObject glow = Child("explodeglow" + i, game.transform).gameObject;
					glow.AddComponent<UI2DSprite>();
					game.explodeglow.Add(glow.AddComponent<TweenAlpha>());
				}
				// The counters of the fractions 1/2 to 1/6 in a row below the screen's middle, 320 apart, each with a button
				// under it tapped to increasecount with the counter and its flash.
				UILabel[] counters = { game.q1countlabel, game.q2countlabel, game.q3countlabel, game.q4countlabel, game.q5countlabel };
				for (int i = 0; i < counters.Length; i++)
				{
					TweenAlpha flash = counters[i].gameObject.AddComponent<TweenAlpha>();
					counters[i].transform.localPosition = new Vector3((i - 2) * 320f, -100f, 0f);
					TappedWith(counters[i].transform, new Vector3(0f, -140f, 0f), game, nameof(GameManager_P273_AL.increasecount), counters[i], flash);
				}
				SubmitLowerRight(game, game.submitcollider.gameObject, nameof(GameManager_P273_AL.SubmitAnswer));
				// Reset (resetcollider's, which the code turns on and off) at the lower left, tapped to resetcount; each button's
				// text taken down by its press, as P273's (PressedTexts).
				TappedAt(game.resetcollider.gameObject, new Vector3(-650f, -380f, 0f), game, nameof(GameManager_P273_AL.resetcount));
				PressedTexts(game, game.submitcollider, game.resetcollider);
			})
			&& AddScene(typeof(GameManager_P306_AL), component =>
			{
				// The quotient's four place-value slots: a wheel of multiples (its three labels, a fade, its drag
				// sensitivity in world units), a lock, a hint (value, light, slide), a submit button, a hand and a
				// label for each. The slots stand in a row, 300 apart: each wheel (its multiples left, middle and right, 90
				// apart) drawn 280 by 150, swiped on its collider (an event trigger calling its OnDrag_Start on the press and
				// OnDrag_End on the release), its submit button below it across the screen's lower part, drawn at a button's
				// size and tapped to Button_Submit.
				GameManager_P306_AL game = (GameManager_P306_AL)component;
				for (int i = 0; i < 4; i++)
				{
					Transform slot = Child("slot" + i, game.transform);
					slot.localPosition = new Vector3(-450f + 300f * i, 100f, 0f);
					AnswerWheel_P306_AL wheel = Child("wheel", slot).gameObject.AddComponent<AnswerWheel_P306_AL>();
					wheel.gameObject.AddComponent<TweenPosition>();
					wheel.gameObject.AddComponent<AudioSource>();
					wheel.gameObject.AddComponent<UIWidget>().SetDimensions(280, 150);
					wheel.gameObject.AddComponent<BoxCollider2D>();
					Held(wheel.gameObject, wheel, nameof(AnswerWheel_P306_AL.OnDrag_Start), nameof(AnswerWheel_P306_AL.OnDrag_End));
					wheel.labelL = Child("left", wheel.transform).gameObject.AddComponent<UILabel>();
					wheel.labelM = Child("middle", wheel.transform).gameObject.AddComponent<UILabel>();
					wheel.labelR = Child("right", wheel.transform).gameObject.AddComponent<UILabel>();
					wheel.labelL.transform.localPosition = new Vector3(-90f, 0f, 0f);
					wheel.labelR.transform.localPosition = new Vector3(90f, 0f, 0f);
					wheel.tweenAlpha = wheel.gameObject.AddComponent<TweenAlpha>();
					wheel.valueOffsetMax = 0.01f;
					game.list_Slots.Add(wheel);
					game.list_Locks.Add(Child("lock", slot).gameObject.AddComponent<TweenAlpha>());
					Hint_P306_AL hint = Child("hint", slot).gameObject.AddComponent<Hint_P306_AL>();
					hint.label = Child("label", hint.transform).gameObject.AddComponent<UILabel>();
					hint.light = Child("light", hint.transform).gameObject.AddComponent<UI2DSprite>();
					hint.tweenPos = hint.gameObject.AddComponent<TweenPosition>();
					game.list_Hints.Add(hint);
					Transform button = Child("button", slot);
					button.gameObject.AddComponent<BoxCollider2D>();
					button.gameObject.AddComponent<UI2DSprite>().SetDimensions(200, 100);
					button.localPosition = new Vector3(0f, -480f, 0f);
					Tapped(button.gameObject, game, nameof(GameManager_P306_AL.Button_Submit));
					game.list_Buttons.Add(button);
					game.list_Hands.Add(Child("hand", slot).gameObject);
					game.list_Label.Add(Child("label", slot).gameObject.AddComponent<UILabel>());
				}
				Child("animator", game.mainChar).gameObject.AddComponent<Animator>();
				Child("painting", game.painting_Parent);
			})
			&& AddScene(typeof(GameManager_P310_AL), component =>
			{
				// Six customers (each on a panel, with its figure); five pizzas (their slicing marker and its seven
				// cut lines); the chef's and the submit button's animators; the speech bubble's and the correct
				// answer window's question labels (a sentence, or the division: its lead, the fraction of its two numbers
				// and the statement, children 1 and 2 as the code reads them); the correct answer window's five pizzas (a
				// label and a marker each). Each pizza is drawn 250 square where its tween serves it and tapped to its
				// Pizza_Pressed. Submit's face (the collider the code turns on and off) is drawn at the lower right
				// and tapped to Button_Submit.
				GameManager_P310_AL game = (GameManager_P310_AL)component;
				for (int i = 0; i < 6; i++)
				{
					Transform customer = Child("customer" + i, game.transform);
					customer.gameObject.AddComponent<TweenPosition>();
					customer.gameObject.AddComponent<UIPanel>();
					Child("figure", customer).gameObject.AddComponent<Animator>();
					game.list_Char.Add(customer);
				}
				for (int i = 0; i < 5; i++)
				{
					Transform pizza = Child("pizza" + i, game.pizza_Parent);
					pizza.gameObject.AddComponent<TweenPosition>();
					pizza.gameObject.AddComponent<TweenRotation>();
					pizza.gameObject.AddComponent<TweenScale>();
					pizza.gameObject.AddComponent<Animator>();
					pizza.gameObject.AddComponent<BoxCollider2D>();
					Tapped(pizza.gameObject, pizza.gameObject.AddComponent<Pizza_P310_AL>(), nameof(Pizza_P310_AL.Pizza_Pressed));
					UISprite drawn = pizza.gameObject.AddComponent<UISprite>();
					drawn.SetDimensions(250, 250);
					drawn.autoResizeBoxCollider = true;
					drawn.ResizeCollider();
					Transform marker = Child("marker", pizza);
					marker.gameObject.AddComponent<Animator>();
					marker.gameObject.AddComponent<PizzaAnimEvents_P310_AL>();
					Transform lines = Child("lines", marker);
					for (int line = 0; line < 7; line++)
						Child("line" + line, lines);
					Transform shown = Child("pizza" + i, game.correctAnsDisplay.animStuff_Parent);
					Child("label", shown).gameObject.AddComponent<UILabel>();
					Child("marker", shown).gameObject.AddComponent<Animator>();
				}
				game.pizza.gameObject.AddComponent<Animator>();
				game.button_Submit.gameObject.AddComponent<Animator>();
				SubmitLowerRight(game, Child("face", game.button_Submit).gameObject.AddComponent<BoxCollider2D>().gameObject, nameof(GameManager_P310_AL.Button_Submit));
				game.chefScript.gameObject.AddComponent<Animator>();
				Transform bubble = Child("bubble", game.speechBubble);
				bubble.gameObject.AddComponent<TweenScale>();
				foreach (Transform question in new[] { bubble, game.correctAnsDisplay.q_Label })
				{
					Child("sentence", question).gameObject.AddComponent<UILabel>();
					Transform division = Child("division", question);
					Child("lead", division);
					Transform fraction = Child("fraction", division);
					Child("numerator", fraction).gameObject.AddComponent<UILabel>();
					Child("bar", fraction);
					Child("denominator", fraction).gameObject.AddComponent<UILabel>();
					Child("statement", division).gameObject.AddComponent<UILabel>();
				}
			})
			&& AddScene(typeof(GameManager_P314_AL), component =>
			{
				// The cube the area is dug in (it slides), and the two drags of the rectangle's sides (in place of the two the wiring
				// gave the fields, out of play), each with its label and the fifteen grid lines it snaps to. The first submit
				// (firstsubmitcollider's) is drawn at the lower right and tapped to firstsubmit; the second (secondsubmitcollider,
				// on the button submitbuttontween slides in from below the screen once the rectangle is dug) comes to stand above
				// it, tapped to SubmitAnswer.
				GameManager_P314_AL game = (GameManager_P314_AL)component;
				game.cube.AddComponent<TweenPosition>();
				game.cube.AddComponent<UI2DSprite>();
				game.hordrag.gameObject.SetActive(false);
				game.verdrag.gameObject.SetActive(false);
				game.hordrag = Child("hordrag", game.transform).gameObject.AddComponent<MixedMineralDrag_AL>();
				game.verdrag = Child("verdrag", game.transform).gameObject.AddComponent<MixedMineralDrag_AL>();
				foreach (MixedMineralDrag_AL drag in new[] { game.hordrag, game.verdrag })
				{
					drag.manager = game;
					drag.x = drag == game.hordrag;
					drag.targetlabel = Child("label", drag.transform).gameObject.AddComponent<UILabel>();
					for (int i = 0; i < 15; i++)
						drag.lines4.Add(60 * i);
					drag.limitmax = 900;
				}
				SubmitLowerRight(game, game.firstsubmitcollider.gameObject, nameof(GameManager_P314_AL.firstsubmit));
				GameObject second = game.submitbuttontween.gameObject;
				InPlace(game, "secondsubmitcollider", second.AddComponent<BoxCollider2D>());
				SubmitLowerRight(game, second, nameof(GameManager_P314_AL.SubmitAnswer));
				game.submitbuttontween.from = second.transform.localPosition = new Vector3(650f, -700f, 0f);
				game.submitbuttontween.to = new Vector3(650f, -200f, 0f);
				// The product's numerator and denominator stand left of the screen's middle, one above the other, each with
				// its arrow up left of it and its arrow down right of it, tapped to increaselabel and decreaselabel with the label.
				foreach ((UILabel label, float y) in new[] { (game.answernumer, 100f), (game.answerdenom, -100f) })
				{
					label.transform.localPosition = new Vector3(-500f, y, 0f);
					TappedWith(label.transform, new Vector3(-250f, 0f, 0f), game, nameof(GameManager_P314_AL.increaselabel), label);
					TappedWith(label.transform, new Vector3(250f, 0f, 0f), game, nameof(GameManager_P314_AL.decreaselabel), label);
				}
				game.submitbuttontween.enabled = false;
			})
			&& AddScene(typeof(GameManager_P324_AL), component =>
			{
				// The correct-answer window's row of six letter tiles, in the grid the code lays them out in (in the window's
				// panel, hidden with it); the stage's intro (as long as the UI waits on it) fades the letters in and at its
				// end opens the input; its submit plays the result.
				GameManager_P324_AL game = (GameManager_P324_AL)component;
				List<P324_TileDragDrop> tiles = Get<List<P324_TileDragDrop>>(game, "tileSlots");
				UIGrid row = Get<UIGrid>(game, "correctAnswerGrid");
				InAnswerWindow(Get<CorrectAnswerDisplay>(game, "correctAnswerUI"), row.gameObject);
				for (int i = 0; i < 6; i++)
				{
					P324_TileDragDrop tile = Child("tileSlot" + i, row.transform).gameObject.AddComponent<P324_TileDragDrop>();
					Put(tile, "charLabel", tile.gameObject.AddComponent<UILabel>());
					tiles.Add(tile);
				}
				Get<P324_StageAnimator>(Get<P324_Ui>(game, "gameUI"), "stage").GetComponent<Animator>().runtimeAnimatorController = Triggered("P324_Stage",
					new AnimationClip("Intro", 3.67f, At(3f, "IntroFadeInGameplay"), At(3.67f, "SetGameReadyToPlay")), new AnimationClip("Submit", 6f));
			})
			// The grid's tiles are cloned from the tile prefab (an asset, out of the scene) and put in the grid at its scale,
			// each taking a press on NGUI's box over its tile sprite (sized here: a prefab out of the scene is not laid out);
			// the grid lays them out in the order of their places along it (a dragged tile let go takes its place there); the
			// submit button is drawn at a button's size clear of them, tapped to OnSubmitButtonClick.
			&& AddScene(typeof(P324_Ui), component =>
			{
				Get<UIGrid>(component, "grid").hideInactive = true;
				Get<UIGrid>(component, "grid").sorting = UIGrid.Sorting.Horizontal;
				P324_TileDragDrop tile = Get<P324_TileDragDrop>(component, "tilePrefab");
				UIWidget drawn = Get<UI2DSprite>(tile, "tileUp");
				tile.gameObject.AddComponent<BoxCollider>().size = new Vector3(drawn.width, drawn.height, 0f);
				KeptAsPrefab(component, tile.gameObject, true);
				SubmitLowerRight(component, Get<UIButton>(component, "submitButton").gameObject, "OnSubmitButtonClick");
			})
			&& AddScene(typeof(P325_Ui), component =>
			{
				// Six slots for the data set's values.
				List<P325_DataSlot> slots = Get<List<P325_DataSlot>>(component, "dataSlots");
				for (int i = 0; i < 6; i++)
				{
					P325_DataSlot slot = Child("dataSlot" + i, component.transform).gameObject.AddComponent<P325_DataSlot>();
					slot.gameObject.AddComponent<TweenAlpha>();
					Put(slot, "label", slot.gameObject.AddComponent<UILabel>());
					slots.Add(slot);
				}
				// The tray slides up from below the screen to its lower part, holding the mean, median and mode tiles in a row, 300
				// apart, each NGUI's drag-and-drop item drawn 200 by 120 on its collider, its tray the container above it that it
				// springs back to (the wiring gave the tile one of its own); the sphinx's mouth above the tray, drawn 300 by 200 on
				// its collider, is the container a tile is dropped in.
				TweenPosition tray = Get<TweenPosition>(component, "tray");
				tray.from = new Vector3(0f, -800f, 0f);
				tray.to = new Vector3(0f, -350f, 0f);
				tray.gameObject.AddComponent<UIDragDropContainer>();
				List<P325_DragDropAnswer> tiles = Get<List<P325_DragDropAnswer>>(component, "answerButtons");
				for (int i = 0; i < 3; i++)
				{
					P325_DragDropAnswer tile = (P325_DragDropAnswer)Create(typeof(P325_DragDropAnswer), "answer" + i, tray.transform, new List<Component>());
					tile.transform.localPosition = new Vector3(300f * i - 300f, 0f, 0f);
					N1Need<UI2DSprite>(tile.gameObject).SetDimensions(200, 120);
					tile.gameObject.AddComponent<BoxCollider>();
					tile.gameObject.AddComponent<TweenScale>();
					Object.DestroyImmediate(tile.GetComponent<UIDragDropContainer>());
					tiles.Add(tile);
				}
				GameObject mouth = Get<GameObject>(Get<P325_Sphinx>(component, "sphinx"), "mouth");
				mouth.transform.localPosition = new Vector3(0f, 150f, 0f);
				N1Need<UI2DSprite>(mouth).SetDimensions(300, 200);
				mouth.AddComponent<BoxCollider>();
				mouth.AddComponent<UIDragDropContainer>();
			})
			&& AddScene(typeof(GameManager_P300_AL), component =>
			{
				// The tray's ten table slots, two ingredients (each a sprite with its offset), the correct-answer window's
				// factor label (the third piece of its first child), the two boxes' insert points the coins are dropped on,
				// the coin the code copies and the row of its copies. The factor picked stands in the middle of the second
				// panel (which stands at the screen's middle once slid in), its arrows left and right of it, each drawn and
				// tapped to ClickToPreviousNumber and ClickToNextNumber; submit drawn at the lower right and tapped to
				// ClickToSubmitAnswer; each box's push and reset drawn (P300Buttons).
				GameManager_P300_AL game = (GameManager_P300_AL)component;
				for (int i = 0; i < 10; i++)
					game.tableSlotList.Add(Child("tableSlot" + i, game.burgerTrayObject.transform));
				for (int i = 0; i < 2; i++)
					game.burgerIngredientRefList.Add(Child("ingredient" + i, game.transform).gameObject.AddComponent<UI2DSprite>().gameObject.AddComponent<OffsetPoint>().gameObject);
				Transform answer = Child("answer", game.correctAnsDisplay.animStuff_Parent);
				Child("left", answer);
				Child("right", answer);
				Child("factor", answer).gameObject.AddComponent<UILabel>();
				P300InsertPoints(game.panelOneObject);
				P300Coins(game.draggableChoiceRef, game.gridOfChoices, game.panelOneObject);
				game.answerNumberLabel.transform.SetParent(game.panelTwoObject.transform, false);
				game.answerNumberLabel.transform.localPosition = new Vector3(0f, 750f, 0f);
				foreach ((GameObject arrow, float x, string handler) in new[] { (game.panelTwoButtonLeft, -250f, nameof(GameManager_P300_AL.ClickToPreviousNumber)),
					(game.panelTwoButtonRight, 250f, nameof(GameManager_P300_AL.ClickToNextNumber)) })
				{
					arrow.transform.SetParent(game.panelTwoObject.transform, false);
					arrow.transform.localPosition = new Vector3(x, 750f, 0f);
					N1Need<UI2DSprite>(arrow).SetDimensions(150, 150);
					Tapped(arrow, game, handler);
				}
				SubmitLowerRight(game, game.submitButtonObject, nameof(GameManager_P300_AL.ClickToSubmitAnswer));
				P300Buttons(game, game.panelOneObject);
			})
			// P300_AL's coin is dragged by NGUI's UIDragDropItem, which drops it where the pointer is let go.
			&& LeaveOut(typeof(DraggableFactorChoice_AL), typeof(UIDragObject))
			&& AddScene(typeof(GameManager_P268_AL), component =>
			{
				// Node and knob sized; a node with its number label second, in a row whose frame they spread over; the arm the knobs
				// spread over 125 wider than the row (the code takes 175 off the arm and 50 off the row) and the knobs' row below the
				// numbers, so each knob stands under its number; the spy's animated body; the console's cover; the correct-answer
				// window's five boxes, each with its label.
				GameManager_P268_AL game = (GameManager_P268_AL)component;
				foreach (GameObject sized in new[] { game.node1, game.answer_Node })
					if (sized.GetComponent<UIWidget>() == null)
						sized.AddComponent<UIWidget>().width = 1000;
				game.spy_Arm.GetComponent<UIWidget>().width = 1175;
				game.answer_Parent.transform.localPosition = new Vector3(0f, -200f, 0f);
				Child("back", game.node1.transform);
				Child("label", game.node1.transform).gameObject.AddComponent<UILabel>();
				Transform row = Child("row", game.transform);
				row.gameObject.AddComponent<UIWidget>().width = 1050;
				game.node_Parent1.transform.SetParent(row, false);
				Child("body", game.spy.transform).gameObject.AddComponent<Animator>();
				Child("cover", game.controlPanel_Part1.transform);
				for (int i = 0; i < 5; i++)
					Child("label", Child("box" + i, game.correctAnsDisplay.animStuff_Parent).gameObject.AddComponent<UI2DSprite>().transform).gameObject.AddComponent<UILabel>();
				// The knob's bar second, its wheel of three option labels fourth, the hint hand last; its box dragged by NGUI (the
				// knob reads the box's place), a full step of it turns the knob one option; the bar's two frames. The knob the
				// code copies is kept out of play.
				AnswerKnob_P268_AL knob = game.answer_Node.GetComponent<AnswerKnob_P268_AL>();
				knob.draggableBox.gameObject.AddComponent<UIDragObject>();
				Child("knob", knob.transform).SetSiblingIndex(0);
				knob.spriteBar.transform.SetSiblingIndex(1);
				Child("arrows", knob.transform).SetSiblingIndex(2);
				Transform wheel = Child("wheel", knob.transform);
				wheel.SetSiblingIndex(3);
				for (int i = 0; i < 3; i++)
					Child("option" + i, wheel).gameObject.AddComponent<UILabel>();
				Child("hand", knob.transform);
				knob.dragRequirementToSwitch = 100f;
				knob.spriteBarSpritesheet = new[] { new Sprite(), new Sprite() };
				KeptAsPrefab(game, game.answer_Node);
				// The submit button drawn at the lower right, clear of the knobs, tapped to SubmitAnswer.
				GameObject submit = game.buttonSubmit_Animator.gameObject;
				submit.AddComponent<UISprite>().SetDimensions(200, 100);
				submit.transform.localPosition = new Vector3(700f, -400f, 0f);
				Tapped(submit, game, nameof(GameManager_P268_AL.SubmitAnswer));
			})
			&& AddScene(typeof(GameManager_P318_AL), component =>
			{
				// The grid's node is a 100-wide cell. The cube's net, the one shape the pool is cloned from (a dragged
				// panel with its collider and tweens, its press starting its drag and its release ending it, its folding net
				// of six squares), and the look of its eight nets; the nets offered in a row below the grid, off the building.
				GameManager_P318_AL game = (GameManager_P318_AL)component;
				UIWidget node = game.grid_Node.gameObject.AddComponent<UIWidget>();
				node.width = node.height = 100;
				Transform prefabs = Child("prefabs", game.transform);
				prefabs.gameObject.SetActive(false);
				GameObject shape = Child("Cube", prefabs).gameObject;
				shape.AddComponent<UIPanel>();
				shape.AddComponent<BoxCollider2D>();
				shape.AddComponent<UIDragObject>();
				shape.AddComponent<TweenScale>().enabled = false;
				shape.AddComponent<TweenRotation>().enabled = false;
				shape.AddComponent<TweenPosition>().enabled = false;
				ShapeManager_P318_AL net = shape.AddComponent<ShapeManager_P318_AL>();
				UIEventTrigger pressed = shape.AddComponent<UIEventTrigger>();
				pressed.onPress.Add(new EventDelegate(net, nameof(ShapeManager_P318_AL.StartDrag)));
				pressed.onRelease.Add(new EventDelegate(net, nameof(ShapeManager_P318_AL.StopDrag)));
				Squares(Child("pieces", Child("net", shape.transform).gameObject.AddComponent<Animator>().transform));
				game.list_Shapes.Add(shape.transform);
				Transform nets = Child("Cube", game.sprites_Parent);
				for (int i = 0; i < 8; i++)
					Squares(Child("net" + i, nets));
				game.answers_Parent.localPosition = new Vector3(0f, -430f, 0f);
			})
			&& AddScene(typeof(GameManager_P296_AL), component =>
			{
				// The grid point's dot, its picked dot, its fences (left, right, up, down), the sheep and the slime (each
				// with its animated body); the grass and dug ground sprites; the question box's and the farmer's animated
				// first child; the example answer's 7 by 5 points (each its ground, dug ground and fences); submit (no field
				// names it) drawn at the lower right and tapped to Button_Submit.
				GameManager_P296_AL game = (GameManager_P296_AL)component;
				Transform point = game.grid_Point.transform;
				point.gameObject.AddComponent<FenceBuilder_Point_AL>();
				Child("dot", point).gameObject.AddComponent<UI2DSprite>();
				Child("picked", point).gameObject.AddComponent<UI2DSprite>();
				Fences(point);
				foreach (string creature in new[] { "sheep", "slime" })
					Child("body", Child(creature, point).gameObject.AddComponent<TweenScale>().transform).gameObject.AddComponent<Animator>();
				game.list_GroundSprite.Add(new Sprite());
				game.list_GroundSprite.Add(new Sprite());
				Child("animator", game.questionBox.transform).gameObject.AddComponent<Animator>();
				Child("animator", game.farmer.transform).gameObject.AddComponent<Animator>();
				for (int i = 0; i < 35; i++)
				{
					Transform example = Child("point" + i, game.correctAnsDisplay.animStuff_Parent);
					Child("ground", example);
					Child("dug", example);
					Fences(example);
				}
				// The pool the grid points are spawned from.
				EmptyPool();
				SubmitLowerRight(game, Child("submit", game.transform).gameObject, nameof(GameManager_P296_AL.Button_Submit));
			})
			&& AddScene(typeof(GameManager_P301_AL), component =>
			{
				// Planet 301's layout: each battery a fill, two parts and its fraction (two labels) fourth (the example
				// answer's battery one part, its fraction third); the example answer's knob (its fraction second of its
				// second child) and question labels; the
				// animated character, machines (the first's fill and labels) and the 100 indicator's two bars; the
				// submit button's sprite and its fading answer third.
				GameManager_P301_AL game = (GameManager_P301_AL)component;
				Transform answers = game.correctAnsDisplay.animStuff_Parent;
				Transform qLabel = game.correctAnsDisplay.corrAnsUi_qLabel().transform;
				foreach (Transform battery in new[] { game.battery.transform, game.battery_Part2.transform, Child("battery", answers) })
				{
					Child("fill", battery).gameObject.AddComponent<TweenScale>();
					Child("part", battery);
					if (battery.parent != answers)
						Child("part", battery);
					Fraction(battery);
				}
				Transform knob = Child("knob", answers);
				Child("back", knob);
				Transform dial = Child("dial", knob);
				Child("back", dial);
				Fraction(dial);
				Child("label1", qLabel);
				Child("label2", qLabel);
				Fraction(qLabel);
				Fraction(qLabel);
				BatteryMachines(game.character.transform, game.machine1.transform, game.machine1_100Indicator.transform, game.machine2.transform, game.button_Submit.transform);
				// The batteries' holder by the name a released battery's code tells it by; the first machine takes
				// a battery dropped on its collider. As P301's, the holder and the first machine stand in the game's panel,
				// which the code slides to x 775 and the scene draws at 0.7 of its size (P301Panel).
				game.battery_Parent.name = "Battery_Parent";
				game.machine1.AddComponent<BoxCollider2D>();
				P301Panel(game.panel_Game, game.battery_Parent, game.machine1);
				// The second part (above level 1): the knob, drawn 300 square at the screen's middle (its code reads the turn
				// about the camera's origin), turns only while pressed (KnobEnable, KnobDisable); submit, drawn as P301's at
				// the lower right, held down by its press (Button_Pressed, Button_Released) and tapped to Button_Submit. The
				// battery the three are copied from is an asset, out of the scene.
				DrawnTappable(game.knob, 300, 300);
				Held(game.knob, game.knob.GetComponent<BatteryFactor_Knob_AL>(), nameof(BatteryFactor_Knob_AL.KnobEnable), nameof(BatteryFactor_Knob_AL.KnobDisable));
				game.button_Submit.transform.localPosition = new Vector3(700f, -400f, 0f);
				DrawnTappable(game.button_Submit, 300, 120);
				Held(game.button_Submit, game, nameof(GameManager_P301_AL.Button_Pressed), nameof(GameManager_P301_AL.Button_Released));
				Tapped(game.button_Submit, game, nameof(GameManager_P301_AL.Button_Submit));
				KeptAsPrefab(game, game.battery);
			})
			&& AddScene(typeof(GameManager_P247_AL), component =>
			{
				// The two platforms the grid is cloned from (each tapped to its Pressed, rising into place: its marker, operation
				// label, standing part raised when stepped on, and the left and right flags; their tweens wait to be played);
				// the start and finish signs' labels; the bridge's widget; the example answer's line and five step labels, on the
				// line across the window's middle, and its question label above them.
				GameManager_P247_AL game = (GameManager_P247_AL)component;
				foreach (GameObject node in new[] { game.node1, game.node2 })
				{
					node.AddComponent<UIWidget>();
					node.AddComponent<BoxCollider2D>();
					Tapped(node, node.GetComponent<Node_P247_AL>(), nameof(Node_P247_AL.Pressed));
					node.AddComponent<TweenPosition>().enabled = false;
					node.AddComponent<Animator>();
					Child("marker", node.transform);
					Child("label", node.transform).gameObject.AddComponent<UILabel>();
					TweenPosition standing = Child("standing", node.transform).gameObject.AddComponent<TweenPosition>();
					standing.to = new Vector3(0f, 25f, 0f);
					standing.enabled = false;
					standing.gameObject.AddComponent<TweenRotation>().enabled = false;
					Child("flagLeft", node.transform).gameObject.AddComponent<TweenScale>().enabled = false;
					Child("flagRight", node.transform).gameObject.AddComponent<TweenScale>().enabled = false;
				}
				Child("label", game.start.transform).gameObject.AddComponent<UILabel>();
				Child("label", game.finish.transform).gameObject.AddComponent<UILabel>();
				game.bridge.AddComponent<UIWidget>();
				Transform answers = game.correctAnsDisplay.animStuff_Parent;
				answers.gameObject.AddComponent<UIWidget>();
				Child("line", answers).gameObject.AddComponent<UIWidget>().gameObject.AddComponent<TweenScale>();
				Transform steps = Child("steps", answers);
				for (int i = 0; i < 5; i++)
					Child("label", Child("step" + i, steps)).gameObject.AddComponent<UILabel>();
				game.correctAnsDisplay.q_Label.localPosition = new Vector3(0f, 300f, 0f);
			})
			// P260_AL's and P298_AL's submit (submitcollider's) drawn at the lower right and tapped to SubmitAnswer. P260_AL's
			// numerator's - and + buttons (numerminus, numerplus) and the denominator's below them stand at the lower left,
			// each drawn at a button's size on the collider its code turns on and off, tapped to its decrease or increase; P298_AL's final numerator has an arrow up above it, tapped to
			// lastincrease with the label.
			&& AddScene(typeof(GameManager_P260_AL), component =>
			{
				GameManager_P260_AL game = (GameManager_P260_AL)component;
				UIButton[] buttons = { game.numerminus, game.numerplus, game.denomminus, game.denomplus };
				string[] colliders = { "numerminuscollider", "numerpluscollider", "denomminuscollider", "denompluscollider" };
				string[] handlers = { nameof(GameManager_P260_AL.decreasenumer), nameof(GameManager_P260_AL.increasenumer), nameof(GameManager_P260_AL.decreasedenom), nameof(GameManager_P260_AL.increasedenom) };
				for (int i = 0; i < buttons.Length; i++)
				{
					UnityEngine.Object.DestroyImmediate(buttons[i].GetComponent<BoxCollider>());
					InPlace(game, colliders[i], buttons[i].gameObject.AddComponent<BoxCollider2D>());
					TappedAt(buttons[i].gameObject, new Vector3(i % 2 == 0 ? -790f : -470f, i < 2 ? -250f : -380f, 0f), game, handlers[i]);
				}
				SubmitLowerRight(game, game.submitcollider.gameObject, nameof(GameManager_P260_AL.SubmitAnswer));
			})
			&& AddScene(typeof(GameManager_P298_AL), component =>
			{
				// No battery is picked to pour yet (the transfer targets, P298's its own, empty). The four cards (the wholes' and
				// the fractions' of the question's labels) stand in a row of their own 300 below the game's middle, so the code's
				// places for them (dealt at y 566) and the machine's zone it takes one let go in (y 131 to 485) show on the screen;
				// each, hidden until dealt, is dragged by its script (P298's MaxChargeDrag). The six batteries, drawn 120 by 240
				// where the code brings them up (y -336), are tapped on their own collider (selfcollider) to pick the two the first
				// pours into the second.
				GameManager_P298_AL game = (GameManager_P298_AL)component;
				InPlace(game, "transfertarget1", null);
				InPlace(game, "transfertarget2", null);
				Transform row = Child("cards", game.transform);
				row.localPosition = new Vector3(0f, -300f, 0f);
				GameObject[] cards = { game.Card1, game.Card2, game.Card3, game.Card4 };
				UILabel[] labels = { game.whole1, game.up1, game.whole2, game.up2, null, game.bot1, null, game.bot2 };
				float[] dealt = { -388.6f, -118f, 138f, 401.5f };
				for (int i = 0; i < 4; i++)
				{
					cards[i].transform.SetParent(row, false);
					cards[i].SetActive(false);
					cards[i].AddComponent<UI2DSprite>().SetDimensions(200, 280);
					Component card = cards[i].AddComponent(game is GameManager_P298 ? typeof(MaxChargeDrag) : typeof(MaxChargeDrag_AL));
					Wire(card, 1, new List<Component> { game });
					InPlace(card, "selflabel", labels[i]);
					if (labels[i + 4] != null)
						InPlace(card, "selflabel2", labels[i + 4]);
					Put(card, "fraction", i % 2 == 1);
					Put(card, "first", i < 2);
					Put(card, "oripos", new Vector3(dealt[i], 566f, 0f));
				}
				foreach (string name in new[] { "batterywhole1", "batterywhole2", "batterywhole3", "batterywhole4", "batteryfraction1", "batteryfraction2" })
				{
					Component battery = Get<Component>(game, name);
					battery.gameObject.AddComponent<UI2DSprite>().SetDimensions(120, 240);
					InPlace(battery, "selfcollider", battery.gameObject.AddComponent<BoxCollider2D>());
				}
				TappedWith(game.finalnumer.transform, new Vector3(0f, 150f, 0f), game, nameof(GameManager_P298_AL.lastincrease), game.finalnumer);
				TappedWith(game.finalnumer.transform, new Vector3(0f, -150f, 0f), game, nameof(GameManager_P298_AL.lastdecrease), game.finalnumer);
				SubmitLowerRight(game, game.submitcollider.gameObject, nameof(GameManager_P298_AL.SubmitAnswer));
			})
			&& AddScene(typeof(GameManager_P263_AL), component =>
			{
				// The topping ball's own sprite and collider (the game's projectile collider); the splat a hit leaves,
				// fading (the last one already under the pizza, which does not fade itself); the toppings' and filled
				// slices' art by the names the code tells them by; each slice named for its pizza, as a hit tells it,
				// with its collider, under the pizza the code shows for a question of that many slices, around its centre
				// a slice apart (a hit fills the slice it meets); the eight slices of each of the manager's sample pizzas;
				// submit (submitcollider's) drawn at the lower right and tapped to SubmitAnswer. The toppings' buttons
				// (chooseIng1 pepperoni, chooseIng2 pickle, chooseIng3 mushroom) on the ingredient panel at the lower
				// left, a slice's width apart as the code puts them, each drawn 120 square and tapped to its
				// projectile's switch; above it the slingshot, the topping ball resting in it (its own body, kinematic
				// until let go) over its release point, pressed, pulled and released where drawn; the slingshot and ball
				// read the pointer through the UI camera.
				GameManager_P263_AL game = (GameManager_P263_AL)component;
				game.ingredientselecttwpos.from = game.ingredientselecttwpos.to = new Vector3(-600f, -420f, 0f);
				GameObject[] toppings = { game.chooseIng1, game.chooseIng2, game.chooseIng3 };
				string[] switches = { nameof(projectile_AL.SwitchToPepperoni), nameof(projectile_AL.SwitchToPickle), nameof(projectile_AL.SwitchToMushroom) };
				for (int i = 0; i < 3; i++)
				{
					toppings[i].transform.SetParent(game.ingredientselecttwpos.transform, false);
					toppings[i].transform.localPosition = new Vector3(-126f + 126f * i, -9.5f, 0f);
					DrawnTappable(toppings[i], 120, 120);
					Tapped(toppings[i], game.ingredient, switches[i]);
				}
				game.slingshottwpos.from = game.slingshottwpos.to = new Vector3(-600f, -150f, 0f);
				game.slingshot.transform.SetParent(game.slingshottwpos.transform, false);
				game.ingredient.transform.SetParent(game.slingshot.transform, false);
				game.ingredient.releasepoint.transform.SetParent(game.slingshot.transform, false);
				InPlace(game.ingredient, "ball", game.ingredient.gameObject.AddComponent<Rigidbody2D>());
				game.ingredient.ball.isKinematic = true;
				InPlace(game, "cam", UICamera.mainCamera);
				InPlace(game.ingredient, "cam", UICamera.mainCamera);
				foreach (List<UI2DSprite> sample in new[] { game.managerpizza2, game.managerpizza3, game.managerpizza4, game.managerpizza6, game.managerpizza8 })
					for (int i = 0; i < 8; i++)
						sample.Add(Child("slice" + i, game.manageranim.transform).gameObject.AddComponent<UI2DSprite>());
				projectile_AL ball = game.ingredient;
				ball.selfsprite = ball.GetComponent<UI2DSprite>();
				// After a shot its code puts the ball back in its slingshot: the game's, not another made under the ball.
				Object.DestroyImmediate(ball.slingshot);
				ball.slingshot = game.slingshot;
				// Its collider is a circle (the plain one its code asks for stands in no scene).
				Object.DestroyImmediate(ball.GetComponent<Collider2D>());
				game.projectilecollider = ball.selfcollider = ball.gameObject.AddComponent<CircleCollider2D>();
				ball.splatprefab.AddComponent<UI2DSprite>();
				ball.splatprefab.AddComponent<TweenAlpha>();
				Object.DestroyImmediate(ball.parent.GetComponent<TweenAlpha>());
				Child("splat", ball.parent.transform).gameObject.AddComponent<TweenAlpha>();
				string[] art = { "pepperoni", "23", "pickle", "24", "mushroom", "25",
					"filled1pizzafrac2", "20", "filled2pizzafrac2", "08", "filled3pizzafrac2", "07", "filled1pizzafrac3", "09", "filled2pizzafrac3", "11", "filled3pizzafrac3", "12",
					"filled1pizzafrac4", "14", "filled2pizzafrac4", "22", "filled3pizzafrac4", "13", "filled1pizzafrac6", "05", "filled2pizzafrac6", "04", "filled3pizzafrac6", "03",
					"filled1pizzafrac8", "17", "filled2pizzafrac8", "18", "filled3pizzafrac8", "16" };
				for (int i = 0; i < art.Length; i += 2)
					Get<Sprite>(ball, art[i]).name = "PizzaMaker-" + art[i + 1];
				foreach (System.Reflection.FieldInfo slice in typeof(GameManager_P263_AL).GetFields().Where(f => System.Text.RegularExpressions.Regex.IsMatch(f.Name, @"^pizza\d_\d$")))
				{
					GameObject sliceObject = ((UI2DSprite)slice.GetValue(game)).gameObject;
					sliceObject.name = "Pizza" + slice.Name[5];
					sliceObject.AddComponent<PolygonCollider2D>();
					sliceObject.transform.SetParent(Get<GameObject>(game, "pizza" + slice.Name[5]).transform, false);
					float angle = Mathf.PI / 2f - 2f * Mathf.PI * (slice.Name[7] - '1' + 0.5f) / (slice.Name[5] - '0');
					sliceObject.transform.localPosition = new Vector3(100f * Mathf.Cos(angle), 100f * Mathf.Sin(angle), 0f);
				}
				SubmitLowerRight(game, game.submitcollider.gameObject, nameof(GameManager_P263_AL.SubmitAnswer));
			})
			// The topping ball follows the pointer itself while held (its Update), as a slingshot's is pulled.
			&& LeaveOut(typeof(projectile_AL), typeof(UIDragObject))
			&& AddScene(typeof(GameManager_P319_AL), component =>
			{
				// The example answer's three fractions (a whole-number label first, then numerator and denominator)
				// between two signs, and its three answer boxes (among signs) fourth; the block the tower is cloned
				// from (its texture and fall, waiting) and three textures; the example block's and each dimension's
				// fraction; each slider's thumb and number (from its full 6), which its moves update with the grid
				// (the height's with the hook), the width's, length's and height's one above another at the screen's
				// left, 150 apart, each dragged by its thumb along its foreground's 600 units (SliderAlong); the cannon
				// holding its bottom, the labels' width, length and height among signs; the tower on its shaking ground,
				// a sound for its collapse; the smoke's particles; the submit button (button_Submit_BoxCollider2D's)
				// drawn at the lower right and tapped to Submit.
				GameManager_P319_AL game = (GameManager_P319_AL)component;
				Transform qLabel = game.correctAnsDisplay.corrAnsUi_qLabel().transform;
				for (int i = 0; i < 5; i++)
				{
					Transform part = Child("part" + i, qLabel);
					if (i % 2 == 0)
						WholeAndFraction(part);
				}
				for (int i = 0; i < 3; i++)
					Child("piece" + i, game.correctAnsDisplay.animStuff_Parent);
				Transform answers = Child("answers", game.correctAnsDisplay.animStuff_Parent);
				for (int i = 0; i < 5; i++)
					Child("box" + i, answers).gameObject.AddComponent<UILabel>();
				game.block_Obj.gameObject.AddComponent<MeshRenderer>();
				game.block_Obj.gameObject.AddComponent<TweenPosition>().enabled = false;
				for (int i = 0; i < 3; i++)
					game.list_MatTextures.Add(new Texture());
				Child("cube", Child("block", game.block_Example));
				Fraction(game.block_Example);
				foreach (Transform fraction in new[] { game.frac_X, game.frac_Y, game.frac_Z })
					WholeAndFraction(fraction);
				UISlider[] sliders = { game.sliderX, game.sliderZ, game.sliderY };
				foreach (UISlider slider in sliders)
				{
					Transform thumb = Child("thumb", slider.transform);
					thumb.gameObject.AddComponent<BoxCollider2D>();
					Child("background", slider.transform);
					SliderAlong(slider, slider.transform.parent, new Vector3(-500f, 300f - 150f * System.Array.IndexOf(sliders, slider), 0f), Child("foreground", slider.transform), -300f, 600, thumb);
					Transform number = Child("number", slider.transform);
					number.gameObject.AddComponent<UILabel>().text = "6";
					slider.onChange.Add(new EventDelegate(() => game.Slider_AdjustNumber(number)));
					if (slider == game.sliderY)
						slider.onChange.Add(new EventDelegate(game.Slider_AdjustHook));
					slider.onChange.Add(new EventDelegate(game.Slider_AdjustGrid));
				}
				game.CannonBottom_TweenHeight.transform.SetParent(game.cannon_Animator.transform, false);
				game.cannon_Animator.gameObject.AddComponent<CannonAnimEvents_P319_AL>();
				game.cannon_Animator.gameObject.AddComponent<AudioSource>();
				game.CannonBottom_TweenHeight.gameObject.AddComponent<UIWidget>();
				for (int i = 0; i < 5; i++)
				{
					Transform label = Child("label" + i, game.cannon_Labels);
					label.gameObject.AddComponent<UILabel>();
					label.gameObject.AddComponent<TweenColor>().enabled = false;
				}
				Transform ground = Child("ground", game.transform);
				ground.gameObject.AddComponent<AudioSource>();
				ground.gameObject.AddComponent<TweenPosition>().enabled = false;
				game.block_Parent.SetParent(ground, false);
				Child("particles", game.smoke.transform).gameObject.AddComponent<ParticleSystem>();
				game.list_CollapseAudios.Add(new AudioClip());
				SubmitLowerRight(game, game.button_Submit_BoxCollider2D.gameObject, nameof(GameManager_P319_AL.Submit));
			})
			&& AddScene(typeof(GameManager_CorrectCollector_AL), component =>
			{
				// The correct-answer window's answer label and shape (with its hidden child); the backgrounds of the
				// magnifying glass, the scanner and the clocks, each with its timer last; the amber and its shadow;
				// the true and false buttons, each sliding on its first child and marked right or wrong by its fifth
				// and sixth, drawn at a button's size apart at the bottom, their press and release heard (Held: True_Pressed,
				// True_Released...); nine shape sprites.
				GameManager_CorrectCollector_AL game = (GameManager_CorrectCollector_AL)component;
				Transform answers = game.correctAnsDisplay.animStuff_Parent;
				Child("label", answers).gameObject.AddComponent<UILabel>();
				Child("shape", Child("shape", answers).gameObject.AddComponent<UI2DSprite>().transform);
				for (int i = 0; i < 3; i++)
				{
					Transform package = Child("package" + i, game.bg_Packages);
					Child("prop", package);
					Child("tool", package).gameObject.AddComponent<TweenPosition>().gameObject.AddComponent<TweenRotation>();
					Child("timer", package);
				}
				game.q_Label.gameObject.AddComponent<TweenAlpha>();
				for (int i = 0; i < 2; i++)
				{
					GameObject piece = Child("piece" + i, game.amber_Parent).gameObject;
					piece.AddComponent<UI2DSprite>();
					piece.AddComponent<TweenAlpha>();
					piece.AddComponent<TweenScale>();
					piece.AddComponent<TweenRotation>();
				}
				foreach (Transform button in new[] { game.button_True, game.button_False })
				{
					string answer = button == game.button_True ? "True" : "False";
					button.localPosition = new Vector3(answer == "True" ? -300f : 300f, -400f, 0f);
					N1Need<UISprite>(button.gameObject).SetDimensions(300, 120);
					N1Need<BoxCollider2D>(button.gameObject);
					Held(button.gameObject, game, answer + "_Pressed", answer + "_Released");
					button.gameObject.AddComponent<TweenScale>();
					button.gameObject.AddComponent<Animator>();
					Child("face", button).gameObject.AddComponent<TweenPosition>();
					for (int i = 1; i < 6; i++)
						Child("mark" + i, button).gameObject.SetActive(false);
				}
				for (int i = 0; i < 9; i++)
					game.list_QuestionSprite.Add(new Sprite());
			});

		/// <summary>
		/// The scenes of P193, P204, P208 (both), P220, P234 and P313. Where the object a game clones must be a sprite or
		/// carry the name its code looks for, a new one takes the place of the one the generic wiring gave (left inactive).
		/// </summary>
		static readonly bool ScenesAL1P193ToP313 =
			AddScene(typeof(GameManager_P313_AL), component =>
			{
				// The hand and the cut slice drawn as sprites; the arrows, above and below the answer label, step it by one
				// a press (their long-press script); six customer slots (each animated, with its normal and its hidden sad look)
				// and the six customers spawned on them; submit (submitcollider's) drawn at the lower right and tapped to SubmitAnswer.
				GameManager_P313_AL game = (GameManager_P313_AL)component;
				foreach (GameObject piece in new[] { game.stealhand, game.cutcake })
					Need(piece, typeof(UI2DSprite));
				foreach (BoxCollider2D arrow in new[] { game.arrowupcollider, game.arrowdowncollider })
				{
					longpress press = arrow.gameObject.AddComponent<longpress>();
					press.target = game.answerlabel;
					press.self = arrow.gameObject.AddComponent<UI2DSprite>();
					press.increase = arrow == game.arrowupcollider;
					press.targetmax = 99;
					arrow.transform.localPosition = game.answerlabel.transform.localPosition + new Vector3(0f, press.increase ? 120f : -120f, 0f);
				}
				for (int i = 0; i < 6; i++)
				{
					TweenPosition slot = Child("customerSlot" + i, game.transform).gameObject.AddComponent<TweenPosition>();
					slot.gameObject.AddComponent<Animator>();
					Child("NormalSet", slot.transform).gameObject.AddComponent<UI2DSprite>();
					Child("SadSet", slot.transform).gameObject.AddComponent<UI2DSprite>().gameObject.SetActive(false);
					game.CakeEaterParent.Add(slot);
					game.CakeEatersPrefab.Add(Child("customer" + i, game.transform).gameObject);
				}
				SubmitLowerRight(game, game.submitcollider.gameObject, nameof(GameManager_P313_AL.SubmitAnswer));
			})
			&& AddScene(typeof(GameManager_P204_AL), component =>
			{
				// The scientist's text box sixth (a label that pops), the question's popping box; the food (it fades
				// as it is eaten): its sprite, its twenty countable pieces second, two groups, its number label last,
				// drawn at a button's size and tapped to its curve tween, which throws it to the alien (each food the
				// belt carries a copy); the belt starts right and runs left; five aliens (animated first child); the
				// correct-answer window's food.
				GameManager_P204_AL game = (GameManager_P204_AL)component;
				DrawnTappable(game.food, 200, 200);
				Tapped(game.food, game.food.GetComponent<AlienFeeder_CurveTween_AL>(), nameof(AlienFeeder_CurveTween_AL.StartCurveTween));
				for (int i = 0; i < 5; i++)
					Child("part" + i, game.scientist.transform);
				Child("label", Child("textBox", game.scientist.transform).gameObject.AddComponent<TweenScale>().transform).gameObject.AddComponent<UILabel>();
				game.q_Label.transform.SetParent(Child("textBox", game.transform).gameObject.AddComponent<TweenScale>().transform, false);
				game.food.AddComponent<TweenAlpha>();
				Transform body = Child("body", game.food.transform);
				Child("sprite", body);
				Transform pieces = Child("pieces", Child("count", body));
				for (int i = 0; i < 20; i++)
					Child("piece" + i, pieces);
				Child("groups", body);
				Child("signs", body);
				Child("label", body).gameObject.AddComponent<UILabel>();
				game.food_Spawner.transform.localPosition = new Vector3(500f, 0f, 0f);
				for (int i = 0; i < 5; i++)
				{
					GameObject alien = Child("alien" + i, game.transform).gameObject;
					Child("animator", alien.transform).gameObject.AddComponent<Animator>();
					game.list_Aliens.Add(alien);
				}
				Transform shown = Child("food", game.correctAnsDisplay.animStuff_Parent);
				Child("label", shown);
				Transform shownPieces = Child("pieces", shown);
				for (int i = 0; i < 20; i++)
					Child("piece" + i, shownPieces);
			})
			&& AddScene(typeof(GameManager_P193_AL), component =>
			{
				// The grid cell and conveyor tile the game clones (a 100-wide sprite that slides once played, its collider,
				// animator, sound and digit label); the grid's row lines, the answer lines; the ten ship sprites and
				// three operator sprites; the belt left of centre; the correct-answer window's cells and lines; submit (no
				// field names it) drawn at the lower right and tapped to SubmitAnswer.
				GameManager_P193_AL game = (GameManager_P193_AL)component;
				game.node.gameObject.SetActive(false);
				game.node = Child("node", game.transform);
				UI2DSprite sprite = game.node.gameObject.AddComponent<UI2DSprite>();
				sprite.width = sprite.height = 100;
				TweenPosition slide = game.node.gameObject.AddComponent<TweenPosition>();
				slide.duration = 4f;
				slide.enabled = false;
				game.node.gameObject.AddComponent<BoxCollider2D>();
				game.node.gameObject.AddComponent<Animator>();
				game.node.gameObject.AddComponent<AudioSource>();
				// A tap on a conveyor tile sends it up (Node_MoveUp) into the blank above it.
				Tapped(game.node.gameObject, game.node.gameObject.AddComponent<Node_P193_AL>(), nameof(Node_P193_AL.Node_MoveUp));
				Child("label", game.node).gameObject.AddComponent<UILabel>();
				for (int i = 0; i < 7; i++)
					Child("line" + i, game.lineUI_Parent);
				for (int i = 0; i < 10; i++)
					game.list_NodeShipSprites.Add(new Sprite());
				for (int i = 0; i < 3; i++)
					game.list_NodeOperatorSprites.Add(new Sprite());
				game.answer_Parent.localPosition = new Vector3(-800f, -400f, 0f);
				Child("nodes", game.correctAnsDisplay.animStuff_Parent);
				Transform lines = Child("lines", game.correctAnsDisplay.animStuff_Parent);
				for (int i = 0; i < 2; i++)
				{
					Child("line" + i, game.lineAns_Parent);
					Child("line" + i, lines);
				}
				SubmitLowerRight(game, Child("submit", game.transform).gameObject, nameof(GameManager_P193_AL.SubmitAnswer));
			})
			&& AddScene(typeof(GameManager_P234_AL), component =>
			{
				// The selection box's edge line (a widget) and its one collider; the ore the grid is cloned from (named as the
				// box looks for it: a sprite that fades and slides, its collider, its selection mark first);
				// the train's count label (flashing) in its second child; the question label second, popping and
				// flashing; a carriage load for each ore; the correct-answer window's label and gems; the ore sprites.
				GameManager_P234_AL game = (GameManager_P234_AL)component;
				game.selector.GetComponent<Selector_P234_AL>().line.AddComponent<UIWidget>();
				N1Need<BoxCollider2D>(game.selector);
				game.ore.SetActive(false);
				game.ore = Child("Ore", game.transform).gameObject;
				// Each ore drawn 50 units square, so the grid of 11 by 8 (spaced 1.1 ores) fits the screen.
				UI2DSprite sprite = game.ore.AddComponent<UI2DSprite>();
				sprite.width = sprite.height = 50;
				game.ore.AddComponent<TweenAlpha>();
				game.ore.AddComponent<TweenPosition>();
				game.ore.AddComponent<BoxCollider2D>();
				Child("mark", game.ore.transform).gameObject.AddComponent<UI2DSprite>();
				Child("engine", game.train.transform);
				Transform count = Child("count", Child("wagon", game.train.transform));
				count.gameObject.AddComponent<UILabel>();
				count.gameObject.AddComponent<TweenColor>();
				Child("box", game.question_Object.transform);
				Transform question = Child("label", game.question_Object.transform);
				question.gameObject.AddComponent<UILabel>();
				question.gameObject.AddComponent<TweenScale>();
				question.gameObject.AddComponent<TweenColor>();
				for (int i = 0; i < 88; i++)
					Child("load" + i, game.ore_Carriage.transform);
				Child("label", game.correctAnsDisplay.animStuff_Parent).gameObject.AddComponent<UILabel>();
				Child("gems", game.correctAnsDisplay.animStuff_Parent);
				for (int i = 0; i < 3; i++)
					game.list_OreSprites.Add(new Sprite());
				// The touch area over the grid where the code puts it, pressed to draw the selector; reset and submit apart.
				Selecting(game, game.touchArea, game.selector, game.selector.GetComponent<Selector_P234_AL>().line, new Vector3(0f, -315f, 0f), 640, 480);
				ButtonsApart(game, (game.button_Reset, nameof(GameManager_P234_AL.Game_QuestionReset)), (game.button_Submit, nameof(GameManager_P234_AL.Game_QuestionSubmit)));
			
			})
			&& AddScene(typeof(GameManager_P208_AL), component =>
			{
				// The selection box's edge line (a widget) and its one collider; the passenger the grid is filled with (named as
				// the box and carriages look for it: a sprite that slides, its collider, its hidden highlight first and
				// eating bubble second, whose face is second); the carriage the trains are built of (a 180-wide sprite
				// and collider, its hidden target mark first, its count second, six seats it shows); the question label
				// second, popping; the correct-answer window's two trains of five (a count and six seats each); the
				// passenger sprites.
				GameManager_P208_AL game = (GameManager_P208_AL)component;
				game.selector.GetComponent<Selector_P208_AL>().line.AddComponent<UIWidget>();
				N1Need<BoxCollider2D>(game.selector);
				game.passenger.SetActive(false);
				game.passenger = Child("Passenger_AL", game.transform).gameObject;
				UI2DSprite sprite = game.passenger.AddComponent<UI2DSprite>();
				sprite.width = sprite.height = 100;
				game.passenger.AddComponent<TweenPosition>().duration = 0.3f;
				game.passenger.AddComponent<BoxCollider2D>();
				Child("highlight", game.passenger.transform).gameObject.SetActive(false);
				Transform bubble = Child("bubble", game.passenger.transform);
				Child("back", bubble);
				Child("face", bubble).gameObject.AddComponent<UI2DSprite>();
				game.carriage.SetActive(false);
				game.carriage = Child("carriage", game.transform).gameObject;
				game.carriage.AddComponent<UI2DSprite>().width = 180;
				game.carriage.AddComponent<BoxCollider2D>();
				Child("mark", game.carriage.transform);
				Child("count", game.carriage.transform).gameObject.AddComponent<UILabel>().text = "0";
				Carriage_P208_AL carriage = game.carriage.AddComponent<Carriage_P208_AL>();
				for (int i = 0; i < carriage.arr_PassengersSprites.Length; i++)
					carriage.arr_PassengersSprites[i] = Child("seat" + i, game.carriage.transform).gameObject;
				Child("box", game.question_Object.transform);
				Transform question = Child("label", game.question_Object.transform);
				question.gameObject.AddComponent<UILabel>();
				question.gameObject.AddComponent<TweenScale>();
				for (int train = 0; train < 2; train++)
				{
					Transform shown = Child("train" + train, game.correctAnsDisplay.animStuff_Parent);
					Child("engine", shown);
					for (int i = 1; i < 5; i++)
					{
						Transform shownCarriage = Child("carriage" + i, shown);
						Child("count", shownCarriage).gameObject.AddComponent<UILabel>();
						Transform seats = Child("seats", shownCarriage);
						for (int seat = 0; seat < 6; seat++)
							Child("seat" + seat, seats);
					}
				}
				for (int i = 0; i < 3; i++)
					game.list_PassengerSprites.Add(new Sprite());
				// A carriage is tapped to make it the target (or to let its last passenger off); the touch area over the
				// passengers where the code puts them, pressed to draw the selector; submit apart.
				Tapped(game.carriage, carriage, nameof(Carriage_P208_AL.ResetTargetCarriage));
				Selecting(game, Child("touchArea", game.transform).gameObject, game.selector, game.selector.GetComponent<Selector_P208_AL>().line, new Vector3(0f, -360f, 0f), 1000, 500);
				ButtonsApart(game, (game.button_Submit, nameof(GameManager_P208_AL.Button_Submit)));
			
			})
			&& AddScene(typeof(GameManager_P208_AL_New), component =>
			{
				// The selection box that follows the finger (its edge line a widget, its collider); the two trains, each an
				// engine and four carriages (a count label, an animated mark, two parts, then eight passenger seats and a
				// frame), on two tracks below the passengers' platform: the code stops both trains at the middle and walks
				// the passengers to a carriage's place in its train, so each carriage stands in its train's row at its own
				// place, drawn 200 by 120 over the selection box (which follows any press) and tapped to its
				// Carriage_OnPress; two kinds of passenger (a hidden highlight, a collider on the second child, an animated
				// body third) at the scale the code gives their copies (it spaces the copies 300 by 400 of it), the platform
				// they stand on (passenger_Parent) 200 above the middle; the correct-answer window's two trains (a count,
				// eight seats each); submit (submit_TweenRot's) drawn at the lower right and tapped to Button_Submit.
				GameManager_P208_AL_New game = (GameManager_P208_AL_New)component;
				Selector_P208_AL_New selector = game.selector.AddComponent<Selector_P208_AL_New>();
				selector.line = Child("line", game.transform).gameObject;
				selector.line.AddComponent<UIWidget>();
				game.selector.AddComponent<AudioSource>();
				game.selector.AddComponent<BoxCollider2D>();
				Transform trains = Child("trains", game.transform);
				foreach (Transform train in new[] { game.train1, game.train2 })
				{
					train.SetParent(trains, false);
					Child("engine", train);
					for (int i = 1; i < 5; i++)
					{
						Transform carriage = Child("carriage" + i, train);
						Carriage_P208_AL_New wagon = carriage.gameObject.AddComponent<Carriage_P208_AL_New>();
						carriage.gameObject.AddComponent<BoxCollider2D>();
						TappedAt(carriage.gameObject, new Vector3(220f * i - 550f, train == game.train1 ? -230f : -400f, 0f), wagon, nameof(Carriage_P208_AL_New.Carriage_OnPress));
						carriage.GetComponent<UIWidget>().SetDimensions(200, 120);
						carriage.GetComponent<UIWidget>().depth = 1;
						Child("count", carriage).gameObject.AddComponent<UILabel>();
						Child("mark", carriage).gameObject.AddComponent<Animator>();
						Child("body", carriage);
						Child("door", carriage);
						Transform seats = Child("seats", carriage);
						for (int seat = 0; seat < 8; seat++)
						{
							Transform figure = Child("figure", Child("seat" + seat, seats));
							Child("body", figure);
							Child("part", figure);
							Child("animator", figure).gameObject.AddComponent<Animator>();
						}
						Child("frame", seats);
					}
				}
				for (int i = 0; i < 2; i++)
				{
					GameObject passenger = Child("passenger" + i, game.transform).gameObject;
					passenger.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
					passenger.AddComponent<TweenPosition>().duration = 0.3f;
					Child("highlight", passenger.transform).gameObject.SetActive(false);
					Child("collider", passenger.transform).gameObject.AddComponent<BoxCollider2D>();
					Child("body", passenger.transform).gameObject.AddComponent<Animator>();
					game.list_PassengerTypes.Add(passenger);
				}
				game.passenger_Parent.localPosition = new Vector3(0f, 200f, 0f);
				for (int train = 0; train < 2; train++)
				{
					Transform shown = Child("train" + train, game.correctAnsDisplay.animStuff_Parent);
					Child("engine", shown);
					for (int i = 1; i < 5; i++)
					{
						Transform shownCarriage = Child("carriage" + i, shown);
						Child("count", shownCarriage).gameObject.AddComponent<UILabel>();
						for (int part = 1; part < 4; part++)
							Child("part" + part, shownCarriage);
						Transform seats = Child("seats", shownCarriage);
						for (int seat = 0; seat < 8; seat++)
							Child("seat" + seat, seats);
					}
				}
				SubmitLowerRight(game, game.submit_TweenRot.gameObject, nameof(GameManager_P208_AL_New.Button_Submit));
			})
			&& AddScene(typeof(GameManager_P220_AL), component =>
			{
				// The port and the thruster it clones (named as the thrusters look for them): a port's label (it
				// glows) first and light second, its collider and width; a thruster's label first (it glows), its
				// 100-wide sprite that fades, slides and turns, collider, drag, sound and script; the parent the
				// thrusters wait in; the rocket's animated first child, the astronaut's hand; two explosions and
				// two pulses; the correct-answer window's six thrusters and six ports. The rocket (its ports where the
				// code docks its thrusters, beside them), the astronaut and the thrusters it hands out (local y -800) stand
				// in the world, which a round is played in at its tweens' start: at 0.75 (its other planets' scale), raised to
				// show the thruster handed out and moved left to keep those waiting in the rocket (x -2000) off the screen.
				GameManager_P220_AL game = (GameManager_P220_AL)component;
				game.port.SetActive(false);
				game.port = Child("Port", game.transform).gameObject;
				game.port.AddComponent<UIWidget>().width = 200;
				game.port.AddComponent<BoxCollider2D>();
				Child("label", game.port.transform).gameObject.AddComponent<UILabel>().gameObject.AddComponent<TweenColor>();
				Child("light", game.port.transform);
				game.thruster.SetActive(false);
				game.thruster = Child("Thruster", game.transform).gameObject;
				game.thruster.AddComponent<UI2DSprite>().width = 100;
				game.thruster.AddComponent<BoxCollider2D>();
				game.thruster.AddComponent<UIDragObject>();
				game.thruster.AddComponent<TweenAlpha>();
				game.thruster.AddComponent<TweenPosition>().duration = 0.3f;
				game.thruster.AddComponent<TweenRotation>();
				game.thruster.AddComponent<AudioSource>();
				// Let go, its event trigger calls the script's release handler.
				game.thruster.AddComponent<UIEventTrigger>().onRelease.Add(new EventDelegate(game.thruster.AddComponent<RocketEnginNear_Thruster_AL>(), "OnRelease"));
				Child("label", game.thruster.transform).gameObject.AddComponent<UILabel>().gameObject.AddComponent<TweenColor>();
				game.thrusters_Parent.name = "Thrusters_Parent";
				Child("body", game.rocket.transform).gameObject.AddComponent<Animator>();
				Child("hand", Child("arm", game.astronaut.transform));
				for (int i = 0; i < 2; i++)
				{
					Child("explosion" + i, game.explosions.transform).gameObject.AddComponent<TweenScale>();
					GameObject pulse = Child("pulse" + i, game.transform).gameObject;
					pulse.AddComponent<TweenScale>();
					pulse.AddComponent<TweenAlpha>();
					game.list_Pulse.Add(pulse);
				}
				foreach (string parts in new[] { "thrusters", "ports" })
				{
					Transform shown = Child(parts, game.correctAnsDisplay.animStuff_Parent);
					for (int i = 0; i < 6; i++)
						Child("label", Child(parts + i, shown)).gameObject.AddComponent<UILabel>();
				}
				foreach (GameObject part in new[] { game.rocket, game.astronaut, game.thrusters_Parent })
					part.transform.SetParent(game.world.transform, false);
				game.ports_Parent.transform.SetParent(game.rocket.transform, false);
				game.world.GetComponent<TweenScale>().from = new Vector3(0.75f, 0.75f, 1f);
				game.world.GetComponent<TweenPosition>().from = new Vector3(-150f, 150f, 0f);
			});

		/// <summary>
		/// Every adaptive game's own screen parts (the adaptive-learning manager's, under the UI root): the pause and hint
		/// buttons, drawn at a button's size, stand at their marks in the screen's top right corner, one below the other (the
		/// GUI slides them in from its right edge), and open the pause menu, the instruction and the hint; the pause menu's
		/// Resume, Restart and Main Menu are drawn on its panel (MenuButtons); the hint's close button is drawn on the
		/// hint, shown only while one plays (as the frame's instruction's close button is on its instruction).
		/// </summary>
		static readonly bool AdaptiveFrame =
			AddScene(typeof(AdaptiveLearningGUI), gui =>
			{
				string[] buttons = { "pauseButton", "hintButton", "hintButtonTwo" };
				string[] handlers = { nameof(AdaptiveLearningGUI.ClickToPauseGame), nameof(AdaptiveLearningGUI.ClickToShowInstruction), nameof(AdaptiveLearningGUI.ClickToShowHint) };
				for (int i = 0; i < buttons.Length; i++)
				{
					UIButton button = Get<UIButton>(gui, buttons[i]);
					button.transform.localPosition = Get<Transform>(gui, buttons[i] + "Pos").localPosition = new Vector3(860f, 440f - 140f * i, 0f);
					DrawnTappable(button.gameObject, 120, 120);
					Tapped(button.gameObject, (MonoBehaviour)gui, handlers[i]);
				}
			})
			&& AddScene(typeof(AdaptiveLearningHintController), ClosedOnHint)
			&& AddScene(typeof(GameInstructionAnimation), ClosedOnHint)
			&& AddScene(typeof(AdaptiveLearningPauseMenu), menu =>
			{
				// Folded away as its resume and its audio settings' close leave it, until PauseGame (or the audio button) grows it.
				foreach (string part in new[] { "blockerObjectOne", "darkLayerObject", "pauseMenuPanelObject", "blockerObjectTwo", "audioSettingPanelObject", "audioSettingButtonPressed" })
					Get<GameObject>(menu, part).SetActive(false);
				foreach (string part in new[] { "darkLayerObject", "pauseMenuPanelObject", "audioSettingPanelObject" })
					Get<GameObject>(menu, part).transform.localScale = Vector3.zero;
				MenuButtons((MonoBehaviour)menu, Get<GameObject>(menu, "pauseMenuPanelObject").transform, Get<GameObject>(menu, "resumeButtonObject"),
					Get<GameObject>(menu, "restartButtonObject"), Get<GameObject>(menu, "menuButtonObject"));
			});

		/// <summary>A hint's close button, drawn on the hint at a button's size (as NGUI draws a new widget, its collider
		/// that size), which is shown only while one plays; the hint stands in its container, which the code's Start brings
		/// before the game's parts (z -5.3, nearer the camera), so a press there meets the button first.</summary>
		/// <summary>Counting Snake's head on the snake's body: its script (the manager's, the fruits' parent, the fruit it
		/// swallows, its tongue, its sound, the width it swells by), drawn and met a fruit's size, its collider one the
		/// manager turns on once the snake has come in; the floor held to steer it; the snake's camera set as the UI camera.</summary>
		static CountingSnake_Snake SnakeHead(GameManager_CountingSnake_AL game, Transform fruits)
		{
			game.snake_Head.SetParent(game.snake_Obj, false);
			GameObject head = game.snake_Head.gameObject;
			head.AddComponent<UI2DSprite>().SetDimensions(120, 120);
			head.AddComponent<TweenWidth>();
			head.AddComponent<AudioSource>();
			CircleCollider2D mouth = head.AddComponent<CircleCollider2D>();
			mouth.radius = 60f;
			game.list_SnakeColliders.Add(mouth);
			CountingSnake_Snake snake = head.AddComponent<CountingSnake_Snake>();
			snake.manager = game;
			snake.fruits_Parent = fruits;
			snake.walls_Parent = Child("walls", game.transform);
			snake.snake_Fruit = Child("swallowed", head.transform);
			Need(snake.snake_Fruit.gameObject, typeof(UI2DSprite), typeof(TweenScale), typeof(TweenAlpha));
			snake.tongue = Child("tongue", head.transform).gameObject.AddComponent<UI2DSprite>();
			snake.snake_Animator = game.snake_Animator;
			snake.camera_Animator = game.snake_Camera.gameObject.AddComponent<Animator>();
			snake.list_SnakeColliders.Add(mouth);
			game.snake_Camera.orthographic = true;
			game.snake_Camera.orthographicSize = UICamera.mainCamera.orthographicSize;
			DrawnAt(game.floor.gameObject, 1920, 1080, -10);
			Held(game.floor.gameObject, game, nameof(GameManager_CountingSnake_AL.StartSnakeMove), nameof(GameManager_CountingSnake_AL.EndSnakeMove));
			return snake;
		}

		static void ClosedOnHint(Component hint)
		{
			GameObject shown = Get<GameObject>(hint, "hintAnimatorObject");
			shown.transform.SetParent(Get<GameObject>(hint, "containerObject").transform, false);
			UIButton close = Get<UIButton>(hint, "closeButton");
			close.transform.SetParent(shown.transform, false);
			close.gameObject.AddComponent<UISprite>();
			shown.SetActive(false);
		}

		/// <summary>
		/// The orb games' six of each: board orbs (sprite, glows, shadow, label, particle; each pops), the shown question and
		/// answer rows, slot entries and the six palette colours; and six draggable orbs of their own, each with its sprites,
		/// label and the tray it is dragged from, the choice orbs the manager deals (OrbRow); and the row of slot holders. The
		/// shown rows are the correct-answer panel's, hidden with it until the game shows it: the question's row (its outer
		/// slots on their pedestals, as the board's) above the answer's. The submit button (submitbutton, on the collider the
		/// code turns on and off) is drawn at the lower right and tapped to SubmitAnswer.
		/// </summary>
		static void Orbs(Component game, float[] columns)
		{
			foreach (System.Reflection.FieldInfo field in game.GetType().GetFields())
				for (int i = 0; i < 6 && field.Name != "tutorialStepObjectList" && field.Name != "chosenorb"; i++)
				{
					object list = field.GetValue(game);
					if (list is List<string> strings)
						strings.Add(string.Empty);
					else if (list is List<Color> colours)
						colours.Add(new Color(i / 6f, 0f, 0f));
					else if (list is List<GameObject> objects)
						objects.Add(Child(field.Name + i, game.transform).gameObject);
					else if (list is System.Collections.IList components && field.FieldType.GetGenericArguments()[0].IsSubclassOf(typeof(Component)))
					{
						Transform holder = Child(field.Name + i, game.transform);
						Component component = holder.gameObject.AddComponent(field.FieldType.GetGenericArguments()[0]);
						holder.gameObject.AddComponent<TweenScale>();
						components.Add(component);
						if (field.Name == "orblist")
							foreach (System.Reflection.FieldInfo part in component.GetType().GetFields())
								if (part.FieldType == typeof(GameObject))
									part.SetValue(component, part.Name == "defaultparent" ? game.gameObject : Child(part.Name, holder).gameObject);
								else if (part.Name == "manager")
									part.SetValue(component, game);
								else if (part.FieldType.IsSubclassOf(typeof(Component)))
									part.SetValue(component, Child(part.Name, holder).gameObject.AddComponent(part.FieldType));
					}
				}
			OrbRow(game, columns);
			Transform panel = Get<CorrectAnswerDisplay>(game, "correctAnsDisplay").panel.transform;
			OrbRowSlots(game, new[] { "showquestionorb", "showquestionglow", "showquestiontouchglow", "showquestionlabel" }, "showquestionpedastel", panel, columns, 150f);
			OrbRowSlots(game, new[] { "showanswerorb", "showanswerglow", "showanswertouchglow", "showanswerlabel" }, null, panel, columns, -150f);
			GameObject submit = Get<UI2DSprite>(game, "submitbutton").gameObject;
			Object.DestroyImmediate(submit.GetComponent<BoxCollider>());
			InPlace(game, "submitcollider", submit.AddComponent<BoxCollider2D>());
			SubmitLowerRight(game, submit, "SubmitAnswer");
		}

		/// <summary>A grid point's fences, left, right, up and down.</summary>
		static void Fences(Transform point)
		{
			Transform fences = Child("fences", point);
			foreach (string side in new[] { "L", "R", "U", "D" })
				Child(side, fences).gameObject.AddComponent<UIWidget>();
		}

		/// <summary>The six squares of a cube's net.</summary>
		static void Squares(Transform net)
		{
			for (int i = 0; i < 6; i++)
				Child("square" + i, net).gameObject.AddComponent<UI2DSprite>();
		}

		/// <summary>A whole number's label, then its fraction's numerator and denominator labels.</summary>
		static void WholeAndFraction(Transform parent)
		{
			Child("whole", parent).gameObject.AddComponent<UILabel>();
			Fraction(parent);
		}

		/// <summary>A fraction: its numerator and denominator labels, the next child of the parent.</summary>
		static void Fraction(Transform parent)
		{
			Transform fraction = Child("fraction", parent);
			Child("numerator", fraction).gameObject.AddComponent<UILabel>();
			Child("denominator", fraction).gameObject.AddComponent<UILabel>();
		}

		/// <summary>
		/// P135's batteries (both skins): the two question batteries stand apart above; the four answer batteries in a row in
		/// the panel the code puts them back in, at the height it sets there (their tween, which slides one into the slot,
		/// still until the code plays it), the panel raised (rise) so that the row is drawn at the screen's foot; the slot that
		/// takes a battery at its place over where the code takes one let go, drawn there (a blank placeholder, a battery wide,
		/// within that zone) under the batteries. The batteries the wiring gave the fields (bat1 to
		/// bat4) are out of play, the row's in their place.
		/// </summary>
		static void P135Batteries(Component game, GameObject panel, float height, float rise, GameObject slot, Vector3 at)
		{
			System.Type drag = FindField(game.GetType(), "bat1").FieldType;
			Component[] drags = new Component[4];
			for (int i = 0; i < 4; i++)
			{
				Transform battery = Get<GameObject>(game, "option" + (i + 1) + "battery").transform;
				battery.SetParent(panel.transform, false);
				battery.localPosition = new Vector3(300f * i - 450f, height, 0f);
				battery.GetComponent<TweenPosition>().enabled = false;
				drags[i] = battery.GetComponent(drag);
			}
			Get<GameObject>(game, "q1battery").transform.localPosition = new Vector3(-450f, 250f, 0f);
			Get<GameObject>(game, "q2battery").transform.localPosition = new Vector3(-50f, 250f, 0f);
			panel.transform.localPosition = new Vector3(0f, rise, 0f);
			slot.transform.localPosition = at;
			UI2DSprite drawn = slot.AddComponent<UI2DSprite>();
			drawn.SetDimensions(100, 200);
			drawn.depth = -1;
			for (int i = 0; i < 4; i++)
				InPlace(game, "bat" + (i + 1), drags[i]);
		}

		/// <summary>
		/// Planet 301's panel (all its games): the batteries' holder and the first machine stand in the game's panel, which the
		/// code slides to x 775, drawn at 0.7 of its size: the holder's three places (x -1150, y 395 to -675) show left of the
		/// machine and their start (x -2000) off the screen's left; a battery let go on the machine stands 715 below it.
		/// </summary>
		static void P301Panel(GameObject panel, GameObject batteries, GameObject machine1)
		{
			TweenScale zoom = panel.GetComponent<TweenScale>();
			zoom.from = zoom.to = new Vector3(0.7f, 0.7f, 1f);
			batteries.transform.SetParent(panel.transform, false);
			batteries.transform.localPosition = new Vector3(-600f, 140f, 0f);
			machine1.transform.SetParent(panel.transform, false);
			machine1.transform.localPosition = new Vector3(-500f, 450f, 0f);
		}

		/// <summary>
		/// Planet 301's machines: the character's animated body, the first machine's animated body with its screen
		/// (back, fill, label, top label), the first machine's 100 indicator's two bars, the second machine's animated
		/// body and the submit button's sprite, back and answer.
		/// </summary>
		static void BatteryMachines(Transform character, Transform machine1, Transform indicator, Transform machine2, Transform submit)
		{
			Child("body", character).gameObject.AddComponent<Animator>();
			Transform screen = Child("screen", Child("body", machine1).gameObject.AddComponent<Animator>().transform);
			Child("back", screen);
			Child("fill", screen).gameObject.AddComponent<TweenScale>();
			Child("label", screen).gameObject.AddComponent<UILabel>().gameObject.AddComponent<TweenAlpha>();
			Child("label", Child("top", screen)).gameObject.AddComponent<UILabel>().gameObject.AddComponent<TweenAlpha>();
			Child("bar", indicator).gameObject.AddComponent<TweenScale>();
			Child("fill", Child("bar", indicator).gameObject.AddComponent<TweenScale>().transform);
			Child("body", machine2).gameObject.AddComponent<Animator>();
			Child("sprite", submit);
			Child("back", submit);
			Child("answer", submit).gameObject.AddComponent<TweenAlpha>();
		}

		/// <summary>Where P265_AL's shot meets each alien ("=", "&gt;", "&lt;"): in the band of x its code reads for that alien.</summary>
		public static readonly float[] P265Aims = { 320f, 0f, -320f };

		static T Get<T>(Component owner, string name)
		{
			return (T)FindField(owner.GetType(), name).GetValue(owner);
		}

		static void Put(Component owner, string name, object value)
		{
			FindField(owner.GetType(), name).SetValue(owner, value);
		}

		/// <summary>
		/// The ruler games' UFO (P18_New and its adaptive mode) takes NGUI's press on its own collider, which its code turns
		/// on and off with its drag: NGUI's box, not the shapeless one the engine gives its RequireComponent(Collider2D). It
		/// starts at the screen's middle, clear of the submit button, which is drawn (its press taken on NGUI's box over its
		/// sprite) and submits the UFO's place. NGUI drags the UFO along the ruler only; let go, it snaps to the nearest mark
		/// (AdjustPosition).
		/// </summary>
		static void RulerUfo(Component game)
		{
			Component ufo = Get<Component>(game, "ufo");
			ufo.GetComponent<UIDragObject>().dragMovement = Vector3.right;
			ufo.gameObject.AddComponent<UIEventTrigger>().onRelease.Add(new EventDelegate((MonoBehaviour)ufo, "AdjustPosition"));
			UnityEngine.Object.DestroyImmediate(ufo.GetComponent<Collider2D>());
			ufo.gameObject.AddComponent<BoxCollider2D>();
			SubmitApart(game);
			GameObject submit = Get<UIButton>(game, "submitButton").gameObject;
			submit.AddComponent<UISprite>();
			Tapped(submit, (MonoBehaviour)game, "CallToSubmitAnswer");
		}

		/// <summary>A button the scene holds in the part given for a handler taking what it changes (no field names the button):
		/// drawn at a button's size at the place given in the part, tapped to the game's handler with the values given as
		/// NGUI's parameters.</summary>
		static void TappedWith(Transform part, Vector3 place, MonoBehaviour game, string handler, params object[] values)
		{
			Parameters(TappedButton(part.gameObject, handler, place, game, handler), values);
		}

		/// <summary>A submit button its scene draws nothing for stands in the screen's lower right, clear of the pieces played
		/// at its middle (its collider would take a press meant for one there).</summary>
		static void SubmitApart(Component owner)
		{
			Get<UIButton>(owner, "submitButton").transform.localPosition = new Vector3(700f, -400f, 0f);
		}

		/// <summary>The scene holds another object in the field, or none, than the one of its own the wiring gave it (the UI
		/// camera for an input camera, a piece the code sets once held): that one is removed, the field holds the value.</summary>
		static void InPlace(Component owner, string name, UnityEngine.Object value)
		{
			UnityEngine.Object wired = Get<UnityEngine.Object>(owner, name);
			UnityEngine.Object.DestroyImmediate(wired is Component part ? part.gameObject : wired);
			Put(owner, name, value);
		}
	}
}
