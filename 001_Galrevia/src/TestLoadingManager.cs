/*
 * Loads sceneStr through SceneTransition when its instance exists; otherwise loads it directly,
 * replacing all open scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestLoadingManager : MonoBehaviour {

	public string sceneStr;

	public void load() {
		if (SceneTransition.Instance != null) {
			SceneTransition.Instance.LoadScene (sceneStr);
		} else { 
			SceneManager.LoadScene (sceneStr, LoadSceneMode.Single);
		}
	}
}
