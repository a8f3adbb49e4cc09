using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Game mode built on GameManager_ZapZapMath, whose flow calls the overrides here to load question
/// JSON, start the tutorial or game, and handle answers. The current question comes from the
/// deserialized response in normal mode, from the list for the adaptive manager's difficulty in
/// adaptive mode, from a dummy list, or from a fixed placeholder in the tutorial.
/// GameLoopAnswerInput fades the cover out, shows tutorial steps, waits for TapButtonSubmit and
/// calls SubmitAnswer. GameResult then scores the answer, plays feedback, fades the cover in and
/// moves on.
/// </summary>
public class GameManager_NewGameAlt : GameManager_ZapZapMath
{
	public class JsonResponse_Px : JsonResponse
	{
		public ResponseData_Px data { get; set; }
	}

	public class ResponseData_Px : ResponseData
	{
		public List<ResponseQuestion_Px> questions { get; set; }
		/// <summary>
		/// Per-difficulty question lists; in adaptive mode the difficulty string is matched exactly
		/// against the manager's level.
		/// </summary>
		public List<ResponseData_Px_Question> all_questions { get; set; }
	}

	public class ResponseData_Px_Question
	{
		public string difficulty { get; set; }
		public List<ResponseQuestion_Px> questions {get;set;}
	}

	public class ResponseQuestion_Px : ResponseQuestion
	{
	}

	private JsonResponse_Px questionData;
	private List<ResponseQuestion_Px> dummyQuestionList = new List<ResponseQuestion_Px>();
	private string userAnswerInput = string.Empty;

	public UI2DSprite spriteScreenCover;
	/// <summary>
	/// Alpha change per second for the screen cover fades; at 1.2 a full fade takes about 1 / 1.2 ≈
	/// 0.83 s.
	/// </summary>
	public float spriteScreenCoverOpacityAdjustRate = 1.2f;
	public List<GameObject> tutorialStepObjectList = new List<GameObject>();
	public GameObject[] objectTutorialResult;
	private int tutorialIndex;
	/// <summary>
	/// Set by TapButtonSubmit; each wait in the coroutines clears it first, so only a tap made
	/// during that wait counts.
	/// </summary>
	private bool tappedSubmit;

	protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_Px>(jsonString);

