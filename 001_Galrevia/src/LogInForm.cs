/*
 * Login popup that collects an email and password and posts them with an action chosen at Show
 * time. Show resets the fields and records the action, ClickToLogIn validates and sends a form
 * request through the inherited RunWWW, and Hide plays the container tween in reverse and finishes
 * only in OnHidingComplete, which deactivates the object and fires onCloseCallback once. Update
 * and OnUiInputSelected share isInputFieldSelected to shift the form while a field has focus and
 * restore it afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LogInForm : SubmissionForm
{
	[SerializeField]
	private UIInput emailInput = null;

	[SerializeField]
	private UIInput passwordInput = null;

	[SerializeField]
	private TweenScale containerTweenScale = null;

	private ActionTypes actionType;

	private bool isInputFieldSelected;

	private EventDelegate onHidingCompleteEventDelegate;

	private bool isShowing = false;
	/// <summary>
	/// Guards Hide so a second call during the tween cannot add a second finish delegate.
	/// </summary>
	private bool isHidingInProgress = false;

	private const string LOG_IN_API = "game/login/actions";

	public enum ActionTypes
	{
		VERIFY_PROFILE,
		LINK_PROFILE,
		ADD_NEW_PROFILE
	}

	// Callback
	public Action onSignUpButtonClickedCallback;
	public Action onCloseButtonClickedCallback;
	public Action onCloseCallback;

	void Update()
	{
		// Polled every frame: once neither field is selected, passing null restores the form's
		// position and the flag is cleared so this runs once.
		if (isInputFieldSelected &&	!emailInput.isSelected && !passwordInput.isSelected)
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
		gameObject.SetActive(true);

		this.actionType = actionType;
		emailInput.value = string.Empty;
		passwordInput.value = string.Empty;

		// Routes inherited error reports to the message box while the form is shown.
		onErrorMessageShownCallback = ShowErrorMessage;
	}

	public void Hide()
	{
		if (isHidingInProgress)
		{
			return;
		}
		isHidingInProgress = true;

		// Button callbacks are dropped before the tween starts, but onCloseCallback is kept so it
		// can fire when hiding finishes.
		ClearAllCallbacks();
		onSignUpButtonClickedCallback = null;
		onCloseButtonClickedCallback = null;

		onHidingCompleteEventDelegate = new EventDelegate(OnHidingComplete);
		containerTweenScale.onFinished.Add(onHidingCompleteEventDelegate);
		containerTweenScale.PlayReverse();
	}

	private void OnHidingComplete()
	{
		// Removes the one-shot delegate so a later Hide does not trigger this twice.
		containerTweenScale.RemoveOnFinished(onHidingCompleteEventDelegate);
		onHidingCompleteEventDelegate = null;

		gameObject.SetActive(false);
		if (onCloseCallback != null)
		{
			onCloseCallback();
			onCloseCallback = null;
		}

		// isShowing stays true for the whole reverse tween and turns false only here.
		isShowing = false;
		isHidingInProgress = false;
	}

	public void ClickToSignUp()
	{
		Debug.Log("Sign up");
		if (onSignUpButtonClickedCallback != null)
		{
			onSignUpButtonClickedCallback();
		}
	}

	public void ClickToLogIn()
	{
		if (emailInput.value == string.Empty || passwordInput.value == string.Empty)
		{
			ShowErrorMessage("Please Fill In All The Fields.");
			return;
		}
		
		ShowLoadingObject();

		string url = GameSetting.DOMAIN_NAME + LOG_IN_API;
		string actionTypeValue = string.Empty;
		// Maps the action to its request value; only ADD_NEW_PROFILE marks a new profile, for
		// example LINK_PROFILE sends "link" with creating set to false.
		if (actionType == ActionTypes.VERIFY_PROFILE)
		{
			actionTypeValue = "verify";
			SetIsCreatingNewProfile(false);
		}
		else if (actionType == ActionTypes.LINK_PROFILE)
		{
			actionTypeValue = "link";
			SetIsCreatingNewProfile(false);
		}
		else if (actionType == ActionTypes.ADD_NEW_PROFILE)
		{
			actionTypeValue = "add_profile";
			SetIsCreatingNewProfile(true);
		}

		WWWForm form = new WWWForm();
		form.AddField("username", emailInput.value);
		form.AddField("password", passwordInput.value);
		form.AddField("action", actionTypeValue);
		// The current game code is sent both as student_id in the form and in the game-code
		// header.
		form.AddField("student_id", UserProfileManager.GetCurrentLoggedInGameCode());

		Dictionary<string, string> headers = new Dictionary<string, string>();
		// The request asks for POST through the override header with a URL-encoded body.
		headers["X-HTTP-Method-Override"] = "POST";
		headers.Add("Content-Type", "application/x-www-form-urlencoded");
		headers.Add(GameUtilZap.GetApiHeaderXGameCodeKey(), UserProfileManager.GetCurrentLoggedInGameCode());
		
		WWW www = new WWW(url, form.data, headers);
		StartCoroutine(RunWWW(www));
	}

	public void ClickToClose()
	{
		if (onCloseButtonClickedCallback != null)
		{
			onCloseButtonClickedCallback();
		}
		Hide();
	}

	private void ShowErrorMessage(string errorMessage)
	{
		ZapRalbeMexUtility.ShowGameMessageBox("ERROR", errorMessage, true);
	}

	public override void OnUiInputSelected()
	{
		UIInput selectedInput = null;
		if (emailInput.isSelected)
		{
			selectedInput = emailInput;
		}
		else if (passwordInput.isSelected)
		{
			selectedInput = passwordInput;
		}

		// Only a focused field sets the flag that Update later uses to restore the position.
		if (selectedInput != null)
		{
			isInputFieldSelected = true;
			AdjustPositionUponUiInputSelected(selectedInput);
		}
	}

	public string GetEmailInputValue()
	{
		return emailInput.value;
	}

	public string GetPasswordInputValue()
	{
		return passwordInput.value;
	}
}
