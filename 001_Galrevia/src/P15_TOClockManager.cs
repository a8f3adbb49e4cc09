/*
 * Holds the pool of clock objects. Each shuffle hides every clock and reorders the pool, so the
 * game manager can take the first few entries as the next question's clocks.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
 

public class P15_TOClockManager : MonoBehaviour {
	public P15_TOGameManager gameManager;
	public List<GameObject> clocksArr;

	void Start () {
		if(gameManager.difficulty == 5){
			for (int i = 0; i < clocksArr.Count; i++) {
				if(clocksArr[i].gameObject.name == "L_Clock_01"){
					clocksArr.RemoveAt(i);
				}
			}
		}
	}

	public void ShuffleClocks(){
		Debug.Log ("shuffle clocks");
		foreach (GameObject c in clocksArr) {
			c.transform.gameObject.SetActive(false);
		}

		for (int i = clocksArr.Count - 1; i > 0; i--) {

			// The int overload excludes its upper bound, so each slot is swapped with a strictly
			// earlier one.
			int randomIndex = UnityEngine.Random.Range (0, i);

			GameObject temp = clocksArr [i];
			
			clocksArr [i] = clocksArr [randomIndex];
			
			clocksArr [randomIndex] = temp;
		}
	}
}
