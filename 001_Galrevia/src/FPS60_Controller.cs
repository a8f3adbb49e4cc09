/*
 * Sets the application's target frame rate in Awake and keeps this object alive across scene
 * loads.
 */
using UnityEngine;

public class FPS60_Controller : MonoBehaviour {
    public int targetFrameRate = 60;

    void Awake() {
        Application.targetFrameRate = targetFrameRate;
        DontDestroyOnLoad(transform.gameObject);
    }
}
