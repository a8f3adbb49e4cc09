/*
 * Shows the hand on enable; OnPress hides it, sets handbool and zeroes handtimer on the 503
 * manager.
 */
using UnityEngine;

public class Sushi_HandOnOff1 : MonoBehaviour
{

	public P01_Sushimetry_K_503_ScriptManager_Proto manager;

	public GameObject hand;

	private void OnEnable()
	{
		hand.SetActive(true);
	}

	void OnPress()
	{
		manager.handbool = true;

		manager.handtimer = 0;
		hand.SetActive(false);
	}
}
