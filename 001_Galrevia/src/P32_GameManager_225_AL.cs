/*
 * Runs one round type of a coordinate-plotting game: the player drags a vertical X handle and a
 * horizontal Y handle along a ten-step grid, and the answer is right when both snapped grid
 * indices equal the question's answer_x and answer_y. Question data is parsed from JSON into the
 * nested types; normal mode takes the flat question list by the base index, adaptive mode takes a
 * per-difficulty list from the learning manager, and the tutorial uses five built-in questions.
 * OnStart must capture the axis end positions and build the grid before any question is shown,
 * because every position later is an end position plus a grid index times the step size. Each
 * question then goes reset, detail setup, intro coroutine (which turns input on), drag and snap on
 * release, submit check, and the submit coroutine, which records the answer and moves on. The
 * current question, the snapped indices, the step sizes and the isGaming flag are shared by these
 * steps.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P32_GameManager_225_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Root of the parsed response; it redeclares data so that deserializing into this type yields
    /// the round-specific data shape.
    /// </summary>
    public class JsonResponse_P225 : JsonResponse
    {
        public ResponseData_P225 data { get; set; }
    }

    /// <summary>
    /// questions is the flat list read in normal mode, while all_questions groups questions by
    /// difficulty and is read in adaptive mode, both for counting and for picking.
    /// </summary>
    public class ResponseData_P225 : ResponseData
    {
        public List<ResponseQuestion_P225> questions { get; set; }
        public List<ResponseQuestion_P225_Question> all_questions { get; set; }
    }

    /// <summary>
    /// difficulty stays text: GetQuestions matches it by exact string, and
    /// DeserializeObjectFromJson parses it to int for the per-difficulty counts.
    /// </summary>
    public class ResponseQuestion_P225_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P225> questions { get; set; }
    }

    /// <summary>
    /// All coordinate fields are grid indices on a ten-step axis, turned into local positions by
    /// multiplying with unitBaseX or unitBaseY. Of them, this class reads answer, initial, origin
    /// and planet fields. planet_1 and planet_2 are label texts, and each planet is drawn only when
    /// its text is non-null and its two indices are not both zero.
    /// </summary>
    public class ResponseQuestion_P225 : ResponseQuestion
    {
        public int answer_x, answer_y, origin_x, origin_y, diff_x, diff_y, initial_x, initial_y;
        public string planet_1;
        public int planet_1_x, planet_1_y;
        public string planet_2;
        public int planet_2_x, planet_2_y;
    }

    /// <summary>
    /// Stays null until DeserializeObjectFromJson runs; every real-question lookup reads through
    /// it.
    /// </summary>
    private JsonResponse_P225 questionData;
    private List<ResponseQuestion_P225> dummyQuestionList;
    /// <summary>
    /// The question on screen. SetUpDummyQuestion and SetUpRealQuestion replace it, and the submit
    /// path reads its answer and id.
    /// </summary>
    private ResponseQuestion_P225 currentQuestionClass = new ResponseQuestion_P225();
    /// <summary>
    /// These five instances are created with the object and refilled by GenerateDummyQuestions, so
    /// a second call overwrites the same objects instead of making new ones.
    /// </summary>
    private ResponseQuestion_P225 dummyQuestion1 = new ResponseQuestion_P225();
    private ResponseQuestion_P225 dummyQuestion2 = new ResponseQuestion_P225();
    private ResponseQuestion_P225 dummyQuestion3 = new ResponseQuestion_P225();
    private ResponseQuestion_P225 dummyQuestion4 = new ResponseQuestion_P225();
    private ResponseQuestion_P225 dummyQuestion5 = new ResponseQuestion_P225();

    /// <summary>
    /// Set in OnAnswerSubmitted and read throughout the submit coroutine to choose the correct or
    /// wrong branch.
    /// </summary>
    public bool isCorrect;
    public int currentQuestionId;
    /// <summary>
    /// Counts answered real questions; question selection goes through the base class index, not
    /// this counter.
    /// </summary>
    private int ownQuestionIndex;
    /// <summary>
    /// Gates Update: while false, the particle does not follow the handles and drags are not
    /// clamped. Only OnOffButtons sets it after start.
    /// </summary>
    private bool isGaming;

    //grid object variables
    public GameObject submitButtonObject;
    /// <summary>
    /// Holds the submitted point as "(x, y)", e.g. "(7, 10)". It is cleared before each question
    /// and stored with the recorded answer.
    /// </summary>
    public string userAnswerString;
    public GameObject leftXObject, rightXObject;
    public GameObject draggableXObject, dragXSpritesParent;
    public GameObject bottomYObject, topYObject;
    public GameObject draggableYObject, dragYSpriteObject, dragYSpritesParent;
    public GameObject keyPointColliderPrefab, keyPointXParent, keyPointYParent;

    //coordinate objects
    public GameObject originLabelObject;
    public GameObject x10LabelObject, y10LabelObject;
    public GameObject planetAObject, planetBObject;
    public GameObject planetALabelObject, planetBLabelObject;
    public GameObject intersectParticleObject;

    //question related
    public GameObject questionLabelObject;

    //draggable variables
    public bool isDraggingX, isDraggingY;
    /// <summary>
    /// unitBaseX is the local distance of one grid step, computed once in SetUpGridObjects as axis
    /// length divided by totalBetweenX.
    /// </summary>
    float unitBaseX, currentDistanceX;
    /// <summary>
    /// Grid index of the X handle, kept between 0 and totalBetweenX. It starts at initial_x, is
    /// updated on each release, and is compared with answer_x.
    /// </summary>
    public float nearestPointX;
    float roundDistanceX;
    public float targetPosX;
    /// <summary>
    /// Number of grid steps on the X axis, fixed at 10 in SetUpGridObjects; it is both the snap
    /// upper bound and the divisor for the step size.
    /// </summary>
    int totalBetweenX;
    float unitBaseY, currentDistanceY;
    public float nearestPointY;
    float roundDistanceY;
    public float targetPosY;
    int totalBetweenY;
    /// <summary>
    /// Offsets from the axis start of grid steps 1 to 10; step 0, the axis start itself, has no
    /// entry.
    /// </summary>
    public float[] keyPointX, keyPointY;

    /// <summary>
    /// Start positions of the handles. Their fixed coordinate is reused whenever a handle moves:
    /// the X handle keeps this y, and the Y handle keeps this x.
    /// </summary>
    Vector3 initialDraggableXPos, initialDraggableYPos;
    /// <summary>
    /// Axis end markers captured in OnStart. leftXPosition.x and bottomYPosition.y are grid index
    /// 0, and the pairs bound the drag clamp in Update.
    /// </summary>
    Vector3 leftXPosition, rightXPosition, topYPosition, bottomYPosition;
    /// <summary>
    /// Local positions of the correct point, used to place the answer-reveal copies of the handles.
    /// </summary>
    Vector3 answerXPosition, answerYPosition;

    //animation related
    public GameObject blackCoverSpriteObject;
    public GameObject leftCloudObject, rightCloudObject;
    public GameObject magnifyingGlassParent, magnifyingGlassObject;
    Vector3 magnifyingGlassInitialPosition;
    public GameObject aimingIndicatorParent, landSpriteObject;
    public GameObject answerAimingIndicatorObject;
    /// <summary>
    /// Each slot must be assigned: ResetObjectsBeforeQuestion deactivates every entry, and a
    /// correct answer shows one picked at random.
    /// </summary>
    public GameObject[] friendObjectArray = new GameObject[5];

    //answer objects
    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;
    public UILabel answerQuestionLabelClass;
    public GameObject answerDraggableXObject;
    public GameObject answerDraggableYObject;
    public GameObject answerOriginLabelObject;
    public GameObject answerX10LabelObject;
    public GameObject answerY10LabelObject;
    public GameObject answerPlanetAObject;
    public GameObject answerPlanetBObject;
    public GameObject answerPlanetALabelObject;
    public GameObject answerPlanetBLabelObject;
    public GameObject answerIndicatorObject;

    [Header("Other objects")]
    public AudioClip magnifyingGlassInAudio;
    public AudioClip helloAudio;
    public AudioSource sfxAudioSource;

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;

    public NumberStatementVoiceOver numberStatementVO;
    VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    /// <summary>
    /// Parses the whole response into questionData. In adaptive mode it also hands the data to the
    /// manager when online, then reports how many questions each difficulty group holds. int.Parse
    /// throws FormatException if a difficulty is not numeric, and Dictionary.Add throws
    /// ArgumentException if two groups share a difficulty.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P225> (jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            //inform the number of question for each difficulty
            Dictionary<int, int> totalQuestionsForDifficulties = new Dictionary<int, int>();
            // For example, groups "1" with 12 questions and "2" with 8 give the map {1: 12, 2: 8}.
            for (int i = 0, iLength = questionData.data.all_questions.Count; i < iLength; i++)
            {
                totalQuestionsForDifficulties.Add (int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulties);
        }
    }

    /// <summary>
    /// Linear search that returns the first group whose difficulty text matches exactly, or null
    /// when none does. Callers pass an int converted with ToString, so the group text must be the
    /// plain number, such as "3"; "03" would not match.
    /// </summary>
    private List<ResponseQuestion_P225> GetQuestions (string difficulty)
    {
        for (int i = 0, iLength = questionData.data.all_questions.Count; i < iLength; i++)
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
    /// Chooses where the question comes from. The tutorial and dummy mode index the five-entry
    /// dummy list by the base index, so that index must be 0 to 4. Normal mode indexes the flat
    /// list by the same base index. Adaptive mode indexes the group for the manager's current
    /// difficulty by the manager's own question index.
    /// </summary>
    protected ResponseQuestion_P225 GetCurrentQuestion()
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
                    List<ResponseQuestion_P225> questionList = GetQuestions(currentDifficulty.ToString());
                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questionList[currentQuestionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // Reached in the tutorial and whenever neither game mode matches.
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// Setup order matters here. The axis end positions are read before SetUpGridObjects, because
    /// the step sizes and grid origin are computed from them. The dummy list is filled before any
    /// tutorial question can read it.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();

        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isCorrect = false;
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        //set up coordinates variables
        leftXPosition = leftXObject.transform.localPosition;
        rightXPosition = rightXObject.transform.localPosition;
        topYPosition = topYObject.transform.localPosition;
        bottomYPosition = bottomYObject.transform.localPosition;

        //animation
        magnifyingGlassParent.SetActive(true);

        // Also records the handles' start positions and spawns the key point colliders; it must
        // run only once, because every call instantiates twenty more colliders.
        SetUpGridObjects();
        isGaming = false;
        ownQuestionIndex = 0;

        //set up black cover
        blackCoverSpriteObject.transform.localScale = new Vector3(1f, 1f, 1f);
        blackCoverSpriteObject.SetActive(true);

        // Keeps the handles hidden and input off until an intro coroutine finishes.
        OnOffButtons(false);
        GenerateDummyQuestions();

        Debug.Log ("on start() now");
    }

    /// <summary>
    /// In adaptive mode the manager calls InitializeQuestion itself for new and replayed questions.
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
    /// Resets the visuals, loads the question for the current status, and starts the matching intro
    /// coroutine, which turns input back on. For any status other than tutorial or started, only
    /// the reset runs, so the cover stays up and input stays off.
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
        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame()
    {
        Debug.Log ("proceed to play in game () now");
        StartGame();   
    }

    /// <summary>
    /// Stops the hint effects and turns input off, which also clears isGaming, before checking the
    /// answer. The snapped indices are float fields but only ever hold whole numbers from int
    /// values, so the equality test is exact. For dummy question 1, Y starts locked at 10, so
    /// releasing X at index 7 gives (7, 10) and a match. An axis never released still holds its
    /// initial value.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(),false);
        OnOffButtons(false);

        isCorrect = false;

        if (nearestPointX == currentQuestionClass.answer_x && nearestPointY == currentQuestionClass.answer_y)
        {
            isCorrect = true;
        }

        // Whole-number floats print without decimals, so 7f and 10f give "(7, 10)".
        userAnswerString = "(" + nearestPointX.ToString() + ", " + nearestPointY.ToString() + ")";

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
    /// The next question reuses the full initialize path, including the visual reset and the intro
    /// coroutine.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log ("run next question animation");
        InitializeQuestion();
    }

    /// <summary>
    /// Builds the five tutorial and dummy questions in list order, difficulty 1 to 5, so the base
    /// index picks them directly. In this data the question text is origin plus answer index times
    /// diff on each axis. For question 4, x is 2 + 4 × 1 = 6 and y is 3 + 1 × 1 = 4, giving "(6,
    /// 4)".
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P225>();

        //question 1
        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question = "(7, 10)";
        dummyQuestion1.answer_x = 7;
        dummyQuestion1.answer_y = 10;
        dummyQuestion1.origin_x = 0;
        dummyQuestion1.origin_y = 0;
        dummyQuestion1.diff_x = 1;
        dummyQuestion1.diff_y = 1;
        dummyQuestion1.initial_x = 0;
        // With difficulty 1, a non-zero initial_y and a zero initial_x lock the Y handle at index
        // 10, the top of the axis, so only X is dragged.
        dummyQuestion1.initial_y = 10;
        dummyQuestion1.planet_1 = string.Empty;
        dummyQuestion1.planet_1_x = 0;
        dummyQuestion1.planet_1_y = 0;
        dummyQuestion1.planet_2 = string.Empty;
        dummyQuestion1.planet_2_x = 0;
        dummyQuestion1.planet_2_y = 0;

        //question 2
        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question = "(2, 1)";
        dummyQuestion2.answer_x = 2;
        dummyQuestion2.answer_y = 1;
        dummyQuestion2.origin_x = 0;
        dummyQuestion2.origin_y = 0;
        dummyQuestion2.diff_x = 1;
        dummyQuestion2.diff_y = 1;
        dummyQuestion2.initial_x = 0;
        dummyQuestion2.initial_y = 0;
        dummyQuestion2.planet_1 = string.Empty;
        dummyQuestion2.planet_1_x = 0;
        dummyQuestion2.planet_1_y = 0;
        dummyQuestion2.planet_2 = string.Empty;
        dummyQuestion2.planet_2_x = 0;
        dummyQuestion2.planet_2_y = 0;

        //question 3
        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question = "(2, 3)";
        dummyQuestion3.answer_x = 1;
        dummyQuestion3.answer_y = 3;
        dummyQuestion3.origin_x = 1;
        dummyQuestion3.origin_y = 0;
        dummyQuestion3.diff_x = 1;
        dummyQuestion3.diff_y = 1;
        dummyQuestion3.initial_x = 0;
        dummyQuestion3.initial_y = 3;
        dummyQuestion3.planet_1 = "(2, 1)";
        dummyQuestion3.planet_1_x = 1;
        dummyQuestion3.planet_1_y = 1;
        dummyQuestion3.planet_2 = "(3, 2)";
        dummyQuestion3.planet_2_x = 2;
        dummyQuestion3.planet_2_y = 2;

        //question 4
        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "(6, 4)";
        dummyQuestion4.answer_x = 4;
        dummyQuestion4.answer_y = 1;
        dummyQuestion4.origin_x = 2;
        dummyQuestion4.origin_y = 3;
        dummyQuestion4.diff_x = 1;
        dummyQuestion4.diff_y = 1;
        dummyQuestion4.initial_x = 0;
        dummyQuestion4.initial_y = 0;
        dummyQuestion4.planet_1 = "(4, 5)";
        dummyQuestion4.planet_1_x = 2;
        dummyQuestion4.planet_1_y = 2;
        dummyQuestion4.planet_2 = "(5, 6)";
        dummyQuestion4.planet_2_x = 3;
        dummyQuestion4.planet_2_y = 3;

        //question 5
        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        // The steps differ per axis here: 0 + 7 × 2 = 14 and 0 + 4 × 5 = 20 give "(14, 20)", so
        // answer indices 7 and 4 stay inside the ten-step grid.
        dummyQuestion5.question = "(14, 20)";
        dummyQuestion5.answer_x = 7;
        dummyQuestion5.answer_y = 4;
        dummyQuestion5.origin_x = 0;
        dummyQuestion5.origin_y = 0;
        dummyQuestion5.diff_x = 2;
        dummyQuestion5.diff_y = 5;
        dummyQuestion5.initial_x = 0;
        dummyQuestion5.initial_y = 0;
        dummyQuestion5.planet_1 = "(2, 5)";
        dummyQuestion5.planet_1_x = 1;
        dummyQuestion5.planet_1_y = 1;
        dummyQuestion5.planet_2 = "(6, 15)";
        dummyQuestion5.planet_2_x = 3;
        dummyQuestion5.planet_2_y = 3;

        dummyQuestionList.Add (dummyQuestion1);
        dummyQuestionList.Add (dummyQuestion2);
        dummyQuestionList.Add (dummyQuestion3);
        dummyQuestionList.Add (dummyQuestion4);
        dummyQuestionList.Add (dummyQuestion5);
    }

    // Update is called once per frame
    void Update()
    {
        if (isGaming == true)
        {
            intersectParticleObject.transform.localPosition = new Vector3(draggableXObject.transform.localPosition.x, draggableYObject.transform.localPosition.y, 0f);

            //constraint the movement of draggable X
            if (isDraggingX == true)
            {
                Vector3 onLimitedDragXPos = draggableXObject.transform.localPosition;
                onLimitedDragXPos.x = Mathf.Clamp(onLimitedDragXPos.x, leftXPosition.x, rightXPosition.x);
                draggableXObject.transform.localPosition = onLimitedDragXPos;
            }

            //constraint the movement of draggable Y
            if (isDraggingY == true)
            {
                Vector3 onLimitedDragYPos = draggableYObject.transform.localPosition;
                onLimitedDragYPos.y = Mathf.Clamp(onLimitedDragYPos.y, bottomYPosition.y, topYPosition.y);
                draggableYObject.transform.localPosition = onLimitedDragYPos;
            }
        }
    }

    public void OnClickSubmitButton()
    {
        Debug.Log ("pressing submit button");
        OnAnswerSubmitted();
    }

    public void OnClickResetButton()
    {
        Debug.Log ("pressing reset button");
        ResetQuestion();
    }

    /// <summary>
    /// Holding the X handle turns on its clamp in Update; releasing it turns the clamp off and
    /// snaps the handle to the nearest grid step.
    /// </summary>
    public void OnPressingDraggableX()
    {
        isDraggingX = true;
    }

    public void OnReleasingDraggableX()
    {
        isDraggingX = false;
        RoundUpDistanceX();
    }

    public void OnPressingDraggableY()
    {
        isDraggingY = true;
    }

    public void OnReleasingDraggableY()
    {
        isDraggingY = false;
        RoundUpDistanceY();
    }

    /// <summary>
    /// useDummyData is set before GetCurrentQuestion because that method reads it to choose the
    /// source list.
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
    /// Fills the on-screen and answer-reveal views from currentQuestionClass. It relies on the step
    /// sizes and start positions from SetUpGridObjects. Each index becomes a position as axis start
    /// plus index times step. For example, with the left end at -400 and the right end at 400, the
    /// step is 80, and answer_x 7 lands at -400 + 560 = 160.
    /// </summary>
    void SetUpQuestionDetail()
    {
        Debug.Log ("question ID : " + currentQuestionClass.id + ", difficulty: " + ReturnCurrentDifficulty());
        Debug.Log ("question : " + currentQuestionClass.question + ", answer: " + currentQuestionClass.answer_x + ", " + currentQuestionClass.answer_y);
        Debug.Log ("originX : " + currentQuestionClass.origin_x + ", originY : " + currentQuestionClass.origin_y);
        Debug.Log ("initialX : " + currentQuestionClass.initial_x + ", initialY : " + currentQuestionClass.initial_y);
        Debug.Log ("set up question planet A: " + currentQuestionClass.planet_1 + ", planet B: " + currentQuestionClass.planet_2);

        questionLabelObject.GetComponent<UILabel>().text = currentQuestionClass.question;

        //reset alpha of draggableX and draggableY
        draggableXObject.GetComponent<BoxCollider2D>().enabled = true;
        draggableYObject.GetComponent<BoxCollider2D>().enabled = true;
        dragXSpritesParent.GetComponent<UIWidget>().alpha = 1f;
        dragYSpritesParent.GetComponent<UIWidget>().alpha = 1f;

        answerXPosition = new Vector3(leftXPosition.x + (currentQuestionClass.answer_x * unitBaseX), initialDraggableXPos.y, 0f);
        answerYPosition = new Vector3(initialDraggableYPos.x, bottomYPosition.y + (currentQuestionClass.answer_y * unitBaseY), 0f);

        answerQuestionLabelClass.text = currentQuestionClass.question;
        answerDraggableXObject.transform.localPosition = answerXPosition;
        answerDraggableYObject.transform.localPosition = answerYPosition;

        answerIndicatorObject.transform.localPosition = new Vector3(answerXPosition.x, answerYPosition.y, 0f);

        // Locking applies only at difficulties 1 and 3. If exactly one initial index is non-zero,
        // that handle is placed there and frozen (collider off, sprites transparent), and the
        // other starts at index 0. If both are non-zero, no branch here runs and neither handle is
        // moved.
        if (ReturnCurrentDifficulty() == 1 || ReturnCurrentDifficulty() == 3)
        {
            if (currentQuestionClass.initial_x != 0 && currentQuestionClass.initial_y == 0)
            {
                Debug.Log ("lock X : " + currentQuestionClass.initial_x);

                //set position of draggableX
                draggableXObject.transform.localPosition = new Vector3(leftXPosition.x + (currentQuestionClass.initial_x * unitBaseX), initialDraggableXPos.y, 0f);

                //set position of draggableY
                draggableYObject.transform.localPosition = new Vector3(initialDraggableYPos.x, bottomYPosition.y, 0f);

                dragXSpritesParent.GetComponent<UIWidget>().alpha = 0f;
                draggableXObject.GetComponent<BoxCollider2D>().enabled = false;
            }

            else if (currentQuestionClass.initial_y != 0 && currentQuestionClass.initial_x == 0)
            {
                Debug.Log ("lock Y : " + currentQuestionClass.initial_y);

                //set position of draggableX
                draggableXObject.transform.localPosition = new Vector3(leftXPosition.x, initialDraggableXPos.y, 0f);

                //set position of draggableY
                draggableYObject.transform.localPosition = new Vector3(initialDraggableYPos.x, bottomYPosition.y + (currentQuestionClass.initial_y * unitBaseY), 0f);

                dragYSpritesParent.GetComponent<UIWidget>().alpha = 0f;
                draggableYObject.GetComponent<BoxCollider2D>().enabled = false;
            }

            else if (currentQuestionClass.initial_y == 0 && currentQuestionClass.initial_x == 0)
            {
                Debug.Log ("no locking any X or Y");

                draggableXObject.transform.localPosition = new Vector3(leftXPosition.x, initialDraggableXPos.y, 0f);
                draggableYObject.transform.localPosition = new Vector3(initialDraggableYPos.x, bottomYPosition.y, 0f);
            }
        }
        else
        {
            Debug.Log ("no locking any X or Y");

            draggableXObject.transform.localPosition = new Vector3(leftXPosition.x, initialDraggableXPos.y, 0f);
            draggableYObject.transform.localPosition = new Vector3(initialDraggableYPos.x, bottomYPosition.y, 0f);
        }

        // Starting from the initial indices lets a locked axis count toward the answer without
        // ever being released.
        nearestPointX = currentQuestionClass.initial_x;
        nearestPointY = currentQuestionClass.initial_y;

        //set up the position of particle
        intersectParticleObject.transform.localPosition = new Vector3(draggableXObject.transform.localPosition.x, draggableYObject.transform.localPosition.y, 0f);

        //set up planets
        if ((currentQuestionClass.planet_1 == null) || (currentQuestionClass.planet_1_x == 0 && currentQuestionClass.planet_1_y == 0))
        {
            Debug.Log ("off planet A");

            planetAObject.SetActive(false);
            answerPlanetAObject.SetActive(false);
        }
        else
        {
            Debug.Log ("on planet A");

            planetAObject.SetActive(true);

            float planetAPostionX = leftXPosition.x + (currentQuestionClass.planet_1_x * unitBaseX);
            float planetAPostionY = bottomYPosition.y + (currentQuestionClass.planet_1_y * unitBaseY);

            planetAObject.transform.localPosition = new Vector3(planetAPostionX, planetAPostionY, 0f);

            planetALabelObject.GetComponent<UILabel>().text = currentQuestionClass.planet_1;

            answerPlanetAObject.SetActive(true);
            answerPlanetAObject.transform.localPosition = new Vector3(planetAPostionX, planetAPostionY, 0f);
            answerPlanetALabelObject.GetComponent<UILabel>().text = currentQuestionClass.planet_1;
        }

        if ((currentQuestionClass.planet_2 == null) || (currentQuestionClass.planet_2_x == 0 && currentQuestionClass.planet_2_y == 0))
        {
            Debug.Log ("off planet B");

            planetBObject.SetActive(false);
            answerPlanetBObject.SetActive(false);
        }
        else
        {
            Debug.Log ("on planet B");

            planetBObject.SetActive(true);

            float planetBPostionX = leftXPosition.x + (currentQuestionClass.planet_2_x * unitBaseX);
            float planetBPostionY = bottomYPosition.y + (currentQuestionClass.planet_2_y * unitBaseY);

            planetBObject.transform.localPosition = new Vector3(planetBPostionX, planetBPostionY, 0f);

            planetBLabelObject.GetComponent<UILabel>().text = currentQuestionClass.planet_2;

            answerPlanetBObject.SetActive(true);
            answerPlanetBObject.transform.localPosition = new Vector3(planetBPostionX, planetBPostionY, 0f);
            answerPlanetBLabelObject.GetComponent<UILabel>().text = currentQuestionClass.planet_2;
        }

        OnOffXYLabel();
    }

    /// <summary>
    /// The origin label shows only when the origin indices are both zero; the two origin tests are
    /// complements, so exactly one branch runs. The axis "10" labels show only at difficulties 1
    /// and 2.
    /// </summary>
    void OnOffXYLabel()
    {
        //show/hide label "0" at point (0, 0)
        if (currentQuestionClass.origin_x == 0 && currentQuestionClass.origin_y == 0)
        {
            originLabelObject.SetActive(true);
            answerOriginLabelObject.SetActive(true);
        }

        else if (currentQuestionClass.origin_x != 0 || currentQuestionClass.origin_y != 0)
        {
            originLabelObject.SetActive(false);
            answerOriginLabelObject.SetActive(false);
        }

        //show/hide label "10" on X and Y axis
        if (ReturnCurrentDifficulty() == 1 || ReturnCurrentDifficulty() == 2)
        {
            x10LabelObject.SetActive(true);
            y10LabelObject.SetActive(true);

            answerX10LabelObject.SetActive(true);
            answerY10LabelObject.SetActive(true);
        }

        else if (ReturnCurrentDifficulty() != 1 && ReturnCurrentDifficulty() != 2)
        {
            x10LabelObject.SetActive(false);
            y10LabelObject.SetActive(false);

            answerX10LabelObject.SetActive(false);
            answerY10LabelObject.SetActive(false);
        }
    }

    /// <summary>
    /// Snaps the X handle to a grid index. It takes the distance from the axis start, rounds it to
    /// whole local units, and divides by the step size. Truncating and then adding one when the
    /// fraction is at least 0.5 rounds halves upward, and the result is clamped to 0 to 10. With
    /// step 80 and distance 372.4: rounding gives 372, 372 / 80 = 4.65, truncation gives 4, the
    /// fraction 0.65 bumps it to 5, and the handle tweens over 0.3 seconds to start + 400.
    /// </summary>
    void RoundUpDistanceX()
    {
        currentDistanceX = draggableXObject.transform.localPosition.x - leftXPosition.x;
        roundDistanceX = Mathf.Round(currentDistanceX);
        nearestPointX = (int)(roundDistanceX / unitBaseX);

        float getCurrentPointX = roundDistanceX / unitBaseX;

        int getCurrentPointInteger = (int)(roundDistanceX / unitBaseX);

        if (getCurrentPointX - getCurrentPointInteger >= 0.5f)
        {
            nearestPointX = getCurrentPointInteger + 1;
        }

        //constraint the nearestPointX must not be outside of the boundaries
        if (nearestPointX < 0)
        {
            nearestPointX = 0;
        }
        else if (nearestPointX > totalBetweenX)
        {
            nearestPointX = totalBetweenX;
        }

        targetPosX = leftXPosition.x + (nearestPointX * unitBaseX);
        Debug.Log ("targetPosX: " + targetPosX);

        TweenPosition.Begin(draggableXObject, 0.3f, new Vector3(targetPosX, initialDraggableXPos.y, 0f));
    }

    /// <summary>
    /// Same snapping as for X, measured upward from the bottom end. A small negative distance, such
    /// as -30 with step 80, truncates toward zero to 0, and the fraction -0.375 is below 0.5, so
    /// the index stays 0.
    /// </summary>
    void RoundUpDistanceY()
    {
        currentDistanceY = draggableYObject.transform.localPosition.y - bottomYPosition.y;
        roundDistanceY = Mathf.Round(currentDistanceY);
        nearestPointY = (int)(roundDistanceY / unitBaseY);

        float getCurrentPointY = roundDistanceY / unitBaseY;

        int getCurrentPointInteger = (int)(roundDistanceY / unitBaseY);

        if (getCurrentPointY - getCurrentPointInteger >= 0.5f)
        {
            nearestPointY = getCurrentPointInteger + 1;
        }

        //constraint the nearestPointY must not be outside of the boundaries
        if (nearestPointY < 0)
        {
            nearestPointY = 0;
        }
        else if (nearestPointY > totalBetweenY)
        {
            nearestPointY = totalBetweenY;
        }

        targetPosY = bottomYPosition.y + (nearestPointY * unitBaseY);
        Debug.Log ("targetPosY: " + targetPosY);

        TweenPosition.Begin(draggableYObject, 0.3f, new Vector3(initialDraggableYPos.x, targetPosY, 0f));
    }


    void SetUpSpriteSize(UI2DSprite in_spriteClass, int in_width, int in_height)
    {
        in_spriteClass.width = in_width;
        in_spriteClass.height = in_height;
    }

    void SetUpLabelSizeAndText(UILabel in_labelClass, int in_width, int in_height, string in_text)
    {
        in_labelClass.width = in_width;
        in_labelClass.height = in_height;
        in_labelClass.text = in_text;
    }

    /// <summary>
    /// Records the handles' start positions and hides the handles. Both axes are split into 10
    /// steps, with step size equal to axis length divided by 10. It then spawns one collider per
    /// step 1 to 10 on each axis, tagged "One" on X and "Two" on Y. The axis end positions must
    /// already be captured before this runs.
    /// </summary>
    void SetUpGridObjects()
    {
        Debug.Log ("set up grid objects");

        initialDraggableXPos = draggableXObject.transform.localPosition;
        initialDraggableYPos = draggableYObject.transform.localPosition;

        draggableXObject.SetActive(false);
        draggableYObject.SetActive(false);

        isDraggingX = false;
        totalBetweenX = 10;
        unitBaseX = (rightXObject.transform.localPosition.x - leftXPosition.x) / (float)totalBetweenX;

        isDraggingY = false;
        totalBetweenY = 10;
        unitBaseY = (topYObject.transform.localPosition.y - bottomYPosition.y) / (float)totalBetweenY;

        Debug.Log ("unitbaseX: " + unitBaseX + ", unitbaseY: " + unitBaseY);

        keyPointX = new float[totalBetweenX];
        keyPointY = new float[totalBetweenY];

        //set up key points on X axis
        for (int i=0; i<keyPointX.Length; i++)
        {
            // Entry i is step i + 1, so the last entry equals the full axis length and sits at the
            // right end.
            keyPointX[i] = (float)(i + 1) * unitBaseX;

            GameObject keyPointInX = Instantiate(keyPointColliderPrefab);
            keyPointInX.tag = "One";

            // Assigning Transform.parent keeps the world transform, which can leave an odd local
            // scale under the new parent, so the scale is reset to 1 afterward.
            keyPointInX.transform.parent = keyPointXParent.transform;
            keyPointInX.transform.localScale = new Vector3(1f,1f,1f);

            // X colliders sit at the height of the left end marker, and Y colliders sit at the x
            // of the bottom end marker.
            keyPointInX.transform.localPosition = new Vector3(leftXPosition.x + keyPointX[i], leftXPosition.y, 0f);
        }

        //set up key points on Y axis
        for (int i=0; i<keyPointY.Length; i++)
        {
            keyPointY[i] = (float)(i + 1) * unitBaseY;

            GameObject keyPointInY = Instantiate(keyPointColliderPrefab);
            keyPointInY.tag = "Two";

            keyPointInY.transform.parent = keyPointYParent.transform;
            keyPointInY.transform.localScale = new Vector3(1f,1f,1f);

            keyPointInY.transform.localPosition = new Vector3(bottomYPosition.x, bottomYPosition.y + keyPointY[i], 0f);
        }
    }

    /// <summary>
    /// Undoes what the intro and submit animations changed before the next question. It restores
    /// the clouds the intro squashed to zero width, the magnifying glass rotation, the hidden land,
    /// indicators and friends, and the full-size cover that the intro shrinks again.
    /// </summary>
    void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;

        leftCloudObject.transform.localScale = Vector3.one;
        rightCloudObject.transform.localScale = Vector3.one;

        magnifyingGlassObject.transform.localRotation = Quaternion.Euler(0f, 0f, 120f);
        landSpriteObject.SetActive(false);
        aimingIndicatorParent.SetActive(false);

        for (int i=0; i<friendObjectArray.Length; i++)
        {
            friendObjectArray[i].SetActive(false);
        }

        answerAimingIndicatorObject.SetActive(false);
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    void ResetQuestion()
    {
        
    }

    void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
        OnOffButtons(true);
    }

    /// <summary>
    /// Turns answering on or off as a whole. The submit button sits further right during the
    /// tutorial. When on, it is white at full scale; when off, it is gray and scaled to zero. The
    /// handles' active state and isGaming follow the flag, so hidden handles cannot be dragged and
    /// Update stops tracking.
    /// </summary>
    void OnOffButtons(bool in_isOnSubmit)
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            submitButtonObject.transform.localPosition = new Vector3(300f, -830f, 0f);
        }
        else
        {
            submitButtonObject.transform.localPosition = new Vector3(0f, -830f, 0f);
        }

        if (in_isOnSubmit == true)
        {
            submitButtonObject.GetComponent<UI2DSprite>().color = Color.white;
            TweenScale.Begin(submitButtonObject, 0.1f, new Vector3(1f,1f,1f));
        }
        else
        {
            submitButtonObject.GetComponent<UI2DSprite>().color = Color.gray;
            TweenScale.Begin(submitButtonObject, 0.1f, new Vector3(0f,0f,0f));
        }

        draggableXObject.SetActive(in_isOnSubmit);
        draggableYObject.SetActive(in_isOnSubmit);

        isGaming = in_isOnSubmit;
    }

    /// <summary>
    /// Normal mode parses the player's difficulty text with int.Parse, which throws FormatException
    /// if it is not numeric; adaptive mode asks the manager; any other mode gives 1.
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
    /// Tutorial intro: the cover shrinks over 0.3 seconds and is turned off after 0.5 seconds, then
    /// input is enabled, with no cloud animation and no hints.
    /// </summary>
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log ("run animation of initializing tutorial question");

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0f, 0f, 0f));
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);

        OnOffButtons(true);
    }

    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log ("run animation of submitting answer during tutorial");

        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Full intro: the cover goes first, then both clouds squash horizontally to nothing, and input
    /// turns on after about 1.5 seconds in total. Input is enabled before the adaptive manager is
    /// told the question is ready, so the question can be answered as soon as the manager treats it
    /// as live; the hint effects start last.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log ("run animation of initializing question");

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);
        TweenScale.Begin(leftCloudObject, 0.5f, new Vector3(0f, 1f, 1f));
        TweenScale.Begin(rightCloudObject, 0.5f, new Vector3(0f, 1f, 1f));
        yield return new WaitForSeconds(1.0f);

        OnOffButtons(true);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        this.gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
        this.gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(),true);
    }

    /// <summary>
    /// Submit sequence for real questions: land and magnifying glass effects, then either a win or
    /// a wrong-answer reveal, a wait for feedback, recording the answer, covering the screen, and
    /// updating the progress bar. Only normal mode goes on from here to scoring and to the next
    /// question or end of game; in adaptive mode the coroutine ends after the progress bar.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log ("run animation of submitting answer");

        JsonAnswer userAnswer = new JsonAnswer();

        landSpriteObject.SetActive(true);

        if (isCorrect == true)
        {
            // The int overload of Random.Range excludes its upper bound, so this picks index 0 to
            // 4 for a five-slot array.
            int indexOfFriend = UnityEngine.Random.Range(0, friendObjectArray.Length);
            friendObjectArray[indexOfFriend].SetActive(true);
        }

        yield return new WaitForSeconds(0.2f);
        TweenRotation.Begin(magnifyingGlassObject, 0.5f, Quaternion.Euler(0f, 0f, 45f)).method = UITweener.Method.BounceIn;

        sfxAudioSource.PlayOneShot(magnifyingGlassInAudio);

        yield return new WaitForSeconds(1.0f);

        aimingIndicatorParent.SetActive(true);

        if (isCorrect == true)
        {
            sfxAudioSource.PlayOneShot(helloAudio);
        }

        yield return new WaitForSeconds(2.0f);

        if (isCorrect == true)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            IncreaseUserCorrectCount();

            userAnswer.correct = "1";

            ShowCorrect();
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            aimingIndicatorParent.SetActive(false);
            TweenRotation.Begin(magnifyingGlassObject, 0.3f, Quaternion.Euler(0f, 0f, -240f)).method = UITweener.Method.EaseOut;

            yield return new WaitForSeconds(0.3f);

            //hide all numbers on question and turn on numberX, numberY
            draggableXObject.GetComponent<BoxCollider2D>().enabled = false;
            draggableYObject.GetComponent<BoxCollider2D>().enabled = false;

            // The handles were deactivated at submit; they come back here with colliders off, so
            // the player's chosen lines stay visible but cannot be moved.
            draggableXObject.SetActive(true);
            draggableYObject.SetActive(true);

            answerAimingIndicatorObject.SetActive(false);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);

            userAnswer.correct = "0";

            ShowWrong();
            yield return new WaitForSeconds(1.5f);

            // Shows the correct-answer panel for 2.5 seconds before taking it down.
            answerDisplayScript.PlayCorrectPanelIn();
            yield return new WaitForSeconds(2.5f);
            answerDisplayScript.PlayCorrectPanelOut();
        }
        yield return new WaitForSeconds(0.1f);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // The do-while always yields at least one frame, then waits until the manager's
            // feedback animation stops playing.
            do
            {
                yield return null;
            }
            while(AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // The answer is recorded only after the feedback finishes, together with the question id
        // and the "(x, y)" text.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);

        yield return new WaitForSeconds(0.2f);
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, new Vector3(1f, 1f, 1f));
        yield return new WaitForSeconds(0.3f);

        ownQuestionIndex += 1;

        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);

            // Waits for the score update to finish before deciding whether to continue.
            yield return StartCoroutine(UpdateUserScore());

            yield return new WaitForSeconds(0.2f);

            // In accuracy mode, one wrong answer ends the game after the correct count is
            // reset.
            if ((isCorrect == false) && gameTypeID == GameSetting.GameTypeID.ACCURACY)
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

    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    public void GoToNextTutorialStep()
    {
        Debug.Log ("go to next tutorial step");
    }
}
