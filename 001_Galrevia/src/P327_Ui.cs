/*
 * Builds the answer input for the equation game: the player turns a knob, and a full set of turns
 * one way answers "equal" while the other way answers "not equal". P327_Knob snaps the inherited
 * drag rotation to 15-degree steps and counts whole turns. P327_Ui forwards those counts and the
 * partial progress to P327_ChargeBar, which lights its six P327_ChargeLight entries. On reaching a
 * limit it raises onSelectedAnswer; ShowRightWrong then plays the rocket's launch or abort, and
 * P327_Rocket's events bring back the bubbles and the knob.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

/// <summary>
/// One charge light: a light sprite and its border with separate on and off colours. prevStateOn
/// keeps the last full state so repeated SetOn or SetOff calls do nothing; it starts false, so
/// SetOff has no effect until the light has been turned on once.
/// </summary>
[Serializable]
public class P327_ChargeLight
{
	[SerializeField] private UI2DSprite lightSprite;
	[SerializeField] private UI2DSprite borderSprite;

	[SerializeField] private Color lightOnColor;
	[SerializeField] private Color lightOffColor;
	[SerializeField] private Color borderOnColor;
	[SerializeField] private Color borderOffColor;

	private bool prevStateOn;

	/// <summary>
	/// The animated path pops the border to 1.1 scale and tweens it back to 1 over 0.5 s while both
	/// colours fade over 0.167 s; instant just sets the colours.
	/// </summary>
	public void SetOn(bool instant = false)
	{
		// if the old state is ON and the new state is ON, ignore it
		if (prevStateOn)
			return;

		// if its turning on (from OFF to ON)
		if (!instant)
		{
			borderSprite.transform.localScale = Vector3.one * 1.1f;
			TweenScale.Begin(borderSprite.gameObject, 0.5f, Vector3.one);
			TweenColor.Begin(lightSprite.gameObject, 0.167f, lightOnColor);
			TweenColor.Begin(borderSprite.gameObject, 0.167f, borderOnColor);
		}
		else
		{
			lightSprite.color = lightOnColor;
			borderSprite.color = borderOnColor;
		}

		prevStateOn = true;
	}

	/// <summary>
	/// Values at or below 0 and at or above 1 become full animated SetOff or SetOn; between them
	/// the colours blend, e.g. 0.25 is a quarter of the way from off to on. The blend leaves
	/// prevStateOn unchanged, so the early returns still go by the last full state.
	/// </summary>
	public void SetPartialOn(float intensity)
	{
		if (intensity <= 0)
		{
			SetOff(false);
		}
		else if (intensity >= 1)
		{
			SetOn(false);
		}
		else
		{
			lightSprite.color = Color.Lerp(lightOffColor, lightOnColor, intensity);
			borderSprite.color = Color.Lerp(borderOffColor, borderOnColor, intensity);
		}
	}

	public void SetOff(bool instant = false)
	{
		// if the old state is OFF and the new state is OFF, ignore it
		if (!prevStateOn)
			return;

		// if its turning off (from ON to OFF)
		if (!instant)
		{
			// Mirror of SetOn: the border shrinks to 0.9 and tweens back to 1.
			borderSprite.transform.localScale = Vector3.one * 0.9f;
			TweenScale.Begin(borderSprite.gameObject, 0.5f, Vector3.one);
			TweenColor.Begin(lightSprite.gameObject, 0.167f, lightOffColor);
			TweenColor.Begin(borderSprite.gameObject, 0.167f, borderOffColor);
		}
		else
		{
			lightSprite.color = lightOffColor;
			borderSprite.color = borderOffColor;
		}

		
		prevStateOn = false;
	}
}


/// <summary>
/// Expects six lights: indexes 0-2 are the base block lit at zero turns, 3-5 fill for positive turn
/// counts and 0-2 empty for negative ones, matching the knob's default limits of three turns each
/// way.
/// </summary>
public class P327_ChargeBar : MonoBehaviour
{
	[SerializeField] private P327_ChargeLight[] lights;

	[Header("SFX")]
	[SerializeField] private AudioClip lightOnAudio;
	[SerializeField] private AudioClip lightOffAudio;
	
	/// <summary>
	/// Last turn count seen; it picks the on or off sound and is where SetPartialLight starts
	/// filling.
	/// </summary>
	private int cachedRevolutions;

	public void OnCompleteRevolution(int revolutions)
	{
		// The on sound plays only when the count rose; a drop or an unchanged count plays the off
		// sound.
		SoundManager_ZapZapMath.Instance.PlaySoundEffect(revolutions > cachedRevolutions ? lightOnAudio : lightOffAudio);
		cachedRevolutions = revolutions;

		if (revolutions > 0)
		{
			int rev = revolutions;

			lights[0].SetOn();
			lights[1].SetOn();
			lights[2].SetOn();

			// Counts down from the turn count: 2 lights indexes 3 and 4 and turns 5 off.
			for (int i = 3; i < lights.Length; i++)
			{
				if (rev > 0)
					lights[i].SetOn();
				else
					lights[i].SetOff();
				rev--;
			}

		}
		else if (revolutions < 0)
		{
			// Empties the base block from the top: -1 gives rev 2, so lights 0 and 1 stay on and 2
			// goes off; -3 gives 0 and turns all three off.
			int rev = 3 + revolutions;

			lights[3].SetOff();
			lights[4].SetOff();
			lights[5].SetOff();

			for (int i = 0; i < 3; i++)
			{
				if (rev > 0)
					lights[i].SetOn();
				else
					lights[i].SetOff();
				rev--;
			}
		}
		else
		{
			lights[0].SetOn();
			lights[1].SetOn();
			lights[2].SetOn();
			lights[3].SetOff();
			lights[4].SetOff();
			lights[5].SetOff();
		}
	}

	/// <summary>
	/// Instant, so a reset plays no tween; clearing cachedRevolutions makes the next turn compare
	/// against zero.
	/// </summary>
	public void ResetCharges()
	{
		lights[0].SetOn(true);
		lights[1].SetOn(true);
		lights[2].SetOn(true);
		lights[3].SetOff(true);
		lights[4].SetOff(true);
		lights[5].SetOff(true);

		cachedRevolutions = 0;
	}

	/// <summary>
	/// Shows progress toward the next whole turn. With cachedRevolutions 0, rev is 3: intensity 0.5
	/// blends light 3 half on, while -0.25 turns light 3 off and blends light 2 to 0.75.
	/// </summary>
	public void SetPartialLight(float intensity)
	{
		// cachedRevolutions + 3 is the first light past the neutral block. When it is 3 this
		// reaches index 6, past the six lights, so no light is lit above the top one.
		int rev = (cachedRevolutions) + 3;

		if (rev < lights.Length)
			lights[rev].SetPartialOn(intensity);
		
		if (intensity < 0)
		{
			if (rev > 0)
				lights[rev - 1].SetPartialOn(1 + intensity);
		}
		else if (rev < lights.Length)
			lights[rev].SetPartialOn(intensity);
		
		
	}
}


/// <summary>
/// Turns drag rotation into steps and whole turns. totalRotation is kept within one turn by
/// OnInternalCompleteRevolution, while totalCompleteRevs counts turns, positive one way and
/// negative the other.
/// </summary>
public class P327_Knob : WheelRotateBase
{
	[Serializable]
	public class TotalRevolutionEvent : UnityEvent<int>
	{
	}
	[Serializable]
	public class OnAngleChanged : UnityEvent<float>
	{
	}

	[SerializeField] private Transform arrows;
	[Header("Sprites")]
	[SerializeField] private Sprite evenSprite;
	[SerializeField] private Sprite oddSprite;

	[Header("NGUI")]
	[SerializeField] private UI2DSprite left;
	[SerializeField] private UI2DSprite right;

	[Header("SFX")]
	[SerializeField] private AudioClip ccwAudio;
	[SerializeField] private AudioClip cwAudio;

	public int minRevols = 3;
	public int maxRevols = 3;

	private int totalCompleteRevs;

	private bool wasEven;

	/// <summary>
	/// Last snapped angle; OnRotate acts only when it changes, so movement within one 15-degree
	/// step does nothing.
	/// </summary>
	private int oldKnobRotateAngle;

	[Space]
	public UnityEvent onReachMaxRevolution = new UnityEvent();
	public UnityEvent onReachMinRevolution = new UnityEvent();
	public TotalRevolutionEvent onTotalRevolutionChanged = new TotalRevolutionEvent();
	public OnAngleChanged onKnobRotated = new OnAngleChanged();

	protected override void Awake ()
	{
		base.Awake ();
	}

	public override void OnRotate (float angle)
	{
		// Snaps and negates: totalRotation 100 gives floor(6.67) = 6, an angle of -90;
		// totalRotation -100 gives floor(-6.67) = -7, an angle of 105.
		int knobRotateAngle = -Mathf.FloorToInt (totalRotation / 15f) * 15;

		if (knobRotateAngle != oldKnobRotateAngle)
		{
			arrows.rotation = Quaternion.Euler (0, 0, knobRotateAngle);
			// The sprite alternates on each step by the parity of the step count; for negative
			// steps C# % gives -1, which also counts as odd.
			SetKnobSprite (Mathf.FloorToInt (totalRotation / 15f) % 2 == 0);

			// A fall in the snapped angle, which is a rise in totalRotation, plays cwAudio; a rise
			// plays ccwAudio.
			SoundManager_ZapZapMath.Instance.PlaySoundEffect ((oldKnobRotateAngle - knobRotateAngle) > 0 ? cwAudio : ccwAudio);

			oldKnobRotateAngle = knobRotateAngle;

			// Reports the fraction of a turn, e.g. 90/360 = 0.25 or -105/360 ≈ -0.29, only within
			// a single turn; a full 360 is handled by OnInternalCompleteRevolution.
			if (Math.Abs (knobRotateAngle) < 360)
				onKnobRotated.Invoke (-knobRotateAngle / 360f);
		}
	}

	protected override void OnDrag (Vector2 delta)
	{
		base.OnDrag (delta);
	}

	public void ResetWheel ()
	{
		totalRotation = 0f;
		totalCompleteRevs = 0;
		SetKnobSprite (true);
	}

	protected override void OnInternalCompleteRevolution (int direction)
	{
		// Removing a full turn from totalRotation raises the snapped angle by 360, so the old
		// angle moves the same way and the next OnRotate sees no change: totalRotation 360 (angle
		// -360) becomes 0, and the old angle -360 becomes 0.
		totalRotation -= 360 * direction;
		oldKnobRotateAngle += 360 * direction;

		totalCompleteRevs += direction;
		// Fires before the limit checks, so the charge bar also shows the turn that reaches a
		// limit.
		onTotalRevolutionChanged.Invoke (totalCompleteRevs);

		// Min Revo
		if (totalCompleteRevs <= -minRevols)
		{
			onReachMinRevolution.Invoke ();
			arrows.rotation = Quaternion.identity;
		}
		else if (totalCompleteRevs >= maxRevols)
		{
			onReachMaxRevolution.Invoke ();
			arrows.rotation = Quaternion.identity;
		}
		else
		{
			onCompleteRevolution.Invoke(direction);
		}

		SetKnobSprite (true);
	}

	void SetKnobSprite (bool isEven)
	{
		if (wasEven == isEven)
			return;

		left.sprite2D = isEven ? evenSprite : oddSprite;
		right.sprite2D = isEven ? evenSprite : oddSprite;

		wasEven = isEven;
	}
}


/// <summary>
/// Relays the rocket's playback points as sounds and events; P327_Ui takes it from the rocket
/// Animator's object and listens to its three events.
/// </summary>
public class P327_Rocket : MonoBehaviour
{
	[SerializeField] private ParticleSystem leftParticle;
	[SerializeField] private ParticleSystem rightParticle;

	[Header("SFX")]
	[SerializeField] private AudioClip correctAudio;
	[SerializeField] private AudioClip wrongAudio;
	[SerializeField] private AudioClip rocketLaunchAudio;
	[SerializeField] private AudioClip rocketPowerDownAudio;
	
	public UnityEvent onPlayInstruction = new UnityEvent();
	public UnityEvent onPlayCorrect = new UnityEvent();
	public UnityEvent onPlayWrong = new UnityEvent();

	public void OnPlayCorrectAbort ()
	{
		SoundManager_ZapZapMath.Instance.PlaySoundEffect (correctAudio);
		onPlayWrong.Invoke();
	}

	public void OnPlayWrongAbort ()
	{
		SoundManager_ZapZapMath.Instance.PlaySoundEffect (wrongAudio);
		onPlayCorrect.Invoke();
	}

	public void OnPlayCorrectLaunch ()
	{
		SoundManager_ZapZapMath.Instance.PlaySoundEffect (correctAudio);
		onPlayCorrect.Invoke();
	}

	public void OnPlayWrongLaunch ()
	{
		SoundManager_ZapZapMath.Instance.PlaySoundEffect (wrongAudio);
		onPlayWrong.Invoke ();
	}

	public void OnPlayInstruction()
	{
		onPlayInstruction.Invoke();
	}

	public void PlayLaunchSFX()
	{
		SoundManager_ZapZapMath.Instance.PlaySoundEffect (rocketLaunchAudio);
		
		leftParticle.Stop();
		rightParticle.Stop();
	}

	private void PlaySmoke()
	{
		leftParticle.Play();
		rightParticle.Play();
	}

	public void PlayAbortSFX()
	{
		SoundManager_ZapZapMath.Instance.PlaySoundEffect (rocketPowerDownAudio);
	}
}


/// <summary>
/// Ties knob, charge bar and rocket together for one question and raises the player's choice as
/// onSelectedAnswer: true at the maximum turn count, false at the minimum.
/// </summary>
public class P327_Ui : MonoBehaviour
{
	[Serializable]
	public class P327_SelectAnswerEvent : UnityEvent<bool>
	{
	}

	[SerializeField] private Animator background;
	[SerializeField] private Animator rocket;
	private P327_Rocket rocketCallback;

	[SerializeField] private Transform correctBubble;
	private TweenScale correctBubbleTweenScale;
	[SerializeField] private Transform wrongBubble;
	private TweenScale wrongBubbleTweenScale;
	[SerializeField] private Transform instructionBubble;
	private TweenScale instructionBubbleTweenScale;

	[SerializeField] private P327_Knob wheel;
	[SerializeField] private P327_ChargeBar chargeBar;

	[SerializeField] private UILabel leftEquation;
	[SerializeField] private UILabel rightEquation;

	[Header("Callback")]
	[SerializeField] private P327_SelectAnswerEvent _onSelectedAnswer = new P327_SelectAnswerEvent();
	/// <summary>
	/// Wraps the serialized event, so listeners set in the inspector and ones added in code, such
	/// as the game manager's, share one event.
	/// </summary>
	public P327_SelectAnswerEvent onSelectedAnswer { get { return _onSelectedAnswer; } set { _onSelectedAnswer = value; } }

	/// <summary>
	/// Empty until a limit is reached; OnReachMax or OnReachMin set it and ShowRightWrong fires it
	/// on the rocket.
	/// </summary>
	private string triggerId = string.Empty;

	void Awake()
	{
		rocketCallback = rocket.GetComponent<P327_Rocket>();
		rocketCallback.onPlayInstruction.AddListener(OnPlayInstruction);
		rocketCallback.onPlayCorrect.AddListener(OnPlayCorrect);
		rocketCallback.onPlayWrong.AddListener(OnPlayWrong);

		wheel.onTotalRevolutionChanged.AddListener(OnTotalRevolutionChanged);
		wheel.onReachMaxRevolution.AddListener(OnReachMax);
		wheel.onReachMinRevolution.AddListener(OnReachMin);
		wheel.onKnobRotated.AddListener(OnKnobRotated);

		correctBubbleTweenScale = correctBubble.GetComponent<TweenScale>();
		wrongBubbleTweenScale = wrongBubble.GetComponent<TweenScale>();
		instructionBubbleTweenScale = instructionBubble.GetComponent<TweenScale>();
	}

	public void SetToDefaultState()
	{
		wheel.ResetWheel();
		chargeBar.ResetCharges();
	}

	/// <summary>
	/// Resets everything for a new question: animators, knob, charge bar, bubbles hidden at zero
	/// scale, and both equation sides. The knob is not made interactive here; OnPlayInstruction
	/// does that.
	/// </summary>
	public IEnumerator PrepareUI(GameManager_P327_AL.ResponseQuestion_P327 question)
	{
		rocket.SetTrigger("Idle");
		background.SetTrigger("Reset");

		wheel.ResetWheel();
		chargeBar.ResetCharges();

		correctBubble.localScale = Vector3.zero;
		wrongBubble.localScale = Vector3.zero;
		instructionBubble.localScale = Vector3.zero;

		leftEquation.text = question.leftEquation;
		rightEquation.text = question.rightEquation;

		yield return 0;
	}

	/// <summary>
	/// Sets IsCorrect before firing the trigger so the animator has the result for its transition,
	/// locks the knob, then waits 4.5 s for a launch and 3.5 s for an abort.
	/// </summary>
	public IEnumerator ShowRightWrong(bool isCorrect)
	{
		rocket.SetBool("IsCorrect", isCorrect);
		rocket.SetTrigger(triggerId);

		wheel.interactable = false;

		yield return new WaitForSeconds(triggerId == "Launch" ? 4.5f : 3.5f);
	}






	private void OnReachMax()
	{
		instructionBubbleTweenScale.PlayReverse();
		// Set before the answer is raised, because the listener starts the scoring that later
		// calls ShowRightWrong with this trigger. Only the launch path also triggers the
		// background.
		triggerId = "Launch";
		background.SetTrigger(triggerId);
		_onSelectedAnswer.Invoke(true);
	}

	private void OnReachMin()
	{
		instructionBubbleTweenScale.PlayReverse();
		triggerId = "Abort";
		_onSelectedAnswer.Invoke(false);
	}

	private void OnTotalRevolutionChanged(int totalRevs)
	{
		chargeBar.OnCompleteRevolution(totalRevs);
	}

	private void OnPlayCorrect()
	{
		correctBubbleTweenScale.ResetToBeginning();
		correctBubbleTweenScale.PlayForward();
	}

	private void OnPlayWrong()
	{
		wrongBubbleTweenScale.ResetToBeginning();
		wrongBubbleTweenScale.PlayForward();
	}

	/// <summary>
	/// In this file, the only place that makes the knob interactive again after ShowRightWrong
	/// locks it.
	/// </summary>
	private void OnPlayInstruction()
	{
		wheel.interactable = true;
		instructionBubbleTweenScale.PlayForward();
	}

	/// <summary>
	/// Passes the knob's fraction of a turn, in steps of 15/360, to partially light the next
	/// charge.
	/// </summary>
	private void OnKnobRotated(float nextRevolutionPercent)
	{
		chargeBar.SetPartialLight(nextRevolutionPercent);
	}
}
