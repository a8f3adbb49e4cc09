/*
 * Runs a coordinate-grid game in which suspects walk into a building and the player swipes one
 * coloured aim per suspect onto the cell given by that suspect's coordinates, some of which may be
 * shown as "?". OnStart records the scene's starting positions and builds the grid. Each question
 * then passes through InitializeQuestion, a SetUpDifficulty method chosen by the question's
 * difficulty text, an intro coroutine, swipe input in Update, and OnAnswerSubmitted, which scores
 * every aim and starts a result coroutine. The tutorial follows the same path on a built-in dummy
 * question with its own step panels, while the real game records each answer, sets the score and
 * moves on or ends. Fields such as totalAnswerAmount, currentAimingIndex, isAbleSwiping and
 * isAimCorrectArray carry state between these steps, and ResetObjectsBeforeQuestion clears them
 * before every question.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

/// <summary>
/// Extends the shared game manager with this game's data types, grid, swipe input and animations;
/// the protected overrides below are called from the base class, which also provides the question
/// index, game status, useDummyData flag and score helpers used here.
/// </summary>
public class P25_GameManager_302 : GameManager_ZapZapMath
{
    /// <summary>
    /// Classes data
    /// </summary>

    public class JsonResponse_P302 : JsonResponse
    {
        /// <summary>
        /// Typed as the P302 data class so Json.NET fills the question list with questions that
        /// carry option strings.
        /// </summary>
        public ResponseData_P302 data { set; get; }
    }

    /// <summary>
    /// Holds the question list in the P302 question type, so each entry keeps its five option
    /// fields after deserialization.
    /// </summary>
    public class ResponseData_P302 : ResponseData
    {
        // use child class'q
        public List<ResponseQuestion_P302> questions { set; get; }
    }

    /// <summary>
    /// Each option holds one suspect's coordinate as "x,y" text, with spaces allowed; the
    /// difficulty decides how many options are read, from two up to five, and at difficulty 5 an
    /// empty fifth option selects the four-suspect layout.
    /// </summary>
    public class ResponseQuestion_P302 : ResponseQuestion
    {
        public string question_option_1;
        public string question_option_2;
        public string question_option_3;
        public string question_option_4;
        public string question_option_5;
    }

    // internal data
    private JsonResponse_P302 questionData;
    /// <summary>
    /// The question being played; replaced through GetCurrentQuestion in SetUpDummyQuestion or
    /// SetUpRealQuestion, and read again when the answer is stored under its id.
    /// </summary>
    private ResponseQuestion_P302 currentQuestionClass = new ResponseQuestion_P302();
    /// <summary>
    /// Built by GenerateDummyQuestions and indexed with the same question index as the real data,
    /// so it serves at most five indexes.
    /// </summary>
    private List<ResponseQuestion_P302> dummyQuestionList;
    /// <summary>
    /// The five dummy objects are created once with the manager; GenerateDummyQuestions rewrites
    /// their fields and adds them to a fresh list on each call.
    /// </summary>
    private ResponseQuestion_P302 dummyQuestion1 = new ResponseQuestion_P302();
    private ResponseQuestion_P302 dummyQuestion2 = new ResponseQuestion_P302();
    private ResponseQuestion_P302 dummyQuestion3 = new ResponseQuestion_P302();
    private ResponseQuestion_P302 dummyQuestion4 = new ResponseQuestion_P302();
    private ResponseQuestion_P302 dummyQuestion5 = new ResponseQuestion_P302();
    private int tutorialIndex;

    // UI ref
    public UILabel storyLabelClass;
    public UILabel continueGameLabelClass;

    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    /// <summary>
    /// Entries 0, 1 and 2 are used as the three tutorial steps: read and tap, swipe and submit, and
    /// the step shown after a correct tutorial answer, so the list needs at least three entries.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public List<GameObject> highlightObjectList = new List<GameObject>();
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;

    // FOR PROGRESS BAR
    public GameObject progressBarPanel;

    // data ref
    public bool isInteractiveTutorial;
    /// <summary>
    /// Set to true at the start of each submit and turned false as soon as one aim misses, so it
    /// means every aim was right.
    /// </summary>
    public bool isCorrect;
    public int currentQuestionId;

    // button ref
    public GameObject submitButtonObject;

    // game ref
    public Sprite correctSprite;
    public Sprite wrongSprite;
    public GameObject lineIndicatorsParent;
    public List<GameObject> gridObjectList = new List<GameObject>();
    public List<GameObject> userAnswerObjectArray = new List<GameObject>();
    /// <summary>
    /// Slot i of the aim, aim label, result, answer, suspect and colour arrays all belong to the
    /// same suspect; a question uses only the first totalAnswerAmount slots.
    /// </summary>
    public GameObject[] aimingObjectArray = new GameObject[5];
    public UILabel[] aimLabelClassArray = new UILabel[5];
    public GameObject[] resultAimObjectArray = new GameObject[5];
    public GameObject[] answerObjectArray = new GameObject[5];
    /// <summary>
    /// Sized 7 and 6, the indicator arrays limit totalGridX to 7 and totalGridY to 6, because
    /// SetUpGridIndicatorObjects indexes them by column and row.
    /// </summary>
    public GameObject[] xLineIndicatorObjectArray = new GameObject[7];
    public UILabel[] xLineLabelArray = new UILabel[7];
    public GameObject[] yLineIndicatorObjectArray = new GameObject[6];
    public UILabel[] yLineLabelArray = new UILabel[6];
    public GameObject gridCenterPoint;
    public GameObject gridPrefab;
    public GameObject gridParent;
    public GameObject questionPanel;
    public Color[] suspectColorArray = new Color[5];
    public GameObject suspectGraphParent2;
    public GameObject suspectGraphParent3;
    public GameObject suspectGraphParent4;
    public GameObject suspectGraphParent5;
    /// <summary>
    /// One button group per suspect count; OnAnswerSubmitted and OnClickSuspectButton pick the
    /// group from totalAnswerAmount, and slot i of a group pairs with aim i.
    /// </summary>
    public P25_ButtonScript_302[] suspect2ButtonScriptArray = new P25_ButtonScript_302[2];
    public P25_ButtonScript_302[] suspect3ButtonScriptArray = new P25_ButtonScript_302[3];
    public P25_ButtonScript_302[] suspect4ButtonScriptArray = new P25_ButtonScript_302[4];
    public P25_ButtonScript_302[] suspect5ButtonScriptArray = new P25_ButtonScript_302[5];
    /// <summary>
    /// Set by the SetUpDifficulty methods to the number of suspects in the question and reset to 0
    /// before each question.
    /// </summary>
    public int totalAnswerAmount;
    /// <summary>
    /// Stays -1 until a suspect button is clicked; the swipe methods move only the aim at this
    /// index and only log while it is negative.
    /// </summary>
    public int currentAimingIndex;
    /// <summary>
    /// Counts suspect button taps in the current question; compared with totalAnswerAmount to
    /// decide when submit may appear.
    /// </summary>
    private int tappedSuspectAmount;
    /// <summary>
    /// Distance between neighbouring cell centres in the grid parent's local units; gridSpriteSize
    /// is only the drawn width and height of each cell.
    /// </summary>
    public int gridSize;
    public int gridSpriteSize;
    public int totalGridX;
    public int totalGridY;
    /// <summary>
    /// Read by Update as the gate for all swipe input; cleared during intros, for the length of
    /// each aim move and after submit.
    /// </summary>
    public bool isAbleSwiping;
    public bool isTouchingScreen;
    private bool isAllSuspectsTapped;

    /// <summary>
    /// Press position and time, kept in fields so the release, which arrives in a later frame, can
    /// be measured against them.
    /// </summary>
    private Vector2 initialTouchPosition;
    private Vector3 currentTouchPosition;
    private float touchStartTime;
    /// <summary>
    /// A release counts as a swipe only if it comes less than 0.5 seconds after the press and more
    /// than 50 screen pixels away from it.
    /// </summary>
    private float maxSwipeTime = 0.5f;
    private float minSwipeDist = 50.0f;

    public string userAnswerString;

    public GameObject blackCoverSpriteObject;
    public GameObject airshipSpriteObject;
    public GameObject[] suspectObjectArray = new GameObject[5];
    public GameObject[] policemanObjectArray = new GameObject[2];
    public GameObject leftDoorSpriteObject;
    public GameObject rightDoorSpriteObject;
    public AudioClip targetingAudio;
    public AudioClip swipingAudio;
    public AudioClip alarmAudio;
    public AudioClip airshipInAudio;
    public AudioClip airshipOutAudio;
    public AudioClip laughAudio;

    public AudioSource sfxAudioSource;

    /// <summary>
    /// Filled in OnStart from gridCenterPoint and used only to derive leftBottomPosition.
    /// </summary>
    private Vector3 gridCenterPosition = new Vector3();
    private Vector3 initialAimingPosition = new Vector3();
    /// <summary>
    /// Reference point one cell below and to the left of cell (1,1); SetUpGridObjects adds (index +
    /// 1) cell steps to it.
    /// </summary>
    private Vector3 leftBottomPosition = new Vector3();
    private Vector3 initialQuestionPanelPosition = new Vector3();
    /// <summary>
    /// Per-aim result of the last submit, read by the result coroutines to make each suspect walk
    /// out caught or free.
    /// </summary>
    private bool[] isAimCorrectArray = new bool[5];
    private Vector3 initialLeftDoorPosition = new Vector3();
    private Vector3 initialRightDoorPosition = new Vector3();
    private Vector3 initialAirshipPosition = new Vector3();
    /// <summary>
    /// Character components fetched once in OnStart from suspectObjectArray and
    /// policemanObjectArray, so those objects must carry that component.
    /// </summary>
    private P57_CharacterScript[] suspectScriptArray = new P57_CharacterScript[5];
    private P57_CharacterScript[] policeScriptArray = new P57_CharacterScript[2];
    private string localizedFromString;
   
    /// <summary>
    /// Game text key
    /// </summary>

    private string storyTextArray = "The thieves are hiding in this building. Please help us find and capture the thieves!";
    /// <summary>
    /// These strings are passed as keys to GameSetting.GetLocalizedString, so editing the text also
    /// changes what is looked up.
    /// </summary>
    private string tutorialText1 = "Read the question and identify the coordinates by swiping, don't forget other suspects.";
    private string tutorialText2 = "After identified all coordinates, click submit.";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";
    
    /// <summary>
    /// inherit methods from abstract
    /// </summary>

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Json.NET maps JSON properties onto the P302 types by name; GetQuestionResponseData and
        // the real-data branch of GetCurrentQuestion read questionData, so they need this to have
        // run first.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P302>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        // Returns null-backed data until DeserializeObjectFromJson has filled questionData.
        return questionData.data;
    }

    protected ResponseQuestion_P302 GetCurrentQuestion()
    {
        // useDummyData is set just before this call by SetUpDummyQuestion or SetUpRealQuestion; in
        // either branch an index past the end of the list throws.
        if (useDummyData == false)
        {
            return questionData.data.questions[GetCurrentQuestionIndex()];
        }
        else
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
    }

    /// <summary>
    /// Order matters here: starting positions are captured before any tween moves the doors, panel
    /// or airship, and the grid is built before the indicators, which look up cell positions in
    /// gridObjectList.
    /// </summary>
    protected override void OnStart()
    {
        //PLay musik
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        // set up initial variables
        isInteractiveTutorial = false;
        isCorrect = false;
        ResetCurrentQuestionIndex();
        // Read right after the index reset, so it holds the first question's index.
        currentQuestionId = GetCurrentQuestionIndex();
        initialLeftDoorPosition = leftDoorSpriteObject.transform.localPosition;
        initialRightDoorPosition = rightDoorSpriteObject.transform.localPosition;
        initialQuestionPanelPosition = questionPanel.transform.localPosition;
        initialAirshipPosition = airshipSpriteObject.transform.localPosition;
        gridCenterPosition = gridCenterPoint.transform.localPosition;
        // totalGridX * gridSize / 2 is integer arithmetic and truncates before becoming a float.
        // With a centre x of 0, totalGridX 7 and gridSize 100, x is -350, and SetUpGridObjects
        // then places column 1 at -250 and column 7 at 350.
        float x = gridCenterPosition.x - (totalGridX * gridSize) / 2;
        float y = gridCenterPosition.y - (totalGridY * gridSize) / 2;
        leftBottomPosition = new Vector3(x, y, 0.0f);
        localizedFromString = GameSetting.GetLocalizedString("from");

        Debug.Log("localizedFrom: " + localizedFromString);

        // set up game objects
        SetUpGridObjects();
        // Needs gridObjectList filled by the call above, since every indicator position comes from
        // ReturnGridObjectPosition.
        SetUpGridIndicatorObjects();

        // set up aiming object
        for (int i = 0; i < aimingObjectArray.Length; i++)
        {
            // Runs over all aim slots, so suspectColorArray and suspectObjectArray need at least
            // as many entries as aimingObjectArray.
            aimingObjectArray[i].GetComponent<UI2DSprite>().color = suspectColorArray[i];
            suspectScriptArray[i] = suspectObjectArray[i].GetComponent<P57_CharacterScript>();
        }

        // set up police object
        for (int i = 0; i < policemanObjectArray.Length; i++)
        {
            policeScriptArray[i] = policemanObjectArray[i].GetComponent<P57_CharacterScript>();
        }

        // set up UI
        storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray);
        // The continue label always shows the correct-answer text, since only a correct tutorial
        // answer reaches the step that holds it.
        continueGameLabelClass.text = GameSetting.GetLocalizedString(tutorialCorrectFeedbackString);
        // The cover starts full size and visible; the intro coroutines shrink it away.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
        OffAllInteractiveTutorialObjects();
        // With false, OnOffButtons shrinks the submit button to zero scale whatever
        // isAllSuspectsTapped holds.
        OnOffButtons(false);

        // set up questions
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
        // Every real-game question, the first included, is built through InitializeQuestion.
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }

    /// <summary>
    /// Clears the previous question first, then chooses data and intro by game status; any other
    /// status leaves the scene reset with no question set up.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus());
        ResetObjectsBeforeQuestion();

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            // The tutorial always plays from the dummy list, at the current question index.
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
        // The tutorial question is built the same way as a real one; only the data source and the
        // coroutines differ.
        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        // StartGame comes from the base class, which is expected to reach OnGameStarted and so
        // InitializeQuestion.
        StartGame();
    }

    /// <summary>
    /// Hides submit and stops swiping before checking, so the aims cannot move or be submitted
    /// again while the result plays.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        OnOffButtons(false);
        isAbleSwiping = false;

        // set default as correct
        isCorrect = true;

        // Checks each live aim against the button of the same index in the group for this suspect
        // count; CheckAnswer receives the aim's current grid coordinate.
        for (int i = 0; i < totalAnswerAmount; i++)
        {
            CoordinateGetSetScript tempCoordinateScript = aimingObjectArray[i].GetComponent<CoordinateGetSetScript>();

            switch (totalAnswerAmount)
            {
                case 2:
                    isAimCorrectArray[i] = suspect2ButtonScriptArray[i].CheckAnswer(tempCoordinateScript.ReturnX(), tempCoordinateScript.ReturnY());
                    break;
                case 3:
                    isAimCorrectArray[i] = suspect3ButtonScriptArray[i].CheckAnswer(tempCoordinateScript.ReturnX(), tempCoordinateScript.ReturnY());
                    break;
                case 4:
                    isAimCorrectArray[i] = suspect4ButtonScriptArray[i].CheckAnswer(tempCoordinateScript.ReturnX(), tempCoordinateScript.ReturnY());
                    break;
                case 5:
                    isAimCorrectArray[i] = suspect5ButtonScriptArray[i].CheckAnswer(tempCoordinateScript.ReturnX(), tempCoordinateScript.ReturnY());
                    break;
            }

            SetUpResultAimSprite(isAimCorrectArray[i], i);

            if (isAimCorrectArray[i] == false)
            {
                isCorrect = false;
            }

            // Builds the answer text; with aims at (2,3) and (5,3) it becomes "(2, 3), (5, 3), ".
            // It is cleared only before a question and on a tutorial retry, so each submit starts
            // from empty.
            userAnswerString += "(" + tempCoordinateScript.ReturnX().ToString() + ", " + tempCoordinateScript.ReturnY().ToString() + "), ";
        }

        Debug.Log("userAnswerString: " + userAnswerString);

        // Scoring above is the same in both modes; only the result sequence that follows differs.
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
        InitializeQuestion();
    }

    /// <summary>
    /// Option counts follow the difficulty: 2, 3, 4, 4 and 5 coordinates for difficulties 1 to 5,
    /// matching what each SetUpDifficulty method parses; options not read are empty strings.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P302>();

        dummyQuestion1.id = "1";

        dummyQuestion1.question_option_1 = "2,3";
        dummyQuestion1.question_option_2 = "5,3";
        dummyQuestion1.question_option_3 = string.Empty;
        dummyQuestion1.question_option_4 = string.Empty;
        dummyQuestion1.question_option_5 = string.Empty;

        dummyQuestion1.difficulty = "1";
        dummyQuestion2.id = "2";

        dummyQuestion2.question_option_1 = "1,3";
        dummyQuestion2.question_option_2 = "5,6";
        dummyQuestion2.question_option_3 = "4,5";
        dummyQuestion2.question_option_4 = string.Empty;
        dummyQuestion2.question_option_5 = string.Empty;

        dummyQuestion2.difficulty = "2";
        dummyQuestion3.id = "3";

        dummyQuestion3.question_option_1 = "1,2";
        dummyQuestion3.question_option_2 = "3,4";
        dummyQuestion3.question_option_3 = "3,2";
        dummyQuestion3.question_option_4 = "5,5";
        dummyQuestion3.question_option_5 = string.Empty;

        dummyQuestion3.difficulty = "3";
        dummyQuestion4.id = "4";

        dummyQuestion4.question_option_1 = "3,4";
        dummyQuestion4.question_option_2 = "5,4";
        dummyQuestion4.question_option_3 = "2,1";
        dummyQuestion4.question_option_4 = "5,3";
        dummyQuestion4.question_option_5 = string.Empty;

        dummyQuestion4.difficulty = "4";
        dummyQuestion5.id = "5";

        dummyQuestion5.question_option_1 = "3,4";
        dummyQuestion5.question_option_2 = "5,4";
        dummyQuestion5.question_option_3 = "2,1";
        dummyQuestion5.question_option_4 = "5,3";
        // A non-empty fifth option sends difficulty 5 down its five-suspect branch.
        dummyQuestion5.question_option_5 = "4,3";

        dummyQuestion5.difficulty = "5";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    /// <summary>
    /// Swipes are read only while isAbleSwiping is true and only on the listed mobile, editor and
    /// desktop platforms; on any other platform nothing here reacts.
    /// </summary>
    private void Update()
    {
        if (isAbleSwiping == true)
        {
            #region TOUCH INPUT
            // Handle screen touches.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (Input.touchCount > 0)
                {
                    // Only the first touch is followed; other fingers are ignored.
                    Touch t = Input.touches[0];

                    switch (t.phase)
                    {
                        case TouchPhase.Began:
                            initialTouchPosition = t.position;
                            touchStartTime = Time.time;
                            isTouchingScreen = true;
                            break;

                        // Movement between press and release is not tracked; the direction comes
                        // only from the start and end points.
                        case TouchPhase.Moved:
                            break;

                        case TouchPhase.Canceled:
                            isTouchingScreen = false;
                            break;

                        case TouchPhase.Ended:
                            // Example: a press at (100, 100) released at (180, 130) 0.2 s later is
                            // about 85 pixels away, which passes both limits.
                            float swipeTime = Time.time - touchStartTime;
                            float swipeDist = (t.position - initialTouchPosition).magnitude;

                            // isTouchingScreen stops a release from counting when it was not
                            // preceded by a press seen while swiping was enabled; it is cleared
                            // after Ended.
                            if (isTouchingScreen == true && swipeTime < maxSwipeTime && swipeDist > minSwipeDist)
                            {
                                // swiping [ INPUT HERE]
                                Vector2 touchDirectionVector2 = t.position - initialTouchPosition;
                                Vector2 touchTypeVector2 = Vector2.zero;
                                CheckSwipeDirection(touchDirectionVector2, touchTypeVector2);
                            }
                            isTouchingScreen = false;
                            break;
                    }
                }
            }
            // Handle mouse input.
            else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                // Button down and up are each true for one frame, so press and release come in
                // separate Update calls and the start time and position wait in fields between
                // them.
                if (Input.GetMouseButtonDown(0))
                {
                    initialTouchPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    touchStartTime = Time.time;
                    isTouchingScreen = true;
                }

                if (Input.GetMouseButtonUp(0))
                {
                    float swipeTime = Time.time - touchStartTime;
                    Vector2 currentTouchPositionVector2 = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    float swipeDist = (currentTouchPositionVector2 - initialTouchPosition).magnitude;

                    // The same time, distance and pressed-state rules as for touch decide whether
                    // the release is a swipe.
                    if (isTouchingScreen == true && swipeTime < maxSwipeTime && swipeDist > minSwipeDist)
                    {
                        // swiping [ INPUT HERE]
                        Vector2 touchDirectionVector2 = currentTouchPositionVector2 - initialTouchPosition;
                        Vector2 touchTypeVector2 = Vector2.zero;
                        CheckSwipeDirection(touchDirectionVector2, touchTypeVector2);
                    }

                    isTouchingScreen = false;
                }
            }
            #endregion TOUCH INPUT
        }
    }

    /// <summary>
    /// Leaves the tutorial: hides every tutorial object and starts the real game through
    /// ProceedToPlayingGame.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        OffAllInteractiveTutorialObjects();
        isInteractiveTutorial = false;
        ProceedToPlayingGame();
    }

    /// <summary>
    /// Acts only while step 0 is showing, so taps after the first do nothing. It moves to step 1,
    /// shows this question's aims and enables swiping; the submit button still appears only once
    /// every suspect button has been tapped.
    /// </summary>
    public void OnClickTapAnywhereContainer()
    {
        if (tutorialStepObjectList[0].activeSelf == true)
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            tapAnywhereContainer.SetActive(false);

            for (int i = 0; i < totalAnswerAmount; i++)
            {
                aimingObjectArray[i].SetActive(true);
            }

            isAbleSwiping = true;
            OnOffButtons(true);
        }
    }

    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }

    /// <summary>
    /// Selects the aim that swipes will move. Every button in the current group is deactivated and
    /// every aim stops pulsing at scale 1, then only the chosen aim's TweenScale is enabled;
    /// in_index must be below aimingObjectArray.Length.
    /// </summary>
    public void OnClickSuspectButton(int in_index)
    {
        currentAimingIndex = in_index;

        for (int i = 0; i < totalAnswerAmount; i++)
        {
            switch (totalAnswerAmount)
            {
                case 2:
                    suspect2ButtonScriptArray[i].OnOffActivate(false);
                    break;
                case 3:
                    suspect3ButtonScriptArray[i].OnOffActivate(false);
                    break;
                case 4:
                    suspect4ButtonScriptArray[i].OnOffActivate(false);
                    break;
                case 5:
                    suspect5ButtonScriptArray[i].OnOffActivate(false);
                    break;
            }
        }

        // reset all aim scale
        for (int i = 0; i < aimingObjectArray.Length; i++)
        {
            aimingObjectArray[i].GetComponent<TweenScale>().enabled = false;
            aimingObjectArray[i].transform.localScale = new Vector3(1, 1, 1);
        }

        // set correct aim property
        aimingObjectArray[in_index].GetComponent<TweenScale>().enabled = true;
        sfxAudioSource.PlayOneShot(targetingAudio);
    }

    /// <summary>
    /// Each call adds one with no check of which suspect was tapped; once the count reaches
    /// totalAnswerAmount the flag stays set for the rest of the question, and submit shows on the
    /// next OnOffButtons(true). With three suspects the third tap sets it.
    /// </summary>
    public void OnClickNewSuspectButton()
    {
        Debug.Log("clicked new suspect button");
        tappedSuspectAmount += 1;

        if (isAllSuspectsTapped == false && tappedSuspectAmount == totalAnswerAmount)
        {
            isAllSuspectsTapped = true;
        }
    }

    // uncategorized
    public void SwipingToLeft()
    {
        // Coordinates start at 1, so column 1 is the left edge and a swipe there only logs.
        if (currentAimingIndex >= 0)
        {
            CoordinateGetSetScript tempCoordinateScript = aimingObjectArray[currentAimingIndex].GetComponent<CoordinateGetSetScript>();

            if (tempCoordinateScript.currentX <= 1)
            {
                Debug.Log("cannot swipe left already");
            }
            else
            {
                int x = tempCoordinateScript.currentX - 1;
                int y = tempCoordinateScript.currentY;
                Vector3 targetPosition = ReturnGridObjectPosition(x, y);

                // The stored coordinate is updated right after this starts, while the aim tweens
                // for 0.1 s; StartSwipingAimAnimation blocks further swipes for 0.2 s so the two
                // stay together.
                StartCoroutine(StartSwipingAimAnimation(aimingObjectArray[currentAimingIndex], targetPosition));

                // The label uses "(x,y)" with no space, unlike the answer text built in
                // OnAnswerSubmitted.
                aimLabelClassArray[currentAimingIndex].text = "(" + x.ToString() + "," + y.ToString() + ")";
                tempCoordinateScript.SetCurrentCoordinate(x, y);

                sfxAudioSource.PlayOneShot(swipingAudio);
            }
        }
        else
        {
            Debug.Log("invalid index: " + currentAimingIndex);
        }        
    }

    public void SwipingToRight()
    {
        if (currentAimingIndex >= 0)
        {
            CoordinateGetSetScript tempCoordinateScript = aimingObjectArray[currentAimingIndex].GetComponent<CoordinateGetSetScript>();

            // totalGridX is the highest column, so the aim cannot leave the grid to the right.
            if (tempCoordinateScript.currentX >= totalGridX)
            {
                Debug.Log("cannot swipe right already");
            }
            else
            {
                int x = tempCoordinateScript.currentX + 1;
                int y = tempCoordinateScript.currentY;
                Vector3 targetPosition = ReturnGridObjectPosition(x, y);

                StartCoroutine(StartSwipingAimAnimation(aimingObjectArray[currentAimingIndex], targetPosition));

                aimLabelClassArray[currentAimingIndex].text = "(" + x.ToString() + "," + y.ToString() + ")";
                tempCoordinateScript.SetCurrentCoordinate(x, y);

                sfxAudioSource.PlayOneShot(swipingAudio);
            }
        }
        else
        {
            Debug.Log("invalid index: " + currentAimingIndex);
        }
    }

    public void SwipingToUp()
    {
        if (currentAimingIndex >= 0)
        {
            CoordinateGetSetScript tempCoordinateScript = aimingObjectArray[currentAimingIndex].GetComponent<CoordinateGetSetScript>();

            // Rows grow upward to match SetUpGridObjects, which places row 1 at the bottom;
            // totalGridY is the top row.
            if (tempCoordinateScript.currentY >= totalGridY)
            {
                Debug.Log("cannot swipe up already");
            }
            else
            {
                int x = tempCoordinateScript.currentX;
                int y = tempCoordinateScript.currentY + 1;
                Vector3 targetPosition = ReturnGridObjectPosition(x, y);

                StartCoroutine(StartSwipingAimAnimation(aimingObjectArray[currentAimingIndex], targetPosition));

                aimLabelClassArray[currentAimingIndex].text = "(" + x.ToString() + "," + y.ToString() + ")";
                tempCoordinateScript.SetCurrentCoordinate(x, y);

                sfxAudioSource.PlayOneShot(swipingAudio);
            }
        }
        else
        {
            Debug.Log("invalid index: " + currentAimingIndex);
        }
    }

    public void SwipingToDown()
    {
        if (currentAimingIndex >= 0)
        {
            CoordinateGetSetScript tempCoordinateScript = aimingObjectArray[currentAimingIndex].GetComponent<CoordinateGetSetScript>();

            // Row 1 is the bottom edge, so a downward swipe there only logs.
            if (tempCoordinateScript.currentY <= 1)
            {
                Debug.Log("cannot swipe down already");
            }
            else
            {
                int x = tempCoordinateScript.currentX;
                int y = tempCoordinateScript.currentY - 1;
                Vector3 targetPosition = ReturnGridObjectPosition(x, y);

                StartCoroutine(StartSwipingAimAnimation(aimingObjectArray[currentAimingIndex], targetPosition));

                aimLabelClassArray[currentAimingIndex].text = "(" + x.ToString() + "," + y.ToString() + ")";
                tempCoordinateScript.SetCurrentCoordinate(x, y);

                sfxAudioSource.PlayOneShot(swipingAudio);
            }
        }
        else
        {
            Debug.Log("invalid index: " + currentAimingIndex);
        }
    }

    /// <summary>
    /// ResetQuestion has an empty body, so this press only logs.
    /// </summary>
    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        ResetQuestion();
    }

    /// <summary>
    /// The larger axis wins, and a tie such as (60, 60) counts as vertical. Mathf.Sign returns 1 or
    /// -1, so a positive component moves right or up and a negative one left or down; (80, 30) goes
    /// right and (20, -90) goes down.
    /// </summary>
    private void CheckSwipeDirection(Vector2 in_touchDirection, Vector2 in_directionType)
    {
        if (Mathf.Abs(in_touchDirection.x) > Mathf.Abs(in_touchDirection.y))
        {
            in_directionType = Vector2.right * Mathf.Sign(in_touchDirection.x);

            if (in_directionType.x != 0)
            {
                if (in_directionType.x > 0)
                {
                    SwipingToRight();
                }
                else
                {
                    SwipingToLeft();
                }
            }
        }
        else
        {
            in_directionType = Vector2.up * Mathf.Sign(in_touchDirection.y);

            if (in_directionType.y != 0)
            {
                if (in_directionType.y > 0)
                {
                    SwipingToUp();
                }
                else
                {
                    SwipingToDown();
                }
            }
        }
    }

    /// <summary>
    /// The flag must be set before GetCurrentQuestion, which reads it to choose the list.
    /// </summary>
    private void SetUpDummyQuestion()
    {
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

    /// <summary>
    /// Difficulty is matched as the text "1" to "5"; any other value sets up nothing and leaves
    /// totalAnswerAmount at 0, so no aims appear.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        Debug.Log("set up question detail");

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

    /// <summary>
    /// Changes the array in place, so the caller's parts lose their spaces; "2, 3" split on the
    /// comma gives "2" and " 3", which become "2" and "3".
    /// </summary>
    private void RemoveBlankSpace(string[] in_stringArray)
    {
        for (int i = 0; i < in_stringArray.Length; i++)
        {
            in_stringArray[i] = in_stringArray[i].Replace(" ", "");
        }
    }

    /// <summary>
    /// Parses both options before touching the UI, so an option that is empty or has no comma
    /// throws there. Each button then gets its texts, coordinate, colour and index, and each answer
    /// marker moves to its suspect's cell while still invisible.
    /// </summary>
    private void SetUpDifficulty1()
    {
        string[] option1Array = currentQuestionClass.question_option_1.Split(',');
        string[] option2Array = currentQuestionClass.question_option_2.Split(',');
        RemoveBlankSpace(option1Array);
        RemoveBlankSpace(option2Array);

        int option1X = int.Parse(option1Array[0]);
        int option1Y = int.Parse(option1Array[1]);
        int option2X = int.Parse(option2Array[0]);
        int option2Y = int.Parse(option2Array[1]);

        // ui set up
        suspectGraphParent2.SetActive(true);

        // button set up
        suspect2ButtonScriptArray[0].SetUpButton(option1Array[0], option1Array[1], option1X, option1Y, suspectColorArray[0], 0);
        suspect2ButtonScriptArray[1].SetUpButton(option2Array[0], option2Array[1], option2X, option2Y, suspectColorArray[1], 1);

        // answer set up
        answerObjectArray[0].transform.localPosition = ReturnGridObjectPosition(option1X, option1Y);
        answerObjectArray[1].transform.localPosition = ReturnGridObjectPosition(option2X, option2Y);

        // Set last; the intro, submit and result loops use it to know how many slots are live.
        totalAnswerAmount = 2;

        Debug.Log("done set up difficulty 1: " + currentQuestionClass.question_option_1 + "; 2: " + currentQuestionClass.question_option_2);
    }

    /// <summary>
    /// Three suspects with every coordinate shown; uses the three-button group and panel.
    /// </summary>
    private void SetUpDifficulty2()
    {
        string[] option1Array = currentQuestionClass.question_option_1.Split(',');
        string[] option2Array = currentQuestionClass.question_option_2.Split(',');
        string[] option3Array = currentQuestionClass.question_option_3.Split(',');
        RemoveBlankSpace(option1Array);
        RemoveBlankSpace(option2Array);
        RemoveBlankSpace(option3Array);

        int option1X = int.Parse(option1Array[0]);
        int option1Y = int.Parse(option1Array[1]);
        int option2X = int.Parse(option2Array[0]);
        int option2Y = int.Parse(option2Array[1]);
        int option3X = int.Parse(option3Array[0]);
        int option3Y = int.Parse(option3Array[1]);

        // ui set up
        suspectGraphParent3.SetActive(true);

        // button set up
        suspect3ButtonScriptArray[0].SetUpButton(option1Array[0], option1Array[1], option1X, option1Y, suspectColorArray[0], 0);
        suspect3ButtonScriptArray[1].SetUpButton(option2Array[0], option2Array[1], option2X, option2Y, suspectColorArray[1], 1);
        suspect3ButtonScriptArray[2].SetUpButton(option3Array[0], option3Array[1], option3X, option3Y, suspectColorArray[2], 2);

        // answer set up
        answerObjectArray[0].transform.localPosition = ReturnGridObjectPosition(option1X, option1Y);
        answerObjectArray[1].transform.localPosition = ReturnGridObjectPosition(option2X, option2Y);
        answerObjectArray[2].transform.localPosition = ReturnGridObjectPosition(option3X, option3Y);

        totalAnswerAmount = 3;

        Debug.Log("done set up difficulty 2: " + currentQuestionClass.question_option_1 + "; 2: " + currentQuestionClass.question_option_2 + "; 3: " + currentQuestionClass.question_option_3);
    }

    private void SetUpDifficulty3()
    {
        // Random.Range with ints excludes the upper bound, so unknownIndex is 0, 1 or 2 and
        // exactly one of the three buttons shows "?" for its x.
        int unknownIndex = UnityEngine.Random.Range(0, 3);

        string[] option1Array = currentQuestionClass.question_option_1.Split(',');
        string[] option2Array = currentQuestionClass.question_option_2.Split(',');
        string[] option3Array = currentQuestionClass.question_option_3.Split(',');
        RemoveBlankSpace(option1Array);
        RemoveBlankSpace(option2Array);
        RemoveBlankSpace(option3Array);

        int option1X = int.Parse(option1Array[0]);
        int option1Y = int.Parse(option1Array[1]);
        int option2X = int.Parse(option2Array[0]);
        int option2Y = int.Parse(option2Array[1]);
        int option3X = int.Parse(option3Array[0]);
        int option3Y = int.Parse(option3Array[1]);

        // ui set up
        suspectGraphParent3.SetActive(true);

        // button set up
        suspect3ButtonScriptArray[0].SetUpButton(option1Array[0], option1Array[1], option1X, option1Y, suspectColorArray[0], 0);
        suspect3ButtonScriptArray[1].SetUpButton(option2Array[0], option2Array[1], option2X, option2Y, suspectColorArray[1], 1);
        suspect3ButtonScriptArray[2].SetUpButton(option3Array[0], option3Array[1], option3X, option3Y, suspectColorArray[2], 2);
        // Ordered after the SetUpButton calls, which hand every button its real x and y; the
        // answer markers below still use the real coordinates.
        suspect3ButtonScriptArray[unknownIndex].SetUpButtonDisplayX("?");

        // answer set up
        answerObjectArray[0].transform.localPosition = ReturnGridObjectPosition(option1X, option1Y);
        answerObjectArray[1].transform.localPosition = ReturnGridObjectPosition(option2X, option2Y);
        answerObjectArray[2].transform.localPosition = ReturnGridObjectPosition(option3X, option3Y);

        totalAnswerAmount = 3;

        Debug.Log("done set up difficulty 3: " + currentQuestionClass.question_option_1 + "; 2: " + currentQuestionClass.question_option_2 + "; 3: " + currentQuestionClass.question_option_3);
    }

    private void SetUpDifficulty4()
    {
        // X and y indexes are drawn independently from 0 to 3, so the hidden x and hidden y can
        // land on the same button, giving one suspect with both shown as "?", or on two different
        // buttons.
        int unknownXIndex = UnityEngine.Random.Range(0, 4);
        int unknownYIndex = UnityEngine.Random.Range(0, 4);

        string[] option1Array = currentQuestionClass.question_option_1.Split(',');
        string[] option2Array = currentQuestionClass.question_option_2.Split(',');
        string[] option3Array = currentQuestionClass.question_option_3.Split(',');
        string[] option4Array = currentQuestionClass.question_option_4.Split(',');
        RemoveBlankSpace(option1Array);
        RemoveBlankSpace(option2Array);
        RemoveBlankSpace(option3Array);
        RemoveBlankSpace(option4Array);

        int option1X = int.Parse(option1Array[0]);
        int option1Y = int.Parse(option1Array[1]);
        int option2X = int.Parse(option2Array[0]);
        int option2Y = int.Parse(option2Array[1]);
        int option3X = int.Parse(option3Array[0]);
        int option3Y = int.Parse(option3Array[1]);
        int option4X = int.Parse(option4Array[0]);
        int option4Y = int.Parse(option4Array[1]);

        // ui set up
        suspectGraphParent4.SetActive(true);

        // button set up
        suspect4ButtonScriptArray[0].SetUpButton(option1Array[0], option1Array[1], option1X, option1Y, suspectColorArray[0], 0);
        suspect4ButtonScriptArray[1].SetUpButton(option2Array[0], option2Array[1], option2X, option2Y, suspectColorArray[1], 1);
        suspect4ButtonScriptArray[2].SetUpButton(option3Array[0], option3Array[1], option3X, option3Y, suspectColorArray[2], 2);
        suspect4ButtonScriptArray[3].SetUpButton(option4Array[0], option4Array[1], option4X, option4Y, suspectColorArray[3], 3);
        suspect4ButtonScriptArray[unknownXIndex].SetUpButtonDisplayX("?");
        suspect4ButtonScriptArray[unknownYIndex].SetUpButtonDisplayY("?");

        // answer set up
        answerObjectArray[0].transform.localPosition = ReturnGridObjectPosition(option1X, option1Y);
        answerObjectArray[1].transform.localPosition = ReturnGridObjectPosition(option2X, option2Y);
        answerObjectArray[2].transform.localPosition = ReturnGridObjectPosition(option3X, option3Y);
        answerObjectArray[3].transform.localPosition = ReturnGridObjectPosition(option4X, option4Y);

        totalAnswerAmount = 4;

        Debug.Log("done set up difficulty 2: " + currentQuestionClass.question_option_1 + "; 2: " + currentQuestionClass.question_option_2 + "; 3: " + currentQuestionClass.question_option_3 + "; 4: " + currentQuestionClass.question_option_4);
    }

    private void SetUpDifficulty5()
    {
        // An empty fifth option gives four suspects; otherwise five. In both cases one hidden x
        // and one hidden y come from buttons 0 and 1 and another pair from the later buttons, so
        // exactly two x and two y values are hidden, possibly sharing buttons.
        if (currentQuestionClass.question_option_5 == string.Empty)
        {
            int unknownXIndex = UnityEngine.Random.Range(0, 2); // the 1, 2 index
            int unknownYIndex = UnityEngine.Random.Range(0, 2); // the 1, 2 index

            int unknownXIndex2 = UnityEngine.Random.Range(2, 4); // the 3, 4 index
            int unknownYIndex2 = UnityEngine.Random.Range(2, 4); // the 3, 4 index

            string[] option1Array = currentQuestionClass.question_option_1.Split(',');
            string[] option2Array = currentQuestionClass.question_option_2.Split(',');
            string[] option3Array = currentQuestionClass.question_option_3.Split(',');
            string[] option4Array = currentQuestionClass.question_option_4.Split(',');
            RemoveBlankSpace(option1Array);
            RemoveBlankSpace(option2Array);
            RemoveBlankSpace(option3Array);
            RemoveBlankSpace(option4Array);

            int option1X = int.Parse(option1Array[0]);
            int option1Y = int.Parse(option1Array[1]);
            int option2X = int.Parse(option2Array[0]);
            int option2Y = int.Parse(option2Array[1]);
            int option3X = int.Parse(option3Array[0]);
            int option3Y = int.Parse(option3Array[1]);
            int option4X = int.Parse(option4Array[0]);
            int option4Y = int.Parse(option4Array[1]);

            // ui set up
            suspectGraphParent4.SetActive(true);

            // button set up
            suspect4ButtonScriptArray[0].SetUpButton(option1Array[0], option1Array[1], option1X, option1Y, suspectColorArray[0], 0);
            suspect4ButtonScriptArray[1].SetUpButton(option2Array[0], option2Array[1], option2X, option2Y, suspectColorArray[1], 1);
            suspect4ButtonScriptArray[2].SetUpButton(option3Array[0], option3Array[1], option3X, option3Y, suspectColorArray[2], 2);
            suspect4ButtonScriptArray[3].SetUpButton(option4Array[0], option4Array[1], option4X, option4Y, suspectColorArray[3], 3);
            suspect4ButtonScriptArray[unknownXIndex].SetUpButtonDisplayX("?");
            suspect4ButtonScriptArray[unknownYIndex].SetUpButtonDisplayY("?");
            suspect4ButtonScriptArray[unknownXIndex2].SetUpButtonDisplayX("?");
            suspect4ButtonScriptArray[unknownYIndex2].SetUpButtonDisplayY("?");

            // answer set up
            answerObjectArray[0].transform.localPosition = ReturnGridObjectPosition(option1X, option1Y);
            answerObjectArray[1].transform.localPosition = ReturnGridObjectPosition(option2X, option2Y);
            answerObjectArray[2].transform.localPosition = ReturnGridObjectPosition(option3X, option3Y);
            answerObjectArray[3].transform.localPosition = ReturnGridObjectPosition(option4X, option4Y);

            totalAnswerAmount = 4;
        }
        else
        {
            // create some random
            int unknownXIndex = UnityEngine.Random.Range(0, 2); // the 1, 2 index
            int unknownYIndex = UnityEngine.Random.Range(0, 2); // the 1, 2 index

            int unknownXIndex2 = UnityEngine.Random.Range(2, 5); // the 3, 4, 5 index
            int unknownYIndex2 = UnityEngine.Random.Range(2, 5); // the 3, 4, 5 index

            string[] option1Array = currentQuestionClass.question_option_1.Split(',');
            string[] option2Array = currentQuestionClass.question_option_2.Split(',');
            string[] option3Array = currentQuestionClass.question_option_3.Split(',');
            string[] option4Array = currentQuestionClass.question_option_4.Split(',');
            string[] option5Array = currentQuestionClass.question_option_5.Split(',');
            RemoveBlankSpace(option1Array);
            RemoveBlankSpace(option2Array);
            RemoveBlankSpace(option3Array);
            RemoveBlankSpace(option4Array);
            RemoveBlankSpace(option5Array);

            int option1X = int.Parse(option1Array[0]);
            int option1Y = int.Parse(option1Array[1]);
            int option2X = int.Parse(option2Array[0]);
            int option2Y = int.Parse(option2Array[1]);
            int option3X = int.Parse(option3Array[0]);
            int option3Y = int.Parse(option3Array[1]);
            int option4X = int.Parse(option4Array[0]);
            int option4Y = int.Parse(option4Array[1]);
            int option5X = int.Parse(option5Array[0]);
            int option5Y = int.Parse(option5Array[1]);

            // ui set up
            suspectGraphParent5.SetActive(true);

            // button set up
            suspect5ButtonScriptArray[0].SetUpButton(option1Array[0], option1Array[1], option1X, option1Y, suspectColorArray[0], 0);
            suspect5ButtonScriptArray[1].SetUpButton(option2Array[0], option2Array[1], option2X, option2Y, suspectColorArray[1], 1);
            suspect5ButtonScriptArray[2].SetUpButton(option3Array[0], option3Array[1], option3X, option3Y, suspectColorArray[2], 2);
            suspect5ButtonScriptArray[3].SetUpButton(option4Array[0], option4Array[1], option4X, option4Y, suspectColorArray[3], 3);
            suspect5ButtonScriptArray[4].SetUpButton(option5Array[0], option5Array[1], option5X, option5Y, suspectColorArray[4], 4);
            suspect5ButtonScriptArray[unknownXIndex].SetUpButtonDisplayX("?");
            suspect5ButtonScriptArray[unknownYIndex].SetUpButtonDisplayY("?");
            suspect5ButtonScriptArray[unknownXIndex2].SetUpButtonDisplayX("?");
            suspect5ButtonScriptArray[unknownYIndex2].SetUpButtonDisplayY("?");

            // answer set up
            answerObjectArray[0].transform.localPosition = ReturnGridObjectPosition(option1X, option1Y);
            answerObjectArray[1].transform.localPosition = ReturnGridObjectPosition(option2X, option2Y);
            answerObjectArray[2].transform.localPosition = ReturnGridObjectPosition(option3X, option3Y);
            answerObjectArray[3].transform.localPosition = ReturnGridObjectPosition(option4X, option4Y);
            answerObjectArray[4].transform.localPosition = ReturnGridObjectPosition(option5X, option5Y);

            totalAnswerAmount = 5;
        }

        Debug.Log("done set up difficulty 5: " + currentQuestionClass.question_option_1 + "; 2: " + currentQuestionClass.question_option_2 + "; 3: " + currentQuestionClass.question_option_3 + "; 4: " + currentQuestionClass.question_option_4 + "; 5: " + currentQuestionClass.question_option_5);
    }

    /// <summary>
    /// MakePixelPerfect resizes the widget to its sprite's own size, and the half scale set next
    /// applies on top of that size.
    /// </summary>
    private void SetUpResultAimSprite(bool in_isCorrect, int in_index)
    {
        if (in_isCorrect == true)
        {
            resultAimObjectArray[in_index].GetComponent<UI2DSprite>().sprite2D = correctSprite;
        }
        else
        {
            resultAimObjectArray[in_index].GetComponent<UI2DSprite>().sprite2D = wrongSprite;
        }

        resultAimObjectArray[in_index].GetComponent<UI2DSprite>().MakePixelPerfect();
        resultAimObjectArray[in_index].transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
    }

    /// <summary>
    /// Sets the widget's drawn size; used for every grid cell with gridSpriteSize on both sides.
    /// </summary>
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
    /// Creates totalGridX by totalGridY cells row by row from the bottom and appends them to
    /// gridObjectList, which ReturnGridObjectPosition searches; loop index 0 becomes coordinate 1.
    /// The list is not cleared, so a second call adds a second set and lookups keep finding the
    /// first.
    /// </summary>
    private void SetUpGridObjects()
    {
        Debug.Log("set up grid objects");

        for (int y = 0; y < totalGridY; y++)
        {
            for (int x = 0; x < totalGridX; x++)
            {
                GameObject gridGameObject = Instantiate(gridPrefab);
                // Assigning transform.parent keeps the world position, so scale and position are
                // set afterwards to take effect in the parent's space.
                gridGameObject.transform.parent = gridParent.transform;
                gridGameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                // Example with a left-bottom x of -350 and gridSize 100: index 0 gives -250 and
                // index 2 gives -50.
                float finalX = leftBottomPosition.x + (x + 1) * gridSize;
                float finalY = leftBottomPosition.y + (y + 1) * gridSize;
                gridGameObject.transform.localPosition = new Vector3(finalX, finalY, 0.0f);
                SetUpSpriteSize(gridGameObject.GetComponent<UI2DSprite>(), gridSpriteSize, gridSpriteSize);
                gridGameObject.GetComponent<CoordinateGetSetScript>().SetCurrentCoordinate(x + 1, y + 1);
                gridObjectList.Add(gridGameObject);
            }
        }
    }

    /// <summary>
    /// Each indicator takes one axis from the matching cell and 0 for the other, so column markers
    /// share y 0 and row markers share x 0 within their parents.
    /// </summary>
    private void SetUpGridIndicatorObjects()
    {
        // set x indicators
        for (int x = 0; x < totalGridX; x++)
        {
            Vector3 xPosition = ReturnGridObjectPosition(x + 1, 1);
            xLineIndicatorObjectArray[x].transform.localPosition = new Vector3(xPosition.x, 0.0f, 0.0f);
            xLineLabelArray[x].text = (x + 1).ToString();
        }

        // set y indicators
        for (int y = 0; y < totalGridY; y++)
        {
            Vector3 yPosition = ReturnGridObjectPosition(1, y + 1);
            yLineIndicatorObjectArray[y].transform.localPosition = new Vector3(0.0f, yPosition.y, 0.0f);
            yLineLabelArray[y].text = (y + 1).ToString();
        }
    }

    /// <summary>
    /// Linear search: first keeps cells whose x matches, then returns the first of those with the
    /// matching y. A coordinate with no cell, such as column 0, returns Vector3.zero and only logs,
    /// so callers get no error.
    /// </summary>
    private Vector3 ReturnGridObjectPosition(int in_x, int in_y)
    {
        Vector3 output = Vector3.zero;
        bool isFoundGrid = false;

        List<GameObject> xListGridObject = gridObjectList.FindAll(x => x.GetComponent<CoordinateGetSetScript>().currentX == in_x);

        foreach (GameObject gridObject in xListGridObject)
        {
            if (gridObject.GetComponent<CoordinateGetSetScript>().currentY == in_y)
            {
                output = gridObject.transform.localPosition;
                isFoundGrid = true;
                break;
            }
        }

        if (isFoundGrid == false)
        {
            Debug.Log("cannot find grid : " + in_x + ", " + in_y);
        }
        else
        {
            Debug.Log("return grid object position with : " + in_x + ", " + in_y + ": " + output.ToString());
        }

        return output;
    }

    /// <summary>
    /// Puts every shared field and scene object back to the pre-question state; it must run before
    /// a SetUpDifficulty method, because it zeroes totalAnswerAmount and turns off the suspect
    /// panels that method then turns on.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        isAbleSwiping = false;
        isAllSuspectsTapped = false;
        tappedSuspectAmount = 0;
        totalAnswerAmount = 0;
        // -1 means no aim is selected; swipes only log until a suspect button is clicked.
        currentAimingIndex = -1;

        // reset aiming object
        for (int i = 0; i < aimingObjectArray.Length; i++)
        {
            aimingObjectArray[i].GetComponent<TweenScale>().enabled = false;
            // All aims, used or not, start at cell (1,1) with a matching coordinate and label,
            // hidden until the intro or tutorial shows the live ones.
            aimingObjectArray[i].transform.localPosition = ReturnGridObjectPosition(1, 1);
            aimingObjectArray[i].transform.localScale = Vector3.one;
            aimingObjectArray[i].GetComponent<CoordinateGetSetScript>().SetCurrentCoordinate(1, 1);
            aimingObjectArray[i].SetActive(false);
            aimLabelClassArray[i].text = "(1,1)";
            resultAimObjectArray[i].SetActive(false);
            isAimCorrectArray[i] = false;
            // Answer markers start invisible; the real-game result fades in only those of missed
            // suspects.
            answerObjectArray[i].GetComponent<UIWidget>().alpha = 0.0f;
        }

        // reset ui graphic
        suspectGraphParent2.SetActive(false);
        suspectGraphParent3.SetActive(false);
        suspectGraphParent4.SetActive(false);
        suspectGraphParent5.SetActive(false);

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
        lineIndicatorsParent.SetActive(false);

        // The airship starts at a fixed spot; the exit tween at the end of a result ends at
        // (-1500, 800).
        airshipSpriteObject.transform.localPosition = new Vector3(1500, 800, 0.0f);
        // The panel starts at y -1500, the same place the submit sequences send it, and the intro
        // tweens it back to initialQuestionPanelPosition.
        questionPanel.transform.localPosition = new Vector3(0.0f, -1500.0f, 0.0f);

        // reset objects out of screen
        for (int i = 0; i < suspectScriptArray.Length; i++)
        {
            suspectScriptArray[i].ResetSuspectOutScreen();
        }

        // Two policemen are indexed directly, so policemanObjectArray needs two entries.
        policeScriptArray[0].ResetPoliceOutScreen();
        policeScriptArray[1].ResetPoliceOutScreen();
    }

    private void ResetQuestion()
    {
    }

    /// <summary>
    /// Lets the player retry after a wrong tutorial answer: aims stay where they were, the answer
    /// text is cleared so the next submit builds it fresh, and submit reappears because
    /// isAllSuspectsTapped is still set.
    /// </summary>
    private void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
        OnOffButtons(true);
        isAbleSwiping = true;
    }

    private void OffAllInteractiveTutorialObjects()
    {
        tutorialMainParent.SetActive(false);

        foreach (GameObject gObject in tutorialStepObjectList)
        {
            gObject.SetActive(false);
        }

        foreach (GameObject gObject in highlightObjectList)
        {
            gObject.SetActive(false);
        }
    }

    /// <summary>
    /// Requesting true shows submit only when every suspect has been tapped; otherwise, or on
    /// false, it shrinks to zero scale. Each call starts a new 0.1 s scale tween.
    /// </summary>
    private void OnOffButtons(bool in_isOnSubmit)
    {
        // submit
        if (in_isOnSubmit == true && isAllSuspectsTapped == true)
        {
            TweenScale.Begin(submitButtonObject, 0.1f, new Vector3(1.0f, 1.0f, 1.0f));
        }
        else
        {
            TweenScale.Begin(submitButtonObject, 0.1f, new Vector3(0.0f, 0.0f, 0.0f));
        }
    }

    /// <summary>
    /// Looping replaces the source's clip and restarts it; a one-shot clears looping and plays the
    /// clip over whatever the source holds.
    /// </summary>
    private void PlayFeedbackAudio(AudioSource in_audioSource, AudioClip in_clip, bool in_isLoop)
    {
        if (in_isLoop == true)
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

    /// <summary>
    /// Same intro as RunAnimationOfInitializingQuestion except that the progress bar is hidden, the
    /// alarm plays after the cover opens, and it ends with tutorial step 0 and the tap area instead
    /// of the aims, leaving swiping off until OnClickTapAnywhereContainer.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");

        progressBarPanel.SetActive(false);

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0.0f, 0.0f, 0.0f));
        // Waits 0.5 s for the 0.3 s shrink to finish before deactivating the cover.
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);

        // start police operation
        sfxAudioSource.PlayOneShot(alarmAudio);

        // Suspects start 0.5 s apart; with three, the last starts 1 s after the first.
        for (int i = 0; i < totalAnswerAmount; i++)
        {
            // start suspects out
            float tempDelay = i * 0.5f;

            suspectScriptArray[i].PlaySuspectWalkIntoBuilding(tempDelay);
        }

        yield return new WaitForSeconds(0.3f);

        // start open sliding doors
        StartCoroutine(StartDoorOpenAnimation());

        // Doors stay open 0.7 s per suspect, 2.1 s for three, before closing.
        yield return new WaitForSeconds(totalAnswerAmount * 0.7f);

        // start close sliding doors
        StartCoroutine(StartDoorCloseAnimation());

        yield return new WaitForSeconds(1.0f);

        lineIndicatorsParent.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        // start move up question panel
        TweenPosition.Begin(questionPanel, 0.3f, new Vector3(0.0f, initialQuestionPanelPosition.y - 30.0f, 0.0f));

        // The panel rises to 30 units below its start in 0.3 s, then settles on its start in 0.1
        // s; x is held at 0 for the first step.
        yield return new WaitForSeconds(0.3f);

        TweenPosition.Begin(questionPanel, 0.1f, initialQuestionPanelPosition);

        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);

        foreach (GameObject gObject in highlightObjectList)
        {
            gObject.SetActive(true);
        }


        yield return new WaitForSeconds(0.3f);

        // The tap area appears last, so step 0 cannot be dismissed before its text and highlights
        // are shown.
        tapAnywhereContainer.SetActive(true);
    }

    /// <summary>
    /// Only a correct answer plays the capture sequence and shows tutorial step 2; a wrong one
    /// shows the try-again text for a second, reopens input, and restores the instruction a second
    /// later. Nothing is recorded and the score is untouched.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        // have animation of showing result
        Debug.Log("run animation of submitting answer during tutorial");

        if (isCorrect)
        {
            lineIndicatorsParent.SetActive(false);

            // hide all aiming objects + show result objects
            for (int i = 0; i < totalAnswerAmount; i++)
            {
                aimingObjectArray[i].GetComponent<TweenScale>().enabled = false;
                aimingObjectArray[i].transform.localScale = Vector3.one;
                // Result markers take the aims' current positions so each tick or cross sits on
                // the chosen cell.
                resultAimObjectArray[i].transform.localPosition = aimingObjectArray[i].transform.localPosition;
                resultAimObjectArray[i].SetActive(true);
            }

            // panel move out
            TweenPosition.Begin(questionPanel, 0.3f, new Vector3(0.0f, -1500.0f, 0.0f));

            yield return new WaitForSeconds(0.5f);

            // airship come in
            sfxAudioSource.PlayOneShot(airshipInAudio);
            // The airship flies in to x 300 in 1 s, then eases back to its captured start in 0.5
            // s.
            TweenPosition.Begin(airshipSpriteObject, 1.0f, new Vector3(300, initialAirshipPosition.y, 0.0f));

            yield return new WaitForSeconds(1.0f);

            // airship stop
            TweenPosition.Begin(airshipSpriteObject, 0.5f, initialAirshipPosition);

            yield return new WaitForSeconds(1.0f);

            // door open
            StartCoroutine(StartDoorOpenAnimation());

            // police walk in
            policeScriptArray[0].PlayPoliceWalkIntoBuilding(0.0f);
            policeScriptArray[1].PlayPoliceWalkIntoBuilding(0.5f);

            yield return new WaitForSeconds(2.0f);

            policeScriptArray[0].PlayPoliceWalkOutBuilding();

            yield return new WaitForSeconds(0.5f);

            // suspect walk out
            for (int i = 0; i < totalAnswerAmount; i++)
            {
                // start suspects out
                float tempDelay = i * 0.5f;

                // In this branch every aim was right, so every suspect walks out with true.
                suspectScriptArray[i].PlaySuspectWalkOutBuilding(isAimCorrectArray[i], tempDelay);
            }

            yield return new WaitForSeconds(totalAnswerAmount * 0.7f);

            policeScriptArray[1].PlayPoliceWalkOutBuilding();

            yield return new WaitForSeconds(2.0f);

            // Characters are reset only after the second policeman's 2 s walk, so the next
            // question starts with them out of place again.
            policeScriptArray[0].ResetPoliceOutScreen();
            policeScriptArray[1].ResetPoliceOutScreen();

            for (int i = 0; i < totalAnswerAmount; i++)
            {
                suspectScriptArray[i].ResetSuspectOutScreen();
            }

            // sliding door close
            StartCoroutine(StartDoorCloseAnimation());

            yield return new WaitForSeconds(0.5f);

            // airship come out
            sfxAudioSource.PlayOneShot(airshipOutAudio);
            TweenPosition.Begin(airshipSpriteObject, 0.5f, new Vector3(-300.0f, initialAirshipPosition.y, 0.0f));

            yield return new WaitForSeconds(0.5f);

            // airship stop
            TweenPosition.Begin(airshipSpriteObject, 1.0f, new Vector3(-1500.0f, 800, 0.0f));

            yield return new WaitForSeconds(1.0f);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);

            yield return new WaitForSeconds(0.1f);
            
            tutorialStepObjectList[1].SetActive(false);
            tutorialStepObjectList[2].SetActive(true);            
        }
        else
        {
            // A wrong tutorial answer skips the capture sequence and keeps the aims and result
            // state for the retry.
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);

            // set text to try again
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);

            yield return new WaitForSeconds(1.0f);

            // Re-enables swiping and submit one second after the losing sound.
            ResetQuestionForTutorial();

            yield return new WaitForSeconds(1.0f);

            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
        }
    }

    /// <summary>
    /// Ends with the first totalAnswerAmount aims shown and swiping enabled 0.5 s later; submit
    /// stays hidden until all suspects are tapped and OnOffButtons(true) runs, which in the real
    /// game comes from StartSwipingAimAnimation after a swipe.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        progressBarPanel.SetActive(true);

        sfxAudioSource.PlayOneShot(alarmAudio);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0.0f, 0.0f, 0.0f));
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);

        for (int i = 0; i < totalAnswerAmount; i++)
        {
            // start suspects out
            float tempDelay = i * 0.5f;

            suspectScriptArray[i].PlaySuspectWalkIntoBuilding(tempDelay);
        }

        yield return new WaitForSeconds(0.3f);

        // start open sliding doors
        StartCoroutine(StartDoorOpenAnimation());

        yield return new WaitForSeconds(totalAnswerAmount * 0.7f);

        // start close sliding doors
        StartCoroutine(StartDoorCloseAnimation());

        yield return new WaitForSeconds(1.0f);

        lineIndicatorsParent.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        // start move up question panel
        TweenPosition.Begin(questionPanel, 0.3f, new Vector3(0.0f, initialQuestionPanelPosition.y - 30.0f, 0.0f));

        yield return new WaitForSeconds(0.3f);

        TweenPosition.Begin(questionPanel, 0.1f, initialQuestionPanelPosition);

        for (int i = 0; i < totalAnswerAmount; i++)
        {
            aimingObjectArray[i].SetActive(true);
        }

        yield return new WaitForSeconds(0.5f);

        isAbleSwiping = true;
    }

    /// <summary>
    /// Plays the result and then records it: result markers, panel out, airship in, police and
    /// suspects, reveal of misses, airship out, win or lose feedback, cover back, answer stored,
    /// score set, then the next question or the end.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        // have animation of showing result
        Debug.Log("run animation of submitting answer");

        // Filled in after the feedback below and added to the answer list near the end.
        GameManager_ZapZapMath.JsonAnswer userAnswer = new JsonAnswer();
        lineIndicatorsParent.SetActive(false);

        // hide all aiming objects + show result objects
        for (int i = 0; i < totalAnswerAmount; i++)
        {
            aimingObjectArray[i].GetComponent<TweenScale>().enabled = false;
            aimingObjectArray[i].transform.localScale = Vector3.one;
            resultAimObjectArray[i].transform.localPosition = aimingObjectArray[i].transform.localPosition;
            resultAimObjectArray[i].SetActive(true);
        }

        // panel move out
        TweenPosition.Begin(questionPanel, 0.3f, new Vector3(0.0f, -1500.0f, 0.0f));

        yield return new WaitForSeconds(0.5f);

        // airship come in
        sfxAudioSource.PlayOneShot(airshipInAudio);
        TweenPosition.Begin(airshipSpriteObject, 1.0f, new Vector3(300, initialAirshipPosition.y, 0.0f));

        yield return new WaitForSeconds(1.0f);

        // airship stop
        TweenPosition.Begin(airshipSpriteObject, 0.5f, initialAirshipPosition);

        yield return new WaitForSeconds(1.0f);

        // door open
        StartCoroutine(StartDoorOpenAnimation());

        // police walk in
        policeScriptArray[0].PlayPoliceWalkIntoBuilding(0.0f);
        policeScriptArray[1].PlayPoliceWalkIntoBuilding(0.5f);

        yield return new WaitForSeconds(2.0f);

        policeScriptArray[0].PlayPoliceWalkOutBuilding();

        yield return new WaitForSeconds(0.5f);

        // suspect walk out
        for (int i = 0; i < totalAnswerAmount; i++)
        {
            // start suspects out
            float tempDelay = i * 0.5f;

            suspectScriptArray[i].PlaySuspectWalkOutBuilding(isAimCorrectArray[i], tempDelay);
        }

        // play laugh audio if is not correct
        if (isCorrect == false)
        {
            // For each missed suspect the aim and its result marker are hidden and the answer
            // marker, already at the true cell, fades in with a bounce.
            for (int i = 0; i < totalAnswerAmount; i++)
            {
                if (isAimCorrectArray[i] == false)
                {
                    aimingObjectArray[i].SetActive(false);
                    resultAimObjectArray[i].SetActive(false);
                    TweenAlpha.Begin(answerObjectArray[i], 0.5f, 1.0f, 0.0f).method = UITweener.Method.BounceIn;
                }
            }

            sfxAudioSource.PlayOneShot(laughAudio);
        }

        // Waits 0.7 s per suspect so every staggered walk-out can finish before the second
        // policeman leaves.
        yield return new WaitForSeconds(totalAnswerAmount * 0.7f);

        policeScriptArray[1].PlayPoliceWalkOutBuilding();

        yield return new WaitForSeconds(2.0f);

        policeScriptArray[0].ResetPoliceOutScreen();
        policeScriptArray[1].ResetPoliceOutScreen();

        for (int i = 0; i < totalAnswerAmount; i++)
        {
            suspectScriptArray[i].ResetSuspectOutScreen();
        }

        // sliding door close
        StartCoroutine(StartDoorCloseAnimation());

        yield return new WaitForSeconds(0.5f);

        // airship come out
        sfxAudioSource.PlayOneShot(airshipOutAudio);
        TweenPosition.Begin(airshipSpriteObject, 0.5f, new Vector3(-300.0f, initialAirshipPosition.y, 0.0f));

        yield return new WaitForSeconds(0.5f);

        // airship stop

        TweenPosition.Begin(airshipSpriteObject, 1.0f, new Vector3(-1500.0f, 800, 0.0f));

        if (isCorrect == true)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            // ShowCorrect and ShowWrong come from the base class and run alongside the sounds.
            ShowCorrect();

            yield return new WaitForSeconds(1.5f);

            // The correct count is raised before the score is computed below, so this answer
            // counts in it.
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";

            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
            ShowWrong();

            yield return new WaitForSeconds(2.0f);

            userAnswer.correct = "0";

            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);
        }
        
        yield return new WaitForSeconds(1.0f);

        // bring up cover
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1.0f, 1.0f, 1.0f));

        // The answer is stored with the question id and the coordinate text built in
        // OnAnswerSubmitted.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);
        // Score is 1000 per correct answer so far, so three correct gives "3000"; it is set before
        // the accuracy-mode reset below, so that reset does not lower it.
        SetUserScore((GetUserCorrectCount() * 1000).ToString());

        yield return new WaitForSeconds(1.0f);

        // The correct count is reset before EndGame only in accuracy mode.
        if (isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            ResetUserCorrectCount();
            EndGame();
        }
        else
        {
            // Every other case, a wrong answer outside accuracy mode included, goes on through the
            // base class's NextQuestion.
            NextQuestion();
        }
    }

    /// <summary>
    /// Locks swiping and hides submit for 0.2 s while the aim tweens for 0.1 s, then unlocks both;
    /// since submit is hidden for the whole wait, an answer cannot be sent while an aim is moving.
    /// </summary>
    private IEnumerator StartSwipingAimAnimation(GameObject in_aimObject, Vector3 in_targetPosition)
    {
        isAbleSwiping = false;
        OnOffButtons(false);
        TweenPosition.Begin(in_aimObject, 0.1f, in_targetPosition);
        yield return new WaitForSeconds(0.2f);
        isAbleSwiping = true;
        OnOffButtons(true);
    }

    /// <summary>
    /// Each door slides 100 units outward from its captured start in 0.5 s; the coroutine only
    /// starts the tweens and finishes a frame later, so callers do not wait for the doors.
    /// </summary>
    private IEnumerator StartDoorOpenAnimation()
    {
        TweenPosition.Begin(leftDoorSpriteObject, 0.5f, new Vector3(initialLeftDoorPosition.x - 100, initialLeftDoorPosition.y, 0.0f));
        TweenPosition.Begin(rightDoorSpriteObject, 0.5f, new Vector3(initialRightDoorPosition.x + 100, initialRightDoorPosition.y, 0.0f));
        yield return null;
    }

    /// <summary>
    /// Returns both doors to the positions captured in OnStart, again without waiting for the
    /// tweens.
    /// </summary>
    private IEnumerator StartDoorCloseAnimation()
    {
        TweenPosition.Begin(leftDoorSpriteObject, 0.5f, initialLeftDoorPosition);
        TweenPosition.Begin(rightDoorSpriteObject, 0.5f, initialRightDoorPosition);
        yield return null;
    }

    /// <summary>
    /// Waits one frame and ends without changing anything.
    /// </summary>
    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Only logs; tutorial steps are advanced by OnClickTapAnywhereContainer and the submit
    /// coroutine.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }
}
