using System;
using UnityEngine;

namespace Galrevia.Tests.Support
{
	/// <summary>A knob turned as a user turns it, by the box NGUI drags on it.</summary>
	public static class Knob
	{
		/// <summary>
		/// Turns the knob until it shows what is wanted: its box pressed where it is drawn, dragged a stroke of the screen pixels
		/// given and let go (GameScene.DragThrough), stroke after stroke, at most 40. True once it shows it.
		/// </summary>
		public static bool TurnUntil(GameObject box, Vector2 stroke, Func<bool> shows)
		{
			for (int i = 0; i < 40 && !shows(); i++)
			{
				GameScene.DragThrough(box, box, 0f, stroke);
				EngineLoop.RunFrames(2);
			}
			return shows();
		}

		/// <summary>A drag let go halfway: the knob's box dragged half the stroke given and let go turns nothing (what the knob
		/// shows stays), and the box is pressed where it is drawn still.</summary>
		public static void LetGoHalfway(GameObject box, Vector2 stroke, Func<string> shows)
		{
			string shown = shows();
			GameScene.DragThrough(box, box, 0f, stroke / 2f);
			EngineLoop.RunFrames(2);
			Xunit.Assert.Equal(shown, shows());
			GameScene.AssertPressable(box);
		}
	}
}
