/*
 * When the pause button is released, it freezes time, toggles the shared pause-menu flag and
 * scales in the object tagged PauseMenu.
 */
using UnityEngine;

public class PauseButtonScript : MonoBehaviour {

	void OnPress(bool isPressed)
	{
		if (!isPressed) {
			Time.timeScale = 0.0f;

			BackButtonScript.isEnablePauseMenu = !BackButtonScript.isEnablePauseMenu;

			UITweener scaleTween = TweenScale.Begin(GameObject.FindGameObjectWithTag("PauseMenu"), 0.1f, Vector3.one);
			scaleTween.method = UITweener.Method.EaseIn;
		}
	}
}
