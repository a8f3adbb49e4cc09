using UnityEngine;

/// <summary>
/// Slices destructible sprites with a single straight cut from the press point to the release
/// point.
/// </summary>
public class P04_SlideObjectScript : MonoBehaviour {

	public Camera mainCamera;

	public KeyCode InputKey = KeyCode.Mouse0; // Left mouse

	public float Hardness = 1.0f; // How hard should the cutter be? (0..1)
	
	public float Thickness = 1.0f; // How far apart are the verts from one another?

	public Sprite lineSprite;

	public Texture2D slideEffectSprite;
	
	public bool isSliding;

	private Vector3 initialMousePosition;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		// The start point is captured once per press; isSliding stops it being overwritten while
		// the key is held.
		if (Input.GetKey (InputKey) && !isSliding) {
			
			isSliding = true;

			initialMousePosition = Input.mousePosition;
		}

		// Release ends the slide even without a camera, so the next press starts fresh.
		if (!Input.GetKey (InputKey) && isSliding) {
			
			isSliding = false;

			if (mainCamera != null) {

				Vector3 mousePosition = Input.mousePosition;

				// Both screen points convert with the same camera depth, so the cut lies in one
				// plane.
				Vector3 start = mainCamera.ScreenToWorldPoint (initialMousePosition);

				Vector3 end = mainCamera.ScreenToWorldPoint (mousePosition);

				Debug.Log ("start pos: " + start + ", endPos:" + end);

				Destructible2D.D2dDestructible.SliceAll (start, end, Thickness, slideEffectSprite, Hardness, -1);
			}
		}
	}

	private void SetUpInitialPoint(GameObject in_pointObject, int in_leftPointID){

	}

	public void FormingCompleteLine(GameObject in_collidedObject){

	}

	private void SetUpLineAngle(Vector3 in_targetPosition){

	}
}
