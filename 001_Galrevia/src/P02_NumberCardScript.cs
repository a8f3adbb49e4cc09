/*
 * Holds one number card (an integer from 0 to 20 plus a matching enum value) that slides onto the
 * screen and forwards clicks to a manager. ActivateCardToScreen bounces the card from
 * initialPosition to targetPosition and then makes it clickable. OnClickCard passes cardIntValue
 * and the card object to the first manager whose flag is set. DisplayCorrectCard reads the flag
 * from SetIsCorrectCard, so that flag must be set before it runs: it grows and colour-tweens the
 * correct card and shrinks the others. ResetCardPositionAndParent returns the card to its start
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P02_NumberCardScript : MonoBehaviour
{
    public enum CardValue
    {
        ZERO = 0,
        ONE = 1,
        TWO = 2,
        THREE = 3,
        FOUR = 4,
        FIVE = 5,
        SIX = 6,
        SEVEN = 7,
        EIGHT = 8,
        NINE = 9,
        TEN = 10,
        ELEVEN = 11,
        TWELVE = 12,
        THIRDTEEN = 13,
        FORTEEN = 14,
        FIFTEEN = 15,
        SIXTEEN = 16,
        SEVENTEEN = 17,
        EIGHTEEN = 18,
        NINTEEN = 19,
        TWENTY = 20,
    }

    /// <summary>
    /// OnClickCard tests these flags in this order, and only the first true one picks the manager.
    /// The matching manager reference below must be assigned, or the click call fails.
    /// </summary>
    public bool is504;
    public bool is505;
    public bool is103Testing;
    public bool is157;

    public bool isActive;
    public CardValue currentCardValue;

    public int cardIntValue;
    public GameObject cardParent;
    public GameObject initialPosition;
    public GameObject targetPosition;
    public bool isCorrectCard;

    public P02_SpaceShuttle_K_504_ScriptManager ss504ScriptManager;
    public P02_SpaceShuttle_K_505_ScriptManager ss505ScriptManager;
    public P02_SpaceTaxiNoTimer_ScriptManager st103TestingScriptManager;
    public P02_GameManager_157 gameManager157;

    private void Start()
    {
     
    }

    /// <summary>
    /// The 2D collider follows the active state, so only active cards can be clicked. Deactivating
    /// leaves the sprite colour as it is; only activating sets it back to white.
    /// </summary>
    public void ActivateCard(bool in_isActive)
    {
        isActive = in_isActive;
        GetComponent<BoxCollider2D>().enabled = in_isActive;

        if (in_isActive)
        {
            GetComponent<UI2DSprite>().color = Color.white;
        }
    }

    public void ResetCardPositionAndParent()
    {
        // The card is reparented first because localPosition is then read in cardParent's space.
        // This puts the card where initialPosition sits locally.
        gameObject.transform.parent = cardParent.transform;
        gameObject.transform.localPosition = initialPosition.transform.localPosition;

        // Stops any running colour tween and restores white, so a card highlighted by
        // DisplayCorrectCard looks normal again. The scale is not restored here.
        GetComponent<TweenColor>().enabled = false;
        GetComponent<UI2DSprite>().color = Color.white;
        isCorrectCard = false;
    }

    public void SetCardValueByInt(int in_value)
    {
        // cardIntValue is stored before the range check. For example, 21 sets cardIntValue to 21,
        // logs an error and leaves currentCardValue unchanged, so the two values can disagree.
        cardIntValue = in_value;
        switch (in_value)
        {
            case 0:
                currentCardValue = CardValue.ZERO;
                break;

            case 1:
                currentCardValue = CardValue.ONE;
                break;

            case 2:
                currentCardValue = CardValue.TWO;
                break;

            case 3:
                currentCardValue = CardValue.THREE;
                break;

            case 4:
                currentCardValue = CardValue.FOUR;
                break;

            case 5:
                currentCardValue = CardValue.FIVE;
                break;

            case 6:
                currentCardValue = CardValue.SIX;
                break;

            case 7:
                currentCardValue = CardValue.SEVEN;
                break;

            case 8:
                currentCardValue = CardValue.EIGHT;
                break;

            case 9:
                currentCardValue = CardValue.NINE;
                break;

            case 10:
                currentCardValue = CardValue.TEN;
                break;

            case 11:
                currentCardValue = CardValue.ELEVEN;
                break;

            case 12:
                currentCardValue = CardValue.TWELVE;
                break;

            case 13:
                currentCardValue = CardValue.THIRDTEEN;
                break;

            case 14:
                currentCardValue = CardValue.FORTEEN;
                break;

            case 15:
                currentCardValue = CardValue.FIFTEEN;
                break;

            case 16:
                currentCardValue = CardValue.SIXTEEN;
                break;

            case 17:
                currentCardValue = CardValue.SEVENTEEN;
                break;

            case 18:
                currentCardValue = CardValue.EIGHTEEN;
                break;

            case 19:
                currentCardValue = CardValue.NINTEEN;
                break;

            case 20:
                currentCardValue = CardValue.TWENTY;
                break;

            default:
                Debug.Log("error in setting card value");
                break;
        }
    }

    public void OffTweenPosition()
    {
        gameObject.GetComponent<TweenPosition>().enabled = false;
    }

    public void ActivateCardToScreen()
    {
        // The animation runs as a coroutine, so the card becomes clickable only about half a
        // second after this call returns.
        StartCoroutine(StartMoveCardAnimation());
    }

    public void OnClickCard()
    {
        if (is504)
        {
            // The manager receives the integer value, not currentCardValue.
            ss504ScriptManager.ClickedCard(cardIntValue, gameObject);
        }
        else if (is505)
        {
            ss505ScriptManager.ClickedCard(cardIntValue, gameObject);
        }
        else if (is103Testing)
        {
            st103TestingScriptManager.ClickedCard(cardIntValue, gameObject);
        }
        else if (is157)
        {
            gameManager157.ClickedCard(cardIntValue, gameObject);
        }
    }

    IEnumerator StartMoveCardAnimation()
    {
        // Resets the scale to full size, which undoes the zero scale left by DisplayCorrectCard on
        // cards that were not correct.
        gameObject.transform.localScale = Vector3.one;

        TweenPosition tweenToTarget = gameObject.GetComponent<TweenPosition>();

        tweenToTarget.from = initialPosition.transform.localPosition;
        tweenToTarget.to = targetPosition.transform.localPosition;
        tweenToTarget.duration = 0.3f;
        tweenToTarget.method = UITweener.Method.BounceIn;
        // Rewinds the tween so it plays again from initialPosition each time the card is shown.
        tweenToTarget.ResetToBeginning();
        tweenToTarget.enabled = true;

        // Waits 0.5 s, longer than the 0.3 s tween, so the bounce ends before the collider is
        // enabled.
        yield return new WaitForSeconds(0.5f);

        tweenToTarget.enabled = false;
        ActivateCard(true);
    }

    public void SetIsCorrectCard(bool in_isCorrect)
    {
        isCorrectCard = in_isCorrect;
    }

    public void DisplayCorrectCard()
    {
        // Clicking is turned off on every card first, whether it is correct or not.
        ActivateCard(false);

        if (isCorrectCard)
        {
            // The correct card starts at zero scale and is made active. It then grows to full size
            // over 0.3 s while its colour tween runs.
            gameObject.transform.localScale = Vector3.zero;
            gameObject.SetActive(true);

            TweenScale tweeen = TweenScale.Begin(gameObject, 0.3f, new Vector3(1f, 1f, 1f));
            tweeen.method = UITweener.Method.EaseInOut;

            gameObject.GetComponent<TweenColor>().enabled = true;
        }
        else
        {
            // Cards that are not correct shrink to zero but stay active objects.
            TweenScale tweeen = TweenScale.Begin(gameObject, 0.3f, new Vector3(0f, 0f, 0f));
            tweeen.method = UITweener.Method.EaseInOut;
        }
    }
}
