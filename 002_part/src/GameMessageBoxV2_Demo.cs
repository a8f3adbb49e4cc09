/*
 * Toggles a sample Okay message box with the hotkey: the first press shows the box and keeps a
 * reference to it, and the next press closes the box and clears that reference.
 */
using UnityEngine;

public class GameMessageBoxV2_Demo : MonoBehaviour {
	[SerializeField] KeyCode hotkey = KeyCode.Q;
	GameMessageBoxV2 gameMessageBoxComponent;

	void Update () {
		if(Input.GetKeyDown(hotkey)) {
			if(gameMessageBoxComponent == null) {
				gameMessageBoxComponent = GameMessageBoxV2.ShowMessageBoxWithOkay(
					GameMessageBoxV2.MessageType.GOOD, 
					"How are you?", 
					"I am fine.",
					null
				);
			} else {
				gameMessageBoxComponent.Close();
				gameMessageBoxComponent = null;
			}
		}
	}
}
