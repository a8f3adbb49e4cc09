// Stand-in for NGUI's NGUIMath (global namespace, plug-in not shipped): pivot offsets, widget bounds and the spring step used by springs and scroll views.
using UnityEngine;

public static class NGUIMath
{
	/// Where the pivot sits in the rectangle: (0,0) bottom-left to (1,1) top-right.
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}

	/// World-space bounds of the active widgets under the transform.
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		if (trans == null) return new Bounds(Vector3.zero, Vector3.zero);
		UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>();
		bool any = false;
		Bounds b = new Bounds(trans.position, Vector3.zero);
		for (int i = 0; i < widgets.Length; ++i)
		{
			UIWidget w = widgets[i];
			if (!w.enabled) continue;
			Vector3[] corners = w.worldCorners;
			for (int j = 0; j < 4; ++j)
			{
				if (!any)
				{
					b = new Bounds(corners[j], Vector3.zero);
					any = true;
				}
				else b.Encapsulate(corners[j]);
			}
		}
		return b;
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans); }

	/// Bounds of the active widgets under content, in the local space of relativeTo.
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
		UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>();
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		for (int i = 0; i < widgets.Length; ++i)
		{
			UIWidget w = widgets[i];
			if (!w.enabled) continue;
			Vector3[] corners = w.worldCorners;
			for (int j = 0; j < 4; ++j)
			{
				Vector3 p = relativeTo.InverseTransformPoint(corners[j]);
				if (!any)
				{
					b = new Bounds(p, Vector3.zero);
					any = true;
				}
				else b.Encapsulate(p);
			}
		}
		return b;
	}

	/// Fraction of the way to go after deltaTime seconds at the given strength (framerate-independent).
	public static float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float keep = 1f - 0.001f * strength;
		if (keep <= 0f) return 1f;
		return 1f - Mathf.Pow(keep, ms);
	}

	public static float SpringLerp(float from, float to, float strength, float deltaTime)
	{
		return Mathf.Lerp(from, to, SpringLerp(strength, deltaTime));
	}

	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
	}

	/// Offset that brings content (min..max) to cover the clip region (centre x, centre y, width, height),
	/// or to its left and top edges when the content is smaller.
	internal static Vector3 ConstrainRect(Vector4 clip, Vector3 min, Vector3 max)
	{
		float vMinX = clip.x - clip.z * 0.5f, vMaxX = clip.x + clip.z * 0.5f;
		float vMinY = clip.y - clip.w * 0.5f, vMaxY = clip.y + clip.w * 0.5f;
		Vector3 offset = Vector3.zero;

		if (max.x - min.x < vMaxX - vMinX) offset.x = vMinX - min.x;
		else if (min.x > vMinX) offset.x = vMinX - min.x;
		else if (max.x < vMaxX) offset.x = vMaxX - max.x;

		if (max.y - min.y < vMaxY - vMinY) offset.y = vMaxY - max.y;
		else if (max.y < vMaxY) offset.y = vMaxY - max.y;
		else if (min.y > vMinY) offset.y = vMinY - min.y;

		return offset;
	}
}
