using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A game's own request to the game's web API: its questions for a planet and difficulty, and
/// its result when the round ends. The caller subscribes to Callback_GET or Callback_POST and
/// runs the coroutine with its StartCoroutine; the callback gets the server's JSON text. A new
/// ServerRequest is made for each call.
/// </summary>
public class ServerRequest
{
    public delegate void CallbackEventHandler(string jsonString);

    /// <summary>
    /// Gets the reply to wwwGETQuestion.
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

    /// <summary>
    /// Gets the questions of a planet at a difficulty ("1" to "5", or "NULL" to let the server
    /// choose), e.g. game/play/207?difficulty=3.
    /// </summary>
    public IEnumerator wwwGETQuestion(string planetID, string difficulty)
    {
        string url = GameSetting.DOMAIN_NAME + "game/play/" + planetID + "?difficulty=" + difficulty;
        Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.GET);
        WWW www = new WWW(url, null, headers);
        yield return RunRequest(www, true);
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

    private IEnumerator PostGameResult(string url, string gameResultJson)
    {
        Dictionary<string, string> headers = WWWProcessorManager.GetApiRequestHeadersWithCurrentLoggedInGameCode(WWWProcessor.RequestMethodType.POST);
        string random = GameUtilZap.GetPostResultRandom();
        WWWForm form = new WWWForm();
        form.AddField("game_result", gameResultJson);
        form.AddField("hash", GameUtilZap.GetPostResultHash(gameResultJson, random));
        form.AddField("random", random);
        WWW www = new WWW(url, form.data, headers);
        yield return RunRequest(www, false);
    }

    /// <summary>
    /// Waits for the reply, up to the time-out, and hands its text to the callback. With no reply
    /// (offline, timed out, empty) the callback is not called and the error is logged.
    /// </summary>
    private IEnumerator RunRequest(WWW www, bool isGet)
    {
        float startedTime = Time.time;
        while (!www.isDone && Time.time - startedTime <= TIME_OUT_DURATION)
        {
            yield return null;
        }

        if (!www.isDone || string.IsNullOrEmpty(www.text))
        {
            Debug.LogWarning("ServerRequest to " + www.url + " got no reply: " + (www.isDone ? www.error : "timed out"));
            yield break;
        }

        CallbackEventHandler callback = isGet ? Callback_GET : Callback_POST;
        if (callback != null)
        {
            callback(www.text);
        }
    }
}
