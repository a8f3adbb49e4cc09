/*
 * Runs the animated-lesson guided tutorial, keeps its completion state in PlayerPrefs as JSON
 * under a per-profile key, and syncs that state with the server's guided-tutorial record.
 * AnimatedLessonGuidedStep handles storage. AnimatedLessonTutorial exposes one action per step,
 * and Initialize binds each one to a private handler that changes the guide text, the hand pointer
 * or the robot animation. The next-step trigger drives the first two advances; later steps run
 * only when something invokes the public actions. GetAndPostGuidedTutorialResult fetches the
 * server record into Hub_GetAPI when it is missing, then PUTs the local progress when the server
 * lacks completion.
 */
using UnityEngine;
using System.Collections.Generic;
using Galrevia;
using Galrevia.SystemActionExtensions;
using Galrevia.GameObjectExtensions;

[System.Serializable]
public class AnimatedLessonGuidedStep
{
    public bool isCompleted;

    /// <summary>
    /// Returns null for a null or empty string and for JSON that fails to deserialize, logging an
    /// error only in the second case; callers check for null before reading isCompleted.
    /// </summary>
    public static AnimatedLessonGuidedStep GetDataFromJson(string json)
    {
        AnimatedLessonGuidedStep result = null;
        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                result = Newtonsoft.Json.JsonConvert.DeserializeObject<AnimatedLessonGuidedStep>(json);
            }
            catch (System.Exception)
            {
                Debug.LogError("Unable to deserialize [AnimatedLessonGuidedStep]");
                result = null;
            }
        }
        return result;
    }

    /// <summary>
    /// Prefixes the selected profile id so each profile keeps its own progress; if the profile
    /// lookup throws, the exception is swallowed and the key is built without an id, so all such
    /// cases share one entry.
    /// </summary>
    public static string PlayerPrefKey
    {
        get
        {
            string currentProfileId = string.Empty;
            try
            {
                currentProfileId = B2C_SeparatedAppsManager.GetCurrentSelectedProfile().id;
            }
            catch (System.Exception)
            {

            }

            string prefKey = currentProfileId + "_AnimatedLessonTutorial";
            return prefKey;
        }
    }

    /// <summary>
    /// Despite its name, key holds the serialized JSON, which is stored as the value under
    /// PlayerPrefKey.
    /// </summary>
    public static void SetProgress(AnimatedLessonGuidedStep progress)
    {
        string key = Newtonsoft.Json.JsonConvert.SerializeObject(progress);
        PlayerPrefs.SetString(PlayerPrefKey, key);
    }

    /// <summary>
    /// Seeds a default record with isCompleted false when none exists, then reads back from
    /// PlayerPrefs in every case, so the result is a new object and changes need SetProgress to
    /// persist.
    /// </summary>
    public static AnimatedLessonGuidedStep GetProgress()
    {
        AnimatedLessonGuidedStep progress = new AnimatedLessonGuidedStep();
        if (!PlayerPrefs.HasKey(PlayerPrefKey))
        {
            SetProgress(progress);
        }
        string json = PlayerPrefs.GetString(PlayerPrefKey);
        progress = Newtonsoft.Json.JsonConvert.DeserializeObject<AnimatedLessonGuidedStep>(json);
        return progress;
    }

    /// <summary>
    /// Gives the same JSON that SetProgress stores, which the server post sends as the
    /// animated_lesson field.
    /// </summary>
    public override string ToString()
    {
        return Newtonsoft.Json.JsonConvert.SerializeObject(this);
    }
}

public class AnimatedLessonTutorial : MonoBehaviour
{
    /// <summary>
    /// Public step triggers; Initialize appends the matching private handler to each, so calling
    /// Initialize twice runs every handler twice.
    /// </summary>
    public System.Action onGuidedStep_Begin;
    public System.Action onGuidedStep_WatchAndLearn;
    public System.Action onGuidedStep_ChooseGrade;
    public System.Action onGuidedStep_ChooseMovie;
    public System.Action onGuidedStep_TapPlayButtonStartMovie;
    public System.Action onGuidedStep_GoToCinema;
    public System.Action onGuidedStep_BackToCinema;
    public System.Action onGuidedStep_BackToHub;

    private int step;
    [Header("Tutorial Component")]
    [SerializeField]
    private GameObject handAnimator;
    [SerializeField]
    private Animator robotAnimator;
    [SerializeField]
    private GameObject textBox;
    [SerializeField]
    private UILabel guidedLabel;
    [SerializeField]
    private UIEventTrigger onClickNextStep;
    private int totalStep = 5;

