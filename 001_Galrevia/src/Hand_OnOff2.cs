/*
 * On press, hides the manager's hand and resets its timer and flag.
 */
using UnityEngine;

public class Hand_OnOff2 : MonoBehaviour {
	public GameManager_P279_Proto manager;
	void OnPress(){
		manager.hand.SetActive (false);
		manager.handtimer = 0;
		manager.handbool = true;
	}
}
