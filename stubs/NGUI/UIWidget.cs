// Stand-in for NGUI's UIWidget (global namespace, plug-in not shipped): a rectangle that keeps its colour, alpha, depth, size and pivot; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	public enum AspectRatioSource
	{
		Free,
		BasedOnWidth,
		BasedOnHeight,
	}

	public delegate void OnDimensionsChanged();
	public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, List<Vector3> verts, List<Vector2> uvs, List<Color> cols);

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public OnDimensionsChanged onChange;
	public OnPostFillCallback onPostFill;

	public bool autoResizeBoxCollider = false;
	public bool hideIfOffScreen = false;
	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
	public float aspectRatio = 1f;

	[System.NonSerialized] protected UIPanel mPanel;

	public virtual int minWidth { get { return 2; } }
	public virtual int minHeight { get { return 2; } }

	/// With keepAspectRatio, the side not named by it follows the other (see SetDimensions).
	public int width
	{
		get { return mWidth; }
		set
		{
			int min = minWidth;
			if (value < min) value = min;
			if (mWidth != value && keepAspectRatio != AspectRatioSource.BasedOnHeight) SetDimensions(value, mHeight);
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			int min = minHeight;
			if (value < min) value = min;
			if (mHeight != value && keepAspectRatio != AspectRatioSource.BasedOnWidth) SetDimensions(mWidth, value);
		}
	}

	public Color color
	{
		get { return mColor; }
		set
		{
			if (mColor != value)
			{
				mColor = value;
				mChanged = true;
			}
		}
	}

	public override float alpha
	{
		get { return mColor.a; }
		set
		{
			if (mColor.a != value)
			{
				mColor.a = value;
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
				mChanged = true;
			}
		}
	}

	/// Changing the pivot keeps the widget where it is on screen, as NGUI does.
	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot == value) return;
			Vector2 before = pivotOffset;
			mPivot = value;
			Vector2 after = pivotOffset;
			Transform t = cachedTransform;
			Vector3 pos = t.localPosition;
			Vector3 scale = t.localScale;
			pos.x += (after.x - before.x) * mWidth * scale.x;
			pos.y += (after.y - before.y) * mHeight * scale.y;
			// The shifted position is not rounded in this stub, while NGUI's widget rounds its new
			// local x and y.
			t.localPosition = pos;
			mChanged = true;
		}
	}

	public Pivot rawPivot
	{
		get { return mPivot; }
		set { mPivot = value; mChanged = true; }
	}

	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	public Vector3[] localCorners
	{
		get
		{
			Vector2 offset = pivotOffset;
			float x0 = -offset.x * mWidth;
			float y0 = -offset.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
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

	public virtual Vector4 drawingDimensions
	{
		get
		{
			Vector3[] c = localCorners;
			return new Vector4(c[0].x, c[0].y, c[2].x, c[2].y);
		}
	}

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(cachedGameObject);
			return mPanel;
		}
		set { mPanel = value; }
	}

	public bool isVisible
	{
		// This stub checks only enabled, active in hierarchy and final alpha, while NGUI's widget
		// is also not visible when its panel culls it.
		get { return enabled && cachedGameObject.activeInHierarchy && finalAlpha > 0.001f; }
	}

	/// <summary>
	/// In this stub material and shader keep whatever is set, and mainTexture is always null and
	/// ignores sets. NGUI's base widget returns no material, takes texture and shader from the
	/// material, and throws when any of these three is set.
	/// </summary>
	public virtual Material material { get; set; }
	public virtual Texture mainTexture { get { return null; } set { } }
	public virtual Shader shader { get; set; }

	public void SetDimensions(int w, int h)
	{
		if (keepAspectRatio == AspectRatioSource.BasedOnWidth) h = Mathf.RoundToInt(w / aspectRatio);
		else if (keepAspectRatio == AspectRatioSource.BasedOnHeight) w = Mathf.RoundToInt(h * aspectRatio);
		if (mWidth == w && mHeight == h) return;
		mWidth = w;
		mHeight = h;
		if (keepAspectRatio == AspectRatioSource.Free && h != 0) aspectRatio = (float)w / h;
		mChanged = true;
		if (autoResizeBoxCollider) ResizeCollider();
		if (onChange != null) onChange();
	}

	public void SetRect(float x, float y, float width, float height)
	{
		Vector2 po = pivotOffset;
		float fx = Mathf.Lerp(x, x + width, po.x);
		float fy = Mathf.Lerp(y, y + height, po.y);
		int finalWidth = Mathf.FloorToInt(width + 0.5f);
		int finalHeight = Mathf.FloorToInt(height + 0.5f);
		if (po.x == 0.5f) finalWidth = ((finalWidth >> 1) << 1);
		if (po.y == 0.5f) finalHeight = ((finalHeight >> 1) << 1);
		Transform t = cachedTransform;
		Vector3 pos = t.localPosition;
		pos.x = Mathf.Floor(fx + 0.5f);
		pos.y = Mathf.Floor(fy + 0.5f);
		if (finalWidth < minWidth) finalWidth = minWidth;
		if (finalHeight < minHeight) finalHeight = minHeight;
		t.localPosition = pos;
		SetDimensions(finalWidth, finalHeight);
	}

	public void ResizeCollider()
	{
		NGUITools.UpdateWidgetCollider(this);
	}

	/// Bounds of the widget's corners in the space of the given transform.
	public Bounds CalculateBounds(Transform relativeParent)
	{
		if (relativeParent == null)
		{
			Vector3[] lc = localCorners;
			Bounds lb = new Bounds(lc[0], Vector3.zero);
			for (int i = 1; i < 4; ++i) lb.Encapsulate(lc[i]);
			return lb;
		}
		Vector3[] wc = worldCorners;
		Bounds b = new Bounds(relativeParent.InverseTransformPoint(wc[0]), Vector3.zero);
		for (int i = 1; i < 4; ++i) b.Encapsulate(relativeParent.InverseTransformPoint(wc[i]));
		return b;
	}

	public Bounds CalculateBounds() { return CalculateBounds(null); }

	/// The panel is looked up again, as the widget may have been moved or copied under another one.
	protected override void OnEnable()
	{
		mPanel = null;
		base.OnEnable();
	}

	public override void ParentHasChanged()
	{
		base.ParentHasChanged();
		mPanel = null;
	}

	public virtual void MarkAsChanged()
	{
		mChanged = true;
	}

	public virtual void MakePixelPerfect()
	{
		// This stub only rounds the local position, while NGUI's widget also sets x and y of the
		// local scale to their signs and z to 1.
		Vector3 pos = cachedTransform.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		pos.z = Mathf.Round(pos.z);
		cachedTransform.localPosition = pos;
	}

	public virtual void OnFill(List<Vector3> verts, List<Vector2> uvs, List<Color> cols) { }

	protected override void OnAnchor()
	{
		Transform parent = cachedTransform.parent;
		Vector3 pos = cachedTransform.localPosition;
		Vector2 po = pivotOffset;
		float left = pos.x - po.x * mWidth;
		float bottom = pos.y - po.y * mHeight;
		float right = left + mWidth;
		float top = bottom + mHeight;

		if (leftAnchor.target) { Vector4 s = GetTargetSides(leftAnchor.target); left = Mathf.Lerp(s.x, s.z, leftAnchor.relative) + leftAnchor.absolute; }
		if (rightAnchor.target) { Vector4 s = GetTargetSides(rightAnchor.target); right = Mathf.Lerp(s.x, s.z, rightAnchor.relative) + rightAnchor.absolute; }
		if (bottomAnchor.target) { Vector4 s = GetTargetSides(bottomAnchor.target); bottom = Mathf.Lerp(s.y, s.w, bottomAnchor.relative) + bottomAnchor.absolute; }
		if (topAnchor.target) { Vector4 s = GetTargetSides(topAnchor.target); top = Mathf.Lerp(s.y, s.w, topAnchor.relative) + topAnchor.absolute; }

		int w = Mathf.FloorToInt(right - left + 0.5f);
		int h = Mathf.FloorToInt(top - bottom + 0.5f);
		if (w < minWidth) w = minWidth;
		if (h < minHeight) h = minHeight;
		pos.x = Mathf.Round(left + po.x * w);
		pos.y = Mathf.Round(bottom + po.y * h);
		cachedTransform.localPosition = pos;
		SetDimensions(w, h);
	}
}
