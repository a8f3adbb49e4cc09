/*
 * Turns a press held on a profile into a reveal of its delete and edit buttons. OnPress starts and
 * stops the hold and its scale and shake feedback, and Update times the hold and slides both
 * buttons into view once it passes holdtimelimit.
 */
using UnityEngine;

public class SappLongPress : MonoBehaviour {

	public float holdtimelimit;
	public float presstimer;
	public bool pressed;
	public TweenPosition delete;
	public TweenPosition edit;
	public TweenPosition ProfileShake;
	public TweenScale Profilescale;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnPress(bool isPressed){
		if (isPressed){
			pressed = true;
			presstimer = 0;

			// The feedback starts only when the scale tween is idle and the delete button is still
			// at its from position, so a profile whose buttons are already showing does not pulse
			// again.
			if(!Profilescale.enabled && delete.transform.localPosition == delete.from){
				Profilescale.PlayForward();
				ProfileShake.PlayForward();
			}


		}else{
			pressed = false;
			presstimer = 0;
			Profilescale.transform.localScale = new Vector3(1,1,1);
			Profilescale.ResetToBeginning();
			Profilescale.enabled = false;

			ProfileShake.ResetToBeginning();
			ProfileShake.enabled = false;

		}
	}

	// Update is called once per frame
	void Update () {
		if (pressed && presstimer < holdtimelimit) {
			presstimer += Time.deltaTime;
		}

		// The timer grows only below the limit, so it overshoots by at most one frame. For
		// example, with a limit of 1 and frames of 0.3 seconds, the timer reads 0.3, 0.6, 0.9,
		// then 1.2, and this branch fires on the fourth frame.
		if (presstimer > holdtimelimit) {
			pressed = false;
			presstimer = 0;
			Profilescale.transform.localScale = new Vector3(1,1,1);

			if(delete.transform.localPosition != delete.to){
				delete.PlayForward();
			}
			if(edit.transform.localPosition != edit.to){
				edit.PlayForward();
			}
			Debug.Log("timeup");
		}
	}

}
