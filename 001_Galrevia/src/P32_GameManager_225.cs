/*
 * Runs a coordinate-plotting round in which the player drags a vertical-line handle along an X
 * track and a horizontal-line handle along a Y track until their crossing marks the point asked
 * for. OnStart measures both tracks from scene endpoint objects, builds a 10-by-10 grid of
 * key-point colliders and fills a fixed five-question list. The tutorial reads from that list and
 * the real game reads questions deserialized from JSON, both by the base class's current question
 * index. SetUpQuestionDetail converts grid steps to local positions with unitBaseX and unitBaseY,
 * releasing a handle snaps it to the nearest whole step, and submit compares those steps with
 * answer_x and answer_y. Coroutines then play the intro, result and transition animations and
 * finish with the base class's NextQuestion or EndGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.UI;
using System;


/// <summary>
/// Overrides the base game manager's hooks (OnStart, InitializeQuestion, OnAnswerSubmitted and
/// others) and calls back into it for game status, question index, scoring and flow.
/// </summary>
public class P32_GameManager_225 : GameManager_ZapZapMath
{
    #region other classes
    //---------------------------------------------------------------------------------------
    public class JsonResponse_P225 : JsonResponse
    {
        /// <summary>
        /// Json.NET fills this from the "data" key of the text passed to DeserializeObjectFromJson.
        /// </summary>
        public ResponseData_P225 data { get; set; }
    }

    public class ResponseData_P225 : ResponseData
    {
        /// <summary>
        /// Read by GetCurrentQuestion with the current question index, so list order is play order.
        /// </summary>
        public List<ResponseQuestion_P225> questions { get; set; }
    }

    /// <summary>
    /// All coordinates here are grid steps, not scene units; SetUpQuestionDetail multiplies them by
    /// unitBaseX or unitBaseY and adds them to the left or bottom track endpoint.
    /// </summary>
    public class ResponseQuestion_P225 : ResponseQuestion
    {
        /// <summary>
        /// Target step on each axis; OnAnswerSubmitted counts the answer right only when both
        /// snapped handle steps equal these values exactly.
        /// </summary>
        public int answer_x;
        public int answer_y;
        /// <summary>
        /// Only checked for being zero: when both are zero OnOffXYLabel shows the origin label,
        /// otherwise it hides it.
        /// </summary>
        public int origin_x;
        public int origin_y;
        public int diff_x;
        public int diff_y;
        /// <summary>
        /// Starting step of each handle; for difficulty "1" or "3", a nonzero value on exactly one
        /// axis locks that handle at that step.
        /// </summary>
        public int initial_x;
        public int initial_y;
        /// <summary>
        /// Label text shown beside planet A; the marker is hidden when this is null or when
        /// planet_1_x and planet_1_y are both zero, so a planet is never drawn at the grid origin.
        /// </summary>
        public string planet_1;
        public int planet_1_x;
        public int planet_1_y;
        public string planet_2;
        public int planet_2_x;
        public int planet_2_y;
    }

    //----------------------------------------------------------------------------------------
    #endregion

    #region set up data by backend
    private JsonResponse_P225 questionData;
    /// <summary>
    /// Filled by GenerateDummyQuestions in OnStart and read whenever useDummyData is true, which
    /// SetUpDummyQuestion sets for the tutorial.
    /// </summary>
    private List<ResponseQuestion_P225> dummyQuestionList;

    /// <summary>
    /// Keeps the whole parsed response; GetQuestionResponseData and GetCurrentQuestion reach into
    /// its data, so this must have run with valid text before they are used.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P225>(jsonString);
    }

    #endregion

    //=============== set up dummy data before connecting to backend ==============
    #region set up dummy data
    private ResponseQuestion_P225 dummyQuestion1 = new ResponseQuestion_P225()
    {
        
    };

    /// <summary>
    /// Starts empty like the other four; GenerateDummyQuestions sets all of their fields during
    /// OnStart.
    /// </summary>
    private ResponseQuestion_P225 dummyQuestion2 = new ResponseQuestion_P225()
    {
        
    };

    private ResponseQuestion_P225 dummyQuestion3 = new ResponseQuestion_P225()
    {
        
    };

    private ResponseQuestion_P225 dummyQuestion4 = new ResponseQuestion_P225()
    {
        
    };

    private ResponseQuestion_P225 dummyQuestion5 = new ResponseQuestion_P225()
    {
        
    };

    #endregion

    //============== extracting data objects from server ==================
    #region extract data objects from server
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Picks the source list by useDummyData, which the caller has to set first; SetUpDummyQuestion
    /// and SetUpRealQuestion set it right before calling. The same index is used for both lists, so
    /// the fixed list needs an entry for every index the tutorial reaches.
    /// </summary>
    protected ResponseQuestion_P225 GetCurrentQuestion()
    {
        if (!useDummyData)
            return questionData.data.questions[GetCurrentQuestionIndex()];
        else
            return dummyQuestionList[GetCurrentQuestionIndex()];
    }
    #endregion

    #region set up variables

    /// <summary>
    /// The question that the handles, planets and answer check are currently built from; replaced
    /// at each InitializeQuestion.
    /// </summary>
    private ResponseQuestion_P225 currentQuestionClass = new ResponseQuestion_P225();

    /// <summary>
    /// Element 0 is the first tutorial step and element 1 the second; the tap handler and tutorial
    /// coroutines index them directly, so both must be assigned in the scene.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public List<GameObject> highlightObjectList = new List<GameObject>();

    private string storyTextArray = "Searching for extraterrestrial intelligence. Beginning search from single plane.";
    private string tutorialText1 = "Drag the lasers to indicate the correct coordinate.";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

    private int tutorialIndex;

    public UILabel storyLabelClass;
    public UILabel continueGameLabelClass;

    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;

    public UILabel tutorial1Label;
    public UILabel tutorial2Label;

    /// <summary>
    /// Set once per submit from the snapped handle steps and read by the submit coroutines after
    /// their waits.
    /// </summary>
    public bool isCorrect = false;

    public int currentQuestionId;

    /// <summary>
    /// Gate for Update: only while true does the crossing marker follow the handles and dragging
    /// get clamped. After OnStart only OnOffButtons changes it.
    /// </summary>
    private bool isGaming;

    public GameObject submitButtonObject;

    public string userAnswerString;

    public GameObject leftXObject;
    public GameObject rightXObject;
    public GameObject draggableXObject;
    public GameObject dragXSpritesParent;

    public GameObject bottomYObject;
    public GameObject topYObject;
    public GameObject draggableYObject;
    public GameObject dragYSpriteObject;
    public GameObject dragYSpritesParent;

    /// <summary>
    /// Instantiated ten times per axis by SetUpGridObjects, once at each step from 1 to 10.
    /// </summary>
    public GameObject keyPointColliderPrefab;
    public GameObject keyPointXParent;
    public GameObject keyPointYParent;
    public GameObject originLabelObject;
    public GameObject x10LabelObject;
    public GameObject y10LabelObject;
    public GameObject planetAObject;
    public GameObject planetBObject;
    public GameObject planetALabelObject;
    public GameObject planetBLabelObject;

    public GameObject intersectParticleObject;

    public GameObject questionLabelObject;

    /// <summary>
    /// Set by the press handlers and cleared by the release handlers, so Update clamps a handle
    /// only while it is held.
    /// </summary>
    public bool isDraggingX = false;
    public bool isDraggingY = false;

    /// <summary>
    /// Captured in SetUpGridObjects before the handles move; their fixed coordinate keeps the X
    /// handle at its track height and the Y handle in its track column.
    /// </summary>
    private Vector3 initialDraggableXPos;
    private Vector3 initialDraggableYPos;
    /// <summary>
    /// Track endpoints copied from the endpoint objects at OnStart; leftXPosition.x and
    /// bottomYPosition.y are grid step 0, rightXPosition.x and topYPosition.y are step 10.
    /// </summary>
    private Vector3 leftXPosition;
    private Vector3 rightXPosition;
    private Vector3 topYPosition;
    private Vector3 bottomYPosition;

    /// <summary>
    /// Scene units per grid step on X, set in SetUpGridObjects; with endpoints at x = -500 and 500
    /// it is 100.
    /// </summary>
    private float unitBaseX = 0;
    private float currentDistanceX = 0;
    /// <summary>
    /// Snapped X step from 0 to totalBetweenX; always a whole number despite the float type, which
    /// is what lets the exact equality test on submit work.
    /// </summary>
    public float nearestPointX = 0;
    private float roundDistanceX = 0;
    public float targetPosX = 0;
    private Vector3 answerXPosition;
    /// <summary>
    /// Number of grid steps across the X track, fixed at 10 in SetUpGridObjects.
    /// </summary>
    private int totalBetweenX = 0;

    private float unitBaseY = 0;
    private float currentDistanceY = 0;
    public float nearestPointY = 0;
    private float roundDistanceY = 0;
    public float targetPosY = 0;
    private Vector3 answerYPosition;
    private int totalBetweenY = 0;

    /// <summary>
    /// Offset of each grid step from the track start: index i holds (i + 1) steps, so step 0 has no
    /// entry.
    /// </summary>
    public float[] keyPointX;
    public float[] keyPointY;

    public GameObject blackCoverSpriteObject;
    public GameObject leftCloudObject;
    public GameObject rightCloudObject;
    public GameObject magnifyingGlassParent;
    public GameObject magnifyingGlassObject;
    public GameObject aimingIndicatorParent;
    /// <summary>
    /// A correct answer shows one random element and ResetObjectsBeforeQuestion hides them all, so
    /// every element must be assigned.
    /// </summary>
    public GameObject[] friendObjectArray = new GameObject[5];
    public GameObject landSpriteObject;
    public GameObject answerAimingIndicatorObject;

    public AudioClip magnifyingGlassInAudio;
    public AudioClip helloAudio;
    public AudioSource sfxAudioSource;

    #endregion 

    //========== on start() and initializing ============
    #region on start and initializing

    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        //========== initial question =======================
        isCorrect = false;

        // The index is reset before it is read, so currentQuestionId starts at the first question.
        ResetCurrentQuestionIndex();

        currentQuestionId = GetCurrentQuestionIndex();

        //========= initial setup =================
        leftXPosition = leftXObject.transform.localPosition;
        // Endpoints are captured before SetUpGridObjects because it divides the track lengths into
        // steps from these values.
        rightXPosition = rightXObject.transform.localPosition;
        topYPosition = topYObject.transform.localPosition;
        bottomYPosition = bottomYObject.transform.localPosition;

        magnifyingGlassParent.SetActive(true);

        // Fixes unitBaseX and unitBaseY and builds the key-point colliders; every later
        // grid-to-position conversion depends on this having run. Calling it again would add a
        // second set of colliders.
        SetUpGridObjects();

        isGaming = false;

        storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray);

        continueGameLabelClass.text = GameSetting.GetLocalizedString(tutorialCorrectFeedbackString);

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // Tutorial panels and the submit button start hidden; OnOffButtons(false) also hides both
        // handles and keeps isGaming false.
        OffAllInteractiveTutorialObjects();
        OnOffButtons(false);

        // Builds the list the tutorial reads from; it must exist before InitializeQuestion runs in
        // TUTORIAL state.
        GenerateDummyQuestions();

        Debug.Log("on start() now");

    }

    protected override void SetUpGame()
    {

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
    /// One entry point for the tutorial and the real game; the game status chooses between the
    /// fixed list and server data and between the two intro coroutines. Any other status only
    /// resets the scene objects.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus());

        // Restores the cover, clouds, magnifying glass, land and friends so the intro coroutine
        // can tween them away again.
        ResetObjectsBeforeQuestion();

        if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            SetUpDummyQuestion();
            StartCoroutine(RunAnimationOfInitializingTutorialQuestion());

        }

        else if(GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            SetUpRealQuestion();
            StartCoroutine(RunAnimationOfInitializingQuestion());
        }

        Debug.Log("finish initialize question");

    }

    /// <summary>
    /// Shares InitializeQuestion with the real game; the TUTORIAL status is what makes it use the
    /// fixed list.
    /// </summary>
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

    #endregion

    //============== submitting answer ==============
    #region submitting answer
    protected override void OnAnswerSubmitted()
    {
        // Hides submit and both handles at once so the answer cannot change or be sent again while
        // the result coroutines run.
        OnOffButtons(false);

        isCorrect = false;
        // Handles snap only on release, so these hold the last snapped steps, or initial_x and
        // initial_y if a handle was never moved. Example: handles snapped to steps 7 and 10 on
        // fixed question 1 give a correct answer.
        if (nearestPointX == currentQuestionClass.answer_x &&
            nearestPointY == currentQuestionClass.answer_y)
            isCorrect = true;

        // Produces text such as "(7, 10)" from the snapped steps; this, not the scene position,
        // goes into the answer record.
        userAnswerString = "(" + nearestPointX.ToString() + ", " + nearestPointY.ToString() + ")";

        // Any status other than GAME_STARTED or TUTORIAL leaves the controls hidden and starts no
        // coroutine.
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
    /// Moves straight to the next question through InitializeQuestion, with no separate transition.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    #endregion

    //=================== setting up dummy data ====================
    #region setup dummy data

    protected override void GenerateDummyQuestions()
    {
        // Recreated on each call, so repeated calls do not grow the list.
        dummyQuestionList = new List<ResponseQuestion_P225>();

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
        // With difficulty "1", initial_x 0 and initial_y 10 select the lock-Y branch: the Y handle
        // sits fixed at step 10 and only X is chosen.
        dummyQuestion1.initial_y = 10;
        dummyQuestion1.planet_1 = string.Empty;
        dummyQuestion1.planet_1_x = 0;
        dummyQuestion1.planet_1_y = 0;
        dummyQuestion1.planet_2 = string.Empty;
        dummyQuestion1.planet_2_x = 0;
        dummyQuestion1.planet_2_y = 0;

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
        // Label text and grid position are separate fields: this planet is drawn at step (1, 1)
        // while its label reads "(2, 1)".
        dummyQuestion3.planet_1 = "(2, 1)";
        dummyQuestion3.planet_1_x = 1;
        dummyQuestion3.planet_1_y = 1;
        dummyQuestion3.planet_2 = "(3, 2)";
        dummyQuestion3.planet_2_x = 2;
        dummyQuestion3.planet_2_y = 2;
        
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

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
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

        // This order is the order GetCurrentQuestion reaches them by question index.
        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);

    }
    #endregion

    #region update
    /// <summary>
    /// Runs every frame but acts only while isGaming, which OnOffButtons sets together with showing
    /// the handles.
    /// </summary>
    void Update()
    {
        if(isGaming)
        {
            // Places the crossing marker at the X handle's x and the Y handle's y, so it follows
            // both handles, snap tweens included.
            intersectParticleObject.transform.localPosition = new Vector3(draggableXObject.transform.localPosition.x, draggableYObject.transform.localPosition.y, 0);

            if (isDraggingX)
            {
                Vector3 posX = draggableXObject.transform.localPosition;
                // Keeps a held handle between the track endpoints each frame; snapping to a step
                // happens only on release.
                posX.x = Mathf.Clamp(posX.x, leftXPosition.x, rightXPosition.x);
                draggableXObject.transform.localPosition = posX;
            }

            if(isDraggingY)
            {
                Vector3 posY = draggableYObject.transform.localPosition;
                posY.y = Mathf.Clamp(posY.y, bottomYPosition.y, topYPosition.y);
                draggableYObject.transform.localPosition = posY;
            }
        }
           

    }
    #endregion

    //=================== interactive with buttons ==========================
    #region interactive with buttons
    public void OnClickContinueGameButton()
    {
        // Hides every tutorial panel and highlight before moving from the tutorial to the real
        // game.
        OffAllInteractiveTutorialObjects();
        ProceedToPlayingGame();
    }

    public void OnClickTapAnywhereContainer()
    {
        // Acts only while the first tutorial step is on screen, so later taps do nothing.
        if(tutorialStepObjectList[0].activeSelf)
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText1);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            tapAnywhereContainer.SetActive(false);

            // Enables submit and both handles so the second tutorial step can be played.
            OnOffButtons(true);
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

    public void OnPressingDraggableX()
    {
        isDraggingX = true;
    }

    public void OnReleasingDraggableX()
    {
        isDraggingX = false;
        // Snapping on release is what updates nearestPointX for the next submit.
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
    #endregion

    #region questions feature

    private void SetUpDummyQuestion()
    {
        // Setting the flag before GetCurrentQuestion makes it read the fixed list.
        useDummyData = true;

        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    private void SetUpRealQuestion()
    {
        useDummyData = false;

        currentQuestionClass = GetCurrentQuestion();

        
        SetUpQuestionDetail();
    }

    private void SetUpQuestionDetail()
    {
        Debug.Log("question ID : " + currentQuestionClass.id + ", difficulty: " + currentQuestionClass.difficulty);
        Debug.Log("question : " + currentQuestionClass.question + ", answer: " + currentQuestionClass.answer_x + ", " + currentQuestionClass.answer_y);
        Debug.Log("originX : " + currentQuestionClass.origin_x + ", originY : " + currentQuestionClass.origin_y);
        Debug.Log("initialX : " + currentQuestionClass.initial_x + ", initialY : " + currentQuestionClass.initial_y);
        Debug.Log("set up question planet A: " + currentQuestionClass.planet_1 + ", planet B: " + currentQuestionClass.planet_2);

        // The label shows the question string as given, not the answer steps.
        questionLabelObject.GetComponent<UILabel>().text = currentQuestionClass.question;

        // Both handles start draggable and visible; the lock branches below turn one of them off.
        draggableXObject.GetComponent<BoxCollider2D>().enabled = true;
        draggableYObject.GetComponent<BoxCollider2D>().enabled = true;
        dragXSpritesParent.GetComponent<UIWidget>().alpha = 1.0f;
        dragYSpritesParent.GetComponent<UIWidget>().alpha = 1.0f;

        // Precomputed for the wrong-answer reveal, which tweens the handles here. Example:
        // leftXPosition.x = -500, unitBaseX = 100 and answer_x = 7 give x = 200.
        answerXPosition = new Vector3(leftXPosition.x + (currentQuestionClass.answer_x * unitBaseX), initialDraggableXPos.y, 0);
        answerYPosition = new Vector3(initialDraggableYPos.x, bottomYPosition.y + (currentQuestionClass.answer_y * unitBaseY), 0);
        
        // Only difficulty "1" and "3" can start with an axis locked; any other difficulty puts
        // both handles at step 0.
        if(currentQuestionClass.difficulty == "1" || currentQuestionClass.difficulty == "3")
        {
            // A nonzero initial_x with a zero initial_y fixes the X handle at initial_x, hides its
            // sprites and disables its collider so it cannot be grabbed, while the Y handle starts
            // at the bottom.
            if(currentQuestionClass.initial_x != 0 && currentQuestionClass.initial_y ==0)
            {
                Debug.Log("lock X : " + currentQuestionClass.initial_x);
                draggableXObject.transform.localPosition = new Vector3(leftXPosition.x + (currentQuestionClass.initial_x * unitBaseX), initialDraggableXPos.y, 0);
                draggableYObject.transform.localPosition = new Vector3(initialDraggableYPos.x, bottomYPosition.y, 0);
                dragXSpritesParent.GetComponent<UIWidget>().alpha = 0.0f;
                draggableXObject.GetComponent<BoxCollider2D>().enabled = false;
            }

            else if(currentQuestionClass.initial_y != 0 && currentQuestionClass.initial_x ==0)
            {
                Debug.Log("lock Y : " + currentQuestionClass.initial_y);
                draggableXObject.transform.localPosition = new Vector3(leftXPosition.x, initialDraggableXPos.y, 0);
                draggableYObject.transform.localPosition = new Vector3(initialDraggableYPos.x, bottomYPosition.y + (currentQuestionClass.initial_y * unitBaseY), 0);
                dragYSpritesParent.GetComponent<UIWidget>().alpha = 0.0f;
                draggableYObject.GetComponent<BoxCollider2D>().enabled = false;                
            }

            else if(currentQuestionClass.initial_y == 0 && currentQuestionClass.initial_x == 0)
            {
                Debug.Log("no locking any X or Y");
                draggableXObject.transform.localPosition = new Vector3(leftXPosition.x, initialDraggableXPos.y, 0);
                draggableYObject.transform.localPosition = new Vector3(initialDraggableYPos.x, bottomYPosition.y, 0);
            }
        }

        else
        {
            Debug.Log("no locking any X or Y");
            draggableXObject.transform.localPosition = new Vector3(leftXPosition.x, initialDraggableXPos.y, 0);
            draggableYObject.transform.localPosition = new Vector3(initialDraggableYPos.x, bottomYPosition.y, 0);
        }

        // Seeds the snapped steps with the starting steps, so a locked handle that is never
        // released still counts at its fixed step on submit.
        nearestPointX = currentQuestionClass.initial_x;
        nearestPointY = currentQuestionClass.initial_y;
        // Places the marker immediately, since Update only moves it after OnOffButtons(true).
        intersectParticleObject.transform.localPosition = new Vector3(draggableXObject.transform.localPosition.x, draggableYObject.transform.localPosition.y, 0);

        // A planet at grid (0, 0) is treated as absent, as is a null name; an empty name with a
        // nonzero position is still shown.
        if (currentQuestionClass.planet_1 == null || (currentQuestionClass.planet_1_x == 0 && currentQuestionClass.planet_1_y == 0))
        {
            Debug.Log("off planet A");
            planetAObject.SetActive(false);
        }
        else
        {
            Debug.Log("on planet A");
            planetAObject.SetActive(true);
            // Same conversion as the handles: step (1, 1) with 100 units per step puts the planet
            // 100 right of the left end and 100 above the bottom.
            float posX = leftXPosition.x + (currentQuestionClass.planet_1_x * unitBaseX);
            float posY = bottomYPosition.y + (currentQuestionClass.planet_1_y * unitBaseY);
            planetAObject.transform.localPosition = new Vector3(posX, posY, 0);
            planetALabelObject.GetComponent<UILabel>().text = currentQuestionClass.planet_1;
        }

        if (currentQuestionClass.planet_2 == null || (currentQuestionClass.planet_2_x == 0 && currentQuestionClass.planet_2_y == 0))
        {
            Debug.Log("off planet B");
            planetBObject.SetActive(false);
        }
        else
        {
            Debug.Log("on planet B");
            planetBObject.SetActive(true);
            float posX = leftXPosition.x + (currentQuestionClass.planet_2_x * unitBaseX);
            float posY = bottomYPosition.y + (currentQuestionClass.planet_2_y * unitBaseY);
            planetBObject.transform.localPosition = new Vector3(posX, posY, 0);
            planetBLabelObject.GetComponent<UILabel>().text = currentQuestionClass.planet_2;
        }

        OnOffXYLabel();
    }

    private void OnOffXYLabel()
    {
        // The origin label shows only when the question's origin is (0, 0); the else-if covers
        // every other case.
        if (currentQuestionClass.origin_x == 0 && currentQuestionClass.origin_y == 0)
        {
            originLabelObject.SetActive(true);
        }

        else if(currentQuestionClass.origin_x != 0 || currentQuestionClass.origin_y != 0)
        {
            originLabelObject.SetActive(false);
        }

        // The axis-end labels show only for difficulty "1" and "2".
        if (currentQuestionClass.difficulty == "1" || currentQuestionClass.difficulty == "2")
        {

            x10LabelObject.SetActive(true);
            y10LabelObject.SetActive(true);
        }

        else if (currentQuestionClass.difficulty != "1" && currentQuestionClass.difficulty != "2")
        {

            x10LabelObject.SetActive(false);
            y10LabelObject.SetActive(false);
        }
    }

    private void RoundUpDistanceX()
    {
        // Distance is measured from the left endpoint and rounded to a whole scene unit before it
        // is divided into steps.
        currentDistanceX = draggableXObject.transform.localPosition.x - leftXPosition.x;
        roundDistanceX = Mathf.Round(currentDistanceX);
        // The cast truncates toward zero, giving the whole steps below the position; the check
        // below rounds up when the remainder is at least half a step.
        nearestPointX = (int) (roundDistanceX / unitBaseX);

        float targetX = (roundDistanceX / unitBaseX);
        int newTargetX = (int)((roundDistanceX / unitBaseX));

        // Example with unitBaseX = 100: distance 256 gives 2.56, truncated to 2 with remainder
        // 0.56, so the step becomes 3; distance 236 gives 2.36 and stays 2.
        if ((targetX - newTargetX) >= 0.5f)
            nearestPointX = newTargetX + 1;

        // A negative distance truncates to 0 or below and its remainder is never at least 0.5, so
        // it ends at 0 here; anything past the last step is pulled back to totalBetweenX.
        if (nearestPointX < 0)
            nearestPointX = 0;
        else if (nearestPointX > totalBetweenX)
            nearestPointX = totalBetweenX;

        // Converts the snapped step back to a scene x and tweens the handle there over 0.3 seconds
        // at its original track height.
        targetPosX = leftXPosition.x + (nearestPointX * unitBaseX);

        Debug.Log("targetPosX: " + targetPosX);

        TweenPosition.Begin(draggableXObject, 0.3f, new Vector3(targetPosX, initialDraggableXPos.y, 0));
    }

    private void RoundUpDistanceY()
    {
        // Same snapping as RoundUpDistanceX measured upward from the bottom endpoint: with
        // unitBaseY = 50, distance 180 gives 3.6 and snaps to step 4, at bottom + 200.
        currentDistanceY = draggableYObject.transform.localPosition.y - bottomYPosition.y;
        roundDistanceY = Mathf.Round(currentDistanceY);
        nearestPointY = (int) (roundDistanceY / unitBaseY);

        float targetY = (roundDistanceY / unitBaseY);
        int newTargetY = (int)((roundDistanceY / unitBaseY));

        if ((targetY - newTargetY) >= 0.5f)
            nearestPointY = newTargetY + 1;

        if (nearestPointY < 0)
            nearestPointY = 0;
        else if (nearestPointY > totalBetweenY)
            nearestPointY = totalBetweenY;

        targetPosY = bottomYPosition.y + (nearestPointY * unitBaseY);

        Debug.Log("targetPosY: " + targetPosY);

        TweenPosition.Begin(draggableYObject, 0.3f, new Vector3(initialDraggableYPos.x, targetPosY, 0));
    }

    private void SetUpSpriteSize(UI2DSprite in_spriteClass, int in_width, int in_height)
    {
        in_spriteClass.width = in_width;
        in_spriteClass.height = in_height;
    }

    private void SetUpLabelSizeAndText(UILabel in_labelClass, int in_width, int in_height, string in_text)
    {
        in_labelClass.width = in_width;
        in_labelClass.height = in_height;
        in_labelClass.text = in_text;
    }

    /// <summary>
    /// Runs once from OnStart and must come before any question setup, since it fixes the step
    /// sizes and the handles' start positions.
    /// </summary>
    private void SetUpGridObjects()
    {
        Debug.Log("set up grid objects");

        //========== X coordinate ========
        initialDraggableXPos = draggableXObject.transform.localPosition;
        // Handle positions are recorded before the handles are hidden, so their fixed coordinates
        // come from the scene layout.
        initialDraggableYPos = draggableYObject.transform.localPosition;

        draggableXObject.SetActive(false);
        draggableYObject.SetActive(false);

        isDraggingX = false;
        totalBetweenX = 10;
        // Divides the track into 10 equal steps: a track from x = -500 to 500 gives 100 units per
        // step.
        unitBaseX = (rightXObject.transform.localPosition.x - leftXPosition.x) / totalBetweenX;

        isDraggingY = false;
        totalBetweenY = 10;
        unitBaseY = (topYObject.transform.localPosition.y - bottomYPosition.y) / totalBetweenY;

        Debug.Log("unitbaseX: " + unitBaseX + ", unitbaseY: " + unitBaseY);

        keyPointX = new float[totalBetweenX];
        keyPointY = new float[totalBetweenY];

        for (int i = 0; i < keyPointX.Length; i++)
        {
            // Key points start one step in, so colliders sit at steps 1 to 10 and none at the
            // origin.
            keyPointX[i] = (i + 1) * unitBaseX;

            GameObject unitObject = Instantiate<GameObject>(keyPointColliderPrefab);
            unitObject.tag = "One";
            unitObject.transform.parent = keyPointXParent.transform;
            unitObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            // Scale and position are set after parenting, so they are local to keyPointXParent;
            // each collider sits at the left endpoint's height.
            unitObject.transform.localPosition = new Vector3(leftXPosition.x + keyPointX[i], leftXPosition.y, 0);
        }

        for (int i = 0; i < keyPointY.Length; i++)
        {
            keyPointY[i] = (i + 1) * unitBaseY;
            GameObject unitObject = Instantiate<GameObject>(keyPointColliderPrefab);
            unitObject.tag = "Two";
            unitObject.transform.parent = keyPointYParent.transform;
            unitObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            unitObject.transform.localPosition = new Vector3(bottomYPosition.x, bottomYPosition.y + keyPointY[i], 0);
        }
    }

    /// <summary>
    /// Undoes what the intro and result coroutines tween or show, so each question starts with the
    /// cover on, clouds at full size and the magnifying glass at 120 degrees.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;

        leftCloudObject.transform.localScale = Vector3.one;
        rightCloudObject.transform.localScale = Vector3.one;
        magnifyingGlassObject.transform.localRotation = Quaternion.Euler(0, 0, 120);
        landSpriteObject.SetActive(false);
        aimingIndicatorParent.SetActive(false);

        for (int i = 0; i < friendObjectArray.Length; i++)
            friendObjectArray[i].SetActive(false);

        answerAimingIndicatorObject.SetActive(false);
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    private void ResetQuestion()
    {
      
    }

    /// <summary>
    /// Used after a wrong tutorial answer: clears the recorded answer and re-enables submit and the
    /// handles without moving them.
    /// </summary>
    private void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
        OnOffButtons(true);
    }

    /// <summary>
    /// Hides the tutorial root, each step and each highlight in one pass.
    /// </summary>
    private void OffAllInteractiveTutorialObjects()
    {
        tutorialMainParent.SetActive(false);

        foreach (GameObject thisObject in tutorialStepObjectList)
            thisObject.SetActive(false);

        foreach (GameObject thisObject in highlightObjectList)
            thisObject.SetActive(false);
    }

    private void OnOffButtons(bool in_isOnSubmit)
    {
        // The submit button sits 300 units right of centre in the tutorial and centred otherwise,
        // at the same height.
        if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            submitButtonObject.transform.localPosition = new Vector3(300, -830, 0);
        }
        
        else
        {
            submitButtonObject.transform.localPosition = new Vector3(0, -830, 0);
        }
     
        if (in_isOnSubmit)
        {
            submitButtonObject.GetComponent<UI2DSprite>().color = Color.white;
            TweenScale.Begin(submitButtonObject, 0.1f, new Vector3(1, 1, 1));
        }

        else
        {
            submitButtonObject.GetComponent<UI2DSprite>().color = Color.gray;
            // Turning off greys the button and scales it to zero over 0.1 seconds.
            TweenScale.Begin(submitButtonObject, 0.1f, new Vector3(0, 0, 0));
        }

        draggableXObject.SetActive(in_isOnSubmit);
        draggableYObject.SetActive(in_isOnSubmit);

        // Handles and Update's drag logic switch together with the button, so the player moves
        // handles only while submit is available.
        isGaming = in_isOnSubmit;

    }



    #endregion

    //=============== run animation (coroutine) ===================
    #region run animation

    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        // Timeline: the cover shrinks over 0.3 s and is hidden at 0.5 s, the clouds collapse
        // sideways over 0.5 s, the tutorial panel appears at 1.5 s and the controls at 1.8 s.
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0.0f, 0.0f, 0f));

        yield return new WaitForSeconds(0.5f);

        blackCoverSpriteObject.SetActive(false);

        TweenScale.Begin(leftCloudObject, 0.5f, new Vector3(0.0f, 1f, 1f));
        TweenScale.Begin(rightCloudObject, 0.5f, new Vector3(0.0f, 1f, 1f));

        yield return new WaitForSeconds(1.0f);

        foreach (GameObject thisObject in highlightObjectList)
            thisObject.SetActive(true);

        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);

        yield return new WaitForSeconds(0.3f);

        OnOffButtons(true);
    }

    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        // A correct tutorial answer switches from the first to the second step panel after 1.1
        // seconds, with the win sound.
        if (isCorrect)
        {
            yield return new WaitForSeconds(1.0f);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);


            yield return new WaitForSeconds(0.1f);

            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);

        }
          
        else
        {
            // The wrong-answer text stays 1 second, then the controls come back, and after another
            // second the instruction text returns.
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
            yield return new WaitForSeconds(1.0f);
            ResetQuestionForTutorial();



            yield return new WaitForSeconds(1.0f);
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        }
            
    }


    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        // Same intro as the tutorial without its panels: the controls come on 1.5 seconds after
        // the start.
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

        yield return new WaitForSeconds(0.5f);

        blackCoverSpriteObject.SetActive(false);

        TweenScale.Begin(leftCloudObject, 0.5f, new Vector3(0.0f, 1f, 1f));
        TweenScale.Begin(rightCloudObject, 0.5f, new Vector3(0.0f, 1f, 1f));

        yield return new WaitForSeconds(1.0f);

        OnOffButtons(true);

    }


    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer");

        // Filled in over the coroutine, with correct set in whichever branch runs, and added to
        // the base class's answer list near the end.
        JsonAnswer userAnswer = new JsonAnswer();
        landSpriteObject.SetActive(true);

        if(isCorrect)
        {
            // Random.Range with int bounds excludes the upper bound, so this picks an index from 0
            // to friendObjectArray.Length - 1.
            int number = UnityEngine.Random.Range(0, friendObjectArray.Length);

            friendObjectArray[number].SetActive(true);
        }

        yield return new WaitForSeconds(0.2f);

        // The magnifying glass swings from the 120 degrees set in ResetObjectsBeforeQuestion to 45
        // degrees.
        TweenRotation.Begin(magnifyingGlassObject, 0.5f, Quaternion.Euler(0, 0, 45)).method = UITweener.Method.BounceIn;
        sfxAudioSource.PlayOneShot(magnifyingGlassInAudio);

        yield return new WaitForSeconds(1f);
        aimingIndicatorParent.SetActive(true);

        if (isCorrect)
        {
            sfxAudioSource.PlayOneShot(helloAudio);
        }


        yield return new WaitForSeconds(2f);

        //--------------- successful in answering question --------
        if (isCorrect)
        {
            // Correct path: win sound and ShowCorrect, then after 1.5 s the correct count rises
            // and the progress bar records a hit.
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);


            ShowCorrect();
           
            yield return new WaitForSeconds(1.5f);
            IncreaseUserCorrectCount();

            userAnswer.correct = "1";
            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
        }

        //--------------- failed in answering question ---------------
        else
        {
            // Wrong path: the aim indicator goes, the glass swings back, and the handles reappear
            // with colliders off, tweening to the precomputed answer position while the answer
            // indicator marks their crossing.
            aimingIndicatorParent.SetActive(false);
            TweenRotation.Begin(magnifyingGlassObject, 0.3f, Quaternion.Euler(0, 0, -240)).method = UITweener.Method.EaseOut;
            yield return new WaitForSeconds(0.3f);

            draggableXObject.GetComponent<BoxCollider2D>().enabled = false;
            draggableYObject.GetComponent<BoxCollider2D>().enabled = false;

            draggableXObject.SetActive(true);
            draggableYObject.SetActive(true);

            TweenPosition.Begin(draggableXObject, 0.3f, answerXPosition);
            TweenPosition.Begin(draggableYObject, 0.3f, answerYPosition);

            answerAimingIndicatorObject.SetActive(true);
            answerAimingIndicatorObject.transform.localPosition = new Vector3(answerXPosition.x, answerYPosition.y, 0);

            yield return new WaitForSeconds(3.0f);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
            ShowWrong();

            yield return new WaitForSeconds(2f);
            userAnswer.correct = "0";
            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);

        }

        yield return new WaitForSeconds(1.0f);

        // The cover grows back over the scene before the next question, matching the full-size
        // cover ResetObjectsBeforeQuestion sets.
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1, 1, 1));

        // 這題有沒有對 -(是/否) , 輸入了什麼答案 , 這題的ID  , 這題作答獲得積分
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);

        // The score is 1000 per correct answer: 3 correct gives "3000".
        SetUserScore((GetUserCorrectCount() * 1000).ToString());

        yield return new WaitForSeconds(1.0f);

        // In an accuracy-mode game a single wrong answer resets the correct count and ends the
        // game; otherwise play goes on through NextQuestion.
        if (isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            ResetUserCorrectCount();
            EndGame();
        }

        else
            NextQuestion();
        
    }



    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    #endregion

    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }
}
