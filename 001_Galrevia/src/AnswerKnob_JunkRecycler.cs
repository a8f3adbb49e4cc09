/*
 * Turns horizontal drags of a box into a running knob value. Each frame the box's x offset is
 * added to currentAdjustment and the box snaps back to zero, so drags accumulate. The value turns
 * the knob sprite and picks bar sprite 0 below magnitude 0.5, else sprite 1.
 */
using UnityEngine;

public class AnswerKnob_JunkRecycler : MonoBehaviour {
	
	public BoxCollider2D draggableBox;
	public float dragRequirementToSwitch;

	public UI2DSprite spriteKnob;
	public UI2DSprite spriteBar;
	public float spriteKnobRotationMultiplier = -1;
	public Sprite[] spriteBarSpritesheet;

	public float currentAdjustment;

	void Update () {
		// For example, with dragRequirementToSwitch 200, a 50-unit drag adds 0.25, which is a
		// quarter turn.
		currentAdjustment += draggableBox.transform.localPosition.x/dragRequirementToSwitch;
		draggableBox.transform.localPosition = Vector3.zero;

		if (spriteKnob != null) {
			spriteKnob.transform.rotation = Quaternion.Euler (0, 0, currentAdjustment * 360 * spriteKnobRotationMultiplier);
		}

		if (spriteBar != null) {

			if (Mathf.Abs(currentAdjustment) < 0.5f) {

				if (spriteBarSpritesheet.Length>0 && spriteBarSpritesheet[0]!=null) {
					spriteBar.sprite2D = spriteBarSpritesheet [0];
				}
			} else {

				if (spriteBarSpritesheet.Length>1 && spriteBarSpritesheet[1]!=null) {
					spriteBar.sprite2D = spriteBarSpritesheet [1];
				}
			}
		}

	}

	public void Reset(){

		currentAdjustment = 0;
		draggableBox.transform.localPosition = Vector3.zero;
	}
}
