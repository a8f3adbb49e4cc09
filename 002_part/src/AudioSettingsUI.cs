/*
 * Drives two slide switches on an NGUI settings panel, one for background music and one for sound
 * effects. Awake reads the current settings from AudioSettingManager and binds the trigger
 * handlers, and Start places each knob and label to match. A tap on the trigger at the other
 * position, or a press on the knob that is released past a threshold, runs a TurnOn_ or TurnOff_
 * method. That method tweens the knob, waits for the slide to finish, then flips the flag, rebinds
 * the triggers and applies the change through AudioSettingManager. ClickToSave passes the final
 * flags to the manager's Set calls and then notifies the owner.
 */
using UnityEngine;
using System;
using System.Collections;

public class AudioSettingsUI : MonoBehaviour
{
	[SerializeField]
	private Camera inputCamera;

	[SerializeField]
	private GameObject backgroundMusicButtonObject;
	[SerializeField]
	private UILabel backgroundMusicButtonLabel;

	[SerializeField]
	private GameObject soundEffectButtonObject;
	[SerializeField]
	private UILabel soundEffectButtonLabel;
	
	[SerializeField]
	private UIEventTrigger triggerOfBackgroundMusicOn;
	[SerializeField]
	private UIEventTrigger triggerOfBackgroundMusicOff;
	
	[SerializeField]
	private UIEventTrigger triggerOfSoundEffectOn;
	[SerializeField]
	private UIEventTrigger triggerOfSoundEffectOff;
	
	/// <summary>
	/// Local positions used as tween targets for each knob; Start also uses the Off ones to place a
	/// knob whose setting is off.
	/// </summary>
	[SerializeField]
	private Transform positionOfBackgroundMusicOn;
	[SerializeField]
	private Transform positionOfBackgroundMusicOff;
	
	[SerializeField]
	private Transform positionOfSoundEffectOn;
	[SerializeField]
	private Transform positionOfSoundEffectOff;
	
	/// <summary>
	/// World-space x thresholds: a knob that is on must be released to the right of its Off slide
	/// position to switch off, and one that is off must be released to the left of its On slide
	/// position to switch on.
	/// </summary>
	[SerializeField]
	private Transform slidePosOfBackgroundMusicOn;
	[SerializeField]
	private Transform slidePosOfBackgroundMusicOff;
	
	[SerializeField]
	private Transform slidePosOfSoundEffectOn;
	[SerializeField]
	private Transform slidePosOfSoundEffectOff;
	
	private bool isBackgroundMusicOn;
	private bool isSoundEffectOn;
	
	/// <summary>
	/// Set in Awake to twice the tween duration (0.1 s × 2 = 0.2 s), so the label and flag change
	/// only after the knob has finished sliding.
	/// </summary>
	private float buttonSlidingCompleteTime;
	
	private const float BUTTON_SLIDING_DURATION = 0.1f;
	
	private string localisedString_ON = "ON";
	private string localisedString_OFF = "OFF";
	
	/// <summary>
	/// Invoked at the end of ClickToSave when assigned; null is allowed.
	/// </summary>
	public Action onSaveButtonClickedCallback;
	
	void Awake()
	{
		this.localisedString_ON = GameSetting.GetLocalizedString("ON");
		this.localisedString_OFF = GameSetting.GetLocalizedString("OFF");
		
		this.buttonSlidingCompleteTime = BUTTON_SLIDING_DURATION * 2f;
		
		this.isBackgroundMusicOn = AudioSettingManager.IsBackgroundMusicOn();
		this.isSoundEffectOn = AudioSettingManager.IsSoundEffectOn();
		
		// Activates both triggers of each switch and binds the handlers that match the stored
		// settings.
		this.UpdateBackgroundMusicTrigger();
		this.UpdateSoundEffectTrigger();
	}
	
	void Start()
	{
		// Only the off case moves the knob; when the setting is on, the knob stays where the scene
		// placed it and just the label is set.
		if(!isBackgroundMusicOn)
		{
			this.backgroundMusicButtonObject.transform.localPosition = positionOfBackgroundMusicOff.localPosition;
			this.backgroundMusicButtonLabel.text = this.localisedString_OFF;
		}
		else
		{
			this.backgroundMusicButtonLabel.text = this.localisedString_ON;
		}
		
		if(!isSoundEffectOn)
		{
			this.soundEffectButtonObject.transform.localPosition = positionOfSoundEffectOff.localPosition;
			this.soundEffectButtonLabel.text = this.localisedString_OFF;
		}
		else
		{
			this.soundEffectButtonLabel.text = this.localisedString_ON;
		}
	}
	
