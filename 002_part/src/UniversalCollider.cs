/*
 * At Start, adds a trigger box collider to this object, sized to its UIWidget's local size. The
 * collider is 2D or 3D to match the event type of the NGUI UICamera. That camera is the one on the
 * object tagged "NGUICamera", or else the first UICamera found.
 */
using UnityEngine;

public class UniversalCollider : MonoBehaviour {
	
	private UICamera mainUiCamera;

	// Use this for initialization
	void Start () {
		GameObject UICameraObject = GameObject.FindGameObjectWithTag ("NGUICamera");
		if (UICameraObject == null) {
            mainUiCamera = FindObjectOfType<UICamera>();
        } else {
			mainUiCamera = UICameraObject.GetComponent<UICamera> ();
		}
		
		setupCollider ();
	}

	private void setupCollider () {
		GameObject objectToAttach = gameObject;
		// The widget is used without a null check, so the object needs a UIWidget.
		UIWidget widget = objectToAttach.GetComponent <UIWidget> ();
		// Event types other than the four listed add no collider.
		switch (mainUiCamera.eventType) {
			case UICamera.EventType.World_2D:
			case UICamera.EventType.UI_2D:
				BoxCollider2D boxCollider2D = objectToAttach.AddComponent <BoxCollider2D>();
				boxCollider2D.size = widget.localSize;
				boxCollider2D.isTrigger = true;
				// The object is toggled off and on before ResizeCollider runs on the new collider.
				objectToAttach.SetActive(false);
				objectToAttach.SetActive(true);
				widget.ResizeCollider();
				break;
			
			case UICamera.EventType.World_3D:
			case UICamera.EventType.UI_3D:
				BoxCollider boxCollider = gameObject.AddComponent <BoxCollider> ();
				boxCollider.size = widget.localSize;
				boxCollider.isTrigger = true;
				objectToAttach.SetActive(false);
				objectToAttach.SetActive(true);
				objectToAttach.GetComponent <UIWidget> ().ResizeCollider();
				break;
		}
	}
}
