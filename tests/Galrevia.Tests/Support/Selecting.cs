using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>The selector games' drag: the selection box drawn over items as a user draws it.</summary>
	public static class Selecting
	{
		/// <summary>
		/// Presses the touch area where the first item is drawn (the UI camera's ray there meets the touch area; a game whose
		/// selector takes any press has none), moves the finger a frame a step to where the last item is drawn, the selector
		/// following it and meeting the items its box comes over (the engine's contacts, GameScene.Contacts), and lets go there.
		/// </summary>
		public static void Draw(GameObject touchArea, GameObject selector, GameObject from, GameObject to, IEnumerable<GameObject> items)
		{
			Input.SetMouseButton(0, true);
			GameScene.PointAt(from);
			if (touchArea != null)
				Xunit.Assert.Same(touchArea, UICamera.hoveredObject);
			Vector3 start = Input.mousePosition;
			Vector3 way = UICamera.mainCamera.WorldToScreenPoint(to.transform.position) - start;
			GameScene.Contacts contacts = new GameScene.Contacts(selector.GetComponents<Collider2D>(), items.ToArray());
			UICamera.Notify(touchArea, "OnPress", true);
			const int steps = 12;
			for (int step = 1; step <= steps; step++)
			{
				Input.SetMousePosition(GameScene.Aimed(start + way * step / steps, selector.name));
				EngineLoop.RunFrames(1);
				contacts.Step();
			}
			EngineLoop.RunFrames(1);
			contacts.Step();
			UICamera.Notify(touchArea, "OnPress", false);
			Input.SetMouseButton(0, false);
		}

		/// <summary>
		/// Boards so many of the waiting passengers into each carriage in turn, as a user does (the round's passengers and
		/// carriages standing): once the game is ready, taps the carriage where it is drawn to make it the target (the first
		/// is the target at the start; the tap meets it), then a row's run of them at a time draws the selector over them
		/// (Draw) and runs while they walk to the carriage (from the game's next frame, which may be the one to take the
		/// release), meeting it where their colliders (or their parts') come over its own (GameScene.Contacts), until they
		/// are in and the game is ready again.
		/// </summary>
		public static void Board(GameObject touchArea, GameObject selector, Transform passengers, GameObject[] carriages, System.Func<bool> ready, params int[] counts)
		{
			GameObject[] all = passengers.Cast<Transform>().Select(passenger => passenger.gameObject).ToArray();
			for (int i = 0; i < counts.Length; i++)
			{
				Xunit.Assert.True(EngineLoop.RunUntil(ready, 30f));
				if (i > 0)
				{
					GameScene.Tap(carriages[i]);
					Xunit.Assert.Same(carriages[i], UICamera.hoveredObject);
				}
				foreach (IGrouping<float, GameObject> row in all.Where(passenger => passenger.activeSelf).Take(counts[i]).GroupBy(passenger => passenger.transform.localPosition.y).ToList())
				{
					Xunit.Assert.True(EngineLoop.RunUntil(ready, 30f));
					Draw(touchArea, selector, row.First(), row.Last(), all.Select(passenger => passenger.GetComponentInChildren<Collider2D>(true).gameObject));
					EngineLoop.RunFrames(1);
					GameScene.Contacts contacts = new GameScene.Contacts(row.Select(passenger => passenger.GetComponentInChildren<Collider2D>()), carriages);
					Xunit.Assert.True(EngineLoop.RunUntil(() =>
					{
						contacts.Step();
						return ready() && row.All(passenger => !passenger.activeSelf || !passenger.GetComponent<TweenPosition>().enabled);
					}, 30f));
				}
			}
		}
	}
}
