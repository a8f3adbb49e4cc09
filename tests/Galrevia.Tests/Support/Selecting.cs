using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>The selector games' drag: the selection box drawn over items as a user draws it.</summary>
	public static class Selecting
	{
		/// <summary>
		/// Presses the touch area where the first item is drawn (the UI camera's ray there meets the touch area), moves the
		/// finger a frame a step to where the last item is drawn, the selector following it and meeting the items its box
		/// comes over (the engine's contacts, GameScene.Contacts), and lets go there.
		/// </summary>
		public static void Draw(GameObject touchArea, GameObject selector, GameObject from, GameObject to, IEnumerable<GameObject> items)
		{
			Input.SetMouseButton(0, true);
			GameScene.PointAt(from);
			Xunit.Assert.Same(touchArea, UICamera.hoveredObject);
			Vector3 start = Input.mousePosition;
			Vector3 way = UICamera.mainCamera.WorldToScreenPoint(to.transform.position) - start;
			GameScene.Contacts contacts = new GameScene.Contacts(selector.GetComponents<Collider2D>(), items.ToArray());
			UICamera.Notify(touchArea, "OnPress", true);
			const int steps = 12;
			for (int step = 1; step <= steps; step++)
			{
				Input.SetMousePosition(start + way * step / steps);
				EngineLoop.RunFrames(1);
				contacts.Step();
			}
			EngineLoop.RunFrames(1);
			contacts.Step();
			UICamera.Notify(touchArea, "OnPress", false);
			Input.SetMouseButton(0, false);
		}
	}
}
