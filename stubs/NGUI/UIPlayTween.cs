// Stand-in for NGUI's UIPlayTween (global namespace, plug-in not shipped): plays the tweens of one group on a target object, then calls onFinished.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public static UIPlayTween current;

	public GameObject tweenTarget;
	public int tweenGroup = 0;
	public Trigger trigger = Trigger.OnClick;
	public Direction playDirection = Direction.Forward;
	public bool resetOnPlay = false;
	public bool resetIfDisabled = false;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
	public bool includeChildren = false;

	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UITweener[] mTweens;
	int mActive = 0;

	/// <summary>
	/// Only the click and press triggers start tweens here; NGUI's UIPlayTween also plays on hover,
	/// select, toggle, double-click and drag-over or drag-out, which this stub never does.
	/// </summary>
	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Play(true);
	}

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (trigger == Trigger.OnPress || trigger == (isPressed ? Trigger.OnPressTrue : Trigger.OnPressFalse)) Play(isPressed);
	}

	public void Play() { Play(true); }

	public void Play(bool forward)
	{
		mActive = 0;
		GameObject go = tweenTarget == null ? gameObject : tweenTarget;

		if (!go.activeInHierarchy)
		{
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
			NGUITools.SetActive(go, true);
		}

		mTweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();

		if (mTweens.Length == 0)
		{
			if (disableWhenFinished != DisableCondition.DoNotDisable) NGUITools.SetActive(go, false);
			return;
		}

		if (playDirection == Direction.Reverse) forward = !forward;

		for (int i = 0; i < mTweens.Length; ++i)
		{
			UITweener tw = mTweens[i];
			if (tw.tweenGroup != tweenGroup) continue;
			if (!tw.gameObject.activeInHierarchy) NGUITools.SetActive(tw.gameObject, true);
			++mActive;
			EventDelegate.Add(tw.onFinished, OnTweenFinished, true);
			if (playDirection == Direction.Toggle)
			{
				tw.Toggle();
				continue;
			}
			if (resetOnPlay || (resetIfDisabled && !tw.enabled))
			{
				tw.Play(forward);
				tw.ResetToBeginning();
			}
			tw.Play(forward);
		}
	}

	void OnTweenFinished()
	{
		if (--mActive != 0 || current != null) return;
		current = this;
		try
		{
			EventDelegate.Execute(onFinished);
			if (disableWhenFinished != DisableCondition.DoNotDisable && UITweener.current != null)
			{
				int dir = (int)UITweener.current.direction;
				if (dir == (int)disableWhenFinished)
				{
					GameObject go = tweenTarget == null ? gameObject : tweenTarget;
					NGUITools.SetActive(go, false);
				}
			}
		}
		finally
		{
			current = null;
		}
	}
}
