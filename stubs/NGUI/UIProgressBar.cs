// Stand-in for NGUI's UIProgressBar, UISlider and UIScrollBar (global namespace, plug-in not shipped): a value clamped to 0..1 (snapped to steps if set) that calls onChange, its thumb standing at the value along the foreground; a slider's thumb dragged sets the value where the pointer is.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public enum FillDirection
	{
		LeftToRight,
		RightToLeft,
		BottomToTop,
		TopToBottom,
	}

	public static UIProgressBar current;

	public Transform thumb;
	[SerializeField] protected UIWidget mBG;
	[SerializeField] protected UIWidget mFG;
	[SerializeField] protected float mValue = 1f;
	[SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;

	public int numberOfSteps = 0;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	public UIWidget foregroundWidget { get { return mFG; } set { if (mFG != value) { mFG = value; ForceUpdate(); } } }
	public UIWidget backgroundWidget { get { return mBG; } set { if (mBG != value) { mBG = value; ForceUpdate(); } } }
	public FillDirection fillDirection { get { return mFill; } set { if (mFill != value) { mFill = value; ForceUpdate(); } } }

	public float value
	{
		get
		{
			if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set { Set(value, true); }
	}

	public float alpha
	{
		get
		{
			if (mFG != null) return mFG.alpha;
			if (mBG != null) return mBG.alpha;
			return 1f;
		}
		set
		{
			if (mFG != null) mFG.alpha = value;
			if (mBG != null) mBG.alpha = value;
		}
	}

	protected void Set(float val, bool notify)
	{
		val = Mathf.Clamp01(val);
		if (mValue == val) return;
		float before = value;
		mValue = val;
		if (before == value) return;
		ForceUpdate();
		if (notify && gameObject.activeInHierarchy && current == null)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = null;
			}
		}
	}

	protected virtual void Start()
	{
		ForceUpdate();
	}

	protected bool isHorizontal { get { return mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft; } }
	protected bool isInverted { get { return mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom; } }

	/// Shows the value: a filled foreground sprite gets it as fill amount; the thumb stands at the value along the
	/// foreground (else the background), across its middle.
	public virtual void ForceUpdate()
	{
		UIBasicSprite sprite = mFG as UIBasicSprite;
		if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) sprite.fillAmount = value;
		UIWidget track = mFG != null ? mFG : mBG;
		if (thumb == null || track == null) return;
		Vector3[] c = track.worldCorners;
		Vector3 from = isHorizontal ? Vector3.Lerp(c[0], c[1], 0.5f) : Vector3.Lerp(c[0], c[3], 0.5f);
		Vector3 to = isHorizontal ? Vector3.Lerp(c[2], c[3], 0.5f) : Vector3.Lerp(c[1], c[2], 0.5f);
		thumb.position = Vector3.Lerp(from, to, isInverted ? 1f - value : value);
	}

	/// The value at a point on the screen: how far along the foreground it lies.
	protected float ScreenToValue(Vector2 screenPos)
	{
		if (mFG == null) return value;
		Vector3 local = mFG.cachedTransform.InverseTransformPoint(UICamera.mainCamera.ScreenToWorldPoint(screenPos));
		Vector3[] c = mFG.localCorners;
		float diff = isHorizontal ? (local.x - c[0].x) / (c[2].x - c[0].x) : (local.y - c[0].y) / (c[2].y - c[0].y);
		return isInverted ? 1f - diff : diff;
	}
}

public class UISlider : UIProgressBar
{
	float mOffset;
	Vector2 mPointer;

	/// A thumb with a collider of its own takes its press and drag (NGUI's listener on it).
	protected override void Start()
	{
		if (thumb != null && (thumb.GetComponent<Collider>() != null || thumb.GetComponent<Collider2D>() != null) && (mFG == null || thumb != mFG.cachedTransform))
		{
			UIEventListener listener = UIEventListener.Get(thumb.gameObject);
			listener.onPress += OnPressForeground;
			listener.onDrag += OnDragForeground;
		}
		base.Start();
	}

	/// Pressed where the pointer is (as NGUI's last event position, which its drag's deltas then move): the value keeps
	/// its offset from the value there.
	protected void OnPressForeground(GameObject go, bool isPressed)
	{
		if (!isPressed) return;
		mPointer = Input.mousePosition;
		mOffset = mFG == null ? 0f : value - ScreenToValue(mPointer);
	}

	protected void OnDragForeground(GameObject go, Vector2 delta)
	{
		mPointer += delta;
		value = mOffset + ScreenToValue(mPointer);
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
}

public class UIScrollBar : UISlider
{
	[SerializeField] protected float mSize = 1f;

	public float barSize
	{
		get { return mSize; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mSize != val)
			{
				mSize = val;
				ForceUpdate();
			}
		}
	}
}
