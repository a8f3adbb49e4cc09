/*
 * Drives the parent portal screen. It fetches the parent's student profiles and builds one card
 * per profile, and it runs a two-page form that creates a new profile. It lets the parent claim an
 * anonymous game code as a named profile, and it restores anonymous profiles from store receipts.
 * Each server call goes through WWWProcessorManager.CallAPI with a callback that switches on
 * ResponseStatusType and parses the body with Newtonsoft into the JsonResponse_* classes at the
 * end. PlayerPrefs carries the parent id and the old game code in and the chosen login out, and
 * the banner's code label holds the code that a claim sends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using System.Linq;
using Newtonsoft.Json;

public class ParentPortalManager : MonoBehaviour
{
    #region Debug
    /// <summary>
    /// Start shows lblDEV when either override flag is set. isOverrideParentID replaces the
    /// X-user-id header on the list, create and claim requests, and isOverrideReceipt replaces the
    /// receipt in the restore request.
    /// </summary>
    [SerializeField]
    bool isOverrideParentID = false;
    [SerializeField]
    string overrideParentID;

    [SerializeField]
    bool isOverrideReceipt = false;
    [SerializeField]
    string overrideReceipt;

    [SerializeField]
    GameObject panelHTTPLoading;

    [SerializeField]
    UIScrollView scrollViewListOfStudent;
    [SerializeField]
    GameObject gridListOfStudent;
    [SerializeField]
    private PanelGeneralMessageScript panelGeneralMessage;

    [SerializeField]
    private UIInput inputStudentName;

    [SerializeField]
    private UIInput inputStudentInitial;

    [SerializeField]
    private UIPopupList popupListGrade;

    [SerializeField]
    private UIPopupList popupListAge;

    [SerializeField]
    private PanelGeneralMessageScript panelCreatedProfile;

    [SerializeField]
    private SingleStudentCardScript createdSingleStudentCard;

    [SerializeField]
    private GameObject panelCreateNewProfile;
    
    //EXISTING PROFILE
    [SerializeField]
    GameObject bannerExistingGameCode;
    [SerializeField]
    UILabel lblExistingGameCode;

    public GameObject panelCreatedProfileQuick;

    [SerializeField]
    private UIInput inputStudentName_Quick;

    [SerializeField]
    private UIInput inputStudentInitial_Quick;

    [SerializeField]
    private UIPopupList popupListGrade_Quick;

    [SerializeField]
    private UIPopupList popupListAge_Quick;


    [SerializeField]
    private UITweener panelCreateProfilePage1;

    [SerializeField]
    private UITweener panelCreateProfilePage2;

    [SerializeField]
    private UITweener panelCreateProfilePage1_Quick;

    [SerializeField]
    private UITweener panelCreateProfilePage2_Quick;

    //RESTORE
    [SerializeField]
    UIScrollView scrollViewListOfRestoreProfiles;
    [SerializeField]
    GameObject gridRestoreList;
    [SerializeField]
    GameObject lblNothingToRestore;

    [SerializeField]
    GameObject btnCreateProfile;
    [SerializeField]
    GameObject btnCreateProfile_Quick;


    [SerializeField]
    GameObject panelSelectingProfile;
    [SerializeField]
    SingleStudentCardScript selectedProfile;


    [SerializeField]
    GameObject lblWelcomeMessage;

    [SerializeField]
    GameObject btnNewProfile;

    [SerializeField]
    UILabel lblWelcomeMessage1;
    [SerializeField]
    UILabel lblWelcomeMessage2;
    [SerializeField]
    UILabel lblWelcomeMessage3;

    [SerializeField]
    UILabel  addProfileLabel;

    [SerializeField]
    GameObject lblDEV;

    
    #endregion

    public PurchaseSubscription IAPObj;

    /// <summary>
    /// Replaced whole by each student-list response; Start only seeds it with an empty object.
    /// </summary>
    JsonResponse_ParentListOfStudent jsonStudentProfiles;

    /// <summary>
    /// Avatar id stored by ClaimSelectedProfile and put on the success card after a claim; it keeps
    /// its last value from one claim to the next.
    /// </summary>
    string _selectedAvatarID;
    /// <summary>
    /// Receipt string built by GoogleRestoreReturned, or taken from the debug override, and posted
    /// by http_restoreProfile.
    /// </summary>
    string _receipt;

    // Use this for initialization
    void Start()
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

        jsonStudentProfiles = new JsonResponse_ParentListOfStudent();
        // Runs the same close-and-refresh coroutine used after a profile is created, so the first
        // student list is fetched after its two 0.35 s waits.
        StartCoroutine(animCreatedNewStudent());

        checkIfHaveGameCode();
    }

    void checkIfHaveGameCode()
    {
        // A non-empty stored game code triggers the user-type check, and an unset key reads as
        // empty and skips it. After a successful claim the key holds a marker string, which is
        // non-empty, so the check still runs with that marker as the code.
        string gamecode = PlayerPrefs.GetString("Old-X-game-code");

        if(gamecode != string.Empty)
        {
            http_checkAnonymous();
        }
    }

    public void http_checkAnonymous()
    {
        string gameCode = PlayerPrefs.GetString("Old-X-game-code");

        // Uses the unversioned domain, unlike the other endpoints here, with the game code as the
        // last path segment.
        string url = GameSetting.DOMAIN_NAME_NO_VERSION + "check-user-type/" + gameCode;
        Debug.Log("GET url: " + url);

        Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.GET);

        WWWProcessorManager.CallAPI(url, headers, OnCompleteCallback_checkAnonymous, panelHTTPLoading);
    }

    void OnCompleteCallback_checkAnonymous(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        JsonResponse_CheckAnonymous result = new JsonResponse_CheckAnonymous();

        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            Debug.Log("POST Success");

            // The body is parsed only on transport success; error, offline and timeout results
            // show nothing and leave the banner hidden.
            result = JsonConvert.DeserializeObject<JsonResponse_CheckAnonymous>(jsonString);

            // The banner slides in only when the server reports the code as anonymous and a code
            // is still stored in PlayerPrefs.
            if (result != null && result.data != null && result.data.user_type == "anonymous")
            {
                string oldCode = PlayerPrefs.GetString("Old-X-game-code");
                if (oldCode != string.Empty)
                {
                    bannerExistingGameCode.GetComponent<UITweener>().PlayForward();
                    lblExistingGameCode.text = oldCode;

                }
            }

        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
        {
            Debug.Log("GET Failed");
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE || statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
        {

        }
    }


    /// <summary>
    /// Shows a fixed thank-you message with a fixed reference; no request is made.
    /// </summary>
    public void sendReport()
    {
        panelGeneralMessage.show("Report Sent !", "Thank you for contacting us, here is your report number as ref \n 093-040", PanelGeneralMessageScript.Category.GOOD);
    }

    /// <summary>
    /// Checks page one of the create form: the name first, then the initial, stopping at the first
    /// empty field with a warning. Only when both are filled do the two page tweens play forward
    /// and the event get tracked.
    /// </summary>
    public void checkIsInputEmpty()
    {
        Debug.Log("Checking Input is empty or not");
        if (inputStudentName.value == string.Empty)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"), GameSetting.GetLocalizedString("Name cannot be empty."), PanelGeneralMessageScript.Category.WARNING);
            return;
        }
        if (inputStudentInitial.value == string.Empty)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"), GameSetting.GetLocalizedString("Initial cannot be empty."), PanelGeneralMessageScript.Category.WARNING);
            return;
        }

        panelCreateProfilePage1.PlayForward();
        panelCreateProfilePage2.PlayForward();
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_PORTAL, "Create Profile", "Submited FirstLastName");
    }

    /// <summary>
    /// Same check for page one of the claim form, using the _Quick inputs and tweens.
    /// </summary>
    public void checkIsInputEmpty_Quick()
    {
        Debug.Log("Checking Input is empty or not");
        if (inputStudentName_Quick.value == string.Empty)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"), GameSetting.GetLocalizedString("Name cannot be empty."), PanelGeneralMessageScript.Category.WARNING);
            return;
        }
        if (inputStudentInitial_Quick.value == string.Empty)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"), GameSetting.GetLocalizedString("Initial cannot be empty."), PanelGeneralMessageScript.Category.WARNING);
            return;
        }

        panelCreateProfilePage1_Quick.PlayForward();
        panelCreateProfilePage2_Quick.PlayForward();
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_PORTAL, "Create Profile", "Submited FirstLastName");
    }

    public void backToMainMenu()
    {
        // Leaves the portal for the '#newlogin' scene through the shared SceneTransition instance.
        SceneTransition.Instance.LoadScene("#newlogin");
    }

    public void clickCreateProfile()
    {
        print("popupListGrade.value : " + popupListGrade.value);
        // Age is checked before grade. An unpicked list holds the localized placeholder, and the
        // create callback writes that placeholder back, so both null and that text count as
        // missing.
        if (popupListAge.value == null || popupListAge.value == GameSetting.GetLocalizedString("Select age"))
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"), GameSetting.GetLocalizedString("Please select your age."), PanelGeneralMessageScript.Category.WARNING);
            return;
        }
        if (popupListGrade.value == null || popupListGrade.value == GameSetting.GetLocalizedString("Select grade"))
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"), GameSetting.GetLocalizedString("Please select your grade."), PanelGeneralMessageScript.Category.WARNING);
            return;
        }

        // The collider stays off until the create callback turns it back on, so repeated taps
        // cannot send a second request while one is pending.
        btnCreateProfile.GetComponent<BoxCollider2D>().enabled = false;
        http_createStudentProfile();
    }

    public void clickedCreatedNewStudent()
    {
        StartCoroutine(animCreatedNewStudent());
    }

    /// <summary>
    /// Clears the student grid and closes the created-profile panel. It then waits 0.35 s, reverses
    /// the create panel tween, waits another 0.35 s and refetches the list. Clearing first matters
    /// because the list callback only appends cards, so without it each refresh would duplicate
    /// them.
    /// </summary>
    IEnumerator animCreatedNewStudent()
    {
        //destroy all child in grid
        foreach (Transform child in gridListOfStudent.transform)
        {
            Destroy(child.gameObject);
        }

        panelCreatedProfile.close();
        yield return new WaitForSeconds(0.35f);
        panelCreateNewProfile.GetComponent<UITweener>().PlayReverse();
        yield return new WaitForSeconds(0.35f);

        refreshMainScreen();

    }

    /// <summary>
    /// Opens the claim form for the code already in the banner; the code is read from
    /// lblExistingGameCode when the claim is sent.
    /// </summary>
    public void clickedConvertFromBanner()
    {
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_PORTAL, "Profile Reclaim", "clickedConvertFromBanner");
        panelCreatedProfileQuick.GetComponent<UITweener>().PlayForward(); 
    }

    /// <summary>
    /// Same age-then-grade check as clickCreateProfile, applied to the claim form;
    /// checkIsInputEmpty_Quick checks name and initial on page one.
    /// </summary>
    public void claimExistingProfile()
    {
        if (popupListAge_Quick.value == null || popupListAge_Quick.value == GameSetting.GetLocalizedString("Select age"))
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"), GameSetting.GetLocalizedString("Please select your age."), PanelGeneralMessageScript.Category.WARNING);
            return;
        }
        if (popupListGrade_Quick.value == null || popupListGrade_Quick.value == GameSetting.GetLocalizedString("Select grade"))
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"), GameSetting.GetLocalizedString("Please select your grade."), PanelGeneralMessageScript.Category.WARNING);
            return;
        }

        // Disabled until OnCompleteCallback_claimAnonymous turns it back on, so only one claim
        // request is pending at a time.
        btnCreateProfile_Quick.GetComponent<BoxCollider2D>().enabled = false;

        http_claimAnonymous();
    }

    /// <summary>
    /// Opens the claim form for a given card and overwrites the banner label, so
    /// http_claimAnonymous posts this code as student_id. It also keeps the avatar id for the
    /// success card.
    /// </summary>
    public void ClaimSelectedProfile(string gamecode, string avatarID)
    {
        panelCreatedProfileQuick.GetComponent<UITweener>().PlayForward();
        lblExistingGameCode.text = gamecode;
        _selectedAvatarID = avatarID;
    }

    void refreshMainScreen()
    {
        http_getStudentList();
    }

    /// <summary>
    /// Copies the tapped card's credentials into the shared selectedProfile card and fades its
    /// panel in; clickedPlayWithThisProfile later reads them back from that card.
    /// </summary>
    public void selectingProfile(string _name, string _password, string avatar_ID)
    {
        panelSelectingProfile.GetComponent<TweenAlpha>().PlayForward();
        selectedProfile.username = _name;
        selectedProfile.password = _password;
        selectedProfile.avatarId = avatar_ID;
        selectedProfile.updateUI();
    }


    public void closeSelectedProfile()
    {
        panelSelectingProfile.GetComponent<TweenAlpha>().PlayReverse();
    }

    /// <summary>
    /// Writes the flag and the selected credentials to PlayerPrefs and then loads '#newlogin';
    /// reading them back below only feeds the log.
    /// </summary>
    public void clickedPlayWithThisProfile()
    {
        PlayerPrefs.SetString("IsFromParentPortal", "true");
        PlayerPrefs.SetString("StudentUsernameFromParentPortal", selectedProfile.username);
        PlayerPrefs.SetString("StudentPasswordFromParentPortal", selectedProfile.password);

        string username = PlayerPrefs.GetString("StudentUsernameFromParentPortal");
        string password = PlayerPrefs.GetString("StudentPasswordFromParentPortal");

        print("username : " + username);

        TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_PORTAL, "Play from Parent Portal", "clicked");
        
        SceneTransition.Instance.LoadScene("#newlogin");
    }

    public void http_getStudentList()
    {

        string url = GameSetting.DOMAIN_NAME + "students";

        Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.GET);

        // The parent is identified by X-user-id: the inspector override when enabled, otherwise
        // the stored 'X-Parent-Id', which reads as empty if it was never set.
        if (isOverrideParentID)
        {
            headers.Add("X-user-id",overrideParentID);
        }
        else 
        {
            headers.Add("X-user-id", PlayerPrefs.GetString("X-Parent-Id"));
        }
 
        WWWProcessorManager.CallAPI(url, headers, OnCompleteCallback_getStudentList, panelHTTPLoading);
    }

    void OnCompleteCallback_getStudentList(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        // The body is parsed before the status is checked, so the error branch can show the
        // server's message.
        jsonStudentProfiles = JsonConvert.DeserializeObject<JsonResponse_ParentListOfStudent>(jsonString);

        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            Debug.Log("POST Success");

            print("jsonStudentProfiles.data.game_profiles.Length : " + jsonStudentProfiles.data.game_profiles.Length);

            // With no profiles the welcome label shows and the add button reads 'Create Profile';
            // with one or more profiles the label hides and the button reads 'Add New Profile'.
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

            foreach (JsonResponse_StudentGameProfile profile in jsonStudentProfiles.data.game_profiles)
            {
                // Each profile gets a new card from the 'singleStudentCard' resource. Setting
                // transform.parent keeps the world transform, so scale and local position are
                // reset to seat the card in the grid.
                GameObject msg = Instantiate(Resources.Load("singleStudentCard")) as GameObject;
                msg.transform.parent = gridListOfStudent.transform;
                msg.transform.localScale = Vector3.one;
                msg.transform.localPosition = Vector3.zero;

                SingleStudentCardScript student = msg.GetComponent<SingleStudentCardScript>();
                // A profile without an avatar gets '999', the same fallback the create callback
                // uses.
                student.avatarId = profile.avatar != null ? profile.avatar.id : "999";
                student.username = profile.username;
                student.password = profile.password;


                // The card's gameCode holds the profile's student_id.
                student.gameCode = profile.student_id; 
                print("profile.student_id : " + profile.student_id); 

                student.scrollViewTarget = scrollViewListOfStudent;


                // A null username marks a profile still on an old game code; otherwise the card
                // shows the username and password.
                if(profile.username == null)
                {
                    student.setIsOldGameCode();
                }
                else
                {
                    student.setTypeIsUpdatedUserNamePassword();
                }
                
                student.updateUI();

                print("profile.username : " + profile.username);
                print("profile.avatarID : " + student.avatarId);

            }

            // Lays out the cards that were just added to the grid.
            gridListOfStudent.GetComponent<UIGrid>().Reposition();

        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
        {
            Debug.Log("POST Failed");
            panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."), GameSetting.GetLocalizedString(jsonStudentProfiles.message), PanelGeneralMessageScript.Category.WARNING);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"), GameSetting.GetLocalizedString("You are currently offline."), PanelGeneralMessageScript.Category.NOCONNECTION);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."), GameSetting.GetLocalizedString("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."), PanelGeneralMessageScript.Category.NOCONNECTION);
        }
    }

    

    /// <summary>
    /// Sends the full create form as POST fields. Substring(0, 1) keeps only the first character of
    /// the initial and throws on an empty string, so this depends on checkIsInputEmpty having
    /// passed.
    /// </summary>
    public void http_createStudentProfile()
    {
        string url = GameSetting.DOMAIN_NAME + "students/create";

        Dictionary<string, string> formData = new Dictionary<string, string>();
        formData.Add("first_name", inputStudentName.value);
        formData.Add("initial", inputStudentInitial.value.Substring(0, 1));
        // The localized Kindergarten entry is sent as 'K'. Any other grade is sent as the list's
        // displayed text, and age is sent the same way.
        if (popupListGrade.value == GameSetting.GetLocalizedString("Kindergarten"))
        {
            formData.Add("grade", "K");
        }
        else
        {
            formData.Add("grade", popupListGrade.value);
        }
        formData.Add("age", popupListAge.value);

        Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);
        if(isOverrideParentID)
        {
            headers.Add("X-user-id", overrideParentID);
        }
        else 
        {
            headers.Add("X-user-id", PlayerPrefs.GetString("X-Parent-Id"));
        }
        
        WWWProcessorManager.CallAPI(url, formData, headers, OnCompleteCallback_createStudentProfile, panelHTTPLoading);
    }

    void OnCompleteCallback_createStudentProfile(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        JsonResponse_ParentListOfStudent result = new JsonResponse_ParentListOfStudent();
        result = JsonConvert.DeserializeObject<JsonResponse_ParentListOfStudent>(jsonString);

        // Turned back on before any branch, so every outcome frees the button, failures included.
        btnCreateProfile.GetComponent<BoxCollider2D>().enabled = true;

        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            Debug.Log("POST Success");

            // A transport success also needs status 'success' in the body; when it is missing,
            // nothing is shown.
            if (result.status == "success")
            {

                TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_PORTAL, "Create Student Profile", "Success");

                // Each returned profile is written into the one createdSingleStudentCard, so when
                // several come back the panel shows the last one.
                foreach (JsonResponse_StudentGameProfile profile in result.data.game_profiles)
                {
                    createdSingleStudentCard.username = profile.username;
                    createdSingleStudentCard.password = profile.password;

                    if (profile.avatar != null)
                    {
                        createdSingleStudentCard.avatarId = profile.avatar.id;
					}
					else 
					{
						createdSingleStudentCard.avatarId = "999";
					}

                    createdSingleStudentCard.setTypeIsUpdatedUserNamePassword();
                    createdSingleStudentCard.updateUI();
                }

                panelCreatedProfile.show(GameSetting.GetLocalizedString("Player Profile Created!"), GameSetting.GetLocalizedString("Your player will need these details to log in."), PanelGeneralMessageScript.Category.GOOD);


                // Resetting to the localized placeholders makes the next clickCreateProfile treat
                // age and grade as unpicked, and the page tweens reverse to page one. The student
                // grid is not refreshed here; that happens when animCreatedNewStudent runs, for
                // example through clickedCreatedNewStudent.
                inputStudentInitial.value = string.Empty;
                inputStudentName.value = string.Empty;
                popupListGrade.value = GameSetting.GetLocalizedString("Select grade");
                popupListAge.value = GameSetting.GetLocalizedString("Select age");


                panelCreateProfilePage1.PlayReverse();
                panelCreateProfilePage2.PlayReverse();
            }


        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
        {
            Debug.Log("POST Failed");
            // The teacher case is recognized by an exact match on the server's message text; any
            // other message is passed through the localizer and shown.
            if(result.message == "class_id is required if user role is teacher")
            {
                panelGeneralMessage.show(GameSetting.GetLocalizedString("Create Profile Error"), GameSetting.GetLocalizedString("Oops! Teacher account detected! Please create profile thru the web."), PanelGeneralMessageScript.Category.WARNING);

                TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_PORTAL, "Create Student Profile", "Failed-Teacher");
            }
            else
            { 
                panelGeneralMessage.show(GameSetting.GetLocalizedString("Create Profile Error"), GameSetting.GetLocalizedString(result.message), PanelGeneralMessageScript.Category.WARNING);

                TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_PORTAL, "Create Student Profile", "Failed");
            }
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"), GameSetting.GetLocalizedString("You are currently offline."), PanelGeneralMessageScript.Category.NOCONNECTION);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."), GameSetting.GetLocalizedString("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."), PanelGeneralMessageScript.Category.NOCONNECTION);
        }


    }

    /// <summary>
    /// Posts the claim form plus a student_id taken from the banner label, which holds either the
    /// stored game code or the code from ClaimSelectedProfile. The initial is cut to one character,
    /// as in http_createStudentProfile.
    /// </summary>
    public void http_claimAnonymous()
    {
        string url = GameSetting.DOMAIN_NAME + "claim/anonymous";

        Dictionary<string, string> formData = new Dictionary<string, string>();
        formData.Add("first_name", inputStudentName_Quick.value);
        formData.Add("initial", inputStudentInitial_Quick.value.Substring(0, 1));
        if (popupListGrade_Quick.value == GameSetting.GetLocalizedString("Kindergarten"))
        {
            formData.Add("grade", "K");
        }
        else
        {
            formData.Add("grade", popupListGrade_Quick.value);
        }
        formData.Add("age", popupListAge_Quick.value);
        formData.Add("student_id", lblExistingGameCode.text);

        Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);
        
        if(isOverrideParentID)
        {
            headers.Add("X-user-id", overrideParentID);
        }
        else
        {
            headers.Add("X-user-id", PlayerPrefs.GetString("X-Parent-Id"));
        }
        
        WWWProcessorManager.CallAPI(url, formData, headers, OnCompleteCallback_claimAnonymous, panelHTTPLoading);
    }

    void OnCompleteCallback_claimAnonymous(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        JsonResponse_ClaimProfile result = new JsonResponse_ClaimProfile();
        result = JsonConvert.DeserializeObject<JsonResponse_ClaimProfile>(jsonString);

        // Turned back on before any branch, as in the create callback.
        btnCreateProfile_Quick.GetComponent<BoxCollider2D>().enabled = true;

        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            Debug.Log("POST Success");

            TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_PORTAL, "Profile Reclaim", "Success");

            // Success is judged only by transport status, and the returned credentials go onto the
            // shared success card.
            createdSingleStudentCard.username = result.data.username;
            createdSingleStudentCard.password = result.data.password;

            // An empty id or the '999' fallback becomes '6', and any other value is used as it is.
            // For example, ClaimSelectedProfile on a card that had no avatar stores '999', so the
            // success card shows avatar '6'.
            if (_selectedAvatarID == string.Empty)
            {
                _selectedAvatarID = "6";
            }
            else if (_selectedAvatarID == "999" )
            {
                _selectedAvatarID = "6";
            }


            createdSingleStudentCard.avatarId = _selectedAvatarID;
            createdSingleStudentCard.updateUI();

            panelCreatedProfile.show(GameSetting.GetLocalizedString("Player Profile Claimed!"), GameSetting.GetLocalizedString("Your player will need these details to log in."), PanelGeneralMessageScript.Category.GOOD);
            // The old code is replaced in PlayerPrefs by a marker string. The banner is hidden and
            // the claim form closed, and then its fields and pages are reset as in the create
            // callback.
            PlayerPrefs.SetString("Old-X-game-code", "OLD-GAME-CODE-CLAIMED");
            bannerExistingGameCode.SetActive(false);
            panelCreatedProfileQuick.GetComponent<UITweener>().PlayReverse();

            inputStudentName_Quick.value = string.Empty;
            inputStudentInitial_Quick.value = string.Empty;
            popupListGrade_Quick.value = GameSetting.GetLocalizedString("Select grade");
            popupListAge_Quick.value = GameSetting.GetLocalizedString("Select age");
            panelCreateProfilePage1_Quick.PlayReverse();
            panelCreateProfilePage2_Quick.PlayReverse();

        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
        {
            Debug.Log("POST Failed");
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_PORTAL, "Profile Reclaim", "Failed");
            panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."), GameSetting.GetLocalizedString(result.message), PanelGeneralMessageScript.Category.WARNING);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"), GameSetting.GetLocalizedString("You are currently offline."), PanelGeneralMessageScript.Category.NOCONNECTION);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."), GameSetting.GetLocalizedString("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."), PanelGeneralMessageScript.Category.NOCONNECTION);
        }


    }

    /// <summary>
    /// Starts a store restore. It shows the loading panel and empties the restore grid so the
    /// callback can add fresh cards. It then registers GoogleRestoreReturned as IAPObj's completion
    /// handler before starting the restore.
    /// </summary>
    public void ClickToRestoreProfiles()
    {
        Debug.Log("ClickedRestore");

        TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_PORTAL, "Restore POST", "Clicked Restore Button");

        panelHTTPLoading.SetActive(true);

        //destroy all child in grid
        foreach (Transform child in gridRestoreList.transform)
        {
            Destroy(child.gameObject);
        }

        IAPObj.OnRestoreComplete = GoogleRestoreReturned;
        IAPObj.ClickToRestore();
    }

    /// <summary>
    /// With at least one restored transaction, PurchaseSubscription joins the receipts into one
    /// string, which is then posted. With none, the loading panel is hidden and a warning is shown.
    /// In both cases the handler is cleared afterwards, so each restore needs
    /// ClickToRestoreProfiles to register it again.
    /// </summary>
    public void GoogleRestoreReturned(List<PurchaseSubscription.RestoredTransactionData> receiptArr)
    {
        if (receiptArr.Count > 0)
        {

            print("receiptArr : " + receiptArr);

            string stringReceipts = PurchaseSubscription.ConvertGoogleRestoredReceiptsToString(receiptArr);

            print("receipt : " + stringReceipts);

            _receipt = stringReceipts;

            print("_receipt : " + _receipt);

            http_restoreProfile();
        }
        else
        {
            Debug.Log("Error.ReceiptArr is Null");
            panelHTTPLoading.SetActive(false);
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Restore Profiles Error"), GameSetting.GetLocalizedString("No receipt found"), PanelGeneralMessageScript.Category.WARNING);
        }

        IAPObj.OnRestoreComplete = null;
    }

    public void http_restoreProfile()
    {
        string url = GameSetting.DOMAIN_NAME + "restore/anonymous";

        Dictionary<string, string> formData = new Dictionary<string, string>();

        // The vendor is always 'google'.
        string vendor = "google";

        // The debug override replaces whatever receipt the store returned.
        if (isOverrideReceipt)
        {
            _receipt = overrideReceipt;
        }

        // A null receipt is set to the text 'empty', a message is shown and no request is sent.
        if(_receipt == null)
        {
            _receipt = "empty";
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"), GameSetting.GetLocalizedString("Your receipt are empty."), PanelGeneralMessageScript.Category.NOCONNECTION);
            return;
        }

        print("Setting up _receipt : " + _receipt);


        formData.Add("vendor", vendor);
        formData.Add("receipt", _receipt);

        // No X-user-id header is added here, unlike the other POST requests in this class.
        Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);

        WWWProcessorManager.CallAPI(url, formData, headers, OnCompleteCallback_restoreProfile, panelHTTPLoading);
    }

    void OnCompleteCallback_restoreProfile(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        JsonResponse_Restore result = new JsonResponse_Restore();
        result = JsonConvert.DeserializeObject<JsonResponse_Restore>(jsonString);

        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            Debug.Log("POST Success");

            TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_PORTAL, "Restore POST", "Return Successfully with values");

            // Adds one card per restored profile to the restore grid, placed the same way as the
            // student list cards.
            foreach (JsonResponse_Restore_Data profile in result.data)
            {
                GameObject msg = Instantiate(Resources.Load("singleStudentCard")) as GameObject;
                msg.transform.parent = gridRestoreList.transform;
                msg.transform.localScale = Vector3.one;
                msg.transform.localPosition = Vector3.zero;

                SingleStudentCardScript student = msg.GetComponent<SingleStudentCardScript>();
                // Restored avatar ids are used as given, with no '999' fallback.
                student.avatarId = profile.avatar_id;
                student.gameCode = profile.student_id;

                student.scrollViewTarget = scrollViewListOfRestoreProfiles;


                // A null or empty claimed field gives an unclaimed old-code card. Otherwise the
                // credentials show '-' and the card names the claimant.
                if(string.IsNullOrEmpty(profile.claimed))
                {
                    student.setIsOldGameCode();
                }
                else
                {
                    student.username = "-";
                    student.password = "-";
                    student.claimedBy = profile.claimed;
                    student.setTypeIsClaimedBy();
                }

                student.updateUI();
            }

            gridRestoreList.GetComponent<UIGrid>().Reposition();

            // Any successful response hides the nothing-to-restore label.
            lblNothingToRestore.SetActive(false);

        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
        {
            // Errors from this endpoint are only logged.
            Debug.Log("POST Failed");
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"), GameSetting.GetLocalizedString("You are currently offline."), PanelGeneralMessageScript.Category.NOCONNECTION);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."), GameSetting.GetLocalizedString("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."), PanelGeneralMessageScript.Category.NOCONNECTION);
        }
    }

}

#region JSON OBJECT CLASSES

/// <summary>
/// Body of both the student-list and the create-profile responses; Newtonsoft matches JSON keys to
/// these property names.
/// </summary>
class JsonResponse_ParentListOfStudent
{
    public string status { get; set; }
    public string message { get; set; }
    public JsonResponse_ParentListOfStudent_Data data { get; set; }
}

/// <summary>
/// game_profiles may be empty; the list callback treats a zero length as having no students.
/// </summary>
class JsonResponse_ParentListOfStudent_Data
{
    public JsonResponse_StudentGameProfile[] game_profiles { get; set; }
}

/// <summary>
/// Claim response; only data.username and data.password are read.
/// </summary>
class JsonResponse_ClaimProfile
{
    public string status { get; set; }
    public string message { get; set; }
    public JsonResponse_ClaimProfile_Data data { get; set; }
}

class JsonResponse_ClaimProfile_Data
{
    public string username { get; set; }
    public string password { get; set; }
    public string id { get; set; }
    public string user_id { get; set; }
}

/// <summary>
/// Restore response, whose data array holds one entry per profile found.
/// </summary>
class JsonResponse_Restore
{
    public string status { get; set; }
    public string message { get; set; }
    public JsonResponse_Restore_Data[] data { get; set; }
}

class JsonResponse_Restore_Data
{
    public string student_id { get; set; }
    public string first_name { get; set; }
    public string avatar_id { get; set; }
    public string grade { get; set; }
    /// <summary>
    /// Null or empty when the profile is unclaimed; otherwise it is shown on the card as the
    /// claimant.
    /// </summary>
    public string claimed { get; set; }
}

/// <summary>
/// Check response; only data.user_type is read, and it is compared with 'anonymous'.
/// </summary>
class JsonResponse_CheckAnonymous
{
    public string status { get; set; }
    public string message { get; set; }
    public JsonResponse_CheckAnonymous_Data data { get; set; }
}

class JsonResponse_CheckAnonymous_Data
{
    public string user_type { get; set; }
}

#endregion
