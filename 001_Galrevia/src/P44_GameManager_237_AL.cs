using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game manager for this conversion game. It fills in the base class hooks for JSON parsing, game
/// setup, question start, answer submission and dummy data with the behaviour below, and keeps all
/// per-question table state in its own fields.
/// </summary>
public class P44_GameManager_237_AL : GameManager_ZapZapMath
{
    #region Json

    /// <summary>
    /// The new modifier hides the inherited data property with one typed as ResponseData_P237, so
    /// code holding this type reads questions and all_questions directly without casting.
    /// </summary>
    public class JsonResponse_P237 : JsonResponse
    {
        public new ResponseData_P237 data { get; set; }
    }

    public class ResponseData_P237 : ResponseData
    {
        /// <summary>
        /// Flat question list, read by the base class question index in normal game mode.
        /// </summary>
        public List<ResponseQuestion_P237> questions { get; set; }
        /// <summary>
        /// Questions grouped by difficulty for adaptive mode. DeserializeObjectFromJson counts each
        /// group, and GetQuestions searches the groups by difficulty string.
        /// </summary>
        public List<ResponseQuestion_P237_Question> all_questions { get; set; }
    }

    public class ResponseQuestion_P237_Question
    {
        /// <summary>
        /// Compared as text in GetQuestions and parsed with int.Parse in DeserializeObjectFromJson,
        /// so it must be a plain integer string such as "3" for both uses to agree.
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P237> questions { get; set; }
    }

    public class ResponseQuestion_P237 : ResponseQuestion
    {
        /// <summary>
        /// Each option is an "a=b" string like "3ft=36in". SetUpQuestionDetail splits it at '='
        /// into the left and right cell of one table row, so all three options need an '=' in them.
        /// </summary>
        public string answer_option_1 { get; set; }
        public string answer_option_2 { get; set; }
        public string answer_option_3 { get; set; }
    }

    /// <summary>
    /// Whole parsed response, set in DeserializeObjectFromJson and read by every real-question
    /// lookup and by GetQuestionResponseData.
    /// </summary>
    private JsonResponse_P237 questionData;
    /// <summary>
    /// Question now being played. SetUpDummyQuestion or SetUpRealQuestion replaces it, its strings
    /// feed SetUpQuestionDetail, and its id is what RunAnimationOfSubmittingAnswer records with the
    /// answer.
    /// </summary>
    private ResponseQuestion_P237 currentQuestionClass = new ResponseQuestion_P237();
    /// <summary>
    /// Five built-in questions, one per difficulty 1 to 5, built by GenerateDummyQuestions in
    /// OnStart. Tutorial questions always come from this list, indexed by the base class question
    /// index.
    /// </summary>
    private List<ResponseQuestion_P237> dummyQuestionList;
    #endregion
    /// <summary>
    /// Fixed instances reused on every GenerateDummyQuestions call, so a second call rewrites these
    /// same five objects and puts them into a new list rather than creating new questions.
    /// </summary>
    private ResponseQuestion_P237 dummyQuestion1 = new ResponseQuestion_P237();
    private ResponseQuestion_P237 dummyQuestion2 = new ResponseQuestion_P237();
    private ResponseQuestion_P237 dummyQuestion3 = new ResponseQuestion_P237();
    private ResponseQuestion_P237 dummyQuestion4 = new ResponseQuestion_P237();
    private ResponseQuestion_P237 dummyQuestion5 = new ResponseQuestion_P237();

    public bool isInteractiveTutorial;
    public bool isCorrect;
    public int currentQuestionId;
    /// <summary>
    /// Set to 0 in OnStart and raised by one per answer handled in RunAnimationOfSubmittingAnswer.
    /// It is kept apart from the base class question index, which GetCurrentQuestion uses instead.
    /// </summary>
    private int ownQuestionIndex;
    public bool isTutorialAnswered;
    /// <summary>
    /// Slot 1 and slot 2 answers joined by ", ", built in OnAnswerSubmitted for the log.
    /// ResetObjectsBeforeQuestion, ResetQuestion and ResetQuestionForTutorial all clear it.
    /// </summary>
    public string userAnswerString;
    public GameObject submitButtonObject;
    public GameObject questionObject1;
    public GameObject questionObject2;
    private P44_QuestionSlotScript_231_AL questionObject1Script;
    private P44_QuestionSlotScript_231_AL questionObject2Script;
    /// <summary>
    /// Local positions of each row of slot cells, captured in OnStart from the scene layout. The
    /// move-in tween returns rows to these, and their x values fix each column when rows are parked
    /// above or below the machine.
    /// </summary>
    private Vector3 initialQuestionObjectLeft1Position;
    private Vector3 initialQuestionObjectLeft2Position;
    private Vector3 initialQuestionObjectLeft3Position;
    private Vector3 initialQuestionObjectRight1Position;
    private Vector3 initialQuestionObjectRight2Position;
    private Vector3 initialQuestionObjectRight3Position;
    /// <summary>
    /// Three rows of the left column, index 0 being row 1. OnStart and the reset loops use this
    /// array's length to walk rightSlotObjectArray too, so both need three entries.
    /// </summary>
    public GameObject[] leftSlotObjectArray = new GameObject[3];
    public GameObject[] rightSlotObjectArray = new GameObject[3];
    /// <summary>
    /// The two cells the player must fill in this question, chosen by SetUpQuestionSlot. Depending
    /// on difficulty they can both be right cells, both left cells, or one of each.
    /// </summary>
    public GameObject slot1Object;
    public GameObject slot2Object;
    private P44_QuestionSlotScript_231_AL[] leftSlotScriptArray = new P44_QuestionSlotScript_231_AL[3];
    private P44_QuestionSlotScript_231_AL[] rightSlotScriptArray = new P44_QuestionSlotScript_231_AL[3];
    private P44_QuestionSlotScript_231_AL slot1ObjectScript, slot2ObjectScript;
    public string questionString, optionStringRow1, optionStringRow2, optionStringRow3;
    public string questionLeftString, questionRightString;
    /// <summary>
    /// Left and right halves of answer options 1 to 3 as written in the question data, before any
    /// difficulty setup moves them between columns.
    /// </summary>
    public string slotLeft1String, slotLeft2String, slotLeft3String;
    public string slotRight1String, slotRight2String, slotRight3String;
    /// <summary>
    /// Unit found in the left and right halves of the question itself, e.g. "ft" and "in" for
    /// "1ft=12in". Distractors and the recorded answer text use these two units.
    /// </summary>
    public string measurementType1;
    public string measurementType2;
    /// <summary>
    /// Number of measurementType2 units in one measurementType1 unit, from
    /// ReturnedMeasurementRatio. It is 0 for an unlisted pair, which turns every right-unit
    /// distractor into 0.
    /// </summary>
    public int measurementRatio;
    /// <summary>
    /// Case picked by the current SetUpDifficultyN method. At difficulty 1 and 2 it selects which
    /// row keeps its cell visible; at difficulty 3 to 5 it selects the row swap pattern.
    /// </summary>
    public int randomPairSlotID;
    /// <summary>
    /// Six option objects. Entries 0 and 1 carry the two correct answers set in SetUpQuestionSlot,
    /// and entries 2 to 5 get random distractors from RandomizeOptionValueAndSpriteType.
    /// </summary>
    public GameObject[] optionObjectArray = new GameObject[6];
    public GameObject optionObjectPositionArea;
    /// <summary>
    /// Six screen positions. Option i is placed at
    /// optionPositionObjectArray[randomArrangementArray[i]], so the options' screen order is set by
    /// that permutation.
    /// </summary>
    public GameObject[] optionPositionObjectArray = new GameObject[6];
    /// <summary>
    /// A permutation of 0 to 5 built by RandomizeOptionArrangement, so the two correct options land
    /// at random places among the six positions.
    /// </summary>
    public int[] randomArrangementArray = new int[6];
    public GameObject leftRowBeltObject;
    public GameObject rightRowBeltObject;
    public GameObject bottomRowBeltObject1;
    public GameObject bottomRowBeltObject2;
    public GameObject bottomRowBeltObject3;
    public GameObject bottomRowBeltObject4;
    public GameObject bottomRowBeltObject5;
    private UI2DSpriteAnimation leftRowBeltSpriteAnimationClass;
    private UI2DSpriteAnimation rightRowBeltSpriteAnimationClass;
    private UI2DSpriteAnimation bottomRowBelt1SpriteAnimationClass;
    private UI2DSpriteAnimation bottomRowBelt2SpriteAnimationClass;
    private UI2DSpriteAnimation bottomRowBelt3SpriteAnimationClass;
    private UI2DSpriteAnimation bottomRowBelt4SpriteAnimationClass;
    private UI2DSpriteAnimation bottomRowBelt5SpriteAnimationClass;
    public GameObject machineBottomPartObject;
    public GameObject leftDoorObject;
    public GameObject rightDoorObject;
    /// <summary>
    /// Four indicator lights. When the two slot results differ, OnAnswerSubmitted colours entries 0
    /// and 1 for slot 1 and entries 2 and 3 for slot 2.
    /// </summary>
    public GameObject[] lightIndicatorObjectArray = new GameObject[4];
    public GameObject lightGlow;
    /// <summary>
    /// Five dolls; RunAnimationOfSubmittingAnswer picks one at random with indices 0 to 4 for each
    /// answer's feedback.
    /// </summary>
    public GameObject[] dollObjectArray = new GameObject[5];
    private P44_DollScript_231_AL[] dollScriptArray = new P44_DollScript_231_AL[5];
    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;
    public P44_QuestionSlotScript_231_AL answerLeftOptionScript, answerRightOptionScript;
    /// <summary>
    /// Cells of the correct-answer panel shown after a wrong answer. SetUpQuestionDetail copies
    /// each table row into them by index, so they need the same length as leftSlotScriptArray and
    /// rightSlotScriptArray.
    /// </summary>
    public P44_QuestionSlotScript_231_AL[] answerLeftSlotScriptArray = new P44_QuestionSlotScript_231_AL[3];
    public P44_QuestionSlotScript_231_AL[] answerRightSlotScriptArray = new P44_QuestionSlotScript_231_AL[3];

