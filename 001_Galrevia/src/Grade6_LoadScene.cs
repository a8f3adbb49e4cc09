/*
 * Loads the scene named by SceneName, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Grade6_LoadScene : MonoBehaviour
{
    public string SceneName;

    public void LoadScene() {
        SceneManager.LoadScene(SceneName);
    }
}
