/*
 * Collects a name, email, password and role, checks them locally, and posts them as a sign-up
 * request through the base class's RunWWW coroutine. Show resets the fields and toggles and
 * registers ShowErrorMessage, so errors from RunWWW appear in a localized message box. Hide plays
 * the container scale tween in reverse, and OnHidingComplete then deactivates the form and fires
 * onCloseCallback once. Update watches input focus so the container slides back when no field is
 * selected.
 */
using UnityEngine;

public class SignUpForm : SubmissionForm
{
	public enum ActionTypes
	{
		NORMAL,
		ADD_NEW_PROFILE
	}

	[SerializeField]
	private UIInput nameInput;

	[SerializeField]
	private UIInput emailInput;

	[SerializeField]
	private UIInput passwordInput;

	[SerializeField]
	private UIInput confirmedPasswordInput;

	[SerializeField]
	private UIToggle parentToggle;

	[SerializeField]
	private UIToggle teacherToggle;

	[SerializeField]
	private UIToggle adultToggle;

	[SerializeField]
	private TweenScale containerTweenScale;

	/// <summary>
	/// Set in Show; it picks the endpoint and tells the base class whether a success should add a
	/// local profile.
	/// </summary>
	private ActionTypes actionType;

	/// <summary>
	/// Refreshed from parentToggle only by UpdateParentTeacherToggle; false sends the role
	/// "teacher".
	/// </summary>
	private bool isParent;

	/// <summary>
	/// Must be true for ClickToSignUp to send anything, and only UpdateAdultToggle sets it.
	/// </summary>
	private bool isAdult;

	/// <summary>
	/// Set when OnUiInputSelected finds a focused field, and cleared by Update once all four fields
	/// lose focus.
	/// </summary>
	private bool isInputFieldSelected;

	private EventDelegate onHidingCompleteEventDelegate;

	private bool isShowing;

	private bool isHidingInProgress;

	private const string SIGN_UP_API = "game/sign-up";

	private const string SIGN_UP_CREATE_PROFILE_API = "game/sign-up-request-profile";

	public System.Action onCloseCallback;

	private void Start()
	{
		UpdateParentTeacherToggle();
	}

	private void Update()
	{
		// Clearing the flag makes this run once per focus loss; passing null tweens the container
		// back to its rest position.
		if (isInputFieldSelected && !nameInput.isSelected && !emailInput.isSelected && !passwordInput.isSelected && !confirmedPasswordInput.isSelected)
		{
			isInputFieldSelected = false;
			AdjustPositionUponUiInputSelected(null);
		}
	}

	public bool GetIsShowing()
	{
		return isShowing;
	}

	public void Show(ActionTypes actionType)
	{
		isShowing = true;
		base.gameObject.SetActive(true);
		this.actionType = actionType;
		nameInput.value = string.Empty;
		emailInput.value = string.Empty;
		passwordInput.value = string.Empty;
		confirmedPasswordInput.value = string.Empty;
		parentToggle.value = true;
		teacherToggle.value = false;
		adultToggle.value = false;
		onErrorMessageShownCallback = ShowErrorMessage;
	}

	public void Hide()
	{
		// Guards against repeated taps, since a second call during the reverse tween would add
		// another finish handler.
		if (!isHidingInProgress)
		{
			isHidingInProgress = true;
			onHidingCompleteEventDelegate = new EventDelegate(OnHidingComplete);
			containerTweenScale.onFinished.Add(onHidingCompleteEventDelegate);
			containerTweenScale.PlayReverse();
		}
	}

	private void OnHidingComplete()
	{
		// The handler is removed so later plays of the same tween do not run this hiding step
		// again.
		containerTweenScale.RemoveOnFinished(onHidingCompleteEventDelegate);
		onHidingCompleteEventDelegate = null;
		base.gameObject.SetActive(false);
		if (onCloseCallback != null)
		{
			onCloseCallback();
			// Cleared after firing, so a callback set for one close is not reused by later closes.
			onCloseCallback = null;
		}
		isShowing = false;
		isHidingInProgress = false;
	}

