/*
 * Draws a selection rectangle with the finger. Awake builds four thin line children. Each pressed
 * frame the object follows the pointer and stretches the lines and its BoxCollider2D to span from
 * the first pressed point to the current one. Passengers the box touches get their child 0 marker
 * shown and join list_PassengerTweenSet. Those it leaves lose both, and each change plays a click
 * at a stepped pitch. OnDisable clears startPos so the next enable starts a new rectangle.
 */
using UnityEngine;

public class Seperator_Selector : MonoBehaviour {

	Vector3 currentPos, startPos = default, distance;

	public GameManager_Seperator gameManagerScript;
	public AudioClip selected;
	public GameObject line;

	void Awake() {
		// Destroy takes effect later, so DetachChildren empties childCount now and the loop can
		// count up to four fresh lines.
		foreach (Transform child in gameObject.transform) Destroy(child.gameObject);
		transform.DetachChildren();
		while (transform.childCount < 4) {
			NGUITools.AddChild(gameObject, line);
			// Children 0 and 1 become the horizontal edges and 2 and 3 the vertical ones; all
			// start 5 by 5.
			transform.GetChild(transform.childCount - 1).GetComponent<UIWidget>().width = transform.GetChild(transform.childCount - 1).GetComponent<UIWidget>().height =  5;
		}
	}

	void OnEnable() {
		FollowFinger();
	}

	void OnDisable() {
		GetComponent<AudioSource>().pitch = 0;
		startPos = Vector3.zero;
	}

	void Update() {
		FollowFinger();
	}

	void FollowFinger() {
		if (Input.touchCount > 0 || Input.GetMouseButton(0)) {
			currentPos = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			transform.position = currentPos;

			// Vector3.zero means no anchor yet, so the first pressed frame after enabling sets it.
			if (startPos == Vector3.zero) startPos = transform.localPosition;

			// The anchor sits at +distance from the moving corner: with anchor (100,50) and
			// pointer (40,20), distance is (60,30), giving a 60 by 30 box centred at (30,15).
			// Edges go at (30,30), (30,0), (60,15) and (0,15).
			distance = startPos - transform.localPosition;

			UIWidget border1 = transform.GetChild(0).GetComponent<UIWidget>();
			transform.GetChild(1).GetComponent<UIWidget>().width = border1.width = (int)Mathf.Abs(distance.x);

			UIWidget border2 = transform.GetChild(2).GetComponent<UIWidget>();
			transform.GetChild(3).GetComponent<UIWidget>().height = border2.height = (int)Mathf.Abs(distance.y);

			// Abs keeps the size positive whichever way the finger drags; the signed offset places
			// the box.
			GetComponent<BoxCollider2D>().size = new Vector2(transform.GetChild(0).GetComponent<UIWidget>().width, transform.GetChild(2).GetComponent<UIWidget>().height);

			GetComponent<BoxCollider2D>().offset = new Vector2(distance.x/2, distance.y/2);

			transform.GetChild(0).transform.localPosition = new Vector2(distance.x/2, distance.y);
			transform.GetChild(1).transform.localPosition = new Vector2(distance.x/2, 0);

			transform.GetChild(2).transform.localPosition = new Vector2(distance.x, distance.y/2);
			transform.GetChild(3).transform.localPosition = new Vector2(0, distance.y/2);

		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.name == "Passenger(Clone)" && other.transform.GetChild(0).gameObject.activeSelf == false) {
			other.transform.GetChild(0).gameObject.SetActive(true);
			gameManagerScript.list_PassengerTweenSet.Add(other.gameObject);

			// The pitch climbs 0.5 per selected passenger, up to 2. After OnDisable sets it to 0,
			// it runs 0.5, 1, 1.5, 2.
			if (GetComponent<AudioSource>().pitch < 2) GetComponent<AudioSource>().pitch += + 0.5f;
			else GetComponent<AudioSource>().pitch = 2;
			GetComponent<AudioSource>().PlayOneShot(selected);
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (other.name == "Passenger(Clone)"  && other.transform.GetChild(0).gameObject.activeSelf == true) {
			other.transform.GetChild(0).gameObject.SetActive(false);
			gameManagerScript.list_PassengerTweenSet.Remove(other.gameObject);

			// On leaving, the pitch drops 0.5 but not below 1.
			if (GetComponent<AudioSource>().pitch > 1) GetComponent<AudioSource>().pitch -= 0.5f;
			else GetComponent<AudioSource>().pitch = 1;
			GetComponent<AudioSource>().PlayOneShot(selected);
		}
	}
}
