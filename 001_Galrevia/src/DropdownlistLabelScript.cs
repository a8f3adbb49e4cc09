using UnityEngine;

public class DropdownlistLabelScript : MonoBehaviour {

	public UILabel lblItem;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Only on release is the label text sent upwards to an OnReleaseItem receiver.
	/// </summary>
	void OnPress(bool isPressed){
		if (!isPressed) {
			Debug.Log ("Released");
			SendMessageUpwards("OnReleaseItem", lblItem.text);
		} else {
			Debug.Log("pressed");
		}

	}
}
