/*
 * A rotary knob that, while enabled and the manager is not submitting, follows a held touch or
 * mouse and steps answerInt within 1 to 99, writing it to a_LabelU. Each step needs the pointer
 * angle around the knob to move more than sensitivity degrees from the last step's angle.
 */
using UnityEngine;

public class BatteryFactor_Knob : MonoBehaviour {

	public int answerInt;
	public float sensitivity;

	public GameManager_P301 gameManager;
	bool isEnabled = false;
	bool isDragging = false;

	public float startAngle, currAngle, angleChange;
	Camera mainCamera;
	AudioSource audioSource;

	void Start() {
		mainCamera = FindObjectOfType<Camera>();
		audioSource = GetComponent<AudioSource>();
	}

	void Update() {
		if (Input.touchCount > 0 || Input.GetMouseButton(0)) {
			if (!gameManager.bool_Submitting && isEnabled) {
				Vector2 pos = mainCamera.ScreenToWorldPoint(Input.mousePosition);
				Vector3 direction = new Vector3(pos.x, pos.y, 0) - transform.localPosition;
				
				if (!isDragging) {
					isDragging = true;
					// The first pressed frame only records the reference angle.
					startAngle = Mathf.Atan2(direction.y,direction.x) * Mathf.Rad2Deg;
					return;
				}

				currAngle = Mathf.Atan2(direction.y,direction.x) * Mathf.Rad2Deg;

				angleChange = currAngle - startAngle;

				// Clockwise counts up: with sensitivity 20, start 90 and current 65, the change is
				// -25, so answerInt rises by one.
				if (angleChange < -sensitivity  && answerInt < 99) {
					answerInt++;
					knobUpdate();
				}
				else if (angleChange > sensitivity && answerInt > 1) {
					answerInt--;
					knobUpdate();
				}
				gameManager.a_LabelU.text = answerInt.ToString();
				return;
			}
		}
		// Releasing, disabling or submitting ends the drag, so the next press takes a fresh
		// reference.
		isDragging = false;
	}

	void knobUpdate() {
		transform.localEulerAngles = new Vector3(0,0,transform.localEulerAngles.z + angleChange);
		audioSource.PlayOneShot(gameManager.audio_Tap);

		// The next step is measured from here.
		startAngle = currAngle;
	}

	public void KnobEnable() {
		isEnabled = true;
	}

	public void KnobDisable() {
		isEnabled = false;
	}
}
