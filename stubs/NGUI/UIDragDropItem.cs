// Stand-in for NGUI's UIDragDropItem and UIDragDropContainer (global namespace, plug-in not shipped): an item that is picked up, moved by drag deltas and dropped onto a container or back where it came from.
using System.Collections.Generic;
using UnityEngine;

public class UIDragDropContainer : MonoBehaviour
{
	public Transform reparentTarget;

	protected virtual void Start()
	{
		if (reparentTarget == null) reparentTarget = transform;
	}
}

public class UIDragDropItem : MonoBehaviour
{
	public enum Restriction
	{
		None,
		Horizontal,
		Vertical,
		PressAndHold,
	}

	public static List<UIDragDropItem> draggedItems = new List<UIDragDropItem>();

	/// Whether the object is an item being dragged now.
	public static bool IsDragged(GameObject go)
	{
		foreach (UIDragDropItem drag in draggedItems)
			if (drag.gameObject == go) return true;
		return false;
	}

	public Restriction restriction = Restriction.None;
	public bool cloneOnDrag = false;
	public float pressAndHoldDelay = 1f;
	public bool interactable = true;

	[System.NonSerialized] protected Transform mTrans;
	[System.NonSerialized] protected Transform mParent;
	[System.NonSerialized] protected Collider mCollider;
	[System.NonSerialized] protected Collider2D mCollider2D;
	[System.NonSerialized] protected UIButton mButton;
	[System.NonSerialized] protected UIRoot mRoot;
	[System.NonSerialized] protected UIGrid mGrid;
	[System.NonSerialized] protected UITable mTable;
	[System.NonSerialized] protected float mDragStartTime = 0f;
	[System.NonSerialized] protected UIDragScrollView mDragScrollView = null;
	[System.NonSerialized] protected bool mPressed = false;
	[System.NonSerialized] protected bool mDragging = false;
	[System.NonSerialized] protected UICamera.MouseOrTouch mTouch;

	protected virtual void Awake()
	{
		mTrans = transform;
		mCollider = GetComponent<Collider>();
		mCollider2D = GetComponent<Collider2D>();
	}

	protected virtual void OnEnable() { }

	protected virtual void OnDisable()
	{
		if (mDragging) StopDragging(UICamera.hoveredObject);
	}

	protected virtual void Start()
	{
		mButton = GetComponent<UIButton>();
		mDragScrollView = GetComponent<UIDragScrollView>();
	}

	/// A press remembers the touch; the drag that follows must come from the same touch.
	protected virtual void OnPress(bool isPressed)
	{
		if (!interactable) return;
		if (isPressed)
		{
			if (!mPressed)
			{
				mTouch = UICamera.currentTouch;
				mDragStartTime = Time.unscaledTime + pressAndHoldDelay;
				mPressed = true;
			}
		}
		else if (mPressed && mTouch == UICamera.currentTouch)
		{
			mPressed = false;
			if (!mDragging) mTouch = null;
		}
	}

	protected virtual void Update()
	{
		if (restriction == Restriction.PressAndHold && mPressed && !mDragging && mDragStartTime < Time.unscaledTime)
			StartDragging();
	}

