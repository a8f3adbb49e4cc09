/*
 * Runs a question game in which each question is an equation shown as two sides, and the player
 * judges whether the sides are equal. The JSON is deserialized into the nested response types, and
 * each equation is then split at " = ". In adaptive mode the adaptive learning manager gets
 * per-difficulty question counts and decides when questions start. GetCurrentQuestion picks from
 * the tutorial's dummy list, the flat list in normal mode, or the current difficulty group in
 * adaptive mode. A choice from the UI is cached, scored against "TRUE", shown with feedback (and
 * the correct answer if wrong), then recorded; normal mode then moves on or ends.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;

public class GameManager_P327_AL : GameManager_ZapZapMath
{
	public class JsonResponse_P327 : JsonResponse
	{
		public ResponseData_P327 data { get; set; }
	}

	/// <summary>
	/// data carries a flat questions list, read in normal mode, and all_questions grouped by
	/// difficulty, read in adaptive mode.
	/// </summary>
	public class ResponseData_P327 : ResponseData
	{
		public List<ResponseQuestion_P327> questions { get; set; }
		public List<ResponseData_P327_Question> all_questions { get; set; }
	}

	/// <summary>
	/// difficulty stays a string so GetQuestions can match it against the adaptive level's
	/// ToString, while DeserializeObjectFromJson parses it with int.Parse.
	/// </summary>
	public class ResponseData_P327_Question
	{
		public string difficulty { get; set; }
		public List<ResponseQuestion_P327> questions { get; set; }
	}

	public class ResponseQuestion_P327 : ResponseQuestion
	{
		public string leftEquation { get; private set; }
		public string rightEquation { get; private set; }

		/// <summary>
		/// Splits on the exact separator " = " with its spaces: "3 + 4 = 7" gives leftEquation "3 +
		/// 4" and rightEquation "7". Text without the separator yields one element, so reading
		/// index 1 throws; parts after a second separator are dropped.
		/// </summary>
		public void PrepDataForUsage()
		{
			string[] _equations = question.Split(new [] { " = " }, System.StringSplitOptions.None);

			leftEquation = _equations[0];
			rightEquation = _equations[1];
		}
	}

	/// <summary>
	/// Set by DeserializeObjectFromJson; the lookups below assume it is non-null.
	/// </summary>
	private JsonResponse_P327 questionData;
	/// <summary>
	/// Filled by GenerateDummyQuestions and read only on the tutorial path of GetCurrentQuestion.
	/// </summary>
	private List<ResponseQuestion_P327> dummyQuestionList;

	[SerializeField] private P327_Ui gameUI;
	[SerializeField] private CorrectAnswerDisplay correctAnswerUI;
	[SerializeField] private UILabel questionLabel;
	[SerializeField] private UILabel answerLabel;
	[SerializeField] private GameObject correctLights;
	[SerializeField] private GameObject wrongLights;

	/// <summary>
	/// Cached in OnStart from the first child of correctAnswerUI; MoveCorrectAnswerWindow shows and
	/// hides it around the slide tween.
	/// </summary>
	private GameObject correctAnsWindow;
	private TweenPosition correctAnswerPosTweener; 

	/// <summary>
	/// The player's last choice, true meaning "equal"; SetSelectedAnswer sets it before
	/// SubmitAnswer, and the submitting coroutine reads it to score and record the answer.
	/// </summary>
	private bool cachedSelectedEqualAnswer = false;

	protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P327>(jsonString);

		// if this game is on adaptive learning mode, set up adaptive learning manager
		if (GameSetting.IsAdaptiveLearningMode())
		{
			// Online setup needs the raw data; the per-difficulty counts below are sent whether
			// online or not.
			if(AdaptiveLearningManager.Instance.GetIsOnline()) 
				AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
			
			// set total questions for difficulties
			Dictionary<int, int> _totalQuestionsForDifficulties = new Dictionary<int, int>();
			
			// Maps each parsed difficulty to its question count, e.g. groups "1" with 10 questions
			// and "2" with 8 give {1:10, 2:8}. Difficulties must be distinct integer strings,
			// since int.Parse throws on other text and Dictionary.Add throws on a repeated key.
			for (int i = 0; i < questionData.data.all_questions.Count; i++)
				_totalQuestionsForDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty), 
				                                   questionData.data.all_questions[i].questions.Count);
			
			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(_totalQuestionsForDifficulties);
		}
	}

	/// <summary>
	/// Exact, case-sensitive match, so "2" and "02" differ; returns null when no group matches.
	/// </summary>
	private List<ResponseQuestion_P327> GetQuestions(string difficulty)
	{
		for (int i = 0; i < questionData.data.all_questions.Count; i++)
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

	/// <summary>
	/// The checks run in a fixed order, so the tutorial reads the dummy list even when real data is
	/// loaded.
	/// </summary>
	protected ResponseQuestion_P327 GetCurrentQuestion()
	{
		if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
			return dummyQuestionList[GetCurrentQuestionIndex()];
		
		if(useDummyData)
		{
			// A new, empty question: its answer is null, so it is scored as "not equal".
			ResponseQuestion_P327 response = new ResponseQuestion_P327();
			
			return response;
		}
		
		if(GameSetting.IsNormalGameMode())
			return questionData.data.questions[GetCurrentQuestionIndex()];

		else if(GameSetting.IsAdaptiveLearningMode())
		{
			// The manager owns both level and index; level 2 becomes "2" to match the JSON key.
			// That level must exist in all_questions and the index must lie within its group.
			int _currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
			List<ResponseQuestion_P327> _questions = GetQuestions(_currentDifficultyLevel.ToString());
			int _currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
			
			return _questions[_currentQuestionIndex];
		}

		return new ResponseQuestion_P327();
	}		

	protected override void OnStart()
	{
		SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

		gameUI.onSelectedAnswer.AddListener(SetSelectedAnswer);
		gameUI.SetToDefaultState();

		// Cached once, since MoveCorrectAnswerWindow reuses them for every wrong answer.
		correctAnsWindow = correctAnswerUI.transform.GetChild(0).gameObject;
		correctAnswerPosTweener = correctAnswerUI.UI.GetComponent<TweenPosition>();

		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
	}

	protected override void SetUpGame()
	{
		if (GameSetting.IsAdaptiveLearningMode())
		{
			// The manager decides when a question starts or repeats, so both callbacks reuse
			// InitializeQuestion.
			AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
			AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
		}
	}

	/// <summary>
	/// This prepares the questions under data.questions and under all_questions, whichever are present.
	/// </summary>
	protected override void OnJsonDataDeserialized()
	{
		if (questionData.data.questions != null)
		{
			for (int i = 0; i < questionData.data.questions.Count; i++)
				questionData.data.questions[i].PrepDataForUsage();
		}

		if (questionData.data.all_questions == null)
			return;

		for (int i = 0; i < questionData.data.all_questions.Count; i++)
		{
			ResponseData_P327_Question _question = questionData.data.all_questions[i];
			
			for (int i2 = 0; i2 < _question.questions.Count; i2++)
				_question.questions[i2].PrepDataForUsage();
		}
	}
	
	protected override void OnGameStarted()
	{
		InitializeQuestion();
	}

	protected override void OnGameEnded()
	{
	}

	protected override void InitializeQuestion()
	{
		StartCoroutine(RunAnimationOfInitializingQuestion());
	}

	protected override void ProceedToGameTutorial()
	{
		InitializeQuestion();
	}

	protected override void ProceedToPlayingGame()
	{
		StartGame();
	}

	protected override void OnAnswerSubmitted()
	{		
	}

	protected override void RunSubmittingAnswer()
	{
		StartCoroutine(RunAnimationOfSubmittingAnswer());
	}
	
	protected override void RunSubmittingAnswerForTutorial()
	{
	}

	protected override void RunNextQuestionAnimation()
	{
	}

	protected override void GenerateDummyQuestions()
	{
		dummyQuestionList = new List<ResponseQuestion_P327>();

		// Dummy answers are "1", not "TRUE", so each tutorial question is scored as "not equal".
		ResponseQuestion_P327 _q = new ResponseQuestion_P327();
		_q.id = "1";
		_q.question = "1";
		_q.answer = "1";
		_q.difficulty = "1";
		dummyQuestionList.Add(_q);

		_q = new ResponseQuestion_P327();
		_q.id = "2";
		_q.question = "1";
		_q.answer = "1";
		_q.difficulty = "1";
		dummyQuestionList.Add(_q);
	}

	private void SetSelectedAnswer(bool equal)
	{
		cachedSelectedEqualAnswer = equal;
		SubmitAnswer();
	}

	private IEnumerator RunAnimationOfInitializingQuestion()
	{
		// Waits one frame before choosing the question; the adaptive manager hears the question is
		// ready only after PrepareUI finishes.
		yield return null;

		var _currentQuestion = GetCurrentQuestion();

		yield return gameUI.PrepareUI(_currentQuestion);

		if (GameSetting.IsAdaptiveLearningMode())
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
	}

	private IEnumerator RunAnimationOfSubmittingAnswer()
	{
		bool isAnswerCorrect = false;
		var userAnswer = new JsonAnswer();

		var _currentQuestion = GetCurrentQuestion();
		// Only the exact string "TRUE" means the sides are equal; "true", null or anything else
		// means not equal. For answer "TRUE", choosing equal scores right and choosing not equal
		// scores wrong.
		bool _isEqual = _currentQuestion.answer == "TRUE";

		if(_isEqual)
		{
			isAnswerCorrect = cachedSelectedEqualAnswer == _isEqual;
		}
		else
		{
			isAnswerCorrect = cachedSelectedEqualAnswer == _isEqual;
		}

		// Waits for the rocket animation before any sound or score change.
		yield return gameUI.ShowRightWrong(isAnswerCorrect);

		Debug.Log("USER_ANSWER: " + cachedSelectedEqualAnswer + ", QUESTION_ANSWER: " + _isEqual + ", CORRECT? " + isAnswerCorrect);

		if (isAnswerCorrect)
		{
			GetSoundManager().PlaySoundEffect(winningSoundClip);
			IncreaseUserCorrectCount();
			
			userAnswer.correct = "1";

			ShowCorrect();			
		}
		else
		{
			GetSoundManager().PlaySoundEffect(losingSoundClip);
			userAnswer.correct = "0";

			ShowWrong();		
		}

		if (GameSetting.IsNormalGameMode())
		{
			yield return new WaitForSeconds(1.5f);
		}

		else if (GameSetting.IsAdaptiveLearningMode())
		{
			// The do-while waits at least one frame, then until the adaptive feedback animation
			// stops, so the correct-answer window follows it.
			do
			{
				yield return null;
			} 
			while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
		}

		// Only a wrong pick shows the correct answer: the question text, the localized
		// equal/not-equal label and the matching set of lights.
		if(!isAnswerCorrect)
		{
			questionLabel.text = _currentQuestion.question;
			answerLabel.text = GameSetting.GetLocalizedString(_currentQuestion.answer == "TRUE" ? "327_EQUAL" : "327_NOTEQUAL");

			correctLights.SetActive(_currentQuestion.answer == "TRUE");
			wrongLights.SetActive(_currentQuestion.answer != "TRUE");
			yield return MoveCorrectAnswerWindow();
		}
		
		userAnswer.question_id = _currentQuestion.id;
		// bool.ToString gives "True" or "False", not the question's "TRUE" format.
		userAnswer.answer = cachedSelectedEqualAnswer.ToString();
		AddUserAnswerIntoList(userAnswer);

		UpdateCurrentQuestionInProgressBar (isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
		
		if (GameSetting.IsNormalGameMode())
		{
			yield return new WaitForSeconds(0.5f);
			
			yield return this.StartCoroutine(UpdateUserScore ());
			
			yield return new WaitForSeconds (0.2f);

			// In accuracy mode one wrong answer ends the game. Adaptive mode never reaches
			// NextQuestion here, because the manager's callbacks drive the next question.
			if (isAnswerCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
			{
				ResetUserCorrectCount();
				EndGame ();
			}
			else
			{
				NextQuestion ();
			}
		}
	}

	private IEnumerator MoveCorrectAnswerWindow()
	{
		correctAnsWindow.SetActive(true);

		// Slides in from x = 2000 to the centre, holds, then slides out to x = -2000; with a 0.5 s
		// tween the window stays up about 0.75 + 2 + 0.5 = 3.25 s.
		correctAnswerPosTweener.from = new Vector3(2000, 0, 0);
		correctAnswerPosTweener.to = Vector3.zero;

		// Rewinds before playing so each slide starts from its newly set from value.
		correctAnswerPosTweener.ResetToBeginning();
		correctAnswerPosTweener.PlayForward();

		yield return new WaitForSeconds(correctAnswerPosTweener.duration + 0.25f);

		yield return new WaitForSeconds(2f);
		
		correctAnswerPosTweener.from = Vector3.zero;
		correctAnswerPosTweener.to = new Vector3(-2000, 0, 0);
		
		correctAnswerPosTweener.ResetToBeginning();
		correctAnswerPosTweener.PlayForward();

		yield return new WaitForSeconds(correctAnswerPosTweener.duration);

		correctAnsWindow.SetActive(false);
	}
}
