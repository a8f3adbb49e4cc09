/*
 * Holds a slot's sprite, label and warning object so callers can show or hide the sprite, set or
 * read the label text, and toggle the warning. IsShowingWarning reads the warning object's own
 * active flag.
 */
using UnityEngine;

public class FactorSlot_AL : MonoBehaviour {

	[SerializeField]
	private 	UI2DSprite					slot;
	[SerializeField]
	private 	UILabel						slotLabel;
	[SerializeField]
	private 	GameObject					warningObject;


	public void EnableSlot () {
		slot.enabled = true;
	}

	public void DisableSlot () {
		slot.enabled = false;
	}

	public void SetSlotLabel (string labelText) {
		slotLabel.text = labelText;
	}

	public string GetSlotLabel () {
		return slotLabel.text;
	}

	public void ShowWarning () {
		warningObject.SetActive(true);
	}

	public void HideWarning () {
		warningObject.SetActive(false);
	}

	public bool IsShowingWarning () {
		return warningObject.activeSelf;
	}

}
