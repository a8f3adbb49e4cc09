/*
 * Declares the JSON shapes for quiz notifications and offline coin claims, and handles the
 * sign-up, login-to-link, subscription purchase, language and font follow-ups of the user
 * information window. The login and sign-up forms get their callbacks rewired before each show, so
 * both end in OnLinkingProfileComplete, which reloads the scene. A pending subscription purchase
 * survives that reload through a DataManager flag that CheckWhetherProceedToPurchaseSubscription
 * reads and clears. The premium content check polls every half second while a font download is in
 * progress or the back button is disabled, and it gives up if the check is interrupted.
 */
#region USING_DIRECTIVES

using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using IPFCustomTableView;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

#endregion

public partial class UserInformationWindow : MonoBehaviour

{
    #region NESTED_TYPE

    #region NOTIFCATION

    /// <summary>
    /// Top-level shape of a quiz reward notification response, with a status string and a data
    /// object that holds the reward list.
    /// </summary>
    public class QuizNotification
    {
        public string status { get; set; }
        public QuizNotificationData data { get; set; }
    }

    public class QuizNotificationData
    {
        public List<QuizNotificationReward> reward { get; set; }
    }

    /// <summary>
    /// Every field is a string, coins and position included, so callers must parse them before
    /// doing any arithmetic or comparison.
    /// </summary>
    public class QuizNotificationReward
    {
        public string username { get; set; }
        public string quiz_title { get; set; }
        public string coins { get; set; }
        public string position { get; set; }
        public string status { get; set; }
    }

    public class ClassCodeFeedback
    {
        public string status { get; set; }
        public string message { get; set; }
    }
    #endregion
    
    #region -- Non Ads Revenue --
    
    /// <summary>
    /// StringEnumConverter makes JSON carry the member name, for example "ChristmasTheme", instead
    /// of its integer value 1.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum SeasonEvent { None, ChristmasTheme }
    
    /// <summary>
    /// Reads only data.profile.username and data.profile.coins from the server response; any other
    /// keys are left out of this shape.
    /// </summary>
    public class ResponseResultForOfflineMode : WWWProcessor.ServerResponse  {
        [JsonProperty("data")]
        public ResponseResultForOfflineMode_Data data;
    }
    
    public class ResponseResultForOfflineMode_Data {
        [JsonProperty("profile")]
        public ResponseResultForOfflineMode_Profile profile;
    }
    
    public class ResponseResultForOfflineMode_Profile {
        [JsonProperty("username")]
        public string username;
        [JsonProperty("coins")]
        public int coins;
    }
    
    /// <summary>
    /// With default Newtonsoft naming, the field name all_game_results is the JSON key the request
    /// body uses.
    /// </summary>
    public class OfflineCoinClaimRequestParameter {
        public List<UserProfileManager.GameResultInPracticeMode> all_game_results;
    }
    
    /// <summary>
    /// Pairs a planet ID with game result lists grouped under string keys.
    /// </summary>
    public class OfflineCoinClaimParameterObject {
        public string planetID;
        public Dictionary<string, List<UserProfileManager.GameResultInPracticeMode>> gameResultDictionary;
        
        public OfflineCoinClaimParameterObject(string planetID, Dictionary<string, List<UserProfileManager.GameResultInPracticeMode>> gameResultDictionary) {
            this.planetID = planetID;
            this.gameResultDictionary = gameResultDictionary;
        }
    }
    
    #endregion

    #endregion

    #region STATIC_VARIABLES
    /// <summary>
    /// Static fields keep their values across scene reloads such as ResetScene, unlike instance
    /// fields; -1 marks "not yet set".
    /// </summary>
    public static int selectedSystemNumber = -1;
    public static int selectedSubsystemNumber = -1;
    public static int playerUserTypeLast = -1;
    public static int playerSignedUpLast = -1;
    
    static int lastDifficulty = -1;
    static int previousTotalCoins = -1;
    public static bool displayingPlanets = true;
    #endregion

