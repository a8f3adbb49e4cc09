using UnityEngine;

/// <summary>
/// Each time this object starts, the rating prompt counter goes up by one.
/// </summary>
public class CounterTracker : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
        RatingPageScript.AddRatingPageCounter();
        
        Debug.Log("Sequence: " + PlayerPrefs.GetInt("SpawnSequence"));
        Debug.Log("Disables?: " + PlayerPrefs.GetInt("DisableNotification"));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
