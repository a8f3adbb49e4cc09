/*
 * Asks a server for the required game version for this device, compares it with the version string
 * built into this code, and, if the local version is older, shows a message box whose button opens
 * the store page. CheckRequirementGameVersion starts the request, and
 * OnCheckingRequirementGameVersionComplete handles the reply. Set onCompleteCallback before
 * starting the check so it receives the result.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;

public class ForceUpdateVersionChecker
{
	public class JsonResponse_CheckVersionData
	{
		public string ios { get; set; }
		public string android { get; set; }
		public string windows { get; set; }
		public string mac { get; set; }
	}

	public class JsonResponse_CheckVersion
	{
		public string status { get; set; }
		public JsonResponse_CheckVersionData data { get; set; }
	}

	/// <summary>
	/// Receives true only when an update is required. It is invoked after every completed check,
	/// including failed requests and unparsable replies, which report false.
	/// </summary>
	public static Action<bool> onCompleteCallback;

	private static UIRoot uiRootRef = null;

	public static void SetUiRootReference(UIRoot uiRootReference)
	{
		uiRootRef = uiRootReference;
	}

	public static void CheckRequirementGameVersion()
	{
		string deviceName = GameUtilZap.GetDeviceName();
		string urlForCheckingRequirementVersion = GameSetting.DOMAIN_NAME_NO_VERSION + "apps/version/com.brinefen.zapzapmath/" + deviceName;

		WWWProcessor.CallAPI(
			urlForCheckingRequirementVersion,
			OnCheckingRequirementGameVersionComplete);
	}

	private static void OnCheckingRequirementGameVersionComplete(
		WWWProcessor.ResponseStatusType statusType, string jsonString)
	{
		bool _needToUpdate = false;

		if (statusType == WWWProcessor.ResponseStatusType.SUCCESS)
		{
			Debug.Log("OnCheckingRequirementGameVersionComplete: SUCCESS");

			// Malformed JSON, a missing data object or a bad version string throws here and is
			// caught, so _needToUpdate stays false.
			try
			{
				JsonResponse_CheckVersion jsonResponseValue = 
					JsonConvert.DeserializeObject<JsonResponse_CheckVersion>(jsonString);

				string _latestGameVersion = string.Empty;

				// Only the android field is read, whatever device name was sent in the request.
				_latestGameVersion = jsonResponseValue.data.android;

				Version _myDeviceGameVersion = new Version("v4.1.14".Replace("v", string.Empty));
				Version _latestGameVersionFromTheCloud = new Version(_latestGameVersion);
				// Example: local "v4.1.14" becomes 4.1.14, and a server value of 4.2.0 gives a
				// negative result, so an update is required.
				int comparedRS = _myDeviceGameVersion.CompareTo(_latestGameVersionFromTheCloud);
				if ( comparedRS < 0 )
				{
					//user is on an older version of the game and must update
					_needToUpdate = true;
				}
			}
			catch ( Exception e )
			{
				Debug.Log("Version is invalid format: " + e.ToString());
			}
		}
		else
		{
			Debug.Log("OnCheckingRequirementGameVersionComplete: FAILED - " + jsonString);
		}

		Debug.Log("_needToUpdate = " + _needToUpdate);

		if (_needToUpdate)
		{
			GameMessageBox.ShowSmartMessageBoxUniversal(GameSetting.GetLocalizedString("Update available!"), GameSetting.GetLocalizedString("Hey, please update to the latest version before you continue!"), GameSetting.GetLocalizedString("Update"), 380f, GoToGameStore).SetDepth(GameSetup.UI_PANEL_DEPTH_OF_POP_UP_MESSAGE_BOX).SetIsAutoClosed(false);
		}

		// Runs after the message box is shown, so callers see the result even while the box stays
		// open.
		if (onCompleteCallback != null)
		{
			onCompleteCallback(_needToUpdate);
		}
	}

	private static void GoToGameStore(GameMessageBox messageBox)
	{
		Debug.Log("GoToGameStore");
		Application.OpenURL("market://details?id=com.brinefen.zapzapmath");
	}
}
