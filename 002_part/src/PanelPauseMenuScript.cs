/*
 * Pause menu panel. PauseGame freezes time, flips the shared BackButtonScript.isEnablePauseMenu
 * flag and scales the panel in, and resume sets time back to 1, clears the flag and scales the
 * panel out. Restart and main menu both block input, restore the time scale and load a scene. The
 * main menu loads the selected planet's scene or, when none is stored, mainMenuSceneName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PanelPauseMenuScript : MonoBehaviour {
    [SerializeField] private string mainMenuSceneName;

    [SerializeField] private AudioClip clickingSound;
	// Use this for initialization
	void Start () {
        GameObject nguiCameraObject = GameObject.FindGameObjectWithTag("NGUICamera");
        // Without a tagged NGUI camera the panel keeps its position; with a 3D-event camera it is
        // moved to a fixed z.
        if (nguiCameraObject != null)
        {
            UICamera.EventType eventType = nguiCameraObject.GetComponent<UICamera>().eventType;
            if (eventType == UICamera.EventType.UI_3D || eventType == UICamera.EventType.World_3D)
            {
                Vector3 thisTransformPosition = transform.position;
                thisTransformPosition.z = GameSetup.Z_POSITION_OF_PANEL_PAUSE_MENU;

                transform.position = thisTransformPosition;
            }
        }
    }
	
	public void PauseGame()
	{
		Time.timeScale = 0.0f;

		// This toggles rather than sets the flag, whereas ClickToResume always clears it.
		BackButtonScript.isEnablePauseMenu = !BackButtonScript.isEnablePauseMenu;

		UITweener scaleTween = TweenScale.Begin(this.gameObject, 0.1f, Vector3.one);
		scaleTween.method = UITweener.Method.EaseIn;
	}

	public void ClickToResume()
	{
        PlayClickingSound();

        Time.timeScale = 1.0f;

        BackButtonScript.isEnablePauseMenu = false;

        UITweener scaleTween = TweenScale.Begin(this.gameObject, 0.1f, Vector3.zero);
        scaleTween.method = UITweener.Method.EaseOut;
    }

	public void ClickToRestart()
	{
        PlayClickingSound();

        GameUtilZap.CreateAllBlocker(transform);

        Time.timeScale = 1.0f;

        // Reloads the active scene by name, which restarts the game.
        SceneTransition.Instance.LoadScene(SceneManager.GetActiveScene().name);
    }

	public void ClickToMainMenu()
	{
        PlayClickingSound();
        
        GameUtilZap.CreateAllBlocker(transform);

        Time.timeScale = 1.0f;

        string selectedPlanetSceneName = DataManager.GetSelectedPlanetSceneName();
        // An empty result means no planet is selected, so the configured main menu scene is used
        // instead.
        if (selectedPlanetSceneName == string.Empty)
        {
            selectedPlanetSceneName = mainMenuSceneName;
        }

        SceneTransition.Instance.LoadScene(selectedPlanetSceneName);
    }

    public void PlayClickingSound()
    {
        // The click sound is skipped when no sound manager instance exists.
        if (SoundManager_ZapZapMath.Instance != null)
        {
            SoundManager_ZapZapMath.Instance.PlaySoundEffect(clickingSound, 1.0f);
        }
    }
}
