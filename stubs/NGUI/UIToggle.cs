// Stand-in for NGUI's UIToggle (global namespace, plug-in not shipped): an on/off control; in a group, turning one on turns the others off; calls onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
	public static List<UIToggle> list = new List<UIToggle>();
	public static UIToggle current;

	public int group = 0;
	public UIWidget activeSprite;
	public bool invertSpriteState = false;
	public bool startsActive = false;
	public bool instantTween = false;
	public bool optionCanBeNone = false;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[System.NonSerialized] bool mIsActive = true;
	[System.NonSerialized] bool mStarted = false;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone) Set(value, true);
		}
	}

	public bool isColliderEnabled
	{
		get
		{
			Collider c = GetComponent<Collider>();
			if (c != null) return c.enabled;
			Collider2D b = GetComponent<Collider2D>();
			return b != null && b.enabled;
		}
	}

	void OnEnable() { list.Add(this); }

	void OnDisable() { list.Remove(this); }

	/// On its first frame the toggle takes startsActive as a change, so onChange is called.
	public void Start()
	{
		if (mStarted) return;
		mIsActive = !startsActive;
		mStarted = true;
		bool instant = instantTween;
		instantTween = true;
		Set(startsActive, true);
		instantTween = instant;
	}

	void OnClick()
	{
		if (enabled && isColliderEnabled) value = !value;
	}

	public void Set(bool state, bool notify = true)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
			if (activeSprite != null) activeSprite.alpha = SpriteAlpha(state);
			return;
		}
		if (mIsActive == state) return;

		if (group != 0 && state)
		{
			// Copy: turning a toggle off may change the list.
			UIToggle[] others = list.ToArray();
			for (int i = 0; i < others.Length; ++i)
			{
				UIToggle other = others[i];
				if (other != this && other != null && other.group == group) other.Set(false, true);
			}
		}

		mIsActive = state;

		if (activeSprite != null)
		{
			if (instantTween || !gameObject.activeInHierarchy) activeSprite.alpha = SpriteAlpha(state);
			else TweenAlpha.Begin(activeSprite.gameObject, 0.15f, SpriteAlpha(state));
		}

		if (notify && current == null)
		{
			UIToggle before = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = before;
			}
		}
	}

	float SpriteAlpha(bool state)
	{
		bool shown = invertSpriteState ? !state : state;
		return shown ? 1f : 0f;
	}
}
