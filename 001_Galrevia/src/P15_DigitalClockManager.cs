/*
 * Holds the pool of clock objects and reorders it before each question.
 */
using UnityEngine;
using System.Collections.Generic;

public class P15_DigitalClockManager : MonoBehaviour {

	public P15_DigitalGameManager gameManager;
	public List<GameObject> clocksArr;	

	public void ShuffleClocks(List<GameObject> array)
	{

		// Hides every clock so only those SpawnClock reactivates are shown.
		foreach (GameObject tempObj in array) {
			tempObj.transform.gameObject.SetActive(false);
		}	

		// Shuffles the list in place; the int Range excludes its max, so the slot at counter
		// always swaps with one from 0 to counter-1.
		for (int counter = array.Count-1; counter > 0; counter--)
		{
			int random = UnityEngine.Random.Range(0, counter);
			GameObject currentValue = array[counter];
			array[counter] = array[random];
			array[random] = currentValue;
		}
	
	}
}
