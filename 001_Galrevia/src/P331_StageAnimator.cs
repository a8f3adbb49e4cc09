/*
 * Fires the one-question or two-question intro trigger on its Animator. ReachIntroEnd raises
 * onIntroEnded, which P331_Ui uses to unlock input, and PlayAudio passes clips to the sound
 * manager.
 */
using UnityEngine;
using UnityEngine.Events;

public class P331_StageAnimator : MonoBehaviour
{
    private Animator anim;
    public UnityEvent onIntroEnded = new UnityEvent();

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void PlayIntroOne()
    {
        anim.SetTrigger("IntroOne");
    }

    public void PlayIntroTwo()
    {
        anim.SetTrigger("IntroTwo");
    }

    private void ReachIntroEnd()
    {
        onIntroEnded.Invoke();
    }

    private void PlayAudio(AudioClip clip)
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(clip);
    }
}
