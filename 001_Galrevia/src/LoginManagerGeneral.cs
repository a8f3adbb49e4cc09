/*
 * Runs the login screen. Start resets the login mode, hides offline messages, applies audio
 * settings, stores slide targets for the parent and student buttons, and then starts the
 * force-update check. If no update is needed, the check's callback either loads the Chinese font
 * bundle for zh-CN, downloading it when loading fails, or continues straight to
 * checkExistingUserWithGameCode. UI callbacks toggle the parent and student tweens and the exit
 * panel, and open a hidden developer console that can change the API domain. When isDebug is set,
 * OnGUI adds buttons that wipe PlayerPrefs and reload the splash scene.
 */
using UnityEngine;
using System;

public class LoginManagerGeneral : MonoBehaviour {

	public static bool Annoucement_On{get; private set;}
	public static string Announcement_Message_US{get; private set;}
	public static bool ForceUpdate_On{get; private set;}
	public static float ForceUpdate_Min_Version{get; private set;}

	public bool DefaultAnnoucementOnOff = false;
	public string DefaultMsgAnnouncement_us;
	public bool DefaultForceUpdateOnOff = false;
	public float DefaultAppVersion = 0.0f;

    [SerializeField]
    private bool isDebug = false;
    [SerializeField]
    private GameObject panelNewLoginAnnouncement;
    [SerializeField]
    private GameObject panelHelloUpgradeUser;
    [SerializeField]
    private GameObject btnSwitchToStudent;
    [SerializeField]
    private GameObject btnSwtichToParent;
    [SerializeField]
    private GameObject panelHTTPLoading;
    [SerializeField]
    private GameObject pivot;
    [SerializeField]
    private UILabel lblSwitchToParent;
    [SerializeField]
    private UILabel lblAnnouncementMessage;
    [SerializeField]
    private UILabel lblAnnouncementButton;
    [SerializeField]
    private GameObject lblAnnouncementTeacher;
    [SerializeField]
    private GameObject pivotStudent;
    [SerializeField]
    private GameObject panelZero;
    [SerializeField]
    private GameObject panelSignUpForStudent;

    /// <summary>
    /// Created by switchToParent; switchToStudent reverses them, so it needs switchToParent to have
    /// run first.
    /// </summary>
    UITweener tp;
    UITweener tp2;

    /// <summary>
    /// Slide targets set in Start: the student button moves 500 units left and the parent button
    /// 500 units right of where they started.
    /// </summary>
    Vector3 posSwitchToParent;
    Vector3 posSwitchToStudent;

    /// <summary>
    /// Counts taps on the hidden trigger; the console opens on the 26th.
    /// </summary>
    int devConsoleCounter = 0;

    public GameObject panelDeveloperConsole;
    public UIInput txtDomainName;
    public UIInput txtDomainNamePwd;
    public GameObject lblDomainNameChanged;

    public UILabel lblAppVersion;

    /// <summary>
    /// Holds the "updating font" label spawned during the zh-CN font load so OnFontInitialized can
    /// destroy it.
    /// </summary>
    GameObject labelObjectOfUpdatingFont = null;

    public GameObject DebugPanel;

    [SerializeField]
    private GameObject exitGamePanelObject;

    void OnGUI()
    {
        if(isDebug)
        {
            GUI.Label(new Rect(500, 20, 400, 30), "DEV");

            if (GUI.Button(new Rect(30, 140, 200, 200), "DELETE ALL KEY"))
            {
                Debug.Log("Deleting all PlayerPref");
                PlayerPrefs.DeleteAll();
                SceneTransition.Instance.LoadScene("SplashScreen01");
            }

            if (GUI.Button(new Rect(30, 350, 100, 50), "Dummy UPGRADE User"))
            {
                Debug.Log("Setup dummy PlayerPref");
                PlayerPrefs.DeleteAll();
                // After the wipe, a fixed game code is stored under X-game-code so the splash
                // scene starts as a returning user.
                PlayerPrefs.SetString("X-game-code", "00004bjs");
                SceneTransition.Instance.LoadScene("SplashScreen01");
            }
        }
    }

