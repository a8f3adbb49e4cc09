using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the scenes of group L2's hexagon games, shape scanners and New Year puzzle (their own managers) hold beyond
	/// what their code looks up (CodeLookups): the planet each plays, and the pieces, shapes, dials and boxes its code
	/// indexes.
	/// </summary>
	public static partial class SceneBuilder
	{
		static readonly bool ScenesL2bHexagons =
			AddScene(typeof(P08_Hexagon2GameScript), component =>
			{
				// Hexcavation X on planet 172 (its scene's flag; the other is 241).
				P08_Hexagon2GameScript game = (P08_Hexagon2GameScript)component;
				PromptButtons(game, game.tutorialConfirmationPanel, nameof(P08_Hexagon2GameScript.OnClickYesTutorialButton), nameof(P08_Hexagon2GameScript.OnClickNoTutorialButton));
				game.is172 = true;
				Hexagons(game, game.musicManagerScriptObject);
			})
			&& AddScene(typeof(P08_NumberHive_GameScript), component =>
			{
				// Number Hive on planet 133 (its scene's flag; the other is 191), three minutes a level (the time its result
				// is scored on); its pieces hand themselves to it.
				P08_NumberHive_GameScript game = (P08_NumberHive_GameScript)component;
				PromptButtons(game, game.tutorialConfirmationPanel, nameof(P08_NumberHive_GameScript.OnClickYesTutorialButton), nameof(P08_NumberHive_GameScript.OnClickNoTutorialButton));
				game.is_133 = true;
				game.timerPerLvl = 180f;
				Hexagons(game, game.musicManagerScriptObject);
				foreach (GameObject piece in game.hexagonPiecesArray)
					piece.GetComponent<P08_HexagonPieces>().is_Hive_133 = true;
			});

		/// <summary>A hexagon game's scene: its seven pieces (each holding its label) and decorations as its code gets them,
		/// the pieces on the board as its code links them, a sound for each piece of the equation, the feedback waiting hidden.</summary>
		static void Hexagons(Component game, P08_MusicManager music)
		{
			Furnish(game);
			Pointer(game);
			Honeycomb((GameObject[])FindField(game.GetType(), "hexagonPiecesArray").GetValue(game));
			music.hexagonPiecesMusicalAudio = new AudioClip[7];
			music.hexagonPiecesTickAudio = new AudioClip[7];
			HiddenUntilShown(game, "PFeedbackObject", "NFeedbackObject");
		}

		/// <summary>
		/// The board of a hexagon game's seven pieces as its code links them (CheckIsLinkable): piece 3 in the middle, the
		/// others around it in the ring 1-2-5-6-7-4, a cell (200 pixels) from their neighbours, each piece's collider within
		/// its own cell, so the pointer is over one piece at a time.
		/// </summary>
		static void Honeycomb(GameObject[] pieces)
		{
			int[] ring = { 1, 2, 5, 6, 7, 4 };
			for (int i = 0; i < ring.Length; i++)
			{
				float angle = (150f + 60f * i) * Mathf.Deg2Rad;
				pieces[ring[i] - 1].transform.localPosition = new Vector3(200f * Mathf.Cos(angle), 200f * Mathf.Sin(angle), 0f);
			}
			pieces[2].transform.localPosition = Vector3.zero;
			foreach (GameObject piece in pieces)
			{
				Need(piece, typeof(BoxCollider2D));
				piece.GetComponent<BoxCollider2D>().size = new Vector2(160f, 160f);
			}
		}

		/// <summary>The object a game moves to the pointer while the screen is held (its undraggableObject, draggedObject):
		/// tagged Player with a collider, which the pieces under it read in their trigger handlers.</summary>
		static void Pointer(Component game)
		{
			GameObject pointer = (GameObject)(FindField(game.GetType(), "undraggableObject") ?? FindField(game.GetType(), "draggedObject")).GetValue(game);
			pointer.tag = "Player";
			Need(pointer, typeof(BoxCollider2D));
		}

		/// <summary>The shape scanners, each on the planet of its reply class (JsonResponseP128, P137, P143).</summary>
		static readonly bool ScenesL2bShapes = new Dictionary<Type, string>
		{
			{ typeof(P13_ShapeGenerator), "128" }, { typeof(P13_ShapeGenerator_Plus), "137" }, { typeof(P13_ShapeGenerator_PlusPlus), "143" },
		}.All(planet => AddScene(planet.Key, game => ShapeScanner(game, planet.Value)));

		/// <summary>
		/// A shape scanner's scene: four spawn points and the four fractions' upper and lower labels, the shapes (a
		/// triangle, a square, a hexagon and an octagon: each its outline first, then its sides, unlit until a question
		/// lights them, tagged One to be cleared after it) kept as prefabs, three tutorial steps hidden, the feedback with
		/// its sprite and label; its two dials (tens, then units) apart on the screen, each with its collider (400 pixels
		/// square) and label, and their submit (SubmitButton, whose collider the code turns off and on) at the lower right, its
		/// tap also playing the scan's sound (PlaySFXScanButton, a second's clip);
		/// the tutorial prompt's two buttons, to play the tutorial or go to the game.
		/// </summary>
		static void ShapeScanner(Component game, string planetID)
		{
			Type type = game.GetType();
			FindField(type, "planetID").SetValue(game, planetID);
			FindField(type, "rankNameArr").SetValue(game, new[] { "Beginner", "Rookie", "Captain", "Ranger", "Champion" });
			foreach (string values in new[] { "Data_UpperValue_activeSidesForEachShape", "Data_LowerValue_activeSidesForEachShape", "ShapeCode" })
				FindField(type, values).SetValue(game, new int[4]);
			foreach (string values in new[] { "Q_UpperVal", "Q_LowerVal" })
				FindField(type, values).SetValue(game, new string[4]);
			int[] sides = { 3, 4, 6, 8 };
			FindField(type, "TotalSidesForEachShape").SetValue(game, sides.Select(count => (float)count).ToArray());
			Transform prefabs = Child("Prefabs", game.transform);
			prefabs.gameObject.SetActive(false);
			FindField(type, "ShapePrefab").SetValue(game, sides.Select(count =>
			{
				GameObject shape = Child("Shape" + count, prefabs).gameObject;
				shape.tag = "One";
				for (int side = 0; side <= count; side++)
					Child(side == 0 ? "Outline" : "Side" + side, shape.transform).gameObject.SetActive(side == 0);
				return shape;
			}).ToArray());
			List<GameObject> steps = (List<GameObject>)type.GetFields().First(field => field.Name.StartsWith("list_TutorialSteps")).GetValue(game);
			for (int step = 0; step < 3; step++)
			{
				steps.Add(Child("TutorialStep" + step, game.transform).gameObject);
				steps[step].SetActive(false);
			}
			Sized(game, 4, "UpperLabels", "LowerLabels", "SpawnPoints");
			GameObject feedback = (GameObject)FindField(type, "FeedBackAnimation").GetValue(game);
			Need(feedback, typeof(UI2DSprite));
			Child("Label", feedback.transform).gameObject.AddComponent<UILabel>();
			Component dials = (Component)FindField(type, "knobRotationScript").GetValue(game);
			Sized(dials, 2, "Knobs", "Labels");
			GameObject[] knobs = (GameObject[])FindField(dials.GetType(), "Knobs").GetValue(dials);
			for (int i = 0; i < 2; i++)
			{
				knobs[i].transform.localPosition = new Vector3(600f * i - 300f, 0f, 0f);
				Need(knobs[i], typeof(BoxCollider));
				knobs[i].GetComponent<BoxCollider>().size = new Vector3(400f, 400f, 1f);
			}
			SubmitLowerRight(dials, Get<GameObject>(dials, "SubmitButton"), "SubmitAnswer");
			Get<GameObject>(dials, "SubmitButton").GetComponent<UIButton>().onClick.Add(new EventDelegate((MonoBehaviour)dials, "PlaySFXScanButton"));
			Get<AudioSource>(dials, "Scan_SFX").clip = AudioClip.Create("Scan", 44100, 1, 44100, false);
			PromptButtons((MonoBehaviour)game, (GameObject)FindField(type, "panel_TutorialConfirm").GetValue(game), "Panel_ToTutorial", "Panel_ToGame");
		}

		static readonly bool ScenesL2bNewYear = AddScene(typeof(CNY_Dog_Manager), component =>
		{
			// The grid's sixteen boxes row by row, each holding its label, tapped through its button: it hands the manager
			// the box and the six sharing its row and column (which close); none is chosen yet; the end panel waits hidden,
			// and the year label moves a second after it shows; it holds the button that plays again (no field names it),
			// below its middle, tapped to restartscene.
			CNY_Dog_Manager puzzle = (CNY_Dog_Manager)component;
			Transform grid = Child("Grid", puzzle.transform);
			for (int i = 0; i < 16; i++)
			{
				GameObject box = Child("Box" + i, grid).gameObject;
				box.transform.localPosition = new Vector3(i % 4 * 200f - 300f, 300f - i / 4 * 200f, 0f);
				Need(box, typeof(UI2DSprite), typeof(BoxCollider2D), typeof(Animator));
				puzzle.box.Add(box);
				puzzle.label.Add(Child("Label", box.transform).gameObject.AddComponent<UILabel>());
			}
			for (int i = 0; i < 16; i++)
			{
				EventDelegate pick = new EventDelegate(puzzle, nameof(CNY_Dog_Manager.OnClick));
				GameObject[] handed = Enumerable.Range(0, 16).Where(j => j != i && (j / 4 == i / 4 || j % 4 == i % 4)).Prepend(i).Select(j => puzzle.box[j]).ToArray();
				for (int k = 0; k < handed.Length; k++)
					pick.parameters[k].value = handed[k];
				puzzle.box[i].AddComponent<UIButton>().onClick.Add(pick);
			}
			foreach (GameObject chosen in new[] { puzzle.chosen1, puzzle.chosen2, puzzle.chosen3, puzzle.chosen4 })
				UnityEngine.Object.DestroyImmediate(chosen);
			puzzle.chosen1 = puzzle.chosen2 = puzzle.chosen3 = puzzle.chosen4 = null;
			puzzle.End.SetActive(false);
			TappedButton(puzzle.End, "RestartButton", new Vector3(0f, -300f, 0f), puzzle, nameof(CNY_Dog_Manager.restartscene));
			puzzle.tweaknum = 1f;
		});
	}
}
