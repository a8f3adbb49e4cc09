/*
 * Crops the attached camera's viewport so the picture keeps the target aspect ratio, centred, with
 * unused bands at the sides or at top and bottom. UpdateCrop runs from Start only when
 * updateOnStart is set. SetTargetAspect only stores the new values, so UpdateCrop must be called
 * again after it or after a resolution change.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraCrop : MonoBehaviour {

	[SerializeField] private bool updateOnStart = false;
	[SerializeField] private Vector2 targetAspect = new Vector2(16, 9);

	Camera thisCamera = null;

	void Start () {
		if (updateOnStart)
		{
			UpdateCrop();
		}
	}

	public void SetTargetAspect (float width, float height ) {
		targetAspect = new Vector2(width, height);
	}

	public void UpdateCrop () {

		if (thisCamera == null) {
			thisCamera = this.GetComponent<Camera> ();
		}

		float screenAspect = Screen.width / (float)Screen.height;
		float minAspectRatio = targetAspect.x / targetAspect.y;

		if (Mathf.Approximately (screenAspect, minAspectRatio)) {
			thisCamera.rect = new Rect (0, 0, 1, 1);
		} else if (screenAspect > minAspectRatio) {
			//screen is wider, mase black bars on sides
			float cropAspect = minAspectRatio / screenAspect;
			// Example: on a 2:1 screen with a 16:9 target, cropAspect is 1.778 / 2 ≈ 0.889 and the
			// padding is ≈ 0.056 on each side.
			float cropPadding = (1 - cropAspect) / 2;
			thisCamera.rect = new Rect (cropPadding, 0, cropAspect, 1);
		} else {
			//screen is taller, mase black bars on top and bottom
			float cropAspect = screenAspect / minAspectRatio;
			float cropPadding = (1 - cropAspect) / 2;
			thisCamera.rect = new Rect (0, cropPadding, 1, cropAspect);
		}

	}

}
