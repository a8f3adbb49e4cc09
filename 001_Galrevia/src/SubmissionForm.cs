/*
 * Base for forms that submit to the server. A subclass builds a WWW request and starts RunWWW.
 * RunWWW waits up to PROCESSING_TIME_OUT seconds and lets ServerCommandHandler process the raw
 * reply. It then parses the status, message and data JSON, maps error codes to user texts for
 * onErrorMessageShownCallback, and finally calls onSubmissionCompleteCallback. The class also
 * plays toggle and input sounds, and slides the container so a focused input sits no lower than
 * inputFieldMinPosY, using the position cached in Awake as the rest position.
 */
using System.Collections;
using UnityEngine;
using Newtonsoft.Json;

[RequireComponent(typeof(AudioSource))]
public class SubmissionForm : MonoBehaviour
{
	/// <summary>
	/// Reply shape that RunWWW parses; status "success" marks success, and data carries the new
	/// game code when a profile is being created.
	/// </summary>
	public class JsonResponse_SubmissionForm
	{
		public string status { get; set; }

		public string message { get; set; }

		public string data { get; set; }
	}

	[SerializeField]
	private GameObject loadingObject;

	[SerializeField]
	private AudioClip toggleChangedAudioClip;

	[SerializeField]
	private AudioClip inputSelectedAudioClip;

	[SerializeField]
	private GameObject containerObject;

	[SerializeField]
	private Transform inputFieldMinPosY;

	[SerializeField]
	private UILabel headerLabel;

	[SerializeField]
	private UILabel submitButtonLabel;

	[SerializeField]
	private UILabel cancelButtonLabel;

	private AudioSource thisAudioSource;

	/// <summary>
	/// True while ServerCommandHandler works on a reply; RunProcessingServerCommand polls it every
	/// frame.
	/// </summary>
	private bool isProcessingServerCommand;

	/// <summary>
	/// Set by subclasses before sending; on success it makes RunWWW add a local player profile from
	/// the reply's data.
	/// </summary>
	private bool isCreatingNewProfile;

	private Transform containerTransform;

	private Vector3 containerOriginalPosition;

	public System.Action<bool, JsonResponse_SubmissionForm> onSubmissionCompleteCallback;

	public System.Action<string> onErrorMessageShownCallback;

	/// <summary>
	/// Seconds RunWWW waits for a request before it reports a time-out.
	/// </summary>
	private const float PROCESSING_TIME_OUT = 30f;

	[SerializeField]
	private float moveDuration = 0.2f;

	private void Awake()
	{
		thisAudioSource = GetComponent<AudioSource>();
		containerTransform = containerObject.transform;
		// Captured once, so the form has to start at its rest position; all slide tweens measure
		// from and return to it.
		containerOriginalPosition = containerTransform.position;
	}

	protected IEnumerator RunWWW(WWW processWWW)
	{
		bool isProcessSuccessful = false;
		float processStartedTime = Time.time;
		string errorMessageToShow = string.Empty;
		JsonResponse_SubmissionForm jsonResponseResult = null;
		// Polls every frame, e.g. a request still running after 30 s leaves isDone false, and the
		// else branch reports "time-out".
		while (!processWWW.isDone && Time.time - processStartedTime < PROCESSING_TIME_OUT)
		{
			yield return null;
		}
		if (processWWW.isDone)
		{
			string responseResultString = processWWW.text;
			Debug.Log("_responseResultString = " + responseResultString);
			// Server commands in the reply are handled before the JSON is parsed and before any
			// error box is shown.
			yield return StartCoroutine(RunProcessingServerCommand(responseResultString));
			try
			{
				// If the text is not JSON the parse throws, and a null result makes the status
				// read throw; both land in the catch with the exception text as the error.
				jsonResponseResult = JsonConvert.DeserializeObject<JsonResponse_SubmissionForm>(responseResultString);
				if (jsonResponseResult.status == "success")
				{
					isProcessSuccessful = true;
					if (isCreatingNewProfile)
					{
						Debug.Log("-- Create New Profile --");
						string newGameCode = jsonResponseResult.data;
						GameUtilZap.addOnePlayerProfile(newGameCode, "Anonymous", "Zap", "-", "0", "Awesome", "Zapiens", "6");
						ZapRalbeMexUtility.ShowGameMessageBox("New Profile Created", "A new profile is created successfully.", true);
					}
				}
				else
				{
					errorMessageToShow = jsonResponseResult.message;
				}
			}
			catch (System.Exception ex)
			{
				Debug.Log("Error Message = " + ex.Message);
				errorMessageToShow = ex.Message;
			}
		}
		else
		{
			// Reached only when the request is not done: at or past the limit it reports
			// "time-out", otherwise the WWW's own error text.
			errorMessageToShow = ((!(Time.time - processStartedTime >= PROCESSING_TIME_OUT)) ? processWWW.error : "time-out");
		}
		// Any failure while GameSetting reports offline replaces the earlier error with "offline".
		if (!isProcessSuccessful && !GameSetting.isOnline())
		{
			errorMessageToShow = "offline";
		}
		if (errorMessageToShow != string.Empty)
		{
			string message = "An unexpected error has occurred.";
			// Known codes get fixed texts; any other non-empty error, exception text included,
			// shows the generic message.
			switch (errorMessageToShow)
			{
			case "invalid username/password":
				message = "Invalid username or password.";
				break;
			case "invalid email format":
				message = "Invalid Email Format.";
				break;
			case "email used":
				message = "Email Has Been Used. Please Try Another Email.";
				break;
			case "time-out":
				message = "Unable to connect to a network. Please check your internet connection and try again. If your internet connection is stable and the error's still here, let us know at support@company.example.";
				break;
			case "offline":
				message = "Failed To Connect To Server. Make Sure You're Connected To The Internet.";
				break;
			}
			if (onErrorMessageShownCallback != null)
			{
				onErrorMessageShownCallback(message);
			}
		}
		// Runs on every path; after a time-out the parsed reply passed on is null.
		HideLoadingObject();
		if (onSubmissionCompleteCallback != null)
		{
			onSubmissionCompleteCallback(isProcessSuccessful, jsonResponseResult);
		}
	}

