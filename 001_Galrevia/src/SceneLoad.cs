using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoad : MonoBehaviour
{
	public int useSceneTransitionV4 = 0;
	public string nextScene = "nextscenehere";
	bool isLoaded;

	/// <summary>
	/// Load specified scene
	/// </summary>
	public void Load()
	{
		// Reject if already loaded
		if (isLoaded) { return; }
		// Set before loading so that repeated button presses start only one load.
		isLoaded = true;

		// Fade out and change scene by coroutine
		if (useSceneTransitionV4 > 0) { SceneTransitionV4.SceneLoad(nextScene, useSceneTransitionV4 -1); }
		else { SceneManager.LoadScene(nextScene); }
	}
}
