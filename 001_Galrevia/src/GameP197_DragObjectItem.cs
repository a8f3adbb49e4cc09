/*
 * Runs one card that can be dropped onto one of four step markers, numbered 2 to 5, held by the
 * manager. On release it measures the world distance to each marker in turn. If the slot is free
 * or already owned by this card, the card snaps to that slot's height, frees its previous slot and
 * marks the new one taken. Any other release sends the card home with step 0 and its slot freed.
 */
using UnityEngine;

public class GameP197_DragObjectItem : MonoBehaviour {
	public GameMangerP197 manager;
	public Vector3 defaultpos;

	public UILabel childlabel;
	public UI2DSprite sprite;

	/// <summary>
	/// The slot the card holds, from 2 to 5, or 0 when unplaced.
	/// </summary>
	public int step;
	// Use this for initialization
	void Start () {
		// World position, matching the world-space distance checks in OnPress.
		defaultpos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnPress(bool isPressed){
		if (isPressed == false) {
			Debug.Log (Vector3.Distance (transform.position, manager.step2num.transform.position));

			// A drop within 0.05 of a slot marker counts, and slots are tested in order from 2 to 5.
			if (Vector3.Distance (transform.position, manager.step2num.transform.position) <= 0.05) {
				// Owning the slot counts as free, so dropping the card on its own marker again
				// keeps it there. For example, a card at step 3 dropped on an empty step 2 marker
				// snaps to y 4.77, sets step3Empty to true and sets step to 2.
				if (manager.step2Empty || step==2) {
					transform.position = new Vector3 (0, 4.77f, 0);
					if (step == 3)
						manager.step3Empty = true;
					if (step == 4)
						manager.step4Empty = true;
					if (step == 5)
						manager.step5Empty = true;
					step = 2;
					// Depths grow with the slot number and stay below the 15 and 16 used for cards
					// at home.
					sprite.depth= 3;
					childlabel.depth=4;
					manager.step2Empty = false;

				} else {
					// A drop on a slot held by another card frees this card's slot and sends it
					// home unplaced.
					ReleaseStep();
					sprite.depth= 15;
					childlabel.depth= 16;
					transform.position = defaultpos;

				}
			} else if (Vector3.Distance (transform.position, manager.step3num.transform.position) <= 0.05) {
				if (manager.step3Empty || step == 3) {
					transform.position = new Vector3 (0, 4.9748f, 0);
					if (step == 2)
						manager.step2Empty = true;
					if (step == 4)
						manager.step4Empty = true;
					if (step == 5)
						manager.step5Empty = true;
					step = 3;
					sprite.depth= 6;
					childlabel.depth= 7;
					manager.step3Empty = false;
				} else {
					ReleaseStep();
					sprite.depth= 15;
					childlabel.depth= 16;
					transform.position = defaultpos;

				}
			} else if (Vector3.Distance (transform.position, manager.step4num.transform.position) <= 0.05) {
				if (manager.step4Empty || step == 4) {
					transform.position = new Vector3 (0, 5.191f, 0);
					if (step == 2)
						manager.step2Empty = true;
					if (step == 3)
						manager.step3Empty = true;
					if (step == 5)
						manager.step5Empty = true;
					step = 4;
					sprite.depth= 9;
					childlabel.depth=10;
					manager.step4Empty = false;
				} else {
					ReleaseStep();
					sprite.depth= 15;
					childlabel.depth=16;
					transform.position = defaultpos;

				}
			} else if (Vector3.Distance (transform.position, manager.step5num.transform.position) <= 0.05) {
				if (manager.step5Empty || step == 5) {
					transform.position = new Vector3 (0, 5.385f, 0);
					if (step == 2)
						manager.step2Empty = true;
					if (step == 3)
						manager.step3Empty = true;
					if (step == 4)
						manager.step4Empty = true;
					step = 5;
					sprite.depth= 12;
					childlabel.depth=13;
					manager.step5Empty = false;
				} else {
					ReleaseStep();
					sprite.depth= 15;
					childlabel.depth=16;
					transform.position = defaultpos;

				}
			} else {
				if (step == 2) {
					manager.step2Empty = true;
				}
				if(step==4){
					manager.step4Empty=true;
				}
				if(step==3){
					manager.step3Empty=true;
				}
				if(step==5){
					manager.step5Empty=true;
				}
				step=0;

				transform.position = defaultpos;
				sprite.depth= 15;
				childlabel.depth= 16;
			}
		}
		
	}

	/// <summary>
	/// Marks the card's current slot empty in the manager and resets step; with step 0 no flag
	/// changes.
	/// </summary>
	private void ReleaseStep()
	{
		if (step == 2) manager.step2Empty = true;
		if (step == 3) manager.step3Empty = true;
		if (step == 4) manager.step4Empty = true;
		if (step == 5) manager.step5Empty = true;
		step = 0;
	}
}
