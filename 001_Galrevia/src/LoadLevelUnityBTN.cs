/*
 * Loads the scene named levelName when LoadScene is called, and does nothing if the name is null
 * or empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLevelUnityBTN : MonoBehaviour {

	public string levelName;

	public void LoadScene()
	{
		if (!string.IsNullOrEmpty (levelName)) 
		{
			SceneManager.LoadScene (levelName);
		}
	}
}
