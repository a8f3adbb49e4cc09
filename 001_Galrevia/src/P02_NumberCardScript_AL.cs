/*
 * Drives one number card in a card-picking game. It holds the card's value, slides the card onto
 * the screen, forwards clicks to the manager its flags select, and reveals or hides the card at
 * the end. SetCardValueByInt records the value, and ActivateCardToScreen tweens the card in and
 * enables its collider. OnClickCard disables the card and passes its value to a manager.
 * DisplayCorrectCard uses the flag set by SetIsCorrectCard to grow or shrink the card, and
 * ResetCardPositionAndParent returns it to its starting parent and position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P02_NumberCardScript_AL : MonoBehaviour 
{
    /// <summary>
    /// Only the first true flag, checked in the order is504, is505, is103Testing, is157, receives
    /// clicks. With none set, a click only deactivates the card.
    /// </summary>
    public bool is504;
    public bool is505;
    public bool is103Testing;
    public bool is157;

    public bool isActive;
    
    /// <summary>
    /// Each member's underlying value equals the number it names, so SetCardValueByInt maps the
    /// integers 0 to 20 one to one.
    /// </summary>
    public enum CardValue
	{
        ZERO,
        ONE,
        TWO,
        THREE,
        FOUR,
        FIVE,
        SIX,
        SEVEN,
        EIGHT,
        NINE,
        TEN, 
        ELEVEN,
        TWELVE,
        THIRDTEEN,
        FORTEEN,
        FIFTEEN,
        SIXTEEN, 
        SEVENTEEN,
        EIGHTEEN,
        NINTEEN,
        TWENTY
	};

    public CardValue currentCardValue;

    

    /// <summary>
    /// Set together with currentCardValue by SetCardValueByInt. This integer, not the enum, is what
    /// OnClickCard sends to the manager.
    /// </summary>
    public int cardIntValue;

    /// <summary>
    /// cardParent and initialPosition are where ResetCardPositionAndParent puts the card back.
    /// initialPosition and targetPosition are the start and end points of the slide-in tween.
    /// </summary>
    public GameObject cardParent, initialPosition, targetPosition;

    /// <summary>
    /// Cleared on reset. DisplayCorrectCard checks it to decide whether the card grows to full size
    /// or shrinks away.
    /// </summary>
    public bool isCorrectCard;

    public P02_SpaceShuttle_K_504_ScriptManager ss504ScriptManager;
    public P02_SpaceShuttle_K_505_ScriptManager ss505ScriptManager;
    public P02_SpaceTaxiNoTimer_ScriptManager st103TestingScriptManager;
    public P02_GameManager_157_AL gameManager157AL;

    // Start is called before the first frame update
    void Start ()
    {
        
    }

    /// <summary>
    /// Toggles clickability through the 2D collider. Turning the card on also restores the white
    /// tint, while turning it off leaves the colour as it is.
    /// </summary>
    public void ActivateCard (bool in_isActive)
    {
        this.isActive = in_isActive;
        this.gameObject.GetComponent<BoxCollider2D>().enabled = in_isActive;

        if (in_isActive == true)
        {
            this.gameObject.GetComponent<UI2DSprite> ().color = Color.white;
        }
    }


    /// <summary>
    /// Reparents before setting localPosition, since localPosition is relative to the parent. The
    /// colour tween is stopped before the white reset so it cannot tint the card again.
    /// </summary>
    public void ResetCardPositionAndParent ()
	{
        this.gameObject.transform.parent = this.cardParent.transform;
        this.gameObject.transform.localPosition = this.initialPosition.transform.localPosition;
        this.gameObject.GetComponent<TweenColor>().enabled = false;
        this.gameObject.GetComponent<UI2DSprite> ().color = Color.white;
        this.isCorrectCard = false;
    }


    /// <summary>
    /// Accepts 0 to 20. Any other value is logged and leaves currentCardValue unchanged, while
    /// cardIntValue still takes the new number: 25 gives cardIntValue 25 alongside the previous
    /// enum value.
    /// </summary>
    public void SetCardValueByInt (int in_value)
	{
        this.cardIntValue = in_value;

        switch (in_value)
		{
            case 0:
                {
                    this.currentCardValue = CardValue.ZERO;
                    break;
                }
            case 1:
                {
                    this.currentCardValue = CardValue.ONE;
                    break;
                }
            case 2:
                {
                    this.currentCardValue = CardValue.TWO;
                    break;
                }
            case 3:
                {
                    this.currentCardValue = CardValue.THREE;
                    break;
                }
            case 4:
                {
                    this.currentCardValue = CardValue.FOUR;
                    break;
                }
            case 5:
                {
                    this.currentCardValue = CardValue.FIVE;
                    break;
                }
            case 6:
                {
                    this.currentCardValue = CardValue.SIX;
                    break;
                }
            case 7:
                {
                    this.currentCardValue = CardValue.SEVEN;
                    break;
                }
            case 8:
                {
                    this.currentCardValue = CardValue.EIGHT;
                    break;
                }
            case 9:
                {
                    this.currentCardValue = CardValue.NINE;
                    break;
                }
            case 10:
                {
                    this.currentCardValue = CardValue.TEN;
                    break;
                }
            case 11:
                {
                    this.currentCardValue = CardValue.ELEVEN;
                    break;
                }
            case 12:
                {
                    this.currentCardValue = CardValue.TWELVE;
                    break;
                }
            case 13:
                {
                    this.currentCardValue = CardValue.THIRDTEEN;
                    break;
                }
            case 14:
                {
                    this.currentCardValue = CardValue.FORTEEN;
                    break;
                }
            case 15:
                {
                    this.currentCardValue = CardValue.FIFTEEN;
                    break;
                }
            case 16:
                {
                    this.currentCardValue = CardValue.SIXTEEN;
                    break;
                }
            case 17:
                {
                    this.currentCardValue = CardValue.SEVENTEEN;
                    break;
                }
            case 18:
                {
                    this.currentCardValue = CardValue.EIGHTEEN;
                    break;
                }
            case 19:
                {
                    this.currentCardValue = CardValue.NINTEEN;
                    break;
                }
            case 20:
                {
                    this.currentCardValue = CardValue.TWENTY;
                    break;
                }
            default:
                {
                    Debug.Log ("error in setting card value");
                    break;
                }
        }
	}


    public void OffTweenPosition ()
	{
        this.gameObject.GetComponent<TweenPosition>().enabled = false;
    }

    public void ActivateCardToScreen ()
    {
        StartCoroutine (StartMoveCardAnimation());
    }

    /// <summary>
    /// Deactivating first disables the collider, so later taps on this card are not forwarded to
    /// the manager again.
    /// </summary>
    public void OnClickCard ()
	{
        this.ActivateCard (false);
        if (this.is504)
        {
            this.ss504ScriptManager.ClickedCard(this.cardIntValue, this.gameObject);
        }
        else if (this.is505)
        {
            this.ss505ScriptManager.ClickedCard(this.cardIntValue, this.gameObject);
        }
        else if (this.is103Testing)
        {
            this.st103TestingScriptManager.ClickedCard(this.cardIntValue, this.gameObject);
        }
        else if (this.is157)
        {
            this.gameManager157AL.ClickedCard(this.cardIntValue, this.gameObject);
        }
    }

    /// <summary>
    /// Resets scale and tint, then replays a 0.3 s BounceIn tween from initialPosition to
    /// targetPosition. The 0.5 s wait leaves the tween time to finish before it is switched off and
    /// the card becomes clickable.
    /// </summary>
    IEnumerator StartMoveCardAnimation ()
	{
        this.gameObject.transform.localScale = Vector3.one;
        this.gameObject.GetComponent<UI2DSprite>().color = Color.white;
        TweenPosition tweenToTarget = this.gameObject.GetComponent<TweenPosition>();
        tweenToTarget.from = initialPosition.transform.localPosition;
        tweenToTarget.to = targetPosition.transform.localPosition;
        tweenToTarget.duration = 0.3f;
        tweenToTarget.method = UITweener.Method.BounceIn;
        // Rewinds the tween so it starts from its from point even if it has run before.
        tweenToTarget.ResetToBeginning();
        tweenToTarget.enabled = true;
        yield return new WaitForSeconds(0.5f);
        tweenToTarget.enabled = false;
        ActivateCard (true);
    }

    public void SetIsCorrectCard(bool in_isCorrect) {
        this.isCorrectCard = in_isCorrect;
    }

    /// <summary>
    /// Both branches first make the card unclickable.
    /// </summary>
    public void DisplayCorrectCard() {
        ActivateCard(false);
        if (isCorrectCard)
        {
            // Zero scale plus SetActive lets the correct card pop from nothing to full size over
            // 0.3 s, with its colour tween turned on.
            this.gameObject.transform.localScale = Vector3.zero;
            this.gameObject.SetActive(true);
            TweenScale.Begin(this.gameObject, 0.3f, Vector3.one).method = UITweener.Method.EaseInOut;
            gameObject.GetComponent<TweenColor>().enabled = true;
        }
        else
        {
            // Wrong cards shrink to zero scale over 0.3 s but remain active.
            TweenScale.Begin(this.gameObject, 0.3f, Vector3.zero).method = UITweener.Method.EaseInOut;
        }
    }
}