    /// <summary>
    /// State names passed to Animator.Play; they must match states in robotAnimator's controller.
    /// </summary>
    private string robotHappyState = "NPC Guide - Happy";
    private string robotExcitedState = "NPC Guide - Excited";

    /// <summary>
    /// Static, so the flag is shared by all instances and outlives this component; stepGoToCinema
    /// sets it and nothing here clears it.
    /// </summary>
    public static bool IsMovieWatched = false;

    #region MethodForTutorial
    public void Initialize()
    {
        onGuidedStep_Begin += stepBegin;
        onGuidedStep_WatchAndLearn += stepWatchAndLearn;
        onGuidedStep_ChooseGrade += stepChooseGrade;
        onGuidedStep_ChooseMovie += stepChooseMovie;
        onGuidedStep_TapPlayButtonStartMovie += stepTapPlayButtonStartMovie;
        onGuidedStep_GoToCinema += stepGoToCinema;
        onGuidedStep_BackToCinema += stepBackToCinema;
        onGuidedStep_BackToHub += stepBackToHub;

        handAnimator.gameObject.SetActive(false);

        // Passes the delegate value as it is at this moment, so handlers added to
        // onGuidedStep_WatchAndLearn later are not run by the trigger.
        AddOnClickNextStepCallback(onGuidedStep_WatchAndLearn);
    }

    public void SetOnClickNextStepActive(bool enable)
    {
        onClickNextStep.gameObject.SetActive(enable);
    }
    #endregion

    #region StaticMethod
    /// <summary>
    /// Reads PlayerPrefs on every call and creates the default record on first use, so a new
    /// profile starts as incomplete.
    /// </summary>
    public static bool IsTutorialComplete()
    {
        bool tutorialComplete = true;
        return AnimatedLessonGuidedStep.GetProgress().isCompleted == tutorialComplete;
    }

    public static void SetTutorialStatus(bool completed)
    {
        AnimatedLessonGuidedStep progress = AnimatedLessonGuidedStep.GetProgress();
        progress.isCompleted = completed;
        AnimatedLessonGuidedStep.SetProgress(progress);
    }

    /// <summary>
    /// There are two early exits: the server record already shows completion, in which case local
    /// progress is marked complete, or local progress is unfinished. Otherwise the record is
    /// fetched, then posted, and the post result is reported. Both early exits end before
    /// onCompleteCallback, so the callback runs only when the fetch-and-post chain runs.
    /// </summary>
    public static System.Collections.IEnumerator GetAndPostGuidedTutorialResult(GameObject loadingObject = null,
        System.Action<bool> onCompleteCallback = null)
    {
        bool _isProcessDone = false;
        bool _status = false;


        // Check is guided tutorial result from server is success. [Animated lesson complete = true]
        if (Hub_GetAPI.guidedTutorial != null)
        {
            string animatedLessonJsonData = Hub_GetAPI.guidedTutorial.GetAnimatedLesson;
            AnimatedLessonGuidedStep animatedLessonResult = AnimatedLessonGuidedStep.GetDataFromJson(animatedLessonJsonData);            
            if (animatedLessonResult != null && animatedLessonResult.isCompleted)
            {
                Debug.Log("The Animated Lesson Tutorial result from server is pass. Do not need to post anything");
                SetTutorialStatus(true);
                yield break;
            }
        }

        if (!IsTutorialComplete())
        {
            Debug.Log("Animated Lesson Tutorial is not finish. Do not need to post anything");
            yield break;
        }
    
        // Chained through Coroutiner, so the post starts only after the fetch has filled
        // Hub_GetAPI.guidedTutorial.
        Coroutiner.StartCoroutine(GetGuidedTutorialResultFromServer(loadingObject, (getFromServerStatus) =>
        {
            if (getFromServerStatus)
            {
                Coroutiner.StartCoroutine(PostGuidedTutorialResultToServer(loadingObject, (postToServerStatus) =>
                {
                    _status = postToServerStatus;
                    _isProcessDone = true;
                }));
            }
            else
            {
                // A failed fetch ends the chain with _status still false, so the callback receives
                // false and no post is attempted.
                _isProcessDone = true;
            }
        }));

        yield return new WaitUntil(() => _isProcessDone);

        onCompleteCallback.Execute(_status);
    }

    #endregion

    #region Steps

