/*
 * Moves an arrow indicator to follow the newest counted object in objectsToFollow, offset sideways
 * by an amount chosen from the indicator's name. While goIn is true or count is zero, it is parked
 * 1200 units above spawnPoint. Otherwise it turns toward the target each frame. It snaps to the
 * target while below spawnPoint minus 300 and otherwise retargets its TweenPosition from where it
 * is now. PlusOne and ClearList are the only methods here that change count.
 */
using System.Collections.Generic;
using UnityEngine;

public class P11_ArrowIndicatorScript : MonoBehaviour
{
	public List<GameObject> objectsToFollow;

	public bool goIn;

	public float offset;

	public int count;

	public GameObject spawnPoint;

	public Vector3 indicatorInitialPos;

	private float clampingZone;

	private Vector3 followPos;

	private Vector3 trulyFollowPos;

	private Vector3 trulyTargetPos;

	/// <summary>
	/// Vertical offset added to the followed object's position, both for aiming and for the follow
	/// point.
	/// </summary>
	private float bunPosY = 454f;

	private GameObject target;

	private Vector3 tweenToPos;

	private Quaternion lookAtQuat;

	private void Start()
	{
		goIn = true;
		indicatorInitialPos = new Vector3(0f, 2000f, 0f);
		objectsToFollow = new List<GameObject>();
		// Horizontal offset from the followed object. Indicators with any other name keep the
		// value set in the Inspector.
		if (base.transform.name == "VegeIndicator")
		{
			offset = -380f;
		}
		else if (base.transform.name == "PattyIndicator")
		{
			offset = 400f;
		}
		else if (base.transform.name == "CheeseIndicator")
		{
			offset = 320f;
		}
	}

	private void Update()
	{
		if (goIn || count <= 0)
		{
			// The tween's from and to are pinned to the parked point as well, so the enabled tween
			// cannot pull the arrow away.
			base.transform.localPosition = new Vector3(0f, spawnPoint.transform.localPosition.y + 1200f, 0f);
			base.transform.GetComponent<TweenPosition>().from = new Vector3(0f, spawnPoint.transform.localPosition.y + 1200f, 0f);
			base.transform.GetComponent<TweenPosition>().to = new Vector3(0f, spawnPoint.transform.localPosition.y + 1200f, 0f);
		}
		else if (objectsToFollow.Count > 0 && count > 0)
		{
			base.transform.gameObject.SetActive(value: true);
			base.transform.GetChild(0).rotation = Quaternion.identity;
			// count indexes objectsToFollow, so it must not exceed that list's Count. If the
			// newest object is inactive, the arrow keeps aiming at the last position it stored.
			if (objectsToFollow[count - 1].transform.gameObject.activeSelf)
			{
				target = objectsToFollow[count - 1];
				trulyTargetPos = target.transform.localPosition;
			}
			Quaternion quaternion = Quaternion.LookRotation(trulyTargetPos + new Vector3(0f, bunPosY, 0f) - base.transform.localPosition);
			// Keeps only the z and w parts of the look rotation, so the arrow turns within the
			// screen plane.
			base.transform.rotation = new Quaternion(0f, 0f, quaternion.z, quaternion.w);
			// y is held no lower than spawnPoint minus 300. For example, with the spawn point at
			// 100, any follow y below -200 becomes -200.
			followPos = new Vector3(objectsToFollow[count - 1].transform.localPosition.x + offset, Mathf.Clamp(objectsToFollow[count - 1].transform.localPosition.y + bunPosY, spawnPoint.transform.localPosition.y - 300f, 999999f), objectsToFollow[count - 1].transform.localPosition.z);
		}
		if (base.transform.localPosition.y < spawnPoint.transform.localPosition.y - 300f)
		{
			base.transform.GetComponent<TweenPosition>().enabled = false;
		}
		else
		{
			base.transform.GetComponent<TweenPosition>().enabled = true;
		}
		if (!(count > 0))
		{
			return;
		}
		// While the tween is off, the arrow jumps straight to the follow point. Otherwise the
		// tween is retargeted every frame from the current position.
		if (!base.transform.GetComponent<TweenPosition>().enabled)
		{
			base.transform.localPosition = followPos;
			return;
		}
		base.transform.GetComponent<TweenPosition>().from = base.transform.localPosition;
		tweenToPos = followPos;
		base.transform.GetComponent<TweenPosition>().to = tweenToPos;
	}

	public void PlusOne()
	{
		count++;
	}

	public void ClearList()
	{
		goIn = true;
		base.transform.GetComponent<TweenPosition>().enabled = false;
		objectsToFollow.Clear();
		count = 0;
	}
}
