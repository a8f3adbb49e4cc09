/*
 * Drives the parent portal screen: once Starting runs, it fetches the parent's student profiles
 * and builds a card for each one. From there the parent can create a new profile or claim an
 * anonymous game code, edit the generated credentials, log in as a selected student, or restore
 * profiles tied to store receipts. Every server call goes through WWWProcessorManager.CallAPI with
 * a callback that branches on the response status, and the create and login requests retry against
 * a second and third domain through the shared Attempt counter. The temp fields carry ids, grade
 * and name from a create, claim or select step to the later edit or login request, so that step
 * must run first. A successful login writes credentials to PlayerPrefs, may register the profile
 * with StudentManager, and loads the next scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Facebook.Unity.Example;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// A MonoBehaviour holding the portal's UI references and request state. Its public methods are
/// entry points callable from outside, and each http_ method pairs with an OnCompleteCallback_
/// method of the same suffix that receives its result.
/// </summary>
public class NewParentPortalManager : MonoBehaviour
{
    /// <summary>
    /// Receives a profile through AddProfileFromParentPortal when a portal login succeeds and that
    /// profile's user id is not already in the local profile list.
    /// </summary>
    [SerializeField] private ProfileLogin StudentManager;
    /// <summary>
    /// Its parent username and password inputs are cleared once the student list loads
    /// successfully.
    /// </summary>
    [SerializeField] private ParentManager ParentManager;

    /// <summary>
    /// When set, overrideParentID replaces the PlayerPrefs value X-Parent-Id in the X-user-id
    /// header of the list, create and claim requests, and Starting switches lblDEV on.
    /// </summary>
    [Header("DEV THINGS")] [SerializeField]
    private bool isOverrideParentID;

    [SerializeField] private string overrideParentID;
    /// <summary>
    /// When set, overrideReceipt replaces whatever receipt the store restore produced before the
    /// restore request is built; it also switches lblDEV on.
    /// </summary>
    [SerializeField] private bool isOverrideReceipt;
    [SerializeField] private string overrideReceipt;

    /// <summary>
    /// Passed to the CallAPI calls other than the anonymous check, and also switched on directly
    /// before the student list refresh and the restore flow; the restore failure paths switch it
    /// off themselves.
    /// </summary>
    [SerializeField] public GameObject panelHTTPLoading;

    /// <summary>
    /// Scroll view over gridListOfStudent; its position and clip offset are reset before each
    /// refresh and it is disabled when the parent has no profiles.
    /// </summary>
    [SerializeField] private UIScrollView scrollViewListOfStudent;
    [SerializeField] private GameObject CreateProfileBtn;

    [SerializeField] public GameObject gridListOfStudent;

    [SerializeField] private PanelGeneralMessageScript panelGeneralMessage;


    [SerializeField] private UIInput inputStudentName;
    [SerializeField] private UIInput inputStudentInitial;

    [SerializeField] private UIPopupList popupListGrade;
    [SerializeField] private UIPopupList popupListAge;

    [SerializeField] private PanelGeneralMessageScript panelCreatedProfile;

    /// <summary>
    /// A single card reused to display the credentials of a profile just created or claimed, and
    /// updated again after a successful username and password edit.
    /// </summary>
    [SerializeField] private StudentCard createdSingleStudentCard;
    /// <summary>
    /// Template cloned once for each game profile returned by the students request.
    /// </summary>
    [SerializeField] private StudentCard StudentCardPrefab;

    [SerializeField] private GameObject panelCreateNewProfile;

    /// <summary>
    /// Banner revealed by the anonymous check when the saved old game code belongs to an anonymous
    /// user; lblExistingGameCode holds that code and is later posted as student_id when claiming.
    /// </summary>
    [SerializeField] private GameObject bannerExistingGameCode;
    [SerializeField] private UILabel lblExistingGameCode;


    /// <summary>
    /// Quick claim form opened from the banner or from ClaimSelectedProfile; its grade and age are
    /// read from plain labels rather than popup lists.
    /// </summary>
    [SerializeField] public GameObject panelCreatedProfileQuick;
    [SerializeField] private UIInput inputStudentName_Quick;
    [SerializeField] private UIInput inputStudentInitial_Quick;
    [SerializeField] private UILabel popupListGrade_Quick;
    [SerializeField] private UILabel popupListAge_Quick;

    /// <summary>
    /// Two tweens that swap the create form between its name page and its grade and age page:
    /// playing both forward moves to page two, and reversing both returns to page one.
    /// </summary>
    [SerializeField] private UITweener panelCreateProfilePage1;
    [SerializeField] private UITweener panelCreateProfilePage2;

    [SerializeField] private UITweener panelCreateProfilePage1_Quick;
    [SerializeField] private UITweener panelCreateProfilePage2_Quick;

    /// <summary>
    /// Restore list filled after a receipt-based restore and emptied at the start of each restore.
    /// </summary>
    [SerializeField] private UIScrollView scrollViewListOfRestoreProfiles;
    [SerializeField] private GameObject gridRestoreList;
    [SerializeField] private GameObject lblNothingToRestore;

    /// <summary>
    /// The colliders on these buttons are turned off while a create or claim request is in flight
    /// and turned back on at the top of the matching callback.
    /// </summary>
    [SerializeField] private GameObject btnCreateProfile;
    [SerializeField] private GameObject btnCreateProfile_Quick;

    [SerializeField] private GameObject panelSelectingProfile;
    /// <summary>
    /// Card in the selection panel that holds the chosen profile's username and password; the login
    /// request and its callback read the credentials from here.
    /// </summary>
    [SerializeField] private SingleStudentCardScript selectedProfile;

    [SerializeField] private GameObject lblWelcomeMessage;

    [SerializeField] private GameObject btnNewProfile;

    [SerializeField] private UILabel lblWelcomeMessage1;

    [SerializeField] private UILabel lblWelcomeMessage2;

    [SerializeField] private UILabel lblWelcomeMessage3;

    [SerializeField] private UILabel addProfileLabel;

    [SerializeField] private GameObject lblDEV;

    [SerializeField] private GameObject PanelParentPortal;

    [SerializeField] private TweenPosition ParentLogInTweenPos;

    [SerializeField] private GameObject ParentAddProfile;

    [SerializeField] private GameObject PanelEditprofile;

    [SerializeField] private UIInput InputNewUsername;

    [SerializeField] private UIInput InputNewPassword;

    [SerializeField] private GameObject PanelProfileCreated;

    /// <summary>
    /// These five tweens toggle between the created-profile view with an edit option and the view
    /// shown after an edit; the create callback sets their scales directly and the edit callback
    /// plays them.
    /// </summary>
    [SerializeField] private TweenScale NoEditProfileBtn;

    [SerializeField] private TweenScale EditProfileMessage1;

    [SerializeField] private TweenScale EditProfileMessage2;

    [SerializeField] private TweenScale EditProfileBtn;

    [SerializeField] private TweenScale DoneCreateAndEditBtn;

    /// <summary>
    /// Practice-mode panel, opened instead of a server login when the device is offline or when the
    /// login request reports offline.
    /// </summary>
    [SerializeField] private GameObject panelEnterPracticeMode;

    [SerializeField] public UILabel ProfileLoginUsernamelbl;

    [SerializeField] private UILabel RestoreAccountLbl1;

    /// <summary>
    /// Scratch state filled by selectingProfile, the create callback or the claim flow, and read by
    /// the edit request and the login callback. tempname and tempinitial are set only by create and
    /// claim, so an edit sends whatever those two last held.
    /// </summary>
    private string tempID;
    private string tempUserID;
    private string tempgrade;
    private string tempname;
    private string tempinitial;
    private string tempAvatarName;
    private string tempOrigin;

    /// <summary>
    /// When true, the next successful student list shows the account-ready message once and then
    /// clears the flag.
    /// </summary>
    public bool newuser;
    /// <summary>
    /// caller counts the cards that started their own login during the last list build;
    /// refreshMainScreen zeroes both counters.
    /// </summary>
    public int caller = 0;
    public int finisher = 0;

    /// <summary>
    /// Store restore helper; its OnRestoreComplete delegate is pointed at GoogleRestoreReturned for
    /// one restore and cleared afterwards.
    /// </summary>
    public PurchaseSubscription IAPObj;

    /// <summary>
    /// Last parsed students response, replaced on every list callback whatever the status.
    /// </summary>
    private JsonResponse_ParentListOfStudent jsonStudentProfiles;

    /// <summary>
    /// Avatar id supplied by ClaimSelectedProfile and shown on the created card after a claim; an
    /// empty value or 999 is swapped for 6 at that point.
    /// </summary>
    private string _selectedAvatarID;
    /// <summary>
    /// Restore receipt string, set from the store result or from the override; null means no
    /// receipt has been gathered.
    /// </summary>
    private string _receipt = null;

    /// <summary>
    /// Locally saved profile record, serialized through SaveFile and LoadFile. The login callback
    /// matches UserID against the server's profile id to decide whether the profile still needs
    /// registering.
    /// </summary>
    [Serializable]
    public class userprofile
    {
        public string UserID;
        public string ParentID;
        public string UserName;
        public string Password;
        public string Grade;
        public string Origin;
        public string AvatarId;
        public bool Remember;
        public bool Canremember;

        /// <summary>
        /// Copies each argument into the field of the same meaning; the Avatar parameter lands in
        /// AvatarId.
        /// </summary>
        public userprofile(string userid, string parentid, string username, string password, string grade,
            string Avatar, string origin, bool remember, bool canremember)
        {
            UserID = userid;
            ParentID = parentid;
            UserName = username;
            Password = password;
            Grade = grade;
            AvatarId = Avatar;
            Origin = origin;
            Remember = remember;
            Canremember = canremember;
        }

        /// <summary>
        /// Changes only the Remember flag and leaves Canremember untouched.
        /// </summary>
        public void rememberpassword(bool a)
        {
            Remember = a;
        }
    }

    /// <summary>
    /// Root object of the JSON save file; it wraps the profile list so that the list serializes as
    /// a named property.
    /// </summary>
    [Serializable] public class Save
    {
        public List<userprofile> profiles = new List<userprofile>();
    }

    /// <summary>
    /// Locally saved profiles, replaced wholesale by LoadFile and written out by SaveFile; the
    /// login callback scans this list for a matching user id.
    /// </summary>
    private List<userprofile> profile = new List<userprofile>();
    private List<Profile> profilelist = new List<Profile>();

    /// <summary>
    /// Server selector shared by the create and login requests: 1 uses DOMAIN_NAME, 2 uses
    /// PROCESSING_DOMAIN_NAME and 3 uses BACKUP_DOMAIN_NAME. The failure callbacks step it up, and
    /// clickCreateProfile sets it back to 1.
    /// </summary>
    private int Attempt = 1;

    /// <summary>
    /// Localizes the restore explanation text once, when the component starts.
    /// </summary>
    void Start()
    {
        RestoreAccountLbl1.text =
            GameSetting.GetLocalizedString(
                "Here, you can view the details for Player Profiles with subscriptions tied to your Google account.");
    }

    /// <summary>
    /// Entry point that opens the portal. It syncs audio settings, shows the dev marker when an
    /// override is on, starts a fresh student list load through animCreatedNewStudent, and checks
    /// for a leftover old game code.
    /// </summary>
    public void Starting()
    {
        AudioSettingManager.SetUpAllToFollowAudioSettings();
        if (isOverrideReceipt || isOverrideParentID)
        {
            lblDEV.SetActive(true);
        }
        else
        {
            lblDEV.SetActive(false);
        }

        // Starts from an empty response object so jsonStudentProfiles is non-null before the first
        // list callback arrives.
        jsonStudentProfiles = new JsonResponse_ParentListOfStudent();
        panelHTTPLoading.SetActive(true);
        StartCoroutine(animCreatedNewStudent());
        checkIfHaveGameCode();
    }

    public void ParentLogOut()
    {
        StartCoroutine(ParentLogOutRoutine());
    }

    /// <summary>
    /// Plays the login tween forward, waits 0.3 s for it to finish, then hides the portal panel;
    /// the list callback does the reverse when it opens the portal.
    /// </summary>
    public IEnumerator ParentLogOutRoutine()
    {
        ParentLogInTweenPos.PlayForward();
        yield return new WaitForSeconds(0.3f);
        PanelParentPortal.SetActive(false);
    }

    /// <summary>
    /// PlayerPrefs.GetString returns an empty string for a missing key, so the server is asked only
    /// when some code was stored.
    /// </summary>
    void checkIfHaveGameCode()
    {
        string _gamecode = PlayerPrefs.GetString("Old-X-game-code");
        if (_gamecode != string.Empty)
        {
            http_checkAnonymous();
        }
    }

    /// <summary>
    /// Sends GET check-user-type/&lt;code&gt; to the unversioned domain without a loading panel, so
    /// it runs quietly alongside the list load.
    /// </summary>
    public void http_checkAnonymous()
    {
        string _gamecode = PlayerPrefs.GetString("Old-X-game-code");
        string apiUrl = GameSetting.DOMAIN_NAME_NO_VERSION + "check-user-type/" + _gamecode;

        Debug.Log("GET url: " + apiUrl);

        Dictionary<string, string> headers =
            WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.GET);

        WWWProcessorManager.CallAPI(apiUrl, headers, OnCompleteCallback_checkAnonymous);
    }

    void OnCompleteCallback_checkAnonymous(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        JsonResponse_CheckAnonymous jsonResult = new JsonResponse_CheckAnonymous();
        switch (statusType)
        {
            case WWWProcessor.ResponseStatusType.SUCCESS:

                Debug.Log("POST Success");

                jsonResult = JsonConvert.DeserializeObject<JsonResponse_CheckAnonymous>(jsonString);

                // Only the anonymous user type shows the banner; any other answer, and every
                // failure status, leaves the banner hidden and shows no message.
                if (jsonResult.data.user_type == "anonymous")
                {
                    string _gamecode = PlayerPrefs.GetString("Old-X-game-code");
                    if (_gamecode != string.Empty)
                    {
                        bannerExistingGameCode.GetComponent<UITweener>().PlayForward();
                        lblExistingGameCode.text = _gamecode;
                    }
                }

                break;

            case WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR:

                Debug.Log("GET Failed");

                break;

            case WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE:

                break;

            case WWWProcessor.ResponseStatusType.FAILED_WITH_TECHNICAL_ISSUE:

                break;
        }
    }

    /// <summary>
    /// Shows a fixed confirmation message and nothing more; no request is made here.
    /// </summary>
    public void sendReport()
    {
        panelGeneralMessage.show("Report Sent !",
            "Thank you for contacting us, here is your report number as ref \n 093-040",
            PanelGeneralMessageScript.Category.GOOD);
    }

    /// <summary>
    /// Page-one gate of the create form. Both name and initial must be non-empty before page two
    /// opens, which is what allows http_createStudentProfile to take the first character of the
    /// initial.
    /// </summary>
    public void checkIsInputEmpty()
    {
        Debug.Log("Checking Input is empty or not");

        if (inputStudentName.value == string.Empty)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
                GameSetting.GetLocalizedString("Name cannot be empty."), PanelGeneralMessageScript.Category.WARNING);
            return;
        }

        if (inputStudentInitial.value == string.Empty)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
                GameSetting.GetLocalizedString("Initial cannot be empty."), PanelGeneralMessageScript.Category.WARNING);
            return;
        }

        // Playing both tweens forward moves the form to the grade and age page.
        panelCreateProfilePage1.PlayForward();
        panelCreateProfilePage2.PlayForward();

        TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_PORTAL, "Create Profile", "Submited FirstLastName");
    }

    /// <summary>
    /// The same gate for the quick claim form; it guarantees a non-empty initial for the Substring
    /// call in http_claimAnonymous.
    /// </summary>
    public void checkIsInputEmpty_Quick()
    {
        Debug.Log("Checking Input is empty or not");

        if (inputStudentName_Quick.value == string.Empty)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
                GameSetting.GetLocalizedString("Name cannot be empty."), PanelGeneralMessageScript.Category.WARNING);
            return;
        }

        if (inputStudentInitial_Quick.value == string.Empty)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
                GameSetting.GetLocalizedString("Initial cannot be empty."), PanelGeneralMessageScript.Category.WARNING);
            return;
        }

        panelCreateProfilePage1_Quick.PlayForward();
        panelCreateProfilePage2_Quick.PlayForward();

        TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_PORTAL, "Create Profile", "Submited FirstLastName");
    }

    public void backToMainMenu()
    {
        SceneTransition.Instance.LoadScene("#newlogin");
    }

    /// <summary>
    /// Page-two gate: age and grade must differ from their placeholders, which are compared as
    /// strings localized in the current language.
    /// </summary>
    public void clickCreateProfile()
    {
        print("popupListGrade.value : " + popupListGrade.value);

        if (popupListAge.value == null || popupListAge.value == GameSetting.GetLocalizedString("Select age"))
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
                GameSetting.GetLocalizedString("Please select your age."), PanelGeneralMessageScript.Category.WARNING);
            return;
        }

        if (popupListGrade.value == null || popupListGrade.value == GameSetting.GetLocalizedString("Select grade"))
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
                GameSetting.GetLocalizedString("Please select your grade."), PanelGeneralMessageScript.Category.WARNING);
            return;
        }

        // Disabled to block a second submit until OnCompleteCallback_createStudentProfile runs.
        btnCreateProfile.GetComponent<BoxCollider2D>().enabled = false;

        // Starts the retry chain on the primary domain.
        Attempt = 1;
        http_createStudentProfile();
    }

    public void clickedCreatedNewStudent()
    {
        StartCoroutine(animCreatedNewStudent());
    }

    /// <summary>
    /// Resets the list view and edit panel, removes the old cards, closes the created-profile
    /// popup, slides the create panel back, then reloads the list. Each 0.35 s wait lets the
    /// preceding tween finish before the next step starts.
    /// </summary>
    IEnumerator animCreatedNewStudent()
    {
        PanelEditprofile.SetActive(false);
        // A fixed layout is restored before the grid refills; the list callback moves the scroll
        // view again once it knows whether any profiles exist.
        scrollViewListOfStudent.transform.localPosition = new Vector3(-26f, 36f, 0f);
        scrollViewListOfStudent.GetComponent<UIPanel>().clipOffset = new Vector2(-7f, -207f);
        gridListOfStudent.transform.localPosition = new Vector3(0f, 420f, 0f);
        // Only children that carry a StudentCard component are destroyed, and other children stay.
        // Destroy takes effect at the end of the frame, so removal does not disturb the loop while
        // it iterates.
        foreach (Transform child in gridListOfStudent.transform)
        {
            if (child.GetComponent("StudentCard") != null)
            {
                Destroy(child.gameObject);
            }
        }

        panelCreatedProfile.close();
        yield return new WaitForSeconds(0.35f);

        panelCreateNewProfile.GetComponent<UITweener>().PlayReverse();
        yield return new WaitForSeconds(0.35f);

        refreshMainScreen();
    }

    /// <summary>
    /// Opens the quick claim form for the code already shown on the banner.
    /// </summary>
    public void clickedConvertFromBanner()
    {
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_PORTAL, "Profile Reclaim", "clickedConvertFromBanner");

        panelCreatedProfileQuick.GetComponent<UITweener>().PlayForward();
    }

    /// <summary>
    /// Labels stand in for the popups here, so both the short placeholder and the "Select" form
    /// count as unchosen; the "Select" form is what the label holds after a successful claim or
    /// restore resets it.
    /// </summary>
    public void claimExistingProfile()
    {
        if (popupListAge_Quick.text == GameSetting.GetLocalizedString("Age") || popupListAge_Quick.text == GameSetting.GetLocalizedString("Select age"))
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
                GameSetting.GetLocalizedString("Please select your age."), PanelGeneralMessageScript.Category.WARNING);
            return;
        }

        if (popupListGrade_Quick.text == GameSetting.GetLocalizedString("Grade") || popupListGrade_Quick.text == GameSetting.GetLocalizedString("Select grade"))
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
                GameSetting.GetLocalizedString("Please select your grade."), PanelGeneralMessageScript.Category.WARNING);
            return;
        }

        // Disabled until OnCompleteCallback_claimAnonymous runs, just as the create button is.
        btnCreateProfile_Quick.GetComponent<BoxCollider2D>().enabled = false;
        http_claimAnonymous();
    }

    /// <summary>
    /// Prepares a claim for a chosen code: the label becomes the student_id that
    /// http_claimAnonymous sends, and avatarID is kept for display once the claim succeeds.
    /// </summary>
    public void ClaimSelectedProfile(string gamecode, string avatarID)
    {
        panelCreatedProfileQuick.GetComponent<UITweener>().PlayForward();
        lblExistingGameCode.text = gamecode;
        _selectedAvatarID = avatarID;
    }

    /// <summary>
    /// Zeroes the card counters before the list request, so caller counts only the new cards.
    /// </summary>
    void refreshMainScreen()
    {
        finisher = 0;
        caller = 0;
        http_getStudentList();

        panelHTTPLoading.SetActive(true);
    }

    /// <summary>
    /// Opens the selection panel for a card and keeps its identity fields for the later login. The
    /// sprite goes to the second UI2DSprite found under the selected card, in hierarchy order with
    /// the card itself included.
    /// </summary>
    public void selectingProfile(string id, string userid, string username, string password, string grade,
        string avatarname, string origin, Sprite spr)
    {
        panelSelectingProfile.GetComponent<TweenAlpha>().PlayForward();

        selectedProfile.username = username;
        selectedProfile.password = password;
        selectedProfile.GetComponentsInChildren<UI2DSprite>()[1].sprite2D = spr;
        selectedProfile.updateUI();

        // Save Profile Information to temporary variable
        tempID = id;
        tempUserID = userid;
        tempgrade = grade;
        tempAvatarName = avatarname;
        tempOrigin = origin;
    }

    public void closeSelectedProfile()
    {
        panelSelectingProfile.GetComponent<TweenAlpha>().PlayReverse();
    }

    /// <summary>
    /// Stores the chosen credentials as the last login and as the game code before calling the
    /// server; the success callback writes the same keys again.
    /// </summary>
    public void clickedPlayWithThisProfile()
    {
        string username = selectedProfile.username;
        string password = selectedProfile.password;


        PlayerPrefs.SetString("LastLoginUsername", username);
        PlayerPrefs.SetString("LastLoginPassword", password);
        PlayerPrefs.SetString("X-game-code", username);
        print("username : " + username);

        TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_PORTAL,
            "Play from Parent Portal Username :" + username, "clicked");

        http_ProfileLogin();
    }

    /// <summary>
    /// Reverses the scale tween on the created-profile panel.
    /// </summary>
    public void canceledit()
    {
        PanelProfileCreated.GetComponent<TweenScale>().PlayReverse();
    }

    /// <summary>
    /// Shrinks the created-profile panel to zero scale over 0.3 s; the edit success callback
    /// restores its scale to 1.
    /// </summary>
    public void ClickEditBtn()
    {
        TweenScale.Begin(PanelProfileCreated, 0.3f, new Vector3(0, 0, 1));
    }

    /// <summary>
    /// Sends PUT students/&lt;tempID&gt;/edit with the new credentials plus the name, initial and
    /// grade kept from the last create or claim. tempID and tempUserID must already be set by that
    /// step or by selectingProfile.
    /// </summary>
    public void http_ChangeUsernameAndPassword()
    {
        string apiUrl = GameSetting.DOMAIN_NAME +
                        "students/" + tempID + "/edit";

        Dictionary<string, string> formElem = new Dictionary<string, string>();
        formElem.Add("username", InputNewUsername.value);
        formElem.Add("password", InputNewPassword.value);
        formElem.Add("first_name", tempname);
        formElem.Add("initial", tempinitial);
        formElem.Add("grade", tempgrade);

        // Headers are built from the currently logged-in game code, with the profile's own user id
        // added as X-user-id.
        Dictionary<string, string> headers =
            WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.PUT);
        headers.Add("X-user-id", tempUserID);

        WWWProcessorManager.CallAPI(apiUrl, formElem, headers, OnCompleteCallback_ChangeUsernameAndPassword,
            panelHTTPLoading);
    }

    /// <summary>
    /// A generic error from this request is shown as an already-taken username, and an unauthorised
    /// answer is shown as unknown credentials.
    /// </summary>
    void OnCompleteCallback_ChangeUsernameAndPassword(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        JsonResponse_StudentLogin jsonResult = new JsonResponse_StudentLogin();
        jsonResult = JsonConvert.DeserializeObject<JsonResponse_StudentLogin>(jsonString);

        switch (statusType)
        {
            case WWWProcessor.ResponseStatusType.SUCCESS:

                TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_PORTAL,
                    "Edit Username & Password", "Success with id" + tempID);

                // The card takes its values from the inputs, so it shows the credentials that were
                // sent rather than any values from the response.
                createdSingleStudentCard.username = InputNewUsername.value;
                createdSingleStudentCard.password = InputNewPassword.value;
                createdSingleStudentCard.updateUI();


                PanelEditprofile.SetActive(false);
                // Undoes the zero scale set by ClickEditBtn before the tweens run.
                PanelProfileCreated.transform.localScale = new Vector3(1, 1, 1);

                NoEditProfileBtn.PlayForward();
                EditProfileMessage1.PlayForward();
                EditProfileMessage2.PlayReverse();
                EditProfileBtn.PlayForward();
                DoneCreateAndEditBtn.PlayForward();

                break;

            case WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR:
                panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
                    GameSetting.GetLocalizedString(
                        "Sorry, that username has already been taken. Please create another one."),
                    PanelGeneralMessageScript.Category.WARNING);
                break;

            case WWWProcessor.ResponseStatusType.FAILED_WITH_UNAUTHORISED:
                panelGeneralMessage.show(GameSetting.GetLocalizedString("Something's missing..."),
                    GameSetting.GetLocalizedString(
                        "We can't find that username or password in our records. Make sure you've put it in correctly!"),
                    PanelGeneralMessageScript.Category.WARNING);
                break;

            case WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE:
                panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"),
                    GameSetting.GetLocalizedString("You are currently offline."),
                    PanelGeneralMessageScript.Category.NOCONNECTION);
                break;

            case WWWProcessor.ResponseStatusType.FAILED_WITH_TECHNICAL_ISSUE:
                panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."),
                    GameSetting.GetLocalizedString(
                        "We’re having trouble connecting you to our servers. Please check if your internet connection is stable."),
                    PanelGeneralMessageScript.Category.NOCONNECTION);
                break;
        }
    }

    /// <summary>
    /// Sends GET students with the parent id in X-user-id; that id comes from PlayerPrefs unless
    /// overridden.
    /// </summary>
    public void http_getStudentList()
    {
        string apiUrl = GameSetting.DOMAIN_NAME + "students";

        Dictionary<string, string> headers =
            WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.GET);

        if (isOverrideParentID)
        {
            headers.Add("X-user-id", overrideParentID);
        }
        else
        {
            headers.Add("X-user-id", PlayerPrefs.GetString("X-Parent-Id"));
        }

        WWWProcessorManager.CallAPI(apiUrl, headers, OnCompleteCallback_getStudentList, panelHTTPLoading);
    }

    void OnCompleteCallback_getStudentList(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        // Parsed before the status switch so the error branch can show the server's message.
        jsonStudentProfiles = JsonConvert.DeserializeObject<JsonResponse_ParentListOfStudent>(jsonString);

        switch (statusType)
        {
            case WWWProcessor.ResponseStatusType.SUCCESS:

                Debug.Log("POST Success");
                print("jsonStudentProfiles.data.game_profiles.Length : " + jsonStudentProfiles.data.game_profiles.Length);

                // An empty list shows the welcome text and labels the add entry for creating a
                // first profile.
                if (jsonStudentProfiles.data.game_profiles.Length > 0)
                {
                    lblWelcomeMessage.SetActive(false);
                    addProfileLabel.text = GameSetting.GetLocalizedString("Add New Profile");
                }
                else
                {
                    lblWelcomeMessage.SetActive(true);
                    addProfileLabel.text = GameSetting.GetLocalizedString("Create Profile");
                }

                // Unparents every current child, the add-profile entry included, so the grid holds
                // only what is added below.
                gridListOfStudent.transform.DetachChildren();

                foreach (var profile in jsonStudentProfiles.data.game_profiles)
                {
                    GameObject go = Instantiate(StudentCardPrefab.gameObject);

                    go.transform.parent = gridListOfStudent.transform;
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = Vector3.zero;

                    StudentCard studentCard = go.GetComponent<StudentCard>();

                    // Each card starts almost fully transparent.
                    studentCard.GetComponent<UI2DSprite>().alpha = 0.001f;

                    studentCard.avatarId = profile.avatar.id;
                    studentCard.username = profile.username;
                    studentCard.password = profile.password;
                    studentCard.gameCode = profile.student_id;

                    // Each card logs in on its own while the loading panel stays up; caller
                    // records how many of these logins were started.
                    studentCard.http_ProfileLogin();

                    panelHTTPLoading.SetActive(true);
                    caller++;
                    print("profile.student_id : " + profile.student_id);
                    studentCard.scrollViewTarget = scrollViewListOfStudent;

                    // A profile with no username is shown as an old game code card; otherwise it
                    // is shown as an updated username and password card.
                    if (profile.username == null)
                    {
                        studentCard.setIsOldGameCode();
                    }
                    else
                    {
                        studentCard.setTypeIsUpdatedUserNamePassword();
                    }

                    studentCard.updateUI();

                    print("profile.username : " + profile.username);
                    print("profile.avatarID : " + profile.avatar.id);
                }

                // Re-attached after the cards so it is last among the grid's children; the grid
                // then lays everything out.
                ParentAddProfile.transform.SetParent(gridListOfStudent.transform);
                gridListOfStudent.GetComponent<UIGrid>().Reposition();
                scrollViewListOfStudent.transform.localPosition = new Vector3(-26f, 37f, 0f);
                // With no profiles, the scroll view is disabled and moved from y 37 down to y
                // -172.
                if (jsonStudentProfiles.data.game_profiles.Length == 0)
                {
                    scrollViewListOfStudent.enabled = false;
                    scrollViewListOfStudent.transform.localPosition = new Vector3(-26f, -172f, 0f);
                }
                else
                {
                    scrollViewListOfStudent.enabled = true;
                }

                // newuser is consumed here, so the message appears only on the first successful
                // load after it is set.
                if (newuser)
                {
                    newuser = false;
                    Debug.Log("kkkkk");
                    panelGeneralMessage.show(GameSetting.GetLocalizedString("Your account is ready!"),
                        GameSetting.GetLocalizedString("Log in to create your first player profile!"),
                        PanelGeneralMessageScript.Category.GOOD);
                }

                // The reverse of ParentLogOutRoutine: the login tween slides back, the portal
                // opens, and the parent's login fields are wiped.
                ParentLogInTweenPos.PlayReverse();
                PanelParentPortal.SetActive(true);

                ParentManager.inputUsername_Parent.value = string.Empty;
                ParentManager.inputPassword_Parent.value = string.Empty;

                break;

            case WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR:

                Debug.Log("POST Failed");
                panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."),
                    GameSetting.GetLocalizedString(jsonStudentProfiles.message),
                    PanelGeneralMessageScript.Category.WARNING);

                break;

            case WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE:
                panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"),
                    GameSetting.GetLocalizedString("You are currently offline."),
                    PanelGeneralMessageScript.Category.NOCONNECTION);

                break;

            case WWWProcessor.ResponseStatusType.FAILED_WITH_TECHNICAL_ISSUE:
                panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."),
                    GameSetting.GetLocalizedString(
                        "We’re having trouble connecting you to our servers. Please check if your internet connection is stable."),
                    PanelGeneralMessageScript.Category.NOCONNECTION);
                break;
        }
    }

    /// <summary>
    /// Sends POST students/create to the domain chosen by Attempt; for any other Attempt value the
    /// DOMAIN_NAME default from the first assignment stays.
    /// </summary>
    public void http_createStudentProfile()
    {
        string apiUrl = GameSetting.DOMAIN_NAME + "students/create";
        if (Attempt == 1)
        {
            apiUrl = GameSetting.DOMAIN_NAME + "students/create";
        }
        else if (Attempt == 2)
        {
            apiUrl = GameSetting.PROCESSING_DOMAIN_NAME + "students/create";
        }
        else if (Attempt == 3)
        {
            apiUrl = GameSetting.BACKUP_DOMAIN_NAME + "students/create";
        }

        Dictionary<string, string> formElem = new Dictionary<string, string>();

        formElem.Add("first_name", inputStudentName.value);
        // Only the first character of the initial is sent and kept, so "Smith" becomes "S";
        // checkIsInputEmpty ensures the initial is not empty.
        formElem.Add("initial", inputStudentInitial.value.Substring(0, 1));
        tempname = inputStudentName.value;
        tempinitial = inputStudentInitial.value.Substring(0, 1);

        // The localized Kindergarten choice is sent as K; every other grade goes as the popup
        // text, so 3 stays 3. tempgrade keeps the same value for a later edit or login.
        if (popupListGrade.value == GameSetting.GetLocalizedString("Kindergarten"))
        {
            formElem.Add("grade", "K");
            tempgrade = "K";
        }
        else
        {
            formElem.Add("grade", popupListGrade.value);
            tempgrade = popupListGrade.value;
        }

        formElem.Add("age", popupListAge.value);

        Dictionary<string, string> headers =
            WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);

        if (isOverrideParentID)
        {
            headers.Add("X-user-id", overrideParentID);
        }
        else
        {
            headers.Add("X-user-id", PlayerPrefs.GetString("X-Parent-Id"));
        }

        WWWProcessorManager.CallAPI(apiUrl, formElem, headers, OnCompleteCallback_createStudentProfile,
            panelHTTPLoading);
    }

    /// <summary>
    /// Re-enables the create button first, then either fills the created card and edit view or
    /// walks the retry chain.
    /// </summary>
    void OnCompleteCallback_createStudentProfile(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        JsonResponse_ParentListOfStudent jsonResult = new JsonResponse_ParentListOfStudent();

        jsonResult = JsonConvert.DeserializeObject<JsonResponse_ParentListOfStudent>(jsonString);

        btnCreateProfile.GetComponent<BoxCollider2D>().enabled = true;

        switch (statusType)
        {
            case WWWProcessor.ResponseStatusType.SUCCESS:

                Debug.Log("POST Success");
                // A SUCCESS transport status whose body is not "success" changes nothing beyond
                // re-enabling the button.
                if (jsonResult.status == "success")
                {
                    TrackZapEvent.TrackEvent(
                        TrackZapEvent.Category.PARENT_PORTAL, "Create Student Profile", "Success");
                    // Every returned profile overwrites the same card, so the last one is the one
                    // the parent sees.
                    foreach (var profile in jsonResult.data.game_profiles)
                    {
                        createdSingleStudentCard.username = profile.username;
                        createdSingleStudentCard.password = profile.password;

                        if (profile.avatar != null)
                        {
                            createdSingleStudentCard.avatarId = profile.avatar.id;
                        }
                        else
                        {
                            // A profile without an avatar gets the id 999 on the card.
                            createdSingleStudentCard.avatarId = "999";
                        }
                        
                        createdSingleStudentCard.setTypeIsUpdatedUserNamePassword();
                        createdSingleStudentCard.updateUI();
                    }

                    panelCreatedProfile.show(GameSetting.GetLocalizedString("Player Profile Created!"),
                        GameSetting.GetLocalizedString("Your player will need these details to log in."),
                        PanelGeneralMessageScript.Category.GOOD);

                    // The form is cleared and both pages reversed, so the next creation starts
                    // from page one.
                    inputStudentInitial.value = string.Empty;
                    inputStudentName.value = string.Empty;

                    popupListGrade.value = GameSetting.GetLocalizedString("Select grade");
                    popupListAge.value = GameSetting.GetLocalizedString("Select age");

                    panelCreateProfilePage1.PlayReverse();
                    panelCreateProfilePage2.PlayReverse();


                    // AFTER USER CREATED PROFILE SUCCESSFULLY, SHOW METHOD TO CHANGE USERNAME AND PASSWORD ON PARENTS PORTAL.
                    tempUserID = jsonResult.data.game_profiles[0].user_id;
                    // The first returned profile's ids feed the optional edit request.
                    tempID = jsonResult.data.game_profiles[0].id;

                    PanelEditprofile.SetActive(true);
                    // Scales are set directly, without tweening, to the state the edit callback
                    // later animates from: edit button and first message visible, second message
                    // and done button hidden.
                    NoEditProfileBtn.transform.localScale = new Vector3(1, 1, 1);
                    EditProfileMessage1.transform.localScale = new Vector3(1, 1, 1);
                    EditProfileMessage2.transform.localScale = new Vector3(0, 0, 1);

                    EditProfileBtn.transform.localScale = new Vector3(1, 1, 1);
                    DoneCreateAndEditBtn.transform.localScale = new Vector3(0, 0, 1);

                    panelCreateProfilePage1.PlayReverse();
                    panelCreateProfilePage2.PlayReverse();
                }

                break;

            default:

                // Any non-success status retries: attempt 1 moves to the processing domain,
                // attempt 2 moves to the backup domain, and only a failure on attempt 3 reaches a
                // message. For example, three offline answers in a row produce a single offline
                // message after three requests.
                if (Attempt == 1)
                {
                    Attempt = 2;
                    http_createStudentProfile();
                }
                else if (Attempt == 2)
                {
                    Attempt = 3;
                    http_createStudentProfile();
                }
                else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
                {
                    Debug.Log("POST Failed");

                    // A teacher account is detected by matching this exact server message, and it
                    // gets its own text and tracking label.
                    if (jsonResult.message == "class_id is required if user role is teacher")
                    {
                        panelGeneralMessage.show(GameSetting.GetLocalizedString("Create Profile Error"),
                            GameSetting.GetLocalizedString(
                                "Oops! Teacher account detected! Please create profile thru the web."),
                            PanelGeneralMessageScript.Category.WARNING);

                        TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_PORTAL,
                            "Create Student Profile", "Failed-Teacher");
                    }
                    else
                    {
                        panelGeneralMessage.show(GameSetting.GetLocalizedString("Create Profile Error"),
                            GameSetting.GetLocalizedString(jsonResult.message),
                            PanelGeneralMessageScript.Category.WARNING);

                        TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_PORTAL,
                            "Create Student Profile", "Failed");
                    }
                }
                else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
                {
                    panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"),
                        GameSetting.GetLocalizedString("You are currently offline."),
                        PanelGeneralMessageScript.Category.NOCONNECTION);
                }
                else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TECHNICAL_ISSUE)
                {
                    panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."),
                        GameSetting.GetLocalizedString(
                            "We’re having trouble connecting you to our servers. Please check if your internet connection is stable."),
                        PanelGeneralMessageScript.Category.NOCONNECTION);
                }

                break;
        }
    }

    /// <summary>
    /// Sends POST claim/anonymous, which turns the code in lblExistingGameCode into a profile for
    /// the parent. Name, initial and grade are prepared as in http_createStudentProfile, but this
    /// request has no retry chain.
    /// </summary>
    public void http_claimAnonymous()
    {
        string apiUrl = GameSetting.DOMAIN_NAME + "claim/anonymous";

        Dictionary<string, string> formElem = new Dictionary<string, string>();

        formElem.Add("first_name", inputStudentName_Quick.value);
        formElem.Add("initial", inputStudentInitial_Quick.value.Substring(0, 1));

        if (popupListGrade_Quick.text == GameSetting.GetLocalizedString("Kindergarten"))
        {
            formElem.Add("grade", "K");
            tempgrade = "K";
        }
        else
        {
            formElem.Add("grade", popupListGrade_Quick.text);
            tempgrade = popupListGrade_Quick.text;
        }

        formElem.Add("age", popupListAge_Quick.text);
        // The code shown on the banner or set by ClaimSelectedProfile.
        formElem.Add("student_id", lblExistingGameCode.text);

        tempname = inputStudentName_Quick.value;
        tempinitial = inputStudentInitial_Quick.value.Substring(0, 1);

        Dictionary<string, string> headers =
            WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);

        if (isOverrideParentID)
        {
            headers.Add("X-user-id", overrideParentID);
        }
        else
        {
            headers.Add("X-user-id", PlayerPrefs.GetString("X-Parent-Id"));
        }

        WWWProcessorManager.CallAPI(apiUrl, formElem, headers, OnCompleteCallback_claimAnonymous, panelHTTPLoading);
    }

    void OnCompleteCallback_claimAnonymous(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        JsonResponse_ClaimProfile jsonResult = new JsonResponse_ClaimProfile();
        jsonResult = JsonConvert.DeserializeObject<JsonResponse_ClaimProfile>(jsonString);

        // Re-enabled before branching, whatever the outcome.
        btnCreateProfile_Quick.GetComponent<BoxCollider2D>().enabled = true;

        switch (statusType)
        {
            case WWWProcessor.ResponseStatusType.SUCCESS:

                Debug.Log("POST Success");

                TrackZapEvent.TrackEvent(
                    TrackZapEvent.Category.PARENT_PORTAL, "Profile Reclaim", "Success");

                createdSingleStudentCard.username = jsonResult.data.username;
                createdSingleStudentCard.password = jsonResult.data.password;
                
                //possible empty data
                if (_selectedAvatarID == string.Empty || _selectedAvatarID == "999")
                {
                    _selectedAvatarID = "6";
                }
                
                // The card receives the avatar id after an empty value or 999 has been replaced by
                // 6.
                createdSingleStudentCard.avatarId = _selectedAvatarID;
                createdSingleStudentCard.updateUI();

                // These ids let the parent edit the claimed profile's credentials straight away.
                tempID = jsonResult.data.id;
                tempUserID = jsonResult.data.user_id;

                panelCreatedProfile.show(GameSetting.GetLocalizedString("Player Profile Claimed!"),
                    GameSetting.GetLocalizedString("Your player will need these details to log in."),
                    PanelGeneralMessageScript.Category.GOOD);

                // The stored old code is overwritten with a marker, so later anonymous checks send
                // the marker instead of the claimed code.
                PlayerPrefs.SetString("Old-X-game-code", "OLD-GAME-CODE-CLAIMED");
                bannerExistingGameCode.SetActive(false);
                panelCreatedProfileQuick.GetComponent<UITweener>().PlayReverse();

                inputStudentName_Quick.value = string.Empty;
                inputStudentInitial_Quick.value = string.Empty;

                popupListGrade_Quick.text = GameSetting.GetLocalizedString("Select grade");
                popupListAge_Quick.text = GameSetting.GetLocalizedString("Select age");

                panelCreateProfilePage1_Quick.PlayReverse();
                panelCreateProfilePage2_Quick.PlayReverse();
                PanelEditprofile.SetActive(true);
                break;

            case WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR:

                Debug.Log("POST Failed");
                TrackZapEvent.TrackEvent(
                    TrackZapEvent.Category.PARENT_PORTAL, "Profile Reclaim", "Failed");
                panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."),
                    GameSetting.GetLocalizedString(jsonResult.message), PanelGeneralMessageScript.Category.WARNING);

                break;

            case WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE:
                panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"),
                    GameSetting.GetLocalizedString("You are currently offline."),
                    PanelGeneralMessageScript.Category.NOCONNECTION);
                break;

            case WWWProcessor.ResponseStatusType.FAILED_WITH_TECHNICAL_ISSUE:
                panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."),
                    GameSetting.GetLocalizedString(
                        "We’re having trouble connecting you to our servers. Please check if your internet connection is stable."),
                    PanelGeneralMessageScript.Category.NOCONNECTION);
                break;
        }
    }

    /// <summary>
    /// Sends POST auth/students/sign-in with the selected card's credentials and a fixed
    /// app_version to the domain picked by Attempt. An offline device skips the request and goes to
    /// practice mode with the username set as the current game code.
    /// </summary>
    public void http_ProfileLogin()
    {
        string apiUrl = GameSetting.DOMAIN_NAME + "auth/students/sign-in";
        if (Attempt == 1)
        {
            apiUrl = GameSetting.DOMAIN_NAME + "auth/students/sign-in";
            Debug.Log(apiUrl);
        }
        else if (Attempt == 2)
        {
            apiUrl = GameSetting.PROCESSING_DOMAIN_NAME + "auth/students/sign-in";
            Debug.Log(apiUrl);
        }
        else if (Attempt == 3)
        {
            apiUrl = GameSetting.BACKUP_DOMAIN_NAME + "auth/students/sign-in";
            Debug.Log(apiUrl);
        }

        // NOT CONNECTED TO INTERNET, PRACTICE MODE
        if (!GameSetting.isOnline())
        {
            ProfileLoginUsernamelbl.text = selectedProfile.username;
            UserProfileManager.SetCurrentLoggedInGameCode(selectedProfile.username);
            panelEnterPracticeMode.SetActive(true);
            panelEnterPracticeMode.GetComponent<TweenScale>().PlayForward();
        }
        else
        {
            Dictionary<string, string> formElem = new Dictionary<string, string>();

            formElem.Add("username", selectedProfile.username);
            formElem.Add("password", selectedProfile.password);
            formElem.Add("app_version", "v4.1.14");

            Dictionary<string, string> headers =
                WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);

            WWWProcessorManager.CallAPI(apiUrl, formElem, headers, OnCompleteCallback_ProfileLogin,
                panelHTTPLoading);
        }
    }

    /// <summary>
    /// The body is parsed only on success, so the failure branches never read the response.
    /// </summary>
    void OnCompleteCallback_ProfileLogin(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        JsonResponse_StudentLogin jsonStudent = new JsonResponse_StudentLogin();

        switch (statusType)
        {
            case WWWProcessor.ResponseStatusType.SUCCESS:

                jsonStudent = JsonConvert.DeserializeObject<JsonResponse_StudentLogin>(jsonString);

                Debug.Log("POST Success");

                TrackZapEvent.TrackEvent(
                    TrackZapEvent.Category.PARENT_PORTAL,
                    "Profile Login", "Success with username : " + selectedProfile.username
                );

                // On success the login is recorded as an authenticated student, the last-login
                // keys are rewritten, and the portal hand-off keys are removed.
                UserProfileManager.SetCurrentPlayerLoginMode(UserProfileManager.PlayerLoginMode.AuthStudent);

                PlayerPrefs.SetString("LastLoginUsername", selectedProfile.username);
                PlayerPrefs.SetString("LastLoginPassword", selectedProfile.password);
                PlayerPrefs.SetString("X-game-code", selectedProfile.username);

                PlayerPrefs.DeleteKey("StudentUsernameFromParentPortal");
                PlayerPrefs.DeleteKey("StudentPasswordFromParentPortal");
                PlayerPrefs.DeleteKey("StudentgradeFromParentPortal");
                PlayerPrefs.DeleteKey("IsFromParentPortal");

                // Registration with StudentManager happens only when no saved profile has a UserID
                // equal to the first game profile's id.
                bool isSameUserID = false;

                foreach (var profileitem in profile)
                {
                    Debug.Log(profileitem.UserName);
                    if (profileitem.UserID == jsonStudent.data.game_profile[0].id)
                    {
                        isSameUserID = true;
                    }
                }

                if (!isSameUserID)
                {
                    bool parenthasremember = false;
                    bool canparentremember = false;
                    if (jsonStudent.data.game_profile[0].user_role == "parent")
                    {
                        parenthasremember = true;
                        canparentremember = true;
                    }

                    // Registers the profile using the temp fields from selectingProfile together
                    // with the credentials from the selected card.
                    StudentManager.AddProfileFromParentPortal(tempID,
                        tempUserID,
                        selectedProfile.username,
                        selectedProfile.password,
                        tempgrade,
                        tempAvatarName,
                        tempOrigin);

                    Debug.Log("save inside list");
                }

                print("jsonStudent.data.game_profile.Length : " + jsonStudent.data.game_profile.Length);

                // The first name is stored when at least one game profile came back.
                if (jsonStudent.data.game_profile.Length > 0)
                {
                    PlayerPrefs.SetString("LastLoginFirstName", jsonStudent.data.game_profile[0].first_name);
                }
                else
                {
                    Debug.Log("Profile ID ERROR, GAME PROFILE LENGTH EMPTY");
                }


                Debug.Log(GameSetting.DOMAIN_NAME);
                // The login reward is read only when a second profile entry with a reward exists
                // and the domain contains "develop.", and coins take priority over energy. For
                // example, coins 50 stores 50 under the username plus "loginreward" and resets
                // both mission keys to "0"; coins 0 with energy 1 stores 1; both 0 stores 0 and
                // leaves the missions alone.
                if (jsonStudent.data.game_profile.Length > 1 && jsonStudent.data.game_profile[1].login_reward != null &&
                    GameSetting.DOMAIN_NAME.Contains("develop."))
                {
                    if (jsonStudent.data.game_profile[1].login_reward.coins != 0)
                    {
                        PlayerPrefs.SetInt(jsonStudent.data.game_profile[0].username + "loginreward",
                            jsonStudent.data.game_profile[1].login_reward.coins);
                        TrackZapEvent.TrackEvent(TrackZapEvent.Category.DAILY_BONUS,
                            "received login reward from api", "energy 0, coins " +
                                                             jsonStudent.data.game_profile[1].login_reward.coins);
                        PlayerPrefs.SetString("mission1_id&completed", "0");
                        PlayerPrefs.SetString("mission2_id&completed", "0");
                    }
                    else if (jsonStudent.data.game_profile[1].login_reward.energy != 0)
                    {
                        PlayerPrefs.SetInt(jsonStudent.data.game_profile[0].username + "loginreward",
                            jsonStudent.data.game_profile[1].login_reward.energy);
                        TrackZapEvent.TrackEvent(TrackZapEvent.Category.DAILY_BONUS,
                            "received login reward from api", "energy 1, coins 0");
                        PlayerPrefs.SetString("mission1_id&completed", "0");
                        PlayerPrefs.SetString("mission2_id&completed", "0");
                    }
                    else
                    {
                        PlayerPrefs.SetInt(jsonStudent.data.game_profile[0].username + "loginreward", 0);
                    }

                    // The reward day is stored as well, whichever branch ran.
                    PlayerPrefs.SetInt(jsonStudent.data.game_profile[0].username + "loginday",
                        jsonStudent.data.game_profile[1].login_reward.day);

                    Debug.Log(jsonStudent.data.game_profile[1].login_reward.coins);
                    Debug.Log(jsonStudent.data.game_profile[1].login_reward.energy);
                }

                // An avatar named "default" sends the player to avatar selection; any other name
                // goes to planet selection.
                if (jsonStudent.data.game_profile[0].avatar.name == "default")
                {
                    SceneTransition.Instance.LoadScene("AvatarSelectionV2");
                }
                else
                {
                    SceneTransition.Instance.LoadScene("PlanetSelectionMenuV3.1");
                }

                break;

            // Wrong credentials get a message and no retry.
            case WWWProcessor.ResponseStatusType.FAILED_WITH_UNAUTHORISED:
                Debug.Log("POST Failed");

                TrackZapEvent.TrackEvent(
                    TrackZapEvent.Category.PARENT_PORTAL,
                    "Student Login", "Failed with username : " + selectedProfile.username
                );

                panelGeneralMessage.show(GameSetting.GetLocalizedString("Something's missing..."),
                    GameSetting.GetLocalizedString(
                        "We can't find that username or password in our records. Make sure you've put it in correctly!"),
                    PanelGeneralMessageScript.Category.WARNING);

                break;

            // An offline answer opens practice mode and hides the loading panel without retrying.
            case WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE:
                panelEnterPracticeMode.gameObject.SetActive(true);
                panelEnterPracticeMode.GetComponent<TweenScale>().PlayForward();
                panelHTTPLoading.SetActive(false);
                ProfileLoginUsernamelbl.text = selectedProfile.username;
                break;

            // Other failures step Attempt from 1 to 2 to 3, as the create chain does; after the
            // third attempt the shared error text for the status is shown.
            default:
                if (Attempt == 1)
                {
                    Attempt = 2;
                    http_ProfileLogin();
                }
                else if (Attempt == 2)
                {
                    Attempt = 3;
                    http_ProfileLogin();
                }
                else
                {
                    string errorMessage = string.Empty;
                    string errorTitle = string.Empty;
                    WWWProcessorManager.GetErrorTitleAndMessage(statusType, out errorTitle, out errorMessage);
                    ZapRalbeMexUtility.ShowGameMessageBox(errorTitle, errorMessage);
                }

                break;
        }
    }

    // restore records

    public void ClickToRestoreProfiles()
    {
        // Starts a receipt restore: it shows the loading panel, empties the previous restore list,
        // hooks GoogleRestoreReturned, and asks the store helper to restore.
        Debug.Log("ClickedRestore");

        TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_PORTAL,
            "Restore POST", "Clicked Restore Button");

        panelHTTPLoading.SetActive(true);

        foreach (Transform child in gridRestoreList.transform)
        {
            Destroy(child.gameObject);
        }

        // Set before ClickToRestore so the callback is already in place whenever the helper
        // reports back.
        IAPObj.OnRestoreComplete = GoogleRestoreReturned;
        IAPObj.ClickToRestore();
    }

    /// <summary>
    /// Turns the restored transactions into one receipt string and sends it; with no transactions
    /// it shows a message and hides the loading panel. The hook is cleared on both paths, so the
    /// helper does not call back here again unless ClickToRestoreProfiles hooks it anew.
    /// </summary>
    public void GoogleRestoreReturned(List<PurchaseSubscription.RestoredTransactionData> receiptArr)
    {
        if (receiptArr.Count > 0)
        {
            print("receiptArr : " + receiptArr);
            string receipt = PurchaseSubscription.ConvertGoogleRestoredReceiptsToString(receiptArr);
            print("receipt : " + receipt);
            _receipt = receipt;
            print("_receipt : " + _receipt);
            http_restoreProfile();
        }
        else
        {
            Debug.Log("Error.ReceiptArr is Null");

            panelGeneralMessage.show(GameSetting.GetLocalizedString("Restore Profiles Error"),
                GameSetting.GetLocalizedString("No receipt found"),
                PanelGeneralMessageScript.Category.WARNING);

            panelHTTPLoading.SetActive(false);
        }

        IAPObj.OnRestoreComplete = null;
    }

    /// <summary>
    /// Sends POST restore/anonymous with the vendor google and the receipt; a null receipt stops
    /// before the request and shows a message instead.
    /// </summary>
    public void http_restoreProfile()
    {
        string apiUrl = GameSetting.DOMAIN_NAME + "restore/anonymous";

        Dictionary<string, string> formElem = new Dictionary<string, string>();
        string vendor = "google";
        // ALWAYS USE REAL DATA FROM RECEIPT OR ANYTHING ELSE..OVERRIDE IS UNDER YOUR OWN RISK, PLEASE GET EMPTY RECEIPT BY LEAVING IT BLANK
        if (isOverrideReceipt)
        {
            _receipt = overrideReceipt;
        }

        if (_receipt == null)
        {
            _receipt = "empty";
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"),
                GameSetting.GetLocalizedString("Your receipt are empty."), PanelGeneralMessageScript.Category.NOCONNECTION);
            panelHTTPLoading.SetActive(false);
            Debug.Log("HUHUHUHU");
            return;
        }

        print("Setting up _receipt : " + _receipt);

        formElem.Add("vendor", vendor);
        formElem.Add("receipt", _receipt);

        Debug.Log("WAAWAW");

        Dictionary<string, string> headers =
            WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);

        WWWProcessorManager.CallAPI(apiUrl, formElem, headers, OnCompleteCallback_restoreProfile, panelHTTPLoading);
    }

    void OnCompleteCallback_restoreProfile(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        JsonResponse_Restore jsonResult = new JsonResponse_Restore();
        jsonResult = JsonConvert.DeserializeObject<JsonResponse_Restore>(jsonString);

        switch (statusType)
        {
            case WWWProcessor.ResponseStatusType.SUCCESS:

                Debug.Log("POST Success");

                TrackZapEvent.TrackEvent(
                    TrackZapEvent.Category.PARENT_PORTAL, "Restore POST", "Return Successfully with values");

                // One card is built for each restored record, from the Resources prefab
                // singleStudentCard.
                foreach (var data in jsonResult.data)
                {
                    GameObject re_cell = (GameObject) Instantiate(Resources.Load("singleStudentCard"));

                    re_cell.transform.parent = gridRestoreList.transform;
                    re_cell.transform.localScale = Vector3.one;
                    re_cell.transform.localPosition = Vector3.zero;

                    SingleStudentCardScript eigCell = re_cell.GetComponent<SingleStudentCardScript>();

                    eigCell.avatarId = data.avatar_id;
                    eigCell.gameCode = data.student_id;
                    eigCell.scrollViewTarget = scrollViewListOfRestoreProfiles;
                    // An unclaimed record is shown as an old game code; a claimed one hides its
                    // credentials behind dashes and shows who claimed it.
                    if (string.IsNullOrEmpty(data.claimed))
                    {
                        eigCell.setIsOldGameCode();
                    }
                    else
                    {
                        eigCell.username = "-";
                        eigCell.password = "-";
                        eigCell.claimedBy = data.claimed;
                        eigCell.setTypeIsClaimedBy();
                    }

                    eigCell.updateUI();
                }

                gridRestoreList.GetComponent<UIGrid>().Reposition();
                lblNothingToRestore.SetActive(false);

                // The quick claim form is reset so that a claim started from a restored card
                // begins empty.
                inputStudentInitial_Quick.value = string.Empty;
                inputStudentName_Quick.value = string.Empty;

                popupListGrade_Quick.text = GameSetting.GetLocalizedString("Select grade");
                popupListAge_Quick.text = GameSetting.GetLocalizedString("Select age");

                break;

            // A generic error is only logged, and no message is shown to the user.
            case WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR:

                Debug.Log("POST Failed");

                break;

            case WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE:
                panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"),
                    GameSetting.GetLocalizedString("You are currently offline."),
                    PanelGeneralMessageScript.Category.NOCONNECTION);
                break;

            case WWWProcessor.ResponseStatusType.FAILED_WITH_TECHNICAL_ISSUE:
                panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."),
                    GameSetting.GetLocalizedString(
                        "We’re having trouble connecting you to our servers. Please check if your internet connection is stable."),
                    PanelGeneralMessageScript.Category.NOCONNECTION);
                break;
        }
    }

    // save
    public void SaveFile()
    {
        // Writes the profile list as JSON to savefile/profiles.list under persistentDataPath.
        // File.WriteAllText needs the savefile folder to exist already, and it replaces any
        // previous file.
        Save mysave = new Save();
        mysave.profiles = profile;
        File.WriteAllText(Application.persistentDataPath + "/savefile/profiles.list",
            JsonConvert.SerializeObject(mysave));

        Debug.Log(Application.persistentDataPath);
    }

    public void LoadFile()
    {
        // Loads the list back when the file exists. A JSON error or a null result keeps the
        // current list, and exceptions other than JsonException are not caught here.
        if (File.Exists(Application.persistentDataPath + "/savefile/profiles.list"))
        {
            try
            {
                Save savefile = JsonConvert.DeserializeObject<Save>(
                    File.ReadAllText(Application.persistentDataPath + "/savefile/profiles.list"));
                if (savefile != null)
                {
                    profile = savefile.profiles;
                }
            }
            catch (JsonException)
            {
            }
        }
    }
}
