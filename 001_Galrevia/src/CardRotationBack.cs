/*
 * Turns a card back to zero rotation when a press on this object is released, using whichever box
 * collider, 2D or 3D, the object carries. Start records which one is present. OnPress disables it
 * and starts PlayAnim, which tweens cardObj to 0 degrees over 0.5 s and swaps the visible faces
 * after 0.25 s. The tween's finish callback then re-enables that same collider.
 */
using UnityEngine;
using System.Collections;

public class CardRotationBack : MonoBehaviour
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

        // If both collider types or neither are present, both flags stay false, so no collider is
        // toggled, but the animation still plays.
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
        TweenRotation.Begin(secondCard, 0.025f, Quaternion.Euler(0f, 0f, 0f));
        UITweener tw = TweenRotation.Begin(cardObj, 0.5f, Quaternion.Euler(0f, 0f, 0f));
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
