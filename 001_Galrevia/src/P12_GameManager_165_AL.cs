/*
 * Runs an area puzzle. The player builds a target number of square units on a farm grid by
 * creating shapes and dragging them into place, then a UFO harvest animation plays and the answer
 * is judged right or wrong. Questions come either from JSON parsed in DeserializeObjectFromJson or
 * from five hard-coded questions, and GetCurrentQuestion picks between them by game status, mode
 * and useDummyData. OnStart must run first, because it caches components, builds both the 6x6 and
 * 8x8 grids and fills the answer-grid lists that every later step indexes. Each question then
 * passes through InitializeQuestion, ResetObjectsBeforeQuestion, SetUpQuestionDetail, an optional
 * prefix shape and an intro coroutine that sets isGaming, after which Update drags
 * selectedShapeObject with the pointer. Submitting truncates the running total in currentUserSize,
 * compares it with the question value and hands off to a coroutine that records the answer and, in
 * normal mode, moves on or ends the game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Keeps all per-question state in fields shared by the button handlers, Update and the coroutines,
/// so calls must come in order. A Generate method must store a shape in selectedShapeObject before
/// Update can move it. OnPressingShapeButton must set pressedButtonOject before
/// UpdateShapeButtonAmount reads it.
/// </summary>
public class P12_GameManager_165_AL : GameManager_ZapZapMath
{
    #region Classes

    /// <summary>
    /// JSON envelope whose data member carries two things: the flat question list used in normal
    /// mode and the per-difficulty groups used in adaptive mode.
    /// </summary>
    public class JsonResponse_P165 : JsonResponse
    {
        public ResponseData_P165 data { get; set; }
    }

    public class ResponseData_P165 : ResponseData
    {
        /// <summary>
        /// Indexed directly by GetCurrentQuestionIndex when the game runs in normal mode.
        /// </summary>
        public List<ResponseQuestion_P165> questions { get; set; }
        /// <summary>
        /// Groups of questions by difficulty. GetQuestions searches them and
        /// DeserializeObjectFromJson counts them for the adaptive manager.
        /// </summary>
        public List<ResponseQuestion_P165_Question> all_questions { get; set; }
    }

    public class ResponseQuestion_P165_Question
    {
        /// <summary>
        /// Holds an integer as text. DeserializeObjectFromJson parses it with int.Parse, but
        /// GetQuestions compares it as text with the level's ToString, so a value such as "01"
        /// parses yet never matches level 1.
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P165> questions { get; set; }
    }

    public class ResponseQuestion_P165 : ResponseQuestion
    {
        /// <summary>
        /// Each optionN is a shape code. Its letter picks the Generate method that
        /// GenerateShapeObject calls (A quad, B right triangle, C iso triangle, D trapezoid, E
        /// parallelogram), and its characters at positions 1 and 2 give width and height in cells.
        /// Each optionN_num is an integer string giving how many of that shape its button offers.
        /// </summary>
        public string option1 { get; set; }
        public string option1_num { get; set; }
        public string option2 { get; set; }
        public string option2_num { get; set; }
        public string option3 { get; set; }
        public string option3_num { get; set; }
        public string option4 { get; set; }
        public string option4_num { get; set; }
        /// <summary>
        /// prefix1 is an optional shape code placed on the grid before play starts; null, the text
        /// "null" and "" all mean none. prefix2 is only written to the log in this class.
        /// </summary>
        public string prefix1 { get; set; }
        public string prefix2 { get; set; }
    }

    #endregion






    #region Variables

    /// <summary>
    /// Parsed server response. It stays null until DeserializeObjectFromJson runs, and
    /// GetQuestionResponseData, GetQuestions and GetCurrentQuestion read it without a null check.
    /// </summary>
    private JsonResponse_P165 questionData;

    /// <summary>
    /// The question now in play. SetUpDummyQuestion or SetUpRealQuestion replaces it; submission,
    /// prefix placement and answer recording all read it.
    /// </summary>
    private ResponseQuestion_P165 currentQuestionClass = new ResponseQuestion_P165();
    /// <summary>
    /// Filled by GenerateDummyQuestions during OnStart and indexed by GetCurrentQuestionIndex for
    /// tutorial and dummy-data questions.
    /// </summary>
    private List<ResponseQuestion_P165> dummyQuestionList;

    private ResponseQuestion_P165 dummyQuestion1 = new ResponseQuestion_P165();
    private ResponseQuestion_P165 dummyQuestion2 = new ResponseQuestion_P165();
    private ResponseQuestion_P165 dummyQuestion3 = new ResponseQuestion_P165();
    private ResponseQuestion_P165 dummyQuestion4 = new ResponseQuestion_P165();
    private ResponseQuestion_P165 dummyQuestion5 = new ResponseQuestion_P165();

    [HideInInspector]
    public bool isInteractiveTutorial = false;
    [HideInInspector]
    public bool isCorrect = false;
    /// <summary>
    /// Set once in OnStart from the freshly reset question index.
    /// </summary>
    [HideInInspector]
    public int currentQuestionId = 0;
    /// <summary>
    /// Counts submitted real questions; it is incremented near the end of
    /// RunAnimationOfSubmittingAnswer.
    /// </summary>
    int ownQuestionIndex = 0;
    [HideInInspector]
    public bool isTutorialAnswered = false;

    [HideInInspector]
    public int totalQuestionAvailabel = 0;

    [HideInInspector]
    public int userTotalCorrectCount = 0;
    [HideInInspector]
    public string userAnswerString = string.Empty;
    [HideInInspector]
    public bool isGaming = false;

    [SerializeField]
    public GameObject resetButtonObject;
    [SerializeField]
    public GameObject submitButtonObject;

    public UILabel questionLabelClass;
    public UILabel userSizeLabelClass;

    [HideInInspector]
    public GameObject[] shapeButtonObjectArray = new GameObject[4];
    [HideInInspector]
    public List<P12_OptionShapeScript> createdShapeObjectList = new List<P12_OptionShapeScript>();
    /// <summary>
    /// Filled in OnStart with one script per entry of shapeButtonObjectArray; its four slots match
    /// the four options of a question.
    /// </summary>
    P12_OptionButtonScript[] buttonScriptArray = new P12_OptionButtonScript[4];

    [HideInInspector]
    public List<GameObject> absorbedFarmSpriteObjectList = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> collectedFarmSpriteObjectList = new List<GameObject>();

    /// <summary>
    /// Cell size of the grid most recently built by SetUpFarmGrid, which is the 8x8 grid after
    /// OnStart. unitSize6 and unitSize8 keep each grid's own cell size for shape creation and
    /// prefix placement.
    /// </summary>
    [HideInInspector]
    public float unitSize;
    [HideInInspector]
    public float unitSize6;
    [HideInInspector]
    public float unitSize8;
    [HideInInspector]
    public int farmGridAlignCount = 0;

    /// <summary>
    /// Running area total. It is a float so that half units from triangles add up, and it is
    /// truncated into finalUserSize on submit.
    /// </summary>
    [HideInInspector]
    public float currentUserSize = 0f;
    [HideInInspector]
    public int finalUserSize = 0;

    /// <summary>
    /// shapeEachAmount, shapeEachSize and shapeStringArray hold per-question option data.
    /// SetUpQuestionDetail fills the counts and codes; shapeEachSize is not assigned here.
    /// </summary>
    int[] shapeEachAmount;
    float[] shapeEachSize;
    string[] shapeStringArray = new string[4];

    public int totalShapeTypeAvailable = 0;
    /// <summary>
    /// Chosen in OnStart as a value from 1 to 5. ReturnSpriteBasedID maps it to one crop sprite,
    /// which is then used for every cell and harvest sprite in the session.
    /// </summary>
    public int randomFarmSpriteID = 0;

    public bool isNightTime = false;
    /// <summary>
    /// Set when a touch begins or the mouse is pressed, and cleared when a touch ends or is
    /// cancelled or the mouse is released.
    /// </summary>
    public bool isPressingScreen = false;
    public Vector3 mousePosition = Vector3.zero;
    /// <summary>
    /// pressedShapeButtonIndex is not written or read anywhere in this class.
    /// </summary>
    public int pressedShapeButtonIndex;

    /// <summary>
    /// Cells in creation order, so index i*count+j holds column i, row j. Element 0 is therefore
    /// the top-left cell and the last element the bottom-right one, which SetPrefixToLocation uses
    /// as corners.
    /// </summary>
    List<GameObject> grid6x6ObjectList = new List<GameObject>();
    List<GameObject> grid8x8ObjectList = new List<GameObject>();

    List<P12_GridScript> grid6x6ScriptList = new List<P12_GridScript>();
    List<P12_GridScript> grid8x8ScriptList = new List<P12_GridScript>();
    /// <summary>
    /// Grid scripts collected from answer6X6Parent and answer8X8Parent during OnStart.
    /// SetUpQuestionDetail blackens the first N of them for an answer of N.
    /// </summary>
    [HideInInspector]
    public List<P12_GridScript> answerGrid6x6ScriptList = new List<P12_GridScript>();
    [HideInInspector]
    public List<P12_GridScript> answerGrid8x8ScriptList = new List<P12_GridScript>();

    /// <summary>
    /// Cell-centre coordinates for the last grid built. Each SetUpFarmGrid call reallocates them.
    /// </summary>
    public float[] farmGridPosX;
    public float[] farmGridPosY;

    [HideInInspector]
    public float initialFarmGridPosX = 0f;
    [HideInInspector]
    public float initialFarmGridPosY = 0f;

    //plant sprite
    public Sprite collectedCarrotSprite;
    public Sprite collectedOnionSprite;
    public Sprite collectedPotatoSprite;
    public Sprite collectedTurnipSprite;
    public Sprite collectedPumpkinSprite;

    public GameObject blackGridObject;
    public GameObject topLeftIndicatorObject;
    public GameObject mousePosTracerObject;
    /// <summary>
    /// The shape currently following the pointer, or null. The Generate methods set it;
    /// AddCurrentUserAnswer, prefix setup and the resets clear it.
    /// </summary>
    public GameObject selectedShapeObject;
    /// <summary>
    /// The question's pre-placed shape, or null when prefix1 is empty.
    /// </summary>
    public GameObject prefixShapeObject;
    /// <summary>
    /// The button that produced the held shape. UpdateShapeButtonAmount reads it and then clears
    /// it.
    /// </summary>
    public GameObject pressedButtonOject;

    public GameObject farmGridPrefab;
    public GameObject quadShapePrefab;
    public GameObject rightTrianglePrefab;
    public GameObject isoTriangleShapePrefab;
    public GameObject trapezoidShapePrefab;
    public GameObject parallalogramShapePrefab;

    public GameObject grid6x6Parent;
    public GameObject grid8x8Parent;
    public GameObject nightBackgroundParent;
    public GameObject dayBackgroundParent;

    public GameObject ufoSpriteObject;
    public GameObject ufoLightSpriteObject;
    public GameObject targetAbsorbedPoint;
    public GameObject basketParent;

    /// <summary>
    /// ufoInitialPosition and absorbedFarmObjectInitialPositionArray are captured in OnStart. The
    /// submit coroutine flies the UFO back to the first, and ResetObjectsBeforeQuestion restores
    /// the absorbed sprites to the second.
    /// </summary>
    Vector3 ufoInitialPosition;
    Vector3[] absorbedFarmObjectInitialPositionArray;
    UI2DSprite[] absorbedFarmObjectSpriteClassArray;
    UI2DSprite[] collectedFarmObjectSpriteClassArray;

    public GameObject farmerObject;
    public GameObject chickenObject;

    public GameObject chickenNormalEyesParent;
    public GameObject chickenShockedEyesParent;
    public GameObject chickenHappyEyesParent;

    Animator farmerAnimator;
    Animator chickenAnimator;

    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;
    public UILabel answerLabelClass;
    public GameObject answer6X6Parent;
    public GameObject answer8X8Parent;

    [Header("Other objects")]
    public AudioClip createShapeAudio;
    public AudioClip putShapeAudio;
    public AudioClip ufoFlyInAudio;
    public AudioClip absorbFarmAudio;
    public AudioClip basketInAudio;
    public AudioClip farmerHappyAudio;
    public AudioClip farmerAngryAudio;

    public AudioSource sfxAudioSource;
    public AudioSource nightAmbienceAudioSource;

    public GameObject blackCoverSpriteObject;

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;
    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    #endregion
    /// <summary>
    /// Parses the response. In adaptive mode it also hands the data to the manager when online, and
    /// in any case tells the manager how many questions each difficulty holds. For example, groups
    /// "1" with 10 questions and "3" with 8 give the dictionary {1:10, 3:8}. Dictionary.Add throws
    /// on a repeated difficulty, and int.Parse throws on non-numeric text.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P165>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(
                    this,
                    questionData.data,
                    totalGameTime
                );
            }
            Dictionary<int, int> questionsForDifficulties = new Dictionary<int, int>();
            var totalQuestionDifficulties = questionData.data.all_questions.Count;
            for (int i = 0; i < totalQuestionDifficulties; i++)
            {
                questionsForDifficulties.Add(
                    int.Parse(questionData.data.all_questions[i].difficulty),
                    questionData.data.all_questions[i].questions.Count
                );
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(questionsForDifficulties);
        }
    }

    /// <summary>
    /// Linear search that returns the question list of the first group whose difficulty text equals
    /// the argument, or null when no group matches.
    /// </summary>
    private List<ResponseQuestion_P165> GetQuestions(string difficulty)
    {
        var total = questionData.data.all_questions.Count;
        for (int i = 0; i < total; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }
        return null;
    }

    #region GameManager_ZapZapMath Functions

    protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Tutorial status always uses the dummy list. Otherwise real data is used unless useDummyData
    /// is set. In adaptive mode both the group and the index come from the adaptive manager, not
    /// from GetCurrentQuestionIndex.
    /// </summary>
    protected ResponseQuestion_P165 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
        else
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P165> questions = GetQuestions(currentDifficultyLevel.ToString());
                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[currentQuestionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // Reached only outside the tutorial with real data requested while neither normal nor
        // adaptive mode is active.
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// The order matters here. The sprite arrays must exist before SetUpFarmGrid, whose
    /// SetUpCollectedFarmSprite fills them. randomFarmSpriteID must be chosen before the cells are
    /// built. Both grids must be built before the answer grids, because unitSize6 and unitSize8 are
    /// computed by SetUpFarmGrid.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isInteractiveTutorial = false;
        isCorrect = false;
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();
        isGaming = false;

        for (int i = 0; i < shapeButtonObjectArray.Length; i++)
        {
            buttonScriptArray[i] = shapeButtonObjectArray[i].GetComponent<P12_OptionButtonScript>();
        }

        farmerAnimator = farmerObject.GetComponent<Animator>();
        chickenAnimator = chickenObject.GetComponent<Animator>();

        ufoInitialPosition = ufoSpriteObject.transform.localPosition;

        absorbedFarmObjectInitialPositionArray = new Vector3[absorbedFarmSpriteObjectList.Count];
        absorbedFarmObjectSpriteClassArray = new UI2DSprite[absorbedFarmSpriteObjectList.Count];
        collectedFarmObjectSpriteClassArray = new UI2DSprite[collectedFarmSpriteObjectList.Count];

        for (int i = 0; i < absorbedFarmSpriteObjectList.Count; i++)
        {
            absorbedFarmObjectInitialPositionArray[i] = absorbedFarmSpriteObjectList[i].transform.localPosition;
            absorbedFarmObjectSpriteClassArray[i] = absorbedFarmSpriteObjectList[i].GetComponent<UI2DSprite>();
            absorbedFarmSpriteObjectList[i].SetActive(true);
        }

        for (int i = 0; i < collectedFarmSpriteObjectList.Count; i++)
        {
            collectedFarmObjectSpriteClassArray[i] = collectedFarmSpriteObjectList[i].GetComponent<UI2DSprite>();
            collectedFarmSpriteObjectList[i].SetActive(true);
        }

        // The integer overload of Random.Range excludes its maximum, so this yields 1 to 5,
        // matching the five cases in ReturnSpriteBasedID.
        randomFarmSpriteID = UnityEngine.Random.Range(1, 6);

        // Building 6x6 first and 8x8 second leaves unitSize, farmGridPosX and farmGridPosY holding
        // 8x8 values.
        SetUpFarmGrid(6);
        SetUpFarmGrid(8);

        UI2DSprite[] grid6x6SpriteArray = answer6X6Parent.GetComponentsInChildren<UI2DSprite>();
        UI2DSprite[] grid8x8SpriteArray = answer8X8Parent.GetComponentsInChildren<UI2DSprite>();

        for (int i = 0; i < grid6x6SpriteArray.Length; i++)
        {
            // Only sprites that carry a P12_GridScript count as answer cells. Each is given
            // coordinates 0 and a scale five less than its grid's cell, the same inset used for
            // playing cells.
            if (grid6x6SpriteArray[i].GetComponent<P12_GridScript>() != null)
            {
                answerGrid6x6ScriptList.Add(grid6x6SpriteArray[i].GetComponent<P12_GridScript>());
                answerGrid6x6ScriptList[answerGrid6x6ScriptList.Count - 1].SetUpGridData(0, 0, 0, randomFarmSpriteID, (int)unitSize6 - 5);
            }
        }

        for (int i = 0; i < grid8x8SpriteArray.Length; i++)
        {
            if (grid8x8SpriteArray[i].GetComponent<P12_GridScript>() != null)
            {
                answerGrid8x8ScriptList.Add(grid8x8SpriteArray[i].GetComponent<P12_GridScript>());
                answerGrid8x8ScriptList[answerGrid8x8ScriptList.Count - 1].SetUpGridData(0, 0, 0, randomFarmSpriteID, (int)unitSize8 - 5);
            }
        }

        Debug.Log("total answer 8X8 script: " + answerGrid8x8ScriptList.Count + ", answer 6X6 script: " + answerGrid6x6ScriptList.Count);

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // The dummy list must exist before a tutorial question calls GetCurrentQuestion.
        GenerateDummyQuestions();

        Debug.Log("on start() now");
    }

    /// <summary>
    /// In adaptive mode the manager's callbacks for a new question and for a replay both lead to
    /// InitializeQuestion.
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
    /// ResetObjectsBeforeQuestion runs first so the previous shapes are gone and both grids are
    /// hidden before one is shown again. A status other than TUTORIAL or GAME_STARTED only gets the
    /// reset.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus().ToString());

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

    protected override void OnAnswerSubmitted()
    {
        // Stops the hint animations started at the end of RunAnimationOfInitializingQuestion.
        this.gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);
        this.gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), false);

        OnOffButtons(false);

        isCorrect = false;

        // The cast truncates. For example, shapes of 4, 1.5 and 1.5 sum to 7.0 and give 7, which
        // matches a question of "7", while 6.5 gives 6 and is judged wrong.
        finalUserSize = (int)currentUserSize;

        if (finalUserSize == int.Parse(currentQuestionClass.question))
        {
            isCorrect = true;
        }

        // Shows as many harvest sprites as the answer, capped by the list size: with 10 sprites an
        // answer of 7 shows the first 7 and an answer of 12 shows all 10. An answer of 0 hides
        // them all.
        if (finalUserSize == 0)
        {
            for (int i = 0; i < collectedFarmSpriteObjectList.Count; i++)
            {
                collectedFarmSpriteObjectList[i].SetActive(false);
            }
        }
        else if (finalUserSize != 0 && finalUserSize < collectedFarmSpriteObjectList.Count)
        {
            for (int i = 0; i < finalUserSize; i++)
            {
                collectedFarmSpriteObjectList[i].SetActive(true);
            }
        }
        else if (finalUserSize != 0 && finalUserSize >= collectedFarmSpriteObjectList.Count)
        {
            for (int i = 0; i < collectedFarmSpriteObjectList.Count; i++)
            {
                collectedFarmSpriteObjectList[i].SetActive(true);
            }
        }

        userSizeLabelClass.text = finalUserSize.ToString();

        userAnswerString = finalUserSize.ToString();
        Debug.Log("check user answer: " + userAnswerString);

        // Any status other than GAME_STARTED or TUTORIAL only updates the label and answer text.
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

    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    /// <summary>
    /// Builds five fixed questions with difficulties "1" to "5". Every option offers 2 shapes, and
    /// only the fifth has a prefix ("A23"). The tutorial index picks which one is used.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P165>();

        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question = "30";
        dummyQuestion1.option1 = "A11";
        dummyQuestion1.option1_num = "2";
        dummyQuestion1.option2 = "A12";
        dummyQuestion1.option2_num = "2";
        dummyQuestion1.option3 = "A13";
        dummyQuestion1.option3_num = "2";
        dummyQuestion1.option4 = "A33";
        dummyQuestion1.option4_num = "2";
        dummyQuestion1.prefix1 = null;
        dummyQuestion1.prefix2 = null;

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question = "7";
        dummyQuestion2.option1 = "A11";
        dummyQuestion2.option1_num = "2";
        dummyQuestion2.option2 = "A22";
        dummyQuestion2.option2_num = "2";
        dummyQuestion2.option3 = "B21";
        dummyQuestion2.option3_num = "2";
        dummyQuestion2.option4 = "B12";
        dummyQuestion2.option4_num = "2";
        dummyQuestion2.prefix1 = null;
        dummyQuestion2.prefix2 = null;

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question = "18";
        dummyQuestion3.option1 = "A22";
        dummyQuestion3.option1_num = "2";
        dummyQuestion3.option2 = "A33";
        dummyQuestion3.option2_num = "2";
        dummyQuestion3.option3 = "B22";
        dummyQuestion3.option3_num = "2";
        dummyQuestion3.option4 = "C21";
        dummyQuestion3.option4_num = "2";
        dummyQuestion3.prefix1 = null;
        dummyQuestion3.prefix2 = null;

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "19";
        dummyQuestion4.option1 = "A33";
        dummyQuestion4.option1_num = "2";
        dummyQuestion4.option2 = "B21";
        dummyQuestion4.option2_num = "2";
        dummyQuestion4.option3 = "D42";
        dummyQuestion4.option3_num = "2";
        dummyQuestion4.option4 = "E31";
        dummyQuestion4.option4_num = "2";
        dummyQuestion4.prefix1 = null;
        dummyQuestion4.prefix2 = null;

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.question = "17";
        dummyQuestion5.option1 = "A32";
        dummyQuestion5.option1_num = "2";
        dummyQuestion5.option2 = "C32";
        dummyQuestion5.option2_num = "2";
        dummyQuestion5.option3 = "D42";
        dummyQuestion5.option3_num = "2";
        dummyQuestion5.option4 = "E32";
        dummyQuestion5.option4_num = "2";
        dummyQuestion5.prefix1 = "A23";
        dummyQuestion5.prefix2 = null;

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    #endregion

    /// <summary>
    /// Runs only while isGaming is true. It checks touch and mouse every frame, so either input
    /// drives the same pressing flag. Releasing calls OnReleaseShape on the held shape, and while
    /// the pointer is down a tracer and the held shape follow it.
    /// </summary>
    void Update()
    {
        if (isGaming == true)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    isPressingScreen = true;
                }

                if (Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    mousePosTracerObject.SetActive(false);
                    isPressingScreen = false;

                    if (selectedShapeObject != null)
                    {
                        selectedShapeObject.GetComponent<P12_OptionShapeScript>().OnReleaseShape();
                    }
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
                isPressingScreen = true;
            }

            if (Input.GetMouseButtonUp(0))
            {
                mousePosTracerObject.SetActive(false);
                isPressingScreen = false;

                if (selectedShapeObject != null)
                {
                    selectedShapeObject.GetComponent<P12_OptionShapeScript>().OnReleaseShape();
                }
            }

            if (isPressingScreen == true)
            {
                mousePosTracerObject.SetActive(true);
                // Input.mousePosition is read for touch as well; Unity reports the primary touch
                // there while mouse simulation is on, which is its default. The result is
                // converted to world space through the UI camera.
                mousePosition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
                mousePosTracerObject.transform.position = mousePosition;

                MovingShape();
            }
        }
    }

    #region OnClick Button Function

    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }

    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        ResetQuestion();
    }

    /// <summary>
    /// The buttons are switched off so no second shape can be made while one is held. They come
    /// back on in UpdateShapeButtonAmount.
    /// </summary>
    public void OnPressingShapeButton(GameObject in_buttonObject, string in_optionString)
    {
        pressedButtonOject = in_buttonObject;
        OnOffButtons(false);
        GenerateShapeObject(in_optionString);

        sfxAudioSource.PlayOneShot(createShapeAudio);
    }

    /// <summary>
    /// When in_isShapeGenerated is true, it passes 0 to the button and records the shape in
    /// createdShapeObjectList so the submit coroutine can recolour it; otherwise it passes 1. It
    /// must follow OnPressingShapeButton, because it dereferences pressedButtonOject and then
    /// clears it.
    /// </summary>
    public void UpdateShapeButtonAmount(bool in_isShapeGenerated)
    {
        if (in_isShapeGenerated == true)
        {
            pressedButtonOject.GetComponent<P12_OptionButtonScript>().UpdateButtonAmount(0);
            createdShapeObjectList.Add(selectedShapeObject.GetComponent<P12_OptionShapeScript>());
        }
        else
        {
            pressedButtonOject.GetComponent<P12_OptionButtonScript>().UpdateButtonAmount(1);
        }
        sfxAudioSource.PlayOneShot(putShapeAudio);
        pressedButtonOject = null;
        OnOffButtons(true);
    }

    #endregion

    #region Checking and Debug

    /// <summary>
    /// Adds a shape's area to the running total and drops the held reference, so Update stops
    /// moving that shape.
    /// </summary>
    public void AddCurrentUserAnswer(float in_size)
    {
        currentUserSize = currentUserSize + in_size;
        Debug.Log("current user size: " + currentUserSize);
        selectedShapeObject = null;
    }

    #endregion

    #region Gameplay Process

    /// <summary>
    /// Builds one square grid of count x count cells inside the black grid sprite, with a 20-unit
    /// margin. Each cell is tagged "Top", named "Grid" plus its column and row, and added to that
    /// size's object and script lists.
    /// </summary>
    void SetUpFarmGrid(int in_farmGridAlignCount)
    {
        farmGridAlignCount = in_farmGridAlignCount;
        Debug.Log("generated farmID: " + randomFarmSpriteID + ", align count: " + farmGridAlignCount);

        int blackGridWidth = blackGridObject.GetComponent<UI2DSprite>().width;
        int blackGridHeight = blackGridObject.GetComponent<UI2DSprite>().height;

        // The division is done on integers before the result becomes a float. A width of 620 gives
        // 600/6 = 100 and 600/8 = 75, while 610 gives 590/6 = 98 with the remainder dropped.
        unitSize = (blackGridWidth - 20) / farmGridAlignCount;

        unitSize6 = (blackGridWidth - 20) / 6;
        unitSize8 = (blackGridWidth - 20) / 8;
        // This gives the centre of the top-left cell. For a 620-wide grid at x 0 with 6 columns,
        // the result is 0 - 300 + 50 = -250.
        initialFarmGridPosX = blackGridObject.transform.localPosition.x - (blackGridWidth - 20) / 2 + unitSize / 2;
        initialFarmGridPosY = blackGridObject.transform.localPosition.y + (blackGridHeight - 20) / 2 - unitSize / 2;

        topLeftIndicatorObject.transform.localPosition = new Vector3(initialFarmGridPosX, initialFarmGridPosY, 0);

        farmGridPosX = new float[farmGridAlignCount];
        farmGridPosY = new float[farmGridAlignCount];

        // X grows to the right with the column, and Y falls from the top row as the row index
        // grows.
        for (int i = 0; i < farmGridAlignCount; i++)
        {
            farmGridPosX[i] = initialFarmGridPosX + (i * unitSize);
            farmGridPosY[i] = initialFarmGridPosY - (i * unitSize);
        }

        // A running cell number handed to each cell: 0 to 35 for 6x6 and 0 to 63 for 8x8.
        int totalALine = 0;

        int newScale = (int)(unitSize - 5);

        for (int i = 0; i < farmGridAlignCount; i++)
        {
            for (int j = 0; j < farmGridAlignCount; j++)
            {
                GameObject newObject = Instantiate(farmGridPrefab);

                if (farmGridAlignCount == 6)
                {
                    newObject.transform.parent = grid6x6Parent.transform;
                }
                else if (farmGridAlignCount == 8)
                {
                    newObject.transform.parent = grid8x8Parent.transform;
                }

                newObject.transform.localScale = Vector3.one;

                float newX = farmGridPosX[i];
                float newY = farmGridPosY[j];

                newObject.transform.localPosition = new Vector3(newX, newY, 0);
                newObject.name = "Grid" + i.ToString() + j.ToString();
                newObject.tag = "Top";
                newObject.GetComponent<P12_GridScript>().SetUpGridData(i, j, totalALine, randomFarmSpriteID, newScale);

                if (farmGridAlignCount == 6)
                {
                    grid6x6ObjectList.Add(newObject);
                    grid6x6ScriptList.Add(newObject.GetComponent<P12_GridScript>());
                }
                else if (farmGridAlignCount == 8)
                {
                    grid8x8ObjectList.Add(newObject);
                    grid8x8ScriptList.Add(newObject.GetComponent<P12_GridScript>());
                }

                totalALine = totalALine + 1;
            }
        }

        // Runs after each grid is built and gives every harvest sprite the crop chosen in OnStart.
        SetUpCollectedFarmSprite();
    }

    /// <summary>
    /// FindGameObjectsWithTag returns only active objects, so cells under an inactive grid parent
    /// survive this call.
    /// </summary>
    public void DestroyGridObject()
    {
        GameObject[] tempGridObjectList = GameObject.FindGameObjectsWithTag("Top");
        foreach (GameObject temp in tempGridObjectList)
        {
            Destroy(temp);
        }

        Debug.Log("done remove farm grids");
    }

    /// <summary>
    /// Every absorbed and collected sprite gets the same crop sprite. MakePixelPerfect resizes each
    /// widget to that sprite's own size.
    /// </summary>
    void SetUpCollectedFarmSprite()
    {
        for (int i = 0; i < absorbedFarmObjectSpriteClassArray.Length; i++)
        {
            absorbedFarmObjectSpriteClassArray[i].sprite2D = ReturnSpriteBasedID();
            absorbedFarmObjectSpriteClassArray[i].MakePixelPerfect();
        }

        for (int i = 0; i < collectedFarmObjectSpriteClassArray.Length; i++)
        {
            collectedFarmObjectSpriteClassArray[i].sprite2D = ReturnSpriteBasedID();
            collectedFarmObjectSpriteClassArray[i].MakePixelPerfect();
        }
    }

    /// <summary>
    /// The default branch logs the value and falls back to the carrot sprite.
    /// </summary>
    Sprite ReturnSpriteBasedID()
    {
        switch (randomFarmSpriteID)
        {
            case 1:
                return collectedCarrotSprite;
            case 2:
                return collectedOnionSprite;
            case 3:
                return collectedPotatoSprite;
            case 4:
                return collectedPumpkinSprite;
            case 5:
                return collectedTurnipSprite;
            default:
                Debug.Log("error, invalid farm ID: " + randomFarmSpriteID);
                return collectedCarrotSprite;
        }
    }

    /// <summary>
    /// Reads width and height from characters 1 and 2, so "A23" gives 2 and 3. Char.GetNumericValue
    /// returns -1 for a non-digit, and a code shorter than three characters throws. Letters are
    /// tested in the order A to E with Contains.
    /// </summary>
    public void GenerateShapeObject(string in_option)
    {
        OnOffButtons(false);

        int scaleX = (int)System.Char.GetNumericValue(in_option[1]);
        int scaleY = (int)System.Char.GetNumericValue(in_option[2]);

        Debug.Log("check and generate shape: " + in_option + ", with scaleX: " + scaleX + ", scaleY: " + scaleY);

        if (in_option.Contains("A"))
        {
            GenerateQuad(in_option, scaleX, scaleY);
        }
        else if (in_option.Contains("B"))
        {
            GenerateRightTriangle(in_option, scaleX, scaleY);
        }
        else if (in_option.Contains("C"))
        {
            GenerateIsoTriangle(in_option, scaleX, scaleY);
        }
        else if (in_option.Contains("D"))
        {
            GenerateTranpezoid(in_option, scaleX, scaleY);
        }
        else if (in_option.Contains("E"))
        {
            GenerateParallalogram(in_option, scaleX, scaleY);
        }
        else
        {
            Debug.Log("undefined shape");
        }
    }

    /// <summary>
    /// Creates the prefix through the same path as a player shape, then moves the reference into
    /// prefixShapeObject and clears selectedShapeObject so Update does not drag it.
    /// </summary>
    void GeneratePrefixShape()
    {
        Debug.Log("generate prefix shape");
        prefixShapeObject = null;

        if (currentQuestionClass.prefix1 != null && currentQuestionClass.prefix1 != "null" && currentQuestionClass.prefix1 != "")
        {
            GenerateShapeObject(currentQuestionClass.prefix1);
            prefixShapeObject = selectedShapeObject;
            selectedShapeObject = null;
            SetPrefixToLocation();
        }
    }

    /// <summary>
    /// Puts the prefix into one of four random corners (0 top-left, 1 top-right, 2 bottom-left, 3
    /// bottom-right), offset from the corner cell's centre by half a cell per extra unit. For
    /// example, "A23" on the 8x8 grid with 75-unit cells at corner 0 lands 37.5 right of and 75
    /// below the top-left centre.
    /// </summary>
    void SetPrefixToLocation()
    {
        int randomLocation = UnityEngine.Random.Range(0, 4);

        Vector3 startingPoint = Vector3.zero;
        Vector3 finishingPoint = Vector3.zero;
        float unitSizeToUse = 0f;

        int scaleX = (int)System.Char.GetNumericValue(currentQuestionClass.prefix1[1]);
        int scaleY = (int)System.Char.GetNumericValue(currentQuestionClass.prefix1[2]);

        if (ReturnCurrentDifficulty() < 3)
        {
            startingPoint = grid6x6ObjectList[0].transform.localPosition;
            finishingPoint = grid6x6ObjectList[(grid6x6ObjectList.Count - 1)].transform.localPosition;
            unitSizeToUse = unitSize6;
        }
        else
        {
            startingPoint = grid8x8ObjectList[0].transform.localPosition;
            finishingPoint = grid8x8ObjectList[(grid8x8ObjectList.Count - 1)].transform.localPosition;
            unitSizeToUse = unitSize8;
        }

        float unitSizeHalved = unitSizeToUse / 2;

        float newX = 0f;
        float newY = 0f;

        if (randomLocation == 0)
        {
            newX = startingPoint.x + ((scaleX - 1) * unitSizeHalved);
            newY = startingPoint.y - ((scaleY - 1) * unitSizeHalved);
        }
        else if (randomLocation == 1)
        {
            newX = finishingPoint.x - ((scaleX - 1) * unitSizeHalved);
            newY = startingPoint.y - ((scaleY - 1) * unitSizeHalved);
        }
        else if (randomLocation == 2)
        {
            newX = startingPoint.x + ((scaleX - 1) * unitSizeHalved);
            newY = finishingPoint.y + ((scaleY - 1) * unitSizeHalved);
        }
        else if (randomLocation == 3)
        {
            newX = finishingPoint.x - ((scaleX - 1) * unitSizeHalved);
            newY = finishingPoint.y + ((scaleY - 1) * unitSizeHalved);
        }

        Debug.Log("set prefix location: " + randomLocation);

        prefixShapeObject.transform.localPosition = new Vector3(newX, newY, 0);

        // Starts the intro coroutine, which calls PlacementForPrefix on this shape and then turns
        // on the buttons and isGaming.
        StartCoroutine(RunAnimationOfInitializingQuestion());

        createdShapeObjectList.Add(prefixShapeObject.GetComponent<P12_OptionShapeScript>());
    }

    /// <summary>
    /// Pops an object from a tenth of its size to full size over 0.1 s.
    /// </summary>
    IEnumerator StartShapeScaleBig(GameObject in_shapeObject)
    {
        in_shapeObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        TweenScale.Begin(in_shapeObject, 0.1f, new Vector3(1f, 1f, 1f));

        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Area is width times height, so "A23" gives 6. Difficulty below 3 puts the shape on the 6x6
    /// grid with its cell size, otherwise on the 8x8 grid. The shape is given a reference back to
    /// this manager and grows from zero scale.
    /// </summary>
    public void GenerateQuad(string in_option, int in_scaleX, int in_scaleY)
    {
        float size = in_scaleX * in_scaleY;

        Debug.Log("generating dynamic quad with size: " + size);

        GameObject newQuadObject = Instantiate(quadShapePrefab);

        if (ReturnCurrentDifficulty() < 3)
        {
            newQuadObject.transform.parent = grid6x6Parent.transform;
            newQuadObject.GetComponent<P12_OptionShapeScript>().SetUpOptionShape(in_scaleX, in_scaleY, unitSize6, size, P12_OptionShapeScript.ShapeType.QUAD);
        }
        else
        {
            newQuadObject.transform.parent = grid8x8Parent.transform;
            newQuadObject.GetComponent<P12_OptionShapeScript>().SetUpOptionShape(in_scaleX, in_scaleY, unitSize8, size, P12_OptionShapeScript.ShapeType.QUAD);
        }

        newQuadObject.GetComponent<P12_OptionShapeScript>().isAL = true;
        newQuadObject.GetComponent<P12_OptionShapeScript>().gameManager165AL = this.gameObject.GetComponent<P12_GameManager_165_AL>();
        newQuadObject.transform.localScale = Vector3.zero;
        TweenScale.Begin(newQuadObject, 0.1f, Vector3.one);

        selectedShapeObject = newQuadObject;
    }

    public void GenerateRightTriangle(string in_option, int in_scaleX, int in_scaleY)
    {
        // The product is halved with float division, so the half is kept. "B21" gives 2*1/2 = 1,
        // and a 3x1 triangle gives 3/2 = 1.5.
        float size = in_scaleX * in_scaleY / 2f;

        Debug.Log("generating right triangle with size: " + size);

        GameObject newRightTriangleObject = Instantiate(rightTrianglePrefab);

        if (ReturnCurrentDifficulty() < 3)
        {
            newRightTriangleObject.transform.parent = grid6x6Parent.transform;
            newRightTriangleObject.GetComponent<P12_OptionShapeScript>().SetUpOptionShape(in_scaleX, in_scaleY, unitSize6, size, P12_OptionShapeScript.ShapeType.RIGHT_TRIANGLE);
        }
        else
        {
            newRightTriangleObject.transform.parent = grid8x8Parent.transform;
            newRightTriangleObject.GetComponent<P12_OptionShapeScript>().SetUpOptionShape(in_scaleX, in_scaleY, unitSize8, size, P12_OptionShapeScript.ShapeType.RIGHT_TRIANGLE);
        }

        newRightTriangleObject.GetComponent<P12_OptionShapeScript>().isAL = true;
        newRightTriangleObject.GetComponent<P12_OptionShapeScript>().gameManager165AL = this.gameObject.GetComponent<P12_GameManager_165_AL>();
        newRightTriangleObject.transform.localScale = Vector3.zero;
        TweenScale.Begin(newRightTriangleObject, 0.1f, Vector3.one);

        selectedShapeObject = newRightTriangleObject;
    }

    public void GenerateIsoTriangle(string in_option, int in_scaleX, int in_scaleY)
    {
        // Uses the same halving as the right triangle: "C21" gives 1 and "C32" gives 3.
        float size = in_scaleX * in_scaleY / 2f;

        Debug.Log("generating iso triangle with size: " + size);

        GameObject newIsoTriangleObject = Instantiate(isoTriangleShapePrefab);

        if (ReturnCurrentDifficulty() < 3)
        {
            newIsoTriangleObject.transform.parent = grid6x6Parent.transform;
            newIsoTriangleObject.GetComponent<P12_OptionShapeScript>().SetUpOptionShape(in_scaleX, in_scaleY, unitSize6, size, P12_OptionShapeScript.ShapeType.ISO_TRIANGLE);
        }
        else
        {
            newIsoTriangleObject.transform.parent = grid8x8Parent.transform;
            newIsoTriangleObject.GetComponent<P12_OptionShapeScript>().SetUpOptionShape(in_scaleX, in_scaleY, unitSize8, size, P12_OptionShapeScript.ShapeType.ISO_TRIANGLE);
        }

        newIsoTriangleObject.GetComponent<P12_OptionShapeScript>().isAL = true;
        newIsoTriangleObject.GetComponent<P12_OptionShapeScript>().gameManager165AL = this.gameObject.GetComponent<P12_GameManager_165_AL>();
        newIsoTriangleObject.transform.localScale = Vector3.zero;
        TweenScale.Begin(newIsoTriangleObject, 0.1f, Vector3.one);

        selectedShapeObject = newIsoTriangleObject;
    }

    public void GenerateTranpezoid(string in_option, int in_scaleX, int in_scaleY)
    {
        // Multiplying before the float division: "D42" gives 4*2*3 = 24, then 24/4 = 6 square
        // units.
        float size = in_scaleX * in_scaleY * 3 / 4f;

        Debug.Log("generating tranpezoid with size: " + size);

        GameObject newTranpezoidObject = Instantiate(trapezoidShapePrefab);

        if (ReturnCurrentDifficulty() < 3)
        {
            newTranpezoidObject.transform.parent = grid6x6Parent.transform;
            newTranpezoidObject.GetComponent<P12_OptionShapeScript>().SetUpOptionShape(in_scaleX, in_scaleY, unitSize6, size, P12_OptionShapeScript.ShapeType.TRANPEZOID);
        }
        else
        {
            newTranpezoidObject.transform.parent = grid8x8Parent.transform;
            newTranpezoidObject.GetComponent<P12_OptionShapeScript>().SetUpOptionShape(in_scaleX, in_scaleY, unitSize8, size, P12_OptionShapeScript.ShapeType.TRANPEZOID);
        }

        newTranpezoidObject.GetComponent<P12_OptionShapeScript>().isAL = true;
        newTranpezoidObject.GetComponent<P12_OptionShapeScript>().gameManager165AL = this.gameObject.GetComponent<P12_GameManager_165_AL>();
        newTranpezoidObject.transform.localScale = Vector3.zero;
        TweenScale.Begin(newTranpezoidObject, 0.1f, Vector3.one);

        selectedShapeObject = newTranpezoidObject;
    }

    public void GenerateParallalogram(string in_option, int in_scaleX, int in_scaleY)
    {
        // Every factor is an int, so the division is whole-number: "E31" gives 6/3 = 2, "E32"
        // gives 12/3 = 4, and "E22" gives 8/3 = 2.
        float size = in_scaleX * in_scaleY * 2 / 3;

        Debug.Log("generating parallalogram with size: " + size);

        GameObject newParallalogramObject = Instantiate(parallalogramShapePrefab);

        if (ReturnCurrentDifficulty() < 3)
        {
            newParallalogramObject.transform.parent = grid6x6Parent.transform;
            newParallalogramObject.GetComponent<P12_OptionShapeScript>().SetUpOptionShape(in_scaleX, in_scaleY, unitSize6, size, P12_OptionShapeScript.ShapeType.PARALLALOGRAM);
        }
        else
        {
            newParallalogramObject.transform.parent = grid8x8Parent.transform;
            newParallalogramObject.GetComponent<P12_OptionShapeScript>().SetUpOptionShape(in_scaleX, in_scaleY, unitSize8, size, P12_OptionShapeScript.ShapeType.PARALLALOGRAM);
        }

        newParallalogramObject.GetComponent<P12_OptionShapeScript>().isAL = true;
        newParallalogramObject.GetComponent<P12_OptionShapeScript>().gameManager165AL = this.gameObject.GetComponent<P12_GameManager_165_AL>();
        newParallalogramObject.transform.localScale = Vector3.zero;
        TweenScale.Begin(newParallalogramObject, 0.1f, Vector3.one);

        selectedShapeObject = newParallalogramObject;
    }

    /// <summary>
    /// Snaps the held shape's centre onto the pointer's world position each frame.
    /// </summary>
    void MovingShape()
    {
        if (selectedShapeObject != null)
        {
            selectedShapeObject.transform.position = mousePosition;
        }
    }

    #endregion

    #region Features

    /// <summary>
    /// useDummyData must be set before GetCurrentQuestion, because GetCurrentQuestion reads it to
    /// choose the list.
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
    /// Shows the grid for the difficulty (below 3 means 6x6, otherwise 8x8), loads the four
    /// buttons, labels the target and blackens one answer cell per unit. The answer must be at most
    /// 36 or 64 for its grid, or the cell index runs past the list.
    /// </summary>
    void SetUpQuestionDetail()
    {
        Debug.Log("question size: " + currentQuestionClass.question + ", difficulty: " + ReturnCurrentDifficulty() + ", prefix 1: " + currentQuestionClass.prefix1 + ", prefix 2: " + currentQuestionClass.prefix2);

        if (ReturnCurrentDifficulty() < 3)
        {
            grid6x6Parent.SetActive(true);
            answer6X6Parent.SetActive(true);
        }
        else
        {
            grid8x8Parent.SetActive(true);
            answer8X8Parent.SetActive(true);
        }

        shapeEachAmount = new int[4];
        // int.Parse throws if an option count is missing or not a number.
        shapeEachAmount[0] = int.Parse(currentQuestionClass.option1_num);
        shapeEachAmount[1] = int.Parse(currentQuestionClass.option2_num);
        shapeEachAmount[2] = int.Parse(currentQuestionClass.option3_num);
        shapeEachAmount[3] = int.Parse(currentQuestionClass.option4_num);

        shapeStringArray = new string[4];
        shapeStringArray[0] = currentQuestionClass.option1;
        shapeStringArray[1] = currentQuestionClass.option2;
        shapeStringArray[2] = currentQuestionClass.option3;
        shapeStringArray[3] = currentQuestionClass.option4;

        totalShapeTypeAvailable = 4;

        for (int i = 0; i < totalShapeTypeAvailable; i++)
        {
            buttonScriptArray[i].SetUpShapeButton(shapeStringArray[i], shapeEachAmount[i]);
        }

        questionLabelClass.text = currentQuestionClass.question + "unit²";
        answerLabelClass.text = currentQuestionClass.question + "unit²";

        int answerSize = int.Parse(currentQuestionClass.question);

        Debug.Log("reset plant grid");

        for (int i = 0; i < answerSize; i++)
        {
            if (ReturnCurrentDifficulty() < 3)
            {
                answerGrid6x6ScriptList[i].ChangeGridAndPlantToBlack();
            }
            else
            {
                answerGrid8x8ScriptList[i].ChangeGridAndPlantToBlack();
            }
        }

        // Runs last, so the right grid is already active and currentQuestionClass is already set
        // when the prefix is placed.
        GeneratePrefixShape();
    }

    /// <summary>
    /// Empties the recorded shapes, destroys every active object tagged "Three" and resets the
    /// status of every cell in both grids.
    /// </summary>
    void ResetGridAndDestroyShapeObject()
    {
        createdShapeObjectList.Clear();

        GameObject[] tempGridObjectList = GameObject.FindGameObjectsWithTag("Three");
        foreach (GameObject temp in tempGridObjectList)
        {
            Destroy(temp);
        }

        foreach (P12_GridScript script in grid6x6ScriptList)
        {
            script.ResetGridStatus();
        }

        foreach (P12_GridScript script in grid8x8ScriptList)
        {
            script.ResetGridStatus();
        }
    }

    /// <summary>
    /// Returns the whole scene to its pre-question state. The UFO and basket are parked at y 1500,
    /// the same spot the UFO leaves to after submission. Absorbed sprites go back to their start at
    /// zero scale, harvest sprites are hidden, the animators restart from frame 0, the night scene
    /// is made opaque and the black cover is shown.
    /// </summary>
    void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        ResetGridAndDestroyShapeObject();

        grid6x6Parent.SetActive(false);
        grid8x8Parent.SetActive(false);
        answer6X6Parent.SetActive(false);
        answer8X8Parent.SetActive(false);

        foreach (P12_GridScript script in answerGrid6x6ScriptList)
        {
            script.ChangeGridAndPlantToNormal();
        }

        foreach (P12_GridScript script in answerGrid8x8ScriptList)
        {
            script.ChangeGridAndPlantToNormal();
        }

        currentUserSize = 0f;
        finalUserSize = 0;
        selectedShapeObject = null;
        prefixShapeObject = null;

        ufoSpriteObject.transform.localPosition = new Vector3(0, 1500f, 0);
        ufoLightSpriteObject.transform.localScale = Vector3.zero;

        for (int i = 0; i < absorbedFarmSpriteObjectList.Count; i++)
        {
            absorbedFarmSpriteObjectList[i].transform.localPosition = absorbedFarmObjectInitialPositionArray[i];
            absorbedFarmSpriteObjectList[i].transform.localScale = Vector3.zero;
        }

        for (int i = 0; i < collectedFarmSpriteObjectList.Count; i++)
        {
            collectedFarmSpriteObjectList[i].SetActive(false);
        }

        basketParent.transform.localPosition = new Vector3(0, 1500f, 0);

        userSizeLabelClass.gameObject.GetComponent<TweenColor>().enabled = false;
        userSizeLabelClass.color = Color.white;

        farmerAnimator.Play("HappyRunningIn", -1, 0f);
        chickenAnimator.Play("ChickenIdle", -1, 0f);

        chickenNormalEyesParent.SetActive(true);
        chickenHappyEyesParent.SetActive(false);
        chickenShockedEyesParent.SetActive(false);

        nightBackgroundParent.GetComponent<UIWidget>().alpha = 1f;

        nightAmbienceAudioSource.Play();

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    void ResetQuestion()
    {
        StartCoroutine(RunResetQuestionCoroutine());
    }

    /// <summary>
    /// Destroy takes effect only at the end of the frame, so the 0.1 s pause lets the old shapes go
    /// before the prefix is rebuilt. ResetAmount then restores each button's count.
    /// </summary>
    IEnumerator RunResetQuestionCoroutine()
    {
        OnOffButtons(false);

        userAnswerString = string.Empty;
        currentUserSize = 0f;
        selectedShapeObject = null;
        prefixShapeObject = null;

        ResetGridAndDestroyShapeObject();

        yield return new WaitForSeconds(0.1f);

        GeneratePrefixShape();

        for (int i = 0; i < totalShapeTypeAvailable; i++)
        {
            buttonScriptArray[i].ResetAmount();
        }

        yield return new WaitForSeconds(0.1f);

        OnOffButtons(true);
    }

    /// <summary>
    /// Does the same work as the coroutine reset, but without the pauses and without switching the
    /// buttons off first.
    /// </summary>
    void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
        currentUserSize = 0f;

        ResetGridAndDestroyShapeObject();

        GeneratePrefixShape();

        for (int i = 0; i < totalShapeTypeAvailable; i++)
        {
            buttonScriptArray[i].ResetAmount();
        }

        OnOffButtons(true);
    }

    /// <summary>
    /// When switching on, the reset button appears only outside the tutorial. When switching off,
    /// the shape buttons and both action buttons are hidden with a faster 0.1 s tween.
    /// </summary>
    void OnOffButtons(bool in_isOn)
    {
        if (in_isOn == true)
        {
            if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
            {
                TweenScale.Begin(resetButtonObject, 0.2f, Vector3.one);
            }

            TweenScale.Begin(submitButtonObject, 0.2f, Vector3.one);

            for (int i = 0; i < shapeButtonObjectArray.Length; i++)
            {
                buttonScriptArray[i].OnOffButton(true);
            }
        }
        else if (in_isOn == false)
        {
            for (int i = 0; i < shapeButtonObjectArray.Length; i++)
            {
                buttonScriptArray[i].OnOffButton(false);
            }

            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(resetButtonObject, 0.1f, Vector3.zero);
        }
    }

    /// <summary>
    /// Normal mode parses the player's difficulty text, and adaptive mode asks the manager. The
    /// fallback of 1 selects the 6x6 grid.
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

    #endregion

    #region Coroutine

    /// <summary>
    /// Only removes the black cover; this coroutine itself neither switches on buttons nor sets
    /// isGaming.
    /// </summary>
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");

        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Only waits; nothing here records or judges the tutorial answer.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// After 0.1 s it shrinks the cover and places any prefix, then after 0.3 s it enables input.
    /// After another second it starts the hint animations that OnAnswerSubmitted stops.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        yield return new WaitForSeconds(0.1f);

        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.zero);

        if (prefixShapeObject != null)
        {
            prefixShapeObject.GetComponent<P12_OptionShapeScript>().PlacementForPrefix();
        }

        yield return new WaitForSeconds(0.3f);

        OnOffButtons(true);
        isGaming = true;

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        yield return new WaitForSeconds(1f);
        this.gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
        this.gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), true);
    }

    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + userAnswerString);

        GameManager_ZapZapMath.JsonAnswer userAnswer = new GameManager_ZapZapMath.JsonAnswer();

        yield return new WaitForSeconds(0.3f);

        // The UFO flies in from y 1500, and its beam starts as a zero-width strip that widens to
        // full size.
        TweenPosition.Begin(ufoSpriteObject, 0.5f, ufoInitialPosition).method = UITweener.Method.EaseOut;
        sfxAudioSource.PlayOneShot(ufoFlyInAudio);

        ufoLightSpriteObject.transform.localScale = new Vector3(0f, 1f, 1f);

        yield return new WaitForSeconds(0.7f);

        TweenScale.Begin(ufoLightSpriteObject, 0.5f, Vector3.one).method = UITweener.Method.EaseIn;

        yield return new WaitForSeconds(0.5f);

        // Uses the same cap as the harvest sprites in OnAnswerSubmitted: as many absorbed sprites
        // as the answer, at most the list size, and none for 0.
        if (finalUserSize == 0)
        {
            Debug.Log("no farm absorbed");
        }
        else if (finalUserSize < absorbedFarmSpriteObjectList.Count)
        {
            for (int i = 0; i < finalUserSize; i++)
            {
                TweenScale.Begin(absorbedFarmSpriteObjectList[i], 0.1f, Vector3.one);
            }
        }
        else if (finalUserSize >= absorbedFarmSpriteObjectList.Count)
        {
            for (int i = 0; i < absorbedFarmSpriteObjectList.Count; i++)
            {
                TweenScale.Begin(absorbedFarmSpriteObjectList[i], 0.1f, Vector3.one);
            }
        }

        yield return new WaitForSeconds(0.5f);

        if (finalUserSize == 0)
        {
            Debug.Log("no farm absorbed");
        }
        else if (finalUserSize < absorbedFarmSpriteObjectList.Count)
        {
            for (int i = 0; i < finalUserSize; i++)
            {
                TweenPosition.Begin(absorbedFarmSpriteObjectList[i], 1f, targetAbsorbedPoint.transform.localPosition).method = UITweener.Method.EaseInOut;
                TweenScale.Begin(absorbedFarmSpriteObjectList[i], 0.7f, new Vector3(0.3f, 0.3f, 1f));
            }
        }
        else if (finalUserSize >= absorbedFarmSpriteObjectList.Count)
        {
            for (int i = 0; i < absorbedFarmSpriteObjectList.Count; i++)
            {
                TweenPosition.Begin(absorbedFarmSpriteObjectList[i], 1f, targetAbsorbedPoint.transform.localPosition).method = UITweener.Method.EaseInOut;
                TweenScale.Begin(absorbedFarmSpriteObjectList[i], 0.7f, new Vector3(0.3f, 0.3f, 1f));
            }
        }

        // Recolours every shape recorded by UpdateShapeButtonAmount or SetPrefixToLocation.
        foreach (P12_OptionShapeScript script in createdShapeObjectList)
        {
            script.ChangeToCollectedColor();
        }

        yield return new WaitForSeconds(1.5f);

        for (int i = 0; i < absorbedFarmSpriteObjectList.Count; i++)
        {
            absorbedFarmSpriteObjectList[i].transform.localScale = Vector3.zero;
        }

        TweenScale.Begin(ufoLightSpriteObject, 0.3f, new Vector3(0f, 1f, 1f)).method = UITweener.Method.EaseOut;

        yield return new WaitForSeconds(0.5f);

        TweenPosition.Begin(ufoSpriteObject, 0.5f, new Vector3(0, 1500f, 0)).method = UITweener.Method.EaseIn;

        yield return new WaitForSeconds(0.8f);

        // Both branches fade out the night scene and drop the basket. They differ in farmer
        // animation, chicken eyes, sounds and the result flag, and only the wrong branch flashes
        // the answer label and shows the correct-answer panel.
        if (isCorrect == true)
        {
            Debug.Log("show correct feedback");

            farmerAnimator.Play("HappyRunningWin", -1, 0f);

            TweenAlpha.Begin(nightBackgroundParent, 2f, 0f, 0f);

            yield return new WaitForSeconds(1f);

            nightAmbienceAudioSource.Stop();

            yield return new WaitForSeconds(1f);

            sfxAudioSource.PlayOneShot(basketInAudio);
            TweenPosition.Begin(basketParent, 1f, new Vector3(0, -860f, 0)).method = UITweener.Method.BounceIn;

            yield return new WaitForSeconds(1f);

            sfxAudioSource.PlayOneShot(farmerHappyAudio);

            chickenHappyEyesParent.SetActive(true);
            chickenNormalEyesParent.SetActive(false);

            yield return new WaitForSeconds(2f);

            GetSoundManager().PlaySoundEffect(winningSoundClip);

            // Only a correct answer raises the correct count here.
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            //showing feedback
            ShowCorrect();

            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            Debug.Log("show wrong feedback");

            farmerAnimator.Play("HappyRunningLose", -1, 0f);

            TweenAlpha.Begin(nightBackgroundParent, 2f, 0f, 0f);

            yield return new WaitForSeconds(1f);

            nightAmbienceAudioSource.Stop();

            yield return new WaitForSeconds(1f);

            sfxAudioSource.PlayOneShot(basketInAudio);
            TweenPosition.Begin(basketParent, 1f, new Vector3(0, -860f, 0)).method = UITweener.Method.BounceIn;

            yield return new WaitForSeconds(1f);

            userSizeLabelClass.gameObject.GetComponent<TweenColor>().enabled = true;

            sfxAudioSource.PlayOneShot(farmerAngryAudio);

            chickenShockedEyesParent.SetActive(true);
            chickenNormalEyesParent.SetActive(false);

            yield return new WaitForSeconds(2f);

            GetSoundManager().PlaySoundEffect(losingSoundClip);

            userAnswer.correct = "0";
            //showing feedback
            ShowWrong();

            yield return new WaitForSeconds(1.5f);

            answerDisplayScript.PlayCorrectPanelIn();

            yield return new WaitForSeconds(3f);

            answerDisplayScript.PlayCorrectPanelOut();
        }

        yield return new WaitForSeconds(0.1f);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Wait until the feedback has completed its animations.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // The answer is recorded after feedback with the question's id and the truncated size as
        // text.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;

        AddUserAnswerIntoList(userAnswer);

        yield return new WaitForSeconds(0.1f);

        // Covers the scene again before the next question; ResetObjectsBeforeQuestion shows the
        // same cover.
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);

        yield return new WaitForSeconds(0.3f);

        ownQuestionIndex++;

        // Runs in both modes. In adaptive mode the coroutine ends here, and nothing in this method
        // starts the next question.
        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);

            // In accuracy mode, a single wrong answer resets the correct count and ends the game.
            if (isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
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
    /// Yields a single frame and does nothing else.
    /// </summary>
    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Only writes a log line.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }

    #endregion
}
