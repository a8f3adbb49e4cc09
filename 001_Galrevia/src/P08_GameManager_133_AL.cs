/*
 * Runs a timed honeycomb puzzle: the player drags across adjacent hexagon pieces to chain number
 * and operator tokens into an equation, and the chain counts as correct when both sides of its "="
 * evaluate equal. Questions come from JSON, either as a flat list in normal mode or grouped by
 * difficulty in adaptive mode, or from five built-in questions for the tutorial. Each question's
 * tokens are laid out along a path of piece IDs chosen by a one-letter code. Update turns a
 * pointer release into a reset of a partial chain or, once every visible piece is chained, a
 * submission, while FixedUpdate runs a countdown that forces a submission when it expires. The
 * flags isGaming, isOffGame and isEndGame are shared by input, timer and coroutines to decide
 * which of them may still act.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Text.RegularExpressions;

/// <summary>
/// Game manager for one puzzle type, built on the base game manager's hooks. The base class drives
/// the sequence OnStart, SetUpGame, OnGameStarted or ProceedToGameTutorial, InitializeQuestion,
/// OnAnswerSubmitted, and NextQuestion or EndGame; this class fills in what each step does for the
/// hexagon board.
/// </summary>
public class P08_GameManager_133_AL : GameManager_ZapZapMath
{
	#region overied classes

	/// <summary>
	/// Typed response wrapper; the `new` property hides the base `data`, so Json.NET fills this
	/// typed version, and reads through the base type see the base property instead.
	/// </summary>
	public class JsonResponse_P133 : GameManager_ZapZapMath.JsonResponse
	{
		public new ResponseData_P133 data { get; set; }
	}

	/// <summary>
	/// Holds `questions`, the flat list used in normal mode, and `all_questions`, the
	/// per-difficulty groups used in adaptive mode.
	/// </summary>
	public class ResponseData_P133 :  GameManager_ZapZapMath.ResponseData
	{
		public new List<ResponseQuestion_P133> questions { get; set; }
		public new List<ResponseQuestion_P133_Question> all_questions { get; set; }
	}

	/// <summary>
	/// One difficulty group for adaptive mode; `difficulty` is kept as a string and is parsed with
	/// int.Parse in DeserializeObjectFromJson, so it must be numeric.
	/// </summary>
	public class ResponseQuestion_P133_Question
	{
		public string difficulty { get; set; }
		public List<ResponseQuestion_P133> questions { get; set; }
	}

	/// <summary>
	/// One puzzle. param_1 to param_7 are the equation's tokens in reading order; a question with
	/// five or six tokens leaves the trailing params empty. hexagon_path is the letter code that
	/// ReturnHexagonArrangement turns into the piece IDs carrying those tokens.
	/// </summary>
	public class ResponseQuestion_P133 : GameManager_ZapZapMath.ResponseQuestion
	{
		public new string param_1 { get; set; }
		public new string param_2 { get; set; }
		public new string param_3 { get; set; }
		public new string param_4 { get; set; }
		public new string param_5 { get; set; }
		public new string param_6 { get; set; }
		public new string param_7 { get; set; }
		public new string hexagon_path { get; set; }
	}

	#endregion

	#region original classes

	/// <summary>
	/// Whole deserialized response; everything reads questions from it after
	/// DeserializeObjectFromJson has run.
	/// </summary>
	private JsonResponse_P133 questionData;
	/// <summary>
	/// Question currently on the board; its id is sent with the answer record and its tokens fill
	/// the labels.
	/// </summary>
	private ResponseQuestion_P133 currentQuestionClass = new ResponseQuestion_P133();
	/// <summary>
	/// Built-in questions, rebuilt by GenerateDummyQuestions and indexed with the base class's
	/// current question index during the tutorial.
	/// </summary>
	private List<ResponseQuestion_P133> dummyQuestionList;
	private ResponseQuestion_P133 dummyQuestion1 = new ResponseQuestion_P133();
	private ResponseQuestion_P133 dummyQuestion2 = new ResponseQuestion_P133();
	private ResponseQuestion_P133 dummyQuestion3 = new ResponseQuestion_P133();
	private ResponseQuestion_P133 dummyQuestion4 = new ResponseQuestion_P133();
	private ResponseQuestion_P133 dummyQuestion5 = new ResponseQuestion_P133();

	/// <summary>
	/// Pieces chained so far, in drag order; the last entry is the one a new piece must be adjacent
	/// to.
	/// </summary>
	public List<GameObject> registeredPieceList = new List<GameObject>();
	/// <summary>
	/// Index i holds the piece whose ID is i + 1, as set in OnStart; arrangement IDs are turned
	/// back into indexes by subtracting 1.
	/// </summary>
	public GameObject[] hexagonPiecesArray = new GameObject[7];
	/// <summary>
	/// Copies of the board used to replay the intended path after a wrong answer, indexed by piece
	/// ID minus 1 like hexagonPiecesArray.
	/// </summary>
	public GameObject[] answerHexagonPiecesArray = new GameObject[7];
	/// <summary>
	/// Token labels on the answer copies, indexed by piece ID minus 1.
	/// </summary>
	public UILabel[] answerPiecesLabelClassArray = new UILabel[7];

	[Header ("Other Objects")]
	public GameObject[] beesObjectArray = new GameObject[7];
	/// <summary>
	/// Each bee's starting local position, captured in OnStart so ResetBeeHiveObjects can put the
	/// bees back after they fly off.
	/// </summary>
	private Vector3[] beesInitialPositionArray = new Vector3[7];
	/// <summary>
	/// Per bee, whether it faces left this round; picked in ResetBeeHiveObjects and used to choose
	/// the side it leaves by on a correct answer.
	/// </summary>
	private bool[] beesIsTurnLeftArray = new bool[7];

	/// <summary>
	/// While this panel's x scale is above 0.2, FixedUpdate pauses the countdown.
	/// </summary>
	public GameObject animatorPanel;

	public bool isInteractiveTutorial;
	public bool isCorrect;
	public int currentQuestionId;
	private int ownQuestionIndex;
	public bool isTutorialAnswered;
	public int totalQuestionAvailabel;
	public int userTotalCorrectCount;
	public string userAnswerString;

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

	public float gameTimeCountdown;
	public float timerPerLvl;
	public GameObject timerRoundSpriteObject;
	private string currentUserEquationString;
	/// <summary>
	/// Next free slot in userEquationArray, which is also the count of chained pieces. It is
	/// compared with totalPiecesAvailable to decide between reset and submission.
	/// </summary>
	public int userEquationIndex;
	/// <summary>
	/// 5, 6 or 7, depending on how many params the current question fills; it is the chain length
	/// needed before a release submits.
	/// </summary>
	public int totalPiecesAvailable;
	public string[] userEquationArray;
	/// <summary>
	/// Piece IDs in token order: param_k sits on the piece whose ID is generatedArrangementArray[k
	/// - 1].
	/// </summary>
	public int[] generatedArrangementArray;

	public GameObject hexagonObjectParent;
	public GameObject undraggableObject;

	/// <summary>
	/// One line object per adjacent pair accepted by CheckIsLinkable, 12 pairs in all; the digits
	/// name the two piece IDs it joins.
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

	[Header ("Answer Objects")]
	public CorrectAnswerDisplay answerDisplayScript;

	public UILabel answerLabelClass;
	/// <summary>
	/// Same 12 pairs as the link lines above, drawn on the answer copy while the intended path is
	/// replayed.
	/// </summary>
	public GameObject answerLink12LineObject;
	public GameObject answerLink13LineObject;
	public GameObject answerLink14LineObject;
	public GameObject answerLink23LineObject;
	public GameObject answerLink25LineObject;
	public GameObject answerLink34LineObject;
	public GameObject answerLink35LineObject;
	public GameObject answerLink36LineObject;
	public GameObject answerLink37LineObject;
	public GameObject answerLink47LineObject;
	public GameObject answerLink56LineObject;
	public GameObject answerLink67LineObject;

	public Sprite happyBeeSprite;
	public Sprite angryBeeSprite;

	public GameObject honeyPotObject;
	public GameObject lightGlowObject;
	public GameObject lightRayParentObject;
	/// <summary>
	/// While true, FixedUpdate turns the light rays 0.5 degrees every fixed step.
	/// </summary>
	bool isRotatingLightRay;
	/// <summary>
	/// Set when the countdown expires, so OnAnswerSubmitted grades a fixed false equation rather
	/// than the partial chain.
	/// </summary>
	bool isJumpToResult;
	/// <summary>
	/// All tokens of the current question joined, shown as the correct equation after a wrong
	/// answer.
	/// </summary>
	string displayedAnswerString;

	public AudioClip beeMovingAudio;
	public AudioClip honeyAppearedAudio;
	public AudioClip timeTickAudio;
	public AudioClip[] hexagonPiecesMusicalAudio;
	public AudioClip[] hexagonPiecesTickAudio;
	public AudioSource timeTickAudioSource;
	public AudioSource sfxAudioSource;

	public GameObject blackCoverSpriteObject;

	public VoiceOverAssetBundleHandler gameVoiceOverHandler;
	public VoiceOverAssetBundleHandler numberVoiceOverHandler;
	public NumberStatementVoiceOver numberStatementVO;

	[NonSerialized]
	private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

	#endregion

	#region overrided methods

	/// <summary>
	/// Parses the response. In adaptive mode it also hands the data to the adaptive manager when
	/// online and reports how many questions each difficulty has. Example: groups "1" with 8
	/// questions and "2" with 5 give {1: 8, 2: 5}. A repeated difficulty makes Dictionary.Add
	/// throw, and a non-numeric one makes int.Parse throw.
	/// </summary>
	protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P133>(jsonString);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            Dictionary<int, int> dict = new Dictionary<int, int>();
            var datas = questionData.data.all_questions;
            for (int dataCounter = 0, dataAmount = datas.Count; dataCounter < dataAmount; dataCounter++)
            {
                dict.Add(int.Parse(datas[dataCounter].difficulty), datas[dataCounter].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(dict);
        }
	}

    /// <summary>
    /// Linear scan of the adaptive groups; returns the first group whose difficulty string matches
    /// exactly, or null when none does.
    /// </summary>
    private List<ResponseQuestion_P133> GetQuestions(string difficulty)
    {
        var datas = questionData.data.all_questions;
        for (int dataCounter = 0, dataAmount = datas.Count; dataCounter < dataAmount; dataCounter++)
        {
            if (datas[dataCounter].difficulty == difficulty)
            {
                return datas[dataCounter].questions;
            }
        }
        return null;
    }

    protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
	{
		return questionData.data;
	}

	/// <summary>
	/// Picks the question for the current state. The tutorial and the dummy-data flag both use the
	/// built-in list. Normal mode indexes the flat JSON list with the base class index. Adaptive
	/// mode takes the group for the manager's current difficulty and the manager's own index within
	/// it. The last line covers any other game mode.
	/// </summary>
	protected ResponseQuestion_P133 GetCurrentQuestion()
	{
		if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
		{
			if(!useDummyData)
			{
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    // Difficulty is matched as a string, so the level must render exactly as the
                    // JSON stores it, e.g. 3 matches "3" but not "03".
                    List<ResponseQuestion_P133> filteredQuestions = GetQuestions(difficulty.ToString());
                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return filteredQuestions[questionIndex];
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

        return dummyQuestionList[GetCurrentQuestionIndex()];
	}

	/// <summary>
	/// One-time setup before any question. Piece IDs are assigned here from array order, and
	/// colliders stay off until StartQuestionTransitionAnimation turns them on. Bee start positions
	/// are recorded while the bees are still in place. isOffGame starts true, so pointer releases
	/// do nothing yet.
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
		isPressingScreen = false;
		isTouchingScreen = false;
		isGaming = false;
		isOffGame = true;

		for (int piecesCounter = 0; piecesCounter < hexagonPiecesArray.Length; piecesCounter++)
		{
			// ID = index + 1, so the seven slots get IDs 1 to 7; CheckIsLinkable and the
			// arrangement codes rely on this numbering.
			hexagonPiecesArray [piecesCounter].GetComponent<P08_PiecesScript_119_AL> ().piecesID = piecesCounter +1;
		}

		OnOffHexagonPiecesCollider (false);

		for(int beeCounter = 0; beeCounter < beesObjectArray.Length; beeCounter++)
		{
			beesObjectArray [beeCounter].SetActive (true);
			beesInitialPositionArray [beeCounter] = beesObjectArray [beeCounter].transform.localPosition;
		}
		userTotalCorrectCount = 0;
		gameTimeCountdown = timerPerLvl;
		isCountingTimer = false;
		isJumpToResult = false;
		isRotatingLightRay = false;
		ownQuestionIndex = 0;
		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive (true);
		GenerateDummyQuestions ();
		Debug.Log ("on start() now");
	}

	protected override void SetUpGame()
	{
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // The adaptive manager calls back into InitializeQuestion both for a new question and
            // for a replayed one.
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized()
	{

	}

	protected override void OnGameStarted()
	{
		InitializeQuestion ();
	}

	protected override void OnGameEnded()
	{
		isGaming = false;
		isCountingTimer = false;
		timeTickAudioSource.Stop ();
	}

	/// <summary>
	/// Clears the board, then fills it from the built-in list in the tutorial or from real data
	/// once the game has started. Each branch sets useDummyData through its SetUp method before
	/// GetCurrentQuestion reads it. Any other status only resets the board.
	/// </summary>
	protected override void InitializeQuestion()
	{
		Debug.Log ("initialize question for state" + GetCurrentGameStatus().ToString());
		ResetObjectsBeforeQuestion ();
		if (GetCurrentGameStatus () == GameStatus.TUTORIAL) 
		{
			isInteractiveTutorial = true;
			isTutorialAnswered = false;
			SetUpDummyQuestion ();
			StartCoroutine (RunAnimationOfInitializingTutorialQuestion ());
		} 
		else if (GetCurrentGameStatus () == GameStatus.GAME_STARTED) 
		{
			SetUpRealQuestion ();
			StartCoroutine (RunAnimationOfInitializingQuestion ());
		} 
		Debug.Log ("finish initialize question");
	}

	protected override void ProceedToGameTutorial()
	{
		Debug.Log ("proceed to game tutorial () now");
        InitializeQuestion();
	}

	protected override void ProceedToPlayingGame()
	{
		Debug.Log ("proceed to play in game () now");
		StartGame ();
	}

	/// <summary>
	/// Grades the current chain and starts the matching feedback. It stops the timer and tick sound
	/// first, so the countdown cannot fire again during the animation.
	/// </summary>
	protected override void OnAnswerSubmitted()
	{
		timeTickAudioSource.Stop ();
		isCountingTimer = false;
		gameObject.GetComponent<RandomTScaleScript> ().OnOffPreMotionHand (ReturnCurrentDifficulty(), false);

		if (isJumpToResult) 
		{
			// "1+1=0" splits into "1+1" and "0", which evaluate to 2 and 0, so a timed-out
			// question is always graded wrong.
			currentUserEquationString = "1+1=0";
		}
		isCorrect = FormingUserEquation ();

		// The graded string is what gets stored and sent as the player's answer.
		userAnswerString = currentUserEquationString;
		Debug.Log ("check user answer: " + userAnswerString);
		if (GetCurrentGameStatus () == GameStatus.GAME_STARTED) 
		{
			RunSubmittingAnswer ();
		}
		else if (GetCurrentGameStatus () == GameStatus.TUTORIAL) 
		{
			RunSubmittingAnswerForTutorial ();
		}
	}

	protected override void RunSubmittingAnswer()
	{
		StartCoroutine (RunAnimationOfSubmittingAnswer ());
	}

	protected override void RunSubmittingAnswerForTutorial()
	{
		StartCoroutine (RunAnimationOfSubmittingAnswerDuringTutorial ());
	}

	protected override void RunNextQuestionAnimation()
	{
		Debug.Log("run next question animation");
		InitializeQuestion ();
	}

	#endregion



	public void GoToNextTutorialStep()
	{
		Debug.Log ("go to next tutorial step");
	}

	/// <summary>
	/// Fills the five built-in questions, difficulties 1 to 5, with five or seven tokens each. The
	/// question objects are fields and are overwritten in place on each call, while the list is
	/// recreated. Example: question 3 is 2 + 2 + 3 = 7 on path "l", IDs (1,4,7,3,2,5,6), so "2"
	/// sits on piece 1, "+" on piece 4, and so on.
	/// </summary>
	protected override void GenerateDummyQuestions()
	{
		dummyQuestionList = new List<ResponseQuestion_P133> ();
		dummyQuestion1.id = "1";
		dummyQuestion1.difficulty = "1";
		dummyQuestion1.param_1 = "1430";
		dummyQuestion1.param_2 = "+";
		dummyQuestion1.param_3 = "1170";
		dummyQuestion1.param_4 = "=";
		dummyQuestion1.param_5 = "2600";
		dummyQuestion1.param_6 = String.Empty;
		dummyQuestion1.param_7 = String.Empty;
		dummyQuestion1.hexagon_path = "n";

		dummyQuestion2.id = "2";
		dummyQuestion2.difficulty = "2";
		dummyQuestion2.param_1 = "8";
		dummyQuestion2.param_2 = "+";
		dummyQuestion2.param_3 = "4";
		dummyQuestion2.param_4 = "=";
		dummyQuestion2.param_5 = "12";
		dummyQuestion2.param_6 = String.Empty;
		dummyQuestion2.param_7 = String.Empty;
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

		dummyQuestionList.Add (dummyQuestion1);
		dummyQuestionList.Add (dummyQuestion2);
		dummyQuestionList.Add (dummyQuestion3);
		dummyQuestionList.Add (dummyQuestion4);
		dummyQuestionList.Add (dummyQuestion5);
	}

	/// <summary>
	/// Tracks press state for both touch and mouse. On release it either clears a partial chain or,
	/// when the chain is complete, closes input and submits. While a press is held,
	/// undraggableObject follows the pointer in world space.
	/// </summary>
	void Update()
	{
		if(Input.touchCount > 0)
		{
			if (Input.GetTouch (0).phase == TouchPhase.Began) 
			{
				isTouchingScreen = true;
			}
			// On touch end or cancel: a chain shorter than totalPiecesAvailable is dropped. A full
			// one sets isOffGame and disables colliders before submitting, so a later release
			// cannot submit the same chain again.
			if (Input.GetTouch (0).phase == TouchPhase.Ended || Input.GetTouch (0).phase == TouchPhase.Canceled) 
			{
				undraggableObject.SetActive (false);
				if (isGaming && !isOffGame) 
				{
					if (userEquationIndex < totalPiecesAvailable) 
					{
						Debug.Log ("Reseting equation!!");
						ResetAnswerEquation ();
					} 
					else if (userEquationIndex == totalPiecesAvailable) 
					{
						Debug.Log ("Equation finished!!"+currentUserEquationString);
						isOffGame = true;
						OnOffHexagonPiecesCollider (false);
						// After a timeout isEndGame is already true and the timer has submitted,
						// so a release here only closes input.
						if (!isEndGame) 
						{
							OnAnswerSubmitted ();
						}
					}
				}
				isTouchingScreen = false;
			}
		}
		if (Input.GetMouseButtonDown (0)) 
		{
			isPressingScreen = true;
		}
		// Mouse release mirrors the touch-release logic above, so editor and desktop input behave
		// like touch.
		if (Input.GetMouseButtonUp (0)) 
		{
			undraggableObject.SetActive (false);
			if (isGaming && !isOffGame) 
			{
				if (userEquationIndex < totalPiecesAvailable) 
				{
					Debug.Log ("Reseting equation!!");
					ResetAnswerEquation ();
				} 
				else if (userEquationIndex == totalPiecesAvailable) 
				{
					Debug.Log ("Equation finished!!"+currentUserEquationString);
					isOffGame = true;
					OnOffHexagonPiecesCollider (false);
					if (!isEndGame) 
					{
						OnAnswerSubmitted ();
					}
				}
			}
			isPressingScreen = false;
		}
		if (isPressingScreen || isTouchingScreen) 
		{
			undraggableObject.SetActive (true);
			// UICamera.mainCamera converts screen pixels to world coordinates so the object sits
			// under the pointer.
			mousePosition = UICamera.mainCamera.ScreenToWorldPoint (Input.mousePosition);
			undraggableObject.transform.position = mousePosition;
		}
	}

	/// <summary>
	/// Counts down only while a question is live and the animator panel is shrunk to x scale 0.2 or
	/// less. In FixedUpdate, Time.deltaTime returns the fixed step, so the timer advances by that
	/// amount per call.
	/// </summary>
	void FixedUpdate()
	{
		if (isGaming && isCountingTimer) 
		{
			if(animatorPanel.transform.localScale.x <= 0.2f)
			{
				gameTimeCountdown -= Time.deltaTime;
				// Remaining fraction for the round sprite, e.g. 30 s left of 60 gives a fill of
				// 0.5.
				float timerRoundValue = gameTimeCountdown / timerPerLvl;
				timerRoundSpriteObject.GetComponent<UI2DSprite> ().fillAmount = timerRoundValue;
				// Under 10 seconds the colour tween is switched on with a 0.3 s cycle as a
				// warning.
				if (gameTimeCountdown < 10f) 
				{
					timerRoundSpriteObject.GetComponent<TweenColor> ().enabled = true;
					timerRoundSpriteObject.GetComponent<TweenColor> ().duration = 0.3f;
				}
				// On expiry every gate flag closes and isJumpToResult forces a wrong grade before
				// submitting.
				if (gameTimeCountdown < 0f) 
				{
					isGaming = false;
					isOffGame = true;
					isEndGame = true;
					timeTickAudioSource.Stop ();
					timerRoundSpriteObject.GetComponent<TweenColor> ().enabled = false;
					Debug.Log ("finished time");
					isJumpToResult = true;
					OnAnswerSubmitted ();
				}
			}	
		}
		if (isRotatingLightRay) 
		{
			lightRayParentObject.transform.Rotate (0f, 0f, 0.5f);
		}
	}

	public void OnClickSubmitButton()
	{
		Debug.Log ("pressing submit button");
		OnAnswerSubmitted ();
	}

	public void OnClickResetButton()
	{
		Debug.Log ("pressing reset button");
		// Only clears the stored answer string.
		ResetQuestion ();
	}

	public void OnPressingScreen()
	{
		isPressingScreen = true;
	}

	public void OnReleaseScreen()
	{
		isPressingScreen = false;
	}

	public void OnClickGameButton()
	{
		// Shrinks the black cover to zero over 0.1 s to reveal the board.
		TweenScale.Begin (blackCoverSpriteObject, 0.1f, Vector3.zero);
	}

	/// <summary>
	/// Packs seven piece IDs into an array, in the order given.
	/// </summary>
	public int[] GenerateSevenPiecesHexagonArray(int in_num1, int in_num2, int in_num3, int in_num4,int in_num5 ,int in_num6 ,int in_num7)
	{
		int[] tempGeneratedNumber = new int[7];
		tempGeneratedNumber [0] = in_num1;
		tempGeneratedNumber [1] = in_num2;
		tempGeneratedNumber [2] = in_num3;
		tempGeneratedNumber [3] = in_num4;
		tempGeneratedNumber [4] = in_num5;
		tempGeneratedNumber [5] = in_num6;
		tempGeneratedNumber [6] = in_num7;
		return tempGeneratedNumber;
	}

	/// <summary>
	/// Maps a path code "a" to "p" to the piece IDs that carry param_1 to param_7. Each consecutive
	/// pair is adjacent under CheckIsLinkable, so following the tokens in order is a legal drag.
	/// Example: "n" gives (1,4,7,6,3,2,5): 1-4, 4-7, 7-6, 6-3, 3-2 and 2-5 are all links. An
	/// unknown code logs and returns the all-zero array.
	/// </summary>
	public int[] ReturnHexagonArrangement(string in_code)
	{
		int[] tempGeneratedHexaoganArray = new int[7];
		switch(in_code)
		{
		case "a":
			tempGeneratedHexaoganArray = GenerateSevenPiecesHexagonArray (1, 2, 3, 4, 7, 6, 5);
			break;
		case "b":
			tempGeneratedHexaoganArray = GenerateSevenPiecesHexagonArray (1, 2, 3, 5, 6, 7, 4);
			break;
		case "c":
			tempGeneratedHexaoganArray = GenerateSevenPiecesHexagonArray (1, 2, 5, 3, 4, 7, 6);
			break;
		case "d":
			tempGeneratedHexaoganArray = GenerateSevenPiecesHexagonArray (1, 2, 5, 3, 6, 7, 4);
			break;
		case "e":
			tempGeneratedHexaoganArray = GenerateSevenPiecesHexagonArray (1, 2, 5, 6, 3, 4, 7);
			break;
		case "f":
			tempGeneratedHexaoganArray = GenerateSevenPiecesHexagonArray (1, 2, 5, 6, 7, 3, 4);
			break;
		case "g":
			tempGeneratedHexaoganArray = GenerateSevenPiecesHexagonArray (1, 2, 5, 6, 7, 4, 3);
			break;
		case "h":
			tempGeneratedHexaoganArray = GenerateSevenPiecesHexagonArray (1, 3, 2, 5, 6, 7, 4);
			break;
		case "i":
			tempGeneratedHexaoganArray = GenerateSevenPiecesHexagonArray (1, 3, 4, 7, 6, 5, 2);
			break;
		case "j":
			tempGeneratedHexaoganArray = GenerateSevenPiecesHexagonArray (1, 4, 3, 2, 5, 6, 7);
			break;
		case "k":
			tempGeneratedHexaoganArray = GenerateSevenPiecesHexagonArray (1, 4, 3, 7, 6, 5, 2);
			break;
		case "l":
			tempGeneratedHexaoganArray = GenerateSevenPiecesHexagonArray (1, 4, 7, 3, 2, 5, 6);
			break;
		case "m":
			tempGeneratedHexaoganArray = GenerateSevenPiecesHexagonArray (1, 4, 7, 3, 6, 5, 2);
			break;
		case "n":
			tempGeneratedHexaoganArray = GenerateSevenPiecesHexagonArray (1, 4, 7, 6, 3, 2, 5);
			break;
		case "o":
			tempGeneratedHexaoganArray = GenerateSevenPiecesHexagonArray (1, 4, 7, 6, 5, 2, 3);
			break;
		case "p":
			tempGeneratedHexaoganArray = GenerateSevenPiecesHexagonArray (1, 4, 7, 6, 5, 3, 2);
			break;
		default:
			Debug.Log ("Error in hexagon arrangement code!!"); 
			break;
		}
		return tempGeneratedHexaoganArray;
	}

	/// <summary>
	/// Adjacency of the seven pieces. Piece 3 touches all six others; the outer ring runs
	/// 1-2-5-6-7-4-1. Each pair is listed from both ends, so the test is symmetric, e.g. (2,5) and
	/// (5,2) are both true, while (2,4) is false. A piece is never linkable to itself.
	/// </summary>
	public bool CheckIsLinkable(int in_previousID, int in_newID)
	{
		bool isValid = false;
		if (in_previousID == 1) 
		{
			if (in_newID == 2 || in_newID == 3 || in_newID == 4) 
			{
				isValid = true;
			}
		}
		if (in_previousID == 2) 
		{
			if (in_newID == 1 || in_newID == 3 || in_newID == 5) 
			{
				isValid = true;
			}
		}
		if (in_previousID == 3) 
		{
			if (in_newID == 1 || in_newID == 2 || in_newID == 4 || in_newID == 5 || in_newID == 6 || in_newID == 7) 
			{
				isValid = true;
			}
		}
		if (in_previousID == 4) 
		{
			if (in_newID == 1 || in_newID == 3 || in_newID == 7) 
			{
				isValid = true;
			}
		}
		if (in_previousID == 5) 
		{
			if (in_newID == 2 || in_newID == 3 || in_newID == 6) 
			{
				isValid = true;
			}
		}
		if (in_previousID == 6) 
		{
			if (in_newID == 5 || in_newID == 3 || in_newID == 7) 
			{
				isValid = true;
			}
		}
		if (in_previousID == 7) 
		{
			if (in_newID == 4 || in_newID == 3 || in_newID == 6) 
			{
				isValid = true;
			}
		}
		return isValid;
	}

	/// <summary>
	/// Both SetUp methods set useDummyData before GetCurrentQuestion, because that flag picks the
	/// list it reads from.
	/// </summary>
	private void SetUpDummyQuestion()
	{
		useDummyData = true;
		currentQuestionClass = GetCurrentQuestion ();
		SetUpQuestionDetail ();
	}

	private void SetUpRealQuestion()
	{
		useDummyData = false;
		currentQuestionClass = GetCurrentQuestion ();
		SetUpQuestionDetail ();

	}

	/// <summary>
	/// Evaluates an arithmetic string with XPath number arithmetic. Multiplication must already be
	/// written as "*". Example: "9*3" becomes "9 * 3", and number(9 * 3) gives 27. Anything XPath
	/// cannot read as a number comes back as NaN.
	/// </summary>
	public static double Evaluate(string expression)
	{
		Debug.Log ("expression: " + expression);
		// The empty document exists only to provide a navigator; the expression never refers to
		// its content.
		var loDataTable = new System.Xml.XPath.XPathDocument(new System.IO.StringReader("<r/>"));

		var loNavigator = loDataTable.CreateNavigator();

		// Convert the arithmetic expression into a form
		// that can be passed to the XPathNavigator.Evaluate method.

		string math = expression;
		// Use a regular expression to insert spaces around
		// the +, - and * operators.
		math = new Regex(@"([\+\-\*])").Replace(math, " ${1} ");
		// Replace any occurrences of the / character with the
		// div operator and replace any occurrences of the %
		// character with the mod operator.
		math = math.Replace("/", " div ").Replace("%", " mod ");
		// Call the Evaluate method to evaluate the expression.
		try
		{
			// XPath number() yields a double, so the cast holds for any expression that parses;
			// unparsable input throws and is turned into NaN below.
			return (double)loNavigator.Evaluate("number(" + math + ")");
		}
		catch (System.Exception)
		{
			return double.NaN;
		}
	}

	/// <summary>
	/// Writes the tokens onto the pieces chosen by the path code and onto the matching answer
	/// copies, and hides the pieces a shorter question does not use. The empty state of param_6 and
	/// param_7 selects seven, five or six pieces. Example: dummy question 1, path "n": "1430" on
	/// piece 1, "+" on piece 4, "1170" on piece 7, "=" on piece 6, "2600" on piece 3; pieces 2 and
	/// 5 are hidden.
	/// </summary>
	private void SetUpQuestionDetail()
	{
		Debug.Log ("question: " + currentQuestionClass.param_1 + currentQuestionClass.param_2 + currentQuestionClass.param_3 + currentQuestionClass.param_4 + currentQuestionClass.param_5 + currentQuestionClass.param_6 + currentQuestionClass.param_7 +", path:"+currentQuestionClass.hexagon_path);
		// Concatenates every token, so the correct equation shows with no spaces, e.g.
		// "1430+1170=2600".
		displayedAnswerString = currentQuestionClass.param_1 + currentQuestionClass.param_2 + currentQuestionClass.param_3 + currentQuestionClass.param_4 + currentQuestionClass.param_5  + currentQuestionClass.param_6 + currentQuestionClass.param_7;
		if (currentQuestionClass.param_6 != String.Empty && currentQuestionClass.param_7 != String.Empty) 
		{
			Debug.Log ("set up 7 pieces");
			totalPiecesAvailable = 7;
			generatedArrangementArray = new int[7];
			generatedArrangementArray = ReturnHexagonArrangement (currentQuestionClass.hexagon_path);
			hexagonPiecesArray [generatedArrangementArray [0] - 1].GetComponentInChildren<UILabel> ().text = currentQuestionClass.param_1;
			hexagonPiecesArray [generatedArrangementArray [1] - 1].GetComponentInChildren<UILabel> ().text = currentQuestionClass.param_2;
			hexagonPiecesArray [generatedArrangementArray [2] - 1].GetComponentInChildren<UILabel> ().text = currentQuestionClass.param_3;
			hexagonPiecesArray [generatedArrangementArray [3] - 1].GetComponentInChildren<UILabel> ().text = currentQuestionClass.param_4;
			hexagonPiecesArray [generatedArrangementArray [4] - 1].GetComponentInChildren<UILabel> ().text = currentQuestionClass.param_5;
			hexagonPiecesArray [generatedArrangementArray [5] - 1].GetComponentInChildren<UILabel> ().text = currentQuestionClass.param_6;
			hexagonPiecesArray [generatedArrangementArray [6] - 1].GetComponentInChildren<UILabel> ().text = currentQuestionClass.param_7;
			answerPiecesLabelClassArray [generatedArrangementArray [0] - 1].text = currentQuestionClass.param_1;
			answerPiecesLabelClassArray [generatedArrangementArray [1] - 1].text = currentQuestionClass.param_2;
			answerPiecesLabelClassArray [generatedArrangementArray [2] - 1].text = currentQuestionClass.param_3;
			answerPiecesLabelClassArray [generatedArrangementArray [3] - 1].text = currentQuestionClass.param_4;
			answerPiecesLabelClassArray [generatedArrangementArray [4] - 1].text = currentQuestionClass.param_5;
			answerPiecesLabelClassArray [generatedArrangementArray [5] - 1].text = currentQuestionClass.param_6;
			answerPiecesLabelClassArray [generatedArrangementArray [6] - 1].text = currentQuestionClass.param_7;
			Debug.Log ("after set up : " + hexagonPiecesArray [generatedArrangementArray [0] - 1].GetComponentInChildren<UILabel> ().text+hexagonPiecesArray [generatedArrangementArray [1] - 1].GetComponentInChildren<UILabel> ().text+hexagonPiecesArray [generatedArrangementArray [2] - 1].GetComponentInChildren<UILabel> ().text+hexagonPiecesArray [generatedArrangementArray [3] - 1].GetComponentInChildren<UILabel> ().text+hexagonPiecesArray [generatedArrangementArray [4] - 1].GetComponentInChildren<UILabel> ().text+hexagonPiecesArray [generatedArrangementArray [5] - 1].GetComponentInChildren<UILabel> ().text+hexagonPiecesArray [generatedArrangementArray [6] - 1].GetComponentInChildren<UILabel> ().text);
		} 
		else if (currentQuestionClass.param_6 == String.Empty && currentQuestionClass.param_7 == String.Empty) 
		{
			Debug.Log ("set up 5 pieces");
			totalPiecesAvailable = 5;
			generatedArrangementArray = new int[7];
			generatedArrangementArray = ReturnHexagonArrangement (currentQuestionClass.hexagon_path);
			hexagonPiecesArray [generatedArrangementArray [0] - 1].GetComponentInChildren<UILabel> ().text = currentQuestionClass.param_1;
			hexagonPiecesArray [generatedArrangementArray [1] - 1].GetComponentInChildren<UILabel> ().text = currentQuestionClass.param_2;
			hexagonPiecesArray [generatedArrangementArray [2] - 1].GetComponentInChildren<UILabel> ().text = currentQuestionClass.param_3;
			hexagonPiecesArray [generatedArrangementArray [3] - 1].GetComponentInChildren<UILabel> ().text = currentQuestionClass.param_4;
			hexagonPiecesArray [generatedArrangementArray [4] - 1].GetComponentInChildren<UILabel> ().text = currentQuestionClass.param_5;
			// The last two IDs in the path carry no token in a five-piece question, so those
			// pieces and their answer copies are hidden. ResetObjectsBeforeQuestion reactivates
			// them for the next question.
			hexagonPiecesArray [generatedArrangementArray [5] - 1].SetActive (false);
			hexagonPiecesArray [generatedArrangementArray [6] - 1].SetActive (false);
			answerPiecesLabelClassArray [generatedArrangementArray [0] - 1].text = currentQuestionClass.param_1;
			answerPiecesLabelClassArray [generatedArrangementArray [1] - 1].text = currentQuestionClass.param_2;
			answerPiecesLabelClassArray [generatedArrangementArray [2] - 1].text = currentQuestionClass.param_3;
			answerPiecesLabelClassArray [generatedArrangementArray [3] - 1].text = currentQuestionClass.param_4;
			answerPiecesLabelClassArray [generatedArrangementArray [4] - 1].text = currentQuestionClass.param_5;
			answerHexagonPiecesArray [generatedArrangementArray [5] - 1].SetActive (false);
			answerHexagonPiecesArray [generatedArrangementArray [6] - 1].SetActive (false);
			Debug.Log ("after set up : " + hexagonPiecesArray [generatedArrangementArray [0] - 1].GetComponentInChildren<UILabel> ().text+hexagonPiecesArray [generatedArrangementArray [1] - 1].GetComponentInChildren<UILabel> ().text+hexagonPiecesArray [generatedArrangementArray [2] - 1].GetComponentInChildren<UILabel> ().text+hexagonPiecesArray [generatedArrangementArray [3] - 1].GetComponentInChildren<UILabel> ().text+hexagonPiecesArray [generatedArrangementArray [4] - 1].GetComponentInChildren<UILabel> ().text);
		}
		else if (currentQuestionClass.param_6 != String.Empty && currentQuestionClass.param_7 == String.Empty)
		{
			Debug.Log ("set up 6 pieces");
			totalPiecesAvailable = 6;
			generatedArrangementArray = new int[7];
			generatedArrangementArray = ReturnHexagonArrangement (currentQuestionClass.hexagon_path);
			hexagonPiecesArray [generatedArrangementArray [0] - 1].GetComponentInChildren<UILabel> ().text = currentQuestionClass.param_1;
			hexagonPiecesArray [generatedArrangementArray [1] - 1].GetComponentInChildren<UILabel> ().text = currentQuestionClass.param_2;
			hexagonPiecesArray [generatedArrangementArray [2] - 1].GetComponentInChildren<UILabel> ().text = currentQuestionClass.param_3;
			hexagonPiecesArray [generatedArrangementArray [3] - 1].GetComponentInChildren<UILabel> ().text = currentQuestionClass.param_4;
			hexagonPiecesArray [generatedArrangementArray [4] - 1].GetComponentInChildren<UILabel> ().text = currentQuestionClass.param_5;
			hexagonPiecesArray [generatedArrangementArray [5] - 1].GetComponentInChildren<UILabel> ().text = currentQuestionClass.param_6;
			hexagonPiecesArray [generatedArrangementArray [6] - 1].SetActive (false);
			answerPiecesLabelClassArray [generatedArrangementArray [0] - 1].text = currentQuestionClass.param_1;
			answerPiecesLabelClassArray [generatedArrangementArray [1] - 1].text = currentQuestionClass.param_2;
			answerPiecesLabelClassArray [generatedArrangementArray [2] - 1].text = currentQuestionClass.param_3;
			answerPiecesLabelClassArray [generatedArrangementArray [3] - 1].text = currentQuestionClass.param_4;
			answerPiecesLabelClassArray [generatedArrangementArray [4] - 1].text = currentQuestionClass.param_5;
			answerPiecesLabelClassArray [generatedArrangementArray [5] - 1].text = currentQuestionClass.param_6;
			answerHexagonPiecesArray [generatedArrangementArray [6] - 1].SetActive (false);
			Debug.Log ("after set up : " + hexagonPiecesArray [generatedArrangementArray [0] - 1].GetComponentInChildren<UILabel> ().text+hexagonPiecesArray [generatedArrangementArray [1] - 1].GetComponentInChildren<UILabel> ().text+hexagonPiecesArray [generatedArrangementArray [2] - 1].GetComponentInChildren<UILabel> ().text+hexagonPiecesArray [generatedArrangementArray [3] - 1].GetComponentInChildren<UILabel> ().text+hexagonPiecesArray [generatedArrangementArray [4] - 1].GetComponentInChildren<UILabel> ().text+hexagonPiecesArray [generatedArrangementArray [5] - 1].GetComponentInChildren<UILabel> ().text);
		}
		// Sized to the piece count so each registered piece fills one slot, 0 to
		// totalPiecesAvailable - 1.
		userEquationArray = new string[totalPiecesAvailable];

	}

	/// <summary>
	/// Handles a piece being entered during a drag. A deselected piece is appended if the chain is
	/// empty or it is adjacent to the last piece; a non-adjacent piece wipes the whole chain.
	/// Entering the second-to-last piece again backs up one step, removing the last piece and its
	/// link line. The visible equation is then rebuilt from the chain in order.
	/// </summary>
	public void RegisterNewPiece(GameObject in_piece)
	{
		P08_PiecesScript_119_AL currentPieceClass = in_piece.GetComponent<P08_PiecesScript_119_AL> ();
		if (currentPieceClass.currentStatus == P08_PiecesScript_119_AL.pieceStatus.DESELECTED) 
		{
			if (registeredPieceList.Count > 0) 
			{
				int previousPieceID = registeredPieceList [registeredPieceList.Count - 1].GetComponent<P08_PiecesScript_119_AL> ().piecesID;
				int newPieceID = currentPieceClass.piecesID;
				Debug.Log ("previous ID : "+previousPieceID+", new ID : "+newPieceID);

				if (CheckIsLinkable (previousPieceID, newPieceID)) 
				{
					registeredPieceList.Add (in_piece);
					currentPieceClass.SetIsRegisteredObject (true);
					Debug.Log ("regisered count: " + registeredPieceList.Count + ", pieces value : " + currentPieceClass.piecesValue);
					// The piece that completes the chain plays the last musical clip instead of
					// the one for its slot.
					if (userEquationIndex+1 == totalPiecesAvailable) 
					{
						PlayHexagonPiecesSound(userEquationIndex,true);
                    } 
                    else 
					{
						PlayHexagonPiecesSound (userEquationIndex, false);
                    }
					// Slot userEquationIndex gets this piece's value, then the index advances; the
					// index equals the chain length after each add.
					userEquationArray [userEquationIndex] = currentPieceClass.piecesValue;
					ActivateAndDeactivateParticularLinkLine (previousPieceID, newPieceID, true);
					Debug.Log ("update pieces string "+userEquationIndex+" : "+currentUserEquationString);
					userEquationIndex++;
				} 
				else if (!CheckIsLinkable (previousPieceID, newPieceID)) 
				{
					Debug.Log ("not linkable!!");
					ResetAnswerEquation ();
				}
			} 
			else if (registeredPieceList.Count ==  0 ) 
			{
				registeredPieceList.Add (in_piece);
				currentPieceClass.SetIsRegisteredObject (true);
				Debug.Log ("regisered count when 0: " + registeredPieceList.Count + ", userEquationIndex: " + userEquationIndex);
				PlayHexagonPiecesSound (userEquationIndex, false);
				userEquationArray [userEquationIndex] = currentPieceClass.piecesValue;
				Debug.Log ("update pieces string when "+userEquationIndex+" : "+currentUserEquationString);
				userEquationIndex++;
			}
		} 
		else if (currentPieceClass.currentStatus == P08_PiecesScript_119_AL.pieceStatus.SELECTED)
		{
			if (registeredPieceList.Count > 1) 
			{
				// Pieces are compared by GameObject name, so each piece needs a unique name for
				// backtracking to work.
				if (in_piece.name == registeredPieceList [registeredPieceList.Count - 2].name) 
				{
					int lastPieceID = registeredPieceList [registeredPieceList.Count - 1].GetComponent<P08_PiecesScript_119_AL> ().piecesID;
					int lastSecondPieceID = registeredPieceList [registeredPieceList.Count - 2].GetComponent<P08_PiecesScript_119_AL> ().piecesID;
					Debug.Log ("last ID : " + lastPieceID + ", lastSecond ID : " + lastSecondPieceID);
					registeredPieceList [registeredPieceList.Count - 1].GetComponent<P08_PiecesScript_119_AL> ().SetIsRegisteredObject (false);
					ActivateAndDeactivateParticularLinkLine (lastPieceID, lastSecondPieceID, false);

					registeredPieceList.Remove (registeredPieceList [registeredPieceList.Count - 1]);

					// Resyncs the index to the shorter chain, so the next add writes into the
					// freed slot.
					userEquationIndex = registeredPieceList.Count;
					Debug.Log ("removing last pieces, userEquationIndex" + userEquationIndex);
				}
			}
		}
		// Rebuilt from scratch each call, so adds, backtracks and resets all leave the label
		// matching the chain, e.g. pieces "8", "+", "4" give "8+4".
		currentUserEquationString = String.Empty;
		for (int registeredCounter = 0; registeredCounter < registeredPieceList.Count; registeredCounter++) 
		{
			currentUserEquationString += registeredPieceList [registeredCounter].GetComponent<P08_PiecesScript_119_AL> ().piecesValue;
		}
		userEquationLabelObject.GetComponent<UILabel> ().text = currentUserEquationString;
	}

	/// <summary>
	/// Drops the whole chain: link lines off, pieces uncoloured and unregistered, index back to 0,
	/// and a fresh slot array sized to the current piece count.
	/// </summary>
	public void ResetAnswerEquation()
	{
		DeactiveLinkLine ();
		registeredPieceList.Clear ();
		userEquationArray = null;
		userEquationIndex = 0;
		currentUserEquationString = String.Empty;
		userEquationLabelObject.GetComponent<UILabel> ().text = String.Empty;
		for (int hexagonPieceCounter = 0; hexagonPieceCounter < hexagonPiecesArray.Length; hexagonPieceCounter++) 
		{
			hexagonPiecesArray [hexagonPieceCounter].GetComponent<P08_PiecesScript_119_AL> ().ResetPiecesColor ();
			hexagonPiecesArray [hexagonPieceCounter].GetComponent<P08_PiecesScript_119_AL> ().SetIsRegisteredObject (false);
		}
		userEquationArray = new string[totalPiecesAvailable];
	}

	/// <summary>
	/// Grades currentUserEquationString. Multiplication tokens "x" or "X" are turned into "*" and
	/// checked against a longer list of misplaced-operator patterns, including ones next to
	/// parentheses. Other strings are checked for a leading or trailing operator and for doubled
	/// "+"/"-". A string passing its checks is split at "=" and both sides are evaluated. It relies
	/// on an "=" piece being in the chain so the split yields a second side.
	/// </summary>
	public bool FormingUserEquation()
	{
		bool isCorrect = false;
		DeactiveLinkLine ();
		if (currentUserEquationString.Contains ("X") || currentUserEquationString.Contains ("x")) 
		{
			string tempEquationString = currentUserEquationString.Replace ("x", "*");
			tempEquationString = tempEquationString.Replace ("X", "*");
			Debug.Log ("replaced x with * : " + tempEquationString);

			string[] splitedString = tempEquationString.Split('=');
			Debug.Log ("splitedString[0]: "+splitedString[0]+", splitedString[1]: "+splitedString[1]);
			// Rejects a side that starts or ends with an operator, two operators in a row, an
			// operator just inside a parenthesis, or a ")" followed directly by a digit. For
			// example "+8=12" and "8+=12" fail here without being evaluated.
			if (splitedString [0].StartsWith ("+") || splitedString [0].StartsWith ("-") || splitedString [0].StartsWith ("*") || splitedString [0].EndsWith ("+") || splitedString [0].EndsWith ("-") || splitedString [0].EndsWith ("*") || splitedString [1].StartsWith ("+") || splitedString [1].StartsWith ("-") || splitedString [1].StartsWith ("*") || splitedString [1].EndsWith ("+") || splitedString [1].EndsWith ("-") || splitedString [1].EndsWith ("*") 
				||splitedString[0].Contains("+*")||splitedString[0].Contains("*+")||splitedString[0].Contains("-*")||splitedString[0].Contains("*-") || splitedString[1].Contains("+*")||splitedString[1].Contains("*+")||splitedString[1].Contains("-*")||splitedString[1].Contains("*-")
				||splitedString[0].Contains("(*")||splitedString[1].Contains(")*")||splitedString[0].Contains("(+")||splitedString[1].Contains(")+")||splitedString[0].Contains("(-")||splitedString[1].Contains(")-")||splitedString[0].Contains("*)")||splitedString[1].Contains("*)")||splitedString[0].Contains("+)")||splitedString[1].Contains("+)")||splitedString[0].Contains("-)")||splitedString[1].Contains("-)")||splitedString[0].Contains(")0")||splitedString[0].Contains(")1")||splitedString[0].Contains(")2")||splitedString[0].Contains(")3")||splitedString[0].Contains(")4")||splitedString[0].Contains(")5")||splitedString[0].Contains(")6")||splitedString[0].Contains(")7")||splitedString[0].Contains(")8")||splitedString[0].Contains(")9")) 
			{
				Debug.Log ("Wrong, Left side: " + splitedString [0] + ", Right side: " + splitedString [1]);
				isCorrect = false;
			} 
			else 
			{
				double leftSide = Evaluate (splitedString [0]);

				double rightSide = Evaluate (splitedString [1]);
				Debug.Log ("Left side: " + leftSide.ToString () + ", Right side: " + rightSide.ToString ());
				// NaN never equals anything, so an unreadable side also fails the equality test;
				// only two equal numbers pass.
				if (leftSide.ToString () == "NaN"|| rightSide.ToString () == "NaN" ||rightSide != leftSide ) 
				{
					Debug.Log ("Wrong, got null side!!");
					isCorrect = false;
				} 
				else if (rightSide == leftSide)
				{
					Debug.Log ("Correct!!");
					isCorrect = true;
				}
			}
		}
		else 
		{
			string[] splitedString = currentUserEquationString.Split('=');
			// Same kind of check as above for strings without multiplication, e.g. "8--4=12" and
			// "8+4=-12" are rejected before evaluation.
			if (splitedString [0].StartsWith ("+") || splitedString [0].StartsWith ("-") || splitedString [0].StartsWith ("x") || splitedString [0].EndsWith ("+") || splitedString [0].EndsWith ("-") || splitedString [0].EndsWith ("x") || splitedString [1].StartsWith ("+") || splitedString [1].StartsWith ("-") || splitedString [1].StartsWith ("x") || splitedString [1].EndsWith ("+") || splitedString [1].EndsWith ("-") || splitedString [1].EndsWith ("x") || splitedString [0].Contains ("++") || splitedString [1].Contains ("++") || splitedString [0].Contains ("--") || splitedString [1].Contains ("--") || splitedString [0].Contains ("+-") || splitedString [1].Contains ("+-") || splitedString [0].Contains ("-+") || splitedString [1].Contains ("-+")) 
			{
				Debug.Log ("Wrong equation symbol!!");
				isCorrect = false;
			} 
			else
			{
				double leftSide = Evaluate (splitedString [0]);
				double rightSide = Evaluate (splitedString [1]);
				Debug.Log ("Left side: " + leftSide + ", Right side: " + rightSide);
				// Example: "8+4=12" gives 12 on both sides, so it is correct; "8+4=13" gives 12 vs
				// 13, so it is wrong.
				if (rightSide == leftSide) 
				{
					Debug.Log ("Correct!!");
					isCorrect = true;
				} 
				else if (leftSide.ToString() == "NaN"|| rightSide.ToString () == "NaN" || rightSide != leftSide) 
				{
					Debug.Log ("Wrong!!");
					isCorrect = false;
				}
			}
		}
				return isCorrect;
	}

	/// <summary>
	/// Turns piece hit areas on or off together; pieces cannot be dragged while they are off.
	/// </summary>
	private void OnOffHexagonPiecesCollider(bool in_isOn)
	{
		for (int hexagonPieceCounter = 0; hexagonPieceCounter < hexagonPiecesArray.Length; hexagonPieceCounter++) 
		{
			hexagonPiecesArray [hexagonPieceCounter].GetComponent<BoxCollider2D>().enabled =  in_isOn;
		}
	}

	public void DeactiveLinkLine()
	{
		link12LineObject.SetActive (false);
		link13LineObject.SetActive (false);
		link14LineObject.SetActive (false);
		link23LineObject.SetActive (false);
		link25LineObject.SetActive (false);
		link34LineObject.SetActive (false);
		link35LineObject.SetActive (false);
		link36LineObject.SetActive (false);
		link37LineObject.SetActive (false);
		link47LineObject.SetActive (false);
		link56LineObject.SetActive (false);
		link67LineObject.SetActive (false);
	}

	public void DeactiveAnswerLinkLine()
	{
		answerLink12LineObject.SetActive (false);
		answerLink13LineObject.SetActive (false);
		answerLink14LineObject.SetActive (false);
		answerLink23LineObject.SetActive (false);
		answerLink25LineObject.SetActive (false);
		answerLink34LineObject.SetActive (false);
		answerLink35LineObject.SetActive (false);
		answerLink36LineObject.SetActive (false);
		answerLink37LineObject.SetActive (false);
		answerLink47LineObject.SetActive (false);
		answerLink56LineObject.SetActive (false);
		answerLink67LineObject.SetActive (false);
	}

	/// <summary>
	/// Shows or hides the line between two adjacent pieces, in either order of IDs. A pair that is
	/// not one of the 12 links changes nothing.
	/// </summary>
	public void ActivateAndDeactivateParticularLinkLine(int in_previousID, int in_newID, bool in_isActivate)
	{
		if (in_isActivate) 
		{
			if ((in_previousID == 1 && in_newID == 2) || (in_previousID == 2 && in_newID == 1)) 
			{
				link12LineObject.SetActive (true);
			} 
			else if ((in_previousID == 1 && in_newID == 3) || (in_previousID == 3 && in_newID == 1)) 
			{
				link13LineObject.SetActive (true);
			} 
			else if ((in_previousID == 1 && in_newID == 4) || (in_previousID == 4 && in_newID == 1)) 
			{
				link14LineObject.SetActive (true);
			} 
			else if ((in_previousID == 2 && in_newID == 3) || (in_previousID == 3 && in_newID == 2)) 
			{
				link23LineObject.SetActive (true);
			} 
			else if ((in_previousID == 2 && in_newID == 5) || (in_previousID == 5 && in_newID == 2)) 
			{
				link25LineObject.SetActive (true);
			} 
			else if ((in_previousID == 3 && in_newID == 4) || (in_previousID == 4 && in_newID == 3)) 
			{
				link34LineObject.SetActive (true);
			} 
			else if ((in_previousID == 3 && in_newID == 5) || (in_previousID == 5 && in_newID == 3)) 
			{
				link35LineObject.SetActive (true);
			} 
			else if ((in_previousID == 3 && in_newID == 6) || (in_previousID == 6 && in_newID == 3)) 
			{
				link36LineObject.SetActive (true);
			} 
			else if ((in_previousID == 3 && in_newID == 7) || (in_previousID == 7 && in_newID == 3)) 
			{
				link37LineObject.SetActive (true);
			} 
			else if ((in_previousID == 4 && in_newID == 7) || (in_previousID == 7 && in_newID == 4)) 
			{
				link47LineObject.SetActive (true);
			} 
			else if ((in_previousID == 5 && in_newID == 6) || (in_previousID == 6 && in_newID == 5)) 
			{
				link56LineObject.SetActive (true);
			} 
			else if ((in_previousID == 6 && in_newID == 7) || (in_previousID == 7 && in_newID == 6)) 
			{
				link67LineObject.SetActive (true);
			}
		} 
		else if (!in_isActivate) 
		{
			if ((in_previousID == 1 && in_newID == 2) || (in_previousID == 2 && in_newID == 1)) 
			{
				link12LineObject.SetActive (false);
			} 
			else if ((in_previousID == 1 && in_newID == 3) || (in_previousID == 3 && in_newID == 1)) 
			{
				link13LineObject.SetActive (false);
			} 
			else if ((in_previousID == 1 && in_newID == 4) || (in_previousID == 4 && in_newID == 1)) 
			{
				link14LineObject.SetActive (false);
			} 
			else if ((in_previousID == 2 && in_newID == 3) || (in_previousID == 3 && in_newID == 2)) 
			{
				link23LineObject.SetActive (false);
			} 
			else if ((in_previousID == 2 && in_newID == 5) || (in_previousID == 5 && in_newID == 2)) 
			{
				link25LineObject.SetActive (false);
			} 
			else if ((in_previousID == 3 && in_newID == 4) || (in_previousID == 4 && in_newID == 3)) 
			{
				link34LineObject.SetActive (false);
			} 
			else if ((in_previousID == 3 && in_newID == 5) || (in_previousID == 5 && in_newID == 3)) 
			{
				link35LineObject.SetActive (false);
			} 
			else if ((in_previousID == 3 && in_newID == 6) || (in_previousID == 6 && in_newID == 3)) 
			{
				link36LineObject.SetActive (false);
			} 
			else if ((in_previousID == 3 && in_newID == 7) || (in_previousID == 7 && in_newID == 3)) 
			{
				link37LineObject.SetActive (false);
			} 
			else if ((in_previousID == 4 && in_newID == 7) || (in_previousID == 7 && in_newID == 4)) 
			{
				link47LineObject.SetActive (false);
			} 
			else if ((in_previousID == 5 && in_newID == 6) || (in_previousID == 6 && in_newID == 5)) 
			{
				link56LineObject.SetActive (false);
			} 
			else if ((in_previousID == 6 && in_newID == 7) || (in_previousID == 7 && in_newID == 6)) 
			{
				link67LineObject.SetActive (false);
			}
		}
	} 

	/// <summary>
	/// Lights the answer-board line for one adjacent pair; the wrong-answer replay calls it for
	/// each consecutive pair in the path.
	/// </summary>
	public void ActivateAnswerLinkLine(int in_previousID, int in_newID)
	{
		Debug.Log ("activate answer link: " + in_previousID.ToString () + " to " + in_newID.ToString ());
		if ((in_previousID == 1 && in_newID == 2) || (in_previousID == 2 && in_newID == 1)) 
		{
			answerLink12LineObject.SetActive (true);
		} 
		else if ((in_previousID == 1 && in_newID == 3) || (in_previousID == 3 && in_newID == 1)) 
		{
			answerLink13LineObject.SetActive (true);
		} 
		else if ((in_previousID == 1 && in_newID == 4) || (in_previousID == 4 && in_newID == 1)) 
		{
			answerLink14LineObject.SetActive (true);
		} 
		else if ((in_previousID == 2 && in_newID == 3) || (in_previousID == 3 && in_newID == 2)) 
		{
			answerLink23LineObject.SetActive (true);
		} 
		else if ((in_previousID == 2 && in_newID == 5) || (in_previousID == 5 && in_newID == 2)) 
		{
			answerLink25LineObject.SetActive (true);
		} 
		else if ((in_previousID == 3 && in_newID == 4) || (in_previousID == 4 && in_newID == 3)) 
		{
			answerLink34LineObject.SetActive (true);
		} 
		else if ((in_previousID == 3 && in_newID == 5) || (in_previousID == 5 && in_newID == 3)) 
		{
			answerLink35LineObject.SetActive (true);
		} 
		else if ((in_previousID == 3 && in_newID == 6) || (in_previousID == 6 && in_newID == 3)) 
		{
			answerLink36LineObject.SetActive (true);
		} 
		else if ((in_previousID == 3 && in_newID == 7) || (in_previousID == 7 && in_newID == 3)) 
		{
			answerLink37LineObject.SetActive (true);
		} 
		else if ((in_previousID == 4 && in_newID == 7) || (in_previousID == 7 && in_newID == 4)) 
		{
			answerLink47LineObject.SetActive (true);
		} 
		else if ((in_previousID == 5 && in_newID == 6) || (in_previousID == 6 && in_newID == 5)) 
		{
			answerLink56LineObject.SetActive (true);
		} 
		else if ((in_previousID == 6 && in_newID == 7) || (in_previousID == 7 && in_newID == 6)) 
		{
			answerLink67LineObject.SetActive (true);
		} 
	}

	#region private methods

	/// <summary>
	/// Returns the board to a blank state for the next question. All seven pieces and answer copies
	/// are reactivated and cleared, and the timer is refilled. The chain is reset before labels are
	/// cleared, so leftover link lines and registrations from the last question are gone.
	/// </summary>
	private void ResetObjectsBeforeQuestion()
	{
		userAnswerString = String.Empty;
		displayedAnswerString = String.Empty;
		displayAnswerLabelObject.SetActive (false);
		ResetBeeHiveObjects ();
		hexagonObjectParent.GetComponent<UIWidget> ().alpha = 0f;
		ResetAnswerEquation ();
		DeactiveAnswerLinkLine ();
		for (int pieceCounter = 0; pieceCounter < hexagonPiecesArray.Length; pieceCounter++) 
		{
			hexagonPiecesArray [pieceCounter].SetActive (true);
			hexagonPiecesArray [pieceCounter].GetComponentInChildren<UILabel> ().text = String.Empty;
			answerHexagonPiecesArray[pieceCounter].SetActive(true);
			answerHexagonPiecesArray [pieceCounter].GetComponent<UI2DSprite> ().color = Color.white;
			answerPiecesLabelClassArray [pieceCounter].text = String.Empty;
		}
		isJumpToResult = false;
		isEndGame = false;
		gameTimeCountdown = timerPerLvl;
	}

	private void ResetQuestion()
	{
		userAnswerString = String.Empty;
	}

	/// <summary>
	/// Clears the chain and reopens input for another attempt, including the colliders and both
	/// gate flags.
	/// </summary>
	private void ResetQuestionForTutorial()
	{
		userAnswerString = String.Empty;
		ResetAnswerEquation ();
		OnOffHexagonPiecesCollider (true);
		isGaming = true;
		isOffGame = false;
	}

	/// <summary>
	/// Puts every bee back at its start position with the happy sprite, scale zero and a random
	/// facing. Range(0, 5) returns 0 to 4, so the result is below 2 in 2 out of 5 cases, giving a
	/// 40% chance of facing left. It also hides the glow, rays and honey pot.
	/// </summary>
	private void ResetBeeHiveObjects()
	{
		for(int beeCounter = 0; beeCounter < beesObjectArray.Length; beeCounter++)
		{
			UI2DSprite beeSpriteClass = beesObjectArray [beeCounter].GetComponent<UI2DSprite> ();
			beesObjectArray [beeCounter].transform.localPosition = beesInitialPositionArray[beeCounter];
			beeSpriteClass.sprite2D = happyBeeSprite;
			beeSpriteClass.MakePixelPerfect ();
			int isTurnLeftNumber = UnityEngine.Random.Range (0, 5);
			if (isTurnLeftNumber < 2) 
			{
				beesIsTurnLeftArray [beeCounter] = true;
				beeSpriteClass.flip = UIBasicSprite.Flip.Nothing;
			} 
			else 
			{
				beesIsTurnLeftArray [beeCounter] = false;
				beeSpriteClass.flip = UIBasicSprite.Flip.Horizontally;
			}
			beesObjectArray [beeCounter].transform.localScale = Vector3.zero;
		}
		lightGlowObject.GetComponent<UI2DSprite>().alpha = 0f;
		lightRayParentObject.GetComponent<UIWidget>().alpha = 0f;
		honeyPotObject.transform.localPosition = Vector3.zero;
		honeyPotObject.transform.localScale = Vector3.zero;
	}

	private void OnOffButtons(bool in_isOn)
	{
		if (in_isOn) 
		{
			if (GetCurrentGameStatus () != GameStatus.TUTORIAL) 
			{

			} 
			else 
			{

			}
		} 
		else if (!in_isOn) 
		{

		}
	}

	/// <summary>
	/// Plays the tick clip and the musical clip for the chain slot being filled. The final piece
	/// instead uses the last musical clip, so both arrays need at least as many clips as slots
	/// used.
	/// </summary>
	private void PlayHexagonPiecesSound(int in_index, bool in_isLast)
	{
		if (!in_isLast) 
		{
			sfxAudioSource.PlayOneShot (hexagonPiecesTickAudio[in_index]);
			sfxAudioSource.PlayOneShot (hexagonPiecesMusicalAudio [in_index]);
		} 
		else 
		{
			Debug.Log ("play last tap");
			sfxAudioSource.PlayOneShot (hexagonPiecesTickAudio [in_index]);
			sfxAudioSource.PlayOneShot (hexagonPiecesMusicalAudio[hexagonPiecesMusicalAudio.Length-1]);
		}
	}

    /// <summary>
    /// Difficulty for the hand hint. Normal mode parses the player's difficulty string, adaptive
    /// mode asks the manager, and any other mode uses 1.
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

    #endregion

    #region Animations

    /// <summary>
    /// Fades the board in, then after 0.4 s opens input: colliders on, isGaming true, isOffGame
    /// false. Only outside the tutorial does it start the countdown and tick sound. It then tells
    /// the adaptive manager the question is ready and shows the hand hint for the current
    /// difficulty.
    /// </summary>
    private IEnumerator StartQuestionTransitionAnimation()
	{
		Debug.Log ("Start question transition!!");
		TweenAlpha.Begin (hexagonObjectParent, 0.3f, 1f, 0.0f).method = UITweener.Method.BounceIn;
		yield return new WaitForSeconds (0.4f);
		OnOffHexagonPiecesCollider (true);
		isGaming = true;
		isOffGame = false;
		if (GetCurrentGameStatus () == GameStatus.TUTORIAL) 
		{
			isCountingTimer = false;
		} 
		else 
		{
			isCountingTimer = true;
			timeTickAudioSource.Play ();
		}
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
		gameObject.GetComponent<RandomTScaleScript> ().OnOffPreMotionHand (ReturnCurrentDifficulty(), true);
	}
    
	private IEnumerator RunAnimationOfInitializingTutorialQuestion()
	{
		Debug.Log ("run animation of initializing tutorial question");
		yield return new WaitForSeconds (0.2f);
		StartCoroutine (StartQuestionTransitionAnimation ());
	}

	private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
	{
		Debug.Log ("run animation of submitting answer during tutorial");
		yield return new WaitForSeconds (0.3f);
	}

	/// <summary>
	/// Waits briefly, shrinks the black cover over 0.3 s, and opens the question once the cover is
	/// gone.
	/// </summary>
	private IEnumerator RunAnimationOfInitializingQuestion()
	{
		Debug.Log ("run animation of initializing question");
		yield return new WaitForSeconds (0.1f);
		TweenScale.Begin (blackCoverSpriteObject, 0.3f, Vector3.zero);
		yield return new WaitForSeconds (0.5f);
		StartCoroutine (StartQuestionTransitionAnimation ());
	}

	/// <summary>
	/// Plays the feedback for the graded answer, then records the answer and advances. On a correct
	/// answer the bees fly off, honey appears and the count label updates. On a wrong one the bees
	/// turn angry and the intended path is replayed. The answer record is filled in as it goes and
	/// added to the base class list after the feedback.
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswer()
	{
		Debug.Log ("run animation of submitting answer: "+userAnswerString);
		GameManager_ZapZapMath.JsonAnswer userAnswer = new GameManager_ZapZapMath.JsonAnswer ();
		yield return new WaitForSeconds (0.3f);

		if (isCorrect) 
		{
			Debug.Log ("show correct feedback");
			for(int beeCounter = 0; beeCounter < beesObjectArray.Length; beeCounter++)
			{
				TweenScale.Begin(beesObjectArray[beeCounter], 0.3f, Vector3.one);
			}
			yield return new WaitForSeconds (0.5f);
			for(int beeCounter = 0; beeCounter < beesObjectArray.Length; beeCounter++)
			{
				if (beesIsTurnLeftArray [beeCounter]) 
				{
					// Left-facing bees fly to x = -1000 and the others to x = +1000, at a random
					// height between -1000 and 1000.
					TweenPosition.Begin (beesObjectArray [beeCounter], 1.5f, new Vector3(-1000f, UnityEngine.Random.Range(-1000f,1000f),0f));
				} 
				else 
				{
					TweenPosition.Begin (beesObjectArray [beeCounter], 1.5f, new Vector3(1000f, UnityEngine.Random.Range(-1000f,1000f),0f));
				}
			}
			sfxAudioSource.PlayOneShot (beeMovingAudio);
			TweenAlpha.Begin (hexagonObjectParent, 0.3f, 0f, 0.0f);
			lightGlowObject.SetActive (true);
			TweenAlpha.Begin (lightGlowObject, 0.2f, 1, 0f);
			yield return new WaitForSeconds (0.3f);
			TweenAlpha.Begin (lightGlowObject, 0.2f, 0.5f, 0f);
			TweenScale.Begin (honeyPotObject, 0.3f, Vector3.one);
			sfxAudioSource.PlayOneShot (honeyAppearedAudio);
			TweenAlpha.Begin (lightRayParentObject, 0.1f, 1f, 0f);
			isRotatingLightRay = true;
			yield return new WaitForSeconds (0.5f);
			GetSoundManager ().PlaySoundEffect (winningSoundClip, 1f);
			IncreaseUserCorrectCount ();
			userAnswer.correct = "1";
			ShowCorrect();
			yield return new WaitForSeconds (1.5f);
			TweenScale.Begin (honeyPotObject, 0.3f, new Vector3(0.2f,0.2f,0.2f));
			TweenPosition.Begin (honeyPotObject, 0.3f, new Vector3(-275f,570f,0f));
			TweenAlpha.Begin (lightRayParentObject, 0.1f, 0f, 0f);
			TweenAlpha.Begin (lightGlowObject, 0.1f, 0f, 0f);
			yield return new WaitForSeconds (0.2f);
			TweenScale.Begin (honeyPotObject, 0.1f, new Vector3(0.5f,0.5f,0.5f));
			yield return new WaitForSeconds (0.1f);
			TweenScale.Begin (honeyPotObject, 0.1f, new Vector3(0f,0f,0f));
			userTotalCorrectCount++;
			questionCountLabelObject.GetComponent<UILabel> ().text = userTotalCorrectCount.ToString ();
			// The count label is red while below 6 correct answers and green from 6 upward.
			if (userTotalCorrectCount < 6) 
			{
				questionCountLabelObject.GetComponent<UILabel> ().color = Color.red;
			} 
			else if (userTotalCorrectCount >= 6) 
			{
				questionCountLabelObject.GetComponent<UILabel> ().color = Color.green;		
			}
		} 
		else 
		{
			userEquationLabelObject.GetComponent<UILabel> ().text = String.Empty;
			if (!isCorrect) {
				for(int beeCounter = 0; beeCounter < beesObjectArray.Length; beeCounter++)
				{
					beesObjectArray [beeCounter].GetComponent<UI2DSprite> ().sprite2D = angryBeeSprite;
					beesObjectArray [beeCounter].GetComponent<UI2DSprite> ().MakePixelPerfect ();
				}
			}

			yield return new WaitForSeconds (0.1f);
			for(int beeCounter = 0; beeCounter < beesObjectArray.Length; beeCounter++)
			{
				TweenScale.Begin(beesObjectArray[beeCounter], 0.3f, Vector3.one);
			}
			yield return new WaitForSeconds (0.5f);
			for(int beeCounter = 0; beeCounter < beesObjectArray.Length; beeCounter++)
			{
				// On a wrong answer the bees fly straight up to y = 1500 at a random x, rather
				// than sideways.
				TweenPosition.Begin (beesObjectArray [beeCounter], 1.5f, new Vector3(UnityEngine.Random.Range(-500f,500f), 1500f,0f));
			}
			sfxAudioSource.PlayOneShot (beeMovingAudio);
			TweenAlpha.Begin (hexagonObjectParent, 0.3f, 0f, 0.0f);

			yield return new WaitForSeconds (0.5f);
			GetSoundManager ().PlaySoundEffect (losingSoundClip, 1f);
			userAnswer.correct = "0";
			ShowWrong ();
			yield return new WaitForSeconds (1.5f);
			// Shows the full correct equation before the path replay starts.
			answerLabelClass.GetComponent<UILabel> ().text = displayedAnswerString;
			answerDisplayScript.PlayCorrectPanelIn ();
			yield return new WaitForSeconds (1f);
			// Replays the intended drag: the first piece greys, then every 0.5 s the next piece
			// greys and the line from the previous one lights. Example: path "n" with 5 pieces
			// lights 1-4, 4-7, 7-6 and 6-3.
			TweenColor.Begin (answerHexagonPiecesArray [generatedArrangementArray [0] - 1], 0.1f, Color.gray);
			yield return new WaitForSeconds (0.5f);
			for (int hexagonPieceCounter = 1; hexagonPieceCounter < totalPiecesAvailable; hexagonPieceCounter++) 
			{
				TweenColor.Begin (answerHexagonPiecesArray [generatedArrangementArray [hexagonPieceCounter] - 1], 0.1f, Color.gray);
				ActivateAnswerLinkLine (generatedArrangementArray [hexagonPieceCounter - 1], generatedArrangementArray [hexagonPieceCounter]);
				yield return new WaitForSeconds (0.5f);
			}
			yield return new WaitForSeconds(1f);
			answerDisplayScript.PlayCorrectPanelOut ();
		}

		yield return new WaitForSeconds (0.1f);
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Adaptive mode checks once per frame until the feedback controller reports its
            // animation has finished, instead of waiting a fixed 1.5 s.
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        TweenAlpha.Begin (lightRayParentObject, 0.3f, 0f, 0f);
		// The answer record carries the question id and the exact graded string, which is "1+1=0"
		// after a timeout.
		userAnswer.question_id = currentQuestionClass.id;
		userAnswer.answer = userAnswerString;
		AddUserAnswerIntoList (userAnswer);
		yield return new WaitForSeconds (0.1f);
		yield return new WaitForSeconds (0.1f);
		ownQuestionIndex++;
		UpdateCurrentQuestionInProgressBar (isCorrect, userAnswer.question_id, userAnswer.answer);
		// Only normal mode updates the score and picks the next step here. In adaptive mode
		// nothing further starts in this coroutine; InitializeQuestion is reachable through the
		// callbacks set in SetUpGame.
		if (GameSetting.IsNormalGameMode())
		{
			yield return new WaitForSeconds (0.5f);
			yield return StartCoroutine (UpdateUserScore ());
			yield return new WaitForSeconds (0.2f);
			// In accuracy mode, one wrong answer clears the correct count and ends
			// the game. Any other outcome goes to the next question.
			if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) 
			{
				ResetUserCorrectCount ();
				EndGame ();
			} 
			else
			{
				NextQuestion ();	
			}
		}
	}

	private IEnumerator RunAnimationOfShowingNextQuestion()
	{
		yield return null;
	}

	#endregion
}
