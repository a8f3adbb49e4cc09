/*
 * Runs a percentage-dial game: each question shows a fraction, the player turns a knob to a value
 * from 0 to 100, and a balloon flight animation plays out whether that value matched, fell short
 * or overshot the stored answer. Question data comes from JSON, either as one flat list for normal
 * mode or grouped by difficulty for adaptive learning mode, while the tutorial always draws from
 * five built-in questions. InitializeQuestion resets the scene, loads the current question and
 * starts an intro coroutine that enables the submit button and knob at its end. OnAnswerSubmitted
 * grades the dial value and starts the submit coroutine, which records the answer and, in normal
 * mode, moves to the next question or ends the game.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static GameManager_ZapZapMath;

/// <summary>
/// Game manager for this dial game; the base class supplies the game flow, question index,
/// dummy-data flag and scoring calls used below.
/// </summary>
public class P24_GameManager_212_AL : GameManager_ZapZapMath
{
	#region Response Data
	/// <summary>
	/// The reason of why adding to this class
	///  1) It's used to extract the data from JSON string
	///  2) The custom property in JSON String of P21-P23 game is pretty different
	/// </summary>
	public class JsonResponse_P212 : JsonResponse
	{
		public ResponseData_P212 data { get; set; }
	}

	/// <summary>
	/// The reason of why adding to this class
	///  1) It's used to extract the data from JSON string
	///  2) The custom property in JSON String of P21-P23 game is pretty different
	/// </summary>
	public class ResponseData_P212 : ResponseData
	{
		public List<ResponseQuestion_P212> questions { get; set; }
		/// <summary>
		/// Adaptive learning data: one entry per difficulty level, each holding that level's
		/// questions.
		/// </summary>
		public List<ResponseQuestion_P212_Question> all_questions { get; set; }
	}

	/// <summary>
	/// The reason why to create this class:
	/// As follows, Currently there is no custom data that needs to be added to this class,
	/// but please keep as it will be easier to add custom class when future requirements come.
	/// </summary>
	public class ResponseQuestion_P212 : ResponseQuestion
	{
	}

	/// <summary>
	/// One difficulty bucket; difficulty is kept as a string but must parse as an int when adaptive
	/// mode counts questions per level.
	/// </summary>
	public class ResponseQuestion_P212_Question
	{
		public string difficulty { get; set; }
		public List<ResponseQuestion_P212> questions { get; set; }
	}

	/// <summary>
	/// The question currently on screen, replaced by SetUpDummyQuestion or SetUpRealQuestion.
	/// </summary>
	private ResponseQuestion_P212 currentQuestionClass = new ResponseQuestion_P212();
	/// <summary>
	/// These five objects are filled in and listed by GenerateDummyQuestions, and the tutorial
	/// draws its questions from them.
	/// </summary>
	private ResponseQuestion_P212 dummyQuestion1 = new ResponseQuestion_P212();
	private ResponseQuestion_P212 dummyQuestion2 = new ResponseQuestion_P212();
	private ResponseQuestion_P212 dummyQuestion3 = new ResponseQuestion_P212();
	private ResponseQuestion_P212 dummyQuestion4 = new ResponseQuestion_P212();
	private ResponseQuestion_P212 dummyQuestion5 = new ResponseQuestion_P212();
	#endregion

	private JsonResponse_P212 questionData;
	private List<ResponseQuestion_P212> dummyQuestionList;

	public bool isInteractiveTutorial;

	/// <summary>
	/// used to give the result of answer in this game.
	/// </summary>
	public bool isCorrect;

	/// <summary>
	/// Grading outcome from OnAnswerSubmitted: 0 means the dial was below the answer, 1 exact, 2
	/// above; the submit animation picks its flight path from it.
	/// </summary>
	public int resultID;
	public int currentQuestionId;
	/// <summary>
	/// Counts questions this class has finished submitting; it is kept apart from the base class
	/// question index.
	/// </summary>
	private int ownQuestionIndex;
	public bool isTutorialAnswered;
	private bool isPausePanelOn;

	/// <summary>
	/// in this game, it's mainly used to check with in the question data to see if user was answering correctly.
	/// </summary>
	public string userAnswerString;

	public GameObject pauseMenuPanel;
	public GameObject submitButtonObject;
	public GameObject blackCoverSpriteObject;
	public GameObject questionDecimalLabelObject;
	public GameObject questionNumeratorLabelObject;
	public GameObject questionDenomenatorLabelObject;
	public GameObject questionFractionLabelParent;
	public GameObject questionTextBoxObject;

	//Air Engine
	public GameObject airEngineObject;
	/// <summary>
	/// Three digit labels for the dial readout, ordered ones, tens, hundreds.
	/// </summary>
	public GameObject[] rotatedAngleLabelObject = new GameObject[3];
	public GameObject knobObject;
	public bool isPressingKnob;
	public bool isDraggingKnob;
	Vector3 inputPosition;
	Vector3 knobPosition;
	Vector3 screenPosition;
	Vector3 previousRegisteredAngle;
	/// <summary>
	/// Degrees between the knob's facing and the pointer at the moment of pressing, so the knob
	/// turns from where it is instead of snapping to the pointer.
	/// </summary>
	float angleOffset;
	/// <summary>
	/// Dial value in the range 0 to 100, derived from the knob's z rotation in Update and compared
	/// with answerPercentage on submit.
	/// </summary>
	public int currentRotatedAngle;
	string angleString;

	UILabel[] rotatedAngleLabelClass = new UILabel[3];

	/// <summary>
	/// Correct dial value for the current question, parsed from the question's answer string.
	/// </summary>
	public int answerPercentage;

	public GameObject balloonSeatObject;
	public GameObject[] balloonObjectArray = new GameObject[7];
	public int randomBalloonID;
	/// <summary>
	/// Resting spot of the balloon seat captured in OnStart; the intro tween returns the seat here
	/// after each reset moves it off screen.
	/// </summary>
	Vector3 balloonInitialPosition;

	public GameObject rightTerrainObject;
	public GameObject fireSpriteObject;
	public GameObject alienIdleFace;
	public GameObject alienHappyFace;
	public GameObject alienShockedFace;
	public GameObject spaceBackgroundParent;

	#region Answer visual component classes
	[Header("Answer objects")]
	public CorrectAnswerDisplay answerDisplayScript;
	public UILabel answerNumeratorLabelClass;
	public UILabel answerDenominatorLabelClass;
	public UILabel answerPercentageLabelClass;
	#endregion

	#region Feedback related variables
	[Header("Other objects")]
	public AudioClip shockedAudio;
	public AudioClip happyAudio;
	public GameObject fireAudioSourceObject;
	public AudioSource sfxAudioSource;
	#endregion

	#region VoiceOver
	public VoiceOverAssetBundleHandler gameVoiceOverHandler;
	public VoiceOverAssetBundleHandler numberVoiceOverHandler;
	public NumberStatementVoiceOver numberStatementVO;

	private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;
	#endregion

	protected override void DeserializeObjectFromJson(string jsonString)
	{
		// In adaptive mode this also builds a map from difficulty level to question count;
		// int.Parse throws if a difficulty is not numeric, and Dictionary.Add throws if two
		// buckets share a difficulty.
		questionData = JsonConvert.DeserializeObject<JsonResponse_P212> (jsonString);
		if (GameSetting.IsAdaptiveLearningMode())
		{
			if (AdaptiveLearningManager.Instance.GetIsOnline())
			{
				AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
			}
			var totalQuestionsForDifficulties = new Dictionary<int, int>();
			int totalAllQuestions = questionData.data.all_questions.Count;
			for (int i = 0; i < totalAllQuestions; ++i)
				totalQuestionsForDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);

			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulties);
		}
	}

	/// <summary>
	/// Linear search for the bucket whose difficulty string equals the argument exactly; returns
	/// null when none matches, so "1" matches but "01" would not.
	/// </summary>
	private List<ResponseQuestion_P212> GetQuestions(string difficulty)
	{
		int totalAllQuestions = questionData.data.all_questions.Count;
		for (int i = 0; i < totalAllQuestions; ++i)
		{
			if (questionData.data.all_questions[i].difficulty == difficulty)
				return questionData.data.all_questions[i].questions;
		}
		return null;
	}

	protected override ResponseData GetQuestionResponseData()
	{
		return questionData.data;
	}

	/// <summary> Retrieve the question data based on the question index and also the game type </summary>
	protected ResponseQuestion_P212 GetCurrentQuestion()
	{
		// The tutorial never reaches the server data: any TUTORIAL status, and any mode that is
		// neither normal nor adaptive, falls through to the dummy list at the end.
		if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
		{
			if (useDummyData == false)
			{
				if (GameSetting.IsNormalGameMode())
				{
					return questionData.data.questions[GetCurrentQuestionIndex()];
				}
				else if (GameSetting.IsAdaptiveLearningMode())
				{
					// Adaptive mode indexes within the current difficulty's bucket using the
					// manager's own index, not the base class question index.
					int currentLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
					var questionsPerLevel = GetQuestions(currentLevel.ToString());
					int index = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
					return questionsPerLevel[index];
				}
			}
			else
			{
				return dummyQuestionList[GetCurrentQuestionIndex()];
			}
		}
		return dummyQuestionList[GetCurrentQuestionIndex()];
	}

	protected override void OnStart()
	{
		numberStatementVO.Initialize();
		SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

		isInteractiveTutorial = false;
		isCorrect = false;

		ResetCurrentQuestionIndex();
		currentQuestionId = GetCurrentQuestionIndex();
		// Captured before any InitializeQuestion call, because ResetObjectsBeforeQuestion moves
		// the seat to (-1300, 300) and the intro tween needs the original spot to return to.
		balloonInitialPosition = balloonSeatObject.transform.localPosition;

		for (int i = 0; i < rotatedAngleLabelObject.Length; i++)
		{
			// Caches the UILabel of each digit object so Update does not call GetComponent every
			// frame.
			rotatedAngleLabelClass[i] = rotatedAngleLabelObject[i].GetComponent<UILabel>();
		}

		OffAllBalloons();

		balloonSeatObject.SetActive(false);
		questionTextBoxObject.SetActive(true);
		airEngineObject.SetActive(false);

		fireAudioSourceObject.SetActive(false);

		ownQuestionIndex = 0;
		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive(true);
		GenerateDummyQuestions();
		// Buttons start hidden and the knob collider disabled; the intro coroutine enables them
		// once the question is on screen.
		OnOffButtons(false);
		Debug.Log("on start() now");
	}

	protected override void SetUpGame()
	{
		if (GameSetting.IsAdaptiveLearningMode())
		{
			// Adaptive mode hands InitializeQuestion to the adaptive manager for both new and
			// replayed questions.
			AdaptiveLearningManager.Instance.onQuestionInitialized = this.InitializeQuestion;
			AdaptiveLearningManager.Instance.onQuestionReplayed = this.InitializeQuestion;
		}
	}

	protected override void OnJsonDataDeserialized()
	{
	}
	protected override void OnGameStarted()
	{
		Debug.Log("OnGameStarted");
		InitializeQuestion();
	}
	protected override void OnGameEnded()
	{
	}

	/// <summary> Enable and initialize all essential objects for the interactive tutorial  "and" \n 
	///           Enable and initialize all essential objects for the actual question </summary>
	protected override void InitializeQuestion()
	{
		Debug.Log("initialize question for state" + GetCurrentGameStatus().ToString());
		// The reset runs first in both branches so the knob, digits, balloon and faces start from
		// a known state before the question labels are filled in.
		ResetObjectsBeforeQuestion();

		if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
		{
			isInteractiveTutorial = true;
			isTutorialAnswered = false;
			// The tutorial branch only lifts the black cover; it does not start the air engine
			// intro or enable the buttons, unlike the real question branch.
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
	/// Start the tutorial game
	/// </summary>
	protected override void ProceedToGameTutorial()
	{
		Debug.Log("proceed to game tutorial () now");
		InitializeQuestion();
	}

	/// <summary>
	/// Start the actual game
	/// </summary>
	protected override void ProceedToPlayingGame()
	{
		Debug.Log("proceed to play in game () now");
		StartGame();
	}

	/// <summary>
	/// Get the user's answer
	/// Decide run animation of submitting answer according to the game logic
	/// </summary>
	protected override void OnAnswerSubmitted()
	{
		// Grades the dial value and picks the result code. For example, with answer 24 and the
		// dial at 30, resultID becomes 2 and isCorrect stays false.
		gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);

		OnOffButtons(false);

		isCorrect = false;

		// The dial value is saved as a string before grading; the submit coroutine later stores it
		// with " %" appended.
		userAnswerString = currentRotatedAngle.ToString();

		if (currentRotatedAngle == answerPercentage)
		{
			resultID = 1;
			isCorrect = true;
		}
		else if (currentRotatedAngle < answerPercentage)
		{
			resultID = 0;
			isCorrect = false;
		}
		else if (currentRotatedAngle > answerPercentage)
		{
			resultID = 2;
			isCorrect = false;
		}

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
	/// Genearate dummy question and fill required data as many as the question data you hold.
	/// </summary>
	protected override void GenerateDummyQuestions()
	{
		// Builds a new list each call, but the five question objects are reused, so their fields
		// are simply overwritten with the same values.
		dummyQuestionList = new List<ResponseQuestion_P212>();

		dummyQuestion1.id = "1";
		dummyQuestion1.difficulty = "1";
		// Each dummy question follows the real format: a "numerator/denominator" fraction and the
		// answer as an integer string.
		dummyQuestion1.question = "20/100";
		dummyQuestion1.answer = "20";

		dummyQuestion2.id = "2";
		dummyQuestion2.difficulty = "2";
		dummyQuestion2.question = "24/100";
		dummyQuestion2.answer = "24";

		dummyQuestion3.id = "3";
		dummyQuestion3.difficulty = "3";
		dummyQuestion3.question = "50/100";
		dummyQuestion3.answer = "50";

		dummyQuestion4.id = "4";
		dummyQuestion4.difficulty = "4";
		dummyQuestion4.question = "60/100";
		dummyQuestion4.answer = "60";

		dummyQuestion5.id = "5";
		dummyQuestion5.difficulty = "5";
		dummyQuestion5.question = "40/100";
		dummyQuestion5.answer = "40";

		dummyQuestionList.Add(dummyQuestion1);
		dummyQuestionList.Add(dummyQuestion2);
		dummyQuestionList.Add(dummyQuestion3);
		dummyQuestionList.Add(dummyQuestion4);
		dummyQuestionList.Add(dummyQuestion5);
	}

	void Update()
	{
		// isPressingKnob is set by the knob's UI press callback, so drag logic only runs while the
		// knob itself is held.
		if (isPressingKnob)
		{
			// On the first frame of the press, records the knob's screen position and the angle
			// between its right vector and the pointer direction.
			if (Input.GetMouseButtonDown(0))
			{
				screenPosition = UICamera.mainCamera.WorldToScreenPoint(knobObject.transform.position);
				Vector3 vec = (Input.mousePosition) - screenPosition;
				angleOffset = ((Mathf.Atan2(knobObject.transform.right.y, knobObject.transform.right.x)) - (Mathf.Atan2(vec.y, vec.x))) * Mathf.Rad2Deg;
				isDraggingKnob = true;
			}

			if (Input.GetMouseButton(0))
			{
				if (isDraggingKnob)
				{
					Vector3 vec = (Input.mousePosition) - screenPosition;

					float angle = Mathf.Atan2(vec.y, vec.x) * Mathf.Rad2Deg;
					// Rotates the knob to the pointer's angle plus the offset taken at press time.
					knobObject.transform.eulerAngles = new Vector3(0, 0, angle + angleOffset);
					// Maps the z angle in [0, 360) to 0 to 100. For example, z = 90 gives
					// (int)(0.25 * 101) = 25 and |25 - 100| = 75; z = 180 gives 50; z = 0 gives
					// 100.
					currentRotatedAngle = Mathf.Abs((int)((knobObject.transform.eulerAngles.z / 360) * 101) - 100);
				}
			}
		}
		// Runs every frame, even when the knob is not held, so the readout always shows
		// currentRotatedAngle, including after a reset.
		angleString = currentRotatedAngle.ToString();

		UpdateRotatedAngleLabel(angleString);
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

	public void OnPressingKnobButton()
	{
		isPressingKnob = true;
	}

	public void OnReleasingKnobButton()
	{
		isPressingKnob = false;
	}

	private void SetUpDummyQuestion()
	{
		// The dummy flag must be set before GetCurrentQuestion, because that flag picks which list
		// the question comes from.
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

	private void SetUpQuestionDetail()
	{
		Debug.Log("question: " + currentQuestionClass.question);
		string answerString = currentQuestionClass.answer;
		// The answer must be an integer string; int.Parse throws otherwise.
		int answerID = int.Parse(answerString);

		answerPercentageLabelClass.text = currentQuestionClass.answer;

		// Always passes false for the decimal flag, so the question is shown as a fraction.
		SetUpQuestionLabel(currentQuestionClass.question, false, answerID);
	}

	private void SetUpQuestionLabel(string in_questionString, bool in_isDecimal, int in_answerPercentage)
	{
		answerPercentage = in_answerPercentage;

		if (in_isDecimal)
		{
			questionDecimalLabelObject.GetComponent<UILabel>().text = in_questionString;
			questionDecimalLabelObject.SetActive(true);
			questionFractionLabelParent.SetActive(false);
		}
		else
		{
			// Splits the question at '/'. For example "24/100" gives numerator "24" and
			// denominator "100", which also fill the correct-answer panel.
			string[] tempStrings = in_questionString.Split('/');
			questionNumeratorLabelObject.GetComponent<UILabel>().text = tempStrings[0];
			questionDenomenatorLabelObject.GetComponent<UILabel>().text = tempStrings[1];
			questionDecimalLabelObject.SetActive(false);
			questionFractionLabelParent.SetActive(true);

			answerNumeratorLabelClass.text = tempStrings[0];
			answerDenominatorLabelClass.text = tempStrings[1];
		}
	}

	/// <summary>
	/// Writes digits right to left into the ones, tens and hundreds labels, padding with "0". For
	/// example "75" sets ones to "5", tens to "7" and hundreds to "0"; strings of other lengths
	/// leave the labels unchanged.
	/// </summary>
	private void UpdateRotatedAngleLabel(string in_angleString)
	{
		if (in_angleString.Length == 1)
		{
			rotatedAngleLabelClass[0].text = angleString;
			rotatedAngleLabelClass[1].text = "0";
			rotatedAngleLabelClass[2].text = "0";
		}
		else if (in_angleString.Length == 2)
		{
			rotatedAngleLabelClass[0].text = angleString.Substring(1, 1);
			rotatedAngleLabelClass[1].text = angleString.Substring(0, 1);
			rotatedAngleLabelClass[2].text = "0";
		}
		else if (in_angleString.Length == 3)
		{
			rotatedAngleLabelClass[0].text = angleString.Substring(2, 1);
			rotatedAngleLabelClass[1].text = angleString.Substring(1, 1);
			rotatedAngleLabelClass[2].text = angleString.Substring(0, 1);
		}
	}

	private void ResetObjectsBeforeQuestion()
	{
		userAnswerString = string.Empty;

		// Zeroing both the knob rotation and currentRotatedAngle keeps the readout at 0 until the
		// player drags; the z = 0 mapping in Update would otherwise read 100.
		knobObject.transform.eulerAngles = new Vector3(0, 0, 0);
		currentRotatedAngle = 0;

		for (int i = 0; i < rotatedAngleLabelObject.Length; i++)
		{
			rotatedAngleLabelClass[i].text = "0";
			rotatedAngleLabelClass[i].color = Color.white;
		}

		OffAllBalloons();

		// Parks the seat off screen to the left so the intro tween can fly it in.
		balloonSeatObject.transform.localPosition = new Vector3(-1300, 300, 0);
		// Random.Range with int bounds excludes the upper bound, so any of the seven balloons may
		// be picked.
		randomBalloonID = Random.Range(0, balloonObjectArray.Length);
		balloonObjectArray[randomBalloonID].SetActive(true);

		balloonSeatObject.SetActive(true);
		// The question box is shrunk to zero so the intro coroutine can scale it in.
		questionTextBoxObject.transform.localScale = Vector3.zero;
		airEngineObject.SetActive(false);

		fireSpriteObject.SetActive(false);

		fireAudioSourceObject.SetActive(false);

		alienIdleFace.SetActive(true);
		alienHappyFace.SetActive(false);
		alienShockedFace.SetActive(false);
		spaceBackgroundParent.SetActive(false);

		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive(true);
	}

	private void OffAllBalloons()
	{
		for (int i = 0; i < balloonObjectArray.Length; ++i)
		{
			balloonObjectArray[i].SetActive(false);
		}
	}

	/// <summary>
	/// Clears only the stored answer string; the knob and digit readout keep their values.
	/// </summary>
	private void ResetQuestion()
	{
		userAnswerString = string.Empty;
	}

	/// <summary>
	/// Resets the knob and readout like ResetObjectsBeforeQuestion but also shows the buttons
	/// again.
	/// </summary>
	private void ResetQuestionForTutorial()
	{
		userAnswerString = string.Empty;

		knobObject.transform.eulerAngles = new Vector3(0, 0, 0);
		currentRotatedAngle = 0;

		for (int i = 0; i < rotatedAngleLabelObject.Length; i++)
		{
			rotatedAngleLabelClass[i].text = "0";
			rotatedAngleLabelClass[i].color = Color.white;
		}
		OnOffButtons(true);
	}

	private void OnOffButtons(bool in_isOn)
	{
		if (in_isOn)
			TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
		else
			TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);

		// Toggling the knob's collider blocks new presses while buttons are hidden; a drag already
		// under way is not stopped here.
		knobObject.GetComponent<CircleCollider2D>().enabled = in_isOn;
	}

	IEnumerator StartAirEngineAndTextBoxInScreen()
	{
		// Flies the seat back from its parked spot to the position captured in OnStart, then
		// scales in the question box and the air engine after fixed delays.
		TweenPosition.Begin(balloonSeatObject, 1f, balloonInitialPosition).method = UITweener.Method.EaseIn;
		yield return new WaitForSeconds(1.5f);
		TweenScale.Begin(questionTextBoxObject, 0.5f, new Vector3(1f, 1f, 1f)).method = UITweener.Method.BounceIn;
		yield return new WaitForSeconds(1f);
		airEngineObject.transform.localScale = Vector3.zero;
		airEngineObject.SetActive(true);
		TweenScale.Begin(airEngineObject, 0.5f, Vector3.one).method = UITweener.Method.BounceIn;
	}

	IEnumerator StartAirEngineAndTextBoxOutScreen()
	{
		TweenScale.Begin(questionTextBoxObject, 0.3f, Vector3.zero);
		yield return new WaitForSeconds(0.5f);
		Debug.Log("Start AirEngine And TextBox OutScreen");
		TweenScale.Begin(airEngineObject, 0.2f, Vector3.zero);
		yield return new WaitForSeconds(0.3f);
		airEngineObject.SetActive(false);
	}

	#region Run Animation (with delay) methods
	private IEnumerator RunAnimationOfInitializingTutorialQuestion()
	{
		Debug.Log("run animation of initializing tutorial question");
		yield return new WaitForSeconds(0.2f);
		TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0f, 0f, 0f));
		yield return new WaitForSeconds(0.5f);
	}

	private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
	{
		Debug.Log("run animation of submitting answer during tutorial");
		yield return new WaitForSeconds(0.1f);
	}

	private IEnumerator RunAnimationOfInitializingQuestion()
	{
		Debug.Log("run animation of initializing question");
		yield return new WaitForSeconds(0.2f);
		TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(StartAirEngineAndTextBoxInScreen());
		yield return new WaitForSeconds(3f);
		// Buttons are enabled about 3.7 seconds after the cover starts shrinking: 0.2 + 0.5 + 3
		// seconds of waits.
		OnOffButtons(true);

		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}

		yield return new WaitForSeconds(1f);
		gameObject.GetComponent<RandomTScaleScript> ().OnOffTweenScale (true);
	}

	private IEnumerator RunAnimationOfSubmittingAnswer()
	{
		Debug.Log("run animation of submitting answer: " + userAnswerString);

		JsonAnswer userAnswer = new JsonAnswer ();


		OnOffButtons(false);
		StartCoroutine(StartAirEngineAndTextBoxOutScreen());
		yield return new WaitForSeconds(1f);
		fireSpriteObject.SetActive(true);

		fireAudioSourceObject.SetActive(true);

		yield return new WaitForSeconds(1f);
		// Landing target sits 520 units above the right terrain. The balloon first rises to that
		// height near its start, then the outcome decides the rest of the path.
		Vector3 targetPosition = new Vector3(410, rightTerrainObject.transform.localPosition.y + 520, 0);
		TweenPosition.Begin(balloonSeatObject, 1f, new Vector3(balloonInitialPosition.x + 200, targetPosition.y, 0)).method = UITweener.Method.EaseInOut;
		yield return new WaitForSeconds(1f);

		if (isCorrect)
		{
			// A correct answer flies the seat onto the terrain, shows the happy face, scores the
			// answer and then flies off to the upper right.
			TweenPosition.Begin(balloonSeatObject, 3f, targetPosition).method = UITweener.Method.EaseIn;
			yield return new WaitForSeconds(2f);
			alienHappyFace.SetActive(true);
			alienIdleFace.SetActive(false);
			sfxAudioSource.PlayOneShot(happyAudio);
			yield return new WaitForSeconds(2f);
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
			IncreaseUserCorrectCount();
			userAnswer.correct = "1";
			ShowCorrect ();
			yield return new WaitForSeconds(1.5f);
			TweenPosition.Begin(balloonSeatObject, 1f, new Vector3(1000, 700, 0));
		}
		else
		{
			yield return new WaitForSeconds(1f);
			if (resultID == 0)
			{
				Debug.Log("wrong!! too less");
				// Too low: the seat falls far below the screen.
				TweenPosition.Begin(balloonSeatObject, 4f, new Vector3(300, -2000, 0)).method = UITweener.Method.EaseIn;
				yield return new WaitForSeconds(1f);
				alienShockedFace.SetActive(true);
				alienIdleFace.SetActive(false);
				sfxAudioSource.PlayOneShot(shockedAudio);
				yield return new WaitForSeconds(2f);
			}
			else if (resultID == 2)
			{
				Debug.Log("wrong!! too much");
				// Too high: the seat shoots up, the space background appears, and the seat is
				// moved below the screen to rise through space.
				TweenPosition.Begin(balloonSeatObject, 0.6f, new Vector3(targetPosition.x, 1500, 0)).method = UITweener.Method.EaseIn;
				yield return new WaitForSeconds(0.2f);
				alienShockedFace.SetActive(true);
				alienIdleFace.SetActive(false);
				sfxAudioSource.PlayOneShot(shockedAudio);
				yield return new WaitForSeconds(0.5f);
				balloonSeatObject.transform.localPosition = new Vector3(0, -1500, 0);
				spaceBackgroundParent.SetActive(true);
				TweenPosition.Begin(balloonSeatObject, 3f, new Vector3(0, 1500, 0)).method = UITweener.Method.EaseOut;
				yield return new WaitForSeconds(2f);
			}
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
			userAnswer.correct = "0";
			ShowWrong ();
			yield return new WaitForSeconds(1.5f);
			// Wrong answers also show the correct-answer panel for three seconds before
			// continuing.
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
			// Adaptive mode waits frame by frame until the adaptive feedback animation has
			// finished instead of using a fixed delay.
			do
				yield return null;
			while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation() == true);
		}

		userAnswer.question_id = currentQuestionClass.id;
		// The stored answer is the dial value plus " %". For example a dial of 30 is stored as "30
		// %".
		userAnswer.answer = userAnswerString + " %";

		Debug.Log ("CHECK USER ANSWER: " + userAnswer.answer);

		AddUserAnswerIntoList(userAnswer);
		yield return new WaitForSeconds(0.5f);
		blackCoverSpriteObject.SetActive(true);
		// The black cover is scaled back up to hide the scene before the progress bar updates and
		// the next question loads.
		TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);
		fireAudioSourceObject.SetActive(false);
		yield return new WaitForSeconds(0.3f);

		ownQuestionIndex += 1;

		UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

		// Only normal mode advances from here; in adaptive mode the coroutine ends, and
		// InitializeQuestion is reachable through the callbacks SetUpGame gives the adaptive
		// manager.
		if (GameSetting.IsNormalGameMode())
		{
			yield return new WaitForSeconds(0.5f);
			// The score update is awaited so NextQuestion or EndGame runs only after it completes.
			yield return StartCoroutine(UpdateUserScore());
			yield return new WaitForSeconds(0.2f);

			// In accuracy mode, one wrong answer clears the correct count and ends the game.
			if (isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
			{
				ResetUserCorrectCount();
				EndGame();
			}
			else
				NextQuestion();
		}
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
}
