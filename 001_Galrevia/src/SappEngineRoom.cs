/*
 * Backs a subscription screen with terms and privacy links, an advertisement scroll view, a
 * password show/hide toggle, yearly and monthly highlights, a parent sign-in request and a yearly
 * purchase. Start creates the B2C_IAP instance that StartSubscribe and BuyCompleted use, so
 * purchases depend on Start having run. A successful sign-in stores the returned access token and
 * the email. A successful purchase switches the Hub scene to its premium look; a failed one shows
 * a message and posts pending purchase data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

public class SappEngineRoom : MonoBehaviour
{
    public GameObject TandCscroller;
    public UIButton TandCAgreeButton;

    public UIScrollView AdvertisementScrollView;
    public TweenAlpha Advertisement;

    public TweenAlpha PanelParentConfirmation;
    public TweenScale fakeappstorepage;
    public UIInput ParentLoginEmail;
    public UIInput ParentLoginPassword;

    public GameObject SelectYearly;
    public GameObject SelectMonthly;

    public GameObject loadingscreen;

    [Header("EngineRoom")]
    public GameObject premiumlook;
    public GameObject basiclook;

    B2C_IAP inAppPurchase;
    /// <summary>
    /// These classes mirror the sign-in response's JSON. JsonConvert fills the properties by name,
    /// and only data.access_token is read.
    /// </summary>
    class JsonResponse_ParentLogin
    {
        public string status { get; set; }
        public string message { get; set; }
        public JsonResponse_ParentLoginData data { get; set; }
    }

    class JsonResponse_ParentLoginData
    {
        public string access_token { get; set; }
    }

    void Start()
    {
        TandCAgreeButton.enabled = true;
        inAppPurchase = new B2C_IAP();
        inAppPurchase.InitializeTrackZapEvent();
    }

    void Update()
    {
    }

    /// <summary>
    /// Switches between masked and plain display. Going to Standard copies the value into the
    /// label; going to Password writes one asterisk per character, so the value "abc" shows "***".
    /// Any other input type is left untouched.
    /// </summary>
    public void toogleShowPassword(UIInput input, UILabel lbl, GameObject tick)
    {
        if (input.inputType == UIInput.InputType.Password)
        {
            string str = input.value;
            input.inputType = UIInput.InputType.Standard;
            lbl.text = str;
            tick.SetActive(true);
        }
        else if (input.inputType == UIInput.InputType.Standard)
        {
            string str = string.Empty;
            input.inputType = UIInput.InputType.Password;
            tick.SetActive(false);
            for (int i=0; i<input.value.Length; i++)
            {
                str += "*";
            }
            lbl.text = str;
        }
    }

    public void PlanetSelectionOpenSalesPage()
    {
        // The flag key is the stored game code with "GuidedTutorialInt" appended. The
        // advertisement is hidden unless that flag equals 1, including when the key is missing and
        // GetInt returns 0.
        string s = PlayerPrefs.GetString("X-game-code");
        s += "GuidedTutorialInt";
        if (PlayerPrefs.GetInt(s) != 1)
        {
            Advertisement.gameObject.SetActive(false);
        }
    }
    
    public void OpenTerms()
    {
        Application.OpenURL("https://www.mathgame.example/terms");
    }

    public void OpenPrivacy()
    {
        Application.OpenURL("https://www.mathgame.example/privacy");
    }

    public void resetAdvertisement()
    {
        AdvertisementScrollView.ResetPosition();
    }

    public void SubscribeYearlyButton()
    {
        SelectYearly.SetActive(true);
        SelectMonthly.SetActive(false);
    }

    public void SubscribeMonthlyButton()
    {
        SelectYearly.SetActive(false);
        SelectMonthly.SetActive(true);
    }

    #region API
    public void http_ParentLogin()
    {
        // Sends email, password and app version as request parameters with POST headers.
        // loadingscreen and the callback go to WWWProcessorManager, which reports the outcome to
        // OnCompleteCallback_ParentLogin.
        string url = GameSetting.DOMAIN_NAME + "auth/sign-in";

        Dictionary<string, string> requestParams = new Dictionary<string, string>();
        requestParams.Add("email", ParentLoginEmail.value);
        requestParams.Add("password", ParentLoginPassword.value);
        requestParams.Add("app_version", "v4.1.14");

        Dictionary<string, string> requestHeaders = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);
        WWWProcessorManager.CallAPI(url, requestParams, requestHeaders, OnCompleteCallback_ParentLogin, loadingscreen, 60);
    }

    void OnCompleteCallback_ParentLogin(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        JsonResponse_ParentLogin jsonResponse = new JsonResponse_ParentLogin();
        // The body is parsed before the status is checked, so every status passes through
        // deserialization.
        jsonResponse = JsonConvert.DeserializeObject<JsonResponse_ParentLogin>(jsonString);
        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            Debug.Log("Login Success with email " + ParentLoginEmail.value);
            // On success the token from data is saved through B2C_SeparatedAppsManager, and the
            // email is saved under "ParentEmail" in PlayerPrefs.
            B2C_SeparatedAppsManager.SaveLoginAccessToken(jsonResponse.data.access_token);

            PlayerPrefs.SetString("ParentEmail", ParentLoginEmail.value);
        }
        else if ((statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR) || (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_UNAUTHORISED) || (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_EXCEPTION))
        {
            // These three failure kinds return without a message here. Other non-success statuses
            // get a title and message from WWWProcessorManager, shown in a message box.
            return;
        }
        else
        {
            string title = string.Empty;
            string message = string.Empty;
            WWWProcessorManager.GetErrorTitleAndMessage(statusType, out title, out message);
            ZapRalbeMexUtility.ShowGameMessageBox(title, message, false);
        }
    }
    #endregion

    public void StartSubscribe()
    {
        Debug.Log("login");
        // Inputs are cleared and the confirmation panel is tweened back before the purchase
        // starts. The request is for the yearly type, with BuyCompleted as the result handler.
        ParentLoginEmail.value = string.Empty;
        ParentLoginPassword.value = string.Empty;
        PanelParentConfirmation.PlayReverse();
        inAppPurchase.BuySubscription(B2C_SUBSCRIPTION_TYPE.YEARLY, loadingscreen, BuyCompleted);
    }

    public void BuyCompleted(bool status, string[] info, ParentProfileResponse_Data data)
    {
        if (status)
        {
            Debug.Log("Purchase Success");
            premiumuser();
        }
        else
        {
            // info must hold at least one entry, used as both title and message. After the box,
            // pending data is posted with PostCompleted as the handler.
            ZapRalbeMexUtility.ShowGameMessageBox(info[0], info[0], false);
            inAppPurchase.PostPendingData(loadingscreen, PostCompleted);
        }
    }

    public void PostCompleted(bool status, string[] info, ParentProfileResponse_Data data)
    {
        if (status)
        {
            return;
        }
        else
        {
            return;
        }
    }
    public void premiumuser()
    {
        // Only in the Hub scene are these looks switched; elsewhere the call does nothing.
        // basicuser does the reverse.
        if (SceneManager.GetActiveScene().name == "Hub")
        {
            premiumlook.SetActive(true);
            basiclook.SetActive(false);
        }
    }

    public void basicuser()
    {
        if (SceneManager.GetActiveScene().name == "Hub")
        {
            basiclook.SetActive(true);
            premiumlook.SetActive(false);
        }
    }
}
