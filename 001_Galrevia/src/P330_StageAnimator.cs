/*
 * Exposes the stage Animator through two play calls and three UnityEvents. `PlayIntro` and
 * `PlayResult` set the animator parameters. The private relay methods invoke the matching events
 * so listeners can react at those points of the animation.
 */
using UnityEngine;
using UnityEngine.Events;

public class P330_StageAnimator : MonoBehaviour
{
    private Animator anim;

    public UnityEvent onIntroEnd = new UnityEvent();
    public UnityEvent onStartPlaySubmit = new UnityEvent();
    public UnityEvent onReachShapeFill = new UnityEvent();


    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    private void ReachIntroEnd()
    {
        onIntroEnd.Invoke();
    }

    private void StartPlaySubmit()
    {
        onStartPlaySubmit.Invoke();
    }

    private void ReachShapeFill()
    {
        onReachShapeFill.Invoke();
    }

    public void PlayIntro()
    {
        anim.SetTrigger("Intro");
    }

    public void PlayResult(bool isCorrect)
    {
        // The bool is set before the trigger so the submit transition can branch on the result.
        anim.SetBool("IsCorrect", isCorrect);
        anim.SetTrigger("Submit");
    }

    private void PlayAudio(AudioClip clip)
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(clip);
    }
}
