/*
 * A carriage that collects passengers while isPickingUp: each entering "Passenger(Clone)" is
 * hidden, stored, shown as a sprite slot and counted on the label in child 1. ResetTargetCarriage
 * sends the newest passenger back by reversing its tween. When child 0 is inactive or the carriage
 * is empty, it reports itself to the manager as the target instead. isResetting blocks pickups and
 * further resets for 0.25 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Seperator_Carriage : MonoBehaviour {

	bool isResetting = false;

	public bool isPickingUp = false;

	public GameManager_Seperator gameManagerScript;
	/// <summary>
	/// Passengers beyond the sprite slots are still counted but get no sprite.
	/// </summary>
	public GameObject[] arr_PassengersSprites = new GameObject[6];

	List<GameObject> list_Passengers = new List<GameObject>();


	void Start() {
		foreach (GameObject sprite in arr_PassengersSprites) sprite.SetActive(false);
	}

	void Update() {
	}

	public void ResetTargetCarriage() {
		StartCoroutine(ResetTargetCarriageIEnum());
	}

	IEnumerator ResetTargetCarriageIEnum() {
		// Ignored while a passenger is moving or a reset is already running.
		if (!gameManagerScript.isPassengerMoving && !isResetting) {
			if (transform.GetChild(0).gameObject.activeSelf && list_Passengers.Count > 0) {
				// In tutorial step 2, a reset hides every step and advances the tutorial.
				if (gameManagerScript.bool_TutorialBool == true && gameManagerScript.int_TutorialInt == 2) {
					foreach (GameObject step in gameManagerScript.list_TutorialSteps) step.SetActive(false);
					gameManagerScript.Tutorial_NextStep();
				}
				isResetting = true;
				GetComponent<BoxCollider2D>().enabled = false;
				// Last in, first out: the passenger is shown again before its tween reverses
				// toward where it came from.
				list_Passengers[list_Passengers.Count - 1].SetActive(true);
				list_Passengers[list_Passengers.Count - 1].GetComponent<TweenPosition>().PlayReverse();
				list_Passengers.Remove(list_Passengers[list_Passengers.Count - 1]);
				gameObject.transform.GetChild(1).GetComponent<UILabel>().text = list_Passengers.Count.ToString();
				// After removal the count equals the freed slot's index; going from 3 to 2 hides
				// slot 2.
				if (list_Passengers.Count < arr_PassengersSprites.Length) arr_PassengersSprites[list_Passengers.Count].SetActive(false);
				yield return new WaitForSeconds(0.25f);
				GetComponent<BoxCollider2D>().enabled = true;
				isResetting = false;
			}
			else gameManagerScript.TargetCarriageSet(gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.name == "Passenger(Clone)" && isPickingUp && !isResetting) {
			Debug.Log("Passenger Entered Carriage " + this.name);
			list_Passengers.Add(other.gameObject);
			list_Passengers[list_Passengers.Count - 1].gameObject.SetActive(false);
			// The first passenger (count 1) lights slot 0.
			if (list_Passengers.Count <= arr_PassengersSprites.Length) arr_PassengersSprites[list_Passengers.Count - 1].SetActive(true);
			gameObject.transform.GetChild(1).GetComponent<UILabel>().text = list_Passengers.Count.ToString();
		}
	}
}
