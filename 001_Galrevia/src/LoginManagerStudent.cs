/*
 * Drives the student side of a login scene: a four-step sign-up carousel, a username and password
 * login, a "welcome back" shortcut built from stored credentials, and a one-time data migration.
 * Each sign-up page checks its own field and calls nextPage, and the last page posts everything to
 * the create endpoint. The returned credentials can be saved to PlayerPrefs before the scene
 * reloads into a guided tutorial login. Both login forms end in http_StudentLogin, which reads
 * only the main username and password inputs. A successful login either loads the game or, for
 * accounts flagged as old, shows a migration prompt that posts the saved profile id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

/// <summary>
/// Part of the state lives in PlayerPrefs across scene loads. IsFromParentPortal and the two
/// parent-portal credential keys are set by clickedPlayWithThisProfile, read by Start and the
/// tutorial checks, and deleted by loadGame. LastLoginUsername and LastLoginPassword are written on
/// a successful login and deleted by clickedNotYou.
/// </summary>
public class LoginManagerStudent : MonoBehaviour
{
	#region LOGIN STUDENT
	// LOGIN STUDENT FROM NEW LOGIN
	[SerializeField] private GameObject		panelStudentLogin;
	[SerializeField] private GameObject		panelLoginSuccess_Student;
	[SerializeField] private GameObject		objUsername_Student;
	[SerializeField] private GameObject		objPassword_Student;
	[SerializeField] private UIInput		inputUsername_Student;
	[SerializeField] private UIInput		inputPassword_Student;
	[SerializeField] private UILabel		lblWarningUserName_Student;
	[SerializeField] private UILabel		lblWarningPassword_Student;
	
	// LOGIN STUDENT FROM WELCOME BACK
	[SerializeField] private GameObject		panelStudentLogin_Return;
	[SerializeField] private GameObject		objUsername_Student_Return;
	[SerializeField] private GameObject		objPassword_Student_Return;
	[SerializeField] private UIInput		inputUsername_Student_Return;
	[SerializeField] private UIInput		inputPassword_Student_Return;
	[SerializeField] private UILabel		lblWarningUserName_Student_Return;
	[SerializeField] private UILabel		lblWarningPassword_Student_Return;
	/// <summary>
	/// Passed to CallAPI with both the sign-up request and the sign-in request.
	/// </summary>
	[SerializeField] private GameObject		panelHTTPLoading;
	[SerializeField] private PanelGeneralMessageScript panelGeneralMessage;

	// STUDENT LOGIN TUTORIAL
	[SerializeField] private GameObject		panelLoginTutorial;
	[SerializeField] private GameObject		userNameTutorial;
	[SerializeField] private GameObject		passwordTutorial;
	[SerializeField] private UILabel		lblUsernameTutorial;
	[SerializeField] private UILabel		lblPasswordTutorial;

	[SerializeField] private GameObject		panelWelcomeBack;
	[SerializeField] private UILabel		lblWelcomeBack_FirstName;
	[SerializeField] private UISprite		sprAvatar;

	#endregion

	#region CREATE PROFILE STUDENT
	[SerializeField] private UIInput		inputParentEmail;
	[SerializeField] private UIInput		inputFirstName;
	[SerializeField] private UIInput		inputLastInitial;
	[SerializeField] private UIPopupList	popupListAge;
	[SerializeField] private UIPopupList	popupListGrade;
	[SerializeField] private UIScrollablePopupList	dropDownCountry;
	/// <summary>
	/// Holds the localized "Country" placeholder until a country is picked; its text is then the
	/// country value that gets posted.
	/// </summary>
	[SerializeField] private UILabel		lblDropDownCountry;
	[SerializeField] private GameObject		btnCreateProfile;
	/// <summary>
	/// Filled with the new username, password and avatar once sign-up succeeds.
	/// </summary>
	[SerializeField] private SingleStudentCardScript createdSingleStudentCard;
	[SerializeField] private PanelGeneralMessageScript panelCreatedProfile;
	[SerializeField] private TweenScale		btnOK_CreatedProfile_Delay;

	[SerializeField] private GameObject		pivotStudent;
	[SerializeField] private GameObject		panelZero;
	/// <summary>
	/// Hidden in tutorial mode together with the sign-up back button.
	/// </summary>
	[SerializeField] private GameObject      lblForgotPassword;
	[SerializeField] private GameObject		btnBack_Signup;
	[SerializeField] private UILabel        lblTitleEnterParentEmail;
	[SerializeField] private UILabel        lblSubtitleEnterParentEmail;
	[SerializeField] private UILabel        lblAdviceEnterParentEmail;
	
	// Change Signup Language
	[SerializeField] private bool           isHomePlayer;
	#endregion
	
	public UICenterOnChild		gridAsCenter;
	/// <summary>
	/// Carousel pages, in the same order as the submit methods that call nextPage.
	/// </summary>
	public GameObject[]			pages;
	private int signUpPageIndex;

	private string				_avatarID;

	private JsonResponse_ParentListOfStudent jsonStudentProfiles;

	/// <summary>
	/// Credentials of the profile just created, kept so that clickedPlayWithThisProfile can hand
	/// them to the tutorial.
	/// </summary>
	private string				tempUserName;
	private string				tempPassword;

	// MIGRATION
	[SerializeField] private string profile_ID;
	[SerializeField] private GameObject panelMigrationStudent;
	[SerializeField] private GameObject btnCloseMigrationStudent;
	[SerializeField] private UILabel	lblMigrationTitle;
	[SerializeField] private UILabel	lblMigrationMsg;
	[SerializeField] private UILabel    lblMigrationBtnText;
	/// <summary>
	/// Must carry a LoadingProgressBar component, which is fetched again on each use.
	/// </summary>
	[SerializeField] private GameObject	_loadingProgressBarObj;
	[SerializeField] private GameObject panelMigrationStudentSuccess;

	#region MONOBEHAVIOUR
	private void Start()
	{
		panelWelcomeBack.SetActive(false);
		panelLoginTutorial.SetActive(false);
		passwordTutorial.SetActive(false);

		// Tutorial mode is set by clickedPlayWithThisProfile before the scene reloads. It skips
		// panel zero, slides the student pivot in, and shows the new username and password as
		// hints for the child to copy.
		if(PlayerPrefs.GetString("IsFromParentPortal") == "true")
		{
			Debug.Log("Showing Tutorial");

			panelZero.SetActive(false);
			pivotStudent.GetComponent<TweenPosition>().PlayForward();

			// The password field stays untappable until selectingPassword sees the hinted username
			// typed exactly.
			inputPassword_Student.GetComponent<BoxCollider2D>().enabled = false;

			panelLoginTutorial.SetActive(true);
			lblUsernameTutorial.text = PlayerPrefs.GetString("StudentUsernameFromParentPortal");
			lblPasswordTutorial.text = PlayerPrefs.GetString("StudentPasswordFromParentPortal");


			// IsFromParentPortal hide useless buttons
			lblForgotPassword.SetActive(false);
			btnBack_Signup.SetActive(false);
		}
		if(PlayerPrefs.GetString("IsFromParentPortal") == "true")
		{
			userNameTutorial.SetActive(true);
		}
		

		// The welcome-back branch is skipped whenever IsFromParentPortal is "true", so the
		// tutorial and welcome-back screens never show together.
		checkIsReturnUser();
	}
	
	// Parent Email Form Validation
	public void submitParentEmail()
	{
		if (isHomePlayer)
		{
			if (inputParentEmail.value == string.Empty || !inputParentEmail.value.Contains("@") || !inputParentEmail.value.Contains("."))
			{
				panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"), GameSetting.GetLocalizedString("Please provide a valid email address."), PanelGeneralMessageScript.Category.WARNING);
				return;
			}
            
			TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Player Sign Up", "Submited Email");
		}
		else
		{
			print("inputParentEmail.value.Length : " + inputParentEmail.value.Length);
            
			if (inputParentEmail.value == string.Empty || inputParentEmail.value.Length != 6)
			{
				panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"), GameSetting.GetLocalizedString("That's not right. Make sure you've spelled it correctly!"), PanelGeneralMessageScript.Category.WARNING);
				return;
			}
            
			TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Player Sign Up", "Submited Class Code");
		}
		
		nextPage();
	}
	#endregion

	/// <summary>
	/// Second sign-up step: both name fields must be non-empty, and any other content passes.
	/// </summary>
	public void submitFirstLastName()
	{
		if (inputFirstName.value == string.Empty)
		{
			panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"), GameSetting.GetLocalizedString("Name cannot be empty."), PanelGeneralMessageScript.Category.WARNING);
			return;
		}
		if (inputLastInitial.value == string.Empty)
		{
			panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"), GameSetting.GetLocalizedString("Initial cannot be empty."), PanelGeneralMessageScript.Category.WARNING);
			return;
		}

		TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Player Sign Up", "Submited FirstLastName");

		nextPage();
	}
	/// <summary>
	/// An unselected popup shows the localized "Select age" or "Select grade" placeholder. The
	/// sign-up callback also writes these placeholders back, so comparing against them detects a
	/// missing choice.
	/// </summary>
	public void submitAgeGrade()
	{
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

		TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Player Sign Up", "Submited AgeGrade");

		nextPage();
	}

	#region INTERACTION_PAGE
	// On Click Next On Last Page
	public void submitCountry()
	{
		// Any label text other than the placeholder counts as a selection, and that label text is
		// what http_quickSignUp sends as the country.
		if (lblDropDownCountry.text == GameSetting.GetLocalizedString("Country"))
		{
			panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops!"), GameSetting.GetLocalizedString("Please Select a Country."), PanelGeneralMessageScript.Category.WARNING);
			return;
		}
		else
		{
			TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Player Sign Up", "Selected Country");
			http_quickSignUp();
		}
	}

	/// <summary>
	/// Advances and centers the carousel, clamping at the last page. With 4 pages, index 3 becomes
	/// 4 and is reset to 3, so the last page stays centered. pages must not be empty.
	/// </summary>
	public void nextPage()
	{
		signUpPageIndex = signUpPageIndex + 1;
		print ("signUpPageIndex : " + signUpPageIndex);
		if (signUpPageIndex == pages.Length)
		{
			signUpPageIndex = pages.Length - 1;
		}
		gridAsCenter.CenterOn(pages[signUpPageIndex].transform);
	}

	/// <summary>
	/// Clamps at 0, so pressing back on the first page recenters it instead of indexing out of
	/// range.
	/// </summary>
	public void previousPage()
	{
		signUpPageIndex = signUpPageIndex - 1;
		if (signUpPageIndex < 0)
		{
			signUpPageIndex = 0;
		}
		gridAsCenter.CenterOn(pages[signUpPageIndex].transform);
	}

	#endregion
	
	#region HTTP_CRATE_QUICK_SIGNUP

	/// <summary>
	/// Builds one form post from every sign-up page. The first key depends on isHomePlayer, so the
	/// same input is sent either as parent_email or as class_code. The reply is handled by
	/// OnCompleteCallback_quickSignUp.
	/// </summary>
	public void http_quickSignUp()
	{
		string postURL = GameSetting.DOMAIN_NAME + "students/create/app-only";
		Dictionary<string, string> postData	   = new Dictionary<string, string>();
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

		// The localized Kindergarten choice is sent as "K", and every other grade goes as its
		// displayed text; for example "3" stays "3".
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
		
		// POST HTTP
		Dictionary<string, string> req_headers = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);
		WWWProcessorManager.CallAPI(postURL, postData, req_headers, OnCompleteCallback_quickSignUp, panelHTTPLoading, 60f);
	}

	/// <summary>
	/// The body is parsed before the status is checked, so the error branches can pass json.message
	/// to the localizer.
	/// </summary>
	private void OnCompleteCallback_quickSignUp(WWWProcessor.ResponseStatusType statusType, string jsonString)
	{
		JsonResponse_ParentListOfStudent json = new JsonResponse_ParentListOfStudent();
		json = JsonConvert.DeserializeObject<JsonResponse_ParentListOfStudent>(jsonString);

		if(statusType == WWWProcessor.ResponseStatusType.SUCCESS)
		{
			Debug.Log("POST Success");

			TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Create Student Profile", "Success");

			// Showing created profile login information
			foreach (var profile in json.data.game_profiles)
			{
				createdSingleStudentCard.username = profile.username;
				createdSingleStudentCard.password = profile.password;
				tempUserName = profile.username;
				tempPassword = profile.password;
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
			
			panelCreatedProfile.show(GameSetting.GetLocalizedString("Player Profile Created!"), GameSetting.GetLocalizedString("You need this login information to play! Write them down so you won't forget!"), PanelGeneralMessageScript.Category.GOOD);
			
			btnOK_CreatedProfile_Delay.PlayForward();
			
			// Reset input
			inputFirstName.value = string.Empty;
			inputLastInitial.value = string.Empty;
			inputParentEmail.value = string.Empty;

			popupListGrade.value = GameSetting.GetLocalizedString("Select grade");
			popupListAge.value = GameSetting.GetLocalizedString("Select age");

			print ("tempUserName : " + tempUserName);
		}
        else if(statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
		{
			Debug.Log("POST Failed");
			panelGeneralMessage.show(GameSetting.GetLocalizedString("Create Profile Error"), GameSetting.GetLocalizedString(json.message), PanelGeneralMessageScript.Category.WARNING);
			TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Create Student Profile", "Failed");

		}
		else if(statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
		{
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"), GameSetting.GetLocalizedString("You are currently offline."), PanelGeneralMessageScript.Category.NOCONNECTION);
		}
		else if(statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
		{
            panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."), GameSetting.GetLocalizedString("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."), PanelGeneralMessageScript.Category.NOCONNECTION);
		}
        else
        {
            panelGeneralMessage.show(GameSetting.GetLocalizedString("Create Profile Error"), GameSetting.GetLocalizedString(json.message), PanelGeneralMessageScript.Category.WARNING);
        }
	}


    /// <summary>
    /// Hands the new credentials to the next scene load. Start sees IsFromParentPortal and runs the
    /// guided login with these values as hints, and loadGame deletes all three keys once the
    /// student gets in.
    /// </summary>
    public void clickedPlayWithThisProfile()
    {
		PlayerPrefs.SetString("IsFromParentPortal", "true");
		PlayerPrefs.SetString("StudentUsernameFromParentPortal", tempUserName);
		PlayerPrefs.SetString("StudentPasswordFromParentPortal", tempPassword);

		string username = PlayerPrefs.GetString("StudentUsernameFromParentPortal");

		print ("username : " + username);

		TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Play from new signup", "clicked");

		SceneTransition.Instance.LoadScene("#newlogin");
    }

	#endregion

	#region STUDENT_LOGIN

	/// <summary>
	/// Shows the welcome-back panel only when an earlier login saved both a username and a password
	/// and the scene was not opened for the tutorial. It prefills the return form, hides the main
	/// login panel with zero alpha and plays the panel tweens; otherwise the main panel is made
	/// fully visible.
	/// </summary>
	private void checkIsReturnUser()
	{
		if(PlayerPrefs.GetString("LastLoginUsername") != string.Empty && PlayerPrefs.GetString("IsFromParentPortal") != "true" && PlayerPrefs.GetString("LastLoginPassword")!= string.Empty)
		{
			panelWelcomeBack.SetActive(true);


			string avatarID = PlayerPrefs.GetString("AvatarID");
			// The sprite name is built from the stored avatar id; for example, id "3" gives
			// "imgAvatar3@sprite".
			sprAvatar.spriteName = "imgAvatar" + avatarID + "@sprite";
			lblWelcomeBack_FirstName.text = PlayerPrefs.GetString("LastLoginUsername");
			// Prepare for next selection
			inputUsername_Student_Return.value = PlayerPrefs.GetString("LastLoginUsername");
			inputPassword_Student_Return.value = PlayerPrefs.GetString("LastLoginPassword");
			
			panelStudentLogin.GetComponent<UIPanel>().alpha = 0f;
			panelZero.GetComponent<UITweener>().PlayForward();
			pivotStudent.GetComponent<UITweener>().PlayForward();

		}
		else
		{
			panelStudentLogin.GetComponent<UIPanel>().alpha = 1f;
			panelWelcomeBack.SetActive(false);
		}
	}

	/// <summary>
	/// In tutorial mode, an exact match with the hinted username moves focus on to the password
	/// field without a tap.
	/// </summary>
	public void isTypingStudentUserName()
	{
		if(PlayerPrefs.GetString("IsFromParentPortal") == "true" && inputUsername_Student.value == PlayerPrefs.GetString("StudentUsernameFromParentPortal") )
		{
			selectingPassword();
		}
	}

	/// <summary>
	/// Runs every frame: the return panel tween plays forward while either return field has focus
	/// and reverses as soon as neither does.
	/// </summary>
	private void Update()
	{
		if (inputUsername_Student_Return.isSelected || inputPassword_Student_Return.isSelected)
		{
			panelStudentLogin_Return.GetComponent<UITweener>().PlayForward();
		}
		else
		{
			panelStudentLogin_Return.GetComponent<UITweener>().PlayReverse();
		}
	}

	/// <summary>
	/// The return form was already filled in by checkIsReturnUser, so this only plays the tween
	/// that reveals it.
	/// </summary>
	public void clickedLoginFromWelcomeBack()
	{
		panelWelcomeBack.GetComponent<UITweener>().PlayForward();
	}
	
	/// <summary>
	/// Forgets the stored login so that the next Start opens the main form directly. The login
	/// callback also calls this after a rejected sign-in, which clears the saved credentials and
	/// both main inputs. The avatar is reset to a fixed default sprite.
	/// </summary>
	public void clickedNotYou()
	{
		inputUsername_Student.value = string.Empty;
		inputPassword_Student.value = string.Empty;
		panelWelcomeBack.GetComponent<UITweener>().PlayForward();
		PlayerPrefs.DeleteKey("LastLoginFirstName");
		PlayerPrefs.DeleteKey("LastLoginUsername");
		PlayerPrefs.DeleteKey("LastLoginPassword");

		sprAvatar.spriteName = "imgAvatar6@sprite";
		
		panelStudentLogin.GetComponent<UIPanel>().alpha = 1f;
	}

	void showHTTPLoading(bool isShow)
	{
		panelHTTPLoading.SetActive(isShow);
	}

	/// <summary>
	/// In tutorial mode, a wrong username plays the hint's scale tween and keeps the password
	/// collider off, then returns early. The right username unlocks the password field and swaps
	/// the username hint for the password hint. Both modes then require a non-empty username before
	/// moving focus to the password input.
	/// </summary>
	public void selectingPassword()
	{
		// IS FROM PARENT PORTAL TUTORIAL
		if(PlayerPrefs.GetString("IsFromParentPortal") == "true")
		{		
			if (inputUsername_Student.value != PlayerPrefs.GetString("StudentUsernameFromParentPortal"))
			{
				userNameTutorial.GetComponent<TweenScale>().PlayForward();
				inputPassword_Student.GetComponent<BoxCollider2D>().enabled = false;
	
				return;
			}

			inputPassword_Student.GetComponent<BoxCollider2D>().enabled = true;

			userNameTutorial.SetActive(false);
			passwordTutorial.SetActive(true);
		}

		if (inputUsername_Student.value == string.Empty)
		{
			objUsername_Student.GetComponent<UITweener>().PlayForward();
			lblWarningUserName_Student.gameObject.SetActive(true);
		}
		else
		{
			inputPassword_Student.enabled = true;
			lblWarningUserName_Student.gameObject.SetActive(false);
			inputUsername_Student.RemoveFocus();
			inputPassword_Student.isSelected = true;
		}
	}
	
	/// <summary>
	/// The checks run in this order: tutorial password match, empty username, then empty password,
	/// and each one returns before any request is sent. The tutorial panel is hidden and the
	/// sign-in sent only when all three pass.
	/// </summary>
	public void submitLoginStudent()
	{
		// IS FROM PARENT PORTAL TUTORIAL
		if(PlayerPrefs.GetString("IsFromParentPortal") == "true")
		{
			if(inputPassword_Student.value != PlayerPrefs.GetString("StudentPasswordFromParentPortal"))
			{
				passwordTutorial.GetComponent<TweenScale>().PlayForward();
				return;	
			}
		}

		if (inputUsername_Student.value == string.Empty)
		{
			objUsername_Student.GetComponent<UITweener>().PlayForward();
			lblWarningUserName_Student.gameObject.SetActive(true);
			return;
		}

		lblWarningUserName_Student.gameObject.SetActive(false);

		if (inputPassword_Student.value == string.Empty)
		{
			objPassword_Student.GetComponent<UITweener>().PlayForward();
			lblWarningPassword_Student.gameObject.SetActive(true);
			return;
		}

		lblWarningUserName_Student.gameObject.SetActive(false);
		lblWarningPassword_Student.gameObject.SetActive(false);
		panelLoginTutorial.SetActive(false);
		
		http_StudentLogin();
		
	}

	/// <summary>
	/// Same focus step as selectingPassword, applied to the return form and without any tutorial
	/// checks.
	/// </summary>
	public void selectingPassword_Return()
	{
		if (inputUsername_Student_Return.value == string.Empty)
		{
			objUsername_Student_Return.GetComponent<UITweener>().PlayForward();
			lblWarningUserName_Student_Return.gameObject.SetActive(true);

		}
		else
		{
			inputPassword_Student_Return.enabled = true;
			lblWarningUserName_Student_Return.gameObject.SetActive(false);

			inputUsername_Student_Return.RemoveFocus();
			inputPassword_Student_Return.isSelected = true;
		}
	}
	
	public void submitLoginStudent_Return()
	{
		if (inputUsername_Student_Return.value == string.Empty)
		{
			objUsername_Student_Return.GetComponent<UITweener>().PlayForward();
			lblWarningUserName_Student_Return.gameObject.SetActive(true);
			return;
		}
		lblWarningUserName_Student_Return.gameObject.SetActive(false);
		if (inputPassword_Student_Return.value == string.Empty)
		{
			objPassword_Student_Return.GetComponent<UITweener>().PlayForward();
			lblWarningPassword_Student_Return.gameObject.SetActive(true);
			return;
		}
		lblWarningUserName_Student_Return.gameObject.SetActive(false);
		lblWarningPassword_Student_Return.gameObject.SetActive(false);

		// http_StudentLogin and its callback read only the main inputs, so the return values are
		// copied across before the request.
		inputUsername_Student.value = inputUsername_Student_Return.value;
		inputPassword_Student.value = inputPassword_Student_Return.value;

		TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Clicked", "Returned_Login");
		
		http_StudentLogin();
	}

	/// <summary>
	/// Deletes the three tutorial keys so that a later Start won't show the tutorial again. The
	/// first entry goes through the intro scene and records HasSeenIntro; after that the Hub loads
	/// directly.
	/// </summary>
	public void loadGame()
	{
		PlayerPrefs.DeleteKey("StudentUsernameFromParentPortal");
		PlayerPrefs.DeleteKey("StudentPasswordFromParentPortal");
		PlayerPrefs.DeleteKey("IsFromParentPortal");
		
		if (PlayerPrefs.GetString("HasSeenIntro") == "True")
		{
			SceneTransition.Instance.LoadScene("Hub");
		}
		else
		{
			PlayerPrefs.SetString("HasSeenIntro", "True");
			SceneTransition.Instance.LoadScene("AnimationHub_IntroAnimation");
		}
	}
	
	/// <summary>
	/// Posts the main form's username and password with a fixed app version string. The outcome is
	/// handled by OnCompleteCallback_StudentLogin.
	/// </summary>
	public void http_StudentLogin()
	{
		// Check Username and Password
		string postURL = GameSetting.DOMAIN_NAME + "auth/students/sign-in";
		Dictionary<string, string> postData	   = new Dictionary<string, string>();
		postData.Add("username", inputUsername_Student.value);
		postData.Add("password", inputPassword_Student.value);
        postData.Add("app_version", "v4.1.14");

		// POST HTTP
		Dictionary<string, string> req_headers = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);
		WWWProcessorManager.CallAPI(postURL, postData, req_headers, OnCompleteCallback_StudentLogin, panelHTTPLoading, 60f);
	}

	private void OnCompleteCallback_StudentLogin(WWWProcessor.ResponseStatusType statusType, string jsonString)
	{
		JsonResponse_StudentLogin json = new JsonResponse_StudentLogin();
		json = JsonConvert.DeserializeObject<JsonResponse_StudentLogin>(jsonString);

		if(statusType == WWWProcessor.ResponseStatusType.SUCCESS)
		{
			Debug.Log("POST Success");

			TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Student Login", "Success with username : " + inputUsername_Student.value);
			UserProfileManager.SetCurrentPlayerLoginMode(UserProfileManager.PlayerLoginMode.LOGIN_MODE);

			// checkIsReturnUser reads these saved values on the next Start to offer the
			// welcome-back shortcut.
			PlayerPrefs.SetString("LastLoginUsername", inputUsername_Student.value);
			PlayerPrefs.SetString("LastLoginPassword", inputPassword_Student.value);

			// SETTING FOR LOGIN REWARD
			PlayerPrefs.SetString("X-game-code", 		inputUsername_Student.value);

			print ("jsonStudent.data.game_profile.Length : " + json.data.game_profile.Length);

			// The first profile supplies the first name. If old_db is "yes", its id is kept in
			// profile_ID for clickedMigration_Student and the migration prompt replaces loading
			// the game. With no profiles nothing loads; only a log line is written.
			if(json.data.game_profile.Length > 0)
			{
				PlayerPrefs.SetString("LastLoginFirstName", json.data.game_profile[0].first_name);

				if (json.data.old_db == "yes")
				{
					profile_ID = json.data.game_profile[0].id;
					panelMigrationStudent.SetActive(true);
				}
				else
				{
					_avatarID = json.data.game_profile[0].avatar != null ? json.data.game_profile[0].avatar.id : "999";
					loadGame();
				}

			}
			else
			{
				print ("Profile ID ERROR, GAME PROFILE LENGTH EMPTY");
			}
			
			print(GameSetting.DOMAIN_NAME);
			// A login reward is stored only when a second entry exists with a login_reward and the
			// domain contains "develop.". The reward is read from entry 1 but keyed by entry 0's
			// username, so username "abc" gives the keys "abcloginreward" and "abcloginday". Coins
			// take precedence over energy, and if both are zero the reward is stored as 0.
			if(json.data.game_profile.Length > 1 && json.data.game_profile[1].login_reward != null && GameSetting.DOMAIN_NAME.Contains("develop."))
			{
				if (json.data.game_profile[1].login_reward.coins != 0)
				{
					PlayerPrefs.SetInt(json.data.game_profile[0].username+"loginreward", json.data.game_profile[1].login_reward.coins);
					TrackZapEvent.TrackEvent(TrackZapEvent.Category.DAILY_BONUS, "received login reward from api", "energy 0, coins " + json.data.game_profile[1].login_reward.coins);
					// Both non-zero reward branches also reset the two mission keys.
					PlayerPrefs.SetString("mission1_id&completed", "0");
					PlayerPrefs.SetString("mission2_id&completed", "0");
				}
				else if (json.data.game_profile[1].login_reward.energy != 0)
				{
					PlayerPrefs.SetInt(json.data.game_profile[0].username+"loginreward", json.data.game_profile[1].login_reward.energy);
					TrackZapEvent.TrackEvent(TrackZapEvent.Category.DAILY_BONUS, "received login reward from api", "energy 1, coins 0");
					PlayerPrefs.SetString("mission1_id&completed", "0");
					PlayerPrefs.SetString("mission2_id&completed", "0");
				}
				else
				{
					PlayerPrefs.SetInt(json.data.game_profile[0].username+"loginreward", 0);
				}
				
				PlayerPrefs.SetInt(json.data.game_profile[0].username+"loginday", json.data.game_profile[1].login_reward.day);

				Debug.Log(json.data.game_profile[1].login_reward.coins);
				Debug.Log(json.data.game_profile[1].login_reward.energy);
			}
		}
		else if(statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
		{
			Debug.Log("POST Failed");

			TrackZapEvent.TrackEvent(TrackZapEvent.Category.NEW_LOGIN, "Student Login", "Failed with username : " + inputUsername_Student.value);
			// After the message, clickedNotYou wipes the saved login and empties both main inputs,
			// so the student types the credentials again.
			panelGeneralMessage.show(GameSetting.GetLocalizedString("Something's missing..."), GameSetting.GetLocalizedString("We can't find that username or password in our records. Make sure you've put it in correctly!"), PanelGeneralMessageScript.Category.WARNING);
			clickedNotYou();
		}
		else if(statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
		{
			// The offline and timeout branches only show a message and leave the inputs and the
			// saved login untouched, so the same attempt can be retried.
			panelGeneralMessage.show(GameSetting.GetLocalizedString("Oops"), GameSetting.GetLocalizedString("You are currently offline."), PanelGeneralMessageScript.Category.NOCONNECTION);
		}
		else if(statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
		{
			panelGeneralMessage.show(GameSetting.GetLocalizedString("We're sorry, but..."), GameSetting.GetLocalizedString("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."), PanelGeneralMessageScript.Category.NOCONNECTION);
		}
	}
	
	#endregion

	#region Change Sign Up Language


	/// <summary>
	/// Switches the shared first sign-up input to parent-email mode: labels, placeholder text and a
	/// 256-character limit. submitParentEmail and http_quickSignUp read the mode through
	/// isHomePlayer.
	/// </summary>
	public void clickedHomePlayer()
	{
		print ("Clicked Home Player");
		isHomePlayer = true;

		lblTitleEnterParentEmail.text = GameSetting.GetLocalizedString("Parent's Email Address");
		lblSubtitleEnterParentEmail.text = GameSetting.GetLocalizedString("Email");
		lblAdviceEnterParentEmail.text = GameSetting.GetLocalizedString("Hey kids! Put in your parent's email address here if you're playing at home.");


		inputParentEmail.GetComponent<UILabel>().text = "example@example.com";
		inputParentEmail.GetComponent<UIInput>().defaultText = "example@example.com";
		
		inputParentEmail.characterLimit = 256;
	}

	/// <summary>
	/// Switches the same input to class-code mode; its 6-character limit matches the exact length
	/// that submitParentEmail requires.
	/// </summary>
	public void clickedTeacher()
	{
		print ("Clicked Teacher");
		isHomePlayer = false;

		lblTitleEnterParentEmail.text 	 = GameSetting.GetLocalizedString("Enter Your Class Code");
		lblSubtitleEnterParentEmail.text = GameSetting.GetLocalizedString("");
		lblAdviceEnterParentEmail.text 	 = GameSetting.GetLocalizedString("If your teacher has given you a class code, put it in here to join the class!");


		inputParentEmail.characterLimit  = 6;
		inputParentEmail.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Class Code");
		inputParentEmail.GetComponent<UIInput>().defaultText = GameSetting.GetLocalizedString("Class Code");

	}
	#endregion


	/// <summary>
	/// Also runs as the retry after a failure, because OnCompleteCallback_Migration re-shows this
	/// panel, and each attempt posts the profile_ID kept by the login callback. fakeLoadingProgress
	/// is started here by name, once per second, and cancelled in the callback. Renaming that
	/// method breaks both string-based calls.
	/// </summary>
	public void clickedMigration_Student()
	{
		panelMigrationStudent.SetActive(false);
		
		// Check Username and Password
		string postURL = GameSetting.DOMAIN_NAME_NO_VERSION + "migrate-database-v2";
		Dictionary<string, string> postData	   = new Dictionary<string, string>();
		postData.Add("profile_id", profile_ID);
		
		// POST HTTP
		Dictionary<string, string> req_headers = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);
		LoadingProgressBar _loadingProgressBar = _loadingProgressBarObj.GetComponent<LoadingProgressBar>();
		_loadingProgressBar.SetHeaderLabel(GameSetting.GetLocalizedString("Loading"));
		_loadingProgressBar.SetDescriptionLabel(GameSetting.GetLocalizedString("Please be patient as the magic happens for about a couple of minutes."));
		InvokeRepeating("fakeLoadingProgress", 1f, 1f);
		WWWProcessorManager.CallAPI(postURL, postData, req_headers, OnCompleteCallback_Migration, _loadingProgressBarObj, 120f);
	}

	/// <summary>
	/// Success swaps the prompt for the success panel. Any other status turns the prompt into a
	/// retry screen with its close button enabled. The progress timer is cancelled in both cases.
	/// </summary>
	private void OnCompleteCallback_Migration(WWWProcessor.ResponseStatusType statusType, string jsonString)
	{
		if(statusType == WWWProcessor.ResponseStatusType.SUCCESS)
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

		CancelInvoke("fakeLoadingProgress");
	}

	/// <summary>
	/// Advances by 0.015 on each tick but only passes values below 0.98 to the bar. Starting from
	/// 0, the 65th tick shows 0.975, and the bar then holds still until the request ends.
	/// </summary>
	public float fakeLoadingPercentage;
	private void fakeLoadingProgress()
	{
		fakeLoadingPercentage += 0.015f;
		LoadingProgressBar _loadingProgressBar = _loadingProgressBarObj.GetComponent<LoadingProgressBar>();
		
		if (fakeLoadingPercentage < 0.98f)
		{
			_loadingProgressBar.SetProgress(fakeLoadingPercentage);
		}
	}

}

/// <summary>
/// Newtonsoft fills these properties by matching the JSON keys, so the property names must match
/// the server's field names exactly.
/// </summary>
class JsonResponse_StudentLogin
{
	public string								status 		{ get; set; }				
	public string								message 	{ get; set; }				
	public JsonResponse_StudentLoginData		data 		{ get; set; }
}

/// <summary>
/// Entry 0 of game_profile holds the player's profile, and entry 1, when present, carries
/// login_reward. old_db is compared against "yes" to decide whether to offer migration.
/// </summary>
class JsonResponse_StudentLoginData
{
	public JsonResponse_StudentGameProfile[]	game_profile{ get; set; }
	public string								old_db		{ get; set; }
}
