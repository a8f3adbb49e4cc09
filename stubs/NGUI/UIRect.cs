// Stand-in for NGUI's UIRect (global namespace, plug-in not shipped): base of widgets and panels, with alpha and the four anchors.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 0f;
		public int absolute = 0;
		[NonSerialized] public UIRect rect;
		[NonSerialized] public Camera targetCam;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}

		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}
	}

	public enum AnchorUpdate
	{
		OnEnable,
		OnUpdate,
		OnStart,
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

	[NonSerialized] protected bool mChanged = true;
	[NonSerialized] protected bool mStarted = false;

	protected GameObject mGo;
	protected Transform mTrans;

	public GameObject cachedGameObject { get { if (mGo == null) mGo = gameObject; return mGo; } }
	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	public abstract float alpha { get; set; }

	/// Alpha of this rect multiplied by the alpha of the rects above it.
	public virtual float finalAlpha
	{
		get
		{
			float a = alpha;
			Transform p = cachedTransform.parent;
			UIRect parentRect = p != null ? NGUITools.FindInParents<UIRect>(p) : null;
			if (parentRect != null) a *= parentRect.finalAlpha;
			return a;
		}
	}

	public bool isAnchored
	{
		get { return (leftAnchor.target || rightAnchor.target || topAnchor.target || bottomAnchor.target); }
	}

	public virtual bool isAnchoredHorizontally { get { return leftAnchor.target || rightAnchor.target; } }
	public virtual bool isAnchoredVertically { get { return bottomAnchor.target || topAnchor.target; } }

	public virtual void Invalidate(bool includeChildren) { mChanged = true; }

	/// Called when the object was moved under another parent.
	public virtual void ParentHasChanged() { mChanged = true; }

	/// Places the rect by its anchors now.
	public void UpdateAnchors()
	{
		if (isAnchored) OnAnchor();
	}

	protected virtual void OnAnchor() { }

	/// Sides of the anchor's target in the local space of this rect's parent (left, bottom, right, top).
	protected Vector4 GetTargetSides(Transform target)
	{
		Transform parent = cachedTransform.parent;
		UIWidget w = target.GetComponent<UIWidget>();
		Vector3 bl, tr;
		if (w != null)
		{
			Vector3[] corners = w.worldCorners;
			bl = corners[0];
			tr = corners[2];
		}
		else
		{
			UIPanel p = target.GetComponent<UIPanel>();
			if (p != null)
			{
				Vector3[] corners = p.worldCorners;
				bl = corners[0];
				tr = corners[2];
			}
			else
			{
				// A target with neither widget nor panel counts as a single point here, even when
				// it has a camera and targetCam is set; NGUI anchors to a camera target by the
				// edges of that camera's view.
				bl = tr = target.position;
			}
		}
		if (parent != null)
		{
			bl = parent.InverseTransformPoint(bl);
			tr = parent.InverseTransformPoint(tr);
		}
		return new Vector4(bl.x, bl.y, tr.x, tr.y);
	}

	protected virtual void Awake()
	{
		mGo = gameObject;
		mTrans = transform;
	}

	protected virtual void OnEnable()
	{
		mChanged = true;
		if (mStarted && updateAnchors == AnchorUpdate.OnEnable) UpdateAnchors();
	}

	protected virtual void OnDisable() { }

	protected virtual void Start()
	{
		mStarted = true;
		UpdateAnchors();
	}

	public virtual void Update()
	{
		if (updateAnchors == AnchorUpdate.OnUpdate) UpdateAnchors();
	}
}
