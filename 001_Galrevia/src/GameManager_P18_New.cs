/*
 * Runs a ruler-measuring math round: each question shows a value and a ruler, the player moves a
 * UFO to a point, and the round compares that point with the question's answer. Questions come
 * from deserialized JSON, from a hard-coded dummy list, or, in the tutorial, from a fixed question
 * built on each call. InitializeQuestion moves the UFO into place and shows the label and ruler.
 * CallToSubmitAnswer locks input and calls the base SubmitAnswer, whose hooks start a coroutine
 * that scores and records the answer, then moves on or ends the game. An optional countdown is
 * reset, started and stopped around each question, and it submits on its own when it runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class GameManager_P18_New : GameManager_ZapZapMath
{
    /// <summary>
    /// Typed subclasses let Newtonsoft fill the ruler-specific fields. All values arrive as strings
    /// and are parsed with int.Parse where they are used.
    /// </summary>
    public class JsonResponse_P18_New : JsonResponse
    {
        public ResponseData_P18_New data { get; set; }
    }

    public class ResponseData_P18_New : ResponseData
    {
        public List<ResponseQuestion_P18_New> questions { get; set; }
    }

    public class ResponseQuestion_P18_New : ResponseQuestion
    {
        /// <summary>
        /// Start value, shown after the localized "from" word in the question label.
        /// </summary>
        public string option_from { get; set; }
        /// <summary>
        /// Parsed and passed to the UFO as its total number of units.
        /// </summary>
        public string option_until_total { get; set; }
        /// <summary>
        /// One-based index into rulerArray, so "1" picks the first ruler.
        /// </summary>
        public string ruler_type { get; set; }
    }

    /// <summary>
    /// Set only by DeserializeObjectFromJson, and read only when useDummyData is false.
    /// </summary>
    private JsonResponse_P18_New questionData;
    /// <summary>
    /// Filled by GenerateDummyQuestions and indexed by the current question index when useDummyData
    /// is true.
    /// </summary>
    private List<ResponseQuestion_P18_New> dummyQuestionList;

    /// <summary>
    /// When false, the countdown timer is never set up, reset, started or stopped.
    /// </summary>
    [SerializeField]
    private bool hasTimeLimitForAnsweringQuestion;
    [SerializeField]
    private float timeLimitForAnsweringQuestion;

    [SerializeField]
    private UILabel questionLabel;
    /// <summary>
    /// Uniform scale given to the creature or trash object before it rises under the UFO.
    /// </summary>
    [SerializeField]
    private float rescueObjectScale = 1;
    /// <summary>
    /// Seconds the rescue object takes to rise to rescueObjectShowPoint. The coroutine waits this
    /// long plus half a second.
    /// </summary>
    [SerializeField]
    private float rescueDurationOne = 1;
    /// <summary>
    /// Seconds the rescue object takes to fly back into the UFO while shrinking to zero.
    /// </summary>
    [SerializeField]
    private float rescueDurationTwo = 1;

    [SerializeField]
    private P18_UFO ufo;
    [SerializeField]
    private GameObject rulerContainer;
    [SerializeField]
    private Transform rescueObjectContainer;
    [SerializeField]
    private Transform rescueObjectShowPoint;
    [SerializeField]
    private UIButton submitButton;
    [SerializeField]
    private GameObject[] rulerArray;
    [SerializeField]
    private GameObject[] creatureArray;
    [SerializeField]
    private GameObject[] trashArray;
    [SerializeField]
    private AudioClip waveAudioClip;
    [SerializeField]
    private RadialCountdownTimer countdownTimer;

    /// <summary>
    /// The ruler activated for the current question. It is hidden again at the end of the submit
    /// coroutine.
    /// </summary>
    private GameObject selectedRulerObject;
    /// <summary>
    /// Draw-without-replacement bags, refilled from the arrays when empty.
    /// </summary>
    private List<GameObject> creatureGameObjectList;
    private List<GameObject> trashGameObjectList;

    private GameObject questionLabelObject;

    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    /// <summary>
    /// Index of the tutorial step to show next. Both GoToNextTutorialStep and the tutorial submit
    /// coroutine change it.
    /// </summary>
    private int tutorialIndex;

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P18_New>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// In the tutorial, builds a fresh fixed question on each call: value 5 on a 0 to 10 ruler,
    /// answer 5. Otherwise it indexes the JSON or dummy list by the current question index.
    /// </summary>
    protected ResponseQuestion_P18_New GetCurrentQuestion()
    {
        ResponseQuestion_P18_New currentQuestion;

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            Debug.Log("tutorial");

            // dummy tutorial question
            currentQuestion = new ResponseQuestion_P18_New()
            {
                id = "0",
                question = "5",
                option_from = "0",
                option_until_total = "10",
                answer = "5",
                ruler_type = "1",
                difficulty = "0"
            };
        }
        else
        {
            if (!useDummyData)
            {
                currentQuestion = questionData.data.questions[GetCurrentQuestionIndex()];
            }
            else
            {
                currentQuestion = dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        return currentQuestion;
    }

    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }

    /// <summary>
    /// Hides every ruler, creature and trash object so that only those picked per question or
    /// answer appear. It then hands this manager to the UFO.
    /// </summary>
    protected override void SetUpGame()
    {
        questionLabelObject = questionLabel.gameObject;

        foreach (GameObject r in rulerArray)
        {
            r.SetActive(false);
        }

        foreach (GameObject c in creatureArray)
        {
            c.SetActive(false);
        }

        foreach (GameObject t in trashArray)
        {
            t.SetActive(false);
        }

        ufo.SetUp(this);
    }

    protected override void OnJsonDataDeserialized()
    {

    }

    protected override void OnGameStarted()
    {
        InitializeQuestion();

        if (hasTimeLimitForAnsweringQuestion)
        {
            // The expiry callback is wired before SetUp so the timer can reach it once started.
            countdownTimer.onTimerExpired = OnCountdownTimerExpired;
            countdownTimer.SetUp(timeLimitForAnsweringQuestion);
        }
    }

    void OnCountdownTimerExpired()
    {
        // The UFO adjusts first, because the submit coroutine reads ufo.GetCurrentPoint as the
        // answer. The timer then submits through the same path as the button.
        ufo.AdjustPosition();
        this.CallToSubmitAnswer();
    }

    protected override void OnGameEnded()
    {

    }

    protected override void InitializeQuestion()
    {
        StartCoroutine(RunAnimationOfInitializingQuestion());
    }

    protected override void ProceedToGameTutorial()
    {
        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame()
    {
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {
        // Stops the countdown once an answer is in, so it cannot expire during the submit
        // animation.
        if (hasTimeLimitForAnsweringQuestion)
        {
            countdownTimer.StopTimer();
        }
    }

    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    protected override void RunNextQuestionAnimation()
    {
        // The next question reuses the initialize coroutine, which also hides the rescue light
        // left on by the previous submission.
        InitializeQuestion();
    }

    /// <summary>
    /// Five fixed questions on a 0 to 10 ruler, each with its answer equal to its question value.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P18_New>();

        ResponseQuestion_P18_New q1 = new ResponseQuestion_P18_New();
        q1.id = "1";
        q1.question = "7";
        q1.option_from = "0";
        q1.option_until_total = "10";
        q1.answer = "7";
        q1.ruler_type = "1";
        q1.difficulty = "1";
        dummyQuestionList.Add(q1);

        ResponseQuestion_P18_New q2 = new ResponseQuestion_P18_New();
        q2.id = "2";
        q2.question = "2";
        q2.option_from = "0";
        q2.option_until_total = "10";
        q2.answer = "2";
        q2.ruler_type = "1";
        q2.difficulty = "1";
        dummyQuestionList.Add(q2);

        ResponseQuestion_P18_New q3 = new ResponseQuestion_P18_New();
        q3.id = "3";
        q3.question = "5";
        q3.option_from = "0";
        q3.option_until_total = "10";
        q3.answer = "5";
        q3.ruler_type = "1";
        q3.difficulty = "1";
        dummyQuestionList.Add(q3);

        ResponseQuestion_P18_New q4 = new ResponseQuestion_P18_New();
        q4.id = "4";
        q4.question = "3";
        q4.option_from = "0";
        q4.option_until_total = "10";
        q4.answer = "3";
        q4.ruler_type = "1";
        q4.difficulty = "1";
        dummyQuestionList.Add(q4);

        ResponseQuestion_P18_New q5 = new ResponseQuestion_P18_New();
        q5.id = "5";
        q5.question = "9";
        q5.option_from = "0";
        q5.option_until_total = "10";
        q5.answer = "9";
        q5.ruler_type = "1";
        q5.difficulty = "1";
        dummyQuestionList.Add(q5);
    }

    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        // The timer is reset and its rotation cleared before anything else, so a stale countdown
        // never shows during the transition.
        if (hasTimeLimitForAnsweringQuestion)
        {
            countdownTimer.ResetTimer();
            countdownTimer.transform.rotation = Quaternion.identity;
        }

        ResponseQuestion_P18_New _currentQuestion = GetCurrentQuestion();

        // After a submission the rescue light is still on. It is hidden, and the UFO returns in
        // 0.5 s after a 1.2 s wait, 1.7 s in all. Otherwise a single 1.2 s move is used. Both
        // paths add 0.2 s before the label appears.
        if (ufo.GetIsShowingRescueLight())
        {
            ufo.HideRescueLight();

            yield return new WaitForSeconds(1.2f);
            ufo.MoveToStartingPoint(0.5f);
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            ufo.MoveToStartingPoint(1.2f);
            yield return new WaitForSeconds(1.2f);
        }

        yield return new WaitForSeconds(0.2f);

        // show question
        string questionFullString = _currentQuestion.question + GameSetting.GetLocalizedString("from") + _currentQuestion.option_from;

        // For planet IDs 138 and 139 the label shows only the question value.
        if (planetID == "138" || planetID == "139")
        {
            questionFullString = _currentQuestion.question;
        }

        questionLabelObject.SetActive(true);
        questionLabel.text = questionFullString;

        // A ruler_type of "1" selects rulerArray[0]. A value outside 1 to rulerArray.Length
        // throws.
        selectedRulerObject = rulerArray[int.Parse(_currentQuestion.ruler_type) - 1];
        selectedRulerObject.SetActive(true);

        // Runs alongside the label pulse, so the label and ruler both scale to 1.5 and back over
        // the same 0.6 s.
        StartCoroutine(PlaySelectedRulerAnimation());

        TweenScale.Begin(questionLabelObject, 0.3f, new Vector3(1.5f, 1.5f, 1f));
        yield return new WaitForSeconds(0.3f);
        TweenScale.Begin(questionLabelObject, 0.3f, new Vector3(1.0f, 1.0f, 1f));
        yield return new WaitForSeconds(0.3f);

        // The ruler length is set, and input and the button are unlocked, only after the pulse
        // ends. The player cannot answer while the question is still animating in.
        ufo.SetTotalUnits(int.Parse(_currentQuestion.option_until_total));

        submitButton.isEnabled = true;
        ufo.EnableInput();

        // Started last, so the time limit counts from the moment input is enabled.
        if (hasTimeLimitForAnsweringQuestion)
        {
            countdownTimer.StartTimer();
        }
    }

    private IEnumerator PlaySelectedRulerAnimation()
    {
        TweenScale.Begin(rulerContainer, 0.3f, new Vector3(1.5f, 1.5f, 1f));
        yield return new WaitForSeconds(0.3f);
        TweenScale.Begin(rulerContainer, 0.3f, new Vector3(1.0f, 1.0f, 1f));
    }

    /// <summary>
    /// Beams up a creature for a correct answer or trash for a wrong one. It then plays the result,
    /// records the answer, waits for the score update, and either ends an accuracy game or goes to
    /// the next question.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        yield return new WaitForSeconds(0.2f);

        ufo.ShowRescueLight();

        yield return new WaitForSeconds(1.5f);

        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();
        int _ufoCurrentPoint;
        ResponseQuestion_P18_New _currentQuestion = GetCurrentQuestion();

        _ufoCurrentPoint = ufo.GetCurrentPoint();
        // Correct only on an exact match. For example, UFO at 7 with answer "7" is correct, and 6
        // is not.
        if (_ufoCurrentPoint == int.Parse(_currentQuestion.answer))        //Answer is correct
        {
            isAnswerCorrect = true;
        }

        // prepare rescue object
        GameObject _rescueObject = null;
        if (isAnswerCorrect)
        {
            _rescueObject = GetNextCreature();
        }
        else
        {
            _rescueObject = GetNextTrash();
        }

        Transform _rescueObjectTransform = _rescueObject.transform;
        // Reparented keeping its world position, then placed at the UFO's x and the container's
        // height before rising.
        _rescueObjectTransform.SetParent(rescueObjectContainer, true);

        _rescueObjectTransform.position = new Vector3(ufo.transform.position.x, rescueObjectContainer.position.y, 0f);
        _rescueObjectTransform.localScale = new Vector3(rescueObjectScale, rescueObjectScale, 1f);
        _rescueObject.SetActive(true);

        // rescue object go up
        TweenPosition.Begin(_rescueObject, rescueDurationOne, new Vector3(ufo.transform.position.x, rescueObjectShowPoint.position.y, 0.0f), true);

        yield return new WaitForSeconds(rescueDurationOne);
        yield return new WaitForSeconds(0.5f);

        // rescue object go back to UFO
        TweenPosition.Begin(_rescueObject, rescueDurationTwo, ufo.transform.position, true);
        // Moving into the UFO while shrinking to zero makes the object look absorbed.
        TweenScale.Begin(_rescueObject, rescueDurationTwo, new Vector3(0f, 0f, 1f));

        yield return new WaitForSeconds(rescueDurationTwo);

        if (hasTimeLimitForAnsweringQuestion)
        {
            // Silences the timer's current sound before the result sound plays.
            countdownTimer.StopCurrentSound();
        }

        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            // The correct count rises before the result shows. The progress bar updates only after
            // the 1.5 s result display.
            IncreaseUserCorrectCount();

            userAnswer.correct = "1";
            
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);
            UpdateCurrentQuestionInProgressBar(true);
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);

            userAnswer.correct = "0";

            ShowWrong();
            yield return new WaitForSeconds(1.5f);
            UpdateCurrentQuestionInProgressBar(false);
        }

        userAnswer.question_id = _currentQuestion.id;
        // The recorded answer is the UFO point as text, so a wrong answer is stored as the point
        // the player chose.
        userAnswer.answer = _ufoCurrentPoint.ToString();

        AddUserAnswerIntoList(userAnswer);

        yield return new WaitForSeconds(0.5f);

        // Waits for the score update to finish before hiding the question and moving on.
        yield return StartCoroutine(UpdateUserScore());

        yield return new WaitForSeconds(0.2f);

        questionLabelObject.SetActive(false);
        selectedRulerObject.SetActive(false);

        // In accuracy mode, one wrong answer ends the game and resets the correct count.
        if (!isAnswerCorrect && this.gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            ResetUserCorrectCount();
            EndGame();
        }
        else
        {
            NextQuestion();
        }
    }

    /// <summary>
    /// isAnswerCorrect compares the UFO point with the fixed tutorial question's answer.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        bool isAnswerCorrect = ufo.GetCurrentPoint() == int.Parse(GetCurrentQuestion().answer);

        // No rescue animation, scoring or answer recording happens here, only sound, the result
        // display and a change of tutorial step.
        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            yield return new WaitForSeconds(1.0f);
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);

            // Trace from tutorialIndex 1: the increment makes it 2. GoToNextTutorialStep then
            // shows step 2 and, while still in the tutorial, leaves the index at 3.
            tutorialIndex++;
            GoToNextTutorialStep();
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
            yield return new WaitForSeconds(0.5f);

            ShowWrong();
            yield return new WaitForSeconds(1.5f);

            // go back to previous tutorial view
            GoToNextTutorialStep();
            // Undoes the increment GoToNextTutorialStep just made. From index 2 it shows step 2
            // and ends back at 2, and the same question is then shown again.
            tutorialIndex--;

            RunNextQuestionAnimation();
        }
    }

    /// <summary>
    /// Hides every step, then shows the one at tutorialIndex or, once the index passes the last
    /// step, starts the real game. The index then advances while the status is TUTORIAL and resets
    /// to 0 when it is not.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        foreach (GameObject o in tutorialStepObjectList)
        {
            o.SetActive(false);
        }

        if (tutorialIndex < tutorialStepObjectList.Count)
        {
            tutorialStepObjectList[tutorialIndex].SetActive(true);
        }
        else
        {
            StartGame();
        }

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            tutorialIndex++;
        }
        else
        {
            tutorialIndex = 0;
        }
    }

    /// <summary>
    /// Shared by the button and the timer expiry. Disabling the button and UFO input first keeps a
    /// second press from starting another submission.
    /// </summary>
    public void CallToSubmitAnswer()
    {
        submitButton.isEnabled = false;
        ufo.DisableInput();
        SubmitAnswer();
    }

    /// <summary>
    /// Removes each drawn creature from the bag. With three creatures, three calls return each once
    /// in random order, and the fourth call refills the bag. Integer Random.Range excludes its
    /// upper bound, so every index can be drawn.
    /// </summary>
    private GameObject GetNextCreature()
    {
        if (creatureGameObjectList == null || creatureGameObjectList.Count == 0)
        {
            creatureGameObjectList = new List<GameObject>();
            for (int i = 0; i < creatureArray.Length; i++)
            {
                creatureGameObjectList.Add(creatureArray[i]);
            }
        }

        int r = Random.Range(0, creatureGameObjectList.Count);
        GameObject go = creatureGameObjectList[r];

        creatureGameObjectList.RemoveAt(r);

        return go;
    }

    /// <summary>
    /// Same draw-without-replacement scheme as GetNextCreature, applied to trashArray.
    /// </summary>
    private GameObject GetNextTrash()
    {
        if (trashGameObjectList == null || trashGameObjectList.Count == 0)
        {
            trashGameObjectList = new List<GameObject>();
            for (int i = 0; i < trashArray.Length; i++)
            {
                trashGameObjectList.Add(trashArray[i]);
            }
        }

        int r = Random.Range(0, trashGameObjectList.Count);
        GameObject go = trashGameObjectList[r];

        trashGameObjectList.RemoveAt(r);

        return go;
    }

    public void PlayWaveSound()
    {
        GetSoundManager().PlaySoundEffect(waveAudioClip, 1.0f);
    }
}
