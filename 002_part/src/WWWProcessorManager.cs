/*
 * Sends HTTP requests through WWWProcessor, giving each request its own GameObject with a
 * WWWProcessorManager that passes the result on to the caller's callback. Before sending, it
 * starts a JSON-style error record from the URL, the current time, the headers and the form
 * fields. If the response is not SUCCESS, the record is finished with where the failure came from
 * and its status, then posted to an error-tracking endpoint. Error-tracking posts that fail are
 * saved as lines in a text file in persistent storage. The next API call made while online resends
 * each saved line and clears the file. Static helpers also turn a failure status into a localized
 * title and message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class WWWProcessorManager : MonoBehaviour
{
    /// <summary>
    /// Default timeout for every CallAPI overload, passed as-is to WWWProcessor.CallAPI;
    /// error-tracking posts use their own 30.0f instead.
    /// </summary>
    public const float DEFAULT_TIME_OUT_DURATION = 60.0f;

    /// <summary>
    /// Holds the record begun in ProcessCallingAPI, which ends with an open object and a trailing
    /// comma; OnWwwwProcessorComplete appends the response part that closes it.
    /// </summary>
    private string errorMessage = string.Empty;
    /// <summary>
    /// Set by PostToErrorTrackingApi to the serialized ErrorTrackingData, so
    /// OnPostingToErrorTrackingApiComplete can save exactly that JSON line if the post fails.
    /// </summary>
    private string postedData = string.Empty; // Cache the posted data in case the posting is failed, it can be used to post again later

    /// <summary>
    /// Each overload fills at most one of these two callbacks; the completion handler calls
    /// whichever is non-null.
    /// </summary>
    private Action<WWWProcessor.ResponseStatusType, string> onProcessCompleteCallback;
    private Action<WWWProcessor.ResponseStatusType, string, object> onProcessCompleteCallbackWithParameter;
	/// <summary>
	/// Passed as the third argument of the parameter callback; it stays null unless
	/// SetParameterObject is called on the returned manager before the response arrives.
	/// </summary>
	private object parameterObject;

	#region "APIs"
    //
    public static Dictionary<string, string> GetApiRequestHeaders(WWWProcessor.RequestMethodType requestMethod)
    {
        var headers = WWWProcessor.GetHeaders(requestMethod);
        return headers;
    }

    //
    public static Dictionary<string, string> GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType requestMethod)
    {
        var headers = WWWProcessor.GetHeaders(requestMethod);
        // Dictionary.Add throws if the headers from WWWProcessor.GetHeaders already hold the
        // game-code key.
        headers.Add(GameUtilZap.GetApiHeaderXGameCodeKey(), UserProfileManager.GetCurrentLoggedInGameCode());
        return headers;
    }

    //
    public static WWWProcessorManager CallAPI(string url, GameObject loadingObject = null, float timeOutDuration = WWWProcessorManager.DEFAULT_TIME_OUT_DURATION)
    {
        // All CallAPI overloads only choose which optional pieces to forward; ProcessCallingAPI
        // does the work and returns the manager that will receive the response.
        return ProcessCallingAPI(url, loadingObject:loadingObject, timeOutDuration:timeOutDuration);
    }

    public static WWWProcessorManager CallAPI(string url, Dictionary<string, string> headers, GameObject loadingObject = null, float timeOutDuration = WWWProcessorManager.DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, headers: headers, loadingObject: loadingObject, timeOutDuration: timeOutDuration);
    }

    /// <summary>
    /// No callback is given here, so the caller gets no result, but a failure is still sent to
    /// error tracking.
    /// </summary>
    public static WWWProcessorManager CallAPI(string url, Dictionary<string, string> postData, Dictionary<string, string> headers, GameObject loadingObject = null, float timeOutDuration = WWWProcessorManager.DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, postData, null, headers, null, null, loadingObject, timeOutDuration);
    }

    public static WWWProcessorManager CallAPI(string url, Dictionary<string, string> postData, Dictionary<string, WWWProcessor.WWWFormBinaryData> postBinaryData, Dictionary<string, string> headers, GameObject loadingObject = null, float timeOutDuration = WWWProcessorManager.DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, postData, postBinaryData, headers, null, null, loadingObject, timeOutDuration);
    }

    public static WWWProcessorManager CallAPI(string url, Action<WWWProcessor.ResponseStatusType, string> onCompleteCallback, GameObject loadingObject = null, float timeOutDuration = WWWProcessorManager.DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, onCompleteCallback: onCompleteCallback, loadingObject: loadingObject, timeOutDuration: timeOutDuration);
    }

    public static WWWProcessorManager CallAPI(string url, Dictionary<string, string> headers, Action<WWWProcessor.ResponseStatusType, string> onCompleteCallback, GameObject loadingObject = null, float timeOutDuration = WWWProcessorManager.DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, headers: headers, onCompleteCallback: onCompleteCallback, loadingObject: loadingObject, timeOutDuration: timeOutDuration);
    }

    public static WWWProcessorManager CallAPI(string url, Dictionary<string, string> postData, Dictionary<string, string> headers, Action<WWWProcessor.ResponseStatusType, string> onCompleteCallback, GameObject loadingObject = null, float timeOutDuration = WWWProcessorManager.DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, postData, headers: headers, onCompleteCallback: onCompleteCallback, loadingObject: loadingObject, timeOutDuration: timeOutDuration);
    }

    public static WWWProcessorManager CallAPI(string url, Dictionary<string, string> postData, Dictionary<string, WWWProcessor.WWWFormBinaryData> postBinaryData, Dictionary<string, string> headers, Action<WWWProcessor.ResponseStatusType, string> onCompleteCallback, GameObject loadingObject = null, float timeOutDuration = WWWProcessorManager.DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, postData, postBinaryData, headers, onCompleteCallback, null, loadingObject, timeOutDuration);
    }

    /// <summary>
    /// The parameter callback receives whatever object is later set with SetParameterObject on the
    /// returned instance.
    /// </summary>
    public static WWWProcessorManager CallAPI(string url, Action<WWWProcessor.ResponseStatusType, string, object> onCompleteCallbackWithParameter, GameObject loadingObject = null, float timeOutDuration = WWWProcessorManager.DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, onCompleteCallbackWithParameter: onCompleteCallbackWithParameter, loadingObject: loadingObject, timeOutDuration: timeOutDuration);
    }

    public static WWWProcessorManager CallAPI(string url, Dictionary<string, string> headers, Action<WWWProcessor.ResponseStatusType, string, object> onCompleteCallbackWithParameter, GameObject loadingObject = null, float timeOutDuration = WWWProcessorManager.DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, headers: headers, onCompleteCallbackWithParameter: onCompleteCallbackWithParameter, loadingObject: loadingObject, timeOutDuration: timeOutDuration);
    }

    public static WWWProcessorManager CallAPI(string url, Dictionary<string, string> postData, Dictionary<string, string> headers, Action<WWWProcessor.ResponseStatusType, string, object> onCompleteCallbackWithParameter, GameObject loadingObject = null, float timeOutDuration = WWWProcessorManager.DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, postData, headers: headers, onCompleteCallbackWithParameter: onCompleteCallbackWithParameter, loadingObject: loadingObject, timeOutDuration: timeOutDuration);
    }

    public static WWWProcessorManager CallAPI(string url, Dictionary<string, string> postData, Dictionary<string, WWWProcessor.WWWFormBinaryData> postBinaryData, Dictionary<string, string> headers, Action<WWWProcessor.ResponseStatusType, string, object> onCompleteCallbackWithParameter, GameObject loadingObject = null, float timeOutDuration = WWWProcessorManager.DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, postData, postBinaryData, headers, null, onCompleteCallbackWithParameter, loadingObject, timeOutDuration);
    }
	#endregion

	#region "Process Calling API"
    //
    private static WWWProcessorManager ProcessCallingAPI(string url, Dictionary<string, string> postData = null, Dictionary<string, WWWProcessor.WWWFormBinaryData> postBinaryData = null,
													Dictionary<string, string> headers = null, Action<WWWProcessor.ResponseStatusType, string> onCompleteCallback = null, Action<WWWProcessor.ResponseStatusType, string, object> onCompleteCallbackWithParameter = null, GameObject loadingObject = null, float timeOutDuration = WWWProcessorManager.DEFAULT_TIME_OUT_DURATION)
	{		
		// A fresh object per request; SetUp marks it DontDestroyOnLoad so a scene change during
		// the request does not remove the component that handles the response.
		GameObject gameObject = new GameObject();
        gameObject.name = "WWWProcessorManagerObject";
        // Values are joined into the text as given. With url "a/b" and one header k:v the record
        // so far reads {"url":"a/b","error_time":"...","headers":{"k":"v"}, and it is closed only
        // in OnWwwwProcessorComplete.
        var errorMessage = "{\"url\":\"" + url + "\",";

        errorMessage += "\"error_time\":\"" + DateTimeHelper.GetCurrentStandardDateTimeInString() + "\",";

        if (headers != null)
        {
            errorMessage += "\"headers\":{";
            // The counter puts a comma only between pairs, so the first pair has none in front.
            int i = 0;
            foreach (KeyValuePair<string, string> keyValuePair in headers)
            {
                if (i > 0)
                {
                    errorMessage += ",";
                }
                errorMessage += "\"" + keyValuePair.Key + "\":\"" + keyValuePair.Value + "\"";
                i++;
            }
            errorMessage += "},";
        }

        if (postData != null)
        {
            errorMessage += "\"form_parameters\":{";
            int i = 0;
            foreach (KeyValuePair<string, string> keyValuePair in postData)
            {
                if (i > 0)
                {
                    errorMessage += ",";
                }
                errorMessage += "\"" + keyValuePair.Key + "\":\"" + keyValuePair.Value + "\"";
                i++;
            }
            errorMessage += "},";
        }

        if (postBinaryData != null)
        {
            errorMessage += "\"form_binary_data\":{";
            int i = 0;
            foreach (KeyValuePair<string, WWWProcessor.WWWFormBinaryData> keyValuePair in postBinaryData)
            {
                if (i > 0)
                {
                    errorMessage += ",";
                }
                WWWProcessor.WWWFormBinaryData postingFormBinaryData = keyValuePair.Value;
                // A binary entry is recorded as one string: its contents, file name and MIME type
                // joined with commas.
                errorMessage += "\"" + keyValuePair.Key + "\":\"" + postingFormBinaryData.GetContents() + "," + postingFormBinaryData.GetFileName() + "," + postingFormBinaryData.GetMimeType() + "\"";
                i++;
            }
            errorMessage += "},";
        }

        var wwwProcessorManager = gameObject.AddComponent<WWWProcessorManager>();
        // Callbacks and the record must be stored before WWWProcessor.CallAPI starts, because the
        // completion handler reads them.
        wwwProcessorManager.SetUp(onCompleteCallback, onCompleteCallbackWithParameter, errorMessage);

		// Saved records are only resent when online; when offline the file is left as it is.
		if (GameSetting.isOnline()) // If the internet is connected
		{
            // Read the pending data from a text file        
            List<string> alreadyPostPendingDataList = new List<string>();
            string pendingDataString = ReadErrorTrackingPendingData();
            if (!string.IsNullOrEmpty(pendingDataString))
            {
                // Each line is one serialized ErrorTrackingData written by
                // AddErrorTrackingPendingData; empty lines, such as one left by a trailing
                // newline, are skipped.
                string[] pendingDataArray = pendingDataString.Split('\n');
                int pendingDataArrayLength = pendingDataArray.Length;
                Debug.Log("_pendingDataArrayLength = " + pendingDataArrayLength);
                for (int i = 0; i < pendingDataArrayLength; i++)
                {
                    string pendingData = pendingDataArray[i];
                    if (!string.IsNullOrEmpty(pendingData))
                    {
                        Debug.Log("_pendingData = " + pendingData);
                        bool isFirstTime = true; // It is to prevent processing the same record two times
                        if (alreadyPostPendingDataList.Count > 0)
                        {
                            if (!alreadyPostPendingDataList.Contains(pendingData))
                            {
                                isFirstTime = false;
                            }
                        }
                        if (isFirstTime)
                        {
                            // Each saved record gets its own manager object, because the
                            // error-tracking completion handler destroys the object that hosts it.
                            ErrorTrackingData postingErrorTrackingData = JsonConvert.DeserializeObject<ErrorTrackingData>(pendingData);
                            if (postingErrorTrackingData != null)
                            {
                                GameObject gameObject2 = new GameObject();
                                gameObject2.name = "WWWProcessorManagerObject";
                                var wwwProcessorManager2 = gameObject2.AddComponent<WWWProcessorManager>();
                                wwwProcessorManager2.PostToErrorTrackingApi(postingErrorTrackingData);
                            }
                        }
                    }
                }
                // The file is cleared right after the resends are started; a resend that fails
                // writes its record back through AddErrorTrackingPendingData.
                ClearErrorTrackingPendingData();
            }
		}
		
        // The actual request; its result goes to OnWwwwProcessorComplete on this call's manager,
        // which is returned so the caller can attach a parameter object.
        WWWProcessor.CallAPI(url, postData, postBinaryData, headers, wwwProcessorManager.OnWwwwProcessorComplete, loadingObject, timeOutDuration);
        return wwwProcessorManager;
    }
	#endregion

	#region "OnWwwwProcessorComplete"
    private void SetUp(Action<WWWProcessor.ResponseStatusType, string> onProcessCompleteCallback, Action<WWWProcessor.ResponseStatusType, string, object> onProcessCompleteCallbackWithParameter, string errorMessage)
    {
        this.onProcessCompleteCallback = onProcessCompleteCallback;
        this.onProcessCompleteCallbackWithParameter = onProcessCompleteCallbackWithParameter;
        this.errorMessage = errorMessage;

        // Keeps the host object across scene loads until the response handling destroys it.
        DontDestroyOnLoad(gameObject);
    }

    //
    private void OnWwwwProcessorComplete(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {	
        // Posting to a server if there're any errors
        var isProcessSuccess = true;
        // Offline and time-out are recorded as client-side failures; any other non-SUCCESS status
        // is treated as a server failure, with its status and message read from the response body.
        if (statusType != WWWProcessor.ResponseStatusType.SUCCESS)
        {
            isProcessSuccess = false;

            var errorFromWhere = string.Empty;
            var errorStatusMessage = string.Empty;
            WWWProcessor.ServerResponse errorServerResponse = null;
            if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
            {
                errorFromWhere = "client";
                errorStatusMessage = "\"status\":\"offline\"";
            }
            else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
            {
                errorFromWhere = "client";
                errorStatusMessage = "\"status\":\"time_out\"";
            }
            else
            {
                errorFromWhere = "server";
                try
                {
                    // If the body cannot be parsed, the catch writes a fixed 500 status plus the
                    // exception text in place of the parsed fields.
                    errorServerResponse = JsonConvert.DeserializeObject<WWWProcessor.ServerResponse>(jsonString);
                    if (errorServerResponse.status != string.Empty)
                    {
                        errorStatusMessage = "\"status\":\"" + errorServerResponse.status + "\"";
                    }
                    if (errorServerResponse.message != string.Empty)
                    {
                        if (errorStatusMessage != string.Empty)
                        {
                            errorStatusMessage += ",";
                        }
                        errorStatusMessage += "\"message\":\"" + errorServerResponse.message + "\"";
                    }
                }
                catch (Exception exception)
                {
                    errorStatusMessage = "\"status\":\"500 Internal Server Error\",";
                    errorStatusMessage += "\"message\":\"" + exception.Message + "\"";
                }
            }

            // Closes the response object and the outer record, for example a time-out adds
            // "response":{"from":"client","status":"time_out"}} to the end.
            this.errorMessage += "\"response\":{\"from\":\"" + errorFromWhere + "\"," + errorStatusMessage + "}}";
            PostToErrorTrackingApi(errorMessage);
        }

        // The caller is notified after any error post has been started, on success and on failure
        // alike.
        if (onProcessCompleteCallback != null)
        {
            onProcessCompleteCallback(statusType, jsonString);
        }
        if (onProcessCompleteCallbackWithParameter != null)
        {
            onProcessCompleteCallbackWithParameter(statusType, jsonString, parameterObject);
        }

        // On failure the object is kept because the error post's completion handler runs on this
        // same component and destroys the object when that post ends.
        if (isProcessSuccess) // If the process success
        {
            Destroy(gameObject);
        }
    }
	#endregion

	#region "Error Tracking"
    /// <summary>
    /// The field names match the form keys posted to the tracking endpoint and the JSON keys of
    /// lines in the pending file, so a saved line deserializes back into the same fields.
    /// </summary>
    private class ErrorTrackingData
    {
        public string device_name;
        public string scene;
        public string error_message;
        public string planet_id;
    }

    private void PostToErrorTrackingApi(string errorMessage)
    {
        var postingErrorTrackingData = new ErrorTrackingData();
        // Combines the name from GameUtilZap with Unity's hardware model, e.g. "Name ( Model )".
        postingErrorTrackingData.device_name = GameUtilZap.GetDeviceName() + " ( " + SystemInfo.deviceModel + " )";
        postingErrorTrackingData.scene = SceneManager.GetActiveScene().name;
        postingErrorTrackingData.error_message = errorMessage;
        // The planet ID and scene are read when the error is handled, not when the request was
        // made.
        postingErrorTrackingData.planet_id = GameManager_ZapZapMath.currentPlanetID.ToString();
        PostToErrorTrackingApi(postingErrorTrackingData);
    }

    private void PostToErrorTrackingApi(ErrorTrackingData postingErrorTrackingData)
    {
        // Serialized before posting, so the exact record can be saved again if this post fails.
        postedData = JsonConvert.SerializeObject(postingErrorTrackingData);

        string url = GameSetting.DOMAIN_NAME + "game/app_error_tracking";
        var headers = GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);
        var postData = new Dictionary<string, string>();
        postData.Add("device_name", postingErrorTrackingData.device_name);
        postData.Add("scene", postingErrorTrackingData.scene);
        postData.Add("error_message", postingErrorTrackingData.error_message);
        postData.Add("planet_id", postingErrorTrackingData.planet_id);
        // No loading object is shown, and the 30-second timeout is fixed here rather than taken
        // from DEFAULT_TIME_OUT_DURATION.
        WWWProcessor.CallAPI(url, postData, headers, OnPostingToErrorTrackingApiComplete, null, 30.0f); // Allow 30s for the time out duration
        
    }

    private void OnPostingToErrorTrackingApiComplete(WWWProcessor.ResponseStatusType statusType, string jsonString)
    {
        // Any non-SUCCESS result, including offline, appends the record to the pending file to be
        // retried on the next online API call.
        if (statusType != WWWProcessor.ResponseStatusType.SUCCESS) // If it isn't posted successfully, save it as pending data
        {
			AddErrorTrackingPendingData(postedData);
        }

        // The Unity null check skips Destroy when the component or its object has already been
        // destroyed.
        if (this != null && gameObject != null)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// FileMode.Create makes the file or cuts an existing one to zero length, so an empty file is
    /// left behind.
    /// </summary>
    public static void CreateEmptyErrorTrackingPendingData()
    {
        FileStream fileStream = new FileStream(WWWProcessorManager.GetErrorTrackingPendingDataPath(), FileMode.Create);
        StreamWriter streamWriter = new StreamWriter(fileStream);
        streamWriter.Close();
    }

    /// <summary>
    /// On any read failure, such as a missing file, it logs the error, creates an empty file and
    /// returns an empty string, so callers always get a non-null string.
    /// </summary>
    public static string ReadErrorTrackingPendingData()
    {
        try
        {
            StreamReader streamReader = new StreamReader(WWWProcessorManager.GetErrorTrackingPendingDataPath());
            string output = streamReader.ReadToEnd();
            streamReader.Close();
            return output;
        }
        catch (Exception exception)
        {
            Debug.Log("ReadErrorTrackingPendingData: " + exception.Message);
        }
        CreateEmptyErrorTrackingPendingData();

        return string.Empty;
    }

	/// <summary>
	/// Appends by reading the whole file, adding a newline only if the file is not empty, and
	/// rewriting it. For example "A" plus "B" gives "A\nB", and an empty file plus "B" gives "B".
	/// </summary>
	public static void AddErrorTrackingPendingData(string errorTrackingData)
    {
        var allErrorTrackingData = string.Empty;
        string errorTrackingPendingData = ReadErrorTrackingPendingData();
        if (!string.IsNullOrEmpty(errorTrackingPendingData))
        {
            errorTrackingPendingData += "\n";
        }
        allErrorTrackingData = errorTrackingPendingData + errorTrackingData;
        Debug.Log("_pendingData = " + allErrorTrackingData);

		// Save the new data layout
		ClearErrorTrackingPendingData();
        // FileMode.Create cuts the file again before the combined text is written, so the result
        // is the full new contents.
        FileStream fileStream = new FileStream(WWWProcessorManager.GetErrorTrackingPendingDataPath(), FileMode.Create);
        StreamWriter streamWriter = new StreamWriter(fileStream);
        streamWriter.Flush();
        streamWriter.Write(allErrorTrackingData);
        streamWriter.Close();
	}

    public static void ClearErrorTrackingPendingData()
    {
        // Empties the file but keeps it, which differs from deleting it;
        // ReadErrorTrackingPendingData then returns an empty string without hitting its failure
        // path.
        System.IO.File.WriteAllText(WWWProcessorManager.GetErrorTrackingPendingDataPath(), string.Empty); // Reset to empty
    }
	
    public static string GetErrorTrackingPendingDataPath()
    {
        // One fixed file under Unity's persistent data folder, shared by every manager instance
        // and every static helper here.
        return Application.persistentDataPath + "/ErrorTrackingPendingData.txt";
    }
	#endregion

	#region "Error Title & Message"	
    /// <summary>
    /// This wrapper and GetErrorMessage call GetErrorTitleAndMessage and throw away the value they
    /// don't return.
    /// </summary>
    public static void GetErrorTitle(WWWProcessor.ResponseStatusType statusType, out string errorTitle)
    {
        string output;
        GetErrorTitleAndMessage(statusType, out errorTitle, out output);
    }

    public static void GetErrorMessage(WWWProcessor.ResponseStatusType statusType, out string errorMessage)
    {
        string output;
        GetErrorTitleAndMessage(statusType, out output, out errorMessage);
    }

    /// <summary>
    /// Offline and time-out get fixed localized texts; every other status gets a generic
    /// technical-error text with the logged-in game code and current date and time added, so a
    /// screenshot shows who hit the error and when.
    /// </summary>
    public static void GetErrorTitleAndMessage(WWWProcessor.ResponseStatusType statusType, out string errorTitle, out string errorMessage)
    {
        if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE)
        {
            errorTitle = GameSetting.GetLocalizedString("Offline");
            errorMessage = GameSetting.GetLocalizedString("Please make sure your device is connected to the internet and try again.");
        }
        else if (statusType == WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT)
        {
            errorTitle = GameSetting.GetLocalizedString("Time-out");
            errorMessage = GameSetting.GetLocalizedString("The process has timed out. Please make sure your internet connection is stable and try again later.");
        }
        else
        {
            var errorGameCode = GameSetting.GetLocalizedString("Username") + ": " + UserProfileManager.GetCurrentLoggedInGameCode();
            // Formatted as day-month-year with a 24-hour time and placed on its own line after the
            // label.
            var errorDateTime = GameSetting.GetLocalizedString("Date & Time (UTC)") + ":\n" + DateTimeHelper.GetCurrentDateTimeInString("dd-MM-yyyy, HH:mm:ss");
            errorTitle = GameSetting.GetLocalizedString("Technical Error");
            errorMessage = GameSetting.GetLocalizedString("A technical error has occurred. Please screenshot this and send to support@mathgame.example for technical support. Sorry for the inconvenience caused.") + "\n\n" + errorGameCode + "\n" + errorDateTime;
        }
    }
	#endregion
	
    /// <summary>
    /// Call this on the instance returned by CallAPI; the value is read only when the response
    /// arrives.
    /// </summary>
    public void SetParameterObject(object parameterObject)
    {
        this.parameterObject = parameterObject;
    }
}
