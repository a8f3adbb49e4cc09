/*
 * Fades the glow in when the button is pressed, then on release fades it out and asks the tagged
 * game manager to check the result.
 */
using UnityEngine;

public class Example2_ButtonScript : MonoBehaviour {

	public GameObject glow;

	GameManager_Example2 gm;

	// Use this for initialization
	void Start () {

		gm = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager_Example2> ();

	}

	void OnPress(bool isPressed) {
		TweenAlpha.Begin (glow, 0.25f, 1, 0);
		if (!isPressed) {
			TweenAlpha.Begin (glow, 0.25f, 0, 0);
			gm.checkResult();
		}
	}
}
