/*
 * Repeats a pulse on this object's TweenScale. A 0.25-second ping-pong between from and to runs
 * for duration seconds, then one reverse pass, a wait of delay seconds, and the cycle again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TweenUserAvatarDiffAnimation : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;
    TweenScale ts;
    public float duration = 1;

    public float delay = 2;
    // Start is called before the first frame update
    void OnEnable() {
        ts = transform.GetComponent<TweenScale>();
        PlayTween();
    }

    void PlayTween() {
        ts.ResetToBeginning();
        ts.duration = 0.25f;
        ts.style = UITweener.Style.PingPong;
        ts.PlayForward();
        ts.from = from;
        ts.to = to;
        StartCoroutine(Wait());
    }

    IEnumerator Wait() {
        yield return new WaitForSeconds(duration);

        //Tweenvariables
        ts.ResetToBeginning();
        ts.duration = 0.25f;
        ts.style = UITweener.Style.Once;
        ts.PlayReverse();

        //Sleep af2 seconds then repeat the tween
        yield return new WaitForSeconds(delay);
        PlayTween();
    }
}
