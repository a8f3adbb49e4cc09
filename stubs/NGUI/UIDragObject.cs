// Stand-in for NGUI's UIDragObject (global namespace, plug-in not shipped): moves its target by the drag deltas it is sent, as far as the pointer moves on the screen, scaled per axis by dragMovement.
using UnityEngine;

public class UIDragObject : MonoBehaviour
{
	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public Transform target;
	public UIPanel panelRegion;
	public Vector3 scrollMomentum = Vector3.zero;
	public bool restrictWithinPanel = false;
	public UIRect contentRect = null;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public float momentumAmount = 35f;

	[SerializeField] protected Vector3 scale = new Vector3(1f, 1f, 0f);

	bool mPressed = false;
	bool mStarted = false;

	public Vector3 dragMovement
	{
		get { return scale; }
		set { scale = value; }
	}

	void OnEnable()
	{
		if (target == null) target = transform;
	}

	void OnPress(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy || target == null) return;
		mPressed = pressed;
		mStarted = false;
		if (pressed)
		{
			SpringPosition sp = target.GetComponent<SpringPosition>();
			if (sp != null) sp.enabled = false;
		}
	}

	/// The delta is in screen pixels: turned into world space through the UI root, then into the target's parent space,
	/// so the point under the pointer stays under it whatever the scale of the parents between.
	void OnDrag(Vector2 delta)
	{
		if (!mPressed || !enabled || !gameObject.activeInHierarchy || target == null) return;
		mStarted = true;
		Vector3 move = new Vector3(delta.x, delta.y, 0f) * UIRoot.GetPixelSizeAdjustment(gameObject);
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		if (root != null) move = root.transform.TransformPoint(move) - root.transform.position;
		if (target.parent != null) move = target.parent.InverseTransformVector(move);
		target.localPosition += Vector3.Scale(move, scale);
	}

	void OnDragEnd()
	{
		mStarted = false;
	}
}
