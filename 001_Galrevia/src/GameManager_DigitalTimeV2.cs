/*
 * Runs a clock-matching round for telling time: a question names a time, several clocks show that
 * time and random distractors, and the player drags one clock into a submit slot. Question data
 * arrives as JSON and comes either from a flat list or, in adaptive learning mode, from
 * per-difficulty lists picked by AdaptiveLearningManager. Each round is the coroutine
 * GameLoopAnswerInput, which sets up the clocks, waits for a clock to come to rest inside the
 * submit radius, and stores that clock's time string in userAnswerInput before submitting.
 * GameResult then compares the string with the question's time and plays the win or fail sequence.
 * Depending on the outcome and mode, it then moves to the next question, ends the game, or loops
 * the tutorial. listObjectClock, listDragClock and the list of start positions are matched by
 * index, and LateUpdate pulls every released clock back to its start.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;

public class GameManager_DigitalTimeV2 : GameManager_ZapZapMath
{

    /// <summary>
    /// Top-level JSON shape. In normal mode, data carries the flat questions list. For adaptive
    /// learning, it carries all_questions grouped by difficulty.
    /// </summary>
    public class JsonResponse_P146 : JsonResponse
    {
        public ResponseData_P146 data { get; set; }
    }

    public class ResponseData_P146 : ResponseData
    {
        public List<ResponseQuestion_P146> questions { get; set; }
        //adaptive learning
        public List<ResponseData_P146_Question> all_questions { get; set; }
    }

    /// <summary>
    /// One difficulty group. difficulty is a string holding an integer: it is parsed with int.Parse
    /// when counts are built, and matched as text by GetQuestions.
    /// </summary>
    public class ResponseData_P146_Question {
        public string difficulty{get;set;}
        public List<ResponseQuestion_P146> questions { get; set; }
    }

    public class ResponseQuestion_P146 : ResponseQuestion
    {
        /// <summary>
        /// option_hour and option_minute hold the target time as integer strings, e.g. "6" and "0".
        /// Both are parsed with int.Parse, so a non-numeric value throws during a round.
        /// </summary>
        public string option_hour = string.Empty;
        public string option_minute = string.Empty;
    }

    private JsonResponse_P146 questionData;

    public UILabel labelCurrentQuestion;
    /// <summary>
    /// listObjectClock and listDragClock are paired by index: clock i's face is listObjectClock[i]
    /// and its draggable handle is listDragClock[i]. Both arrays therefore need the same length and
    /// order.
    /// </summary>
    public ObjectClock_TellingTime[] listObjectClock;
    public UIDragObject[] listDragClock;
    public ObjectClock_TellingTime objectClockSubmit;
    public Transform positionClockSubmit;
    public UITweener tweenerTray;
    public TweenScale tweenerQuestionBubble;
    public TweenRotation[] tweenerGear;
    public Animator animatorCharacter;
    public ParticleSystem[] listParticleCorrectSparks;
    public UI2DSprite spriteScreenCover;
    public GameObject[] objectTutorialResult;
    /// <summary>
    /// Counter used by GoToNextTutorialStep. It is set back to 0 when a failed tutorial answer
    /// restarts the tutorial.
    /// </summary>
    private int tutorialIndex = 0;

    // Adaptive Learning
    public CorrectAnswerDisplay panelAnswerDisplay;
    public UILabel labelAnswerDisplay;
    public ObjectClock_TellingTime objectClockAnswerDisplay;

    //Sound
    public AudioClip clipTraySlideIn;
    public AudioClip clipDragClockStart;
    public AudioClip clipClockInsert;
    public AudioClip clipGearRotateStart;
    public AudioClip clipGearRotateEnd;
    public AudioClip clipClockFallStart;
    public AudioClip clipClockFallEnd;

    //Premotion
    public GameObject objectPremotionHand;
    /// <summary>
    /// Seconds spent without dragging during a round; this decides when the hint hand appears.
    /// </summary>
    private float floatIdleTimer = 0f;


    List<ResponseQuestion_P146> dummyQuestionList = new List<ResponseQuestion_P146>();
    /// <summary>
    /// Start positions of the drag clocks, filled in OnStart in listDragClock order. LateUpdate and
    /// each round use them to put clocks back.
    /// </summary>
    List<Vector3> listDragClockPosInit = new List<Vector3>();
    public float  floatDragClockReturnRate = 16f;
    public float positionClockSubmitRadius = 200f;
    public Vector2 floatMinAndMaxClockRotationRate = new Vector2(20f, 120f);
    /// <summary>
    /// Per-clock spin speed in degrees per second. The selection loop reads it only for indices
    /// below its count, and each round clears it.
    /// </summary>
    List<float> floatCurrentClockRotationRate = new List<float>();
    public float spriteScreenCoverOpacityAdjustRate = 1.2f;

    /// <summary>
    /// Set by TapButtonSubmit. The tutorial steps and tutorial result screens reset it and then
    /// wait for it to become true.
    /// </summary>
    private bool tappedSubmit = false;
    private bool isDragging = false;
    /// <summary>
    /// The chosen clock's time as "h:mm", e.g. "6:00". GameLoopAnswerInput writes it and GameResult
    /// reads it.
    /// </summary>
    private string userAnswerInput = string.Empty;

    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    /// <summary>
    /// Parses the response and, in adaptive learning mode, reports how many questions each
    /// difficulty has. Each difficulty string becomes an int key. A duplicate difficulty makes
    /// Dictionary.Add throw, and a non-numeric one makes int.Parse throw.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P146>(jsonString);

        // Adaptive Learning
        if(GameSetting.IsAdaptiveLearningMode()){
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                // Only online sessions hand the parsed data and total game time to the manager.
                // The per-difficulty counts below are sent in either case.
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            Dictionary<int, int> numberOfQuestionsInRespectiveDifficulty = new Dictionary<int, int>();
            int allQuestionsCount = questionData.data.all_questions.Count;
            for (int i = 0; i < allQuestionsCount; i++)
            {
                numberOfQuestionsInRespectiveDifficulty.Add(
                    int.Parse(questionData.data.all_questions[i].difficulty),
                    questionData.data.all_questions[i].questions.Count
                );
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(numberOfQuestionsInRespectiveDifficulty);
        }
    }

    /// <summary>
    /// Linear search by exact string match, e.g. "2" for level 2, as produced by int.ToString in
    /// GetCurrentQuestion. Returns the first matching group's list, or null when no group has that
    /// difficulty.
    /// </summary>
    private List<ResponseQuestion_P146> GetQuestions(string difficulty)
    {
        int allQuestionsCount = questionData.data.all_questions.Count;
        for (int i = 0; i < allQuestionsCount; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }
        return null;
    }

    protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Picks the question for the current state. Outside the tutorial it uses one of three sources:
    /// the flat list in normal mode, the adaptive manager's difficulty group and index in adaptive
    /// mode, or the dummy list when useDummyData is set. In the tutorial, and in a mode that is
    /// neither normal nor adaptive, it builds a fixed six o'clock question.
    /// </summary>
    protected ResponseQuestion_P146 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P146> questions = GetQuestions(difficulty.ToString());
                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                    // If GetQuestions found no group, questions is null and this line throws. An
                    // index past the group's count throws as well.
                    ResponseQuestion_P146 question = questions[currentQuestionIndex];
                    return question;
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        return new ResponseQuestion_P146()
        {
            id = "0",
            difficulty = "1",
            question = "Six O'Clock",
            option_hour = "6",
            option_minute = "0",
            answer = string.Empty
        };
    }

    /// <summary>
    /// Puts the scene into its pre-round state: the cover is visible, the tray and bubble tweens
    /// are rewound, the gears are stopped and all clock faces are hidden.
    /// </summary>
    protected override void OnStart()
    {
        spriteScreenCover.gameObject.SetActive(true);
        objectClockSubmit.gameObject.SetActive(false);
        tweenerTray.gameObject.SetActive(true);
        tweenerTray.ResetToBeginning();
        objectClockSubmit.gameObject.SetActive(false);
        tweenerQuestionBubble.gameObject.SetActive(true);
        tweenerQuestionBubble.ResetToBeginning();
        foreach(TweenRotation tr in tweenerGear)
        {
            tr.enabled = false;
        }

        if (objectPremotionHand != null)
            objectPremotionHand.SetActive(false);

        foreach(ObjectClock_TellingTime otr in listObjectClock)
        {
            otr.gameObject.SetActive(false);
        }
        // Records start positions in array order. This has to happen before the first LateUpdate
        // or round, because both index listDragClockPosInit per clock.
        foreach(UIDragObject uido in listDragClock)
        {
            listDragClockPosInit.Add(uido.transform.localPosition);
        }

        if (SingletonForScene<VoiceOverAssetBundleManager>.Instance != null)
        {
            SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        }
    }

    protected override void SetUpGame()
    {
        if(GameSetting.IsAdaptiveLearningMode()){
            // Each call adds ProceedToPlayingGame to both events again. A further round coroutine
            // then starts for each subscription whenever the manager raises them.
            AdaptiveLearningManager.Instance.onQuestionInitialized += ProceedToPlayingGame;
            AdaptiveLearningManager.Instance.onQuestionReplayed += ProceedToPlayingGame;
        }
    }

    protected override void OnJsonDataDeserialized()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }

    protected override void OnGameStarted()
    {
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
        // The tutorial uses the same round coroutine with isTutorial set. This adds the step
        // screens, and GetCurrentQuestion supplies the fixed tutorial question.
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
        // Both submit paths run GameResult; the flag decides whether counts, progress and recorded
        // answers are touched.
        StartCoroutine(GameResult(false));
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
        // Fills five identical 6:00 questions with ids 0 to 4, used when useDummyData is set.
        for (int i = 0; i < 5; i++)
        {
            ResponseQuestion_P146 s = new ResponseQuestion_P146();
            s.id = i.ToString();
            s.difficulty = "1";
            s.question = "6 a.m.";
            s.option_hour = "6";
            s.option_minute = "0";
            s.answer = string.Empty;
            dummyQuestionList.Add(s);
            Debug.Log((i + 1) + ": " + s.question + " | " + s.answer);
        }
    }
    void LateUpdate()
    {
        // Each frame while nothing is dragged, every drag clock moves a fraction of the way back
        // to its start. With rate 16 at 60 fps the factor is about 0.27, so roughly a quarter of
        // the remaining gap closes per frame. Unscaled time keeps this working when the time scale
        // is zero.
        if (!isDragging && listDragClock.Length > 0)
        {
            for (int i = 0; i < listDragClock.Length; i++)
            {
                listDragClock[i].transform.localPosition = Vector3.Lerp(listDragClock[i].transform.localPosition, listDragClockPosInit[i], floatDragClockReturnRate * Time.unscaledDeltaTime);

            }
        }
    }
    public void DragClockOn()
    {
        // DragClockOn and DragClockOff bracket a drag. While isDragging is true, LateUpdate stops
        // pulling clocks back and the selection loop skips its distance test.
        isDragging = true;
        GetSoundManager().PlaySoundEffect(clipDragClockStart);
    }
    public void DragClockOff()
    {
        isDragging = false;
    }

    public void TapButtonSubmit()
    {
        tappedSubmit = true;
    }

    /// <summary>
    /// One round: builds the clock choices, shows the tray and runs the tutorial steps if asked. It
    /// then waits for a released clock inside the submit radius and submits that clock's time.
    /// </summary>
    IEnumerator GameLoopAnswerInput(bool isTutorial = false)
    {
        

        ResponseQuestion_P146 _question = GetCurrentQuestion();

        Debug.Log("Question: " + _question.question);
        Debug.Log("Hour: " + _question.option_hour);
        Debug.Log("Minute: " + _question.option_minute);
        Debug.Log("Answer: " + _question.answer);

        // The level drives clock rotation and distractor minutes.
        var difficulty = GetPlayingDifficultyLevel();

        // Slot that shows the correct time, chosen from 0 to Length-1, since Random.Range with
        // ints excludes the upper bound.
        int correctClock = Random.Range(0, listObjectClock.Length);
        int hourCorrect = int.Parse(_question.option_hour);
        int minuteCorrect = int.Parse(_question.option_minute);
        isDragging = false;
        labelCurrentQuestion.text = GameSetting.GetLocalizedString(_question.question);

        if (GameSetting.IsAdaptiveLearningMode() && labelAnswerDisplay != null)
        {
            labelAnswerDisplay.text = labelCurrentQuestion.text;
        }

        List<string> listSelectableAnswers = new List<string>();
        int selectedClock = -1;
        foreach(TweenRotation tr in tweenerGear)
        {
            tr.enabled = false;
        }
        objectClockSubmit.GetComponentInParent<Animator>().SetBool("fail", false);
        objectClockSubmit.gameObject.SetActive(false);

        floatCurrentClockRotationRate.Clear();
        for (int i = 0; i < listDragClock.Length; i++)
        {
            listDragClock[i].transform.localPosition = listDragClockPosInit[i];
            // Levels above 3 turn every drag clock upside down, so the player has to read the face
            // rotated.
            if (difficulty > 3)
            {
                listDragClock[i].transform.localRotation = Quaternion.Euler(Vector3.forward * 180f);
            }
            else {
                listDragClock[i].transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
        }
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
            else {
                // Distractor hours run from 1 to 12. At levels 3 and 5 minutes are 0 or 30; at
                // other levels they are always 0. A pair equal to the correct time is drawn again.
                do
                {
                    hour = Random.Range(0, 12) + 1;
                    if (difficulty == 3 || difficulty == 5)
                    {
                        minute = Random.Range(0, 2) * 30;
                    }
                    else
                    {
                        minute = 0;
                    }
                } while (hour == hourCorrect && minute == minuteCorrect);
            }
            // Gives the just-activated clock a frame before ChangeTime is called on it.
            yield return null;
            listObjectClock[i].ChangeTime(hour, minute, 0, true, false, string.Empty);
            // Answer text uses the same format as GameResult's expected answer: hour 3 and minute
            // 30 give "3:30", and hour 6 and minute 0 give "6:00".
            listSelectableAnswers.Add(hour.ToString() + ":" + minute.ToString("00"));
        }

        // The fade-out runs as its own coroutine while this round continues.
        StartCoroutine(ScreenCoverFadeOut());

        animatorCharacter.Play("GeneralIdle 01");
        GetSoundManager().PlaySoundEffect(clipTraySlideIn);
        yield return new WaitForSeconds(1f);
        tweenerTray.PlayForward();
        tweenerQuestionBubble.PlayForward();
        // Cleared so an earlier tap does not skip the first tutorial step.
        tappedSubmit = false;

        if (isTutorial)
        {
            // Each tutorial step stays up until the next TapButtonSubmit.
            for (int i = 0; i < tutorialStepObjectList.Count; i++)
            {
                tappedSubmit = false;
                tutorialStepObjectList[i].SetActive(true);
                while (tappedSubmit == false)
                {
                    yield return null;
                }
                tutorialStepObjectList[i].SetActive(false);
            }
        }

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        // Each frame, every released clock is tested against the submit point, and the first one
        // within positionClockSubmitRadius (200 by default) in local units is taken. The inner
        // break only leaves the for loop, so the selectedClock check below is what ends the while
        // loop.
        while (true)
        {
            for (int i = 0; i < listDragClock.Length; i++)
            {
                if (isDragging == false)
                {
                    float dist = Vector3.Distance(listDragClock[i].transform.localPosition, positionClockSubmit.localPosition);
                    
                    if (dist <= positionClockSubmitRadius)
                    {
                        Debug.Log(dist.ToString("f2") + " < " + positionClockSubmitRadius.ToString("f2") + " (" + listObjectClock[i].name + ")");
                        // Hides the chosen face; GameResult then shows that time on
                        // objectClockSubmit.
                        listObjectClock[i].gameObject.SetActive(false);
                        selectedClock = i;
                        break;
                    }
                }
                if (i < floatCurrentClockRotationRate.Count)
                {
                    listDragClock[i].transform.Rotate(Vector3.forward * floatCurrentClockRotationRate[i] * Time.deltaTime);
                }
            }

            //Wait until a clock is selected before continuing the looping.
            if (selectedClock > -1)
                break;

            //Premotion Check
            if (objectPremotionHand != null)
            {
                // The idle timer grows only while nothing is dragged and resets during a drag. The
                // hint hand shows after 5 seconds at level 1 and after 10 seconds at other levels.
                if (!isDragging)
                    floatIdleTimer += Time.deltaTime;
                else
                    floatIdleTimer = 0f;

                if (difficulty == 1)
                    objectPremotionHand.SetActive(floatIdleTimer > 5f);
                else
                    objectPremotionHand.SetActive(floatIdleTimer > 10f);
            }
            yield return null;
        }

        if (objectPremotionHand != null)
            objectPremotionHand.SetActive(false);
        GetSoundManager().PlaySoundEffect(clipClockInsert);
        isDragging = false;
        // selectedClock indexes the answer strings in the same order the clocks were filled.
        userAnswerInput = listSelectableAnswers[selectedClock];
        tweenerTray.PlayReverse();
        tweenerQuestionBubble.PlayReverse();


        // Hands the stored answer to the base class's submit step.
        SubmitAnswer();
    }

    /// <summary>
    /// Judges userAnswerInput, animates the outcome and decides what comes next. In normal mode it
    /// updates score and progress, then moves to the next question, ends an accuracy game on a
    /// miss, or restarts or leaves the tutorial. In adaptive mode it shows the correct time after a
    /// miss and waits for the manager's feedback animation.
    /// </summary>
    IEnumerator GameResult(bool isTutorial = false)
    {
        JsonAnswer userAnswer = new JsonAnswer();
        ResponseQuestion_P146 _question = GetCurrentQuestion();
        // Built the same way as the round's answer strings: option_hour "6" and option_minute "0"
        // give "6:00". The check is therefore a plain string comparison.
        var finalAnswer = _question.option_hour + ":" + int.Parse(_question.option_minute).ToString("00");
        var userAnswerSplit = userAnswerInput.Split(':');
        bool isAnswerCorrect = (userAnswerInput == finalAnswer);
        Debug.Log(userAnswerInput + " = " + finalAnswer + " ?  " + isAnswerCorrect);

        objectClockSubmit.gameObject.SetActive(true);
        yield return null; // Time update clock would not update without it, it is animation dependent;
        // Puts the chosen time on the submit clock by splitting "h:mm" at the colon.
        objectClockSubmit.ChangeTime(int.Parse(userAnswerSplit[0]), int.Parse(userAnswerSplit[1]), 0, true, false, string.Empty);
        yield return new WaitForSeconds(0.6f);
        if (isAnswerCorrect)
        {
            // On a correct answer, the gears spin briefly with sparks, pause, then spin again as
            // the character wins.
            yield return new WaitForSeconds(0.1f);
            GetSoundManager().PlaySoundEffect(clipGearRotateStart);
            foreach (TweenRotation tr in tweenerGear)
            {
                tr.enabled = true;
            }
            foreach(ParticleSystem ps in listParticleCorrectSparks)
            {
                ps.Play();
            }
            yield return new WaitForSeconds(0.1f);
            foreach (TweenRotation tr in tweenerGear)
            {
                tr.enabled = false;
            }
            yield return new WaitForSeconds(0.7f);
            animatorCharacter.Play("GeneralWin");
            GetSoundManager().PlaySoundEffect(clipGearRotateEnd);
            foreach (TweenRotation tr in tweenerGear)
            {
                tr.enabled = true;
            }
            yield return new WaitForSeconds(0.8f);
        }
        else {
            // On a wrong answer, the submit clock's parent animator enters its fail state, which
            // GameLoopAnswerInput clears at the next round.
            GetSoundManager().PlaySoundEffect(clipClockFallStart);
            objectClockSubmit.GetComponentInParent<Animator>().SetBool("fail", true);
            yield return new WaitForSeconds(0.4f);
            animatorCharacter.Play("GeneralLose");
            yield return new WaitForSeconds(2f);
            GetSoundManager().PlaySoundEffect(clipClockFallEnd);
        }

        if (GameSetting.IsNormalGameMode())
        {
            if (isAnswerCorrect)
            {
                GetSoundManager().PlaySoundEffect(winningSoundClip);
                if (!isTutorial)
                {
                    IncreaseUserCorrectCount();
                }
                userAnswer.correct = "1";
                ShowCorrect();
                // Score is the correct count times 1000, e.g. 4 correct shows "4000". In the
                // tutorial the count is not increased.
                UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = (GetUserCorrectCount() * 1000).ToString();
                yield return new WaitForSeconds(1f);
                StartCoroutine(ScreenCoverFadeIn());
                yield return new WaitForSeconds(1f);
                if (!isTutorial)
                {
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                }
                else
                {
                    // Tutorial result screens: index 0 follows a correct answer and index 1 a
                    // wrong one, and each waits for a submit tap.
                    objectTutorialResult[0].SetActive(true);
                    tappedSubmit = false;
                    yield return new WaitUntil(() => tappedSubmit == true);
                    objectTutorialResult[0].SetActive(false);
                }
            }
            else
            {
                GetSoundManager().PlaySoundEffect(losingSoundClip);
                userAnswer.correct = "0";
                ShowWrong();
                yield return new WaitForSeconds(1f);
                StartCoroutine(ScreenCoverFadeIn());
                yield return new WaitForSeconds(1f);

                if (!isTutorial)
                {
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                }
                else
                {
                    objectTutorialResult[1].SetActive(true);
                    tappedSubmit = false;
                    yield return new WaitUntil(() => tappedSubmit == true);
                    objectTutorialResult[1].SetActive(false);
                }
            }

            yield return null;
            // Answers are recorded only outside the tutorial.
            if (!isTutorial)
            {
                userAnswer.question_id = _question.id;
                userAnswer.answer = userAnswerInput;
                AddUserAnswerIntoList(userAnswer);

                // In accuracy mode a wrong answer clears the correct count and ends the game.
                // Otherwise play moves on to the next question.
                if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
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
                // A correct tutorial answer starts the real game; a wrong one resets the step
                // counter and replays the tutorial round.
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
        else if (GameSetting.IsAdaptiveLearningMode()) {
            // In adaptive mode the cover fades in at once, without the delay used in normal mode.
            // The correct count rises on every correct answer, with no tutorial check.
            StartCoroutine(ScreenCoverFadeIn());
            if (isAnswerCorrect)
            {
                GetSoundManager().PlaySoundEffect(winningSoundClip);
                IncreaseUserCorrectCount();
				userAnswer.correct = "1";
				ShowCorrect();
			}
			else
			{
				GetSoundManager().PlaySoundEffect(losingSoundClip);
				userAnswer.correct = "0";
				ShowWrong();
                yield return new WaitForSeconds(1.5f);
                // After a miss, the correct time appears on the answer panel for 3 seconds. The
                // short wait first gives the panel's clock a moment after the panel starts to
                // appear.
                panelAnswerDisplay.PlayCorrectPanelIn();
                yield return new WaitForSeconds(0.01f);
                if (objectClockAnswerDisplay != null)
                {
                    objectClockAnswerDisplay.ChangeTime(int.Parse(_question.option_hour), int.Parse(_question.option_minute), 0, true, false, string.Empty);
                }
                yield return new WaitForSeconds(3f);
                panelAnswerDisplay.PlayCorrectPanelOut();
                yield return new WaitForSeconds(0.5f);
            }
            // Polls each frame until the adaptive manager's feedback animation stops. The do-while
            // waits at least one frame even when nothing is playing.
            do
			{
				yield return null;
			}
			while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
			userAnswer.question_id = _question.id;
			userAnswer.answer = userAnswerInput;
			UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
        }

    }

    /// <summary>
    /// Raises the cover's alpha from 0 to 1 at spriteScreenCoverOpacityAdjustRate per second, about
    /// 0.83 seconds at 1.2. It then sets alpha to exactly 1, since the frame steps can stop short
    /// of it.
    /// </summary>
    IEnumerator ScreenCoverFadeIn()
    {
        StopCoroutine(ScreenCoverFadeOut());
        yield return null;
        spriteScreenCover.gameObject.SetActive(true);
        Color tc = spriteScreenCover.color;
        for (float f = 0f; f < 1f; f += spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
        {
            tc.a = f;
            spriteScreenCover.color = tc;
            yield return null;
        }
        tc.a = 1f;
        spriteScreenCover.color = tc;
    }

    /// <summary>
    /// Lowers alpha from 1 toward 0 at the same rate, then hides the cover rather than setting
    /// alpha to 0. The next fade-in therefore reactivates it.
    /// </summary>
    IEnumerator ScreenCoverFadeOut()
    {
        StopCoroutine(ScreenCoverFadeIn());
        yield return null;
        spriteScreenCover.gameObject.SetActive(true);
        Color tc = spriteScreenCover.color;
        for (float f = 1f; f > 0f; f -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
        {
            tc.a = f;
            spriteScreenCover.color = tc;
            yield return null;
        }
        spriteScreenCover.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows only the step at tutorialIndex, or none when the index is past the list. During the
    /// tutorial the index then advances; in any other state it returns to 0.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        foreach (GameObject go in tutorialStepObjectList)
        {
            go.SetActive(false);
        }

        if (tutorialIndex < tutorialStepObjectList.Count)
        {
            tutorialStepObjectList[tutorialIndex].SetActive(true);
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
}
