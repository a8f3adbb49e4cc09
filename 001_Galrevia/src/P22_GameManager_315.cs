/*
 * Runs a shape-combining math minigame on top of the shared ZapZapMath game manager. Questions
 * come from deserialized JSON, or from five built-in dummy questions during the tutorial. Each
 * question is a comma-separated list of shape names. The list and its difficulty choose one of
 * fourteen pre-built slot layouts, whose P22_QuestionScript_315 holds the slots. The player drags
 * shape buttons into slots, and Update moves the dragged object with the pointer. On submit, the
 * layout script judges the answer, and a coroutine plays feedback, records the answer and score,
 * then moves on or ends the game. OnStart must run first, because it caches the layout scripts
 * that every later step uses.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fills in the base class's hooks. InitializeQuestion resets the scene, picks and fills a layout,
/// then starts a coroutine. The coroutine shows the layout and enables the shape and submit
/// buttons.
/// </summary>
public class P22_GameManager_315 : GameManager_ZapZapMath
{
    //----
    //VARIABLES
    //----
    private JsonResponse_P315 questionData;
    /// <summary>
    /// Rebuilt by GenerateDummyQuestions with exactly five entries. GetCurrentQuestion indexes it
    /// by the current question index, so indexes 0 to 4 are the only ones that resolve.
    /// </summary>
    private List<ResponseQuestion_P315> dummyQuestionList;

    //General
    public enum ShapeType
    {
        CUBE, CUBOID, CYLINDER, CONE, NONE
    }
    private int tutorialIndex;

    //Story
    public UILabel storyLabelClass;
    public UILabel continueGameLabelClass;

    //Interactive Tutorial
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;

    //Answer
    public bool isInteractiveTutorial;
    /// <summary>
    /// Written in OnAnswerSubmitted just before a submission coroutine starts. The coroutines read
    /// it again after several waits, and the final accuracy-mode check depends on it.
    /// </summary>
    public bool isCorrect;
    public int currentQuestionId;

    //Pause
    public GameObject pauseMenuPanel;
    public GameObject purpleCoverObject;

    //Input
    public bool isDraggingShape;
    public List<GameObject> highlightObjectList = new List<GameObject>();
    public string userAnswerString;

    //UI
    public GameObject blackCoverSpriteObject;
    /// <summary>
    /// Passed as a key to GameSetting.GetLocalizedString in OnStart to fill the story label.
    /// </summary>
    private string storyTextArray = "Combine shapes to make new shapes!";
    public string generatedQuestionString;
    public GameObject submitButtonObject;
    public GameObject coneButtonObject;
    public GameObject cubeButtonObject;
    public GameObject cuboidButtonObject;
    public GameObject cylinderButtonObject;
    public GameObject questionLabel;

    //Shape in Scene
    public GameObject draggedShapeObject;
    private ShapeType draggedShapeType;
    public GameObject shape3dCamera;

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
    /// The layout chosen by the SetUpDifficulty methods. ResetObjectsBeforeQuestion clears it to
    /// null, which is why Update checks for null before touching it.
    /// </summary>
    public GameObject currentQuestionParent;
    public GameObject childrenParent;
    /// <summary>
    /// Counts of "Cone" and "Cuboid" entries in the current question. The SetUpDifficulty methods
    /// use them to choose a layout, and every reset sets them back to zero.
    /// </summary>
    private int totalCone;
    private int totalCuboid;
    public GameObject hologramSpriteObject;

    //Sound
    public AudioClip shapeOnScreenAudio;
    public AudioClip draggingShapeAudio;
    public AudioClip putShapeAudio;
    public AudioClip correctShapeAudio;
    public AudioClip wrongShapeAudio;
    public AudioClip happyAudio;
    public AudioClip booAudio;
    public AudioSource sfxAudioSource;

    //Particle
    public GameObject correctParticle;
    public GameObject wrongParticle;

    //Scripts
    private P22_QuestionScript_315 diff1ShapeQuestionScript;
    private P22_QuestionScript_315 diff2ShapeTopDownStraightQuestionScript;
    private P22_QuestionScript_315 diff2ShapeTopDownRectQuestionScript;
    private P22_QuestionScript_315 diff3ShapeTopDownStraightQuestionScript;
    private P22_QuestionScript_315 diff3ShapeTopDownRectQuestionScript;
    private P22_QuestionScript_315 diff3Shape2Top1RectQuestionScript;
    private P22_QuestionScript_315 diff4ShapeTopDownStraightQuestionScript;
    private P22_QuestionScript_315 diff4ShapeTopDownRectQuestionScript;
    private P22_QuestionScript_315 diff4Shape2Top1Middle1DownQuestionScript;
    private P22_QuestionScript_315 diff4Shape2Top2DownQuestionScript;
    private P22_QuestionScript_315 diff5Shape2Top1Middle2DownQuestionScript;
    private P22_QuestionScript_315 diff5Shape2Top2Middle1DownQuestionScript;
    private P22_QuestionScript_315 diff5Shape2Left3RightQuestionScript;
    private P22_QuestionScript_315 diff5Shape2Left1Middle2RightQuestionScript;

    /// <summary>
    /// The question being played, as returned by GetCurrentQuestion. Its id and difficulty are used
    /// at setup and again when the answer is recorded.
    /// </summary>
    private ResponseQuestion_P315 currentQuestionClass = new ResponseQuestion_P315();
    private P22_DraggedTriggerScript_315 draggedShapeScript;

    //Math
    private Vector3 mousePosition;

    //Dummy Question
    private ResponseQuestion_P315 dummyQuestion1 = new ResponseQuestion_P315();
    private ResponseQuestion_P315 dummyQuestion2 = new ResponseQuestion_P315();
    private ResponseQuestion_P315 dummyQuestion3 = new ResponseQuestion_P315();
    private ResponseQuestion_P315 dummyQuestion4 = new ResponseQuestion_P315();
    private ResponseQuestion_P315 dummyQuestion5 = new ResponseQuestion_P315();

    //Feedback Label
    private string tutorialText1 = "Drag the correct shape into the slot";
    private string tutorialText2 = "Scrolling the number list to select correct answer and click submit.";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

    //Other
    private Animator childrentParentAnimator;

    public P22_GameManager_315()
    {
        //Constructor
    }

    /// <summary>
    /// Uses Json.NET to map the whole response onto JsonResponse_P315, whose data.questions list
    /// holds the real questions.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P315>(jsonString);
    }

    /// <summary>
    /// Returns the deserialized data block. Calling this before DeserializeObjectFromJson throws,
    /// because questionData is still null.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// The useDummyData flag picks the source: real JSON questions or the dummy list.
    /// SetUpDummyQuestion and SetUpRealQuestion set that flag just before calling here. The index
    /// comes from the base class.
    /// </summary>
    protected ResponseQuestion_P315 GetCurrentQuestion()
    {
        if (useDummyData == false)
        {
            return this.questionData.data.questions[GetCurrentQuestionIndex()];
        }
        else
        {
            return this.dummyQuestionList[GetCurrentQuestionIndex()];
        }
    }

    /// <summary>
    /// One-time setup. It caches components, initializes every layout script, sets the localized
    /// labels, covers the screen and hides buttons and tutorial objects. GenerateDummyQuestions
    /// runs here so the list exists before any tutorial question reads it.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(this.backgroundMusicClip);

        isInteractiveTutorial = false;
        isCorrect = false;

        // The index is reset first, so currentQuestionId takes the reset value.
        ResetCurrentQuestionIndex();
        this.currentQuestionId = this.GetCurrentQuestionIndex();

        // Cached for the drag calls; the dragged object is then hidden until a shape button is
        // pressed.
        this.draggedShapeScript = this.draggedShapeObject.GetComponent<P22_DraggedTriggerScript_315>();

        this.draggedShapeObject.SetActive(false);
        this.diff1ShapeQuestionScript = this.diff1ShapeParent.GetComponent<P22_QuestionScript_315>();
        this.diff2ShapeTopDownRectQuestionScript = this.diff2ShapeTopDownRectParent.GetComponent<P22_QuestionScript_315>();
        this.diff2ShapeTopDownStraightQuestionScript = this.diff2ShapeTopDownStraightParent.GetComponent<P22_QuestionScript_315>();
        this.diff3Shape2Top1RectQuestionScript = this.diff3Shape2Top1RectParent.GetComponent<P22_QuestionScript_315>();
        this.diff3ShapeTopDownRectQuestionScript = this.diff3ShapeTopDownRectParent.GetComponent<P22_QuestionScript_315>();
        this.diff3ShapeTopDownStraightQuestionScript = this.diff3ShapeTopDownStraightParent.GetComponent<P22_QuestionScript_315>();
        this.diff4Shape2Top1Middle1DownQuestionScript = this.diff4Shape2Top1Middle1DownParent.GetComponent<P22_QuestionScript_315>();
        this.diff4Shape2Top2DownQuestionScript = this.diff4Shape2Top2DownParent.GetComponent<P22_QuestionScript_315>();
        this.diff4ShapeTopDownRectQuestionScript = this.diff4ShapeTopDownRectParent.GetComponent<P22_QuestionScript_315>();
        this.diff4ShapeTopDownStraightQuestionScript = this.diff4ShapeTopDownStraightParent.GetComponent<P22_QuestionScript_315>();
        this.diff5Shape2Left1Middle2RightQuestionScript = this.diff5Shape2Left1Middle2RightParent.GetComponent<P22_QuestionScript_315>();
        this.diff5Shape2Left3RightQuestionScript = this.diff5Shape2Left3RightParent.GetComponent<P22_QuestionScript_315>();
        this.diff5Shape2Top1Middle2DownQuestionScript = this.diff5Shape2Top1Middle2DownParent.GetComponent<P22_QuestionScript_315>();
        this.diff5Shape2Top2Middle1DownQuestionScript = this.diff5Shape2Top2Middle1DownParent.GetComponent<P22_QuestionScript_315>();

        // Every layout's data is initialized here, once. Later questions only call SetUpQuestion
        // and ResetQuestion on them.
        this.diff1ShapeQuestionScript.InitializeData();
        this.diff2ShapeTopDownRectQuestionScript.InitializeData();
        this.diff2ShapeTopDownStraightQuestionScript.InitializeData();
        this.diff3Shape2Top1RectQuestionScript.InitializeData();
        this.diff3ShapeTopDownRectQuestionScript.InitializeData();
        this.diff3ShapeTopDownStraightQuestionScript.InitializeData();
        this.diff4Shape2Top1Middle1DownQuestionScript.InitializeData();
        this.diff4Shape2Top2DownQuestionScript.InitializeData();
        this.diff4ShapeTopDownRectQuestionScript.InitializeData();
        this.diff4ShapeTopDownStraightQuestionScript.InitializeData();
        this.diff5Shape2Left1Middle2RightQuestionScript.InitializeData();
        this.diff5Shape2Left3RightQuestionScript.InitializeData();
        this.diff5Shape2Top1Middle2DownQuestionScript.InitializeData();
        this.diff5Shape2Top2Middle1DownQuestionScript.InitializeData();

        // Cached for the "GettingCorrect" and "GettingWrong" reactions in
        // RunAnimationOfSubmittingAnswer; the object stays inactive until a submission needs it.
        this.childrentParentAnimator = this.childrenParent.GetComponent<Animator>();

        this.childrenParent.SetActive(false);
        this.storyLabelClass.text = GameSetting.GetLocalizedString(this.storyTextArray);
        this.continueGameLabelClass.text = GameSetting.GetLocalizedString(this.tutorialCorrectFeedbackString);
        // Full scale and active means the screen starts covered; the initializing coroutines later
        // tween the cover to zero to reveal the question.
        this.blackCoverSpriteObject.transform.localScale = Vector3.one;
        this.blackCoverSpriteObject.SetActive(true);

        // Passing false hides every tutorial object. The buttons are scaled to zero so nothing can
        // be pressed before a question appears.
        OnOffAllInteractiveTutorialObjects(false);
        GenerateDummyQuestions();
        OnOffButtons(false);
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
        // Starting the game goes straight into setting up the first question.
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {

    }

    /// <summary>
    /// The current game status picks tutorial or real setup. Any other status only resets the scene
    /// objects and sets up no layout.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus());
        // This reset must come before setup. It hides all fourteen layouts and clears
        // currentQuestionParent, and setup then assigns and activates exactly one.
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

    protected override void ProceedToGameTutorial()
    {
        Debug.Log("proceed to game tutorial () now");
        // The tutorial opens through a short coroutine that covers the screen before calling
        // InitializeQuestion.
        StartCoroutine(StartInteractiveTutorialAnimation());
    }

    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {
        // Buttons shrink at once so no more shapes or submissions arrive while the feedback plays.
        OnOffButtons(false);
        isCorrect = false;
        // The active layout's script both judges the filled slots and builds the answer string
        // that is later sent with the answer record.
        isCorrect = this.currentQuestionParent.GetComponent<P22_QuestionScript_315>().CheckIsCorrect();
        this.userAnswerString = this.currentQuestionParent.GetComponent<P22_QuestionScript_315>().ReturnUserAnswerString();
        Debug.Log("user answer: " + this.userAnswerString);

        // Real games record and score the answer. The tutorial only gives feedback and lets the
        // player retry.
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
        // No extra transition is played: the next question goes through the same reset, setup and
        // reveal as the first.
        InitializeQuestion();
    }

    /// <summary>
    /// Creates a new list on each call, but fills it with the same five field instances, so a
    /// repeated call rewrites those objects with identical values.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P315>();

        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question = "Cone";

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        // Contains one cuboid, so SetUpDifficulty2 always chooses the TopDownRect layout for this
        // question.
        dummyQuestion2.question = "Cuboid, Cylinder";

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question = "Cuboid, Cube, Cone";

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "Cube, Cube, Cone, Cone";

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        // Contains no cuboid, so SetUpDifficulty5 picks one of its three zero-cuboid layouts at
        // random.
        dummyQuestion5.question = "Cylinder, Cube, Cube, Cone, Cylinder";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    /// <summary>
    /// Runs every frame. It moves the dragged shape to the pointer and shows or hides the question
    /// layout depending on whether the pause panel is open.
    /// </summary>
    private void Update()
    {
        if (this.isDraggingShape)
        {
            draggedShapeObject.SetActive(true);
            // Converts the pointer position to world space through the NGUI UI camera, so the
            // dragged object follows the pointer in that camera's space.
            this.mousePosition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            draggedShapeObject.transform.position = this.mousePosition;

        }
        
        // A pause panel scaled above 0.2 on x counts as open. The 3D question is then hidden
        // behind the purple cover, and it comes back on the first frame the panel is smaller.
        if(pauseMenuPanel.transform.localScale.x > 0.2f)
        {
            if (this.currentQuestionParent != null)
            {
                this.currentQuestionParent.SetActive(false);
                this.purpleCoverObject.SetActive(true);
            }
        }
        else
        {
            if (this.currentQuestionParent != null)
            {
                // This runs every unpaused frame, so any layout assigned to currentQuestionParent
                // is kept active even while its scale is tweened to zero.
                this.currentQuestionParent.SetActive(true);
                this.purpleCoverObject.SetActive(false);
            }
            
        }
    }

    /// <summary>
    /// Acts only while tutorial step 0 is showing. It switches to step 1, removes the tap catcher
    /// and turns the shape buttons on.
    /// </summary>
    public void OnClickTapAnywhereContainer()
    {
        if (tutorialStepObjectList[0].activeSelf == true)
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            tapAnywhereContainer.SetActive(false);
            OnOffButtons(true);
        }
    }

    /// <summary>
    /// Leaves the tutorial for the real game. Tutorial objects are hidden first, then the base
    /// StartGame is called.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        isInteractiveTutorial = false;
        OnOffAllInteractiveTutorialObjects(false);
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
    /// The shape type comes from the P22_SlotColliderScript_315 on the pressed button. Setting
    /// isDraggingShape makes Update show the dragged object and move it from the next frame on.
    /// </summary>
    public void OnPressShapeButton(GameObject in_buttonObject)
    {
        this.draggedShapeType = in_buttonObject.GetComponent<P22_SlotColliderScript_315>().answerShapeType;

        this.draggedShapeScript.SetUpDraggedObject(this.draggedShapeType);
        Debug.Log("dragging shape: " + this.draggedShapeType);
        this.sfxAudioSource.PlayOneShot(draggingShapeAudio);
        this.isDraggingShape = true;
    }

    public void OnReleaseOption()
    {
        // A shape is placed only if the dragged trigger is touching a slot at release. The drag
        // state below is cleared either way, so a drop outside any slot simply discards the shape.
        if (this.draggedShapeScript.collidedObject != null)
        {
            this.draggedShapeScript.FillShapeIntoSlot(this.draggedShapeType);
            this.sfxAudioSource.PlayOneShot(putShapeAudio);
        }
        this.draggedShapeType = ShapeType.NONE;
        this.isDraggingShape = false;
        this.draggedShapeObject.SetActive(false);
    }

    public void OnClickButtonToOffShapeButtons()
    {
        OnOffButtons(false);

    }

    public void OnClickButtonToOnShapeButtons()
    {
        OnOffButtons(true);
    }

    /// <summary>
    /// The flag must be set before GetCurrentQuestion, because that flag decides which list the
    /// question is read from.
    /// </summary>
    private void SetUpDummyQuestion()
    {
        this.useDummyData = true;
        this.currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    private void SetUpRealQuestion()
    {
        this.useDummyData = false;
        this.currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    /// <summary>
    /// Dispatches on the difficulty string "1" to "5". Any other value only logs, and
    /// currentQuestionParent keeps the null set by ResetObjectsBeforeQuestion.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        Debug.Log("set up question detail for :" + this.currentQuestionClass.question);

        switch (this.currentQuestionClass.difficulty)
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
                Debug.Log("error in set up question: " + this.currentQuestionClass.difficulty);
                break;
        }

        // The chosen layout is activated at zero scale, so it exists but stays invisible until a
        // coroutine calls PutQuestionInScreen on it.
        this.currentQuestionParent.transform.localScale = Vector3.zero;
        this.currentQuestionParent.SetActive(true);

    }

    /// <summary>
    /// Removes every space, not only leading ones, and returns a new array. For example, "Cuboid,
    /// Cylinder" split on ',' gives ["Cuboid", " Cylinder"], which becomes ["Cuboid", "Cylinder"].
    /// </summary>
    private string[] RemoveBlankSpace (string[] in_questionStringArray)
    {
        string[] temp = new string[in_questionStringArray.Length];
        for (int i = 0; i < in_questionStringArray.Length; i++)
        {
            temp[i] = in_questionStringArray[i].Replace(" ",string.Empty);
        }

        return temp;
    }

    /// <summary>
    /// Counts exact, case-sensitive matches. Entries must already have their spaces removed, or "
    /// Cuboid" would not count.
    /// </summary>
    private int CheckTotalCuboid(string[] in_questionStringArray)
    {
        int tempTotal = 0;

        for (int i = 0; i < in_questionStringArray.Length; i ++)
        {
            if(in_questionStringArray[i] == "Cuboid")
            {
                tempTotal++;
            }
        }

        return tempTotal;
    }

    private int CheckTotalCone(string[] in_questionStringArray)
    {
        int tempTotal = 0;

        for (int i = 0; i < in_questionStringArray.Length; i++)
        {
            if (in_questionStringArray[i] == "Cone")
            {
                tempTotal++;
            }
        }

        return tempTotal;
    }

    /// <summary>
    /// Difficulty 1 has a single shape, so the whole question string is passed as one entry without
    /// splitting.
    /// </summary>
    private void SetUpDifficulty1()
    {
        string[] questionStringArray = { this.currentQuestionClass.question };
        this.diff1ShapeQuestionScript.SetUpQuestion(questionStringArray);
        this.currentQuestionParent = this.diff1ShapeParent;
        Debug.Log("set up diff 1");
    }

    /// <summary>
    /// Two shapes: with no cuboid, the straight top-down layout is used; with one or more cuboids,
    /// the rectangular layout is used.
    /// </summary>
    private void SetUpDifficulty2()
    {
        string[] tempQuestion = this.currentQuestionClass.question.Split(',');
        string[] questionStringArray = RemoveBlankSpace(tempQuestion);

        this.totalCuboid = CheckTotalCuboid(questionStringArray);

        if (this.totalCuboid == 0)
        {
            this.diff2ShapeTopDownStraightQuestionScript.SetUpQuestion(questionStringArray);
            this.currentQuestionParent = this.diff2ShapeTopDownStraightParent;
        }
        else
        {
            this.diff2ShapeTopDownRectQuestionScript.SetUpQuestion(questionStringArray);
            this.currentQuestionParent = this.diff2ShapeTopDownRectParent;
        }


        Debug.Log("set up diff 2 with totalCuboid: " + this.totalCuboid);
    }

    /// <summary>
    /// More than one cone forces the 2Top1Rect layout. Otherwise one of three layouts is picked,
    /// since Random.Range(0, 3) on ints returns 0, 1 or 2. For example, "Cuboid, Cube, Cone" has
    /// one cone, so it takes the random branch.
    /// </summary>
    private void SetUpDifficulty3()
    {
        string[] tempQuestion = this.currentQuestionClass.question.Split(',');
        string[] questionStringArray = RemoveBlankSpace(tempQuestion);

        this.totalCone = CheckTotalCone(questionStringArray);

        if (this.totalCone > 1)
        {
            this.diff3Shape2Top1RectQuestionScript.SetUpQuestion(questionStringArray);
            this.currentQuestionParent = this.diff3Shape2Top1RectParent;
        } 
        else
        {
            int random = UnityEngine.Random.Range(0, 3);
            switch(random)
            {
                case 0: this.diff3Shape2Top1RectQuestionScript.SetUpQuestion(questionStringArray); this.currentQuestionParent = this.diff3Shape2Top1RectParent; break ;
                case 1: this.diff3ShapeTopDownRectQuestionScript.SetUpQuestion(questionStringArray); this.currentQuestionParent = this.diff3ShapeTopDownRectParent; break;
                case 2: this.diff3ShapeTopDownStraightQuestionScript.SetUpQuestion(questionStringArray); this.currentQuestionParent = this.diff3ShapeTopDownStraightParent; break ;
            }
        }

        Debug.Log("set up diff 3 with total cone: " + this.totalCone);
    }

    /// <summary>
    /// Four shapes: the cuboid count, then whether there is more than one cone, decide which
    /// layouts are allowed. For example, "Cube, Cube, Cone, Cone" has 0 cuboids and 2 cones, so
    /// Random.Range(0, 2) picks 2Top1Middle1Down or 2Top2Down. A count of three or more cuboids
    /// matches no branch, and no layout is set up.
    /// </summary>
    private void SetUpDifficulty4()
    {
        string[] tempQuestion = this.currentQuestionClass.question.Split(',');
        string[] questionStringArray = RemoveBlankSpace(tempQuestion);

        this.totalCuboid = CheckTotalCuboid(questionStringArray);
        this.totalCone = CheckTotalCone(questionStringArray);

        if(this.totalCuboid == 0)
        {
            if (this.totalCone > 1)
            {
                int random = Random.Range(0, 2);
                switch (random)
                {
                    case 0: this.diff4Shape2Top1Middle1DownQuestionScript.SetUpQuestion(questionStringArray); this.currentQuestionParent = this.diff4Shape2Top1Middle1DownParent; break;
                    case 1: this.diff4Shape2Top2DownQuestionScript.SetUpQuestion(questionStringArray); this.currentQuestionParent= this.diff4Shape2Top2DownParent; break;
                }
            }
            else
            {
                int random = Random.Range(0, 3);
                switch (random)
                {
                    case 0: this.diff4Shape2Top1Middle1DownQuestionScript.SetUpQuestion(questionStringArray); this.currentQuestionParent = this.diff4Shape2Top1Middle1DownParent; break;
                    case 1: this.diff4Shape2Top2DownQuestionScript.SetUpQuestion(questionStringArray); this.currentQuestionParent = this.diff4Shape2Top2DownParent; break;
                    case 2: this.diff4ShapeTopDownStraightQuestionScript.SetUpQuestion(questionStringArray); this.currentQuestionParent = this.diff4ShapeTopDownStraightParent; break;
                }
            }
        }
        else if(this.totalCuboid == 1)
        {
            // With one cuboid and several cones, only the 2Top1Middle1Down layout is used.
            if(this.totalCone > 1)
            {
                this.diff4Shape2Top1Middle1DownQuestionScript.SetUpQuestion(questionStringArray); this.currentQuestionParent = this.diff4Shape2Top1Middle1DownParent;
            }
            else
            {
                int random = Random.Range(0, 3);
                switch (random)
                {
                    case 0: this.diff4Shape2Top1Middle1DownQuestionScript.SetUpQuestion(questionStringArray); this.currentQuestionParent = this.diff4Shape2Top1Middle1DownParent;  break;
                    case 1: this.diff4ShapeTopDownRectQuestionScript.SetUpQuestion(questionStringArray); this.currentQuestionParent = this.diff4ShapeTopDownRectParent; break;
                    case 2: this.diff4ShapeTopDownStraightQuestionScript.SetUpQuestion(questionStringArray); this.currentQuestionParent = this.diff4ShapeTopDownStraightParent; break;
                }
            }
        }
        else if(this.totalCuboid == 2)
        {
            // With two cuboids, 2Top1Middle1Down is the only choice when there are several cones;
            // otherwise the straight top-down layout is also possible.
            if (this.totalCone > 1)
            {
                this.diff4Shape2Top1Middle1DownQuestionScript.SetUpQuestion(questionStringArray); this.currentQuestionParent = this.diff4Shape2Top1Middle1DownParent;
            }
            else
            {
                int random = Random.Range(0, 2);
                switch (random)
                {
                    case 0: this.diff4Shape2Top1Middle1DownQuestionScript.SetUpQuestion(questionStringArray); this.currentQuestionParent = this.diff4Shape2Top1Middle1DownParent; break;
                    case 1: this.diff4ShapeTopDownStraightQuestionScript.SetUpQuestion(questionStringArray); this.currentQuestionParent = this.diff4ShapeTopDownStraightParent; break;
                }
            }
        }

        Debug.Log("set up diff 4 with totalCone: " + this.totalCone + ", totalCuboid; " + this.totalCuboid);
    }

    /// <summary>
    /// Five shapes. No cuboid gives a random pick of three layouts. Exactly one cuboid chooses a
    /// layout by the cuboid's position. Two cuboids always use 2Left3Right. Three or more cuboids
    /// set up nothing.
    /// </summary>
    private void SetUpDifficulty5()
    {
        string[] tempQuestion = this.currentQuestionClass.question.Split(',');
        string[] questionStringArray = RemoveBlankSpace(tempQuestion);

        this.totalCuboid = CheckTotalCuboid(questionStringArray);
        this.totalCone = CheckTotalCone(questionStringArray);

        if(this.totalCuboid == 0)
        {
            int random = Random.Range(0, 3);
            switch (random)
            {
                case 0: this.diff5Shape2Left1Middle2RightQuestionScript.SetUpQuestion(questionStringArray); this.currentQuestionParent = this.diff5Shape2Left1Middle2RightParent; break;
                case 1: this.diff5Shape2Top1Middle2DownQuestionScript.SetUpQuestion(questionStringArray); this.currentQuestionParent = this.diff5Shape2Top1Middle2DownParent; break;
                case 2: this.diff5Shape2Top2Middle1DownQuestionScript.SetUpQuestion(questionStringArray); this.currentQuestionParent = this.diff5Shape2Top2Middle1DownParent; break;
            }
        }
        else if(this.totalCuboid == 1)
        {
            // Reads indexes 2 and 4, so the question must have at least five entries here. A
            // single cuboid at index 0, 1 or 3 only logs, and no layout is chosen.
            if(questionStringArray[2] == "Cuboid")
            {
                this.diff5Shape2Top1Middle2DownQuestionScript.SetUpQuestion(questionStringArray); this.currentQuestionParent = this.diff5Shape2Top1Middle2DownParent;
            }
            else if(questionStringArray[4] == "Cuboid")
            {
                this.diff5Shape2Top2Middle1DownQuestionScript.SetUpQuestion(questionStringArray); this.currentQuestionParent = this.diff5Shape2Top2Middle1DownParent;
            }
            else
            {
                Debug.Log("error in set up question 1 cuboid");
            }
        }
        else if(this.totalCuboid == 2)
        {
            this.diff5Shape2Left3RightQuestionScript.SetUpQuestion(questionStringArray); this.currentQuestionParent = this.diff5Shape2Left3RightParent;
        }

        Debug.Log("set up diff 5 with totalCone: " + this.totalCone + ", totalCuboid; " + this.totalCuboid);
    }

    /// <summary>
    /// Hides all fourteen layouts so that only the one chosen for the next question is shown.
    /// </summary>
    private void OffAllQuestionParent()
    {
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

    /// <summary>
    /// Clears per-question state before setup. The hologram gets a y scale of 0 so the
    /// real-question coroutine can bounce it up to full size, and the cover goes back to full so
    /// the reveal can replay.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        this.userAnswerString = string.Empty;
        this.generatedQuestionString = string.Empty;
        OffAllQuestionParent();

        this.currentQuestionParent = null;
        this.totalCone = 0;
        this.totalCuboid = 0;
        this.hologramSpriteObject.transform.localScale = new Vector3(1, 0, 1);
        this.blackCoverSpriteObject.transform.localScale = Vector3.one;
        this.blackCoverSpriteObject.SetActive(true);
        this.draggedShapeObject.SetActive(false);
        this.shape3dCamera.SetActive(false);
        this.correctParticle.SetActive(false);
        this.wrongParticle.SetActive(false);
    }

    /// <summary>
    /// Used by the reset button. It clears the player's placed shapes through the active layout's
    /// script; no other question state changes.
    /// </summary>
    private void ResetQuestion()
    {
        this.currentQuestionParent.GetComponent<P22_QuestionScript_315>().ResetQuestion();
        this.totalCone = 0;
        this.totalCuboid = 0;
    }

    /// <summary>
    /// The tutorial retry also clears the answer string and turns the buttons back on, because
    /// OnAnswerSubmitted shrank them.
    /// </summary>
    private void ResetQuestionForTutorial()
    {
        this.userAnswerString = string.Empty;
        this.currentQuestionParent.GetComponent<P22_QuestionScript_315>().ResetQuestion();
        this.totalCone = 0;
        this.totalCuboid = 0;
        OnOffButtons(true);
    }

    /// <summary>
    /// Uses NGUI TweenScale over 0.1 seconds on all five buttons: full scale shows them and zero
    /// scale hides them.
    /// </summary>
    private void OnOffButtons(bool in_isOn)
    {
        if(in_isOn)
        {
            TweenScale.Begin(this.submitButtonObject, 0.1f, Vector3.one);
            TweenScale.Begin(this.coneButtonObject, 0.1f, Vector3.one);
            TweenScale.Begin(this.cubeButtonObject, 0.1f, Vector3.one);
            TweenScale.Begin(this.cuboidButtonObject, 0.1f, Vector3.one);
            TweenScale.Begin(this.cylinderButtonObject, 0.1f, Vector3.one);
        }
        else
        {
            TweenScale.Begin(this.submitButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(this.coneButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(this.cubeButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(this.cuboidButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(this.cylinderButtonObject, 0.1f, Vector3.zero);
        }
    }


    /// <summary>
    /// Acts only when passed false, so passing true does nothing.
    /// RunAnimationOfInitializingTutorialQuestion therefore activates each tutorial object itself.
    /// </summary>
    private void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
    {
        if (in_isOnOff == false)
        {
            tutorialMainParent.SetActive(in_isOnOff);
            this.tapAnywhereContainer.SetActive(in_isOnOff);

            foreach (GameObject tutorialStep in tutorialStepObjectList)
            {
                tutorialStep.SetActive(in_isOnOff);
            }

            foreach (GameObject highlightObject in highlightObjectList)
            {
                highlightObject.SetActive(in_isOnOff);
            }
        }
    }

    IEnumerator StartInteractiveTutorialAnimation()
    {
        isInteractiveTutorial = true;
        blackCoverSpriteObject.SetActive(true);
        // The short wait lets the cover appear before InitializeQuestion chooses the tutorial or
        // real branch by the current game status.
        yield return new WaitForSeconds(0.1f);
        InitializeQuestion();
    }

    /// <summary>
    /// Reveal timeline: wait 0.2s, shrink the cover over 0.3s, wait 0.5s, show the 3D camera and
    /// the question, wait 0.5s, then show tutorial step 0, its highlights and the buttons.
    /// </summary>
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");

        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(this.blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));

        yield return new WaitForSeconds(0.5f);
        this.shape3dCamera.SetActive(true);
        this.currentQuestionParent.GetComponent<P22_QuestionScript_315>().PutQuestionInScreen();

        yield return new WaitForSeconds(0.5f);
        OnOffAllInteractiveTutorialObjects(true);
        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);

        foreach (GameObject obj in highlightObjectList)
        {
            obj.SetActive(true);
        }

        OnOffButtons(true);
    }

    /// <summary>
    /// Correct: plays the particle, shrinks the layout, then after 1.5s switches to step 1, where
    /// the continue label was set in OnStart. Wrong: shows the retry text, waits 1s, clears the
    /// slots, and restores the instruction 1s later. No answer is recorded in either case.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        if (isCorrect)
        {
            this.correctParticle.SetActive(true);
            this.correctParticle.GetComponent<ParticleSystem>().Play();
            TweenScale.Begin(this.currentQuestionParent, 0.2f, Vector3.zero);
            yield return new WaitForSeconds(1.5f);

            this.tutorialStepObjectList[0].SetActive(false);
            this.tutorialStepObjectList[1].SetActive(true);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            this.tutorial1Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
            yield return new WaitForSeconds(1);
            ResetQuestionForTutorial();
            yield return new WaitForSeconds(1);
            this.tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        }
    }

    /// <summary>
    /// Real-question reveal: the cover shrinks, the hologram bounces in, then the layout appears
    /// with a sound. The buttons come on after about 2.2s of waits in total.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(this.blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);

        TweenScale tweenScale = TweenScale.Begin(this.hologramSpriteObject, 0.5f, new Vector3(1, 1, 1));
        tweenScale.method = UITweener.Method.BounceIn;
        yield return new WaitForSeconds(1.0f);
        this.shape3dCamera.SetActive(true);

        this.currentQuestionParent.GetComponent<P22_QuestionScript_315>().PutQuestionInScreen();
        this.sfxAudioSource.PlayOneShot(this.shapeOnScreenAudio);
        yield return new WaitForSeconds(0.5f);
        OnOffButtons(true);
    }

    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + this.userAnswerString);

        // Filled in during the coroutine: correct is "1" or "0", then the question id and answer
        // string are added before it joins the answer list.
        GameManager_ZapZapMath.JsonAnswer userAnswer = new GameManager_ZapZapMath.JsonAnswer();

        yield return new WaitForSeconds(0.5f);

        if (this.isCorrect)
        {
            //Correct
            this.correctParticle.SetActive(true);
            this.correctParticle.GetComponent<ParticleSystem>().Play();
            TweenScale.Begin(this.currentQuestionParent, 0.2f, Vector3.zero);
            this.sfxAudioSource.PlayOneShot(this.correctShapeAudio);

            yield return new WaitForSeconds(0.5f);
            this.childrenParent.SetActive(true);
            this.childrentParentAnimator.Play("GettingCorrect", -1, 0f);
            this.sfxAudioSource.PlayOneShot(this.happyAudio);
            yield return new WaitForSeconds(1.5f);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);

            // The correct count is raised here, before the score is computed below, so the score
            // includes this answer.
            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
            IncreaseUserCorrectCount();  
            userAnswer.correct = "1";
        }
        else
        {
            //Wrong
            this.wrongParticle.SetActive(true);
            this.wrongParticle.GetComponent<ParticleSystem>().Play();
            // On a wrong answer, the layout shows the expected shapes for 2s before it is shrunk
            // away.
            this.currentQuestionParent.GetComponent<P22_QuestionScript_315>().ShowCorrectShape();
            this.sfxAudioSource.PlayOneShot(this.wrongShapeAudio);

            yield return new WaitForSeconds(2);
            TweenScale.Begin(this.currentQuestionParent, 0.2f, Vector3.zero);
            yield return new WaitForSeconds(0.5f);
            this.childrenParent.SetActive(true);
            this.childrentParentAnimator.Play("GettingWrong", -1, 0f);
            this.sfxAudioSource.PlayOneShot(this.booAudio);
            yield return new WaitForSeconds(1.5f);


            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
            ShowWrong();
            yield return new WaitForSeconds(1.5f);

            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);
            userAnswer.correct = "0";
            TweenScale.Begin(this.currentQuestionParent, 0.2f, Vector3.zero);
        }
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(this.blackCoverSpriteObject, 0.5f, new Vector3(1, 1, 1));

        userAnswer.question_id = this.currentQuestionClass.id;
        userAnswer.answer = this.userAnswerString;
        AddUserAnswerIntoList(userAnswer);

        // Each correct answer is worth 1000 points. For example, three correct answers give the
        // score string "3000".
        SetUserScore((GetUserCorrectCount() * 1000).ToString());

        yield return new WaitForSeconds(1.0f);

        // In accuracy mode a wrong answer ends the game and resets the correct count after the score
        // has been saved. Other game types go on to the next question.
        if (this.isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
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
        yield return null;
    }

    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }

    /// <summary>
    /// Json.NET target for the whole response; its data property receives the question block.
    /// </summary>
    public class JsonResponse_P315 : GameManager_ZapZapMath.JsonResponse
    {
        public ResponseData_P315 data { get; set; }

        public JsonResponse_P315()
        {
            //Constructor
        }
    }

    public class ResponseData_P315 : GameManager_ZapZapMath.ResponseData
    {
        /// <summary>
        /// The real question list, indexed by GetCurrentQuestion with the base class's current
        /// question index.
        /// </summary>
        public List<ResponseQuestion_P315> questions { get; set; }

        public ResponseData_P315()
        {
            //Constructor
        }
    }

    /// <summary>
    /// Adds no members. The id, difficulty and question fields read by this manager come from the
    /// base ResponseQuestion.
    /// </summary>
    public class ResponseQuestion_P315 : GameManager_ZapZapMath.ResponseQuestion
    {
        public ResponseQuestion_P315()
        {
            //Constructor
        }
    }
}
