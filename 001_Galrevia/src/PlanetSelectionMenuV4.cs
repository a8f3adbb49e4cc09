/*
 * Runs the grade and planet selection menu scene: Start resets the UI, adapts it to the platform
 * and the login mode, then loads the user map. In normal mode the map comes from the server, which
 * is tried once on the primary domain and once on the backup domain. In practice mode the map is
 * the JSON cached in PlayerPrefs. __GetUserMap waits for server commands to finish, stores the
 * map, records each planet's star count and then starts GetUserInformation, which fills the
 * profile labels, works out grade unlocks, builds the table-of-contents shortcuts and slides in a
 * pop-up button. The premium content check is held back while the Chinese font is still loading,
 * and the static fields carry state to other scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using Facebook.Unity;

/// <summary>
/// MonoBehaviour for the menu scene. Several public methods only flip flags or store indices for
/// other components to read, while Start and the coroutines it launches do the loading work.
/// </summary>
public class PlanetSelectionMenuV4: MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it points to whichever instance started most recently.
    /// </summary>
    public static PlanetSelectionMenuV4 planetSelectionMenuComponent;
    /// <summary>
    /// Starts true and is set to false by LoadScene; nothing here sets it back to true. Because it
    /// is static, the value persists when the scene reloads.
    /// </summary>
    public static bool displayingPlanets = true;
    /// <summary>
    /// Reset to false in Start and set to true only when LoadScene is heading to "Hub".
    /// </summary>
    public static bool boolIsLeavingScene;
    /// <summary>
    /// Set to 7 by LoadScene before the Hub transition; it is not read in this class.
    /// </summary>
    public static int displayGrade;

    [SerializeField] UIRoot uiRoot;
    [SerializeField] private GameObject loadingObject;
    [SerializeField] private GameObject hubLoadingObject;
    [SerializeField] private UITweener hubLoading;
    [SerializeField] private TransitiionFromSystemMenuToHub transitionHub;
    /// <summary>
    /// Hidden in Start, shown at the end of GetUserInformation, and hidden again when leaving for
    /// the Hub.
    /// </summary>
    [SerializeField] private GameObject[] listObjectEnableOnLoadUsermap;
    /// <summary>
    /// Reset and disabled in Start, played forward once the user map is loaded, and played in
    /// reverse during the Hub exit.
    /// </summary>
    [SerializeField] private UITweener[] listTweenerPlayOnLoadUsermap;
    /// <summary>
    /// How long, in seconds, LoadScene keeps reversing the tweeners above before it starts the Hub
    /// transition.
    /// </summary>
    [SerializeField] private float floatTweenerPlayOnLoadUsermapDelay = 5f;
    [SerializeField] private UIScrollView scrollViewTopicDetailItem;
    /// <summary>
    /// Active only when Start finds iOS or Android (bindPlatform 0). The PC group below is active
    /// only on WebGL (1), and any other platform hides both groups.
    /// </summary>
    [SerializeField] private GameObject[] groupObjectExclusiveMobile;
    [SerializeField] private GameObject[] groupObjectExclusivePC;

    [Header("User Information")]
    [SerializeField] private UISprite userProfileImage;
    [SerializeField] private UILabel totalBestStarLabel;
    [SerializeField] private UILabel userCoinLabel;

    [Header("Panels")]
    [SerializeField] GameObject panelIntroduction;
    [SerializeField] private TableOfContents panelTableOfContents;
    [SerializeField] GameObject panelCurrentGrade;
    [SerializeField] GameObject panelUserFeatures;
    [SerializeField] GameObject panelRewardIntro;
    [SerializeField] private float panelRewardIntroScaleChangeRate = 8f;
    [SerializeField] private RateUsPanel panelRateUs;
    [SerializeField] private IndividualWindow panelLanguageSelection;
    [SerializeField] private UITweener tweenerUnlockMoreGamesPopup;
    [SerializeField] private UITweener tweenerMultiplayerPopup;
    [SerializeField] private WorldPercentilePopUpPage worldPercentilePopUpPageRef;

    [Header("Subsystem")]
    [SerializeField] private TopicSelectionBox topicSelectionBoxPrefab;
    [SerializeField] private UnityEngine.Color[] systemBoxGradeColor;
    [SerializeField] private UIPanel systemBoxScrollViewPanel;
    [SerializeField] private UI2DSprite spriteBoxBack;
    /// <summary>
    /// Used only on WebGL: Start sets the absolute offsets to -1280 and 1280 before assigning these
    /// as the scroll panel's anchors.
    /// </summary>
    [SerializeField] private UIRect.AnchorPoint systemBoxScrollViewAnchorLeftPC;
    [SerializeField] private UIRect.AnchorPoint systemBoxScrollViewAnchorRightPC;
    [SerializeField] private Vector3 systemBoxSpawnPointInitial;
    [SerializeField] private Vector3 systemBoxSpawnPointPerOther;

    [Header("Button Tray")]
    [SerializeField] private SystemMenuButtonTray mSystemMenuButtonTray;
    [SerializeField] GameObject objectButtonTrayPurchaseGrade;

    [Header("Class Code")]
    [SerializeField] private IndividualWindow panelClassCode;
    [SerializeField] private UIInput inputClassCode;
    [SerializeField] GameObject objectClassCodeInvalid;

    [Header("Practice Mode")]
    [SerializeField] private UIButton[] disabledButtonsForPracticeMode;
    [SerializeField] private PopUpMessageBox practiceModeDescriptionPopUp;
    [SerializeField] private PopUpMessageBox panelPracticeModeNotificationPopUp;
    [SerializeField] private UILabel panelPracticeModeNotificationPopUpLabel;
    [SerializeField] private PopUpMessageBox panelConnectionFailedPopUp;
    [SerializeField] private PopUpMessageBox panelCollectCoinPopUp;
    [SerializeField] private UILabel panelCollectCoinPopUpLabel;
    [SerializeField] private PopUpMessageBox panelEnterNormalModePopUp;
    [SerializeField] private UIButton claimCoinButton;
    [SerializeField] private UIButton reconnectButton;
    [SerializeField] private Transform claimCoinButtonPos;
    [SerializeField] private float claimCoinButtonComingInDelay = 0.5f;
    [SerializeField] private float claimCoinButtonComingInDuration = 0.3f;
    [SerializeField] private float claimCoinButtonMovingOutDuration = 0.3f;
    [SerializeField] private UILabel claimCoinButtonLabel;
    [SerializeField] private UITweener tweenerPracticeModePopup;
    [SerializeField] private GameObject groupStarsObject;
    [SerializeField] private GameObject practiceModeBadgeObject;


    /// <summary>
    /// Read from PlayerPrefs key "X-game-code" each time GetUserMap runs.
    /// </summary>
    private string xGameCode;


    [Header("Scroll Bar")]
    public float scrollViewPanelMinPosX;
    public float scrollViewPanelMaxPosX = 10000f;

    /// <summary>
    /// Replaced in Start by the scroll view's actual local position.
    /// </summary>
    private Vector3 scrollViewTopicDetailItemInitPos = new Vector3(-15, -140, 0);

    /// <summary>
    /// Set in Start to minus half of uiRoot.manualWidth, e.g. a manualWidth of 1280 gives -640.
    /// </summary>
    [HideInInspector] private float scrollBarValueGradeK;
    [HideInInspector] private float scrollBarValueGrade1 = 0.1210628f;
    [HideInInspector] private float scrollBarValueGrade2 = 0.2768865f;
    [HideInInspector] private float scrollBarValueGrade3 = 0.4324673f;
    [HideInInspector] private float scrollBarValueGrade4 = 0.5882027f;
    [HideInInspector] private float scrollBarValueGrade5 = 0.743858f;
    [HideInInspector] private float scrollBarValueGrade6 = 0.89957f;

    [Header("Swipe Animation")]
    [SerializeField] private Animator animButtonGradeSwipe;

    private Vector3 animButtonGradeSwipePosInit; // the position of the animation without any swiping.

    [Header("Table Of Contents")]
    private List<string> listTableOfContentsShortcut = new List<string>();

    [Header("Terms & Conditions")]
    [SerializeField] private GameObject iOSSubsText;
    [SerializeField] private GameObject AndroidSubsText;
    [SerializeField] private GameObject PayPalSubsText;

    [Header("Spaceship Tutorial")]
    [SerializeField] GameObject eMark1;
    [SerializeField] GameObject eMark2;
    [SerializeField] GameObject blocker1;
    [SerializeField] GameObject blocker2;

    [Header("Sounds")]
    [SerializeField] private AudioSource audioSourceBGM;
    [SerializeField] private AudioSource audioSourceSFX;
    [SerializeField] private AudioClip clipSwitchSubsystem = null;
    [SerializeField] private AudioClip clipShowSignUpPanel = null;
    [SerializeField] private AudioClip clipError = null;
    [SerializeField] private AudioClip clipIntroductionPanel = null;
    [SerializeField] private AudioClip clipExplosionStarGet = null;
    [SerializeField] private AudioClip clipTappedInputField = null;
    [SerializeField] private AudioClip clipTappedCheckbox = null;

    [Header("Display Message")]
    [SerializeField] private IndividualWindow windowMessage;
    [SerializeField] private UILabel labelWindowMessageHeader;
    [SerializeField] private UILabel labelWindowMessageBody;

    private Vector3 panelCurrentGradeInitialPosition;
    private bool displayUserFeatures = false;

    /// <summary>
    /// Set to true by SystemIdleFalse and to false by SystemIdleTrue, so the flag means the menu is
    /// busy with a panel.
    /// </summary>
    private bool isNotIdle;
    private float systemIdlePeriod;

    /// <summary>
    /// CreateTopicList compares against this to ignore a repeated request for the same grade.
    /// </summary>
    private GameSetup.GameGrade lastSelectedGrade;

    /// <summary>
    /// True from the start of a zh-CN font initialization until it or the fallback download
    /// finishes. While it is true, the premium content check is delayed.
    /// </summary>
    private bool isDownloadingChineseFont = false;

    private Vector3 claimCoinButtonStartingPos;

    /// <summary>
    /// Static and only ever set to true here, so once PlayerPrefs "seenIntroduction" is positive it
    /// stays true for the rest of the process.
    /// </summary>
    private static bool seenIntroduction;

    private string getUserMapURL;
    /// <summary>
    /// Failed attempts in the current fetch cycle: 0 selects the primary domain and 1 the backup.
    /// It is reset to 0 after the second failure.
    /// </summary>
    private int getUserMapCount = 0;

    /// <summary>
    /// Set by ShowRewardIntro and cleared by HideRewardIntro. While it is true, ShowRateGame does
    /// not raise displayRateGame.
    /// </summary>
    private bool displayRewardIntro = false;
    private float panelRewardIntroCurrentScale;
    private bool displayRateGame = false;
    /// <summary>
    /// Forces normal game mode and the premium check flag first, then applies the practice-mode
    /// changes, resets the UI, then starts a user map load that depends on the login mode.
    /// </summary>
    private void Start()
    {
        DataManager.SetSelectedGameMode(DataManager.GameMode.NORMAL);
        AudioSettingManager.SetUpAllToFollowAudioSettings();

        AssetBundleDownloaderV2.Instance.SetIsPremiumCheck(true);

        // The practice description only pops up when this scene was reached directly from the
        // "#newlogin" scene.
        if (SceneTransition.lastScene == "#newlogin" && UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.PRACTICE)
        {
            practiceModeDescriptionPopUp.gameObject.SetActive(true);
        }

        if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.PRACTICE)
        {
            // In practice mode every listed button loses its click handlers, turns grey (75,75,75)
            // in every state, loses any GoogleAnalyticsEvent component and is rewired to show the
            // "connect to the internet" notice.
            int length = disabledButtonsForPracticeMode.Length;
            for (int i = 0; i < length; i++)
            {
                UIButton button = disabledButtonsForPracticeMode[i];
                // Clearing first leaves the notice as the only handler once it is added below.
                button.onClick.Clear();

                Color32 color = new Color32(75, 75, 75, 255);
                button.defaultColor = color;
                button.hover = color;
                button.pressed = color;
                button.disabledColor = color;

                // Destroy any script(s) that might be added to this button
                GoogleAnalyticsEvent googleAnalyticsEvent = button.GetComponent<GoogleAnalyticsEvent>();
                if (googleAnalyticsEvent != null)
                {
                    GameObject.Destroy(googleAnalyticsEvent);
                }

                // Add the listener to avoid betting/purchasing
                button.onClick.Add(new EventDelegate(ClickOnDisabledFeatureButtonInPracticeMode));
            }
        }

        // Half the UI root's manual width, negated, e.g. 1080 gives -540.
        scrollBarValueGradeK = -uiRoot.manualWidth / 2;
        animButtonGradeSwipePosInit = animButtonGradeSwipe.transform.localPosition;
        planetSelectionMenuComponent = this;
        boolIsLeavingScene = false;

        panelIntroduction.SetActive(false);
        panelIntroduction.GetComponent<UITweener>().ResetToBeginning();

        // Captures the panel's placement at scene start, before any other code moves it.
        panelCurrentGradeInitialPosition = panelCurrentGrade.transform.localPosition;

        // Placeholders that stay until GetUserInformation writes the real star and coin values.
        totalBestStarLabel.text = "-";
        userCoinLabel.text = "-";

        if (transitionHub != null)
        {
            transitionHub.gameObject.SetActive(false);
        }

        // Each subscription text is shown only on its own platform. The PayPal text covers every
        // platform other than iOS and Android, including the editor and WebGL.
        if (iOSSubsText != null)
        {
            iOSSubsText.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
        }

        if (AndroidSubsText != null)
        {
            AndroidSubsText.SetActive(Application.platform == RuntimePlatform.Android);
        }

        if (PayPalSubsText != null)
        {
            PayPalSubsText.SetActive(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android);
        }

        tweenerUnlockMoreGamesPopup.gameObject.SetActive(false);
        tweenerUnlockMoreGamesPopup.ResetToBeginning();

        tweenerMultiplayerPopup.gameObject.SetActive(false);
        tweenerMultiplayerPopup.ResetToBeginning();

        panelClassCode.gameObject.SetActive(false);
        objectClassCodeInvalid.SetActive(false);

        foreach (GameObject objectEnableWhenUsermapLoaded in listObjectEnableOnLoadUsermap)
        {
            objectEnableWhenUsermapLoaded.SetActive(false);
        }
        foreach (UITweener tweenerPlayWhenUsermapLoaded in listTweenerPlayOnLoadUsermap)
        {
            tweenerPlayWhenUsermapLoaded.ResetToBeginning();
            tweenerPlayWhenUsermapLoaded.enabled = false;
        }

        scrollViewTopicDetailItemInitPos = scrollViewTopicDetailItem.transform.localPosition;

        // -1 is kept for platforms other than mobile and WebGL, and in that case both exclusive
        // groups below are hidden.
        int bindPlatform = -1;
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                bindPlatform = 0;
                break;
            case RuntimePlatform.WebGLPlayer:
                bindPlatform = 1;
                systemBoxScrollViewAnchorLeftPC.absolute = -1280;
                systemBoxScrollViewAnchorRightPC.absolute = 1280;
                systemBoxScrollViewPanel.leftAnchor = systemBoxScrollViewAnchorLeftPC;
                systemBoxScrollViewPanel.rightAnchor = systemBoxScrollViewAnchorRightPC;
                break;
        }

        foreach (GameObject groupObjectExclusive in groupObjectExclusiveMobile)
        {
            groupObjectExclusive.SetActive(bindPlatform == 0);
        }

        foreach (GameObject groupObjectExclusive in groupObjectExclusivePC)
        {
            groupObjectExclusive.SetActive(bindPlatform == 1);
        }

        // HasKey is checked first; GetInt would return 0 for a missing key, which also counts as
        // unseen.
        if (PlayerPrefs.HasKey("seenIntroduction") && PlayerPrefs.GetInt("seenIntroduction") > 0)
        {
            seenIntroduction = true;
        }

        if (hubLoadingObject != null)
        {
            hubLoadingObject.SetActive(true);
        }

        audioSourceBGM.Stop();

        // In the "PlanetSelectionMenuV3.1" scene the tutorial markers and blockers start hidden.
        // _GetUserMap may re-enable the first pair.
        if (SceneManager.GetActiveScene().name == "PlanetSelectionMenuV3.1")
        {
            eMark1.SetActive(false);
            eMark2.SetActive(false);
            blocker1.SetActive(false);
            blocker2.SetActive(false);
        }

        TotalPlayTimeCounter.Instance.StartTimer();

        // Normal mode fetches from the server, and practice mode parses the map cached under
        // "UserMap_" plus the game code. Any other mode starts no load, so the placeholders
        // remain.
        if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL)
        {
            GetUserMap();
        }
        else if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.PRACTICE)
        {
            groupStarsObject.SetActive(false);
            string jsonResponse = PlayerPrefs.GetString("UserMap_" + UserProfileManager.GetCurrentLoggedInGameCode());
            StartCoroutine(__GetUserMap(jsonResponse));
        }
    }

    /// <summary>
    /// Entry point for the server fetch; getUserMapCount decides which domain GetUserMapWithBackUp
    /// uses.
    /// </summary>
    private void GetUserMap()
    {
        xGameCode = PlayerPrefs.GetString("X-game-code");
        GetUserMapWithBackUp();
    }

    /// <summary>
    /// Builds the user-map URL from the primary domain when the count is 0 and from the backup
    /// domain otherwise. It then calls the API with the current game code's headers and
    /// loadingObject, and _GetUserMap receives the result.
    /// </summary>
    private void GetUserMapWithBackUp()
    {
        Debug.Log("getUserMapCount : " + getUserMapCount);
        if (getUserMapCount == 0)
        {
            getUserMapURL = GameSetting.DOMAIN_NAME + "game/user-map";
        }
        else
        {
            getUserMapURL = GameSetting.BACKUP_DOMAIN_NAME + "game/user-map";
        }

        Debug.Log("GetUserMapWithBackUp URL : " + getUserMapURL);

        Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.GET);
		WWWProcessorManager.CallAPI(getUserMapURL, headers, _GetUserMap, loadingObject, 60f);
	}

	/// <summary>
	/// On success it shows the spaceship tutorial marker if PlayerPrefs "IsSpaceshipTutorial" is 1,
	/// then parses the map. On failure the count goes 0 to 1 and the backup domain is tried; a
	/// second failure makes the count 2, shows a message for the status and resets the count to 0.
	/// </summary>
	private void _GetUserMap(WWWProcessor.ResponseStatusType statusType, string jsonString)
	{
		if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
		{
            if (PlayerPrefs.GetInt("IsSpaceshipTutorial", 0) == 1)
            {
                eMark1.SetActive(true);
                blocker1.SetActive(true);
            }

            StartCoroutine(__GetUserMap(jsonString));
        }
		else
        {
            getUserMapCount += 1;
            if (getUserMapCount < 2)
            {
                GetUserMapWithBackUp();
            }
            else
            {
                if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
                {
                    if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL)
                    {
                        DisplayMessage("Failed To Connect To Server. Make Sure You're Connected To The Internet.", "ERROR");
                    }
                }
                else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
                {
                    DisplayMessage("Failed To Connect To Server. Time out.", "ERROR");
                }
                else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
                {
                    // An error response is parsed as the same user-map type so that the server's
                    // message text can be shown.
                    UserMap.currentUserMapResponse = JsonConvert.DeserializeObject<UserMap.JsonResponsePSM>(jsonString);
                    DisplayMessage(UserMap.currentUserMapResponse.message, "ERROR");
                }
                else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TECHNICAL_ISSUE)
                {
                    DisplayMessage("Failed To Connect To Server. Failed with technical issue.", "ERROR");
                }
                else
                {
                    DisplayMessage("Failed To Connect To Server. Unknown Error.", "ERROR");
                }
                getUserMapCount = 0;
            }
            
            
        }
	}

	/// <summary>
	/// Parses the map and stops with an error if it or its data is null. It then hands the raw JSON
	/// to ServerCommandHandler and waits frame by frame until that handler's callback clears the
	/// flag. Only then does it cache the map, record planet stars and start GetUserInformation.
	/// </summary>
	IEnumerator __GetUserMap(string data)
	{
        UserMap.currentUserMapResponse = JsonConvert.DeserializeObject<UserMap.JsonResponsePSM>(data);
        if (UserMap.currentUserMapResponse == null || UserMap.currentUserMapResponse.data == null)
        {
            loadingObject.SetActive(false);
            DisplayMessage("Failed To Connect To Server. Make Sure You're Connected To The Internet.", "ERROR");
            yield break;
        }
        bool _isProcessingServerCommand = true;
        // A true return plays the hub loading tween. In either case the loop below keeps waiting
        // until the callback runs.
        if (ServerCommandHandler.Instance.HandleServerCommand(data, () => _isProcessingServerCommand = false))
		{
            if (hubLoadingObject != null)
            {
                hubLoading.PlayForward();
            }
		}
        while (_isProcessingServerCommand)
        {
            Debug.Log("_isProcessingServerCommand = " + _isProcessingServerCommand);
            yield return null;
		}

        // Parsed again after the commands have been handled, and the raw JSON is stored for the
        // current game code; practice mode reads that same key in Start.
        UserMap.currentUserMapResponse = JsonConvert.DeserializeObject<UserMap.JsonResponsePSM>(data);
        UserProfileManager.SetUserMapToCurrentLoggedInGameCode(data);

        // Walks systems, then subsystems, then planets, and stores each planet's star value under
        // its planet_id.
        foreach (UserMap.SystemsData tempUMSD in UserMap.currentUserMapResponse.data.system_planet)
        {
            foreach (UserMap.SubSystems tempUMSS in tempUMSD.subsystem)
            {
                foreach (UserMap.SystemPlanets tempUMSP in tempUMSS.planet)
                {
                    GameSetting.SetPlanetDiff(tempUMSP.planet_id, tempUMSP.star);
                }
            }
        }
        worldPercentilePopUpPageRef.SetUp(UserMap.currentUserMapResponse.data);

        loadingObject.SetActive(false);
        // long.Parse throws if total_play_time is not an integer string, and in that case the
        // coroutine stops before GetUserInformation starts.
        TotalPlayTimeCounter.Instance.UpdateTimer(long.Parse(UserMap.currentUserMapResponse.data.profile.total_play_time));

        // For zh-CN the loading overlay stays up while the font bundle initializes.
        // GetUserInformation still starts right away, without waiting for the font.
        if (GameUtilZap.GetSelectedLanguageCode() == "zh-CN")
        {
            isDownloadingChineseFont = true;
            
            loadingObject.SetActive(true);
            FontAssetBundleManager.Instance.Initialize(OnFontInitialized);
        }

        StartCoroutine(GetUserInformation());
    }

    /// <summary>
    /// Waits one frame first, then fills the profile UI from UserMap.currentUserMapResponse, which
    /// __GetUserMap has just set.
    /// </summary>
    IEnumerator GetUserInformation()
	{
        yield return null;

        if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL)
        {
            totalBestStarLabel.text = UserMap.currentUserMapResponse.data.profile.total_best_stars.ToString();
            userCoinLabel.text = UserMap.currentUserMapResponse.data.profile.coin;
        }
        else if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.PRACTICE)
        {
            // Practice mode has no real totals, so both labels are moved to fixed positions and
            // show "_".
            totalBestStarLabel.transform.localPosition = new Vector3(257.1f, 857, 0f);
            totalBestStarLabel.text = "_";

            userCoinLabel.transform.localPosition = new Vector3(257.1f, 782, 0f);
            userCoinLabel.text = "_";
        }

        // Avatar id "999" reuses the avatar 6 sprite; any other id is inserted into the name, e.g.
        // "3" gives "imgAvatar3@sprite".
        if (UserMap.currentUserMapResponse.data.profile.avatar.id == "999")
        {
            userProfileImage.spriteName = "imgAvatar6@sprite";
        }
        else
        {
            userProfileImage.spriteName = "imgAvatar" + UserMap.currentUserMapResponse.data.profile.avatar.id + "@sprite";
        }

        bool _hasCheckedForLatestPremiumContent = false;
        bool _needToCallToCheckForLatestPremiumContent = false;

        bool gradeUnlockK = false;
        bool gradeUnlock1 = false;
        bool gradeUnlock2 = false;
        bool gradeUnlock3 = false;
        bool gradeUnlock4 = false;
        bool gradeUnlock5 = false;
        bool gradeUnlock6 = false;

        // An "all" subscription unlocks every grade, hides the purchase button, marks the premium
        // check and stops the loop, so later entries are ignored. Otherwise each entry unlocks one
        // grade ("k" or "K" up to "6") and unknown values unlock nothing.
        foreach (UserMap.UserSubscription us in UserMap.currentUserMapResponse.data.profile.subscriptions)
        {
            if ((us.unlocked_grade == "all"))
            {
                if (objectButtonTrayPurchaseGrade != null)
                {
                    objectButtonTrayPurchaseGrade.SetActive(false);
                }
                gradeUnlock6 = gradeUnlock5 = gradeUnlock4 = gradeUnlock3 = gradeUnlock2 = gradeUnlock1 = gradeUnlockK = true;

                if (!_hasCheckedForLatestPremiumContent)
                {
                    _needToCallToCheckForLatestPremiumContent = true;
                    _hasCheckedForLatestPremiumContent = true;
                }
                break;
            }
            else
            {
                if (us.unlocked_grade == "k" || us.unlocked_grade == "K")
                {
                    gradeUnlockK = true;
                }
                else if (us.unlocked_grade == "1")
                {
                    gradeUnlock1 = true;
                }
                else if (us.unlocked_grade == "2")
                {
                    gradeUnlock2 = true;
                }
                else if (us.unlocked_grade == "3")
                {
                    gradeUnlock3 = true;
                }
                else if (us.unlocked_grade == "4")
                {
                    gradeUnlock4 = true;
                }
                else if (us.unlocked_grade == "5")
                {
                    gradeUnlock5 = true;
                }
                else if (us.unlocked_grade == "6")
                {
                    gradeUnlock6 = true;
                }

                // Checked again after each subscription. Flags only turn on, so the last check
                // matches the final set, and an empty subscription list leaves the button as it
                // was.
                if (objectButtonTrayPurchaseGrade != null)
                {
                    // need all the way to display the purchase button
                    if ((!gradeUnlockK) || (!gradeUnlock1) || (!gradeUnlock2) || (!gradeUnlock3) || (!gradeUnlock4) || (!gradeUnlock5) || (!gradeUnlock6))
                    {
                        objectButtonTrayPurchaseGrade.SetActive(true);
                    }
                    else
                    {
                        objectButtonTrayPurchaseGrade.SetActive(false);
                    }
                }
            }
        }

        // For each subsystem, an enabled planet's position counts only the enabled planets before
        // it, and a disabled planet gets 0. For ids A,B,C with enable 1,0,1 this gives A|i|j|0,
        // B|i|j|0 and C|i|j|1 (2 minus one skipped).
        for (int i = 0; i < UserMap.currentUserMapResponse.data.system_planet.Count; i++)
        {
            for (int j = 0; j < UserMap.currentUserMapResponse.data.system_planet[i].subsystem.Count; j++)
            {
                int skipCount = 0;
                for (int k = 0; k < UserMap.currentUserMapResponse.data.system_planet[i].subsystem[j].planet.Count; k++)
                {
                    string shortcutString = UserMap.currentUserMapResponse.data.system_planet[i].subsystem[j].planet[k].planet_id;

                    if (UserMap.currentUserMapResponse.data.system_planet[i].subsystem[j].planet[k].enable != 1)
                    {
                        skipCount++;
                        listTableOfContentsShortcut.Add(shortcutString + "|" + i + "|" + j + "|0");
                    }
                    else
                    {
                        listTableOfContentsShortcut.Add(shortcutString + "|" + i + "|" + j + "|" + (k - skipCount));
                    }
                }
            }
        }

        if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL)
        {
            // The multiplayer pop-up shows until PlayerPrefs holds 1 under the username plus
            // "_entered_multiplayer".
            if (tweenerMultiplayerPopup != null
                && PlayerPrefs.GetInt(UserMap.currentUserMapResponse.data.profile.username + "_entered_multiplayer") != 1)
            {
                tweenerMultiplayerPopup.gameObject.SetActive(true);
                tweenerMultiplayerPopup.PlayForward();
            }
        }
        else if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.PRACTICE)
        {
            if (tweenerPracticeModePopup != null)
            {
                tweenerPracticeModePopup.gameObject.SetActive(true);
                tweenerPracticeModePopup.PlayForward();
            }
        }

        // Reveals the tweeners and objects that Start hid, now that the map data is in place.
        foreach (UITweener tweenerPlayWhenUsermapLoaded in listTweenerPlayOnLoadUsermap)
        {
            tweenerPlayWhenUsermapLoaded.PlayForward();
        }
        foreach (GameObject objectEnableWhenUsermapLoaded in listObjectEnableOnLoadUsermap)
        {
            objectEnableWhenUsermapLoaded.SetActive(true);
        }

        int grade = 0;
        // TryParse leaves grade at 0 when the profile grade is not a plain integer.
        int.TryParse(UserMap.currentUserMapResponse.data.profile.grade, out grade);

        Debug.Log("Before Generate");

        // Only an "all" subscription sets this, and the check may still be delayed by a font
        // download.
        if (_needToCallToCheckForLatestPremiumContent)
        {
            CallToCheckForLatestPremiumContent();
        }

        // Normal mode shows the claim coin button only when practice coins are above zero and at
        // least one practice game result exists. Practice mode always shows the reconnect button.
        GameObject _popUpButtonObject = null;
        if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL)
        {
            int _coinsInPractiseMode = UserProfileManager.GetCoinsInPractiseModeForCurrentPlayer();
            UserProfileManager.AllGameResultsInPracticeMode _allGameResultsInPracticeModeOfLastPlayer = UserProfileManager.GetPracticeModeAllGameResultsForCurrentPlayer();
            Dictionary<string, List<UserProfileManager.GameResultInPracticeMode>> _gameResultInPracticeModes = _allGameResultsInPracticeModeOfLastPlayer.game_results;
            if (_coinsInPractiseMode > 0 && _gameResultInPracticeModes.Count > 0)
            {
                claimCoinButtonLabel.text = _coinsInPractiseMode.ToString();
                _popUpButtonObject = claimCoinButton.gameObject;
            }
        }
        else if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.PRACTICE)
        {
            _popUpButtonObject = reconnectButton.gameObject;
        }

        if (_popUpButtonObject != null)
        {
            // The button starts 250 units to the right of claimCoinButtonPos. After the delay it
            // bounces to that anchor's world position, which is why the last argument of
            // TweenPosition.Begin is true.
            claimCoinButtonStartingPos = claimCoinButtonPos.localPosition + new Vector3(250f, 0f, 0f);

            _popUpButtonObject.transform.localPosition = claimCoinButtonStartingPos;
            _popUpButtonObject.SetActive(true);

            yield return new WaitForSeconds(claimCoinButtonComingInDelay);

            UITweener claimCoinButtonTween = TweenPosition.Begin(_popUpButtonObject, claimCoinButtonComingInDuration, claimCoinButtonPos.position, true);
            claimCoinButtonTween.method = UITweener.Method.BounceIn;
        }

        // The practice badge is shown in practice mode and hidden in normal mode; other modes
        // leave it as it was.
        if (practiceModeBadgeObject != null)
        {
            if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.NORMAL)
            {
                practiceModeBadgeObject.SetActive(false);
            }
            else if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.PRACTICE)
            {
                practiceModeBadgeObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Stays -1 unless other code changes it, and GetCurrentSelectedGrade then returns NONE.
    /// </summary>
    private int intLastGrade = -1;

    private Dictionary<GameSetup.GameGrade, List<SubsystemSelectModifier>> gradeTopicListDictionary = new Dictionary<GameSetup.GameGrade, List<SubsystemSelectModifier>>();

    /// <summary>
    /// Does nothing when the grade equals lastSelectedGrade; otherwise it only records the grade.
    /// </summary>
    private void CreateTopicList(GameSetup.GameGrade grade, bool rememberLastSelection = false, bool useAutoscroll = false)
    {
        if (grade == lastSelectedGrade)
        {
            return;
        }
        lastSelectedGrade = grade;
    }
    /// <summary>
    /// Click handler Start gives to every disabled practice-mode button; it shows the localized
    /// notice.
    /// </summary>
    private void ClickOnDisabledFeatureButtonInPracticeMode()
    {
        panelPracticeModeNotificationPopUpLabel.text = GameSetting.GetLocalizedString("Please connect to the internet to use this feature.");
        panelPracticeModeNotificationPopUp.gameObject.SetActive(true);
    }

    /// <summary>
    /// Sets the rate-game flag only when no reward intro is showing, and always marks the menu as
    /// not idle.
    /// </summary>
    public void ShowRateGame()
    {
        if (!displayRewardIntro)
		{
            displayRateGame = true;
        }

        SystemIdleFalse();
    }

    /// <summary>
    /// Shows the reward intro panel and marks the menu as not idle. HideRewardIntro only clears the
    /// flag and marks the menu idle again; it does not hide the panel.
    /// </summary>
    public void ShowRewardIntro()
    {
        displayRewardIntro = true;
        panelRewardIntro.SetActive(true);
        SystemIdleFalse();
    }
    public void HideRewardIntro()
    {
        displayRewardIntro = false;
        SystemIdleTrue();
    }

    public void SystemIdleTrue()
    {
        isNotIdle = false;
    }
    public void SystemIdleFalse()
    {
        isNotIdle = true;
    }
    /// <summary>
    /// Sets systemIdlePeriod to zero; nothing in this class counts it up.
    /// </summary>
    public void SystemIdleTimerReset()
    {
        systemIdlePeriod = 0;
    }

    /// <summary>
    /// Clears displayingPlanets and sets selectedSystemNumber to -2 for every target. "Hub" gets an
    /// animated exit through transitionHub, and any other scene goes through SceneTransition.
    /// </summary>
    IEnumerator LoadScene(string scene)
    {
        displayingPlanets = false;
        selectedSystemNumber = -2;

        if (scene == "Hub")
        {
            boolIsLeavingScene = true;
            displayGrade = 7;

            foreach (GameObject objectEnableWhenUsermapLoaded in listObjectEnableOnLoadUsermap)
            {
                objectEnableWhenUsermapLoaded.SetActive(false);
            }

            // PlayReverse is called every frame until the delay has elapsed, e.g. about 5 seconds
            // at the default. With no tweeners it waits one frame and leaves the loop.
            float time = 0;
            while (time < floatTweenerPlayOnLoadUsermapDelay)
			{
                if (listTweenerPlayOnLoadUsermap.Length > 0)
                {
                    foreach (UITweener tweenerPlayWhenUsermapLoaded in listTweenerPlayOnLoadUsermap)
                    {
                        tweenerPlayWhenUsermapLoaded.PlayReverse();
                    }
                }
                else
                {
                    yield return null;
                    break;
                }
                
                yield return null;
                time += Time.deltaTime;
            }
        }

        if (scene == "Hub")
        {
            // The transition object is activated and given one frame before Execute is called on
            // it.
            transitionHub.gameObject.SetActive(true);
            yield return null;
            transitionHub.Execute();
        }
        else
        {
            SceneTransition.Instance.LoadScene(scene);
        }
    }

    #region Display Function

    /// <summary>
    /// When no window is assigned, the text goes unlocalized to
    /// ZapRalbeMexUtility.ShowGameMessageBox. Otherwise the window opens and both labels are
    /// localized.
    /// </summary>
    public void DisplayMessage(string body, string header = "")
    {
        if (windowMessage == null)
        {
            ZapRalbeMexUtility.ShowGameMessageBox(header, body, true);
            return;
        }
        windowMessage.OpenWindow();
        labelWindowMessageBody.text = GameSetting.GetLocalizedString(body);
        labelWindowMessageHeader.text = GameSetting.GetLocalizedString(header);
    }

    #endregion

    #region Download Chinese Font

    private int selectedSystemNumber = -1;
    private int selectedSubsystemNumber = -1;

    /// <summary>
    /// Hides the loading overlay either way. On success it refreshes the text and clears the
    /// download flag; on failure it starts a download and leaves the flag set until
    /// OnFontDownloaded runs.
    /// </summary>
    private void OnFontInitialized(bool success)
    {
        Debug.Log("On Font Initialized: " + success);

        loadingObject.SetActive(false);
        if (success)
        {
            FontAssetBundleManager.Instance.RefreshAllLocalizedText();
            isDownloadingChineseFont = false;
        }
		else
        {
            FontAssetBundleManager.Instance.DownloadChineseFont(OnFontDownloaded);
        }
    }
    /// <summary>
    /// Refreshes the text only on success, but clears the flag either way so a waiting premium
    /// check can go ahead.
    /// </summary>
    private void OnFontDownloaded(bool success)
    {
        Debug.Log("On Font Downloaded: " + success);

        if (success)
        {
            FontAssetBundleManager.Instance.RefreshAllLocalizedText();
        }

        isDownloadingChineseFont = false;
    }

    #endregion

    #region AssetBundle

    /// <summary>
    /// Response shapes for a profile carrying a username and a coin count, nested as data, then
    /// profile.
    /// </summary>
    public class ResponseResultForOfflineMode : WWWProcessor.ServerResponse
    {
        public ResponseResultForOfflineMode_Data data;
    }
    public class ResponseResultForOfflineMode_Data
    {
        public ResponseResultForOfflineMode_Profile profile;
    }
    public class ResponseResultForOfflineMode_Profile
    {
        public string username;
        public int coins;
    }

    /// <summary>
    /// Runs the check now, or polls until the Chinese font has finished loading.
    /// </summary>
    private void CallToCheckForLatestPremiumContent()
    {
        Debug.Log("isDownloadingChineseFont = " + isDownloadingChineseFont);

        if (!isDownloadingChineseFont)
        {
            ProcessCheckingForLatestPremiumContent();
        }
        else
        {
            StartCoroutine(DelayToCheckForLatestPremiumContent());
        }
    }
    /// <summary>
    /// Always waits at least one 0.5 s step. It gives up if the downloader reports the check as
    /// interrupted, and otherwise runs the check once neither the font nor a disabled back button
    /// is blocking.
    /// </summary>
    IEnumerator DelayToCheckForLatestPremiumContent()
	{
        do
        {
            yield return new WaitForSeconds(0.5f);
            if (AssetBundleDownloaderV2.Instance.GetIsCheckingForLatestPremiumContentInterrupted())
            {
                yield break;
            }
        } while (isDownloadingChineseFont || AssetBundleDownloaderV2.Instance.IsBackButtonDisabled());
        ProcessCheckingForLatestPremiumContent();
    }

    private void ProcessCheckingForLatestPremiumContent()
    {
        ProcessCheckingForLatestPremiumContent(GetCurrentSelectedGrade());
    }

    /// <summary>
    /// Skipped only in practice mode while offline; the check for the grade runs in the background.
    /// </summary>
    private void ProcessCheckingForLatestPremiumContent(GameSetup.GameGrade selectedGrade)
    {
        if (UserProfileManager.GetCurrentPlayerLoginMode() != UserProfileManager.PlayerLoginMode.PRACTICE || GameSetting.isOnline())
        {
            AssetBundleDownloaderV2.Instance.CheckForLatestPremiumContent(selectedGrade, runInBackground: true);
        }
    }

    #endregion

    #region Select Topic and Load Map

    public GameSetup.GameGrade GetCurrentSelectedGrade()
    {
        // Any intLastGrade outside 0–6, including its starting value of -1, maps to
        // NONE.
        GameSetup.GameGrade selectedGrade = GameSetup.GameGrade.NONE;
        switch (intLastGrade)
        {
            case 0:
                selectedGrade = GameSetup.GameGrade.KINDERGARTEN;
                break;
            case 1:
                selectedGrade = GameSetup.GameGrade.ONE;
                break;
            case 2:
                selectedGrade = GameSetup.GameGrade.TWO;
                break;
            case 3:
                selectedGrade = GameSetup.GameGrade.THREE;
                break;
            case 4:
                selectedGrade = GameSetup.GameGrade.FOUR;
                break;
            case 5:
                selectedGrade = GameSetup.GameGrade.FIVE;
                break;
            case 6:
                selectedGrade = GameSetup.GameGrade.SIX;
                break;
        }
        return selectedGrade;
    }

    /// <summary>
    /// The parameters shadow the fields, so "this." is needed; the values are only stored here.
    /// </summary>
    public void OnTopicSelectionButtonSelected(int selectedSystemNumber, int selectedSubsystemNumber)
    {
        this.selectedSystemNumber = selectedSystemNumber;
        this.selectedSubsystemNumber = selectedSubsystemNumber;
    }

    #endregion
}