	void TurnOn_BackgroundMusic()
	{
		// Both triggers are deactivated so no further tap or press can start a second toggle while
		// the knob slides; UpdateBackgroundMusicTrigger reactivates them afterwards.
		triggerOfBackgroundMusicOn.gameObject.SetActive(false);
		triggerOfBackgroundMusicOff.gameObject.SetActive(false);
		
		TweenPosition _tween = TweenPosition.Begin(backgroundMusicButtonObject, BUTTON_SLIDING_DURATION, positionOfBackgroundMusicOn.localPosition);
		_tween.method = UITweener.Method.EaseIn;
		
		StartCoroutine(RunTurningOn_BackgroundMusic());
	}
	
	IEnumerator RunTurningOn_BackgroundMusic()
	{
		// A realtime wait, so the switch still completes when Time.timeScale is 0.
		yield return new WaitForSecondsRealtime(this.buttonSlidingCompleteTime);
		
		this.backgroundMusicButtonLabel.text = this.localisedString_ON;
		this.isBackgroundMusicOn = true;
		this.UpdateBackgroundMusicTrigger();
		
		// Applies the change at once; ClickToSave is what passes the final choice to the Set
		// calls.
		AudioSettingManager.EnableAllBackgroundMusic();
	}
	
	void TurnOff_BackgroundMusic()
	{
		triggerOfBackgroundMusicOn.gameObject.SetActive(false);
		triggerOfBackgroundMusicOff.gameObject.SetActive(false);
		
		TweenPosition _tween = TweenPosition.Begin(backgroundMusicButtonObject, BUTTON_SLIDING_DURATION, positionOfBackgroundMusicOff.localPosition);
		_tween.method = UITweener.Method.EaseIn;
		
		StartCoroutine(RunTurningOff_BackgroundMusic());
	}
	
	IEnumerator RunTurningOff_BackgroundMusic()
	{
		yield return new WaitForSecondsRealtime(this.buttonSlidingCompleteTime);
		
		this.backgroundMusicButtonLabel.text = this.localisedString_OFF;
		this.isBackgroundMusicOn = false;
		this.UpdateBackgroundMusicTrigger();
		
		AudioSettingManager.DisableAllBackgroundMusic();
	}
	
	void PressBackgroundMusicButton()
	{
		// The current flag and both thresholds are read when the press begins and passed by value,
		// so the decision made after release uses that state.
		StartCoroutine(this.WaitForReleasingButton(this.isBackgroundMusicOn, this.slidePosOfBackgroundMusicOn.position.x, this.slidePosOfBackgroundMusicOff.position.x,
			this.TurnOn_BackgroundMusic, this.TurnOff_BackgroundMusic));
	}
	
	void TurnOn_SoundEffect()
	{
		triggerOfSoundEffectOn.gameObject.SetActive(false);
		triggerOfSoundEffectOff.gameObject.SetActive(false);
		
		TweenPosition _tween = TweenPosition.Begin(soundEffectButtonObject, BUTTON_SLIDING_DURATION, positionOfSoundEffectOn.localPosition);
		_tween.method = UITweener.Method.EaseIn;
		
		StartCoroutine(RunTurningOn_SoundEffect());
	}
	
	IEnumerator RunTurningOn_SoundEffect()
	{
		yield return new WaitForSecondsRealtime(this.buttonSlidingCompleteTime);
		
		this.soundEffectButtonLabel.text = this.localisedString_ON;
		this.isSoundEffectOn = true;
		this.UpdateSoundEffectTrigger();
		
		AudioSettingManager.EnableAllSoundEffects();
	}
	
	void TurnOff_SoundEffect()
	{
		triggerOfSoundEffectOn.gameObject.SetActive(false);
		triggerOfSoundEffectOff.gameObject.SetActive(false);
		
		TweenPosition _tween = TweenPosition.Begin(soundEffectButtonObject, BUTTON_SLIDING_DURATION, positionOfSoundEffectOff.localPosition);
		_tween.method = UITweener.Method.EaseIn;
		
		StartCoroutine(RunTurningOff_SoundEffect());
	}
	
	IEnumerator RunTurningOff_SoundEffect()
	{
		yield return new WaitForSecondsRealtime(this.buttonSlidingCompleteTime);
		
		this.soundEffectButtonLabel.text = this.localisedString_OFF;
		this.isSoundEffectOn = false;
		this.UpdateSoundEffectTrigger();
		
		AudioSettingManager.DisableAllSoundEffects();
	}
	
	void PressSoundEffectButton()
	{
		StartCoroutine(this.WaitForReleasingButton(this.isSoundEffectOn, this.slidePosOfSoundEffectOn.position.x, this.slidePosOfSoundEffectOff.position.x,
			this.TurnOn_SoundEffect, this.TurnOff_SoundEffect));
	}
	
