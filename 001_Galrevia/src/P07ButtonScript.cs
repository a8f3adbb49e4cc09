/*
 * Fades a glow in on press and out on release, then asks the manager to check the result.
 */
using UnityEngine;

public class P07ButtonScript : MonoBehaviour {

	public GameObject glow;
	private GameManagerP07 gm;

	void Start(){
		gm = GameObject.FindGameObjectWithTag ("GameManager").GetComponent <GameManagerP07>();
	}

	void OnPress(bool isPressed)
	{
		TweenAlpha.Begin(glow, 0.25f, 1, 0f);

		// Handles the clicking code
		if (!isPressed) 
		{
			// The fade-in above also runs on release, then this fade to 0 replaces it.
			TweenAlpha.Begin(glow, 0.25f, 0, 0f);

			gm.checkResult();
		}
	}
}
