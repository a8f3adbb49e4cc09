/*
 * Start runs as a coroutine. It finds the UI manager's UserMapAPI_SM2, waits 0.1 seconds and
 * copies FirstName into this object's UILabel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetFNameAPI : MonoBehaviour {

	public GameObject uIManager;
	UserMapAPI_SM2 um;

	// Use this for initialization
	IEnumerator Start () {

		uIManager = GameObject.FindGameObjectWithTag (Tagger.uImanager);
		um = uIManager.GetComponent<UserMapAPI_SM2>();

		// The label shows FirstName as it stands after this wait; a value set later does not reach
		// the label.
		yield return new WaitForSeconds(0.1f);

		gameObject.GetComponent<UILabel> ().text = um.FirstName;
	}
}
