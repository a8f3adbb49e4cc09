/*
 * Runs a yes/no dialog that can play a sequence of speech clips while it is open. When clips are
 * assigned, Start lowers the background music and plays the clips one after another on an
 * AudioSource. The earlier volume is restored when the clips end or when either button is clicked.
 * The button handlers call the callbacks given to SetUp.
 */
using UnityEngine;
using System.Collections;
using System;

public class ConfirmationDialogBox : MonoBehaviour {
	
	public AudioClip[] speechAudioClips;
	
	public Action onYesCallback;
	public Action onNoCallback;
	
	private AudioSource thisAudioSource;
	
	private float backgroundMusicVolume;
	
	private bool hasSpeechPack;
	
	void Start()
	{
		GameObject NGUICamera = GameObject.FindGameObjectWithTag("NGUICamera");

		UICamera.EventType cameraType = NGUICamera.GetComponent<UICamera>().eventType;
		
		// For 3D event cameras the dialog is moved to a fixed z so that it draws at the tutorial
		// dialog depth.
		if(cameraType == UICamera.EventType.UI_3D || cameraType == UICamera.EventType.World_3D)
		{
			Vector3 _position = this.transform.position;
			_position.z = GameSetup.Z_POSITION_OF_PANEL_TUTORIAL_DIALOG_BOX;
			this.transform.position = _position;
		}
		
		if(this.speechAudioClips.Length > 0)
		{
			this.hasSpeechPack = true;
			
			this.backgroundMusicVolume = SoundManager_ZapZapMath.Instance.GetBackgroundMusicVolume();
			
			// The volume during speech is the initial volume times the speech rate, e.g. 0.8 ×
			// 0.25 = 0.2, faded in over 0.3 s; the value saved above is what gets restored.
			float _rate = SoundManager_ZapZapMath.Instance.GetInitialBackgroundMusicVolume() * SoundManager_ZapZapMath.Instance.GetBackgroundMusicVolumeRateDuringSpeech();
			SoundManager_ZapZapMath.Instance.SetBackgroundMusicVolume(_rate, hasTransition: true, transitionDuration: 0.3f);
			
			this.thisAudioSource = this.GetComponent<AudioSource>();
			
			if(this.thisAudioSource == null)
			{
				this.thisAudioSource = this.gameObject.AddComponent<AudioSource>();
			}
			
			// Started by name so that StopCoroutine with the same string can end it early.
			StartCoroutine("RunPlayingSpeechAudioClips");
		}
	}
	
	IEnumerator RunPlayingSpeechAudioClips()
	{
		int _numberOfClips = this.speechAudioClips.Length;
		
		for(int i = 0; i < _numberOfClips; ++i)
		{
			this.thisAudioSource.clip = this.speechAudioClips[i];
			this.thisAudioSource.loop = false;
			this.thisAudioSource.Play();
			
			// The do-while yields at least one frame per clip before it checks isPlaying.
			do
			{
				yield return null;
			}
			while(this.thisAudioSource.isPlaying);
		}
		
		this.StopPlayingSpeechAudioClips();
	}
	
	void StopPlayingSpeechAudioClips()
	{
		StopCoroutine("RunPlayingSpeechAudioClips");
		
		if(this.thisAudioSource != null)
		{
			// Removes the AudioSource component, including one that was already on the object
			// before Start.
			Destroy(this.thisAudioSource);
		}
		
		SoundManager_ZapZapMath.Instance.SetBackgroundMusicVolume(this.backgroundMusicVolume, hasTransition: true, transitionDuration: 0.3f);
	}
	
	public void SetUp(Action onYesCallback, Action onNoCallback)
	{
		this.onYesCallback = onYesCallback;
		this.onNoCallback = onNoCallback;
	}
	
	public void ClickYes()
	{
		if(this.onYesCallback != null)
		{
			this.onYesCallback();
		}
		
		// Speech is stopped only if Start found clips, so the music volume is left alone
		// otherwise.
		if(this.hasSpeechPack)
		{
			this.StopPlayingSpeechAudioClips();
		}
	}
	
	public void ClickNo()
	{
		if(this.onNoCallback != null)
		{
			this.onNoCallback();
		}

		if(this.hasSpeechPack)
		{
			this.StopPlayingSpeechAudioClips();
		}
	}
}
