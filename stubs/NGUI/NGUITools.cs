// Stand-in for NGUI's NGUITools (global namespace, plug-in not shipped): helpers to add, find, activate and destroy objects and to adjust widget depths; PlaySound is silent.
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;

	public static Vector2 screenSize { get { return new Vector2(Screen.width, Screen.height); } }

	/// Sound is not played in the stand-in engine; the call is accepted and nothing is heard.
	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }

	public static AudioSource PlaySound(AudioClip clip, float volume) { return PlaySound(clip, volume, 1f); }

	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch) { return null; }

	/// A new empty object under the parent, on the parent's layer.
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Attach(go, parent);
		return go;
	}

	/// A copy of the prefab, named as the prefab, under the parent, at the parent's origin with unit scale, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (go != null)
		{
			go.name = prefab.name;
			Attach(go, parent);
		}
		return go;
	}

	static void Attach(GameObject go, GameObject parent)
	{
		if (parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = CalculateNextDepth(go);
		T widget = AddChild(go).AddComponent<T>();
		widget.width = 100;
		widget.height = 100;
		widget.depth = depth;
		return widget;
	}

	public static int CalculateNextDepth(GameObject go)
	{
		int depth = -1;
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
		for (int i = 0; i < widgets.Length; ++i) depth = Mathf.Max(depth, widgets[i].depth);
		return depth + 1;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		return FindInParents<T>(go.transform);
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// Detaches each child at once and destroys it at the end of the frame.
	public static void DestroyChildren(this Transform t)
	{
		while (t.childCount != 0)
		{
			Transform child = t.GetChild(0);
			child.parent = null;
			Object.Destroy(child.gameObject);
		}
	}

	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		if (obj is Transform)
		{
			Transform t = (Transform)obj;
			obj = t.gameObject;
		}
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	/// Widgets and panels under the object forget their panel, as after a change of parent.
	public static void MarkParentAsChanged(GameObject go)
	{
		UIRect[] rects = go.GetComponentsInChildren<UIRect>();
		for (int i = 0; i < rects.Length; ++i) rects[i].ParentHasChanged();
	}

	/// Adds the adjustment to the depth of the panels under the object (returns 1) or else of its widgets (returns 2).
	public static int AdjustDepth(GameObject go, int adjustment)
	{
		if (go == null) return 0;
		UIPanel panel = go.GetComponent<UIPanel>();
		if (panel != null)
		{
			UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
			for (int i = 0; i < panels.Length; ++i) panels[i].depth = panels[i].depth + adjustment;
			return 1;
		}
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
		for (int i = 0; i < widgets.Length; ++i) widgets[i].depth = widgets[i].depth + adjustment;
		return 2;
	}

	/// Renumbers the depths of every widget 0, 1, 2... in their current order.
	public static void NormalizeDepths()
	{
		UIWidget[] list = Object.FindObjectsOfType<UIWidget>();
		System.Array.Sort(list, (a, b) => a.depth.CompareTo(b.depth));
		for (int i = 0; i < list.Length; ++i) list[i].depth = i;
	}

	public static Color ApplyPMA(Color c)
	{
		if (c.a != 1f)
		{
			c.r *= c.a;
			c.g *= c.a;
			c.b *= c.a;
		}
		return c;
	}

	public static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	public static void SetActive(GameObject go, bool state) { SetActive(go, state, true); }

	public static void SetActive(GameObject go, bool state, bool compatibilityMode)
	{
		if (go == null) return;
		go.SetActive(state);
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		if (go != null && go.activeSelf != state) go.SetActive(state);
	}

	public static void SetActiveChildren(GameObject go, bool state)
	{
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) t.GetChild(i).gameObject.SetActive(state);
	}

	/// Sizes the box collider (3D or 2D) on the widget to the widget's rectangle.
	public static void UpdateWidgetCollider(UIWidget w)
	{
		if (w == null) return;
		Vector4 region = w.drawingDimensions;
		Vector3 center = new Vector3((region.x + region.z) * 0.5f, (region.y + region.w) * 0.5f);
		Vector3 size = new Vector3(region.z - region.x, region.w - region.y);
		BoxCollider box = w.GetComponent<BoxCollider>();
		if (box != null)
		{
			box.center = center;
			box.size = new Vector3(size.x, size.y, 0f);
			return;
		}
		BoxCollider2D box2d = w.GetComponent<BoxCollider2D>();
		if (box2d != null)
		{
			box2d.offset = center;
			box2d.size = size;
		}
	}
}
