/*
 * Runs one number card in NGUI-style mini-games: the card holds a value from 0 to 20, flies with a
 * bounce tween from one anchor to another, and only then accepts clicks. A click disables the card
 * and passes its integer value and GameObject to a single manager, picked by the first set flag in
 * the order 504, 505, 103Testing, 157. At the end of a round, DisplayCorrectCard pops in the card
 * marked correct and shrinks all the others. ResetCardPositionAndParent returns the card to its
 * starting parent, position and colour so it can be reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P02_NumberCardScript_Proto : MonoBehaviour
{
    /// <summary>
    /// OnClickCard checks these flags in declaration order and notifies only the first manager
    /// whose flag is true. With none set, a click only deactivates the card.
    /// </summary>
    public bool is504;
    public bool is505;
    public bool is103Testing;
    public bool is157;

    public bool isActive;
    /// <summary>
    /// Kept in step with cardIntValue by SetCardValueByInt, for example 13 gives THIRDTEEN.
    /// </summary>
    public CardValue currentCardValue;
    public int cardIntValue;
    public enum CardValue
    {
        ZERO, ONE, TWO, THREE, FOUR, FIVE, SIX, SEVEN, EIGHT, NINE, TEN, 
        ELEVEN, TWELVE, THIRDTEEN, FORTEEN, FIFTEEN, SIXTEEN, SEVENTEEN, EIGHTEEN, NINTEEN, TWENTY
    }

    public GameObject cardParent;
    public GameObject initialPosition;
    public GameObject targetPosition;

    public bool isCorrectCard;

    public P02_SpaceShuttle_K_504_Proto ss504ScriptManager;
    public P02_SpaceShuttle_K_505_Proto ss505ScriptManager;
    public P02_SpaceTaxiNoTimer_ScriptManager st103TestingScriptManager;
    public P02_GameManager_Proto gameManager157;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// The collider toggles whether the card can be clicked. Colour is reset to white only when
    /// activating, so deactivating leaves any current tint in place.
    /// </summary>
    public void ActivateCard(bool in_isActive)
    {
        isActive = in_isActive;

        gameObject.GetComponent<BoxCollider2D>().enabled = in_isActive;

        if (in_isActive)
            gameObject.GetComponent<UI2DSprite>().color = Color.white;
    }

    public void ResetCardPositionAndParent()
    {
        // The parent is set before the local position is copied, because localPosition is measured
        // in the parent's space. Doing it the other way round would place the card relative to the
        // old parent.
        gameObject.transform.parent = cardParent.transform;
        gameObject.transform.localPosition = initialPosition.transform.localPosition;
        // The colour tween is stopped first so the white reset below is not overwritten on the
        // next tween update.
        gameObject.GetComponent<TweenColor>().enabled = false;
        gameObject.GetComponent<UI2DSprite>().color = Color.white;
        isCorrectCard = false;
    }

    /// <summary>
    /// cardIntValue is assigned before the switch. For a value outside 0–20, only an error is
    /// logged, and currentCardValue keeps its previous enum while cardIntValue takes the new
    /// number.
    /// </summary>
    public void SetCardValueByInt(int in_value)
    {
        cardIntValue = in_value;
        switch (in_value)
        {
            case 0:
                {
                    currentCardValue = CardValue.ZERO;
                    break;
                }
            case 1:
                {
                    currentCardValue = CardValue.ONE;
                    break;
                }
            case 2:
                {
                    currentCardValue = CardValue.TWO;
                    break;
                }
            case 3:
                {
                    currentCardValue = CardValue.THREE;
                    break;
                }
            case 4:
                {
                    currentCardValue = CardValue.FOUR;
                    break;
                }
            case 5:
                {
                    currentCardValue = CardValue.FIVE;
                    break;
                }
            case 6:
                {
                    currentCardValue = CardValue.SIX;
                    break;
                }
            case 7:
                {
                    currentCardValue = CardValue.SEVEN;
                    break;
                }
            case 8:
                {
                    currentCardValue = CardValue.EIGHT;
                    break;
                }
            case 9:
                {
                    currentCardValue = CardValue.NINE;
                    break;
                }
            case 10:
                {
                    currentCardValue = CardValue.TEN;
                    break;
                }
            case 11:
                {
                    currentCardValue = CardValue.ELEVEN;
                    break;
                }
            case 12:
                {
                    currentCardValue = CardValue.TWELVE;
                    break;
                }
            case 13:
                {
                    currentCardValue = CardValue.THIRDTEEN;
                    break;
                }
            case 14:
                {
                    currentCardValue = CardValue.FORTEEN;
                    break;
                }

            case 15:
                {
                    currentCardValue = CardValue.FIFTEEN;
                    break;
                }
            case 16:
                {
                    currentCardValue = CardValue.SIXTEEN;
                    break;
                }
            case 17:
                {
                    currentCardValue = CardValue.SEVENTEEN;
                    break;
                }
            case 18:
                {
                    currentCardValue = CardValue.EIGHTEEN;
                    break;
                }
            case 19:
                {
                    currentCardValue = CardValue.NINTEEN;
                    break;
                }

            case 20:
                {
                    currentCardValue = CardValue.TWENTY;
                    break;
                }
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
        StartCoroutine(StartMoveCardAnimation());
    }

    public void OnClickCard()
    {
        // Deactivating first removes the collider, so a second click cannot reach the manager
        // again for the same card.
        ActivateCard(false);
        if (is504)
        {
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
        // Scale and colour are restored in case DisplayCorrectCard shrank or tinted the card in an
        // earlier round.
        gameObject.transform.localScale = Vector3.one;
        gameObject.GetComponent<UI2DSprite>().color = Color.white;

        TweenPosition tweenToTarget = gameObject.GetComponent<TweenPosition>();
        tweenToTarget.from = initialPosition.transform.localPosition;
        tweenToTarget.to = targetPosition.transform.localPosition;
        tweenToTarget.duration = 0.3f;
        tweenToTarget.method = UITweener.Method.BounceIn;

        // ResetToBeginning restarts the tween from 'from', so each call replays the full flight
        // rather than continuing from where the last one stopped.
        tweenToTarget.ResetToBeginning();
        tweenToTarget.enabled = true;

        // The 0.5 s wait outlasts the 0.3 s tween, so the card has landed before the tween is
        // switched off. Clicks are enabled only after this wait, never during the flight.
        yield return new WaitForSeconds(.5f);

        tweenToTarget.enabled = false;
        ActivateCard(true);
    }

    public void SetIsCorrectCard(bool in_isCorrect)
    {
        isCorrectCard = in_isCorrect;
    }

    public void DisplayCorrectCard()
    {
        ActivateCard(false);
        if (isCorrectCard)
        {
            // Scale is zeroed before SetActive, so a hidden card reappears at nothing and grows to
            // full size over 0.3 s. The colour tween then highlights it.
            gameObject.transform.localScale = Vector3.zero;
            gameObject.SetActive(true);
            TweenScale.Begin(gameObject, 0.3f, Vector3.one).method = UITweener.Method.EaseInOut;
            gameObject.GetComponent<TweenColor>().enabled = true;
        }
        else
            TweenScale.Begin(gameObject, 0.3f, Vector3.zero).method = UITweener.Method.EaseInOut;

    }
}
