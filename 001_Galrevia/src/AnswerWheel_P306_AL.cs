using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnswerWheel_P306_AL : MonoBehaviour
{
    //Other Variables
    public int slotInt = 0;    //The current value of this Answer Wheel.
    /// <summary>
    /// The three labels show the previous, current and next multiple.
    /// </summary>
    public UILabel labelL,     //The left label.
                   labelM,     //The middle label.
                   labelR;     //The right label.

    float startPosX, endPosX;  //Tracker variables to calculate how much does
                               //  the player drag/swipe this UI element.

    public float valueOffsetMax = 25f;     //The value of how much sensitivity the
                                           //  swipe will be is. The higher this value
                                           //  is, the less sensitive it will be.

    AudioSource audioSource;
    TweenPosition tweenPos;
    public TweenAlpha tweenAlpha;

    /// <summary>
    /// Holds multiples 0 to 10 of the base number as text, for example base 3 gives 0, 3, 6 ... 30.
    /// </summary>
    public List<string> list_Ints = new List<string>();

    #region <!---- SELF-DEFINED METHODS ---->

    // Start is called before the first frame update
    void Start()
    {
        this.audioSource = this.GetComponent<AudioSource>();
        this.tweenPos = this.GetComponent<TweenPosition>();

        //Make sure the tween component is at its resting position.
        this.tweenPos.ResetToBeginning();
    }

    // Update is called once per frame
    void Update()
    {
        //Gets the end position if the player is currently dragging this UI element.
        if(Input.touchCount>0 || Input.GetMouseButton(0))   
        {
            // Reads the mouse position even for touch input, so the end point follows the pointer.
            this.endPosX = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition).x;
        }
    }

    public void Setup(int baseInt)
    {
        this.slotInt = 0;
        this.list_Ints.Clear();

        // With a base of zero or less the list stays empty, and SetTexts then reads index 0 of an
        // empty list.
        if (baseInt > 0)
        {
            for (int i = 0; i <= 10; i++)
            {
                    this.list_Ints.Add((baseInt * i).ToString());
            }
        }

        // Slot 0 shows the first multiple, with no left label.
        this.SetTexts();
    }

    public void SetTexts()
    {
        //Sets the left number.
        if (this.slotInt - 1 < 0)
        {
            this.labelL.text = null;
        }    
        else
        {
            this.labelL.text = this.list_Ints[this.slotInt - 1];
        }

        //Sets the right number.
        if (this.slotInt + 1 > this.list_Ints.Count - 1)
        {
            this.labelR.text = null;
        }
        else {
            this.labelR.text = this.list_Ints[this.slotInt + 1];
        }

        //Sets the middle/current number.
        this.labelM.text = this.list_Ints[this.slotInt];
    }

    public void OnDrag_Start()
    {
        this.startPosX = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition).x;
    }

    /// <summary>
    /// Swipes shorter than valueOffsetMax, or made during another submit, change nothing.
    /// </summary>
    public void OnDrag_End()
    {
        if(!GameManager_P306_AL.bool_Submitting) {
            //We check if the absolute value of the difference between the two x-positions exceeds the value offset sensitivity we defined earlier.
            //If so, then we perform the check on where the player has swiped the index number.
            if (Mathf.Abs(this.startPosX - this.endPosX) > this.valueOffsetMax)
            {
                // The flag is set before the slot moves and is cleared again either at the end of
                // the list or after the tween finishes.
                GameManager_P306_AL.bool_Submitting = true;

                //If the difference between startPosX and endPosX is greater than 0
                //  then the player swiped right to left.
                if (this.startPosX - this.endPosX > 0)
                {
                    // The tween slides 510 units away from where a swipe starts; SetTexts swaps
                    // the labels only after it finishes.
                    this.tweenPos.to = new Vector2(-510, this.tweenPos.from.y);

                    if (this.slotInt < this.list_Ints.Count - 1)
                    {
                        this.slotInt += 1;
                        StartCoroutine(this.OnDrag_End_IEnum());
                    }
                    else
                    {
                        GameManager_P306_AL.bool_Submitting = false;
                    }
                        
                }
                //Else the player swiped left to right.
                else
                {
                    this.tweenPos.to = new Vector2(510, this.tweenPos.from.y);
                    
                    if (this.slotInt > 0)
                    {
                        this.slotInt -= 1;
                        StartCoroutine(this.OnDrag_End_IEnum());
                    }
                    else
                    {
                        GameManager_P306_AL.bool_Submitting = false;
                    }
                }

            }
        }

    }

    /// <summary>
    /// Labels update after the tween duration, and then the tween resets so the wheel snaps back
    /// showing the new numbers.
    /// </summary>
    IEnumerator OnDrag_End_IEnum()
    {
        //SFX Play.
        this.audioSource.Stop();
        this.audioSource.Play();

        //Play a tween animation.
        this.tweenPos.PlayForward();
        yield return new WaitForSeconds(tweenPos.duration);

        this.SetTexts();
        this.tweenPos.ResetToBeginning();

        GameManager_P306_AL.bool_Submitting = false;
    }
    #endregion
}
