using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Two buttons on the try-again screen, each loading a scene named in the Inspector.
/// </summary>
public class TryAgainScript : MonoBehaviour {

    public GameObject yesButton;
    public GameObject noButton;
    public string restartCurrentLevelString; //Scene
    public string finishGameString; //Scene

    // Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void loadEnd()
    {
        // Load Scene yang mau di gunakan

        SceneManager.LoadScene(finishGameString);
    }

    public void resetLevel()
    {
        // load current level 

        SceneManager.LoadScene(restartCurrentLevelString);
    }
}
