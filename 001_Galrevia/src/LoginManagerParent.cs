/*
 * Runs the parent login, sign-up, forgot-password and old-data migration screens, sending each
 * form to the server and turning the reply into panel changes and localized messages. Button
 * handlers check input locally and then call an http_ or post method. That method's callback
 * deserializes the JSON reply into the JsonResponse_ classes and branches on the response status
 * and on exact server message strings. Login, sign-up and migration go through
 * WWWProcessorManager.CallAPI with a completion callback, while forgot-password builds its own WWW
 * request and polls it in a coroutine. State kept between calls includes the sign-up page index,
 * the show-password flag, the user id saved by a login for a later migration request, and the
 * progress value a repeating invoke advances during migration.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;


public class LoginManagerParent : MonoBehaviour
{
	/// <summary>
	/// Update tweens this panel forward while either login input has focus and back otherwise.
	/// </summary>
	[SerializeField] private GameObject panelParentLogin;
	
	[SerializeField] private GameObject objUsername_Parent;
	[SerializeField] private GameObject objPassword_Parent;
	[SerializeField] private UIInput inputUsername_Parent;
	[SerializeField] private UIInput inputPassword_Parent;
	[SerializeField] private UILabel lblWarningUserName_Parent;
	[SerializeField] private UILabel lblWarningPassword_Parent;

	[SerializeField] private GameObject panelForgotPassword_Parent;
	[SerializeField] private UIInput inputForgotPassword;

	[SerializeField] private GameObject panelHTTPLoading;
	[SerializeField] private GameObject panelLoginActivation;

	[SerializeField] private UILabel lblShowPassword;
	/// <summary>
	/// Sprites for imgEye: index 0 is used while passwords are masked and index 1 while they are
	/// visible, so at least two entries are needed.
	/// </summary>
	[SerializeField] private Sprite[] spriteEyes;
	[SerializeField] private UI2DSprite imgEye;

	[SerializeField] private UILabel lblVerificationEmailSentTo;
	[SerializeField] private GameObject panelCodeResent;
	[SerializeField] private UILabel lblResendCode;
	[SerializeField] private UILabel lblResendCode_Login;


	[SerializeField] private GameObject panelSignUpForParent;
	[SerializeField] private UIScrollablePopupList dropDownCountry;
	[SerializeField] private UILabel lblDropDownCountry;
	[SerializeField] private UIInput inputParentName;
	[SerializeField] private UIInput inputParentEmail;
	[SerializeField] private UIToggle checkBoxIsAbove18;
	[SerializeField] private UIInput inputParentPassword;
	[SerializeField] private UIInput inputParentConfirmPassword;
	[SerializeField] private UIInput inputVerifyCode;
	[SerializeField] private UIInput inputVerifyCodeFromLogin;
	[SerializeField] private PanelGeneralMessageScript panelGeneralMessage;
	[SerializeField] private GameObject btnSubmitCountry;

	[SerializeField] private GameObject panelMigrationParent;
	[SerializeField] private GameObject btnCloseMigrationParent;
	/// <summary>
	/// Set from the user id of a login whose reply flags old data, and sent by
	/// clickedMigration_Parent; until such a login it keeps its serialized value.
	/// </summary>
	[SerializeField] private string user_id;

	[SerializeField] private UILabel lblMigrationTitle;
	[SerializeField] private UILabel lblMigrationMsg;
	[SerializeField] private UILabel lblMigrationBtnText;

	[SerializeField] private GameObject _loadingProgressBarObj;

	[SerializeField] private GameObject panelMigrationParentSuccess;

	/// <summary>
	/// pages lists the sign-up steps in order, and signUpPageIndex is the one gridAsCenter is
	/// centered on; nextPage and previousPage keep it between 0 and pages.Length - 1.
	/// </summary>
	public UICenterOnChild gridAsCenter;
	public GameObject[] pages;
	private int signUpPageIndex;
	/// <summary>
	/// Toggled by hidePassword; it starts false, so the first call reveals the sign-up passwords.
	/// </summary>
	private bool isShowPassword;

	/// <summary>
	/// Progress value pushed to the bar by fakeLoadingProgress during migration; it is only ever
	/// increased and never reset, so a retried migration resumes from its last value.
	/// </summary>
	private float fakeLoadingPercentage = 0.01f;

	private void Start ()
	{
	}

	/// <summary>
	/// Runs every frame, so the login panel's tween direction follows focus: forward while the
	/// username or password input is selected, reverse as soon as neither is.
	/// </summary>
	private void Update ()
	{
		if (inputUsername_Parent.isSelected || inputPassword_Parent.isSelected)
		{
			panelParentLogin.GetComponent<UITweener>().PlayForward();
		}
		else
		{
			panelParentLogin.GetComponent<UITweener>().PlayReverse();
		}
	}

	/// <summary>
	/// Reached after a parent login whose reply does not flag old data.
	/// </summary>
	public void loadGame ()
	{
		SceneTransition.Instance.LoadScene ("ParentPortal");
	}

	/// <summary>
	/// Flips isShowPassword and switches both sign-up password inputs between plain and masked
	/// display; the login password input is left as it is. UpdateLabel redraws the text with the
	/// new input type, and MakePixelPerfect resizes the icon to the new sprite.
	/// </summary>
	public void hidePassword ()
	{
		isShowPassword = !isShowPassword;
		if (isShowPassword)
		{
			inputParentPassword.inputType = UIInput.InputType.Standard;
			inputParentConfirmPassword.inputType = UIInput.InputType.Standard;

			lblShowPassword.text = GameSetting.GetLocalizedString ("Hide");
			imgEye.sprite2D = spriteEyes [1];
		}
		else
		{
			inputParentPassword.inputType = UIInput.InputType.Password;
			inputParentConfirmPassword.inputType = UIInput.InputType.Password;

			lblShowPassword.text = GameSetting.GetLocalizedString ("Show");
			imgEye.sprite2D = spriteEyes [0];
		}

		imgEye.MakePixelPerfect ();
		inputParentPassword.UpdateLabel ();
		inputParentConfirmPassword.UpdateLabel ();
	}

	///////////////////////////////////////////////////////
	//
	// FOR PARENT
	//
	///////////////////////////////////////////////////////

	// Password textbox selected after username textbox
	public void selectingPassword_Parent ()
	{
		// An empty username blocks the move: the field's tween plays, its warning shows and focus
		// stays where it is. Otherwise the warning is cleared and focus passes from the username
		// input to the password input.
		if (inputUsername_Parent.value == string.Empty)
		{
			objUsername_Parent.GetComponent<UITweener>().PlayForward();
			lblWarningUserName_Parent.gameObject.SetActive(true);
		}
		else
		{
			lblWarningUserName_Parent.gameObject.SetActive(false);
			inputUsername_Parent.RemoveFocus();
			inputPassword_Parent.isSelected = true;
		}
	}

	/// <summary>
	/// Checks the username first and returns at the first empty field, so at most one warning is
	/// raised per press; both warnings are cleared only when both fields have text, just before the
	/// sign-in request.
	/// </summary>
	public void submitLoginParent ()
	{
		// Username field animation
		if (inputUsername_Parent.value == string.Empty)
		{
			objUsername_Parent.GetComponent<UITweener>().PlayForward();
			lblWarningUserName_Parent.gameObject.SetActive(true);
			return;
		}

		// Password field animation
		if (inputPassword_Parent.value == string.Empty)
		{
			objPassword_Parent.GetComponent<UITweener>().PlayForward();
			lblWarningPassword_Parent.gameObject.SetActive(true);
			return;
		}

		lblWarningUserName_Parent.gameObject.SetActive(false);
		lblWarningPassword_Parent.gameObject.SetActive(false);

		http_LoginParent ();
	}

	public void clickedForgotPassword ()
	{
		panelForgotPassword_Parent.SetActive(true);
	}

	public void submitForgotPasswordEmail ()
	{
		// An empty address plays the tween on the input's parent object and sends nothing.
		if (inputForgotPassword.value == string.Empty)
		{
			inputForgotPassword.transform.parent.gameObject.GetComponent<UITweener>().PlayForward();
			return;
		}

		postHTTPForgotPassword ();
	}

	public void clickedSignUp ()
	{
		TrackZapEvent.TrackEvent (TrackZapEvent.Category.PARENT_SIGN_UP, "clicked", "Sign up button");

		panelSignUpForParent.SetActive(true);
	}

	public void http_LoginParent ()
	{
		// Sends the typed email and password with a fixed app version string; the reply goes to
		// OnCompleteCallback_LoginParent, and panelHTTPLoading and a timeout argument of 60 are
		// handed to CallAPI.
		string url = GameSetting.DOMAIN_NAME + "auth/sign-in";

		Dictionary<string, string> postForm = new Dictionary<string, string>()
		{
			{ "email",  inputUsername_Parent.value },
			{ "password",  inputPassword_Parent.value },
			{ "app_version", "v4.1.14" }
		};

		Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);
		WWWProcessorManager.CallAPI(url, postForm, headers, OnCompleteCallback_LoginParent, panelHTTPLoading, 60);
	}

	private void OnCompleteCallback_LoginParent (WWWProcessor.ResponseStatusType statusType, string jsonString)
	{
		// The body is deserialized before the status is checked, so both the success and the error
		// branches read fields from it; the empty instance made first is replaced by the
		// deserialized one.
		JsonResponse_ParentLogin _jsonResponse = new JsonResponse_ParentLogin();
		_jsonResponse = JsonConvert.DeserializeObject<JsonResponse_ParentLogin>(jsonString);

		if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
		{
			// The id and role are written to PlayerPrefs before the role check, so a rejected
			// teacher login still leaves both stored.
			Debug.Log("POST Success");
			
			// Local save Parent's ID
			PlayerPrefs.SetString("X-Parent-Id", _jsonResponse.data.user.id);
			PlayerPrefs.SetString("X-Parent-Role", _jsonResponse.data.user.role);

			// The id is read back from PlayerPrefs only to print it.
			string _parentID = PlayerPrefs.GetString("X-Parent-Id");
			print("parentID : " + _parentID);

			// If role = teacher, rejects teacher.
			if (_jsonResponse.data.user.role == "teacher") {
				// Only an exact role of "teacher" gets the warning and no scene load; any other
				// role counts as a parent login.
				TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_SIGN_UP, "Teacher Login", "Detected");
				panelGeneralMessage.show (GameSetting.GetLocalizedString ("Login failed"), GameSetting.GetLocalizedString ("If you're a teacher, you will need to sign in via the Web."), PanelGeneralMessageScript.Category.WARNING);
			} else {
			
				TrackZapEvent.TrackEvent (TrackZapEvent.Category.PARENT_SIGN_UP, "Parent Login", "Success");

				// if has records in old databse under parent id, then go to migration
				if (_jsonResponse.data.old_db == "yes") {
					// old_db must be exactly "yes" to keep the user id for clickedMigration_Parent
					// and open the migration panel; any other value, including null, loads the
					// scene directly.
					user_id = _jsonResponse.data.user.id;
					panelMigrationParent.SetActive(true);
				} else {
					loadGame ();
				}
			}

		}
		else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
		{
			Debug.Log("POST Failed");

			// If parent hasn't activated their account, show hello code panel
			if ( _jsonResponse.message == "Account not activated")
			{
				// Only the exact server message "Account not activated" opens the activation
				// panel; every other error, whatever its message, shows the not-found-email
				// warning.
				TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_SIGN_UP, "Parent Login", "Account not activated");
				panelLoginActivation.SetActive(true);
				panelLoginActivation.GetComponent<UITweener> ().PlayForward ();
			}
			else
			{
				TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_SIGN_UP, "Parent Login", "Failed");
				panelGeneralMessage.show (GameSetting.GetLocalizedString ("We're sorry, but..."), GameSetting.GetLocalizedString ("We can't find that email address in our records."), PanelGeneralMessageScript.Category.WARNING);
			}
		}
		else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
		{
			// Offline and timeout results show connection messages; any other status type leaves
			// this callback without showing anything.
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops"), GameSetting.GetLocalizedString ("You are currently offline."), PanelGeneralMessageScript.Category.NOCONNECTION);
		}
		else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
		{
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("We're sorry, but..."), GameSetting.GetLocalizedString ("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."), PanelGeneralMessageScript.Category.NOCONNECTION);
		}
	}

	public void clickedSubmitCountry ()
	{
		// The dropdown label still reading the localized "Country", or the "Select country" that
		// restartPage writes, means nothing was picked.
		if (lblDropDownCountry.text == GameSetting.GetLocalizedString("Country") || lblDropDownCountry.text == GameSetting.GetLocalizedString("Select country"))
		{
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops!"), GameSetting.GetLocalizedString ("Please Select a Country."), PanelGeneralMessageScript.Category.WARNING);
			return;
		}

		TrackZapEvent.TrackEvent (TrackZapEvent.Category.PARENT_SIGN_UP, "Parent Sign Up", "Selected Country");
		// The carousel advances only after a country is chosen; clickedSubmitName and
		// clickedSubmitEmail follow the same check-then-nextPage pattern.
		nextPage ();
	}

	public void clickedSubmitName ()
	{
		if (inputParentName.value == string.Empty)
		{
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops!"), GameSetting.GetLocalizedString ("Please enter your name."), PanelGeneralMessageScript.Category.WARNING);
			return;
		}

		TrackZapEvent.TrackEvent (TrackZapEvent.Category.PARENT_SIGN_UP, "Parent Sign Up", "Submited Name");
		nextPage ();
	}

	public void clickedSubmitEmail ()
	{
		// Only checks that the text is non-empty and contains an "@" and a "." somewhere, in any
		// order: "a@b" is rejected while "a.b@c" passes.
		if (inputParentEmail.value == string.Empty || !inputParentEmail.value.Contains ("@") || !inputParentEmail.value.Contains ("."))
		{
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops!"), GameSetting.GetLocalizedString ("Please provide a valid email address."), PanelGeneralMessageScript.Category.WARNING);
			return;
		}

		TrackZapEvent.TrackEvent (TrackZapEvent.Category.PARENT_SIGN_UP, "Parent Sign Up", "Submited Email");
		nextPage ();
	}

	public void clickedSubmitPassword ()
	{
		// Empty fields are reported before a mismatch. A valid pair does not call nextPage but
		// sends the sign-up request straight away.
		if (inputParentPassword.value == string.Empty || inputParentConfirmPassword.value == string.Empty)
		{
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops!"), GameSetting.GetLocalizedString ("Please create a password."), PanelGeneralMessageScript.Category.WARNING);
			return;
		}

		else if (inputParentPassword.value != inputParentConfirmPassword.value)
		{
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops!"), GameSetting.GetLocalizedString ("Passwords do not match."), PanelGeneralMessageScript.Category.WARNING);
			return;
		}

		TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_SIGN_UP, "Parent Sign Up", "Submited Passwords");
		http_ParentSignUp ();
	}

	/// <summary>
	/// Returns the sign-up flow to its first page, clears the entered values and shows the
	/// code-verification notice. The country label gets the localized "Select country", which
	/// clickedSubmitCountry treats as no selection. The password inputs get the literal texts
	/// "Password" and "Confirm Password" rather than being emptied.
	/// </summary>
	public void restartPage ()
	{
		signUpPageIndex = 0;
		gridAsCenter.CenterOn(pages[signUpPageIndex].transform);

		// reset sign up parent.
		lblDropDownCountry.text = GameSetting.GetLocalizedString("Select country");
		checkBoxIsAbove18.value = false;
		inputParentName.value = string.Empty;
		inputParentEmail.value = string.Empty;
		inputParentPassword.value = "Password";
		inputParentConfirmPassword.value = "Confirm Password";
		panelGeneralMessage.show (GameSetting.GetLocalizedString ("Code Verification"), GameSetting.GetLocalizedString ("You can enter the verification code at the login page at a later time."), PanelGeneralMessageScript.Category.WARNING);
		// Switches both resend-code labels back on along with the colliders that make them
		// clickable.
		lblResendCode.enabled = true;
		lblResendCode_Login.gameObject.SetActive(true);
		lblResendCode.gameObject.GetComponent<BoxCollider2D>().enabled = true;
		lblResendCode_Login.gameObject.GetComponent<BoxCollider2D>().enabled = true;
	}
		
	/// <summary>
	/// Disabling the button's BoxCollider2D stops it from taking clicks until unlockBtnCountry
	/// turns the collider back on.
	/// </summary>
	public void lockBtnCountry ()
	{
		btnSubmitCountry.GetComponent<BoxCollider2D>().enabled = false;
	}

	public void unlockBtnCountry	()
	{
		btnSubmitCountry.GetComponent<BoxCollider2D>().enabled = true;
	}

	/// <summary>
	/// Steps forward one page and clamps at the last: with 4 pages, index 3 becomes 4, equals
	/// pages.Length and is set back to 3, so CenterOn always gets a valid page. The equality test
	/// is enough because the index only moves by one from a valid value.
	/// </summary>
	public void nextPage ()
	{
		signUpPageIndex++;
		print("signUpPageIndex : " + signUpPageIndex);
		if (signUpPageIndex == pages.Length)
		{
			signUpPageIndex = pages.Length-1;
		}
		gridAsCenter.CenterOn(pages[signUpPageIndex].transform);
	}

	/// <summary>
	/// Steps back one page and clamps at 0, so pressing back on the first page re-centers on that
	/// same page.
	/// </summary>
	public void previousPage ()
	{
		signUpPageIndex --;
		if (signUpPageIndex < 0)
		{
			signUpPageIndex = 0;
		}
		gridAsCenter.CenterOn(pages[signUpPageIndex].transform);
	}

	public void http_ParentSignUp ()
	{
		// The password comes from the confirm input, which clickedSubmitPassword has already
		// required to match the first one. The country sent is the dropdown label's text as
		// displayed, and the role, marketing, terms and register_from values are fixed.
		string url = GameSetting.DOMAIN_NAME + "auth/sign-up";

		Dictionary<string, string> postForm = new Dictionary<string, string>()
		{
			{ "name",  inputParentName.value },
			{ "email",  inputParentEmail.value },
			{ "password",  inputParentConfirmPassword.value },
			{ "role", "parent" },
			{ "is_marketing", "true" },
			{ "is_agree_tos", "1" },
			{ "country", lblDropDownCountry.text },
			{ "register_from", "app" },
			{ "device_name" , GameUtilZap.GetDeviceName() }
		};

		Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);
		WWWProcessorManager.CallAPI(url, postForm, headers, OnCompleteCallback_ParentSignUp, panelHTTPLoading, 60);
	}

	private void OnCompleteCallback_ParentSignUp (WWWProcessor.ResponseStatusType statusType, string jsonString)
	{
		JsonResponse_ParentSignUp _jsonResponse = new JsonResponse_ParentSignUp();
		_jsonResponse = JsonConvert.DeserializeObject<JsonResponse_ParentSignUp>(jsonString);

		if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
		{
			Debug.Log("POST Success");
			// On success the sign-up panel tweens out and the activation panel is hidden. The new
			// email and password are copied into the login inputs, so submitLoginParent can be
			// pressed without retyping.
			panelSignUpForParent.GetComponent<UITweener> ().PlayReverse ();

			panelLoginActivation.SetActive(false);

			panelGeneralMessage.show (GameSetting.GetLocalizedString ("Your account is ready!"), GameSetting.GetLocalizedString ("Log in to create your first player profile!"), PanelGeneralMessageScript.Category.GOOD);
			TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_SIGN_UP, "Parent Sign Up", "Successfully");

			inputUsername_Parent.value = inputParentEmail.value;
			inputPassword_Parent.value = inputParentPassword.value;

		}
		else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR)
		{
			Debug.Log("POST Failed");

			// Only the exact message "Email already used" gets the sign-in-or-recover hint; other
			// errors show the server's message passed through GetLocalizedString.
			if (_jsonResponse.message == "Email already used")
			{
				TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_SIGN_UP, "Parent Sign Up", "Email already used");
				panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops!"), GameSetting.GetLocalizedString ("That email address has already been used.") + "\n\n" + GameSetting.GetLocalizedString ("Please sign in or recover your password at the parent login page."), PanelGeneralMessageScript.Category.WARNING);
			}
			else
			{
				panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops!"), GameSetting.GetLocalizedString ("Error message:") + "\n" + GameSetting.GetLocalizedString (_jsonResponse.message), PanelGeneralMessageScript.Category.WARNING);
			}

		}
		else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
		{
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops"), GameSetting.GetLocalizedString ("You are currently offline."), PanelGeneralMessageScript.Category.NOCONNECTION);
		}
		else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
		{
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("We're sorry, but..."), GameSetting.GetLocalizedString ("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."), PanelGeneralMessageScript.Category.NOCONNECTION);
		}
		else
		{
			// Reached for any status other than the four handled above, showing the server message
			// under a profile error title.
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("Create Profile Error"), GameSetting.GetLocalizedString (_jsonResponse.message), PanelGeneralMessageScript.Category.WARNING);
		}
	}

	public void clickedSignUpSucessful ()
	{
		// Swaps the sign-up panel for the login panel.
		panelSignUpForParent.SetActive(false);
		panelParentLogin.SetActive(true);
	}

	///////////////////////////////////////////////////////
	//
	// POST : Forgot password
	//
	///////////////////////////////////////////////////////
	private void postHTTPForgotPassword ()
	{
		// Connectivity is checked before anything else, so an offline user gets a message and the
		// loading panel is never shown.
		if (!GameSetting.isOnline ())
		{
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops"), GameSetting.GetLocalizedString ("You are currently offline."), PanelGeneralMessageScript.Category.NOCONNECTION);
			return;
		}

		// The loading panel is hidden again at the end of wwwPostHTTPForgotPassword on every path:
		// success, error or timeout.
		panelHTTPLoading.SetActive (true);

		string url = GameSetting.DOMAIN_NAME + "auth/forgot-password";
		Debug.Log ("POST url: " + url);

		// Builds a URL-encoded form holding only the email and sends it through WWW with explicit
		// method-override and content-type headers; unlike login and sign-up, this request does
		// not go through WWWProcessorManager.
		WWWForm form = new WWWForm ();
		form.AddField ("email", inputForgotPassword.value);

		var headers = new Dictionary<string, string> ();
		headers ["X-HTTP-Method-Override"] = "POST";
		headers.Add ("Content-Type", "application/x-www-form-urlencoded");  // only for POST!!

		WWW www = new WWW (url, form.data, headers);
		StartCoroutine(wwwPostHTTPForgotPassword(www));
	}

	/// <summary>
	/// Polls the request once per frame for at most 30 seconds of Time.time and then handles one of
	/// three cases: finished without an error, finished with an error, or still running at the
	/// deadline, which is reported as a connection problem.
	/// </summary>
	private IEnumerator wwwPostHTTPForgotPassword (WWW www)
	{
		bool _isProcessSuccessful = false;

		float _processStartedTime = Time.time;
		while (!www.isDone && Time.time - _processStartedTime < 30f)
		{
			yield return null;
		}

		if (www.isDone)
		{
			Debug.Log (www.url);
			if (www.error == null)
			{
				Debug.Log ("post Ok!: " + www.text);

				// The reply is read with the login reply type, but only its status and message are
				// used.
				JsonResponse_ParentLogin jsonStudent = new JsonResponse_ParentLogin ();
				jsonStudent = JsonConvert.DeserializeObject<JsonResponse_ParentLogin>(www.text);
				print("jsonStudent.status : " + jsonStudent.status);

				// Only a status of exactly "success" counts; anything else shows the server's
				// message.
				if (jsonStudent.status == "success")
				{
					TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_SIGN_UP, "Parent Login", "Forgot Password Sent");

					panelForgotPassword_Parent.GetComponent<UITweener>().PlayReverse();
					// The message shows the address before the next line clears the input.
					panelGeneralMessage.show (GameSetting.GetLocalizedString ("Email sent to") + "\n\n" + inputForgotPassword.value, GameSetting.GetLocalizedString ("Please check your email to reset your password.") + "\n" + GameSetting.GetLocalizedString ("If you didn't get it please check your junk folder."), PanelGeneralMessageScript.Category.GOOD);
					inputForgotPassword.value = string.Empty;
				}
				else
				{
					panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oh no!"), "\n" + GameSetting.GetLocalizedString (jsonStudent.message), PanelGeneralMessageScript.Category.WARNING);
				}
			}
			else
			{
				Debug.Log ("post NOT OK: " + www.error);
				panelGeneralMessage.show (GameSetting.GetLocalizedString ("We're sorry, but..."), GameSetting.GetLocalizedString ("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."), PanelGeneralMessageScript.Category.NOCONNECTION);
			}
		}
		else
		{
			Debug.Log ("Timeout " + www.error);
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("We're sorry, but..."), GameSetting.GetLocalizedString ("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."), PanelGeneralMessageScript.Category.NOCONNECTION);
		}

		panelHTTPLoading.SetActive (false);
	}

	// PING SERVER FOR PARENT
	public void clickedMigration_Parent ()
	{
		panelMigrationParent.SetActive(false);

		// Uses the unversioned domain and the user id saved by OnCompleteCallback_LoginParent, so
		// this request depends on an earlier login whose reply flagged old data.
		string url = GameSetting.DOMAIN_NAME_NO_VERSION + "migrate-database-v2";

		Dictionary<string, string> postForm = new Dictionary<string, string>()
		{
			{ "user_id",  user_id }
		};

		// Starts from the headers that carry the current logged-in game code and adds one more
		// fixed header.
		Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);
		headers.Add("MoreA", "ABC");

		LoadingProgressBar loadingProgressBar = _loadingProgressBarObj.GetComponent<LoadingProgressBar>();
		loadingProgressBar.SetHeaderLabel( GameSetting.GetLocalizedString("Loading") );
		loadingProgressBar.SetDescriptionLabel( GameSetting.GetLocalizedString("Please be patient as the magic happens for about a couple of minutes.") );
		// Ticks fakeLoadingProgress once a second after a one-second delay until
		// OnCompleteCallback_Migration cancels it; the progress bar object is also passed to
		// CallAPI as the loading object.
		InvokeRepeating("fakeLoadingProgress", 1, 1);

		// The 120 passed as the timeout covers the couple of minutes the message asks the user to
		// wait.
		WWWProcessorManager.CallAPI(url, postForm, headers, OnCompleteCallback_Migration, _loadingProgressBarObj, 120);
	}

	/// <summary>
	/// Runs for every outcome: success swaps to the success panel, and every other status reopens
	/// the migration panel with its close button and retry wording. In both cases the repeating
	/// progress tick is stopped afterwards.
	/// </summary>
	private void OnCompleteCallback_Migration (WWWProcessor.ResponseStatusType statusType, string jsonString)
	{
		if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
		{
			Debug.Log("POST Success");

			panelMigrationParent.SetActive(false);
			panelMigrationParentSuccess.SetActive (true);
			
		}
		else 
		{
			panelMigrationParent.SetActive(true);
			btnCloseMigrationParent.SetActive(true);

			lblMigrationMsg.text = GameSetting.GetLocalizedString("Oops! There was a problem during data migration. Please try again!");
			lblMigrationTitle.text = GameSetting.GetLocalizedString("Migration Failed");

			lblMigrationBtnText.text = GameSetting.GetLocalizedString("Retry");
		}

		CancelInvoke("fakeLoadingProgress");
	}

	/// <summary>
	/// Adds 0.015 per tick but only passes values below 0.98 to the bar. Starting from 0.01, tick
	/// 64 shows 0.97 and tick 65 reaches 0.985, so the bar stays at 0.97 from then on while the
	/// counter keeps rising.
	/// </summary>
	private void fakeLoadingProgress ()
	{
		fakeLoadingPercentage += 0.015f;
		LoadingProgressBar loadingProgressBar = _loadingProgressBarObj.GetComponent<LoadingProgressBar>();
		if (fakeLoadingPercentage < 0.98f)
		{
			loadingProgressBar.SetProgress( fakeLoadingPercentage );
		}
	}
}
