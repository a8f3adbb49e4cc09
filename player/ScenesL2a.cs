using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the scenes of group L2's games on their own game scripts (first part: planets 165, 195, 185, 112 and the
	/// sand builder's) hold beyond what their code looks up (CodeLookups): the parts their prefabs and pieces carry,
	/// the tags the code finds them by, and the values the scene sets.
	/// </summary>
	public static partial class SceneBuilder
	{
		static readonly bool ScenesL2a =
			AddScene(typeof(P23GameScript), component =>
			{
				// The five screens, one a question, that fade in and show the wrong sprite for a wrong answer, hidden until
				// then; the feedback cards hidden.
				P23GameScript game = (P23GameScript)component;
				Furnish(game);
				foreach (GameObject screen in new[] { game.screenDisplay1, game.screenDisplay2, game.screenDisplay3, game.screenDisplay4, game.screenDisplay5 })
				{
					Need(screen, typeof(TweenAlpha), typeof(UI2DSprite));
					screen.SetActive(false);
				}
				HiddenUntilShown(game, "correctCardObject", "wrongCardObject");
				// The dish's button in the screen's lower left (DishButton). Submit, drawn and tapped to ClickSubmitButton, stands
				// in a row raised so that where the code brings it in once the dish is aligned (765 below the row) is the
				// screen's foot, and where it puts it for each question (1200 below) is off the screen.
				DishButton(game, new Vector3(-650f, -380f, 0f));
				Transform row = Child("SubmitRow", game.transform);
				row.localPosition = new Vector3(0f, 300f, 0f);
				game.submitButtonObject.transform.SetParent(row, false);
				game.submitButtonObject.GetComponent<UI2DSprite>().SetDimensions(240, 120);
				Tapped(game.submitButtonObject, game, nameof(P23GameScript.ClickSubmitButton));
				YesNoPrompt(game);
			})
			&& AddScene(typeof(P01_SushimetryNoTimer_GameScript), component =>
			{
				// The belt's sushi of each shape (tagged "One", dragged by NGUI's UIDragObject) report to this game when they
				// touch the bowl ("Player"); the sushi served in the bowl are tagged "Two"; the bowl comes in from the left
				// of the counter; the feedback cards hidden; submit drawn at the lower right and tapped to OnClickSubmitButton.
				P01_SushimetryNoTimer_GameScript game = (P01_SushimetryNoTimer_GameScript)component;
				Furnish(game);
				Child("Bowl", game.sushiBowlParentObject.transform).gameObject.AddComponent<BoxCollider2D>().gameObject.tag = "Player";
				game.sushiBowlGeneratedPoint.transform.localPosition = new Vector3(-900f, 0f, 0f);
				foreach ((GameObject[] belt, GameObject[] served, P01_Sushimetry_K_SushiScript.ShapeType shape) in new[] {
					(game.sushiTriangleObjectArray, game.servedSushiTriangleArray, P01_Sushimetry_K_SushiScript.ShapeType.TRIANGLE),
					(game.sushiQuadObjectArray, game.servedSushiQuadArray, P01_Sushimetry_K_SushiScript.ShapeType.QUADRILATERAL),
					(game.sushiPentagonObjectArray, game.servedSushiPentagonArray, P01_Sushimetry_K_SushiScript.ShapeType.PENTAGON),
					(game.sushiHexagonObjectArray, game.servedSushiHexagonArray, P01_Sushimetry_K_SushiScript.ShapeType.HEXAGON) })
				{
					foreach (GameObject sushi in belt)
					{
						P01_Sushimetry_K_SushiScript script = sushi.GetComponent<P01_Sushimetry_K_SushiScript>();
						script.currentShapeType = shape;
						script.is112 = true;
						script.sushimetry112ScriptManager = game;
						Need(sushi, typeof(BoxCollider2D), typeof(UIDragObject));
						sushi.tag = "One";
					}
					foreach (GameObject sushi in served)
					{
						Need(sushi, typeof(BoxCollider2D));
						sushi.tag = "Two";
					}
				}
				HiddenUntilShown(game, "pFeedbackCardObject", "nFeedbackCardObject");
				SubmitLowerRight(game);
				YesNoPrompt(game);
			})
			&& AddScene(typeof(P02_SandBuilder_GameScript), component =>
			{
				// Mega Builder (planet 107, no timer): six bricks, each a sprite taking taps (on its collider, tapped to the
				// brick's OnClickSelectedOption) and reporting them to this game, dealt to the places of their layout (three to
				// six bricks) in a row below the screen's middle, 310 apart; six places on the plate, each showing the sprite of
				// the brick loaded there; the feedback cards hidden; submit drawn at the lower right and tapped to OnClickSubmitButton.
				P02_SandBuilder_GameScript game = (P02_SandBuilder_GameScript)component;
				game.is_NT999_107 = true;
				Furnish(game);
				foreach (GameObject brick in game.optionLoadObjectArray)
				{
					P02_BuilderLoadDataScript script = brick.GetComponent<P02_BuilderLoadDataScript>();
					script.isSCNT = true;
					script.p02_SBScriptObject = game;
					Need(script.optionLoadSpriteObject, typeof(UI2DSprite), typeof(BoxCollider2D));
					Tapped(script.optionLoadSpriteObject, script, nameof(P02_BuilderLoadDataScript.OnClickSelectedOption));
				}
				foreach (GameObject[] places in new[] { game.option3PiecesPositionArray, game.option4PiecesPositionArray, game.option5PiecesPositionArray, game.option6PiecesPositionArray })
					for (int i = 0; i < places.Length; i++)
						places[i].transform.localPosition = new Vector3((i - (places.Length - 1) / 2f) * 310f, -200f, 0f);
				foreach (GameObject placed in game.placedOptionSpriteObjectArray)
					Need(placed, typeof(UI2DSprite));
				HiddenUntilShown(game, "pFeedbackCardObject", "nFeedbackCardObject");
				SubmitLowerRight(game);
				YesNoPrompt(game);
			})
			// A puzzle piece of planet 195 carries the one collider its shape takes (TetraBoard), not both that OnOffCollider asks for.
			&& LeaveOut(typeof(TetraPuzzlePiecesScript), typeof(BoxCollider2D)) && LeaveOut(typeof(TetraPuzzlePiecesScript), typeof(PolygonCollider2D))
			&& AddScene(typeof(P22_TetraLot_ManagerScript), component =>
			{
				// The puzzle of planet 195 without its airships; the feedback cards and the red alarm hidden. Submit drawn at the
				// lower right and tapped to OnClickSubmitButton; the continue-game panel's button (no field of the code names it)
				// drawn under its label and tapped to OnClickContinueGameButton.
				TetraPuzzle(component, "isOld");
				Furnish(component);
				HiddenUntilShown(component, "pFeedbackObject", "nFeedbackObject", "emergencyRedLayer");
				SubmitLowerRight(component);
				GameObject next = Child("ContinueButton", ((P22_TetraLot_ManagerScript)component).tutorialObjectsScript.continueGamePanel.transform).gameObject;
				next.transform.localPosition = new Vector3(0f, -150f, 0f);
				next.AddComponent<UI2DSprite>().SetDimensions(240, 120);
				Tapped(next, (MonoBehaviour)component, nameof(P22_TetraLot_ManagerScript.OnClickContinueGameButton));
				YesNoPrompt((MonoBehaviour)component);
			})
			&& AddScene(typeof(P12_AreaGameScript), component =>
			{
				// Each farm cell cloned is a sprite holding its status; each shape cloned a sprite with the collider its
				// triggers meet; the feedback cards hidden.
				P12_AreaGameScript game = (P12_AreaGameScript)component;
				Furnish(game);
				Need(game.farmGridPrefab, typeof(UI2DSprite), typeof(P12_FarmGridScript));
				foreach (GameObject shape in new[] { game.quadShapePrefab, game.rightTrianglePrefab, game.isoTriangleShapePrefab, game.trapezoidShapePrefab, game.parallalogramShapePrefab })
					Need(shape, typeof(UI2DSprite), typeof(BoxCollider2D), typeof(P12_ShapeObjectScript));
				FarmShapes(game);
				// The four shape choices in a column right of the farm, each drawn with its icon (where the code centres it, at
				// (0, -15) on it) and its width, height and count labels along its top: pressed, a choice makes its shape, which
				// follows the finger held on to the farm and is planted where the finger lets go. Reset over Submit left of the farm.
				for (int i = 0; i < game.shapeButtonObjectArray.Length; i++)
				{
					GameObject choice = game.shapeButtonObjectArray[i];
					choice.transform.localPosition = new Vector3(620f, 270f - 180f * i, 0f);
					choice.GetComponent<UI2DSprite>().SetDimensions(160, 160);
					game.shapeButtonIconSpriteArray[i].transform.SetParent(choice.transform, false);
					game.shapeButtonIconSpriteArray[i].transform.localPosition = new Vector3(0f, -15f, 0f);
					GameObject[] labels = { game.shapeButtonWidthLabelArray[i], game.shapeButtonHeightLabelArray[i], game.shapeButtonAmountLabelArray[i] };
					for (int k = 0; k < labels.Length; k++)
					{
						labels[k].transform.SetParent(choice.transform, false);
						labels[k].transform.localPosition = new Vector3(50f * k - 50f, 60f, 0f);
					}
					UIEventTrigger press = N1Need<UIEventTrigger>(choice);
					press.onPress.Add(new EventDelegate(game, "OnPressShapeButton" + (i + 1)));
					press.onRelease.Add(new EventDelegate(game, nameof(P12_AreaGameScript.OnReleaseShapeButton)));
				}
				foreach ((GameObject button, string handler, float y) in new[] { (game.resetButtonObject, nameof(P12_AreaGameScript.OnClickResetButton), -100f),
					(game.submitButtonObject, nameof(P12_AreaGameScript.OnClickSubmitButton), -280f) })
				{
					button.transform.localPosition = new Vector3(-620f, y, 0f);
					button.GetComponent<UI2DSprite>().SetDimensions(240, 120);
					Tapped(button, game, handler);
				}
				HiddenUntilShown(game, "PFeedbackObject", "NFeedbackObject");
				YesNoPrompt(game);
			});

		/// <summary>The tutorial prompt (tutorialConfirmationPanel) of a game of group L2: its two buttons drawn apart, tapped to
		/// OnClickYesTutorialButton and OnClickNoTutorialButton.</summary>
		static void YesNoPrompt(MonoBehaviour game)
		{
			PromptButtons(game, Get<GameObject>(game, "tutorialConfirmationPanel"), "OnClickYesTutorialButton", "OnClickNoTutorialButton");
		}

		/// <summary>
		/// The farm games of planet 165: the black grid the code lays the farm cells out in is 620 units wide and high; the
		/// shape held and the one placed before it are set by the code as a shape is made (the scene leaves them empty); the
		/// farm cell and the five shapes it clones are prefabs, out of the scene.
		/// </summary>
		static void FarmShapes(Component game)
		{
			((GameObject)FindField(game.GetType(), "blackGridObject").GetValue(game)).GetComponent<UI2DSprite>().SetDimensions(620, 620);
			foreach (string held in new[] { "selectedShapeObject", "prefixShapeObject" })
				InPlace(game, held, null);
			foreach (string prefab in new[] { "farmGridPrefab", "quadShapePrefab", "rightTrianglePrefab", "isoTriangleShapePrefab", "trapezoidShapePrefab", "parallalogramShapePrefab" })
				KeptAsPrefab(game, (GameObject)FindField(game.GetType(), prefab).GetValue(game));
		}

		/// <summary>A prefab the game clones, kept under an inactive holder as an asset out of the scene: only its clones wake.
		/// One whose clones the code puts in place at their own scale (SetParent(parent, false)) is kept at the scene's top,
		/// out of the UI root's scale, as an asset's root stands.</summary>
		static void KeptAsPrefab(Component game, GameObject prefab, bool ownScale = false)
		{
			Transform prefabs = ownScale ? Child("Prefabs", null) : game.transform.Find("Prefabs") ?? Child("Prefabs", game.transform);
			prefabs.gameObject.SetActive(false);
			prefab.transform.SetParent(prefabs, false);
		}

		/// <summary>
		/// The puzzle of planet 195 (P22_GameManager_195 and the Tetralot manager): each puzzle piece is of the shape its
		/// name gives, of as many cells; it (tagged "Three": both managers find the pieces so, the cells' triggers meet
		/// it) and the twelve grid cells (tagged "Five") carry the colliders their triggers meet, and are of the game's
		/// kind (isNew: with airships; isOld) and report to P22_GameManager_195 only in its own scene (to no other game's
		/// manager), the cells in place of the bare ones wired, on the board (TetraBoard). The pause panel waits folded away:
		/// while it is open the code keeps the pieces' colliders off.
		/// </summary>
		static void TetraPuzzle(Component game, string kind)
		{
			((GameObject)FindField(game.GetType(), "pauseGamePanel").GetValue(game)).transform.localScale = Vector3.zero;
			List<Component> built = new List<Component> { game };
			object[] reportTo = { "gameManager195", game is P22_GameManager_195 ? game : None, "gameManager195AL", None };
			foreach (FieldInfo field in game.GetType().GetFields())
				if (field.Name.StartsWith("puzzle") && field.FieldType == typeof(GameObject))
				{
					TetraPuzzlePiecesScript script = (TetraPuzzlePiecesScript)Create(typeof(TetraPuzzlePiecesScript), field.Name, game.transform, built, reportTo);
					GameObject piece = script.gameObject;
					field.SetValue(game, piece);
					FindField(typeof(TetraPuzzlePiecesScript), kind).SetValue(script, true);
					script.currentPuzzleType = (TetraPuzzlePiecesScript.PuzzleType)System.Enum.Parse(typeof(TetraPuzzlePiecesScript.PuzzleType), field.Name.Substring(6, 1));
					Carries(piece, "Three");
				}
			GameObject[] grid = (GameObject[])FindField(game.GetType(), "gridArray").GetValue(game);
			for (int i = 0; i < grid.Length; i++)
			{
				Object.DestroyImmediate(grid[i]);
				GameObject cell = grid[i] = Create(typeof(TetraPuzzleGridScript), "Grid" + i, game.transform, built, reportTo).gameObject;
				FindField(typeof(TetraPuzzleGridScript), kind).SetValue(cell.GetComponent<TetraPuzzleGridScript>(), true);
				cell.tag = "Five";
				cell.AddComponent<UI2DSprite>();
			}
			TetraBoard(grid, game.GetComponentsInChildren<TetraPuzzlePiecesScript>(true));
		}

		/// <summary>
		/// The board of planet 195's puzzle as the pieces' placement check reads it (TetraPuzzlePiecesScript.CheckIsSuitableLocation:
		/// a cell's right neighbour has the next id, the one under it four more): the twelve cells (150 pixels) in three rows of
		/// four; under it the tray the pieces are scattered around (their generatedPoint), and out of the screen the place each
		/// piece waits at, its own (its initialPoint). Each piece covers the cells of its shape (TetraShapes, by its letter), its
		/// first at its place: dragged (at 0.9 of its size, OnPressPuzzlePiece) each of its cells, with its value and airship, is
		/// drawn as one of the board's, the slots it leaves unused hidden; its one collider (a box for a straight piece, else a
		/// polygon: OnOffCollider takes either) lies a sixth of a cell inside its cells' outline, so that it meets its own cells only.
		/// </summary>
		static void TetraBoard(GameObject[] grid, TetraPuzzlePiecesScript[] pieces)
		{
			for (int i = 0; i < grid.Length; i++)
			{
				grid[i].transform.localPosition = new Vector3(150f * (i % 4) - 225f, 300f - 150f * (i / 4), 0f);
				grid[i].GetComponent<BoxCollider2D>().size = new Vector2(150f, 150f);
				grid[i].GetComponent<UI2DSprite>().SetDimensions(150, 150);
			}
			const float cell = 150f / 0.9f;
			foreach (TetraPuzzlePiecesScript piece in pieces)
			{
				piece.generatedPoint.transform.localPosition = new Vector3(0f, -300f, 0f);
				piece.transform.localPosition = piece.initialPoint.transform.localPosition = new Vector3(200f * System.Array.IndexOf(pieces, piece) - 2000f, -1500f, 0f);
				string ids = TetraShapes.Split(' ').First(shape => shape[0] == piece.currentPuzzleType.ToString()[0]).Substring(1);
				// A cell whose id is one on from the one before's is its right neighbour; any other stands (id + 1) / 4 rows
				// under the first, at most one column to its left.
				List<(int x, int y)> cells = new List<(int x, int y)>();
				for (int k = 0; k < ids.Length; k++)
					cells.Add(k > 0 && ids[k] == ids[k - 1] + 1 ? (cells[k - 1].x + 1, cells[k - 1].y) : ((ids[k] - '0' + 1) % 4 - 1, -((ids[k] - '0' + 1) / 4)));
				piece.pieceActiveNumber = cells.Count;
				for (int k = 0; k < 4; k++)
					foreach (GameObject slot in new[] { piece.puzzleObjectList[k], piece.puzzleLabelList[k], piece.airshipSpriteObjectArray[k] })
						if (k < cells.Count)
							slot.transform.localPosition = new Vector3(cells[k].x * cell, cells[k].y * cell, 0f);
						else
							slot.SetActive(false);
				foreach (GameObject drawn in piece.puzzleObjectList)
					drawn.GetComponent<UI2DSprite>().SetDimensions(Mathf.RoundToInt(cell), Mathf.RoundToInt(cell));
				foreach (Collider2D own in piece.GetComponents<Collider2D>())
					Object.DestroyImmediate(own);
				Vector2[] outline = Outline(cells, 1f / 6f).Select(corner => (corner - new Vector2(0.5f, 0.5f)) * cell).ToArray();
				if (cells.TrueForAll(c => c.x == cells[0].x) || cells.TrueForAll(c => c.y == cells[0].y))
				{
					BoxCollider2D box = piece.gameObject.AddComponent<BoxCollider2D>();
					box.offset = (outline[0] + outline[2]) / 2f;
					box.size = new Vector2(Mathf.Abs(outline[2].x - outline[0].x), Mathf.Abs(outline[2].y - outline[0].y));
				}
				else
					piece.gameObject.AddComponent<PolygonCollider2D>().points = outline;
			}
		}

		/// <summary>The cells of each puzzle piece's shape by its letter, as grid ids from its first (ascending), as
		/// TetraPuzzlePiecesScript.CheckIsSuitableLocation reads them.</summary>
		public const string TetraShapes = "A0 B01 C012 D0123 E04 F048 G0145 H034 I045 J0456 M015 N0159 R0156 T0134 U0347 V0345 W0458 X0125 Y0348";

		/// <summary>The outline of the cells (squares of side 1, each at its column and row, y up), walked with them on its left,
		/// each corner moved the inset inside.</summary>
		static List<Vector2> Outline(List<(int x, int y)> cells, float inset)
		{
			Dictionary<(int x, int y), (int x, int y)> next = new Dictionary<(int x, int y), (int x, int y)>();
			(int x, int y)[] corners = { (0, 0), (1, 0), (1, 1), (0, 1) };
			foreach ((int x, int y) at in cells)
				for (int k = 0; k < 4; k++)
				{
					(int x, int y) from = corners[k], to = corners[(k + 1) % 4];
					if (!cells.Contains((at.x + to.y - from.y, at.y - to.x + from.x)))
						next[(at.x + from.x, at.y + from.y)] = (at.x + to.x, at.y + to.y);
				}
			List<(int x, int y)> walk = new List<(int x, int y)> { next.Keys.First() };
			while (next[walk[walk.Count - 1]] != walk[0])
				walk.Add(next[walk[walk.Count - 1]]);
			List<Vector2> outline = new List<Vector2>();
			for (int i = 0; i < walk.Count; i++)
			{
				(int x, int y) before = walk[(i + walk.Count - 1) % walk.Count], at = walk[i], after = walk[(i + 1) % walk.Count];
				Vector2 into = new Vector2(at.x - before.x, at.y - before.y), onward = new Vector2(after.x - at.x, after.y - at.y);
				if (into != onward)
					outline.Add(new Vector2(at.x, at.y) + inset * (new Vector2(-into.y, into.x) + new Vector2(-onward.y, onward.x)));
			}
			return outline;
		}
	}
}
