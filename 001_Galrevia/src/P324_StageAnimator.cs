/*
 * Drives the stage Animator through the Intro and Submit triggers and the IsCorrect flag. It
 * raises two UnityEvents that P324_Ui listens to, and it plays each stage sound effect through the
 * shared sound manager at full volume. The Animator is required on the same object and cached in
 * Awake, so the Play methods depend on Awake having run.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Animator))]
public class P324_StageAnimator : MonoBehaviour
{
    private Animator anim;

    [Header("SFX")]
    [SerializeField] AudioClip dropKeyAudio;
    [SerializeField] AudioClip portalOpenAudio;
    [SerializeField] AudioClip portalClosedAudio;
    [SerializeField] AudioClip stepOnButtonAudio;
    [SerializeField] AudioClip questionAppearAudio;
    [SerializeField] AudioClip smackedAudio;
    [SerializeField] AudioClip correctTuneAudio;
    [SerializeField] AudioClip wrongTuneAudio;

    public UnityEvent onIntroReachGameplayFadeIn = new UnityEvent();
    public UnityEvent onGameReadyToPlay = new UnityEvent();

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    /// <summary>
    /// Plays the question sound; P324_Ui answers the event by fading in its active tiles.
    /// </summary>
    public void IntroFadeInGameplay()
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(questionAppearAudio, 1.0f);
        onIntroReachGameplayFadeIn.Invoke();
    }

    /// <summary>
    /// P324_Ui answers this event by enabling the submit button and the tiles.
    /// </summary>
    public void SetGameReadyToPlay()
    {
        onGameReadyToPlay.Invoke();
    }

    public void PlayIntro()
    {
        anim.SetTrigger("Intro");
    }

    /// <summary>
    /// The trigger and the result flag are set together so the submit animation can branch on
    /// IsCorrect.
    /// </summary>
    public void PlaySubmit(bool isCorrect)
    {
        anim.SetTrigger("Submit");
        anim.SetBool("IsCorrect", isCorrect);
    }

    private void StepOnButton()
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(stepOnButtonAudio, 1.0f);
    }

    private void KeySlotted()
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(dropKeyAudio, 1.0f);
    }

    private void PortalOpened()
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(portalOpenAudio, 1.0f);
    }

    private void PortalClosed()
    {

    }

    private void Smacked()
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(smackedAudio, 1.0f);
    }

    private void CorrectResult()
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(correctTuneAudio, 1.0f);
    }

    private void WrongResult()
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(wrongTuneAudio, 1.0f);
    }

    private void PlayAudio(AudioClip clip)
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(clip, 1.0f);
    }
}
