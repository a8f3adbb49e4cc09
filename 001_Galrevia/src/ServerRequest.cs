using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// A game's own request to the game's web API: its questions for a planet and difficulty, and
/// its result when the round ends. The caller subscribes to Callback_GET or Callback_POST and
/// runs the coroutine with its StartCoroutine; the callback gets the server's JSON text. A new
/// ServerRequest is made for each call. A result that gets no reply (offline, timed out) is
/// stacked on the device for the logged-in game code and posted again by PostStackedPendingResult.
/// </summary>
public class ServerRequest
{
    public delegate void CallbackEventHandler(string jsonString);

    /// <summary>
    /// Gets the reply to wwwGETQuestion when it holds the questions (status "success").
    /// </summary>
    public event CallbackEventHandler Callback_GET;
    /// <summary>
    /// Gets the reply to wwwPOSTGameResult and wwwPOSTGameResultForQuizMode.
    /// </summary>
    public event CallbackEventHandler Callback_POST;

    /// <summary>
    /// Value is in seconds, as WWWProcessorManager's default.
    /// </summary>
    private const float TIME_OUT_DURATION = WWWProcessorManager.DEFAULT_TIME_OUT_DURATION;

    private const string STACKED_PENDING_RESULTS_KEY_SUFFIX = "_StackedPendingResults";

    /// <summary>
    /// A result post that got no reply, kept to be sent again.
    /// </summary>
    public class PendingResult
    {
        public string url { get; set; }
        public string game_result { get; set; }
    }

    /// <summary>
    /// Gets the questions of a planet at a difficulty ("1" to "5", or "NULL" to let the server
    /// choose), e.g. game/play/207?difficulty=3.
    /// </summary>
    public IEnumerator wwwGETQuestion(string planetID, string difficulty)
    {
        string url = GameSetting.DOMAIN_NAME + "game/play/" + planetID + "?difficulty=" + difficulty;
        Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.GET);
        WWW www = new WWW(url, null, headers);
        yield return RunRequest(www, true, null);
    }

    /// <summary>
    /// Posts a game's result (its JSON as the game_result field, with the hash and random the
    /// server checks it by) to the planet's result API.
    /// </summary>
    public IEnumerator wwwPOSTGameResult(string planetID, string gameResultJson)
    {
        string url = GameSetting.DOMAIN_NAME + "game/play/" + planetID + "/result";
        yield return PostGameResult(url, gameResultJson);
    }

    /// <summary>
    /// Posts the result of a quiz (it names its quiz_id and type) to the multi-player quiz API.
    /// </summary>
    public IEnumerator wwwPOSTGameResultForQuizMode(string gameResultJson)
    {
        string url = GameSetting.DOMAIN_NAME + "multi-player-quiz/result";
        yield return PostGameResult(url, gameResultJson);
    }

    /// <summary>
    /// Posts again, in the order they were stacked, the results of the logged-in game code that
    /// got no reply. Each one answered is taken off the stack; the others stay for the next call.
    /// </summary>
    public IEnumerator PostStackedPendingResult()
    {
        List<PendingResult> pendingResults = LoadStackedPendingResults();
        List<PendingResult> stillPending = new List<PendingResult>();
        // The stack is emptied first; results still without a reply are stacked again below.
        SaveStackedPendingResults(stillPending);
        foreach (PendingResult pendingResult in pendingResults)
        {
            yield return RunRequest(CreateResultPost(pendingResult.url, pendingResult.game_result), false, () => stillPending.Add(pendingResult));
        }
        if (stillPending.Count > 0)
        {
            List<PendingResult> stackedMeanwhile = LoadStackedPendingResults();
            stillPending.AddRange(stackedMeanwhile);
            SaveStackedPendingResults(stillPending);
        }
    }

    private IEnumerator PostGameResult(string url, string gameResultJson)
    {
        yield return RunRequest(CreateResultPost(url, gameResultJson), false, () => StackPendingResult(url, gameResultJson));
    }

    private WWW CreateResultPost(string url, string gameResultJson)
    {
        Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);
        string random = GameUtilZap.GetPostResultRandom();
        WWWForm form = new WWWForm();
        form.AddField("game_result", gameResultJson);
        form.AddField("hash", GameUtilZap.GetPostResultHash(gameResultJson, random));
        form.AddField("random", random);
        return new WWW(url, form.data, headers);
    }

    private static string GetStackedPendingResultsKey()
    {
        return UserProfileManager.GetCurrentLoggedInGameCode() + STACKED_PENDING_RESULTS_KEY_SUFFIX;
    }

    private static List<PendingResult> LoadStackedPendingResults()
    {
        string json = PlayerPrefs.GetString(GetStackedPendingResultsKey(), string.Empty);
        List<PendingResult> pendingResults = null;
        if (!string.IsNullOrEmpty(json))
        {
            pendingResults = JsonConvert.DeserializeObject<List<PendingResult>>(json);
        }
        return pendingResults ?? new List<PendingResult>();
    }

    private static void SaveStackedPendingResults(List<PendingResult> pendingResults)
    {
        PlayerPrefs.SetString(GetStackedPendingResultsKey(), JsonConvert.SerializeObject(pendingResults));
    }

    private static void StackPendingResult(string url, string gameResultJson)
    {
        List<PendingResult> pendingResults = LoadStackedPendingResults();
        PendingResult pendingResult = new PendingResult();
        pendingResult.url = url;
        pendingResult.game_result = gameResultJson;
        pendingResults.Add(pendingResult);
        SaveStackedPendingResults(pendingResults);
    }

    /// <summary>
    /// Waits for the reply, up to the time-out, and hands its text to the callback. With no reply
    /// (offline, timed out, empty) the callback is not called, the error is logged and onNoReply
    /// is called. A question reply without status "success" is logged and not handed on.
    /// </summary>
    private IEnumerator RunRequest(WWW www, bool isGet, System.Action onNoReply)
    {
        float startedTime = Time.time;
        while (!www.isDone && Time.time - startedTime <= TIME_OUT_DURATION)
        {
            yield return null;
        }

        if (!www.isDone || string.IsNullOrEmpty(www.text))
        {
            Debug.LogWarning("ServerRequest to " + www.url + " got no reply: " + (www.isDone ? www.error : "timed out"));
            if (onNoReply != null)
            {
                onNoReply();
            }
            yield break;
        }

        // Every reader of Callback_GET reads the questions' data at once: a reply that failed has none.
        if (isGet && !www.text.Contains("\"status\":\"success\""))
        {
            Debug.LogWarning("ServerRequest to " + www.url + " got no questions: " + www.text);
            yield break;
        }
        CallbackEventHandler callback = isGet ? Callback_GET : Callback_POST;
        if (callback != null)
        {
            callback(www.text);
        }
    }
}
