/*
 * Holds one flag, false by default, readable and writable through disableNowBool; the class does
 * not act on it.
 */
using UnityEngine;

public class PlayBTNDisable : MonoBehaviour {

    bool disableNow;

	public bool disableNowBool
    {
        get
        {
            return disableNow;
        }

        set
        {
            disableNow = value;
        }
    }
}
