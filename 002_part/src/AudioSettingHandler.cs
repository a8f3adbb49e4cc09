/*
 * Tags its GameObject by audio category on Awake and sets the mute state of each listed audio
 * source from the matching on/off setting in AudioSettingManager. The list and the type can be
 * changed through the public methods, but Awake applies only what is set at the time it runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioSettingHandler : MonoBehaviour
{
	public enum AudioSettingType
	{
		BACKGROUND_MUSIC,
		SOUND_EFFECT
	}
	
	[SerializeField]
	private List<AudioSource> inactiveAudioSources = new List<AudioSource>();
	[SerializeField]
	private AudioSettingType selectedAudioType = AudioSettingType.SOUND_EFFECT;
	
	void Awake()
	{
		bool _needToMuteAudio = false;
		
		if(selectedAudioType == AudioSettingType.BACKGROUND_MUSIC)
		{
			gameObject.tag = "BackgroundMusic";
			
			if(!AudioSettingManager.IsBackgroundMusicOn())
			{
				_needToMuteAudio = true;
			}
		}
		else if(selectedAudioType == AudioSettingType.SOUND_EFFECT)
		{
			gameObject.tag = "SoundEffect";
			
			if(!AudioSettingManager.IsSoundEffectOn())
			{
				_needToMuteAudio = true;
			}
		}
		
		if(inactiveAudioSources != null)
		{
			int _totalInactiveAudioSources = inactiveAudioSources.Count;
			if(_totalInactiveAudioSources > 0)
			{
				for(int i = 0; i < _totalInactiveAudioSources; i++)
				{
					inactiveAudioSources[i].mute = _needToMuteAudio;
				}
			}
		}
	}
	
	/// <summary>
	/// Ignores duplicates; a source added after Awake keeps its current mute state until something
	/// else sets it.
	/// </summary>
	public void AddInactiveAudioSource(AudioSource inactiveAudioSource)
	{
		if(!inactiveAudioSources.Contains(inactiveAudioSource))
		{
			inactiveAudioSources.Add(inactiveAudioSource);
		}
	}
	
	public List<AudioSource> GetInactiveAudioSources()
	{
		return inactiveAudioSources;
	}

	public void SetSelectedAudioType(AudioSettingType selectedAudioType)
	{
		this.selectedAudioType = selectedAudioType;
	}
}
