/*
 * Scales the object up from zero each time it is enabled, lets it overshoot past full size, then
 * eases it back to one; each frame's step runs in a newly started coroutine.
 */
using UnityEngine;

public class Juicy_ObjectPop : MonoBehaviour
{
    private float float_Timer1;
    private float float_Timer2;
    public float float_TimerDuration1;
    public float float_TimerDuration2;

    private void OnEnable()
    {
        // Both phases restart so a re-enabled object pops again.
        float_Timer1 = float_Timer2 = 0;
        this.gameObject.transform.localScale = Vector2.zero;
        // Non-positive durations fall back to a tenth of a second.
        if (float_TimerDuration1 <= 0)
        {
            float_TimerDuration1 = 0.1f;
        }
        if (float_TimerDuration2 <= 0)
        {
            float_TimerDuration2 = 0.1f;
        }
        StartCoroutine(Object_Pop());
    }
    private System.Collections.IEnumerator Object_Pop()
    {
        yield return new WaitForSeconds(0);
        if (this.gameObject.transform.localScale.x < 1)
        {
            if (this.gameObject.transform.localScale.y < 1)
            {
                // With duration 0.1 and 0.016 s frames, the scale reaches 0.96 after six frames
                // and 1.12 after seven, starting the shrink phase.
                float_Timer1 += Time.deltaTime / float_TimerDuration1;
                this.gameObject.transform.localScale = new Vector2(1 * float_Timer1, 1 * float_Timer1);
                StartCoroutine(Object_Pop());
            }
        }
        else
        {
            if (this.gameObject.transform.localScale.x > 1)
            {
                if (this.gameObject.transform.localScale.y > 1)
                {
                    float_Timer2 += Time.deltaTime / float_TimerDuration2;
                    // From 1.12 with timer 0.16, the scale becomes about 1.10.
                    this.gameObject.transform.localScale = new Vector2(this.gameObject.transform.localScale.x - (this.gameObject.transform.localScale.x - 1) * float_Timer2, this.gameObject.transform.localScale.y - (this.gameObject.transform.localScale.y - 1) * float_Timer2);
                    // Snaps to one, where neither branch matches, ending the chain.
                    if (this.gameObject.transform.localScale.x < 1)
                    {
                        if (this.gameObject.transform.localScale.y < 1)
                        {
                            this.gameObject.transform.localScale = Vector2.one;
                        }
                    }
                    StartCoroutine(Object_Pop());
                }
            }
        }
    }
}
