/*
 * Runs a decimal round in which each question gives two decimals and an answer (in the dummy set,
 * the answer is their product). The two decimals are shown as two pendrives counted in tenths and
 * the answer as a hundred-cell screen. The player picks the answer's numerator with arrow buttons
 * and places the decimal point with a draggable dial over four digit labels. Questions come from
 * deserialized JSON, from the dummy list during the tutorial, or from a per-difficulty list chosen
 * by AdaptiveLearningManager. InitializeQuestion resets shared state, loads the question through
 * SetUpQuestionDetail and starts a reveal coroutine that finally enables input. Submitting
 * rebuilds the player's number and compares it with the parsed answer, then a coroutine plays
 * feedback, records the answer and moves on.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class P33_GameManager_316_AL : GameManager_ZapZapMath {

	/// <summary>
	/// JSON root whose data field carries this game's question lists.
	/// </summary>
	public class JsonResponse_P316 : JsonResponse {
		public ResponseData_P316 data { get; set; }
	}

	/// <summary>
	/// questions is the flat list indexed in normal mode; all_questions groups questions by
	/// difficulty for adaptive mode.
	/// </summary>
	public class ResponseData_P316 : ResponseData {
		public List<ResponseQuestion_P316> questions { get; set; }
		public List<ResponseQuestion_P316_Question> all_questions { get; set; }
	}

	/// <summary>
	/// One difficulty group; difficulty is a numeric string that is parsed with int.Parse and
	/// matched against the adaptive level.
	/// </summary>
	public class ResponseQuestion_P316_Question {
		public string difficulty { get; set; }
		public List<ResponseQuestion_P316> questions { get; set; }
	}

	/// <summary>
	/// question_param_1, question_param_2 and answer are decimal strings such as "0.5", and each
	/// must contain a '.' because SetUpQuestionDetail reads the digits after it.
	/// </summary>
	public class ResponseQuestion_P316 : ResponseQuestion {
		public string question_param_1;
		public string question_param_2;
	}

	/// <summary>
	/// data format to be populated
	/// </summary>
	JsonResponse_P316 questionData;
	/// <summary>
	/// Holds the question being played; it is replaced by SetUpDummyQuestion or SetUpRealQuestion
	/// before any of its fields are read.
	/// </summary>
	ResponseQuestion_P316 currentQuestionClass = new ResponseQuestion_P316 ();
	ResponseQuestion_P316 dummyQuestion1		= new ResponseQuestion_P316 ();
	ResponseQuestion_P316 dummyQuestion2		= new ResponseQuestion_P316 ();
	ResponseQuestion_P316 dummyQuestion3		= new ResponseQuestion_P316 ();
	ResponseQuestion_P316 dummyQuestion4		= new ResponseQuestion_P316 ();
	ResponseQuestion_P316 dummyQuestion5		= new ResponseQuestion_P316 ();
	/// <summary>
	/// Built by GenerateDummyQuestions in OnStart and indexed by GetCurrentQuestionIndex for
	/// tutorial and dummy play.
	/// </summary>
	List<ResponseQuestion_P316> dummyQuestionList;
	public bool							isInteractiveTutorial;
	public bool							isCorrect;
	public int							currentQuestionId;
	int									ownQuestionIndex;
	public string						userAnswerString;
	/// <summary>
	/// object
	/// </summary>
	public GameObject					submitButtonObject;
	public GameObject					numeratorLeftButton;
	public GameObject					numeratorRightButton;
	public UILabel						userNumeratorLabelClass;
	public UILabel						userDenomenatorLabelClass;
	public GameObject					realNumeratorLabelObject;
	public GameObject					gridScreenParent;
	public GameObject					horizontalScreenParent;
	public GameObject					verticalScreenParent;
	public GameObject					finalScreenParent;
	public GameObject					verticalPendriveObject;
	public GameObject					horizontalPendriveObject;
	public GameObject					verticalFinalScreenPendriveObject;
	public GameObject					horizontalFinalScreenPendriveObject;
	public GameObject					equationPendriveObject;
	public GameObject					horizontalScreenPoint;
	public GameObject					verticalScreenPoint;
	public GameObject					finalScreenPoint;
	/// <summary>
	/// Captured once in OnStart and reapplied to gridScreenParent for every question.
	/// </summary>
	Vector3								finalScreenPosition;
	public GameObject					userInputParent;
	/// <summary>
	/// Saved before ResetObjectsBeforeQuestion moves userInputParent off screen, so the reveal
	/// tweens have a position to return it to.
	/// </summary>
	Vector3								initialUserInputParentPosition;
	P33_ScreenScript_316				finalScreenScript;
	P33_PendriveScript_316				horizontalPendriveScript;
	P33_PendriveScript_316				verticalPendriveScript;
	P33_PendriveScript_316				horizontalFinalScreenPendriveScript;
	P33_PendriveScript_316				verticalFinalScreenPendriveScript;
	P33_DraggedDialScript_316			draggedObjectScript;
	public GameObject					draggedDotSpriteObject;
	public int							answerDraggedKeyPoint;
	public float 						totalAnswer;
	public float						decimal1;
	public float						decimal2;
	public int							numerator1;
	public int							numerator2;
	public int							answerNumerator;
	public int							userNumerator;
	public int							minAnswerNumerator;
	public int							maxAnswerNumerator;
	/// <summary>
	/// Picks which two of the four digit slots hold the numerator's digits: 0 uses the last two, 1
	/// the middle two and 2 the first two. It is drawn again for each question.
	/// </summary>
	int									decimalArrangementID;
	public Color						horizontalLabelColor;
	public Color						verticalLabelColor;
	public Color						finalLabelColor;
	public GameObject					blackCoverSpriteObject;
	public GameObject					redCoverSpriteObject;
	/// <summary>
	/// Answer Objects
	/// </summary>
	[Header("Answer objects")]
	public CorrectAnswerDisplay			answerDisplayScript;
	public UILabel						answerYellowValueLabelClass;
	public UILabel						answerRedValueLabelClass;
	public UILabel						answerNumeratorLabelClass;
	public P33_DraggedDialScript_316	answerDraggedObjectScript;
	/// <summary>
	/// Four digit labels the player reads; OnAnswerSubmitted joins their text in order to build the
	/// submitted number.
	/// </summary>
	public	UILabel[]					userDecimalLabelClassArray	= new UILabel[4];
	public	int[]						userDecimalArray			= new int[4];
	public	UILabel[]					answerDecimalLabelClassArray		= new UILabel[4];
	/// <summary>
	/// Audio Clips
	/// </summary>
	[Header("Other objects")]
	public AudioClip					pendriveInAudio;
	public AudioClip					screenOnAudio;
	public AudioClip					changeScreenAudio;
	public AudioClip					zapAudio;
	public AudioClip					alertAudio;
	public AudioSource					sfxAudioSource;

	public VoiceOverAssetBundleHandler gameVoiceOverHandler;
	public VoiceOverAssetBundleHandler numberVoiceOverHandler;
	public NumberStatementVoiceOver numberStatementVO;
	VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

	/// <summary>
	/// Parses the whole payload. In adaptive mode it also tells the manager how many questions each
	/// difficulty holds. A difficulty string repeated in all_questions would make Dictionary.Add
	/// throw, and a non-numeric one would make int.Parse throw.
	/// </summary>
	protected override	void DeserializeObjectFromJson(string jsonString) {
		questionData = JsonConvert.DeserializeObject<JsonResponse_P316> (jsonString);
		if (GameSetting.IsAdaptiveLearningMode ()) {
			// initialize adaptive learning class
			if (AdaptiveLearningManager.Instance.GetIsOnline ()) {
				AdaptiveLearningManager.Instance.SetUpForOnline (this, questionData.data, totalGameTime);
			}

			int totalDifficulty = questionData.data.all_questions.Count;
			Dictionary<int, int> totalQuestionForDifficulties = new Dictionary<int, int>();
			for (int i = 0; i < totalDifficulty; i++) {
				totalQuestionForDifficulties.Add (int.Parse (questionData.data.all_questions [i].difficulty), questionData.data.all_questions [i].questions.Count);
			}

			// initialize adaptive learning class
			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties (totalQuestionForDifficulties);
		}
	}

	/// <summary>
	/// Linear search by exact string match on difficulty; returns the first matching group's list,
	/// or null when no group matches.
	/// </summary>
	List<ResponseQuestion_P316> GetQuestions(string difficulty) {
		int totalQuestionDifficulty = questionData.data.all_questions.Count;
		for (int i = 0; i < totalQuestionDifficulty; i++) {
			if (questionData.data.all_questions[i].difficulty == difficulty) {
				return questionData.data.all_questions [i].questions;
			}
		}
		return null;
	}

	protected override	ResponseData GetQuestionResponseData() {
		return questionData.data;
	}

	/// <summary>
	/// Chooses the question source. In tutorial status it always uses the dummy list. Otherwise it
	/// uses the dummy list when useDummyData is set, the server list in normal mode, or the
	/// adaptive manager's difficulty and index. A mode that is neither normal nor adaptive falls
	/// through to the dummy list.
	/// </summary>
	protected ResponseQuestion_P316 GetCurrentQuestion() {
		if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
		{
			if (!useDummyData) {
				if (GameSetting.IsNormalGameMode ()) {
					return questionData.data.questions [GetCurrentQuestionIndex ()];
				} else if (GameSetting.IsAdaptiveLearningMode ()) {
					int difficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel ();
					List<ResponseQuestion_P316> currentListQuestion = GetQuestions (difficultyLevel.ToString ());
					int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex ();
					return currentListQuestion [currentQuestionIndex];
				}
			} else {
				return dummyQuestionList [GetCurrentQuestionIndex ()];
			}
		}
		// if it is still tutorial
		return dummyQuestionList [GetCurrentQuestionIndex ()];
	}

	protected override	void OnStart() {
		// numberStatementVO
		numberStatementVO.Initialize();
		// init voice over manager
		SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

		// sound
		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

		isInteractiveTutorial			= false;
		isCorrect						= false;
		// The question index is reset before it is copied into currentQuestionId, so the stored id
		// starts from the reset value.
		ResetCurrentQuestionIndex ();
		currentQuestionId	= GetCurrentQuestionIndex ();

		// Both positions must be read here, before ResetObjectsBeforeQuestion first moves
		// userInputParent to y -1000.
		finalScreenPosition				= finalScreenPoint.transform.localPosition;
		initialUserInputParentPosition	= userInputParent.transform.localPosition;

		// screen
		finalScreenScript				= finalScreenParent.GetComponent<P33_ScreenScript_316> ();
		finalScreenScript.RegisterFinalGridPosition ();

		// pendrive
		horizontalFinalScreenPendriveScript		= horizontalFinalScreenPendriveObject.GetComponent<P33_PendriveScript_316> ();
		verticalFinalScreenPendriveScript		= verticalFinalScreenPendriveObject.GetComponent<P33_PendriveScript_316> ();
		horizontalFinalScreenPendriveScript.RegisterInitialAndTargetPosition ();
		verticalFinalScreenPendriveScript.RegisterInitialAndTargetPosition ();

		// draggedObjectScript must be assigned before OnOffButtons below, which sets its
		// isActivated flag.
		draggedObjectScript				= draggedDotSpriteObject.GetComponent<P33_DraggedDialScript_316> ();

		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive(true);

		// The dummy list must exist before the first tutorial question, because GetCurrentQuestion
		// indexes it.
		GenerateDummyQuestions ();
		OnOffButtons (false);
		Debug.Log ("on start() now");
	}

	protected override void SetUpGame () {
		// set up adaptive learning
		if (GameSetting.IsAdaptiveLearningMode ()) {
			// The adaptive manager drives later questions by calling InitializeQuestion through
			// these callbacks, both for new questions and for replays.
			AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
			AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
		}
	}

	protected override	void OnJsonDataDeserialized() {
	}

	protected override	void OnGameStarted() {
		InitializeQuestion ();
	}

	protected override	void OnGameEnded() {
	}

	/// <summary>
	/// The reset runs first because it zeroes the numeric fields and draws decimalArrangementID,
	/// which SetUpQuestionDetail then reads. A status other than tutorial or started gets only the
	/// reset.
	/// </summary>
	protected override	void InitializeQuestion() {
		Debug.Log ("initialize question for state" + GetCurrentGameStatus().ToString());
		ResetObjectsBeforeQuestion ();
		if (GetCurrentGameStatus () == GameStatus.TUTORIAL) {
			// set dummy
			SetUpDummyQuestion();
			StartCoroutine (RunAnimationOfInitializingTutorialQuestion ());
		} else if (GetCurrentGameStatus () == GameStatus.GAME_STARTED) {
			SetUpRealQuestion();
			StartCoroutine (RunAnimationOfInitializingQuestion ());
		}
		Debug.Log ("finish initialize question");
	}

	protected override void ProceedToGameTutorial () {
		Debug.Log ("proceed to game tutorial () now");
		StartCoroutine (StartInteractiveTutorialAnimation ());
	}
	protected override void ProceedToPlayingGame () {
		Debug.Log ("proceed to play in game () now");
		StartGame ();
	}

	/// <summary>
	/// The buttons and dial are turned off first so that no second submission happens while
	/// feedback plays.
	/// </summary>
	protected override	void OnAnswerSubmitted() {
		gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);
		OnOffButtons (false);
		isCorrect						= false;
		userNumerator				= int.Parse(userNumeratorLabelClass.text);
		// The dial's key point is the index at which '.' is inserted into the four-digit string.
		// For digits "0250" and key point 1 this gives "0.250", which parses to 0.25. Key point 2
		// gives "02.50", or 2.5.
		int userKeyPoint = draggedObjectScript.ReturnKeyPoint ();
		string userDecimalString = userDecimalLabelClassArray [0].text + userDecimalLabelClassArray [1].text + userDecimalLabelClassArray [2].text + userDecimalLabelClassArray [3].text;
		string userAnswerDecimal = userDecimalString.Insert (userKeyPoint, ".");
		// float.Parse uses the invariant culture, so the '.' inserted above parses the same in
		// every locale.
		float userAnswerDecimalFloat = float.Parse (userAnswerDecimal, CultureInfo.InvariantCulture);
		Debug.Log ("userAnswerNumerator: " + userNumerator + ", userDecimalString: " + userDecimalString + ", userAnswerDecimal: " + userAnswerDecimalFloat + ", userKeyPoint: " + userKeyPoint);
		// The answer is correct only when the number built from the digit labels and the dial
		// equals totalAnswer and the chosen numerator equals answerNumerator. The correct
		// numerator is therefore required, but any dial position that gives the same value also
		// passes.
		if (totalAnswer == userAnswerDecimalFloat && answerNumerator == userNumerator) {
			isCorrect = true;
		}
		// Formatted with the invariant culture, so the recorded answer always uses '.' as the
		// decimal separator.
		userAnswerString				= userAnswerDecimalFloat.ToString(CultureInfo.InvariantCulture);
		Debug.Log ("isCorrect: " + isCorrect.ToString ());

		if (GetCurrentGameStatus () == GameStatus.GAME_STARTED) {
			RunSubmittingAnswer();
		} else if (GetCurrentGameStatus () == GameStatus.TUTORIAL) {
			RunSubmittingAnswerForTutorial ();
		}
	}

	protected override void RunSubmittingAnswer() {
		StartCoroutine (RunAnimationOfSubmittingAnswer ());
	}

	protected override void RunSubmittingAnswerForTutorial() {
		StartCoroutine (RunAnimationOfSubmittingAnswerDuringTutorial ());
	}

	protected override	void RunNextQuestionAnimation() {
		Debug.Log ("run next question animation");
		InitializeQuestion ();
	}

	// pool of dummy questions
	protected override	void GenerateDummyQuestions() {
		dummyQuestionList = new List<ResponseQuestion_P316> ();
		dummyQuestion1.id					= "1";
		dummyQuestion1.difficulty					= "1";
		dummyQuestion1.question_param_1				= "0.5";
		dummyQuestion1.question_param_2				= "0.5";
		dummyQuestion1.answer				= "0.25";
		dummyQuestion2.id					= "2";
		dummyQuestion2.difficulty					= "1";
		dummyQuestion2.question_param_1				= "0.2";
		dummyQuestion2.question_param_2				= "0.2";
		dummyQuestion2.answer				= "0.04";
		dummyQuestion3.id					= "3";
		dummyQuestion3.difficulty					= "1";
		dummyQuestion3.question_param_1				= "0.5";
		dummyQuestion3.question_param_2				= "0.3";
		dummyQuestion3.answer				= "0.15";
		dummyQuestion4.id					= "4";
		dummyQuestion4.difficulty					= "1";
		dummyQuestion4.question_param_1				= "0.5";
		dummyQuestion4.question_param_2				= "0.2";
		dummyQuestion4.answer				= "0.1";
		dummyQuestion5.id					= "5";
		dummyQuestion5.difficulty					= "1";
		dummyQuestion5.question_param_1				= "0.8";
		dummyQuestion5.question_param_2				= "0.2";
		dummyQuestion5.answer				= "0.16";

		dummyQuestionList.Add (dummyQuestion1);
		dummyQuestionList.Add (dummyQuestion2);
		dummyQuestionList.Add (dummyQuestion3);
		dummyQuestionList.Add (dummyQuestion4);
		dummyQuestionList.Add (dummyQuestion5);
	}

	#region update method
	/// <summary>
	/// Update
	/// </summary>
	void Update() {
	}
	#endregion

	#region buttons
	public void OnClickSubmitButton() {
		Debug.Log ("pressing submit button");
		OnAnswerSubmitted ();
	}
	public void OnClickResetButton() {
		Debug.Log ("pressing reset button");
		ResetQuestion ();
	}
	/// <summary>
	/// Steps down and wraps from below minAnswerNumerator to maxAnswerNumerator; with min 20 and
	/// max 30, pressing at 20 shows 30. The digit slots are then rebuilt from
	/// userNumeratorLabelClass rather than in_label, so they follow only when this button is wired
	/// to that label.
	/// </summary>
	public void OnClickNumeratorLeftButton(GameObject in_label) {
		int currentScore = int.Parse(in_label.GetComponent<UILabel> ().text);
		currentScore--;
		if (currentScore < minAnswerNumerator) {
			currentScore = maxAnswerNumerator;
		}
		in_label.GetComponent<UILabel> ().text = currentScore.ToString();
		SetUpUserDecimalArrangement ();
	}
	/// <summary>
	/// Steps up and wraps from above maxAnswerNumerator back to minAnswerNumerator, so both ends of
	/// the range can be chosen.
	/// </summary>
	public void OnClickNumeratorRightButton(GameObject in_label) {
		int currentScore = int.Parse(in_label.GetComponent<UILabel> ().text);
		currentScore++;
		if (currentScore > maxAnswerNumerator) {
			currentScore = minAnswerNumerator;
		}
		in_label.GetComponent<UILabel> ().text = currentScore.ToString();
		SetUpUserDecimalArrangement ();
	}
	#endregion

	#region pre & post question
	void SetUpDummyQuestion() {
		// useDummyData is set before GetCurrentQuestion because that method reads it outside
		// tutorial status.
		useDummyData				= true;
		currentQuestionClass		= GetCurrentQuestion ();
		SetUpQuestionDetail ();
	}

	void SetUpRealQuestion() {
		useDummyData				= false;
		currentQuestionClass		= GetCurrentQuestion ();
		SetUpQuestionDetail ();
	}

	/// <summary>
	/// Parses the question into floats for comparison and into integer numerators for display. For
	/// "0.5", "0.5" and "0.25", numerator1 and numerator2 are 5 and answerNumerator is 25. The
	/// pendrives then show 5 of 10 each and the screen shows 25 of 100.
	/// </summary>
	void SetUpQuestionDetail() {
		Debug.Log ("param 1: " + currentQuestionClass.question_param_1 + ", param 2: " + currentQuestionClass.question_param_2 + ", answer: " + currentQuestionClass.answer);
		decimal1 = float.Parse(currentQuestionClass.question_param_1, CultureInfo.InvariantCulture);
		decimal2 = float.Parse(currentQuestionClass.question_param_2, CultureInfo.InvariantCulture);
		totalAnswer = float.Parse(currentQuestionClass.answer, CultureInfo.InvariantCulture);
		// split decimal
		string[] param1Split = currentQuestionClass.question_param_1.Split('.');
		string[] param2Split = currentQuestionClass.question_param_2.Split('.');
		string[] answerSplit = currentQuestionClass.answer.Split('.');
		numerator1 = int.Parse(param1Split[1]);
		numerator2 = int.Parse(param2Split[1]);
		answerNumerator = int.Parse(answerSplit[1]);
		// A one-digit answer is scaled to hundredths: "0.1" gives 1, which becomes 10, with a
		// range of 10 to 20. A two-digit answer keeps its value and takes its tens as the range
		// start: "0.25" gives a range of 20 to 30, and "0.04" gives 0 to 10.
		if (answerSplit [1].Length < 2) {
			// make 0.45 become 0.450
			minAnswerNumerator = answerNumerator * 10;
			maxAnswerNumerator = minAnswerNumerator + 10;
			answerNumerator = minAnswerNumerator;
		} else if (answerSplit [1].Length >= 2) {
			// make 0.456 become between 0.450 and 0.459
			minAnswerNumerator = (answerNumerator / 10) * 10;
			maxAnswerNumerator = minAnswerNumerator + 10;
		}
		Debug.Log ("decimal1: " + decimal1 + ", decimal2: " + decimal2 + ", totalAnswer: " + totalAnswer);
		Debug.Log ("splitedParam1: " + param1Split [1] + ", splitedParam2: " + param2Split [1] + ", splitedAnswer: " + answerSplit [1]);
		Debug.Log ("numerator1: " + numerator1 + ", numerator2: " + numerator2 + ", answerNumerator: " + answerNumerator);
		Debug.Log ("minAnswerNumerator: " + minAnswerNumerator + ", maxAnswerNumerator: " + maxAnswerNumerator);
		// object
		verticalFinalScreenPendriveScript.SetUpPendriveDetail (numerator1, 10);
		horizontalFinalScreenPendriveScript.SetUpPendriveDetail (numerator2, 10);

		finalScreenScript.SetUpScreenDetail100 (answerNumerator, 100, numerator1, numerator2);

		gridScreenParent.transform.localPosition = finalScreenPosition;
		// The player's numerator starts at the bottom of the range, not at the answer.
		userNumeratorLabelClass.text = minAnswerNumerator.ToString ();
		// The real answer's numerator is written here, but its label stays hidden from
		// ResetObjectsBeforeQuestion.
		realNumeratorLabelObject.GetComponent<UILabel> ().text = answerNumerator.ToString ();


		SetUpUserDecimalArrangement ();

		// answer
		answerYellowValueLabelClass.text = currentQuestionClass.question_param_1;
		answerRedValueLabelClass.text = currentQuestionClass.question_param_2;
		answerNumeratorLabelClass.text = answerNumerator.ToString ();
		SetUpAnswerDecimalArrangement ();
	}

	/// <summary>
	/// Splits the chosen numerator into tens and units and places them by decimalArrangementID; 25
	/// with arrangement 1 gives 0,2,5,0. answerDraggedKeyPoint records the dial index that would
	/// make the digits read as hundredths: index 1 turns "0250" into "0.250". The split assumes a
	/// numerator below 100.
	/// </summary>
	void SetUpUserDecimalArrangement() {
		// get numerator
		int numerator = int.Parse(userNumeratorLabelClass.text);
		int numeratorUnit;
		int numeratorDecimal;
		if (numerator >= 10) {
			numeratorUnit = numerator % 10;
			numeratorDecimal = numerator / 10;
		} else {
			numeratorUnit = numerator;
			numeratorDecimal = 0;
		}
		switch (decimalArrangementID) {
		case 0:
			userDecimalArray = new int[4]{ 0, 0, numeratorDecimal, numeratorUnit };
			answerDraggedKeyPoint = 2;
			break;
		case 1:
			userDecimalArray = new int[4]{ 0, numeratorDecimal, numeratorUnit, 0 };
			answerDraggedKeyPoint = 1;
			break;
		case 2:
			userDecimalArray = new int[4]{ numeratorDecimal, numeratorUnit, 0, 0 };
			answerDraggedKeyPoint = 0;
			break;
		}
		for (int i = 0; i < userDecimalArray.Length; i ++) {
			userDecimalLabelClassArray [i].text = userDecimalArray [i].ToString ();
		}
	}

	/// <summary>
	/// Builds the answer panel with the same arrangement as the player's digits, so the panel
	/// matches the board they saw. dragDecimalMethodID is the dial index that gives the correct
	/// value. The default case can be reached only if the arrangement id were outside 0 to 2.
	/// </summary>
	void SetUpAnswerDecimalArrangement() {
		// get numerator
		int numerator = int.Parse(answerNumeratorLabelClass.text);
		int numeratorUnit;
		int numeratorDecimal;
		if (numerator >= 10) {
			numeratorUnit = numerator % 10;
			numeratorDecimal = numerator / 10;
		} else {
			numeratorUnit = numerator;
			numeratorDecimal = 0;
		}
		int[] decimalArray = new int[4]{ 0, 0, 0, 0 };
		int dragDecimalMethodID = -1;
		switch (decimalArrangementID) {
		case 0:
			decimalArray = new int[4]{ 0, 0, numeratorDecimal, numeratorUnit };
			dragDecimalMethodID = 2;
			break;
		case 1:
			decimalArray = new int[4]{ 0, numeratorDecimal, numeratorUnit, 0 };
			dragDecimalMethodID = 1;
			break;
		case 2:
			decimalArray = new int[4]{ numeratorDecimal, numeratorUnit, 0, 0 };
			dragDecimalMethodID = 0;
			break;
		default:
			Debug.Log ("error in set up answer decimal");
			break;
		}
		for (int i = 0; i < answerDecimalLabelClassArray.Length; i ++) {
			answerDecimalLabelClassArray [i].text = decimalArray [i].ToString ();
		}

		answerDraggedObjectScript.ShowAnswerDisplay (dragDecimalMethodID);
	}

	void ResetObjectsBeforeQuestion() {
		userAnswerString				= string.Empty;
		decimal1						= 0f;
		decimal2						= 0f;
		totalAnswer						= 0f;
		minAnswerNumerator				= 0;
		maxAnswerNumerator				= 0;
		numerator1						= 0;
		numerator2						= 0;
		answerNumerator					= 0;
		finalScreenScript.ResetScreen100 ();
		// The integer overload of Random.Range excludes its upper bound, so this yields 0, 1 or 2,
		// matching the three arrangement cases.
		decimalArrangementID			= Random.Range (0, 3);
		draggedObjectScript.ResetDial ();
		answerDraggedKeyPoint			= 0;
		realNumeratorLabelObject.SetActive (false);
		userNumeratorLabelClass.gameObject.SetActive (true);

		// Parks the input panel off screen; the reveal coroutines tween it back to
		// initialUserInputParentPosition.
		userInputParent.transform.localPosition = new Vector3 (0, -1000, 0);

		redCoverSpriteObject.SetActive (false);

		// The black cover is restored to full size and shown so the next reveal can shrink it
		// away.
		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive(true);
	}

	void ResetQuestion() {
	}

	void ResetQuestionForTutorial() {
		userAnswerString = string.Empty;
		OnOffButtons (true);
	}

	/// <summary>
	/// Scales the submit and arrow buttons to full size or to zero over 0.1 seconds. It also
	/// enables or disables dragging of the decimal-point dial at the same moment.
	/// </summary>
	void OnOffButtons(bool in_isOn) {
		if (in_isOn) {
			TweenScale.Begin (submitButtonObject, 0.1f, Vector3.one);
			TweenScale.Begin (numeratorLeftButton, 0.1f, Vector3.one);
			TweenScale.Begin (numeratorRightButton, 0.1f, Vector3.one);
		} else {
			TweenScale.Begin (submitButtonObject, 0.1f, Vector3.zero);
			TweenScale.Begin (numeratorLeftButton, 0.1f, Vector3.zero);
			TweenScale.Begin (numeratorRightButton, 0.1f, Vector3.zero);
		}
		draggedObjectScript.isActivated = in_isOn;
	}
	#endregion

	#region animation method

	/// <summary>
	/// Marks the interactive tutorial and shows the cover; InitializeQuestion then takes the
	/// tutorial branch while the status is tutorial.
	/// </summary>
	IEnumerator StartInteractiveTutorialAnimation() {
		isInteractiveTutorial = true;
		blackCoverSpriteObject.SetActive (true);
		yield return new WaitForSeconds (0.1f);
		InitializeQuestion ();
	}

	/// <summary>
	/// The tutorial reveal only removes the cover and slides the input panel in. The pendrive and
	/// screen animations are skipped, and the buttons are enabled after the 0.7 second settle.
	/// </summary>
	IEnumerator RunAnimationOfInitializingTutorialQuestion() {
		Debug.Log ("run animation of initializing tutorial question");
		yield return new WaitForSeconds (0.2f);
		TweenScale.Begin (blackCoverSpriteObject, 0.3f, Vector3.zero);
		yield return new WaitForSeconds (0.5f);
		blackCoverSpriteObject.SetActive (false);
		TweenPosition tweenPos = TweenPosition.Begin(userInputParent, 0.5f, initialUserInputParentPosition);
		tweenPos.method = UITweener.Method.BounceIn;
		yield return new WaitForSeconds (0.7f);
		OnOffButtons (true);
	}

	IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial() {
		Debug.Log ("run animation of submitting answer during tutorial");
		yield return new WaitForSeconds (0.1f);
	}

	/// <summary>
	/// Reveal order: the cover shrinks, the vertical pendrive goes in, the screen turns on, then
	/// the horizontal pendrive and the grid follow. The input panel slides in last and the buttons
	/// come on after about 4.8 seconds of waits.
	/// </summary>
	IEnumerator RunAnimationOfInitializingQuestion() {
		Debug.Log ("run animation of initializing question");
		yield return new WaitForSeconds (0.2f);
		TweenScale.Begin (blackCoverSpriteObject, 0.3f, Vector3.zero);
		yield return new WaitForSeconds (0.5f);
		blackCoverSpriteObject.SetActive (false);

		// post setup animation
		verticalFinalScreenPendriveScript.PlayPendriveInHoleAnimation ();
		yield return new WaitForSeconds (0.7f);
		finalScreenScript.PlayOnScreenAnimation ();
		sfxAudioSource.PlayOneShot (screenOnAudio, 1f);
		yield return new WaitForSeconds (1f);
		horizontalFinalScreenPendriveScript.PlayPendriveInHoleAnimation ();
		yield return new WaitForSeconds (0.7f);
		finalScreenScript.OnFinalHorizontalAndVirusGrid ();
		sfxAudioSource.PlayOneShot (screenOnAudio, 1f);
		yield return new WaitForSeconds (1f);
		TweenPosition tweenPos = TweenPosition.Begin(userInputParent, 0.5f, initialUserInputParentPosition);
		tweenPos.method = UITweener.Method.BounceIn;
		yield return new WaitForSeconds (0.7f);
		OnOffButtons (true);

		// The adaptive manager is told that the question is answerable only after the buttons are
		// on.
		if (GameSetting.IsAdaptiveLearningMode()) {
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered ();
		}
		// This scale effect is switched off again at the start of OnAnswerSubmitted.
		gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
	}
	/// <summary>
	/// Plays the zap using the player's numerator and the isCorrect value set in OnAnswerSubmitted.
	/// It then shows correct or wrong feedback; a wrong answer also shows the answer panel for 3
	/// seconds. Finally it records the answer and updates progress.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswer() {
		Debug.Log ("run animation of submitting answer: " + userAnswerString);

		JsonAnswer userAnswer = new JsonAnswer ();
		yield return new WaitForSeconds (0.3f);
		finalScreenScript.PlayOnGridStatusIcon ();
		yield return new WaitForSeconds (1f);
		// The zap is played with the player's numerator, so the grid reflects their choice rather
		// than the real answer.
		finalScreenScript.PlayGridZapAnimation (userNumerator, isCorrect);
		yield return new WaitForSeconds (1f);
		sfxAudioSource.PlayOneShot (zapAudio, 1f);
		if (isCorrect) {
			yield return new WaitForSeconds (4f);
			GetSoundManager ().PlaySoundEffect (winningSoundClip, 1f);
			IncreaseUserCorrectCount ();
			userAnswer.correct = "1";
			ShowCorrect ();
			yield return new WaitForSeconds (1.5f);
		} else {
			yield return new WaitForSeconds (2f);
			redCoverSpriteObject.SetActive (true);
			sfxAudioSource.PlayOneShot (alertAudio, 0.5f);
			yield return new WaitForSeconds (1f);
			GetSoundManager ().PlaySoundEffect (losingSoundClip, 1f);
			userAnswer.correct = "0";
			ShowWrong ();
			yield return new WaitForSeconds (1.5f);
			answerDisplayScript.PlayCorrectPanelIn ();
			yield return new WaitForSeconds (3f);
			answerDisplayScript.PlayCorrectPanelOut ();
		}
		yield return new WaitForSeconds (0.1f);

		// if game mode is adaptive learning - its handled by the adaptive learning manager
		if (GameSetting.IsNormalGameMode ()) {
			yield return new WaitForSeconds (1.5f);
		} else if (GameSetting.IsAdaptiveLearningMode ()) {
			// Polls once per frame until the adaptive feedback animation stops, so the answer is
			// recorded only after that feedback has finished.
			do {
				yield return null;
			} while (AdaptiveLearningManager.Instance.GetFeedbackController ().GetIsPlayingAnimation ());
		}

		// data preparing
		userAnswer.question_id = currentQuestionClass.id;
		userAnswer.answer = userAnswerString;
		AddUserAnswerIntoList (userAnswer);

		yield return new WaitForSeconds (0.1f);
		blackCoverSpriteObject.SetActive (true);
		TweenScale.Begin (blackCoverSpriteObject, 0.1f, Vector3.one);
		yield return new WaitForSeconds(0.3f);
		ownQuestionIndex ++;

		// this is the progress bar. shown to the user but also to decide whether to show additional life or not
		UpdateCurrentQuestionInProgressBar (isCorrect, userAnswer.question_id, userAnswer.answer); // question id, answer
		// Only normal mode updates the score and advances here. In adaptive mode the coroutine
		// ends, and the next question arrives through the callbacks set in SetUpGame.
		if (GameSetting.IsNormalGameMode ()) {
			yield return new WaitForSeconds (0.5f);
			yield return StartCoroutine (UpdateUserScore ());
			yield return new WaitForSeconds (0.2f);
			// In accuracy mode, any wrong answer in normal mode ends the game. Otherwise it moves on
			// to the next question.
			if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
				ResetUserCorrectCount ();
				EndGame ();
			} else {
				NextQuestion ();
			}
		}
	}

	IEnumerator RunAnimationOfShowingNextQuestion() {
		yield return null;
	}
	#endregion

	/// <summary>
	/// go to next step in tutorial
	/// </summary>
	public void GoToNextTutorialStep() {
		Debug.Log ("go to next tutorial step");
	}
}
