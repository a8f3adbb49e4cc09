using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>
	/// What the tests of group N3 share: these games play their dummy questions in the tutorial only and ask the server
	/// for the round's questions, so the test serves a reply of five of the game's own dummy questions (repeated where it has fewer) in the shape its
	/// DeserializeObjectFromJson reads.
	/// </summary>
	public static class GamesN3
	{
		/// <summary>Serves the game's question request with its own dummy questions and opens it past the tutorial.</summary>
		public static LocalServer Serve<T>(out T game) where T : GameManager_ZapZapMath
		{
			return Serve(() => Reply(Object.FindObjectOfType<T>()), out game);
		}

		/// <summary>Serves the game's question request with these questions (JSON array) and opens it past the tutorial.</summary>
		public static LocalServer Serve<T>(string questions, out T game) where T : GameManager_ZapZapMath
		{
			return Serve(() => Reply(questions), out game);
		}

		/// <summary>Serves the game's question request with the reply made when it is asked, a success for anything else, and opens the game past the tutorial.</summary>
		static LocalServer Serve<T>(System.Func<string> reply, out T game) where T : GameManager_ZapZapMath
		{
			LocalServer server = new LocalServer(r => r.Path.Contains("/game/play/") ? reply() : "{\"status\":\"success\"}");
			GameSetting.ChangeDomainName(server.Url);
			game = GamesN1.Start<T>(true);
			return server;
		}

		/// <summary>The answer field of the question on show.</summary>
		public static string Answer(GameManager_ZapZapMath game, string field = "answer")
		{
			return (string)Newtonsoft.Json.Linq.JObject.FromObject(Scene.Get<object>(game, "currentQuestionClass"))[field];
		}

		/// <summary>
		/// Drags a toy-factory option (planets 231 and 237, all modes) from the tray, pressed on its sprite where it is drawn,
		/// and lets it go 20 px off the slot's middle (or, given another slot, halfway between the two); the table's cells meet
		/// the option's sprite as the drag reaches them.
		/// </summary>
		public static void DropOption(GameManager_ZapZapMath game, GameObject option, GameObject slot, GameObject other = null)
		{
			Vector3 OnScreen(Vector3 place) => UICamera.mainCamera.WorldToScreenPoint(place);
			Vector2 off = other == null ? GameScene.OffCentre
				: (Vector2)(OnScreen(Vector3.Lerp(slot.transform.position, other.transform.position, 0.5f)) - OnScreen(slot.transform.position));
			GameScene.DragThrough(option.GetComponentInChildren<UIDragObject>().gameObject, slot, 1f, off, Scene.Get<GameObject[]>(game, "leftSlotObjectArray")
				.Concat(Scene.Get<GameObject[]>(game, "rightSlotObjectArray")).ToArray());
		}

		/// <summary>
		/// Aims planet 225's lasers (the old game, the new one in both modes) at the grid's point (x, y) as a user does: each laser
		/// a user can drag (its collider on; a locked one's is off) and submit are pressed where they are drawn, apart
		/// (AssertPressable); each such laser is dragged onto its line (Slide), then submit tapped.
		/// </summary>
		public static void Aim(Component game, int x, int y)
		{
			GameObject submit = OnScreen(Scene.Get<GameObject>(game, "submitButtonObject"));
			(string axis, int line)[] free = new (string axis, int line)[] { ("X", x), ("Y", y) }.Where(move => Laser(game, move.axis).GetComponent<Collider2D>().enabled).ToArray();
			foreach (GameObject part in free.Select(move => Laser(game, move.axis)).Append(submit))
				GameScene.AssertPressable(part);
			foreach ((string axis, int line) in free)
				Slide(game, axis, line, 1f);
			EngineLoop.Run(0.5f);
			GameScene.Tap(submit);
		}

		/// <summary>Swipes the aim (P25's and P57's, both modes) a cell at a time, a finger across the screen each, until it stands
		/// on the grid's point (x, y).</summary>
		public static void SwipeAim(CoordinateGetSetScript aim, int x, int y)
		{
			for (int step = 0; step < 40 && (aim.currentX != x || aim.currentY != y); step++)
			{
				GameScene.Swipe(aim.currentX < x ? Vector2.right : aim.currentX > x ? Vector2.left : aim.currentY < y ? Vector2.up : Vector2.down);
				EngineLoop.Run(0.5f);
			}
		}

		/// <summary>
		/// Drags planet 225's laser of the axis ("X" or "Y") by its handle, pressed where it is drawn, the share of the way to the
		/// grid's line (0 to 10: the origin, else the key point the code put on that line), the finger moved along the axis, and
		/// lets it go (DragThrough).
		/// </summary>
		public static void Slide(Component game, string axis, int line, float share)
		{
			GameObject laser = Laser(game, axis);
			GameObject place = line == 0 ? Scene.Get<GameObject>(game, axis == "X" ? "leftXObject" : "bottomYObject")
				: Scene.Get<GameObject>(game, "keyPoint" + axis + "Parent").transform.GetChild(line - 1).gameObject;
			Vector2 way = UICamera.mainCamera.WorldToScreenPoint(OnScreen(place).transform.position) - UICamera.mainCamera.WorldToScreenPoint(OnScreen(laser).transform.position);
			GameScene.DragThrough(laser, place, share, axis == "X" ? new Vector2(0f, -way.y * share) : new Vector2(-way.x * share, 0f));
		}

		/// <summary>
		/// Holds planet 243's tap (left or right; the game in both modes) as a user does: pressed where its button is drawn, at a
		/// user's aim off its centre, once the UI camera's ray there meets it, held until the beaker holds the volume, then let go.
		/// </summary>
		public static void Pour(Component game, bool left, int volume)
		{
			GameObject tap = Scene.Get<GameObject>(game, (left ? "left" : "right") + "ButtonObject");
			GameScene.PointAt(tap, GameScene.OffCentre);
			Xunit.Assert.True(EngineLoop.RunUntil(() => UICamera.hoveredObject == tap, 10f), "the press met " + UICamera.hoveredObject?.name);
			GameObject pressed = UICamera.hoveredObject;
			Input.SetMouseButton(0, true);
			UICamera.Notify(pressed, "OnPress", true);
			Xunit.Assert.True(EngineLoop.RunUntil(() => Scene.Get<int>(game, "currentVolumeAmount") == volume, 30f));
			Input.SetMouseButton(0, false);
			UICamera.Notify(pressed, "OnPress", false);
		}

		static GameObject Laser(Component game, string axis)
		{
			return Scene.Get<GameObject>(game, "draggable" + axis + "Object");
		}

		/// <summary>The finger put down on the part where it is drawn, as NGUI takes a press: a frame for the UI camera's ray
		/// there, which meets the part (UICamera.hoveredObject), then the part pressed; the screen stays held.</summary>
		public static void Press(GameObject part)
		{
			Input.SetMousePosition(UICamera.mainCamera.WorldToScreenPoint(OnScreen(part).transform.position));
			Input.SetMouseButton(0, true);
			EngineLoop.RunFrames(1);
			Xunit.Assert.True(UICamera.hoveredObject == part, "The press on " + part.name + " met " + (UICamera.hoveredObject != null ? UICamera.hoveredObject.name : "nothing"));
			UICamera.Notify(part, "OnPress", true);
		}

		/// <summary>
		/// Presses the part where it is drawn (Press) and draws the finger from it through the others in turn, the screen held
		/// (GameScene.HoldAlong: the game's pointer in the field given moved under the finger, meeting the parts on its way),
		/// then lifts it there: NGUI's release goes to the part pressed.
		/// </summary>
		public static void PressAndDraw(Component game, GameObject part, string pointer, float bow, GameObject[] parts, params GameObject[] through)
		{
			Press(part);
			GameScene.HoldAlong(game, pointer, bow, parts, through.Prepend(part).ToArray());
			Input.SetMouseButton(0, false);
			UICamera.Notify(part, "OnPress", false);
			EngineLoop.RunFrames(2);
		}

		/// <summary>
		/// The line-drawing games (planets 250 and 269): presses the line's first point where it is drawn, moves the finger by
		/// the screen pixels the share of the way to its second (the drag's detector under the finger meets the point once over
		/// it) and lets go (GameScene.PressAndMoveOver). True if it met the point.
		/// </summary>
		public static bool DrawLine(GameManager_ZapZapMath game, string line, float share = 1f)
		{
			EngineLoop.Run(1.5f);
			GameObject first = Scene.Get<GameObject>(game, "point" + line[0] + "Object");
			EngineLoop.RunUntil(() => first.activeInHierarchy, 5f);
			bool met = GameScene.PressAndMoveOver(first, Scene.Get<GameObject>(game, "draggedItemSpriteObject"), Scene.Get<GameObject>(game, "point" + line[1] + "Object"), share);
			EngineLoop.RunFrames(2);
			return met;
		}

		/// <summary>The part, which the screen shows: its place is drawn on the 1920x1080 screen.</summary>
		static GameObject OnScreen(GameObject part)
		{
			GameScene.AssertOnScreen(part);
			return part;
		}

		static string Reply(GameManager_ZapZapMath game)
		{
			IList dummies = Scene.Get<IList>(game, "dummyQuestionList");
			List<object> questions = new List<object>();
			for (int i = 0; i < 5; i++)
				questions.Add(dummies[i % dummies.Count]);
			return Reply(JsonConvert.SerializeObject(questions));
		}

		static string Reply(string questions)
		{
			return "{\"status\":\"success\",\"data\":{\"planet\":{\"id\":\"1\",\"name\":\"Planet\"},\"status\":{\"difficulty\":\"1\",\"star\":\"0\",\"top_score\":\"0\"},"
				+ "\"planet_top_score\":[],\"questions\":" + questions + "}}";
		}
	}
}
