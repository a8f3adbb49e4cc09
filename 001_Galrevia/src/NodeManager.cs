/*
 * Sends a numbered node upward with its TweenPosition, and drops its number into the first empty
 * slot it passes. An empty slot is an object whose first child label reads a single space, whose
 * own tween is off, and which sits below this node. On a hit, the node copies its label and
 * matching sprite into that slot, stops and parks itself at y 1700, plays the swap clip and
 * reports the slot's x to the game manager.
 */
using UnityEngine;

public class NodeManager : MonoBehaviour {

	//Refs:
    public GameObject gameManager;
    public  Sprite[] arr_NodeSprite;

	//Audio:
	public  AudioClip audio_MoveUp;
	public  AudioClip audio_Swap;

	// Use this for initialization
	void Start () {

		// Makes overlaps raise OnTriggerEnter2D instead of blocking each other.
		GetComponent<BoxCollider2D> ().isTrigger = true;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Node_MoveUp(){

		// A node already stopped by a swap has its tween disabled, so it cannot be launched again.
		if (GetComponent<TweenPosition>().enabled == true) {
			GetComponent<BoxCollider2D> ().size = new Vector2 (25, 25);
			GetComponent<TweenPosition> ().from = transform.localPosition;
			GetComponent<TweenPosition> ().to = new Vector2 (transform.localPosition.x, 1700.0f);
			GetComponent<TweenPosition> ().duration = 0.5f;
			GetComponent<TweenPosition> ().ResetToBeginning ();
			GetComponent<TweenPosition> ().PlayForward ();
            GetComponent<AudioSource>().PlayOneShot(audio_MoveUp);
		}
	}


	private void OnTriggerEnter2D(Collider2D other){

        if (other.transform.childCount > 0 &&
            other.transform.GetChild(0).gameObject.GetComponent<UILabel>() != null &&
            other.transform.GetChild(0).gameObject.GetComponent<UILabel>().text == " " &&
            other.GetComponent<TweenPosition>() != null &&
            other.GetComponent<TweenPosition>().enabled == false &&
            GetComponent<TweenPosition>().enabled == true &&
            transform.localPosition.y > other.transform.localPosition.y)
        {
            other.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = transform.GetChild(0).gameObject.GetComponent<UILabel>().text;
            // The label must parse as an index inside arr_NodeSprite; for example, "3" shows
            // arr_NodeSprite[3].
            other.GetComponent<UI2DSprite>().sprite2D = arr_NodeSprite[int.Parse(transform.GetChild(0).gameObject.GetComponent<UILabel>().text)];
            other.GetComponent<UI2DSprite>().color = Color.white;
            // Stopping the tween makes the condition above fail, so one node fills only one slot.
            GetComponent<TweenPosition>().enabled = false;
            transform.localPosition = new Vector2(0, 1700.0f);
            GetComponent<AudioSource>().PlayOneShot(audio_Swap);

            // The gameManager object must carry a GameManager_StandardAlgorithm component.
            gameManager.GetComponent<GameManager_StandardAlgorithm>().UI_ArrowDisableCheck(other.gameObject.transform.localPosition.x);

        }
	}
}
