/*
 * Drives a radial fill countdown: SetUp stores the duration and arms Update, StartTimer begins
 * ticking with a looping tick clip, and each frame Update subtracts elapsed time and redraws
 * through UpdateTimer. When time runs out it switches to a looping times-up clip, plays the child
 * tweeners forward, empties the fill and raises onTimerExpired. ResetTimer restores the full
 * duration and rewinds those tweeners.
 */
using UnityEngine;
public class RadialCountdownTimer : MonoBehaviour
{
	private enum TimerState
	{
		IDLE,
		RUNNING,
		PAUSED,
		EXPIRED
	}

	[SerializeField]
	private UI2DSprite fillerSprite;

	[SerializeField]
	private AudioClip timerSound;

	[SerializeField]
	private AudioClip timesUpSound;

	private bool isTimerSetUp;

	private bool isReadyToProceed;

	private TimerState currentTimerState;

	private float totalTime;

	private float remainingTime;

	private Color fillerSpriteOriginalColor;

	private AudioSource thisAudioSource;

	private UITweener[] thisTweeners;

	public System.Action onTimerExpired;

	/// <summary>
	/// Caches the sprite's starting color so UpdateTimer can restore it at half time or more, and
	/// adds an AudioSource when none is attached.
	/// </summary>
	private void Awake()
	{
		fillerSpriteOriginalColor = fillerSprite.color;
		thisAudioSource = GetComponent<AudioSource>();
		if (thisAudioSource == null)
		{
			thisAudioSource = base.gameObject.AddComponent<AudioSource>();
			thisAudioSource.volume = 0.7f;
			thisAudioSource.playOnAwake = false;
		}
		thisTweeners = GetComponentsInChildren<UITweener>();
		isReadyToProceed = true;
	}

	private void Update()
	{
		if (!isTimerSetUp || !isReadyToProceed)
		{
			return;
		}
		// Only RUNNING counts down, and expiry moves the state to EXPIRED, so the times-up
		// sequence and callback fire once until StartTimer runs again.
		if (currentTimerState == TimerState.RUNNING)
		{
			remainingTime -= Time.deltaTime;
			if (remainingTime > 0f)
			{
				UpdateTimer();
				return;
			}
			currentTimerState = TimerState.EXPIRED;
			thisAudioSource.Stop();
			thisAudioSource.clip = timesUpSound;
			thisAudioSource.loop = true;
			thisAudioSource.Play();
			if (thisTweeners != null)
			{
				for (int i = 0; i < thisTweeners.Length; i++)
				{
					thisTweeners[i].PlayForward();
				}
			}
			fillerSprite.fillAmount = 0f;
			if (onTimerExpired != null)
			{
				onTimerExpired();
			}
		}
	}

	public void SetUp(float totalTime)
	{
		this.totalTime = totalTime;
		remainingTime = totalTime;
		UpdateTimer();
		isTimerSetUp = true;
	}

	public void StartTimer()
	{
		currentTimerState = TimerState.RUNNING;
		thisAudioSource.clip = timerSound;
		thisAudioSource.loop = true;
		thisAudioSource.Play();
	}

	public void StopTimer()
	{
		currentTimerState = TimerState.PAUSED;
		thisAudioSource.Stop();
	}

	public void ResetTimer()
	{
		remainingTime = totalTime;
		UpdateTimer();
		if (thisTweeners != null)
		{
			for (int i = 0; i < thisTweeners.Length; i++)
			{
				UITweener tweener = thisTweeners[i];
				tweener.ResetToBeginning();
				tweener.enabled = false;
			}
		}
	}

	public void StopCurrentSound()
	{
		thisAudioSource.Stop();
	}

	/// <summary>
	/// Fill equals remaining over total time; for example 3 of 10 seconds gives 0.3, which selects
	/// the second tint and a 30 percent fill, while 0.5 or more restores the original color.
	/// </summary>
	private void UpdateTimer()
	{
		float fillRatio = remainingTime / totalTime;
		if (fillRatio >= 0.5f)
		{
			fillerSprite.color = fillerSpriteOriginalColor;
		}
		else if (fillRatio < 0.5f && fillRatio > 0.2f)
		{
			fillerSprite.color = new Color32(219, 201, 45, byte.MaxValue);
		}
		else if (fillRatio < 0.2f)
		{
			fillerSprite.color = new Color32(219, 45, 63, byte.MaxValue);
		}
		fillerSprite.fillAmount = fillRatio;
	}
}
