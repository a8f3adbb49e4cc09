using UnityEngine;

namespace Galrevia.Player
{
	/// <summary>
	/// The lesson screens' controls beyond the play, rating and back buttons: the older lesson player's control panels, the
	/// older lesson menu's back button, the newer lesson player's reset button.
	/// </summary>
	public static partial class SceneBuilder
	{
		/// <summary>
		/// The older lesson player's control panels: the bottom panel stands at the screen's foot when in, holding the replay
		/// button at its left (OnClickReplayButton) and the fast-forward button right of the middle (its normal state, tapped to
		/// OnClickFastForward); the top panel holds the sound button at its right (OnClickIsOnAudio). Behind them, the
		/// screen's touch widget over the whole screen (on a flat collider, under the buttons) brings the panels back in
		/// (OnClickScreenTouchedWidget).
		/// </summary>
		static void LessonControls(AnimatedLessonManager lessons)
		{
			lessons.buttonBottomPanel.transform.localPosition = new Vector3(0f, -440f, 0f);
			foreach ((GameObject button, float x, string handler) in new[] { (lessons.replayButton, -450f, nameof(AnimatedLessonManager.OnClickReplayButton)),
				(lessons.fastForwardNormalStateButton, 400f, nameof(AnimatedLessonManager.OnClickFastForward)) })
			{
				button.transform.SetParent(lessons.buttonBottomPanel.transform, false);
				TappedAt(button, new Vector3(x, 0f, 0f), lessons, handler);
			}
			TappedButton(lessons.buttonTopPanel, "SoundButton", new Vector3(700f, 0f, 0f), lessons, nameof(AnimatedLessonManager.OnClickIsOnAudio));
			GameObject screen = lessons.screenTouchedWidget;
			screen.AddComponent<BoxCollider2D>();
			Tapped(screen, lessons, nameof(AnimatedLessonManager.OnClickScreenTouchedWidget));
			DrawnAt(screen, 1920, 1080, 0);
		}

		/// <summary>The older lesson menu's back button at the screen's upper left, above the grades' left arrow, tapped to
		/// OnClickBackHubButton: back to the hub, the scene its name gives.</summary>
		static void LessonMenuBack(AnimatedLessonMenuScript menu)
		{
			menu.menuSceneName = "Hub";
			TappedButton(menu.gameObject, "BackHubButton", new Vector3(-750f, 320f, 0f), menu, nameof(AnimatedLessonMenuScript.OnClickBackHubButton));
		}

		/// <summary>The newer lesson player's reset button, left of its pause and play buttons at the screen's foot, tapped to
		/// ResetVideo.</summary>
		static void LessonReset(AnimatedLessonPlayer player)
		{
			TappedAt(Get<GameObject>(player, "resetButton"), new Vector3(-300f, -420f, 0f), player, nameof(AnimatedLessonPlayer.ResetVideo));
		}
	}
}
