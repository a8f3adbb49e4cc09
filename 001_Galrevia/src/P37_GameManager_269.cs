using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

/// <summary>
/// Almost every public field here is an editor reference that OnStart or the reset methods
/// dereference without checks, so a missing assignment fails at the first question rather than at
/// load.
/// </summary>
public class P37_GameManager_269 : GameManager_ZapZapMath
{
    /// <summary>
    /// Filled by DeserializeObjectFromJson and read by GetQuestionResponseData and, when
    /// useDummyData is false, by GetCurrentQuestion.
    /// </summary>
    JsonResponse_P269 questionData;

    /// <summary>
    /// The question on screen. Its difficulty is read again on every release, reset and wrong
    /// answer to choose the point color and the broken-piece sprites, so it must stay set for the
    /// whole question.
    /// </summary>
    ResponseQuestion_P269 currentQuestionClass = new ResponseQuestion_P269();
    /// <summary>
    /// Built by GenerateDummyQuestions in OnStart; GetCurrentQuestion indexes it while useDummyData
    /// is true.
    /// </summary>
    List<ResponseQuestion_P269> dummyQuestionList;

    /// <summary>
    /// Indexes 0, 1 and 2 are used as successive tutorial steps (read the question, submit, success
    /// with continue), so the list needs at least three entries.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    int tutorialIndex;
    public UILabel storyLabelClass;
    public UILabel continueGameLabelClass;

    /// <summary>
    /// Passed through GameSetting.GetLocalizedString in OnStart and shown on storyLabelClass.
    /// </summary>
    string storyTextArray = "Greetings Mathling, we need you to help us revive this ancient golem.";

    public GameObject interactiveTutorialPanel;
    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;
    public GameObject highlightObjectsParent;

    /// <summary>
    /// These strings are passed through GameSetting.GetLocalizedString before display. The two
    /// feedback strings are swapped into tutorial2Label on a wrong tutorial answer, and the correct
    /// one fills continueGameLabelClass in OnStart.
    /// </summary>
    string tutorialText1 = "Read and understand the question, drag to form answer line.";
    string tutorialText2 = "After formed your answer, click submit.";
    string tutorialWrongFeedbackString = "That's not right. Try again.";
    string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

    /// <summary>
    /// True from StartInteractiveTutorialAnimation until the continue button; while true,
    /// OnOffButtons leaves the reset button as it is and toggles only submit.
    /// </summary>
    public bool isInteractiveTutorial;
    /// <summary>
    /// Set by OnAnswerSubmitted and read later by whichever submit coroutine runs, which decides
    /// the animation branch and the recorded "1"/"0".
    /// </summary>
    public bool isCorrect;

    public int currentQuestionId;

    public GameObject resetButtonObject;
    public GameObject submitButtonObject;

    public GameObject questionPanelObject;
    public GameObject questionLabelObject;

    public GameObject gamePanelParent;

    public GameObject blackCoverSpriteObject;

    /// <summary>
    /// Follows the pointer during a drag and carries a P04_DetectorScript whose isLinkable and
    /// collidedObject decide, on release, whether the line ends on a point.
    /// </summary>
    public GameObject draggedItemSpriteObject;
    public GameObject pointLabelsParent;
    public GameObject pointAObject;
    public GameObject pointBObject;
    public GameObject pointCObject;
    public GameObject pointDObject;
    public GameObject pointEObject;
    public GameObject pointFObject;
    public GameObject pointGObject;
    public GameObject pointHObject;
    public GameObject gemSpriteObject;

    public Sprite blueSquareSprite;
    public Sprite blueTriangleSprite;
    public Sprite blueRectangleSprite;
    public Sprite blueRhombusSprite;
    public Sprite greenSquareSprite;
    public Sprite greenRectangleSprite;
    public Sprite purpleSquareSprite;
    public Sprite purpleOctagonSprite;
    public Sprite purpleHexagonSprite;
    public Sprite purpleCircleSprite;
    public Sprite yellowSunSprite;
    public Sprite yellowPieSprite;
    public Sprite yellowHeartSprite;
    public Sprite yellowMoonSprite;
    public Sprite redSquareSprite;
    public Sprite redRectangleSprite;
    public Sprite redRhombusSprite;
    public Sprite redTriangleSprite;
    public Sprite redPentagonSprite;
    public Sprite redHeptagonSprite;
    public Sprite redOctagonSprite;
    public Sprite redHexagonSprite;
    public Sprite redCircleSprite;
    public Sprite redSunSprite;
    public Sprite redPieSprite;
    public Sprite redHeartSprite;
    public Sprite redMoonSprite;

    /// <summary>
    /// Four line sprites indexed by userCutNumber, which caps a question at four lines; every press
    /// and release handler checks userCutNumber &lt; 4 to keep that index in range.
    /// </summary>
    public GameObject[] lineSpriteObjectArray = new GameObject[4];

    /// <summary>
    /// Index i is the letter for point ID i, matching the IDs passed by the press handlers and
    /// returned by ReturnPointLabelID (0 = A … 7 = H).
    /// </summary>
    string[] pointStringArray = new string[] { "A", "B", "C", "D", "E", "F", "G", "H" };

    /// <summary>
    /// Accepted lines split from the question's answer string, e.g. "AE, CG" gives two entries; a
    /// drawn line passes if any entry contains both of its letters.
    /// </summary>
    public List<string> answerList = new List<string>();
    /// <summary>
    /// Parallel with userAnswerRightIDList: entry i of each together is the i-th drawn line, and
    /// FormingCompleteLine always adds to both at once so the counts match.
    /// </summary>
    public List<string> userAnswerLeftIDList = new List<string>();
    public List<string> userAnswerRightIDList = new List<string>();
    /// <summary>
    /// Holds both orders of every drawn line ("AE" and "EA"), so drawing the same line backwards is
    /// detected as a duplicate.
    /// </summary>
    List<string> userAnswerCombinationStringList = new List<string>();

    public int leftPointID;
    public int rightPointID;

    /// <summary>
    /// answerCutNumber comes from answer_type. userCutNumber counts the distinct lines drawn, and
    /// it is also the index of the line sprite for the next drag; setting it to 4 after a submit
    /// blocks any further drawing.
    /// </summary>
    public int answerCutNumber;
    public int userCutNumber;
    /// <summary>
    /// Built only at submit, e.g. "AE, CG, 2", and stored as the recorded answer text; cleared by
    /// the question and tutorial resets.
    /// </summary>
    public string userAnswerString;

    /// <summary>
    /// Set in SetUpInitialPoint and cleared on release; FixedUpdate moves the drag sprite and
    /// stretches the line only while it is true.
    /// </summary>
    public bool isTouchingScreen;
    /// <summary>
    /// Local position of the start point of the current drag, used as the fixed end when line
    /// length is measured.
    /// </summary>
    Vector2 initialTouchPoint;
    Vector2 currentTouchPoint;

    public Sprite bluePointSprite;
    public Sprite greenPointSprite;
    public Sprite purplePointSprite;
    public Sprite yellowPointSprite;
    public Sprite redPointSprite;

    public GameObject brokenPiecesParent;
    public GameObject golemObject;
    Animator golemAnimator;