    #region UNITY_EXPOSED_METHODS
    /// <summary>
    /// Restores the saved language and falls back to "us" when the stored code is unknown to the
    /// localization manager. The fallback is written back, so a bad stored value is replaced rather
    /// than retried on every launch.
    /// </summary>
    void ResetCheckLanguage()
    {
        string lastlanguage = PlayerPrefs.GetString("selectedLanguage", "us");
        Debug.Log("reset check language is : " + lastlanguage);
        if (LocalizationManager.HasLanguage(lastlanguage))
        {
            LocalizationManager.CurrentLanguage = lastlanguage;
            PlayerPrefs.SetString("selectedLanguage", lastlanguage);
        }
        else
        {
            Debug.Log("error in reset check language");
            LocalizationManager.CurrentLanguage = "us";
            PlayerPrefs.SetString("selectedLanguage", "us");
        }
       
    }
    
    public void ClickToCoinRewardSystem() {
        // Reset variable
        previousTotalCoins = -1;
        
        SaveLastNavigationInfo(false);
        // Interrupting here makes a pending DelayToCheckForLatestPremiumContent loop exit on its
        // next half-second tick instead of starting a check after the scene changes.
        Singleton<AssetBundleDownloaderV2>.Instance.InterruptCheckingForLatestPremiumContent();
        
        StartCoroutine(_LoadScene("CoinRewardSystem"));
    }

    public void ShowPurchaseErrorMessageBox (string errorMessage = "")
    {
        // A user cancellation is not treated as an error, so it shows no message box.
        if (errorMessage == "UserCancelled")
        {
			return;
        }
        string titleKey = "Subscription Error";
        string messageKey = string.Empty;

        // An empty error (the default) gets a generic connection message; any other value is
        // mapped to a friendly message, and its error code is appended below.
        if (errorMessage == string.Empty)
        {
            messageKey = "An unexpected error has occurred. Please check your internet connection and try again. If your internet connection is stable and the error persists, please contact us at support@learning.example" ;
        }
        else
        {
            messageKey = PurchaseSubscription.GetFriendlyErrorMessage(errorMessage);
        }

        string message = GameSetting.GetLocalizedString(messageKey);
        // The text is built from localized pieces plus the error code, the current game code and a
        // UTC timestamp in dd-MM-yyyy, HH:mm:ss form, so support can identify the failure.
        message += "\n\n" + GameSetting.GetLocalizedString("Please screenshot the following and send the screenshot to support@learning.example for technical support:");

        message += "\n\n(" + GameSetting.GetLocalizedString("Error Code") + ": " + PurchaseSubscription.GetErrorCode(errorMessage) + ")";
        message += "\n" + GameSetting.GetLocalizedString("Username") + ": " + UserProfileManager.GetCurrentLoggedInGameCode();
        message += "\n" + GameSetting.GetLocalizedString("Date & Time (UTC)") + ":\n" + DateTimeHelper.GetCurrentDateTimeInString("dd-MM-yyyy, HH:mm:ss");

        GameMessageBox.ShowSmartMessageBoxUniversal(
            GameSetting.GetLocalizedString(titleKey),
            message
        ).SetDepth(GameSetup.UI_PANEL_DEPTH_OF_POP_UP_MESSAGE_BOX);
    }

    #endregion

    #region CLASS_CALLBACK_METHODS

    void OnSignUpFormClosed()
    {
        HideSignUpPanel();
        ShowSignUpCloseConfirmPanel();
    }

    /// <summary>
    /// Acts only on success; on failure the form stays open. The game code returned in
    /// jsonResponse.data is saved so ShowSignUpZapID can read it after the delay.
    /// </summary>
    void OnSignUpFormSubmissionComplete(bool success, SubmissionForm.JsonResponse_SubmissionForm jsonResponse)
    {
        if (success)
        {
            Singleton<FacebookManager>.Instance.LogSignUp("Successful Signup", signUpFormRef.GetEmailInputValue());
            Singleton<FirebaseManager>.Instance.LogSignUp("Successful Signup", signUpFormRef.GetEmailInputValue());

            Debug.Log("signUpFormRef.GetEmailInputValue() = " + signUpFormRef.GetEmailInputValue());

            Debug.Log("Success: " + jsonResponse.data);
            PlayerPrefs.SetString("SignUpNote", "1");
            PlayerPrefs.SetString("X-game-code", jsonResponse.data);
            Debug.Log("Saved Code: " + PlayerPrefs.GetString("X-game-code"));
            signUpFormRef.Hide();
            // Invoke looks the method up by its string name, so renaming ShowSignUpZapID breaks
            // this call silently. The 0.23 s delay lets the form finish hiding first.
            Invoke("ShowSignUpZapID", 0.23f);
        }
    }

