using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;

using Newtonsoft.Json;


/// <summary>
/// Scene controller whose public fields are wired in the inspector; nearly every method assumes
/// those references are assigned and drives UI only through tweens, animators and SetActive.
/// </summary>
public class SappLogin : MonoBehaviour
{
    /// <summary>
    /// Shared popup used by the validation steps and most failure branches of the callbacks to show
    /// a title, a message and a category.
    /// </summary>
    [SerializeField]
    private PanelGeneralMessageScript panelGeneralMessage;

    /// <summary>
    /// Locally stored profile record; it is only read and written through the private profile list
    /// by SaveFile and LoadFile, not by the server flows.
    /// </summary>
    [System.Serializable]
    public class userprofile
    {
        public string UserID, ParentID, UserName, Password, Grade, Origin;
        public string AvatarId;

        public bool Remember;
        public bool Canremember;


        /// <summary>
        /// Copies each argument into its field; note that the Avatar argument lands in AvatarId and
        /// origin in Origin.
        /// </summary>
        public userprofile(string userid, string parentid, string username, string password, string grade, string Avatar, string origin, bool remember, bool canremember)
        {
            this.UserID = userid;
            this.ParentID = parentid;
            this.UserName = username;
            this.Password = password;
            this.Grade = grade;
            this.AvatarId = Avatar;
            this.Origin = origin;
            this.Remember = remember;
            this.Canremember = canremember;
        }

        /// <summary>
        /// Only changes the Remember flag; Canremember is left as set by the constructor.
        /// </summary>
        public void rememberpassword(bool a)
        {
            this.Remember = a;
        }

    }

    // Save the player count
    [System.Serializable]
    public class Save
    {
        /// <summary>
        /// JsonUtility cannot serialize a bare list at the top level, so the list is wrapped in
        /// this class for SaveFile and LoadFile.
        /// </summary>
        public List<userprofile> profiles = new List<userprofile>();
    }

    #region ParentLogIn
    //Parent Login
    public TweenPosition PanelPlayerProfile;
    /// <summary>
    /// Scale tweens open and close popups: PlayForward shows a popup and PlayReverse hides it.
    /// </summary>
    public TweenScale ParentGateUI, PanelParentLoginUI, ForgotPassword1UI, ForgotPassword2UI, SignUpCompleteUI, dropdowncountrytwscale;    
    /// <summary>
    /// Alpha tweens fade whole panels; Update reads PanelParentSignUp's current alpha to decide
    /// whether the country dropdown is shown.
    /// </summary>
    public TweenAlpha ParentGate, PanelMainMenu, PanelParentLogin, PanelKidProfile;
    public GameObject BGforCharacter, BGCharacter;
    public ZapZapMulti_MathlingParts BGmathlingparts;   
    public GameObject dropdowncountry;
    public TweenAlpha Advertisement;
    /// <summary>
    /// Fill bar of the hold-to-forget gate; its scale x runs from 0 to 1 and is checked against 1
    /// to see whether the hold finished.
    /// </summary>
    public TweenScale ParentGateFillbar;

    #region ParentSignUp
    [Header("ParentSignUp")]
    public UIInput ParentSignUpName;
    public UIInput ParentSignUpEmail, ParentSignUpPassword, ParentSignUpConfirmPassword;
    public UILabel ParentlblDropDownCountry;
    /// <summary>
    /// Tick1 is sent as is_agree_tos and must be active for sign-up; Tick2 is sent as is_marketing.
    /// Both are toggled by checkbox.
    /// </summary>
    public GameObject WarningSignUpEmail, WarningSignUpPassword, WarningSignUpConfirmPassowrd, Tick1, Tick2;
    /// <summary>
    /// Two-step sign-up form; step one slides page 1 out and page 2 in.
    /// </summary>
    public TweenPosition SignUpPage1, SignUpPage2;
    public TweenAlpha SignUpComplete;
    public TweenAlpha PanelParentSignUp;
    #endregion

    #region ParentLogin
    [Header("ParentLogin")]
    public UIInput ParentLoginEmail;
    public UIInput ParentLoginPassword, InputForgotPassword;
    public TweenAlpha PanelForgetPassword1, PanelForgetPassword2;
    public GameObject WarningForgotmPassowrd;
    #endregion

    #region Profile1
    [Header("Profile")]
    public Animator ProfilesAnim, ProfilesTransition;
    /// <summary>
    /// profile1 to profile3 are the three fixed slots filled from server profile lists by index;
    /// selectedprofile is the enlarged copy shown after a slot is picked.
    /// </summary>
    public SappProfile profile1, profile2, profile3, selectedprofile;
    public GameObject WarningLoginEmail, WarningLoginPassword;
    /// <summary>
    /// BackSelectProfile compares these tweens' current positions with their from and to values to
    /// work out which screen is showing.
    /// </summary>
    public TweenPosition PanelProfileList, PanelCreateProfile, ExistingPlayerSelect, Profile1TWPos, Profile2TWPos, Profile3TWPos;
    public TweenScale CreateProfileConfirmation;
    public UILabel ConfirmProfileNameLbl;
    public UIInput InputCreateProfileName;
    /// <summary>
    /// Which slot (1, 2 or 3) SelectProfile, DeleteProfile and EditProfile act on; any other value
    /// makes those methods skip the slot-specific step.
    /// </summary>
    public int profilenum;
    #endregion

    #region DeleteProfile
    [Header("Delete Profile")]
    public TweenAlpha PanelDeleteProfile;
    public TweenScale DeleteProfileNotification, DeleteProfileConfirmation, DeleteProfileDone;
    public GameObject WarningDeleteEmail, WarningDeletePassword;
    public UIInput ParentDeleteProfileEmail;
    public UIInput ParentDeleteProfilePassword;
    public UILabel DeletedProfileName;
    #endregion

    #region EditProfile
    [Header("Edit Profile")]
    public TweenAlpha PanelEditProfile;
    public TweenScale EditProfileNotification, EditProfileConfirmation, EditProfileDone;
    public GameObject WarningEditEmail, WarningEditPassword;
    public UIInput ParentEditeProfileEmail,ParentEditProfilePassword;
    public UILabel ProfileName1, ProfileName2;    
    /// <summary>
    /// When true, the next CreateProfile sends an edit for the current profile instead of creating
    /// a new one; it is set by the login callback on the edit path.
    /// </summary>
    private bool editprofile;
    #endregion

    /// <summary>
    /// Starts true so a profile fetch made before any login does not jump to the profile screen;
    /// ParentLogin and the login callback clear it.
    /// </summary>
    private bool juststarted =true;
    /// <summary>
    /// Local list saved and loaded by SaveFile and LoadFile; the server-driven slots do not use it.
    /// </summary>
    private List<userprofile> profile = new List<userprofile>();
    private List<Profile> profilelist = new List<Profile>();

    public GameObject panelHTTPLoading;
    /// <summary>
    /// Each http_ method only checks this to log the URL; the URL is the same either way.
    /// </summary>
    private int Attempt = 1;
    /// <summary>
    /// Tells the login callback that the login only re-checks the parent before an edit, so it
    /// opens the edit form instead of the main menu.
    /// </summary>
    private bool DeleteOrEditCheck;
    /// <summary>
    /// Set after a successful sign-up so the profile fetch that follows the automatic login does
    /// not open the profile screen by itself.
    /// </summary>
    private bool justsignup;
    /// <summary>
    /// Loading label created while the Chinese font loads; it is destroyed in OnFontInitialized.
    /// </summary>
    private GameObject labelObjectOfUpdatingFont;
    #endregion

    // Use this for initialization
    private void Start()
    {
        // The callback is assigned before CheckRequirementGameVersion is called, so a result that
        // comes back straight away still reaches OnForceUpdateVersionCheckerComplete.
        StartCoroutine(OnStart());

        ForceUpdateVersionChecker.onCompleteCallback = OnForceUpdateVersionCheckerComplete;
        ForceUpdateVersionChecker.CheckRequirementGameVersion();
    }
    /// <summary>
    /// Waits briefly, then plays the popup tweens in reverse so every delete, edit and dropdown
    /// popup starts out collapsed.
    /// </summary>
    public IEnumerator OnStart()
    {
        yield return new WaitForSeconds(0.2f);

        dropdowncountrytwscale.PlayReverse();
        DeleteProfileNotification.PlayReverse();
        DeleteProfileConfirmation.PlayReverse();
        DeleteProfileDone.PlayReverse();
        EditProfileNotification.PlayReverse();
        EditProfileConfirmation.PlayReverse();
        EditProfileDone.PlayReverse();
    }

