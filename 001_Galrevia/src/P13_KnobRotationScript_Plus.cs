/*
 * Turns two on-screen dials into a two-digit answer and runs the submit-and-advance cycle for each
 * question. A press that raycasts onto a dial selects it, and dragging rotates it about Z while
 * its angle is mapped to a digit from 0 to 9. The first dial gives tens and the second gives
 * units, and their sum is stored in TotalValue every frame. SubmitAnswer compares that sum with
 * the paired P13_ShapeGenerator_Plus's Answer and shows feedback. NextQuestion then calls back
 * into the generator to record the answer, clear the shapes, and either load the next question or
 * end the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class P13_KnobRotationScript_Plus : MonoBehaviour 
{
	private Camera myCam;
	/// <summary>
	/// Screen position of the selected knob's centre, captured on press and reused for every drag
	/// frame without being recomputed.
	/// </summary>
	private Vector3 screenPos;
	private float angleOffset;
	/// <summary>
	/// Set on a press that hits a knob and cleared on release; drag updates run only while it is
	/// true.
	/// </summary>
	private bool EnableDrag = false;
	private GameObject SelectedKnob;

	/// <summary>
	/// Labels is parallel to Knobs: index 0 is the tens dial and its label, index 1 the units dial
	/// and its label.
	/// </summary>
	public GameObject[] Knobs;

	public GameObject SubmitButton;
	private GameObject SelectedLabel;
	public  GameObject[] Labels;

	private GameObject TensKnob;
	private GameObject SingleKnob;

	/// <summary>
	/// Digit of whichever knob was dragged last; both knobs share it, and it feeds Tensvalue or
	/// SingleValue depending on SelectedKnob.
	/// </summary>
	private int CurrentKnobValueVISUAL;
	private int OldKnobVal;
	
	private int Tensvalue; 
	private int SingleValue;

	[HideInInspector]
	public int TotalValue;

	/// <summary>
	/// NewAngle is the selected knob's latest angle and oldAngle the last one that was handled; any
	/// difference between them triggers Tens_SFX or Singles_SFX.
	/// </summary>
	private Vector3 oldAngle, NewAngle;
	
	public P13_ShapeGenerator_Plus shapeGenerator;

	/// <summary>
	/// Cleared on submit and set again in NextQuestion, so knob presses and drags are ignored while
	/// feedback is showing.
	/// </summary>
	private bool EnableButton = true;

	public AudioSource Tens_SFX;
	public AudioSource Singles_SFX;
	public AudioSource Scan_SFX;
	public AudioSource NumberFlip_SFX;
	public AudioSource FeedBack_Correct;
	public AudioSource FeedBack_Wrong;

	// Use this for initialization
	void Start () 
	{
		myCam = UICamera.mainCamera;
		
		for (int i = 0; i < Knobs.Length; i++)
		{
			// -2 degrees reads back from eulerAngles as 358, which the digit formula in Update
			// turns into 0: (int)(358/360*10) = 9, and |9 - 9| = 0.
			Knobs[i].transform.eulerAngles = new Vector3(Knobs[i].transform.eulerAngles.x,Knobs[i].transform.eulerAngles.y, -2f);
			Labels[i].GetComponent<UILabel>().text = CurrentKnobValueVISUAL.ToString();
		}
		// The tens label is blank at zero, so a value below 10 shows as a single digit.
		Labels[0].GetComponent<UILabel> ().text = " ";
		
		oldAngle = new Vector3 (0, 0, 0);
		NewAngle = new Vector3 (0, 0, 0);
	}
	
	public void SubmitAnswer()
	{
		// Disabling the collider stops a second submit until NextQuestion re-enables it.
		SubmitButton.GetComponent<BoxCollider>().enabled = false;
		// The two branches differ only in sound, sprite, text and the correct flag;
		// submitAnswerData and NextQuestion read that flag later.
		if (TotalValue == shapeGenerator.Answer)
		{
			shapeGenerator.FeedBackAnimation.SetActive(true);
			FeedBack_Correct.PlayOneShot(FeedBack_Correct.clip);
			shapeGenerator.FeedBackAnimation.GetComponent<UI2DSprite>().sprite2D = shapeGenerator.CorrectSprite;
			shapeGenerator.FeedBackAnimation.GetComponentInChildren<UILabel>().text = GameSetting.GetLocalizedString("Well done");
			shapeGenerator.correct = true;
			EnableButton = false;
			StartCoroutine(NextQuestion());
		}
		else
		{
			shapeGenerator.FeedBackAnimation.SetActive(true);
			FeedBack_Wrong.PlayOneShot(FeedBack_Wrong.clip);
			shapeGenerator.FeedBackAnimation.GetComponent<UI2DSprite>().sprite2D = shapeGenerator.WrongSprite;
			shapeGenerator.FeedBackAnimation.GetComponentInChildren<UILabel>().text = GameSetting.GetLocalizedString("Uh oh");
			shapeGenerator.correct = false;
			EnableButton = false;
			StartCoroutine(NextQuestion());
		}
	}
	
	IEnumerator NextQuestion()
	{
		Debug.Log ("INFUNC");
		// The wait lets the feedback show before the answer is recorded; TotalValue still holds
		// the submitted sum because EnableButton blocks dragging.
		yield return new WaitForSeconds(1.5f);
		shapeGenerator.submitAnswerData ();
		yield return new WaitForSeconds(1f);
		shapeGenerator.DestroyAllShapes ();
		shapeGenerator.FeedBackAnimation.SetActive (false);
		// In accuracy mode one wrong answer ends the run, and the correct count is zeroed before
		// the result is calculated.
		if(shapeGenerator.correct == false && shapeGenerator.gameTypeID == GameSetting.GameTypeID.ACCURACY)
		{
			shapeGenerator.userCorrectCount = 0;
			shapeGenerator.CallEndGame();
			yield break;
		}
		// Index 4 is the fifth question; after it is answered the game ends instead of loading
		// another.
		if(shapeGenerator.currentQID != 4)
		{
			// During the tutorial currentQID stays put, so the same question is loaded and spawned
			// again; if submitAnswerData has just cleared the tutorial flag, this round does
			// advance.
			if (shapeGenerator.bool_TutorialBool == false) {
				shapeGenerator.currentQID++;
			}
			shapeGenerator.DataAssignning ();
			shapeGenerator.StartGenerateShape ();
			shapeGenerator.ShowQuestion ();
			// Returns the dials to their Start state: both values 0, tens label blank, units label
			// 0, and both knobs at -2 degrees (digit 0).
			SingleValue = 0;
			Tensvalue = 0;
			//reset knob angles
			Labels[0].GetComponent<UILabel>().text = " ";
			Labels[1].GetComponent<UILabel>().text = "0";
			
			Knobs[0].transform.eulerAngles = new Vector3 (0, 0, -2f);
			Knobs[1].transform.eulerAngles = new Vector3 (0, 0, -2f);
			
			SubmitButton.GetComponent<BoxCollider>().enabled = true;
			EnableButton = true;

			Debug.Log("DONE!");
			
		}
		else if(shapeGenerator.currentQID == 4)
		{
			shapeGenerator.CallEndGame();
			Debug.Log("ENDGAME");
		}
		
		
		
	}
	
	public void PlaySFXScanButton()
	{
		Scan_SFX.PlayOneShot(Scan_SFX.clip);
	}
	
		
	// Update is called once per frame
	void Update () 
	{
		if (SelectedKnob == Knobs[0] && CurrentKnobValueVISUAL == 0)
		{
			SelectedLabel.GetComponent<UILabel>().text = " ";
		}
		if(EnableButton == true)
		{
			if(Input.GetMouseButtonDown(0))
			{
				Ray ray = myCam.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if(Physics.Raycast(ray, out hit))
				{
					for(int i = 0; i < Knobs.Length; i++)
					{
						if(hit.collider.gameObject == Knobs[i])
						{
							//get knob screen position
							screenPos = myCam.WorldToScreenPoint(Knobs[i].transform.position);
							//calculate offset from point of mouse click to turning knob pos
							
							Vector2 offset = Input.mousePosition - screenPos;
							// Example: with the knob's right vector at 90 degrees and the press at
							// 0 degrees from its centre, the offset is 90. A drag to 30 degrees
							// then sets the knob to 120, so it turns by the same 30 degrees the
							// pointer moved instead of snapping to the pointer.
							angleOffset = (Mathf.Atan2(Knobs[i].transform.right.y, Knobs[i].transform.right.x) - Mathf.Atan2(offset.y, offset.x)) * Mathf.Rad2Deg;
							
							EnableDrag = true;
							SelectedKnob = Knobs[i];
							
							NewAngle = SelectedKnob.transform.eulerAngles;
							
							SelectedLabel = Labels[i];
						}
					}
				}
			}
			
			// The knob only turns while the ray still hits it; if the pointer slides off, the knob
			// holds its angle until the pointer returns or the button is released.
			if(Input.GetMouseButton(0) && EnableDrag == true)
			{
				Ray ray = myCam.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				//check if mouse is over knob
				if(Physics.Raycast(ray, out hit))
				{
					if(hit.collider.gameObject == SelectedKnob)
					{
						Vector2 offset = Input.mousePosition - screenPos; //get difference in vector between input mouse and object screen pos
						float angle = Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg; //calculate angle between both points
						
						SelectedKnob.transform.eulerAngles = new Vector3(0,0,angle + angleOffset); //set knob Z angle in euler angle to between the mouse point - world pos
						
						NewAngle = SelectedKnob.transform.eulerAngles;
						
						// Example: 90 degrees gives (int)2.5 = 2, and |2 - 9| = 7. Any angle from
						// 0 up to 36 gives 9, and larger angles give smaller digits.
						CurrentKnobValueVISUAL = Mathf.Abs(((int)(SelectedKnob.transform.eulerAngles.z/360*10))-9); //convert angle to 0-9 number
						SelectedLabel.GetComponent<UILabel>().text = CurrentKnobValueVISUAL.ToString();

						if(SelectedKnob == Knobs[0] && CurrentKnobValueVISUAL == 0)
						{
							SelectedLabel.GetComponent<UILabel>().text = " ";
						}

					}
				}

				// This runs even when the ray missed, so the value stays at the last digit
				// reached.
				if(SelectedKnob == Knobs[0])
				{
					Tensvalue = CurrentKnobValueVISUAL*10;
				}
				else if(SelectedKnob == Knobs[1])
				{
					SingleValue = CurrentKnobValueVISUAL;
				}
			}
		}
			
		// This sits outside the EnableButton check, so a release always ends the drag.
		if(Input.GetMouseButtonUp(0))
		{
			EnableDrag = false;
			SelectedKnob = null;
		}
		
		// Plays the flip sound each time the displayed digit changes, whichever knob changed it.
		if(CurrentKnobValueVISUAL != OldKnobVal)
		{
			NumberFlip_SFX.PlayOneShot(NumberFlip_SFX.clip);
			OldKnobVal = CurrentKnobValueVISUAL;
		}
		
		// After release SelectedKnob is null, so an angle change then plays no turning sound.
		if(NewAngle != oldAngle)
		{
			if(SelectedKnob == Knobs[0])
			{
				if(Tens_SFX.isPlaying == false)
				{
					Tens_SFX.Play();
					
				}
			}
			else if(SelectedKnob == Knobs[1])
			{
				if(Singles_SFX.isPlaying == false)
				{
					Singles_SFX.Play();
				}
			}
			
			// Records the angle last read from the selected dial. This
			// runs only while NewAngle differs from oldAngle.
			oldAngle = NewAngle;
		}
						
		// Range 0 to 99; for example, tens digit 3 and units digit 7 give 30 + 7 = 37.
		TotalValue = Tensvalue + SingleValue;

	}
	
	
}
