using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// What the selector games' scenes (MultiSelector, P208, P208_AL, P234_AL, Seperator) share: the touch area a user
	/// presses to draw the selection box over the items, and their buttons drawn apart.
	/// </summary>
	public static partial class SceneBuilder
	{
		/// <summary>
		/// The touch area drawn over the items (the place given, in the manager's space, the size given, above them), its
		/// collider taking the press that shows the selector (selector_Start) and the release that ends it (selector_End);
		/// the selector holds no children, as its Awake makes its four lines from the line template, which stands out of it.
		/// </summary>
		static void Selecting(MonoBehaviour game, GameObject touchArea, GameObject selector, GameObject line, Vector3 over, int width, int height)
		{
			touchArea.transform.localPosition = over;
			UIWidget drawn = N1Need<UIWidget>(touchArea);
			drawn.SetDimensions(width, height);
			drawn.depth = 16;
			N1Need<BoxCollider2D>(touchArea);
			Held(touchArea, game, "selector_Start", "selector_End");
			line.transform.SetParent(null, false);
			while (selector.transform.childCount > 0)
				Object.DestroyImmediate(selector.transform.GetChild(0).gameObject);
		}

		/// <summary>The game's buttons, each drawn at a button's size and tapped to its handler, apart in the screen's lower
		/// corners clear of the items at its middle: the last on the right, one before it on the left.</summary>
		static void ButtonsApart(MonoBehaviour game, params (GameObject button, string handler)[] buttons)
		{
			for (int i = 0; i < buttons.Length; i++)
			{
				Tapped(buttons[i].button, game, buttons[i].handler);
				buttons[i].button.transform.localPosition = new Vector3(i == buttons.Length - 1 ? 700f : -700f, -400f, 0f);
				N1Need<UISprite>(buttons[i].button).SetDimensions(300, 120);
			}
		}
	}
}
