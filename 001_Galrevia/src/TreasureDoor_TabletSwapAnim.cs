/*
 * Handles selecting two tablets for a swap, ignoring taps while submitting. The first tap marks a
 * tablet and a second tap on it unmarks it. A tap on another tablet sets the second slot, and once
 * both slots are filled the swap coroutine starts.
 */
using UnityEngine;

public class TreasureDoor_TabletSwapAnim : MonoBehaviour {

	// Reference
	public GameManager_P211_AL gameManager;


	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void SwapSetUp(){

		if( gameManager.bool_Submitting == false ){
			
			transform.GetChild (1).gameObject.SetActive (true);

			if( gameManager.tabletToSwap1 == null ){
				gameManager.tabletToSwap1 = this.gameObject;
				
			} else if( gameManager.tabletToSwap1 == this.gameObject ){
				
				gameManager.tabletToSwap1 = null;
				transform.GetChild (1).gameObject.SetActive( false );
				
			} else {
				gameManager.tabletToSwap2 = this.gameObject;
				
			}

			if( gameManager.tabletToSwap1 != null && gameManager.tabletToSwap2 != null ){

				// The coroutine runs on this tablet's component, so disabling this tablet stops
				// the swap.
				StartCoroutine( gameManager.Anim_TabletSwap() );
			}

		}

	}
}
