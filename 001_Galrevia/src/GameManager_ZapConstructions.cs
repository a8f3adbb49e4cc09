/*
 * Runs a construction-site maths round where the player reads a rectangle's dimensions off a
 * blueprint and enters a number, usually an area or a perimeter. Questions come from deserialized
 * JSON, from locally generated dummy questions, or from one fixed tutorial question;
 * GetCurrentQuestion chooses the source by game status and mode. RunAnimationOfShowingNextQuestion
 * lays out the blueprint, then polls the tap and drag flags set by the public button handlers
 * until a nonzero answer is submitted, then calls SubmitAnswer. The submit coroutines play the
 * gate, smoke and building feedback and score the answer. FixedUpdate slides the panels by the
 * showPanelBlueprint flag, and the coroutine ShakeEffect follows the shakeObjects flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class GameManager_ZapConstructions : GameManager_ZapZapMath
{

	/// <summary>
	/// Response shape for this game; the base JsonResponse fields come with it and data holds the
	/// question lists.
	/// </summary>
	public class JsonResponse_P248 : JsonResponse
	{
		public ResponseData_P248 data { get; set; }
	}

	public class ResponseData_P248 : ResponseData
	{
		/// <summary>
		/// Flat list read by index in normal game mode.
		/// </summary>
		public List<ResponseQuestion_P248> questions { get; set; }
		/// <summary>
		/// Lists grouped by difficulty, used only in adaptive learning mode; each difficulty string
		/// must parse as an int.
		/// </summary>
		public List<ResponseData_P248_Question> all_questions { get; set; }
	}

	public class ResponseData_P248_Question
	{
		public string difficulty { get; set; }
		public List<ResponseQuestion_P248> questions { get; set; }
	}

	/// <summary>
	/// All dimension fields are strings: "0" or empty marks an absent value, "?" marks the unknown,
	/// and anything else is passed to int.Parse when the blueprint is drawn. The "_b" fields
	/// describe a second rectangle.
	/// </summary>
	public class ResponseQuestion_P248 : ResponseQuestion
	{
		public string question_length_a = string.Empty;
		public string question_length_b = string.Empty;
		public string question_width_a = string.Empty;
		public string question_width_b = string.Empty;
		public string question_area_a = string.Empty;
		public string question_area_b = string.Empty;
	}

	/// <summary>
	/// Set once by DeserializeObjectFromJson; every non-dummy, non-tutorial question lookup reads
	/// it.
	/// </summary>
	private JsonResponse_P248 questionData = null;
	private List<ResponseQuestion_P248> dummyQuestionList = null;

	public UI2DSprite spriteScreenCover = null;

	private bool shakeObjects = false;
	public float shakeObjectIntensity = 50.0f;
	/// <summary>
	/// Offset added and then removed on each shake pulse, so shaken objects end each pulse where
	/// they started.
	/// </summary>
	public Vector3 shakeObjectDirection = Vector3.up * 10.0f;
	public GameObject[] listObjectShake = null;

	public GameObject panelLaptop = null;
	/// <summary>
	/// Hidden resting position of the laptop; FixedUpdate keeps its y between this value and 0.
	/// </summary>
	public Vector3 panelLaptopInitialPos = Vector3.down * 1000.0f;
	public float panelLaptopMoveSpeed = 1000.0f;
	public UIPanel[] panelAnswerUnit = null;
	/// <summary>
	/// Filled in OnStart in the same order as panelAnswerUnit; each question resets the digit
	/// wheels to these positions and lerps them back here.
	/// </summary>
	private List<Vector3> panelAnswerUnitInitialPos = new List<Vector3>();
	public UILabel[] labelAnswerUnitPrevious = null;
	public UILabel[] labelAnswerUnitCurrent = null;
	public UILabel[] labelAnswerUnitNext = null;
	public float panelAnswerUnitResetLerpRate = 8.0f;
	/// <summary>
	/// Distance a digit wheel panel jumps when one digit step is committed after a drag.
	/// </summary>
	public int labelAnswerUnitSwitchVerticalMove = 100;

	public GameObject panelBlueprint = null;
	public UIPanel panelBlueprintContents = null;
	public Vector3 panelBlueprintInitialPos = Vector3.right * 1440.0f;
	public float panelBlueprintMoveSpeed = 1000.0f;
	public GameObject panelBlueprintSideLeft = null;
	public GameObject panelBlueprintSideRight = null;
	public UILabel labelLength1 = null;
	public UILabel labelLength2 = null;
	public UILabel labelWidth1 = null;
	public UILabel labelWidth2 = null;
	public UILabel labelArea1 = null;
	public UILabel labelArea2 = null;

	public UILabel labelQuestion = null;
	public UILabel labelUserAnswer = null;

	/// <summary>
	/// Blueprint pixels per metre are this value minus lengthPerUnitPerUnitsHighest times the
	/// largest side, so larger questions draw smaller.
	/// </summary>
	public int  lengthPerUnitInitial;
	public int lengthPerUnitPerUnitsHighest;

	/// <summary>
	/// Holds the full content width read in OnStart; FixedUpdate grows the visible width up to this
	/// value.
	/// </summary>
	private float panelBlueprintContentsViewWidth = 800.0f;
	private float panelBlueprintContentsViewHeight = 800.0f;
	public float panelBlueprintContentsViewWidthAdjustRate = 2000.0f;
	public List<GameObject> tutorialStepObjectList = new List<GameObject>();
	public UI2DSprite blueprintArea1 = null;
	public UI2DSprite blueprintArea2 = null;
	public GameObject[] blueprintArea2OtherObjects = null;

	public GameObject foundationConstruction = null;
	public GameObject[] foundationBuildingCorrect = null;
	public GameObject foundationBuildingWrong = null;
	public ParticleSystem foundationSmoke = null;

	public UITweener[] tweenPositionGate = null;
	public AudioClip clipInput = null;
	public AudioClip clipClose = null;
	public AudioClip clipConstruction = null;
	public GameObject[] objectTutorialResult = null;

	/// <summary>
	/// Tutorial step counter; GoToNextTutorialStep shows the step at this index, and the tutorial
	/// submit raises or lowers it.
	/// </summary>
	private int tutorialIndex = 0;

	public GameObject[] objectPremotionHand = null;
	/// <summary>
	/// Seconds without dragging while an answer is pending; it controls the hint hand.
	/// </summary>
	private float floatIdleTimer = 0.0f;

	public CorrectAnswerDisplay panelAnswerDisplay = null;
	public UILabel labelAnswerDisplayA = null;
	public UILabel labelAnswerDisplayB = null;
	public UILabel labelAnswerDisplayC = null;

	private int currentAnswer = 0;

	/// <summary>
	/// Upper bound enforced on the button-driven answer.
	/// </summary>
	public int answerInputMaximum = 99;
	/// <summary>
	/// String form of the submitted answer, compared by exact string equality with the question's
	/// answer.
	/// </summary>
	private string userAnswerInput = string.Empty;

	/// <summary>
	/// Single switch read every FixedUpdate: true slides the blueprint in and raises the laptop,
	/// false reverses both.
	/// </summary>
	private bool showPanelBlueprint = false;
	private bool isChangingAnswer = false;
	/// <summary>
	/// The tap flags are set by the button handlers and consumed by the polling loop in
	/// RunAnimationOfShowingNextQuestion, which clears each one once handled.
	/// </summary>
	private bool tappedSubmit = false;
	private bool tappedLeft = false;
	private bool tappedLeft5 = false;
	private bool tappedRight = false;
	private bool tappedRight5 = false;

	protected override void DeserializeObjectFromJson(string jsonString)
	{
		// Stores the whole response; the adaptive setup below needs all_questions and data to be
		// present.
		questionData = JsonConvert.DeserializeObject<JsonResponse_P248>(jsonString);

		if (GameSetting.IsAdaptiveLearningMode())
		{
			if(AdaptiveLearningManager.Instance.GetIsOnline())
			{
				AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
			}

			// Maps each difficulty level to its question count. A repeated difficulty string makes
			// Dictionary.Add throw, and a non-numeric one makes int.Parse throw.
			Dictionary<int, int> difficultyAndQuestionsLeftDictionary = new Dictionary<int, int>();

			for (int i = 0; i < questionData.data.all_questions.Count; i ++)
			{
				difficultyAndQuestionsLeftDictionary.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
			}

			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(difficultyAndQuestionsLeftDictionary);
		}
	}

	/// <summary>
	/// Linear search by exact string match on difficulty; returns null when no group has that
	/// difficulty.
	/// </summary>
	private List<ResponseQuestion_P248> GetQuestions(string difficulty)
	{
		for (int i = 0; i < questionData.data.all_questions.Count; i ++)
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
		return this.questionData.data;
	}

	/// <summary>
	/// In tutorial status, and also outside tutorial when neither normal nor adaptive mode applies
	/// and dummy data is off, the method falls through to the built-in question. Adaptive mode
	/// looks up the list for the manager's current difficulty and indexes it with the manager's
	/// question index.
	/// </summary>
	protected ResponseQuestion_P248 GetCurrentQuestion()
	{
		if(GetCurrentGameStatus() != GameStatus.TUTORIAL)
		{
			if (!useDummyData)
			{
				if (GameSetting.IsNormalGameMode())
				{
					return questionData.data.questions[GetCurrentQuestionIndex ()];
				}
				else if (GameSetting.IsAdaptiveLearningMode())
				{
					int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
					List<ResponseQuestion_P248> questionList = this.GetQuestions(difficulty.ToString());
					int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
					return questionList[questionIndex];
				}
			}
			else
			{
				return dummyQuestionList[GetCurrentQuestionIndex()];
			}
		}

		// Fixed tutorial question: a 1 m by 2 m rectangle whose perimeter is 2 × (1 + 2) = 6,
		// matching answer "6".
		return new ResponseQuestion_P248()
		{
			id = "0",
			question = "What is the Perimeter?",
			question_area_a = "0",
			question_area_b = "0",
			
			question_length_a = "1",
			question_length_b = "0",
			question_width_a = "2",
			question_width_b = "0",

			answer = "6",
			difficulty = "1"
		};
	}

	/// <summary>
	/// Must run before any question animation, because that animation indexes
	/// panelAnswerUnitInitialPos, which is filled here.
	/// </summary>
	protected override void OnStart()
	{
		spriteScreenCover.gameObject.SetActive(false);

		panelBlueprint.SetActive(true);
		panelBlueprint.transform.localPosition = panelBlueprintInitialPos;
		// Record the blueprint content's full size, then collapse its width to 0 so FixedUpdate
		// can widen it once the panel has slid in.
		panelBlueprintContentsViewWidth = panelBlueprintContents.width;
		panelBlueprintContentsViewHeight = panelBlueprintContents.height;
		panelBlueprintContents.SetRect(0, 0, 0, panelBlueprintContentsViewHeight);

		panelLaptop.SetActive(true);
		panelLaptop.transform.localPosition = panelLaptopInitialPos;

		blueprintArea2.gameObject.SetActive(false);
		for(int i = 0; i < blueprintArea2OtherObjects.Length; i++)
		{
			blueprintArea2OtherObjects[i].SetActive(false);
		}

		for(int i = 0; i < panelAnswerUnit.Length; i++)
		{
			panelAnswerUnitInitialPos.Add(panelAnswerUnit[i].transform.localPosition);
		}

		foundationConstruction.SetActive(false);
		for(int i = 0; i < foundationBuildingCorrect.Length; i++)
		{
			foundationBuildingCorrect[i].SetActive(false);
		}

		foundationBuildingWrong.SetActive(false);
		foundationSmoke.Stop();

		// Placeholder blueprint and wheel values shown before the first real question fills them
		// in.
		labelLength1.text = "3 m";
		labelLength2.text = string.Empty;
		labelWidth1.text = "6 m";
		labelWidth2.text = string.Empty;
		labelArea1.text = string.Empty;
		labelArea2.text = string.Empty;
		labelUserAnswer.text = "0";
		RefreshInputValues(1, 8);

		labelArea1.gameObject.SetActive(false);
		labelArea2.gameObject.SetActive(false);

		if(objectPremotionHand.Length > 0)
		{
			foreach (GameObject v in objectPremotionHand)
			{
				v.SetActive(false);
			}
		}

		if (SingletonForScene<VoiceOverAssetBundleManager>.Instance != null)
		{
			SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
		}

		// Starts the shake loop, which runs for the object's lifetime and acts only while
		// shakeObjects is true.
		StartCoroutine(ShakeEffect());
	}

	protected override void SetUpGame()
	{
		if (GameSetting.IsAdaptiveLearningMode())
		{
			// Both callbacks lead to ProceedToPlayingGame, so each new or replayed adaptive
			// question starts the question animation.
			AdaptiveLearningManager.Instance.onQuestionInitialized = ProceedToPlayingGame;
			AdaptiveLearningManager.Instance.onQuestionReplayed = ProceedToPlayingGame;
		}
	}

	protected override void OnJsonDataDeserialized()
	{
		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
	}

	protected override void OnGameStarted()
	{
		StartCoroutine(RunAnimationOfShowingNextQuestion());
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
		// InitializeQuestion only starts a coroutine that waits one frame, so the tutorial step
		// shows at once.
		this.InitializeQuestion();
		GoToNextTutorialStep();
	}

	protected override void ProceedToPlayingGame()
	{
		this.RunNextQuestionAnimation();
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
		StartCoroutine(RunAnimationOfShowingNextQuestion());
	}

	protected override void GenerateDummyQuestions()
	{
		Debug.Log("Dummy questions being created.");

		// Builds five area questions. Random.Range with ints excludes the upper bound, so length
		// is 2–9 and width 2–5. The swap below keeps length no larger than width: length 7 and
		// width 3 become 3 and 7, with answer 21. The largest possible answer is 5 × 9 = 45,
		// within the default input maximum of 99.
		dummyQuestionList = new List<ResponseQuestion_P248>();
		for(int i = 0; i < 5; i++)
		{
			int randomLength = Random.Range(2, 10);
			int randomWidth = Random.Range(2, 6);
			if(randomLength > randomWidth)
			{
				int temp = randomLength;
				randomLength = randomWidth;
				randomWidth = temp;
			}

			ResponseQuestion_P248 responseQuestion = new ResponseQuestion_P248();
			responseQuestion.id = i.ToString();
			responseQuestion.question = "What is the area?";
			responseQuestion.question_length_a = randomLength.ToString();
			responseQuestion.question_width_a = randomWidth.ToString();
			// "?" in the area field keeps labelArea1 visible, and the "_b" fields stay empty, so
			// no second rectangle is drawn.
			responseQuestion.question_area_a = "?";
			responseQuestion.answer = (randomLength * randomWidth).ToString();
			responseQuestion.difficulty = "1";
			dummyQuestionList.Add(responseQuestion);

			Debug.Log((i+1).ToString() + ": " + responseQuestion.question + " | " + responseQuestion.question_length_a + " x " + responseQuestion.question_width_a + " = " + responseQuestion.question_area_a + " | " + responseQuestion.answer);
		}
	}

	void FixedUpdate()
	{
		// Move panelBlueprint
		float panelBlueprintPosX = panelBlueprint.transform.localPosition.x;
		// The blueprint slides left toward x = 0 when shown and right toward its initial x when
		// hidden. At the default 1000 units/s from 1440 it needs about 1.44 s.
		if(showPanelBlueprint)
		{
			panelBlueprintPosX -= Time.fixedDeltaTime * panelBlueprintMoveSpeed;
		}
		else
		{
			panelBlueprintPosX += Time.fixedDeltaTime * panelBlueprintMoveSpeed;
		}
		panelBlueprintPosX = Mathf.Clamp(panelBlueprintPosX, 0.0f, panelBlueprintInitialPos.x);
		panelBlueprint.transform.localPosition = Vector3.right * panelBlueprintPosX;

		// Panel expand - Length & width
		float floatPanelBlueprintWidth = panelBlueprintContents.width;
		// The content widens only once the panel is almost fully in place (x < 1) and narrows
		// while it moves out. This gives a slide-then-unfold effect.
		if(panelBlueprintPosX < 1.0f)
		{
			floatPanelBlueprintWidth += panelBlueprintContentsViewWidthAdjustRate * Time.fixedDeltaTime;
		}
		else
		{
			floatPanelBlueprintWidth -= panelBlueprintContentsViewWidthAdjustRate * Time.fixedDeltaTime;
		}
		floatPanelBlueprintWidth = Mathf.Clamp(floatPanelBlueprintWidth, 0.0f, panelBlueprintContentsViewWidth);
		panelBlueprintContents.SetRect(0.0f, 0.0f, floatPanelBlueprintWidth, panelBlueprintContentsViewHeight);
		// The side pieces sit 4 units inside each edge of the current width, so they frame the
		// content as it unfolds.
		panelBlueprintSideLeft.transform.localPosition = Vector3.left * (floatPanelBlueprintWidth * 0.5f - 4.0f);
		panelBlueprintSideRight.transform.localPosition = Vector3.right * (floatPanelBlueprintWidth * 0.5f - 4.0f);

		// Move up / down Laptop
		float panelLaptopPosY = panelLaptop.transform.localPosition.y;
		if(showPanelBlueprint)
		{
			panelLaptopPosY += Time.fixedDeltaTime * panelLaptopMoveSpeed;
		}
		else
		{
			panelLaptopPosY -= Time.fixedDeltaTime * panelLaptopMoveSpeed;
		}
		// The laptop's y stays between its hidden initial y and 0; it rises while the blueprint is
		// shown.
		panelLaptopPosY = Mathf.Clamp(panelLaptopPosY, panelLaptopInitialPos.y, 0);
		panelLaptop.transform.localPosition = Vector3.up * panelLaptopPosY;
	}

	public void TapButtonSubmit()
	{
		tappedSubmit = true;
	}

	public void TapButtonLeft()
	{
		tappedLeft = true;
	}

	public void TapButtonLeft5()
	{
		tappedLeft5 = true;
	}

	public void TapButtonRight()
	{
		tappedRight = true;
	}

	public void TapButtonRight5()
	{
		tappedRight5 = true;
	}

	/// <summary>
	/// DragOn and DragOff bracket a digit-wheel drag; the polling loop commits one digit step when
	/// the drag ends.
	/// </summary>
	public void DragOn()
	{
		isChangingAnswer = true;
	}

	public void DragOff()
	{
		isChangingAnswer = false;
	}

	private IEnumerator RunAnimationOfInitializingQuestion()
	{
		yield return null;
	}

	private IEnumerator RunAnimationOfSubmittingAnswer()
	{
		Debug.Log("RunAnimationOfSubmittingAnswer");

		// The game is scored after the same 2-second gate, smoke and shake sequence that the
		// tutorial submit uses.
		JsonAnswer userAnswer = new JsonAnswer();

		foundationSmoke.Play();
		foreach (UITweener t in tweenPositionGate)
		{
			t.PlayReverse();
		}
		shakeObjects = true;
		showPanelBlueprint = false;
		GetSoundManager().PlaySoundEffect(clipClose);

		yield return new WaitForSeconds(2.0f);

		ResponseQuestion_P248 _currentQuestion = GetCurrentQuestion();

		foundationSmoke.Stop();
		foreach (UITweener t in tweenPositionGate)
		{
			t.PlayForward();
		}
		shakeObjects = false;
		foundationConstruction.SetActive(false);

		// Exact string comparison: the input is built with int.ToString, so an answer stored as
		// "06" would never match.
		bool isAnswerCorrect = userAnswerInput == _currentQuestion.answer;
		if(isAnswerCorrect)
		{
			foundationBuildingCorrect[Random.Range(0, foundationBuildingCorrect.Length)].SetActive(true);
		}
		else
		{
			foundationBuildingWrong.SetActive(true);
		}

		yield return new WaitForSeconds(1.5f);

		if (GameSetting.IsNormalGameMode())
		{
			if (isAnswerCorrect)
			{
				GetSoundManager().PlaySoundEffect(winningSoundClip);
				IncreaseUserCorrectCount();
				userAnswer.correct = "1";
				ShowCorrect();
				// Score shown as correct count × 1000, e.g. 4 correct gives "4000".
				UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = (GetUserCorrectCount() * 1000).ToString();
				yield return new WaitForSeconds(2.0f);
				UpdateCurrentQuestionInProgressBar(isCorrect: isAnswerCorrect, questionID: userAnswer.question_id, userAnswer: userAnswer.answer);
			}
			else
			{
				GetSoundManager().PlaySoundEffect(losingSoundClip);
				userAnswer.correct = "0";
				ShowWrong();
				yield return new WaitForSeconds(2.0f);
				UpdateCurrentQuestionInProgressBar(isCorrect: isAnswerCorrect, questionID: userAnswer.question_id, userAnswer: userAnswer.answer);
			}

			// Store user's answer.
			userAnswer.question_id = _currentQuestion.id;
			userAnswer.answer = userAnswerInput;
			AddUserAnswerIntoList(userAnswer);

			// In accuracy game type, one wrong answer clears the correct count and ends the game;
			// every other case moves to the next question.
			if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
			{
				ResetUserCorrectCount();
				this.EndGame();
			}
			else
			{
				this.NextQuestion();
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

				labelAnswerDisplayA.text = GameSetting.GetLocalizedString(_currentQuestion.question);
				// Splits the correct answer into tens and units digits for the display, e.g. "36"
				// gives "3" and "6".
				labelAnswerDisplayB.text = (int.Parse(_currentQuestion.answer) / 10).ToString();
				labelAnswerDisplayC.text = (int.Parse(_currentQuestion.answer) % 10).ToString();

				yield return new WaitForSeconds(1.5f);

				panelAnswerDisplay.PlayCorrectPanelIn();
				yield return new WaitForSeconds(3.0f);
				panelAnswerDisplay.PlayCorrectPanelOut();

				yield return new WaitForSeconds(0.5f);
			}

			// The loop waits at least one frame, then keeps waiting while the adaptive feedback
			// animation plays.
			do
			{
				yield return null;
			}
			while(AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());

			userAnswer.question_id = _currentQuestion.id;
			// Prefixes the recorded answer with the question type found in the question text, e.g.
			// "Area : 36". If no keyword is found, only the number is recorded.
			if (_currentQuestion.question.Contains("Area"))
			{
				userAnswer.answer = "Area : ";
			}
			else if (_currentQuestion.question.Contains("Perimeter"))
			{
				userAnswer.answer = "Perimeter : ";
			}
			else if (_currentQuestion.question.Contains("Unknown"))
			{
				userAnswer.answer = "Unknown Side : ";
			}
			userAnswer.answer += userAnswerInput;
			// This branch requests no next question itself; SetUpGame routes the adaptive
			// manager's question callbacks to ProceedToPlayingGame.
			UpdateCurrentQuestionInProgressBar(isCorrect: isAnswerCorrect, questionID: userAnswer.question_id, userAnswer: userAnswer.answer);
		}
	}

	private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
	{
		Debug.Log("RunAnimationOfSubmittingAnswerDuringTutorial");

		foundationSmoke.Play();
		shakeObjects = true;
		showPanelBlueprint = false;
		foreach (UITweener t in tweenPositionGate)
		{
			t.PlayReverse();
		}
		GetSoundManager().PlaySoundEffect(clipClose);

		yield return new WaitForSeconds(2.0f);

		foundationSmoke.Stop();
		foreach (UITweener t in tweenPositionGate)
		{
			t.PlayForward();
		}
		bool isAnswerCorrect = shakeObjects = false;
		foundationConstruction.SetActive(false);

		yield return null;

		ResponseQuestion_P248 _currentQuestion = GetCurrentQuestion();
		isAnswerCorrect = userAnswerInput == _currentQuestion.answer;
		if (isAnswerCorrect)
		{
			foundationBuildingCorrect[Random.Range(0, foundationBuildingCorrect.Length)].SetActive(true);

			yield return new WaitForSeconds(1.5f);

			GetSoundManager().PlaySoundEffect(winningSoundClip);
			ShowCorrect();

			yield return new WaitForSeconds(2.0f);

			// On a correct answer the counter moves forward and the game starts after the player
			// taps to continue. On a wrong answer it moves back and the same tutorial question is
			// shown again.
			tutorialIndex ++;
			objectTutorialResult[0].SetActive(true);
			// tappedSubmit is cleared first, so the tap that submitted the answer does not also
			// dismiss the result screen.
			tappedSubmit = false;
			yield return new WaitUntil(()=>{
				return tappedSubmit;
			});
			objectTutorialResult[0].SetActive(false);

			this.StartGame();
		}
		else
		{
			foundationBuildingWrong.SetActive(true);

			yield return new WaitForSeconds(1.5f);

			GetSoundManager().PlaySoundEffect(losingSoundClip);
			ShowWrong();

			yield return new WaitForSeconds(2.0f);

			tutorialIndex --;
			objectTutorialResult[1].SetActive(true);
			tappedSubmit = false;
			yield return new WaitUntil(()=>{
				return tappedSubmit;
			});
			objectTutorialResult[1].SetActive(false);

			this.RunNextQuestionAnimation();
		}
	}

	private IEnumerator RunAnimationOfShowingNextQuestion()
	{
		Debug.Log("RunAnimationOfShowingNextQuestion");

		yield return null;

		// Fills the blueprint labels from the question, turning each "0" length or width into a
		// blank and adding " m" to every other value.
		ResponseQuestion_P248 _question = GetCurrentQuestion();

		labelQuestion.text = GameSetting.GetLocalizedString(_question.question);

		labelLength1.text = _question.question_length_a;
		labelLength2.text = _question.question_length_b;
		labelWidth1.text = _question.question_width_a;
		labelWidth2.text = _question.question_width_b;
		labelArea1.text = _question.question_area_a;
		labelArea2.text = _question.question_area_b;
		labelUserAnswer.text = "0";

		if(labelLength1.text == "0")
		{
			labelLength1.text = string.Empty;
		}
		else
		{
			labelLength1.text += " m";
		}
		if(labelLength2.text == "0")
		{
			labelLength2.text = string.Empty;
		}
		else
		{
			labelLength2.text += " m";
		}
		if(labelWidth1.text == "0")
		{
			labelWidth1.text = string.Empty;
		}
		else
		{
			labelWidth1.text += " m";
		}
		if(labelWidth2.text == "0")
		{
			labelWidth2.text = string.Empty;
		}
		else
		{
			labelWidth2.text += " m";
		}
		// Area labels are shown only when they carry a value such as "?" or a number.
		if(labelArea1.text == "0" || labelArea1.text == string.Empty)
		{
			labelArea1.gameObject.SetActive(false);
			labelArea1.text = string.Empty;
		}
		else
		{
			labelArea1.gameObject.SetActive(true);
		}
		if(labelArea2.text == "0" || labelArea2.text == string.Empty)
		{
			labelArea2.gameObject.SetActive(false);
			labelArea2.text = string.Empty;
		}
		else
		{
			labelArea2.gameObject.SetActive(true);
		}
		
		// The second rectangle is shown when any of its length, width or area fields holds
		// something other than empty or "0". Both the dummy and tutorial questions leave it
		// hidden.
		bool showArea2 = (_question.question_length_b != string.Empty && _question.question_length_b != "0") || (_question.question_width_b != string.Empty && _question.question_width_b != "0") || (_question.question_area_b != string.Empty && _question.question_area_b != "0");

		blueprintArea2.gameObject.SetActive(showArea2);
		for(int i = 0; i < blueprintArea2OtherObjects.Length; i++)
		{
			blueprintArea2OtherObjects[i].SetActive(showArea2);
		}

		// The largest side decides the drawing scale; the second rectangle's sides count only when
		// that rectangle is shown.
		int largestLength = 0;
		largestLength = int.Parse(_question.question_length_a);
		if(showArea2 && largestLength < int.Parse(_question.question_length_b))
		{ 
			largestLength = int.Parse(_question.question_length_b);
		}
		if(largestLength < int.Parse(_question.question_width_a))
		{ 
			largestLength = int.Parse(_question.question_width_a);
		}
		if(showArea2 && largestLength < int.Parse(_question.question_width_b))
		{ 
			largestLength = int.Parse(_question.question_width_b);
		}

		// Example: with lengthPerUnitInitial 100, lengthPerUnitPerUnitsHighest 5 and a largest
		// side of 6, each metre is 100 − 30 = 70 pixels, so a 3 m width draws 210 pixels wide.
		int cLengthPerUnit = lengthPerUnitInitial - lengthPerUnitPerUnitsHighest * largestLength;
		if(_question.question_width_a == "0" || _question.question_width_a == "?")
		{
			// When the width is unknown, it is derived from area ÷ length. The multiplication
			// comes before the integer division, so area 12 and length 3 at 70 px give 70 × 12 / 3
			// = 280.
			blueprintArea1.width = cLengthPerUnit * int.Parse(_question.question_area_a) / int.Parse(_question.question_length_a);
		}
		else
		{
			blueprintArea1.width = cLengthPerUnit * int.Parse(_question.question_width_a);
		}
		if(showArea2)
		{
			blueprintArea2.width = cLengthPerUnit * int.Parse(_question.question_width_b);
		}
		if(_question.question_length_a == "0" || _question.question_length_a == "?")
		{
			blueprintArea1.height = cLengthPerUnit * int.Parse(_question.question_area_a) / int.Parse(_question.question_width_a);
		}
		else
		{
			blueprintArea1.height = cLengthPerUnit * int.Parse(_question.question_length_a);
		}
		if(showArea2)
		{
			blueprintArea2.height = cLengthPerUnit * int.Parse(_question.question_length_b);
		}

		// Each area label is placed on the outer edge of its rectangle: the first at the top, the
		// second at the bottom.
		labelArea1.transform.localPosition = blueprintArea1.transform.localPosition + Vector3.up * blueprintArea1.height * 0.5f;
		if(showArea2)
		{
			labelArea2.transform.localPosition = blueprintArea2.transform.localPosition + Vector3.down * blueprintArea2.height * 0.5f;
		}

		// Resets both digit wheels to their cached resting positions and clears any leftover clip
		// offset from the previous question.
		for(int i = 0; i < panelAnswerUnit.Length; i++)
		{
			panelAnswerUnit[i].transform.localPosition = panelAnswerUnitInitialPos[i];
			panelAnswerUnit[i].clipOffset = Vector3.zero;
		}

		tappedLeft = tappedLeft5 = tappedRight = tappedRight5 = tappedSubmit = false;
		// The local answer and digit counters shadow the field of the same name. Only these locals
		// decide what goes into userAnswerInput.
		int currentAnswer = 0;
		int currentUnit1 = 0;
		int currentUnit2 = 0;
		bool changeAnswer = false;

		spriteScreenCover.gameObject.SetActive(true);
		// The screen cover fades in at 1.5 per second, about 0.67 s. The construction scene is
		// reset while the cover is fully opaque, and the cover then fades out.
		for(float i = 0.0f; i < 1.0f; i += Time.deltaTime * 1.5f)
		{
			spriteScreenCover.alpha = i;
			yield return null;
		}
		spriteScreenCover.alpha = 1.0f;
		foundationConstruction.SetActive(true);
		foreach(GameObject g in foundationBuildingCorrect)
		{
			g.SetActive(false);
		}
		foundationBuildingWrong.SetActive(false);

		this.RefreshInputValues(0, 0);

		yield return new WaitForSeconds(0.2f);

		for(float i = 1.0f; i > 0.0f; i -= Time.deltaTime * 1.5f)
		{
			spriteScreenCover.alpha = i;
			yield return null;
		}
		spriteScreenCover.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.7f);

		// The blueprint slides in only after the fade-out, and adaptive mode is told the question
		// is ready at this same moment.
		showPanelBlueprint = true;

		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}

		// Polls input once per frame until a submit with a positive answer breaks out.
		while(true)
		{
			// When a drag ends, each wheel whose clip offset passed ±0.01 steps one digit. The
			// panel moves by the step distance while its clip offset moves the opposite way, so
			// the content it shows stays where it was. Only one step is committed per release.
			if(!isChangingAnswer && changeAnswer)
			{
				changeAnswer = false;

				int cDistance = labelAnswerUnitSwitchVerticalMove;
				float cLerpSpeed = 0.01f;

				Debug.Log(panelAnswerUnit[0].clipOffset.y + ", " + panelAnswerUnit[1].clipOffset.y);

				if(panelAnswerUnit[0].clipOffset.y <= -cLerpSpeed)
				{
					GetSoundManager().PlaySoundEffect(clipInput);

					currentUnit1 --;
					panelAnswerUnit[0].transform.localPosition += Vector3.down * cDistance;
					panelAnswerUnit[0].clipOffset += Vector2.up * cDistance;
				}
				else if(panelAnswerUnit[0].clipOffset.y >= cLerpSpeed)
				{
					GetSoundManager().PlaySoundEffect(clipInput);

					currentUnit1 ++;
					panelAnswerUnit[0].transform.localPosition += Vector3.up * cDistance;
					panelAnswerUnit[0].clipOffset += Vector2.down * cDistance;
				}

				if(panelAnswerUnit[1].clipOffset.y <= -cLerpSpeed)
				{
					GetSoundManager().PlaySoundEffect(clipInput);

					currentUnit2 --;
					panelAnswerUnit[1].transform.localPosition += Vector3.down * cDistance;
					panelAnswerUnit[1].clipOffset += Vector2.up * cDistance;
				}
				else if(panelAnswerUnit[1].clipOffset.y >= cLerpSpeed)
				{
					GetSoundManager().PlaySoundEffect(clipInput);

					currentUnit2 ++;
					panelAnswerUnit[1].transform.localPosition += Vector3.up * cDistance;
					panelAnswerUnit[1].clipOffset += Vector2.down * cDistance;
				}

				// Digits wrap around: 0 stepped down becomes 9, and 9 stepped up becomes 0.
				if(currentUnit1 < 0)
				{
					currentUnit1 = 9;
				}
				if(currentUnit1 > 9)
				{
					currentUnit1 = 0;
				}
				if(currentUnit2 < 0)
				{
					currentUnit2 = 9;
				}
				if(currentUnit2 > 9)
				{
					currentUnit2 = 0;
				}

				RefreshInputValues(currentUnit1, currentUnit2);
			}
			else if(isChangingAnswer)
			{
				changeAnswer = true;
				floatIdleTimer = 0.0f;
			}
			else
			{
				// While idle, both wheels ease back to rest, so the small leftover offsets drift
				// toward zero.
				for(int i = 0; i < panelAnswerUnit.Length; i++)
				{
					panelAnswerUnit[i].transform.localPosition = Vector3.Lerp(panelAnswerUnit[i].transform.localPosition, panelAnswerUnitInitialPos[i], panelAnswerUnitResetLerpRate * Time.deltaTime);
					panelAnswerUnit[i].clipOffset = Vector3.Lerp(panelAnswerUnit[i].clipOffset, Vector3.zero, panelAnswerUnitResetLerpRate * Time.deltaTime);
				}
			}

			// The arrow buttons change the answer by 1 or 5, clamped to the range 0 to
			// answerInputMaximum. Each tap is handled once and then cleared.
			if(tappedLeft)
			{
				tappedLeft = false;
				GetSoundManager().PlaySoundEffect(clipInput);
				currentAnswer --;
				if (currentAnswer < 0)
				{
					currentAnswer = 0;
				}
				Debug.Log("tappedLeft, answer: " + currentAnswer);
				labelUserAnswer.text = currentAnswer.ToString();
			}
			if(tappedLeft5)
			{
				tappedLeft5 = false;
				GetSoundManager().PlaySoundEffect(clipInput);
				currentAnswer -= 5;
				if (currentAnswer < 0)
				{
					currentAnswer = 0;
				}
				Debug.Log("tappedLeft5, answer: " + currentAnswer);
				labelUserAnswer.text = currentAnswer.ToString();
			}
			if(tappedRight)
			{
				tappedRight = false;
				GetSoundManager().PlaySoundEffect(clipInput);
				currentAnswer ++;
				if (currentAnswer > answerInputMaximum)
				{
					currentAnswer = answerInputMaximum;
				}
				Debug.Log("tappedRight, answer: " + currentAnswer);
				labelUserAnswer.text = currentAnswer.ToString();
			}
			if(tappedRight5)
			{
				tappedRight5 = false;
				GetSoundManager().PlaySoundEffect(clipInput);
				currentAnswer += 5;
				if (currentAnswer > answerInputMaximum)
				{
					currentAnswer = answerInputMaximum;
				}
				Debug.Log("tappedRight5, answer: " + currentAnswer);
				labelUserAnswer.text = currentAnswer.ToString();
			}
			if(tappedSubmit)
			{
				Debug.Log("tappedSubmit");

				tappedSubmit = false;
				GetSoundManager().PlaySoundEffect(clipInput);

				// If either wheel is nonzero, the wheels replace the button-driven answer; wheels
				// 3 and 6 give 36. A zero answer does not submit, and the loop continues.
				if (currentUnit1 > 0 || currentUnit2 > 0)
				{
					currentAnswer = currentUnit1 * 10 + currentUnit2;
				}

				if (currentAnswer > 0)
				{
					break;
				}
			}

			if (currentAnswer < 0)
			{
				currentAnswer = 0;
			}
			if (currentAnswer > answerInputMaximum)
			{
				currentAnswer = answerInputMaximum;
			}

			if(objectPremotionHand.Length > 0)
			{
				if(!isChangingAnswer)
				{
					// Only dragging resets the idle timer; button taps do not.
					floatIdleTimer += Time.deltaTime;
				}
				foreach (GameObject v in objectPremotionHand)
				{
					// The hint hand shows after 5 idle seconds at difficulty 1, otherwise after
					// 10; && binds tighter than ||.
					v.SetActive(GetPlayingDifficultyLevel() == 1 && floatIdleTimer > 5.0f || floatIdleTimer > 10.0f);
				}
			}

			yield return null;
		}

		if(objectPremotionHand.Length > 0)
		{
			foreach (GameObject v in objectPremotionHand)
			{
				v.SetActive(false);
			}
		}

		GetSoundManager().PlaySoundEffect(clipConstruction);

		// The loop exits only through a submit with a positive answer, so userAnswerInput is
		// always at least "1" here.
		userAnswerInput = currentAnswer.ToString();
		this.SubmitAnswer();
	}

	/// <summary>
	/// Writes each wheel's digit with its neighbours, wrapping around: digit 0 shows 9 above and 1
	/// below, and digit 9 shows 0 as its next digit.
	/// </summary>
	private void RefreshInputValues(int unit1, int unit2)
	{
		labelAnswerUnitCurrent[0].text = unit1.ToString();
		labelAnswerUnitCurrent[1].text = unit2.ToString();

		if(unit1 > 0)
		{
			labelAnswerUnitPrevious[0].text = (unit1 - 1).ToString();
		}
		else
		{
			labelAnswerUnitPrevious[0].text = "9";
		}
		if(unit1 < 9)
		{
			labelAnswerUnitNext[0].text = (unit1 + 1).ToString();
		}
		else
		{
			labelAnswerUnitNext[0].text = "0";
		}
		if(unit2 > 0)
		{
			labelAnswerUnitPrevious[1].text = (unit2 - 1).ToString();
		}
		else
		{
			labelAnswerUnitPrevious[1].text = "9";
		}
		if(unit2 < 9)
		{
			labelAnswerUnitNext[1].text = (unit2 + 1).ToString();
		}
		else
		{
			labelAnswerUnitNext[1].text = "0";
		}
	}

	public void GoToNextTutorialStep()
	{
		Debug.Log("GoToNextTutorialStep");

		// Hides every step object, then shows only the one at the current index together with the
		// blueprint. Once the index passes the last step, the blueprint is hidden and the question
		// animation starts.
		foreach (GameObject g in tutorialStepObjectList)
		{
			g.SetActive(false);
		}

		if(tutorialIndex < tutorialStepObjectList.Count)
		{
			showPanelBlueprint = true;
			tutorialStepObjectList[tutorialIndex].SetActive(true);
		}
		else
		{
			showPanelBlueprint = false;
			StartCoroutine(RunAnimationOfShowingNextQuestion());
		}

		// The index advances only in tutorial status and resets to 0 otherwise. With three step
		// objects, calls in tutorial show steps 0, 1 and 2, and the fourth call starts the
		// question.
		if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
		{
			tutorialIndex ++;
		}
		else
		{
			tutorialIndex = 0;
		}
	}

	// Shake all furnitures on it's place (Looks like earthquake, just vertically in small distance)
	private IEnumerator ShakeEffect()
	{
		yield return null;

		while(true)
		{
			// Each pulse offsets every object and then restores it, each half lasting 1/intensity
			// seconds: 0.02 s at intensity 50. The flag is checked only between whole pulses, so
			// objects always come back to their starting positions.
			if(shakeObjects)
			{
				for(int i = 0; i < listObjectShake.Length; i++)
				{
					listObjectShake[i].transform.localPosition += shakeObjectDirection;
				}
				yield return new WaitForSeconds(1.0f / shakeObjectIntensity);
				for(int i = 0; i < listObjectShake.Length; i++)
				{
					listObjectShake[i].transform.localPosition -= shakeObjectDirection;
				}
				yield return new WaitForSeconds(1.0f / shakeObjectIntensity);
			}
			else
			{
				yield return null;
			}
		}
	}
}
