/*
 * Runs one shape-arrangement question game. It reads questions from JSON and picks the current one
 * by game mode. It splits the comma-separated shape names and chooses one of fourteen layout
 * parents by difficulty and by the counts of cuboids and cones, with some choices made at random.
 * Each layout exists twice: a question copy the player fills by dragging shapes from buttons into
 * slots, and an answer copy shown with the expected shapes after a wrong answer. Control runs from
 * InitializeQuestion (reset, setup, then a reveal coroutine) to OnAnswerSubmitted, whose coroutine
 * plays feedback, records the answer and, in normal mode, moves on or ends the game.
 * currentQuestionParent and answerQuestionParent are shared by setup, reset, submission and
 * Update, and they are null between ResetObjectsBeforeQuestion and setup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class P22_GameManager_315_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Payload of the JSON response. questions is the flat list indexed by the question index in
    /// normal mode. all_questions groups questions into difficulty buckets, which
    /// DeserializeObjectFromJson and GetQuestions read in adaptive mode.
    /// </summary>
    public class ResponseData_P315 : ResponseData
    {
        public List<ResponseQuestion_P315> questions { get; set; }
        public List<ResponseQuestion_P315_Question> all_questions{ get; set; }
    }

    /// <summary>
    /// One difficulty bucket. difficulty is kept as text: GetQuestions compares it as a string, and
    /// DeserializeObjectFromJson runs it through int.Parse, so it has to be a plain integer such as
    /// "3".
    /// </summary>
    public class ResponseQuestion_P315_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P315> questions{ get; set; }
    }

    /// <summary>
    /// Wrapper deserialized from the whole JSON string; its data field holds the payload above.
    /// </summary>
    public class JsonResponse_P315 : JsonResponse
    {
        public ResponseData_P315 data { get; set; }
    }

    /// <summary>
    /// Adds no members; the id, difficulty and question fields set in GenerateDummyQuestions come
    /// from ResponseQuestion.
    /// </summary>
    public class ResponseQuestion_P315 : ResponseQuestion
    {
    }

    /// <summary>
    /// Shape picked from a button and carried by the drag proxy; OnReleaseOption sets NONE to mark
    /// that nothing is being dragged.
    /// </summary>
    public enum ShapeType
    {
        CUBE = 0,
        CUBOID = 1,
        CYLINDER = 2,
        CONE = 3,
        NONE = 4,
    }

    /// <summary>
    /// Question currently on screen. SetUpDummyQuestion or SetUpRealQuestion replace it, and the
    /// submit coroutine reads its id for the answer record.
    /// </summary>
    private ResponseQuestion_P315 currentQuestionClass = new ResponseQuestion_P315();
    /// <summary>
    /// Five fixed questions, one per difficulty, filled in GenerateDummyQuestions and used in the
    /// tutorial or when useDummyData is set.
    /// </summary>
    private ResponseQuestion_P315 dummyQuestion1 = new ResponseQuestion_P315();
    private ResponseQuestion_P315 dummyQuestion2 = new ResponseQuestion_P315();
    private ResponseQuestion_P315 dummyQuestion3 = new ResponseQuestion_P315();
    private ResponseQuestion_P315 dummyQuestion4 = new ResponseQuestion_P315();
    private ResponseQuestion_P315 dummyQuestion5 = new ResponseQuestion_P315();

    /// <summary>
    /// Set by DeserializeObjectFromJson; every real-question lookup reads from it, so it has to be
    /// filled before a real question is set up.
    /// </summary>
    private JsonResponse_P315 questionData;
    /// <summary>
    /// Holds the five dummy questions in difficulty order, so entry difficulty - 1 is the question
    /// for that difficulty.
    /// </summary>
    private List<ResponseQuestion_P315> dummyQuestionList;

    /// <summary>
    /// Set false in OnStart and true when the tutorial coroutine starts; this class only writes it.
    /// </summary>
    public bool isInteractiveTutorial;
    /// <summary>
    /// Result of the last submission. OnAnswerSubmitted writes it, and the submit coroutine reads
    /// it for feedback, the progress bar and the accuracy-mode loss.
    /// </summary>
    public bool isCorrect;

    /// <summary>
    /// Set once in OnStart, right after the question index is reset.
    /// </summary>
    public int currentQuestionId;
    /// <summary>
    /// Count of answered questions: zeroed in OnStart and raised once per answer recorded by the
    /// submit coroutine.
    /// </summary>
    private int ownQuestionIndex;

    //pause
    public GameObject pauseMenuPanel;
    /// <summary>
    /// Shown in place of the question layout while the pause panel is open; Update switches the
    /// two.
    /// </summary>
    public GameObject purpleCoverObject;

    //button
    public bool isDraggingShape;
    /// <summary>
    /// Player's answer text, taken from the active layout at submit time and stored in the answer
    /// record; cleared before each question.
    /// </summary>
    public string userAnswerString;

    //cover sprite
    public GameObject blackCoverSpriteObject;
    public string generatedQuestionString;

    //buttons
    public GameObject submitButtonObject;
    /// <summary>
    /// The submit button and these four shape buttons are shown and hidden together by
    /// OnOffButtons.
    /// </summary>
    public GameObject coneButtonObject;
    public GameObject cubeButtonObject;
    public GameObject cuboidButtonObject;
    public GameObject cylinderButtonObject;

    //question
    public GameObject questionLabel;

    /// <summary>
    /// Single proxy that follows the pointer during a drag. Its P22_DraggedTriggerScript_315_AL
    /// holds collidedObject, which OnReleaseOption checks to decide whether a slot gets filled.
    /// </summary>
    public GameObject draggedShapeObject;
    /// <summary>
    /// Shape read from the pressed button; reset to NONE on release.
    /// </summary>
    private ShapeType draggedShapeType;
    /// <summary>
    /// Turned off before each question and on again when the layouts are put on screen.
    /// </summary>
    public GameObject shape3dCamera;

    /// <summary>
    /// Fourteen question layouts. The number after diff in each name matches the SetUpDifficulty
    /// method that may choose it, and one layout is made current per question.
    /// </summary>
    [Header("Arrangement parent")]
    public GameObject diff1ShapeParent;
    public GameObject diff2ShapeTopDownStraightParent;
    public GameObject diff2ShapeTopDownRectParent;
    public GameObject diff3ShapeTopDownStraightParent;
    public GameObject diff3ShapeTopDownRectParent;
    public GameObject diff3Shape2Top1RectParent;
    public GameObject diff4ShapeTopDownStraightParent;
    public GameObject diff4ShapeTopDownRectParent;
    public GameObject diff4Shape2Top1Middle1DownParent;
    public GameObject diff4Shape2Top2DownParent;
    public GameObject diff5Shape2Top1Middle2DownParent;
    public GameObject diff5Shape2Top2Middle1DownParent;
    public GameObject diff5Shape2Left3RightParent;
    public GameObject diff5Shape2Left1Middle2RightParent;

    /// <summary>
    /// Question scripts of the layouts above, fetched and initialized once in OnStart. Setup calls
    /// SetUpQuestion on one of them with the cleaned shape list.
    /// </summary>
    private P22_QuestionScript_315_AL diff1ShapeQuestionScript;
    private P22_QuestionScript_315_AL diff2ShapeTopDownStraightQuestionScript;
    private P22_QuestionScript_315_AL diff2ShapeTopDownRectQuestionScript;
    private P22_QuestionScript_315_AL diff3ShapeTopDownStraightQuestionScript;
    private P22_QuestionScript_315_AL diff3ShapeTopDownRectQuestionScript;
    private P22_QuestionScript_315_AL diff3Shape2Top1RectQuestionScript;
    private P22_QuestionScript_315_AL diff4ShapeTopDownStraightQuestionScript;
    private P22_QuestionScript_315_AL diff4ShapeTopDownRectQuestionScript;
    private P22_QuestionScript_315_AL diff4Shape2Top1Middle1DownQuestionScript;
    private P22_QuestionScript_315_AL diff4Shape2Top2DownQuestionScript;
    private P22_QuestionScript_315_AL diff5Shape2Top1Middle2DownQuestionScript;
    private P22_QuestionScript_315_AL diff5Shape2Top2Middle1DownQuestionScript;
    private P22_QuestionScript_315_AL diff5Shape2Left3RightQuestionScript;
    private P22_QuestionScript_315_AL diff5Shape2Left1Middle2RightQuestionScript;

    /// <summary>
    /// Layout chosen for the current question, null from ResetObjectsBeforeQuestion until a
    /// SetUpDifficulty method assigns it. Submit, reset and the reveal read its question script,
    /// and Update hides it while the game is paused.
    /// </summary>
    public GameObject currentQuestionParent;

    /// <summary>
    /// Mirror set of layouts. The chosen one gets the same shape list as the question layout, and
    /// after a wrong answer it shows the expected shapes inside the correct-answer panel.
    /// </summary>
    [Header("Answer Display objects parent")]
    public CorrectAnswerDisplay answerDisplayScript;

    public GameObject answerDiff1ShapeParent;
    public GameObject answerDiff2ShapeTopDownStraightParent;
    public GameObject answerDiff2ShapeTopDownRectParent;
    public GameObject answerDiff3ShapeTopDownStraightParent;
    public GameObject answerDiff3ShapeTopDownRectParent;
    public GameObject answerDiff3Shape2Top1RectParent;
    public GameObject answerDiff4ShapeTopDownStraightParent;
    public GameObject answerDiff4ShapeTopDownRectParent;
    public GameObject answerDiff4Shape2Top1Middle1DownParent;
    public GameObject answerDiff4Shape2Top2DownParent;
    public GameObject answerDiff5Shape2Top1Middle2DownParent;
    public GameObject answerDiff5Shape2Top2Middle1DownParent;
    public GameObject answerDiff5Shape2Left3RightParent;
    public GameObject answerDiff5Shape2Left1Middle2RightParent;

    /// <summary>
    /// Question scripts of the answer layouts, cached and initialized in OnStart alongside the
    /// question ones.
    /// </summary>
    private P22_QuestionScript_315_AL answerDiff1ShapeQuestionScript;
    private P22_QuestionScript_315_AL answerDiff2ShapeTopDownStraightQuestionScript;
    private P22_QuestionScript_315_AL answerDiff2ShapeTopDownRectQuestionScript;
    private P22_QuestionScript_315_AL answerDiff3ShapeTopDownStraightQuestionScript;
    private P22_QuestionScript_315_AL answerDiff3ShapeTopDownRectQuestionScript;
    private P22_QuestionScript_315_AL answerDiff3Shape2Top1RectQuestionScript;
    private P22_QuestionScript_315_AL answerDiff4ShapeTopDownStraightQuestionScript;
    private P22_QuestionScript_315_AL answerDiff4ShapeTopDownRectQuestionScript;
    private P22_QuestionScript_315_AL answerDiff4Shape2Top1Middle1DownQuestionScript;
    private P22_QuestionScript_315_AL answerDiff4Shape2Top2DownQuestionScript;
    private P22_QuestionScript_315_AL answerDiff5Shape2Top1Middle2DownQuestionScript;
    private P22_QuestionScript_315_AL answerDiff5Shape2Top2Middle1DownQuestionScript;
    private P22_QuestionScript_315_AL answerDiff5Shape2Left3RightQuestionScript;
    private P22_QuestionScript_315_AL answerDiff5Shape2Left1Middle2RightQuestionScript;

    /// <summary>
    /// Answer layout paired with currentQuestionParent. Each branch that picks a question layout
    /// also picks the answer layout of the same arrangement.
    /// </summary>
    public GameObject answerQuestionParent;

    //detail
    [Header("Detail objects parent")]
    public GameObject childrenParent;

    /// <summary>
    /// Shape counts for the current question. The SetUpDifficulty methods fill totalCuboid and
    /// totalCone to choose a layout, and the reset methods zero all four.
    /// </summary>
    private int totalCube;
    private int totalCone;
    private int totalCylinder;
    private int totalCuboid;

    /// <summary>
    /// Flattened to zero height before each question and bounced back to full size during the
    /// reveal.
    /// </summary>
    public GameObject hologramSpriteObject;

    /// <summary>
    /// One-shot clips played on sfxAudioSource for the reveal, drag, drop and result feedback.
    /// </summary>
    public AudioClip shapeOnScreenAudio;
    public AudioClip draggingShapeAudio;
    public AudioClip putShapeAudio;
    public AudioClip correctShapeAudio;
    public AudioClip wrongShapeAudio;
    public AudioClip happyAudio;
    public AudioClip booAudio;
    public AudioSource sfxAudioSource;

    /// <summary>
    /// Particle objects enabled and played for the result, then disabled again before the next
    /// question.
    /// </summary>
    public GameObject correctParticle;
    public GameObject wrongParticle;

    //animator
    private Animator childrentParentAnimator;

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;

    //audio clip
    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    //dragged script
    private P22_DraggedTriggerScript_315_AL draggedShapeScript;

    /// <summary>
    /// World position of the pointer, recomputed every frame of a drag.
    /// </summary>
    private Vector3 mousePosition;


    /// <summary>
    /// Parses the response into questionData. In adaptive mode it also hands the payload to the
    /// adaptive manager when online and reports the question count of each bucket: buckets "1" with
    /// 4 questions and "2" with 6 give {1: 4, 2: 6}. Dictionary.Add throws if two buckets share a
    /// difficulty, and int.Parse throws on a difficulty that is not an integer.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P315>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            var totalQuestionsForDifficulties = new Dictionary<int, int>();
            for (int i = 0, length = questionData.data.all_questions.Count; i < length; ++i)
            {
                totalQuestionsForDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulties);
        }
    }
    /// <summary>
    /// Linear search by exact string match, so "2" matches but "02" or " 2" does not. Returns the
    /// first matching bucket's list, or null when none matches.
    /// </summary>
    private List<ResponseQuestion_P315> GetQuestions(string difficulty)
    {
        for (int i = 0, length = questionData.data.all_questions.Count; i < length; ++i)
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
    /// Outside the tutorial, real data is used unless useDummyData is set. In adaptive mode the
    /// question comes from the bucket for the current difficulty at the manager's index. A mode
    /// that is neither normal nor adaptive falls through to the dummy list, and so does the
    /// tutorial: both take the entry of the current difficulty. The dummy list has five entries,
    /// so an index of 5 or more throws.
    /// </summary>
    protected ResponseQuestion_P315 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    // Normal mode indexes the flat list with the base class question index.
                    return  questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    var questions = GetQuestions(difficulty.ToString());
                    int index = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    // With difficulty 3 and a manager index of 2, this is the third question in
                    // bucket "3".
                    return questions[index];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }
        // With difficulty 4 this is dummyQuestion4, "Cube, Cube, Cone, Cone".
        return dummyQuestionList[ReturnCurrentDifficulty() - 1];
    }

    /// <summary>
    /// Runs once before play. It starts voice-over and music, caches the question script of every
    /// question and answer layout and calls InitializeData on each, hides the drag proxy and the
    /// reaction, covers the stage with the black sprite, builds the dummy list and hides the
    /// buttons. Each layout has to carry P22_QuestionScript_315_AL for the cached references to be
    /// usable.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();
        VoiceOverAssetBundleManager.Instance.Initialize();

        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isInteractiveTutorial = false;
        isCorrect = false;

        ResetCurrentQuestionIndex();

        // Read after the reset, so it holds the starting index.
        currentQuestionId = GetCurrentQuestionIndex();

        draggedShapeScript = draggedShapeObject.GetComponent<P22_DraggedTriggerScript_315_AL>();

        draggedShapeObject.SetActive(false);

        diff1ShapeQuestionScript = diff1ShapeParent.GetComponent<P22_QuestionScript_315_AL>();
        diff2ShapeTopDownRectQuestionScript = diff2ShapeTopDownRectParent.GetComponent<P22_QuestionScript_315_AL>();
        diff2ShapeTopDownStraightQuestionScript = diff2ShapeTopDownStraightParent.GetComponent<P22_QuestionScript_315_AL>();
        diff3Shape2Top1RectQuestionScript = diff3Shape2Top1RectParent.GetComponent<P22_QuestionScript_315_AL>();
        diff3ShapeTopDownRectQuestionScript = diff3ShapeTopDownRectParent.GetComponent<P22_QuestionScript_315_AL>();
        diff3ShapeTopDownStraightQuestionScript = diff3ShapeTopDownStraightParent.GetComponent<P22_QuestionScript_315_AL>();
        diff4Shape2Top1Middle1DownQuestionScript = diff4Shape2Top1Middle1DownParent.GetComponent<P22_QuestionScript_315_AL>();
        diff4Shape2Top2DownQuestionScript = diff4Shape2Top2DownParent.GetComponent<P22_QuestionScript_315_AL>();
        diff4ShapeTopDownRectQuestionScript = diff4ShapeTopDownRectParent.GetComponent<P22_QuestionScript_315_AL>();
        diff4ShapeTopDownStraightQuestionScript = diff4ShapeTopDownStraightParent.GetComponent<P22_QuestionScript_315_AL>();
        diff5Shape2Left1Middle2RightQuestionScript = diff5Shape2Left1Middle2RightParent.GetComponent<P22_QuestionScript_315_AL>();
        diff5Shape2Left3RightQuestionScript = diff5Shape2Left3RightParent.GetComponent<P22_QuestionScript_315_AL>();
        diff5Shape2Top1Middle2DownQuestionScript = diff5Shape2Top1Middle2DownParent.GetComponent<P22_QuestionScript_315_AL>();
        diff5Shape2Top2Middle1DownQuestionScript = diff5Shape2Top2Middle1DownParent.GetComponent<P22_QuestionScript_315_AL>();

        diff1ShapeQuestionScript.InitializeData();
        diff2ShapeTopDownRectQuestionScript.InitializeData();
        diff2ShapeTopDownStraightQuestionScript.InitializeData();
        diff3Shape2Top1RectQuestionScript.InitializeData();
        diff3ShapeTopDownRectQuestionScript.InitializeData();
        diff3ShapeTopDownStraightQuestionScript.InitializeData();
        diff4Shape2Top1Middle1DownQuestionScript.InitializeData();
        diff4Shape2Top2DownQuestionScript.InitializeData();
        diff4ShapeTopDownRectQuestionScript.InitializeData();
        diff4ShapeTopDownStraightQuestionScript.InitializeData();
        diff5Shape2Left1Middle2RightQuestionScript.InitializeData();
        diff5Shape2Left3RightQuestionScript.InitializeData();
        diff5Shape2Top1Middle2DownQuestionScript.InitializeData();
        diff5Shape2Top2Middle1DownQuestionScript.InitializeData();


        //answer
        answerDiff1ShapeQuestionScript = answerDiff1ShapeParent.GetComponent<P22_QuestionScript_315_AL>();
        answerDiff2ShapeTopDownRectQuestionScript = answerDiff2ShapeTopDownRectParent.GetComponent<P22_QuestionScript_315_AL>();
        answerDiff2ShapeTopDownStraightQuestionScript = answerDiff2ShapeTopDownStraightParent.GetComponent<P22_QuestionScript_315_AL>();
        answerDiff3Shape2Top1RectQuestionScript = answerDiff3Shape2Top1RectParent.GetComponent<P22_QuestionScript_315_AL>();
        answerDiff3ShapeTopDownRectQuestionScript = answerDiff3ShapeTopDownRectParent.GetComponent<P22_QuestionScript_315_AL>();
        answerDiff3ShapeTopDownStraightQuestionScript = answerDiff3ShapeTopDownStraightParent.GetComponent<P22_QuestionScript_315_AL>();
        answerDiff4Shape2Top1Middle1DownQuestionScript = answerDiff4Shape2Top1Middle1DownParent.GetComponent<P22_QuestionScript_315_AL>();
        answerDiff4Shape2Top2DownQuestionScript = answerDiff4Shape2Top2DownParent.GetComponent<P22_QuestionScript_315_AL>();
        answerDiff4ShapeTopDownRectQuestionScript = answerDiff4ShapeTopDownRectParent.GetComponent<P22_QuestionScript_315_AL>();
        answerDiff4ShapeTopDownStraightQuestionScript = answerDiff4ShapeTopDownStraightParent.GetComponent<P22_QuestionScript_315_AL>();
        answerDiff5Shape2Left1Middle2RightQuestionScript = answerDiff5Shape2Left1Middle2RightParent.GetComponent<P22_QuestionScript_315_AL>();
        answerDiff5Shape2Left3RightQuestionScript = answerDiff5Shape2Left3RightParent.GetComponent<P22_QuestionScript_315_AL>();
        answerDiff5Shape2Top1Middle2DownQuestionScript = answerDiff5Shape2Top1Middle2DownParent.GetComponent<P22_QuestionScript_315_AL>();
        answerDiff5Shape2Top2Middle1DownQuestionScript = answerDiff5Shape2Top2Middle1DownParent.GetComponent<P22_QuestionScript_315_AL>();

        answerDiff1ShapeQuestionScript.InitializeData();
        answerDiff2ShapeTopDownRectQuestionScript.InitializeData();
        answerDiff2ShapeTopDownStraightQuestionScript.InitializeData();
        answerDiff3Shape2Top1RectQuestionScript.InitializeData();
        answerDiff3ShapeTopDownRectQuestionScript.InitializeData();
        answerDiff3ShapeTopDownStraightQuestionScript.InitializeData();
        answerDiff4Shape2Top1Middle1DownQuestionScript.InitializeData();
        answerDiff4Shape2Top2DownQuestionScript.InitializeData();
        answerDiff4ShapeTopDownRectQuestionScript.InitializeData();
        answerDiff4ShapeTopDownStraightQuestionScript.InitializeData();
        answerDiff5Shape2Left1Middle2RightQuestionScript.InitializeData();
        answerDiff5Shape2Left3RightQuestionScript.InitializeData();
        answerDiff5Shape2Top1Middle2DownQuestionScript.InitializeData();
        answerDiff5Shape2Top2Middle1DownQuestionScript.InitializeData();


        // The reaction animator is cached before its object is deactivated; the submit coroutine
        // reactivates the object and plays states on it.
        childrentParentAnimator = childrenParent.GetComponent<Animator>();

        childrenParent.SetActive(false);

        ownQuestionIndex = 0;

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // Built here, so the list exists before any tutorial question asks for it.
        GenerateDummyQuestions();

        // Buttons start hidden; the reveal coroutine shows them once a layout is on screen.
        OnOffButtons(false);

        Debug.Log("on start() now");
    }

    /// <summary>
    /// In adaptive mode the manager calls InitializeQuestion both for a new question and for a
    /// replay, so a replay rebuilds the layout from scratch, including any random layout choice.
    /// </summary>
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = this.InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = this.InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized()
    {
    }

    /// <summary>
    /// Builds the first real question; later ones come through RunNextQuestionAnimation, which also
    /// calls InitializeQuestion.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }

    /// <summary>
    /// Clears the previous question, then sets up dummy data in the tutorial or real data once the
    /// game has started, and starts the matching coroutine. In any other status only the reset runs
    /// and no layout is chosen.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus());

        ResetObjectsBeforeQuestion();

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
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
    /// Starts the tutorial coroutine, which waits 0.1 s before calling InitializeQuestion.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        Debug.Log("proceed to game tutorial () now");
        StartCoroutine(StartInteractiveTutorialAnimation());
    }


    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        StartGame();
    }

    #region Question state state
    /// <summary>
    /// Stops the hint animations and hides the buttons before scoring, so no new shape can be
    /// dragged during feedback. isCorrect and userAnswerString come from the active layout's
    /// script, so currentQuestionParent has to be set. The game status then picks the normal or the
    /// tutorial submit coroutine.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(),false);

        OnOffButtons(false);

        isCorrect = false;

        isCorrect = currentQuestionParent.GetComponent<P22_QuestionScript_315_AL>().CheckIsCorrect();

        userAnswerString = currentQuestionParent.GetComponent<P22_QuestionScript_315_AL>().ReturnUserAnswerString();

        Debug.Log("user answer: " + userAnswerString);


        // A status other than GAME_STARTED or TUTORIAL starts no coroutine, so the answer is
        // neither recorded nor followed by another question.
        if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            RunSubmittingAnswer();
        }
        else if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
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
    /// Moving on rebuilds the whole question through InitializeQuestion, starting with a full
    /// reset.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    #endregion

    #region statement 
    /// <summary>
    /// Fills five fixed questions whose shape count equals their difficulty, 1 through 5, which is
    /// the count each SetUpDifficulty method reads. Names are separated by a comma and a space;
    /// difficulties 2 to 5 split on the comma and strip the spaces. Each call makes a new list but
    /// reuses the same five objects.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P315>();
        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question = "Cone";

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question = "Cuboid, Cylinder";

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question = "Cuboid, Cube, Cone";

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "Cube, Cube, Cone, Cone";

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.question = "Cylinder, Cube, Cube, Cone, Cylinder";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }
    #endregion

    /// <summary>
    /// While isDraggingShape is set, each frame shows the drag proxy and moves it to the pointer's
    /// world position through the UI camera. It also treats the pause panel as open once its x
    /// scale passes 0.2, hiding the current layout behind the purple cover, and reverses this
    /// otherwise. With no layout chosen, the pause check changes nothing.
    /// </summary>
    private void Update()
    {
        if (isDraggingShape == true)
        {
            draggedShapeObject.SetActive(true);
            mousePosition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            draggedShapeObject.transform.position = mousePosition;
        }

        // The check reads the panel's scale rather than a pause flag, so the layout is hidden
        // partway through the panel's scale-in, once x passes 0.2.
        if (pauseMenuPanel.transform.localScale.x > 0.2f)
        {
            if (currentQuestionParent != null)
            {
                currentQuestionParent.SetActive(false);
                purpleCoverObject.SetActive(true);
            }

        }
        else
        {
            if (currentQuestionParent != null)
            {
                currentQuestionParent.SetActive(true);
                purpleCoverObject.SetActive(false);
            }

        }
    }

    #region button functions
    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }

    /// <summary>
    /// Clears the player's placements through the active layout's script and zeroes the counts;
    /// currentQuestionParent has to be set.
    /// </summary>
    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        ResetQuestion();
    }

    /// <summary>
    /// Reads the shape from the button's P22_SlotColliderScript_315_AL, so every shape button has
    /// to carry that component. It sets up the proxy, plays the drag sound, starts the drag that
    /// Update follows and hides the hint hand.
    /// </summary>
    public void OnPressShapeButton(GameObject in_buttonObject)
    {
        draggedShapeType = in_buttonObject.GetComponent<P22_SlotColliderScript_315_AL>().answerShapeType;

        draggedShapeScript.SetUpDraggedObject(draggedShapeType);
        Debug.Log("dragging shape: " + draggedShapeType);
        sfxAudioSource.PlayOneShot(draggingShapeAudio);


        isDraggingShape = true;

        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), false);
    }


    /// <summary>
    /// The shape is placed only if the proxy is over a slot at release; otherwise it is dropped
    /// with no effect. In both cases the drag ends, the type goes back to NONE, the proxy is hidden
    /// and the hint hand returns.
    /// </summary>
    public void OnReleaseOption()
    {
        if (draggedShapeScript.collidedObject != null)
        {
            draggedShapeScript.FillShapeIntoSlot(draggedShapeType);
            sfxAudioSource.PlayOneShot(putShapeAudio);
        }

        draggedShapeType = ShapeType.NONE;

        isDraggingShape = false;

        draggedShapeObject.SetActive(false);

        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), true);

    }

    /// <summary>
    /// Public hooks for UI events that hide or show the submit and shape buttons together.
    /// </summary>
    public void OnClickButtonToOffShapeButtons()
    {
        OnOffButtons(false);
    }

    public void OnClickButtonToOnShapeButtons()
    {
        OnOffButtons(true);
    }


    #endregion


    #region question functions

    /// <summary>
    /// Sets useDummyData before the fetch so GetCurrentQuestion takes the dummy branch; the flag
    /// stays set until SetUpRealQuestion clears it.
    /// </summary>
    private void SetUpDummyQuestion()
    {
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    /// <summary>
    /// Clearing useDummyData first means the first real question after the tutorial comes from
    /// questionData instead of the dummy list.
    /// </summary>
    private void SetUpRealQuestion()
    {
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    /// <summary>
    /// Sends setup to the SetUpDifficulty method for the current difficulty, which assigns both
    /// layout parents. The question layout is then activated at zero scale so the reveal can bring
    /// it in, while the answer layout is activated at full scale. A difficulty outside 1 to 5 only
    /// logs, leaving both parents null.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        Debug.Log("set up question detail for :" + currentQuestionClass.question);

        // The difficulty used here comes from the game mode, not from
        // currentQuestionClass.difficulty. During the tutorial the dummy question is taken by
        // the same difficulty, so the two match.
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
                Debug.Log("error in set up question: " + ReturnCurrentDifficulty());
                break;

        }

        currentQuestionParent.transform.localScale = Vector3.zero;
        currentQuestionParent.SetActive(true);

        answerQuestionParent.SetActive(true);
        answerQuestionParent.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Returns a new array with every space removed from each entry, leaving the input unchanged.
    /// Splitting "Cuboid, Cylinder" on ',' gives "Cuboid" and " Cylinder", which become "Cuboid"
    /// and "Cylinder".
    /// </summary>
    private string[] RemoveBlankSpace(string[] in_questionStringArray)
    {
        string[] returnArray = new string[in_questionStringArray.Length];

        for (int i = 0; i < in_questionStringArray.Length; i++)
        {
            returnArray[i] = in_questionStringArray[i].Replace(" ", string.Empty);
        }

        return returnArray;
    }

    /// <summary>
    /// Counts entries exactly equal to "Cuboid". The match is case-sensitive and relies on the
    /// spaces having been stripped by RemoveBlankSpace.
    /// </summary>
    private int CheckTotalCuboid(string[] in_questionStringArray)
    {
        int returnInt = 0;

        for (int i = 0; i < in_questionStringArray.Length; i++)
        {
            if (in_questionStringArray[i] == "Cuboid")
            {
                returnInt++;
            }
        }

        return returnInt;
    }
    /// <summary>
    /// Same exact, case-sensitive match as CheckTotalCuboid, for "Cone".
    /// </summary>
    private int CheckTotalCone(string[] in_questionStringArray)
    {
        int returnInt = 0;

        for (int i = 0; i < in_questionStringArray.Length; i++)
        {
            if (in_questionStringArray[i] == "Cone")
            {
                returnInt++;
            }
        }

        return returnInt;
    }

    /// <summary>
    /// A single shape: the whole question string is passed as one entry, without splitting or
    /// stripping, so "Cone" becomes {"Cone"}.
    /// </summary>
    private void SetUpDifficulty1()
    {
        string[] questionStringArray = new string[] { currentQuestionClass.question};
        diff1ShapeQuestionScript.SetUpQuestion(questionStringArray);
        currentQuestionParent = diff1ShapeParent;   

        answerDiff1ShapeQuestionScript.SetUpQuestion(questionStringArray);
        answerQuestionParent = answerDiff1ShapeParent;

        Debug.Log("set up diff 1");

    }

    /// <summary>
    /// Two shapes. With no cuboid the straight stack is used, and with any cuboid the rectangular
    /// one. For "Cuboid, Cylinder", totalCuboid is 1, so the rect layouts are chosen.
    /// </summary>
    private void SetUpDifficulty2()
    {
        string[] questionStringArray = currentQuestionClass.question.Split(',');
        string[] questionStringArray2 = RemoveBlankSpace(questionStringArray);



        totalCuboid = CheckTotalCuboid(questionStringArray2);

        if (totalCuboid == 0)
        {

            diff2ShapeTopDownStraightQuestionScript.SetUpQuestion(questionStringArray2);
            currentQuestionParent = diff2ShapeTopDownStraightParent;


            answerDiff2ShapeTopDownStraightQuestionScript.SetUpQuestion(questionStringArray2);
            answerQuestionParent = answerDiff2ShapeTopDownStraightParent;
        }
        else
        {

            diff2ShapeTopDownRectQuestionScript.SetUpQuestion(questionStringArray2);
            currentQuestionParent = diff2ShapeTopDownRectParent;


            answerDiff2ShapeTopDownRectQuestionScript.SetUpQuestion(questionStringArray2);
            answerQuestionParent = answerDiff2ShapeTopDownRectParent;
        }

        

        Debug.Log("set up diff 2 with totalCuboid: " + totalCuboid);
    }

    /// <summary>
    /// Three shapes. With more than one cone only the 2-top-1 layout is used; otherwise one of
    /// three layouts is drawn at random. For "Cuboid, Cube, Cone", totalCone is 1, so the random
    /// branch runs.
    /// </summary>
    private void SetUpDifficulty3()
    {
        string[] questionStringArray = currentQuestionClass.question.Split(',');
        string[] questionStringArray2 = RemoveBlankSpace(questionStringArray);



        //check cone
        totalCone = CheckTotalCone(questionStringArray2);

        if (totalCone > 1)
        {
            diff3Shape2Top1RectQuestionScript.SetUpQuestion(questionStringArray2);
            currentQuestionParent = diff3Shape2Top1RectParent;


            answerDiff3Shape2Top1RectQuestionScript.SetUpQuestion(questionStringArray2);
            answerQuestionParent = answerDiff3Shape2Top1RectParent;
        }
        else
        {
            //random
            int randomInt = UnityEngine.Random.Range(0, 3);
            // Random.Range with int bounds excludes the upper bound, so randomInt is 0, 1 or 2,
            // one value per case.
            switch (randomInt)
            {
                case 0:
                    diff3Shape2Top1RectQuestionScript.SetUpQuestion(questionStringArray2);
                    currentQuestionParent = diff3Shape2Top1RectParent;


                    answerDiff3Shape2Top1RectQuestionScript.SetUpQuestion(questionStringArray2);
                    answerQuestionParent = answerDiff3Shape2Top1RectParent;

                    break;


                case 1:
                    diff3ShapeTopDownRectQuestionScript.SetUpQuestion(questionStringArray2);
                    currentQuestionParent = diff3ShapeTopDownRectParent;

                    answerDiff3ShapeTopDownRectQuestionScript.SetUpQuestion(questionStringArray2);
                    answerQuestionParent = answerDiff3ShapeTopDownRectParent;

                    break;
                case 2:
                    diff3ShapeTopDownStraightQuestionScript.SetUpQuestion(questionStringArray2);
                    currentQuestionParent = diff3ShapeTopDownStraightParent;


                    answerDiff3ShapeTopDownStraightQuestionScript.SetUpQuestion(questionStringArray2);
                    answerQuestionParent = answerDiff3ShapeTopDownStraightParent;

                    break;

            }
        }

        Debug.Log("set up diff 3 with total cone: " + totalCone);
    }

    /// <summary>
    /// Four shapes. The layout is chosen from four by cuboid count (0, 1 or 2) and by whether there
    /// is more than one cone. More than one cone together with a cuboid always gives the
    /// 2-top-1-middle-1-down layout, and the other cases draw among two or three layouts. For
    /// "Cube, Cube, Cone, Cone", totalCuboid is 0 and totalCone is 2, so the draw is between
    /// 2-top-1-middle-1-down and 2-top-2-down.
    /// </summary>
    private void SetUpDifficulty4()
    {
        string[] questionStringArray = currentQuestionClass.question.Split(',');
        string[] questionStringArray2 = RemoveBlankSpace(questionStringArray);



        //check cuboid and cone
        totalCuboid = CheckTotalCuboid(questionStringArray2);
        totalCone = CheckTotalCone(questionStringArray2);

        if (totalCuboid == 0)
        {
            if (totalCone > 1)
            {
                // Range(0, 2) yields 0 or 1.
                int randomInt = UnityEngine.Random.Range(0, 2);
                switch (randomInt)
                {
                    case 0:
                        diff4Shape2Top1Middle1DownQuestionScript.SetUpQuestion(questionStringArray2);
                        currentQuestionParent = diff4Shape2Top1Middle1DownParent;


                        answerDiff4Shape2Top1Middle1DownQuestionScript.SetUpQuestion(questionStringArray2);
                        answerQuestionParent = answerDiff4Shape2Top1Middle1DownParent;


                        break;

                    case 1:
                        diff4Shape2Top2DownQuestionScript.SetUpQuestion(questionStringArray2);
                        currentQuestionParent = diff4Shape2Top2DownParent;

                        answerDiff4Shape2Top2DownQuestionScript.SetUpQuestion(questionStringArray2);
                        answerQuestionParent = answerDiff4Shape2Top2DownParent;

                        break;

                }
            }
            else
            {
                // No cuboid and at most one cone: any of three layouts, drawn as 0, 1 or 2.
                int randomInt = UnityEngine.Random.Range(0, 3);
                switch (randomInt)
                {
                    case 0:
                        diff4Shape2Top1Middle1DownQuestionScript.SetUpQuestion(questionStringArray2);
                        currentQuestionParent = diff4Shape2Top1Middle1DownParent;


                        answerDiff4Shape2Top1Middle1DownQuestionScript.SetUpQuestion(questionStringArray2);
                        answerQuestionParent = answerDiff4Shape2Top1Middle1DownParent;


                        break;

                    case 1:
                        diff4Shape2Top2DownQuestionScript.SetUpQuestion(questionStringArray2);
                        currentQuestionParent = diff4Shape2Top2DownParent;

                        answerDiff4Shape2Top2DownQuestionScript.SetUpQuestion(questionStringArray2);
                        answerQuestionParent = answerDiff4Shape2Top2DownParent;

                        break;
                    case 2:
                        diff4ShapeTopDownStraightQuestionScript.SetUpQuestion(questionStringArray2);
                        currentQuestionParent = diff4ShapeTopDownStraightParent;


                        answerDiff4ShapeTopDownStraightQuestionScript.SetUpQuestion(questionStringArray2);
                        answerQuestionParent = answerDiff4ShapeTopDownStraightParent;

                        break;

                }

            }

        }
        else if (totalCuboid == 1)
        {
            // One cuboid with two or more cones takes a single fixed layout, with no random draw.
            if (totalCone > 1)
            {
                diff4Shape2Top1Middle1DownQuestionScript.SetUpQuestion(questionStringArray2);
                currentQuestionParent = diff4Shape2Top1Middle1DownParent;


                answerDiff4Shape2Top1Middle1DownQuestionScript.SetUpQuestion(questionStringArray2);
                answerQuestionParent = answerDiff4Shape2Top1Middle1DownParent;
            }
            else
            {
                // One cuboid and at most one cone: the rect layout takes the place of 2-top-2-down
                // among the three choices.
                int randomInt = UnityEngine.Random.Range(0, 3);
                switch (randomInt)
                {
                    case 0:
                        diff4Shape2Top1Middle1DownQuestionScript.SetUpQuestion(questionStringArray2);
                        currentQuestionParent = diff4Shape2Top1Middle1DownParent;


                        answerDiff4Shape2Top1Middle1DownQuestionScript.SetUpQuestion(questionStringArray2);
                        answerQuestionParent = answerDiff4Shape2Top1Middle1DownParent;

                        break;


                    case 1:
                        diff4ShapeTopDownRectQuestionScript.SetUpQuestion(questionStringArray2);
                        currentQuestionParent = diff4ShapeTopDownRectParent;

                        answerDiff4ShapeTopDownRectQuestionScript.SetUpQuestion(questionStringArray2);
                        answerQuestionParent = answerDiff4ShapeTopDownRectParent;

                        break;
                    case 2:
                        diff4ShapeTopDownStraightQuestionScript.SetUpQuestion(questionStringArray2);
                        currentQuestionParent = diff4ShapeTopDownStraightParent;


                        answerDiff4ShapeTopDownStraightQuestionScript.SetUpQuestion(questionStringArray2);
                        answerQuestionParent = answerDiff4ShapeTopDownStraightParent;
                        break;

                }
            }
        }
        else if (totalCuboid == 2)
        {
            // Two cuboids with two or more cones also take the fixed 2-top-1-middle-1-down layout.
            if (totalCone > 1)
            {
                diff4Shape2Top1Middle1DownQuestionScript.SetUpQuestion(questionStringArray2);
                currentQuestionParent = diff4Shape2Top1Middle1DownParent;


                answerDiff4Shape2Top1Middle1DownQuestionScript.SetUpQuestion(questionStringArray2);
                answerQuestionParent = answerDiff4Shape2Top1Middle1DownParent;
            }
            else
            {
                // Two cuboids and at most one cone: only two layouts can be drawn here.
                int randomInt = UnityEngine.Random.Range(0, 2);
                switch (randomInt)
                {
                    case 0:
                        diff4Shape2Top1Middle1DownQuestionScript.SetUpQuestion(questionStringArray2);
                        currentQuestionParent = diff4Shape2Top1Middle1DownParent;


                        answerDiff4Shape2Top1Middle1DownQuestionScript.SetUpQuestion(questionStringArray2);
                        answerQuestionParent = answerDiff4Shape2Top1Middle1DownParent;

                        break;


                    case 1:
                        diff4ShapeTopDownStraightQuestionScript.SetUpQuestion(questionStringArray2);
                        currentQuestionParent = diff4ShapeTopDownStraightParent;


                        answerDiff4ShapeTopDownStraightQuestionScript.SetUpQuestion(questionStringArray2);
                        answerQuestionParent = answerDiff4ShapeTopDownStraightParent;
                        break;

                }
            }
        }

        Debug.Log("set up diff 4 with totalCone: " + totalCone + ", totalCuboid; " + totalCuboid);
    }


    /// <summary>
    /// Five shapes. With no cuboid one of three layouts is drawn, with one cuboid its position in
    /// the list decides the layout, and with two cuboids the 2-left-3-right layout is used.
    /// </summary>
    private void SetUpDifficulty5()
    {
        string[] questionStringArray = currentQuestionClass.question.Split(',');
        string[] questionStringArray2 = RemoveBlankSpace(questionStringArray);



        //check cuboid and cone
        totalCuboid = CheckTotalCuboid(questionStringArray2);
        totalCone = CheckTotalCone(questionStringArray2);

        // For "Cylinder, Cube, Cube, Cone, Cylinder", totalCuboid is 0, so this random branch
        // runs.
        if (totalCuboid == 0)
        {

            //random
            int randomInt = UnityEngine.Random.Range(0, 3);
            switch (randomInt)
            {
                case 0:
                    diff5Shape2Left1Middle2RightQuestionScript.SetUpQuestion(questionStringArray2);
                    currentQuestionParent = diff5Shape2Left1Middle2RightParent;


                    answerDiff5Shape2Left1Middle2RightQuestionScript.SetUpQuestion(questionStringArray2);
                    answerQuestionParent = answerDiff5Shape2Left1Middle2RightParent;

                    break;


                case 1:
                    diff5Shape2Top1Middle2DownQuestionScript.SetUpQuestion(questionStringArray2);
                    currentQuestionParent = diff5Shape2Top1Middle2DownParent;


                    answerDiff5Shape2Top1Middle2DownQuestionScript.SetUpQuestion(questionStringArray2);
                    answerQuestionParent = answerDiff5Shape2Top1Middle2DownParent;

                    break;
                case 2:
                    diff5Shape2Top2Middle1DownQuestionScript.SetUpQuestion(questionStringArray2);
                    currentQuestionParent = diff5Shape2Top2Middle1DownParent;


                    answerDiff5Shape2Top2Middle1DownQuestionScript.SetUpQuestion(questionStringArray2);
                    answerQuestionParent = answerDiff5Shape2Top2Middle1DownParent;

                    break;

            }
        }
        else if (totalCuboid == 1)
        {
            // Index 2 is the third name and index 4 the fifth. A single cuboid in any other
            // position only logs, and no layout is chosen.
            if (questionStringArray2[2] == "Cuboid")
            {
                diff5Shape2Top1Middle2DownQuestionScript.SetUpQuestion(questionStringArray2);
                currentQuestionParent = diff5Shape2Top1Middle2DownParent;


                answerDiff5Shape2Top1Middle2DownQuestionScript.SetUpQuestion(questionStringArray2);
                answerQuestionParent = answerDiff5Shape2Top1Middle2DownParent;
            }
            else if (questionStringArray2[4] == "Cuboid")
            {
                diff5Shape2Top2Middle1DownQuestionScript.SetUpQuestion(questionStringArray2);
                currentQuestionParent = diff5Shape2Top2Middle1DownParent;


                answerDiff5Shape2Top2Middle1DownQuestionScript.SetUpQuestion(questionStringArray2);
                answerQuestionParent = answerDiff5Shape2Top2Middle1DownParent;
            }
            else
            {
                Debug.Log("error in set up question 1 cuboid");
            }
        }
        else if (totalCuboid == 2)
        {
            diff5Shape2Left3RightQuestionScript.SetUpQuestion(questionStringArray2);
            currentQuestionParent = diff5Shape2Left3RightParent;


            answerDiff5Shape2Left3RightQuestionScript.SetUpQuestion(questionStringArray2);
            answerQuestionParent = answerDiff5Shape2Left3RightParent;
        }

        Debug.Log("set up diff 5 with totalCone: " + totalCone + ", totalCuboid; " + totalCuboid);
    }



    #endregion functions

    #region reset functions

    //reset state
    private void OffAllQuestionParent()
    {
        // Deactivates all fourteen question layouts, so only the one setup chooses next is shown.
        diff1ShapeParent.SetActive(false);
        diff2ShapeTopDownRectParent.SetActive(false);
        diff2ShapeTopDownStraightParent.SetActive(false);
        diff3Shape2Top1RectParent.SetActive(false);
        diff3ShapeTopDownRectParent.SetActive(false);
        diff3ShapeTopDownStraightParent.SetActive(false);
        diff4Shape2Top1Middle1DownParent.SetActive(false);
        diff4Shape2Top2DownParent.SetActive(false);
        diff4ShapeTopDownRectParent.SetActive(false);
        diff4ShapeTopDownStraightParent.SetActive(false);
        diff5Shape2Left1Middle2RightParent.SetActive(false);
        diff5Shape2Left3RightParent.SetActive(false);
        diff5Shape2Top1Middle2DownParent.SetActive(false);
        diff5Shape2Top2Middle1DownParent.SetActive(false);
    }

    private void OffAllAnswerParent()
    {
        // Same for the fourteen answer layouts.
        answerDiff1ShapeParent.SetActive(false);
        answerDiff2ShapeTopDownRectParent.SetActive(false);
        answerDiff2ShapeTopDownStraightParent.SetActive(false);
        answerDiff3Shape2Top1RectParent.SetActive(false);
        answerDiff3ShapeTopDownRectParent.SetActive(false);
        answerDiff3ShapeTopDownStraightParent.SetActive(false);
        answerDiff4Shape2Top1Middle1DownParent.SetActive(false);
        answerDiff4Shape2Top2DownParent.SetActive(false);
        answerDiff4ShapeTopDownRectParent.SetActive(false);
        answerDiff4ShapeTopDownStraightParent.SetActive(false);
        answerDiff5Shape2Left1Middle2RightParent.SetActive(false);
        answerDiff5Shape2Left3RightParent.SetActive(false);
        answerDiff5Shape2Top1Middle2DownParent.SetActive(false);
        answerDiff5Shape2Top2Middle1DownParent.SetActive(false);
    }
    /// <summary>
    /// Runs at the start of every InitializeQuestion. It clears the answer text, hides every
    /// layout, nulls both parent references, zeroes the shape counts, flattens the hologram,
    /// restores the black cover, and hides the proxy, the 3D camera and both particles. The reveal
    /// coroutine later undoes the cover and hologram parts.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        generatedQuestionString = string.Empty;

        OffAllQuestionParent();
        OffAllAnswerParent();

        // Nulled here, so Update's pause check leaves layouts alone until setup picks new ones.
        currentQuestionParent = null;
        answerQuestionParent = null;

        totalCone = 0;
        totalCube = 0;
        totalCuboid = 0;
        totalCylinder = 0;

        hologramSpriteObject.transform.localScale = new Vector3(1f, 0f, 1f);
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        draggedShapeObject.SetActive(false);
        shape3dCamera.SetActive(false);

        correctParticle.SetActive(false);
        wrongParticle.SetActive(false);
    }

    /// <summary>
    /// Clears the player's placements on the active layout without changing which layout is shown.
    /// The counts are refilled by the next SetUpDifficulty call.
    /// </summary>
    private void ResetQuestion()
    {
        currentQuestionParent.GetComponent<P22_QuestionScript_315_AL>().ResetQuestion();

        totalCone = 0;
        totalCube = 0;
        totalCuboid = 0;
        totalCylinder = 0;

    }

    /// <summary>
    /// Like ResetQuestion, but it also clears the answer text and shows the buttons again so
    /// another answer can be built.
    /// </summary>
    private void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;

        currentQuestionParent.GetComponent<P22_QuestionScript_315_AL>().ResetQuestion();

        totalCone = 0;
        totalCube = 0;
        totalCuboid = 0;
        totalCylinder = 0;

        OnOffButtons(true);

    }

    /// <summary>
    /// Tweens the submit and four shape buttons to full or zero scale over 0.1 s. Hiding works by
    /// scale only, so the objects stay active.
    /// </summary>
    private void OnOffButtons(bool in_isOn)
    {
        if(in_isOn)
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
            TweenScale.Begin(coneButtonObject, 0.1f, Vector3.one);
            TweenScale.Begin(cubeButtonObject, 0.1f, Vector3.one);
            TweenScale.Begin(cuboidButtonObject, 0.1f, Vector3.one);
            TweenScale.Begin(cylinderButtonObject, 0.1f, Vector3.one);
        }
        else
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(coneButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(cubeButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(cuboidButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(cylinderButtonObject, 0.1f, Vector3.zero);
        }
    }
    #endregion


    #region helper functions
    /// <summary>
    /// Normal mode parses the player's difficulty string, adaptive mode asks the manager, and any
    /// other mode gets 1. int.Parse throws on a non-numeric string. The result chooses the layout
    /// family, the tutorial dummy question and the hint hand.
    /// </summary>
    private int ReturnCurrentDifficulty()
    {
        if(GameSetting.IsNormalGameMode())
        {
            return int.Parse(GetPlayerCurrentDifficulty());
        }
        else if(GameSetting.IsAdaptiveLearningMode())
        {
            return AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
        }
        else
        {
            return 1;
        }

        
    }
    #endregion helper functions

    #region IENumerator

    /// <summary>
    /// Marks the tutorial, keeps the cover shown and, after 0.1 s, builds the tutorial question.
    /// </summary>
    private IEnumerator StartInteractiveTutorialAnimation()
    {
        isInteractiveTutorial = true;

        blackCoverSpriteObject.SetActive(true);

        yield return new WaitForSeconds(0.1f);
        InitializeQuestion();
    }

    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        yield return new WaitForSeconds(0.2f);
    }


    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        yield return new WaitForSeconds(0.1f);
        
    }


    /// <summary>
    /// Reveal sequence of a real question, 2.2 s of waits in all. After 0.2 s the black cover
    /// shrinks over 0.3 s; 0.5 s later the hologram bounces up over 0.5 s; after 1 s the 3D camera
    /// turns on and both layouts are put on screen; 0.5 s later the buttons appear, the adaptive
    /// manager is told the question is ready and the hint animations start.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        yield return new WaitForSeconds(0.2f);


        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);

        TweenScale.Begin(hologramSpriteObject, 0.5f, Vector3.one).method = UITweener.Method.BounceIn;

        yield return new WaitForSeconds(1f);
        shape3dCamera.SetActive(true);
        // Uses both parents set by setup before this coroutine started.
        currentQuestionParent.GetComponent<P22_QuestionScript_315_AL>().PutQuestionInScreen();
        answerQuestionParent.GetComponent<P22_QuestionScript_315_AL>().PutQuestionInScreen();
        sfxAudioSource.PlayOneShot(shapeOnScreenAudio);

        yield return new WaitForSeconds(0.5f);

        OnOffButtons(true);

        // Readiness is reported only after the buttons are shown.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);

        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(),true);
    }

    


    /// <summary>
    /// Plays feedback, records the answer and advances. On a correct answer, particles, the layout
    /// shrinking, the reaction and the win sound precede raising the correct count. On a wrong
    /// answer, the reaction and lose sound are followed by the answer layout showing the expected
    /// shapes in a panel for 3 s. In normal mode a correct answer reaches the score update after
    /// 0.5+0.5+1.5+1.5+0.3+1.5+0.5+0.3+0.5 = 7.1 s, and a wrong one after 10.1 s.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + userAnswerString);

        // Built before the waits and filled in stages: the correct flag in the result branch, the
        // question id and answer text after the delays.
        JsonAnswer userAnswer = new JsonAnswer();


        yield return new WaitForSeconds(0.5f);

        if (isCorrect)
        {

            correctParticle.SetActive(true);
            correctParticle.GetComponent<ParticleSystem>().Play();

            TweenScale.Begin(currentQuestionParent, 0.2f, Vector3.zero);

            sfxAudioSource.PlayOneShot(correctShapeAudio);
         
            yield return new WaitForSeconds(0.5f);
            childrenParent.SetActive(true);

            childrentParentAnimator.Play("GettingCorrect", -1, 0f);
            sfxAudioSource.PlayOneShot(happyAudio);

            yield return new WaitForSeconds(1.5f);

            GetSoundManager().PlaySoundEffect(winningSoundClip);

            IncreaseUserCorrectCount();
            // correct is stored as the string "1" or "0", not as a bool.
            userAnswer.correct = "1";
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);

        }
        else
        {
            wrongParticle.SetActive(true);
            wrongParticle.GetComponent<ParticleSystem>().Play();

            sfxAudioSource.PlayOneShot(wrongShapeAudio);

            TweenScale.Begin(currentQuestionParent, 0.2f, Vector3.zero);

            yield return new WaitForSeconds(0.5f);

            childrenParent.SetActive(true);
            childrentParentAnimator.Play("GettingWrong", -1, 0f);
            sfxAudioSource.PlayOneShot(booAudio);
            yield return new WaitForSeconds(1.5f);

            GetSoundManager().PlaySoundEffect(losingSoundClip);
            userAnswer.correct = "0";
            ShowWrong();
            yield return new WaitForSeconds(1.5f);

            // The answer layout received the same shape list at setup, so it can display the
            // expected arrangement here.
            answerQuestionParent.GetComponent<P22_QuestionScript_315_AL>().ShowCorrectShape();
            answerDisplayScript.PlayCorrectPanelIn();

            yield return new WaitForSeconds(3f);

            answerDisplayScript.PlayCorrectPanelOut();

        }
        yield return new WaitForSeconds(0.3f);




        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Polls once per frame until the adaptive feedback controller stops animating, so this
            // delay has no fixed length.
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }



        yield return new WaitForSeconds(0.5f);
        // currentQuestionClass is still the submitted question, because nothing calls
        // InitializeQuestion until after this point.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);

        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);


        yield return new WaitForSeconds(0.3f);
        // In adaptive mode the coroutine ends after the progress bar update; only normal mode goes
        // on to score and advance.
        ownQuestionIndex++;
        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        if(GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);

            //check if got wrong then lose the game
            if (isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                // Reached only in the accuracy game type after a wrong answer: the correct count
                // is zeroed and the game ends. Every other case goes to NextQuestion.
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
    #endregion
}
