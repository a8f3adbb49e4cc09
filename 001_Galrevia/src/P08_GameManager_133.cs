/*
 * Runs a number puzzle in which up to seven equation tokens are placed on seven linked hexagon
 * pieces, and the player drags one continuous path across neighbouring pieces to build an
 * equation. Each question comes from the deserialized JSON data or from a built-in dummy list used
 * by the tutorial. InitializeQuestion resets the board, writes each token onto the piece picked by
 * the question's arrangement code, then starts a coroutine that fades the board in and opens
 * input. RegisterNewPiece grows or shrinks the shared path state (registeredPieceList,
 * userEquationIndex, currentUserEquationString). Releasing the pointer with every piece used
 * submits the string, which is split at '=' and both sides are evaluated through XPath arithmetic.
 * A feedback coroutine then animates bees and a honey pot, records the answer and score, and moves
 * to the next question or ends the game, while FixedUpdate drains one countdown shared by all
 * questions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.Xml.XPath;
using System.IO;


public class P08_GameManager_133 : GameManager_ZapZapMath
{
	/// <summary>
	/// Narrows the base response so that Newtonsoft fills data with ResponseData_P133 and its P133
	/// question fields.
	/// </summary>
	public class JsonResponse_P133 : GameManager_ZapZapMath.JsonResponse
	{
		public ResponseData_P133 data { get; set; }
	}

	public class ResponseData_P133 : GameManager_ZapZapMath.ResponseData
	{
		public List<ResponseQuestion_P133> questions { get; set; }
	}

	/// <summary>
	/// param_1 to param_7 hold the tokens in the order of a correct equation. Shorter equations
	/// leave param_6, or param_6 and param_7, as empty strings. hexagon_path is a code that
	/// ReturnHexagonArrangement turns into the piece that shows each token.
	/// </summary>
	public class ResponseQuestion_P133 : GameManager_ZapZapMath.ResponseQuestion
	{
		public string param_1 { get; set; }
		public string param_2 { get; set; }
		public string param_3 { get; set; }
		public string param_4 { get; set; }
		public string param_5 { get; set; }
		public string param_6 { get; set; }
		public string param_7 { get; set; }

		public string hexagon_path { get; set; }
	}

	/// <summary>
	/// Set only by DeserializeObjectFromJson; GetQuestionResponseData and the real-data branch of
	/// GetCurrentQuestion read it through this reference.
	/// </summary>
	private JsonResponse_P133 questionData;
	/// <summary>
	/// The question now on the board; SetUpQuestionDetail reads its tokens, and the feedback
	/// coroutine reads its id.
	/// </summary>
	private ResponseQuestion_P133 currentQuestionClass = new ResponseQuestion_P133();
	private List<ResponseQuestion_P133> dummyQuestionList;
	private int tutorialIndex;

	/// <summary>
	/// These five instances are refilled by GenerateDummyQuestions and placed in dummyQuestionList
	/// in this order, so the tutorial's question index selects among them.
	/// </summary>
	private ResponseQuestion_P133 dummyQuestion1 = new ResponseQuestion_P133();
	private ResponseQuestion_P133 dummyQuestion2 = new ResponseQuestion_P133();
	private ResponseQuestion_P133 dummyQuestion3 = new ResponseQuestion_P133();
	private ResponseQuestion_P133 dummyQuestion4 = new ResponseQuestion_P133();
	private ResponseQuestion_P133 dummyQuestion5 = new ResponseQuestion_P133();

	public List<GameObject> tutorialStepObjectList = new List<GameObject>();

	public UILabel storyLabelClass;
	public UILabel continueGameLabelClass;

	public GameObject tutorialMainParent;
	public GameObject tapAnywhereContainer;
	public UILabel tutorial1Label;
	public UILabel tutorial2Label;

	/// <summary>
	/// These strings serve as keys for GameSetting.GetLocalizedString, and the returned text is
	/// what gets shown.
	/// </summary>
	private string storyTextArray = "Bzz! Bzz! Please help the bees solve the Number Hive puzzle!";
	private string tutorialText1 = "Drag to form the correct equation.";
	private string tutorialWrongFeedbackString = "That's not right. Try again.";
	private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

	public bool isInteractiveTutorial;
	public bool isCorrect;
	public int currentQuestionId;

	public List<GameObject> tutorialHighlightList = new List<GameObject>();

	public bool isTutorialAnswered;

	public int totalQuestionAvailabel;
	public int userTotalCorrectCount;
	public string userAnswerString;

	/// <summary>
	/// Input handling on release runs only while isGaming is true and isOffGame is false.
	/// StartQuestionTransitionAnimation opens that window, and a completed path or a timeout closes
	/// it. isEndGame is set on timeout and blocks both further submissions and the reopening of
	/// input.
	/// </summary>
	public bool isGaming;
	public bool isOffGame;
	public bool isEndGame;
	public bool isCountingTimer;
	public bool isPressingScreen;
	public bool isTouchingScreen;

	public Vector3 mousePosition;

	public GameObject userEquationLabelObject;
	public GameObject questionCountLabelObject;
	public GameObject displayAnswerLabelObject;

	/// <summary>
	/// gameTimeCountdown is set to timerPerLvl only in OnStart, so one countdown covers every
	/// question of the session.
	/// </summary>
	public float gameTimeCountdown;
	public float timerPerLvl;

	public GameObject timerRoundSpriteObject;

	private string currentUserEquationString;

	/// <summary>
	/// userEquationIndex counts the pieces on the current path and is also the next free slot in
	/// userEquationArray. The path counts as complete when it equals totalPiecesAvailable, which is
	/// 5, 6 or 7 depending on the question.
	/// </summary>
	public int userEquationIndex;
	public int totalPiecesAvailable;
	public string[] userEquationArray;
	/// <summary>
	/// Holds 1-based piece IDs; entry k names the piece that displays param_(k+1).
	/// </summary>
	public int[] generatedArrangementArray;

	public GameObject hexagonObjectParent;
	/// <summary>
	/// While the screen is pressed this object is kept active and moved to the pointer's world
	/// position.
	/// </summary>
	public GameObject undraggableObject;

	/// <summary>
	/// There is one line object per linkable pair in CheckIsLinkable, twelve pairs in all. Each is
	/// shown while its two pieces are consecutive on the path.
	/// </summary>
	public GameObject link12LineObject;
	public GameObject link13LineObject;
	public GameObject link14LineObject;
	public GameObject link23LineObject;
	public GameObject link25LineObject;
	public GameObject link34LineObject;
	public GameObject link35LineObject;
	public GameObject link36LineObject;
	public GameObject link37LineObject;
	public GameObject link47LineObject;
	public GameObject link56LineObject;
	public GameObject link67LineObject;

	public Sprite happyBeeSprite;
	public Sprite angryBeeSprite;

	/// <summary>
	/// OnStart gives the piece at index i the piecesID i+1. The IDs 1 to 7 are the ones used by
	/// CheckIsLinkable, the link lines and the arrangement codes.
	/// </summary>
	public GameObject[] hexagonPiecesArray = new GameObject[7];
	public GameObject[] beesObjectArray = new GameObject[7];
	/// <summary>
	/// Captured in OnStart and restored by ResetBeeHiveObjects before each question, so the
	/// fly-away tweens do not move bees off the board for good.
	/// </summary>
	private Vector3[] beesInitialPositionArray = new Vector3[7];

	public GameObject honeyPotObject;
	public GameObject lightGlowObject;
	public GameObject lightRayParentObject;
	bool isRotatingLightRay;

	/// <summary>
	/// Pieces in the order they were dragged; the last entry is the path tail that new pieces must
	/// be linkable to.
	/// </summary>
	public List<GameObject> registeredPieceList = new List<GameObject>();

	/// <summary>
	/// Chosen at random for each bee in ResetBeeHiveObjects. It decides both the sprite flip and
	/// which side the bee flies off to after a correct answer.
	/// </summary>
	bool[] beesIsTurnLeftArray = new bool[7];

	/// <summary>
	/// isRunningFeedbackAnimation is true from submission until the feedback coroutine finishes.
	/// When the timer expires during that window, FixedUpdate sets isJumpToResult instead of
	/// calling EndGame, and the coroutine ends the game once its animation is done.
	/// </summary>
	bool isRunningFeedbackAnimation;
	bool isJumpToResult;

	/// <summary>
	/// The question's tokens joined in param order, shown to the player after a wrong answer.
	/// </summary>
	string displayedAnswerString;

	// Sound effect variables
	public AudioClip beeMovingAudio;
	public AudioClip honeyAppearedAudio;
	public AudioClip timeTickAudio;
	/// <summary>
	/// Both arrays are indexed by the piece's position on the path. The tick clip uses every
	/// position, while the last musical clip is kept for the piece that completes the equation.
	/// </summary>
	public AudioClip[] hexagonPiecesMusicalAudio;
	public AudioClip[] hexagonPiecesTickAudio;
	public AudioSource timeTickAudioSource;
	public AudioSource sfxAudioSource;

	public GameObject blackCoverSpriteObject;

	protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P133>(jsonString);
	}

	protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
	{
		return questionData.data;
	}

	/// <summary>
	/// Both sources use the same index from GetCurrentQuestionIndex. The dummy list has five
	/// entries, so in tutorial mode the index must stay between 0 and 4 or the List indexer throws.
	/// </summary>
	protected ResponseQuestion_P133 GetCurrentQuestion()
	{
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
    /// Puts every flag into a not-playing state, numbers the pieces, disables their colliders and
    /// caches the bee positions. It also fills the timer, shows the black cover, builds the dummy
    /// questions and hides the tutorial overlay. No question is set up here; that waits for
    /// ProceedToGameTutorial or OnGameStarted.
    /// </summary>
    protected override void OnStart()
    {
		// Start background music
		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

		isInteractiveTutorial = false;
		isCorrect = false;

		ResetCurrentQuestionIndex();
		currentQuestionId = GetCurrentQuestionIndex();

		isPressingScreen = false;
		isTouchingScreen = false;

		isGaming = false;
		isOffGame = true;

		// Each piece needs a P08_HexagonPieces component; the IDs assigned here must line up with
		// the hard-coded adjacency and link-line tables below.
		for (int i = 0; i < hexagonPiecesArray.Length; i++)
		{
			hexagonPiecesArray[i].GetComponent<P08_HexagonPieces>().piecesID = i + 1;
		}

		// With colliders off no piece can join a path until StartQuestionTransitionAnimation turns
		// them back on.
		OnOffHexagonPiecesCollider(false);

		for (int j = 0; j < beesObjectArray.Length; j++)
		{
			beesObjectArray[j].SetActive(true);
			// The bees are activated before their local positions are read, so the cached
			// positions are the ones later restored.
			beesInitialPositionArray[j] = beesObjectArray[j].transform.localPosition;
		}

		userTotalCorrectCount = 0;
		gameTimeCountdown = timerPerLvl;

		isCountingTimer = false;

		isRunningFeedbackAnimation = false;

		isJumpToResult = false;

		isRotatingLightRay = false;

		storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray);
		continueGameLabelClass.text = GameSetting.GetLocalizedString(tutorialCorrectFeedbackString);

		// The cover starts at full scale; OnClickGameButton tweens it down to zero.
		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive(true);

		// Must run before the first InitializeQuestion in tutorial mode, since SetUpDummyQuestion
		// reads dummyQuestionList.
		GenerateDummyQuestions();

		OffAllInteractiveTutorialObjects();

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
		isGaming = false;
		isCountingTimer = false;
		timeTickAudioSource.Stop();
	}

	/// <summary>
	/// Resetting comes first, so SetUpQuestionDetail writes onto cleared, fully active pieces and
	/// can then hide the ones the question does not use. Any status other than TUTORIAL or
	/// GAME_STARTED only resets the board.
	/// </summary>
	protected override void InitializeQuestion()
	{
		Debug.Log("initialize question for state" + GetCurrentGameStatus());
		ResetObjectsBeforeQuestion();

		if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
		{
			isInteractiveTutorial = true;
			isTutorialAnswered = false;
			// Reads the dummy list at the current index; the answer is checked by evaluation, so
			// any true equation built from the tokens is accepted.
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
		isRunningFeedbackAnimation = false;
		StartGame();
	}

	/// <summary>
	/// Reached from a completed drag in Update or from the submit button. The flag is raised first
	/// so that a timeout in FixedUpdate during the feedback waits for the animation instead of
	/// ending the game at once.
	/// </summary>
	protected override void OnAnswerSubmitted()
	{
		isRunningFeedbackAnimation = true;

		// Besides judging the equation, FormingUserEquation hides every link line, which clears
		// the path drawing before the feedback plays.
		isCorrect = FormingUserEquation();
		userAnswerString = currentUserEquationString;

		Debug.Log("check user answer: " + userAnswerString);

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
	/// Builds a new list on every call but refills the same five instances, with difficulty equal
	/// to id. For question 2 (8, +, 4, =, 12) with path "m", the arrangement 1,4,7,3,6,5,2 puts "8"
	/// on piece 1, "+" on 4, "4" on 7, "=" on 3 and "12" on 6, and pieces 5 and 2 are hidden. Each
	/// step 1-4, 4-7, 7-3, 3-6 passes CheckIsLinkable.
	/// </summary>
	protected override void GenerateDummyQuestions()
	{
		dummyQuestionList = new List<ResponseQuestion_P133>();

		dummyQuestion1.id = "1";
		dummyQuestion1.difficulty = "1";
		dummyQuestion1.param_1 = "1430";
		dummyQuestion1.param_2 = "+";
		dummyQuestion1.param_3 = "1170";
		dummyQuestion1.param_4 = "=";
		dummyQuestion1.param_5 = "2600";
		dummyQuestion1.param_6 = string.Empty;
		dummyQuestion1.param_7 = string.Empty;
		dummyQuestion1.hexagon_path = "n";

		dummyQuestion2.id = "2";
		dummyQuestion2.difficulty = "2";
		dummyQuestion2.param_1 = "8";
		dummyQuestion2.param_2 = "+";
		dummyQuestion2.param_3 = "4";
		dummyQuestion2.param_4 = "=";
		dummyQuestion2.param_5 = "12";
		dummyQuestion2.param_6 = string.Empty;
		dummyQuestion2.param_7 = string.Empty;
		dummyQuestion2.hexagon_path = "m";

		dummyQuestion3.id = "3";
		dummyQuestion3.difficulty = "3";
		dummyQuestion3.param_1 = "2";
		dummyQuestion3.param_2 = "+";
		dummyQuestion3.param_3 = "2";
		dummyQuestion3.param_4 = "+";
		dummyQuestion3.param_5 = "3";
		dummyQuestion3.param_6 = "=";
		dummyQuestion3.param_7 = "7";
		dummyQuestion3.hexagon_path = "l";

		dummyQuestion4.id = "4";
		dummyQuestion4.difficulty = "4";
		dummyQuestion4.param_1 = "9";
		dummyQuestion4.param_2 = "-";
		dummyQuestion4.param_3 = "2";
		dummyQuestion4.param_4 = "-";
		dummyQuestion4.param_5 = "5";
		dummyQuestion4.param_6 = "=";
		dummyQuestion4.param_7 = "2";
		dummyQuestion4.hexagon_path = "c";

		dummyQuestion5.id = "5";
		dummyQuestion5.difficulty = "5";
		dummyQuestion5.param_1 = "9";
		dummyQuestion5.param_2 = "+";
		dummyQuestion5.param_3 = "9";
		dummyQuestion5.param_4 = "-";
		dummyQuestion5.param_5 = "9";
		dummyQuestion5.param_6 = "=";
		dummyQuestion5.param_7 = "9";
		dummyQuestion5.hexagon_path = "e";

		dummyQuestionList.Add(dummyQuestion1);
		dummyQuestionList.Add(dummyQuestion2);
		dummyQuestionList.Add(dummyQuestion3);
		dummyQuestionList.Add(dummyQuestion4);
		dummyQuestionList.Add(dummyQuestion5);
	}

	// For mobile input
	void Update()
	{
		// Touch and mouse releases are handled the same way. The drag marker is hidden, and if
		// play is open an incomplete path is thrown away while a complete one locks input and is
		// submitted.
		if (Input.touchCount > 0)
		{
			// Pressed
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				isTouchingScreen = true;
			}

			// Released
			if (Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				undraggableObject.SetActive(false);

				if (isGaming && !isOffGame)
				{
					if (userEquationIndex < totalPiecesAvailable)
					{
						Debug.Log("Reseting equation!!");
						// Releasing before every piece is used clears the whole path, so the
						// equation has to be drawn in one continuous drag.
						ResetAnswerEquation();
					}
					else if (userEquationIndex == totalPiecesAvailable)
					{
						Debug.Log("Equation finished!!" + currentUserEquationString);

						// Input is closed before submitting, so a later release event cannot
						// submit the same path a second time.
						isOffGame = true;
						OnOffHexagonPiecesCollider(false);

						if (isEndGame == false)
						{
							OnAnswerSubmitted();
						}
					}
				}

				isTouchingScreen = false;
			}
		}

		// For PC input
		if (Input.GetMouseButtonDown(0))
		{
			isPressingScreen = true;
		}

		if (Input.GetMouseButtonUp(0))
		{
			undraggableObject.SetActive(false);

			if (isGaming && !isOffGame)
			{
				if (userEquationIndex < totalPiecesAvailable)
				{
					Debug.Log("Reseting equation!!");
					ResetAnswerEquation();
				}
				else if (userEquationIndex == totalPiecesAvailable)
				{
					Debug.Log("Equation finished!!" + currentUserEquationString);

					isOffGame = true;
					OnOffHexagonPiecesCollider(false);

					if (isEndGame == false)
					{
						OnAnswerSubmitted();
					}
				}
			}

			isPressingScreen = false;
		}

		// The marker follows the pointer every frame while pressed, converted from screen to world
		// space through NGUI's UICamera.mainCamera.
		if (isPressingScreen || isTouchingScreen)
		{
			undraggableObject.SetActive(true);
			mousePosition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			undraggableObject.transform.position = mousePosition;
		}
	}

	/// <summary>
	/// Time.deltaTime inside FixedUpdate gives the fixed step, so the countdown drops by real time.
	/// For example, with timerPerLvl 60, after 45 seconds 15 remain and the round sprite fills to
	/// 0.25.
	/// </summary>
	private void FixedUpdate()
	{
		if (isGaming && isCountingTimer)
		{
			gameTimeCountdown -= Time.deltaTime;
			float timeLeftPercentage = gameTimeCountdown / timerPerLvl;
			timerRoundSpriteObject.GetComponent<UI2DSprite>().fillAmount = timeLeftPercentage;

			// Below ten seconds the timer sprite's colour tween is switched on with a 0.3 second
			// cycle; this is reapplied on every step.
			if (gameTimeCountdown < 10)
			{
				timerRoundSpriteObject.GetComponent<TweenColor>().enabled = true;
				timerRoundSpriteObject.GetComponent<TweenColor>().duration = 0.3f;
			}

			// On expiry every play flag is closed and isEndGame blocks further submissions.
			// EndGame is called here only if no feedback animation is running.
			if (gameTimeCountdown < 0)
			{
				isGaming = false;
				isOffGame = true;
				isEndGame = true;
				timeTickAudioSource.Stop();
				timerRoundSpriteObject.GetComponent<TweenColor>().enabled = false;

				Debug.Log("finished time");
				
				// Lets a feedback coroutine still in progress call EndGame at its end instead of
				// NextQuestion.
				isJumpToResult = true;

				if (isRunningFeedbackAnimation == false)
				{
					Debug.Log("dirent calculating result");
					EndGame();
				}
				else
				{
					Debug.Log("feedback animation is running");
				}
			}
		}

		// Turns the light rays 0.5 degrees per fixed step once the correct-answer feedback has set
		// the flag.
		if (isRotatingLightRay)
		{
			lightRayParentObject.transform.Rotate(0.0f, 0.0f, 0.5f);
		}
	}

	/// <summary>
	/// Acts only while tutorial step 0 is showing: it switches to step 1 and hides the tap-anywhere
	/// catcher.
	/// </summary>
	public void OnClickTapAnywhereContainer()
	{
		if (tutorialStepObjectList[0].activeSelf == true)
		{
			tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText1);
			tutorialStepObjectList[0].SetActive(false);
			tutorialStepObjectList[1].SetActive(true);
			tapAnywhereContainer.SetActive(false);
		}
	}

	/// <summary>
	/// Hides all tutorial objects and starts the real game through ProceedToPlayingGame, which also
	/// clears isRunningFeedbackAnimation left set by the tutorial submission.
	/// </summary>
	public void OnClickContinueGameButton()
	{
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
		ResetQuestion();
	}

	public void OnPressingScreen()
	{
		isPressingScreen = true;
	}

	public void OnReleaseScreen()
	{
		isPressingScreen = false;
	}

	/// <summary>
	/// Shrinks the black cover to nothing over 0.1 seconds.
	/// </summary>
	public void OnClickGameButton()
	{
		TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.zero);
	}

	/// <summary>
	/// Packs seven piece IDs into an array whose index k pairs with param_(k+1).
	/// </summary>
	public int[] GenerateSevenPiecesHexagonArray(int in_num1, int in_num2, int in_num3, int in_num4, int in_num5, int in_num6, int in_num7)
	{
		int[] returningArray = new int[7];

		returningArray[0] = in_num1;
		returningArray[1] = in_num2;
		returningArray[2] = in_num3;
		returningArray[3] = in_num4;
		returningArray[4] = in_num5;
		returningArray[5] = in_num6;
		returningArray[6] = in_num7;

		return returningArray;
	}	


	/// <summary>
	/// Every listed code starts at piece 1 and visits all seven pieces, and each consecutive pair
	/// passes CheckIsLinkable. So tokens placed in answer order always lie on one drawable path;
	/// for example "a" gives 1-2-3-4-7-6-5.
	/// </summary>
	public int[] ReturnHexagonArrangement(string in_code)
	{
		int[] returningArray = new int[7];

		switch (in_code)
		{
			case "a":
				returningArray = GenerateSevenPiecesHexagonArray(1,2,3,4,7,6,5);
				break;

			case "b":
				returningArray = GenerateSevenPiecesHexagonArray(1,2,3,5,6,7,4);
				break;

			case "c":
				returningArray = GenerateSevenPiecesHexagonArray(1,2,5,3,4,7,6);
				break;

			case "d":
				returningArray = GenerateSevenPiecesHexagonArray(1,2,5,3,6,7,4);
				break;

			case "e":
				returningArray = GenerateSevenPiecesHexagonArray(1,2,5,6,3,4,7);
				break;

			case "f":
				returningArray = GenerateSevenPiecesHexagonArray(1,2,5,6,7,3,4);
				break;

			case "g":
				returningArray = GenerateSevenPiecesHexagonArray(1,2,5,6,7,4,3);
				break;

			case "h":
				returningArray = GenerateSevenPiecesHexagonArray(1,3,2,5,6,7,4);
				break;

			case "i":
				returningArray = GenerateSevenPiecesHexagonArray(1,3,4,7,6,5,2);
				break;

			case "j":
				returningArray = GenerateSevenPiecesHexagonArray(1,4,3,2,5,6,7);
				break;

			case "k":
				returningArray = GenerateSevenPiecesHexagonArray(1,4,3,7,6,5,2);
				break;

			case "l":
				returningArray = GenerateSevenPiecesHexagonArray(1,4,7,3,2,5,6);
				break;

			case "m":
				returningArray = GenerateSevenPiecesHexagonArray(1,4,7,3,6,5,2);
				break;

			case "n":
				returningArray = GenerateSevenPiecesHexagonArray(1,4,7,6,3,2,5);
				break;

			case "o":
				returningArray = GenerateSevenPiecesHexagonArray(1,4,7,6,5,2,3);
				break;

			case "p":
				returningArray = GenerateSevenPiecesHexagonArray(1,4,7,6,5,3,2);
				break;

			// An unknown code leaves all seven entries at 0; SetUpQuestionDetail subtracts 1 from
			// each entry, which gives index -1 into hexagonPiecesArray.
			default:
				Debug.Log("Error in hexagon arrangement code!!");
				break;
		}

		return returningArray;
	}

	/// <summary>
	/// Adjacency of the seven pieces: 1 to 2, 3, 4; 2 to 1, 3, 5; 3 to every other piece; 4 to 1,
	/// 3, 7; 5 to 2, 3, 6; 6 to 3, 5, 7; 7 to 3, 4, 6. The relation is symmetric, a piece is never
	/// linkable to itself, and IDs outside 1 to 7 return false.
	/// </summary>
	public bool CheckIsLinkable(int in_previousID, int in_newID)
	{
		bool isLinkable = false;

		// 1
		if (in_previousID == 1)
		{
			if (in_newID == 2 || in_newID == 3 || in_newID == 4)
			{
				isLinkable = true;
			}
		}

		// 2
		if (in_previousID == 2)
		{
			if (in_newID == 1 || in_newID == 3 || in_newID == 5)
			{
				isLinkable = true;
			}
		}

		// 3
		if (in_previousID == 3)
		{
			if (in_newID == 1 || in_newID == 2 || in_newID == 4 || in_newID == 5 || in_newID == 6 || in_newID == 7)
			{
				isLinkable = true;
			}
		}

		// 4
		if (in_previousID == 4)
		{
			if (in_newID == 1 || in_newID == 3 || in_newID == 7)
			{
				isLinkable = true;
			}
		}

		// 5
		if (in_previousID == 5)
		{
			if (in_newID == 2 || in_newID == 3 || in_newID == 6)
			{
				isLinkable = true;
			}
		}

		// 6
		if (in_previousID == 6)
		{
			if (in_newID == 5 || in_newID == 3 || in_newID == 7)
			{
				isLinkable = true;
			}
		}

		// 7
		if (in_previousID == 7)
		{
			if (in_newID == 4 || in_newID == 3 || in_newID == 6)
			{
				isLinkable = true;
			}
		}

		return isLinkable;
	}

	#region Set up

	/// <summary>
	/// useDummyData is set before GetCurrentQuestion so that the index is read from the dummy list.
	/// </summary>
	void SetUpDummyQuestion()
	{
		useDummyData = true;
		currentQuestionClass = GetCurrentQuestion();
		SetUpQuestionDetail();
	}

	/// <summary>
	/// Switches back to the deserialized questions, which relies on questionData having been filled
	/// by then.
	/// </summary>
	void SetUpRealQuestion()
	{
		useDummyData = false;
		currentQuestionClass = GetCurrentQuestion();
		SetUpQuestionDetail();
	}

	/// <summary>
	/// Uses an empty XPath document purely as an arithmetic engine. Spaces are put around +, - and
	/// *, and / and % become div and mod, because XPath needs these forms. For example "9+9-9"
	/// becomes "9 + 9 - 9", and number(...) gives 9. Any exception from evaluation turns into NaN.
	/// </summary>
	public static double Evaluate(string expression)
	{
		Debug.Log("expression: " + expression);

        var loDataTable = new XPathDocument(new StringReader("<r/>"));
        var loNavigator = loDataTable.CreateNavigator();
        var expr = expression;
        expr = new System.Text.RegularExpressions.Regex(@"([\+\-\*])").Replace(expr, " ${1} ");
        expr = expr.Replace("/", " div ").Replace("%", " mod ");
        try
        {
            return (double)loNavigator.Evaluate("number(" + expr + ")");
        }
        catch (System.Exception)
        {
            return double.NaN;
        }
    }

	/// <summary>
	/// Chooses the piece count from which trailing params are empty: both filled gives 7, both
	/// empty gives 5, only param_7 empty gives 6. Unused pieces are deactivated, and their labels
	/// stay empty from the reset. If param_6 is empty but param_7 is not, no branch runs and
	/// totalPiecesAvailable keeps its earlier value.
	/// </summary>
	void SetUpQuestionDetail()
	{
		Debug.Log("question: " + currentQuestionClass.param_1 + currentQuestionClass.param_2 + currentQuestionClass.param_3 + currentQuestionClass.param_4 + currentQuestionClass.param_5 + currentQuestionClass.param_6 + currentQuestionClass.param_7 + ", path:" + currentQuestionClass.hexagon_path);

		displayedAnswerString = currentQuestionClass.param_1 + currentQuestionClass.param_2 + currentQuestionClass.param_3 + currentQuestionClass.param_4 + currentQuestionClass.param_5 + currentQuestionClass.param_6 + currentQuestionClass.param_7;

		if (currentQuestionClass.param_6 != string.Empty && currentQuestionClass.param_7 != string.Empty)
		{
			Debug.Log("set up 7 pieces");
			totalPiecesAvailable = 7;
			generatedArrangementArray = new int[7];
			generatedArrangementArray = ReturnHexagonArrangement(currentQuestionClass.hexagon_path);

			hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text = currentQuestionClass.param_1;
			hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text = currentQuestionClass.param_2;
			hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text = currentQuestionClass.param_3;
			hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text = currentQuestionClass.param_4;
			hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text = currentQuestionClass.param_5;
			hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text = currentQuestionClass.param_6;
			hexagonPiecesArray[generatedArrangementArray[6] - 1].GetComponentInChildren<UILabel>().text = currentQuestionClass.param_7;

			Debug.Log("after set up : " 
				+ hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text
				+ hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text
				+ hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text
				+ hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text
				+ hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text
				+ hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text
				+ hexagonPiecesArray[generatedArrangementArray[6] - 1].GetComponentInChildren<UILabel>().text);
		}
		else if (currentQuestionClass.param_6 == string.Empty && currentQuestionClass.param_7 == string.Empty)
		{
			Debug.Log("set up 5 pieces");

			totalPiecesAvailable = 5;
			generatedArrangementArray = new int[7];
			generatedArrangementArray = ReturnHexagonArrangement(currentQuestionClass.hexagon_path);

			hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text = currentQuestionClass.param_1;
			hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text = currentQuestionClass.param_2;
			hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text = currentQuestionClass.param_3;
			hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text = currentQuestionClass.param_4;
			hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text = currentQuestionClass.param_5;
			hexagonPiecesArray[generatedArrangementArray[5] - 1].SetActive(false);
			hexagonPiecesArray[generatedArrangementArray[6] - 1].SetActive(false);

			Debug.Log("after set up : "
				+ hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text
				+ hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text
				+ hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text
				+ hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text
				+ hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text);
		}
		else if (currentQuestionClass.param_6 != string.Empty && currentQuestionClass.param_7 == string.Empty)
		{
			Debug.Log("set up 6 pieces");

			totalPiecesAvailable = 6;
			generatedArrangementArray = new int[7];
			generatedArrangementArray = ReturnHexagonArrangement(currentQuestionClass.hexagon_path);

			hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text = currentQuestionClass.param_1;
			hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text = currentQuestionClass.param_2;
			hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text = currentQuestionClass.param_3;
			hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text = currentQuestionClass.param_4;
			hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text = currentQuestionClass.param_5;
			hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text = currentQuestionClass.param_6;
			hexagonPiecesArray[generatedArrangementArray[6] - 1].SetActive(false);

			Debug.Log("after set up : "
				+ hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text
				+ hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text
				+ hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text
				+ hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text
				+ hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text
				+ hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text);
		}

		// ResetAnswerEquation sized this array using the previous question's count, so it is
		// resized here once the new count is known.
		userEquationArray = new string[totalPiecesAvailable];
	}
	#endregion

	/// <summary>
	/// A deselected piece joins the path if the path is empty or the piece is linkable to the tail;
	/// otherwise the whole path is reset. A selected piece that is second to last on the path
	/// backtracks by removing the tail and hiding their link line. Other selected pieces change
	/// nothing. The equation string is then rebuilt from the list and shown.
	/// </summary>
	public void RegisterNewPiece(GameObject in_piece)
	{
		P08_HexagonPieces currentPieceClass = in_piece.GetComponent<P08_HexagonPieces>();

		if (currentPieceClass.currentStatus == P08_HexagonPieces.pieceStatus.DESELECTED)
		{
			
			if (registeredPieceList.Count > 0)
			{
				int previousID = registeredPieceList[registeredPieceList.Count-1].GetComponent<P08_HexagonPieces>().piecesID;
				int newID = currentPieceClass.piecesID;

				Debug.Log("previous ID : " + previousID + ", new ID : " + newID);

				if (CheckIsLinkable(previousID, newID))
				{
					registeredPieceList.Add(in_piece);
					currentPieceClass.SetIsRegisteredObject(true);
					Debug.Log("regisered count: " + registeredPieceList.Count + ", pieces value : " + currentPieceClass.piecesValue);

					// Play musical sound effect
					if (userEquationIndex+1 == totalPiecesAvailable)
					{
						PlayHexagonPiecesSound(userEquationIndex, true);
					}
					else 
					{
						PlayHexagonPiecesSound(userEquationIndex, false);
					}

					userEquationArray[userEquationIndex] = currentPieceClass.piecesValue;
					ActivateAndDeactivateParticularLinkLine(previousID, newID, true);
					Debug.Log("update pieces string " + userEquationIndex + " : " + currentUserEquationString);

					// Incremented after the slot is written, so it keeps pointing one past the
					// last stored token.
					userEquationIndex++;
				}
				else if (!CheckIsLinkable(previousID, newID))
				{
					Debug.Log("not linkable!!");
					ResetAnswerEquation();
				}
			}
			else if (registeredPieceList.Count == 0)
			{
				registeredPieceList.Add(in_piece);
				currentPieceClass.SetIsRegisteredObject(true);

				Debug.Log("regisered count when 0: " + registeredPieceList.Count + ", userEquationIndex: " + userEquationIndex);

				PlayHexagonPiecesSound(userEquationIndex, false);

				userEquationArray[userEquationIndex] = currentPieceClass.piecesValue;
				Debug.Log("update pieces string when " + userEquationIndex + " : " + currentUserEquationString);

				userEquationIndex++;
			}
		}
		else if (currentPieceClass.currentStatus == P08_HexagonPieces.pieceStatus.SELECTED)
		{
			// Removing pieces
			if (registeredPieceList.Count > 1 )
			{
				// The second-to-last piece is matched by GameObject name, so the pieces need
				// distinct names for backtracking to work.
				if (in_piece.name == registeredPieceList[registeredPieceList.Count-2].name)
				{
					int previousID = registeredPieceList[registeredPieceList.Count-1].GetComponent<P08_HexagonPieces>().piecesID;
					int newID = registeredPieceList[registeredPieceList.Count-2].GetComponent<P08_HexagonPieces>().piecesID;

					Debug.Log("last ID : " + previousID + ", lastSecond ID : " + newID);

					registeredPieceList[registeredPieceList.Count-1].GetComponent<P08_HexagonPieces>().SetIsRegisteredObject(false);
					ActivateAndDeactivateParticularLinkLine(previousID, newID, false);
					registeredPieceList.Remove(registeredPieceList[registeredPieceList.Count-1]);

					// Resynchronising with the list count keeps the next write on the slot that
					// the removed tail held.
					userEquationIndex = registeredPieceList.Count;

					Debug.Log("removing last pieces, userEquationIndex" + userEquationIndex);
				}
			}
		}

		currentUserEquationString = string.Empty;
		
		for (int j = 0; j < registeredPieceList.Count; j++ )
		{
			currentUserEquationString += registeredPieceList[j].GetComponent<P08_HexagonPieces>().piecesValue;
		}

		userEquationLabelObject.GetComponent<UILabel>().text = currentUserEquationString;
	}

	/// <summary>
	/// Clears the path state, the link lines, the shown equation and each piece's colour and
	/// registered flag, then allocates a fresh token array for the current count. Whether each
	/// piece is active is left as it is.
	/// </summary>
	public void ResetAnswerEquation()
	{
		DeactiveLinkLine();

		registeredPieceList.Clear();

		userEquationArray = null;

		userEquationIndex = 0;

		currentUserEquationString = string.Empty;
		userEquationLabelObject.GetComponent<UILabel>().text = string.Empty;

		for (int i = 0; i < hexagonPiecesArray.Length; i++)
		{
			hexagonPiecesArray[i].GetComponent<P08_HexagonPieces>().ResetPiecesColor();
			hexagonPiecesArray[i].GetComponent<P08_HexagonPieces>().SetIsRegisteredObject(false);
		}

		userEquationArray = new string[totalPiecesAvailable];

	}

	/// <summary>
	/// Splits the built string at '=' and compares only the first two parts, so the string must
	/// contain '='. Strings with x or X are rewritten to use * and checked against the
	/// multiplication list of misplaced operators and parentheses; the others are checked against
	/// the +, - and x list. A string that passes is judged by exact double equality of the two
	/// evaluated sides, and a NaN side counts as wrong.
	/// </summary>
	public bool FormingUserEquation()
	{
		bool isCorrect = false;

		DeactiveLinkLine();

		// For the dummy question 9, -, 2, -, 5, =, 2, a path giving "2=9-2-5" splits into "2" and
		// "9-2-5". Both evaluate to 2, so it is accepted even though the order differs from the
		// params.
		if (currentUserEquationString.Contains("X")  || currentUserEquationString.Contains("x"))
		{
			string replacedString = currentUserEquationString.Replace("x", "*");
			replacedString = replacedString.Replace("X", "*");
			Debug.Log("replaced x with * : " + replacedString);

			string[] splitedString = replacedString.Split('=');
			Debug.Log("splitedString[0]: " + splitedString[0] + ", splitedString[1]: " + splitedString[1]);

			// check the all side double sign..
			if( splitedString[0].StartsWith("+") || 
				splitedString[0].StartsWith("-") ||
			    splitedString[0].StartsWith("*") ||
				splitedString[0].EndsWith("+") ||
				splitedString[0].EndsWith("-") ||
				splitedString[0].EndsWith("*") ||
				splitedString[1].StartsWith("+") ||
				splitedString[1].StartsWith("-") ||
				splitedString[1].StartsWith("*") ||
				splitedString[1].EndsWith("+") ||
				splitedString[1].EndsWith("-") ||
				splitedString[1].EndsWith("*") ||
				splitedString[0].Contains("+*") ||
				splitedString[0].Contains("*+") ||
				splitedString[0].Contains("-*") ||
				splitedString[0].Contains("*-") ||
				splitedString[1].Contains("+*") ||
				splitedString[1].Contains("*+") ||
				splitedString[1].Contains("-*") ||
				splitedString[1].Contains("*-") ||
				splitedString[0].Contains("(*") ||
				splitedString[1].Contains(")*") ||
				splitedString[0].Contains("(+") ||
				splitedString[1].Contains(")+") ||
				splitedString[0].Contains("(-") ||
				splitedString[1].Contains(")-") ||
				splitedString[0].Contains("*)") ||
				splitedString[1].Contains("*)") ||
				splitedString[0].Contains("+)") ||
				splitedString[1].Contains("+)") ||
				splitedString[0].Contains("-)") ||
				splitedString[1].Contains("-)") ||
				splitedString[0].Contains(")0") ||
				splitedString[0].Contains(")1") ||
				splitedString[0].Contains(")2") ||
				splitedString[0].Contains(")3") ||
				splitedString[0].Contains(")4") ||
				splitedString[0].Contains(")5") ||
				splitedString[0].Contains(")6") ||
				splitedString[0].Contains(")7") ||
				splitedString[0].Contains(")8") ||
				splitedString[0].Contains(")9"))
			{
				Debug.Log("Wrong, Left side: " + splitedString[0] + ", Right side: " + splitedString[1]);
				isCorrect = false;
			}
			else
			{
				// Both sides pass through Evaluate, so an unparsable side becomes NaN instead of
				// an exception.
				double leftSide = Evaluate(splitedString[0]);
				double rightSide = Evaluate(splitedString[1]);

				Debug.Log("Left side: " + leftSide.ToString() + ", Right side: " + rightSide.ToString());

				if (leftSide.ToString() == "NaN" || rightSide.ToString() == "NaN" || rightSide != leftSide)
				{
					Debug.Log("Wrong, got null side!!");
					isCorrect = false;
				}
				else if (rightSide == leftSide)
				{
					Debug.Log("Correct!!");
					isCorrect = true;
				}
			}
		}
		else
		{
			// Example: "8+4=12" splits into "8+4" and "12", no rule matches, and both sides
			// evaluate to 12, so the answer is correct.
			string[] splitedString = currentUserEquationString.Split('=');

			// check the all side double sign..
			if (splitedString[0].StartsWith("+") ||
				splitedString[0].StartsWith("-") ||
				splitedString[0].StartsWith("x") ||
				splitedString[0].EndsWith("+") ||
				splitedString[0].EndsWith("-") ||
				splitedString[0].EndsWith("x") ||
				splitedString[1].StartsWith("+") ||
				splitedString[1].StartsWith("-") ||
				splitedString[1].StartsWith("x") ||
				splitedString[1].EndsWith("+") ||
				splitedString[1].EndsWith("-") ||
				splitedString[1].EndsWith("x") ||
				splitedString[0].Contains("++") ||
				splitedString[1].Contains("++") ||
				splitedString[0].Contains("--") ||
				splitedString[1].Contains("--") ||
				splitedString[0].Contains("+-") ||
				splitedString[1].Contains("+-") ||
				splitedString[0].Contains("-+") ||
				splitedString[1].Contains("-+"))
			{
				Debug.Log("Wrong equation symbol!!");
				isCorrect = false;
			}
			else
			{
				double leftSide = Evaluate(splitedString[0]);
				double rightSide = Evaluate(splitedString[1]);

				Debug.Log("Left side: " + leftSide + ", Right side: " + rightSide);

				if (rightSide == leftSide)
				{
					Debug.Log("Correct!!");
					isCorrect = true;
				}
				else if (leftSide.ToString() == "NaN" || rightSide.ToString() == "NaN" || rightSide != leftSide)
				{
					Debug.Log("Wrong!!");
					isCorrect = false;
				}
			}
		}

		return isCorrect;
	}

	/// <summary>
	/// Toggles every piece's collider, hidden ones included; this is the single switch that allows
	/// or stops pieces from being dragged onto the path.
	/// </summary>
	void OnOffHexagonPiecesCollider(bool in_isOn)
	{
		for (int i = 0; i < hexagonPiecesArray.Length; i++)
		{
			hexagonPiecesArray[i].GetComponent<BoxCollider2D>().enabled = in_isOn;
		}
	}

	public void DeactiveLinkLine()
	{
		link12LineObject.SetActive(false);
		link13LineObject.SetActive(false);
		link14LineObject.SetActive(false);
		link23LineObject.SetActive(false);
		link25LineObject.SetActive(false);
		link34LineObject.SetActive(false);
		link35LineObject.SetActive(false);
		link36LineObject.SetActive(false);
		link37LineObject.SetActive(false);
		link47LineObject.SetActive(false);
		link56LineObject.SetActive(false);
		link67LineObject.SetActive(false);
	}

	/// <summary>
	/// The order of the two IDs does not matter. A pair that is not linkable matches no branch and
	/// changes nothing.
	/// </summary>
	public void ActivateAndDeactivateParticularLinkLine(int in_previousID, int in_newID, bool in_isActivate)
	{
		if (in_isActivate)
		{
			if ((in_previousID == 1 && in_newID == 2) || (in_previousID == 2 && in_newID == 1))
			{
				link12LineObject.SetActive(true);
			}
			else if ((in_previousID == 1 && in_newID == 3) || (in_previousID == 3 && in_newID == 1))
			{
				link13LineObject.SetActive(true);
			}
			else if ((in_previousID == 1 && in_newID == 4) || (in_previousID == 4 && in_newID == 1))
			{
				link14LineObject.SetActive(true);
			}
			else if ((in_previousID == 2 && in_newID == 3) || (in_previousID == 3 && in_newID == 2))
			{
				link23LineObject.SetActive(true);
			}
			else if ((in_previousID == 2 && in_newID == 5) || (in_previousID == 5 && in_newID == 2))
			{
				link25LineObject.SetActive(true);
			}
			else if ((in_previousID == 3 && in_newID == 4) || (in_previousID == 4 && in_newID == 3))
			{
				link34LineObject.SetActive(true);
			}
			else if ((in_previousID == 3 && in_newID == 5) || (in_previousID == 5 && in_newID == 3))
			{
				link35LineObject.SetActive(true);
			}
			else if ((in_previousID == 3 && in_newID == 6) || (in_previousID == 6 && in_newID == 3))
			{
				link36LineObject.SetActive(true);
			}
			else if ((in_previousID == 3 && in_newID == 7) || (in_previousID == 7 && in_newID == 3))
			{
				link37LineObject.SetActive(true);
			}
			else if ((in_previousID == 4 && in_newID == 7) || (in_previousID == 7 && in_newID == 4))
			{
				link47LineObject.SetActive(true);
			}
			else if ((in_previousID == 5 && in_newID == 6) || (in_previousID == 6 && in_newID == 5))
			{
				link56LineObject.SetActive(true);
			}
			else if ((in_previousID == 6 && in_newID == 7) || (in_previousID == 7 && in_newID == 6))
			{
				link67LineObject.SetActive(true);
			}
		}
		else if (in_isActivate == false)
		{
			if ((in_previousID == 1 && in_newID == 2) || (in_previousID == 2 && in_newID == 1))
			{
				link12LineObject.SetActive(false);
			}
			else if ((in_previousID == 1 && in_newID == 3) || (in_previousID == 3 && in_newID == 1))
			{
				link13LineObject.SetActive(false);
			}
			else if ((in_previousID == 1 && in_newID == 4) || (in_previousID == 4 && in_newID == 1))
			{
				link14LineObject.SetActive(false);
			}
			else if ((in_previousID == 2 && in_newID == 3) || (in_previousID == 3 && in_newID == 2))
			{
				link23LineObject.SetActive(false);
			}
			else if ((in_previousID == 2 && in_newID == 5) || (in_previousID == 5 && in_newID == 2))
			{
				link25LineObject.SetActive(false);
			}
			else if ((in_previousID == 3 && in_newID == 4) || (in_previousID == 4 && in_newID == 3))
			{
				link34LineObject.SetActive(false);
			}
			else if ((in_previousID == 3 && in_newID == 5) || (in_previousID == 5 && in_newID == 3))
			{
				link35LineObject.SetActive(false);
			}
			else if ((in_previousID == 3 && in_newID == 6) || (in_previousID == 6 && in_newID == 3))
			{
				link36LineObject.SetActive(false);
			}
			else if ((in_previousID == 3 && in_newID == 7) || (in_previousID == 7 && in_newID == 3))
			{
				link37LineObject.SetActive(false);
			}
			else if ((in_previousID == 4 && in_newID == 7) || (in_previousID == 7 && in_newID == 4))
			{
				link47LineObject.SetActive(false);
			}
			else if ((in_previousID == 5 && in_newID == 6) || (in_previousID == 6 && in_newID == 5))
			{
				link56LineObject.SetActive(false);
			}
			else if ((in_previousID == 6 && in_newID == 7) || (in_previousID == 7 && in_newID == 6))
			{
				link67LineObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Prepares a blank board for SetUpQuestionDetail. It clears the answer strings, hides the
	/// answer label, resets bees and honey pot, and makes the hexagon group transparent so the
	/// transition can fade it in. It also clears the path and reactivates every piece with an empty
	/// label.
	/// </summary>
	void ResetObjectsBeforeQuestion()
	{
		userAnswerString = string.Empty;
		displayedAnswerString = string.Empty;

		displayAnswerLabelObject.SetActive(false);

		ResetBeeHiveObjects();

		hexagonObjectParent.GetComponent<UIWidget>().alpha = 0.0f;

		ResetAnswerEquation();

		for (int i = 0; i < hexagonPiecesArray.Length; i++)
		{
			hexagonPiecesArray[i].SetActive(true);
			hexagonPiecesArray[i].GetComponentInChildren<UILabel>().text = string.Empty;
		}
	}

	void ResetQuestion()
	{
		userAnswerString = string.Empty;
	}

	/// <summary>
	/// Used after a wrong tutorial answer: it clears the path and reopens input without starting
	/// the timer.
	/// </summary>
	void ResetQuestionForTutorial()
	{
		userAnswerString = string.Empty;
		ResetAnswerEquation();
		OnOffHexagonPiecesCollider(true);
		isGaming = true;
		isOffGame = false;
	}

	/// <summary>
	/// Random.Range(0,5) with ints returns 0 to 4, so 0 or 1 (two chances in five) makes a bee face
	/// left, unflipped, and 2 to 4 makes it face right, flipped. Every bee is scaled to zero so it
	/// stays hidden until the feedback scales it up.
	/// </summary>
	void ResetBeeHiveObjects()
	{
		for (int i = 0; i < beesObjectArray.Length; i++)
		{
			UI2DSprite currentBeeSprite = beesObjectArray[i].GetComponent<UI2DSprite>();
			beesObjectArray[i].transform.localPosition = beesInitialPositionArray[i];
			currentBeeSprite.sprite2D = happyBeeSprite;
			currentBeeSprite.MakePixelPerfect();

			int randomRotation = Random.Range(0,5);
			if (randomRotation < 2)
			{
				beesIsTurnLeftArray[i] = true;
				currentBeeSprite.flip = UIBasicSprite.Flip.Nothing;
			}
			else
			{
				beesIsTurnLeftArray[i] = false;
				currentBeeSprite.flip = UIBasicSprite.Flip.Horizontally;
			}

			beesObjectArray[i].transform.localScale = Vector3.zero;
		}

		lightGlowObject.GetComponent<UI2DSprite>().alpha = 0.0f;
		lightRayParentObject.GetComponent<UIWidget>().alpha = 0.0f;

		honeyPotObject.transform.localPosition = Vector3.zero;
		honeyPotObject.transform.localScale = Vector3.zero;
	}

	void OnOffButtons(bool in_isOn)
	{
		if (in_isOn == true)
		{
			if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
			{
			}
			else if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
			{
				
			}		
		}
		else if (in_isOn == false)
		{
			
		}
	}

	/// <summary>
	/// Hides the overlay root, the tap catcher, every tutorial step and every highlight.
	/// </summary>
	private void OffAllInteractiveTutorialObjects()
	{
		tutorialMainParent.SetActive(false);

		tapAnywhereContainer.SetActive(false);

		foreach (GameObject currentObject in tutorialStepObjectList)
		{
			currentObject.SetActive(false);
		}

		foreach (GameObject currentObject in tutorialHighlightList)
		{
			currentObject.SetActive(false);
		}
	}

	/// <summary>
	/// Both clips are started at once through PlayOneShot, so the tick and the note play over each
	/// other.
	/// </summary>
	void PlayHexagonPiecesSound(int in_index, bool in_isLast)
	{
		if (in_isLast == false)
		{
			sfxAudioSource.PlayOneShot(hexagonPiecesTickAudio[in_index]);
			sfxAudioSource.PlayOneShot(hexagonPiecesMusicalAudio[in_index]);
		}
		else
		{
			Debug.Log("play last tap");
			sfxAudioSource.PlayOneShot(hexagonPiecesTickAudio[in_index]);
			sfxAudioSource.PlayOneShot(hexagonPiecesMusicalAudio[hexagonPiecesMusicalAudio.Length - 1]);
		}
	}

	/// <summary>
	/// Fades the hexagon group to full alpha over 0.3 seconds with a bounce, then waits 0.4
	/// seconds. If the timer ran out during the wait, input stays closed. Otherwise pieces become
	/// draggable, and the countdown and tick sound start only outside the tutorial.
	/// </summary>
	IEnumerator StartQuestionTransitionAnimation()
	{
		Debug.Log("Start question transition!!");

		TweenAlpha.Begin(hexagonObjectParent, 0.3f, 1.0f, 0.0f).method = UITweener.Method.BounceIn;
		yield return new WaitForSeconds(0.4f);
		if (isEndGame)
		{
			yield break;
		}
		OnOffHexagonPiecesCollider(true);
		isGaming = true;
		isOffGame = false;

		if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
		{
			isCountingTimer = false;
		}
		else
		{
			isCountingTimer = true;
			timeTickAudioSource.Play();
		}
	}


	#region Running feedback animation


	/// <summary>
	/// Waits 0.2 seconds, starts the transition without waiting for it, then after 0.7 seconds
	/// more, by which time the transition's 0.4 second wait is over, shows tutorial step 0 and its
	/// highlights.
	/// </summary>
	IEnumerator RunAnimationOfInitializingTutorialQuestion()
	{
		Debug.Log("run animation of initializing tutorial question");
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(StartQuestionTransitionAnimation());
		yield return new WaitForSeconds(0.7f);

		tutorialMainParent.SetActive(true);

		tutorialStepObjectList[0].SetActive(true);
		tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);

		foreach (GameObject currentObject in tutorialHighlightList)
		{
			currentObject.SetActive(true);
		}
	}

	/// <summary>
	/// A correct answer moves the tutorial to step 1 after 0.8 seconds. A wrong answer shows the
	/// retry text, resets the path and input after one second, and restores the instructions one
	/// second later. isRunningFeedbackAnimation stays set here until ProceedToPlayingGame clears
	/// it.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
	{
		Debug.Log("run animation of submitting answer during tutorial");
		yield return new WaitForSeconds(0.3f);

		if (isCorrect == true)
		{
			yield return new WaitForSeconds(0.5f);

			tutorialStepObjectList[0].SetActive(false);
			tutorialStepObjectList[1].SetActive(true);
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);

			yield return new WaitForSeconds(0.1f);
		}
		else
		{
			tutorial1Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);

			yield return new WaitForSeconds(1.0f);

			ResetQuestionForTutorial();

			yield return new WaitForSeconds(1.0f);

			tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
		}
	}

	/// <summary>
	/// The short delay comes before the same transition that reopens input and starts the
	/// countdown.
	/// </summary>
	IEnumerator RunAnimationOfInitializingQuestion()
	{
		Debug.Log("run animation of initializing question");
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(StartQuestionTransitionAnimation());
	}

	/// <summary>
	/// Plays a correct or wrong sequence, then records the answer in a JsonAnswer with the question
	/// id and the built string. The score is the base correct count times 1000, so three correct
	/// answers give "3000". Finally it decides between ending the game and the next question.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswer()
	{
		Debug.Log("run animation of submitting answer: " + userAnswerString);
		JsonAnswer userAnswer = new JsonAnswer();

		yield return new WaitForSeconds(0.3f);

		if (isCorrect == true)
		{
			Debug.Log("show correct feedback");

			for(int i = 0; i < beesObjectArray.Length; i++)
			{
				TweenScale.Begin(beesObjectArray[i], 0.3f, Vector3.one);
			}

			yield return new WaitForSeconds(0.5f);

			for (int i = 0; i < beesObjectArray.Length; i++)
			{
				if (beesIsTurnLeftArray[i] == true)
				{
					// Left-facing bees fly off to x -1000 and right-facing ones to x 1000, each at
					// a random height between -1000 and 1000.
					TweenPosition.Begin(beesObjectArray[i], 1.5f, new Vector3(-1000.0f, Random.Range(-1000.0f, 1000.0f), 0.0f));
				}
				else
				{
					TweenPosition.Begin(beesObjectArray[i], 1.5f, new Vector3(1000.0f, Random.Range(-1000.0f, 1000.0f), 0.0f));
				}
			}

			sfxAudioSource.PlayOneShot(beeMovingAudio);

			TweenAlpha.Begin(hexagonObjectParent, 0.3f, 0, 0.0f);

			lightGlowObject.SetActive(true);
			TweenAlpha.Begin(lightGlowObject, 0.2f, 1.0f, 0.0f);

			yield return new WaitForSeconds(0.3f);

			TweenAlpha.Begin(lightGlowObject, 0.2f, 0.5f, 0.0f);

			TweenScale.Begin(honeyPotObject, 0.3f, Vector3.one);
			sfxAudioSource.PlayOneShot(honeyAppearedAudio);

			TweenAlpha.Begin(lightRayParentObject, 0.1f, 1.0f, 0.0f);

			isRotatingLightRay = true;

			yield return new WaitForSeconds(0.5f);

			GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
			ShowCorrect();

			yield return new WaitForSeconds(1.5f);

			// The base class's correct count, used for the score, and the local
			// userTotalCorrectCount shown on the label are both incremented on each correct
			// answer.
			IncreaseUserCorrectCount();
			userAnswer.correct = "1";

			TweenScale.Begin(honeyPotObject, 0.3f, new Vector3(0.2f, 0.2f, 0.2f));
			TweenPosition.Begin(honeyPotObject, 0.3f, new Vector3(-275.0f, 570.0f, 0.0f));

			TweenAlpha.Begin(lightRayParentObject, 0.1f, 0.0f, 0.0f);
			TweenAlpha.Begin(lightGlowObject, 0.1f, 0.0f, 0.0f);

			yield return new WaitForSeconds(0.2f);

			TweenScale.Begin(honeyPotObject, 0.1f, new Vector3(0.5f, 0.5f, 0.5f));

			yield return new WaitForSeconds(0.1f);
			TweenScale.Begin(honeyPotObject, 0.1f, new Vector3(0.0f, 0.0f, 0.0f));

			userTotalCorrectCount++;
			questionCountLabelObject.GetComponent<UILabel>().text = userTotalCorrectCount.ToString();

			// The counter label turns red below six correct answers and green from six onward.
			if (userTotalCorrectCount < 6)
			{
				questionCountLabelObject.GetComponent<UILabel>().color = Color.red;
			}
			else if (userTotalCorrectCount >= 6)
			{
				questionCountLabelObject.GetComponent<UILabel>().color = Color.green;
			}
		}
		else
		{
			userEquationLabelObject.GetComponent<UILabel>().text = string.Empty;
			displayAnswerLabelObject.GetComponent<UILabel>().text = displayedAnswerString;
			displayAnswerLabelObject.SetActive(true);

			if (isCorrect == false)
			{
				for(int i = 0; i < beesObjectArray.Length; i++)
				{
					beesObjectArray[i].GetComponent<UI2DSprite>().sprite2D = angryBeeSprite;
					beesObjectArray[i].GetComponent<UI2DSprite>().MakePixelPerfect();
				}
			}

			yield return new WaitForSeconds(0.1f);

			for (int i = 0; i < beesObjectArray.Length; i++)
			{
				TweenScale.Begin(beesObjectArray[i], 0.3f, Vector3.one);
			}

			yield return new WaitForSeconds(0.5f);

			for (int i = 0; i < beesObjectArray.Length; i++)
			{
				// On a wrong answer every bee flies upward to y 1500 at a random x between -500
				// and 500.
				TweenPosition.Begin(beesObjectArray[i], 1.5f, new Vector3(Random.Range(-500.0f, 500.0f), 1500.0f, 0.0f));
			}

			sfxAudioSource.PlayOneShot(beeMovingAudio);

			TweenAlpha.Begin(hexagonObjectParent, 0.3f, 0, 0.0f);

			yield return new WaitForSeconds(0.5f);

			GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
			ShowWrong();

			yield return new WaitForSeconds(1.5f);
			userAnswer.correct = "0";
		}

		yield return new WaitForSeconds(0.2f);

		TweenAlpha.Begin(lightRayParentObject, 0.3f, 0.0f, 0.0f);

		userAnswer.question_id = currentQuestionClass.id;
		userAnswer.answer = userAnswerString;
		AddUserAnswerIntoList(userAnswer);
		SetUserScore((GetUserCorrectCount() * 1000).ToString());

		yield return new WaitForSeconds(0.1f);

		// Cleared before the branch below, so a timeout from here on is handled directly by
		// FixedUpdate.
		isRunningFeedbackAnimation = false;

		// A wrong answer in SPEED mode zeroes the correct count and ends the game at once.
		// Otherwise a timeout seen during the animation ends the game, and in every other case
		// play continues with the next question.
		if (isCorrect == false && gameTypeID == GameSetting.GameTypeID.SPEED)
		{
			ResetUserCorrectCount();
			EndGame();
		}
		else if (isJumpToResult == true)
		{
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

	#endregion
}
