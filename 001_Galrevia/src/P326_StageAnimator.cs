/*
 * Drives the stage Animator through its intro, charge and shoot triggers. The private methods are
 * called from the intro animation's events. They either relay those events as onIntroShowAsteroid
 * and onIntroSequenceEnd, which P326_Ui listens to, or start and stop the fake movement particles.
 */
using UnityEngine;
using UnityEngine.Events;

public class P326_StageAnimator : MonoBehaviour
{
    [SerializeField] private Animator anim;
    [SerializeField] private ParticleSystem fakeMoveParticle;

    public UnityEvent onIntroShowAsteroid = new UnityEvent();
    public UnityEvent onIntroSequenceEnd = new UnityEvent();

    /// <summary>
    /// Starting the intro is what later raises both intro events.
    /// </summary>
    public void PlayIntro()
    {
        anim.SetTrigger("Intro");
    }

    //intro animation event
    private void ShowAsteroid()
    {
        onIntroShowAsteroid.Invoke();
    }

    //intro animation event
    private void ShowFakeMove()
    {
        fakeMoveParticle.Play();
    }

    //intro animation event
    private void HideFakeMove()
    {
        fakeMoveParticle.Stop();
    }

    //intro animation event
    private void EndIntro()
    {
        onIntroSequenceEnd.Invoke();
    }

    public void PlayShoot()
    {
        anim.SetTrigger("Shoot");
    }

    public void PlayChargeShot()
    {
        anim.SetTrigger("ChargeShot");
    }

    public void PlaySoundEffect(AudioClip clip)
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(clip, 1);
    }
}
