/*
 * Runs one hexagon equation puzzle round. Seven pieces with IDs 1 to 7 are laid out so that a
 * question's symbols follow a path through the links of a hexagon graph, and the player chains
 * linked pieces to spell an equation that must balance. Question data comes from deserialized
 * JSON, or from five built-in questions for the tutorial. SetUpQuestionDetail places the symbols,
 * RegisterNewPiece grows or shrinks the player's chain, and a pointer release in Update after the
 * last piece calls OnAnswerSubmitted, which scores the string with FormingUserEquation and
 * Evaluate. Coroutines then play the feedback, record the answer and, in normal mode, move on or
 * end the game. The flags isGaming, isOffGame and isCountingTimer are shared by Update,
 * FixedUpdate and the coroutines, and decide when input is taken and when the timer runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.XPath;
using System.IO;

using Newtonsoft.Json;

/// <summary>
/// Overrides the hook methods of GameManager_ZapZapMath and adds the hexagon board, pointer input
/// and the ore and amber feedback for this puzzle.
/// </summary>
public class P08_GameManager_119_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Root of the question JSON; every question lookup in this class reads the payload under data.
    /// </summary>
    public class JsonResponse_P119 : JsonResponse
    {
        public ResponseData_P119 data {get;set;}
    }

    /// <summary>
    /// Holds the flat question list used in normal mode and, in all_questions, the sets grouped by
    /// difficulty that adaptive learning mode reads.
    /// </summary>
    public class ResponseData_P119 : ResponseData
    {
        public List<ResponseQuestion_P119> questions {get;set;}
        public List<ResponseQuestion_P119_Question> all_questions {get;set;}
    }

    /// <summary>
    /// One difficulty group. Its difficulty is stored as text and must parse as an int, because
    /// DeserializeObjectFromJson passes it to int.Parse and GetQuestions matches it against a level
    /// number turned into text.
    /// </summary>
    public class ResponseQuestion_P119_Question
    {
        public string difficulty {get;set;}
        public List<ResponseQuestion_P119> questions {get;set;}
    }

    /// <summary>
    /// One puzzle. param_1 to param_7 are the symbols in path order, and param_6 and param_7 are
    /// string.Empty for shorter equations. hexagon_path is a one-letter code that
    /// ReturnHexagonArrangement turns into the order of piece IDs the symbols are placed along.
    /// </summary>
    public class ResponseQuestion_P119 : ResponseQuestion
    {
        public string param_1 {get;set;}
        public string param_2 {get;set;}
        public string param_3 {get;set;}
        public string param_4 {get;set;}
        public string param_5 {get;set;}
        public string param_6 {get;set;}
        public string param_7 {get;set;}
        public string hexagon_path {get;set;}
    }

    /// <summary>
    /// Deserialized question data. It stays null until DeserializeObjectFromJson runs, so the
    /// normal and adaptive lookups depend on that call coming first.
    /// </summary>
    JsonResponse_P119 questionData;
    /// <summary>
    /// The five built-in questions, built by GenerateDummyQuestions in OnStart and indexed by
    /// GetCurrentQuestionIndex during the tutorial.
    /// </summary>
    List<ResponseQuestion_P119> dummyQuestionList;
    /// <summary>
    /// The question now on the board. SetUpQuestionDetail reads its symbols, and the submit
    /// coroutine takes its id for the recorded answer.
    /// </summary>
    ResponseQuestion_P119 currentQuestionClass = new ResponseQuestion_P119();
    ResponseQuestion_P119 dummyQuestion1 = new ResponseQuestion_P119();
    ResponseQuestion_P119 dummyQuestion2 = new ResponseQuestion_P119();
    ResponseQuestion_P119 dummyQuestion3 = new ResponseQuestion_P119();
    ResponseQuestion_P119 dummyQuestion4 = new ResponseQuestion_P119();
    ResponseQuestion_P119 dummyQuestion5 = new ResponseQuestion_P119();

    /// <summary>
    /// Pieces the player has linked, in order; the last element is the one the next piece must be
    /// adjacent to. Its length equals userEquationIndex after each registration, backtrack or
    /// reset.
    /// </summary>
    public List<GameObject> registeredPieceList = new List<GameObject>();
    /// <summary>
    /// Slot i holds the piece whose ID is i + 1 (set in OnStart), so an ID from an arrangement
    /// becomes an index by subtracting one. The script and label arrays below use the same slots.
    /// </summary>
    public GameObject[] hexagonPiecesArray = new GameObject[7];
    P08_PiecesScript_119_AL[] hexagonPiecesScriptArray = new P08_PiecesScript_119_AL[7];
    UILabel[] hexagonPiecesLabelClassArray = new UILabel[7];
    /// <summary>
    /// The answer board, used to replay the expected path after a wrong answer; its slots line up
    /// with hexagonPiecesArray.
    /// </summary>
    public GameObject[] answerHexagonPiecesArray = new GameObject[7];
    public UILabel[] answerPiecesLabelClassArray = new UILabel[7];

    /// <summary>
    /// FixedUpdate only counts the timer down while this panel's x scale is 0.2 or less.
    /// </summary>
    public GameObject animatorPanel;
    public bool isInteractiveTutorial;
    public bool isCorrect;
    public int currentQuestionId;
    public bool isTutorialAnswered;
    /// <summary>
    /// Counts answered questions; OnStart resets it and the submit coroutine increases it after
    /// each answer.
    /// </summary>
    int ownQuestionIndex;
    public int userTotalCorrectCount;
    public string userAnswerString;
    
    /// <summary>
    /// isGaming together with a cleared isOffGame lets a pointer release in Update reset or submit
    /// the chain. isOffGame is raised as soon as a full chain is released, so the same chain cannot
    /// be submitted twice. isEndGame marks that the timer ran out.
    /// </summary>
    public bool isGaming;
    public bool isOffGame;
    public bool isEndGame;
    /// <summary>
    /// When set and the current difficulty is 5, RegisterNewPiece wraps the first three values of
    /// the player's string in parentheses.
    /// </summary>
    public bool isHexcavationX;
    public bool isCountingTimer;

    /// <summary>
    /// Either flag keeps undraggableObject visible and following the pointer in Update.
    /// isPressingScreen comes from the mouse or from OnPressingScreen and OnReleaseScreen;
    /// isTouchingScreen comes from the first touch.
    /// </summary>
    public bool isPressingScreen;
    public bool isTouchingScreen;
    
    public Vector3 mousePosition;
    public GameObject userEquationLabelObject;
    public GameObject questionCountLabelObject;
    public GameObject displayAnswerLabelObject;

    /// <summary>
    /// Seconds left for the current question. It is refilled to timerPerLvl before each question
    /// and shown as the fill fraction of timerRoundSpriteObject.
    /// </summary>
    public float gameTimeCountdown;
    public float timerPerLvl;
    public GameObject timerRoundSpriteObject;
    string currentUserEquationString;
    /// <summary>
    /// Number of pieces linked so far, which is also the next write position in userEquationArray.
    /// When it reaches totalPiecesAvailable (5, 6 or 7), a pointer release submits the chain.
    /// </summary>
    public int userEquationIndex;
    public int totalPiecesAvailable;
    public string[] userEquationArray;
    /// <summary>
    /// Piece IDs in path order for the current question, from ReturnHexagonArrangement. They place
    /// the labels and drive the replay of the expected path after a wrong answer.
    /// </summary>
    public int[] generatedArrangementArray;

    /// <summary>
    /// Line objects for the twelve links of the hexagon graph. Each name gives the two piece IDs it
    /// joins, which are the pairs CheckIsLinkable accepts.
    /// </summary>
    [Header("Question Objects")]
    public GameObject hexagonObjectParent;
    public GameObject undraggableObject;
    public GameObject link12LineObject;
    public GameObject link13LineObject;
    public GameObject link14LineObject;
    public GameObject link23LineObject;
    public GameObject link25LineObject;
    public GameObject link34LineObject;
    public GameObject link35LineObject;
    public GameObject link36LineObject;
    public GameObject link37LineObject;
    public GameObject link47LineObject;
    public GameObject link56LineObject;
    public GameObject link67LineObject;

    /// <summary>
    /// Copies of the link lines on the answer board, shown one by one when the expected path is
    /// replayed.
    /// </summary>
    [Header("Answer Objects")]
    public CorrectAnswerDisplay answerDisplayScript;
    public UILabel answerLabelClass;
    public GameObject answerLink12LineObject;
    public GameObject answerLink13LineObject;
    public GameObject answerLink14LineObject;
    public GameObject answerLink23LineObject;
    public GameObject answerLink25LineObject;
    public GameObject answerLink34LineObject;
    public GameObject answerLink35LineObject;
    public GameObject answerLink36LineObject;
    public GameObject answerLink37LineObject;
    public GameObject answerLink47LineObject;
    public GameObject answerLink56LineObject;
    public GameObject answerLink67LineObject;

    [Header("Other Objects")]
    public GameObject backgroundEarth;
    public GameObject backgroundSpotPrefab;
    /// <summary>
    /// Number of background spots that GenerateRandomBackgroundSpot creates once, in OnStart.
    /// </summary>
    int totalBackgroundSpot = 30;

    /// <summary>
    /// Each fossil is put on a distinct point from fossilInitialPointArray, so fossilObjectArray
    /// must not be longer than fossilInitialPointArray, or the placement loop in
    /// ResetBackgroundDecoration cannot finish.
    /// </summary>
    public GameObject[] fossilObjectArray = new GameObject[4];
    public GameObject[] fossilInitialPointArray = new GameObject[9];
    public GameObject[] amberOreObjectArray = new GameObject[3];
    public GameObject[] smallStoneObjectArray = new GameObject[3];
    public GameObject[] amberObjectArray = new GameObject[5];
    int randomFossilArrangementID;
    /// <summary>
    /// Picked in ResetBackgroundDecoration; they choose which ore and which amber appear for the
    /// current question.
    /// </summary>
    int randomAmberOreID;
    int randomAmberID;
    public GameObject lightGlowObject;
    public GameObject lightRayParentObject;
    /// <summary>
    /// Set when a correct answer shows the light rays; while it is true, FixedUpdate rotates the
    /// rays and the stones every step.
    /// </summary>
    bool isRotatingLightRay;
    bool isRunningFeedbackAnimation;
    /// <summary>
    /// Set when the timer runs out. OnAnswerSubmitted then replaces the player's string with one
    /// that cannot balance, so the question is scored wrong.
    /// </summary>
    bool isJumpToResult;
    /// <summary>
    /// The expected equation text (param_1 to param_7 joined), shown on the answer panel after a
    /// wrong answer.
    /// </summary>
    string displayedAnswerString;

    public GameObject preMotionHand;
    /// <summary>
    /// Seconds counted while the mouse button is not held and the hint countdown runs. FixedUpdate
    /// shows the hand after 5 s at difficulty 1 and after 10 s at other difficulties.
    /// </summary>
    public float handTimer;
    public bool isHandCountdowing;

    public AudioClip rockExplosionAudio;
    public AudioClip amberAppearedAudio;
    public AudioClip timeTickAudio;
    /// <summary>
    /// PlayHexagonPiecesSound indexes both arrays by chain position, so each needs an entry for
    /// every position up to totalPiecesAvailable - 1. The last piece of a chain plays the final
    /// musical clip instead.
    /// </summary>
    public AudioClip[] hexagonPiecesMusicalAudio;
    public AudioClip[] hexagonPiecesTickAudio;
    public AudioSource timeTickAudioSource;
    public AudioSource sfxAudioSource;

    /// <summary>
    /// Full-screen cover. OnStart sets it to scale one, and OnClickGameButton or the start of a
    /// real question shrinks it to zero.
    /// </summary>
    public GameObject blackCoverSpriteObject;
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;
    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    /// <summary>
    /// Parses the whole question payload. In adaptive mode it also tells the manager how many
    /// questions each difficulty holds; for example, groups "1" with 8 questions and "2" with 6
    /// become {1: 8, 2: 6}. int.Parse throws on a non-numeric difficulty, and Dictionary.Add throws
    /// when two groups share one.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P119>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            Dictionary<int, int> totalQuestionSetPerDifficulty = new Dictionary<int, int>();

            int rangeCount = questionData.data.all_questions.Count;
            for (int i = 0; i < rangeCount; i++)
            {
                totalQuestionSetPerDifficulty.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionSetPerDifficulty);
        }
    }

    /// <summary>
    /// Linear search for the group whose difficulty text equals the argument exactly, so "1" does
    /// not match "01". Returns null when no group matches.
    /// </summary>
    List<ResponseQuestion_P119> GetQuestions(string difficulty)
    {
        int rangeCount = questionData.data.all_questions.Count;

        for (int i = 0; i < rangeCount; i++)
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
    /// Picks the question source. Outside the tutorial with useDummyData false, normal mode indexes
    /// the flat list by the base index, and adaptive mode takes the manager's difficulty group and
    /// its own index. The tutorial, useDummyData true, or any other mode reads the built-in list,
    /// which has five entries, so its index must stay below five.
    /// </summary>
    protected ResponseQuestion_P119 GetCurrentQuestion()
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
                    int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    // The level is turned into text to match the string difficulty of the JSON
                    // groups.
                    List<ResponseQuestion_P119> questions = GetQuestions(currentDifficultyLevel.ToString());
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
    /// Resets round state before any question. It gives each piece its ID and caches its label,
    /// turns piece colliders off so no input is taken until a transition animation enables them,
    /// shows the cover, and builds the built-in questions the tutorial reads.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        this.GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        isInteractiveTutorial = false;
        isCorrect = false;
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();
        GenerateRandomBackgroundSpot();

        isPressingScreen = false;
        isTouchingScreen = false;
        isGaming = false;
        isOffGame = true;
        isRotatingLightRay = false;

        for (int i = 0; i < hexagonPiecesArray.Length; i++)
        {
            hexagonPiecesScriptArray[i] = hexagonPiecesArray[i].GetComponent<P08_PiecesScript_119_AL>();
            // IDs start at 1 because CheckIsLinkable, the link lines and ReturnHexagonArrangement
            // all number the pieces 1 to 7.
            hexagonPiecesScriptArray[i].piecesID = i + 1;
            hexagonPiecesLabelClassArray[i] = hexagonPiecesArray[i].GetComponentInChildren<UILabel>();
        }

        OnOffHexagonPiecesCollider(false);
        userTotalCorrectCount = 0;
        gameTimeCountdown = timerPerLvl;
        isCountingTimer = false;

        isRunningFeedbackAnimation = false;
        isJumpToResult = false;

        // Mode 0 hides the hint hand and stops its countdown.
        SetUpPreMotionHand(0);
        ownQuestionIndex = 0;
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        GenerateDummyQuestions();

        Debug.Log("on start() now");
    }

    /// <summary>
    /// In adaptive mode the manager drives question flow, so both its first-question callback and
    /// its replay callback lead to InitializeQuestion.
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

    /// <summary>
    /// Stops input, the countdown and the ticking loop, so nothing keeps running after the game
    /// ends.
    /// </summary>
    protected override void OnGameEnded()
    {
        isGaming = false;
        isCountingTimer = false;
        timeTickAudioSource.Stop();
    }

    /// <summary>
    /// Clears the previous question first, because SetUpQuestionDetail hides unused pieces and
    /// writes labels that would otherwise carry over. Tutorial status then loads a built-in
    /// question, whose transition runs no timer. Game-started status loads a real question behind
    /// the cover animation. Any other status only resets the board.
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

    /// <summary>
    /// Single entry point for a submission, whether from a completed chain in Update, the timeout
    /// in FixedUpdate or the submit button. It stops the timer, hint and ticking before scoring, so
    /// the countdown cannot trigger a second submission during the feedback.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        isCountingTimer = false;
        isRunningFeedbackAnimation = true;
        SetUpPreMotionHand(0);
        timeTickAudioSource.Stop();

        // "1+1=0" gives 2 on the left and 0 on the right, so a timed-out question is always scored
        // wrong.
        if (isJumpToResult)
        {
            currentUserEquationString = "1+1=0";
        }

        // FormingUserEquation also hides the player's link lines.
        isCorrect = FormingUserEquation();
        userAnswerString = currentUserEquationString;

        Debug.Log("check user answer: " + userAnswerString);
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

    /// <summary>
    /// Tutorial feedback only waits; that coroutine records no answer and does not advance.
    /// </summary>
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
    /// Builds five fixed questions with difficulties 1 to 5. The first two use five symbols
    /// (param_6 and param_7 empty) and the last three use seven. For example, question 1 with path
    /// "n" places 7, -, 1, =, 6 on pieces 1, 4, 7, 6 and 3, and hides pieces 2 and 5.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        // A new list is made on each call, while the same five question objects are overwritten
        // and added again.
        dummyQuestionList = new List<ResponseQuestion_P119>();

        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.param_1 = "7";
        dummyQuestion1.param_2 = "-";
        dummyQuestion1.param_3 = "1";
        dummyQuestion1.param_4 = "=";
        dummyQuestion1.param_5 = "6";
        dummyQuestion1.param_6 = string.Empty;
        dummyQuestion1.param_7 = string.Empty;
        dummyQuestion1.hexagon_path = "n";

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.param_1 = "8";
        dummyQuestion2.param_2 = "+";
        dummyQuestion2.param_3 = "4";
        dummyQuestion2.param_4 = "=";
        dummyQuestion2.param_5 = "12";
        dummyQuestion2.param_6 = string.Empty;
        dummyQuestion2.param_7 = string.Empty;
        dummyQuestion2.hexagon_path = "m";

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.param_1 = "2";
        dummyQuestion3.param_2 = "+";
        dummyQuestion3.param_3 = "2";
        dummyQuestion3.param_4 = "+";
        dummyQuestion3.param_5 = "3";
        dummyQuestion3.param_6 = "=";
        dummyQuestion3.param_7 = "7";
        dummyQuestion3.hexagon_path = "l";

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.param_1 = "9";
        dummyQuestion4.param_2 = "-";
        dummyQuestion4.param_3 = "2";
        dummyQuestion4.param_4 = "-";
        dummyQuestion4.param_5 = "5";
        dummyQuestion4.param_6 = "=";
        dummyQuestion4.param_7 = "2";
        dummyQuestion4.hexagon_path = "c";

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.param_1 = "9";
        dummyQuestion5.param_2 = "+";
        dummyQuestion5.param_3 = "9";
        dummyQuestion5.param_4 = "-";
        dummyQuestion5.param_5 = "9";
        dummyQuestion5.param_6 = "=";
        dummyQuestion5.param_7 = "9";
        dummyQuestion5.hexagon_path = "e";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    /// <summary>
    /// Turns pointer input into chain control each frame. A release with fewer pieces than the
    /// equation needs throws the chain away and restarts the hint countdown. A release with exactly
    /// totalPiecesAvailable pieces locks the board and submits. Touch and mouse are handled by two
    /// blocks that follow the same rules.
    /// </summary>
    void Update()
    {
        if (Input.touchCount > 0)
        {
            // Only the first touch is read.
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                isTouchingScreen = true;
            }

            if (Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                undraggableObject.SetActive(false);

                if (isGaming && !isOffGame)
                {
                    if (userEquationIndex < totalPiecesAvailable)
                    {
                        Debug.Log("Reseting equation!!");

                        // Releasing early discards the whole chain rather than keeping a partial
                        // one.
                        ResetAnswerEquation();
                        SetUpPreMotionHand(2);
                    }
                    else if (userEquationIndex == totalPiecesAvailable)
                    {
                        Debug.Log("Equation finished!!" + currentUserEquationString);

                        // Raising isOffGame and disabling the colliders stop further pieces, or a
                        // second release, from changing the submitted chain.
                        isOffGame = true;
                        OnOffHexagonPiecesCollider(false);

                        if (!isEndGame)
                        {
                            OnAnswerSubmitted();
                        }
                    }
                }

                isTouchingScreen = false;
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            isPressingScreen = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            undraggableObject.SetActive(false);

            if (isGaming && !isOffGame)
            {
                if (userEquationIndex < totalPiecesAvailable)
                {
                    Debug.Log("Reseting equation!!");

                    ResetAnswerEquation();
                    SetUpPreMotionHand(2);
                }
                else if (userEquationIndex == totalPiecesAvailable)
                {
                    Debug.Log("Equation finished!!" + currentUserEquationString);

                    isOffGame = true;
                    OnOffHexagonPiecesCollider(false);

                    if (!isEndGame)
                    {
                        OnAnswerSubmitted();
                    }
                }
            }

            isPressingScreen = false;
        }

        // While the pointer is held, undraggableObject follows it; the position comes from
        // Input.mousePosition converted through the NGUI UI camera.
        if (isPressingScreen || isTouchingScreen)
        {
            undraggableObject.SetActive(true);
            mousePosition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            undraggableObject.transform.position = mousePosition;
        }
    }

    /// <summary>
    /// Runs the question timer and the hint-hand countdown at the fixed step, and keeps the
    /// correct-answer rays turning. Inside FixedUpdate, Time.deltaTime returns the fixed step
    /// length.
    /// </summary>
    void FixedUpdate()
    {
        if (isGaming && isCountingTimer)
        {
            // Countdowning and feedback
            if (animatorPanel.transform.localScale.x <= 0.2f)
            {
                // The fill is the remaining fraction; with timerPerLvl 60 and 15 seconds left, the
                // ring shows 0.25.
                gameTimeCountdown -= Time.deltaTime;
                float updatedFillAmount = gameTimeCountdown / timerPerLvl;
                timerRoundSpriteObject.GetComponent<UI2DSprite>().fillAmount = updatedFillAmount;

                // Below 10 seconds the ring's colour tween is enabled; it is turned off again at
                // timeout and before the next question.
                if (gameTimeCountdown < 10)
                {
                    timerRoundSpriteObject.GetComponent<TweenColor>().enabled = true;
                }

                // Timeout closes the board, marks the game ended and submits with isJumpToResult,
                // which OnAnswerSubmitted turns into a wrong answer. OnAnswerSubmitted also clears
                // isCountingTimer, so this branch runs only once per question.
                if (gameTimeCountdown < 0)
                {
                    isGaming = false;
                    isOffGame = true;
                    isEndGame = true;
                    timeTickAudioSource.Stop();
                    timerRoundSpriteObject.GetComponent<TweenColor>().enabled = false;

                    Debug.Log("finished time");
                    isJumpToResult = true;

                    OnAnswerSubmitted();
                }

                // Manualy hand tutorial
                if (isHandCountdowing)
                {
                    // The hint timer only grows while the mouse button is not held, and pressing
                    // does not reset it; SetUpPreMotionHand modes 1 and 2 do.
                    if (!(Input.GetMouseButton(0)))
                    {
                        handTimer += Time.deltaTime;
                    }

                    // The difficulty is compared as text, so the 5 s threshold applies only to
                    // difficulty "1". Mode 1 shows the hand and stops this countdown until mode 2
                    // restarts it.
                    if ((handTimer >= 5 && GetPlayerCurrentDifficulty() == "1") || (handTimer >= 10 && GetPlayerCurrentDifficulty() != "1"))
                    {
                        SetUpPreMotionHand(1);
                    }
                }
            }
        }

        // Running ray feedback
        if (isRotatingLightRay)
        {
            // Rotation is applied per fixed step: 0.5 degrees for the rays, with the stones
            // turning slowly in opposite directions.
            lightRayParentObject.transform.Rotate(0, 0, 0.5f);
            smallStoneObjectArray[0].transform.Rotate(0, 0, -0.1f);
            smallStoneObjectArray[1].transform.Rotate(0, 0, 0.1f);
            smallStoneObjectArray[2].transform.Rotate(0, 0, 0.1f);
        }
    }

    /// <summary>
    /// Submits the current chain directly, without the completeness check that Update makes.
    /// </summary>
    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }

    /// <summary>
    /// Only clears userAnswerString; the chain, labels and colliders stay as they are.
    /// </summary>
    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        ResetQuestion();
    }

    public void OnPressingScreen()
    {
        isPressingScreen = true;
    }

    public void OnReleaseScreen()
    {
        isPressingScreen = false;
    }

    /// <summary>
    /// Shrinks the start cover to zero over 0.1 s.
    /// </summary>
    public void OnClickGameButton()
    {
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.zero);
    }

    /// <summary>
    /// Packs seven IDs into an array in argument order, so that ReturnHexagonArrangement can write
    /// each path on one line.
    /// </summary>
    public int[] GenerateSevenPiecesHexagonArray(int in_num1, int in_num2, int in_num3, int in_num4, int in_num5, int in_num6, int in_num7)
    {
        int[] returnArray = new int[7];

        returnArray[0] = in_num1;
        returnArray[1] = in_num2;
        returnArray[2] = in_num3;
        returnArray[3] = in_num4;
        returnArray[4] = in_num5;
        returnArray[5] = in_num6;
        returnArray[6] = in_num7;

        return returnArray;
    }

    /// <summary>
    /// Maps a path code "a" to "p" to an order of piece IDs. Every case starts at piece 1, uses
    /// each ID 1 to 7 once, and each pair of neighbours passes CheckIsLinkable, so the symbols laid
    /// along it can always be spelled by a legal chain. Five- or six-symbol questions use only the
    /// first five or six IDs. An unknown code only logs, and the array keeps 0 in every element.
    /// </summary>
    public int[] ReturnHexagonArrangement(string in_code)
    {
        int[] returnArray = new int[7];

        switch (in_code)
        {
            case "a":
                returnArray = GenerateSevenPiecesHexagonArray(1, 2, 3, 4, 7, 6, 5);
                break;
            case "b":
                returnArray = GenerateSevenPiecesHexagonArray(1, 2, 3, 5, 6, 7, 4);
                break;
            case "c":
                returnArray = GenerateSevenPiecesHexagonArray(1, 2, 5, 3, 4, 7, 6);
                break;
            case "d":
                returnArray = GenerateSevenPiecesHexagonArray(1, 2, 5, 3, 6, 7, 4);
                break;
            case "e":
                returnArray = GenerateSevenPiecesHexagonArray(1, 2, 5, 6, 3, 4, 7);
                break;
            case "f":
                returnArray = GenerateSevenPiecesHexagonArray(1, 2, 5, 6, 7, 3, 4);
                break;
            case "g":
                returnArray = GenerateSevenPiecesHexagonArray(1, 2, 5, 6, 7, 4, 3);
                break;
            case "h":
                returnArray = GenerateSevenPiecesHexagonArray(1, 3, 2, 5, 6, 7, 4);
                break;
            case "i":
                returnArray = GenerateSevenPiecesHexagonArray(1, 3, 4, 7, 6, 5, 2);
                break;
            case "j":
                returnArray = GenerateSevenPiecesHexagonArray(1, 4, 3, 2, 5, 6, 7);
                break;
            case "k":
                returnArray = GenerateSevenPiecesHexagonArray(1, 4, 3, 7, 6, 5, 2);
                break;
            case "l":
                returnArray = GenerateSevenPiecesHexagonArray(1, 4, 7, 3, 2, 5, 6);
                break;
            case "m":
                returnArray = GenerateSevenPiecesHexagonArray(1, 4, 7, 3, 6, 5, 2);
                break;
            case "n":
                returnArray = GenerateSevenPiecesHexagonArray(1, 4, 7, 6, 3, 2, 5);
                break;
            case "o":
                returnArray = GenerateSevenPiecesHexagonArray(1, 4, 7, 6, 5, 2, 3);
                break;
            case "p":
                returnArray = GenerateSevenPiecesHexagonArray(1, 4, 7, 6, 5, 3, 2);
                break;

            default:
                Debug.Log("Error in hexagon arrangement code!!");
                break;
        }

        return returnArray;
    }

    /// <summary>
    /// Adjacency of the hexagon graph: piece 3 links to all six others, and the outer ring runs
    /// 1-2-5-6-7-4-1. The relation is symmetric, so 2 after 5 is accepted exactly when 5 after 2
    /// is. A piece never links to itself, and IDs outside 1 to 7 always give false.
    /// </summary>
    public bool CheckIsLinkable(int in_previousID, int in_newID)
    {
        bool result = false;

        if (in_previousID == 1)
        {
            if (in_newID == 2 || in_newID == 3 || in_newID == 4)
                result = true;
        }

        if (in_previousID == 2)
        {
            if (in_newID == 1 || in_newID == 3 || in_newID == 5)
                result = true;
        }

        if (in_previousID == 3)
        {
            if (in_newID == 1 || in_newID == 2 || in_newID == 4
                || in_newID == 5 || in_newID == 6 || in_newID == 7)
                result = true;
        }

        if (in_previousID == 4)
        {
            if (in_newID == 1 || in_newID == 3 || in_newID == 7)
                result = true;
        }

        if (in_previousID == 5)
        {
            if (in_newID == 2 || in_newID == 3 || in_newID == 6)
                result = true;
        }

        if (in_previousID == 6)
        {
            if (in_newID == 5 || in_newID == 3 || in_newID == 7)
                result = true;
        }

        if (in_previousID == 7)
        {
            if (in_newID == 4 || in_newID == 3 || in_newID == 6)
                result = true;
        }

        return result;
    }

    /// <summary>
    /// Sets useDummyData before GetCurrentQuestion, so the tutorial reads the built-in list;
    /// SetUpRealQuestion clears it so the real source is used.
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
    /// Evaluates an arithmetic string with the XPath engine. Spaces are put around +, - and *, "/"
    /// and "%" become div and mod, and the result is wrapped in number(). For example, "9+9-9"
    /// becomes "9 + 9 - 9" and gives 9. Any exception during evaluation gives NaN.
    /// </summary>
    public static double Evaluate(string expression)
    {
        Debug.Log("expression: " + expression);

        XPathDocument document = new XPathDocument(new StringReader("<r/>"));
        XPathNavigator navigator = document.CreateNavigator();
        string val = expression;
        val = new System.Text.RegularExpressions.Regex(@"([\+\-\*])").Replace(val, @" $1 ");
        val = val.Replace("/", " div ").Replace("%", " mod ");

        try
        {
            return (double)(navigator.Evaluate("number(" + val + ")"));
        }
        catch (System.Exception)
        {
            return double.NaN;
        }
    }

    /// <summary>
    /// Lays the current question's symbols on both boards: symbol n goes to the piece whose ID is
    /// generatedArrangementArray[n-1], and the pieces at the unused end of the path are hidden. The
    /// symbol count comes from param_6 and param_7: both non-empty gives 7, both empty gives 5, and
    /// only param_6 gives 6. A null param counts as non-empty, since only string.Empty is compared.
    /// Finally userEquationArray is sized to the piece count.
    /// </summary>
    void SetUpQuestionDetail()
    {
        Debug.Log("question: " + currentQuestionClass.param_1 + currentQuestionClass.param_2 + currentQuestionClass.param_3 + currentQuestionClass.param_4 + currentQuestionClass.param_5 +
            currentQuestionClass.param_6 + currentQuestionClass.param_7 + ", path:" + currentQuestionClass.hexagon_path);

        // Kept for the answer panel that is shown after a wrong answer.
        displayedAnswerString = currentQuestionClass.param_1 + currentQuestionClass.param_2 + currentQuestionClass.param_3 + currentQuestionClass.param_4 + currentQuestionClass.param_5 +
            currentQuestionClass.param_6 + currentQuestionClass.param_7;

        Debug.Log("answer String: " + displayedAnswerString);

        // 7 equations
        if (currentQuestionClass.param_6 != string.Empty && currentQuestionClass.param_7 != string.Empty)
        {
            // Example: "2+2+3=7" with path "l" (1,4,7,3,2,5,6) puts 2 on piece 1, + on 4, 2 on 7,
            // + on 3, 3 on 2, = on 5 and 7 on 6.
            totalPiecesAvailable = 7;
            generatedArrangementArray = new int[7];
            generatedArrangementArray = ReturnHexagonArrangement(currentQuestionClass.hexagon_path);

            hexagonPiecesLabelClassArray[generatedArrangementArray[0] - 1].text = currentQuestionClass.param_1;
            hexagonPiecesLabelClassArray[generatedArrangementArray[1] - 1].text = currentQuestionClass.param_2;
            hexagonPiecesLabelClassArray[generatedArrangementArray[2] - 1].text = currentQuestionClass.param_3;
            hexagonPiecesLabelClassArray[generatedArrangementArray[3] - 1].text = currentQuestionClass.param_4;
            hexagonPiecesLabelClassArray[generatedArrangementArray[4] - 1].text = currentQuestionClass.param_5;
            hexagonPiecesLabelClassArray[generatedArrangementArray[5] - 1].text = currentQuestionClass.param_6;
            hexagonPiecesLabelClassArray[generatedArrangementArray[6] - 1].text = currentQuestionClass.param_7;

            answerPiecesLabelClassArray[generatedArrangementArray[0] - 1].text = currentQuestionClass.param_1;
            answerPiecesLabelClassArray[generatedArrangementArray[1] - 1].text = currentQuestionClass.param_2;
            answerPiecesLabelClassArray[generatedArrangementArray[2] - 1].text = currentQuestionClass.param_3;
            answerPiecesLabelClassArray[generatedArrangementArray[3] - 1].text = currentQuestionClass.param_4;
            answerPiecesLabelClassArray[generatedArrangementArray[4] - 1].text = currentQuestionClass.param_5;
            answerPiecesLabelClassArray[generatedArrangementArray[5] - 1].text = currentQuestionClass.param_6;
            answerPiecesLabelClassArray[generatedArrangementArray[6] - 1].text = currentQuestionClass.param_7;

            Debug.Log("after set up 7 pieces : " + hexagonPiecesLabelClassArray[generatedArrangementArray[0] - 1].text
            + hexagonPiecesLabelClassArray[generatedArrangementArray[1] - 1].text + hexagonPiecesLabelClassArray[generatedArrangementArray[2] - 1].text
            + hexagonPiecesLabelClassArray[generatedArrangementArray[3] - 1].text + hexagonPiecesLabelClassArray[generatedArrangementArray[4] - 1].text
            + hexagonPiecesLabelClassArray[generatedArrangementArray[5] - 1].text + hexagonPiecesLabelClassArray[generatedArrangementArray[6] - 1].text);
        }
        // 5 equations
        else if (currentQuestionClass.param_6 == string.Empty && currentQuestionClass.param_7 == string.Empty)
        {
            totalPiecesAvailable = 5;
            generatedArrangementArray = new int[7];
            generatedArrangementArray = ReturnHexagonArrangement(currentQuestionClass.hexagon_path);

            hexagonPiecesLabelClassArray[generatedArrangementArray[0] - 1].text = currentQuestionClass.param_1;
            hexagonPiecesLabelClassArray[generatedArrangementArray[1] - 1].text = currentQuestionClass.param_2;
            hexagonPiecesLabelClassArray[generatedArrangementArray[2] - 1].text = currentQuestionClass.param_3;
            hexagonPiecesLabelClassArray[generatedArrangementArray[3] - 1].text = currentQuestionClass.param_4;
            hexagonPiecesLabelClassArray[generatedArrangementArray[4] - 1].text = currentQuestionClass.param_5;
            // The last two path IDs are not part of a five-symbol equation, so those pieces are
            // hidden; ResetObjectsBeforeQuestion reactivates all seven before the next question.
            hexagonPiecesArray[generatedArrangementArray[5] - 1].SetActive(false);
            hexagonPiecesArray[generatedArrangementArray[6] - 1].SetActive(false);

            answerPiecesLabelClassArray[generatedArrangementArray[0] - 1].text = currentQuestionClass.param_1;
            answerPiecesLabelClassArray[generatedArrangementArray[1] - 1].text = currentQuestionClass.param_2;
            answerPiecesLabelClassArray[generatedArrangementArray[2] - 1].text = currentQuestionClass.param_3;
            answerPiecesLabelClassArray[generatedArrangementArray[3] - 1].text = currentQuestionClass.param_4;
            answerPiecesLabelClassArray[generatedArrangementArray[4] - 1].text = currentQuestionClass.param_5;
            answerHexagonPiecesArray[generatedArrangementArray[5] - 1].SetActive(false);
            answerHexagonPiecesArray[generatedArrangementArray[6] - 1].SetActive(false);

            Debug.Log("after set up 5 pieces : " + hexagonPiecesLabelClassArray[generatedArrangementArray[0] - 1].text
            + hexagonPiecesLabelClassArray[generatedArrangementArray[1] - 1].text + hexagonPiecesLabelClassArray[generatedArrangementArray[2] - 1].text
            + hexagonPiecesLabelClassArray[generatedArrangementArray[3] - 1].text + hexagonPiecesLabelClassArray[generatedArrangementArray[4] - 1].text);
        }
        // 6 equations
        else if (currentQuestionClass.param_6 != string.Empty && currentQuestionClass.param_7 == string.Empty)
        {
            totalPiecesAvailable = 6;
            generatedArrangementArray = new int[7];
            generatedArrangementArray = ReturnHexagonArrangement(currentQuestionClass.hexagon_path);

            hexagonPiecesLabelClassArray[generatedArrangementArray[0] - 1].text = currentQuestionClass.param_1;
            hexagonPiecesLabelClassArray[generatedArrangementArray[1] - 1].text = currentQuestionClass.param_2;
            hexagonPiecesLabelClassArray[generatedArrangementArray[2] - 1].text = currentQuestionClass.param_3;
            hexagonPiecesLabelClassArray[generatedArrangementArray[3] - 1].text = currentQuestionClass.param_4;
            hexagonPiecesLabelClassArray[generatedArrangementArray[4] - 1].text = currentQuestionClass.param_5;
            hexagonPiecesLabelClassArray[generatedArrangementArray[5] - 1].text = currentQuestionClass.param_6;
            hexagonPiecesArray[generatedArrangementArray[6] - 1].SetActive(false);

            answerPiecesLabelClassArray[generatedArrangementArray[0] - 1].text = currentQuestionClass.param_1;
            answerPiecesLabelClassArray[generatedArrangementArray[1] - 1].text = currentQuestionClass.param_2;
            answerPiecesLabelClassArray[generatedArrangementArray[2] - 1].text = currentQuestionClass.param_3;
            answerPiecesLabelClassArray[generatedArrangementArray[3] - 1].text = currentQuestionClass.param_4;
            answerPiecesLabelClassArray[generatedArrangementArray[4] - 1].text = currentQuestionClass.param_5;
            answerPiecesLabelClassArray[generatedArrangementArray[5] - 1].text = currentQuestionClass.param_6;
            answerHexagonPiecesArray[generatedArrangementArray[6] - 1].SetActive(false);

            Debug.Log("after set up 6 pieces : " + hexagonPiecesLabelClassArray[generatedArrangementArray[0] - 1].text
            + hexagonPiecesLabelClassArray[generatedArrangementArray[1] - 1].text + hexagonPiecesLabelClassArray[generatedArrangementArray[2] - 1].text
            + hexagonPiecesLabelClassArray[generatedArrangementArray[3] - 1].text + hexagonPiecesLabelClassArray[generatedArrangementArray[4] - 1].text
            + hexagonPiecesLabelClassArray[generatedArrangementArray[5] - 1].text);
        }

        // Replaces any earlier array, so its size matches the current question.
        userEquationArray = new string[totalPiecesAvailable];
    }

    /// <summary>
    /// Updates the chain for a piece passed in. A deselected piece extends the chain if it links to
    /// the last registered piece; otherwise the whole chain is thrown away. The first piece of an
    /// empty chain is always accepted. A selected piece that matches the second-to-last entry by
    /// object name removes the last piece and its line. After every call the displayed string is
    /// rebuilt from the chain.
    /// </summary>
    public void RegisterNewPiece(GameObject in_piece)
    {
        if (in_piece.GetComponent<P08_PiecesScript_119_AL>().currentStatus == P08_PiecesScript_119_AL.pieceStatus.DESELECTED)
        {
            if (registeredPieceList.Count > 0)
            {
                int previousID = registeredPieceList[registeredPieceList.Count - 1].GetComponent<P08_PiecesScript_119_AL>().piecesID;
                int newID = in_piece.GetComponent<P08_PiecesScript_119_AL>().piecesID;
                Debug.Log("previous ID : " + previousID + ", new ID : " + newID);

                if (CheckIsLinkable(previousID, newID))
                {
                    registeredPieceList.Add(in_piece);
                    in_piece.GetComponent<P08_PiecesScript_119_AL>().SetIsRegisteredObject(true);
                    Debug.Log("regisered count: " + registeredPieceList.Count + ", pieces value : " + in_piece.GetComponent<P08_PiecesScript_119_AL>().piecesValue);

                    // The final piece gets the closing musical clip. PlayHexagonPiecesSound reads
                    // both clip arrays at userEquationIndex before it is increased.
                    if (userEquationIndex + 1 == totalPiecesAvailable)
                    {
                        PlayHexagonPiecesSound(userEquationIndex, true);
                    }
                    else
                    {
                        PlayHexagonPiecesSound(userEquationIndex, false);
                    }

                    // userEquationArray is filled at the same index, but the string that is scored
                    // is rebuilt from registeredPieceList at the end of this method.
                    userEquationArray[userEquationIndex] = in_piece.GetComponent<P08_PiecesScript_119_AL>().piecesValue;
                    ActivateAndDeactivateParticularLinkLine(previousID, newID, true);

                    Debug.Log("update pieces string " + userEquationIndex + " : " + currentUserEquationString);
                    userEquationIndex++;
                }
                else if (!CheckIsLinkable(previousID, newID))
                {
                    Debug.Log("not linkable!!");
                    // A jump to a non-adjacent piece resets the chain instead of skipping the
                    // piece.
                    ResetAnswerEquation();
                }
            }
            else if (registeredPieceList.Count == 0)
            {
                registeredPieceList.Add(in_piece);
                in_piece.GetComponent<P08_PiecesScript_119_AL>().SetIsRegisteredObject(true);
                Debug.Log("regisered count when 0: " + registeredPieceList.Count + ", userEquationIndex: " + userEquationIndex);

                PlayHexagonPiecesSound(userEquationIndex, false);

                userEquationArray[userEquationIndex] = in_piece.GetComponent<P08_PiecesScript_119_AL>().piecesValue;

                Debug.Log("update pieces string when " + userEquationIndex + " : " + currentUserEquationString);
                userEquationIndex++;
            }
        }
        else if (in_piece.GetComponent<P08_PiecesScript_119_AL>().currentStatus == P08_PiecesScript_119_AL.pieceStatus.SELECTED
            && registeredPieceList.Count > 1 && in_piece.name == registeredPieceList[registeredPieceList.Count - 2].name)
        {
            // Backtracking unregisters only the last piece, hides its line and sets
            // userEquationIndex from the new count; for example, a chain of 4 becomes 3, and the
            // next piece is written at index 3.
            int lastID = registeredPieceList[registeredPieceList.Count - 1].GetComponent<P08_PiecesScript_119_AL>().piecesID;
            int lastSecondID = registeredPieceList[registeredPieceList.Count - 2].GetComponent<P08_PiecesScript_119_AL>().piecesID;
            Debug.Log("last ID : " + lastID + ", lastSecond ID : " + lastSecondID);

            registeredPieceList[registeredPieceList.Count - 1].GetComponent<P08_PiecesScript_119_AL>().SetIsRegisteredObject(false);
            ActivateAndDeactivateParticularLinkLine(lastID, lastSecondID, false);

            registeredPieceList.Remove(registeredPieceList[registeredPieceList.Count - 1]);
            userEquationIndex = registeredPieceList.Count;

            Debug.Log("removing last pieces, userEquationIndex" + userEquationIndex);
        }

        // Outside the parenthesis case, the chain's values are joined as they are.
        if (isHexcavationX == false || (isHexcavationX == true && ReturnCurrentDifficulty() != 5))
        {
            currentUserEquationString = string.Empty;
            for (int i = 0; i < registeredPieceList.Count; i++)
            {
                currentUserEquationString += registeredPieceList[i].GetComponent<P08_PiecesScript_119_AL>().piecesValue;
            }

            userEquationLabelObject.GetComponent<UILabel>().text = currentUserEquationString;
        }
        else if (isHexcavationX == true && ReturnCurrentDifficulty() == 5)
        {
            // At difficulty 5 with isHexcavationX set, the first three values are wrapped in
            // parentheses. Values 9, +, 9, -, 9, =, 9 give "(9+9)-9=9", and a chain of two gives
            // "(9+". An empty chain leaves currentUserEquationString unchanged.
            if (registeredPieceList.Count != 0)
            {
                currentUserEquationString = "(";

                if (registeredPieceList.Count <= 3)
                {
                    for (int i = 0; i < registeredPieceList.Count; i++)
                    {
                        currentUserEquationString += registeredPieceList[i].GetComponent<P08_PiecesScript_119_AL>().piecesValue;
                    }

                    currentUserEquationString += ")";
                    Debug.Log("pieces count: " + registeredPieceList.Count + ", edited equation: " + currentUserEquationString);
                }
                else if (registeredPieceList.Count > 3)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        currentUserEquationString += registeredPieceList[i].GetComponent<P08_PiecesScript_119_AL>().piecesValue;
                    }

                    currentUserEquationString += ")";

                    for (int i = 3; i < registeredPieceList.Count; i++)
                    {
                        currentUserEquationString += registeredPieceList[i].GetComponent<P08_PiecesScript_119_AL>().piecesValue;
                    }

                    Debug.Log("pieces count: " + registeredPieceList.Count + ", edited equation: " + currentUserEquationString);
                }
            }
            userEquationLabelObject.GetComponent<UILabel>().text = currentUserEquationString;
        }
    }

    /// <summary>
    /// Drops the whole chain. Link lines are hidden, the list and index are cleared, the label is
    /// emptied, every piece is recoloured and unregistered, and a fresh userEquationArray of
    /// totalPiecesAvailable slots is created.
    /// </summary>
    public void ResetAnswerEquation()
    {
        DeactiveLinkLine();

        registeredPieceList.Clear();
        userEquationArray = null;
        userEquationIndex = 0;
        currentUserEquationString = string.Empty;
        userEquationLabelObject.GetComponent<UILabel>().text = string.Empty;

        // reset background color of all pieces
        for (int i = 0; i < hexagonPiecesArray.Length; i++)
        {
            hexagonPiecesScriptArray[i].ResetPiecesColor();
            hexagonPiecesScriptArray[i].SetIsRegisteredObject(false);
        }

        userEquationArray = new string[totalPiecesAvailable];
    }

    /// <summary>
    /// Scores currentUserEquationString. It is split at '=', both sides are checked for badly
    /// placed operators, and Evaluate is then called on each side. The result is true only when
    /// both sides give the same number. The string must contain '=', because the checks read the
    /// second part. NaN never compares equal, so an unparsable side is always wrong.
    /// </summary>
    public bool FormingUserEquation()
    {
        bool result = false;
        DeactiveLinkLine();

        // Strings with x or X take the multiplication path, where x becomes * so XPath can
        // multiply and the parenthesis rules apply. For example, "2x3=6" becomes "2*3=6", both
        // sides give 6, and the answer is correct.
        if (currentUserEquationString.Contains("X") || currentUserEquationString.Contains("x"))
        {
            string replacedEquationString = currentUserEquationString.Replace("x", "*");
            replacedEquationString = replacedEquationString.Replace("X", "*");
            Debug.Log("replaced x with * : " + replacedEquationString);

            double leftValue, rightValue;
            string[] splitedString = replacedEquationString.Split('=');
            Debug.Log("splitedString[0]: " + splitedString[0] + ", splitedString[1]: " + splitedString[1]);

            // Rejects a side that starts or ends with an operator, * next to + or -, operators
            // placed against parentheses in the listed ways, and a digit right after ')' on the
            // left. For example, "x2=2" becomes "*2=2" and fails because the left side starts with
            // *.
            if (splitedString[0].StartsWith("+") || splitedString[0].StartsWith("-") || splitedString[0].StartsWith("*")
                || splitedString[0].EndsWith("+") || splitedString[0].EndsWith("-") || splitedString[0].EndsWith("*")
                || splitedString[1].StartsWith("+") || splitedString[1].StartsWith("-") || splitedString[1].StartsWith("*")
                || splitedString[1].EndsWith("+") || splitedString[1].EndsWith("-") || splitedString[1].EndsWith("*")

                || splitedString[0].Contains("+*") || splitedString[0].Contains("*+") || splitedString[0].Contains("-*") || splitedString[0].Contains("*-")
                || splitedString[1].Contains("+*") || splitedString[1].Contains("*+") || splitedString[1].Contains("-*") || splitedString[1].Contains("*-")

                || splitedString[0].Contains("(*") || splitedString[1].Contains(")*")
                || splitedString[0].Contains("(+") || splitedString[1].Contains(")+")
                || splitedString[0].Contains("(-") || splitedString[1].Contains(")-")
                || splitedString[0].Contains("*)") || splitedString[1].Contains("*)")
                || splitedString[0].Contains("+)") || splitedString[1].Contains("+)")
                || splitedString[0].Contains("-)") || splitedString[1].Contains("-)")
                || splitedString[0].Contains(")0") || splitedString[0].Contains(")1") || splitedString[0].Contains(")2")
                || splitedString[0].Contains(")3") || splitedString[0].Contains(")4") || splitedString[0].Contains(")5")
                || splitedString[0].Contains(")6") || splitedString[0].Contains(")7") || splitedString[0].Contains(")8")
                || splitedString[0].Contains(")9")
            )
            {
                Debug.Log("Wrong, Left side: " + splitedString[0] + ", Right side: " + splitedString[1]);
                result = false;
            }
            else
            {
                leftValue = Evaluate(splitedString[0]);
                rightValue = Evaluate(splitedString[1]);

                Debug.Log("Left side: " + leftValue.ToString() + ", Right side: " + rightValue.ToString());

                // A NaN on either side, or any difference, counts as wrong.
                if (leftValue.ToString() == "NaN" || rightValue.ToString() == "NaN"
                || rightValue != leftValue)
                {
                    Debug.Log("Wrong, got null side!!");
                    result = false;
                }
                else if (rightValue == leftValue)
                {
                    Debug.Log("Correct!!");
                    result = true;
                }
            }
        }
        else
        {
            double leftValue, rightValue;
            // Without x, doubled signs such as "++" or "+-" and a side that starts or ends with a
            // sign are rejected. For example, "7=-16" fails because the right side starts with
            // '-'.
            string[] splitedString = currentUserEquationString.Split('=');

            if (splitedString[0].StartsWith("+") || splitedString[0].StartsWith("-") || splitedString[0].StartsWith("x")
            || splitedString[0].EndsWith("+") || splitedString[0].EndsWith("-") || splitedString[0].EndsWith("x")
            || splitedString[1].StartsWith("+") || splitedString[1].StartsWith("-") || splitedString[1].StartsWith("x")
            || splitedString[1].EndsWith("+") || splitedString[1].EndsWith("-") || splitedString[1].EndsWith("x")
            || splitedString[0].Contains("++") || splitedString[1].Contains("++")
            || splitedString[0].Contains("--") || splitedString[1].Contains("--")
            || splitedString[0].Contains("+-") || splitedString[1].Contains("+-")
            || splitedString[0].Contains("-+") || splitedString[1].Contains("-+")
            )
            {
                Debug.Log("Wrong equation symbol!!");
                result = false;
            }
            else
            {
                // Only equality is checked, not the question's order: "9-2-5=2" and "9-5-2=2" both
                // give 2 on each side and are both accepted.
                leftValue = Evaluate(splitedString[0]);
                rightValue = Evaluate(splitedString[1]);

                Debug.Log("Left side: " + leftValue + ", Right side: " + rightValue);

                if (rightValue == leftValue)
                {
                    Debug.Log("Correct!!");
                    result = true;
                }
                else if (leftValue.ToString() == "NaN" || rightValue.ToString() == "NaN"
                        || rightValue != leftValue)
                {
                    Debug.Log("Wrong!!");
                    result = false;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Turns input on or off for all seven pieces through their BoxCollider2D.
    /// </summary>
    void OnOffHexagonPiecesCollider(bool in_isOn)
    {
        for (int i = 0; i < hexagonPiecesArray.Length; i++)
        {
            hexagonPiecesArray[i].GetComponent<BoxCollider2D>().enabled = in_isOn;
        }
    }

    /// <summary>
    /// Hides every player link line; it runs when the chain is reset and when an answer is scored.
    /// </summary>
    public void DeactiveLinkLine()
    {
        link12LineObject.SetActive(false);
        link13LineObject.SetActive(false);
        link14LineObject.SetActive(false);
        link23LineObject.SetActive(false);
        link25LineObject.SetActive(false);
        link34LineObject.SetActive(false);
        link35LineObject.SetActive(false);
        link36LineObject.SetActive(false);
        link37LineObject.SetActive(false);
        link47LineObject.SetActive(false);
        link56LineObject.SetActive(false);
        link67LineObject.SetActive(false);
    }

    public void DeactiveAnswerLinkLine()
    {
        answerLink12LineObject.SetActive(false);
        answerLink13LineObject.SetActive(false);
        answerLink14LineObject.SetActive(false);
        answerLink23LineObject.SetActive(false);
        answerLink25LineObject.SetActive(false);
        answerLink34LineObject.SetActive(false);
        answerLink35LineObject.SetActive(false);
        answerLink36LineObject.SetActive(false);
        answerLink37LineObject.SetActive(false);
        answerLink47LineObject.SetActive(false);
        answerLink56LineObject.SetActive(false);
        answerLink67LineObject.SetActive(false);
    }

    /// <summary>
    /// Shows or hides the line for an unordered pair of IDs. A pair that CheckIsLinkable does not
    /// accept matches no branch, and nothing changes.
    /// </summary>
    public void ActivateAndDeactivateParticularLinkLine(int in_previousID, int in_newID, bool in_isActivate)
    {
        if (in_isActivate == true)
        {
            if ((in_previousID == 1 && in_newID == 2) || (in_previousID == 2 && in_newID == 1))
            {
                link12LineObject.SetActive(true);
            }
            else if ((in_previousID == 1 && in_newID == 3) || (in_previousID == 3 && in_newID == 1))
            {
                link13LineObject.SetActive(true);
            }
            else if ((in_previousID == 1 && in_newID == 4) || (in_previousID == 4 && in_newID == 1))
            {
                link14LineObject.SetActive(true);
            }
            else if ((in_previousID == 2 && in_newID == 3) || (in_previousID == 3 && in_newID == 2))
            {
                link23LineObject.SetActive(true);
            }
            else if ((in_previousID == 2 && in_newID == 5) || (in_previousID == 5 && in_newID == 2))
            {
                link25LineObject.SetActive(true);
            }
            else if ((in_previousID == 3 && in_newID == 4) || (in_previousID == 4 && in_newID == 3))
            {
                link34LineObject.SetActive(true);
            }
            else if ((in_previousID == 3 && in_newID == 5) || (in_previousID == 5 && in_newID == 3))
            {
                link35LineObject.SetActive(true);
            }
            else if ((in_previousID == 3 && in_newID == 6) || (in_previousID == 6 && in_newID == 3))
            {
                link36LineObject.SetActive(true);
            }
            else if ((in_previousID == 3 && in_newID == 7) || (in_previousID == 7 && in_newID == 3))
            {
                link37LineObject.SetActive(true);
            }
            else if ((in_previousID == 4 && in_newID == 7) || (in_previousID == 7 && in_newID == 4))
            {
                link47LineObject.SetActive(true);
            }
            else if ((in_previousID == 5 && in_newID == 6) || (in_previousID == 6 && in_newID == 5))
            {
                link56LineObject.SetActive(true);
            }
            else if ((in_previousID == 6 && in_newID == 7) || (in_previousID == 7 && in_newID == 6))
            {
                link67LineObject.SetActive(true);
            }
        }
        else if (in_isActivate == false)
        {
            if ((in_previousID == 1 && in_newID == 2) || (in_previousID == 2 && in_newID == 1))
            {
                link12LineObject.SetActive(false);
            }
            else if ((in_previousID == 1 && in_newID == 3) || (in_previousID == 3 && in_newID == 1))
            {
                link13LineObject.SetActive(false);
            }
            else if ((in_previousID == 1 && in_newID == 4) || (in_previousID == 4 && in_newID == 1))
            {
                link14LineObject.SetActive(false);
            }
            else if ((in_previousID == 2 && in_newID == 3) || (in_previousID == 3 && in_newID == 2))
            {
                link23LineObject.SetActive(false);
            }
            else if ((in_previousID == 2 && in_newID == 5) || (in_previousID == 5 && in_newID == 2))
            {
                link25LineObject.SetActive(false);
            }
            else if ((in_previousID == 3 && in_newID == 4) || (in_previousID == 4 && in_newID == 3))
            {
                link34LineObject.SetActive(false);
            }
            else if ((in_previousID == 3 && in_newID == 5) || (in_previousID == 5 && in_newID == 3))
            {
                link35LineObject.SetActive(false);
            }
            else if ((in_previousID == 3 && in_newID == 6) || (in_previousID == 6 && in_newID == 3))
            {
                link36LineObject.SetActive(false);
            }
            else if ((in_previousID == 3 && in_newID == 7) || (in_previousID == 7 && in_newID == 3))
            {
                link37LineObject.SetActive(false);
            }
            else if ((in_previousID == 4 && in_newID == 7) || (in_previousID == 7 && in_newID == 4))
            {
                link47LineObject.SetActive(false);
            }
            else if ((in_previousID == 5 && in_newID == 6) || (in_previousID == 6 && in_newID == 5))
            {
                link56LineObject.SetActive(false);
            }
            else if ((in_previousID == 6 && in_newID == 7) || (in_previousID == 7 && in_newID == 6))
            {
                link67LineObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same pair mapping on the answer board, used while the expected path is replayed.
    /// </summary>
    public void ActivateAnswerLinkLine(int in_previousID, int in_newID)
    {
        Debug.Log("activate answer link: " + in_previousID.ToString() + " to " + in_newID.ToString());

        if ((in_previousID == 1 && in_newID == 2) || (in_previousID == 2 && in_newID == 1))
        {
            answerLink12LineObject.SetActive(true);
        }
        else if ((in_previousID == 1 && in_newID == 3) || (in_previousID == 3 && in_newID == 1))
        {
            answerLink13LineObject.SetActive(true);
        }
        else if ((in_previousID == 1 && in_newID == 4) || (in_previousID == 4 && in_newID == 1))
        {
            answerLink14LineObject.SetActive(true);
        }
        else if ((in_previousID == 2 && in_newID == 3) || (in_previousID == 3 && in_newID == 2))
        {
            answerLink23LineObject.SetActive(true);
        }
        else if ((in_previousID == 2 && in_newID == 5) || (in_previousID == 5 && in_newID == 2))
        {
            answerLink25LineObject.SetActive(true);
        }
        else if ((in_previousID == 3 && in_newID == 4) || (in_previousID == 4 && in_newID == 3))
        {
            answerLink34LineObject.SetActive(true);
        }
        else if ((in_previousID == 3 && in_newID == 5) || (in_previousID == 5 && in_newID == 3))
        {
            answerLink35LineObject.SetActive(true);
        }
        else if ((in_previousID == 3 && in_newID == 6) || (in_previousID == 6 && in_newID == 3))
        {
            answerLink36LineObject.SetActive(true);
        }
        else if ((in_previousID == 3 && in_newID == 7) || (in_previousID == 7 && in_newID == 3))
        {
            answerLink37LineObject.SetActive(true);
        }
        else if ((in_previousID == 4 && in_newID == 7) || (in_previousID == 7 && in_newID == 4))
        {
            answerLink47LineObject.SetActive(true);
        }
        else if ((in_previousID == 5 && in_newID == 6) || (in_previousID == 6 && in_newID == 5))
        {
            answerLink56LineObject.SetActive(true);
        }
        else if ((in_previousID == 6 && in_newID == 7) || (in_previousID == 7 && in_newID == 6))
        {
            answerLink67LineObject.SetActive(true);
        }
    }

    /// <summary>
    /// Scatters the spots at random positions within 2500 units either way on backgroundEarth. It
    /// is called once from OnStart, so the spots stay across questions.
    /// </summary>
    void GenerateRandomBackgroundSpot()
    {
        for (int i = 0; i < totalBackgroundSpot; i++)
        {
            GameObject backgroundSpotObject = Instantiate(backgroundSpotPrefab);
            // Parenting happens before the local scale and position are set, so those values are
            // relative to backgroundEarth.
            backgroundSpotObject.transform.parent = backgroundEarth.transform;
            backgroundSpotObject.transform.localScale = Vector3.one;
            backgroundSpotObject.transform.localPosition = new Vector3(Random.Range(-2500f, 2500f), Random.Range(-2500f, 2500f), 0f);
        }
    }

    /// <summary>
    /// Returns the board to a neutral state before a question. It hides the answer display,
    /// re-rolls the decorations, restores the timer colour and countdown, and makes the hexagon
    /// parent transparent for the later fade-in. It also clears the chain and reactivates all seven
    /// pieces on both boards with empty labels, undoing the hiding done by SetUpQuestionDetail.
    /// </summary>
    void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        displayedAnswerString = string.Empty;
        displayAnswerLabelObject.SetActive(false);

        ResetBackgroundDecoration();
        DeactiveAnswerLinkLine();
        timerRoundSpriteObject.GetComponent<TweenColor>().enabled = false;
        timerRoundSpriteObject.GetComponent<UI2DSprite>().color = new Color(249f / 255f, 237f / 255f, 50f / 255f,  1f);
        hexagonObjectParent.GetComponent<UIWidget>().alpha = 0f;
        // This still sizes userEquationArray by the previous question's count; SetUpQuestionDetail
        // then recreates it for the new question.
        ResetAnswerEquation();

        for (int i = 0; i < hexagonPiecesArray.Length; i++)
        {
            hexagonPiecesArray[i].SetActive(true);
            hexagonPiecesLabelClassArray[i].text = string.Empty;
            answerHexagonPiecesArray[i].SetActive(true);
            answerHexagonPiecesArray[i].GetComponent<UI2DSprite>().color = Color.white;
            answerPiecesLabelClassArray[i].text = string.Empty;
        }

        isJumpToResult = false;
        isEndGame = false;
        gameTimeCountdown = timerPerLvl;
    }

    void ResetQuestion()
    {
        userAnswerString = string.Empty;
    }

    /// <summary>
    /// Clears the chain and reopens input, setting isGaming and clearing isOffGame as the
    /// transition animation does.
    /// </summary>
    void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;

        ResetAnswerEquation();
        OnOffHexagonPiecesCollider(true);

        isGaming = true;
        isOffGame = false;
    }

    /// <summary>
    /// Hides and re-centres all decorations, and picks which amber and ore show for the next
    /// question.
    /// </summary>
    void ResetBackgroundDecoration()
    {
        randomAmberID = Random.Range(0, amberObjectArray.Length);
        randomAmberOreID = Random.Range(0, amberOreObjectArray.Length);

        for (int i = 0; i < smallStoneObjectArray.Length; i++)
        {
            smallStoneObjectArray[i].SetActive(true);
            smallStoneObjectArray[i].transform.localPosition = Vector3.zero;
            smallStoneObjectArray[i].GetComponent<UI2DSprite>().alpha = 0f;
        }

        for (int i = 0; i < amberObjectArray.Length; i++)
        {
            amberObjectArray[i].SetActive(true);
            amberObjectArray[i].transform.localScale = Vector3.zero;
            amberObjectArray[i].transform.localPosition = Vector3.zero;
        }

        for (int i = 0; i < amberOreObjectArray.Length; i++)
        {
            amberOreObjectArray[i].SetActive(true);
            amberOreObjectArray[i].transform.localPosition = Vector3.zero;
            amberOreObjectArray[i].GetComponent<UI2DSprite>().alpha = 0f;
        }

        lightGlowObject.GetComponent<UI2DSprite>().alpha = 0f;
        lightRayParentObject.GetComponent<UIWidget>().alpha = 0f;

        // itemID holds the point index given to each fossil, with -1 meaning none yet. The loop
        // draws point indexes and keeps only unused ones; with four fossils and draws 5, 2, 5, 7,
        // 0, the second 5 is skipped and the fossils get points 5, 2, 7 and 0. It needs at least
        // as many points as fossils to end.
        int[] itemID = new int[fossilObjectArray.Length];
        int k = 0;
        int random = 0;
        bool status = false;

        for (int j = 0; j < itemID.Length; j++)
        {
            itemID[j] = -1;
            fossilObjectArray[j].SetActive(true);
        }

        do
        {
            random = Random.Range(0, fossilInitialPointArray.Length);
            status = false;

            for (int i = 0; i < itemID.Length; i++)
            {
                if (itemID[i] == random)
                {
                    status = true;
                    break;
                }
            }

            if (status == false)
            {
                itemID[k] = random;
                fossilObjectArray[k].transform.localPosition = fossilInitialPointArray[random].transform.localPosition;
                k++;
            }
        } while (k < fossilObjectArray.Length);
    }

    /// <summary>
    /// At question start the fossils fade in; after feedback the fossils, stones and ray group fade
    /// out over 0.1 to 0.3 s.
    /// </summary>
    void OnOffBackgroundObjects(bool in_isOn)
    {
        if (in_isOn)
        {
            for (int i = 0; i < fossilObjectArray.Length; i++)
            {
                TweenAlpha.Begin(fossilObjectArray[i], 0.1f, 1f, 0f);
            }
        }
        // Close after feedback
        else
        {
            for (int i = 0; i < fossilObjectArray.Length; i++)
            {
                TweenAlpha.Begin(fossilObjectArray[i], 0.1f, 0f, 0f);
            }

            for (int i = 0; i < smallStoneObjectArray.Length; i++)
            {
                TweenAlpha.Begin(smallStoneObjectArray[i], 0.1f, 0f, 0f);
            }

            TweenAlpha.Begin(lightRayParentObject, 0.3f, 0f, 0f);
        }
    }

    void OnOffButtons(bool in_isOn)
    {
    }

    /// <summary>
    /// Plays the tick and musical clips for a chain position; for the final piece, the musical clip
    /// is replaced by the last one in its array.
    /// </summary>
    void PlayHexagonPiecesSound(int in_index, bool in_isLast)
    {
        if (!in_isLast)
        {
            sfxAudioSource.PlayOneShot(hexagonPiecesTickAudio[in_index]);
            sfxAudioSource.PlayOneShot(hexagonPiecesMusicalAudio[in_index]);
        }
        else
        {
            Debug.Log("play last tap");
            sfxAudioSource.PlayOneShot(hexagonPiecesTickAudio[in_index]);
            sfxAudioSource.PlayOneShot(hexagonPiecesMusicalAudio[hexagonPiecesMusicalAudio.Length - 1]);
        }
    }

    /// <summary>
    /// Normal mode parses the player's difficulty text, adaptive mode asks the manager, and any
    /// other mode counts as difficulty 1.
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
    /// Sets the hint hand's mode for FixedUpdate; a value other than 0, 1 or 2 changes nothing.
    /// </summary>
    void SetUpPreMotionHand(int in_ID)
    {
        // first load, stop hand motion
        if (in_ID == 0)
        {
            isHandCountdowing = false;
            preMotionHand.SetActive(false);
        }
        // set to automatic plaing hand motion
        else if (in_ID == 1)
        {
            isHandCountdowing = false;
            handTimer = 0f;
            preMotionHand.SetActive(true);
        }
        // set to manual playing hand motion
        else if (in_ID == 2)
        {
            preMotionHand.SetActive(false);
            isHandCountdowing = true;
            handTimer = 0f;
        }
    }

    /// <summary>
    /// Reveals a question in steps. The background moves to a random spot, then the fossils, the
    /// chosen ore and the hexagon fade in, and about 1.1 s after the start the colliders are
    /// enabled and play begins. The timer and ticking start only outside the tutorial. The hint
    /// countdown then restarts and, in adaptive mode, the manager is told the question can be
    /// answered.
    /// </summary>
    IEnumerator StartQuestionTransitionAnimation()
    {
        Debug.Log("Start background transition!!");

        // Each question moves the background to a random spot within 1500 units horizontally and
        // 1200 vertically.
        float newBackgroundPosX = Random.Range(-1500f, 1500f);
        float newBackgroundPosY = Random.Range(-1200f, 1200f);

        TweenPosition.Begin(backgroundEarth, 0.1f, new Vector3(newBackgroundPosX, newBackgroundPosY, 0f));

        yield return new WaitForSeconds(0.2f);
        OnOffBackgroundObjects(true);

        yield return new WaitForSeconds(0.2f);
        TweenAlpha.Begin(amberOreObjectArray[randomAmberOreID], 0.3f, 1f, 0f);

        yield return new WaitForSeconds(0.3f);
        TweenAlpha.Begin(hexagonObjectParent, 0.3f, 1f, 0f).method = UITweener.Method.BounceIn;

        yield return new WaitForSeconds(0.4f);
        OnOffHexagonPiecesCollider(true);

        isGaming = true;
        isOffGame = false;
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            isCountingTimer = false;
        }
        else
        {
            isCountingTimer = true;
            timeTickAudioSource.Play();
        }

        SetUpPreMotionHand(2);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
    }

    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");

        yield return new WaitForSeconds(0.2f);
        StartCoroutine(StartQuestionTransitionAnimation());

        yield return new WaitForSeconds(1.3f);
    }

    /// <summary>
    /// Tutorial feedback is only a 0.3 s pause; scoring, recording and advancing are not done here.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Waits 0.1 s and shrinks the cover over 0.3 s, then starts the transition 0.5 s later, after
    /// the 0.3 s shrink has had time to finish.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        yield return new WaitForSeconds(0.1f);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(StartQuestionTransitionAnimation());
    }

    /// <summary>
    /// Plays feedback for a real answer, then records it and, in normal mode, advances. Both
    /// outcomes start with the board fading, the glow and the stones flying out. A correct answer
    /// shows the amber and updates the count; a wrong one shows the expected equation and replays
    /// its path. The answer is recorded only after the feedback wait, and only normal mode calls
    /// NextQuestion or EndGame here.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + userAnswerString);
        JsonAnswer userAnswer = new JsonAnswer();

        Debug.Log("Inside start ore explosion animation");
        
        // The board fades out while the glow fades in, 0.4 s before the explosion.
        TweenAlpha.Begin(hexagonObjectParent, 0.3f, 0f, 0f);
        lightGlowObject.SetActive(true);
        TweenAlpha.Begin(lightGlowObject, 0.3f, 1f, 0f);
        yield return new WaitForSeconds(0.4f);

        Debug.Log("start explosion sound and small stone come out");
        sfxAudioSource.PlayOneShot(rockExplosionAudio);
        amberOreObjectArray[randomAmberOreID].GetComponent<UI2DSprite>().alpha = 0f;
        TweenAlpha.Begin(lightGlowObject, 0.2f, 0.5f, 0f);

        for (int i = 0; i < smallStoneObjectArray.Length; i++)
        {
            TweenAlpha.Begin(smallStoneObjectArray[i], 0.1f, 1f, 0f);
        }

        // Stones fly out up-right, up-left and downward, each at a random distance.
        TweenPosition.Begin(smallStoneObjectArray[0], 0.1f, new Vector3(Random.Range(250f, 350f), Random.Range(250f, 350f), 0f));
        TweenPosition.Begin(smallStoneObjectArray[1], 0.1f, new Vector3(Random.Range(-350f, -250f), Random.Range(250f, 350f), 0f));
        TweenPosition.Begin(smallStoneObjectArray[2], 0.1f, new Vector3(Random.Range(-300f, 450f), Random.Range(-450f, -250f), 0f));

        if (isCorrect)
        {
            Debug.Log("show correct feedback");
            TweenAlpha.Begin(lightRayParentObject, 0.1f, 1f, 0f);
            isRotatingLightRay = true;
            TweenScale.Begin(amberObjectArray[randomAmberID], 0.3f, Vector3.one);
            TweenAlpha.Begin(amberObjectArray[randomAmberID], 0.3f, 1f, 0f);

            yield return new WaitForSeconds(0.4f);
            this.GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            // Besides IncreaseUserCorrectCount, this class keeps userTotalCorrectCount for the
            // on-screen label updated below.
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            ShowCorrect();
            // Over 3 s, each stone drifts 30 units further outward from where it is now.
            TweenPosition.Begin(smallStoneObjectArray[0], 3f, new Vector3(smallStoneObjectArray[0].transform.localPosition.x + 30f, smallStoneObjectArray[0].transform.localPosition.y + 30f, 0f));
            TweenPosition.Begin(smallStoneObjectArray[1], 3f, new Vector3(smallStoneObjectArray[1].transform.localPosition.x - 30f, smallStoneObjectArray[1].transform.localPosition.y + 30f, 0f));
            TweenPosition.Begin(smallStoneObjectArray[2], 3f, new Vector3(smallStoneObjectArray[2].transform.localPosition.x + 30f, smallStoneObjectArray[2].transform.localPosition.y - 30f, 0f));

            yield return new WaitForSeconds(1.5f);
            // The amber shrinks while moving to (-275, 570), then pulses to half size and
            // disappears.
            TweenScale.Begin(amberObjectArray[randomAmberID], 0.3f, new Vector3(0.2f, 0.2f, 0.2f));
            TweenPosition.Begin(amberObjectArray[randomAmberID], 0.3f, new Vector3(-275f, 570f, 0f));
            TweenAlpha.Begin(lightRayParentObject, 0.1f, 0f, 0f);

            yield return new WaitForSeconds(0.2f);
            TweenScale.Begin(amberObjectArray[randomAmberID], 0.1f, new Vector3(0.5f, 0.5f, 0.5f));
            yield return new WaitForSeconds(0.1f);
            TweenScale.Begin(amberObjectArray[randomAmberID], 0.1f, new Vector3(0f, 0f, 0f));

            userTotalCorrectCount++;

            questionCountLabelObject.GetComponent<UILabel>().text = userTotalCorrectCount.ToString();
            // The label turns green from six correct answers on: a count of 5 stays red and 6
            // turns green.
            if (userTotalCorrectCount < 6)
            {
                questionCountLabelObject.GetComponent<UILabel>().color = Color.red;
            }
            else if (userTotalCorrectCount >= 6)
            {
                questionCountLabelObject.GetComponent<UILabel>().color = Color.green;
            }
        }
        else
        {
            // The player's string is cleared from the label before the expected answer is shown.
            userEquationLabelObject.GetComponent<UILabel>().text = string.Empty;
            yield return new WaitForSeconds(0.5f);
            this.GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            userAnswer.correct = "0";
            ShowWrong();
            yield return new WaitForSeconds(1.5f);

            TweenPosition.Begin(smallStoneObjectArray[0], 3f, new Vector3(smallStoneObjectArray[0].transform.localPosition.x + 30f, smallStoneObjectArray[0].transform.localPosition.y + 30f, 0f));
            TweenPosition.Begin(smallStoneObjectArray[1], 3f, new Vector3(smallStoneObjectArray[1].transform.localPosition.x - 30f, smallStoneObjectArray[1].transform.localPosition.y + 30f, 0f));
            TweenPosition.Begin(smallStoneObjectArray[2], 3f, new Vector3(smallStoneObjectArray[2].transform.localPosition.x + 30f, smallStoneObjectArray[2].transform.localPosition.y - 30f, 0f));

            answerLabelClass.GetComponent<UILabel>().text = displayedAnswerString;
            answerDisplayScript.PlayCorrectPanelIn();

            yield return new WaitForSeconds(1f);
            // Replays the expected path. The first piece is greyed, then every 0.5 s each later
            // piece is greyed and the line from its predecessor is shown; a five-symbol question
            // takes four steps after the first.
            TweenColor.Begin(answerHexagonPiecesArray[generatedArrangementArray[0] - 1], 0.1f, Color.gray);

            yield return new WaitForSeconds(0.5f);

            for (int i = 1; i < totalPiecesAvailable; i++)
            {
                TweenColor.Begin(answerHexagonPiecesArray[generatedArrangementArray[i] - 1], 0.1f, Color.gray);
                ActivateAnswerLinkLine(generatedArrangementArray[i - 1], generatedArrangementArray[i]);
                yield return new WaitForSeconds(0.5f);
            }

            yield return new WaitForSeconds(1f);
            answerDisplayScript.PlayCorrectPanelOut();
        }

        yield return new WaitForSeconds(0.1f);

        // Normal mode waits a fixed 1.5 s; adaptive mode waits frame by frame until the manager's
        // feedback animation stops.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        yield return new WaitForSeconds(0.1f);
        OnOffBackgroundObjects(false);
        // The recorded answer is the player's chain string, or "1+1=0" after a timeout.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);
        yield return new WaitForSeconds(0.1f);

        isRunningFeedbackAnimation = false;

        yield return new WaitForSeconds(0.3f);
        ownQuestionIndex++;

        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode advances here; in adaptive mode, SetUpGame has routed the manager's
        // question callbacks to InitializeQuestion.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);

            // In accuracy mode, one wrong answer resets the correct count and ends the game.
            // Otherwise the next question follows.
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
    /// Yields one frame and ends.
    /// </summary>
    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }
}
