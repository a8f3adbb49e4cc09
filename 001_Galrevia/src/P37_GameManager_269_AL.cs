/*
 * Runs one shape-cutting round: the player drags between eight labelled points, A to H, around a
 * gem, and the drawn segments are checked against the question's list of answer lines. Questions
 * come from deserialized JSON, either a flat list for normal mode or lists grouped by difficulty
 * for adaptive mode, or from five built-in tutorial questions. InitializeQuestion clears all
 * per-question state, picks the question, sets the gem sprite, rotation and point colours by
 * difficulty, and then starts a reveal coroutine. Point press handlers start a line, FixedUpdate
 * stretches it toward the pointer, and release either snaps it to a detected point and records the
 * pair or hides it. Submit compares the cut count and each recorded pair against answerList, then
 * plays a success or shatter coroutine that records the answer and, in normal mode, moves on or
 * ends the game. userCutNumber is shared by all these steps: it counts the recorded lines, picks
 * the next line sprite and gates point presses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Game manager for one cutting puzzle; it overrides the base manager's lifecycle hooks and keeps
/// all per-question state in the fields below.
/// </summary>
public class P37_GameManager_269_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Typed wrapper so Newtonsoft fills data as ResponseData_P269 rather than the base
    /// ResponseData.
    /// </summary>
    public class JsonResponse_P269 : JsonResponse
    {
        public ResponseData_P269 data { get; set; }
    }
    public class ResponseData_P269 : ResponseData
    {
        /// <summary>
        /// Flat question list used in normal mode, indexed by GetCurrentQuestionIndex.
        /// </summary>
        public List<ResponseQuestion_P269> questions { get; set; }
        /// <summary>
        /// Question groups by difficulty, used in adaptive mode; each difficulty string must parse
        /// as an int and appear once, because the counts are added to a Dictionary keyed by that
        /// int.
        /// </summary>
        public List<ResponseQuestion_P269_Question> all_questions { get; set; }
    }
    public class ResponseQuestion_P269_Question
    {
        /// <summary>
        /// Kept as a string and matched against the int level's ToString in GetQuestions, so "1"
        /// matches level 1 but "01" would not.
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P269> questions { get; set; }
    }
    public class ResponseQuestion_P269 : ResponseQuestion
    {
        /// <summary>
        /// Prompt text; it goes through GetLocalizedString and is shown on both the question label
        /// and the answer panel.
        /// </summary>
        public string question_rate;
        /// <summary>
        /// Shape key such as "triangle 4"; the SetUpDifficulty switches accept it only in exactly
        /// the listed capitalised or lower-case forms.
        /// </summary>
        public string question_target;
        /// <summary>
        /// Expected number of cuts, read with int.Parse into answerCutNumber; a non-numeric value
        /// throws a FormatException during setup.
        /// </summary>
        public string answer_type;
    }

    private JsonResponse_P269 questionData;
    private List<ResponseQuestion_P269> dummyQuestionList;

    public bool isInteractiveTutorial;
    public bool isCorrect;

    public int currentQuestionId;
    /// <summary>
    /// Counts submitted answers in the real game; it is set to 0 in OnStart and raised by one near
    /// the end of RunAnimationOfSubmittingAnswer.
    /// </summary>
    private int ownQuestionIndex;
    public GameObject resetButtonObject;
    public GameObject submitButtonObject;
    public GameObject questionPanelObject;
    public GameObject questionLabelObject;
    public GameObject gamePanelParent;
    public GameObject blackCoverSpriteObject;
    /// <summary>
    /// Marker that follows the pointer while dragging; its P04_DetectorScript_250_AL supplies
    /// isLinkable and collidedObject, which decide what happens on release.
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
    /// <summary>
    /// One line sprite per cut, selected by userCutNumber; with four slots at most four lines can
    /// be drawn, and the press handlers enforce this.
    /// </summary>
    public GameObject[] lineSpriteObjectArray = new GameObject[4];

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

    public Sprite bluePointSprite;
    public Sprite greenPointSprite;
    public Sprite purplePointSprite;
    public Sprite yellowPointSprite;
    public Sprite redPointSprite;

	/// <summary>
	/// Maps point index to letter, matching the indexes used by the press handlers and
	/// ReturnPointLabelID; for example, index 3 gives "D" and index 7 gives "H".
	/// </summary>
	private string[] pointStringArray = new string[] { "A", "B", "C", "D", "E", "F", "G", "H" };
    /// <summary>
    /// Index of the point where the current drag began; set on press and combined with rightPointID
    /// when the line completes.
    /// </summary>
    public int leftPointID;
    public int rightPointID;
    public int answerCutNumber;
    /// <summary>
    /// Number of distinct recorded lines, which is also the slot of the line being drawn next; it
    /// is set to 4 after submit so that no further presses are accepted until a reset.
    /// </summary>
    public int userCutNumber;
    public string userAnswerString;

    /// <summary>
    /// Entries from splitting the answer on commas; the text after a comma keeps its leading space
    /// (for example, "AE, CG" gives "AE" and " CG"), which is harmless because the check uses
    /// Contains.
    /// </summary>
    public List<string> answerList = new List<string>();
    /// <summary>
    /// Parallel to userAnswerRightIDList: index i of both lists holds the start and end letters of
    /// the i-th recorded line.
    /// </summary>
    public List<string> userAnswerLeftIDList = new List<string>();
    public List<string> userAnswerRightIDList = new List<string>();
    /// <summary>
    /// Holds both letter orders for each recorded line, so that drawing E to A after A to E is seen
    /// as the same line.
    /// </summary>
    private List<string> userAnswerCombinationStringList = new List<string>();

    /// <summary>
    /// True from a point press until release; FixedUpdate moves the marker only while it is set.
    /// </summary>
    public bool isTouchingScreen;
    /// <summary>
    /// Local position of the start point; line length is measured from here.
    /// </summary>
    private Vector2 initialTouchPoint;
    private Vector2 currentTouchPoint;

    /// <summary>
    /// Six pieces per colour; index i is applied to brokenPiecesObjectArray[i] by
    /// SetUpBrokenPieces.
    /// </summary>
    public Sprite[] blueBrokenSpriteArray = new Sprite[6];
    public Sprite[] redBrokenSpriteArray = new Sprite[6];
    public Sprite[] greenBrokenSpriteArray = new Sprite[6];
    public Sprite[] purpleBrokenSpriteArray = new Sprite[6];
    public Sprite[] yellowBrokenSpriteArray = new Sprite[6];
    public GameObject[] brokenPiecesObjectArray = new GameObject[6];
    /// <summary>
    /// Destination of each broken piece in the shatter tween; it pairs by index with
    /// brokenPiecesObjectArray.
    /// </summary>
    public GameObject[] targetBrokenPiecesPoint = new GameObject[6];
    public GameObject brokenPiecesParent;

    public GameObject golemObject;
    private Animator golemAnimator;
    public GameObject leftEyeShineSpriteObject;
    public GameObject rightEyeShineSpriteObject;

    public AudioClip gemBreakingAudio;
    public AudioClip doorOpenAudio;
    public AudioClip gemShimmeringAudio;
    public AudioSource sfxAudioSource;

	public VoiceOverAssetBundleHandler gameVoiceOverHandler;
	public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;
    VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    public GameObject goToGolemParticle;
    public GameObject gemBrokenParticle;

    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;
    public UILabel answerLabelClass;
    public UI2DSprite answerGemSpriteClass;
    public GameObject answerLineAEObject;
    public GameObject answerLineBFObject;
    public GameObject answerLineCGObject;
    public GameObject answerLineDHObject;
    /// <summary>
    /// The eight point sprites on the answer panel; SetPointObjectsColor recolours them together
    /// with the board points.
    /// </summary>
    public UI2DSprite[] answerPointScriptClassArray = new UI2DSprite[8];

    /// <summary>
    /// The question being played; it is replaced by InitializeQuestion, and its id and fields feed
    /// setup and the submitted answer.
    /// </summary>
    private ResponseQuestion_P269 currentQuestionClass = new ResponseQuestion_P269();
    /// <summary>
    /// The five tutorial questions are filled in place by GenerateDummyQuestions and collected into
    /// dummyQuestionList.
    /// </summary>
    private ResponseQuestion_P269 dummyQuestion1 = new ResponseQuestion_P269();
    private ResponseQuestion_P269 dummyQuestion2 = new ResponseQuestion_P269();
    private ResponseQuestion_P269 dummyQuestion3 = new ResponseQuestion_P269();
    private ResponseQuestion_P269 dummyQuestion4 = new ResponseQuestion_P269();
    private ResponseQuestion_P269 dummyQuestion5 = new ResponseQuestion_P269();

    /// <summary>
    /// Cached tween on the gem; it is enabled on a wrong answer to play its motion and disabled
    /// again in ResetObjectsBeforeQuestion.
    /// </summary>
    private TweenPosition gem2DSpriteTPClass;
    private UI2DSprite pointA2DSpriteClass;
    private UI2DSprite pointB2DSpriteClass;
    private UI2DSprite pointC2DSpriteClass;
    private UI2DSprite pointD2DSpriteClass;
    private UI2DSprite pointE2DSpriteClass;
    private UI2DSprite pointF2DSpriteClass;
    private UI2DSprite pointG2DSpriteClass;
    private UI2DSprite pointH2DSpriteClass;
    /// <summary>
    /// Cached sprite widgets for lineSpriteObjectArray, in the same order; their width is set as
    /// the line length.
    /// </summary>
    private UI2DSprite[] line2DSpriteClassArray = new UI2DSprite[4];
    private UI2DSprite[] brokenPieces2DSpriteClassArray = new UI2DSprite[6];

    #region OVERLOADING FOR EACH GAME
    /// <summary>
    /// Parses the JSON into questionData; in adaptive mode it also hands the data to the manager
    /// when online and reports how many questions each difficulty has.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponse_P269>(jsonString);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            Dictionary<int, int> questions = new Dictionary<int, int>();
            for (int i = 0; i < questionData.data.all_questions.Count; i++)
            {
                // Builds level-to-count entries; for example, groups "1" with 10 questions and "2"
                // with 8 give {1:10, 2:8}, and a repeated difficulty makes Dictionary.Add throw.
                questions.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(questions);
        }
    }

    /// <summary>
    /// Linear search that returns the first group whose difficulty string equals the argument, or
    /// null when none matches.
    /// </summary>
    private List<ResponseQuestion_P269> GetQuestions(string difficulty)
    {
        for (int i = 0; i < questionData.data.all_questions.Count; i++)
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
    /// Chooses the question source: the tutorial status and the useDummyData flag select the
    /// built-in list, normal mode indexes the flat JSON list, and adaptive mode takes the manager's
    /// level and index within that level's group.
    /// </summary>
    protected ResponseQuestion_P269 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
        else
        {
            if (!useDummyData)
			{
				if (GameSetting.IsNormalGameMode())
				{
					return questionData.data.questions[GetCurrentQuestionIndex()];
				}
				else if (GameSetting.IsAdaptiveLearningMode())
				{
					// The level is turned into a string so it can match the difficulty keys stored
					// in the JSON.
					int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
					List<ResponseQuestion_P269> questionsList = GetQuestions(difficulty.ToString());
					int idx = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
					return questionsList[idx];
				}
			}
			else
			{
				return dummyQuestionList[GetCurrentQuestionIndex()];
			}
        }
        // Reached only when the game is neither in normal nor in adaptive mode; the built-in list
        // is then used.
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// One-time setup before play: it starts voice-over and music, resets the question index,
    /// caches the components that later methods use without lookups, covers the board, builds the
    /// tutorial questions and hides the buttons.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();
		SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        isInteractiveTutorial = false;
        isCorrect = false;

        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        gem2DSpriteTPClass = gemSpriteObject.GetComponent<TweenPosition>();
        // Both cache loops follow the length of one array while writing into another, so
        // lineSpriteObjectArray needs four entries and brokenPiecesObjectArray at least six.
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
        golemAnimator = golemObject.GetComponent<Animator>();
        for (int i = 0; i < brokenPieces2DSpriteClassArray.Length; i++)
        {
            brokenPieces2DSpriteClassArray[i] = brokenPiecesObjectArray[i].GetComponent<UI2DSprite>();
        }

        ownQuestionIndex = 0;

        // The cover starts at full scale; both reveal coroutines tween it to zero to show the
        // board.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        GenerateDummyQuestions();
        // Buttons stay at zero scale until a question has finished appearing.
        OnOffButtons(false);

        Debug.Log("on start() now");
    }

    /// <summary>
    /// In adaptive mode, InitializeQuestion is registered as both the question-initialized and the
    /// question-replayed callback of the manager.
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
        // The first real question is set up as soon as the game starts.
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {

    }
    #endregion

    /// <summary>
    /// Resets first, so answerList is empty before SetUpQuestionDetail appends to it; the game
    /// status then picks tutorial or real setup, and any other status leaves the scene reset only.
    /// </summary>
    protected override void InitializeQuestion()
    {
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
    /// <summary>
    /// Starts the tutorial through a short coroutine that raises the interactive tutorial flag
    /// before the first question.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        Debug.Log("proceed to game tutorial () now");
        StartCoroutine(StartInteractiveTutorialAnimation());
    }
    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        StartGame();
    }
    /// <summary>
    /// Grades the drawn lines. For example, with answer "BF, DH" and answer_type 1, a single line
    /// from F to B matches "BF", because both letters are contained, so the answer is correct. A
    /// single line from B to D fails, since "BF" lacks D and " DH" lacks B.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        // Hides the hint hand and the buttons so nothing can be pressed while the result plays.
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), false);
        OnOffButtons(false);
        isCorrect = false;

        if (userAnswerLeftIDList.Count != 0)
        {
            for (int i = 0; i < userAnswerLeftIDList.Count; i++)
            {
                // Builds a log string such as "AE, CG, " from the recorded pairs.
                userAnswerString = userAnswerString + userAnswerLeftIDList[i] + userAnswerRightIDList[i] + ", ";
            }
        }
        Debug.Log("check user answer: " + userAnswerString);

        // If the number of lines differs from the expected cut count, isCorrect stays false and
        // the individual lines are not checked.
        if (userCutNumber == answerCutNumber)
        {
            isCorrect = true;
            // One flag per drawn line; a line is marked once any answer entry contains both of its
            // letters.
            bool[] lineCheckList = new bool[userAnswerLeftIDList.Count];
            for (int i = 0; i < lineCheckList.Length; i++)
            {
                lineCheckList[i] = false;
            }
            for (int i = 0; i < userAnswerLeftIDList.Count; i++)
            {
                for (int j = 0; j < answerList.Count; j++)
                {
                    // Matching uses letter membership, so the order of the two letters does not
                    // matter: "FB" matches "BF".
                    if (answerList[j].Contains(userAnswerLeftIDList[i]) && answerList[j].Contains(userAnswerRightIDList[i]))
                    {
                        Debug.Log("check point: " + userAnswerLeftIDList[i] + userAnswerRightIDList[i] + ", answer: " + answerList[j] + ": correct");
                        lineCheckList[i] = true;
                        break;
                    }
                }
            }
            // A single unmatched line makes the whole answer wrong.
            for (int i = 0; i < userAnswerLeftIDList.Count; i++)
            {
                if (!lineCheckList[i])
                {
                    isCorrect = false;
                }
            }
        }

        userAnswerString = userAnswerString + userCutNumber.ToString();
        // The string stored with the answer is one of these two sentences, chosen by isCorrect.
        userAnswerString = isCorrect ? "Shape was cut equally." : "Shape was cut wrongly.";

        // Setting the count to 4 makes every press handler and OnReleasePointLabels ignore input
        // until a reset clears it.
        userCutNumber = 4;
        // The game status sends the result either to the scored animation or to the tutorial
        // animation.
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
    /// Moving to the next question simply runs the full initialization again, with its reset and
    /// reveal.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    /// <summary>
    /// Builds five fixed tutorial questions, all with difficulty "1" and one expected cut; the
    /// tutorial indexes this list with GetCurrentQuestionIndex, so that index must stay between 0
    /// and 4.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P269>();

        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question_rate = "Cut into 2 equal triangles";
        dummyQuestion1.question_target = "triangle 4";
        dummyQuestion1.answer = "DH";
        dummyQuestion1.answer_type = "1";

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "1";
        dummyQuestion2.question_rate = "Cut into 2 equal rectangles";
        dummyQuestion2.question_target = "diamond 1";
        dummyQuestion2.answer = "AE, CG";
        dummyQuestion2.answer_type = "1";

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "1";
        dummyQuestion3.question_rate = "Cut into 2 equal triangles";
        dummyQuestion3.question_target = "diamond 1";
        dummyQuestion3.answer = "BF, DH";
        dummyQuestion3.answer_type = "1";

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "1";
        dummyQuestion4.question_rate = "Cut into 2 equal rectangles";
        dummyQuestion4.question_target = "rectangle 1";
        dummyQuestion4.answer = "BF, DH";
        dummyQuestion4.answer_type = "1";

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "1";
        dummyQuestion5.question_rate = "Cut into 2 equal triangles";
        dummyQuestion5.question_target = "diamond 1";
        dummyQuestion5.answer = "BF, DH";
        dummyQuestion5.answer_type = "1";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    #region UPDATE
    /// <summary>
    /// While a drag is active, it converts the mouse position through the UI camera, moves the
    /// marker there, and redraws the current line toward the marker's local position at each fixed
    /// step.
    /// </summary>
    void FixedUpdate()
    {
        if (isTouchingScreen)
        {
            currentTouchPoint = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            draggedItemSpriteObject.transform.position = currentTouchPoint;
            SetUpLineAngle(draggedItemSpriteObject.transform.localPosition);
        }
    }
    #endregion UPDATE

    #region BUTTONS EVENTS
    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        // Grading runs immediately from the button press; the buttons are hidden as its first
        // step.
        OnAnswerSubmitted();
    }

    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        // Clears the drawn lines but keeps the current question.
        ResetQuestion();
    }

    /// <summary>
    /// Each handler passes its point object and its index in pointStringArray; the check against 4
    /// stops a fifth line, which has no sprite slot, and blocks input after submit.
    /// </summary>
    public void OnPressPointALabel()
    {
        if (userCutNumber < 4)
            SetUpInitialPoint(pointAObject, 0);
    }
    public void OnPressPointBLabel()
    {
        if (userCutNumber < 4)
            SetUpInitialPoint(pointBObject, 1);
    }
    public void OnPressPointCLabel()
    {
        if (userCutNumber < 4)
            SetUpInitialPoint(pointCObject, 2);
    }
    public void OnPressPointDLabel()
    {
        if (userCutNumber < 4)
            SetUpInitialPoint(pointDObject, 3);
    }
    public void OnPressPointELabel()
    {
        if (userCutNumber < 4)
            SetUpInitialPoint(pointEObject, 4);
    }
    public void OnPressPointFLabel()
    {
        if (userCutNumber < 4)
            SetUpInitialPoint(pointFObject, 5);
    }
    public void OnPressPointGLabel()
    {
        if (userCutNumber < 4)
            SetUpInitialPoint(pointGObject, 6);
    }
    public void OnPressPointHLabel()
    {
        if (userCutNumber < 4)
            SetUpInitialPoint(pointHObject, 7);
    }

    /// <summary>
    /// Ends the drag. If the detector reports a linkable point, the line is completed to it;
    /// otherwise the line in the current slot is hidden. In both cases every point is then reset to
    /// the difficulty's sprite and white, and the marker and detector are switched off.
    /// </summary>
    public void OnReleasePointLabels()
    {
        Debug.Log("release points");
        isTouchingScreen = false;
        if (userCutNumber < 4)
        {
            if (draggedItemSpriteObject.GetComponent<P04_DetectorScript_250_AL>().isLinkable)
            {
                FormingCompleteLine(draggedItemSpriteObject.GetComponent<P04_DetectorScript_250_AL>().collidedObject);
            }
            else
            {
                // userCutNumber did not change, so the next press reuses and redraws this same
                // slot.
                lineSpriteObjectArray[userCutNumber].SetActive(false);
            }

            // This uses the same level-to-colour mapping as SetUpRealQuestion, so the points keep
            // the colour of the current level.
            switch (ReturnCurrentDifficulty().ToString())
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

            draggedItemSpriteObject.SetActive(false);
            draggedItemSpriteObject.GetComponent<P04_DetectorScript_250_AL>().OnOffDetector(false, null);
        }
    }
    #endregion BUTTONS EVENTS

    #region SET UP QUESTIONS

    /// <summary>
    /// Marks the dummy source before fetching, so GetCurrentQuestion reads the built-in list;
    /// tutorial questions always use the blue difficulty 1 look.
    /// </summary>
    private void SetUpDummyQuestion()
    {
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion();
        Debug.Log("set up dummy question: " + currentQuestionClass.question_rate + ", shape type: " + currentQuestionClass.question_target
            + ", answer list: " + currentQuestionClass.answer + ", number of cut: " + currentQuestionClass.answer_type);

        SetUpQuestionDetail();
        SetUpDifficulty1();
    }

    /// <summary>
    /// Clears the dummy flag so GetCurrentQuestion reads the JSON data, then uses the current level
    /// to choose the colour set and accepted shapes.
    /// </summary>
    private void SetUpRealQuestion()
    {
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion();
        Debug.Log("set up question: " + currentQuestionClass.question_rate + ", shape type: " + currentQuestionClass.question_target
            + ", answer list: " + currentQuestionClass.answer + ", number of cut: " + currentQuestionClass.answer_type);

        SetUpQuestionDetail();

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
                Debug.Log("error in set up real question");
                break;
        }
    }

    /// <summary>
    /// Reads the expected cut count, splits the answer into answerList, and turns on answer-panel
    /// lines for matching pairs, never more than the cut count. For example, "BF, DH" with type 1
    /// shows BF only, because after it the count is 1 and 1 &lt; 1 fails for DH.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        answerCutNumber = int.Parse(currentQuestionClass.answer_type);

        int lineObjectTypeCount = 0;
        string[] everyAnswer = currentQuestionClass.answer.Split(',');
        foreach (string OneAnswer in everyAnswer)
        {
            OneAnswer.Replace(" ", string.Empty);
            answerList.Add(OneAnswer);
            Debug.Log(answerList.Count + " answer is : " + OneAnswer);

            // Only the four pairs AE, BF, CG and DH have answer-panel lines; any other pair still
            // enters answerList and counts for grading, but nothing is shown for it.
            if (OneAnswer.Contains("AE"))
            {
                if (lineObjectTypeCount < answerCutNumber)
                {
                    answerLineAEObject.SetActive(true);
                    lineObjectTypeCount += 1;
                }
            }
            if (OneAnswer.Contains("BF"))
            {
                if (lineObjectTypeCount < answerCutNumber)
                {
                    answerLineBFObject.SetActive(true);
                    lineObjectTypeCount += 1;
                }
            }
            if (OneAnswer.Contains("CG"))
            {
                if (lineObjectTypeCount < answerCutNumber)
                {
                    answerLineCGObject.SetActive(true);
                    lineObjectTypeCount += 1;
                }
            }
            if (OneAnswer.Contains("DH"))
            {
                if (lineObjectTypeCount < answerCutNumber)
                {
                    answerLineDHObject.SetActive(true);
                    lineObjectTypeCount += 1;
                }
            }
        }
        Debug.Log("total answer amount: " + answerList.Count + ", answerCutNumber: " + answerCutNumber);

        // The same localized prompt goes to the question label and to the answer panel.
        questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(currentQuestionClass.question_rate);
        answerLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.question_rate);
    }

    /// <summary>
    /// Blue set: maps each shape key to a sprite and a Z rotation, for example a diamond is the
    /// square turned 45 degrees. An unknown key only logs, leaving the gem sprite from the previous
    /// question, and the points turn blue in every case.
    /// </summary>
    private void SetUpDifficulty1()
    {
        switch (currentQuestionClass.question_target)
        {
            case "Square 1":
            case "square 1":
                SetUpQuestionGemSprite(blueSquareSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Diamond 1":
            case "diamond 1":
                SetUpQuestionGemSprite(blueSquareSprite, Quaternion.Euler(0, 0, 45));
                break;
            case "Rectangle 1":
            case "rectangle 1":
                SetUpQuestionGemSprite(blueRectangleSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Rectangle 2":
            case "rectangle 2":
                SetUpQuestionGemSprite(blueRectangleSprite, Quaternion.Euler(0, 0, 90));
                break;
            case "Rhombus 1":
            case "rhombus 1":
                SetUpQuestionGemSprite(blueRhombusSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Triangle 1":
            case "triangle 1":
                SetUpQuestionGemSprite(blueTriangleSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Triangle 2":
            case "triangle 2":
                SetUpQuestionGemSprite(blueTriangleSprite, Quaternion.Euler(0, 0, -90));
                break;
            case "Triangle 3":
            case "triangle 3":
                SetUpQuestionGemSprite(blueTriangleSprite, Quaternion.Euler(0, 0, 180));
                break;
            case "Triangle 4":
            case "triangle 4":
                SetUpQuestionGemSprite(blueTriangleSprite, Quaternion.Euler(0, 0, 90));
                break;
            default:
                Debug.Log("error in set up difficulty 1 shape id");
                break;
        }
        SetPointObjectsColor(bluePointSprite);
    }

    /// <summary>
    /// Green set: it accepts only squares, diamonds and the two rectangles, and any other key falls
    /// to the logging default.
    /// </summary>
    private void SetUpDifficulty2()
    {
        switch (currentQuestionClass.question_target)
        {
            case "Square 1":
            case "square 1":
                SetUpQuestionGemSprite(greenSquareSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Diamond 1":
            case "diamond 1":
                SetUpQuestionGemSprite(greenSquareSprite, Quaternion.Euler(0, 0, 45));
                break;
            case "Rectangle 1":
            case "rectangle 1":
                SetUpQuestionGemSprite(greenRectangleSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Rectangle 2":
            case "rectangle 2":
                SetUpQuestionGemSprite(greenRectangleSprite, Quaternion.Euler(0, 0, 90));
                break;
            default:
                Debug.Log("error in set up difficulty 2 shape id");
                break;
        }
        SetPointObjectsColor(greenPointSprite);
    }

    /// <summary>
    /// Purple set, adding octagon, hexagon and circle to the square and diamond.
    /// </summary>
    private void SetUpDifficulty3()
    {
        switch (currentQuestionClass.question_target)
        {
            case "Square 1":
            case "square 1":
                SetUpQuestionGemSprite(purpleSquareSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Diamond 1":
            case "diamond 1":
                SetUpQuestionGemSprite(purpleSquareSprite, Quaternion.Euler(0, 0, 45));
                break;
            case "Octagon 1":
            case "octagon 1":
                SetUpQuestionGemSprite(purpleOctagonSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Hexagon 1":
            case "hexagon 1":
                SetUpQuestionGemSprite(purpleHexagonSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Circle 1":
            case "circle 1":
                SetUpQuestionGemSprite(purpleCircleSprite, Quaternion.Euler(0, 0, 0));
                break;
            default:
                Debug.Log("error in set up difficulty 3 shape id");
                break;
        }
        SetPointObjectsColor(purplePointSprite);
    }

    /// <summary>
    /// Yellow set of suns, pies, hearts and moons; "sun 2" is the sun turned 22.5 degrees, and the
    /// other variants use quarter turns.
    /// </summary>
    private void SetUpDifficulty4()
    {
        switch (currentQuestionClass.question_target)
        {
            case "Sun 1":
            case "sun 1":
                SetUpQuestionGemSprite(yellowSunSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Sun 2":
            case "sun 2":
                SetUpQuestionGemSprite(yellowSunSprite, Quaternion.Euler(0, 0, 22.5f));
                break;
            case "Pie 1":
            case "pie 1":
                SetUpQuestionGemSprite(yellowPieSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Pie 2":
            case "pie 2":
                SetUpQuestionGemSprite(yellowPieSprite, Quaternion.Euler(0, 0, 180));
                break;
            case "Pie 3":
            case "pie 3":
                SetUpQuestionGemSprite(yellowPieSprite, Quaternion.Euler(0, 0, 90));
                break;
            case "Pie 4":
            case "pie 4":
                SetUpQuestionGemSprite(yellowPieSprite, Quaternion.Euler(0, 0, -90));
                break;
            case "Heart 1":
            case "heart 1":
                SetUpQuestionGemSprite(yellowHeartSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Heart 2":
            case "heart 2":
                SetUpQuestionGemSprite(yellowHeartSprite, Quaternion.Euler(0, 0, 180));
                break;
            case "Heart 3":
            case "heart 3":
                SetUpQuestionGemSprite(yellowHeartSprite, Quaternion.Euler(0, 0, 90));
                break;
            case "Heart 4":
            case "heart 4":
                SetUpQuestionGemSprite(yellowHeartSprite, Quaternion.Euler(0, 0, -90));
                break;
            case "Moon 1":
            case "moon 1":
                SetUpQuestionGemSprite(yellowMoonSprite, Quaternion.Euler(0, 0, -90));
                break;
            case "Moon 2":
            case "moon 2":
                SetUpQuestionGemSprite(yellowMoonSprite, Quaternion.Euler(0, 0, 90));
                break;
            case "Moon 3":
            case "moon 3":
                SetUpQuestionGemSprite(yellowMoonSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Moon 4":
            case "moon 4":
                SetUpQuestionGemSprite(yellowMoonSprite, Quaternion.Euler(0, 0, 180));
                break;
            default:
                Debug.Log("error in set up difficulty 4 shape id");
                break;
        }
        SetPointObjectsColor(yellowPointSprite);
    }

    /// <summary>
    /// Red set: it covers every shape key of the other levels plus pentagons and heptagons.
    /// </summary>
    private void SetUpDifficulty5()
    {
        switch (currentQuestionClass.question_target)
        {
            case "Square 1":
            case "square 1":
                SetUpQuestionGemSprite(redSquareSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Diamond 1":
            case "diamond 1":
                SetUpQuestionGemSprite(redSquareSprite, Quaternion.Euler(0, 0, 45));
                break;
            case "Rectangle 1":
            case "rectangle 1":
                SetUpQuestionGemSprite(redRectangleSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Rectangle 2":
            case "rectangle 2":
                SetUpQuestionGemSprite(redRectangleSprite, Quaternion.Euler(0, 0, 90));
                break;
            case "Rhombus 1":
            case "rhombus 1":
                SetUpQuestionGemSprite(redRhombusSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Triangle 1":
            case "triangle 1":
                SetUpQuestionGemSprite(redTriangleSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Triangle 2":
            case "triangle 2":
                SetUpQuestionGemSprite(redTriangleSprite, Quaternion.Euler(0, 0, -90));
                break;
            case "Triangle 3":
            case "triangle 3":
                SetUpQuestionGemSprite(redTriangleSprite, Quaternion.Euler(0, 0, 180));
                break;
            case "Triangle 4":
            case "triangle 4":
                SetUpQuestionGemSprite(redTriangleSprite, Quaternion.Euler(0, 0, 90));
                break;
            case "Pentagon 1":
            case "pentagon 1":
                SetUpQuestionGemSprite(redPentagonSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Pentagon 2":
            case "pentagon 2":
                SetUpQuestionGemSprite(redPentagonSprite, Quaternion.Euler(0, 0, -90));
                break;
            case "Heptagon 1":
            case "heptagon 1":
                SetUpQuestionGemSprite(redHeptagonSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Heptagon 2":
            case "heptagon 2":
                SetUpQuestionGemSprite(redHeptagonSprite, Quaternion.Euler(0, 0, -90));
                break;
            case "Octagon 1":
            case "octagon 1":
                SetUpQuestionGemSprite(redOctagonSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Hexagon 1":
            case "hexagon 1":
                SetUpQuestionGemSprite(redHexagonSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Circle 1":
            case "circle 1":
                SetUpQuestionGemSprite(redCircleSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Sun 1":
            case "sun 1":
                SetUpQuestionGemSprite(redSunSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Sun 2":
            case "sun 2":
                SetUpQuestionGemSprite(redSunSprite, Quaternion.Euler(0, 0, 22.5f));
                break;
            case "Pie 1":
            case "pie 1":
                SetUpQuestionGemSprite(redPieSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Pie 2":
            case "pie 2":
                SetUpQuestionGemSprite(redPieSprite, Quaternion.Euler(0, 0, 180));
                break;
            case "Pie 3":
            case "pie 3":
                SetUpQuestionGemSprite(redPieSprite, Quaternion.Euler(0, 0, 90));
                break;
            case "Pie 4":
            case "pie 4":
                SetUpQuestionGemSprite(redPieSprite, Quaternion.Euler(0, 0, -90));
                break;
            case "Heart 1":
            case "heart 1":
                SetUpQuestionGemSprite(redHeartSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Heart 2":
            case "heart 2":
                SetUpQuestionGemSprite(redHeartSprite, Quaternion.Euler(0, 0, 180));
                break;
            case "Heart 3":
            case "heart 3":
                SetUpQuestionGemSprite(redHeartSprite, Quaternion.Euler(0, 0, 90));
                break;
            case "Heart 4":
            case "heart 4":
                SetUpQuestionGemSprite(redHeartSprite, Quaternion.Euler(0, 0, -90));
                break;
            case "Moon 1":
            case "moon 1":
                SetUpQuestionGemSprite(redMoonSprite, Quaternion.Euler(0, 0, -90));
                break;
            case "Moon 2":
            case "moon 2":
                SetUpQuestionGemSprite(redMoonSprite, Quaternion.Euler(0, 0, 90));
                break;
            case "Moon 3":
            case "moon 3":
                SetUpQuestionGemSprite(redMoonSprite, Quaternion.Euler(0, 0, 0));
                break;
            case "Moon 4":
            case "moon 4":
                SetUpQuestionGemSprite(redMoonSprite, Quaternion.Euler(0, 0, 180));
                break;
            default:
                Debug.Log("error in set up difficulty 5 shape id: " + currentQuestionClass.question_target);
                break;
        }
        SetPointObjectsColor(redPointSprite);
    }

    /// <summary>
    /// Applies the sprite to both the board gem and the answer-panel gem. MakePixelPerfect sizes
    /// each widget to the sprite before the 2x scale is set, and alpha is put back to 1 because the
    /// success animation fades the gem out.
    /// </summary>
    private void SetUpQuestionGemSprite(Sprite in_gemSprite, Quaternion in_spriteRotation)
    {
        UI2DSprite gem2DSpriteClass = gemSpriteObject.GetComponent<UI2DSprite>();
        gem2DSpriteClass.sprite2D = in_gemSprite;
        gem2DSpriteClass.MakePixelPerfect();
        gem2DSpriteClass.alpha = 1.0f;
        gemSpriteObject.transform.localRotation = in_spriteRotation;
        gemSpriteObject.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);

        answerGemSpriteClass.sprite2D = in_gemSprite;
        answerGemSpriteClass.MakePixelPerfect();
        answerGemSpriteClass.transform.localRotation = in_spriteRotation;
        answerGemSpriteClass.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
    }

    #endregion SET UP QUESTION

    #region TOUCH ACTIONS
    /// <summary>
    /// Anchors the current line slot at the pressed point with width 1, so it starts as a dot. It
    /// then greys the point, arms the detector with the start point and turns on dragging for
    /// FixedUpdate.
    /// </summary>
    private void SetUpInitialPoint(GameObject in_pointObject, int in_leftPointID)
    {
        Debug.Log("set up initial point: " + in_leftPointID);
        initialTouchPoint = in_pointObject.transform.localPosition;

        // userCutNumber is below 4 here because the press handlers check it, so the index is
        // within the four line slots.
        line2DSpriteClassArray[userCutNumber].width = 1;
        lineSpriteObjectArray[userCutNumber].transform.localPosition = initialTouchPoint;
        lineSpriteObjectArray[userCutNumber].SetActive(true);

        (in_pointObject.GetComponent<UI2DSprite>()).color = Color.grey;
        leftPointID = in_leftPointID;
        draggedItemSpriteObject.SetActive(true);
        draggedItemSpriteObject.GetComponent<P04_DetectorScript_250_AL>().OnOffDetector(true, in_pointObject);
        isTouchingScreen = true;
    }

    /// <summary>
    /// Snaps the marker and line onto the end point, then records the pair if it is new. For
    /// example, A (0) to E (4) stores "AE" and "EA" and raises the count to 1, while a later E to A
    /// is logged as a duplicate. In that case the count stays the same, so the next press redraws
    /// over the same slot.
    /// </summary>
    public void FormingCompleteLine(GameObject in_collidedObject)
    {
        // The collided object must be one of the eight points; otherwise the ID is -1, which is
        // not a valid index into pointStringArray.
        rightPointID = ReturnPointLabelID(in_collidedObject);
        in_collidedObject.GetComponent<UI2DSprite>().color = Color.gray;

        // The marker is moved first because SetUpLineAngle takes its direction from the marker's
        // position.
        draggedItemSpriteObject.transform.localPosition = in_collidedObject.transform.localPosition;
        SetUpLineAngle(in_collidedObject.transform.localPosition);

        string newLineStringLR = pointStringArray[leftPointID] + pointStringArray[rightPointID];
        string newLineStringRL = pointStringArray[rightPointID] + pointStringArray[leftPointID];
        if (!userAnswerCombinationStringList.Contains(newLineStringLR))
        {
            userAnswerLeftIDList.Add(pointStringArray[leftPointID]);
            userAnswerRightIDList.Add(pointStringArray[rightPointID]);
            userAnswerCombinationStringList.Add(newLineStringLR);
            userAnswerCombinationStringList.Add(newLineStringRL);
            // The count comes from the list size, so it only grows when a new pair is recorded.
            userCutNumber = userAnswerLeftIDList.Count;
            Debug.Log("forming complete line with point: " + newLineStringLR + ", current userCutNumber: " + userCutNumber);
        }
        else
        {
            Debug.Log("already have line with point: " + newLineStringLR + ", current userCutNumber: " + userCutNumber);
        }
    }

    /// <summary>
    /// Length comes from the truncated distance to the target, and the angle comes from the
    /// marker's offset from the line start. Atan2(x, y) measures from +Y, and adding 270 and
    /// negating turns that into a rotation from +X. A target straight to the right gives 90+270 =
    /// 360, so the rotation is 0; a target straight up gives 0+270, so the rotation is -270, which
    /// points up.
    /// </summary>
    private void SetUpLineAngle(Vector3 in_targetPosition)
    {
        int lineLength = (int)(Vector2.Distance(initialTouchPoint, in_targetPosition));
        line2DSpriteClassArray[userCutNumber].width = lineLength;
        Vector3 lookTarget = draggedItemSpriteObject.transform.localPosition - lineSpriteObjectArray[userCutNumber].transform.localPosition;
        float angle = Mathf.Atan2(lookTarget.x, lookTarget.y) * Mathf.Rad2Deg + 270;
        Quaternion desiredRotation = Quaternion.Euler(0, 0, -angle);
        lineSpriteObjectArray[userCutNumber].transform.localRotation = desiredRotation;
    }
    #endregion TOUCH ACTIONS

    #region RESET FUNCTION
    /// <summary>
    /// Full reset before each question: it empties every answer and user list and count, hides
    /// panels, points, lines, pieces and particles, and restores the gem, the panel zoom and the
    /// golem. It puts the cover back at full scale so the reveal tween has something to shrink.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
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
        // The gem tween is turned off so the gem stays at the origin set on the next line.
        gem2DSpriteTPClass.enabled = false;
        gemSpriteObject.SetActive(true);
        gemSpriteObject.transform.localPosition = Vector3.zero;
        gemSpriteObject.GetComponent<UI2DSprite>().alpha = 1;
        for (int i = 0; i < lineSpriteObjectArray.Length; i++)
        {
            lineSpriteObjectArray[i].SetActive(false);
        }
        answerLineAEObject.SetActive(false);
        answerLineBFObject.SetActive(false);
        answerLineCGObject.SetActive(false);
        answerLineDHObject.SetActive(false);

        // Disabling the animator freezes the golem until a correct answer plays it.
        golemAnimator.enabled = false;
        leftEyeShineSpriteObject.SetActive(false);
        rightEyeShineSpriteObject.SetActive(false);

        // Undoes the 2x zoom and offset that RunAnimationOfInitializingQuestion applies.
        gamePanelParent.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        gamePanelParent.transform.localPosition = new Vector3(0, 0, 0);

        blackCoverSpriteObject.transform.localScale = new Vector3(1, 1, 1);
        blackCoverSpriteObject.SetActive(true);
    }
    /// <summary>
    /// Retry for the same question: it clears only the user's lines and count, keeping answerList
    /// and answerCutNumber, and recolours the points for the current level.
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

        switch (ReturnCurrentDifficulty().ToString())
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
    /// Tutorial variant: it clears user input, forces blue points, and shows the points and buttons
    /// in one step.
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
    #endregion RESET FUNCTION

    #region UTIL
    /// <summary>
    /// Finds the point by comparing object references; anything that is not one of the eight points
    /// gives -1.
    /// </summary>
    private int ReturnPointLabelID(GameObject in_gameObject)
    {
        int pointIndex = -1;
        if (in_gameObject == pointAObject)
        {
            pointIndex = 0;
        }
        else if (in_gameObject == pointBObject)
        {
            pointIndex = 1;
        }
        else if (in_gameObject == pointCObject)
        {
            pointIndex = 2;
        }
        else if (in_gameObject == pointDObject)
        {
            pointIndex = 3;
        }
        else if (in_gameObject == pointEObject)
        {
            pointIndex = 4;
        }
        else if (in_gameObject == pointFObject)
        {
            pointIndex = 5;
        }
        else if (in_gameObject == pointGObject)
        {
            pointIndex = 6;
        }
        else if (in_gameObject == pointHObject)
        {
            pointIndex = 7;
        }
        else
        {
            Debug.Log("error in return point label id");
        }
        return pointIndex;
    }

    /// <summary>
    /// Tweens the buttons in to 0.8 scale or out to zero over 0.1 seconds; during the tutorial only
    /// the submit button is scaled in.
    /// </summary>
    void OnOffButtons(bool in_isOn)
    {
        if (in_isOn)
        {
            TweenScale.Begin(submitButtonObject, 0.1f, new Vector3(0.8f, 0.8f, 1));
            if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
            {
                TweenScale.Begin(resetButtonObject, 0.1f, new Vector3(0.8f, 0.8f, 1));
            }
        }
        else
        {
            TweenScale.Begin(resetButtonObject, 0.1f, new Vector3(0f, 0f, 0f));
            TweenScale.Begin(submitButtonObject, 0.1f, new Vector3(0f, 0f, 0f));
        }
    }

    /// <summary>
    /// Turning points on activates them and tweens alpha to 1 over 0.5 seconds. Turning them off
    /// also zeroes alpha directly, so the next fade-in starts from invisible.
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
            TweenAlpha.Begin(pointAObject, 0.5f, 1, 0);
            TweenAlpha.Begin(pointBObject, 0.5f, 1, 0);
            TweenAlpha.Begin(pointCObject, 0.5f, 1, 0);
            TweenAlpha.Begin(pointDObject, 0.5f, 1, 0);
            TweenAlpha.Begin(pointEObject, 0.5f, 1, 0);
            TweenAlpha.Begin(pointFObject, 0.5f, 1, 0);
            TweenAlpha.Begin(pointGObject, 0.5f, 1, 0);
            TweenAlpha.Begin(pointHObject, 0.5f, 1, 0);
        }
        else
        {
            pointA2DSpriteClass.alpha = 0;
            pointB2DSpriteClass.alpha = 0;
            pointC2DSpriteClass.alpha = 0;
            pointD2DSpriteClass.alpha = 0;
            pointE2DSpriteClass.alpha = 0;
            pointF2DSpriteClass.alpha = 0;
            pointG2DSpriteClass.alpha = 0;
            pointH2DSpriteClass.alpha = 0;
        }
    }

    /// <summary>
    /// Sets the colour sprite on all board points and answer-panel points and tints the board
    /// points white, which clears the grey left by presses.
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
    /// Hides the pieces and gives each a random X offset between -30 and 30 at Y 0, so each shatter
    /// starts from a slightly different spread.
    /// </summary>
    public void ResetBrokenPieces()
    {
        brokenPiecesParent.SetActive(false);
        for (int i = 0; i < brokenPiecesObjectArray.Length; i++)
        {
            float randomX = UnityEngine.Random.Range(-30f, 30f);
            brokenPiecesObjectArray[i].SetActive(false);
            brokenPiecesObjectArray[i].transform.localPosition = new Vector3(randomX, 0, 0);
        }
    }

    /// <summary>
    /// The level string picks the colour array, and piece i gets sprite i; an unknown level only
    /// logs, leaving the previous sprites in place.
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
    /// Normal mode parses the player's difficulty string, adaptive mode asks the manager, and any
    /// other mode gives level 1; callers turn the result into "1" to "5" for their switches.
    /// </summary>
    private int ReturnCurrentDifficulty()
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
    #endregion UTIL

    #region ANIMATION
    /// <summary>
    /// Raises the tutorial flag and shows the cover, waits 0.1 seconds, then sets up the first
    /// tutorial question.
    /// </summary>
    IEnumerator StartInteractiveTutorialAnimation()
    {
        isInteractiveTutorial = true;
        blackCoverSpriteObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        InitializeQuestion();
    }

    /// <summary>
    /// Runs the animation of initializing tutorial question.
    /// </summary>
    /// <returns>The animation of initializing tutorial question.</returns>
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        yield return new WaitForSeconds(0.2f);

        // Shrinking the cover to zero reveals the board; unlike the real path, this does not zoom
        // the panel or show buttons and points.
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Runs the animation of submitting answer during tutorial.
    /// </summary>
    /// <returns>The animation of submitting answer during tutorial.</returns>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");
        // The tutorial submit path only hides the points; it neither records the answer nor moves
        // to another question.
        OnOffAllPointObjects(false);

        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Runs the animation of initializing question.
    /// </summary>
    /// <returns>The animation of initializing question.</returns>
	IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        // The sequence is a 0.2 s pause, a 0.3 s cover shrink within a 0.5 s wait, then a 1 s zoom
        // to 2x with a move to Y 700 within a 1.5 s wait, so input opens about 2.2 seconds after
        // setup.
        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));
        yield return new WaitForSeconds(0.5f);

        TweenScale.Begin(gamePanelParent, 1.0f, new Vector3(2.0f, 2.0f, 2.0f));
        TweenPosition.Begin(gamePanelParent, 1.0f, new Vector3(0, 700, 0));
        yield return new WaitForSeconds(1.5f);
        OnOffButtons(true);
        questionPanelObject.SetActive(true);
        OnOffAllPointObjects(true);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            // The adaptive manager is told only after the buttons and points are live.
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        // The hint hand is turned on for the current level once the question is ready.
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), true);
    }

    /// <summary>
    /// Runs the animation of submitting answer.
    /// </summary>
    /// <returns>The animation of submitting answer.</returns>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        // Plays either the success or the shatter sequence, then waits, records the answer, covers
        // the board, resets the golem pose, updates progress, and in normal mode scores and
        // continues or ends.
        Debug.Log("run animation of submitting answer: " + userAnswerString);
		// The answer record is filled in stages: correct is set inside the branch, and the id and
		// answer string are added after the waits.
		JsonAnswer userAnswer = new JsonAnswer();
        questionPanelObject.SetActive(false);

        if (isCorrect)
        {
            sfxAudioSource.PlayOneShot(gemShimmeringAudio);

            // The panel zooms back to normal size before the effects play.
            TweenScale.Begin(gamePanelParent, 0.5f, new Vector3(1.0f, 1.0f, 1.0f));
            TweenPosition.Begin(gamePanelParent, 0.5f, new Vector3(0, 0, 0));
            yield return new WaitForSeconds(0.8f);

            gemBrokenParticle.SetActive(true);
            gemBrokenParticle.GetComponent<ParticleSystem>().Play();
            yield return new WaitForSeconds(0.1f);

            // Gem and labels fade to zero alpha over 0.5 seconds while the particle plays.
            TweenAlpha.Begin(gemSpriteObject, 0.5f, 0, 0);
            TweenAlpha.Begin(pointLabelsParent, 0.5f, 0, 0);

            goToGolemParticle.SetActive(true);
            goToGolemParticle.GetComponent<ParticleSystem>().Play();
            yield return new WaitForSeconds(2.0f);
            pointLabelsParent.SetActive(false);

            leftEyeShineSpriteObject.SetActive(true);
            rightEyeShineSpriteObject.SetActive(true);

            yield return new WaitForSeconds(1.0f);
            leftEyeShineSpriteObject.SetActive(false);
            rightEyeShineSpriteObject.SetActive(false);

            yield return new WaitForSeconds(0.5f);

            sfxAudioSource.PlayOneShot(doorOpenAudio);
            golemAnimator.enabled = true;
            // Layer -1 lets the Animator find the state by name, and normalized time 0 starts it
            // from the beginning.
            golemAnimator.Play("Golem New", -1, 0.0f);
            yield return new WaitForSeconds(3.5f);
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            // The correct count is raised only on this success path.
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            // Piece sprites are set to the level's colour before the pieces are shown.
            SetUpBrokenPieces(ReturnCurrentDifficulty().ToString());
            // Enabling the gem's TweenPosition plays whatever tween it is set up with before the
            // gem breaks.
            gem2DSpriteTPClass.enabled = true;
            yield return new WaitForSeconds(2.0f);

            gemBrokenParticle.SetActive(true);
            gemBrokenParticle.GetComponent<ParticleSystem>().Play();
            yield return new WaitForSeconds(0.1f);

            sfxAudioSource.PlayOneShot(gemBreakingAudio, 0.15f);
            gemSpriteObject.SetActive(false);
            brokenPiecesParent.SetActive(true);

            for (int i = 0; i < brokenPiecesObjectArray.Length; i++)
            {
                brokenPiecesObjectArray[i].SetActive(true);
                // Each piece moves from its random start to its target point in 0.2 seconds.
                TweenPosition.Begin(brokenPiecesObjectArray[i], 0.2f, targetBrokenPiecesPoint[i].transform.localPosition);
            }
            yield return new WaitForSeconds(1.0f);
            GetSoundManager().PlaySoundEffect(losingSoundClip);
            userAnswer.correct = "0";
            ShowWrong();
            yield return new WaitForSeconds(1.5f);

            // After a wrong answer, the correct-answer panel stays on screen for 3 seconds.
            answerDisplayScript.PlayCorrectPanelIn();
            yield return new WaitForSeconds(3f);
            answerDisplayScript.PlayCorrectPanelOut();
        }

        yield return new WaitForSeconds(0.1f);

        // Normal mode waits a fixed 1.5 seconds; adaptive mode checks each frame until the
        // feedback controller's animation has finished.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        userAnswer.question_id = currentQuestionClass.id;
        // userAnswerString holds one of the two result sentences set in OnAnswerSubmitted.
        userAnswer.answer = userAnswerString;

        AddUserAnswerIntoList(userAnswer);

        // The cover returns to full scale so the board is hidden before the next question is set
        // up.
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);
        golemAnimator.enabled = false;

        yield return new WaitForSeconds(0.1f);

        // The animator is enabled for 0.1 seconds to restart the state at time 0 and then disabled
        // again, which leaves the golem in its first pose.
        golemAnimator.enabled = true;
        golemAnimator.Play("Golem New", -1, 0.0f);
        yield return new WaitForSeconds(0.1f);
        golemAnimator.enabled = false;
        yield return new WaitForSeconds(0.1f);

        ownQuestionIndex += 1;

        // Progress is updated with the result, question id and stored answer string.
        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode scores and moves on here; in adaptive mode the coroutine ends without
        // calling NextQuestion or EndGame.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);

            // In accuracy mode the first wrong answer resets the correct count and ends the game.
            // Every other case moves on to the next question.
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
    }

    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        // Yields a single frame and does nothing else.
        yield return null;
    }

    public void GoToNextTutorialStep()
    {
        // Only logs; it changes no tutorial state.
        Debug.Log("go to next tutorial step");
    }
    #endregion ANIMATION    
}