    // Use this for initialization
    void Start () {

        // Main Menu is called, means back to choose game mode.
        UserProfileManager.SetCurrentPlayerLoginMode(UserProfileManager.PlayerLoginMode.Invalid);
        OfflineWarningIndicator.Instance.HideAll();
        OfflineChecker.Instance.DestroyInGameOfflineMessageBoxObject();

        AudioSettingManager.SetUpAllToFollowAudioSettings();

        panelZero.SetActive(true);
        // Puts the student pivot at x 2000 at startup.
        pivotStudent.transform.localPosition = new Vector3(2000, 420f, 0f);

        lblAppVersion.text = "v4.1.14";

        print("START GameSetting.DOMAIN_NAME : " + GameSetting.DOMAIN_NAME);

        posSwitchToStudent = btnSwitchToStudent.transform.localPosition - new Vector3(500, 0f, 0f);
        posSwitchToParent = btnSwtichToParent.transform.localPosition + new Vector3(500, 0f, 0f);
        pivot.transform.rotation = Quaternion.Euler(Vector3.zero);

        // The callback is assigned before the check starts so the result reaches this instance.
        ForceUpdateVersionChecker.onCompleteCallback = OnForceUpdateVersionCheckerComplete;
        ForceUpdateVersionChecker.CheckRequirementGameVersion();
    }

