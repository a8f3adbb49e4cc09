/*
 * Runs a drag-and-drop multiplication grid round in which a question such as "14x14" and two split
 * points become a two-by-two grid, and each cell must receive the product of its row part and its
 * column part. OnStart caches the tray position and the area size and builds the practice
 * questions. InitializeQuestion then resets the scene, takes a practice or served question
 * depending on the game status, lays out the grid in SetUpDetail and starts an intro coroutine.
 * Each drop comes through PlacingOption, which stores the value for its cell and submits by itself
 * once all four cells are filled. OnAnswerSubmitted compares the values and hands off to the
 * tutorial or the scored submit coroutine; the scored one records the answer and then moves to the
 * next question or ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Takes the question flow (status, question index, scoring, answer list) from
/// GameManager_ZapZapMath and fills in its hooks for this grid game.
/// </summary>
public class P53_GameManager_259 : GameManager_ZapZapMath
{
    // INHERITANCE
    public class JsonResponse_P259 : JsonResponse
    {
        /// <summary>
        /// Typed to the subclass so that deserializing reads the two extra split parameters of each
        /// question.
        /// </summary>
        public ResponseData_P259 data { get; set; }
    }

    public class ResponseData_P259 : ResponseData
    {
        public List<ResponseQuestion_P259> questions { get; set; }
    }

    public class ResponseQuestion_P259 : ResponseQuestion
    {
        /// <summary>
        /// Numeric string parsed in SetUpDetail as the first part of the left factor; the left
        /// factor minus this value gives the second part, for example 14 and "10" give 10 and 4.
        /// </summary>
        public string question_param_1;
        /// <summary>
        /// Numeric string parsed in SetUpDetail as the first part of the right factor, split the
        /// same way as question_param_1.
        /// </summary>
        public string question_param_2;
    }

    // main data
    JsonResponse_P259 questionData;
    /// <summary>
    /// Read by GetCurrentQuestion only while useDummyData is true; GenerateDummyQuestions fills it
    /// with five entries.
    /// </summary>
    List<ResponseQuestion_P259> dummyQuestionList;

    // tutorial
    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;
    

    /// <summary>
    /// Indexed as 0 for the plates step, 1 for the drag step and 2 for the step shown after a
    /// correct tutorial answer, so it needs at least three entries.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    /// <summary>
    /// These English strings are passed to GameSetting.GetLocalizedString as keys each time they
    /// are shown.
    /// </summary>
    string tutorialText1 = "Look at the question plates.";
    string tutorialText2 = "Drag and drop correct values into correct slots.";
    string tutorialWrongFeedbackString = "That's not right. Try again.";
    int tutorialIndex = 0;

    public bool isInteractiveTutorial;

    /// <summary>
    /// Set in OnAnswerSubmitted before a submit coroutine starts, and read by that coroutine after
    /// it yields.
    /// </summary>
    public bool isCorrect;
    public int currentQuestionId;
    public GameObject pauseMenuPanel;
    public GameObject submitButtonObject;
    public GameObject questionLabel1Object;
    public GameObject questionLabel2Object;
    public GameObject questionValueLabel1Object;
    public GameObject questionValueLabel2Object;
    public GameObject questionValueLabel3Object;
    public GameObject questionValueLabel4Object;
    public GameObject backgroundPanel;
	public GameObject nonAnimatedDoorSpriteObject;
    public GameObject closedDoorSpriteObject;
    public GameObject openedDoorSpriteObject;
    public GameObject traySpriteObject;
    public GameObject blackCoverSpriteObject;
    public GameObject questionPanelObjectsParent;
    public GameObject instructionPanelObject;

    // question area
    public GameObject spaceAreaContainer;
    public GameObject xLineSpriteObject;
    public GameObject yLineSpriteObject;
    /// <summary>
    /// Every four-element array here uses the same cell order as the slot flags and answers: 0
    /// top-left, 1 top-right, 2 bottom-left, 3 bottom-right.
    /// </summary>
    public GameObject[] slotIndicatorObjectArray = new GameObject[4];
    public GameObject[] slotObjectArray = new GameObject[4];
    public GameObject[] slotLabelObjectArray = new GameObject[4];
    public GameObject draggedObject;
    // for drag and drop
    GameObject slot1OptionObject;
    GameObject slot2OptionObject;
    GameObject slot3OptionObject;
    GameObject slot4OptionObject;

    // option
    public GameObject[] optionObjectArray = new GameObject[6];
    public GameObject[] initialPositionObjectArray = new GameObject[6];
    public GameObject[] colliderObjectArray = new GameObject[4];

    // question values
    public int questionValue1;
    public int questionValue2;
    public int questionValue3;
    public int questionValue4;
    /// <summary>
    /// Expected value per cell: answerValue1 is top-left (1x3), answerValue2 top-right (2x3),
    /// answerValue3 bottom-left (1x4) and answerValue4 bottom-right (2x4).
    /// </summary>
    public int answerValue1;
    public int answerValue2;
    public int answerValue3;
    public int answerValue4;
    /// <summary>
    /// Local x of the vertical divider and local y of the horizontal divider inside
    /// spaceAreaContainer, both set in SetUpDetail.
    /// </summary>
    public float xLinePosX;
    public float yLinePosY;
    public string userAnswerString;

    // generated question
    ResponseQuestion_P259 currentQuestionClass = new ResponseQuestion_P259();
    // dummy question
    ResponseQuestion_P259 dummyQuestion1 = new ResponseQuestion_P259();
    ResponseQuestion_P259 dummyQuestion2 = new ResponseQuestion_P259();
    ResponseQuestion_P259 dummyQuestion3 = new ResponseQuestion_P259();
    ResponseQuestion_P259 dummyQuestion4 = new ResponseQuestion_P259();
    ResponseQuestion_P259 dummyQuestion5 = new ResponseQuestion_P259();

    /// <summary>
    /// The isOccupiedSlot flags say whether a cell holds a value; PlacingOption submits when all
    /// four are true, and both reset methods clear them.
    /// </summary>
    public bool isDraggingOption;
    public bool isOccupiedSlot1;
    public bool isOccupiedSlot2;
    public bool isOccupiedSlot3;
    public bool isOccupiedSlot4;
    /// <summary>
    /// Replaced by a six-element permutation in RandomizeOptionArrangement, which
    /// ResetObjectsBeforeQuestion calls before SetUpDetail reads it.
    /// </summary>
    public int[] randomArrangementArray = new int[3];

    public GameObject gameParentPanel;
    public GameObject beatingSpriteObject;
    public GameObject nonBeatingSpritesParent;
    public GameObject leftEyeSpriteObject;
    public GameObject rightEyeSpriteObject;

    public AudioClip beatingAudio;
    public AudioClip breakDownAudio;
    public AudioClip doorOpenCloseAudio;
    public AudioClip optionInputAudio;
    public AudioClip robotActivatedAudio;

    public GameObject brokeDownParticle;
    public AudioSource sfxAudioSource;
    public AudioSource loopAudioSource;

    /// <summary>
    /// Captured once in OnStart before the tray is first moved; the tray is later parked at x =
    /// -3000 and tweened back to this position.
    /// </summary>
    Vector3 initialTrayPosition;

    /// <summary>
    /// Read once in OnStart from the container's UIWidget, so later size changes of the container
    /// do not affect the layout.
    /// </summary>
    int areaWidth;
    int areaHeight;
    /// <summary>
    /// Pixel sizes of the grid columns and rows, computed in SetUpDetail and reused by
    /// PlacingOption to size each cell label.
    /// </summary>
    int leftSlotWidth;
    int rightSlotWidth;
    int topSlotHeight;
    int bottomSlotHeight;

    /// <summary>
    /// Overwritten on every drop and not cleared by either reset method, so they describe the
    /// current question only after each cell has been filled again.
    /// </summary>
    int userSlot1Answer;
    int userSlot2Answer;
    int userSlot3Answer;
    int userSlot4Answer;

    P53_OptionScript draggedObjectOptionScript;
    
    #region Abstract Methods
    /// <summary>
    /// Deserializes into the subclass so the questions keep their split parameters.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P259>(jsonString);
    }

    /// <summary>
    /// Hands the data to the base class as the base type.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Chooses the source with useDummyData, which the SetUp methods set just before calling this;
    /// the practice list holds five questions, indexed by the base class's current question index.
    /// </summary>
    protected ResponseQuestion_P259 GetCurrentQuestion()
    {
        if (!useDummyData)
        {
            return questionData.data.questions[GetCurrentQuestionIndex()];
        }
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// Runs the one-time setup; the tray position and area size must be cached here before any
    /// question layout reads them.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isInteractiveTutorial = false;

        isCorrect = false;

        // setup
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        // Colliders stay off so that nothing can be dropped before an intro coroutine has laid out
        // and shown a question.
        OnOffColliders(false);
        OffAllInteractiveTutorialObjects();

        initialTrayPosition = traySpriteObject.transform.localPosition;
        areaWidth = spaceAreaContainer.GetComponent<UIWidget>().width;
        areaHeight = spaceAreaContainer.GetComponent<UIWidget>().height;

        // Builds the practice questions that SetUpDummyQuestion reads during the tutorial.
        GenerateDummyQuestions();

        Debug.Log("on start() now");
    }

    protected override void SetUpGame()
    {
        // currently this manager doesn't need this
    }

    protected override void OnJsonDataDeserialized()
    {
        // currently this manager doesn't need this
    }

    /// <summary>
    /// Lays out and animates the first scored question.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }

    protected override void InitializeQuestion()
    {
        // Resetting comes first so that the previous question's slots, flags and robot state are
        // cleared; with a status other than tutorial or started, only the reset runs.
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
    /// Hides every option so that nothing more can be dragged while the result animates, then
    /// records the answer as "a, b, c, d" in cell order.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        OnOffAllOptions(false);
        isCorrect = false;

        userAnswerString = userSlot1Answer.ToString() + ", " + userSlot2Answer.ToString() + ", " + userSlot3Answer.ToString() + ", " + userSlot4Answer.ToString();
        Debug.Log("check user answer: " + userAnswerString);

        // check user answer
        if (userSlot1Answer == answerValue1 &&
            userSlot2Answer == answerValue2 &&
            userSlot3Answer == answerValue3 &&
            userSlot4Answer == answerValue4)
        {
            // Values are compared per cell, and the same number may be expected in two cells: for
            // "14x14" split 10 and 10 the answers are 100, 40, 40 and 16, so either 40 option
            // passes in the top-right or bottom-left cell.
            isCorrect = true;
        }

        // The same check feeds two coroutines; only the scored one records the answer and changes
        // the score.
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
    /// InitializeQuestion reads the game status again, so it decides whether a practice or a served
    /// question comes next.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    #endregion Abstract Methods

    #region Dummy Data
    protected override void GenerateDummyQuestions()
    {
        // Five fixed practice questions whose split points are the tens part of each factor, for
        // example "25x19" with 20 and 10 gives the parts 20 and 5 and the parts 10 and 9.
        dummyQuestionList = new List<ResponseQuestion_P259>();

        dummyQuestion1.id = "1";
        dummyQuestion1.question = "14x14";
        dummyQuestion1.question_param_1 = "10";
        dummyQuestion1.question_param_2 = "10";
        dummyQuestion1.difficulty = "1";

        dummyQuestion2.id = "2";
        dummyQuestion2.question = "13x18";
        dummyQuestion2.question_param_1 = "10";
        dummyQuestion2.question_param_2 = "10";
        dummyQuestion2.difficulty = "1";

        dummyQuestion3.id = "3";
        dummyQuestion3.question = "25x19";
        dummyQuestion3.question_param_1 = "20";
        dummyQuestion3.question_param_2 = "10";
        dummyQuestion3.difficulty = "1";

        dummyQuestion4.id = "4";
        dummyQuestion4.question = "37x15";
        dummyQuestion4.question_param_1 = "30";
        dummyQuestion4.question_param_2 = "10";
        dummyQuestion4.difficulty = "1";

        dummyQuestion5.id = "5";
        dummyQuestion5.question = "39x39";
        dummyQuestion5.question_param_1 = "30";
        dummyQuestion5.question_param_2 = "30";
        dummyQuestion5.difficulty = "1";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }
    #endregion Dummy Data

    // INSTANCE METHOD
    void Update()
    {
        // While the pause menu is scaled up past 0.2, the breakdown particle is hidden every
        // frame.
        if (pauseMenuPanel.transform.localScale.x > 0.2f)
        {
            brokeDownParticle.SetActive(false);
        }
    }

    // LISTENER METHOD
    public void OnClickContinueGameButton()
    {
        // Clears the tutorial overlay and its flag before handing over to StartGame through
        // ProceedToPlayingGame.
        OffAllInteractiveTutorialObjects();
        isInteractiveTutorial = false;
        ProceedToPlayingGame();
    }

    public void OnClickTapAnywhereContainer()
    {
        // Acts only while step 0 is visible, so any further taps do nothing; this is the point
        // where the tutorial first shows the options and the tray.
        if (tutorialStepObjectList[0].activeSelf)
        {
            PutOptionsInScreen();
            OnOffAllOptions(true);
            OnOffColliders(true);
            traySpriteObject.SetActive(true);
            // TweenPosition.Begin(object, tween duration, position): TweenPosition is built-in function in NGUI
            TweenPosition.Begin(traySpriteObject, 0.5f, initialTrayPosition);
            // Turns step 0 into step 1, shows the drag instruction and hides the tap target so
            // that drops can begin.
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            tapAnywhereContainer.SetActive(false);
        }
    }

    public void OnClickSubmitButton()
    {
        // Also reached from PlacingOption once all four cells are filled.
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }

    /// <summary>
    /// Placings the option.
    /// </summary>
    /// <param name="in_optionObject">In option object.</param>
    /// <param name="in_optionValue">In option value.</param>
    /// <param name="in_collidedCollider">In collided collider.</param>
    public void PlacingOption(GameObject in_optionObject, int in_optionValue, GameObject in_collidedCollider)
    {
        // compare the collided collider with the placing answers
        Vector3 draggedObjectPos = in_optionObject.transform.localPosition;
        // Called when an option is dropped onto a collider; the collider is matched by reference
        // against colliderObjectArray, and one that matches none of the four changes no cell.
        Debug.Log("placing option: " + draggedObjectPos + ", xLinePosX: " + xLinePosX + ", yLinePosY: " + yLinePosY);

        // left top
        if (in_collidedCollider == colliderObjectArray[0])
        {
            Debug.Log("placing option at left top ");
            // configure slot size by option value
            SetUpLabelSizeAndText(slotLabelObjectArray[0].GetComponent<UILabel>(), leftSlotWidth, topSlotHeight, in_optionValue.ToString());
            // Pops the slot sprite in from scale zero.
            ChangeOptionsToDisplay(0);

            // A second drop on a filled cell sends the earlier option back to the list instead of
            // discarding it; the flag is set only on the first fill.
            if (isOccupiedSlot1)
            {
                slot1OptionObject.GetComponent<P53_OptionScript>().PutOptionBackList();
            } else
            {
                isOccupiedSlot1 = true;
            }

            userSlot1Answer = in_optionValue;
            slot1OptionObject = in_optionObject;
            // The dropped option object is hidden because the cell label now shows its value.
            slot1OptionObject.SetActive(false);
        }
        // right top
        else if (in_collidedCollider == colliderObjectArray[1])
        {
            Debug.Log("placing option at right top ");

            // Same steps as the top-left cell, using the right column width and the top row
            // height.
            SetUpLabelSizeAndText(slotLabelObjectArray[1].GetComponent<UILabel>(), rightSlotWidth, topSlotHeight, in_optionValue.ToString());
            ChangeOptionsToDisplay(1);
            if (isOccupiedSlot2)
            {
                slot2OptionObject.GetComponent<P53_OptionScript>().PutOptionBackList();
            }
            else
            {
                isOccupiedSlot2 = true;
            }

           
            userSlot2Answer = in_optionValue;
            slot2OptionObject = in_optionObject;
            slot2OptionObject.SetActive(false);
        }
        // left bottom
        else if (in_collidedCollider == colliderObjectArray[2])
        {
            Debug.Log("placing option at left bottom ");
            // Same steps, using the left column width and the bottom row height.
            SetUpLabelSizeAndText(slotLabelObjectArray[2].GetComponent<UILabel>(), leftSlotWidth, bottomSlotHeight, in_optionValue.ToString());
            ChangeOptionsToDisplay(2);
            if (isOccupiedSlot3)
            {
                slot3OptionObject.GetComponent<P53_OptionScript>().PutOptionBackList();
            }
            else
            {
                isOccupiedSlot3 = true;
            }

         
            userSlot3Answer = in_optionValue;
            slot3OptionObject = in_optionObject;
            slot3OptionObject.SetActive(false);

        }
        // right bottom
        else if (in_collidedCollider == colliderObjectArray[3])
        {
            Debug.Log("placing option at right bottom ");

            // Same steps, using the right column width and the bottom row height.
            SetUpLabelSizeAndText(slotLabelObjectArray[3].GetComponent<UILabel>(), rightSlotWidth, bottomSlotHeight, in_optionValue.ToString());
            ChangeOptionsToDisplay(3);
            if (isOccupiedSlot4)
            {
                slot4OptionObject.GetComponent<P53_OptionScript>().PutOptionBackList();
            }
            else
            {
                isOccupiedSlot4 = true;
            }

            
            userSlot4Answer = in_optionValue;
            slot4OptionObject = in_optionObject;
            slot4OptionObject.SetActive(false);
        }

        // Plays on every call, including a drop whose collider matches no cell.
        sfxAudioSource.PlayOneShot(optionInputAudio);

        // The fourth filled cell submits at once, so the answer is checked with whichever values
        // the cells hold at that moment.
        if (isOccupiedSlot1 && isOccupiedSlot2 && isOccupiedSlot3 && isOccupiedSlot4)
        {
            OnClickSubmitButton();
        }
    }

    void SetUpDummyQuestion()
    {
        // The flag must be set before GetCurrentQuestion, which uses it to choose the list.
        useDummyData = true;

        currentQuestionClass = GetCurrentQuestion();
        Debug.Log("set up dummy question: " + currentQuestionClass.question + ", " + currentQuestionClass.question_param_1 + ", " + currentQuestionClass.question_param_2);

        SetUpDetail();
    }

    void SetUpRealQuestion()
    {
        // Switches GetCurrentQuestion to the deserialized server questions.
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion();
        Debug.Log("set up question: " + currentQuestionClass.question + ", " + currentQuestionClass.question_param_1 + ", " + currentQuestionClass.question_param_2);

        SetUpDetail();
    }

    /// <summary>
    /// Builds the whole grid from currentQuestionClass: the parts, the divider positions, the cell
    /// sizes, the answers and the options.
    /// </summary>
    void SetUpDetail()
    {
        // set up question
        string[] questions = currentQuestionClass.question.Split('x');
        // The question must have the form "AxB"; int.Parse throws on text that is not a number.
        int firstLeft = int.Parse(questions[0]);
        int firstRight = int.Parse(questions[1]);

        // For "13x18" split 10 and 10 this gives 10, 3, 10 and 8.
        questionValue1 = int.Parse(currentQuestionClass.question_param_1);
        questionValue2 = firstLeft - questionValue1;
        questionValue3 = int.Parse(currentQuestionClass.question_param_2);
        questionValue4 = firstRight - questionValue3;

        Debug.Log("questionValue1: " + questionValue1 + ", questionValue2: " + questionValue2 + ", questionValue3: " + questionValue3 + ", questionValue4: " + questionValue4);

        // space area
        Vector3 spaceLeftTopPos = new Vector3(-areaWidth / 2, areaHeight / 2, 0);
        // Corners of the area, with the origin at its centre; the division is integer, so an odd
        // width is rounded toward zero.
        Vector3 spaceRightBottomPos = new Vector3(areaWidth / 2, -areaHeight / 2, 0);

        // line position
        if (questionValue1 > questionValue2)
        {
            // The larger left part gets two thirds of the width: with a width of 600, -300 + 200 *
            // 2 = 100; equal parts match neither branch and keep the previous question's value.
            xLinePosX = spaceLeftTopPos.x + ((areaWidth / 3) * 2);
        } else if (questionValue2 > questionValue1)
        {
            // A larger right part puts the divider one third across, at -100 for a width of 600.
            xLinePosX = spaceLeftTopPos.x + ((areaWidth / 3) * 1);
        }

        if (questionValue3 > questionValue4)
        {
            // The larger top part gets two thirds of the height: with a height of 300, 150 - 100 *
            // 2 = -50; equal parts also keep the previous value here.
            yLinePosY = spaceLeftTopPos.y - ((areaHeight / 3) * 2);
        } else if (questionValue4 > questionValue3)
        {
            yLinePosY = spaceLeftTopPos.y - ((areaHeight / 3) * 1);
        }

        Debug.Log("xLinePosX: " + xLinePosX + ", yLinePosY: " + yLinePosY);

        // Each divider moves only along its own axis, so the vertical line stays centred in y and
        // the horizontal line stays centred in x.
        xLineSpriteObject.transform.localPosition = new Vector3(xLinePosX, 0, 0);
        yLineSpriteObject.transform.localPosition = new Vector3(0, yLinePosY, 0);

        // indicator position
        float indicatorLeftX = spaceLeftTopPos.x + ((xLinePosX - spaceLeftTopPos.x) / 2);
        // Each indicator sits at the middle of its cell: with a 600x300 area and dividers at 100
        // and -50, left is -100, right 200, top 50 and bottom -100.
        float indicatorRightX = spaceRightBottomPos.x - ((spaceRightBottomPos.x - xLinePosX) / 2);
        float indicatorTopY = spaceLeftTopPos.y - ((spaceLeftTopPos.y - yLinePosY) / 2);
        float indicatorBottomY = spaceRightBottomPos.y - ((spaceRightBottomPos.y - yLinePosY) / 2);

        Debug.Log("indicatorLeftX: " + indicatorLeftX + ", indicatorRightX: " + indicatorRightX + ", indicatorTopY: " + indicatorTopY + ", indicatorBottomY: " + indicatorBottomY);

        slotIndicatorObjectArray[0].transform.localPosition = new Vector3(indicatorLeftX, indicatorTopY, 0);
        slotIndicatorObjectArray[1].transform.localPosition = new Vector3(indicatorRightX, indicatorTopY, 0);
        slotIndicatorObjectArray[2].transform.localPosition = new Vector3(indicatorLeftX, indicatorBottomY, 0);
        slotIndicatorObjectArray[3].transform.localPosition = new Vector3(indicatorRightX, indicatorBottomY, 0);

        // Slot sprites and drop colliders are centred on the indicators so that they cover the
        // same cell.
        for (int i = 0; i < slotObjectArray.Length; i++)
        {
            slotObjectArray[i].transform.localPosition = slotIndicatorObjectArray[i].transform.localPosition;
            colliderObjectArray[i].transform.localPosition = slotIndicatorObjectArray[i].transform.localPosition;
        }

        // Same example: left width 400, right width 200, top height 200 and bottom height 100.
        leftSlotWidth = (int)(xLinePosX - spaceLeftTopPos.x);
        rightSlotWidth = (int)(spaceRightBottomPos.x - xLinePosX);
        topSlotHeight = (int)(spaceLeftTopPos.y - yLinePosY);
        bottomSlotHeight = (int)(yLinePosY - spaceRightBottomPos.y);

        Debug.Log("leftSlotWidth: " + leftSlotWidth + ", rightSlotWidth: " + rightSlotWidth+ ", topSlotHeight: " + topSlotHeight + ", bottomSlotHeight: " + bottomSlotHeight);

        SetUpSpriteSize(slotObjectArray[0].GetComponent<UI2DSprite>(), leftSlotWidth, topSlotHeight);
        SetUpSpriteSize(slotObjectArray[1].GetComponent<UI2DSprite>(), rightSlotWidth, topSlotHeight);
        SetUpSpriteSize(slotObjectArray[2].GetComponent<UI2DSprite>(), leftSlotWidth, bottomSlotHeight);
        SetUpSpriteSize(slotObjectArray[3].GetComponent<UI2DSprite>(), rightSlotWidth, bottomSlotHeight);

        // The collider widgets get the cell sizes, so the drop target spans the whole cell.
        SetUpColliderSize(colliderObjectArray[0].GetComponent<UIWidget>(), leftSlotWidth, topSlotHeight);
        SetUpColliderSize(colliderObjectArray[1].GetComponent<UIWidget>(), rightSlotWidth, topSlotHeight);
        SetUpColliderSize(colliderObjectArray[2].GetComponent<UIWidget>(), leftSlotWidth, bottomSlotHeight);
        SetUpColliderSize(colliderObjectArray[3].GetComponent<UIWidget>(), rightSlotWidth, bottomSlotHeight);

        // answers
        answerValue1 = questionValue1 * questionValue3;
        // For "14x14" split 10 and 10: 10*10 = 100, 4*10 = 40, 10*4 = 40 and 4*4 = 16.
        answerValue2 = questionValue2 * questionValue3;
        answerValue3 = questionValue1 * questionValue4;
        answerValue4 = questionValue2 * questionValue4;
        // Range with int arguments excludes the maximum, so the multiplier is 12 to 39; with a
        // part of 10 the decoy is 120 to 390.
        int randomValue1 = (questionValue1 * UnityEngine.Random.Range(12, 40));
        int randomValue2 = (questionValue3 * UnityEngine.Random.Range(12, 40));

        Debug.Log("answerValue1: " + answerValue1 + ", answerValue2: " + answerValue2 + ", answerValue3: " + answerValue3 + ", answerValue4: " + answerValue4 + ", randomValue1: " + randomValue1 + ", randomValue2: " + randomValue2);

        // Since randomArrangementArray is a permutation of 0 to 5, no two options share a starting
        // position.
        optionObjectArray[0].GetComponent<P53_OptionScript>().SetUpOption(answerValue1, initialPositionObjectArray[randomArrangementArray[0]]);
        optionObjectArray[1].GetComponent<P53_OptionScript>().SetUpOption(answerValue2, initialPositionObjectArray[randomArrangementArray[1]]);
        optionObjectArray[2].GetComponent<P53_OptionScript>().SetUpOption(answerValue3, initialPositionObjectArray[randomArrangementArray[2]]);
        optionObjectArray[3].GetComponent<P53_OptionScript>().SetUpOption(answerValue4, initialPositionObjectArray[randomArrangementArray[3]]);
        optionObjectArray[4].GetComponent<P53_OptionScript>().SetUpOption(randomValue1, initialPositionObjectArray[randomArrangementArray[4]]); // wrong
        optionObjectArray[5].GetComponent<P53_OptionScript>().SetUpOption(randomValue2, initialPositionObjectArray[randomArrangementArray[5]]); // wrong
        
        // The labels show the original factor text and the four parts computed above.
        questionLabel1Object.GetComponent<UILabel>().text = questions[0];
        questionLabel2Object.GetComponent<UILabel>().text = questions[1];
        questionValueLabel1Object.GetComponent<UILabel>().text = questionValue1.ToString();
        questionValueLabel2Object.GetComponent<UILabel>().text = questionValue2.ToString();
        questionValueLabel3Object.GetComponent<UILabel>().text = questionValue3.ToString();
        questionValueLabel4Object.GetComponent<UILabel>().text = questionValue4.ToString();
    }

    void RandomizeOptionArrangement()
    {
        // The slots are filled with -1 first so that drawing 0 is not mistaken for a value already
        // taken.
        randomArrangementArray = new int[6];
        for (int i = 0; i < randomArrangementArray.Length; i++)
        {
            randomArrangementArray[i] = -1;
        }
        

        int arrayIndex = 0;
        bool isSameValue = false;

        do
        {
            isSameValue = false;
            // Rejection sampling: a draw already in the array is thrown away, so the loop ends
            // only after six distinct values 0 to 5 are placed in draw order.
            int randomValue = UnityEngine.Random.Range(0, 6);
            for (int i = 0; i < randomArrangementArray.Length; i++)
            {
                if (randomValue == randomArrangementArray[i])
                {
                    isSameValue = true;
                    break;
                }
            }

            // new value
            if (!isSameValue)
            {
                randomArrangementArray[arrayIndex] = randomValue;
                arrayIndex++;
            }
        } while (arrayIndex < 6);
    }

    /// <summary>
    /// Sets the sprite's NGUI size in pixels.
    /// </summary>
    void SetUpSpriteSize(UI2DSprite in_spriteClass, int in_width, int in_height)
    {
        in_spriteClass.width = in_width;
        in_spriteClass.height = in_height;
    }

    /// <summary>
    /// Sizes the label to its cell and sets the shown value.
    /// </summary>
    void SetUpLabelSizeAndText(UILabel in_labelClass, int in_width, int in_height, string in_text)
    {
        in_labelClass.width = in_width;
        in_labelClass.height = in_height;
        in_labelClass.text = in_text;
    }

    /// <summary>
    /// Sets the collider widget's size to match its cell.
    /// </summary>
    void SetUpColliderSize(UIWidget in_widgetClass, int in_width, int in_height)
    {
        in_widgetClass.width = in_width;
        in_widgetClass.height = in_height;
    }

    void ChangeOptionsToDisplay(int in_slotIndex)
    {
        // Starting at scale zero and tweening to one over 0.2 seconds makes the slot pop in each
        // time it is filled, even when it was already showing.
        slotObjectArray[in_slotIndex].transform.localScale = Vector3.zero;
        slotObjectArray[in_slotIndex].SetActive(true);

        TweenScale.Begin(slotObjectArray[in_slotIndex], 0.2f, new Vector3(1f, 1f, 1f));
    }

    void ResetObjectsBeforeQuestion()
    {
        // Returns the scene to its state before the intro; a new shuffle is drawn here, before
        // SetUpDetail reads it.
        OnOffAllOptions(false);
        RandomizeOptionArrangement();
        userAnswerString = string.Empty;

        // configure balck cover
        backgroundPanel.transform.localScale = new Vector3(1, 1, 1);
        blackCoverSpriteObject.transform.localScale = new Vector3(1, 1, 1);
        blackCoverSpriteObject.SetActive(true);

        // reset broken robot
        gameParentPanel.GetComponent<TweenPosition>().enabled = false;
        // Stops the shake from a wrong answer and puts the panel back at the origin.
        gameParentPanel.transform.localPosition = Vector3.zero;
        brokeDownParticle.SetActive(false);

        beatingSpriteObject.SetActive(false);
        nonBeatingSpritesParent.SetActive(true);
        leftEyeSpriteObject.GetComponent<TweenScale>().enabled = false;
        rightEyeSpriteObject.GetComponent<TweenScale>().enabled = false;
        // Eyes are flattened to a y scale of zero and stay closed until a correct answer plays
        // their tweens forward.
        leftEyeSpriteObject.transform.localScale = new Vector3(1, 0, 1);
        rightEyeSpriteObject.transform.localScale = new Vector3(1, 0, 1);

        // Door animations are stopped and rewound so that the next Play starts from the first
        // frame.
        closedDoorSpriteObject.GetComponent<UI2DSpriteAnimation>().enabled = false;
        closedDoorSpriteObject.GetComponent<UI2DSpriteAnimation>().ResetToBeginning();
        openedDoorSpriteObject.GetComponent<UI2DSpriteAnimation>().enabled = false;
        openedDoorSpriteObject.GetComponent<UI2DSpriteAnimation>().ResetToBeginning();

        nonAnimatedDoorSpriteObject.SetActive(true);
        closedDoorSpriteObject.SetActive(false);
        openedDoorSpriteObject.SetActive(false);

        // Parks the tray off screen at x = -3000; the intro tweens it back in.
        traySpriteObject.transform.localPosition = new Vector3(-3000, initialTrayPosition.y, 0);
        loopAudioSource.Stop();

        instructionPanelObject.SetActive(false);
        questionPanelObjectsParent.SetActive(false);
        // Cells and colliders stay hidden until the intro turns on the colliders and drops show
        // the cells.
        for (int i = 0; i < slotObjectArray.Length; i++)
        {
            slotObjectArray[i].SetActive(false);
            colliderObjectArray[i].SetActive(false);
        }
        
        // Clears the cell state so that the next question starts with four empty cells.
        isOccupiedSlot1 = false;
        isOccupiedSlot2 = false;
        isOccupiedSlot3 = false;
        isOccupiedSlot4 = false;
        slot1OptionObject = null;
        slot2OptionObject = null;
        slot3OptionObject = null;
        slot4OptionObject = null;
    }

    /// <summary>
    /// A lighter reset for a wrong tutorial answer: the layout and the colliders are kept, so the
    /// same practice question can be tried again.
    /// </summary>
    void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;

        isOccupiedSlot1 = false;
        isOccupiedSlot2 = false;
        isOccupiedSlot3 = false;
        isOccupiedSlot4 = false;
        slot1OptionObject = null;
        slot2OptionObject = null;
        slot3OptionObject = null;
        slot4OptionObject = null;

        for (int i = 0; i < slotObjectArray.Length; i++)
        {
            slotObjectArray[i].SetActive(false);
        }

        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            // Every option is sent back, including the decoys that were never dropped.
            optionObjectArray[i].GetComponent<P53_OptionScript>().PutOptionBackList();
        }
    }

    void PutOptionsInScreen()
    {
        // put in screen
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            // Moves every option to its start position on screen.
            optionObjectArray[i].GetComponent<P53_OptionScript>().PutOptionInScreen();
        }
    }

    void OnOffAllOptions(bool in_isOn)
    {
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            // Turns all six option objects on or off together.
            optionObjectArray[i].SetActive(in_isOn);
        }
    }

    void OffAllInteractiveTutorialObjects()
    {
        // Hides the tutorial parent and every step inside it.
        tutorialMainParent.SetActive(false);
        foreach (GameObject tutorialSteoObject in tutorialStepObjectList)
        {
            tutorialSteoObject.SetActive(false);
        }
    }

    void OnOffButtons(bool in_isOnSubmit)
    {
    }

    void OnOffColliders(bool in_isOn)
    {
        // Turns all four drop colliders on or off together.
        for (int i = 0; i < colliderObjectArray.Length; i++)
        {
            colliderObjectArray[i].SetActive(in_isOn);
        }
    }

    void PlayFeedbackAudio(AudioSource in_audioSource, AudioClip in_clip, bool in_isLoop)
    {
        // A looping clip replaces the source's clip and restarts it; a one-shot plays over it
        // without changing the assigned clip.
        if (in_isLoop)
        {
            in_audioSource.clip = in_clip;
            in_audioSource.loop = in_isLoop;
            in_audioSource.Play();
        }
        else
        {
            in_audioSource.loop = in_isLoop;
            in_audioSource.PlayOneShot(in_clip);
        }
    }

    // COROUTINES
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        // Same opening as the scored intro, but it stops at step 0 and the tap target; the options
        // appear only after the tap.
        Debug.Log("run animation of initializing tutorial question");

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0f, 0f, 0f));
        yield return new WaitForSeconds(1.0f);

        blackCoverSpriteObject.SetActive(false);
        TweenScale.Begin(backgroundPanel, 0.5f, new Vector3(4f, 4f, 1f));
        yield return new WaitForSeconds(0.8f);

        // The animated door is shown 0.2 seconds before the static one is hidden, so no frame is
        // drawn without a door.
        closedDoorSpriteObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        nonAnimatedDoorSpriteObject.SetActive(false);
        questionPanelObjectsParent.SetActive(true);

        closedDoorSpriteObject.GetComponent<UI2DSpriteAnimation>().enabled = true;
        closedDoorSpriteObject.GetComponent<UI2DSpriteAnimation>().Play();
        yield return new WaitForSeconds(1.0f);

        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        yield return new WaitForSeconds(0.3f);

        tapAnywhereContainer.SetActive(true);
    }

    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        // Plays the tutorial result without recording an answer or changing the score.
        Debug.Log("run animation of submitting answer during tutorial");

        // if correct
        if (isCorrect)
        {
            // On a correct answer the drag step is hidden and the door opens, then the robot
            // activates and step 2 appears last.
            tutorialStepObjectList[1].SetActive(false);
            openedDoorSpriteObject.SetActive(true);
            yield return new WaitForSeconds(0.2f);

            // animate door open
            closedDoorSpriteObject.SetActive(false);
            openedDoorSpriteObject.GetComponent<UI2DSpriteAnimation>().enabled = true;
            openedDoorSpriteObject.GetComponent<UI2DSpriteAnimation>().Play();
            yield return new WaitForSeconds(1.0f);

            questionPanelObjectsParent.SetActive(false);
            nonAnimatedDoorSpriteObject.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            openedDoorSpriteObject.SetActive(false);
            TweenScale.Begin(backgroundPanel, 0.5f, new Vector3(1f, 1f, 1f));

            beatingSpriteObject.SetActive(true);
            nonBeatingSpritesParent.SetActive(false);
            yield return new WaitForSeconds(1.0f);

            leftEyeSpriteObject.GetComponent<TweenScale>().enabled = true;
            leftEyeSpriteObject.GetComponent<TweenScale>().ResetToBeginning();
            leftEyeSpriteObject.GetComponent<TweenScale>().PlayForward();

            rightEyeSpriteObject.GetComponent<TweenScale>().enabled = true;
            rightEyeSpriteObject.GetComponent<TweenScale>().ResetToBeginning();
            rightEyeSpriteObject.GetComponent<TweenScale>().PlayForward();

            yield return new WaitForSeconds(1.0f);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

            yield return new WaitForSeconds(0.1f);
            tutorialStepObjectList[2].SetActive(true);
        } else // if wrong
        {
            // On a wrong answer the feedback text shows for a second, the cells and options are
            // reset, and after one more second the drag instruction returns.
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
            yield return new WaitForSeconds(1.0f);

            ResetQuestionForTutorial(); 

            yield return new WaitForSeconds(1.0f);
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
        }
    }

    IEnumerator RunAnimationOfInitializingQuestion()
    {
        // The scored intro follows the same timing as the tutorial intro, then brings in the
        // options, the instructions and the tray.
        Debug.Log("run animation of initializing question");

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0f, 0f, 0f));
        yield return new WaitForSeconds(1.0f);

        blackCoverSpriteObject.SetActive(false);
        TweenScale.Begin(backgroundPanel, 0.5f, new Vector3(4f, 4f, 1f));
        yield return new WaitForSeconds(0.8f);

        closedDoorSpriteObject.SetActive(true); 
		yield return new WaitForSeconds(0.2f);
		
		nonAnimatedDoorSpriteObject.SetActive(false);
		questionPanelObjectsParent.SetActive(true);
		
        closedDoorSpriteObject.GetComponent<UI2DSpriteAnimation>().enabled = true;
        closedDoorSpriteObject.GetComponent<UI2DSpriteAnimation>().Play();
        sfxAudioSource.PlayOneShot(doorOpenCloseAudio);

        yield return new WaitForSeconds(1.0f);

        // Options and colliders come on only after the door animation, so no drop can happen
        // during the intro.
        PutOptionsInScreen();
        OnOffAllOptions(true);
        instructionPanelObject.SetActive(true);

        OnOffColliders(true);
        traySpriteObject.SetActive(true);
        // TweenPosition.Begin(object, tween duration, position): TweenPosition is built-in function in NGUI
        TweenPosition.Begin(traySpriteObject, 1.0f, new Vector3(initialTrayPosition.x + 30f, initialTrayPosition.y, 0f));

        yield return new WaitForSeconds(1.0f);

        TweenPosition.Begin(traySpriteObject, 0.1f, initialTrayPosition);
    }

    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        // Plays the result, records the answer and the score, then moves to the next question or
        // ends the game.
        Debug.Log("run animation of submitting answer");

        // Filled across both branches and added to the answer list after them.
        JsonAnswer userAnswer = new JsonAnswer();

        instructionPanelObject.SetActive(false);
        // The tray slides off screen while the result plays.
        TweenPosition.Begin(traySpriteObject, 0.5f, new Vector3(-3000, initialTrayPosition.y, 0));
        yield return new WaitForSeconds(0.3f);

        if (isCorrect)
        {
            // animate opening the door
            openedDoorSpriteObject.SetActive(true);
            TweenPosition.Begin(traySpriteObject, 0.5f, new Vector3(-3000, initialTrayPosition.y, 0)); // to make the door do not overlap the tray
            yield return new WaitForSeconds(0.2f);

            closedDoorSpriteObject.SetActive(false);
            openedDoorSpriteObject.GetComponent<UI2DSpriteAnimation>().enabled = true;
            openedDoorSpriteObject.GetComponent<UI2DSpriteAnimation>().Play();
            sfxAudioSource.PlayOneShot(doorOpenCloseAudio);

            yield return new WaitForSeconds(1.0f);

            questionPanelObjectsParent.SetActive(false);
            nonAnimatedDoorSpriteObject.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            openedDoorSpriteObject.SetActive(false);

            TweenScale.Begin(backgroundPanel, 0.5f, new Vector3(1, 1, 1));

            beatingSpriteObject.SetActive(true);
            nonBeatingSpritesParent.SetActive(false);
            loopAudioSource.Play();

            yield return new WaitForSeconds(1.0f);

            sfxAudioSource.PlayOneShot(robotActivatedAudio);

            leftEyeSpriteObject.GetComponent<TweenScale>().enabled = true;
            leftEyeSpriteObject.GetComponent<TweenScale>().ResetToBeginning();
            leftEyeSpriteObject.GetComponent<TweenScale>().PlayForward();

            rightEyeSpriteObject.GetComponent<TweenScale>().enabled = true;
            rightEyeSpriteObject.GetComponent<TweenScale>().ResetToBeginning();
            rightEyeSpriteObject.GetComponent<TweenScale>().PlayForward();

            yield return new WaitForSeconds(1.5f);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            ShowCorrect();

            yield return new WaitForSeconds(1.5f);

            // The correct count is increased before the score below is computed from it.
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";

            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
        }
        else
        {
            // shake the robot and break it down
            gameParentPanel.GetComponent<TweenPosition>().enabled = true;
            // A wrong answer shakes the robot with the panel's own tween, then snaps it back and
            // plays the breakdown particle for three seconds.
            gameParentPanel.GetComponent<TweenPosition>().PlayForward();
            sfxAudioSource.PlayOneShot(breakDownAudio);

            yield return new WaitForSeconds(1f);

            gameParentPanel.GetComponent<TweenPosition>().enabled = false;
            gameParentPanel.transform.localPosition = Vector3.zero;
            brokeDownParticle.SetActive(true);
            brokeDownParticle.GetComponent<ParticleSystem>().Play();

            yield return new WaitForSeconds(3f);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            ShowWrong();

            yield return new WaitForSeconds(2.0f);
 
            // update in-game flame (progress bar status to 'x')
            userAnswer.correct = "0";
            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);
        }

        yield return new WaitForSeconds(1.0f);
        // The black cover grows back to full scale to hide the change of question.
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1f, 1f, 1f));

        loopAudioSource.Stop();

        // The record holds the question id, the "a, b, c, d" string and the "1" or "0" set in the
        // branches.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);

        // The score is the correct count times 1000, so three correct answers give "3000".
        SetUserScore((GetUserCorrectCount() * 1000).ToString());

        yield return new WaitForSeconds(1.0f);

        // training mode
        // if the user keeps wrong in training mode, end this game
        if (!isCorrect && gameTypeID == GameSetting.GameTypeID.TRAINING)
        {
            // In training mode one wrong answer resets the correct count and ends the game; in any
            // other case the next question is requested.
            ResetUserCorrectCount();
            EndGame();
        }
        else
        {
            // call next question
            NextQuestion();
        }
    }

    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        // Waits one frame and does nothing else.
        yield return null;
    }

    public void GoToNextTutorialStep()
    {
        // Only writes a log line.
        Debug.Log("go to next tutorial step");
    }
}