    /// <summary>
    /// Reuses Hub_GetAPI.guidedTutorial when it is already set; otherwise it sends a GET and caches
    /// the parsed record there. Success means a cached record is available for
    /// PostGuidedTutorialResultToServer, which reads it directly.
    /// </summary>
    private static System.Collections.IEnumerator GetGuidedTutorialResultFromServer(GameObject loadingObject = null,
        System.Action<bool> onCompleteCallback = null)
    {
        bool _isProcessDone = false;
        bool _success = false;

        loadingObject.SetActive_GC(true);

        if (Hub_GetAPI.guidedTutorial == null)
        {
            string url = GameSetting.DOMAIN_NAME + "player/guided_tutorial";
            Dictionary<string, string> headers = B2C_SeparatedAppsManager.GetApiRequestHeadersWithCurrentAuthorizationAndToken(WWWProcessor.RequestMethodType.GET);

            WWWProcessorManager.CallAPI(url, headers, (status, json) =>
            {
                if (status == WWWProcessor.ResponseStatusType.SUCCESS)
                {
                    Hub_GetAPI.guidedTutorial = Newtonsoft.Json.JsonConvert.DeserializeObject<GuidedTutorial>(json);
                    _success = true;
                    Debug.Log("Get Guided Tutorial API Successful");
                }

                // Set on every response, so a failed GET ends the wait with _success false and
                // leaves the cache empty.
                _isProcessDone = true;
            });
        }
        else
        {
            _isProcessDone = true;
            _success = true;
        }

        yield return new WaitUntil(() => _isProcessDone);

        loadingObject.SetActive_GC(false);

        onCompleteCallback.Execute(_success);
    }

    private static System.Collections.IEnumerator PostGuidedTutorialResultToServer(GameObject loadingObject = null,
        System.Action<bool> onCompleteCallback = null)
    {
        bool _isProcessDone = false;
        bool _success = false;

        loadingObject.SetActive_GC(true);

        string _animatedLessonTutorialRecordJson = Hub_GetAPI.guidedTutorial.GetAnimatedLesson;
        AnimatedLessonGuidedStep step = AnimatedLessonGuidedStep.GetDataFromJson(_animatedLessonTutorialRecordJson);

        // The temporary data(playerprefs) is complete, but the data in server is not complete.
        // Call the api to store!
        if ((step == null || !step.isCompleted) && IsTutorialComplete())
        {
            string GetHub = Hub_GetAPI.guidedTutorial.GetHub;
            string GetDailyMission = Hub_GetAPI.guidedTutorial.GetDailyMission;
            string GetShop = Hub_GetAPI.guidedTutorial.GetShop;
            string GetMultiplayer = Hub_GetAPI.guidedTutorial.GetMultiplayer;
            // The animated_lesson value is read again from PlayerPrefs, so it carries the locally
            // stored completion.
            string GetAnimatedLesson = AnimatedLessonGuidedStep.GetProgress().ToString();


            string url = GameSetting.DOMAIN_NAME + "player/guided_tutorial";
            Dictionary<string, string> headers = B2C_SeparatedAppsManager.GetApiRequestHeadersWithCurrentAuthorizationAndToken(WWWProcessor.RequestMethodType.PUT);
            Dictionary<string, string> postParams = new Dictionary<string, string>();
            postParams.Add("hub", GetHub);
            postParams.Add("daily_mission", GetDailyMission);
            postParams.Add("shop", GetShop);
            postParams.Add("multiplayer", GetMultiplayer);
            postParams.Add("animated_lesson", GetAnimatedLesson);

            WWWProcessorManager.CallAPI(url, postParams, headers, (status, json) =>
            {
                // Set before the status check, so a failed request or an incomplete reply still
                // ends the wait, with _success left false.
                _isProcessDone = true;

                if (status == WWWProcessor.ResponseStatusType.SUCCESS)
                {
                    GuidedTutorial response = Newtonsoft.Json.JsonConvert.DeserializeObject<GuidedTutorial>(json);
                    AnimatedLessonGuidedStep responseStep = AnimatedLessonGuidedStep.GetDataFromJson(response.GetAnimatedLesson);
                    // The cache is replaced only when the server returns a completed
                    // animated-lesson entry, so a later call will not post again.
                    if (responseStep != null && responseStep.isCompleted)
                    {
                        Hub_GetAPI.guidedTutorial = response;
                        _success = true;
                        Debug.Log("Post Animated Lesson Guided Tutorial API Successful");
                    }
                }

            });
        }
        else
        {
            if (step.isCompleted)
            {
                Debug.Log("Guided tutorial data is stored! Animated lesson is complete");
                _success = true;
            }

            _isProcessDone = true;
        }

        yield return new WaitUntil(() => _isProcessDone);

        loadingObject.SetActive_GC(false);

        onCompleteCallback.Execute(_success);
    }
    #endregion

