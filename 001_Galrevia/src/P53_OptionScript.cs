/*
 * Drives a draggable answer option: the trigger callbacks record which slot-tagged collider it is
 * overlapping, and the release handler either passes the option to the game manager for placement
 * or tweens it back to its question position. SetUpOption must run before any release or return
 * tween, because those read questionPosition.
 */
using UnityEngine;

public class P53_OptionScript : MonoBehaviour {
	
	public GameObject optionPanel;
	public GameObject valueLabelObject;
	public GameObject questionPosition;
	public int optionValue;

	public GameObject collidedObject;
	public bool isPlaceable;
	public P53_GameManager_259 gameManagerScript;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D in_object) {
			
		if (in_object.gameObject.tag == "One") {
			Debug.Log("is touching slot: " + in_object.gameObject.name);
			collidedObject = in_object.gameObject;
			isPlaceable = true;
		}
	}

	void OnTriggerExit2D(Collider2D in_object) {
			
		// The slot is cleared only when leaving the one that was recorded, so leaving an older
		// overlapping slot after entering a newer one keeps the newer one.
		if (in_object.gameObject.tag == "One" && in_object.gameObject == collidedObject) {
		
			Debug.Log("exit slot");
			collidedObject = null;
			isPlaceable = false;
		}
	}

	public void OnPressOption() {
		
		TweenScale.Begin(gameObject, 0.1f, new Vector3(0.7f,0.7f,1f));
		// Raising the depth to 18 draws the panel above the others while held; a failed release
		// puts it back to 15.
		optionPanel.GetComponent<UIPanel>().depth = 18;
	}

	public void OnReleaseOption() {
		
		if (isPlaceable) {
			gameManagerScript.PlacingOption(gameObject, optionValue, collidedObject);
			// The slot is cleared after the hand-off so that a later release is not placed again
			// into the same slot.
			isPlaceable = false;
			collidedObject = null;
		}
		else {
			TweenPosition.Begin(gameObject, 0.1f, questionPosition.transform.localPosition);
			optionPanel.GetComponent<UIPanel>().depth = 15;
			TweenScale.Begin(gameObject, 0.1f, new Vector3(1f,1f,1f));
		}
	}

	public void SetUpOption(int in_optionValue, GameObject in_questionPosition) {
		
		optionValue = in_optionValue;
		questionPosition = in_questionPosition;
		valueLabelObject.GetComponent<UILabel>().text = in_optionValue.ToString();
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	public void PutOptionOutScreen() {
		
		// An x of -2000 parks the option off screen without deactivating it.
		gameObject.transform.localPosition = new Vector3(-2000f, 0f, 0f);
	}

	public void PutOptionInScreen() {
		
		gameObject.transform.localPosition = questionPosition.transform.localPosition;
	}

	public void PutOptionBackList() {
		
		PutOptionInScreen();
		// Starting at zero scale lets the 0.3 s tween grow it back into view at its question
		// position.
		gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
		gameObject.SetActive(true);
		TweenScale.Begin(gameObject, 0.3f, new Vector3(1f, 1f, 1f));
	}
}
