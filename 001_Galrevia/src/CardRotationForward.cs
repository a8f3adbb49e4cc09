/*
 * Turns a card to 180 degrees about Y when a press on this object is released, then records a
 * Unity Analytics custom event. Start detects whether a 2D or 3D box collider is attached, and
 * OnPress disables that collider. PlayAnim tweens cardObj over 0.5 s, swaps faces at 0.25 s and
 * sends the event, and the tween's finish callback turns the collider back on.
 */
using UnityEngine;
using System.Collections;

public class CardRotationForward : MonoBehaviour
{
    public GameObject secondCard, firstCard, cardObj;
    public BoxCollider2D btnCollider2D;
    public BoxCollider btnCollider3D;
    private Component btnCollider;
    private bool is2D, is3D;



    void Start()
    {
        btnCollider2D = gameObject.GetComponent<BoxCollider2D>();
        btnCollider3D = gameObject.GetComponent<BoxCollider>();

        if (btnCollider2D == null && btnCollider3D != null)
        {
            is3D = true;
        }

        else if (btnCollider3D == null && btnCollider2D != null)
        {
            is2D = true;
        }
    }


    void OnPress(bool isDown)
    {
        if (!isDown)
        {
            if (is2D)
            {
                btnCollider2D.enabled = false;
            }
            else if (is3D)
            {
                btnCollider3D.enabled = false;
            }

            StartCoroutine(PlayAnim());

        }
    }

    IEnumerator PlayAnim()
    {
        // The target is absolute, so pressing an already turned card tweens it to the same 180
        // degrees rather than a further half turn.
        TweenRotation.Begin(secondCard, 0.025f, Quaternion.Euler(0f, 180f, 0f));
        UITweener tw = TweenRotation.Begin(cardObj, 0.5f, Quaternion.Euler(0f, 180f, 0f));


        EventDelegate.Add(tw.onFinished, ActivateCollider);
        yield return WaitForAnim01(0.25f);
        firstCard.SetActive(false);
        secondCard.SetActive(true);

        postGoogleAnalytics("Game Card", "How To Play", "Read The story Card");

    }

    IEnumerator WaitForAnim01(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
    }

    IEnumerator waitForAnim02(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
    }

    void postGoogleAnalytics(string category, string action, string label)
    {
        // The category becomes the event name, carrying one parameter whose key is action and
        // whose value is label.
        UnityEngine.Analytics.Analytics.CustomEvent(category, new System.Collections.Generic.Dictionary<string, object> { { action, label } });
    }


    void ActivateCollider()
    {
        if (is2D)
        {
            btnCollider2D.enabled = true;
        }

        else if (is3D)
        {
            btnCollider3D.enabled = true;
        }
    }

}
