/*
 * Runs a coordinate-grid minigame: the player moves colored aiming markers onto grid cells to
 * match the x,y coordinates shown for each suspect, then watches an animated outcome. Question
 * data arrives as JSON through DeserializeObjectFromJson. In normal mode it comes from a flat
 * list, in adaptive mode from per-difficulty lists chosen by AdaptiveLearningManager, and in the
 * tutorial from five hard-coded questions. Each round runs InitializeQuestion, then
 * ResetObjectsBeforeQuestion, then one SetUpDifficultyN layout, then an intro coroutine that
 * enables input; Update turns short swipes into one-cell marker moves, and OnAnswerSubmitted
 * grades every marker before the submit coroutine records the answer and advances. OnStart must
 * run first, because it builds the grid cells that every position lookup searches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;


public class P25_GameManager_302_AL : GameManager_ZapZapMath
{
	/// <summary>
	/// Root of the deserialized JSON payload; only its data member is read in this class.
	/// </summary>
	public class JsonResponse_P302 : JsonResponse
	{
		public ResponseData_P302 data { get; set; }
	}

	/// <summary>
	/// questions is the flat list indexed by the base question counter in normal mode;
	/// all_questions groups questions by difficulty and is only read in adaptive mode.
	/// </summary>
	public class ResponseData_P302 : ResponseData
	{
		public List<ResponseQuestion_P302> questions { get; set; }

		public List<ResponseQuestion_P302_Question> all_questions { get; set; }
	}

	/// <summary>
	/// One difficulty bucket. difficulty is numeric text such as "3": it is parsed with int.Parse
	/// when counting but matched by plain string equality in GetQuestions, so a label like "03"
	/// would be counted as 3 yet never found by a lookup for "3".
	/// </summary>
	public class ResponseQuestion_P302_Question
	{
		public string difficulty { get; set; }
		public List<ResponseQuestion_P302> questions { get; set; }
	}

	/// <summary>
	/// Each option holds one suspect's coordinates as "x,y" text, for example "2,3"; spaces are
	/// stripped before parsing. In the dummy data, options beyond those a question uses are
	/// string.Empty.
	/// </summary>
	public class ResponseQuestion_P302 : ResponseQuestion
	{
		public string question_option_1;
		public string question_option_2;
		public string question_option_3;
		public string question_option_4;
		public string question_option_5;
	}

	/// <summary>
	/// Set by DeserializeObjectFromJson; every non-tutorial question lookup reads from it.
	/// </summary>
	JsonResponse_P302 questionData;
	/// <summary>
	/// Built by GenerateDummyQuestions from the five dummyQuestion fields; indexed by the base
	/// question counter in the tutorial and whenever useDummyData is set.
	/// </summary>
	List<ResponseQuestion_P302> dummyQuestionList;

	/// <summary>
	/// The question currently on screen; replaced by SetUpDummyQuestion or SetUpRealQuestion, and
	/// its id is what gets stored with the answer.
	/// </summary>
	ResponseQuestion_P302 currentQuestionClass = new ResponseQuestion_P302();
	/// <summary>
	/// These five instances are created once and their fields are overwritten by
	/// GenerateDummyQuestions, so rebuilding the list reuses the same objects.
	/// </summary>
	ResponseQuestion_P302 dummyQuestion1 = new ResponseQuestion_P302();
	ResponseQuestion_P302 dummyQuestion2 = new ResponseQuestion_P302();
	ResponseQuestion_P302 dummyQuestion3 = new ResponseQuestion_P302();
	ResponseQuestion_P302 dummyQuestion4 = new ResponseQuestion_P302();
	ResponseQuestion_P302 dummyQuestion5 = new ResponseQuestion_P302();

	public bool isInteractiveTutorial;
	public bool isCorrect;
	public int currentQuestionId; // i.e. current number of question played during the game
	/// <summary>
	/// Incremented once per graded answer at the end of RunAnimationOfSubmittingAnswer and set to 0
	/// in OnStart.
	/// </summary>
	int ownQuestionIndex; //internal id for question

	public GameObject submitButtonObject;
	public Sprite correctSprite;
	public Sprite wrongSprite;

	public GameObject lineIndicatorsParent;
	public GameObject gridCenterPoint;
	public GameObject gridPrefab;
	public GameObject gridParent;
	public GameObject questionPanel;
	public GameObject suspectGraphParent2;
	public GameObject suspectGraphParent3;
	public GameObject suspectGraphParent4;
	public GameObject suspectGraphParent5;
	public List<GameObject> gridObjectList = new List<GameObject>();
	public List<GameObject> userAnswerObjectArray = new List<GameObject>();

	// objects for gameplay
	public GameObject[] aimingObjectArray = new GameObject[5];
	/// <summary>
	/// Coordinate text on each aiming marker, written by the swipe methods as "(x,y)" with no space
	/// and kept in step with the marker's stored coordinate.
	/// </summary>
	public UILabel[] aimLabelClassArray = new UILabel[5];
	public GameObject[] resultAimObjectArray = new GameObject[5];
	public GameObject[] answerObjectArray = new GameObject[5]; // the grid object where the real suspect is

	// objects for swiping conveyor belt index
	// place x line indicator prior than yline indicator, since gridSize is smaller than xLineIndicator
	public GameObject[] xLineIndicatorObjectArray = new GameObject[7];
	/// <summary>
	/// The 7 x slots and 6 y slots cap totalGridX at 7 and totalGridY at 6, since
	/// SetUpGridIndicatorObjects writes one slot per column and per row.
	/// </summary>
	public UILabel[] xLineLabelArray = new UILabel[7];
	public GameObject[] yLineIndicatorObjectArray = new GameObject[6];
	public UILabel[] yLineLabelArray = new UILabel[6];

	// object for suspect;
	public Color[] suspectColorArray = new Color[5];

	// scripts
	public P25_ButtonScript_302[] suspect2ButtonScriptArray = new P25_ButtonScript_302[2];
	/// <summary>
	/// Four parallel button sets, one per suspect count; only the set matching totalAnswerAmount is
	/// enabled and used for grading, deselection and the bounce hint.
	/// </summary>
	public P25_ButtonScript_302[] suspect3ButtonScriptArray = new P25_ButtonScript_302[3];
	public P25_ButtonScript_302[] suspect4ButtonScriptArray = new P25_ButtonScript_302[4];
	public P25_ButtonScript_302[] suspect5ButtonScriptArray = new P25_ButtonScript_302[5];

	/// <summary>
	/// True while the idle countdown toward the button-bounce hint is running; Update only advances
	/// it inside its isAbleSwiping block.
	/// </summary>
	bool isButtonTScaleCountdowning;
	float buttonTimer = 1.0f; // 1s for all;
	/// <summary>
	/// Seconds left before the next bounce; refilled from buttonTimer by ResetObjectsBeforeQuestion
	/// and at the end of each bounce cycle.
	/// </summary>
	float buttonCountdown;

	private Vector3 gridCenterPosition;
	private Vector3 initialAimingPosition;
	private Vector3 leftBottomPosition; // for deciding the initial row index left bottom of the game window;
	private Vector3 initialQuestionPanelPosition;
	private Vector3 initialLeftDoorPosition;
	private Vector3 initialRightDoorPosition;
	private Vector3 initialAirshipPosition;

	public int totalAnswerAmount; //how many answer in one question for setting up question

	// question stage related
	public int currentAimingIndex;
	/// <summary>
	/// Counts calls to OnClickNewSuspectButton this round; compared with totalAnswerAmount to
	/// unlock the submit button.
	/// </summary>
	int tappedSuspectAmount;

	/// <summary>
	/// Distance in local units between neighboring cell centers; gridSpriteSize is the drawn width
	/// and height of one cell and can differ from it.
	/// </summary>
	public int gridSize;
	public int gridSpriteSize;
	/// <summary>
	/// Number of columns and rows. Grid coordinates run from 1 to these values, with (1,1) at the
	/// bottom-left.
	/// </summary>
	public int totalGridX;
	public int totalGridY;
	/// <summary>
	/// Gates all input handling in Update, including the hint countdown. It is false during the
	/// intro and result animations and for 0.2s after each move.
	/// </summary>
	public bool isAbleSwiping;
	public bool isTouchingScreen;
	/// <summary>
	/// Set once tappedSuspectAmount reaches totalAnswerAmount; OnOffButtons shows submit only while
	/// it is true.
	/// </summary>
	bool isAllSuspectsTapped;
	/// <summary>
	/// Screen position and Time.time of the press, compared on release to tell a swipe from a tap.
	/// </summary>
	Vector2 initialTouchPosition;
	Vector3 currentTouchPosition;
	float touchStartTime;
	/// <summary>
	/// A release counts as a swipe only when it comes less than 0.5s after the press and lands more
	/// than 50 screen pixels away; anything else is ignored.
	/// </summary>
	float maxSwipeTime = 0.5f;
	float minSwipeDist = 50f;

	// moderator
	public GameObject[] suspectObjectArray = new GameObject[5];
	public GameObject[] policemanObjectArray = new GameObject[2];

	// char script
	P57_CharacterScript[] suspectScriptArray = new P57_CharacterScript[5];
	/// <summary>
	/// Filled in OnStart from policemanObjectArray; entries 0 and 1 are addressed directly in the
	/// reset and submit animations.
	/// </summary>
	P57_CharacterScript[] policeScriptArray = new P57_CharacterScript[2];

	// result
	public string userAnswerString;

	public GameObject blackCoverSpriteObject;
	public GameObject airshipSpriteObject;
	public GameObject leftDoorSpriteObject;
	public GameObject rightDoorSpriteObject;

	[Header("Answer objects")]
	public CorrectAnswerDisplay answerDisplayScript;
	public GameObject answerGridParent;
	public GameObject answerSuspectGraphParent2;
	public GameObject answerSuspectGraphParent3;
	public GameObject answerSuspectGraphParent4;
	public GameObject answerSuspectGraphParent5;
	/// <summary>
	/// Cells of the answer-display grid, collected in OnStart from children tagged "One"; their
	/// coordinates come from the scene, not from SetUpGridObjects.
	/// </summary>
	public List<GameObject> answerGridObjectList = new List<GameObject>();

	/// <summary>
	/// Answer-panel copies of the suspect buttons, set up with the same coordinates and the same
	/// "?" marks as the play buttons.
	/// </summary>
	public P25_ButtonScript_302[] answerSuspect2ButtonScriptArray = new P25_ButtonScript_302[2];
	public P25_ButtonScript_302[] answerSuspect3ButtonScriptArray = new P25_ButtonScript_302[3];
	public P25_ButtonScript_302[] answerSuspect4ButtonScriptArray = new P25_ButtonScript_302[4];
	public P25_ButtonScript_302[] answerSuspect5ButtonScriptArray = new P25_ButtonScript_302[5];

	/// <summary>
	/// Markers on the answer grid placed at each suspect's true cell; SetUpQuestionDetail activates
	/// the first totalAnswerAmount of them.
	/// </summary>
	public GameObject[] answerAimingObjectArray = new GameObject[5];

	/// <summary>
	/// Per-suspect grading result from OnAnswerSubmitted; read again to choose each suspect's
	/// walk-out animation.
	/// </summary>
	bool[] isAimCorrectArray = new bool[5];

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
	VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

	string localizedFromString;

	/// <summary>
	/// Stores the whole payload, then in adaptive mode hands it to the adaptive manager and reports
	/// how many questions each difficulty holds. For example, buckets labelled "1" and "2" holding
	/// 10 and 8 questions give the map {1:10, 2:8}. A non-numeric label makes int.Parse throw and a
	/// repeated label makes Dictionary.Add throw, so each bucket needs a distinct integer label.
	/// </summary>
	protected override void DeserializeObjectFromJson(string jsonString)
	{
		// Replaces any earlier payload; the normal-mode list and the adaptive buckets both come
		// from this one object.
		this.questionData = JsonConvert.DeserializeObject<JsonResponse_P302>(jsonString);

		if (GameSetting.IsAdaptiveLearningMode())
		{
			// Initialize AL for online first
			if (AdaptiveLearningManager.Instance.GetIsOnline())
			{
				// Online setup runs before the counts are registered and receives the payload
				// together with the base game time.
				AdaptiveLearningManager.Instance.SetUpForOnline(this, this.questionData.data, base.totalGameTime);
			}

			// Set up AL
			Dictionary<int, int> newQuestionsCount = new Dictionary<int, int>();

			int dataCount = this.questionData.data.all_questions.Count;
			for (int i = 0; i < dataCount; i++)
			{
				newQuestionsCount.Add(int.Parse(questionData.data.all_questions[i].difficulty),
									questionData.data.all_questions[i].questions.Count);
			}
			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(newQuestionsCount);
		}
	}

	/// <summary>
	/// Linear search for the bucket whose difficulty text equals the argument exactly. It returns
	/// that bucket's list itself, or null when none matches.
	/// </summary>
	List<ResponseQuestion_P302> GetQuestions(string difficulty)
	{
		int dataCount = this.questionData.data.all_questions.Count;
		for (int i = 0; i < dataCount; i++)
		{
			if (questionData.data.all_questions[i].difficulty == difficulty)
			{
				return questionData.data.all_questions[i].questions;
			}
		}

		return null;
	}

	/// <summary>
	/// Lets the base class reach the deserialized data without knowing the P302 types.
	/// </summary>
	protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
	{
		return this.questionData.data;
	}

	/// <summary>
	/// Picks the source list. The tutorial and dummy mode use dummyQuestionList at the base
	/// question index, and normal mode uses data.questions at that index. Adaptive mode uses the
	/// bucket for the manager's current difficulty at the manager's own question index. The last
	/// return covers a live game in neither mode. An index past the end of the chosen list throws,
	/// and in adaptive mode a difficulty with no bucket leaves currentQuestions null, so the
	/// indexing there throws too.
	/// </summary>
	protected ResponseQuestion_P302 GetCurrentQuestion()
	{
		if (this.GetCurrentGameStatus() == GameStatus.TUTORIAL) //use hardcode data
		{
			return this.dummyQuestionList[this.GetCurrentQuestionIndex()];
		}
		else
		{
			if (!this.useDummyData)
			{
				if (GameSetting.IsNormalGameMode())
				{
					// Normal mode follows the base class's question counter directly.
					return this.questionData.data.questions[this.GetCurrentQuestionIndex()];
				}
				else if (GameSetting.IsAdaptiveLearningMode())
				{
					// The level is turned back into text to match the labels stored in
					// all_questions, so level 3 looks up "3".
					int currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
					List<P25_GameManager_302_AL.ResponseQuestion_P302> currentQuestions = GetQuestions(currentDifficulty.ToString());
					int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
					return currentQuestions[currentQuestionIndex];
				}
			}
			else
			{
				return this.dummyQuestionList[this.GetCurrentQuestionIndex()];
			}
		}

		return this.dummyQuestionList[this.GetCurrentQuestionIndex()];
	}

	/// <summary>
	/// One-time scene setup. The grid must be built here before any question, because
	/// ResetObjectsBeforeQuestion and every swipe look up cell positions in gridObjectList.
	/// </summary>
	protected override void OnStart()
	{
		this.numberStatementVO.Initialize();
		SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

		this.GetSoundManager().PlayBackgroundMusic(this.backgroundMusicClip);

		isInteractiveTutorial = false;
		isCorrect = false;

		// reset dummy questions
		this.ResetCurrentQuestionIndex();
		currentQuestionId = this.GetCurrentQuestionIndex();

		// Door, panel and airship start positions are saved so the coroutines can tween away from
		// them and back.
		initialLeftDoorPosition = leftDoorSpriteObject.transform.localPosition;
		initialRightDoorPosition = rightDoorSpriteObject.transform.localPosition;
		initialQuestionPanelPosition = questionPanel.transform.localPosition;
		initialAirshipPosition = airshipSpriteObject.transform.localPosition;

		gridCenterPosition = gridCenterPoint.transform.localPosition;
		// Bottom-left origin of the grid, half the grid's extent left of and below the center
		// point. The product and halving are integer math: totalGridX 7 and gridSize 75 give 525 /
		// 2 = 262, losing half a unit. Cell k is then placed at origin + (k + 1) * gridSize.
		float leftBottomX = gridCenterPosition.x - (totalGridX * gridSize / 2);
		float leftBottomY = gridCenterPosition.y - (totalGridY * gridSize / 2);

		leftBottomPosition = new Vector3(leftBottomX, leftBottomY, 0);

		localizedFromString = GameSetting.GetLocalizedString("from");

		Debug.Log("localizedFrom: " + localizedFromString);

		// Cells must exist before the indicators, since SetUpGridIndicatorObjects reads their
		// positions.
		SetUpGridObjects();
		SetUpGridIndicatorObjects();

		// set up scripts
		for (int i = 0; i < aimingObjectArray.Length; i++)
		{
			// The loop is bounded by aimingObjectArray, so suspectColorArray and
			// suspectObjectArray need at least as many entries. Marker i takes the same color the
			// setup methods give suspect button i.
			aimingObjectArray[i].GetComponent<UI2DSprite>().color = suspectColorArray[i];
			suspectScriptArray[i] = suspectObjectArray[i].GetComponent<P57_CharacterScript>();
		}

		for (int i = 0; i < policemanObjectArray.Length; i++)
		{
			policeScriptArray[i] = policemanObjectArray[i].GetComponent<P57_CharacterScript>();
		}

		ownQuestionIndex = 0;

		this.answerGridObjectList = new List<GameObject>();
		// Only children tagged "One" count as answer cells; other CoordinateGetSetScript children
		// are skipped.
		CoordinateGetSetScript[] answerGridCoordinateArray = answerGridParent.GetComponentsInChildren<CoordinateGetSetScript>();

		for (int i = 0; i < answerGridCoordinateArray.Length; i++)
		{
			if (answerGridCoordinateArray[i].gameObject.tag == "One")
			{
				answerGridObjectList.Add(answerGridCoordinateArray[i].gameObject);
			}
		}

		Debug.Log("total answer grid object: " + answerGridObjectList.Count);

		// set up for black cover
		blackCoverSpriteObject.transform.localScale = Vector3.one;
		// The scene starts covered; the intro coroutines shrink this cover away when a question
		// begins.
		blackCoverSpriteObject.SetActive(true);

		// Hides the submit button. With isAllSuspectsTapped still false it would hide the button
		// whatever the argument.
		OnOffButtons(false);

		// Dummy questions are built last, and before the tutorial's first InitializeQuestion can
		// read dummyQuestionList.
		this.GenerateDummyQuestions();
		Debug.Log("on start() now");
	}

	/// <summary>
	/// In adaptive mode the manager's initialize and replay events both run InitializeQuestion, so
	/// a replayed question goes through the same reset and setup as a new one.
	/// </summary>
	protected override void SetUpGame()
	{
		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.onQuestionInitialized   += this.InitializeQuestion;
			AdaptiveLearningManager.Instance.onQuestionReplayed      += this.InitializeQuestion;
		}
	}

	protected override void OnJsonDataDeserialized()
	{

	}

	/// <summary>
	/// Starting the game goes straight to the first question.
	/// </summary>
	protected override void OnGameStarted()
	{
		this.InitializeQuestion();
	}

	protected override void OnGameEnded()
	{
	}

	/// <summary>
	/// Resets every per-question object, then sets up and animates a tutorial or live question
	/// depending on status. In any other status only the reset happens, which leaves the scene
	/// covered and input disabled.
	/// </summary>
	protected override void InitializeQuestion()
	{
		Debug.Log("initialize question for state" + this.GetCurrentGameStatus().ToString());
		ResetObjectsBeforeQuestion();

			if (this.GetCurrentGameStatus() == GameStatus.TUTORIAL) //use hardcode data
			{
				this.SetUpDummyQuestion();
				StartCoroutine(this.RunAnimationOfInitializingTutorialQuestion());
			}
			else if (this.GetCurrentGameStatus() == GameStatus.GAME_STARTED)
			{
				this.SetUpRealQuestion();
				StartCoroutine(this.RunAnimationOfInitializingQuestion());
			}

		Debug.Log("finish initialize question");
	}

	/// <summary>
	/// The tutorial shares the live question path; InitializeQuestion sees TUTORIAL status and uses
	/// dummy data.
	/// </summary>
	protected override void ProceedToGameTutorial()
	{
		Debug.Log("proceed to game tutorial () now");
		InitializeQuestion();
	}

	protected override void ProceedToPlayingGame()
	{
		Debug.Log("proceed to play in game () now");
		this.StartGame();
	}

	/// <summary>
	/// Grades marker i against suspect button i of the set chosen by totalAnswerAmount, so each
	/// marker must sit on its own suspect's cell. Input and the hint are shut off first so the
	/// markers cannot move while grading and the outcome animation run.
	/// </summary>
	protected override void OnAnswerSubmitted()
	{
		// Hides the hint hand for the current difficulty and stops the idle countdown.
		this.gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), false);
		isButtonTScaleCountdowning = false;

		OnOffButtons(false);
		isAbleSwiping = false;

		// Starts true and is cleared by any single wrong marker, so the answer counts only when
		// every marker is right.
		isCorrect = true;
		for (int i = 0; i < totalAnswerAmount; i++)
		{
			CoordinateGetSetScript currentAimCoordinateClass = aimingObjectArray[i].GetComponent<CoordinateGetSetScript>();

			switch (totalAnswerAmount)
			{
				case 2: isAimCorrectArray[i] = suspect2ButtonScriptArray[i].CheckAnswer(currentAimCoordinateClass.ReturnX(), currentAimCoordinateClass.ReturnY()); break;
				case 3: isAimCorrectArray[i] = suspect3ButtonScriptArray[i].CheckAnswer(currentAimCoordinateClass.ReturnX(), currentAimCoordinateClass.ReturnY()); break;
				case 4: isAimCorrectArray[i] = suspect4ButtonScriptArray[i].CheckAnswer(currentAimCoordinateClass.ReturnX(), currentAimCoordinateClass.ReturnY()); break;
				case 5: isAimCorrectArray[i] = suspect5ButtonScriptArray[i].CheckAnswer(currentAimCoordinateClass.ReturnX(), currentAimCoordinateClass.ReturnY()); break;
			}

			SetUpResultAimSprite(isAimCorrectArray[i], i);

			if (!isAimCorrectArray[i]) { isCorrect = false; }

			// Builds the stored answer. With markers on (2,3) and (5,3) it becomes "(2, 3), (5,
			// 3), " including the trailing comma and space.
			userAnswerString += "(" + currentAimCoordinateClass.ReturnX().ToString()
								+ ", " + currentAimCoordinateClass.ReturnY().ToString() + "), ";
		}

		Debug.Log("userAnswerString: " + userAnswerString);

		// In other statuses the answer is graded and logged but nothing further plays.
		if (this.GetCurrentGameStatus() == GameStatus.GAME_STARTED)
		{
			RunSubmittingAnswer();
		}
		else if (this.GetCurrentGameStatus() == GameStatus.TUTORIAL)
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
	/// The next question reuses the full initialization path.
	/// </summary>
	protected override void RunNextQuestionAnimation()
	{
		Debug.Log("run next question animation");
		InitializeQuestion();
	}

	/// <summary>
	/// Five fixed tutorial questions with 2, 3, 4, 4 and 5 filled options. SetUpQuestionDetail
	/// picks the layout from the player's difficulty, not from these difficulty fields. The entry
	/// at the current index must therefore fill at least as many options as that difficulty parses:
	/// difficulty 1 reads two, 2 and 3 read three, 4 reads four, and 5 reads four or five depending
	/// on whether option 5 is empty.
	/// </summary>
	protected override void GenerateDummyQuestions()
	{
		dummyQuestionList = new List<P25_GameManager_302_AL.ResponseQuestion_P302>();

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
		dummyQuestion5.question_option_5 = "4,3";
		dummyQuestion5.difficulty = "5";

		dummyQuestionList.Add(dummyQuestion1);
		dummyQuestionList.Add(dummyQuestion2);
		dummyQuestionList.Add(dummyQuestion3);
		dummyQuestionList.Add(dummyQuestion4);
		dummyQuestionList.Add(dummyQuestion5);
	}

	/// <summary>
	/// Turns a press and release of the first touch or the left mouse button into one swipe, and
	/// runs the idle countdown that starts the button-bounce hint. Everything here is skipped while
	/// isAbleSwiping is false.
	/// </summary>
	private void Update()
	{
		if (isAbleSwiping)
		{
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// Only the first touch is tracked; further fingers are ignored.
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
						// Movement is not tracked; only the start and end positions matter.
						case TouchPhase.Moved:
							break;
						case TouchPhase.Canceled:
							isTouchingScreen = false;
							break;
						case TouchPhase.Ended:
							float touchTime = Time.time - touchStartTime;
							float touchDist = (touch.position - initialTouchPosition).magnitude;

							// isTouchingScreen rejects an end with no matching begin, such as one
							// after a cancel. A 200 pixel flick in 0.3s passes; the same distance
							// over 0.8s, or a 30 pixel flick, does not.
							if (isTouchingScreen && touchTime < maxSwipeTime && touchDist > minSwipeDist)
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

			else if (Application.platform == RuntimePlatform.WindowsPlayer ||
					 Application.platform == RuntimePlatform.WindowsEditor ||
					 Application.platform == RuntimePlatform.OSXEditor ||
					 Application.platform == RuntimePlatform.OSXPlayer)
			{
				if (Input.GetMouseButtonDown(0))
				{
					initialTouchPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

					touchStartTime = Time.time;
					isTouchingScreen = true;
				}

				if (Input.GetMouseButtonUp(0))
				{
					float touchTime = Time.time - touchStartTime;
					Vector2 touchEndPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
					float touchDist = (touchEndPosition - initialTouchPosition).magnitude;

					if (isTouchingScreen && touchTime < maxSwipeTime && touchDist > minSwipeDist)
					{
						Vector2 touchDirection = touchEndPosition - initialTouchPosition;
						Vector2 directionType = Vector2.zero;

						CheckSwipeDirection(touchDirection, directionType);
					}

					isTouchingScreen = false;
				}
			}

			// The hint timer only advances while swiping is enabled, so it pauses during move
			// animations and after submission.
			if (isButtonTScaleCountdowning)
			{
				buttonCountdown -= Time.deltaTime;
				if (buttonCountdown <= 0)
				{
					isButtonTScaleCountdowning = false;
					// Stops the countdown before the bounce; StartButtonBouncingAnimation restarts
					// it when its cycle ends.
					StartCoroutine(StartButtonBouncingAnimation());
				}
			}
		}
	}

	/// <summary>
	/// Called from the submit button; grading happens directly in OnAnswerSubmitted.
	/// </summary>
	public void OnClickSubmitButton()
	{
		Debug.Log("pressing submit button");
		OnAnswerSubmitted();
	}

	/// <summary>
	/// Selects which marker the following swipes move. Every button of the active set is
	/// deactivated and the pulse is stopped on all five markers; only the chosen marker then
	/// pulses. in_index must be below the length of aimingObjectArray.
	/// </summary>
	public void OnClickSuspectButton(int in_index)
	{
		currentAimingIndex = in_index;

		for (int i = 0; i < totalAnswerAmount; i++)
		{
			switch (totalAnswerAmount)
			{
				case 2: suspect2ButtonScriptArray[i].OnOffActivate(false); break;
				case 3: suspect3ButtonScriptArray[i].OnOffActivate(false); break;
				case 4: suspect4ButtonScriptArray[i].OnOffActivate(false); break;
				case 5: suspect5ButtonScriptArray[i].OnOffActivate(false); break;
			}
		}

		for (int i = 0; i < aimingObjectArray.Length; i++)
		{
			aimingObjectArray[i].GetComponent<TweenScale>().enabled = false;
			aimingObjectArray[i].transform.localScale = new Vector3(1, 1, 1);
		}

		aimingObjectArray[in_index].GetComponent<TweenScale>().enabled = true;
		sfxAudioSource.PlayOneShot(targetingAudio);
	}

	/// <summary>
	/// Each call adds one, so the count reflects calls made, not distinct suspects. Once it reaches
	/// totalAnswerAmount the flag stays set until the next question's reset.
	/// </summary>
	public void OnClickNewSuspectButton()
	{
		Debug.Log("clicked new suspect button");
		tappedSuspectAmount++;

		if (!isAllSuspectsTapped && tappedSuspectAmount == totalAnswerAmount)
		{
			isAllSuspectsTapped = true;
		}
	}

	/// <summary>
	/// Moves the selected marker one column left, stopping at column 1, and does nothing while no
	/// marker is selected (index -1 after the reset). The label, the stored coordinate and the
	/// tween target all use the new column, so grading reads exactly what the label shows.
	/// </summary>
	public void SwipingToLeft()
	{
		if (currentAimingIndex < 0)
		{
			Debug.Log("invalid index: " + currentAimingIndex);
		}
		else
		{
			CoordinateGetSetScript currentAimCoordinateClass =
				aimingObjectArray[currentAimingIndex].GetComponent<CoordinateGetSetScript>();

			if (currentAimCoordinateClass.currentX <= 1)
			{
				Debug.Log("cannot swipe left already");
			}
			else
			{
				int newX = currentAimCoordinateClass.currentX - 1;
				int y = currentAimCoordinateClass.currentY;

				Vector3 targetPosition = ReturnGridObjectPosition(newX, y);

				StartCoroutine(StartSwipingAimAnimation(aimingObjectArray[currentAimingIndex], targetPosition));
				aimLabelClassArray[currentAimingIndex].text =
					"(" + newX.ToString() + "," + y.ToString() + ")";

				// The coordinate is stored while the tween is still running, so the value used for
				// grading never lags the animation.
				currentAimCoordinateClass.SetCurrentCoordinate(newX, y);
				sfxAudioSource.PlayOneShot(swipingAudio);
			}
		}
	}

	/// <summary>
	/// Mirror of SwipingToLeft, stopping at column totalGridX.
	/// </summary>
	public void SwipingToRight()
	{
		if (currentAimingIndex < 0)
		{
			Debug.Log("invalid index: " + currentAimingIndex);
		}
		else
		{
			CoordinateGetSetScript currentAimCoordinateClass =
				aimingObjectArray[currentAimingIndex].GetComponent<CoordinateGetSetScript>();

			if (currentAimCoordinateClass.currentX >= totalGridX)
			{
				Debug.Log("cannot swipe right already");
			}
			else
			{
				int newX = currentAimCoordinateClass.currentX + 1;
				int y = currentAimCoordinateClass.currentY;

				Vector3 targetPosition = ReturnGridObjectPosition(newX, y);

				StartCoroutine(StartSwipingAimAnimation(aimingObjectArray[currentAimingIndex], targetPosition));
				aimLabelClassArray[currentAimingIndex].text =
					"(" + newX.ToString() + "," + y.ToString() + ")";

				currentAimCoordinateClass.SetCurrentCoordinate(newX, y);
				sfxAudioSource.PlayOneShot(swipingAudio);
			}
		}
	}

	/// <summary>
	/// Moves one row up. Rows grow upward from 1 at the bottom, and the move stops at totalGridY.
	/// </summary>
	public void SwipingToUp()
	{
		if (currentAimingIndex < 0)
		{
			Debug.Log("invalid index: " + currentAimingIndex);
		}
		else
		{
			CoordinateGetSetScript currentAimCoordinateClass =
				aimingObjectArray[currentAimingIndex].GetComponent<CoordinateGetSetScript>();

			if (currentAimCoordinateClass.currentY >= totalGridY)
			{
				Debug.Log("cannot swipe up already");
			}
			else
			{
				int x = currentAimCoordinateClass.currentX;
				int newY = currentAimCoordinateClass.currentY + 1;

				Vector3 targetPosition = ReturnGridObjectPosition(x, newY);

				StartCoroutine(StartSwipingAimAnimation(aimingObjectArray[currentAimingIndex], targetPosition));
				aimLabelClassArray[currentAimingIndex].text =
					"(" + x.ToString() + "," + newY.ToString() + ")";

				currentAimCoordinateClass.SetCurrentCoordinate(x, newY);
				sfxAudioSource.PlayOneShot(swipingAudio);
			}
		}
	}

	/// <summary>
	/// Moves one row down, stopping at row 1.
	/// </summary>
	public void SwipingToDown()
	{
		if (currentAimingIndex < 0)
		{
			Debug.Log("invalid index: " + currentAimingIndex);
		}
		else
		{
			CoordinateGetSetScript currentAimCoordinateClass =
				aimingObjectArray[currentAimingIndex].GetComponent<CoordinateGetSetScript>();

			if (currentAimCoordinateClass.currentY <= 1)
			{
				Debug.Log("cannot swipe down already");
			}
			else
			{
				int x = currentAimCoordinateClass.currentX;
				int newY = currentAimCoordinateClass.currentY - 1;

				Vector3 targetPosition = ReturnGridObjectPosition(x, newY);

				StartCoroutine(StartSwipingAimAnimation(aimingObjectArray[currentAimingIndex], targetPosition));
				aimLabelClassArray[currentAimingIndex].text =
					"(" + x.ToString() + "," + newY.ToString() + ")";

				currentAimCoordinateClass.SetCurrentCoordinate(x, newY);
				sfxAudioSource.PlayOneShot(swipingAudio);
			}
		}
	}

	public void OnClickResetButton()
	{
		Debug.Log("pressing reset button");
		ResetQuestion();
	}

	/// <summary>
	/// direction of swiping's 0, 1 or 2 element is 0 or signed value 1
	/// </summary>
	/// <param name="in_touchDirection"></param>
	/// <param name="in_directionType"></param>
	private void CheckSwipeDirection(Vector2 in_touchDirection, Vector2 in_directionType)
	{
		// check x or y
		if (Mathf.Abs(in_touchDirection.x) > Mathf.Abs(in_touchDirection.y))
		{
			// The larger component decides the axis. A drag of (120, -80) goes right and (60, -90)
			// goes down, while an exact tie such as (70, 70) is treated as vertical.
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
	/// Marks the question as dummy data so GetCurrentQuestion reads dummyQuestionList, then builds
	/// the layout.
	/// </summary>
	private void SetUpDummyQuestion()
	{
		this.useDummyData = true;
		this.currentQuestionClass = GetCurrentQuestion();
		this.SetUpQuestionDetail();
	}

	/// <summary>
	/// Clears the dummy flag so GetCurrentQuestion uses the live source for the current mode.
	/// </summary>
	private void SetUpRealQuestion()
	{
		this.useDummyData = false;
		this.currentQuestionClass = GetCurrentQuestion();
		this.SetUpQuestionDetail();
	}

	/// <summary>
	/// Dispatches on the player's current difficulty formatted as text. A value outside 1 to 5
	/// matches no case and leaves totalAnswerAmount at 0 from the reset, so no suspects, markers or
	/// answer markers appear.
	/// </summary>
	private void SetUpQuestionDetail()
	{
		Debug.Log("set up question detail");

		// set up by difficulty

		switch (ReturnCurrentDifficulty().ToString())
		{
			case "1": SetUpDifficulty1(); break;
			case "2": SetUpDifficulty2(); break;
			case "3": SetUpDifficulty3(); break;
			case "4": SetUpDifficulty4(); break;
			case "5": SetUpDifficulty5(); break;
		}

		// Runs after the difficulty method because it needs the totalAnswerAmount that method
		// sets.
		for (int i = 0; i < totalAnswerAmount; i++)
		{
			answerAimingObjectArray[i].SetActive(true);
		}
	}

	/// <summary>
	/// Removes only space characters, rewriting each element in place. The cleaned strings are also
	/// the text passed to the buttons, so "2, 3" is shown as 2 and 3 without a leading space.
	/// </summary>
	private void RemoveBlankSpace(string[] in_stringArray)
	{
		for (int i = 0; i < in_stringArray.Length; i++)
		{
			in_stringArray[i] = in_stringArray[i].Replace(" ", string.Empty);
		}
	}

	/// <summary>
	/// Two suspects with both coordinates shown. Each option is split on the comma, so "5, 3" gives
	/// "5" and "3" after cleaning. The text goes to the button and the parsed ints place the answer
	/// object on the play grid and the answer marker on the answer grid. An option with no comma
	/// leaves index 1 out of range, and non-numeric text makes int.Parse throw.
	/// </summary>
	private void SetUpDifficulty1()
	{
		string[] suspect1CoordinateArray = currentQuestionClass.question_option_1.Split(',');
		string[] suspect2CoordinateArray = currentQuestionClass.question_option_2.Split(',');

		RemoveBlankSpace(suspect1CoordinateArray);
		RemoveBlankSpace(suspect2CoordinateArray);

		int suspect1X = int.Parse(suspect1CoordinateArray[0]);
		int suspect1Y = int.Parse(suspect1CoordinateArray[1]);

		int suspect2X = int.Parse(suspect2CoordinateArray[0]);
		int suspect2Y = int.Parse(suspect2CoordinateArray[1]);

		// The two-suspect button set is enabled here; ResetObjectsBeforeQuestion disabled all four
		// sets beforehand.
		suspectGraphParent2.SetActive(true);
		suspect2ButtonScriptArray[0].SetUpButton(suspect1CoordinateArray[0], suspect1CoordinateArray[1],
			suspect1X, suspect1Y, suspectColorArray[0], 0);
		suspect2ButtonScriptArray[1].SetUpButton(suspect2CoordinateArray[0], suspect2CoordinateArray[1],
			suspect2X, suspect2Y, suspectColorArray[1], 1);

		answerObjectArray[0].transform.localPosition = ReturnGridObjectPosition(suspect1X, suspect1Y);
		answerObjectArray[1].transform.localPosition = ReturnGridObjectPosition(suspect2X, suspect2Y);

		answerSuspectGraphParent2.SetActive(true);
		answerSuspect2ButtonScriptArray[0].SetUpAnswerButton(suspect1CoordinateArray[0], suspect1CoordinateArray[1],
			suspect1X, suspect1Y, suspectColorArray[0], 0);
		answerSuspect2ButtonScriptArray[1].SetUpAnswerButton(suspect2CoordinateArray[0], suspect2CoordinateArray[1],
			suspect2X, suspect2Y, suspectColorArray[1], 1);

		answerAimingObjectArray[0].transform.localPosition = ReturnAnswerGridObjectPosition(suspect1X, suspect1Y);
		answerAimingObjectArray[1].transform.localPosition = ReturnAnswerGridObjectPosition(suspect2X, suspect2Y);

		// Set last; grading, the intro loops and the bounce hint all read it afterwards.
		totalAnswerAmount = 2;

		Debug.Log("done set up difficulty 1: " + currentQuestionClass.question_option_1 +
					"; 2: " + currentQuestionClass.question_option_2);
	}

	/// <summary>
	/// Three suspects with all coordinates shown; parsing and placement are the same as difficulty
	/// 1, using the three-button set.
	/// </summary>
	private void SetUpDifficulty2()
	{
		string[] suspect1CoordinateArray = currentQuestionClass.question_option_1.Split(',');
		string[] suspect2CoordinateArray = currentQuestionClass.question_option_2.Split(',');
		string[] suspect3CoordinateArray = currentQuestionClass.question_option_3.Split(',');

		RemoveBlankSpace(suspect1CoordinateArray);
		RemoveBlankSpace(suspect2CoordinateArray);
		RemoveBlankSpace(suspect3CoordinateArray);

		int suspect1X = int.Parse(suspect1CoordinateArray[0]);
		int suspect1Y = int.Parse(suspect1CoordinateArray[1]);
		int suspect2X = int.Parse(suspect2CoordinateArray[0]);
		int suspect2Y = int.Parse(suspect2CoordinateArray[1]);
		int suspect3X = int.Parse(suspect3CoordinateArray[0]);
		int suspect3Y = int.Parse(suspect3CoordinateArray[1]);

		suspectGraphParent3.SetActive(true);
		suspect3ButtonScriptArray[0].SetUpButton(suspect1CoordinateArray[0], suspect1CoordinateArray[1],
			suspect1X, suspect1Y, suspectColorArray[0], 0);
		suspect3ButtonScriptArray[1].SetUpButton(suspect2CoordinateArray[0], suspect2CoordinateArray[1],
			suspect2X, suspect2Y, suspectColorArray[1], 1);
		suspect3ButtonScriptArray[2].SetUpButton(suspect3CoordinateArray[0], suspect3CoordinateArray[1],
			suspect3X, suspect3Y, suspectColorArray[2], 2);

		answerObjectArray[0].transform.localPosition = ReturnGridObjectPosition(suspect1X, suspect1Y);
		answerObjectArray[1].transform.localPosition = ReturnGridObjectPosition(suspect2X, suspect2Y);
		answerObjectArray[2].transform.localPosition = ReturnGridObjectPosition(suspect3X, suspect3Y);

		answerSuspectGraphParent3.SetActive(true);
		answerSuspect3ButtonScriptArray[0].SetUpAnswerButton(suspect1CoordinateArray[0], suspect1CoordinateArray[1],
			suspect1X, suspect1Y, suspectColorArray[0], 0);
		answerSuspect3ButtonScriptArray[1].SetUpAnswerButton(suspect2CoordinateArray[0], suspect2CoordinateArray[1],
			suspect2X, suspect2Y, suspectColorArray[1], 1);
		answerSuspect3ButtonScriptArray[2].SetUpAnswerButton(suspect3CoordinateArray[0], suspect3CoordinateArray[1],
			suspect3X, suspect3Y, suspectColorArray[2], 2);

		answerAimingObjectArray[0].transform.localPosition = ReturnAnswerGridObjectPosition(suspect1X, suspect1Y);
		answerAimingObjectArray[1].transform.localPosition = ReturnAnswerGridObjectPosition(suspect2X, suspect2Y);
		answerAimingObjectArray[2].transform.localPosition = ReturnAnswerGridObjectPosition(suspect3X, suspect3Y);

		totalAnswerAmount = 3;

		Debug.Log("done set up difficulty 2: " + currentQuestionClass.question_option_1
					+ "; 2: " + currentQuestionClass.question_option_2 + "; 3: " + currentQuestionClass.question_option_3);
	}

	/// <summary>
	/// Three suspects, with one x value shown as "?" on both the play and answer panels. Range(0,
	/// 3) on ints excludes the upper bound, so it picks suspect 0, 1 or 2.
	/// </summary>
	private void SetUpDifficulty3()
	{
		int hiddenCoordinateIndex = UnityEngine.Random.Range(0, 3);

		string[] suspect1CoordinateArray = currentQuestionClass.question_option_1.Split(',');
		string[] suspect2CoordinateArray = currentQuestionClass.question_option_2.Split(',');
		string[] suspect3CoordinateArray = currentQuestionClass.question_option_3.Split(',');

		RemoveBlankSpace(suspect1CoordinateArray);
		RemoveBlankSpace(suspect2CoordinateArray);
		RemoveBlankSpace(suspect3CoordinateArray);

		int suspect1X = int.Parse(suspect1CoordinateArray[0]);
		int suspect1Y = int.Parse(suspect1CoordinateArray[1]);
		int suspect2X = int.Parse(suspect2CoordinateArray[0]);
		int suspect2Y = int.Parse(suspect2CoordinateArray[1]);
		int suspect3X = int.Parse(suspect3CoordinateArray[0]);
		int suspect3Y = int.Parse(suspect3CoordinateArray[1]);

		suspectGraphParent3.SetActive(true);
		suspect3ButtonScriptArray[0].SetUpButton(suspect1CoordinateArray[0], suspect1CoordinateArray[1],
			suspect1X, suspect1Y, suspectColorArray[0], 0);
		suspect3ButtonScriptArray[1].SetUpButton(suspect2CoordinateArray[0], suspect2CoordinateArray[1],
			suspect2X, suspect2Y, suspectColorArray[1], 1);
		suspect3ButtonScriptArray[2].SetUpButton(suspect3CoordinateArray[0], suspect3CoordinateArray[1],
			suspect3X, suspect3Y, suspectColorArray[2], 2);

		// Called after SetUpButton for the same button, so the "?" is the last value set for its x
		// display.
		suspect3ButtonScriptArray[hiddenCoordinateIndex].SetUpButtonDisplayX("?");

		answerObjectArray[0].transform.localPosition = ReturnGridObjectPosition(suspect1X, suspect1Y);
		answerObjectArray[1].transform.localPosition = ReturnGridObjectPosition(suspect2X, suspect2Y);
		answerObjectArray[2].transform.localPosition = ReturnGridObjectPosition(suspect3X, suspect3Y);

		answerSuspectGraphParent3.SetActive(true);
		answerSuspect3ButtonScriptArray[0].SetUpAnswerButton(suspect1CoordinateArray[0], suspect1CoordinateArray[1],
			suspect1X, suspect1Y, suspectColorArray[0], 0);
		answerSuspect3ButtonScriptArray[1].SetUpAnswerButton(suspect2CoordinateArray[0], suspect2CoordinateArray[1],
			suspect2X, suspect2Y, suspectColorArray[1], 1);
		answerSuspect3ButtonScriptArray[2].SetUpAnswerButton(suspect3CoordinateArray[0], suspect3CoordinateArray[1],
			suspect3X, suspect3Y, suspectColorArray[2], 2);

		answerSuspect3ButtonScriptArray[hiddenCoordinateIndex].SetUpButtonDisplayX("?");

		answerAimingObjectArray[0].transform.localPosition = ReturnAnswerGridObjectPosition(suspect1X, suspect1Y);
		answerAimingObjectArray[1].transform.localPosition = ReturnAnswerGridObjectPosition(suspect2X, suspect2Y);
		answerAimingObjectArray[2].transform.localPosition = ReturnAnswerGridObjectPosition(suspect3X, suspect3Y);

		totalAnswerAmount = 3;

		Debug.Log("done set up difficulty 3: " + currentQuestionClass.question_option_1
					+ "; 2: " + currentQuestionClass.question_option_2 + "; 3: " + currentQuestionClass.question_option_3);
	}

	/// <summary>
	/// Four suspects, with one x and one y hidden. The two indices are drawn independently from 0
	/// to 3, so they can land on the same suspect, which then shows "?" for both values, or on two
	/// different suspects.
	/// </summary>
	private void SetUpDifficulty4()
	{
		int hiddenCoordinateIndex = UnityEngine.Random.Range(0, 4);
		int hiddenCoordinateIndex2 = UnityEngine.Random.Range(0, 4);

		string[] suspect1CoordinateArray = currentQuestionClass.question_option_1.Split(',');
		string[] suspect2CoordinateArray = currentQuestionClass.question_option_2.Split(',');
		string[] suspect3CoordinateArray = currentQuestionClass.question_option_3.Split(',');
		string[] suspect4CoordinateArray = currentQuestionClass.question_option_4.Split(',');

		RemoveBlankSpace(suspect1CoordinateArray);
		RemoveBlankSpace(suspect2CoordinateArray);
		RemoveBlankSpace(suspect3CoordinateArray);
		RemoveBlankSpace(suspect4CoordinateArray);

		int suspect1X = int.Parse(suspect1CoordinateArray[0]);
		int suspect1Y = int.Parse(suspect1CoordinateArray[1]);
		int suspect2X = int.Parse(suspect2CoordinateArray[0]);
		int suspect2Y = int.Parse(suspect2CoordinateArray[1]);
		int suspect3X = int.Parse(suspect3CoordinateArray[0]);
		int suspect3Y = int.Parse(suspect3CoordinateArray[1]);
		int suspect4X = int.Parse(suspect4CoordinateArray[0]);
		int suspect4Y = int.Parse(suspect4CoordinateArray[1]);

		suspectGraphParent4.SetActive(true);
		suspect4ButtonScriptArray[0].SetUpButton(suspect1CoordinateArray[0], suspect1CoordinateArray[1],
			suspect1X, suspect1Y, suspectColorArray[0], 0);
		suspect4ButtonScriptArray[1].SetUpButton(suspect2CoordinateArray[0], suspect2CoordinateArray[1],
			suspect2X, suspect2Y, suspectColorArray[1], 1);
		suspect4ButtonScriptArray[2].SetUpButton(suspect3CoordinateArray[0], suspect3CoordinateArray[1],
			suspect3X, suspect3Y, suspectColorArray[2], 2);
		suspect4ButtonScriptArray[3].SetUpButton(suspect4CoordinateArray[0], suspect4CoordinateArray[1],
			suspect4X, suspect4Y, suspectColorArray[3], 3);

		suspect4ButtonScriptArray[hiddenCoordinateIndex].SetUpButtonDisplayX("?");
		suspect4ButtonScriptArray[hiddenCoordinateIndex2].SetUpButtonDisplayY("?");

		answerObjectArray[0].transform.localPosition = ReturnGridObjectPosition(suspect1X, suspect1Y);
		answerObjectArray[1].transform.localPosition = ReturnGridObjectPosition(suspect2X, suspect2Y);
		answerObjectArray[2].transform.localPosition = ReturnGridObjectPosition(suspect3X, suspect3Y);
		answerObjectArray[3].transform.localPosition = ReturnGridObjectPosition(suspect4X, suspect4Y);

		answerSuspectGraphParent4.SetActive(true);
		answerSuspect4ButtonScriptArray[0].SetUpAnswerButton(suspect1CoordinateArray[0], suspect1CoordinateArray[1],
			suspect1X, suspect1Y, suspectColorArray[0], 0);
		answerSuspect4ButtonScriptArray[1].SetUpAnswerButton(suspect2CoordinateArray[0], suspect2CoordinateArray[1],
			suspect2X, suspect2Y, suspectColorArray[1], 1);
		answerSuspect4ButtonScriptArray[2].SetUpAnswerButton(suspect3CoordinateArray[0], suspect3CoordinateArray[1],
			suspect3X, suspect3Y, suspectColorArray[2], 2);
		answerSuspect4ButtonScriptArray[3].SetUpAnswerButton(suspect4CoordinateArray[0], suspect4CoordinateArray[1],
			suspect4X, suspect4Y, suspectColorArray[3], 3);

		answerSuspect4ButtonScriptArray[hiddenCoordinateIndex].SetUpButtonDisplayX("?");
		answerSuspect4ButtonScriptArray[hiddenCoordinateIndex2].SetUpButtonDisplayY("?");

		answerAimingObjectArray[0].transform.localPosition = ReturnAnswerGridObjectPosition(suspect1X, suspect1Y);
		answerAimingObjectArray[1].transform.localPosition = ReturnAnswerGridObjectPosition(suspect2X, suspect2Y);
		answerAimingObjectArray[2].transform.localPosition = ReturnAnswerGridObjectPosition(suspect3X, suspect3Y);
		answerAimingObjectArray[3].transform.localPosition = ReturnAnswerGridObjectPosition(suspect4X, suspect4Y);

		totalAnswerAmount = 4;

		Debug.Log("done set up difficulty 2: " + currentQuestionClass.question_option_1
		   + "; 2: " + currentQuestionClass.question_option_2 + "; 3: " + currentQuestionClass.question_option_3
		   + "; 4: " + currentQuestionClass.question_option_4);
	}

	/// <summary>
	/// Branches on whether option 5 is exactly string.Empty. If it is, four suspects use the
	/// four-button set; otherwise five use the five-button set, so a null option 5 takes the
	/// five-suspect branch. In both branches one x and one y are hidden among suspects 0 and 1, and
	/// another x and y among the later suspects, so up to four values show "?".
	/// </summary>
	private void SetUpDifficulty5()
	{
		if (currentQuestionClass.question_option_5 == string.Empty)
		{
			int hiddenCoordinateIndexX1 = UnityEngine.Random.Range(0, 2);
			int hiddenCoordinateIndexY1 = UnityEngine.Random.Range(0, 2);
			// Range(2, 4) yields 2 or 3, keeping this pair within the four suspects.
			int hiddenCoordinateIndexX2 = UnityEngine.Random.Range(2, 4);
			int hiddenCoordinateIndexY2 = UnityEngine.Random.Range(2, 4);

			string[] suspect1CoordinateArray = currentQuestionClass.question_option_1.Split(',');
			string[] suspect2CoordinateArray = currentQuestionClass.question_option_2.Split(',');
			string[] suspect3CoordinateArray = currentQuestionClass.question_option_3.Split(',');
			string[] suspect4CoordinateArray = currentQuestionClass.question_option_4.Split(',');

			RemoveBlankSpace(suspect1CoordinateArray);
			RemoveBlankSpace(suspect2CoordinateArray);
			RemoveBlankSpace(suspect3CoordinateArray);
			RemoveBlankSpace(suspect4CoordinateArray);

			int suspect1X = int.Parse(suspect1CoordinateArray[0]);
			int suspect1Y = int.Parse(suspect1CoordinateArray[1]);
			int suspect2X = int.Parse(suspect2CoordinateArray[0]);
			int suspect2Y = int.Parse(suspect2CoordinateArray[1]);
			int suspect3X = int.Parse(suspect3CoordinateArray[0]);
			int suspect3Y = int.Parse(suspect3CoordinateArray[1]);
			int suspect4X = int.Parse(suspect4CoordinateArray[0]);
			int suspect4Y = int.Parse(suspect4CoordinateArray[1]);

			suspectGraphParent4.SetActive(true);
			suspect4ButtonScriptArray[0].SetUpButton(suspect1CoordinateArray[0], suspect1CoordinateArray[1],
				suspect1X, suspect1Y, suspectColorArray[0], 0);
			suspect4ButtonScriptArray[1].SetUpButton(suspect2CoordinateArray[0], suspect2CoordinateArray[1],
				suspect2X, suspect2Y, suspectColorArray[1], 1);
			suspect4ButtonScriptArray[2].SetUpButton(suspect3CoordinateArray[0], suspect3CoordinateArray[1],
				suspect3X, suspect3Y, suspectColorArray[2], 2);
			suspect4ButtonScriptArray[3].SetUpButton(suspect4CoordinateArray[0], suspect4CoordinateArray[1],
				suspect4X, suspect4Y, suspectColorArray[3], 3);

			suspect4ButtonScriptArray[hiddenCoordinateIndexX1].SetUpButtonDisplayX("?");
			suspect4ButtonScriptArray[hiddenCoordinateIndexY1].SetUpButtonDisplayY("?");
			suspect4ButtonScriptArray[hiddenCoordinateIndexX2].SetUpButtonDisplayX("?");
			suspect4ButtonScriptArray[hiddenCoordinateIndexY2].SetUpButtonDisplayY("?");

			answerObjectArray[0].transform.localPosition = ReturnGridObjectPosition(suspect1X, suspect1Y);
			answerObjectArray[1].transform.localPosition = ReturnGridObjectPosition(suspect2X, suspect2Y);
			answerObjectArray[2].transform.localPosition = ReturnGridObjectPosition(suspect3X, suspect3Y);
			answerObjectArray[3].transform.localPosition = ReturnGridObjectPosition(suspect4X, suspect4Y);

			answerSuspectGraphParent4.SetActive(true);
			answerSuspect4ButtonScriptArray[0].SetUpAnswerButton(suspect1CoordinateArray[0], suspect1CoordinateArray[1],
				suspect1X, suspect1Y, suspectColorArray[0], 0);
			answerSuspect4ButtonScriptArray[1].SetUpAnswerButton(suspect2CoordinateArray[0], suspect2CoordinateArray[1],
				suspect2X, suspect2Y, suspectColorArray[1], 1);
			answerSuspect4ButtonScriptArray[2].SetUpAnswerButton(suspect3CoordinateArray[0], suspect3CoordinateArray[1],
				suspect3X, suspect3Y, suspectColorArray[2], 2);
			answerSuspect4ButtonScriptArray[3].SetUpAnswerButton(suspect4CoordinateArray[0], suspect4CoordinateArray[1],
				suspect4X, suspect4Y, suspectColorArray[3], 3);

			answerSuspect4ButtonScriptArray[hiddenCoordinateIndexX1].SetUpButtonDisplayX("?");
			answerSuspect4ButtonScriptArray[hiddenCoordinateIndexY1].SetUpButtonDisplayY("?");
			answerSuspect4ButtonScriptArray[hiddenCoordinateIndexX2].SetUpButtonDisplayX("?");
			answerSuspect4ButtonScriptArray[hiddenCoordinateIndexY2].SetUpButtonDisplayY("?");

			answerAimingObjectArray[0].transform.localPosition = ReturnAnswerGridObjectPosition(suspect1X, suspect1Y);
			answerAimingObjectArray[1].transform.localPosition = ReturnAnswerGridObjectPosition(suspect2X, suspect2Y);
			answerAimingObjectArray[2].transform.localPosition = ReturnAnswerGridObjectPosition(suspect3X, suspect3Y);
			answerAimingObjectArray[3].transform.localPosition = ReturnAnswerGridObjectPosition(suspect4X, suspect4Y);

			totalAnswerAmount = 4;
		}

		else
		{
			int hiddenCoordinateIndexX1 = UnityEngine.Random.Range(0, 2);
			int hiddenCoordinateIndexY1 = UnityEngine.Random.Range(0, 2);
			// Range(2, 5) yields 2, 3 or 4, so this pair can reach the fifth suspect.
			int hiddenCoordinateIndexX2 = UnityEngine.Random.Range(2, 5);
			int hiddenCoordinateIndexY2 = UnityEngine.Random.Range(2, 5);

			string[] suspect1CoordinateArray = currentQuestionClass.question_option_1.Split(',');
			string[] suspect2CoordinateArray = currentQuestionClass.question_option_2.Split(',');
			string[] suspect3CoordinateArray = currentQuestionClass.question_option_3.Split(',');
			string[] suspect4CoordinateArray = currentQuestionClass.question_option_4.Split(',');
			string[] suspect5CoordinateArray = currentQuestionClass.question_option_5.Split(',');

			RemoveBlankSpace(suspect1CoordinateArray);
			RemoveBlankSpace(suspect2CoordinateArray);
			RemoveBlankSpace(suspect3CoordinateArray);
			RemoveBlankSpace(suspect4CoordinateArray);
			RemoveBlankSpace(suspect5CoordinateArray);

			int suspect1X = int.Parse(suspect1CoordinateArray[0]);
			int suspect1Y = int.Parse(suspect1CoordinateArray[1]);
			int suspect2X = int.Parse(suspect2CoordinateArray[0]);
			int suspect2Y = int.Parse(suspect2CoordinateArray[1]);
			int suspect3X = int.Parse(suspect3CoordinateArray[0]);
			int suspect3Y = int.Parse(suspect3CoordinateArray[1]);
			int suspect4X = int.Parse(suspect4CoordinateArray[0]);
			int suspect4Y = int.Parse(suspect4CoordinateArray[1]);
			int suspect5X = int.Parse(suspect5CoordinateArray[0]);
			int suspect5Y = int.Parse(suspect5CoordinateArray[1]);

			suspectGraphParent5.SetActive(true);
			suspect5ButtonScriptArray[0].SetUpButton(suspect1CoordinateArray[0], suspect1CoordinateArray[1],
				suspect1X, suspect1Y, suspectColorArray[0], 0);
			suspect5ButtonScriptArray[1].SetUpButton(suspect2CoordinateArray[0], suspect2CoordinateArray[1],
				suspect2X, suspect2Y, suspectColorArray[1], 1);
			suspect5ButtonScriptArray[2].SetUpButton(suspect3CoordinateArray[0], suspect3CoordinateArray[1],
				suspect3X, suspect3Y, suspectColorArray[2], 2);
			suspect5ButtonScriptArray[3].SetUpButton(suspect4CoordinateArray[0], suspect4CoordinateArray[1],
				suspect4X, suspect4Y, suspectColorArray[3], 3);
			suspect5ButtonScriptArray[4].SetUpButton(suspect5CoordinateArray[0], suspect5CoordinateArray[1],
				suspect5X, suspect5Y, suspectColorArray[4], 4);

			suspect5ButtonScriptArray[hiddenCoordinateIndexX1].SetUpButtonDisplayX("?");
			suspect5ButtonScriptArray[hiddenCoordinateIndexY1].SetUpButtonDisplayY("?");
			suspect5ButtonScriptArray[hiddenCoordinateIndexX2].SetUpButtonDisplayX("?");
			suspect5ButtonScriptArray[hiddenCoordinateIndexY2].SetUpButtonDisplayY("?");

			answerObjectArray[0].transform.localPosition = ReturnGridObjectPosition(suspect1X, suspect1Y);
			answerObjectArray[1].transform.localPosition = ReturnGridObjectPosition(suspect2X, suspect2Y);
			answerObjectArray[2].transform.localPosition = ReturnGridObjectPosition(suspect3X, suspect3Y);
			answerObjectArray[3].transform.localPosition = ReturnGridObjectPosition(suspect4X, suspect4Y);
			answerObjectArray[4].transform.localPosition = ReturnGridObjectPosition(suspect5X, suspect5Y);

			answerSuspectGraphParent5.SetActive(true);
			answerSuspect5ButtonScriptArray[0].SetUpAnswerButton(suspect1CoordinateArray[0], suspect1CoordinateArray[1],
				suspect1X, suspect1Y, suspectColorArray[0], 0);
			answerSuspect5ButtonScriptArray[1].SetUpAnswerButton(suspect2CoordinateArray[0], suspect2CoordinateArray[1],
				suspect2X, suspect2Y, suspectColorArray[1], 1);
			answerSuspect5ButtonScriptArray[2].SetUpAnswerButton(suspect3CoordinateArray[0], suspect3CoordinateArray[1],
				suspect3X, suspect3Y, suspectColorArray[2], 2);
			answerSuspect5ButtonScriptArray[3].SetUpAnswerButton(suspect4CoordinateArray[0], suspect4CoordinateArray[1],
				suspect4X, suspect4Y, suspectColorArray[3], 3);
			answerSuspect5ButtonScriptArray[4].SetUpAnswerButton(suspect5CoordinateArray[0], suspect5CoordinateArray[1],
				suspect5X, suspect5Y, suspectColorArray[4], 4);

			answerSuspect5ButtonScriptArray[hiddenCoordinateIndexX1].SetUpButtonDisplayX("?");
			answerSuspect5ButtonScriptArray[hiddenCoordinateIndexY1].SetUpButtonDisplayY("?");
			answerSuspect5ButtonScriptArray[hiddenCoordinateIndexX2].SetUpButtonDisplayX("?");
			answerSuspect5ButtonScriptArray[hiddenCoordinateIndexY2].SetUpButtonDisplayY("?");

			answerAimingObjectArray[0].transform.localPosition = ReturnAnswerGridObjectPosition(suspect1X, suspect1Y);
			answerAimingObjectArray[1].transform.localPosition = ReturnAnswerGridObjectPosition(suspect2X, suspect2Y);
			answerAimingObjectArray[2].transform.localPosition = ReturnAnswerGridObjectPosition(suspect3X, suspect3Y);
			answerAimingObjectArray[3].transform.localPosition = ReturnAnswerGridObjectPosition(suspect4X, suspect4Y);
			answerAimingObjectArray[4].transform.localPosition = ReturnAnswerGridObjectPosition(suspect5X, suspect5Y);

			totalAnswerAmount = 5;
		}

		// Logged after either branch; in the four-suspect case the fifth value prints as empty.
		Debug.Log("done set up difficulty 5: " + currentQuestionClass.question_option_1
		   + "; 2: " + currentQuestionClass.question_option_2 + "; 3: " + currentQuestionClass.question_option_3
		   + "; 4: " + currentQuestionClass.question_option_4 + "; 5: " + currentQuestionClass.question_option_5);
	}

	/// <summary>
	/// Shows a correct or wrong sprite, tinted green or red, for marker in_index. MakePixelPerfect
	/// resizes the widget to the sprite's own pixel size and the 0.5 scale then halves it, so both
	/// sprites end up at half their native size.
	/// </summary>
	private void SetUpResultAimSprite(bool in_isCorrect, int in_index)
	{
		if (in_isCorrect)
		{
			resultAimObjectArray[in_index].GetComponent<UI2DSprite>().sprite2D = correctSprite;
			resultAimObjectArray[in_index].GetComponent<UI2DSprite>().color = Color.green;
		}
		else
		{
			resultAimObjectArray[in_index].GetComponent<UI2DSprite>().sprite2D = wrongSprite;
			resultAimObjectArray[in_index].GetComponent<UI2DSprite>().color = Color.red;
		}

		resultAimObjectArray[in_index].GetComponent<UI2DSprite>().MakePixelPerfect();
		resultAimObjectArray[in_index].transform.localScale = new Vector3(0.5f, 0.5f, 1);
	}

	/// <summary>
	/// Sets a widget's pixel size; used to size each grid cell to gridSpriteSize.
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
	/// Creates totalGridX by totalGridY cells row by row from the bottom, each carrying its 1-based
	/// coordinate. With gridSize 100, totalGridX 6 and the center at x 0, the origin x is -300, so
	/// column 1 sits at -200 and column 6 at 300. Cells are appended to gridObjectList, which is
	/// not cleared here.
	/// </summary>
	private void SetUpGridObjects()
	{
		Debug.Log("set up grid objects");
		for (int j = 0; j < totalGridY; j++)
		{
			for (int k = 0; k < totalGridX; k++)
			{
				GameObject tmpGridObject = Instantiate(gridPrefab);
				// The parent is set before scale and position, so both are measured in
				// gridParent's space.
				tmpGridObject.transform.parent = gridParent.transform;
				tmpGridObject.transform.localScale = new Vector3(1, 1, 1);

				float newX = leftBottomPosition.x + ((k + 1) * gridSize);
				float newY = leftBottomPosition.y + ((j + 1) * gridSize);

				tmpGridObject.transform.localPosition = new Vector3(newX, newY, 0);

				SetUpSpriteSize(tmpGridObject.GetComponent<UI2DSprite>(), gridSpriteSize, gridSpriteSize);
				tmpGridObject.GetComponent<CoordinateGetSetScript>().SetCurrentCoordinate(k + 1, j + 1);

				gridObjectList.Add(tmpGridObject);
			}
		}
	}

	/// <summary>
	/// Places the column labels at each column's x with y 0 and the row labels at each row's y with
	/// x 0, reading positions from row 1 and column 1 of the built grid. The labels read 1 to
	/// totalGridX and 1 to totalGridY.
	/// </summary>
	private void SetUpGridIndicatorObjects()
	{
		for (int i = 0; i < totalGridX; i++)
		{
			Vector3 gridObjectPosition = ReturnGridObjectPosition(i + 1, 1);

			xLineIndicatorObjectArray[i].transform.localPosition = new Vector3(gridObjectPosition.x, 0, 0);
			xLineLabelArray[i].text = (i + 1).ToString();
		}

		for (int i = 0; i < totalGridY; i++)
		{
			Vector3 gridObjectPosition = ReturnGridObjectPosition(1, i + 1);

			yLineIndicatorObjectArray[i].transform.localPosition = new Vector3(0, gridObjectPosition.y, 0);
			yLineLabelArray[i].text = (i + 1).ToString();
		}
	}

	/// <summary>
	/// index 1 means most left x coordinate position on calculating position
	/// </summary>
	/// <param name="in_x"></param>
	/// <param name="in_y"></param>
	/// <returns></returns>
	private Vector3 ReturnGridObjectPosition(int in_x, int in_y)
	{
		// Finds the cell by filtering on x, then scanning those for y, and returns its local
		// position. A coordinate outside the grid returns Vector3.zero with a log line instead of
		// an error. Each call walks the whole list and calls GetComponent on every cell.
		Vector3 targetGridObjectPosition = Vector3.zero;
		bool findGrid = false;

		var results = gridObjectList.FindAll(x => x.GetComponent<CoordinateGetSetScript>().currentX == in_x);

		foreach (GameObject eachGrid in results)
		{
			if (eachGrid.GetComponent<CoordinateGetSetScript>().currentY == in_y)
			{
				targetGridObjectPosition = eachGrid.transform.localPosition;
				findGrid = true;
				break;
			}
		}

		if (!findGrid)
		{
			Debug.Log("cannot find grid : " + in_x + ", " + in_y);
		}
		else
		{
			Debug.Log("return grid object position with : " + in_x + ", " + in_y + ": " + targetGridObjectPosition.ToString());
		}

		return targetGridObjectPosition;
	}

	/// <summary>
	/// Same lookup over the answer grid cells collected in OnStart; a missing coordinate also
	/// yields Vector3.zero.
	/// </summary>
	private Vector3 ReturnAnswerGridObjectPosition(int in_x, int in_y)
	{
		Vector3 targetGridObjectPosition = Vector3.zero;
		bool findGrid = false;

		var results = answerGridObjectList.FindAll(x => x.GetComponent<CoordinateGetSetScript>().currentX == in_x);

		foreach (GameObject eachGrid in results)
		{
			if (eachGrid.GetComponent<CoordinateGetSetScript>().currentY == in_y)
			{
				targetGridObjectPosition = eachGrid.transform.localPosition;
				findGrid = true;
				break;
			}
		}

		if (!findGrid)
		{
			Debug.Log("cannot find grid : " + in_x + ", " + in_y);
		}
		else
		{
			Debug.Log("return answer grid object position with : " + in_x + ", " + in_y + ": " + targetGridObjectPosition.ToString());
		}

		return targetGridObjectPosition;
	}

	/// <summary>
	/// Puts everything back to the pre-question state. All five markers are hidden at (1,1) with
	/// matching labels and coordinates, and no marker is selected. Every suspect set and answer
	/// marker is hidden, the cover is shown, the airship and panel are parked off screen, and all
	/// characters are reset. Marker positions come from ReturnGridObjectPosition, so the grid must
	/// already exist.
	/// </summary>
	private void ResetObjectsBeforeQuestion()
	{
		userAnswerString = string.Empty;

		isAbleSwiping = false;
		isAllSuspectsTapped = false;
		tappedSuspectAmount = 0;
		totalAnswerAmount = 0;
		// -1 marks no selection; the swipe methods log and ignore input until a suspect button
		// sets a real index.
		currentAimingIndex = -1;
		isButtonTScaleCountdowning = false;
		buttonCountdown = buttonTimer;

		for (int i = 0; i < aimingObjectArray.Length; i++)
		{
			aimingObjectArray[i].GetComponent<TweenScale>().enabled = false;
			aimingObjectArray[i].transform.localPosition = ReturnGridObjectPosition(1, 1);
			aimingObjectArray[i].transform.localScale = Vector3.one;
			aimingObjectArray[i].GetComponent<CoordinateGetSetScript>().SetCurrentCoordinate(1, 1);
			aimingObjectArray[i].SetActive(false);
			aimLabelClassArray[i].text = "(1,1)";

			resultAimObjectArray[i].SetActive(false);
			isAimCorrectArray[i] = false;

			// Answer objects are made transparent rather than deactivated, and the next layout
			// repositions them.
			answerObjectArray[i].GetComponent<UIWidget>().alpha = 0;
			answerAimingObjectArray[i].SetActive(false);
		}

		suspectGraphParent2.SetActive(false);
		suspectGraphParent3.SetActive(false);
		suspectGraphParent4.SetActive(false);
		suspectGraphParent5.SetActive(false);

		answerSuspectGraphParent2.SetActive(false);
		answerSuspectGraphParent3.SetActive(false);
		answerSuspectGraphParent4.SetActive(false);
		answerSuspectGraphParent5.SetActive(false);

		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive(true);

		lineIndicatorsParent.SetActive(false);
		// The airship is parked at (1500, 800) to the right, and the panel below at y -1500, the
		// same height the submit animation sends it to.
		airshipSpriteObject.transform.localPosition = new Vector3(1500, 800, 0);
		questionPanel.transform.localPosition = new Vector3(0, -1500, 0);

		for (int i = 0; i < suspectScriptArray.Length; i++)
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
	/// Reopens input for another tutorial attempt; submit reappears only if all suspects were
	/// tapped.
	/// </summary>
	private void ResetQuestionForTutorial()
	{
		userAnswerString = string.Empty;

		OnOffButtons(true);
		isAbleSwiping = true;
	}

	/// <summary>
	/// Shows submit only when asked and every suspect has been tapped; any other call shrinks it to
	/// zero scale over 0.1s. Because swipe animations call this with true, moving a marker never
	/// reveals submit early.
	/// </summary>
	private void OnOffButtons(bool in_isOnSubmit)
	{
		if (in_isOnSubmit && isAllSuspectsTapped)
		{
			TweenScale.Begin(submitButtonObject, 0.1f, new Vector3(1, 1, 1));
		}

		else
		{
			TweenScale.Begin(submitButtonObject, 0.1f, new Vector3(0, 0, 0));
		}
	}

	/// <summary>
	/// A looping sound replaces the source's clip and plays it; a one-shot leaves the clip alone
	/// and only clears looping first.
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
	/// Normal mode parses the player's stored difficulty text, adaptive mode asks the manager, and
	/// any other mode falls back to 1.
	/// </summary>
	int ReturnCurrentDifficulty()
	{
		if (GameSetting.IsNormalGameMode())
		{
			return int.Parse(this.GetPlayerCurrentDifficulty());
		}
		else if (GameSetting.IsAdaptiveLearningMode())
		{
			return AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
		}

		return 1;
	}

	#region Coroutines

	#region Intro
	/// <summary>
	/// Tutorial intro: shrinks the cover over 0.3s, waits 0.5s so the tween can finish, then hides
	/// the cover and sounds the alarm. It does not enable swiping or show markers.
	/// </summary>
	private IEnumerator RunAnimationOfInitializingTutorialQuestion()
	{
		Debug.Log("run animation of initializing tutorial question");

		TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));

		yield return new WaitForSeconds(0.5f);

		blackCoverSpriteObject.SetActive(false);
		sfxAudioSource.PlayOneShot(alarmAudio);
	}

	private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
	{
		Debug.Log("run animation of submitting answer during tutorial");

		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// Live intro timeline. The cover shrinks, suspects walk in 0.45s apart, and the doors open,
	/// stay open for totalAnswerAmount * 0.6s (1.8s for three suspects), then close. The grid
	/// labels appear, the panel dips 30 units below its rest position before settling, the markers
	/// appear and input opens. One second later the hint hand shows and the idle countdown starts.
	/// </summary>
	private IEnumerator RunAnimationOfInitializingQuestion()
	{
		Debug.Log("run animation of initializing question");
		sfxAudioSource.PlayOneShot(alarmAudio);

		TweenScale.Begin(blackCoverSpriteObject, 0.1f, new Vector3(0, 0, 0));

		yield return new WaitForSeconds(0.3f);

		blackCoverSpriteObject.SetActive(false);

		for (int i = 0; i < totalAnswerAmount; i++)
		{
			// Only the first totalAnswerAmount characters walk in, so character i stands for
			// suspect i.
			suspectScriptArray[i].PlaySuspectWalkIntoBuilding(i * 0.45f);
		}

		yield return new WaitForSeconds(0.3f);

		StartCoroutine(StartDoorOpenAnimation());

		yield return new WaitForSeconds(totalAnswerAmount * 0.6f);

		StartCoroutine(StartDoorCloseAnimation());

		yield return new WaitForSeconds(0.8f);

		lineIndicatorsParent.SetActive(true);

		yield return new WaitForSeconds(0.3f);

		TweenPosition.Begin(questionPanel, 0.3f, new Vector3(0, initialQuestionPanelPosition.y - 30, 0));

		yield return new WaitForSeconds(0.3f);

		TweenPosition.Begin(questionPanel, 0.1f, initialQuestionPanelPosition);

		for (int i = 0; i < totalAnswerAmount; i++)
		{
			aimingObjectArray[i].SetActive(true);
		}

		yield return new WaitForSeconds(0.5f);

		// Swiping, and with it the hint countdown in Update, becomes live from here.
		isAbleSwiping = true;

		if (GameSetting.IsAdaptiveLearningMode())
		{
			// Adaptive mode is told the question can be answered only once input is enabled.
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}

		// Random scale tutorial
		yield return new WaitForSeconds(1f);
		this.gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), true);
		isButtonTScaleCountdowning = true;
	}

	#endregion

	/// <summary>
	/// Plays the outcome and records the answer. Result sprites are placed on the markers, the
	/// airship flies in, police enter, and each suspect walks out according to its own grading
	/// result. After a wrong answer the correct layout is shown for 3s. Normal mode then waits a
	/// fixed 1.5s and adaptive mode waits for its feedback animation to end; the answer is stored
	/// and the progress bar updated, and only normal mode scores and moves on here.
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswer()
	{
		Debug.Log("run animation of submitting answer");
		GameManager_ZapZapMath.JsonAnswer userAnswer = new GameManager_ZapZapMath.JsonAnswer();

		lineIndicatorsParent.SetActive(false);

		for (int i = 0; i < totalAnswerAmount; i++)
		{
			aimingObjectArray[i].GetComponent<TweenScale>().enabled = false;
			aimingObjectArray[i].transform.localScale = Vector3.one;
			// Each result sprite is dropped where its marker ended.
			resultAimObjectArray[i].transform.localPosition = aimingObjectArray[i].transform.localPosition;
			resultAimObjectArray[i].SetActive(true);
		}

		TweenPosition.Begin(questionPanel, 0.3f, new Vector3(0, -1500, 0));

		yield return new WaitForSeconds(0.5f);

		sfxAudioSource.PlayOneShot(airshipInAudio);
		TweenPosition.Begin(airshipSpriteObject, 0.5f, new Vector3(300, initialAirshipPosition.y, 0));

		yield return new WaitForSeconds(0.6f);

		TweenPosition.Begin(airshipSpriteObject, 0.5f, initialAirshipPosition);

		yield return new WaitForSeconds(0.8f);

		StartCoroutine(StartDoorOpenAnimation());

		policeScriptArray[0].PlayPoliceWalkIntoBuilding(0);
		policeScriptArray[1].PlayPoliceWalkIntoBuilding(0.5f);

		yield return new WaitForSeconds(2f);

		// The first officer leaves 2s after entering, the suspects follow 0.5s later, and the
		// second officer leaves after all suspects have started out.
		policeScriptArray[0].PlayPoliceWalkOutBuilding();

		yield return new WaitForSeconds(0.5f);

		// Suspect i walks out according to isAimCorrectArray[i], with a 0.5s stagger.
		for (int i = 0; i < totalAnswerAmount; i++)
		{
			suspectScriptArray[i].PlaySuspectWalkOutBuilding(isAimCorrectArray[i], i * 0.5f);
		}

		// The laugh plays only on a wrong answer, as the suspects start out.
		if (!isCorrect)
		{
			sfxAudioSource.PlayOneShot(laughAudio);
		}

		yield return new WaitForSeconds(totalAnswerAmount * 0.5f);

		policeScriptArray[1].PlayPoliceWalkOutBuilding();

		yield return new WaitForSeconds(2f);

		// Characters are reset while the doors are still open, then the doors close.
		policeScriptArray[0].ResetPoliceOutScreen();
		policeScriptArray[1].ResetPoliceOutScreen();
		for (int i = 0; i < totalAnswerAmount; i++)
		{
			suspectScriptArray[i].ResetSuspectOutScreen();
		}

		StartCoroutine(StartDoorCloseAnimation());

		yield return new WaitForSeconds(0.5f);

		sfxAudioSource.PlayOneShot(airshipOutAudio);
		TweenPosition.Begin(airshipSpriteObject, 0.5f, new Vector3(-300, initialAirshipPosition.y, 0));

		yield return new WaitForSeconds(0.5f);

		// The airship ends at (-1500, 800), left of screen; ResetObjectsBeforeQuestion later moves
		// it to (1500, 800), so the next flight comes in from the right.
		TweenPosition.Begin(airshipSpriteObject, 1f, new Vector3(-1500, 800, 0));
	
		// A correct round plays the win sound and raises the correct count. A wrong one also shows
		// the answer panel for 3s before sliding it away.
		if (isCorrect)
		{
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
			IncreaseUserCorrectCount();
			userAnswer.correct = "1";
			ShowCorrect();

			yield return new WaitForSeconds(1.5f);
		}
		else
		{
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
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
			// Polls once per frame until the adaptive feedback animation stops; this takes the
			// place of normal mode's fixed 1.5s wait.
			do
			{
				yield return null;
			}
			while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
		}

		// The stored record holds the question id, the coordinate string built at submission, and
		// correct as "1" or "0".
		userAnswer.question_id = currentQuestionClass.id;
		userAnswer.answer = userAnswerString;
		AddUserAnswerIntoList(userAnswer);

		yield return new WaitForSeconds(0.3f);

		// Covers the scene again before the next question is built.
		blackCoverSpriteObject.SetActive(true);
		TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);

		yield return new WaitForSeconds(0.3f);

		ownQuestionIndex++;

		// Reports the result with the same id and answer that were just stored.
		UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

		if (GameSetting.IsNormalGameMode())
		{
			yield return new WaitForSeconds(0.5f);

			// The score update runs to completion before the game ends or continues.
			yield return StartCoroutine(UpdateUserScore());

			yield return new WaitForSeconds(0.2f);

			// In accuracy mode a wrong answer resets the streak and ends the game. Otherwise
			// play continues with the next question.
			if (!isCorrect && this.gameTypeID == GameSetting.GameTypeID.ACCURACY)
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
	/// Moves a marker to its new cell in 0.1s and blocks input for 0.2s, so a second swipe cannot
	/// start before the first one finishes. The submit button hides during the move and returns
	/// only if all suspects were tapped.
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
	/// Slides each door 100 units outward over 0.3s. The tweens run by themselves, so this
	/// coroutine ends after a single frame.
	/// </summary>
	private IEnumerator StartDoorOpenAnimation()
	{
		TweenPosition.Begin(leftDoorSpriteObject, 0.3f, new Vector3(initialLeftDoorPosition.x - 100, initialLeftDoorPosition.y, 0));
		TweenPosition.Begin(rightDoorSpriteObject, 0.3f, new Vector3(initialRightDoorPosition.x + 100, initialRightDoorPosition.y, 0));

		yield return null;
	}

	/// <summary>
	/// Tweens both doors back to the positions saved in OnStart.
	/// </summary>
	private IEnumerator StartDoorCloseAnimation()
	{
		TweenPosition.Begin(leftDoorSpriteObject, 0.3f, initialLeftDoorPosition);
		TweenPosition.Begin(rightDoorSpriteObject, 0.3f, initialRightDoorPosition);

		yield return null;
	}

	/// <summary>
	/// Pulses each button of the active set in turn: two pulses 0.3s apart, then 1s before the next
	/// button. For three suspects that is 3 × 1.3s plus 0.5s at the end, after which the countdown
	/// restarts from buttonTimer. Any other count only logs and still restarts the countdown.
	/// </summary>
	private IEnumerator StartButtonBouncingAnimation()
	{
		switch (totalAnswerAmount)
		{
			case 2:
				for (int i = 0; i < 2; i++)
				{
					suspect2ButtonScriptArray[i].PlayIconTScale();
					yield return new WaitForSeconds(0.3f);
					suspect2ButtonScriptArray[i].PlayIconTScale();
					yield return new WaitForSeconds(1);
				}
				break;
			case 3:
				for (int i = 0; i < 3; i++)
				{
					suspect3ButtonScriptArray[i].PlayIconTScale();
					yield return new WaitForSeconds(0.3f);
					suspect3ButtonScriptArray[i].PlayIconTScale();
					yield return new WaitForSeconds(1);
				}
				break;
			case 4:
				for (int i = 0; i < 4; i++)
				{
					suspect4ButtonScriptArray[i].PlayIconTScale();
					yield return new WaitForSeconds(0.3f);
					suspect4ButtonScriptArray[i].PlayIconTScale();
					yield return new WaitForSeconds(1);
				}
				break;
			case 5:
				for (int i = 0; i < 5; i++)
				{
					suspect5ButtonScriptArray[i].PlayIconTScale();
					yield return new WaitForSeconds(0.3f);
					suspect5ButtonScriptArray[i].PlayIconTScale();
					yield return new WaitForSeconds(1);
				}
				break;
			default: Debug.Log("StartButtonBouncingAnimation: " + totalAnswerAmount.ToString()); break;
		}

		yield return new WaitForSeconds(0.5f);

		buttonCountdown = buttonTimer;
		isButtonTScaleCountdowning = true;
	}

	private IEnumerator RunAnimationOfShowingNextQuestion()
	{
		yield return null;
	}
	#endregion


	#region tutorial functions

	public void GoToNextTutorialStep()
	{
		Debug.Log("go to next tutorial step");
	}

	#endregion
}
