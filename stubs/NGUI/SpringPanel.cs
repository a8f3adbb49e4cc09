// Stand-in for NGUI's SpringPanel and SpringPosition (global namespace, plug-in not shipped): move a panel's view or an object towards a target a little each frame, then call onFinished.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public static SpringPanel current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	UIPanel mPanel;
	Transform mTrans;
	UIScrollView mDrag;
	float mThreshold = 0f;

	void Start()
	{
		mPanel = GetComponent<UIPanel>();
		mDrag = GetComponent<UIScrollView>();
		mTrans = transform;
	}

	void Update()
	{
		AdvanceTowardsPosition();
	}

	/// Moves the panel part of the way to the target; the clip region moves back so the view stays put.
	protected virtual void AdvanceTowardsPosition()
	{
		if (mPanel == null) Start();
		float delta = Time.unscaledDeltaTime;

		bool trigger = false;
		Vector3 before = mTrans.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, delta);

		// In this stub the snap distance scales with the starting distance; NGUI snaps once the
		// squared distance is under a fixed 0.01. Starting 100 units away gives 10000 × 0.00001 =
		// 0.1, so the panel snaps to the target once it is within about 0.32 units.
		if (mThreshold == 0f) mThreshold = (target - before).sqrMagnitude * 0.00001f;
		if ((after - target).sqrMagnitude <= mThreshold)
		{
			after = target;
			enabled = false;
			trigger = true;
		}
		mTrans.localPosition = after;

		Vector3 offset = after - before;
		Vector2 co = mPanel.clipOffset;
		co.x -= offset.x;
		co.y -= offset.y;
		mPanel.clipOffset = co;

		if (mDrag != null) mDrag.UpdateScrollbars(false);

		if (trigger && onFinished != null)
		{
			current = this;
			try
			{
				onFinished();
			}
			finally
			{
				current = null;
			}
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.mThreshold = 0f;
		sp.enabled = true;
		return sp;
	}
}

public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished();

	public static SpringPosition current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public bool worldSpace = false;
	public bool ignoreTimeScale = false;
	public bool updateScrollView = false;
	public OnFinished onFinished;

	Transform mTrans;
	float mThreshold = 0f;
	UIScrollView mSv;

	void Start()
	{
		mTrans = transform;
		if (updateScrollView) mSv = NGUITools.FindInParents<UIScrollView>(gameObject);
	}

	void Update()
	{
		if (mTrans == null) Start();
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		Vector3 before = worldSpace ? mTrans.position : mTrans.localPosition;
		if (mThreshold == 0f) mThreshold = (target - before).sqrMagnitude * 0.001f;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, delta);
		bool done = false;
		if (mThreshold >= (target - after).sqrMagnitude)
		{
			after = target;
			done = true;
		}
		if (worldSpace) mTrans.position = after;
		else mTrans.localPosition = after;

		if (done)
		{
			NotifyListeners();
			enabled = false;
		}
		if (mSv != null) mSv.UpdateScrollbars(true);
	}

	void NotifyListeners()
	{
		current = this;
		try
		{
			if (onFinished != null) onFinished();
		}
		finally
		{
			current = null;
		}
	}

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.mThreshold = 0f;
		if (!sp.enabled) sp.enabled = true;
		return sp;
	}
}
