/*
 * Sends an HTTP request through Unity's WWW and reports the outcome to a caller's callback as a
 * ResponseStatusType plus the raw response text. Every CallAPI overload funnels into
 * ProcessCallingAPI, which encodes optional field and binary dictionaries into one WWWForm body,
 * logs the request, and creates a new GameObject carrying a fresh WWWProcessor component. SetUp
 * must run before Process, because Process reads the stored url, body and headers to build the WWW
 * and then starts the RunWWW coroutine. RunWWW polls each frame until the request finishes or
 * times out, classifies the result from the JSON status field, toggles an optional loading object,
 * fires the callbacks and destroys its own GameObject. GetHeaders and WWWFormBinaryData help
 * callers prepare the inputs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class WWWProcessor : MonoBehaviour
{
    string url = string.Empty;

    /// <summary>
    /// Seconds; compared against elapsed Time.time in RunWWW, so it follows Time.timeScale rather
    /// than wall-clock time.
    /// </summary>
    private const float DEFAULT_TIME_OUT_DURATION = 30.0f;
    public const string HEADER_HTTP_METHOD_OVERRIDE = "X-HTTP-Method-Override";
    public const string HEADER_REQUEST_METHOD_GET = "GET";
    public const string HEADER_REQUEST_METHOD_POST = "POST";
    public const string HEADER_REQUEST_METHOD_PUT = "PUT";
    public const string HEADER_REQUEST_METHOD_DELETE = "DELETE";
    public const string HEADER_CONTENT_TYPE = "Content-Type";
    public const string HEADER_CONTENT_WWW_FORM_URLENCODED = "application/x-www-form-urlencoded";
    public const string HEADER_CONTENT_MULTIPART_FORM_DATA = "multipart/form-data";

    public enum RequestMethodType { GET, POST, PUT, DELETE }
    /// <summary>
    /// NONE is only the starting value inside RunWWW; the classification chain always ends in an
    /// else, so callbacks never receive NONE.
    /// </summary>
    public enum ResponseStatusType {
        NONE,
        SUCCESS,
        FAILED_WITH_OFFLINE,
        FAILED_WITH_TIME_OUT,
        FAILED_WITH_TECHNICAL_ISSUE,
        FAILED_WITH_EXCEPTION,
        FAILED_WITH_UNAUTHORISED,
        FAILED_WITH_ERROR
    }

    /// <summary>
    /// Already-encoded form bytes from ProcessCallingAPI; null means the request carries no body.
    /// </summary>
    private byte[] postData;
    private Dictionary<string, string> headers;
    private GameObject loadingObject;

    private float timeOutDuration;
    /// <summary>
    /// HH:mm:ss text used only in the return log line, not for timeout measurement.
    /// </summary>
    private string apiCallingStartedTime = string.Empty;

    private Action<ResponseStatusType, string> onCompleteCallback;

    /// <summary>
    /// Set through SetParameterObject after CallAPI returns and handed back unchanged to the
    /// three-argument callback.
    /// </summary>
    private object parameterObject;
    private Action<ResponseStatusType, string, object> onCompleteCallbackWithParameter;

    /// <summary>
    /// Each CallAPI overload is a thin wrapper that passes nulls for the parts it lacks; overloads
    /// differ only in which body, headers and callback shape they accept.
    /// </summary>
    public static WWWProcessor CallAPI(string url, GameObject loadingObject = null, float timeOutDuration = DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, null, null, null, null, null, loadingObject, timeOutDuration);
    }

    public static WWWProcessor CallAPI(string url, Dictionary<string, string> headers, GameObject loadingObject = null, float timeOutDuration = DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, null, null, headers, null, null, loadingObject, timeOutDuration);
    }

    public static WWWProcessor CallAPI(string url, Dictionary<string, string> postData, Dictionary<string, string> headers, GameObject loadingObject = null, float timeOutDuration = DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, postData, null, headers, null, null, loadingObject, timeOutDuration);
    }

    public static WWWProcessor CallAPI(string url, Dictionary<string, string> postData, Dictionary<string, WWWFormBinaryData> postBinaryData, Dictionary<string, string> headers, GameObject loadingObject = null, float timeOutDuration = DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, postData, postBinaryData, headers, null, null, loadingObject, timeOutDuration);
    }

    public static WWWProcessor CallAPI(string url, Action<ResponseStatusType, string> onCompleteCallback, GameObject loadingObject = null, float timeOutDuration = DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, null, null, null, onCompleteCallback, null, loadingObject, timeOutDuration);
    }

    public static WWWProcessor CallAPI(string url, Dictionary<string, string> headers, Action<ResponseStatusType, string> onCompleteCallback, GameObject loadingObject = null, float timeOutDuration = DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, null, null, headers, onCompleteCallback, null, loadingObject, timeOutDuration);
    }

    public static WWWProcessor CallAPI(string url, Dictionary<string, string> postData, Dictionary<string, string> headers, Action<ResponseStatusType, string> onCompleteCallback, GameObject loadingObject = null, float timeOutDuration = DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, postData, null, headers, onCompleteCallback, null, loadingObject, timeOutDuration);
    }

    public static WWWProcessor CallAPI(string url, Dictionary<string, string> postData, Dictionary<string, WWWFormBinaryData> postBinaryData, Dictionary<string, string> headers, Action<ResponseStatusType, string> onCompleteCallback, GameObject loadingObject = null, float timeOutDuration = DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, postData, postBinaryData, headers, onCompleteCallback, null, loadingObject, timeOutDuration);
    }

    /// <summary>
    /// The three-argument callback variants also receive parameterObject, so the caller should call
    /// SetParameterObject on the returned instance before the next frame.
    /// </summary>
    public static WWWProcessor CallAPI(string url, Action<ResponseStatusType,string,object> onCompleteCallbackWithParameter, GameObject loadingObject = null, float timeOutDuration = DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, null, null, null, null, onCompleteCallbackWithParameter, loadingObject, timeOutDuration);
    }

    public static WWWProcessor CallAPI(string url, Dictionary<string, string> headers, Action<ResponseStatusType, string, object> onCompleteCallbackWithParameter, GameObject loadingObject = null, float timeOutDuration = DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, null, null, headers, null, onCompleteCallbackWithParameter, loadingObject, timeOutDuration);
    }

    public static WWWProcessor CallAPI(string url, Dictionary<string, string> postData, Dictionary<string, string> headers, Action<ResponseStatusType,string, object> onCompleteCallbackWithParameter, GameObject loadingObject = null, float timeOutDuration = DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, postData, null, headers, null, onCompleteCallbackWithParameter, loadingObject, timeOutDuration);
    }

    public static WWWProcessor CallAPI(string url, Dictionary<string, string> postData, Dictionary<string, WWWFormBinaryData> postBinaryData, Dictionary<string, string> headers, Action<ResponseStatusType, string, object> onCompleteCallbackWithParameter, GameObject loadingObject = null, float timeOutDuration = DEFAULT_TIME_OUT_DURATION)
    {
        return ProcessCallingAPI(url, postData, postBinaryData, headers, null, onCompleteCallbackWithParameter, loadingObject, timeOutDuration);
    }

    private static WWWProcessor ProcessCallingAPI(string url,
        Dictionary<string, string> postData = null,
        Dictionary<string, WWWFormBinaryData> postBinaryData = null,
        Dictionary<string, string> headers = null,
        Action<ResponseStatusType, string> onCompleteCallback = null,
        Action<ResponseStatusType, string, object> onCompleteCallbackWithParameter = null,
        GameObject loadingObject = null,
        float timeOutDuration = DEFAULT_TIME_OUT_DURATION)
    {
        // Captured before any work so both the send and return log lines can show when the call
        // began.
        var startedTime = DateTime.Now.ToString("HH:mm:ss");

        // Host object for this single request; RunWWW destroys it after the callbacks run, so each
        // call gets its own object.
        GameObject molObject = new GameObject();
        molObject.name = "WWWProcessorObject";

        WWWForm form = null;
        string debugLog = "url: " + url;
        if (headers != null)
        {
            foreach (KeyValuePair<string, string> entry in headers)
            {
                debugLog += "\nheaders[ \"" + entry.Key + "\" ]: " + entry.Value;
            }
        }

        // A form is built only when there is something to post; with neither dictionary, formData
        // stays null and the request has no body.
        if (postData != null || postBinaryData != null)
        {
            form = new WWWForm();
            if (postData != null)
            {
                foreach (KeyValuePair<string, string> entry in postData)
                {
                    form.AddField(entry.Key, entry.Value);
                    debugLog += "\nparameters[ \"" + entry.Key + "\" ]: " + entry.Value;
                }
            }

            if (postBinaryData != null)
            {
                foreach (KeyValuePair<string, WWWFormBinaryData> entry in postBinaryData)
                {
                    var wwwFormBinaryData = entry.Value;
                    // WWWForm switches to multipart encoding once binary data is added, which is
                    // why the header merge below happens only when postBinaryData is present.
                    form.AddBinaryData(entry.Key, wwwFormBinaryData.GetContents(), wwwFormBinaryData.GetFileName(), wwwFormBinaryData.GetMimeType());
                    debugLog += "\nbinary_data[ \"" + entry.Key + "\" ]: " + wwwFormBinaryData.GetContents() + "," + wwwFormBinaryData.GetFileName() + "," + wwwFormBinaryData.GetMimeType();
                }
            }
        }
        Debug.Log("<< SEND >> Calling API at time: " + startedTime + "\n" + debugLog + "\n-");

        byte[] formData = null;
        if (form != null)
        {
            // The form is encoded once here. A multipart form also passes on its own headers,
            // which carry the boundary.
            formData = form.data;
            if (postBinaryData != null)
            {
                // Copies the caller's headers so their dictionary is not changed; form headers are
                // written last and win on duplicate keys, e.g. a Content-Type of
                // application/x-www-form-urlencoded from GetHeaders is replaced by the multipart
                // type with its boundary.
                Dictionary<string, string> mergedHeaders = headers != null ? new Dictionary<string, string>(headers) : new Dictionary<string, string>();
                foreach (KeyValuePair<string, string> entry in form.headers)
                {
                    mergedHeaders[entry.Key] = entry.Value;
                }
                headers = mergedHeaders;
            }
        }

        // The component is added to the new object, not to this one, since ProcessCallingAPI is
        // static and has no instance.
        WWWProcessor wwwProcessor = molObject.AddComponent<WWWProcessor>();
        // SetUp must precede Process, because Process reads url, postData and headers from the
        // fields SetUp fills.
        wwwProcessor.SetUp(url, formData, headers, onCompleteCallback, onCompleteCallbackWithParameter, loadingObject, timeOutDuration);
        wwwProcessor.Process(startedTime);

        return wwwProcessor;
    }

    /// <summary>
    /// Stores the request settings on the instance and marks its GameObject to survive scene loads,
    /// so a scene change cannot end the coroutine before the callbacks fire.
    /// </summary>
    void SetUp(string url, byte[] postData, Dictionary<string, string> headers, Action<ResponseStatusType, string> onCompleteCallback, Action<ResponseStatusType, string, object> onCompleteCallbackWithParameter, GameObject loadingObject, float timeOutDuration)
    {
        this.url = url;
        this.postData = postData;
        this.headers = headers;
        this.loadingObject = loadingObject;
        this.timeOutDuration = timeOutDuration;
        this.onCompleteCallback = onCompleteCallback;
        this.onCompleteCallbackWithParameter = onCompleteCallbackWithParameter;

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Picks a WWW constructor from which of postData and headers are present, then starts the
    /// polling coroutine on this component.
    /// </summary>
    void Process(string startedTime)
    {
        apiCallingStartedTime = startedTime;
        WWW www = null;
        if (postData != null && headers != null)
        {
            www = new WWW(url, postData, headers);
        }
        else if (headers == null)
        {
            www = new WWW(url, postData);
        }
        else if (postData == null)
        {
            www = new WWW(url, null, headers);
        }
        else
        {
            www = new WWW(url);
        }
        StartCoroutine(RunWWW(www));
    }

    /// <summary>
    /// Runs synchronously up to its first yield, so the loading object is shown during the CallAPI
    /// call itself while results always arrive on a later frame.
    /// </summary>
    IEnumerator RunWWW(WWW currentWWW)
    {
        if (loadingObject != null)
        {
            loadingObject.SetActive(true);
        }

        bool _isProcessSuccessful = false;
        bool _isProcessExceptionError = false;
        bool _isProcessUnauthorisedError = false;
        bool _isProcessWithErrorMessage = false;

        float _processingTime = 0;
        float _processStartedTime = Time.time;

        WWWProcessor.ResponseStatusType _responseStatusType = WWWProcessor.ResponseStatusType.NONE;
        string _responseResultString = string.Empty;
        string _extraInfo = string.Empty;

        // Do-while waits at least one frame; it exits when the request is done or elapsed time
        // exceeds the limit, e.g. with 30 s and a request still pending at 30.02 s, the loop ends
        // with isDone false.
        do
        {
            yield return null;
            _processingTime = Time.time - _processStartedTime;
        }
        while (!currentWWW.isDone && _processingTime <= timeOutDuration);

        // Response text is read only for finished requests; a timed-out request leaves
        // _responseResultString empty.
        if (currentWWW.isDone)
        {
            _responseResultString = currentWWW.text;
            if (!string.IsNullOrEmpty(_responseResultString))
            {
                try
                {
                    // A body that is not valid JSON, or JSON that deserializes to null so reading
                    // status throws, lands in the catch and leaves every flag false, giving
                    // FAILED_WITH_TECHNICAL_ISSUE.
                    ServerResponse serverResponse = JsonConvert.DeserializeObject<ServerResponse>(_responseResultString);
                    // Status strings are matched exactly; any other value, such as a different
                    // casing, sets no flag and falls to FAILED_WITH_TECHNICAL_ISSUE.
                    if (serverResponse.status == "success")
                    {
                        _isProcessSuccessful = true;
                    }
                    else if (serverResponse.status == "failed" || serverResponse.status == "fail")
                    {
                        _isProcessWithErrorMessage = true;
                    }
                    else if (serverResponse.status == "exception")
                    {
                        _isProcessExceptionError = true;
                    }
                    else if (serverResponse.status == "fail-unauthorised")
                    {
                        _isProcessUnauthorisedError = true;
                    }
                }
                catch (Exception ex)
                {
                    _extraInfo = "Exception Error: " + ex.Message;
                }
            }
            else
            {
                _extraInfo = "Empty string from WWW text.";
            }
        }

        // Order decides precedence: success first, then offline (GameSetting.isOnline() false, or
        // a finished request with empty text), then timeout, then the server-reported error kinds.
        // A request that times out while offline therefore reports FAILED_WITH_OFFLINE.
        if (_isProcessSuccessful)
        {
            _responseStatusType = WWWProcessor.ResponseStatusType.SUCCESS;
        }
        else if (!GameSetting.isOnline() || (currentWWW.isDone && string.IsNullOrEmpty(_responseResultString)))
        {
            _responseStatusType = WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE;
        }
        else if (_processingTime > timeOutDuration)
        {
            _responseStatusType = WWWProcessor.ResponseStatusType.FAILED_WITH_TIME_OUT;
        }
        else if (_isProcessWithErrorMessage)
        {
            _responseStatusType = WWWProcessor.ResponseStatusType.FAILED_WITH_ERROR;
        }
        else if (_isProcessExceptionError)
        {
            _responseStatusType = WWWProcessor.ResponseStatusType.FAILED_WITH_EXCEPTION;
        }
        else if (_isProcessUnauthorisedError)
        {
            _responseStatusType = WWWProcessor.ResponseStatusType.FAILED_WITH_UNAUTHORISED;
        }
        else
        {
            _responseStatusType = WWWProcessor.ResponseStatusType.FAILED_WITH_TECHNICAL_ISSUE;
        }

        // Hidden before the callbacks run, so a callback can show the same object again without it
        // being switched off afterwards.
        if (loadingObject != null)
        {
            loadingObject.SetActive(false);
        }

        string debugLog = "API calling from time at " + GetApiCallingStartedTime() + " to URL of " + GetURL() + ":";
        debugLog += "\nResponse Status Type: " + _responseStatusType;
        debugLog += "\nResponse Result String: " + _responseResultString;
        debugLog += "\nExtra Information: " + (_extraInfo != string.Empty ? _extraInfo : "None");
        debugLog += "\nWWW: " + (currentWWW.isDone ? "Is Done" : "Not Done");
        debugLog += "\nFinished Time: " + DateTime.Now.ToString("HH:mm:ss");
        Debug.Log("<< RETURN >> " + debugLog + "\n-");

        // Both callbacks fire if both are set, the two-argument one first, though each overload
        // passes only one of them.
        if (onCompleteCallback != null)
        {
            onCompleteCallback(_responseStatusType, _responseResultString);
        }
        if (onCompleteCallbackWithParameter != null)
        {
            onCompleteCallbackWithParameter(_responseStatusType, _responseResultString, parameterObject);
        }
        // Destroying the host object ends this component; the returned reference should not be
        // used after the callback.
        Destroy(this.gameObject);
    }

    string GetURL()
    {
        return url;
    }

    string GetApiCallingStartedTime()
    {
        return apiCallingStartedTime;
    }

    /// <summary>
    /// Public so callers can attach context to a request after CallAPI returns, before the first
    /// frame yield completes.
    /// </summary>
    public void SetParameterObject(object parameterObject)
    {
        this.parameterObject = parameterObject;
    }

    /// <summary>
    /// Builds a new header dictionary per call carrying the intended verb in
    /// X-HTTP-Method-Override, since the WWW request itself is sent as GET or POST; for example PUT
    /// yields the override PUT plus a urlencoded Content-Type.
    /// </summary>
    public static Dictionary<string, string> GetHeaders(WWWProcessor.RequestMethodType requestMethod)
    {
        Dictionary<string, string> headers = new Dictionary<string, string>();

        // Defaults to GET so the override header always has a value even if the switch matches no
        // case.
        string requestMethodValue = HEADER_REQUEST_METHOD_GET;
        switch (requestMethod)
        {
            case WWWProcessor.RequestMethodType.GET:
                requestMethodValue = HEADER_REQUEST_METHOD_GET;
                break;
            case WWWProcessor.RequestMethodType.POST:
                requestMethodValue = HEADER_REQUEST_METHOD_POST;
                break;
            case WWWProcessor.RequestMethodType.PUT:
                requestMethodValue = HEADER_REQUEST_METHOD_PUT;
                break;
            case WWWProcessor.RequestMethodType.DELETE:
                requestMethodValue = HEADER_REQUEST_METHOD_DELETE;
                break;
        }
        headers.Add(HEADER_HTTP_METHOD_OVERRIDE, requestMethodValue);

        // Only body-carrying verbs get a Content-Type; GET gets the override header alone.
        if (requestMethod == WWWProcessor.RequestMethodType.POST || requestMethod == WWWProcessor.RequestMethodType.PUT || requestMethod == WWWProcessor.RequestMethodType.DELETE)
        {
            headers.Add(HEADER_CONTENT_TYPE, HEADER_CONTENT_WWW_FORM_URLENCODED);
        }

        return headers;
    }

    /// <summary>
    /// Deserialization target for the response; RunWWW reads only status, and message is carried in
    /// the raw text passed to the callbacks.
    /// </summary>
    public class ServerResponse
    {
        public string status { get; set; }
        public string message { get; set; }
    }

    /// <summary>
    /// Holds the bytes, file name and MIME type that ProcessCallingAPI passes to
    /// WWWForm.AddBinaryData for one multipart field.
    /// </summary>
    public class WWWFormBinaryData
    {
        private byte[] contents;
        private string fileName;
        private string mimeType;

        public WWWFormBinaryData(byte[] contents, string fileName, string mimeType)
        {
            this.contents = contents;
            this.fileName = fileName;
            this.mimeType = mimeType;
        }

        public byte[] GetContents()
        {
            return contents;
        }

        public string GetFileName()
        {
            return fileName;
        }

        public string GetMimeType()
        {
            return mimeType;
        }
    }

}