    void Update()
    {
        // Escape is also Unity's Android back key, so back presses toggle the exit panel.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            exitGamePanelObject.SetActive(!exitGamePanelObject.activeSelf);
        }
    }

    public void ClickToExitGame()
    {
        Application.Quit();
    }
    public void ClickToCloseExitGamePanel()
    {
        exitGamePanelObject.SetActive(false);
    }

    void OnForceUpdateVersionCheckerComplete(bool needToUpdate)
    {
        if (needToUpdate)
        {
            AssetBundleDownloader.Instance.InterruptCheckingForLatestPremiumContent();
        }
        else
        {
            if (GameUtilZap.GetSelectedLanguageCode() == "zh-CN")
            {
                
                // The as-cast yields null if the loaded asset is not a GameObject, so parenting is
                // skipped in that case.
                labelObjectOfUpdatingFont = Instantiate(Resources.Load("Prefabs/Label_UpdatingFont")) as GameObject;
                if (labelObjectOfUpdatingFont != null)
                {
                    // Passing false keeps the label's local position, rotation and scale relative
                    // to the loading panel.
                    labelObjectOfUpdatingFont.transform.SetParent(panelHTTPLoading.transform, false);
                }

                panelHTTPLoading.SetActive(true);
                FontAssetBundleManager.Instance.Initialize(OnFontInitialized);
            }
            else
            {
                OnSelectedLanguageReady();
            }
        }
    }

    #region Font
    /// <summary>
    /// On success, localized text is refreshed and the flow continues; on failure, the Chinese font
    /// is downloaded and OnFontDownloaded takes over.
    /// </summary>
    void OnFontInitialized(bool success)
    {
        Debug.Log("On Font Initialized: " + success);

        if (labelObjectOfUpdatingFont != null)
        {
            Destroy(labelObjectOfUpdatingFont);
        }

        panelHTTPLoading.SetActive(false);

        if (success)
        {
            FontAssetBundleManager.Instance.RefreshAllLocalizedText();
            OnSelectedLanguageReady();
        }
        else
        {
            FontAssetBundleManager.Instance.DownloadChineseFont(OnFontDownloaded);
        }
    }

    /// <summary>
    /// Continues to OnSelectedLanguageReady even when the download failed, so login goes on with
    /// whatever font is present.
    /// </summary>
    void OnFontDownloaded(bool success)
    {
        Debug.Log("On Font Downloaded: " + success);
        if (success)
        {
            FontAssetBundleManager.Instance.RefreshAllLocalizedText();
        }

        OnSelectedLanguageReady();
    }

    #endregion

    void OnSelectedLanguageReady()
    {
        checkExistingUserWithGameCode();
    }

    #region control from UI buttons

    /// <summary>
    /// Both buttons tween over 0.25 s to the targets stored in Start while the pivot tween plays
    /// forward.
    /// </summary>
    public void switchToParent()
    {
        Debug.Log("Switching to Parent");

        tp = TweenPosition.Begin(btnSwitchToStudent, 0.25f, posSwitchToStudent);
        tp.method = UITweener.Method.EaseInOut;

        tp2 = TweenPosition.Begin(btnSwtichToParent, 0.25f, posSwitchToParent);
        tp2.method = UITweener.Method.EaseInOut;

        pivot.GetComponent<UITweener>().PlayForward();
    }

    public void switchToStudent()
    {
        tp.PlayReverse();
        tp2.PlayReverse();
        pivot.GetComponent<UITweener>().PlayReverse();
    }

    #endregion

    #region process data
    /// <summary>
    /// Runs its body only while the "isShowAnnouncementBefore" flag is not "true", and sets the
    /// flag first, so later launches skip it. GetString returns an empty string for a missing key,
    /// so a device with no stored X-game-code is treated as a new user. An existing code is copied
    /// to Old-X-game-code only if that key is absent, so an earlier saved code is never
    /// overwritten.
    /// </summary>
    void checkExistingUserWithGameCode()
    {
        if (PlayerPrefs.GetString("isShowAnnouncementBefore") != "true")
        {
            PlayerPrefs.SetString("isShowAnnouncementBefore", "true");
            string gameCode = PlayerPrefs.GetString("X-game-code");
            if (gameCode != string.Empty)
            {
                print("gameCode : " + gameCode);
                if (!PlayerPrefs.HasKey("Old-X-game-code"))
                {
                    PlayerPrefs.SetString("Old-X-game-code", gameCode);
                }
            }
            else
            {
                Debug.Log("Welcome new user!");
            }
        }
    }

    #endregion


    #region announcement
    public void clickedLink()
    {
        
    }
    #endregion
	void HandleRemoteUpdate() {
        
	}

    #region lang
	public void ClickToSelectLanguageOfChinese () {
        GameUtilZap.SetSelectedLanguageCode("zh-CN");
	}
    #endregion

    #region developer console
	/// <summary>
	/// Example: taps 1 to 25 only increment the counter; tap 26 makes it 26 &gt; 25, opens the
	/// console and resets it to 0.
	/// </summary>
	public void clickedTriggerDeveloperConsole()
    {
        devConsoleCounter++;
        if(devConsoleCounter > 25)
        {
            openDeveloperConsole();
            devConsoleCounter = 0;
        }
    }
    void openDeveloperConsole()
    {
        panelDeveloperConsole.GetComponent<UITweener>().PlayForward();
        lblDomainNameChanged.GetComponent<UILabel>().text = "http://staging.learning-game.example/developers/api/";
        // Turns Unity logging on for the rest of the session.
        Debug.logger.logEnabled = true;
    }
    void closeDeveloperConsole()
    {
        panelDeveloperConsole.GetComponent<UITweener>().PlayReverse();
        lblDomainNameChanged.GetComponent<UITweener>().PlayReverse();
    }
    /// <summary>
    /// The domain changes only when the password field matches the fixed string; either way, the
    /// result label shows the outcome.
    /// </summary>
    public void ChangeDomainName()
    {
        string valueInput = txtDomainName.value;
        string pwd = txtDomainNamePwd.value;
        print("domainName : " + valueInput);
        if (pwd == "YOUR_DEVELOPER_CONSOLE_PASSWORD")
        {
            GameSetting.ChangeDomainName(valueInput);
            lblDomainNameChanged.GetComponent<UILabel>().text = "Success ! " + GameSetting.DOMAIN_NAME;
            // Resetting before PlayForward replays the label animation on every attempt, not just
            // the first.
            lblDomainNameChanged.GetComponent<UITweener>().ResetToBeginning();
            lblDomainNameChanged.GetComponent<UITweener>().PlayForward();

            DebugPanel.SetActive(true);
            
        }
        else
        {
            lblDomainNameChanged.GetComponent<UILabel>().text = "Access Denied !";
            lblDomainNameChanged.GetComponent<UITweener>().ResetToBeginning();
            lblDomainNameChanged.GetComponent<UITweener>().PlayForward();
        }
    }
    public void ResetScene()
    {
        SceneTransition.Instance.LoadScene("#newlogin");
    }
    #endregion

	/// <summary>
	/// Picks a game code from the domain name: if the domain contains both "www" and "develop", the
	/// second assignment wins; if it contains neither, any stored code is left as it is.
	/// </summary>
	public void Testgame(){
        if (GameSetting.DOMAIN_NAME.Contains("www"))
        {
		    PlayerPrefs.SetString("X-game-code", "ktg46");
        }
        if (GameSetting.DOMAIN_NAME.Contains("develop"))
        {
            PlayerPrefs.SetString("X-game-code", "ktg564");
        }

        SceneTransition.Instance.LoadScene("P30_CountingSnake_300_AL");
	}
}
