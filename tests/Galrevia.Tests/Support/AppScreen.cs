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

		/// <summary>The title and message of the newest universal message box.</summary>
		public static string[] LastMessageBox()
		{
			GameMessageBox[] boxes = Object.FindObjectsOfType<GameMessageBox>();
			GameMessageBox box = boxes[boxes.Length - 1];
			return new[] { Scene.Get<UILabel>(box, "titleLabel").text, Scene.Get<UILabel>(box, "messageLabel").text };
		}
	}
}
