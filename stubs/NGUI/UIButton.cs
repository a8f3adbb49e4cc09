// Stand-in for NGUI's UIButton (global namespace, plug-in not shipped): a clickable control that calls its onClick EventDelegates and swaps its sprite by state.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public bool dragHighlight = false;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	public Sprite hoverSprite2D;
	public Sprite pressedSprite2D;
	public Sprite disabledSprite2D;
	public bool pixelSnap = false;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[System.NonSerialized] UISprite mSprite;
	[System.NonSerialized] UI2DSprite mSprite2D;
	[System.NonSerialized] string mNormalSprite;
	[System.NonSerialized] Sprite mNormalSprite2D;

	/// Enabled, active and with an enabled collider (a button without one takes no clicks).
	public override bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			if (!gameObject.activeInHierarchy) return false;
			Collider col = GetComponent<Collider>();
			if (col != null && col.enabled) return true;
			Collider2D c2d = GetComponent<Collider2D>();
			return c2d != null && c2d.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = value;
				SetStateOfAll(value);
				return;
			}
			Collider2D c2d = GetComponent<Collider2D>();
			if (c2d != null)
			{
				c2d.enabled = value;
				SetStateOfAll(value);
				return;
			}
			enabled = value;
		}
	}

	void SetStateOfAll(bool on)
	{
		UIButton[] buttons = GetComponents<UIButton>();
		foreach (UIButton b in buttons) b.SetState(on ? State.Normal : State.Disabled, false);
	}

	public string normalSprite
	{
		get
		{
			if (!mInitDone) OnInit();
			return mNormalSprite;
		}
		set
		{
			if (!mInitDone) OnInit();
			mNormalSprite = value;
			if (mSprite != null && mState == State.Normal) mSprite.spriteName = value;
		}
	}

	public Sprite normalSprite2D
	{
		get
		{
			if (!mInitDone) OnInit();
			return mNormalSprite2D;
		}
		set
		{
			if (!mInitDone) OnInit();
			mNormalSprite2D = value;
			if (mSprite2D != null && mState == State.Normal) mSprite2D.sprite2D = value;
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		mSprite = mWidget as UISprite;
		mSprite2D = mWidget as UI2DSprite;
		if (mSprite != null) mNormalSprite = mSprite.spriteName;
		if (mSprite2D != null) mNormalSprite2D = mSprite2D.sprite2D;
	}

	protected override void OnEnable()
	{
		if (isEnabled)
		{
			base.OnEnable();
		}
		else SetState(State.Disabled, true);
	}

	protected override void OnDragOver()
	{
		if (isEnabled && (dragHighlight || (UICamera.currentTouch != null && UICamera.currentTouch.pressed == gameObject)))
			base.OnDragOver();
	}

	protected override void OnDragOut()
	{
		if (isEnabled && (dragHighlight || (UICamera.currentTouch != null && UICamera.currentTouch.pressed == gameObject)))
			base.OnDragOut();
	}

	/// What UICamera sends on a click: runs onClick with current set to this button.
	protected virtual void OnClick()
	{
		// Unlike NGUI, this never checks UICamera.currentTouchID, so right and middle mouse clicks
		// (touch IDs -2 and -3) also run onClick here.
		if (current == null && isEnabled)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onClick);
			}
			finally
			{
				current = null;
			}
		}
	}

	public override void SetState(State state, bool immediate)
	{
		base.SetState(state, immediate);
		if (mSprite != null)
		{
			string name;
			switch (state)
			{
				case State.Hover: name = string.IsNullOrEmpty(hoverSprite) ? mNormalSprite : hoverSprite; break;
				case State.Pressed: name = string.IsNullOrEmpty(pressedSprite) ? mNormalSprite : pressedSprite; break;
				case State.Disabled: name = string.IsNullOrEmpty(disabledSprite) ? mNormalSprite : disabledSprite; break;
				default: name = mNormalSprite; break;
			}
			// pixelSnap is never read here, while NGUI calls MakePixelPerfect on the sprite after
			// swapping it when pixelSnap is set.
			if (!string.IsNullOrEmpty(name)) mSprite.spriteName = name;
		}
		else if (mSprite2D != null)
		{
			Sprite sp;
			switch (state)
			{
				case State.Hover: sp = hoverSprite2D != null ? hoverSprite2D : mNormalSprite2D; break;
				case State.Pressed: sp = pressedSprite2D != null ? pressedSprite2D : mNormalSprite2D; break;
				case State.Disabled: sp = disabledSprite2D != null ? disabledSprite2D : mNormalSprite2D; break;
				default: sp = mNormalSprite2D; break;
			}
			if (sp != null) mSprite2D.sprite2D = sp;
		}
	}
}
