/*
 * Plays the game's sounds through two GameObjects, each of which needs an AudioSource. One source
 * loops the background clip and the other plays short feedback and button clips. Callers pick a
 * sound by calling its method, and no state is kept between calls.
 */
using UnityEngine;

public class MusicManagerP10 : MonoBehaviour
{
	public AudioClip bmgAudio;

	public AudioClip collectedAudio;

	public AudioClip breakAudio;

	public AudioClip pressOKButtonAudio;

	public AudioClip releaseOKButtonAudio;

	public AudioClip pressResetButtonAudio;

	public AudioClip releaseResetButtonAudio;

	public AudioClip negativeFeedbackAudio;

	public AudioClip posiviteFeedbackAudio;

	/// <summary>
	/// Carries the AudioSource for every one-shot clip, so several of these sounds can overlap on
	/// it.
	/// </summary>
	public GameObject feedbackAudioSource;

	public GameObject bmgAudioSource;

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// The clip and the loop flag are set on each call, so the background always restarts from the
	/// start and repeats until StopBMGAudio is called.
	/// </summary>
	public void PlayBMGAudio()
	{
		bmgAudioSource.GetComponent<AudioSource>().clip = bmgAudio;
		bmgAudioSource.GetComponent<AudioSource>().loop = true;
		bmgAudioSource.GetComponent<AudioSource>().Play();
	}

	public void StopBMGAudio()
	{
		bmgAudioSource.GetComponent<AudioSource>().Stop();
	}

	public void PlayPositiveFeedbackAudio()
	{
		feedbackAudioSource.GetComponent<AudioSource>().PlayOneShot(posiviteFeedbackAudio);
	}

	public void PlayNegativeFeedbackAudio()
	{
		feedbackAudioSource.GetComponent<AudioSource>().PlayOneShot(negativeFeedbackAudio);
	}

	public void PlayCollectedAudio()
	{
		feedbackAudioSource.GetComponent<AudioSource>().PlayOneShot(collectedAudio);
	}

	public void PlayBreakAudio()
	{
		feedbackAudioSource.GetComponent<AudioSource>().PlayOneShot(breakAudio);
	}

	public void PlayPressOKButtonAudio()
	{
		feedbackAudioSource.GetComponent<AudioSource>().PlayOneShot(pressOKButtonAudio);
	}

	public void PlayReleaseOKButtonAudio()
	{
		feedbackAudioSource.GetComponent<AudioSource>().PlayOneShot(releaseOKButtonAudio);
	}

	public void PlayPressResetButtonAudio()
	{
		feedbackAudioSource.GetComponent<AudioSource>().PlayOneShot(pressResetButtonAudio);
	}

	public void PlayReleaseResetButtonAudio()
	{
		feedbackAudioSource.GetComponent<AudioSource>().PlayOneShot(releaseResetButtonAudio);
	}

	public void StopFeedbackAudio()
	{
		feedbackAudioSource.GetComponent<AudioSource>().Stop();
	}
}
