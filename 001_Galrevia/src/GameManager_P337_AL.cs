using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Newtonsoft.Json;

/// <summary>
/// Runs one round of this game: adapts the GameManager_ZapZapMath hooks to P337_Ui and shows the
/// correct-answer window after a wrong answer.
/// </summary>
public class GameManager_P337_AL : GameManager_ZapZapMath
{
	#region Response Class
	public class JsonResponse_P337 : JsonResponse
	{
		public ResponseData_P337 data{ get; set; }
	}

	public class ResponseData_P337 : ResponseData
	{
		public List<ResponseQuestion_P337> questions{ get; set; }
		public List<ResponseData_P337_Question> all_questions{ get; set; }
	}

	public class ResponseData_P337_Question
	{
		public string difficulty { get; set; }
		public List<ResponseQuestion_P337> questions { get; set; }
	}

	public class ResponseQuestion_P337 : ResponseQuestion
	{
		public string qDifficulty { get; set; }
		/// <summary>
		/// Stays null until PrepDataForUsage runs.
		/// </summary>
		public List<string> initialBlocks;

		public void PrepDataForUsage()
		{
			// Splits on single spaces, so "3 + 4 = 7" gives five entries. Two spaces in a row give
			// an empty entry, and a null question throws.
			initialBlocks = new List<string>( question.Split(' ') );
		}
	}

	private JsonResponse_P337 questionData;
	private List<ResponseQuestion_P337> dummyQuestionList;
	#endregion

	[Header("Game Attributes")]
	[SerializeField]
	private P337_Ui gameUI;

	[SerializeField]
	private CorrectAnswerDisplay correctAnswerUI;

	[SerializeField]
	private UILabel[] iceBlockLabels;
	[SerializeField]
	private UILabel answerEquationLabel;
	[SerializeField]
	private Transform highlighter;

	private GameObject correctAnsWindow;
	private TweenPosition correctAnswerPosTweener;

	/// <summary>
	/// Set only on a wrong answer, and read only by PrepareAnswer, which also runs only after a
	/// wrong answer.
	/// </summary>
	private List<string> currentQuestionIfWrong;
	private List<string> cachedSteps;

	private P337_QuestionAnswer currentQuestionAnswer;
	private int startCorrectIndexIfWrong;
	private bool cachedAnswerCorrect;
	#region Common Game By GameManager
	// Override methods that specified in GameManager_ZapZapMath

	// 1). REQURIED
	// Question data: Set to proper JsonResponse
	protected override void DeserializeObjectFromJson (string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P337> (jsonString);

		#region Adaptive Learning Related
		//Adaptive Learning only
		if (GameSetting.IsAdaptiveLearningMode ()) 
		{
			//--> Setting up Adaptive Learning data
			if (AdaptiveLearningManager.Instance.GetIsOnline ()) 
			{
				// Receives the whole data object before the per-difficulty counts are sent below.
				AdaptiveLearningManager.Instance.SetUpForOnline (this, questionData.data, totalGameTime);
			}

			//--> Caching number of questions for each difficulty
			Dictionary<int, int> tempTotalQuestionDict = new Dictionary<int, int>();
			// Each difficulty must parse as an int and appear once. Dictionary.Add throws on a
			// duplicate key, and int.Parse throws on non-numeric text.
			for (int i = 0, total = questionData.data.all_questions.Count; i < total; i++) 
			{
				tempTotalQuestionDict.Add (int.Parse (questionData.data.all_questions [i].difficulty), questionData.data.all_questions [i].questions.Count);
			}

			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties (tempTotalQuestionDict);
		}
		#endregion
	}
	#region For Adaptive Learning Only
	/// <summary>
	/// Matches the difficulty as an exact string, so "01" never matches 1.ToString(). Returns the
	/// first matching group, or null when none matches.
	/// </summary>
	private List<ResponseQuestion_P337> GetQuestions(string difficulty)
	{
		for (int i = 0, total = questionData.data.all_questions.Count; i < total; i++) 
		{
			if (questionData.data.all_questions [i].difficulty == difficulty) 
			{
				return questionData.data.all_questions [i].questions;
			}
		}
		return null;
	}
	#endregion

	//(For non-AL Mode)
	protected override ResponseData GetQuestionResponseData()
	{
		return questionData.data;
	}

