/*
 * Base for button presets that attach press and release sounds to a ButtonBehaviour. Awake fills
 * any clip not set in the inspector from the virtual Resources paths, prepares one AudioSource,
 * registers the press and release handlers, and then calls OnAwake so subclasses run with
 * thisButtonBehaviour and thisAudioSource already set.
 */
using UnityEngine;

[RequireComponent(typeof(ButtonBehaviour))]
public class GeneralButtonPresetter : MonoBehaviour
{
	[SerializeField]
	private AudioClip buttonPressingSound;

	[SerializeField]
	private AudioClip buttonReleasingSound;

	protected ButtonBehaviour thisButtonBehaviour;

	protected AudioSource thisAudioSource;

	[SerializeField]
	private float volumeNumber = 1f;

	private void Awake()
	{
		if (buttonPressingSound == null)
		{
			string buttonPressingSoundPath = GetButtonPressingSoundPath();
			// Subclasses can return an empty path to leave a clip unset, and the matching sound is
			// then skipped.
			if (buttonPressingSoundPath != string.Empty)
			{
				buttonPressingSound = (Resources.Load(buttonPressingSoundPath, typeof(AudioClip)) as AudioClip);
			}
		}
		if (buttonReleasingSound == null)
		{
			string buttonReleasingSoundPath = GetButtonReleasingSoundPath();
			if (buttonReleasingSoundPath != string.Empty)
			{
				buttonReleasingSound = (Resources.Load(buttonReleasingSoundPath, typeof(AudioClip)) as AudioClip);
			}
		}
		// Reuses an AudioSource already on the object, otherwise adds one.
		thisAudioSource = base.gameObject.GetComponent<AudioSource>();
		if (thisAudioSource == null)
		{
			thisAudioSource = base.gameObject.AddComponent<AudioSource>();
		}
		thisAudioSource.playOnAwake = false;
		thisAudioSource.loop = false;
		thisAudioSource.volume = volumeNumber;
		thisAudioSource.tag = "SoundEffect";
		// Mute is decided once, from the sound-effect setting at wake time.
		if (!AudioSettingManager.IsSoundEffectOn())
		{
			thisAudioSource.mute = true;
		}
		thisButtonBehaviour = GetComponent<ButtonBehaviour>();
		// The callbacks are assigned, replacing any handler already on the ButtonBehaviour.
		thisButtonBehaviour.OnBeingPressedCallback = OnBeingPressed;
		thisButtonBehaviour.OnBeingReleasedCallback = OnBeingReleased;
		OnAwake();
	}

	protected virtual void OnAwake()
	{
	}

	private void OnBeingPressed()
	{
		if (buttonPressingSound != null && thisAudioSource.gameObject.activeSelf)
		{
			thisAudioSource.PlayOneShot(buttonPressingSound);
		}
	}

	private void OnBeingReleased(bool isInsideButton)
	{
		// The release sound plays only when the press ends inside the button.
		if (isInsideButton && buttonReleasingSound != null && thisAudioSource.gameObject.activeSelf)
		{
			thisAudioSource.PlayOneShot(buttonReleasingSound);
		}
	}

	protected virtual string GetButtonPressingSoundPath()
	{
		return "GeneralUiSound/GeneralButtonPressingSound";
	}

	protected virtual string GetButtonReleasingSoundPath()
	{
		return "GeneralUiSound/GeneralButtonReleasingSound";
	}
}
