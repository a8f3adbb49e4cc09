/*
 * Plays the minigame's sounds through three GameObjects, each of which must carry an AudioSource,
 * since every method looks it up with GetComponent on each call. The background track loops on its
 * own source, and the two feedback cues are fired as one-shots on a second source. The button and
 * display sounds all share a third source. Each call therefore replaces whatever clip that third
 * source was playing.
 */
using UnityEngine;

public class P23MusicScript : MonoBehaviour
{
    #region public variable

    public AudioClip bmgAudio;
    public AudioClip okButtonAudio;
    public AudioClip alignButtonAudio;
    public AudioClip negativeFeedbackAudio;
    public AudioClip posiviteFeedbackAudio;
    public AudioClip satelliteTurningAudio;
    public AudioClip displayScreenCorrect;
    public AudioClip displayScreenWrong;
    public GameObject feedbackAudioSource;
    public GameObject buttonDisplayAudioSource;
    public GameObject bmgAudioSource;
    #endregion

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Sets the clip and the loop flag before Play, so calling this again restarts the track from
    /// its beginning.
    /// </summary>
    public void RunningBMGAudio()
    {
        bmgAudioSource.GetComponent<AudioSource>().clip = bmgAudio;
        bmgAudioSource.GetComponent<AudioSource>().loop = true;
        bmgAudioSource.GetComponent<AudioSource>().Play();
    }

    public void StopBMGAudio()
    {
        bmgAudioSource.GetComponent<AudioSource>().Stop();
    }

    /// <summary>
    /// PlayOneShot leaves the source's own clip untouched, so the positive and negative cues can
    /// overlap. StopFeedbackAudio silences both.
    /// </summary>
    public void RunningPFeedbackAudio()
    {
        feedbackAudioSource.GetComponent<AudioSource>().PlayOneShot(posiviteFeedbackAudio);
    }

    public void RunningNFeedbackAudio()
    {
        feedbackAudioSource.GetComponent<AudioSource>().PlayOneShot(negativeFeedbackAudio);
    }

    public void StopFeedbackAudio()
    {
        feedbackAudioSource.GetComponent<AudioSource>().Stop();
    }

    /// <summary>
    /// The four methods that follow swap the clip on one shared source, so starting one cuts off
    /// the previous sound. This one plays once. The other three loop until
    /// StopButtonDisplayAudioSource.
    /// </summary>
    public void RunningOkButtonAudio()
    {
        buttonDisplayAudioSource.GetComponent<AudioSource>().clip = alignButtonAudio;
        buttonDisplayAudioSource.GetComponent<AudioSource>().loop = false;
        buttonDisplayAudioSource.GetComponent<AudioSource>().Play();
    }

    public void RunningAlignButtonAudio()
    {
        buttonDisplayAudioSource.GetComponent<AudioSource>().clip = satelliteTurningAudio;
        buttonDisplayAudioSource.GetComponent<AudioSource>().loop = true;
        buttonDisplayAudioSource.GetComponent<AudioSource>().Play();
    }

    public void RunningCorrectScreenAudio()
    {
        buttonDisplayAudioSource.GetComponent<AudioSource>().clip = displayScreenCorrect;
        buttonDisplayAudioSource.GetComponent<AudioSource>().loop = true;
        buttonDisplayAudioSource.GetComponent<AudioSource>().Play();
    }

    public void RunningWrongScreenAudio()
    {
        buttonDisplayAudioSource.GetComponent<AudioSource>().clip = displayScreenWrong;
        buttonDisplayAudioSource.GetComponent<AudioSource>().loop = true;
        buttonDisplayAudioSource.GetComponent<AudioSource>().Play();
    }

    public void StopButtonDisplayAudioSource()
    {
        buttonDisplayAudioSource.GetComponent<AudioSource>().Stop();
    }
}
