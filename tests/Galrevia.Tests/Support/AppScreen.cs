using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>What the app's screens share in a test: a tap on a button, the general message panel's and message boxes' text.</summary>
	public static class AppScreen
	{
		/// <summary>Taps the button (or another part a tap acts on) where it is drawn on the screen, at a user's aim off its centre
		/// (GameScene.Tap: NGUI's ray there picks what it meets); the tap must meet it.</summary>
		public static void Tap(Component button)
		{
			Vector3 at = UICamera.mainCamera.WorldToScreenPoint(button.transform.position) + (Vector3)GameScene.OffCentre;
			Xunit.Assert.True(at.x >= 0f && at.y >= 0f && at.x <= Screen.width && at.y <= Screen.height, button.name + " is drawn at " + at);
			GameScene.Tap(button.gameObject, off: GameScene.OffCentre);
			GameObject met = UICamera.hoveredObject;
			Xunit.Assert.True(met == button.gameObject, "The tap on " + button.name + " met " + (met != null ? met.name : "nothing"));
		}

		/// <summary>Taps, where it is drawn (Tap), the button in the holder that the scene wires to the handler of that name.</summary>
		public static void Tap(GameObject holder, string handler)
		{
			Tap(System.Array.Find(holder.GetComponentsInChildren<UIButton>(), button => button.onClick.Exists(call => call.methodName == handler)));
		}

		public static string Title(PanelGeneralMessageScript panel)
		{
			return Scene.Get<UILabel>(panel, "lblTitle").text;
		}

		public static string Message(PanelGeneralMessageScript panel)
		{
			return Scene.Get<UILabel>(panel, "lblMessage").text;
		}

		/// <summary>A drag on the object as the UI camera sends it: press, drag start, a move by (dx, dy), then drag end and release.</summary>
		public static void Drag(GameObject dragged, float dx, float dy = 0f)
		{
			UICamera.Notify(dragged, "OnPress", true);
			UICamera.Notify(dragged, "OnDragStart", null);
			UICamera.Notify(dragged, "OnDrag", new Vector2(dx, dy));
			EngineLoop.RunFrames(2);
			UICamera.Notify(dragged, "OnDragEnd", null);
			UICamera.Notify(dragged, "OnPress", false);
			EngineLoop.RunFrames(2);
		}

		/// <summary>The title and message of the newest universal message box.</summary>
		public static string[] LastMessageBox()
		{
			GameMessageBox[] boxes = Object.FindObjectsOfType<GameMessageBox>();
			GameMessageBox box = boxes[boxes.Length - 1];
			return new[] { Scene.Get<UILabel>(box, "titleLabel").text, Scene.Get<UILabel>(box, "messageLabel").text };
		}
	}
}