	// * GAMEPLAY: Question-related
	// Get all questions that we need to use
	protected ResponseQuestion_P337 GetCurrentQuestion()
	{
		#region Default
		//Default
		if (this.GetCurrentGameStatus () != GameStatus.TUTORIAL) 
		{
			//--> Normal Game
			if (!useDummyData) 
			{
				if (GameSetting.IsNormalGameMode ()) 
				{
					return questionData.data.questions [GetCurrentQuestionIndex ()];
				} 
				else if (GameSetting.IsAdaptiveLearningMode ()) 
				{
					int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel ();
					List<ResponseQuestion_P337> questions = GetQuestions (currentDifficultyLevel.ToString ());
					int realIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex ();
					// realIndex counts within this difficulty's own list, not across all
					// questions.
					return questions [realIndex];
				}
			}
		} 
		else 
		{
			//--> Dummy Question
			return dummyQuestionList [GetCurrentQuestionIndex()];
		}
		#endregion

		// Reached when useDummyData is set outside the tutorial-complete state, or when neither
		// game mode applies. All fields are left unset.
		ResponseQuestion_P337 tempQuestion = new ResponseQuestion_P337 ();
		return tempQuestion;
	}

	#region Protected Method
	// Prepare starting prerequisites before starting game
	protected override void OnStart ()
	{
		//Starting SFX
		SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

		gameUI.Initialize();
		gameUI.onSelectedAnswer.AddListener(SetSelectedAnswer);
		// The first child is the window that MoveCorrectAnswerWindow shows and hides.
		correctAnsWindow = correctAnswerUI.transform.GetChild(0).gameObject;
		correctAnswerPosTweener = correctAnswerUI.UI.GetComponent<TweenPosition>();

		base.GetSoundManager ().PlayBackgroundMusic (backgroundMusicClip);
	}

	// * GAMEPLAY
	// Setup game before actually starts the game
	// Setup any parameters here
	protected override void SetUpGame()
	{
		#region Adaptive Learning Only
		//Adaptive Learning only
		if (GameSetting.IsAdaptiveLearningMode ()) 
		{
			// A replayed question rebuilds the UI the same way as a new one.
			AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
			AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
		}
		#endregion
	}

	// * GAMEPLAY
	// Prepare the data/string that we want to use so that we don't need to convert everytime when we need them
	protected override void OnJsonDataDeserialized()
	{
		// Copies each group's difficulty into its questions and splits their text, so
		// initialBlocks is ready before PrepareUI needs it.
		if (questionData.data.questions != null)
		{
			for (int i = 0; i < questionData.data.questions.Count; i++)
			{
				questionData.data.questions [i].PrepDataForUsage ();
			}
		}

		for (int i = 0; questionData.data.all_questions != null && i < questionData.data.all_questions.Count; i++) 
		{
			var megaQ = questionData.data.all_questions[i];
			for (int y = 0; y < megaQ.questions.Count; y++) 
			{
				megaQ.questions[y].qDifficulty = megaQ.difficulty; // assign difficulty from parent obj to child data.

				megaQ.questions [y].PrepDataForUsage ();
			}
		}
	}

	// * GAMPLAY: After start playing game
	// Do anything here after user enter the game
	// e.g.
	// start counting the time
	// Initialize question
	protected override void OnGameStarted()
	{
		InitializeQuestion ();
	}

	// * GAMEPLAY: End of game
	// Do anything here after game is ended
	protected override void OnGameEnded(){}

	// * GAMEPLAY: Question-related
	// Do anything here before showing the question (but after hiding the previous question)
	// It is suggeted to RESET your question here so that next question can use it
	protected override void InitializeQuestion()
	{
		StartCoroutine (RunAnimationOfInitializingQuestion ());
	}

	// * GAMEPLAY
	// Quit the game: Don't complete the tutorial, user decided to quit the game
	// You just need to do anything you want here
	// Don't use any UI/Animation sequence here
	protected override void ProceedToGameTutorial()
	{
		InitializeQuestion ();
	}

	// * GAMEPLAY
	// Starting the game: After complete the game prerequisites and tutorial, fianlly get into PlayingGame phase
	// You should start the timer here
	protected override void ProceedToPlayingGame()
	{
		StartGame();
	}

