/*
 * Runs a point-joining game for a single question type. The player drags a line from one of eight
 * labelled points (A to H) to another across a gem shape, and the chosen pair is checked against
 * the question's answer options. Question data arrives as JSON and is read in one of two ways: as
 * a flat list in normal mode, or grouped by difficulty in adaptive mode. Five built-in questions
 * serve the tutorial. Each question flows from InitializeQuestion, which resets the scene and
 * picks a shape by difficulty and name, through the press, drag and release handlers to
 * OnAnswerSubmitted. A coroutine then plays either the separating and door-opening sequence or the
 * shattering sequence, records the answer and moves on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using Newtonsoft.Json;

/// <summary>
/// Scene controller built on the shared GameManager_ZapZapMath lifecycle. It overrides the base
/// hooks for start-up, tutorial, question set-up and answer submission, and keeps the drag state,
/// the selected shape and the current question in fields that those hooks share.
/// </summary>
public class P04_GameManager_250_AL : GameManager_ZapZapMath
{
    // Json variable
    JsonResponse_P250 questionData;
    /// <summary>
    /// Question in play. SetUpDummyQuestion or SetUpRealQuestion replaces it, and OnAnswerSubmitted
    /// and the submit coroutine then read its answer options and id.
    /// </summary>
    ResponseQuestion_P250 currentQuestionClass = new ResponseQuestion_P250 ();

    /// <summary>
    /// Built in GenerateDummyQuestions from the five fields below. GetCurrentQuestion indexes it
    /// whenever the game is in tutorial or the base class's useDummyData flag is set.
    /// </summary>
    List<ResponseQuestion_P250> dummyQuestionList;

    // Dummy question
    ResponseQuestion_P250 dummyQuestion1 = new ResponseQuestion_P250();
    ResponseQuestion_P250 dummyQuestion2 = new ResponseQuestion_P250();
    ResponseQuestion_P250 dummyQuestion3 = new ResponseQuestion_P250();
    ResponseQuestion_P250 dummyQuestion4 = new ResponseQuestion_P250();
    ResponseQuestion_P250 dummyQuestion5 = new ResponseQuestion_P250();

    /// <summary>
    /// Set to true only by StartInteractiveTutorialAnimation and cleared in OnStart.
    /// </summary>
    public bool isInteractiveTutorial;
    /// <summary>
    /// Result of the latest check in OnAnswerSubmitted. The submit coroutine reads it to choose
    /// between the correct and wrong sequences and to build the recorded answer text.
    /// </summary>
    public bool isCorrect;
    /// <summary>
    /// Captured once in OnStart, right after the base index is reset.
    /// </summary>
    public int currentQuestionId;
    
    /// <summary>
    /// Starts at 0 in OnStart and goes up by one after each real answer is recorded.
    /// </summary>
    int ownQuestionIndex;

    // GameObject
    public GameObject submitButtonObject;
    public GameObject instructionPanelObject;
    public GameObject gamePanelParent;
    public GameObject blackCoverSpriteObject;
    
    public GameObject lineSpriteObject;
    public GameObject draggedItemSpriteObject;

    public GameObject pointLabelsParent;
    /// <summary>
    /// The eight point objects correspond, in order, to indices 0 to 7 and to the letters in
    /// pointStringArray. ReturnPointLabelID and the OnPressPoint handlers both rely on this order.
    /// </summary>
    public GameObject pointAObject, pointBObject, pointCObject, pointDObject, pointEObject, pointFObject, pointGObject, pointHObject;

    public GameObject selectedShapeParent;
    /// <summary>
    /// Sixteen shape roots. OffAllShapeParents hides all of them before every question, and exactly
    /// one matching case in the SetUpDifficulty switches reactivates a single one and stores it in
    /// selectedShapeParent.
    /// </summary>
    public GameObject squareParent, 
                                rectangleParent, 
                                triangleParent, 
                                diamondParent, 
                                roundedRectangleParent, 
                                crossParent, 
                                hexagonParent, 
                                rhombusParent, 
                                pieParent, 
                                diagonalStripeParent, 
                                lShapeParent, 
                                houseParent, 
                                heartParent, 
                                moonParent, 
                                sunParent, 
                                tearDropParent;

    /// <summary>
    /// Cached in OnStart from the matching shape roots. They must be filled before
    /// SetUpAllInitialPositions runs, and before any SetUpDifficulty method calls their set-up
    /// methods.
    /// </summary>
    P04_GemScript_250_AL squareGemScript, 
                                    rectangleGemScript, 
                                    triangleGemScript, 
                                    diamondGemScript, 
                                    roundedRectangleGemScript, 
                                    crossGemScript, 
                                    hexagonGemScript, 
                                    rhombusGemScript, 
                                    pieGemScript, 
                                    diagonalStripeGemScript, 
                                    lShapeGemScript, 
                                    houseGemScript, 
                                    heartGemScript, 
                                    moonGemScript, 
                                    sunGemScript, 
                                    tearDropGemScript;

    // Info 
    public Sprite bluePointSprite, greenPointSprite, purplePointSprite, yellowPointSprite, redPointSprite;
    /// <summary>
    /// Index into pointStringArray of the point where the drag started. SetUpInitialPoint sets it,
    /// and it resets to 0 before each question.
    /// </summary>
    public int leftPointID;             // 0 to 7
    /// <summary>
    /// Index of the point where the line ended. FormingCompleteLine sets it through
    /// ReturnPointLabelID.
    /// </summary>
    public int rightPointID;            // 0 to 7
    /// <summary>
    /// Holds the question name, such as "Square 1", and not a letter pair.
    /// </summary>
    public string answerString;
    /// <summary>
    /// Holds the two letters picked, in drag order, such as "AE" when the drag goes from A to E.
    /// Before the answer is recorded, the submit coroutine replaces it with a sentence.
    /// </summary>
    public string userAnswerString;

    // Controller
    public bool isTouchingScreen;
    /// <summary>
    /// Blocks new presses on any point label once a line has been joined.
    /// ResetObjectsBeforeQuestion clears it, and so does ResetQuestionForTutorial.
    /// </summary>
    public bool isCompleteLine;
    /// <summary>
    /// Local position of the point pressed. It anchors the line sprite and is the origin for the
    /// width in SetUpLineAngle.
    /// </summary>
    Vector2 initialTouchPoint;
    /// <summary>
    /// Cursor position in world space, updated every physics step while a drag is active.
    /// </summary>
    Vector2 currentTouchPoint;
    /// <summary>
    /// Maps point indices to letters: 0 is A and 7 is H. The answer options are compared against
    /// these letters.
    /// </summary>
    string[] pointStringArray = {"A", "B", "C", "D", "E", "F", "G", "H"};

    // break part
    public Sprite[] blueBrokenSpriteArray = new Sprite[6];
    public Sprite[] redBrokenSpriteArray = new Sprite[6];
    public Sprite[] greenBrokenSpriteArray = new Sprite[6];
    public Sprite[] purpleBrokenSpriteArray = new Sprite[6];
    public Sprite[] yellowBrokenSpriteArray = new Sprite[6];
    /// <summary>
    /// Components taken from brokenPiecesObjectArray in OnStart, one for each slot.
    /// SetUpBrokenPieces walks this array, so the five colour arrays need at least six entries
    /// each.
    /// </summary>
    UI2DSprite[] brokenPieces2DSpriteClassArray = new UI2DSprite[6];
    public GameObject brokenPiecesParent;
    public GameObject[] brokenPiecesObjectArray = new GameObject[6];

    // door part
    public GameObject leftDoorObject, rightDoorObject, leftGuardianObject, rightGuardianObject, leftGuardianParent, rightGuardianParent;
    /// <summary>
    /// TweenPosition components on the guardian parents. They are switched on for one second during
    /// the correct sequence and switched off again on reset.
    /// </summary>
    TweenPosition leftGuardianParentTPClass, rightGuardianParentTPClass;
    /// <summary>
    /// Captured in OnStart before any tween moves these objects. ResetObjectsBeforeQuestion puts
    /// them back at these values before each question.
    /// </summary>
    Vector3 initialLeftDoorPosition, initialRightDoorPosition, initialLeftGuardianPosition, initialRightGuardianPosition;
    /// <summary>
    /// Target positions for the six broken pieces, paired with them by index in the wrong-answer
    /// sequence.
    /// </summary>
    public GameObject[] targetBrokenPiecesPoint = new GameObject[6];

    // audio part
    public AudioClip gemBreakingAudio, doorOpenAudio, gemSeparatingAudio;
    public AudioSource sfxAudioSource;

    // voice-over
    // general voice over
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    // number voice over
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;
    VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    // particle
    public GameObject gemBrokenParticle;

    // answer part
    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;
    /// <summary>
    /// Passed to every gem set-up call so that the gem script can set the sprite shown in the
    /// answer display.
    /// </summary>
    public UI2DSprite answerGemSpriteClass;
    /// <summary>
    /// Each of these four lines is shown by SetUpRealQuestion when answer_option_1 contains its
    /// letter pair, and all four are hidden before each question.
    /// </summary>
    public GameObject answerLineAEObject;
    public GameObject answerLineBFObject;
    public GameObject answerLineCGObject;
    public GameObject answerLineDHObject;

    /// <summary>
    /// Cached in OnStart. The point entries let colour and alpha be set without calling
    /// GetComponent on every update.
    /// </summary>
    UI2DSprite line2DSpriteClass,
                        pointA2DSpriteClass, 
                        pointB2DSpriteClass, 
                        pointC2DSpriteClass, 
                        pointD2DSpriteClass, 
                        pointE2DSpriteClass, 
                        pointF2DSpriteClass, 
                        pointG2DSpriteClass, 
                        pointH2DSpriteClass;

    /// <summary>
    /// SetPointObjectsColor gives every entry the same point sprite, so the answer display matches
    /// the colour of the current difficulty.
    /// </summary>
    public UI2DSprite[] answerPointScriptClassArray = new UI2DSprite[8];

    /// <summary>
    /// Deserializes the payload with Newtonsoft into the typed response. In adaptive mode it also
    /// tells the manager how many questions each difficulty holds. For example, groups {"1": 6
    /// questions, "2": 4 questions} produce the map {1: 6, 2: 4}.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P250>(jsonString);

        // In normal mode only the deserialization happens. The grouped all_questions list is read
        // only in adaptive mode.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);

            Dictionary<int, int> totalQuestionsForDifficulties = new Dictionary<int, int>();
            for (int i = 0, count = questionData.data.all_questions.Count; i < count; i++)
            {
                // int.Parse throws if a difficulty is not a whole number, and Dictionary.Add
                // throws if two groups share the same difficulty. Each difficulty group must
                // therefore be unique and numeric.
                totalQuestionsForDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulties);
        }
    }

    /// <summary>
    /// Returns the question list of the first group whose difficulty string equals the argument
    /// exactly, so "1" matches and "01" does not. It returns null when no group matches.
    /// </summary>
    private List<ResponseQuestion_P250> GetQuestions(string difficulty)
    {
        for (int i = 0, count = questionData.data.all_questions.Count; i < count; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
                return questionData.data.all_questions[i].questions;
        }

        return null;
    }

    /// <summary>
    /// Hands the base class the typed data object that DeserializeObjectFromJson produced.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Chooses where the current question comes from. In tutorial, or when useDummyData is set, it
    /// takes the built-in list at the base index. Otherwise normal mode takes data.questions at the
    /// base index, and adaptive mode takes the manager's current difficulty group at the manager's
    /// own index.
    /// </summary>
    protected ResponseQuestion_P250 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (useDummyData == false)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    // The difficulty level is turned into a string because the groups are keyed by
                    // their JSON string. If no group matches, GetQuestions returns null and the
                    // indexing on the next lines throws.
                    List<ResponseQuestion_P250> questions = GetQuestions(difficulty.ToString());
                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[questionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }
        else
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
        // Reached only when neither normal nor adaptive mode is active. It then uses the built-in
        // list.
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// One-time scene set-up. It starts voice-over and music, caches every component that later
    /// methods use, records the starting positions of the doors and guardians, covers the screen
    /// and builds the built-in questions.
    /// </summary>
    protected override void OnStart()
    {
        #region VO
        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        #endregion

        // assign background music and play bg
        this.GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isInteractiveTutorial = false;
        isCorrect = false;
        // Resets the base question index before it is read into currentQuestionId below.
        ResetCurrentQuestionIndex();

        currentQuestionId = GetCurrentQuestionIndex();

        line2DSpriteClass = lineSpriteObject.GetComponent<UI2DSprite>();
        pointA2DSpriteClass = pointAObject.GetComponent<UI2DSprite>();
        pointB2DSpriteClass = pointBObject.GetComponent<UI2DSprite>();
        pointC2DSpriteClass = pointCObject.GetComponent<UI2DSprite>();
        pointD2DSpriteClass = pointDObject.GetComponent<UI2DSprite>();
        pointE2DSpriteClass = pointEObject.GetComponent<UI2DSprite>();
        pointF2DSpriteClass = pointFObject.GetComponent<UI2DSprite>();
        pointG2DSpriteClass = pointGObject.GetComponent<UI2DSprite>();
        pointH2DSpriteClass = pointHObject.GetComponent<UI2DSprite>();

        leftGuardianParentTPClass = leftGuardianParent.GetComponent<TweenPosition>();
        rightGuardianParentTPClass = rightGuardianParent.GetComponent<TweenPosition>();

        // These caches have to be filled before SetUpAllInitialPositions, which calls into every
        // one of them.
        squareGemScript = squareParent.GetComponent<P04_GemScript_250_AL>();
        rectangleGemScript = rectangleParent.GetComponent<P04_GemScript_250_AL>();
        triangleGemScript = triangleParent.GetComponent<P04_GemScript_250_AL>();
        diamondGemScript = diamondParent.GetComponent<P04_GemScript_250_AL>();
        roundedRectangleGemScript = roundedRectangleParent.GetComponent<P04_GemScript_250_AL>();
        crossGemScript = crossParent.GetComponent<P04_GemScript_250_AL>();
        hexagonGemScript = hexagonParent.GetComponent<P04_GemScript_250_AL>();
        rhombusGemScript = rhombusParent.GetComponent<P04_GemScript_250_AL>();
        pieGemScript = pieParent.GetComponent<P04_GemScript_250_AL>();
        diagonalStripeGemScript = diagonalStripeParent.GetComponent<P04_GemScript_250_AL>();
        lShapeGemScript = lShapeParent.GetComponent<P04_GemScript_250_AL>();
        houseGemScript = houseParent.GetComponent<P04_GemScript_250_AL>();
        heartGemScript = heartParent.GetComponent<P04_GemScript_250_AL>();
        moonGemScript = moonParent.GetComponent<P04_GemScript_250_AL>();
        sunGemScript = sunParent.GetComponent<P04_GemScript_250_AL>();
        tearDropGemScript = tearDropParent.GetComponent<P04_GemScript_250_AL>();

        // Runs six times, the length of the sprite array. brokenPiecesObjectArray must hold six
        // objects, each with a UI2DSprite.
        for (int i = 0; i < brokenPieces2DSpriteClassArray.Length; i++)
        {
            brokenPieces2DSpriteClassArray[i] = brokenPiecesObjectArray[i].GetComponent<UI2DSprite>();
        }

        // Each gem script records where its pieces start before any question can move them.
        SetUpAllInitialPositions();

        initialLeftDoorPosition = leftDoorObject.transform.localPosition;
        initialRightDoorPosition = rightDoorObject.transform.localPosition;

        initialLeftGuardianPosition = leftGuardianObject.transform.localPosition;
        initialRightGuardianPosition = rightGuardianObject.transform.localPosition;

        ownQuestionIndex = 0;

        // The cover starts full size and visible. The initializing coroutines later shrink it to
        // zero to reveal the board.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // Has to run here, because the tutorial path through InitializeQuestion indexes
        // dummyQuestionList straight away.
        GenerateDummyQuestions();

        Debug.Log ("on start() now");
    }

    /// <summary>
    /// In adaptive mode, both the new-question and replay callbacks of the manager run
    /// InitializeQuestion. The full reset and set-up sequence is the same either way.
    /// </summary>
    protected override void SetUpGame()
    {
        if(GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized()
    {
        
    }

    /// <summary>
    /// The first question is set up as soon as the base class reports that the game has started.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
        
    }

    /// <summary>
    /// Resets the scene first so that nothing from the last question remains. It then sets up a
    /// built-in question during tutorial or a real one once the game has started. In any other
    /// status, only the reset happens.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log ("initialize question for state" + GetCurrentGameStatus());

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

        Debug.Log ("finish initialize question");
    }

    protected override void ProceedToGameTutorial()
    {
        Debug.Log ("proceed to game tutorial () now");

        // The tutorial starts through a coroutine, which waits briefly and then calls
        // InitializeQuestion.
        StartCoroutine(StartInteractiveTutorialAnimation());
    }

    protected override void ProceedToPlayingGame()
    {
        Debug.Log ("proceed to play in game () now");

        StartGame();
    }

    /// <summary>
    /// Checks the joined pair against the four answer options. A pair counts as correct when both
    /// letters appear in the same option, so a drag from E to A matches "AE" just as a drag from A
    /// to E does. Options written as "0" contain neither letter and never match.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        // Hides the hint hand as soon as an answer arrives. The hand is shown again at the end of
        // RunAnimationOfInitializingQuestion.
        this.gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), false);

        Debug.Log ("left point: " + pointStringArray[leftPointID] + ", right point: " + pointStringArray[rightPointID]);
        isCorrect = false;

        // For example, leftPointID 1 and rightPointID 5 give "BF".
        userAnswerString = pointStringArray[leftPointID] + pointStringArray[rightPointID];

        if (
            (currentQuestionClass.answer_option_1.Contains(pointStringArray[leftPointID]) && currentQuestionClass.answer_option_1.Contains(pointStringArray[rightPointID]))
            || (currentQuestionClass.answer_option_2.Contains(pointStringArray[leftPointID]) && currentQuestionClass.answer_option_2.Contains(pointStringArray[rightPointID]))
            || (currentQuestionClass.answer_option_3.Contains(pointStringArray[leftPointID]) && currentQuestionClass.answer_option_3.Contains(pointStringArray[rightPointID]))
            || (currentQuestionClass.answer_option_4.Contains(pointStringArray[leftPointID]) && currentQuestionClass.answer_option_4.Contains(pointStringArray[rightPointID]))
        )
        {
            isCorrect = true;
        }

        // Only the two active statuses start a coroutine. In any other status, the result is
        // worked out but nothing plays.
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
    /// The next question goes straight through the same reset and set-up sequence as the first.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log ("run next question animation");

        InitializeQuestion();
    }

    /// <summary>
    /// Builds five questions, all at difficulty 1, with names that SetUpDifficulty1 recognises. The
    /// same five field objects are rewritten on each call, and a new list then holds them.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P250>();
        dummyQuestion1.id = "1";
        dummyQuestion1.question = "Triangle 1";
        dummyQuestion1.difficulty = "1";
        // Only the pair B and F passes for this question, because the other three options are "0".
        dummyQuestion1.answer_option_1 = "BF";
        dummyQuestion1.answer_option_2 = "0";
        dummyQuestion1.answer_option_3 = "0";
        dummyQuestion1.answer_option_4 = "0";
        
        dummyQuestion2.id = "2";
        dummyQuestion2.question = "Triangle 2";
        dummyQuestion2.difficulty = "1";
        dummyQuestion2.answer_option_1 = "DH";
        dummyQuestion2.answer_option_2 = "0";
        dummyQuestion2.answer_option_3 = "0";
        dummyQuestion2.answer_option_4 = "0";

        dummyQuestion3.id = "3";
        dummyQuestion3.question = "Square 1";
        dummyQuestion3.difficulty = "1";
        // All four pairs through opposite points are accepted here.
        dummyQuestion3.answer_option_1 = "AE";
        dummyQuestion3.answer_option_2 = "BF";
        dummyQuestion3.answer_option_3 = "CG";
        dummyQuestion3.answer_option_4 = "DH";

        dummyQuestion4.id = "4";
        dummyQuestion4.question = "Square 2";
        dummyQuestion4.difficulty = "1";
        dummyQuestion4.answer_option_1 = "AE";
        dummyQuestion4.answer_option_2 = "BF";
        dummyQuestion4.answer_option_3 = "CG";
        dummyQuestion4.answer_option_4 = "DH";

        dummyQuestion5.id = "5";
        dummyQuestion5.question = "Rectangle 1";
        dummyQuestion5.difficulty = "1";
        dummyQuestion5.answer_option_1 = "BF";
        dummyQuestion5.answer_option_2 = "DH";
        dummyQuestion5.answer_option_3 = "0";
        dummyQuestion5.answer_option_4 = "0";

        // add to list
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
    /// While a drag is active, this moves the dragged marker to the cursor on each physics step and
    /// stretches and turns the line toward it. The Vector2 cast drops the z coordinate of the world
    /// point.
    /// </summary>
    void FixedUpdate()
    {
        if (isTouchingScreen == true)
        {
            currentTouchPoint = (Vector2)UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            draggedItemSpriteObject.transform.position = currentTouchPoint;

            // The marker's local position is passed in, and SetUpLineAngle measures its angle from
            // that same position. The width and the angle therefore both follow the cursor.
            SetUpLineAngle(draggedItemSpriteObject.transform.localPosition);
        }
    }

    /// <summary>
    /// Submits using whatever leftPointID and rightPointID currently hold. Before any line is
    /// joined, both are 0 after the reset.
    /// </summary>
    public void OnClickSubmitButton()
    {
        Debug.Log ("pressing submit button" );
        
        OnAnswerSubmitted();
    }


    /// <summary>
    /// Each label handler starts a drag from its own point and passes that point's fixed index: A
    /// is 0 and H is 7. Once a line has been joined, the handlers do nothing until the next reset.
    /// </summary>
    public void OnPressPointALabel()
    {
        if (isCompleteLine == false)
        {
            SetUpInitialPoint(pointAObject, 0);
        }
    }

    public void OnPressPointBLabel()
    {
        if (isCompleteLine == false)
        {
            SetUpInitialPoint(pointBObject, 1);
        }
    }

    public void OnPressPointCLabel()
    {
        if (isCompleteLine == false)
        {
            SetUpInitialPoint(pointCObject, 2);
        }
    }

    public void OnPressPointDLabel()
    {
        if (isCompleteLine == false)
        {
            SetUpInitialPoint(pointDObject, 3);
        }
    }

    public void OnPressPointELabel()
    {
        if (isCompleteLine == false)
        {
            SetUpInitialPoint(pointEObject, 4);
        }
    }

    public void OnPressPointFLabel()
    {
        if (isCompleteLine == false)
        {
            SetUpInitialPoint(pointFObject, 5);
        }
    }

    public void OnPressPointGLabel()
    {
        if (isCompleteLine == false)
        {
            SetUpInitialPoint(pointGObject, 6);
        }
    }

    public void OnPressPointHLabel()
    {
        if (isCompleteLine == false)
        {
            SetUpInitialPoint(pointHObject, 7);
        }
    }

    /// <summary>
    /// Ends a drag. If the detector on the dragged marker reports a linkable point, the line is
    /// completed on that point, which also submits the answer. Otherwise the line is hidden and the
    /// points get back the sprite for the current difficulty, which clears the grey tint on the
    /// start point.
    /// </summary>
    public void OnReleasePointLabels()
    {
        Debug.Log ("release points");

        isTouchingScreen = false;

        if (isCompleteLine == false)
        {
            // The isCompleteLine check above was made before FormingCompleteLine sets the flag, so
            // the marker below is still hidden and its detector switched off after a successful
            // join.
            if (draggedItemSpriteObject.GetComponent<P04_DetectorScript_250_AL>().isLinkable == true)
            {
                FormingCompleteLine(draggedItemSpriteObject.GetComponent<P04_DetectorScript_250_AL>().collidedObject);
            }
            else
            {
                // not forming complete line
                lineSpriteObject.SetActive(false);

                // The colour choice follows the same difficulty mapping that the SetUpDifficulty
                // methods use: 1 blue, 2 green, 3 purple, 4 yellow and 5 red.
                switch (ReturnCurrentDifficulty().ToString())
                {
                    case "1":
                        // blue
                        SetPointObjectsColor(bluePointSprite);
                        break;
                    case "2":
                        // green
                        SetPointObjectsColor(greenPointSprite);
                        break;
                    case "3":
                        // purple
                        SetPointObjectsColor(purplePointSprite);
                        break;
                    case "4":
                        // yellow
                        SetPointObjectsColor(yellowPointSprite);
                        break;
                    case "5":
                        // red
                        SetPointObjectsColor(redPointSprite);
                        break;
                    default:
                        Debug.Log ("error in set up real question");
                        break;
                }
            }

            // Hiding the marker and switching its detector off in both branches stops
            // FixedUpdate's stale position from affecting the next press.
            draggedItemSpriteObject.SetActive(false);
            draggedItemSpriteObject.GetComponent<P04_DetectorScript_250_AL>().OnOffDetector(false, null);
        }
    }

    /// <summary>
    /// Tutorial set-up. It turns on the base flag so that GetCurrentQuestion reads the built-in
    /// list, and always uses the difficulty 1 shapes and blue points.
    /// </summary>
    void SetUpDummyQuestion()
    {
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion();

        Debug.Log ("set up dummy question: " + currentQuestionClass.question + ", option list: " + currentQuestionClass.answer_option_1 + ", " + currentQuestionClass.answer_option_2 + ", " + currentQuestionClass.answer_option_3 + ", " + currentQuestionClass.answer_option_4);

        answerString = currentQuestionClass.question;

        SetUpDifficulty1();
    }

    /// <summary>
    /// Real-question set-up. It clears the base flag so that GetCurrentQuestion reads the JSON
    /// data, shows the answer lines named in answer_option_1, builds the shape for the current
    /// difficulty and turns on the main sprite of the chosen gem.
    /// </summary>
    void SetUpRealQuestion()
    {
        useDummyData = false;

        currentQuestionClass = GetCurrentQuestion();

        Debug.Log ("set up question: " + currentQuestionClass.question + ", option list: " + currentQuestionClass.answer_option_1 + ", " + currentQuestionClass.answer_option_2 + ", " + currentQuestionClass.answer_option_3 + ", " + currentQuestionClass.answer_option_4);

        answerString = currentQuestionClass.question;

        // Only answer_option_1 is checked here. A question whose first option is "BF" shows just
        // the BF answer line, even when other options are correct.
        if (currentQuestionClass.answer_option_1.Contains("AE"))
        {
            answerLineAEObject.SetActive(true);
        }

        if (currentQuestionClass.answer_option_1.Contains("BF"))
        {
            answerLineBFObject.SetActive(true);
        }

        if (currentQuestionClass.answer_option_1.Contains("CG"))
        {
            answerLineCGObject.SetActive(true);
        }

        if (currentQuestionClass.answer_option_1.Contains("DH"))
        {
            answerLineDHObject.SetActive(true);
        }

        // The difficulty is compared as text, so only the levels 1 to 5 pick a shape. Any other
        // value logs and leaves selectedShapeParent null.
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
                Debug.Log ("error in set up real question");
                break;
        }

        // selectedShapeParent stays null when the question name matches no case in the difficulty
        // switch. In that case, the main sprite step is skipped and only a log line is written.
        if (selectedShapeParent != null)
        {
            Debug.Log ("change main sprite to 1f");
            selectedShapeParent.GetComponent<P04_GemScript_250_AL>().OnOffMainSpriteObject(true);
        }
        else
        {
            Debug.Log ("error, selectedShapeParent is empty!!");
        }
    }

    /// <summary>
    /// Matches the question name exactly against six cases. It activates the matching shape root,
    /// records it as selectedShapeParent and passes the variant number to the gem script. The point
    /// sprites become blue even when no case matches.
    /// </summary>
    void SetUpDifficulty1()
    {
        switch (currentQuestionClass.question)
        {
            case "Square 1":
                selectedShapeParent = squareParent;
                squareParent.SetActive(true);
                squareGemScript.SetUpBlueSquareGem(1, answerGemSpriteClass);
                break;
            case "Square 2":
                selectedShapeParent = squareParent;
                squareParent.SetActive(true);
                squareGemScript.SetUpBlueSquareGem(2, answerGemSpriteClass);
                break;
            case "Rectangle 1":
                selectedShapeParent = rectangleParent;
                rectangleParent.SetActive(true);
                rectangleGemScript.SetUpBlueRectangleGem(1, answerGemSpriteClass);
                break;
            case "Rectangle 2":
                selectedShapeParent = rectangleParent;
                rectangleParent.SetActive(true);
                rectangleGemScript.SetUpBlueRectangleGem(2, answerGemSpriteClass);
                break;
            case "Triangle 1":
                selectedShapeParent = triangleParent;
                triangleParent.SetActive(true);
                triangleGemScript.SetUpBlueTriangleGem(1, answerGemSpriteClass);
                break;
            case "Triangle 2":
                selectedShapeParent = triangleParent;
                triangleParent.SetActive(true);
                triangleGemScript.SetUpBlueTriangleGem(2, answerGemSpriteClass);
                break;
            default:
                Debug.Log ("error in set up difficulty 1 shape id: " + currentQuestionClass.question);
                break;
        }

        SetPointObjectsColor(bluePointSprite);
    }

    /// <summary>
    /// Works the same way as SetUpDifficulty1 for the three green shapes, each with two variants.
    /// </summary>
    void SetUpDifficulty2()
    {
        switch (currentQuestionClass.question)
        {
            case "Diamond 1":
                selectedShapeParent = diamondParent;
                diamondParent.SetActive(true);
                diamondGemScript.SetUpGreenDiamondGem(1, answerGemSpriteClass);
                break;
            case "Diamond 2":
                selectedShapeParent = diamondParent;
                diamondParent.SetActive(true);
                diamondGemScript.SetUpGreenDiamondGem(2, answerGemSpriteClass);
                break;
            case "Rounded Rectangle 1":
                selectedShapeParent = roundedRectangleParent;
                roundedRectangleParent.SetActive(true);
                roundedRectangleGemScript.SetUpGreenRoundedRectangleGem(1, answerGemSpriteClass);
                break;
            case "Rounded Rectangle 2":
                selectedShapeParent = roundedRectangleParent;
                roundedRectangleParent.SetActive(true);
                roundedRectangleGemScript.SetUpGreenRoundedRectangleGem(2, answerGemSpriteClass);
                break;
            case "Cross 1":
                selectedShapeParent = crossParent;
                crossParent.SetActive(true);
                crossGemScript.SetUpGreenCrossGem(1, answerGemSpriteClass);
                break;
            case "Cross 2":
                selectedShapeParent = crossParent;
                crossParent.SetActive(true);
                crossGemScript.SetUpGreenCrossGem(2, answerGemSpriteClass);
                break;
            default:
                Debug.Log ("error in set up difficulty 2 shape id: " + currentQuestionClass.question);
                break;
        }

        SetPointObjectsColor(greenPointSprite);
    }

    /// <summary>
    /// Works the same way for the three purple shapes, each with two variants.
    /// </summary>
    void SetUpDifficulty3()
    {
        switch (currentQuestionClass.question)
        {
            case "Hexagon 1":
                selectedShapeParent = hexagonParent;
                hexagonParent.SetActive(true);
                hexagonGemScript.SetUpPurpleHexagonGem(1, answerGemSpriteClass);
                break;
            case "Hexagon 2":
                selectedShapeParent = hexagonParent;
                hexagonParent.SetActive(true);
                hexagonGemScript.SetUpPurpleHexagonGem(2, answerGemSpriteClass);
                break;
            case "Rhombus 1":
                selectedShapeParent = rhombusParent;
                rhombusParent.SetActive(true);
                rhombusGemScript.SetUpPurpleRhombusGem(1, answerGemSpriteClass);
                break;
            case "Rhombus 2":
                selectedShapeParent = rhombusParent;
                rhombusParent.SetActive(true);
                rhombusGemScript.SetUpPurpleRhombusGem(2, answerGemSpriteClass);
                break;
            case "Pie 1":
                selectedShapeParent = pieParent;
                pieParent.SetActive(true);
                pieGemScript.SetUpPurplePieGem(1, answerGemSpriteClass);
                break;
            case "Pie 2":
                selectedShapeParent = pieParent;
                pieParent.SetActive(true);
                pieGemScript.SetUpPurplePieGem(2, answerGemSpriteClass);
                break;
            default:
                Debug.Log ("error in set up difficulty 3 shape id: " + currentQuestionClass.question);
                break;
        }

        SetPointObjectsColor(purplePointSprite);
    }

    /// <summary>
    /// Works the same way for the three yellow shapes, each with four variants numbered 1 to 4.
    /// </summary>
    void SetUpDifficulty4()
    {
        switch (currentQuestionClass.question)
        {
            case "Diagonal Stripe 1":
                selectedShapeParent = diagonalStripeParent;
                diagonalStripeParent.SetActive(true);
                diagonalStripeGemScript.SetUpYellowStripeGem(1, answerGemSpriteClass);
                break;
            case "Diagonal Stripe 2":
                selectedShapeParent = diagonalStripeParent;
                diagonalStripeParent.SetActive(true);
                diagonalStripeGemScript.SetUpYellowStripeGem(2, answerGemSpriteClass);
                break;
            case "Diagonal Stripe 3":
                selectedShapeParent = diagonalStripeParent;
                diagonalStripeParent.SetActive(true);
                diagonalStripeGemScript.SetUpYellowStripeGem(3, answerGemSpriteClass);
                break;
            case "Diagonal Stripe 4":
                selectedShapeParent = diagonalStripeParent;
                diagonalStripeParent.SetActive(true);
                diagonalStripeGemScript.SetUpYellowStripeGem(4, answerGemSpriteClass);
                break;
            case "L Shape 1":
                selectedShapeParent = lShapeParent;
                lShapeParent.SetActive(true);
                lShapeGemScript.SetUpYellowLShapeGem(1, answerGemSpriteClass);
                break;
            case "L Shape 2":
                selectedShapeParent = lShapeParent;
                lShapeParent.SetActive(true);
                lShapeGemScript.SetUpYellowLShapeGem(2, answerGemSpriteClass);
                break;
            case "L Shape 3":
                selectedShapeParent = lShapeParent;
                lShapeParent.SetActive(true);
                lShapeGemScript.SetUpYellowLShapeGem(3, answerGemSpriteClass);
                break;
            case "L Shape 4":
                selectedShapeParent = lShapeParent;
                lShapeParent.SetActive(true);
                lShapeGemScript.SetUpYellowLShapeGem(4, answerGemSpriteClass);
                break;
            case "House 1":
                selectedShapeParent = houseParent;
                houseParent.SetActive(true);
                houseGemScript.SetUpYellowHouseGem(1, answerGemSpriteClass);
                break;
            case "House 2":
                selectedShapeParent = houseParent;
                houseParent.SetActive(true);
                houseGemScript.SetUpYellowHouseGem(2, answerGemSpriteClass);
                break;
            case "House 3":
                selectedShapeParent = houseParent;
                houseParent.SetActive(true);
                houseGemScript.SetUpYellowHouseGem(3, answerGemSpriteClass);
                break;
            case "House 4":
                selectedShapeParent = houseParent;
                houseParent.SetActive(true);
                houseGemScript.SetUpYellowHouseGem(4, answerGemSpriteClass);
                break;
            default:
                Debug.Log ("error in set up difficulty 4 shape id: " + currentQuestionClass.question);
                break;
        }

        SetPointObjectsColor(yellowPointSprite);
    }

    /// <summary>
    /// Works the same way for the four red shapes. Sun has two variants, and Heart, Moon and
    /// Teardrop have four each. The names must match exactly, so "Teardrop" written as two words
    /// falls through to the log.
    /// </summary>
    void SetUpDifficulty5()
    {
        switch (currentQuestionClass.question)
        {
            case "Heart 1":
                selectedShapeParent = heartParent;
                heartParent.SetActive(true);
                heartGemScript.SetUpRedHeartGem(1, answerGemSpriteClass);
                break;
            case "Heart 2":
                selectedShapeParent = heartParent;
                heartParent.SetActive(true);
                heartGemScript.SetUpRedHeartGem(2, answerGemSpriteClass);
                break;
            case "Heart 3":
                selectedShapeParent = heartParent;
                heartParent.SetActive(true);
                heartGemScript.SetUpRedHeartGem(3, answerGemSpriteClass);
                break;
            case "Heart 4":
                selectedShapeParent = heartParent;
                heartParent.SetActive(true);
                heartGemScript.SetUpRedHeartGem(4, answerGemSpriteClass);
                break;
            case "Moon 1":
                selectedShapeParent = moonParent;
                moonParent.SetActive(true);
                moonGemScript.SetUpRedMoonGem(1, answerGemSpriteClass);
                break;
            case "Moon 2":
                selectedShapeParent = moonParent;
                moonParent.SetActive(true);
                moonGemScript.SetUpRedMoonGem(2, answerGemSpriteClass);
                break;
            case "Moon 3":
                selectedShapeParent = moonParent;
                moonParent.SetActive(true);
                moonGemScript.SetUpRedMoonGem(3, answerGemSpriteClass);
                break;
            case "Moon 4":
                selectedShapeParent = moonParent;
                moonParent.SetActive(true);
                moonGemScript.SetUpRedMoonGem(4, answerGemSpriteClass);
                break;
            case "Sun 1":
                selectedShapeParent = sunParent;
                sunParent.SetActive(true);
                sunGemScript.SetUpRedSunGem(1, answerGemSpriteClass);
                break;
            case "Sun 2":
                selectedShapeParent = sunParent;
                sunParent.SetActive(true);
                sunGemScript.SetUpRedSunGem(2, answerGemSpriteClass);
                break;
            case "Teardrop 1":
                selectedShapeParent = tearDropParent;
                tearDropParent.SetActive(true);
                tearDropGemScript.SetUpRedTearDropGem(1, answerGemSpriteClass);
                break;
            case "Teardrop 2":
                selectedShapeParent = tearDropParent;
                tearDropParent.SetActive(true);
                tearDropGemScript.SetUpRedTearDropGem(2, answerGemSpriteClass);
                break;
            case "Teardrop 3":
                selectedShapeParent = tearDropParent;
                tearDropParent.SetActive(true);
                tearDropGemScript.SetUpRedTearDropGem(3, answerGemSpriteClass);
                break;
            case "Teardrop 4":
                selectedShapeParent = tearDropParent;
                tearDropParent.SetActive(true);
                tearDropGemScript.SetUpRedTearDropGem(4, answerGemSpriteClass);
                break;
            default:
                Debug.Log ("error in set up difficulty 5 shape id: " + currentQuestionClass.question);
                break;
        }

        SetPointObjectsColor(redPointSprite);
    }

    /// <summary>
    /// Starts a drag. The line sprite is anchored on the pressed point with a width of 1, the point
    /// is tinted grey, and the detector marker is switched on. isTouchingScreen is then set, so
    /// that FixedUpdate begins to follow the cursor.
    /// </summary>
    void SetUpInitialPoint(GameObject in_pointObject, int in_leftPointID)
    {
        Debug.Log ("set up initial point: " + in_leftPointID);

        // The line and the SetUpLineAngle distance both use this local position, so all the points
        // and the line are expected to share the same local space.
        initialTouchPoint = in_pointObject.transform.localPosition;

        line2DSpriteClass.width = 1;
        lineSpriteObject.SetActive(true);
        lineSpriteObject.transform.localPosition = initialTouchPoint;
        in_pointObject.GetComponent<UI2DSprite>().color = Color.grey;

        leftPointID = in_leftPointID;

        draggedItemSpriteObject.SetActive(true);
        draggedItemSpriteObject.GetComponent<P04_DetectorScript_250_AL>().OnOffDetector(true, in_pointObject);

        isTouchingScreen = true;
    }

    /// <summary>
    /// Joins the line onto the point it was released over. It records that point's index, snaps the
    /// marker onto it, fixes the line's length and angle, locks further presses and submits the
    /// answer right away.
    /// </summary>
    public void FormingCompleteLine(GameObject in_collidedObject)
    {
        Debug.Log ("forming complete line with end point: " + in_collidedObject.name);
        rightPointID = ReturnPointLabelID(in_collidedObject);
        in_collidedObject.GetComponent<UI2DSprite>().color = Color.gray;
        // The marker has to be moved before SetUpLineAngle runs, because that method takes the
        // angle from the marker's position. Otherwise the line would point at the release position
        // and not at the end point.
        draggedItemSpriteObject.transform.localPosition = in_collidedObject.transform.localPosition;

        SetUpLineAngle(in_collidedObject.transform.localPosition);

        isCompleteLine = true;

        OnAnswerSubmitted();
    }

    /// <summary>
    /// Stretches and turns the line from its anchor toward the target. The width is the distance,
    /// truncated to an int. The angle comes from Atan2(dx, dy), which measures from the y axis,
    /// plus 270 degrees, and the result is applied as -z. For example, dx = 100 and dy = 0 give 90
    /// + 270 = 360, so the rotation is 0. dx = 0 and dy = 100 give z = 270, so the rotation is
    /// -270, which is the same as 90.
    /// </summary>
    void SetUpLineAngle(Vector3 in_targetPosition)
    {
        int lineSpriteWidth = (int)Vector2.Distance(initialTouchPoint, in_targetPosition);
        line2DSpriteClass.width = lineSpriteWidth;

        Vector3 diffVector = draggedItemSpriteObject.transform.localPosition  - lineSpriteObject.transform.localPosition ; // point - player;
        float z = Mathf.Atan2(diffVector.x, diffVector.y) * Mathf.Rad2Deg + 270; // we need 270 instead of 90 because of the rotation of the sprite is south
        Quaternion Y90 = Quaternion.Euler(new Vector3(0, 0, -z)); // Y follows z axis. z = depth, y = height, x = width //
        lineSpriteObject.transform.localRotation = Y90;
    }

    /// <summary>
    /// Puts the scene back into its starting state before every question. This covers the answer
    /// state, the shapes, the points, the broken pieces, the guardians, the doors, the answer
    /// lines, the panel zoom and the cover. isCompleteLine is cleared last, so presses are accepted
    /// again.
    /// </summary>
    void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        leftPointID = 0;
        rightPointID = 0;

        instructionPanelObject.SetActive(false);
        
        // This also brings the alpha of each shape back to 1, because the correct sequence fades
        // the chosen shape to 0.
        OffAllShapeParents();
        

        // Points start hidden and fully transparent. The initializing coroutine fades them in
        // later.
        OnOffAllPointObjects(false);
        ResetBrokenPieces();
        brokenPiecesParent.SetActive(false);
        gemBrokenParticle.SetActive(false);
        // The correct sequence fades the label parent to alpha 0 and hides it, so both its alpha
        // and its active state are put back here.
        pointLabelsParent.GetComponent<UIWidget>().alpha = 1.0f;
        pointLabelsParent.SetActive(true);

        selectedShapeParent = null;

        lineSpriteObject.SetActive(false);

        // The parent tweens are switched off before their positions are zeroed, so that they
        // cannot move the parents again.
        leftGuardianParentTPClass.enabled = false;
        rightGuardianParentTPClass.enabled = false;

        leftGuardianParent.transform.localPosition = Vector3.zero;
        rightGuardianParent.transform.localPosition = Vector3.zero;

        leftDoorObject.transform.localPosition = initialLeftDoorPosition;
        rightDoorObject.transform.localPosition = initialRightDoorPosition;

        leftGuardianObject.transform.localPosition = initialLeftGuardianPosition;
        rightGuardianObject.transform.localPosition = initialRightGuardianPosition;

        answerLineAEObject.SetActive(false);
        answerLineBFObject.SetActive(false);
        answerLineCGObject.SetActive(false);
        answerLineDHObject.SetActive(false);

        // Undoes the 2x zoom and the 700-unit upward shift that RunAnimationOfInitializingQuestion
        // applies, and that the correct sequence tweens back.
        gamePanelParent.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        gamePanelParent.transform.localPosition = new Vector3(0f, 0f, 0f);
        blackCoverSpriteObject.transform.localScale = new Vector3(1f, 1f, 1f);
        blackCoverSpriteObject.SetActive(true);

        isCompleteLine = false;
    }

    /// <summary>
    /// A lighter reset that clears only the answer state and the line. It shows the points in blue
    /// again and fades them in.
    /// </summary>
    void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
        leftPointID = 0;
        rightPointID = 0;

        lineSpriteObject.SetActive(false);
        
        
        SetPointObjectsColor(bluePointSprite);
        OnOffAllPointObjects(true);

        isCompleteLine = false;
    }

    /// <summary>
    /// Turns a point object back into its index by reference comparison against the eight point
    /// fields. It returns -1 for any other object, and -1 is not a valid index into
    /// pointStringArray.
    /// </summary>
    int ReturnPointLabelID(GameObject in_gameObject)
    {
        int pointID = -1;

        if (in_gameObject == pointAObject)
        {
            pointID = 0;
        }
        else if (in_gameObject == pointBObject)
        {
            pointID = 1;
        }
        else if (in_gameObject == pointCObject)
        {
            pointID = 2;
        }
        else if (in_gameObject == pointDObject)
        {
            pointID = 3;
        }
        else if (in_gameObject == pointEObject)
        {
            pointID = 4;
        }
        else if (in_gameObject == pointFObject)
        {
            pointID = 5;
        }
        else if (in_gameObject == pointGObject)
        {
            pointID = 6;
        }
        else if (in_gameObject == pointHObject)
        {
            pointID = 7;
        }
        else
        {
            Debug.Log ("error in return point label id");
        }

        return pointID;
    }

    void OnOffButtons(bool in_isOn)
    {
        if (isInteractiveTutorial == false)
        {
            // no action
        }
    }

    /// <summary>
    /// Called once from OnStart, after the gem scripts are cached, so that every one of the sixteen
    /// gem scripts runs SetUpInitialPositionForPieces before the first question.
    /// </summary>
    void SetUpAllInitialPositions()
    {
        squareGemScript.SetUpInitialPositionForPieces();
        rectangleGemScript.SetUpInitialPositionForPieces();
        triangleGemScript.SetUpInitialPositionForPieces();
        diamondGemScript.SetUpInitialPositionForPieces();
        roundedRectangleGemScript.SetUpInitialPositionForPieces();
        crossGemScript.SetUpInitialPositionForPieces();
        hexagonGemScript.SetUpInitialPositionForPieces();
        rhombusGemScript.SetUpInitialPositionForPieces();
        pieGemScript.SetUpInitialPositionForPieces();
        diagonalStripeGemScript.SetUpInitialPositionForPieces();
        lShapeGemScript.SetUpInitialPositionForPieces();
        houseGemScript.SetUpInitialPositionForPieces();
        heartGemScript.SetUpInitialPositionForPieces();
        moonGemScript.SetUpInitialPositionForPieces();
        sunGemScript.SetUpInitialPositionForPieces();
        tearDropGemScript.SetUpInitialPositionForPieces();
    }

    /// <summary>
    /// Hides every shape root and sets its UIWidget alpha back to 1. Each root must carry a
    /// UIWidget.
    /// </summary>
    void OffAllShapeParents()
    {
        squareParent.SetActive(false);
        rectangleParent.SetActive(false);
        triangleParent.SetActive(false);
        diamondParent.SetActive(false);
        roundedRectangleParent.SetActive(false);
        crossParent.SetActive(false);
        hexagonParent.SetActive(false);
        rhombusParent.SetActive(false);
        pieParent.SetActive(false);
        diagonalStripeParent.SetActive(false);
        lShapeParent.SetActive(false);
        houseParent.SetActive(false);
        heartParent.SetActive(false);
        moonParent.SetActive(false);
        sunParent.SetActive(false);
        tearDropParent.SetActive(false);

        squareParent.GetComponent<UIWidget>().alpha = 1.0f;
        rectangleParent.GetComponent<UIWidget>().alpha = 1.0f;
        triangleParent.GetComponent<UIWidget>().alpha = 1.0f;
        diamondParent.GetComponent<UIWidget>().alpha = 1.0f;
        roundedRectangleParent.GetComponent<UIWidget>().alpha = 1.0f;
        crossParent.GetComponent<UIWidget>().alpha = 1.0f;
        hexagonParent.GetComponent<UIWidget>().alpha = 1.0f;
        rhombusParent.GetComponent<UIWidget>().alpha = 1.0f;
        pieParent.GetComponent<UIWidget>().alpha = 1.0f;
        diagonalStripeParent.GetComponent<UIWidget>().alpha = 1.0f;
        lShapeParent.GetComponent<UIWidget>().alpha = 1.0f;
        houseParent.GetComponent<UIWidget>().alpha = 1.0f;
        heartParent.GetComponent<UIWidget>().alpha = 1.0f;
        moonParent.GetComponent<UIWidget>().alpha = 1.0f;
        sunParent.GetComponent<UIWidget>().alpha = 1.0f;
        tearDropParent.GetComponent<UIWidget>().alpha = 1.0f;
    }

    /// <summary>
    /// Shows or hides all eight points. Showing starts a 0.5-second fade to alpha 1. Hiding sets
    /// alpha to 0 at once, so the next fade-in starts from fully transparent.
    /// </summary>
    void OnOffAllPointObjects(bool in_isOn)
    {
        pointAObject.SetActive(in_isOn);
        pointBObject.SetActive(in_isOn);
        pointCObject.SetActive(in_isOn);
        pointDObject.SetActive(in_isOn);
        pointEObject.SetActive(in_isOn);
        pointFObject.SetActive(in_isOn);
        pointGObject.SetActive(in_isOn);
        pointHObject.SetActive(in_isOn);

        if (in_isOn)
        {
            TweenAlpha.Begin(pointAObject, 0.5f, 1.0f, 0f);
            TweenAlpha.Begin(pointBObject, 0.5f, 1.0f, 0f);
            TweenAlpha.Begin(pointCObject, 0.5f, 1.0f, 0f);
            TweenAlpha.Begin(pointDObject, 0.5f, 1.0f, 0f);
            TweenAlpha.Begin(pointEObject, 0.5f, 1.0f, 0f);
            TweenAlpha.Begin(pointFObject, 0.5f, 1.0f, 0f);
            TweenAlpha.Begin(pointGObject, 0.5f, 1.0f, 0f);
            TweenAlpha.Begin(pointHObject, 0.5f, 1.0f, 0f);
        }
        else
        {
            pointA2DSpriteClass.alpha = 0f;
            pointB2DSpriteClass.alpha = 0f;
            pointC2DSpriteClass.alpha = 0f;
            pointD2DSpriteClass.alpha = 0f;
            pointE2DSpriteClass.alpha = 0f;
            pointF2DSpriteClass.alpha = 0f;
            pointG2DSpriteClass.alpha = 0f;
            pointH2DSpriteClass.alpha = 0f;
        }
    }

    /// <summary>
    /// Gives all eight points and every answer-display point the same sprite. It also sets each
    /// point's tint back to white, which clears the grey that SetUpInitialPoint and
    /// FormingCompleteLine apply.
    /// </summary>
    void SetPointObjectsColor(Sprite in_colorSprite)
    {
        pointA2DSpriteClass.sprite2D = in_colorSprite;
        pointB2DSpriteClass.sprite2D = in_colorSprite;
        pointC2DSpriteClass.sprite2D = in_colorSprite;
        pointD2DSpriteClass.sprite2D = in_colorSprite;
        pointE2DSpriteClass.sprite2D = in_colorSprite;
        pointF2DSpriteClass.sprite2D = in_colorSprite;
        pointG2DSpriteClass.sprite2D = in_colorSprite;
        pointH2DSpriteClass.sprite2D = in_colorSprite;

        pointA2DSpriteClass.color = Color.white;
        pointB2DSpriteClass.color = Color.white;
        pointC2DSpriteClass.color = Color.white;
        pointD2DSpriteClass.color = Color.white;
        pointE2DSpriteClass.color = Color.white;
        pointF2DSpriteClass.color = Color.white;
        pointG2DSpriteClass.color = Color.white;
        pointH2DSpriteClass.color = Color.white;

        for (int i = 0; i < answerPointScriptClassArray.Length; i++)
        {
            answerPointScriptClassArray[i].sprite2D = in_colorSprite;
        }
    }

    /// <summary>
    /// Hides the broken pieces and places each one at a random x between -30 and 30 with y at 0.
    /// The wrong-answer sequence starts its tweens from these positions.
    /// </summary>
    public void ResetBrokenPieces()
    {
        brokenPiecesParent.SetActive(false);

        for (int i = 0; i < brokenPiecesObjectArray.Length; i++)
        {
            float xPos = Random.Range(-30f, 30f);
            brokenPiecesObjectArray[i].SetActive(false);
            brokenPiecesObjectArray[i].transform.localPosition = new Vector3(xPos, 0f, 0f);
        }
    }

    /// <summary>
    /// Picks the piece sprite set by difficulty text: "1" blue, "2" green, "3" purple, "4" yellow
    /// and "5" red. MakePixelPerfect then sizes each piece to its new sprite. Any other value
    /// leaves the sprites unchanged and writes a log line.
    /// </summary>
    public void SetUpBrokenPieces(string in_difficulty)
    {
        switch (in_difficulty)
        {
            case "1":
                for (int i = 0; i < brokenPieces2DSpriteClassArray.Length; i++)
                {
                    brokenPieces2DSpriteClassArray[i].sprite2D = blueBrokenSpriteArray[i];
                    brokenPieces2DSpriteClassArray[i].MakePixelPerfect();
                }
                break;
            case "2":
                for (int i = 0; i < brokenPieces2DSpriteClassArray.Length; i++)
                {
                    brokenPieces2DSpriteClassArray[i].sprite2D = greenBrokenSpriteArray[i];
                    brokenPieces2DSpriteClassArray[i].MakePixelPerfect();
                }
                break;
            case "3":
                for (int i = 0; i < brokenPieces2DSpriteClassArray.Length; i++)
                {
                    brokenPieces2DSpriteClassArray[i].sprite2D = purpleBrokenSpriteArray[i];
                    brokenPieces2DSpriteClassArray[i].MakePixelPerfect();
                }
                break;
            case "4":
                for (int i = 0; i < brokenPieces2DSpriteClassArray.Length; i++)
                {
                    brokenPieces2DSpriteClassArray[i].sprite2D = yellowBrokenSpriteArray[i];
                    brokenPieces2DSpriteClassArray[i].MakePixelPerfect();
                }
                break;
            case "5":
                for (int i = 0; i < brokenPieces2DSpriteClassArray.Length; i++)
                {
                    brokenPieces2DSpriteClassArray[i].sprite2D = redBrokenSpriteArray[i];
                    brokenPieces2DSpriteClassArray[i].MakePixelPerfect();
                }
                break;
            default:
                Debug.Log ("error in set up broken pieces");
                break;
        }
    }

    /// <summary>
    /// The current difficulty as an int. Normal mode parses the base class's difficulty string, and
    /// adaptive mode asks the manager. Any other mode returns 1.
    /// </summary>
    int ReturnCurrentDifficulty()
    {
        if(GameSetting.IsNormalGameMode())
        {
            return int.Parse(GetPlayerCurrentDifficulty());
        }

        if(GameSetting.IsAdaptiveLearningMode())
        {
            return AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
        }

        return 1;
    }

	#region Animations
	/// <summary>
	/// Marks the tutorial as interactive and shows the cover. After a 0.1-second wait it sets up
	/// the first tutorial question.
	/// </summary>
	IEnumerator StartInteractiveTutorialAnimation()
	{
		isInteractiveTutorial = true;

		blackCoverSpriteObject.SetActive(true);

		yield return new WaitForSeconds(0.1f);
		InitializeQuestion();
	}

	/// <summary>
	/// After 0.2 seconds, the cover shrinks to zero over 0.5 seconds. One second later the points
	/// fade in. No zoom is applied, unlike the real-question path.
	/// </summary>
	IEnumerator RunAnimationOfInitializingTutorialQuestion()
	{
		Debug.Log ("run animation of initializing tutorial question");

		yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(0.0f, 0.0f, 0.0f));

		yield return new WaitForSeconds(1.0f);

		OnOffAllPointObjects(true);
	}

    /// <summary>
    /// After 0.1 seconds, this only hides the points. No score or answer is recorded for tutorial
    /// submissions.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log ("run animation of submitting answer during tutorial");

        yield return new WaitForSeconds(0.1f);

        OnOffAllPointObjects(false);
    }

	/// <summary>
	/// Reveals a real question in steps. The cover shrinks, then the board zooms to 2x while moving
	/// 700 units up over one second. After 1.5 seconds more the instructions and points appear,
	/// adaptive mode is told the question is ready, and the hint hand is shown.
	/// </summary>
	IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log ("run animation of initializing question");

        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(0.0f, 0.0f, 0.0f));

		yield return new WaitForSeconds(1.0f);

        TweenScale.Begin(gamePanelParent, 1.0f, new Vector3(2.0f, 2.0f, 2.0f));
        TweenPosition.Begin(gamePanelParent, 1.0f, new Vector3(0.0f, 700.0f, 0.0f));

        yield return new WaitForSeconds(1.5f);

        instructionPanelObject.SetActive(true);

        OnOffAllPointObjects(true);

        // Question ready to be answered
        if(GameSetting.IsAdaptiveLearningMode())
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();

       this.gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), true);
    }
	
	/// <summary>
	/// Plays the result, records the answer and moves on. The correct branch takes about 7.6
	/// seconds of waits (1.5 + 0.8 + 0.8 + 0.5 + 0.5 + 2.0 + 1.5). The wrong branch takes about 8.4
	/// seconds (1.8 + 0.1 + 2.0 + 1.5 + 3). Both branches then share the recording tail.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log ("run animation of submitting answer");
        JsonAnswer userAnswer = new JsonAnswer();

        instructionPanelObject.SetActive(false);
        // Both branches use selectedShapeParent, so a question whose name matched no shape case
        // leaves it null for these calls.
        if (isCorrect == true)
        {
            // correct: 
            selectedShapeParent.GetComponent<P04_GemScript_250_AL>().RunGemSeparateAnimation(userAnswerString);

            sfxAudioSource.PlayOneShot(gemSeparatingAudio);

            gemBrokenParticle.SetActive(true);
            gemBrokenParticle.GetComponent<ParticleSystem>().Play();

            yield return new WaitForSeconds(1.5f);

            // The shape and the labels fade out here. ResetObjectsBeforeQuestion later sets their
            // alpha back to 1 and reactivates the labels.
            TweenAlpha.Begin(selectedShapeParent, 0.5f, 0f, 0f);
            TweenAlpha.Begin(pointLabelsParent, 0.3f, 0f, 0f);

            yield return new WaitForSeconds(0.8f);

            selectedShapeParent.SetActive(false);
            pointLabelsParent.SetActive(false);

            // Brings the board back from the 2x zoom so that the doors are in view when they open.
            TweenScale.Begin(gamePanelParent, 0.5f, new Vector3(1.0f, 1.0f, 1.0f));
            TweenPosition.Begin(gamePanelParent, 0.5f, new Vector3(0.0f, 0.0f, 0.0f));

            yield return new WaitForSeconds(0.8f);

            sfxAudioSource.PlayOneShot(doorOpenAudio);

            // The guardians move out to x ±500 and y -420. Their parent tweens run for one second
            // alongside this, then stop.
            TweenPosition.Begin(leftGuardianObject, 1.0f, new Vector3(-500.0f, -420.0f, 0.0f));
            TweenPosition.Begin(rightGuardianObject, 1.0f, new Vector3(500.0f, -420.0f, 0.0f));

            leftGuardianParentTPClass.enabled = true;
            rightGuardianParentTPClass.enabled = true;

            yield return new WaitForSeconds(0.5f);

            // The doors slide out to x ±500 and keep their starting height. Their starting
            // positions are restored before the next question.
            TweenPosition.Begin(leftDoorObject, 1.5f, new Vector3(-500.0f, initialLeftDoorPosition.y, 0.0f));
            TweenPosition.Begin(rightDoorObject, 1.5f, new Vector3(500.0f, initialRightDoorPosition.y, 0.0f));

            yield return new WaitForSeconds(0.5f);

            leftGuardianParentTPClass.enabled = false;
            rightGuardianParentTPClass.enabled = false;

            yield return new WaitForSeconds(2.0f);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

            // The correct count goes up only in this branch. In accuracy mode, the tail of the
            // coroutine resets the count when the answer is wrong.
            IncreaseUserCorrectCount();

            userAnswer.correct = "1";

            ShowCorrect();

            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            // wrong:
            SetUpBrokenPieces(ReturnCurrentDifficulty().ToString());

            selectedShapeParent.GetComponent<P04_GemScript_250_AL>().OnOffMainSpriteVibrationAnimation(true);

            yield return new WaitForSeconds(1.8f);

            gemBrokenParticle.SetActive(true);
            gemBrokenParticle.GetComponent<ParticleSystem>().Play();

            yield return new WaitForSeconds(0.1f);

            selectedShapeParent.GetComponent<P04_GemScript_250_AL>().OnOffMainSpriteVibrationAnimation(false);

            selectedShapeParent.SetActive(false);

            sfxAudioSource.PlayOneShot(gemBreakingAudio);

            brokenPiecesParent.SetActive(true);

            // Piece i flies from its random start to targetBrokenPiecesPoint[i] in 0.2 seconds.
            // Both arrays must hold at least six entries.
            for (int i = 0; i < brokenPiecesObjectArray.Length; i++)
            {
                brokenPiecesObjectArray[i].SetActive(true);
                TweenPosition.Begin(brokenPiecesObjectArray[i], 0.2f, targetBrokenPiecesPoint[i].transform.localPosition);
            }

            yield return new WaitForSeconds(2.0f);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);

            userAnswer.correct = "0";

            ShowWrong();

            yield return new WaitForSeconds(1.5f);

             // Show animation to display the correct answer
            answerDisplayScript.PlayCorrectPanelIn();

            yield return new WaitForSeconds(3f);

            answerDisplayScript.PlayCorrectPanelOut();

        }

        yield return new WaitForSeconds(0.1f);

        // Normal mode waits a fixed 1.5 seconds. Adaptive mode waits until the manager's feedback
        // animation ends, and the do-while always yields at least one frame first.
        if(GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if(GameSetting.IsAdaptiveLearningMode())
        {
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        userAnswer.question_id = currentQuestionClass.id;
        
		// The recorded answer is a sentence chosen by the result, and it replaces the letter pair
		// the player joined.
		userAnswerString = isCorrect ? "The sliced shape is symmetrical." : "The sliced shape is not symmetrical.";
        
        userAnswer.answer = userAnswerString;

        Debug.Log("CHECK USER ANSWER: " + userAnswer.answer);

        AddUserAnswerIntoList(userAnswer);

        yield return new WaitForSeconds(0.1f);

        // Covers the board again before the progress bar update and the next question.
        blackCoverSpriteObject.SetActive (true);

        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);

        yield return new WaitForSeconds(0.3f);

        ownQuestionIndex ++;

        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

         // Only normal mode updates the score and either ends the game or moves to the next
         // question here. In adaptive mode, no further step is taken in this coroutine.
         if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);

            // In accuracy mode, the first wrong answer ends the game.
            if (isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                // end game
                ResetUserCorrectCount();
                // Ends the game after a wrong answer in accuracy mode, right after the correct
                // count has been reset.
                EndGame();
            }
            else
            {
                NextQuestion();
            }
        }
    }

    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }
	#endregion

	public void GoToNextTutorialStep()
    {
        Debug.Log ("go to next tutorial step");
    }

    /// <summary>
    /// Typed response. The new keyword hides the base data property, so that Newtonsoft fills the
    /// P250-specific data object.
    /// </summary>
    public class JsonResponse_P250 : JsonResponse
    {
        public new ResponseData_P250 data { get; set; }
    }

    /// <summary>
    /// Holds the data for both modes: questions is the flat list used in normal mode, and
    /// all_questions holds the difficulty groups used in adaptive mode.
    /// </summary>
    public class ResponseData_P250 : ResponseData
    {
        public List<ResponseQuestion_P250> questions { get; set; }
        public List<ResponseQuestion_P250_Question> all_questions { get; set; }
    }

    /// <summary>
    /// A single difficulty group. Its difficulty is text that DeserializeObjectFromJson parses as
    /// an int and GetQuestions compares as a string.
    /// </summary>
    public class ResponseQuestion_P250_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P250> questions { get; set; }
    }

    /// <summary>
    /// Adds four answer options, each a pair of point letters such as "AE", or "0" when unused.
    /// They are public fields and not properties, and Newtonsoft fills them either way.
    /// </summary>
    public class ResponseQuestion_P250 : ResponseQuestion
    {
        public string answer_option_1;
        public string answer_option_2;
        public string answer_option_3;
        public string answer_option_4;
    }
}
