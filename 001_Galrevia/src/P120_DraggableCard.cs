/*
 * Implements a card the player presses and drags, then drops near its target slot. On release,
 * checkSlot measures the distance to the target. If the card is close enough, it snaps into the
 * slot, locks, and sends its answer string to the game manager. Otherwise it bounces back to its
 * starting spot. While the tutorial is running, pressing the card hides the tutorial hints and a
 * failed drop starts the teaching again. ResetPosition puts a placed card back under its first
 * parent.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]

public class P120_DraggableCard : MonoBehaviour {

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
		// The start position and parent are captured once. The object must have a parent here, or
		// reading parent.gameObject throws.
		oriPos = gameObject.transform.localPosition;
		oriParent = gameObject.transform.parent.gameObject;
		gameManager = GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager_P120_AL> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// On press (true), the card grows to 1.1 scale. On release (false), checkSlot runs first and
	/// the card then shrinks back to scale 1.
	/// </summary>
	void OnPress(bool isPressed){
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
		// The check uses world-space distance. A drop 0.15 units away snaps into place, while one
		// 0.3 units away goes back.
		float distance = Vector3.Distance (transform.position, target.transform.position);

		if (distance < 0.2f){
			// With the collider off the card can no longer be pressed, so it stays put until
			// EnableDrag is called.
			DisableDrag ();
			transform.parent = target.transform;
			transform.localPosition = Vector3.zero;
			gameManager.draggableHolder = gameObject;
			gameManager.indicatorArrow.SetActive(false);
			gameManager.SubmitDraggableAnswer(answer);
		} else {
			GetComponent<AudioSource>().PlayOneShot(s_onRelease);
			// oriPos is a local position, so the card returns to its place relative to its current
			// parent.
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
		// The parent is restored before localPosition is set, because oriPos is relative to that
		// first parent.
		transform.parent = oriParent.transform;
		transform.localPosition = oriPos;
		gameObject.SetActive (false);
		gameObject.SetActive (true);
	}
}
