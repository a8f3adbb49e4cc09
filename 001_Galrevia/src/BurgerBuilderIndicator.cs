/*
 * Keeps an indicator beside the newest object in objectsToFollow, picked by count, at that
 * object's local x plus offset and a clamped y, and tilts it toward that object. While goIn is set
 * or count is zero or less, the indicator and both ends of its tween are parked 1200 above
 * spawnPoint. PlusOne raises count, and ClearList resets position, tween, list and count.
 */
using System.Collections.Generic;
using UnityEngine;

public class BurgerBuilderIndicator : MonoBehaviour {

	public List<GameObject> objectsToFollow;
	public bool goIn;
	GameObject target;
	public float offset;
	public int count;
	float clampingZone;
	public float bunPosY = -300f;
	Vector3 followPos, trulyFollowPos;
	public GameObject spawnPoint;
	public GameObject BurgerParent;
	public Vector3 indicatorInitialPos;

	public TweenPosition twpos;
	Vector3 tweenToPos;
	Quaternion lookAtQuat;

	public UILabel ratiolabel;

	// Use this for initialization
	void Start () {
		objectsToFollow = new List<GameObject> ();
		// Names other than these three keep the offset set in the inspector.
		if(transform.name == "VegeIndicator")
			offset = -380f;
		else if(transform.name == "PattyIndicator")
			offset = 400f;
		else if(transform.name == "CheeseIndicator")
			offset = 320f;

	}
	
	// Update is called once per frame
	void Update () {
		if (goIn || count <= 0) {
			transform.localPosition = new Vector3 (0f, spawnPoint.transform.localPosition.y + 1200f, 0f);
			twpos.from = new Vector3 (0f, spawnPoint.transform.localPosition.y + 1200f, 0f);
			twpos.to = new Vector3 (0f, spawnPoint.transform.localPosition.y + 1200f, 0f);
		} else if (objectsToFollow.Count > 0 && count > 0 ) 
		{
			this.gameObject.SetActive (true);
			transform.GetChild (0).rotation = Quaternion.identity;

			// count - 1 indexes the newest followed object; if that object is inactive, target
			// keeps its previous value.
			if (objectsToFollow [count - 1].transform.gameObject.activeSelf) {
				target = objectsToFollow [count - 1];
			}
			Quaternion lookOnLook = Quaternion.LookRotation (target.transform.position - transform.position);
			// Only the z and w parts of the look rotation are kept, so the indicator turns in its
			// own plane.
			transform.rotation = new Quaternion (0f, 0f, lookOnLook.z, lookOnLook.w);

			// Example for y: object y 50, bunPosY -300 and BurgerParent y 0 give -150, inside the
			// clamp; object y 500 gives 300, which clamps to 160.
			followPos = new Vector3 (objectsToFollow [count - 1].transform.localPosition.x + offset, 
				Mathf.Clamp (objectsToFollow [count - 1].transform.localPosition.y + bunPosY + 100f + BurgerParent.transform.localPosition.y, -360f, 160f),
				objectsToFollow [count - 1].transform.localPosition.z);

		} 


		if (count > 0 && !goIn) {
			if (!twpos.enabled) {
				transform.localPosition = followPos;
			} else {
				// While the tween runs, its start becomes the current position and its end the
				// follow point, so each frame it chases the moving target.
				twpos.from = transform.localPosition;
				tweenToPos = followPos;
				twpos.to = tweenToPos;
			}
		}
	}

	public void PlusOne()
	{
		count++;
	}

	public void ClearList() {
		transform.localPosition = indicatorInitialPos;
		twpos.enabled = false;
		objectsToFollow.Clear ();
		count = 0;
	}
}
