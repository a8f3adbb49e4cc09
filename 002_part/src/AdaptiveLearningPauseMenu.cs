/*
 * Runs the in-game pause overlay. PauseGame shows a blocker, a dark layer and the menu panel,
 * freezes time with Time.timeScale 0 and scales them in. ClickToResume scales them out and hides
 * them later. Restart and main menu put up a blocker, set time back to normal speed and load a
 * scene. The audio settings sub-panel opens and closes the same way with its own blocker. All
 * delays use real time, because game time is stopped while paused, and the static
 * BackButtonScript.isEnablePauseMenu flag is shared with other code.
 */
using UnityEngine;

public class AdaptiveLearningPauseMenu : MonoBehaviour
{
    [SerializeField]
    private AudioClip clickingSound;
    /// <summary>
    /// These three are shown together by PauseGame and hidden together by
    /// RunHidingPauseMenuPanelObject.
    /// </summary>
    [SerializeField]
    private GameObject blockerObjectOne, darkLayerObject, pauseMenuPanelObject;

    /// <summary>
    /// This blocker and the audio panel are shown and hidden as a pair by the audio settings
    /// methods.
    /// </summary>
    [SerializeField]
    private GameObject blockerObjectTwo, audioSettingPanelObject;
    /// <summary>
    /// Only one of this pair is active at a time: the pressed look while the audio panel is open,
    /// the clickable look while it is closed.
    /// </summary>
    [SerializeField]
    private GameObject audioSettingButtonClickable, audioSettingButtonPressed;

    [Header("Buttons")]

    [SerializeField]
    private GameObject menuButtonObject;
    [SerializeField]
    private GameObject restartButtonObject, resumeButtonObject;

    [SerializeField]
    private UILabel mainMenuButtonLabel;

    private void Awake()
    {
        // set button label
        if (mainMenuButtonLabel != null)
        {
            mainMenuButtonLabel.text = GameSetting.GetLocalizedString("MAIN MENU");
        }
    }

    private void Start()
    {
        #region Default Position Setter for 3D Scene

        // The panel is moved to a fixed z only when the scene's NGUI camera handles events in a 3D
        // mode. Otherwise its placed position is kept, and nothing changes if no camera has the
        // tag.
        GameObject nguiCameraObj = GameObject.FindGameObjectWithTag("NGUICamera");

        if (nguiCameraObj != null)
        {
            UICamera.EventType eventType = nguiCameraObj.GetComponent<UICamera>().eventType;

            if (eventType == UICamera.EventType.UI_3D || eventType == UICamera.EventType.World_3D)
            {
                Vector3 pos = transform.position;
                pos.z = GameSetup.Z_POSITION_OF_PANEL_PAUSE_MENU;
                transform.position = pos;
            }
        }

        #endregion

        // Starts each scene with the shared flag cleared, so the pause menu counts as closed.
        BackButtonScript.isEnablePauseMenu = false;
    }

    public void PauseGame()
    {
        blockerObjectOne.SetActive(true);
        darkLayerObject.SetActive(true);
        pauseMenuPanelObject.SetActive(true);

        // From here game time is frozen, which is why every wait in this class uses
        // WaitForSecondsRealtime.
        Time.timeScale = 0f;

        // This flips the flag rather than setting it. Start and ClickToResume leave it false, so
        // after a normal pause it is true.
        BackButtonScript.isEnablePauseMenu = !BackButtonScript.isEnablePauseMenu;

        UITweener tweenerForDarkLayerObject = TweenScale.Begin(darkLayerObject, 0.1f, Vector3.one);
        tweenerForDarkLayerObject.method = UITweener.Method.EaseIn;
        UITweener tweenerPauseMenuPanelObject = TweenScale.Begin(pauseMenuPanelObject, 0.1f, Vector3.one);
        tweenerPauseMenuPanelObject.method = UITweener.Method.EaseIn;
        // The coroutine is started by name so it can also be stopped by name. Pausing twice within
        // 0.2 s leaves only one refresh pending.
        StopCoroutine("RunRefreshingButtons");
        StartCoroutine("RunRefreshingButtons");
    }

