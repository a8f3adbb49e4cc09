/*
 * Loops a short wiggle on this object's TweenRotation. A 0.07-second ping-pong between from and to
 * plays for duration seconds, then one reverse pass runs, the script waits delay seconds, and the
 * cycle starts again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SignUpTweener : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;

    TweenRotation tr;
    public float duration = 1;

    public float delay = 2;
    // Start is called before the first frame update
    void Start()
    {
        tr = transform.GetComponent<TweenRotation>();
        PlayTween();
    }

    void PlayTween() {
        tr.ResetToBeginning();
        tr.duration = 0.07f;
        tr.style = UITweener.Style.PingPong;
        tr.PlayForward();
        tr.from = from;
        tr.to = to;
        StartCoroutine(Wait());
    }

    IEnumerator Wait() {
        // duration sets how long the wiggle repeats, not the tween's own length; with the defaults
        // the object wiggles for 1 second and rests for 2.
        yield return new WaitForSeconds(duration);

        //Tweenvariables
        tr.ResetToBeginning();
        tr.duration = 0.07f;
        tr.style = UITweener.Style.Once;
        tr.PlayReverse();

        //Sleep af2 seconds then repeat the tween
        yield return new WaitForSeconds(delay);
        PlayTween();
    }

}
