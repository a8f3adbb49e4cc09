/*
 * Flips a card when a press on this object is released. The collider is disabled, and cardObj is
 * tweened half a turn about Y over 0.5 s. Halfway through, the first face is hidden and the second
 * is shown. The tween's finish callback turns the collider back on, so the collider stays off for
 * the whole turn.
 */
using UnityEngine;
using System.Collections;

public class CardRotation : MonoBehaviour
{
    public GameObject secondCard, firstCard, cardObj;
    public BoxCollider2D btnCollider;
    public float cardAng;
    public bool animFinished = true;



    void Start()
    {
        // OnPress needs this reference, so Start must run first.
        btnCollider = gameObject.GetComponent<BoxCollider2D>();
    }


    void OnPress(bool isDown)
    {
        if (!isDown)
        {
            btnCollider.enabled = false;
            StartCoroutine(PlayAnim());
        }
    }

    

    IEnumerator anim()
    {


        if (secondCard != null && firstCard != null) {
            cardAng = cardObj.transform.localEulerAngles.y;
            TweenRotation.Begin(secondCard, 0.02f, Quaternion.Euler(0f, 180f, 0f));
            yield return new WaitForSeconds(0.2f);
            secondCard.SetActive(true);
            firstCard.SetActive(false);
        }
    }


    IEnumerator PlayAnim()
    {
        cardAng = cardObj.transform.localEulerAngles.y;
        // This snaps secondCard almost at once to the same target angle, so it is aligned when
        // revealed; for example, cardAng 0 gives 180.
        TweenRotation.Begin(secondCard, 0.02f, Quaternion.Euler(0f, cardAng + 180f, 0f));
        UITweener tw = TweenRotation.Begin(cardObj, 0.5f, Quaternion.Euler(0f, cardAng + 180f, 0f));
        EventDelegate.Add(tw.onFinished, ActivateCollider);
        yield return WaitForAnim01(0.25f);
        firstCard.SetActive(false);
        secondCard.SetActive(true);
    }

    IEnumerator WaitForAnim01(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
    }

    IEnumerator waitForAnim02(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
    }

    void ActivateCollider()
    {
        btnCollider.enabled = true;
    }

}
