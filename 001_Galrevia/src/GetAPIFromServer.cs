/*
 * Fetches question JSON for a planet ID from the game server and writes it to a 0.json file under
 * a per-app resources folder, driven by UI buttons. ClickToGenerate either requests the ID typed
 * into the input field or walks planetIDList. wwwGETQuestion stores a successful response in
 * jsonfile and shows the save button, and RunSaveFile writes jsonfile to disk and shows the
 * generate button again. The toggle picks the Enterprise or K-App folder through selectedApp.
 * jsonfile, isHandled and isSaveDone are shared between these coroutines, and the list walk needs
 * each request to finish before its save starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System;
using UnityEngine.UI;
using Galrevia;
using Galrevia.Extension;

public class GetAPIFromServer : MonoBehaviour
{
    /// <summary>
    /// Set once an attempt reaches a result or times out; wwwGETQuestion checks it at the top of
    /// each attempt.
    /// </summary>
    private bool isHandled = false;
    private bool isTimeOut = false;

    public string jsonfile;
    public string planetID;
    public string difficulty;

    const string ENTERPRISE_APP = "Enterprise";
    const string K_APP = "K-App";

    /// <summary>
    /// Holds ENTERPRISE_APP or K_APP after ClickToggle; RunSaveFile maps it to the resources folder
    /// name.
    /// </summary>
    private string selectedApp = string.Empty;

    public bool useCustomPath;
    public string customPath;

    public bool useCustomXGameCode;
    public string customXGameCode;

    /// <summary>
    /// Dedicated for Planet Curio 2212
    /// </summary>
    public GameObject saveObj, generateObj;

    /// <summary>
    /// Dedicated for Planet Curio 2212
    /// </summary>
    public Toggle toggle;

    /// <summary>
    /// Dedicated for Planet Curio 2212
    /// </summary>
    public Text toggleText;

    /// <summary>
    /// Dedicated for Planet Curio 2212
    /// </summary>
    public Text statusText;

    /// <summary>
    /// Dedicated for Planet Curio 2212
    /// </summary>
    public InputField input;

    /// <summary>
    /// Dedicated for Planet Curio 2212
    /// </summary>
    public List<string> planetIDList;
    public bool usePlanetIDList;

    /// <summary>
    /// Set as RunSaveFile's last step; GetListIDFromServer waits on it before moving to the next
    /// ID.
    /// </summary>
    private bool isSaveDone = false;
    // Start is called before the first frame update
    void Start()
    {
        statusText.text = string.Empty;
        // Syncs selectedApp and its label with the toggle's starting state; the save button stays
        // hidden until a request succeeds.
        ClickToggle();
        saveObj.SetActive(false);
    }

    /// <summary>
    /// Maps the toggle to the app name: on gives Enterprise, off gives K-App, and the label shows
    /// the choice.
    /// </summary>
    public void ClickToggle() {
        if (toggle.isOn) {
            selectedApp = ENTERPRISE_APP;
        } else {
            selectedApp = K_APP;
        }
        toggleText.text = selectedApp;
    }

    /// <summary>
    /// Click to generate button in Planet Curio 2212
    /// </summary>
    public void ClickToGenerate() {
        // Hides the generate button while a request runs and clears jsonfile so no earlier
        // response remains to be saved.
        generateObj.SetActive(false);
        jsonfile = null;

        if (usePlanetIDList) {
            // An empty list starts nothing.
            if (planetIDList.Count <= 0) {
                return;
            }
            StartCoroutine(GetListIDFromServer(planetIDList));
        } else {
            // The typed ID is kept in planetID so SaveFile names the folder after it.
            planetID = input.text;
            StartCoroutine(wwwGETQuestion(planetID, difficulty));
        }
    }

    /// <summary>
    /// Dedicated for Planet Curio 2212
    /// </summary>
    public IEnumerator GetListIDFromServer(List<string> planetList) {
        // IDs are handled strictly one after another: each request runs to completion, then its
        // save, before the next ID starts.
        for (int i = 0; i < planetList.Count; i++) {
            isSaveDone = false;
            // Cleared per ID so a failed or offline request leaves it null and that ID is skipped
            // without writing a file.
            jsonfile = null;
            yield return wwwGETQuestion(planetList[i], difficulty);
            if (jsonfile == null) {
                continue;
            }
            yield return RunSaveFile(planetList[i]);
            // By the time this runs, the nested RunSaveFile has already set isSaveDone.
            yield return new WaitUntil(() => {
                return isSaveDone;
            });
        }
        isSaveDone = false;
    }

    public void SaveFile() {
        StartCoroutine(RunSaveFile(planetID));
    }

    /// <summary>
    /// Builds the folder from selectedApp or customPath, creates it if missing, and writes jsonfile
    /// to 0.json in it. customPath is joined to the ID with no separator, so "Out/" and "P7" give
    /// "Out/P7" while "Out" gives "OutP7".
    /// </summary>
    IEnumerator RunSaveFile(string planetIDName) {
        statusText.text = "Saving";
        // Yields a frame so the Saving status can be drawn before the synchronous file write.
        yield return null;
        string _appResourcesFolder = string.Empty;
        if (selectedApp == ENTERPRISE_APP) {
            _appResourcesFolder = "##Resources_ENTERPRISE_ONLY";
        } else if (selectedApp == K_APP) {
            _appResourcesFolder = "##Resources_K-APP_ONLY";
        }

        string _folderPath = string.Empty;
        if (!useCustomPath) {
            _folderPath = "Assets/##Resources/" + _appResourcesFolder + "/#LormeRix/Resources/AdaptiveLearningQuestions/" + planetIDName;
        } else {
            _folderPath = customPath + planetIDName;
        }

        if (!System.IO.Directory.Exists(_folderPath))
        {
            System.IO.Directory.CreateDirectory(_folderPath);
        }
        var _filePath = _folderPath + "/0.json";
        System.IO.StreamWriter _sw = null;

        if (System.IO.File.Exists(_filePath)) {
            System.IO.File.Delete(_filePath);
        }
        _sw = System.IO.File.CreateText(_filePath);
        // WriteLine adds a line terminator after the JSON text.
        _sw.WriteLine(jsonfile);
        _sw.Close();

        // Hides save and shows generate, ready for the next request.
        saveObj.SetActive(false);
        generateObj.SetActive(true);

        yield return null;
        // isHandled is cleared here so the next wwwGETQuestion call can run its attempts.
        // wwwGETQuestion also clears it before its attempts.
        isHandled = false;
        isSaveDone = true;
    }

    /// <summary>
    /// Get Questions from server for generate JSON
    /// </summary>
    public IEnumerator wwwGETQuestion(string pid, string difficulty)
    {
        Debug.Log("in_difficulty: '" + difficulty + "'");
        // The literal string "NULL" makes the difficulty come from GameSetting for this planet.
        if (difficulty == "NULL") {
            difficulty = GameSetting.GetPlanetDiff(pid);
        }

        // Records in PlayerPrefs when the request began.
        PlayerPrefs.SetFloat("GetQuestionTime", Time.time);
        Debug.Log("GetQuestionTime : " + Time.time);

        // Offline, this ends with no request, leaving jsonfile and the buttons as they were.
        if (!GameSetting.isOnline()) {
            yield break;
        }

        isHandled = false;
        for (int _attempt = 1; _attempt < 4; _attempt++)
        {
            if (isHandled)
            {
                Debug.Log("GET Question Stop Attempt");
                break;
            }
            Debug.Log("GET Question Attempt : " + _attempt);
            statusText.text = "Processing";

            var url = GameSetting.DOMAIN_NAME + "game/play/" + pid + "/request-all";

            string xGameCode = string.Empty;
            // customXGameCode replaces the logged-in user's game code when useCustomXGameCode is
            // set.
            if (useCustomXGameCode) {
                xGameCode = customXGameCode;
            } else {
                xGameCode = UserProfileManager.GetCurrentLoggedInGameCode();
            }

            var headers = new Dictionary<string, string>
            {
                { GameUtilZap.GetApiHeaderXGameCodeKey(), xGameCode }
            };

            WWW www = new WWW(url, null, headers);
            Debug.Log("www.url : " + www.url);

            float _processStartedTime = Time.time;
            // Polls once per frame until done or until 10 seconds of Time.time pass; Time.time
            // follows the time scale.
            while (!www.isDone && (Time.time - _processStartedTime) < 10f)
            {
                yield return null;
            }

            if (www.isDone) {
                // Success needs both no transport error and the success status text in the body.
                if (www.error == null && www.text.Contains("\"status\":\"success\"")) {
                    Debug.Log("GETQuestion Success: " + www.text);

                    jsonfile = www.text;
                    statusText.text = "Done";
                    saveObj.SetActive(true);

                    isHandled = true;
                } else if (www.error != null || www.text.Contains("\"status\":\"fail\"")) {
                    statusText.text = "failed";
                    Debug.Log("GETQuestion Error: " + www.error);
                    generateObj.SetActive(true);

                    isHandled = true;
                } else {
                    statusText.text = "failed";
                    Debug.Log("GETQuestion Error: " + www.error);
                    generateObj.SetActive(true);

                    isHandled = true;
                }
            } else {
                statusText.text = "failed";
                Debug.Log("Time out and still not get : " + www.error);
                generateObj.SetActive(true);
                
                isHandled = true;
            }
        }
    }
}
