/*
 * Hides every highlight at Start. TurnOnHighLight then shows them in array order, one every 0.5
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P120_QuestionSet : MonoBehaviour {

	public GameObject[] highLightArr;

	// Use this for initialization
	void Start () {
		Reset ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void TurnOnHighLight(){
		StartCoroutine (Anim_Highlight_On ());
	}

	public void Reset(){
		for(int i = 0; i < highLightArr.Length; i++){
			highLightArr [i].SetActive (false);
		}
	}

	IEnumerator Anim_Highlight_On(){
			// Each highlight appears 0.5 seconds after the one before it.
			for(int i = 0; i < highLightArr.Length; i++){
				highLightArr [i].SetActive (true);
				yield return new WaitForSeconds(0.5f);
			}
		yield return new WaitForSeconds (0.5f);
	}
}
