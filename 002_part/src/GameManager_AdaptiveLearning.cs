/*
 * Base for a question game that subclasses complete through abstract hooks. Awake and Start build
 * the UI and run OnStart and SetUpGame. Questions then come from the sampleJsonData text asset or
 * from GenerateDummyQuestions, and after OnJsonDataDeserialized, MakeGameReady moves the status
 * from LOADING to READY. StartGame starts the clock, SubmitAnswer sends each answer to the
 * tutorial or normal handler, and NextQuestion advances currentQuestionIndex up to totalQuestions,
 * where EndGame runs RunEndingAnimation once. That coroutine scores from userCorrectCount, the
 * remaining time and userAnswerList, posts JSON through ServerRequest unless dummy data is used,
 * and passes results to DataManager or the quiz result page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;          // required for converting json

public abstract class GameManager_AdaptiveLearning : MonoBehaviour {

	// game settings serialized field
	[SerializeField] protected string gameTitle = "The Game";
	[SerializeField] protected string planetID = "";
	[SerializeField] protected GameSetting.GameTypeID gameTypeID;
	[SerializeField] protected string[] rankNameArray = { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };
	/// <summary>
	/// Round length in seconds. RunEndingAnimation subtracts the time elapsed since StartGame, so
	/// an overrun gives a negative remaining time.
	/// </summary>
	[SerializeField] protected float totalGameTime = 180.0f;
	/// <summary>
	/// Number of answers NextQuestion counts before it ends the game; it is also passed to the
	/// normal-mode result calculation with userCorrectCount.
	/// </summary>
	[SerializeField] protected int totalQuestions = 5;
	/// <summary>
	/// Passed unchanged to GameUtilZap.calculateGameResult in normal mode.
	/// </summary>
	[Range(0,100)][SerializeField] protected int passingAccuracy = 60;      // 0 -> 100 (%)


	[SerializeField] protected AudioClip backgroundMusicClip;
	[SerializeField] protected AudioClip winningSoundClip;
	[SerializeField] protected AudioClip losingSoundClip;

	[SerializeField] protected Sprite winningSprite;
	[SerializeField] protected Sprite losingSprite;

	/// <summary>
	/// When set, questions come from GenerateDummyQuestions and the game becomes ready after a
	/// one-second delay. No result is posted, scoring uses planetID with difficulty "1", and in
	/// quiz mode both scores stay 0.
	/// </summary>
	[SerializeField] protected bool useDummyData = false;
	[SerializeField] protected bool useDefaultFeedbackImages = false;       // for the default correct/wrong feedback images

	[SerializeField] protected bool isDebugMode = false;
	[SerializeField] protected bool showHintButton = false;

	/// <summary>
	/// Read by GETQuestion as the question JSON whenever useDummyData is off, so it must be
	/// assigned in that case.
	/// </summary>
	[SerializeField] private TextAsset sampleJsonData;


	// ======== Variables ========

	private GameObject loadingPanel;
	private GameObject tutorialDialogBox;

	// player
	private string playerCurrentDifficulty;
	/// <summary>
	/// Created in Awake and filled through AddUserAnswerIntoList. At the end it goes as-is into the
	/// result JSON and is also converted to DataManager records.
	/// </summary>
	private List<JsonAnswer> userAnswerList;

	private float currentGameTime = 0.0f;
	private GameStatus currentGameStatus = GameStatus.LOADING;
	/// <summary>
	/// Time.time captured by StartGame; the ending coroutine derives the remaining time from it.
	/// </summary>
	private float gameStartedTime = 0.0f;

	// temp variables
	private int currentQuestionIndex = 0;
	private int userCorrectCount = 0;

	// for debug
	private DebugController gameDebugController = null;

	/// <summary>
	/// Filled only in debug builds, by ConvertedReturnGETJSON. It stays null on the dummy-data
	/// path, so debug skips there record no answer.
	/// </summary>
	private List<string> questionIdList = null;     // for debugging use with skipping buttons

	/// <summary>
	/// Set once StartGame succeeds. Nothing in this class clears it, so any later StartGame call
	/// only logs a warning.
	/// </summary>
	private bool hasGameStarted = false;



	// ===========================================================
	#region === Abstract Functions ===
	protected abstract void OnStart ();
	protected abstract void SetUpGame ();
	/// <summary>
	/// Runs on both loading paths after question data is in place and before MakeGameReady, so
	/// subclasses can build question UI while the status is still LOADING.
	/// </summary>
	protected abstract void OnJsonDataDeserialized ();

	protected abstract void OnGameStarted ();
	protected abstract void OnGameEnded ();

	protected abstract void ProceedToGameTutorial ();
	protected abstract void ProceedToPlayingGame ();

	protected abstract void InitializeQuestion ();

	protected abstract void OnAnswerSubmitted ();
	protected abstract void RunSubmittingAnswer ();
	protected abstract void RunSubmittingAnswerForTutorial ();
	protected abstract void RunNextQuestionAnimation ();

	protected abstract void GenerateDummyQuestions ();
	protected abstract void DeserializeObjectFromJson (string jsonString);
	/// <summary>
	/// Must return the deserialized data: ConvertedReturnGETJSON reads its status and
	/// planet_top_score, and the ending reads planet and status when dummy data is off.
	/// </summary>
	protected abstract ResponseData GetQuestionResponseData ();
	#endregion === End of Abstract Functions ===
	// ===========================================================





	// ===========================================================
	#region === Virtual Functions ===
	protected virtual void OnGameReady ()
	{
		// do nothing here, it is for some game types!
	}
	#endregion === End of Virtual Functions ===
	// ===========================================================




	// ===========================================================
	#region === Resposne JSON Classes ===
	public enum GameStatus
	{
		/// <summary>
		/// StartGame refuses NONE and LOADING. This class never sets NONE or GAME_PAUSED itself.
		/// </summary>
		NONE,           // don't have this enum type in the past
		LOADING,        // during and after loading game data, not ready, not showing anything yet
		READY,          // loading done and ready to start ... show the game tutorial or the loading page first
		TUTORIAL,       // playing game tutorial
		GAME_STARTED,   // game is playing
		GAME_PAUSED,    // game is paused
		GAME_ENDED      // game is completed, items are all fade-out, and now we are going to show result page on the outer layer
	}

	public abstract class JsonResponse
	{
		public string status { get; set; }
	}

	public abstract class ResponseData
	{
		public ResponsePlanet planet { get; set; }
		public ResponseStatus status { get; set; }
		public ResponseCoinReward coin_rewards { get; set; }
		public List<ResponsePlanetTopScore> planet_top_score { get; set; }
	}

	public class ResponsePlanet
	{
		public string id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public string parameters { get; set; }
		public string question_count { get; set; }
		public ResponseBadges badges { get; set; }
	}

	public class ResponseBadges
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
	}

	public class ResponseStatus
	{
		public string star { get; set; }
		public string difficulty { get; set; }
		public string top_score { get; set; }
	}

	public class ResponseCoinReward
	{
		/// <summary>
		/// As a private field it is not filled by JsonConvert's default settings; only
		/// ApplyWatchedTutorial sets it.
		/// </summary>
		private bool hasWatchedTutorial;

		public int game_pass { get; set; }
		public int game_daily_first { get; set; }
		public int watch_tutorial { get; set; }
		public int watch_video { get; set; }

		public void ApplyWatchedTutorial (bool hasWatchedTutorial)
		{
			this.hasWatchedTutorial = hasWatchedTutorial;
		}

		public bool GetHasWatchedTutorial ()
		{
			return this.hasWatchedTutorial;
		}
	}

	public class ResponsePlanetTopScore
	{
		public string nickname1 { get; set; }
		public string nickname2 { get; set; }
		public string avatar { get; set; }
		public string score { get; set; }
	}


	public abstract class ResponseQuestion
	{
		public string id { get; set; }
		public string question { get; set; }
		public string answer { get; set; }
		public string difficulty { get; set; }

		public List<QuestionSubject> subject { get; set; }
	}

	public class QuestionSubject
	{
		public string subject_code { get; set; }
		public string name { get; set; }
		public string description { get; set; }
	}
	#endregion === End of Response JSON Classes ===
	// ===========================================================






	// ===========================================================
	#region === Game Result JSON Format ===
	public class JsonResult
	{
		public string score { get; set; }       // this score will be send to server as well 
		public string status { get; set; }
		public string difficulty { get; set; }
		public JsonBadges badges { get; set; }

		public List<JsonAnswer> answers { get; set; }
	}

	public class JsonBadges 
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
	}

	public class JsonAnswer 
	{
		public string question_id { get; set; }
		public string answer { get; set; }      // this answer is from user's input
		public string correct { get; set; }     // "1" for correct, "0" for wrong
	}

	public class JsonResultForQuizMode
	{
		public string score { get; set; }       // this score will be send to server as well 
		public string quiz_id { get; set; }
		public string difficulty { get; set; }
		public string type { get; set; }
		public List<JsonAnswer> answers { get; set; }
	}
	#endregion === End of Game Result JSON Format ===
	// ===========================================================






	// ==================================================================
	#region === Awake, Start ===
	private void Awake ()
	{
		// The status and the answer list are initialised before OnAwake, so subclass code there
		// already sees them.
		currentGameStatus = GameStatus.LOADING;
		userAnswerList = new List<JsonAnswer>();

		OnAwake();

	}

	protected virtual void OnAwake ()
	{
		// for subclasses to do things (which can't over-ride Awake() )
	}

	/// <summary>
	/// Order matters here. The UI, the tutorial dialog and the result page are prepared first, then
	/// OnStart and SetUpGame run, and only after that is question data loaded, so those two hooks
	/// cannot rely on response data.
	/// </summary>
	private void Start ()
	{

		//enableDebug
		if ( IsDebugMode() )
		{
			// Debug builds get a panel whose difficulty and skip buttons call the handlers below.
			// StartGame shows the skip buttons and EndGame hides them.
			GameObject go_DebugController = Instantiate (Resources.Load ("Prefabs/Panel_Debug")) as GameObject;

			// parenting with no adjustment of local prosition, rotation, and scale
			go_DebugController.transform.SetParent (UiManager_ZapZapMath.Instance.GetUiRoot (), false);

			gameDebugController = go_DebugController.GetComponent<DebugController> ();
			gameDebugController.SetCallbackToDifficultyButton (new EventDelegate.Callback (ClickToSelectDifficulty));
			gameDebugController.SetCallbackToCorrectButton (new EventDelegate.Callback (ClickToSkipQuestionWithCorrect));
			gameDebugController.SetCallbackToWrongButton (new EventDelegate.Callback (ClickToSkipQuestionWithWrong));

		}


		loadingPanel = UiManager_ZapZapMath.Instance.GetLoadingScreen();
		tutorialDialogBox = UiManager_ZapZapMath.Instance.GetTutorialDialogBox();

		// get player game data
		playerCurrentDifficulty = GameSetting.GetPlanetDiff (planetID);

		Debug.Log ("playerDiff: " + playerCurrentDifficulty);

		ConfirmationDialogBox _confirmationDialogScript = tutorialDialogBox.GetComponent<ConfirmationDialogBox> ();
		// The dialog's two choices are wired to StartTutorial and SkipTutorial; the box stays
		// hidden until ShowTutorialDialogBox is called.
		_confirmationDialogScript.SetUp (StartTutorial, SkipTutorial);

		tutorialDialogBox.SetActive (false);


		loadingPanel.SetActive (true);

			
		// default sprite for feedback
		if ( useDefaultFeedbackImages )
		{
			// The defaults from Resources only replace sprites left empty in the inspector.
			if (winningSprite == null)
			{
				winningSprite = Resources.Load<Sprite>("Images/CorrectCard");
			}

			if (losingSprite == null)
			{
				losingSprite = Resources.Load<Sprite>("Images/WrongCard");
			}
		}


		UiManager_ZapZapMath.Instance.SetWinningUiSprite (winningSprite);
		UiManager_ZapZapMath.Instance.SetLosingUiSprite( losingSprite );
		UiManager_ZapZapMath.Instance.CreateResultPage();


		OnStart();       // for sub-classes

		SetUpGame();

		// get questions from online or use dummy data  
		if (! useDummyData)
			GETQuestion();
		else
		{
			GenerateDummyQuestions ();
			OnJsonDataDeserialized ();

			// Invoked by name one second later, so renaming MakeGameReady would break this call
			// without a compile error.
			Invoke ("MakeGameReady", 1.0f);
		}

	}

	/// <summary>
	/// Started by EndGame. It stops audio, waits 0.3 s, then scores and reports the round according
	/// to the game mode selected in DataManager.
	/// </summary>
	private IEnumerator RunEndingAnimation ()
	{
		// hide hint button
		if (showHintButton) {
			UiManager_ZapZapMath.Instance.HideHintButtonOne ();
			UiManager_ZapZapMath.Instance.HideHintButtonTwo ();
		}

		//stop sound effect loop and background music
		SoundManager_ZapZapMath.Instance.StopBackgroundMusic();
		SoundManager_ZapZapMath.Instance.StopAllSoundEffectsInLoop();

		yield return new WaitForSeconds (0.3f);


		string _planetId = planetID;
		string _difficulty = "1";
		// Example: with totalGameTime 180 and StartGame at 10 s, this line running at 130 s gives
		// 60. Finishing late gives a negative value.
		float remainingTime = totalGameTime - (Time.time - gameStartedTime);
		ResponseData _questionResponseData = GetQuestionResponseData();

		Debug.Log ("remainingTime = " + remainingTime);

		// With dummy data the response fields are not read, so planetID and difficulty "1" stay in
		// use.
		if (! useDummyData) {
			_planetId = _questionResponseData.planet.id;
			_difficulty = _questionResponseData.status.difficulty;
		}

		UiManager_ZapZapMath.Instance.HideGamePanel();
		UiManager_ZapZapMath.Instance.HideGuiPanel();

		Debug.Log ("Game ends and calculate score.");

		ServerRequest _serverRequest = new ServerRequest ();
		// The POST callback only logs the server reply.
		_serverRequest.Callback_POST += OnServerRequestPostCallback;


		//show result page
		//submit score -> new rank -> webservice

		if (DataManager.GetSelectedGameMode () == DataManager.GameMode.NORMAL) {
			// Normal mode: result, badges and pass flag come from GameUtilZap; accuracy is the
			// correct count out of totalQuestions.
			GameResult _gameResult = GameUtilZap.calculateGameResult (_planetId, _difficulty, userCorrectCount, totalQuestions, remainingTime, passingAccuracy);
			Debug.Log ("_gameResult.userScore : " + _gameResult.userScore);


			JsonResult _jsonResult = new JsonResult ();
			JsonBadges _badges = new JsonBadges ();
			// Booleans become "True"/"False" strings here, while per-answer correctness uses
			// "1"/"0".
			_badges.accuracy = _gameResult.isAcquiredAccuracyBadge.ToString();
			_badges.speed = _gameResult.isAcquiredSpeedBadge.ToString();

			_jsonResult.score = _gameResult.userScore.ToString();
			_jsonResult.status = _gameResult.isPassed.ToString();
			_jsonResult.difficulty = _difficulty;
			_jsonResult.badges = _badges;
			_jsonResult.answers = userAnswerList;

			if ( ! useDummyData )
			{
				// The result is posted only for real data; the local result record built below is
				// stored in both cases.
				string _jsonString = JsonConvert.SerializeObject( _jsonResult );
				StartCoroutine( _serverRequest.wwwPOSTGameResult (_planetId, _jsonString) );
			}


			// Answers are copied into DataManager records, with the "1"/"0" string turned into a
			// bool.
			List<DataManager.UserAnswerData> _userAnswerDataList = new List<DataManager.UserAnswerData> ();
			for (int i = 0; i < userAnswerList.Count; i++) {
				JsonAnswer _jsonAnswer = userAnswerList [i];

				DataManager.UserAnswerData _userAnswerData = new DataManager.UserAnswerData ( _jsonAnswer.question_id, _jsonAnswer.answer, _jsonAnswer.correct == "1" );
				_userAnswerDataList.Add (_userAnswerData);
			}

			DataManager.UserResultData _userResultData = new DataManager.UserResultData ( planetID, _gameResult.userScore, _gameResult.isPassed 
				, _gameResult.isAcquiredSpeedBadge, _gameResult.isAcquiredAccuracyBadge, _userAnswerDataList );

			DataManager.SetLastUserResultData (_userResultData);

		} else if (DataManager.GetSelectedGameMode () == DataManager.GameMode.QUIZ) {

			int _submittedScore = 0;
			int _finalScore = 0;

			if ( ! useDummyData )
			{
				// Difficulty "1" to "5" maps to 1.0 to 3.0 in steps of 0.5. Any other value leaves
				// 0, which makes the time bonus 0.
				float _difficulty_measurement = 0.0f;

				if (_difficulty == "1") {
					_difficulty_measurement = 1.0f;
				} else if (_difficulty == "2") {
					_difficulty_measurement = 1.5f;
				} else if (_difficulty == "3") {
					_difficulty_measurement = 2.0f;
				} else if (_difficulty == "4") {
					_difficulty_measurement = 2.5f;
				} else if (_difficulty == "5") {
					_difficulty_measurement = 3.0f;
				}

				// Example: 60 s left at difficulty "3" gives 60 × 3 × 2.0 = 360, and with 4
				// correct the final score is 4000 + 360 = 4360. A negative remaining time is
				// clamped to 0.
				_submittedScore = Mathf.RoundToInt (remainingTime * 3.0f * _difficulty_measurement);
				if ( _submittedScore < 0 )
					_submittedScore = 0;

				_finalScore = userCorrectCount * 1000 + _submittedScore;

				JsonResultForQuizMode _jsonResult = new JsonResultForQuizMode ();
				_jsonResult.score = _finalScore.ToString();
				_jsonResult.quiz_id = DataManager.GetLastQuizID ();
				_jsonResult.difficulty = _difficulty;
				_jsonResult.type = DataManager.GetLastQuizType ();
				_jsonResult.answers = userAnswerList;

				StartCoroutine (_serverRequest.wwwPOSTGameResultForQuizMode (JsonConvert.SerializeObject (_jsonResult)));

			}

			// Shown in both data modes; with dummy data both scores are 0.
			UiManager_ZapZapMath.Instance.ShowResultPageForQuiz (userCorrectCount, _submittedScore, _finalScore);

		}

	}

	private void OnServerRequestPostCallback (string postResult)
	{
		Debug.Log ("postResult: " + postResult);
	}

	/// <summary>
	/// Reached through Invoke in dummy mode or called directly after JSON loading. StartGame is
	/// refused until this has set READY.
	/// </summary>
	private void MakeGameReady () {

		// hide loading panel
		loadingPanel.SetActive(false);

		currentGameStatus = GameStatus.READY;
		OnGameReady();      // for sub-classes to do something (for showing the game tutorial dialog box)
	}

	/// <summary>
	/// Debug button handler that adds the difficulty selection panel under the UI root.
	/// </summary>
	void ClickToSelectDifficulty ()
	{
		GameObject _goDiffSelection = Instantiate (Resources.Load ("Prefabs/Panel_DifficultySelection")) as GameObject;
		_goDiffSelection.transform.SetParent (UiManager_ZapZapMath.Instance.GetUiRoot (), false);
	}


	/// <summary>
	/// Debug skip. It records an empty correct answer only when an ID exists for the current index,
	/// but it always counts the question correct, marks the progress bar and advances.
	/// </summary>
	void ClickToSkipQuestionWithCorrect ()
	{
		if ( questionIdList != null )
		{
			int _currentQuestionIndex = GetCurrentQuestionIndex ();

			if (_currentQuestionIndex < questionIdList.Count) {
				JsonAnswer _userAnswer = new JsonAnswer ();
				_userAnswer.question_id = questionIdList [_currentQuestionIndex];
				_userAnswer.answer = string.Empty;
				_userAnswer.correct = "1";

				AddUserAnswerIntoList (_userAnswer);
			}
		}


		IncreaseUserCorrectCount();
		UpdateCurrentQuestionInProgressBar(true);


		NextQuestion ();
	}

	/// <summary>
	/// Same as the correct skip, but it records "0" and leaves userCorrectCount unchanged.
	/// </summary>
	void ClickToSkipQuestionWithWrong ()
	{
		if ( questionIdList != null )
		{
			int _currentQuestionIndex = GetCurrentQuestionIndex ();

			if (_currentQuestionIndex < questionIdList.Count) {
				JsonAnswer _userAnswer = new JsonAnswer ();
				_userAnswer.question_id = questionIdList [_currentQuestionIndex];
				_userAnswer.answer = string.Empty;
				_userAnswer.correct = "0";

				AddUserAnswerIntoList (_userAnswer);
			}
		}


		UpdateCurrentQuestionInProgressBar(false);

		NextQuestion();
	}




	#endregion === End of Awake, Start ===





	// ===========================================================
	#region === General Functions ===
	private bool IsDebugMode ()
	{
		// Debug.isDebugBuild is true in the editor and in development builds.
		if (Debug.isDebugBuild)
			return true;
		else
			return false;
	}

	#endregion === End of General Functions ===
	// ===========================================================




	// ===========================================================
	#region === Tutorial Dialog Box ===
	private void ShowTutorialDialogBox ()
	{
		tutorialDialogBox.SetActive (true);
	}

	private void HideTutorialDialogBox ()
	{
		tutorialDialogBox.SetActive (false);
	}

	/// <summary>
	/// Moves to TUTORIAL. When ShowTutorialAnimation returns true, this method does not call
	/// ProceedToGameTutorial.
	/// </summary>
	private void StartTutorial ()
	{
		Debug.Log ("StartTutorial");
		HideTutorialDialogBox ();

		currentGameStatus = GameStatus.TUTORIAL;

		if (! UiManager_ZapZapMath.Instance.ShowTutorialAnimation()) {
			Debug.Log ("ProceedToGameTutorial");
			ProceedToGameTutorial ();
		}

	}

	/// <summary>
	/// Leaves the status unchanged, so NextQuestion treats the answers that follow as real ones.
	/// </summary>
	private void SkipTutorial ()
	{
		Debug.Log ("SkipTutorial");
		HideTutorialDialogBox ();
		ProceedToPlayingGame ();
	}

	#endregion === End of Tutorial Dialog Box ===
	// ===========================================================



	// ===========================================================
	#region ==================== GET ====================
	void GETQuestion ()
	{
		// Question data is taken from the serialized text asset and parsed synchronously.
		TextAsset _sampleJsonData = sampleJsonData;
		ConvertedReturnGETJSON ( _sampleJsonData.text ); 
	}

	void ConvertedReturnGETJSON ( string jsonString )
	{
		Debug.Log ("jsonString : " + jsonString);

		DeserializeObjectFromJson( jsonString );

		// store planet difficulty in player setting
		ResponseData _questionResponseData = GetQuestionResponseData ();

		// The difficulty from the response is written back to GameSetting for planetID, replacing
		// the value read in Start.
		playerCurrentDifficulty = _questionResponseData.status.difficulty.ToString ();
		GameSetting.SetPlanetDiff (planetID, playerCurrentDifficulty);

		//check if current game is online or not
		if (GameSetting.isOnline ()) {
			// Only the first entry of planet_top_score is shown; an empty list leaves the top
			// score untouched.
			if (_questionResponseData.planet_top_score.Count != 0) {
				string _worldTopScore = _questionResponseData.planet_top_score [0].score;

				UiManager_ZapZapMath.Instance.SetWorldTopScore (_worldTopScore);

				UiManager_ZapZapMath.Instance.SetWorldTopScoreInResultPage (_worldTopScore);
			}
		} else {
			// offline
			UiManager_ZapZapMath.Instance.SetWorldTopScore ("Offline");
		}


		// Debug only: question IDs are pulled out of the raw JSON text so the skip buttons can
		// record answers.
		if (IsDebugMode ()) {
			questionIdList = new List<string> ();

			// The split keeps the text after the first questions-array marker, up to any second
			// one. If the marker is absent, index 1 throws and the catch below runs.
			try {
				// tempory solution ... try to get all the question id
				string _jsonString = jsonString.Split (new string[1]{ "\"questions\":[{" }, System.StringSplitOptions.None) [1];

				string _idString = "\"id\":\"";

				// Scans character by character. Each matching character of _idString advances i,
				// so after a full match i points at the first character of the ID value.
				for (int i = 0; i < _jsonString.Length; i++) {
					bool _isIdStringFound = true;

					// check if we found the indicator range _idString
					for (int j = 0; j < _idString.Length; j++) {
						if (_jsonString [i] == _idString [j]) {
							i++;
						} else {
							_isIdStringFound = false;
							break;
						}
					}

					if (_isIdStringFound) {
						string _questionId = string.Empty;

						// Copies up to the closing quote; running off the end throws and is caught
						// below.
						while (_jsonString [i] != '"') {
							_questionId += _jsonString [i];
							i++;
						}

						questionIdList.Add (_questionId);

					}
				}
			} catch (System.Exception) {
				// Any IDs found before the failure remain in questionIdList.
				Debug.Log ("Unable to get all the question IDs.");
			}
		}

		// for sub-classes to do things abount UI first
		OnJsonDataDeserialized();


		// This is the last step, so the status becomes READY only after the subclass has set up
		// its UI.
		MakeGameReady ();




	}
	#endregion ==================== GET ====================



	// ===========================================================
	#region === Condition during the game ===

	// call when times up
	public void EndGame ()
	{
		// This guard makes repeat calls do nothing, so scoring and posting happen once.
		if ( currentGameStatus == GameStatus.GAME_ENDED )
			return;

		if ( gameDebugController != null )
		{
			gameDebugController.HideSkippingButtonContainer ();
		}

		currentGameStatus = GameStatus.GAME_ENDED;

		// change to an UI page by playing an UI animation (game summary)
		OnGameEnded();

		// Started by name, so this string must match the coroutine's method name.
		StartCoroutine ( "RunEndingAnimation" );
	}

	// call when yes-button is pressed
	public void SubmitAnswer ()
	{
		// OnAnswerSubmitted runs first in both modes; the TUTORIAL status then selects the
		// tutorial handler.
		OnAnswerSubmitted ();

		if ( currentGameStatus != GameStatus.TUTORIAL )
			RunSubmittingAnswer ();
		else
			RunSubmittingAnswerForTutorial();

	}

	// call when the feedback animation is finished after submitting answer
	public void NextQuestion()
	{
		// Does nothing during the tutorial. Example with totalQuestions 5: index 4 becomes 5,
		// which reaches the limit and calls EndGame, while indices 0 to 3 lead to the
		// next-question animation.
		if ( currentGameStatus != GameStatus.TUTORIAL )
		{
			// increase current question index first before checking if we can move to the next question
			if (currentQuestionIndex < totalQuestions)
			{
				// The index stops at totalQuestions, so extra calls just reach EndGame, which returns once ended.
				currentQuestionIndex++;
			}

			if (currentQuestionIndex >= totalQuestions)
			{
				// end game if this is the last question
				EndGame();
			}
			else
			{
				RunNextQuestionAnimation();   // move to the next question
			}
			
		}
	}

	protected void IncreaseUserCorrectCount ()
	{
		userCorrectCount++;
	}


	protected void ShowCorrect ()
	{
		UiManager_ZapZapMath.Instance.ShowCorrect();

		if (showHintButton)
		{
			UiManager_ZapZapMath.Instance.HideHintButtonTwo();
			UiManager_ZapZapMath.Instance.ShowHintButtonOne();
		}
	}

	protected void ShowWrong ()
	{
		UiManager_ZapZapMath.Instance.ShowWrong();

		if (showHintButton)
		{ 
			UiManager_ZapZapMath.Instance.HideHintButtonOne();
			UiManager_ZapZapMath.Instance.ShowHintButtonTwo();
		}
	}


	protected void UpdateProgressBar (int questionIndex, bool isCorrect) 
	{
		UiManager_ZapZapMath.Instance.UpdateProgressBar(questionIndex, isCorrect);
	}

	/// <summary>
	/// Marks the slot of currentQuestionIndex, so it must be called before NextQuestion advances
	/// the index.
	/// </summary>
	protected void UpdateCurrentQuestionInProgressBar (bool isCorrect)
	{
		UiManager_ZapZapMath.Instance.UpdateProgressBar( currentQuestionIndex, isCorrect );
	}

	protected void AddUserAnswerIntoList (JsonAnswer userAnswer)
	{
		userAnswerList.Add (userAnswer);
	}

	// update user score (for "Score: 000" in game UI)
	protected IEnumerator UpdateUserScore ()
	{
		// The displayed score is the correct count followed by "000", so 3 becomes "3000". The
		// label pulses to 1.3× and back over 0.8 s only when that text changes, and nothing
		// happens at zero correct.
		if ( userCorrectCount > 0 )
		{
			string userScoreString = userCorrectCount.ToString () + "000";

			if ( UiManager_ZapZapMath.Instance.GetUserScore () != userScoreString )
			{
				SetUserScore (userScoreString);

				GameObject userScoreObject = GetUserScoreObject ();

				TweenScale.Begin ( userScoreObject, 0.4f, new Vector3 (1.3f, 1.3f, 1.3f));

				yield return new WaitForSeconds (0.4f);

				TweenScale.Begin ( userScoreObject, 0.4f, Vector3.one );
			}

		}
	}

	public void StartGame ()
	{
		// not be able to start the game, the game is still loading now
		if (currentGameStatus == GameStatus.NONE || currentGameStatus == GameStatus.LOADING) {
			Debug.LogWarning ("The game is still loading and not available to be started now.");
			return;
		}

		if (hasGameStarted) {
			Debug.LogWarning( "The game has already been started." );
			return;
		}



		currentGameStatus = GameStatus.GAME_STARTED;
		gameStartedTime = Time.time;


		// Highlights slot 0 to match the index reset just below.
		UiManager_ZapZapMath.Instance.ShowProgressBarHighlightedSlot(0);        // first question

		// Any index or correct count set before StartGame is discarded here.
		ResetCurrentQuestionIndex();
		ResetUserCorrectCount();

		if (showHintButton)
		{
			UiManager_ZapZapMath.Instance.ShowHintButtonOne();
			UiManager_ZapZapMath.Instance.HideHintButtonTwo();
		}
		else
		{
			UiManager_ZapZapMath.Instance.HideHintButtonOne();
			UiManager_ZapZapMath.Instance.HideHintButtonTwo();
		}


		OnGameStarted();   // do something for sub-classes

		// Skip buttons appear only while a debug panel exists.
		if (gameDebugController != null)
		{
			gameDebugController.ShowSkippingButtonContainer ();
		}

		hasGameStarted = true;
	}

	#endregion === End of Condition during the game ===





	// ===========================================================
	#region === Getter & Setter ===

	protected void SetUserScore (string score)
	{
		UiManager_ZapZapMath.Instance.SetUserScore( score );
	}

	protected void ResetCurrentQuestionIndex () 
	{
		currentQuestionIndex = 0;
	}

	protected void ResetUserCorrectCount ()
	{
		userCorrectCount = 0;
	}

	protected string GetPlayerCurrentDifficulty ()
	{
		return playerCurrentDifficulty;
	}

	protected int GetCurrentQuestionIndex ()
	{
		return currentQuestionIndex;
	}

	protected GameStatus GetCurrentGameStatus () {
		return currentGameStatus;
	}

	protected int GetUserCorrectCount () {
		return userCorrectCount;
	}

	protected GameObject GetUserScoreObject ()
	{
		// Returns the score label's GameObject, which UpdateUserScore scales.
		return UiManager_ZapZapMath.Instance.GetUserScoreLabel().gameObject;
	}
		
	public SoundManager_ZapZapMath GetSoundManager () {
		return SoundManager_ZapZapMath.Instance;
	}

	#endregion === End of Getter & Setter ===
}
