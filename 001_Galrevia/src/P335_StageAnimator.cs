/*
 * Drives the stage Animator: PlayIntro fires the intro trigger, PlaySubmit sets the result and a
 * random variant before firing the submit trigger, and IntroFinished raises onIntroFinished.
 */
using UnityEngine;
using UnityEngine.Events;

public class P335_StageAnimator : MonoBehaviour {
    Animator anim;

    public UnityEvent onIntroFinished = new UnityEvent();

    // Use this for initialization
    void Awake () {
		anim = GetComponent<Animator> ();
    }

    void PlayAudio (AudioClip clip) {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(clip);
    }

    void IntroFinished () {
        onIntroFinished.Invoke();
    }

	public void PlayIntro () {
        anim.SetTrigger("Intro");
    }

	public void PlaySubmit (bool isCorrect) {
        anim.SetBool ("IsCorrect", isCorrect);
        // Integer Random.Range excludes 3, giving 0, 1 or 2.
        anim.SetInteger("Id", Random.Range(0, 3));
        anim.SetTrigger ("Submit");
	}
}
