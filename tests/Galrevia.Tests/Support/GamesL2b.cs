using System.Linq;
using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>What the tests of group L2's shape scanners share: five questions served and played on the dials.</summary>
	public static class GamesL2b
	{
		/// <summary>
		/// A shape scanner served five questions in its reply's shape (a triangle's 2 of 3 sides unknown, a square's 2 of
		/// 4, a hexagon's 3 of 6, an octagon's 4 of 8: the answer 2): skips the tutorial; the labels and the triangle's lit
		/// sides show the question; 2 dialled is right (its feedback, score 1000), 5 wrong (its feedback), 0 wrong three times; the posted result and
		/// the result page show one of five.
		/// </summary>
		public static void ScanShapes<T>(int planet) where T : Component
		{
			string question = "{\"id\":\"9\",\"answer\":\"2\",\"difficulty\":\"1\",\"c1\":\"0\",\"c1u\":\"3\",\"c1d\":\"?\",\"c1au\":\"3\",\"c1ad\":\"2\","
				+ "\"c2\":\"1\",\"c2u\":\"4\",\"c2d\":\"2\",\"c2au\":\"4\",\"c2ad\":\"2\",\"c3\":\"2\",\"c3u\":\"6\",\"c3d\":\"3\",\"c3au\":\"6\",\"c3ad\":\"3\","
				+ "\"c4\":\"3\",\"c4u\":\"8\",\"c4d\":\"4\",\"c4au\":\"8\",\"c4ad\":\"4\"}";
			using (LocalServer server = GamesM2.Serve(GamesM2.Questions(planet, 1, string.Join(",", Enumerable.Repeat(question, 5)))))
			{
				T game = GamesM2.Open<T>(server);
				Xunit.Assert.EndsWith("/game/play/" + planet, server.Requests[0].Path);
				M1Games.TapButton(Scene.Get<GameObject>(game, "panel_TutorialConfirm"), "Panel_ToGame");
				EngineLoop.Run(0.5f);
				Xunit.Assert.Equal(new[] { "3", "4", "6", "8", "?", "2", "3", "4" }, Scene.Get<GameObject[]>(game, "UpperLabels").Concat(Scene.Get<GameObject[]>(game, "LowerLabels")).Select(M1Games.Text));
				Transform triangle = Object.FindObjectsOfType<Transform>().First(shape => shape.name == "Shape3(Clone)");
				Xunit.Assert.Equal(2, triangle.Cast<Transform>().Count(side => side.gameObject.activeSelf && side.name.StartsWith("Side")));
				Component dials = Scene.Get<Component>(game, "knobRotationScript");
				GameObject score = Scene.Get<GameObject>(game, "PlayerScore");
				GameObject submit = Scene.Get<GameObject>(dials, "SubmitButton");
				foreach (int digit in new[] { 2, 5, 0, 0, 0 })
				{
					Dial(dials, digit);
					GameScene.AssertPressable(submit);
					GameScene.Tap(submit);
					Xunit.Assert.True(Scene.Get<AudioSource>(dials, "Scan_SFX").isPlaying);
					Xunit.Assert.Same(Scene.Get<Sprite>(game, digit == 2 ? "CorrectSprite" : "WrongSprite"), Scene.Get<GameObject>(game, "FeedBackAnimation").GetComponent<UI2DSprite>().sprite2D);
					EngineLoop.Run(3f);
					Xunit.Assert.Equal("1000", M1Games.Text(score));
				}
				EngineLoop.Run(1f);
				string result = GamesM2.PostedResult(server, planet);
				Xunit.Assert.Contains("\"answer\":\"2\",\"correct\":\"1\"", result);
				Xunit.Assert.Contains("\"answer\":\"5\",\"correct\":\"0\"", result);
				Xunit.Assert.Equal("20%", GamesM2.ShownAccuracy());
			}
		}

		/// <summary>Presses the units dial a little right of its centre, drags round it to the angle that reads the digit
		/// (a tenth of a turn a digit, clockwise from 0) and lets go.</summary>
		internal static void Dial(Component dials, int digit)
		{
			Transform knob = Scene.Get<GameObject[]>(dials, "Knobs")[1].transform;
			Camera camera = UICamera.mainCamera;
			Vector3 centre = camera.WorldToScreenPoint(knob.position);
			float radius = (camera.WorldToScreenPoint(knob.position + Vector3.right * 0.3f) - centre).x;
			Input.SetMousePosition(GameScene.Aimed(centre + knob.right * radius, knob.name));
			Input.SetMouseButton(0, true);
			EngineLoop.RunFrames(2);
			float angle = (36f * (9 - digit) + 18f) * Mathf.Deg2Rad;
			Input.SetMousePosition(GameScene.Aimed(centre + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * radius, knob.name));
			EngineLoop.RunFrames(2);
			Input.SetMouseButton(0, false);
			EngineLoop.RunFrames(2);
		}
	}
}