	protected virtual void OnDragStart()
	{
		if (!interactable) return;
		if (!enabled || mTouch != UICamera.currentTouch) return;

		if (restriction != Restriction.None && mTouch != null)
		{
			if (restriction == Restriction.Horizontal)
			{
				Vector2 delta = mTouch.totalDelta;
				if (Mathf.Abs(delta.x) < Mathf.Abs(delta.y)) return;
			}
			else if (restriction == Restriction.Vertical)
			{
				Vector2 delta = mTouch.totalDelta;
				if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) return;
			}
			else if (restriction == Restriction.PressAndHold)
			{
				return;
			}
		}
		StartDragging();
	}

	/// Starts dragging this item, or a copy of it when cloneOnDrag is set.
	public virtual UIDragDropItem StartDragging()
	{
		if (!interactable || mDragging) return null;

		if (cloneOnDrag)
		{
			mPressed = false;
			GameObject clone = NGUITools.AddChild(transform.parent.gameObject, gameObject);
			clone.transform.localPosition = transform.localPosition;
			clone.transform.localRotation = transform.localRotation;
			clone.transform.localScale = transform.localScale;

			UIDragDropItem item = clone.GetComponent<UIDragDropItem>();
			if (item != null)
			{
				item.interactable = true;
				item.mTouch = mTouch;
				item.mPressed = true;
				item.mDragging = true;
				item.Start();
				item.OnClone(gameObject);
				item.OnDragDropStart();
				if (UICamera.currentTouch == null) UICamera.currentTouch = mTouch;
				mTouch = null;
				if (UICamera.currentTouch != null)
				{
					UICamera.currentTouch.pressed = clone;
					UICamera.currentTouch.dragged = clone;
					UICamera.currentTouch.last = clone;
				}
			}
			return item;
		}

		mDragging = true;
		OnDragDropStart();
		return this;
	}

	protected virtual void OnClone(GameObject original) { }

	protected virtual void OnDrag(Vector2 delta)
	{
		if (!interactable) return;
		if (!mDragging || !enabled || mTouch != UICamera.currentTouch) return;
		OnDragDropMove(mRoot != null ? delta * mRoot.pixelSizeAdjustment : delta);
	}

	protected virtual void OnDragEnd()
	{
		if (!interactable) return;
		if (!enabled || mTouch != UICamera.currentTouch) return;
		StopDragging(UICamera.hoveredObject);
	}

	public void StopDragging(GameObject go = null)
	{
		if (mDragging)
		{
			mDragging = false;
			OnDragDropRelease(go);
		}
	}

	/// Lifts the item: input off, remembers its parent, grid and table, and asks them to lay out again.
	protected virtual void OnDragDropStart()
	{
		if (!draggedItems.Contains(this)) draggedItems.Add(this);

		if (mDragScrollView != null) mDragScrollView.enabled = false;
		if (mButton != null) mButton.isEnabled = false;
		else if (mCollider != null) mCollider.enabled = false;
		else if (mCollider2D != null) mCollider2D.enabled = false;

		mParent = mTrans.parent;
		mRoot = NGUITools.FindInParents<UIRoot>(mParent);
		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
		mTable = NGUITools.FindInParents<UITable>(mParent);

		Vector3 pos = mTrans.localPosition;
		pos.z = 0f;
		mTrans.localPosition = pos;

		TweenPosition tp = GetComponent<TweenPosition>();
		if (tp != null) tp.enabled = false;
		SpringPosition sp = GetComponent<SpringPosition>();
		if (sp != null) sp.enabled = false;

		NGUITools.MarkParentAsChanged(gameObject);

		if (mTable != null) mTable.repositionNow = true;
		if (mGrid != null) mGrid.repositionNow = true;
	}

	/// The delta is in the UI root's units: turned into world space through the root, then into the item's parent space, so
	/// the item stays under the pointer whatever the scale of the parents between.
	protected virtual void OnDragDropMove(Vector2 delta)
	{
		mTrans.localPosition += UIRoot.MoveIn(mRoot, mTrans.parent, delta);
	}

	/// Drops the item: into the container under the surface if there is one, else back to its parent.
	protected virtual void OnDragDropRelease(GameObject surface)
	{
		if (!cloneOnDrag)
		{
			if (mButton != null) mButton.isEnabled = true;
			else if (mCollider != null) mCollider.enabled = true;
			else if (mCollider2D != null) mCollider2D.enabled = true;

			UIDragDropContainer container = surface ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;
			if (container != null)
			{
				mTrans.parent = container.reparentTarget != null ? container.reparentTarget : container.transform;
				Vector3 pos = mTrans.localPosition;
				pos.z = 0f;
				mTrans.localPosition = pos;
			}
			else mTrans.parent = mParent;

			mParent = mTrans.parent;
			mGrid = NGUITools.FindInParents<UIGrid>(mParent);
			mTable = NGUITools.FindInParents<UITable>(mParent);

			if (mDragScrollView != null) mDragScrollView.enabled = true;

			NGUITools.MarkParentAsChanged(gameObject);

			if (mTable != null) mTable.repositionNow = true;
			if (mGrid != null) mGrid.repositionNow = true;
		}
		else NGUITools.Destroy(gameObject);

		OnDragDropEnd();
	}

	protected virtual void OnDragDropEnd()
	{
		draggedItems.Remove(this);
	}
}
