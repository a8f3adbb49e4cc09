// Stand-in for NGUI's UIPanel and UIDrawCall (global namespace, plug-in not shipped): a panel keeps its alpha, depth, sorting order and clip region; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping : int
	{
		None = 0,
		TextureMask = 1,
		SoftClip = 3,
		ConstrainButDontClip = 4,
	}
}

public class UIPanel : UIRect
{
	public static List<UIPanel> list = new List<UIPanel>();

	public delegate void OnClippingMoved(UIPanel panel);

	public OnClippingMoved onClipMove;

	[SerializeField] float mAlpha = 1f;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	[SerializeField] int mDepth = 0;
	[SerializeField] int mSortingOrder = 0;
	[SerializeField] string mSortingLayerName;
	[SerializeField] bool mUseSortingOrder = false;

	public int startingRenderQueue = 3000;

	public override float alpha
	{
		get { return mAlpha; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mAlpha != val)
			{
				// Only the panel's own changed flag is set here; NGUI's UIPanel also marks its
				// draw calls dirty and invalidates its widgets when alpha changes.
				mAlpha = val;
				mChanged = true;
			}
		}
	}

	public int depth
	{
		get { return mDepth; }
		set
		{
			if (mDepth != value)
			{
				mDepth = value;
				list.Sort(CompareFunc);
			}
		}
	}

	public int sortingOrder
	{
		get { return mSortingOrder; }
		set { mSortingOrder = value; }
	}

	public bool useSortingOrder
	{
		get { return mUseSortingOrder; }
		set { mUseSortingOrder = value; }
	}

	public string sortingLayerName
	{
		get { return mSortingLayerName; }
		set { mSortingLayerName = value; }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { if (mClipping != value) { mClipping = value; mChanged = true; } }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (Mathf.Abs(mClipOffset.x - value.x) > 0.001f || Mathf.Abs(mClipOffset.y - value.y) > 0.001f)
			{
				mClipOffset = value;
				if (onClipMove != null) onClipMove(this);
			}
		}
	}

	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set
		{
			if (mClipRange != value)
			{
				mClipRange = value;
				if (onClipMove != null) onClipMove(this);
			}
		}
	}

	/// Clip region with the offset added: centre x, centre y, width, height.
	public Vector4 finalClipRegion
	{
		get
		{
			Vector2 size = GetViewSize();
			if (mClipping != UIDrawCall.Clipping.None)
				return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y);
			return new Vector4(0f, 0f, size.x, size.y);
		}
	}

	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set { mClipSoftness = value; }
	}

	public float width { get { return GetViewSize().x; } }
	public float height { get { return GetViewSize().y; } }

	/// Corners of the visible region in the panel's local space: bottom-left, top-left, top-right, bottom-right.
	public Vector3[] localCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - 0.5f * cr.z, y0 = cr.y - 0.5f * cr.w;
			float x1 = x0 + cr.z, y1 = y0 + cr.w;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			Transform t = cachedTransform;
			for (int i = 0; i < 4; ++i) c[i] = t.TransformPoint(c[i]);
			return c;
		}
	}

	/// Widgets drawn by this panel: those under it whose nearest panel is this one.
	public List<UIWidget> widgets
	{
		get
		{
			// Each read builds a fresh list by searching all children, so every read walks the
			// hierarchy and edits to the list are lost; in NGUI this is a kept list that widgets
			// join when they attach to the panel.
			List<UIWidget> result = new List<UIWidget>();
			UIWidget[] all = GetComponentsInChildren<UIWidget>(true);
			for (int i = 0; i < all.Length; ++i)
				if (NGUITools.FindInParents<UIPanel>(all[i].gameObject) == this) result.Add(all[i]);
			return result;
		}
	}

	public static int CompareFunc(UIPanel a, UIPanel b)
	{
		if (a == b || a == null || b == null) return 0;
		if (a.mDepth != b.mDepth) return a.mDepth < b.mDepth ? -1 : 1;
		return a.GetInstanceID() < b.GetInstanceID() ? -1 : 1;
	}

	public Vector2 GetViewSize()
	{
		if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
		UIRoot root = NGUITools.FindInParents<UIRoot>(cachedGameObject);
		Vector2 screen = NGUITools.screenSize;
		if (root != null && screen.y > 0f)
		{
			float h = root.activeHeight;
			return new Vector2(screen.x * h / screen.y, h);
		}
		return screen;
	}

	public void SetRect(float x, float y, float width, float height)
	{
		int w = Mathf.FloorToInt(width + 0.5f);
		int h = Mathf.FloorToInt(height + 0.5f);
		w = (w >> 1) << 1;
		h = (h >> 1) << 1;
		if (w < 2) w = 2;
		if (h < 2) h = 2;
		baseClipRegion = new Vector4(Mathf.Floor(x + 0.5f), Mathf.Floor(y + 0.5f), w, h);
	}

	public void Refresh()
	{
		mChanged = true;
		List<UIWidget> ws = widgets;
		for (int i = 0; i < ws.Count; ++i) ws[i].MarkAsChanged();
	}

	protected override void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
		list.Sort(CompareFunc);
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		list.Remove(this);
		base.OnDisable();
	}

	/// Anchors move the sides of the clip region.
	protected override void OnAnchor()
	{
		if (mClipping == UIDrawCall.Clipping.None) return;
		Vector3 pos = cachedTransform.localPosition;
		float left = pos.x + mClipRange.x - 0.5f * mClipRange.z;
		float right = left + mClipRange.z;
		float bottom = pos.y + mClipRange.y - 0.5f * mClipRange.w;
		float top = bottom + mClipRange.w;

		if (leftAnchor.target) { Vector4 s = GetTargetSides(leftAnchor.target); left = Mathf.Lerp(s.x, s.z, leftAnchor.relative) + leftAnchor.absolute; }
		if (rightAnchor.target) { Vector4 s = GetTargetSides(rightAnchor.target); right = Mathf.Lerp(s.x, s.z, rightAnchor.relative) + rightAnchor.absolute; }
		if (bottomAnchor.target) { Vector4 s = GetTargetSides(bottomAnchor.target); bottom = Mathf.Lerp(s.y, s.w, bottomAnchor.relative) + bottomAnchor.absolute; }
		if (topAnchor.target) { Vector4 s = GetTargetSides(topAnchor.target); top = Mathf.Lerp(s.y, s.w, topAnchor.relative) + topAnchor.absolute; }

		float w = Mathf.Max(2f, right - left);
		float h = Mathf.Max(2f, top - bottom);
		baseClipRegion = new Vector4(left + 0.5f * w - pos.x, bottom + 0.5f * h - pos.y, w, h);
	}
}
