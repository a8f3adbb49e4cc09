using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Fills the hooks of GameManager_ZapZapMath: the base class calls the overrides below for setup,
/// question start, submission and next question, and this class drives its own animations with
/// coroutines.
/// </summary>
public class P44_GameManager_231_AL : GameManager_ZapZapMath
{
    #region JSON classes
    /// <summary>
    /// Typed response wrapper, so that JsonConvert deserializes the data member into
    /// ResponseData_P231 instead of the base ResponseData.
    /// </summary>
    public class JsonResponse_P231 : JsonResponse
    {
        public ResponseData_P231 data { get; set; }
    }

    /// <summary>
    /// Holds two shapes of the question set: questions is a flat list indexed by the question index
    /// in normal mode, and all_questions groups questions by difficulty for adaptive mode.
    /// </summary>
    public class ResponseData_P231 : ResponseData
    {
        public List<ResponseQuestion_P231> questions { get; set; }
        public List<ResponseQuestion_P231_Question> all_questions { get; set; }
    }

    /// <summary>
    /// One difficulty group. difficulty is text: GetQuestions compares it as an exact string, and
    /// DeserializeObjectFromJson converts it with int.Parse, so it must be an integer string such
    /// as "3".
    /// </summary>
    public class ResponseQuestion_P231_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P231> questions { get; set; }
    }


    /// <summary>
    /// Each answer option holds one table row as "left:right", for example "14G:18N", which
    /// SetUpQuestionDetail splits on ':' into the two column strings.
    /// </summary>
    public class ResponseQuestion_P231 : ResponseQuestion
    {
        public string answer_option_1 { get; set; }
        public string answer_option_2 { get; set; }
        public string answer_option_3 { get; set; }
    }
    #endregion

    #region Variables
    /// <summary>
    /// Null until DeserializeObjectFromJson runs. Every real-question lookup and
    /// GetQuestionResponseData read it afterwards.
    /// </summary>
    private JsonResponse_P231 questionData;
    /// <summary>
    /// Replaced on each question by SetUpDummyQuestion or SetUpRealQuestion. Its id is sent as
    /// question_id when the answer is recorded.
    /// </summary>
    private ResponseQuestion_P231 currentQuestionClass = new ResponseQuestion_P231();
    /// <summary>
    /// The five built-in questions are created once here and refilled by GenerateDummyQuestions.
    /// Regenerating overwrites these same instances rather than making new ones.
    /// </summary>
    private ResponseQuestion_P231 dummyQuestion1 = new ResponseQuestion_P231();
    private ResponseQuestion_P231 dummyQuestion2 = new ResponseQuestion_P231();
    private ResponseQuestion_P231 dummyQuestion3 = new ResponseQuestion_P231();
    private ResponseQuestion_P231 dummyQuestion4 = new ResponseQuestion_P231();
    private ResponseQuestion_P231 dummyQuestion5 = new ResponseQuestion_P231();
    /// <summary>
    /// Built by GenerateDummyQuestions in the order 1 to 5, so list index i is the question shown
    /// when GetCurrentQuestionIndex returns i.
    /// </summary>
    private List<ResponseQuestion_P231> dummyQuestionList;

    /// <summary>
    /// Set to true when a tutorial question is initialized and reset to false in OnStart.
    /// </summary>
    public bool isInteractiveTutorial;
    /// <summary>
    /// Result of the latest submission, set in OnAnswerSubmitted and read later by
    /// RunAnimationOfSubmittingAnswer to pick the correct or wrong sequence and to update the
    /// progress bar.
    /// </summary>
    public bool isCorrect;
    /// <summary>
    /// Snapshot of the question index taken once in OnStart, after the index is reset.
    /// </summary>
    public int currentQuestionId;
    /// <summary>
    /// Counts graded answers in this session: zero in OnStart, plus one after each answer recorded
    /// by RunAnimationOfSubmittingAnswer.
    /// </summary>
    private int ownQuestionIndex;
    /// <summary>
    /// Text of the user's two placements as "value+type, value+type", for example "14G, 18N".
    /// OnAnswerSubmitted builds it and the reset methods clear it.
    /// </summary>
    public string userAnswerString;

    /// <summary>
    /// Shown and hidden only through OnOffButtons. It stays hidden until the question's entry
    /// animation has finished.
    /// </summary>
    public GameObject submitButtonObject;

    /// <summary>
    /// Show the two halves of the question pair, set from questionLeftString and
    /// questionRightString.
    /// </summary>
    public GameObject questionObject1;
    public GameObject questionObject2;
    private P44_QuestionSlotScript_231_AL questionObject1Script;
    private P44_QuestionSlotScript_231_AL questionObject2Script;

    //question/answer slots
    //left, right == negative, positive
    public GameObject[] leftSlotObjectArray = new GameObject[3];
    /// <summary>
    /// Together with leftSlotObjectArray, the two columns of the table. Index 0, 1 and 2 hold rows
    /// 1, 2 and 3, which come from answer_option_1, _2 and _3.
    /// </summary>
    public GameObject[] rightSlotObjectArray = new GameObject[3];
    /// <summary>
    /// Cached in OnStart from the object arrays at the same indices, so both script arrays must
    /// keep the length of the object arrays.
    /// </summary>
    private P44_QuestionSlotScript_231_AL[] leftSlotScriptArray = new P44_QuestionSlotScript_231_AL[3];
    private P44_QuestionSlotScript_231_AL[] rightSlotScriptArray = new P44_QuestionSlotScript_231_AL[3];
    /// <summary>
    /// Resting positions recorded in OnStart before anything moves. The entry tween targets them
    /// and the exit tween reuses their x values.
    /// </summary>
    private Vector3 initialQuestionObjectLeft1Position;
    private Vector3 initialQuestionObjectLeft2Position;
    private Vector3 initialQuestionObjectLeft3Position;
    private Vector3 initialQuestionObjectRight1Position;
    private Vector3 initialQuestionObjectRight2Position;
    private Vector3 initialQuestionObjectRight3Position;

    /// <summary>
    /// The two blanks of the current question, reassigned by SetUpQuestionSlot. Each may be any
    /// left or right slot, depending on difficulty and the random layout.
    /// </summary>
    public GameObject slot1Object;
    public GameObject slot2Object;
    /// <summary>
    /// Read by OnAnswerSubmitted for isFilled and isCorrect, and by the entry animation to enable
    /// the blanks' colliders. They are null until the first SetUpQuestionSlot call.
    /// </summary>
    private P44_QuestionSlotScript_231_AL slot1ObjectScript;
    private P44_QuestionSlotScript_231_AL slot2ObjectScript;

    //question strings
    public string questionString;
    /// <summary>
    /// Raw "left:right" text of answer_option_1 to _3 for the current question.
    /// </summary>
    public string optionStringRow1;
    public string optionStringRow2;
    public string optionStringRow3;

    /// <summary>
    /// Halves of the question string, for example "7G" and "9N" from "7G:9N".
    /// </summary>
    public string questionLeftString;
    public string questionRightString;
    /// <summary>
    /// Left and right halves of each option row. The difficulty methods may put a right string in a
    /// left slot and the reverse, so a slot's column does not fix which string it shows.
    /// </summary>
    public string slotLeft1String;
    public string slotLeft2String;
    public string slotLeft3String;
    public string slotRight1String;
    public string slotRight2String;
    public string slotRight3String;

    /// <summary>
    /// Chosen layout for the current question: 0 to 2 in difficulties 1 and 2, and 0 to 5 in
    /// difficulties 3 to 5, because Random.Range with int arguments excludes its maximum.
    /// </summary>
    public int randomPairSlotID;

    //option
    public GameObject[] optionObjectArray = new GameObject[6];
    /// <summary>
    /// Six screen anchors. Option i is placed at anchor randomArrangementArray[i], so the correct
    /// options do not always appear in the same places.
    /// </summary>
    public GameObject[] optionPositionObjectArray = new GameObject[6];
    /// <summary>
    /// A permutation of 0 to 5 rebuilt by RandomizeOptionArrangement before each layout. Entries 0
    /// and 1 place the two correct options and entries 2 to 5 place the distractors.
    /// </summary>
    public int[] randomArrangementArray = new int[6];
    /// <summary>
    /// Parent of the option anchors. It waits off-screen at y = -1300, rises to -760 and settles at
    /// -780 when options appear, and drops back to -1300 on submission.
    /// </summary>
    public GameObject optionObjectPositionArea;

    //belt
    public GameObject leftRowBeltObject;
    /// <summary>
    /// The two side belts only animate while slots travel in or out. Their sprite animations are
    /// toggled by enabling the components.
    /// </summary>
    public GameObject rightRowBeltObject;
    /// <summary>
    /// The five bottom belts are rotated +90 or -90 degrees by StartBottomBeltMoving, depending on
    /// the result, before they animate.
    /// </summary>
    public GameObject bottomRowBeltObject1;
    public GameObject bottomRowBeltObject2;
    public GameObject bottomRowBeltObject3;
    public GameObject bottomRowBeltObject4;
    public GameObject bottomRowBeltObject5;

    /// <summary>
    /// Cached in OnStart and disabled there at once, so every belt stands still until an animation
    /// coroutine enables it.
    /// </summary>
    private UI2DSpriteAnimation leftRowBeltSpriteAnimationClass;
    private UI2DSpriteAnimation rightRowBeltSpriteAnimationClass;
    private UI2DSpriteAnimation bottomRowBelt1SpriteAnimationClass;
    private UI2DSpriteAnimation bottomRowBelt2SpriteAnimationClass;
    private UI2DSpriteAnimation bottomRowBelt3SpriteAnimationClass;
    private UI2DSpriteAnimation bottomRowBelt4SpriteAnimationClass;
    private UI2DSpriteAnimation bottomRowBelt5SpriteAnimationClass;

    //machine and result
    public GameObject machineBottomPartObject;
    /// <summary>
    /// The doors open by tweening their x scale to 0 and close by tweening it back to 1.
    /// </summary>
    public GameObject leftDoorObject;
    public GameObject rightDoorObject;
    /// <summary>
    /// Made invisible (alpha 0) by ResetObjectsBeforeQuestion, then activated, faded and tinted
    /// during the result sequence, and deactivated when the doors close.
    /// </summary>
    public GameObject lightGlow;

    //dolls
    public GameObject[] lightIndicatorObjectArray = new GameObject[4];
    /// <summary>
    /// Five dolls. Each submission shows one of them, chosen with Random.Range(0, 5).
    /// </summary>
    public GameObject[] dollObjectArray = new GameObject[5];
    /// <summary>
    /// Cached in OnStart. The result coroutine and ResetObjectsBeforeQuestion call the doll methods
    /// through it.
    /// </summary>
    private P44_DollScript_231_AL[] dollScriptArray = new P44_DollScript_231_AL[5];

    /// <summary>
    /// The answer objects are a second copy of the table shown on a wrong answer.
    /// SetUpQuestionDetail fills them with the expected values after the layout, so they show what
    /// each slot should have held, swaps included.
    /// </summary>
    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;
    public P44_QuestionSlotScript_231_AL[] answerLeftSlotScriptArray = new P44_QuestionSlotScript_231_AL[3];
    public P44_QuestionSlotScript_231_AL[] answerRightSlotScriptArray = new P44_QuestionSlotScript_231_AL[3];
    public P44_QuestionSlotScript_231_AL answerLeftOptionScript;
    public P44_QuestionSlotScript_231_AL answerRightOptionScript;

    [Header("Other objects")]
    public AudioClip machineShakeAudio;
    public AudioClip doorOpenAudio;
    public AudioSource sfxAudioSource;

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;
    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    /// <summary>
    /// While at scale one and active it hides the board. Question start animations shrink it to
    /// zero, and it is shown again after an answer has been logged.
    /// </summary>
    public GameObject blackCoverSpriteObject;
    #endregion

    #region Functions

    /// <summary>
    /// Parses the whole question set. In adaptive mode it also hands the data to the manager when
    /// online and always sends a difficulty-to-count map. int.Parse throws FormatException on a
    /// non-integer difficulty, and Dictionary.Add throws ArgumentException if two groups share a
    /// difficulty. Example: groups "1" with 10 questions and "2" with 8 give {1: 10, 2: 8}.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P231>(jsonString);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Only the online setup depends on connectivity. The count map below is built and sent
            // whether or not the manager is online.
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            Dictionary<int, int> idToTotalQuestionDictionary = new Dictionary<int, int>();
            // In adaptive mode all_questions must be present, because Count is read without a null
            // check.
            int loopLength = questionData.data.all_questions.Count;
            for (int i = 0; i < loopLength; i++)
            {
                idToTotalQuestionDictionary.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(idToTotalQuestionDictionary);
        }
    }

    /// <summary>
    /// Finds the first group whose difficulty text equals the argument exactly and returns its
    /// list, or null when no group matches. Callers pass int.ToString() output, so difficulty 3
    /// looks for "3".
    /// </summary>
    private List<ResponseQuestion_P231> GetQuestions(string difficulty)
    {
        int length = questionData.data.all_questions.Count;
        for (int i = 0; i < length; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }
        return null;
    }

    /// <summary>
    /// Lets the base class read the data deserialized above. It is null before
    /// DeserializeObjectFromJson has run.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Chooses the question for the current status. Tutorial, or useDummyData outside the tutorial,
    /// reads the built-in list. Otherwise normal mode indexes data.questions and adaptive mode
    /// indexes the group for the manager's difficulty. If neither mode applies, it falls back to
    /// the built-in list. An index past the end of any list throws ArgumentOutOfRangeException.
    /// </summary>
    protected ResponseQuestion_P231 GetCurrentQuestion()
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
                    // The current difficulty must exist in all_questions. Otherwise GetQuestions
                    // returns null and the index on the next lines throws NullReferenceException.
                    int currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P231> tempQuestionList = GetQuestions(currentDifficulty.ToString());
                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return tempQuestionList[questionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }
        // Tutorial status, or a game mode that is neither normal nor adaptive, ends here.
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    //* Unity events

    protected override void OnStart()
    {
        // Voice-over helpers are initialized first, before any question can start.
        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        //check is interactive tutorial / set default
        isInteractiveTutorial = false;
        // The question index is reset before its value is copied into currentQuestionId, so the
        // copy is the starting index.
        isCorrect = false;
        //set current question index
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        // The component lookups below must run before InitializeQuestion, which uses every cached
        // script without checking for null.
        questionObject1Script = questionObject1.GetComponent<P44_QuestionSlotScript_231_AL>();
        questionObject2Script = questionObject2.GetComponent<P44_QuestionSlotScript_231_AL>();
        // The loop uses the left array's length for both columns, so rightSlotObjectArray needs at
        // least as many entries.
        for (int i = 0; i < leftSlotObjectArray.Length; i++)
        {
            leftSlotScriptArray[i] = leftSlotObjectArray[i].GetComponent<P44_QuestionSlotScript_231_AL>();
            rightSlotScriptArray[i] = rightSlotObjectArray[i].GetComponent<P44_QuestionSlotScript_231_AL>();
        }

        //get initial position
        initialQuestionObjectLeft1Position = leftSlotObjectArray[0].transform.localPosition;
        // These six positions are captured before any slot is parked at y = 800, so they hold the
        // scene's resting layout that the entry animation returns to.
        initialQuestionObjectLeft2Position = leftSlotObjectArray[1].transform.localPosition;
        initialQuestionObjectLeft3Position = leftSlotObjectArray[2].transform.localPosition;
        initialQuestionObjectRight1Position = rightSlotObjectArray[0].transform.localPosition;
        initialQuestionObjectRight2Position = rightSlotObjectArray[1].transform.localPosition;
        initialQuestionObjectRight3Position = rightSlotObjectArray[2].transform.localPosition;

        //get belt animation
        leftRowBeltSpriteAnimationClass = leftRowBeltObject.GetComponent<UI2DSpriteAnimation>();
        rightRowBeltSpriteAnimationClass = rightRowBeltObject.GetComponent<UI2DSpriteAnimation>();
        bottomRowBelt1SpriteAnimationClass = bottomRowBeltObject1.GetComponent<UI2DSpriteAnimation>();
        bottomRowBelt2SpriteAnimationClass = bottomRowBeltObject2.GetComponent<UI2DSpriteAnimation>();
        bottomRowBelt3SpriteAnimationClass = bottomRowBeltObject3.GetComponent<UI2DSpriteAnimation>();
        bottomRowBelt4SpriteAnimationClass = bottomRowBeltObject4.GetComponent<UI2DSpriteAnimation>();
        bottomRowBelt5SpriteAnimationClass = bottomRowBeltObject5.GetComponent<UI2DSpriteAnimation>();

        // Belts start disabled, so nothing moves until StartQuestionObjectsMoveInScreenAnimation
        // or StartBottomBeltMoving enables them.
        leftRowBeltSpriteAnimationClass.enabled = false;
        rightRowBeltSpriteAnimationClass.enabled = false;
        bottomRowBelt1SpriteAnimationClass.enabled = false;
        bottomRowBelt2SpriteAnimationClass.enabled = false;
        bottomRowBelt3SpriteAnimationClass.enabled = false;
        bottomRowBelt4SpriteAnimationClass.enabled = false;
        bottomRowBelt5SpriteAnimationClass.enabled = false;

        for (int i = 0; i < dollObjectArray.Length; i++)
        {
            dollScriptArray[i] = dollObjectArray[i].GetComponent<P44_DollScript_231_AL>();
        }

        // Counter of graded answers for this session.
        ownQuestionIndex = 0;

        // The board starts covered. A question's start animation reveals it by scaling this cover
        // to zero.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // The built-in questions must exist before the tutorial asks GetCurrentQuestion for one,
        // and the submit button stays hidden until a question is ready.
        GenerateDummyQuestions();
        OnOffButtons(false);

        Debug.Log("on start() now");
    }

    protected override void SetUpGame()
    {
        // In adaptive mode the manager calls InitializeQuestion both for a new question and for a
        // replayed one, so both paths go through the same reset and layout.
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
    /// The first real question is built when the base class reports that the game has started.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {

    }

    //* Question initialization methods
    protected override void InitializeQuestion()
    {
        // Runs for every question: reset shared state, fill the layout, then start the matching
        // reveal coroutine. For statuses other than TUTORIAL and GAME_STARTED only the reset
        // happens.
        Debug.Log("initialize question for state" + GetCurrentGameStatus());
        // Must come before either setup branch, because it rebuilds randomArrangementArray, which
        // SetUpQuestionSlot and RandomizeOptionValueAndSpriteType read to place the options.
        ResetObjectsBeforeQuestion();

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            // The tutorial uses the built-in questions and only lifts the cover. It does not move
            // slots in or show the options or the submit button.
            isInteractiveTutorial = true;
            SetUpDummyQuestion();
            StartCoroutine(RunAnimationOfInitializingTutorialQuestion());
        }
        else if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            // The real path picks a question from the data, lays it out and runs the full entry
            // sequence, which ends by enabling the submit button.
            SetUpRealQuestion();
            StartCoroutine(RunAnimationOfInitializingQuestion());
        }
        Debug.Log("finish initialize question");
    }

    protected override void ProceedToGameTutorial()
    {
        Debug.Log("proceed to game tutorial () now");
        // The tutorial starts through the same InitializeQuestion path, which sees TUTORIAL
        // status.
        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        // StartGame is the base-class entry point for real play.
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {
        // Stops the hint effects before grading. RandomTScaleScript must be on this same
        // GameObject, or GetComponent returns null and the call throws.
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), false);
        OnOffButtons(false);
        isCorrect = true;
        // Every option object leaves the screen, including any still sitting in a slot.
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionObjectArray[i].GetComponent<P44_OptionScript_231_AL>().PutOptionOutScreen();
        }

        // Concatenates value and type. A slot holding "14" and "G" gives "14G", and a slot cleared
        // by PutOptionOutSlot gives "0" with an empty type, so "0".
        string slot1Answer = slot1ObjectScript.userInputValue.ToString() + slot1ObjectScript.userSpriteType.ToString();
        string slot2Answer = slot2ObjectScript.userInputValue.ToString() + slot2ObjectScript.userSpriteType.ToString();

        // Only a filled blank is redrawn with the value the player placed. An empty blank keeps
        // its look.
        if (slot1ObjectScript.isFilled)
        {
            slot1ObjectScript.SetUpQuestionObject231(slot1Answer);
        }
        if (slot2ObjectScript.isFilled)
        {
            slot2ObjectScript.SetUpQuestionObject231(slot2Answer);
        }

        // For example "14G, 18N". It is used in logs and cleared at the next reset.
        userAnswerString = slot1Answer + ", " + slot2Answer;

        // Four lights report the two blanks: all green when both are right, all red when both are
        // wrong, and in mixed results lights 0 and 1 show slot 1 while lights 2 and 3 show slot 2.
        // The indices are fixed, so the array needs at least four entries.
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

        // Which result sequence runs depends on status. Any other status grades the answer but
        // starts no sequence.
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
        // The whole result sequence, including recording the answer and advancing, runs inside
        // this coroutine.
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        // The tutorial result is only a short wait. No answer is recorded here.
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        // The next question goes through the same reset and layout as the first.
        InitializeQuestion();
    }

    //* Dummy testing methods
    protected override void GenerateDummyQuestions()
    {
        // A new list on each call, filled with the same five instances. Entry k has id and
        // difficulty k. Each option row is the question scaled: "7G:9N" times 2, 3 and 5 gives
        // "14G:18N", "21G:27N" and "35G:45N".
        dummyQuestionList = new List<ResponseQuestion_P231>();

        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question = "7G:9N";
        dummyQuestion1.answer_option_1 = "14G:18N";
        dummyQuestion1.answer_option_2 = "21G:27N";
        dummyQuestion1.answer_option_3 = "35G:45N";

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question = "8G:1N";
        dummyQuestion2.answer_option_1 = "24G:3N";
        dummyQuestion2.answer_option_2 = "32G:4N";
        dummyQuestion2.answer_option_3 = "40G:5N";

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question = "3G:8N";
        dummyQuestion3.answer_option_1 = "6G:16N";
        dummyQuestion3.answer_option_2 = "12G:32N";
        dummyQuestion3.answer_option_3 = "15G:40N";

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "7G:4N";
        dummyQuestion4.answer_option_1 = "42G:24N";
        dummyQuestion4.answer_option_2 = "49G:28N";
        dummyQuestion4.answer_option_3 = "56G:32N";

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.question = "1G:5N";
        dummyQuestion5.answer_option_1 = "6G:30N";
        dummyQuestion5.answer_option_2 = "8G:40N";
        dummyQuestion5.answer_option_3 = "9G:45N";

        // Insertion order fixes which question each index returns.
        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    void Update()
    {
    }

    //* Button events
    public void OnClickSubmitButton()
    {
        // The submit button goes straight to grading. There is no check here that both blanks are
        // filled, so empty blanks are graded as wrong.
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }

    public void OnClickResetButton()
    {
        // Reset only clears userAnswerString. Slot contents and option positions are left as they
        // are.
        Debug.Log("pressing reset button");
        ResetQuestion();
    }

    //* Option scripts method passing variables methods
    public void PutOptionInSlotAndCheckIsCorrect(GameObject in_optionObject, GameObject in_slotObject)
    {
        // A placement is correct only when both the number and the type match the slot's expected
        // pair. Option "14"/"G" into a slot expecting "14"/"G" is correct, while "14"/"N" is
        // wrong.
        if (in_optionObject.GetComponent<P44_OptionScript_231_AL>().optionValue == in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().optionValue &&
            in_optionObject.GetComponent<P44_OptionScript_231_AL>().optionSpriteType == in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().optionSpriteType)
        {
            in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().isCorrect = true;
        }
        else
        {
            in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().isCorrect = false;
        }
        // The player's actual value and type are stored apart from the expected ones, so
        // OnAnswerSubmitted and the answer log can show what was placed.
        in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().userInputValue = in_optionObject.GetComponent<P44_OptionScript_231_AL>().optionValue;
        in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().userSpriteType = in_optionObject.GetComponent<P44_OptionScript_231_AL>().optionSpriteType;
        // Marking the slot filled and turning off its collider stops a second option from being
        // dropped on it until PutOptionOutSlot reopens it.
        in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().isFilled = true;
        in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().OnOffCollider(false);
        Debug.Log("check is correct, slot answer value: " + in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().optionValue + ", slot answer sprite type:" +in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().optionSpriteType + "," + in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().isCorrect);
    }

    public void PutOptionOutSlot(GameObject in_optionObject, GameObject in_slotObject)
    {
        // Reverses a placement: the value goes back to "0", the type is emptied and isCorrect is
        // set to false, so an emptied blank is graded wrong. The collider is turned back on so the
        // slot can take another option.
        in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().userInputValue = "0";
        in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().userSpriteType = string.Empty;
        in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().isFilled = false;
        in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().isCorrect = false;
        in_slotObject.GetComponent<P44_QuestionSlotScript_231_AL>().OnOffCollider(true);
    }

    //* Difficulty level set-up methods
    private void SetUpDifficulty1()
    {
        // The left column is shown in full. The right column shows one row at random and blanks
        // the other two. With randomPairSlotID = 1, right slot 1 shows slotRight2String, and right
        // slots 0 and 2 become blanks expecting slotRight1String and slotRight3String.
        Debug.Log("Set up difficulty 1");

        leftSlotScriptArray[0].SetUpQuestionObject231(slotLeft1String);
        leftSlotScriptArray[1].SetUpQuestionObject231(slotLeft2String);
        leftSlotScriptArray[2].SetUpQuestionObject231(slotLeft3String);

        // Random.Range(0, 3) with ints returns 0, 1 or 2.
        randomPairSlotID = Random.Range(0, 3);
        Debug.Log("random pair slot id:" + randomPairSlotID);

        switch (randomPairSlotID)
        {
            case 0:
                rightSlotScriptArray[2].SetUpQuestionObject231(slotRight3String);
                SetUpQuestionSlot(slotRight1String, slotRight2String, rightSlotObjectArray[0], rightSlotObjectArray[1]);
                break;
            case 1:
                rightSlotScriptArray[1].SetUpQuestionObject231(slotRight2String);
                SetUpQuestionSlot(slotRight1String, slotRight3String, rightSlotObjectArray[0], rightSlotObjectArray[2]);
                break;
            case 2:
                rightSlotScriptArray[0].SetUpQuestionObject231(slotRight1String);
                SetUpQuestionSlot(slotRight2String, slotRight3String, rightSlotObjectArray[1], rightSlotObjectArray[2]);
                break;
            default:
                Debug.Log("error in set up difficulty 1");
                break;
        }

        // The four distractors are (1 to 9) times (2 to 5), because the maximum 6 is excluded.
        RandomizeOptionValueAndSpriteType(2,6);
    }

    private void SetUpDifficulty2()
    {
        // The mirror of difficulty 1: the right column is shown in full and two of the three left
        // slots become blanks.
        Debug.Log("Set up difficulty 2");

        rightSlotScriptArray[0].SetUpQuestionObject231(slotRight1String);
        rightSlotScriptArray[1].SetUpQuestionObject231(slotRight2String);
        rightSlotScriptArray[2].SetUpQuestionObject231(slotRight3String);

        randomPairSlotID = Random.Range(0, 3);
        Debug.Log("random pair slot id:" + randomPairSlotID);

        switch (randomPairSlotID)
        {
            case 0:
                leftSlotScriptArray[2].SetUpQuestionObject231(slotLeft3String);
                SetUpQuestionSlot(slotLeft1String, slotLeft2String, leftSlotObjectArray[0], leftSlotObjectArray[1]);
                break;
            case 1:
                leftSlotScriptArray[1].SetUpQuestionObject231(slotLeft2String);
                SetUpQuestionSlot(slotLeft1String, slotLeft3String, leftSlotObjectArray[0], leftSlotObjectArray[2]);
                break;
            case 2:
                leftSlotScriptArray[0].SetUpQuestionObject231(slotLeft1String);
                SetUpQuestionSlot(slotLeft2String, slotLeft3String, leftSlotObjectArray[1], leftSlotObjectArray[2]);
                break;
            default:
                Debug.Log("error in set up difficulty 2");
                break;
        }

        RandomizeOptionValueAndSpriteType(2, 6);
    }

    private void SetUpDifficulty3()
    {
        // Each of the six layouts swaps the halves of some rows. Case 0 swaps row 2, case 1 rows 1
        // and 3, case 2 rows 2 and 3, case 3 row 1, case 4 row 3 and case 5 rows 1 and 2. Then
        // randomPairSlotType (0 to 2) picks two right-column slots to blank.
        Debug.Log("Set up difficulty 3");

        randomPairSlotID = Random.Range(0, 6);
        int randomPairSlotType = Random.Range(0, 3);
        Debug.Log("random pair slot id:" + randomPairSlotID);

        // Each blank's expected string is whatever that slot was just given. In case 0 with type
        // 0, right slot 0 holds slotRight1String and right slot 1 holds slotLeft2String because
        // row 2 is swapped, so those are the two expected answers. SetUpQuestionSlot runs after
        // SetUpQuestionObject231 on the same slots.
        switch (randomPairSlotID)
        {
            case 0:
                leftSlotScriptArray[0].SetUpQuestionObject231(slotLeft1String);
                rightSlotScriptArray[0].SetUpQuestionObject231(slotRight1String);
                leftSlotScriptArray[1].SetUpQuestionObject231(slotRight2String);
                rightSlotScriptArray[1].SetUpQuestionObject231(slotLeft2String);
                leftSlotScriptArray[2].SetUpQuestionObject231(slotLeft3String);
                rightSlotScriptArray[2].SetUpQuestionObject231(slotRight3String);
                if (randomPairSlotType == 0)
                {
                    SetUpQuestionSlot(slotRight1String,slotLeft2String, rightSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomPairSlotType == 1)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight3String, rightSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 2)
                {
                    SetUpQuestionSlot(slotLeft2String, slotRight3String, rightSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                break;
            case 1:
                leftSlotScriptArray[0].SetUpQuestionObject231(slotRight1String);
                rightSlotScriptArray[0].SetUpQuestionObject231(slotLeft1String);
                leftSlotScriptArray[1].SetUpQuestionObject231(slotLeft2String);
                rightSlotScriptArray[1].SetUpQuestionObject231(slotRight2String);
                leftSlotScriptArray[2].SetUpQuestionObject231(slotRight3String);
                rightSlotScriptArray[2].SetUpQuestionObject231(slotLeft3String);
                if (randomPairSlotType == 0)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight2String, rightSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomPairSlotType == 1)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft3String, rightSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotLeft3String, rightSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                break;
            case 2:
                leftSlotScriptArray[0].SetUpQuestionObject231(slotLeft1String);
                rightSlotScriptArray[0].SetUpQuestionObject231(slotRight1String);
                leftSlotScriptArray[1].SetUpQuestionObject231(slotRight2String);
                rightSlotScriptArray[1].SetUpQuestionObject231(slotLeft2String);
                leftSlotScriptArray[2].SetUpQuestionObject231(slotRight3String);
                rightSlotScriptArray[2].SetUpQuestionObject231(slotLeft3String);
                if (randomPairSlotType == 0)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft2String, rightSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomPairSlotType == 1)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft3String, rightSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 2)
                {
                    SetUpQuestionSlot(slotLeft2String, slotLeft3String, rightSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                break;
            case 3:
                leftSlotScriptArray[0].SetUpQuestionObject231(slotRight1String);
                rightSlotScriptArray[0].SetUpQuestionObject231(slotLeft1String);
                leftSlotScriptArray[1].SetUpQuestionObject231(slotLeft2String);
                rightSlotScriptArray[1].SetUpQuestionObject231(slotRight2String);
                leftSlotScriptArray[2].SetUpQuestionObject231(slotLeft3String);
                rightSlotScriptArray[2].SetUpQuestionObject231(slotRight3String);
                if (randomPairSlotType == 0)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight2String, rightSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomPairSlotType == 1)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight3String, rightSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight3String, rightSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                break;
            case 4:
                leftSlotScriptArray[0].SetUpQuestionObject231(slotLeft1String);
                rightSlotScriptArray[0].SetUpQuestionObject231(slotRight1String);
                leftSlotScriptArray[1].SetUpQuestionObject231(slotLeft2String);
                rightSlotScriptArray[1].SetUpQuestionObject231(slotRight2String);
                leftSlotScriptArray[2].SetUpQuestionObject231(slotRight3String);
                rightSlotScriptArray[2].SetUpQuestionObject231(slotLeft3String);
                if (randomPairSlotType == 0)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight2String, rightSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomPairSlotType == 1)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft3String, rightSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotLeft3String, rightSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                break;
            case 5:
                leftSlotScriptArray[0].SetUpQuestionObject231(slotRight1String);
                rightSlotScriptArray[0].SetUpQuestionObject231(slotLeft1String);
                leftSlotScriptArray[1].SetUpQuestionObject231(slotRight2String);
                rightSlotScriptArray[1].SetUpQuestionObject231(slotLeft2String);
                leftSlotScriptArray[2].SetUpQuestionObject231(slotLeft3String);
                rightSlotScriptArray[2].SetUpQuestionObject231(slotRight3String);
                if (randomPairSlotType == 0)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft2String, rightSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomPairSlotType == 1)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight3String, rightSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 2)
                {
                    SetUpQuestionSlot(slotLeft2String, slotRight3String, rightSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                break;
            default:
                Debug.Log("error in set up difficulty 3");
                break;
        }

        // The same distractor range as difficulties 1 and 2: products of 1 to 9 and 2 to 5.
        RandomizeOptionValueAndSpriteType(2, 6);
    }

    private void SetUpDifficulty4()
    {
        // Uses the same six row-swap layouts as difficulty 3, but the two blanks come from the
        // left column. Example: case 2 with type 0 shows slotLeft1String in left slot 0 and
        // slotRight2String in left slot 1, and those become the expected answers.
        Debug.Log("Set up difficulty 4");

        randomPairSlotID = Random.Range(0, 6);
        int randomPairSlotType = Random.Range(0, 3);
        Debug.Log("random pair slot id:" + randomPairSlotID);

        switch (randomPairSlotID)
        {
            case 0:
                leftSlotScriptArray[0].SetUpQuestionObject231(slotLeft1String);
                rightSlotScriptArray[0].SetUpQuestionObject231(slotRight1String);
                leftSlotScriptArray[1].SetUpQuestionObject231(slotRight2String);
                rightSlotScriptArray[1].SetUpQuestionObject231(slotLeft2String);
                leftSlotScriptArray[2].SetUpQuestionObject231(slotLeft3String);
                rightSlotScriptArray[2].SetUpQuestionObject231(slotRight3String);
                if (randomPairSlotType == 0)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight2String, leftSlotObjectArray[0], leftSlotObjectArray[1]);
                }
                else if (randomPairSlotType == 1)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft3String, leftSlotObjectArray[0], leftSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotLeft3String, leftSlotObjectArray[1], leftSlotObjectArray[2]);
                }
                break;
            case 1:
                leftSlotScriptArray[0].SetUpQuestionObject231(slotRight1String);
                rightSlotScriptArray[0].SetUpQuestionObject231(slotLeft1String);
                leftSlotScriptArray[1].SetUpQuestionObject231(slotLeft2String);
                rightSlotScriptArray[1].SetUpQuestionObject231(slotRight2String);
                leftSlotScriptArray[2].SetUpQuestionObject231(slotRight3String);
                rightSlotScriptArray[2].SetUpQuestionObject231(slotLeft3String);
                if (randomPairSlotType == 0)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft2String, leftSlotObjectArray[0], leftSlotObjectArray[1]);
                }
                else if (randomPairSlotType == 1)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight3String, leftSlotObjectArray[0], leftSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 2)
                {
                    SetUpQuestionSlot(slotLeft2String, slotRight3String, leftSlotObjectArray[1], leftSlotObjectArray[2]);
                }
                break;
            case 2:
                leftSlotScriptArray[0].SetUpQuestionObject231(slotLeft1String);
                rightSlotScriptArray[0].SetUpQuestionObject231(slotRight1String);
                leftSlotScriptArray[1].SetUpQuestionObject231(slotRight2String);
                rightSlotScriptArray[1].SetUpQuestionObject231(slotLeft2String);
                leftSlotScriptArray[2].SetUpQuestionObject231(slotRight3String);
                rightSlotScriptArray[2].SetUpQuestionObject231(slotLeft3String);
                if (randomPairSlotType == 0)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight2String, leftSlotObjectArray[0], leftSlotObjectArray[1]);
                }
                else if (randomPairSlotType == 1)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight3String, leftSlotObjectArray[0], leftSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight3String, leftSlotObjectArray[1], leftSlotObjectArray[2]);
                }
                break;
            case 3:
                leftSlotScriptArray[0].SetUpQuestionObject231(slotRight1String);
                rightSlotScriptArray[0].SetUpQuestionObject231(slotLeft1String);
                leftSlotScriptArray[1].SetUpQuestionObject231(slotLeft2String);
                rightSlotScriptArray[1].SetUpQuestionObject231(slotRight2String);
                leftSlotScriptArray[2].SetUpQuestionObject231(slotLeft3String);
                rightSlotScriptArray[2].SetUpQuestionObject231(slotRight3String);
                if (randomPairSlotType == 0)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft2String, leftSlotObjectArray[0], leftSlotObjectArray[1]);
                }
                else if (randomPairSlotType == 1)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft3String, leftSlotObjectArray[0], leftSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 2)
                {
                    SetUpQuestionSlot(slotLeft2String, slotLeft3String, leftSlotObjectArray[1], leftSlotObjectArray[2]);
                }
                break;
            case 4:
                leftSlotScriptArray[0].SetUpQuestionObject231(slotLeft1String);
                rightSlotScriptArray[0].SetUpQuestionObject231(slotRight1String);
                leftSlotScriptArray[1].SetUpQuestionObject231(slotLeft2String);
                rightSlotScriptArray[1].SetUpQuestionObject231(slotRight2String);
                leftSlotScriptArray[2].SetUpQuestionObject231(slotRight3String);
                rightSlotScriptArray[2].SetUpQuestionObject231(slotLeft3String);
                if (randomPairSlotType == 0)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft2String, leftSlotObjectArray[0], leftSlotObjectArray[1]);
                }
                else if (randomPairSlotType == 1)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight3String, leftSlotObjectArray[0], leftSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 2)
                {
                    SetUpQuestionSlot(slotLeft2String, slotRight3String, leftSlotObjectArray[1], leftSlotObjectArray[2]);
                }
                break;
            case 5:
                leftSlotScriptArray[0].SetUpQuestionObject231(slotRight1String);
                rightSlotScriptArray[0].SetUpQuestionObject231(slotLeft1String);
                leftSlotScriptArray[1].SetUpQuestionObject231(slotRight2String);
                rightSlotScriptArray[1].SetUpQuestionObject231(slotLeft2String);
                leftSlotScriptArray[2].SetUpQuestionObject231(slotLeft3String);
                rightSlotScriptArray[2].SetUpQuestionObject231(slotRight3String);
                if (randomPairSlotType == 0)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight2String, leftSlotObjectArray[0], leftSlotObjectArray[1]);
                }
                else if (randomPairSlotType == 1)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft3String, leftSlotObjectArray[0], leftSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotLeft3String, leftSlotObjectArray[1], leftSlotObjectArray[2]);
                }
                break;
            default:
                Debug.Log("error in set up difficulty 4");
                break;
        }

        // Larger distractors: (1 to 9) times (6 to 9), so the values range from 6 to 81.
        RandomizeOptionValueAndSpriteType(6, 10);

    }

    private void SetUpDifficulty5()
    {
        // Uses the same six row-swap layouts, but blanks one left slot and one right slot.
        // randomPairSlotType is drawn from Random.Range(3, 9), so it takes the values 3 to 8, and
        // each value names a left-right pair of slots.
        Debug.Log("Set up difficulty 5");

        randomPairSlotID = Random.Range(0, 6);
        int randomPairSlotType = Random.Range(3, 9);
        Debug.Log("random pair slot id:" + randomPairSlotID + "random slot type: " + randomPairSlotType);

        // Example: case 1 with type 3 puts slotRight1String in left slot 0 and slotRight2String in
        // right slot 1, so those two slots become the blanks with those expected strings.
        switch (randomPairSlotID)
        {
            case 0:
                leftSlotScriptArray[0].SetUpQuestionObject231(slotLeft1String);
                rightSlotScriptArray[0].SetUpQuestionObject231(slotRight1String);
                leftSlotScriptArray[1].SetUpQuestionObject231(slotRight2String);
                rightSlotScriptArray[1].SetUpQuestionObject231(slotLeft2String);
                leftSlotScriptArray[2].SetUpQuestionObject231(slotLeft3String);
                rightSlotScriptArray[2].SetUpQuestionObject231(slotRight3String);
                if (randomPairSlotType == 0)
                {
                    SetUpQuestionSlot(slotLeft3String, slotLeft2String, leftSlotObjectArray[2], rightSlotObjectArray[1]);
                }
                else if (randomPairSlotType == 1)
                {
                    SetUpQuestionSlot(slotLeft3String, slotRight1String, leftSlotObjectArray[2], rightSlotObjectArray[0]);
                }
                else if (randomPairSlotType == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight1String, leftSlotObjectArray[1], rightSlotObjectArray[0]);
                }
                else if (randomPairSlotType == 3)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft2String, leftSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomPairSlotType == 4)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight3String, leftSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 5)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight1String, leftSlotObjectArray[1], rightSlotObjectArray[0]);
                }
                else if (randomPairSlotType == 6)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight3String, leftSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 7)
                {
                    SetUpQuestionSlot(slotLeft3String, slotRight1String, leftSlotObjectArray[2], rightSlotObjectArray[0]);
                }
                else if (randomPairSlotType == 8)
                {
                    SetUpQuestionSlot(slotLeft3String, slotLeft2String, leftSlotObjectArray[2], rightSlotObjectArray[1]);
                }
                break;
            case 1:
                leftSlotScriptArray[0].SetUpQuestionObject231(slotRight1String);
                rightSlotScriptArray[0].SetUpQuestionObject231(slotLeft1String);
                leftSlotScriptArray[1].SetUpQuestionObject231(slotLeft2String);
                rightSlotScriptArray[1].SetUpQuestionObject231(slotRight2String);
                leftSlotScriptArray[2].SetUpQuestionObject231(slotRight3String);
                rightSlotScriptArray[2].SetUpQuestionObject231(slotLeft3String);
                if (randomPairSlotType == 0)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight2String, leftSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomPairSlotType == 1)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft3String, leftSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 2)
                {
                    SetUpQuestionSlot(slotLeft2String, slotLeft1String, leftSlotObjectArray[1], rightSlotObjectArray[0]);
                }
                else if (randomPairSlotType == 3)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight2String, leftSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomPairSlotType == 4)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft3String, leftSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 5)
                {
                    SetUpQuestionSlot(slotLeft2String, slotLeft1String, leftSlotObjectArray[1], rightSlotObjectArray[0]);
                }
                else if (randomPairSlotType == 6)
                {
                    SetUpQuestionSlot(slotLeft2String, slotLeft3String, leftSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 7)
                {
                    SetUpQuestionSlot(slotRight3String, slotLeft1String, leftSlotObjectArray[2], rightSlotObjectArray[0]);
                }
                else if (randomPairSlotType == 8)
                {
                    SetUpQuestionSlot(slotRight3String, slotRight2String, leftSlotObjectArray[2], rightSlotObjectArray[1]);
                }
                break;
            case 2:
                leftSlotScriptArray[0].SetUpQuestionObject231(slotLeft1String);
                rightSlotScriptArray[0].SetUpQuestionObject231(slotRight1String);
                leftSlotScriptArray[1].SetUpQuestionObject231(slotRight2String);
                rightSlotScriptArray[1].SetUpQuestionObject231(slotLeft2String);
                leftSlotScriptArray[2].SetUpQuestionObject231(slotRight3String);
                rightSlotScriptArray[2].SetUpQuestionObject231(slotLeft3String);
                if (randomPairSlotType == 0)
                {
                    SetUpQuestionSlot(slotRight3String, slotRight1String, leftSlotObjectArray[2], rightSlotObjectArray[0]);
                }
                else if (randomPairSlotType == 1)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight1String, leftSlotObjectArray[1], rightSlotObjectArray[0]);
                }
                else if (randomPairSlotType == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotLeft3String, leftSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 3)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft2String, leftSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomPairSlotType == 4)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft3String, leftSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 5)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight1String, leftSlotObjectArray[1], rightSlotObjectArray[0]);
                }
                else if (randomPairSlotType == 6)
                {
                    SetUpQuestionSlot(slotRight2String, slotLeft3String, leftSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 7)
                {
                    SetUpQuestionSlot(slotRight3String, slotRight1String, leftSlotObjectArray[2], rightSlotObjectArray[0]);
                }
                else if (randomPairSlotType == 8)
                {
                    SetUpQuestionSlot(slotRight3String, slotLeft2String, leftSlotObjectArray[2], rightSlotObjectArray[1]);
                }
                break;
            case 3:
                leftSlotScriptArray[0].SetUpQuestionObject231(slotRight1String);
                rightSlotScriptArray[0].SetUpQuestionObject231(slotLeft1String);
                leftSlotScriptArray[1].SetUpQuestionObject231(slotLeft2String);
                rightSlotScriptArray[1].SetUpQuestionObject231(slotRight2String);
                leftSlotScriptArray[2].SetUpQuestionObject231(slotLeft3String);
                rightSlotScriptArray[2].SetUpQuestionObject231(slotRight3String);
                if (randomPairSlotType == 0)
                {
                    
                }
                else if (randomPairSlotType == 1)
                {
                    
                }
                else if (randomPairSlotType == 2)
                {
                    
                }
                else if (randomPairSlotType == 3)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight2String, leftSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomPairSlotType == 4)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight3String, leftSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 5)
                {
                    SetUpQuestionSlot(slotLeft2String, slotLeft1String, leftSlotObjectArray[1], rightSlotObjectArray[0]);
                }
                else if (randomPairSlotType == 6)
                {
                    SetUpQuestionSlot(slotLeft2String, slotRight3String, leftSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 7)
                {
                    SetUpQuestionSlot(slotLeft3String, slotLeft1String, leftSlotObjectArray[2], rightSlotObjectArray[0]);
                }
                else if (randomPairSlotType == 8)
                {
                    SetUpQuestionSlot(slotLeft3String, slotRight2String, leftSlotObjectArray[2], rightSlotObjectArray[1]);
                }
                break;
            case 4:
                leftSlotScriptArray[0].SetUpQuestionObject231(slotLeft1String);
                rightSlotScriptArray[0].SetUpQuestionObject231(slotRight1String);
                leftSlotScriptArray[1].SetUpQuestionObject231(slotLeft2String);
                rightSlotScriptArray[1].SetUpQuestionObject231(slotRight2String);
                leftSlotScriptArray[2].SetUpQuestionObject231(slotRight3String);
                rightSlotScriptArray[2].SetUpQuestionObject231(slotLeft3String);
                if (randomPairSlotType == 0)
                {

                }
                else if (randomPairSlotType == 1)
                {

                }
                else if (randomPairSlotType == 2)
                {

                }
                else if (randomPairSlotType == 3)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight2String, leftSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomPairSlotType == 4)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft3String, leftSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 5)
                {
                    SetUpQuestionSlot(slotLeft2String, slotRight1String, leftSlotObjectArray[1], rightSlotObjectArray[0]);
                }
                else if (randomPairSlotType == 6)
                {
                    SetUpQuestionSlot(slotLeft2String, slotLeft3String, leftSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 7)
                {
                    SetUpQuestionSlot(slotRight3String, slotRight1String, leftSlotObjectArray[2], rightSlotObjectArray[0]);
                }
                else if (randomPairSlotType == 8)
                {
                    SetUpQuestionSlot(slotRight3String, slotRight2String, leftSlotObjectArray[2], rightSlotObjectArray[1]);
                }
                break;
            case 5:
                leftSlotScriptArray[0].SetUpQuestionObject231(slotRight1String);
                rightSlotScriptArray[0].SetUpQuestionObject231(slotLeft1String);
                leftSlotScriptArray[1].SetUpQuestionObject231(slotRight2String);
                rightSlotScriptArray[1].SetUpQuestionObject231(slotLeft2String);
                leftSlotScriptArray[2].SetUpQuestionObject231(slotLeft3String);
                rightSlotScriptArray[2].SetUpQuestionObject231(slotRight3String);
                if (randomPairSlotType == 0)
                {

                }
                else if (randomPairSlotType == 1)
                {

                }
                else if (randomPairSlotType == 2)
                {

                }
                else if (randomPairSlotType == 3)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft2String, leftSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomPairSlotType == 4)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight3String, leftSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 5)
                {
                    SetUpQuestionSlot(slotRight2String, slotLeft1String, leftSlotObjectArray[1], rightSlotObjectArray[0]);
                }
                else if (randomPairSlotType == 6)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight3String, leftSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                else if (randomPairSlotType == 7)
                {
                    SetUpQuestionSlot(slotLeft3String, slotLeft1String, leftSlotObjectArray[2], rightSlotObjectArray[0]);
                }
                else if (randomPairSlotType == 8)
                {
                    SetUpQuestionSlot(slotLeft3String, slotLeft2String, leftSlotObjectArray[2], rightSlotObjectArray[1]);
                }
                break;
            default:
                Debug.Log("error in set up difficulty 5");
                break;
        }

        // The same larger distractor range as difficulty 4.
        RandomizeOptionValueAndSpriteType(6, 10);
    }

    private void RandomizeOptionArrangement()
    {
        // Builds a random permutation of 0 to 5 by rejection: draw 0 to 5 and keep the number only
        // if it is not already stored. With draws 3, 3, 0 the array starts [3, 0, -1, …], because
        // the second 3 is discarded. The number of draws is random, but the loop ends once all six
        // values have been drawn.
        Debug.Log("randomize options arrangement");
        // A new array replaces the inspector-sized one on every call.
        randomArrangementArray = new int[6];

        for (int i = 0; i < randomArrangementArray.Length; i++)
        {
            // -1 marks empty cells, because 0 is a valid position and would otherwise look already
            // taken.
            randomArrangementArray[i] = -1;
        }

        int currentIndex = 0;
        bool isExisted = false;
        do
        {
            isExisted = false;
            int randomInt = Random.Range(0, 6);
            for (int i = 0; i < randomArrangementArray.Length; i++)
            {
                if (randomInt == randomArrangementArray[i])
                {
                    isExisted = true;
                    break;
                }
            }
            if (!isExisted)
            {
                randomArrangementArray[currentIndex] = randomInt;
                currentIndex++;
            }
        } while (currentIndex < 6);
    }

    private void RandomizeOptionValueAndSpriteType(int in_min, int in_max)
    {
        // Fills options 2 to 5 only, since options 0 and 1 hold the correct strings set by
        // SetUpQuestionSlot. Each distractor is value1 × value2 with a type letter, for example 7
        // × 4 with type 1 gives "28N".
        Debug.Log("randomize 4 other options");

        for (int i = 2; i < optionObjectArray.Length; i++)
        {
            int randomValue1 = Random.Range(1, 10);
            int randomValue2 = Random.Range(in_min, in_max);
            int randomValueX = randomValue1 * randomValue2;
            // Random.Range(0, 2) returns 0 or 1, so one of the two branches always sets the
            // string.
            int randomSpriteType = Random.Range(0, 2);

            string optionString = string.Empty;
            if (randomSpriteType == 0)
            {
                optionString = randomValueX.ToString() + "G";
            }
            else if (randomSpriteType == 1) {
                optionString = randomValueX.ToString() + "N";
            }

            // Distractor i goes to anchor randomArrangementArray[i], so randomArrangementArray
            // must already hold a full permutation.
            optionObjectArray[i].GetComponent<P44_OptionScript_231_AL>().SetUpOptionObject231(optionString, optionPositionObjectArray[randomArrangementArray[i]]);
        }
    }

    private void SetUpQuestionSlot(string in_slot1OptionString, string in_slot2OptionString, GameObject in_slot1Object, GameObject in_slot2Object)
    {
        // Turns the two chosen slots into blanks that expect the given strings. Options 0 and 1
        // get those same strings, so slot 1 is answered by option 0 and slot 2 by option 1.
        in_slot1Object.GetComponent<P44_QuestionSlotScript_231_AL>().SetUpOptionSlot231(in_slot1OptionString);
        in_slot2Object.GetComponent<P44_QuestionSlotScript_231_AL>().SetUpOptionSlot231(in_slot2OptionString);

        // The correct options use arrangement entries 0 and 1, which ResetObjectsBeforeQuestion
        // reshuffles for each question.
        optionObjectArray[0].GetComponent<P44_OptionScript_231_AL>().SetUpOptionObject231(in_slot1OptionString, optionPositionObjectArray[randomArrangementArray[0]]);
        optionObjectArray[1].GetComponent<P44_OptionScript_231_AL>().SetUpOptionObject231(in_slot2OptionString, optionPositionObjectArray[randomArrangementArray[1]]);

        // The chosen pair is stored for grading in OnAnswerSubmitted and for enabling colliders in
        // the entry animation.
        slot1Object = in_slot1Object;
        slot2Object = in_slot2Object;
        slot1ObjectScript = slot1Object.GetComponent<P44_QuestionSlotScript_231_AL>();
        slot2ObjectScript = slot2Object.GetComponent<P44_QuestionSlotScript_231_AL>();
    }

    private void SetUpDummyQuestion()
    {
        // The flag is set before GetCurrentQuestion, so the lookup reads the built-in list.
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    private void SetUpRealQuestion()
    {
        // The flag is cleared so that, outside the tutorial, GetCurrentQuestion reads the normal
        // or adaptive data.
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    private void SetUpQuestionDetail()
    {
        // Fills every column string, then the layout for the current difficulty, then the answer
        // copy. That copy must come last because it reads what the layout wrote into the slots.
        Debug.Log("question: " + currentQuestionClass.question);
        questionString = currentQuestionClass.question;
        optionStringRow1 = currentQuestionClass.answer_option_1;
        optionStringRow2 = currentQuestionClass.answer_option_2;
        optionStringRow3 = currentQuestionClass.answer_option_3;

        // Each string needs a ':'. Without one, Split returns a single element and the [1] reads
        // below throw IndexOutOfRangeException. Example: "7G:9N" gives "7G" and "9N", and
        // "14G:18N" gives slotLeft1String "14G" and slotRight1String "18N".
        string[] questionStringDivider = questionString.Split(':');
        string[] optionRow1StringDivider = optionStringRow1.Split(':');
        string[] optionRow2StringDivider = optionStringRow2.Split(':');
        string[] optionRow3StringDivider = optionStringRow3.Split(':');

        questionLeftString = questionStringDivider[0];
        questionRightString = questionStringDivider[1];

        slotLeft1String = optionRow1StringDivider[0];
        slotLeft2String = optionRow2StringDivider[0];
        slotLeft3String = optionRow3StringDivider[0];

        slotRight1String = optionRow1StringDivider[1];
        slotRight2String = optionRow2StringDivider[1];
        slotRight3String = optionRow3StringDivider[1];

        questionObject1Script.SetUpQuestionObject231(questionLeftString);
        questionObject2Script.SetUpQuestionObject231(questionRightString);

        questionObject1Script.SetUpSlotSprite231();
        questionObject2Script.SetUpSlotSprite231();

        Debug.Log("Set up question and slots: " + questionLeftString + ", " + questionRightString + ", " + optionRow2StringDivider.Length + ", " + optionRow3StringDivider.Length);

        // The difficulty number is switched on as text. A value outside 1 to 5 runs no layout, so
        // slots, blanks and distractors are not set by this call.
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
            default:
                break;
        }

        // The answer copy shows each slot's expected value and type after the layout, so a swapped
        // row appears as it was placed.
        answerLeftOptionScript.SetUpQuestionObject231(questionLeftString);
        answerRightOptionScript.SetUpQuestionObject231(questionRightString);
        for (int i = 0; i < answerLeftSlotScriptArray.Length; i++)
        {
            string slotLeftInputString = leftSlotScriptArray[i].optionValue + leftSlotScriptArray[i].optionSpriteType;
            string slotRightInputString = rightSlotScriptArray[i].optionValue + rightSlotScriptArray[i].optionSpriteType;
            answerLeftSlotScriptArray[i].SetUpQuestionObject231(slotLeftInputString);
            answerRightSlotScriptArray[i].SetUpQuestionObject231(slotRightInputString);
        }
    }
    
    private void PutOptionsOnScreen()
    {
        // Every option object appears, both correct ones and distractors, in the positions set
        // during layout.
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionObjectArray[i].GetComponent<P44_OptionScript_231_AL>().PutOptionInScreen();
        }
    }

    private void SetUpSpriteSize(GameObject in_spriteObject, int in_width, int in_height)
    {
        // Sets the pixel size of the object's UI2DSprite, which must be present on the object.
        in_spriteObject.GetComponent<UI2DSprite>().width = in_width;
        in_spriteObject.GetComponent<UI2DSprite>().height = in_height;
    }

    private void SetQuestionObjectsTopOfMachine()
    {
        // Parks every slot above the machine at y = 800. All slots in a column use the x of that
        // column's first slot.
        for (int i = 0; i < leftSlotObjectArray.Length; i++)
        {
            leftSlotObjectArray[i].transform.localPosition = new Vector3(initialQuestionObjectLeft1Position.x, 800, 0);
            rightSlotObjectArray[i].transform.localPosition = new Vector3(initialQuestionObjectRight1Position.x, 800, 0);
        }
    }

    private void ResetObjectsBeforeQuestion()
    {
        // Restores the shared state for a new question: a fresh option permutation, options
        // off-screen, glow hidden, slots parked and cleared, lights white, dolls away and the
        // board covered.
        userAnswerString = string.Empty;

        // Reshuffled here so the layout that follows places options by a new permutation.
        RandomizeOptionArrangement();
        optionObjectPositionArea.transform.localPosition = new Vector3(0, -1300, 0);

        lightGlow.GetComponent<UI2DSprite>().color = Color.white;
        lightGlow.GetComponent<UI2DSprite>().alpha = 0;


        for (int i = 0; i < leftSlotObjectArray.Length; i++)
        {
            // Every slot in a column is parked at that column's first x and y = 800. The entry
            // animation then tweens each slot to its own recorded position.
            leftSlotObjectArray[i].transform.localPosition = new Vector3(initialQuestionObjectLeft1Position.x, 800, 0);
            leftSlotScriptArray[i].ResetData();

            rightSlotObjectArray[i].transform.localPosition = new Vector3(initialQuestionObjectRight1Position.x, 800, 0);
            rightSlotScriptArray[i].ResetData();
        }

        for (int i = 0; i < lightIndicatorObjectArray.Length; i++)
        {
            // Lights go back to white after the previous answer tinted them green or red.
            lightIndicatorObjectArray[i].GetComponent<UI2DSprite>().color = Color.white;
        }

        for (int i = 0; i < dollObjectArray.Length; i++)
        {
            dollScriptArray[i].PutDollOutScreen();
        }

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    private void ResetQuestion()
    {
        // Only clears the answer text, as the reset button does.
        userAnswerString = string.Empty;
    }

    private void ResetQuestionForTutorial()
    {
        // The tutorial counterpart of ResetQuestion: it only clears the answer text.
        userAnswerString = string.Empty;
    }

    private void OnOffButtons(bool in_isOn)
    {
        // On shows the submit button and sets its colour to white. Off only hides it.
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

    private int ReturnCurrentDifficulty()
    {
        // Normal mode parses the player's difficulty string, and int.Parse throws on non-numeric
        // text. Adaptive mode asks the manager. Any other mode returns 1.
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
    #endregion

    #region Animation

    private IEnumerator StartQuestionObjectsMoveInScreenAnimation()
    {
        // The entry sequence. The rows start 0.3 s apart with tween times of 1 s, 0.7 s and 0.4 s,
        // so all three arrive together about 1 s after the start. The option tray then rises and
        // appears, about 1.6 s after the start.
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

        // The blanks' colliders are enabled only after the slots have arrived, so nothing can be
        // dropped on a moving slot. SetUpQuestionSlot must already have set both scripts.
        slot1ObjectScript.OnOffCollider(true);
        slot2ObjectScript.OnOffCollider(true);

        // The tray overshoots to -760 and then settles at -780 before the options are shown.
        TweenPosition.Begin(optionObjectPositionArea, 0.3f, new Vector3(0, -760, 0));
        yield return new WaitForSeconds(0.3f);
        TweenPosition.Begin(optionObjectPositionArea, 0.1f, new Vector3(0, -780, 0));
        yield return new WaitForSeconds(0.3f);
        PutOptionsOnScreen();
    }

    private IEnumerator StartQuestionObjectsOutOfScreenAnimation()
    {
        // The exit sequence. After 0.3 s the tray drops off-screen. Then all rows start together
        // toward y = -70 with times of 0.4 s, 0.7 s and 1 s, so they arrive one after another, and
        // the belts stop after the last one.
        yield return new WaitForSeconds(0.3f);

        sfxAudioSource.PlayOneShot(machineShakeAudio);

        TweenPosition.Begin(optionObjectPositionArea, 0.3f, new Vector3(0, -1300, 0));
        yield return new WaitForSeconds(0.3f);

        leftRowBeltSpriteAnimationClass.enabled = true;
        rightRowBeltSpriteAnimationClass.enabled = true;

        TweenPosition.Begin(leftSlotObjectArray[0], 0.4f, new Vector3(initialQuestionObjectLeft1Position.x, -70, 0));
        TweenPosition.Begin(rightSlotObjectArray[0], 0.4f, new Vector3(initialQuestionObjectRight1Position.x, -70, 0));

        TweenPosition.Begin(leftSlotObjectArray[1], 0.7f, new Vector3(initialQuestionObjectLeft2Position.x, -70, 0));
        TweenPosition.Begin(rightSlotObjectArray[1], 0.7f, new Vector3(initialQuestionObjectRight2Position.x, -70, 0));

        TweenPosition.Begin(leftSlotObjectArray[2], 1f, new Vector3(initialQuestionObjectLeft3Position.x, -70, 0));
        TweenPosition.Begin(rightSlotObjectArray[2], 1f, new Vector3(initialQuestionObjectRight3Position.x, -70, 0));

        yield return new WaitForSeconds(1f);

        leftRowBeltSpriteAnimationClass.enabled = false;
        rightRowBeltSpriteAnimationClass.enabled = false;
    }

    private IEnumerator StartBottomBeltMoving(bool in_isCorrect)
    {
        // The bottom belts turn +90 degrees for a correct answer and -90 for a wrong one, then
        // animate for 2 s.
        Quaternion beltAngle = Quaternion.Euler(0, 0, 90);
        if (!in_isCorrect)
        {
            beltAngle = Quaternion.Euler(0, 0, -90);
        }
        bottomRowBeltObject1.transform.localRotation = beltAngle;
        bottomRowBeltObject2.transform.localRotation = beltAngle;
        bottomRowBeltObject3.transform.localRotation = beltAngle;
        bottomRowBeltObject4.transform.localRotation = beltAngle;
        bottomRowBeltObject5.transform.localRotation = beltAngle;

        bottomRowBelt1SpriteAnimationClass.enabled = true;
        bottomRowBelt2SpriteAnimationClass.enabled = true;
        bottomRowBelt3SpriteAnimationClass.enabled = true;
        bottomRowBelt4SpriteAnimationClass.enabled = true;
        bottomRowBelt5SpriteAnimationClass.enabled = true;
        yield return new WaitForSeconds(2f);

        bottomRowBelt1SpriteAnimationClass.enabled = false;
        bottomRowBelt2SpriteAnimationClass.enabled = false;
        bottomRowBelt3SpriteAnimationClass.enabled = false;
        bottomRowBelt4SpriteAnimationClass.enabled = false;
        bottomRowBelt5SpriteAnimationClass.enabled = false;
    }
    #endregion

    #region Coroutine
    #region tutorial

    //* Coroutine for question initialization
    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        // The tutorial reveal only lifts the cover: 0.2 s wait, a 0.3 s shrink, and 0.5 s held.
        Debug.Log("run animation of initializing tutorial question");

        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));
        yield return new WaitForSeconds(0.5f);
    }

    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        // The tutorial result is only this short wait, so nothing is recorded and there is no next
        // step from here.
        Debug.Log("run animation of submitting answer during tutorial");
        yield return new WaitForSeconds(0.1f);
    }
    #endregion

    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        // Lifts the cover, runs the entry sequence, and only then shows the submit button and
        // tells the adaptive manager that the question is ready. The hint effects start 1 s after
        // that.
        Debug.Log("run animation of initializing question");

        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));
        yield return new WaitForSeconds(0.5f);

        // Started without waiting for it. The fixed 2 s wait below outlasts the entry sequence's
        // roughly 1.6 s, so the button appears after the options.
        StartCoroutine(StartQuestionObjectsMoveInScreenAnimation());
        yield return new WaitForSeconds(2f);

        OnOffButtons(true);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        yield return new WaitForSeconds(1f);

        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), true);
    }

    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        // The result sequence: slots leave, the machine shakes, the doors open and a doll shows
        // the outcome. Then the text answer is logged, the board is covered and, in normal mode,
        // the score is updated before the game goes on.
        Debug.Log("run animation of submitting answer: " + userAnswerString);

        JsonAnswer userAnswer = new JsonAnswer();

        // The exit animation runs in parallel while the machine's TweenPosition is enabled for 1.5
        // s. The machine is then pinned back at (0, -230, 0).
        StartCoroutine(StartQuestionObjectsOutOfScreenAnimation());
        machineBottomPartObject.GetComponent<TweenPosition>().enabled = true;
        yield return new WaitForSeconds(1.5f);
        machineBottomPartObject.GetComponent<TweenPosition>().enabled = false;
        machineBottomPartObject.transform.localPosition = new Vector3(0, -230, 0);

        yield return new WaitForSeconds(0.5f);

        sfxAudioSource.PlayOneShot(doorOpenAudio);
        TweenScale.Begin(leftDoorObject, 0.2f, new Vector3(0, 1, 1));
        TweenScale.Begin(rightDoorObject, 0.2f, new Vector3(0, 1, 1));

        // One of the five dolls is chosen at random for this answer.
        int randomDollID = Random.Range(0, 5);
        yield return new WaitForSeconds(0.5f);

        if (isCorrect)
        {
            // Correct path: doll in, glow fading and tinted, toy animation held for 3 s, belts
            // forward, doll out, winning sound, correct count up, and the answer is marked "1".
            Debug.Log("correct~~");
            dollScriptArray[randomDollID].SetUpCorrectDoll();
            dollScriptArray[randomDollID].PutCorrectDollInScreen();

            yield return new WaitForSeconds(1f);


            lightGlow.SetActive(true);
            TweenAlpha.Begin(lightGlow, 0.5f, 0.5f, 0);
            dollScriptArray[randomDollID].GetComponent<P44_DollScript_231_AL>().TurnCorrectDollToWhite();
            yield return new WaitForSeconds(0.5f);
            // TweenColor moves the glow to a fixed RGBA tint with alpha 0.7 over 1 s.
            TweenColor.Begin(lightGlow, 1f, new Color(0.47058824f, 1f, 0.21568628f, 0.7f));

            dollScriptArray[randomDollID].ActivateCorrectToyAnimation();

            yield return new WaitForSeconds(3f);

            StartCoroutine(StartBottomBeltMoving(true));

            dollScriptArray[randomDollID].MoveDollOutScreen(true);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            IncreaseUserCorrectCount();

            userAnswer.correct = "1";

            ShowCorrect();

            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            // Wrong path: no toy animation and a shorter hold. Belts run backward and the losing
            // sound plays, the answer is marked "0", and the panel with the correct table is shown
            // for 3 s.
            Debug.Log("wrong!!");

            dollScriptArray[randomDollID].SetUpWrongDoll();
            dollScriptArray[randomDollID].PutWrongDollInScreen();

            yield return new WaitForSeconds(1f);

            lightGlow.SetActive(true);
            TweenAlpha.Begin(lightGlow, 0.5f, 0.5f, 0);
            dollScriptArray[randomDollID].TurnWrongDollToWhite();
            yield return new WaitForSeconds(0.5f);
            TweenColor.Begin(lightGlow, 1f, new Color(0.8627451f, 0.21568628f, 0.21568628f, 0.7f));

            yield return new WaitForSeconds(1.5f);

            StartCoroutine(StartBottomBeltMoving(false));

            dollScriptArray[randomDollID].MoveDollOutScreen(false);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);

            userAnswer.correct = "0";

            ShowWrong();

            yield return new WaitForSeconds(1.5f);

            answerDisplayScript.PlayCorrectPanelIn();
            yield return new WaitForSeconds(3f);
            answerDisplayScript.PlayCorrectPanelOut();
        }

        // Both result paths end here: doors close by scaling back to 1 and the glow is hidden.
        sfxAudioSource.PlayOneShot(doorOpenAudio);
        TweenScale.Begin(leftDoorObject, 0.2f, new Vector3(1, 1, 1));
        TweenScale.Begin(rightDoorObject, 0.2f, new Vector3(1, 1, 1));

        lightGlow.SetActive(false);

        yield return new WaitForSeconds(0.1f);

        //* Wait for more seconds for vo
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Adaptive mode waits frame by frame until the manager's feedback animation has
            // finished, instead of using a fixed delay.
            do {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // Builds the logged answer by walking rows from last to first, one "Type value : Type
        // value" per row, joined with " , ". For a blank the number is the player's
        // userInputValue, but the word always comes from the slot's expected optionSpriteType.
        // With the first built-in question unswapped and filled correctly this gives "Gear 35 :
        // Nut 45 , Gear 21 : Nut 27 , Gear 14 : Nut 18".
        int answerLength = leftSlotScriptArray.Length;
        string pushAnswer = string.Empty;
        for (int i = (answerLength - 1); i >= 0; i--)
        {
            string leftValue = string.Empty;
            string rightValue = string.Empty;

            #region left value
            if (leftSlotScriptArray[i].isSlot)
            {
                leftValue = leftSlotScriptArray[i].userInputValue;
            }
            else
            {
                leftValue = leftSlotScriptArray[i].optionValue;
            }
            #endregion

            #region right value
            if (rightSlotScriptArray[i].isSlot)
            {
                rightValue = rightSlotScriptArray[i].userInputValue;
            }
            else
            {
                rightValue = rightSlotScriptArray[i].optionValue;
            }
            #endregion

            #region left sprite type
            string leftSpriteType = string.Empty;
            string rightSpriteType = string.Empty;
            // Only "G" and "N" map to words. Any other type leaves the word empty.
            if (leftSlotScriptArray[i].optionSpriteType == "G")
            {
                leftSpriteType = "Gear";
            }
            else if (leftSlotScriptArray[i].optionSpriteType == "N")
            {
                leftSpriteType = "Nut";
            }
            #endregion

            #region right sprite type
            if (rightSlotScriptArray[i].optionSpriteType == "G")
            {
                rightSpriteType = "Gear";
            }
            else if (rightSlotScriptArray[i].optionSpriteType == "N")
            {
                rightSpriteType = "Nut";
            }
            #endregion

            pushAnswer += string.Format("{0} {1} : {2} {3}", leftSpriteType, leftValue, rightSpriteType, rightValue);

            // The separator goes after every row except row 0, the last one written.
            if (i != 0)
            {
                pushAnswer += " , ";
            }
        }

        // The answer is tied to the id of the question laid out by SetUpQuestionDetail.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = pushAnswer;

        AddUserAnswerIntoList(userAnswer);
        Debug.Log("CHECK user Answer: " + userAnswer.answer);

        yield return new WaitForSeconds(0.1f);

        // The board is covered before the progress bar and score update, so the next layout
        // happens out of view.
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);
        yield return new WaitForSeconds(0.3f);

        ownQuestionIndex++;

        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode moves on from here. In adaptive mode the manager starts the next
        // question through the callbacks registered in SetUpGame. The score update is awaited
        // before the game ends or goes to the next question.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);
            // In accuracy mode one wrong answer ends the game and clears the correct count;
            // otherwise play goes to the next question.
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
        // Waits a single frame and does nothing else.
        yield return null;
    }
    #endregion

    #region tutorial methods

    public void GoToNextTutorialStep()
    {
        // Only writes a log line.
        Debug.Log("go to next tutorial step");
    }

    #endregion
}