	// * GAMEPLAY: Answer-related
	// You need to start the answer submission runnning sequence here for your game
	protected override void OnAnswerSubmitted()
	{}

	// * GAMEPLAY: Answer-related
	// Do anything you wnat when answer is submitted (e.g. showing the answer equation sequence)
	protected override void RunSubmittingAnswer()
	{
		StartCoroutine(RunAnimationOfSubmittingAnswer());
	}

	// * GAMEPLAY: Tutorial-related
	// Answer flow for Tutorial Game
	protected override void RunSubmittingAnswerForTutorial()
	{}


	// * GAMEPLAY: Question/Answer-related
	// Depends on your game. Some game dont' need this. But most likely you may need this
	// Behaviour after chekcing the answer
	// All related-animation when next the question
	protected override void RunNextQuestionAnimation()
	{
	}

	// *ONLY for testing purpose
	protected override void GenerateDummyQuestions()
	{
		dummyQuestionList = new List<ResponseQuestion_P337> ();

		ResponseQuestion_P337 tempData = new ResponseQuestion_P337 ();
		tempData.id = "1";
		tempData.question = "1";
		tempData.answer = "1";
		tempData.difficulty = "1";
		tempData.PrepDataForUsage ();

		dummyQuestionList.Add (tempData);

		tempData = new ResponseQuestion_P337 ();
		tempData.id = "2";
		tempData.question = "1";
		tempData.answer = "1";
		tempData.difficulty = "1";
		tempData.PrepDataForUsage ();

		dummyQuestionList.Add (tempData);
	}
	#endregion
	#endregion

	#region Game-related
	// * GAMEPLAY
	private void SetSelectedAnswer(bool isCorrect, List<string> steps, List<string> currentQuestion, P337_QuestionAnswer qA)
	{
		// CheckAnswer only returns cachedAnswerCorrect, so this must be set before SubmitAnswer.
		cachedSteps = steps;
		cachedAnswerCorrect = isCorrect;

		if (!isCorrect)
		{
			currentQuestionIfWrong = currentQuestion;
			currentQuestionAnswer = qA;
		}

		SubmitAnswer ();
	}

	// Coroutine for Runnning animation of initializing question
	IEnumerator RunAnimationOfInitializingQuestion ()
	{
		// Waits one frame before reading the current question.
		yield return null;

		ResponseQuestion_P337 _currentQuestion = GetCurrentQuestion();

		yield return gameUI.PrepareUI(_currentQuestion);

		//(For ALMode Only: because the question prompt will be generated from question data, we need to call this after we show all new question data in UI)
		if (GameSetting.IsAdaptiveLearningMode()) 
		{
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered ();
		}
	}

	// Coroutine for running animation when user submit answer
	IEnumerator RunAnimationOfSubmittingAnswer ()
	{
		bool isAnswerCorrect = false;
		JsonAnswer userAnswer = new JsonAnswer();
        ResponseQuestion_P337 _currentQuestion = GetCurrentQuestion();

		#region Submitting the answer
		isAnswerCorrect = CheckAnswer (_currentQuestion);
		yield return gameUI.ShowResult(isAnswerCorrect);

        if (isAnswerCorrect)
        {
            base.GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

            IncreaseUserCorrectCount();

            userAnswer.correct = "1";
            ShowCorrect();

            // Joins each row's block labels up to and including currentRow, with " , " between
            // rows. Rows "12" and "3" give "12 , 3".
            for (int j = 0; j <= gameUI.currentRow; j++)
            {

                foreach (var block in gameUI.iceRows[j].iceBlockList)
                {
                    userAnswer.answer += block.normalLabel.text;
                }

                if (j != gameUI.currentRow)
                {
                    userAnswer.answer += " , ";
                }
            }

            Debug.Log(userAnswer.answer);
        }
        else
        {
            base.GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);


            userAnswer.correct = "0";
            ShowWrong();

            // Every row before currentRow is followed by " , ", then the marker is appended. With
            // currentRow 0 the answer is just "Wrong Sequence".
            for (int j = 0; j <= gameUI.currentRow-1; j++)
            {

                foreach (var block in gameUI.iceRows[j].iceBlockList)
                {
                    userAnswer.answer += block.normalLabel.text;
                }

                userAnswer.answer += " , ";
            }       
           
            userAnswer.answer += "Wrong Sequence";

            Debug.Log(userAnswer.answer);
        }
		#endregion

