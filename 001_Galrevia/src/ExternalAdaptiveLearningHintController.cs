/*
 * When the wrapped hint controller starts, this finds the hint's audio source and registers it as
 * inactive with an AudioSettingHandler on the hint container, then selects the sound-effect
 * setting. The hook is wired in Awake so it is in place before the controller can fire it.
 */
using UnityEngine;

public class ExternalAdaptiveLearningHintController : MonoBehaviour
{
	[SerializeField] private AdaptiveLearningHintController adaptiveLearningHintControllerRef;

	private void Awake()
	{
		// Assigning replaces any callback already set on the controller.
		adaptiveLearningHintControllerRef.onStartCallback = OnStart;
	}

	private void OnStart()
	{
		GameObject containerObject = this.adaptiveLearningHintControllerRef.GetContainerObject();
		GameObject hintObject = this.adaptiveLearningHintControllerRef.GetHintAnimatorObject();
		Animator hintAnimator = this.adaptiveLearningHintControllerRef.GetHintAnimator();
		// An existing handler on the container is reused, and one is added only when none is
		// present.
		AudioSettingHandler audioSettingHandler = containerObject.GetComponent<AudioSettingHandler>();
		if (audioSettingHandler == null)
		{
			audioSettingHandler = containerObject.AddComponent<AudioSettingHandler>();
		}
		// An AudioSource on the animator's own object takes priority; the voice-over handler's
		// source is checked only when that is missing.
		AudioSource audioSource = hintAnimator.GetComponent<AudioSource>();
		if (audioSource != null)
		{
			audioSettingHandler.AddInactiveAudioSource(audioSource);
		}
		else
		{
			VoiceOverAssetBundleHandlerForAnimation voiceOverReplayButtonHandler =
				hintAnimator.GetComponent<VoiceOverAssetBundleHandlerForAnimation>();
			if (voiceOverReplayButtonHandler != null)
			{
				VoiceOverAssetBundleHandler voiceOverAssetBundleHandler = voiceOverReplayButtonHandler.GetVoiceOverHandlerRef();
				AudioSource voAudioSource = voiceOverAssetBundleHandler.GetComponent<AudioSource>();
				if (voAudioSource != null)
				{
					audioSettingHandler.AddInactiveAudioSource(voAudioSource);
				}
			}
		}
		// This runs even when no audio source was found.
		audioSettingHandler.SetSelectedAudioType(AudioSettingHandler.AudioSettingType.SOUND_EFFECT);
	}
}
