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
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		Vector3 move = UIRoot.MoveIn(root, target.parent, delta * (root != null ? root.pixelSizeAdjustment : 1f));
		target.localPosition += Vector3.Scale(move, scale);
	}

	void OnDragEnd()
	{
		mStarted = false;
	}
}
