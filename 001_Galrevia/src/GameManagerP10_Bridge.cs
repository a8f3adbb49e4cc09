/*
 * Connects a tutorial animation to a GameManagerP10. Start wires the animation's exit hook to
 * Panel_ToGame. ShowTutorialAnimation sets every listed object active, hides the story and confirm
 * panels, and then plays the animation.
 */
using UnityEngine;

public class GameManagerP10_Bridge : MonoBehaviour
{
	public GameTutorialAnimation tutorialAnimationRef;

	public GameManagerP10 gameManagerP10Ref;

	private void Start()
	{
		if (tutorialAnimationRef != null)
		{
			// Start has to run before ShowTutorialAnimation, or the exit hook is not yet set when
			// the animation ends.
			tutorialAnimationRef.OnTutorialAnimationExited = gameManagerP10Ref.Panel_ToGame;
		}
	}

	public void ShowTutorialAnimation()
	{
		if (gameManagerP10Ref.list_StuffToDisableDuringTutorial.Count > 0)
		{
			foreach (GameObject item in gameManagerP10Ref.list_StuffToDisableDuringTutorial)
			{
				item.SetActive(true);
			}
		}
		gameManagerP10Ref.panelStory.SetActive(false);
		gameManagerP10Ref.panel_TutorialConfirm.SetActive(false);
		// Without an animation there is no exit hook, so the game panel is opened here.
		if (tutorialAnimationRef != null)
		{
			tutorialAnimationRef.ShowAnimation();
		}
		else
		{
			Debug.Log("No tutorial animation.");
			gameManagerP10Ref.Panel_ToGame();
		}
	}
}
