/*
 * Moves this object vertically by swipe gestures. An upward swipe sets go and moves it down, and a
 * downward swipe clears go and moves it up, at orgSpeed units per second with world y clamped
 * between clampDown and clampUp. Entering a trigger tagged Planets stops motion and switches that
 * planet's alpha and scale effects on; leaving switches them off.
 */
using UnityEngine;

public class MoveCamTouch : MonoBehaviour {

	public float clampDown;
	public float orgSpeed = 0.15f, clampUp = 3.5f;
	/// <summary>
	/// speed starts at 0, so nothing moves until the first vertical swipe.
	/// </summary>
	float speed;
	public bool go;


	Vector2 fingerStartPos = Vector2.zero;
	float fingerStartTime = 0;
	/// <summary>
	/// The start position, start time and swipe flag are shared by all touches, so a second
	/// finger's Began overwrites the first finger's values.
	/// </summary>
	bool isSwipe = false;


	public float minSwipeDist = 50f;
	public float maxSwipeTime = 0.5f;

	// Use this for initialization
	void Start () {

	}



	// Update is called once per frame
	void Update () {

		if (Input.touchCount > 0) {
			foreach (Touch t in Input.touches) {
				switch (t.phase)
				{
				case TouchPhase.Began:
					isSwipe = true;
					fingerStartTime = Time.time;
					fingerStartPos = t.position;
					break;
				case TouchPhase.Canceled:
					isSwipe = false;
					break;
				case TouchPhase.Ended:
					float gestureTime = Time.time - fingerStartTime;
					float gestureDist = (t.position - fingerStartPos).magnitude;

					// With the defaults, a finger moving from (100,100) to (110,300) in 0.3
					// seconds travels about 200 pixels in under 0.5 seconds. Since |y| > |x|, this
					// counts as an upward swipe.
					if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist)
					{
						Vector2 direction = t.position - fingerStartPos;
						Vector2 swipeType = Vector2.zero;

						if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
						{
							swipeType = Vector2.right * Mathf.Sign(direction.x);
						}
						else
						{
							swipeType = Vector2.up * Mathf.Sign(direction.y);
						}

						// Horizontal swipes leave y at 0 and are ignored.
						if (swipeType.y != 0.0f)
						{
							if (swipeType.y > 0.0f ) {
								go = true;
								speed = orgSpeed;
							}
							else {
								go = false;
								speed = orgSpeed;
							}
						}
					}
					break;
				}
			}
		}

		// Translate moves in local space, while the clamps below test world y.
		if (go) {
			transform.Translate (0, -speed * Time.deltaTime, 0);
		} else {
			transform.Translate (0, speed * Time.deltaTime, 0);
		}

			if (transform.position.y <= clampDown) {
				transform.position = new Vector3 (transform.position.x, clampDown, transform.position.z);
			}

			if (transform.position.y >= clampUp) {
				transform.position = new Vector3 (transform.position.x, clampUp, transform.position.z);
			}

	}

	void OnTriggerEnter(Collider other)
	{
		if (other.transform.tag == Tagger.Planets) {
			// Only speed is zeroed and go keeps its value, so the next vertical swipe resumes
			// motion.
			speed = 0;
			other.GetComponent<SpriteAlphaController> ().AlphaControllerSwith = true;
			other.GetComponent<SpriteScaleControll> ().SpriteScaleSwithc = true;
		}
	}


	void OnTriggerExit(Collider other)
	{
		if (other.transform.tag == Tagger.Planets) {
			other.GetComponent<SpriteAlphaController> ().AlphaControllerSwith = false;
			other.GetComponent<SpriteScaleControll> ().SpriteScaleSwithc = false;
		}
	}
}
