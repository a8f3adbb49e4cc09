/*
 * Loads the scene named gameName when this object's collider receives a mouse click.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnvButton : MonoBehaviour {

	public string gameName = string.Empty;

	void OnMouseDown()
	{
		SceneManager.LoadScene (gameName);
	}

}