	/// <summary>
	/// Waits for the pointer that pressed a knob to be released, then decides whether the drag
	/// crossed the threshold. Touch is checked first: with any touch active it follows touch 0
	/// until its phase is Ended; otherwise it waits for the left mouse button to come up. Example:
	/// knob on, offSlidePosX 1.0, release at world x 1.3 calls turningOffCallback; a release at 0.8
	/// does nothing and the knob keeps its state.
	/// </summary>
	IEnumerator WaitForReleasingButton(bool isOn, float onSlidePosX, float offSlidePosX, Action turningOnCallback, 
		Action turningOffCallback)
	{
		Vector3 _pointerPos = Vector3.zero;
		
		if(Input.touchCount > 0)
		{
			while (Input.GetTouch (0).phase != TouchPhase.Ended)
			{
				yield return null;
			}
			_pointerPos = Input.GetTouch(0).position;
		}
		else
		{
			while(!Input.GetMouseButtonUp(0))
			{
				yield return null;
			}
			_pointerPos = Input.mousePosition;
		}
		
		// Only the x axis of the converted point is used.
		float _inputX = this.inputCamera.ScreenToWorldPoint(_pointerPos).x;
		if(isOn)
		{
			if(_inputX > offSlidePosX)
			{
				turningOffCallback();
			}
		}
		else
		{
			if(_inputX < onSlidePosX)
			{
				turningOnCallback();
			}
		}
	}
	
	/// <summary>
	/// Reactivates both triggers and rebinds them for the current state. The trigger at the other
	/// position gets a click handler that switches to it, and the trigger under the knob gets a
	/// press handler that starts the drag check. Clearing the opposite lists stops the previous
	/// state's handler from firing.
	/// </summary>
	public void UpdateBackgroundMusicTrigger()
	{
		this.triggerOfBackgroundMusicOn.gameObject.SetActive(true);
		this.triggerOfBackgroundMusicOff.gameObject.SetActive(true);
		
		if(!isBackgroundMusicOn)
		{
			this.triggerOfBackgroundMusicOn.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.TurnOn_BackgroundMusic)));
			this.triggerOfBackgroundMusicOn.onPress.Clear();
			
			this.triggerOfBackgroundMusicOff.onClick.Clear();
			this.triggerOfBackgroundMusicOff.onPress.Add(new EventDelegate(new EventDelegate.Callback(this.PressBackgroundMusicButton)));
		}
		else
		{
			this.triggerOfBackgroundMusicOff.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.TurnOff_BackgroundMusic)));
			this.triggerOfBackgroundMusicOff.onPress.Clear();
			
			this.triggerOfBackgroundMusicOn.onClick.Clear();
			this.triggerOfBackgroundMusicOn.onPress.Add(new EventDelegate(new EventDelegate.Callback(this.PressBackgroundMusicButton)));
		}
	}
	
	/// <summary>
	/// Same binding scheme as UpdateBackgroundMusicTrigger, applied to the sound-effect switch.
	/// </summary>
	public void UpdateSoundEffectTrigger()
	{
		this.triggerOfSoundEffectOn.gameObject.SetActive(true);
		this.triggerOfSoundEffectOff.gameObject.SetActive(true);
		
		if(!isSoundEffectOn)
		{
			this.triggerOfSoundEffectOn.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.TurnOn_SoundEffect)));
			this.triggerOfSoundEffectOn.onPress.Clear();
			
			this.triggerOfSoundEffectOff.onClick.Clear();
			this.triggerOfSoundEffectOff.onPress.Add(new EventDelegate(new EventDelegate.Callback(this.PressSoundEffectButton)));
		}
		else
		{
			this.triggerOfSoundEffectOff.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.TurnOff_SoundEffect)));
			this.triggerOfSoundEffectOff.onPress.Clear();
			
			this.triggerOfSoundEffectOn.onClick.Clear();
			this.triggerOfSoundEffectOn.onPress.Add(new EventDelegate(new EventDelegate.Callback(this.PressSoundEffectButton)));
		}
	}
	
	/// <summary>
	/// Reports the final flags for both switches through AudioSettingManager's Set calls, then runs
	/// onSaveButtonClickedCallback if one is assigned.
	/// </summary>
	public void ClickToSave()
	{
		if(isBackgroundMusicOn)
		{
			AudioSettingManager.SetBackgroundMusic_ON();
		}
		else
		{
			AudioSettingManager.SetBackgroundMusic_OFF();
		}
		
		if(isSoundEffectOn)
		{
			AudioSettingManager.SetSoundEffect_ON();
		}
		else
		{
			AudioSettingManager.SetSoundEffect_OFF();
		}
		
		if(this.onSaveButtonClickedCallback != null)
		{
			this.onSaveButtonClickedCallback();
		}
	}
}
