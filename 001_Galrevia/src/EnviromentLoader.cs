/*
 * Loads the scene named SceneToLoad, either from a click or from a LoadEnviroment call, which also
 * prints a log line.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnviromentLoader : MonoBehaviour {

    public string SceneToLoad = string.Empty;

    public void LoadEnviroment()
    {
        print("Hi");
        SceneManager.LoadScene(SceneToLoad);
    }

    public void OnClick()
    {
        SceneManager.LoadScene(SceneToLoad);
    }
}
