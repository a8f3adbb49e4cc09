using UnityEngine;
public class Selector_P208 : MonoBehaviour
{
	Vector3 currentPos;
	Vector3 startPos;
	Vector3 distance;
	public GameManager_P208 manager;
	public AudioClip selected;
	public GameObject line;
	/// <summary>
	/// Replaces whatever children the selector starts with by four fresh edge widgets built from
	/// the line prefab, each 5 by 5. FollowFinger reads children 0 and 1 as horizontal edges and 2
	/// and 3 as vertical ones.
	/// </summary>
	void Awake ()
	{
		for(int i = gameObject.transform.childCount - 1; i >= 0; i--)
		{
			Transform line = gameObject.transform.GetChild(i);
			// Detaching takes the child out of childCount at once, while Destroy only takes effect
			// later, so the while loop below sees zero children and adds exactly four.
			line.SetParent(null);
			Destroy(line.gameObject);
		}
		while(this.transform.childCount<4)
		{
			NGUITools.AddChild(gameObject,this.line);
			this.transform.GetChild(this.transform.childCount-1).GetComponent<UIWidget>().width=
				this.transform.GetChild(this.transform.childCount-1).GetComponent<UIWidget>().height=5;
		}
	}
	void OnEnable ()
	{
		FollowFinger ();
	}
	void OnDisable ()
	{
		GetComponent<AudioSource> ().pitch = 0;
		// A zero startPos marks the anchor as unset, so the next press records a new corner.
		startPos = Vector3.zero;
	}
	void Update ()
	{
		FollowFinger ();
	}
	void FollowFinger ()
	{
		if (Input.touchCount > 0 || Input.GetMouseButton (0)) {
			currentPos = UICamera.mainCamera.ScreenToWorldPoint (Input.mousePosition);
			this.transform.position = currentPos;
			// The first frame of a drag stores the anchor corner; later frames measure the
			// rectangle from it.
			if (startPos == Vector3.zero) {
				startPos = this.transform.localPosition;
			}
			// For example, with startPos (100,50) and the current position (40,20), distance is
			// (60,30): edges 60 wide and 30 high, and the collider offset is (30,15).
			distance = startPos - this.transform.localPosition;
			var horizontal_Upper = this.transform.GetChild (0).GetComponent<UIWidget> ();
			var horizontal_Lower = this.transform.GetChild (1).GetComponent<UIWidget> ();
			var Width = (int)Mathf.Abs (distance.x);
			horizontal_Lower.width = Width;
			horizontal_Upper.width = Width; 
			var vertical_right = this.transform.GetChild (2).GetComponent<UIWidget> ();
			var vertical_left = this.transform.GetChild (3).GetComponent<UIWidget> ();
			var Height = (int)Mathf.Abs (distance.y);
			vertical_left.height = Height;
			vertical_right.height = Height;
			// The collider takes the edge sizes, so it covers the whole dragged rectangle.
			transform.GetComponent<BoxCollider2D> ().size = new Vector2(transform.GetChild (0).GetComponent<UIWidget> ().width,
				transform.GetChild (2).GetComponent<UIWidget> ().height);
			transform.GetComponent<BoxCollider2D> ().offset = new Vector2 (distance.x / 2, distance.y / 2);
			// With the finger at the local origin and the anchor at distance, these positions put
			// the four edges on the rectangle's sides.
			this.transform.GetChild (0).transform.localPosition = new Vector2 (distance.x / 2, distance.y);
			this.transform.GetChild (1).transform.localPosition = new Vector2 (distance.x / 2, 0);
			this.transform.GetChild (2).transform.localPosition = new Vector2 (distance.x, distance.y / 2);
			this.transform.GetChild (3).transform.localPosition = new Vector2 (0, distance.y / 2);
		}
	}
	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.name == "Passenger" && !other.transform.GetChild (0).gameObject.activeSelf) {
			other.transform.GetChild (0).gameObject.SetActive (true);
			manager.list_PassengerTweenSet.Add (other.gameObject);
			// Pitch climbs 0.5 per newly marked passenger and stops at 2, so from 0 it goes 0.5,
			// 1, 1.5, 2.
			if (GetComponent<AudioSource> ().pitch < 2) {
				GetComponent<AudioSource> ().pitch += 0.5f;
			} else {
				GetComponent<AudioSource> ().pitch = 2;
			}
			GetComponent<AudioSource> ().PlayOneShot (selected);
		}
	}
	void OnTriggerExit2D (Collider2D other)
	{
		// Only exits while the selector and its collider are both enabled unmark a passenger. Each
		// such exit drops the pitch by 0.5 but never below 1.
		if (gameObject.activeSelf) {
			if (GetComponent<BoxCollider2D> ().enabled) {
				if (other.name == "Passenger" && other.transform.GetChild (0).gameObject.activeSelf) {
					other.transform.GetChild (0).gameObject.SetActive (false);
					manager.list_PassengerTweenSet.Remove (other.gameObject);
					if (GetComponent<AudioSource> ().pitch > 1) {
						GetComponent<AudioSource> ().pitch -= 0.5f;
					} else {
						GetComponent<AudioSource> ().pitch = 1;
					}
					GetComponent<AudioSource> ().PlayOneShot (selected);
				}
			}
		}
	}
}
