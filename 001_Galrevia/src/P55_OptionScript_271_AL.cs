/*
 * Drives a draggable answer option: 2D trigger callbacks track which slot colliders tagged "Left"
 * or "Right" it overlaps, and CheckIsPlaceWhere turns that set into a left, right or center flag.
 * On release, OnReleaseOption reads those flags and either reports the placement to the game
 * manager or tweens the option back to its question position. SetUpOption must run before
 * dragging, because it assigns questionPosition, which the return path and PutOptionInScreen read,
 * and it resets the overlap list and flags left from the previous question. ShowCorrectOption and
 * SetUpAnswerOption place the option at the position given to SetUpCorrectPosition.
 */
using System.Collections.Generic;
using UnityEngine;

public class P55_OptionScript_271_AL : MonoBehaviour
{
    public GameObject optionPanel;
    public GameObject valueLabelObject;
    public GameObject optionSpriteObject;
    public GameObject optionParticle;
    public GameObject questionPosition;
    public GameObject slotPosition;

    public Vector3 correctPosition;
    public string optionShapeString;

    /// <summary>
    /// Holds only objects tagged Left or Right, with no duplicates; CheckIsPlaceWhere reads only
    /// its count and, for a single entry, that entry's tag.
    /// </summary>
    public List<GameObject> collidedObjectList = new List<GameObject>();

    public bool isPlacingLeft;
    public bool isPlacingRight;
    public bool isPlacingCenter;
    /// <summary>
    /// Becomes true once the manager has been told of a placement, so RemoveOptionAnswer is called
    /// only for an option that was actually placed.
    /// </summary>
    public bool isPlacedAnswer;

    public int optionIndex;

    public P55_GameManager_271_AL gameManager271AL;

    void Start()
    {
        
    }

    void OnTriggerEnter2D(Collider2D in_object)
    {
        if (in_object.gameObject.tag == "Left" || in_object.gameObject.tag == "Right")
        {
            // The Contains check keeps a repeated enter event from adding the same slot twice and
            // skewing the count.
            if (!collidedObjectList.Contains(in_object.gameObject))
            {
                Debug.Log("is touching slot: " + in_object.gameObject.name);
                collidedObjectList.Add(in_object.gameObject);
                CheckIsPlaceWhere();
            }
        }
    }

    void OnTriggerExit2D(Collider2D in_object)
    {
        if (in_object.gameObject.tag == "Left" || in_object.gameObject.tag == "Right")
        {
            // Only slots that were recorded are removed, so an exit without a matching enter
            // leaves the flags untouched.
            if (collidedObjectList.Contains(in_object.gameObject))
            {
                collidedObjectList.Remove(in_object.gameObject);
                CheckIsPlaceWhere();
            }
        }
    }

    public void OnPressOption()
    {
        // Lifts the panel above its resting depth of 15 while the option is held; OnReleaseOption
        // sets it back to 15.
        optionPanel.GetComponent<UIPanel>().depth = 18;
        // Grows the option from its 0.7 resting scale to full size while it is held.
        TweenScale.Begin(this.gameObject, 0.1f, new Vector3(1.0f, 1.0f, 1.0f));
    }

    public void OnReleaseOption()
    {
        // Each placement branch requires exactly one of the three flags to be set, which is the
        // state CheckIsPlaceWhere produces for counts of 0, 1 or 2.
        if (isPlacingLeft && !isPlacingRight && !isPlacingCenter)
        {
            gameManager271AL.PlacingOptionAtLeft(this.gameObject, optionShapeString, optionIndex);

            isPlacedAnswer = true;

            isPlacingLeft = true;
            isPlacingRight = false;
            isPlacingCenter = false;

            optionParticle.SetActive(true);
            optionParticle.GetComponent<ParticleSystem>().Play();
        }
        else if (!isPlacingLeft && isPlacingRight && !isPlacingCenter)
        {

            gameManager271AL.PlacingOptionAtRight(this.gameObject, optionShapeString, optionIndex);

            isPlacedAnswer = true;

            isPlacingLeft = false;
            isPlacingRight = true;
            isPlacingCenter = false;

            optionParticle.SetActive(true);
            optionParticle.GetComponent<ParticleSystem>().Play();
        }
        else if (!isPlacingLeft && !isPlacingRight && isPlacingCenter)
        {
            gameManager271AL.PlacingOptionAtCenter(this.gameObject, optionShapeString, optionIndex);

            isPlacedAnswer = true;

            isPlacingLeft = false;
            isPlacingRight = false;
            isPlacingCenter = true;

            optionParticle.SetActive(true);
            optionParticle.GetComponent<ParticleSystem>().Play();
        }
        else if (!isPlacingLeft && !isPlacingRight && !isPlacingCenter)
        { // not over any slot

            // Over no slot, the option snaps back to its question spot at the 0.7 resting scale.
            // If it had been placed before, the manager is told to drop that answer.
            TweenPosition.Begin(this.gameObject, 0.1f, questionPosition.transform.localPosition);
            TweenScale.Begin(this.gameObject, 0.1f, new Vector3(0.7f, 0.7f, 1.0f));

            if (isPlacedAnswer)
            {
                isPlacedAnswer = false;
                gameManager271AL.RemoveOptionAnswer(this.gameObject);
            }
        }
        optionPanel.GetComponent<UIPanel>().depth = 15;
    }

