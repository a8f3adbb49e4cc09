/*
 * Runs a rate-problem round: the player reads a rate and a target, picks one of three resource
 * buttons (energy slider, time meter or fuel knob), sets a value and submits it for comparison
 * with the question's answer. Questions come from parsed JSON, either a flat list in normal mode
 * or difficulty groups in adaptive mode, while the tutorial uses five built-in questions. Each
 * question runs InitializeQuestion, which resets state, sets answerType and the expected values,
 * then plays a reveal that enables the buttons. Clicks and the per-frame Update write the entered
 * values, and a third wrong button choice submits on its own. OnAnswerSubmitted sets isCorrect,
 * and a coroutine animates the result, records the answer and, in normal mode, moves to the next
 * question.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P37_GameManager_216_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Filled by DeserializeObjectFromJson; questions is read in normal mode and all_questions in
    /// adaptive mode, so it must be set before any real question is requested.
    /// </summary>
    private JsonResponse_P216 questionData;

    /// <summary>
    /// Built by GenerateDummyQuestions during OnStart and indexed by GetCurrentQuestionIndex for
    /// tutorial questions and whenever useDummyData is true.
    /// </summary>
    private List<ResponseQuestion_P216> dummyQuestionList;

    /// <summary>
    /// One bulb per allowed wrong resource choice; OnStart caches their sprites into
    /// lightBulbSpriteClassArray, which has three slots, and Add1TotalAttemptChooseUI marks bulb N
    /// wrong on the (N+1)th mistake.
    /// </summary>
    public GameObject[] lightBulbObjectArray = new GameObject[3];

    /// <summary>
    /// Every loop walks this array's length and indexes highSpeedParticleArray with the same index,
    /// so the high-speed array must be at least as long.
    /// </summary>
    public GameObject[] normalSpeedParticleArray = new GameObject[4];

    public GameObject[] highSpeedParticleArray = new GameObject[4];

    public bool isInteractiveTutorial;

    /// <summary>
    /// Outcome of the last submission; set in OnAnswerSubmitted and read by the submit animation to
    /// pick the success or failure sequence and the progress-bar entry.
    /// </summary>
    public bool isCorrect;

    public int currentQuestionId;

    /// <summary>
    /// Reset in OnStart and incremented once per recorded real-game answer in
    /// RunAnimationOfSubmittingAnswer.
    /// </summary>
    private int ownQuestionIndex;

    public bool isTutorialAnswered;

    /// <summary>
    /// Readable answer built on submit, such as "14 energy", "02 minute and 20 second" or "2 fuel";
    /// stored as the answer text of the recorded JsonAnswer.
    /// </summary>
    public string userAnswerString;

    /// <summary>
    /// Which input panel is live. Update polls isOnKnob and isOnSlider every frame to read the knob
    /// and slider; OffAllAnswerInputPanel and OnAnswerSubmitted clear all three so input stops
    /// being read.
    /// </summary>
    public bool isOnKnob;

    public bool isOnTimeMeter;

    public bool isOnSlider;

    public GameObject submitButtonObject;

    public GameObject energyButtonObject;

    public GameObject timeButtonObject;

    public GameObject fuelButtonObject;

    public GameObject questionLabelsParent;

    public GameObject questionRateLabelObject;

    public GameObject questionTargetLabelObject;

    public GameObject questionNeededLabelObject;

    public GameObject questionIconSpriteObject;

    public Sprite energySprite;

    public Sprite timeSprite;

    public Sprite fuelSprite;

    public GameObject knobValueLabelObject;

    public GameObject sliderValueLabelObject;

    public GameObject minute1ValueLabelObject;

    public GameObject minute10ValueLabelObject;

    public GameObject second1ValueLabelObject;

    public GameObject second10ValueLabelObject;

    /// <summary>
    /// Normalized answer kind: "E" for energy (slider), "T" for time (digit meter), "F" for fuel
    /// (knob). SetUpQuestionDetail maps both short and long JSON forms to these letters, and the
    /// button handlers, OnOffButtons and OnAnswerSubmitted all branch on it.
    /// </summary>
    public string answerType;

    /// <summary>
    /// Wrong resource-button presses for the current question, 0 to 3; it doubles as the index of
    /// the next bulb to mark wrong, and reaching 3 submits the answer.
    /// </summary>
    public int totalAttemptChooseUI;

    public GameObject knobObjectsPanel;

    private Vector3 airEngineInitialPosition;

    public GameObject knobObject;

    /// <summary>
    /// Set by the knob's press and release callbacks; Update only begins a drag on a mouse-down
    /// while this is true.
    /// </summary>
    public bool isPressingKnob;

    /// <summary>
    /// Set on the mouse-down that starts a drag; while it is true and the button is held, Update
    /// rotates the knob to follow the pointer.
    /// </summary>
    public bool isDraggingKnob;

    private Vector3 inputPosition;

    private Vector3 knobPosition;

    private Vector3 screenPosition;

    private Vector3 newAngle;

    private Vector3 previousRegisteredAngle;

    /// <summary>
    /// Captured once at drag start in Update and reused on every following drag frame.
    /// </summary>
    private float angleOffset;

    /// <summary>
    /// Fuel amount shown on the knob, 0 to 30, recomputed from the knob's z rotation on every drag
    /// frame.
    /// </summary>
    public int knobValue;

    private string angleString;

    /// <summary>
    /// Expected knob value parsed from the question's answer; compared with knobValue on submit.
    /// </summary>
    public int answerKnobValue;

    public GameObject timeObjectsPanel;

    public GameObject minute1UpButtonObject;

    public GameObject minute1DownButtonObject;

    public GameObject minute10UpButtonObject;

    public GameObject minute10DownButtonObject;

    public GameObject second1UpButtonObject;

    public GameObject second1DownButtonObject;

    public GameObject second10UpButtonObject;

    public GameObject second10DownButtonObject;

    /// <summary>
    /// Time meter digits, laid out as minute10 minute1 : second10 second1. Tens digits wrap within
    /// 0 to 5 and ones digits within 0 to 9, so the meter spans 00:00 to 59:59.
    /// </summary>
    public int minute1Value;

    public int minute10Value;

    public int second1Value;

    public int second10Value;

    /// <summary>
    /// Expected time split from the answer's total seconds by SetUpQuestionDetail; 140 seconds
    /// becomes 2 minutes and 20 seconds.
    /// </summary>
    public int answerMinuteValue;

    public int answerSecondValue;

    public GameObject sliderObjectsPanel;

    public GameObject sliderObject;

    public GameObject sliderThumbObject;

    /// <summary>
    /// Energy amount read from the slider each frame while isOnSlider is true, 0 to 30.
    /// </summary>
    public int sliderValue;

    public int answerSliderValue;

    public Sprite normalLightBulbSprite;

    public Sprite correctLightBulbSprite;

    public Sprite wrongLightBulbSprite;

    public GameObject redAlertObject;

    public GameObject haloLightObject;

    public GameObject portalParticle;

    public GameObject homePlanetObject;

    public GameObject wrongPlanetObject;

    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;

    public UILabel answerRateLabelClass;

    public UILabel answerTargetLabelClass;

    public GameObject answerKnobParent;

    public UILabel answerKnobValueLabelClass;

    public GameObject answerTimerParent;

    public UILabel answerMinute1ValueLabelClass;

    public UILabel answerMinute10ValueLabelClass;

    public UILabel answerSecond1ValueLabelClass;

    public UILabel answerSecond10ValueLabelClass;

    public GameObject answerSliderParent;

    public UISlider answerSliderClass;

    public UILabel answerSliderValueLabelClass;

    [Header("Other objects")]
    public AudioClip alertAudio;

    public AudioClip speedUpAudio;

    public AudioClip speedDownAudio1;

    public AudioClip speedDownAudio2;

    public AudioClip monsterRoarAudio;

    public AudioClip buttonPressedAudio;

    public AudioSource sfxAudioSource;

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;

    public VoiceOverAssetBundleHandler numberVoiceOverHandler;

    public NumberStatementVoiceOver numberStatementVO;

    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    public GameObject blackCoverSpriteObject;

    private UI2DSprite energyButtonSpriteClass;

    private UI2DSprite timeButtonSpriteClass;

    private UI2DSprite fuelButtonSpriteClass;

    private BoxCollider2D energyButtonColliderClass;

    private BoxCollider2D timeButtonColliderClass;

    private BoxCollider2D fuelButtonColliderClass;

    /// <summary>
    /// Arms the idle hint pulse: while true, Update counts buttonCountdown down and starts
    /// StartResourceButtonTScaleAnimation when it reaches zero; that coroutine sets it true again
    /// at its end, so pulses repeat.
    /// </summary>
    private bool isButtonTScaleCountdowning;

    /// <summary>
    /// Seconds of idle before each pulse; buttonCountdown is reloaded from it by
    /// ResetObjectsBeforeQuestion and at the end of every pulse.
    /// </summary>
    private float buttonTimer = 1f;

    private float buttonCountdown;

    private UILabel knobValueLabelClass;

    private UILabel sliderValueLabelClass;

    private UILabel minute1ValueLabelClass;

    private UILabel minute10ValueLabelClass;

    private UILabel second1ValueLabelClass;

    private UILabel second10ValueLabelClass;

    private TweenColor knobValueTColor;

    private TweenColor sliderValueTColor;

    private TweenColor minute1ValueTColor;

    private TweenColor minute10ValueTColor;

    private TweenColor second1ValueTColor;

    private TweenColor second10ValueTColor;

    /// <summary>
    /// Question being played; replaced by SetUpDummyQuestion or SetUpRealQuestion and read on
    /// submit for its id.
    /// </summary>
    private ResponseQuestion_P216 currentQuestionClass = new ResponseQuestion_P216();

    /// <summary>
    /// Five reusable tutorial questions, refilled and put into a fresh dummyQuestionList on each
    /// GenerateDummyQuestions call.
    /// </summary>
    private ResponseQuestion_P216 dummyQuestion1 = new ResponseQuestion_P216();

    private ResponseQuestion_P216 dummyQuestion2 = new ResponseQuestion_P216();

    private ResponseQuestion_P216 dummyQuestion3 = new ResponseQuestion_P216();

    private ResponseQuestion_P216 dummyQuestion4 = new ResponseQuestion_P216();

    private ResponseQuestion_P216 dummyQuestion5 = new ResponseQuestion_P216();

    /// <summary>
    /// Sprite components of lightBulbObjectArray cached in OnStart; all three switch to the correct
    /// sprite when the right resource panel opens and back to normal on each new question.
    /// </summary>
    private UI2DSprite[] lightBulbSpriteClassArray = new UI2DSprite[3];

    /// <summary>
    /// Parses the whole JSON payload with Newtonsoft.Json. In adaptive mode it also reports how
    /// many questions exist per difficulty. Each group's difficulty must be a unique integer
    /// string, because int.Parse throws on anything else and Dictionary.Add throws on a repeated
    /// key. For groups "1" with 8 questions and "2" with 6, the map is {1: 8, 2: 6}.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponse_P216>(jsonString);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                // The data and totalGameTime are handed over only when the manager reports online;
                // the per-difficulty counts below are sent in either case.
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }
            Dictionary<int, int> totalQuestionsForDifficulties = new Dictionary<int, int>();
            int count = questionData.data.all_questions.Count;
            for (int i = 0; i < count; i++)
            {
                totalQuestionsForDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulties);
        }
    }

    /// <summary>
    /// Linear search of the adaptive groups by exact string match; returns the first matching
    /// group's list, or null when no group has that difficulty. Because the match is on strings, a
    /// caller passing 3.ToString() finds "3" but not "03".
    /// </summary>
    private List<ResponseQuestion_P216> GetQuestions(string difficulty)
    {
        int count = questionData.data.all_questions.Count;
        for (int i = 0; i < count; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }
        return null;
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Chooses the source list. Tutorial and dummy mode use dummyQuestionList at the base class's
    /// current index, and normal mode uses data.questions at that index. Adaptive mode uses the
    /// group for the manager's current difficulty at the manager's own question index, so
    /// difficulty 2 with manager index 1 returns the second question of group "2". A non-tutorial
    /// status with real data and neither game mode falls through to the final dummy return.
    /// </summary>
    protected ResponseQuestion_P216 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                if (GameSetting.IsAdaptiveLearningMode())
                {
                    int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P216> questions = GetQuestions(currentDifficultyLevel.ToString());
                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    // The manager's difficulty must have a group in all_questions, and its index
                    // must lie within that group's list.
                    return questions[currentQuestionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// Runs once before play. It caches every UI component the per-frame and per-question code
    /// uses, puts the particles in cruise state, and hides all input panels and resource buttons.
    /// It also raises the black cover at full scale so the first reveal tween has something to
    /// shrink. GenerateDummyQuestions runs here so dummyQuestionList exists before any tutorial
    /// question reads it.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        isInteractiveTutorial = false;
        isCorrect = false;
        ResetCurrentQuestionIndex();
        // The index is reset first, so currentQuestionId records the starting index.
        currentQuestionId = GetCurrentQuestionIndex();
        energyButtonSpriteClass = energyButtonObject.GetComponent<UI2DSprite>();
        timeButtonSpriteClass = timeButtonObject.GetComponent<UI2DSprite>();
        fuelButtonSpriteClass = fuelButtonObject.GetComponent<UI2DSprite>();
        energyButtonColliderClass = energyButtonObject.GetComponent<BoxCollider2D>();
        timeButtonColliderClass = timeButtonObject.GetComponent<BoxCollider2D>();
        fuelButtonColliderClass = fuelButtonObject.GetComponent<BoxCollider2D>();
        knobValueLabelClass = knobValueLabelObject.GetComponent<UILabel>();
        sliderValueLabelClass = sliderValueLabelObject.GetComponent<UILabel>();
        minute1ValueLabelClass = minute1ValueLabelObject.GetComponent<UILabel>();
        minute10ValueLabelClass = minute10ValueLabelObject.GetComponent<UILabel>();
        second1ValueLabelClass = second1ValueLabelObject.GetComponent<UILabel>();
        second10ValueLabelClass = second10ValueLabelObject.GetComponent<UILabel>();
        knobValueTColor = knobValueLabelObject.GetComponent<TweenColor>();
        sliderValueTColor = sliderValueLabelObject.GetComponent<TweenColor>();
        minute1ValueTColor = minute1ValueLabelObject.GetComponent<TweenColor>();
        minute10ValueTColor = minute10ValueLabelObject.GetComponent<TweenColor>();
        second1ValueTColor = second1ValueLabelObject.GetComponent<TweenColor>();
        second10ValueTColor = second10ValueLabelObject.GetComponent<TweenColor>();
        for (int i = 0; i < lightBulbObjectArray.Length; i++)
        {
            lightBulbSpriteClassArray[i] = lightBulbObjectArray[i].GetComponent<UI2DSprite>();
        }
        redAlertObject.SetActive(value: false);
        portalParticle.SetActive(value: false);
        for (int j = 0; j < normalSpeedParticleArray.Length; j++)
        {
            normalSpeedParticleArray[j].SetActive(value: true);
            highSpeedParticleArray[j].SetActive(value: false);
        }
        OffAllAnswerInputPanel();
        ownQuestionIndex = 0;
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(value: true);
        GenerateDummyQuestions();
        OnOffButtons(isOn: false);
        Debug.Log("on start() now");
    }

    /// <summary>
    /// In adaptive mode the manager gets InitializeQuestion for both new and replayed questions;
    /// normal mode needs no hookup because the submit animation calls NextQuestion itself.
    /// </summary>
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized()
    {
    }

    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }

    /// <summary>
    /// Entry point for every question. ResetObjectsBeforeQuestion runs first so the previous
    /// question's inputs, bulbs, planets and cover are restored before new values are written.
    /// Tutorial status loads a dummy question and only reveals it; game status loads a real
    /// question and runs the reveal that also enables buttons. Any other status gets the reset and
    /// nothing else.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus());
        ResetObjectsBeforeQuestion();
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            isInteractiveTutorial = true;
            isTutorialAnswered = false;
            SetUpDummyQuestion();
            StartCoroutine(RunAnimationOfInitializingTutorialQuestion());
        }
        else if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            SetUpRealQuestion();
            StartCoroutine(RunAnimationOfInitializingQuestion());
        }
        Debug.Log("finish initialize question");
    }

    protected override void ProceedToGameTutorial()
    {
        Debug.Log("proceed to game tutorial () now");
        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        StartGame();
    }

    /// <summary>
    /// Reached from the submit button or automatically after the third wrong resource choice. It
    /// stops the hint pulse and locks all buttons and inputs, then compares the value from the
    /// panel matching answerType with the expected value. It fades that panel out and hands off to
    /// the game or tutorial submit animation. After three wrong choices no panel was opened, so the
    /// compared values are the zeros set by ResetObjectsBeforeQuestion.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        isButtonTScaleCountdowning = false;
        base.gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(in_isOn: false);
        OnOffButtons(isOn: false);
        isOnKnob = false;
        isOnSlider = false;
        isOnTimeMeter = false;
        // Starts true; each of the three answerType branches below overwrites it.
        isCorrect = true;
        string sliderValueString = sliderValue.ToString();
        string knobValueString = knobValue.ToString();
        // Tens and ones digits are joined as text, so minute10 = 0 and minute1 = 2 give "02";
        // int.Parse then yields 2 for the comparison while the two-digit text goes into
        // userAnswerString.
        string minuteString = minute10Value.ToString() + minute1Value;
        string secondString = second10Value.ToString() + second1Value;
        if (answerType == "E")
        {
            userAnswerString = sliderValueString + " energy";
            TweenAlpha.Begin(sliderObjectsPanel, 0.2f, 0f);
            if (sliderValue == answerSliderValue)
            {
                isCorrect = true;
            }
            else
            {
                isCorrect = false;
            }
        }
        else if (answerType == "T")
        {
            userAnswerString = (minuteString + " minute and " + secondString + " second");
            TweenAlpha.Begin(timeObjectsPanel, 0.2f, 0f);
            // Both parts must match. For an answer of 140 seconds the player must set 02:20; 01:80
            // cannot be entered because second10 stops at 5.
            if (int.Parse(minuteString) == answerMinuteValue && int.Parse(secondString) == answerSecondValue)
            {
                isCorrect = true;
            }
            else
            {
                isCorrect = false;
            }
        }
        else if (answerType == "F")
        {
            userAnswerString = knobValueString + " fuel";
            TweenAlpha.Begin(knobObjectsPanel, 0.2f, 0f);
            if (knobValue == answerKnobValue)
            {
                isCorrect = true;
            }
            else
            {
                isCorrect = false;
            }
        }
        Debug.Log("check user answer: " + userAnswerString);
        // Statuses other than game and tutorial evaluate the answer but start no animation.
        if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            RunSubmittingAnswer();
        }
        else if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            RunSubmittingAnswerForTutorial();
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

    /// <summary>
    /// Moving on rebuilds the scene through InitializeQuestion; there is no separate transition.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    /// <summary>
    /// Fills five fixed tutorial questions using the long answer_type names, which
    /// SetUpQuestionDetail also accepts. Each answer follows from rate and target: 28 km at 14 km
    /// per fuel is 2 fuel; 42 km at 3 km per energy is 14 energy; 18 km at 6 km per 4 s is 3 × 4 =
    /// 12 s; 49 energy at 7 per 20 s is 7 × 20 = 140 s; 45 energy at 9 per 20 s is 5 × 20 = 100 s.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P216>();
        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question_rate = "14 km/fuel";
        dummyQuestion1.question_target = "28 km";
        dummyQuestion1.answer = "2";
        dummyQuestion1.answer_type = "fuel";
        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question_rate = "3 km/energy";
        dummyQuestion2.question_target = "42 km";
        dummyQuestion2.answer = "14";
        dummyQuestion2.answer_type = "energy";
        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question_rate = "6 km/4 sec";
        dummyQuestion3.question_target = "18 km";
        dummyQuestion3.answer = "12";
        dummyQuestion3.answer_type = "time";
        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question_rate = "7 energy/20 sec";
        dummyQuestion4.question_target = "49 energy";
        dummyQuestion4.answer = "140";
        dummyQuestion4.answer_type = "time";
        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.question_rate = "9 energy/20 sec";
        dummyQuestion5.question_target = "45 energy";
        dummyQuestion5.answer = "100";
        dummyQuestion5.answer_type = "time";
        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    /// <summary>
    /// Per-frame polling for the two continuous inputs and the idle hint timer. The knob branch
    /// runs only while the fuel panel is open, the slider branch only while the energy panel is
    /// open, and the countdown only while armed. The time meter needs no polling because its
    /// buttons update their values directly.
    /// </summary>
    private void Update()
    {
        if (isOnKnob)
        {
            if (isPressingKnob)
            {
                // A drag starts only on the frame the button goes down while the knob reports a
                // press, and the knob's screen centre is fixed for the whole drag.
                if (Input.GetMouseButtonDown(0))
                {
                    screenPosition = UICamera.mainCamera.WorldToScreenPoint(knobObject.transform.position);
                    Vector3 mousePos = Input.mousePosition - screenPosition;
                    // The offset is the angle between the knob's current facing and the press
                    // point, in degrees; adding it back while dragging keeps
                    // the knob from snapping so its right edge points at the cursor.
                    angleOffset = (Mathf.Atan2(knobObject.transform.right.y, knobObject.transform.right.x) - Mathf.Atan2(mousePos.y, mousePos.x)) * Mathf.Rad2Deg;
                    isDraggingKnob = true;
                }
                if (Input.GetMouseButton(0) && isDraggingKnob)
                {
                    Vector3 mousePos = Input.mousePosition - screenPosition;
                    // Pointer angle around the knob centre in degrees, from -180 to 180.
                    float angle = Mathf.Atan2(mousePos.y, mousePos.x) * Mathf.Rad2Deg;
                    knobObject.transform.eulerAngles = new Vector3(0f, 0f, angle + angleOffset);
                    // eulerAngles.z reads back in 0 to 360, so z / 360 × 31 truncates to 0..30 and
                    // the subtraction flips the direction. z = 0 gives 30, z = 180 gives (int)15.5
                    // = 15, and z = 350 gives (int)30.1 = 30, which becomes 0. Turning
                    // counter-clockwise lowers the value.
                    knobValue = Mathf.Abs((int)(knobObject.transform.eulerAngles.z / 360f * 31f) - 30);
                }
            }
            // The label refreshes every frame while the knob panel is open, not only while
            // dragging.
            angleString = knobValue.ToString();
            knobValueLabelClass.text = angleString;
        }
        if (isOnSlider)
        {
            Vector3 localPosition = sliderThumbObject.transform.localPosition;
            // The thumb is held within ±370 local units on x before the slider value is read.
            localPosition.x = Mathf.Clamp(localPosition.x, -370f, 370f);
            sliderThumbObject.transform.localPosition = localPosition;
            // Truncation means the value reaches 30 only at the slider's very end: 0.5 gives 15,
            // 0.99 gives 29.
            sliderValue = (int)(sliderObject.GetComponent<UISlider>().value * 30f);
            sliderValueLabelObject.GetComponent<UILabel>().text = sliderValue.ToString();
        }
        if (isButtonTScaleCountdowning)
        {
            // Counts real frame time. Once buttonTimer seconds pass, the flag is cleared so the
            // pulse starts once, and the coroutine re-arms it when done.
            buttonCountdown -= Time.deltaTime;
            if (buttonCountdown <= 0f)
            {
                isButtonTScaleCountdowning = false;
                StartCoroutine(StartResourceButtonTScaleAnimation());
            }
        }
    }

    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }

    /// <summary>
    /// Reset only clears the answer text; input values and panels are left as they are.
    /// </summary>
    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        ResetQuestion();
    }

    /// <summary>
    /// Choosing the energy resource. On a match the slider panel opens with its thumb interactive,
    /// the halo and submit button appear, and every bulb turns to the correct sprite. The other two
    /// resource buttons are disabled and greyed to 80/255 so the choice is fixed. Otherwise the
    /// press counts as a wrong attempt. The click sound plays either way.
    /// </summary>
    public void OnClickEnergySliderButton()
    {
        sfxAudioSource.PlayOneShot(buttonPressedAudio);
        if (answerType == "E")
        {
            OffAllAnswerInputPanel();
            isOnSlider = true;
            sliderThumbObject.GetComponent<BoxCollider2D>().enabled = true;
            sliderObjectsPanel.SetActive(value: true);
            TweenAlpha.Begin(sliderObjectsPanel, 0.2f, 1f);
            StartCoroutine(OnOffHaloLightAndSubmitButtonAnimation(isOn: true));
            for (int i = 0; i < lightBulbSpriteClassArray.Length; i++)
            {
                lightBulbSpriteClassArray[i].sprite2D = correctLightBulbSprite;
            }
            timeButtonColliderClass.enabled = false;
            fuelButtonColliderClass.enabled = false;
            timeButtonSpriteClass.color = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1f);
            fuelButtonSpriteClass.color = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1f);
        }
        else
        {
            Debug.Log("answer is not energy type");
            Add1TotalAttemptChooseUI();
        }
    }

    /// <summary>
    /// Same flow as the energy button, for the time meter: on a match all eight digit buttons
    /// become clickable and the energy and fuel buttons are locked; on a mismatch an attempt is
    /// counted.
    /// </summary>
    public void OnClickTimeMeterButton()
    {
        sfxAudioSource.PlayOneShot(buttonPressedAudio);
        if (answerType == "T")
        {
            OffAllAnswerInputPanel();
            isOnTimeMeter = true;
            minute1UpButtonObject.GetComponent<BoxCollider2D>().enabled = true;
            minute1DownButtonObject.GetComponent<BoxCollider2D>().enabled = true;
            minute10UpButtonObject.GetComponent<BoxCollider2D>().enabled = true;
            minute10DownButtonObject.GetComponent<BoxCollider2D>().enabled = true;
            second1UpButtonObject.GetComponent<BoxCollider2D>().enabled = true;
            second1DownButtonObject.GetComponent<BoxCollider2D>().enabled = true;
            second10UpButtonObject.GetComponent<BoxCollider2D>().enabled = true;
            second10DownButtonObject.GetComponent<BoxCollider2D>().enabled = true;
            timeObjectsPanel.SetActive(value: true);
            TweenAlpha.Begin(timeObjectsPanel, 0.2f, 1f);
            StartCoroutine(OnOffHaloLightAndSubmitButtonAnimation(isOn: true));
            for (int i = 0; i < lightBulbSpriteClassArray.Length; i++)
            {
                lightBulbSpriteClassArray[i].sprite2D = correctLightBulbSprite;
            }
            energyButtonColliderClass.enabled = false;
            fuelButtonColliderClass.enabled = false;
            energyButtonSpriteClass.color = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1f);
            fuelButtonSpriteClass.color = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1f);
        }
        else
        {
            Debug.Log("answer is not time type");
            Add1TotalAttemptChooseUI();
        }
    }

    /// <summary>
    /// Same flow for the fuel knob: on a match the knob's circle collider is enabled so it can be
    /// grabbed, and the time and energy buttons are locked.
    /// </summary>
    public void OnClickFuelKnobButton()
    {
        sfxAudioSource.PlayOneShot(buttonPressedAudio);
        if (answerType == "F")
        {
            OffAllAnswerInputPanel();
            isOnKnob = true;
            knobObject.GetComponent<CircleCollider2D>().enabled = true;
            knobObjectsPanel.SetActive(value: true);
            TweenAlpha.Begin(knobObjectsPanel, 0.2f, 1f);
            StartCoroutine(OnOffHaloLightAndSubmitButtonAnimation(isOn: true));
            for (int i = 0; i < lightBulbSpriteClassArray.Length; i++)
            {
                lightBulbSpriteClassArray[i].sprite2D = correctLightBulbSprite;
            }
            timeButtonColliderClass.enabled = false;
            energyButtonColliderClass.enabled = false;
            timeButtonSpriteClass.color = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1f);
            energyButtonSpriteClass.color = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1f);
        }
        else
        {
            Debug.Log("answer is not fuel type");
            Add1TotalAttemptChooseUI();
        }
    }

    /// <summary>
    /// Ones digit of minutes, wrapping 9 to 0.
    /// </summary>
    public void OnClickAddMinute1Button()
    {
        minute1Value++;
        if (minute1Value > 9)
        {
            minute1Value = 0;
        }
        minute1ValueLabelObject.GetComponent<UILabel>().text = minute1Value.ToString();
    }

    /// <summary>
    /// Tens digit of minutes, wrapping 5 to 0 so minutes never exceed 59.
    /// </summary>
    public void OnClickAddMinute10Button()
    {
        minute10Value++;
        if (minute10Value > 5)
        {
            minute10Value = 0;
        }
        minute10ValueLabelObject.GetComponent<UILabel>().text = minute10Value.ToString();
    }

    /// <summary>
    /// Wraps 0 to 9.
    /// </summary>
    public void OnClickMinusMinute1Button()
    {
        minute1Value--;
        if (minute1Value < 0)
        {
            minute1Value = 9;
        }
        minute1ValueLabelObject.GetComponent<UILabel>().text = minute1Value.ToString();
    }

    /// <summary>
    /// Wraps 0 to 5.
    /// </summary>
    public void OnClickMinusMinute10Button()
    {
        minute10Value--;
        if (minute10Value < 0)
        {
            minute10Value = 5;
        }
        minute10ValueLabelObject.GetComponent<UILabel>().text = minute10Value.ToString();
    }

    /// <summary>
    /// Ones digit of seconds, wrapping 9 to 0.
    /// </summary>
    public void OnClickAddSecond1Button()
    {
        second1Value++;
        if (second1Value > 9)
        {
            second1Value = 0;
        }
        second1ValueLabelObject.GetComponent<UILabel>().text = second1Value.ToString();
    }

    /// <summary>
    /// Tens digit of seconds, wrapping 5 to 0 so seconds never exceed 59.
    /// </summary>
    public void OnClickAddSecond10Button()
    {
        second10Value++;
        if (second10Value > 5)
        {
            second10Value = 0;
        }
        second10ValueLabelObject.GetComponent<UILabel>().text = second10Value.ToString();
    }

    /// <summary>
    /// Wraps 0 to 9.
    /// </summary>
    public void OnClickMinusSecond1Button()
    {
        second1Value--;
        if (second1Value < 0)
        {
            second1Value = 9;
        }
        second1ValueLabelObject.GetComponent<UILabel>().text = second1Value.ToString();
    }

    /// <summary>
    /// Wraps 0 to 5.
    /// </summary>
    public void OnClickMinusSecond10Button()
    {
        second10Value--;
        if (second10Value < 0)
        {
            second10Value = 5;
        }
        second10ValueLabelObject.GetComponent<UILabel>().text = second10Value.ToString();
    }

    /// <summary>
    /// The press and release callbacks bracket the knob touch; Update needs isPressingKnob true on
    /// the mouse-down frame to start a drag.
    /// </summary>
    public void OnPressingKnobButton()
    {
        isPressingKnob = true;
    }

    public void OnReleasingKnobButton()
    {
        isPressingKnob = false;
    }

    /// <summary>
    /// useDummyData must be set before GetCurrentQuestion, which reads it to choose the source
    /// list.
    /// </summary>
    private void SetUpDummyQuestion()
    {
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    /// <summary>
    /// Real questions clear useDummyData first so GetCurrentQuestion reads the JSON data.
    /// </summary>
    private void SetUpRealQuestion()
    {
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    /// <summary>
    /// Writes the question text, picks the icon, and derives the expected answer from answer_type
    /// and answer. It also fills the answer-display widgets shown after a wrong answer. answer must
    /// be an integer string, since int.Parse throws otherwise.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        Debug.Log("question: " + currentQuestionClass.question_rate + ", answer type: " + currentQuestionClass.answer_type);
        string in_stringToLocalize = currentQuestionClass.question_rate;
        string in_stringToLocalize2 = currentQuestionClass.question_target;
        // The needed line is always blank; only rate and target are shown.
        SetUpQuestionLabel(in_stringToLocalize, in_stringToLocalize2, string.Empty);
        questionIconSpriteObject.SetActive(value: true);
        if (currentQuestionClass.answer_type == "E" || currentQuestionClass.answer_type == "energy")
        {
            answerType = "E";
            answerSliderValue = int.Parse(currentQuestionClass.answer);
            questionIconSpriteObject.GetComponent<UI2DSprite>().sprite2D = energySprite;
            answerSliderParent.SetActive(value: true);
            answerSliderValueLabelClass.text = currentQuestionClass.answer;
            // The answer display's slider position is answer / 30, the inverse of the live
            // slider's value × 30; "14" gives about 0.467.
            float value = float.Parse(currentQuestionClass.answer) / 30f;
            answerSliderClass.value = value;
        }
        else if (currentQuestionClass.answer_type == "T" || currentQuestionClass.answer_type == "time")
        {
            answerType = "T";
            int timeValue = int.Parse(currentQuestionClass.answer);
            questionIconSpriteObject.GetComponent<UI2DSprite>().sprite2D = timeSprite;
            // Total seconds are split into minutes and seconds: 140 gives 2 and 20, 100 gives 1
            // and 40, 12 gives 0 and 12. The under-60 branch gives the same result as the general
            // one.
            if (timeValue < 60)
            {
                answerMinuteValue = 0;
                answerSecondValue = timeValue;
            }
            else
            {
                answerMinuteValue = timeValue / 60;
                answerSecondValue = timeValue % 60;
            }
            answerTimerParent.SetActive(value: true);
            char[] minuteDigits = answerMinuteValue.ToString().ToCharArray();
            char[] secondDigits = answerSecondValue.ToString().ToCharArray();
            Debug.Log("show timer min: " + answerMinuteValue + ", sec: " + answerSecondValue);
            // The answer display has two digit labels each for minutes and seconds; a one-digit
            // value gets a leading "0", so 2 minutes shows 0 and 2.
            if (minuteDigits.Length == 2)
            {
                answerMinute1ValueLabelClass.text = minuteDigits[1].ToString();
                answerMinute10ValueLabelClass.text = minuteDigits[0].ToString();
            }
            else if (minuteDigits.Length == 1)
            {
                answerMinute1ValueLabelClass.text = minuteDigits[0].ToString();
                answerMinute10ValueLabelClass.text = "0";
            }
            else if (minuteDigits.Length == 0)
            {
                answerMinute1ValueLabelClass.text = "0";
                answerMinute10ValueLabelClass.text = "0";
            }
            if (secondDigits.Length == 2)
            {
                answerSecond1ValueLabelClass.text = secondDigits[1].ToString();
                answerSecond10ValueLabelClass.text = secondDigits[0].ToString();
            }
            else if (secondDigits.Length == 1)
            {
                answerSecond1ValueLabelClass.text = secondDigits[0].ToString();
                answerSecond10ValueLabelClass.text = "0";
            }
            else if (secondDigits.Length == 0)
            {
                answerSecond1ValueLabelClass.text = "0";
                answerSecond10ValueLabelClass.text = "0";
            }
        }
        else if (currentQuestionClass.answer_type == "F" || currentQuestionClass.answer_type == "fuel")
        {
            answerType = "F";
            answerKnobValue = int.Parse(currentQuestionClass.answer);
            questionIconSpriteObject.GetComponent<UI2DSprite>().sprite2D = fuelSprite;
            answerKnobParent.SetActive(value: true);
            answerKnobValueLabelClass.text = currentQuestionClass.answer;
        }
        questionIconSpriteObject.GetComponent<UI2DSprite>().MakePixelPerfect();
        // Difficulty 5 hides the icon, and OnOffButtons enables all three resource buttons at that
        // level, so the type has to be inferred from the text.
        if (ReturnCurrentDifficulty() == 5)
        {
            questionIconSpriteObject.SetActive(value: false);
        }
    }

    /// <summary>
    /// Localized rate and target go to both the live question labels and the answer display, so the
    /// reveal after a wrong answer shows the same text.
    /// </summary>
    private void SetUpQuestionLabel(string in_questionRateString, string in_questionTargetString, string in_questionNeededString)
    {
        string questionRateString = LocalizeQuestionString(in_questionRateString);
        string questionTargetString = LocalizeQuestionString(in_questionTargetString);
        questionRateLabelObject.GetComponent<UILabel>().text = questionRateString;
        questionTargetLabelObject.GetComponent<UILabel>().text = questionTargetString;
        questionNeededLabelObject.GetComponent<UILabel>().text = in_questionNeededString;
        answerRateLabelClass.text = questionRateString;
        answerTargetLabelClass.text = questionTargetString;
    }

    /// <summary>
    /// Swaps the words energy and fuel for their localized forms, leaving numbers and units such as
    /// km and sec untouched; for "7 energy/20 sec" only energy is replaced. The Contains checks
    /// test the original string, and each Replace covers every occurrence.
    /// </summary>
    private string LocalizeQuestionString(string in_stringToLocalize)
    {
        string localizedString = in_stringToLocalize;
        if (in_stringToLocalize.Contains("energy"))
        {
            string energyString = GameSetting.GetLocalizedString("energy");
            localizedString = localizedString.Replace("energy", energyString);
        }
        if (in_stringToLocalize.Contains("fuel"))
        {
            string fuelString = GameSetting.GetLocalizedString("fuel");
            localizedString = localizedString.Replace("fuel", fuelString);
        }
        return localizedString;
    }

    /// <summary>
    /// Records one wrong resource choice: the bulb at the current count turns wrong, a half-second
    /// red alert plays, and the count rises. From zero, presses mark bulbs 0, 1 and 2, and the
    /// third press brings the count to 3 and submits the answer at once. Further calls do nothing
    /// because of the guard.
    /// </summary>
    private void Add1TotalAttemptChooseUI()
    {
        if (totalAttemptChooseUI < 3)
        {
            lightBulbSpriteClassArray[totalAttemptChooseUI].sprite2D = wrongLightBulbSprite;
            StartCoroutine(StartRedAlertAnimation(0.5f));
            totalAttemptChooseUI++;
            if (totalAttemptChooseUI == 3)
            {
                OnAnswerSubmitted();
            }
        }
    }

    /// <summary>
    /// Returns all per-question state to its start so values from the previous question cannot leak
    /// into the next comparison. Values and labels go to zero in white with colour tweens stopped,
    /// and the knob rotation is cleared. Bulbs, attempts, panels, particles and planets are reset.
    /// The hint pulse is disarmed with its countdown reloaded, and the black cover is raised at
    /// full scale for the reveal.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        answerKnobValue = 0;
        answerMinuteValue = 0;
        answerSecondValue = 0;
        answerSliderValue = 0;
        answerKnobParent.SetActive(value: false);
        answerTimerParent.SetActive(value: false);
        answerSliderParent.SetActive(value: false);
        knobObject.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        knobValue = 0;
        knobValueTColor.enabled = false;
        knobValueLabelClass.text = "0";
        knobValueLabelClass.color = Color.white;
        minute1Value = 0;
        minute10Value = 0;
        second1Value = 0;
        second10Value = 0;
        minute1ValueTColor.enabled = false;
        minute10ValueTColor.enabled = false;
        second1ValueTColor.enabled = false;
        second10ValueTColor.enabled = false;
        minute1ValueLabelClass.text = "0";
        minute10ValueLabelClass.text = "0";
        second1ValueLabelClass.text = "0";
        second10ValueLabelClass.text = "0";
        minute1ValueLabelClass.color = Color.white;
        minute10ValueLabelClass.color = Color.white;
        second1ValueLabelClass.color = Color.white;
        second10ValueLabelClass.color = Color.white;
        sliderValue = 0;
        sliderObject.GetComponent<UISlider>().value = 0f;
        sliderValueTColor.enabled = false;
        sliderValueLabelClass.text = "0";
        sliderValueLabelClass.color = Color.white;
        totalAttemptChooseUI = 0;
        for (int i = 0; i < lightBulbSpriteClassArray.Length; i++)
        {
            lightBulbSpriteClassArray[i].sprite2D = normalLightBulbSprite;
        }
        OffAllAnswerInputPanel();
        portalParticle.SetActive(value: false);
        for (int j = 0; j < normalSpeedParticleArray.Length; j++)
        {
            normalSpeedParticleArray[j].SetActive(value: true);
            highSpeedParticleArray[j].SetActive(value: false);
        }
        buttonCountdown = buttonTimer;
        isButtonTScaleCountdowning = false;
        homePlanetObject.SetActive(value: false);
        wrongPlanetObject.SetActive(value: false);
        homePlanetObject.transform.localScale = Vector3.zero;
        wrongPlanetObject.transform.localScale = Vector3.zero;
        // The wrong planet is tweened away to y 2000 after a wrong answer, so its starting
        // position is restored here.
        wrongPlanetObject.transform.localPosition = new Vector3(0f, -50f, 0f);
        StartCoroutine(OnOffHaloLightAndSubmitButtonAnimation(isOn: false));
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(value: true);
    }

    private void ResetQuestion()
    {
        userAnswerString = string.Empty;
    }

    /// <summary>
    /// Clears the answer and brings the resource buttons back, which in tutorial status enables
    /// only fuel.
    /// </summary>
    private void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
        OnOffButtons(isOn: true);
    }

    /// <summary>
    /// Shows the three resource buttons and chooses which are clickable, or hides them all. The
    /// tutorial enables fuel only, with the submit button visible and opaque. In play the enabled
    /// set grows with difficulty: 1 to 3 enable only the correct button, 4 adds one other (E with
    /// F, T with E, F with T), and 5 enables all three. The submit button is shown, but its
    /// collider stays off until a correct panel opens.
    /// </summary>
    private void OnOffButtons(bool isOn)
    {
        if (isOn)
        {
            energyButtonObject.SetActive(value: true);
            timeButtonObject.SetActive(value: true);
            fuelButtonObject.SetActive(value: true);
            if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
            {
                OnOffUserInputButton(isEnergyOn: false, isTimeOn: false, isFuelOn: true);
                submitButtonObject.SetActive(value: true);
                submitButtonObject.GetComponent<UIWidget>().alpha = 1f;
            }
            else
            {
                string difficulty = ReturnCurrentDifficulty().ToString();
                Debug.Log("on off buttons: " + difficulty);
                // The difficulty is switched on as text; values outside 1 to 5 match no case and
                // leave the resource buttons' states unchanged.
                switch (difficulty)
                {
                    case "1":
                    case "2":
                    case "3":
                        if (answerType == "E")
                        {
                            OnOffUserInputButton(isEnergyOn: true, isTimeOn: false, isFuelOn: false);
                        }
                        if (answerType == "T")
                        {
                            OnOffUserInputButton(isEnergyOn: false, isTimeOn: true, isFuelOn: false);
                        }
                        if (answerType == "F")
                        {
                            OnOffUserInputButton(isEnergyOn: false, isTimeOn: false, isFuelOn: true);
                        }
                        break;
                    case "4":
                        if (answerType == "E")
                        {
                            OnOffUserInputButton(isEnergyOn: true, isTimeOn: false, isFuelOn: true);
                        }
                        if (answerType == "T")
                        {
                            OnOffUserInputButton(isEnergyOn: true, isTimeOn: true, isFuelOn: false);
                        }
                        if (answerType == "F")
                        {
                            OnOffUserInputButton(isEnergyOn: false, isTimeOn: true, isFuelOn: true);
                        }
                        break;
                    case "5":
                        OnOffUserInputButton(isEnergyOn: true, isTimeOn: true, isFuelOn: true);
                        break;
                }
                // OnOffHaloLightAndSubmitButtonAnimation turns this collider back on when the
                // matching panel opens.
                submitButtonObject.GetComponent<BoxCollider2D>().enabled = false;
                submitButtonObject.SetActive(value: true);
            }
        }
        else if (!isOn)
        {
            OnOffUserInputButton(isEnergyOn: false, isTimeOn: false, isFuelOn: false);
            submitButtonObject.SetActive(value: false);
        }
    }

    /// <summary>
    /// Starts from all buttons disabled and greyed (80/255 per channel, about 31%), then enables
    /// and whitens only the requested ones. The enabled colliders are also what
    /// StartResourceButtonTScaleAnimation checks to decide which buttons pulse.
    /// </summary>
    private void OnOffUserInputButton(bool isEnergyOn, bool isTimeOn, bool isFuelOn)
    {
        Debug.Log("isEnergyOn: " + isEnergyOn + ", isTimeOn: " + isTimeOn + ", isFuelOn: " + isFuelOn);
        energyButtonColliderClass.enabled = false;
        timeButtonColliderClass.enabled = false;
        fuelButtonColliderClass.enabled = false;
        energyButtonSpriteClass.color = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1f);
        timeButtonSpriteClass.color = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1f);
        fuelButtonSpriteClass.color = new Color(80f / 255f, 80f / 255f, 80f / 255f, 1f);
        if (isEnergyOn)
        {
            energyButtonColliderClass.enabled = true;
            energyButtonSpriteClass.color = Color.white;
        }
        if (isTimeOn)
        {
            timeButtonColliderClass.enabled = true;
            timeButtonSpriteClass.color = Color.white;
        }
        if (isFuelOn)
        {
            fuelButtonColliderClass.enabled = true;
            fuelButtonSpriteClass.color = Color.white;
        }
    }

    /// <summary>
    /// Closes all three panels. Flags go off so Update stops reading, objects go inactive, and
    /// alpha is zeroed so the next TweenAlpha fades in from transparent. Every input collider is
    /// disabled.
    /// </summary>
    private void OffAllAnswerInputPanel()
    {
        isOnKnob = false;
        isOnSlider = false;
        isOnTimeMeter = false;
        knobObjectsPanel.SetActive(value: false);
        timeObjectsPanel.SetActive(value: false);
        sliderObjectsPanel.SetActive(value: false);
        knobObjectsPanel.GetComponent<UIPanel>().alpha = 0f;
        timeObjectsPanel.GetComponent<UIPanel>().alpha = 0f;
        sliderObjectsPanel.GetComponent<UIPanel>().alpha = 0f;
        knobObject.GetComponent<CircleCollider2D>().enabled = false;
        minute1UpButtonObject.GetComponent<BoxCollider2D>().enabled = false;
        minute1DownButtonObject.GetComponent<BoxCollider2D>().enabled = false;
        minute10UpButtonObject.GetComponent<BoxCollider2D>().enabled = false;
        minute10DownButtonObject.GetComponent<BoxCollider2D>().enabled = false;
        second1UpButtonObject.GetComponent<BoxCollider2D>().enabled = false;
        second1DownButtonObject.GetComponent<BoxCollider2D>().enabled = false;
        second10UpButtonObject.GetComponent<BoxCollider2D>().enabled = false;
        second10DownButtonObject.GetComponent<BoxCollider2D>().enabled = false;
        sliderThumbObject.GetComponent<BoxCollider2D>().enabled = false;
    }

    /// <summary>
    /// Normal mode parses the player's difficulty string, adaptive mode asks the manager, and any
    /// other mode falls back to 1.
    /// </summary>
    private int ReturnCurrentDifficulty()
    {
        if (GameSetting.IsNormalGameMode())
        {
            return int.Parse(GetPlayerCurrentDifficulty());
        }
        if (GameSetting.IsAdaptiveLearningMode())
        {
            return AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
        }
        return 1;
    }

    /// <summary>
    /// Shows the red alert with its sound for in_duration seconds. Runs can overlap, and each hides
    /// the alert when its own wait ends.
    /// </summary>
    private IEnumerator StartRedAlertAnimation(float in_duration)
    {
        sfxAudioSource.PlayOneShot(alertAudio);
        redAlertObject.SetActive(value: true);
        yield return new WaitForSeconds(in_duration);
        redAlertObject.SetActive(value: false);
    }

    /// <summary>
    /// Fades the halo and submit button together over 0.2 s. The submit collider switches to the
    /// target state at once, so the button is clickable only while a panel is open. Showing also
    /// sets the alpha to 1 immediately.
    /// </summary>
    private IEnumerator OnOffHaloLightAndSubmitButtonAnimation(bool isOn)
    {
        Debug.Log("On off halo light and submit button");
        if (isOn)
        {
            TweenAlpha.Begin(haloLightObject, 0.2f, 1f);
            TweenAlpha.Begin(submitButtonObject, 0.2f, 1f);
            submitButtonObject.GetComponent<BoxCollider2D>().enabled = true;
            submitButtonObject.GetComponent<UIWidget>().alpha = 1f;
        }
        else
        {
            TweenAlpha.Begin(haloLightObject, 0.2f, 0f);
            TweenAlpha.Begin(submitButtonObject, 0.2f, 0f);
            submitButtonObject.GetComponent<BoxCollider2D>().enabled = false;
        }
        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// Pops the question icon to triple size over 0.5 s and back over the next 0.5 s.
    /// </summary>
    private IEnumerator StartScalingQuestionIconAnimation()
    {
        questionIconSpriteObject.transform.localScale = Vector3.one;
        TweenScale.Begin(questionIconSpriteObject, 0.5f, new Vector3(3f, 3f, 3f));
        yield return new WaitForSeconds(0.5f);
        TweenScale.Begin(questionIconSpriteObject, 0.5f, Vector3.one);
    }

    /// <summary>
    /// One hint cycle: each enabled resource button, in energy, time, fuel order, grows to 1.1× and
    /// back, taking 0.8 s. A 2 s pause follows, then the countdown is reloaded and re-armed. With
    /// one button enabled, pulses start about 0.8 + 2 + 1 = 3.8 s apart.
    /// </summary>
    private IEnumerator StartResourceButtonTScaleAnimation()
    {
        if (energyButtonColliderClass.enabled)
        {
            TweenScale.Begin(energyButtonObject, 0.3f, new Vector3(1.1f, 1.1f, 1f)).method = UITweener.Method.EaseInOut;
            yield return new WaitForSeconds(0.3f);
            TweenScale.Begin(energyButtonObject, 0.3f, Vector3.one).method = UITweener.Method.EaseInOut;
            yield return new WaitForSeconds(0.5f);
        }
        if (timeButtonColliderClass.enabled)
        {
            TweenScale.Begin(timeButtonObject, 0.3f, new Vector3(1.1f, 1.1f, 1f)).method = UITweener.Method.EaseInOut;
            yield return new WaitForSeconds(0.3f);
            TweenScale.Begin(timeButtonObject, 0.3f, Vector3.one).method = UITweener.Method.EaseInOut;
            yield return new WaitForSeconds(0.5f);
        }
        if (fuelButtonColliderClass.enabled)
        {
            TweenScale.Begin(fuelButtonObject, 0.3f, new Vector3(1.1f, 1.1f, 1f)).method = UITweener.Method.EaseInOut;
            yield return new WaitForSeconds(0.3f);
            TweenScale.Begin(fuelButtonObject, 0.3f, Vector3.one).method = UITweener.Method.EaseInOut;
            yield return new WaitForSeconds(0.5f);
        }
        yield return new WaitForSeconds(2f);
        buttonCountdown = buttonTimer;
        isButtonTScaleCountdowning = true;
    }

    /// <summary>
    /// The tutorial reveal only shrinks the cover; resource buttons and the hint pulse are left off
    /// here.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0f, 0f, 0f));
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// The tutorial submission hides the halo and submit button but records no answer and does not
    /// advance.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");
        StartCoroutine(OnOffHaloLightAndSubmitButtonAnimation(isOn: false));
        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Game reveal: after 0.2 s the cover shrinks over 0.3 s, then the icon pops and the resource
    /// buttons are enabled. Only then is the adaptive manager told the question is ready. After
    /// another 0.5 s the hint pulse and the idle scale script start.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(StartScalingQuestionIconAnimation());
        OnOffButtons(isOn: true);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
        yield return new WaitForSeconds(0.5f);
        isButtonTScaleCountdowning = true;
        base.gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(in_isOn: true);
    }

    /// <summary>
    /// Full submit sequence for a real question, timed by yields. Both outcomes start with a 2 s
    /// boost. A correct answer grows the home planet, restores cruise particles, counts the correct
    /// answer and shows success. A wrong answer shows the wrong planet with a 3 s alert, throws it
    /// off screen, shows the failure, then shows the correct-answer panel for 3 s. Afterwards the
    /// answer is recorded, the cover closes and the progress bar updates.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + userAnswerString);
        JsonAnswer userAnswer = new JsonAnswer();
        StartCoroutine(OnOffHaloLightAndSubmitButtonAnimation(isOn: false));
        sfxAudioSource.PlayOneShot(speedUpAudio);
        portalParticle.SetActive(value: true);
        portalParticle.GetComponent<ParticleSystem>().Play();
        for (int i = 0; i < normalSpeedParticleArray.Length; i++)
        {
            normalSpeedParticleArray[i].SetActive(value: false);
            highSpeedParticleArray[i].SetActive(value: true);
            highSpeedParticleArray[i].GetComponent<ParticleSystem>().Play();
        }
        yield return new WaitForSeconds(2f);
        sfxAudioSource.PlayOneShot(speedDownAudio1);
        sfxAudioSource.PlayOneShot(speedDownAudio2);
        if (isCorrect)
        {
            homePlanetObject.SetActive(value: true);
            TweenScale.Begin(homePlanetObject, 2f, Vector3.one);
            yield return new WaitForSeconds(1f);
            for (int j = 0; j < normalSpeedParticleArray.Length; j++)
            {
                normalSpeedParticleArray[j].SetActive(value: true);
                normalSpeedParticleArray[j].GetComponent<ParticleSystem>().Play();
                highSpeedParticleArray[j].GetComponent<ParticleSystem>().Stop();
            }
            yield return new WaitForSeconds(0.5f);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            wrongPlanetObject.SetActive(value: true);
            TweenScale.Begin(wrongPlanetObject, 0.5f, Vector3.one);
            sfxAudioSource.PlayOneShot(monsterRoarAudio);
            StartCoroutine(StartRedAlertAnimation(3f));
            yield return new WaitForSeconds(2f);
            for (int k = 0; k < normalSpeedParticleArray.Length; k++)
            {
                normalSpeedParticleArray[k].SetActive(value: true);
                normalSpeedParticleArray[k].GetComponent<ParticleSystem>().Play();
                highSpeedParticleArray[k].GetComponent<ParticleSystem>().Stop();
            }
            TweenPosition.Begin(wrongPlanetObject, 0.2f, new Vector3(0f, 2000f, 0f)).method = UITweener.Method.EaseOut;
            OffAllAnswerInputPanel();
            yield return new WaitForSeconds(0.5f);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            userAnswer.correct = "0";
            ShowWrong();
            yield return new WaitForSeconds(1.5f);
            TweenAlpha.Begin(sliderObjectsPanel, 0.1f, 0f);
            TweenAlpha.Begin(timeObjectsPanel, 0.1f, 0f);
            TweenAlpha.Begin(knobObjectsPanel, 0.1f, 0f);
            answerDisplayScript.PlayCorrectPanelIn();
            yield return new WaitForSeconds(3f);
            answerDisplayScript.PlayCorrectPanelOut();
        }
        yield return new WaitForSeconds(0.1f);
        // Normal mode waits a fixed 1.5 s; adaptive mode polls each frame until the manager's
        // feedback controller stops animating.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }
        // The answer is recorded only after the feedback wait, with the question id from
        // currentQuestionClass and the text built in OnAnswerSubmitted.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        Debug.Log("CHECK USERR ANSWER: " + userAnswer.answer);
        AddUserAnswerIntoList(userAnswer);
        yield return new WaitForSeconds(0.1f);
        blackCoverSpriteObject.SetActive(value: true);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);
        yield return new WaitForSeconds(0.3f);
        ownQuestionIndex++;
        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);
        // Only normal mode continues from here to scoring and the next question; in adaptive mode
        // the coroutine ends and the next question is left to the adaptive manager, which
        // SetUpGame wired to InitializeQuestion.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            // The score update is awaited before the game ends or moves on.
            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);
            // In accuracy mode, the first wrong answer resets the correct count and ends the game.
            if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                ResetUserCorrectCount();
                EndGame();
            }
            else
            {
                NextQuestion();
            }
        }
    }

    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }

    /// <summary>
    /// JSON root; data holds the question payload read in DeserializeObjectFromJson.
    /// </summary>
    public class JsonResponse_P216 : JsonResponse
    {
        public ResponseData_P216 data { get; set; }
    }

    /// <summary>
    /// questions is the flat list used in normal mode; all_questions groups questions by difficulty
    /// for adaptive mode.
    /// </summary>
    public class ResponseData_P216 : ResponseData
    {
        public List<ResponseQuestion_P216> questions { get; set; }

        public List<ResponseQuestion_P216_Question> all_questions { get; set; }
    }

    /// <summary>
    /// One difficulty group; difficulty must be an integer string, since DeserializeObjectFromJson
    /// parses it and GetQuestions matches it against an int's text.
    /// </summary>
    public class ResponseQuestion_P216_Question
    {
        public string difficulty { get; set; }

        public List<ResponseQuestion_P216> questions { get; set; }
    }

    /// <summary>
    /// One rate problem. answer_type may be the letter or the word (E/energy, T/time, F/fuel). The
    /// inherited answer is an integer string: an amount for energy and fuel, or total seconds for
    /// time.
    /// </summary>
    public class ResponseQuestion_P216 : ResponseQuestion
    {
        public string question_rate;

        public string question_target;

        public string answer_type;
    }
}
