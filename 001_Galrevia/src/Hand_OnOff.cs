/*
 * Shows the hand prompt when enabled; a press hides it and resets the manager's hand timer and
 * flag.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Hand_OnOff : MonoBehaviour
{
	public GameManager_P285_1 manager;
	public GameObject hand;
	
    void OnEnable()
    {
       hand.SetActive(true);
    }

    private void OnPress()
    {
	    manager.handbool = true;
	    manager.handtimer = 0f;
	    hand.SetActive(false);
    }
}
