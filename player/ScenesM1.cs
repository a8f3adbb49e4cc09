using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the scenes of group M1's games hold beyond what their code looks up (CodeLookups): the values the
	/// scene sets (directions).
	/// </summary>
	public static partial class SceneBuilder
	{
		static readonly bool ScenesM1Values =
			AddScene(typeof(GameManager_DatabarFactory), FactoryFloor)
			&& AddScene(typeof(GameManager_DatalienFactory), FactoryFloor)
			&& AddScene(typeof(GameManager_DatalienSpy), component =>
			{
				// Three guards of heights 0 to 2 with their highlights and shapes; the guards line up in three places 400 apart
				// above the screen's middle, each place (no sprite of its own: its selectable highlight, which the code fades out
				// once another is picked, drawn in it at a guard's size) tapped over a guard's size to its TapOnHeight handler.
				Furnish(component);
				GameManager_DatalienSpy game = (GameManager_DatalienSpy)component;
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
				HiddenUntilShown(game, "panelFeedback");
				// The tutorial prompt's two buttons drawn apart; submit at the lower right.
				PromptButtons(game, game.panelTutorial, nameof(GameManager_DatalienSpy.TutorialYes), nameof(GameManager_DatalienSpy.TutorialNo));
				TappedAt(game.objectSubmitButton, new Vector3(650f, -380f, 0f), game, nameof(GameManager_DatalienSpy.SubmitAnswer));
			})
			&& AddScene(typeof(GameManagerP00), component =>
			{
				// The start button (no field names it) at the middle of the game panel, tapped to start the countdown; the true
				// and false buttons apart below it, tapped to answer.
				GameManagerP00 game = (GameManagerP00)component;
				Furnish(game);
				TappedAt(Child("StartButton", game.panelGame.transform).gameObject, new Vector3(0f, -100f, 0f), game, nameof(GameManagerP00.startGame));
				TappedAt(game.btnTrue, new Vector3(-300f, -380f, 0f), game, nameof(GameManagerP00.pressedTrue));
				TappedAt(game.btnFalse, new Vector3(300f, -380f, 0f), game, nameof(GameManagerP00.pressedFalse));
			})
			&& AddScene(typeof(EscapeRoomScriptManager), component =>
			{
				// The menu's credits button, and the credits' back button at their upper left (no field names them), each tapped
				// to its handler.
				EscapeRoomScriptManager game = (EscapeRoomScriptManager)component;
				Furnish(game);
				TappedAt(Child("CreditButton", game.menuPanel.transform).gameObject, new Vector3(0f, -200f, 0f), game, nameof(EscapeRoomScriptManager.CreditButtonFunction));
				TappedAt(Child("BackButton", game.creditPanel.transform).gameObject, new Vector3(-700f, 400f, 0f), game, nameof(EscapeRoomScriptManager.BackMenuFromCreditFunction));
			})
			&& AddScene(typeof(GameManagerP03_1), component =>
			{
				// The true and false buttons apart below the card, tapped to answer.
				GameManagerP03_1 game = (GameManagerP03_1)component;
				Furnish(game);
				TappedAt(game.btnTrue, new Vector3(-300f, -380f, 0f), game, nameof(GameManagerP03_1.answerTrue));
				TappedAt(game.btnFalse, new Vector3(300f, -380f, 0f), game, nameof(GameManagerP03_1.asnwerFalse));
			})
			&& AddScene(typeof(GameManager_AlienFeeder), AlienFeederPen)
			&& AddScene(typeof(GameManager_AlienFeeder_AL), AlienFeederPen)
			&& AddScene(typeof(BridgeGameManager1), component =>
			{
				// Two numbers a question, eight walking frames, five steps side by side, four answer tiles
				// each holding its label and dragged onto the steps, in the row its tiles keep their home at (y 300).
				Bridge(component, 2, typeof(BridgeDrag2), BridgeRow, 300f);
			})
			&& AddScene(typeof(GameMangerP197), component =>
			{
				// Five numbers a question, eight walking frames, steps up the middle where its tiles snap to them, one
				// below (tiles are matched by their distance from a step).
				Bridge(component, 5, typeof(GameP197_DragObjectItem), new[] { 4.57f, 4.77f, 4.9748f, 5.191f, 5.385f }.Select(y => new Vector3(0f, y, 0f)).ToArray());
				// The jumps' sound player.
				GameObject sound = Child("SoundManager", component.transform).gameObject;
				sound.AddComponent<AudioSource>();
				sound.AddComponent<SoundManagerScript>();
			});

		static readonly bool ScenesM1Vertical = AddScene(typeof(GameManagerP00_Vertical), component =>
		{
			// Up to five ghosts (the normal race), a rank bar and its place for each racer, the sounds it picks from;
			// each ghost holds an empty recording until the manager hands it the server's, and finds the manager by its tag.
			GameManagerP00_Vertical race = (GameManagerP00_Vertical)component;
			race.gameObject.tag = "GameManager";
			race.botArr = new GameObject[5];
			race.rankArr = new GameObject[6];
			race.rankPosArr = new GameObject[6];
			race.s_correctArr = new AudioClip[2];
			race.s_shootArr = new AudioClip[2];
			// The multiplayer race's questions and result (planet PM01); a race of 20 seconds on a bar of 100 points.
			race.gameType = "PM01";
			race.GETQuestionUrl = "game/play/";
			race.POSTAnswerUrl = "game/play/PM01/result";
			race.gameTimeCountDown = 20;
			race.totalCapacity = 100;
			Furnish(race);
			foreach (GameObject bot in race.botArr)
				bot.GetComponent<GhostScriptP00_Vertical>().jsonStr = "[]";
			// The selection panel's three buttons (no field names them) in a row across its middle, each tapped to
			// ClickToSelectNumberOfPlayers with its count (its onClick's parameter); the four answer buttons in a row along the
			// bottom, tapped to their handlers.
			P00PanelSelection selection = race.panelSelection.GetComponent<P00PanelSelection>();
			for (int players = 1; players <= 3; players++)
			{
				GameObject button = Child("Players" + players, race.panelSelection.transform).gameObject;
				TappedAt(button, new Vector3(400f * (players - 2), 0f, 0f), selection, nameof(P00PanelSelection.ClickToSelectNumberOfPlayers));
				button.GetComponent<UIButton>().onClick[0].parameters[0].value = players;
			}
			string[] options = { "A", "B", "C", "D" };
			for (int i = 0; i < options.Length; i++)
				TappedAt(Get<GameObject>(race, "btn" + options[i]), new Vector3(-600f + 400f * i, -380f, 0f), race, "pressedButton" + options[i]);
		});

		static readonly bool ScenesM1StandardAlgorithm = AddScene(typeof(GameManager_StandardAlgorithm), component =>
		{
			// The node each cell and passing digit is cloned from: its sprite (the ten digits, the blank, the three
			// signs), the trigger it meets others with, the tween that carries it (at rest until played), its sound,
			// its label first; a tap on a passing digit sends it up (Node_MoveUp) into the blank above it.
			GameManager_StandardAlgorithm game = (GameManager_StandardAlgorithm)component;
			Furnish(game);
			// No title of its own: the result page names the planet.
			game.gameTitle = "";
			GameObject node = game.node;
			Need(node, typeof(UI2DSprite), typeof(BoxCollider2D), typeof(TweenPosition), typeof(AudioSource), typeof(NodeManager));
			node.GetComponent<TweenPosition>().enabled = false;
			N1FillArrays(node.GetComponent<NodeManager>(), 14);
			Tapped(node, node.GetComponent<NodeManager>(), nameof(NodeManager.Node_MoveUp));
			// The digits pass along the bottom of the screen, under the grid, from its left to its right.
			game.node_AnswerSpawner.transform.localPosition = new Vector3(-700f, -480f, 0f);
			// The lines drawn along the rows are widgets, their lights sprites; the answer line and the arrows under
			// the columns hold a label first, as the cells do (the game reads it from whatever stands in a column).
			foreach (GameObject widget in new[] { game.ui_Line, game.node_Line })
				Need(widget, typeof(UIWidget));
			foreach (GameObject marker in new[] { game.node_Line, game.ui_Arrow })
				Child("Label", marker.transform).gameObject.AddComponent<UILabel>().transform.SetAsFirstSibling();
			// The row lines and the arrows are found by their names, clones' (to clear them and hide them).
			game.ui_Line.name = "UI_Line(Clone)";
			game.ui_Arrow.name = "Arrow(Clone)";
			Need(game.ui_LineLight, typeof(UI2DSprite));
			// The result cards wait hidden until an answer is judged, the result page until the game ends (the time bonus runs
			// down until then).
			game.object_CardCorrect.SetActive(false);
			game.object_CardWrong.SetActive(false);
			game.panel_Results.SetActive(false);
			if (node.transform.childCount == 0 || node.transform.GetChild(0).GetComponent<UILabel>() == null)
				Child("Number", node.transform).gameObject.AddComponent<UILabel>().transform.SetAsFirstSibling();
			// The tutorial prompt holds its two buttons drawn apart; submit (no field names it) at the lower right, above the belt
			// the digits pass along.
			PromptButtons(game, game.panel_TutorialConfirm, nameof(GameManager_StandardAlgorithm.Panel_ToTutorial), nameof(GameManager_StandardAlgorithm.Panel_ToGame));
			SubmitLowerRight(game, Child("SubmitButton", game.panel_Game.transform).gameObject, nameof(GameManager_StandardAlgorithm.Game_QuestionSubmit), -300f);
		});

		static readonly bool ScenesM1MultiSelector = AddScene(typeof(MultiSelector_GameManager), component =>
		{
			// The ore each cell is cloned from (found by its name: its highlight first, its sprite, the tweens that fade
			// it and carry it to the cart, the trigger the selector meets), the cart's ores (one for each of the grid's), the
			// train's cart with its count, the question's label second, the selector's border line, the ore sprites; the result
			// cards wait hidden and the game has no title of its own.
			MultiSelector_GameManager game = (MultiSelector_GameManager)component;
			Furnish(game);
			game.gameTitle = "";
			GameObject ore = game.ore;
			ore.name = "Ore";
			Need(ore, typeof(UI2DSprite), typeof(TweenPosition), typeof(TweenAlpha), typeof(BoxCollider2D));
			// Each ore drawn 50 units square, so the grid of 11 by 8 (spaced 1.1 ores) fits the screen under the train; its
			// carry to the cart stays still until the code plays it.
			ore.GetComponent<UIWidget>().SetDimensions(50, 50);
			ore.GetComponent<TweenPosition>().enabled = false;
			if (ore.transform.childCount == 0)
				Child("Highlight", ore.transform).gameObject.AddComponent<UI2DSprite>();
			for (int i = game.ore_Carriage.transform.childCount; i < 88; i++)
				Child("CartOre" + i, game.ore_Carriage.transform);
			while (game.train.transform.childCount < 2)
				Child("Cart", game.train.transform);
			Transform count = game.train.transform.GetChild(1);
			if (count.childCount == 0)
				Child("Count", count).gameObject.AddComponent<UILabel>();
			count.GetChild(0).gameObject.AddComponent<TweenColor>();
			while (game.question_Object.transform.childCount < 2)
				Child("Question", game.question_Object.transform);
			GameObject question = game.question_Object.transform.GetChild(1).gameObject;
			Need(question, typeof(UILabel), typeof(TweenScale), typeof(TweenColor));
			foreach (GameObject widget in new[] { game.train, game.touchArea, game.selector.GetComponent<Selector_P234_AL>().line })
				Need(widget, typeof(UIWidget));
			// The touch area over the grid where the code puts it, pressed to draw the selector; reset and submit apart; the
			// tutorial prompt, hidden until the questions are in, with its two buttons drawn apart.
			Selecting(game, game.touchArea, game.selector, game.selector.GetComponent<Selector_P234_AL>().line, new Vector3(0f, -315f, 0f), 640, 480);
			ButtonsApart(game, (game.button_Reset, nameof(MultiSelector_GameManager.Game_QuestionReset)), (game.button_Submit, nameof(MultiSelector_GameManager.Game_QuestionSubmit)));
			PromptButtons(game, game.panel_TutorialConfirm, nameof(MultiSelector_GameManager.Panel_ToTutorial), nameof(MultiSelector_GameManager.Panel_ToGame));
			game.panel_TutorialConfirm.SetActive(false);
			N1FillArrays(game, 3);
			game.object_CardCorrect.SetActive(false);
			game.object_CardWrong.SetActive(false);
			// The result page waits hidden until the game ends (the time bonus runs down until then).
			game.panel_Results.SetActive(false);
		});

		static readonly bool ScenesM1Seperator = AddScene(typeof(GameManager_Seperator), component =>
		{
			// The passenger each rider is cloned from (found by its name, a clone's: its selection mark first, hidden, its mood bubble
			// second with its face second, its sprite, the tween that walks it, the trigger the selector and the
			// carriages meet), the carriage each is cloned from (its highlight first, its count second, the riders'
			// seats), the question label second, widgets, passenger sprites; the result cards wait hidden and the game
			// has no title of its own.
			GameManager_Seperator game = (GameManager_Seperator)component;
			Furnish(game);
			game.gameTitle = "";
			GameObject passenger = game.passenger;
			passenger.name = "Passenger(Clone)";
			Need(passenger, typeof(UI2DSprite), typeof(TweenPosition), typeof(BoxCollider2D));
			while (passenger.transform.childCount < 2)
				Child("Part" + passenger.transform.childCount, passenger.transform);
			passenger.transform.GetChild(0).gameObject.SetActive(false);
			Transform bubble = passenger.transform.GetChild(1);
			while (bubble.childCount < 2)
				Child("Face" + bubble.childCount, bubble).gameObject.AddComponent<UI2DSprite>();
			GameObject carriage = game.carriage;
			Need(carriage, typeof(UI2DSprite), typeof(BoxCollider2D), typeof(Seperator_Carriage));
			while (carriage.transform.childCount < 2)
				Child("Part" + carriage.transform.childCount, carriage.transform);
			UILabel seated = N1Need<UILabel>(carriage.transform.GetChild(1).gameObject);
			seated.text = "0";
			Seperator_Carriage seats = carriage.GetComponent<Seperator_Carriage>();
			for (int i = 0; i < seats.arr_PassengersSprites.Length; i++)
				seats.arr_PassengersSprites[i] = seats.arr_PassengersSprites[i] ?? Child("Seat" + i, carriage.transform).gameObject;
			while (game.question_Object.transform.childCount < 2)
				Child("Question", game.question_Object.transform);
			GameObject question = game.question_Object.transform.GetChild(1).gameObject;
			Need(question, typeof(UILabel), typeof(TweenScale));
			foreach (GameObject widget in new[] { game.node, game.train1, game.train2, game.selector.GetComponent<Seperator_Selector>().line })
				Need(widget, typeof(UIWidget));
			// A carriage is tapped to make it the target (or to let its last passenger off); the touch area over the
			// passengers where the code puts them, pressed to draw the selector; submit apart; the tutorial prompt, hidden until
			// the questions are in, with its two buttons drawn apart.
			Tapped(carriage, seats, nameof(Seperator_Carriage.ResetTargetCarriage));
			Selecting(game, Child("touchArea", game.transform).gameObject, game.selector, game.selector.GetComponent<Seperator_Selector>().line, new Vector3(0f, -360f, 0f), 1000, 500);
			ButtonsApart(game, (game.button_Submit, nameof(GameManager_Seperator.Game_QuestionSubmit)));
			PromptButtons(game, game.panel_TutorialConfirm, nameof(GameManager_Seperator.Panel_ToTutorial), nameof(GameManager_Seperator.Panel_ToGame));
			game.panel_TutorialConfirm.SetActive(false);
			N1FillArrays(game, 3);
			game.list_PassengerTweenSet.Clear();
			game.object_CardCorrect.SetActive(false);
			game.object_CardWrong.SetActive(false);
			// The result page waits hidden until the game ends (the time bonus runs down until then).
			game.panel_Results.SetActive(false);
		});

		static readonly bool ScenesM1Rounds =
			AddScene(typeof(BridgeGameManager), component =>
			{
				// Planet 203 (the planet its result is scored and shown for): five numbers a question, eight
				// walking frames, five steps side by side, four answer tiles each holding its label and dragged onto the steps,
				// each going back to its place in the row (its defaultpos) when let go off a free step;
				// a tutorial of difficulty 1 or 2 has three steps, the last two 0 as in a reply's question.
				BridgeGameManager game = (BridgeGameManager)component;
				game.planetID = "203";
				Bridge(game, 5, typeof(BridgeDrag), BridgeRow);
				foreach (BridgeDrag tile in new[] { game.answer1, game.answer2, game.answer3, game.answer4 })
					tile.defaultpos = tile.transform.localPosition;
				game.TutorialDiff1[3] = game.TutorialDiff1[4] = game.TutorialDiff2[3] = game.TutorialDiff2[4] = 0;
			})
			&& AddScene(typeof(GameManagerP_Hex), component =>
			{
				// The board: a hexagon for each digit, sign and "=", each handing its character to the game when pressed, its
				// selection mark hidden until it is selected; five a row in three rows 220 apart, each drawn 180 across on
				// its own collider.
				Furnish(component);
				string symbols = "0123456789+-*/=";
				for (int i = 0; i < symbols.Length; i++)
				{
					HexScript hex = (HexScript)Create(typeof(HexScript), "Hex" + symbols[i], component.transform, new List<Component> { component },
						"myName", symbols[i].ToString(), "gameManager", component);
					hex.selectedObject.SetActive(false);
					hex.transform.localPosition = new Vector3(220f * (i % 5 - 2), 280f - 220f * (i / 5), 0f);
					Need(hex.gameObject, typeof(UISprite), typeof(BoxCollider));
					hex.GetComponent<UISprite>().SetDimensions(180, 180);
				}
				// Submit, which no field names, at the lower right.
				TappedAt(Child("SubmitButton", component.transform).gameObject, new Vector3(650f, -380f, 0f), (MonoBehaviour)component, nameof(GameManagerP_Hex.submit));
			})
			// The template's submit at the lower right.
			&& AddScene(typeof(GameManagerTemplate), component => TappedAt(((GameManagerTemplate)component).btnSubmit, new Vector3(650f, -380f, 0f), (MonoBehaviour)component,
				nameof(GameManagerTemplate.submitAnswer)))
			&& AddScene(typeof(GameManagerP120), component =>
			{
				// Five question sets, number choices and columns; the feedback cards hidden; the fence a
				// fly dies on (known by its name, on a collider), below the spot the clones spawn at and the grid of slots
				// above it they fly to.
				Sized(component, 5, "questionSetArr", "numberSelectionArr", "posColumnArr");
				FeedbackHidden(component);
				// As many flies and fly slots as a round can clone: an answer of the number choices (1 to 5) × the most
				// boxes (5). Each fly's heaven ring is hidden until it dies on the fence. The flies wait above the screen, where
				// the code leaves them between rounds (its reset brings a fly back to where it stood when enabled), until a
				// round clones them at the spawn. The slots lie in the panel the code moves to the place of its column count's
				// grid (2 to 5 columns, 224, 220, 200 and 150 apart: centred over the spawn); those the grid leaves out wait
				// below the screen, each at its own place, as the code leaves them between rounds.
				GameManagerP120 game = (GameManagerP120)component;
				Sized(game, 5 * 5, "fliesArr", "fliesSlotArr");
				for (int i = 0; i < game.fliesArr.Length; i++)
				{
					game.fliesArr[i].GetComponentInChildren<P120_FlieScript>().heavenRing.SetActive(false);
					game.fliesArr[i].transform.localPosition = new Vector3(0f, 1400f, 0f);
					game.fliesSlotArr[i].transform.SetParent(game.panelflieSlot.transform, false);
					game.fliesSlotArr[i].transform.localPosition = new Vector3(-1000f + 50f * i, -2000f, 0f);
				}
				// The number choices 1 to 5, each named by the answer it submits (they find the game by its tag): a row 160
				// apart in the tray the code slides away while a round clones (panelSlots), each dragged onto the machine's
				// slot where the chosen number then shows (topSlot, hidden until then, its image in it) and taken within 80
				// units of it, as the code measures them in one space: tray and slot lie in the game panel (shown while the
				// game runs), the tray at its place. The row stands 200 below the slot, past twice that reach, so a choice
				// let go halfway to it is not taken.
				game.gameObject.tag = "GameManager";
				game.panelSlots.transform.SetParent(game.panelGame.transform, false);
				game.topSlot.transform.SetParent(game.panelGame.transform, false);
				game.topSlot.transform.localPosition = new Vector3(0f, -140f, 0f);
				game.topSlotImg.transform.SetParent(game.topSlot.transform, false);
				game.topSlot.SetActive(false);
				game.questionSlotArr = new GameObject[5];
				for (int i = 0; i < game.questionSlotArr.Length; i++)
				{
					P120SlotScript choice = (P120SlotScript)Create(typeof(P120SlotScript), (i + 1).ToString(), game.panelSlots.transform, new List<Component>(),
						"target", game.topSlot, "parent", game.panelSlots);
					choice.transform.localPosition = new Vector3(-320f + 160f * i, -340f, 0f);
					choice.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(120f, 120f);
					game.questionSlotArr[i] = choice.gameObject;
				}
				float[] columnsX = { -112f, -220f, -300f, -300f };
				for (int i = 0; i < columnsX.Length; i++)
					game.posColumnArr[i].transform.localPosition = new Vector3(columnsX[i], 20f, 0f);
				Transform fence = Child("dieFence", component.transform);
				fence.localPosition = new Vector3(0f, -400f, 0f);
				fence.gameObject.AddComponent<BoxCollider2D>();
				// The tutorial prompt, hidden until the questions are in, holds its two buttons drawn apart.
				PromptButtons(game, game.panel_TutorialConfirm, nameof(GameManagerP120.Panel_ToTutorial), nameof(GameManagerP120.Panel_ToGame));
				game.panel_TutorialConfirm.SetActive(false);
			})
			&& AddScene(typeof(GameManagerP18), component =>
			{
				// The ruler runs 1000 across the screen's middle from its start point (where the saucer and its marker stand) to
				// its end point, every mark on the screen; the saucer is dragged along it and submit tapped (SaucerOnTheLine). The
				// tutorial prompt, hidden until the questions are in, holds two buttons drawn apart: the tutorial (Panel_ToTutorial)
				// and the game (Panel_ToGame). A minute of play; the feedback cards hidden; the tutorial's two steps, hidden until
				// shown: how to fly the saucer, and the try again after a wrong answer.
				GameManagerP18 game = (GameManagerP18)component;
				Furnish(game);
				game.startPoint.transform.localPosition = new Vector3(-500f, 0f, 0f);
				game.endPoint.transform.localPosition = new Vector3(500f, 0f, 0f);
				game.ufo.transform.localPosition = game.distancePoint.transform.localPosition = game.startPoint.transform.localPosition;
				SaucerOnTheLine(game, game.ufo, game.distancePoint, game.btnSubmit, nameof(GameManagerP18.submitAnswer));
				PromptButtons(game, game.panel_TutorialConfirm, nameof(GameManagerP18.Panel_ToTutorial), nameof(GameManagerP18.Panel_ToGame));
				game.panel_TutorialConfirm.SetActive(false);
				game.totalGameTime = 60f;
				FeedbackHidden(game);
				game.list_TutorialSteps.AddRange(N1Objects("TutorialStep", game.transform, 2));
				game.list_TutorialSteps.ForEach(step => step.SetActive(false));
			})
			&& AddScene(typeof(GameManagerP03_i), component =>
			{
				// The high score reads 0 until the server's is shown; the feedback cards hidden; the true and false buttons apart
				// below the picture, tapped to answer.
				GameManagerP03_i game = (GameManagerP03_i)component;
				Furnish(game);
				game.lblHighScore.GetComponent<UILabel>().text = "0";
				FeedbackHidden(game);
				TappedAt(game.btnTrue, new Vector3(-300f, -380f, 0f), game, nameof(GameManagerP03_i.selectTrue));
				TappedAt(game.btnFalse, new Vector3(300f, -380f, 0f), game, nameof(GameManagerP03_i.selectFalse));
			})
			&& AddScene(typeof(GameManagerPlanetMenu), component =>
			{
				// Two planets (105 and 106) of three stars each.
				GameManagerPlanetMenu menu = (GameManagerPlanetMenu)component;
				Sized(menu, 2, "planetsArr");
				for (int i = 0; i < 2; i++)
				{
					PanelStarScript planet = menu.planetsArr[i].GetComponent<PanelStarScript>();
					planet.planetID = (105 + i).ToString();
					Sized(planet, 3, "starObjects");
				}
			})
			&& AddScene(typeof(GameManagerP124), component =>
			{
				// The items on sale (an apple and milk: each its sprite and its script, by the name the price list
				// gives, dragged by NGUI's UIDragObject, tagged "One" as the code finds the shelf's to clear them between
				// questions; assets the code copies onto the shelf, out of the scene), four ticks
				// of the shopping list, the shelf's twelve places (three rows of four, left of the basket), the basket drawn
				// at the middle under the items let go in it (its trigger that size), the submit button drawn apart from it,
				// lower right, and tapped to submitAnswer; the feedback hidden; the tutorial's panel goes on to the game by a tap.
				GameManagerP124 game = (GameManagerP124)component;
				Sized(game, 4, "buyItemTickArr");
				Sized(game, 2, "prefabsArr");
				string[] items = { "Apple", "Milk" };
				for (int i = 0; i < 2; i++)
				{
					game.prefabsArr[i].name = items[i];
					game.prefabsArr[i].tag = "One";
					Need(game.prefabsArr[i], typeof(UI2DSprite), typeof(SmartShopItemScript), typeof(UIDragObject));
					KeptAsPrefab(game, game.prefabsArr[i]);
				}
				BlockScriptP124 shelf = game.parentBlock.GetComponent<BlockScriptP124>();
				Sized(shelf, 12, "posArr");
				for (int i = 0; i < 12; i++)
					shelf.posArr[i].transform.localPosition = new Vector3(-780f + 160f * (i % 4), 200f - 160f * (i / 4), 0f);
				Need(game.parentBucket, typeof(BoxCollider2D), typeof(UI2DSprite));
				game.parentBucket.GetComponent<UI2DSprite>().SetDimensions(360, 300);
				game.parentBucket.GetComponent<UI2DSprite>().depth = -1;
				Need(game.btnSubmit, typeof(BoxCollider2D), typeof(UI2DSprite));
				Tapped(game.btnSubmit, game, nameof(GameManagerP124.submitAnswer));
				game.btnSubmit.GetComponent<UI2DSprite>().SetDimensions(240, 100);
				game.btnSubmit.transform.localPosition = new Vector3(600f, -380f, 0f);
				FeedbackHidden(game);
				StepsGoOn(game, nameof(GameManagerP124.doneTutorial), game.panelTutorial);
			})
			&& AddScene(typeof(GameManager_DatalienMission), component =>
			{
				// The tutorial prompt's two buttons drawn apart; in the question window, the buttons that shorten and lengthen
				// the case (its left and right arrows) side by side above submit at the lower right; the tutorial's last step
				// goes on by its own button. The case is dragged by NGUI's drag of its collision part (drawn at the case's size;
				// the code turns it off once the answer is in), whose press and release go to the game's DragCaseOn and
				// DragCaseOff; the agent hangs at the screen's top (each round lowers it from 500 above there, past where its
				// climb back up ends), the objective the answer's steps of 60 below the case at the middle.
				GameManager_DatalienMission game = (GameManager_DatalienMission)component;
				Furnish(game);
				// The world record reads 0 until the server's is shown.
				game.labelWorldRecord.text = "0";
				game.objectCharacter.transform.localPosition = new Vector3(0f, 520f, 0f);
				game.objectCaseSnapInitial = new Vector3(0f, -60f, 0f);
				game.objectCaseSnapPerOther = new Vector3(0f, -60f, 0f);
				GameObject collision = game.objectCase.collision;
				collision.AddComponent<BoxCollider>().size = new Vector3(game.objectCase.spriteRenderer.width, game.objectCase.spriteRenderer.height, 0f);
				collision.AddComponent<UIDragObject>().target = game.objectCase.transform;
				Held(collision, game, nameof(GameManager_DatalienMission.DragCaseOn), nameof(GameManager_DatalienMission.DragCaseOff));
				HiddenUntilShown(game, "objectTutorialStep", "panelFeedback");
				PromptButtons(game, game.panelTutorial, nameof(GameManager_DatalienMission.TutorialYes), nameof(GameManager_DatalienMission.TutorialNo));
				TappedButton(game.objectCurrentQuestionWindow, "LeftArrow", new Vector3(300f, -200f, 0f), game, nameof(GameManager_DatalienMission.TapOnLeft));
				TappedButton(game.objectCurrentQuestionWindow, "RightArrow", new Vector3(650f, -200f, 0f), game, nameof(GameManager_DatalienMission.TapOnRight));
				TappedAt(game.objectAnswerSubmitButton, new Vector3(650f, -380f, 0f), game, nameof(GameManager_DatalienMission.SubmitAnswer));
				StepsGoOn(game, nameof(GameManager_DatalienMission.SubmitAnswer), game.objectTutorialStep[3]);
			})
			&& AddScene(typeof(GameManager_TellingTime), component =>
			{
				// Four clocks to pick from, in a row 440 apart across the screen's middle, above the tutorial prompt's buttons,
				// each drawn 200 across and tapped to its TapClock handler, the one picked brought up above them; the tutorial
				// prompt's two buttons drawn apart; submit at the lower right, below the screen until the code raises it (300 up)
				// to show it; the tutorial's steps that wait on it with submit down go on by their own buttons.
				GameManager_TellingTime game = (GameManager_TellingTime)component;
				Sized(game, 4, "objectClock");
				// The world record reads 0 until the server's is shown.
				game.labelWorldRecord.text = "0";
				for (int i = 0; i < game.objectClock.Length; i++)
				{
					ObjectClock_TellingTime clock = game.objectClock[i];
					clock.transform.localPosition = new Vector3(440f * i - 660f, -20f, 0f);
					clock.moveToPositionOnSelect = new Vector3(0f, 330f, 0f);
					N1Need<UISprite>(clock.gameObject).SetDimensions(200, 200);
					Tapped(clock.gameObject, game, "TapClock" + (i + 1));
				}
				HiddenUntilShown(game, "objectTutorialStep", "panelFeedback");
				PromptButtons(game, game.panelTutorial, nameof(GameManager_TellingTime.TutorialYes), nameof(GameManager_TellingTime.TutorialNo));
				TappedAt(game.objectButtonSubmit, new Vector3(650f, -680f, 0f), game, nameof(GameManager_TellingTime.TapSubmit));
				StepsGoOn(game, nameof(GameManager_TellingTime.TapSubmit), game.objectTutorialStep[0], game.objectTutorialStep[2], game.objectTutorialStep[3]);
			})
			// A clock's digital readout is in its digital face, shown (and hidden) with it: an analog clock shows no digits.
			&& AddScene(typeof(ObjectClock_TellingTime), component =>
			{
				ObjectClock_TellingTime clock = (ObjectClock_TellingTime)component;
				clock.labelDigitalDisplay.transform.SetParent(clock.objectDigital.transform, false);
			})
			&& AddScene(typeof(GameManager3_JunkRecycler), component =>
			{
				M1JunkMachine(component, 4, "listSpriteJunk", "spriteMeasureJunkArrow", "spriteMeasureJunkArrowPivot", "spriteResultCorrect");
				JunkToPick(component);
				JunkControls(component, nameof(GameManager3_JunkRecycler.TapSubmit));
				PromptButtons((MonoBehaviour)component, ((GameManager3_JunkRecycler)component).panelTutorial, nameof(GameManager3_JunkRecycler.TutorialYes), nameof(GameManager3_JunkRecycler.TutorialNo));
			})
			&& AddScene(typeof(GameManager_JunkConverter), component =>
			{
				M1JunkMachine(component, 4, "listSpriteJunk", "spriteResultCorrect");
				JunkControls(component, nameof(GameManager_JunkConverter.TapSubmit));
				PromptButtons((MonoBehaviour)component, ((GameManager_JunkConverter)component).panelTutorial, nameof(GameManager_JunkConverter.TutorialYes), nameof(GameManager_JunkConverter.TutorialNo));
			})
			&& AddScene(typeof(GameManager_JunkUniter), component =>
			{
				M1JunkMachine(component, 4, "spriteMeasureJunk", "spriteResultCorrect");
				JunkControls(component, nameof(GameManager_JunkUniter.TapSubmit));
				MeasuringToolIcons(component, 2, "objectMeasuringToolIconRuler", "objectMeasuringToolIconAlt1", "objectMeasuringToolIconAlt2", "objectMeasuringToolCustom1Sprite",
					"objectMeasuringToolCustom1Shadow1Sprite", "objectMeasuringToolCustom1Shadow2Sprite", "objectMeasuringToolCustom2Sprite", "objectMeasuringToolCustom2Shadow1Sprite",
					"objectMeasuringToolCustom2Shadow2Sprite");
				PromptButtons((MonoBehaviour)component, ((GameManager_JunkUniter)component).panelTutorial, nameof(GameManager_JunkUniter.TutorialYes), nameof(GameManager_JunkUniter.TutorialNo));
			})
			&& AddScene(typeof(GameManager_JunkRecycler), component =>
			{
				// The value's up and down buttons drawn above and below its knob, the unit's above and below the unit's knob, each
				// 200 by 120 and tapped to its handler (TapValueUp, TapValueDown, TapTypeUp, TapTypeDown); the measuring tools'
				// icons; the lever; the tutorial prompt's two buttons drawn apart.
				GameManager_JunkRecycler game = (GameManager_JunkRecycler)component;
				M1JunkMachine(game, 2, "spriteMeasureJunkSmall", "spriteMeasureJunkMedium", "spriteMeasureJunkLarge", "spriteResultCorrectSmall", "spriteResultCorrectLarge");
				JunkControls(game, nameof(GameManager_JunkRecycler.TapSubmit));
				foreach ((int knob, string handler, float y) in new[] { (0, "TapValueUp", 200f), (0, "TapValueDown", -200f), (1, "TapTypeUp", 200f), (1, "TapTypeDown", -200f) })
				{
					GameObject button = Child(handler.Substring(3) + "Button", game.listAnswerKnob[knob].transform).gameObject;
					TappedAt(button, new Vector3(0f, y, 0f), game, handler);
					button.GetComponent<UIWidget>().SetDimensions(200, 120);
				}
				MeasuringToolIcons(game, 3);
				PromptButtons(game, game.panelTutorial, nameof(GameManager_JunkRecycler.TutorialYes), nameof(GameManager_JunkRecycler.TutorialNo));
			})
			&& AddScene(typeof(GameManager2_JunkRecycler), component =>
			{
				// Three answer knobs; the junk drawn 10 to 50 pixels a unit by difficulty.
				Sized(component, 3, "listAnswerKnob");
				((GameManager2_JunkRecycler)component).pixelPerUnitPerDifficulty = new[] { 10, 20, 30, 40, 50 };
				M1JunkMachine(component, 4, "listSpriteJunk", "spriteResultCorrect");
				JunkControls(component, nameof(GameManager2_JunkRecycler.TapSubmit));
				PromptButtons((MonoBehaviour)component, ((GameManager2_JunkRecycler)component).panelTutorial, nameof(GameManager2_JunkRecycler.TutorialYes), nameof(GameManager2_JunkRecycler.TutorialNo));
			})
			&& AddScene(typeof(GameManager_CorrectCollector1), component =>
			{
				// Ten amber shapes, a minute on the speed timer; the result page hidden until shown; the tutorial prompt's two
				// buttons drawn apart; the true and false buttons apart at the bottom, tapped to answer.
				GameManager_CorrectCollector1 game = (GameManager_CorrectCollector1)component;
				Furnish(game);
				PromptButtons(game, game.panel_TutorialConfirm, nameof(GameManager_CorrectCollector1.Panel_ToTutorial), nameof(GameManager_CorrectCollector1.Panel_ToGame));
				TappedAt(game.object_ButtonTrue, new Vector3(-300f, -380f, 0f), game, nameof(GameManager_CorrectCollector1.Answer_True));
				TappedAt(game.object_ButtonFalse, new Vector3(300f, -380f, 0f), game, nameof(GameManager_CorrectCollector1.Answer_False));
				while (game.list_AmberQuestionSprite.Count < 10)
					game.list_AmberQuestionSprite.Add(new Sprite());
				game.float_TimerDuration = 60f;
				game.panel_Results.SetActive(false);
			})
			&& AddScene(typeof(GameManagerP10), component =>
			{
				// The manager the cells find by its tag, its ten score marks of each place, the pool of cells (ten of
				// each place value, each worth its place, with a pop and a charging sound, sharing one music player) and
				// the tutorial animation's bridge to the game.
				GameManagerP10 game = (GameManagerP10)component;
				game.gameObject.tag = "GameManager";
				Sized(game, 10, "scoreOne", "scoreTen", "scoreHund");
				List<Component> cells = new List<Component> { game };
				foreach (P10CellController.Type type in Enum.GetValues(typeof(P10CellController.Type)))
					for (int i = 0; i < 10; i++)
					{
						GameObject cell = new GameObject("Cell" + type + i);
						cell.SetActive(false);
						cell.transform.SetParent(game.transform, false);
						Need(cell, typeof(Rigidbody), typeof(SphereCollider), typeof(UISprite), typeof(AudioSource));
						P10CellController controller = cell.AddComponent<P10CellController>();
						controller.type = type;
						controller.pointWorth = (int)Math.Pow(10, (int)P10CellController.Type.One - (int)type);
						controller.s_popArr = new[] { new AudioClip() };
						controller.s_chargeArr = new[] { new AudioClip() };
						Wire(controller, 1, cells);
						cell.SetActive(true);
					}
				GameManagerP10_Bridge bridge = (GameManagerP10_Bridge)Create(typeof(GameManagerP10_Bridge), null, game.transform, new List<Component> { game });
				// Submit (OK) at the lower right, on the box the code turns off while a round is judged.
				TappedAt(game.btnOK, new Vector3(650f, -380f, 0f), game, nameof(GameManagerP10.submit));
				// The tutorial prompt, hidden until the questions are in, holds its two buttons drawn apart: the tutorial animation's
				// (through the bridge) and the game's. The animation's next, replay and exit buttons (the sprites its code makes
				// buttons of, with colliders sized to them) are drawn in a row below its middle.
				PromptButtons(bridge, game.panel_TutorialConfirm, nameof(GameManagerP10_Bridge.ShowTutorialAnimation));
				TappedAt(Child(nameof(GameManagerP10.Panel_ToGame), game.panel_TutorialConfirm.transform).gameObject, new Vector3(250f, -200f, 0f), game, nameof(GameManagerP10.Panel_ToGame));
				game.panel_TutorialConfirm.SetActive(false);
				Transform[] buttons = bridge.tutorialAnimationRef.GetComponentsInChildren<Transform>(true).Where(part => part.name.EndsWith("(Sprite)")).ToArray();
				for (int i = 0; i < buttons.Length; i++)
				{
					buttons[i].localPosition = new Vector3(400f * i - 400f, -300f, 0f);
					N1Need<UISprite>(buttons[i].gameObject).SetDimensions(240, 120);
				}
			})
			&& AddScene(typeof(GameManagerP07), component =>
			{
				// The three gears (more, equal, less) with their symbols, on the machine; the answer slot starts empty.
				GameManagerP07 game = (GameManagerP07)component;
				Sized(game, 3, "btnP07Arr", "lblSymbols");
				string[] gears = { "btnMore", "btnEqual", "btnLess" };
				for (int i = 0; i < 3; i++)
					game.btnP07Arr[i].name = gears[i];
				while (game.userAnswerSlot.transform.childCount > 0)
					UnityEngine.Object.DestroyImmediate(game.userAnswerSlot.transform.GetChild(0).gameObject);
				SymbolGears(game, game.btnP07Arr, game.userAnswerSlot, game.userAnswerPanel, typeof(P07ButtonScript));
				// The tutorial prompt, hidden until the questions are in, holds its two buttons drawn apart.
				PromptButtons(game, game.panel_TutorialConfirm, nameof(GameManagerP07.Panel_ToTutorial), nameof(GameManagerP07.Panel_ToGame));
				game.panel_TutorialConfirm.SetActive(false);
			})
			&& AddScene(typeof(GameManager_KPlanet1), component =>
			{
				// The walk's path, drawn in the scene with the iTween editor: a start and an end point at least.
				GameManager_KPlanet1 map = (GameManager_KPlanet1)component;
				Furnish(map);
				if (map.path.Length < 2)
					map.path = new[] { Child("PathStart", map.transform), Child("PathEnd", map.transform) };
				// Three stages named by their index at 0, 50% and 80% of the walk's path, the first two open; a
				// second's walk between them. Each stands apart across the screen's middle at its share of the way, drawn 160
				// units square and tapped to walkToPercentage with itself (its onClick's parameter).
				map.speedWalk = 1f;
				map.stagesPercentage = new[] { 0f, 0.5f, 0.8f };
				Sized(map, 3, "stages");
				for (int stage = 0; stage < 3; stage++)
				{
					map.stages[stage].name = stage.ToString();
					map.stages[stage].transform.localPosition = new Vector3(-600f + 1200f * map.stagesPercentage[stage], 0f, 0f);
					N1Need<UISprite>(map.stages[stage]).SetDimensions(160, 160);
					Tapped(map.stages[stage], map, nameof(GameManager_KPlanet1.walkToPercentage));
					map.stages[stage].GetComponent<UIButton>().onClick[0].parameters[0].value = map.stages[stage];
					PlanetStageScript detail = map.stages[stage].GetComponent<PlanetStageScript>();
					detail.stage_id = stage.ToString();
					detail.stage_isAvailableToPlay = stage < 2;
				}
			});

		/// <summary>
		/// A game's question and result paths, where its scene leaves them empty: its planet's, in the form
		/// P11_Event_GameManagerScript gives its own ("game/play/183/request", "game/play/183/result").
		/// </summary>
		static void QuestionPaths(Component game)
		{
			FieldInfo planet = FindField(game.GetType(), "planetID");
			string planetID = planet?.GetValue(game) as string;
			if (string.IsNullOrEmpty(planetID))
				return;
			foreach ((string name, string path) in new[] { ("GETQuestionUrl", "request"), ("POSTAnswerUrl", "result") })
			{
				FieldInfo url = FindField(game.GetType(), name);
				if (url != null && url.FieldType == typeof(string) && string.IsNullOrEmpty((string)url.GetValue(game)))
					url.SetValue(game, "game/play/" + planetID + "/" + path);
			}
		}

		/// <summary>Gives the array fields as many objects as the scene holds, each with what the code gets from it.</summary>
		static void Sized(Component owner, int count, params string[] arrays)
		{
			foreach (string name in arrays)
			{
				FieldInfo field = FindField(owner.GetType(), name);
				field.SetValue(owner, Array.CreateInstance(field.FieldType.GetElementType(), count));
			}
			Furnish(owner);
		}

		/// <summary>The gear comparison games' (P07, Example2) symbol buttons: gears on the machine (GearMachine) in the answer
		/// panel's row, each with its button script (finding the manager by its tag), whose release checks the answer.</summary>
		static void SymbolGears(Component game, GameObject[] gears, GameObject slot, GameObject panel, Type script)
		{
			game.gameObject.tag = "GameManager";
			GearMachine(panel.GetComponent<UIGrid>(), slot.transform, gears);
			foreach (GameObject gear in gears)
				Wire(gear.AddComponent(script), 1, new List<Component>());
		}

		/// <summary>Objects the scene holds hidden until the game shows them (tutorial steps, feedback panels, result
		/// page), by field: an object or an array of them.</summary>
		static void HiddenUntilShown(Component game, params string[] fields)
		{
			foreach (string name in fields)
			{
				object value = FindField(game.GetType(), name).GetValue(game);
				foreach (GameObject hidden in value as GameObject[] ?? new[] { (GameObject)value })
					hidden.SetActive(false);
			}
		}

		/// <summary>A part a user taps (a button the code names, or one the scene holds for a handler no field names): drawn at a
		/// button's size at the place given in its parent, its collider that size (as NGUI fits a widget's), tapped to the game's
		/// handler of that name.</summary>
		static void TappedAt(GameObject button, Vector3 place, MonoBehaviour game, string handler)
		{
			Tapped(button, game, handler);
			button.transform.localPosition = place;
			UIWidget drawn = button.GetComponent<UIWidget>() ?? button.AddComponent<UISprite>();
			drawn.SetDimensions(300, 120);
			drawn.autoResizeBoxCollider = true;
			drawn.ResizeCollider();
		}

		/// <summary>The tutorial steps that wait on a tap to go on, each with its button below the screen's middle tapped to the
		/// handler the step waits on.</summary>
		static void StepsGoOn(MonoBehaviour game, string handler, params GameObject[] steps)
		{
			foreach (GameObject step in steps)
				TappedAt(Child("NextButton", step.transform).gameObject, new Vector3(0f, -300f, 0f), game, handler);
		}

		/// <summary>The game's feedback cards, hidden as the scene holds them until an answer is judged.</summary>
		static void FeedbackHidden(Component game)
		{
			foreach (PanelFeedbackScript feedback in game.GetComponentsInChildren<PanelFeedbackScript>(true))
			{
				feedback.correctCard.SetActive(false);
				feedback.wrongCard.SetActive(false);
			}
			foreach (P11_PanelFeedbackScript feedback in game.GetComponentsInChildren<P11_PanelFeedbackScript>(true))
				feedback.setDisable();
		}

		/// <summary>
		/// A junk machine of group M1: so many of each of its arrays' objects, knobs that turn a notch per 100 pixels
		/// dragged, the tutorial steps and feedback panels hidden until shown, the world record reading 0 until the server's
		/// is shown.
		/// </summary>
		static void M1JunkMachine(Component game, int count, params string[] arrays)
		{
			Sized(game, count, arrays);
			((UILabel)FindField(game.GetType(), "labelWorldRecord").GetValue(game)).text = "0";
			foreach (AnswerKnob_JunkRecycler knob in (AnswerKnob_JunkRecycler[])FindField(game.GetType(), "listAnswerKnob")?.GetValue(game) ?? new AnswerKnob_JunkRecycler[0])
				knob.dragRequirementToSwitch = 100f;
			HiddenUntilShown(game, "objectTutorialStep", "panelFeedback");
		}

		/// <summary>
		/// A junk machine's or factory's controls as a user works them: its knobs (if it has any) in a row across the screen's lower
		/// half, 250 apart, each turned by NGUI's drag of its box (UIDragObject: the knob reads the box's place each frame); its
		/// submit lever at the lower right, the handle standing 200 high with its knob on top, tapped to the handler given.
		/// </summary>
		static void JunkControls(Component game, string submit)
		{
			AnswerKnob_JunkRecycler[] knobs = (AnswerKnob_JunkRecycler[])FindField(game.GetType(), "listAnswerKnob")?.GetValue(game) ?? new AnswerKnob_JunkRecycler[0];
			for (int i = 0; i < knobs.Length; i++)
			{
				knobs[i].transform.localPosition = new Vector3(250f * (i - (knobs.Length - 1) / 2f), -300f, 0f);
				knobs[i].draggableBox.gameObject.AddComponent<UIDragObject>();
			}
			UI2DSprite handle = Get<UI2DSprite>(game, "spriteLeverHandleSubmit"), knob = Get<UI2DSprite>(game, "spriteLeverKnobSubmit");
			handle.transform.localPosition = new Vector3(750f, -450f, 0f);
			handle.SetDimensions(40, 200);
			knob.transform.localPosition = handle.transform.localPosition + Vector3.up * handle.height;
			Tapped(knob.gameObject, (MonoBehaviour)game, submit);
		}

		/// <summary>The measuring tools of a junk machine (GameManager_JunkRecycler, GameManager_JunkUniter), the count given, each
		/// with its sprite, its icon and the other parts of the arrays given; each icon slides in (its TweenPosition) from off the
		/// screen's left to its place in a column at the screen's left, 160 apart, drawn 160 by 120 and tapped (untinted) to
		/// TapIconMeasurement1, 2 or 3, which shows its tool and fades the icon.</summary>
		static void MeasuringToolIcons(Component game, int count, params string[] parts)
		{
			Sized(game, count, parts.Concat(new[] { "objectMeasuringTool", "objectMeasuringToolSprite", "objectMeasuringToolIcon" }).ToArray());
			GameObject[] icons = Get<GameObject[]>(game, "objectMeasuringToolIcon");
			for (int i = 0; i < icons.Length; i++)
			{
				TweenPosition slide = N1Need<TweenPosition>(icons[i]);
				slide.to = new Vector3(-800f, 250f - 160f * i, 0f);
				slide.from = slide.to + Vector3.left * 600f;
				UntintedAt(icons[i], slide.to, 160, 120, (MonoBehaviour)game, "TapIconMeasurement" + (i + 1));
			}
		}

		/// <summary>A part tapped at its place to the game's handler by its event trigger, with no button's colour tint on it to
		/// undo the look the code gives it (an icon's fade), drawn at the size given.</summary>
		static void UntintedAt(GameObject part, Vector3 place, int width, int height, MonoBehaviour game, string handler)
		{
			part.AddComponent<UIEventTrigger>().onClick.Add(new EventDelegate(game, handler));
			part.transform.localPosition = place;
			DrawnTappable(part, width, height);
		}

		/// <summary>
		/// An estimator's junk as a user picks it: the pieces float in a row across the screen's upper half, 380 apart (the middle
		/// ones 100 higher), the one picked brought below them, each tapped where drawn (its box the piece's drawn size) to its
		/// TapObject handler; each junk sprite twice as long as it is wide (the code draws a piece its length long and as wide as
		/// its sprite's shape gives).
		/// </summary>
		static void JunkToPick(Component game)
		{
			Sprite[] sprites = Get<Sprite[]>(game, "listSpriteJunk");
			for (int i = 0; i < sprites.Length; i++)
				sprites[i] = Sprite.Create(null, new Rect(0f, 0f, 200f, 100f), new Vector2(0.5f, 0.5f));
			Put(game, "spriteMeasureJunkPositionInitial", new Vector3(0f, 150f, 0f));
			Put(game, "spriteMeasureJunkPositionPerOther", new Vector3(380f, 0f, 0f));
			Put(game, "spriteMeasureJunkPositionFloatTo", new Vector3(0f, 20f, 0f));
			Put(game, "spriteMeasureJunkPositionSelected", new Vector3(0f, -150f, 0f));
			UI2DSprite[] junk = Get<UI2DSprite[]>(game, "spriteMeasureJunk");
			for (int i = 0; i < junk.Length; i++)
				Tapped(junk[i].gameObject, (MonoBehaviour)game, "TapObject" + (i + 1));
		}

		/// <summary>The five steps of a bridge in a row, where its tiles snap to them (BridgeDrag's places from difficulty 3).</summary>
		static readonly Vector3[] BridgeRow = { new Vector3(-0.2801f, 4.8323f, 0f), new Vector3(-0.1455f, 4.8319f, 0f),
			new Vector3(-0.0108f, 4.8323f, 0f), new Vector3(0.1265f, 4.8323f, 0f), new Vector3(0.2606f, 4.8323f, 0f) };

		/// <summary>
		/// A bridge game's scene: each list of numbers holds the count of a question's numbers (0 until the reply's
		/// question fills it; the tutorial's a question of its own, steps 2 apart from 2), eight walking frames, five
		/// steps (number and board) at the world places given, the four answer tiles of the tile type and the result cards,
		/// hidden, and the tutorial prompt's two buttons drawn apart. The code places its parts in world units about (0, 4.8)
		/// (its mathling from y 4.48 to 5.59, its chest at 5.55), so the UI root, with its camera, stands there.
		/// </summary>
		static void Bridge(Component bridge, int numbers, Type tileType, Vector3[] steps, float tilesY = -400f)
		{
			Furnish(bridge);
			bridge.transform.root.position = new Vector3(0f, 4.8f, 0f);
			foreach (System.Reflection.FieldInfo list in bridge.GetType().GetFields().Where(f => f.FieldType == typeof(System.Collections.Generic.List<int>)))
				list.SetValue(bridge, new System.Collections.Generic.List<int>(Enumerable.Range(1, numbers).Select(step => list.Name.StartsWith("TutorialDiff") ? 2 * step : 0)));
			N1FillArrays(bridge, 8);
			for (int i = 0; i < 5; i++)
				foreach (string part in new[] { "step" + (i + 1) + "num", "step" + (i + 1) })
					((Component)FindField(bridge.GetType(), part).GetValue(bridge)).transform.position = steps[i];
			BridgeTiles(bridge, tileType, tilesY);
			// The result cards wait hidden until an answer is judged.
			foreach (string card in new[] { "WinCard", "CorrectCard", "WrongCard" })
				(FindField(bridge.GetType(), card)?.GetValue(bridge) as GameObject)?.SetActive(false);
			GameObject prompt = (GameObject)FindField(bridge.GetType(), "panelTutorialConfirm").GetValue(bridge);
			PromptButtons((MonoBehaviour)bridge, prompt, "tutorialconfirm", "tutorialdeny");
		}

		/// <summary>The bridge's four answer tiles, each holding its label, under the game that judges what they are dropped on,
		/// in place of the bare ones wired (no fifth tile left at the screen's middle), in a row 200 apart across the screen
		/// at the height given.</summary>
		static void BridgeTiles(Component bridge, Type tileType, float y)
		{
			for (int i = 1; i <= 4; i++)
			{
				Component tile = Child("AnswerChoice" + i, bridge.transform).gameObject.AddComponent(tileType);
				UILabel label = Child("Label", tile.transform).gameObject.AddComponent<UILabel>();
				FindField(tileType, "manager").SetValue(tile, bridge);
				FindField(tileType, "childlabel").SetValue(tile, label);
				FindField(tileType, "sprite").SetValue(tile, tile.gameObject.AddComponent<UI2DSprite>());
				tile.transform.localPosition = new Vector3(200f * i - 500f, y, 0f);
				InPlace(bridge, "answer" + i, tile);
				InPlace(bridge, "ans" + i + "label", label);
				InPlace(bridge, "answerchoice" + i, tile.gameObject);
			}
		}

		/// <summary>
		/// The alien feeder's five aliens (one a difficulty) with their emotes, and its token: a number whose
		/// popcorn pieces (up to 20) fall under it, with its tweens of position and scale and its curve tween, which a
		/// tap starts (it flies the token to the bowl); the spawner sits off centre, so tokens cross a lane of 600
		/// and the arrow its 300.
		/// </summary>
		static void AlienFeederPen(Component game)
		{
			Furnish(game);
			// No title of its own: the result page names the planet.
			FindField(game.GetType(), "gameTitle").SetValue(game, "");
			N1FillArrays(game, 5);
			// The result page waits hidden until the game ends (the time bonus runs down until then), the result cards
			// until an answer; the spawner holds only the tokens each round makes and launches.
			HiddenUntilShown(game, "panel_Results", "object_CardCorrect", "object_CardWrong");
			Transform spawner = ((GameObject)FindField(game.GetType(), "answerSpawner").GetValue(game)).transform;
			while (spawner.childCount > 0)
				UnityEngine.Object.DestroyImmediate(spawner.GetChild(0).gameObject);
			spawner.localPosition = new Vector3(-300f, 0f, 0f);
			((GameObject)FindField(game.GetType(), "arrowPanelsContainer").GetValue(game)).GetComponent<TweenPosition>().to.x = 300f;
			GameObject alien = (GameObject)FindField(game.GetType(), "alien").GetValue(game);
			for (int i = alien.transform.childCount; i < 5; i++)
				Child("Alien" + i, alien.transform);
			foreach (Transform each in alien.transform)
				Need(each.gameObject, typeof(Animator));
			GameObject token = (GameObject)FindField(game.GetType(), "answerObject").GetValue(game);
			Need(token, typeof(UILabel), typeof(AudioSource), typeof(BoxCollider2D));
			// The token's collider spans the popcorn it shows (placed from 90 left to 90 right, 130 below to 45 above its
			// middle), not its label, which the code shrinks to nothing.
			token.GetComponent<BoxCollider2D>().size = new Vector2(240f, 240f);
			token.GetComponent<BoxCollider2D>().offset = new Vector2(0f, -40f);
			token.AddComponent<TweenPosition>();
			token.AddComponent<TweenScale>();
			// The manager's AnsSpawn hands the feeder's curve tween its bowl, manager and alien; the adaptive pack's
			// curve tween holds them from the scene.
			MonoBehaviour curve = (MonoBehaviour)token.AddComponent(game is GameManager_AlienFeeder ? typeof(CurveTween_AlienFeeder) : typeof(CurveTween_AlienFeeder_AL));
			if (curve is CurveTween_AlienFeeder_AL own)
			{
				own.gameManager = (GameManager_AlienFeeder_AL)game;
				own.target = own.gameManager.bowl;
				own.alienAnimator = alien.GetComponent<Animator>();
			}
			token.AddComponent<UIEventTrigger>().onClick.Add(new EventDelegate(curve, nameof(CurveTween_AlienFeeder.StartCurveTween)));
			Transform popcorn = Child("Popcorn", token.transform);
			for (int i = 0; i < 20; i++)
				Child("Popcorn" + i, popcorn).gameObject.AddComponent<TweenPosition>();
			// The tutorial prompt's two buttons drawn apart.
			PromptButtons((MonoBehaviour)game, (GameObject)FindField(game.GetType(), "panel_TutorialConfirm").GetValue(game), "Panel_ToTutorial", "Panel_ToGame");
		}

		/// <summary>The factory's floor (N1FactoryFloor), its parts falling one after another.</summary>
		static void FactoryFloor(Component game)
		{
			Furnish(game);
			N1FactoryFloor(game);
			// Half a second between the parts; the feedback hidden.
			FindField(game.GetType(), "objectPartsTimeBeforeMovePerPart").SetValue(game, 0.5f);
			FeedbackHidden(game);
			// The tutorial prompt's two buttons drawn apart; the lever at the lower right, tapped to submit.
			PromptButtons((MonoBehaviour)game, Get<GameObject>(game, "panelTutorial"), "EnableTutorial", "DisableTutorial");
			JunkControls(game, "SubmitAnswer");
		}
	}
}