    public void SetUpOption(string in_optionShapeString, GameObject in_questionPosition, Sprite in_optionSprite)
    {
        optionShapeString = in_optionShapeString;
        questionPosition = in_questionPosition;

        optionSpriteObject.GetComponent<UI2DSprite>().sprite2D = in_optionSprite;
        // MakePixelPerfect sizes the sprite to its native pixels, and the next line enlarges that
        // by 1.5.
        optionSpriteObject.GetComponent<UI2DSprite>().MakePixelPerfect();

        optionSpriteObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.0f);

        collidedObjectList.Clear();
        slotPosition = null;

        isPlacingLeft = false;
        isPlacingRight = false;
        isPlacingCenter = false;

        isPlacedAnswer = false;
    }

    public void SetUpOptionIndex(int in_optionIndex)
    {
        optionIndex = in_optionIndex;
    }

    public void SetUpCorrectPosition(Vector3 in_correctPosition)
    {
        correctPosition = in_correctPosition;
        // Hides the particle until a placement or ShowCorrectOption turns it on again.
        optionParticle.SetActive(false);
    }

    public void SetUpSlotPosition(GameObject in_slotPosition)
    {
        slotPosition = in_slotPosition;
    }

    void CheckIsPlaceWhere()
    {
        // For example, overlapping only a Right slot sets isPlacingRight and clears the other two
        // flags.
        if (collidedObjectList.Count == 1)
        {
            isPlacingCenter = false;

            if (collidedObjectList[0].tag == "Left")
            {
                isPlacingLeft = true;
                isPlacingRight = false;
            }
            else if (collidedObjectList[0].tag == "Right")
            {
                isPlacingLeft = false;
                isPlacingRight = true;
            }
            else
            {
                Debug.Log("got error when check is place where");
            }
        }
        else if (collidedObjectList.Count == 2)
        {
            isPlacingLeft = false;
            isPlacingRight = false;
            isPlacingCenter = true;
        }
        else if (collidedObjectList.Count == 0)
        {
            isPlacingLeft = false;
            isPlacingRight = false;
            isPlacingCenter = false;
        }
    }

    public void PutOptionOutScreen()
    {
        // Moves the option 2000 units to the left to hide it; PutOptionInScreen brings it back to
        // questionPosition.
        this.gameObject.transform.localPosition = new Vector3(-2000.0f, 0.0f, 0.0f);
    }

    public void PutOptionInScreen()
    {
        this.gameObject.transform.localPosition = questionPosition.transform.localPosition;
    }
    
    public void PutOptionBackSlot()
    {
        // slotPosition is null after SetUpOption until SetUpSlotPosition assigns it.
        TweenPosition.Begin(this.gameObject, 0.1f, slotPosition.transform.localPosition);
    }

    public void ShowCorrectOption()
    {
        this.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);

        // A zero correctPosition is treated as unset, so the option falls back to its question
        // position.
        if (correctPosition == Vector3.zero)
        {
            this.gameObject.transform.localPosition = questionPosition.transform.localPosition;
        }
        else
        {
            this.gameObject.transform.localPosition = correctPosition;
        }

        optionParticle.SetActive(true);
        optionParticle.GetComponent<ParticleSystem>().Play();
        // Fades alpha from 1 to 0 over 0.2 seconds after the particle starts.
        TweenAlpha.Begin(this.gameObject, 0.2f, 1.0f, 0.0f).method = UITweener.Method.EaseInOut;
    }

    public void SetUpAnswerOption(Sprite in_optionSprite)
    {
        optionSpriteObject.GetComponent<UI2DSprite>().sprite2D = in_optionSprite;
        optionSpriteObject.GetComponent<UI2DSprite>().MakePixelPerfect();

        // Same scale and position as ShowCorrectOption, but with no zero fallback, particle or
        // fade.
        this.gameObject.transform.localPosition = correctPosition;
        this.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
    }
}
