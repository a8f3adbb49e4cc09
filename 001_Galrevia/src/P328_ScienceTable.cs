/*
 * Plays table effects and sounds for the correct, wrong and pouring moments through the shared
 * sound manager, and raises events when the data discs should appear and when the intro ends.
 */
using UnityEngine;
using UnityEngine.Events;

public class P328_ScienceTable : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem sparkle;
    
    [Header("SFX")]
    [SerializeField]
    private AudioClip correctAnswerAudio;
    [SerializeField]
    private AudioClip wrongAnswerAudio;
    [SerializeField]
    private AudioClip pourAudio;
    
    /// <summary>
    /// These events are raised by ShowDataDisc and IntroEnd, which do nothing else.
    /// </summary>
    public UnityEvent onReachDataDiscShowCheckpoint = new UnityEvent();
    public UnityEvent onIntroEnd = new UnityEvent();

    public void PlaySparkle()
    {
        sparkle.Play();
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(correctAnswerAudio);
    }

    public void PlayExplode()
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(wrongAnswerAudio);
    }

    public void PlayPouring()
    {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(pourAudio);
    }
    
    public void ShowDataDisc()
    {
        onReachDataDiscShowCheckpoint.Invoke();
    }

    private void IntroEnd()
    {
        onIntroEnd.Invoke();
    }
}
