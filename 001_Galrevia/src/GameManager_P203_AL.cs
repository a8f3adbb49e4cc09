/*
 * Runs a number-bridge puzzle on top of GameManager_ZapZapMath: it deserializes question JSON,
 * picks the current question for the tutorial, dummy, normal or adaptive case, and lays out plank
 * labels plus four draggable answer choices. With holo2 false the planks show a number sequence
 * with blanks at planks 1 and 3 (and 5 in the five-plank layout); with holo2 true they show
 * "question + modifier =" and a blank fifth plank. RunAnimationOfInitializingQuestion arms the
 * submit flag after the intro animations, and Update calls SubmitAnswer once every StepNempty flag
 * is false. The submit coroutines then check the plank texts, animate the character crossing or
 * falling, and record the answer or advance the tutorial through tutorialIndex and
 * GoToNextTutorialStep.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Firebase.RemoteConfig;

public class GameManager_P203_AL : GameManager_ZapZapMath
{
	/// <summary>
	/// Typed wrapper so Newtonsoft fills data with ResponseData_P203 instead of the base
	/// ResponseData.
	/// </summary>
	public class JsonResponse_P203 : JsonResponse
	{
		public ResponseData_P203 data { get; set; }
	}

	/// <summary>
	/// questions is indexed by GetCurrentQuestionIndex in normal mode; all_questions groups
	/// questions by difficulty and is read in adaptive mode.
	/// </summary>
	public class ResponseData_P203 : ResponseData
	{
		public List<ResponseQuestion_P203> questions { get; set; }
		public List<ResponseQuestion_P203_Question> all_questions { get; set; }
	}

	/// <summary>
	/// One difficulty group. difficulty stays a string: DeserializeObjectFromJson parses it to int,
	/// while GetQuestions matches it as text.
	/// </summary>
	public class ResponseQuestion_P203_Question
	{
		public string difficulty { get; set; }
		public List<ResponseQuestion_P203> questions { get; set; }
	}

	/// <summary>
	/// In the sequence layout option_1 to option_5 are the sequence values in plank order, with
	/// option_2 and option_4 shown as given; in the addition layout question and question_modifier
	/// are the two addends.
	/// </summary>
	public class ResponseQuestion_P203 : ResponseQuestion
	{
		public string question_option_1;
		public string question_option_2;
		public string question_option_3;
		public string question_option_4;
		public string question_option_5;
		public string question_modifier;
	}

	/// <summary>
	/// Set on each deserialize and read by GetQuestions, GetQuestionResponseData and
	/// GetCurrentQuestion, so it must be filled before any question is laid out.
	/// </summary>
	private JsonResponse_P203 questionData;
	private List<ResponseQuestion_P203> dummyQuestionList;
	/// <summary>
	/// Index of the next tutorialStepObjectList entry to show; GoToNextTutorialStep shows that
	/// entry and then increments it.
	/// </summary>
	private int tutorialIndex;
	public List<GameObject> tutorialStepObjectList = new List<GameObject>();

	public AudioClip bridgedissapear;
	public AudioClip splashsound;
	public Animator stepsanim;
	public Animator answerinanim;
	public Animator characteranim;
	public Animator treasureanim;

	public UI2DSprite step1;
	public UI2DSprite step2;
	public UI2DSprite step3;
	public UI2DSprite step4;
	public UI2DSprite step5;
	/// <summary>
	/// Scaled to x 1 for the three-plank layout and to x 0.5 for the five-plank layouts in
	/// InitializeQuestion.
	/// </summary>
	public List<UI2DSprite> gameplankbody = new List<UI2DSprite>();

	public NewBridgeDrag_AL answerchoice1;
	public NewBridgeDrag_AL answerchoice2;
	public NewBridgeDrag_AL answerchoice3;
	public NewBridgeDrag_AL answerchoice4;

	public float timer;
	public float timelimit;
	public UI2DSprite answer1;
	public UI2DSprite answer2;
	public UI2DSprite answer3;
	public UI2DSprite answer4;

	/// <summary>
	/// The plank texts; both submit coroutines compare these strings with the question options to
	/// decide correctness.
	/// </summary>
	public UILabel step1num;
	public UILabel step2num;
	public UILabel step3num;
	public UILabel step4num;
	public UILabel step5num;
	public UILabel ans1label;
	public UILabel ans2label;
	public UILabel ans3label;
	public UILabel ans4label;

	public GameObject character;
	public UILabel showcorrectlabel;
	/// <summary>
	/// Indices 0 to 2 fill the three-plank panel under show3, and indices 3 to 7 fill the
	/// five-plank panel under show5, so the list needs at least eight entries.
	/// </summary>
	public List<UILabel> showcorrectplanklabel = new List<UILabel>();
	public GameObject show3;
	public GameObject show5;

	private string[] split;

	public GameObject hand;
	/// <summary>
	/// Accumulates frame time while handbool is true; Update shows the hint hand when it reaches
	/// the threshold and starts it again from zero.
	/// </summary>
	public float handtimer;
	public bool handbool;

	/// <summary>
	/// True means the plank is a blank still waiting for a value. Update submits only when all five
	/// are false and submit is true.
	/// </summary>
	public bool Step1empty;
	public bool Step2empty;
	public bool Step3empty;
	public bool Step4empty;
	public bool Step5empty;
	public bool enabledrag;

	public int curdiff;
	/// <summary>
	/// Selects the addition layout when true and the sequence layout when false, in
	/// InitializeQuestion and in both submit coroutines.
	/// </summary>
	public bool holo2;
	Vector3 ans1defaultpos;
	Vector3 ans2defaultpos;
	Vector3 ans3defaultpos;
	Vector3 ans4defaultpos;
	public BoxCollider2D submitcollider;
	public GameObject transition;
	public GameObject tutorialsuccess;
		
	/// <summary>
	/// Armed at the end of RunAnimationOfInitializingQuestion; Update clears it when submitting so
	/// SubmitAnswer fires once per question.
	/// </summary>
	public bool submit;

	public bool input = false;
	public bool playedtutorial;
	Vector3 submittextup;
	Vector3 resettextup;
	public CorrectAnswerDisplay correctAnsDisplay;

	//Initialize the data of the specific game.
	protected override void DeserializeObjectFromJson(string jsonString)
	{
		// In adaptive mode every group in all_questions is counted by difficulty. Example: groups
		// "1" with 8 questions and "2" with 6 give {1: 8, 2: 6}. A non-numeric difficulty makes
		// int.Parse throw, and two groups with the same difficulty make Dictionary.Add throw.
		questionData = JsonConvert.DeserializeObject<JsonResponse_P203>(jsonString);

		if (GameSetting.IsAdaptiveLearningMode())
		{
			if (AdaptiveLearningManager.Instance.GetIsOnline())
			{
				// Online setup gets the response data and totalGameTime only when online, while
				// the per-difficulty counts below are registered either way.
				AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
			}
			Dictionary<int, int> totalQuestionByDifficultyLevel = new Dictionary<int, int>();
			for (int i = 0, iMax = questionData.data.all_questions.Count; i < iMax; i++)
			{
				totalQuestionByDifficultyLevel.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
			}
			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionByDifficultyLevel);
		}
	}

	/// <summary>
	/// Linear search by exact string, so "01" does not match a level of 1. Returns null when no
	/// group matches, and the caller then fails when it indexes the list.
	/// </summary>
	private List<ResponseQuestion_P203> GetQuestions(string difficulty)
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
	/// Outside the tutorial it returns a dummy entry, or the normal-mode entry, or the adaptive
	/// entry at the manager's difficulty and index. In the tutorial, or when neither mode applies,
	/// it builds a fixed question: the sequence 15, 25, 35, 45, 55, or 500 + 100 for the addition
	/// layout, whose options stay null.
	/// </summary>
	protected ResponseQuestion_P203 GetCurrentQuestion()
	{
		if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
		{
			if (!useDummyData)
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
						List<ResponseQuestion_P203> questions = GetQuestions(currentDifficultyLevel.ToString());
						int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
						return questions[currentQuestionIndex];
					}
				}
			}
			else
			{
				return dummyQuestionList[GetCurrentQuestionIndex()];
			}
		}

		ResponseQuestion_P203 emptyQuestion;
		emptyQuestion = new ResponseQuestion_P203();
		// These values are what the tutorial plays. With difficulty 1 or 2 the planks read blank,
		// 25, blank, and the answers are 15 and 35; the addition layout expects 600.
		emptyQuestion.question = "500";
		emptyQuestion.answer = "600";
		emptyQuestion.difficulty = "1";
		emptyQuestion.question_modifier = "100";
		if (!holo2)
		{
			emptyQuestion.question_option_1 = "15";
			emptyQuestion.question_option_2 = "25";
			emptyQuestion.question_option_3 = "35";
			emptyQuestion.question_option_4 = "45";
			emptyQuestion.question_option_5 = "55";
		}

		return emptyQuestion;
	}

	protected override void OnStart()
	{
			// Resets the hint and tutorial state and turns input on before the game's music and
			// voice-over are started.
			handbool = false;
			hand.SetActive(false);
			playedtutorial = false;
			input = true;
			GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
			SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
		}

	/// <summary>
	/// In adaptive mode the manager calls InitializeQuestion itself for new and replayed questions,
	/// which is why RunAnimationOfSubmittingAnswer calls NextQuestion only in normal mode.
	/// </summary>
	protected override void SetUpGame()
	{
		//initial setting
		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
			AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
		}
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

	/// <summary>
	/// Builds the board for the current question. The sequence layout reads the difficulty from
	/// AdaptiveLearningManager whatever the game mode: 1 or 2 gives three planks, and 3 to 5 gives
	/// five. It then fills distractors, writes the true missing values into random slots, resets
	/// positions and starts the intro coroutine.
	/// </summary>
	protected override void InitializeQuestion()
	{
		ResponseQuestion_P203 _currentQuestion = GetCurrentQuestion();
		// Planks 1, 3 and 5 are the ones the tutorial's wrong path tints red, so their label
		// colour is restored to white here.
		step1num.color = new Vector4(1, 1, 1, 1);
		step3num.color = new Vector4(1, 1, 1, 1);
		step5num.color = new Vector4(1, 1, 1, 1);

		if (!holo2)
		{
			stepsanim.enabled = true;
			answerchoice1.gameObject.SetActive(true);
			answerchoice2.gameObject.SetActive(true);
			answerchoice3.gameObject.SetActive(true);
			answerchoice4.gameObject.SetActive(true);
			// The submit coroutines hide every choice whose step is above zero, so step goes back
			// to zero for each new question.
			answerchoice1.step = 0;
			answerchoice2.step = 0;
			answerchoice3.step = 0;
			answerchoice4.step = 0;
			// Cached difficulty for this question; the addition layout sets it to 5.
			curdiff = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
			if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
			{
				stepsanim.Play("Diff12QuestionIN", 0, 0f);
				step1num.text = string.Empty;
				step2num.text = _currentQuestion.question_option_2;
				step3num.text = string.Empty;

				// Only planks 1 and 3 are blanks here; planks 4 and 5 are not used in this layout
				// and are marked filled so Update waits only on the two blanks.
				Step1empty = true;
				Step3empty = true;
				Step2empty = false;
				Step4empty = false;
				Step5empty = false;

				// Full-width planks for the three-plank bridge; the five-plank branches below
				// halve the x scale.
				foreach (UI2DSprite planks in gameplankbody)
				{
					planks.transform.localScale = new Vector3(1, 1, 1);
				}
			}
			else if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4)
			{
				stepsanim.Play("Diff34QuestionIN", 0, 0f);
				step1num.text = string.Empty;
				step2num.text = _currentQuestion.question_option_2;
				step3num.text = string.Empty;
				step4num.text = _currentQuestion.question_option_4;
				step5num.text = string.Empty;

				Step1empty = true;
				Step3empty = true;
				Step5empty = true;
				Step2empty = false;
				Step4empty = false;

				foreach (UI2DSprite planks in gameplankbody)
				{
					planks.transform.localScale = new Vector3(.5f, 1, 1);
				}

			}

			else if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
			{
				step1num.text = string.Empty;
				step2num.text = _currentQuestion.question_option_2;
				step3num.text = string.Empty;
				step4num.text = _currentQuestion.question_option_4;
				step5num.text = string.Empty;

				Step1empty = true;
				Step3empty = true;
				Step5empty = true;
				Step2empty = false;
				Step4empty = false;

				stepsanim.Play("Diff5QuestionIN", 0, 0f);

				foreach (UI2DSprite planks in gameplankbody)
				{
					planks.transform.localScale = new Vector3(.5f, 1, 1);
				}
			}

			// Random.Range with int arguments excludes the maximum, so each draw is a slot from 1
			// to 4. The loops redraw until the three slots differ, for example 2, 4, 1. The first
			// slot gets option_1, the second option_3, and the third option_5 (used only in the
			// five-plank layout).
			int randomans1value = UnityEngine.Random.Range(1, 5);
			int randomans2value;
			do
			{
				randomans2value = UnityEngine.Random.Range(1, 5);
			}
			while (randomans1value == randomans2value);
			int randomans3value;
			do
			{
				randomans3value = UnityEngine.Random.Range(1, 5);
			}
			while (randomans1value == randomans3value || randomans2value == randomans3value);

			// The distractors are drawn from between the lowest and highest pattern values, so
			// they look plausible. Each loop repeats until its label differs from the other three.
			// That needs at least four distinct integers in the range, so a narrower range is
			// widened to four. Example: options 15 and 35 give draws from 15 to 34.
			if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
			{
				int lowpattern = int.Parse(_currentQuestion.question_option_1);
				int highpattern = int.Parse(_currentQuestion.question_option_3);
				if (Mathf.Abs(highpattern - lowpattern) < 4)
				{
					// Example: options 20 and 22 differ by 2, so highpattern becomes 24 and the
					// draws run from 20 to 23, enough room for four distinct labels.
					highpattern = lowpattern + (highpattern < lowpattern ? -4 : 4);
				}
				// The labels still hold the previous question's texts when this first loop runs,
				// so ans1 is also kept away from those old values until the later loops replace
				// them.
				do
				{
					ans1label.text = UnityEngine.Random.Range(lowpattern, highpattern).ToString();
				}

				while (ans1label.text == ans2label.text || ans1label.text == ans3label.text || ans1label.text == ans4label.text);

				do
				{
					ans2label.text = UnityEngine.Random.Range(lowpattern, highpattern).ToString();
				}

				while (ans2label.text == ans1label.text || ans2label.text == ans3label.text || ans2label.text == ans4label.text);

				do
				{
					ans3label.text = UnityEngine.Random.Range(lowpattern, highpattern).ToString();
				}

				while (ans3label.text == ans1label.text || ans3label.text == ans2label.text || ans3label.text == ans4label.text);

				do
				{
					ans4label.text = UnityEngine.Random.Range(lowpattern, highpattern).ToString();
				}
				while (ans4label.text == ans1label.text || ans4label.text == ans2label.text || ans4label.text == ans3label.text);

			}

			else
			{

				// In the five-plank layouts distractors come from option_1 up to, but not
				// including, option_5. Example: 10 and 50 give draws from 10 to 49.
				do
				{
					ans1label.text = UnityEngine.Random.Range(int.Parse(_currentQuestion.question_option_1), int.Parse(_currentQuestion.question_option_5)).ToString();
				}


				while (ans1label.text == ans2label.text || ans1label.text == ans3label.text || ans1label.text == ans4label.text);

				do
				{
					ans2label.text = UnityEngine.Random.Range(int.Parse(_currentQuestion.question_option_1), int.Parse(_currentQuestion.question_option_5)).ToString();
				}
				while (ans2label.text == ans1label.text || ans2label.text == ans3label.text || ans2label.text == ans4label.text);

				do
				{
					ans3label.text = UnityEngine.Random.Range(int.Parse(_currentQuestion.question_option_1), int.Parse(_currentQuestion.question_option_5)).ToString();
				}
				while (ans3label.text == ans1label.text || ans3label.text == ans2label.text || ans3label.text == ans4label.text);

				do
				{
					ans4label.text = UnityEngine.Random.Range(int.Parse(_currentQuestion.question_option_1), int.Parse(_currentQuestion.question_option_5)).ToString();
				}
				while (ans4label.text == ans1label.text || ans4label.text == ans2label.text || ans4label.text == ans3label.text);

			}

			// The slots picked above now get the true missing values and overwrite their
			// distractors: two values on the three-plank bridge, three on the five-plank one. The
			// remaining slots keep their random numbers.
			if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
			{

				if (randomans1value == 1)
				{
					ans1label.text = _currentQuestion.question_option_1;
				}

				if (randomans1value == 2)
				{
					ans2label.text = _currentQuestion.question_option_1;
				}

				if (randomans1value == 3)
				{
					ans3label.text = _currentQuestion.question_option_1;
				}

				if (randomans1value == 4)
				{
					ans4label.text = _currentQuestion.question_option_1;
				}

				if (randomans2value == 1)
				{
					ans1label.text = _currentQuestion.question_option_3;
				}

				if (randomans2value == 2)
				{
					ans2label.text = _currentQuestion.question_option_3;
				}

				if (randomans2value == 3)
				{
					ans3label.text = _currentQuestion.question_option_3;
				}

				if (randomans2value == 4)
				{
					ans4label.text = _currentQuestion.question_option_3;
				}
			}
			else
			{

				if (randomans1value == 1)
				{
					ans1label.text = _currentQuestion.question_option_1;
				}

				if (randomans1value == 2)
				{
					ans2label.text = _currentQuestion.question_option_1;
				}

				if (randomans1value == 3)
				{
					ans3label.text = _currentQuestion.question_option_1;
				}

				if (randomans1value == 4)
				{
					ans4label.text = _currentQuestion.question_option_1;
				}

				if (randomans2value == 1)
				{
					ans1label.text = _currentQuestion.question_option_3;
				}

				if (randomans2value == 2)
				{
					ans2label.text = _currentQuestion.question_option_3;
				}

				if (randomans2value == 3)
				{
					ans3label.text = _currentQuestion.question_option_3;
				}

				if (randomans2value == 4)
				{
					ans4label.text = _currentQuestion.question_option_3;
				}

				if (randomans3value == 1)
				{
					ans1label.text = _currentQuestion.question_option_5;
				}

				if (randomans3value == 2)
				{
					ans2label.text = _currentQuestion.question_option_5;
				}

				if (randomans3value == 3)
				{
					ans3label.text = _currentQuestion.question_option_5;
				}

				if (randomans3value == 4)
				{
					ans4label.text = _currentQuestion.question_option_5;
				}
			}

			// All four choices go back to the same local start position, so a choice dragged onto
			// a plank last round starts fresh.
			answerchoice1.transform.localPosition = new Vector3(0, -150, 0);
			answerchoice2.transform.localPosition = new Vector3(0, -150, 0);
			answerchoice3.transform.localPosition = new Vector3(0, -150, 0);
			answerchoice4.transform.localPosition = new Vector3(0, -150, 0);


			// The character starts off-screen at x -900 and walks for 1 s to -438.
			// RunAnimationOfInitializingQuestion switches to idle after the same 1 s.
			character.transform.localPosition = new Vector3(-900, -194, 0);
			TweenPosition.Begin(character, 1f, new Vector3(-438, -194, 0));
			characteranim.Play("Han Walk", 0, 0.0f);
		}
        else
        {
			// Addition layout: the planks read question, "+", modifier, "=", and only plank 5 is
			// blank, so only Step5empty starts true.
			stepsanim.enabled = true;
			answerchoice1.gameObject.SetActive(true);
			answerchoice2.gameObject.SetActive(true);
			answerchoice3.gameObject.SetActive(true);
			answerchoice4.gameObject.SetActive(true);
			answerchoice1.step = 0;
			answerchoice2.step = 0;
			answerchoice3.step = 0;
			answerchoice4.step = 0;
			step1num.text = _currentQuestion.question;
			step2num.text = "+";
			step3num.text = _currentQuestion.question_modifier;
			step4num.text = "=";
			step5num.text = string.Empty;
			curdiff = 5;
			Step1empty = false;
			Step2empty = false;
			Step3empty = false;
			Step4empty = false;
			Step5empty = true;
			// Returns the treasure animator to its default state, since a correct answer in this
			// layout plays "chestopen".
			treasureanim.Play("New State");
			do
			{
				ans1label.text = UnityEngine.Random.Range(int.Parse(_currentQuestion.question) + int.Parse(_currentQuestion.question_modifier) + 100, int.Parse(_currentQuestion.question) + int.Parse(_currentQuestion.question_modifier) - 100).ToString();
			}

			while (ans1label.text == ans2label.text || ans1label.text == ans3label.text || ans1label.text == ans4label.text);

			do
			{
				ans2label.text = UnityEngine.Random.Range(int.Parse(_currentQuestion.question) + int.Parse(_currentQuestion.question_modifier) + 100, int.Parse(_currentQuestion.question) + int.Parse(_currentQuestion.question_modifier) - 100).ToString();
			}

			while (ans2label.text == ans1label.text || ans2label.text == ans3label.text || ans2label.text == ans4label.text);

			do
			{
				ans3label.text = UnityEngine.Random.Range(int.Parse(_currentQuestion.question) + int.Parse(_currentQuestion.question_modifier) + 100, int.Parse(_currentQuestion.question) + int.Parse(_currentQuestion.question_modifier) - 100).ToString();
			}

			while (ans3label.text == ans1label.text || ans3label.text == ans2label.text || ans3label.text == ans4label.text);

			do
			{
				ans4label.text = UnityEngine.Random.Range(int.Parse(_currentQuestion.question) + int.Parse(_currentQuestion.question_modifier) + 100, int.Parse(_currentQuestion.question) + int.Parse(_currentQuestion.question_modifier) - 100).ToString();
			}
			while (ans4label.text == ans1label.text || ans4label.text == ans2label.text || ans4label.text == ans3label.text);

			// The sum goes into one random slot from 1 to 4. Example: 500 and 100 put "600" in
			// that slot, and the other three keep their distractors.
			int randomansvalue = UnityEngine.Random.Range(1, 5);
			Debug.Log(randomansvalue);

			if (randomansvalue == 1)
			{
				ans1label.text = (int.Parse(_currentQuestion.question) + int.Parse(_currentQuestion.question_modifier)).ToString();
			}

			else if (randomansvalue == 2)
			{
				ans2label.text = (int.Parse(_currentQuestion.question) + int.Parse(_currentQuestion.question_modifier)).ToString();
			}

			else if (randomansvalue == 3)
			{
				ans3label.text = (int.Parse(_currentQuestion.question) + int.Parse(_currentQuestion.question_modifier)).ToString();
			}

			else if (randomansvalue == 4)
			{
				ans4label.text = (int.Parse(_currentQuestion.question) + int.Parse(_currentQuestion.question_modifier)).ToString();
			}

			stepsanim.Play("Bridge2QuestionIN", 0, 0f);

			answerchoice1.transform.localPosition = new Vector3(0, -150, 0);
			answerchoice2.transform.localPosition = new Vector3(0, -150, 0);
			answerchoice3.transform.localPosition = new Vector3(0, -150, 0);
			answerchoice4.transform.localPosition = new Vector3(0, -150, 0);


			character.transform.localPosition = new Vector3(-900, -194, 0);
			TweenPosition.Begin(character, 1f, new Vector3(-438, -194, 0));
			characteranim.Play("Han Walk", 0, 0.0f);
		}
		

		// The adaptive manager is told the question is ready only after the labels are final.
		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}

		// This coroutine runs about 4.8 s of intro animation before it arms submit and the hint
		// timer.
		StartCoroutine(RunAnimationOfInitializingQuestion());
	}

	/// <summary>
	/// Runs in tutorial status, so InitializeQuestion lays out the fixed question. tutorialIndex is
	/// reset to 0 so GoToNextTutorialStep shows the first step object and leaves the index at 1.
	/// </summary>
	protected override void ProceedToGameTutorial()
	{
		InitializeQuestion();
		tutorialIndex = 0;
		GoToNextTutorialStep();
	}

	/// <summary>
	/// Lays out the first real question, then hands control to the base StartGame.
	/// </summary>
	protected override void ProceedToPlayingGame()
	{
		InitializeQuestion();
		StartGame();
	}

	protected override void OnAnswerSubmitted()
	{

	}

	/// <summary>
	/// Normal and adaptive play use the full feedback coroutine; the tutorial has its own below.
	/// </summary>
	protected override void RunSubmittingAnswer()
	{
		StartCoroutine(RunAnimationOfSubmittingAnswer());
	}

	protected override void RunSubmittingAnswerForTutorial()
	{
		StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
	}

	/// <summary>
	/// Each next question is simply a fresh layout through InitializeQuestion.
	/// </summary>
	protected override void RunNextQuestionAnimation()
	{
		InitializeQuestion();
	}

	/// <summary>
	/// Five entries with difficulties 1 to 5 that set only id, question and difficulty.
	/// GetCurrentQuestion indexes them by GetCurrentQuestionIndex when useDummyData is set.
	/// </summary>
	protected override void GenerateDummyQuestions()
	{
		dummyQuestionList = new List<ResponseQuestion_P203>();

		ResponseQuestion_P203 dummyQuestion1 = new ResponseQuestion_P203();
		dummyQuestion1.id = "1";
		dummyQuestion1.question = "3";
		dummyQuestion1.difficulty = "1";
		dummyQuestionList.Add(dummyQuestion1);

		ResponseQuestion_P203 dummyQuestion2 = new ResponseQuestion_P203();
		dummyQuestion2.id = "2";
		dummyQuestion2.question = "6";
		dummyQuestion2.difficulty = "2";
		dummyQuestionList.Add(dummyQuestion2);

		ResponseQuestion_P203 dummyQuestion3 = new ResponseQuestion_P203();
		dummyQuestion3.id = "3";
		dummyQuestion3.question = "2";
		dummyQuestion3.difficulty = "3";
		dummyQuestionList.Add(dummyQuestion3);

		ResponseQuestion_P203 dummyQuestion4 = new ResponseQuestion_P203();
		dummyQuestion4.id = "4";
		dummyQuestion4.question = "7";
		dummyQuestion4.difficulty = "4";
		dummyQuestionList.Add(dummyQuestion4);

		ResponseQuestion_P203 dummyQuestion5 = new ResponseQuestion_P203();
		dummyQuestion5.id = "5";
		dummyQuestion5.question = "5";
		dummyQuestion5.difficulty = "5";
		dummyQuestionList.Add(dummyQuestion5);
	}

	/// <summary>
	/// Runs every frame. It first gates submission, then drives the hint hand.
	/// </summary>
	private void Update()
	{
		if (!Step1empty && !Step2empty && !Step3empty && !Step4empty && !Step5empty && submit)
		{
			// All flags go true and submit goes false before SubmitAnswer, so the next frame
			// cannot submit the same question again.
			Step1empty = true;
			Step2empty = true;
			Step3empty = true;
			Step4empty = true;
			Step5empty = true;
			submit = false;
			SubmitAnswer();
		}

		if (handbool)
		{
			handtimer += Time.deltaTime;
			// At difficulty 1 the hint appears every 5 s while handbool is set, and at other
			// levels every 10 s. At level 1 the timer is reset at 5 s, so it never reaches the 10
			// s branch.
			if (handtimer >= 5f && AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
			{
				handtimer = 0f;
				hand.SetActive(true);
			}
			else if (handtimer >= 10f)
			{
				handtimer = 0f;
				hand.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Waits 1 s for the walk-in tween, plays idle for 2.16 s, then plays the answer entrance for
	/// 1.66 s. Input is accepted for submission only after these 4.82 s.
	/// </summary>
	private IEnumerator RunAnimationOfInitializingQuestion()
	{
		yield return new WaitForSeconds(1.0f);
		characteranim.Play("Han Idle 1", 0, 0.0f);
		yield return new WaitForSeconds(2.16f);
		answerinanim.enabled = true;
		answerinanim.Play("AnswerIn", 0, 0f);
		yield return new WaitForSeconds(1.66f);
		answerinanim.enabled = false;
		submit = true;
		handbool = true;
	}

	/// <summary>
	/// Hides the choices placed on planks, restores plank alpha and checks the answer. It then
	/// animates success or failure, records a JsonAnswer with correct "1" or "0", paces by game
	/// mode, updates the progress bar, and in normal mode scores and moves on.
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswer()
	{
		bool isAnswerCorrect = false;
		JsonAnswer userAnswer = new JsonAnswer();
		handbool = false;
		hand.SetActive(false);

		ResponseQuestion_P203 _currentQuestion = GetCurrentQuestion();

		if (answerchoice1.step > 0)
		{
			answerchoice1.gameObject.SetActive(false);
		}
		if (answerchoice2.step > 0)
		{
			answerchoice2.gameObject.SetActive(false);
		}
		if (answerchoice3.step > 0)
		{
			answerchoice3.gameObject.SetActive(false);
		}
		if (answerchoice4.step > 0)
		{
			answerchoice4.gameObject.SetActive(false);
		}
		// A previous wrong answer faded one plank almost to invisible, so every plank is made
		// opaque again before judging.
		step1.alpha = 1;
		step2.alpha = 1;
		step3.alpha = 1;
		step4.alpha = 1;
		step5.alpha = 1;

        if (!holo2)
        {
			// The sequence counts when it reads forward or backward. With the tutorial's 15, 25,
			// 35, both 15, 25, 35 and 35, 25, 15 are correct. userAnswer.answer joins the plank
			// texts with " , ".
			if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
			{
				userAnswer.answer = step1num.text + " , " + step2num.text + " , " + step3num.text;
				if (step1num.text == _currentQuestion.question_option_1 && step2num.text == _currentQuestion.question_option_2 && step3num.text == _currentQuestion.question_option_3)
				{
					isAnswerCorrect = true;
					userAnswer.answer = step1num.text + " , " + step2num.text + " , " + step3num.text;
				}
				else if (step1num.text == _currentQuestion.question_option_3 && step2num.text == _currentQuestion.question_option_2 && step3num.text == _currentQuestion.question_option_1)
				{
					isAnswerCorrect = true;
					userAnswer.answer = step1num.text + " , " + step2num.text + " , " + step3num.text;
				}
			}

			if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
			{
				userAnswer.answer = step1num.text + " , " + step2num.text + " , " + step3num.text + " , " + step4num.text + " , " + step5num.text;
				if (step1num.text == _currentQuestion.question_option_1 && step2num.text == _currentQuestion.question_option_2 && step3num.text == _currentQuestion.question_option_3 && step4num.text == _currentQuestion.question_option_4 && step5num.text == _currentQuestion.question_option_5)
				{
					isAnswerCorrect = true;
					userAnswer.answer = step1num.text + " , " + step2num.text + " , " + step3num.text + " , " + step4num.text + " , " + step5num.text;
				}
				else if (step1num.text == _currentQuestion.question_option_5 && step2num.text == _currentQuestion.question_option_4 && step3num.text == _currentQuestion.question_option_3 && step4num.text == _currentQuestion.question_option_2 && step5num.text == _currentQuestion.question_option_1)
				{
					isAnswerCorrect = true;
					userAnswer.answer = step1num.text + " , " + step2num.text + " , " + step3num.text + " , " + step4num.text + " , " + step5num.text;
				}
			}
		}
        else
        {
			// Only the fifth plank is judged, as an integer. int.Parse throws FormatException if
			// its text is not a whole number.
			if (int.Parse(step5num.text) == int.Parse(_currentQuestion.question) + int.Parse(_currentQuestion.question_modifier))
			{
				isAnswerCorrect = true;
			}
			userAnswer.answer = (step5num.text);
			
		}
		Debug.Log(userAnswer.answer);

		if (isAnswerCorrect)
		{
			answerchoice1.gameObject.SetActive(true);
			answerchoice2.gameObject.SetActive(true);
			answerchoice3.gameObject.SetActive(true);
			answerchoice4.gameObject.SetActive(true);

			// In the addition layout the later Begin call sends the character to x 327 instead of
			// 434.
			TweenPosition.Begin(character, 1.5f, new Vector3(434, -194, 0));
			if (holo2)
			{
				TweenPosition.Begin(character, 1.5f, new Vector3(327, -194, 0));
			}
			characteranim.Play("Han Walk", 0, 0.0f);
			yield return new WaitForSeconds(1.5f);
			characteranim.Play("Han Right", 0, 0.0f);
			GetSoundManager().PlaySoundEffect(winningSoundClip);
			if (holo2)
			{
				treasureanim.Play("chestopen", 0, 0.0f);
			}
			ShowCorrect();

			userAnswer.correct = "1";
			userAnswer.question_id = _currentQuestion.id;
			AddUserAnswerIntoList(userAnswer);
		}
		else
		{
			// On failure the character walks to the first blank plank, checked in the order 1, 3,
			// 5, whose text differs from the forward option. That plank fades and the character
			// drops to y -1200. Example: five planks with plank 1 right and plank 3 wrong give a
			// 0.75 s walk to x -4 and fade step3.
			stepsanim.enabled = false;
			if (!holo2)
			{
				if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
				{
					if (step1num.text != _currentQuestion.question_option_1)
					{
						Debug.Log("d1");
						TweenPosition.Begin(character, 0.25f, new Vector3(-254, -194, 0));
						characteranim.Play("Han Walk", 0, 0.0f);
						yield return new WaitForSeconds(0.25f);
						characteranim.Play("Han Wrong", 0, 0.0f);
						TweenAlpha.Begin(step1.gameObject, 0.2f, 0.005f, 0);
						GetSoundManager().PlaySoundEffect(bridgedissapear);
						yield return new WaitForSeconds(0.3f);
						// Keeps the current x so the fall goes straight down from the plank the
						// character reached.
						TweenPosition.Begin(character, 0.3f, new Vector3(character.transform.localPosition.x, -1200, 0));
					}
					else if (step3num.text != _currentQuestion.question_option_3)
					{
						Debug.Log("d3");
						TweenPosition.Begin(character, 0.75f, new Vector3(-4, -194, 0));
						characteranim.Play("Han Walk", 0, 0.0f);
						yield return new WaitForSeconds(0.75f);
						characteranim.Play("Han Wrong", 0, 0.0f);
						TweenAlpha.Begin(step3.gameObject, 0.2f, 0.005f, 0);
						GetSoundManager().PlaySoundEffect(bridgedissapear);
						yield return new WaitForSeconds(0.3f);
						TweenPosition.Begin(character, 0.3f, new Vector3(character.transform.localPosition.x, -1200, 0));
					}
					else if (step5num.text != _currentQuestion.question_option_5)
					{
						Debug.Log("d5");
						TweenPosition.Begin(character, 1.25f, new Vector3(244, -194, 0));
						characteranim.Play("Han Walk", 0, 0.0f);
						yield return new WaitForSeconds(1.25f);
						characteranim.Play("Han Wrong", 0, 0.0f);
						TweenAlpha.Begin(step5.gameObject, 0.2f, 0.005f, 0);
						GetSoundManager().PlaySoundEffect(bridgedissapear);
						yield return new WaitForSeconds(0.3f);
						TweenPosition.Begin(character, 0.3f, new Vector3(character.transform.localPosition.x, -1200, 0));
					}

				}
				if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
				{
					if (step1num.text != _currentQuestion.question_option_1)
					{


						TweenPosition.Begin(character, 0.25f, new Vector3(-225, -194, 0));
						characteranim.Play("Han Walk", 0, 0.0f);
						yield return new WaitForSeconds(0.25f);
						characteranim.Play("Han Wrong", 0, 0.0f);
						TweenAlpha.Begin(step1.gameObject, 0.2f, 0.005f, 0);
						GetSoundManager().PlaySoundEffect(bridgedissapear);
						yield return new WaitForSeconds(0.3f);
						TweenPosition.Begin(character, 0.3f, new Vector3(character.transform.localPosition.x, -1200, 0));
						Debug.Log("dcc");
					}
					else if (step3num.text != _currentQuestion.question_option_3)
					{
						TweenPosition.Begin(character, 0.75f, new Vector3(200, -194, 0));
						characteranim.Play("Han Walk", 0, 0.0f);
						yield return new WaitForSeconds(0.75f);
						characteranim.Play("Han Wrong", 0, 0.0f);
						TweenAlpha.Begin(step3.gameObject, 0.2f, 0.005f, 0);
						GetSoundManager().PlaySoundEffect(bridgedissapear);
						yield return new WaitForSeconds(0.3f);
						TweenPosition.Begin(character, 0.3f, new Vector3(character.transform.localPosition.x, -1200, 0));
					}
				}
			}
            else
            {
				TweenPosition.Begin(character, 2f, new Vector3(244, -194, 0));
				characteranim.Play("Han Walk", 0, 0.0f);
				yield return new WaitForSeconds(2);
				characteranim.Play("Han Wrong", 0, 0.0f);
				TweenAlpha.Begin(step5.gameObject, 0.2f, 0.005f, 0);
				GetSoundManager().PlaySoundEffect(bridgedissapear);
				yield return new WaitForSeconds(0.3f);
				TweenPosition.Begin(character, 0.3f, new Vector3(character.transform.localPosition.x, -1200, 0));

			}
			// Splash, wrong-answer feedback and losing sound play together once the fall has
			// started.
			yield return new WaitForSeconds(0.2f);
			GetSoundManager().PlaySoundEffect(splashsound);
			ShowWrong();
			GetSoundManager().PlaySoundEffect(losingSoundClip);

			yield return new WaitForSeconds(1.45f);
			// Fills the correct-answer panel. Difficulty 1 or 2 shows the three-plank panel with
			// labels 0 to 2; higher levels and the addition layout use the five-plank panel with
			// labels 3 to 7.
			if (!holo2)
			{
				if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() <= 2)
				{
					showcorrectlabel.text = "? ," + " " + _currentQuestion.question_option_2 + " ," + " " + "?";
					show3.SetActive(true);
					show5.SetActive(false);
					showcorrectplanklabel[0].text = _currentQuestion.question_option_1;
					showcorrectplanklabel[1].text = _currentQuestion.question_option_2;
					showcorrectplanklabel[2].text = _currentQuestion.question_option_3;
				}

				else
				{
					showcorrectlabel.text = "? ," + " " + _currentQuestion.question_option_2 + " ," + " " + "?" + " ," + " " + _currentQuestion.question_option_4 + " ," + " " + "? ";
					show3.SetActive(false);
					show5.SetActive(true);
					showcorrectplanklabel[3].text = _currentQuestion.question_option_1;
					showcorrectplanklabel[4].text = _currentQuestion.question_option_2;
					showcorrectplanklabel[5].text = _currentQuestion.question_option_3;
					showcorrectplanklabel[6].text = _currentQuestion.question_option_4;
					showcorrectplanklabel[7].text = _currentQuestion.question_option_5;
				}
			}
			else
			{
				showcorrectlabel.text = _currentQuestion.question + " " + "+" + " " + _currentQuestion.question_modifier + " " + "=" + " " + "?";
				show3.SetActive(false);
				show5.SetActive(true);

				// The addition panel reuses the five-plank indices 3 to 7 while show5 is active.
				showcorrectplanklabel[3].text = _currentQuestion.question;
				showcorrectplanklabel[4].text = "+";
				showcorrectplanklabel[5].text = _currentQuestion.question_modifier;
				showcorrectplanklabel[6].text = "=";
				showcorrectplanklabel[7].text = (int.Parse(_currentQuestion.question) + int.Parse(_currentQuestion.question_modifier)).ToString();
			}

			
            

			// The panel slides in from x 2000 to 0, holds for its tween duration plus 2.25 s,
			// slides out to x -2000, and is then hidden.
			correctAnsDisplay.panel.gameObject.SetActive(true);
			correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
			correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
			yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

			yield return new WaitForSeconds(2);
			correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
			correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
			yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
			correctAnsDisplay.panel.gameObject.SetActive(false);

			// The wrong answer is recorded only after the panel sequence ends, whereas a correct
			// one is recorded right after ShowCorrect.
			userAnswer.correct = "0";
			userAnswer.question_id = _currentQuestion.id;
			AddUserAnswerIntoList(userAnswer);
		}

		// Normal mode waits 2 s in total. Adaptive mode waits 0.5 s and then polls each frame
		// until the feedback controller's animation is done.
		yield return new WaitForSeconds(0.5f);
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
		UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

		if (GameSetting.IsNormalGameMode())
		{
			// The score update finishes before the game either ends or continues.
			yield return StartCoroutine(UpdateUserScore());

			// In accuracy mode a wrong answer ends the game. Otherwise the next question follows.
			// Adaptive mode advances through its own callbacks set in SetUpGame.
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

	/// <summary>
	/// Tutorial variant of the submit coroutine. It judges the same way, but a correct answer
	/// raises the correct count and sets the score to count × 1000 (first correct gives "1000") and
	/// then jumps the tutorial to step 8. A wrong answer reveals the right values in red and
	/// replays the tutorial from step 1.
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
	{
		bool isAnswerCorrect = false;
		yield return null;
		Debug.Log("vv");
		// Hides every tutorial step object while the answer animation plays.
		foreach (GameObject tutorialStepObject in tutorialStepObjectList)
		{
			tutorialStepObject.SetActive(false);
		}

		ResponseQuestion_P203 _currentQuestion = GetCurrentQuestion();

		if (answerchoice1.step > 0)
		{
			answerchoice1.gameObject.SetActive(false);
		}
		if (answerchoice2.step > 0)
		{
			answerchoice2.gameObject.SetActive(false);
		}
		if (answerchoice3.step > 0)
		{
			answerchoice3.gameObject.SetActive(false);
		}
		if (answerchoice4.step > 0)
		{
			answerchoice4.gameObject.SetActive(false);
		}
		stepsanim.enabled = false;
		step1.alpha = 1;
		step2.alpha = 1;
		step3.alpha = 1;
		step4.alpha = 1;
		step5.alpha = 1;
        if (!holo2)
        {
			if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
			{
				if (step1num.text == _currentQuestion.question_option_1 && step2num.text == _currentQuestion.question_option_2 && step3num.text == _currentQuestion.question_option_3)
				{
					isAnswerCorrect = true;
				}
				else if (step1num.text == _currentQuestion.question_option_3 && step2num.text == _currentQuestion.question_option_2 && step3num.text == _currentQuestion.question_option_1)
				{
					isAnswerCorrect = true;
				}
			}

			if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
			{
				if (step1num.text == _currentQuestion.question_option_1 && step2num.text == _currentQuestion.question_option_2 && step3num.text == _currentQuestion.question_option_3 && step4num.text == _currentQuestion.question_option_4 && step5num.text == _currentQuestion.question_option_5)
				{
					isAnswerCorrect = true;
				}
				else if (step1num.text == _currentQuestion.question_option_5 && step2num.text == _currentQuestion.question_option_4 && step3num.text == _currentQuestion.question_option_3 && step4num.text == _currentQuestion.question_option_2 && step5num.text == _currentQuestion.question_option_1)
				{
					isAnswerCorrect = true;
				}
			}
		}
        else
        {
			if (int.Parse(step5num.text) == int.Parse(_currentQuestion.question) + int.Parse(_currentQuestion.question_modifier))
			{
				isAnswerCorrect = true;
			}
		}

		

		if (isAnswerCorrect)
		{
			IncreaseUserCorrectCount();
			SetUserScore((GetUserCorrectCount() * 1000).ToString());
			answerchoice1.gameObject.SetActive(true);
			answerchoice2.gameObject.SetActive(true);
			answerchoice3.gameObject.SetActive(true);
			answerchoice4.gameObject.SetActive(true);
			TweenPosition.Begin(character, 2.5f, new Vector3(434, -194, 0));
			if (holo2)
			{
				TweenPosition.Begin(character, 2.5f, new Vector3(327, -194, 0));
			}
			characteranim.Play("Han Walk", 0, 0.0f);
			yield return new WaitForSeconds(2.5f);
			characteranim.Play("Han Right", 0, 0.0f);
			GetSoundManager().PlaySoundEffect(winningSoundClip);
			if (holo2)
			{
				treasureanim.Play("chestopen", 0, 0.0f);
			}
			ShowCorrect();
			yield return new WaitForSeconds(2.5f);
			// Turning transition off and then on again makes it go through activation once more
			// even if it was already active.
			transition.SetActive(false);
			transition.SetActive(true);
			yield return new WaitForSeconds(0.5f);
			// NextQuestion runs before tutorialIndex is set to 8, and GoToNextTutorialStep then
			// either shows entry 8 or, when the list has 8 entries or fewer, starts the game with
			// a fresh question.
			NextQuestion();
			tutorialIndex = 8;
			tutorialsuccess.SetActive(true);
			GoToNextTutorialStep();
		}
		else
		{
			stepsanim.enabled = false;
			if (!holo2)
			{
				if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 3 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
				{
					if (step1num.text != _currentQuestion.question_option_1)
					{
						TweenPosition.Begin(character, 0.42f, new Vector3(-254, -194, 0));
						characteranim.Play("Han Walk", 0, 0.0f);
						yield return new WaitForSeconds(0.42f);
						characteranim.Play("Han Wrong", 0, 0.0f);
						// Unlike the normal path, planks here fade fully to 0 so the revealed
						// correct value can fade them back in.
						TweenAlpha.Begin(step1.gameObject, 0.2f, 0, 0);
						GetSoundManager().PlaySoundEffect(bridgedissapear);
						yield return new WaitForSeconds(0.3f);
						TweenPosition.Begin(character, 0.3f, new Vector3(character.transform.localPosition.x, -1200, 0));
					}
					else if (step3num.text != _currentQuestion.question_option_3)
					{
						TweenPosition.Begin(character, 1.2f, new Vector3(-4, -194, 0));
						characteranim.Play("Han Walk", 0, 0.0f);
						yield return new WaitForSeconds(1.2f);
						characteranim.Play("Han Wrong", 0, 0.0f);
						TweenAlpha.Begin(step3.gameObject, 0.2f, 0, 0);
						GetSoundManager().PlaySoundEffect(bridgedissapear);
						yield return new WaitForSeconds(0.3f);
						TweenPosition.Begin(character, 0.3f, new Vector3(character.transform.localPosition.x, -1200, 0));
					}
					else if (step5num.text != _currentQuestion.question_option_5)
					{
						TweenPosition.Begin(character, 2f, new Vector3(244, -194, 0));
						characteranim.Play("Han Walk", 0, 0.0f);
						yield return new WaitForSeconds(2);
						characteranim.Play("Han Wrong", 0, 0.0f);
						TweenAlpha.Begin(step5.gameObject, 0.2f, 0, 0);
						GetSoundManager().PlaySoundEffect(bridgedissapear);
						yield return new WaitForSeconds(0.3f);
						TweenPosition.Begin(character, 0.3f, new Vector3(character.transform.localPosition.x, -1200, 0));
					}
                    else
                    {
						isAnswerCorrect = true;
                    }

				}

				if (AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1 || AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
				{
					if (step1num.text != _currentQuestion.question_option_1)
					{
						TweenPosition.Begin(character, 0.42f, new Vector3(-225, -194, 0));
						characteranim.Play("Han Walk", 0, 0.0f);
						yield return new WaitForSeconds(0.42f);
						characteranim.Play("Han Wrong", 0, 0.0f);
						TweenAlpha.Begin(step1.gameObject, 0.2f, 0, 0);
						GetSoundManager().PlaySoundEffect(bridgedissapear);
						yield return new WaitForSeconds(0.3f);
						TweenPosition.Begin(character, 0.3f, new Vector3(character.transform.localPosition.x, -1200, 0));
					}
					else if (step3num.text != _currentQuestion.question_option_3)
					{
						TweenPosition.Begin(character, 1.2f, new Vector3(200, -194, 0));
						characteranim.Play("Han Walk", 0, 0.0f);
						yield return new WaitForSeconds(1.2f);
						characteranim.Play("Han Wrong", 0, 0.0f);
						TweenAlpha.Begin(step3.gameObject, 0.2f, 0, 0);
						GetSoundManager().PlaySoundEffect(bridgedissapear);
						yield return new WaitForSeconds(0.3f);
						TweenPosition.Begin(character, 0.3f, new Vector3(character.transform.localPosition.x, -1200, 0));
					}
                    else
                    {
						isAnswerCorrect = true;
                    }
				}
			}
            else
            {
				TweenPosition.Begin(character, 2f, new Vector3(244, -194, 0));
				characteranim.Play("Han Walk", 0, 0.0f);
				yield return new WaitForSeconds(2);
				characteranim.Play("Han Wrong", 0, 0.0f);
				TweenAlpha.Begin(step5.gameObject, 0.2f, 0, 0);
				GetSoundManager().PlaySoundEffect(bridgedissapear);
				yield return new WaitForSeconds(0.3f);
				TweenPosition.Begin(character, 0.3f, new Vector3(character.transform.localPosition.x, -1200, 0));
			}

			yield return new WaitForSeconds(0.2f);
			GetSoundManager().PlaySoundEffect(splashsound);
			ShowWrong();

			if (!holo2)
			{
				// Each plank whose text differs from its option is set to the correct value, faded
				// to 0.75 alpha and tinted red. InitializeQuestion turns these labels white again
				// on the next layout.
				if (step1num.text != _currentQuestion.question_option_1)
				{
					step1num.text = _currentQuestion.question_option_1;
					TweenAlpha.Begin(step1.gameObject, .5f, .75f, 0);
					TweenColor.Begin(step1num.gameObject, 0.5f, new Vector4(1, 0, 0, 1));
				}

				if (step3num.text != _currentQuestion.question_option_3)
				{
					step3num.text = _currentQuestion.question_option_3;
					TweenAlpha.Begin(step3.gameObject, .5f, .75f, 0);
					TweenColor.Begin(step3num.gameObject, 0.5f, new Vector4(1, 0, 0, 1));
				}

				if (step5num.text != _currentQuestion.question_option_5)
				{
					step5num.text = _currentQuestion.question_option_5;
					TweenAlpha.Begin(step5.gameObject, .5f, .75f, 0);
					TweenColor.Begin(step5num.gameObject, 0.5f, new Vector4(1, 0, 0, 1));
				}
			}
			else
			{
				// In the addition layout the fifth plank always shows the sum, for example 600 for
				// the tutorial's 500 + 100.
				TweenAlpha.Begin(step5.gameObject, .5f, .75f, 0);
				TweenColor.Begin(step5num.gameObject, 0.5f, new Vector4(1, 0, 0, 1));
				step5num.text = (int.Parse(_currentQuestion.question) + int.Parse(_currentQuestion.question_modifier)).ToString();
			}
			yield return new WaitForSeconds(1f);
			GetSoundManager().PlaySoundEffect(losingSoundClip);
			yield return new WaitForSeconds(1.5f);

			transition.SetActive(false);
			transition.SetActive(true);
			yield return new WaitForSeconds(0.5f);
			// GoToNextTutorialStep runs with the old index and increments it. The assignment to 1
			// afterwards makes the next call show entry 1, and RunNextQuestionAnimation lays the
			// question out again for the retry.
			GoToNextTutorialStep();
			tutorialIndex = 1;
			playedtutorial = true;
			RunNextQuestionAnimation();
		}
	}

	private IEnumerator RunAnimationOfShowingNextQuestion()
    {
		yield return null;
	}

	/// <summary>
	/// Acts only in tutorial status. It hides every step object and then shows entry tutorialIndex.
	/// Once the index reaches the list's count, it shows the success object, starts the game and
	/// lays out the first real question. The index is incremented in both cases.
	/// </summary>
	public void GoToNextTutorialStep()
	{
		if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
		{
			foreach (GameObject tutorialStepObject in tutorialStepObjectList)
			{
				tutorialStepObject.SetActive(false);
			}

			if (tutorialIndex < tutorialStepObjectList.Count)
			{
				tutorialStepObjectList[tutorialIndex].SetActive(true);
			}
			else
			{
				Debug.Log(tutorialIndex.ToString() + "gg");
				tutorialsuccess.SetActive(true);
				StartGame();
				InitializeQuestion();
			}

			tutorialIndex++;
		}
	}
}
