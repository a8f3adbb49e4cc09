/*
 * Drives one draggable fraction option: it shows the option as a fraction, a whole number or a
 * partly coloured slide, and decides where the option goes when it is released. SetUpOptionSlide
 * builds the display. SetPositionObject must supply the question position before PutOptionOnScreen
 * or a failed release uses it. Trigger callbacks set isPlaceable while a collider tagged "Player"
 * overlaps. OnReleasingOption reads that flag to either snap to the answer position and hand this
 * object to wlScriptManager, or tween back.
 */
using UnityEngine;

public class P34_SlideObjectScript : MonoBehaviour 
{
    //-----------------------
	public GameObject optionSlidePanel;
	public GameObject optionColliderObject;
	//object
	public GameObject twoSlideParent;
	public GameObject threeSlideParent;
	public GameObject fourSlideParent;
	public GameObject sixSlideParent;
	public GameObject eightSlideParent;
	/// <summary>
	/// Each pieces array holds the sprites of the slide under the matching parent, and its length
	/// equals that slide's denominator.
	/// </summary>
	public GameObject[] twoSlidePiecesArray = new GameObject[2];
	public GameObject[] threeSlidePiecesArray = new GameObject[3];
	public GameObject[] fourSlidePiecesArray = new GameObject[4];
	public GameObject[] sixSlidePiecesArray = new GameObject[6];
	public GameObject[] eightSlidePiecesArray = new GameObject[8];
    public GameObject fractionLabelsParent;
    public GameObject denomenatorLabelObject;
    public GameObject numenaratorLabelObject;
    public int denomenatorValue;
    public int numeratorOrWholeNumberValue;
    public GameObject wholeNumberLabelParent;
    public GameObject wholeNumberLabelObject;
	//position
	public GameObject initialPositionObject;
	public GameObject answerPositionObject;
	public GameObject questionPositionObject;
	public GameObject currentSlideParent;
	//other
	public GameObject[] currentPiecesArray;
	/// <summary>
	/// Set only by the trigger callbacks, and cleared again after a successful drop.
	/// </summary>
	public bool isPlaceable;
    public P34_ScriptManager_209 wlScriptManager;
    //-----------------------
	// Use this for initialization
	void Start () 
	{
		
	}

	// Update is called once per frame
	void Update () 
	{
		
	}

	public void OnPressingOption()
	{
		// Depth 15 is above the resting depth of 10 set elsewhere in this class, so the held
		// option draws over the others.
		optionSlidePanel.GetComponent<UIPanel>().depth = 15;
	}

	public void OnReleasingOption()
	{
		if(isPlaceable == true)
		{
            // The snap copies localPosition, so it happens before the manager is told of the
            // submission.
            optionColliderObject.transform.localPosition = answerPositionObject.transform.localPosition;
            wlScriptManager.OnClickSubmitButton(this.gameObject);            
			// The depth is left at 15 on this path; PutOptionOnScreen or SetUpOptionSlide brings
			// it back to 10.
			isPlaceable = false;
		}
		else
		{
			optionSlidePanel.GetComponent<UIPanel>().depth = 10;
			// Slides back to the question position over 0.1 seconds instead of jumping there.
			TweenPosition.Begin(optionColliderObject,0.1f,questionPositionObject.transform.localPosition); 
		}
	}//end of mehtod: On Releasing Option

	/// <summary>
	/// Only colliders tagged "Player" count; any other overlap leaves isPlaceable unchanged.
	/// </summary>
	void OnTriggerEnter2D(Collider2D in_collider)
	{
		if(in_collider.gameObject.tag == "Player")
		{
			isPlaceable = true;
		}     	
	}

	void OnTriggerExit2D(Collider2D in_collider)
	{
		if(in_collider.gameObject.tag == "Player")
		{
			isPlaceable = false;
        }     	
	}