    public GameObject leftEyeShineSpriteObject;
    public GameObject rightEyeShineSpriteObject;

    public GameObject leftGuardianObject;
    public GameObject rightGuardianObject;
    public GameObject leftGuardianParent;
    public GameObject rightGuardianParent;
    /// <summary>
    /// Captured once in OnStart, before any tween moves the guardians, and restored at the start of
    /// every question.
    /// </summary>
    Vector3 initialLeftGuardianPosition;
    Vector3 initialRightGuardianPosition;

    /// <summary>
    /// Each color array is indexed by the same position as brokenPiecesObjectArray in
    /// SetUpBrokenPieces, so each needs at least six sprites.
    /// </summary>
    public Sprite[] blueBrokenSpriteArray = new Sprite[6];
    public Sprite[] redBrokenSpriteArray = new Sprite[6];
    public Sprite[] greenBrokenSpriteArray = new Sprite[6];
    public Sprite[] purpleBrokenSpriteArray = new Sprite[6];
    public Sprite[] yellowBrokenSpriteArray = new Sprite[6];

    public GameObject[] brokenPiecesObjectArray = new GameObject[6];
    /// <summary>
    /// Position i is where broken piece i tweens to when an answer is wrong.
    /// </summary>
    public GameObject[] targetBrokenPiecesPoint = new GameObject[6];

    public AudioClip gemBreakingAudio;
    public AudioClip doorOpenAudio;
    public AudioClip gemShimmeringAudio;
    public AudioSource sfxAudioSource;

    public GameObject goToGolemParticle;
    public GameObject gemBrokenParticle;


    /// <summary>
    /// Five fixed question objects, filled and listed by GenerateDummyQuestions.
    /// </summary>
    ResponseQuestion_P269 dummyQuestion1 = new ResponseQuestion_P269();
    ResponseQuestion_P269 dummyQuestion2 = new ResponseQuestion_P269();
    ResponseQuestion_P269 dummyQuestion3 = new ResponseQuestion_P269();
    ResponseQuestion_P269 dummyQuestion4 = new ResponseQuestion_P269();
    ResponseQuestion_P269 dummyQuestion5 = new ResponseQuestion_P269();

    /// <summary>
    /// Components cached in OnStart so the reset and color methods do not look them up each time.
    /// </summary>
    TweenPosition gem2DSpriteTPClass;
    UI2DSprite pointA2DSpriteClass;
    UI2DSprite pointB2DSpriteClass;
    UI2DSprite pointC2DSpriteClass;
    UI2DSprite pointD2DSpriteClass;
    UI2DSprite pointE2DSpriteClass;
    UI2DSprite pointF2DSpriteClass;
    UI2DSprite pointG2DSpriteClass;
    UI2DSprite pointH2DSpriteClass;

    TweenPosition leftGuardianParentTPClass;
    TweenPosition rightGuardianParentTPClass;

    /// <summary>
    /// Parallel with lineSpriteObjectArray; the width of entry i sets how long line i is drawn.
    /// </summary>
    UI2DSprite[] line2DSpriteClassArray = new UI2DSprite[4];
    UI2DSprite[] brokenPieces2DSpriteClassArray = new UI2DSprite[6];



