using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>What the app's screens share in a test: a button's onClick, the UI root, the general message panel.</summary>
	public static class AppScreen
	{
		public static void Tap(UIButton button)
		{
			EventDelegate.Execute(button.onClick);
		}

		/// <summary>The UI root every NGUI scene holds, where message boxes are put.</summary>
		public static UIRoot UiRoot()
		{
			UIRoot root = Object.FindObjectOfType<UIRoot>();
			return root != null ? root : new GameObject("UI Root").AddComponent<UIRoot>();
		}

		/// <summary>A screen's general message panel, with the three category icons its scene gives it.</summary>
		public static PanelGeneralMessageScript MessagePanel(object screen, string field)
		{
			PanelGeneralMessageScript panel = Scene.Get<PanelGeneralMessageScript>(screen, field);
			Scene.Set(panel, "iconTypes", new[] { new GameObject("Good"), new GameObject("Warning"), new GameObject("NoConnection") });
			return panel;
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
