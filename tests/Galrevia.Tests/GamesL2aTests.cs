using System.Linq;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	/// <summary>Group L2 (first part): games on their own game scripts, each served its questions and played to its result.</summary>
	[Collection("engine")]
	public class GamesL2aTests
	{
		[Fact]
		public void AngleAlignJudgesTheDishTurnedToTheAngle()
		{
			// Its questions are read from the second on: six served.
			string question = "{\"id\":3,\"question\":\"90° from A\",\"answer\":9,\"plane\":0,\"difficulty\":1}";
			using (LocalServer server = GamesL2a.Serve(185, 1, question, 6, out P23GameScript game))
			{
				// Holds the button where it is drawn until the dish is a little past the angle, lets go (it snaps to the nearest ten)
				// and taps submit where it is drawn once it has come in.
				void TurnTo(int angle)
				{
					EngineLoop.Run(1f);
					GamesN3Tests.TurnDish(game.rotateSaterlliteButtonObject, () => game.convertedZAngle, () => game.isSnapping, angle);
					EngineLoop.Run(0.6f);
					Assert.InRange(UICamera.mainCamera.WorldToScreenPoint(game.submitButtonObject.transform.position).y, 60f, Screen.height);
					GameScene.AssertPressable(game.submitButtonObject);
					GameScene.Tap(game.submitButtonObject);
					EngineLoop.Run(3.5f);
				}
				GamesL2a.RightWrongThenEnd(server, 185, game.userScoreLabelObject, () => TurnTo(90), () => TurnTo(120), () => TurnTo(40),
					"\"answer\":\"120\",\"correct\":0");
			}
		}

		/// <summary>The dish let go a little short of the asked angle snaps up to it, the nearest ten, and is judged right.</summary>
		[Fact]
		public void AngleAlignSnapsTheDishToTheNearestTen()
		{
			string question = "{\"id\":3,\"question\":\"90° from A\",\"answer\":9,\"plane\":0,\"difficulty\":1}";
			using (GamesL2a.Serve(185, 1, question, 6, out P23GameScript game))
			{
				EngineLoop.Run(1f);
				GamesN3Tests.TurnDish(game.rotateSaterlliteButtonObject, () => game.convertedZAngle, () => game.isSnapping, 84);
				EngineLoop.Run(0.6f);
				GameScene.Tap(game.submitButtonObject);
				EngineLoop.Run(3.5f);
				Assert.Equal("1000", M1Games.Text(game.userScoreLabelObject));
			}
		}

		[Fact]
		public void SushiSanJudgesTheSushiServedInTheBowl()
		{
			string question = "{\"id\":4,\"question\":\"3 Triangles and 1 Quadrilateral\",\"difficulty\":1,"
				+ "\"questions\":{\"angle3\":4,\"angle4\":4,\"angle5\":4,\"angle6\":0},\"answers\":{\"angle3\":3,\"angle4\":1,\"angle5\":0,\"angle6\":0}}";
			using (LocalServer server = GamesL2a.Serve(112, 1, question, 6, out P01_SushimetryNoTimer_GameScript game))
			{
				GameObject bowl = game.sushiBowlParentObject.transform.Find("Bowl").gameObject;
				// Drags sushi of each shape on the belt into the bowl once it has stopped, each one a user reaches (pressed where it
				// lies on top: GameScene.Reachable), its contact with the bowl made from their colliders' overlap, then taps submit
				// where it is drawn.
				void Serve(int triangles, int quadrilaterals)
				{
					Assert.True(EngineLoop.RunUntil(() => game.submitButtonObject.activeSelf, 10f));
					foreach ((GameObject[] belt, int count) in new[] { (game.sushiTriangleObjectArray, triangles), (game.sushiQuadObjectArray, quadrilaterals) })
						for (int i = 0; i < count; i++)
							GameScene.DragThrough(GameScene.Reachable(belt.Where(s => s.activeSelf)), bowl, 1f, Vector2.zero, bowl);
					GameScene.AssertPressable(game.submitButtonObject);
					GameScene.Tap(game.submitButtonObject);
					EngineLoop.Run(3f);
				}
				GamesL2a.RightWrongThenEnd(server, 112, game.userScoreLabelObject, () => Serve(3, 1), () => Serve(2, 1), () => Serve(0, 0),
					"\"answer\":{\"angle3\":2,\"angle4\":1,\"angle5\":0,\"angle6\":0},\"correct\":0");
			}
		}

		[Fact]
		public void SandBuilderJudgesTheBricksLoadedToTheSum()
		{
			string question = "{\"id\":5,\"question\":\"300+200\",\"answer_option_1\":\"300\",\"answer_option_2\":\"200\",\"answer_option_3\":\"100\","
				+ "\"answer_option_4\":\"\",\"answer_option_5\":\"\",\"answer_option_6\":\"\",\"difficulty\":1}";
			using (LocalServer server = GamesL2a.Serve(107, 1, question, 6, out P02_SandBuilder_GameScript game))
			{
				// Taps the bricks of these values once they are on screen.
				void Pick(params int[] values)
				{
					Assert.True(EngineLoop.RunUntil(() => game.submitButtonObject.activeSelf, 10f));
					foreach (int value in values)
					{
						GameObject brick = game.optionLoadObjectArray.Select(b => b.GetComponent<P02_BuilderLoadDataScript>()).First(b => b.gameObject.activeSelf && b.optionIntValue == value).optionLoadSpriteObject;
						Assert.True(EngineLoop.RunUntil(() => brick.GetComponent<Collider2D>().enabled, 5f));
						GameScene.AssertPressable(brick);
						GameScene.Tap(brick);
					}
				}
				// Picks those bricks, then taps submit where it is drawn.
				void Load(params int[] values)
				{
					Pick(values);
					GameScene.AssertPressable(game.submitButtonObject);
					GameScene.Tap(game.submitButtonObject);
					EngineLoop.Run(3.6f);
				}
				// The wrong answer's 200 first loaded, then taken off with the reset button tapped where drawn (the plate empty, the
				// brick back): only 300 and 100 are sent.
				void Reloaded()
				{
					Pick(200);
					Assert.Contains(game.placedOptionObjectArray, placed => placed.activeSelf);
					M1Games.TapButton(game.resetButtonObject.transform.parent.gameObject, nameof(P02_SandBuilder_GameScript.OnClickResetButton));
					Assert.DoesNotContain(game.placedOptionObjectArray, placed => placed.activeSelf);
					Load(300, 100);
				}
				Assert.Equal("300+200", M1Games.Text(game.questionLabelObject));
				GamesL2a.RightWrongThenEnd(server, 107, game.userScoreLabelObject, () => Load(300, 200), Reloaded, () => Load(100),
					"\"answer\":\"300, 100, \",\"correct\":0");
			}
		}

		[Fact]
		public void TetralotJudgesThePiecesFittedOnTheGrid()
		{
			// Difficulty 3: four pieces of four cells, one for each number of the sum and one more.
			string question = "{\"id\":6,\"question\":\"3962+3433=7395\",\"difficulty\":3}";
			using (LocalServer server = GamesL2a.Serve(195, 3, question, 6, out P22_TetraLot_ManagerScript game, tutorial: true))
			{
				// The tutorial's sum on the pieces of the first levels, bent ones among them, fitted on the grid: praised, it goes on
				// (submit and the continue-game panel's button tapped where they are drawn).
				EngineLoop.Run(1f);
				Assert.Contains(TetraPuzzle.FitPieces(game.gridArray, game.activePuzzlePiecesList, Scene.Get<int[]>(game, "questionIntValueArray")), TetraPuzzle.Bent);
				GameScene.AssertPressable(game.submitButtonObject);
				GameScene.Tap(game.submitButtonObject);
				EngineLoop.Run(0.5f);
				Assert.True(game.tutorialObjectsScript.continueGamePanel.activeSelf);
				GameObject next = game.tutorialObjectsScript.continueGamePanel.transform.Find("ContinueButton").gameObject;
				GameScene.AssertPressable(next);
				GameScene.Tap(next);
				Assert.False(game.tutorialObjectsScript.continueGamePanel.activeSelf);
				// Drags the piece holding each number onto its row of four cells (the board's cells meeting it where it
				// overlaps them), then taps submit where it is drawn.
				void Fit(params string[] rows)
				{
					EngineLoop.Run(1f);
					GameObject[] pieces = rows.Select(row => game.activePuzzlePiecesList.First(p => string.Concat(p.GetComponent<TetraPuzzlePiecesScript>().puzzleValueList) == row)).ToArray();
					if (rows.Length > 0)
					{
						// Let go half over the board's left edge (two of its cells beyond it): it is not placed.
						GameScene.DragThrough(GameScene.Reachable(pieces), game.gridArray[0], 1f, new Vector2(-300f, 0f), game.gridArray);
						Assert.True(pieces.All(piece => piece.activeSelf));
					}
					GameScene.DragEach(pieces.Select((piece, row) => (piece, game.gridArray[4 * row])), GameScene.OffCentre, game.gridArray);
					for (int row = 0; row < rows.Length; row++)
						Assert.Equal(pieces[row], game.gridArray[4 * row + 3].GetComponent<TetraPuzzleGridScript>().collidedObject);
					GameScene.AssertPressable(game.submitButtonObject);
					GameScene.Tap(game.submitButtonObject);
					EngineLoop.Run(4f);
				}
				GamesL2a.RightWrongThenEnd(server, 195, game.userScoreLabelObject, () => Fit("3962", "3433", "7395"), () => Fit("7395", "3433", "3962"), () => Fit(),
					"\"answer\":\"7395+3433=3962\",\"correct\":0");
			}
		}

		[Fact]
		public void AreaFarmJudgesTheShapesPlantedToTheArea()
		{
			string question = "{\"id\":7,\"question\":2,\"option1\":\"A33\",\"option1_num\":1,\"option2\":\"A11\",\"option2_num\":2,"
				+ "\"option3\":\"A12\",\"option3_num\":1,\"option4\":\"A13\",\"option4_num\":1,\"difficulty\":1}";
			using (LocalServer server = GamesL2a.Serve(165, 1, question, 5, out P12_AreaGameScript game))
			{
				// Presses a shape button where it is drawn (nothing over it), drags the shape by the finger held over a farm cell
				// (the shapes planted before meeting it where their colliders come to overlap, as the engine's physics makes
				// them) and lets go: it is planted on that cell. A shape after the first is held a little over the planted one
				// to its left (shift), so that it links to it.
				void Plant(int choice, int column, int size, float shift = 0f)
				{
					GameObject button = game.shapeButtonObjectArray[choice];
					GameScene.AssertPressable(button);
					Input.SetMouseButton(0, true);
					UICamera.Notify(button, "OnPress", true);
					GameObject shape = game.selectedShapeObject;
					Vector3 centre = game.farmGridsParent.transform.TransformPoint(new Vector3(-300f + 100f * column + 50f * size + shift, 300f - 50f * size, 0f));
					Input.SetMousePosition(UICamera.mainCamera.WorldToScreenPoint(centre));
					GameScene.Contacts contacts = new GameScene.Contacts(shape.GetComponents<Collider2D>(), GameObject.FindGameObjectsWithTag("Three"));
					for (int frame = 0; frame < 8; frame++)
					{
						EngineLoop.RunFrames(1);
						contacts.Step();
					}
					Input.SetMouseButton(0, false);
					UICamera.Notify(button, "OnPress", false);
					EngineLoop.RunFrames(2);
					Assert.Equal(column, shape.GetComponent<P12_ShapeObjectScript>().locatePosX);
				}
				void Submit(System.Action plant)
				{
					EngineLoop.Run(1f);
					plant();
					GameScene.Tap(game.submitButtonObject);
					EngineLoop.Run(8f);
				}
				GamesL2a.RightWrongThenEnd(server, 165, game.userScoreLabelObject, () => Submit(() => { Plant(1, 0, 1); Plant(1, 1, 1, -30f); }),
					() => Submit(() => Plant(1, 0, 1)), () => Submit(() => { }), "\"answer\":\"1\",\"correct\":0");
			}
		}

		[Fact]
		public void SushiSanAsksTheFiveQuestionsServedFromTheFirst()
		{
			// Five questions, as the server sends a round: the first asks for 3 triangles and 1 quadrilateral, the others for 1 triangle.
			string Question(int id, string text, int triangles, int quadrilaterals) => "{\"id\":" + id + ",\"question\":\"" + text + "\",\"difficulty\":1,"
				+ "\"questions\":{\"angle3\":4,\"angle4\":4,\"angle5\":4,\"angle6\":0},\"answers\":{\"angle3\":" + triangles + ",\"angle4\":" + quadrilaterals + ",\"angle5\":0,\"angle6\":0}}";
			string questions = string.Join(",", new[] { Question(1, "3 Triangles and 1 Quadrilateral", 3, 1) }.Concat(Enumerable.Range(2, 4).Select(id => Question(id, "1 Triangle", 1, 0))));
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(112, 1, questions)))
			{
				P01_SushimetryNoTimer_GameScript game = GamesM2.Open<P01_SushimetryNoTimer_GameScript>(server);
				M1Games.TapButton(Scene.Get<GameObject>(game, "tutorialConfirmationPanel"), "OnClickNoTutorialButton");
				GameObject bowl = game.sushiBowlParentObject.transform.Find("Bowl").gameObject;
				// The first question's sushi dragged into the bowl, then submit tapped where drawn; the other four submitted empty.
				for (int question = 0; question < 5; question++)
				{
					Assert.True(EngineLoop.RunUntil(() => game.submitButtonObject.activeSelf, 10f));
					foreach ((GameObject[] belt, int count) in question == 0 ? new[] { (game.sushiTriangleObjectArray, 3), (game.sushiQuadObjectArray, 1) } : new (GameObject[], int)[0])
						for (int i = 0; i < count; i++)
							GameScene.DragThrough(GameScene.Reachable(belt.Where(s => s.activeSelf)), bowl, 1f, Vector2.zero, bowl);
					GameScene.Tap(game.submitButtonObject);
					EngineLoop.Run(3f);
					if (question == 0)
						Assert.Equal("1000", M1Games.Text(game.userScoreLabelObject));
				}
				Assert.True(EngineLoop.RunUntil(() => GamesM2.PostedResult(server, 112) != null, 120f));
				Assert.Contains("\"question_id\":5,", GamesM2.PostedResult(server, 112));
				Assert.Equal("20%", GamesM2.ShownAccuracy());
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
