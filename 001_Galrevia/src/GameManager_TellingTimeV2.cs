/*
 * Runs a telling-time round in which the player drags one of several clock faces onto a submit
 * slot, and the time on the dropped clock is compared with the question's hour and minute.
 * Question data comes from JSON; in adaptive mode the questions are grouped by difficulty, and the
 * count for each level is passed to AdaptiveLearningManager. The base-class hooks start
 * coroutines. GameLoopAnswerInput builds the clocks, waits for a drop and calls SubmitAnswer.
 * GameResult, started from the RunSubmittingAnswer overrides, plays feedback and moves on.
 * userAnswerInput carries the chosen "h:mm" string from the loop to the result, while tappedSubmit
 * and isDragging are set by the public callbacks and polled by the coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.UI;

///
/// GameManager for P145 - Telling Time for 12hour
///

public class GameManager_TellingTimeV2 : GameManager_ZapZapMath
{
    /// <summary>
    /// Set only in DeserializeObjectFromJson; every question lookup reads through it, so a lookup
    /// before deserialization dereferences null.
    /// </summary>
    private JsonResponse_P145 questionData;
    public class JsonResponse_P145 : JsonResponse
    {
        public ResponseData_P145 data { get; set; }
    }
    public class ResponseData_P145 : ResponseData
    {
        public List<ResponseQuestion_P145> questions { get; set; }
        /// <summary>
        /// Used only in adaptive mode; each entry's difficulty must parse as an int and must be
        /// unique, or DeserializeObjectFromJson throws.
        /// </summary>
        public List<ResponseData_P145_Question> all_questions { get; set; }
    }
    public class ResponseData_P145_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P145> questions { get; set; }
    }
    public class ResponseQuestion_P145 : ResponseQuestion
    {
        /// <summary>
        /// Both strings go through int.Parse. The hour is also compared verbatim in GameResult, so
        /// it must be written without a leading zero ("6", not "06") to match the generated answer.
        /// </summary>
        public string option_hour = string.Empty;
        public string option_minute = string.Empty;
    }

    public UILabel labelCurrentQuestion;
    public ObjectClock_TellingTime[] listObjectClock;
    public UIDragObject[] listDragClock;
    /// <summary>
    /// Filled in OnStart in the same order as listDragClock; LateUpdate and the answer loop index
    /// the two lists in parallel.
    /// </summary>
    List<Vector3> listDragClockPosInit = new List<Vector3>();
    /// <summary>
    /// Used as a Lerp factor times unscaled frame time; at 60 fps, 16/60 ≈ 0.27 of the remaining
    /// distance home is covered each frame.
    /// </summary>
    public float floatDragClockReturnRate = 16f;
    public ObjectClock_TellingTime objectClockSubmit;
    public Transform positionClockSubmit;
    /// <summary>
    /// Compared against the local-space distance between a released drag clock and
    /// positionClockSubmit; any clock within it counts as dropped.
    /// </summary>
    public float positionClockSubmitRadius = 200f;
    /// <summary>
    /// x is the minimum and y the maximum spin in degrees per second, used only at difficulty 5,
    /// where the sign is also randomised.
    /// </summary>
    public Vector2 floatMinAndMaxClockRotationRate = new Vector2(20f, 120f);
    /// <summary>
    /// Holds one rate per drag clock only at difficulty 5; at other levels it stays empty, so the
    /// answer loop's index check skips spinning.
    /// </summary>
    List<float> floatCurrentClockRotationRate = new List<float>();
    public UITweener tweenerTray;
    public TweenScale tweenerQuestionBubble;
    public TweenRotation[] tweenerGear;
    public Animator animatorCharacter;
    public ParticleSystem[] listParticleCorrectSparks;
    public UI2DSprite spriteScreenCover;
    public GameObject[] objectTutorialResult;
    /// <summary>
    /// Alpha change per second for both fades; 1.2 gives a full fade in about 0.83 s.
    /// </summary>
    public float spriteScreenCoverOpacityAdjustRate = 1.2f;
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    int tutorialIndex = 0;

    public CorrectAnswerDisplay panelAnswerDisplay;
    public UILabel labelAnswerDisplay;
    public ObjectClock_TellingTime objectClockAnswerDisplay;

    public AudioClip clipTraySlideIn;
    public AudioClip clipDragClockStart;
    public AudioClip clipClockInsert;
    public AudioClip clipGearRotate;
    public AudioClip clipClockFallStart;
    public AudioClip clipClockFallEnd;

    public GameObject objectPremotionHand;
    /// <summary>
    /// Grows while nothing is being dragged and is reset only during a drag, so idle time carries
    /// over from one question into the next.
    /// </summary>
    float floatIdleTimer;

    string userAnswerInput = string.Empty;
    bool tappedSubmit;
    bool isDragging;

    List<ResponseQuestion_P145> dummyQuestionList = new List<ResponseQuestion_P145>();

    /// <summary>
    /// In adaptive mode the per-level question counts are built from all_questions; int.Parse
    /// throws on a non-numeric difficulty, and Dictionary.Add throws if a difficulty appears twice.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P145>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);

            Dictionary<int, int> totalQuestionsPerLevel = new Dictionary<int, int>();
            for (int i = 0, count = questionData.data.all_questions.Count; i < count; i++)
                totalQuestionsPerLevel.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsPerLevel);
        }
    }

    /// <summary>
    /// Linear search by exact string match on difficulty; returns null when no group matches, and
    /// GetCurrentQuestion then indexes that null list.
    /// </summary>
    private List<ResponseQuestion_P145> GetQuestions(string difficulty)
    {
        for (int i = 0, count = questionData.data.all_questions.Count; i < count; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
                return questionData.data.all_questions[i].questions;
        }
        return null;
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Picks the question source in order: the dummy list when useDummyData is set, the flat list
    /// in normal mode, or the adaptive manager's level and index. Tutorial status, or a mode that
    /// is neither normal nor adaptive, falls through to the fixed question below.
    /// </summary>
    protected ResponseQuestion_P145 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode()) return questionData.data.questions[GetCurrentQuestionIndex()];

                if (GameSetting.IsAdaptiveLearningMode())
                {
                    int difficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P145> questions = GetQuestions(difficultyLevel.ToString());
                    int index = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                    return questions[index];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // A fixed 6:00 question. GameResult builds the expected answer from option_hour and
        // option_minute, so the empty answer field does not affect scoring.
        return new ResponseQuestion_P145
        {
            id = "0",
            difficulty = "1",
            question = "6:00 a.m.",
            option_hour = "6",
            option_minute = "0",
            answer = string.Empty
        };
    }

    protected override void OnStart()
    {
        // The cover starts active and opaque, so ScreenCoverFadeOut in the answer loop reveals the
        // board.
        spriteScreenCover.gameObject.SetActive(true);
        objectClockSubmit.gameObject.SetActive(false);
        tweenerTray.gameObject.SetActive(true);
        tweenerTray.ResetToBeginning();
        objectClockSubmit.gameObject.SetActive(false);
        tweenerQuestionBubble.gameObject.SetActive(true);
        tweenerQuestionBubble.ResetToBeginning();

        foreach (TweenRotation g in tweenerGear)
            g.enabled = false;

        if (objectPremotionHand != null)
            objectPremotionHand.SetActive(false);

        foreach (ObjectClock_TellingTime o in listObjectClock)
            o.gameObject.SetActive(false);

        // Home positions are captured here, once, before any answer loop snaps clocks back to
        // them.
        foreach (UIDragObject o in listDragClock)
            listDragClockPosInit.Add(o.transform.localPosition);

        if (SingletonForScene<VoiceOverAssetBundleManager>.Instance != null)
            SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
    }

    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // In adaptive mode the manager starts each question and each replay through these
            // callbacks, instead of the base flow.
            AdaptiveLearningManager.Instance.onQuestionInitialized = ProceedToPlayingGame;
            AdaptiveLearningManager.Instance.onQuestionReplayed = ProceedToPlayingGame;
        }
    }

    protected override void OnJsonDataDeserialized()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }

    protected override void OnGameStarted()
    {
        // Each of these overrides starts a fresh GameLoopAnswerInput, which reads whatever
        // GetCurrentQuestion returns at that moment.
        StartCoroutine(GameLoopAnswerInput());
    }

    protected override void OnGameEnded()
    {
    }

    protected override void InitializeQuestion()
    {
    }

    protected override void ProceedToGameTutorial()
    {
        StartCoroutine(GameLoopAnswerInput(true));
    }

    protected override void ProceedToPlayingGame()
    {
        StartCoroutine(GameLoopAnswerInput());
    }

    protected override void OnAnswerSubmitted()
    {
    }

    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(GameResult());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(GameResult(true));
    }

    protected override void RunNextQuestionAnimation()
    {
        StartCoroutine(GameLoopAnswerInput());
    }

    protected override void GenerateDummyQuestions()
    {
        // Five identical 6:00 questions, indexed by GetCurrentQuestionIndex when useDummyData is
        // set.
        for (int i = 0; i < 5; i++)
        {
            ResponseQuestion_P145 data = new ResponseQuestion_P145();
            data.id = i.ToString();
            data.difficulty = "1";
            data.question = "6 a.m.";
            data.option_hour = "6";
            data.option_minute = "0";
            data.answer = string.Empty;
            dummyQuestionList.Add(data);

            Debug.Log((i + 1) + ": " + data.question + " | " + data.answer);
        }
    }

    /// <summary>
    /// Coroutines resume after Update and before LateUpdate, so the answer loop sees a released
    /// clock at its drop position before this pull-back moves it. A clock released outside the
    /// radius drifts home here. Lerp clamps its factor, so a long frame simply snaps the clock into
    /// place.
    /// </summary>
    void LateUpdate()
    {
        if (!isDragging && listDragClock.Length > 0)
            for (int i = 0; i < listDragClock.Length; i++)
                listDragClock[i].transform.localPosition = Vector3.Lerp(listDragClock[i].transform.localPosition, listDragClockPosInit[i], floatDragClockReturnRate * Time.unscaledDeltaTime);
    }

    /// <summary>
    /// Setting isDragging pauses both the pull-back in LateUpdate and the drop check in the answer
    /// loop.
    /// </summary>
    public void DragClockOn()
    {
        isDragging = true;
        GetSoundManager().PlaySoundEffect(clipDragClockStart, 1f);
    }

    public void DragClockOff()
    {
        isDragging = false;
    }

    /// <summary>
    /// Only raises the flag; each waiting coroutine clears it before polling, so a tap made earlier
    /// is not counted.
    /// </summary>
    public void TapButtonSubmit()
    {
        tappedSubmit = true;
    }

    IEnumerator GameLoopAnswerInput(bool isTutorial = false)
    {
        ResponseQuestion_P145 _question = GetCurrentQuestion();
        Debug.Log("Question: " + _question.question);
        Debug.Log("Hour: " + _question.option_hour);
        Debug.Log("Minute: " + _question.option_minute);
        Debug.Log("Answer: " + _question.answer);

        // The difficulty comes from the adaptive manager, in normal mode from the player, and it
        // drives distractor minutes, tilt and spin.
        int difficulty = GetPlayingDifficultyLevel();
        // The correct time goes on this randomly chosen clock; every other clock gets a
        // distractor.
        int correctClock = UnityEngine.Random.Range(0, listObjectClock.Length);
        int hourCorrect = int.Parse(_question.option_hour);
        int minuteCorrect = int.Parse(_question.option_minute);

        isDragging = false;
        labelCurrentQuestion.text = GameSetting.GetLocalizedString(_question.question);

        if (GameSetting.IsAdaptiveLearningMode() && labelAnswerDisplay != null)
            labelAnswerDisplay.text = labelCurrentQuestion.text;

        List<string> listSelectableAnswers = new List<string>();
        int selectedClock = -1;

        foreach (TweenRotation g in tweenerGear)
            g.enabled = false;

        // Clears the fall state that a previous wrong answer set on the submit clock's parent
        // animator.
        objectClockSubmit.GetComponentInParent<Animator>().SetBool("fail", false);
        objectClockSubmit.gameObject.SetActive(false);
        floatCurrentClockRotationRate.Clear();
        for (int i = 0; i < listDragClock.Length; i++)
        {
            listDragClock[i].transform.localPosition = listDragClockPosInit[i];
            
            // Difficulty 4 and 5 tilt each drag clock to a random angle; difficulty 5 also gives
            // it a spin, for example −75 deg/s, drawn from the min/max range with a random sign.
            if (difficulty > 3)
            {
                listDragClock[i].transform.localRotation = Quaternion.Euler(Vector3.forward * UnityEngine.Random.Range(0f,360f));
                if (difficulty == 5)
                {
                    switch (UnityEngine.Random.Range(0, 2))
                    {
                        case 0:
                            floatCurrentClockRotationRate.Add(UnityEngine.Random.Range(floatMinAndMaxClockRotationRate.x, floatMinAndMaxClockRotationRate.y));
                            break;
                        case 1:
                            floatCurrentClockRotationRate.Add(UnityEngine.Random.Range(floatMinAndMaxClockRotationRate.x, floatMinAndMaxClockRotationRate.y) * -1);
                            break;
                    }
                }
            }
            else
            {
                listDragClock[i].transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
        }

        // Distractor minutes depend on difficulty: level 1 uses only :00, level 2 uses :00 or :30,
        // and level 3 and up use any multiple of 5. The do-while rejects only the exact correct
        // time. For example, at level 1 with 6:00 correct, hours 1–12 except 6 remain, and
        // distractors may repeat one another.
        for (int i = 0; i < listObjectClock.Length; i++)
        {
            listObjectClock[i].gameObject.SetActive(true);

            int hour = 0;
            int minute = 0;
            if (i == correctClock)
            {
                hour = hourCorrect;
                minute = minuteCorrect;
            }
            else
            {
                do
                {
                    // Random.Range with int bounds excludes the maximum, so this yields 0–11,
                    // shifted to 1–12.
                    hour = UnityEngine.Random.Range(0, 12) + 1;

                    if (difficulty > 2) minute = UnityEngine.Random.Range(0, 12) * 5;
                    else if (difficulty > 1) minute = UnityEngine.Random.Range(0, 2) * 30;
                    else minute = 0;
                }
                while (hour == hourCorrect && minute == minuteCorrect);
            }

            // Each clock is set one frame after the previous one, so the setup spans one frame per
            // clock.
            yield return null;
            listObjectClock[i].ChangeTime(hour, minute, 0, false, false, string.Empty);
            // Format "h:mm" with an unpadded hour, for example 6 and 5 → "6:05"; it must match
            // finalAnswer in GameResult exactly.
            listSelectableAnswers.Add(hour + ":" + minute.ToString("00"));
        }

        if (GameSetting.IsAdaptiveLearningMode() && objectClockAnswerDisplay != null)
            objectClockAnswerDisplay.ChangeTime(hourCorrect, minuteCorrect, 0, false, false, string.Empty);

        // Runs alongside this loop, so the cover fades while the tray slides in.
        StartCoroutine(ScreenCoverFadeOut());

        animatorCharacter.Play("GeneralIdle 01");
        GetSoundManager().PlaySoundEffect(clipTraySlideIn, 1f);
        yield return new WaitForSeconds(1f);

        tweenerTray.PlayForward();
        tweenerQuestionBubble.PlayForward();

        tappedSubmit = false;
        // Each tutorial step stays visible until TapButtonSubmit sets the flag, which is cleared
        // again before the next step.
        if (isTutorial)
        {
            for (int i = 0; i < tutorialStepObjectList.Count; i++)
            {
                tappedSubmit = false;
                tutorialStepObjectList[i].SetActive(true);
                while (tappedSubmit == false)
                    yield return null;
                tutorialStepObjectList[i].SetActive(false);
            }
        }

        if (GameSetting.IsAdaptiveLearningMode())
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();

        // Polls every frame. The first drag clock found at rest inside the radius is taken as the
        // answer, and its clock face is hidden. The drag clock at index i is paired with
        // listObjectClock[i], so the two arrays must line up.
        while (true)
        {
            for (int i = 0; i < listDragClock.Length; i++)
            {
                if (isDragging == false)
                {
                    float floatDistance = Vector3.Distance(listDragClock[i].transform.localPosition, positionClockSubmit.localPosition);
                    if (floatDistance <= positionClockSubmitRadius)
                    {
                        Debug.Log(floatDistance.ToString("f2") + " < " + positionClockSubmitRadius.ToString("f2") + " (" + listObjectClock[i].name + ")");
                        listObjectClock[i].gameObject.SetActive(false);
                        selectedClock = i;
                        break;
                    }
                }

                // The count check is needed because the rate list is empty below difficulty 5.
                if (i < floatCurrentClockRotationRate.Count)
                    listDragClock[i].transform.Rotate(Vector3.forward * floatCurrentClockRotationRate[i] * Time.deltaTime);
            }

            if (selectedClock > -1)
                break;

            if (objectPremotionHand != null)
            {
                if (!isDragging)
                    floatIdleTimer += Time.deltaTime;
                else
                    floatIdleTimer = 0f;

                // The hint appears after 5 idle seconds at difficulty 1 and after 10 seconds at
                // any level.
                objectPremotionHand.SetActive((difficulty == 1 && floatIdleTimer > 5f) || floatIdleTimer > 10f);
            }

            yield return null;
        }

        if (objectPremotionHand != null)
            objectPremotionHand.SetActive(false);

        GetSoundManager().PlaySoundEffect(clipClockInsert, 1f);
        isDragging = false;
        // The selected index maps straight into listSelectableAnswers, because both follow
        // listObjectClock's order.
        userAnswerInput = listSelectableAnswers[selectedClock];
        tweenerTray.PlayReverse();

        tweenerQuestionBubble.PlayReverse();

        SubmitAnswer();
    }

    /// <summary>
    /// Compares the chosen string with the expected one, animates the submit clock, and then
    /// branches by mode. Normal mode ends in NextQuestion, EndGame, StartGame or a tutorial
    /// restart; adaptive mode ends by updating the progress bar.
    /// </summary>
    IEnumerator GameResult(bool isTutorial = false)
    {
        JsonAnswer userAnswer = new JsonAnswer();
        ResponseQuestion_P145 _question = GetCurrentQuestion();

        // The hour is taken as given and the minute is reparsed and zero-padded; for example "6"
        // and "0" give "6:00", matching the loop's format.
        string finalAnswer = _question.option_hour + ":" + int.Parse(_question.option_minute).ToString("00");
        string[] userAnswerSplit = userAnswerInput.Split(':');

        bool isAnswerCorrect = (userAnswerInput == finalAnswer);

        Debug.Log(userAnswerInput + " = " + finalAnswer + " ?  " + isAnswerCorrect);

        objectClockSubmit.gameObject.SetActive(true);
        objectClockSubmit.GetComponent<TweenPosition>().ResetToBeginning();
        objectClockSubmit.GetComponent<TweenPosition>().PlayForward();
        // Shows the player's chosen time, not the correct one, on the clock that slides into the
        // slot.
        objectClockSubmit.ChangeTime(int.Parse(userAnswerSplit[0]), int.Parse(userAnswerSplit[1]), 0, false, false, string.Empty);
        yield return new WaitForSeconds(0.6f);

        // CORRECT
        if (isAnswerCorrect)
        {
            // Correct sequence: the gears spin briefly, the sparks play, the gears pause, then
            // they spin again with the win animation, for about 2.3 s including the earlier 0.6 s
            // wait.
            yield return new WaitForSeconds(0.1f);
            GetSoundManager().PlaySoundEffect(clipGearRotate, 1f);

            foreach (TweenRotation g in tweenerGear)
                g.enabled = true;

            foreach (ParticleSystem p in listParticleCorrectSparks)
                p.Play();

            yield return new WaitForSeconds(0.1f);

            foreach (TweenRotation g in tweenerGear)
                g.enabled = false;

            yield return new WaitForSeconds(0.7f);

            animatorCharacter.Play("GeneralWin");

            foreach (TweenRotation g in tweenerGear)
                g.enabled = true;

            yield return new WaitForSeconds(0.8f);
        }

            // WRONG
        else
        {
            GetSoundManager().PlaySoundEffect(clipClockFallStart, 1f);
            // Starts the fall animation; the answer loop clears this flag for the next question.
            objectClockSubmit.GetComponentInParent<Animator>().SetBool("fail", true);

            yield return new WaitForSeconds(0.4f);

            animatorCharacter.Play("GeneralLose");

            yield return new WaitForSeconds(2f);
            GetSoundManager().PlaySoundEffect(clipClockFallEnd, 1f);
        }

        // Normal mode scores, waits for the cover to fade in, then either advances or, in the
        // tutorial, waits for a tap on the result panel.
        if (GameSetting.IsNormalGameMode())
        {
            if (isAnswerCorrect)
            {
                GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

                if (!isTutorial)
                    IncreaseUserCorrectCount();

                userAnswer.correct = "1";
                ShowCorrect();

                // The score label shows 1000 per correct answer, for example 3 correct → "3000".
                UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = (GetUserCorrectCount() * 1000).ToString();

                yield return new WaitForSeconds(1f);

                StartCoroutine(ScreenCoverFadeIn());

                yield return new WaitForSeconds(1f);

                if (!isTutorial)
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                else
                {
                    objectTutorialResult[0].SetActive(true);
                    tappedSubmit = false;
                    yield return new WaitUntil(() => tappedSubmit == true);
                    objectTutorialResult[0].SetActive(false);
                }
            }
            else
            {
                GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);

                userAnswer.correct = "0";
                ShowWrong();

                yield return new WaitForSeconds(1f);

                StartCoroutine(ScreenCoverFadeIn());

                yield return new WaitForSeconds(1f);

                if (!isTutorial)
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                else
                {
                    objectTutorialResult[1].SetActive(true);
                    tappedSubmit = false;
                    yield return new WaitUntil(() => tappedSubmit == true);
                    objectTutorialResult[1].SetActive(false);
                }
            }

            yield return null;

            // Tutorial answers are neither recorded nor counted.
            if (!isTutorial)
            {
                userAnswer.question_id = _question.id;
                userAnswer.answer = userAnswerInput;
                AddUserAnswerIntoList(userAnswer);

                // In accuracy mode a single wrong answer clears the correct count and ends the game.
                if (isAnswerCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
                {
                    ResetUserCorrectCount();
                    EndGame();
                }
                else
                {
                    NextQuestion();
                }
            }
            else
            {
                // Passing the tutorial starts the real game; failing replays the tutorial loop
                // from its first step.
                if (isAnswerCorrect)
                {
                    StartGame();
                }
                else
                {
                    tutorialIndex = 0;
                    ProceedToGameTutorial();
                }
            }


        }

        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // In adaptive mode the fade starts at once, alongside the feedback below.
            StartCoroutine(ScreenCoverFadeIn());

            if (isAnswerCorrect)
            {
                GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

                // Counted regardless of isTutorial, unlike the normal-mode branch.
                IncreaseUserCorrectCount();
                userAnswer.correct = "1";
                ShowCorrect();
            }
            else
            {
                GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);

                userAnswer.correct = "0";
                ShowWrong();

                // A wrong answer shows the correct time on the answer panel for 3 s before the
                // panel slides out.
                yield return new WaitForSeconds(1.5f);

                panelAnswerDisplay.PlayCorrectPanelIn();

                yield return new WaitForSeconds(0.01f);

                if (objectClockAnswerDisplay != null)
                    objectClockAnswerDisplay.ChangeTime(int.Parse(_question.option_hour), int.Parse(_question.option_minute), 0, false, false, string.Empty);

                yield return new WaitForSeconds(3f);

                panelAnswerDisplay.PlayCorrectPanelOut();

                yield return new WaitForSeconds(0.5f);
            }

            // Waits at least one frame, then until the adaptive feedback controller reports that
            // its animation is finished.
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());

            userAnswer.question_id = _question.id;
            userAnswer.answer = userAnswerInput;

            // Hands the result to the base class, which drives the adaptive flow from here.
            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
        }
    }

    /// <summary>
    /// Raises alpha from 0 by rate times scaled frame time each frame, about 0.02 per frame at 60
    /// fps with the default rate, and ends at exactly 1.
    /// </summary>
    IEnumerator ScreenCoverFadeIn()
    {
        StopCoroutine(ScreenCoverFadeOut());

        yield return null;

        spriteScreenCover.gameObject.SetActive(true);
        Color tc = spriteScreenCover.color;
        for (float floatCurrent = 0f; floatCurrent < 1f; floatCurrent += spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
        {
            tc.a = floatCurrent;
            spriteScreenCover.color = tc;
            yield return null;
        }
        tc.a = 1f;
        spriteScreenCover.color = tc;
    }

    /// <summary>
    /// Lowers alpha from 1 the same way, then deactivates the cover instead of setting alpha to 0,
    /// so the next fade-in must reactivate it.
    /// </summary>
    IEnumerator ScreenCoverFadeOut()
    {
        StopCoroutine(ScreenCoverFadeIn());

        yield return null;

        spriteScreenCover.gameObject.SetActive(true);
        Color tc = spriteScreenCover.color;
        for (float floatCurrent = 1f; floatCurrent > 0f; floatCurrent -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
        {
            tc.a = floatCurrent;
            spriteScreenCover.color = tc;
            yield return null;
        }
        spriteScreenCover.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides every step and shows the one at tutorialIndex if it is in range. The index advances
    /// only while the status is TUTORIAL and is reset to 0 otherwise.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        foreach (GameObject g in tutorialStepObjectList)
            g.SetActive(false);

        if (tutorialIndex < tutorialStepObjectList.Count)
            tutorialStepObjectList[tutorialIndex].SetActive(true);

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
            tutorialIndex++;
        else
            tutorialIndex = 0;
    }
}
