/*
 * Runs a fraction-addition round: two question batteries show the addends, and four option
 * batteries show candidate sums. Questions come from JSON in normal mode, from per-difficulty
 * groups in adaptive learning, or from built-in samples for the tutorial and dummy data.
 * InitializeQuestion resets the board and starts RunAnimationOfInitializingQuestion, which parses
 * each "n/d" string, fills the batteries, shuffles the options and then opens dragging, the
 * optional 45-second timer and the hand hint. RunSubmittingAnswer and its tutorial variant start
 * coroutines that compare the parsed answer with answernumer and answerdenom. The fields split,
 * counter1, counter2, submit and handbool are shared between these coroutines, Update and the
 * charge buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class GameManager_P135_AL : GameManager_ZapZapMath
{
	/// <summary>
	/// Deserialized response; normal mode reads data.questions by index, and adaptive mode reads
	/// data.all_questions grouped by difficulty.
	/// </summary>
	private JsonResponse_P135 questionData;
	private List<ResponseQuestion_P135> dummyQuestionList;
	
	// Tutorial
	public List<GameObject> tutorialStepObjectList = new List<GameObject>();
	/// <summary>
	/// Index of the tutorial step to show next; GoToNextTutorialStep shows this step and then
	/// increments it, so after step 0 is shown it holds 1.
	/// </summary>
	private int tutorialIndex;

	public AudioClip clicksound;
	/// <summary>
	/// When true, each question gets a 45-second countdown run in Update.
	/// </summary>
	public bool timegame;
	public UI2DSprite timefiller;
	public GameObject q1battery;
	public GameObject q2battery;
	public GameObject option1battery;
	public GameObject option2battery;
	public GameObject option3battery;
	public GameObject option4battery;
	public GameObject q1buttonleft;
	public GameObject q1buttonright;
	public GameObject q2buttonleft;
	public GameObject q2buttonright;
	public GameObject panelgame;
	public GameObject answerSlot;
	public GameObject sparkparticle;
	public UILabel q1numerlabel;
	public UILabel q2numerlabel;
	public Animator operatoranim;
	public Animator questionanim;
	public ChargeUpDrag bat1;
	public ChargeUpDrag bat2;
	public ChargeUpDrag bat3;
	public ChargeUpDrag bat4;
	public BoxCollider2D submitcollider;
	public BoxCollider2D resetcollider;
	public GameObject transition;
	public GameObject tutorialsuccess;
	public bool submit;
	public bool input;
	public bool playedtutorial;
	private Vector3 submittextup;
	private Vector3 resettextup;
	/// <summary>
	/// Seconds elapsed on the current question; set back to 0 when input opens in a timed game.
	/// </summary>
	public float timer;
	/// <summary>
	/// Set when input opens in a timed game and cleared once the timer reaches 45, so the timeout
	/// submits only once per question.
	/// </summary>
	private bool runtime;
	public CorrectAnswerDisplay correctAnsDisplay;
	public GameObject hand;
	public float handtimer;
	public bool handbool;
	/// <summary>
	/// Numerator and denominator of the battery the player has plugged in; both submit coroutines
	/// compare them with the question's answer as integers, so answer "3/4" matches only 3 and 4,
	/// and 6/8 counts as wrong.
	/// </summary>
	public int answernumer = 0,answerdenom = 0;
	/// <summary>
	/// Scratch buffer for every "n/d" split in this class, overwritten by each parse.
	/// </summary>
	private string[] split;
	/// <summary>
	/// Current scale of the first and second question battery; each label holds its base numerator
	/// or denominator times this value, which lets chargeup and chargedown divide it out exactly.
	/// </summary>
	public int counter1 = 1,counter2=1;


	#region Overriden Functions

	/// <summary>
	/// In adaptive mode, builds a map from difficulty to question count for
	/// AdaptiveLearningManager; int.Parse throws on a non-numeric difficulty, and Dictionary.Add
	/// throws if two groups share a difficulty.
	/// </summary>
	protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P135> (jsonString);

		if (GameSetting.IsAdaptiveLearningMode ())
		{
			Dictionary<int, int> totalQuestionsPerDifficultyLevelDictionary = new Dictionary<int, int> ();
			for (int index = 0, count = questionData.data.all_questions.Count; index < count; ++index)
			{
				totalQuestionsPerDifficultyLevelDictionary.Add (int.Parse (questionData.data.all_questions [index].difficulty), questionData.data.all_questions [index].questions.Count);
			}
			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties (totalQuestionsPerDifficultyLevelDictionary);
		}
	}

	/// <summary>
	/// Linear search for the first group whose difficulty string equals the argument exactly;
	/// returns null when none matches.
	/// </summary>
	List<ResponseQuestion_P135> GetQuestions(string difficulty)
	{
		for (int index = 0, count = questionData.data.all_questions.Count; index < count; ++index)
		{
			if (questionData.data.all_questions [index].difficulty == difficulty)
			{
				return questionData.data.all_questions [index].questions;
			}
		}
		return null;
	}

	protected override ResponseData GetQuestionResponseData ()
	{
		return questionData.data;
	}

	protected ResponseQuestion_P135 GetCurrentQuestion()
	{
		// The tutorial, and any mode that is neither normal nor adaptive, falls through to the
		// fixed question below, 1/4 + 2/4 with its four answer options.
		if (GetCurrentGameStatus () != GameStatus.TUTORIAL)
		{
			if (!useDummyData)
			{
				if (GameSetting.IsNormalGameMode ())
				{
					return questionData.data.questions [GetCurrentQuestionIndex ()];
				}
				else if (GameSetting.IsAdaptiveLearningMode ())
				{
					// Picks the group for the manager's current level (level 2 looks up group
					// "2"), then indexes it by the manager's position within that level.
					int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel ();
					List<ResponseQuestion_P135> questions = GetQuestions (currentDifficultyLevel.ToString ());
					int currentQuestionIndexInDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex ();
					return questions [currentQuestionIndexInDifficultyLevel];
				}
			}
			else
			{
				// With dummy data, the question index selects from the five questions built by
				// GenerateDummyQuestions.
				return dummyQuestionList [GetCurrentQuestionIndex()];
			}
		}

		// Return a dummy question during the tutorial or when no question is available
		ResponseQuestion_P135 dummyQuestion = WithSampleFractions(new ResponseQuestion_P135());
		dummyQuestion.question = "3,1+2";
		dummyQuestion.answer = "3/4";
		dummyQuestion.difficulty = "5";
		return dummyQuestion;
	}

	/// <summary>Gives a built-in question 1/4 + 2/4 with its four answer options.</summary>
	static ResponseQuestion_P135 WithSampleFractions(ResponseQuestion_P135 question)
	{
		question.number1 = "1/4";
		question.number1_multiplier = 1;
		question.number2 = "2/4";
		question.number2_multiplier = 1;
		question.answer_option_1 = "3/4";
		question.answer_option_2 = "3/8";
		question.answer_option_3 = "1/4";
		question.answer_option_4 = "2/4";
		return question;
	}

	protected override void OnStart ()
	{
		// Make the background music start playing
		GetSoundManager ().PlayBackgroundMusic (backgroundMusicClip);
		// The hint hand starts hidden and its timer idle until a question opens input.
		handbool = false;
		hand.SetActive (false);
	}

	protected override void SetUpGame ()
	{
		// Add action listener here
		if (GameSetting.IsAdaptiveLearningMode ())
		{
			// Both a new and a replayed adaptive question rebuild the board through
			// InitializeQuestion.
			AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
			AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
		}
	}

	protected override void OnJsonDataDeserialized()
	{
		
	}
	
	protected override void OnGameStarted()
	{
		// Call to start the question of the game as in Start() function in revision game
		InitializeQuestion();
	}

	protected override void OnGameEnded ()
	{
		
	}

	protected override void InitializeQuestion()
	{
		// Clears the question labels and empties every fill bar before the new question is parsed;
		// the option batteries stay hidden until the coroutine has filled them.
		q1numerlabel.text = string.Empty;
		q2numerlabel.text = string.Empty;
		// Puts the four draggable batteries back at their start positions.
		bat1.RestartPos ();
		bat2.RestartPos ();
		bat3.RestartPos ();
		bat4.RestartPos ();
		resetbattery (q1battery);
		resetbattery (q2battery);
		resetbattery (option1battery);
		resetbattery (option2battery);
		resetbattery (option3battery);
		resetbattery (option4battery);
		option1battery.SetActive (false);
		option2battery.SetActive (false);
		option3battery.SetActive (false);
		option4battery.SetActive (false);
		// The charge up and down buttons are shown only at difficulty 3 or 4, the level being
		// played.
		if (GetPlayingDifficultyLevel() == 3 || GetPlayingDifficultyLevel() == 4 )
		{
			q1buttonleft.SetActive (true);
			q1buttonright.SetActive (true);
			q2buttonleft.SetActive (true);
			q2buttonright.SetActive (true);
		}
		else
		{
			q1buttonleft.SetActive (false);
			q1buttonright.SetActive (false);
			q2buttonleft.SetActive (false);
			q2buttonright.SetActive (false);
		}
		// The rest of the setup runs in the coroutine, after the intro animation.
		StartCoroutine (RunAnimationOfInitializingQuestion());
	}

	protected override void ProceedToGameTutorial()
	{
		// Builds the tutorial board, which uses the built-in sample question, then shows step 0.
		InitializeQuestion();
		tutorialIndex = 0;
		this.GoToNextTutorialStep();
	}

	protected override void ProceedToPlayingGame()
	{
		StartGame ();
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
		dummyQuestionList = new List<ResponseQuestion_P135>();
		// Five dummy questions with ids and difficulties 1 to 5, all sharing the sample fractions
		// and the answer 3/4.
		string[] dummyQuestionTexts = { "3", "6", "2", "7", "5" };
		for (int i = 0; i < 5; ++i)
		{
			ResponseQuestion_P135 dummyQuestion1 = WithSampleFractions(new ResponseQuestion_P135());
			dummyQuestion1.id = (i+1).ToString();
			dummyQuestion1.question = dummyQuestionTexts[i];
			dummyQuestion1.difficulty = (i+1).ToString();
			dummyQuestion1.answer = "3/4";
			dummyQuestionList.Add(dummyQuestion1);
		}
	}
	
	void Update()
	{
		if (handbool)
		{
			handtimer += Time.deltaTime;
			// While handbool is set, the hint hand appears after 5 seconds at difficulty 1 and
			// after 10 seconds at other levels; the timer restarts each time it shows.
			if (handtimer >= 5 && GetPlayingDifficultyLevel() == 1)
			{
				handtimer = 0;
				hand.SetActive (true);
			}
			else if (handtimer >= 10)
			{
				handtimer = 0;
				hand.SetActive (true);
			}
		}
		if (timegame)
		{
			if (runtime)
			{
				timer += Time.deltaTime;
				// Fill shrinks linearly from 1 to 0 over 45 seconds, e.g. 0.5 at 22.5 seconds.
				timefiller.fillAmount = (45-timer)/45;
				if (timer >= 45)
				{
					// Cleared before SubmitAnswer so the timeout fires once.
					runtime = false;
					SubmitAnswer ();
				}
			}
		}
	}

	//UI
	public void chargeup(UILabel nominator,UILabel denominator,int counter)
	{
		// Scales the fraction up one step while counter is in 1..9. Each label is divided by the
		// current counter to recover its base value and then multiplied by counter+1, so 2/8 at
		// counter 2 becomes 1*3 over 4*3, that is 3/12.
		if (counter+1 <= 10 && counter >= 1)
		{
			int tempint = int.Parse (nominator.text);
			tempint = tempint/counter;
			tempint = tempint *(counter+1);
			nominator.text = tempint.ToString ();
			tempint = int.Parse (denominator.text);
			tempint = tempint/counter;
			tempint = tempint *(counter+1);
			denominator.text = tempint.ToString ();
			// A label whose name contains "tor1" belongs to the first question battery; any other
			// label advances counter2.
			if (nominator.name.Contains("tor1"))
			{
				counter1++;
			}
			else
			{
				counter2++;
			}
		}
	}

	public void chargedown(UILabel nominator,UILabel denominator,int counter)
	{
		// Reverse step, allowed while counter is in 2..10: 3/12 at counter 3 gives 1*2 over 4*2,
		// that is 2/8.
		if (counter-1 >= 1 && counter <= 10)
		{
			int tempint = int.Parse (nominator.text);
			tempint = tempint/counter;
			tempint = tempint *(counter-1);
			nominator.text = tempint.ToString ();
			tempint = int.Parse (denominator.text);
			tempint = tempint/counter;
			tempint = tempint *(counter-1);
			denominator.text = tempint.ToString ();
			counter--;
			if (nominator.name.Contains("tor1"))
			{
				counter1--;
			}
			else
			{
				counter2--;
			}
		}
	}

	/// <summary>
	/// Objects whose names contain "Battery" keep their labels one level deeper; others hold them
	/// directly. Labels show the fraction scaled by multiplier and counter, while the fill bar
	/// tweens to 445 times the unscaled fraction in integer arithmetic, so 1/4 gives 111 whatever
	/// the multiplier.
	/// </summary>
	public void SetBattery(GameObject temp,int nominator,int denominator,int multiplier,int counter)
	{
		if (temp.name.Contains ("Battery"))
		{
			temp.transform.GetChild (0).GetChild (0).GetComponent<UILabel> ().text = (nominator*multiplier*counter).ToString();
			temp.transform.GetChild (1).GetChild (0).GetComponent<UILabel> ().text = (denominator*multiplier*counter).ToString();
			temp.transform.GetChild (2).GetComponent<TweenHeight> ().to = 445*nominator/denominator;
			// ResetToBeginning before PlayForward replays the fill on every call, even when the
			// same battery is set again.
			temp.transform.GetChild (2).GetComponent<TweenHeight> ().ResetToBeginning ();
			temp.transform.GetChild (2).GetComponent<TweenHeight> ().PlayForward ();
		}
		else
		{
			temp.transform.GetChild (0).GetComponent<UILabel> ().text = (nominator*multiplier).ToString();
			temp.transform.GetChild (1).GetComponent<UILabel> ().text = (denominator*multiplier).ToString();
			temp.transform.GetChild (2).GetComponent<TweenHeight> ().to = 445*nominator/denominator;
			temp.transform.GetChild (2).GetComponent<TweenHeight> ().ResetToBeginning ();
			temp.transform.GetChild (2).GetComponent<TweenHeight> ().PlayForward ();
		}
	}

	public void resetbattery(GameObject temp)
	{
		// Empties the fill bar held by the third child.
		temp.transform.GetChild (2).GetComponent<UI2DSprite> ().height = 0;
	}
	#endregion


	#region Coroutine Animations

	// Animation of initializing the question
	IEnumerator RunAnimationOfInitializingQuestion()
	{
		// The intro animations play for one second before the question is read.
		questionanim.Play("P_Battery_PanelGameIn", 0, 0f);
		operatoranim.Play("P_Battery_Background_QuestionIn", 0, 0f);

		yield return new WaitForSeconds (1f);

		ResponseQuestion_P135 _currentQuestion = GetCurrentQuestion ();
		// Splitting on space and slash turns "1/4" into "1" and "4"; the loops copy the first two
		// pieces as numerator and denominator.
		split = _currentQuestion.number1.Split(new char[]{' ','/'});
		string nominatorstr = string.Empty;
		string denominatorstr = string.Empty;
		for (int i = 0;i < split[0].Length;i++)
		{
			nominatorstr = nominatorstr+split[0][i];
		}
		for (int i = 0;i < split[1].Length;i++)
		{
			denominatorstr = denominatorstr+split[1][i];
		}
		// The question battery is set with counter 1 and the question's multiplier, so its labels
		// show the base times the multiplier.
		SetBattery (q1battery, int.Parse (nominatorstr), int.Parse (denominatorstr), _currentQuestion.number1_multiplier, 1);
		split = _currentQuestion.number2.Split(new char[]{' ','/'});
		nominatorstr = string.Empty;
		denominatorstr = string.Empty;
		for (int i = 0;i < split[0].Length;i++)
		{
			nominatorstr = nominatorstr+split[0][i];
		}
		for (int i = 0;i < split[1].Length;i++)
		{
			denominatorstr = denominatorstr+split[1][i];
		}
		SetBattery (q2battery, int.Parse (nominatorstr), int.Parse (denominatorstr), _currentQuestion.number2_multiplier, 1);
		// The counters start at the multipliers to match the labels just written, which keeps the
		// division in chargeup and chargedown exact.
		counter1 = _currentQuestion.number1_multiplier;
		counter2 = _currentQuestion.number2_multiplier;
		List<GameObject> battery = new List<GameObject> ();
		battery.Add (option1battery);
		battery.Add (option2battery);
		battery.Add (option3battery);
		battery.Add (option4battery);
		// Ten times, moves one of the first three list entries to the end (Random.Range with int
		// bounds excludes 3), so the answer options land on the four batteries in a varied order.
		for (int index = 0; index < 10; ++index)
		{
			int elementpos = UnityEngine.Random.Range (0, 3);
			GameObject batterytemp = battery [elementpos];
			battery.RemoveAt (elementpos);
			battery.Add (batterytemp);
		}
		// Options use multiplier and counter 1, so each shows its fraction as written.
		split = _currentQuestion.answer_option_1.Split (new char[]{' ', '/'});
		nominatorstr = string.Empty;
		denominatorstr = string.Empty;
		for (int i = 0; i < split [0].Length; i++)
		{
			nominatorstr = nominatorstr + split [0] [i];
		}
		for (int i = 0; i < split [1].Length; i++)
		{
			denominatorstr = denominatorstr + split [1] [i];
		}
		SetBattery (battery [0], int.Parse(nominatorstr), int.Parse(denominatorstr), 1, 1);
		split = _currentQuestion.answer_option_2.Split(new char[]{' ','/'});
		nominatorstr = string.Empty;
		denominatorstr = string.Empty;
		for (int i = 0;i < split[0].Length;i++)
		{
			nominatorstr = nominatorstr+split[0][i];
		}
		for (int i = 0;i < split[1].Length;i++)
		{
			denominatorstr = denominatorstr+split[1][i];
		}
		SetBattery (battery [1], int.Parse (nominatorstr), int.Parse (denominatorstr), 1, 1);
		split = _currentQuestion.answer_option_3.Split(new char[]{' ','/'});
		nominatorstr = string.Empty;
		denominatorstr = string.Empty;
		for (int i = 0;i < split[0].Length;i++)
		{
			nominatorstr = nominatorstr+split[0][i];
		}
		for (int i = 0;i < split[1].Length;i++)
		{
			denominatorstr = denominatorstr+split[1][i];
		}
		SetBattery (battery [2], int.Parse (nominatorstr), int.Parse (denominatorstr), 1, 1);
		split = _currentQuestion.answer_option_4.Split(new char[]{' ','/'});
		nominatorstr = string.Empty;
		denominatorstr = string.Empty;
		for (int i = 0;i < split[0].Length;i++)
		{
			nominatorstr = nominatorstr+split[0][i];
		}
		for (int i = 0;i < split[1].Length;i++)
		{
			denominatorstr = denominatorstr+split[1][i];
		}
		SetBattery (battery [3], int.Parse (nominatorstr), int.Parse (denominatorstr), 1, 1);
		option1battery.SetActive (true);
		option2battery.SetActive (true);
		option3battery.SetActive (true);
		option4battery.SetActive (true);
		// A half-second pause after the options appear before dragging is enabled.
		yield return new WaitForSeconds (0.5f);

		// Allow user to input from here
		bat1.GetComponent<UIDragObject>().enabled = true;
		bat2.GetComponent<UIDragObject>().enabled = true;
		bat3.GetComponent<UIDragObject>().enabled = true;
		bat4.GetComponent<UIDragObject>().enabled = true;

		// Only a timed game restarts the countdown; submit is cleared and the hint timer restarts
		// for the new question.
		if (timegame)
		{
			runtime = true;
			timer = 0;
		}
		submit = false;
		handtimer = 0;
		handbool = true;
	}
	
	// Animation of submitting the answer
	IEnumerator RunAnimationOfSubmittingAnswer()
	{
		bool isAnswerCorrect = false;
		JsonAnswer userAnswer = new JsonAnswer ();
		ResponseQuestion_P135 _currentQuestion = GetCurrentQuestion ();

		// Freeze the input of the user from here
		submit = true;
		// Toggling the spark object off and then on re-enables it for this submit.
		sparkparticle.SetActive (false);
		sparkparticle.SetActive (true);
		bat1.GetComponent<UIDragObject>().enabled = false;
		bat2.GetComponent<UIDragObject>().enabled = false;
		bat3.GetComponent<UIDragObject>().enabled = false;
		bat4.GetComponent<UIDragObject>().enabled = false;
		// Check the answer
		string truedenom = string.Empty;
		string truenumer = string.Empty;
		// The answer is split the same way as the options, and its two pieces are compared with
		// answernumer and answerdenom.
		split = _currentQuestion.answer.Split(new char[]{' ','/'});
		for (int i = 0;i < split[0].Length;i++)
		{
			truenumer = truenumer+split[0][i];
		}
		for (int i = 0;i < split[1].Length;i++)
		{
			truedenom = truedenom+split[1][i];
		}
		Debug.Log(truenumer+" + "+truedenom);
		if (int.Parse (truedenom) == answerdenom && int.Parse (truenumer) == answernumer)
		{
			isAnswerCorrect = true;
		}
		handbool = false;
		hand.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		if (isAnswerCorrect)
		{
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
			// The count is raised before the score is set, so the score includes this answer:
			// three correct answers give "3000".
			IncreaseUserCorrectCount ();

			// Set the user score here
			SetUserScore((GetUserCorrectCount() * 1000).ToString());

			ShowCorrect ();

			// Record the item that the user has attempted
			userAnswer.correct = "1";
			userAnswer.question_id = _currentQuestion.id;
			userAnswer.answer = string.Empty;
			AddUserAnswerIntoList (userAnswer);
		}
		else
		{
			// A wrong answer plays the loss effect and records a 0. It then slides the
			// correct-answer panel in from x 2000 to the centre, holds it for 2.25 seconds after
			// the tween, and slides it out to x -2000 before hiding it.
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
			ShowWrong ();
			yield return new WaitForSeconds(1.5f);
			userAnswer.correct = "0";
			userAnswer.question_id = _currentQuestion.id;
			userAnswer.answer = string.Empty;
			AddUserAnswerIntoList (userAnswer);
			yield return new WaitForSeconds(1.45f);
			correctAnsDisplay.panel.gameObject.SetActive (true);
			correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000f, 0f);
			correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
			yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);
			yield return new WaitForSeconds(2f);
			correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
			correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000f, 0f);
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
			yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
			correctAnsDisplay.panel.gameObject.SetActive (false);
		}
		
		// Add some delay before starting the animation
		yield return new WaitForSeconds (0.5f);

		// Wait for the correct/wrong animation and go to next question
		if (GameSetting.IsNormalGameMode ())
		{
			// Add some extra delay before calling the animation of showing next question
			yield return new WaitForSeconds(1.5f);
		}
		else if (GameSetting.IsAdaptiveLearningMode ())
		{
			// Adaptive mode polls every frame until the feedback controller's animation has
			// finished.
			do
			{
				yield return null;
			}
			while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
		}
		
		// Finally go to the next question and update the progress bar
		UpdateCurrentQuestionInProgressBar(isAnswerCorrect, string.Empty, string.Empty);		// No question txt and answer txt for progress bar

		// Go to next question normally if the game mode if NORMAL, AL mode will be handled by AL feedback panel
		if (GameSetting.IsNormalGameMode ())
		{
			yield return StartCoroutine (UpdateUserScore ());
			
			// In accuracy mode a wrong answer resets the correct count and ends the game instead of
			// moving on.
			if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
			{
				ResetUserCorrectCount ();
				EndGame ();
			}
			else
			{
				NextQuestion ();
			}
		}
	}
	
	// Animation of submitting the answer in tutorial
	IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
	{
		// The battery plugged in is judged against the tutorial's answer as in
		// RunAnimationOfSubmittingAnswer: a right one ends the tutorial, a wrong one goes back to
		// tutorial step 1 and reloads the question.
		split = GetCurrentQuestion ().answer.Split(new char[]{' ','/'});
		// The split pieces are parsed directly here, with no copy loops.
		bool isAnswerCorrect = int.Parse (split[1]) == answerdenom && int.Parse (split[0]) == answernumer;
		yield return null;
		yield return new WaitForSeconds (0.1f);
		submit = true;
		// The submit collider is switched off for the rest of this flow.
		submitcollider.enabled = false;
		if (isAnswerCorrect)
		{
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
			yield return new WaitForSeconds (3f);
			ShowCorrect ();
			yield return new WaitForSeconds (2.5f);
			Debug.Log("tutorialcomplete");
			// The transition object is toggled off and on so it is re-enabled for each result.
			transition.SetActive(false);
			transition.SetActive(true);
			yield return new WaitForSeconds(0.5f);
			NextQuestion();
			// Index 8 makes GoToNextTutorialStep show step 8 if the list has more than eight
			// entries; otherwise it shows the success object and starts the game.
			tutorialIndex = 8;
			tutorialsuccess.SetActive(true);
			GoToNextTutorialStep ();
		}
		else
		{
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
			yield return new WaitForSeconds (3f);
			ShowWrong ();
			yield return new WaitForSeconds (2.5f);
			transition.SetActive (false);
			transition.SetActive (true);
			yield return new WaitForSeconds (0.5f);
			// Index 1 shows step 1 again and leaves the index at 2; playedtutorial records the
			// retry.
			tutorialIndex = 1;
			GoToNextTutorialStep ();
			playedtutorial = true;
			RunNextQuestionAnimation ();
		}
	}
	
	// Optional animation of showing the next question
	IEnumerator RunAnimationOfShowingNextQuestion()
	{
		yield return null;
	}
	
	#endregion
	
	// Tutorial
	public void GoToNextTutorialStep()
	{
		// Steps advance only while the status is TUTORIAL; every step object is hidden before the
		// current one is shown.
		if (GetCurrentGameStatus () == GameStatus.TUTORIAL)
		{
			foreach (GameObject tutorialStepObject in tutorialStepObjectList)
			{
				tutorialStepObject.SetActive (false);
			}
			if (tutorialIndex < tutorialStepObjectList.Count)
			{
				tutorialStepObjectList [tutorialIndex].SetActive (true);
			}
			else
			{
				// Past the last step the tutorial ends: the game starts and the board reloads with
				// a real question.
				Debug.Log (tutorialIndex + "gg");
				tutorialsuccess.SetActive (true);
				StartGame ();
				InitializeQuestion ();
			}
			// The index moves on in both branches.
			tutorialIndex++;
		}
	}

	#region Child Class

	public class JsonResponse_P135 : JsonResponse
	{
		public ResponseData_P135 data { get; set; }
	}

	public class ResponseData_P135 : ResponseData
	{
		public List<ResponseQuestion_P135> questions { get; set; } 						// List of questions for normal mode
		public List<ResponseQuestion_P135_Question> all_questions { get; set; } 		// All questions for AL
	}

	/// <summary>
	/// One adaptive group: the difficulty is kept as a string, which DeserializeObjectFromJson
	/// parses and GetQuestions matches as text.
	/// </summary>
	public class ResponseQuestion_P135_Question
	{
		public string difficulty { get; set; }
		public List<ResponseQuestion_P135> questions { get; set; }
	}

	public class ResponseQuestion_P135 : ResponseQuestion
	{
		/// <summary>
		/// number1 and number2 are "n/d" strings whose multipliers set the starting scale; the four
		/// answer options are "n/d" strings shown unscaled.
		/// </summary>
		public string number1 { get; set; }
		public int number1_multiplier { get; set; }
		public string number2 { get; set; }
		public int number2_multiplier { get; set; }
		public string number3 { get; set; }
		public int number3_multiplier { get; set; }
		public string answer_option_1 {get;set;}
		public string answer_option_2 {get;set;}
		public string answer_option_3 {get;set;}
		public string answer_option_4 {get;set;}
	}

	#endregion
}
