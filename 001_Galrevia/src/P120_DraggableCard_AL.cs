/*
 * Implements a card that is pressed, dragged and dropped onto its target slot. Any press or
 * release also resets the manager's hand timer and hides the hand. When released within 0.2 units
 * of the target, the card snaps into the slot, disables its collider, and submits its answer to
 * the game manager. A release farther away bounces the card back and, during the tutorial,
 * restarts the teaching. ResetPosition returns the card to its first parent and local position.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]

public class P120_DraggableCard_AL : MonoBehaviour {

	public string answer;
	public GameObject target;
	private Vector3 oriPos;
	private GameManager_P120_AL gameManager;
	private GameObject oriParent;
	public AudioClip s_Zap;
	public AudioClip s_onPress;
	public AudioClip s_onRelease;

	// Use this for initialization
	void Start () {
		// These values are taken once in Start so ResetPosition can restore them later. A card
		// placed at the scene root would throw here.
		oriPos = gameObject.transform.localPosition;
		oriParent = gameObject.transform.parent.gameObject;
		gameManager = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager_P120_AL> ();
	}

	// Update is called once per frame
	void Update () {

	}

	void OnPress(bool isPressed){
		// The timer and hand are cleared on both press and release, not only on a successful drop.
		gameManager.handtimer = 0f;
		gameManager.hand.SetActive (false);
		if (!isPressed){
			checkSlot ();
			TweenScale.Begin (gameObject, 0.1f,  new Vector3 (1f, 1f, 1f));
			if (gameManager.isTutorial) {
				gameManager.tutorialStepOneHighlightBox.SetActive (true);
			}
		} else {
			GetComponent<AudioSource>().PlayOneShot(s_onPress);
			TweenScale.Begin (gameObject, 0.05f,  new Vector3 (1.1f, 1.1f, 1.1f));
			if (gameManager.isTutorial) {
				gameManager.tutorialStepOneHighlightBox.SetActive (false);
				gameManager.tutorialInteraction.SetActive (false);
				gameManager.stopTeaching ();
			}
		}
	}

	void checkSlot(){
		// Example: at 0.19 units the card snaps into place, and at 0.2 or more it returns.
		float distance = Vector3.Distance (transform.position, target.transform.position);

		if (distance < 0.2f){
			// Turning off the collider stops further presses until EnableDrag turns it back on.
			DisableDrag ();
			transform.parent = target.transform;
			transform.localPosition = Vector3.zero;
			gameManager.draggableHolder = gameObject;
			gameManager.indicatorArrow.SetActive(false);
			gameManager.SubmitDraggableAnswer(answer);
		} else {
			GetComponent<AudioSource>().PlayOneShot(s_onRelease);
			// The card bounces back over 0.25 seconds to oriPos, which is relative to its parent.
			UITweener theTweener = TweenPosition.Begin (gameObject, 0.25f, oriPos);
			theTweener.method = UITweener.Method.BounceIn;
			if (gameManager.isTutorial) {
				gameManager.SetupTutorialTeachingIntro ();
				gameManager.startTeaching ();
			}
		}
	}

	public void DisableDrag(){
		gameObject.GetComponent<BoxCollider2D> ().enabled = false;
	}

	public void EnableDrag(){
		gameObject.GetComponent<BoxCollider2D> ().enabled = true;
	}

	public void ResetPosition(){
		// The parent has to be restored first, since oriPos only makes sense relative to the first
		// parent.
		transform.parent = oriParent.transform;
		transform.localPosition = oriPos;
		gameObject.SetActive (false);
		gameObject.SetActive (true);
	}
}