    void ShowSignUpZapID()
    {
        HideSignUpPanel();
        panelSignUpZapIDLabel.text = PlayerPrefs.GetString("X-game-code");
        panelSignUpZapID.gameObject.SetActive(true);
        // Resetting the tween before PlayForward makes the panel animate in from the start each
        // time, even if it has been shown before.
        panelSignUpZapID.ResetToBeginning();
        panelSignUpZapID.PlayForward();
    }

    #endregion

    #region PRIVATE_INSTANCE_METHODS

    /// <summary>
    /// The callbacks are reassigned on every show because the same form objects are shared with
    /// other flows that may have set different handlers.
    /// </summary>
    public void ShowLogInFormToLinkProfile()
    {
        logInFormRef.onSignUpButtonClickedCallback = OnLoginFormSignUpButtonClicked;
        logInFormRef.onCloseButtonClickedCallback = OnLoginFormCloseButtonClicked;
        logInFormRef.onSubmissionCompleteCallback = OnLinkingProfileComplete;
        logInFormRef.Show(LogInForm.ActionTypes.LINK_PROFILE);
    }

    public void ShowSignUpForm()
    {
        signUpFormRef.onCloseCallback = CloseSignUpFormAndShowLogInForm;
        // Sign-up and login share OnLinkingProfileComplete, so a successful sign-up here also ends
        // in a scene reset.
        signUpFormRef.onSubmissionCompleteCallback = OnLinkingProfileComplete;
        signUpFormRef.Show(SignUpForm.ActionTypes.NORMAL);
    }

    #endregion

    #region PUBLIC_INSTANCE_METHODS

    public void ClickToLogInToLinkProfile()
    {
        PlaySound(clipShowSignUpPanel);
        ShowLogInFormToLinkProfile();
    }

    void OnLoginFormSignUpButtonClicked()
    {
        logInFormRef.Hide();
        ShowSignUpForm();
    }

    void OnLoginFormCloseButtonClicked()
    {
        // Clears the purchase intent, so a later unrelated linking does not trigger a purchase
        // after the reload.
        isProccessingToPurchaseSubscription = false;
    }

    void CloseSignUpFormAndShowLogInForm()
    {
        ShowLogInFormToLinkProfile();
    }

    /// <summary>
    /// Writes the purchase intent to DataManager before ResetScene because the reload discards
    /// instance state such as isProccessingToPurchaseSubscription.
    /// </summary>
    void OnLinkingProfileComplete(bool success, SubmissionForm.JsonResponse_SubmissionForm jsonResponse)
    {
        if (success)
        {
            if (isProccessingToPurchaseSubscription)
            {
                Debug.Log("proceed purchase subscription");
                DataManager.SetNeedToProceedToPurchaseSubscription(true);
            }
            ResetScene();
        }
    }

    public void ClickToPurchaseSubscription()
    {
        PlaySound(clipShowSignUpPanel);
        ButtonTappedPurchaseSubscription();
    }

    public void CheckWhetherProceedToPurchaseSubscription()
    {
        Debug.Log("proceed purchase subscription = " + DataManager.GetNeedToProceedToPurchaseSubscription());
        if (DataManager.GetNeedToProceedToPurchaseSubscription())
        {
            // The flag is cleared before purchasing so later scene reloads do not start the
            // purchase again.
            DataManager.SetNeedToProceedToPurchaseSubscription(false);
            ButtonTappedPurchaseSubscription();
        }
    }

    /// <summary>
    /// On failure the download is retried, and isDownloadingChineseFont stays set until
    /// OnFontDownloaded runs, which keeps the premium content check waiting.
    /// </summary>
    private void OnFontInitialized(bool success)
    {
        Debug.Log("On Font Initialized: " + success);
        loadingPage.SetActive(false);
        
        if (success)
        {
            Singleton<FontAssetBundleManager>.Instance.RefreshAllLocalizedText();
            isDownloadingChineseFont = false;
        }
        else
        {
            //Try to re-download chinese font
            Singleton<FontAssetBundleManager>.Instance.DownloadChineseFont(OnFontDownloaded);
        }
    }

