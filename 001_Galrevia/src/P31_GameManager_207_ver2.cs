/*
 * Runs a fraction game in which children hold up requests such as "One quarter", and the player
 * drags fruit toppings onto the pieces of a cut cake until each fruit covers the asked number of
 * pieces. Each question goes through InitializeQuestion, which clears the scene, reads a built-in
 * or server question, picks one to three distinct fruits with matching children and a random
 * rectangle or circle cut, and starts a coroutine that animates the cake, buttons and speech
 * bubbles in. Dragging is shared across Update, OnPressingIngredientButton and
 * OnReleaseIngredientButton through the isDraggingTopping and isActivateTopping flags. On submit,
 * OnAnswerSubmitted counts the toppings on the current pieces and compares them with the parsed
 * answers. It then hands off to the tutorial or game result coroutine, which records the answer
 * and moves on or ends the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Fills the hooks of GameManager_ZapZapMath; the tutorial uses the built-in questions and the real
/// game uses the deserialized JSON data.
/// </summary>
public class P31_GameManager_207_ver2 : GameManager_ZapZapMath
{

    /// <summary>
    /// Server response; GetCurrentQuestion reads it only when useDummyData is false.
    /// </summary>
    private JsonResponse_P207 questionData;
    /// <summary>
    /// Question being played; SetUpQuestionDetail parses it, and RunAnimationOfSubmittingAnswer
    /// reads its id when it records the answer.
    /// </summary>
    private ResponseQuestion_P207 currentQuestionClass = new ResponseQuestion_P207();

    /// <summary>
    /// Newtonsoft binds JSON keys to these property names, so the snake_case names are what the
    /// incoming data has to use.
    /// </summary>
    public class JsonResponse_P207 : JsonResponse
    {
        public ResponseData_P207 data { get; set; }
    }

    public class ResponseData_P207 : ResponseData
    {
        public List<ResponseQuestion_P207> questions { get; set; }
    }

    /// <summary>
    /// question_param_1 to 3 are the children's request texts. question_option is the piece count
    /// as a string, and only 2, 4, 8 or 12 lay out a cake. answer_1 to 3 are how many pieces each
    /// slot's fruit must cover, also strings that SetUpQuestionDetail reads with int.Parse.
    /// </summary>
    public class ResponseQuestion_P207 : ResponseQuestion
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
    /// Built-in questions from GenerateDummyQuestions, indexed with the same question index as the
    /// server list.
    /// </summary>
    private List<ResponseQuestion_P207> dummyQuestionList;

    private int tutorialIndex = 0;
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    /// <summary>
    /// Passed to GameSetting.GetLocalizedString rather than shown directly, and the wrong-answer
    /// text below is used the same way, so editing either text changes what is looked up.
    /// </summary>
    string tutorialText1 = "Drag and drop ingredients from the bowl to the cake. Follow the instruction boards that the kids hold up.";
    string tutorialWrongFeedbackString = "That's not right. Try again.";
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;
    public List<GameObject> tutorialHighlightList = new List<GameObject>();

    public bool isInteractiveTutorial = false;
    public bool isCorrect = false;
    public int resultID;
    public int currentQuestionId;
    public bool isTutorialAnswered;
    bool isPausePanelOn = false;

    /// <summary>
    /// Per-slot results from OnAnswerSubmitted; RunAnimationOfSubmittingAnswer uses them to choose
    /// each child's reaction and icon.
    /// </summary>
    bool isCorrect1 = false;
    bool isCorrect2 = false;
    bool isCorrect3 = false;
    public string userAnswerString;
    public GameObject pauseMenuPanel;
    
    public GameObject resetButtonObject;
    public GameObject submitButtonObject;

    public GameObject blackCoverSpriteObject;

    /// <summary>
    /// Two cake shapes, each parenting several cut layouts;
    /// SetUpCakePiecesAccordingTotalPiecesAndPieceID turns on one layout per question.
    /// </summary>
    public GameObject rectangleCakeParent;
    public GameObject rect2HorizontalParent;
    public GameObject rect2VerticalParent;
    public GameObject rect4QuadParent;
    public GameObject rect4TriangleParent;
    public GameObject rect8QuadParent;
    public GameObject rect8TriangleParent;
    public GameObject rect12QuadParent;
    public GameObject circleCakeParent;
    public GameObject circle2HorizontalParent;
    public GameObject circle2VerticalParent;
    public GameObject circle4SectorParent;
    public GameObject circle4SlendedParent;
    public GameObject circle8SectorParent;
    public GameObject circle12SectorParent;

    /// <summary>
    /// Shape parent and layout chosen for the current question. ResetQuestion and the reveal
    /// coroutines show them directly, so a question must be set up before either runs.
    /// </summary>
    public GameObject currentCakeShapeParent;
    public GameObject currentQuestionCakeParent;

    /// <summary>
    /// One piece array per layout, sized to that layout's piece count. OffAllCake and
    /// OnAnswerSubmitted fetch a PartitionCakeScript from every element.
    /// </summary>
    public GameObject[] rect2HorizontalPiecesArray = new GameObject[2];
    public GameObject[] rect2VerticalPiecesArray = new GameObject[2];
    public GameObject[] rect4QuadPiecesArray = new GameObject[4];
    public GameObject[] rect4TrianglePiecesArray = new GameObject[4];
    public GameObject[] rect8QuadPiecesArray = new GameObject[8];
    public GameObject[] rect8TrianglePiecesArray = new GameObject[8];
    public GameObject[] rect12QuadPiecesArray = new GameObject[12];
    public GameObject[] circle2HorizontalPiecesArray = new GameObject[2];
    public GameObject[] circle2VerticalPiecesArray = new GameObject[2];
    public GameObject[] circle4SectorPiecesArray = new GameObject[4];
    public GameObject[] circle4SlendedPiecesArray = new GameObject[4];
    public GameObject[] circle8SectorPiecesArray = new GameObject[8];
    public GameObject[] circle12SectorPiecesArray = new GameObject[12];
    /// <summary>
    /// After SetUpQuestionCakeType it refers to one of the layout arrays above, so answers are
    /// counted only on the visible layout.
    /// </summary>
    public GameObject[] currentQuestionCakePiecesArray;

	/// <summary>
	/// One drag button per fruit; OnPressingIngredientButton reads the fruit from the
	/// buttonToppyingType of each button's PartitionCakeScript.
	/// </summary>
	public GameObject orangeButtonObject;
	public GameObject cherryButtonObject;
	public GameObject kiwiButtonObject;
	public GameObject peachButtonObject;
	public GameObject blueBerryButtonObject;
    public GameObject mangoButtonObject;
    /// <summary>
    /// Follows the pointer while dragging; its own PartitionCakeScript reports the touched cake
    /// piece through collidedCakePieces.
    /// </summary>
    public GameObject draggedToppingSpriteObject;

	/// <summary>
	/// Target slots for one, two or three buttons; StartButtonEnterScreen first places a button at
	/// initialButtonPosition and then tweens it to one of these.
	/// </summary>
	public GameObject[] twoButtonPositionArray = new GameObject[2];
	public GameObject[] threeButtonPositionArray = new GameObject[3];

    public GameObject initialButtonPosition;
    public GameObject oneButtonPosition;

	/// <summary>
	/// Six children indexed by ingredient ID (0 orange, 1 kiwi, 2 cherry, 3 mango, 4 peach, 5
	/// blueberry), so the child asking for a fruit is picked by that fruit's ID.
	/// </summary>
	public GameObject[] childrenObjectArray = new GameObject[6];
    public GameObject oneChildPosition;
	/// <summary>
	/// These arrays are indexed by request slot 0 to 2, not by ingredient ID. Slot i shows request
	/// i and the tick or cross for answer i.
	/// </summary>
	public GameObject[] questionSpeechObjectArray = new GameObject[3];
    public GameObject[] speechQuestionLabelObjectArray = new GameObject[3];
    public GameObject[] speechToppingIconObjectArray = new GameObject[3];
    public GameObject[] wrongIconSpriteObjectArray = new GameObject[3];
    public GameObject[] correctIconSpriteObjectArray = new GameObject[3];
    public GameObject[] twoChildrenPositionArray = new GameObject[2];
    public GameObject[] threeChildrenPositionArray = new GameObject[3];

    public AudioClip childrenHappyAudio;
    public AudioClip childrenAngryAudio;
    public AudioClip[] putToppingAudioArray = new AudioClip[5];
    public AudioClip toppingInAudio;

    public AudioSource sfxAudioSource;

    /// <summary>
    /// NONE marks an unused button slot, and in OnAnswerSubmitted a piece holding it counts for no
    /// slot. The order here differs from the ingredient ID order, so IDs go through
    /// ReturnToppingTypeAccordingInt rather than a cast.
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
    /// Fruit for each request slot; slots beyond the question's ingredient count hold NONE.
    /// </summary>
    public ToppingType button1ToppingType;
    public ToppingType button2ToppingType;
    public ToppingType button3ToppingType;

    public ToppingType currentActivatedToppingType;

    /// <summary>
    /// Filled in OnStart in the same order as childrenObjectArray, so both are indexed by
    /// ingredient ID.
    /// </summary>
    P31_ChildScript_207[] childrenScriptArray = new P31_ChildScript_207[6];


    /// <summary>
    /// Reused by every GenerateDummyQuestions call, which rewrites their fields and adds them to a
    /// fresh list.
    /// </summary>
    ResponseQuestion_P207 dummyQuestion1 = new ResponseQuestion_P207();
    ResponseQuestion_P207 dummyQuestion2 = new ResponseQuestion_P207();
    ResponseQuestion_P207 dummyQuestion3 = new ResponseQuestion_P207();
    ResponseQuestion_P207 dummyQuestion4 = new ResponseQuestion_P207();
    ResponseQuestion_P207 dummyQuestion5 = new ResponseQuestion_P207();

    /// <summary>
    /// Distinct ingredient IDs from 0 to 5, one per slot; entry i drives slot i's fruit, child,
    /// button and speech icon.
    /// </summary>
    private List<int> randomIngredientIDList;
    /// <summary>
    /// 0 selects the rectangle cake and 1 the circle; the style, also 0 or 1, selects between two
    /// cuts with the same piece count.
    /// </summary>
    private int randomCakeShape;
    private int randomPiecesStyleID;

    /// <summary>
    /// Number of request slots in play, 1 to 3. The result coroutine skips slots beyond it.
    /// </summary>
    private int totalIngredientAmount;
    /// <summary>
    /// Piece count parsed from question_option; totalTopping1 to 3 are the pieces the player
    /// covered per slot.
    /// </summary>
    int totalPieces;
    int totalTopping1;
    int totalTopping2;
    int totalTopping3;

    /// <summary>
    /// Required piece count per slot, parsed from answer_1 to 3.
    /// </summary>
    private int answerTopping1;
    private int answerTopping2;
    private int answerTopping3;

	/// <summary>
	/// Request texts from question_param_1 to 3, localized and shown by SetUpQuestionAndChildren.
	/// </summary>
	public string request1String;
	public string request2String;
	public string request3String;

    /// <summary>
    /// These are set only between a drop on a piece and the end of OnReleaseIngredientButton, and
    /// one at most is true. PutIngredientOnCake reads them to choose the slot's fruit.
    /// </summary>
    public bool isActivateTopping1;
    public bool isActivateTopping2;
    public bool isActivateTopping3;

    /// <summary>
    /// While true, Update moves the dragged sprite to the pointer every frame.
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
    /// Newtonsoft fills JsonResponse_P207 by matching keys to property names; malformed JSON throws
    /// from this call.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P207>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Picks the built-in or server list by useDummyData and indexes it with the base class's
    /// current question index, which has to lie within the chosen list.
    /// </summary>
    protected ResponseQuestion_P207 GetCurrentQuestion()
    {
        if (!useDummyData)
        {
            return questionData.data.questions[GetCurrentQuestionIndex()];
        }
        else
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
    }

    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        isInteractiveTutorial = false;
		isCorrect = false;

        // Starting at index zero makes the first GetCurrentQuestion call read the first entry of
        // whichever list is in use.
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        // Child scripts are cached once; childrenScriptArray has six slots, so childrenObjectArray
        // may not hold more.
        for (int i = 0; i < childrenObjectArray.Length; i++)
        {
            childrenScriptArray[i] = childrenObjectArray[i].GetComponent<P31_ChildScript_207>();
        }

        draggedToppingSpriteObject.SetActive(false);
        isDraggingTopping = false;

        // The cover starts full size and visible, and the reveal coroutines shrink it to uncover
        // the scene.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // Built-in questions must exist before the tutorial's first SetUpDummyQuestion reads them.
        GenerateDummyQuestions();
        OffAllInteractiveTutorialObjects();
        // Reset and submit stay hidden, scaled to zero, until a question has finished animating
        // in.
        OnOffButtons(false);

        Debug.Log("on start() now");
    }

    /// <summary>
    /// Left empty; setup happens in OnStart and, per question, in InitializeQuestion.
    /// </summary>
    protected override void SetUpGame()
    {

    }

    /// <summary>
    /// Left empty; the JSON data is read question by question in SetUpRealQuestion.
    /// </summary>
    protected override void OnJsonDataDeserialized()
    {

    }

    /// <summary>
    /// InitializeQuestion chooses the tutorial or game branch from GetCurrentGameStatus.
    /// </summary>
    protected override void OnGameStarted()
    {
        Debug.Log("OnGameStarted");
        InitializeQuestion();

    }

    /// <summary>
    /// Left empty; ending is driven from RunAnimationOfSubmittingAnswer through EndGame.
    /// </summary>
    protected override void OnGameEnded()
    {

    }

    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus().ToString());

        // Clearing comes first because the setup only turns on one layout, one set of buttons and
        // the children in play, and anything left from the last question would otherwise still
        // show.
        ResetObjectsBeforeQuestion();

        // Tutorial uses built-in questions and ends with the tutorial overlay, while the game
        // branch uses server data; any other status only resets the scene.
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
    /// Tutorial and game share InitializeQuestion, and the branch is picked from the current
    /// status.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        Debug.Log("proceed to game tutorial () now");
        InitializeQuestion();

    }

    /// <summary>
    /// Reached from the tutorial's continue button; StartGame is the base class's entry into play.
    /// </summary>
    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {
        

        // Buttons are hidden while the result is shown.
        OnOffButtons(false);

        // Every result flag and count starts cleared so a previous answer cannot carry into this
        // one.
        isCorrect = false;

        // cache user answer

        isCorrect1 = false;
        isCorrect2 = false;
        isCorrect3 = false;

        totalTopping1 = 0;
        totalTopping2 = 0;
        totalTopping3 = 0;

        // Each piece adds to the count of the slot whose fruit it holds. The NONE check keeps
        // pieces holding NONE from counting toward unused slots, whose button type is also NONE.
        // Example: two pieces, one orange and one holding NONE, with orange on slot 1 and slot 3
        // unused, give 1, 0, 0 and not 1, 0, 1.
        foreach (var piece in currentQuestionCakePiecesArray)
        {
            if (piece.GetComponent<PartitionCakeScript>().currentToppyingType == button1ToppingType && piece.GetComponent<PartitionCakeScript>().currentToppyingType != ToppingType.NONE)
            {
                totalTopping1++;
            }
            if (piece.GetComponent<PartitionCakeScript>().currentToppyingType == button2ToppingType && piece.GetComponent<PartitionCakeScript>().currentToppyingType != ToppingType.NONE)
            {
                totalTopping2++;
            }
            if (piece.GetComponent<PartitionCakeScript>().currentToppyingType == button3ToppingType && piece.GetComponent<PartitionCakeScript>().currentToppyingType != ToppingType.NONE)
            {
                totalTopping3++;
            }
        }

        // Stored as the submitted answer in RunAnimationOfSubmittingAnswer, for example "Topping
        // 1: 1, Topping 2: 1, Topping 3: 0".
        userAnswerString = "Topping 1: " + totalTopping1 + ", Topping 2: " + totalTopping2 + ", Topping 3: " + totalTopping3;

        // Each slot is checked on its own so the result screen can mark each child. Unused slots
        // pass when their answer is "0", as in every built-in question, because their total stays
        // 0. Built-in question 2, for example, wants 1, 1, 0 on four pieces.
        if (totalTopping1 == answerTopping1)
        {
            isCorrect1 = true;
        }

        if (totalTopping2 == answerTopping2)
        {
            isCorrect2 = true;
        }

        if (totalTopping3 == answerTopping3)
        {
            isCorrect3 = true;
        }
 

        // Whole answer is correct only when every slot count matches exactly, so one extra or
        // missing topping on any slot makes it wrong.
        if (isCorrect1 && isCorrect2 && isCorrect3)
        {
            isCorrect = true;
        }

        Debug.Log("isCorrect1: " + isCorrect1 + ", isCorrect2: " + isCorrect2 + ", isCorrect3: " + isCorrect3);


        Debug.Log("check user answer: " + userAnswerString);

        // Status picks the result coroutine; any other status leaves the answer unscored.
        if (base.GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            RunSubmittingAnswer();
        }
        else if (base.GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            RunSubmittingAnswerForTutorial();
        }
    }

    protected override void RunSubmittingAnswer()
    {
        // Runs as a coroutine so its waits span frames instead of blocking.
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        // Next question reuses the full initialize path, including the scene reset and the entry
        // animation.
        InitializeQuestion();
    }

    protected override void GenerateDummyQuestions()
    {
        // Builds five built-in questions, one for each difficulty from 1 to 5. Each answer is that
        // request's fraction of question_option: "Three fourths" of 4 pieces is 3, and "Two
        // fourths" of 12 is 6.
        dummyQuestionList = new List<ResponseQuestion_P207>();

        // dummy question1
        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";

        dummyQuestion1.question_param_1 = "Two halves";
        dummyQuestion1.question_param_2 = string.Empty;
        dummyQuestion1.question_param_3 = string.Empty;

        dummyQuestion1.question_option = "2";

        dummyQuestion1.answer_1 = "2";
        dummyQuestion1.answer_2 = "0";
        dummyQuestion1.answer_3 = "0";

        // dummy question2
        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";

        dummyQuestion2.question_param_1 = "One quarter";
        dummyQuestion2.question_param_2 = "One fourth";
        dummyQuestion2.question_param_3 = string.Empty;

        dummyQuestion2.question_option = "4";

        dummyQuestion2.answer_1 = "1";
        dummyQuestion2.answer_2 = "1";
        dummyQuestion2.answer_3 = "0";

        // dummy question3
        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";

        dummyQuestion3.question_param_1 = "One quarter";
        dummyQuestion3.question_param_2 = "Three fourths";
        dummyQuestion3.question_param_3 = string.Empty;

        dummyQuestion3.question_option = "4";

        dummyQuestion3.answer_1 = "1";
        dummyQuestion3.answer_2 = "3";
        dummyQuestion3.answer_3 = "0";

        // dummy question4
        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";

        dummyQuestion4.question_param_1 = "One quarter";
        dummyQuestion4.question_param_2 = "Two fourths";
        dummyQuestion4.question_param_3 = "One quarter";

        dummyQuestion4.question_option = "12";

        // Twelve pieces split 3 + 6 + 3, so the three requests together cover the whole cake.
        dummyQuestion4.answer_1 = "3";
        dummyQuestion4.answer_2 = "6";
        dummyQuestion4.answer_3 = "3";

        // dummy question5
        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";

        dummyQuestion5.question_param_1 = "One fourth";
        dummyQuestion5.question_param_2 = "One fourth";
        dummyQuestion5.question_param_3 = "One fourth";

        dummyQuestion5.question_option = "12";

        dummyQuestion5.answer_1 = "3";
        dummyQuestion5.answer_2 = "3";
        dummyQuestion5.answer_3 = "3";

        // add dummy question into list

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);

    }

    void Update()
    {
        if (isDraggingTopping)
        {
            // Pointer position is converted through the NGUI UI camera so the sprite lines up with
            // the UI layer.
            mousePosition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);

            draggedToppingSpriteObject.transform.position = mousePosition;

        }

    }






    public void OnClickTapAnywhereContainer()
    {
        // Advances only from step 0 to step 1; once step 0 is hidden, further taps do nothing.
        if (tutorialStepObjectList[0].activeSelf)
        {
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);

            tapAnywhereContainer.SetActive(false);
            // Shows the submit button so the player can try the tutorial question; OnOffButtons
            // keeps reset hidden in the tutorial.
            OnOffButtons(true);
        }
    }

    public void OnClickContinueGameButton()
    {
        // Tutorial overlay is cleared before the game starts so none of it stays over the first
        // question.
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
        // Clears toppings from the current layout only; the same question stays in play.
        ResetQuestion();
    }



    public void OnPressingIngredientButton(GameObject in_buttonObject)
    {
        // Starts a drag: the fruit comes from the pressed button's PartitionCakeScript, and the
        // dragged sprite takes that fruit's sprite and pops from scale zero to 0.6 over 0.2
        // seconds.
        isDraggingTopping = true;

        currentActivatedToppingType = in_buttonObject.GetComponent<PartitionCakeScript>().buttonToppyingType;

        draggedToppingSpriteObject.GetComponent<UI2DSprite>().sprite2D = ReturnToppingSpriteAccordingToppingType(currentActivatedToppingType);
        draggedToppingSpriteObject.GetComponent<UI2DSprite>().MakePixelPerfect();

        draggedToppingSpriteObject.transform.localScale = Vector3.zero;
        draggedToppingSpriteObject.SetActive(true);
        TweenScale.Begin(draggedToppingSpriteObject, 0.2f, new Vector3(0.6f, 0.6f, 1f)).method = UITweener.Method.BounceIn;
    }

    public void OnReleaseIngredientButton()
    {
        // Drop counts only inside this local-coordinate box, with x between -470 and 470 and y
        // between -410 and 340, and only while the dragged sprite is touching a piece.
        if (draggedToppingSpriteObject.transform.localPosition.x > -470 &&
            draggedToppingSpriteObject.transform.localPosition.x < 470 &&
             draggedToppingSpriteObject.transform.localPosition.y < 340 &&
             draggedToppingSpriteObject.transform.localPosition.y > -410)
        {
            if (draggedToppingSpriteObject.GetComponent<PartitionCakeScript>().collidedCakePieces != null)
            {

                Debug.Log("dragged topping collided on: " + draggedToppingSpriteObject.GetComponent<PartitionCakeScript>().collidedCakePieces.name);

                // Maps the dragged fruit to its slot flag; slots in play hold distinct fruits
                // because their IDs are distinct, so one check at most matches.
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


                // The collided piece is read before the collision state is reset below.
                PutIngredientOnCake(draggedToppingSpriteObject.GetComponent<PartitionCakeScript>().collidedCakePieces);
            }
        }

        // clear collided cake pieces
        draggedToppingSpriteObject.GetComponent<PartitionCakeScript>().ResetCollidedCakePieces();

        // clear dragged topping sprite
        isDraggingTopping = false;
        isActivateTopping1 = false;
        isActivateTopping2 = false;
        isActivateTopping3 = false;

        // Drag state and sprite are cleared on every release, hit or miss, so the next press
        // starts clean.
        draggedToppingSpriteObject.SetActive(false);
    }

	public void PutIngredientOnCake(GameObject in_piecesObject)
    {
        // Integer Random.Range excludes its upper bound, so i is a valid index into the sound
        // array. The drop sound plays even when no slot flag is set.
        int i = Random.Range(0, putToppingAudioArray.Length);
		if (!isActivateTopping1 && !isActivateTopping2 && !isActivateTopping3)
		{
			Debug.Log("you didn't choose any topping");
		}
		// Places the fruit of the slot whose flag is set, using that fruit's sprite and type on
		// the given piece.
		if (isActivateTopping1)
		{
			in_piecesObject.GetComponent<PartitionCakeScript>().SetUpTopping(ReturnToppingSpriteAccordingToppingType(button1ToppingType), button1ToppingType);
		}
		if (isActivateTopping2)
		{
			in_piecesObject.GetComponent<PartitionCakeScript>().SetUpTopping(ReturnToppingSpriteAccordingToppingType(button2ToppingType), button2ToppingType);
		}
		if (isActivateTopping3)
		{
			in_piecesObject.GetComponent<PartitionCakeScript>().SetUpTopping(ReturnToppingSpriteAccordingToppingType(button3ToppingType), button3ToppingType);
		}
        sfxAudioSource.PlayOneShot(putToppingAudioArray[i]);
	}



	/// <summary>
	/// Hides both shapes and all thirteen layouts, and runs InitializeGrid on every piece of every
	/// layout, so each piece is re-initialized whether or not its layout was in use.
	/// </summary>
	private void OffAllCake()
    {
        rectangleCakeParent.SetActive(false);

            rect2HorizontalParent.SetActive(false);
                foreach (var piecesObject in rect2HorizontalPiecesArray)
                {
                    piecesObject.GetComponent<PartitionCakeScript>().InitializeGrid();
                }

            rect2VerticalParent.SetActive(false);
                foreach (var piecesObject in rect2VerticalPiecesArray)
                {
                    piecesObject.GetComponent<PartitionCakeScript>().InitializeGrid();
                }

            rect4QuadParent.SetActive(false);
                foreach (var piecesObject in rect4QuadPiecesArray)
                {
                    piecesObject.GetComponent<PartitionCakeScript>().InitializeGrid();
                }

            rect4TriangleParent.SetActive(false);
                foreach (var piecesObject in rect4TrianglePiecesArray)
                {
                    piecesObject.GetComponent<PartitionCakeScript>().InitializeGrid();
                }

            rect8QuadParent.SetActive(false);
                foreach (var piecesObject in rect8QuadPiecesArray)
                {
                    piecesObject.GetComponent<PartitionCakeScript>().InitializeGrid();
                }

            rect8TriangleParent.SetActive(false);
                foreach (var piecesObject in rect8TrianglePiecesArray)
                {
                    piecesObject.GetComponent<PartitionCakeScript>().InitializeGrid();
                }

            rect12QuadParent.SetActive(false);
                foreach (var piecesObject in rect12QuadPiecesArray)
                {
                    piecesObject.GetComponent<PartitionCakeScript>().InitializeGrid();
                }

        circleCakeParent.SetActive(false);

            circle2HorizontalParent.SetActive(false);
                foreach (var piecesObject in circle2HorizontalPiecesArray)
                {
                    piecesObject.GetComponent<PartitionCakeScript>().InitializeGrid();
                }

            circle2VerticalParent.SetActive(false);
                foreach (var piecesObject in circle2VerticalPiecesArray)
                {
                    piecesObject.GetComponent<PartitionCakeScript>().InitializeGrid();
                }

            circle4SectorParent.SetActive(false);
                foreach (var piecesObject in circle4SectorPiecesArray)
                {
                    piecesObject.GetComponent<PartitionCakeScript>().InitializeGrid();
                }

            circle4SlendedParent.SetActive(false);
                foreach (var piecesObject in circle4SlendedPiecesArray)
                {
                    piecesObject.GetComponent<PartitionCakeScript>().InitializeGrid();
                }

            circle8SectorParent.SetActive(false);
                foreach (var piecesObject in circle8SectorPiecesArray)
                {
                    piecesObject.GetComponent<PartitionCakeScript>().InitializeGrid();
                }

            circle12SectorParent.SetActive(false);
                foreach (var piecesObject in circle12SectorPiecesArray)
                {
                    piecesObject.GetComponent<PartitionCakeScript>().InitializeGrid();
                }
    }



    private void GeneratedRandomIngredientIDAndChildrenID (int in_ingredientCount)
    {
        // Slot count is kept in totalIngredientAmount for the reveal and result coroutines.
        totalIngredientAmount = in_ingredientCount;

        // Integer Random.Range excludes the upper bound, so shape and style are each 0 or 1.
        randomCakeShape = Random.Range(0, 2);
        randomPiecesStyleID = Random.Range(0, 2);

		// generate random button type and children
		List<int> list = new List<int>();
		int count = 0;

		// Draws distinct IDs from 0 to 5 by retrying duplicates; the loop can finish only when
		// in_ingredientCount is at most 6. The calls in this class pass 1 to 3.
		do
		{
			int i = Random.Range(0, 6);
			if (!list.Contains(i))
			{
				list.Add(i);
				count++;
			}
		} while (count < in_ingredientCount);
		
		randomIngredientIDList = list;
		// IDs fill the button slots in order, and slots not in play get NONE.
		switch (in_ingredientCount)
		{
    
        // question one ingredient amount =============================
        case 1:

    		// One-ingredient questions always use the rectangle cake, overriding the random shape.
    		randomCakeShape = 0;

		    button1ToppingType = ReturnToppingTypeAccordingInt(randomIngredientIDList[0]);
            button2ToppingType = ToppingType.NONE;
            button3ToppingType = ToppingType.NONE;
			break;
		// =================================================================

		// question two ingredient amount =============================
		case 2:

            button1ToppingType = ReturnToppingTypeAccordingInt(randomIngredientIDList[0]);
            button2ToppingType = ReturnToppingTypeAccordingInt(randomIngredientIDList[1]);
            button3ToppingType = ToppingType.NONE;
			break;
		// =================================================================


		// question three ingredient amount =============================
		case 3:

            button1ToppingType = ReturnToppingTypeAccordingInt(randomIngredientIDList[0]);
            button2ToppingType = ReturnToppingTypeAccordingInt(randomIngredientIDList[1]);
            button3ToppingType = ReturnToppingTypeAccordingInt(randomIngredientIDList[2]);
			break;
		// =================================================================

		default:
            // Any other count leaves the previous button types in place.
            Debug.Log("error in setting button type: " + in_ingredientCount);
            break;
        }

    }

    private void SetUpQuestionAndChildren(int in_ingredientID, GameObject in_childPositon, string in_question, int in_index)
    {

        Debug.Log("set up question and topping icon with ingredientID: " + in_ingredientID + ", question: " + in_question);

		// Speech icon is chosen by ingredient ID, in the same ID-to-fruit order as
		// ReturnToppingTypeAccordingInt.
		switch (in_ingredientID)
        {
            case 0:

				speechToppingIconObjectArray[in_index].GetComponent<UI2DSprite>().sprite2D = orangeSprite;

                break;

        case 1:
				

				speechToppingIconObjectArray[in_index].GetComponent<UI2DSprite>().sprite2D = kiwiSprite;
                
                break;

        case 2:
				

				speechToppingIconObjectArray[in_index].GetComponent<UI2DSprite>().sprite2D = cherrySprite;
                
                break;

        case 3:
				

				speechToppingIconObjectArray[in_index].GetComponent<UI2DSprite>().sprite2D = mangoSprite;
                
                break;

        case 4:

				speechToppingIconObjectArray[in_index].GetComponent<UI2DSprite>().sprite2D = peachSprite;
                
                break;

        case 5:

				speechToppingIconObjectArray[in_index].GetComponent<UI2DSprite>().sprite2D = blueBerrySprite;
                
                break;

        default:
            
            Debug.Log("error in set up topping: " + in_ingredientID);
            break;


        }
		// MakePixelPerfect resizes the icon to the new sprite's native size.
		speechToppingIconObjectArray[in_index].GetComponent<UI2DSprite>().MakePixelPerfect();

        // separate question
        if (GameUtilZap.GetSelectedLanguageCode() == "zh-CN")
        {
            string number = string.Empty;
            string amount = string.Empty;

            // Only one of One, Three or Four is taken here; Two is handled inside the halves,
            // quarters and fourths cases with fixed characters.
            if (in_question.Contains("One"))
            {
                number = GameSetting.GetLocalizedString("One");
                Debug.Log("localized One: " + number);
            }else if (in_question.Contains("Three"))
            {
                number = GameSetting.GetLocalizedString("Three");
                Debug.Log("localized Three: " + number);
            }else if (in_question.Contains("Four"))
            {
                number = GameSetting.GetLocalizedString("Four");
                Debug.Log("localized Four: " + number);
            }

            if (in_question.Contains("half"))
            {
                amount = GameSetting.GetLocalizedString("half");
                Debug.Log("localized half: " + amount);
                in_question = number + " " + amount;
            }

            if (in_question.Contains("halves"))
            {
                amount = GameSetting.GetLocalizedString("halves");
                Debug.Log("localized halves: " + amount);

                if (in_question.Contains("Two"))
                {
                    number = "两";
                    Debug.Log("localized Two: " + in_question);
                }

                in_question = number + "个" + amount;
            }

            // Plural is checked before singular; once a plural case rewrites in_question, the
            // later singular checks run on the rewritten text.
            if (in_question.Contains("quarters"))
            {
                amount = GameSetting.GetLocalizedString("quarters");
                Debug.Log("localized quarters: " + amount);

                if (in_question.Contains("Two"))
                {
                    number = "二";
                    Debug.Log("localized Two: " + in_question);
                }


                in_question = amount + number;
            }

            if (in_question.Contains("quarter"))
            {
                amount = GameSetting.GetLocalizedString("quarter");
                Debug.Log("localized quarter: " + in_question);

                in_question = amount + number;
            }

            if (in_question.Contains("fourths"))
            {
                amount = GameSetting.GetLocalizedString("fourths");
                Debug.Log("localized fourths: " + amount);


                if (in_question.Contains("Two"))
                {
                    number = "二";
                    Debug.Log("localized Two: " + in_question);
                }


                in_question = amount + number;
            }

            if (in_question.Contains("fourth"))
            {
                amount = GameSetting.GetLocalizedString("fourth");
                Debug.Log("localized fourth: " + amount);

                in_question = amount + number;
            }


            Debug.Log("chinese, number: " + number + ", amount: " + amount);
        }
        else
        {
            // Other languages replace each English word in place. Contains and Replace are
            // case-sensitive, so "Four" does not match the "fourth" in "One fourth".
            if (in_question.Contains("One"))
            {
                string localizedOne = GameSetting.GetLocalizedString("One");
                in_question = in_question.Replace("One", localizedOne);
                Debug.Log("localized One: " + in_question);
            }

            if (in_question.Contains("Two"))
            {
                string localizedTwo = GameSetting.GetLocalizedString("Two");
                in_question = in_question.Replace("Two", localizedTwo);
                Debug.Log("localized Two: " + in_question);
            }

            if (in_question.Contains("Three"))
            {
                string localizedThree = GameSetting.GetLocalizedString("Three");
                in_question = in_question.Replace("Three", localizedThree);
                Debug.Log("localized Three: " + in_question);
            }

            if (in_question.Contains("Four"))
            {
                string localizedFour = GameSetting.GetLocalizedString("Four");
                in_question = in_question.Replace("Four", localizedFour);
                Debug.Log("localized Four: " + in_question);
            }



            if (in_question.Contains("half"))
            {
                string localizedhalf = GameSetting.GetLocalizedString("half");
                in_question = in_question.Replace("half", localizedhalf);
                Debug.Log("localized half: " + in_question);
            }

            if (in_question.Contains("halves"))
            {
                string localizedHalves = GameSetting.GetLocalizedString("halves");
                in_question = in_question.Replace("halves", localizedHalves);
                Debug.Log("localized halves: " + in_question);
            }

            // Plurals come before singulars because "quarter" and "fourth" also occur inside
            // "quarters" and "fourths".
            if (in_question.Contains("quarters"))
            {
                string localizedquarters = GameSetting.GetLocalizedString("quarters");
                in_question = in_question.Replace("quarters", localizedquarters);
                Debug.Log("localized quarters: " + in_question);
            }

            if (in_question.Contains("quarter"))
            {
                string localizedquarter = GameSetting.GetLocalizedString("quarter");
                in_question = in_question.Replace("quarter", localizedquarter);
                Debug.Log("localized quarter: " + in_question);
            }

            if (in_question.Contains("fourths"))
            {
                string localizedfourths = GameSetting.GetLocalizedString("fourths");
                in_question = in_question.Replace("fourths", localizedfourths);
                Debug.Log("localized fourths: " + in_question);
            }

            if (in_question.Contains("fourth"))
            {
                string localizedfourth = GameSetting.GetLocalizedString("fourth");
                in_question = in_question.Replace("fourth", localizedfourth);
                Debug.Log("localized fourth: " + in_question);
            }


        }

        Debug.Log("localized question: " + in_question);


        speechQuestionLabelObjectArray[in_index].GetComponent<UILabel>().text = in_question;
        
        // Bubble takes the child's x at a fixed height of 400 and starts at scale zero; the reveal
        // coroutines tween it to full size.
        questionSpeechObjectArray[in_index].transform.localPosition = new Vector3(in_childPositon.transform.localPosition.x, 400, 0);
        questionSpeechObjectArray[in_index].transform.localScale = Vector3.zero;
        questionSpeechObjectArray[in_index].SetActive(true);

        // Child is indexed by ingredient ID rather than slot, so the child matching the fruit
        // stands at this slot's position.
        childrenObjectArray[randomIngredientIDList[in_index]].transform.localPosition = in_childPositon.transform.localPosition;
        childrenScriptArray[randomIngredientIDList[in_index]].ResetChild();
    }

	private void RunButtonAnimation (int in_ingredientID, GameObject in_buttonPosition, float in_animationDelayTime)
	{
		Debug.Log("set up button with ingredientID: " + in_ingredientID);
		// Starts the entry coroutine for the button of the given ingredient ID, in the same
		// ID-to-fruit order as the other lookups.
		switch (in_ingredientID)
		{
			case 0:
			StartCoroutine(StartButtonEnterScreen(orangeButtonObject, in_buttonPosition, in_animationDelayTime));

			break;

			case 1:
			StartCoroutine(StartButtonEnterScreen(kiwiButtonObject, in_buttonPosition, in_animationDelayTime));
			break;

			case 2:
			StartCoroutine(StartButtonEnterScreen(cherryButtonObject, in_buttonPosition, in_animationDelayTime));
			break;

			case 3:
			StartCoroutine(StartButtonEnterScreen(mangoButtonObject, in_buttonPosition, in_animationDelayTime));
			break;

			case 4:
			StartCoroutine(StartButtonEnterScreen(peachButtonObject, in_buttonPosition, in_animationDelayTime));
			break;

			case 5:
			StartCoroutine(StartButtonEnterScreen(blueBerryButtonObject, in_buttonPosition, in_animationDelayTime));
			break;

			default:
			Debug.Log("error in set up button: " + in_ingredientID);
			break;
		}
	}

    private ToppingType ReturnToppingTypeAccordingInt(int in_ID)
    {
        ToppingType type = ToppingType.NONE;
        // Converts an ingredient ID from 0 to 5 into its fruit, in the order orange, kiwi, cherry,
        // mango, peach, blueberry; an out-of-range ID logs and returns CHERRY.
        switch (in_ID)
        {
            case 0:

                type = ToppingType.ORANGE;
                break;

            case 1:

                type = ToppingType.KIWI;
                break;

            case 2:

                type = ToppingType.CHERRY;
                break;

            case 3:

                type = ToppingType.MANGO;
                break;

            case 4:

                type = ToppingType.PEACH;
                break;

            case 5:

                type = ToppingType.BLUEBERRY;
                break;

            default:

                Debug.Log("error in return topping type int : " + in_ID);
                type = ToppingType.CHERRY;
                break;
        }

        return type;
    }

    private Sprite ReturnToppingSpriteAccordingToppingType(ToppingType in_toppingType)
    {
        // NONE returns the orange sprite, and so does any value not listed.
        Sprite sprite = orangeSprite;

        switch (in_toppingType)
        {
            case ToppingType.CHERRY:
                sprite = cherrySprite;
                break;

            case ToppingType.PEACH:
                sprite = peachSprite;
                break;

            case ToppingType.KIWI:
                sprite = kiwiSprite;
                break;

            case ToppingType.BLUEBERRY:
                sprite = blueBerrySprite;
                break;

            case ToppingType.ORANGE:
                sprite = orangeSprite;
                break;

            case ToppingType.MANGO:
                sprite = mangoSprite;
                break;

            case ToppingType.NONE:
                sprite = orangeSprite;
                break;
        }

        return sprite;
    }

    private GameObject ReturnButtonObjectAccordingToppingType(ToppingType in_toppingType)
    {
        GameObject gameObject = null;

        // Returns the drag button for a fruit, or null for NONE.
        switch (in_toppingType)
        {
            case ToppingType.CHERRY:
                gameObject = cherryButtonObject;
                break;

            case ToppingType.PEACH:
                gameObject = peachButtonObject;
                break;

            case ToppingType.KIWI:
                gameObject = kiwiButtonObject;
                break;

            case ToppingType.BLUEBERRY:
                gameObject = blueBerryButtonObject;
                break;

            case ToppingType.ORANGE:
                gameObject = orangeButtonObject;
                break;

            case ToppingType.MANGO:
                gameObject = mangoButtonObject;
                break;

            case ToppingType.NONE:
                gameObject = null;
                break;
        }

        return gameObject;
    }

    private void SetUpDifficulty1()
    {
        // ID generation must come first, because SetUpQuestionAndChildren indexes
        // randomIngredientIDList and the cake setup reads randomCakeShape.
        GeneratedRandomIngredientIDAndChildrenID(1);
        SetUpQuestionAndChildren(randomIngredientIDList[0], oneChildPosition, request1String, 0);
        SetUpCakePiecesAccordingTotalPiecesAndPieceID();

        Debug.Log("finish set up difficulty 1 with ingredient 1: " + button1ToppingType.ToString() + ", with randomPiecesStyleID: " + randomPiecesStyleID);
    }

    private void SetUpDifficulty2()
    {
        GeneratedRandomIngredientIDAndChildrenID(2);
        SetUpQuestionAndChildren(randomIngredientIDList[0], twoChildrenPositionArray[0], request1String, 0);
        SetUpQuestionAndChildren(randomIngredientIDList[1], twoChildrenPositionArray[1], request2String, 1);
        SetUpCakePiecesAccordingTotalPiecesAndPieceID();

        Debug.Log("finish set up difficulty 2 with ingredient 1: " + button1ToppingType.ToString() + ", ingredient 2: " + button2ToppingType.ToString() + ", with randomPiecesStyleID: " + randomPiecesStyleID);
    }

    private void SetUpDifficulty3()
    {
        // Same two-fruit setup as difficulty 2; the two differ only through the question data they
        // are given.
        GeneratedRandomIngredientIDAndChildrenID(2);
        SetUpQuestionAndChildren(randomIngredientIDList[0], twoChildrenPositionArray[0], request1String, 0);
        SetUpQuestionAndChildren(randomIngredientIDList[1], twoChildrenPositionArray[1], request2String, 1);
        SetUpCakePiecesAccordingTotalPiecesAndPieceID();

        Debug.Log("finish set up difficulty 3 with ingredient 1: " + button1ToppingType.ToString() + ", ingredient 2: " + button2ToppingType.ToString() + ", with randomPiecesStyleID: " + randomPiecesStyleID);
    }

    private void SetUpDifficulty4()
    {
        // Difficulties 4 and 5 both use three fruits and three children.
        GeneratedRandomIngredientIDAndChildrenID(3);
        SetUpQuestionAndChildren(randomIngredientIDList[0], threeChildrenPositionArray[0], request1String, 0);
        SetUpQuestionAndChildren(randomIngredientIDList[1], threeChildrenPositionArray[1], request2String, 1);
        SetUpQuestionAndChildren(randomIngredientIDList[2], threeChildrenPositionArray[2], request3String, 2);
        SetUpCakePiecesAccordingTotalPiecesAndPieceID();

        Debug.Log("finish set up difficulty 4 with ingredient 1: " + button1ToppingType.ToString() + ", ingredient 2: " + button2ToppingType.ToString() + ", ingredient 3: " + button3ToppingType.ToString() + ", with randomPiecesStyleID: " + randomPiecesStyleID);
    }

    private void SetUpDifficulty5()
    {
        GeneratedRandomIngredientIDAndChildrenID(3);
        SetUpQuestionAndChildren(randomIngredientIDList[0], threeChildrenPositionArray[0], request1String, 0);
        SetUpQuestionAndChildren(randomIngredientIDList[1], threeChildrenPositionArray[1], request2String, 1);
        SetUpQuestionAndChildren(randomIngredientIDList[2], threeChildrenPositionArray[2], request3String, 2);
        SetUpCakePiecesAccordingTotalPiecesAndPieceID();

        Debug.Log("finish set up difficulty 5 with ingredient 1: " + button1ToppingType.ToString() + ", ingredient 2: " + button2ToppingType.ToString() + ", ingredient 3: " + button3ToppingType.ToString() + ", with randomPiecesStyleID: " + randomPiecesStyleID);
    }

    private void SetUpCakePiecesAccordingTotalPiecesAndPieceID()
    {
        // Turns on the layout for totalPieces with the chosen shape and style, and records it as
        // current. The shape parent itself is shown later by the reveal coroutines. Rectangle 12
        // and circle 8 and 12 have one cut each, so style is ignored there. Any other piece count
        // turns on no layout and leaves the previous current one in place.
        if (randomCakeShape == 0)
        {
            switch (totalPieces)
        {
            case 2:
                if (randomPiecesStyleID == 0)
                {
                    rect2HorizontalParent.SetActive(true);
                    SetUpQuestionCakeType(rectangleCakeParent, rect2HorizontalParent, rect2HorizontalPiecesArray);
                }
                else if (randomPiecesStyleID == 1)
                {
                    rect2VerticalParent.SetActive(true);
                        SetUpQuestionCakeType(rectangleCakeParent, rect2VerticalParent, rect2VerticalPiecesArray);
                    }
                break;

            case 4:
                if (randomPiecesStyleID == 0)
                {
                    rect4QuadParent.SetActive(true);
                    SetUpQuestionCakeType(rectangleCakeParent, rect4QuadParent, rect4QuadPiecesArray);
                }
                else if (randomPiecesStyleID == 1)
                {
                    rect4TriangleParent.SetActive(true);
                    SetUpQuestionCakeType(rectangleCakeParent, rect4TriangleParent, rect4TrianglePiecesArray);
                }
                break;

            case 8:
                if (randomPiecesStyleID == 0)
                {
                    rect8QuadParent.SetActive(true);
                    SetUpQuestionCakeType(rectangleCakeParent, rect8QuadParent, rect8QuadPiecesArray);
                }
                else if (randomPiecesStyleID == 1)
                {
                    rect8TriangleParent.SetActive(true);
                    SetUpQuestionCakeType(rectangleCakeParent, rect8TriangleParent, rect8TrianglePiecesArray);
                }
                break;

            case 12:
                rect12QuadParent.SetActive(true);
                SetUpQuestionCakeType(rectangleCakeParent, rect12QuadParent, rect12QuadPiecesArray);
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
                        SetUpQuestionCakeType(circleCakeParent, circle2HorizontalParent, circle2HorizontalPiecesArray);
                    }
                    else if (randomPiecesStyleID == 1)
                    {
                        circle2VerticalParent.SetActive(true);
                        SetUpQuestionCakeType(circleCakeParent, circle2VerticalParent, circle2VerticalPiecesArray);
                    }
                    break;

                case 4:
                    if (randomPiecesStyleID == 0)
                    {
                        circle4SectorParent.SetActive(true);
                        SetUpQuestionCakeType(circleCakeParent, circle4SectorParent, circle4SectorPiecesArray);
                    }
                    else if (randomPiecesStyleID == 1)
                    {
                        circle4SlendedParent.SetActive(true);
                        SetUpQuestionCakeType(circleCakeParent, circle4SlendedParent, circle4SlendedPiecesArray);
                    }
                    break;

                case 8:
                    circle8SectorParent.SetActive(true);
                    SetUpQuestionCakeType(circleCakeParent, circle8SectorParent, circle8SectorPiecesArray);
                    break;

                case 12:
                    circle12SectorParent.SetActive(true);
                    SetUpQuestionCakeType(circleCakeParent, circle12SectorParent, circle12SectorPiecesArray);
                    break;

            }
        }


        Debug.Log("set up cake according total pieces: " + totalPieces + ", piecesStyleID: " + randomPiecesStyleID + ", is rect or circle: " + randomCakeShape);

    }

    private void SetUpQuestionCakeType(GameObject in_cakeShapeParent, GameObject in_cakeParent, GameObject[] in_cakePiecesArray)
    {
        currentCakeShapeParent = in_cakeShapeParent;
        currentQuestionCakeParent = in_cakeParent;
        // currentQuestionCakePiecesArray ends up referring to the layout's own array, not a copy,
        // so counting and resetting act on the displayed pieces.
        currentQuestionCakePiecesArray = new GameObject[in_cakePiecesArray.Length];

        currentQuestionCakePiecesArray = in_cakePiecesArray;
    }

    private void SetUpDummyQuestion()
    {
        // useDummyData must be set before GetCurrentQuestion, which reads it to choose the list.
        this.useDummyData = true;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    private void SetUpRealQuestion()
    {
        this.useDummyData = false;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    private void SetUpQuestionDetail()
    {
		Debug.Log("question: " + currentQuestionClass.question_option);

        // Piece count and request strings must be set before the difficulty setup, because that
        // setup lays out the cake from totalPieces and shows the requests. int.Parse throws on any
        // non-numeric question_option or answer.
        totalPieces = int.Parse(currentQuestionClass.question_option);
        request1String = currentQuestionClass.question_param_1;
        request2String = currentQuestionClass.question_param_2;
        request3String = currentQuestionClass.question_param_3;

        answerTopping1 = int.Parse(currentQuestionClass.answer_1);
        answerTopping2 = int.Parse(currentQuestionClass.answer_2);
        answerTopping3 = int.Parse(currentQuestionClass.answer_3);

		// A difficulty outside "1" to "5" runs no setup, leaving no buttons, children or new
		// layout for this question.
		switch (currentQuestionClass.difficulty)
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

	}

    private void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;

        totalTopping1 = 0;
        totalTopping2 = 0;
        totalTopping3 = 0;

        // Clears answer counts, every cake and all six fruit buttons here. The loops below clear
        // the three bubbles with their icons and all six children.
        OffAllCake();

        isActivateTopping1 = false;
        isActivateTopping2 = false;
        isActivateTopping3 = false;

		orangeButtonObject.SetActive(false);
		kiwiButtonObject.SetActive(false);
		cherryButtonObject.SetActive(false);
		mangoButtonObject.SetActive(false);
		peachButtonObject.SetActive(false);
		blueBerryButtonObject.SetActive(false);

		for (int i = 0; i < 3; i++)
		{
			wrongIconSpriteObjectArray[i].SetActive(false);
			correctIconSpriteObjectArray[i].SetActive(false);
			questionSpeechObjectArray[i].SetActive(false);
		}

		for (int i = 0; i < childrenScriptArray.Length; i++)
		{
			childrenScriptArray[i].OffChild();
		}

        circleCakeParent.SetActive(false);
        rectangleCakeParent.SetActive(false);

        // Cover returns to full size and visible so the next reveal can shrink it again.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    private void ResetQuestion()
    {
        userAnswerString = string.Empty;

        totalTopping1 = 0;
        totalTopping2 = 0;
        totalTopping3 = 0;

        // OffAllCake hides every layout and re-initializes its pieces, so the current shape and
        // layout must be turned back on after it.
        OffAllCake();
        currentCakeShapeParent.SetActive(true);

        currentQuestionCakeParent.SetActive(true);

        foreach (var piecesObject in currentQuestionCakePiecesArray)
        {
            piecesObject.GetComponent<PartitionCakeScript>().InitializeGrid();
        }
        
    }

    private void ResetQuestionForTutorial()
    {
        // Tutorial retry only clears the answer string and shows the buttons again; toppings
        // already placed stay on the cake.
        userAnswerString = string.Empty;

        OnOffButtons(true);

    }

    private void OnOffButtons(bool in_isOn)
    {
        // Buttons show by tweening scale to one and hide by tweening to zero over 0.1 seconds; the
        // reset button stays hidden during the tutorial.
        if (in_isOn)
        {
            if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
            {
                TweenScale.Begin(resetButtonObject, 0.1f, Vector3.one);
            }

            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
        }
        else if (!in_isOn)
        {
            TweenScale.Begin(resetButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
        }
            
    }

    private void OffAllInteractiveTutorialObjects()
    {

        // Hides the tutorial parent, the tap prompt, every step and every highlight.
        tutorialMainParent.SetActive(false);
        tapAnywhereContainer.SetActive(false);

        foreach (GameObject tutorialStep in tutorialStepObjectList)
        {
            tutorialStep.SetActive(false);
        }

        foreach (GameObject tutorialHighlight in tutorialHighlightList)
        {
            tutorialHighlight.SetActive(false);
        }

    }

    IEnumerator StartButtonEnterScreen(GameObject in_buttonObject, GameObject in_targetPosition, float in_delay)
    {
        // After the delay, the button is put at the start position, shown and bounced to its
        // target over 0.5 seconds with the entry sound.
        yield return new WaitForSeconds(in_delay);

        in_buttonObject.transform.localPosition = initialButtonPosition.transform.localPosition;
        in_buttonObject.SetActive(true);

        Vector3 destinationPos = in_targetPosition.transform.localPosition;

        TweenPosition.Begin(in_buttonObject, 0.5f, destinationPos).method = UITweener.Method.BounceIn;

        sfxAudioSource.PlayOneShot(toppingInAudio);
    }

    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");

        yield return new WaitForSeconds(0.2f);
        // Cover shrinks over 0.3 seconds but stays active here, and the cake grows in 0.2 seconds.
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0f, 0f, 0f));
        yield return new WaitForSeconds(0.5f);

        // start topping animation

        currentCakeShapeParent.transform.localScale = Vector3.zero;
        currentCakeShapeParent.SetActive(true);
        TweenScale.Begin(currentCakeShapeParent, 0.2f, Vector3.one);

        // Only the one-fruit case brings in a button and bubble here, using the third three-button
        // slot. The first built-in question, difficulty 1, has one fruit.
        if (totalIngredientAmount == 1)
        {
                RunButtonAnimation(randomIngredientIDList[0], threeButtonPositionArray[2], 0);
                yield return new WaitForSeconds(1f);

                TweenScale.Begin(questionSpeechObjectArray[0], 0.5f, Vector3.one).method = UITweener.Method.BounceIn;

                yield return new WaitForSeconds(1f);
        }

        // Tutorial overlay opens at step 0 with its highlights, and the submit button follows 0.3
        // seconds later.
        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);

        foreach (var obj in tutorialHighlightList)
        {
            obj.SetActive(true);
        }

        yield return new WaitForSeconds(0.3f);

        OnOffButtons(true);
    }

    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        // Correct: after a second, step 0 gives way to step 1 with the win sound. Wrong: the
        // try-again text shows with the losing sound, the button returns after a second, and the
        // instruction comes back a second later.
        if (isCorrect)
        {
            yield return new WaitForSeconds(1f);


                tutorialStepObjectList[0].SetActive(false);
                tutorialStepObjectList[1].SetActive(true);

            base.GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
            base.GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            yield return new WaitForSeconds(1);
            ResetQuestionForTutorial();
            yield return new WaitForSeconds(1);
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        }
    }

    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0f, 0f, 0f));
        yield return new WaitForSeconds(0.5f);
        // Unlike the tutorial reveal, the cover is also deactivated once it has shrunk.
        blackCoverSpriteObject.SetActive(false);

        // start topping animation

        currentCakeShapeParent.transform.localScale = Vector3.zero;
        currentCakeShapeParent.SetActive(true);
        TweenScale.Begin(currentCakeShapeParent, 0.2f, Vector3.one);

        if (totalIngredientAmount == 1)
        {
			RunButtonAnimation(randomIngredientIDList[0], oneButtonPosition, 0f);

            yield return new WaitForSeconds(1f);

			TweenScale.Begin(questionSpeechObjectArray[0], 0.5f, Vector3.one).method = UITweener.Method.BounceIn;

            yield return new WaitForSeconds(1f);

            OnOffButtons(true);
        }
        else if (totalIngredientAmount == 2)
        {
			RunButtonAnimation(randomIngredientIDList[1], twoButtonPositionArray[1], 0f);
			RunButtonAnimation(randomIngredientIDList[0], twoButtonPositionArray[0], 1f);

			yield return new WaitForSeconds(2f);

			TweenScale.Begin(questionSpeechObjectArray[0], 0.5f, Vector3.one).method = UITweener.Method.BounceIn;
			TweenScale.Begin(questionSpeechObjectArray[1], 0.5f, Vector3.one).method = UITweener.Method.BounceIn;
			yield return new WaitForSeconds(1f);
			OnOffButtons(true);
		}
        else if (totalIngredientAmount == 3)
        {
			// With three fruits, slots 2, 1 and 0 start at 1, 2 and 3 seconds. The bubbles pop at
			// 3 seconds as the last button starts, and the reset and submit buttons show at 4.
			RunButtonAnimation(randomIngredientIDList[2], threeButtonPositionArray[2], 1f);
			RunButtonAnimation(randomIngredientIDList[1], threeButtonPositionArray[1], 2f);
			RunButtonAnimation(randomIngredientIDList[0], threeButtonPositionArray[0], 3f);

			yield return new WaitForSeconds(3f);

			TweenScale.Begin(questionSpeechObjectArray[0], 0.5f, Vector3.one).method = UITweener.Method.BounceIn;
			TweenScale.Begin(questionSpeechObjectArray[1], 0.5f, Vector3.one).method = UITweener.Method.BounceIn;
			TweenScale.Begin(questionSpeechObjectArray[2], 0.5f, Vector3.one).method = UITweener.Method.BounceIn;
			yield return new WaitForSeconds(1f);
			OnOffButtons(true);
		}
    }
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + userAnswerString);

        GameManager_ZapZapMath.JsonAnswer userAnswer = new JsonAnswer();

        OnOffButtons(false);

        // Each slot's child reacts happy or sad and its tick or cross shows; slots beyond
        // totalIngredientAmount are skipped.
        if (isCorrect1)
        {
			correctIconSpriteObjectArray[0].SetActive(true);
            childrenScriptArray[randomIngredientIDList[0]].OnHappyState();
        }
        else
        {
			wrongIconSpriteObjectArray[0].SetActive(true);
            childrenScriptArray[randomIngredientIDList[0]].OnSadState();
        }

        if (isCorrect2 && totalIngredientAmount > 1)
        {
            childrenScriptArray[randomIngredientIDList[1]].OnHappyState();
			correctIconSpriteObjectArray[1].SetActive(true);
        }
        else if (!isCorrect2 && totalIngredientAmount > 1)
        {
            childrenScriptArray[randomIngredientIDList[1]].OnSadState();
			wrongIconSpriteObjectArray[1].SetActive(true);
        }

        if (isCorrect3 && totalIngredientAmount > 2)
        {
            childrenScriptArray[randomIngredientIDList[2]].OnHappyState();
			correctIconSpriteObjectArray[2].SetActive(true);
        }
        else if (!isCorrect3 && totalIngredientAmount > 2)
        {
            childrenScriptArray[randomIngredientIDList[2]].OnSadState();
			wrongIconSpriteObjectArray[2].SetActive(true);
        }



		// After the children's sound there are 2 seconds before the result sound and panel, then
		// 1.5 seconds before the progress bar updates.
		if (isCorrect)
		{
            sfxAudioSource.PlayOneShot(childrenHappyAudio);
			yield return new WaitForSeconds(2f);

			base.GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
			ShowCorrect();

			yield return new WaitForSeconds(1.5f);

			UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
			// Correct count rises only on a correct answer, and the score below is built from it.
			IncreaseUserCorrectCount();

			userAnswer.correct = "1";
		}
		else
		{
            sfxAudioSource.PlayOneShot(childrenAngryAudio);
			yield return new WaitForSeconds(2f);

			base.GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
			ShowWrong();

			yield return new WaitForSeconds(1.5f);

			UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);

			userAnswer.correct = "0";
		}

		yield return new WaitForSeconds(0.4f);
        // Cake is hidden before the cover grows back over the scene for the next question.
        currentCakeShapeParent.SetActive(false);

        yield return new WaitForSeconds(0.1f);

        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1f, 1f, 1f));

        // Recorded answer pairs the question id with the summary string built in
        // OnAnswerSubmitted.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);
        // Score is the correct count times 1000, so 4 correct answers give "4000".
        SetUserScore((GetUserCorrectCount() * 1000).ToString());

        yield return new WaitForSeconds(1f);

        // In accuracy mode one wrong answer ends the game and resets the correct count. Every
        // other case goes on to the next question.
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

    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        // Yields a single frame and does nothing else.
        yield return null;
    }

    public void GoToNextTutorialStep()
    {
        // Only logs; tutorial steps are switched by OnClickTapAnywhereContainer and
        // RunAnimationOfSubmittingAnswerDuringTutorial.
        Debug.Log("go to next tutorial step");
    }
}
