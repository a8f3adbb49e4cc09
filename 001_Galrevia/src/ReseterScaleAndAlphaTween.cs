/*
 * Has only an empty Awake, so the component does nothing at runtime.
 */
using UnityEngine;

public class ReseterScaleAndAlphaTween : MonoBehaviour {

    void Awake()
    {
    }
}
