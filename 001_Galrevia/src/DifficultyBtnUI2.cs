/*
 * Turns off SmoothTouchRotation on the recorded planets ring while this button is held and turns
 * it back on when it is released.
 */
using UnityEngine;

public class DifficultyBtnUI2 : MonoBehaviour {

	private Transform uImanager;
	private ObjectRecorder objr;

	private void Awake() {

		uImanager = GameObject.FindGameObjectWithTag (Tagger.uImanager).transform;
		objr = uImanager.GetComponent <ObjectRecorder> ();

	}

	private void OnPress(bool isPressed) {

		objr.PlanetsRing.GetComponent <SmoothTouchRotation> ().enabled = !isPressed;

	}
}
