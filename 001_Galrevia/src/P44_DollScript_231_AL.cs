/*
 * Shows a toy doll in one of two forms: a correct doll whose spring, tail, body and hand can
 * animate, or a wrong doll whose five part slots are shuffled. Start caches the wrong parts'
 * positions and the correct doll's animation components, so it must run before any other call. A
 * SetUp method picks the form and leaves the shared parent hidden. A PutIn method then blackens
 * that form's sprites and tweens the parent into view. The doll can then fade to white, run its
 * animation (correct form only) and slide off sideways.
 */
using System.Collections;
using UnityEngine;

public class P44_DollScript_231_AL : MonoBehaviour {

	public GameObject dollObjectParent;

	public GameObject correctDollParent;
	public GameObject wrongDollParent;

	public GameObject[] wrongBodyPartObjectArray = new GameObject[5];
	public GameObject[] correctBodyPartObjectArray = new GameObject[5];
	public GameObject wrongBodyObject;
	public GameObject wrongTailObject;
	public GameObject wrongSpringObject;
	public bool isHaveTail;

	public GameObject correctSpringObject;
	public GameObject correctBodyObject;
	public GameObject correctLeftHandObject;
	public GameObject correctTailObject;

	/// <summary>
	/// Local positions of the five wrong-part slots, read once in Start; SetUpWrongDoll hands them
	/// back out in shuffled order.
	/// </summary>
	private Vector3 initialHeadPosition;
	private Vector3 initialLeftHandPosition;
	private Vector3 initialRightHandPosition;
	private Vector3 initialLeftLegPosition;
	private Vector3 initialRightLegPosition;
	public GameObject generatedPosition;
	public GameObject standingPosition;

	/// <summary>
	/// A permutation of 0–4: entry k is the index of the wrong part that receives the k-th stored
	/// position.
	/// </summary>
	public int[] randomArrangementArray = new int[5];

	Animator correctBodyAnimator;
	Animator correctLeftHandAnimator;
	TweenScale correctSpringTScaleClass;
	TweenRotation correctTailTRotationClass;

	void Start (){
		// Needs at least five wrong parts assigned; the tail tween is fetched only when isHaveTail
		// is set, so every later tail use is guarded by that flag.
		initialHeadPosition = 		wrongBodyPartObjectArray[0].transform.localPosition;
		initialLeftHandPosition = 	wrongBodyPartObjectArray[1].transform.localPosition;
		initialRightHandPosition = 	wrongBodyPartObjectArray[2].transform.localPosition;
		initialLeftLegPosition = 	wrongBodyPartObjectArray[3].transform.localPosition;
		initialRightLegPosition = 	wrongBodyPartObjectArray[4].transform.localPosition;

		correctBodyAnimator = 		correctBodyObject.GetComponent<Animator>();
		correctLeftHandAnimator = 	correctLeftHandObject.GetComponent<Animator>();
		correctSpringTScaleClass = 	correctSpringObject.GetComponent<TweenScale>();
		if (isHaveTail){
			correctTailTRotationClass = correctTailObject.GetComponent<TweenRotation>();
		}
	}

	public void SetUpCorrectDoll (){

		// Each animator is enabled just long enough to be set to the start of its state, then
		// disabled so it stays idle until StartCorrectToyAnimation re-enables it.
		correctBodyAnimator.enabled = true;
		correctBodyAnimator.Play("ToyBodyHeadBouncing", -1, 0);
		correctBodyAnimator.enabled = false;

		correctLeftHandAnimator.enabled = true;
		correctLeftHandAnimator.Play("ToyWaveHand", -1, 0);
		correctLeftHandAnimator.enabled = false;

		// Rewinds and stops the spring tween and resets its scale to one, so the next PlayForward
		// starts from rest.
		correctSpringTScaleClass.ResetToBeginning();
		correctSpringTScaleClass.enabled = false;
		correctSpringObject.transform.localScale = Vector3.one;

		if (isHaveTail){
			correctTailTRotationClass.enabled = false;
		}

		correctDollParent.SetActive(true);
		wrongDollParent.SetActive(false);

		// Both setups leave the parent inactive; a PutIn method makes it visible.
		dollObjectParent.SetActive(false);
	}

	public void SetUpWrongDoll (){

		// The integer Range excludes its upper bound, so this yields 0 through 5 and picks one of
		// the first six permutations.
		switch (UnityEngine.Random.Range(0,6)){
		case 0: randomArrangementArray = new int[]{2, 3, 4, 0, 1};
			break;
		case 1: randomArrangementArray = new int[]{1, 3, 0, 2, 4};
			break;
		case 2: randomArrangementArray = new int[]{2, 0, 4, 3, 1};
			break;
		case 3: randomArrangementArray = new int[]{0, 4, 3, 2, 1};
			break;
		case 4: randomArrangementArray = new int[]{0, 2, 4, 1, 3};
			break;
		case 5: randomArrangementArray = new int[]{3, 0, 1, 2, 4};
			break;
		default: randomArrangementArray = new int[]{4, 0, 1, 2, 3};
			break;
		} 

		// With case 0 {2,3,4,0,1}, part 2 gets the head position, part 3 the left hand, part 4 the
		// right hand, part 0 the left leg and part 1 the right leg. Positions come from Start, so
		// repeat calls reshuffle from the original layout rather than compounding.
		wrongBodyPartObjectArray[randomArrangementArray[0]].transform.localPosition = initialHeadPosition;
		wrongBodyPartObjectArray[randomArrangementArray[1]].transform.localPosition = initialLeftHandPosition;
		wrongBodyPartObjectArray[randomArrangementArray[2]].transform.localPosition = initialRightHandPosition;
		wrongBodyPartObjectArray[randomArrangementArray[3]].transform.localPosition = initialLeftLegPosition;
		wrongBodyPartObjectArray[randomArrangementArray[4]].transform.localPosition = initialRightLegPosition;

		correctDollParent.SetActive(false);
		wrongDollParent.SetActive(true);

		dollObjectParent.SetActive(false);
	}

