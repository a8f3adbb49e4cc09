/*
 * Holds the game's sound clips and three audio sources, and exposes play and stop calls for them.
 * One-shot effects go through soundAudioSource, while the ambience and UFO calls play or stop
 * whatever clip those sources already have.
 */
using UnityEngine;

public class P12_MusicScript : MonoBehaviour {

	public AudioClip pFeedbackAudio;
	
	public AudioClip nFeedbackAudio;

	public AudioClip resetButtonAudio;

	public AudioClip submitButtonAudio;

	public AudioClip ufoInOutAudio;

	public AudioClip cropsSuckUpAudio;

	public AudioSource soundAudioSource;

	public AudioSource ambienceAudioSource;

	public AudioSource ufoInOutAudioSource;

	void Start () {
		// Replaces any inspector value with the AudioSource on this same object, so every one-shot
		// below plays from it.
		soundAudioSource = this.gameObject.GetComponent<AudioSource>();
		
	}

	void Update () {
		
	}

	public void PlayUfoInOutAudio()
	{
		ufoInOutAudioSource.Play();
	}

	public void StopUfoInOutAudio()
	{
		ufoInOutAudioSource.Stop();
	}

	public void PlayCropsSuckUpAudio()
	{
		// PlayOneShot lets effects overlap on one source instead of replacing the clip it is
		// playing.
		soundAudioSource.GetComponent<AudioSource>().PlayOneShot(cropsSuckUpAudio);
	}

	public void PlaySubmitButtonAudio()
	{
		soundAudioSource.GetComponent<AudioSource>().PlayOneShot(submitButtonAudio);
	}

	public void PlayResetButtonAudio()
	{
		soundAudioSource.GetComponent<AudioSource>().PlayOneShot(resetButtonAudio);
	}
	
	public void PlayPFeedbackAudio()
	{
		soundAudioSource.GetComponent<AudioSource>().PlayOneShot(pFeedbackAudio);
	}

	public void PlayNFeedbackAudio()
	{
		soundAudioSource.GetComponent<AudioSource>().PlayOneShot(nFeedbackAudio);
	}

	public void StopFeedbackAudio()
	{
		// Stop on this source halts every one-shot playing through it, not only the feedback
		// clips.
		soundAudioSource.GetComponent<AudioSource>().Stop();
	}

	public void PlayAmbienceAudioSource()
	{
		ambienceAudioSource.Play();
	}
	
	public void StopAmbienceAudioSource()
	{
		ambienceAudioSource.Stop();
	}
}
