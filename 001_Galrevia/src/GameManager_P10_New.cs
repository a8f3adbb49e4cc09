/*
 * Runs a place-value round in which the player gathers spawned hundred, ten and one cells into a
 * score and submits it as the answer. JSON questions are read once, and GetCurrentQuestion picks
 * one by game mode, tutorial state or dummy data. Spawned cell controllers report back through
 * callbacks into CollectPoint, AddHundredCellBreakingStatus and AddCellController. These callbacks
 * update userPoints, the digit counts, the slot cells and the labels, which ResetAll clears
 * together. The Click handlers take points back out of the score and spawn them again as smaller
 * units. The submit coroutines compare the score with the answer and then move the round forward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.Collections;

public class GameManager_P10_New : GameManager_ZapZapMath
{
	public class JsonResponse_P10_New : JsonResponse
	{
		public ResponseData_P10_New data
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Holds the question list read in normal mode and, for adaptive mode, all_questions grouped by
	/// difficulty.
	/// </summary>
	public class ResponseData_P10_New : ResponseData
	{
		public List<ResponseQuestion_P10_New> questions
		{
			get;
			set;
		}

		public List<ResponseData_P10_New_Question> all_questions
		{
			get;
			set;
		}
	}

	/// <summary>
	/// The difficulty is text but must parse as an integer in adaptive mode, and GetQuestions
	/// matches it against the current level's ToString().
	/// </summary>
	public class ResponseData_P10_New_Question
	{
		public string difficulty
		{
			get;
			set;
		}

		public List<ResponseQuestion_P10_New> questions
		{
			get;
			set;
		}
	}

	/// <summary>
	/// option_type selects the unit kind spawned at the start, and option_generate is the number of
	/// units, stored as text and parsed with int.Parse.
	/// </summary>
	public class ResponseQuestion_P10_New : ResponseQuestion
	{
		public string option_type
		{
			get;
			set;
		}

		public string option_generate
		{
			get;
			set;
		}
	}

	private JsonResponse_P10_New questionData;
	private List<ResponseQuestion_P10_New> dummyQuestionList;

	/// <summary>
	/// When set, a question of hundreds spawns only one breakable hundred cell, and the rest are of
	/// the unbreakable kind.
	/// </summary>
	public bool hasUnbreakableHundredCells;

	public UILabel lblQuestion;
	public GameObject slotCellForHundred;
	public GameObject slotCellForTen;
	public GameObject slotCellForOne;
	public Transform[] scoreForHundred;
	public Transform[] scoreForTen;
	public Transform[] scoreForOne;
	public UILabel lblHundred;
	public UILabel lblTen;
	public UILabel lblOne;
	public UIButton resetButton;
	public UIButton submitButton;

	private int tutorialIndex;

	private int userPoints;
	private bool isResetting;
	/// <summary>
	/// Both fields come from the current question in InitializeQuestion and are reused by
	/// SpawnInitialUnits, so a reset respawns the same starting units.
	/// </summary>
	private P10_CellController_New.CellType unitsType;
	private int unitsToBeGeneratedInitially;
	private List<P10_CellController_New> cellControllerList;
	private List<GameObject> hundredSlotCellList;
	private List<GameObject> tenSlotCellList;
	private List<GameObject> oneSlotCellList;

	private int currentHundreds;
	private int currentTens;
	private int currentOnes;

	/// <summary>
	/// Holds one entry per hundred in the score, where true means the hundred can still break into
	/// smaller units. AddHundredCellBreakingStatus keeps the falses first and the trues last, so
	/// the last entry is true whenever any entry is.
	/// </summary>
	private List<bool> hundredCellBreakingStatusList;

	public List<GameObject> tutorialStepObjectList = new List<GameObject>();
	public AudioClip breakingAudioClip;
	public AudioClip collectedAudioClip;
	public AudioClip okButtonClickingAudioClip;
	public AudioClip resetButtonClickingAudioClip;

	public Camera inputCamera;
	public Transform bottomLine;

	protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P10_New>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Maps each difficulty to its question count. int.Parse throws on non-numeric
            // difficulty text, and Dictionary.Add throws if a difficulty appears twice.
            Dictionary<int, int> _totalQuestionsForDifficulties = new Dictionary<int, int>();

            int _totalDifField = questionData.data.all_questions.Count;
            for (int i = 0; i < _totalDifField; i++)
            {
                _totalQuestionsForDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);

            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(_totalQuestionsForDifficulties);
        }
    }

	protected override ResponseData GetQuestionResponseData()
	{
		return questionData.data;
	}

	private List<ResponseQuestion_P10_New> GetQuestions(string difficulty)
	{
		int _totalDifField = questionData.data.all_questions.Count;
		for (int i = 0; i < _totalDifField; i++)
		{
			if (questionData.data.all_questions[i].difficulty == difficulty)
			{
				return questionData.data.all_questions[i].questions;
			}
		}
		return null;
	}

	protected ResponseQuestion_P10_New GetCurrentQuestion()
	{
		// Tutorial play, and any mode that is neither normal nor adaptive without dummy data,
		// falls through to the fixed question at the end, which asks for ten ones with the answer
		// "1".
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
					int _currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
					// The adaptive manager supplies both the difficulty level and the index within
					// that difficulty's list, so the overall question index is not used here.
					List<ResponseQuestion_P10_New> _currentQuestions = GetQuestions(_currentDifficultyLevel.ToString());
                    int _currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return _currentQuestions[_currentQuestionIndex];
				}
			}
			else
			{
				return dummyQuestionList[GetCurrentQuestionIndex()];
			}
		}

		return new ResponseQuestion_P10_New()
		{
			id = "1",
			question = "1",
			answer = "1",
			difficulty = "1",
            option_type = "one",
            option_generate = "10"

        };
	}

    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }

	protected override void SetUpGame()
	{
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // The adaptive manager drives play through these events: it starts each question and
            // replays one through the reset coroutine.
            AdaptiveLearningManager.Instance.onQuestionInitialized += InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed += ResetQuestion;
        }

        resetButton.isEnabled = false;
		submitButton.isEnabled = false;

		cellControllerList = new List<P10_CellController_New>();

		hundredSlotCellList = new List<GameObject>();
		// One slot cell is created under each score anchor, with worldPositionStays false so it
		// takes on the anchor's local placement. The anchor count caps how many slots of each
		// digit can be shown.
		for (int i = 0; i < scoreForHundred.Length; i++)
		{
			GameObject _slotCell = GameObject.Instantiate(slotCellForHundred);
			_slotCell.transform.SetParent(scoreForHundred[i], false);
			hundredSlotCellList.Add(_slotCell);
		}

		tenSlotCellList = new List<GameObject>();
		for (int i = 0; i < scoreForTen.Length; i++)
		{
			GameObject _slotCell = GameObject.Instantiate(slotCellForTen);
			_slotCell.transform.SetParent(scoreForTen[i], false);
			tenSlotCellList.Add(_slotCell);
		}

		oneSlotCellList = new List<GameObject>();
		for (int i = 0; i < scoreForOne.Length; i++)
		{
			GameObject _slotCell = GameObject.Instantiate(slotCellForOne);
			_slotCell.transform.SetParent(scoreForOne[i], false);
			oneSlotCellList.Add(_slotCell);
		}
		// The lists above must exist before ResetAll runs, because it loops over them.
		ResetAll();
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
	}

	protected override void InitializeQuestion()
	{
        // The previous question's cells and score are cleared before the new question's units are
        // spawned.
        ResetAll();

		ResponseQuestion_P10_New _currentQuestion = GetCurrentQuestion();

		print("initialQuestion");
		lblQuestion.text = _currentQuestion.question;
		// int.Parse throws if option_generate is not an integer.
		unitsToBeGeneratedInitially = int.Parse(_currentQuestion.option_generate);

		print("unitsToBeGeneratedInitially : " + unitsToBeGeneratedInitially);

		string _optionType = _currentQuestion.option_type;

		print("_optionType : " + _optionType);

		switch (_optionType)
		{
			case "one":
				unitsType = P10_CellController_New.CellType.One;
				break;
			case "ten":
				unitsType = P10_CellController_New.CellType.Ten;
				break;
			case "hundred":
				unitsType = P10_CellController_New.CellType.Hundred;
				break;
			case "thousand":
				unitsType = P10_CellController_New.CellType.Thousand;
				break;
			default:
				// Not Type found, use default
				Debug.Log("Not Type found, use default");
				// Any unrecognised option_type spawns hundreds.
				unitsType = P10_CellController_New.CellType.Hundred;
				break;
		}

		print("initialQuestion");
		SpawnInitialUnits();

		resetButton.isEnabled = true;
		submitButton.isEnabled = true;

        // The adaptive manager is told the question is ready only after the units have been
        // spawned and the buttons enabled.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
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
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    protected override void RunNextQuestionAnimation()
	{
		InitializeQuestion();
	}

	protected override void GenerateDummyQuestions()
	{
		dummyQuestionList = new List<ResponseQuestion_P10_New>();

        {
            ResponseQuestion_P10_New _q = new ResponseQuestion_P10_New();
            _q.id = "1";
            _q.question = "1";
            _q.answer = "1";
            _q.difficulty = "1";
            _q.option_type = "one";
            _q.option_generate = "10";

            dummyQuestionList.Add(_q);
        }

        {
            ResponseQuestion_P10_New _q = new ResponseQuestion_P10_New();
            _q.id = "2";
            _q.question = "1";
            _q.answer = "1";
            _q.difficulty = "1";
            _q.option_type = "one";
            _q.option_generate = "10";

            dummyQuestionList.Add(_q);
        }
    }

    /// <summary>
    /// Each unit appears at a random point within radius 12 of the origin. onPointCollected is
    /// bound to the one-argument CollectPoint, so every collection resyncs the hundred breaking
    /// statuses. cellControllerList fills only through AddCellController, which is passed to Spawn
    /// and also set as onCellControllerAdded.
    /// </summary>
    private void SpawnUnit(P10_CellController_New.CellType cellType, int num)
	{
        print("SpawnUnit");

        for (int j = 0; j < num; j++)
		{
			P10_CellController_New _cellController = P10_CellController_New.Spawn(cellType,
				MathHelper.GetPointAtRandomAngleInCircle(Vector3.zero, 12f), inputCamera, bottomLine, AddCellController);
			_cellController.onPointCollected = CollectPoint;
			_cellController.onHundredCellBreakingStatusAdded = AddHundredCellBreakingStatus;
			_cellController.onCellControllerAdded = AddCellController;
		}
	}

	private void SpawnInitialUnits()
	{
		if (hasUnbreakableHundredCells)
		{
			if (unitsType == P10_CellController_New.CellType.Hundred)
			{
				SpawnUnit(P10_CellController_New.CellType.Hundred, 1);
				// With option_generate of 5, this spawns one breakable and four unbreakable
				// hundreds. A count of 1 spawns no unbreakable hundreds here, since the loop runs
				// zero times.
				SpawnUnit(P10_CellController_New.CellType.Hundred_Unbreakable, unitsToBeGeneratedInitially - 1);
			}
			else
			{
				SpawnUnit(unitsType, unitsToBeGeneratedInitially);
			}
		}
		else
		{
			SpawnUnit(unitsType, unitsToBeGeneratedInitially);
		}
	}

	public void CollectPoint(int pointCollected)
	{
		CollectPoint(pointCollected, true);
	}

	/// <summary>
	/// userPoints is split into hundreds, tens and ones by reading _intCollection as its digits in
	/// order, so 347 gives 3, 4 and 7. The slot cells and labels are then redrawn from those
	/// counts.
	/// </summary>
	public void CollectPoint(int pointCollected, bool checkHundredCellBreakingStatus)
	{
		userPoints += pointCollected;
		print("userPoints : " + userPoints);

		int[] _intCollection = MathHelper.IntToIntArray(userPoints);

		currentHundreds = 0;
		currentTens = 0;
		currentOnes = 0;
		if (userPoints < 10)
		{
			//	0-9
			currentOnes = _intCollection[0];
		}
		else if (userPoints >= 10 && userPoints < 100)
		{
			//	10-90
			currentTens = _intCollection[0];
			currentOnes = _intCollection[1];
		}
		else if (userPoints >= 100 && userPoints < 1000)
		{
			//	100-900
			currentHundreds = _intCollection[0];
			currentTens = _intCollection[1];
			currentOnes = _intCollection[2];
		}
		else if (userPoints >= 1000)
		{
			//	1000+
			currentHundreds = 10;
			currentTens = _intCollection[2];
			currentOnes = _intCollection[3];
		}
		Debug.Log("Hund : " + currentHundreds + " Ten : " + currentTens + " One : " + currentOnes);
		PlayCollectedAudioClip();

		if (checkHundredCellBreakingStatus)
		{
			// Resizes the status list to match the hundreds count. Shrinking removes from the end,
			// so breakable hundreds go first, and growing adds breakable entries.
			if (hundredCellBreakingStatusList.Count != currentHundreds)
			{
				while (hundredCellBreakingStatusList.Count > currentHundreds)
				{
					hundredCellBreakingStatusList.RemoveAt(hundredCellBreakingStatusList.Count - 1);
				}
				while (hundredCellBreakingStatusList.Count < currentHundreds)
				{
					AddHundredCellBreakingStatus(true);
				}
			}
		}

		for (int i = 0; i < hundredSlotCellList.Count; i++)
		{
			hundredSlotCellList[i].SetActive(i < currentHundreds);
		}
		for (int i = 0; i < tenSlotCellList.Count; i++)
		{
			tenSlotCellList[i].SetActive(i < currentTens);
		}
		for (int i = 0; i < oneSlotCellList.Count; i++)
		{
			oneSlotCellList[i].SetActive(i < currentOnes);
		}

		if (userPoints < 1000)
		{
			lblHundred.text = currentHundreds.ToString();
			lblTen.text = currentTens.ToString();
			lblOne.text = currentOnes.ToString();
		}
		else if (userPoints >= 1000)
		{
			lblHundred.text = "10";
			lblTen.text = "0";
			lblOne.text = "0";
		}
	}

	/// <summary>
	/// After appending, the list is rebuilt as all falses followed by all trues. For example,
	/// [true, false] plus true becomes [false, true, true], so the last entry reports whether any
	/// breakable hundred remains.
	/// </summary>
	public void AddHundredCellBreakingStatus(bool breakingStatus)
	{
		hundredCellBreakingStatusList.Add(breakingStatus);
		int totalTrues = 0;
		int totalFalses = 0;
		for (int i = 0; i < hundredCellBreakingStatusList.Count; i++)
		{
			if (hundredCellBreakingStatusList[i])
			{
				totalTrues++;
			}
			else
			{
				totalFalses++;
			}
		}
		hundredCellBreakingStatusList = new List<bool>();
		for (int i = 0; i < totalFalses; i++)
		{
			hundredCellBreakingStatusList.Add(false);
		}
		for (int i = 0; i < totalTrues; i++)
		{
			hundredCellBreakingStatusList.Add(true);
		}
	}

	public void AddCellController(P10_CellController_New cellController)
	{
		cellControllerList.Add(cellController);
	}

	public void ClickToRemoveHundreds()
	{
		// The last status decides the kind of cell spawned, and an empty list counts as breakable.
		// With statuses [false, true] and 200 points, true is read and the score drops to 100. The
		// list is then trimmed to [false], and a breakable Hundred is spawned.
		if (userPoints >= 100)
		{
			bool isBreakable = false;
			if (hundredCellBreakingStatusList.Count > 0)
			{
				int index = hundredCellBreakingStatusList.Count - 1;
				isBreakable = hundredCellBreakingStatusList[index];
			}
			else
			{
				isBreakable = true;
			}

			CollectPoint(-100);

			if (isBreakable)
			{
				SpawnUnit(P10_CellController_New.CellType.Hundred, 1);
			}
			else
			{
				SpawnUnit(P10_CellController_New.CellType.Hundred_Unbreakable, 1);
			}
		}
	}

	private bool HasBreakableHundredCells()
	{
		if (hundredCellBreakingStatusList.Count > 0)
		{
			for (int i = 0; i < hundredCellBreakingStatusList.Count; i++)
			{
				if (hundredCellBreakingStatusList[i])
				{
					return true;
				}
			}
		}
		return false;
	}

	private bool IsAbleToRemoveTens()
	{
		// A ten can come from the tens digit or from breaking a breakable hundred. With 100 points
		// held only as an unbreakable hundred, no ten can be removed.
		if (currentTens > 0)
		{
			return true;
		}
		if (HasBreakableHundredCells())
		{
			return true;
		}
		return false;
	}

	public void ClickToRemoveTens()
	{
		// Taking a ten from 100 points with a breakable hundred leaves 90, and the resync in
		// CollectPoint then empties the status list.
		if (userPoints >= 10 && IsAbleToRemoveTens())
		{
			CollectPoint(-10);
			SpawnUnit(P10_CellController_New.CellType.Ten, 1);
		}
	}

	/// <summary>
	/// Ones can be taken from the ones digit, by breaking a ten or by breaking a breakable hundred.
	/// </summary>
	private bool IsAbleToRemoveOnes()
	{
		if (currentOnes > 0)
		{
			return true;
		}
		if (currentTens > 0)
		{
			return true;
		}
		if (HasBreakableHundredCells())
		{
			return true;
		}
		return false;
	}

	public void ClickToRemoveOnes()
	{
		if (userPoints >= 1 && IsAbleToRemoveOnes())
		{
			CollectPoint(-1);
			SpawnUnit(P10_CellController_New.CellType.One, 1);
		}
	}

	public void ClickToSubmit()
	{
		SoundManager_ZapZapMath.Instance.PlaySoundEffect(okButtonClickingAudioClip, 1.0f);

		// The buttons stay disabled until the next InitializeQuestion or reset turns them back on,
		// which blocks a second submit meanwhile.
		resetButton.isEnabled = false;
		submitButton.isEnabled = false;
		if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
		{
			StartCoroutine(RunAnimationOfSubmittingAnswer());
		}
		else
		{
			StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
		}
	}

	public void ClickToReset()
	{
		// isResetting stops repeated clicks from starting overlapping reset coroutines.
		if (isResetting == false)
		{
			SoundManager_ZapZapMath.Instance.PlaySoundEffect(resetButtonClickingAudioClip, 1.0f);
			ResetQuestion();
		}
	}

	private IEnumerator RunAnimationOfInitializingQuestion()
	{
		yield return null;
	}

	private IEnumerator RunAnimationOfSubmittingAnswer()
	{
		// The score is captured as text before ResetAll zeroes it further down. The answer is
		// compared as text, so an answer of "0347" would not match 347 points.
		string _userPointsInString = userPoints.ToString();

		bool isAnswerCorrect = false;

		JsonAnswer userAnswer = new JsonAnswer();

		ResponseQuestion_P10_New _currentQuestion = GetCurrentQuestion();

		if (_userPointsInString == _currentQuestion.answer)
		{
			isAnswerCorrect = true;
		}

		if (isAnswerCorrect)
		{
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
			IncreaseUserCorrectCount();
			userAnswer.correct = "1";

            ShowCorrect();
        }
		else
		{
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
			userAnswer.correct = "0";

            ShowWrong();
        }

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Adaptive mode waits for the feedback controller's animation to finish instead of a
            // fixed delay.
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

		ResetAll();
        UpdateCurrentQuestionInProgressBar(isAnswerCorrect);

        userAnswer.question_id = _currentQuestion.id;
		userAnswer.answer = _userPointsInString;
		AddUserAnswerIntoList(userAnswer);

        // Only normal mode advances from here. In adaptive mode the next question arrives through
        // the onQuestionInitialized handler that SetUpGame subscribed.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());

            yield return new WaitForSeconds(0.2f);
            if (isAnswerCorrect == false)
            {
                // In accuracy mode a wrong answer resets the correct count and ends the game; other
                // game types go on to the next question.
                if (gameTypeID == GameSetting.GameTypeID.ACCURACY)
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
                NextQuestion();
            }
        }
    }

	private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
	{
		// The answer is checked before the first yield, while the score still holds the submitted
		// value.
		bool isAnswerCorrect = userPoints.ToString() == GetCurrentQuestion().answer;
		yield return null;

		if (isAnswerCorrect)
		{
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
			yield return new WaitForSeconds(1.0f);

			ShowCorrect();

			yield return new WaitForSeconds(1.5f);

			// This increment, together with the one inside GoToNextTutorialStep, moves past the
			// step just shown: from index 1, step 2 is shown and the index ends at 3.
			tutorialIndex++;

			GoToNextTutorialStep();
		}
		else
		{
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
			yield return new WaitForSeconds(0.5f);

			ShowWrong();

			yield return new WaitForSeconds(1.5f);

			GoToNextTutorialStep();
			// GoToNextTutorialStep shows step k and raises the index to k+1, and this decrement
			// brings it back to k, so the retry shows the same step again.
			tutorialIndex--;

			RunNextQuestionAnimation();
		}
	}

	private void ResetQuestion()
	{
		StartCoroutine(RunAnimationOfResetting());
	}

	/// <summary>
	/// The 0.1 second pause separates clearing the old cells from spawning new ones, and the 1
	/// second pause keeps the buttons disabled while the new units settle.
	/// </summary>
	private IEnumerator RunAnimationOfResetting()
	{
		isResetting = true;
		resetButton.isEnabled = false;
		submitButton.isEnabled = false;

		ResetAll();

		yield return new WaitForSeconds(0.1f);

		SpawnInitialUnits();

		yield return new WaitForSeconds(1.0f);

		isResetting = false;
		resetButton.isEnabled = true;
		submitButton.isEnabled = true;
	}

	/// <summary>
	/// Each tracked cell's GameObject is handed to the pooling system. The score, the slots and the
	/// breaking statuses all return to zero or empty, so no status entries outlive their hundreds.
	/// </summary>
	private void ResetAll()
	{
		if (cellControllerList.Count > 0)
		{
			for (int i = 0; i < cellControllerList.Count; i++)
			{
				P10_CellController_New _cellController = cellControllerList[i];
				PoolingSystem.Instance.Destroy(_cellController.gameObject);
			}
		}
		cellControllerList = new List<P10_CellController_New>();

		userPoints = 0;
		currentHundreds = 0;
		currentTens = 0;
		currentOnes = 0;

		lblHundred.text = "0";
		lblTen.text = "0";
		lblOne.text = "0";

		for (int i = 0; i < hundredSlotCellList.Count; i++)
		{
			hundredSlotCellList[i].SetActive(false);
		}
		for (int i = 0; i < tenSlotCellList.Count; i++)
		{
			tenSlotCellList[i].SetActive(false);
		}
		for (int i = 0; i < oneSlotCellList.Count; i++)
		{
			oneSlotCellList[i].SetActive(false);
		}

		hundredCellBreakingStatusList = new List<bool>();
	}

	public void GoToNextTutorialStep()
	{
		foreach (GameObject _tutorialStepObject in tutorialStepObjectList)
		{
			_tutorialStepObject.SetActive(false);
		}
		// Past the last step the tutorial hands off to StartGame. The index then goes up while the
		// tutorial continues, or back to 0 once play has begun.
		if (tutorialIndex < tutorialStepObjectList.Count)
		{
			tutorialStepObjectList[tutorialIndex].SetActive(true);
		}
		else
		{
			StartGame();
		}

		if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
		{
			tutorialIndex++;
		}
		else
		{
			tutorialIndex = 0;
		}
	}

	public void PlayBreakingAudioClip()
	{
		SoundManager_ZapZapMath.Instance.PlaySoundEffect(breakingAudioClip, 1.0f);
	}

	public void PlayCollectedAudioClip()
	{
		SoundManager_ZapZapMath.Instance.PlaySoundEffect(collectedAudioClip, 1.0f);
	}
}
