/*
 * Makes the answer marker react to presses. Pressing it enlarges it, and releasing it within 5
 * units of either end of its clamped track tells the game manager whether the player rounded up
 * (right) or down (left), then submits. Releasing it anywhere else sends it back through its
 * position tween and restarts its slow pulse. Update keeps the marker's x between -250 and 250
 * each frame, so the ±245 release thresholds can only be reached near those stops. The flags are
 * set before SubmitAnswer is called, because the manager's judging reads them.
 */
using UnityEngine;
using System.Linq;

public class FrankenWifeDrag_AL : MonoBehaviour {
    public GameManager_P222_AL manager;
    public BoxCollider2D selfcollider;
    public TweenPosition selftwpos;
    public TweenScale twscale;
    public AudioClip onclicksound, releasesound;
    public AudioSource audiosource;
    /// <summary>
    /// Holds the scale tween's inspector curve, copied in Start, so the pulse can be restored after
    /// a press swaps in a linear curve.
    /// </summary>
    public AnimationCurve tw;
    
    void Start()
    {
        tw = twscale.animationCurve;
    }

    void OnPress(bool isPressed)
    {
        // Any press or release resets the hint hand's timer and hides the hand.
        manager.handtimer = 0;
        manager.hand.SetActive(false);
        if (isPressed)
        {
            manager.GetSoundManager().PlaySoundEffect(onclicksound, 1f);

            // Both tweens are stopped so that neither the return-to-rest motion nor the pulse
            // fights the drag or the quick grow.
            selftwpos.enabled = false;
            twscale.enabled = false;

            transform.localScale = new Vector3(1f, 1f, 1f);

            twscale.to = new Vector3(1.2f, 1.2f, 1f);
            twscale.from = new Vector3(1f, 1f, 1f);

            twscale.enabled = false;
            // A 0.05 s one-shot linear grow from 1 to 1.2; the submitting release branches keep
            // this duration, curve and style when they shrink back.
            twscale.duration = 0.05f;
            twscale.animationCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
            twscale.style = UITweener.Style.Once;
            twscale.ResetToBeginning();
            twscale.PlayForward();

            

        }

        if (!isPressed)
        {

            // Example: releasing at x = 248 (the clamp allows up to 250) counts as rounding up; at
            // x = 200 neither end is reached and the marker goes back.
            if(transform.localPosition.x >= 245) // touching the right half
            {
                manager.roundup = true;
                manager.rounddown = false;

                manager.SubmitAnswer();

                twscale.from = new Vector3(1.2f, 1.2f, 1f);
                twscale.to = new Vector3(1f, 1f, 1f);

                twscale.ResetToBeginning();
                twscale.PlayForward();
            }
            else if(transform.localPosition.x <= -245) // touching the left half
            {
                manager.roundup = false;
                manager.rounddown = true;

                manager.SubmitAnswer();

                twscale.from = new Vector3(1.2f, 1.2f, 1f);
                twscale.to = new Vector3(1f, 1f, 1f);

                twscale.ResetToBeginning();
                twscale.PlayForward();
            }
            else{

                audiosource.pitch = Random.Range(0.85f, 1.2f);
                audiosource.PlayOneShot(releasesound);

                // The return starts from where the marker was let go; the tween's destination
                // comes from its own settings.
                selftwpos.from = transform.localPosition;
                selftwpos.enabled = true;

                twscale.enabled = false;

                twscale.to = new Vector3(1.2f, 1.2f, 1f);
                twscale.from = new Vector3(1f, 1f, 1f);

                // Restores the 3 s looping pulse with the curve saved in tw.
                twscale.duration = 3.0f;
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
        // limit the dragged object to not go beyond the second line
        if (transform.localPosition.x >= 250)
        {
            // Example: a drag to x = 263 is pulled back to 250, which is still at least 245, so a
            // release there submits as rounding up. Z is forced to 0 as well.
            transform.localPosition = new Vector3(250, transform.localPosition.y, 0);
        }
        else if (transform.localPosition.x <= -250)
        {
            transform.localPosition = new Vector3(-250, transform.localPosition.y, 0);
        }
    }
}