	public void PutDollOutScreen(){
		// Snaps the parent 1500 units up with no tween.
		dollObjectParent.transform.localPosition = new Vector3(0,1500,0);
	}

	public void PutWrongDollInScreen(){

		for (int i = 0; i < wrongBodyPartObjectArray.Length; i++){
			// Parts start black; TurnWrongDollToWhite later fades them to white over one second.
			wrongBodyPartObjectArray[i].GetComponent<UI2DSprite>().color = Color.black;
		}
		wrongBodyObject.GetComponent<UI2DSprite>().color = Color.black;
		wrongSpringObject.GetComponent<UI2DSprite>().color = Color.black;
		if (isHaveTail){
			wrongTailObject.GetComponent<UI2DSprite>().color = Color.black;
		}

		// Starts at generatedPosition at scale 0.1, then reaches standingPosition in 0.3 s while
		// growing to 0.5 over 0.5 s.
		dollObjectParent.transform.localPosition = generatedPosition.transform.localPosition;
		dollObjectParent.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
		dollObjectParent.SetActive(true);

		TweenPosition.Begin(dollObjectParent, 0.3f, standingPosition.transform.localPosition);
		TweenScale.Begin(dollObjectParent, 0.5f, new Vector3(0.5f,0.5f,0.5f));
	}

	public void PutCorrectDollInScreen(){

		for (int i = 0; i < correctBodyPartObjectArray.Length; i++){
			correctBodyPartObjectArray[i].GetComponent<UI2DSprite>().color = Color.black;
		}
		correctBodyObject.GetComponent<UI2DSprite>().color = Color.black;
		correctSpringObject.GetComponent<UI2DSprite>().color = Color.black;
		if (isHaveTail){
			correctTailObject.GetComponent<UI2DSprite>().color = Color.black;
		}

		dollObjectParent.transform.localPosition = generatedPosition.transform.localPosition;
		dollObjectParent.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
		dollObjectParent.SetActive(true);

		TweenPosition.Begin(dollObjectParent, 0.3f, standingPosition.transform.localPosition);
		TweenScale.Begin(dollObjectParent, 0.5f, new Vector3(0.5f,0.5f,0.5f));
	}

	public void MoveDollOutScreen(bool in_isCorrect){

		// Correct dolls leave to the right (x = 1500), wrong ones to the left (x = -1500), keeping
		// the standing height, over 1.5 s.
		if(in_isCorrect)
			TweenPosition.Begin(dollObjectParent, 1.5f, new Vector3(1500, standingPosition.transform.localPosition.y, 0));
		else
			TweenPosition.Begin(dollObjectParent, 1.5f, new Vector3(-1500, standingPosition.transform.localPosition.y, 0));
	}

	public void TurnWrongDollToWhite(){
		for (int i = 0; i < wrongBodyPartObjectArray.Length; i++){
			TweenColor.Begin(wrongBodyPartObjectArray[i], 1.0f, Color.white);
		}
		TweenColor.Begin(wrongBodyObject, 1.0f, Color.white);
		TweenColor.Begin(wrongSpringObject, 1.0f, Color.white);
		if (isHaveTail){
			TweenColor.Begin(wrongTailObject, 1.0f, Color.white);
		}
	}

	public void TurnCorrectDollToWhite(){
		for (int i = 0; i < correctBodyPartObjectArray.Length; i++){
			TweenColor.Begin(correctBodyPartObjectArray[i], 1.0f, Color.white);
		}
		TweenColor.Begin(correctBodyObject, 1.0f, Color.white);
		TweenColor.Begin(correctSpringObject, 1.0f, Color.white);
		if (isHaveTail){
			TweenColor.Begin(correctTailObject, 1.0f, Color.white);
		}
	}

	public void ActivateCorrectToyAnimation(){
		StartCoroutine(StartCorrectToyAnimation());
	}

	/// <summary>
	/// Timeline: the spring starts at 0 s, the tail and body animator at 1 s, and the left-hand
	/// animator at 3 s.
	/// </summary>
	IEnumerator StartCorrectToyAnimation(){

		correctSpringTScaleClass.enabled = true;
		correctSpringTScaleClass.PlayForward();

		yield return new WaitForSeconds(1.0f);

		if (isHaveTail){
			correctTailTRotationClass.enabled = true;
		}

		correctBodyAnimator.enabled = true;

		yield return new WaitForSeconds(2.0f);

		correctLeftHandAnimator.enabled = true;
	}
}
