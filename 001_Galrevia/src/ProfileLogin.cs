/*
 * Runs the login scene. It keeps saved player profiles in a binary file under the persistent data
 * path, shows one row per profile in a scroll view, and drives student sign-in, quick sign-up,
 * profile login, remember-password and username/password edits against the server. Every request
 * goes through WWWProcessorManager.CallAPI with a completion callback defined here. Callbacks that
 * change the saved list append to profile, call SaveFile, read the file back into profile, then
 * destroy and rebuild every row. Sign-in and sign-up share one Attempt counter that picks the
 * primary, processing or backup domain, so entry points reset it to 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using Facebook.Unity;
using Newtonsoft.Json;
using UnityEngine.UI;

/// <summary>
/// Start and the callbacks use the serialized references below directly, so every referenced panel,
/// tween, label and input must be assigned in the Inspector before Start runs.
/// </summary>
public class ProfileLogin : MonoBehaviour
{
    /// <summary>
    /// Username and password fields of the student sign-in panel. submitLoginStudent validates
    /// them, and http_StudentLogin posts their values.
    /// </summary>
    [SerializeField]
    [Header("Log In Account")]
    UIInput inputPassword_Student;
    [SerializeField]
    UIInput inputUsername_Student;
    /// <summary>
    /// Password field on the profile login panel. http_ProfileLogin posts it together with
    /// ProfileLoginUsernamelbl.text, and the remember-password flow fills or empties it.
    /// </summary>
    [SerializeField]
    public UIInput ProfileLoginInputPassword;
    [SerializeField]
    public UILabel ForgetProfileInstructionlbl;
    /// <summary>
    /// ProfileLoginUsernamelbl.text acts as the current profile key. ForgetProfile,
    /// OnClickRememberPassword and the remember-password callback find saved entries by comparing
    /// UserName with it, and EnterPracticeMode builds its PlayerPrefs key from it.
    /// </summary>
    [SerializeField]
    public UILabel ProfileLoginUsernamelbl;
    [SerializeField]
    public UILabel ProfileLoginGradelbl;
    [SerializeField]
    public UILabel ProfileLoginShowPassword;
    [SerializeField]
    public UILabel RememberPasswordlbl;
    /// <summary>
    /// Password typed to confirm a remember-password switch. http_RememberPasswordCheck signs in
    /// with it, and its callback clears it after success. The sign-up callback preloads it with the
    /// new profile's password.
    /// </summary>
    [SerializeField]
    UIInput RememberPasswordInput;

    [SerializeField]
    [Header("Kids Sign Up")]
    UIInput InputNewUsername;
    [SerializeField]
    UIInput InputNewPassword;
    [SerializeField]
    UIInput inputParentEmail;
    [SerializeField]
    UIInput inputFirstName;
    [SerializeField]
    UIInput inputLastInitial;
    /// <summary>
    /// Its text is the country sent on sign-up. submitCountry rejects it while it still equals the
    /// localized placeholder for "Country".
    /// </summary>
    [SerializeField]
    UILabel lblDropDownCountry;

    [SerializeField]
    UILabel lblWarningUserName_Student;
    [SerializeField]
    UILabel lblWarningPassword_Student;

    [SerializeField]
    UILabel lblTitleEnterParentEmail;
    [SerializeField]
    UILabel lblSubtitleEnterParentEmail;
    [SerializeField]
    UILabel lblAdviceEnterParentEmail;

    [SerializeField]
    [Header("Uncategorized")]
    GameObject objUsername_Student;
    [SerializeField]
    GameObject objPassword_Student;

    [SerializeField]
    public GameObject panelHTTPLoading;
    [SerializeField]
    GameObject panelStudentLogin;
    [SerializeField]
    public GameObject panelProfileLogin;
    [SerializeField]
    public GameObject panelForgetProfile;
    [SerializeField]
    GameObject panelStudentSignUp;
    [SerializeField]
    GameObject panelChangeUsernameAndPassword;
    [SerializeField]
    GameObject panelEnterPracticeMode;
    [SerializeField]
    GameObject panelFailEnterPracticeMode;
    /// <summary>
    /// Add-player button kept just below the last row. Rebuilds put it at y = 300 and move it down
    /// 400 per row, so with three rows it ends at -900, 400 below the row at -500.
    /// </summary>
    [SerializeField] GameObject AddPlayerbtn;
    [SerializeField] GameObject ProfileScrollView;
    /// <summary>
    /// Its active state is the remember-password switch. The login and remember-password callbacks
    /// read it and copy it into the saved entry's Remember flag.
    /// </summary>
    [SerializeField] public GameObject RememberPasswordTick;
    [SerializeField] GameObject PanelLanguageSelection;
    [SerializeField] GameObject BtnLanguageBack;
    [SerializeField]
    GameObject objChangeUsername;
    [SerializeField]
    GameObject objChangePassword;
    /// <summary>
    /// Row template cloned once per saved profile. Clones are parented under ProfileScrollView, and
    /// their Profile components are kept in profilelist.
    /// </summary>
    [SerializeField] Profile ProfilePrefab;
    /// <summary>
    /// In-memory copy of the saved profiles. After most changes it is written by SaveFile and then
    /// replaced by a freshly deserialized list from profiles.list, so entry objects held from
    /// before a reload are no longer members of this list.
    /// </summary>
    List<userprofile> profile = new List<userprofile>();
    /// <summary>
    /// Row components built from profile, in the same order. Every rebuild destroys all their
    /// GameObjects and clears this list first, so no row survives a rebuild.
    /// </summary>
    List<Profile> profilelist = new List<Profile>();
    [SerializeField]
    UILabel lblWarningChangeUsername;
    [SerializeField]
    UILabel lblWarningChangePassword;
    [SerializeField]
    GameObject btnCloseMigrationStudent;
    [SerializeField]
    UILabel lblMigrationTitle;
    [SerializeField]
    UILabel lblMigrationMsg;
    [SerializeField]
    UILabel lblMigrationBtnText;
    [SerializeField]
    GameObject panelMigrationStudentSuccess;
    [SerializeField]
    TweenScale EditProfileButtonTWScale;
    [SerializeField]
    TweenScale NoEditProfileButtonTWScale;
    [SerializeField]
    TweenScale RememberedProfileButtonTWScale;

    /// <summary>
    /// Bar scaled along x from 0 to 1 while the forget button is held; reaching x == 1 triggers
    /// ForgetProfile. Its from, to and duration are rewritten by the hold and release handlers, so
    /// each handler sets the values it needs.
    /// </summary>
    [SerializeField]
    TweenScale ForgetprofileFillBar;

    /// <summary>
    /// Slide tween for the login panel. Start snaps it to its from position, and FirstTimeOpenApp
    /// only acts once it rests at its to position.
    /// </summary>
    [SerializeField] public TweenPosition LoginPanelTWPos;
    [SerializeField]
    TweenPosition panelZeroTWPos;
    [SerializeField]
    TweenAlpha RememberPasswordPanelTWAlpha;

    [SerializeField]
    PanelGeneralMessageScript panelGeneralMessage;
    [SerializeField]
    public UI2DSprite SelectedProfileAvatar;
    //submit kid signup
    [SerializeField]
    bool isHomePlayer = false;
    [SerializeField]
    UIPopupList popupListAge;
    [SerializeField]
    UIPopupList popupListGrade;

    [SerializeField]
    SingleStudentCardScript createdSingleStudentCard;
    [SerializeField]
    PanelGeneralMessageScript panelCreatedProfile;
    [SerializeField]
    TweenScale btnOK_CreatedProfile_Delay;

    /// <summary>
    /// Id of the profile waiting for database migration. It is set when a login response reports
    /// old_db as "yes" and is posted by clickedMigration_Student.
    /// </summary>
    [SerializeField]
    string profile_ID;
    [SerializeField]
    GameObject panelMigrationStudent;

    /// <summary>
    /// Centers the sign-up pager on pages[signUpPageIndex]. nextPage and previousPage clamp the
    /// index before centering.
    /// </summary>
    public UICenterOnChild gridAsCenter;
    /// <summary>
    /// Incremented once per row built, across every rebuild, and not reset in this class.
    /// ClickPlayButton compares it with finisher.
    /// </summary>
    public int caller = 0;
    public int finisher = 0;
    bool justsignup;
    bool holdingforget = false;
    /// <summary>
    /// Set false in Start and true once OnCompleteCallback_StudentLogin has stored a login reward.
    /// OnCompleteCallback_ProfileLogin skips storing the reward while it is true, so a single scene
    /// visit writes the reward keys once.
    /// </summary>
    bool newlogin;

    /// <summary>
    /// Sign-up steps in order. signUpPageIndex indexes into it and is kept within 0 to pages.Length
    /// - 1.
    /// </summary>
    public GameObject[] pages;
    /// <summary>
    /// Avatar id from the last login response, or "999" when the response had no avatar. loadGame
    /// sends the "999" case to the avatar selection scene.
    /// </summary>
    string _avatarID;
    int signUpPageIndex = 0;
    int hiddenprofile = 0;

    JsonResponse_ParentListOfStudent jsonStudentProfiles;
    /// <summary>
    /// Credentials and ids of the profile just created by quick sign-up, copied from the response.
    /// The edit request uses tempID in its URL and tempUserID as a header, and the play buttons
    /// copy these values into PlayerPrefs.
    /// </summary>
    string tempUserName;
    string tempPassword;
    string tempGrade;
    string tempOrigin;
    string tempUserID;
    string tempID;
    /// <summary>
    /// Set true when the created profile's user_role is "parent". The edit callback uses it to keep
    /// both remember flags on for the re-added entry.
    /// </summary>
    bool tempCanRemember;
    /// <summary>
    /// Chooses the server for the next sign-in or sign-up request: 1 uses DOMAIN_NAME, 2
    /// PROCESSING_DOMAIN_NAME and 3 BACKUP_DOMAIN_NAME. Callbacks step it up after failures that no
    /// specific status branch handles. This single field is shared by all four request kinds.
    /// </summary>
    int Attempt = 1;

    /// <summary>
    /// Number buttons for the hold-to-forget check. randomizeForgetProfileSecurity indexes entries
    /// 0 to 5, so the list needs at least six.
    /// </summary>
    [SerializeField]
    List<GameObject> forgetprofilebtnchoices = new List<GameObject>();

    void Start()
    {
        // Reverses, disables and rewinds the student login fade so the panel sits at its tween's
        // beginning values without animating. The two slide tweens are likewise snapped to their
        // from positions.
        panelStudentLogin.GetComponent<TweenAlpha>().PlayReverse();
        panelStudentLogin.GetComponent<TweenAlpha>().enabled = false;
        panelStudentLogin.GetComponent<TweenAlpha>().ResetToBeginning();
        panelZeroTWPos.transform.localPosition = panelZeroTWPos.from;
        LoginPanelTWPos.transform.localPosition = LoginPanelTWPos.from;
        newlogin = false;
        // The directory must exist before SaveFile calls File.Create on profiles.list inside it.
        if (!Directory.Exists(Application.persistentDataPath + "/savefile"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/savefile");
        }

        // With a save file present, the saved list is loaded and the language prompt is marked as
        // done, so the prompt is skipped on this and later launches.
        if (File.Exists(Application.persistentDataPath + "/savefile" + "/profiles.list"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/savefile" + "/profiles.list", FileMode.Open);

            // The file must hold a Save graph written by SaveFile. Its list replaces profile
            // wholesale.
            Save save = (Save)bf.Deserialize(file);
            file.Close();

            profile = save.profiles;
            
            PlayerPrefs.SetString("FirstTimeLanguage", "true");

        }
        else
        {
            // Without a save file, the language picker slides in only when FirstTimeLanguage is
            // not "true". Its back button is hidden so a language has to be picked.
            if (PlayerPrefs.GetString("FirstTimeLanguage") != "true")
            {
                PanelLanguageSelection.GetComponent<TweenPosition>().PlayForward();
                BtnLanguageBack.SetActive(false);
            }

            // Tries a background sign-in with the LastLoginUsername and LastLoginPassword stored
            // in PlayerPrefs. On success, OnCompleteCallback_PlayerPrefLogin saves that account as
            // the first profile and builds its row.
            http_PlayerPrefLogin();

            // The key is removed right after the request is handed off. The prompt check therefore
            // runs again on the next launch, unless a save file exists by then or a language
            // button writes the key during this session.
            PlayerPrefs.DeleteKey("FirstTimeLanguage");

        }

        // Builds one row per saved profile, stacked 400 units apart from y = 300: row 0 at 300,
        // row 1 at -100, row 2 at -500. The add-player button moves down 400 per row from its
        // current scene position, not from 300, so with two profiles it ends 800 below where it
        // started. Unlike the rebuilds in the callbacks, no login request is sent per row here.
        for (int a = 0; a < profile.Count; a++)
        {
            var player = Instantiate(ProfilePrefab.gameObject, new Vector3(-75, 300 - a * 400, 0), Quaternion.Euler(0, 0, 0), ProfileScrollView.transform);
            player.transform.localPosition = new Vector3(-75, 300 - a * 400, 0);
            var playerProfile = player.GetComponent<Profile>();
            profilelist.Add(playerProfile);
            playerProfile.SetUsername(profile[a].UserName);
            playerProfile.SetGrade(profile[a].Grade);
            playerProfile.setid(profile[a].UserID, profile[a].ParentID);
            AddPlayerbtn.transform.localPosition = new Vector3(-75, AddPlayerbtn.transform.localPosition.y - 400, 0);
            caller++;
            // Only the ids avatar1 to avatar5 change the sprite. Any other value, including an
            // empty name, leaves the prefab's default sprite.
            if (profile[a].AvatarId == "avatar5")
            {
                playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar5@sprite");
            }
            else if (profile[a].AvatarId == "avatar4")
            {
                playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar4@sprite");
            }
            else if (profile[a].AvatarId == "avatar3")
            {
                playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar3@sprite");
            }
            else if (profile[a].AvatarId == "avatar2")
            {
                playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar2@sprite");
            }
            else if (profile[a].AvatarId == "avatar1")
            {
                playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar1@sprite");
            }
        }
        Debug.Log(SceneTransition.lastScene);
        // Returning from a scene other than "#newlogin" plays both intro slides forward at once. A
        // null lastScene or "#newlogin" leaves them at their start positions.
        if (SceneTransition.lastScene != null)
        {
            if (SceneTransition.lastScene != "#newlogin")
            {
                Debug.Log("caca");
                panelZeroTWPos.PlayForward();
                LoginPanelTWPos.PlayForward();
            }
        }
        // Both login panels are turned off 0.2 seconds later, so anything that opens them within
        // that window is closed again.
        StartCoroutine(OffPanelAtStart());
    }
    /// <summary>
    /// Each language button restores and shows the back button. It reloads the scene through
    /// "#newlogin" only when the stored "I2 Language" code differs from the chosen one, then marks
    /// the first-time prompt done. None of these methods write the language code themselves.
    /// </summary>
    public void SelectLanguageEng()
    {
        BtnLanguageBack.GetComponent<AnchorFollower>().y = 0f;
        BtnLanguageBack.SetActive(true);
        if (PlayerPrefs.GetString("I2 Language") != "en-us")
        {
            SceneTransition.Instance.LoadScene("#newlogin");
        }
        PlayerPrefs.SetString("FirstTimeLanguage", "true");
    }
    public void SelectLanguageCN()
    {
        BtnLanguageBack.GetComponent<AnchorFollower>().y = 0f;
        BtnLanguageBack.SetActive(true);
        if (PlayerPrefs.GetString("I2 Language") != "zh-CN")
        {
            SceneTransition.Instance.LoadScene("#newlogin");
        }
        PlayerPrefs.SetString("FirstTimeLanguage", "true");
    }
    public void SelectLanguageEsp()
    {
        BtnLanguageBack.GetComponent<AnchorFollower>().y = 0f;
        BtnLanguageBack.SetActive(true);
        if (PlayerPrefs.GetString("I2 Language") != "es")
        {
            SceneTransition.Instance.LoadScene("#newlogin");
        }
        PlayerPrefs.SetString("FirstTimeLanguage", "true");
    }
    public void SelectLanguageMS()
    {
        BtnLanguageBack.GetComponent<AnchorFollower>().y = 0f;
        BtnLanguageBack.SetActive(true);
        if (PlayerPrefs.GetString("I2 Language") != "ms")
        {
            SceneTransition.Instance.LoadScene("#newlogin");
        }
        PlayerPrefs.SetString("FirstTimeLanguage", "true");
    }
    public void SelectLanguageRUS()
    {
        BtnLanguageBack.GetComponent<AnchorFollower>().y = 0f;
        BtnLanguageBack.SetActive(true);
        if (PlayerPrefs.GetString("I2 Language") != "ru")
        {
            SceneTransition.Instance.LoadScene("#newlogin");
        }
        PlayerPrefs.SetString("FirstTimeLanguage", "true");
    }
    /// <summary>
    /// Upserts a profile keyed by id, stored as UserID; userid is stored as ParentID. A match has
    /// every field overwritten and both remember flags turned on, with SaveFile run per match. With
    /// no match, a new entry with both flags on is appended and saved. Rows are not rebuilt here.
    /// </summary>
    public void AddProfileFromParentPortal(string id, string userid, string username, string password, string grade, string avatarname, string origin)
    {
        bool found = false;
        for (int a = 0; a < profile.Count; a++)
        {
            if (profile[a].UserID == id)
            {
                found = true;
                profile[a].ParentID = userid;
                profile[a].UserName = username;
                profile[a].Password = password;
                profile[a].Grade = grade;
                profile[a].AvatarId = avatarname;
                profile[a].Origin = origin;
                profile[a].Remember = true;
                profile[a].Canremember = true;
                SaveFile();
            }
        }
        if (!found)
        {
            profile.Add(new userprofile(id, userid, username, password, grade, avatarname, origin, true, true));
            SaveFile();
        }
    }

    public void submitParentEmail()
    {
        //validate email
        if (isHomePlayer)
        {
            if (inputParentEmail.value == string.Empty || !inputParentEmail.value.Contains("@") || !inputParentEmail.value.Contains("."))
            {
                panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
                                            GameSetting.GetLocalizedString("Please provide a valid email address."),
                                            PanelGeneralMessageScript.Category.WARNING);
                return;
            }
            else
            {
                TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Player Sign Up", "Submited Email");
            }
        }
        else //is class code
        {
            print("inputParentEmail.value.Length : " + inputParentEmail.value.Length);
            if (inputParentEmail.value == string.Empty || inputParentEmail.value.Length != 6)
            {
                panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
                GameSetting.GetLocalizedString("That's not right. Make sure you've spelled it correctly!"),
                                            PanelGeneralMessageScript.Category.WARNING);
                return;
            }
            else
            {
                TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Player Sign Up", "Submited Class Code");
            }
        }
        nextPage();
    }

    /// <summary>
    /// Requires both a first name and a last initial. The first empty one shows its own warning and
    /// stops the advance.
    /// </summary>
    public void submitFirstLastName()
    {
        if (inputFirstName.value == string.Empty)
        {
            //warning 
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
                                        GameSetting.GetLocalizedString("Name cannot be empty."),
                                        PanelGeneralMessageScript.Category.WARNING);
            return;
        }
        else if (inputLastInitial.value == string.Empty)
        {
            //warning
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
                                        GameSetting.GetLocalizedString("Initial cannot be empty."),
                                        PanelGeneralMessageScript.Category.WARNING);
            return;

        }
        else
        {
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Player Sign Up", "Submited FirstLastName");
        }
        nextPage();
    }

    /// <summary>
    /// The dropdown values are compared with the localized placeholder texts. The checks therefore
    /// rely on the popups being reset with the same GetLocalizedString keys, as playNewProfile and
    /// the edit callback do.
    /// </summary>
    public void submitAgeGrade()
    {
        Debug.Log(popupListAge.value);
        Debug.Log(popupListGrade.value);

        if (popupListAge.value == null || popupListAge.value == GameSetting.GetLocalizedString("Select age"))
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
                                        GameSetting.GetLocalizedString("Please select your age."),
                                        PanelGeneralMessageScript.Category.WARNING);
            return;
        }
        else if (popupListGrade.value == null || popupListGrade.value == GameSetting.GetLocalizedString("Select grade"))
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
                                        GameSetting.GetLocalizedString("Please select your grade."),
                                        PanelGeneralMessageScript.Category.WARNING);
            return;
        }
        else
        {
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Player Sign Up", "Submited AgeGrade");
        }
        nextPage();
    }

    /// <summary>
    /// Last sign-up step. Once a country is picked, it resets Attempt to 1 so the request starts on
    /// the primary domain, then sends the sign-up.
    /// </summary>
    public void submitCountry()
    {
        if (lblDropDownCountry.text == GameSetting.GetLocalizedString("Country"))
        {
            //warning
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
                                        GameSetting.GetLocalizedString("Please Select a Country."),
                                        PanelGeneralMessageScript.Category.WARNING);
            return;
        }
        else
        {
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Player Sign Up", "Selected Country");
        }
        Attempt = 1;
        http_quickSignUp();
    }
    #region CLASS NAV 
    /// <summary>
    /// Advances the pager by one and clamps at the last page. With four pages, calling it on index
    /// 3 moves to 4, which is pulled back to 3, so the last page is simply re-centered.
    /// </summary>
    public void nextPage()
    {
        signUpPageIndex++;
        print("signUpPageIndex : " + signUpPageIndex);
        if (signUpPageIndex == pages.Length)
        {
            signUpPageIndex = (pages.Length) - 1;
        }
        gridAsCenter.CenterOn(pages[signUpPageIndex].transform);
    }

    /// <summary>
    /// Moves back one page, clamping at 0 so the first page is re-centered instead of going out of
    /// range.
    /// </summary>
    public void previousPage()
    {
        signUpPageIndex--;
        if (signUpPageIndex < 0)
        {
            signUpPageIndex = 0;
        }
        gridAsCenter.CenterOn(pages[signUpPageIndex].transform);
    }
    #endregion

    #region HTTP 
    /// <summary>
    /// Builds the sign-up form from the wizard fields and posts it. Attempt chooses the base
    /// domain; any value other than 1, 2 or 3 keeps the DOMAIN_NAME default set on the first line.
    /// The loading panel is passed to CallAPI with a 60-second limit.
    /// </summary>
    public void http_quickSignUp()
    {
        string url = GameSetting.DOMAIN_NAME + "students/create/app-only";
        if (Attempt == 1)
        {
            url = GameSetting.DOMAIN_NAME + "students/create/app-only";
            Debug.Log(url);
        }
        else if (Attempt == 2)
        {
            url = GameSetting.PROCESSING_DOMAIN_NAME + "students/create/app-only";
            Debug.Log(url);
        }
        else if (Attempt == 3)
        {
            url = GameSetting.BACKUP_DOMAIN_NAME + "students/create/app-only";
            Debug.Log(url);
        }

        Dictionary<string, string> postData = new Dictionary<string, string>();
       
        // The same input holds either an email or a class code, and isHomePlayer picks which form
        // field carries it.
        if (isHomePlayer)
        {
            postData.Add("parent_email", inputParentEmail.value);
        }
        else
        {
            postData.Add("class_code", inputParentEmail.value);
        }
        postData.Add("first_name", inputFirstName.value);
        postData.Add("initial", inputLastInitial.value);
        // The localized Kindergarten choice is sent as "K"; every other grade is sent as its
        // displayed text.
        if (popupListGrade.value == GameSetting.GetLocalizedString("Kindergarten"))
        {
            postData.Add("grade", "K");
        }
        else
        {
            postData.Add("grade", popupListGrade.value);
        }
        postData.Add("age", popupListAge.value);
        postData.Add("country", lblDropDownCountry.text);
        postData.Add("device_name", GameUtilZap.GetDeviceName());

        //Authorization Token
        Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);
        WWWProcessorManager.CallAPI(url, postData, headers, OnCompleteCallback_quickSignUp, panelHTTPLoading, 60f);
    }
    public void OpenPanelEditUsernameAndPassword()
    {
        panelChangeUsernameAndPassword.SetActive(true);
    }
    public void ClosePanelEditUsernameAndPassword()
    {
        panelChangeUsernameAndPassword.SetActive(false);
    }
    /// <summary>
    /// Handles the edit response. On success it stores the new credentials as the last login,
    /// removes saved entries whose UserName equals the old tempUserName, and destroys all rows. It
    /// then refreshes the created-profile card and login fields, resets the wizard inputs, appends
    /// a fresh entry built from the response's first game profile, and saves, reloads and rebuilds
    /// the rows.
    /// </summary>
    private void OnCompleteCallback_ChangeUsernameAndPassword(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        JsonResponse_ParentListOfStudent jsonStudent = new JsonResponse_ParentListOfStudent();
        // The body is parsed before the status is checked, so parsing runs on failure responses as
        // well.
        jsonStudent = JsonConvert.DeserializeObject<JsonResponse_ParentListOfStudent>(jsonString);
        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            Debug.Log("Change Username & Password SUCCESS");
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Change Username & Password", "Success with id : " + jsonStudent.data.game_profiles[0].id);
            PlayerPrefs.SetString("LastLoginUsername", InputNewUsername.value);
            PlayerPrefs.SetString("LastLoginPassword", InputNewPassword.value);
            panelChangeUsernameAndPassword.SetActive(false);
            // Entries are matched by the pre-edit username in tempUserName, which is overwritten a
            // few lines below, so this removal has to come first.
            for (int a = 0; a < profile.Count; a++)
            {
                if (profile[a].UserName == tempUserName)
                {
                    profile.RemoveAt(a);
                    SaveFile();
                }
            }

            foreach (Profile list in profilelist)
            {
                Destroy(list.gameObject);
            }
            profilelist.Clear();


            tempUserName = InputNewUsername.value;
            tempPassword = InputNewPassword.value;
            inputPassword_Student.value = InputNewPassword.value;
            createdSingleStudentCard.username = InputNewUsername.value;
            createdSingleStudentCard.password = InputNewPassword.value;
            createdSingleStudentCard.setTypeIsUpdatedUserNamePassword();
            createdSingleStudentCard.updateUI();
            RememberedProfileButtonTWScale.PlayForward();
            ProfileLoginInputPassword.value = createdSingleStudentCard.password;

            inputFirstName.value = string.Empty;
            inputLastInitial.value = string.Empty;
            inputParentEmail.value = string.Empty;

            popupListGrade.value = GameSetting.GetLocalizedString("Select grade");
            popupListAge.value = GameSetting.GetLocalizedString("Select age");

            EditProfileButtonTWScale.PlayForward();
            NoEditProfileButtonTWScale.PlayForward();

            // The re-added entry keeps both remember flags on only when the sign-up marked the
            // profile as parent-owned through tempCanRemember.
            bool saveRememberPassword = false;
            bool saveCanRemember = false;
            if (tempCanRemember)
            {
                saveRememberPassword = true;
                saveCanRemember = true;
                RememberPasswordTick.SetActive(true);
            }
            // UserID, ParentID and the avatar name come from the response; grade and origin come
            // from the values kept at sign-up.
            profile.Add(new userprofile(jsonStudent.data.game_profiles[0].id, jsonStudent.data.game_profiles[0].user_id, createdSingleStudentCard.username, createdSingleStudentCard.password, tempGrade, jsonStudent.data.game_profiles[0].avatar.name, tempOrigin, saveCanRemember, saveRememberPassword));

            Debug.Log("save inside list");
            SaveFile();
            // Reading the file back right after writing it makes profile the list as stored on
            // disk before rows are built from it.
            if (File.Exists(Application.persistentDataPath + "/savefile" + "/profiles.list"))
            {
                BinaryFormatter bf = new BinaryFormatter();
                FileStream file = File.Open(Application.persistentDataPath + "/savefile" + "/profiles.list", FileMode.Open);

                Save save = (Save)bf.Deserialize(file);
                file.Close();

                profile = save.profiles;
            }

            // The add-player button is reset to y = 300 before the loop moves it down 400 per row,
            // so it ends just below the last row. Each row also starts its own login request
            // through its Profile component.
            AddPlayerbtn.transform.localPosition = new Vector3(-75, 300, 0);
            for (int a = 0; a < profile.Count; a++)
            {
                var player = Instantiate(ProfilePrefab.gameObject, new Vector3(-75, 300 - a * 400, 0), Quaternion.Euler(0, 0, 0), ProfileScrollView.transform);
                player.transform.localPosition = new Vector3(-75, 300 - a * 400, 0);
                var playerProfile = player.GetComponent<Profile>();
                profilelist.Add(playerProfile);
                playerProfile.SetUsername(profile[a].UserName);
                playerProfile.SetGrade(profile[a].Grade);
                playerProfile.setid(profile[a].UserID, profile[a].ParentID);
                AddPlayerbtn.transform.localPosition = new Vector3(-75, AddPlayerbtn.transform.localPosition.y - 400, 0);
                playerProfile.http_ProfileLogin();
                caller++;
                if (profile[a].AvatarId == "avatar5")
                {
                    playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar5@sprite");
                }
                else if (profile[a].AvatarId == "avatar4")
                {
                    playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar4@sprite");
                }
                else if (profile[a].AvatarId == "avatar3")
                {
                    playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar3@sprite");
                }
                else if (profile[a].AvatarId == "avatar2")
                {
                    playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar2@sprite");
                }
                else if (profile[a].AvatarId == "avatar1")
                {
                    playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar1@sprite");
                }
            }
            Debug.Log(GameSetting.DOMAIN_NAME);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
                                        GameSetting.GetLocalizedString("Sorry, that username has already been taken. Please create another one."),
                                        PanelGeneralMessageScript.Category.WARNING);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_UNAUTHORISED)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Something's missing..."),
            GameSetting.GetLocalizedString("We can't find that username or password in our records. Make sure you've put it in correctly!")
                                        , PanelGeneralMessageScript.Category.WARNING);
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
    /// Handles the sign-up response. On success it copies the created profile into the card, the
    /// temp fields and the profile login panel, shows the created-profile message, then saves the
    /// profile and rebuilds the rows. Specific failure statuses show messages. Any other status
    /// retries on the next domain, and after the third attempt shows the generic error box.
    /// </summary>
    private void OnCompleteCallback_quickSignUp(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        JsonResponse_ParentListOfStudent jsonStudent = new JsonResponse_ParentListOfStudent();
        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            jsonStudent = JsonConvert.DeserializeObject<JsonResponse_ParentListOfStudent>(jsonString);
            Debug.Log("POST Success");
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Create Student Profile", "Success");

            // If several game profiles come back, each pass overwrites the card and temp fields,
            // so the last one wins. The code after the loop reads index 0 for grade, role and
            // avatar.
            foreach (JsonResponse_StudentGameProfile jsonStudentList in jsonStudent.data.game_profiles)
            {
                createdSingleStudentCard.username = jsonStudentList.username;
                createdSingleStudentCard.password = jsonStudentList.password;
                tempUserName = jsonStudentList.username;
                tempPassword = jsonStudentList.password;
                tempGrade = jsonStudentList.grade;
                tempOrigin = jsonStudentList.user_role;
                tempUserID = jsonStudentList.user_id;
                tempID = jsonStudentList.id;
                if (jsonStudentList.avatar != null)
                {
                    createdSingleStudentCard.avatarId = jsonStudentList.avatar.id;
                }
                else
                {
                    // "999" marks a profile without an avatar, the same marker loadGame checks to
                    // send the player to avatar selection.
                    createdSingleStudentCard.avatarId = "999";
                }

                ProfileLoginUsernamelbl.text = tempUserName;
                RememberPasswordInput.value = tempPassword;

                createdSingleStudentCard.setTypeIsUpdatedUserNamePassword();
                createdSingleStudentCard.updateUI();
            }
            //open panel user created
            panelCreatedProfile.show(GameSetting.GetLocalizedString("Player Profile Created!"),
                                        GameSetting.GetLocalizedString("You need this login information to play! Write them down so you won't forget!"),
                                        PanelGeneralMessageScript.Category.GOOD);
            btnOK_CreatedProfile_Delay.PlayForward();
            justsignup = true;
            print("tempUserName : " + tempUserName);
            print("tempGrade : " + tempGrade);

            ProfileLoginUsernamelbl.text = createdSingleStudentCard.username;
            ProfileLoginGradelbl.text = "Grade " + jsonStudent.data.game_profiles[0].grade;
            ProfileLoginInputPassword.value = createdSingleStudentCard.password;
            InputNewUsername.value = createdSingleStudentCard.username;
            InputNewPassword.value = createdSingleStudentCard.password;

            bool saveRememberPassword = false;
            bool saveCanRemember = false;
            RememberPasswordTick.SetActive(false);

            // Only an account whose user_role is "parent" starts with remember-password on; the
            // tick and both saved flags follow that role.
            if (jsonStudent.data.game_profiles[0].user_role == "parent")
            {
                tempCanRemember = true;
                saveRememberPassword = true;
                saveCanRemember = true;
                RememberPasswordTick.SetActive(true);
            }
            // A missing avatar is stored as an empty name, which the row builder treats as no
            // known avatar id.
            String tempAvatarName;
            if (jsonStudent.data.game_profiles[0].avatar == null)
            {
                Debug.Log("none");
                tempAvatarName = "";
            }
            else
            {
                tempAvatarName = jsonStudent.data.game_profiles[0].avatar.name;
                Debug.Log("something");
            }
            
            // Remember and Canremember receive saveCanRemember and saveRememberPassword, which
            // always hold the same value in this branch.
            profile.Add(new userprofile(jsonStudent.data.game_profiles[0].id, jsonStudent.data.game_profiles[0].user_id, createdSingleStudentCard.username, createdSingleStudentCard.password, jsonStudent.data.game_profiles[0].grade, tempAvatarName, jsonStudent.data.game_profiles[0].user_role, saveCanRemember, saveRememberPassword));

            Debug.Log("save inside list");
            SaveFile();
            if (File.Exists(Application.persistentDataPath + "/savefile" + "/profiles.list"))
            {
                BinaryFormatter bf = new BinaryFormatter();
                FileStream file = File.Open(Application.persistentDataPath + "/savefile" + "/profiles.list", FileMode.Open);

                Save save = (Save)bf.Deserialize(file);
                file.Close();

                profile = save.profiles;
            }
            foreach (Profile list in profilelist)
            {
                Destroy(list.gameObject);
            }
            profilelist.Clear();

            // Same rebuild as in the edit callback: rows restart at y = 300, each one fires its
            // own profile login request, and caller grows by one per row.
            AddPlayerbtn.transform.localPosition = new Vector3(-75, 300, 0);
            for (int a = 0; a < profile.Count; a++)
            {
                var player = Instantiate(ProfilePrefab.gameObject, new Vector3(-75, 300 - a * 400, 0), Quaternion.Euler(0, 0, 0), ProfileScrollView.transform);
                player.transform.localPosition = new Vector3(-75, 300 - a * 400, 0);
                var playerProfile = player.GetComponent<Profile>();
                profilelist.Add(playerProfile);
                playerProfile.SetUsername(profile[a].UserName);
                playerProfile.SetGrade(profile[a].Grade);
                playerProfile.setid(profile[a].UserID, profile[a].ParentID);
                AddPlayerbtn.transform.localPosition = new Vector3(-75, AddPlayerbtn.transform.localPosition.y - 400, 0);
                playerProfile.http_ProfileLogin();
                caller++;
                if (profile[a].AvatarId == "avatar5")
                {
                    playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar5@sprite");
                }
                else if (profile[a].AvatarId == "avatar4")
                {
                    playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar4@sprite");
                }
                else if (profile[a].AvatarId == "avatar3")
                {
                    playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar3@sprite");
                }
                else if (profile[a].AvatarId == "avatar2")
                {
                    playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar2@sprite");
                }
                else if (profile[a].AvatarId == "avatar1")
                {
                    playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar1@sprite");
                }
            }
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
                                        GameSetting.GetLocalizedString("You are currently offline."),
                                        PanelGeneralMessageScript.Category.NOCONNECTION);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."), GameSetting.GetLocalizedString("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."), PanelGeneralMessageScript.Category.NOCONNECTION);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
        {
            // FAILED_WITH_ERROR cases are told apart by substrings of the raw response: a class
            // join that needs a web browser, the per-email profile limit, and otherwise an invalid
            // email.
            if (jsonString.Contains("on a web browser"))
            {
                panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."),
                                        GameSetting.GetLocalizedString("In order to add players to a class, you need to be on a web browser."),
                                        PanelGeneralMessageScript.Category.WARNING);
            }
            else if (jsonString.Contains("exceeded its player profile limit"))
            {
                panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."),
                                        GameSetting.GetLocalizedString("This email address has exceeded its player profile limit. Please inform our team at hello@dorvetix.com"),
                                        PanelGeneralMessageScript.Category.WARNING);
            }
            else
            {
                panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"),
                                    GameSetting.GetLocalizedString("The email you entered is invalid, please make sure you entered a valid email."),
                                    PanelGeneralMessageScript.Category.WARNING);
            }
        }
        else
        {
            // Unclassified failures walk the domain chain: attempt 1 retries on the processing
            // domain and attempt 2 on the backup domain. Attempt 3 gives up with the title and
            // message WWWProcessorManager picks for the status.
            if (Attempt == 1)
            {
                Attempt = 2;
                http_quickSignUp();
            }
            else if (Attempt == 2)
            {
                Attempt = 3;
                http_quickSignUp();
            }
            else
            {
                string title = string.Empty;
                string msg = string.Empty;
                WWWProcessorManager.GetErrorTitleAndMessage(statusType, out title, out msg);
                ZapRalbeMexUtility.ShowGameMessageBox(title, msg, false, null);
            }
        }
    }

    /// <summary>
    /// Hands the new profile to the next scene load. The credentials and grade go into the
    /// ...FromParentPortal PlayerPrefs keys with IsFromParentPortal set to "true", then the scene
    /// reloads through "#newlogin". OnCompleteCallback_ProfileLogin and loadGame delete these keys
    /// again.
    /// </summary>
    public void clickedPlayWithThisProfile()
    {
        PlayerPrefs.SetString("IsFromParentPortal", "true");
        PlayerPrefs.SetString("StudentUsernameFromParentPortal", tempUserName);
        PlayerPrefs.SetString("StudentPasswordFromParentPortal", tempPassword);
        PlayerPrefs.SetString("StudentgradeFromParentPortal", tempGrade);

        var a = PlayerPrefs.GetString("StudentUsernameFromParentPortal");
        var b = PlayerPrefs.GetString("StudentPasswordFromParentPortal");

        print("username : " + a);
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Play from new signup", "clicked");
        SceneTransition.Instance.LoadScene("#newlogin");
    }

    /// <summary>
    /// Writes the same PlayerPrefs keys as clickedPlayWithThisProfile but stays in the scene. It
    /// closes the created-profile message, swaps the student login fade for the profile login
    /// panel, returns the pager to page 0 and clears the sign-up form.
    /// </summary>
    public void playNewProfile()
    {

        PlayerPrefs.SetString("IsFromParentPortal", "true");
        PlayerPrefs.SetString("StudentUsernameFromParentPortal", tempUserName);
        PlayerPrefs.SetString("StudentPasswordFromParentPortal", tempPassword);
        PlayerPrefs.SetString("StudentgradeFromParentPortal", tempGrade);

        var a = PlayerPrefs.GetString("StudentUsernameFromParentPortal");
        var b = PlayerPrefs.GetString("StudentPasswordFromParentPortal");
        var c = PlayerPrefs.GetString("StudentgradeFromParentPortal");

        print("username : " + a);
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Play from new signup", "clicked");


        //closecreatedpanel
        panelCreatedProfile.close();

        //showlogin
        ActiveObjectOnClick(panelProfileLogin);
        panelProfileLogin.GetComponent<TweenAlpha>().PlayReverse();
        panelStudentLogin.GetComponent<TweenAlpha>().PlayForward();

        //closesinupin
        signUpPageIndex = 0;
        gridAsCenter.CenterOn(pages[signUpPageIndex].transform);
        panelStudentSignUp.GetComponent<TweenAlpha>().PlayReverse();
        // The grade and username labels are read back from the PlayerPrefs values just written, so
        // they show the new profile.
        ProfileLoginGradelbl.text = "grade " + c;
        ProfileLoginUsernamelbl.text = a;
        inputParentEmail.value = string.Empty;
        inputFirstName.value = string.Empty;
        inputLastInitial.value = string.Empty;
        popupListGrade.value = GameSetting.GetLocalizedString("Select grade");
        popupListAge.value = GameSetting.GetLocalizedString("Select age");
        lblDropDownCountry.text = "Country";

    }

    /// <summary>
    /// Plays the same three button tweens as the edit success path, leaving the account unchanged.
    /// </summary>
    public void noEditAccount()
    {
        EditProfileButtonTWScale.PlayForward();
        NoEditProfileButtonTWScale.PlayForward();
        RememberedProfileButtonTWScale.PlayForward();
    }

    /// <summary>
    /// Checks both edit fields independently, so both warnings can show at once. An empty field
    /// shakes through its tweener and shows its warning. The change is sent only when neither field
    /// is empty, which also hides both warnings.
    /// </summary>
    public void ConfirmEdit()
    {
        //Username
        if (InputNewUsername.value == string.Empty)
        {
            objUsername_Student.GetComponent<UITweener>().PlayForward();
            lblWarningChangeUsername.gameObject.SetActive(true);
        }
        else
        {
            lblWarningChangeUsername.gameObject.SetActive(false);
        }

        //Password
        if (InputNewPassword.value == string.Empty)
        {
            objPassword_Student.GetComponent<UITweener>().PlayForward();
            lblWarningChangePassword.gameObject.SetActive(true);
        }

        if (InputNewUsername.value != string.Empty && InputNewPassword.value != string.Empty)
        {
            lblWarningChangeUsername.gameObject.SetActive(false);
            lblWarningChangePassword.gameObject.SetActive(false);
            http_ChangeUsernameAndPassword();
        }

    }

    /// <summary>
    /// Moves focus from the username field to the password field and hides the username warning.
    /// </summary>
    public void selectpassword()
    {
        inputPassword_Student.enabled = true;
        lblWarningUserName_Student.gameObject.SetActive(false);
        inputUsername_Student.RemoveFocus();
        inputPassword_Student.isSelected = true;
    }

    /// <summary>
    /// Deactivates the tween's object only when its scale is exactly zero, so finishing in the
    /// growing direction leaves it active.
    /// </summary>
    public void InactiveAfterScaleDown(TweenScale obj)
    {
        if (obj.transform.localScale == new Vector3(0, 0, 0))
        {
            obj.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Deactivates obj2 only when the position tween rests exactly at its to value.
    /// </summary>
    public void InactiveAfterTweenPos(TweenPosition obj, GameObject obj2)
    {
        if (obj.transform.localPosition == obj.to)
        {
            obj2.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Deactivates the panel only once its alpha is exactly 0, so a fade-in finish leaves it
    /// active.
    /// </summary>
    public void DeactiveWhenTweenFinish(UIPanel panel)
    {
        if (panel.alpha == 0)
        {
            panel.gameObject.SetActive(false);
        }
    }

    public void ActiveObjectOnClick(GameObject obj)
    {
        obj.SetActive(true);
    }

    /// <summary>
    /// Practice mode needs a non-empty "UserMap_" + username PlayerPrefs entry. With one, it
    /// switches to PRACITCE_MODE and loads the planet selection scene. A missing key reads as an
    /// empty string and shows the failure panel instead.
    /// </summary>
    public void EnterPracticeMode()
    {
        if (PlayerPrefs.GetString("UserMap_" + ProfileLoginUsernamelbl.text) != string.Empty)
        {
            UserProfileManager.SetCurrentPlayerLoginMode(UserProfileManager.PlayerLoginMode.PRACITCE_MODE);
            SceneTransition.Instance.LoadScene("PlanetSelectionMenuV3.1");
        }
        else
        {
            panelFailEnterPracticeMode.GetComponent<TweenScale>().PlayForward();
        }
    }

    public void ClearProfileInput()
    {
        inputUsername_Student.value = string.Empty;
        inputPassword_Student.value = string.Empty;
    }
    public void ClearRememberOrForget()
    {
        RememberPasswordInput.value = string.Empty;
    }

    /// <summary>
    /// Treats an active panel whose alpha is not 1 as mid-fade and hides it. Any other state,
    /// whether inactive or fully visible, activates it.
    /// </summary>
    public void StudentSignUpOnOff()
    {
        if (panelStudentSignUp.activeSelf == true && panelStudentSignUp.GetComponent<UIPanel>().alpha != 1)
        {
            panelStudentSignUp.SetActive(false);
        }
        else
        {
            panelStudentSignUp.SetActive(true);
        }
    }

    /// <summary>
    /// When caller differs from finisher, it shows the loading panel and hides the login panel;
    /// when they match, it does nothing.
    /// </summary>
    public void ClickPlayButton()
    {
        if (caller != finisher)
        {
            panelHTTPLoading.SetActive(true);
            LoginPanelTWPos.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Renames and re-passwords every entry with this UserID, saving after each match. Rows are not
    /// rebuilt, so their labels keep the old name until the next rebuild.
    /// </summary>
    public void EditProfileList(string userid, string username, string password)
    {
        for (int a = 0; a < profile.Count; a++)
        {
            if (profile[a].UserID == userid)
            {
                profile[a].UserName = username;
                profile[a].Password = password;
                SaveFile();
            }
        }
    }

    /// <summary>
    /// Acts only once the login panel's slide rests at its to position. The routine then opens the
    /// student login panel if no save file exists.
    /// </summary>
    public void FirstTimeOpenApp()
    {
        if (LoginPanelTWPos.transform.localPosition == LoginPanelTWPos.to)
        {
            StartCoroutine(FirstTimeOpenAppRoutine());
        }
    }
    /// <summary>
    /// Waits 0.15 seconds, then rewinds the fade and activates the panel. With a save file present,
    /// nothing happens.
    /// </summary>
    public IEnumerator FirstTimeOpenAppRoutine()
    {
        if (!File.Exists(Application.persistentDataPath + "/savefile" + "/profiles.list"))
        {
            yield return new WaitForSeconds(0.15f);
            panelStudentLogin.GetComponent<TweenAlpha>().PlayReverse();
            ActiveObjectOnClick(panelStudentLogin);
        }
    }

    public IEnumerator OffPanelAtStart()
    {
        yield return new WaitForSeconds(0.2f);
        panelProfileLogin.SetActive(false);
        panelStudentLogin.SetActive(false);
    }

    /// <summary>
    /// Returns the saved password of the first entry with this username whose Remember flag is set.
    /// A match without Remember keeps the scan going, and no qualifying entry returns an empty
    /// string.
    /// </summary>
    public string returnProfilePassword(string username)
    {
        for (int a = 0; a < profile.Count; a++)
        {
            if (profile[a].UserName == username)
            {
                if (profile[a].Remember)
                {
                    return profile[a].Password;
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Sets up the hold-to-forget check. RandomNumber is 3 to 6, since the integer upper bound is
    /// exclusive. The six buttons get R, R+1, R+2, R+3, R-1 and R-2, so R = 4 labels them 4, 5, 6,
    /// 7, 3, 2, and the correct answer always sits on button 0 before shuffling.
    /// </summary>
    public void randomizeForgetProfileSecurity()
    {
        var RandomNumber = UnityEngine.Random.Range(3, 7);
        forgetprofilebtnchoices[0].GetComponentInChildren<UILabel>().text = RandomNumber.ToString();
        forgetprofilebtnchoices[1].GetComponentInChildren<UILabel>().text = (RandomNumber + 1).ToString();
        forgetprofilebtnchoices[2].GetComponentInChildren<UILabel>().text = (RandomNumber + 2).ToString();
        forgetprofilebtnchoices[3].GetComponentInChildren<UILabel>().text = (RandomNumber + 3).ToString();
        forgetprofilebtnchoices[4].GetComponentInChildren<UILabel>().text = (RandomNumber - 1).ToString();
        forgetprofilebtnchoices[5].GetComponentInChildren<UILabel>().text = (RandomNumber - 2).ToString();

        // Fifteen random swaps of button positions shuffle the layout. Indices run 0 to 5, and a
        // swap of a button with itself leaves it in place.
        for (int a = 0; a < 15; a++)
        {
            var first = UnityEngine.Random.Range(0, 6);
            var second = UnityEngine.Random.Range(0, 6);
            var temporary = forgetprofilebtnchoices[first].transform.localPosition;
            forgetprofilebtnchoices[first].transform.localPosition = forgetprofilebtnchoices[second].transform.localPosition;
            forgetprofilebtnchoices[second].transform.localPosition = temporary;
        }

        // The instruction names R in words; each value from 3 to 6 has its own localized string.
        if (RandomNumber == 3)
        {
            ForgetProfileInstructionlbl.text = GameSetting.GetLocalizedString("Press the number \"Three\" for 3 seconds");
        }
        else if (RandomNumber == 4)
        {
            ForgetProfileInstructionlbl.text = GameSetting.GetLocalizedString("Press the number \"Four\" for 3 seconds");
        }
        else if (RandomNumber == 5)
        {
            ForgetProfileInstructionlbl.text = GameSetting.GetLocalizedString("Press the number \"Five\" for 3 seconds");
        }
        else if (RandomNumber == 6)
        {
            ForgetProfileInstructionlbl.text = GameSetting.GetLocalizedString("Press the number \"Six\" for 3 seconds");
        }
    }

    /// <summary>
    /// Sets the prompt for the switch direction, then acts on the entry matching the shown
    /// username. A parent-origin entry with the tick off is switched on without a password and the
    /// loop stops. An entry whose Remember is false while the tick shows just clears the tick.
    /// Otherwise the password confirmation panel fades in.
    /// </summary>
    public void OnClickRememberPassword()
    {
        if (RememberPasswordTick.activeSelf == false)
        {
            RememberPasswordlbl.text = GameSetting.GetLocalizedString("Insert Password to switch on Remember Password");
        }
        else if (RememberPasswordTick.activeSelf == true)
        {
            RememberPasswordlbl.text = GameSetting.GetLocalizedString("Insert Password to switch off Remember Password");
        }
        for (int a = 0; a < profile.Count; a++)
        {
            if (profile[a].UserName == ProfileLoginUsernamelbl.text)
            {
                Debug.Log(profile[a].Origin);
                if (profile[a].Origin == "parent" && RememberPasswordTick.activeSelf == false)
                {
                    RememberPasswordTick.SetActive(true);
                    break;
                }
                else if (!profile[a].Remember && RememberPasswordTick.activeSelf)
                {
                    RememberPasswordTick.SetActive(false);
                }
                else
                {
                    RememberPasswordPanelTWAlpha.PlayForward();
                }
            }
        }
    }

    /// <summary>
    /// Starts filling the forget bar using whatever from, to and duration the tween currently
    /// holds.
    /// </summary>
    public void HoldingToForgetProfile()
    {
        ForgetprofileFillBar.PlayForward();
    }

    /// <summary>
    /// A bar short of full gets back the 3-second 0-to-1 fill settings that ReleaseForgetProfile
    /// overwrote, then rewinds. A bar exactly at x == 1 is emptied, the forget panel fades in and
    /// the shown profile is forgotten. Scales above 1 match neither branch and change nothing.
    /// </summary>
    public void ResetForgetProfileFillBar()
    {
        if (ForgetprofileFillBar.transform.localScale.x < 1)
        {
            ForgetprofileFillBar.duration = 3;
            ForgetprofileFillBar.from = new Vector3(0, 1, 1);
            ForgetprofileFillBar.to = new Vector3(1, 1, 1);
            ForgetprofileFillBar.ResetToBeginning();
        }
        else if (ForgetprofileFillBar.transform.localScale.x == 1)
        {
            ForgetprofileFillBar.transform.localScale = new Vector3(0, 1, 1);
            ForgetprofileFillBar.ResetToBeginning();
            panelForgetProfile.GetComponent<TweenAlpha>().PlayForward();
            ForgetProfile();
        }
    }

    /// <summary>
    /// Releasing before the bar is full shrinks it from its current scale to 0 in 0.05 seconds,
    /// reusing the same tween with a new from, to and duration. A full bar is left for
    /// ResetForgetProfileFillBar.
    /// </summary>
    public void ReleaseForgetProfile()
    {
        if (ForgetprofileFillBar.transform.localScale.x < 1)
        {
            ForgetprofileFillBar.duration = 0.05f;
            ForgetprofileFillBar.from = ForgetprofileFillBar.transform.localScale;
            ForgetprofileFillBar.to = new Vector3(0, 1, 1);
            ForgetprofileFillBar.PlayForward();
        }
    }

    /// <summary>
    /// Removes saved entries whose UserName equals the shown username, saving after each removal.
    /// It then destroys all rows, reloads profile from the file and rebuilds the rows, with a login
    /// request per row.
    /// </summary>
    public void ForgetProfile()
    {
        for (int a = 0; a < profile.Count; a++)
        {
            if (profile[a].UserName == ProfileLoginUsernamelbl.text)
            {
                profile.RemoveAt(a);
                SaveFile();
            }
        }

        foreach (Profile list in profilelist)
        {
            Destroy(list.gameObject);
        }
        profilelist.Clear();

        if (File.Exists(Application.persistentDataPath + "/savefile" + "/profiles.list"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/savefile" + "/profiles.list", FileMode.Open);

            Save save = (Save)bf.Deserialize(file);
            file.Close();

            profile = save.profiles;
        }

        AddPlayerbtn.transform.localPosition = new Vector3(-75, 300, 0);
        for (int a = 0; a < profile.Count; a++)
        {
            var player = Instantiate(ProfilePrefab.gameObject, new Vector3(-75, 300 - a * 400, 0), Quaternion.Euler(0, 0, 0), ProfileScrollView.transform);
            player.transform.localPosition = new Vector3(-75, 300 - a * 400, 0);
            var playerProfile = player.GetComponent<Profile>();
            profilelist.Add(playerProfile);
            playerProfile.SetUsername(profile[a].UserName);
            playerProfile.SetGrade(profile[a].Grade);
            playerProfile.setid(profile[a].UserID, profile[a].ParentID);
            AddPlayerbtn.transform.localPosition = new Vector3(-75, AddPlayerbtn.transform.localPosition.y - 400, 0);
            playerProfile.http_ProfileLogin();
            caller++;
            if (profile[a].AvatarId == "avatar5")
            {
                playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar5@sprite");
            }
            else if (profile[a].AvatarId == "avatar4")
            {
                playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar4@sprite");
            }
            else if (profile[a].AvatarId == "avatar3")
            {
                playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar3@sprite");
            }
            else if (profile[a].AvatarId == "avatar2")
            {
                playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar2@sprite");
            }
            else if (profile[a].AvatarId == "avatar1")
            {
                playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar1@sprite");
            }
        }
    }
    #endregion

    /// <summary>
    /// Switches the first sign-up step to parent-email mode: isHomePlayer becomes true, the texts
    /// and example placeholder change, and the field accepts up to 256 characters.
    /// </summary>
    public void clickedHomePlayer()
    {
        Debug.Log("Clicked Home Player");
        isHomePlayer = true;
        lblTitleEnterParentEmail.text = GameSetting.GetLocalizedString("Parent's Email Address");
        lblSubtitleEnterParentEmail.text = GameSetting.GetLocalizedString("Email");
        lblAdviceEnterParentEmail.text = GameSetting.GetLocalizedString("Hey kids! Put in your parent's email address here if you're playing at home.");
        inputParentEmail.GetComponent<UILabel>().text = "example@example.com";
        inputParentEmail.GetComponent<UIInput>().defaultText = "example@example.com";
        inputParentEmail.characterLimit = 256;
    }

    /// <summary>
    /// Switches the first step to class-code mode: isHomePlayer becomes false and the field is
    /// capped at 6 characters, matching the exact-length check in submitParentEmail.
    /// </summary>
    public void clickedTeacher()
    {
        Debug.Log("Clicked Teacher");
        isHomePlayer = false;
        lblTitleEnterParentEmail.text = GameSetting.GetLocalizedString("Enter Your Class Code");
        lblSubtitleEnterParentEmail.text = GameSetting.GetLocalizedString(string.Empty);
        lblAdviceEnterParentEmail.text = GameSetting.GetLocalizedString("If your teacher has given you a class code, put it in here to join the class!");
        inputParentEmail.characterLimit = 6;
        inputParentEmail.GetComponent<UILabel>().text = "XXXXXX";
        inputParentEmail.GetComponent<UIInput>().defaultText = "XXXXXX";

    }
    /// <summary>
    /// Resets Attempt so the sign-in starts on the primary domain, then requires a username and
    /// then a password. The first empty field shakes, shows its warning and stops the sign-in.
    /// </summary>
    public void submitLoginStudent()
    {
        Attempt = 1;
        Debug.Log("LOGIN");
        if (inputUsername_Student.value == string.Empty)
        {
            objUsername_Student.GetComponent<UITweener>().PlayForward();
            lblWarningUserName_Student.gameObject.SetActive(true);
            Debug.Log("LOGIN1");
            return;
        }
        else
        {
            lblWarningUserName_Student.gameObject.SetActive(false);
        }
        if (inputPassword_Student.value == string.Empty)
        {
            objPassword_Student.GetComponent<UITweener>().PlayForward();
            lblWarningPassword_Student.gameObject.SetActive(true);
            return;

        }
        else
        {
            lblWarningUserName_Student.gameObject.SetActive(false);
            lblWarningPassword_Student.gameObject.SetActive(false);
        }
        http_StudentLogin();
    }

    /// <summary>
    /// Clears the student login fields and deletes the last-login name and credentials from
    /// PlayerPrefs. A later launch without a save file then sends empty credentials in
    /// http_PlayerPrefLogin.
    /// </summary>
    public void clickedNotYou()
    {
        inputUsername_Student.value = string.Empty;
        inputPassword_Student.value = string.Empty;
        PlayerPrefs.DeleteKey("LastLoginFirstName");
        PlayerPrefs.DeleteKey("LastLoginUsername");
        PlayerPrefs.DeleteKey("LastLoginPassword");
        panelStudentLogin.GetComponent<UIPanel>().alpha = 1;
    }

    /// <summary>
    /// Clears the parent-portal handoff keys, then loads avatar selection when _avatarID is "999"
    /// and the planet selection menu otherwise.
    /// </summary>
    public void loadGame()
    {
        PlayerPrefs.DeleteKey("StudentUsernameFromParentPortal");
        PlayerPrefs.DeleteKey("StudentPasswordFromParentPortal");
        PlayerPrefs.DeleteKey("StudentgradeFromParentPortal");
        PlayerPrefs.DeleteKey("IsFromParentPortal");

        if (_avatarID == "999")
        {
            SceneTransition.Instance.LoadScene("AvatarSelectionV2");
        }
        else
        {
            SceneTransition.Instance.LoadScene("PlanetSelectionMenuV3.1");
        }
    }

    /// <summary>
    /// Entry point for the profile login panel; it resets Attempt before the first request.
    /// </summary>
    public void LoginProfile()
    {
        Attempt = 1;
        http_ProfileLogin();
    }

    /// <summary>
    /// Toggles between revealing and masking the input. Revealing copies the value into lbl and
    /// shows the tick. Masking writes one '*' per character, so "cat" becomes "***", and hides the
    /// tick.
    /// </summary>
    public void toogleShowPassword(UIInput input, UILabel lbl, GameObject tick)
    {
        if (input.inputType == UIInput.InputType.Password)
        {
            var savePassword = input.value;
            input.inputType = UIInput.InputType.Standard;
            lbl.text = savePassword;
            tick.SetActive(true);

        }
        else if (input.inputType == UIInput.InputType.Standard)
        {
            string t = string.Empty;
            input.inputType = UIInput.InputType.Password;
            tick.SetActive(false);
            for (int i = 0; i < input.value.Length; i++)
            {
                t += "*";
            }
            lbl.text = t;
        }
    }

    /// <summary>
    /// PUTs the new username and password to students/{tempID}/edit, along with the name, initial
    /// and grade from sign-up. Headers carry the current game code plus an X-user-id of tempUserID,
    /// so a successful sign-up must have set tempID and tempUserID first. It always uses
    /// DOMAIN_NAME, with no retry chain.
    /// </summary>
    public void http_ChangeUsernameAndPassword()
    {
        string url = GameSetting.DOMAIN_NAME + "students/" + tempID + "/edit";
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("username", InputNewUsername.value);
        postData.Add("password", InputNewPassword.value);
        postData.Add("first_name", inputFirstName.value);
        postData.Add("initial", inputLastInitial.value);
        postData.Add("grade", tempGrade);

        Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.PUT);
        headers.Add("X-user-id", tempUserID);
        WWWProcessorManager.CallAPI(url, postData, headers, OnCompleteCallback_ChangeUsernameAndPassword, panelHTTPLoading, 60f);
    }

    /// <summary>
    /// Background sign-in with the last stored credentials. No loading panel is passed, so nothing
    /// blocks the screen, and missing keys are sent as empty strings.
    /// </summary>
    public void http_PlayerPrefLogin()
    {
        string url = GameSetting.DOMAIN_NAME + "auth/students/sign-in";
        if (Attempt == 1)
        {
            url = GameSetting.DOMAIN_NAME + "auth/students/sign-in";
        }
        else if (Attempt == 2)
        {
            url = GameSetting.PROCESSING_DOMAIN_NAME + "auth/students/sign-in";
        }
        else if (Attempt == 3)
        {
            url = GameSetting.BACKUP_DOMAIN_NAME + "auth/students/sign-in";
        }

        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("username", PlayerPrefs.GetString("LastLoginUsername"));
        postData.Add("password", PlayerPrefs.GetString("LastLoginPassword"));
        postData.Add("app_version", "v4.1.14");

        //Authorization Token
        Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);
        WWWProcessorManager.CallAPI(url, postData, headers, OnCompleteCallback_PlayerPrefLogin, null, 60f);
    }

    /// <summary>
    /// Posts the typed username and password to the sign-in endpoint on the domain picked by
    /// Attempt.
    /// </summary>
    public void http_StudentLogin()
    {
        string url = GameSetting.DOMAIN_NAME + "auth/students/sign-in";
        if (Attempt == 1)
        {
            url = GameSetting.DOMAIN_NAME + "auth/students/sign-in";
            Debug.Log(url);
        }
        else if (Attempt == 2)
        {
            url = GameSetting.PROCESSING_DOMAIN_NAME + "auth/students/sign-in";
            Debug.Log(url);
        }
        else if (Attempt == 3)
        {
            url = GameSetting.BACKUP_DOMAIN_NAME + "auth/students/sign-in";
            Debug.Log(url);
        }

        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("username", inputUsername_Student.value);
        postData.Add("password", inputPassword_Student.value);
        postData.Add("app_version", "v4.1.14");

        //Authorization Token
        Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);
        WWWProcessorManager.CallAPI(url, postData, headers, OnCompleteCallback_StudentLogin, panelHTTPLoading, 60f);
    }

    /// <summary>
    /// Signs in the profile shown on the profile login panel.
    /// </summary>
    public void http_ProfileLogin()
    {
        string url = GameSetting.DOMAIN_NAME + "auth/students/sign-in";
        if (Attempt == 1)
        {
            url = GameSetting.DOMAIN_NAME + "auth/students/sign-in";
            Debug.Log(url);
        }
        else if (Attempt == 2)
        {
            url = GameSetting.PROCESSING_DOMAIN_NAME + "auth/students/sign-in";
            Debug.Log(url);
        }
        else if (Attempt == 3)
        {
            url = GameSetting.BACKUP_DOMAIN_NAME + "auth/students/sign-in";
            Debug.Log(url);
        }

        // When GameSetting.isOnline() is false, no request is made: the username becomes the
        // current game code and the practice-mode panel opens.
        if (!GameSetting.isOnline())
        {
            UserProfileManager.SetCurrentLoggedInGameCode(ProfileLoginUsernamelbl.text);
            panelEnterPracticeMode.SetActive(true);
            panelEnterPracticeMode.GetComponent<TweenScale>().PlayForward();
            return;
        }

        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("username", ProfileLoginUsernamelbl.text);
        postData.Add("password", ProfileLoginInputPassword.value);
        postData.Add("app_version", "v4.1.14");

        //Authorization Token
        Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);
        WWWProcessorManager.CallAPI(url, postData, headers, OnCompleteCallback_ProfileLogin, panelHTTPLoading, 60f);
    }

    /// <summary>
    /// Verifies the password typed into RememberPasswordInput by signing in with it; the callback
    /// flips the remember switch only on success. It always uses DOMAIN_NAME.
    /// </summary>
    public void http_RememberPasswordCheck()
    {
        string url = GameSetting.DOMAIN_NAME + "auth/students/sign-in";
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("username", ProfileLoginUsernamelbl.text);
        postData.Add("password", RememberPasswordInput.value);
        postData.Add("app_version", "v4.1.14");

        //Authorization Token
        Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);
        WWWProcessorManager.CallAPI(url, postData, headers, OnCompleteCallback_RememberPasswordCheck, panelHTTPLoading, 60f);
    }

    /// <summary>
    /// Hides the migration prompt and posts profile_ID to the migration endpoint on the unversioned
    /// domain, with the current game-code headers.
    /// </summary>
    public void clickedMigration_Student()
    {
        panelMigrationStudent.SetActive(false);
        string url = GameSetting.DOMAIN_NAME_NO_VERSION + "migrate-database-v2";
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("profile_id", profile_ID);

        Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);
        WWWProcessorManager.CallAPI(url, postData, headers, OnCompleteCallback_Migration, panelHTTPLoading, 60f);
    }

    /// <summary>
    /// Success swaps the prompt for the success panel. Any other status reopens the prompt with its
    /// close button and retry texts, so the player can send it again.
    /// </summary>
    private void OnCompleteCallback_Migration(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            panelMigrationStudent.SetActive(false);
            panelMigrationStudentSuccess.SetActive(true);
        }
        else
        {
            panelMigrationStudent.SetActive(true);
            btnCloseMigrationStudent.SetActive(true);
            lblMigrationMsg.text = GameSetting.GetLocalizedString("Oops! There was a problem during data migration. Please try again!");
            lblMigrationTitle.text = GameSetting.GetLocalizedString("Migration Failed");
            lblMigrationBtnText.text = GameSetting.GetLocalizedString("Retry");
        }
    }

    /// <summary>
    /// Start reaches this path only when no save file exists, so success makes the stored account
    /// the first saved entry, with both remember flags on and the tick shown. It then saves,
    /// reloads and rebuilds the rows. Any failure, whatever its status, walks the three domains,
    /// and after the third only records an event.
    /// </summary>
    private void OnCompleteCallback_PlayerPrefLogin(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        JsonResponse_StudentLogin jsonStudent = new JsonResponse_StudentLogin();
        jsonStudent = JsonConvert.DeserializeObject<JsonResponse_StudentLogin>(jsonString);
        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            Debug.Log("POST Success");
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "PlayerPref Login Success", "Success with username : " + inputUsername_Student.value);
            ProfileLoginUsernamelbl.text = PlayerPrefs.GetString("LastLoginUsername");
            // Grade comes from the response's first game profile, while the username and password
            // shown come from PlayerPrefs.
            ProfileLoginGradelbl.text = "Grade " + jsonStudent.data.game_profile[0].grade;
            ProfileLoginInputPassword.value = PlayerPrefs.GetString("LastLoginPassword");
            bool saveRememberPassword = false;
            bool saveCanRemember = false;
            bool newprofile = false;
            RememberPasswordTick.SetActive(false);

            saveCanRemember = true;
            newprofile = true;
            RememberPasswordTick.SetActive(true);

            Debug.Log(PlayerPrefs.GetString("LastLoginUsername"));
            //multiple account system
            profile.Add(new userprofile(jsonStudent.data.game_profile[0].id, jsonStudent.data.game_profile[0].user_id, PlayerPrefs.GetString("LastLoginUsername"), PlayerPrefs.GetString("LastLoginPassword"), jsonStudent.data.game_profile[0].grade, jsonStudent.data.game_profile[0].avatar.name, jsonStudent.data.game_profile[0].user_role, newprofile, saveCanRemember));
            Debug.Log("save inside list");
            SaveFile();
            if (File.Exists(Application.persistentDataPath + "/savefile" + "/profiles.list"))
            {
                BinaryFormatter bf = new BinaryFormatter();
                FileStream file = File.Open(Application.persistentDataPath + "/savefile" + "/profiles.list", FileMode.Open);

                Save save = (Save)bf.Deserialize(file);
                file.Close();

                profile = save.profiles;
            }
            foreach (Profile list in profilelist)
            {
                Destroy(list.gameObject);
            }
            profilelist.Clear();

            AddPlayerbtn.transform.localPosition = new Vector3(-75, 300, 0);
            for (int a = 0; a < profile.Count; a++)
            {
                var player = Instantiate(ProfilePrefab.gameObject, new Vector3(-75, 300 - a * 400, 0), Quaternion.Euler(0, 0, 0), ProfileScrollView.transform);
                player.transform.localPosition = new Vector3(-75, 300 - a * 400, 0);
                var playerProfile = player.GetComponent<Profile>();
                profilelist.Add(playerProfile);
                playerProfile.SetUsername(profile[a].UserName);
                playerProfile.SetGrade(profile[a].Grade);
                playerProfile.setid(profile[a].UserID, profile[a].ParentID);
                AddPlayerbtn.transform.localPosition = new Vector3(-75, AddPlayerbtn.transform.localPosition.y - 400, 0);
                playerProfile.http_ProfileLogin();
                caller++;
                if (profile[a].AvatarId == "avatar5")
                {
                    playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar5@sprite");
                }
                else if (profile[a].AvatarId == "avatar4")
                {
                    playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar4@sprite");
                }
                else if (profile[a].AvatarId == "avatar3")
                {
                    playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar3@sprite");
                }
                else if (profile[a].AvatarId == "avatar2")
                {
                    playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar2@sprite");
                }
                else if (profile[a].AvatarId == "avatar1")
                {
                    playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar1@sprite");
                }
            }
        }
        else
        {
            if (Attempt == 1)
            {
                Attempt = 2;
                http_PlayerPrefLogin();
            }
            else if (Attempt == 2)
            {
                Attempt = 3;
                http_PlayerPrefLogin();
            }
            else
            {
                TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Student Login", PlayerPrefs.GetString("LastLoginUsername") + " from playerpref have error");
            }
        }
    }

    /// <summary>
    /// Handles a typed student sign-in. On success it fills the profile login panel and then either
    /// opens the migration prompt or switches to the profile login panel. It also sets the avatar,
    /// adds the account to the saved list if its id is new, and records the daily login reward on a
    /// "provision." domain. Specific failures show messages; other failures retry on the next
    /// domain.
    /// </summary>
    private void OnCompleteCallback_StudentLogin(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        JsonResponse_StudentLogin jsonStudent = new JsonResponse_StudentLogin();
        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            jsonStudent = JsonConvert.DeserializeObject<JsonResponse_StudentLogin>(jsonString);
            Debug.Log("POST Success");
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Profile Found", "Success with username : " + inputUsername_Student.value);
            ProfileLoginUsernamelbl.text = inputUsername_Student.value;
            ProfileLoginGradelbl.text = "Grade " + jsonStudent.data.game_profile[0].grade;
            ProfileLoginInputPassword.value = inputPassword_Student.value;
            if (jsonStudent.data.game_profile.Length > 0)
            {
                PlayerPrefs.SetString("LastLoginFirstName", jsonStudent.data.game_profile[0].first_name);
                // When old_db is "yes", the view routes to migration with profile_ID set.
                // Otherwise the avatar id is kept for loadGame, the view switches to the profile
                // login panel, and the typed fields are cleared.
                if (jsonStudent.data.old_db == "yes")
                {
                    profile_ID = jsonStudent.data.game_profile[0].id;
                    panelMigrationStudent.SetActive(true);
                }
                else
                {
                    _avatarID = jsonStudent.data.game_profile[0].avatar != null ? jsonStudent.data.game_profile[0].avatar.id : "999";
                    ActiveObjectOnClick(panelProfileLogin);
                    panelStudentLogin.GetComponent<TweenAlpha>().PlayForward();
                    panelProfileLogin.GetComponent<TweenAlpha>().PlayReverse();
                    inputUsername_Student.value = string.Empty;
                    inputPassword_Student.value = string.Empty;
                }
            }
            else
            {
                Debug.Log("Profile ID ERROR, GAME PROFILE LENGTH EMPTY");
            }
            if (jsonStudent.data.game_profile[0].avatar.name == "avatar5")
            {
                SelectedProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar5@sprite");
            }
            else if (jsonStudent.data.game_profile[0].avatar.name == "avatar4")
            {
                SelectedProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar4@sprite");
            }
            else if (jsonStudent.data.game_profile[0].avatar.name == "avatar3")
            {
                SelectedProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar3@sprite");
            }
            else if (jsonStudent.data.game_profile[0].avatar.name == "avatar2")
            {
                SelectedProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar2@sprite");
            }
            else if (jsonStudent.data.game_profile[0].avatar.name == "avatar1")
            {
                SelectedProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar1@sprite");
            }

            // The account counts as new only when no saved entry's UserID equals the response id.
            // Only then is it appended, saved and the rows rebuilt, so repeat sign-ins leave the
            // list and rows unchanged.
            bool found = false;
            foreach (userprofile list in profile)
            {
                print(list.UserName);
                if (list.UserID == jsonStudent.data.game_profile[0].id)
                {
                    found = true;
                }
            }
            if (found == false)
            {
                //multiple account system
                bool saveRememberPassword = false;
                bool saveCanRemember = false;
                RememberPasswordTick.SetActive(false);

                if (jsonStudent.data.game_profile[0].user_role == "parent")
                {
                    saveRememberPassword = true;
                    saveCanRemember = true;
                    RememberPasswordTick.SetActive(true);
                }
                profile.Add(new userprofile(jsonStudent.data.game_profile[0].id, jsonStudent.data.game_profile[0].user_id, ProfileLoginUsernamelbl.text, ProfileLoginInputPassword.value, jsonStudent.data.game_profile[0].grade, jsonStudent.data.game_profile[0].avatar.name, jsonStudent.data.game_profile[0].user_role, saveCanRemember, saveRememberPassword));
                Debug.Log("save inside list");
                SaveFile();
                if (File.Exists(Application.persistentDataPath + "/savefile" + "/profiles.list"))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    FileStream file = File.Open(Application.persistentDataPath + "/savefile" + "/profiles.list", FileMode.Open);

                    Save save = (Save)bf.Deserialize(file);
                    file.Close();

                    profile = save.profiles;
                }
                foreach (Profile list in profilelist)
                {
                    Destroy(list.gameObject);
                }
                profilelist.Clear();

                AddPlayerbtn.transform.localPosition = new Vector3(-75, 300, 0);
                for (int a = 0; a < profile.Count; a++)
                {
                    var player = Instantiate(ProfilePrefab.gameObject, new Vector3(-75, 300 - a * 400, 0), Quaternion.Euler(0, 0, 0), ProfileScrollView.transform);
                    player.transform.localPosition = new Vector3(-75, 300 - a * 400, 0);
                    var playerProfile = player.GetComponent<Profile>();
                    profilelist.Add(playerProfile);
                    playerProfile.SetUsername(profile[a].UserName);
                    playerProfile.SetGrade(profile[a].Grade);
                    playerProfile.setid(profile[a].UserID, profile[a].ParentID);
                    AddPlayerbtn.transform.localPosition = new Vector3(-75, AddPlayerbtn.transform.localPosition.y - 400, 0);
                    playerProfile.http_ProfileLogin();
                    caller++;
                    if (profile[a].AvatarId == "avatar5")
                    {
                        playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar5@sprite");
                    }
                    else if (profile[a].AvatarId == "avatar4")
                    {
                        playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar4@sprite");
                    }
                    else if (profile[a].AvatarId == "avatar3")
                    {
                        playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar3@sprite");
                    }
                    else if (profile[a].AvatarId == "avatar2")
                    {
                        playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar2@sprite");
                    }
                    else if (profile[a].AvatarId == "avatar1")
                    {
                        playerProfile.ProfileAvatar.sprite2D = Resources.Load<Sprite>("Sprites/imgAvatar1@sprite");
                    }
                }
            }
            //multiple account system
            print("jsonStudent.data.game_profile.Length : " + jsonStudent.data.game_profile.Length);
            Debug.Log(GameSetting.DOMAIN_NAME);
            // The reward is read from the second game profile in the response and is stored only
            // on a domain containing "provision.". Coins take priority over energy: coins 50 store
            // 50 under username + "loginreward", coins 0 with energy 1 store 1, and both 0 store
            // 0. A non-zero reward also resets the two mission flags and the all-completed counter
            // under the X-game-code prefix.
            if (jsonStudent.data.game_profile[1].login_reward != null)
            {
                if (GameSetting.DOMAIN_NAME.Contains("provision."))
                {
                    if (jsonStudent.data.game_profile[1].login_reward.coins != 0)
                    {
                        PlayerPrefs.SetInt(jsonStudent.data.game_profile[0].username + "loginreward", jsonStudent.data.game_profile[1].login_reward.coins);
                        TrackZapEvent.TrackEvent(TrackZapEvent.Category.DAILY_BONUS, "received login reward from api", "energy 0, coins " + jsonStudent.data.game_profile[1].login_reward.coins);
                        PlayerPrefs.SetString(PlayerPrefs.GetString("X-game-code") + "mission1_id&completed", "0");
                        PlayerPrefs.SetString(PlayerPrefs.GetString("X-game-code") + "mission2_id&completed", "0");
                        PlayerPrefs.SetInt(PlayerPrefs.GetString("X-game-code") + "DailyMissionAllCompletedissionAllCompleted", 0);
                    }
                    else if (jsonStudent.data.game_profile[1].login_reward.energy != 0)
                    {
                        PlayerPrefs.SetInt(jsonStudent.data.game_profile[0].username + "loginreward", jsonStudent.data.game_profile[1].login_reward.energy);
                        TrackZapEvent.TrackEvent(TrackZapEvent.Category.DAILY_BONUS, "received login reward from api", "energy 1, coins 0");
                        PlayerPrefs.SetString(PlayerPrefs.GetString("X-game-code") + "mission1_id&completed", "0");
                        PlayerPrefs.SetString(PlayerPrefs.GetString("X-game-code") + "mission2_id&completed", "0");
                        PlayerPrefs.SetInt(PlayerPrefs.GetString("X-game-code") + "DailyMissionAllCompletedissionAllCompleted", 0);
                    }
                    else
                    {
                        PlayerPrefs.SetInt(jsonStudent.data.game_profile[0].username + "loginreward", 0);
                    }
                    // The day is stored whatever the amount, and newlogin then tells
                    // OnCompleteCallback_ProfileLogin not to store the reward again.
                    PlayerPrefs.SetInt(jsonStudent.data.game_profile[0].username + "loginday", jsonStudent.data.game_profile[1].login_reward.day);
                    newlogin = true;
                    Debug.Log(jsonStudent.data.game_profile[1].login_reward.coins);
                    Debug.Log(jsonStudent.data.game_profile[1].login_reward.energy);
                }
            }
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
        {
            // An error status is reported as an unknown username or password; offline and time-out
            // get their own messages.
            Debug.Log("POST Failed");
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Student Login", "Failed with username : " + inputUsername_Student.value);
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Something's missing..."),
            GameSetting.GetLocalizedString("We can't find that username or password in our records. Make sure you've put it in correctly!"), PanelGeneralMessageScript.Category.WARNING);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"),
                                        GameSetting.GetLocalizedString("You are currently offline."),
                                        PanelGeneralMessageScript.Category.NOCONNECTION);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."), GameSetting.GetLocalizedString("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."), PanelGeneralMessageScript.Category.NOCONNECTION);
        }
        else
        {
            if (Attempt == 1)
            {
                Attempt = 2;
                http_StudentLogin();
            }
            else if (Attempt == 2)
            {
                Attempt = 3;
                http_StudentLogin();
            }
            else
            {
                string title = string.Empty;
                string msg = string.Empty;
                WWWProcessorManager.GetErrorTitleAndMessage(statusType, out title, out msg);
                ZapRalbeMexUtility.ShowGameMessageBox(title, msg, false, null);
            }
        }
    }

    /// <summary>
    /// Handles the profile-panel sign-in. Success switches to LOGIN_MODE, stores the shown username
    /// and password as last login and as X-game-code, clears the parent-portal keys, makes sure the
    /// account is saved and up to date, then migrates or loads the game. An error clears the
    /// password and tick, offline opens practice mode, and other statuses retry unless no password
    /// was entered.
    /// </summary>
    private void OnCompleteCallback_ProfileLogin(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        JsonResponse_StudentLogin jsonStudent = new JsonResponse_StudentLogin();
        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            jsonStudent = JsonConvert.DeserializeObject<JsonResponse_StudentLogin>(jsonString);
            Debug.Log("POST Success");
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Profile Login", "Success with username : " + inputUsername_Student.value);
            UserProfileManager.SetCurrentPlayerLoginMode(UserProfileManager.PlayerLoginMode.LOGIN_MODE);
            PlayerPrefs.SetString("LastLoginUsername", ProfileLoginUsernamelbl.text);
            PlayerPrefs.SetString("LastLoginPassword", ProfileLoginInputPassword.value);
            PlayerPrefs.SetString("X-game-code", ProfileLoginUsernamelbl.text);
            PlayerPrefs.DeleteKey("StudentUsernameFromParentPortal");
            PlayerPrefs.DeleteKey("StudentPasswordFromParentPortal");
            PlayerPrefs.DeleteKey("StudentgradeFromParentPortal");
            PlayerPrefs.DeleteKey("IsFromParentPortal");
            bool found = false;
            foreach (userprofile list in profile)
            {
                print(list.UserName);
                if (list.UserID == jsonStudent.data.game_profile[0].id)
                {
                    found = true;
                }
            }
            // A new account is added with the credentials from the student login inputs. The loop
            // below then overwrites the username, password and avatar with the response values for
            // the same id.
            if (found == false)
            {
                bool saveRememberPassword = false;
                bool saveCanRemember = false;

                if (jsonStudent.data.game_profile[0].user_role == "parent")
                {
                    saveRememberPassword = true;
                    saveCanRemember = true;
                }
                //multiple account system
                profile.Add(new userprofile(jsonStudent.data.game_profile[0].id, jsonStudent.data.game_profile[0].user_id, inputUsername_Student.value, inputPassword_Student.value, jsonStudent.data.game_profile[0].grade, jsonStudent.data.game_profile[0].avatar.name, jsonStudent.data.game_profile[0].user_role, saveCanRemember, saveRememberPassword));
                Debug.Log("save inside list");
                SaveFile();
            }
            // Every entry with the response id takes the server's username, password and avatar
            // name. Remember is first set from activeSelf and then again through rememberpassword
            // from activeInHierarchy, so the second value wins when the two differ.
            for (int a = 0; a < profile.Count; a++)
            {
                if (profile[a].UserID == jsonStudent.data.game_profile[0].id)
                {
                    profile[a].UserName = jsonStudent.data.game_profile[0].username;
                    profile[a].Password = jsonStudent.data.game_profile[0].password;
                    profile[a].AvatarId = jsonStudent.data.game_profile[0].avatar.name;
                    profile[a].Remember = RememberPasswordTick.activeSelf;
                    profile[a].rememberpassword(RememberPasswordTick.activeInHierarchy);
                    SaveFile();
                }
            }

            print("jsonStudent.data.game_profile.Length : " + jsonStudent.data.game_profile.Length);
            if (jsonStudent.data.game_profile.Length > 0)
            {
                PlayerPrefs.SetString("LastLoginFirstName", jsonStudent.data.game_profile[0].first_name);
                if (jsonStudent.data.old_db == "yes")
                {
                    profile_ID = jsonStudent.data.game_profile[0].id;
                    panelMigrationStudent.SetActive(true);
                }
                else
                {
                    _avatarID = jsonStudent.data.game_profile[0].avatar != null ? jsonStudent.data.game_profile[0].avatar.id : "999";

                    // loadGame starts the scene change, but the reward block below still runs in
                    // this same callback after it returns.
                    loadGame();
                }
            }
            else
            {
                Debug.Log("Profile ID ERROR, GAME PROFILE LENGTH EMPTY");
            }
            Debug.Log(GameSetting.DOMAIN_NAME);
            // Stores the same reward keys as the student sign-in callback, skipped while newlogin
            // shows that callback already stored them. The && short-circuits, so game_profile[1]
            // is only read on a "provision." domain.
            if(GameSetting.DOMAIN_NAME.Contains("provision.") && jsonStudent.data.game_profile[1].login_reward != null)
            {
                if (!newlogin)
                {
                    if (jsonStudent.data.game_profile[1].login_reward.coins != 0)
                    {
                        PlayerPrefs.SetInt(jsonStudent.data.game_profile[0].username + "loginreward", jsonStudent.data.game_profile[1].login_reward.coins);
                        TrackZapEvent.TrackEvent(TrackZapEvent.Category.DAILY_BONUS, "received login reward from api", "energy 0, coins " + jsonStudent.data.game_profile[1].login_reward.coins);
                        PlayerPrefs.SetString(PlayerPrefs.GetString("X-game-code") + "mission1_id&completed", "0");
                        PlayerPrefs.SetString(PlayerPrefs.GetString("X-game-code") + "mission2_id&completed", "0");
                        PlayerPrefs.SetInt(PlayerPrefs.GetString("X-game-code") + "DailyMissionAllCompletedissionAllCompleted", 0);
                    }
                    else if (jsonStudent.data.game_profile[1].login_reward.energy != 0)
                    {
                        PlayerPrefs.SetInt(jsonStudent.data.game_profile[0].username + "loginreward", jsonStudent.data.game_profile[1].login_reward.energy);
                        TrackZapEvent.TrackEvent(TrackZapEvent.Category.DAILY_BONUS, "received login reward from api", "energy 1, coins 0");
                        PlayerPrefs.SetString(PlayerPrefs.GetString("X-game-code") + "mission1_id&completed", "0");
                        PlayerPrefs.SetString(PlayerPrefs.GetString("X-game-code") + "mission2_id&completed", "0");
                        PlayerPrefs.SetInt(PlayerPrefs.GetString("X-game-code") + "DailyMissionAllCompletedissionAllCompleted", 0);
                    }
                    else
                    {
                        PlayerPrefs.SetInt(jsonStudent.data.game_profile[0].username + "loginreward", 0);
                    }
                    PlayerPrefs.SetInt(jsonStudent.data.game_profile[0].username + "loginday", jsonStudent.data.game_profile[1].login_reward.day);
                }
                Debug.Log(jsonStudent.data.game_profile[1].login_reward.coins);
                Debug.Log(jsonStudent.data.game_profile[1].login_reward.energy);
            }
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
        {
            Debug.Log("POST Failed");
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Student Login", "Failed with username : " + inputUsername_Student.value);
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Something's missing..."),
            GameSetting.GetLocalizedString("We can't find that username or password in our records. Make sure you've put it in correctly!"), PanelGeneralMessageScript.Category.WARNING);
            // A rejected password turns the show-password control back on in opaque white, clears
            // the remember tick and empties the password, so it must be typed again.
            ProfileLoginShowPassword.GetComponent<BoxCollider2D>().enabled = true;
            ProfileLoginShowPassword.color = new Vector4(1, 1, 1, 1);
            RememberPasswordTick.SetActive(false);
            ProfileLoginInputPassword.value = string.Empty;

        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
        {
            // Offline opens the practice-mode panel and hides the loading panel, since no retry
            // follows.
            panelEnterPracticeMode.gameObject.SetActive(true);
            panelEnterPracticeMode.GetComponent<TweenScale>().PlayForward();
            panelHTTPLoading.SetActive(false);
        }
        else
        {
            // With an empty password, an unclassified failure is reported as a missing password
            // rather than retried. Otherwise the domain chain runs as in the other login
            // callbacks.
            if (ProfileLoginInputPassword.value == string.Empty)
            {
                panelGeneralMessage.show(GameSetting.GetLocalizedString("Something's missing..."), GameSetting.GetLocalizedString("Please enter your password"), PanelGeneralMessageScript.Category.WARNING);
            }
            else if (Attempt == 1)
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
                string title = string.Empty;
                string msg = string.Empty;
                WWWProcessorManager.GetErrorTitleAndMessage(statusType, out title, out msg);
                ZapRalbeMexUtility.ShowGameMessageBox(title, msg, false, null);
            }
        }
    }

    /// <summary>
    /// Success flips the remember switch: turning it on copies the confirmed password into the
    /// login field, turning it off empties the field. The show-password control is then disabled
    /// and drawn in black at 0.569 alpha when a password is filled, or enabled in opaque black when
    /// empty. Entries matching the username get the new password and Remember flag, and the typed
    /// confirmation is cleared.
    /// </summary>
    private void OnCompleteCallback_RememberPasswordCheck(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        JsonResponse_StudentLogin jsonStudent = new JsonResponse_StudentLogin();
        jsonStudent = JsonConvert.DeserializeObject<JsonResponse_StudentLogin>(jsonString);
        if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            if (RememberPasswordTick.activeSelf == false)
            {
                TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Remember Password", "Success with username : " + inputUsername_Student.value);
                RememberPasswordTick.SetActive(true);
                ProfileLoginInputPassword.value = RememberPasswordInput.value;
            }
            else
            {
                TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Forget Password", "Success with username : " + inputUsername_Student.value);
                RememberPasswordTick.SetActive(false);
                ProfileLoginInputPassword.value = string.Empty;

            }
            if (ProfileLoginInputPassword.value == string.Empty)
            {
                ProfileLoginShowPassword.GetComponent<BoxCollider2D>().enabled = true;
                ProfileLoginShowPassword.color = new Vector4(0, 0, 0, 1);
            }
            else
            {
                ProfileLoginShowPassword.GetComponent<BoxCollider2D>().enabled = false;
                ProfileLoginShowPassword.color = new Vector4(0, 0, 0, 0.569f);
            }
            RememberPasswordPanelTWAlpha.PlayReverse();
            for (int a = 0; a < profile.Count; a++)
            {
                if (profile[a].UserName == ProfileLoginUsernamelbl.text)
                {
                    profile[a].Password = ProfileLoginInputPassword.value;
                    profile[a].rememberpassword(RememberPasswordTick.activeSelf);
                    SaveFile();
                }
            }
            RememberPasswordInput.value = string.Empty;
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_UNAUTHORISED || statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
        {
            Debug.Log("POST Failed");
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"), GameSetting.GetLocalizedString("The password you enter is incorrect."), PanelGeneralMessageScript.Category.WARNING);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"),
                                        GameSetting.GetLocalizedString("You are currently offline."),
                                        PanelGeneralMessageScript.Category.NOCONNECTION);
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."), GameSetting.GetLocalizedString("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."), PanelGeneralMessageScript.Category.NOCONNECTION);
        }
    }

    #region SAVE&LOAD

    /// <summary>
    /// Overwrites profiles.list with the whole profile list wrapped in a Save object through
    /// BinaryFormatter; File.Create truncates any earlier content. The savefile directory must
    /// already exist, which Start ensures.
    /// </summary>
    public void SaveFile()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/savefile" + "/profiles.list");

        Save save = new Save();
        save.profiles = profile;

        bf.Serialize(file, save);
        file.Close();
        Debug.Log(Application.persistentDataPath);
    }

    /// <summary>
    /// Replaces profile with the stored list when the file exists; otherwise profile stays as it
    /// is. Rows are not rebuilt here.
    /// </summary>
    public void LoadFile()
    {
        if (File.Exists(Application.persistentDataPath + "/savefile" + "/profiles.list"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/savefile" + "/profiles.list", FileMode.Open);

            Save save = (Save)bf.Deserialize(file);
            file.Close();
            profile = save.profiles;
        }
    }

    /// <summary>
    /// One saved account. UserID is the game profile id and ParentID the response's user_id. Origin
    /// holds the user_role, and "parent" lets the remember switch turn on without a password check.
    /// Remember decides whether returnProfilePassword gives the password back. Renaming or removing
    /// fields changes what BinaryFormatter expects in files already written.
    /// </summary>
    [Serializable]
    public class userprofile //save file
    {
        public string UserID;
        public string ParentID;
        public string UserName;
        public string Password;
        public string Grade;
        public string Origin;
        public string AvatarId; //for display
        public bool Remember;
        public bool Canremember;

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
        /// Sets only Remember; Canremember keeps its value.
        /// </summary>
        public void rememberpassword(bool a)
        {
            Remember = a;
        }
    }

    /// <summary>
    /// Root object written to and read from profiles.list. It wraps the list so the file holds a
    /// single Save graph.
    /// </summary>
    [Serializable]
    public class Save //save file
    {

        public List<userprofile> profiles = new List<userprofile>();


    }
    #endregion

    private void Update()
    {
    }
}
