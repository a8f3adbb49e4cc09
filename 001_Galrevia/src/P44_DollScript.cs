/*
 * Shows one of two versions of a doll: a correct one, and a wrong one whose five parts are swapped
 * among fixed slots. Start records each slot's position and caches the animation components, so it
 * must run before any other method. A SetUp method picks which version is active and hides the
 * shared parent. A Put method then paints that version black and tweens the parent into view. The
 * other methods fade it to white, slide it off screen or play its animation in steps. Every tail
 * access is gated by isHaveTail.
 */
using UnityEngine;
using System.Collections;

public class P44_DollScript : MonoBehaviour
{
    public GameObject dollObjectParent;
    public GameObject correctDollParent;
    public GameObject wrongDollParent;
	public GameObject wrongBodyObject;
	public GameObject wrongTailObject;
	public GameObject wrongSpringObject;

	/// <summary>
	/// When false, the tail objects are never read, so they may be left unassigned.
	/// </summary>
	public bool isHaveTail;

	/// <summary>
	/// Indices 0 to 4 are the head, left hand, right hand, left leg and right leg slots, matching
	/// the order Start reads them in.
	/// </summary>
	public GameObject[] wrongBodyPartObjectArray = new GameObject[5];
	public GameObject correctSpringObject;
	public GameObject correctBodyObject;
	public GameObject correctLeftHandObject;
	public GameObject correctTailObject;
	public GameObject[] correctBodyPartObjectArray = new GameObject[5];

	Vector3 initialHeadPosition;
	Vector3 initialLeftHandPosition;
	Vector3 initialRightHandPosition;

	Vector3 initialLeftLegPosition;
	Vector3 initialRightLegPosition;

	/// <summary>
	/// Set by SetUpWrongDoll; entry i is the index of the part that is moved to slot i.
	/// </summary>
	public int[] randomArrangementArray = new int[5];
	public GameObject generatedPosition;
	public GameObject standingPosition;

	Animator correctBodyAnimator;
	Animator correctLeftHandAnimator;
	TweenScale correctSpringTScaleClass;
	TweenRotation correctTailTRotationClass;

	// Use this for initialization
	void Start ()
    {
		// These are read from the wrong doll's parts before any shuffle, so they are the slot
		// positions that SetUpWrongDoll deals out again.
		initialHeadPosition = wrongBodyPartObjectArray [0].transform.localPosition;
		initialLeftHandPosition = wrongBodyPartObjectArray [1].transform.localPosition;
		initialRightHandPosition = wrongBodyPartObjectArray [2].transform.localPosition;
		initialLeftLegPosition = wrongBodyPartObjectArray [3].transform.localPosition;
		initialRightLegPosition = wrongBodyPartObjectArray [4].transform.localPosition;

		correctBodyAnimator = correctBodyObject.GetComponent<Animator> ();
		correctLeftHandAnimator = correctLeftHandObject.GetComponent<Animator> ();
		correctSpringTScaleClass = correctSpringObject.GetComponent<TweenScale> ();

		// The tail tween is only looked up when a tail exists, and it stays null otherwise.
		if (isHaveTail) 
		{
			correctTailTRotationClass = correctTailObject.GetComponent<TweenRotation> ();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void SetUpCorrectDoll()
	{
		//CorrectBody
		correctBodyAnimator.enabled = true;
		// Play with normalized time 0 rewinds the state to its start. Disabling the animator keeps
		// it there until StartCorrectToyAnimation enables it again.
		correctBodyAnimator.Play ("ToyBodyHeadBouncing", -1, 0f);
		correctBodyAnimator.enabled = false;

		//CorrectHand
		correctLeftHandAnimator.enabled = true;
		correctLeftHandAnimator.Play ("ToyWaveHand", -1, 0f);
		correctLeftHandAnimator.enabled = false;

		//CorrectSpring
		correctSpringTScaleClass.ResetToBeginning ();
		correctSpringTScaleClass.enabled = false;
		// Restores the spring's full size after the scale tween is stopped, so it looks the same
		// each time it is shown.
		correctSpringObject.transform.localScale = Vector3.one;

		if (isHaveTail) 
		{
			correctTailTRotationClass.enabled = false;
		}
			
		correctDollParent.SetActive (true);
		wrongDollParent.SetActive (false);

		// The parent stays hidden until PutCorrectDollInScreen or PutWrongDollInScreen activates
		// it.
		dollObjectParent.SetActive (false);
	}

	public void SetUpWrongDoll()
	{
		// The integer overload of Range excludes its upper bound, so this picks one of cases 0 to
		// 5.
		int randomNumber = Random.Range(0,6);
		switch (randomNumber) 
		{
		    case 0:
			    // Each table lists 0 to 4 exactly once, so every part receives exactly one slot.
			    randomArrangementArray = new int[]{ 2, 3, 4, 0, 1 };
			    break;

		    case 1:
			    randomArrangementArray = new int[]{ 1, 3, 0, 2, 4 };
			    break;

		    case 2:
			    randomArrangementArray = new int[]{ 2, 0, 4, 3, 1 };
			    break;

		    case 3:
			    randomArrangementArray = new int[]{ 0, 4, 3, 2, 1 };
			    break;

		    case 4:
			    randomArrangementArray = new int[]{ 0, 2, 4, 1, 3 };
			    break;

		    case 5:
			    randomArrangementArray = new int[]{ 3, 0, 1, 2, 4 };
			    break;

		    default:
			    randomArrangementArray = new int[]{ 4, 0, 1, 2, 3 };
			    break;
		}

		// Example with case 0, {2,3,4,0,1}: part 2 moves to the head slot, part 3 to the left hand
		// slot, part 4 to the right hand slot, part 0 to the left leg slot and part 1 to the right
		// leg slot.
		wrongBodyPartObjectArray [randomArrangementArray [0]].transform.localPosition = initialHeadPosition;
		wrongBodyPartObjectArray [randomArrangementArray [1]].transform.localPosition = initialLeftHandPosition;
		wrongBodyPartObjectArray [randomArrangementArray [2]].transform.localPosition = initialRightHandPosition;
		wrongBodyPartObjectArray [randomArrangementArray [3]].transform.localPosition = initialLeftLegPosition;
		wrongBodyPartObjectArray [randomArrangementArray [4]].transform.localPosition = initialRightLegPosition;


		correctDollParent.SetActive (false);
		wrongDollParent.SetActive (true);

		dollObjectParent.SetActive (false);

	}

	public void PutDollOutScreen()
	{
		// Parks the parent far above its usual position without deactivating it.
		dollObjectParent.transform.localPosition = new Vector3 (0f,1500f,0f);
	}

	public void PutWrongDollInScreen()
	{
		//WrongDoll
		for (int index = 0; index < wrongBodyPartObjectArray.Length; index++) 
		{
			// All parts start black, which hides their details until TurnWrongDollToWhite fades
			// them in.
			wrongBodyPartObjectArray [index].GetComponent<UI2DSprite> ().color = Color.black;
		}

		wrongBodyObject.GetComponent<UI2DSprite> ().color = Color.black;
		wrongSpringObject.GetComponent<UI2DSprite> ().color = Color.black;

		if (isHaveTail) {
			wrongTailObject.GetComponent<UI2DSprite> ().color = Color.black;
		}

		// The doll starts small at generatedPosition. It reaches standingPosition in 0.3 seconds
		// while growing to half scale over 0.5 seconds.
		dollObjectParent.transform.localPosition = generatedPosition.transform.localPosition;
		dollObjectParent.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);

		dollObjectParent.SetActive (true);

		TweenPosition.Begin (dollObjectParent,0.3f,standingPosition.transform.localPosition);
		TweenScale.Begin (dollObjectParent,0.5f,new Vector3 (0.5f,0.5f,0.5f));
	}

	public void PutCorrectDollInScreen()
	{
		//CorrectDoll

		for (int index = 0; index < correctBodyPartObjectArray.Length; index++) 
		{
			correctBodyPartObjectArray [index].GetComponent<UI2DSprite> ().color = Color.black;
		}

		correctBodyObject.GetComponent<UI2DSprite> ().color = Color.black;
		correctSpringObject.GetComponent<UI2DSprite> ().color = Color.black;

		if (isHaveTail) {
			correctTailObject.GetComponent<UI2DSprite> ().color = Color.black;
		}

		dollObjectParent.transform.localPosition = generatedPosition.transform.localPosition;
		dollObjectParent.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);

		dollObjectParent.SetActive (true);

		TweenPosition.Begin (dollObjectParent,0.3f,standingPosition.transform.localPosition);
		TweenScale.Begin (dollObjectParent,0.5f,new Vector3 (0.5f,0.5f,0.5f));
	}

