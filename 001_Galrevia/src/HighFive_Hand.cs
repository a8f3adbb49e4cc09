/*
 * Drives a high-five hand that grows and fades in when pressed, then on release either slides back
 * to its dock or, if a target has marked it as slapping, hands that target to the game manager's
 * high-five animation. Press and release share the collider, scale, position and alpha tweens
 * cached in Awake. The isSlapping flag and currTarget are set from outside by target triggers, and
 * the release coroutine reads them before resetting the hand.
 */
using UnityEngine;
using System.Collections;

public class HighFive_Hand : MonoBehaviour
{
    public bool isSlapping;
    public GameObject currTarget;
    public AudioClip audio_OnPress;

    Vector3         currentPos;
    Vector3         startPos;
    Vector3         distance;

    BoxCollider2D   boxCollider2d;
    TweenScale      tweenScale;
    TweenPosition   tweenPos;
    TweenAlpha      tweenAlpha;

    public GameManager_HighFive gameManagerScript;

    void Awake()
    {
        boxCollider2d   = GetComponent<BoxCollider2D>();
        tweenScale      = GetComponent<TweenScale>();
        tweenPos        = GetComponent<TweenPosition>();
        tweenAlpha      = GetComponent<TweenAlpha>();
    }

    void Update()
    {

    }

    public void OnPress()
    {
        // Pressing narrows the hit area to a 100 by 100 box shifted 20 units right, so only that
        // region can trigger targets.
        boxCollider2d.offset = new Vector2(20f, 0f);
        boxCollider2d.size = new Vector2(100f, 100f);

        tweenScale.from = Vector2.one;
        tweenScale.to = new Vector2(1.5f, 1.5f);

        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();

        tweenAlpha.PlayForward();

        GetComponent<AudioSource>().PlayOneShot(audio_OnPress);

        gameManagerScript.hand_Dock.GetComponent<TweenAlpha>().PlayForward();
    }

    public void OnRelease()
    {
        StartCoroutine ( OnReleaseIEnum() ) ;
    }

    //lets you resize your collider shape down after the hit animation
    //also if you've slapped it, turn off your hand and reset position
    public IEnumerator OnReleaseIEnum()
    {
        // The collider is disabled first so the target's exit handler, which checks enabled,
        // leaves isSlapping and currTarget set for the branches below.
        boxCollider2d.enabled = false;

        // The shrink starts from the press scale, 1.5, and returns to 1.
        tweenScale.from = tweenScale.to;
        tweenScale.to = Vector2.one;

        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();

        // Without a target hit, the hand slides back to the dock position and the dock's fade is
        // reversed.
        if (isSlapping == false)
        {
            tweenPos.from = transform.localPosition;
            tweenPos.to = new Vector3(-5f, -814f, 0f);

            tweenPos.ResetToBeginning();
            tweenPos.PlayForward();

            gameManagerScript.hand_Dock.GetComponent<TweenAlpha>().PlayReverse();
        }

        else
        {
            //turn off Person's neutral or fail sprite as well to show cheering/success
            gameManagerScript.StartCoroutine(gameManagerScript.Anim_HighFive(currTarget));
        }

        tweenAlpha.PlayReverse();

        // This waits for the position tween's duration in both branches, so the reset below
        // happens after the same delay whether or not the hand returned by tween.
        yield return new WaitForSeconds(tweenPos.duration);

        if (isSlapping == true)
        {
            // A slapping hand never tweened home, so it is snapped to the dock and hidden here.
            transform.localPosition = new Vector3(-5f, -814f, 0f);  //move hand to dock
            gameObject.SetActive(false);                            //hide it for now
            isSlapping = false;                                     //reset flag
        }

        boxCollider2d.enabled = true;

        // This restores the full 207 by 218 collider centred on the hand, undoing the narrowed
        // press shape.
        boxCollider2d.offset = Vector2.zero;
        boxCollider2d.size = new Vector2(207f, 218f);
    }
}
