/*
 * Starts a coroutine on the given owner that sends a GET request for a question, with the id in
 * the URL path and the logged-in game code as a header. When the request finishes, it stores the
 * response text in result. Callers can yield on coroutine and read result afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineWithData
{
    public Coroutine coroutine { get; private set; }
    public object result;
    private IEnumerator target;
    public CoroutineWithData(MonoBehaviour owner, string pid)
    {
        coroutine = owner.StartCoroutine(wwwGETQuestion(pid));
    }

    private IEnumerator wwwGETQuestion(string pid)
    {
        string url = "http://staging.mathgame.example/api/1.0/game/play/" + pid + "/request";
        
        Dictionary <string, string> headers = new Dictionary<string, string>();
        headers.Add(GameUtilZap.GetApiHeaderXGameCodeKey(), UserProfileManager.GetCurrentLoggedInGameCode());
        WWW www = new WWW(url, null, headers);
        Debug.Log("Getting Question : " + www.url);

        yield return www;
        // result stays null until the request has finished and this line runs.
        result = www.text;
    }
}
