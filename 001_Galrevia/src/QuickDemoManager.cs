/*
 * Drives a test screen for account and subscription calls: the sign-up and sign-in forms supply
 * field values that become POST requests through WWWProcessorManager, and the callbacks parse the
 * JSON reply and show a message box. Sign-in stores the returned access token and copies the retry
 * key into the static B2C_IAP_DATA.SUBSCRIPTION_RETRY_KEY, which Start and SetUniqueID also write.
 * Profile and purchase replies are reduced to membership, expiry and purchase dates on two display
 * labels, and a member result hides the purchase panel. Start must run before any button handler,
 * since it creates the B2C_IAP instance and wires the form callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuickDemoManager : MonoBehaviour
{
	[SerializeField]
	private QuickSignInForm signInForm;
	[SerializeField]
	private QuickSignUpForm signUpForm;
	[SerializeField]
	private GameObject blockingObject;
	[SerializeField]
	private GameObject purchasePanel;
	[SerializeField]
	private UILabel displayTitleLabel;
	[SerializeField]
	private UILabel displayMessageLabel;
	[SerializeField]
	private UIToggle serverToggle;
	[SerializeField]
	private UIInput timeOutInput;
	[SerializeField]
	private UIInput uniqueIDInput;

	/// <summary>
	/// Created in Start; PostPendingData, BuyMonthly and BuyYearly dereference it, so they depend
	/// on Start having run.
	/// </summary>
	private B2C_IAP inAppPurchase;

	// Use this for initialization
	void Start()
	{
		inAppPurchase = new B2C_IAP();
		timeOutInput.value = B2C_IAP.PROCESSING_TIME_OUT.ToString();
		// The chained assignment sets the static retry key and shows that same string in the
		// input, so the field and the static start out equal.
		uniqueIDInput.value = B2C_IAP_DATA.SUBSCRIPTION_RETRY_KEY = "9487";

		signInForm.Initialize();
		signUpForm.Initialize();

		// The forms call these delegates from their SignIn and SignUp methods, so button clicks
		// reach the request builders only after this assignment.
		signInForm.onClickSignIn = onClickSignIn;
		signUpForm.onClickSignUp = onClickSignUp;
	}

	public void OnServerToggleChange()
	{
		// Static flag read by every request builder here: while it is false, apiUrl stays an empty
		// string and CallAPI is handed that empty URL.
		B2C_API_URL.isServerAvailable = serverToggle.value;
	}

	public void PostPendingData()
	{
		// The callback ignores status and data and shows info[0] as title and info[1] as message,
		// so info needs at least two entries.
		inAppPurchase.PostPendingData(blockingObject, (status, info, data) =>
		{
			ZapRalbeMexUtility.ShowGameMessageBox(info[0], info[1], false, null);
		});
	}

	public void OpenSignUpPanel()
	{
		signUpForm.Open();
	}

	public void OpenSignInPanel()
	{
		signInForm.Open();
	}

	public void onClickSignUp()
	{
		string name = signUpForm.Name;
		string email = signUpForm.Email;
		string password = signUpForm.Password;
		// bool.ToString yields "True" or "False", so the server receives those capitalized words
		// for both flags.
		string isMarketing = signUpForm.IsMarketing.ToString();
		string isAgreeTOS = signUpForm.IsAgreeTOS.ToString();
		string country = signUpForm.Country;
		string registerFrom = signUpForm.RegisterFrom;
		string deviceName = signUpForm.DeviceName;

		Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);
		Dictionary<string, string> forms = new Dictionary<string, string>();
		forms.Add("name", name);
		forms.Add("email", email);
		forms.Add("password", password);
		forms.Add("is_marketing", isMarketing);
		forms.Add("is_agree_tos", isAgreeTOS);
		forms.Add("country", country);
		forms.Add("register_form", registerFrom);
		forms.Add("device_name", deviceName);

		// Echoes each form field to the console, with the password value replaced by six
		// asterisks.
		foreach (var item in forms)
		{
			Debug.LogFormat("{0}: {1}", item.Key, item.Key == "password" ? "******" : item.Value);
		}

		string apiUrl = string.Empty;

		if (B2C_API_URL.isServerAvailable)
		{
			apiUrl = GameSetting.DOMAIN_NAME + "auth/sign-up";
		}

		WWWProcessorManager.CallAPI(apiUrl, forms, headers, OnSignUpComplete, blockingObject, 60f);
	}

	public void onClickSignIn()
	{
		string email = signInForm.Email;
		string password = signInForm.Password;
		string appVersion = signInForm.AppVersion;

		Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeaders(WWWProcessor.RequestMethodType.POST);
		Dictionary<string, string> forms = new Dictionary<string, string>();
		forms.Add("email", email);
		forms.Add("password", password);
		forms.Add("app_version", appVersion);

		string apiUrl = string.Empty;

		if (B2C_API_URL.isServerAvailable)
		{
			apiUrl = GameSetting.DOMAIN_NAME + "auth/sign-in";
		}

		WWWProcessorManager.CallAPI(apiUrl, forms, headers, OnSignIncomplete, blockingObject, 60f);
	}

	private void OnSignIncomplete(WWWProcessor.ResponseStatusType status, string json)
	{
		var templateSchema = new
		{
			status = string.Empty,
			message = string.Empty,
			data = new
			{
				access_token = string.Empty,
				subscription_retry_key = -1,
			}
		};

		var defaultThing = new
		{
			status = "failed",
			message = "Failed to Parse [SignInProfile]",
			data = new
			{
				access_token = string.Empty,
				subscription_retry_key = -1,
			}
		};
		// Typed by defaultThing, which compiles because both anonymous objects share member names,
		// types and order; if deserialization throws, these defaults remain, so a SUCCESS status
		// would save an empty token and the key -1.
		var deserializedThing = defaultThing;

		try
		{
			deserializedThing = Newtonsoft.Json.JsonConvert.DeserializeAnonymousType(json, templateSchema);
		}
		catch (Exception)
		{
			Debug.LogError(defaultThing.message);
		}

		string title = "Sign In";
		string message = string.Empty;

		WWWProcessorManager.GetErrorMessage(status, out message);
		if (status == WWWProcessor.ResponseStatusType.SUCCESS)
		{
			message = "Sign In Success";

			B2C_SeparatedAppsManager.SaveLoginAccessToken(deserializedThing.data.access_token);

			Debug.Log("Access Token received: " + !string.IsNullOrEmpty(deserializedThing.data.access_token));
			Debug.Log("UniqueID: \n" + deserializedThing.data.subscription_retry_key);
			// The integer key is stored as text: 42 becomes "42", and an unparsed reply stores
			// "-1".
			B2C_IAP_DATA.SUBSCRIPTION_RETRY_KEY = deserializedThing.data.subscription_retry_key.ToString();
		}
		else
		{
			message = "Sign In failed";
		}

		Debug.Log("Sign In: \n" + json);
		ZapRalbeMexUtility.ShowGameMessageBox(title, message, false, null);
		signInForm.Close();
	}

	public void GetAllProfile()
	{
		string email = signInForm.Email;
		string password = signInForm.Password;
		string appVersion = signInForm.AppVersion;

		// Unlike the sign-in and sign-up calls, this GET takes its headers from
		// B2C_SeparatedAppsManager, the class that received the token in OnSignIncomplete, and
		// sends no form body.
		Dictionary<string, string> headers = B2C_SeparatedAppsManager.GetApiRequestHeadersWithCurrentAuthorization(WWWProcessor.RequestMethodType.GET);

		string apiUrl = string.Empty;

		if (B2C_API_URL.isServerAvailable)
		{
			apiUrl = GameSetting.DOMAIN_NAME + "players";
		}

		WWWProcessorManager.CallAPI(apiUrl, headers, OnGetCompleted, blockingObject, 60f);
	}

	public void BuyMonthly()
	{
		inAppPurchase.BuySubscription(B2C_SUBSCRIPTION_TYPE.MONTHLY, blockingObject, BuyComplete);
	}

	public void BuyYearly()
	{
		inAppPurchase.BuySubscription(B2C_SUBSCRIPTION_TYPE.YEARLY, blockingObject, BuyComplete);
	}

	/// <summary>
	/// Receives the result of BuySubscription: on success the subscription fields go to the display
	/// labels and is_member 1 hides the purchase panel; the message box always shows info[0] and
	/// info[1] as given.
	/// </summary>
	public void BuyComplete(bool status, string[] info, ParentProfileResponse_Data data)
	{
		int isMember = -1;
		string expiredDate = string.Empty;
		string purchaseDate = string.Empty;
		string message = info[1];

		if (status)
		{
			isMember = data.subscription.is_member;
			expiredDate = data.subscription.expiry_date_time;
			purchaseDate = data.subscription.purchase_date_time;

			if (isMember == 1)
			{
				UpdatePurchaseUI(true);
			}

			message = string.Format("Membership: {0}\nExpire Date: {1}\nPurchase Date: {2}", isMember, expiredDate, purchaseDate);

			displayTitleLabel.text = "Subscription";
			displayMessageLabel.text = message;
		}

		ZapRalbeMexUtility.ShowGameMessageBox(info[0], info[1], false, null);
	}

	private void UpdatePurchaseUI(bool isMember)
	{
		// Non-members see the purchase panel and members do not; this file only calls it with
		// true.
		purchasePanel.SetActive(!isMember);
	}

	public void GetPendingDataInfo()
	{
		displayTitleLabel.text = "Pending Information";
		var pendingData = new PendingInformation().LoadDecryptedDataFromFile();
		string displayLog = pendingData.GetPendingDataInString();
		displayMessageLabel.text = displayLog;
		Debug.Log("Pending Information: " + displayLog);
	}

	public void SetTimeOut()
	{
		string timeOut = timeOutInput.value;
		float value = 0;
		// Only a parseable number replaces the static timeout: "30" sets 30, while "abc" or an
		// empty field leaves the previous value.
		if (float.TryParse(timeOut, out value))
		{
			B2C_IAP.PROCESSING_TIME_OUT = value;
		}
	}

	public void SetUniqueID()
	{
		string value = uniqueIDInput.value;
		// Stored exactly as typed; a later successful sign-in overwrites it with the server's key.
		B2C_IAP_DATA.SUBSCRIPTION_RETRY_KEY = value;
	}

	public void CheckUniqueID()
	{
		Debug.Log("UniqueID: " + B2C_IAP_DATA.SUBSCRIPTION_RETRY_KEY);
	}


	#region <API processing code> 

	private void OnSignUpComplete(WWWProcessor.ResponseStatusType status, string json)
	{
		string title = "Sign Up";
		string message = string.Empty;
		WWWProcessorManager.GetErrorMessage(status, out message);
		if (status == WWWProcessor.ResponseStatusType.SUCCESS)
		{
			message = "Sign Up Success";
		}

		Debug.Log("Sign Up: \n" + json);
		ZapRalbeMexUtility.ShowGameMessageBox(title, message, false, null);
		signUpForm.Close();
	}

	private void OnGetCompleted(WWWProcessor.ResponseStatusType status, string json)
	{
		string title = "Get All Profiles";
		string message = string.Empty;
		int isMember = -1;
		string expiredDate = string.Empty;
		string purchaseDate = string.Empty;

		WWWProcessorManager.GetErrorMessage(status, out message);

		// Preallocated so the catch block has an object to write its fallback markers into when
		// parsing throws.
		ParentProfileResponse response = new ParentProfileResponse();

		try
		{
			response = Newtonsoft.Json.JsonConvert.DeserializeObject<ParentProfileResponse>(json);
		}
		catch (Exception)
		{
			Debug.LogError("Failed to parse [ParentProfileResponse]");
			// -1 and "NAN" mark a failed parse; they reach the labels only if the status is still
			// SUCCESS.
			response.data.subscription.is_member = -1;
			response.data.subscription.expiry_date_time = "NAN";
			response.data.subscription.purchase_date_time = "NAN";
		}

		// What is displayed depends on the network status, not on whether the parse succeeded.
		if (status == WWWProcessor.ResponseStatusType.SUCCESS)
		{
			message = "Success";
			isMember = response.data.subscription.is_member;
			expiredDate = response.data.subscription.expiry_date_time;
			purchaseDate = response.data.subscription.purchase_date_time;
			message = string.Format("Membership: {0}\nExpire Date: {1}\nPurchase Date: {2}", isMember, expiredDate, purchaseDate);

			displayTitleLabel.text = "Subscription";
			displayMessageLabel.text = message;
		}
		else
		{
			message = "Get Profile failed";
		}

		ZapRalbeMexUtility.ShowGameMessageBox(title, message, false, null);
	}
	#endregion
}
