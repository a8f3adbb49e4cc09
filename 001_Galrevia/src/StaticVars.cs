/*
 * Holds two static values, a first-run flag and the last pressed button, shared by all code and
 * kept across scene loads.
 */
using UnityEngine;

public class StaticVars : MonoBehaviour {

    public static bool firstRun = true;
    public static Transform lastBtnPressed;

}
