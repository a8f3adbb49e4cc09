using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>Input the way a screen gets it: a button's onClick.</summary>
	public static class Tap
	{
		public static void On(UIButton button)
		{
			EventDelegate.Execute(button.onClick);
		}

		/// <summary>The UI root every NGUI scene holds, where message boxes are put.</summary>
		public static UIRoot UiRoot()
		{
			UIRoot root = Object.FindObjectOfType<UIRoot>();
			return root != null ? root : new GameObject("UI Root").AddComponent<UIRoot>();
		}
	}
}
