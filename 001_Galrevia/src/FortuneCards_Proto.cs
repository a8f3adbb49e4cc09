/*
 * Scales this card up on press while the manager accepts input and a choice is still -1, resets
 * the scale on release, and on click plays the question clip for the card's label number.
 */
using UnityEngine;
public class FortuneCards_Proto : MonoBehaviour {
	UILabel cardLabelClass;
	public GameManager_P284_Proto manager;
	public QuestionAudioListScript questionAudioListScript;

	void Start(){
		cardLabelClass = transform.GetChild (0).GetComponent<UILabel> ();
	}

	void OnPress(bool isPressed){
		if (manager.input) {
			if (manager.choice1 == -1 || manager.choice2 == -1) {
				transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
			}
		}
		if (!isPressed) {
			transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		}
	}

	public void OnClickCard(){
		// A label of "3" selects index 2.
		int questionIndex = int.Parse (cardLabelClass.text)-1;
		manager.GetComponent<AudioSource> ().PlayOneShot (questionAudioListScript.ReturnQuestionAudioClipBasedIndex ("1", questionIndex));
	}
}
