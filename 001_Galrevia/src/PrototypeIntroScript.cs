/*
 * Plays the Scene01 animation from its start on the intro panel's Animator, waits 13.7 seconds in
 * a coroutine, then loads the scene named in nextSceneString.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class PrototypeIntroScript : MonoBehaviour
{
	public GameObject introAnimationPanel;
	public string nextSceneString;

	void Start ()
	{
		StartCoroutine(StartIntroAnimation());
	}

	IEnumerator StartIntroAnimation()
	{
		Debug.Log("start intro story");
		introAnimationPanel.GetComponent<Animator>().Play("Scene01", -1, 0);

		yield return new WaitForSeconds(13.7f);

		SceneManager.LoadScene(nextSceneString);
	}
}
