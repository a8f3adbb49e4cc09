/*
 * Runs a block-sorting math round. JSON questions are deserialized, and each one is prepared into
 * starting column counts, random blocks and target counts before P334_Ui plays it. Questions come
 * from a flat list in normal mode, from per-difficulty lists chosen by AdaptiveLearningManager in
 * adaptive mode, or from a two-item dummy list in the tutorial. The UI reports a right-or-wrong
 * result through onSelectedAnswer, and that result is cached. The submit coroutine then plays
 * feedback, may slide in P334_CorrectAnswer with the target counts, and records the board as text.
 * In normal mode it also scores, then moves on or ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Newtonsoft.Json;

public class GameManager_P334_AL : GameManager_ZapZapMath
{
	public class JsonResponse_P334 : GameManager_ZapZapMath.JsonResponse
	{
		public ResponseData_P334 data { get; set; }
	}

	public class ResponseData_P334 : GameManager_ZapZapMath.ResponseData
	{
		/// <summary>
		/// questions is the flat list used in normal mode, and all_questions groups questions by
		/// difficulty for adaptive mode.
		/// </summary>
		public List<GameManager_P334_AL.ResponseQuestion_P334> questions { get; set; }
		public List<GameManager_P334_AL.ResponseData_P334_Question> all_questions { get; set; }
	}

	public class ResponseData_P334_Question
	{
		/// <summary>
		/// Difficulty is kept as text and compared to the adaptive level's ToString(), so "1"
		/// matches level 1 but "01" does not.
		/// </summary>
		public string difficulty { get; set; }
		public List<GameManager_P334_AL.ResponseQuestion_P334> questions { get; set; }
	}

	/// <summary>
	/// One board question: four starting column counts and a number of blocks to deal.
	/// PrepDataForUsage must run before columnInitials, blockValues or finalValues are read,
	/// because all three are filled only there.
	/// </summary>
	public class ResponseQuestion_P334 : GameManager_ZapZapMath.ResponseQuestion
	{
		/// <summary>
		/// The four options are the starting block counts of columns 0 to 3. They are read as text
		/// and parsed in PrepDataForUsage, and an empty string leaves that column at 0.
		/// </summary>
		[JsonProperty("question_option_1")]
		private string questionVar0 { get; set; }
		[JsonProperty("question_option_2")]
		private string questionVar1 { get; set; }
		[JsonProperty("question_option_3")]
		private string questionVar2 { get; set; }
		[JsonProperty("question_option_4")]
		private string questionVar3 { get; set; }
		/// <summary>
		/// question_option_5 is the number of random blocks to deal, not a fifth column.
		/// </summary>
		[JsonProperty("question_option_5")]
		public int blocks { get; private set; }
		public int[] columnInitials { get { return _columnInitials; } }
		private int[] _columnInitials;
		public List<int> blockValues;//the blocks to show at start
		public List<int> finalValues;//what the answer should be

		/// <summary>
		/// Each column holds at most 8 blocks, so a column starting with n has room for 8 - n more.
		/// Each block goes to a random column with room and gets a value in that column's band
		/// (1-3, 4-6, 7-9 or 10-12). The values come from UnityEngine.Random, so each call deals a
		/// different set.
		/// </summary>
		public void PrepDataForUsage()
		{
			_columnInitials = new int[4];
			if (questionVar0 != string.Empty)
			{
				_columnInitials[0] = int.Parse(questionVar0);
			}
			if (questionVar1 != string.Empty)
			{
				_columnInitials[1] = int.Parse(questionVar1);
			}
			if (questionVar2 != string.Empty)
			{
				_columnInitials[2] = int.Parse(questionVar2);
			}
			if (questionVar3 != string.Empty)
			{
				_columnInitials[3] = int.Parse(questionVar3);
			}

			List<int> possibleColumnsForNumberGeneration = new List<int>();
			List<int> amountOfAdditionalNumbersPerColumn = new List<int>();
			for (int i = 0; i < columnInitials.Length; i++)
			{
				// Example: initials {2,0,5,8} give room {6,8,3,0}, so column 3 is never offered.
				amountOfAdditionalNumbersPerColumn.Add(8 - _columnInitials[i]);
			}
			for (int i = 0; i < amountOfAdditionalNumbersPerColumn.Count; i++)
			{
				if (amountOfAdditionalNumbersPerColumn[i] > 0)
				{
					possibleColumnsForNumberGeneration.Add(i);
				}
			}

			List<int> actualAdditionToColumn = new List<int>() { 0, 0, 0, 0 };
			blockValues = new List<int>();
			for (int i = 0; i < blocks; i++)
			{
				// The int overload of Random.Range excludes its upper bound, so column 2 gives
				// Range(7, 10), a value from 7 to 9.
				int randomCol = possibleColumnsForNumberGeneration[UnityEngine.Random.Range(0, possibleColumnsForNumberGeneration.Count)];
				int randomValue = UnityEngine.Random.Range((1 + (randomCol * 3)), (4 + (randomCol * 3)));
				blockValues.Add(randomValue);

				actualAdditionToColumn[randomCol]++;
				// A column is dropped once its room is used up. With room 2, the first pick lowers
				// it to 1 and the second removes the column, so it takes exactly 2 blocks.
				if (amountOfAdditionalNumbersPerColumn[randomCol] - 1 <= 0)
				{
					possibleColumnsForNumberGeneration.Remove(randomCol);
				}
				else
				{
					amountOfAdditionalNumbersPerColumn[randomCol]--;
				}

				// When no column has room left, the error is logged and dealing stops, so
				// blockValues can end up with fewer than blocks entries.
				if (possibleColumnsForNumberGeneration.Count <= 0)
				{
					Debug.LogError("No possible blocks can be generated! Aborting generation of numbers. Question Id: " + base.id);
					break;
				}
			}

			// Each target is the start count plus the blocks dealt to that column. Initials
			// {2,0,5,8} with blocks dealt to columns 0, 2 and 0 give {4,0,6,8}.
			finalValues = new List<int>();
			for (int i = 0; i < _columnInitials.Length; i++)
			{
				finalValues.Add(_columnInitials[i] + actualAdditionToColumn[i]);
			}
		}
	}

	/// <summary>
	/// Holds the whole parsed response; both question lists inside it are prepared in
	/// OnJsonDataDeserialized.
	/// </summary>
	private JsonResponse_P334 questionData;
	/// <summary>
	/// Filled only by GenerateDummyQuestions and read only on the tutorial path of
	/// GetCurrentQuestion.
	/// </summary>
	private List<ResponseQuestion_P334> dummyQuestionList;

	[Header("Game Attributes")]
	[SerializeField] private P334_Ui gameUI;

	#region Correct Answer
	[Header("Correct Answer Display")]
	[SerializeField] private CorrectAnswerDisplay correctAnswerUI;
	[SerializeField] private P334_CorrectAnswer correctAnswerData;
	/// <summary>
	/// The first child of correctAnswerUI, set in OnStart and shown only while the correct-answer
	/// slide runs.
	/// </summary>
	private GameObject correctAnsWindow;
	private TweenPosition correctAnswerPosTweener;
	#endregion

	/// <summary>
	/// In adaptive mode each difficulty's question count is registered. Each difficulty text must
	/// parse as an integer and appear only once, because Dictionary.Add throws on a repeated key.
	/// </summary>
	protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P334>(jsonString);
		if(GameSetting.IsAdaptiveLearningMode())
		{
			if(AdaptiveLearningManager.Instance.GetIsOnline())
			{
				AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
			}

			Dictionary<int, int> totalQuestions = new Dictionary<int, int>();
			for(int i = 0; i < questionData.data.all_questions.Count; i++)
			{
				totalQuestions.Add(int.Parse(questionData.data.all_questions[i].difficulty), 
					questionData.data.all_questions[i].questions.Count);
			}
			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestions);
		}
	}

	/// <summary>
	/// Linear search by exact text; returns null when no group has that difficulty.
	/// </summary>
	private List<ResponseQuestion_P334> GetQuestions(string difficulty)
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

	protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
	{
		return questionData.data;
	}

	/// <summary>
	/// The tutorial reads the dummy list by the base question index. Normal mode indexes the flat
	/// list, and adaptive mode uses the manager's current difficulty and its index within that
	/// group. With dummy data outside the tutorial, or in neither mode, a new empty question is
	/// returned.
	/// </summary>
	protected ResponseQuestion_P334 GetCurrentQuestion()
	{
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
					int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
					List<ResponseQuestion_P334> questions = GetQuestions(currentDifficultyLevel.ToString());
					int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
					return questions[currentQuestionIndex];
				}
			}
		}
		else
		{
			return dummyQuestionList[GetCurrentQuestionIndex()];
		}
		ResponseQuestion_P334 noQuestion = new ResponseQuestion_P334();
		return noQuestion;
	}

	/// <summary>
	/// correctAnsWindow and the tweener are cached here for MoveCorrectAnswerWindow, so OnStart has
	/// to run before any wrong answer is shown.
	/// </summary>
	protected override void OnStart()
	{
		SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
		gameUI.onSelectedAnswer.AddListener(SetSelectedAnswer);
		correctAnsWindow = correctAnswerUI.transform.GetChild(0).gameObject;
		correctAnswerPosTweener = correctAnswerUI.UI.GetComponent<TweenPosition>();
		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
	}

	protected override void SetUpGame()
	{
		if (GameSetting.IsAdaptiveLearningMode())
		{
			// A new question and a replayed one both rerun the full initializing coroutine.
			AdaptiveLearningManager.Instance.onQuestionInitialized = this.InitializeQuestion;
			AdaptiveLearningManager.Instance.onQuestionReplayed = this.InitializeQuestion;
		}
	}

	/// <summary>
	/// Prepares every question in both lists, so board data is filled for any question
	/// GetCurrentQuestion takes from questionData.
	/// </summary>
	protected override void OnJsonDataDeserialized()
	{
		if (questionData.data.questions != null)
		{
			for (int i = 0; i < questionData.data.questions.Count; i++)
			{
				questionData.data.questions[i].PrepDataForUsage();
			}
		}
		for(int i = 0; i < questionData.data.all_questions.Count; i++)
		{
			ResponseData_P334_Question tempQuestion = questionData.data.all_questions[i];
			for (int j = 0; j < tempQuestion.questions.Count; j++)
			{
				tempQuestion.questions[j].PrepDataForUsage();
			}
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

	/// <summary>
	/// Only base fields are set here; PrepDataForUsage is not run on these, so columnInitials,
	/// blockValues and finalValues stay unset.
	/// </summary>
	protected override void GenerateDummyQuestions()
	{
		dummyQuestionList = new List<ResponseQuestion_P334>();
		ResponseQuestion_P334 newQuestion = new ResponseQuestion_P334();
		newQuestion.id = "1";
		newQuestion.question = "1";
		newQuestion.answer = "1";
		newQuestion.difficulty = "1";
		dummyQuestionList.Add(newQuestion);

		ResponseQuestion_P334 newQuestion2 = new ResponseQuestion_P334();
		newQuestion2.id = "2";
		newQuestion2.question = "1";
		newQuestion2.answer = "1";
		newQuestion2.difficulty = "1";
		dummyQuestionList.Add(newQuestion2);
	}

	/// <summary>
	/// Result of the UI's own check, stored for RunAnimationOfSubmittingAnswer, which reads it
	/// before its first yield.
	/// </summary>
	bool cachedResult;
	private void SetSelectedAnswer(bool checkResult)
	{
		cachedResult = checkResult;
		SubmitAnswer();
	}

	/// <summary>
	/// Fetches the question one frame after starting and waits for P334_Ui.PrepareUI to finish.
	/// Only then does it tell the adaptive manager that the question can be answered.
	/// </summary>
	IEnumerator RunAnimationOfInitializingQuestion()
	{
		yield return null;
		ResponseQuestion_P334 _currentQuestion = GetCurrentQuestion();
		yield return gameUI.PrepareUI(_currentQuestion);
		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}
	}

	/// <summary>
	/// Steps run in this order: result animation, sound and counters, then a wait of 1.5 s in
	/// normal mode or until adaptive feedback stops. Next comes the correct-answer slide for wrong
	/// answers, then the recorded answer. Only normal mode scores and advances here.
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswer()
	{
		bool isAnswerCorrect = false;
		JsonAnswer userAnswer = new JsonAnswer();
		ResponseQuestion_P334 _currentQuestion = GetCurrentQuestion();

		isAnswerCorrect = cachedResult;

		yield return gameUI.ShowResult(isAnswerCorrect);

		if (isAnswerCorrect)
		{
			GetSoundManager().PlaySoundEffect(winningSoundClip);
			IncreaseUserCorrectCount();
			userAnswer.correct = "1";
			this.ShowCorrect();
		}
		else
		{
			GetSoundManager().PlaySoundEffect(losingSoundClip);
			userAnswer.correct = "0";
			this.ShowWrong();
		}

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

		if (!isAnswerCorrect)
		{
			PrepareAnswer(_currentQuestion);
			yield return MoveCorrectAnswerWindow();
		}

		userAnswer.question_id = _currentQuestion.id;
		userAnswer.answer = string.Empty;
		// Records the board as text with one group per column, so blocks 2 and 3 in column 0 give
		// "(1-3 : 2,3) ". Only children that have a P334_GameBlock are listed.
		for (int i = 0; i < gameUI.gameBoard.columns.Length; i++)
		{
			if (i == 0)
			{
				userAnswer.answer += "(1-3 : ";
			}
			if (i == 1)
			{
				userAnswer.answer += "(4-6 : ";
			}
			if (i == 2)
			{
				userAnswer.answer += "(7-9 : ";
			}
			if (i == 3)
			{
				userAnswer.answer += "(10-12 : ";
			}
			for (int j = 0; j < gameUI.gameBoard.columns[i].childCount; j++)
			{
				P334_GameBlock block = gameUI.gameBoard.columns[i].GetChild(j).GetComponent<P334_GameBlock>();
				if (block != null)
				{
					userAnswer.answer += block.storedValue.ToString() + ",";
				}
			}
			// Drops the last character, the trailing comma; for an empty column it drops the space
			// instead, giving "(1-3 :) ".
			userAnswer.answer = userAnswer.answer.Remove(userAnswer.answer.Length - 1);
			userAnswer.answer += ") ";
		}
		AddUserAnswerIntoList(userAnswer);
		UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

		if (GameSetting.IsNormalGameMode())
		{
			yield return new WaitForSeconds(0.5f);
			yield return StartCoroutine(UpdateUserScore());

			yield return new WaitForSeconds(0.2f);

			// In accuracy mode a wrong answer resets the correct count and ends the game; every
			// other case moves on.
			if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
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

	private void PrepareAnswer(ResponseQuestion_P334 question)
	{
		correctAnswerData.SetData(question.finalValues);
	}

	/// <summary>
	/// Slides the window in from x = 2000 to 0 and holds it for the tween time plus 0.25 s, then 2
	/// s more. It then slides out to x = -2000 and is hidden once that tween ends.
	/// </summary>
	private IEnumerator MoveCorrectAnswerWindow()
	{
		correctAnsWindow.SetActive(true);
		correctAnswerPosTweener.from = new Vector3(2000, 0, 0);
		correctAnswerPosTweener.to = Vector3.zero;
		correctAnswerPosTweener.ResetToBeginning();
		correctAnswerPosTweener.PlayForward();
		yield return new WaitForSeconds(correctAnswerPosTweener.duration + 0.25f);
		yield return new WaitForSeconds(2);
		correctAnswerPosTweener.from = Vector3.zero;
		correctAnswerPosTweener.to = new Vector3(-2000, 0, 0);
		correctAnswerPosTweener.ResetToBeginning();
		correctAnswerPosTweener.PlayForward();
		yield return new WaitForSeconds(correctAnswerPosTweener.duration);

		correctAnsWindow.SetActive(false);
	}
}
