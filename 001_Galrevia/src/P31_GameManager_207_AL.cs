/*
 * Runs a fraction-topping cake mini-game: each question shows children asking for fractions of a
 * cake, and the player drags topping icons onto cake slices to match. Question data comes from
 * JSON, which is grouped by difficulty for adaptive mode, or from five built-in questions for the
 * tutorial. The current difficulty picks how many toppings are used, and the question's slice
 * count picks a pre-built rectangle or circle cake layout. On submit, the code counts the toppings
 * on each slice and compares the counts with the expected answers. A coroutine then plays the
 * result feedback, records the answer and moves to the next question or ends the game. OnStart
 * must fill the children scripts, speech-bubble lookups and slice lists before InitializeQuestion
 * first runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Base-class hooks drive the flow. OnGameStarted, ProceedToGameTutorial and
/// RunNextQuestionAnimation all end in InitializeQuestion, and the submit button leads to
/// OnAnswerSubmitted.
/// </summary>
public class P31_GameManager_207_AL : GameManager_ZapZapMath
{
    #region Declaration

    #region Question class
    /// <summary>
    /// Typed JSON envelope, so that JsonConvert fills the game-specific data payload and not the
    /// base response data.
    /// </summary>
    public class JsonResponse_P207 : GameManager_ZapZapMath.JsonResponse
    {
        public ResponseData_P207 data { get; set; }
    }

    /// <summary>
    /// Holds two shapes of question data: questions is a flat list indexed directly in normal mode,
    /// and all_questions groups questions by difficulty for adaptive mode.
    /// </summary>
    public class ResponseData_P207 : GameManager_ZapZapMath.ResponseData
    {
        public List<ResponseQuestion_P207> questions { get; set; }

        public List<ResponseData_P207_Question> all_questions { get; set; }
    }

    /// <summary>
    /// One difficulty bucket. difficulty is kept as a string and parsed with int.Parse when the
    /// per-difficulty totals are built, so it must be a plain integer.
    /// </summary>
    public class ResponseData_P207_Question
    {
        public string difficulty { get; set; }

        public List<ResponseQuestion_P207> questions { get; set; }
    }

    /// <summary>
    /// question_param_1..3 are English fraction phrases that SetUpQuestionAndChildren localizes.
    /// question_option is parsed as the total slice count, and answer_1..3 as the number of slices
    /// expected for each topping. All of them are strings, and int.Parse throws on non-numeric
    /// values.
    /// </summary>
    public class ResponseQuestion_P207 : GameManager_ZapZapMath.ResponseQuestion
    {
        public string question_param_1 { get; set; }

        public string question_param_2 { get; set; }

        public string question_param_3 { get; set; }

        public string question_option { get; set; }

        public string answer_1 { get; set; }

        public string answer_2 { get; set; }

        public string answer_3 { get; set; }
    }

    /// <summary>
    /// Set once by DeserializeObjectFromJson. GetQuestions, GetQuestionResponseData and the
    /// non-tutorial branch of GetCurrentQuestion all read through it.
    /// </summary>
    JsonResponse_P207 questionData;

    /// <summary>
    /// The question currently on screen. SetUpQuestionDetail, SetUpAnswerCakeType and
    /// OnAnswerSubmitted all read its answer strings, so it must be assigned before any of them
    /// runs.
    /// </summary>
    ResponseQuestion_P207 currentQuestionClass = new ResponseQuestion_P207();
    /// <summary>
    /// Holds the five built-in questions built by GenerateDummyQuestions. It is indexed by the
    /// current question index in the tutorial, or when useDummyData is set.
    /// </summary>
    List<ResponseQuestion_P207> dummyQuestionList;
    ResponseQuestion_P207 dummyQuestion1 = new ResponseQuestion_P207();
    ResponseQuestion_P207 dummyQuestion2 = new ResponseQuestion_P207();
    ResponseQuestion_P207 dummyQuestion3 = new ResponseQuestion_P207();
    ResponseQuestion_P207 dummyQuestion4 = new ResponseQuestion_P207();
    ResponseQuestion_P207 dummyQuestion5 = new ResponseQuestion_P207();

    /// <summary>
    /// Set true whenever a tutorial question is initialized. It is reset to false only in OnStart.
    /// </summary>
    public bool isInteractiveTutorial;

    /// <summary>
    /// Counts submitted questions. It is incremented once per answer near the end of
    /// RunAnimationOfSubmittingAnswer.
    /// </summary>
    int ownQuestionIndex;
    /// <summary>
    /// isCorrect is true only when all three per-topping checks pass. For one- or two-topping
    /// questions, the unused checks pass when their expected answer is "0".
    /// </summary>
    public bool isCorrect;
    bool isCorrect1;
    bool isCorrect2;
    bool isCorrect3;

    /// <summary>
    /// resultID is not read or written anywhere in this class.
    /// </summary>
    public int resultID;
    public int currentQuestionId;
    /// <summary>
    /// Cleared each time a tutorial question is initialized.
    /// </summary>
    public bool isTutorialAnswered;
    #endregion

    #region Game object
    /// <summary>
    /// Built on submit as "Topping 1: a/n, Topping 2: b/n, Topping 3: c/n", where n is totalPieces.
    /// It is stored as the recorded answer, and cleared before each question and on reset.
    /// </summary>
    public string userAnswerString;

    public GameObject resetButtonObject;
    public GameObject submitButtonObject;
    public GameObject blackCoverSpriteObject;


    [Header("Cakes and cake script")]
    public GameObject rectangleCakeParent;
    public GameObject rect2HorizontalParent;
    public GameObject rect2VerticalParent;
    public GameObject rect4QuadParent;
    public GameObject rect4TriangleParent;
    public GameObject rect8QuadParent;
    public GameObject rect8TriangleParent;
    public GameObject rect12QuadParent;
    public GameObject[] rect2HorizontalPiecesArray = new GameObject[2];
    /// <summary>
    /// Each of these slice lists is replaced by the list returned from InitializeCakeSlices on the
    /// layout's own cake script in InitializeAllCakes, so its length matches the slice count passed
    /// there.
    /// </summary>
    public List<P31_CakeScript_207_AL> rect2HorizontalPiecesScriptList = new List<P31_CakeScript_207_AL>();
    public GameObject[] rect2VerticalPiecesArray = new GameObject[2];
    public List<P31_CakeScript_207_AL> rect2VerticalPiecesScriptList = new List<P31_CakeScript_207_AL>();
    public GameObject[] rect4QuadPiecesArray = new GameObject[4];
    public List<P31_CakeScript_207_AL> rect4QuadPiecesScriptList = new List<P31_CakeScript_207_AL>();
    public GameObject[] rect4TrianglePiecesArray = new GameObject[4];
    public List<P31_CakeScript_207_AL> rect4TrianglePiecesScriptList = new List<P31_CakeScript_207_AL>();
    public GameObject[] rect8QuadPiecesArray = new GameObject[8];
    public List<P31_CakeScript_207_AL> rect8QuadPiecesScriptList = new List<P31_CakeScript_207_AL>();
    public GameObject[] rect8TrianglePiecesArray = new GameObject[8];
    public List<P31_CakeScript_207_AL> rect8TrianglePiecesScriptList = new List<P31_CakeScript_207_AL>();
    public GameObject[] rect12QuadPiecesArray = new GameObject[12];
    public List<P31_CakeScript_207_AL> rect12QuadPiecesScriptList = new List<P31_CakeScript_207_AL>();
    public GameObject circleCakeParent;
    public GameObject circle2HorizontalParent;
    public GameObject circle2VerticalParent;
    public GameObject circle4SectorParent;
    public GameObject circle4SlendedParent;
    public GameObject circle8SectorParent;
    public GameObject circle12SectorParent;
    public GameObject[] circle2HorizontalPiecesArray = new GameObject[2];
    public List<P31_CakeScript_207_AL> circle2HorizontalPiecesScriptList = new List<P31_CakeScript_207_AL>();
    public GameObject[] circle2VerticalPiecesArray = new GameObject[2];
    public List<P31_CakeScript_207_AL> circle2VerticalPiecesScriptList = new List<P31_CakeScript_207_AL>();
    public GameObject[] circle4SectorPiecesArray = new GameObject[4];
    public List<P31_CakeScript_207_AL> circle4SectorPiecesScriptList = new List<P31_CakeScript_207_AL>();
    public GameObject[] circle4SlendedPiecesArray = new GameObject[4];
    public List<P31_CakeScript_207_AL> circle4SlendedPiecesScriptList = new List<P31_CakeScript_207_AL>();
    public GameObject[] circle8SectorPiecesArray = new GameObject[8];
    public List<P31_CakeScript_207_AL> circle8SectorPiecesScriptList = new List<P31_CakeScript_207_AL>();
    public GameObject[] circle12SectorPiecesArray = new GameObject[12];
    public List<P31_CakeScript_207_AL> circle12SectorPiecesScriptList = new List<P31_CakeScript_207_AL>();

    /// <summary>
    /// These point at whichever question layout SetUpCakePiecesAccordingTotalPiecesAndPieceID
    /// picked. currentQuestionCakeSliceScriptList is the same list object as that layout's slice
    /// list, so submit counts the live slices.
    /// </summary>
    public GameObject currentCakeShapeParent;
    public GameObject currentQuestionCakeParent;
    public List<P31_CakeScript_207_AL> currentQuestionCakeSliceScriptList = new List<P31_CakeScript_207_AL>();
    public GameObject[] currentQuestionCakePiecesArray;

    [Header("Answer cakes and answer cake script")]
    public GameObject answerRectangleCakeParent;
    public GameObject answerRect2HorizontalParent;
    public GameObject answerRect2VerticalParent;
    public GameObject answerRect4QuadParent;
    public GameObject answerRect4TriangleParent;
    public GameObject answerRect8QuadParent;
    public GameObject answerRect8TriangleParent;
    public GameObject answerRect12QuadParent;
    /// <summary>
    /// Answer-cake slice lists, filled the same way as the question ones. SetUpAnswerCakeType puts
    /// toppings on them in contiguous runs to show the expected result.
    /// </summary>
    public List<P31_CakeScript_207_AL> answerRect2HorizontalPiecesScriptList = new List<P31_CakeScript_207_AL>();
    public List<P31_CakeScript_207_AL> answerRect2VerticalPiecesScriptList = new List<P31_CakeScript_207_AL>();
    public List<P31_CakeScript_207_AL> answerRect4QuadPiecesScriptList = new List<P31_CakeScript_207_AL>();
    public List<P31_CakeScript_207_AL> answerRect4TrianglePiecesScriptList = new List<P31_CakeScript_207_AL>();
    public List<P31_CakeScript_207_AL> answerRect8QuadPiecesScriptList = new List<P31_CakeScript_207_AL>();
    public List<P31_CakeScript_207_AL> answerRect8TrianglePiecesScriptList = new List<P31_CakeScript_207_AL>();
    public List<P31_CakeScript_207_AL> answerRect12QuadPiecesScriptList = new List<P31_CakeScript_207_AL>();
    public GameObject answerCircleCakeParent;
    public GameObject answerCircle2HorizontalParent;
    public GameObject answerCircle2VerticalParent;
    public GameObject answerCircle4SectorParent;
    public GameObject answerCircle4SlendedParent;
    public GameObject answerCircle8SectorParent;
    public GameObject answerCircle12SectorParent;
    public List<P31_CakeScript_207_AL> answerCircle2HorizontalPiecesScriptList = new List<P31_CakeScript_207_AL>();
    public List<P31_CakeScript_207_AL> answerCircle2VerticalPiecesScriptList = new List<P31_CakeScript_207_AL>();
    public List<P31_CakeScript_207_AL> answerCircle4SectorPiecesScriptList = new List<P31_CakeScript_207_AL>();
    public List<P31_CakeScript_207_AL> answerCircle4SlendedPiecesScriptList = new List<P31_CakeScript_207_AL>();
    public List<P31_CakeScript_207_AL> answerCircle8SectorPiecesScriptList = new List<P31_CakeScript_207_AL>();
    public List<P31_CakeScript_207_AL> answerCircle12SectorPiecesScriptList = new List<P31_CakeScript_207_AL>();

    public CorrectAnswerDisplay answerDisplayScript;

    /// <summary>
    /// Three answer-legend slots, each a topping icon with a fraction label. One-topping questions
    /// use only slot 2, two-topping questions use slots 1 and 3, and three-topping questions use
    /// all three slots.
    /// </summary>
    public UI2DSprite answer1SpriteClass;
    public UI2DSprite answer2SpriteClass;
    public UI2DSprite answer3SpriteClass;

    public UILabel answer1LabelClass;
    public UILabel answer2LabelClass;
    public UILabel answer3LabelClass;

    [Header("Detail objects")]
    public GameObject orangeButtonObject;
    public GameObject cherryButtonObject;
    public GameObject kiwiButtonObject;
    public GameObject peachButtonObject;
    public GameObject blueBerryButtonObject;
    public GameObject mangoButtonObject;
    public GameObject draggedToppingSpriteObject;
    /// <summary>
    /// NONE is 0, which OnAnswerSubmitted uses to skip bare slices. The enum order differs from the
    /// 0–5 ingredient IDs used elsewhere: ID 1 maps to KIWI, while KIWI's enum value is 3.
    /// </summary>
    public enum ToppingType
    {
        NONE,
        ORANGE,
        CHERRY,
        KIWI,
        PEACH,
        BLUEBERRY,
        MANGO
    }
    /// <summary>
    /// Topping assigned to each of up to three request slots for the current question. Unused slots
    /// are NONE.
    /// </summary>
    public ToppingType button1ToppingType;
    public ToppingType button2ToppingType;
    public ToppingType button3ToppingType;
    public ToppingType currentActivatedToppingType;
    /// <summary>
    /// Distinct ingredient IDs in the range 0–5. Entry i drives button i+1, speech bubble i and the
    /// child object at childrenObjectArray[ID], so each topping has its own child character.
    /// </summary>
    List<int> randomIngredientIDList;
    int randomCakeShape; //0 = rect, 1 = circle
    /// <summary>
    /// Either 0 or 1. It picks between the two layouts offered for 2, 4 and, on rectangles, 8
    /// slices; the other slice counts have a single layout.
    /// </summary>
    int randomPiecesStyleID;
    /// <summary>
    /// Number of toppings in the current question (1–3), which is the count passed to
    /// GeneratedRandomIngredientIDAndChildrenID.
    /// </summary>
    int totalIngredientAmount;
    /// <summary>
    /// Parsed from question_option. Only 2, 4, 8 and 12 select a cake layout.
    /// </summary>
    int totalPieces;
    /// <summary>
    /// Slice counts per request slot, computed on submit.
    /// </summary>
    int totalTopping1;
    int totalTopping2;
    int totalTopping3;
    /// <summary>
    /// Expected slice counts parsed in SetUpQuestionDetail. OnAnswerSubmitted re-parses the answer
    /// strings instead of reading these.
    /// </summary>
    int answerTopping1;
    int answerTopping2;
    int answerTopping3;
    /// <summary>
    /// Raw fraction phrases for the current question, copied from question_param_1..3 before
    /// localization.
    /// </summary>
    public string request1String;
    public string request2String;
    public string request3String;
    /// <summary>
    /// At most one of these is set during a drop. OnReleaseIngredientButton sets them just before
    /// PutIngredientOnCake and clears them afterwards, so they are only true inside a single
    /// release.
    /// </summary>
    public bool isActivateTopping1;
    public bool isActivateTopping2;
    public bool isActivateTopping3;
    /// <summary>
    /// While true, Update moves the dragged topping sprite to the pointer every frame.
    /// </summary>
    public bool isDraggingTopping;
    Vector3 mousePosition;
    public Sprite orangeSprite;
    public Sprite cherrySprite;
    public Sprite kiwiSprite;
    public Sprite peachSprite;
    public Sprite blueBerrySprite;
    public Sprite mangoSprite;

    /// <summary>
    /// initialButtonPosition is where each topping button starts before it tweens to its 1-, 2- or
    /// 3-button slot.
    /// </summary>
    public GameObject initialButtonPosition;
    public GameObject oneButtonPosition;
    public GameObject[] twoButtonPositionArray = new GameObject[2];
    public GameObject[] threeButtonPositionArray = new GameObject[3];

    /// <summary>
    /// Six children, indexed by ingredient ID, not by request slot. OnStart caches their scripts
    /// into childrenScriptArray at matching indices.
    /// </summary>
    public GameObject[] childrenObjectArray = new GameObject[6];
    P31_ChildScript_207_AL[] childrenScriptArray = new P31_ChildScript_207_AL[6];
    /// <summary>
    /// One speech bubble per request slot. InitializeQuestionReferences derives the four lookup
    /// arrays below from these, with one entry per bubble.
    /// </summary>
    public GameObject[] questionSpeechObjectArray = new GameObject[3];
    UILabel[] speechQuestionLabelClassArray;
    UI2DSprite[] speechToppingIconSpriteClassArray;
    GameObject[] wrongIconObjectArray;
    GameObject[] correctIconObjectArray;
    public GameObject oneChildPosition;
    public GameObject[] twoChildrenPositionArray = new GameObject[2];
    public GameObject[] threeChildrenPositionArray = new GameObject[3];
    #endregion

    #region Voice over
    /// <summary>
    /// One clip is picked at random per topping drop.
    /// </summary>
    public AudioClip[] putToppingAudioArray = new AudioClip[5];
    public AudioClip childrenHappyAudio;
    public AudioClip childrenAngryAudio;
    public AudioClip toppingInAudio;
    public AudioSource sfxAudioSource;
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;
    VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;
    #endregion
    #endregion

    #region Override function
    /// <summary>
    /// After parsing, adaptive mode hands the data to the manager when online. It then tells the
    /// manager how many questions each difficulty holds, keyed by the parsed difficulty number.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P207>(jsonString);

        // Normal mode needs no extra setup here, because questions is indexed directly later.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            // Dictionary.Add throws if two buckets share a difficulty, and int.Parse throws on a
            // non-numeric difficulty, so the JSON must have unique integer difficulty strings.
            Dictionary<int, int> totalQuestionPerDifficulty = new Dictionary<int, int>();

            for (int i = 0, count = questionData.data.all_questions.Count; i < count; ++i)
            {
                // Example: buckets "1" with 10 questions and "2" with 8 questions give {1:10,
                // 2:8}.
                totalQuestionPerDifficulty.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionPerDifficulty);
        }
    }

    /// <summary>
    /// Linear search for the bucket whose difficulty string matches exactly. It returns null when
    /// none matches, and the adaptive branch of GetCurrentQuestion would then fail on indexing.
    /// </summary>
    List<ResponseQuestion_P207> GetQuestions(string difficulty)
    {
        for (int i = 0, count = questionData.data.all_questions.Count; i < count; ++i)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the parsed data object for the base class.
    /// </summary>
    protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Picks the question source. The tutorial, or useDummyData, uses the built-in list by current
    /// index. Normal mode uses the flat list by current index. Adaptive mode uses the manager's
    /// difficulty and question index. Any other mode falls back to the built-in list.
    /// </summary>
    protected ResponseQuestion_P207 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() == GameManager_ZapZapMath.GameStatus.TUTORIAL)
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
                    // The difficulty number is turned back into a string to match the JSON bucket
                    // key, so "1" matches but "01" does not.
                    int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();

                    List<ResponseQuestion_P207> questions = GetQuestions(difficulty.ToString());

                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                    return questions[questionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // Reached only when the mode is neither normal nor adaptive. The current index must then
        // stay within the five built-in questions.
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// Setup order matters. The children scripts are cached before InitializeQuestion's reset calls
    /// OffChild on them, and the cover is shown before any cake appears. The three coroutines then
    /// fill the speech-bubble lookups and slice lists over the next frames.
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

        // childrenScriptArray has room for six scripts, so childrenObjectArray must not hold more
        // than six entries.
        for (int i = 0; i < childrenObjectArray.Length; i++)
        {
            childrenScriptArray[i] = childrenObjectArray[i].GetComponent<P31_ChildScript_207_AL>();
        }
        ownQuestionIndex = 0;

        draggedToppingSpriteObject.SetActive(false);
        isDraggingTopping = false;

        // The full-size cover hides the scene until an initialize-question animation shrinks it.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // The built-in questions must exist before the tutorial calls GetCurrentQuestion.
        GenerateDummyQuestions();
        OnOffButtons(false);
        // These coroutines wait between steps. InitializeQuestionReferences needs about 0.1 s per
        // bubble (0.3 s for three) before ResetObjectsBeforeQuestion can index the icon arrays
        // safely.
        StartCoroutine(InitializeQuestionReferences());
        StartCoroutine(InitializeAllCakes());
        StartCoroutine(InitializeAllAnswerCakes());
        Debug.Log("on start() now");
    }

    /// <summary>
    /// In adaptive mode, the manager calls InitializeQuestion itself for a new question or a
    /// replay, so question flow does not depend on NextQuestion there.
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
        Debug.Log("OnGameStarted");

        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {

    }

    #region Question function
    /// <summary>
    /// Always resets the scene first, then builds either a tutorial question (built-in data, cover
    /// shrink only) or a real one (server data, full intro animation). Any other game status gets
    /// the reset only.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus());
        // Hides both cakes, all buttons, bubbles and children from the previous question, so that
        // only the newly chosen layout and toppings appear.
        ResetObjectsBeforeQuestion();

        if (GetCurrentGameStatus() == GameManager_ZapZapMath.GameStatus.TUTORIAL)
        {
            isInteractiveTutorial = true;
            isTutorialAnswered = false;
            SetUpDummyQuestion();
            StartCoroutine(RunAnimationOfInitializingTutorialQuestion());
        }
        else if (GetCurrentGameStatus() == GameManager_ZapZapMath.GameStatus.GAME_STARTED)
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
    /// Scores the question cake. It counts slices by topping, matching each slice against the three
    /// request types and ignoring NONE. It then compares each count with answer_1..3 and dispatches
    /// to the game or tutorial feedback path.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        OnOffButtons(false);

        isCorrect = false;
        isCorrect1 = false;
        isCorrect2 = false;
        isCorrect3 = false;

        totalTopping1 = 0;
        totalTopping2 = 0;
        totalTopping3 = 0;
        // A slice matches at most one slot, because the button types for a question are distinct.
        // Bare slices (NONE) never count, even when an unused slot is also NONE.
        foreach (var eachPieces in currentQuestionCakeSliceScriptList)
        {
            if (eachPieces.currentToppyingType == button1ToppingType && (int)eachPieces.currentToppyingType != 0)
            {
                totalTopping1++;
            }
            if (eachPieces.currentToppyingType == button2ToppingType && (int)eachPieces.currentToppyingType != 0)
            {
                totalTopping2++;
            }
            if (eachPieces.currentToppyingType == button3ToppingType && (int)eachPieces.currentToppyingType != 0)
            {
                totalTopping3++;
            }
        }
        // These local strings are named like the int fields but are separate from them. Example: 1
        // and 3 slices on a 4-slice cake give "Topping 1: 1/4, Topping 2: 3/4, Topping 3: 0/4".
        string answerTopping1 = string.Format("{0}/{1}", totalTopping1.ToString(), totalPieces.ToString());
        string answerTopping2 = string.Format("{0}/{1}", totalTopping2.ToString(), totalPieces.ToString());
        string answerTopping3 = string.Format("{0}/{1}", totalTopping3.ToString(), totalPieces.ToString());
        userAnswerString = "Topping 1: " + answerTopping1 + ", Topping 2: " + answerTopping2 + ", Topping 3: " + answerTopping3;

        // Exact equality per slot, so extra toppings of a requested kind make that slot wrong. For
        // dummy question 3 (answers 1, 3, 0), counts 1, 3 and 0 are correct.
        if (totalTopping1 == int.Parse(currentQuestionClass.answer_1))
        {
            isCorrect1 = true;
        }
        if (totalTopping2 == int.Parse(currentQuestionClass.answer_2))
        {
            isCorrect2 = true;
        }
        if (totalTopping3 == int.Parse(currentQuestionClass.answer_3))
        {
            isCorrect3 = true;
        }
        // All three slots must match. A one-topping question with answer_2 and answer_3 set to "0"
        // passes those slots automatically, because their counts stay 0.
        if (isCorrect1 && isCorrect2 && isCorrect3)
        {
            isCorrect = true;
        }

        Debug.Log("isCorrect1: " + isCorrect1 + ", isCorrect2: " + isCorrect2 + ", isCorrect3: " + isCorrect3);
        Debug.Log("check user answer: " + userAnswerString);

        // Each status routes to its own feedback coroutine. Other statuses get scoring but no
        // feedback.
        if (this.GetCurrentGameStatus() == GameManager_ZapZapMath.GameStatus.GAME_STARTED)
            RunSubmittingAnswer();
        else if (GetCurrentGameStatus() == GameManager_ZapZapMath.GameStatus.TUTORIAL)
            RunSubmittingAnswerForTutorial();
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
    /// Builds the five tutorial questions, one per difficulty 1–5. The phrases are English and are
    /// localized later, and question_option matches the built layouts (2, 4 or 12 slices).
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P207>();

        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question_param_1 = "Two halves";
        dummyQuestion1.question_param_2 = string.Empty;
        dummyQuestion1.question_param_3 = string.Empty;
        // Two slices with both expected to carry topping 1 ("Two halves"), and the other slots set
        // to "0".
        dummyQuestion1.question_option = "2";
        dummyQuestion1.answer_1 = "2";
        dummyQuestion1.answer_2 = "0";
        dummyQuestion1.answer_3 = "0";

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question_param_1 = "One quarter";
        dummyQuestion2.question_param_2 = "One fourth";
        dummyQuestion2.question_param_3 = string.Empty;
        dummyQuestion2.question_option = "4";
        dummyQuestion2.answer_1 = "1";
        dummyQuestion2.answer_2 = "1";
        dummyQuestion2.answer_3 = "0";

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question_param_1 = "One quarter";
        dummyQuestion3.question_param_2 = "Three fourths";
        dummyQuestion3.question_param_3 = string.Empty;
        dummyQuestion3.question_option = "4";
        dummyQuestion3.answer_1 = "1";
        dummyQuestion3.answer_2 = "3";
        dummyQuestion3.answer_3 = "0";

        // Twelve slices split 3, 6 and 3 across three toppings, filling the whole cake. Question 5
        // expects 3, 3 and 3, which leaves three slices bare.
        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question_param_1 = "One quarter";
        dummyQuestion4.question_param_2 = "Two fourths";
        dummyQuestion4.question_param_3 = "One quarter";
        dummyQuestion4.question_option = "12";
        dummyQuestion4.answer_1 = "3";
        dummyQuestion4.answer_2 = "6";
        dummyQuestion4.answer_3 = "3";

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.question_param_1 = "One fourth";
        dummyQuestion5.question_param_2 = "One fourth";
        dummyQuestion5.question_param_3 = "One fourth";
        dummyQuestion5.question_option = "12";
        dummyQuestion5.answer_1 = "3";
        dummyQuestion5.answer_2 = "3";
        dummyQuestion5.answer_3 = "3";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    #endregion
    #endregion

    #region Event
    //use for dragging ingredient icon to paint it
    private void Update()
    {
        // Follows the pointer only while a drag is active. The sprite is placed at the NGUI
        // camera's world point for the current mouse position.
        if (isDraggingTopping == true)
        {
            mousePosition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            draggedToppingSpriteObject.transform.position = mousePosition;
        }
    }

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
    /// Starts a drag. The topping type comes from the pressed button's cake script. The drag sprite
    /// shows that topping, and it pops in from zero scale to 0.6 with a bounce.
    /// </summary>
    public void OnPressingIngredientButton(GameObject in_buttonObject)
    {
        isDraggingTopping = true;
        currentActivatedToppingType = in_buttonObject.GetComponent<P31_CakeScript_207_AL>().buttonToppyingType;

        draggedToppingSpriteObject.GetComponent<UI2DSprite>().sprite2D = ReturnToppingSpriteAccordingToppingType(currentActivatedToppingType);

        draggedToppingSpriteObject.GetComponent<UI2DSprite>().MakePixelPerfect();
        // The scale is set to zero after MakePixelPerfect, so the tween always starts from
        // nothing, even though MakePixelPerfect resizes the sprite.
        draggedToppingSpriteObject.transform.localScale = Vector3.zero;
        draggedToppingSpriteObject.SetActive(true);
        TweenScale.Begin(draggedToppingSpriteObject, 0.2f, new Vector3(0.6f, 0.6f, 1.0f)).method = UITweener.Method.BounceIn;
    }

    /// <summary>
    /// Ends a drag. A topping is applied only if the sprite's local position lies strictly inside x
    /// (-470, 470) and y (-410, 340), and the drag sprite reports a slice it collided with. Drag
    /// state always resets afterwards, whether the drop landed or not.
    /// </summary>
    public void OnReleaseIngredientButton()
    {
        // Example: a release at local (500, 0) fails the first bound, so nothing is painted, but
        // the cleanup below still runs.
        if (draggedToppingSpriteObject.transform.localPosition.x > -470f)
        {
            if (draggedToppingSpriteObject.transform.localPosition.x < 470f)
            {
                if (draggedToppingSpriteObject.transform.localPosition.y < 340f)
                {
                    if (draggedToppingSpriteObject.transform.localPosition.y > -410f)
                    {
                        // collidedCakePieces is tracked by the cake script on the drag sprite
                        // itself. A null value means the drop did not land on a slice.
                        if (draggedToppingSpriteObject.GetComponent<P31_CakeScript_207_AL>().collidedCakePieces != null)
                        {
                            Debug.Log("dragged topping collided on: " + draggedToppingSpriteObject.GetComponent<P31_CakeScript_207_AL>().collidedCakePieces.name);

                            // These checks are separate ifs, so each matching type overwrites the
                            // flags. Because the button types are distinct, only the dragged
                            // topping's slot ends up set.
                            if (currentActivatedToppingType == button1ToppingType)
                            {
                                isActivateTopping1 = true;
                                isActivateTopping2 = false;
                                isActivateTopping3 = false;
                            }
                            if (currentActivatedToppingType == button2ToppingType)
                            {
                                isActivateTopping1 = false;
                                isActivateTopping2 = true;
                                isActivateTopping3 = false;
                            }
                            if (currentActivatedToppingType == button3ToppingType)
                            {
                                isActivateTopping1 = false;
                                isActivateTopping2 = false;
                                isActivateTopping3 = true;
                            }
                            PutIngredientOnCake(draggedToppingSpriteObject.GetComponent<P31_CakeScript_207_AL>().collidedCakePieces);
                        }
                    }
                }
            }
        }
        // Clearing the collision and flags here keeps a stale slice from being painted on the next
        // drag.
        draggedToppingSpriteObject.GetComponent<P31_CakeScript_207_AL>().ResetCollidedCakePieces();
        isDraggingTopping = false;
        isActivateTopping1 = false;
        isActivateTopping2 = false;
        isActivateTopping3 = false;
        draggedToppingSpriteObject.SetActive(false);
    }

    /// <summary>
    /// Applies the active slot's topping sprite and type to the slice. SetUpTopping replaces
    /// whatever the slice held before, so one slice carries one topping. A drop sound plays even
    /// when no slot is active.
    /// </summary>
    public void PutIngredientOnCake(GameObject in_piecesObject)
    {
        // Random.Range with ints excludes the upper bound, so the index covers every clip in the
        // array.
        int randomVO = UnityEngine.Random.Range(0, putToppingAudioArray.Length);

        // This only logs. No topping is set in this case, but the sound below still plays.
        if (isActivateTopping1 == false && isActivateTopping2 == false && isActivateTopping3 == false)
        {
            Debug.Log("you didn't choose any topping");
        }
        if (isActivateTopping1)
        {
            in_piecesObject.GetComponent<P31_CakeScript_207_AL>().SetUpTopping
                (ReturnToppingSpriteAccordingToppingType(button1ToppingType), button1ToppingType);
        }
        if (isActivateTopping2)
        {
            in_piecesObject.GetComponent<P31_CakeScript_207_AL>().SetUpTopping
                (ReturnToppingSpriteAccordingToppingType(button2ToppingType), button2ToppingType);
        }
        if (isActivateTopping3)
        {
            in_piecesObject.GetComponent<P31_CakeScript_207_AL>().SetUpTopping
                (ReturnToppingSpriteAccordingToppingType(button3ToppingType), button3ToppingType);
        }
        sfxAudioSource.PlayOneShot(putToppingAudioArray[randomVO]);

    }
    #endregion

    #region Initial all cake
    /// <summary>
    /// Asks each question layout to build its slices and keeps the returned script lists. Each
    /// layout is hidden after building. The shape parents are hidden only after short waits, so the
    /// layouts are built while active.
    /// </summary>
    IEnumerator InitializeAllCakes()
    {
        Debug.Log("initialize all cakes");
        //rect
        rect2HorizontalPiecesScriptList.Clear();
        // The argument is the slice count for the layout. It must match what OffAllCakes and the
        // answer check expect from that list.
        rect2HorizontalPiecesScriptList = rect2HorizontalParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(2);
        rect2HorizontalParent.SetActive(false);

        rect2VerticalPiecesScriptList.Clear();
        rect2VerticalPiecesScriptList = rect2VerticalParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(2);
        rect2VerticalParent.SetActive(false);

        rect4QuadPiecesScriptList.Clear();
        rect4QuadPiecesScriptList = rect4QuadParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(4);
        rect4QuadParent.SetActive(false);

        rect4TrianglePiecesScriptList.Clear();
        rect4TrianglePiecesScriptList = rect4TriangleParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(4);
        rect4TriangleParent.SetActive(false);

        rect8QuadPiecesScriptList.Clear();
        rect8QuadPiecesScriptList = rect8QuadParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(8);
        rect8QuadParent.SetActive(false);

        rect8TrianglePiecesScriptList.Clear();
        rect8TrianglePiecesScriptList = rect8TriangleParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(8);
        rect8TriangleParent.SetActive(false);

        rect12QuadPiecesScriptList.Clear();
        rect12QuadPiecesScriptList = rect12QuadParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(12);
        rect12QuadParent.SetActive(false);
        // Rectangle layouts are built before their shape parent is hidden. The circle block then
        // runs after this wait, with a further 0.2 s before its own parent is hidden.
        yield return new WaitForSeconds(0.1f);
        rectangleCakeParent.SetActive(false);

        //circle
        circle2HorizontalPiecesScriptList.Clear();
        circle2HorizontalPiecesScriptList = circle2HorizontalParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(2);
        circle2HorizontalParent.SetActive(false);

        circle2VerticalPiecesScriptList.Clear();
        circle2VerticalPiecesScriptList = circle2VerticalParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(2);
        circle2VerticalParent.SetActive(false);

        circle4SectorPiecesScriptList.Clear();
        circle4SectorPiecesScriptList = circle4SectorParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(4);
        circle4SectorParent.SetActive(false);

        circle4SlendedPiecesScriptList.Clear();
        circle4SlendedPiecesScriptList = circle4SlendedParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(4);
        circle4SlendedParent.SetActive(false);

        circle8SectorPiecesScriptList.Clear();
        circle8SectorPiecesScriptList = circle8SectorParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(8);
        circle8SectorParent.SetActive(false);

        circle12SectorPiecesScriptList.Clear();
        circle12SectorPiecesScriptList = circle12SectorParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(12);
        circle12SectorParent.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        circleCakeParent.SetActive(false);
    }

    /// <summary>
    /// Builds the answer-cake slice lists in the same way as InitializeAllCakes, so each answer
    /// layout has its own slice scripts with the same counts as its question twin.
    /// </summary>
    IEnumerator InitializeAllAnswerCakes()
    {
        Debug.Log("initialize all answer cakes");

        //rect
        answerRect2HorizontalPiecesScriptList.Clear();
        answerRect2HorizontalPiecesScriptList = answerRect2HorizontalParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(2);
        answerRect2HorizontalParent.SetActive(false);

        answerRect2VerticalPiecesScriptList.Clear();
        answerRect2VerticalPiecesScriptList = answerRect2VerticalParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(2);
        answerRect2VerticalParent.SetActive(false);

        answerRect4QuadPiecesScriptList.Clear();
        answerRect4QuadPiecesScriptList = answerRect4QuadParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(4);
        answerRect4QuadParent.SetActive(false);

        answerRect4TrianglePiecesScriptList.Clear();
        answerRect4TrianglePiecesScriptList = answerRect4TriangleParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(4);
        answerRect4TriangleParent.SetActive(false);

        answerRect8QuadPiecesScriptList.Clear();
        answerRect8QuadPiecesScriptList = answerRect8QuadParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(8);
        answerRect8QuadParent.SetActive(false);

        answerRect8TrianglePiecesScriptList.Clear();
        answerRect8TrianglePiecesScriptList = answerRect8TriangleParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(8);
        answerRect8TriangleParent.SetActive(false);

        answerRect12QuadPiecesScriptList.Clear();
        answerRect12QuadPiecesScriptList = answerRect12QuadParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(12);
        answerRect12QuadParent.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        answerRectangleCakeParent.SetActive(false);

        //circle
        answerCircle2HorizontalPiecesScriptList.Clear();
        answerCircle2HorizontalPiecesScriptList = answerCircle2HorizontalParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(2);
        answerCircle2HorizontalParent.SetActive(false);

        answerCircle2VerticalPiecesScriptList.Clear();
        answerCircle2VerticalPiecesScriptList = answerCircle2VerticalParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(2);
        answerCircle2VerticalParent.SetActive(false);

        answerCircle4SectorPiecesScriptList.Clear();
        answerCircle4SectorPiecesScriptList = answerCircle4SectorParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(4);
        circle4SectorParent.SetActive(false);

        answerCircle4SlendedPiecesScriptList.Clear();
        answerCircle4SlendedPiecesScriptList = answerCircle4SlendedParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(4);
        answerCircle4SlendedParent.SetActive(false);

        answerCircle8SectorPiecesScriptList.Clear();
        answerCircle8SectorPiecesScriptList = answerCircle8SectorParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(8);
        answerCircle8SectorParent.SetActive(false);

        answerCircle12SectorPiecesScriptList.Clear();
        answerCircle12SectorPiecesScriptList = answerCircle12SectorParent.GetComponent<P31_CakeScript_207_AL>().InitializeCakeSlices(12);
        answerCircle12SectorParent.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        answerCircleCakeParent.SetActive(false);
    }

    /// <summary>
    /// Hides every question layout and its shape parent, and calls InitializeGrid on every slice.
    /// Toppings from the last question are reset before a new layout is chosen.
    /// </summary>
    void OffAllCakes()
    {
        //rect
        rectangleCakeParent.SetActive(false);
        rect2HorizontalParent.SetActive(false);
        foreach (var eachPieces in rect2HorizontalPiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
        rect2VerticalParent.SetActive(false);
        foreach (var eachPieces in rect2VerticalPiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
        rect4QuadParent.SetActive(false);
        foreach (var eachPieces in rect4QuadPiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
        rect4TriangleParent.SetActive(false);
        foreach (var eachPieces in rect4TrianglePiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
        rect8QuadParent.SetActive(false);
        foreach (var eachPieces in rect8QuadPiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
        rect8TriangleParent.SetActive(false);
        foreach (var eachPieces in rect8TrianglePiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
        rect12QuadParent.SetActive(false);
        foreach (var eachPieces in rect12QuadPiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }


        //circle
        circleCakeParent.SetActive(false);
        circle2HorizontalParent.SetActive(false);
        foreach (var eachPieces in circle2HorizontalPiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
        circle2VerticalParent.SetActive(false);
        foreach (var eachPieces in circle2VerticalPiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
        circle4SectorParent.SetActive(false);
        foreach (var eachPieces in circle4SectorPiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
        circle4SlendedParent.SetActive(false);
        foreach (var eachPieces in circle4SlendedPiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
        circle8SectorParent.SetActive(false);
        foreach (var eachPieces in circle8SectorPiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
        circle12SectorParent.SetActive(false);
        foreach (var eachPieces in circle12SectorPiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
    }

    /// <summary>
    /// Does for the answer cakes what OffAllCakes does for the question cakes. It also hides the
    /// three answer-legend icons and clears their labels, so unused slots stay blank.
    /// </summary>
    void OffAllAnswerCakes()
    {
        //rect
        answerRectangleCakeParent.SetActive(false);
        answerRect2HorizontalParent.SetActive(false);
        foreach (var eachPieces in answerRect2HorizontalPiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
        answerRect2VerticalParent.SetActive(false);
        foreach (var eachPieces in answerRect2VerticalPiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
        answerRect4QuadParent.SetActive(false);
        foreach (var eachPieces in answerRect4QuadPiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
        answerRect4TriangleParent.SetActive(false);
        foreach (var eachPieces in answerRect4TrianglePiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
        answerRect8QuadParent.SetActive(false);
        foreach (var eachPieces in answerRect8QuadPiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
        answerRect8TriangleParent.SetActive(false);
        foreach (var eachPieces in answerRect8TrianglePiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
        answerRect12QuadParent.SetActive(false);
        foreach (var eachPieces in answerRect12QuadPiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }


        //circle
        answerCircleCakeParent.SetActive(false);
        answerCircle2HorizontalParent.SetActive(false);
        foreach (var eachPieces in answerCircle2HorizontalPiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
        answerCircle2VerticalParent.SetActive(false);
        foreach (var eachPieces in answerCircle2VerticalPiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
        answerCircle4SectorParent.SetActive(false);
        foreach (var eachPieces in answerCircle4SectorPiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
        answerCircle4SlendedParent.SetActive(false);
        foreach (var eachPieces in answerCircle4SlendedPiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
        answerCircle8SectorParent.SetActive(false);
        foreach (var eachPieces in answerCircle8SectorPiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }
        answerCircle12SectorParent.SetActive(false);
        foreach (var eachPieces in answerCircle12SectorPiecesScriptList)
        {
            eachPieces.InitializeGrid();
        }

        // SetUpAnswerCakeType re-enables only the slots the current topping count uses.
        answer1SpriteClass.enabled = false;
        answer2SpriteClass.enabled = false;
        answer3SpriteClass.enabled = false;

        answer1LabelClass.text = string.Empty;
        answer2LabelClass.text = string.Empty;
        answer3LabelClass.text = string.Empty;
    }
    #endregion

    #region Set up game according difficulty
    /// <summary>
    /// Sets the topping count, picks a cake shape (0 or 1) and a layout style (0 or 1), then draws
    /// that many distinct ingredient IDs from 0–5 and maps them to the button topping types. Unused
    /// slots become NONE.
    /// </summary>
    void GeneratedRandomIngredientIDAndChildrenID(int in_ingredientCount)
    {
        totalIngredientAmount = in_ingredientCount;
        // Random.Range(0, 2) yields 0 or 1.
        randomCakeShape = UnityEngine.Random.Range(0, 2);
        randomPiecesStyleID = UnityEngine.Random.Range(0, 2);

        randomIngredientIDList = new List<int>();

        //will random ingredient id by in_ingredientCount
        int addedAmount = 0;
        // Draws again until a new ID appears. The count must be at most 6 or the loop cannot
        // finish; the callers pass 1–3.
        do
        {
            int tempRandomID = UnityEngine.Random.Range(0, 6);
            if (randomIngredientIDList.Contains(tempRandomID) == false)
            {
                randomIngredientIDList.Add(tempRandomID);
                addedAmount++;
            }
        } while (addedAmount < in_ingredientCount);

        // Example: IDs [2, 0] give button1 CHERRY, button2 ORANGE and button3 NONE.
        switch (in_ingredientCount)
        {
            case 1:
                randomCakeShape = 0; //use rect cake design to only show one type of topping in cake
                button1ToppingType = ReturnToppingTypeAccordingInt(randomIngredientIDList[0]);
                button2ToppingType = ToppingType.NONE;
                button3ToppingType = ToppingType.NONE;
                break;
            case 2:
                button1ToppingType = ReturnToppingTypeAccordingInt(randomIngredientIDList[0]);
                button2ToppingType = ReturnToppingTypeAccordingInt(randomIngredientIDList[1]);
                button3ToppingType = ToppingType.NONE;
                break;
            case 3:
                button1ToppingType = ReturnToppingTypeAccordingInt(randomIngredientIDList[0]);
                button2ToppingType = ReturnToppingTypeAccordingInt(randomIngredientIDList[1]);
                button3ToppingType = ReturnToppingTypeAccordingInt(randomIngredientIDList[2]);
                break;
            default:
                Debug.Log("error in setting button type: " + in_ingredientCount);
                break;
        }
    }

    /// <summary>
    /// Fills one request slot. It sets the bubble's topping icon from the ingredient ID and
    /// localizes the fraction phrase into the bubble label. It then places the bubble above the
    /// given child position and moves that ingredient's child there.
    /// </summary>
    void SetUpQuestionAndChildren(int in_ingredientID, GameObject in_childPositon, string in_question, int in_index)
    {
        Debug.Log("set up question and topping icon with ingredientID: " + in_ingredientID + ", question: " + in_question);
        // Uses the same ID-to-topping mapping as ReturnToppingTypeAccordingInt (0 orange, 1 kiwi,
        // 2 cherry, 3 mango, 4 peach, 5 blueberry), so the icon matches the button.
        switch (in_ingredientID)
        {
            case 0:
                speechToppingIconSpriteClassArray[in_index].sprite2D = orangeSprite;
                break;
            case 1:
                speechToppingIconSpriteClassArray[in_index].sprite2D = kiwiSprite;
                break;
            case 2:
                speechToppingIconSpriteClassArray[in_index].sprite2D = cherrySprite;
                break;
            case 3:
                speechToppingIconSpriteClassArray[in_index].sprite2D = mangoSprite;
                break;
            case 4:
                speechToppingIconSpriteClassArray[in_index].sprite2D = peachSprite;
                break;
            case 5:
                speechToppingIconSpriteClassArray[in_index].sprite2D = blueBerrySprite;
                break;
            default:
                Debug.Log("error in set up topping: " + in_ingredientID);
                break;
        }
        speechToppingIconSpriteClassArray[in_index].MakePixelPerfect();

        // For the zh-CN language code, the phrase is rebuilt from a number part and an amount
        // part, not replaced word by word. The order of the parts depends on the fraction word.
        if (GameUtilZap.GetSelectedLanguageCode() == "zh-CN")
        {
            string tempNumber = string.Empty;
            string tempAmount = string.Empty;

            // Only One, Three and Four are handled in this chain. Two is handled inside the
            // halves, quarters and fourths branches below.
            if (in_question.Contains("One"))
            {
                tempNumber = GameSetting.GetLocalizedString("One");
                Debug.Log("localized One: " + tempNumber);
            }
            else if (in_question.Contains("Three"))
            {
                tempNumber = GameSetting.GetLocalizedString("Three");
                Debug.Log("localized Three: " + tempNumber);
            }
            else if (in_question.Contains("Four"))
            {
                tempNumber = GameSetting.GetLocalizedString("Four");
                Debug.Log("localized Four: " + tempNumber);
            }

            // Each later check runs on the rewritten in_question, not the original phrase. A later
            // branch fires only if the rebuilt string still contains its keyword.
            if (in_question.Contains("half"))
            {
                tempAmount = GameSetting.GetLocalizedString("half");
                Debug.Log("localized half: " + tempAmount);

                in_question = tempNumber + " " + tempAmount; // 一 半
            }
            // "halves" does not contain "half", so the half branch above never fires for a
            // "halves" phrase.
            if (in_question.Contains("halves"))
            {
                tempAmount = GameSetting.GetLocalizedString("halves");
                Debug.Log("localized halves: " + tempAmount);
                if (in_question.Contains("Two"))
                {
                    tempNumber = "两";
                    Debug.Log("localized Two: " + in_question);
                }

                in_question = tempNumber + "个" + tempAmount; // 两 个 半
            }
            // This branch is checked before the singular "quarter", because "quarters" also
            // contains "quarter".
            if (in_question.Contains("quarters"))
            {
                tempAmount = GameSetting.GetLocalizedString("quarters");
                Debug.Log("localized quarters: " + tempAmount);
                if (in_question.Contains("Two"))
                {
                    tempNumber = "二";
                    Debug.Log("localized Two: " + in_question);
                }

                in_question = tempAmount + tempNumber; // 四分之 二
            }
            // Example: "One quarter" sets tempNumber from "One" and then becomes the localized
            // "quarter" followed by that number.
            if (in_question.Contains("quarter"))
            {
                tempAmount = GameSetting.GetLocalizedString("quarter");
                Debug.Log("localized quarter: " + in_question);

                in_question = tempAmount + tempNumber; // 四分之 一
            }
            if (in_question.Contains("fourths"))
            {
                tempAmount = GameSetting.GetLocalizedString("fourths");
                Debug.Log("localized fourths: " + tempAmount);
                if (in_question.Contains("Two"))
                {
                    tempNumber = "二";
                    Debug.Log("localized Two: " + in_question);
                }

                in_question = tempAmount + tempNumber; // 四分之 二
            }
            if (in_question.Contains("fourth"))
            {
                tempAmount = GameSetting.GetLocalizedString("fourth");
                Debug.Log("localized fourth: " + tempAmount);

                in_question = tempAmount + tempNumber; // 四分之 一
            }


            Debug.Log("chinese, number: " + tempNumber + ", amount: " + tempAmount);
        }
        else
        {
            // For other languages, each English word is replaced in place with its localized
            // string, so a phrase such as "Three fourths" keeps its word order.
            if (in_question.Contains("One"))
            {
                string tempLocalizedQuestion = GameSetting.GetLocalizedString("One");
                in_question = in_question.Replace("One", tempLocalizedQuestion);
                Debug.Log("localized One: " + in_question);
            }
            if (in_question.Contains("Two"))
            {
                string tempLocalizedQuestion = GameSetting.GetLocalizedString("Two");
                in_question = in_question.Replace("Two", tempLocalizedQuestion);
                Debug.Log("localized Two: " + in_question);
            }
            if (in_question.Contains("Three"))
            {
                string tempLocalizedQuestion = GameSetting.GetLocalizedString("Three");
                in_question = in_question.Replace("Three", tempLocalizedQuestion);
                Debug.Log("localized Three: " + in_question);
            }
            if (in_question.Contains("Four"))
            {
                string tempLocalizedQuestion = GameSetting.GetLocalizedString("Four");
                in_question = in_question.Replace("Four", tempLocalizedQuestion);
                Debug.Log("localized Four: " + in_question);
            }
            if (in_question.Contains("half"))
            {
                string tempLocalizedQuestion = GameSetting.GetLocalizedString("half");
                in_question = in_question.Replace("half", tempLocalizedQuestion);
                Debug.Log("localized half: " + in_question);
            }
            if (in_question.Contains("halves"))
            {
                string tempLocalizedQuestion = GameSetting.GetLocalizedString("halves");
                in_question = in_question.Replace("halves", tempLocalizedQuestion);
                Debug.Log("localized halves: " + in_question);
            }
            // The plural forms are replaced before the singular ones. If the localized plural
            // still contains the singular English word, the singular check rewrites it a second
            // time.
            if (in_question.Contains("quarters"))
            {
                string tempLocalizedQuestion = GameSetting.GetLocalizedString("quarters");
                in_question = in_question.Replace("quarters", tempLocalizedQuestion);
                Debug.Log("localized quarters: " + in_question);
            }
            if (in_question.Contains("quarter"))
            {
                string tempLocalizedQuestion = GameSetting.GetLocalizedString("quarter");
                in_question = in_question.Replace("quarter", tempLocalizedQuestion);
                Debug.Log("localized quarter: " + in_question);
            }
            if (in_question.Contains("fourths"))
            {
                string tempLocalizedQuestion = GameSetting.GetLocalizedString("fourths");
                in_question = in_question.Replace("fourths", tempLocalizedQuestion);
                Debug.Log("localized fourths: " + in_question);
            }
            if (in_question.Contains("fourth"))
            {
                string tempLocalizedQuestion = GameSetting.GetLocalizedString("fourth");
                in_question = in_question.Replace("fourth", tempLocalizedQuestion);
                Debug.Log("localized fourth: " + in_question);
            }
        }
        Debug.Log("localized question: " + in_question);
        speechQuestionLabelClassArray[in_index].text = in_question;
        // The bubble takes the child's x position at a fixed height of 400, and starts at zero
        // scale so the intro animation can pop it in.
        questionSpeechObjectArray[in_index].transform.localPosition = new Vector3(in_childPositon.transform.localPosition.x, 400f, 0f);
        questionSpeechObjectArray[in_index].transform.localScale = Vector3.zero;
        questionSpeechObjectArray[in_index].SetActive(true);

        // The child is chosen by ingredient ID, not by slot, so the character shown matches the
        // topping asked for.
        childrenObjectArray[randomIngredientIDList[in_index]].transform.localPosition = in_childPositon.transform.localPosition;
        childrenScriptArray[randomIngredientIDList[in_index]].ResetChild();

    }

    /// <summary>
    /// Flies the button for the given ingredient ID in after the delay, and registers it with
    /// RandomTScaleScript. That script's tween is turned on once the question is ready.
    /// </summary>
    void RunButtonAnimation(int in_ingredientID, GameObject in_buttonPosition, float in_animationDelayTime)
    {
        Debug.Log("set up button with ingredientID: " + in_ingredientID);
        switch (in_ingredientID)
        {
            case 0:
                StartCoroutine(StartButtonEnterScreen(orangeButtonObject, in_buttonPosition, in_animationDelayTime));
                this.gameObject.GetComponent<RandomTScaleScript>().AddObjectsForTScale(orangeButtonObject);
                break;
            case 1:
                StartCoroutine(StartButtonEnterScreen(kiwiButtonObject, in_buttonPosition, in_animationDelayTime));
                this.gameObject.GetComponent<RandomTScaleScript>().AddObjectsForTScale(kiwiButtonObject);
                break;
            case 2:
                StartCoroutine(StartButtonEnterScreen(cherryButtonObject, in_buttonPosition, in_animationDelayTime));
                this.gameObject.GetComponent<RandomTScaleScript>().AddObjectsForTScale(cherryButtonObject);
                break;
            case 3:
                StartCoroutine(StartButtonEnterScreen(mangoButtonObject, in_buttonPosition, in_animationDelayTime));
                this.gameObject.GetComponent<RandomTScaleScript>().AddObjectsForTScale(mangoButtonObject);
                break;
            case 4:
                StartCoroutine(StartButtonEnterScreen(peachButtonObject, in_buttonPosition, in_animationDelayTime));
                this.gameObject.GetComponent<RandomTScaleScript>().AddObjectsForTScale(peachButtonObject);
                break;
            case 5:
                StartCoroutine(StartButtonEnterScreen(blueBerryButtonObject, in_buttonPosition, in_animationDelayTime));
                this.gameObject.GetComponent<RandomTScaleScript>().AddObjectsForTScale(blueBerryButtonObject);
                break;
            default:
                Debug.Log("error in set up button: " + in_ingredientID);
                break;
        }

    }

    /// <summary>
    /// Maps a 0–5 ingredient ID to a topping type. Out-of-range IDs log and fall back to CHERRY.
    /// </summary>
    ToppingType ReturnToppingTypeAccordingInt(int in_ID)
    {
        ToppingType tempType = ToppingType.NONE;
        switch (in_ID)
        {
            case 0:
                tempType = ToppingType.ORANGE;
                break;
            case 1:
                tempType = ToppingType.KIWI;
                break;
            case 2:
                tempType = ToppingType.CHERRY;
                break;
            case 3:
                tempType = ToppingType.MANGO;
                break;
            case 4:
                tempType = ToppingType.PEACH;
                break;
            case 5:
                tempType = ToppingType.BLUEBERRY;
                break;
            default:
                Debug.Log("error in return topping type int : " + in_ID);
                tempType = ToppingType.CHERRY;
                break;
        }
        return tempType;
    }

    /// <summary>
    /// Returns the sprite for a topping type. NONE, and any unlisted value, give the orange sprite.
    /// </summary>
    Sprite ReturnToppingSpriteAccordingToppingType(ToppingType in_toppingType)
    {
        Sprite tempSprite = orangeSprite;
        switch (in_toppingType)
        {
            case ToppingType.CHERRY:
                tempSprite = cherrySprite;
                break;
            case ToppingType.PEACH:
                tempSprite = peachSprite;
                break;
            case ToppingType.KIWI:
                tempSprite = kiwiSprite;
                break;
            case ToppingType.BLUEBERRY:
                tempSprite = blueBerrySprite;
                break;
            case ToppingType.ORANGE:
                tempSprite = orangeSprite;
                break;
            case ToppingType.MANGO:
                tempSprite = mangoSprite;
                break;
            case ToppingType.NONE:
                tempSprite = orangeSprite;
                break;
        }
        return tempSprite;
    }

    /// <summary>
    /// Returns the button for a topping type, or null for NONE.
    /// </summary>
    GameObject ReturnButtonObjectAccordingToppingType(ToppingType in_toppingType)
    {
        GameObject tempButton = null;
        switch (in_toppingType)
        {
            case ToppingType.CHERRY:
                tempButton = cherryButtonObject;
                break;
            case ToppingType.PEACH:
                tempButton = peachButtonObject;
                break;
            case ToppingType.KIWI:
                tempButton = kiwiButtonObject;
                break;
            case ToppingType.BLUEBERRY:
                tempButton = blueBerryButtonObject;
                break;
            case ToppingType.ORANGE:
                tempButton = orangeButtonObject;
                break;
            case ToppingType.MANGO:
                tempButton = mangoButtonObject;
                break;
            case ToppingType.NONE:
                tempButton = null;
                break;
        }
        return tempButton;
    }

    /// <summary>
    /// One topping, one child in the centre position, on a rectangle cake. The shape is forced in
    /// GeneratedRandomIngredientIDAndChildrenID.
    /// </summary>
    void SetUpDifficulty1() //set up rect cake with one type of topping
    {
        GeneratedRandomIngredientIDAndChildrenID(1);

        SetUpQuestionAndChildren(randomIngredientIDList[0], oneChildPosition, request1String, 0);
        SetUpCakePiecesAccordingTotalPiecesAndPieceID();

        Debug.Log("finish set up difficulty 1 with ingredient 1: " + button1ToppingType.ToString() + ", with randomPiecesStyleID: " + randomPiecesStyleID);
    }

    /// <summary>
    /// Two toppings and two children. The cake shape and layout style are random.
    /// </summary>
    void SetUpDifficulty2()
    {
        GeneratedRandomIngredientIDAndChildrenID(2);

        SetUpQuestionAndChildren(randomIngredientIDList[0], twoChildrenPositionArray[0], request1String, 0);
        SetUpQuestionAndChildren(randomIngredientIDList[1], twoChildrenPositionArray[1], request2String, 1);
        SetUpCakePiecesAccordingTotalPiecesAndPieceID();

        Debug.Log("finish set up difficulty 2 with ingredient 1: " + button1ToppingType.ToString() + ", ingredient 2: " +
            button2ToppingType.ToString() + ", with randomPiecesStyleID: " + randomPiecesStyleID);
    }

    /// <summary>
    /// Builds the same setup as difficulty 2: two toppings and two children. The questions for each
    /// difficulty supply different fractions and slice counts.
    /// </summary>
    void SetUpDifficulty3()
    {
        GeneratedRandomIngredientIDAndChildrenID(2);

        SetUpQuestionAndChildren(randomIngredientIDList[0], twoChildrenPositionArray[0], request1String, 0);
        SetUpQuestionAndChildren(randomIngredientIDList[1], twoChildrenPositionArray[1], request2String, 1);
        SetUpCakePiecesAccordingTotalPiecesAndPieceID();

        Debug.Log("finish set up difficulty 3 with ingredient 1: " + button1ToppingType.ToString() + ", ingredient 2: " +
            button2ToppingType.ToString() + ", with randomPiecesStyleID: " + randomPiecesStyleID);
    }

    /// <summary>
    /// Three toppings and three children, each bubble using its own request phrase.
    /// </summary>
    void SetUpDifficulty4()
    {
        GeneratedRandomIngredientIDAndChildrenID(3);

        SetUpQuestionAndChildren(randomIngredientIDList[0], threeChildrenPositionArray[0], request1String, 0);
        SetUpQuestionAndChildren(randomIngredientIDList[1], threeChildrenPositionArray[1], request2String, 1);
        SetUpQuestionAndChildren(randomIngredientIDList[2], threeChildrenPositionArray[2], request3String, 2);
        SetUpCakePiecesAccordingTotalPiecesAndPieceID();

        Debug.Log("finish set up difficulty 4 with ingredient 1: " + button1ToppingType.ToString() + ", ingredient 2: " +
            button2ToppingType.ToString() + ", ingredient 3: " + button3ToppingType.ToString() +
            ", with randomPiecesStyleID: " + randomPiecesStyleID);
    }

    /// <summary>
    /// Same setup as difficulty 4, with three toppings.
    /// </summary>
    void SetUpDifficulty5()
    {
        GeneratedRandomIngredientIDAndChildrenID(3);

        SetUpQuestionAndChildren(randomIngredientIDList[0], threeChildrenPositionArray[0], request1String, 0);
        SetUpQuestionAndChildren(randomIngredientIDList[1], threeChildrenPositionArray[1], request2String, 1);
        SetUpQuestionAndChildren(randomIngredientIDList[2], threeChildrenPositionArray[2], request3String, 2);
        SetUpCakePiecesAccordingTotalPiecesAndPieceID();

        Debug.Log("finish set up difficulty 5 with ingredient 1: " + button1ToppingType.ToString() + ", ingredient 2: " +
            button2ToppingType.ToString() + ", ingredient 3: " + button3ToppingType.ToString() +
            ", with randomPiecesStyleID: " + randomPiecesStyleID);
    }

    /// <summary>
    /// Picks the question and answer layouts from the shape, totalPieces and style. A slice count
    /// other than 2, 4, 8 or 12 activates nothing, and the current-cake fields keep their earlier
    /// values.
    /// </summary>
    void SetUpCakePiecesAccordingTotalPiecesAndPieceID()
    {
        if (randomCakeShape == 0)
        {
            switch (totalPieces)
            {
                // For 2 and 4 slices, style 0 or 1 chooses between two layouts. Example:
                // rectangle, 4 slices, style 1 gives the triangle layout on both the question and
                // answer cakes.
                case 2:
                    if (randomPiecesStyleID == 0)
                    {
                        rect2HorizontalParent.SetActive(true);
                        SetUpQuestionCakeType(rectangleCakeParent, rect2HorizontalParent, rect2HorizontalPiecesScriptList);
                        SetUpAnswerCakeType(answerRectangleCakeParent, answerRect2HorizontalParent, answerRect2HorizontalPiecesScriptList);
                    }
                    else if (randomPiecesStyleID == 1)
                    {
                        rect2VerticalParent.SetActive(true);
                        SetUpQuestionCakeType(rectangleCakeParent, rect2VerticalParent, rect2VerticalPiecesScriptList);
                        SetUpAnswerCakeType(answerRectangleCakeParent, answerRect2VerticalParent, answerRect2VerticalPiecesScriptList);
                    }
                    break;
                case 4:
                    if (randomPiecesStyleID == 0)
                    {
                        rect4QuadParent.SetActive(true);
                        SetUpQuestionCakeType(rectangleCakeParent, rect4QuadParent, rect4QuadPiecesScriptList);
                        SetUpAnswerCakeType(answerRectangleCakeParent, answerRect4QuadParent, answerRect4QuadPiecesScriptList);
                    }
                    else if (randomPiecesStyleID == 1)
                    {
                        rect4TriangleParent.SetActive(true);
                        SetUpQuestionCakeType(rectangleCakeParent, rect4TriangleParent, rect4TrianglePiecesScriptList);
                        SetUpAnswerCakeType(answerRectangleCakeParent, answerRect4TriangleParent, answerRect4TrianglePiecesScriptList);
                    }
                    break;
                case 8:
                    if (randomPiecesStyleID == 0)
                    {
                        rect8QuadParent.SetActive(true);
                        SetUpQuestionCakeType(rectangleCakeParent, rect8QuadParent, rect8QuadPiecesScriptList);
                        SetUpAnswerCakeType(answerRectangleCakeParent, answerRect8QuadParent, answerRect8QuadPiecesScriptList);
                    }
                    else if (randomPiecesStyleID == 1)
                    {
                        rect8TriangleParent.SetActive(true);
                        SetUpQuestionCakeType(rectangleCakeParent, rect8TriangleParent, rect8TrianglePiecesScriptList);
                        SetUpAnswerCakeType(answerRectangleCakeParent, answerRect8TriangleParent, answerRect8TrianglePiecesScriptList);
                    }
                    break;
                // Twelve-slice rectangles have one layout, so the style is ignored here.
                case 12:
                    rect12QuadParent.SetActive(true);
                    SetUpQuestionCakeType(rectangleCakeParent, rect12QuadParent, rect12QuadPiecesScriptList);
                    SetUpAnswerCakeType(answerRectangleCakeParent, answerRect12QuadParent, answerRect12QuadPiecesScriptList);
                    break;
            }
        }
        else if (randomCakeShape == 1)
        {
            switch (totalPieces)
            {
                case 2:
                    if (randomPiecesStyleID == 0)
                    {
                        circle2HorizontalParent.SetActive(true);
                        SetUpQuestionCakeType(circleCakeParent, circle2HorizontalParent, circle2HorizontalPiecesScriptList);
                        SetUpAnswerCakeType(answerCircleCakeParent, answerCircle2HorizontalParent, answerCircle2HorizontalPiecesScriptList);
                    }
                    else if (randomPiecesStyleID == 1)
                    {
                        circle2VerticalParent.SetActive(true);
                        SetUpQuestionCakeType(circleCakeParent, circle2VerticalParent, circle2VerticalPiecesScriptList);
                        SetUpAnswerCakeType(answerCircleCakeParent, answerCircle2VerticalParent, answerCircle2VerticalPiecesScriptList);
                    }
                    break;
                case 4:
                    if (randomPiecesStyleID == 0)
                    {
                        circle4SectorParent.SetActive(true);
                        SetUpQuestionCakeType(circleCakeParent, circle4SectorParent, circle4SectorPiecesScriptList);
                        SetUpAnswerCakeType(answerCircleCakeParent, answerCircle4SectorParent, answerCircle4SectorPiecesScriptList);
                    }
                    else if (randomPiecesStyleID == 1)
                    {
                        circle4SlendedParent.SetActive(true);
                        SetUpQuestionCakeType(circleCakeParent, circle4SlendedParent, circle4SlendedPiecesScriptList);
                        SetUpAnswerCakeType(answerCircleCakeParent, answerCircle4SlendedParent, answerCircle4SlendedPiecesScriptList);
                    }
                    break;
                // Circle cakes have one 8-slice and one 12-slice layout, so the style is ignored
                // for both.
                case 8:
                    circle8SectorParent.SetActive(true);
                    SetUpQuestionCakeType(circleCakeParent, circle8SectorParent, circle8SectorPiecesScriptList);
                    SetUpAnswerCakeType(answerCircleCakeParent, answerCircle8SectorParent, answerCircle8SectorPiecesScriptList);
                    break;
                case 12:
                    circle12SectorParent.SetActive(true);
                    SetUpQuestionCakeType(circleCakeParent, circle12SectorParent, circle12SectorPiecesScriptList);
                    SetUpAnswerCakeType(answerCircleCakeParent, answerCircle12SectorParent, answerCircle12SectorPiecesScriptList);
                    break;
            }
        }
        Debug.Log("set up cake according total pieces: " + totalPieces + ", piecesStyleID: " + randomPiecesStyleID + ", is rect or circle: " + randomCakeShape);
    }

    /// <summary>
    /// Records which shape and layout form the question cake. The shape parent is left inactive
    /// here; the intro animation scales it in.
    /// </summary>
    void SetUpQuestionCakeType(GameObject in_cakeShapeParent, GameObject in_cakeParent,
        List<P31_CakeScript_207_AL> in_cakePiecesScriptList)
    {
        currentCakeShapeParent = in_cakeShapeParent;
        currentQuestionCakeParent = in_cakeParent;

        // The fresh list is replaced on the next line, so the field ends up referencing the
        // layout's own slice list.
        currentQuestionCakeSliceScriptList = new List<P31_CakeScript_207_AL>();
        currentQuestionCakeSliceScriptList = in_cakePiecesScriptList;
    }

    /// <summary>
    /// Shows the answer cake with the expected toppings placed in contiguous runs from slice 0. It
    /// also fills the legend slots with topping icons and the localized bubble text.
    /// </summary>
    void SetUpAnswerCakeType(GameObject in_answerCakeShapeParent, GameObject in_answerCakeParent,
        List<P31_CakeScript_207_AL> in_answerCakePiecesScriptList)
    {
        in_answerCakeShapeParent.SetActive(true);
        in_answerCakeParent.SetActive(true);

        int answer2StartIndex = 0;
        int answer3StartIndex = 0;
        int tempIndex = 0;
        // The answers must sum to no more than the layout's slice count, because the runs index
        // the slice list directly.
        switch (totalIngredientAmount)
        {
            case 1:
                // One topping fills slices 0 to answer_1 − 1. Example: answer_1 = 2 on a 2-slice
                // cake fills both slices.
                for (int i = 0; i < int.Parse(currentQuestionClass.answer_1); i++)
                {
                    tempIndex = i;
                    in_answerCakePiecesScriptList[tempIndex].SetUpTopping
                        (ReturnToppingSpriteAccordingToppingType(button1ToppingType), button1ToppingType);
                }

                // A single topping uses the second legend slot. Slots 1 and 3 stay disabled from
                // OffAllAnswerCakes.
                answer2SpriteClass.enabled = true;
                answer2SpriteClass.sprite2D = ReturnToppingSpriteAccordingToppingType(button1ToppingType);
                answer2SpriteClass.MakePixelPerfect();
                answer2SpriteClass.gameObject.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
                answer2LabelClass.text = speechQuestionLabelClassArray[0].text;
                break;
            case 2:
                // The run boundaries are cumulative. Example: answers 1 and 3 on 4 slices give
                // slice 0 for topping 1 and slices 1–3 for topping 2.
                answer2StartIndex = int.Parse(currentQuestionClass.answer_1);
                answer3StartIndex = answer2StartIndex + int.Parse(currentQuestionClass.answer_2);
                for (int i = 0; i < int.Parse(currentQuestionClass.answer_1); i++)
                {
                    tempIndex = i;
                    in_answerCakePiecesScriptList[tempIndex].SetUpTopping
                        (ReturnToppingSpriteAccordingToppingType(button1ToppingType), button1ToppingType);
                }
                for (int i = answer2StartIndex; i < answer3StartIndex; i++)
                {
                    in_answerCakePiecesScriptList[i].SetUpTopping
                        (ReturnToppingSpriteAccordingToppingType(button2ToppingType), button2ToppingType);
                }

                answer1SpriteClass.enabled = true;
                answer1SpriteClass.sprite2D = ReturnToppingSpriteAccordingToppingType(button1ToppingType);
                answer1SpriteClass.MakePixelPerfect();
                answer1SpriteClass.gameObject.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
                answer1LabelClass.text = speechQuestionLabelClassArray[0].text;

                answer3SpriteClass.enabled = true;
                answer3SpriteClass.sprite2D = ReturnToppingSpriteAccordingToppingType(button2ToppingType);
                answer3SpriteClass.MakePixelPerfect();
                answer3SpriteClass.gameObject.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
                answer3LabelClass.text = speechQuestionLabelClassArray[1].text;
                break;
            case 3:
                answer2StartIndex = int.Parse(currentQuestionClass.answer_1);
                answer3StartIndex = answer2StartIndex + int.Parse(currentQuestionClass.answer_2);
                // Example: answers 3, 6 and 3 on 12 slices give slices 0–2, 3–8 and 9–11.
                int answer4StartIndex = answer3StartIndex + int.Parse(currentQuestionClass.answer_3);
                for (int i = 0; i < int.Parse(currentQuestionClass.answer_1); i++)
                {
                    in_answerCakePiecesScriptList[i].SetUpTopping
                        (ReturnToppingSpriteAccordingToppingType(button1ToppingType), button1ToppingType);
                }
                for (int i = answer2StartIndex; i < answer3StartIndex; i++)
                {
                    in_answerCakePiecesScriptList[i].SetUpTopping
                        (ReturnToppingSpriteAccordingToppingType(button2ToppingType), button2ToppingType);
                }
                for (int i = answer3StartIndex; i < answer4StartIndex; i++)
                {
                    in_answerCakePiecesScriptList[i].SetUpTopping
                        (ReturnToppingSpriteAccordingToppingType(button3ToppingType), button3ToppingType);
                }

                answer1SpriteClass.enabled = true;
                answer1SpriteClass.sprite2D = ReturnToppingSpriteAccordingToppingType(button1ToppingType);
                answer1SpriteClass.MakePixelPerfect();
                answer1SpriteClass.gameObject.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
                answer1LabelClass.text = speechQuestionLabelClassArray[0].text;

                answer2SpriteClass.enabled = true;
                answer2SpriteClass.sprite2D = ReturnToppingSpriteAccordingToppingType(button2ToppingType);
                answer2SpriteClass.MakePixelPerfect();
                answer2SpriteClass.gameObject.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
                answer2LabelClass.text = speechQuestionLabelClassArray[1].text;

                answer3SpriteClass.enabled = true;
                answer3SpriteClass.sprite2D = ReturnToppingSpriteAccordingToppingType(button3ToppingType);
                answer3SpriteClass.MakePixelPerfect();
                answer3SpriteClass.gameObject.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
                answer3LabelClass.text = speechQuestionLabelClassArray[2].text;
                break;
            default:
                Debug.Log("error in set up answer cake: " + totalIngredientAmount.ToString());
                break;
        }
        Debug.Log("set up answer cake, total ingredient: " + totalIngredientAmount.ToString()
            + ", answer1: " + currentQuestionClass.answer_1 + ", answer2: " + currentQuestionClass.answer_2 + ", answer3: " + currentQuestionClass.answer_3
            + ", answer2startindex: " + answer2StartIndex + ", answer3startindex: " + answer3StartIndex);
    }

    /// <summary>
    /// Builds per-bubble lookups: the first child UILabel, plus the descendants tagged "One",
    /// "Left" and "Right" as the icon sprite and the wrong and correct icons. The lookup arrays are
    /// sized from the bubble array.
    /// </summary>
    IEnumerator InitializeQuestionReferences()
    {
        Debug.Log("Initialize Question References");
        speechQuestionLabelClassArray = new UILabel[questionSpeechObjectArray.Length];
        speechToppingIconSpriteClassArray = new UI2DSprite[questionSpeechObjectArray.Length];
        wrongIconObjectArray = new GameObject[questionSpeechObjectArray.Length];
        correctIconObjectArray = new GameObject[questionSpeechObjectArray.Length];
        for (int i = 0; i < questionSpeechObjectArray.Length; i++)
        {
            speechQuestionLabelClassArray[i] = questionSpeechObjectArray[i].GetComponentInChildren<UILabel>();
            Transform[] tempObjectArray = questionSpeechObjectArray[i].GetComponentsInChildren<Transform>();
            foreach (Transform eachTransform in tempObjectArray)
            {
                // GetComponentsInChildren includes the bubble itself, so a tag on the bubble root
                // would also be matched.
                if (eachTransform.gameObject.tag == "One")
                {
                    speechToppingIconSpriteClassArray[i] = eachTransform.gameObject.GetComponent<UI2DSprite>();
                }
                else if (eachTransform.gameObject.tag == "Left")
                {
                    wrongIconObjectArray[i] = eachTransform.gameObject;
                }
                else if (eachTransform.gameObject.tag == "Right")
                {
                    correctIconObjectArray[i] = eachTransform.gameObject;
                }
            }
            // Waits 0.1 s per bubble, so all entries are ready only after about 0.3 s for three
            // bubbles. Code that indexes these arrays must run later.
            yield return new WaitForSeconds(0.1f);
        }
    }



    /// <summary>
    /// Setting useDummyData before GetCurrentQuestion makes the tutorial read the built-in list.
    /// </summary>
    void SetUpDummyQuestion()
    {
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion();

        SetUpQuestionDetail();
    }

    /// <summary>
    /// Clearing useDummyData makes GetCurrentQuestion use the mode-specific server data.
    /// </summary>
    void SetUpRealQuestion()
    {
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion();

        SetUpQuestionDetail();
    }

    /// <summary>
    /// Copies the slice count, phrases and answers from the current question, then builds the scene
    /// for the current difficulty.
    /// </summary>
    void SetUpQuestionDetail()
    {
        Debug.Log("question: " + currentQuestionClass.question_option + ", current difficulty: " + currentQuestionClass.difficulty);
        // int.Parse throws on an empty or non-numeric question_option.
        totalPieces = int.Parse(currentQuestionClass.question_option);
        request1String = currentQuestionClass.question_param_1;
        request2String = currentQuestionClass.question_param_2;
        request3String = currentQuestionClass.question_param_3;

        answerTopping1 = int.Parse(currentQuestionClass.answer_1);
        answerTopping2 = int.Parse(currentQuestionClass.answer_2);
        answerTopping3 = int.Parse(currentQuestionClass.answer_3);

        // The difficulty comes from the player setting or the adaptive manager, not from the
        // question's own difficulty field. Values outside 1–5 set up no toppings or cake.
        switch (ReturnCurrentDifficulty())
        {
            case 1:
                SetUpDifficulty1();
                break;
            case 2:
                SetUpDifficulty2();
                break;
            case 3:
                SetUpDifficulty3();
                break;
            case 4:
                SetUpDifficulty4();
                break;
            case 5:
                SetUpDifficulty5();
                break;
        }
    }
    #endregion

    #region Animation
    /// <summary>
    /// Returns every question-related object to its hidden default: both cake sets, all six topping
    /// buttons, the bubbles and their icons, and all children. It also raises the cover and clears
    /// the random-tween list.
    /// </summary>
    void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        totalTopping1 = 0;
        totalTopping2 = 0;
        totalTopping3 = 0;

        OffAllCakes();
        OffAllAnswerCakes();
        isActivateTopping1 = false;
        isActivateTopping2 = false;
        isActivateTopping3 = false;
        orangeButtonObject.SetActive(false);
        kiwiButtonObject.SetActive(false);
        cherryButtonObject.SetActive(false);
        mangoButtonObject.SetActive(false);
        peachButtonObject.SetActive(false);
        blueBerryButtonObject.SetActive(false);
        // Always touches three bubbles, so questionSpeechObjectArray and its derived icon arrays
        // need at least three filled entries by now.
        for (int i = 0; i < 3; i++)
        {
            wrongIconObjectArray[i].SetActive(false);
            correctIconObjectArray[i].SetActive(false);
            questionSpeechObjectArray[i].SetActive(false);
        }
        for (int i = 0; i < childrenScriptArray.Length; i++)
        {
            childrenScriptArray[i].OffChild();
        }
        circleCakeParent.SetActive(false);
        rectangleCakeParent.SetActive(false);
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
        // The random tween list is cleared here. RunButtonAnimation adds only the current
        // question's buttons again.
        this.gameObject.GetComponent<RandomTScaleScript>().ClearObjectsForTScale();
    }

    /// <summary>
    /// Clears every topping from the question cake but keeps the current layout visible.
    /// OffAllCakes hides and resets everything, then the current shape and layout are shown again.
    /// </summary>
    void ResetQuestion()
    {
        userAnswerString = string.Empty;
        totalTopping1 = 0;
        totalTopping2 = 0;
        totalTopping3 = 0;

        OffAllCakes();
        // These reference fields are set by SetUpQuestionCakeType, so a question must have been
        // set up before reset is pressed.
        currentCakeShapeParent.SetActive(true);
        currentQuestionCakeParent.SetActive(true);
        foreach (var eachPieces in currentQuestionCakeSliceScriptList)
        {
            eachPieces.InitializeGrid();
        }
    }

    /// <summary>
    /// Re-shows the submit control and re-enables the topping colliders. OnOffButtons keeps the
    /// reset button hidden during the tutorial.
    /// </summary>
    void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
        OnOffButtons(true);
    }

    /// <summary>
    /// Turning on tweens the submit button, and the reset button outside the tutorial, to full
    /// size. Turning off zeroes both at once. In both cases all six topping colliders are toggled,
    /// including hidden ones.
    /// </summary>
    void OnOffButtons(bool in_isOn)
    {
        if (in_isOn == true)
        {
            // Because of this check, the reset button stays at zero scale throughout the tutorial.
            if (GetCurrentGameStatus() != GameManager_ZapZapMath.GameStatus.TUTORIAL)
            {
                TweenScale.Begin(resetButtonObject, 0.1f, Vector3.one);
            }
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
        }
        else if (in_isOn == false)
        {
            resetButtonObject.transform.localScale = Vector3.zero;
            submitButtonObject.transform.localScale = Vector3.zero;
        }

        // The colliders are toggled with the buttons, so toppings cannot be dragged while the
        // controls are hidden.
        orangeButtonObject.GetComponent<BoxCollider2D>().enabled = in_isOn;
        cherryButtonObject.GetComponent<BoxCollider2D>().enabled = in_isOn;
        kiwiButtonObject.GetComponent<BoxCollider2D>().enabled = in_isOn;
        peachButtonObject.GetComponent<BoxCollider2D>().enabled = in_isOn;
        blueBerryButtonObject.GetComponent<BoxCollider2D>().enabled = in_isOn;
        mangoButtonObject.GetComponent<BoxCollider2D>().enabled = in_isOn;
    }

    /// <summary>
    /// Normal mode parses the player's difficulty string, adaptive mode asks the manager, and any
    /// other mode defaults to 1.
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
    /// After the delay, the button jumps to the shared start point, becomes active and bounces to
    /// its slot over 0.5 s, with an entry sound.
    /// </summary>
    IEnumerator StartButtonEnterScreen(GameObject in_buttonObject, GameObject in_targetPosition, float in_delay)
    {
        yield return new WaitForSeconds(in_delay);
        in_buttonObject.transform.localPosition = initialButtonPosition.transform.localPosition;
        in_buttonObject.SetActive(true);
        Vector3 targetPosition = in_targetPosition.transform.localPosition;
        TweenPosition.Begin(in_buttonObject, 0.5f, targetPosition).method = UITweener.Method.BounceIn;
        sfxAudioSource.PlayOneShot(toppingInAudio);
    }

    /// <summary>
    /// The tutorial intro only shrinks the cover. It shows no cake or buttons and does not enable
    /// the controls.
    /// </summary>
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");


        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0f, 0f, 0f));

        yield return new WaitForSeconds(0.5f);
    }


    /// <summary>
    /// Waits briefly and does nothing else.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Full intro: the cover shrinks and is hidden, the cake scales in, and buttons fly in one by
    /// one. The bubbles pop after the last button, and a second later the controls enable and
    /// adaptive mode is told the question is ready.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);
        currentCakeShapeParent.transform.localScale = Vector3.zero;
        currentCakeShapeParent.SetActive(true);
        TweenScale.Begin(currentCakeShapeParent, 0.2f, Vector3.one);

        // With one topping, the button enters at once and its bubble pops 1 s later.
        if (totalIngredientAmount == 1)
        {
            RunButtonAnimation(randomIngredientIDList[0], oneButtonPosition, 0f);
            yield return new WaitForSeconds(1.0f);
            TweenScale.Begin(questionSpeechObjectArray[0], 0.5f, Vector3.one).method = UITweener.Method.BounceIn;
        }
        else if (totalIngredientAmount == 2)
        {
            // Buttons enter last slot first: slot 2 at 0 s, then slot 1 at 1 s. Both bubbles pop
            // at 2 s, after the second button starts.
            RunButtonAnimation(randomIngredientIDList[1], twoButtonPositionArray[1], 0f);
            RunButtonAnimation(randomIngredientIDList[0], twoButtonPositionArray[0], 1f);
            yield return new WaitForSeconds(2.0f);
            TweenScale.Begin(questionSpeechObjectArray[0], 0.5f, Vector3.one).method = UITweener.Method.BounceIn;
            TweenScale.Begin(questionSpeechObjectArray[1], 0.5f, Vector3.one).method = UITweener.Method.BounceIn;
        }
        else if (totalIngredientAmount == 3)
        {
            // Three buttons start at 1, 2 and 3 s from slot 3 back to slot 1. The bubbles pop at
            // the 3 s mark, as the last button begins moving.
            RunButtonAnimation(randomIngredientIDList[2], threeButtonPositionArray[2], 1f);
            RunButtonAnimation(randomIngredientIDList[1], threeButtonPositionArray[1], 2f);
            RunButtonAnimation(randomIngredientIDList[0], threeButtonPositionArray[0], 3f);
            yield return new WaitForSeconds(3.0f);
            TweenScale.Begin(questionSpeechObjectArray[0], 0.5f, Vector3.one).method = UITweener.Method.BounceIn;
            TweenScale.Begin(questionSpeechObjectArray[1], 0.5f, Vector3.one).method = UITweener.Method.BounceIn;
            TweenScale.Begin(questionSpeechObjectArray[2], 0.5f, Vector3.one).method = UITweener.Method.BounceIn;
        }

        // Controls enable only now, so the player cannot submit before every button and bubble is
        // in place.
        yield return new WaitForSeconds(1.0f);
        OnOffButtons(true);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        this.gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
    }

    /// <summary>
    /// Game-mode feedback. Each child reacts to its own slot's result, then either the winning path
    /// plays or the losing path shows the correct-answer panel. The answer is recorded, the cover
    /// comes down and, in normal mode, the score updates before the next question or the end.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + userAnswerString);

        this.gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);

        JsonAnswer userAnswer = new JsonAnswer();

        OnOffButtons(false);

        // Slot 1 always exists. A wrong slot shows its bubble's wrong icon and makes that
        // topping's child sad.
        if (isCorrect1)
        {
            childrenScriptArray[randomIngredientIDList[0]].OnHappyState();
        }
        else
        {
            wrongIconObjectArray[0].SetActive(true);
            childrenScriptArray[randomIngredientIDList[0]].OnSadState();
        }

        // Slots 2 and 3 react only when the question uses them, so unused slots never show icons.
        if (isCorrect2 && totalIngredientAmount > 1)
        {
            childrenScriptArray[randomIngredientIDList[1]].OnHappyState();
        }
        else if (isCorrect2 == false && totalIngredientAmount > 1)
        {
            childrenScriptArray[randomIngredientIDList[1]].OnSadState();
            wrongIconObjectArray[1].SetActive(true);
        }

        if (isCorrect3 && totalIngredientAmount > 2)
        {
            childrenScriptArray[randomIngredientIDList[2]].OnHappyState();
        }
        else if (isCorrect3 == false && totalIngredientAmount > 2)
        {
            childrenScriptArray[randomIngredientIDList[2]].OnSadState();
            wrongIconObjectArray[2].SetActive(true);
        }

        // A correct answer plays the happy sound, the winning effect and the correct display, and
        // increases the correct count, over about 3.5 s.
        if (isCorrect == true)
        {
            sfxAudioSource.PlayOneShot(childrenHappyAudio);
            yield return new WaitForSeconds(2.0f);
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            IncreaseUserCorrectCount();

            userAnswer.correct = "1";

            ShowCorrect();
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            // A wrong answer plays the losing effects, then shows the correct-answer panel for 3 s
            // before hiding it.
            sfxAudioSource.PlayOneShot(childrenAngryAudio);
            yield return new WaitForSeconds(1.0f);
            GetSoundManager().PlaySoundEffect(losingSoundClip);
            userAnswer.correct = "0";

            ShowWrong();

            yield return new WaitForSeconds(1.5f);
            answerDisplayScript.PlayCorrectPanelIn();
            yield return new WaitForSeconds(3.0f);
            answerDisplayScript.PlayCorrectPanelOut();
        }

        yield return new WaitForSeconds(0.3f);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Wait till finish animation
            do
            {
                // Adaptive mode polls each frame until the manager's feedback animation finishes,
                // so the next step does not cut it off.
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // The recorded answer carries the question id and the slice-count string built in
        // OnAnswerSubmitted.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);

        yield return new WaitForSeconds(0.1f);
        // The cake is hidden and the cover raised before the next question. The cover tween starts
        // from full scale, so it shows at once.
        currentCakeShapeParent.SetActive(false);
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);
        yield return new WaitForSeconds(0.3f);
        ownQuestionIndex++;

        // The progress bar gets the overall result plus the same id and answer string that were
        // recorded.
        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode advances from here. In adaptive mode the coroutine ends, and the next
        // InitializeQuestion arrives through the delegates set in SetUpGame.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);

            yield return StartCoroutine(UpdateUserScore());

            yield return new WaitForSeconds(0.2f);

            // In accuracy mode one wrong answer ends the run and clears the correct count.
            if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                ResetUserCorrectCount();

                EndGame();
            }
            else
                NextQuestion();
        }
    }
    #endregion
    #region obsolete

    /// <summary>
    /// Yields once and does nothing else.
    /// </summary>
    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }
    #endregion

    /// <summary>
    /// Only logs the call and changes no state.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }
}
