/*
 * Runs an in-game feedback form. Opening it pauses the game through Time.timeScale, dims the
 * screen, shows the page and captures a screenshot at the end of that frame. SubmitForm checks a
 * static cooldown and the two inputs, then builds a multipart form with the text, device, scene,
 * planet and adaptive-learning question data plus the JPG screenshot, and hands it to RunWWW.
 * RunWWW polls the request for up to 60 real seconds, maps the reply to a
 * WWWProcessor.ResponseStatusType and shows a notification. On success it restarts the cooldown,
 * clears the inputs and closes the form through ToggleWindow, which restores the time scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FeedbackForm : MonoBehaviour
{
    public UIInput inputHeader;
    public UIInput inputBody;
    public GameObject Container;
    public UI2DSprite spriteScreenshot;
    public IndividualWindow windowNotification;
    public UILabel labelNotificationHeader;
    public UILabel labelNotificationBody;
    public UITweener containerTweener;
    public GameObject darkLayerObject;
    public GameObject loadingObject;
    public GameObject feedbackPageObject;

    // For repositioning purpose.
    public Transform leftButtonPoint;
    public UIButton leftButton;
    public Transform rightButtonPoint;
    public UIButton rightButton;
    /// <summary>
    /// How far each button is pushed inward after alignment in OnFeedbackPageShown: the left button
    /// moves right and the right button moves left.
    /// </summary>
    public float buttonPositionOffsetX = 120f;

    private IndividualWindow mIWindow;
    private UITweener tweenerWindow;
    /// <summary>
    /// Tracks the tweened open state separately from mIWindow and only flips when tweenerWindow
    /// exists.
    /// </summary>
    private bool boolIsOpen;
    private Texture2D screenshotTexture;
    /// <summary>
    /// Static, so the cooldown is shared by all instances and outlives any single form. The value
    /// -1 means it has not been set up yet, so the first Start sets it to the full cooldown and the
    /// first submission is allowed at once.
    /// </summary>
    private static float floatLastSubmitTimer = -1f;
    public float floatSubmitFormCooldown = 60f;

    void Start()
    {
        // The subject is a single line capped at 150 characters, where Return submits. The body
        // allows 500 characters, and Return inserts a new line.
        inputHeader.characterLimit = 150;
        inputHeader.onReturnKey = UIInput.OnReturnKey.Submit;
        inputBody.characterLimit = 500;
        inputBody.onReturnKey = UIInput.OnReturnKey.NewLine;
        mIWindow = GetComponent<IndividualWindow>();
        // Falls back to a tweener on this object when none is assigned. If neither exists,
        // tweenerWindow stays null and ToggleWindow skips all pausing, dimming and screenshot
        // work.
        if (containerTweener == null)
        {
            tweenerWindow = GetComponent<UITweener>();
        }
        else
        {
            tweenerWindow = containerTweener;
        }
        if (floatLastSubmitTimer < 0f)
        {
            floatLastSubmitTimer = floatSubmitFormCooldown;
        }

        // In practise login mode the container is hidden at start, and nothing in this class shows
        // it again.
        if(UserProfileManager.GetCurrentPlayerLoginMode() == UserProfileManager.PlayerLoginMode.PRACTISE_MODE)
        {
            Container.SetActive(false);
        } 

        StartCoroutine(DelayToHideFeedbackPageObject());


    }

    /// <summary>
    /// Leaves the page object active for two frames after Start before hiding it; ToggleWindow
    /// reactivates it each time the form opens.
    /// </summary>
    IEnumerator DelayToHideFeedbackPageObject()
    {
        yield return null;
        yield return null;

        if (feedbackPageObject != null)
        {
            feedbackPageObject.SetActive(false);
        }

    }


    /// <summary>
    /// Toggles two separate states. The IndividualWindow flips according to its own active state,
    /// while pausing, dimming and the page follow boolIsOpen. Opening stops scaled time and starts
    /// a screenshot. Closing plays the tween backwards and restores the time scale, either at once
    /// or after the tween through RunHidingForm.
    /// </summary>
    public void ToggleWindow()
    {
        if (mIWindow != null)
        {
            if (mIWindow.IsWindowOpened())
            {
                mIWindow.CloseWindow();
            }
            else
            {
                mIWindow.OpenWindow();
            }
        }

        if (tweenerWindow != null)
        {
            if (boolIsOpen)
            {
                tweenerWindow.PlayReverse();

                if (darkLayerObject != null)
                {
                    // The dark layer fades to transparent over the tween duration, and
                    // RunHidingForm deactivates it and resumes time only afterwards. Without a
                    // dark layer, time resumes immediately and the page object stays active.
                    TweenAlpha.Begin(darkLayerObject, tweenerWindow.duration, 0f, 0f);
                    StartCoroutine(RunHidingForm(tweenerWindow.duration));
                }
                else
                {
                    Time.timeScale = 1f;
                }

            }
            else
            {
                // Pausing here stops everything driven by scaled time while the form is open,
                // including the cooldown counted in Update.
                Time.timeScale = 0f;

                if (darkLayerObject != null)
                {
                    darkLayerObject.SetActive(true);
                    TweenAlpha.Begin(darkLayerObject, tweenerWindow.duration, 0.7f, 0f);
                }

                if(feedbackPageObject != null)
                {
                    feedbackPageObject.SetActive(true);
                    // The buttons are repositioned on every open, after the page has been
                    // activated.
                    OnFeedbackPageShown();
                }

                tweenerWindow.PlayForward();

                // Runs as a coroutine so the capture waits for this frame to finish rendering.
                StartCoroutine(TakeScreenshot());
            }

            boolIsOpen = !boolIsOpen;
        }
    }

    IEnumerator TakeScreenshot()
    {
        // Reading the screen before the end of the frame would not see the finished render.
        yield return new WaitForEndOfFrame();

        Rect rectScreenshot = new Rect(0f, 0f, Screen.width, Screen.height);
        // Each open replaces the previous capture with a new full-screen RGBA texture; SubmitForm
        // encodes whichever capture is latest.
        screenshotTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGBA32, false);
        screenshotTexture.ReadPixels(rectScreenshot, 0, 0, false);
        screenshotTexture.Apply();

        if (spriteScreenshot != null)
        {
            spriteScreenshot.color = Color.white;
            spriteScreenshot.sprite2D = Sprite.Create(screenshotTexture, rectScreenshot, new Vector2(0.5f, 0.5f));

            // The preview keeps the screen's aspect ratio: landscape fixes the width at 256 and
            // portrait fixes the height at 342. For example, 2436x1125 gives 256x119, since
            // 256/2436*1125 = 118.2 rounds up to 119, and 1125x2436 gives 158x342.
            if (Screen.width > Screen.height)
            {
                spriteScreenshot.width = 256;
                spriteScreenshot.height = Mathf.CeilToInt((float)spriteScreenshot.width / Screen.width * Screen.height); 
            }
            else
            {
                spriteScreenshot.height = 342;
                spriteScreenshot.width = Mathf.CeilToInt((float)spriteScreenshot.height / Screen.height * Screen.width);

            }
        }
    }

    /// <summary>
    /// One entry of the question_status_list field. Every value is a string so the current question
    /// can carry "none" where it has no answer yet, and Newtonsoft uses the property names as the
    /// JSON keys.
    /// </summary>
    public class QuestionStatus
    {
        public string question_id { get; set; }
        public string difficulty { get; set; }
        public string answer { get; set; }
        public string correct { get; set; }
        public string time_spent { get; set; }
    }


    /// <summary>
    /// Checks run in a fixed order: cooldown first, then empty fields. Each failed check shows a
    /// notification and returns before anything is sent; only after all pass is the form built and
    /// RunWWW started.
    /// </summary>
    public void SubmitForm()
    {
        string headerMessage = GameSetting.GetLocalizedString("Attention!");

        // floatLastSubmitTimer counts seconds since the last successful submit, so with a
        // 60-second cooldown a second submit 45 seconds later is refused. The 0000 placeholder in
        // the localized text is replaced with the rounded cooldown length.
        if (floatLastSubmitTimer < floatSubmitFormCooldown)
        {
            string message = GameSetting.GetLocalizedString("You must wait for 0000 seconds before you can submit another form.").Replace("0000", Mathf.RoundToInt(floatSubmitFormCooldown).ToString());
            ShowNotification(headerMessage, message);
            return;
        }

        // Both-empty is checked before the single-field cases so the user gets one combined
        // message instead of only the subject prompt.
        if (inputHeader.value.Length < 1 && inputBody.value.Length < 1)
        {
            ShowNotification(GameSetting.GetLocalizedString("Attention!"), GameSetting.GetLocalizedString("Please fill both the subject and message of this form."));
            return;
        }

        if (inputHeader.value.Length < 1)
        {
            ShowNotification(GameSetting.GetLocalizedString("Attention!"), GameSetting.GetLocalizedString("Please fill the subject of this form."));
            return;
        }

        if (inputBody.value.Length < 1)
        {
            ShowNotification(GameSetting.GetLocalizedString("Attention!"), GameSetting.GetLocalizedString("Please fill the message of this form."));
            return;
        }

        if (loadingObject != null)
        {
            loadingObject.SetActive(true);
        }

        byte[] screenshotBytes = null;

        // The screenshot is attached only when a capture exists and a preview sprite is
        // configured, and it is encoded at JPG quality 90.
        if (screenshotTexture != null && spriteScreenshot != null)
        {
            screenshotBytes = screenshotTexture.EncodeToJPG(90);
        }

        string url = GameSetting.DOMAIN_NAME + "game/feedback";

        string param_subject = inputHeader.value;
        string param_comment = inputBody.value;

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("subject", param_subject);
        wwwForm.AddField("comment", param_comment);

        wwwForm.AddField("app_version", "v4.1.14");
        wwwForm.AddField("device_name", GameUtilZap.GetDeviceName());
        wwwForm.AddField("device_model", SystemInfo.deviceModel);

        wwwForm.AddField("scene_name", SceneManager.GetActiveScene().name);
        wwwForm.AddField("last_planet_id", GameManager_ZapZapMath.lastPlanetID);
        wwwForm.AddField("current_planet_id", GameManager_ZapZapMath.currentPlanetID);


        // These defaults are sent when no AdaptiveLearningManager instance exists: zero time, and
        // the literal string "none" for the list.
        long current_time_spent = 0;

        string question_status_list_json = "none";

        if (AdaptiveLearningManager.Instance != null)
        {
            // Get current time spent
            List<AdaptiveLearningManager.ResultProgress> listResultProgress = AdaptiveLearningManager.Instance.GetResultProgressList();

            // The total is the sum of GetTimeUsed over every result-progress entry, counted in
            // seconds and then converted by DateTimeHelper.GetTimeInMilliseconds.
            float totalTimeUsedInPlanetInSeconds = 0f;
            for (int i = 0; i < listResultProgress.Count; i++)
            {
                totalTimeUsedInPlanetInSeconds += listResultProgress[i].GetTimeUsed();
            }

            current_time_spent = DateTimeHelper.GetTimeInMilliseconds(totalTimeUsedInPlanetInSeconds);

            // Get question_status_list
            List<AdaptiveLearningManager.EnterprisePostResultData_Answer> enterprisePostResultData_AnswerList = AdaptiveLearningManager.Instance.GetUserAnswerDataList();

            List<QuestionStatus> listQuestionStatus = new List<QuestionStatus>();

            // Add the previous questions
            for (int i = 0; i < enterprisePostResultData_AnswerList.Count; i++)
            {
                // Each answered question is copied field by field, and time_spent is turned into a
                // string to fit QuestionStatus.
                AdaptiveLearningManager.EnterprisePostResultData_Answer _eachAnswer = enterprisePostResultData_AnswerList[i];

                QuestionStatus _questionStatus = new QuestionStatus();
                _questionStatus.question_id = _eachAnswer.question_id;
                _questionStatus.difficulty = _eachAnswer.difficulty;
                _questionStatus.answer = _eachAnswer.answer;
                _questionStatus.correct = _eachAnswer.correct;
                _questionStatus.time_spent = _eachAnswer.time_spent.ToString();

                listQuestionStatus.Add(_questionStatus);
            }

            // Get the current question
            AdaptiveLearningManager.GetQuestionApiResponse_Data_Questions_Question currentQuestion = AdaptiveLearningManager.Instance.GetCurrentQuestion();

            // The current question goes last, with the current difficulty level and "none" for
            // answer, correctness and time, so the list ends with the question that was showing
            // when feedback was sent.
            QuestionStatus currentQuestionStatus = new QuestionStatus();
            currentQuestionStatus.question_id = currentQuestion.id;
            currentQuestionStatus.difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel().ToString();
            currentQuestionStatus.answer = "none";
            currentQuestionStatus.correct = "none";
            currentQuestionStatus.time_spent = "none";

            listQuestionStatus.Add(currentQuestionStatus);

            // The whole list is sent as one form field holding a JSON array string.
            question_status_list_json = JsonConvert.SerializeObject(listQuestionStatus);
        }

        wwwForm.AddField("current_time_spent", current_time_spent.ToString());

        wwwForm.AddField("question_status_list", question_status_list_json);

        Debug.Log("Last Planet ID = " + GameManager_ZapZapMath.lastPlanetID);
        Debug.Log("Current Planet ID = " + GameManager_ZapZapMath.currentPlanetID);
        Debug.Log("Current Time Spent = " + current_time_spent.ToString());
        Debug.Log("Question Status List = " + question_status_list_json);

        if (screenshotBytes != null)
        {
            wwwForm.AddBinaryData("image", screenshotBytes, "screenshot.jpg", "image/jpeg");
        }

        // Starts from the form's own headers, which carry its content type, and adds the game-code
        // header; RunWWW sends this dictionary with the request.
        Dictionary<string, string> headers = wwwForm.headers;
        headers.Add(GameUtilZap.GetApiHeaderXGameCodeKey(), UserProfileManager.GetCurrentLoggedInGameCode());

        StartCoroutine(RunWWW(url, wwwForm, headers));
    }

    /// <summary>
    /// Sends the form and turns the outcome into a notification. The request is polled once per
    /// frame against real time, so the 60-second timeout still runs while the time scale is 0.
    /// </summary>
    IEnumerator RunWWW(string _url, WWWForm _wwwForm, Dictionary<string, string> headers)
    {
        var _www = new WWW(_url, _wwwForm.data, headers);
        bool _isProcessSuccessful = false;
        bool _isProcessExceptionError = false;
        bool _isProcessUnauthorisedError = false;
        bool _isProcessWithErrorMessage = false;

        float _processingTime = 0f;
        float _processStartedTime = Time.realtimeSinceStartup;
        float _timeOutDuration = 60f;

        WWWProcessor.ResponseStatusType _responseStatusType = WWWProcessor.ResponseStatusType.NONE;

        do
        {
            yield return null;
            _processingTime = Time.realtimeSinceStartup - _processStartedTime;
        } while (!_www.isDone && _processingTime <= _timeOutDuration);

        // If the request never finished, nothing is parsed and all flags stay false, which leads
        // to the offline or timeout cases below.
        if (_www.isDone)
        {
            string responseJson = _www.text;

            if (!string.IsNullOrEmpty(responseJson))
            {
                try
                {
                    // Only the shared status field is read. A JSON parse failure is logged and
                    // then handled like an unknown status.
                    WWWProcessor.ServerResponse serverResponse = JsonConvert.DeserializeObject<WWWProcessor.ServerResponse>(responseJson);

                    // Both "failed" and "fail" count as an error message. Any other unmatched
                    // status leaves every flag false and ends as a technical issue.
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
                    Debug.Log("Exception Error: " + ex.Message);
                }
            }
            else
            {
                Debug.Log("Empty string from WWW text.");
            }
        }

        // Response Status
        if (_isProcessSuccessful)
        {
            _responseStatusType = WWWProcessor.ResponseStatusType.SUCCESS;
        }
        else
        {
            // Order matters: being offline wins over a timeout, and a timeout wins over any parsed
            // status. For example, a request still running after 61 seconds while online is
            // reported as FAILED_WITH_TIME_OUT.
            if (!GameSetting.isOnline())
            {
                _responseStatusType = WWWProcessor.ResponseStatusType.FAILED_WITH_OFFLINE;
            }
            else if (_processingTime > _timeOutDuration)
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
        }

        if (loadingObject != null)
        {
            loadingObject.SetActive(false);
        }

        string _title = string.Empty;
        string _message = string.Empty;

        if (_responseStatusType == WWWProcessor.ResponseStatusType.SUCCESS)
        {
            // Start cooldown timer
            floatLastSubmitTimer = 0f;

            // The inputs are cleared before the success notice. ToggleWindow then closes the form,
            // flipping boolIsOpen back to closed.
            inputHeader.text = string.Empty;
            inputBody.text = string.Empty;

            _title = GameSetting.GetLocalizedString("Success");
            _message = GameSetting.GetLocalizedString("Thank you for your feedback! It will help us improve the app in future updates.");
            ShowNotification(_title, _message);

            ToggleWindow();
        }
        else
        {
            // A technical issue gets a generic localized message; every other failure type takes
            // its title and message from WWWProcessorManager.
            if (_responseStatusType != WWWProcessor.ResponseStatusType.FAILED_WITH_TECHNICAL_ISSUE)
            {
                WWWProcessorManager.GetErrorTitleAndMessage(_responseStatusType, out _title, out _message);
                ShowNotification(_title, _message);
            }
            else
            {
                _title = GameSetting.GetLocalizedString("Error");
                _message = GameSetting.GetLocalizedString("An unexpected error has occurred.");
                ShowNotification(_title, _message);
            }
        }
    }

    /// <summary>
    /// Opens the notification window first and then fills its labels.
    /// </summary>
    public void ShowNotification(string header, string message)
    {
        windowNotification.OpenWindow();
        labelNotificationHeader.text = header;
        labelNotificationBody.text = message;
    }

    /// <summary>
    /// Clears through value, whereas the success path in RunWWW clears through text.
    /// </summary>
    public void ClearInputFields()
    {
        inputHeader.value = inputBody.value = string.Empty;
    }

    /// <summary>
    /// Uses scaled delta time, so the cooldown does not advance while the time scale is 0, as it is
    /// while the form is open.
    /// </summary>
    void Update()
    {
        floatLastSubmitTimer += Time.deltaTime;
    }

    /// <summary>
    /// Waits in real time because the time scale is still 0 here, and a scaled wait would never
    /// finish. The delay matches the tween duration, so the page and dark layer are hidden once the
    /// reverse tween has played.
    /// </summary>
    IEnumerator RunHidingForm(float delayInSeconds)
    {
        yield return new WaitForSecondsRealtime(delayInSeconds);

        if (feedbackPageObject != null)
        {
            feedbackPageObject.SetActive(false);
        }

        if (darkLayerObject != null)
        {
            darkLayerObject.SetActive(false);
        }

        Time.timeScale = 1f;
    }

    /// <summary>
    /// Aligns each button's world x with its marker point, keeps its y and sets z to 0, then shifts
    /// it inward by buttonPositionOffsetX in local space. With the default 120, the left button
    /// ends 120 local units to the right of its point and the right button 120 to the left. If
    /// either reference of a pair is missing, that button stays where it is.
    /// </summary>
    void OnFeedbackPageShown()
    {
        if (leftButtonPoint != null && leftButton != null)
        {

            leftButton.transform.position =
                new Vector3(leftButtonPoint.position.x, leftButton.transform.position.y, 0f);

            leftButton.transform.localPosition += new Vector3(buttonPositionOffsetX, 0f, 0f);

        }

        if (rightButtonPoint != null && rightButton != null)
        {

            rightButton.transform.position =
                new Vector3(rightButtonPoint.position.x, rightButton.transform.position.y, 0f);

            rightButton.transform.localPosition -= new Vector3(buttonPositionOffsetX, 0f, 0f);

        }
    }

}
