// Stand-in for NGUI's UIRoot (global namespace, plug-in not shipped): the top of an NGUI tree; works out its virtual screen height and scales itself to it.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	public enum Scaling
	{
		Flexible,
		Constrained,
		ConstrainedOnMobiles,
	}

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualWidth = 1280;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
	public bool fitWidth = false;
	public bool fitHeight = true;

	/// Height of the screen in virtual pixels.
	public int activeHeight
	{
		get
		{
			Vector2 screen = NGUITools.screenSize;
			float aspect = screen.y > 0f ? screen.x / screen.y : 1f;
			Scaling style = scalingStyle == Scaling.ConstrainedOnMobiles ? Scaling.Flexible : scalingStyle;
			if (style == Scaling.Flexible)
			{
				int h = Mathf.RoundToInt(screen.y);
				if (h < minimumHeight) return minimumHeight;
				if (h > maximumHeight) return maximumHeight;
				return h;
			}
			if (fitWidth && fitHeight)
			{
				float initialAspect = (float)manualWidth / manualHeight;
				return aspect < initialAspect ? Mathf.RoundToInt(manualWidth / aspect) : manualHeight;
			}
			if (fitWidth) return Mathf.RoundToInt(manualWidth / aspect);
			return manualHeight;
		}
	}

	public float pixelSizeAdjustment
	{
		get
		{
			float h = NGUITools.screenSize.y;
			return h > 0f ? activeHeight / h : 1f;
		}
	}

	public static float GetPixelSizeAdjustment(GameObject go)
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(go);
		return root != null ? root.pixelSizeAdjustment : 1f;
	}

	protected virtual void OnEnable() { list.Add(this); }

	protected virtual void OnDisable() { list.Remove(this); }

	protected virtual void Start() { UpdateScale(); }

	void Update() { UpdateScale(); }

	/// One world unit per half screen height, as NGUI's orthographic UI camera expects.
	public void UpdateScale()
	{
		int height = activeHeight;
		if (height <= 0) return;
		float size = 2f / height;
		Vector3 ls = transform.localScale;
		if (Mathf.Abs(ls.x - size) > float.Epsilon || Mathf.Abs(ls.y - size) > float.Epsilon || Mathf.Abs(ls.z - size) > float.Epsilon)
			transform.localScale = new Vector3(size, size, size);
	}
}
