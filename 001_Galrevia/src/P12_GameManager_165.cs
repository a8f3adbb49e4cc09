/*
 * Runs an area-building math round: each question gives a target area and four shape options, the
 * player drags shapes onto a 6x6 or 8x8 grid, and the summed area of the placed shapes is compared
 * with the target. OnStart caches components and builds both grids. InitializeQuestion clears the
 * board, loads a dummy question in the tutorial or a deserialized one in play, and sets up the
 * buttons and an optional pre-placed prefix shape. While isGaming is set, Update drags
 * selectedShapeObject with the pointer, and AddCurrentUserAnswer adds each placed shape's area to
 * currentUserSize. Submitting truncates that total, shows crop icons, and runs a UFO, basket and
 * farmer coroutine before recording the answer and moving on or ending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Newtonsoft.Json;


/// <summary>
/// Contains all essential components and main game flow.
/// </summary>

public class P12_GameManager_165 : GameManager_ZapZapMath
{

    #region Json Inner Class

    /// <summary>
    /// Typed root of the JSON payload; data carries the question list that GetCurrentQuestion
    /// indexes.
    /// </summary>
    public class JsonResponse_P165 : GameManager_ZapZapMath.JsonResponse
    {
        public ResponseData_P165 data { get; set; }
    }

    public class ResponseData_P165 : GameManager_ZapZapMath.ResponseData
    {
        public List<ResponseQuestion_P165> questions { get; set; }
    }

    /// <summary>
    /// Each option is a shape code: a letter A to E, then two digits that GenerateShapeObject reads
    /// as scaleX and scaleY. Each matching *_num is parsed with int.Parse in SetUpQuestionDetail as
    /// the count for that option's button, so a non-integer value throws there.
    /// </summary>
    public class ResponseQuestion_P165 : GameManager_ZapZapMath.ResponseQuestion
    {
        public string option1 { get; set; }
        public string option1_num { get; set; }
        public string option2 { get; set; }
        public string option2_num { get; set; }
        public string option3 { get; set; }
        public string option3_num { get; set; }
        public string option4 { get; set; }
        public string option4_num { get; set; }
        /// <summary>
        /// When prefix1 is neither null nor the text null, it is a shape code placed on the grid
        /// before the player starts, in a random corner chosen by SetPrefixToLocation.
        /// </summary>
        public string prefix1 { get; set; }
        public string prefix2 { get; set; }

    }
    #endregion

    #region Json properties

    /// <summary>
    /// Set only by DeserializeObjectFromJson. GetCurrentQuestion reads it when useDummyData is
    /// false, so it must be filled before a real question is loaded.
    /// </summary>
    private JsonResponse_P165 questionData;
    /// <summary>
    /// Question on screen now. The grid choice (difficulty below 3 means 6x6), the shape codes, the
    /// prefix and the answer check all read from it.
    /// </summary>
    private ResponseQuestion_P165 currentQuestionClass = new ResponseQuestion_P165();
    /// <summary>
    /// Built by GenerateDummyQuestions in OnStart and used only for the tutorial, indexed by
    /// GetCurrentQuestionIndex like the real list.
    /// </summary>
    private List<ResponseQuestion_P165> dummyQuestionList;

    private ResponseQuestion_P165 dummyQuestion1 = new ResponseQuestion_P165();
    private ResponseQuestion_P165 dummyQuestion2 = new ResponseQuestion_P165();
    private ResponseQuestion_P165 dummyQuestion3 = new ResponseQuestion_P165();
    private ResponseQuestion_P165 dummyQuestion4 = new ResponseQuestion_P165();
    private ResponseQuestion_P165 dummyQuestion5 = new ResponseQuestion_P165();

    #endregion //End of Json properties

    #region Public References UI Labels

    /// <summary>
    /// Different from the actual register RegisterStoryLoader 
    /// because that gets disabled when this gets enabled
    /// </summary>
    public UILabel storyLabelClass;

    /// <summary>
    /// This label will show "goodjob" if you're correct
    /// and show 'tryagain' if you're wrong.
    /// </summary>
    public UILabel continueGameLabelClass;

    /// <summary>
    /// These strings pass through GameSetting.GetLocalizedString before they are shown, rather than
    /// being displayed directly.
    /// </summary>
    private string storyTextArray = "We need to adjust the harvester using basic shape patterns to get what we need.";

    private string tutorialText1 = "Make the correct size of the area with the shapes given.";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

    #endregion //End of Public References UI Labels

    #region Public References GameObjects

    /// <summary>
    /// To enable all objects about tutorial based on this.
    /// This is to cover the manual register part
    /// </summary>
    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;

    /// <summary>
    /// The elements of each tutorial step of the whole tutorial
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public List<GameObject> tutorialHighlightList = new List<GameObject>();

    /// <summary>
    /// Four shape buttons. OnStart caches one P12_OptionButtonScript per entry into the fixed
    /// four-slot buttonScriptArray, so more than four entries would overflow that array.
    /// </summary>
    public GameObject[] shapeButtonObjectArray = new GameObject[4];
    /// <summary>
    /// Shapes that count as placed. UpdateShapeButtonAmount and SetPrefixToLocation add to it, the
    /// submit animation recolours each entry, and ResetGridAndDestroyShapeObject empties it.
    /// </summary>
    public List<P12_OptionShapeScript> createdShapeObjectList = new List<P12_OptionShapeScript>();
    /// <summary>
    /// Crop sprites the UFO lifts on submit. OnStart records their starting local positions so each
    /// new question can put them back.
    /// </summary>
    public List<GameObject> absorbedFarmSpriteObjectList = new List<GameObject>();
    /// <summary>
    /// Crop icons shown on submit: one per whole unit of the player's area, up to the number of
    /// icons.
    /// </summary>
    public List<GameObject> collectedFarmSpriteObjectList = new List<GameObject>();

    /// <summary>
    /// The reset button is never scaled in during the tutorial; see OnOffButtons.
    /// </summary>
    public GameObject resetButtonObject;
    public GameObject submitButtonObject;


    #endregion //End of Public References GameObjects
    #region Public References Managed Ints

    private int tutorialIndex;

    #endregion //End of Public References Managed Ints
    #region Public References Managed Bools

    public bool isInteractiveTutorial;
    /// <summary>
    /// Set by OnAnswerSubmitted and read by both submit coroutines to pick the feedback branch.
    /// </summary>
    public bool isCorrect;
    public int currentQuestionId = 0;
    public bool isTutorialAnswered;
    public int totalQuestionAvailabel = 0;
    public int userTotalCorrectCount = 0;
    #endregion //End of Public References Managed Bools

    #region Public References Managed Strings

    public string userAnswerString;

    #endregion //End of Public References Managed Strings

    #region Gameplay Properties

    /// <summary>
    /// Gates all pointer handling in Update. The initializing coroutines set it only at their end,
    /// so input is ignored while the black cover is still shrinking.
    /// </summary>
    public bool isGaming;

    public UILabel questionLabelClass;
    public UILabel userSizeLabelClass;

    /// <summary>
    /// unitSize follows the last grid built by SetUpFarmGrid, which is 8 after OnStart. unitSize6
    /// and unitSize8 keep the per-grid cell sizes that shape creation and prefix placement use.
    /// </summary>
    public float unitSize;
    public float unitSize6;
    public float unitSize8;

    public int farmGridAlignCount;

    /// <summary>
    /// Running total of placed shape areas. It is a float because triangles and trapezoids can add
    /// fractions.
    /// </summary>
    public float currentUserSize;
    /// <summary>
    /// currentUserSize cast to int at submit, which drops the fraction: 6.75 becomes 6.
    /// </summary>
    public int finalUserSize;

    /// <summary>
    /// Parallel four-slot arrays filled by SetUpQuestionDetail. Index i holds option i+1's count
    /// and code and feeds button i.
    /// </summary>
    private int[] shapeEachAmount;
    private float[] shapeEachSize;
    private string[] shapeStringArray;

    public int totalShapeTypeAvailable;
    /// <summary>
    /// Chosen once in OnStart. It sets the crop sprite for every grid cell and crop icon for the
    /// whole session.
    /// </summary>
    public int randomFarmSpriteID;

    private P12_OptionButtonScript[] buttonScriptArray = new P12_OptionButtonScript[4];

    public bool isNightTime;
    /// <summary>
    /// Set by a touch Began or mouse down and cleared on release. While it is set, Update moves the
    /// tracer and the selected shape every frame.
    /// </summary>
    public bool isPressingScreen;
    public Vector3 mousePosition;

    #endregion

    #region visual Properties

    public int pressedShapeButtonIndex;

    /// <summary>
    /// Cell-centre coordinates of the grid built last. Index i gives column i's X and row i's Y.
    /// </summary>
    public float[] farmGridPosX;
    public float[] farmGridPosY;

    public float initialFarmGridPosX;
    public float initialFarmGridPosY;

    public Sprite collectedCarrotSprite;
    public Sprite collectedOnionSprite;
    public Sprite collectedPotatoSprite;
    public Sprite collectedTurnipSprite;
    public Sprite collectedPumpkinSprite;

    /// <summary>
    /// Its UI2DSprite width and height bound the grids that SetUpFarmGrid lays out.
    /// </summary>
    public GameObject blackGridObject;
    public GameObject topLeftIndicatorObject;
    public GameObject mousePosTracerObject;
    /// <summary>
    /// Shape that follows the pointer. The Generate methods set it, and AddCurrentUserAnswer or
    /// GeneratePrefixShape clear it. The shape buttons stay hidden until UpdateShapeButtonAmount
    /// turns them back on.
    /// </summary>
    public GameObject selectedShapeObject;
    public GameObject prefixShapeObject;
    /// <summary>
    /// Button that spawned selectedShapeObject. UpdateShapeButtonAmount needs it to be non-null and
    /// clears it.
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

    public GameObject farmerObject;

    public GameObject chickenObject;
    public GameObject chickenNormalEyesParent;
    public GameObject chickenShockedEyesParent;
    public GameObject chickenHappyEyesParent;
    private Animator farmerAnimator;
    private Animator chickenAnimator;

    public AudioClip createShapeAudio;
    public AudioClip putShapeAudio;
    public AudioClip ufoFlyInAudio;
    public AudioClip absorbFarmAudio;
    public AudioClip basketInAudio;
    public AudioClip farmerHappyAudio;
    public AudioClip farmerAngryAudio;

    public AudioSource sfxAudioSource;
    public AudioSource nightAmbienceAudioSource;

    /// <summary>
    /// Filled once in OnStart by SetUpFarmGrid and kept for the session. Each question's reset
    /// calls ResetGridStatus on the scripts instead of rebuilding the cells.
    /// </summary>
    private List<GameObject> grid6x6ObjectList = new List<GameObject>();
    private List<GameObject> grid8x8ObjectList = new List<GameObject>();

    private List<P12_GridScript> grid6x6ScriptList = new List<P12_GridScript>();
    private List<P12_GridScript> grid8x8ScriptList = new List<P12_GridScript>();

    /// <summary>
    /// UFO's resting spot in the scene, captured before any reset parks it. The submit animation
    /// flies it back here.
    /// </summary>
    private Vector3 ufoInitialPosition;
    /// <summary>
    /// Index-aligned with absorbedFarmSpriteObjectList, as are the two sprite arrays below for
    /// their own lists.
    /// </summary>
    private Vector3[] absorbedFarmObjectInitialPositionArray;
    private UI2DSprite[] absorbedFarmObjectSpriteClassArray;
    private UI2DSprite[] collectedFarmObjectSpriteClassArray;

    public GameObject blackCoverSpriteObject;

    #endregion


    //initialize properties
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Keeps the whole typed response. GetQuestionResponseData and GetCurrentQuestion read from
        // it later.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P165>(jsonString);

    }

    protected override ResponseData GetQuestionResponseData()
    {
        // Throws NullReferenceException if no JSON has been deserialized yet.
        return questionData.data;
    }

    protected ResponseQuestion_P165 GetCurrentQuestion()
    {
        // useDummyData picks the source. Both lists use the same index, so an index past the end
        // of the chosen list throws ArgumentOutOfRangeException.
        if (useDummyData == false)
        {
            ResponseQuestion_P165 currentQuestion = questionData.data.questions[GetCurrentQuestionIndex()];
            return currentQuestion;
        }

        ResponseQuestion_P165 dummyCurrentQuestion = dummyQuestionList[GetCurrentQuestionIndex()];
        return dummyCurrentQuestion;
    }

    #region Specific methods that contain the whole methodes of game

    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        isInteractiveTutorial = false;
        isCorrect = false;

        // The index must be reset before the tutorial reads dummyQuestionList at it.
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();
        isGaming = false;

        for (int i = 0; i < shapeButtonObjectArray.Length; i++)
        {
            buttonScriptArray[i] = shapeButtonObjectArray[i].GetComponent<P12_OptionButtonScript>();
        }

        farmerAnimator = farmerObject.GetComponent<Animator>();
        chickenAnimator = chickenObject.GetComponent<Animator>();

        // Recorded before ResetObjectsBeforeQuestion moves the UFO to y 1500, so it holds the
        // on-screen resting spot.
        ufoInitialPosition = ufoSpriteObject.transform.localPosition;

        // These arrays are sized from the lists and must be filled before SetUpFarmGrid runs,
        // because its SetUpCollectedFarmSprite call writes sprites into them.
        absorbedFarmObjectInitialPositionArray = new Vector3[absorbedFarmSpriteObjectList.Count];
        absorbedFarmObjectSpriteClassArray = new UI2DSprite[absorbedFarmSpriteObjectList.Count];
        collectedFarmObjectSpriteClassArray = new UI2DSprite[collectedFarmSpriteObjectList.Count];

        for (int i = 0; i < absorbedFarmSpriteObjectList.Count; i++)
        {
            absorbedFarmObjectInitialPositionArray[i] = absorbedFarmSpriteObjectList[i].transform.localPosition;
            absorbedFarmObjectSpriteClassArray[i] = absorbedFarmSpriteObjectList[i].GetComponent<UI2DSprite>();
            // Objects stay active. Absorbed sprites are then shown and hidden by scale, and
            // collected icons by SetActive.
            absorbedFarmSpriteObjectList[i].SetActive(true);
        }

        for (int i = 0; i < collectedFarmSpriteObjectList.Count; i++)
        {
            collectedFarmObjectSpriteClassArray[i] = collectedFarmSpriteObjectList[i].GetComponent<UI2DSprite>();
            collectedFarmSpriteObjectList[i].SetActive(true);
        }

        // Random.Range with int bounds excludes the maximum, so the ID is 1 to 5, matching the
        // five cases in ReturnSpriteBasedID.
        randomFarmSpriteID = UnityEngine.Random.Range(1, 6);
        // Both grids are built now and reused. SetUpQuestionDetail only activates the parent that
        // matches the difficulty. After these two calls, unitSize, farmGridAlignCount and the
        // position arrays hold the 8x8 values.
        SetUpFarmGrid(6);
        SetUpFarmGrid(8);

        storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray);
        continueGameLabelClass.text = GameSetting.GetLocalizedString(tutorialCorrectFeedbackString);

        // The full-size black cover hides the board until an initializing coroutine shrinks it.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // Dummy questions must exist before the tutorial calls GetCurrentQuestion with
        // useDummyData set.
        GenerateDummyQuestions();
        OffAllInteractiveTutorialObjects();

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

    protected override void InitializeQuestion()
    {
        // Entry point for every question, tutorial or real. The board is cleared first, then the
        // question for the current status is loaded, and a coroutine finishes the setup over the
        // next frames. Any other status only clears the board.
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

    protected override void OnAnswerSubmitted()
    {
        // Hides the buttons at once so no shape can be added during the result sequence.
        OnOffButtons(false);

        isCorrect = false;
        // Truncates the fractional total. For example, 4.5 + 2 + 0.75 = 7.25 becomes 7, which then
        // matches a target of 7.
        finalUserSize = (int)currentUserSize;
        // int.Parse throws FormatException if the question text is not a whole number.
        if (finalUserSize == int.Parse(currentQuestionClass.question))
        {
            isCorrect = true;
        }

        //absorbe certain farm baskets according to user answer
        if (finalUserSize == 0)
        {
            // With zero area, every crop icon is hidden.
            for (int i = 0; i < collectedFarmSpriteObjectList.Count; i++)
            {
                collectedFarmSpriteObjectList[i].SetActive(false);
            }
        }
        else if (finalUserSize != 0 && finalUserSize < collectedFarmSpriteObjectList.Count)
        {
            // Shows the first N icons: an area of 3 with ten icons activates indices 0 to 2. Icons
            // beyond N are not touched here.
            for (int i = 0; i < finalUserSize; i++)
            {
                collectedFarmSpriteObjectList[i].SetActive(true);
            }
        }
        else if (finalUserSize != 0 && finalUserSize >= collectedFarmSpriteObjectList.Count)
        {
            // An area at or above the icon count shows every icon. The count limits only what is
            // displayed, not the answer check.
            for (int i = 0; i < collectedFarmSpriteObjectList.Count; i++)
            {
                collectedFarmSpriteObjectList[i].SetActive(true);
            }
        }

        // Shows the truncated area the player built, which may differ from the target.
        userSizeLabelClass.text = finalUserSize.ToString();

        // Saved as the answer text that RunAnimationOfSubmittingAnswer records with the result.
        userAnswerString = finalUserSize.ToString();
        Debug.Log("check user answer: " + userAnswerString);

        // Play and tutorial run different result coroutines. Any other status leaves only the
        // icons and label updated.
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
    /// Goes straight to InitializeQuestion, which resets the board and loads the question at the
    /// index current at that moment.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    /// <summary>
    /// Rebuilds the list on each call but reuses the same five question objects, so their fields
    /// are overwritten rather than duplicated. Difficulties 1 and 2 use the 6x6 grid and 3 to 5 the
    /// 8x8 grid. Only the fifth question has a prefix.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P165>();

        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        // Target area that the player's truncated total must equal. Each option below allows two
        // copies of its shape.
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
        dummyQuestion2.option2 = "A22"; // which is A(2,2) = 4 squares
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

        /*
         * D(4,2) = 3/4 * 8sq = 6sq
         * E(3,1) = 2/3 * 3 = 2sq
         * 
         * A = sq, B = 1/2 sq, C = 1/2 sq, D = 3/4 sq, E = 2/3 sq
         */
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
        // Placed on the grid by GeneratePrefixShape before the player acts, and counted among the
        // placed shapes.
        dummyQuestion5.prefix1 = "A23";
        dummyQuestion5.prefix2 = null;

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    #endregion //End of Specific methods that contain the whole methodes of game

    #region For Gameplay & Other Components


    /// <summary>
    /// All input is ignored until isGaming is set. Touch and mouse feed the same pressed flag, so a
    /// release from either one ends the drag.
    /// </summary>
    private void Update()
    {
        if (isGaming)
        {
            if (Input.touchCount > 0)
            {
                // Only the first touch is read.
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    isPressingScreen = true;
                }
                if (Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    mousePosTracerObject.SetActive(false);
                    isPressingScreen = false;
                    // Release is passed to the dragged shape through OnReleaseShape.
                    // selectedShapeObject itself is not cleared here.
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

            // While pressed, the tracer and the selected shape follow Input.mousePosition,
            // converted to world space through the UI camera on every frame.
            if (isPressingScreen)
            {
                mousePosTracerObject.SetActive(true);
                mousePosition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
                mousePosTracerObject.transform.position = mousePosition;
                MovingShape();
            }
        }

    }

    /// <summary>
    /// Moves the tutorial from step 0 to step 1 only while step 0 is showing; otherwise the tap
    /// does nothing. tutorialStepObjectList needs at least two entries.
    /// </summary>
    public void OnClickTapAnywhereContainer()
    {
        if (tutorialStepObjectList[0].activeSelf)
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText1);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            tapAnywhereContainer.SetActive(false);
        }
    }

    /// <summary>
    /// Hides every tutorial object before ProceedToPlayingGame calls the inherited StartGame.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        OffAllInteractiveTutorialObjects();
        ProceedToPlayingGame();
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
    /// Creation path from a button: the button is remembered for UpdateShapeButtonAmount, the
    /// buttons are hidden, and the new shape becomes selectedShapeObject and follows the pointer.
    /// </summary>
    public void OnPressingShapeButton(GameObject in_buttonObject, string in_optionString)
    {
        pressedButtonOject = in_buttonObject;
        OnOffButtons(false);
        GenerateShapeObject(in_optionString);
        sfxAudioSource.PlayOneShot(createShapeAudio);
    }

    /// <summary>
    /// Settles the button once a dragged shape is resolved. When in_isShapeGenerated is true, the
    /// button gets 0 and the shape is kept in createdShapeObjectList; otherwise the button gets 1.
    /// selectedShapeObject must still be set when this runs, so it has to come before
    /// AddCurrentUserAnswer clears it. pressedButtonOject must also be non-null.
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

    /// <summary>
    /// Adds one shape's area to the running total and drops the pointer's hold on the shape, so
    /// MovingShape stops moving it.
    /// </summary>
    public void AddCurrentUserAnswer(float in_size)
    {
        currentUserSize += in_size;
        Debug.Log("current user size: " + currentUserSize);
        selectedShapeObject = null;
    }

    /// <summary>
    /// Lays out a square of in_farmGridAlignCount cells per side inside blackGridObject, leaving a
    /// 10-unit margin on each side. Counts of 6 and 8 go to their own parent and lists; any other
    /// count leaves the cells unparented and unlisted.
    /// </summary>
    private void SetUpFarmGrid(int in_farmGridAlignCount)
    {
        farmGridAlignCount = in_farmGridAlignCount;
        Debug.Log("generated farmID: " + randomFarmSpriteID + ", align count: " + farmGridAlignCount);

        //get the index position calculated to instantiate the parent position of farm grids
        int blackSize = blackGridObject.GetComponent<UI2DSprite>().width;
        int blackHeight = blackGridObject.GetComponent<UI2DSprite>().height;

        // Integer division happens before the value is stored as a float. A width of 620 gives
        // (620 - 20) / 6 = 100 and 600 / 8 = 75, while a width of 610 gives 590 / 8 = 73 with the
        // remainder dropped.
        unitSize = (blackSize - 20) / farmGridAlignCount; //minus the padding gap by 10
        unitSize6 = (blackSize - 20) / 6;
        unitSize8 = (blackSize - 20) / 8;
        // Centre of the top-left cell. With width 620, unitSize 100 and the black grid at x 0, X
        // is 0 - 300 + 50 = -250; Y mirrors this upward using the height.
        initialFarmGridPosX = blackGridObject.transform.localPosition.x - ((blackSize - 20) / 2) + (unitSize / 2);
        initialFarmGridPosY = blackGridObject.transform.localPosition.y + ((blackHeight - 20) / 2) - (unitSize / 2);

        topLeftIndicatorObject.transform.localPosition = new Vector3(initialFarmGridPosX, initialFarmGridPosY, 0);

        //container to store all X positions
        farmGridPosX = new float[farmGridAlignCount];

        //container to store all Y positions
        farmGridPosY = new float[farmGridAlignCount];

        for (int i = 0; i < farmGridAlignCount; i++)
        {
            // Columns step right and rows step down from that corner. With unitSize 100, X runs
            // -250, -150, and so on up to 250.
            farmGridPosX[i] = initialFarmGridPosX + (i * unitSize);
            farmGridPosY[i] = initialFarmGridPosY - (i * unitSize);
        }

        int objectIndexCounter = 0;
        // Cell size handed to each grid script, shrunk by 5 to leave a gap: 100 becomes 95.
        int pixelUnitSize = (int)unitSize - 5; // -5 pixel to have small space between edges

        //create and move the instatiated game object to destined position
        for (int horizontalIndex = 0; horizontalIndex < farmGridAlignCount; horizontalIndex++)
        {
            for (int verticalIndex = 0; verticalIndex < farmGridAlignCount; verticalIndex++)
            {
                // The outer index is the column and the inner index the row, so objectIndexCounter
                // and the lists go column by column. In 6x6, index 7 is column 1, row 1; list
                // index 0 is the top-left cell and the last index the bottom-right.
                GameObject singleGridObj = Instantiate(farmGridPrefab);

                //set actual data when you instantiate it
                if (farmGridAlignCount == 6)
                {
                    singleGridObj.transform.parent = grid6x6Parent.transform;
                }
                else if (farmGridAlignCount == 8)
                {
                    singleGridObj.transform.parent = grid8x8Parent.transform;
                }


                singleGridObj.transform.localScale = Vector3.one;

                float posX = farmGridPosX[horizontalIndex];
                float posY = farmGridPosY[verticalIndex];
                singleGridObj.transform.localPosition = new Vector3(posX, posY, 0);

                // The name joins both indices with no separator. The Top tag is what lets
                // DestroyGridObject find every cell.
                singleGridObj.name = "Grid" + horizontalIndex + verticalIndex;
                singleGridObj.tag = "Top";

                singleGridObj.GetComponent<P12_GridScript>().SetUpGridData(
                    horizontalIndex,
                    verticalIndex,
                    objectIndexCounter,
                    randomFarmSpriteID,
                    pixelUnitSize);

                if (farmGridAlignCount == 6)
                {
                    grid6x6ObjectList.Add(singleGridObj);
                    grid6x6ScriptList.Add(singleGridObj.GetComponent<P12_GridScript>());
                }
                else if (farmGridAlignCount == 8)
                {
                    grid8x8ObjectList.Add(singleGridObj);
                    grid8x8ScriptList.Add(singleGridObj.GetComponent<P12_GridScript>());
                }

                objectIndexCounter += 1;
            }
        }

        // Runs once per grid and applies the same crop sprite each time.
        SetUpCollectedFarmSprite();


    }

    /// <summary>
    /// Destroys every object in the scene tagged Top, which includes all cells built by
    /// SetUpFarmGrid.
    /// </summary>
    public void DestroyGridObject()
    {
        GameObject[] gos = GameObject.FindGameObjectsWithTag("Top");
        foreach (GameObject go in gos)
        {
            Destroy(go);
        }
        Debug.Log("done remove farm grids");
    }

    /// <summary>
    /// Gives every absorbed and collected crop sprite the session's crop image, then resizes each
    /// to its sprite's native size with MakePixelPerfect.
    /// </summary>
    private void SetUpCollectedFarmSprite()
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

    private Sprite ReturnSpriteBasedID()
    {
        // ID 4 maps to pumpkin and 5 to turnip. Any other value logs and falls back to carrot.
        switch (randomFarmSpriteID)
        {
            case (1):
                return collectedCarrotSprite;
            case (2):
                return collectedOnionSprite;
            case (3):
                return collectedPotatoSprite;
            case (4):
                return collectedPumpkinSprite;
            case (5):
                return collectedTurnipSprite;
            default:
                Debug.Log("error, invalid farm ID: " + randomFarmSpriteID);
                return collectedCarrotSprite;
        }

    }

    /// <summary>
    /// Parses a shape code such as D42: characters 1 and 2 become scaleX 4 and scaleY 2, and the
    /// letter picks the generator. A code shorter than three characters throws, and a non-digit in
    /// those positions reads as -1. Contains is checked from A to E, so the first of those letters
    /// found anywhere wins. An unknown letter only logs and leaves selectedShapeObject unchanged.
    /// </summary>
    public void GenerateShapeObject(string in_option)
    {
        OnOffButtons(false);

        int scaleX = (int)Char.GetNumericValue(in_option, 1);
        int scaleY = (int)Char.GetNumericValue(in_option, 2);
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

    private void GeneratePrefixShape()
    {
        // Reuses the normal generator, then moves the new shape out of selectedShapeObject so
        // Update never drags it.
        prefixShapeObject = null;
        // Both a real null and the text null mean there is no prefix.
        if (currentQuestionClass.prefix1 != null && currentQuestionClass.prefix1 != "null")
        {
            GenerateShapeObject(currentQuestionClass.prefix1);
            prefixShapeObject = selectedShapeObject;
            selectedShapeObject = null;

            SetPrefixToLocation();

        }
    }

    /// <summary>
    /// Snaps the prefix into one of four random grid corners. firstCellPos is the top-left cell
    /// centre (list index 0) and lastCellPos the bottom-right one. A shape spanning n cells has its
    /// centre (n - 1) half-cells in from the corner cell's centre. For example, on 6x6 with
    /// 100-unit cells, prefix A23 in corner 0 gets X = first.x + 1 * 50 and Y = first.y - 2 * 50.
    /// </summary>
    private void SetPrefixToLocation()
    {
        // Integer Range excludes the maximum, so rand is 0 to 3 and one of the four branches
        // always runs.
        int rand = UnityEngine.Random.Range(0, 4);

        Vector3 firstCellPos = Vector3.zero;
        Vector3 lastCellPos = Vector3.zero;
        float currentCellSize = 0f;

        // Reads the prefix code's digits the same way GenerateShapeObject does.
        int scaleX = (int)Char.GetNumericValue(currentQuestionClass.prefix1, 1);
        int scaleY = (int)Char.GetNumericValue(currentQuestionClass.prefix1, 2);

        if (int.Parse(currentQuestionClass.difficulty) < 3)
        {
            firstCellPos = grid6x6ObjectList[0].transform.localPosition;
            lastCellPos = grid6x6ObjectList[grid6x6ObjectList.Count - 1].transform.localPosition;
            currentCellSize = unitSize6;
        }
        else
        {
            firstCellPos = grid8x8ObjectList[0].transform.localPosition;
            lastCellPos = grid8x8ObjectList[grid8x8ObjectList.Count - 1].transform.localPosition;
            currentCellSize = unitSize8;
        }

        float offsetSize = currentCellSize / 2;

        float selectedPosX = 0;
        float selectedPosY = 0;

        /*
        0 = left up,
        1 = right up,
        2 = left down,
        3 = right down
        */

        Debug.Log("set prefix location: " + rand);

        if (rand == 0)
        {
            selectedPosX = firstCellPos.x + ((scaleX - 1) * offsetSize);
            selectedPosY = firstCellPos.y - ((scaleY - 1) * offsetSize);
        }
        else if (rand == 1)
        {
            selectedPosX = lastCellPos.x - ((scaleX - 1) * (float)offsetSize);
            selectedPosY = firstCellPos.y - ((scaleY - 1) * (float)offsetSize);
        }
        else if (rand == 2)
        {
            selectedPosX = firstCellPos.x + ((scaleX - 1) * (float)offsetSize);
            selectedPosY = lastCellPos.y + ((scaleY - 1) * (float)offsetSize);
        }
        else if (rand == 3)
        {
            selectedPosX = lastCellPos.x - ((scaleX - 1) * (float)offsetSize);
            selectedPosY = lastCellPos.y + ((scaleY - 1) * (float)offsetSize);
        }

        prefixShapeObject.transform.localPosition = new Vector3(selectedPosX, selectedPosY, 0);
        // Added to the placed list so it is recoloured on submit. Its area is not added to
        // currentUserSize in this method.
        prefixShapeObject.GetComponent<P12_OptionShapeScript>().PlacementForPrefix();
        createdShapeObjectList.Add(prefixShapeObject.GetComponent<P12_OptionShapeScript>());
    }

    private IEnumerator StartShapeScaleBig(GameObject in_shapeObject)
    {
        // When run as a coroutine, grows a shape from 0.1 to full scale over 0.1 s.
        in_shapeObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        TweenScale.Begin(in_shapeObject, 0.1f, new Vector3(1f, 1f, 1f));

        yield return new WaitForSeconds(0.1f);
    }

    public void GenerateQuad(string in_option, int in_scaleX, int in_scaleY)
    {
        // Area is scaleX times scaleY, so A23 gives 6.
        float sizeXY = in_scaleX * in_scaleY;
        Debug.Log("generating dynamic quad with size: " + sizeXY);

        GameObject newShape = Instantiate(quadShapePrefab);


        // Difficulty below 3 parents the shape under the 6x6 grid with its cell size, otherwise
        // under the 8x8 grid. This matches the grid that SetUpQuestionDetail activated.
        if (int.Parse(currentQuestionClass.difficulty) < 3)
        {
            newShape.transform.parent = grid6x6Parent.transform;
            newShape.GetComponent<P12_OptionShapeScript>().
              SetUpOptionShape(in_scaleX,
                               in_scaleY,
                               unitSize6,
                               sizeXY,
                               P12_OptionShapeScript.ShapeType.QUAD);
        }
        else
        {
            newShape.transform.parent = grid8x8Parent.transform;
            newShape.GetComponent<P12_OptionShapeScript>().
             SetUpOptionShape(in_scaleX,
                              in_scaleY,
                              unitSize8,
                              sizeXY,
                              P12_OptionShapeScript.ShapeType.QUAD);
        }

        // Looks up the manager component on this GameObject and hands it to the shape.
        newShape.GetComponent<P12_OptionShapeScript>().gameManager165 = this.gameObject.GetComponent<P12_GameManager_165>();

        // The shape starts at zero scale and grows to full size over 0.1 s.
        newShape.transform.localScale = Vector3.zero;
        TweenScale.Begin(newShape, 0.1f, Vector3.one);

        //do not add to created item list yet
        selectedShapeObject = newShape;
    }

    public void GenerateRightTriangle(string in_option, int in_scaleX, int in_scaleY)
    {
        // The product is halved with float division, so the half is kept. B21 gives 2 * 1 / 2 = 1,
        // and B33 gives 9 / 2 = 4.5.
        float sizeXY = (in_scaleX * in_scaleY) / 2f;
        Debug.Log("generating right triangle with size: " + sizeXY);

        // Same parenting, manager link and pop-in as GenerateQuad; only the prefab, area and
        // ShapeType differ.
        GameObject newShape = Instantiate(rightTrianglePrefab);

        if (int.Parse(currentQuestionClass.difficulty) < 3)
        {
            newShape.transform.parent = grid6x6Parent.transform;
            newShape.GetComponent<P12_OptionShapeScript>().
              SetUpOptionShape(in_scaleX,
                               in_scaleY,
                               unitSize6,
                               sizeXY,
                               P12_OptionShapeScript.ShapeType.RIGHT_TRIANGLE);
        }
        else
        {
            newShape.transform.parent = grid8x8Parent.transform;
            newShape.GetComponent<P12_OptionShapeScript>().
             SetUpOptionShape(in_scaleX,
                              in_scaleY,
                              unitSize8,
                              sizeXY,
                              P12_OptionShapeScript.ShapeType.RIGHT_TRIANGLE);
        }

        newShape.GetComponent<P12_OptionShapeScript>().gameManager165 = this.gameObject.GetComponent<P12_GameManager_165>();

        newShape.transform.localScale = Vector3.zero;
        TweenScale.Begin(newShape, 0.1f, Vector3.one);

        //do not add to created item list yet
        selectedShapeObject = newShape;
    }

    public void GenerateIsoTriangle(string in_option, int in_scaleX, int in_scaleY)
    {
        // Same half-product area as the right triangle: C21 gives 1 and C32 gives 3.
        float sizeXY = (in_scaleX * in_scaleY) / 2f;
        Debug.Log("generating iso triangle with size: " + sizeXY);

        GameObject newShape = Instantiate(isoTriangleShapePrefab);


        if (int.Parse(currentQuestionClass.difficulty) < 3)
        {
            newShape.transform.parent = grid6x6Parent.transform;
            newShape.GetComponent<P12_OptionShapeScript>().
              SetUpOptionShape(in_scaleX,
                               in_scaleY,
                               unitSize6,
                               sizeXY,
                               P12_OptionShapeScript.ShapeType.ISO_TRIANGLE);
        }
        else
        {
            newShape.transform.parent = grid8x8Parent.transform;
            newShape.GetComponent<P12_OptionShapeScript>().
             SetUpOptionShape(in_scaleX,
                              in_scaleY,
                              unitSize8,
                              sizeXY,
                              P12_OptionShapeScript.ShapeType.ISO_TRIANGLE);
        }

        newShape.GetComponent<P12_OptionShapeScript>().gameManager165 = this.gameObject.GetComponent<P12_GameManager_165>();

        newShape.transform.localScale = Vector3.zero;
        TweenScale.Begin(newShape, 0.1f, Vector3.one);

        //do not add to created item list yet
        selectedShapeObject = newShape;
    }

    public void GenerateTranpezoid(string in_option, int in_scaleX, int in_scaleY)
    {
        // The multiplication runs before the float division, so no part is lost. D42 gives 8 * 3 =
        // 24, and 24 / 4 = 6; D33 gives 27 / 4 = 6.75.
        float sizeXY = (in_scaleX * in_scaleY) * 3 / 4f;
        Debug.Log("generating tranpezoid with size: " + sizeXY);

        GameObject newShape = Instantiate(trapezoidShapePrefab);

        if (int.Parse(currentQuestionClass.difficulty) < 3)
        {
            newShape.transform.parent = grid6x6Parent.transform;
            newShape.GetComponent<P12_OptionShapeScript>().
              SetUpOptionShape(in_scaleX,
                               in_scaleY,
                               unitSize6,
                               sizeXY,
                               P12_OptionShapeScript.ShapeType.TRANPEZOID);
        }
        else
        {
            newShape.transform.parent = grid8x8Parent.transform;
            newShape.GetComponent<P12_OptionShapeScript>().
             SetUpOptionShape(in_scaleX,
                              in_scaleY,
                              unitSize8,
                              sizeXY,
                              P12_OptionShapeScript.ShapeType.TRANPEZOID);
        }

        newShape.GetComponent<P12_OptionShapeScript>().gameManager165 = this.gameObject.GetComponent<P12_GameManager_165>();

        newShape.transform.localScale = Vector3.zero;
        TweenScale.Begin(newShape, 0.1f, Vector3.one);

        //do not add to created item list yet
        selectedShapeObject = newShape;
    }

    public void GenerateParallalogram(string in_option, int in_scaleX, int in_scaleY)
    {
        // The int product is doubled and divided by 3 before being stored, so E32 gives 6 * 2 / 3
        // = 4.
        float sizeXY = (in_scaleX * in_scaleY) * 2 / 3;
        Debug.Log("generating parallalogram with size: " + sizeXY);

        GameObject newShape = Instantiate(parallalogramShapePrefab);

        if (int.Parse(currentQuestionClass.difficulty) < 3)
        {
            newShape.transform.parent = grid6x6Parent.transform;
            newShape.GetComponent<P12_OptionShapeScript>().
              SetUpOptionShape(in_scaleX,
                               in_scaleY,
                               unitSize6,
                               sizeXY,
                               P12_OptionShapeScript.ShapeType.PARALLALOGRAM);
        }
        else
        {
            newShape.transform.parent = grid8x8Parent.transform;
            newShape.GetComponent<P12_OptionShapeScript>().
             SetUpOptionShape(in_scaleX,
                              in_scaleY,
                              unitSize8,
                              sizeXY,
                              P12_OptionShapeScript.ShapeType.PARALLALOGRAM);
        }
        newShape.GetComponent<P12_OptionShapeScript>().gameManager165 = this.gameObject.GetComponent<P12_GameManager_165>();

        newShape.transform.localScale = Vector3.zero;
        TweenScale.Begin(newShape, 0.1f, Vector3.one);

        //do not add to created item list yet
        selectedShapeObject = newShape;
    }

    private void MovingShape()
    {
        // Places the selected shape at the world-space pointer on each frame of a press. A null
        // selection, such as after release, is ignored.
        if (selectedShapeObject != null)
        {
            selectedShapeObject.transform.position = mousePosition;
        }
    }

    private void SetUpDummyQuestion()
    {
        // The flag must be set before GetCurrentQuestion reads it, so tutorial questions come from
        // dummyQuestionList.
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    private void SetUpRealQuestion()
    {
        // Clearing the flag makes GetCurrentQuestion read the deserialized questions.
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    private void SetUpQuestionDetail()
    {
        Debug.Log("question equation: " + currentQuestionClass.question + ", difficulty: " + currentQuestionClass.difficulty);
        // Only activates a grid. ResetObjectsBeforeQuestion has already deactivated both.
        if (int.Parse(currentQuestionClass.difficulty) < 3)
        {
            grid6x6Parent.SetActive(true);
        }
        else
        {
            grid8x8Parent.SetActive(true);
        }

        shapeEachAmount = new int[4];
        // Counts must parse as integers; null or non-numeric text throws before any button is set
        // up.
        shapeEachAmount[0] = int.Parse(currentQuestionClass.option1_num);
        shapeEachAmount[1] = int.Parse(currentQuestionClass.option2_num);
        shapeEachAmount[2] = int.Parse(currentQuestionClass.option3_num);
        shapeEachAmount[3] = int.Parse(currentQuestionClass.option4_num);

        shapeStringArray = new string[4];
        shapeStringArray[0] = currentQuestionClass.option1;
        shapeStringArray[1] = currentQuestionClass.option2;
        shapeStringArray[2] = currentQuestionClass.option3;
        shapeStringArray[3] = currentQuestionClass.option4;

        // Always four options, matching the four buttons.
        totalShapeTypeAvailable = 4;
        for (int i = 0; i < totalShapeTypeAvailable; i++)
        {
            buttonScriptArray[i].SetUpShapeButton(shapeStringArray[i], shapeEachAmount[i]);
        }

        // Shows the target area followed by the unit text.
        questionLabelClass.text = currentQuestionClass.question + "unit²";

        // Prefix placement comes last because it needs the question's difficulty and the built
        // grid lists.
        GeneratePrefixShape();
    }

    private void ResetGridAndDestroyShapeObject()
    {
        // Empties the tracking list, destroys every object tagged Three, and resets every cell on
        // both grids.
        createdShapeObjectList.Clear();
        GameObject[] gosThreeObjects = GameObject.FindGameObjectsWithTag("Three");
        foreach (GameObject go in gosThreeObjects)
        {
            Destroy(go);
        }

        foreach (P12_GridScript grid6x6 in grid6x6ScriptList)
        {
            grid6x6.ResetGridStatus();
        }

        foreach (P12_GridScript grid8x8 in grid8x8ScriptList)
        {
            grid8x8.ResetGridStatus();
        }


    }

    private void ResetObjectsBeforeQuestion()
    {
        // Returns the scene to its pre-question state. The board is emptied, both grids hidden,
        // crop icons hidden, the label colour tween turned off, night restored and the black cover
        // put back to full size. Requires OnStart to have cached the animators and initial
        // positions.
        userAnswerString = string.Empty;
        ResetGridAndDestroyShapeObject();
        grid6x6Parent.SetActive(false);
        grid8x8Parent.SetActive(false);

        currentUserSize = 0;
        finalUserSize = 0;
        selectedShapeObject = null;
        prefixShapeObject = null;

        // Parks the UFO, and the basket below, at y 1500; the submit coroutines tween them from
        // there.
        ufoSpriteObject.transform.localPosition = new Vector3(0f, 1500f, 0f);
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

        basketParent.transform.localPosition = new Vector3(0f, 1500f, 0f);
        userSizeLabelClass.gameObject.GetComponent<TweenColor>().enabled = false;
        userSizeLabelClass.color = Color.white;

        // A time argument of 0 restarts each animation state from its beginning.
        farmerAnimator.Play("HappyRunningIn", -1, 0);
        chickenAnimator.Play("ChickenIdle", -1, 0);
        chickenNormalEyesParent.SetActive(true);
        chickenHappyEyesParent.SetActive(false);
        chickenShockedEyesParent.SetActive(false);


        //reset night
        nightBackgroundParent.GetComponent<UIWidget>().alpha = 1;
        nightAmbienceAudioSource.Play();

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

    }

    private void ResetQuestion()
    {
        StartCoroutine(RunResetQuestionCoroutine());
    }

    /// <summary>
    /// Mid-question reset triggered by the player. The buttons hide, the board clears, and the
    /// prefix is rebuilt after 0.1 s; the question and grid choice stay the same. The 0.1 s waits
    /// space out the clear, the prefix rebuild and the return of the buttons.
    /// </summary>
    private IEnumerator RunResetQuestionCoroutine()
    {

        OnOffButtons(false);
        userAnswerString = string.Empty;
        currentUserSize = 0;
        selectedShapeObject = null;
        prefixShapeObject = null;

        ResetGridAndDestroyShapeObject();

        yield return new WaitForSeconds(0.1f);
        // GeneratePrefixShape hides the buttons through GenerateShapeObject, so they come back
        // only at the end of this coroutine.
        GeneratePrefixShape();

        for (int i = 0; i < totalShapeTypeAvailable; i++)
        {
            // Restores each button's count to the question's starting amount.
            buttonScriptArray[i].ResetAmount();
        }
        yield return new WaitForSeconds(0.1f);
        OnOffButtons(true);
    }

    private void ResetQuestionForTutorial()
    {
        // Tutorial retry without waits. Because OnOffButtons skips the reset button in the
        // tutorial, only submit and the shape buttons return.
        userAnswerString = string.Empty;
        currentUserSize = 0;

        ResetGridAndDestroyShapeObject();
        GeneratePrefixShape();

        for (int i = 0; i < totalShapeTypeAvailable; i++)
        {
            buttonScriptArray[i].ResetAmount();
        }
        OnOffButtons(true);
    }


    private void OnOffButtons(bool in_isOn)
    {
        // Turning on scales submit up over 0.2 s, plus reset outside the tutorial, and enables all
        // shape buttons. Turning off disables the shape buttons and scales both buttons to zero
        // over 0.1 s.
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

    private void OffAllInteractiveTutorialObjects()
    {
        // Hides the tutorial parent, the tap container, every step and every highlight.
        tutorialMainParent.SetActive(false);
        tapAnywhereContainer.SetActive(false);
        foreach (GameObject step in tutorialStepObjectList)
        {
            step.SetActive(false);
        }

        foreach (GameObject highlight in tutorialHighlightList)
        {
            highlight.SetActive(false);
        }
    }




    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        // Tutorial start. After 0.2 s the black cover shrinks over 0.3 s. After a further 0.5 s,
        // step 0, its text and every highlight appear and input is enabled.
        Debug.Log("run animation of initializing tutorial question");
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);

        foreach (GameObject highlights in tutorialHighlightList)
        {
            highlights.SetActive(true);
        }
        OnOffButtons(true);
        isGaming = true;
    }

    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        // Correct answer: the basket drops in, step 0 gives way to step 1 and the win sound plays;
        // this coroutine does not start play itself. Wrong answer: the feedback text shows for 1
        // s, the board resets, and the instruction text returns 1 s later.
        Debug.Log("run animation of submitting answer during tutorial");
        yield return new WaitForSeconds(0.3f);

        if (isCorrect == true)
        {
            //mini basket show and absorbe basket by 1 and move out to next step immediately

            sfxAudioSource.PlayOneShot(basketInAudio);

            TweenPosition.Begin(basketParent, 0.5f, new Vector3(0f, -860f, 0f)).method = UITweener.Method.BounceIn;
            yield return new WaitForSeconds(1f); //wait till the basket reach the destination

            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            yield return new WaitForSeconds(0.1f);

        }
        else
        {
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            yield return new WaitForSeconds(1f);

            ResetQuestionForTutorial();

            yield return new WaitForSeconds(1f);
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        }

    }

    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        // Same reveal as the tutorial with a shorter first wait, then the buttons appear and input
        // is enabled.
        Debug.Log("run animation of initializing question");
        yield return new WaitForSeconds(0.1f);

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);

        OnOffButtons(true);
        isGaming = true;
    }

    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        // Plays the result sequence, then records the answer and moves on or ends. The UFO flies
        // to ufoInitialPosition and its beam widens. Up to finalUserSize crop sprites pop in and
        // are pulled to targetAbsorbedPoint, and the placed shapes change colour. The isCorrect
        // branch then plays win or lose feedback and updates the progress bar.
        Debug.Log("run animation of submitting answer: " + userAnswerString);

        JsonAnswer userAnswer = new JsonAnswer();

        yield return new WaitForSeconds(0.3f);
        TweenPosition.Begin(ufoSpriteObject, 0.5f, ufoInitialPosition).method = UITweener.Method.EaseOut;
        sfxAudioSource.PlayOneShot(ufoFlyInAudio);
        ufoLightSpriteObject.transform.localScale = new Vector3(0, 1f, 1f);
        yield return new WaitForSeconds(0.7f); //wait till ufo reach the destination

        TweenScale.Begin(ufoLightSpriteObject, 0.5f, Vector3.one).method = UITweener.Method.EaseIn;
        yield return new WaitForSeconds(0.5f);

        // Same limit as the icon logic in OnAnswerSubmitted: an area of 3 pops in sprites 0 to 2,
        // and an area of 20 with ten sprites pops in all ten.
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

        foreach (P12_OptionShapeScript shape in createdShapeObjectList)
        {
            shape.ChangeToCollectedColor();
        }


        yield return new WaitForSeconds(1.5f);

        // Absorbed crops are hidden by scale rather than deactivated, so the next reset can
        // restore their positions.
        for (int i = 0; i < absorbedFarmSpriteObjectList.Count; i++)
        {
            absorbedFarmSpriteObjectList[i].transform.localScale = Vector3.zero;
        }


        TweenScale.Begin(ufoLightSpriteObject, 0.3f, new Vector3(0, 1, 1)).method = UITweener.Method.EaseOut;

        yield return new WaitForSeconds(0.5f);

        TweenPosition.Begin(ufoSpriteObject, 0.5f, new Vector3(0f, 1500f, 0f)).method = UITweener.Method.EaseIn;

        yield return new WaitForSeconds(0.8f);

        if (isCorrect == true)
        {
            Debug.Log("show correct feedback");

            farmerAnimator.Play("HappyRunningWin", -1, 0);
            // Fades the night layer to alpha 0 over 2 s; ResetObjectsBeforeQuestion sets it back
            // to 1.
            TweenAlpha.Begin(nightBackgroundParent, 2f, 0f, 0f);

            yield return new WaitForSeconds(1f);
            nightAmbienceAudioSource.Stop();

            yield return new WaitForSeconds(1f);
            sfxAudioSource.PlayOneShot(basketInAudio);

            //mini basket show wait till the basket backet is in
            TweenPosition.Begin(basketParent, 1f, new Vector3(0f, -860f, 0f)).method = UITweener.Method.BounceIn;
            yield return new WaitForSeconds(1f);

            sfxAudioSource.PlayOneShot(farmerHappyAudio);
            chickenHappyEyesParent.SetActive(true);
            chickenNormalEyesParent.SetActive(false);

            yield return new WaitForSeconds(2f);

            //show correct fb anim
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            ShowCorrect();

            yield return new WaitForSeconds(1.5f);

            //increase right answer count
            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
            // The correct count rises here, and the score set below is read from it.
            IncreaseUserCorrectCount();

            userAnswer.correct = "1";
        }
        else
        {
            Debug.Log("show wrong feedback");
            //farmer will wait till the basket anim is done

            farmerAnimator.Play("HappyRunningLose", -1, 0);
            TweenAlpha.Begin(nightBackgroundParent, 2f, 0f, 0f);

            yield return new WaitForSeconds(1f);
            nightAmbienceAudioSource.Stop();

            yield return new WaitForSeconds(1f);
            sfxAudioSource.PlayOneShot(basketInAudio);

            //mini basket show wait till the basket backet is in
            TweenPosition.Begin(basketParent, 1f, new Vector3(0f, -860f, 0f)).method = UITweener.Method.BounceIn;

            yield return new WaitForSeconds(1f);

            //start the farmer anim
            userSizeLabelClass.gameObject.GetComponent<TweenColor>().enabled = true;
            sfxAudioSource.PlayOneShot(farmerAngryAudio);
            chickenShockedEyesParent.SetActive(true);
            chickenNormalEyesParent.SetActive(false);

            yield return new WaitForSeconds(2f);

            //show wrong sfx and anim
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            ShowWrong();

            yield return new WaitForSeconds(1.5f);

            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);

            userAnswer.correct = "0";

        }

        yield return new WaitForSeconds(1f);

        // The cover returns to full size to hide the board before the next question or the end.
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1f, 1f, 1f));

        yield return new WaitForSeconds(1f);

        // The answer record holds the question id, the truncated area text and the correct flag
        // set in the branch above.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);
        // Score is 1000 per correct answer so far, so 3 correct gives 3000.
        SetUserScore((GetUserCorrectCount() * 1000).ToString());

        yield return new WaitForSeconds(0.1f);

        // In accuracy mode a wrong answer resets the correct count before EndGame. In other modes
        // play continues to the next question whether the answer was right or wrong.
        if (isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            //no retry, just endgame directly
            ResetUserCorrectCount();
            EndGame();
        }
        else
        {
            // NextQuestion is inherited from the base class.
            NextQuestion();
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
