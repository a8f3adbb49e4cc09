/*
 * Drives the parent login, sign-up and forgot-password screens. It checks NGUI input fields, posts
 * them to the auth endpoints, and turns each response status into a dialog, a panel or a follow-up
 * call. Login and sign-up share the Attempt counter, which picks the host. Any status other than
 * success, error, offline or timeout retries first on the processing host and then on the backup
 * host, and only then shows a generic error. A successful sign-up copies the new credentials into
 * the login fields and calls http_LoginParent, so the two flows chain. Forgot-password instead
 * polls a WWW request in a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine.UI;
using System.Linq;
using TMPro;


public class ParentManager : MonoBehaviour {

	[Header ("Log In")]
	[SerializeField] private GameObject panelParentLogin;
	[SerializeField] private GameObject objUsername_Parent;
	[SerializeField] private UILabel lblWarningUserName_Parent;
	[SerializeField] private GameObject objPassword_Parent;
	[SerializeField] private UILabel lblWarningPassword_Parent;
	[SerializeField] private UILabel lblShowPassword;
	[SerializeField] private GameObject imgEyeOpen;
	[SerializeField] private GameObject imgEyeClose;
	/// <summary>
	/// Filled by the sign-up success callback with the new account's email and password, which
	/// http_LoginParent then reads.
	/// </summary>
	[SerializeField] public UIInput inputUsername_Parent;
	[SerializeField] public UIInput inputPassword_Parent;

	[Header ("Sign Up")]
	[SerializeField] private UILabel lblDropDownCountry;
	[SerializeField] private UIInput inputParentName;
	[SerializeField] private UIInput inputParentEmail;
	[SerializeField] private UIInput inputParentPassword;
	[SerializeField] private UIInput inputParentConfirmPassword;
	[SerializeField] private GameObject panelSignUpForParent;

	[Header ("Uncategorized")]
	[SerializeField] private NewParentPortalManager ParentPortalManager;
	[SerializeField] private UIInput inputForgotPassword;
	[SerializeField] private GameObject panelForgotPassword_Parent;
	[SerializeField] private GameObject panelKidProfilePage;
	/// <summary>
	/// Loading overlay shown before login and forgot-password requests; the login callback hides it
	/// on teacher rejection, errors and the final failure, but leaves it on the parent-success
	/// path.
	/// </summary>
	[SerializeField] private GameObject panelHTTPLoading;
	[SerializeField] private GameObject ParentPortal;
	[SerializeField] private NewParentPortalManager ParentPortalmanager;
	[SerializeField] private PanelGeneralMessageScript panelGeneralMessage;
	/// <summary>
	/// Set only when the server reports the account in the old database, just before the migration
	/// panel opens.
	/// </summary>
	[SerializeField] private string user_id;
	[SerializeField] private GameObject panelMigrationParent;
	[SerializeField] private TweenPosition LoginPanelTWPos;



	/// <summary>
	/// Centers the sign-up carousel; nextPage and previousPage point it at pages[signUpPageIndex].
	/// </summary>
	public UICenterOnChild gridAsCenter;
	public GameObject[] pages;
	/// <summary>
	/// Index of the sign-up page in view, kept within 0 to pages.Length - 1 by nextPage and
	/// previousPage.
	/// </summary>
	private int signUpPageIndex;

	/// <summary>
	/// Toggled by hidePassword; starts false, so the first call unmasks the fields.
	/// </summary>
	private	bool isShowPassword = false;
	/// <summary>
	/// Selects the host for login and sign-up: 1 is DOMAIN_NAME, 2 PROCESSING_DOMAIN_NAME, 3
	/// BACKUP_DOMAIN_NAME. Both submit methods reset it to 1, and the callbacks raise it on
	/// retryable statuses.
	/// </summary>
	private int Attempt = 1;
	

	void Start () {
		// Snaps the login panel to the tween's start position so a forward play slides it from
		// there.
		LoginPanelTWPos.transform.localPosition = LoginPanelTWPos.from;
	}

	void Update () {

	}

	public void ClearParentUsernameAndPassword () {
		inputUsername_Parent.value = string.Empty;
		inputPassword_Parent.value = string.Empty;
	}


	public void ClearForgetPassword () {

		inputForgotPassword.value = string.Empty;
	} 




	public void KidProfilePageOnOff () {

		if (panelKidProfilePage.activeSelf) {
			panelKidProfilePage.SetActive (false);
		} else {
			panelKidProfilePage.SetActive (true);
		}
	}

	public void ParentSignUpOnOff () {

		// Closes the panel only when it is active and not fully opaque; when alpha is exactly 1,
		// or the panel is inactive, it ends up active, so this call cannot hide a fully shown
		// panel.
		if (panelSignUpForParent.activeSelf && panelSignUpForParent.GetComponent<UIPanel> ().alpha != 1) {
			panelSignUpForParent.SetActive (false);
		} else {
			panelSignUpForParent.SetActive (true);
		}
	}




	public void submitLoginParent () {
		// Username is checked first, so with both fields empty only the username warning and tween
		// play; the request goes out only once both are filled.
		if (inputUsername_Parent.value == string.Empty) {
			objUsername_Parent.GetComponent<UITweener> ().PlayForward ();
			lblWarningUserName_Parent.gameObject.SetActive (true);

			return;
		} else if (inputPassword_Parent.value == string.Empty) {
			objPassword_Parent.GetComponent<UITweener> ().PlayForward ();
			lblWarningPassword_Parent.gameObject.SetActive (true);
			return;
		}

		lblWarningUserName_Parent.gameObject.SetActive (false);
		lblWarningPassword_Parent.gameObject.SetActive (false);
		// Each fresh login starts on the primary host.
		Attempt = 1;
		http_LoginParent ();
	}

	public void loadGame () {
		SceneTransition.Instance.LoadScene ("ParentPortal");
	}

	public void http_LoginParent () {
		string domainNames = GameSetting.DOMAIN_NAME + "auth/sign-in";
		// The initial value already covers attempt 1 and any value outside 1 to 3.
		if (Attempt == 1) {
			domainNames = GameSetting.DOMAIN_NAME + "auth/sign-in";
		} else if (Attempt == 2) {
			domainNames = GameSetting.PROCESSING_DOMAIN_NAME + "auth/sign-in";
		} else if (Attempt == 3) {
			domainNames = GameSetting.BACKUP_DOMAIN_NAME + "auth/sign-in";
		}
		
		Dictionary<string, string> _DictParameters = new Dictionary<string, string>();
		_DictParameters.Add("email", inputUsername_Parent.value);
		_DictParameters.Add("password", inputPassword_Parent.value);
		_DictParameters.Add("app_version", "v4.1.14");

		//Optional for loading purposes
		panelHTTPLoading.SetActive (true);

		Dictionary<string, string> _DictHeaders = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);

		// CALL API AND PROCESS ON CALLBACK
		WWWProcessorManager.CallAPI(domainNames, _DictParameters, _DictHeaders, OnCompleteCallback_LoginParent, timeOutDuration: 60);
	}

	/// <summary>
	/// Handles the sign-in response by status. Any status outside the four named ones retries
	/// through the hosts: Attempt 1 becomes 2 and calls the processing host, 2 becomes 3 and calls
	/// the backup host, and a further failure at 3 reaches the final branch.
	/// </summary>
	void OnCompleteCallback_LoginParent (WWWProcessor.ResponseStatusType statusType, string jsonString) {
		var jsonResponse_ParentLogin = new JsonResponse_ParentLogin();
		if (statusType == WWWProcessor.ResponseStatusType.SUCCESS) {
			jsonResponse_ParentLogin = JsonConvert.DeserializeObject<JsonResponse_ParentLogin>(jsonString);

			Debug.Log ("POST Success");

			// Id and role are stored before the role check, so a rejected teacher login still
			// leaves them in PlayerPrefs.
			PlayerPrefs.SetString ("X-Parent-Id", jsonResponse_ParentLogin.data.user.id);
			PlayerPrefs.SetString ("X-Parent-Role", jsonResponse_ParentLogin.data.user.role);

			var parentID = PlayerPrefs.GetString ("X-Parent-Id");


			print ("parentID : " + parentID);

			// Teachers are turned away with a dialog; only other roles continue toward the portal.
			if (jsonResponse_ParentLogin.data.user.role == "teacher") {
				panelHTTPLoading.SetActive (false);
				TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_SIGN_UP, "Teacher Login", "Detected");
				panelGeneralMessage.show (GameSetting.GetLocalizedString ("Login failed"), 
					GameSetting.GetLocalizedString ("If you're a teacher, you will need to sign in via the Web."), 
					PanelGeneralMessageScript.Category.WARNING);
			} else {
				
				TrackZapEvent.TrackEvent (TrackZapEvent.Category.PARENT_SIGN_UP, "Parent Login", "Success");
				// An old_db value of "yes" sends the parent to the migration panel instead of
				// starting the portal.
				if (jsonResponse_ParentLogin.data.old_db == "yes") {
					user_id = jsonResponse_ParentLogin.data.user.id;
					panelMigrationParent.SetActive (true);
				} else {
					ParentPortalmanager.Starting ();
				}
			}
		} else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR) {
			panelHTTPLoading.SetActive (false);
			Debug.Log ("POST Failed");
			// The error body is parsed for its message text, which is matched by substring below.
			jsonResponse_ParentLogin = JsonConvert.DeserializeObject<JsonResponse_ParentLogin>(jsonString);
			if (jsonResponse_ParentLogin.message == "Account not activated") {
				TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_SIGN_UP, "Parent Login", "Account not activated");
			}

			// The empty-field checks come before the server message, and a message that matches
			// none of the substrings shows no dialog, although the loading panel is already
			// hidden.
			if (inputUsername_Parent.value == string.Empty) {
				panelGeneralMessage.show (GameSetting.GetLocalizedString ("We're sorry, but..."), 
					GameSetting.GetLocalizedString ("Please make sure the email field is not empty"),
					PanelGeneralMessageScript.Category.WARNING);
			}else if(inputPassword_Parent.value == string.Empty){
				panelGeneralMessage.show (GameSetting.GetLocalizedString ("We're sorry, but..."), 
					GameSetting.GetLocalizedString ("Please make sure the password field is not empty"),
					PanelGeneralMessageScript.Category.WARNING);

			} else if (jsonResponse_ParentLogin.message.Contains ("email address you used is invalid")) {
				panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops!"), 
					GameSetting.GetLocalizedString ("The email you entered is invalid, please make sure you entered a valid email."),
					PanelGeneralMessageScript.Category.WARNING);
			} else if (jsonResponse_ParentLogin.message.Contains ("find that username or password in our records")) {
				TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_SIGN_UP, "Parent Login", "Failed");
				panelGeneralMessage.show (GameSetting.GetLocalizedString ("We're sorry, but..."), 
					GameSetting.GetLocalizedString ("We can't find that username or password in our records. Make sure you've put it in correctly!"),
					PanelGeneralMessageScript.Category.WARNING);
			}
		} else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE) {
			print ("no connection");
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops"), 
				GameSetting.GetLocalizedString ("You are currently offline."),
				PanelGeneralMessageScript.Category.NOCONNECTION);


			this.panelHTTPLoading.SetActive (false);
		} else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT) {
			print ("time out");
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("We're sorry, but..."), 
				GameSetting.GetLocalizedString ("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."),
				PanelGeneralMessageScript.Category.NOCONNECTION);
			this.panelHTTPLoading.SetActive (false);
		} else if(Attempt == 1){
			print ("no connection");
			Attempt = 2;
			http_LoginParent ();
		}else if(Attempt == 2){
			Attempt = 3;
			http_LoginParent ();
		}else {
			this.panelHTTPLoading.SetActive (false);
			string _errorTitle = string.Empty;
			string _errorMessage = string.Empty;
			// After the backup host also fails, the processor supplies a ready title and message,
			// which are shown without further localization.
			WWWProcessorManager.GetErrorTitleAndMessage (statusType, out _errorTitle, out _errorMessage);
			ZapRalbeMexUtility.ShowGameMessageBox (_errorTitle, _errorMessage, needToLocalize: false);
		}
	}

	/// <summary>
	/// Toggles masking on the sign-up password and confirm fields, not the login password, and
	/// swaps the eye icons to match.
	/// </summary>
	public void hidePassword () {
		isShowPassword = !isShowPassword;
		if (isShowPassword) {
			inputParentPassword.inputType = UIInput.InputType.Standard;
			inputParentConfirmPassword.inputType = UIInput.InputType.Standard;

			imgEyeOpen.SetActive (true);
			imgEyeClose.SetActive (false);
		} else {
			inputParentPassword.inputType = UIInput.InputType.Password;
			inputParentConfirmPassword.inputType = UIInput.InputType.Password;

			imgEyeOpen.SetActive (false);
			imgEyeClose.SetActive (true);
		}
		// Refreshes both labels so the new input type shows at once.
		inputParentPassword.UpdateLabel ();
		inputParentConfirmPassword.UpdateLabel ();
	}








	/// <summary>
	/// First sign-up page: requires a name and a country other than the placeholder, then advances
	/// the carousel.
	/// </summary>
	public void clickedSubmitName () {
		if (inputParentName.value == string.Empty) {
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops!"),
				GameSetting.GetLocalizedString ("Please enter your name."),
				PanelGeneralMessageScript.Category.WARNING);
			return;
		}

		// Tracked before the country check, so the event fires even when the country is still
		// unset.
		TrackZapEvent.TrackEvent (TrackZapEvent.Category.PARENT_SIGN_UP, "Parent Sign Up", "Submited Name");
		if (lblDropDownCountry.text == GameSetting.GetLocalizedString ("Country")) {
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops!"),
				GameSetting.GetLocalizedString ("Please Select a Country."),
				PanelGeneralMessageScript.Category.WARNING);
			return;
		}

		nextPage ();
	}




	public void clickedSubmitEmail () {
		// Only requires an @ and a dot anywhere in the email, so "a@b." passes.
		if (inputParentEmail.value == string.Empty || !inputParentEmail.value.Contains ("@") || !inputParentEmail.value.Contains (".")) {
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops!"),
				GameSetting.GetLocalizedString ("Please provide a valid email address."),
				PanelGeneralMessageScript.Category.WARNING);
			return;
		}

		if (inputParentPassword.value == string.Empty) {
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops!"),
				GameSetting.GetLocalizedString ("Please enter a password"),
				PanelGeneralMessageScript.Category.WARNING);
			return;
		}
		if (inputParentConfirmPassword.value == string.Empty) {
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops!"),
				GameSetting.GetLocalizedString ("Please re-enter your password"),
				PanelGeneralMessageScript.Category.WARNING);
			return;
		}

		if (inputParentPassword.value != inputParentConfirmPassword.value) {
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops!"),
				GameSetting.GetLocalizedString ("Passwords do not match."),
				PanelGeneralMessageScript.Category.WARNING);
			return;
		}

		// Reached only once both fields match, so their lengths are equal; a 5-character password
		// such as "abc12" stops here.
		if (inputParentPassword.value.Length < 6 || inputParentConfirmPassword.value.Length < 6) {
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops!"),
				GameSetting.GetLocalizedString ("Please enter a password at least 6 characters long"),
				PanelGeneralMessageScript.Category.WARNING);
			return;
		}
		TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_SIGN_UP, "Parent Sign Up", "Submited Email");
		// A fresh sign-up starts on the primary host.
		Attempt = 1;
		http_ParentSignUp ();
	}

	public void http_ParentSignUp () {
		string domainNames = GameSetting.DOMAIN_NAME + "auth/sign-up";
		if (Attempt == 1) {
			domainNames = GameSetting.DOMAIN_NAME + "auth/sign-up";
		} else if (Attempt == 2) {
			domainNames = GameSetting.PROCESSING_DOMAIN_NAME + "auth/sign-up";
		} else if (Attempt == 3) {
			domainNames = GameSetting.BACKUP_DOMAIN_NAME + "auth/sign-up";
		}
		Dictionary<string, string> _DictParameters = new Dictionary<string, string>();
		_DictParameters.Add("name",inputParentName.value);
		_DictParameters.Add("email",inputParentEmail.value);
		// Sends the confirm value, which equals the password because clickedSubmitEmail returns on
		// a mismatch.
		_DictParameters.Add("password",inputParentConfirmPassword.value);
		_DictParameters.Add("role", "parent");
		_DictParameters.Add("is_marketing", "true");
		_DictParameters.Add("is_agree_tos", "1");
		_DictParameters.Add("country",lblDropDownCountry.text);
		_DictParameters.Add("register_from","app");
		_DictParameters.Add("device_name", GameUtilZap.GetDeviceName ());
		// Moves the carousel back one page before the request; each retry calls it again, clamped
		// at page 0.
		previousPage ();

		Dictionary<string, string> _DictHeaders = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);

		// CALL API AND PROCESS ON CALLBACK
		WWWProcessorManager.CallAPI(domainNames, _DictParameters, _DictHeaders, OnCompleteCallback_ParentSignUp, panelHTTPLoading, timeOutDuration: 60);
	}

	/// <summary>
	/// Handles the sign-up response with the same status order and host retries as the login
	/// callback.
	/// </summary>
	void OnCompleteCallback_ParentSignUp (WWWProcessor.ResponseStatusType statusType, string jsonString) {
		var jsonResponse_ParentSignUp = new JsonResponse_ParentSignUp ();
		if (statusType == WWWProcessor.ResponseStatusType.SUCCESS) {
			jsonResponse_ParentSignUp = JsonConvert.DeserializeObject<JsonResponse_ParentSignUp>(jsonString);

			Debug.Log ("POST Success");

			panelSignUpForParent.GetComponent<UITweener> ().PlayReverse ();
			TrackZapEvent.TrackEvent(TrackZapEvent.Category.PARENT_SIGN_UP, "Parent Sign Up", "Successfully");

			// Copies the new credentials into the login fields, because http_LoginParent reads its
			// email and password from them.
			inputUsername_Parent.value = inputParentEmail.value;
			inputPassword_Parent.value = inputParentPassword.value;
			this.ParentPortalManager.newuser = true;

			// Sign-up fields are cleared only after the credentials were copied above.
			inputParentName.value = string.Empty;
			inputParentEmail.value = string.Empty;
			inputParentPassword.value = string.Empty;
			inputParentConfirmPassword.value = string.Empty;
			lblDropDownCountry.text = GameSetting.GetLocalizedString ("Country");

			// Attempt is not reset, so the login begins on the host that accepted the sign-up.
			http_LoginParent ();
		} else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR) {
			jsonResponse_ParentSignUp = JsonConvert.DeserializeObject<JsonResponse_ParentSignUp>(jsonString);

			// A server message matching neither substring shows no dialog.
			if (jsonResponse_ParentSignUp.message.Contains ("email address had already been used")) {
				panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops!"), 
					GameSetting.GetLocalizedString ("That email address has already been used.") + 
					".\n\n" + GameSetting.GetLocalizedString ("Please sign in or recover your password at the parent login page."),
					PanelGeneralMessageScript.Category.WARNING);
			} else if (jsonResponse_ParentSignUp.message.Contains ("email address you used is invalid")) {
				panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops!"), 
					GameSetting.GetLocalizedString ("The email you entered is invalid, please make sure you entered a valid email."),
					PanelGeneralMessageScript.Category.WARNING);
			}
		} else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE) {
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops!"), 
				GameSetting.GetLocalizedString ("You are currently offline."),
				PanelGeneralMessageScript.Category.NOCONNECTION);
		} else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT) {
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("We're sorry, but..."), 
				GameSetting.GetLocalizedString ("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."),
				PanelGeneralMessageScript.Category.NOCONNECTION);
		} else if(Attempt == 1){
			print ("no connection");
			Attempt = 2;
			http_ParentSignUp ();
		}else if(Attempt == 2){
			Attempt = 3;
			http_ParentSignUp ();
		}else {
			string _errorTitle = string.Empty;
			string _errorMessage = string.Empty;
			WWWProcessorManager.GetErrorTitleAndMessage (statusType, out _errorTitle, out _errorMessage);
			ZapRalbeMexUtility.ShowGameMessageBox (_errorTitle, _errorMessage, needToLocalize: false);
		}
	}



	/// <summary>
	/// With three pages, index 2 goes to 3, equals pages.Length and is clamped back to 2, so the
	/// last page stays centered.
	/// </summary>
	public void nextPage () {
		signUpPageIndex++;
		print ("signUpPageIndex : " + signUpPageIndex);
		if (signUpPageIndex == pages.Length) {
			signUpPageIndex = pages.Length - 1;
		}
		gridAsCenter.CenterOn (pages [signUpPageIndex].transform);
	}

	/// <summary>
	/// Clamped at 0, so calling it on the first page re-centers that page.
	/// </summary>
	public void previousPage () {
		signUpPageIndex--;
		if (signUpPageIndex < 0) {
			signUpPageIndex = 0;
		}
		gridAsCenter.CenterOn (pages [signUpPageIndex].transform);
	}





	/// <summary>
	/// An empty email plays the tween on the field's parent and sends nothing.
	/// </summary>
	public void submitForgotPasswordEmail () {
		if(inputForgotPassword.value == string.Empty) {
			inputForgotPassword.transform.parent.gameObject.GetComponent<UITweener> ().PlayForward ();
			return;
		}
		postHTTPForgotPassword ();
	}

	void postHTTPForgotPassword () {
		// Checks connectivity up front, whereas login and sign-up learn of being offline from the
		// callback status.
		if (!GameSetting.isOnline ()) {
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oops"), 
				GameSetting.GetLocalizedString ("You are currently offline."),
				PanelGeneralMessageScript.Category.NOCONNECTION);
			return;
		}

		panelHTTPLoading.SetActive (true);

		// Uses only the primary host; this request has no host fallback.
		string url = GameSetting.DOMAIN_NAME + "auth/forgot-password";
		Debug.Log("POST url: " + url);
			
		WWWForm form = new WWWForm ();
		form.AddField ("email", inputForgotPassword.value );
		Dictionary<string,string> _httpHeader = new Dictionary<string,string> ();
		// Sent as a form-encoded POST with a method-override header alongside it.
		_httpHeader ["X-HTTP-Method-Override"] = "POST";
		_httpHeader.Add ("Content-Type", "application/x-www-form-urlencoded");
		WWW w = new WWW (url, form.data, _httpHeader);
		StartCoroutine (wwwPostHTTPForgotPassword(w));
	}

	/// <summary>
	/// Polls once per frame until the request finishes or 30 seconds of Time.time pass; a request
	/// still unfinished then is treated as a timeout.
	/// </summary>
	IEnumerator wwwPostHTTPForgotPassword (WWW www) {
		bool _isProcessSuccessful = false;
		float _processStartedTime = Time.time;

		while(!www.isDone && Time.time - _processStartedTime < 30f) {
			yield return null;
		}

		if(www.isDone) {
			Debug.Log (www.url);
			if (www.error == null) {
				Debug.Log("post Ok!: " + www.text);

				JsonResponse_ParentLogin jsonStudent = new JsonResponse_ParentLogin ();
				// The reply is read through the login response type, using only its status and
				// message.
				jsonStudent = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponse_ParentLogin>(www.text);

				print ("jsonStudent.status : " + jsonStudent.status);
				if (jsonStudent.status == "success") {

					TrackZapEvent.TrackEvent (TrackZapEvent.Category.PARENT_SIGN_UP, "Parent Login", "Forgot Password Sent");
					panelForgotPassword_Parent.GetComponent<UITweener> ().PlayReverse ();
					panelGeneralMessage.show (GameSetting.GetLocalizedString ("Email sent to") + "\n\n" + inputForgotPassword.value, 
						GameSetting.GetLocalizedString ("Please check your email to reset your password.") + "\n" + GameSetting.GetLocalizedString ("If you didn't get it please check your junk folder."),
						PanelGeneralMessageScript.Category.GOOD);
					inputForgotPassword.value = string.Empty;
				} else {
					// Any status other than "success" shows the server's message passed through
					// the localization lookup.
					panelGeneralMessage.show (GameSetting.GetLocalizedString ("Oh no!"),
						"\n" + GameSetting.GetLocalizedString (jsonStudent.message), PanelGeneralMessageScript.Category.WARNING);
				}
			}
			else{
				Debug.Log("post NOT OK: " + www.error);
				panelGeneralMessage.show (GameSetting.GetLocalizedString ("We're sorry, but..."), 
					GameSetting.GetLocalizedString ("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."),
					PanelGeneralMessageScript.Category.NOCONNECTION);
			}
		}else{
			Debug.Log("Timeout " + www.error);
			panelGeneralMessage.show (GameSetting.GetLocalizedString ("We're sorry, but..."), 
				GameSetting.GetLocalizedString ("We’re having trouble connecting you to our servers. Please check if your internet connection is stable."),
				PanelGeneralMessageScript.Category.NOCONNECTION);
		}
		// Every branch above ends here, so the loading overlay closes when the coroutine finishes.
		panelHTTPLoading.SetActive (false);
	}

}