		// Override answer amount if Adaptive Learning
		if (GameSetting.IsAdaptiveLearningMode())
		{
			// Maps each difficulty to its question count, e.g. difficulties "1" with 10 questions
			// and "2" with 8 give {1: 10, 2: 8}; Add throws on a repeated difficulty and int.Parse
			// on a non-numeric one.
			Dictionary<int, int> temp = new Dictionary<int, int>();

			// Create new dictionary to count the amount of questions for each difficulty level
			for (int i = 0, length = questionData.data.all_questions.Count; i < length; i++)
			{
				temp.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
			}

			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(temp);
		}
	}

	private List<ResponseQuestion_Px> GetQuestions(string difficulty)
	{
		// Linear search by exact string; returns the first matching difficulty's list, or null
		// when none matches.
		for (int i = 0, length = questionData.data.all_questions.Count; i < length; i++)
		{
			if (questionData.data.all_questions[i].difficulty == difficulty)
			{
				return questionData.data.all_questions[i].questions;
			}
		}

		return null;
	}

	protected override ResponseData GetQuestionResponseData()
	{
		return questionData.data;
	}

	protected ResponseQuestion_Px GetCurrentQuestion()
	{
		// Tutorial status, and any mode that is neither normal nor adaptive with live data, falls
		// through to the fixed placeholder whose answer is "0".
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
					// The level becomes its decimal string, e.g. 3 becomes "3", so it must equal
					// the JSON difficulty text exactly; if no list matches, GetQuestions returns
					// null and indexing it throws.
					List<ResponseQuestion_Px> currentDifficultyQuestionList = GetQuestions(currentDifficultyLevel.ToString());
					int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

					return currentDifficultyQuestionList[currentQuestionIndex];
				}
			}
			else
			{
				return dummyQuestionList[GetCurrentQuestionIndex()];
			}
		}

		return new ResponseQuestion_Px { id = "0", difficulty = "1", question = "What is this question?", answer = "0" };
	}

	protected override void OnStart()
	{
		// Initialize voice over manager for English/BM
		if (SingletonForScene<VoiceOverAssetBundleManager>.Instance != null)
		{
			SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
		}
	}

	protected override void SetUpGame()
	{
		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.onQuestionInitialized = ProceedToPlayingGame;
			AdaptiveLearningManager.Instance.onQuestionReplayed = ProceedToPlayingGame;
		}
	}

	protected override void OnJsonDataDeserialized()
	{
		// Play background music after loading finishes
		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
	}

	/// <summary>
	/// OnGameStarted and RunNextQuestionAnimation both start the answer loop in its non-tutorial
	/// form.
	/// </summary>
	protected override void OnGameStarted()
	{
		// Start game run coroutine
		StartCoroutine(GameLoopAnswerInput());
	}

	protected override void OnGameEnded()
	{
        
	}

	protected override void InitializeQuestion()
	{
        
    }

	protected override void ProceedToGameTutorial()
	{
		StartCoroutine(GameLoopAnswerInput(true));
	}

	protected override void ProceedToPlayingGame()
	{
		StartCoroutine(GameLoopAnswerInput(false));
	}

	protected override void OnAnswerSubmitted()
	{
	}

	protected override void RunSubmittingAnswer()
	{
		// RunSubmittingAnswer and its tutorial variant both score through GameResult; the flag
		// decides the tutorial prompts and whether the round restarts or continues.
		StartCoroutine(GameResult());
	}

	protected override void RunSubmittingAnswerForTutorial()
	{
		StartCoroutine(GameResult(true));
	}

	protected override void RunNextQuestionAnimation()
	{
		StartCoroutine(GameLoopAnswerInput());
	}

	protected override void GenerateDummyQuestions()
	{
		for (int i = 0; i < 5; i++)
		{
			ResponseQuestion_Px tempquestion = new ResponseQuestion_Px();
			tempquestion.id = i.ToString();
			tempquestion.difficulty = "1";
			tempquestion.question = "Solve this equation!";
			tempquestion.answer = "1";

			dummyQuestionList.Add(tempquestion);

			Debug.Log((i + 1) + ": " + tempquestion.question + " | " + tempquestion.answer);
		}
	}

	public void TapButtonSubmit()
	{
		tappedSubmit = true;
	}

	private IEnumerator GameLoopAnswerInput(bool isTutorial = false)
	{
		// Get the question data first
		ResponseQuestion_Px _question = GetCurrentQuestion();
		Debug.Log("Question: " + _question.question);
		Debug.Log("Answer: " + _question.answer);

		// Copied into userAnswerInput at the end, which GameResult compares with the question's
		// answer.
		string inputAnswer = string.Empty;

        // The fade-out runs alongside; the 1 s wait covers the roughly 0.83 s fade at the default
        // rate before input is read.
        StartCoroutine(ScreenCoverFadeOut());
		yield return new WaitForSeconds(1.0f);

		// Reset submit button tap flag
		tappedSubmit = false;

		// For tutorial, each step only appears after tapping the screen
		if (isTutorial)
		{
			for (int i = 0; i < tutorialStepObjectList.Count; i++)
			{
				tappedSubmit = false;
				tutorialStepObjectList[i].SetActive(true);
				while (!tappedSubmit)
				{
					yield return null;
				}
				tutorialStepObjectList[i].SetActive(false);
			}

			// The tap that hid the last step is cleared, so it does not submit the answer.
			tappedSubmit = false;
		}

		// Allow player to answer the question
		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}

		while (true)
		{   
            if (tappedSubmit)
			{
				tappedSubmit = false;
				break;
			}

			yield return null;
		}

		foreach (GameObject g in tutorialStepObjectList)
		{
			g.SetActive(false);
		}
        
		userAnswerInput = inputAnswer;
        // SubmitAnswer belongs to the base class; scoring happens in GameResult when
        // RunSubmittingAnswer or its tutorial form runs.
        SubmitAnswer();
	}

	private IEnumerator GameResult(bool isTutorial = false)
	{
		JsonAnswer userAnswer = new JsonAnswer();
		ResponseQuestion_Px _question = GetCurrentQuestion();

		// Exact string comparison, so "1" and "1.0" count as different answers.
		bool isAnswerCorrect = (userAnswerInput == _question.answer);
		if (GameSetting.IsNormalGameMode())
		{
			if (isAnswerCorrect)
			{
				GetSoundManager().PlaySoundEffect(winningSoundClip);

				if (!isTutorial)
				{
					// Increase player score
					IncreaseUserCorrectCount();
				}

				userAnswer.correct = "1";

				ShowCorrect();
				UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = (GetUserCorrectCount()*1000).ToString();

				yield return new WaitForSeconds(1.0f);

				StartCoroutine(ScreenCoverFadeIn());

				yield return new WaitForSeconds(1.0f);


				if (!isTutorial)
				{
					UpdateCurrentQuestionInProgressBar(true);
				}
				else
				{
					// Tutorial result prompts: index 0 after a correct answer, index 1 after a
					// wrong one, each held until a tap.
					objectTutorialResult[0].SetActive(true);
					tappedSubmit = false;

					yield return new WaitUntil(() => tappedSubmit);

					objectTutorialResult[0].SetActive(false);
				}
			}
			else
			{
				GetSoundManager().PlaySoundEffect(losingSoundClip);

				userAnswer.correct = "0";

				ShowWrong();

				yield return new WaitForSeconds(1.0f);

				StartCoroutine(ScreenCoverFadeIn());

				yield return new WaitForSeconds(1.0f);


				if (!isTutorial)
				{ 
					UpdateCurrentQuestionInProgressBar(false);
				}
				else
				{
					objectTutorialResult[1].SetActive(true);
					tappedSubmit = false;

					yield return new WaitUntil(() => tappedSubmit);

					objectTutorialResult[1].SetActive(false);
				}
			}

			yield return null;

			
			// Only real questions are recorded as answers; tutorial answers are never added to the
			// list.
			if (!isTutorial)
			{
				// End game if the normal game finally ends
				userAnswer.question_id = _question.id;
				userAnswer.answer = userAnswerInput;

				AddUserAnswerIntoList(userAnswer);

				// In accuracy mode a wrong answer resets the correct count and ends the
				// game. Other types go on to the next question.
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
			else
			{
				// A correct tutorial answer starts the real game; a wrong one resets the step
				// index and replays the whole tutorial.
				if (isAnswerCorrect)
				{
					StartGame();
				}
				else
				{
					tutorialIndex = 0;
					ProceedToGameTutorial();
				}
			}
		}
		else if (GameSetting.IsAdaptiveLearningMode())
		{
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

			StartCoroutine(ScreenCoverFadeIn());

			// Wait for animation to play first
			do
			{
				yield return null;
			} while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());

			UpdateCurrentQuestionInProgressBar(isAnswerCorrect);
		}
	}

	private IEnumerator ScreenCoverFadeIn()
	{
		StopCoroutine(ScreenCoverFadeOut());

		yield return null;

		// The cover is activated before the alpha ramp so the fade is visible; alpha rises from 0
		// toward 1 by rate × frame time.
		spriteScreenCover.gameObject.SetActive(true);

		Color tc = spriteScreenCover.color;

		for (float i = 0; i < 1; i += spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
		{
			tc.a = i;					  // Adjust the color 
			spriteScreenCover.color = tc;

			yield return null;
		}

		tc.a = 1;							//Fully opaque
		spriteScreenCover.color = tc;		//set the color of your sprite
	}
	private IEnumerator ScreenCoverFadeOut()
	{
		StopCoroutine(ScreenCoverFadeIn());

		yield return null;

		Color tc = spriteScreenCover.color;

		// Alpha falls from 1 toward 0, then the cover is deactivated rather than set to exactly 0.
		for (float i = 1; i > 0; i -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
		{
			tc.a = i;                     // Adjust the color 
			spriteScreenCover.color = tc;

			yield return null;
		}

		spriteScreenCover.gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides every step, shows the one at tutorialIndex if in range, then advances the index during
	/// the tutorial or resets it to 0 otherwise; e.g. index 0 in the tutorial shows step 0 and
	/// leaves the index at 1.
	/// </summary>
	public void GoToNextTutorialStep()
	{
		foreach (GameObject g in tutorialStepObjectList)
		{
			g.SetActive(false);
		}

		if (tutorialIndex < tutorialStepObjectList.Count)
		{
			tutorialStepObjectList[tutorialIndex].SetActive(true);
		}

		if (GetCurrentGameStatus() == GameManager_ZapZapMath.GameStatus.TUTORIAL)
		{
			tutorialIndex++;
		}
		else
		{
			tutorialIndex = 0;
		}
	}
}
