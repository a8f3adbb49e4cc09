using UnityEngine;

/// <summary>
/// Test helper for the rating prompt.
/// </summary>
public class TempRatingPageTestingScript : MonoBehaviour {
public RatingPageScript RatingPageScript;
	
    /// <summary>
    /// Deleting the keys makes every later read return the default of 0, which behaves like a first
    /// install.
    /// </summary>
    public void ResetPref(){
        PlayerPrefs.DeleteKey("DisableNotification");
        PlayerPrefs.DeleteKey("SpawnSequence");
        PlayerPrefs.DeleteKey("FirstTimeInstall");
        PlayerPrefs.DeleteKey("CurrentVersion");
    }
	// Use this for initialization
	void Start () {
    RatingPageScript.VersionCompare();
	}
	
	// Update is called once per frame
	void Update () {
    // Runs every frame and starts a new coroutine each time, which can stack several RatingPage
    // coroutines.
    RatingPageScript.SpawnRatingPage();
	}
}
