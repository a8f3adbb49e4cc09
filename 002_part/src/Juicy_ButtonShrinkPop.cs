/*
 * Drives the TweenScale on the same object to give a button a press effect. Tween_Shrink scales
 * from the scale recorded in Awake down to 60% of it. Tween_Pop grows from the current scale to
 * 125% of the recorded scale, then after duration seconds eases back to the recorded scale.
 */
using System.Collections;
using UnityEngine;

public class Juicy_ButtonShrinkPop : MonoBehaviour
{
    private Vector2 defaultScale;
    public float duration; // falls back to 0.1f when not above 0
    
    // Use this for initialization
    private void Awake()
    {
        // The scale is captured once here, so later changes to localScale are not picked up;
        // storing it as a Vector2 keeps only x and y.
        defaultScale = transform.localScale;
        if (duration <= 0)
        {
            duration = 0.1f;
        }
    }
    
    // Call this to start the effect
    public void Tween_Shrink()
    {
        GetComponent<TweenScale>().from = defaultScale;
        GetComponent<TweenScale>().to = new Vector2(defaultScale.x * 0.6f, defaultScale.y * 0.6f);
        GetComponent<TweenScale>().duration = duration;
        // Resetting before PlayForward makes the tween restart from its new from value, even if it
        // has already played.
        GetComponent<TweenScale>().ResetToBeginning();
        GetComponent<TweenScale>().PlayForward();
    }


    //Call this to start the effect
    public void Tween_Pop()
    {
        StartCoroutine(Tween_PopIEnum());
    }

    //slight shine pop
    public IEnumerator Tween_PopIEnum()
    {
        GetComponent<TweenScale>().from = new Vector2(transform.localScale.x, transform.localScale.y);
        // Dividing by 0.8 gives 1.25 times the size, so a default scale of 1 pops to 1.25.
        GetComponent<TweenScale>().to = new Vector2(defaultScale.x / 0.8f, defaultScale.y / 0.8f);
        GetComponent<TweenScale>().duration = duration;
        GetComponent<TweenScale>().ResetToBeginning();
        GetComponent<TweenScale>().PlayForward();
        
        // The wait matches the tween duration, so the return tween starts from roughly wherever
        // the first tween ended, which is read back from localScale.
        yield return new WaitForSeconds(duration);

        GetComponent<TweenScale>().from = new Vector2(transform.localScale.x, transform.localScale.y);
        GetComponent<TweenScale>().to = defaultScale;
        GetComponent<TweenScale>().duration = duration;
        GetComponent<TweenScale>().ResetToBeginning();
        GetComponent<TweenScale>().PlayForward();
    }
}
