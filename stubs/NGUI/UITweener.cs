// Stand-in for NGUI's UITweener (global namespace, plug-in not shipped): moves a value from 'from' to 'to' on the engine's frames over its duration, after its delay, then calls onFinished.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public static UITweener current;

	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	[HideInInspector] public Method method = Method.Linear;
	[HideInInspector] public Style style = Style.Once;
	[HideInInspector] public AnimationCurve animationCurve = DefaultCurve();
	[HideInInspector] public bool ignoreTimeScale = true;
	[HideInInspector] public float delay = 0f;
	[HideInInspector] public float duration = 1f;
	[HideInInspector] public bool steeperCurves = false;
	[HideInInspector] public int tweenGroup = 0;
	[HideInInspector] public bool useFixedUpdate = false;
	[HideInInspector] public List<EventDelegate> onFinished = new List<EventDelegate>();
	[HideInInspector] public GameObject eventReceiver;
	[HideInInspector] public string callWhenFinished;
	[System.NonSerialized] public float timeScale = 1f;

	bool mStarted = false;
	float mStartTime = 0f;
	float mDuration = 0f;
	float mAmountPerDelta = 1000f;
	float mFactor = 0f;

	List<EventDelegate> mTemp = null;

	static AnimationCurve DefaultCurve()
	{
		return new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	}

	/// Change of the factor per second: 1 / duration, signed by the direction of play.
	public float amountPerDelta
	{
		get
		{
			if (duration == 0f) return 1000f;
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(1f / duration) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	public Direction direction
	{
		get { return amountPerDelta < 0f ? Direction.Reverse : Direction.Forward; }
	}

	protected virtual void Reset()
	{
		if (!mStarted)
		{
			SetStartToCurrentValue();
			SetEndToCurrentValue();
		}
	}

	protected virtual void Start() { DoUpdate(); }

	protected void Update()
	{
		if (!useFixedUpdate) DoUpdate();
	}

	protected void FixedUpdate()
	{
		if (useFixedUpdate) DoUpdate();
	}

	/// One step of the tween, by the frame's time (unscaled when ignoreTimeScale is set).
	protected void DoUpdate()
	{
		bool unscaled = ignoreTimeScale && !useFixedUpdate;
		float now = unscaled ? Time.unscaledTime : Time.time;
		float step = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;

		// The first step after (re)starting only fixes the start time.
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = now + delay;
			step = 0f;
		}
		if (now < mStartTime) return;

		if (duration == 0f) mFactor += 1f;
		else mFactor += amountPerDelta * step * timeScale;

		switch (style)
		{
			case Style.Loop:
				if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
				break;
			case Style.PingPong:
				if (mFactor > 1f || mFactor < 0f)
				{
					// Bounce back off the end that was passed.
					float over = mFactor > 1f ? mFactor - 1f : -mFactor;
					over -= Mathf.Floor(over);
					mFactor = mFactor > 1f ? 1f - over : over;
					mAmountPerDelta = -mAmountPerDelta;
				}
				break;
		}

		bool done = style == Style.Once && (duration == 0f || mFactor < 0f || mFactor > 1f);
		if (!done)
		{
			Sample(mFactor, false);
			return;
		}

		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor, true);
		enabled = false;
		if (current == this) return;

		UITweener outer = current;
		current = this;
		try
		{
			if (onFinished != null)
			{
				// Callbacks may add, set or remove callbacks while they run: the running list is kept
				// aside, and whatever was added meanwhile joins what stays of it.
				List<EventDelegate> running = onFinished;
				mTemp = running;
				onFinished = new List<EventDelegate>();
				try
				{
					EventDelegate.Execute(running);
				}
				finally
				{
					List<EventDelegate> added = onFinished;
					onFinished = new List<EventDelegate>();
					for (int i = 0; i < added.Count; ++i) EventDelegate.Add(onFinished, added[i], added[i] != null && added[i].oneShot);
					for (int i = 0; i < running.Count; ++i)
					{
						EventDelegate ed = running[i];
						if (ed != null && !ed.oneShot) EventDelegate.Add(onFinished, ed, false);
					}
					mTemp = null;
				}
			}
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		finally
		{
			current = outer;
		}
	}

	public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

	public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }

	public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }

	public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }

	public void RemoveOnFinished(EventDelegate del)
	{
		if (onFinished != null) onFinished.Remove(del);
		if (mTemp != null) mTemp.Remove(del);
	}

	protected virtual void OnDisable() { mStarted = false; }

	public void Finish()
	{
		if (enabled)
		{
			Sample((mAmountPerDelta > 0f) ? 1f : 0f, true);
			enabled = false;
		}
	}

	/// Applies the tween at the given factor (0..1) through its method and curve.
	public void Sample(float factor, bool isFinished)
	{
		float t = Mathf.Clamp01(factor);
		float v;
		switch (method)
		{
			case Method.EaseIn:
				v = 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
				if (steeperCurves) v = v * v;
				break;
			case Method.EaseOut:
				v = Mathf.Sin(t * Mathf.PI * 0.5f);
				if (steeperCurves) v = 1f - (1f - v) * (1f - v);
				break;
			case Method.EaseInOut:
				v = t - Mathf.Sin(t * Mathf.PI * 2f) / (Mathf.PI * 2f);
				if (steeperCurves)
				{
					float half = Mathf.Abs(v * 2f - 1f);
					float s = 1f - (1f - half) * (1f - half);
					v = v < 0.5f ? 0.5f - s * 0.5f : 0.5f + s * 0.5f;
				}
				break;
			case Method.BounceIn:
				v = Bounce(t);
				break;
			case Method.BounceOut:
				v = 1f - Bounce(1f - t);
				break;
			default:
				v = t;
				break;
		}
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(v) : v, isFinished);
	}

	/// Rises to 1 in four arcs, each lower than the one before.
	static float Bounce(float t)
	{
		const float k = 7.5625f;
		const float d = 2.75f;
		if (t < 1f / d) return k * t * t;
		if (t < 2f / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
		t -= 2.625f / d;
		return k * t * t + 0.984375f;
	}

	public void Play() { Play(true); }

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	public virtual void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;

		if (!enabled)
		{
			enabled = true;
			mStarted = false;
		}

		DoUpdate();
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = (amountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void Toggle()
	{
		if (mFactor > 0f)
		{
			mAmountPerDelta = -amountPerDelta;
		}
		else
		{
			mAmountPerDelta = Mathf.Abs(amountPerDelta);
		}
		enabled = true;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// Finds (or adds) the tween of kind T on the object, resets it and enables it.
	public static T Begin<T>(GameObject go, float duration, float delay = 0f) where T : UITweener
	{
		T comp = go.GetComponent<T>();

		if (comp != null && comp.tweenGroup != 0)
		{
			comp = null;
			T[] comps = go.GetComponents<T>();
			for (int i = 0, imax = comps.Length; i < imax; ++i)
			{
				comp = comps[i];
				if (comp != null && comp.tweenGroup == 0) break;
				comp = null;
			}
		}

		if (comp == null)
		{
			comp = go.AddComponent<T>();
			if (comp == null)
			{
				Debug.LogError("Unable to add " + typeof(T) + " to " + go.name, go);
				return null;
			}
		}

		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.duration = duration;
		comp.mDuration = duration;
		comp.delay = delay;
		comp.mAmountPerDelta = duration > 0f ? Mathf.Abs(1f / duration) : 1000f;
		comp.style = Style.Once;
		comp.animationCurve = DefaultCurve();
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.onFinished.Clear();
		if (comp.mTemp != null) comp.mTemp.Clear();
		comp.enabled = true;
		return comp;
	}

	public virtual void SetStartToCurrentValue() { }

	public virtual void SetEndToCurrentValue() { }
}