    /// <summary>
    /// Newtonsoft maps the response onto the nested classes at the end of this class, matching JSON
    /// keys to the property and field names (data, questions, question_rate, …).
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P269>(jsonString);
    }

    /// <summary>
    /// Returns the data section of the last deserialized response.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Chooses the source by useDummyData, which SetUpDummyQuestion and SetUpRealQuestion set just
    /// before calling. An index past the end of the chosen list throws from the List indexer.
    /// </summary>
    protected ResponseQuestion_P269 GetCurrentQuestion()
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

    /// <summary>
    /// Must run before any InitializeQuestion, because ResetObjectsBeforeQuestion uses the tween,
    /// sprite and animator references cached here and the guardian positions captured here.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isInteractiveTutorial = false;
        isCorrect = false;

        // Resets the index to 0, so the first question read, tutorial or real, is the first entry
        // of its list.
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        gem2DSpriteTPClass = gemSpriteObject.GetComponent<TweenPosition>();

        for (int i = 0; i < lineSpriteObjectArray.Length; i++)
        {
            line2DSpriteClassArray[i] = lineSpriteObjectArray[i].GetComponent<UI2DSprite>();
        }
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
        golemAnimator = golemObject.GetComponent<Animator>();

        for (int i = 0; i < brokenPieces2DSpriteClassArray.Length; i++)
        {
            brokenPieces2DSpriteClassArray[i] = brokenPiecesObjectArray[i].GetComponent<UI2DSprite>();
        }

        // Captured before any tween runs, so each later reset returns the guardians to where they
        // were placed in the scene.
        initialLeftGuardianPosition = leftGuardianObject.transform.localPosition;
        initialRightGuardianPosition = rightGuardianObject.transform.localPosition;

        storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray);
        continueGameLabelClass.text = GameSetting.GetLocalizedString(tutorialCorrectFeedbackString);

        // Starts fully covered; the initialize coroutines later shrink the cover to reveal the
        // board.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // The dummy list is built here so the tutorial can read it. OnOffButtons runs while
        // isInteractiveTutorial is still false, so both reset and submit start hidden.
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

    /// <summary>
    /// Starting play shows a question at once; which kind it is depends on the status
    /// InitializeQuestion reads.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {

    }

    /// <summary>
    /// Every question starts with a full reset, then branches on game status. Any status other than
    /// TUTORIAL or GAME_STARTED leaves only the reset. Both branches start a coroutine, so this
    /// returns before the reveal finishes.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus());

        ResetObjectsBeforeQuestion();

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            SetUpDummyQuestion();
            StartCoroutine(RunAnimationOfInitializingTutorialQuestion());
            //do tutorial question
        }
        else if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            SetUpRealQuestion();
            StartCoroutine(RunAnimationOfInitializingQuestion());
            //do real question
        }

        Debug.Log("finish initialize question");
    }

    /// <summary>
    /// Goes through a coroutine that sets the tutorial flag and waits 0.1s before
    /// InitializeQuestion, so the tutorial flag is already set when the question is built.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        Debug.Log("proceed to game tutorial () now");

        StartCoroutine(StartInteractiveTutorialAnimation());
    }

    /// <summary>
    /// Called from the tutorial's continue button once the tutorial flag and objects have been
    /// cleared.
    /// </summary>
    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        StartGame();
    }

    /// <summary>
    /// Grades the drawn lines in two steps: the count must equal answerCutNumber, and then every
    /// drawn line must match some accepted line. Buttons are hidden first so a second submit cannot
    /// run while the result animation plays.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        OnOffButtons(false);

        isCorrect = false;

        // Builds the text part of the recorded answer, e.g. lines A–E and C–G give "AE, CG, ".
        if (userAnswerLeftIDList.Count != 0)
        {
            for (int i = 0; i < userAnswerLeftIDList.Count; i++)
            {
                userAnswerString += userAnswerLeftIDList[i] + userAnswerRightIDList[i] + ", ";
            }
        }

        Debug.Log("check user answer: " + userAnswerString);

        // If the count differs, isCorrect stays false and the lines are never compared, e.g. two
        // lines drawn for a one-cut question fail at once.
        if (userCutNumber == answerCutNumber)
        {
            isCorrect = true;

            // One flag per drawn line, set when that line matches some accepted entry.
            bool[] hasPointBool = new bool[userAnswerLeftIDList.Count];
            for (int i = 0; i < hasPointBool.Length; i++)
            {
                hasPointBool[i] = false;
            }

            for (int i = 0; i < userAnswerLeftIDList.Count; i++)
            {
                // Matching checks that both letters are contained in an entry, so order does not
                // matter: with answer "DH", a line drawn from H to D (left "H", right "D") still
                // matches. The inner loop stops at the first matching entry.
                for (int j = 0; j < answerList.Count; j++)
                {
                    //do compare
                    if (answerList[j].Contains(userAnswerLeftIDList[i]) && answerList[j].Contains(userAnswerRightIDList[i]))
                    {
                        Debug.Log("check point: " + userAnswerLeftIDList[i] + userAnswerRightIDList[i] + ", answer: " + answerList[j] + ": correct");

                        hasPointBool[i] = true;
                        break;
                    }
                }
            }

            // A single unmatched line makes the whole answer wrong. With no drawn lines and
            // answerCutNumber 0, the loop never runs and the answer stays correct.
            for (int i = 0; i < userAnswerLeftIDList.Count; i++)
            {
                if (!hasPointBool[i])
                {
                    isCorrect = false;
                }
            }
        }

        // Appends the cut count, so "AE, CG, " becomes "AE, CG, 2".
        userAnswerString += userCutNumber.ToString();
        // 4 fails the userCutNumber < 4 checks in the press and release handlers, so no new line
        // can start until a reset sets it back to 0.
        userCutNumber = 4;

        // The status at submit time decides the path; under any other status the answer is graded
        // but no result coroutine starts.
        if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            RunSubmittingAnswer();
        }
        else if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            RunSubmittingAnswerForTutorial();
        }
    }

    /// <summary>
    /// Runs the real-game result as a coroutine so its timed steps do not block the frame.
    /// </summary>
    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    /// <summary>
    /// Runs the tutorial result as a coroutine for the same reason.
    /// </summary>
    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    /// <summary>
    /// A new question goes through InitializeQuestion, which clears all per-question state before
    /// building it.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    /// <summary>
    /// Refills the same five objects and builds a fresh list each call. Because the tutorial always
    /// uses SetUpDifficulty1, these questions appear with the blue sprites whatever their
    /// difficulty field says.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P269>();

        dummyQuestion1.id = "1";//q_id
        dummyQuestion1.difficulty = "1";//level1
        dummyQuestion1.question_rate = "Cut into 2 equal triangles";//content,display text on=page
        dummyQuestion1.question_target = "triangle 4";//shape_id
        dummyQuestion1.answer = "DH";// answer
        dummyQuestion1.answer_type = "1";//cut number

        dummyQuestion2.id = "2";//q_id
        dummyQuestion2.difficulty = "1";//level1
        dummyQuestion2.question_rate = "Cut into 2 equal rectangles";//content,display text on=page
        dummyQuestion2.question_target = "diamond 1";//shape_id
        dummyQuestion2.answer = "AE, CG";// answer
        dummyQuestion2.answer_type = "1";//cut number

        dummyQuestion3.id = "3";//q_id
        dummyQuestion3.difficulty = "1";//level1
        dummyQuestion3.question_rate = "Cut into 2 equal triangles";//content,display text on=page
        dummyQuestion3.question_target = "diamond 1";//shape_id
        dummyQuestion3.answer = "BF, DH";// answer
        dummyQuestion3.answer_type = "1";//cut number

        dummyQuestion4.id = "4";//q_id
        dummyQuestion4.difficulty = "1";//level1
        dummyQuestion4.question_rate = "Cut into 2 equal rectangles";//content,display text on=page
        dummyQuestion4.question_target = "rectangle 1";//shape_id
        dummyQuestion4.answer = "BF, DH";// answer
        dummyQuestion4.answer_type = "1";//cut number

        dummyQuestion5.id = "5";//q_id
        dummyQuestion5.difficulty = "1";//level1
        dummyQuestion5.question_rate = "Cut into 2 equal triangles";//content,display text on=page
        dummyQuestion5.question_target = "diamond 1";//shape_id
        dummyQuestion5.answer = "BF, DH";// answer
        dummyQuestion5.answer_type = "1";//cut number

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    void Update()
    {

    }

    /// <summary>
    /// Runs at the physics rate during a drag: the mouse position goes from screen to world space
    /// through the UI camera, the drag sprite moves there, and the line is stretched to its local
    /// position.
    /// </summary>
    private void FixedUpdate()
    {
        if (isTouchingScreen)
        {
            currentTouchPoint = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            draggedItemSpriteObject.transform.position = currentTouchPoint;

            SetUpLineAngle(draggedItemSpriteObject.transform.localPosition);
        }
    }

    /// <summary>
    /// Acts only while tutorial step 0 is shown. It swaps to step 1, hides the tap area and only
    /// then enables the points and buttons, so the tutorial cannot be answered before the prompt is
    /// read.
    /// </summary>
    public void OnClickTapAnywhereContainer()
    {
        if (tutorialStepObjectList[0].activeSelf)
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            tapAnywhereContainer.SetActive(false);

            OnOffAllPointObjects(true);
            OnOffButtons(true);
        }
    }

    /// <summary>
    /// Clears the flag before ProceedToPlayingGame so that later OnOffButtons calls control the
    /// reset button again.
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
    /// Each point handler starts a drag from its point with that point's ID (A = 0 … H = 7). The
    /// &lt; 4 check keeps userCutNumber a valid index into the four line sprites and ignores
    /// presses after a submit.
    /// </summary>
    public void OnPressPointALabel()
    {
        if (userCutNumber < 4)
        {
            SetUpInitialPoint(pointAObject, 0);
        }
    }

    public void OnPressPointBLabel()
    {
        if (userCutNumber < 4)
        {
            SetUpInitialPoint(pointBObject, 1);
        }
    }

    public void OnPressPointCLabel()
    {
        if (userCutNumber < 4)
        {
            SetUpInitialPoint(pointCObject, 2);
        }
    }

    public void OnPressPointDLabel()
    {
        if (userCutNumber < 4)
        {
            SetUpInitialPoint(pointDObject, 3);
        }
    }

    public void OnPressPointELabel()
    {
        if (userCutNumber < 4)
        {
            SetUpInitialPoint(pointEObject, 4);
        }

    }

    public void OnPressPointFLabel()
    {
        if (userCutNumber < 4)
        {
            SetUpInitialPoint(pointFObject, 5);
        }
    }

    public void OnPressPointGLabel()
    {
        if (userCutNumber < 4)
        {
            SetUpInitialPoint(pointGObject, 6);
        }
    }

    public void OnPressPointHLabel()
    {
        if (userCutNumber < 4)
        {
            SetUpInitialPoint(pointHObject, 7);
        }
    }

    /// <summary>
    /// Ends a drag. The line is kept only if the detector reports a linkable point; otherwise the
    /// current line sprite is hidden, and because userCutNumber did not change, the next drag
    /// reuses it.
    /// </summary>
    public void OnReleasePointLabels()
    {
        Debug.Log("release points");

        isTouchingScreen = false;

        if (userCutNumber < 4)
        {
            if (draggedItemSpriteObject.GetComponent<P04_DetectorScript>().isLinkable)
            {
                // The detector's collided object becomes the line's end point.
                FormingCompleteLine(draggedItemSpriteObject.GetComponent<P04_DetectorScript>().collidedObject);
            }
            else
            {
                lineSpriteObjectArray[userCutNumber].SetActive(false);
            }

            // Re-applying the difficulty's point sprite also resets every point's tint to white,
            // including the grey set on the ends of earlier lines, so after each release all
            // points look unused again.
            switch (currentQuestionClass.difficulty)
            {
                case "1":
                    SetPointObjectsColor(bluePointSprite);
                    break;
                case "2":
                    SetPointObjectsColor(greenPointSprite);
                    break;
                case "3":
                    SetPointObjectsColor(purplePointSprite);
                    break;
                case "4":
                    SetPointObjectsColor(yellowPointSprite);
                    break;
                case "5":
                    SetPointObjectsColor(redPointSprite);
                    break;
                default:
                    Debug.Log("error in set up real question");
                    break;
            }

            // Hides the drag sprite and switches its detector off so nothing carries into the next
            // drag.
            draggedItemSpriteObject.SetActive(false);
            draggedItemSpriteObject.GetComponent<P04_DetectorScript>().OnOffDetector(false, null);
        }
    }

    /// <summary>
    /// The tutorial question always takes difficulty 1 visuals (blue gem, blue points), whatever
    /// difficulty the dummy question carries.
    /// </summary>
    void SetUpDummyQuestion()
    {
        useDummyData = true;

        currentQuestionClass = GetCurrentQuestion();

        Debug.Log("set up dummy question: " + currentQuestionClass.question_rate + ", shape type: " + currentQuestionClass.question_target + ", answer list: " + currentQuestionClass.answer + ", number of cut: " + currentQuestionClass.answer_type);

        SetUpQuestionDetail();

        SetUpDifficulty1();
    }

    /// <summary>
    /// Real questions pick their color set and gem from the question's difficulty string.
    /// </summary>
    void SetUpRealQuestion()
    {
        useDummyData = false;

        currentQuestionClass = GetCurrentQuestion();

        Debug.Log("set up question: " + currentQuestionClass.question_rate + ", shape type: " + currentQuestionClass.question_target + ", answer list: " + currentQuestionClass.answer + ", number of cut: " + currentQuestionClass.answer_type);

        SetUpQuestionDetail();

        // An unexpected difficulty only logs, so the gem keeps the previous question's sprite and
        // rotation and the points keep their previous sprite.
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
            default:
                Debug.Log("error in set up real question");
                break;
        }
    }

    /// <summary>
    /// Splits the answer on commas, e.g. "BF, DH" gives "BF" and " DH". answerList is appended to,
    /// so it depends on ResetObjectsBeforeQuestion clearing it first. A space left in an entry does
    /// not affect grading, since matching uses Contains on each letter.
    /// </summary>
    void SetUpQuestionDetail()
    {
        string[] answerListTemp = currentQuestionClass.answer.Split(',');

        foreach (string tempString in answerListTemp)
        {
            tempString.Replace(" ", string.Empty);

            answerList.Add(tempString);

            Debug.Log(answerList.Count + " answer is : " + tempString);
        }


        // int.Parse throws FormatException if answer_type is not a plain integer, e.g. "one".
        answerCutNumber = int.Parse(currentQuestionClass.answer_type);

        Debug.Log("total answer amount: " + answerList.Count + ", answerCutNumber: " + answerCutNumber);

        // The question text is localized before it is shown on the question label.
        questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(currentQuestionClass.question_rate);
    }

    /// <summary>
    /// Each shape key is matched in exactly two spellings ("Square 1" and "square 1"); any other
    /// casing falls to the default, which only logs. Variants reuse one sprite at different
    /// rotations, e.g. "diamond 1" is the square turned 45° and "triangle 4" is the triangle turned
    /// 90°.
    /// </summary>
    void SetUpDifficulty1()
    {
        switch (currentQuestionClass.question_target)
        {
            case "Square 1":
            case "square 1":
                SetUpQuestionGemSprite(blueSquareSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Diamond 1":
            case "diamond 1":
                SetUpQuestionGemSprite(blueSquareSprite, Quaternion.Euler(0f, 0f, 45f));
                break;
            case "Rectangle 1":
            case "rectangle 1":
                SetUpQuestionGemSprite(blueRectangleSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Rectangle 2":
            case "rectangle 2":
                SetUpQuestionGemSprite(blueRectangleSprite, Quaternion.Euler(0f, 0f, 90f));
                break;
            case "Rhombus 1":
            case "rhombus 1":
                SetUpQuestionGemSprite(blueRhombusSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Triangle 1":
            case "triangle 1":
                SetUpQuestionGemSprite(blueTriangleSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Triangle 2":
            case "triangle 2":
                SetUpQuestionGemSprite(blueTriangleSprite, Quaternion.Euler(0f, 0f, -90f));
                break;
            case "Triangle 3":
            case "triangle 3":
                SetUpQuestionGemSprite(blueTriangleSprite, Quaternion.Euler(0f, 0f, 180f));
                break;
            case "Triangle 4":
            case "triangle 4":
                SetUpQuestionGemSprite(blueTriangleSprite, Quaternion.Euler(0f, 0f, 90f));
                break;
            default:
                Debug.Log("error in set up difficulty 1 shape id");
                break;
        }

        SetPointObjectsColor(bluePointSprite);
    }

    /// <summary>
    /// The green set covers only squares, diamonds and rectangles; any other shape leaves the
    /// previous gem sprite showing.
    /// </summary>
    void SetUpDifficulty2()
    {
        switch (currentQuestionClass.question_target)
        {
            case "Square 1":
            case "square 1":
                SetUpQuestionGemSprite(greenSquareSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Diamond 1":
            case "diamond 1":
                SetUpQuestionGemSprite(greenSquareSprite, Quaternion.Euler(0f, 0f, 45f));
                break;
            case "Rectangle 1":
            case "rectangle 1":
                SetUpQuestionGemSprite(greenRectangleSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Rectangle 2":
            case "rectangle 2":
                SetUpQuestionGemSprite(greenRectangleSprite, Quaternion.Euler(0f, 0f, 90f));
                break;
            default:
                Debug.Log("error in set up difficulty 2 shape id");
                break;
        }

        SetPointObjectsColor(greenPointSprite);
    }

    /// <summary>
    /// The purple set adds octagon, hexagon and circle to the square and diamond.
    /// </summary>
    void SetUpDifficulty3()
    {
        switch (currentQuestionClass.question_target)
        {
            case "Square 1":
            case "square 1":
                SetUpQuestionGemSprite(purpleSquareSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Diamond 1":
            case "diamond 1":
                SetUpQuestionGemSprite(purpleSquareSprite, Quaternion.Euler(0f, 0f, 45f));
                break;
            case "Octagon 1":
            case "octagon 1":
                SetUpQuestionGemSprite(purpleOctagonSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Hexagon 1":
            case "hexagon 1":
                SetUpQuestionGemSprite(purpleHexagonSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Circle 1":
            case "circle 1":
                SetUpQuestionGemSprite(purpleCircleSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            default:
                Debug.Log("error in set up difficulty 3 shape id");
                break;
        }

        SetPointObjectsColor(purplePointSprite);
    }

    /// <summary>
    /// The yellow set has sun, pie, heart and moon shapes only; each shape's numbered variants are
    /// the same sprite rotated.
    /// </summary>
    void SetUpDifficulty4()
    {
        switch (currentQuestionClass.question_target)
        {
            case "Sun 1":
            case "sun 1":
                SetUpQuestionGemSprite(yellowSunSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Sun 2":
            case "sun 2":
                // 22.5° turns the sun sprite partway between the 0° and 45° positions.
                SetUpQuestionGemSprite(yellowSunSprite, Quaternion.Euler(0f, 0f, 22.5f));
                break;
            case "Pie 1":
            case "pie 1":
                SetUpQuestionGemSprite(yellowPieSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Pie 2":
            case "pie 2":
                SetUpQuestionGemSprite(yellowPieSprite, Quaternion.Euler(0f, 0f, 180f));
                break;
            case "Pie 3":
            case "pie 3":
                SetUpQuestionGemSprite(yellowPieSprite, Quaternion.Euler(0f, 0f, 90f));
                break;
            case "Pie 4":
            case "pie 4":
                SetUpQuestionGemSprite(yellowPieSprite, Quaternion.Euler(0f, 0f, -90f));
                break;
            case "Heart 1":
            case "heart 1":
                SetUpQuestionGemSprite(yellowHeartSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Heart 2":
            case "heart 2":
                SetUpQuestionGemSprite(yellowHeartSprite, Quaternion.Euler(0f, 0f, 180f));
                break;
            case "Heart 3":
            case "heart 3":
                SetUpQuestionGemSprite(yellowHeartSprite, Quaternion.Euler(0f, 0f, 90f));
                break;
            case "Heart 4":
            case "heart 4":
                SetUpQuestionGemSprite(yellowHeartSprite, Quaternion.Euler(0f, 0f, -90f));
                break;
            case "Moon 1":
            case "moon 1":
                SetUpQuestionGemSprite(yellowMoonSprite, Quaternion.Euler(0f, 0f, -90f));
                break;
            case "Moon 2":
            case "moon 2":
                SetUpQuestionGemSprite(yellowMoonSprite, Quaternion.Euler(0f, 0f, 90f));
                break;
            case "Moon 3":
            case "moon 3":
                SetUpQuestionGemSprite(yellowMoonSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Moon 4":
            case "moon 4":
                SetUpQuestionGemSprite(yellowMoonSprite, Quaternion.Euler(0f, 0f, 180f));
                break;
            default:
                Debug.Log("error in set up difficulty 4 shape id");
                break;
        }

        SetPointObjectsColor(yellowPointSprite);
    }

    /// <summary>
    /// The red set is the largest, covering the shapes of the other sets plus pentagon and
    /// heptagon.
    /// </summary>
    void SetUpDifficulty5()
    {
        switch (currentQuestionClass.question_target)
        {
            case "Square 1":
            case "square 1":
                SetUpQuestionGemSprite(redSquareSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Diamond 1":
            case "diamond 1":
                SetUpQuestionGemSprite(redSquareSprite, Quaternion.Euler(0f, 0f, 45f));
                break;
            case "Rectangle 1":
            case "rectangle 1":
                SetUpQuestionGemSprite(redRectangleSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Rectangle 2":
            case "rectangle 2":
                SetUpQuestionGemSprite(redRectangleSprite, Quaternion.Euler(0f, 0f, 90f));
                break;
            case "Rhombus 1":
            case "rhombus 1":
                SetUpQuestionGemSprite(redRhombusSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Triangle 1":
            case "triangle 1":
                SetUpQuestionGemSprite(redTriangleSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Triangle 2":
            case "triangle 2":
                SetUpQuestionGemSprite(redTriangleSprite, Quaternion.Euler(0f, 0f, -90f));
                break;
            case "Pentagon 1":
            case "pentagon 1":
                SetUpQuestionGemSprite(redPentagonSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Pentagon 2":
            case "pentagon 2":
                SetUpQuestionGemSprite(redPentagonSprite, Quaternion.Euler(0f, 0f, -90f));
                break;
            case "Heptagon 1":
            case "heptagon 1":
                SetUpQuestionGemSprite(redHeptagonSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Heptagon 2":
            case "heptagon 2":
                SetUpQuestionGemSprite(redHeptagonSprite, Quaternion.Euler(0f, 0f, -90f));
                break;
            case "Octagon 1":
            case "octagon 1":
                SetUpQuestionGemSprite(redOctagonSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Hexagon 1":
            case "hexagon 1":
                SetUpQuestionGemSprite(redHexagonSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Circle 1":
            case "circle 1":
                SetUpQuestionGemSprite(redCircleSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Sun 1":
            case "sun 1":
                SetUpQuestionGemSprite(redSunSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Sun 2":
            case "sun 2":
                SetUpQuestionGemSprite(redSunSprite, Quaternion.Euler(0f, 0f, 22.5f));
                break;
            case "Pie 1":
            case "pie 1":
                SetUpQuestionGemSprite(redPieSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Pie 2":
            case "pie 2":
                SetUpQuestionGemSprite(redPieSprite, Quaternion.Euler(0f, 0f, 180f));
                break;
            case "Pie 3":
            case "pie 3":
                SetUpQuestionGemSprite(redPieSprite, Quaternion.Euler(0f, 0f, 90f));
                break;
            case "Pie 4":
            case "pie 4":
                SetUpQuestionGemSprite(redPieSprite, Quaternion.Euler(0f, 0f, -90f));
                break;
            case "Heart 1":
            case "heart 1":
                SetUpQuestionGemSprite(redHeartSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Heart 2":
            case "heart 2":
                SetUpQuestionGemSprite(redHeartSprite, Quaternion.Euler(0f, 0f, 180f));
                break;
            case "Heart 3":
            case "heart 3":
                SetUpQuestionGemSprite(redHeartSprite, Quaternion.Euler(0f, 0f, 90f));
                break;
            case "Heart 4":
            case "heart 4":
                SetUpQuestionGemSprite(redHeartSprite, Quaternion.Euler(0f, 0f, -90f));
                break;
            case "Moon 1":
            case "moon 1":
                SetUpQuestionGemSprite(redMoonSprite, Quaternion.Euler(0f, 0f, -90f));
                break;
            case "Moon 2":
            case "moon 2":
                SetUpQuestionGemSprite(redMoonSprite, Quaternion.Euler(0f, 0f, 90f));
                break;
            case "Moon 3":
            case "moon 3":
                SetUpQuestionGemSprite(redMoonSprite, Quaternion.Euler(0f, 0f, 0f));
                break;
            case "Moon 4":
            case "moon 4":
                SetUpQuestionGemSprite(redMoonSprite, Quaternion.Euler(0f, 0f, 180f));
                break;
            default:
                Debug.Log("error in set up difficulty 5 shape id");
                break;
        }


        SetPointObjectsColor(redPointSprite);
    }

    /// <summary>
    /// MakePixelPerfect sizes the widget to the sprite's native pixels, and the scale then doubles
    /// it. Alpha 1 undoes the fade-out from the previous question's result animation.
    /// </summary>
    void SetUpQuestionGemSprite(Sprite in_gemSprite, Quaternion in_spriteRotation)
    {
        UI2DSprite tempSprite = gemSpriteObject.GetComponent<UI2DSprite>();

        tempSprite.sprite2D = in_gemSprite;
        tempSprite.MakePixelPerfect();
        tempSprite.alpha = 1.0f;

        gemSpriteObject.transform.localRotation = in_spriteRotation;
        gemSpriteObject.transform.localScale = new Vector3(2f, 2f, 1f);
    }

    /// <summary>
    /// Starts a drag: the line sprite at index userCutNumber is anchored on the pressed point, the
    /// point turns grey, and the drag sprite with its detector starts following the pointer.
    /// </summary>
    void SetUpInitialPoint(GameObject in_pointObject, int in_leftPointID)
    {
        Debug.Log("set up initial point: " + in_leftPointID);

        initialTouchPoint = in_pointObject.transform.localPosition;
        // Width 1 makes the new line start as a dot until FixedUpdate stretches it.
        line2DSpriteClassArray[userCutNumber].width = 1;

        lineSpriteObjectArray[userCutNumber].transform.localPosition = initialTouchPoint;
        lineSpriteObjectArray[userCutNumber].SetActive(true);

        //set point sprite object as gray

        in_pointObject.GetComponent<UI2DSprite>().color = Color.grey;

        // Kept until release, when FormingCompleteLine pairs it with the end point's ID.
        leftPointID = in_leftPointID;

        draggedItemSpriteObject.SetActive(true);
        // The detector is given the start point so it can report which point the drag ends on.
        draggedItemSpriteObject.GetComponent<P04_DetectorScript>().OnOffDetector(true, in_pointObject);
        isTouchingScreen = true;
    }



    /// <summary>
    /// Snaps the drag sprite to the end point, sets the final length and angle of the current line,
    /// and records the line only if it is new.
    /// </summary>
    public void FormingCompleteLine(GameObject in_collidedObject)
    {
        // ReturnPointLabelID gives -1 for an object that is not one of the eight points.
        rightPointID = ReturnPointLabelID(in_collidedObject);
        in_collidedObject.GetComponent<UI2DSprite>().color = Color.gray;

        draggedItemSpriteObject.transform.localPosition = in_collidedObject.transform.localPosition;
        SetUpLineAngle(in_collidedObject.transform.localPosition);

        // Example: start A (0), end E (4) gives "AE" and "EA".
        string tempStringAB = pointStringArray[leftPointID] + pointStringArray[rightPointID];
        string tempStringBA = pointStringArray[rightPointID] + pointStringArray[leftPointID];

        // Since both orders are stored, checking one order is enough. A duplicate leaves the line
        // sprite visible at the same index, and the next drag reuses that index.
        if (!userAnswerCombinationStringList.Contains(tempStringAB))
        {
            userAnswerLeftIDList.Add(pointStringArray[leftPointID]);
            userAnswerRightIDList.Add(pointStringArray[rightPointID]);

            userAnswerCombinationStringList.Add(tempStringAB);
            userAnswerCombinationStringList.Add(tempStringBA);

            // Taken from the list count rather than incremented, e.g. after AE and CG it is 2,
            // which is also the index of the next free line sprite.
            userCutNumber = userAnswerLeftIDList.Count;

            Debug.Log("forming complete line with point: " + tempStringAB + ", current userCutNumber: " + userCutNumber);
        }
        else
        {
            Debug.Log("already have line with point: " + tempStringAB + ", current userCutNumber: " + userCutNumber);
        }
    }

    /// <summary>
    /// Length is the distance from the start point, truncated to int (123.7 gives 123). For the
    /// angle, Atan2 takes x first, giving 90° − θ where θ is the usual angle; adding 270 and
    /// negating gives θ − 360, the same angle. Example: a drag straight right (10, 0) gives 90 +
    /// 270 = 360 and a rotation of −360, so the line lies along +x.
    /// </summary>
    void SetUpLineAngle(Vector3 in_targetPosition)
    {
        int dist = (int)Vector2.Distance(initialTouchPoint, in_targetPosition);
        line2DSpriteClassArray[userCutNumber].width = dist;

        Vector3 difference = draggedItemSpriteObject.transform.localPosition - lineSpriteObjectArray[userCutNumber].transform.localPosition;
        float rotZ = Mathf.Atan2(difference.x, difference.y) * Mathf.Rad2Deg + 270f;
        Quaternion targetRotation = Quaternion.Euler(0f, 0f, -rotZ);
        lineSpriteObjectArray[userCutNumber].transform.localRotation = targetRotation;


    }

    /// <summary>
    /// Full reset before each question: clears answer state and the parsed answers, hides points
    /// and the question panel, restores the gem, lines, guardians, eye shines and board zoom, and
    /// puts up the black cover. The initialize coroutines then reveal the board.
    /// </summary>
    void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        leftPointID = 0;
        rightPointID = 0;

        userCutNumber = 0;
        answerCutNumber = 0;

        userAnswerLeftIDList.Clear();
        userAnswerRightIDList.Clear();

        userAnswerCombinationStringList.Clear();

        answerList.Clear();

        questionPanelObject.SetActive(false);
        OnOffAllPointObjects(false);

        ResetBrokenPieces();
        brokenPiecesParent.SetActive(false);
        gemBrokenParticle.SetActive(false);

        pointLabelsParent.GetComponent<UIWidget>().alpha = 1.0f;
        pointLabelsParent.SetActive(true);

        // The gem's position tween is disabled before its position is zeroed so a tween left over
        // from a wrong answer cannot move it again.
        gem2DSpriteTPClass.enabled = false;
        gemSpriteObject.SetActive(true);
        gemSpriteObject.transform.localPosition = Vector3.zero;
        gemSpriteObject.GetComponent<UI2DSprite>().alpha = 1.0f;

        for (int i = 0; i < lineSpriteObjectArray.Length; i++)
        {
            lineSpriteObjectArray[i].SetActive(false);
        }

        leftGuardianParentTPClass.enabled = false;
        rightGuardianParentTPClass.enabled = false;
        leftGuardianParent.transform.localPosition = Vector3.zero;
        rightGuardianParent.transform.localPosition = Vector3.zero;
        leftGuardianObject.transform.localPosition = initialLeftGuardianPosition;
        rightGuardianObject.transform.localPosition = initialRightGuardianPosition;

        leftEyeShineSpriteObject.SetActive(false);
        rightEyeShineSpriteObject.SetActive(false);

        gamePanelParent.transform.localScale = new Vector3(1f, 1f, 1f);
        gamePanelParent.transform.localPosition = new Vector3(0f, 0f, 0f);

        blackCoverSpriteObject.transform.localScale = new Vector3(1f, 1f, 1f);
        blackCoverSpriteObject.SetActive(true);
    }

    /// <summary>
    /// Used by the reset button: clears only the drawn lines and restores point colors. The
    /// question, answerList and answerCutNumber stay, so the player can redraw the same question.
    /// </summary>
    void ResetQuestion()
    {
        userCutNumber = 0;
        userAnswerLeftIDList.Clear();
        userAnswerRightIDList.Clear();

        userAnswerCombinationStringList.Clear();

        for (int i = 0; i < lineSpriteObjectArray.Length; i++)
        {
            lineSpriteObjectArray[i].SetActive(false);
        }

        switch (currentQuestionClass.difficulty)
        {
            case "1":
                SetPointObjectsColor(bluePointSprite);
                break;
            case "2":
                SetPointObjectsColor(greenPointSprite);
                break;
            case "3":
                SetPointObjectsColor(purplePointSprite);
                break;
            case "4":
                SetPointObjectsColor(yellowPointSprite);
                break;
            case "5":
                SetPointObjectsColor(redPointSprite);
                break;
            default:
                Debug.Log("error in set up real question");
                break;
        }
    }

    /// <summary>
    /// After a wrong tutorial answer this clears the lines and shows the points and buttons again,
    /// which the submit had hidden. Blue is fixed here to match SetUpDifficulty1.
    /// </summary>
    void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
        leftPointID = 0;
        rightPointID = 0;
        userCutNumber = 0;

        userAnswerLeftIDList.Clear();
        userAnswerRightIDList.Clear();

        userAnswerCombinationStringList.Clear();

        for (int i = 0; i < lineSpriteObjectArray.Length; i++)
        {
            lineSpriteObjectArray[i].SetActive(false);
        }

        SetPointObjectsColor(bluePointSprite);

        OnOffAllPointObjects(true);
        OnOffButtons(true);
    }

    /// <summary>
    /// Maps a point object back to its ID by reference; anything else logs and returns -1.
    /// </summary>
    int ReturnPointLabelID(GameObject in_gameObject)
    {
        int returnID = -1;

        if (in_gameObject == pointAObject)
        {
            returnID = 0;
        }
        else if (in_gameObject == pointBObject)
        {
            returnID = 1;
        }
        else if (in_gameObject == pointCObject)
        {
            returnID = 2;
        }
        else if (in_gameObject == pointDObject)
        {
            returnID = 3;
        }
        else if (in_gameObject == pointEObject)
        {
            returnID = 4;
        }
        else if (in_gameObject == pointFObject)
        {
            returnID = 5;
        }
        else if (in_gameObject == pointGObject)
        {
            returnID = 6;
        }
        else if (in_gameObject == pointHObject)
        {
            returnID = 7;
        }
        else
        {
            Debug.Log("error in return point label id");
        }

        return returnID;
    }


    /// <summary>
    /// During the interactive tutorial only submit is toggled, so the reset button stays as it was.
    /// </summary>
    void OnOffButtons(bool in_isOn)
    {
        if (!isInteractiveTutorial)
        {
            resetButtonObject.SetActive(in_isOn);
        }

        submitButtonObject.SetActive(in_isOn);
    }

    /// <summary>
    /// Showing starts a half-second alpha tween of each point to 1. Hiding sets alpha to 0 at once,
    /// so the next show fades in from 0.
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
          TweenAlpha.Begin(pointAObject, 0.5f, 1.0f, 0.0f);
          TweenAlpha.Begin(pointBObject, 0.5f, 1.0f, 0.0f);
          TweenAlpha.Begin(pointCObject, 0.5f, 1.0f, 0.0f);
          TweenAlpha.Begin(pointDObject, 0.5f, 1.0f, 0.0f);
          TweenAlpha.Begin(pointEObject, 0.5f, 1.0f, 0.0f);
          TweenAlpha.Begin(pointFObject, 0.5f, 1.0f, 0.0f);
          TweenAlpha.Begin(pointGObject, 0.5f, 1.0f, 0.0f);
          TweenAlpha.Begin(pointHObject, 0.5f, 1.0f, 0.0f);
        }
        else
        {
          pointA2DSpriteClass.alpha = 0.0f;
          pointB2DSpriteClass.alpha = 0.0f;
          pointC2DSpriteClass.alpha = 0.0f;
          pointD2DSpriteClass.alpha = 0.0f;
          pointE2DSpriteClass.alpha = 0.0f;
          pointF2DSpriteClass.alpha = 0.0f;
          pointG2DSpriteClass.alpha = 0.0f;
          pointH2DSpriteClass.alpha = 0.0f;

        }

    }

    /// <summary>
    /// Changing the sprite gives all points the difficulty's color, and a white tint removes any
    /// grey left by earlier drags.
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
    }

    /// <summary>
    /// Turning on shows only the highlights; callers enable panels and steps one at a time. Turning
    /// off hides everything, including every tutorial step.
    /// </summary>
    void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
    {
        highlightObjectsParent.SetActive(in_isOnOff);

        if (!in_isOnOff)
        {
            interactiveTutorialPanel.SetActive(false);
            tutorialMainParent.SetActive(false);
            tapAnywhereContainer.SetActive(false);


            foreach (GameObject singleObject in tutorialStepObjectList)
            {
                singleObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides each piece and places it at a random x between −30 and 30 near the center, so the
    /// scatter tween on a wrong answer starts from a slightly different spot each time.
    /// </summary>
    public void ResetBrokenPieces()
    {
        brokenPiecesParent.SetActive(false);

        for (int i = 0; i < brokenPiecesObjectArray.Length; i++)
        {
            float randomX = Random.Range(-30f, 30f);

            brokenPiecesObjectArray[i].SetActive(false);
            brokenPiecesObjectArray[i].transform.localPosition = new Vector3(randomX, 0, 0);
        }
    }

    /// <summary>
    /// Gives piece i the i-th sprite of the difficulty's color array and resizes it; an unknown
    /// difficulty only logs and keeps the previous sprites.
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
                Debug.Log("error in set up broken pieces");
                break;
        }
    }

    /// <summary>
    /// The tutorial flag is set before InitializeQuestion so that buttons shown during the tutorial
    /// leave the reset button alone.
    /// </summary>
    IEnumerator StartInteractiveTutorialAnimation()
    {
        isInteractiveTutorial = true;
        blackCoverSpriteObject.SetActive(true);

        yield return new WaitForSeconds(0.1f);

        InitializeQuestion();
    }

    /// <summary>
    /// Timeline: wait 0.2s, shrink the cover over 0.5s, wait 1s, zoom the board to 2× and raise it
    /// 700 units over 1s, wait 1.5s, then show tutorial step 0 and the tap area. The points stay
    /// hidden until the tap handler turns them on.
    /// </summary>
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");

        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(0f, 0f, 0f));

        yield return new WaitForSeconds(1.0f);

        TweenScale.Begin(gamePanelParent, 1f, new Vector3(2f, 2f, 2f));
        TweenPosition.Begin(gamePanelParent, 1f, new Vector3(0f, 700f, 0f));

        yield return new WaitForSeconds(1.5f);

        OnOffAllInteractiveTutorialObjects(true);
        interactiveTutorialPanel.SetActive(true);
        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        tapAnywhereContainer.SetActive(true);

        questionPanelObject.SetActive(true);

    }

    /// <summary>
    /// A correct answer fades the gem and labels and moves to step 2, whose continue button leads
    /// to the real game. A wrong answer shows the retry text, resets after 1s and restores the
    /// submit prompt 1s later.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        OnOffAllPointObjects(false);

        if (isCorrect)
        {
            //do correct animation
            sfxAudioSource.PlayOneShot(gemShimmeringAudio);
            gemBrokenParticle.SetActive(true);
            gemBrokenParticle.GetComponent<ParticleSystem>().Play();
            yield return new WaitForSeconds(0.1f);

            TweenAlpha.Begin(gemSpriteObject, 0.5f, 0.0f, 0.0f);
            TweenAlpha.Begin(pointLabelsParent, 0.5f, 0.0f, 0.0f);

            yield return new WaitForSeconds(1.0f);

            highlightObjectsParent.SetActive(false);
            tutorialStepObjectList[1].SetActive(false);
            tutorialStepObjectList[2].SetActive(true);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);

            yield return new WaitForSeconds(1.0f);
            ResetQuestionForTutorial();
            yield return new WaitForSeconds(1.0f);
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
        }
    }

    /// <summary>
    /// Same reveal timing as the tutorial version, but it ends by showing the buttons, question
    /// panel and points directly.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(0f, 0f, 0f));

        yield return new WaitForSeconds(1.0f);

        TweenScale.Begin(gamePanelParent, 1f, new Vector3(2f, 2f, 2f));
        TweenPosition.Begin(gamePanelParent, 1f, new Vector3(0f, 700f, 0f));

        yield return new WaitForSeconds(1.5f);

        OnOffButtons(true);

        questionPanelObject.SetActive(true);

        OnOffAllPointObjects(true);

    }

    /// <summary>
    /// Plays the result, then records the answer and moves on. A correct answer zooms the board
    /// back out, fades the gem, lights the golem's eyes and plays its animation; a wrong answer
    /// shatters the gem into pieces. Both paths then cover the board, store the JsonAnswer and
    /// update the score.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + userAnswerString);

        // Filled in parts: correct in the branch below, and question_id and answer after the
        // shared ending.
        JsonAnswer userAnswer = new JsonAnswer();

        questionPanelObject.SetActive(false);

        if (isCorrect)
        {
            //do correct animation
            sfxAudioSource.PlayOneShot(gemShimmeringAudio);
            TweenScale.Begin(gamePanelParent, 0.5f, new Vector3(1f, 1f, 1f));
            TweenPosition.Begin(gamePanelParent, 0.5f, new Vector3(0f, 0f, 0f));

            yield return new WaitForSeconds(0.8f);

            gemBrokenParticle.SetActive(true);
            gemBrokenParticle.GetComponent<ParticleSystem>().Play();
            yield return new WaitForSeconds(0.1f);

            TweenAlpha.Begin(gemSpriteObject, 0.5f, 0.0f, 0.0f);
            TweenAlpha.Begin(pointLabelsParent, 0.5f, 0.0f, 0.0f);

            goToGolemParticle.SetActive(true);
            goToGolemParticle.GetComponent<ParticleSystem>().Play();

            yield return new WaitForSeconds(2f);

            pointLabelsParent.SetActive(false);

            leftEyeShineSpriteObject.SetActive(true);
            rightEyeShineSpriteObject.SetActive(true);

            yield return new WaitForSeconds(1f);

            leftEyeShineSpriteObject.SetActive(false);
            rightEyeShineSpriteObject.SetActive(false);

            yield return new WaitForSeconds(0.5f);

            sfxAudioSource.PlayOneShot(doorOpenAudio);

            golemAnimator.enabled = true;
            golemAnimator.Play("Golem New", -1, 0f);

            yield return new WaitForSeconds(3f);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            ShowCorrect();

            yield return new WaitForSeconds(1.5f);

            // Progress and the correct count are updated only after the celebration plays, about
            // eight seconds after the submit.
            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
            IncreaseUserCorrectCount();

            userAnswer.correct = "1";

        }
        else
        {
            // Sprites are chosen by the current difficulty before the pieces appear. Enabling the
            // gem's TweenPosition plays the movement it was set up with in the editor.
            SetUpBrokenPieces(currentQuestionClass.difficulty);

            gem2DSpriteTPClass.enabled = true;

            yield return new WaitForSeconds(2.0f);

            gemBrokenParticle.SetActive(true);
            gemBrokenParticle.GetComponent<ParticleSystem>().Play();
            yield return new WaitForSeconds(0.1f);

            sfxAudioSource.PlayOneShot(gemBreakingAudio, 0.3f);

            gemSpriteObject.SetActive(false);
            brokenPiecesParent.SetActive(true);

            for (int i = 0; i < brokenPiecesObjectArray.Length; i++)
            {
                brokenPiecesObjectArray[i].SetActive(true);
                // Each piece moves from its random start to its target point in 0.2s.
                TweenPosition.Begin(brokenPiecesObjectArray[i], 0.2f, targetBrokenPiecesPoint[i].transform.localPosition);
            }

            yield return new WaitForSeconds(1.0f);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            ShowWrong();

            yield return new WaitForSeconds(1.5f);

            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);

            userAnswer.correct = "0";
        }

        // Shared ending: the board is covered again within 0.3s, before the next question is
        // built.
        yield return new WaitForSeconds(0.5f);

        golemAnimator.enabled = false;

        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.one);

        yield return new WaitForSeconds(0.3f);

        // Playing the clip from time 0 for 0.1s and then disabling the animator leaves the golem
        // at the clip's first frame while the cover hides it.
        golemAnimator.enabled = true;
        golemAnimator.Play("Golem New", -1, 0f);

        yield return new WaitForSeconds(0.1f);

        golemAnimator.enabled = false;

        // userAnswerString is the text built at submit, e.g. "AE, CG, 2".
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);
        // The score is 1000 per correct answer, e.g. 3 correct gives "3000".
        SetUserScore((GetUserCorrectCount() * 1000).ToString());

        yield return new WaitForSeconds(0.5f);

        // In accuracy mode one wrong answer ends the game and zeroes the correct count; otherwise
        // play moves on.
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

    /// <summary>
    /// Yields a single frame and does nothing else.
    /// </summary>
    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Only logs; tutorial steps are advanced by the tap handler and the submit coroutines instead.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }

    /// <summary>
    /// Top level of the question response; Newtonsoft fills data from the JSON "data" key.
    /// </summary>
    public class JsonResponse_P269 : JsonResponse
    {
        public ResponseData_P269 data { get; set; }
    }

    /// <summary>
    /// Holds the question list that GetCurrentQuestion indexes when not using dummy data.
    /// </summary>
    public class ResponseData_P269 : ResponseData
    {
        public List<ResponseQuestion_P269> questions { get; set; }
    }

    /// <summary>
    /// question_rate is the displayed question text, question_target is the shape key matched in
    /// the SetUpDifficulty methods, and answer_type is the required cut count parsed by int.Parse;
    /// they are used together with the id, difficulty and answer read elsewhere in this class.
    /// </summary>
    public class ResponseQuestion_P269 : ResponseQuestion
    {
        public string question_rate;
        public string question_target;
        public string answer_type;
    }
}
