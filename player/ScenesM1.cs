using System;
using System.Linq;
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
				// Three guards of heights 0 to 2 with their highlights and shapes.
				Furnish(component);
				GameManager_DatalienSpy game = (GameManager_DatalienSpy)component;
				N1FillArrays(game, 3);
				for (int i = 0; i < 3; i++)
					game.listObjectHeights[i].objectHeight = i;
			})
			&& AddScene(typeof(GameManager_AlienFeeder), AlienFeederPen)
			&& AddScene(typeof(GameManager_AlienFeeder_AL), AlienFeederPen)
			&& AddScene(typeof(BridgeGameManager1), component =>
			{
				// Two numbers a question, eight walking frames, five steps side by side, four answer tiles
				// each holding its label and dragged onto the steps.
				Bridge(component, 2, -2f, typeof(BridgeDrag2));
			})
			&& AddScene(typeof(GameMangerP197), component =>
			{
				// Five numbers a question, eight walking frames, steps apart (tiles are matched by distance from the origin).
				Bridge(component, 5, 1f, typeof(GameP197_DragObjectItem));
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
			Furnish(race);
			foreach (GameObject bot in race.botArr)
				bot.GetComponent<GhostScriptP00_Vertical>().jsonStr = "[]";
		});

		static readonly bool ScenesM1StandardAlgorithm = AddScene(typeof(GameManager_StandardAlgorithm), component =>
		{
			// The node each cell and passing digit is cloned from: its sprite (the ten digits, the blank, the three
			// signs), the trigger it meets others with, the tween that carries it (at rest until played), its sound,
			// its label first.
			GameManager_StandardAlgorithm game = (GameManager_StandardAlgorithm)component;
			Furnish(game);
			// No title of its own: the result page names the planet.
			game.gameTitle = "";
			GameObject node = game.node;
			Need(node, typeof(UI2DSprite), typeof(BoxCollider2D), typeof(TweenPosition), typeof(AudioSource), typeof(NodeManager));
			node.GetComponent<TweenPosition>().enabled = false;
			N1FillArrays(node.GetComponent<NodeManager>(), 14);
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
			// The result cards wait hidden until an answer is judged.
			game.object_CardCorrect.SetActive(false);
			game.object_CardWrong.SetActive(false);
			if (node.transform.childCount == 0 || node.transform.GetChild(0).GetComponent<UILabel>() == null)
				Child("Number", node.transform).gameObject.AddComponent<UILabel>().transform.SetAsFirstSibling();
		});

		static readonly bool ScenesM1MultiSelector = AddScene(typeof(MultiSelector_GameManager), component =>
		{
			// The ore each cell is cloned from (found by its name: its highlight first, its sprite, the tweens that fade
			// it and carry it to the cart, the trigger the selector meets), the cart's twelve ores, the train's cart
			// with its count, the question's label second, the selector's border line, the ore sprites; the result
			// cards wait hidden and the game has no title of its own.
			MultiSelector_GameManager game = (MultiSelector_GameManager)component;
			Furnish(game);
			game.gameTitle = "";
			GameObject ore = game.ore;
			ore.name = "Ore";
			Need(ore, typeof(UI2DSprite), typeof(TweenPosition), typeof(TweenAlpha), typeof(BoxCollider2D));
			if (ore.transform.childCount == 0)
				Child("Highlight", ore.transform).gameObject.AddComponent<UI2DSprite>();
			for (int i = game.ore_Carriage.transform.childCount; i < 12; i++)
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
			N1FillArrays(game, 3);
			game.object_CardCorrect.SetActive(false);
			game.object_CardWrong.SetActive(false);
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
			N1FillArrays(game, 3);
			game.list_PassengerTweenSet.Clear();
			game.object_CardCorrect.SetActive(false);
			game.object_CardWrong.SetActive(false);
		});

		/// <summary>
		/// A bridge game's scene: each list of numbers holds the count of a question's numbers (all 0), eight
		/// walking frames, five steps one apart from the first's x, and the four answer tiles of the tile type.
		/// </summary>
		static void Bridge(Component bridge, int numbers, float firstStepX, Type tileType)
		{
			Furnish(bridge);
			foreach (System.Reflection.FieldInfo list in bridge.GetType().GetFields().Where(f => f.FieldType == typeof(System.Collections.Generic.List<int>)))
				list.SetValue(bridge, new System.Collections.Generic.List<int>(new int[numbers]));
			N1FillArrays(bridge, 8);
			for (int i = 0; i < 5; i++)
				((UILabel)FindField(bridge.GetType(), "step" + (i + 1) + "num").GetValue(bridge)).transform.position = new Vector3(firstStepX + i, 0f, 0f);
			BridgeTiles(bridge, tileType);
		}

		/// <summary>The bridge's four answer tiles, each holding its label, under the game that judges what they are dropped on.</summary>
		static void BridgeTiles(Component bridge, Type tileType)
		{
			for (int i = 1; i <= 4; i++)
			{
				Component tile = Child("AnswerChoice" + i, bridge.transform).gameObject.AddComponent(tileType);
				UILabel label = Child("Label", tile.transform).gameObject.AddComponent<UILabel>();
				FindField(tileType, "manager").SetValue(tile, bridge);
				FindField(tileType, "childlabel").SetValue(tile, label);
				FindField(tileType, "sprite").SetValue(tile, tile.gameObject.AddComponent<UI2DSprite>());
				tile.transform.position = new Vector3(i - 2, -3f, 0f);
				FindField(bridge.GetType(), "answer" + i).SetValue(bridge, tile);
				FindField(bridge.GetType(), "ans" + i + "label").SetValue(bridge, label);
				FindField(bridge.GetType(), "answerchoice" + i).SetValue(bridge, tile.gameObject);
			}
		}

		/// <summary>
		/// The alien feeder's five aliens (one a difficulty) with their emotes, and its token: a number whose
		/// popcorn pieces (up to 20) fall under it.
		/// </summary>
		static void AlienFeederPen(Component game)
		{
			Furnish(game);
			// No title of its own: the result page names the planet.
			FindField(game.GetType(), "gameTitle").SetValue(game, "");
			N1FillArrays(game, 5);
			GameObject alien = (GameObject)FindField(game.GetType(), "alien").GetValue(game);
			for (int i = alien.transform.childCount; i < 5; i++)
				Child("Alien" + i, alien.transform);
			foreach (Transform each in alien.transform)
				Need(each.gameObject, typeof(Animator));
			GameObject token = (GameObject)FindField(game.GetType(), "answerObject").GetValue(game);
			Need(token, typeof(UILabel));
			token.AddComponent<TweenPosition>();
			Transform popcorn = Child("Popcorn", token.transform);
			for (int i = 0; i < 20; i++)
				Child("Popcorn" + i, popcorn).gameObject.AddComponent<TweenPosition>();
		}

		/// <summary>The factory's parts, which fall down the screen away from a point above them.</summary>
		static void FactoryFloor(Component game)
		{
			Furnish(game);
			N1FactoryFloor(game);
			foreach (ObjectPart_DatalienFactory part in (ObjectPart_DatalienFactory[])FindField(game.GetType(), "objectPartsPrefab").GetValue(game))
				part.moveAwayFromThisPoint = new Vector3(0f, 5000f, 0f);
		}
	}
}
