/*
 * Controls one option character's look: a shadow silhouette that fades in or out, plus unhappy,
 * shocked, crying and smirk faces with their legs and head or eyebrow tweens. Every face method
 * first calls OffAndResetAllFaces, so a new face replaces the previous one with its tween rewound.
 * SetUpOption records the option's shape, slot and home position, which PutOptionInScreen and
 * OnUnhappyFace later rely on.
 */
using UnityEngine;
using System.Collections;

public class P51_CriminalScript_257 : MonoBehaviour {

	public GameObject optionMainParent;
	public GameObject optionShadowObject;
	public GameObject unhappyFaceObject;
	public GameObject shockedFaceObject;
	public GameObject cryFaceObject;
	public GameObject smirkFaceObject;

	public Vector3 optionQuestionPosition;

	public GameObject[] legObjectArray = new GameObject[2];
	public GameObject shockedEyebrownObject;
	public GameObject smirkHeadObject;
	public GameObject cryHeadObject;

	Vector3 initialShockedEyebrownPosition;
	Quaternion resetHeadRotation;

	TweenPosition shockedEyebrownTPositionClass;
	TweenRotation smirkHeadTRotationClass;
	TweenRotation cryHeadTRotationClass;


	public string optionShapeID;
	public int positionID;
	public string optionPositionString;
	// Use this for initialization
	void Start () {
		// Start captures the eyebrow rest position and the tween components; OffAndResetAllFaces
		// uses them, so it needs Start to have run first.
		initialShockedEyebrownPosition = shockedEyebrownObject.transform.localPosition; 
		resetHeadRotation = Quaternion.Euler (0.0f, 0.0f, 0.0f);

		shockedEyebrownTPositionClass = shockedEyebrownObject.GetComponent<TweenPosition> ();
		smirkHeadTRotationClass = smirkHeadObject.GetComponent<TweenRotation> ();
		cryHeadTRotationClass = cryHeadObject.GetComponent<TweenRotation> ();
	}

	public void SetUpOption (string in_shapeID, GameObject in_questionPosition, int in_positionID){
		optionShapeID = in_shapeID;
		positionID = in_positionID;
		optionQuestionPosition = in_questionPosition.transform.localPosition;

		// Slots 0, 1 and 2 map to left, middle and right; any other slot leaves
		// optionPositionString as it was.
		switch (in_positionID){
		case 0:
			optionPositionString = "left";
			break;
		case 1:
			optionPositionString = "middle";
			break;
		case 2:
			optionPositionString = "right";
			break;
		}
	}

	/// <summary>
	/// The shadow is left active but fully transparent, so OnOffShadowForm can fade it from a known
	/// alpha.
	/// </summary>
	public void OffAndResetAllFaces (){
		unhappyFaceObject.SetActive (false);
		shockedFaceObject.SetActive (false);
		smirkFaceObject.SetActive (false);
		cryFaceObject.SetActive (false);

		shockedEyebrownObject.transform.localPosition = initialShockedEyebrownPosition;
		smirkHeadObject.transform.localRotation = resetHeadRotation;
		cryHeadObject.transform.localRotation = resetHeadRotation;

		shockedEyebrownTPositionClass.ResetToBeginning ();
		smirkHeadTRotationClass.ResetToBeginning ();
		cryHeadTRotationClass.ResetToBeginning ();

		OnOffLegs (false);

		optionShadowObject.SetActive (true);
		optionShadowObject.GetComponent<UI2DSprite> ().alpha = 0.0f;
	}

	void OnOffLegs (bool in_isOn){
		legObjectArray [0].SetActive (in_isOn);
		legObjectArray [1].SetActive (in_isOn);
	}

	public void OnOffShadowForm (bool in_isOn){
		// A shadow already at full alpha is left as it is when showing is asked for.
		if (in_isOn && optionShadowObject.GetComponent<UI2DSprite> ().alpha == 1.0f) {
			Debug.Log ("already on shadow");
		} else {
			OffAndResetAllFaces ();

			// Alpha is set to the starting value and then tweened to the opposite one over 0.1
			// seconds.
			if (in_isOn) {
				optionShadowObject.GetComponent<UI2DSprite> ().alpha = 0.0f;
				TweenAlpha.Begin (optionShadowObject, 0.1f, 1.0f, 0.0f); 
			} else {
				optionShadowObject.GetComponent<UI2DSprite> ().alpha = 1.0f; 
				TweenAlpha.Begin (optionShadowObject, 0.1f, 0.0f, 0.0f);
			}
		}
	}

	public void OnUnhappyFace (string in_optionParentPositionID){
		// Acts only when the given string matches this option's slot name from SetUpOption;
		// otherwise nothing changes.
		if (in_optionParentPositionID == optionPositionString) {
			
			OffAndResetAllFaces ();

			OnOffLegs (true);
			unhappyFaceObject.SetActive (true);
		}
	}

	public void OnShockedFace (){
		OffAndResetAllFaces ();

		OnOffLegs (true);
		shockedFaceObject.SetActive (true);
		shockedEyebrownTPositionClass.PlayForward ();
	}

	public void OnShockedAndCryFace (){
		StartCoroutine (StartShockedAndCryAnimation ());
	}

	/// <summary>
	/// Shows the shocked face for 2 seconds, then resets and shows the crying face; the reset also
	/// hides the legs, so the crying face appears without them.
	/// </summary>
	IEnumerator StartShockedAndCryAnimation () {
		OffAndResetAllFaces ();

		OnOffLegs (true);
		shockedFaceObject.SetActive (true);
		shockedEyebrownTPositionClass.PlayForward ();

		yield return new WaitForSeconds (2.0f);

		OffAndResetAllFaces ();
		cryFaceObject.SetActive (true);
		cryHeadTRotationClass.PlayForward ();
	}


	public void OnSmirkFace (){
		OffAndResetAllFaces ();

		OnOffLegs (true);
		smirkFaceObject.SetActive (true);
		smirkHeadTRotationClass.PlayForward ();
	}

	/// <summary>
	/// x 1500 puts the option off screen; PutOptionInScreen returns it to the position saved by
	/// SetUpOption.
	/// </summary>
	public void PutOptionOutOfScreen (){
		this.gameObject.transform.localPosition = new Vector3 (1500.0f, 0.0f, 0.0f);
	}

	public void PutOptionInScreen (){
		this.gameObject.transform.localPosition = optionQuestionPosition;
	}


}
