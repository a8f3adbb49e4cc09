using UnityEngine;

/// <summary>
/// Tries to show the rating prompt once, when the menu starts.
/// </summary>
public class RatingPageTriggerPlanetMenu : MonoBehaviour {
public RatingPageScript ratingPageScript;

	// Use this for initialization
	void Start () {
    ratingPageScript.SpawnRatingPage();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
