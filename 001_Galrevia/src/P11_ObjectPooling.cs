/*
 * Fills three lists with sixteen inactive copies each of the greens, patty and cheese prefabs.
 * Each call appends another sixteen to every list.
 */
using System.Collections.Generic;
using UnityEngine;

public class P11_ObjectPooling : MonoBehaviour 
{

	public List<GameObject> greens;
	public List<GameObject> patty;
	public List<GameObject> cheese;
	public GameObject greensPrefab;
	public GameObject pattyPrefab;
	public GameObject cheesePrefab;

	private const int poolSize = 16;

	public void InstantiateMaterials()
	{
		for (int i = 0; i < poolSize; i++)
		{
			GameObject temp1 = Instantiate (greensPrefab);
			GameObject temp2 = Instantiate (pattyPrefab);
			GameObject temp3 = Instantiate (cheesePrefab);
			temp1.SetActive (false);
			greens.Add (temp1);
			temp2.SetActive (false);
			patty.Add (temp2);
			temp3.SetActive (false);
			cheese.Add (temp3);
		}
	}
}
