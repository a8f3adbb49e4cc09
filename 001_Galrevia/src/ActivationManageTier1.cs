/*
 * Holds one GameObject reference, readable and settable through SelfRegisteration, and can hide
 * that object. Start keeps the device screen from dimming.
 */
using UnityEngine;

public class ActivationManageTier1 : MonoBehaviour {

    public GameObject currentTO;

    public GameObject SelfRegisteration
    {
        get
        {
            return currentTO;
        }
        set
        {
            currentTO = value;
        }
    }

    public void DeactivateCurrentItem()
    {
        // The null check lets this be called before any object has been set.
        if (currentTO != null)
            currentTO.SetActive(false);

    }

    // Use this for initialization
    void Start ()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

}
