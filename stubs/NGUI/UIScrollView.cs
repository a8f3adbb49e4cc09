// Stand-in for NGUI's UIScrollView and UIDragScrollView (global namespace, plug-in not shipped): moves a clipped panel's content by drags and by calls (MoveRelative, SetDragAmount, ResetPosition...).
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
		Custom,
	}

	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public enum ShowCondition
	{
		Always,
		OnlyIfNeeded,
		WhenDragging,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	/// <summary>
	/// Never read here, so content that fits still drags; NGUI's UIScrollView ignores the press
	/// when this is set and the content needs no moving.
	/// </summary>
	public bool disableDragIfFits = false;
	public bool smoothDragStart = true;
	public bool iOSDragEmulation = true;
	public float scrollWheelFactor = 0.25f;
	public float momentumAmount = 35f;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
	public Vector2 customMovement = new Vector2(1f, 0f);
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public OnDragNotification onMomentumMove;
	public OnDragNotification onStoppedMoving;

	[System.NonSerialized] public UICenterOnChild centerOnChild = null;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected bool mPressed = false;
	protected bool mCalculatedBounds = false;
	protected Bounds mBounds;
	/// <summary>
	/// Nothing here adds to the momentum and there is no LateUpdate, so content stops the moment a
	/// drag ends and onMomentumMove and onStoppedMoving are never called; NGUI builds momentum
	/// while dragging and spends it over later frames.
	/// </summary>
	protected Vector3 mMomentum = Vector3.zero;
	protected bool mDragStarted = false;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public bool isDragging { get { return mPressed && mDragStarted; } }

	public Vector3 currentMomentum { get { return mMomentum; } set { mMomentum = value; } }

	/// Bounds of the content's widgets in the scroll view's space.
	public virtual Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, cachedTransform);
			}
			return mBounds;
		}
	}

	public bool canMoveHorizontally
	{
		get
		{
			return movement == Movement.Horizontal || movement == Movement.Unrestricted ||
				(movement == Movement.Custom && customMovement.x != 0f);
		}
	}

	public bool canMoveVertically
	{
		get
		{
			return movement == Movement.Vertical || movement == Movement.Unrestricted ||
				(movement == Movement.Custom && customMovement.y != 0f);
		}
	}

	public virtual bool shouldMoveHorizontally
	{
		get
		{
			float size = bounds.size.x;
			if (panel.clipping == UIDrawCall.Clipping.SoftClip) size += panel.clipSoftness.x * 2f;
			return Mathf.RoundToInt(size - panel.width) > 0;
		}
	}

	public virtual bool shouldMoveVertically
	{
		get
		{
			float size = bounds.size.y;
			if (panel.clipping == UIDrawCall.Clipping.SoftClip) size += panel.clipSoftness.y * 2f;
			return Mathf.RoundToInt(size - panel.height) > 0;
		}
	}

	Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	protected virtual void Awake()
	{
		mTrans = transform;
		mPanel = GetComponent<UIPanel>();
	}

	public void InvalidateBounds() { mCalculatedBounds = false; }

	/// Moves the content so it starts at its top-left (or pivot) edge.
	public void ResetPosition()
	{
		if (!gameObject.activeInHierarchy) return;
		mCalculatedBounds = false;
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, false);
		SetDragAmount(pv.x, 1f - pv.y, true);
	}

	/// Positions the content so the view shows the fraction (x, y) of it: 0 is the left/top end, 1 the right/bottom end.
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		if (panel == null) return;
		DisableSpring();

		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;

		Vector4 clip = panel.finalClipRegion;
		float hx = clip.z * 0.5f;
		float hy = clip.w * 0.5f;
		float left = b.min.x + hx;
		float right = b.max.x - hx;
		float bottom = b.min.y + hy;
		float top = b.max.y - hy;
		if (panel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= panel.clipSoftness.x;
			right += panel.clipSoftness.x;
			bottom -= panel.clipSoftness.y;
			top += panel.clipSoftness.y;
		}

		float ox = Mathf.Lerp(left, right, x);
		float oy = Mathf.Lerp(top, bottom, y);

		if (!updateScrollbars)
		{
			Vector3 pos = cachedTransform.localPosition;
			if (canMoveHorizontally) pos.x += clip.x - ox;
			if (canMoveVertically) pos.y += clip.y - oy;
			cachedTransform.localPosition = pos;
		}

		Vector2 co = panel.clipOffset;
		if (canMoveHorizontally) co.x = ox - panel.baseClipRegion.x;
		if (canMoveVertically) co.y = oy - panel.baseClipRegion.y;
		panel.clipOffset = co;

		if (updateScrollbars) UpdateScrollbars(mDragStarted);
	}

	/// Moves the content by the given offset in the panel's space; the clip region moves the other way.
	public virtual void MoveRelative(Vector3 relative)
	{
		cachedTransform.localPosition += relative;
		Vector2 co = panel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		panel.clipOffset = co;
		UpdateScrollbars(false);
	}

	/// Pulls the content back inside the clip region; returns true when it had to move.
	public bool RestrictWithinBounds(bool instant)
	{
		return RestrictWithinBounds(instant, true, true);
	}

	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		if (panel == null) return false;
		Bounds b = bounds;
		Vector3 constraint = NGUIMath.ConstrainRect(panel.finalClipRegion, b.min, b.max);
		if (!horizontal) constraint.x = 0f;
		if (!vertical) constraint.y = 0f;
		if (constraint.sqrMagnitude <= 0.1f) return false;
		if (!instant && dragEffect == DragEffect.MomentumAndSpring)
		{
			Vector3 pos = cachedTransform.localPosition + constraint;
			pos.x = Mathf.Round(pos.x);
			pos.y = Mathf.Round(pos.y);
			SpringPanel.Begin(panel.gameObject, pos, 8f);
		}
		else
		{
			MoveRelative(constraint);
			mMomentum = Vector3.zero;
		}
		return true;
	}

	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	public void UpdatePosition()
	{
		// Only the cached bounds are dropped here; NGUI's UpdatePosition also moves the content to
		// match the current scroll bar values.
		mCalculatedBounds = false;
	}

	/// Scroll bars show where the view is within the content.
	public virtual void UpdateScrollbars(bool recalculateBounds)
	{
		if (panel == null) return;
		if (recalculateBounds) mCalculatedBounds = false;
		if (horizontalScrollBar == null && verticalScrollBar == null) return;
		Bounds b = bounds;
		Vector4 clip = panel.finalClipRegion;
		if (horizontalScrollBar != null && b.size.x > clip.z)
		{
			float span = b.size.x - clip.z;
			horizontalScrollBar.value = Mathf.Clamp01((clip.x - clip.z * 0.5f - b.min.x) / span);
		}
		if (verticalScrollBar != null && b.size.y > clip.w)
		{
			float span = b.size.y - clip.w;
			verticalScrollBar.value = Mathf.Clamp01((b.max.y - (clip.y + clip.w * 0.5f)) / span);
		}
	}

	public void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		if (pressed)
		{
			mPressed = true;
			mDragStarted = false;
			mMomentum = Vector3.zero;
			mCalculatedBounds = false;
			DisableSpring();
		}
		else
		{
			bool wasDragging = mDragStarted;
			mPressed = false;
			mDragStarted = false;
			if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None) RestrictWithinBounds(dragEffect == DragEffect.None, canMoveHorizontally, canMoveVertically);
			if (wasDragging && onDragFinished != null) onDragFinished();
			if (centerOnChild != null) centerOnChild.Recenter();
		}
	}

	/// Moves the content by the current touch's delta along the allowed axes.
	public void Drag()
	{
		if (!mPressed || !enabled || !gameObject.activeInHierarchy) return;
		UICamera.MouseOrTouch touch = UICamera.currentTouch;
		if (touch == null) return;
		if (!mDragStarted)
		{
			mDragStarted = true;
			if (onDragStarted != null) onDragStarted();
		}
		// Screen-pixel touch deltas are applied unchanged; NGUI projects the touch onto the
		// panel's plane and applies smoothDragStart and iOS-style edge resistance.
		Vector3 offset = new Vector3(touch.delta.x, touch.delta.y, 0f);
		if (movement == Movement.Horizontal) offset.y = 0f;
		else if (movement == Movement.Vertical) offset.x = 0f;
		else if (movement == Movement.Custom)
		{
			offset.x *= customMovement.x;
			offset.y *= customMovement.y;
		}
		MoveRelative(offset);
	}

	public void Scroll(float delta)
	{
		if (!enabled || !gameObject.activeInHierarchy || scrollWheelFactor == 0f) return;
		DisableSpring();
		// The content moves at once by delta × scrollWheelFactor × 100 (a delta of 1 at 0.25 gives
		// 25), vertically when allowed and otherwise horizontally; NGUI accumulates the wheel and
		// moves the content over later frames.
		Vector3 offset = canMoveVertically ? new Vector3(0f, delta * scrollWheelFactor * 100f, 0f) : new Vector3(delta * scrollWheelFactor * 100f, 0f, 0f);
		MoveRelative(offset);
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	UIScrollView mScroll;
	bool mAutoFind = false;
	bool mStarted = false;

	void OnEnable()
	{
		if (mStarted && (mAutoFind || mScroll == null)) FindScrollView();
	}

	void Start()
	{
		mStarted = true;
		FindScrollView();
	}

	void FindScrollView()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(transform);
		if (scrollView == null)
		{
			scrollView = sv;
			mAutoFind = true;
		}
		else if (scrollView == sv) mAutoFind = true;
		mScroll = scrollView;
	}

	void OnPress(bool pressed)
	{
		if (scrollView != null && enabled && gameObject.activeInHierarchy) scrollView.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (scrollView != null && enabled && gameObject.activeInHierarchy) scrollView.Drag();
	}

	void OnScroll(float delta)
	{
		if (scrollView != null && enabled && gameObject.activeInHierarchy) scrollView.Scroll(delta);
	}
}
