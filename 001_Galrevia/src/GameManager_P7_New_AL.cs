/*
 * Runs a comparison mini-game in which the player picks one of three gears (=, <, >) to compare a
 * left and a right expression, and the robot rides a platform to the matching chest, which holds a
 * diamond for a right answer and a bomb for a wrong one. Question data is parsed from JSON into
 * the nested response classes at the bottom. Normal mode reads a flat list by question index, and
 * adaptive mode reads a difficulty group at an index from AdaptiveLearningManager. Each round runs
 * MoveCharacterIn, then InitializeQuestion as the walk callback, then the gear pick, a chain of
 * movement callbacks, SubmitAnswer, the submit coroutine and the next-question transition.
 * selectedGear, selectedChest and selectedGearTypeSymbol carry one round's choice across these
 * steps and are cleared when the next question is set up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class GameManager_P7_New_AL : GameManager_ZapZapMath
{
	/// <summary>
	/// Sets how InitializeQuestion builds the two sides: NORMAL joins the text parts into one
	/// label, and FRACTION splits "a/b" parts into numerators and denominators.
	/// </summary>
	public enum P7_GameMode
	{
		NORMAL,
		FRACTION
	}

	/// <summary>
	/// Also used as the signal tween duration in ShowSignal, so the signal lasts exactly as long as
	/// the walk onto the platform.
	/// </summary>
	[SerializeField]
	private float durationForCharacterMovingToPlatformOne = 2.0f;

	/// <summary>
	/// Walk time from the platform to the chest point picked in CallCharacterToMoveOut.
	/// </summary>
	[SerializeField]
	private float durationForCharacterMovingToPlatformTwo = 2.0f;

	private JsonResponse_P7_New questionData;

	/// <summary>
	/// Filled by GenerateDummyQuestions and read by GetCurrentQuestion only when useDummyData is
	/// true.
	/// </summary>
	private List<ResponseQuestion_P7_New> dummyQuestionList;

	[SerializeField]
	private P7_GameMode selectedGameMode;

	/// <summary>
	/// When false, all countdown timer calls are skipped and OnCountdownTimerExpired is never
	/// wired.
	/// </summary>
	[SerializeField]
	private bool hasTimeLimitForAnsweringQuestion;

	[SerializeField]
	private float timeLimitForAnsweringQuestion;

	[SerializeField]
	private P7_Robot mainCharacter;

	[SerializeField]
	private P7_MovingPlatform movingPlatform;

	[SerializeField]
	private UIGrid gearGrid;

	[SerializeField]
	private P7_Gear_AL[] gears;

	[SerializeField]
	private P7_Chest_AL chestForEqualTo;

	[SerializeField]
	private P7_Chest_AL chestForLessThan;

	[SerializeField]
	private P7_Chest_AL chestForMoreThan;

	[SerializeField]
	private Transform answerSlotTransform;

	[SerializeField]
	private P7_Question leftQuestion;

	[SerializeField]
	private P7_Question rightQuestion;

	[SerializeField]
	private TweenAlpha signalTween;

	[SerializeField]
	private GameObject diamondObject;

	[SerializeField]
	private ParticleSystem diamondParticle;

	[SerializeField]
	private GameObject bombObject;

	[SerializeField]
	private ParticleSystem bombParticle;

	[SerializeField]
	private GameObject blackCoverSpriteObject;

	[SerializeField]
	private AudioClip pickUpGearAudioClip;

	[SerializeField]
	private AudioClip spinningGearAudioClip;

	[SerializeField]
	private AudioClip diamondFoundAudioClip;

	[SerializeField]
	private AudioClip bombExplosionAudioClip;

	[SerializeField]
	private RadialCountdownTimer countdownTimer;

	[SerializeField]
	private TweenAlpha countdownTimerTweenAlpha;

	private P7_Gear_AL selectedGear;

	private P7_Chest_AL selectedChest;

	/// <summary>
	/// Holds "=", "&lt;" or "&gt;" from SetSelectedGear and is compared as a string with the
	/// question's answer. It stays empty when no gear was chosen, for example when the timer runs
	/// out.
	/// </summary>
	private string selectedGearTypeSymbol = string.Empty;

	//hint
	public Animator gearsanim;
	public CorrectAnswerDisplay correctAnsDisplay;
	public P7_Question questionleft;
	public P7_Question questionright;
	public P7_Question showcorrectleft;
	public P7_Question showcorrectright;
	public UILabel showcorrectsymbol;
	public GameObject hand;
	/// <summary>
	/// Seconds counted by Update while handbool is true, and reset to 0 each time the hint hand is
	/// shown or hidden.
	/// </summary>
	public float handtimer;
	public bool handbool;

	/// <summary>
	/// Set only when the timer expires, and used to skip the lose animation for an answer that was
	/// auto-submitted.
	/// </summary>
	private bool isTimerExpired = false;

	private bool isfirstquestion;

	/// <summary>
	/// Index into tutorialStepObjectList. GoToNextTutorialStep advances it during the tutorial and
	/// sets it back to 0 afterwards.
	/// </summary>
	private int tutorialIndex = 0;
	public List<GameObject> tutorialStepObjectList = new List<GameObject>();

	/// <summary>
	/// Parses the response. In adaptive mode it also registers the data with the manager when
	/// online and builds a map from difficulty to question count. For example, groups "1" with 5
	/// questions and "2" with 3 give {1:5, 2:3}. int.Parse throws on a non-numeric difficulty, and
	/// Dictionary.Add throws on a repeated difficulty.
	/// </summary>
	protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P7_New>(jsonString);

		if(GameSetting.IsAdaptiveLearningMode())
		{
			if(AdaptiveLearningManager.Instance.GetIsOnline())
				AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);

			Dictionary<int, int> totalQuestionPerDifficultyList = new Dictionary<int, int>();
			for(int i = 0, count = questionData.data.all_questions.Count; i < count; ++i)
			{
				totalQuestionPerDifficultyList.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
			}
			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionPerDifficultyList);
		}
	}

	//to get questions of a difficulty
	private List<ResponseQuestion_P7_New> GetQuestions(string difficulty)
	{
		for(int i = 0, count = questionData.data.all_questions.Count; i < count; ++i)
		{
			if(questionData.data.all_questions[i].difficulty == difficulty)
				 return questionData.data.all_questions[i].questions;
		}

		return null;
	}

	//Make sure to assign questionData object with proper response object
	protected override ResponseData GetQuestionResponseData()
	{
		return questionData.data;
	}

	//Get Data
	protected ResponseQuestion_P7_New GetCurrentQuestion()
	{
		if(GetCurrentGameStatus() != GameStatus.TUTORIAL)
		{
			if(useDummyData == false)
			{
				if(GameSetting.IsNormalGameMode())
				{
					return questionData.data.questions[GetCurrentQuestionIndex()];
				}
				else if(GameSetting.IsAdaptiveLearningMode())
				{
					int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
					List<ResponseQuestion_P7_New> difficultyQuestionList = GetQuestions(difficulty.ToString());

					int initialIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
					return difficultyQuestionList[initialIndex];
				}
			}
			else
			{
				return dummyQuestionList[GetCurrentQuestionIndex()];
			}
		}
		return new ResponseQuestion_P7_New();
	}

	//Step 2
	protected override void OnStart()
	{
		// The hint hand stays hidden until Update or the initializing coroutine changes it.
		hand.SetActive (false);
		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

		SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
	}

	/// <summary>
	/// Hooked to both adaptive callbacks in SetUpGame. It sets up a question in place when
	/// isfirstquestion is true and otherwise plays the full transition, which ends in
	/// InitializeQuestion anyway.
	/// </summary>
	private void firstquestion()
	{
		if(isfirstquestion)
		{
			InitializeQuestion();
		}
		else
			RunNextQuestionAnimation();
		
	}
	//Step 5
	protected override void SetUpGame()
	{
		// Each gear gets its manager reference before dragging is turned off. Dragging stays off
		// until RunAnimationOfInitializingQuestion enables it.
		for(int i = 0; i < gears.Length; ++i)
		{
			gears[i].SetUp(this);
		}
		DisableAllGears();

		chestForEqualTo.SetUp(this);
		chestForLessThan.SetUp(this);
		chestForMoreThan.SetUp(this);

		if(hasTimeLimitForAnsweringQuestion)
		{
			// The expiry callback is assigned before the timer is set up with the time limit.
			countdownTimer.onTimerExpired = OnCountdownTimerExpired;
			countdownTimer.SetUp(timeLimitForAnsweringQuestion);
		}

		if(GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.onQuestionInitialized = firstquestion;
			AdaptiveLearningManager.Instance.onQuestionReplayed = firstquestion;
		}
	}

	//Step 3
	protected override void OnJsonDataDeserialized()
	{
	}

	//Step 8
	protected override void OnGameStarted()
	{
		// Starts the first round, because MoveCharacterIn passes InitializeQuestion as the
		// walk-complete callback.
		MoveCharacterIn();
	}

	//Step 15
	protected override void OnGameEnded()
	{
	}

	//Step 9.3 / Step 16
	protected override void InitializeQuestion()
	{

		Debug.Log("InitializeQuestion");

		// Clears the previous round's choice so that a new submission cannot reuse an old gear,
		// chest or symbol.
		selectedGearTypeSymbol = string.Empty;

		//Reset values
		selectedGear = null;
		selectedChest = null;
		isTimerExpired = false;

		//Reset character
		mainCharacter.PlayIdle();

		//Get current question
		ResponseQuestion_P7_New currentQuestion = GetCurrentQuestion();

		if(selectedGameMode == P7_GameMode.NORMAL)
		{
			string leftQuestionText = string.Empty;
            
			// The literal "NULL" in the third part marks a side without a second operand. For
			// example, "3", "+", "4" becomes "3 + 4", while with "NULL" the first two parts are
			// joined with no spaces.
			if(currentQuestion.left_question_3 != "NULL")
			{
				leftQuestionText = currentQuestion.left_question_1 + " " + currentQuestion.left_question_2 + " " + currentQuestion.left_question_3;
			}
			else
			{
				leftQuestionText = currentQuestion.left_question_1 + currentQuestion.left_question_2;
			}

			string rightQuestionText = string.Empty;
			if(currentQuestion.right_question_3 != "NULL")
			{
				rightQuestionText = currentQuestion.right_question_1 + " " + currentQuestion.right_question_2 + " " + currentQuestion.right_question_3;
			}
			else
			{
				rightQuestionText = currentQuestion.right_question_1 + currentQuestion.right_question_2;
			}

			// The same text goes to three labels: the play area, the hint copy and the
			// correct-answer panel shown after a wrong answer.
			leftQuestion.ShowQuestion(leftQuestionText);
			questionleft.ShowQuestion(leftQuestionText);
			showcorrectleft.ShowQuestion(leftQuestionText);
			rightQuestion.ShowQuestion(rightQuestionText);
			questionright.ShowQuestion(rightQuestionText);
			showcorrectright.ShowQuestion(rightQuestionText);
		}
		else if(selectedGameMode == P7_GameMode.FRACTION && currentQuestion.left_question_1 != null)
		{
			string[] leftMainSplit = currentQuestion.left_question_1.Split(new char[] { '/' });
			string leftMainNumerator = leftMainSplit[0];
			string leftMainDenominator = leftMainSplit[1];
            
			string[] rightMainSplit = currentQuestion.right_question_1.Split(new char[] { '/' });
			string rightMainNumerator = rightMainSplit[0];
			string rightMainDenominator = rightMainSplit[1];

			string leftSubNumerator = string.Empty;
			string leftSubDenominator = string.Empty;
			string leftSubAdditionOperatorSymbol = string.Empty;
			string rightSubNumerator = string.Empty;
			string rightSubDenominator = string.Empty;
			string rightSubAdditionOperatorSymbol = string.Empty;

			// A non-empty second part is treated as the operator, and the third part as the added
			// fraction. For example, "1/2", "+", "1/4" fills both the main and the sub slots.
			if(currentQuestion.left_question_2 != string.Empty)
			{
				leftSubAdditionOperatorSymbol = currentQuestion.left_question_2;
                
				string[] leftSubSplit = currentQuestion.left_question_3.Split(new char[] { '/' });
				leftSubNumerator = leftSubSplit[0];
				leftSubDenominator = leftSubSplit[1];
			}

			if(currentQuestion.right_question_2 != string.Empty)
			{
				rightSubAdditionOperatorSymbol = currentQuestion.right_question_2;
                
				string[] rightSubSplit = currentQuestion.right_question_3.Split(new char[] { '/' });
				rightSubNumerator = rightSubSplit[0];
				rightSubDenominator = rightSubSplit[1];
			}

			leftQuestion.ShowQuestion(leftMainNumerator, leftSubNumerator, leftMainDenominator, leftSubDenominator, leftSubAdditionOperatorSymbol);
			rightQuestion.ShowQuestion(rightMainNumerator, rightSubNumerator, rightMainDenominator, rightSubDenominator, rightSubAdditionOperatorSymbol);
			questionleft.ShowQuestion(leftMainNumerator, leftSubNumerator, leftMainDenominator, leftSubDenominator, leftSubAdditionOperatorSymbol);
			questionright.ShowQuestion(rightMainNumerator, rightSubNumerator, rightMainDenominator, rightSubDenominator, rightSubAdditionOperatorSymbol);
			showcorrectleft.ShowQuestion(leftMainNumerator, leftSubNumerator, leftMainDenominator, leftSubDenominator, leftSubAdditionOperatorSymbol);
			showcorrectright.ShowQuestion(rightMainNumerator, rightSubNumerator, rightMainDenominator, rightSubDenominator, rightSubAdditionOperatorSymbol);
		}

		if(GameSetting.IsAdaptiveLearningMode())
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();

		// Gears become draggable only after this coroutine's 0.8 s delay.
		StartCoroutine(RunAnimationOfInitializingQuestion());
	}

	//Step 9.2
	protected override void ProceedToGameTutorial()
	{
		// The walk-in callback sets up a question while the first tutorial step object is shown.
		MoveCharacterIn();

		GoToNextTutorialStep();
	}

	//Step 13
	protected override void ProceedToPlayingGame()
	{
		StartGame();
	}

	//Step 15
	protected override void OnAnswerSubmitted()
	{
	}

	//Step 12
	protected override void RunSubmittingAnswer()
	{
		StartCoroutine(RunAnimationOfSubmittingAnswer());
	}

	//Step 5.1 [TUTORIAL]
	protected override void RunSubmittingAnswerForTutorial()
	{
		StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
	}

	//Step 16.2
	protected override void RunNextQuestionAnimation()
	{
		StartCoroutine(RunAnimationOfShowingNextQuestion());
	}

	//Step 1
	protected override void GenerateDummyQuestions()
	{
		dummyQuestionList = new List<ResponseQuestion_P7_New>();

		ResponseQuestion_P7_New q1 = new ResponseQuestion_P7_New();
		q1.id = "1";
		q1.question = "1";
		q1.answer = "1";
		q1.difficulty = "1";
		dummyQuestionList.Add(q1);

		ResponseQuestion_P7_New q2 = new ResponseQuestion_P7_New();
		q2.id = "2";
		q2.question = "1";
		q2.answer = "1";
		q2.difficulty = "1";
		dummyQuestionList.Add(q2);
	}

	/// <summary>
	/// Shows the hint hand after a stretch of inactivity: 5 s when the adaptive difficulty level is
	/// 1, otherwise 10 s. At level 2, for example, the timer passes 5 with neither branch true and
	/// shows the hand at 10. The hand then stays visible until a new question or a platform move
	/// hides it.
	/// </summary>
	void Update()
	{
		if (handbool)
		{
			handtimer += Time.deltaTime;
			if (handtimer>=5 && AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
			{
				handtimer = 0;
				hand.SetActive (true);
			}
			else if (handtimer>=10)
			{
				handtimer = 0;
				hand.SetActive (true);
			}
		}

	}



	/// <summary>
	/// Re-enables gears, restarts the hint countdown with the hand hidden, and starts the answer
	/// timer.
	/// </summary>
	private IEnumerator RunAnimationOfInitializingQuestion()
	{
		yield return new WaitForSeconds(0.8f);
		EnableAllGears();
handtimer = 0;
handbool = true;
	hand.SetActive (false);

		if(hasTimeLimitForAnsweringQuestion)
		{
			countdownTimer.StartTimer();
		}

		if(GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}

	}

	/// <summary>
	/// Decides correctness by plain string equality of the gear symbol with the answer (a LESS_THAN
	/// gear gives "&lt;", which matches an answer of "&lt;"), then opens the chest that matches the
	/// gear. With no gear, as after a timeout, no chest opens and the chest wait is skipped.
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswer()
	{
		bool isAnswerCorrect = false;
		JsonAnswer userAnswer = new JsonAnswer();
		ResponseQuestion_P7_New _currentQuestion = GetCurrentQuestion();

		handbool = false;
		handtimer = 0;

		if(selectedGearTypeSymbol == _currentQuestion.answer)
		{
			isAnswerCorrect = true;
		}

		if(selectedGear != null)
		{
			switch(selectedGear.GetSelectedGearType())
			{
				case P7_Gear_AL.GearType.EQUAL_TO: selectedChest = chestForEqualTo;
					break;
				case P7_Gear_AL.GearType.LESS_THAN: selectedChest = chestForLessThan;
					break;
				case P7_Gear_AL.GearType.MORE_THAN: selectedChest = chestForMoreThan;
					break;
			}
		}

		if(selectedChest != null)
		{
			if(isAnswerCorrect)
			{
				selectedChest.OpenChest(diamondObject, diamondParticle, P7_Chest_AL.ChestContentType.DIAMOND);
			}
			else
			{
				selectedChest.OpenChest(bombObject, bombParticle, P7_Chest_AL.ChestContentType.BOMB);
			}
		}

		mainCharacter.DisableTapping();
		if(selectedChest != null)
		{
			// Polls every frame until the chest's reveal sequence sets its completion flag, so the
			// outcome animations start only after the diamond or bomb has been shown.
			do
			{
				yield return null;
			}
			while(selectedChest.GetIsProcessComplete() == false);
		}

		//check if win or lose
		if(isAnswerCorrect)
		{
			mainCharacter.PlayWin();
		}
		else if(isTimerExpired == false)
		{
			mainCharacter.PlayLose();
		}

		yield return new WaitForSeconds(0.2f);

		if(isAnswerCorrect)
		{
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
			IncreaseUserCorrectCount();

			userAnswer.correct = "1";
			ShowCorrect();

		}
		else
		{
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
			userAnswer.correct = "0";
			ShowWrong();
			// A wrong answer shows the correct symbol on a panel that slides in from x=2000 to 0,
			// holds for 2 s plus 0.25 s, then slides out to -2000 and is hidden. This adds about
			// 3.7 s plus twice the tween duration.
			showcorrectsymbol.text = _currentQuestion.answer;

			yield return new WaitForSeconds(1.45f);

			correctAnsDisplay.panel.gameObject.SetActive(true);

			correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
			correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();


			yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

			yield return new WaitForSeconds(2f);

			correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
			correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();


			yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
			correctAnsDisplay.panel.gameObject.SetActive(false);
		}

		userAnswer.question_id = _currentQuestion.id;
		// Records the chosen symbol, which is empty when no gear was picked.
		userAnswer.answer = selectedGearTypeSymbol;

		AddUserAnswerIntoList(userAnswer);
		yield return new WaitForSeconds(0.5f);

		// Normal mode waits a fixed 1.5 s, while adaptive mode waits until the feedback controller
		// finishes animating.
		if(GameSetting.IsNormalGameMode())
		{
			yield return new WaitForSeconds(1.5f);
		}
		else if(GameSetting.IsAdaptiveLearningMode())
		{
			do
			{
				yield return null;
			}
			while(AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
		}

		UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

		// Only normal mode calls UpdateUserScore and then ends the game or moves on from here. In
		// adaptive mode the coroutine ends after the progress bar update.
		if(GameSetting.IsNormalGameMode())
		{
			yield return StartCoroutine(UpdateUserScore());
			// In accuracy mode one wrong answer ends the game and clears the correct count.
			if(isAnswerCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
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

	//Step [TUTORIAL]
	private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
	{
		bool isAnswerCorrect = false;

		yield return null;

		if(isAnswerCorrect)
		{
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);

			yield return new WaitForSeconds(1.0f);
			ShowCorrect();
			yield return new WaitForSeconds(1.5f);
			tutorialIndex++;
			GoToNextTutorialStep();
		}
		else
		{
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);

			yield return new WaitForSeconds(0.5f);
			ShowWrong();
			yield return new WaitForSeconds(1.5f);
			GoToNextTutorialStep();
			tutorialIndex--;
			RunNextQuestionAnimation();
		}
	}

	/// <summary>
	/// A black cover grows to 1.5 scale over 0.5 s to hide the reset of the character, platform,
	/// chest, gear, signal, labels and timer. It then shrinks to zero and is hidden, and
	/// MoveCharacterIn begins the next round.
	/// </summary>
	private IEnumerator RunAnimationOfShowingNextQuestion()
	{
		Debug.Log("fgfg");
		Debug.Log("adad");

		diamondParticle.gameObject.SetActive(false);
		bombParticle.gameObject.SetActive(false);
		blackCoverSpriteObject.SetActive(true);
		TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1.5f, 1.5f, 1.0f));
		yield return new WaitForSeconds(0.6f);
		mainCharacter.MoveToStartingPoint();
		movingPlatform.MoveToStartingPoint();
		diamondObject.SetActive(false);
		bombObject.SetActive(false);
		if(selectedChest != null)
		{
			selectedChest.Reset();
		}
		if(selectedGear != null)
		{
			selectedGear.Reset();
		}
		gearGrid.repositionNow = true;
		signalTween.value = 0;

		leftQuestion.Clear();
		rightQuestion.Clear();

		if(hasTimeLimitForAnsweringQuestion)
		{
			countdownTimer.ResetTimer();
			if(countdownTimerTweenAlpha != null)
			{
				// Playing forward, then disabling and rewinding, leaves the timer fade at its
				// start state so the next MoveCharacterIn can fade it in again.
				countdownTimerTweenAlpha.PlayForward();
				countdownTimerTweenAlpha.enabled = false;
				countdownTimerTweenAlpha.ResetToBeginning();
			}
		}

		yield return new WaitForSeconds(0.4f);
		TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(0.0f, 0.0f, 1.0f));
		yield return new WaitForSeconds(0.5f);
		blackCoverSpriteObject.SetActive(false);

		MoveCharacterIn();
	}

	/// <summary>
	/// Hides every step object and then shows the step at tutorialIndex, or calls StartGame once
	/// the index is past the end. With three steps, indexes 0, 1 and 2 show steps, and index 3
	/// starts the game. The index is then advanced if the status is still tutorial and set to 0
	/// otherwise.
	/// </summary>
	public void GoToNextTutorialStep()
	{
		foreach(GameObject tutorialStepObject in tutorialStepObjectList)
		{
			tutorialStepObject.SetActive(false);
		}

		//if current tutorial index exceeds the list size, start game
		if(tutorialIndex < tutorialStepObjectList.Count)
		{
			tutorialStepObjectList[tutorialIndex].SetActive(true);
		}
		else
		{
			StartGame();
		}

		if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
		{
			tutorialIndex++;
		}
		else
		{
			tutorialIndex = 0;
		}
	}

	//check if the target gear is the current one placed in the slot of the machine
	public bool IsGearInsideAnswerSlot(P7_Gear_AL targetGear)
	{
		if(answerSlotTransform.childCount > 0)
		{
			Transform childObjectTransform = answerSlotTransform.GetChild(0);
			P7_Gear_AL containedGear = childObjectTransform.GetComponent<P7_Gear_AL>();

			if(containedGear == targetGear)
			{
				return true;
			}
		}

		return false;
	}

	//set selected gear
	public void SetSelectedGear(P7_Gear_AL selectedGear)
	{
		this.selectedGear = selectedGear;
		switch(selectedGear.GetSelectedGearType())
		{
			case P7_Gear_AL.GearType.EQUAL_TO: selectedGearTypeSymbol = "=";
				break;
			case P7_Gear_AL.GearType.LESS_THAN: selectedGearTypeSymbol = "<";
				break;
			case P7_Gear_AL.GearType.MORE_THAN: selectedGearTypeSymbol = ">";
				break;
		}
	}

	//enable all gears for dragging
	public void EnableAllGears()
	{
		for(int i = 0; i < gears.Length; ++i)
		{
			gears[i].EnableDragging();
		}
	}

	//disable all gears for dragging
	public void DisableAllGears()
	{
		for(int i = 0; i < gears.Length; ++i)
		{
			gears[i].DisableDragging();
		}
	}

	//stop countdown timer
	public void StopCountdownTimer()
	{
		if(hasTimeLimitForAnsweringQuestion)
		{
			countdownTimer.StopTimer();
			if(countdownTimerTweenAlpha != null)
			{
				countdownTimerTweenAlpha.PlayReverse();
			}
		}
	}

	//play the signal tween
	public void ShowSignal()
	{
		signalTween.duration = durationForCharacterMovingToPlatformOne;
		signalTween.ResetToBeginning();
		signalTween.PlayForward();
	}

	//move main character
	public void MoveCharacterIn()
	{
		//countdown timer
		if(countdownTimer != null)
		{
			// Rotation of the countdown timer is reset to identity before it fades in again.
			countdownTimer.transform.rotation = Quaternion.identity;
		}
		if(countdownTimerTweenAlpha != null)
		{
			countdownTimerTweenAlpha.PlayForward();
		}

		mainCharacter.StopAnimation();
		// Walks to point 0 in 2 s and then calls InitializeQuestion, which is what starts every
		// round.
		mainCharacter.MoveToPoint(0, 2.0f, InitializeQuestion);
		mainCharacter.EnableTapping();
	}

	/// <summary>
	/// Starts the answer sequence: walk to point 1, wait 0.1 s, ride the platform, wait 0.1 s, walk
	/// to the chest point, wait 0.1 s, then SubmitAnswer. Each Invoke finds its method by name as a
	/// string, so renaming any of those methods breaks the chain without a compile error.
	/// </summary>
	public void MoveCharacterToMovingPlatform()
	{
		handbool = false;
		handtimer = 0;
		hand.SetActive (false);
		mainCharacter.StopAnimation();
		mainCharacter.MoveToPoint(1, durationForCharacterMovingToPlatformOne, OnMovingCharacterToMovingPlatformOneComplete);
	}

	private void OnMovingCharacterToMovingPlatformOneComplete()
	{
		Invoke("CallMovingPlatformToMove", 0.1f);
	}

	//move moving platform based on the gear selected
	private void CallMovingPlatformToMove()
	{
		// The character is parented to the platform so it moves with it. EQUAL_TO goes to the
		// middle, LESS_THAN to the bottom and MORE_THAN to the top, and selectedGear must be set
		// by now.
		mainCharacter.AttachToParent(movingPlatform.transform);

		switch(selectedGear.GetSelectedGearType())
		{
			case P7_Gear_AL.GearType.EQUAL_TO: movingPlatform.MoveToMiddle(OnMovingPlatformMoveComplete);
				break;
			case P7_Gear_AL.GearType.LESS_THAN: movingPlatform.MoveToBottom(OnMovingPlatformMoveComplete);
				break;
			case P7_Gear_AL.GearType.MORE_THAN: movingPlatform.MoveToTop(OnMovingPlatformMoveComplete);
				break;
		}
	}

	private void OnMovingPlatformMoveComplete()
	{
		Invoke("CallCharacterToMoveOut", 0.1f);
	}

	private void CallCharacterToMoveOut()
	{
		// Detaches from the platform and walks to point 3, 4 or 2, matching the platform height
		// chosen for the same gear type.
		mainCharacter.Detach();

		switch(selectedGear.GetSelectedGearType())
		{
			case P7_Gear_AL.GearType.EQUAL_TO: mainCharacter.MoveToPoint(3, durationForCharacterMovingToPlatformTwo, OnMovingCharacterToMovingPlatformTwoComplete);
				break;
			case P7_Gear_AL.GearType.LESS_THAN: mainCharacter.MoveToPoint(4, durationForCharacterMovingToPlatformTwo, OnMovingCharacterToMovingPlatformTwoComplete);
				break;
			case P7_Gear_AL.GearType.MORE_THAN: mainCharacter.MoveToPoint(2, durationForCharacterMovingToPlatformTwo, OnMovingCharacterToMovingPlatformTwoComplete);
				break;
		}
	}

	private void OnMovingCharacterToMovingPlatformTwoComplete()
	{
		Invoke("CallToSubmitAnswer", 0.1f);
	}

	//submit answer
	private void CallToSubmitAnswer()
	{
		SubmitAnswer();
	}

	/// <summary>
	/// Locks the gears at once, then auto-submits after 1 s through DelayToAutoSubmitAnswer.
	/// </summary>
	private void OnCountdownTimerExpired()
	{
		isTimerExpired = true;

		DisableAllGears();

		Invoke("DelayToAutoSubmitAnswer", 1.0f);
	}

	private void DelayToAutoSubmitAnswer()
	{
		if(hasTimeLimitForAnsweringQuestion)
		{
			countdownTimer.StopCurrentSound();
			if(countdownTimerTweenAlpha != null)
			{
				countdownTimerTweenAlpha.PlayReverse();
			}
		}

		// Goes straight to the submit coroutine, without the character walking through the
		// platform route.
		RunSubmittingAnswer();
	}

	//for pick up gear sound effect if git used on an animation event
	public void PlayPickUpGearAudio()
	{
		Debug.Log("PlayPickUpGearAudio");
		SoundManager_ZapZapMath.Instance.PlaySoundEffect(pickUpGearAudioClip, 1.0f);
	}

	//for spinning gear sound effect if git used on an animation event
	public void PlaySpinningGearAudio()
	{
		SoundManager_ZapZapMath.Instance.PlaySoundEffect(spinningGearAudioClip, 1.0f);
	}

	//for diamond found sound effect if git used on an animation event
	public void PlayDiamondFoundAudio()
	{
		SoundManager_ZapZapMath.Instance.PlaySoundEffect(diamondFoundAudioClip, 1.0f);
	}

	//for bomb explosion sound effect if git used on an animation event
	public void PlayBombExplosionAudio()
	{
		SoundManager_ZapZapMath.Instance.PlaySoundEffect(bombExplosionAudioClip, 1.0f);
	}

	/// <summary>
	/// The classes below mirror the JSON layout that JsonConvert fills by property name.
	/// </summary>
	public class JsonResponse_P7_New : JsonResponse
	{
		public ResponseData_P7_New data{ get; set; }
	}

	public class ResponseData_P7_New : ResponseData
	{
		public List<ResponseQuestion_P7_New> questions{ get; set; }
		/// <summary>
		/// all_questions holds the difficulty groups used in adaptive mode, and questions is the
		/// flat list used in normal mode.
		/// </summary>
		public List<ResponseQuestion_P7_Question> all_questions{ get; set; }
	}

	public class ResponseQuestion_P7_Question
	{
		public string difficulty{ get; set; }
		public List<ResponseQuestion_P7_New> questions{ get; set; }
	}
    
	/// <summary>
	/// For each side, _1 is the main operand, _2 the operator and _3 the second operand, or the
	/// literal "NULL" in normal mode.
	/// </summary>
	public class ResponseQuestion_P7_New : ResponseQuestion
	{
		public string left_question_1{ get; set; }
		public string left_question_2{ get; set; }
		public string left_question_3{ get; set; }
		public string right_question_1{ get; set; }
		public string right_question_2{ get; set; }
		public string right_question_3{ get; set; }
	}
}
