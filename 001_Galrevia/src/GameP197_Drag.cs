/*
 * Runs one draggable answer card that can be dropped into one of five stacked slots owned by the
 * manager. Pressing the card enlarges it and gives back any slot it held. Releasing it checks its
 * local position against five vertical bands. The first matching band with a free slot takes the
 * card's text and the card snaps into place. Otherwise the card goes back to its start position.
 */
using UnityEngine;

public class GameP197_Drag : MonoBehaviour {
	public GameManager_P197 manager;
	public GameObject highlight;
	/// <summary>
	/// Captured in Start, so a card that misses every slot returns to where it sat when the scene
	/// began.
	/// </summary>
	public Vector3 defaultpos;

	public UILabel childlabel;
	public UI2DSprite sprite;
	public bool answeredin = false;

	/// <summary>
	/// The slot from 1 to 5 that the card holds, or 0 when it holds none.
	/// </summary>
	public int space;
	// Use this for initialization
	void Start () {
		defaultpos = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Runs on both press and release. The slot checks come first, so pressing a placed card marks
	/// its slot empty, and on release the same card or another card can take it again.
	/// </summary>
	void OnPress(bool isPressed){
		transform.localScale = new Vector3 (1.4f, 1.4f, 1.4f);
		if (space == 1) {
			manager.empty1 = true;
			space = 0;
		}
		if(space==2){
			manager.empty2 = true;
			space = 0;
		}
		if(space==3){
			manager.empty3 = true;
			space = 0;
		}
		if(space==4){
			manager.empty4 = true;
			space = 0;
		}
		if(space==5){
			manager.empty5 = true;
			space = 0;
		}
		if (isPressed==false) {
			transform.localScale = new Vector3 (1, 1, 1);
			Debug.Log(transform.localPosition);

			// A drop counts only for x strictly between -300 and 40. Within that range y picks the
			// slot: slot 5 is lowest and slot 1 is highest. A y that lies in a gap, such as 805 to
			// 810 or 1280 to 1290, matches no band and falls through to the return home.
			if (transform.localPosition.x > -300) {			
				if(transform.localPosition.x<40){
					if (transform.localPosition.y>610) {	
						if (transform.localPosition.y<805) {
							if (manager.empty5) {
								manager.label5.text=childlabel.text;
								// The slot's label takes the card's text but is hidden, so only
								// the card shows it.
								manager.label5.enabled=false;
								manager.empty5=false;
								transform.localPosition = new Vector3 (0, 775, 0);
								answeredin = true;
								space = 5;
								// Depths rise from slot 1 to slot 5 and all stay below the 51 and
								// 52 used for loose cards.
								sprite.depth=12;
								childlabel.depth=13;
								highlight.SetActive (false);
								return;
							}
						}
					}
					if (transform.localPosition.y > 810) {
						if (transform.localPosition.y < 970) {
							if (manager.empty4) {
								manager.empty4 = false;
								manager.label4.text=childlabel.text;
								manager.label4.enabled=false;
								transform.localPosition = new Vector3 (0, 905, 0);
								answeredin = true;
								space = 4;
								sprite.depth=9;
								childlabel.depth=10;
								highlight.SetActive (false);
								return;
							}
						}
					}	
					if (transform.localPosition.y > 970) {
						if (transform.localPosition.y < 1120) {
							if (manager.empty3) {	
								manager.label3.enabled=false;
								manager.empty3 = false;
								manager.label3.text=childlabel.text;
								transform.localPosition = new Vector3 (0, 1031, 0);
								answeredin = true;
								space = 3;
								sprite.depth=6;
								childlabel.depth=7;
								highlight.SetActive (false);
								return;
							}
						}
					}	
					if (transform.localPosition.y >1120) {
						// A card snapped into slot 1 sits at exactly y 1276. That value is kept
						// out of slot 2 and accepted by the slot 1 test, so releasing such a card
						// unmoved takes slot 1 again.
						if (transform.localPosition.y < 1280 && transform.localPosition.y != 1276) {
							if (manager.empty2) {
								manager.label2.text=childlabel.text;
								manager.empty2 = false;
								manager.label2.enabled=false;
								transform.localPosition = new Vector3 (0, 1156, 0);
								answeredin = true;
								space = 2;
								sprite.depth=3;
								childlabel.depth=4;
								highlight.SetActive (false);
								return;
							}
						}
					}
					if (transform.localPosition.y > 1290 || transform.localPosition.y == 1276) {
					
						if (transform.localPosition.y < 1470) {
							if (manager.empty1) {
								manager.label1.text=childlabel.text;
								manager.empty1 = false;
								manager.label1.enabled=false;
								transform.localPosition = new Vector3 (0, 1276, 0);
								answeredin = true;
								space = 1;
								sprite.depth=0;
								childlabel.depth=1;
								highlight.SetActive (false);
								return;
							}
						}
					}
					sprite.depth=51;
					childlabel.depth=52;
					transform.localPosition = defaultpos;
					answeredin = false;

				}


				else {
					sprite.depth=51;
					childlabel.depth=52;
					transform.localPosition = defaultpos;
					answeredin = false;
				}
			}					
			else {
				sprite.depth=51;
				childlabel.depth=52;
				transform.localPosition = defaultpos;
				answeredin = false;
			}
			// Placing a card hides the highlight; an unplaced card shows it again only in tutorial
			// mode.
			if(answeredin==false){
				if(manager.istutorial)
					highlight.SetActive(true);


			}
		}


	}
}
