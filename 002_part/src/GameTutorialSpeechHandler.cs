/*
 * Plays tutorial speech clips on its own audio source while lowering the background music through
 * SoundManager_ZapZapMath. It restores the music volume read on Awake once the clip ends or the
 * object is disabled.
 */
using UnityEngine;
using System.Collections;

public class GameTutorialSpeechHandler : MonoBehaviour
{
	[SerializeField]
	private AudioClip[] speechAudioClips;

	private AudioSource thisAudioSource;
	private bool isPlayingAudioClip = false;
	private float backgroundMusicVolume = 1f;

	void Awake()
	{
		thisAudioSource = GetComponent<AudioSource>();
		if (thisAudioSource == null)
		{
			thisAudioSource = gameObject.AddComponent<AudioSource>();
		}

		backgroundMusicVolume = SoundManager_ZapZapMath.Instance.GetBackgroundMusicVolume();
	}

	void OnDisable()
	{
		// Disabling stops the waiting coroutine, so the music volume is restored here instead.
		if (isPlayingAudioClip)
		{
			OnAudioClipPlayingFinished();
		}
	}

	public void PlaySpeechAudioClip(int clipIndex)
	{
		// Stopping by name cancels the wait started for an earlier clip, so only one restore is
		// pending.
		StopCoroutine("RunPlayingSpeechAudioClip");

		isPlayingAudioClip = true;

		float _reducedMusicVolume = 
			SoundManager_ZapZapMath.Instance.GetInitialBackgroundMusicVolume() * 
			SoundManager_ZapZapMath.Instance.GetBackgroundMusicVolumeRateDuringSpeech();

		SoundManager_ZapZapMath.Instance.SetBackgroundMusicVolume(_reducedMusicVolume, true, 0.3f);

		thisAudioSource.clip = speechAudioClips[clipIndex];
		thisAudioSource.Play();

		StartCoroutine("RunPlayingSpeechAudioClip");
	}

	private IEnumerator RunPlayingSpeechAudioClip()
	{
		do
		{
			// Waits at least one frame before checking isPlaying.
			yield return null;
		}
		while (thisAudioSource.isPlaying);

		OnAudioClipPlayingFinished();
	}

	private void OnAudioClipPlayingFinished()
	{
		SoundManager_ZapZapMath.Instance.SetBackgroundMusicVolume(backgroundMusicVolume, true, 0.3f);

		if (!thisAudioSource.isPlaying)
		{
			thisAudioSource.clip = null;
		}

		isPlayingAudioClip = false;
	}
}