    System.Collections.IEnumerator RunRefreshingButtons()
    {
        // A scaled WaitForSeconds would never finish while timeScale is 0.
        yield return new WaitForSecondsRealtime(0.2f);

        // Turning each button off and back on runs its disable and enable handling again once the
        // 0.1 s scale-in has ended.
        menuButtonObject.SetActive(false);
        menuButtonObject.SetActive(true);
        restartButtonObject.SetActive(false);
        restartButtonObject.SetActive(true);
        resumeButtonObject.SetActive(false);
        resumeButtonObject.SetActive(true);
    }

    public void ClickToResume()
    {
        PlayClickingSound();

        // Time is restored at once, before the panel has finished scaling out.
        Time.timeScale = 1f;

        BackButtonScript.isEnablePauseMenu = false;

        UITweener tweenerForDarkLayerObject = TweenScale.Begin(darkLayerObject, 0.1f, Vector3.zero);
        tweenerForDarkLayerObject.method = UITweener.Method.EaseOut;
        UITweener tweenerPauseMenuPanelObject = TweenScale.Begin(pauseMenuPanelObject, 0.1f, Vector3.zero);
        tweenerPauseMenuPanelObject.method = UITweener.Method.EaseOut;
        // Deactivation is deferred so the 0.1 s scale-to-zero tweens can play before the objects
        // are switched off.
        StartCoroutine(RunHidingPauseMenuPanelObject());
    }

    System.Collections.IEnumerator RunHidingPauseMenuPanelObject()
    {
        yield return new WaitForSecondsRealtime(0.2f);

        pauseMenuPanelObject.SetActive(false);
        darkLayerObject.SetActive(false);
        blockerObjectOne.SetActive(false);
    }

    public void ClickToRestart()
    {
        PlayClickingSound();
        // The blocker is created and moved onto the adaptive-learning UI layer before the reload
        // starts.
        GameObject globalBlocker = GameUtilZap.CreateAllBlocker(transform);
        GameObjectHelper.SetLayerRecursively(globalBlocker, AdaptiveLearningManager.GetLayerOfAdaptiveLearningUI());
        // Time.timeScale is global and survives a scene load, so leaving it at 0 would start the
        // next scene frozen.
        Time.timeScale = 1f;

        SceneTransition.Instance.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    public void ClickToMainMenu()
    {
        PlayClickingSound();

        // A quit event is sent with the manager's tracking label before the scene changes.
        string label = AdaptiveLearningManager.Instance.GetGameEventTrackingLabel();
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.IN_GAME, "Quit_Game_From_Pause_Menu", label);
        
        GameObject globalBlocker = GameUtilZap.CreateAllBlocker(transform);
        GameObjectHelper.SetLayerRecursively(globalBlocker, AdaptiveLearningManager.GetLayerOfAdaptiveLearningUI());
        Time.timeScale = 1f;

        SceneTransition.Instance.LoadScene("PlanetSelectionMenuV3.1");
    }

    public void ClickToOpenAudioSettings()
    {
        PlayClickingSound();

        // Swaps the button to its pressed look while the panel is open;
        // RunHidingAudioSettingsPanelObject swaps it back.
        audioSettingButtonClickable.SetActive(false);
        audioSettingButtonPressed.SetActive(true);

        blockerObjectTwo.SetActive(true);
        audioSettingPanelObject.SetActive(true);

        UITweener tweenerAudioSettingPanelObject = TweenScale.Begin(audioSettingPanelObject, 0.1f, Vector3.one);
        tweenerAudioSettingPanelObject.method = UITweener.Method.EaseOut;
    }

    public void ClickToSaveAndCloseAudioSettings()
    {
        PlayClickingSound();

        UITweener tweenerAudioSettingPanelObject = TweenScale.Begin(audioSettingPanelObject, 0.1f, Vector3.zero);
        tweenerAudioSettingPanelObject.method = UITweener.Method.EaseOut;
        // As with resume, the panel is only deactivated after the 0.1 s scale-out, 0.2 s later in
        // real time.
        StartCoroutine(RunHidingAudioSettingsPanelObject());
    }

    System.Collections.IEnumerator RunHidingAudioSettingsPanelObject()
    {
        yield return new WaitForSecondsRealtime(0.2f);

        audioSettingPanelObject.SetActive(false);
        blockerObjectTwo.SetActive(false);
        audioSettingButtonPressed.SetActive(false);
        audioSettingButtonClickable.SetActive(true);
    }

    public void PlayClickingSound()
    {
        // Playback goes through the manager at full volume.
        AdaptiveLearningManager.Instance.PlaySoundEffect(clickingSound, 1f);
    }
}
