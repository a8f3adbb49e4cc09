/*
 * A draggable answer item. Pressing raises it and shows a pointer. Releasing it inside a fixed
 * rectangle, before any answer is submitted, snaps it into the slot and submits its string;
 * otherwise it jumps back.
 */
using UnityEngine;

public class MatterManipulatorDrag : MonoBehaviour {
    public GameManager_P290 manager;
    public GameObject pointer;
    public UI2DSprite self, slotin;
    public UILabel label;
    public Shader drawinmask;
    public string submitstring;
    Vector3 oripos;
    // Use this for initialization
    void Start () {
        // The start position is kept so a miss can restore it.
        oripos = transform.localPosition;
    }
    void OnPress(bool isPressed){
        pointer.SetActive(true);
        self.depth = 50;
        label.depth = 51;
        if (!isPressed){
            pointer.SetActive(false);
            self.depth = 15;
            label.depth = 16;
            // Coordinates are local to the current parent. A drop at x=250 fails and resets.
            if( transform.localPosition.y >= 0 && transform.localPosition.y <= 433 
                && transform.localPosition.x >=-192 && transform.localPosition.x <= 232 && !manager.submit){
                manager.submit = true;
				self.width = 300;
                transform.localPosition = new Vector3(0f,230,0);
                transform.parent = slotin.transform;
				self.shader = drawinmask;
                // The string is stored on the manager before SubmitAnswer runs.
                manager.submitstring = submitstring;
                manager.SubmitAnswer();
                self.depth = 18;
                label.depth = 19;
            }
            else
                transform.localPosition = oripos;
        }
    }
	// Update is called once per frame
	void Update () {
		
	}
}
