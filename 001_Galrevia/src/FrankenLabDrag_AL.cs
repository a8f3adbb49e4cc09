/*
 * A draggable control that submits an answer when pulled to either end of its horizontal track.
 * Pressing it hides the manager's hand object, resets the manager's handtimer, clicks and grows
 * the control. Releasing it past +245 or -245 sets the manager's roundup or rounddown flag and
 * calls SubmitAnswer. A release anywhere else tweens it back to its rest position and restarts a
 * looping scale pulse. Update keeps local x within ±250.
 */
using UnityEngine;

public class FrankenLabDrag_AL : MonoBehaviour
{

    public GameManager_P205_AL manager;

    public BoxCollider2D selfcollider;
    public TweenPosition selftwpos;
    public TweenScale twscale;

    public AudioClip onclicksound, releasesound;
    public AudioSource audiosource;

    /// <summary>
    /// Holds the scale tween's own curve, saved in Start, so the idle pulse can get it back after a
    /// press replaces it with a linear curve.
    /// </summary>
    public AnimationCurve tw;

    // Use this for initialization
    void Start()
    {
        tw = twscale.animationCurve;
    }

    void OnPress(bool isPressed)
    {
        manager.handtimer = 0;
        manager.hand.SetActive(false);

        if (isPressed)
        {
            manager.GetSoundManager().PlaySoundEffect(onclicksound, 1);
            selftwpos.enabled = false;
            twscale.enabled = false;
            // Snapping to scale 1 first makes every press tween 1→1.2 over 0.05 s from the same
            // size.
            transform.localScale = new Vector3(1, 1, 1);
            twscale.to = new Vector3(1.2f, 1.2f, 1);
            twscale.from = new Vector3(1, 1, 1);
            twscale.enabled = false;
            twscale.duration = 0.05f;
            twscale.animationCurve = AnimationCurve.Linear(0, 0, 1, 1);
            twscale.style = UITweener.Style.Once;
            twscale.ResetToBeginning();
            twscale.PlayForward();
        }
        if (!isPressed)
        {
            // 245 lies just inside the ±250 clamp in Update, so a drag held against either stop
            // always counts as reaching that end.
            if (transform.localPosition.x >= 245)
            {
                manager.roundup = true;
                manager.rounddown = false;
                manager.SubmitAnswer();
                twscale.from = new Vector3(1.2f, 1.2f, 1);
                twscale.to = new Vector3(1, 1, 1);
                twscale.ResetToBeginning();
                twscale.PlayForward();
            }
            else if (transform.localPosition.x <= -245)
            {
                manager.roundup = false;
                manager.rounddown = true;
                manager.SubmitAnswer();
                twscale.from = new Vector3(1.2f, 1.2f, 1);
                twscale.to = new Vector3(1, 1, 1);
                twscale.ResetToBeginning();
                twscale.PlayForward();
            }
            else
            {
                // Neither end was reached: the control tweens from where it was let go back to
                // selftwpos's target, and the 3-second looping pulse with the saved curve starts
                // again.
                audiosource.pitch = Random.Range(0.85f, 1.2f);
                audiosource.PlayOneShot(releasesound);
                selftwpos.from = this.transform.localPosition;
                selftwpos.enabled = true;
                twscale.enabled = false;

                twscale.to = new Vector3(1.2f, 1.2f, 1);
                twscale.from = new Vector3(1, 1, 1);
                twscale.duration = 3;
                twscale.animationCurve = tw;
                twscale.style = UITweener.Style.Loop;
                twscale.ResetToBeginning();
                twscale.PlayForward();
                twscale.enabled = true;
                selftwpos.ResetToBeginning();
                selftwpos.PlayForward();

                twscale.ResetToBeginning();
                twscale.PlayForward();
            }

        }

    }

    void Update()
    {
        if (transform.localPosition.x >= 250)
        {
            transform.localPosition = new Vector3(250, transform.localPosition.y, 0);
        }
        else if (transform.localPosition.x <= -250)
        {
            transform.localPosition = new Vector3(-250, transform.localPosition.y, 0);
        }
    }
}
