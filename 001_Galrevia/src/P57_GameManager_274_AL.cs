/*
 * Runs a grid-coordinate round. Each question gives a starting point, an X and Y offset for each
 * suspect, and two-number grid coordinates as the expected answers. The player moves three or four
 * aiming markers one cell at a time by swiping or dragging, then submits to have each marker's
 * cell checked. OnStart caches rest positions and builds the grid. InitializeQuestion then resets
 * the scene, loads and parses a question and starts the intro coroutine. Update turns gestures
 * into single-cell moves of the marker chosen by currentAimingIndex, and OnAnswerSubmitted scores
 * the markers and starts the result coroutine, which records the answer and moves on. Coroutines
 * share isAbleSwiping to lock input while tweens run, and every position lookup depends on the
 * grid built in OnStart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class P57_GameManager_274_AL : GameManager_ZapZapMath
{
	#region CLASS

	/// <summary>
	/// Typed root for the question JSON; Newtonsoft fills data by property name, and the rest of
	/// the class reaches questions only through questionData.data.
	/// </summary>
	public class JsonResponse_P274 : JsonResponse
	{
		public ResponseData_P274 data { get; set; }
	}

	/// <summary>
	/// questions is the flat list read in normal mode by the base class's question index;
	/// all_questions groups questions by difficulty for adaptive mode.
	/// </summary>
	public class ResponseData_P274 : ResponseData
	{
		public List<ResponseQuestion_P274> questions { get; set; }
		public List<ResponseQuestion_P274_Question> all_questions { get; set; }
	}

	/// <summary>
	/// One difficulty group. The difficulty string is parsed as an int in DeserializeObjectFromJson
	/// and matched as text in GetQuestions, so "2" and "02" do not match each other there.
	/// </summary>
	public class ResponseQuestion_P274_Question
	{
		public string difficulty { get; set; }
		public List<ResponseQuestion_P274> questions { get; set; }
	}

	/// <summary>
	/// Each questionN holds an "X part, Y part" text pair shown on the labels, and each answerN
	/// holds an "x, y" grid coordinate parsed to ints. For example, "1, 1" becomes [1, 1]. An
	/// answer_4 of "0" or null means the question has only three suspects.
	/// </summary>
	public class ResponseQuestion_P274 : ResponseQuestion
	{
		public string start_point;
		public string question_1;
		public string question_2;
		public string question_3;
		public string question_4;
		public string answer_1;
		public string answer_2;
		public string answer_3;
		public string answer_4;
	}

	#endregion

	/// <summary>
	/// Set in DeserializeObjectFromJson and read by GetQuestions, GetQuestionResponseData and
	/// GetCurrentQuestion.
	/// </summary>
	private P57_GameManager_274_AL.JsonResponse_P274 questionData;

	/// <summary>
	/// The question being played; replaced by SetUpDummyQuestion or SetUpRealQuestion and read
	/// again at submission for its id and question_4 text.
	/// </summary>
	private ResponseQuestion_P274 currentQuestionClass = new ResponseQuestion_P274();

	/// <summary>
	/// Built by GenerateDummyQuestions at the end of OnStart; GetCurrentQuestion indexes it during
	/// the tutorial and whenever useDummyData is set.
	/// </summary>
	private List<ResponseQuestion_P274> dummyQuestionList;
	private ResponseQuestion_P274 dummyQuestion1 = new ResponseQuestion_P274();
	private ResponseQuestion_P274 dummyQuestion2 = new ResponseQuestion_P274();
	private ResponseQuestion_P274 dummyQuestion3 = new ResponseQuestion_P274();
	private ResponseQuestion_P274 dummyQuestion4 = new ResponseQuestion_P274();
	private ResponseQuestion_P274 dummyQuestion5 = new ResponseQuestion_P274();

	/// <summary>
	/// One cell per grid coordinate, appended by SetUpGridObjects and searched by
	/// ReturnGridObjectPosition.
	/// </summary>
	public List<GameObject> gridObjectList = new List<GameObject>();
	public List<GameObject> userAnswerObjectArray = new List<GameObject>();

	public bool isInteractiveTutorial;
	public bool isCorrect;
	public int currentQuestionId;
	/// <summary>
	/// Reset to 0 in OnStart and increased once per completed RunAnimationOfSubmittingAnswer.
	/// </summary>
	private int ownQuestionIndex;

	public GameObject submitButtonObject;
	public GameObject lineIndicatorsParent;
	public GameObject gridCenterPoint;
	public GameObject gridPrefab;
	public GameObject gridParent;
	public GameObject questionPanel;

	public GameObject screenDetailParent;
	public UI2DSprite suspectAimIcon2DSpriteClass;
	public UILabel suspectNuberUILabelClass;
	public UILabel suspectLabelUILabelClass;
	public UILabel xQuestionUILabelClass;
	public UILabel yQuestionUILabelClass;
	public UILabel xFromTargetUILabelClass;
	public UILabel yFromTargetUILabelClass;
	public UILabel xStartedLabelClass;
	public UILabel yStartedLabelClass;
	/// <summary>
	/// Rest positions of the start labels; SetUpScreenDetail moves them to x = 130 for the first
	/// suspect and restores them for the others.
	/// </summary>
	private Vector3 initialXStartedLabelPosition;
	private Vector3 initialYStartedLabelPosition;

	public GameObject currentCoordinateLabelObject;
	/// <summary>
	/// The movable markers, indexed by suspect order. Each carries a CoordinateGetSetScript holding
	/// its cell, a TweenScale used as the pulse on the active marker, and a UI2DSprite whose colour
	/// OnStart copies into aimColorArray.
	/// </summary>
	public GameObject[] aimingObjectArray = new GameObject[4];
	public UILabel[] aimLabelClassArray = new UILabel[4];
	public Sprite correctAimSprite;
	public Sprite wrongAimSprite;
	/// <summary>
	/// Correct or wrong icons that OnAnswerSubmitted places on top of each used marker.
	/// </summary>
	public GameObject[] resultAimObjectArray = new GameObject[4];

	/// <summary>
	/// SetUpGridIndicatorObjects writes totalGridX entries here and totalGridY entries into the Y
	/// arrays. totalGridX therefore must not exceed 7 and totalGridY must not exceed 6, or those
	/// loops index past the arrays.
	/// </summary>
	public GameObject[] xLineIndicatorObjectArray = new GameObject[7];
	public UILabel[] xLineLabelArray = new UILabel[7];
	public GameObject[] yLineIndicatorObjectArray = new GameObject[6];
	public UILabel[] yLineLabelArray = new UILabel[6];

	/// <summary>
	/// Markers at the expected cells on the main grid, positioned in SetUpQuestionDetail and made
	/// fully transparent by ResetObjectsBeforeQuestion.
	/// </summary>
	public GameObject[] answerObjectArray = new GameObject[4];
	public List<int> leftAnswerList = new List<int>();
	public List<int> rightAnswerList = new List<int>();

	/// <summary>
	/// Set to 3 or 4 in SetUpQuestionDetail and used as the bound of every loop over markers,
	/// suspects and result icons. ResetObjectsBeforeQuestion runs before it is updated, so there it
	/// still holds the previous question's count, or 0 before the first question.
	/// </summary>
	public int totalAnswerAmount;
	/// <summary>
	/// Which marker the swipe methods move; only SetUpScreenDetail changes it.
	/// </summary>
	public int currentAimingIndex;

	/// <summary>
	/// gridSize is the local-space spacing between cell centres, gridSpriteSize is the width and
	/// height given to each cell sprite, and totalGridX and totalGridY are the column and row
	/// counts.
	/// </summary>
	public int gridSize;
	public int gridSpriteSize;
	public int totalGridX;
	public int totalGridY;
	/// <summary>
	/// Parsed from start_point and shown as the reference value on both axes for the first suspect.
	/// </summary>
	public int questionStartingPoint;

	/// <summary>
	/// Two-element [X part, Y part] arrays, reallocated at the start of every question by
	/// ResetObjectsBeforeQuestion.
	/// </summary>
	public string[] question1StringArray;
	public string[] question2StringArray;
	public string[] question3StringArray;
	public string[] question4StringArray;
	/// <summary>
	/// Expected [x, y] cells, one per suspect; answer4IntArray is filled only when the question has
	/// a fourth suspect.
	/// </summary>
	public int[] answer1IntArray;
	public int[] answer2IntArray;
	public int[] answer3IntArray;
	public int[] answer4IntArray;

	/// <summary>
	/// When false, Update ignores all input. Coroutines clear it while a tween runs and set it
	/// again when it ends.
	/// </summary>
	public bool isAbleSwiping;
	public bool isTouchingScreen;

	/// <summary>
	/// A gesture counts only if it is released within maxSwipeTime and has moved more than
	/// minSwipeDist screen pixels. For example, 80 px in 0.3 s is a swipe, while 80 px in 0.7 s or
	/// 40 px in 0.2 s is not.
	/// </summary>
	private Vector2 initialTouchPosition;
	private Vector3 currentTouchPosition;
	private float maxSwipeTime = 0.5f;
	private float minSwipeDist = 50.0f;
	private float touchStartTime;
	public string userAnswerString;

	public GameObject[] suspectObjectArray = new GameObject[4];
	public GameObject[] policemanObjectArray = new GameObject[2];
	public GameObject blackCoverSpriteObject;
	public GameObject airshipSpriteObject;
	public GameObject leftDoorSpriteObject;
	public GameObject rightDoorSpriteObject;

	[Header("Answer objects")]
	public List<GameObject> answerGridObjectList = new List<GameObject>();
	public CorrectAnswerDisplay answerDisplayScript;
	public GameObject answerGridParent;
	public GameObject[] answerSuspectObjectArray = new GameObject[4];
	public GameObject[] answerAimingObjectArray = new GameObject[4];

	[Header("Other objects")]
	public AudioClip targetingAudio;
	public AudioClip swipingAudio;
	public AudioClip alarmAudio;
	public AudioClip airshipInAudio;
	public AudioClip airshipOutAudio;
	public AudioClip laughAudio;
	public AudioSource sfxAudioSource;
	public VoiceOverAssetBundleHandler gameVoiceOverHandler;
	public VoiceOverAssetBundleHandler numberVoiceOverHandler;
	public NumberStatementVoiceOver numberStatementVO;
	private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

	/// <summary>
	/// leftBottomPosition is derived in OnStart from gridCenterPosition and the grid size, and
	/// every cell position is offset from it.
	/// </summary>
	private Vector3 gridCenterPosition;
	private Vector3 initialAimingPosition;
	private Vector3 leftBottomPosition;
	private Vector3 initialQuestionPanelPosition;
	private Vector3 initialLeftDoorPosition;
	private Vector3 initialRightDoorPosition;
	private Vector3 initialOperatorPosition;
	private Vector3 initialAirshipPosition;
	/// <summary>
	/// Each marker's sprite colour, copied in OnStart so the header icon and labels can be tinted
	/// to match the marker they refer to.
	/// </summary>
	private Color[] aimColorArray = new Color[4];
	/// <summary>
	/// Per-marker result, cleared on every reset and set in OnAnswerSubmitted; the suspect exit
	/// animation reads it too.
	/// </summary>
	private bool[] isAimCorrectArray = new bool[4];

	private UI2DSprite[] resultAimUI2DSpriteClass = new UI2DSprite[4];
	private P57_CharacterScript[] suspectScriptArray = new P57_CharacterScript[5];
	private P57_CharacterScript[] policeScriptArray = new P57_CharacterScript[2];

	/// <summary>
	/// Looked up once in OnStart and appended after each offset on the X and Y question labels.
	/// </summary>
	private string localizedFromString;

	#region Override Methods

	/// <summary>
	/// Parses the whole response. In adaptive mode it also reports each difficulty's question count
	/// to the manager, and hands the data over for online setup when the manager is online. A
	/// repeated difficulty makes Dictionary.Add throw, and a non-numeric difficulty makes
	/// Int32.Parse throw.
	/// </summary>
	protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P274>(jsonString);

		if (GameSetting.IsAdaptiveLearningMode())
		{
			if (AdaptiveLearningManager.Instance.GetIsOnline())
				AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);

			Dictionary<int, int> difficultyAndTotalQuestions = new Dictionary<int, int>();
			for (int i = 0, total = questionData.data.all_questions.Count; i < total; ++i)
			{
				difficultyAndTotalQuestions.Add(Int32.Parse(questionData.data.all_questions[i].difficulty),
					questionData.data.all_questions[i].questions.Count);
			}

			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(difficultyAndTotalQuestions);
		}
	}

	/// <summary>
	/// Scans the groups in order and returns the first whose difficulty text equals the argument
	/// exactly, or null if none does. For example, level 2 looks for "2".
	/// </summary>
	private List<ResponseQuestion_P274> GetQuestions(string difficulty)
	{
		for (int i = 0, total = questionData.data.all_questions.Count; i < total; ++i)
		{
			if (questionData.data.all_questions[i].difficulty == difficulty)
				return questionData.data.all_questions[i].questions;
		}

		return null;
	}

	/// <summary>
	/// Gives the base class the whole parsed data object.
	/// </summary>
	protected override ResponseData GetQuestionResponseData()
	{
		return questionData.data;
	}

	/// <summary>
	/// Chooses the question source. The tutorial always reads the dummy list at the base index.
	/// Otherwise useDummyData selects the dummy list. Normal mode indexes data.questions, and
	/// adaptive mode takes the level and the index within that level's list from the manager. The
	/// last return covers a mode that is neither normal nor adaptive.
	/// </summary>
	protected ResponseQuestion_P274 GetCurrentQuestion()
	{
		if (GetCurrentGameStatus().Equals(GameStatus.TUTORIAL))
			return dummyQuestionList[GetCurrentQuestionIndex()];
		else
		{
			if (!useDummyData)
			{
				if (GameSetting.IsNormalGameMode())
					return questionData.data.questions[GetCurrentQuestionIndex()];
				else if (GameSetting.IsAdaptiveLearningMode())
				{
					int game_difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
					List<ResponseQuestion_P274> questions = GetQuestions(game_difficulty.ToString());
					int index = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

					return questions[index];
				}
			}
			else
				return dummyQuestionList[GetCurrentQuestionIndex()];
		}

		return dummyQuestionList[GetCurrentQuestionIndex()];
	}

	/// <summary>
	/// Order matters here. Rest positions are cached before anything tweens them,
	/// leftBottomPosition is computed before SetUpGridObjects uses it, and the grid exists before
	/// SetUpGridIndicatorObjects looks up cell positions.
	/// </summary>
	protected override void OnStart()
	{
		numberStatementVO.Initialize();
		VoiceOverAssetBundleManager.Instance.Initialize();

		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

		isInteractiveTutorial = false;
		isCorrect = false;

		ResetCurrentQuestionIndex();
		currentQuestionId = GetCurrentQuestionIndex();

		initialLeftDoorPosition = leftDoorSpriteObject.transform.localPosition;
		initialRightDoorPosition = rightDoorSpriteObject.transform.localPosition;
		initialQuestionPanelPosition = questionPanel.transform.localPosition;
		initialAirshipPosition = airshipSpriteObject.transform.localPosition;
		initialXStartedLabelPosition = xStartedLabelClass.transform.localPosition;
		initialYStartedLabelPosition = yStartedLabelClass.transform.localPosition;

		gridCenterPosition = gridCenterPoint.transform.localPosition;

		// The offset is computed in int, so an odd product truncates. With the centre at x = 0,
		// totalGridX 7 and gridSize 100, tempBottomX is 0 - 350 = -350. With gridSize 75 the
		// product is 525, which halves to 262, giving -262.
		float tempBottomX = gridCenterPosition.x - (totalGridX * gridSize / 2);
		float tempBottomY = gridCenterPosition.y - (totalGridY * gridSize / 2);

		leftBottomPosition = new Vector3(tempBottomX, tempBottomY, 0.0f);

		localizedFromString = GameSetting.GetLocalizedString("from");
		Debug.Log("localizedFrom: " + localizedFromString);

		SetUpGridObjects();
		SetUpGridIndicatorObjects();

		// The same index reads resultAimObjectArray and suspectObjectArray, so both need at least
		// as many entries as aimingObjectArray.
		for (int i = 0; i < aimingObjectArray.Length; i++)
		{
			aimColorArray[i] = aimingObjectArray[i].GetComponent<UI2DSprite>().color;
			resultAimUI2DSpriteClass[i] = resultAimObjectArray[i].GetComponent<UI2DSprite>();
			suspectScriptArray[i] = suspectObjectArray[i].GetComponent<P57_CharacterScript>();
		}

		for (int i = 0; i < policemanObjectArray.Length; i++)
		{
			policeScriptArray[i] = policemanObjectArray[i].GetComponent<P57_CharacterScript>();
		}

		ownQuestionIndex = 0;

		answerGridObjectList = new List<GameObject>();
		// GetComponentsInChildren without an include-inactive flag skips inactive children, so
		// panel cells must be active at this point to be collected.
		CoordinateGetSetScript[] childScriptArray = answerGridParent.GetComponentsInChildren<CoordinateGetSetScript>();
		for (int i = 0; i < childScriptArray.Length; i++)
		{
			if (childScriptArray[i].gameObject.tag == "One")
			{
				answerGridObjectList.Add(childScriptArray[i].gameObject);
			}
		}

		Debug.Log("total answer grid object: " + answerGridObjectList.Count);

		// Shows the cover at full scale so the scene stays hidden until an intro coroutine shrinks
		// it.
		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive(true);

		OnOffButtons(false);
		// dummyQuestionList must exist before GetCurrentQuestion runs in the tutorial.
		GenerateDummyQuestions();
		Debug.Log("on start() now");
	}

	/// <summary>
	/// In adaptive mode the manager drives question setup by calling InitializeQuestion both for a
	/// new question and for a replay.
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
		InitializeQuestion();
	}

	protected override void OnGameEnded()
	{
	}

	/// <summary>
	/// Always resets first, then loads and animates according to status: dummy data and the short
	/// intro for the tutorial, JSON data and the full intro for a running game. Any other status
	/// only resets.
	/// </summary>
	protected override void InitializeQuestion()
	{
		Debug.Log("initialize question for state" + GetCurrentGameStatus().ToString());
		ResetObjectsBeforeQuestion();

		if (GetCurrentGameStatus().Equals(GameStatus.TUTORIAL))
		{
			SetUpDummyQuestion();
			StartCoroutine(RunAnimationOfInitializingTutorialQuestion());
		}
		else if (GetCurrentGameStatus().Equals(GameStatus.GAME_STARTED))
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
	/// Locks input before judging: hint animations off, submit hidden and swipes disabled. Each
	/// marker must match its expected cell on both axes. For example, with answers (1,1), (2,2),
	/// (3,3) and markers at (1,1), (2,2), (3,2), isAimCorrectArray becomes [true, true, false] and
	/// isCorrect stays false.
	/// </summary>
	protected override void OnAnswerSubmitted()
	{
		gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);
		gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), false);
		OnOffButtons(false);

		isAbleSwiping = false;
		isCorrect = false;

		// The fourth marker's component is fetched in every case but read only when the question
		// has four suspects.
		CoordinateGetSetScript firstAimCoordinate = aimingObjectArray[0].GetComponent<CoordinateGetSetScript>();
		CoordinateGetSetScript secondAimCoordinate = aimingObjectArray[1].GetComponent<CoordinateGetSetScript>();
		CoordinateGetSetScript thirdAimCoordinate = aimingObjectArray[2].GetComponent<CoordinateGetSetScript>();
		CoordinateGetSetScript forthAimCoordinate = aimingObjectArray[3].GetComponent<CoordinateGetSetScript>();

		string firstAimCoordinateString = firstAimCoordinate.ReturnCurrentCoordinate();
		string secondAimCoordinateString = secondAimCoordinate.ReturnCurrentCoordinate();
		string thirdAimCoordinateString = thirdAimCoordinate.ReturnCurrentCoordinate();

		string forthAimCoordinateString = string.Empty;
		if (totalAnswerAmount == 4)
		{
			forthAimCoordinateString = forthAimCoordinate.ReturnCurrentCoordinate();
		}

		// The fourth part of this summary is empty for three-suspect questions;
		// RunAnimationOfSubmittingAnswer stores this string as the recorded answer.
		userAnswerString = "First: " + firstAimCoordinateString + ", second: " + secondAimCoordinateString +
		                   ", third: " + thirdAimCoordinateString + ", forth: " + forthAimCoordinateString;

		Debug.Log("check user answer: " + userAnswerString);

		if (answer1IntArray[0] == firstAimCoordinate.currentX && answer1IntArray[1] == firstAimCoordinate.currentY)
		{
			isAimCorrectArray[0] = true;
		}

		if (answer2IntArray[0] == secondAimCoordinate.currentX && answer2IntArray[1] == secondAimCoordinate.currentY)
		{
			isAimCorrectArray[1] = true;
		}

		if (answer3IntArray[0] == thirdAimCoordinate.currentX && answer3IntArray[1] == thirdAimCoordinate.currentY)
		{
			isAimCorrectArray[2] = true;
		}

		// A three-suspect question is correct only when all three markers matched.
		if (totalAnswerAmount == 3 && isAimCorrectArray[0] && isAimCorrectArray[1] && isAimCorrectArray[2])
		{
			isCorrect = true;
		}

		// A four-suspect question needs the fourth match as well; if the fourth misses, isCorrect
		// stays false even when the other three matched.
		if (totalAnswerAmount == 4 &&
		    answer4IntArray[0] == forthAimCoordinate.currentX && answer4IntArray[1] == forthAimCoordinate.currentY)
		{
			isAimCorrectArray[3] = true;

			if (isAimCorrectArray[0] && isAimCorrectArray[1] && isAimCorrectArray[2] && isAimCorrectArray[3])
			{
				isCorrect = true;
			}
		}

		// Each result icon takes its marker's position and is coloured by that marker's result.
		for (int i = 0; i < totalAnswerAmount; i++)
		{
			resultAimObjectArray[i].transform.localPosition = aimingObjectArray[i].transform.localPosition;
			SetUpResultAimSprite(resultAimUI2DSpriteClass[i], isAimCorrectArray[i]);
			resultAimObjectArray[i].SetActive(true);
		}

		// The tutorial branch plays only a short wait and records nothing; any other status stops
		// after the icons are shown.
		if (GetCurrentGameStatus().Equals(GameStatus.GAME_STARTED))
		{
			RunSubmittingAnswer();
		}
		else if (GetCurrentGameStatus().Equals(GameStatus.TUTORIAL))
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
	/// Fills the five reused question instances in place and builds a fresh list around them. The
	/// first four use answer_4 "0", so they have three suspects. The fifth adds a fourth. Every
	/// step adds 1 on both axes from start point 0, so the answers are (1,1), (2,2), (3,3) and then
	/// (4,4).
	/// </summary>
	protected override void GenerateDummyQuestions()
	{
		dummyQuestionList = new List<ResponseQuestion_P274>();

		dummyQuestion1.id = "1";
		dummyQuestion1.start_point = "0";
		dummyQuestion1.question_1 = "X+1, Y+1";
		dummyQuestion1.question_2 = "X+1, Y+1";
		dummyQuestion1.question_3 = "X+1, Y+1";
		dummyQuestion1.question_4 = "0";

		dummyQuestion1.answer_1 = "1, 1";
		dummyQuestion1.answer_2 = "2, 2";
		dummyQuestion1.answer_3 = "3, 3";
		dummyQuestion1.answer_4 = "0";

		dummyQuestion1.difficulty = "1";

		dummyQuestion2.id = "2";
		dummyQuestion2.start_point = "0";
		dummyQuestion2.question_1 = "X+1, Y+1";
		dummyQuestion2.question_2 = "X+1, Y+1";
		dummyQuestion2.question_3 = "X+1, Y+1";
		dummyQuestion2.question_4 = "0";

		dummyQuestion2.answer_1 = "1, 1";
		dummyQuestion2.answer_2 = "2, 2";
		dummyQuestion2.answer_3 = "3, 3";
		dummyQuestion2.answer_4 = "0";

		dummyQuestion2.difficulty = "1";

		dummyQuestion3.id = "3";
		dummyQuestion3.start_point = "0";
		dummyQuestion3.question_1 = "X+1, Y+1";
		dummyQuestion3.question_2 = "X+1, Y+1";
		dummyQuestion3.question_3 = "X+1, Y+1";
		dummyQuestion3.question_4 = "0";

		dummyQuestion3.answer_1 = "1, 1";
		dummyQuestion3.answer_2 = "2, 2";
		dummyQuestion3.answer_3 = "3, 3";
		dummyQuestion3.answer_4 = "0";

		dummyQuestion3.difficulty = "1";

		dummyQuestion4.id = "4";
		dummyQuestion4.start_point = "0";
		dummyQuestion4.question_1 = "X+1, Y+1";
		dummyQuestion4.question_2 = "X+1, Y+1";
		dummyQuestion4.question_3 = "X+1, Y+1";
		dummyQuestion4.question_4 = "0";

		dummyQuestion4.answer_1 = "1, 1";
		dummyQuestion4.answer_2 = "2, 2";
		dummyQuestion4.answer_3 = "3, 3";
		dummyQuestion4.answer_4 = "0";

		dummyQuestion4.difficulty = "1";

		dummyQuestion5.id = "5";
		dummyQuestion5.start_point = "0";
		dummyQuestion5.question_1 = "X+1, Y+1";
		dummyQuestion5.question_2 = "X+1, Y+1";
		dummyQuestion5.question_3 = "X+1, Y+1";
		dummyQuestion5.question_4 = "Predict 4th suspect";

		dummyQuestion5.answer_1 = "1, 1";
		dummyQuestion5.answer_2 = "2, 2";
		dummyQuestion5.answer_3 = "3, 3";
		dummyQuestion5.answer_4 = "4, 4";

		dummyQuestion5.difficulty = "1";

		dummyQuestionList.Add(dummyQuestion1);
		dummyQuestionList.Add(dummyQuestion2);
		dummyQuestionList.Add(dummyQuestion3);
		dummyQuestionList.Add(dummyQuestion4);
		dummyQuestionList.Add(dummyQuestion5);
	}
	
	#endregion

	/// <summary>
	/// Acts only while isAbleSwiping is true. Android and iPhone read the first touch, and the
	/// Windows and macOS editor and player read the left mouse button; other platforms get no input
	/// here. A release counts as a swipe only when a press was seen and both the time and distance
	/// limits are met.
	/// </summary>
	private void Update()
	{
		if (isAbleSwiping)
		{
			if (Application.platform == RuntimePlatform.Android ||
				Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if (Input.touchCount > 0)
				{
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

						// Clearing the flag on cancel stops a later Ended phase from counting a
						// gesture whose start was lost.
						case TouchPhase.Canceled:
							isTouchingScreen = false;
							break;

						case TouchPhase.Ended:
							Debug.Log("end touch");

							float touchDuration = Time.time - touchStartTime;
							float swipeDist =
								(touch.position - initialTouchPosition).magnitude;

							// isTouchingScreen is true only if this method saw the Began phase of
							// the gesture.
							if (isTouchingScreen == true &&
								touchDuration < maxSwipeTime &&
								swipeDist > minSwipeDist)
							{
								Vector2 touchDirection = touch.position - initialTouchPosition;
								Vector2 directionType = Vector2.zero;

								CheckSwipeDirection(touchDirection, directionType);
							}
							isTouchingScreen = false;
							break;
					}
				}
			}
			else if (Application.platform == RuntimePlatform.WindowsEditor ||
				Application.platform == RuntimePlatform.WindowsPlayer ||
				Application.platform == RuntimePlatform.OSXEditor ||
				Application.platform == RuntimePlatform.OSXPlayer)
			{
				// Mirrors the touch path, with button down and up standing in for the Began and
				// Ended phases.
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
					float swipeDist =
						(endTouchPosition - initialTouchPosition).magnitude;

					if (isTouchingScreen == true &&
						touchDuration < maxSwipeTime &&
						swipeDist > minSwipeDist)
					{
						Vector2 touchDirection = endTouchPosition - initialTouchPosition;
						Vector2 directionType = Vector2.zero;

						CheckSwipeDirection(touchDirection, directionType);
					}

					isTouchingScreen = false;
				}
			}
		}
	}

	/// <summary>
	/// function to set up question
	/// </summary>
	private void SetUpDummyQuestion()
	{
		useDummyData = true;
		currentQuestionClass = GetCurrentQuestion();

		Debug.Log("set up dummy question with start point: " + currentQuestionClass.start_point +
		          ", " + currentQuestionClass.question_1 +
		          ", " + currentQuestionClass.question_2 +
		          ", " + currentQuestionClass.question_3 + ", " + currentQuestionClass.answer_4);

		Debug.Log("set up option answer, answer1: " + currentQuestionClass.answer_1 +
		          ", answer2: " + currentQuestionClass.answer_2 +
		          ", answer3: " + currentQuestionClass.answer_3 + ", answer4: " + currentQuestionClass.answer_4);

		SetUpQuestionDetail();
	}

	/// <summary>
	/// function to set up real question
	/// </summary>
	private void SetUpRealQuestion()
	{
		useDummyData = false;
		currentQuestionClass = GetCurrentQuestion();

		Debug.Log("set up question with start point: " + currentQuestionClass.start_point +
		          ", " + currentQuestionClass.question_1 +
		          ", " + currentQuestionClass.question_2 +
		          ", " + currentQuestionClass.question_3 + ", " + currentQuestionClass.answer_4);

		Debug.Log("set up option answer, answer1: " + currentQuestionClass.answer_1 +
		          ", answer2: " + currentQuestionClass.answer_2 +
		          ", answer3: " + currentQuestionClass.answer_3 + ", answer4: " + currentQuestionClass.answer_4);

		SetUpQuestionDetail();
	}

	/// <summary>
	/// Parses the current question. Each field is split on commas, spaces are removed and the
	/// answers are parsed as ints, so "2, 3" becomes ["2", " 3"], then ["2", "3"], then [2, 3]. The
	/// loop runs once per part of answer_1 and writes into two-element arrays, so each question and
	/// answer field must have exactly two parts. Non-numeric answer parts or start_point make
	/// Int32.Parse throw.
	/// </summary>
	private void SetUpQuestionDetail()
	{
		questionStartingPoint = Int32.Parse(currentQuestionClass.start_point);

		string[] splitedQuestion1 = currentQuestionClass.question_1.Split(',');
		string[] splitedQuestion2 = currentQuestionClass.question_2.Split(',');
		string[] splitedQuestion3 = currentQuestionClass.question_3.Split(',');

		string[] splitedAnswer1 = currentQuestionClass.answer_1.Split(',');
		string[] splitedAnswer2 = currentQuestionClass.answer_2.Split(',');
		string[] splitedAnswer3 = currentQuestionClass.answer_3.Split(',');

		Debug.Log("count of splitedQuestion1: " + splitedQuestion1.Length +
		          ", splitedQuestion2: " + splitedQuestion2.Length + ", splitedQuestion3: " +
		          splitedQuestion3.Length);
		Debug.Log("count of splitedAnswer1: " + splitedAnswer1.Length +
		          ", splitedAnswer2: " + splitedAnswer2.Length + ", splitedAnswer3: " +
		          splitedAnswer3.Length);

		RemoveBlankSpace(splitedQuestion1);
		RemoveBlankSpace(splitedQuestion2);
		RemoveBlankSpace(splitedQuestion3);
		RemoveBlankSpace(splitedAnswer1);
		RemoveBlankSpace(splitedAnswer2);
		RemoveBlankSpace(splitedAnswer3);

		for (int i = 0; i < splitedAnswer1.Length; i++)
		{
			Debug.Log("splitedQuestion1: " + splitedQuestion1[i] + ", splitedQuestion2: " + splitedQuestion2[i] +
			          ", splitedQuestion3: " + splitedQuestion3[i]);
			Debug.Log("splitedAnswer1: " + splitedAnswer1[i] + ", splitedAnswer2: " + splitedAnswer2[i] +
			          ", splitedAnswer3: " + splitedAnswer3[i]);

			question1StringArray[i] = splitedQuestion1[i];
			question2StringArray[i] = splitedQuestion2[i];
			question3StringArray[i] = splitedQuestion3[i];

			answer1IntArray[i] = Int32.Parse(splitedAnswer1[i]);
			answer2IntArray[i] = Int32.Parse(splitedAnswer2[i]);
			answer3IntArray[i] = Int32.Parse(splitedAnswer3[i]);
		}

		// The same expected cells are placed twice: on the main grid, where the markers hidden by
		// the reset go, and on the correct-answer panel.
		answerObjectArray[0].transform.localPosition = ReturnGridObjectPosition(answer1IntArray[0], answer1IntArray[1]);
		answerObjectArray[1].transform.localPosition = ReturnGridObjectPosition(answer2IntArray[0], answer2IntArray[1]);
		answerObjectArray[2].transform.localPosition = ReturnGridObjectPosition(answer3IntArray[0], answer3IntArray[1]);

		answerAimingObjectArray[0].transform.localPosition =
			ReturnAnswerGridObjectPosition(answer1IntArray[0], answer1IntArray[1]);
		answerAimingObjectArray[1].transform.localPosition =
			ReturnAnswerGridObjectPosition(answer2IntArray[0], answer2IntArray[1]);
		answerAimingObjectArray[2].transform.localPosition =
			ReturnAnswerGridObjectPosition(answer3IntArray[0], answer3IntArray[1]);

		// Three suspects: the fourth marker is hidden and the three panel suspects sit 200 units
		// apart, centred on 0.
		if (currentQuestionClass.answer_4 == "0" || currentQuestionClass.answer_4 == null)
		{
			totalAnswerAmount = 3;

			aimingObjectArray[3].SetActive(false);
			answerSuspectObjectArray[0].transform.localPosition = new Vector3(-200, 0, 0);
			answerSuspectObjectArray[1].transform.localPosition = new Vector3(0, 0, 0);
			answerSuspectObjectArray[2].transform.localPosition = new Vector3(200, 0, 0);
		}
		else
		{
			// Four suspects: the fourth answer is parsed the same way, and the panel suspects move
			// to ±85 and ±255 so the four stay 170 units apart.
			string[] splitedAnswer4 = currentQuestionClass.answer_4.Split(',');

			RemoveBlankSpace(splitedAnswer4);

			for (int i = 0; i < splitedAnswer4.Length; i++)
			{
				answer4IntArray[i] = Int32.Parse(splitedAnswer4[i]);
			}

			totalAnswerAmount = 4;
			answerObjectArray[3].transform.localPosition = ReturnGridObjectPosition(answer4IntArray[0], answer4IntArray[1]);
			answerAimingObjectArray[3].transform.localPosition =
				ReturnAnswerGridObjectPosition(answer4IntArray[0], answer4IntArray[1]);

			answerSuspectObjectArray[0].transform.localPosition = new Vector3(-255, 0, 0);
			answerSuspectObjectArray[1].transform.localPosition = new Vector3(-85, 0, 0);
			answerSuspectObjectArray[2].transform.localPosition = new Vector3(85, 0, 0);
			answerSuspectObjectArray[3].transform.localPosition = new Vector3(255, 0, 0);
		}

		// Shows only the panel entries in use; the rest stay inactive from
		// ResetObjectsBeforeQuestion.
		for (int i = 0; i < totalAnswerAmount; i++)
		{
			answerAimingObjectArray[i].SetActive(true);
			answerSuspectObjectArray[i].SetActive(true);
		}
	}
	
	/// <summary>
	/// Stops every marker's pulse and restores its scale, then fills the header for the chosen
	/// suspect and pulses only that marker. Suspect 0 is measured from the start point, suspects 1
	/// and 2 from the previous suspect, and suspect 3 shows question_4 as plain text. The reference
	/// labels take the colour of the marker they refer to, so index 2 uses colour 1.
	/// </summary>
	private void SetUpScreenDetail(int in_index)
	{
		for (int i = 0; i < aimingObjectArray.Length; i++)
		{
			aimingObjectArray[i].GetComponent<TweenScale>().enabled = false;
			aimingObjectArray[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}

		if (in_index == 0)
		{
			suspectNuberUILabelClass.text = "1st";
			xQuestionUILabelClass.text = question1StringArray[0] + " " + localizedFromString;
			yQuestionUILabelClass.text = question1StringArray[1] + " " + localizedFromString;

			xFromTargetUILabelClass.text = questionStartingPoint.ToString();
			yFromTargetUILabelClass.text = questionStartingPoint.ToString();

			xFromTargetUILabelClass.color = aimColorArray[0];
			yFromTargetUILabelClass.color = aimColorArray[0];

			xStartedLabelClass.transform.localPosition = new Vector3(130, initialXStartedLabelPosition.y, 0);
			yStartedLabelClass.transform.localPosition = new Vector3(130, initialYStartedLabelPosition.y, 0);
		}
		else if (in_index == 1)
		{
			suspectNuberUILabelClass.text = "2nd";
			xQuestionUILabelClass.text = question2StringArray[0] + " " + localizedFromString;
			yQuestionUILabelClass.text = question2StringArray[1] + " " + localizedFromString;

			xFromTargetUILabelClass.text = GameSetting.GetLocalizedString("1st suspect's");
			yFromTargetUILabelClass.text = GameSetting.GetLocalizedString("1st suspect's");

			xFromTargetUILabelClass.color = aimColorArray[0];
			yFromTargetUILabelClass.color = aimColorArray[0];

			xStartedLabelClass.transform.localPosition = initialXStartedLabelPosition;
			yStartedLabelClass.transform.localPosition = initialYStartedLabelPosition;
		}
		else if (in_index == 2)
		{
			suspectNuberUILabelClass.text = "3rd";
			xQuestionUILabelClass.text = question3StringArray[0] + " " + localizedFromString;
			yQuestionUILabelClass.text = question3StringArray[1] + " " + localizedFromString;

			xFromTargetUILabelClass.text = GameSetting.GetLocalizedString("2nd suspect's");
			yFromTargetUILabelClass.text = GameSetting.GetLocalizedString("2nd suspect's");

			xFromTargetUILabelClass.color = aimColorArray[1];
			yFromTargetUILabelClass.color = aimColorArray[1];

			xStartedLabelClass.transform.localPosition = initialXStartedLabelPosition;
			yStartedLabelClass.transform.localPosition = initialYStartedLabelPosition;
		}
		else if (in_index == 3)
		{
			suspectNuberUILabelClass.text = "4th";
			xQuestionUILabelClass.text = currentQuestionClass.question_4;
			yQuestionUILabelClass.text = string.Empty;

			xStartedLabelClass.transform.localPosition = initialXStartedLabelPosition;
			yStartedLabelClass.transform.localPosition = initialYStartedLabelPosition;
		}
		else
		{
			Debug.Log("error in set up screen detail");
		}

		// Records the active marker for the swipe methods, then tints the header to that marker's
		// colour and plays the targeting sound.
		currentAimingIndex = in_index;
		suspectAimIcon2DSpriteClass.color = aimColorArray[in_index];
		suspectLabelUILabelClass.color = aimColorArray[in_index];
		aimingObjectArray[in_index].GetComponent<TweenScale>().enabled = true;
		sfxAudioSource.PlayOneShot(targetingAudio);

		// Shows the active marker's stored coordinate, which keeps its earlier position when the
		// player switches between suspects.
		currentCoordinateLabelObject.GetComponent<UILabel>().text =
			aimingObjectArray[currentAimingIndex].GetComponent<CoordinateGetSetScript>().ReturnCurrentCoordinate();
	}

	/// <summary>
	/// Edits the array in place and removes only the space character, so " 1" becomes "1".
	/// </summary>
	private void RemoveBlankSpace(string[] in_stringArray)
	{
		for (int i = 0; i < in_stringArray.Length; i++)
		{
			in_stringArray[i] = in_stringArray[i].Replace(" ", string.Empty);
		}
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
	/// A correct result gets the correct sprite tinted green at 60×38, and a wrong result gets the
	/// wrong sprite tinted red at 60×53.
	/// </summary>
	private void SetUpResultAimSprite(UI2DSprite in_spriteClass, bool in_isCorrect)
	{
		if (in_isCorrect)
		{
			in_spriteClass.sprite2D = correctAimSprite;
			in_spriteClass.color = Color.green;
			SetUpSpriteSize(in_spriteClass, 60, 38);
		}
		else
		{
			in_spriteClass.sprite2D = wrongAimSprite;
			in_spriteClass.color = Color.red;
			SetUpSpriteSize(in_spriteClass, 60, 53);
		}
	}
	
	/// <summary>
	/// Creates one cell per coordinate, row by row from the bottom. Coordinates are 1-based and
	/// each position is leftBottomPosition plus (index + 1) × gridSize. With leftBottomPosition.x =
	/// -350 and gridSize 100, column 1 sits at -250 and column 7 at 350.
	/// </summary>
	private void SetUpGridObjects()
	{
		Debug.Log("set up grid objects");

		for (int y = 0; y < totalGridY; y++)
		{
			for (int x = 0; x < totalGridX; x++)
			{
				GameObject gridObject = Instantiate(gridPrefab);
				// Parenting comes before the local scale and position are set, so both are
				// relative to gridParent.
				gridObject.transform.parent = gridParent.transform;
				gridObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

				float targetX = leftBottomPosition.x + ((x + 1) * gridSize);
				float targetY = leftBottomPosition.y + ((y + 1) * gridSize);

				gridObject.transform.localPosition = new Vector3(targetX, targetY, 0.0f);

				SetUpSpriteSize(gridObject.GetComponent<UI2DSprite>(), gridSpriteSize, gridSpriteSize);
				gridObject.GetComponent<CoordinateGetSetScript>().SetCurrentCoordinate((x + 1), (y + 1));

				gridObjectList.Add(gridObject);
			}
		}
	}

	/// <summary>
	/// Puts each column label at its column's x (with y = 0) and each row label at its row's y
	/// (with x = 0). The labels are numbered from 1 to match the cell coordinates, so this needs
	/// the grid to exist already.
	/// </summary>
	private void SetUpGridIndicatorObjects()
	{
		for (int i = 0; i < totalGridX; i++)
		{
			Vector3 tempVector = ReturnGridObjectPosition(i + 1, 1);
			xLineIndicatorObjectArray[i].transform.localPosition = new Vector3(tempVector.x, 0, 0);
			xLineLabelArray[i].text = (i + 1).ToString();
		}

		for (int i = 0; i < totalGridY; i++)
		{
			Vector3 tempVector = ReturnGridObjectPosition(1, i + 1);
			yLineIndicatorObjectArray[i].transform.localPosition = new Vector3(0, tempVector.y, 0);
			yLineLabelArray[i].text = (i + 1).ToString();
		}
	}
	
	/// <summary>
	/// Keeps the cells whose X matches, then returns the first of those whose Y matches. A
	/// coordinate with no cell is logged and returns Vector3.zero, which places the caller at its
	/// parent's origin.
	/// </summary>
	private Vector3 ReturnGridObjectPosition(int in_x, int in_y)
	{
		Vector3 result = Vector3.zero;
		var targetList =
			gridObjectList.FindAll(
				x => x.GetComponent<CoordinateGetSetScript>().currentX == in_x);
		bool isFoundGrid = false;
		foreach (GameObject targetGrid in targetList)
		{
			if (targetGrid.GetComponent<CoordinateGetSetScript>().currentY == in_y)
			{
				result = targetGrid.transform.localPosition;
				isFoundGrid = true;
				break;
			}
		}

		if (!isFoundGrid)
		{
			Debug.Log("cannot find grid : " + in_x + ", " + in_y);
		}
		else
		{
			Debug.Log("return grid object position with : " + in_x + ", " + in_y + ": " + result.ToString());
		}

		return result;
	}

	/// <summary>
	/// Same search over the correct-answer panel cells, using the coordinates those cells hold.
	/// </summary>
	private Vector3 ReturnAnswerGridObjectPosition(int in_x, int in_y)
	{
		Vector3 result = Vector3.zero;
		var targetList =
			answerGridObjectList.FindAll(
				x => x.GetComponent<CoordinateGetSetScript>().currentX == in_x);
		bool isFoundGrid = false;
		foreach (GameObject targetGrid in targetList)
		{
			if (targetGrid.GetComponent<CoordinateGetSetScript>().currentY == in_y)
			{
				result = targetGrid.transform.localPosition;
				isFoundGrid = true;
				break;
			}
		}

		if (!isFoundGrid)
		{
			Debug.Log("cannot find grid : " + in_x + ", " + in_y);
		}
		else
		{
			Debug.Log("return answer grid object position with : " + in_x + ", " + in_y + ": " + result.ToString());
		}

		return result;
	}

	/// <summary>
	/// Returns the scene to its pre-question state. Marker arrays are reallocated, markers go back
	/// to cell (1,1) hidden with the label "(1,1)", results are cleared and answer markers made
	/// transparent. The cover is shown, and the airship and question panel move off screen to the
	/// positions the coroutines tween from.
	/// </summary>
	private void ResetObjectsBeforeQuestion()
	{
		userAnswerString = string.Empty;
		isAbleSwiping = false;

		question1StringArray = new string[2];
		question2StringArray = new string[2];
		question3StringArray = new string[2];
		question4StringArray = new string[2];

		answer1IntArray = new int[2];
		answer2IntArray = new int[2];
		answer3IntArray = new int[2];
		answer4IntArray = new int[2];

		for (int i = 0; i < aimingObjectArray.Length; i++)
		{
			aimingObjectArray[i].transform.localPosition = ReturnGridObjectPosition(1, 1);
			aimingObjectArray[i].SetActive(false);
			aimingObjectArray[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			aimingObjectArray[i].GetComponent<CoordinateGetSetScript>().SetCurrentCoordinate(1, 1);
			aimLabelClassArray[i].text = "(1,1)";

			resultAimObjectArray[i].SetActive(false);
			isAimCorrectArray[i] = false;

			answerObjectArray[i].GetComponent<UIWidget>().alpha = 0f;

			answerSuspectObjectArray[i].SetActive(false);
			answerAimingObjectArray[i].SetActive(false);
		}

		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive(true);

		lineIndicatorsParent.SetActive(false);
		screenDetailParent.GetComponent<UIWidget>().alpha = 0f;

		airshipSpriteObject.transform.localPosition = new Vector3(2000, 800, 0);
		questionPanel.transform.localPosition = new Vector3(0, -1500, 0);

		// Uses the previous question's suspect count, because SetUpQuestionDetail has not yet run
		// for the new one.
		for (int i = 0; i < totalAnswerAmount; i++)
		{
			suspectScriptArray[i].ResetSuspectOutScreen();
		}

		policeScriptArray[0].ResetPoliceOutScreen();
		policeScriptArray[1].ResetPoliceOutScreen();
	}

	private void ResetQuestion()
	{
	}

	/// <summary>
	/// Returns every marker to cell (1,1) without hiding it, clears the results, then reopens the
	/// header on suspect 0 and shows submit.
	/// </summary>
	private void ResetQuestionForTutorial()
	{
		userAnswerString = string.Empty;

		for (int i = 0; i < aimingObjectArray.Length; i++)
		{
			aimingObjectArray[i].transform.localPosition = ReturnGridObjectPosition(1, 1);
			aimingObjectArray[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			aimingObjectArray[i].GetComponent<CoordinateGetSetScript>().SetCurrentCoordinate(1, 1);

			resultAimObjectArray[i].SetActive(false);
			isAimCorrectArray[i] = false;
		}

		StartCoroutine(StartChangeScreenDetailAnimation(0));
		OnOffButtons(true);
	}

	/// <summary>
	/// Hides the submit button by tweening its scale to zero over 0.1 s rather than deactivating
	/// it, and shows it by tweening back to full scale.
	/// </summary>
	private void OnOffButtons(bool in_isOnSubmit)
	{
		if (in_isOnSubmit)
		{
			TweenScale.Begin(submitButtonObject, 0.1f, new Vector3(1, 1, 1));
		}
		else
		{
			TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
		}
	}

	/// <summary>
	/// A looping clip replaces the source's clip and restarts it. A one-shot plays over whatever is
	/// loaded, while still setting loop to false on the source.
	/// </summary>
	private void PlayFeedbackAudio(AudioSource in_audioSource, AudioClip in_clip, bool in_isLoop)
	{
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

	/// <summary>
	/// Normal mode parses the player's difficulty string, adaptive mode asks the manager, and any
	/// other mode gets 1.
	/// </summary>
	private int ReturnCurrentDifficulty()
	{
		if (GameSetting.IsNormalGameMode())
		{
			return Int32.Parse(GetPlayerCurrentDifficulty());
		}
		else if (GameSetting.IsAdaptiveLearningMode())
		{
			return AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
		}

		return 1;
	}

	#region COROUTINES

	/// <summary>
	/// Shrinks the cover over 0.3 s, waits 0.5 s, then plays the alarm and hides the cover.
	/// </summary>
	private IEnumerator RunAnimationOfInitializingTutorialQuestion()
	{
		Debug.Log("run animation of initializing tutorial question");

		TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));
		yield return new WaitForSeconds(0.5f);

		sfxAudioSource.PlayOneShot(alarmAudio);
		blackCoverSpriteObject.SetActive(false);
	}

	/// <summary>
	/// Only waits 0.1 s; tutorial submissions are neither scored nor recorded here.
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
	{
		Debug.Log("run animation of submitting answer during tutorial");
		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// Runs the intro in about 6.5 s of waits. Suspects walk in staggered 0.45 s apart (0, 0.45,
	/// 0.9, 1.35). Then the doors open for 3 s and close, the grid lines appear and the panel dips
	/// 30 units below its rest and settles. Suspect 0's header is shown, the markers appear, the
	/// adaptive manager is told the question is ready, and the hints start.
	/// </summary>
	private IEnumerator RunAnimationOfInitializingQuestion()
	{
		Debug.Log("run animation of initializing question");

		TweenScale.Begin(blackCoverSpriteObject, 0.1f, new Vector3(0, 0, 0));

		sfxAudioSource.PlayOneShot(alarmAudio);
		yield return new WaitForSeconds(0.3f);

		blackCoverSpriteObject.SetActive(false);

		for (int i = 0; i < totalAnswerAmount; i++)
		{
			suspectScriptArray[i].PlaySuspectWalkIntoBuilding(i * 0.45f);
		}

		yield return new WaitForSeconds(0.3f);

		StartCoroutine(StartDoorOpenAnimation());
		yield return new WaitForSeconds(3f);

		StartCoroutine(StartDoorCloseAnimation());
		yield return new WaitForSeconds(0.8f);

		lineIndicatorsParent.SetActive(true);
		yield return new WaitForSeconds(0.3f);

		TweenPosition.Begin(questionPanel, 0.3f, new Vector3(0, initialQuestionPanelPosition.y - 30, 0));
		yield return new WaitForSeconds(0.3f);

		TweenPosition.Begin(questionPanel, 0.1f, initialQuestionPanelPosition);

		// Swiping and submit are re-enabled by this coroutine about 0.25 s later, not by the intro
		// itself.
		StartCoroutine(StartChangeScreenDetailAnimation(0));

		for (int i = 0; i < totalAnswerAmount; i++)
		{
			aimingObjectArray[i].SetActive(true);
		}

		yield return new WaitForSeconds(0.5f);

		if (GameSetting.IsAdaptiveLearningMode())
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();

		yield return new WaitForSeconds(1.0f);

		gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
		gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), true);
	}

	/// <summary>
	/// Plays the result, then records the answer. The markers and panel leave, the airship comes in
	/// and the police enter. Each suspect leaves according to its own result, and everyone then
	/// clears off screen. After feedback, normal mode waits a fixed time, while adaptive mode waits
	/// until the manager's feedback animation stops. Only normal mode then updates the score and
	/// moves on; in adaptive mode the coroutine ends after the progress bar update.
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswer()
	{
		Debug.Log("run animation of submitting answer");

		// Filled in stages: correct during the result branch, then question_id and answer after
		// feedback.
		JsonAnswer userAnswer = new JsonAnswer();

		lineIndicatorsParent.SetActive(false);

		for (int i = 0; i < totalAnswerAmount; i++)
		{
			aimingObjectArray[i].SetActive(false);
		}

		TweenPosition.Begin(questionPanel, 0.3f, new Vector3(0, -1500, 0)).method = UITweener.Method.BounceOut;
		yield return new WaitForSeconds(0.5f);

		sfxAudioSource.PlayOneShot(airshipInAudio);

		TweenPosition.Begin(airshipSpriteObject, 0.5f, new Vector3(300, initialAirshipPosition.y, 0)).method =
			UITweener.Method.EaseOut;
		yield return new WaitForSeconds(0.6f);

		TweenPosition.Begin(airshipSpriteObject, 0.5f, initialAirshipPosition).method = UITweener.Method.EaseOut;
		yield return new WaitForSeconds(0.8f);

		StartCoroutine(StartDoorOpenAnimation());
		policeScriptArray[0].PlayPoliceWalkIntoBuilding(0.0f);
		policeScriptArray[1].PlayPoliceWalkIntoBuilding(0.5f);
		yield return new WaitForSeconds(2f);

		policeScriptArray[0].PlayPoliceWalkOutBuilding();
		yield return new WaitForSeconds(0.5f);
		for (int i = 0; i < totalAnswerAmount; i++)
		{
			// Suspects leave 0.5 s apart, each told whether its own marker was correct; the laugh
			// plays if any marker was wrong.
			suspectScriptArray[i].PlaySuspectWalkOutBuilding(isAimCorrectArray[i], i * 0.5f);
		}
		if (!isCorrect)
		{
			sfxAudioSource.PlayOneShot(laughAudio);
		}

		yield return new WaitForSeconds(2f);

		policeScriptArray[1].PlayPoliceWalkOutBuilding();
		yield return new WaitForSeconds(2f);

		policeScriptArray[0].ResetPoliceOutScreen();
		policeScriptArray[1].ResetPoliceOutScreen();

		for (int i = 0; i < totalAnswerAmount; i++)
		{
			suspectScriptArray[i].ResetSuspectOutScreen();
		}

		StartCoroutine(StartDoorCloseAnimation());
		yield return new WaitForSeconds(0.5f);

		sfxAudioSource.PlayOneShot(airshipOutAudio);

		TweenPosition.Begin(airshipSpriteObject, 0.5f, new Vector3(-300, initialAirshipPosition.y, 0)).method =
			UITweener.Method.EaseIn;
		yield return new WaitForSeconds(0.5f);

		TweenPosition.Begin(airshipSpriteObject, 1f, new Vector3(-2000, 800, 0)).method =
			UITweener.Method.EaseIn;

		// A correct answer counts toward the streak before ShowCorrect. A wrong answer waits 1 s,
		// then shows the correct-answer panel for 3 s.
		if (isCorrect)
		{
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
			IncreaseUserCorrectCount();
			userAnswer.correct = "1";
			ShowCorrect();
			yield return new WaitForSeconds(1.5f);
		}
		else
		{
			yield return new WaitForSeconds(1f);
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
			userAnswer.correct = "0";
			ShowWrong();
			yield return new WaitForSeconds(1.5f);
			answerDisplayScript.PlayCorrectPanelIn();
			yield return new WaitForSeconds(3f);
			answerDisplayScript.PlayCorrectPanelOut();
		}

		yield return new WaitForSeconds(0.1f);

		if (GameSetting.IsNormalGameMode())
		{
			yield return new WaitForSeconds(1.5f);
		}
		else if (GameSetting.IsAdaptiveLearningMode())
		{
			// The do-while yields at least one frame before polling, so the feedback animation has
			// a frame to begin before it is checked.
			do
			{
				yield return null;
			} while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
		}

		userAnswer.question_id = currentQuestionClass.id;
		userAnswer.answer = userAnswerString;
		AddUserAnswerIntoList(userAnswer);

		yield return new WaitForSeconds(0.3f);

		blackCoverSpriteObject.SetActive(true);
		TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);

		yield return new WaitForSeconds(0.3f);

		// Counts this completed question before the progress bar and the score are updated.
		ownQuestionIndex++;

		UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

		if (GameSetting.IsNormalGameMode())
		{
			yield return new WaitForSeconds(0.5f);
			// Waits for the score update to finish before deciding whether to continue.
			yield return StartCoroutine(UpdateUserScore());

			yield return new WaitForSeconds(0.2f);

			// In accuracy mode a wrong answer resets the correct streak and ends
			// the game. Otherwise play continues.
			if (!isCorrect && gameTypeID.Equals(GameSetting.GameTypeID.ACCURACY))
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

	/// <summary>
	/// Locks input, fades the header out over 0.1 s, swaps its content after 0.15 s and fades it
	/// back in 0.1 s later. Swiping and submit come back only after the swap, about 0.25 s in all.
	/// </summary>
	private IEnumerator StartChangeScreenDetailAnimation(int in_index)
	{
		isAbleSwiping = false;
		OnOffButtons(false);

		TweenAlpha.Begin(screenDetailParent, 0.1f, 0f, 0);
		yield return new WaitForSeconds(0.15f);

		SetUpScreenDetail(in_index);
		yield return new WaitForSeconds(0.1f);

		TweenAlpha.Begin(screenDetailParent, 0.1f, 1f, 0);
		isAbleSwiping = true;
		OnOffButtons(true);
	}

	/// <summary>
	/// Locks input for 0.2 s while the marker tweens over 0.1 s, so gestures made during the move
	/// are ignored. The caller has already stored the new coordinate.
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
	/// Slides each door 100 units outward over 0.5 s. The tweens run on their own, so the timing is
	/// set by the waits in the calling coroutine.
	/// </summary>
	private IEnumerator StartDoorOpenAnimation()
	{
		TweenPosition.Begin(leftDoorSpriteObject, 0.5f,
			new Vector3(initialLeftDoorPosition.x - 100, initialLeftDoorPosition.y, 0));
		TweenPosition.Begin(rightDoorSpriteObject, 0.5f,
			new Vector3(initialRightDoorPosition.x + 100, initialRightDoorPosition.y, 0));

		yield return null;
	}

	/// <summary>
	/// Slides the doors back to the rest positions cached in OnStart.
	/// </summary>
	private IEnumerator StartDoorCloseAnimation()
	{
		TweenPosition.Begin(leftDoorSpriteObject, 0.5f, initialLeftDoorPosition);
		TweenPosition.Begin(rightDoorSpriteObject, 0.5f, initialRightDoorPosition);

		yield return null;
	}

	private IEnumerator RunAnimationOfShowingNextQuestion()
	{
		yield return null;
	}

	#endregion

	public void GoToNextTutorialStep()
	{
		Debug.Log("go to next tutorial step");
	}

	#region UI Events

	/// <summary>
	/// Reachable only while the button is visible, because OnOffButtons hides it by scaling it to
	/// zero.
	/// </summary>
	public void OnClickSubmitButton()
	{
		Debug.Log("pressing submit button");
		OnAnswerSubmitted();
	}

	/// <summary>
	/// Steps the active suspect backwards with wrap-around: 1 goes to 0, and 0 goes to the last
	/// suspect (2 or 3, depending on totalAnswerAmount).
	/// </summary>
	public void OnClickLeftSuspectButton()
	{
		Debug.Log("click left: " + currentAimingIndex);
		switch (currentAimingIndex)
		{
			case 0:
				StartCoroutine(StartChangeScreenDetailAnimation(totalAnswerAmount - 1));
				break;
			case 1:
				StartCoroutine(StartChangeScreenDetailAnimation(0));
				break;
			case 2:
				StartCoroutine(StartChangeScreenDetailAnimation(1));
				break;
			case 3:
				StartCoroutine(StartChangeScreenDetailAnimation(2));
				break;
			default:
				Debug.Log("error at on click left suspect button");
				break;
		}
	}

	/// <summary>
	/// Steps forwards with wrap-around: suspect 2 goes to 0 for three suspects or to 3 for four,
	/// and 3 goes back to 0.
	/// </summary>
	public void OnClickRightSuspectButton()
	{
		Debug.Log("click right: " + currentAimingIndex);
		switch (currentAimingIndex)
		{
			case 0:
				StartCoroutine(StartChangeScreenDetailAnimation(1));
				break;
			case 1:
				StartCoroutine(StartChangeScreenDetailAnimation(2));
				break;
			case 2:
				if (totalAnswerAmount == 3)
				{
					StartCoroutine(StartChangeScreenDetailAnimation(0));
				}
				else if (totalAnswerAmount == 4)
				{
					StartCoroutine(StartChangeScreenDetailAnimation(3));
				}

				break;
			case 3:
				StartCoroutine(StartChangeScreenDetailAnimation(0));
				break;
			default:
				Debug.Log("error at on click right suspect button");
				break;
		}
	}

	/// <summary>
	/// Stops at column 1. Otherwise it starts the tween, updates the label and then stores the new
	/// cell, so (3,2) becomes (2,2) with the label "(2,2)".
	/// </summary>
	public void SwipingToLeft()
	{
		CoordinateGetSetScript targetAimScript = aimingObjectArray[currentAimingIndex].GetComponent<CoordinateGetSetScript>();
		if (targetAimScript.currentX <= 1)
		{
			Debug.Log("cannot swipe left already");
			return;
		}

		int currentX = targetAimScript.currentX - 1;
		int currentY = targetAimScript.currentY;
		Vector3 targetPosition = ReturnGridObjectPosition(currentX, currentY);

		StartCoroutine(StartSwipingAimAnimation(aimingObjectArray[currentAimingIndex], targetPosition));
		aimLabelClassArray[currentAimingIndex].text = "(" + currentX.ToString() + "," + currentY.ToString() + ")";
		targetAimScript.SetCurrentCoordinate(currentX, currentY);
		sfxAudioSource.PlayOneShot(swipingAudio);
	}

	/// <summary>
	/// Stops at the last column, totalGridX; otherwise X increases by one, so (3,2) becomes (4,2).
	/// </summary>
	public void SwipingToRight()
	{
		CoordinateGetSetScript targetAimScript =
			aimingObjectArray[currentAimingIndex].GetComponent<CoordinateGetSetScript>();
		if (targetAimScript.currentX >= totalGridX)
		{
			Debug.Log("cannot swipe right already");
			return;
		}

		int currentX = targetAimScript.currentX + 1;
		int currentY = targetAimScript.currentY;
		Vector3 targetPosition = ReturnGridObjectPosition(currentX, currentY);

		StartCoroutine(StartSwipingAimAnimation(aimingObjectArray[currentAimingIndex], targetPosition));
		aimLabelClassArray[currentAimingIndex].text = "(" + currentX.ToString() + "," + currentY.ToString() + ")";
		targetAimScript.SetCurrentCoordinate(currentX, currentY);
		sfxAudioSource.PlayOneShot(swipingAudio);
	}

	/// <summary>
	/// Stops at the top row, totalGridY; otherwise Y increases by one.
	/// </summary>
	public void SwipingToUp()
	{
		CoordinateGetSetScript targetAimScript =
			aimingObjectArray[currentAimingIndex].GetComponent<CoordinateGetSetScript>();
		if (targetAimScript.currentY >= totalGridY)
		{
			Debug.Log("cannot swipe up already");
			return;
		}

		int currentX = targetAimScript.currentX;
		int currentY = targetAimScript.currentY + 1;
		Vector3 targetPosition = ReturnGridObjectPosition(currentX, currentY);

		StartCoroutine(StartSwipingAimAnimation(aimingObjectArray[currentAimingIndex], targetPosition));
		aimLabelClassArray[currentAimingIndex].text = "(" + currentX.ToString() + "," + currentY.ToString() + ")";
		targetAimScript.SetCurrentCoordinate(currentX, currentY);
		sfxAudioSource.PlayOneShot(swipingAudio);
	}

	/// <summary>
	/// Stops at row 1; otherwise Y decreases by one, so (2,3) becomes (2,2).
	/// </summary>
	public void SwipingToDown()
	{
		CoordinateGetSetScript targetAimScript =
			aimingObjectArray[currentAimingIndex].GetComponent<CoordinateGetSetScript>();
		if (targetAimScript.currentY <= 1)
		{
			Debug.Log("cannot swipe down already");
			return;
		}

		int currentX = targetAimScript.currentX;
		int currentY = targetAimScript.currentY - 1;
		Vector3 targetPosition = ReturnGridObjectPosition(currentX, currentY);

		StartCoroutine(StartSwipingAimAnimation(aimingObjectArray[currentAimingIndex], targetPosition));
		aimLabelClassArray[currentAimingIndex].text = "(" + currentX.ToString() + "," + currentY.ToString() + ")";
		targetAimScript.SetCurrentCoordinate(currentX, currentY);
		sfxAudioSource.PlayOneShot(swipingAudio);
	}

	public void OnClickResetButton()
	{
		Debug.Log("pressing reset button");
		ResetQuestion();
	}

	#endregion

	/// <summary>
	/// Moves one cell along the axis with the larger component; a tie counts as vertical. For
	/// example, (120, -40) moves right, (30, -90) moves down and (60, 60) moves up. The second
	/// argument is a struct passed by value and serves only as a local value here.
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
}
