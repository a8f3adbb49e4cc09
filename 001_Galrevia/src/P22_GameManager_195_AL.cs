/*
 * Runs a four-digit addition or subtraction puzzle. A question string such as "3962+3433=7395" is
 * split into twelve digits, and those digits, together with random decoy pieces, are loaded onto
 * puzzle pieces whose set depends on the difficulty. The values in the twelve grid cells are then
 * read back and evaluated. Questions come from JSON (a flat list in normal mode, per-difficulty
 * groups in adaptive-learning mode) or, for the tutorial or when useDummyData is set, from five
 * built-in dummy questions. InitializeQuestion resets the board, picks the question through
 * GetCurrentQuestion and SetUpQuestionDetail, and starts a coroutine that lifts the black cover
 * and shows the buttons. Submitting runs CheckUserEquation, and its isCorrect result drives the
 * airship animation, scoring, the answer record and, in normal mode, the next question or the end
 * of an accuracy game.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Xml.XPath;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>
/// Built on GameManager_ZapZapMath: the protected overrides below implement its hooks, while
/// OnClickSubmitButton and OnClickResetButton forward to OnAnswerSubmitted and ResetQuestion.
/// </summary>
public class P22_GameManager_195_AL : GameManager_ZapZapMath
{
	#region Json Classes
	// Json classes are used to deserialized the questions got from JSON data.

	public class JsonResponse_P195 : JsonResponse
	{
		public ResponseData_P195 data { get; set; }         // The question given from the JSON.
	}

	/// <summary>
	/// Holds both question sources: questions is indexed directly in normal mode, while
	/// all_questions is searched by difficulty in adaptive-learning mode.
	/// </summary>
	public class ResponseData_P195 : ResponseData
	{
		public List<ResponseQuestion_P195> questions { get; set; }     // The parsed questions array.
        public List<ResponseQuestion_P195_Question> all_questions { get; set; } // The parsed all questions array.
    }

    /// <summary>
    /// One difficulty group inside all_questions. DeserializeObjectFromJson parses difficulty with
    /// int.Parse, and GetQuestions compares it as text against an int's ToString. So "3" is found
    /// for level 3, but "03" parses fine and is never found.
    /// </summary>
    public class ResponseQuestion_P195_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P195> questions { get; set; }
    }

    /// <summary>
    /// Adds no members. The inherited id, difficulty and question fields are what this class uses,
    /// and question must have the 14-character form of four digits, + or -, four digits, "=", four
    /// digits.
    /// </summary>
    public class ResponseQuestion_P195 : ResponseQuestion
	{
	}
	#endregion

	private JsonResponse_P195 questionData;                                    // The question data from JSON.
	/// <summary>
	/// Question in play, replaced by SetUpDummyQuestion or SetUpRealQuestion; its id is copied into
	/// the answer record after the submit animation.
	/// </summary>
	private ResponseQuestion_P195 currentQuestionClass = new ResponseQuestion_P195();
	/// <summary>
	/// Built by GenerateDummyQuestions from the five fields below and indexed with
	/// GetCurrentQuestionIndex during the tutorial or while useDummyData is set.
	/// </summary>
	private List<ResponseQuestion_P195> dummyQuestionList;

	/// <summary>
	/// These five objects are created once; each GenerateDummyQuestions call overwrites their
	/// fields rather than making new instances.
	/// </summary>
	private ResponseQuestion_P195 dummyQuestion1 = new ResponseQuestion_P195();
	private ResponseQuestion_P195 dummyQuestion2 = new ResponseQuestion_P195();
	private ResponseQuestion_P195 dummyQuestion3 = new ResponseQuestion_P195();
	private ResponseQuestion_P195 dummyQuestion4 = new ResponseQuestion_P195();
	private ResponseQuestion_P195 dummyQuestion5 = new ResponseQuestion_P195();

	/// <summary>
	/// Set to true by StartInteractiveTutorialAnimation and to false in OnStart.
	/// </summary>
	public bool isInteractiveTutorial;
    /// <summary>
    /// Written by OnAnswerSubmitted and read by RunAnimationOfSubmittingAnswer only after several
    /// seconds of waits, so it holds the outcome of the latest submit.
    /// </summary>
    public bool isCorrect;
    /// <summary>
    /// Captured once in OnStart, right after ResetCurrentQuestionIndex.
    /// </summary>
    public int currentQuestionId;
    /// <summary>
    /// Counts answers handled by RunAnimationOfSubmittingAnswer since OnStart; it is kept apart
    /// from the base class's question index.
    /// </summary>
    int ownQuestionIndex;
    /// <summary>
    /// Cleared before each question and on tutorial reset, and logged on submit.
    /// </summary>
    public string userAnswerString;
    public GameObject blackCoverSpriteObject;
    public GameObject pauseGamePanel;
    public GameObject resetButtonObject;
    public GameObject submitButtonObject;

    public string questionString;
    /// <summary>
    /// Twelve digits taken from questionString: indexes 0-3 hold the first operand, 4-7 the second
    /// and 8-11 the result. SetUpQuestionDetail allocates it fresh for each question, and every
    /// piece generator reads it.
    /// </summary>
    public int[] questionIntValueArray;
    /// <summary>
    /// Built by CheckUserEquation from grid cells 0-7 with the operator placed between the two
    /// operands. Leading zeros are dropped, so cells holding 0,3,4,0 contribute "340".
    /// </summary>
    public string userFormedEquation;
    /// <summary>
    /// Digits of grid cells 8-11 joined in cell order; this is the value the equation must equal.
    /// </summary>
    public string userFormedAnswer;
    public GameObject addIconObject;
    public GameObject minusIconObject;

    /// <summary>
    /// Inspector references to the twelve grid cells. OnStart copies each cell's
    /// TetraPuzzleGridScript into gridScriptArray at the same index, so this array can hold at most
    /// twelve entries.
    /// </summary>
    public GameObject[] gridArray = new GameObject[12];
    private TetraPuzzleGridScript[] gridScriptArray = new TetraPuzzleGridScript[12];

    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;
    public GameObject answerAddObject;
    public GameObject answerMinusObject;
    /// <summary>
    /// SetUpQuestionDetail fills these labels by index from questionIntValueArray, so there can be
    /// at most twelve.
    /// </summary>
    public UILabel[] displayAnswerLabelClassArray = new UILabel[12];
    /// <summary>
    /// ReturnAirshipSprite indexes this array directly with its argument.
    /// </summary>
    public Sprite[] airshipSpriteArray = new Sprite[10];

    [Header("Other objects")]
    public GameObject puzzleAObject1;
    public GameObject puzzleAObject2;
    public GameObject puzzleAObject3;
    public GameObject puzzleBObject1;
    public GameObject puzzleBObject2;
    public GameObject puzzleCObject;
    public GameObject puzzleDObject1;
    public GameObject puzzleDObject2;
    public GameObject puzzleDObject3;
    public GameObject puzzleDObject4;
    public GameObject puzzleDObject5;
    public GameObject puzzleEObject;
    public GameObject puzzleFObject1;
    public GameObject puzzleFObject2;
    public GameObject puzzleGObject;
    public GameObject puzzleHObject;
    public GameObject puzzleIObject;
    public GameObject puzzleJObject;
    public GameObject puzzleMObject;
    public GameObject puzzleNObject;
    public GameObject puzzleRObject;
    public GameObject puzzleTObject;
    public GameObject puzzleUObject;
    public GameObject puzzleVObject;
    public GameObject puzzleWObject;
    public GameObject puzzleXObject;
    public GameObject puzzleYObject;
    /// <summary>
    /// Pieces in play for the current question, filled by the arrangement methods.
    /// PutActivePuzzlePiecesOnScreen places them and Update toggles their colliders.
    /// ResetObjectsBeforeQuestion swaps in a new list before each question.
    /// </summary>
    public List<GameObject> activePuzzlePiecesList;

    public AudioClip engineActivatedAudio;
    public AudioClip engineDeactivatedAudio;
    public AudioSource sfxAudioSource;

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;
    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    /// <summary>
    /// Copies taken at the end of CheckUserEquation. They are used for the answer record that
    /// RunAnimationOfSubmittingAnswer builds after its animation waits.
    /// </summary>
    private string userExpression;
    private string userExpressionAnswer;


    // Gets the current data parsed from the JSON string.
    protected override void DeserializeObjectFromJson(string jsonString)
	{
        // Every other method here reaches the data through questionData, so this must run before
        // any question is set up. In normal mode deserialization is the only step.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P195>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                // Online needs to generate question pool.
                // Need to set up adaptive learning online here since we use the deserialized data now
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            // Maps each group's difficulty to its question count; for example, groups "1" with 20
            // questions and "2" with 15 give {1: 20, 2: 15}. int.Parse throws on non-numeric text
            // and Dictionary.Add throws on a repeated key, so every group needs a distinct integer
            // difficulty.
            Dictionary<int, int> totalQuestionsPerDifficulty = new Dictionary<int, int>();
            for (int i = 0, count = questionData.data.all_questions.Count; i < count; i++)
            {
                totalQuestionsPerDifficulty.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsPerDifficulty);
        }
    }

    /// <summary>
    /// Linear search that returns the first group whose difficulty text equals the argument, or
    /// null when no group matches. GetCurrentQuestion indexes the result directly, so the requested
    /// level has to exist as a group.
    /// </summary>
    private List<ResponseQuestion_P195> GetQuestions(string difficulty)
    {
        for (int i = 0, count = questionData.data.all_questions.Count; i < count; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }
        return null;
    }

	// Gets the data used to play.
	protected override ResponseData GetQuestionResponseData()
	{
		// questionData is assigned only in DeserializeObjectFromJson, so that method must have run
		// before this one.
		return questionData.data;
	}

	// Gets the current question the player is facing.
	protected ResponseQuestion_P195 GetCurrentQuestion()
	{
        // Selection order: TUTORIAL status always uses the dummy list. Otherwise useDummyData
        // picks the dummy list. Otherwise normal mode indexes questions by the base question
        // index, and adaptive mode takes the group for the manager's current level at the
        // manager's own index.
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
                    int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P195> questions = GetQuestions(difficulty.ToString());
                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                    // Both the group and the index come from AdaptiveLearningManager, so the index
                    // must fall within that group's list.
                    return questions[questionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }
        else
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }

        // Reached only when useDummyData is false and the mode is neither normal nor
        // adaptive-learning.
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

	protected override void OnStart()
	{
        numberStatementVO.Initialize();
        VoiceOverAssetBundleManager.Instance.Initialize();

		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isInteractiveTutorial = false;
        isCorrect = false;

		// The index is reset before being copied, so currentQuestionId holds the value after the
		// reset.
		ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        // Caches the grid components once; every later grid access goes through gridScriptArray,
        // so this loop must run before any question is built.
        for (int i = 0; i < gridArray.Length; i++)
        {
            gridScriptArray[i] = gridArray[i].GetComponent<TetraPuzzleGridScript>();
        }
        ownQuestionIndex = 0;

        // The black cover starts at full size and active; each reveal coroutine later shrinks it
        // to zero.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // The dummy list must exist before the tutorial path of GetCurrentQuestion can index it.
        GenerateDummyQuestions();

        // Buttons start hidden and appear only when RunAnimationOfInitializingQuestion finishes
        // its reveal.
        OnOffButtons(false);
        Debug.Log("on start() now");
	}

    protected override void SetUpGame()
	{
        // In adaptive-learning mode, registers InitializeQuestion as the manager's callback for
        // both a new question and a replay, so either one rebuilds the board from scratch.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = this.InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = this.InitializeQuestion;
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

	//////////// STEP CHECK! //////////////
	protected override void InitializeQuestion()
	{
        // The reset runs first, so pieces and grid from the previous question are cleared. The
        // game status then chooses the question source and the reveal coroutine. Any other status
        // gets only the reset and leaves the black cover up.
        Debug.Log("initialize question for state" + GetCurrentGameStatus().ToString());
        ResetObjectsBeforeQuestion();

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            // SetUpDummyQuestion sets useDummyData to true, and SetUpRealQuestion sets it to
            // false, before GetCurrentQuestion reads it.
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

        // The coroutine waits briefly and then calls InitializeQuestion itself, which builds the
        // tutorial question.
        StartCoroutine(StartInteractiveTutorialAnimation());
    }

    protected override void ProceedToPlayingGame()
	{
        Debug.Log("proceed to play in game () now");

		StartGame();
	}

	// Submit your answer
	protected override void OnAnswerSubmitted()
	{
        // Hides the hint hand and both buttons, and sends every tagged piece off screen, before
        // the grid is read.
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), false);
        OnOffButtons(false);
        isCorrect = false;
        ResetPositionAndOffAllPuzzlePieces();
        // isCorrect is cleared and then set from the grid. The pieces are already off screen at
        // this point, so the check depends only on the values stored in gridScriptArray.
        isCorrect = CheckUserEquation();

        Debug.Log("user answer: " + userAnswerString);

        // Only GAME_STARTED and TUTORIAL lead to feedback; under any other status the check runs
        // and nothing follows.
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
        // There is no transition of its own: rebuilding the board through InitializeQuestion is
        // the whole next-question step.
        Debug.Log("run next question animation");

        // go to next question.
		InitializeQuestion();
	}

    /// <summary>
    /// Maps difficulty text to a piece routine: 1 and 2 share one routine, 3 has its own, and 4 and
    /// 5 share another. Any other value only logs, so no pieces are placed and
    /// activePuzzlePiecesList stays empty.
    /// </summary>
    private void DeterminePuzzleAccordingDifficulty(string in_difficulty)
    {
        switch (in_difficulty)
        {
            case "1":
            case "2":
                SetUpPuzzlePiecesForDifficulty1And2();
                break;
            case "3":
                SetUpPuzzlePiecesForDifficulty3();
                break;
            case "4":
            case "5":
                SetUpPuzzlePiecesForDifficulty4And5();
                break;
            default:
                Debug.Log("error in difficulty set up puzzle");
                break;
        }

    }

    /// <summary>
    /// Five fixed questions, one per difficulty 1 to 5, in the same 14-character form as the JSON
    /// questions. The list object is rebuilt on each call, but the five questions in it are the
    /// same instances.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        // Difficulty 1
        dummyQuestionList = new List<ResponseQuestion_P195>();
        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        // Every dummy question is a correct addition whose operands and result all have four
        // digits, so each fits the fixed slicing in SetUpQuestionDetail.
        dummyQuestion1.question = "3962+3433=7395";

        // Difficulty 2
        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question = "3191+1110=4301";

        // Difficulty 3
        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question = "3977+2343=6320";

        // Difficulty 4
        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "4213+1144=5357";

        // Difficulty 5
        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.question = "1568+1688=3256";

        // add into list
        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    /// <summary>
    /// Runs every frame. While the pause panel's x scale is above 0.2, the colliders of the active
    /// pieces are turned off; otherwise they are on. A panel tweening open disables the pieces once
    /// it passes 0.2 and re-enables them once it shrinks below that.
    /// </summary>
    void Update()
    {
        if (pauseGamePanel.transform.localScale.x > 0.2f)
        {
            foreach (GameObject obj in activePuzzlePiecesList)
            {
                obj.GetComponent<TetraPuzzlePiecesScript>().OnOffCollider(false);
            }
        }
        else
        {
            foreach (GameObject obj in activePuzzlePiecesList)
            {
                obj.GetComponent<TetraPuzzlePiecesScript>().OnOffCollider(true);
            }
        }
    }


    ////////////////////////////////////////////////////////
    // On Click Function
    ////////////////////////////////////////////////////////

    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }

    public void OnClickResetButton()
    {
        // The reset keeps the same question and pieces; see ResetQuestion.
        Debug.Log("pressing reset button");
        ResetQuestion();
    }

    public Sprite ReturnAirshipSprite(int in_number)
    {
        // in_number is used directly as an index, so it must lie between 0 and the array length
        // minus one (ten sprites as initialised).
        return airshipSpriteArray[in_number];
    }

    ////////////////////////////////////////////////////////
    // Generate question puzzle pieces 
    ////////////////////////////////////////////////////////

    /// <summary>
    /// Diffuciltt1/2 set up
    /// </summary>
    private void SetUpPuzzlePiecesForDifficulty1And2()
    {
        Debug.Log("SetUp PuzzlePieces ForDifficulty1And2");
        // The result digits go onto cells 8-11 as fixed prefixes, so at these levels the pieces
        // carry only the eight operand digits.
        SetUpPrefix();

        // Random.Range with int bounds excludes the upper bound, so randomID is 1 to 5, one value
        // for each arrangement ID1 to ID5.
        int randomID = UnityEngine.Random.Range(1, 6);
        GeneratePuzzlePiecesAccordingID(randomID);
    }

    private void SetUpPrefix()
    {
        // Writes the four result digits in white onto the last row of cells. ResetQuestion calls
        // this again for difficulty 1 and 2 because ResetAllGridObjects clears them.
        gridScriptArray[8].SetAsPrefix(questionIntValueArray[8].ToString(), Color.white);
        gridScriptArray[9].SetAsPrefix(questionIntValueArray[9].ToString(), Color.white);
        gridScriptArray[10].SetAsPrefix(questionIntValueArray[10].ToString(), Color.white);
        gridScriptArray[11].SetAsPrefix(questionIntValueArray[11].ToString(), Color.white);
    }

    private void GeneratePuzzleArrangementID1()
    {
        // Pieces C (digits 0,1,2), B1 (4,5), A1 (6) and E (3,7) carry all eight operand digits. A2
        // and either M or G are decoys holding random digits.
        Debug.Log("GeneratePuzzleArrangementID1");

        SetUpPieceIntValue(puzzleCObject, questionIntValueArray[0], questionIntValueArray[1], questionIntValueArray[2], 0);
        SetUpPieceIntValue(puzzleBObject1, questionIntValueArray[4], questionIntValueArray[5], 0, 0);
        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[6], 0, 0, 0);
        SetUpPieceIntValue(puzzleEObject, questionIntValueArray[3], questionIntValueArray[7], 0, 0);

        // randomID is 1 or 2 here because the upper bound is excluded, giving a 50/50 choice of
        // the second decoy. Decoy digits come from Range(1, 10), so they are 1-9 and never 0.
        int randomID = UnityEngine.Random.Range(1, 3);
        SetUpPieceIntValue(puzzleAObject2, UnityEngine.Random.Range(1, 10), 0, 0, 0);

        activePuzzlePiecesList.Add(puzzleCObject);
        activePuzzlePiecesList.Add(puzzleBObject1);
        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleAObject2);
        activePuzzlePiecesList.Add(puzzleEObject);

        if (randomID == 1)
        {
            SetUpPieceIntValue(puzzleMObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
            activePuzzlePiecesList.Add(puzzleMObject);
        }
        else
        {
            SetUpPieceIntValue(puzzleGObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10));
            activePuzzlePiecesList.Add(puzzleGObject);
        }

        PutActivePuzzlePiecesOnScreen();
    }

    private void GeneratePuzzleArrangementID2()
    {
        // Operand digits are split as G (0,1,4,5), I (2,6,7) and A1 (3). H is always a decoy, and
        // the coin flip adds M or E.
        Debug.Log("GeneratePuzzleArrangementID2");

        SetUpPieceIntValue(puzzleGObject, questionIntValueArray[0], questionIntValueArray[1], questionIntValueArray[4], questionIntValueArray[5]);
        SetUpPieceIntValue(puzzleIObject, questionIntValueArray[2], questionIntValueArray[6], questionIntValueArray[7], 0);
        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[3], 0, 0, 0);

        int randomID = UnityEngine.Random.Range(1, 3);
        SetUpPieceIntValue(puzzleHObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);

        activePuzzlePiecesList.Add(puzzleGObject);
        activePuzzlePiecesList.Add(puzzleIObject);
        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleHObject);

        if (randomID == 1)
        {
            SetUpPieceIntValue(puzzleMObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
            activePuzzlePiecesList.Add(puzzleMObject);
        }
        else
        {
            SetUpPieceIntValue(puzzleEObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0, 0);
            activePuzzlePiecesList.Add(puzzleEObject);
        }

        PutActivePuzzlePiecesOnScreen();
    }

    private void GeneratePuzzleArrangementID3()
    {
        // B1 (0,1), A1 (4), A2 (7) and T (2,3,5,6) carry the operands. E is the fixed decoy, and M
        // or H is the second.
        Debug.Log("GeneratePuzzleArrangementID3");
        SetUpPieceIntValue(puzzleBObject1, questionIntValueArray[0], questionIntValueArray[1], 0, 0);
        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[4], 0, 0, 0);
        SetUpPieceIntValue(puzzleAObject2, questionIntValueArray[7], 0, 0, 0);
        SetUpPieceIntValue(puzzleTObject, questionIntValueArray[2], questionIntValueArray[3], questionIntValueArray[5], questionIntValueArray[6]);

        int randomID = UnityEngine.Random.Range(1, 3);
        SetUpPieceIntValue(puzzleEObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0, 0);

        activePuzzlePiecesList.Add(puzzleBObject1);
        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleAObject2);
        activePuzzlePiecesList.Add(puzzleTObject);
        activePuzzlePiecesList.Add(puzzleEObject);

        if (randomID == 1)
        {
            SetUpPieceIntValue(puzzleMObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
            activePuzzlePiecesList.Add(puzzleMObject);
        }
        else
        {
            SetUpPieceIntValue(puzzleHObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
            activePuzzlePiecesList.Add(puzzleHObject);
        }

        PutActivePuzzlePiecesOnScreen();
    }

    private void GeneratePuzzleArrangementID4()
    {
        // I (0,4,5), A1 (3) and R (1,2,6,7) carry the operands. G is the fixed decoy, and B1 or H
        // is the second.
        Debug.Log("GeneratePuzzleArrangementID4");
        SetUpPieceIntValue(puzzleIObject, questionIntValueArray[0], questionIntValueArray[4], questionIntValueArray[5], 0);
        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[3], 0, 0, 0);
        SetUpPieceIntValue(puzzleRObject, questionIntValueArray[1], questionIntValueArray[2], questionIntValueArray[6], questionIntValueArray[7]);

        int randomID = UnityEngine.Random.Range(1, 3);
        SetUpPieceIntValue(puzzleGObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10));

        activePuzzlePiecesList.Add(puzzleIObject);
        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleRObject);
        activePuzzlePiecesList.Add(puzzleGObject);

        if (randomID == 1)
        {
            SetUpPieceIntValue(puzzleBObject1, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0, 0);
            activePuzzlePiecesList.Add(puzzleBObject1);
        }
        else
        {
            SetUpPieceIntValue(puzzleHObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
            activePuzzlePiecesList.Add(puzzleHObject);
        }

        PutActivePuzzlePiecesOnScreen();
    }

    private void GeneratePuzzleArrangementID5()
    {
        Debug.Log("GeneratePuzzleArrangementID5");
        SetUpPieceIntValue(puzzleJObject, questionIntValueArray[0], questionIntValueArray[4], questionIntValueArray[5], questionIntValueArray[6]);
        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[1], 0, 0, 0);
        SetUpPieceIntValue(puzzleMObject, questionIntValueArray[2], questionIntValueArray[3], questionIntValueArray[7], 0);

        int randomID = UnityEngine.Random.Range(1, 3);
        SetUpPieceIntValue(puzzleIObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);

        activePuzzlePiecesList.Add(puzzleJObject);
        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleMObject);
        activePuzzlePiecesList.Add(puzzleIObject);

        if (randomID == 1)
        {
            SetUpPieceIntValue(puzzleEObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0, 0);
            activePuzzlePiecesList.Add(puzzleEObject);
        }
        else
        {
            SetUpPieceIntValue(puzzleBObject1, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0, 0);
            activePuzzlePiecesList.Add(puzzleBObject1);
        }

        PutActivePuzzlePiecesOnScreen();
    }

    /////////////////////////////////////////////////
    // Diffuciltt3 set up
    /////////////////////////////////////////////////
    public void SetUpPuzzlePiecesForDifficulty3()
    {
        Debug.Log("SetUpPuzzlePiecesForDifficulty3");

        // Range(1, 10) yields 1 to 9, so each case picks one of nine orderings of the four D
        // pieces. Whatever the ordering, all four D pieces are added to the list afterwards.
        int randomID = UnityEngine.Random.Range(1, 10);


        switch (randomID)
        {
            case 1:
                SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject1, puzzleDObject2, puzzleDObject3, puzzleDObject4);
                break;
            case 2:
                SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject3, puzzleDObject2, puzzleDObject1, puzzleDObject4);
                break;
            case 3:
                SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject1, puzzleDObject2, puzzleDObject4, puzzleDObject3);
                break;
            case 4:
                SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject1, puzzleDObject4, puzzleDObject3, puzzleDObject2);
                break;
            case 5:
                SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject2, puzzleDObject4, puzzleDObject1, puzzleDObject3);
                break;
            case 6:
                SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject2, puzzleDObject3, puzzleDObject4, puzzleDObject1);
                break;
            case 7:
                SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject4, puzzleDObject1, puzzleDObject3, puzzleDObject2);
                break;
            case 8:
                SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject4, puzzleDObject2, puzzleDObject1, puzzleDObject3);
                break;
            case 9:
                SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject3, puzzleDObject4, puzzleDObject2, puzzleDObject1);
                break;
            default:
                Debug.Log("error in randomID for difficulty 3");
                SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject1, puzzleDObject2, puzzleDObject3, puzzleDObject4);
                break;
        }

        activePuzzlePiecesList.Add(puzzleDObject1);
        activePuzzlePiecesList.Add(puzzleDObject2);
        activePuzzlePiecesList.Add(puzzleDObject3);
        activePuzzlePiecesList.Add(puzzleDObject4);

        PutActivePuzzlePiecesOnScreen();
    }

    /// <summary>
    /// The first three arguments receive the first operand, the second operand and the result as
    /// whole rows (digits 0-3, 4-7 and 8-11). The fourth is a decoy row whose first digit is 1-9
    /// and whose other three are 0-9. For example, case 2 gives the first operand to D3, the second
    /// to D2, the result to D1 and the decoy to D4.
    /// </summary>
    private void SetUpPuzzleRandomizeArrangementDifficulty3(GameObject in_puzzle1, GameObject in_puzzle2, GameObject in_puzzle3, GameObject in_puzzle4)
    {
        SetUpPieceIntValue(in_puzzle1, questionIntValueArray[0], questionIntValueArray[1], questionIntValueArray[2], questionIntValueArray[3]);
        SetUpPieceIntValue(in_puzzle2, questionIntValueArray[4], questionIntValueArray[5], questionIntValueArray[6], questionIntValueArray[7]);
        SetUpPieceIntValue(in_puzzle3, questionIntValueArray[8], questionIntValueArray[9], questionIntValueArray[10], questionIntValueArray[11]);
        SetUpPieceIntValue(in_puzzle4, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(0, 10), UnityEngine.Random.Range(0, 10), UnityEngine.Random.Range(0, 10));
    }

    /////////////////////////////////////////////////
    // Diffuciltt4/5 set up
    /////////////////////////////////////////////////
    public void SetUpPuzzlePiecesForDifficulty4And5()
    {
        Debug.Log("SetUpPuzzlePiecesForDifficulty4And5");
        // No prefix is written at these levels, so the pieces carry all twelve digits, result
        // included. randomID 1 to 5 selects arrangement A to E in GeneratePuzzlePiecesAccordingID.
        int randomID = UnityEngine.Random.Range(1, 6);
        GeneratePuzzlePiecesAccordingID(randomID);
    }

    private void GeneratePuzzleArrangementIDA()
    {
        Debug.Log("GeneratePuzzleArrangementIDA");
        SetUpPieceIntValue(puzzleGObject, questionIntValueArray[0], questionIntValueArray[1], questionIntValueArray[4], questionIntValueArray[5]);
        SetUpPieceIntValue(puzzleBObject1, questionIntValueArray[8], questionIntValueArray[9], 0, 0);
        SetUpPieceIntValue(puzzleNObject, questionIntValueArray[2], questionIntValueArray[3], questionIntValueArray[7], questionIntValueArray[11]);

        SetUpPieceIntValue(puzzleEObject, questionIntValueArray[6], questionIntValueArray[10], 0, 0);

        int randomID = UnityEngine.Random.Range(1, 3);
        SetUpPieceIntValue(puzzleIObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);

        activePuzzlePiecesList.Add(puzzleGObject);
        activePuzzlePiecesList.Add(puzzleBObject1);
        activePuzzlePiecesList.Add(puzzleNObject);
        activePuzzlePiecesList.Add(puzzleEObject);
        activePuzzlePiecesList.Add(puzzleIObject);

        if (randomID == 1)
        {
            SetUpPieceIntValue(puzzleMObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
            activePuzzlePiecesList.Add(puzzleMObject);
        }
        else
        {
            SetUpPieceIntValue(puzzleBObject2, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0, 0);
            activePuzzlePiecesList.Add(puzzleBObject2);
        }

        PutActivePuzzlePiecesOnScreen();
    }

    private void GeneratePuzzleArrangementIDB()
    {
        // A1 (0), B1 (8,9), B2 (10,11), T (1,2,4,5) and H (3,6,7) cover all twelve digits. Only
        // one decoy is added, M or E, and the E decoy here gets three values.
        Debug.Log("GeneratePuzzleArrangementIDB");

        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[0], 0, 0, 0);
        SetUpPieceIntValue(puzzleBObject1, questionIntValueArray[8], questionIntValueArray[9], 0, 0);
        SetUpPieceIntValue(puzzleBObject2, questionIntValueArray[10], questionIntValueArray[11], 0, 0);
        SetUpPieceIntValue(puzzleTObject, questionIntValueArray[1], questionIntValueArray[2], questionIntValueArray[4], questionIntValueArray[5]);
        SetUpPieceIntValue(puzzleHObject, questionIntValueArray[3], questionIntValueArray[6], questionIntValueArray[7], 0);

        int randomID = UnityEngine.Random.Range(1, 3);

        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleBObject1);
        activePuzzlePiecesList.Add(puzzleBObject2);
        activePuzzlePiecesList.Add(puzzleTObject);
        activePuzzlePiecesList.Add(puzzleHObject);

        if (randomID == 1)
        {
            SetUpPieceIntValue(puzzleMObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
            activePuzzlePiecesList.Add(puzzleMObject);
        }
        else
        {
            SetUpPieceIntValue(puzzleEObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
            activePuzzlePiecesList.Add(puzzleEObject);
        }

        PutActivePuzzlePiecesOnScreen();
    }

    private void GeneratePuzzleArrangementIDC()
    {
        // A1 (5), C (0,1,2), J (4,8,9,10) and Y (3,6,7,11) cover all twelve digits. G is the fixed
        // decoy, and B1 or E is the second.
        Debug.Log("GeneratePuzzleArrangementIDC");

        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[5], 0, 0, 0);
        SetUpPieceIntValue(puzzleCObject, questionIntValueArray[0], questionIntValueArray[1], questionIntValueArray[2], 0);
        SetUpPieceIntValue(puzzleJObject, questionIntValueArray[4], questionIntValueArray[8], questionIntValueArray[9], questionIntValueArray[10]);
        SetUpPieceIntValue(puzzleYObject, questionIntValueArray[3], questionIntValueArray[6], questionIntValueArray[7], questionIntValueArray[11]);

        int randomID = UnityEngine.Random.Range(1, 3);
        SetUpPieceIntValue(puzzleGObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10));

        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleCObject);
        activePuzzlePiecesList.Add(puzzleJObject);
        activePuzzlePiecesList.Add(puzzleYObject);
        activePuzzlePiecesList.Add(puzzleGObject);

        if (randomID == 1)
        {
            SetUpPieceIntValue(puzzleBObject1, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0, 0);
            activePuzzlePiecesList.Add(puzzleBObject1);
        }
        else
        {
            SetUpPieceIntValue(puzzleEObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
            activePuzzlePiecesList.Add(puzzleEObject);
        }

        PutActivePuzzlePiecesOnScreen();
    }

    private void GeneratePuzzleArrangementIDD()
    {
        // A1 (3), C (9,10,11), W (0,4,5,8) and R (1,2,6,7) cover all twelve digits. A2 is the
        // fixed decoy, and B1 or G is the second.
        Debug.Log("GeneratePuzzleArrangementIDD");

        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[3], 0, 0, 0);
        SetUpPieceIntValue(puzzleCObject, questionIntValueArray[9], questionIntValueArray[10], questionIntValueArray[11], 0);
        SetUpPieceIntValue(puzzleWObject, questionIntValueArray[0], questionIntValueArray[4], questionIntValueArray[5], questionIntValueArray[8]);
        SetUpPieceIntValue(puzzleRObject, questionIntValueArray[1], questionIntValueArray[2], questionIntValueArray[6], questionIntValueArray[7]);

        int randomID = UnityEngine.Random.Range(1, 3);
        SetUpPieceIntValue(puzzleAObject2, UnityEngine.Random.Range(1, 10), 0, 0, 0);

        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleCObject);
        activePuzzlePiecesList.Add(puzzleWObject);
        activePuzzlePiecesList.Add(puzzleRObject);
        activePuzzlePiecesList.Add(puzzleAObject2);

        if (randomID == 1)
        {
            SetUpPieceIntValue(puzzleBObject1, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0, 0);
            activePuzzlePiecesList.Add(puzzleBObject1);
        }
        else
        {
            SetUpPieceIntValue(puzzleGObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10));
            activePuzzlePiecesList.Add(puzzleGObject);
        }

        PutActivePuzzlePiecesOnScreen();
    }

    private void GeneratePuzzleArrangementIDE()
    {
        Debug.Log("GeneratePuzzleArrangementIDE");

        SetUpPieceIntValue(puzzleXObject, questionIntValueArray[0], questionIntValueArray[1], questionIntValueArray[2], questionIntValueArray[5]);
        SetUpPieceIntValue(puzzleCObject, questionIntValueArray[9], questionIntValueArray[10], questionIntValueArray[11], 0);
        SetUpPieceIntValue(puzzleEObject, questionIntValueArray[4], questionIntValueArray[8], 0, 0);
        SetUpPieceIntValue(puzzleHObject, questionIntValueArray[3], questionIntValueArray[6], questionIntValueArray[7], 0);

        int randomID = UnityEngine.Random.Range(1, 3);
        SetUpPieceIntValue(puzzleMObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);

        activePuzzlePiecesList.Add(puzzleXObject);
        activePuzzlePiecesList.Add(puzzleCObject);
        activePuzzlePiecesList.Add(puzzleEObject);
        activePuzzlePiecesList.Add(puzzleHObject);
        activePuzzlePiecesList.Add(puzzleMObject);

        if (randomID == 1)
        {
            SetUpPieceIntValue(puzzleIObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
            activePuzzlePiecesList.Add(puzzleIObject);
        }
        else
        {
            SetUpPieceIntValue(puzzleGObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10));
            activePuzzlePiecesList.Add(puzzleGObject);
        }

        PutActivePuzzlePiecesOnScreen();
    }

    private void GeneratePuzzlePiecesAccordingID(int in_ID)
    {
        // The arrangement family comes from ReturnCurrentDifficulty, not from the caller. Levels 1
        // and 2 map IDs 1-5 to ID1-ID5, and levels 4 and 5 map them to IDA-IDE. An ID outside 1-5
        // falls back to the first arrangement of the family, and level 3 or any other value only
        // logs.
        Debug.Log("GeneratePuzzlePiecesAccordingID");

        if (ReturnCurrentDifficulty() == 1 || ReturnCurrentDifficulty() == 2)
        {
            switch (in_ID)
            {
                case 1:
                    GeneratePuzzleArrangementID1();
                    break;
                case 2:
                    GeneratePuzzleArrangementID2();
                    break;
                case 3:
                    GeneratePuzzleArrangementID3();
                    break;
                case 4:
                    GeneratePuzzleArrangementID4();
                    break;
                case 5:
                    GeneratePuzzleArrangementID5();
                    break;
                default:
                    GeneratePuzzleArrangementID1();
                    break;
            }
        }
        else if (ReturnCurrentDifficulty() == 4 || ReturnCurrentDifficulty() == 5)
        {
            switch (in_ID)
            {
                case 1:
                    GeneratePuzzleArrangementIDA();
                    break;
                case 2:
                    GeneratePuzzleArrangementIDB();
                    break;
                case 3:
                    GeneratePuzzleArrangementIDC();
                    break;
                case 4:
                    GeneratePuzzleArrangementIDD();
                    break;
                case 5:
                    GeneratePuzzleArrangementIDE();
                    break;
                default:
                    GeneratePuzzleArrangementIDA();
                    break;
            }
        }
        else
        {
            Debug.Log("error in generating puzzle pieces");
        }
    }

    private void ResetPositionAndOffAllPuzzlePieces()
    {
        // Finds pieces by the "Three" tag instead of through activePuzzlePiecesList, so it also
        // reaches pieces left from earlier arrangements. GameObject.FindGameObjectsWithTag returns
        // only active objects.
        GameObject[] puzzlePiecesArray = GameObject.FindGameObjectsWithTag("Three");
        foreach (GameObject puzzlePiece in puzzlePiecesArray)
        {
            puzzlePiece.GetComponent<TetraPuzzlePiecesScript>().ResetOutOfScreenPositionAndTurnOff();
        }
    }

    private void PutActivePuzzlePiecesOnScreen()
    {
        Debug.Log("PutActivePuzzlePiecesOnScreen");
        // Shared by question setup and ResetQuestion, so a reset restores the same pieces with
        // their values unchanged.
        foreach (GameObject obj in activePuzzlePiecesList)
        {
            obj.GetComponent<TetraPuzzlePiecesScript>().ResetPuzzleInScreen();
        }
    }

    private void SetUpPieceIntValue(GameObject in_puzzleObject, int in_value1, int in_value2, int in_value3, int in_value4)
    {
        // Each piece always receives four values; slots a piece does not use are passed as 0.
        in_puzzleObject.GetComponent<TetraPuzzlePiecesScript>().SetUpPuzzleValue(in_value1, in_value2, in_value3, in_value4);
    }

    private void SetUpDummyQuestion()
    {
        // The flag is set before GetCurrentQuestion reads it, so the question comes from the dummy
        // list.
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    private void SetUpRealQuestion()
    {
        // Clearing the flag lets GetCurrentQuestion use the JSON data when the status is not
        // TUTORIAL.
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    private void SetUpQuestionDetail()
    {
        Debug.Log("set up question detail for :" + currentQuestionClass.question);
        questionString = currentQuestionClass.question;
        Debug.Log("set up question : " + questionString);

        // Reads fixed positions: 0-3 and 5-8 are the operands and 10-13 the result, while position
        // 4 (operator) and 9 ("=") are skipped. "3962+3433=7395" gives [3,9,6,2, 3,4,3,3,
        // 7,3,9,5]. Each part must have exactly four digits: a shorter string makes Substring
        // throw, and a non-digit at a read position makes int.Parse throw.
        questionIntValueArray = new int[12];
        questionIntValueArray[0] = int.Parse(questionString.Substring(0, 1));
        questionIntValueArray[1] = int.Parse(questionString.Substring(1, 1));
        questionIntValueArray[2] = int.Parse(questionString.Substring(2, 1));
        questionIntValueArray[3] = int.Parse(questionString.Substring(3, 1));
        questionIntValueArray[4] = int.Parse(questionString.Substring(5, 1));
        questionIntValueArray[5] = int.Parse(questionString.Substring(6, 1));
        questionIntValueArray[6] = int.Parse(questionString.Substring(7, 1));
        questionIntValueArray[7] = int.Parse(questionString.Substring(8, 1));
        questionIntValueArray[8] = int.Parse(questionString.Substring(10, 1));
        questionIntValueArray[9] = int.Parse(questionString.Substring(11, 1));
        questionIntValueArray[10] = int.Parse(questionString.Substring(12, 1));
        questionIntValueArray[11] = int.Parse(questionString.Substring(13, 1));

        for (int i = 0; i < displayAnswerLabelClassArray.Length; i++)
        {
            // Label i shows questionIntValueArray[i].
            displayAnswerLabelClassArray[i].text = questionIntValueArray[i].ToString();
        }

        // All four operator objects are switched off first, then the + pair or the - pair is
        // turned on; + is tested first. Which icon ends up active is what CheckUserEquation later
        // reads to choose the operator.
        addIconObject.SetActive(false);
        minusIconObject.SetActive(false);
        answerAddObject.SetActive(false);
        answerMinusObject.SetActive(false);
        if (questionString.Contains("+"))
        {
            addIconObject.SetActive(true);
            answerAddObject.SetActive(true);
        }
        else if (questionString.Contains("-"))
        {
            minusIconObject.SetActive(true);
            answerMinusObject.SetActive(true);
        }

        // Piece generation runs last because it reads the questionIntValueArray filled above.
        DeterminePuzzleAccordingDifficulty(ReturnCurrentDifficulty().ToString());
    }

    private bool CheckUserEquation()
    {
        // Rebuilds the equation from the grid: cells 0-3 and 4-7 become the two operands and cells
        // 8-11 the answer, and both sides are evaluated as numbers. Correctness is decided by
        // arithmetic, not by comparison with questionString, so any placement whose sum or
        // difference equals the answer row passes.
        userFormedEquation = string.Empty;
        userFormedAnswer = string.Empty;

        for (int i = 0; i < 4; i++)
        {
            int number = gridScriptArray[i].gridValue;
            // An empty cell, stored as -1, counts as digit 0.
            if (number == -1)
            {
                number = 0;
            }
            userFormedEquation += number;
        }
        // int.Parse followed by ToString drops leading zeros: "0340" becomes "340" and "0000"
        // becomes "0".
        userFormedEquation = int.Parse(userFormedEquation).ToString();
        Debug.Log("INT PARSE 1: " + int.Parse(userFormedEquation));

        // The operator is taken from whichever icon is active; SetUpQuestionDetail turns on at
        // most one of them.
        if (addIconObject.activeSelf == true && minusIconObject.activeSelf == false)
        {
            userFormedEquation += "+";
        }
        else if (addIconObject.activeSelf == false && minusIconObject.activeSelf == true)
        {
            userFormedEquation += "-";
        }

        string tempStr = string.Empty;

        for (int i = 4; i < 8; i++)
        {
            int number = gridScriptArray[i].gridValue;
            if (number == -1)
            {
                number = 0;
            }
            tempStr += number;
        }
        tempStr = int.Parse(tempStr).ToString();
        userFormedEquation += tempStr;
        Debug.Log("INT PARSE 2: " + int.Parse(tempStr));

        Debug.Log("userFormedEquation: " + userFormedEquation);

        for (int i = 8; i < 12; i++)
        {
            // Answer digits are appended in cell order, so cells holding 7,3,9,5 give "7395".
            userFormedAnswer += gridScriptArray[i].gridValue;
        }

        Debug.Log("!~~~~~~~~~~ userFormedEquation: " + userFormedEquation);
        Debug.Log("!~~~~~~~~~~ userFormedAnswer: " + userFormedAnswer);


        // Worked case: "3962+3433" evaluates to 7395 and "7395" to 7395, so the check returns
        // true. A string XPath cannot read as a number yields NaN, and NaN never compares equal,
        // so the check returns false.
        double result = Evaluate(userFormedEquation);
        double answer = Evaluate(userFormedAnswer);

        userExpression = string.Empty;
        userExpressionAnswer = string.Empty;

        userExpression = userFormedEquation;
        // This records the player's own answer row from cells 8-11. For example "3962+3433" with
        // "7395" placed in cells 8-11 is stored as "3962+3433 = 7395".
        userExpressionAnswer = userFormedAnswer;

        Debug.Log("equation: " + result + ", answer: " + answer);
        if (result == answer)
        {
            Debug.Log("correct~~");
            return true;
        }
        else
        {
            Debug.Log("wrong!!");
            return false;
        }
    }

    /// <summary>
    /// Uses an XPath navigator over a one-element document as a calculator: the expression is
    /// wrapped in number(...) and evaluated. Signs + - * are padded with spaces, and / and % become
    /// the XPath operators div and mod. For example, "340-12" becomes "340 - 12" and evaluates to
    /// 328.
    /// </summary>
    public static double Evaluate(string expression)
    {
        Debug.Log("expression: " + expression);

        var loDataTable = new System.Xml.XPath.XPathDocument(new System.IO.StringReader("<r/>"));
        var loNavigator = loDataTable.CreateNavigator();
        var lcExpression = expression;

        // Workaround for bug in XPath.Evaluate with evaluating decimals
        lcExpression = new System.Text.RegularExpressions.Regex("([\\+\\-\\*])").Replace(lcExpression, " ${1} ");
        lcExpression = lcExpression.Replace("/", " div ").Replace("%", " mod ");

        return (double)loNavigator.Evaluate("number(" + lcExpression + ")");
    }

    private void ResetObjectsBeforeQuestion()
    {
        // Runs at the start of every InitializeQuestion. The old list is cleared before being
        // replaced, so anything still holding it sees it empty. The grid is then reset, every
        // tagged piece goes off screen, and the cover is shown at full size until a reveal shrinks
        // it.
        userAnswerString = string.Empty;
        activePuzzlePiecesList.Clear();
        activePuzzlePiecesList = new List<GameObject>();
        ResetAllGridObjects();
        ResetPositionAndOffAllPuzzlePieces();
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    private void ResetQuestion()
    {
        // Clears the grid and puts the same active pieces back; for difficulty 1 and 2 the result
        // prefix is rewritten because ResetAllGridObjects erased it. Neither the digits nor the
        // piece values are regenerated.
        ResetAllGridObjects();
        if (ReturnCurrentDifficulty() == 1 || ReturnCurrentDifficulty() == 2)
        {
            SetUpPrefix();
        }
        PutActivePuzzlePiecesOnScreen();
    }

    private void ResetQuestionForTutorial()
    {
        // Also clears userAnswerString and brings the buttons back. OnOffButtons keeps the reset
        // button hidden while the status is TUTORIAL.
        userAnswerString = string.Empty;
        ResetQuestion();
        OnOffButtons(true);
    }

    private void ResetAllGridObjects()
    {
        for (int i = 0; i < gridArray.Length; i++)
        {
            // Hides each cell's sprite and resets it with a 1-based number, so cell 0 gets 1 and
            // cell 11 gets 12.
            gridScriptArray[i].OnOffGridSprite(false);
            gridScriptArray[i].ResetGrid(i + 1);
        }
    }

    private void OnOffButtons(bool in_isOn)
    {
        // Both directions tween scale over 0.1 s. Showing leaves the reset button hidden during
        // TUTORIAL; hiding always shrinks both buttons.
        if (in_isOn)
        {
            if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
            {
                TweenScale.Begin(resetButtonObject, 0.1f, Vector3.one);
            }
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
        }
        else
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(resetButtonObject, 0.1f, Vector3.zero);
        }
    }

    private int ReturnCurrentDifficulty()
    {
        // Normal mode parses the player's difficulty string, and int.Parse throws if it is not an
        // integer. Adaptive mode asks the manager, and any other mode defaults to 1.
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

    private IEnumerator StartInteractiveTutorialAnimation()
    {
        // Marks the interactive tutorial, keeps the cover up, waits 0.1 s and then builds the
        // tutorial question through InitializeQuestion.
        isInteractiveTutorial = true;
        blackCoverSpriteObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        InitializeQuestion();
    }

	//////////// STEP CHECK! //////////////
	private IEnumerator RunAnimationOfInitializingTutorialQuestion()
	{
        Debug.Log("run animation of initializing tutorial question");

        // Waits 0.2 s, shrinks the cover over 0.3 s and waits 0.5 s. Unlike the game reveal, it
        // does not show the buttons, notify the adaptive manager or start the hint hand.
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));
        yield return new WaitForSeconds(0.5f);
    }

    //////////// STEP CHECK! //////////////
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
	{
        Debug.Log("run animation of submitting answer during tutorial");

        // Only waits 0.2 s; the tutorial path does no scoring and makes no answer record here.
        yield return new WaitForSeconds(0.2f);
    }

	//////////// STEP CHECK! //////////////
	private IEnumerator RunAnimationOfInitializingQuestion()
	{
        Debug.Log("run animation of initializing question");

        // Timeline: a 0.2 s pause, the cover shrinks over 0.3 s, and 0.5 s later the buttons
        // appear. Only after that is the adaptive manager told the question is ready and the hint
        // hand turned on.
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));
        yield return new WaitForSeconds(0.5f);

        OnOffButtons(true);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), true);
	}

    //////////// STEP CHECK! //////////////
    private IEnumerator RunAnimationOfSubmittingAnswer()
	{
        Debug.Log("run animation of submitting answer: " + userAnswerString);

		// Airships appear on all twelve cells after 0.5 s, and the outcome animation starts 1.5 s
		// later; scoring and the answer record follow. Counting only the fixed waits in normal
		// mode, a correct answer reaches NextQuestion after 8.1 s and a wrong one after 10.1 s,
		// plus the time UpdateUserScore takes.
		JsonAnswer userAnswer = new JsonAnswer();

        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < gridScriptArray.Length; i++)
        {
            gridScriptArray[i].DisplayAirship();
        }
        yield return new WaitForSeconds(1.5f);

		if (isCorrect)
		{
            for (int i = 0; i < gridScriptArray.Length; i++)
            {
                gridScriptArray[i].AirshipFlying();
            }
            // The correct count is increased and "1" recorded only after the 2 s flying animation.
            sfxAudioSource.PlayOneShot(engineActivatedAudio);
            yield return new WaitForSeconds(2.0f);

            // set up correct
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
			IncreaseUserCorrectCount();
			userAnswer.correct = "1";
			ShowCorrect();
            yield return new WaitForSeconds(1.5f);
        }
		else
		{
            // A wrong answer also shows the correct-answer panel for 3 s before moving on.
            for (int i = 0; i < gridScriptArray.Length; i++)
            {
                gridScriptArray[i].AirshipDropping();
            }
            sfxAudioSource.PlayOneShot(engineDeactivatedAudio);
            yield return new WaitForSeconds(1.0f);

            // set up wrong
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
			userAnswer.correct = "0";
			ShowWrong();
            yield return new WaitForSeconds(1.5f);

            answerDisplayScript.PlayCorrectPanelIn();
            yield return new WaitForSeconds(3.0f);
            answerDisplayScript.PlayCorrectPanelOut();
        }
        yield return new WaitForSeconds(0.1f);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Adaptive mode waits frame by frame until the manager's feedback animation stops; the
            // do-while always waits at least one frame.
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // The record pairs the question id with the player's own expression and answer row, such
        // as "340-12 = 328", rather than the question string.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = string.Format("{0} = {1}", userExpression, userExpressionAnswer);
        AddUserAnswerIntoList(userAnswer);
        Debug.LogFormat("Check user answer: " + userAnswer.answer);

        // display black cover
        blackCoverSpriteObject.SetActive(true);
        // The cover is activated and tweened to full size over 0.1 s, hiding the board before the
        // next question is built.
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);

        yield return new WaitForSeconds(0.3f);
        ownQuestionIndex++;
		// The progress bar receives the same correctness flag, question id and answer text as the
		// stored record.
		UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode moves on from here. In adaptive-learning mode the coroutine ends after
        // the progress bar update, and InitializeQuestion is then reachable through the callbacks
        // registered in SetUpGame.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);

            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);
            // In accuracy mode the first wrong answer resets the correct count and ends the
            // game.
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

	//////////// STEP CHECK! //////////////
	private IEnumerator RunAnimationOfShowingNextQuestion()
	{
        // Yields one frame and does nothing else.
        yield return null;
	}

    //////////// STEP CHECK! //////////////
    public void GoToNextTutorialStep()
	{
        // Only logs; it changes no tutorial state.
        Debug.Log("go to next tutorial step");
	}
}
