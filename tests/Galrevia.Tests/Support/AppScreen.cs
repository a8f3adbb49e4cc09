using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>What the app's screens share in a test: a button's onClick, the general message panel's and message boxes' text.</summary>
	public static class AppScreen
	{
		public static void Tap(UIButton button)
		{
			EventDelegate.Execute(button.onClick);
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
