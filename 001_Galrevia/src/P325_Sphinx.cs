/*
 * Drives the sphinx character: Animator triggers for intro, munch and showing the correct answer,
 * and methods that relay to UnityEvents or play sound effects. While an item is tracked,
 * LateUpdate keeps the eye pushed toward the dragged item.
 */
using NM;
using UnityEngine;
using UnityEngine.Events;

public class P325_Sphinx : MonoBehaviour
{
    [SerializeField]
    private Transform eye;

    [SerializeField]
    private GameObject mouth;

    private Animator sphinxAnimator;

    [Header("Sfx")]
    public AudioClip surprised;
    public AudioClip chew;
    public AudioClip goodSpit;

    public ParticleSystem vomit;

    public UnityEvent onSpit;
    public UnityEvent onBurp;

    public UnityEvent onStartLoopGoodSpit;

    private void Awake()
    {
        sphinxAnimator = GetComponent<Animator>();
        // The eye's parent is the fixed centre that tracking offsets from.
        centerEye = eye.parent;
    }

    public void SpitEvent()
    {
        onSpit.Invoke();
    }

    public void PlayMunch(bool isCorrect)
    {
        // The IsCorrect bool is set before the Munch trigger, so the transition already sees the
        // outcome.
        sphinxAnimator.SetBool("IsCorrect", isCorrect);
        sphinxAnimator.SetTrigger("Munch");
    }

    public void BurpEvent()
    {
        onBurp.Invoke();
    }

    public void OhEvent()
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(surprised, 1f);
    }

    public void ChewEvent()
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(chew, 1f);
    }

    public void GoodSpitEvent()
    {
        vomit.Play();
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(goodSpit, 1f);
    }

    private void PlayAudio(AudioClip clip)
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(clip, 1f);
    }

    public void StartLoopGoodSpitEvent()
    {
        onStartLoopGoodSpit.Invoke();
    }

    public void PlayDrunk()
    {
        sphinxAnimator.SetTrigger("ShowCorrectAnswer");
    }

    public void PlayIntro()
    {
        // Stops the particle effect and clears live particles, so nothing from a previous spit
        // remains at the intro.
        vomit.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        sphinxAnimator.SetBool("IsCorrect", false);
        sphinxAnimator.SetTrigger("Intro");
    }

    private bool track;
    private Transform trackTarget;

    public void TrackItem(Transform tr)
    {
        sphinxAnimator.SetTrigger("OnPickUp");
        trackTarget = tr;
        track = true;

        // Raises the mouth's depth by 60 while tracking. StopTracking lowers it by 60, so the two
        // calls must stay paired or the depth drifts.
        NGUITools.AdjustDepth(mouth, 60);
    }

    public void StopTracking()
    {
        trackTarget = null;
        track = false;

        NGUITools.AdjustDepth(mouth, -60);
    }

    private Transform centerEye;
    private void LateUpdate()
    {
        if (!track)
            return;

        // Places the eye 25 units from the centre along the world-space direction to the target. A
        // target straight to the right gives the centre plus (25, 0, 0).
        eye.localPosition = centerEye.localPosition + ((trackTarget.position - centerEye.position).normalized * 25f);
    }
}