    private void OnFontDownloaded(bool success)
    {
        Debug.Log("On Font Downloaded: " + success);

        if (success)
        {
            Singleton<FontAssetBundleManager>.Instance.RefreshAllLocalizedText();
        }
        // Cleared whether or not the download succeeded, so a failed retry does not block the
        // premium content check forever.
        isDownloadingChineseFont = false;
    }

    void CallToCheckForLatestPremiumContent() {
        Debug.Log("isDownloadingChineseFont = " + isDownloadingChineseFont);
        if (!isDownloadingChineseFont) {
            ProcessCheckingForLatestPremiumContent();
        } else {
            StartCoroutine(DelayToCheckForLatestPremiumContent());
        }
    }

    IEnumerator DelayToCheckForLatestPremiumContent() {
        // The do-while waits at least one half-second tick before it checks again.
        do {
            yield return new WaitForSeconds(0.5f);
            
            if (Singleton<AssetBundleDownloaderV2>.Instance.GetIsCheckingForLatestPremiumContentInterrupted()) {
                yield break;
            }
        } while (isDownloadingChineseFont || Singleton<AssetBundleDownloaderV2>.Instance.IsBackButtonDisabled());
        
        ProcessCheckingForLatestPremiumContent();
    }

    void ProcessCheckingForLatestPremiumContent() {
        // Checks whether any subscription covers the last grade. "all" matches every grade, "k" or
        // "K" matches grade 0, and numeric strings match by value: "3" matches intLastGrade 3.
        // Other text fails TryParse and is skipped.
        bool subcribedGrade = false;
        
        foreach (UserMap.UserSubscription subscription in UserMap.currentUserMapResponse.data.profile.subscriptions) {
            if (subscription.unlocked_grade == "all") {
                subcribedGrade = true;
                break;
            } else if (subscription.unlocked_grade == "k" || subscription.unlocked_grade == "K") {
                if (intLastGrade == 0) {
                    subcribedGrade = true;
                    break;
                }
            } else {
                int unlockedGrade;
                if (int.TryParse (subscription.unlocked_grade, out unlockedGrade) && intLastGrade == unlockedGrade) {
                    subcribedGrade = true;
                    break;
                }
            }
        }
        
        if (subcribedGrade) {
            ProcessCheckingForLatestPremiumContent(GetCurrentSelectedGrade());
        }
    }

    void ProcessCheckingForLatestPremiumContent(GameSetup.GameGrade selectedGrade) {
        // Skips the check only for a guest who is offline; a guest online, or a logged-in player
        // offline, still runs it.
        if (!(UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.GUEST && !GameSetting.isOnline())) {
            Singleton<AssetBundleDownloaderV2>.Instance.CheckForLatestPremiumContent(selectedGrade, true, false);
        }
    }

    public void ChangeLanguageToChineseAndResetScene()
    {
        ResetScene();   
    }

    /// <summary>
    /// Maps intLastGrade 0 to 6 onto kindergarten through grade six; any other value returns the
    /// enum's default value.
    /// </summary>
    public GameSetup.GameGrade GetCurrentSelectedGrade() {
        GameSetup.GameGrade selectedGrade = default(GameSetup.GameGrade);
            
        switch (intLastGrade) {
            case 0: {
                selectedGrade = GameSetup.GameGrade.KINDERGARTEN;
                break;
            } case 1: {
                selectedGrade = GameSetup.GameGrade.ONE;
                break;
            } case 2: {
                selectedGrade = GameSetup.GameGrade.TWO;
                break;
            } case 3: {
                selectedGrade = GameSetup.GameGrade.THREE;
                break;
            } case 4: {
                selectedGrade = GameSetup.GameGrade.FOUR;
                break;
            } case 5: {
                selectedGrade = GameSetup.GameGrade.FIVE;
                break;
            } case 6: {
                selectedGrade = GameSetup.GameGrade.SIX;
                break;
            }
        }
        
        return selectedGrade;
    }

    public void Hand_TurnOff()
    {
        if(hand.activeSelf)
            hand.SetActive(false);
    }
    #endregion
}