	private IEnumerator RunProcessingServerCommand(string responseResult)
	{
		isProcessingServerCommand = true;
		// When the handler accepts the reply the spinner is hidden at once. Either way, the loop
		// waits until OnProcessingServerCommandComplete clears the flag, so RunWWW stalls until
		// the handler calls back.
		if (ServerCommandHandler.Instance.HandleServerCommand(responseResult, OnProcessingServerCommandComplete))
		{
			loadingObject.SetActive(false);
		}
		while (isProcessingServerCommand)
		{
			yield return null;
		}
		loadingObject.SetActive(false);
	}

	private void OnProcessingServerCommandComplete()
	{
		isProcessingServerCommand = false;
	}

	protected void ShowLoadingObject()
	{
		loadingObject.SetActive(true);
	}

	protected void HideLoadingObject()
	{
		loadingObject.SetActive(false);
	}

	public void PlayToggleChangedAudioClip()
	{
		thisAudioSource.PlayOneShot(toggleChangedAudioClip);
	}

	public void PlayInputSelectedAudioClip()
	{
		thisAudioSource.PlayOneShot(inputSelectedAudioClip);
	}

	/// <summary>
	/// Hook for subclasses to find which input got focus; it does nothing here.
	/// </summary>
	public virtual void OnUiInputSelected()
	{
	}

	protected void AdjustPositionUponUiInputSelected(UIInput selectedUiInput)
	{
		bool isMoved = false;
		if (selectedUiInput != null)
		{
			float inputPosY = 0f;
			Vector3 currentPosition = containerTransform.position;
			// The container snaps to rest for a single read, so the input's height is measured as
			// if unmoved, and it is put back before tweening. For example, an input at y -0.5 with
			// the minimum at -0.2 raises the rest position by 0.3.
			containerTransform.position = containerOriginalPosition;
			inputPosY = selectedUiInput.transform.position.y;
			containerTransform.position = currentPosition;
			if (inputPosY < inputFieldMinPosY.position.y)
			{
				float offsetY = inputFieldMinPosY.position.y - inputPosY;
				Vector3 targetPosition = containerOriginalPosition;
				targetPosition.y += offsetY;
				TweenPosition.Begin(containerObject, moveDuration, targetPosition, true);
				isMoved = true;
			}
		}
		if (!isMoved)
		{
			// A null input, or one already above the minimum, tweens the container back to rest.
			TweenPosition.Begin(containerObject, moveDuration, containerOriginalPosition, true);
		}
	}

	public void SetIsCreatingNewProfile(bool isCreatingNewProfile)
	{
		this.isCreatingNewProfile = isCreatingNewProfile;
	}

	public bool GetIsCreatingNewProfile()
	{
		return isCreatingNewProfile;
	}

	public void SetHeaderLabel(string header)
	{
		headerLabel.text = header;
	}

	public void SetSubmitButtonLabel(string buttonLabel)
	{
		submitButtonLabel.text = buttonLabel;
	}

	public void SetCancelButtonLabel(string buttonLabel)
	{
		cancelButtonLabel.text = buttonLabel;
	}

	protected void ClearAllCallbacks()
	{
		// After this call, RunWWW shows no error and reports no completion until new callbacks are
		// assigned.
		onSubmissionCompleteCallback = null;
		onErrorMessageShownCallback = null;
	}
}
