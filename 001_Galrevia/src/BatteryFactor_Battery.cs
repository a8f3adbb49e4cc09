/*
 * A draggable battery that either springs back to its start slot or slides into machine1,
 * depending on which parent it has when released. The trigger callbacks reparent it between
 * machine1 and battery_Parent during the drag, and OnReleaseIEnum branches on that parent. The
 * machine branch overwrites tweenPos.to, so SaveStart must run again before the next return home.
 */
using UnityEngine;

public class BatteryFactor_Battery : MonoBehaviour {
	
	public Vector2 startPos;
		
	public GameManager_P301 gameManager;
	UIPanel uiPanel;
	AudioSource audioSource;
	TweenPosition tweenPos;
	TweenRotation tweenRot;

	void Start() {
		uiPanel =  GetComponent<UIPanel>();
		audioSource = GetComponent<AudioSource>();
		tweenPos = GetComponent<TweenPosition>();
		tweenRot = GetComponent<TweenRotation>();
		// The rotation tween reuses the position tween's duration, so one WaitForSeconds covers
		// both.
		tweenRot.duration = tweenPos.duration;
	}

	void Update() {
	}

	public void SaveStart() {
		tweenPos.to = startPos;
	}

	public void OnPressed() {
		// Depth 2 draws the held battery above its neighbours; release drops it back to 1.
		uiPanel.depth = 2;
		audioSource.Stop();
		audioSource.PlayOneShot(gameManager.audio_Tap);
	}

	public void OnRelease() {
		uiPanel.depth = 1;
		StartCoroutine(OnReleaseIEnum());
	}

	System.Collections.IEnumerator OnReleaseIEnum() {
		// While the collider is off, the enabled check in OnTriggerExit2D stops the battery being
		// pulled out of machine1.
		GetComponent<BoxCollider2D>().enabled = false;
		GetComponent<UIDragObject>().dragMovement = Vector3.zero;

		if (transform.parent.name == "Battery_Parent") {
			tweenPos.from = transform.localPosition;
			tweenPos.ResetToBeginning();
			tweenPos.PlayForward();
			yield return new WaitForSeconds(tweenPos.duration);
			GetComponent<BoxCollider2D>().enabled = true;
			GetComponent<UIDragObject>().dragMovement = Vector3.one;
		}
		else if (transform.parent.gameObject == gameManager.machine1) {
			tweenPos.from = transform.localPosition;
			tweenPos.to = new Vector2 (0,-715);
			tweenPos.ResetToBeginning();
			tweenPos.PlayForward();
			tweenRot.from = transform.localEulerAngles;
			tweenRot.ResetToBeginning();
			tweenRot.PlayForward();

			yield return new WaitForSeconds(tweenPos.duration);
			gameManager.submittedBattery = gameObject;
			// The coroutine runs on the manager rather than on this object.
			gameManager.StartCoroutine(gameManager.Anim_ToPart2());
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject == gameManager.machine1) {
			// make battery a child of machine when after temp placement
			transform.parent = other.transform;
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (GetComponent<BoxCollider2D>().enabled == true && other.gameObject == gameManager.machine1) {
			// then revert after trigger exit
			transform.parent = gameManager.battery_Parent.transform;
		}
	}
}
