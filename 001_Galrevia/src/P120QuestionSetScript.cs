/*
 * Lights a set of objects in turn: each one in lightUpArr snaps to full alpha and spins a full
 * turn, half a second apart. After a further half second all of them drop to zero alpha together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class P120QuestionSetScript : MonoBehaviour
{
	public GameObject[] lightUpArr;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void onLights()
	{
		StartCoroutine(animLightOn());

	}

	IEnumerator animLightOn ()
	{
		for(int i=0;i<lightUpArr.Length;i++)
		{
			TweenAlpha.Begin(lightUpArr[i], 0.01f, 1f,0f);
			TweenRotation.Begin(lightUpArr[i], 0.3f, Quaternion.Euler(0f,0f,360f));
			yield return new WaitForSeconds(0.5f);
		}

		yield return new WaitForSeconds(0.5f);

		for(int i=0;i<lightUpArr.Length;i++)
		{
			TweenAlpha.Begin(lightUpArr[i], 0.01f, 0f,0f);
		}
	}
}