	public void UpdateParentTeacherToggle()
	{
		isParent = parentToggle.value;
		Debug.Log("I'm a Parent: " + isParent);
	}

	public void UpdateAdultToggle()
	{
		isAdult = adultToggle.value;
		Debug.Log("I'm an Adult: " + isAdult);
	}

	public void ClickToSignUp()
	{
		// Checks run in order and only the first failure is shown, e.g. a filled form with
		// password "abc" reports the length rule before any confirm check.
		if (nameInput.value == string.Empty || emailInput.value == string.Empty || passwordInput.value == string.Empty)
		{
			ShowErrorMessage("Please Fill In All The Fields.");
		}
		else if (passwordInput.value.Length < 6)
		{
			ShowErrorMessage("You Need At Least 6 Characters For Your Password.");
		}
		else if (confirmedPasswordInput.value == string.Empty)
		{
			ShowErrorMessage("Please Confirm Password.");
		}
		else if (passwordInput.value != confirmedPasswordInput.value)
		{
			ShowErrorMessage("Password and Confirm Password Do Not Match.");
		}
		else if (!isAdult)
		{
			ShowErrorMessage("Please Inform An Adult To Sign You Up.");
		}
		else
		{
			ShowLoadingObject();
			// The endpoint is appended to the domain, and the flag set alongside it tells RunWWW
			// whether to add a local profile from the reply's data.
			string url = GameSetting.DOMAIN_NAME;
			if (actionType == ActionTypes.ADD_NEW_PROFILE)
			{
				url += "game/sign-up-request-profile";
				SetIsCreatingNewProfile(true);
			}
			else
			{
				url += "game/sign-up";
				SetIsCreatingNewProfile(false);
			}
			WWWForm form = new WWWForm();
			form.AddField("name", nameInput.value);
			form.AddField("email", emailInput.value);
			form.AddField("password", passwordInput.value);
			if (isParent)
			{
				form.AddField("role", "parent");
			}
			else
			{
				form.AddField("role", "teacher");
			}
			form.AddField("device", "android");
			form.AddField("register_from", "app");
			System.Collections.Generic.Dictionary<string, string> headers = new System.Collections.Generic.Dictionary<string, string>();
			headers["X-HTTP-Method-Override"] = "POST";
			// The game code of the currently logged-in profile goes in a header next to the form
			// body.
			headers.Add(GameUtilZap.GetApiHeaderXGameCodeKey(), UserProfileManager.GetCurrentLoggedInGameCode());
			headers.Add("Content-Type", "application/x-www-form-urlencoded");
			WWW www = new WWW(url, form.data, headers);
			// From here RunWWW owns the request: it hides the loading object and reports errors
			// through onErrorMessageShownCallback.
			StartCoroutine(RunWWW(www));
		}
	}

	public void ClickToClose()
	{
		Hide();
	}

	private void ShowErrorMessage(string errorMessage)
	{
		ZapRalbeMexUtility.ShowGameMessageBox("ERROR", errorMessage, true);
	}

	public override void OnUiInputSelected()
	{
		// Only the first focused field in this order is used; if none is focused nothing happens,
		// and Update later moves the container back.
		UIInput selectedInput = null;
		if (nameInput.isSelected)
		{
			selectedInput = nameInput;
		}
		else if (emailInput.isSelected)
		{
			selectedInput = emailInput;
		}
		else if (passwordInput.isSelected)
		{
			selectedInput = passwordInput;
		}
		else if (confirmedPasswordInput.isSelected)
		{
			selectedInput = confirmedPasswordInput;
		}
		if (selectedInput != null)
		{
			isInputFieldSelected = true;
			AdjustPositionUponUiInputSelected(selectedInput);
		}
	}

	public string GetNameInputValue()
	{
		return nameInput.value;
	}

	public string GetEmailInputValue()
	{
		return emailInput.value;
	}

	public string GetPasswordInputValue()
	{
		return passwordInput.value;
	}

	public string GetConfirmedPasswordInputValue()
	{
		return confirmedPasswordInput.value;
	}

	public bool GetIsParent()
	{
		return isParent;
	}

	public bool GetIsAdult()
	{
		return isAdult;
	}
}
