/*
 * Shows the hint hand on enable; OnPress hides it, sets the 502 manager's handbool and zeroes its
 * handtimer.
 */
using UnityEngine;

public class Sushi_HandOnOff : MonoBehaviour
{

    public P01_Sushimetry_K_502_ScriptManager_Proto manager;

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