		#region Running the sequence after checking the answer
		if (GameSetting.IsNormalGameMode ()) 
		{
			yield return new WaitForSeconds (1.5f);
		} 
		else if (GameSetting.IsAdaptiveLearningMode ()) 
		{
			// Always waits at least one frame, then keeps waiting while the feedback animation
			// plays.
			do 
			{
				yield return null;
			}
			while (AdaptiveLearningManager.Instance.GetFeedbackController ().GetIsPlayingAnimation ());
		}
		#endregion

        if (!isAnswerCorrect)
        {
            // The correct solution appears after the feedback and before progress and score are
            // updated.
            PrepareAnswer();
            yield return MoveCorrectAnswerWindow();
        }

        string userAnswerString = string.Join(",", this.cachedSteps.ToArray());
        userAnswer.question_id = _currentQuestion.id;

		AddUserAnswerIntoList(userAnswer);
		UpdateCurrentQuestionInProgressBar (isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

		#region Deciding game flow when answer is submitted
		//Decide next game flow after user submitted the answer <= Just need to give value for animation seauence, don't call next question or end game because the GameManager will do the rest of the logic for you
		if (GameSetting.IsNormalGameMode ()) 
		{
			yield return new WaitForSeconds (0.5f);
			yield return StartCoroutine (UpdateUserScore ());
			yield return new WaitForSeconds (0.2f);

			//In accuracy mode: you lose when you ans incorrectly
			if (isAnswerCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY) 
			{
				ResetUserCorrectCount ();
				EndGame ();
			} 
			else 
			{
				NextQuestion ();
			}
		}
		#endregion
	}
    #endregion

    #region Local functions
    // Check the answer of the question (return True if correct)
    private bool CheckAnswer (ResponseQuestion_P337 question)
	{
        return cachedAnswerCorrect;
	}

    private void PrepareAnswer()
    {        
        // Centres the question in 12 label slots: 7 entries give (12 - 7) / 2 = 2, filling slots 2
        // to 8. Integer division rounds down. This assumes at least 12 labels and at most 12
        // entries.
        var startingIndex = (12 - currentQuestionIfWrong.Count)/2;
        
        // reset all labels.
        foreach (var label in iceBlockLabels)
        {
            label.text = string.Empty;
        }

        // set labels below iceblocks
        int index = startingIndex;
        for (int i = 0; i < currentQuestionIfWrong.Count; i++)
        {
            iceBlockLabels[index].text = currentQuestionIfWrong[i];    
            ++index;
        }

        // set correct answer.
        // Move Highlighter Accordingly!
        // Set Highlighted Image!
        var localPosX = -418 + 76 * (currentQuestionAnswer.startIndex + startingIndex);
        highlighter.localPosition = new Vector3(localPosX, 0);
        // Three tiles give width 152, and one tile gives width 0.
        highlighter.GetComponent<UIWidget>().width = 76 * (currentQuestionAnswer.tileCount - 1);

        answerEquationLabel.text = currentQuestionAnswer.correctAnswer;
    }

    /// <summary>
    /// Slides in from x 2000, holds for the tween duration plus 2.25 s, slides out to x -2000, then
    /// hides the window.
    /// </summary>
    private IEnumerator MoveCorrectAnswerWindow ()
	{
        this.correctAnsWindow.SetActive(true);

        this.correctAnswerPosTweener.from = new Vector3(2000, 0, 0);
		this.correctAnswerPosTweener.to = Vector3.zero;

		// Resetting is required: without it PlayForward would not restart from the new from value.
		this.correctAnswerPosTweener.ResetToBeginning ();
		this.correctAnswerPosTweener.PlayForward ();

		yield return new WaitForSeconds (this.correctAnswerPosTweener.duration + 0.25f);
		yield return new WaitForSeconds (2f);

		this.correctAnswerPosTweener.from = Vector3.zero;
		this.correctAnswerPosTweener.to = new Vector3 (-2000, 0, 0);

		this.correctAnswerPosTweener.ResetToBeginning ();
		this.correctAnswerPosTweener.PlayForward ();

		yield return new WaitForSeconds (this.correctAnswerPosTweener.duration);

        this.correctAnsWindow.SetActive(false);
    }
	#endregion
}
