/*
 * Runs one round of a fraction puzzle: two question batteries and a dragged answer battery must
 * make a true sum or difference. Start picks planet "142" or "171" from the two mode flags, resets
 * the scene and requests the questions. The JSON reply, read into the nested response classes,
 * drives the story text and a tutorial prompt. SetUpQuestion then steps through up to five
 * questions, using currentQuestionIndex to pick each one. Each answer or timeout passes through
 * CheckAnswer to a feedback coroutine, which records an AnswerP171 and moves on; at the end
 * StartCalculateResult scores the round, posts the answers and fills the result page. Coroutines
 * and the flags isGaming, isCountdowing, isQuestioning and isInteractiveTutorial share state, so
 * the order of these calls matters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Scene controller for both variants of the battery fraction game; the mode flags set in the
/// Inspector choose which variant runs.
/// </summary>
public class P14_PowerUpDownScriptManager : MonoBehaviour
{
	/// <summary>
	/// Replaced with a fresh instance for each answered question, so entries already added to
	/// userAnswerArray are not changed afterwards.
	/// </summary>
	private AnswerP171 userAnswer = new AnswerP171();
	/// <summary>
	/// Holds one entry per answered question, in play order. It is sent whole as the answers list
	/// of the result POST.
	/// </summary>
	private List<AnswerP171> userAnswerArray = new List<AnswerP171>();
	/// <summary>
	/// Shape of the question reply that ConvertedReturnGETJSON deserializes with Newtonsoft.
	/// Property names match the JSON keys.
	/// </summary>
	public class JsonResponseP171
	{
		public string status { get; set; }
		public ResponseDataP171 data { get; set; }
	}
	/// <summary>
	/// Code here reads the status difficulty, the planet id, planet_top_score[0], the coin rewards
	/// and the questions list by index.
	/// </summary>
	public class ResponseDataP171
	{
		public ResponsePlanetP171 planet { get; set; }
		public ResponseStatusP171 status { get; set; }
		public ResponseCoinReward coin_rewards { get; set; }
		public List<ResponsePlanetTopScoreP171> planet_top_score { get; set; }
		public List<ResponseQuestionsP171> questions { get; set; }
	}

	public class ResponsePlanetP171
	{
		public int id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public int question_count { get; set; }
		public ResponseBadgesP171 badges { get; set; }
	}

	public class ResponseBadgesP171
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
		public string score_mul_base { get; set; }
		public string score_mul_accuracy { get; set; }
		public string score_mul_speed { get; set; }
	}

	public class ResponseStatusP171
	{
		public int star { get; set; }
		public int difficulty { get; set; }
		public int top_score { get; set; }
	}

	public class ResponsePlanetTopScoreP171
	{
		public string nickname1 { get; set; }
		public string nickname2 { get; set; }
		public string avatar { get; set; }
		public int score { get; set; }
	}
	
	/// <summary>
	/// number1 to number3 and answer are fraction strings read by ConvertDataToInt. A multiplier of
	/// 0 marks that slot as the blank the player must fill.
	/// </summary>
	public class ResponseQuestionsP171
	{
		public int id { get; set; }
		public string answer { get; set; }

		public string op { get; set; }
		public string number1 { get; set; }
		public int number1_multiplier { get; set; }
		public string number2 { get; set; }
		public int number2_multiplier { get; set; }
		public string number3 { get; set; }
		public int number3_multiplier { get; set; }

		public string answer_option_1 { get; set; }
		public string answer_option_2 { get; set; }
		public string answer_option_3 { get; set; }
		public string answer_option_4 { get; set; }
		public int difficulty { get; set; }
	}

	public class QuestionSubjectP171
	{
		public string subject_code { get; set; }
		public string name { get; set; }
		public string description { get; set; }
	}
	
	/// <summary>
	/// Body of the result POST, built in StartCalculateResult. Score, status and badge flags are
	/// sent as strings, not as numbers or booleans.
	/// </summary>
	public class JsonResultP171
	{
		public string score { get; set; }
		public string status { get; set; }
		public string difficulty { get; set; }
		public JSONP171Badges badges { get; set; }
		public List<AnswerP171> answers { get; set; }
	}
	public class JSONP171Badges
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
		public string score_mul_base { get; set; }
		public string score_mul_accuracy { get; set; }
		public string score_mul_speed { get; set; }
	}
	/// <summary>
	/// One answered question in the result POST; correct is 1 for right and 0 for wrong or timed
	/// out.
	/// </summary>
	public class AnswerP171
	{
		public int question_id { get; set; }
		public string answer { get; set; }
		public int correct { get; set; }
	}

	//////////////////////////////////////////////////////////////////////////////////////////////////////////
	
	private JsonResponseP171 sQuestions;
	/// <summary>
	/// Counts correct answers. It is shown as score ×1000 and zeroed when an accuracy-mode round
	/// ends on a wrong answer.
	/// </summary>
	public int userCorrectCount;
	public bool isGaming;
	private bool isGotInternet;
	/// <summary>
	/// Index into sQuestions.data.questions. It runs 0 to 4, and SetUpQuestion treats a value above
	/// 4 as the end of the round.
	/// </summary>
	public int currentQuestionIndex;
	
	private string gameTitle = string.Empty;
	/// <summary>
	/// Set in Start before GETQuestion runs, because the question request is sent for this id.
	/// </summary>
	private string planetID;
	/// <summary>
	/// Passed unchanged to the result page together with the rank from the score calculation.
	/// </summary>
	private string[] rankNameArr = { "Star Gazer", "Star Finder", "Star Mapper", "Star Player", "Interstellar Ace" };
	public GameSetting.GameTypeID gameTypeID;
	
	private string playerCurrentDifficulty;
	/// <summary>
	/// Starts at 240 and drops by frame time whenever isGaming is true, with no reset between
	/// questions. It can go below zero, and whatever is left is passed to the score calculation.
	/// </summary>
	private float timeBonus = 240;

	/// <summary>
	/// Replaced by the server's difficulty in StartCalculateResult before it is used.
	/// </summary>
	private string diff = "1";
	private float multiplier;
	private bool isAcquiredSpeedBadge;
	private bool isAcquiredAccuracyBadge;
	private bool isPassed;
	private int rank;

	/// <summary>
	/// Selects the timed variant, planet 142, where each question has a countdown. is_PBNT_171
	/// selects planet 171, which has no per-question timer.
	/// </summary>
	public bool	is_PBWT_142;
	public bool	is_PBNT_171;
	
	private string storyTextArray142 = "Hurry and help us quickly charge or discharge the batteries!";
	private string storyTextArray171 = "These batteries need to either be charged or discharged, please help us!";

	private string tutorialText142 = "Solve the fractions and drag the correct answer to the empty slot.";
	private string tutorialText171 = "Solve the fractions and drag the correct answer to the empty slot before time runs out.";
	private string tutorialWrongFeedbackString = "That's not right. Try again.";
	private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

	// physical panel 
	public GameObject gamePanel;
	public GameObject loadingPanel;
	public GameObject progressBarPanel;
	public GameObject feedbackPanel;
	public GameObject resultPanel;
	public GameObject generalUIPanel;
	public GameObject tutorialPanel;
	public GameObject storyCardPanel;
	public GameObject tutorialConfirmationPanel;

	//story object
	public Sprite[] storyCardSpriteArray;
	public GameObject storyLabelObject;

	// object in play scene
	public GameObject userScoreLabelObject;
	public GameObject worldScoreLabelObject;
	public GameObject rotatingObject;

	// object for tutorial scene
	public TutorialObjectsManagerScript tutorialObjectsScript;
	public GameObject tutorialHandObject;

	/// <summary>
	/// Sends answers to CheckTutorialAnswer instead of CheckGameAnswer and keeps the countdown from
	/// starting.
	/// </summary>
	public bool isInteractiveTutorial;
	public bool isQuestioning;
	/// <summary>
	/// answerNumerator and answerDenominator hold the current correct fraction, parsed from the
	/// question data or fixed at 1/12 in the tutorial.
	/// </summary>
	public int answerDenominator;
	public int answerNumerator;
	/// <summary>
	/// Answer text in "numerator/denominator" form. A timeout records "0/0".
	/// </summary>
	public string postUserAnswer;

	//operator sprite
	public Sprite addOperatorSprite;
	public Sprite minusOperatorSprite;

	//question object
	public GameObject operatorSpriteObject;
	public GameObject operatorSticksParent;
	public GameObject greenHookParent;
	public GameObject greenHookQuestionPoint;

	//	question battery
	public GameObject leftBatteryObject;
	public GameObject rightBatteryObject;
	public GameObject middleBatteryObject;

	// answer battery
	public GameObject option1BatteryObject;
	public GameObject option2BatteryObject;
	public GameObject option3BatteryObject;
	public GameObject option4BatteryObject;

	//	answer battery collider (for tutorial)
	public GameObject leftBatteryColliderPoint;
	public GameObject rightBatteryColliderPoint;
	public GameObject middleBatteryColliderPoint;

	public GameObject tutorialMinusValueButtonObject;
	public GameObject tutorialLabelObject;
	public GameObject tutorialLeftBatteryDenominatorLabelObject;
	public GameObject tutorialLeftBatteryNumeratorLabelObject;
	public GameObject tutorialAnswerBatteryObject;
	public GameObject tutorialAnswerBatteryPositionObject;

	//	feedback card
	public GameObject pFeedbackCardObject;
	public GameObject nFeedbackCardObject;

//	top light effect
	public GameObject[] topLightObjectArray = new GameObject[3];	

	/// <summary>
	/// Holds the three wrong options that SetUpOptionBatteries shuffles in around the correct
	/// answer.
	/// </summary>
	public int[]	optionDenominatorArray = new int[3];
	public int[]	optionNumeratorArray = new int[3];

	/// <summary>
	/// Duration in seconds that timerCountdown restarts from for each question.
	/// </summary>
	public float timerPerQuestion;
	public float timerCountdown;
	/// <summary>
	/// Ratio of time left, from 1 down to 0, used as the timer sprite fill amount.
	/// </summary>
	private float timerFilling;
	public bool isCountdowing;

	public GameObject timerFillingSpriteObject;
	public GameObject timerAudioSourceObject;

	//	audio
	public AudioClip correctAudio;
	public AudioClip wrongAudio;
	public AudioClip engineUpAudio;
	public AudioClip engineDownAudio;

	/// <summary>
	/// Sets up the idle scene with only the loading panel visible, then requests questions. The
	/// rest of the flow continues from the server callback.
	/// </summary>
	void Start() 
	{	
		if (is_PBWT_142) 
		{
			planetID = "142";
			gameTitle = "Fast Power Balance";
		} 
		else if (is_PBNT_171) 
		{
			planetID = "171";
			gameTitle = "Power Balance";
		}

		// The counters are reset here because the result for the round is computed from them.
		currentQuestionIndex = 0;
		userCorrectCount = 0;

		ResetOperatorStickPosition();
		ResetGreenHookPosition();
		ResetAllBatteries();

		// Rotation runs only while feedback is shown and is turned off again by
		// StartQuestionOutAnimation.
		rotatingObject.GetComponent<TweenRotation>().enabled = false;

		isGaming = false;
		isCountdowing = false;
		timerAudioSourceObject.SetActive (false);

		isInteractiveTutorial = false;
		OnOffAllInteractiveTutorialObjects (false);

		tutorialConfirmationPanel.SetActive(false);
		tutorialPanel.SetActive(false);
		progressBarPanel.SetActive(false);
		gamePanel.SetActive(false);
		storyCardPanel.SetActive(false);
		resultPanel.SetActive(false);
		feedbackPanel.SetActive(false);
		loadingPanel.SetActive(true);

		// Must come last, since the callback reads planetID and shows panels hidden above.
		GETQuestion();	
	}

	/// <summary>
	/// Only active while isGaming; the countdown part applies to the timed 142 variant only.
	/// </summary>
	void Update () 
	{	
		if (isGaming) 
		{	
			// Continues during feedback and tutorial questions too, since only
			// StartCalculateResult clears isGaming.
			timeBonus -= Time.deltaTime;

			// countdown timer
			if (is_PBWT_142) 
			{
				if (isCountdowing) 
				{
					timerCountdown -= Time.deltaTime;

					// Example: 5 s left of a 20 s timer gives a fill of 0.25.
					timerFilling = timerCountdown / timerPerQuestion;
					timerFillingSpriteObject.GetComponent<UI2DSprite>().fillAmount = timerFilling;
					if (timerCountdown < 0) 
					{
						// A timeout is sent as 0/0, which CheckGameAnswer always marks wrong. That
						// call clears isCountdowing, so this runs once per question.
						CheckAnswer (0, 0);
					}
				}
			}

		}
	}

	/// <summary>
	/// Chosen from the confirmation panel; starts the guided question that uses a fixed answer of
	/// 1/12.
	/// </summary>
	public void OnClickYesTutorialButton() 
	{
		tutorialConfirmationPanel.SetActive(false);

		isInteractiveTutorial = true;

		StartCoroutine (StartInteractiveTutorialAnimation ());
	}

	/// <summary>
	/// Skips both tutorials and starts question 0 directly.
	/// </summary>
	public void OnClickNoTutorialButton() 
	{
		tutorialConfirmationPanel.SetActive(false);

		isInteractiveTutorial = false;
		SetUpQuestion ();
	}

	/// <summary>
	/// Clears the tutorial flag before SetUpQuestion so the next answers are scored and the
	/// countdown can start.
	/// </summary>
	public void OnClickContinueGameButton()
	{
		tutorialObjectsScript.OffInteractiveTutorialMainPanel ();

		isInteractiveTutorial = false;
		SetUpQuestion ();
	}

	public void OnClickSubmitButton() 
	{
		Debug.Log ("clicked submit button, checking question");
	}

	/// <summary>
	/// Starts the scripted tutorial animation, which ends by calling SetUpQuestion itself.
	/// </summary>
	public void OnClickStoryPlayGameButton() 
	{
		storyCardPanel.SetActive (false);
		StartCoroutine (StartTutorialAnimation());
	}

	public void OnClickSkipTutorialButton() 
	{
		// Stops the scripted animation so its own closing SetUpQuestion cannot run a second time.
		// This halts every coroutine on this component.
		StopAllCoroutines ();
		tutorialPanel.SetActive (false);
		gamePanel.SetActive (true);
		SetUpQuestion ();
	}

	/// <summary>
	/// Builds a fixed tutorial question: 2/3 on the left with multiplier 2, a blank middle slot,
	/// and 3/4 on the right with multiplier 3. 2/3 + 1/12 = 8/12 + 1/12 = 9/12 = 3/4, so 1/12 is
	/// the answer.
	/// </summary>
	private void SetUpInteractiveTutorialQuestion() 
	{
		Debug.Log ("set up tutorial question: 2/3(2) + [1/12] = 3/4(3)");

		// The countdown is reset, but StartQuestionInAnimation does not start it while
		// isInteractiveTutorial is true.
		timerCountdown = timerPerQuestion;

		ResetOperatorStickPosition ();
		ResetGreenHookPosition ();
		ResetAllBatteries ();

		operatorSpriteObject.GetComponent<UI2DSprite> ().sprite2D = addOperatorSprite;
		operatorSpriteObject.GetComponent<UI2DSprite> ().MakePixelPerfect ();

		int[] tempIntArr = new int[2];
		tempIntArr = ConvertDataToInt ("1/12");
		answerNumerator = tempIntArr[0];
		answerDenominator = tempIntArr[1];

		// The option batteries are filled before the question batteries are shown, so the answer
		// fraction must already be parsed.
		SetUpOptionBatteries (answerDenominator);

		// all battery should be appear
		leftBatteryColliderPoint.SetActive(false);
		middleBatteryColliderPoint.SetActive(false);
		rightBatteryColliderPoint.SetActive(false);

		leftBatteryObject.SetActive (true);
		rightBatteryObject.SetActive (true);
		middleBatteryObject.SetActive (true);

		SetUpQuestionBattery ("2/3", leftBatteryObject, 2);
		leftBatteryColliderPoint.SetActive (false);
			
		// The middle battery is hidden and its collider point enabled, which makes the middle slot
		// the drop target.
		middleBatteryObject.GetComponent<P14_BatteryScript> ().OnOffFractionLabel (false);
		middleBatteryObject.SetActive (false);
		middleBatteryColliderPoint.SetActive (true);

		SetUpQuestionBattery ("3/4", rightBatteryObject, 3);
		rightBatteryColliderPoint.SetActive (false);

		StartCoroutine (StartQuestionInAnimation());	

		isQuestioning = true;
		// Setting isGaming here starts timeBonus draining during the tutorial as well.
		isGaming = true;
	}

	/// <summary>
	/// Either ends the round after five questions or loads and animates in the question at
	/// currentQuestionIndex.
	/// </summary>
	private void SetUpQuestion() 
	{
		Debug.Log ("set up question: " + currentQuestionIndex);
		progressBarPanel.SetActive (true);

		// Indices 0 to 4 are the five questions, so index 5 goes to results.
		if (currentQuestionIndex > 4) 
		{
			Debug.Log ("5th questions already!!");
			StartCoroutine (StartCalculateResult ());
		} 
		else 
		{
			// Example: 3 correct answers show 3000.
			userScoreLabelObject.GetComponent<UILabel>().text = (userCorrectCount * 1000).ToString ();
			timerCountdown = timerPerQuestion;

			ResetOperatorStickPosition ();
			ResetGreenHookPosition ();
			ResetAllBatteries ();

			SetUpRealDataQuestion ();

			StartCoroutine (StartQuestionInAnimation());	

			isQuestioning = true;
			isGaming = true;
		}
	}

	/// <summary>
	/// Reads the current question from sQuestions; sQuestions must already be filled by
	/// ConvertedReturnGETJSON.
	/// </summary>
	private void SetUpRealDataQuestion() 
	{
		Debug.Log ("set up question answer: " + sQuestions.data.questions[currentQuestionIndex].answer);

		// Only "+" gets the add sprite; any other op value shows minus.
		if (sQuestions.data.questions[currentQuestionIndex].op == "+") 
		{
			operatorSpriteObject.GetComponent<UI2DSprite> ().sprite2D = addOperatorSprite;
		} else 
		{
			operatorSpriteObject.GetComponent<UI2DSprite> ().sprite2D = minusOperatorSprite;
		}
		operatorSpriteObject.GetComponent<UI2DSprite> ().MakePixelPerfect ();

		int[] tempIntArr = new int[2];
		tempIntArr = ConvertDataToInt (sQuestions.data.questions[currentQuestionIndex].answer); 
		answerNumerator = tempIntArr[0];
		answerDenominator = tempIntArr[1];

		SetUpOptionBatteries (answerDenominator);

		// All collider points are turned off first, so only the slot chosen below becomes a drop
		// target.
		leftBatteryColliderPoint.SetActive(false);
		middleBatteryColliderPoint.SetActive(false);
		rightBatteryColliderPoint.SetActive(false);

		leftBatteryObject.SetActive (true);
		rightBatteryObject.SetActive (true);
		middleBatteryObject.SetActive (true);

		// Each slot is handled on its own: a nonzero multiplier shows the fraction battery, and
		// zero hides it and enables its collider point as the blank.
		if (sQuestions.data.questions[currentQuestionIndex].number1_multiplier != 0) 
		{
			SetUpQuestionBattery (sQuestions.data.questions[currentQuestionIndex].number1, leftBatteryObject, sQuestions.data.questions[currentQuestionIndex].number1_multiplier);
			leftBatteryColliderPoint.SetActive (false);
		}
		else 
		{
			leftBatteryObject.GetComponent<P14_BatteryScript>().OnOffFractionLabel (false);
			leftBatteryObject.SetActive (false);
			leftBatteryColliderPoint.SetActive(true);
		}

		if (sQuestions.data.questions[currentQuestionIndex].number2_multiplier != 0) 
		{
			SetUpQuestionBattery (sQuestions.data.questions[currentQuestionIndex].number2, middleBatteryObject, sQuestions.data.questions[currentQuestionIndex].number2_multiplier);
			middleBatteryColliderPoint.SetActive (false);
		} else 
		{
			middleBatteryObject.GetComponent<P14_BatteryScript>().OnOffFractionLabel (false);
			middleBatteryObject.SetActive (false);
			middleBatteryColliderPoint.SetActive (true);
		}

		if (sQuestions.data.questions[currentQuestionIndex].number3_multiplier != 0) 
		{
			SetUpQuestionBattery (sQuestions.data.questions[currentQuestionIndex].number3, rightBatteryObject, sQuestions.data.questions[currentQuestionIndex].number3_multiplier);
			rightBatteryColliderPoint.SetActive (false);
		} else 
		{
			rightBatteryObject.GetComponent<P14_BatteryScript>().OnOffFractionLabel (false);
			rightBatteryObject.SetActive (false);
			rightBatteryColliderPoint.SetActive (true);
		}


	}

	/// <summary>
	/// Places the correct fraction in one of four option batteries at random and fills the other
	/// three with random proper fractions.
	/// </summary>
	private void SetUpOptionBatteries(int in_answerDenominator) 
	{
		Debug.Log ("Randomize options answer: " + answerNumerator + "/" + answerDenominator);

		//random position in 1-4
		int indexRandom = UnityEngine.Random.Range (1, 5);

		int optionIndex = 0;
		do 
		{
			// Gives 2 to 15. Draws equal to the answer denominator are rejected, so the loop
			// repeats until three are accepted, and accepted ones may equal each other.
			int tempRandomDenominator = UnityEngine.Random.Range (2, 16);

			if (tempRandomDenominator != in_answerDenominator) 
			{
				optionDenominatorArray [optionIndex] = tempRandomDenominator;
				optionIndex++;
			}
		} while(optionIndex < 3);

		// Range(1, d) gives 1 to d-1, so each wrong option is a proper fraction, for example 1 to
		// 6 over 7.
		optionNumeratorArray [0] = UnityEngine.Random.Range(1, optionDenominatorArray[0]);
		optionNumeratorArray [1] = UnityEngine.Random.Range(1, optionDenominatorArray[1]);
		optionNumeratorArray [2] = UnityEngine.Random.Range(1, optionDenominatorArray[2]);

		// indexRandom chooses the battery that gets the answer; the wrong options fill the rest in
		// order. Example: 3 puts the answer in option 3 and wrong options 0, 1 and 2 in options 1,
		// 2 and 4.
		switch (indexRandom) {
		case 1:
			option1BatteryObject.GetComponent<P14_BatteryScript> ().SetUpBattery (true, answerDenominator, answerNumerator, 1);
			option2BatteryObject.GetComponent<P14_BatteryScript> ().SetUpBattery (true, optionDenominatorArray[0], optionNumeratorArray[0], 1);
			option3BatteryObject.GetComponent<P14_BatteryScript> ().SetUpBattery (true, optionDenominatorArray[1], optionNumeratorArray[1], 1);
			option4BatteryObject.GetComponent<P14_BatteryScript> ().SetUpBattery (true, optionDenominatorArray[2], optionNumeratorArray[2], 1);
			break;
		case 2:
			option1BatteryObject.GetComponent<P14_BatteryScript> ().SetUpBattery (true, optionDenominatorArray[0], optionNumeratorArray[0], 1);
			option2BatteryObject.GetComponent<P14_BatteryScript> ().SetUpBattery (true, answerDenominator, answerNumerator, 1);
			option3BatteryObject.GetComponent<P14_BatteryScript> ().SetUpBattery (true, optionDenominatorArray[1], optionNumeratorArray[1], 1);
			option4BatteryObject.GetComponent<P14_BatteryScript> ().SetUpBattery (true, optionDenominatorArray[2], optionNumeratorArray[2], 1);
			break;
		case 3:
			option1BatteryObject.GetComponent<P14_BatteryScript> ().SetUpBattery (true, optionDenominatorArray[0], optionNumeratorArray[0], 1);
			option2BatteryObject.GetComponent<P14_BatteryScript> ().SetUpBattery (true, optionDenominatorArray[1], optionNumeratorArray[1], 1);
			option3BatteryObject.GetComponent<P14_BatteryScript> ().SetUpBattery (true, answerDenominator, answerNumerator, 1);
			option4BatteryObject.GetComponent<P14_BatteryScript> ().SetUpBattery (true, optionDenominatorArray[2], optionNumeratorArray[2], 1);
			break;
		case 4:
			option1BatteryObject.GetComponent<P14_BatteryScript> ().SetUpBattery (true, optionDenominatorArray[0], optionNumeratorArray[0], 1);
			option2BatteryObject.GetComponent<P14_BatteryScript> ().SetUpBattery (true, optionDenominatorArray[1], optionNumeratorArray[1], 1);
			option3BatteryObject.GetComponent<P14_BatteryScript> ().SetUpBattery (true, optionDenominatorArray[2], optionNumeratorArray[2], 1);
			option4BatteryObject.GetComponent<P14_BatteryScript> ().SetUpBattery (true, answerDenominator, answerNumerator, 1);
			break;
		default:
			Debug.Log ("error in set up option battery");
			break;
		}

		// Positions reset after setup, so batteries dragged in the previous question start from
		// their home spot.
		option1BatteryObject.GetComponent<P14_BatteryScript> ().ResetBatteryPosition ();
		option2BatteryObject.GetComponent<P14_BatteryScript> ().ResetBatteryPosition ();
		option3BatteryObject.GetComponent<P14_BatteryScript> ().ResetBatteryPosition ();
		option4BatteryObject.GetComponent<P14_BatteryScript> ().ResetBatteryPosition ();

		option1BatteryObject.GetComponent<P14_BatteryScript> ().OnOffBatteryObject (true);
		option2BatteryObject.GetComponent<P14_BatteryScript> ().OnOffBatteryObject (true);
		option3BatteryObject.GetComponent<P14_BatteryScript> ().OnOffBatteryObject (true);
		option4BatteryObject.GetComponent<P14_BatteryScript> ().OnOffBatteryObject (true);
	}

	/// <summary>
	/// Parses in_data and shows it on in_battery as a fixed (false) battery with the given
	/// multiplier.
	/// </summary>
	private void SetUpQuestionBattery(string in_data, GameObject in_battery, int in_multiplier) 
	{
		int[] tempIntArr = new int[2];
		tempIntArr = ConvertDataToInt (in_data); 
		int tempNumerator = tempIntArr [0];
		int tempDenominator = tempIntArr [1];
		Debug.Log ("tempNumerator: " + tempNumerator + ", tempDenominator: " + tempDenominator);

		in_battery.GetComponent < P14_BatteryScript> ().SetUpBattery (false, tempDenominator, tempNumerator, in_multiplier);
	}

	/// <summary>
	/// Parses a fraction string by its length, with a one-character slash. "3/4" gives 3 and
	/// 4, "1/12" gives 1 and 12, and "11/12" gives 11 and 12. Four characters are split at the
	/// slash, so "10/3" gives 10 and 3. Any other length is read as
	/// a whole number used for both parts, so "2" becomes 2/2. Non-numeric text throws
	/// FormatException.
	/// </summary>
	private int[] ConvertDataToInt(string in_data) 
	{
		int[] outNumDenoArray = new int[2];

		if (in_data.Length == 3) 
		{
			outNumDenoArray [0] = int.Parse (in_data.Substring(0, 1));
			outNumDenoArray [1] = int.Parse (in_data.Substring(2, 1));
		} 
		else if (in_data.Length == 4) 
		{
			outNumDenoArray [0] = int.Parse (in_data.Substring(0, in_data.IndexOf('/')));
			outNumDenoArray [1] = int.Parse (in_data.Substring(in_data.IndexOf('/') + 1));
		} 
		else if (in_data.Length == 5) 
		{
			outNumDenoArray [0] = int.Parse (in_data.Substring(0, 2));
			outNumDenoArray [1] = int.Parse (in_data.Substring(3, 2));
		} 
		else 
		{
			outNumDenoArray [0] = int.Parse (in_data);
			outNumDenoArray [1] = int.Parse (in_data);
		}

		Debug.Log ("convert data to int: " + in_data + " to numerator: " 
			+ outNumDenoArray [0] + ", denominator: " + outNumDenoArray [1]);

		return outNumDenoArray;
	}

	/// <summary>
	/// Hides all seven batteries and calls SwitchingParent(false) on the four options before the
	/// next question is drawn.
	/// </summary>
	private void ResetAllBatteries() 
	{
		leftBatteryObject.SetActive (false);
		middleBatteryObject.SetActive (false);
		rightBatteryObject.SetActive (false);

		option1BatteryObject.SetActive (false);
		option2BatteryObject.SetActive (false);
		option3BatteryObject.SetActive (false);
		option4BatteryObject.SetActive (false);

		option1BatteryObject.GetComponent<P14_BatteryScript> ().SwitchingParent (false);
		option2BatteryObject.GetComponent<P14_BatteryScript> ().SwitchingParent (false);
		option3BatteryObject.GetComponent<P14_BatteryScript> ().SwitchingParent (false);
		option4BatteryObject.GetComponent<P14_BatteryScript> ().SwitchingParent (false);
	}

	/// <summary>
	/// Disables dragging on the options and the buttons on the question batteries, so nothing more
	/// can be answered while feedback runs.
	/// </summary>
	private void OffAllButtons() 
	{
		option1BatteryObject.GetComponent<P14_BatteryScript> ().OnOffBatteryCollider (false);
		option2BatteryObject.GetComponent<P14_BatteryScript> ().OnOffBatteryCollider (false);
		option3BatteryObject.GetComponent<P14_BatteryScript> ().OnOffBatteryCollider (false);
		option4BatteryObject.GetComponent<P14_BatteryScript> ().OnOffBatteryCollider (false);

		leftBatteryObject.GetComponent<P14_BatteryScript> ().OnOffBatteryButtons (false);
		middleBatteryObject.GetComponent<P14_BatteryScript> ().OnOffBatteryButtons (false);
		rightBatteryObject.GetComponent<P14_BatteryScript> ().OnOffBatteryButtons (false);
	}

	/// <summary>
	/// 2500 is the same spot StartQuestionOutAnimation sends the hook to, so the hook is out of
	/// view between questions.
	/// </summary>
	private void ResetGreenHookPosition() 
	{
		greenHookParent.transform.localPosition = new Vector3 (0, 2500, 0);
	}

	/// <summary>
	/// Places the sticks at -1500, so the question-in tween slides them from one side and the out
	/// tween moves them off to +1500.
	/// </summary>
	private void ResetOperatorStickPosition() 
	{
		operatorSticksParent.transform.localPosition = new Vector3 (-1500, 0, 0);
	}
  	/// <summary>
  	/// Entry point for answers and timeouts; routes on isInteractiveTutorial.
  	/// </summary>
  	public void CheckAnswer(int in_numerator, int in_denominator)
  	
  	{
		Debug.Log ("check answer: " + in_numerator + "/" + in_denominator);

		if (!isInteractiveTutorial) 
		{
			CheckGameAnswer (in_numerator, in_denominator);
		} 
		else 
		{
			CheckTutorialAnswer (in_numerator, in_denominator);
		}
  	}

	/// <summary>
	/// Stops the timer and input, records the answer text, then starts feedback as right or wrong.
	/// </summary>
	public void CheckGameAnswer(int in_numerator, int in_denominator) 
	{
		isCountdowing = false;
		isQuestioning = false;

		timerAudioSourceObject.SetActive (false);
		OffAllButtons ();

		// Recorded before validation, so even a timeout stores its 0/0 text.
		postUserAnswer = in_numerator + "/" + in_denominator;

		// 2/4 == 1/2 ==> 2*2 == 1*4 cross multiplication
		if (in_numerator != 0 && in_denominator != 0)
		{
			// Equivalent fractions count as correct. Example: answer 3/4, input 6/8: 6×4 = 24 and
			// 3×8 = 24. A zero numerator or denominator skips this test and counts as wrong.
			if (in_numerator * answerDenominator == answerNumerator * in_denominator && in_denominator * answerDenominator == answerDenominator * in_denominator) 
			{
				Debug.Log ("correct");
				StartCoroutine (StartFeedbackAnimation (true, postUserAnswer));
			} 
			else 
			{
				Debug.Log ("wrong");
				StartCoroutine (StartFeedbackAnimation (false, postUserAnswer));
			}
		} 
		else 
		{
			Debug.Log ("wrong");
			StartCoroutine (StartFeedbackAnimation (false, postUserAnswer));
		}
	}

	/// <summary>
	/// Unlike the scored check, only the exact fraction counts, so 2/24 is wrong here even though
	/// it equals 1/12.
	/// </summary>
	public void CheckTutorialAnswer(int in_numerator, int in_denominator) 
	{
		isCountdowing = false;
		isQuestioning = false;

		OffAllButtons ();

		postUserAnswer = in_numerator + "/" + in_denominator;

		if (in_numerator == answerNumerator && in_denominator == answerDenominator) 
		{
			Debug.Log ("correct");
			StartCoroutine (StartTutorialFeedbackAnimation (true));
		} 
		else 
		{
			Debug.Log ("wrong");
			StartCoroutine (StartTutorialFeedbackAnimation (false));
		}
	}

	private void OnOffAllInteractiveTutorialObjects(bool in_isOnOff) 
	{
		tutorialObjectsScript.optionHighlightObject.SetActive (in_isOnOff);
		tutorialObjectsScript.extraHighlightObject.SetActive (in_isOnOff);
	}

	/// <summary>
	/// Scripted demo: it taps the minus button twice to show the left battery at 2/6 and then 1/3,
	/// then drags a battery to the answer slot. After about 13.2 s it starts the game.
	/// </summary>
	IEnumerator StartTutorialAnimation() 
	{
		tutorialPanel.SetActive (true);

		tutorialMinusValueButtonObject.SetActive(true);
		tutorialLabelObject.GetComponent<UILabel>().text = "Solve question easier with matching denominators.";
		// Each tween is paired with a wait of the same length, so the next step starts when the
		// hand arrives.
		TweenPosition.Begin (tutorialHandObject, 1.0f, tutorialMinusValueButtonObject.transform.localPosition);
		yield return new WaitForSeconds (1.0f);
		tutorialMinusValueButtonObject.GetComponent<UI2DSprite>().color = Color.grey;
		yield return new WaitForSeconds (0.1f);
		tutorialMinusValueButtonObject.GetComponent<UI2DSprite> ().color = Color.white;
		tutorialLeftBatteryDenominatorLabelObject.GetComponent<UILabel>().text = "6";
		tutorialLeftBatteryNumeratorLabelObject.GetComponent<UILabel>().text = "2";
		yield return new WaitForSeconds (1.0f);
		tutorialMinusValueButtonObject.GetComponent<UI2DSprite>().color = Color.grey;
		yield return new WaitForSeconds (0.1f);
		tutorialMinusValueButtonObject.GetComponent<UI2DSprite> ().color = Color.white;
		tutorialLeftBatteryDenominatorLabelObject.GetComponent<UILabel>().text = "3";
		tutorialLeftBatteryNumeratorLabelObject.GetComponent<UILabel>().text = "1";
		tutorialMinusValueButtonObject.SetActive(false);


		yield return new WaitForSeconds (2.0f);

		tutorialLabelObject.GetComponent<UILabel>().text = "Drag the battery to the answer slot.";
		TweenPosition.Begin (tutorialHandObject, 1.0f, tutorialAnswerBatteryObject.transform.localPosition);
		yield return new WaitForSeconds (1.0f);
		TweenPosition.Begin (tutorialHandObject, 2.0f, tutorialAnswerBatteryPositionObject.transform.localPosition);
		TweenPosition.Begin (tutorialAnswerBatteryObject, 2.0f, tutorialAnswerBatteryPositionObject.transform.localPosition);

		// Holds the panel for 7 s after a 2 s drag, giving time to read before the game starts.
		yield return new WaitForSeconds (7.0f);

		tutorialPanel.SetActive (false);
		gamePanel.SetActive (true);
		SetUpQuestion ();
	}

	/// <summary>
	/// Shows the highlights and instruction text for the current variant, then builds the guided
	/// question after a short delay.
	/// </summary>
	IEnumerator StartInteractiveTutorialAnimation() 
	{
		OnOffAllInteractiveTutorialObjects (true);
		tutorialObjectsScript.SetupTutorialLabelPanel ();

		if (is_PBNT_171)
			tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialText171);
		else if (is_PBWT_142)
			tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialText142);

		yield return new WaitForSeconds (0.1f);

		SetUpInteractiveTutorialQuestion ();
	}

	/// <summary>
	/// Right: hides the highlights and shows the continue panel, whose button leads to
	/// OnClickContinueGameButton. Wrong: plays a sound and rebuilds the same question after 1 s.
	/// </summary>
	IEnumerator StartTutorialFeedbackAnimation(bool in_isCorrect) 
	{
		if (in_isCorrect) 
		{
			OnOffAllInteractiveTutorialObjects (false);
			tutorialObjectsScript.SetupContinueGameLabelPanel (tutorialCorrectFeedbackString);
			this.gameObject.GetComponent<AudioSource> ().PlayOneShot (correctAudio);

			yield return new WaitForSeconds (0.1f);
		}
		else 
		{
			tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialWrongFeedbackString);
			this.gameObject.GetComponent<AudioSource> ().PlayOneShot (wrongAudio);

			yield return new WaitForSeconds (1f);
			SetUpInteractiveTutorialQuestion ();

			// The wrong-answer text stays 3 s after the rebuild, then the variant's instruction
			// returns.
			yield return new WaitForSeconds (3.0f);
			if (is_PBNT_171)
				tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialText171);
			else if (is_PBWT_142)
				tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialText142);
		}
	}
		
	/// <summary>
	/// Records the answer, plays 2 s of feedback, updates progress, then after 1 s either ends the
	/// round or moves to the next question.
	/// </summary>
	IEnumerator StartFeedbackAnimation(bool in_isCorrect, string in_answerString) 
	{	
		// Reads the id at currentQuestionIndex, so this must run before the index is advanced
		// below.
		userAnswer = new AnswerP171();
		userAnswer.question_id = sQuestions.data.questions [currentQuestionIndex].id;
		userAnswer.answer = in_answerString;

		// for page flipping background
		feedbackPanel.SetActive (true);

		// Turns on the rotating background; StartQuestionOutAnimation turns it off again.
		rotatingObject.GetComponent<TweenRotation> ().enabled = true;

		if (in_isCorrect) 
		{
			pFeedbackCardObject.SetActive (true);

			userAnswer.correct = 1;
			userCorrectCount += 1;

			this.gameObject.GetComponent<AudioSource> ().PlayOneShot (correctAudio);
			this.gameObject.GetComponent<AudioSource> ().PlayOneShot (engineUpAudio);

			pFeedbackCardObject.GetComponent<Animator>().enabled = true;

			// Lights fade to green here, or to red on the wrong branch. StartQuestionOutAnimation
			// sets them back to white.
			for (int i = 0; i < topLightObjectArray.Length; i++) 
			{
				TweenColor.Begin (topLightObjectArray[i], 1.0f, Color.green);
			}

			yield return new WaitForSeconds (2.0f);
			pFeedbackCardObject.GetComponent<Animator>().enabled = false;

			pFeedbackCardObject.SetActive (false);
		} 
		else 
		{	
			nFeedbackCardObject.SetActive (true);

			userAnswer.correct = 0;

			this.gameObject.GetComponent<AudioSource> ().PlayOneShot (wrongAudio);
			this.gameObject.GetComponent<AudioSource> ().PlayOneShot (engineDownAudio);

			nFeedbackCardObject.GetComponent<Animator>().enabled = true;

			for (int i = 0; i < topLightObjectArray.Length; i++) 
			{
				TweenColor.Begin (topLightObjectArray[i], 1.0f, Color.red);
			}

			yield return new WaitForSeconds (2.0f);
			nFeedbackCardObject.GetComponent<Animator>().enabled = false;

			nFeedbackCardObject.SetActive (false);		
		}

		// Progress is updated only after the 2 s card, using the index of the question just
		// answered.
		progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQuestionIndex, in_isCorrect);
		userAnswerArray.Add (userAnswer);
		feedbackPanel.SetActive (false);

		// Runs in parallel; the 1 s wait covers its 0.5 s slide, so the next question starts after
		// the old one has left.
		StartCoroutine(StartQuestionOutAnimation());
		yield return new WaitForSeconds (1.0f);

		// In accuracy mode, one wrong answer ends the round. The correct count is zeroed first, so the
		// result is computed as if nothing was answered correctly. In other modes the next
		// question follows.
		if (!in_isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) 
		{
			userCorrectCount = 0;
			StartCoroutine (StartCalculateResult ());
		} 
		else 
		{
			// The index advances only here. After an accuracy-mode failure it stays at the failed
			// question, which StartCalculateResult then receives.
			currentQuestionIndex += 1;
			SetUpQuestion ();
		}

	}

	/// <summary>
	/// Slides the sticks to centre and the hook to its question point over 0.5 s, then opens the
	/// question.
	/// </summary>
	IEnumerator StartQuestionInAnimation() 
	{
		TweenPosition.Begin(operatorSticksParent, 0.5f, new Vector3(0, 0, 0));
		TweenPosition.Begin(greenHookParent, 0.5f, greenHookQuestionPoint.transform.localPosition);

		yield return new WaitForSeconds (0.5f);

		isQuestioning = true;

		// The countdown begins only after the slide-in, only in the 142 variant and never in the
		// tutorial.
		if (!isInteractiveTutorial && is_PBWT_142) 
		{
			isCountdowing = true;
			timerAudioSourceObject.SetActive (true);
		}

	}

	/// <summary>
	/// Moves the question pieces off screen, then restores the rotation state and light colours for
	/// the next question.
	/// </summary>
	IEnumerator StartQuestionOutAnimation() 
	{
		TweenPosition.Begin(operatorSticksParent, 0.5f, new Vector3(1500, 0, 0));
		TweenPosition.Begin(greenHookParent, 0.5f, new Vector3(0, 2500, 0));

		yield return new WaitForSeconds (0.5f);

		rotatingObject.GetComponent<TweenRotation> ().enabled = false;

		for (int i = 0; i < topLightObjectArray.Length; i++) 
		{
			// Set directly rather than tweened, to override the colour tweens started during
			// feedback.
			topLightObjectArray[i].GetComponent<UI2DSprite>().color = Color.white;
		}
	}



	/// <summary>
	/// Asks the server for this planet's questions at the stored difficulty, with "NULL" if none
	/// was saved; the reply arrives in ConvertedReturnGETJSON.
	/// </summary>
	public void GETQuestion() { 

		var sr = new ServerRequest ();
		sr.Callback_GET += ConvertedReturnGETJSON;

		// The request coroutine runs on this component, so it is also stopped by
		// StopAllCoroutines.
		StartCoroutine (sr.wwwGETQuestion (planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL"))); 
	}
	
	/// <summary>
	/// Stores the parsed reply, saves the server's difficulty for this planet, shows the world top
	/// score, then offers the tutorial.
	/// </summary>
	void ConvertedReturnGETJSON(string jsonStr)
	{	
		print ("jsonStr : " + jsonStr);	
		sQuestions = JsonConvert.DeserializeObject<P14_PowerUpDownScriptManager.JsonResponseP171>(jsonStr);

		playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
		GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

		if (GameSetting.isOnline())
		{
			// When online, the label is updated only if the list has entries, and element 0 is
			// taken as the top score.
			if (sQuestions.data.planet_top_score.Count != 0) 
			{
				worldScoreLabelObject.GetComponent<UILabel>().text = sQuestions.data.planet_top_score [0].score.ToString();
				resultPanel.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score [0].score.ToString());
			}
		} 
		else
		{
			worldScoreLabelObject.GetComponent<UILabel>().text = "Offline";	
		}
		
		// This is the only path that moves the scene past the loading panel.
		OnStoryPanelAfterGetQuestion();
	}

	/// <summary>
	/// Ends play, scores the round, posts the answers and opens the result page without waiting for
	/// the post to finish.
	/// </summary>
	IEnumerator StartCalculateResult() 
	{
		// Clearing isGaming freezes timeBonus and the countdown before the score is computed.
		isGaming = false;
		this.gameObject.GetComponent<AudioSource> ().Stop ();
		timerAudioSourceObject.SetActive (false);

		diff = sQuestions.data.status.difficulty.ToString();

		yield return new WaitForSeconds (0.3f); 

		Debug.Log ("game end and calculating score");

		var gr = new GameResult();

		// currentQuestionIndex is passed as the count of questions played: 5 after a full round,
		// or for example 2 if an accuracy round fails on the third question.
		gr = GameUtilZap.calculateGameResult (sQuestions.data.planet.id.ToString(), diff, userCorrectCount, currentQuestionIndex, timeBonus, 60);
		print ("gr.userScore : " + gr.userScore);

		var jr = new JsonResultP171();
		var badges = new JSONP171Badges();

		// Only speed and accuracy are set; the three score_mul fields stay null in the posted
		// JSON. bool.ToString gives "True" or "False".
		badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
		badges.speed = gr.isAcquiredSpeedBadge.ToString();
		
		jr.score = gr.userScore.ToString();
		jr.status = gr.isPassed.ToString();
		jr.difficulty = sQuestions.data.status.difficulty.ToString();
		jr.badges = badges;
		jr.answers = userAnswerArray;

		string serializedResult = JsonConvert.SerializeObject (jr);

		var sr = new ServerRequest ();
		sr.Callback_POST += sr_PostCallBack;
		// sr_PostCallBack only prints the reply, so the result page does not depend on the post
		// succeeding.
		StartCoroutine (sr.wwwPOSTGameResult (sQuestions.data.planet.id.ToString(), serializedResult)); 

		resultPanel.SetActive(true);
		gamePanel.SetActive(false);
		generalUIPanel.SetActive(false);
		// The world score shown is the label text, which is "Offline" when GameSetting.isOnline
		// returned false.
		resultPanel.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(), gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, rankNameArr, worldScoreLabelObject.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
	}

	void sr_PostCallBack(string postResult)
	{	
		print ("postResult : " + postResult);	
	}

	/// <summary>
	/// Hides loading, sets the localized story text for the current variant and shows the tutorial
	/// confirmation panel, whose buttons continue the flow.
	/// </summary>
	public void OnStoryPanelAfterGetQuestion() 
	{
		loadingPanel.SetActive (false);
		gamePanel.SetActive (true);

		if (is_PBNT_171)
			storyLabelObject.GetComponent<UILabel> ().text = GameSetting.GetLocalizedString (storyTextArray171);
		else if (is_PBWT_142)
			storyLabelObject.GetComponent<UILabel> ().text = GameSetting.GetLocalizedString (storyTextArray142);

		tutorialConfirmationPanel.SetActive (true);

	}
}
