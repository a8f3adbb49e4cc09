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

	/// A move in the root's units (screen pixels times its pixelSizeAdjustment) as the same move in the parent's space, turned
	/// into world space through the root: what is moved so stays under the pointer whatever the scale of the parents between.
	internal static Vector3 MoveIn(UIRoot root, Transform parent, Vector2 move)
	{
		Vector3 world = root != null ? root.transform.TransformPoint(move) - root.transform.position : (Vector3)move;
		return parent != null ? parent.InverseTransformVector(world) : world;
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
