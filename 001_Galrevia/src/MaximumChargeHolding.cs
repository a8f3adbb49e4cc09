/*
 * Requires a continuous half-second hold of the primary mouse button, running the tween while
 * held, then calls the manager's opening animation and sound once.
 */
using UnityEngine;

public class MaximumChargeHolding : MonoBehaviour {

	public GameManager_P298 manager;
	public TweenPosition tween;
	public GameObject firstboxlight1;
	public GameObject firstboxlight2;
	public bool play;

	private float timer;

	void Start () {
		
	}

	void Update () {
		if (play) {
			if (Input.GetMouseButton (0)) {
				tween.enabled = true;
				timer += Time.deltaTime;
			} else {
				tween.enabled = false;
				timer = 0;
			}
			// Releasing the button resets the timer to 0, so separate short holds never add up.
			if (timer >= 0.5f) {
				tween.enabled = false;
				manager.firstanim ();
				play = false;
				manager.GetSoundManager ().PlaySoundEffect (manager.openboxsound);
			}
		}
	}
}