	public void SetUpOptionSlide(	int in_denomenator, 
									int in_numeratorOrWholeNumber,
									bool in_isRandomizeSlide,
									bool in_isRotation,
									int in_displayMethodID,
                                    Color in_slidedColor)
    {
        // Hides every display and greys every piece first, so only the mode chosen below ends up
        // visible and no colours remain from an earlier setup.
        OffAllDisplayFractionParentAndResetSlideColor();
        optionSlidePanel.GetComponent<UIPanel>().depth = 10;
        denomenatorValue = in_denomenator;
        numeratorOrWholeNumberValue = in_numeratorOrWholeNumber;
        // Identity rotation by default, so a slide set up without rotation also loses any angle
        // left from an earlier call.
        Quaternion r = Quaternion.Euler(0,0,0);
        if (in_displayMethodID == 1) //display as fraction
        {
            DisplayStringThroughLabelObject(denomenatorLabelObject, in_denomenator.ToString());
            DisplayStringThroughLabelObject(numenaratorLabelObject, in_numeratorOrWholeNumber.ToString());
            fractionLabelsParent.SetActive(true);
        }
        else if (in_displayMethodID == 2) //display as integer
        {
            DisplayStringThroughLabelObject(wholeNumberLabelObject , in_numeratorOrWholeNumber.ToString());
            wholeNumberLabelParent.SetActive(true);
        }
        else if (in_displayMethodID == 3)//display as a slide
        {
            // Display method 3 supports only denominators 2, 3, 4, 6 and 8; any other value only
            // logs.
            currentPiecesArray = new GameObject[in_denomenator];
            switch(in_denomenator)
			{
				case 2:
					currentSlideParent = twoSlideParent;
                    currentPiecesArray = twoSlidePiecesArray;
					break;
				case 3:
					currentSlideParent = threeSlideParent;
                    currentPiecesArray = threeSlidePiecesArray;
					break;
				case 4:
					currentSlideParent = fourSlideParent;
                    currentPiecesArray = fourSlidePiecesArray;
					break;    	
				case 6:
					currentSlideParent = sixSlideParent;
                    currentPiecesArray = sixSlidePiecesArray;
					break;
				case 8:
					currentSlideParent = eightSlideParent;
                    currentPiecesArray = eightSlidePiecesArray;
					break;
				default:
					Debug.Log("undefined denomenator value");
					break;
			}
            if (in_isRandomizeSlide) // randomize where the colored box should be.
            {
                // Entries start at -1 because -1 can never equal a drawn index, which is always in
                // 0 to denominator - 1.
                int[] tempIntArray = new int[in_numeratorOrWholeNumber];
                for (int i = 0; i < in_numeratorOrWholeNumber; i++)
                {
                    tempIntArray[i] = -1;//initialized with scrap number first.
                }
                tempIntArray[0] = Random.Range(0, in_denomenator);
                if (in_numeratorOrWholeNumber > 1)
                {
                    int currentArrayPosition = 1;
                    bool toRedo = false;
                    // Redraws until there are numerator distinct indices, so the numerator must be
                    // no larger than the denominator or no further distinct value exists. Example
                    // with 3 of 4: [2,-1,-1], a draw of 2 conflicts and is redrawn, a 0 gives
                    // [2,0,-1], and a 3 gives [2,0,3].
                    do
                    {
                        toRedo = false;
                        int currentRerandomizedInt = Random.Range(0, in_denomenator);
                        for (int i = 0; i < in_numeratorOrWholeNumber; i++)
                        {
                            if (currentRerandomizedInt == tempIntArray[i]) //conflict, need to redo randomization
                            {
                                toRedo = true;
                                break;
                            }
                        }
                        if (toRedo == false) //random number doe not conflict, put into array and increment
                        {
                            tempIntArray[currentArrayPosition] = currentRerandomizedInt;
                            currentArrayPosition++;
                        }
                    } while (currentArrayPosition < in_numeratorOrWholeNumber);

                }
                for (int i = 0; i < in_numeratorOrWholeNumber; i++)
                {
                    // Colours the pieces whose indices were drawn, in the example pieces 2, 0 and
                    // 3.
                    currentPiecesArray[tempIntArray[i]].GetComponent<UI2DSprite>().color = in_slidedColor;
                }
            }
            else //not randomize
            {
                for (int i = 0; i < in_numeratorOrWholeNumber; i++)
                {
                    // Without randomizing, the first numerator pieces are coloured, for 3 of 4
                    // pieces 0, 1 and 2.
                    currentPiecesArray[i].GetComponent<UI2DSprite>().color = in_slidedColor;
                }
            }

            if (in_isRotation) // randomize slide rotation
            {
                // A float Random.Range gives an angle anywhere in 0 to 360 degrees around the z
                // axis.
                r = Quaternion.Euler(0,0,Random.Range(0f,360f));
            }
            currentSlideParent.transform.localRotation = r;
            currentSlideParent.SetActive(true);
		}
        Debug.Log(
            "finish set up option: " + this.gameObject.name
            + "with fraction: " + in_numeratorOrWholeNumber + "/" + in_denomenator
            + ", is display method: " + in_displayMethodID 
            + ", is randomize: " + in_isRandomizeSlide 
            + ", is rotation: " + in_isRotation);
	}//end method: SetUpOptionSlide

	public void SetPositionObject(GameObject in_positionObject)
	{
		// Stores the position that PutOptionOnScreen and a failed release both return the option
		// to.
		questionPositionObject = in_positionObject;
	}

	public void OffAllDisplayFractionParentAndResetSlideColor()
	{
		twoSlideParent.SetActive(false);
		threeSlideParent.SetActive(false);
		fourSlideParent.SetActive(false);
		sixSlideParent.SetActive(false);
		eightSlideParent.SetActive(false);
        fractionLabelsParent.SetActive(false);
        wholeNumberLabelParent.SetActive(false);

        
        // Every piece goes back to grey, which is the uncoloured state that SetUpOptionSlide
        // paints over.
        ResetSlideColor(twoSlidePiecesArray);
        ResetSlideColor(threeSlidePiecesArray);
        ResetSlideColor(fourSlidePiecesArray);
        ResetSlideColor(sixSlidePiecesArray);
        ResetSlideColor(eightSlidePiecesArray);
    }//end method: OffAllDisplayFractionParentAndResetSlideColor

    public void PutOptionOnScreen()
    {
        // Places the option at once with no tween, resets the depth and re-enables its collider.
        optionColliderObject.transform.localPosition = questionPositionObject.transform.localPosition;
        optionSlidePanel.GetComponent<UIPanel>().depth = 10;
        OnOffCollider(true);
    }//end method: PutOptionOnScreen

    private void DisplayStringThroughLabelObject(GameObject in_labelObject,string in_labelText)
    {
        in_labelObject.GetComponent<UILabel>().text = in_labelText;
    }

    private void ResetSlideColor(GameObject[] in_objectArray)
    {
        foreach(GameObject item in in_objectArray)
        {
            item.GetComponent<UI2DSprite>().color = Color.grey;
        }
    }
	public void OnOffCollider(bool in_isOnOff)
	{
		// Toggles only the BoxCollider2D on optionColliderObject; the displayed sprites stay as
		// they are.
		optionColliderObject.GetComponent<BoxCollider2D>().enabled = in_isOnOff;
	}//end method: On Off Collider
}
