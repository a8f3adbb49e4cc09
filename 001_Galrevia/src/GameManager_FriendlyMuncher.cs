/*
 * Runs a multiplication puzzle round: a starting number from the question is multiplied by each
 * food the player taps, and the running product is submitted as the answer. Question data is
 * deserialized from JSON into the nested response types. Adaptive mode picks questions by
 * difficulty group through AdaptiveLearningManager; normal mode uses the base class's current
 * index or a generated dummy list. Base-class hooks start two coroutines in turn:
 * GameLoopAnswerInput polls the tap flags each frame, moves the character, updates the product and
 * calls SubmitAnswer, then GameResult compares the product text to the answer, plays feedback and
 * moves on. The Tap methods only set flags, which the loop reads and clears.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

using UnityEngine.UI;


public class GameManager_FriendlyMuncher : GameManager_ZapZapMath
{

///////////////////////////////////////
// Json

	public class JsonResponse_P311 : JsonResponse
	{
		/// <summary>
		/// Root payload; every question lookup in this class goes through data, so it must be
		/// filled before any question is read.
		/// </summary>
		public ResponseData_P311 data { get; set; } 
	}
	public class ResponseData_P311 : ResponseData
	{
		/// <summary>
		/// Flat question list indexed by the base class's current question index in normal mode.
		/// </summary>
		public List<ResponseQuestion_P311> questions { get; set; } 
		/// <summary>
		/// Questions grouped by difficulty, used only in adaptive mode; each group's difficulty is
		/// a numeric string.
		/// </summary>
		public List<ResponseData_P311_Question> all_questions { get; set; } 
	}
		/// <summary>
		/// One difficulty bucket; its difficulty string is matched exactly by GetQuestions and
		/// parsed as an int when counting totals.
		/// </summary>
		public class ResponseData_P311_Question
		{
			public string difficulty { get; set; }
			public List<ResponseQuestion_P311> questions { get; set; } 
		}
	public class ResponseQuestion_P311 : ResponseQuestion
	{
		/// <summary>
		/// First multiplier the player must eat; always shown as a food.
		/// </summary>
		public string question_object_1;
		/// <summary>
		/// Second multiplier, or "0" when the question needs only one food; in that case the game
		/// fills the slot with a random decoy and shows the single-multiplier answer layout.
		/// </summary>
		public string question_object_2;
	}

	/// <summary>
	/// Set only by DeserializeObjectFromJson and read by every question getter, so those getters
	/// assume deserialization already ran.
	/// </summary>
	private JsonResponse_P311 questionData;

	protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P311>(jsonString);
		// Adaptive mode also reports how many questions each difficulty holds, so the manager
		// knows how far each level can go.
		if (GameSetting.IsAdaptiveLearningMode())
		{
			// Check if Online
			if (AdaptiveLearningManager.Instance.GetIsOnline())
			{
				AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
			}
			
			// Set Questions
			Dictionary<int, int> totalQuestionsForDifficulties = new Dictionary<int, int>();
			// Difficulty strings are parsed with int.Parse, so a non-numeric value throws, and
			// Dictionary.Add throws if two groups share a difficulty.
			for (int i = 0, iMax = questionData.data.all_questions.Count; i < iMax; i++)
			{
				totalQuestionsForDifficulties.Add(
					int.Parse(questionData.data.all_questions[i].difficulty), 
					questionData.data.all_questions[i].questions.Count
				);
			}
			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulties);
		}
	}

	/// <summary>
	/// Linear search by exact string match, so "1" and "01" are different keys; returns null when
	/// no group has that difficulty.
	/// </summary>
	private List<ResponseQuestion_P311> GetQuestions(string difficulty)
	{
		for (int i = 0, iMax = questionData.data.all_questions.Count; i < iMax; i++)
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

	/// <summary>
	/// Picks the question source: tutorial gets a fixed question, dummy data uses the local list,
	/// and otherwise the game mode decides between the flat list and the adaptive difficulty group.
	/// </summary>
	protected ResponseQuestion_P311 GetCurrentQuestion()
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
					int currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
					List<ResponseQuestion_P311> questions = GetQuestions(currentDifficulty.ToString());
					int index = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
					return questions[index];
				}
			}
			else
			{
				return dummyQuestionList[GetCurrentQuestionIndex()];
			}
		}
		// Fixed tutorial question: start at 5, eat x3 to reach 15; question_object_2 of "0" means
		// one food is enough.
		return new ResponseQuestion_P311()
		{
			id = "0",
			difficulty = "1",
			question = "5",
			question_object_1 = "3",
			question_object_2 = "0",
			answer = "15"
		};
	}


///////////////////////////////////////
// Variables - General

	public float objectCharacterPlayerSpeed = 500.0f;
	/// <summary>
	/// Alpha change per second for the screen cover; at 1.2 a full fade takes about 0.83 seconds.
	/// </summary>
	public float spriteScreenCoverOpacityAdjustRate = 1.2f;

///////////////////////////////////////
// Variables - Specific

	public GameObject objectCharacterPlayer;
	/// <summary>
	/// One object per number of foods eaten; CharacterChangeSprite shows the entry at that count,
	/// and the last entry covers every count from its index up.
	/// </summary>
	public GameObject[] objectCharacterPlayerGroupSpriteLevel;	// 1 2 3 4 4/victory
	public GameObject objectCharacterPlayerSilhouette;
	/// <summary>
	/// Captured once in OnStart and restored at the start of each question and on reset.
	/// </summary>
	private Vector3 objectCharacterPlayerPosInit;
	public UILabel objectCharacterPlayerLabel;
	public Vector3 objectCharacterPlayerPosSubmit;
	/// <summary>
	/// Raised by CharacterMoveToPosition while a move runs; the input loop waits on it before
	/// eating or submitting.
	/// </summary>
	private bool objectCharacterIsMoving = false;
	public ParticleSystem objectCharacterPlayerParticle;

	public GameObject objectCharacterAnswer;
	public UILabel objectCharacterAnswerLabel;
	/// <summary>
	/// Index 0 is shown when the question has no second multiplier, index 1 when it has one.
	/// </summary>
	public GameObject[] objectCharacterAnswerSize;	// no decimal 2

	public GameObject[] objectFood;
	public UILabel[] objectFoodLabel; 
	/// <summary>
	/// Target position for each food, indexed 0 to 3 like objectFood.
	/// </summary>
	public Vector3[] positionFoodConsume;

	public Animator animatorPanelGame;
	public Animator animatorWindowHelp;
	public Animator animatorWindowAnswer;
	/// <summary>
	/// Slots 0 and 2 hold the two-multiplier layout and slot 1 the single-multiplier layout; label
	/// 3 shows the starting number.
	/// </summary>
	public GameObject[] animatorWindowAnswerFruit;
	public UILabel[] animatorWindowAnswerLabel;
	public GameObject animatorWindowAnswerArrow;

	
	/// <summary>
	/// Product typed in by eating, as a string; GameResult compares it to the question's answer
	/// text.
	/// </summary>
	private string userAnswerInput = string.Empty;
	public UI2DSprite spriteScreenCover;

	public GameObject[] objectTutorialResult;
	private int tutorialIndex;
	public List<GameObject> tutorialStepObjectList = new List<GameObject>();

	/// <summary>
	/// Multipliers eaten so far, in order; used to build the adaptive-mode answer record.
	/// </summary>
	public List<int> foodeaten = new List<int> ();

	public AudioClip clipIntro;
	public AudioClip clipEat;
	public AudioClip clipEvolve;
	public AudioClip clipSuccess;
	public AudioClip clipFail;

	public GameObject[] objectPremotionHand;
	/// <summary>
	/// Seconds without a food tap; drives when the hint hands appear.
	/// </summary>
	private float floatIdleTimer;

	public CorrectAnswerDisplay panelAnswerDisplay;
	public GameObject[] panelAnswerDisplayFruit;
	public UILabel[] panelAnswerDisplayLabel;

	private List<GameManager_FriendlyMuncher.ResponseQuestion_P311> dummyQuestionList = new List<GameManager_FriendlyMuncher.ResponseQuestion_P311> ();

	/// <summary>
	/// Input flags set by the Tap methods and consumed by GameLoopAnswerInput, which clears all of
	/// them together after each handled action.
	/// </summary>
	private bool tappedSubmit;
	private bool tappedReset;
	private bool tappedHelp;
	private bool tappedFood1, tappedFood2, tappedFood3, tappedFood4;
	private bool shownHelpBefore;
	/// <summary>
	/// Number of foods currently eaten, 0 to 4; also selects the character sprite.
	/// </summary>
	private int foodConsumed;

///////////////////////////////////////
// Unity Functions

	protected override void OnStart()
	{
		spriteScreenCover.gameObject.SetActive(true);
		// Stores the starting position so each question and each reset can return the character to
		// it.
		objectCharacterPlayerPosInit = objectCharacterPlayer.transform.localPosition;
		objectCharacterPlayerSilhouette.SetActive(false);
		animatorWindowHelp.gameObject.SetActive(true);
		animatorWindowHelp.SetBool("help", false);
		animatorWindowAnswer.gameObject.SetActive(true);
		animatorWindowAnswer.SetBool("help", false);
		if (objectPremotionHand.Length > 0)
		{
			for (int i = 0; i < objectPremotionHand.Length; i++)
			{
				objectPremotionHand[i].SetActive(false);
			}
		}
		if (SingletonForScene<VoiceOverAssetBundleManager>.Instance != null)
		{
			SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
		}
	}

	protected override void SetUpGame()
	{
		if (GameSetting.IsAdaptiveLearningMode())
		{
			// In adaptive mode the manager calls back here to start the input loop for a new or
			// replayed question.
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
		StartCoroutine(GameLoopAnswerInput());
	}

	protected override void OnGameEnded()
	{
	}


		/// <summary>
		/// Question setup is done at the top of GameLoopAnswerInput instead of here.
		/// </summary>
		protected override void InitializeQuestion()
		{
		}

		protected override void ProceedToGameTutorial()
		{
			StartCoroutine(GameLoopAnswerInput(true));
		}

		protected override void ProceedToPlayingGame()
		{
			StartCoroutine(GameLoopAnswerInput());
		}

		protected override void OnAnswerSubmitted()
		{
		}

		protected override void RunSubmittingAnswer()
		{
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
		// Builds five questions whose answer is the product of all three numbers; int Random.Range
		// excludes its upper bound, so the start is 10 to 79 and each multiplier 1 to 30, e.g. 12,
		// 3 and 4 give "144".
		for (int i = 0; i < 5; i++)
		{
			int temp_Question = UnityEngine.Random.Range (10, 80);
			int temp_Multiplier1 = UnityEngine.Random.Range (1, 31);
			int temp_Multiplier2 = UnityEngine.Random.Range (1, 31);
			ResponseQuestion_P311 question = new ResponseQuestion_P311();
			question.id = i.ToString ();
			question.difficulty = "1";
			question.question = temp_Question.ToString();
			question.question_object_1 = temp_Multiplier1.ToString();
			question.question_object_2 = temp_Multiplier2.ToString();
			question.answer = (temp_Question * temp_Multiplier1 * temp_Multiplier2).ToString();
			dummyQuestionList.Add (question);
			UnityEngine.Debug.Log (i + 1 + ": " + question.question + " | " + question.answer);
		}
	}

	public void TapButtonSubmit()
	{
		this.tappedSubmit = true;
	}

	/// <summary>
	/// Eating is triggered by the TapFood methods, not by this button.
	/// </summary>
	public void TapButtonEat()
	{
	}

	public void TapButtonReset()
	{
		this.tappedReset = true;
	}

	public void TapButtonHelp()
	{
		this.tappedHelp = true;
	}

	public void TapFood1()
	{
		this.tappedFood1 = true;
	}
	public void TapFood2()
	{
		this.tappedFood2 = true;
	}
	public void TapFood3()
	{
		this.tappedFood3 = true;
	}
	public void TapFood4()
	{
		this.tappedFood4 = true;
	}
///////////////////////////////////////
// Logic Loop

	private IEnumerator GameLoopAnswerInput(bool isTutorial = false)
	{

		// Fetched once per round; the same question is read again by GameResult to judge the
		// answer.
		ResponseQuestion_P311 _question = GetCurrentQuestion();
		Debug.Log("Question: " + _question.question);
		Debug.Log("Answer: " + _question.answer);

		int difficulty = GetPlayingDifficultyLevel();

		int inputAnswer = 0;	// Add calculation onto this number, starting with Question number

		int foodConsuming = -1;
		int foodAt = -1;
		foodConsumed = 0; 

		int multiplierMin = 0;
		int multiplierMax = 0;

		// Any difficulty outside 2 to 5 uses the widest range, 2 to 9.
		switch (difficulty)
		{
			case 2: 
			case 4: 
			{
				multiplierMin = 2;
				multiplierMax = 7;
				break;
			}
			case 3: 
			case 5: 
			{
				multiplierMin = 5;
				multiplierMax = 10;
				break;
			}
			case 1: 
			default:
			{
				multiplierMin = 2;
				multiplierMax = 10;
				break;
			}
		}

		// Parsed multipliers go on two foods and random decoys fill the rest, all four values
		// distinct from each other.
		int intMultiplier1 = int.Parse(_question.question_object_1);
		int intMultiplier2 = int.Parse(_question.question_object_2);
		// A second multiplier of 0 means only one food is needed, so slot two gets a random decoy
		// instead.
		if (intMultiplier2 == 0)
		{
			do 
				{ intMultiplier2 = UnityEngine.Random.Range(multiplierMin, multiplierMax); }
			while (intMultiplier2 == intMultiplier1);
		}
		int intMultiplier3 = 0;
		do 
			{ intMultiplier3 = UnityEngine.Random.Range(multiplierMin, multiplierMax); }
		while (intMultiplier3 == intMultiplier1 || intMultiplier3 == intMultiplier2);
		int intMultiplier4 = 0;
		do 
			{ intMultiplier4 = UnityEngine.Random.Range(multiplierMin, multiplierMax); }
		while (intMultiplier4 == intMultiplier1 || intMultiplier4 == intMultiplier2 || intMultiplier4 == intMultiplier3);

		// Shuffles the four values by drawing a random remaining one each pass, so the correct
		// multipliers land on random foods.
		List<int> listMultiplier1 = new List<int>();
		List<int> listMultiplier2 = new List<int>();
		listMultiplier1.Add(intMultiplier1);
		listMultiplier1.Add(intMultiplier2);
		listMultiplier1.Add(intMultiplier3);
		listMultiplier1.Add(intMultiplier4);
		for (int i = 0; i < 4; i++)
		{
			int rand = UnityEngine.Random.Range(0, listMultiplier1.Count);
			listMultiplier2.Add(listMultiplier1[rand]);
			listMultiplier1.RemoveAt(rand);
		}

		// foodConsumed was just set to 0, so this shows the starting sprite.
		CharacterChangeSprite();
		animatorPanelGame.Play ("game_normal");
		objectCharacterPlayer.transform.localPosition = objectCharacterPlayerPosInit;
		objectCharacterPlayer.transform.localScale = Vector3.one;

		// The running product starts at the question number and is multiplied as foods are eaten,
		// e.g. 5 then x3 gives 15.
		inputAnswer = int.Parse(_question.question);
		foodeaten.Clear ();
		objectCharacterPlayerLabel.text = _question.question;  // Number that will be eaten
		objectCharacterAnswerLabel.text = _question.answer;	// The answer
		animatorWindowHelp.SetBool("help", false);
		animatorWindowAnswer.SetBool("help", false);

		for (int i = 0; i < 4; i++)
		{
			objectFood[i].SetActive(true);
			objectFoodLabel[i].text = "x" + listMultiplier2[i].ToString();
			// Foods on the left of world x 0 use the R animations and those on the right the L
			// ones, here and when eating or returning food.
			if (objectFood[i].transform.position.x < 0)
			{
				objectFood[i].GetComponent<Animator>().Play("FoodExitR");
			}
			else
			{
				objectFood[i].GetComponent<Animator>().Play("FoodExitL");	
			}
		}
		objectCharacterAnswerSize[0].SetActive(int.Parse(_question.question_object_2) <= 0);
		objectCharacterAnswerSize[1].SetActive(int.Parse(_question.question_object_2) > 0);

		StartCoroutine(ScreenCoverFadeOut());

		yield return new WaitForSeconds(1.0f);
		objectCharacterPlayerSilhouette.SetActive(true);

		// Clears taps made during the intro so they don't count as moves.
		tappedSubmit = tappedFood1 = tappedFood2 = tappedFood3 = tappedFood4 = tappedReset = tappedHelp = false;

		if (isTutorial)
		{
			// Each tutorial step stays visible until Submit is tapped, then the flag is cleared
			// for the next step.
			for (int i = 0; i < tutorialStepObjectList.Count; i++)
			{
				tutorialStepObjectList[i].SetActive(true);
				while (!tappedSubmit) 
				{
					yield return null;
				}
				tutorialStepObjectList[i].SetActive(false);
				tappedSubmit = false;
			}
		}

		// On difficulty 1 the help window opens by itself the first time; shownHelpBefore is never
		// reset here, so this happens once per instance.
		if (!shownHelpBefore && difficulty == 1)
		{
			this.tappedHelp = true;
		}

		GetSoundManager().PlaySoundEffect (clipIntro, 1.0f);

		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}

		while (true)
		{
			// Submit counts only after at least one food is eaten; a Submit tap with nothing eaten
			// is not acted on and stays set until the next help, food or reset handling clears it.
			if (tappedSubmit && foodConsumed >= 1)
			{
				Debug.Log("Tapped submit");
				animatorWindowHelp.SetBool("help", false);
				tappedSubmit = tappedFood1 = tappedFood2 = tappedFood3 = tappedFood4 = tappedReset = tappedHelp = false;
				objectCharacterPlayerSilhouette.SetActive(false);
				StartCoroutine ( CharacterMoveToPosition (objectCharacterPlayerPosSubmit));	// start moving
				yield return null;	// Wait one frame
				yield return new WaitWhile (()=> objectCharacterIsMoving);	// wait for character to finish moving
				break;
			}
			else 
			{
				if (tappedHelp)
				{
					Debug.Log("Tapped help");
					tappedSubmit = tappedFood1 = tappedFood2 = tappedFood3 = tappedFood4 = tappedReset = tappedHelp = false;
					shownHelpBefore = true;
					// Help toggles, so a second tap closes the window.
					animatorWindowHelp.SetBool("help", !animatorWindowHelp.GetBool("help"));
				}

				// When several foods are flagged in one frame, the last check wins, so the
				// highest-numbered food is chosen.
				if (tappedFood1)
				{
					foodConsuming = 0;
					Debug.Log("Tapped food 1");
				}
				if (tappedFood2)
				{
					foodConsuming = 1;
					Debug.Log("Tapped food 2");
				}
				if (tappedFood3)
				{
					foodConsuming = 2;
					Debug.Log("Tapped food 3");
				}
				if (tappedFood4)
				{
					foodConsuming = 3;
					Debug.Log("Tapped food 4");
				}
				if (foodConsuming >= 0)
				{
					// For now, character can only move between foods unless submit
					Debug.Log("Moving to food " + foodConsuming.ToString());
					animatorWindowHelp.SetBool("help", false);
					// The character walks to the food first; whether it eats or returns the food
					// is decided after arrival.
					StartCoroutine ( CharacterMoveToPosition (positionFoodConsume[foodConsuming]));	// start moving
					floatIdleTimer = 0;
					for (int i = 0; i < objectPremotionHand.Length; i++)
					{
						objectPremotionHand[i].SetActive(false);
					}
					yield return null;	// Wait one frame
					yield return new WaitWhile (()=> objectCharacterIsMoving);	// wait for character to finish moving
					foodAt = foodConsuming; 
					foodConsuming = -1;
					// An active food has not been eaten yet, so it is eaten; an inactive one was
					// eaten before, so the character gives it back.
					if (objectFood[foodAt].activeSelf)
					{
						Debug.Log("Eating food " + foodAt.ToString());
						if (objectFood[foodAt].transform.position.x < 0)
						{
							objectFood[foodAt].GetComponent<Animator>().Play("FoodEnterR");
						}
						else
						{
							objectFood[foodAt].GetComponent<Animator>().Play("FoodEnterL");	
						}
						yield return new WaitForSeconds(0.560f);
						GetSoundManager ().PlaySoundEffect (clipEat, 1.0f);
						objectCharacterPlayerParticle.Play();
						objectFood[foodAt].SetActive(false);
						foodConsumed++;
						// Example: start 5, eat x3 gives 15, then eat x4 gives 60.
						inputAnswer *= listMultiplier2[foodAt];
						foodeaten.Add (listMultiplier2[foodAt]);
						foodAt = -1;
						CharacterChangeSprite ();
						objectCharacterPlayerLabel.text = inputAnswer.ToString();
						// The growth animation and evolve sound play only while fewer than four
						// foods are eaten.
						if (foodConsumed < 4)
						{
							animatorPanelGame.Play ("game_playereat");
							yield return new WaitForSeconds(0.4f);
							GetSoundManager ().PlaySoundEffect (clipEvolve, 1.0f);
						}
						objectCharacterPlayer.transform.localScale = Vector3.one;	// To reset playereat animation's delicious anim
					}
					else 
					{
						Debug.Log("Puking out food " + foodAt.ToString());
						GetSoundManager ().PlaySoundEffect (clipEat, 1.0f);
						objectCharacterPlayerParticle.Play();
						objectFood[foodAt].SetActive(true);
						foodConsumed--;
						CharacterChangeSprite ();
						// Divides by the same multiplier that was used to multiply it in, e.g. 60
						// after returning x3 gives 20.
						inputAnswer /= listMultiplier2[foodAt];
						foodeaten.Remove (listMultiplier2[foodAt]);
						objectCharacterPlayerLabel.text = inputAnswer.ToString();
						if (objectFood[foodAt].transform.position.x < 0)
						{
							objectFood[foodAt].GetComponent<Animator>().Play("FoodExitR");
						}
						else
						{
							objectFood[foodAt].GetComponent<Animator>().Play("FoodExitL");	
						}
						yield return new WaitForSeconds(0.9f);
					}
					tappedSubmit = tappedFood1 = tappedFood2 = tappedFood3 = tappedFood4 = tappedReset = tappedHelp = false;
				}
				
				// Fades the screen, restores all four foods, the start number and the character,
				// then fades back in; nothing is submitted.
				if (tappedReset)  // Actually reset
				{
					Debug.Log("Reset question");
					animatorWindowHelp.SetBool("help", false);
					StartCoroutine(ScreenCoverFadeIn());
					yield return new WaitForSeconds(0.9f);
					objectCharacterPlayer.transform.localPosition = objectCharacterPlayerPosInit;
					objectCharacterPlayer.transform.localScale = Vector3.one;
					for (int i = 0; i < 4; i++)
					{
						objectFood[i].SetActive (true);
					}
					inputAnswer = int.Parse(_question.question);
					objectCharacterPlayerLabel.text = _question.question;  // Number that will be eaten
					foodeaten.Clear ();
					foodAt = -1;
					foodConsumed = 0;  
					CharacterChangeSprite ();
					StartCoroutine(ScreenCoverFadeOut());
					yield return new WaitForSeconds(0.9f);
					tappedSubmit = tappedFood1 = tappedFood2 = tappedFood3 = tappedFood4 = tappedReset = tappedHelp = false;
				}

				// Idle
				if (objectPremotionHand.Length > 0)
				{
					floatIdleTimer += Time.deltaTime;

					for (int i = 0; i < objectPremotionHand.Length; i++)
					{
						// && binds before ||, so the hint hands show after 5 idle seconds on
						// difficulty 1 and after 10 seconds on any difficulty; a food tap resets
						// the timer.
						objectPremotionHand[i].SetActive(difficulty == 1 && floatIdleTimer > 5.0f || floatIdleTimer > 10.0f);
					}
				}
			}
			yield return null;
		}

		if (objectPremotionHand.Length > 0)
		{
			for (int i = 0; i < objectPremotionHand.Length; i++)
			{
				objectPremotionHand[i].SetActive(false);
			}	
		}
		animatorWindowHelp.SetBool("help", false);
		// The final product becomes the submitted answer text that GameResult compares.
		userAnswerInput = inputAnswer.ToString ();
		SubmitAnswer ();
	}

	private IEnumerator GameResult(bool isTutorial = false)
	{
		JsonAnswer userAnswer = new JsonAnswer();
		ResponseQuestion_P311 _question = GetCurrentQuestion();
		// Plain string comparison, so the answer text must match the product's decimal form
		// exactly, e.g. "15" to "15".
		bool isAnswerCorrect = userAnswerInput == _question.answer;

		yield return new WaitForSeconds(0.4f);

		if (isAnswerCorrect)
		{
			GetSoundManager ().PlaySoundEffect (clipSuccess, 1.0f);

			animatorPanelGame.Play ("game_victoryhopping");
			yield return new WaitForSeconds(1.2f);
		}
		else 
		{
			GetSoundManager ().PlaySoundEffect (clipFail, 1.0f);

			animatorPanelGame.Play ("game_incorrectshake");
			yield return new WaitForSeconds(1.5f);

			// Normal Mode Only Feedback
			if (GameSetting.IsNormalGameMode())
			{
				// Arrange for Arrow
				Vector3 arrowPos = animatorWindowAnswerArrow.transform.localPosition;
				arrowPos.x = objectCharacterPlayer.transform.localPosition.x;
				animatorWindowAnswerArrow.transform.localPosition = arrowPos;

				Vector3 windowPos = animatorWindowAnswer.transform.localPosition;
				windowPos.y = objectCharacterPlayer.transform.localPosition.y;
				animatorWindowAnswer.transform.localPosition = windowPos;

				// Arrange for fruits
				if (int.Parse(_question.question_object_2) > 0)
				{
					animatorWindowAnswerFruit[0].SetActive(true);
					animatorWindowAnswerFruit[1].SetActive(false);
					animatorWindowAnswerFruit[2].SetActive(true);
					animatorWindowAnswerLabel[0].text = "x" + _question.question_object_1;
					animatorWindowAnswerLabel[2].text = "x" + _question.question_object_2;
				}
				else
				{
					animatorWindowAnswerFruit[0].SetActive(false);
					animatorWindowAnswerFruit[1].SetActive(true);
					animatorWindowAnswerFruit[2].SetActive(false);
					animatorWindowAnswerLabel[1].text = "x" + _question.question_object_1;
				}
				
				animatorWindowAnswerLabel[3].text = _question.question;

				animatorWindowAnswer.SetBool("help", true);

				yield return new WaitForSeconds(2.5f);	// wait up
			}
		}

		if (GameSetting.IsNormalGameMode())
		{
			if (isAnswerCorrect)
			{
				GetSoundManager ().PlaySoundEffect (winningSoundClip, 1.0f);
				if (!isTutorial)
				{
					IncreaseUserCorrectCount();
				}
				userAnswer.correct = "1";
				ShowCorrect();
				// Score shown is the correct count times 1000, e.g. 3 correct shows 3000.
				UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = ((GetUserCorrectCount()) * 1000).ToString();

				yield return new WaitForSeconds(1.0f);
				StartCoroutine(ScreenCoverFadeIn());

				yield return new WaitForSeconds(1.0f);
				if (!isTutorial)
				{
					UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
				}
				else 
				{	
					// In the tutorial the result panel waits for a Submit tap instead of updating
					// progress.
					objectTutorialResult[0].SetActive(true);
					tappedSubmit = false;
					yield return new WaitUntil(() => tappedSubmit);
					objectTutorialResult[0].SetActive(false);
				}
			}
			else
			{
				GetSoundManager ().PlaySoundEffect (losingSoundClip, 1.0f);
				userAnswer.correct = "0";
				ShowWrong();
				yield return new WaitForSeconds(1.0f);
				animatorWindowAnswer.SetBool("help", false);
				StartCoroutine(ScreenCoverFadeIn());

				yield return new WaitForSeconds(1.0f);
				if (!isTutorial)
				{
					UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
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

			// Recording the answer and moving on happen only outside the tutorial.
			if (!isTutorial)
			{
				// End Question and Check If it is Finish
				userAnswer.question_id = _question.id;
				userAnswer.answer = userAnswerInput;
				AddUserAnswerIntoList(userAnswer);
				// In accuracy mode a single wrong answer ends the game and zeroes the
				// correct count.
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
				// A correct tutorial answer starts the real game; a wrong one replays the tutorial
				// from step 0.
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
			// Adaptive mode skips the tutorial branches and always records progress after
			// feedback.
			StartCoroutine(ScreenCoverFadeIn());
			if (isAnswerCorrect)
			{
				GetSoundManager ().PlaySoundEffect (winningSoundClip, 1.0f);

				IncreaseUserCorrectCount();
				userAnswer.correct = "1";
				ShowCorrect();
			}
			else 
			{
				GetSoundManager ().PlaySoundEffect (losingSoundClip, 1.0f);

				userAnswer.correct = "0";
				ShowWrong();

				// Shows the correct multipliers using the same fruit slot layout as the
				// normal-mode correction window.
				panelAnswerDisplayFruit[0].SetActive(int.Parse(_question.question_object_2) > 0);
				panelAnswerDisplayFruit[1].SetActive(int.Parse(_question.question_object_2) <= 0);
				panelAnswerDisplayFruit[2].SetActive(int.Parse(_question.question_object_2) > 0);
				
				panelAnswerDisplayLabel[0].text = "x" + _question.question_object_1;
				panelAnswerDisplayLabel[1].text = "x" + _question.question_object_1;
				panelAnswerDisplayLabel[2].text = "x" + _question.question_object_2;
				panelAnswerDisplayLabel[3].text = _question.question;

				yield return new WaitForSeconds(1.5f);	// wait up
				panelAnswerDisplay.PlayCorrectPanelIn();
				yield return new WaitForSeconds(3.0f);
				panelAnswerDisplay.PlayCorrectPanelOut();
				yield return new WaitForSeconds(0.5f);
			}

			// do-while waits at least one frame, then until the manager's feedback animation
			// finishes.
			do
			{
				yield return null;
			}
			while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());

			// End Question and Check If it is Finish
			userAnswer.question_id = _question.id;
			// Builds a record of what was eaten, e.g. start 5 then x3 and x4 gives "5x 3x 4".
			userAnswer.answer = int.Parse(_question.question).ToString();
			foreach (int i in foodeaten)
			{
				userAnswer.answer += "x " + i.ToString();
			}
			UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
		}
	}

	/// <summary>
	/// Moves the character toward pos by speed times frame time, e.g. 500 at 60 fps is about 8.3
	/// units a frame, and snaps to pos once within one step.
	/// </summary>
	private IEnumerator CharacterMoveToPosition(Vector3 pos)
	{
		objectCharacterIsMoving = true;
		yield return null; // wait 1 frame first
		while (Vector3.Distance(objectCharacterPlayer.transform.localPosition, pos) > objectCharacterPlayerSpeed * Time.deltaTime)
		{
			Vector3 movePos = (pos - objectCharacterPlayer.transform.localPosition).normalized * objectCharacterPlayerSpeed * Time.deltaTime;
			objectCharacterPlayer.transform.localPosition += movePos;
			yield return null;
		}
		objectCharacterPlayer.transform.localPosition = pos;
		objectCharacterIsMoving = false;
	}

	/// <summary>
	/// Shows only the sprite matching foodConsumed; with five sprites, 2 eaten shows index 2 and 4
	/// or more shows index 4.
	/// </summary>
	private void CharacterChangeSprite()
	{
		for (int i = 0; i < objectCharacterPlayerGroupSpriteLevel.Length; i++)
		{
			bool activate = i == foodConsumed;
			if (i == (objectCharacterPlayerGroupSpriteLevel.Length -1))
			{
				activate = foodConsumed >= (objectCharacterPlayerGroupSpriteLevel.Length -1 );
			}
			objectCharacterPlayerGroupSpriteLevel[i].SetActive(activate);
		}
	}

	/// <summary>
	/// Raises the cover's alpha from 0 at the adjust rate each frame, then sets it exactly to 1,
	/// since the loop can stop just below it.
	/// </summary>
	private IEnumerator ScreenCoverFadeIn()
	{
		StopCoroutine(ScreenCoverFadeOut());
		yield return null;
		spriteScreenCover.gameObject.SetActive(true);
		Color tc = spriteScreenCover.color;

		for (float f = 0.0f; f < 1.0f; )
		{
			tc.a = f;
			spriteScreenCover.color = tc;
			yield return null;
			f += spriteScreenCoverOpacityAdjustRate * Time.deltaTime;
		}
		tc.a = 1.0f;
		spriteScreenCover.color = tc;
	}

	/// <summary>
	/// Lowers the alpha from 1 at the same rate, then hides the cover object once fully clear.
	/// </summary>
	private IEnumerator ScreenCoverFadeOut()
	{
		StopCoroutine(ScreenCoverFadeIn());
		yield return null;
		Color tc = spriteScreenCover.color;

		for (float f = 1.0f; f > 0.0f; )
		{
			tc.a = f;
			spriteScreenCover.color = tc;
			yield return null;
			f -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime;
		}
		spriteScreenCover.gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides every tutorial step, shows the one at tutorialIndex if it is in range, then advances
	/// the index only while in tutorial status; outside the tutorial it goes back to 0.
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
		if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
		{
			tutorialIndex++;
		}
		else 
		{
			tutorialIndex = 0;
		}
	}
}