    #region Language
    /// <summary>
    /// The language comparison has no effect on its own; the only visible result is marking
    /// FirstTimeLanguage as "true".
    /// </summary>
    public void SelectLanguageEng()
    {
        if (PlayerPrefs.GetString("I2 Language") != "en-us")
        {
        }

        PlayerPrefs.SetString("FirstTimeLanguage", "true");
    }
    /// <summary>
    /// Besides marking FirstTimeLanguage, starts the Chinese font selection, which ends in
    /// OnFontInitialized or OnFontDownloaded.
    /// </summary>
    public void SelectLanguageCN()
    {
        PlayerPrefs.SetString("FirstTimeLanguage", "true");
        ClickToSelectLanguageOfChinese();
    }
    public void SelectLanguageEsp()
    {
        if (PlayerPrefs.GetString("I2 Language") != "es")
        {
        }

        PlayerPrefs.SetString("FirstTimeLanguage", "true");
    }
    public void SelectLanguageMS()
    {
        if (PlayerPrefs.GetString("I2 Language") != "ms")
        {
        }

        PlayerPrefs.SetString("FirstTimeLanguage", "true");
    }
    public void SelectLanguageRUS()
    {
        if (PlayerPrefs.GetString("I2 Language") != "ru")
        {
        }

        PlayerPrefs.SetString("FirstTimeLanguage", "true");
    }
    #endregion

    #region Bunch of SignUp and Login functions
    /// <summary>
    /// Swaps a UIInput between password and plain display and mirrors the text into lbl by hand,
    /// with the tick showing that the plain view is on.
    /// </summary>
    public void toogleShowPassword(UIInput input, UILabel lbl, GameObject tick)
    {
        if (input.inputType == UIInput.InputType.Password)
        {
            string text = input.value;
            input.inputType = UIInput.InputType.Standard;
            lbl.text = text;
            tick.SetActive(true);
        }
        else if (input.inputType == UIInput.InputType.Standard)
        {
            string dispText = string.Empty;
            input.inputType = UIInput.InputType.Password;

            tick.SetActive(false);

            // Builds one asterisk per character, so a five-letter value shows as "*****" in the
            // label.
            for (int i = 0; i < input.value.Length; i++)
            {
                dispText += "*";
            }
            lbl.text = dispText;

        }
    }

    public void ActivateOrDecativateBGforCharacter()
    {
        StartCoroutine(BGCharacterEnum());
    }

    /// <summary>
    /// After a 0.25 s delay, flips the character background. If the existing-player panel sits at
    /// its shown position, the background is forced on, so a flip there cannot hide it.
    /// </summary>
    public IEnumerator BGCharacterEnum()
    {
        yield return new WaitForSeconds(0.25f);
        if (BGforCharacter.activeSelf)
        {
            BGforCharacter.SetActive(false);
        }
        else
        {
            BGforCharacter.SetActive(true);
        }

        if (ExistingPlayerSelect.transform.localPosition == ExistingPlayerSelect.to)
        {
            BGforCharacter.SetActive(true);
        }
    }

    public void EnableBGCharacter()
    {
    }

    /// <summary>
    /// Restarts the select animation from its first frame and hides both the enlarged profile and
    /// its background.
    /// </summary>
    public void DisableBGCharacter()
    {
        ProfilesTransition.Play("ProfileSelect", 0, 0.0f);
        selectedprofile.gameObject.SetActive(false);
        BGCharacter.SetActive(false);
    }

    public void ClickMainMenuPlayButton()
    {
        StartCoroutine(MenuPlay());
    }

    /// <summary>
    /// Without a saved parent email and password, opens the parent login. Otherwise it shows the
    /// profile screen, first fetching profiles if slot one is still empty and an access token is
    /// stored.
    /// </summary>
    public IEnumerator MenuPlay()
    {
        if (PlayerPrefs.GetString("ParentEmail") == string.Empty && PlayerPrefs.GetString("ParentPassword") == string.Empty)
        {
            PanelParentLogin.PlayForward();
            PanelParentLoginUI.PlayForward();
            yield return null;
        }
        else
        {
            // An inactive content panel on slot one is taken to mean the slots were never filled;
            // without a stored token there is nothing to authorize the fetch, so it is skipped.
            if (profile1.PanelContent.activeSelf == false && PlayerPrefs.GetString("LoginAccessToken") != string.Empty)
            {
                http_GetAllProfiles();
            }

            ProfilesAnim.gameObject.SetActive(true);
            ProfilesAnim.Play("PlayerProfileIN", 0, 0.0f);
            PanelMainMenu.PlayReverse();
            PanelParentLogin.PlayReverse();
            PanelParentLoginUI.PlayReverse();
            // The Animator is switched off after the one-second intro so it no longer drives the
            // profile layout; BackSelectProfile turns it back on before playing the exit clip.
            yield return new WaitForSeconds(1);
            ProfilesAnim.enabled = false;
        }
    }
    #region ParentSignUp
    /// <summary>
    /// Puts the sign-up form back to its first page, with the page positions set directly instead
    /// of tweened, and clears every field and both ticks.
    /// </summary>
    public void ResetParentSignUp()
    {
        PanelParentSignUp.PlayReverse();
        SignUpComplete.PlayReverse();
        SignUpCompleteUI.PlayReverse();
        SignUpPage1.transform.localPosition = SignUpPage1.to;
        SignUpPage2.transform.localPosition = SignUpPage2.from;
        ParentSignUpName.value = string.Empty;
        // Restores the placeholder that ParentSignUpStep1 compares against to detect that no
        // country was chosen.
        ParentlblDropDownCountry.text = "Country";
        ParentSignUpEmail.value = string.Empty;
        ParentSignUpPassword.value = string.Empty;
        ParentSignUpConfirmPassword.value = string.Empty;
        Tick1.SetActive(false);
        Tick2.SetActive(false);
    }

    /// <summary>
    /// Opens the terms page in the device browser; OpenPrivacy below does the same for the privacy
    /// page.
    /// </summary>
    public void OpenTerms()
    {
        Application.OpenURL("https://www.learninggame.example/terms");
    }

