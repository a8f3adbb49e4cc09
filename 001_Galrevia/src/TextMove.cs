using UnityEngine;

public class TextMove : MonoBehaviour {
	public UI2DSprite parentbutton;
	private Vector4 parentbuttoncolor;
	private Vector3 originalpos;
	public UIButton button;
	public float x;
	public float y;
	// Use this for initialization
	void Start () {
		originalpos = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		// Caption shifts to (x, y) only while the button shows its pressed sprite, and snaps back
		// to the position captured in Start otherwise.
		if (parentbutton.sprite2D != button.pressedSprite2D) {
			transform.localPosition = originalpos;
		} else {
			transform.localPosition = new Vector3(x,y,0);
		}
	}
}
