/*
 * Drives the user-map screen. Start resets many panels to hidden, adapts the layout to platform,
 * season and login mode, and then loads the user map. Online, GetUserMapWithBackUp tries the main
 * domain and then the backup domain, and _GetUserMap passes a good response to __GetUserMap. That
 * coroutine waits for server commands, posts stacked pending results, caches the JSON, copies each
 * planet's stars into GameSetting and moves on to GetUserInformation. Offline, the cached map is
 * read from PlayerPrefs instead. Practice-mode coins are claimed by posting stored offline
 * results, and the callback keeps re-entering the claim until no planets remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using System;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
public partial class UserInformationWindow : MonoBehaviour
{
    /// <summary>
    /// Posts stored practice-mode results for coin credit. An empty dictionary needs no request:
    /// cached coins are reset, "Nothing Redeemed" is shown and loadingPage is hidden here.
    /// Otherwise loadingPage is hidden only when OnAccumulatedCoinsInPracticeModeClaimed finishes
    /// the chain.
    /// </summary>
    private void ProcessClaimingAccumulatedCoinsInPracticeMode(Dictionary<string, List<UserProfileManager.GameResultInPracticeMode>> gameResultDictionary)
    {
        if (gameResultDictionary.Count > 0)
        {
            // The optimised path sends a single request for all planets carrying only the count of
            // passed levels. Example: one planet with results [passed, failed] and another with
            // [passed] gives a count of 2.
            if (useOptimisedOfflineCoinClaimingApi)
            {
                // First count the number of levels passed
                int totalNumberOfLevelsPassed = 0;
                foreach (KeyValuePair<string, List<UserProfileManager.GameResultInPracticeMode>> item in gameResultDictionary)
                {
                    List<UserProfileManager.GameResultInPracticeMode> gameResultList = item.Value;
                    for (int i = 0, length = gameResultList.Count; i < length; i++)
                    {
                        UserProfileManager.GameResultInPracticeMode gameRestultInPracticeMode = gameResultList[i];
                        if (gameRestultInPracticeMode.game_result.result_progress.is_passed == 1)
                        {
                            totalNumberOfLevelsPassed++;
                        }
                    }
                }

                // The same count string is the posted value and, once JSON-serialised (with
                // quotes, e.g. "2" becomes a quoted string), the input to the hash.
                string updatedGameResultID = totalNumberOfLevelsPassed.ToString();
                // The random value goes into the hash and is also posted beside it, so both must
                // come from this single call.
                string random = GameUtilZap.GetPostResultRandom();
                string hash = GameUtilZap.GetPostResultHash(JsonConvert.SerializeObject(updatedGameResultID), random);
                string URL = GameSetting.DOMAIN_NAME + "game/play/result-offline";
                Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);
                Dictionary<string, string> post = new Dictionary<string, string>();
                post.Add("number_of_game_pass", updatedGameResultID);
                post.Add("hash", hash);
                post.Add("random", random);
                // No parameter object is attached, so the callback's optimised branch never reads
                // parameterObject.
                WWWProcessorManager.CallAPI(URL, post, headers, OnAccumulatedCoinsInPracticeModeClaimed, null, 60);
            }
            else
            {
                // Get the first game result
                KeyValuePair<string, List<UserProfileManager.GameResultInPracticeMode>> gameResult = gameResultDictionary.First();
                // Only one planet is sent per request. Its ID names the URL and is handed to the
                // callback so that exact entry can be removed afterwards.
                string planetID = gameResult.Key;

                OfflineCoinClaimRequestParameter offlineCoinClaimRequestParameter = new OfflineCoinClaimRequestParameter();
                offlineCoinClaimRequestParameter.all_game_results = gameResult.Value;
                string updatedGameResult = JsonConvert.SerializeObject(offlineCoinClaimRequestParameter);
                string URL = GameSetting.DOMAIN_NAME + "game/play/" + planetID + "/result-offline"; // Post to the game play result of the specific planet ID
                Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);
                Dictionary<string, string> post = new Dictionary<string, string>();
                post.Add("game_result", updatedGameResult);
                WWWProcessorManager wwwProcessorManager = WWWProcessorManager.CallAPI(URL, post, headers, OnAccumulatedCoinsInPracticeModeClaimed, null, 60);
                // The same dictionary instance is handed to the callback, so removing a planet
                // there shrinks the dictionary the next recursive call sees.
                wwwProcessorManager.SetParameterObject(new OfflineCoinClaimParameterObject(planetID, gameResultDictionary));
            }
        }
        else
        {
            // All game results have been posted to the server, hence cached data should be cleared out
            UserProfileManager.ResetCoinsInPractiseModeForCurrentPlayer();

            // Same message and button hiding as the callback uses when the server reports no coin
            // gain.
            string title = "Nothing Redeemed";
            string message = "No coins were earned during Practice Mode.";
            ZapRalbeMexUtility.ShowGameMessageBox(title, message, true);
            StartCoroutine(RunHidingPracticeCoinClaimButton());

            loadingPage.SetActive(false);
        }
    }

    /// <summary>
    /// On success in optimised mode, the stored results are cleared at once. In per-planet mode,
    /// the posted planet is removed, the rest are persisted, and the method recurses while any
    /// remain, so only the last response reaches the coin comparison. On failure, an error is shown
    /// and the claim button is re-enabled for a retry.
    /// </summary>
    private void OnAccumulatedCoinsInPracticeModeClaimed(WWWProcessor.ResponseStatusType statusType, string jsonString, object parameterObject = null)
    {
        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            if (useOptimisedOfflineCoinClaimingApi)
            {
                // All game results have been posted to the server, hence cached data should be cleared out
                string mapAllGameResultsInPracticeModeKey = UserProfileManager.GetCurrentLoggedInGameCode() + "_AllGameResultsInPracticeMode";
                // The key is overwritten with an empty string rather than deleted.
                ZPlayerPrefs.SetString(mapAllGameResultsInPracticeModeKey, string.Empty);
            }
            else
            {
                OfflineCoinClaimParameterObject offlineCoinClaimParameterObject = (OfflineCoinClaimParameterObject)parameterObject;
                Dictionary<string, List<UserProfileManager.GameResultInPracticeMode>> gameResultDictionary = offlineCoinClaimParameterObject.gameResultDictionary;
                // Removal uses the planet ID carried in the parameter object, not anything from
                // the response.
                gameResultDictionary.Remove(offlineCoinClaimParameterObject.planetID);
                // Call Again
                string mapAllGameResultsInPracticeModeKey = UserProfileManager.GetCurrentLoggedInGameCode() + "_AllGameResultsInPracticeMode";
                UserProfileManager.AllGameResultsInPracticeMode allGameResultsInPracticeMode = new UserProfileManager.AllGameResultsInPracticeMode();
                allGameResultsInPracticeMode.game_results = gameResultDictionary;
                // Persisting after every planet means a failure partway through leaves only the
                // unsent planets stored for the next attempt.
                ZPlayerPrefs.SetString(mapAllGameResultsInPracticeModeKey, JsonConvert.SerializeObject(allGameResultsInPracticeMode));
                if (gameResultDictionary.Count > 0)
                {
                    ProcessClaimingAccumulatedCoinsInPracticeMode(gameResultDictionary);
                    // Returning here skips the loadingPage hide at the end, so the loading page
                    // stays up across the whole chain of requests.
                    return;
                }
            }

            UserProfileManager.ResetCoinsInPractiseModeForCurrentPlayer();
            ResponseResultForOfflineMode responseResultForOfflineMode = JsonConvert.DeserializeObject<ResponseResultForOfflineMode>(jsonString);
            // Compares the coin string cached in the user map with the server's new total.
            // Example: a cached "120" and a returned 150 give coinDiff 30, so the popup shows 30
            // and the counter animates from 120 to 150. A diff of zero or less falls to "Nothing
            // Redeemed".
            int prevCoin = int.Parse(UserMap.currentUserMapResponse.data.profile.coin);
            int newCoin = responseResultForOfflineMode.data.profile.coins;
            int coinDiff = newCoin - prevCoin;
            if (coinDiff > 0)
            {
                // The localized template's "0000" token is swapped for the diff, so every
                // translation must keep that exact token.
                panelCollectCoinPopUpLabel.text = GameSetting.GetLocalizedString("You have collected 0000 coins earned during Practice Mode.").Replace("0000", coinDiff.ToString());
                panelCollectCoinPopUp.gameObject.SetActive(true);
                StartCoroutine(RunClaimingPracticeCoinComplete(prevCoin, newCoin));
            }
            else
            {
                string title = "Nothing Redeemed";
                string message = "No coins were earned during Practice Mode.";
                ZapRalbeMexUtility.ShowGameMessageBox(title, message, true);
                StartCoroutine(RunHidingPracticeCoinClaimButton());
            }
        }
        else
        {
            string title = string.Empty;
            string message = string.Empty;
            WWWProcessorManager.GetErrorTitleAndMessage(statusType, out title, out message);
            ZapRalbeMexUtility.ShowGameMessageBox(title, message);
            // Cached results and coins are left untouched on failure, so pressing the button again
            // resends the same data.
            claimCoinButton.isEnabled = true;
        }

        loadingPage.SetActive(false);
    }

    /// <summary>
    /// Waits for the player to dismiss the collect popup, meaning until its object is no longer
    /// active in the hierarchy. It then pauses briefly in real time, unaffected by timeScale,
    /// before playing particles, counting coins up and sliding the claim button away.
    /// </summary>
    private IEnumerator RunClaimingPracticeCoinComplete(int previousCoins, int currentCoins)
    {
        GameObject _panelCollectCoinPopUpObject = panelCollectCoinPopUp.gameObject;
        while (_panelCollectCoinPopUpObject.activeInHierarchy)
        {
            yield return null;
        }
        yield return new WaitForSecondsRealtime(0.1f);

        particleQuizRewardGain.Play();
        StartCoroutine(CoinIncreaseEffect(previousCoins, currentCoins));
        StartCoroutine(RunHidingPracticeCoinClaimButton());
    }

    /// <summary>
    /// Tweens the claim button back to claimCoinButtonStartingPos. It waits that tween's duration
    /// in scaled time plus one frame so the tween can finish before the object is deactivated.
    /// </summary>
    private IEnumerator RunHidingPracticeCoinClaimButton()
    {
        UITweener claimCoinButtonTween = TweenPosition.Begin(claimCoinButton.gameObject, claimCoinButtonMovingOutDuration, claimCoinButtonStartingPos);
        claimCoinButtonTween.method = UITweener.Method.EaseIn;
        yield return new WaitForSeconds(claimCoinButtonMovingOutDuration);
        yield return null;
        claimCoinButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs before Start, so the purchase callbacks on zzmiap already point at this window before
    /// any purchase flow begins.
    /// </summary>
    void Awake()
    {
        zzmiap.OnPurchasedComplete = OnPurchasedComplete;
        zzmiap.OnPostingSubscriptionToServerComplete = OnPostingSubscriptionToServerComplete;
        zzmiap.OnParentLoginComplete = OnParentLoginComplete;
        zzmiap.OnSwapSubscriptionComplete = OnSwapSubscriptionComplete;

        // The kssr button is shown only for these four language codes; every other code hides it.
        switch (GameUtilZap.GetSelectedLanguageCode())
        {
            case "en-us":
            case "uk":
            case "ms":
            case "zh-CN":
                kssrButtonObject.SetActive(true);
                break;
            default:
                kssrButtonObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// The order here matters: every panel is reset first, loadingPage is switched on, and the
    /// login-mode block at the end starts map loading. That loading is what later hides loadingPage
    /// again.
    /// </summary>
    void Start()
    {
        // A domain containing "develop." forces isWebGl on, so a development build also gets the
        // WebGL layout below.
        if (GameSetting.DOMAIN_NAME.Contains("develop."))
        {
            isWebGl = true;
        }

        if (isWebGl)
        {
            // The WebGL layout turns off the scroll view's collider and panel restriction and
            // keeps the left/right paging buttons. Other builds hide those buttons and labels.
            systemBoxScrollViewPanel.GetComponent<BoxCollider>().enabled = false;
            systemBoxScrollViewPanel.GetComponent<UIScrollView>().restrictWithinPanel = false;
        }
        else
        {
            button_Left.SetActive(false);
            label_Left.gameObject.SetActive(false);
            button_Right.SetActive(false);
            label_Right.gameObject.SetActive(false);
        }

        if (spriteEnergyWindowOutlineObject != null)
        {
            spriteEnergyWindowOutlineObject.SetActive(hasEnergyBar);
        }

        AudioSettingManager.SetUpAllToFollowAudioSettings();
        Singleton<AssetBundleDownloaderV2>.Instance.SetIsPremiumCheck(true);

        if (GameUtilZap.GetSelectedLanguageCode() == "ru")
            TableOfContentsChangeType1();

        // The practice-mode description appears only when arriving straight from the "#newlogin"
        // scene in offline mode.
        if (SceneTransition.lastScene == "#newlogin" && UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.Offline)
        {
            PanelPracticeModeDescription.gameObject.SetActive(true);
        }

        if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.Offline)
        {
            // Offline, each listed button stays clickable but is greyed for every state. Its
            // analytics component is destroyed, and its handlers are cleared before the
            // practice-mode notice is added, so the original action can never fire.
            for (int i = 0, length = disabledButtonsForPracticeMode.Length; i < length; i++)
            {
                UIButton disabledButtonForPracticeMode = disabledButtonsForPracticeMode[i];
                disabledButtonForPracticeMode.onClick.Clear();
                Color disabledButtonForPracticeModeColor = new Color32(75, 75, 75, 255);
                disabledButtonForPracticeMode.defaultColor = disabledButtonForPracticeModeColor;
                disabledButtonForPracticeMode.hover = disabledButtonForPracticeModeColor;
                disabledButtonForPracticeMode.pressed = disabledButtonForPracticeModeColor;
                disabledButtonForPracticeMode.disabledColor = disabledButtonForPracticeModeColor;
                GoogleAnalyticsEvent googleAnalyticsEvent = disabledButtonForPracticeMode.GetComponent<GoogleAnalyticsEvent>();
                if (googleAnalyticsEvent != null)
                {
                    Destroy(googleAnalyticsEvent);
                }
                disabledButtonForPracticeMode.onClick.Add(new EventDelegate(ClickOnDisabledFeatureButtonInPracticeMode));
            }
        }

        if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.Offline && feedbackButton != null)
        {
            feedbackButton.SetActive(false);
        }

        // Get attributes values that cannot be accessed in Awake.
        scrollBarValueGradeK = -uiRoot.manualWidth / 2; // Init
        // Starting positions are captured here, after Awake, so later resets return the swipe
        // button and grade panel to their layout positions.
        animButtonGradeSwipePosInit = animButtonGradeSwipe.transform.localPosition;

        mUserInfo = this;
        // Reset on every scene start so a fresh load of this screen is not treated as already
        // leaving.
        boolIsLeavingScene = false;

        DataManager.SetSelectedGameMode(DataManager.GameMode.NORMAL);

        panelIntroduction.SetActive(false);
        panelIntroduction.GetComponent<UITweener>().ResetToBeginning();

        panelCurrentGradeInitialPosition = panelCurrentGrade.transform.localPosition; // Init

        // #NEWLOGIN - Table of Contents
        panelTableOfContents.SetActive(true);
        // The table of contents stays active but is parked at its hidden position, so it can be
        // tweened in without reactivating it.
        panelTableOfContents.transform.localPosition = panelTableOfContentsHidePosition;
        panelTableOfContentsButton.SetActive(false);
        panelTableOfContentsTopicDetails.gameObject.SetActive(true);

        panelWait.SetActive(false);
        panelSignUp.SetActive(false);
        panelSignUpCloseConfirm.SetActive(false);
        panelSignUpZapID.gameObject.SetActive(false);
        // Switched on here and left on until the user map is parsed or a loading error is shown.
        loadingPage.SetActive(true);
        foreach (TweenScale ts in panelSignUpCheckbox)
        {
            ts.gameObject.SetActive(false);
        }
        panelUserFeatures.SetActive(false);
        panelUpgradeInfo.SetActive(false);
        panelRateGame.SetActive(false);
        panelRewardIntro.SetActive(false);

        foreach (GameObject go in objectAnimationStarObtain)
        {
            go.SetActive(false);
        }

        // Scaled to zero so these panels can scale-tween in from nothing when opened.
        panelUserFeatures.transform.localScale = Vector3.zero;
        panelUserTermsAndPricingInfo.SetActive(false);
        panelUpgradeInfo.transform.localScale = Vector3.zero;

        labelUserName.text = string.Empty;
        labelUserInfo1.text = string.Empty;
        // Placeholder dashes remain until the user information is loaded.
        labelUserInfo2.text = "-";
        labelUserInfo3.text = "-";
        labelUserInfo4.text = "-";

        objectBasicBadge.SetActive(false);
        objectPremiumBadge.SetActive(false);

        foreach (GameObject go in objectButtonSpaceshipHighlight)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in objectUpgradeToPremium)
        {
            go.SetActive(false);
        }

        tweenScaleQuizNotification.gameObject.SetActive(false);
        tweenScaleQuizNotification.ResetToBeginning();

        foreach (GameObject go in objectQuizButtonUnplayed)
        {
            go.SetActive(false);
        }

        tweenScaleSpriteCoin.ResetToBeginning();

        foreach (GameObject go in objectButtonPlay)
        {
            go.SetActive(false);
        }

        windowEnergyGateNoEnergyWarning.gameObject.SetActive(false);

        if (transitionHub != null)
        {
            transitionHub.gameObject.SetActive(false);
        }

        if (iOSSubsText != null)
        {
            // Exactly one subscription text is shown: iOS or Android text on those platforms, and
            // the PayPal text on every other platform, the editor included.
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

        objectGroupUseEnergy.SetActive(false);

        // These subscription tweens are rewound but left active, unlike most panels above.
        if (tweenerUserFeaturesSubscription != null && tweenerUserFeaturesSubscription.Length > 0)
        {
            foreach (TweenScale ts in tweenerUserFeaturesSubscription)
            {
                ts.ResetToBeginning();
                ts.gameObject.SetActive(true);
            }
        }

        panelGameExit.gameObject.SetActive(false);

        if (tweenerUnlockMoreGamesPopup != null)
        {
            tweenerUnlockMoreGamesPopup.gameObject.SetActive(false);
            tweenerUnlockMoreGamesPopup.ResetToBeginning();
        }

        if (tweenerMultiplayerPopup != null)
        {
            tweenerMultiplayerPopup.gameObject.SetActive(false);
            tweenerMultiplayerPopup.ResetToBeginning();
        }

        panelPreTest.gameObject.SetActive(false);
        panelPreTestFinish.gameObject.SetActive(false);
        panelPostTest.gameObject.SetActive(false);
        panelPostTestFinish.gameObject.SetActive(false);
        panelClassCode.gameObject.SetActive(false);
        objectClassCodeInvalid.SetActive(false);

        foreach (GameObject go in listObjectEnableOnLoadUsermap)
        {
            go.SetActive(false);
        }

        // Tweens meant to play once the map loads are rewound and disabled so none runs early.
        foreach (UITweener tw in listTweenerPlayOnLoadUsermap)
        {
            tw.ResetToBeginning();
            tw.enabled = false;
        }

        scrollViewTopicDetailItemInitPos = scrollViewTopicDetailItem.transform.localPosition;

        // Initialize tracking time.
        if (Application.isMobilePlatform)
        {
            // Play-time tracking hooks are registered only on mobile platforms.
            RegisterPowerhook();
        }

        // Quiz notification particles are stopped and collected so they can be replayed later from
        // listQuizNotificationParticle.
        ParticleSystem[] ps_quizNotificationArr = groupQuizNotificationParticle.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in ps_quizNotificationArr)
        {
            ps.Stop();
            listQuizNotificationParticle.Add(ps);
        }

        // Any platform not listed keeps -1, so both the mobile-only and PC-only groups below are
        // hidden. For example, the editor matches no case and shows neither group.
        int targetPlatform = -1; // Unclassified platform.
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                targetPlatform = 0;
                break;
            case RuntimePlatform.LinuxPlayer:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WebGLPlayer:
                targetPlatform = 1;

                // On desktop and WebGL players, the scroll view is re-anchored with fixed offsets
                // of 1280 units on each side.
                systemBoxScrollViewAnchorLeftPC.absolute = -1280;
                systemBoxScrollViewAnchorRightPC.absolute = 1280;

                systemBoxScrollViewPanel.leftAnchor = systemBoxScrollViewAnchorLeftPC;
                systemBoxScrollViewPanel.rightAnchor = systemBoxScrollViewAnchorRightPC;
                break;
        }

        foreach (GameObject go in groupObjectExclusiveMobile)
        {
            go.SetActive(targetPlatform == 0);
        }
        foreach (GameObject go in groupObjectExclusivePC)
        {
            go.SetActive(targetPlatform == 1);
        }

        // Only SeasonEvent.None and ChristmasTheme have object lists. Any other season value hides
        // both the general and Christmas themes.
        foreach (GameObject go in listObjectsThemeGeneral)
        {
            go.SetActive(currentSeason == SeasonEvent.None);
        }
        foreach (GameObject go in listObjectsThemeChristmas)
        {
            go.SetActive(currentSeason == SeasonEvent.ChristmasTheme);
        }

        notificationGreetingChristmas.SetActive(false);

        if (objectPurchaseSubscription != null)
        {
            objectPurchaseSubscription.OnProfileSubscriptionForOneYearPurchasedComplete = OnPurchaseComplete;
            objectPurchaseSubscription.OnAnyItemPurchasedComplete = OnPurchaseComplete;
            objectPurchaseSubscription.OnPostingSubscriptionToServerComplete = OnPostingSubscriptionToServerComplete;
        }

        // seenIntroduction is only ever set to true here; a missing or zero preference leaves it
        // at its current value.
        if (PlayerPrefs.HasKey("seenIntroduction") && PlayerPrefs.GetInt("seenIntroduction") > 0)
        {
            seenIntroduction = true;
        }

        if (hubLoadingObject != null)
        {
            hubLoadingObject.SetActive(true);
        }

        audioSourceBGM.Stop();

        if (objectPurchaseSubscription != null)
        {
            objectPurchaseSubscription.OnRestoreComplete = OnRestoreComplete;
        }

        // Tutorial marks and blockers start hidden in this scene. _GetUserMap may turn eMark1 and
        // blocker1 back on after a successful load.
        if (SceneManager.GetActiveScene().name == "PlanetSelectionMenuV3.1")
        {
            eMark1.SetActive(false);
            eMark2.SetActive(false);
            blocker1.SetActive(false);
            blocker2.SetActive(false);
        }

        if (hand != null)
        {
            hand.SetActive(false);
        }

        if (SceneManager.GetActiveScene().name == "PlanetSelectionMenuV3.2")
        {
            button_TOCLeft.SetActive(false);
            button_TOCRight.SetActive(false);
        }

        // The timer starts before loading finishes; the loaders later feed it the saved total play
        // time through UpdateTimer.
        Singleton<TotalPlayTimeCounter>.Instance.StartTimer();

        // Online fetches from the server. Offline parses the cached map directly. Any other login
        // mode starts no load and leaves loadingPage showing.
        if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.Online)
        {
            GetUserMap();
        }
        else if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.Offline)
        {
            groupStarsObject.SetActive(false);
            // If nothing is cached for this code, __GetUserMap receives an empty string and shows
            // the connection error when it cannot parse a response with data.
            string data = PlayerPrefs.GetString("UserMap_" + UserProfileManager.GetCurrentLoggedInGameCode());
            StartCoroutine(__GetUserMap(data));
        }
    }

    /// <summary>
    /// Resolves xGameCode from PlayerPrefs before requesting the map. When no usable code or cache
    /// exists, it seeds a cached map under a fixed code, built from localContentPrefix, the code
    /// and every localContent chunk joined in order. Later offline reads therefore find data.
    /// </summary>
    private void GetUserMap()
    {
        string URL = GameSetting.DOMAIN_NAME + "game/user-map";
        print(URL);
        xGameCode = PlayerPrefs.GetString("X-game-code");
        // Example: an empty code always seeds. A non-empty code seeds only when not online and its
        // cached map is missing or empty. Online with a code, nothing is seeded.
        if (xGameCode == string.Empty || (!GameSetting.isOnline() && (!PlayerPrefs.HasKey("UserMap_" + xGameCode) || PlayerPrefs.GetString("UserMap_" + xGameCode) == string.Empty)))
        {
            xGameCode = "testuser01";
            print("Could not get the game code online. Using a specific one instead: " + xGameCode);
            string localdataUserMap = string.Empty;
            foreach (string strContent in localContent)
            {
                localdataUserMap += strContent;
            }

            // This overwrites any map previously cached under the fixed code.
            PlayerPrefs.SetString("UserMap_" + xGameCode, localContentPrefix + xGameCode + localdataUserMap);
            PlayerPrefs.Save();
            Debug.Log("USER MAP");
            Debug.Log(localContentPrefix + xGameCode + localdataUserMap);
        }
        else
        {
            print("Game code acquired: " + xGameCode);
        }

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/x-www-form-urlencoded");
        headers.Add(GameUtilZap.GetApiHeaderXGameCodeKey(), UserProfileManager.GetCurrentLoggedInGameCode());
        GetUserMapWithBackUp(); // Call backup if failed
    }

    /// <summary>
    /// getUserMapCount selects the endpoint: 0 uses DOMAIN_NAME and any other value uses
    /// BACKUP_DOMAIN_NAME. _GetUserMap increments the count on failure and calls back here once, so
    /// each round makes at most two requests.
    /// </summary>
    private void GetUserMapWithBackUp()
    {
        print("getUserMapCount : " + getUserMapCount);
        if (getUserMapCount == 0)
        {
            getUserMapURL = GameSetting.DOMAIN_NAME + "game/user-map";
        }
        else
        {
            getUserMapURL = GameSetting.BACKUP_DOMAIN_NAME + "game/user-map";
        }
        print("GetUserMapWithBackUp URL : " + getUserMapURL);
        Dictionary<string, string> headers = new Dictionary<string, string>(); headers.Add("Content-Type", "application/x-www-form-urlencoded");
        headers.Add(GameUtilZap.GetApiHeaderXGameCodeKey(), UserProfileManager.GetCurrentLoggedInGameCode());

        WWWProcessorManager.CallAPI(
            getUserMapURL,
            headers,
            _GetUserMap,
            loadingPage,
            60
            );
    }

    /// <summary>
    /// Coroutine variant of the loader built on a WWW object. After the request completes it waits
    /// at most 10 more seconds of Time.time. Success follows the same steps as __GetUserMap.
    /// Failure rebuilds the map from the local cache and the per-planet values in GameSetting.
    /// </summary>
    private IEnumerator wwwGetUserMapVer2(WWW www)
    {
        yield return www;

        var _processStartedTime = Time.time;
        while (!www.isDone && Time.time - _processStartedTime < 10f)
        {
            yield return null;
        }

        // Success needs both completion within the wait and no error text; a timeout takes the
        // cached-data branch.
        if (www.isDone && www.error == null)
        {
            bool _isProcessingServerCommand = true;
            // HandleServerCommand's result only decides whether the hub loading tween plays. The
            // wait loop below still blocks until the handler invokes the delegate.
            if (ServerCommandHandler.Instance.HandleServerCommand(www.text, delegate { _isProcessingServerCommand = false; }) && hubLoadingObject != null)
            {
                hubLoading.PlayForward();
            }

            while (_isProcessingServerCommand)
            {
                yield return null;
            }

            ServerRequest sr = new ServerRequest();
            sr.Callback_POST += postStackReturned;
            // Pending stacked results are posted in a separate coroutine that is not awaited
            // before the map is applied.
            StartCoroutine(sr.PostStackedPendingResult());

            Debug.Log("ONLINE");
            Debug.Log(www.text);
            UserMap.currentUserMapResponse = JsonConvert.DeserializeObject<UserMap.JsonResponsePSM>(www.text);
            SaveAsLocalData(www.text);

            // Every planet's star string is copied into GameSetting so the offline branch can
            // rebuild star counts later.
            foreach (UserMap.SystemsData systemsData in UserMap.currentUserMapResponse.data.system_planet)
            {
                foreach (UserMap.SubSystems subSystems in systemsData.subsystem)
                {
                    foreach (UserMap.SystemPlanets systemPlanets in subSystems.planet)
                    {
                        GameSetting.SetPlanetDiff(systemPlanets.planet_id, systemPlanets.star);
                    }
                }
            }

            worldPercentilePopUpPageRef.SetUp(UserMap.currentUserMapResponse.data);
        }
        else
        {
            Debug.Log("OFFLINE");
            Debug.Log(www.text);

            // With no cached map, the whole online load restarts through GetUserMap instead of
            // continuing.
            if (!PlayerPrefs.HasKey("UserMap_" + xGameCode))
            {
                Debug.Log("User map does not exist for ID " + xGameCode + ". Retrying to get online user map.");
                GetUserMap();
                yield break;
            }

            Debug.Log("User map exists for ID " + xGameCode + ".");
            string data = PlayerPrefs.GetString("UserMap_" + xGameCode);
            Debug.Log(data);
            UserMap.currentUserMapResponse = JsonConvert.DeserializeObject<UserMap.JsonResponsePSM>(data);
            tempUserTotalStar = 0;
            foreach (UserMap.SystemsData systemsData in UserMap.currentUserMapResponse.data.system_planet)
            {
                foreach (UserMap.SubSystems subSystems in systemsData.subsystem)
                {
                    foreach (UserMap.SystemPlanets systemPlanets in subSystems.planet)
                    {
                        // Example: a stored value of "3" becomes 2 stars, while "5" or higher is
                        // kept as is. tempUserTotalStar sums the adjusted values.
                        int intStarVal = int.Parse(GameSetting.GetPlanetDiff(systemPlanets.planet_id));
                        if (intStarVal < 5)         // Local star value is +1 by default
                            intStarVal--;           // Remove +1
                        systemPlanets.star = intStarVal.ToString();

                        tempUserTotalStar += intStarVal;
                    }
                }
            }

            print("tempUserTotalStar : " + tempUserTotalStar);
        }
        ResetCheckLanguage();
        loadingPage.SetActive(false);

        // Get saved total play time for users and start timer.
        long _totalPlayTime = 0;
        // If total_play_time is missing or not a whole number, the timer keeps its current value.
        if (Int64.TryParse(UserMap.currentUserMapResponse.data.profile.total_play_time, out _totalPlayTime))
        {
            Singleton<TotalPlayTimeCounter>.Instance.UpdateTimer(_totalPlayTime);
        }

        // For zh-CN, loadingPage is shown again while the font bundle initialises, but
        // GetUserInformation still starts straight away.
        if (GameUtilZap.GetSelectedLanguageCode() == "zh-CN")
        {
            isDownloadingChineseFont = true;
            loadingPage.SetActive(true);
            Singleton<FontAssetBundleManager>.Instance.Initialize(OnFontInitialized);
        }
        StartCoroutine(GetUserInformation());
    }

    /// <summary>
    /// Callback for the user-map request. Success continues into __GetUserMap. Failure retries once
    /// against the backup domain, and then shows a message chosen by the failure type.
    /// </summary>
    private void _GetUserMap(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            // The spaceship tutorial marks appear only in the V3.1 scene and only when the
            // tutorial flag is 1.
            if (PlayerPrefs.GetInt("IsSpaceshipTutorial", 0) == 1)
            {
                if (SceneManager.GetActiveScene().name == "PlanetSelectionMenuV3.1")
                {
                    eMark1.SetActive(true);
                    blocker1.SetActive(true);
                }
            }
            
            StartCoroutine(__GetUserMap(jsonString));
        }
        else
        {
            // Failed
            getUserMapCount++;
            // Example: the first failure takes the count from 0 to 1 and retries on the backup
            // domain. The second takes it to 2, shows the error and resets it to 0, so the next
            // GetUserMap starts again on the main domain.
            if (getUserMapCount < 2)
            {
                GetUserMapWithBackUp();
            }
            else
            {
                if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
                {
                    // An offline failure shows no message for a player in offline login mode.
                    if (UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.Online)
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
                    // The error body is parsed for its message, which also replaces
                    // currentUserMapResponse with that error response.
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
    /// Closing the error box restarts the full load from GetUserMap.
    /// </summary>
    private void OnGettingUserMapGameMessageBoxClosed(GameMessageBox messageBox)
    {
        GetUserMap();
    }

    /// <summary>
    /// Applies a user-map JSON string from either the server or the offline cache. It validates the
    /// string, waits for server command handling, posts pending results, caches the JSON, syncs
    /// planet stars and starts GetUserInformation.
    /// </summary>
    private IEnumerator __GetUserMap(string data)
    {
        UserMap.currentUserMapResponse = JsonConvert.DeserializeObject<UserMap.JsonResponsePSM>(data);
        // A string that does not parse to a response with data stops loading here with a
        // connection error, before anything is cached.
        if (UserMap.currentUserMapResponse == null || UserMap.currentUserMapResponse.data == null)
        {
            loadingPage.SetActive(false);
            DisplayMessage("Failed To Connect To Server. Make Sure You're Connected To The Internet.", "ERROR");
            yield break;
        }
        bool _isProcessingServerCommand = true;
        if (ServerCommandHandler.Instance.HandleServerCommand(data, delegate { _isProcessingServerCommand = false; }) && hubLoadingObject != null)
        {
            hubLoading.PlayForward();
        }

        // Blocks frame by frame until the command handler calls back, so the map is applied only
        // after any server command completes.
        while (_isProcessingServerCommand)
        {
            Debug.Log("_isProcessingServerCommand = " + _isProcessingServerCommand);
            yield return null;
        }

        ServerRequest sr = new ServerRequest();
        sr.Callback_POST += postStackReturned;
        StartCoroutine(sr.PostStackedPendingResult());


        // The JSON is parsed again after the command handling, so a fresh response object replaces
        // the one checked above.
        UserMap.currentUserMapResponse = JsonConvert.DeserializeObject<UserMap.JsonResponsePSM>(data);
        // Offline loads pass through here too, so the cached map is written back under xGameCode
        // each time.
        SaveAsLocalData(data);
        foreach (UserMap.SystemsData systemsData in UserMap.currentUserMapResponse.data.system_planet)
        {
            foreach (UserMap.SubSystems subSystems in systemsData.subsystem)
            {
                foreach (UserMap.SystemPlanets systemPlanets in subSystems.planet)
                {
                    GameSetting.SetPlanetDiff(systemPlanets.planet_id, systemPlanets.star);
                }
            }
        }
        // The percentile page is set up from the same response data that was just cached.
        worldPercentilePopUpPageRef.SetUp(UserMap.currentUserMapResponse.data);

        ResetCheckLanguage();
        loadingPage.SetActive(false);

        // Get saved total play time for users and start timer.
        long _totalPlayTime = 0;
        if (Int64.TryParse(UserMap.currentUserMapResponse.data.profile.total_play_time, out _totalPlayTime))
        {
            Singleton<TotalPlayTimeCounter>.Instance.UpdateTimer(_totalPlayTime);
        }

        if (GameUtilZap.GetSelectedLanguageCode() == "zh-CN")
        {
            isDownloadingChineseFont = true;
            loadingPage.SetActive(true);
            Singleton<FontAssetBundleManager>.Instance.Initialize(OnFontInitialized);
        }
        StartCoroutine(GetUserInformation());
    }

    /// <summary>
    /// The key is built from the xGameCode field, so it follows whichever code GetUserMap last
    /// resolved. Save writes PlayerPrefs out immediately rather than waiting for application exit.
    /// </summary>
    private void SaveAsLocalData(string jsonStr)
    {
        // note: now the save process always overwrite the prev data.

        PlayerPrefs.SetString("UserMap_" + xGameCode, jsonStr);
        PlayerPrefs.Save();
    }
}
