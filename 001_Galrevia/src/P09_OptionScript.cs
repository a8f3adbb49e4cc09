/*
 * Drives one draggable answer option. SetUpOption fills in the label, splits a value such as "+3"
 * or "x2" into a number and an add/multiply flag, and parks the option off screen with its
 * collider on. While the option is dragged, 2D trigger events with objects tagged "One" record
 * which slot it is over. On release it either snaps into that slot and hands this gameObject to
 * the game manager's submit handler, or tweens back to its question position.
 */
using UnityEngine;

public class P09_OptionScript : MonoBehaviour {

	//UI
	public GameObject optionContainer;
	public GameObject optionPanel;
	public GameObject optionLabel;

	//Colliding Object
	public GameObject collidedObject;
	public GameObject initialPosition;
	public Vector3 questionPosition;

	//Inner Variables
	public bool isPlaceable;
	public string optionValue;
	public int optionIntValue;
	public bool isAddition;

	//Public
	public AudioClip dragUpAudio;
	public AudioClip dragDownAudio;
	public AudioSource sfxAudioSource;
	public P09_GamaManager_249 gameManager;

	void Start () {

	}
	
	void Update () {
		
	}

	/// <summary>
	/// Only colliders tagged "One" count as slots. If slots overlap, the last one entered wins, and
	/// leaving any of them clears the slot.
	/// </summary>
	void OnTriggerEnter2D(Collider2D in_object){
		if(in_object.gameObject.tag == "One"){
			Debug.Log("is placeable");
			collidedObject = in_object.gameObject;
			isPlaceable = true;
		}
	}

	void OnTriggerExit2D(Collider2D in_object){
		if(in_object.gameObject.tag == "One"){
			Debug.Log("exit slot");
			collidedObject = null;
			isPlaceable = false;
		}
	}

	public void OnPressingOption(){
		// Depth 18 is raised above the resting depth of 15 set on a failed drop, so the dragged
		// option draws over other panels.
		optionPanel.GetComponent<UIPanel>().depth = 18;
		sfxAudioSource.PlayOneShot(dragUpAudio);
	}

	public void OnReleaseOption(){
		sfxAudioSource.PlayOneShot(dragDownAudio);
		if(isPlaceable){
			PutOptionInSlot();
		}
		else{
			TweenPosition.Begin(optionContainer, 0.1f, questionPosition);
			optionPanel.GetComponent<UIPanel>().depth = 15;
		}
	}

	public void SetUpOption(string in_optionValue, GameObject in_positionObject){
		optionValue = in_optionValue;
		optionLabel.GetComponent<UILabel>().text = in_optionValue;
		string tmpString = in_optionValue;
		// The "+" test runs first. For example "+3" gives isAddition true and optionIntValue 3,
		// and "x2" gives false and 2. With neither sign, isAddition keeps its old value and the
		// whole string is parsed.
		if(in_optionValue.Contains("+")){
			Debug.Log("set up option by remove +: " + in_optionValue);
			isAddition = true;
			tmpString = tmpString.Replace("+", string.Empty);
		}
		else if(in_optionValue.Contains("x") || in_optionValue.Contains("X")){
			Debug.Log("set up option by remove x: " + in_optionValue);
			isAddition = false;
			tmpString = tmpString.Replace("x", string.Empty).Replace("X", string.Empty);
		}
		else{
			Debug.Log("error in set up option");
		}

		optionIntValue = int.Parse(tmpString);
		// This spot is where a failed drop tweens back to, and where PutOptionInScreen places the
		// option.
		questionPosition = in_positionObject.transform.localPosition;
		ResetOptionOutScreen();
		OnOffCollider(true);
		// Clearing isPlaceable keeps stale trigger state from a previous round from snapping the
		// option into a slot.
		isPlaceable = false;
	}

	public void PutOptionInSlot(){
		// Reached from OnReleaseOption only when isPlaceable is true, which is when the enter
		// trigger has set collidedObject.
		optionContainer.transform.localPosition = collidedObject.transform.localPosition;
		gameManager.OnClickSubmitButton(this.gameObject);
	}

	public void PutOptionInScreen(){
		optionContainer.transform.localPosition = questionPosition;
	}

	public void ResetOptionOutScreen(){
		optionContainer.transform.localPosition = initialPosition.transform.localPosition;
	}

	public void OnOffCollider(bool in_isOn){
		optionContainer.GetComponent<BoxCollider2D>().enabled = in_isOn;
	}
}