    [Header("Other objects")] public AudioClip machineShakeAudio;
    public AudioClip doorOpenAudio;
    public AudioSource sfxAudioSource;
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;
    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;
    /// <summary>
    /// Full-screen cover, shown at scale 1 between questions and shrunk to zero when a question
    /// begins.
    /// </summary>
    public GameObject blackCoverSpriteObject;

    /// <summary>
    /// Parses the response into questionData. In adaptive mode it also passes the data to the
    /// manager when online and reports how many questions each difficulty group holds.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponse_P237>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if(AdaptiveLearningManager.Instance.GetIsOnline()) AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);

            // Maps each difficulty to its question count, e.g. groups "1" with 10 questions and
            // "2" with 8 give {1: 10, 2: 8}. int.Parse throws on a non-numeric difficulty, and
            // Dictionary.Add throws if two groups share a difficulty.
            Dictionary<int, int> totalQuestionsForDifficulitesDictionary = new Dictionary<int, int>();
            var totalDifficulitiesCount = questionData.data.all_questions.Count;
            for (int i = 0; i < totalDifficulitiesCount; i++)
            {
                totalQuestionsForDifficulitesDictionary.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulitesDictionary);
        }
    }

    /// <summary>
    /// Linear search of all_questions for the group whose difficulty string equals the argument
    /// exactly, so "3" does not match "03". Returns null when no group matches.
    /// </summary>
    List<ResponseQuestion_P237> GetQuestions(string difficulty)
    {
        var totalDifficulitiesCount = questionData.data.all_questions.Count;
        for (int i = 0; i < totalDifficulitiesCount; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }

        return null;
    }

    /// <summary>
    /// Gives the base class the data section of the parsed response.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Tutorial status always reads dummyQuestionList at the base class index, and so does
    /// useDummyData outside the tutorial. Otherwise normal mode indexes
    /// questionData.data.questions, and adaptive mode uses the manager's current difficulty and
    /// index: difficulty 2 and index 4 give the fifth question of group "2". With neither mode set,
    /// the dummy list is used.
    /// </summary>
    protected ResponseQuestion_P237 GetCurrentQuestion()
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
                    int currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    var questions = GetQuestions(currentDifficulty.ToString());
                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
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
    /// One-time setup. It caches the component references used everywhere else, records the rows'
    /// layout positions before anything moves them, stops the belt animations, shows the black
    /// cover and builds the dummy questions. The submit button stays hidden until a question is
    /// ready.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        this.GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        isInteractiveTutorial = false;
        isCorrect = false;
        // The base index is reset first, so currentQuestionId takes the reset value.
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        questionObject1Script = questionObject1.GetComponent<P44_QuestionSlotScript_231_AL>();
        questionObject2Script = questionObject2.GetComponent<P44_QuestionSlotScript_231_AL>();

        for (int i = 0; i < leftSlotObjectArray.Length; i++)
        {
            leftSlotScriptArray[i] = leftSlotObjectArray[i].GetComponent<P44_QuestionSlotScript_231_AL>();
            rightSlotScriptArray[i] = rightSlotObjectArray[i].GetComponent<P44_QuestionSlotScript_231_AL>();
        }

        // Must run before any reset or tween moves the rows, because these positions become the
        // targets the move-in animation returns to.
        initialQuestionObjectLeft1Position = leftSlotObjectArray[0].transform.localPosition;
        initialQuestionObjectLeft2Position = leftSlotObjectArray[1].transform.localPosition;
        initialQuestionObjectLeft3Position = leftSlotObjectArray[2].transform.localPosition;
        initialQuestionObjectRight1Position = rightSlotObjectArray[0].transform.localPosition;
        initialQuestionObjectRight2Position = rightSlotObjectArray[1].transform.localPosition;
        initialQuestionObjectRight3Position = rightSlotObjectArray[2].transform.localPosition;

        leftRowBeltSpriteAnimationClass = leftRowBeltObject.GetComponent<UI2DSpriteAnimation>();
        rightRowBeltSpriteAnimationClass = rightRowBeltObject.GetComponent<UI2DSpriteAnimation>();
        bottomRowBelt1SpriteAnimationClass = bottomRowBeltObject1.GetComponent<UI2DSpriteAnimation>();
        bottomRowBelt2SpriteAnimationClass = bottomRowBeltObject2.GetComponent<UI2DSpriteAnimation>();
        bottomRowBelt3SpriteAnimationClass = bottomRowBeltObject3.GetComponent<UI2DSpriteAnimation>();

        // Belts animate only while rows move; the coroutines switch them on and off around each
        // movement.
        leftRowBeltSpriteAnimationClass.enabled = false;
        rightRowBeltSpriteAnimationClass.enabled = false;
        bottomRowBelt1SpriteAnimationClass.enabled = false;
        bottomRowBelt2SpriteAnimationClass.enabled = false;
        bottomRowBelt3SpriteAnimationClass.enabled = false;

        for (int i = 0; i < dollObjectArray.Length; i++)
        {
            dollScriptArray[i] = dollObjectArray[i].GetComponent<P44_DollScript_231_AL>();
        }

        ownQuestionIndex = 0;

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // The dummy list must exist before the first tutorial question, because GetCurrentQuestion
        // reads it whenever status is TUTORIAL.
        GenerateDummyQuestions();
        OnOffButtons(false);
        Debug.Log("on start() now");
    }

    /// <summary>
    /// In adaptive mode the manager calls InitializeQuestion for both a new question and a replay,
    /// so a replay gets the same reset and a fresh random layout.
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

    /// <summary>
    /// The first question of a game starts here.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }

    /// <summary>
    /// Resets the scene, then sets up a question by status. Tutorial uses a dummy question and only
    /// removes the cover; GAME_STARTED loads the real question and plays the full entry animation;
    /// any other status only resets. ResetObjectsBeforeQuestion must come first, because the setup
    /// reads the option arrangement it randomizes.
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

    /// <summary>
    /// Status is TUTORIAL here, so InitializeQuestion takes the dummy-question path.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        Debug.Log("proceed to game tutorial () now");
        InitializeQuestion();
    }

    /// <summary>
    /// StartGame is the base class entry point; this override only logs before calling it.
    /// </summary>
    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        StartGame();
    }

    /// <summary>
    /// Hides the hints, the button and all options, then redraws each filled slot with the player's
    /// choice. It colours the lights from the two slot results, sets isCorrect, and starts the
    /// submit animation that matches the current status.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        // Turns off the hint scaling and hand that RunAnimationOfInitializingQuestion switched on
        // for the current difficulty.
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), false);
        OnOffButtons(false);
        isCorrect = true;

        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionObjectArray[i].GetComponent<P44_OptionScript_231_AL>().PutOptionOutScreen();
        }

        // Built from the player's choice by concatenation: userInputValue "36" with userSpriteType
        // "in" gives "36in". A slot emptied by PutOptionOutSlot contributes "0".
        string slot1String = slot1ObjectScript.userInputValue.ToString() +
                             slot1ObjectScript.userSpriteType.ToString();
        string slot2String = slot2ObjectScript.userInputValue.ToString() +
                             slot2ObjectScript.userSpriteType.ToString();

        // Only filled slots are redrawn with the player's value; an empty slot keeps its current
        // look.
        if (slot1ObjectScript.isFilled)
        {
            slot1ObjectScript.SetUpQuestionObject237(slot1String);
        }
        if (slot2ObjectScript.isFilled)
        {
            slot2ObjectScript.SetUpQuestionObject237(slot2String);
        }

        userAnswerString = slot1String + ", " + slot2String;

        // The four branches cover every pairing of the two results, so isCorrect ends true only
        // when both slots are correct; the earlier true assignment is always overwritten.
        if (slot1ObjectScript.isCorrect && slot2ObjectScript.isCorrect)
        {
            Debug.Log("correct");
            isCorrect = true;

            for (int i = 0; i < lightIndicatorObjectArray.Length; i++)
            {
                TweenColor.Begin(lightIndicatorObjectArray[i], 1f, Color.green);
            }
        }
        else if (!slot1ObjectScript.isCorrect && !slot2ObjectScript.isCorrect)
        {
            Debug.Log("both wrong");
            isCorrect = false;

            for (int i = 0; i < lightIndicatorObjectArray.Length; i++)
            {
                TweenColor.Begin(lightIndicatorObjectArray[i], 1f, Color.red);
            }
        }
        else if (!slot1ObjectScript.isCorrect && slot2ObjectScript.isCorrect)
        {
            Debug.Log("slot 1 wrong but slot 2 correct");
            isCorrect = false;

            TweenColor.Begin(lightIndicatorObjectArray[0], 1f, Color.red);
            TweenColor.Begin(lightIndicatorObjectArray[1], 1f, Color.red);
            TweenColor.Begin(lightIndicatorObjectArray[2], 1f, Color.green);
            TweenColor.Begin(lightIndicatorObjectArray[3], 1f, Color.green);
        }
        else if (slot1ObjectScript.isCorrect && !slot2ObjectScript.isCorrect)
        {
            Debug.Log("slot 1 correct but slot 2 wrong");
            isCorrect = false;

            TweenColor.Begin(lightIndicatorObjectArray[0], 1f, Color.green);
            TweenColor.Begin(lightIndicatorObjectArray[1], 1f, Color.green);
            TweenColor.Begin(lightIndicatorObjectArray[2], 1f, Color.red);
            TweenColor.Begin(lightIndicatorObjectArray[3], 1f, Color.red);
        }

        Debug.Log("check user answer: " + userAnswerString);

        // Statuses other than GAME_STARTED and TUTORIAL get the lights but no submit animation.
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
    /// Every next question goes through InitializeQuestion, so it gets the same full reset and
    /// random setup as the first one.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    /// <summary>
    /// Builds five questions, one per difficulty 1 to 5. Each is a base pair with three options
    /// that scale it, e.g. "1ft=12in" with "3ft=36in", since 3 × 12 = 36. Every string holds one
    /// '=' and units that ReturnMeasurementType and ReturnedMeasurementRatio recognise, which
    /// SetUpQuestionDetail relies on.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P237>();

        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question = "1ft=12in";
        dummyQuestion1.answer_option_1 = "3ft=36in";
        dummyQuestion1.answer_option_2 = "11ft=132in";
        dummyQuestion1.answer_option_3 = "12ft=144in";

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question = "1q=2pt";
        dummyQuestion2.answer_option_1 = "2q=4pt";
        dummyQuestion2.answer_option_2 = "5q=10pt";
        dummyQuestion2.answer_option_3 = "6q=12pt";

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question = "1lb=16oz";
        dummyQuestion3.answer_option_1 = "2lb=32oz";
        dummyQuestion3.answer_option_2 = "13lb=208oz";
        dummyQuestion3.answer_option_3 = "14lb=224oz";

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "1min=60sec";
        dummyQuestion4.answer_option_1 = "2min=120sec";
        dummyQuestion4.answer_option_2 = "27min=1620sec";
        dummyQuestion4.answer_option_3 = "28min=1680sec";

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.question = "1gal=4q";
        dummyQuestion5.answer_option_1 = "2gal=8q";
        dummyQuestion5.answer_option_2 = "16gal=64q";
        dummyQuestion5.answer_option_3 = "17gal=68q";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// UI handler for the submit button. OnAnswerSubmitted hides the button early in its run,
    /// before the result animation starts.
    /// </summary>
    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }

    /// <summary>
    /// UI handler for the reset button. It only clears userAnswerString and leaves slots and
    /// options as they are.
    /// </summary>
    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        ResetQuestion();
    }

    /// <summary>
    /// Marks the slot correct only when both the option's value and its sprite type equal what the
    /// slot expects, so a matching value with a different sprite type counts as wrong. It then
    /// records the choice, marks the slot filled and turns off its collider, so the slot takes no
    /// other option until PutOptionOutSlot runs.
    /// </summary>
    public void PutOptionInSlotAndCheckIsCorrect(GameObject in_optionObject, GameObject in_slotObject)
    {
        if (in_optionObject.GetComponent<P44_OptionScript_231_AL>().optionValue ==
            in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().optionValue &&
            in_optionObject.GetComponent<P44_OptionScript_231_AL>().optionSpriteType ==
            in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().optionSpriteType)
        {
            in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().isCorrect = true;
        }
        else
        {
            in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().isCorrect = false;
        }

        in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().userInputValue =
            in_optionObject.GetComponent<P44_OptionScript_231_AL>().optionValue;
        in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().userSpriteType =
            in_optionObject.GetComponent<P44_OptionScript_231_AL>().optionSpriteType;
        in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().isFilled = true;
        in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().OnOffCollider(false);
        Debug.Log("check is correct, slot answer value: " +
                  in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().optionValue + ", slot answer sprite type:" +
                  in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().optionSpriteType + "," +
                  in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().isCorrect);
    }

    /// <summary>
    /// Undoes PutOptionInSlotAndCheckIsCorrect: the value goes back to "0", the type to empty, the
    /// slot to not filled and not correct, and the collider is re-enabled so it can take an option
    /// again.
    /// </summary>
    public void PutOptionOutSlot(GameObject in_optionObject, GameObject in_slotObject)
    {
        in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().userInputValue = "0";
        in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().userSpriteType = string.Empty;
        in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().isFilled = false;
        in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().isCorrect = false;
        in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().OnOffCollider(true);
    }

    /// <summary>
    /// The left column shows all three left halves. On the right, randomPairSlotID 0, 1 or 2 keeps
    /// row 3, row 2 or row 1 visible and turns the other two right cells into slots. With dummy
    /// question 1 and ID 0, right row 3 shows "144in" and the slots expect "36in" and "132in".
    /// Distractors use numbers 2 to 19.
    /// </summary>
    void SetUpDifficulty1()
    {
        Debug.Log("Set up difficulty 1");
        leftSlotScriptArray[0].SetUpQuestionObject237(slotLeft1String);
        leftSlotScriptArray[1].SetUpQuestionObject237(slotLeft2String);
        leftSlotScriptArray[2].SetUpQuestionObject237(slotLeft3String);
        // Unity's integer Random.Range excludes the upper bound, so this yields 0, 1 or 2, one
        // value per case.
        randomPairSlotID = UnityEngine.Random.Range(0, 3);
        Debug.Log("random pair slot id:" + randomPairSlotID);
        switch (randomPairSlotID)
        {
            case 0:
                rightSlotScriptArray[2].SetUpQuestionObject237(slotRight3String);
                SetUpQuestionSlot(slotRight1String, slotRight2String, rightSlotObjectArray[0], rightSlotObjectArray[1]);
                break;
            case 1:
                rightSlotScriptArray[1].SetUpQuestionObject237(slotRight2String);
                SetUpQuestionSlot(slotRight1String, slotRight3String, rightSlotObjectArray[0], rightSlotObjectArray[2]);
                break;
            case 2:
                rightSlotScriptArray[0].SetUpQuestionObject237(slotRight1String);
                SetUpQuestionSlot(slotRight2String, slotRight3String, rightSlotObjectArray[1], rightSlotObjectArray[2]);
                break;
            default:
                Debug.Log("error in set up difficulty 1");
                break;
        }
        RandomizeOptionValueAndSpriteType(2, 20);
    }

    /// <summary>
    /// Mirror of SetUpDifficulty1: the right column shows all three right halves and two left cells
    /// become slots, with the same ID-to-row mapping. Distractors use numbers 2 to 29.
    /// </summary>
    void SetUpDifficulty2()
    {
        Debug.Log("Set up difficulty 2");
        rightSlotScriptArray[0].SetUpQuestionObject237(slotRight1String);
        rightSlotScriptArray[1].SetUpQuestionObject237(slotRight2String);
        rightSlotScriptArray[2].SetUpQuestionObject237(slotRight3String);
        randomPairSlotID = UnityEngine.Random.Range(0, 3);
        Debug.Log("random pair slot id:" + randomPairSlotID);
        switch (randomPairSlotID)
        {
            case 0:
                leftSlotScriptArray[2].SetUpQuestionObject237(slotLeft3String);
                SetUpQuestionSlot(slotLeft1String, slotLeft2String, leftSlotObjectArray[0], leftSlotObjectArray[1]);
                break;
            case 1:
                leftSlotScriptArray[1].SetUpQuestionObject237(slotLeft2String);
                SetUpQuestionSlot(slotLeft1String, slotLeft3String, leftSlotObjectArray[0], leftSlotObjectArray[2]);
                break;
            case 2:
                leftSlotScriptArray[0].SetUpQuestionObject237(slotLeft1String);
                SetUpQuestionSlot(slotLeft2String, slotLeft3String, leftSlotObjectArray[1], leftSlotObjectArray[2]);
                break;
            default:
                Debug.Log("error in set up difficulty 2");
                break;
        }

        RandomizeOptionValueAndSpriteType(2, 30);
    }

    /// <summary>
    /// Shows all six cells but swaps some rows, so a row's left half appears on the right and its
    /// right half on the left. randomPairSlotID picks the pattern: 0 swaps row 2, 1 rows 1 and 3, 2
    /// rows 2 and 3, 3 row 1, 4 row 3, 5 rows 1 and 2. tRandomShortcutSlot then picks two right
    /// cells as slots: rows 1 and 2, 1 and 3, or 2 and 3.
    /// </summary>
    void SetUpDifficulty3()
    {
        Debug.Log("Set up difficulty 3");
        randomPairSlotID = UnityEngine.Random.Range(0, 6);
        int tRandomShortcutSlot = UnityEngine.Random.Range(0, 3);
        Debug.Log("random pair slot id:" + randomPairSlotID);
        switch (randomPairSlotID)
        {
            case 0:
                leftSlotScriptArray[0].SetUpQuestionObject237(slotLeft1String);
                rightSlotScriptArray[0].SetUpQuestionObject237(slotRight1String);
                leftSlotScriptArray[1].SetUpQuestionObject237(slotRight2String);
                rightSlotScriptArray[1].SetUpQuestionObject237(slotLeft2String);
                leftSlotScriptArray[2].SetUpQuestionObject237(slotLeft3String);
                rightSlotScriptArray[2].SetUpQuestionObject237(slotRight3String);
                if (tRandomShortcutSlot == 0)
                {
                    // Each slot is given the string already placed in that same cell above, so its
                    // expected answer is the value it hides. Here right row 2 holds
                    // slotLeft2String because row 2 was swapped.
                    SetUpQuestionSlot(slotRight1String, slotLeft2String, rightSlotObjectArray[0],
                        rightSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 1)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight3String, rightSlotObjectArray[0],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 2)
                {
                    SetUpQuestionSlot(slotLeft2String, slotRight3String, rightSlotObjectArray[1],
                        rightSlotObjectArray[2]);
                }

                break;
            case 1:
                leftSlotScriptArray[0].SetUpQuestionObject237(slotRight1String);
                rightSlotScriptArray[0].SetUpQuestionObject237(slotLeft1String);
                leftSlotScriptArray[1].SetUpQuestionObject237(slotLeft2String);
                rightSlotScriptArray[1].SetUpQuestionObject237(slotRight2String);
                leftSlotScriptArray[2].SetUpQuestionObject237(slotRight3String);
                rightSlotScriptArray[2].SetUpQuestionObject237(slotLeft3String);
                if (tRandomShortcutSlot == 0)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight2String, rightSlotObjectArray[0],
                        rightSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 1)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft3String, rightSlotObjectArray[0],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotLeft3String, rightSlotObjectArray[1],
                        rightSlotObjectArray[2]);
                }

                break;
            case 2:
                leftSlotScriptArray[0].SetUpQuestionObject237(slotLeft1String);
                rightSlotScriptArray[0].SetUpQuestionObject237(slotRight1String);
                leftSlotScriptArray[1].SetUpQuestionObject237(slotRight2String);
                rightSlotScriptArray[1].SetUpQuestionObject237(slotLeft2String);
                leftSlotScriptArray[2].SetUpQuestionObject237(slotRight3String);
                rightSlotScriptArray[2].SetUpQuestionObject237(slotLeft3String);
                if (tRandomShortcutSlot == 0)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft2String, rightSlotObjectArray[0],
                        rightSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 1)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft3String, rightSlotObjectArray[0],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 2)
                {
                    SetUpQuestionSlot(slotLeft2String, slotLeft3String, rightSlotObjectArray[1],
                        rightSlotObjectArray[2]);
                }

                break;
            case 3:
                leftSlotScriptArray[0].SetUpQuestionObject237(slotRight1String);
                rightSlotScriptArray[0].SetUpQuestionObject237(slotLeft1String);
                leftSlotScriptArray[1].SetUpQuestionObject237(slotLeft2String);
                rightSlotScriptArray[1].SetUpQuestionObject237(slotRight2String);
                leftSlotScriptArray[2].SetUpQuestionObject237(slotLeft3String);
                rightSlotScriptArray[2].SetUpQuestionObject237(slotRight3String);
                if (tRandomShortcutSlot == 0)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight2String, rightSlotObjectArray[0],
                        rightSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 1)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight3String, rightSlotObjectArray[0],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight3String, rightSlotObjectArray[1],
                        rightSlotObjectArray[2]);
                }

                break;

            case 4:
                leftSlotScriptArray[0].SetUpQuestionObject237(slotLeft1String);
                rightSlotScriptArray[0].SetUpQuestionObject237(slotRight1String);
                leftSlotScriptArray[1].SetUpQuestionObject237(slotLeft2String);
                rightSlotScriptArray[1].SetUpQuestionObject237(slotRight2String);
                leftSlotScriptArray[2].SetUpQuestionObject237(slotRight3String);
                rightSlotScriptArray[2].SetUpQuestionObject237(slotLeft3String);
                if (tRandomShortcutSlot == 0)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight2String, rightSlotObjectArray[0],
                        rightSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 1)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft3String, rightSlotObjectArray[0],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotLeft3String, rightSlotObjectArray[1],
                        rightSlotObjectArray[2]);
                }

                break;

            case 5:
                leftSlotScriptArray[0].SetUpQuestionObject237(slotRight1String);
                rightSlotScriptArray[0].SetUpQuestionObject237(slotLeft1String);
                leftSlotScriptArray[1].SetUpQuestionObject237(slotRight2String);
                rightSlotScriptArray[1].SetUpQuestionObject237(slotLeft2String);
                leftSlotScriptArray[2].SetUpQuestionObject237(slotLeft3String);
                rightSlotScriptArray[2].SetUpQuestionObject237(slotRight3String);
                if (tRandomShortcutSlot == 0)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft2String, rightSlotObjectArray[0],
                        rightSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 1)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight3String, rightSlotObjectArray[0],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 2)
                {
                    SetUpQuestionSlot(slotLeft2String, slotRight3String, rightSlotObjectArray[1],
                        rightSlotObjectArray[2]);
                }

                break;
            default:
                Debug.Log("error in set up difficulty 3");
                break;
        }

        // Distractors at this level use numbers 2 to 19.
        RandomizeOptionValueAndSpriteType(2, 20);
    }

    /// <summary>
    /// Same six swap patterns as SetUpDifficulty3, but both slots come from the left column, again
    /// rows 1 and 2, 1 and 3, or 2 and 3. Each slot expects the string its cell was just given.
    /// Distractors use numbers 2 to 29.
    /// </summary>
    void SetUpDifficulty4()
    {
        Debug.Log("Set up difficulty 4");
        randomPairSlotID = UnityEngine.Random.Range(0, 6);
        int tRandomShortcutSlot = UnityEngine.Random.Range(0, 3);
        Debug.Log("random pair slot id:" + randomPairSlotID);
        switch (randomPairSlotID)
        {
            case 0:
                leftSlotScriptArray[0].SetUpQuestionObject237(slotLeft1String);
                rightSlotScriptArray[0].SetUpQuestionObject237(slotRight1String);
                leftSlotScriptArray[1].SetUpQuestionObject237(slotRight2String);
                rightSlotScriptArray[1].SetUpQuestionObject237(slotLeft2String);
                leftSlotScriptArray[2].SetUpQuestionObject237(slotLeft3String);
                rightSlotScriptArray[2].SetUpQuestionObject237(slotRight3String);
                if (tRandomShortcutSlot == 0)
                {
                    // Pattern 0 swapped row 2, so left row 2 holds slotRight2String, which is what
                    // the slot there must match.
                    SetUpQuestionSlot(slotLeft1String, slotRight2String, leftSlotObjectArray[0], leftSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 1)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft3String, leftSlotObjectArray[0], leftSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotLeft3String, leftSlotObjectArray[1], leftSlotObjectArray[2]);
                }

                break;
            case 1:
                leftSlotScriptArray[0].SetUpQuestionObject237(slotRight1String);
                rightSlotScriptArray[0].SetUpQuestionObject237(slotLeft1String);
                leftSlotScriptArray[1].SetUpQuestionObject237(slotLeft2String);
                rightSlotScriptArray[1].SetUpQuestionObject237(slotRight2String);
                leftSlotScriptArray[2].SetUpQuestionObject237(slotRight3String);
                rightSlotScriptArray[2].SetUpQuestionObject237(slotLeft3String);
                if (tRandomShortcutSlot == 0)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft2String, leftSlotObjectArray[0], leftSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 1)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight3String, leftSlotObjectArray[0],
                        leftSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 2)
                {
                    SetUpQuestionSlot(slotLeft2String, slotRight3String, leftSlotObjectArray[1], leftSlotObjectArray[2]);
                }

                break;
            case 2:
                leftSlotScriptArray[0].SetUpQuestionObject237(slotLeft1String);
                rightSlotScriptArray[0].SetUpQuestionObject237(slotRight1String);
                leftSlotScriptArray[1].SetUpQuestionObject237(slotRight2String);
                rightSlotScriptArray[1].SetUpQuestionObject237(slotLeft2String);
                leftSlotScriptArray[2].SetUpQuestionObject237(slotRight3String);
                rightSlotScriptArray[2].SetUpQuestionObject237(slotLeft3String);
                if (tRandomShortcutSlot == 0)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight2String, leftSlotObjectArray[0], leftSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 1)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight3String, leftSlotObjectArray[0],
                        leftSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight3String, leftSlotObjectArray[1], leftSlotObjectArray[2]);
                }

                break;
            case 3:
                leftSlotScriptArray[0].SetUpQuestionObject237(slotRight1String);
                rightSlotScriptArray[0].SetUpQuestionObject237(slotLeft1String);
                leftSlotScriptArray[1].SetUpQuestionObject237(slotLeft2String);
                rightSlotScriptArray[1].SetUpQuestionObject237(slotRight2String);
                leftSlotScriptArray[2].SetUpQuestionObject237(slotLeft3String);
                rightSlotScriptArray[2].SetUpQuestionObject237(slotRight3String);
                if (tRandomShortcutSlot == 0)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft2String, leftSlotObjectArray[0], leftSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 1)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft3String, leftSlotObjectArray[0],
                        leftSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 2)
                {
                    SetUpQuestionSlot(slotLeft2String, slotLeft3String, leftSlotObjectArray[1], leftSlotObjectArray[2]);
                }

                break;

            case 4:
                leftSlotScriptArray[0].SetUpQuestionObject237(slotLeft1String);
                rightSlotScriptArray[0].SetUpQuestionObject237(slotRight1String);
                leftSlotScriptArray[1].SetUpQuestionObject237(slotLeft2String);
                rightSlotScriptArray[1].SetUpQuestionObject237(slotRight2String);
                leftSlotScriptArray[2].SetUpQuestionObject237(slotRight3String);
                rightSlotScriptArray[2].SetUpQuestionObject237(slotLeft3String);
                if (tRandomShortcutSlot == 0)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft2String, leftSlotObjectArray[0], leftSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 1)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight3String, leftSlotObjectArray[0],
                        leftSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 2)
                {
                    SetUpQuestionSlot(slotLeft2String, slotRight3String, leftSlotObjectArray[1], leftSlotObjectArray[2]);
                }

                break;

            case 5:
                leftSlotScriptArray[0].SetUpQuestionObject237(slotRight1String);
                rightSlotScriptArray[0].SetUpQuestionObject237(slotLeft1String);
                leftSlotScriptArray[1].SetUpQuestionObject237(slotRight2String);
                rightSlotScriptArray[1].SetUpQuestionObject237(slotLeft2String);
                leftSlotScriptArray[2].SetUpQuestionObject237(slotLeft3String);
                rightSlotScriptArray[2].SetUpQuestionObject237(slotRight3String);
                if (tRandomShortcutSlot == 0)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight2String, leftSlotObjectArray[0], leftSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 1)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft3String, leftSlotObjectArray[0],
                        leftSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotLeft3String, leftSlotObjectArray[1], leftSlotObjectArray[2]);
                }

                break;
            default:
                Debug.Log("error in set up difficulty 4");
                break;
        }

        RandomizeOptionValueAndSpriteType(2, 30);
    }

    /// <summary>
    /// Same six swap patterns again, but here one slot sits in each column and the two are on
    /// different rows. Distractors use numbers 2 to 29.
    /// </summary>
    void SetUpDifficulty5()
    {
        Debug.Log("Set up difficulty 5");
        randomPairSlotID = UnityEngine.Random.Range(0, 6);
        // Range(3, 9) yields 3 to 8, which map to (left row, right row) pairs 3: (1, 2), 4: (1,
        // 3), 5: (2, 1), 6: (2, 3), 7: (3, 1), 8: (3, 2). Slot 1 is the left cell and slot 2 the
        // right one.
        int tRandomShortcutSlot = UnityEngine.Random.Range(3, 9);
        Debug.Log("random pair slot id:" + randomPairSlotID + "random slot type: " + tRandomShortcutSlot);
        switch (randomPairSlotID)
        {
            case 0:
                leftSlotScriptArray[0].SetUpQuestionObject237(slotLeft1String);
                rightSlotScriptArray[0].SetUpQuestionObject237(slotRight1String);
                leftSlotScriptArray[1].SetUpQuestionObject237(slotRight2String);
                rightSlotScriptArray[1].SetUpQuestionObject237(slotLeft2String);
                leftSlotScriptArray[2].SetUpQuestionObject237(slotLeft3String);
                rightSlotScriptArray[2].SetUpQuestionObject237(slotRight3String);
                if (tRandomShortcutSlot == 0)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight3String, leftSlotObjectArray[0],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 1)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft2String, leftSlotObjectArray[0],
                        rightSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight1String, leftSlotObjectArray[1],
                        rightSlotObjectArray[0]);
                }
                else if (tRandomShortcutSlot == 3)
                {
                    // With pattern 0, left row 1 holds slotLeft1String and right row 2 holds
                    // slotLeft2String after the swap, so those are the values the two slots
                    // expect.
                    SetUpQuestionSlot(slotLeft1String, slotLeft2String, leftSlotObjectArray[0],
                        rightSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 4)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight3String, leftSlotObjectArray[0],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 5)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight1String, leftSlotObjectArray[1],
                        rightSlotObjectArray[0]);
                }
                else if (tRandomShortcutSlot == 6)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight3String, leftSlotObjectArray[1],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 7)
                {
                    SetUpQuestionSlot(slotLeft3String, slotRight1String, leftSlotObjectArray[2],
                        rightSlotObjectArray[0]);
                }
                else if (tRandomShortcutSlot == 8)
                {
                    SetUpQuestionSlot(slotLeft3String, slotLeft2String, leftSlotObjectArray[2],
                        rightSlotObjectArray[1]);
                }

                break;
            case 1:
                leftSlotScriptArray[0].SetUpQuestionObject237(slotRight1String);
                rightSlotScriptArray[0].SetUpQuestionObject237(slotLeft1String);
                leftSlotScriptArray[1].SetUpQuestionObject237(slotLeft2String);
                rightSlotScriptArray[1].SetUpQuestionObject237(slotRight2String);
                leftSlotScriptArray[2].SetUpQuestionObject237(slotRight3String);
                rightSlotScriptArray[2].SetUpQuestionObject237(slotLeft3String);
                if (tRandomShortcutSlot == 0)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft1String, leftSlotObjectArray[0],
                        rightSlotObjectArray[0]);
                }
                else if (tRandomShortcutSlot == 1)
                {
                    SetUpQuestionSlot(slotLeft2String, slotRight2String, leftSlotObjectArray[1],
                        rightSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 2)
                {
                    SetUpQuestionSlot(slotRight3String, slotLeft3String, leftSlotObjectArray[2],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 3)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight2String, leftSlotObjectArray[0],
                        rightSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 4)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft3String, leftSlotObjectArray[0],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 5)
                {
                    SetUpQuestionSlot(slotLeft2String, slotLeft1String, leftSlotObjectArray[1],
                        rightSlotObjectArray[0]);
                }
                else if (tRandomShortcutSlot == 6)
                {
                    SetUpQuestionSlot(slotLeft2String, slotLeft3String, leftSlotObjectArray[1],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 7)
                {
                    SetUpQuestionSlot(slotRight3String, slotLeft1String, leftSlotObjectArray[2],
                        rightSlotObjectArray[0]);
                }
                else if (tRandomShortcutSlot == 8)
                {
                    SetUpQuestionSlot(slotRight3String, slotRight2String, leftSlotObjectArray[2],
                        rightSlotObjectArray[1]);
                }

                break;
            case 2:
                leftSlotScriptArray[0].SetUpQuestionObject237(slotLeft1String);
                rightSlotScriptArray[0].SetUpQuestionObject237(slotRight1String);
                leftSlotScriptArray[1].SetUpQuestionObject237(slotRight2String);
                rightSlotScriptArray[1].SetUpQuestionObject237(slotLeft2String);
                leftSlotScriptArray[2].SetUpQuestionObject237(slotRight3String);
                rightSlotScriptArray[2].SetUpQuestionObject237(slotLeft3String);
                if (tRandomShortcutSlot == 0)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight1String, leftSlotObjectArray[0],
                        rightSlotObjectArray[0]);
                }
                else if (tRandomShortcutSlot == 1)
                {
                    SetUpQuestionSlot(slotRight2String, slotLeft2String, leftSlotObjectArray[1],
                        rightSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 2)
                {
                    SetUpQuestionSlot(slotRight3String, slotLeft3String, leftSlotObjectArray[2],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 3)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft2String, leftSlotObjectArray[0],
                        rightSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 4)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft3String, leftSlotObjectArray[0],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 5)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight1String, leftSlotObjectArray[1],
                        rightSlotObjectArray[0]);
                }
                else if (tRandomShortcutSlot == 6)
                {
                    SetUpQuestionSlot(slotRight2String, slotLeft3String, leftSlotObjectArray[1],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 7)
                {
                    SetUpQuestionSlot(slotRight3String, slotRight1String, leftSlotObjectArray[2],
                        rightSlotObjectArray[0]);
                }
                else if (tRandomShortcutSlot == 8)
                {
                    SetUpQuestionSlot(slotRight3String, slotLeft2String, leftSlotObjectArray[2],
                        rightSlotObjectArray[1]);
                }

                break;
            case 3:
                leftSlotScriptArray[0].SetUpQuestionObject237(slotRight1String);
                rightSlotScriptArray[0].SetUpQuestionObject237(slotLeft1String);
                leftSlotScriptArray[1].SetUpQuestionObject237(slotLeft2String);
                rightSlotScriptArray[1].SetUpQuestionObject237(slotRight2String);
                leftSlotScriptArray[2].SetUpQuestionObject237(slotLeft3String);
                rightSlotScriptArray[2].SetUpQuestionObject237(slotRight3String);
                if (tRandomShortcutSlot == 0)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft1String, leftSlotObjectArray[0],
                        rightSlotObjectArray[0]);
                }
                else if (tRandomShortcutSlot == 1)
                {
                    SetUpQuestionSlot(slotLeft2String, slotRight2String, leftSlotObjectArray[1],
                        rightSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 2)
                {
                    SetUpQuestionSlot(slotLeft3String, slotRight3String, leftSlotObjectArray[2],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 3)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight2String, leftSlotObjectArray[0],
                        rightSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 4)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight3String, leftSlotObjectArray[0],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 5)
                {
                    SetUpQuestionSlot(slotLeft2String, slotLeft1String, leftSlotObjectArray[1],
                        rightSlotObjectArray[0]);
                }
                else if (tRandomShortcutSlot == 6)
                {
                    SetUpQuestionSlot(slotLeft2String, slotRight3String, leftSlotObjectArray[1],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 7)
                {
                    SetUpQuestionSlot(slotLeft3String, slotLeft1String, leftSlotObjectArray[2],
                        rightSlotObjectArray[0]);
                }
                else if (tRandomShortcutSlot == 8)
                {
                    SetUpQuestionSlot(slotLeft3String, slotRight2String, leftSlotObjectArray[2],
                        rightSlotObjectArray[1]);
                }

                break;

            case 4:
                leftSlotScriptArray[0].SetUpQuestionObject237(slotLeft1String);
                rightSlotScriptArray[0].SetUpQuestionObject237(slotRight1String);
                leftSlotScriptArray[1].SetUpQuestionObject237(slotLeft2String);
                rightSlotScriptArray[1].SetUpQuestionObject237(slotRight2String);
                leftSlotScriptArray[2].SetUpQuestionObject237(slotRight3String);
                rightSlotScriptArray[2].SetUpQuestionObject237(slotLeft3String);
                if (tRandomShortcutSlot == 0)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight1String, leftSlotObjectArray[0],
                        rightSlotObjectArray[0]);
                }
                else if (tRandomShortcutSlot == 1)
                {
                    SetUpQuestionSlot(slotLeft2String, slotRight2String, leftSlotObjectArray[1],
                        rightSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 2)
                {
                    SetUpQuestionSlot(slotRight3String, slotLeft3String, leftSlotObjectArray[2],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 3)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight2String, leftSlotObjectArray[0],
                        rightSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 4)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft3String, leftSlotObjectArray[0],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 5)
                {
                    SetUpQuestionSlot(slotLeft2String, slotRight1String, leftSlotObjectArray[1],
                        rightSlotObjectArray[0]);
                }
                else if (tRandomShortcutSlot == 6)
                {
                    SetUpQuestionSlot(slotLeft2String, slotLeft3String, leftSlotObjectArray[1],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 7)
                {
                    SetUpQuestionSlot(slotRight3String, slotRight1String, leftSlotObjectArray[2],
                        rightSlotObjectArray[0]);
                }
                else if (tRandomShortcutSlot == 8)
                {
                    SetUpQuestionSlot(slotRight3String, slotRight2String, leftSlotObjectArray[2],
                        rightSlotObjectArray[1]);
                }

                break;

            case 5:
                leftSlotScriptArray[0].SetUpQuestionObject237(slotRight1String);
                rightSlotScriptArray[0].SetUpQuestionObject237(slotLeft1String);
                leftSlotScriptArray[1].SetUpQuestionObject237(slotRight2String);
                rightSlotScriptArray[1].SetUpQuestionObject237(slotLeft2String);
                leftSlotScriptArray[2].SetUpQuestionObject237(slotLeft3String);
                rightSlotScriptArray[2].SetUpQuestionObject237(slotRight3String);
                if (tRandomShortcutSlot == 0)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft1String, leftSlotObjectArray[0],
                        rightSlotObjectArray[0]);
                }
                else if (tRandomShortcutSlot == 1)
                {
                    SetUpQuestionSlot(slotRight2String, slotLeft2String, leftSlotObjectArray[1],
                        rightSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 2)
                {
                    SetUpQuestionSlot(slotLeft3String, slotRight3String, leftSlotObjectArray[2],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 3)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft2String, leftSlotObjectArray[0],
                        rightSlotObjectArray[1]);
                }
                else if (tRandomShortcutSlot == 4)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight3String, leftSlotObjectArray[0],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 5)
                {
                    SetUpQuestionSlot(slotRight2String, slotLeft1String, leftSlotObjectArray[1],
                        rightSlotObjectArray[0]);
                }
                else if (tRandomShortcutSlot == 6)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight3String, leftSlotObjectArray[1],
                        rightSlotObjectArray[2]);
                }
                else if (tRandomShortcutSlot == 7)
                {
                    SetUpQuestionSlot(slotLeft3String, slotLeft1String, leftSlotObjectArray[2],
                        rightSlotObjectArray[0]);
                }
                else if (tRandomShortcutSlot == 8)
                {
                    SetUpQuestionSlot(slotLeft3String, slotLeft2String, leftSlotObjectArray[2],
                        rightSlotObjectArray[1]);
                }

                break;
            default:
                Debug.Log("error in set up difficulty 5");
                break;
        }

        RandomizeOptionValueAndSpriteType(2, 30);
    }

    /// <summary>
    /// Builds a random permutation of 0 to 5 by drawing positions and rejecting any already used,
    /// until six distinct values are stored. Draws of 4, 1, 4 and 0 store 4 and 1, skip the second
    /// 4, then store 0. The loop ends only after every value from 0 to 5 has been drawn, so the
    /// last free value may take several draws.
    /// </summary>
    void RandomizeOptionArrangement()
    {
        Debug.Log("randomize options arrangement");
        // A fresh array each call, so no position from the last question survives.
        randomArrangementArray = new int[6];
        for (int i = 0; i < randomArrangementArray.Length; i++)
        {
            // -1 marks an empty entry; 0 would collide with a real position and make draws of 0
            // look already used.
            randomArrangementArray[i] = -1;
        }

        int tSlot = 0;
        bool tIsAlreadyArrangement = false;
        do
        {
            tIsAlreadyArrangement = false;
            int tRandomSlot = UnityEngine.Random.Range(0, 6);
            for (int j = 0; j < randomArrangementArray.Length; j++)
            {
                if (tRandomSlot == randomArrangementArray[j])
                {
                    tIsAlreadyArrangement = true;
                    break;
                }
            }

            if (!tIsAlreadyArrangement)
            {
                // tSlot advances only on a new value, so it counts how many distinct positions are
                // stored.
                randomArrangementArray[tSlot] = tRandomSlot;
                tSlot++;
            }
        } while (tSlot < 6);
    }

    /// <summary>
    /// Fills options 2 to 5 with random distractors and leaves options 0 and 1 to
    /// SetUpQuestionSlot. Each draws a number from in_min to in_max - 1 and one of the two units;
    /// the right unit multiplies the number by measurementRatio. For ft/in, 7 gives "7ft" or
    /// "84in". Placement reads randomArrangementArray, so RandomizeOptionArrangement must already
    /// have run.
    /// </summary>
    void RandomizeOptionValueAndSpriteType(int in_min, int in_max)
    {
        Debug.Log("randomize 4 other options");
        for (int i = 2; i < optionObjectArray.Length; i++)
        {
            int tOptionNumber = UnityEngine.Random.Range(in_min, in_max);
            // 0 picks the question's left unit and 1 its right unit, with even odds.
            int tOptionMeasurement = UnityEngine.Random.Range(0, 2);
            string tOptionString = string.Empty;
            if (tOptionMeasurement == 0)
            {
                Debug.Log("random answer for left: " + tOptionNumber);
                tOptionString = tOptionNumber.ToString() + measurementType1;
            }
            else if (tOptionMeasurement == 1)
            {
                tOptionNumber *= measurementRatio;
                Debug.Log("random answer for right: " + tOptionNumber + ", measurementRatio: " + measurementRatio);
                tOptionString = tOptionNumber.ToString() + measurementType2;
            }

            optionObjectArray[i].GetComponent<P44_OptionScript_231_AL>()
                .SetUpOptionObject237(tOptionString, optionPositionObjectArray[randomArrangementArray[i]]);
        }
    }
    /// <summary>
    /// Gives the two slot cells their expected strings and gives the same strings to options 0 and
    /// 1, placed at the first two arranged positions. It also stores the slots and their scripts,
    /// which OnAnswerSubmitted reads for the result and the move-in animation uses to enable their
    /// colliders.
    /// </summary>
    void SetUpQuestionSlot(string in_slot1OptionString, string in_slot2OptionString, GameObject in_slot1Object,
        GameObject in_slot2Object)
    {
        in_slot1Object.GetComponent<P44_QuestionSlotScript_231_AL>().SetUpOptionSlot237(in_slot1OptionString);
        in_slot2Object.GetComponent<P44_QuestionSlotScript_231_AL>().SetUpOptionSlot237(in_slot2OptionString);
        optionObjectArray[0].GetComponent<P44_OptionScript_231_AL>()
            .SetUpOptionObject237(in_slot1OptionString, optionPositionObjectArray[randomArrangementArray[0]]);
        optionObjectArray[1].GetComponent<P44_OptionScript_231_AL>()
            .SetUpOptionObject237(in_slot2OptionString, optionPositionObjectArray[randomArrangementArray[1]]);
        slot1Object = in_slot1Object;
        slot2Object = in_slot2Object;
        slot1ObjectScript = slot1Object.GetComponent<P44_QuestionSlotScript_231_AL>();
        slot2ObjectScript = slot2Object.GetComponent<P44_QuestionSlotScript_231_AL>();
    }

    /// <summary>
    /// Sets useDummyData before GetCurrentQuestion runs so the dummy list is read. The flag stays
    /// set until SetUpRealQuestion clears it.
    /// </summary>
    void SetUpDummyQuestion()
    {
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    void SetUpRealQuestion()
    {
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    /// <summary>
    /// Splits the question and its three options at '=' into halves, finds the two units and their
    /// ratio from the question, and draws the question pair. It then runs the difficulty setup and
    /// copies the finished table into the answer panel. A string with no '=' makes the [1] index
    /// throw IndexOutOfRangeException.
    /// </summary>
    void SetUpQuestionDetail()
    {
        Debug.Log("question: " + currentQuestionClass.question);
        questionString = currentQuestionClass.question;
        optionStringRow1 = currentQuestionClass.answer_option_1;
        optionStringRow2 = currentQuestionClass.answer_option_2;
        optionStringRow3 = currentQuestionClass.answer_option_3;
        string[] tQuestionStringArray = questionString.Split('=');
        string[] tOptionStringArray1 = optionStringRow1.Split('=');
        string[] tOptionStringArray2 = optionStringRow2.Split('=');
        string[] tOptionStringArray3 = optionStringRow3.Split('=');

        // "1ft=12in" gives "1ft" and "12in"; option "3ft=36in" gives slotLeft1String "3ft" and
        // slotRight1String "36in".
        questionLeftString = tQuestionStringArray[0];
        questionRightString = tQuestionStringArray[1];
        slotLeft1String = tOptionStringArray1[0];
        slotLeft2String = tOptionStringArray2[0];
        slotLeft3String = tOptionStringArray3[0];
        slotRight1String = tOptionStringArray1[1];
        slotRight2String = tOptionStringArray2[1];
        slotRight3String = tOptionStringArray3[1];

        // Units are read only from the question and reused for the distractors and the answer
        // text, so the options are expected to use the same two units.
        measurementType1 = ReturnMeasurementType(questionLeftString);
        measurementType2 = ReturnMeasurementType(questionRightString);
        measurementRatio = ReturnedMeasurementRatio(measurementType1, measurementType2);
        Debug.Log("measurement type 1: " + measurementType1 + ", type 2: " + measurementType2 + ", ratio: " +
                  measurementRatio);

        questionObject1Script.SetUpQuestionObject237(questionLeftString);
        questionObject2Script.SetUpQuestionObject237(questionRightString);
        questionObject1Script.SetUpSlotSprite237();
        questionObject2Script.SetUpSlotSprite237();
        Debug.Log("Set up question and slots: " + questionLeftString + ", " + questionRightString + ", " +
                  tOptionStringArray2.Length + ", " + tOptionStringArray3.Length);

        // The difficulty is converted to text and matched against "1" to "5"; any other value runs
        // no case, so no slots or distractors are prepared.
        switch (ReturnCurrentDifficulty().ToString())
        {
            case "1":
                SetUpDifficulty1();
                break;
            case "2":
                SetUpDifficulty2();
                break;
            case "3":
                SetUpDifficulty3();
                break;
            case "4":
                SetUpDifficulty4();
                break;
            case "5":
                SetUpDifficulty5();
                break;
        }

        // Runs after the difficulty setup so the panel copies each row's optionValue as finally
        // placed, including any column swap.
        answerLeftOptionScript.SetUpQuestionObject237(questionLeftString);
        answerRightOptionScript.SetUpQuestionObject237(questionRightString);
        for (int i = 0; i < answerLeftSlotScriptArray.Length; i++)
        {
            answerLeftSlotScriptArray[i].SetUpQuestionObject237(leftSlotScriptArray[i].optionValue);
            answerRightSlotScriptArray[i].SetUpQuestionObject237(rightSlotScriptArray[i].optionValue);
        }
    }

    /// <summary>
    /// Tests the string against unit names in a fixed order and keeps the last match, so a longer
    /// unit listed later wins over a shorter one it contains. "1min" matches "m", then "in", then
    /// "min" and returns "min"; "1gal" matches "l", "g", then "gal"; "12in" returns "in". A string
    /// with none of the units returns the empty string.
    /// </summary>
    string ReturnMeasurementType(string in_optionString)
    {
        string tReturnMeasurement = string.Empty;
        if (in_optionString.Contains("m"))
        {
            tReturnMeasurement = "m";
        }

        if (in_optionString.Contains("l"))
        {
            tReturnMeasurement = "l";
        }

        if (in_optionString.Contains("ℓ"))
        {
            tReturnMeasurement = "ℓ";
        }

        if (in_optionString.Contains("q"))
        {
            tReturnMeasurement = "q";
        }

        if (in_optionString.Contains("g"))
        {
            tReturnMeasurement = "g";
        }

        if (in_optionString.Contains("yd"))
        {
            tReturnMeasurement = "yd";
        }

        if (in_optionString.Contains("ft"))
        {
            tReturnMeasurement = "ft";
        }

        if (in_optionString.Contains("in"))
        {
            tReturnMeasurement = "in";
        }

        if (in_optionString.Contains("cm"))
        {
            tReturnMeasurement = "cm";
        }

        if (in_optionString.Contains("km"))
        {
            tReturnMeasurement = "km";
        }

        if (in_optionString.Contains("ml"))
        {
            tReturnMeasurement = "ml";
        }

        if (in_optionString.Contains("mℓ"))
        {
            tReturnMeasurement = "mℓ";
        }

        if (in_optionString.Contains("pt"))
        {
            tReturnMeasurement = "pt";
        }

        if (in_optionString.Contains("gal"))
        {
            tReturnMeasurement = "gal";
        }

        if (in_optionString.Contains("kg"))
        {
            tReturnMeasurement = "kg";
        }

        if (in_optionString.Contains("lb"))
        {
            tReturnMeasurement = "lb";
        }

        if (in_optionString.Contains("oz"))
        {
            tReturnMeasurement = "oz";
        }

        if (in_optionString.Contains("hr"))
        {
            tReturnMeasurement = "hr";
        }

        if (in_optionString.Contains("min"))
        {
            tReturnMeasurement = "min";
        }

        if (in_optionString.Contains("sec"))
        {
            tReturnMeasurement = "sec";
        }
        else
        {
            Debug.Log("error!! Undefined measurement type!!");
        }

        return tReturnMeasurement;
    }

    /// <summary>
    /// Returns how many right units make one left unit, only for pairs in the listed order: ("ft",
    /// "in") gives 12 and ("q", "pt") gives 2. Reversed or unlisted pairs such as ("in", "ft")
    /// return 0.
    /// </summary>
    int ReturnedMeasurementRatio(string in_leftMeasurement, string in_rightMeasurement)
    {
        int tMeasurementRatio = 0;
        if (in_leftMeasurement == "ft" && in_rightMeasurement == "in")
        {
            tMeasurementRatio = 12;
        }
        else if (in_leftMeasurement == "yd" && in_rightMeasurement == "ft")
        {
            tMeasurementRatio = 3;
        }
        else if (in_leftMeasurement == "km" && in_rightMeasurement == "m")
        {
            tMeasurementRatio = 1000;
        }
        else if (in_leftMeasurement == "m" && in_rightMeasurement == "cm")
        {
            tMeasurementRatio = 100;
        }
        else if (in_leftMeasurement == "l" && in_rightMeasurement == "ml")
        {
            tMeasurementRatio = 1000;
        }
        else if (in_leftMeasurement == "ℓ" && in_rightMeasurement == "mℓ")
        {
            tMeasurementRatio = 1000;
        }
        else if (in_leftMeasurement == "q" && in_rightMeasurement == "pt")
        {
            tMeasurementRatio = 2;
        }
        else if (in_leftMeasurement == "gal" && in_rightMeasurement == "q")
        {
            tMeasurementRatio = 4;
        }
        else if (in_leftMeasurement == "kg" && in_rightMeasurement == "g")
        {
            tMeasurementRatio = 1000;
        }
        else if (in_leftMeasurement == "lb" && in_rightMeasurement == "oz")
        {
            tMeasurementRatio = 16;
        }
        else if (in_leftMeasurement == "hr" && in_rightMeasurement == "min")
        {
            tMeasurementRatio = 60;
        }
        else if (in_leftMeasurement == "min" && in_rightMeasurement == "sec")
        {
            tMeasurementRatio = 60;
        }
        else
        {
            Debug.Log("error!! Undefined measurement type!!");
        }

        return tMeasurementRatio;
    }

    /// <summary>
    /// Shows all six options; called at the end of the move-in animation, once the tray is in
    /// place.
    /// </summary>
    void PutOptionsOnScreen()
    {
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionObjectArray[i].GetComponent<P44_OptionScript_231_AL>().PutOptionInScreen();
        }
    }

    /// <summary>
    /// Sets a UI2DSprite's width and height together; the object needs that component.
    /// </summary>
    void SetUpSpriteSize(GameObject in_spriteObject, int in_width, int in_height)
    {
        in_spriteObject.GetComponent<UI2DSprite>().width = in_width;
        in_spriteObject.GetComponent<UI2DSprite>().height = in_height;
    }

    /// <summary>
    /// Parks all six cells at y = 800 using their column's row-1 x, the same start point
    /// ResetObjectsBeforeQuestion uses.
    /// </summary>
    void SetQuestionObjectsTopOfMachine()
    {
        for (int i = 0; i < leftSlotObjectArray.Length; i++)
        {
            leftSlotObjectArray[i].transform.localPosition = new Vector3(initialQuestionObjectLeft1Position.x, 800f, 0f);
            rightSlotObjectArray[i].transform.localPosition =
                new Vector3(initialQuestionObjectRight1Position.x, 800f, 0f);
        }
    }

    /// <summary>
    /// Returns the scene to its pre-question state: a new option arrangement, the tray hidden at y
    /// = -1300, the glow cleared, rows parked above at y = 800 with their data reset, lights white,
    /// dolls off screen and the cover shown. InitializeQuestion relies on the arrangement being
    /// ready before setup starts.
    /// </summary>
    void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        RandomizeOptionArrangement();
        optionObjectPositionArea.transform.localPosition = new Vector3(0f, -1300f, 0f);
        lightGlow.GetComponent<UI2DSprite>().color = Color.white;
        lightGlow.GetComponent<UI2DSprite>().alpha = 0f;
        for (int i = 0; i < leftSlotObjectArray.Length; i++)
        {
            // Every row uses its column's row-1 x, so all three stack at one point until the
            // move-in tween spreads them to their own recorded positions.
            leftSlotObjectArray[i].transform.localPosition = new Vector3(initialQuestionObjectLeft1Position.x, 800f, 0f);
            leftSlotScriptArray[i].ResetData();
            rightSlotObjectArray[i].transform.localPosition =
                new Vector3(initialQuestionObjectRight1Position.x, 800f, 0f);
            rightSlotScriptArray[i].ResetData();
        }

        for (int i = 0; i < lightIndicatorObjectArray.Length; i++)
        {
            lightIndicatorObjectArray[i].GetComponent<UI2DSprite>().color = Color.white;
        }

        for (int i = 0; i < dollObjectArray.Length; i++)
        {
            dollScriptArray[i].PutDollOutScreen();
        }

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    void ResetQuestion()
    {
        userAnswerString = string.Empty;
    }

    /// <summary>
    /// Clears the answer string and shows the submit button again.
    /// </summary>
    void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
        OnOffButtons(true);
    }

    /// <summary>
    /// Showing also resets the button tint to white; hiding only deactivates the object.
    /// </summary>
    void OnOffButtons(bool in_isOn)
    {
        if (in_isOn)
        {
            submitButtonObject.SetActive(true);
            submitButtonObject.GetComponent<UI2DSprite>().color = Color.white;
        }
        else if (!in_isOn)
        {
            submitButtonObject.SetActive(false);
        }
    }

    /// <summary>
    /// Normal mode parses the player's difficulty string with int.Parse, which throws on
    /// non-numeric text. Adaptive mode asks the manager, and with neither mode set the result is 1.
    /// </summary>
    int ReturnCurrentDifficulty()
    {
        if (GameSetting.IsNormalGameMode())
        {
            return int.Parse(GetPlayerCurrentDifficulty());
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            return AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
        }
        return 1;
    }

    /// <summary>
    /// Slides the rows down from the parked point with staggered starts so they land together: row
    /// 1 starts at 0 s for 1 s, row 2 at 0.3 s for 0.7 s, and row 3 at 0.6 s for 0.4 s, so all
    /// arrive at 1.0 s. The slot colliders turn on only after that. The tray then overshoots to
    /// -760 and settles at -780, and the options appear about 1.6 s after the start.
    /// </summary>
    IEnumerator StartQuestionObjectsMoveInScreenAnimation()
    {
        sfxAudioSource.PlayOneShot(machineShakeAudio);
        leftRowBeltSpriteAnimationClass.enabled = true;
        rightRowBeltSpriteAnimationClass.enabled = true;
        TweenPosition.Begin(leftSlotObjectArray[0], 1f, initialQuestionObjectLeft1Position);
        TweenPosition.Begin(rightSlotObjectArray[0], 1f, initialQuestionObjectRight1Position);
        yield return new WaitForSeconds(0.3f);
        TweenPosition.Begin(leftSlotObjectArray[1], 0.7f, initialQuestionObjectLeft2Position);
        TweenPosition.Begin(rightSlotObjectArray[1], 0.7f, initialQuestionObjectRight2Position);
        yield return new WaitForSeconds(0.3f);
        TweenPosition.Begin(leftSlotObjectArray[2], 0.4f, initialQuestionObjectLeft3Position);
        TweenPosition.Begin(rightSlotObjectArray[2], 0.4f, initialQuestionObjectRight3Position);
        yield return new WaitForSeconds(0.4f);
        leftRowBeltSpriteAnimationClass.enabled = false;
        rightRowBeltSpriteAnimationClass.enabled = false;
        // Colliders come on only once the rows have stopped, so no option can be placed into a
        // moving slot.
        slot1ObjectScript.OnOffCollider(true);
        slot2ObjectScript.OnOffCollider(true);
        TweenPosition.Begin(optionObjectPositionArea, 0.3f, new Vector3(0f, -760f, 0f));
        yield return new WaitForSeconds(0.3f);
        TweenPosition.Begin(optionObjectPositionArea, 0.1f, new Vector3(0f, -780f, 0f));
        yield return new WaitForSeconds(0.3f);
        PutOptionsOnScreen();
    }

    /// <summary>
    /// After 0.3 s it drops the tray back to -1300, then sends all rows to y = -70 at once with
    /// durations of 0.4, 0.7 and 1 s, so row 1 leaves first. The belts run for that final 1 s.
    /// </summary>
    IEnumerator StartQuestionObjectsOutOfScreenAnimation()
    {
        yield return new WaitForSeconds(0.3f);
        sfxAudioSource.PlayOneShot(machineShakeAudio);
        TweenPosition.Begin(optionObjectPositionArea, 0.3f, new Vector3(0f, -1300f, 0f));
        yield return new WaitForSeconds(0.3f);
        leftRowBeltSpriteAnimationClass.enabled = true;
        rightRowBeltSpriteAnimationClass.enabled = true;
        TweenPosition.Begin(leftSlotObjectArray[0], 0.4f, new Vector3(initialQuestionObjectLeft1Position.x, -70f, 0f));
        TweenPosition.Begin(rightSlotObjectArray[0], 0.4f, new Vector3(initialQuestionObjectRight1Position.x, -70f, 0f));
        TweenPosition.Begin(leftSlotObjectArray[1], 0.7f, new Vector3(initialQuestionObjectLeft2Position.x, -70f, 0f));
        TweenPosition.Begin(rightSlotObjectArray[1], 0.7f, new Vector3(initialQuestionObjectRight2Position.x, -70f, 0f));
        TweenPosition.Begin(leftSlotObjectArray[2], 1f, new Vector3(initialQuestionObjectLeft3Position.x, -70f, 0f));
        TweenPosition.Begin(rightSlotObjectArray[2], 1f, new Vector3(initialQuestionObjectRight3Position.x, -70f, 0f));
        yield return new WaitForSeconds(1f);
        leftRowBeltSpriteAnimationClass.enabled = false;
        rightRowBeltSpriteAnimationClass.enabled = false;
    }

    /// <summary>
    /// Turns the three bottom belts to +90 degrees for a correct answer or -90 for a wrong one and
    /// animates them for 2 s.
    /// </summary>
    IEnumerator StartBottomBeltMoving(bool in_isCorrect)
    {
        Quaternion beltAngle = Quaternion.Euler(0f, 0f, 90f);
        if (!in_isCorrect)
        {
            beltAngle = Quaternion.Euler(0f, 0f, -90f);
        }

        bottomRowBeltObject1.transform.localRotation = beltAngle;
        bottomRowBeltObject2.transform.localRotation = beltAngle;
        bottomRowBeltObject3.transform.localRotation = beltAngle;

        bottomRowBelt1SpriteAnimationClass.enabled = true;
        bottomRowBelt2SpriteAnimationClass.enabled = true;
        bottomRowBelt3SpriteAnimationClass.enabled = true;
        yield return new WaitForSeconds(2f);
        bottomRowBelt1SpriteAnimationClass.enabled = false;
        bottomRowBelt2SpriteAnimationClass.enabled = false;
        bottomRowBelt3SpriteAnimationClass.enabled = false;
    }

    /// <summary>
    /// The tutorial entry only removes the cover; the rows stay parked, unlike in
    /// RunAnimationOfInitializingQuestion.
    /// </summary>
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0f, 0f, 0f));
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// A tutorial submission only waits 0.1 s; no doll, scoring or answer recording follows.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Removes the cover and starts the move-in without waiting for it. It then waits 2 s, longer
    /// than the 1.6 s move-in, before showing the submit button, so the options are out first.
    /// Adaptive mode is told the question is ready at that point, and the hints start 1 s later.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0f, 0f, 0f));
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(StartQuestionObjectsMoveInScreenAnimation());
        yield return new WaitForSeconds(2f);
        OnOffButtons(true);
        if(GameSetting.IsAdaptiveLearningMode()) AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        yield return new WaitForSeconds(1f);
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), true);
    }

    /// <summary>
    /// Plays the result sequence, then records the answer and advances. Rows leave while the
    /// machine's bottom part shakes for 1.5 s; the doors open and one of five dolls plays correct
    /// or wrong feedback with glow and belts. Afterwards the doors close, the answer is saved and
    /// reported to the progress bar, and in normal mode the score is updated before the next
    /// question or the end.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + userAnswerString);
        // Filled in stages below: the correct flag in each branch, then the question id and answer
        // text after the doors close.
        JsonAnswer userAnswer = new JsonAnswer();
        StartCoroutine(StartQuestionObjectsOutOfScreenAnimation());
        // The TweenPosition already on the bottom part runs for 1.5 s and is then switched off,
        // and the position is forced to y = -230 so it stops at the same place every time.
        machineBottomPartObject.GetComponent<TweenPosition>().enabled = true;
        yield return new WaitForSeconds(1.5f);
        machineBottomPartObject.GetComponent<TweenPosition>().enabled = false;
        machineBottomPartObject.transform.localPosition = new Vector3(0f, -230f, 0f);
        yield return new WaitForSeconds(0.5f);

        sfxAudioSource.PlayOneShot(doorOpenAudio);
        TweenScale.Begin(leftDoorObject, 0.2f, new Vector3(0f, 1f, 1f));
        TweenScale.Begin(rightDoorObject, 0.2f, new Vector3(0f, 1f, 1f));
        // Random.Range(0, 5) yields 0 to 4, one per entry in dollScriptArray.
        int randomDollID = UnityEngine.Random.Range(0, 5);
        yield return new WaitForSeconds(0.5f);
        // isCorrect was set by OnAnswerSubmitted before this coroutine started.
        if (isCorrect)
        {
            Debug.Log("correct~~");
            dollScriptArray[randomDollID].SetUpCorrectDoll();
            dollScriptArray[randomDollID].PutCorrectDollInScreen();
            yield return new WaitForSeconds(1f);
            lightGlow.SetActive(true);
            // The glow fades in from alpha 0 to 0.5 over 0.5 s and is then tinted green here, or
            // red in the wrong branch, at 0.7 alpha.
            TweenAlpha.Begin(lightGlow, 0.5f, 0.5f, 0f);
            dollScriptArray[randomDollID].GetComponent<P44_DollScript_231_AL>().TurnCorrectDollToWhite();
            yield return new WaitForSeconds(0.5f);
            TweenColor.Begin(lightGlow, 1f, new Color(120f / 255f, 1f, 55f / 255f, 0.7f));
            dollScriptArray[randomDollID].ActivateCorrectToyAnimation();
            yield return new WaitForSeconds(3.5f);
            StartCoroutine(StartBottomBeltMoving(true));
            dollScriptArray[randomDollID].MoveDollOutScreen(true);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            // Only correct answers raise the correct count.
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            Debug.Log("wrong!!");
            dollScriptArray[randomDollID].SetUpWrongDoll();
            dollScriptArray[randomDollID].PutWrongDollInScreen();
            yield return new WaitForSeconds(1f);
            lightGlow.SetActive(true);
            TweenAlpha.Begin(lightGlow, 0.5f, 0.5f, 0f);
            dollScriptArray[randomDollID].TurnWrongDollToWhite();
            yield return new WaitForSeconds(0.5f);
            TweenColor.Begin(lightGlow, 1f, new Color(220f / 255f, 55f / 255f, 55f / 255f, 0.7f));
            yield return new WaitForSeconds(1.5f);
            StartCoroutine(StartBottomBeltMoving(false));
            dollScriptArray[randomDollID].MoveDollOutScreen(false);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            userAnswer.correct = "0";
            ShowWrong();
            yield return new WaitForSeconds(1.5f);
            // Only wrong answers show the correct-answer panel, held for 3 s before it slides out.
            answerDisplayScript.PlayCorrectPanelIn();
            yield return new WaitForSeconds(3f);
            answerDisplayScript.PlayCorrectPanelOut();
        }
        // Scales the doors back to 1, undoing the zero-width scale applied when they opened, and
        // hides the glow.
        sfxAudioSource.PlayOneShot(doorOpenAudio);
        TweenScale.Begin(leftDoorObject, 0.2f, Vector3.one);
        TweenScale.Begin(rightDoorObject, 0.2f, Vector3.one);
        lightGlow.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Adaptive mode waits frame by frame until the manager's feedback animation ends; the
            // do-while always waits at least one frame, even when nothing is playing.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // Rebuilds the whole table as text, bottom row first: for rows 3, 2 and 1 it joins left
        // and right with '=' and separates rows with " , ", as in "A3=B3 , A2=B2 , A1=B1". Slot
        // cells contribute the player's userInputValue, and other cells their shown optionValue.
        int answerLength = leftSlotScriptArray.Length;
        string pushAnswer = string.Empty;
        for (int i = answerLength - 1; i >= 0; i--)
        {
            string tLeftString = string.Empty;
            string tRightString = string.Empty;

            if (leftSlotScriptArray[i].isSlot)
            {
                tLeftString = leftSlotScriptArray[i].userInputValue;

                if (!rightSlotScriptArray[i].isFilled)
                {
                    tLeftString += measurementType1;
                }
            }
            else
            {
                tLeftString = leftSlotScriptArray[i].optionValue;
            }

            if (rightSlotScriptArray[i].isSlot)
            {
                tRightString = rightSlotScriptArray[i].userInputValue;

                if (!rightSlotScriptArray[i].isFilled)
                {
                    tRightString += measurementType2;
                }
            }
            else
            {
                tRightString = rightSlotScriptArray[i].optionValue;
            }

            pushAnswer += string.Format("{0}={1}", tLeftString, tRightString);

            // No separator is added after row 1, the last row appended.
            if (i != 0)
            {
                pushAnswer += " , ";
            }
        }

        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = pushAnswer;
        AddUserAnswerIntoList(userAnswer);
        Debug.Log("Check User Answer: " + userAnswer.answer);
        yield return new WaitForSeconds(0.1f);
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);
        yield return new WaitForSeconds(0.3f);
        // Counted after the answer is saved and before the progress bar update.
        ownQuestionIndex++;
        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        // Adaptive mode ends the coroutine here; only normal mode goes on to scoring and then ends
        // the game or calls NextQuestion.
        if (GameSetting.IsNormalGameMode())
        {

            yield return new WaitForSeconds(0.5f);
            // Yielding on StartCoroutine waits for the score update to finish before deciding
            // whether to end or continue.
            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);
            // In accuracy mode a wrong answer ends the game at once and clears the
            // correct-answer count.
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

    /// <summary>
    /// Waits a single frame and does nothing else.
    /// </summary>
    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Only logs; no tutorial state changes here.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }
}