	public void MoveDollOutScreen(bool in_isCorrect)
	{
		if (in_isCorrect)
		{
			// A correct doll leaves to the right and a wrong doll to the left. Both keep the
			// standing height and take 1.5 seconds.
			TweenPosition.Begin (dollObjectParent,1.5f,new Vector3 (1500f,standingPosition.transform.localPosition.y,0f));
		}
		else
		{
			TweenPosition.Begin (dollObjectParent,1.5f,new Vector3 (-1500f,standingPosition.transform.localPosition.y,0f));
		}
	}

	public void TurnWrongDollToWhite()
	{
		for (int index = 0; index < wrongBodyPartObjectArray.Length; index++) 
		{
			// Each part gets its own one-second colour tween, so all parts turn white together.
			TweenColor.Begin (wrongBodyPartObjectArray [index],1f,Color.white);
		}

		TweenColor.Begin(wrongBodyObject,1f,Color.white);
		TweenColor.Begin(wrongSpringObject,1f,Color.white);

		if (isHaveTail)
		{
			TweenColor.Begin(wrongTailObject,1f,Color.white);
		}
	}

	public void TurnCorrectDollToWhite()
	{
		for (int index = 0; index < correctBodyPartObjectArray.Length; index++) 
		{
			TweenColor.Begin (correctBodyPartObjectArray [index],1f,Color.white);
		}

		TweenColor.Begin(correctBodyObject,1f,Color.white);
		TweenColor.Begin(correctSpringObject,1f,Color.white);

		if (isHaveTail)
		{
			TweenColor.Begin(correctTailObject,1f,Color.white);
		}
	}

	public void ActivateCorrectToyAnimation()
	{
		StartCoroutine(StartCorrectToyAnimation());
	}

	private IEnumerator StartCorrectToyAnimation()
	{
		// Sequence: the spring starts at once, the tail and body follow after 1 second, and the
		// hand follows 2 seconds later, 3 seconds in total.
		correctSpringTScaleClass.enabled = true;
		correctSpringTScaleClass.PlayForward ();

		yield return new WaitForSeconds (1f);

		if (isHaveTail) {
			correctTailTRotationClass.enabled = true;
		}

		correctBodyAnimator.enabled = true;

		yield return new WaitForSeconds (2f);

		correctLeftHandAnimator.enabled = true;
	}
}
