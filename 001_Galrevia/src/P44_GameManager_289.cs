/*
 * Runs a three-choice shape quiz. Each question's text is shown with three shape objects in left,
 * middle and right slots of a sliding parent; the player slides between slots with buttons or
 * swipes and submits the shape in view. InitializeQuestion resets the scene, shuffles which slot
 * each option takes and starts an intro coroutine. During the tutorial it reads five built-in
 * questions, otherwise the deserialized server questions. On submit the shape in view is compared
 * with answer_option_1, and a coroutine plays feedback, records the answer and score, then ends
 * the game or moves on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.UI;

/// <summary>
/// Overrides hooks of GameManager_ZapZapMath. Game status, question index, answer list, score and
/// the useDummyData flag come from base members such as GetCurrentGameStatus,
/// GetCurrentQuestionIndex and AddUserAnswerIntoList.
/// </summary>
public class P44_GameManager_289 : GameManager_ZapZapMath
{
    /// <summary>
    /// Filled by DeserializeObjectFromJson and null until then, so real questions can only be read
    /// after JSON has been deserialized.
    /// </summary>
    private JsonResponse_P289 questionData;
    private List<ResponseQuestion_P289> dummyQuestionList;
    /// <summary>
    /// Question currently on screen. It starts as an empty instance so it is never null before the
    /// first setup, and each SetUp...Question call replaces the reference with a list entry.
    /// </summary>
    private ResponseQuestion_P289 currentQuestionClass = new ResponseQuestion_P289();
    private int tutorialIndex;

    [Header("===================================")]
    [Header("Tutorial Setting")]
    [Header("===================================")]
    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public bool isInteractiveTutorial;
    /// <summary>
    /// Result of the latest submission. OnAnswerSubmitted clears it before each check, and the
    /// submit coroutines branch on it.
    /// </summary>
    public bool isCorrect;

    private string tutorialText1 = "Read the question and look at the options given.";
    private string tutorialText2 = "Click or swipe left or right to choose the real answer.";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";

    [Header("===================================")]
    [Header("Game Setting")]
    [Header("===================================")]
    public int currentQuestionId;
    public GameObject pauseMenuPanel;
    /// <summary>
    /// A press counts as a swipe only when it is released within 0.5 seconds and ends more than 50
    /// pixels from where it started.
    /// </summary>
    private float maxSwipeTime = 0.5f;
    private float minSwipeDist = 50f;
    /// <summary>
    /// True while a question wants its 3D options visible. Update reads it to hide the option
    /// camera while the pause panel is open and to show it again afterwards.
    /// </summary>
    public bool isOnCamera3D;
    public GameObject submitButtonObject;
    public GameObject leftButtonObject;
    public GameObject rightButtonObject;
    public GameObject questionLabelObject;
    public GameObject speechLabelObject;
    public GameObject bottomQuestionPanel;
    public GameObject optionCamera3D;
    public GameObject optionParent;
    public GameObject[] buttonHighlightObjectArray = new GameObject[3];
    public GameObject userChosenOptionObject;

    public GameObject squareOptionObject;
    public GameObject circleOptionObject;
    public GameObject triangleOptionObject;
    public GameObject rectangleOptionObject;
    public GameObject cubeOptionObject;
    public GameObject cuboidOptionObject;
    public GameObject pyramidOptionObject;
    public GameObject cylinderOptionObject;
    /// <summary>
    /// Slot the sliding parent currently shows: "left", "middle" or "right". It is set to the
    /// target as soon as a slide starts, while the tween still runs, and submissions read it to
    /// find the chosen option.
    /// </summary>
    private string optionParentPositionID;
    public string userAnswerString;

    [Header("===================================")]
    [Header("Animation Setting")]
    [Header("===================================")]
    public GameObject blackCoverSpriteObject;
    public GameObject blackCoverNGUIObject;

    public GameObject chefObject;
    public GameObject giftObject;
    public GameObject correctIconSprite;
    public GameObject wrongIconSprite;
    public GameObject giftParticle;
    public AudioClip helloAudio;
    public AudioClip giftWarpingAudio;
    public AudioClip happyAudio;
    public AudioClip angryAudio;
    public AudioClip switchingOptionAudio;
    public AudioClip instructionInOutAudio;
    public AudioSource sfxAudioSource;

    /// <summary>
    /// Parent x that brings option 0, the correct answer, into view: 600 when it sits in slot 0, 0
    /// in slot 1, and -600 in slot 2. These match the offsets the left and right buttons use.
    /// </summary>
    private float answerPosX;
    /// <summary>
    /// Set when a press starts while swiping is allowed. A release only counts as a swipe if this
    /// is still set.
    /// </summary>
    public bool isTouchingScreen;
    /// <summary>
    /// Follows the submit flag passed to OnOffButtons, so swipes work exactly when the submit
    /// button does.
    /// </summary>
    public bool isAbleSwiping;
    private Vector2 initialTouchPosition;
    private Vector3 currentTouchPosition;
    private float touchStartTime;

    /// <summary>
    /// Recorded in OnStart. Before each question the panel is pushed to y -1500, and the intro
    /// tweens it back to this position.
    /// </summary>
    private Vector3 initialBottomQuestionPanelPosition;

    /// <summary>
    /// Recorded in OnStart. The gift grows back to this scale after a correct answer, and the black
    /// cover is reset to its own recorded scale.
    /// </summary>
    private Vector3 initialGiftScale;
    private Vector3 initialBlackCoverScale;

    private Animator chefAnimator;

    static Dictionary<string, int> eep;

    /// <summary>
    /// Index i holds the object for answer_option_(i+1), not the object in screen slot i. Slot
    /// lookups go through each option's optionPositionID instead.
    /// </summary>
    public GameObject[] optionObjectArray = new GameObject[3];
    /// <summary>
    /// Anchor objects indexed by slot: 0 left, 1 middle, 2 right.
    /// </summary>
    public GameObject[] initialPositionObjectArray = new GameObject[3];
    /// <summary>
    /// Slot given to each option: randomArrangementArray[i] is the slot of option i. After
    /// RandomizeOptionArrangement it is always one of the six orderings of 0, 1 and 2.
    /// </summary>
    public int[] randomArrangementArray = new int[3];

    /// <summary>
    /// Tutorial questions. GenerateDummyQuestions fills them in and collects them into
    /// dummyQuestionList.
    /// </summary>
    ResponseQuestion_P289 dummyQuestion1 = new ResponseQuestion_P289();
    ResponseQuestion_P289 dummyQuestion2 = new ResponseQuestion_P289();
    ResponseQuestion_P289 dummyQuestion3 = new ResponseQuestion_P289();
    ResponseQuestion_P289 dummyQuestion4 = new ResponseQuestion_P289();
    ResponseQuestion_P289 dummyQuestion5 = new ResponseQuestion_P289();

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Newtonsoft fills the typed data property declared on JsonResponse_P289, so questions
        // come back as ResponseQuestion_P289 with their three answer option fields.
        this.questionData = JsonConvert.DeserializeObject<JsonResponse_P289>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        // Hands the base class the typed data through its ResponseData type. It throws if called
        // before DeserializeObjectFromJson has set questionData.
        return questionData.data;
    }

    protected ResponseQuestion_P289 GetCurrentQuestion()
    {
        // useDummyData is set by SetUpDummyQuestion or SetUpRealQuestion just before they call
        // here, so it decides which list is read. Both lists share the base question index, and
        // the dummy list holds only five entries.
        if (!useDummyData)
        {
            return questionData.data.questions[GetCurrentQuestionIndex()];
        }

        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        isInteractiveTutorial = false;
        isCorrect = false;
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();
        OffAllInteractiveTutorialObjects();
        // These three values must be captured before ResetObjectsBeforeQuestion first moves or
        // scales the objects, because every later reset and intro tween returns to them.
        initialBottomQuestionPanelPosition = bottomQuestionPanel.transform.localPosition;
        initialGiftScale = giftObject.transform.localScale;
        initialBlackCoverScale = blackCoverSpriteObject.transform.localScale;
        // The NGUI cover stays on until an intro coroutine turns it off, and a finished submission
        // turns it back on.
        blackCoverNGUIObject.SetActive(true);

        chefAnimator = chefObject.GetComponent<Animator>();

        // Tutorial questions are built at start so the tutorial can run without server data.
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

    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus().ToString());
        // The reset runs for every status. Only TUTORIAL and GAME_STARTED then set up a question;
        // any other status just leaves the scene reset with all buttons off.
        ResetObjectsBeforeQuestion();
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            // Setup must come before the coroutine, because the coroutine's first step puts the
            // options prepared by SetUpOptions on screen.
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
        isCorrect = false;
        // Both lookups use the slot currently in view, so the player's answer is whatever option
        // sits there. The answer string is that option script's shape type as text.
        userAnswerString = ReturnOptionNameAccordingPositionID(optionParentPositionID);
        userChosenOptionObject = ReturnOptionObjectAccordingPositionID(optionParentPositionID);
        Debug.Log("user answer: " + userAnswerString + ", option name: " + userChosenOptionObject.name);
        // The speech bubble shrinks away at once, before any feedback starts.
        TweenScale.Begin(speechLabelObject, 0.2f, Vector3.zero);
        // Correct only when that text equals answer_option_1. Example: with arrangement {1, 2, 0}
        // and the view at "left", slot 0 holds option 3, so its shape is compared and the answer
        // is wrong.
        if (userAnswerString == currentQuestionClass.answer_option_1)
        {
            isCorrect = true;
        }
        // Statuses other than GAME_STARTED and TUTORIAL only compute isCorrect and play nothing.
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
        // Each following question goes through the same reset and intro as the first one.
        InitializeQuestion();
    }

    protected override void GenerateDummyQuestions()
    {
        // Builds a new list on each call but reuses the same five question objects, overwriting
        // their fields. Each answer code must be one that SetUpOptionDetail handles, and
        // answer_option_1 is the code checked as correct.
        dummyQuestionList = new List<ResponseQuestion_P289>();
        dummyQuestion1.id = "1";
        dummyQuestion1.question = "It's a cube.";
        dummyQuestion1.answer_option_1 = "BX";
        dummyQuestion1.answer_option_2 = "LBX";
        dummyQuestion1.answer_option_3 = "PR";
        dummyQuestion1.difficulty = "1";

        dummyQuestion2.id = "2";
        dummyQuestion2.question = "It's a circle.";
        dummyQuestion2.answer_option_1 = "C";
        dummyQuestion2.answer_option_2 = "T";
        dummyQuestion2.answer_option_3 = "PR";
        dummyQuestion2.difficulty = "1";

        dummyQuestion3.id = "3";
        dummyQuestion3.question = "It's a cylinder";
        dummyQuestion3.answer_option_1 = "CL";
        dummyQuestion3.answer_option_2 = "R";
        dummyQuestion3.answer_option_3 = "LBX";
        dummyQuestion3.difficulty = "1";

        dummyQuestion4.id = "4";
        dummyQuestion4.question = "It's a triangle";
        dummyQuestion4.answer_option_1 = "T";
        dummyQuestion4.answer_option_2 = "S";
        dummyQuestion4.answer_option_3 = "C";
        dummyQuestion4.difficulty = "1";

        dummyQuestion5.id = "5";
        dummyQuestion5.question = "It's a rectangle";
        dummyQuestion5.answer_option_1 = "R";
        dummyQuestion5.answer_option_2 = "S";
        dummyQuestion5.answer_option_3 = "BX";
        dummyQuestion5.difficulty = "1";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    void Update()
    {
        // The option shapes are drawn by a separate camera. It is hidden while the pause panel's x
        // scale is above 0.2 and shown again below 0.2, but only when a question has the camera in
        // use. A scale of exactly 0.2 changes nothing.
        if (pauseMenuPanel.transform.localScale.x > 0.2f && isOnCamera3D)
        {
            optionCamera3D.SetActive(false);
        }
        else if (pauseMenuPanel.transform.localScale.x < 0.2f && isOnCamera3D)
        {
            optionCamera3D.SetActive(true);
        }

        if (isAbleSwiping)
        {
            // Touch input is read only on Android and iOS players, and mouse input only on Windows
            // and macOS players and editors. Other platforms get no swipes, only button clicks.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (Input.touchCount > 0)
                {
                    // Only the first touch is tracked; further fingers are ignored.
                    Touch touch = Input.touches[0];
                    switch (touch.phase)
                    {
                        case TouchPhase.Began:
                            initialTouchPosition = touch.position;
                            touchStartTime = Time.time;
                            isTouchingScreen = true;
                            break;

                        case TouchPhase.Moved:
                            break;

                        case TouchPhase.Canceled:
                            isTouchingScreen = false;
                            break;

                        case TouchPhase.Ended:
                            // Example: a finger moving 80 pixels right in 0.3 s is under 0.5 s and
                            // over 50 pixels, so it is a right swipe. The same move taking 0.6 s
                            // is ignored.
                            float touchDuration = Time.time - touchStartTime;
                            float touchDist = (touch.position - initialTouchPosition).magnitude;
                            if (isTouchingScreen && touchDuration < maxSwipeTime && touchDist > minSwipeDist)
                            {
                                Vector2 touchDirection = (touch.position - initialTouchPosition);
                                Vector2 directionType = Vector2.zero;
                                // directionType is passed by value, so CheckSwipeDirection works
                                // on its own copy and this local stays zero.
                                CheckSwipeDirection(touchDirection, directionType);
                            }
                            // Cleared on every release, so each swipe needs a fresh press.
                            isTouchingScreen = false;
                            break;
                    }
                }
            }

            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
            {
                // Mouse button 0 mirrors the touch phases: the press acts as Began and the release
                // as Ended.
                if (Input.GetMouseButtonDown(0))
                {
                    initialTouchPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    touchStartTime = Time.time;
                    isTouchingScreen = true;
                }

                if (Input.GetMouseButtonUp(0))
                {
                    float touchDuration = Time.time - touchStartTime;
                    Vector2 endTouchPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    float touchDist = (endTouchPosition - initialTouchPosition).magnitude;
                    if (isTouchingScreen && touchDuration < maxSwipeTime && touchDist > minSwipeDist)
                    {
                        Vector2 touchDirection = (endTouchPosition - initialTouchPosition);
                        Vector2 directionType = Vector2.zero;
                        CheckSwipeDirection(touchDirection, directionType);
                    }
                    isTouchingScreen = false;
                }
            }
        }
    }

    public void OnClickContinueGameButton()
    {
        // Hides every tutorial object and highlight before handing over to the real game through
        // the base StartGame.
        OffAllInteractiveTutorialObjects();
        isInteractiveTutorial = false;
        ProceedToPlayingGame();
    }

    public void OnClickTapAnywhereContainer()
    {
        // Acts only while the first tutorial step is shown, so taps at later steps do nothing. It
        // moves to the second step and is where the tutorial first enables the buttons, swiping
        // and the button highlights.
        if (tutorialStepObjectList[0].activeSelf)
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            tapAnywhereContainer.SetActive(false);
            OnOffButtons(true, true, true);
            foreach (GameObject btn in buttonHighlightObjectArray) //3 option buttons
            {
                btn.SetActive(true);
            }
        }
    }

    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }

    public void OnClickLeftButton()
    {
        Debug.Log("click left button to see left option");
        // Moving the parent to +600 brings the left slot into view. Arguments are target x, left
        // on, right on, submit on. At "left" the left button stays off because no slot lies
        // further left; from "left" this method only logs.
        if (optionParentPositionID == "middle")
        {
            StartCoroutine(RunChangeOptionTransitionAnimation(600f, false, true, true));
            optionParentPositionID = "left";
        }
        else if (optionParentPositionID == "right")
        {
            StartCoroutine(RunChangeOptionTransitionAnimation(0f, true, true, true));
            optionParentPositionID = "middle";
        }
        else
        {
            Debug.Log("error on click left button");
        }
    }

    public void OnClickRightButton()
    {
        Debug.Log("click right button to see right option");
        // Mirrors the left button: -600 shows the right slot, and the right button stays off
        // there. From "right" this method only logs.
        if (optionParentPositionID == "middle")
        {
            StartCoroutine(RunChangeOptionTransitionAnimation(-600f, true, false, true));
            optionParentPositionID = "right";
        }
        else if (optionParentPositionID == "left")
        {
            StartCoroutine(RunChangeOptionTransitionAnimation(0f, true, true, true));
            optionParentPositionID = "middle";
        }
        else
        {
            Debug.Log("error on click right button");
        }
    }

    private void CheckSwipeDirection(Vector2 in_touchDirection, Vector2 in_directionType)
    {
        // A swipe with the larger horizontal part moves the view. A right swipe acts as the left
        // button and a left swipe as the right button, so the options follow the finger. Vertical
        // swipes and exact diagonals, where |x| equals |y|, only log.
        if (Mathf.Abs(in_touchDirection.x) > Mathf.Abs(in_touchDirection.y))
        {
            in_directionType = Vector2.right * Mathf.Sign(in_touchDirection.x);
            if (in_directionType.x != 0)
            {
                if (in_directionType.x > 0)
                {
                    Debug.Log("swipe right: " + in_directionType.x);
                    OnClickLeftButton();
                }
                else
                {
                    Debug.Log("swipe left: " + in_directionType.x);
                    OnClickRightButton();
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
                    Debug.Log("swipe up: " + in_directionType.y);
                }
                else
                {
                    Debug.Log("swipe down: " + in_directionType.y);
                }
            }
        }
    }

    public void StopTypingAudio()
    {
        Debug.Log("stop typing audio");
    }

    private void SetUpDummyQuestion()
    {
        // The flag must be set before GetCurrentQuestion, which reads it to choose the dummy list.
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion();
        Debug.Log("set up dummy question: " + currentQuestionClass.question + ", option list: " + currentQuestionClass.answer_option_1 + ", " + currentQuestionClass.answer_option_2 + ", " + currentQuestionClass.answer_option_3);
        SetUpOptions();
    }

    private void SetUpRealQuestion()
    {
        // Clearing the flag before GetCurrentQuestion makes it read the deserialized server
        // questions.
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion();
        Debug.Log("set up question: " + currentQuestionClass.question + ", option list: " + currentQuestionClass.answer_option_1 + ", " + currentQuestionClass.answer_option_2 + ", " + currentQuestionClass.answer_option_3);
        SetUpOptions();
    }

    private void SetUpOptions()
    {
        // Option i is placed at the anchor of slot randomArrangementArray[i] and told that slot
        // ID. Example: with {2, 0, 1}, option 1 goes right, option 2 left and option 3 middle.
        optionObjectArray[0] = SetUpOptionDetail(currentQuestionClass.answer_option_1, initialPositionObjectArray[randomArrangementArray[0]], randomArrangementArray[0]);
        optionObjectArray[1] = SetUpOptionDetail(currentQuestionClass.answer_option_2, initialPositionObjectArray[randomArrangementArray[1]], randomArrangementArray[1]);
        optionObjectArray[2] = SetUpOptionDetail(currentQuestionClass.answer_option_3, initialPositionObjectArray[randomArrangementArray[2]], randomArrangementArray[2]);

        // This loop only logs which option landed in the middle slot.
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            if (randomArrangementArray[i] == 1)//has order containing middle position, found middle position object
            {
                Debug.Log("middle is optionObject" + i + ", answerPosX: " + answerPosX);
            }
        }

        questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(currentQuestionClass.question);

        // Size questions are detected by the words "biggest" and "smallest" in the untranslated
        // question text, matched case-sensitively. Because option 1 is the answer, "biggest"
        // shrinks options 2 and 3 to 0.6, and "smallest" shrinks option 1 to 0.6.
        if(currentQuestionClass.question.Contains("biggest"))
        {
            Debug.Log("question about biggest");
            optionObjectArray[1].transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            optionObjectArray[2].transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        }
        else if(currentQuestionClass.question.Contains("smallest"))
        {
            Debug.Log("question about smallest");
            optionObjectArray[0].transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        }
    }

    /// <summary>
    /// Maps a shape code to one of the eight scene shape objects and passes it the slot anchor and
    /// ID through P44_OptionScript_289. Each code has a single object, so one code used twice in a
    /// question returns the same object twice. Unknown codes log and return null.
    /// </summary>
    private GameObject SetUpOptionDetail(string in_shapeID, GameObject in_positionObject, int in_positionID)
    {
        GameObject option;
        switch (in_shapeID)
        {
            case "BX":
                cubeOptionObject.GetComponent<P44_OptionScript_289>().SetUpOption(in_positionObject, in_positionID);
                option = cubeOptionObject;
                break;

            case "LBX":
                cuboidOptionObject.GetComponent<P44_OptionScript_289>().SetUpOption(in_positionObject, in_positionID);
                option = cuboidOptionObject;
                break;

            case "PR":
                pyramidOptionObject.GetComponent<P44_OptionScript_289>().SetUpOption(in_positionObject, in_positionID);
                option = pyramidOptionObject;
                break;

            case "CL":
                cylinderOptionObject.GetComponent<P44_OptionScript_289>().SetUpOption(in_positionObject, in_positionID);
                option = cylinderOptionObject;
                break;

            case "S":
                squareOptionObject.GetComponent<P44_OptionScript_289>().SetUpOption(in_positionObject, in_positionID);
                option = squareOptionObject;
                break;

            case "R":
                rectangleOptionObject.GetComponent<P44_OptionScript_289>().SetUpOption(in_positionObject, in_positionID);
                option = rectangleOptionObject;
                break;
            case "T":
                triangleOptionObject.GetComponent<P44_OptionScript_289>().SetUpOption(in_positionObject, in_positionID);
                option = triangleOptionObject;
                break;
            case "C":
                circleOptionObject.GetComponent<P44_OptionScript_289>().SetUpOption(in_positionObject, in_positionID);
                option = circleOptionObject;
                break;
            default:
                Debug.Log("error to return option detail: " + in_shapeID);
                option = null;
                break;
        }
        return option;
    }

    private string ReturnOptionNameAccordingPositionID(string in_currentPositionState)
    {
        // Maps the slot name to its ID (left 0, middle 1, right 2) and returns the shape type text
        // of the option whose optionPositionID matches. An unknown name gives -1, which no option
        // carries, so the result stays empty.
        int in_positionID = -1;
        string shapeName = string.Empty;
        if (in_currentPositionState == "left")
        {
            in_positionID = 0;
        }
        else if (in_currentPositionState == "middle")
        {
            in_positionID = 1;
        }
        else if (in_currentPositionState == "right")
        {
            in_positionID = 2;
        }

        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            int targetPositionID = optionObjectArray[i].GetComponent<P44_OptionScript_289>().optionPositionID;
            if (targetPositionID == in_positionID)
            {
                shapeName = optionObjectArray[i].GetComponent<P44_OptionScript_289>().optionShapeType.ToString();
            }
        }
        return shapeName;
    }

    private GameObject ReturnOptionObjectAccordingPositionID(string in_currentPositionState)
    {
        // Same slot lookup as ReturnOptionNameAccordingPositionID but returns the option object
        // itself, or null when no option matches.
        int in_positionID = -1;
        GameObject shapeObject = null;
        if (in_currentPositionState == "left")
        {
            in_positionID = 0;
        }
        else if (in_currentPositionState == "middle")
        {
            in_positionID = 1;
        }
        else if (in_currentPositionState == "right")
        {
            in_positionID = 2;
        }

        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            int targetPositionID = optionObjectArray[i].GetComponent<P44_OptionScript_289>().optionPositionID;
            if (targetPositionID == in_positionID)
            {
                shapeObject = optionObjectArray[i];
            }
        }
        return shapeObject;
    }


    private void OffAllShapeObjects()
    {
        cubeOptionObject.SetActive(false);
        cuboidOptionObject.SetActive(false);
        pyramidOptionObject.SetActive(false);
        cylinderOptionObject.SetActive(false);
        squareOptionObject.SetActive(false);
        rectangleOptionObject.SetActive(false);
        triangleOptionObject.SetActive(false);
        circleOptionObject.SetActive(false);

        // Resetting the scale to one undoes the 0.6 shrink from size questions and the shrink to
        // zero after a correct answer.
        cubeOptionObject.transform.localScale = Vector3.one;
        cuboidOptionObject.transform.localScale = Vector3.one;
        pyramidOptionObject.transform.localScale = Vector3.one;
        cylinderOptionObject.transform.localScale = Vector3.one;
        squareOptionObject.transform.localScale = Vector3.one;
        rectangleOptionObject.transform.localScale = Vector3.one;
        triangleOptionObject.transform.localScale = Vector3.one;
        circleOptionObject.transform.localScale = Vector3.one;
    }

    private void RandomizeOptionArrangement()
    {
        // Range with int arguments excludes the upper bound, so rand is 0 to 5 and the default
        // branch is not reached. answerPosX follows where option 0 lands: cases 0-1 put it left
        // (600), 2-3 middle (0), 4-5 right (-600).
        int rand = UnityEngine.Random.Range(0, 6);
        Debug.Log("randomize options arrangement with ID: " + rand);
        switch (rand)
        {
            case 0:
                randomArrangementArray = new int[] { 0, 1, 2 };
                answerPosX = 600f;
                break;
            case 1:
                randomArrangementArray = new int[] { 0, 2, 1 };
                answerPosX = 600f;
                break;
            case 2:
                randomArrangementArray = new int[] { 1, 0, 2 };
                answerPosX = 0f;
                break;
            case 3:
                randomArrangementArray = new int[] { 1, 2, 0 };
                answerPosX = 0f;
                break;
            case 4:
                randomArrangementArray = new int[] { 2, 1, 0 };
                answerPosX = -600f;
                break;
            case 5:
                randomArrangementArray = new int[] { 2, 0, 1 };
                answerPosX = -600f;
                break;
            default:
                Debug.Log("error randomize option arrangement");
                break;
        }
    }

    private void SetUpSpriteSize(UI2DSprite in_spriteClass, int in_width, int in_height)
    {
        in_spriteClass.width = in_width;
        in_spriteClass.height = in_height;
    }

    private void ResetObjectsBeforeQuestion()
    {
        // Randomizing must come first, because SetUpOptions, called after this reset, reads
        // randomArrangementArray.
        RandomizeOptionArrangement();
        userAnswerString = string.Empty;
        userChosenOptionObject = null;

        // The view jumps back to the middle slot at x 0 without a tween.
        optionParent.transform.localPosition = Vector3.zero;
        optionParentPositionID = "middle";
        optionCamera3D.SetActive(false);
        isOnCamera3D = false;
        OffAllShapeObjects();

        blackCoverSpriteObject.SetActive(true);
        blackCoverSpriteObject.transform.localScale = initialBlackCoverScale;
        correctIconSprite.SetActive(false);
        wrongIconSprite.SetActive(false);
        speechLabelObject.transform.localScale = Vector3.zero;

        // The question panel is pushed off screen so the intro can bounce it back in.
        bottomQuestionPanel.transform.localPosition = new Vector3(0f, -1500f, 0f);
        giftObject.transform.localScale = Vector3.zero;
        giftParticle.SetActive(false);

        // All buttons and swiping stay off until the intro coroutine enables them.
        OnOffButtons(false, false, false);
    }

    /// <summary>
    /// Runs after a wrong tutorial answer. It slides the view back to the middle with the usual
    /// transition, which re-enables all three buttons after 0.2 s; the arrangement is kept, so the
    /// options stay in their slots.
    /// </summary>
    private void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
        userChosenOptionObject = null;
        StartCoroutine(RunChangeOptionTransitionAnimation(0f, true, true, true));
        optionParentPositionID = "middle";
    }

    private void PutOptionsOnScreen()
    {
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            // Every entry of optionObjectArray must be non-null here, since each is asked for its
            // option script.
            optionObjectArray[i].GetComponent<P44_OptionScript_289>().PutOptionInScreen();
        }
    }

    private void OffAllInteractiveTutorialObjects()
    {
        tutorialMainParent.SetActive(false);
        foreach (GameObject step in tutorialStepObjectList)
        {
            step.SetActive(false);
        }
        foreach (GameObject btn in buttonHighlightObjectArray)
        {
            btn.SetActive(false);
        }
    }
    private void OnOffButtons(bool in_isOnSubmit, bool in_isOnLeft, bool in_isOnRight)
    {
        // Each button has its collider switched and its alpha tweened to 1 or 0 over 0.1 s, so a
        // hidden button also ignores clicks.
        submitButtonObject.GetComponent<BoxCollider2D>().enabled = in_isOnSubmit;
        if (in_isOnSubmit)
        {
            TweenAlpha.Begin(submitButtonObject, 0.1f, 1f, 0f);
        }
        else
        {
            TweenAlpha.Begin(submitButtonObject, 0.1f, 0f, 0f);
        }

        leftButtonObject.GetComponent<BoxCollider2D>().enabled = in_isOnLeft;
        if (in_isOnLeft)
        {
            TweenAlpha.Begin(leftButtonObject, 0.1f, 1f, 0f);
        }
        else
        {
            TweenAlpha.Begin(leftButtonObject, 0.1f, 0f, 0f);
        }

        rightButtonObject.GetComponent<BoxCollider2D>().enabled = in_isOnRight;
        if (in_isOnRight)
        {
            TweenAlpha.Begin(rightButtonObject, 0.1f, 1f, 0f);
        }
        else
        {
            TweenAlpha.Begin(rightButtonObject, 0.1f, 0f, 0f);
        }
        isAbleSwiping = in_isOnSubmit;
    }

    private void PlayFeedbackAudio(AudioSource in_audioSource, AudioClip in_clip, bool in_isLoop)
    {
        // Looping audio replaces the source's clip and restarts it. One-off clips use PlayOneShot,
        // which plays over whatever the source is already playing.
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

    IEnumerator RunChangeOptionTransitionAnimation(float in_targetPosX, bool in_isOnLeft, bool in_isOnRight, bool in_isOnSubmit)
    {
        // All buttons and swiping are off while the slide starts. After 0.2 s, before the 0.3 s
        // tween ends, the requested states apply. This coroutine takes left, right, submit while
        // OnOffButtons takes submit, left, right, and the last line reorders them.
        OnOffButtons(false, false, false);
        TweenPosition.Begin(optionParent, 0.3f, new Vector3(in_targetPosX, 0f, 0f)).method = UITweener.Method.EaseInOut;

        sfxAudioSource.PlayOneShot(switchingOptionAudio);

        yield return new WaitForSeconds(0.2f);
        OnOffButtons(in_isOnSubmit, in_isOnLeft, in_isOnRight);
    }

    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        PutOptionsOnScreen();

        optionCamera3D.SetActive(true);
        isOnCamera3D = true;
        blackCoverNGUIObject.SetActive(false);
        // Slides the view to the middle with every button off. In the tutorial they stay off until
        // the tap on the first step.
        StartCoroutine(RunChangeOptionTransitionAnimation(0f, false, false, false));
        // Layer -1 and normalized time 0 restart the idle state from its first frame.
        chefAnimator.Play("ChefIdle_SP", -1, 0f);

        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);

        // Brings the question panel back from y -1500 to its recorded position over one second.
        TweenPosition.Begin(bottomQuestionPanel, 1f, initialBottomQuestionPanelPosition).method = UITweener.Method.BounceIn;

        yield return new WaitForSeconds(1.5f);
        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);

        yield return new WaitForSeconds(0.3f);
        tapAnywhereContainer.SetActive(true);
    }

    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");
        OnOffButtons(false, false, false);

        if (isCorrect)
        {
            // The gift appears where the chosen option stood and grows to its recorded scale while
            // the option shrinks to zero over the same second.
            giftObject.transform.localPosition = userChosenOptionObject.transform.localPosition;

            giftParticle.transform.localPosition = userChosenOptionObject.transform.localPosition;
            giftParticle.SetActive(true);
            giftParticle.GetComponent<ParticleSystem>().Play();
            sfxAudioSource.PlayOneShot(giftWarpingAudio);

            TweenScale.Begin(giftObject, 1f, initialGiftScale).method = UITweener.Method.BounceIn;
            TweenScale.Begin(userChosenOptionObject, 1f, Vector3.zero);

            yield return new WaitForSeconds(2f);

            optionCamera3D.SetActive(false);
            isOnCamera3D = false;
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);

            yield return new WaitForSeconds(0.1f);
            // After a correct tutorial answer the buttons stay off, and the third tutorial step
            // replaces the second.
            tutorialStepObjectList[1].SetActive(false);
            tutorialStepObjectList[2].SetActive(true);
        }
        else
        {
            // Shows the wrong-answer text for one second, slides back to the middle, then restores
            // the instruction text a second later. The same question repeats with the same
            // arrangement.
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
            yield return new WaitForSeconds(1f);
            ResetQuestionForTutorial();
            yield return new WaitForSeconds(1f);
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
        }
    }

    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        PutOptionsOnScreen();

        optionCamera3D.SetActive(true);
        isOnCamera3D = true;
        blackCoverNGUIObject.SetActive(false);
        // Buttons stay off through the whole intro and are enabled only at its end, about 3.2
        // seconds after it starts (0.2 + 0.5 + 1.5 + 1).
        StartCoroutine(RunChangeOptionTransitionAnimation(0f, false, false, false));
        chefAnimator.Play("ChefIdle_SP", -1, 0f);

        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);

        TweenPosition.Begin(bottomQuestionPanel, 1f, initialBottomQuestionPanelPosition).method = UITweener.Method.BounceIn;

        yield return new WaitForSeconds(1.5f);
        sfxAudioSource.PlayOneShot(helloAudio);
        TweenScale.Begin(speechLabelObject, 0.5f, Vector3.one).method = UITweener.Method.BounceIn;
        yield return new WaitForSeconds(1f);

        OnOffButtons(true, true, true);
    }

    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer");
        // Both branches fill in the correct flag; the question id and answer are added after them.
        JsonAnswer userAnswer = new JsonAnswer();
        OnOffButtons(false, false, false);

        if(isCorrect)
        {
            giftObject.transform.localPosition = userChosenOptionObject.transform.localPosition;

            giftParticle.transform.localPosition = userChosenOptionObject.transform.localPosition;
            giftParticle.SetActive(true);
            giftParticle.GetComponent<ParticleSystem>().Play();
            sfxAudioSource.PlayOneShot(giftWarpingAudio);

            TweenScale.Begin(giftObject, 1f, initialGiftScale).method = UITweener.Method.BounceIn;

            TweenScale.Begin(userChosenOptionObject, 0.5f, Vector3.zero);

            // The happy reaction waits until the gift has finished growing.
            yield return new WaitForSeconds(1.5f);
            chefAnimator.Play("ChefHappy_SP", -1, 0f);
            sfxAudioSource.PlayOneShot(happyAudio);

            yield return new WaitForSeconds(2f);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            ShowCorrect();

            yield return new WaitForSeconds(1.5f);
            // The correct count rises before the score is computed below.
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            // The answer is always option 0, so the correct icon goes to optionObjectArray[0]'s x
            // and the wrong icon to the chosen option's x, both at z -450.
            wrongIconSprite.transform.localPosition = new Vector3(userChosenOptionObject.transform.localPosition.x, 0f, -450f);
            wrongIconSprite.SetActive(true);
            correctIconSprite.transform.localPosition = new Vector3(optionObjectArray[0].transform.localPosition.x, 0f, -450f);
            correctIconSprite.SetActive(true);
            chefAnimator.Play("ChefUnhappy_SP", -1, 0f);
            sfxAudioSource.PlayOneShot(angryAudio);

            yield return new WaitForSeconds(1f);
            // The view then slides to answerPosX so the correct option ends up in the middle.
            TweenPosition.Begin(optionParent, 0.3f, new Vector3(answerPosX, 0f, 0f)).method = UITweener.Method.EaseInOut;

            yield return new WaitForSeconds(2f);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            ShowWrong();

            yield return new WaitForSeconds(2f);
            userAnswer.correct = "0";
            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);
        }
        // Both branches end with the same closing delays. The whole correct path takes about 7.1
        // seconds and the wrong path about 7.6.
        yield return new WaitForSeconds(1f);
        OffAllShapeObjects();
        yield return new WaitForSeconds(0.1f);
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, initialBlackCoverScale);

        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;

        AddUserAnswerIntoList(userAnswer);
        // The score is 1000 per correct answer, so 3 correct gives "3000". It is set before the
        // accuracy-mode reset below.
        SetUserScore((GetUserCorrectCount() * 1000).ToString());

        yield return new WaitForSeconds(1f);
        // The NGUI cover comes back and the option camera is hidden before the game ends or the
        // next question starts.
        blackCoverNGUIObject.SetActive(true);
        optionCamera3D.SetActive(false);
        isOnCamera3D = false;

        // In accuracy mode a wrong answer ends the game and resets the correct count to zero. Every
        // other case goes on to the next question.
        if(!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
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
    /// new hides the base data property: Newtonsoft fills this typed one, while code holding the
    /// object as JsonResponse sees the base property instead.
    /// </summary>
    public class JsonResponse_P289 : JsonResponse
    {
        public new ResponseData_P289 data { get; set; }
    }

    /// <summary>
    /// Hides the base questions list with a typed list, so deserialized questions keep their three
    /// answer option fields.
    /// </summary>
    public class ResponseData_P289 : ResponseData
    {
        public new List<ResponseQuestion_P289> questions { get; set; }
    }

    /// <summary>
    /// answer_option_1 is the one checked as correct, and SetUpOptions always makes it option 0.
    /// </summary>
    public class ResponseQuestion_P289 : ResponseQuestion
    {
        public string answer_option_1;
        public string answer_option_2;
        public string answer_option_3;
    }
}
