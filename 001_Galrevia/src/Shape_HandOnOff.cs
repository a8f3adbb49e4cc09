/*
 * Shows hand each time this object is enabled and hides it again when OnPress runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Shape_HandOnOff : MonoBehaviour
{

    public GameObject hand;

    void OnEnable()
	{
		hand.SetActive (true);
	}

	void OnPress()
	{
		hand.SetActive (false);
	}
}