    #region TutorialMethods
    private void stepBegin()
    {
        guidedLabel.text = GameSetting.GetLocalizedString("There you are! I've been waiting to show this to you!");
        Debug.Log("Tutorial_BEGIN");
    }

    /// <summary>
    /// The trigger is cleared and rebound to onGuidedStep_ChooseGrade by a coroutine, with one
    /// frame between the clear and the rebind.
    /// </summary>
    private void stepWatchAndLearn()
    {
        StartCoroutine(RunGuideWatchAndLearn());
        guidedLabel.text = GameSetting.GetLocalizedString("This is a place where you can watch movies and learn math!");
        Debug.Log("Tutorial_1");
    }

    private System.Collections.IEnumerator RunGuideWatchAndLearn()
    {
        RemoveAllOnClickNextStepCallback();
        yield return null;
        // Binds the delegate value at this moment, as Initialize does.
        AddOnClickNextStepCallback(onGuidedStep_ChooseGrade);
    }

    private void stepChooseGrade()
    {
        RemoveAllOnClickNextStepCallback();

        // Hides the next-step trigger; from here on, steps advance only when outside code invokes
        // the public actions.
        SetOnClickNextStepActive(false);

        guidedLabel.text = GameSetting.GetLocalizedString("Tap to choose a grade.");
        handAnimator.gameObject.SetActive(true);
        // Local position relative to the hand's parent transform.
        handAnimator.transform.localPosition = new Vector3(0, 100, 0);
        Debug.Log("Tutorial_2");
    }

    private void stepChooseMovie()
    {
        StartCoroutine(RunGuideChooseMovie());
        Debug.Log("Tutorial_3");
    }

    private System.Collections.IEnumerator RunGuideChooseMovie()
    {
        guidedLabel.text = GameSetting.GetLocalizedString("Tap the arrow to choose a movie.");
        robotAnimator.Play(robotHappyState);
        handAnimator.SetActive(false);

        // The hand stays hidden for half a second before it appears at the new position, so it is
        // not seen sliding there.
        yield return new WaitForSeconds(0.5f);
        handAnimator.SetActive(true);
        handAnimator.transform.localPosition = new Vector3(400f, -350f, 0f);
    }

    private void stepTapPlayButtonStartMovie()
    {
        guidedLabel.text = GameSetting.GetLocalizedString("Tap on the play button to start the movie.");
        robotAnimator.Play(robotExcitedState);
        handAnimator.transform.localPosition = new Vector3(30, -750, 0);
        Debug.Log("Tutorial_4");
    }

    private void stepGoToCinema()
    {
        // The hand is hidden while the movie plays; stepBackToCinema turns it on again.
        handAnimator.gameObject.SetActive(false);
        var step = AnimatedLessonGuidedStep.GetProgress();
        IsMovieWatched = true;

        AnimatedLessonGuidedStep.SetProgress(step);
        Debug.Log("Tutorial_Cinema");
    }

    private void stepBackToCinema()
    {
        guidedLabel.text = GameSetting.GetLocalizedString("That was great! Let's go back to exploring!");
        // Moves the text box and label to a fixed layout and resets both scales, so any earlier
        // scaling is cleared.
        textBox.transform.localPosition = new Vector3(0, -100, 0);
        textBox.transform.localScale = Vector3.one;
        guidedLabel.transform.localPosition = new Vector3(0, 150, 0);
        guidedLabel.transform.localScale = Vector3.one;
        handAnimator.gameObject.SetActive(true);
        handAnimator.transform.localPosition = new Vector3(-370f, 820f);
    }

    /// <summary>
    /// Completion is saved only to PlayerPrefs here; GetAndPostGuidedTutorialResult later sends it
    /// to the server.
    /// </summary>
    private void stepBackToHub()
    {
        AnimatedLessonGuidedStep progress = AnimatedLessonGuidedStep.GetProgress();
        progress.isCompleted = true;
        AnimatedLessonGuidedStep.SetProgress(progress);
    }

    private void AddOnClickNextStepCallback(System.Action callback)
    {
        Debug.Log("ADD on click callback: " + callback);
        // Each call appends to onPress, so steps call RemoveAllOnClickNextStepCallback before
        // rebinding to keep a single handler attached.
        onClickNextStep.onPress.Add(new EventDelegate(new EventDelegate.Callback(callback)));
    }

    private void RemoveAllOnClickNextStepCallback()
    {
        onClickNextStep.onPress.Clear();
        // Logs the remaining count, which is zero right after Clear.
        Debug.Log("Remove on click callback: " + onClickNextStep.onPress.Count);
    }

    #endregion
}