    public void OpenPrivacy()
    {
        Application.OpenURL("https://www.learninggame.example/privacy");
    }
    /// <summary>
    /// First sign-up page: requires a name and a chosen country before sliding to the second page.
    /// </summary>
    public void ParentSignUpStep1()
    {
        if (ParentSignUpName.value == string.Empty)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
            GameSetting.GetLocalizedString("Name cannot be empty."),
            PanelGeneralMessageScript.Category.WARNING);
        }
        else if (ParentlblDropDownCountry.text == GameSetting.GetLocalizedString("Country"))
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
            GameSetting.GetLocalizedString("Please Select a Country."),
            PanelGeneralMessageScript.Category.WARNING);
        }
        else
        {
            SignUpPage1.PlayReverse();
            SignUpPage2.PlayForward();
        }
    }

    /// <summary>
    /// Second sign-up page. The first block flags every empty field at once, then the chain below
    /// reports only the first failing rule in a popup and returns before any request is sent.
    /// </summary>
    public void ParentSignUpStep2()
    {
        #region Play Tweener
        if (ParentSignUpEmail.value == string.Empty)
        {
            WarningSignUpEmail.SetActive(true);
            WarningSignUpEmail.GetComponentInParent<TweenPosition>().ResetToBeginning();
            WarningSignUpEmail.GetComponentInParent<TweenPosition>().PlayForward();
        }
        else
        {
            WarningSignUpEmail.SetActive(false);
        }

        if (ParentSignUpPassword.value == string.Empty)
        {
            WarningSignUpPassword.SetActive(true);
            WarningSignUpPassword.GetComponentInParent<TweenPosition>().ResetToBeginning();
            WarningSignUpPassword.GetComponentInParent<TweenPosition>().PlayForward();

        }
        else
        {
            WarningSignUpPassword.SetActive(false);
        }

        if (ParentSignUpConfirmPassword.value == string.Empty)
        {
            WarningSignUpConfirmPassowrd.SetActive(true);
            WarningSignUpConfirmPassowrd.GetComponentInParent<TweenPosition>().ResetToBeginning();
            WarningSignUpConfirmPassowrd.GetComponentInParent<TweenPosition>().PlayForward();
        }
        else
        {
            WarningSignUpConfirmPassowrd.SetActive(false);
        }
        #endregion



        if (ParentSignUpEmail.value == string.Empty || !ParentSignUpEmail.value.Contains("@") || !ParentSignUpEmail.value.Contains("."))
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
            GameSetting.GetLocalizedString("Please provide a valid email address."),
            PanelGeneralMessageScript.Category.WARNING);
            return;
        }
        else if (ParentSignUpPassword.value == string.Empty)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
            GameSetting.GetLocalizedString("Please make sure password field is filled."),
            PanelGeneralMessageScript.Category.WARNING);
            return;
        }
        else if (ParentSignUpConfirmPassword.value == string.Empty)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
            GameSetting.GetLocalizedString("Please make sure confirm password field is filled."),
            PanelGeneralMessageScript.Category.WARNING);
            return;
        }
        else if (ParentSignUpPassword.value != ParentSignUpConfirmPassword.value)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
            GameSetting.GetLocalizedString("Both passwords do not match."),
            PanelGeneralMessageScript.Category.WARNING);
            return;
        }
        else if (!Tick1.activeInHierarchy)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
            GameSetting.GetLocalizedString("You must agree to the terms of service and privacy policy to continue"),
            PanelGeneralMessageScript.Category.WARNING);
            return;
        }
        else
        {
            http_ParentSignUp();
        }

    }
    #endregion

    #region Profile
    /// <summary>
    /// With no saved credentials, skips the gate and goes straight to parent login; otherwise
    /// replays the gate panel from the start.
    /// </summary>
    public void ParentGateOpen()
    {
        if (PlayerPrefs.GetString("ParentEmail") == string.Empty && PlayerPrefs.GetString("ParentPassword") == string.Empty)
        {
            PanelMainMenu.PlayReverse();
            PanelParentLogin.PlayForward();
            PanelParentLoginUI.PlayForward();
            ParentGateUI.PlayForward();
        }
        else
        {
            ParentGate.ResetToBeginning();
            ParentGate.PlayForward();
            ParentGateUI.PlayForward();
        }

    }

    /// <summary>
    /// The warnings are only visual; the login request is sent even with empty fields and the
    /// server reply decides. The three flags are reset so the callback takes the main-menu path and
    /// the later profile fetch opens the profile screen.
    /// </summary>
    public void ParentLogin()
    {
        if (ParentLoginEmail.value == string.Empty)
        {
            WarningLoginEmail.SetActive(true);
            WarningLoginEmail.GetComponentInParent<TweenPosition>().ResetToBeginning();
            WarningLoginEmail.GetComponentInParent<TweenPosition>().PlayForward();
        }
        else
        {
            WarningLoginEmail.SetActive(false);
        }

        if (ParentLoginPassword.value == string.Empty)
        {
            WarningLoginPassword.SetActive(true);
            WarningLoginPassword.GetComponentInParent<TweenPosition>().ResetToBeginning();
            WarningLoginPassword.GetComponentInParent<TweenPosition>().PlayForward();

        }
        else
        {
            WarningLoginPassword.SetActive(false);
        }
        justsignup = false;
        juststarted = false;
        DeleteOrEditCheck = false;

        Debug.Log("login");
        http_ParentLogin();
    }

    /// <summary>
    /// An empty address raises the warning, but the request is still sent.
    /// </summary>
    public void ForgotPassword()
    {
        if (InputForgotPassword.value == string.Empty)
        {
            WarningForgotmPassowrd.SetActive(true);
            WarningForgotmPassowrd.GetComponentInParent<TweenPosition>().ResetToBeginning();
            WarningForgotmPassowrd.GetComponentInParent<TweenPosition>().PlayForward();
        }
        http_ForgotPassword();
    }
    #endregion
    #endregion

    #region GAME_SERVER LAYERS
    /// <summary>
    /// Posts the entered email to the forgot-password route; the headers carry the currently
    /// logged-in game code instead of parent authorization.
    /// </summary>
    public void http_ForgotPassword()
    {
        string url = GameSetting.DOMAIN_NAME + "auth/forgot-password";
        if (Attempt == 1)
        {
            url = GameSetting.DOMAIN_NAME + "auth/forgot-password";
            Debug.Log(url);
        }

        Dictionary<string, string> details = new Dictionary<string, string>();
        details.Add("email", InputForgotPassword.value);

        Dictionary<string, string> header = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);

        WWWProcessorManager.CallAPI(url, details, header, OnCompleteCallback_ForgotPassword, panelHTTPLoading, 60f);
    }
    /// <summary>
    /// The reply is deserialized before the status is checked, so the error branch can show the
    /// server's own status and message.
    /// </summary>
    private void OnCompleteCallback_ForgotPassword(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        JsonResponse_ParentLogin response = new JsonResponse_ParentLogin();
        response = JsonConvert.DeserializeObject<JsonResponse_ParentLogin>(jsonString);

        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            InputForgotPassword.value = string.Empty;
            PanelForgetPassword1.PlayReverse();
            PanelForgetPassword2.PlayForward();
            ForgotPassword2UI.PlayForward();
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
        {
            panelGeneralMessage.show(response.status,
                response.message,
                PanelGeneralMessageScript.Category.WARNING);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"),
            GameSetting.GetLocalizedString("You are currently offline."),
            PanelGeneralMessageScript.Category.NOCONNECTION);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."),
            GameSetting.GetLocalizedString("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."),
            PanelGeneralMessageScript.Category.NOCONNECTION);
        }
        else
        {
            string title = string.Empty;
            string message = string.Empty;
            WWWProcessorManager.GetErrorTitleAndMessage(statusType, out title, out message);
            ZapRalbeMexUtility.ShowGameMessageBox(title, message);
        }
    }

    /// <summary>
    /// Sends the sign-up form. The email and password are first copied into the login inputs,
    /// because the success callback logs in straight away with http_ParentLogin, which reads those
    /// inputs.
    /// </summary>
    public void http_ParentSignUp()
    {
        string url = GameSetting.DOMAIN_NAME + "auth/sign-up";
        if (Attempt == 1)
        {
            url = GameSetting.DOMAIN_NAME + "auth/sign-up";
            Debug.Log(url);
        }

        Dictionary<string, string> details = new Dictionary<string, string>();


        // Checkbox state is sent as the strings "1" or "0".
        string t1, t2;
        if (Tick1.activeSelf)
        {
            t1 = "1";
        }
        else
        {
            t1 = "0";
        }
        if (Tick2.activeSelf)
        {
            t2 = "1";
        }
        else
        {
            t2 = "0";
        }

        ParentLoginEmail.value = ParentSignUpEmail.value;
        ParentLoginPassword.value = ParentSignUpPassword.value;
        details.Add("name", ParentSignUpName.value);
        details.Add("email", ParentSignUpEmail.value);
        details.Add("password", ParentSignUpPassword.value);
        details.Add("is_marketing", t2);
        details.Add("is_agree_tos", t1);
        details.Add("country", ParentlblDropDownCountry.text);
        details.Add("register_from", "app-grade-1");
        details.Add("device_name", GameUtilZap.GetDeviceName());

        Dictionary<string, string> header = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);

        WWWProcessorManager.CallAPI(url, details, header, OnCompleteCallback_ParentSignUp, panelHTTPLoading, 60f);
    }
    /// <summary>
    /// On success: saves the parent email and resets the three slots to empty names with "0" stars
    /// and coins. justsignup is set so the profile fetch triggered by the automatic login stays on
    /// the main menu, and that login is then started.
    /// </summary>
    private void OnCompleteCallback_ParentSignUp(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        JsonResponse_ParentLogin response = new JsonResponse_ParentLogin();
        response = JsonConvert.DeserializeObject<JsonResponse_ParentLogin>(jsonString);

        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            Debug.Log("Sign Up Success with email " + ParentSignUpEmail.value);
            PanelParentSignUp.PlayReverse();
            SignUpComplete.PlayForward();
            SignUpCompleteUI.PlayForward();
            Tick1.SetActive(false);
            Tick2.SetActive(false);

            PlayerPrefs.SetString("ParentEmail", ParentSignUpEmail.value);
           

            ParentLoginEmail.value = ParentSignUpEmail.value;
            ParentLoginPassword.value = ParentSignUpPassword.value;

            profile1.SetProfile(string.Empty, "0", "0");
            profile2.SetProfile(string.Empty, "0", "0");
            profile3.SetProfile(string.Empty, "0", "0");
            justsignup = true;
            DeleteOrEditCheck = false;
            Advertisement.PlayForward();
            http_ParentLogin();

        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
        {
            panelGeneralMessage.show(response.status,
                response.message,
                PanelGeneralMessageScript.Category.WARNING);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"),
            GameSetting.GetLocalizedString("You are currently offline."),
            PanelGeneralMessageScript.Category.NOCONNECTION);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."),
            GameSetting.GetLocalizedString("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."),
            PanelGeneralMessageScript.Category.NOCONNECTION);
        }
        else
        {
            string title = string.Empty;
            string message = string.Empty;
            WWWProcessorManager.GetErrorTitleAndMessage(statusType, out title, out message);
            ZapRalbeMexUtility.ShowGameMessageBox(title, message);
        }
    }

    /// <summary>
    /// Posts email, password and a fixed app version to sign-in. The same request serves the login
    /// button, the post-sign-up login and the credential re-check before an edit.
    /// </summary>
    public void http_ParentLogin()
    {
        string url = GameSetting.DOMAIN_NAME + "auth/sign-in";

        Dictionary<string, string> details = new Dictionary<string, string>();


        string t1, t2;
        if (Tick1.activeSelf)
        {
            t1 = "1";
        }
        else
        {
            t1 = "0";
        }
        if (Tick2.activeSelf)
        {
            t2 = "1";
        }
        else
        {
            t2 = "0";
        }

        details.Add("email", ParentLoginEmail.value);
        details.Add("password", ParentLoginPassword.value);
        details.Add("app_version", "v4.1.14");

        Dictionary<string, string> header = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);

        WWWProcessorManager.CallAPI(url, details, header, OnCompleteCallback_ParentLogin, panelHTTPLoading, 60f);
    }
    /// <summary>
    /// On success, stores the access token and the subscription retry key (as a string) and saves
    /// the email, then follows DeleteOrEditCheck. FAILED_WITH_ERROR always shows a fixed
    /// wrong-credentials message instead of the server text.
    /// </summary>
    private void OnCompleteCallback_ParentLogin(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        JsonResponse_ParentLogin response = new JsonResponse_ParentLogin();
        response = JsonConvert.DeserializeObject<JsonResponse_ParentLogin>(jsonString);

        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            Debug.Log("Login Success with email " + ParentLoginEmail.value);


            B2C_SeparatedAppsManager.SaveLoginAccessToken(response.data.access_token);

            B2C_IAP_DATA.SUBSCRIPTION_RETRY_KEY = response.data.subscription_retry_key.ToString();

            PlayerPrefs.SetString("ParentEmail", ParentLoginEmail.value);

            // DeleteOrEditCheck is set by EditProfile, where this login only re-checks the
            // parent's credentials, and cleared by the login button and a sign-up. That path opens
            // the create-profile panel with editprofile set, so the next CreateProfile call sends an
            // edit rather than a create.
            if (DeleteOrEditCheck == false)
            {
                // Normal login path: back to the main menu with the inputs cleared and the
                // profiles fetched with the new token.
                PanelMainMenu.PlayForward();
                PanelParentLogin.PlayReverse();
                PanelParentLoginUI.PlayReverse();
                ParentLoginEmail.value = string.Empty;
                ParentLoginPassword.value = string.Empty;
                http_GetAllProfiles();
                juststarted = false;
            }
            else
            {
                // Edit path: leaves the list and the edit popup, opens the create form in edit
                // mode and hides the enlarged profile, so the next CreateProfile sends
                // http_EditProfile.
                PanelProfileList.PlayReverse();
                PanelEditProfile.PlayReverse();
                PanelCreateProfile.PlayForward();
                EditProfileConfirmation.PlayReverse();
                ActivateOrDecativateBGforCharacter();
                editprofile = true;
                selectedprofile.gameObject.SetActive(false);
                ParentLoginEmail.value = string.Empty;
                ParentLoginPassword.value = string.Empty;
            }

        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Something's missing..."),
            GameSetting.GetLocalizedString("We can't find that email or password in our records. Make sure you've put it in correctly!"),
            PanelGeneralMessageScript.Category.WARNING);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"),
            GameSetting.GetLocalizedString("You are currently offline."),
            PanelGeneralMessageScript.Category.NOCONNECTION);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_UNAUTHORISED)
        {
            panelGeneralMessage.show(response.status, response.message, PanelGeneralMessageScript.Category.WARNING);
        }
        else
        {
            string title = string.Empty;
            string message = string.Empty;
            WWWProcessorManager.GetErrorTitleAndMessage(statusType, out title, out message);
            ZapRalbeMexUtility.ShowGameMessageBox(title, message);
        }
    }

    public void http_GetAllProfiles()
    {
        string url = GameSetting.DOMAIN_NAME + "players";
        if (Attempt == 1)
        {
            url = GameSetting.DOMAIN_NAME + "players";
            Debug.Log(url);
        }

        Dictionary<string, string> details = new Dictionary<string, string>();

        Dictionary<string, string> header = B2C_SeparatedAppsManager.GetApiRequestHeadersWithCurrentAuthorization(WWWProcessor.RequestMethodType.GET);

        WWWProcessorManager.CallAPI(url, header, OnCompleteCallback_GetAllProfiles, panelHTTPLoading, 60f);
    }
    /// <summary>
    /// Clears all three slots, then fills them in response order. Index i goes to slot i+1, so two
    /// profiles fill profile1 and profile2 and leave profile3 empty; the response is expected to
    /// hold no more than three.
    /// </summary>
    private void OnCompleteCallback_GetAllProfiles(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        ParentProfileResponse response = new ParentProfileResponse();
        response = JsonConvert.DeserializeObject<ParentProfileResponse>(jsonString);

        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            Debug.Log("get profile done");

            clearprofiles();

            int length = response.data.profiles.Length;

            // This local list hides the field of the same name and exists only to map a response
            // index to a slot.
            List<SappProfile> profilelist = new List<SappProfile>();
            profilelist.Add(profile1);
            profilelist.Add(profile2);
            profilelist.Add(profile3);

            for (int i = 0; i < length; i++)
            {
                profilelist[i].profiledetails = response.data.profiles[i];
                profilelist[i].SetProfile(profilelist[i].profiledetails.display_name, profilelist[i].profiledetails.stars.ToString(), profilelist[i].profiledetails.coins.ToString());
            }

            // Opens the profile screen only after a plain login; a fetch at startup or right after
            // sign-up leaves the main menu in place.
            if (juststarted == false && justsignup == false)
            {
                ClickMainMenuPlayButton();
            }
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
        {
            panelGeneralMessage.show(response.status,
                response.message,
                PanelGeneralMessageScript.Category.WARNING);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
        {
            panelGeneralMessage.show(response.status, response.message, PanelGeneralMessageScript.Category.WARNING);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_UNAUTHORISED)
        {
            panelGeneralMessage.show(response.status, response.message, PanelGeneralMessageScript.Category.WARNING);
        }
        else
        {

            ProfilesAnim.gameObject.SetActive(true);
            ProfilesAnim.Play("PlayerProfileIN", 0, 0.0f);
            PanelMainMenu.PlayReverse();
            PanelParentLogin.PlayReverse();
            PanelParentLoginUI.PlayReverse();

            string title = string.Empty;
            string message = string.Empty;
            WWWProcessorManager.GetErrorTitleAndMessage(statusType, out title, out message);
            ZapRalbeMexUtility.ShowGameMessageBox(title, message);
        }
    }

    /// <summary>
    /// Checks in the selected profile using the current token header; on success the callback
    /// stores the day's login reward and loads the game.
    /// </summary>
    public void http_ProfileCheckIn()
    {
        string url = GameSetting.DOMAIN_NAME + "students/check-in";

        Dictionary<string, string> header = B2C_SeparatedAppsManager.GetApiRequestHeadersWithCurrentToken(WWWProcessor.RequestMethodType.GET);

        WWWProcessorManager.CallAPI(url, header, OnCompleteCallback_ProfileCheckIn, panelHTTPLoading, 60f);
    }
    private void OnCompleteCallback_ProfileCheckIn(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        JsonResponse_ProfileCheckIn response = new JsonResponse_ProfileCheckIn();
        response = JsonConvert.DeserializeObject<JsonResponse_ProfileCheckIn>(jsonString);

        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            // A reward day of 0 means nothing is stored, and keys from earlier check-ins keep
            // their values.
            if (response.data.login_reward.day == 0)
            {
            }
            else
            {
                string currentgamecode;
                currentgamecode = PlayerPrefs.GetString("X-game-code");
                // Keys are the stored game code with a suffix, so a code "G1" gives "G1loginday"
                // and "G1loginreward".
                currentgamecode += "loginday";
                PlayerPrefs.SetInt(currentgamecode, response.data.login_reward.day);

                currentgamecode = PlayerPrefs.GetString("X-game-code");
                currentgamecode += "loginreward";
                // Only one reward amount is kept and coins take priority: coins 0 with energy 5
                // stores 5, and both 0 stores 0.
                if (response.data.login_reward.coins > 0)
                {
                    PlayerPrefs.SetInt(currentgamecode, response.data.login_reward.coins);
                }
                else if (response.data.login_reward.energy > 0)
                {
                    PlayerPrefs.SetInt(currentgamecode, response.data.login_reward.energy);
                }
                else
                {
                    currentgamecode = PlayerPrefs.GetString("X-game-code");
                    currentgamecode += "loginreward";
                    PlayerPrefs.SetInt(currentgamecode, 0);
                }
            }

            // Sets login mode before LoadGame so the loaded scene starts in logged-in mode.
            UserProfileManager.SetCurrentPlayerLoginMode(UserProfileManager.PlayerLoginMode.LOGIN_MODE);
            LoadGame();

        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
        {
            panelGeneralMessage.show(response.status,
                response.message,
                PanelGeneralMessageScript.Category.WARNING);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"),
            GameSetting.GetLocalizedString("You are currently offline."),
            PanelGeneralMessageScript.Category.NOCONNECTION);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."),
            GameSetting.GetLocalizedString("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."),
            PanelGeneralMessageScript.Category.NOCONNECTION);
        }
        else
        {
            string title = string.Empty;
            string message = string.Empty;
            WWWProcessorManager.GetErrorTitleAndMessage(statusType, out title, out message);
            ZapRalbeMexUtility.ShowGameMessageBox(title, message);
        }
    }

    /// <summary>
    /// Creates a profile named from InputCreateProfileName; the reply carries the whole updated
    /// profile list.
    /// </summary>
    public void http_CreateProfile()
    {
        string url = GameSetting.DOMAIN_NAME + "player/create";
        if (Attempt == 1)
        {
            url = GameSetting.DOMAIN_NAME + "player/create";
            Debug.Log(url);
        }

        Dictionary<string, string> details = new Dictionary<string, string>();
        details.Add("display_name", InputCreateProfileName.value);

        Dictionary<string, string> header = B2C_SeparatedAppsManager.GetApiRequestHeadersWithCurrentAuthorization(WWWProcessor.RequestMethodType.POST);

        WWWProcessorManager.CallAPI(url, details, header, OnCompleteCallback_CreateProfile, panelHTTPLoading, 60f);
    }
    private void OnCompleteCallback_CreateProfile(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        ParentProfileResponse response = new ParentProfileResponse();
        response = JsonConvert.DeserializeObject<ParentProfileResponse>(jsonString);

        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            Debug.Log("create profile done");

            InputCreateProfileName.value = string.Empty;

            // Refills the slots from the returned list, as in the fetch callback.
            clearprofiles();

            int length = response.data.profiles.Length;

            List<SappProfile> profilelist = new List<SappProfile>();
            profilelist.Add(profile1);
            profilelist.Add(profile2);
            profilelist.Add(profile3);
            for (int i = 0; i < length; i++)
            {
                profilelist[i].profiledetails = response.data.profiles[i];
                profilelist[i].SetProfile(profilelist[i].profiledetails.display_name, profilelist[i].profiledetails.stars.ToString(), profilelist[i].profiledetails.coins.ToString());

                //Save currently selected profile data.
                B2C_SeparatedAppsManager.SetCurrentSelectedProfile(profilelist[i].profiledetails);
            }
            PanelKidProfile.PlayReverse();
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
        {
            panelGeneralMessage.show(response.status,
                response.message,
                PanelGeneralMessageScript.Category.WARNING);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"),
            GameSetting.GetLocalizedString("You are currently offline."),
            PanelGeneralMessageScript.Category.NOCONNECTION);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."),
            GameSetting.GetLocalizedString("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."),
            PanelGeneralMessageScript.Category.NOCONNECTION);
        }
        else
        {
            string title = string.Empty;
            string message = string.Empty;
            WWWProcessorManager.GetErrorTitleAndMessage(statusType, out title, out message);
            ZapRalbeMexUtility.ShowGameMessageBox(title, message);
        }
    }

    /// <summary>
    /// Fetches the currently selected profile; on success the reply is only logged.
    /// </summary>
    public void http_GetSpecificProfile()
    {
        string url = GameSetting.DOMAIN_NAME + "player/get";
        if (Attempt == 1)
        {
            url = GameSetting.DOMAIN_NAME + "player/get";
            Debug.Log(url);
        }

        Dictionary<string, string> header = B2C_SeparatedAppsManager.GetApiRequestHeadersWithCurrentAuthorizationAndToken(WWWProcessor.RequestMethodType.GET);

        WWWProcessorManager.CallAPI(url, header, OnCompleteCallback_GetSpecificProfile, panelHTTPLoading, 60f);
    }
    private void OnCompleteCallback_GetSpecificProfile(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        ParentProfileResponse response = new ParentProfileResponse();
        response = JsonConvert.DeserializeObject<ParentProfileResponse>(jsonString);

        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            Debug.Log("get specific profile done");
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
        {
            panelGeneralMessage.show(response.status,
                response.message,
                PanelGeneralMessageScript.Category.WARNING);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
        {
            panelGeneralMessage.show(response.status, response.message, PanelGeneralMessageScript.Category.WARNING);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_UNAUTHORISED)
        {
            panelGeneralMessage.show(response.status, response.message, PanelGeneralMessageScript.Category.WARNING);
        }
        else
        {
            string title = string.Empty;
            string message = string.Empty;
            WWWProcessorManager.GetErrorTitleAndMessage(statusType, out title, out message);
            ZapRalbeMexUtility.ShowGameMessageBox(title, message);
        }
    }

    /// <summary>
    /// Sends no body; the request carries only the authorization and token headers. The reply holds
    /// the remaining profiles.
    /// </summary>
    public void http_DeleteProfile()
    {
        string url = GameSetting.DOMAIN_NAME + "player/delete";
        if (Attempt == 1)
        {
            url = GameSetting.DOMAIN_NAME + "player/delete";
            Debug.Log(url);
        }

        Dictionary<string, string> header = B2C_SeparatedAppsManager.GetApiRequestHeadersWithCurrentAuthorizationAndToken(WWWProcessor.RequestMethodType.GET);

        WWWProcessorManager.CallAPI(url, header, OnCompleteCallback_DeleteProfile, panelHTTPLoading, 60f);
    }
    /// <summary>
    /// On success: clears the slots, moves the delete popup to its done step, empties the
    /// credential inputs and refills the slots from the returned list in index order.
    /// </summary>
    private void OnCompleteCallback_DeleteProfile(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        ParentProfileResponse response = new ParentProfileResponse();
        response = JsonConvert.DeserializeObject<ParentProfileResponse>(jsonString);

        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            Debug.Log("delete profile done");
            clearprofiles();
            DeleteProfileDone.PlayForward();
            DeleteProfileConfirmation.PlayReverse();
            ParentDeleteProfileEmail.value = string.Empty;
            ParentDeleteProfilePassword.value = string.Empty;

            int i;
            int length = response.data.profiles.Length;

            List<SappProfile> profilelist = new List<SappProfile>();
            profilelist.Add(profile1);
            profilelist.Add(profile2);
            profilelist.Add(profile3);

            for (i = 0; i < length; i++)
            {
                profilelist[i].profiledetails = response.data.profiles[i];
                profilelist[i].SetProfile(profilelist[i].profiledetails.display_name, profilelist[i].profiledetails.stars.ToString(), profilelist[i].profiledetails.coins.ToString());
            }
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
        {
            panelGeneralMessage.show(response.status,
                response.message,
                PanelGeneralMessageScript.Category.WARNING);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"),
            GameSetting.GetLocalizedString("You are currently offline."),
            PanelGeneralMessageScript.Category.NOCONNECTION);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."),
            GameSetting.GetLocalizedString("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."),
            PanelGeneralMessageScript.Category.NOCONNECTION);
        }
        else
        {
            // For unclassified failures, sends the delete popup back to its first step before
            // showing the error box.
            ResetDeleteProfileFlow();

            string title = string.Empty;
            string message = string.Empty;
            WWWProcessorManager.GetErrorTitleAndMessage(statusType, out title, out message);
            ZapRalbeMexUtility.ShowGameMessageBox(title, message);
        }
    }

    /// <summary>
    /// Sends a PUT with the new name from the same input used for creating, so the edit form reuses
    /// the create panel.
    /// </summary>
    public void http_EditProfile()
    {
        string url = GameSetting.DOMAIN_NAME + "player/edit";
        if (Attempt == 1)
        {
            url = GameSetting.DOMAIN_NAME + "player/edit";
            Debug.Log(url);
        }

        Dictionary<string, string> details = new Dictionary<string, string>();
        details.Add("display_name", InputCreateProfileName.value);

        Dictionary<string, string> header = B2C_SeparatedAppsManager.GetApiRequestHeadersWithCurrentAuthorizationAndToken(WWWProcessor.RequestMethodType.PUT);

        WWWProcessorManager.CallAPI(url, details, header, OnCompleteCallback_EditProfile, panelHTTPLoading, 60f);
    }
    /// <summary>
    /// On success: closes the form, shows the new name in ProfileName2, clears the edit flag and
    /// updates the slots. Every failure path also calls ResetEditProfileFlow, which returns the
    /// popup to its first step after 0.3 s.
    /// </summary>
    private void OnCompleteCallback_EditProfile(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        ParentProfileResponse response = new ParentProfileResponse();
        response = JsonConvert.DeserializeObject<ParentProfileResponse>(jsonString);

        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            response = JsonConvert.DeserializeObject<ParentProfileResponse>(jsonString);

            Debug.Log("edit success");

            PanelCreateProfile.PlayReverse();
            ActivateOrDecativateBGforCharacter();
            ProfileName2.text = InputCreateProfileName.value;
            InputCreateProfileName.value = string.Empty;
            editprofile = false;
            EditProfileDone.PlayForward();
            PanelEditProfile.PlayForward();
            EditProfileNotification.gameObject.SetActive(false);

            // Indexes 0 to 2 are read without a length check, so the returned list is expected to
            // have three entries; null entries leave their slot unchanged.
            if (response.data.profiles[0] != null) { profile1.profiledetails = response.data.profiles[0]; profile1.SetProfile(profile1.profiledetails.display_name, profile1.profiledetails.stars.ToString(), profile1.profiledetails.coins.ToString()); }
            if (response.data.profiles[1] != null) { profile2.profiledetails = response.data.profiles[1]; profile2.SetProfile(profile2.profiledetails.display_name, profile2.profiledetails.stars.ToString(), profile2.profiledetails.coins.ToString()); }
            if (response.data.profiles[2] != null) { profile3.profiledetails = response.data.profiles[2]; profile3.SetProfile(profile3.profiledetails.display_name, profile3.profiledetails.stars.ToString(), profile3.profiledetails.coins.ToString()); }
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
        {
            panelGeneralMessage.show(response.status,
                response.message,
                PanelGeneralMessageScript.Category.WARNING);
            ResetEditProfileFlow();
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"),
            GameSetting.GetLocalizedString("You are currently offline."),
            PanelGeneralMessageScript.Category.NOCONNECTION);
            ResetEditProfileFlow();
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."),
            GameSetting.GetLocalizedString("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."),
            PanelGeneralMessageScript.Category.NOCONNECTION);
            ResetEditProfileFlow();
        }
        else
        {
            string title = string.Empty;
            string message = string.Empty;
            WWWProcessorManager.GetErrorTitleAndMessage(statusType, out title, out message);
            ZapRalbeMexUtility.ShowGameMessageBox(title, message);
            ResetEditProfileFlow();
        }
    }


    #endregion

    /// <summary>
    /// Button behind the create form; an empty name is rejected. Otherwise editprofile decides
    /// between creating and editing the selected profile.
    /// </summary>
    public void CreateProfile()
    {
        if (InputCreateProfileName.value == string.Empty)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
            GameSetting.GetLocalizedString("Name cannot be empty."),
            PanelGeneralMessageScript.Category.WARNING);
            return;
        }
        if (editprofile == false)
        {
            // The confirmation label shows the name before the request is sent, whatever the
            // request's outcome.
            ConfirmProfileNameLbl.text = InputCreateProfileName.value;
            http_CreateProfile();
        }
        else if (editprofile == true)
        {
            // In edit mode the done popup is shown and the flag cleared at once, without waiting
            // for the reply; the callback repeats those steps on success.
            http_EditProfile();
            editprofile = false;
            EditProfileDone.PlayForward();
            PanelEditProfile.PlayForward();
            EditProfileNotification.gameObject.SetActive(false);
        }
        else
        {
            PanelProfileList.PlayForward();
        }
    }

    /// <summary>
    /// Closes the delete panel only while the first notification popup is fully open at scale (1,
    /// 1); during the confirm or done steps the button does nothing.
    /// </summary>
    public void BackButtonDeleteProfile()
    {
        if (DeleteProfileNotification.transform.localScale.x == 1)
        {
            if (DeleteProfileNotification.transform.localScale.y == 1)
            {
                PanelDeleteProfile.PlayReverse();
            }
        }
    }
    /// <summary>
    /// Stops every coroutine on this behaviour, such as a pending background toggle or menu
    /// animation, so a delayed step from an earlier screen cannot run after the back sequence.
    /// </summary>
    public void BackButtonSelectProfile()
    {
        StopAllCoroutines();
        StartCoroutine(BackSelectProfile());
    }
    /// <summary>
    /// Blanks all three slots with empty strings, unlike sign-up, which writes "0" stars and coins.
    /// </summary>
    public void clearprofiles()
    {
        profile1.SetProfile(string.Empty, string.Empty, string.Empty);
        profile2.SetProfile(string.Empty, string.Empty, string.Empty);
        profile3.SetProfile(string.Empty, string.Empty, string.Empty);
    }
    /// <summary>
    /// Works out the current screen from tween positions. From the create form it returns to the
    /// list. From the existing-player view it returns to the list and puts the slots back at y 345,
    /// -105 and -550. Otherwise it plays the exit clip and shows the main menu after 0.9 s.
    /// </summary>
    public IEnumerator BackSelectProfile()
    {
        // Unity's Vector3 equality only allows a tiny tolerance, so these checks match only once
        // the tweens have reached their end values.
        if (PanelProfileList.transform.localPosition == PanelProfileList.from && PanelCreateProfile.transform.localPosition == PanelCreateProfile.to)
        {
            ProfilesTransition.Play("ProfileDeselect", 0, 0.0f);
            yield return new WaitForSeconds(0.1f);
            PanelProfileList.PlayForward();
            PanelCreateProfile.PlayReverse();
            ActivateOrDecativateBGforCharacter();
        }
        else if (ExistingPlayerSelect.transform.localPosition == ExistingPlayerSelect.to)
        {
            ProfilesTransition.Play("ProfileDeselect", 0, 0.0f);
            yield return new WaitForSeconds(0.1f);
            ExistingPlayerSelect.PlayReverse();
            profile1.transform.localPosition = new Vector3(0, 345, 0);
            profile2.transform.localPosition = new Vector3(0, -105, 0);
            profile3.transform.localPosition = new Vector3(0, -550, 0);
            PanelProfileList.PlayForward();
        }
        else
        {
            ProfilesAnim.enabled = true;
            ProfilesAnim.Play("PlayerProfileOut");
            yield return new WaitForSeconds(0.9f);
            PanelMainMenu.PlayForward();
        }
        yield return null;
    }
    /// <summary>
    /// Copies the chosen slot's visible labels into the enlarged profile; with profilenum outside 1
    /// to 3 it keeps its old content but the select animation still plays.
    /// </summary>
    public void SelectProfile()
    {
        if (profilenum == 1)
        {
            selectedprofile.gameObject.SetActive(true);
            selectedprofile.SetProfile(profile1.LblName.text, profile1.LblStars.text, profile1.lblCoins.text);
        }
        else if (profilenum == 2)
        {
            selectedprofile.gameObject.SetActive(true);
            selectedprofile.SetProfile(profile2.LblName.text, profile2.LblStars.text, profile2.lblCoins.text);
        }
        else if (profilenum == 3)
        {
            selectedprofile.gameObject.SetActive(true);
            selectedprofile.SetProfile(profile3.LblName.text, profile3.LblStars.text, profile3.lblCoins.text);
        }

        ProfilesTransition.Play("ProfileSelect", 0, 0.0f);

    }

    #region Delete Profile Animation
    /// <summary>
    /// Returns the delete popup to its first step and hides both warnings.
    /// </summary>
    public void ResetDeleteProfileFlow()
    {
        DeleteProfileNotification.PlayForward();
        DeleteProfileConfirmation.PlayReverse();
        DeleteProfileDone.PlayReverse();
        WarningDeleteEmail.SetActive(false);
        WarningDeletePassword.SetActive(false);
    }


    /// <summary>
    /// Shows a warning for each empty field, then continues only if the typed email equals the
    /// saved ParentEmail and the password is non-empty. The slot name is recorded for the done
    /// message before the request is sent.
    /// </summary>
    public void DeleteProfile()
    {
        if (ParentDeleteProfileEmail.value == string.Empty)
        {
            WarningDeleteEmail.SetActive(true);
            WarningDeleteEmail.GetComponentInParent<TweenPosition>().ResetToBeginning();
            WarningDeleteEmail.GetComponentInParent<TweenPosition>().PlayForward();
        }
        else
        {
            WarningDeleteEmail.SetActive(false);
        }

        if (ParentDeleteProfilePassword.value == string.Empty)
        {
            WarningDeletePassword.SetActive(true);
            WarningDeletePassword.GetComponentInParent<TweenPosition>().ResetToBeginning();
            WarningDeletePassword.GetComponentInParent<TweenPosition>().PlayForward();
        }
        else
        {
            WarningDeletePassword.SetActive(false);
        }

        if (ParentDeleteProfileEmail.value == PlayerPrefs.GetString("ParentEmail") && ParentDeleteProfileEmail.value != string.Empty && ParentDeleteProfilePassword.value != string.Empty)
        {
            if (profilenum == 1)
            {
                DeletedProfileName.text = profile1.LblName.text;
            }
            else if (profilenum == 2)
            {
                DeletedProfileName.text = profile2.LblName.text;
            }
            else if (profilenum == 3)
            {
                DeletedProfileName.text = profile3.LblName.text;
            }
            http_DeleteProfile();
        }
        else
        {
            // The same message covers every failure of the check above, including an empty
            // password.
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
            "Invalid Email",
            PanelGeneralMessageScript.Category.WARNING);
        }
    }


    /// <summary>
    /// Slides the delete and edit buttons of all three slots back out.
    /// </summary>
    public void ClearDeleteProfileButton()
    {
        profile1.DeleteProfileButtonTWPos.PlayReverse();
        profile2.DeleteProfileButtonTWPos.PlayReverse();
        profile3.DeleteProfileButtonTWPos.PlayReverse();
        profile1.EditProfileButtonTWPos.PlayReverse();
        profile2.EditProfileButtonTWPos.PlayReverse();
        profile3.EditProfileButtonTWPos.PlayReverse();
    }

    /// <summary>
    /// Starts filling the gate bar while the player holds.
    /// </summary>
    public void HoldingToForgetProfile()
    {
        ParentGateFillbar.PlayForward();
    }
    /// <summary>
    /// If the bar is not full, restores the 3-second 0-to-1 fill, because
    /// ReleaseHoldToForgetProfile rewrites from, to and duration. A full bar counts as a finished
    /// hold: it is emptied, the gate closes and parent login opens.
    /// </summary>
    public void ResetHoldToForgetProfile()
    {
        if (ParentGateFillbar.transform.localScale.x < 1)
        {
            ParentGateFillbar.duration = 3f;
            ParentGateFillbar.from = new Vector3(0, 1, 1);
            ParentGateFillbar.to = new Vector3(1, 1, 1);
            ParentGateFillbar.ResetToBeginning();

        }
        else if (ParentGateFillbar.transform.localScale.x == 1)
        {
            ParentGateFillbar.transform.localScale = new Vector3(0, 1, 1);
            ParentGateFillbar.ResetToBeginning();
            ParentGate.PlayReverse();
            PanelParentLogin.PlayForward();
            PanelParentLoginUI.PlayForward();

        }
    }

    /// <summary>
    /// On early release, retargets the same tween to shrink quickly from its current scale to zero,
    /// so the next hold starts empty.
    /// </summary>
    public void ReleaseHoldToForgetProfile()
    {
        if (ParentGateFillbar.transform.localScale.x < 1)
        {
            ParentGateFillbar.duration = 0.05f;
            ParentGateFillbar.from = ParentGateFillbar.transform.localScale;
            ParentGateFillbar.to = new Vector3(0, 1, 1);
            ParentGateFillbar.PlayForward();
        }
    }
    #endregion

    #region Edit Profile Animation
    /// <summary>
    /// Re-checks parent credentials before editing. The typed email must match the saved one, and
    /// the credentials are copied into the login inputs. DeleteOrEditCheck is set so the login
    /// callback opens the edit form instead of the main menu.
    /// </summary>
    public void EditProfile()
    {
        if (ParentEditeProfileEmail.value == string.Empty)
        {
            WarningEditEmail.SetActive(true);
            WarningEditEmail.GetComponentInParent<TweenPosition>().ResetToBeginning();
            WarningEditEmail.GetComponentInParent<TweenPosition>().PlayForward();
        }
        else
        {
            WarningEditEmail.SetActive(false);
        }

        if (ParentEditProfilePassword.value == string.Empty)
        {
            WarningEditPassword.SetActive(true);
            WarningEditPassword.GetComponentInParent<TweenPosition>().ResetToBeginning();
            WarningEditPassword.GetComponentInParent<TweenPosition>().PlayForward();
        }
        else
        {
            WarningEditPassword.SetActive(false);
        }

        if (ParentEditeProfileEmail.value == PlayerPrefs.GetString("ParentEmail") && ParentEditeProfileEmail.value != string.Empty && ParentEditProfilePassword.value != string.Empty)
        {
            ParentLoginEmail.value = ParentEditeProfileEmail.value;
            ParentLoginPassword.value = ParentEditProfilePassword.value;
            if (profilenum == 1)
            {
                ProfileName1.text = profile1.LblName.text;
            }
            else if (profilenum == 2)
            {
                ProfileName1.text = profile2.LblName.text;
            }
            else if (profilenum == 3)
            {
                ProfileName1.text = profile3.LblName.text;
            }
            DeleteOrEditCheck = true;
            http_ParentLogin();
        }
        else
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
            "Invalid Email",
           PanelGeneralMessageScript.Category.WARNING);
        }
    }

    /// <summary>
    /// Resets the edit popup through a coroutine after a 0.3 s delay, used by each failure path of
    /// the edit callback.
    /// </summary>
    public void ResetEditProfileFlow()
    {
        StartCoroutine(ResetEfitProfileFlowCorr());
    }

    public IEnumerator ResetEfitProfileFlowCorr()
    {
        yield return new WaitForSeconds(0.3f);
        WarningEditEmail.SetActive(false);
        WarningEditPassword.SetActive(false);
        // The notification is set active again because both edit paths deactivate it when the done
        // popup is shown.
        EditProfileNotification.gameObject.SetActive(true);
        EditProfileNotification.PlayForward();
        EditProfileConfirmation.PlayReverse();
        EditProfileDone.PlayReverse();
        ParentEditeProfileEmail.value = string.Empty;
        ParentEditProfilePassword.value = string.Empty;
    }
    #endregion


    /// <summary>
    /// Hides every validation warning in the scene and collapses the delete confirmation popup.
    /// </summary>
    public void clearwarnings()
    {
        WarningLoginEmail.SetActive(false);
        WarningLoginPassword.SetActive(false);
        WarningSignUpEmail.SetActive(false);
        WarningSignUpPassword.SetActive(false);
        WarningSignUpConfirmPassowrd.SetActive(false);
        WarningDeleteEmail.SetActive(false);
        WarningDeletePassword.SetActive(false);
        WarningEditEmail.SetActive(false);
        WarningEditPassword.SetActive(false);
        WarningForgotmPassowrd.SetActive(false);

        DeleteProfileConfirmation.PlayReverse();
    }



    /// <summary>
    /// Toggles a tick; its active state is what sign-up reads as the terms and marketing choices.
    /// </summary>
    public void checkbox(GameObject tick)
    {
        if (tick.activeSelf)
        {
            tick.SetActive(false);
        }
        else
        {
            tick.SetActive(true);
        }
    }

    /// <summary>
    /// Enables the next input before selecting it, then moves focus there.
    /// </summary>
    public void NextInput(UIInput input1, UIInput input2)
    {
        input2.enabled = true;
        input1.RemoveFocus();
        input2.isSelected = true;
    }

    /// <summary>
    /// Saves the stored access token again, then picks the scene. A GuidedTutorialInt value of 1
    /// for the current game code loads Hub; a missing key reads as 0 and loads Hub_Intro.
    /// </summary>
    public void LoadGame()
    {
        B2C_SeparatedAppsManager.SaveLoginAccessToken(PlayerPrefs.GetString("LoginAccessToken"));

        string currentgamecode = PlayerPrefs.GetString("X-game-code");
        currentgamecode += "GuidedTutorialInt";

        if (PlayerPrefs.GetInt (currentgamecode) != 1) {
            SceneTransition.Instance.LoadScene ("Hub_Intro");
        } else {
            SceneTransition.Instance.LoadScene("Hub");
        }
        
    }

    /// <summary>
    /// Shows the country dropdown only while the sign-up panel's alpha is exactly 1, so it stays
    /// hidden while the panel fades in or out.
    /// </summary>
    private void Update()
    {
        if (PanelParentSignUp.value == 1)
        {
            dropdowncountry.SetActive(true);
        }
        else
        {
            dropdowncountry.SetActive(false);
        }

    }

    /// <summary>
    /// Writes the local profile list as JSON under persistentDataPath; the savefile folder must
    /// already exist, because File.WriteAllText does not create it.
    /// </summary>
    public void SaveFile()
    {
        Save save = new Save();
        save.profiles = profile;
        File.WriteAllText(Application.persistentDataPath + "/savefile/profiles.list", JsonUtility.ToJson(save));
        Debug.Log(Application.persistentDataPath);
    }

    /// <summary>
    /// A missing file leaves the current list unchanged.
    /// </summary>
    public void LoadFile()
    {
        if (File.Exists(Application.persistentDataPath + "/savefile/profiles.list"))
        {
            string json = File.ReadAllText(Application.persistentDataPath + "/savefile/profiles.list");
            Save save = JsonUtility.FromJson<Save>(json);
            profile = save.profiles;
        }
    }

    #region Force Update Related.
    /// <summary>
    /// When an update is required, only stops the premium content check and goes no further.
    /// Otherwise Chinese locks the screen and prepares the font bundle first, and any other
    /// language goes straight to OnSelectedLanguageReady.
    /// </summary>
    private void OnForceUpdateVersionCheckerComplete(bool needToUpdate)
    {
        if (needToUpdate)
        {
            //Just wait for app killed. Do not progress anything lefts. Save resource.
            AssetBundleDownloader.Instance.InterruptCheckingForLatestPremiumContent();
        }
        else
        {
            //Only chinese version have font loading.
            if (GameUtilZap.GetSelectedLanguageCode() == "zh-CN")
            {
                // The label is parented under the loading panel with worldPositionStays false, so
                // it keeps its local layout inside that panel.
                labelObjectOfUpdatingFont = Instantiate(Resources.Load("Prefabs/Label_UpdatingFont")) as GameObject;
                if (labelObjectOfUpdatingFont != null)
                    labelObjectOfUpdatingFont.transform.SetParent(panelHTTPLoading.transform, false);

                //Show whole screen lock.
                panelHTTPLoading.SetActive(true);

                FontAssetBundleManager.Instance.Initialize(OnFontInitialized);
            }
            else
            {
                OnSelectedLanguageReady();
            }
        }
    }
    /// <summary>
    /// Removes the loading lock. A failed initialize falls back to downloading the font; a success
    /// refreshes all localized text and continues.
    /// </summary>
    private void OnFontInitialized(bool success)
    {
        Debug.Log("On Font Initialized: " + success);

        //Enable interaction. Remove lock.
        if (labelObjectOfUpdatingFont != null)
            Destroy(labelObjectOfUpdatingFont);

        panelHTTPLoading.SetActive(false);

        if (!success)
        {
            FontAssetBundleManager.Instance.DownloadChineseFont(OnFontDownloaded);
        }
        else
        {
            FontAssetBundleManager.Instance.RefreshAllLocalizedText();

            OnSelectedLanguageReady();
        }
    }
    /// <summary>
    /// Continues to OnSelectedLanguageReady even when the download fails; text is only refreshed
    /// after a successful download.
    /// </summary>
    private void OnFontDownloaded(bool success)
    {
        Debug.Log("On Font Downloaded: " + success);

        if (success)
            FontAssetBundleManager.Instance.RefreshAllLocalizedText();

        OnSelectedLanguageReady();
    }
    private void OnSelectedLanguageReady()
    {
    }

    /// <summary>
    /// Passes both callbacks, so a language switch goes through the same initialize-then-download
    /// chain as startup.
    /// </summary>
    public void ClickToSelectLanguageOfChinese()
    {
        //Prepare the moon set ball. Which is the concrete font file for Chinese.
        FontAssetBundleManager.Instance.SelectLanguageOfChinese(OnFontInitialized, OnFontDownloaded);
    }
    #endregion

    #region Parent Login Response
    /// <summary>
    /// Newtonsoft.Json matches JSON keys to these property names, so renaming a property breaks the
    /// mapping. status and message fill the error popups, and data holds the token on success.
    /// </summary>
    public class JsonResponse_ParentLogin
    {
        public JsonResponse_ParentLogin() { }

        public string status { get; set; }
        public string message { get; set; }
        public JsonResponse_ParentLoginData data { get; set; }
    }
    public class JsonResponse_ParentLoginData
    {
        public JsonResponse_ParentLoginData() { }

        public string access_token { get; set; }
        /// <summary>
        /// Read as an int and turned into a string before it is stored in B2C_IAP_DATA.
        /// </summary>
        public int subscription_retry_key { get; set; }
    }
    #endregion

    #region Profile Check In Response
    /// <summary>
    /// Reply to the profile check-in; only data.login_reward is read, plus status and message for
    /// errors.
    /// </summary>
    public class JsonResponse_ProfileCheckIn
    {
        public JsonResponse_ProfileCheckIn() { }

        public string status { get; set; }
        public string message { get; set; }
        public JsonResponse_ProfileCheckIn_Data data { get; set; }
    }
    public class JsonResponse_ProfileCheckIn_Data
    {
        public JsonResponse_ProfileCheckIn_Data() { }

        public JsonResponse_ProfileCheckIn_Data_LoginReward login_reward { get; set; }
    }
    /// <summary>
    /// day of 0 means no reward; otherwise coins is used when positive, then energy.
    /// </summary>
    public class JsonResponse_ProfileCheckIn_Data_LoginReward
    {
        public JsonResponse_ProfileCheckIn_Data_LoginReward() { }

        public int day { get; set; }
        public int coins { get; set; }
        public int energy { get; set; }
    }
    #endregion
}
