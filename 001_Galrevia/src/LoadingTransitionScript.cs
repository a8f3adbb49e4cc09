/*
 * On start, takes the scene name from the inspector field, or from the LoadLevel PlayerPrefs entry
 * when UsePlayerPrefs is set. It then sets background loading priority and loads that scene unless
 * isDebugMode is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingTransitionScript : MonoBehaviour {

    private AsyncOperation async = null;
   

    private float loadProgress = 0f;
	public string _LevelToLoad;
	public bool UsePlayerPrefs = false;

	public bool PreloadHigh;
	public bool PreloadLow;

	public UISlider progressBar;

	public bool isDebugMode = false;

	// Use this for initialization
	
	void Start () {
		if (UsePlayerPrefs) {
			_LevelToLoad = PlayerPrefs.GetString ("LoadLevel");
		}
		if (PreloadHigh)
		{
			Application.backgroundLoadingPriority = ThreadPriority.High;
		}
		// When both preload flags are set, this check runs last, so Low wins.
		if (PreloadLow)
		{
			Application.backgroundLoadingPriority = ThreadPriority.Low;
		}

		if (! isDebugMode) {
			UnityEngine.SceneManagement.SceneManager.LoadScene (_LevelToLoad);
		}
	}

}
