/*
 * Runs one round of a rate puzzle in Unity. It fetches a question list from a server and plays
 * entries 1 through 5. For each question the player picks one of three input devices (an energy
 * slider, a minute/second meter or a fuel knob), enters a value and is graded, with feedback
 * played before the final result is posted. Start hides the panels and calls GETQuestion. The
 * server callback parses the JSON and shows the story and a tutorial prompt, and the player's
 * answer to that prompt leads to a practice question or straight to SetUpQuestion. Each real
 * question then passes from SetUpQuestion to a device button, to Update reading the device, to
 * submit, to CheckAnswer and to StartFeedbackAnimation, which advances currentQuestionIndex and
 * calls SetUpQuestion again until StartCalculateResult runs. The shared fields answerType, the
 * answer* targets and the entered values link these steps, and ResetObjectsBeforeQuestion clears
 * them before every question.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

public class P37_GameManager_216 : MonoBehaviour {
	/// <summary>
	/// Parsed server response, null until ConvertedReturnGETJSON runs; question setup, feedback and
	/// result calculation all read its question list by index.
	/// </summary>
	public JsonResponseP216 sQuestions;

	/// <summary>
	/// Count of correctly answered real questions; shown times 1000 as the score label, passed to
	/// the result calculation, and set to 0 on the first wrong answer in accuracy mode.
	/// </summary>
	public int userCorrectCount;
	/// <summary>
	/// True from the first real question until StartCalculateResult; while it is true, Update
	/// subtracts frame time from timeBonus.
	/// </summary>
	public bool isGaming;
	/// <summary>
	/// Compared against ACCURACY after each answer to decide whether a wrong answer ends the round
	/// or play continues.
	/// </summary>
	public GameSetting.GameTypeID gameTypeID;
	
	/* Change Planet ID Here*/
	private string planetID = "216";
	/// <summary>
	/// Passed with rankNameArr to the result page's setScore.
	/// </summary>
	private string gameTitle = "Hyper Rate Drive";
	private string [] rankNameArr = {"Beginner","Rookie","Captain","Ranger","Champion"};
	/// <summary>
	/// Difficulty as text; set from question entry 0 during question setup and from the response
	/// status at result time, and read by OnOffButtons to choose which device buttons are
	/// clickable.
	/// </summary>
	private string diff = string.Empty;
	/// <summary>
	/// Seconds budget counted down by Update while isGaming is true; whatever remains, possibly
	/// negative, goes to the score calculation.
	/// </summary>
	private float timeBonus = 240f;

	/// <summary>
	/// Difficulty from the response status, stored per planet through GameSetting.SetPlanetDiff.
	/// </summary>
	private string playerCurrentDifficulty;
	private int rank;

	// STATIC OBJECT
	public GameObject gamePanel;
	public GameObject loadingPanel;
	public GameObject resultPanel;
	public GameObject generalUIPanel;
	public GameObject pauseGamePanel;
	public GameObject progressBarPanel;
	public GameObject feedbackPanel;
	public GameObject storyCardPanel;
	public GameObject tutorialConfirmationPanel;
	public GameObject storyLabelObject;

	/// <summary>
	/// Record for the question being graded; StartFeedbackAnimation replaces it with a new instance
	/// each time, so records already added to userAnswerArray keep their values.
	/// </summary>
	public AnswerP216 userAnswer = new AnswerP216();
	/// <summary>
	/// One record per graded question in play order; posted as the answers list of the result.
	/// </summary>
	public List<AnswerP216> userAnswerArray = new List<AnswerP216>();

	/// <summary>
	/// Used as a lookup key for GameSetting.GetLocalizedString before display.
	/// </summary>
	private string storyTextArray = "Mathling, I need your help adjusting spaceship resources.";

	public bool isInteractiveTutorial;
	private string tutorialText1 = "Choose the correct resources and input the correct data.";
	private string tutorialWrongFeedbackString = "That's not right. Try again.";
	private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

	// GAMEPLAY
	public int currentQuestionIndex = 0;
	/// <summary>
	/// Tells which input panel is open; Update reads the knob or slider only while its flag is set,
	/// and OffAllAnswerInputPanel clears all three.
	/// </summary>
	public bool isOnKnob;
	public bool isOnTimeMeter;
	public bool isOnSlider;
	/// <summary>
	/// Required device for the current question ("E" slider, "T" time meter, "F" knob); checked by
	/// the three device buttons and by CheckAnswer.
	/// </summary>
	public string answerType;
	/// <summary>
	/// Wrong device picks on the current question; each one turns one bulb red, and the third
	/// forces grading.
	/// </summary>
	public int totalAttemptChooseUI;

	public GameObject userScoreLabelObject;
	public GameObject worldScoreLabelObject;

	public GameObject questionRateLabelObject;
	public GameObject questionTargetLabelObject;
	public GameObject questionNeededLabelObject;

	public GameObject questionIconSpriteObject;
	public Sprite energySprite;
	public Sprite timeSprite;
	public Sprite fuelSprite;

	public GameObject knobValueLabelObject;
	public GameObject sliderValueLabelObject;
	public GameObject minute1ValueLabelObject;
	public GameObject minute10ValueLabelObject;
	public GameObject second1ValueLabelObject;
	public GameObject second10ValueLabelObject;

	public GameObject questionLabelsParent;
	public GameObject submitButtonObject;
	public GameObject energyButtonObject;
	public GameObject timeButtonObject;
	public GameObject fuelButtonObject;
	/// <summary>
	/// Captured in Start before any button is greyed, so OnOffUserInputButton can give an enabled
	/// button back its original color.
	/// </summary>
	private Color energyButtonDefaultColor;
	private Color timeButtonDefaultColor;
	private Color fuelButtonDefaultColor;

	public GameObject knobObjectsPanel;
	/// <summary>
	/// One bulb per allowed wrong pick, indexed by totalAttemptChooseUI.
	/// </summary>
	public GameObject []  lightBulbObjectArray = new GameObject[3];
	private Vector3 airEngineInitialPosition;
	public GameObject knobObject;
	public bool isPressingKnob;
	public bool isDraggingKnob;
	private Vector3 inputPosition;
	private Vector3 knobPosition;
	private Vector3 screenPosition;
	private Vector3  newAngle;
	private Vector3 previousRegisteredAngle;
	/// <summary>
	/// Degrees between the knob's facing and the pointer at press time, added back while dragging
	/// so the knob keeps its relative turn instead of snapping to the pointer.
	/// </summary>
	private float angleOffset;
	/// <summary>
	/// Knob reading from 0 to 30, derived from the knob's z angle in Update.
	/// </summary>
	public int knobValue;
	private string angleString;
	/// <summary>
	/// Targets for the current question; only the one matching answerType gets a value, the others
	/// stay 0 after the reset.
	/// </summary>
	public int answerKnobValue;

	public GameObject timeObjectsPanel;
	/// <summary>
	/// Four single digits forming mm:ss; tens digits wrap within 0–5 and units within 0–9, so the
	/// meter reads at most 59:59.
	/// </summary>
	public int minute1Value;
	public int minute10Value;
	public int second1Value;
	public int second10Value;
	public int answerMinuteValue;
	public int answerSecondValue;

	public GameObject sliderObjectsPanel;
	public GameObject sliderObject;
	public GameObject sliderThumbObject;
	/// <summary>
	/// Slider reading from 0 to 30, derived from the slider's 0..1 value in Update.
	/// </summary>
	public int sliderValue;
	public int answerSliderValue;

	/// <summary>
	/// Paired by index with highSpeedParticleArray; the loops use this array's length for both
	/// arrays.
	/// </summary>
	public GameObject [] normalSpeedParticleArray = new GameObject[4];
	public GameObject [] highSpeedParticleArray = new GameObject[4];

	public GameObject redAlertObject;
	public GameObject haloLightObject;
	public GameObject captainObject;
	public GameObject sweatObjectsParent;
	public GameObject portalParticle;
	public GameObject homePlanetObject;
	public GameObject wrongPlanetObject;
	public GameObject blueMonsterObject;
	public GameObject blackCoverObject;
	public AudioClip alertAudio;
	public AudioClip speedUpAudio;
	public AudioClip speedDownAudio1;
	public AudioClip speedDownAudio2;
	public AudioClip monsterRoarAudio;

	public GameObject pFeedbackObject;
	public GameObject nFeedbackObject;
	public AudioClip pFeedbackAudio;
	public AudioClip nFeedbackAudio;

	public TutorialObjectsManagerScript tutorialObjectsScript;

	void Start()
	{
		// Questions are read from index 1 onward; SetUpQuestion ends the round once the index
		// passes 5.
		currentQuestionIndex = 1;
		redAlertObject.SetActive(false);
		portalParticle.SetActive(false);

		for(int i = 0; i< normalSpeedParticleArray.Length; i++)
		{
			normalSpeedParticleArray[i].SetActive(true);
			highSpeedParticleArray[i].SetActive(false);
		}

		// Read once here, before any code greys the buttons, so the cached colors are the true
		// defaults.
		energyButtonDefaultColor = energyButtonObject.GetComponent<UIButton>().defaultColor;
		timeButtonDefaultColor = timeButtonObject.GetComponent<UIButton>().defaultColor;
		fuelButtonDefaultColor = fuelButtonObject.GetComponent<UIButton>().defaultColor;

		isInteractiveTutorial = false;
		OnOffAllInteractiveTutorialObjects (false);
		OnOffButtons(false);
		OffAllAnswerInputPanel();

		// Screen starts fully covered; StartCaptainInAnimation fades the cover when the first
		// question appears.
		blackCoverObject.SetActive(true);
		blackCoverObject.transform.localScale = new Vector3(100f,100f,1f);
		blackCoverObject.GetComponent<UI2DSprite>().alpha = 1f;

		tutorialConfirmationPanel.SetActive(false);
		progressBarPanel.SetActive(true);
		gamePanel.SetActive(false);
		storyCardPanel.SetActive(false);
		resultPanel.SetActive(false);
		feedbackPanel.SetActive(false);
		loadingPanel.SetActive(true);

		// The request is asynchronous; the flow continues in ConvertedReturnGETJSON when the
		// response arrives.
		GETQuestion();
	}

	void Update()
	{
		if(isOnKnob)
		{
			// Pointer input only counts while the knob's own press handler has set isPressingKnob.
			if(isPressingKnob)
			{
				// Click Mouse
				if(Input.GetMouseButtonDown(0))
				{
					screenPosition = UICamera.mainCamera.WorldToScreenPoint(knobObject.transform.position);
					Vector3 mousePos = Input.mousePosition - screenPosition;

					// Offset is the knob's right-vector angle minus the pointer angle, both
					// measured around the knob's screen position; with the knob at 0° and the
					// pointer at 90° the offset is -90, so the knob stays at 0° at the start of
					// the drag.
					angleOffset =   (Mathf.Atan2(knobObject.transform.right.y, knobObject.transform.right.x)
					                 - Mathf.Atan2(mousePos.y, mousePos.x)) * Mathf.Rad2Deg;

					isDraggingKnob = true;
				}
				
				// hold and drag mouse
				if(Input.GetMouseButton(0) && isDraggingKnob)
				{
					Vector3 mousePos = Input.mousePosition - screenPosition;
					float angle = Mathf.Atan2(mousePos.y, mousePos.x) * Mathf.Rad2Deg;
					knobObject.transform.eulerAngles = new Vector3(0f, 0f, angle + angleOffset);
					// Maps z in [0,360) to 30..0: z/360*31 is truncated to 0..30, then subtracted
					// from 30. For example z=0 gives 30, z=90 gives 7.75→7→23, z=180 gives
					// 15.5→15→15, and z just under 360 gives 30→0.
					knobValue = Mathf.Abs((int)(knobObject.transform.eulerAngles.z/360f*31f) - 30);
				}
			}

			// Label refreshes every frame while the knob panel is open, dragging or not.
			angleString = knobValue.ToString();
			knobValueLabelObject.GetComponent<UILabel>().text = angleString;
		}
		
		// Set slider limit
		if(isOnSlider)
		{
			Vector3 currentPosition = sliderThumbObject.transform.localPosition;
			// Keeps the slider thumb within ±400 local units on x.
			currentPosition.x = Mathf.Clamp(currentPosition.x, -400f, 400f);
			sliderThumbObject.transform.localPosition = currentPosition;
			// Scales the 0..1 slider value and truncates it: 0.5 gives 15, 1 gives 30.
			sliderValue = (int)(sliderObject.GetComponent<UISlider>().value*30f);
			sliderValueLabelObject.GetComponent<UILabel>().text = sliderValue.ToString();
		}

		if(isGaming)
		{
			// Time keeps running through the feedback animations, because isGaming stays true
			// until the result is calculated.
			timeBonus -= Time.deltaTime;
		}
	}

	public void OnClickYesTutorialButton()
	{
		tutorialConfirmationPanel.SetActive(false);
		isInteractiveTutorial = true;
		// Practice question starts after the tutorial highlights are shown.
		StartCoroutine(StartInteractiveTutorialAnimation());
	}
	
	public void OnClickNoTutorialButton()
	{
		tutorialConfirmationPanel.SetActive(false);
		isInteractiveTutorial = false;
		// Skips the tutorial and goes straight to real questions.
		SetUpQuestion();
	}

	public void OnClickContinueGameButton()
	{
		// Reached after a correct tutorial answer; starts real play at the current question index.
		tutorialObjectsScript.OffInteractiveTutorialMainPanel();
		isInteractiveTutorial = false;
		SetUpQuestion();
	}

	/// <summary>
	/// Opens the slider only when the question needs energy, then disables and greys the other two
	/// device buttons so the choice is locked. A wrong device counts toward the three-attempt
	/// limit.
	/// </summary>
	public void OnClickEnergySliderButton()
	{
		if(answerType == "E")
		{
			OffAllAnswerInputPanel();
			isOnSlider = true;
			sliderObjectsPanel.SetActive(true);
			TweenAlpha.Begin(sliderObjectsPanel, 0.2f, 1f, 0f);
			StartCoroutine(OnOffHaloLightAndSubmitButtonAnimation(true));

			// Bulbs are set back to green when a device is opened.
			for(int i = 0; i < lightBulbObjectArray.Length; i++)
			{
				lightBulbObjectArray[i].GetComponent<UI2DSprite>().color = Color.green;
			}

			timeButtonObject.GetComponent<BoxCollider2D>().enabled = false;
			fuelButtonObject.GetComponent<BoxCollider2D>().enabled = false;
			timeButtonObject.GetComponent<UI2DSprite>().color = Color.grey;
			fuelButtonObject.GetComponent<UI2DSprite>().color = Color.grey;
		}
		else
		{
			Debug.Log("answer is not energy type");
			Add1TotalAttemptChooseUI();
		}
	}

	/// <summary>
	/// Same pattern as the energy button, for "T" and the time meter panel.
	/// </summary>
	public void OnClickTimeMeterButton()
	{
		if(answerType == "T")
		{
			OffAllAnswerInputPanel();
			isOnTimeMeter = true;
			timeObjectsPanel.SetActive(true);
			TweenAlpha.Begin(timeObjectsPanel, 0.2f, 1f, 0f);
			StartCoroutine(OnOffHaloLightAndSubmitButtonAnimation(true));

			for(int i = 0; i < lightBulbObjectArray.Length; i++)
			{
				lightBulbObjectArray[i].GetComponent<UI2DSprite>().color = Color.green;
			}

			energyButtonObject.GetComponent<BoxCollider2D>().enabled = false;
			fuelButtonObject.GetComponent<BoxCollider2D>().enabled = false;
			energyButtonObject.GetComponent<UI2DSprite>().color = Color.grey;
			fuelButtonObject.GetComponent<UI2DSprite>().color = Color.grey;
		}
		else
		{
			Debug.Log("answer is not time type");
			Add1TotalAttemptChooseUI();
		}
	}

	/// <summary>
	/// Same pattern as the energy button, for "F" and the knob panel.
	/// </summary>
	public void OnClickFuelKnobButton()
	{
		if(answerType == "F")
		{
			OffAllAnswerInputPanel();
			isOnKnob = true;
			knobObjectsPanel.SetActive(true);
			TweenAlpha.Begin(knobObjectsPanel, 0.2f, 1f, 0f);
			StartCoroutine(OnOffHaloLightAndSubmitButtonAnimation(true));
			
			for(int i = 0; i < lightBulbObjectArray.Length; i++)
			{
				lightBulbObjectArray[i].GetComponent<UI2DSprite>().color = Color.green;
			}
			
			timeButtonObject.GetComponent<BoxCollider2D>().enabled = false;
			energyButtonObject.GetComponent<BoxCollider2D>().enabled = false;
			energyButtonObject.GetComponent<UI2DSprite>().color = Color.grey;
			timeButtonObject.GetComponent<UI2DSprite>().color = Color.grey;
		}
		else
		{
			Debug.Log("answer is not fuel type");
			Add1TotalAttemptChooseUI();
		}
	}

	/// <summary>
	/// Units digit of minutes wraps 9→0.
	/// </summary>
	public void OnClickAddMinute1Button()
	{
		minute1Value ++;
		if(minute1Value > 9)
		{
			minute1Value = 0;
		}
		minute1ValueLabelObject.GetComponent<UILabel>().text = minute1Value.ToString();
	}

	public void OnClickAddMinute10Button()
	{
		// Tens digit wraps 5→0, so the two minute digits stay within 00–59.
		minute10Value ++;
		if(minute10Value > 5)
		{
			minute10Value = 0;
		}
		minute10ValueLabelObject.GetComponent<UILabel>().text = minute10Value.ToString();
	}

	public void OnClickMinusMinute1Button()
	{
		// Decrement wraps 0→9.
		minute1Value --;
		if(minute1Value < 0)
		{
			minute1Value = 9;
		}
		minute1ValueLabelObject.GetComponent<UILabel>().text = minute1Value.ToString();
	}

	public void OnClickMinusMinute10Button()
	{
		// Decrement wraps 0→5.
		minute10Value --;
		if(minute10Value < 0)
		{
			minute10Value = 5;
		}
		minute10ValueLabelObject.GetComponent<UILabel>().text = minute10Value.ToString();
	}

	public void OnClickAddSecond1Button()
	{
		// Seconds digits follow the same wrap rules as the minute digits.
		second1Value ++;
		if(second1Value > 9)
		{
			second1Value = 0;
		}
		second1ValueLabelObject.GetComponent<UILabel>().text = second1Value.ToString();
	}
	
	public void OnClickAddSecond10Button()
	{
		second10Value ++;
		if(second10Value > 5)
		{
			second10Value = 0;
		}
		second10ValueLabelObject.GetComponent<UILabel>().text = second10Value.ToString();
	}

	public void OnClickMinusSecond1Button()
	{
		second1Value --;
		if(second1Value < 0)
		{
			second1Value = 9;
		}
		second1ValueLabelObject.GetComponent<UILabel>().text = second1Value.ToString();
	}

	public void OnClickMinusSecond10Button()
	{
		second10Value --;
		if(second10Value < 0)
		{
			second10Value = 5;
		}
		second10ValueLabelObject.GetComponent<UILabel>().text = second10Value.ToString();
	}

	/// <summary>
	/// Called by the knob's press event; Update only allows dragging while this is set.
	/// </summary>
	public void OnPressingKnobButton()
	{
		isPressingKnob = true;
	}

	public void OnReleasingKnobButton()
	{
		isPressingKnob = false;
	}

	/// <summary>
	/// Sends the answer to the tutorial check while the practice question is active, otherwise to
	/// real grading.
	/// </summary>
	public void OnClickSubmitButton()
	{
		Debug.Log("pressing submit button");

		if(!isInteractiveTutorial)
		{
			CheckAnswer();
		}
		else
		{
			CheckTutorialAnswer();
		}
	}

	/// <summary>
	/// Re-runs SetUpQuestion without changing currentQuestionIndex, so the same question comes back
	/// with inputs, attempts and bulbs cleared.
	/// </summary>
	public void OnClickResetButton()
	{
		Debug.Log("pressing reset button");
		SetUpQuestion();
	}

	/// <summary>
	/// Sets up the practice question; it never sets isGaming, so practice does not use up
	/// timeBonus.
	/// </summary>
	private void SetUpInteractiveTutorialQuestion()
	{
		Debug.Log("set up tutorial question");
		ResetObjectsBeforeQuestion();
		SetUpDummyQuestion();
		OnOffButtons(true);
		StartCoroutine(StartCaptainInAnimation());
		StartCoroutine(StartScalingQuestionIconAnimation());
	}

	/// <summary>
	/// Either ends the round or prepares the question at currentQuestionIndex and starts the timer.
	/// StartCaptainInAnimation also fades out the cover left by the previous feedback.
	/// </summary>
	private void SetUpQuestion()
	{
		// The index reaches 6 once the fifth question has been graded.
		if(currentQuestionIndex > 5)
		{
			Debug.Log("5th questions already!!");
			StartCoroutine(StartCalculateResult());
		}
		else
		{
			Debug.Log("set up question " + currentQuestionIndex);
			ResetObjectsBeforeQuestion();
			SetUpRealQuestion();
			OnOffButtons(true);
			StartCoroutine(StartCaptainInAnimation());
			StartCoroutine(StartScalingQuestionIconAnimation());
			
			isGaming = true;
			Debug.Log("game start with question slide: ");
		}
	}

	/// <summary>
	/// Fixed practice question: fuel type with a knob target of 10; CheckTutorialAnswer compares
	/// only the knob.
	/// </summary>
	private void SetUpDummyQuestion()
	{
		SetUpQuestionLabel("2 zm/fuel", "20 zm", string.Empty);
		answerType = "F";
		questionIconSpriteObject.GetComponent<UI2DSprite>().sprite2D = fuelSprite;
		questionIconSpriteObject.GetComponent<UI2DSprite>().MakePixelPerfect();
		answerKnobValue = 10;
		answerMinuteValue = 0;
		answerSecondValue = 0;
		answerSliderValue = 0;
	}

	/// <summary>
	/// Reads the question at currentQuestionIndex and sets answerType, the matching target and the
	/// icon. The answer type is accepted as a single letter or a full word, and int.Parse throws if
	/// the answer string is not a whole number.
	/// </summary>
	private void SetUpRealQuestion()
	{
		// get difficulty
		diff = sQuestions.data.questions[0].difficulty.ToString();
		
		// set up question label
		string questionRateString = sQuestions.data.questions[currentQuestionIndex].question_rate;
		string questionTargetString = sQuestions.data.questions[currentQuestionIndex].question_target;
		SetUpQuestionLabel(questionRateString, questionTargetString, string.Empty);		
		
		// Question Icon
		questionIconSpriteObject.SetActive(true);
		
		if(sQuestions.data.questions[currentQuestionIndex].answer_type == "E" || sQuestions.data.questions[currentQuestionIndex].answer_type == "energy")
		{
			answerType = "E";
			answerSliderValue = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer);
			questionIconSpriteObject.GetComponent<UI2DSprite>().sprite2D = energySprite;
		}
		else if(sQuestions.data.questions[currentQuestionIndex].answer_type == "T" || sQuestions.data.questions[currentQuestionIndex].answer_type == "time")
		{
			answerType = "T";
			int timeValue = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer);
			questionIconSpriteObject.GetComponent<UI2DSprite>().sprite2D = timeSprite;
			
			// Time answers arrive as total seconds and are split into minutes and seconds: 45
			// gives 0:45, and 135 gives 2 min 15 sec.
			if(timeValue < 60)
			{
				answerMinuteValue = 0;
				answerSecondValue = timeValue;
			}
			else if(timeValue >= 60)
			{
				answerMinuteValue = timeValue/60;
				answerSecondValue = timeValue%60;
			}
		}
		else if(sQuestions.data.questions[currentQuestionIndex].answer_type == "F" || sQuestions.data.questions[currentQuestionIndex].answer_type == "fuel")
		{
			answerType = "F";
			answerKnobValue = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer);
			questionIconSpriteObject.GetComponent<UI2DSprite>().sprite2D = fuelSprite;
		}
		questionIconSpriteObject.GetComponent<UI2DSprite>().MakePixelPerfect();
		
		// At difficulty 5 the icon is hidden, and OnOffButtons enables all three devices, so the
		// player must work out the device from the text.
		if(sQuestions.data.questions[currentQuestionIndex].difficulty == 5)
		{			
			questionIconSpriteObject.SetActive(false);
		}
	}

	private void SetUpQuestionLabel(string in_questionRateString, string in_questionTargetString, string in_questionNeededString)
	{
		string questionRateString = LocalizeQuestionString(in_questionRateString);
		string questionTargetString = LocalizeQuestionString(in_questionTargetString);
		
		questionRateLabelObject.GetComponent<UILabel>().text = questionRateString;
		questionTargetLabelObject.GetComponent<UILabel>().text = questionTargetString;
		// Both callers pass an empty string for this label.
		questionNeededLabelObject.GetComponent<UILabel>().text = in_questionNeededString;
	}

	/// <summary>
	/// Swaps the exact lowercase words "energy" and "fuel" for their localized forms; for example
	/// "2 zm/fuel" becomes "2 zm/" followed by the localized fuel word. Other text is left as it
	/// is.
	/// </summary>
	private string LocalizeQuestionString(string in_stringToLocalize)
	{
		string localizedString = in_stringToLocalize;
		
		if(in_stringToLocalize.Contains("energy"))
		{			
			string energyString = GameSetting.GetLocalizedString("energy");
			localizedString = localizedString.Replace("energy", energyString);
		}
		if(in_stringToLocalize.Contains("fuel"))
		{			
			string fuelString = GameSetting.GetLocalizedString("fuel");
			localizedString = localizedString.Replace("fuel", fuelString);
		}
		
		return localizedString;
	}

	/// <summary>
	/// Must run before each question. It clears the targets, entered digits, knob rotation, slider,
	/// attempt count, bulbs, open panels and feedback props, and puts the captain below the screen
	/// so StartCaptainInAnimation can bring it in.
	/// </summary>
	private void ResetObjectsBeforeQuestion()
	{
		// Reset user input values before set up question
		answerKnobValue = 0;
		answerMinuteValue = 0;
		answerSecondValue = 0;
		answerSliderValue = 0;
		knobObject.transform.eulerAngles = new Vector3(0f, 0f, 0f);
		knobValue = 0;
		knobValueLabelObject.GetComponent<UILabel>().text = "0";
		minute1Value = 0;
		minute10Value = 0;
		second1Value = 0;
		second10Value = 0;
		minute1ValueLabelObject.GetComponent<UILabel>().text = "0";
		minute10ValueLabelObject.GetComponent<UILabel>().text = "0";
		second1ValueLabelObject.GetComponent<UILabel>().text = "0";
		second10ValueLabelObject.GetComponent<UILabel>().text = "0";
		sliderValue = 0;
		sliderObject.GetComponent<UISlider>().value = 0f;
		sliderValueLabelObject.GetComponent<UILabel>().text = "0";
		
		// Reset effect and feedback
		totalAttemptChooseUI = 0;
		
		for(int i = 0; i < lightBulbObjectArray.Length; i++)
		{
			lightBulbObjectArray[i].GetComponent<UI2DSprite>().color = Color.green;
		}
		
		OffAllAnswerInputPanel();
		portalParticle.SetActive(false);
		for(int i = 0; i< normalSpeedParticleArray.Length; i++)
		{
			normalSpeedParticleArray[i].SetActive(true);
			highSpeedParticleArray[i].SetActive(false);
		}
		
		homePlanetObject.SetActive(false);
		wrongPlanetObject.SetActive(false);
		blueMonsterObject.SetActive(false);
		homePlanetObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		wrongPlanetObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		blueMonsterObject.GetComponent<UIWidget>().alpha = 0f;
		captainObject.transform.localPosition = new Vector3(0f, -1300f, 0f);
		captainObject.transform.localScale = new Vector3(1f, 1f, 1f);
		captainObject.GetComponent<TweenScale>().enabled = false;
		sweatObjectsParent.SetActive(false);
	}

	/// <summary>
	/// Counts wrong device picks up to three. Each pick tweens the next bulb red and flashes the
	/// red alert. On the third pick, grading runs on whatever values are entered; with no device
	/// opened those are the reset values, so an energy question compares sliderValue 0 with its
	/// target. After that, further picks do nothing.
	/// </summary>
	private void Add1TotalAttemptChooseUI()
	{
		if(totalAttemptChooseUI < 3)
		{
			TweenColor.Begin(lightBulbObjectArray[totalAttemptChooseUI], 0.3f, Color.red);
			StartCoroutine(StartRedAlertAnimation(0.3f));
			totalAttemptChooseUI ++;

			if(totalAttemptChooseUI == 3)
			{
				CheckAnswer();
			}
		}
	}

	private void ResetQuestion()
	{
		// Same as calling SetUpQuestion directly.
		SetUpQuestion();
	}

	/// <summary>
	/// Hides submit and the open panel, builds a text record of the input, and compares the input
	/// with the target for answerType. Scoring and advancing happen in StartFeedbackAnimation.
	/// </summary>
	private void CheckAnswer()
	{
		StartCoroutine(OnOffHaloLightAndSubmitButtonAnimation(false));

		string sliderValueString = sliderValue.ToString();
		string knobValueString = knobValue.ToString();
		// Joins the tens and units digits as text: tens 1 and units 5 give "15", which is parsed
		// back to 15 for comparison.
		string minuteString = minute10Value.ToString() + minute1Value.ToString();
		string secondString = second10Value.ToString() + second1Value.ToString();

		if(answerType == "E")
		{
			string userInput = sliderValueString + "energy";
			TweenAlpha.Begin(sliderObjectsPanel, 0.2f, 0f, 0f);

			if(sliderValue == answerSliderValue)
			{
				StartCoroutine(StartFeedbackAnimation(1, userInput));
			}
			else
			{
				StartCoroutine(StartFeedbackAnimation(0, userInput));
			}
		}
		else if(answerType == "T")
		{
			// Recorded text looks like "02min and 15sec".
			string userInput = minuteString  + "min and " + secondString + "sec";

			TweenAlpha.Begin(timeObjectsPanel, 0.2f, 0f, 0f);

			if( int.Parse(minuteString) == answerMinuteValue && int.Parse(secondString) == answerSecondValue)
			{
				StartCoroutine(StartFeedbackAnimation(1, userInput));
			}
			else
			{
				StartCoroutine(StartFeedbackAnimation(0, userInput));
			}
		}
		else if(answerType == "F")
		{
			string userInput = knobValueString + "fuel";
			TweenAlpha.Begin(knobObjectsPanel, 0.2f, 0f, 0f);

			if(knobValue == answerKnobValue)
			{
				StartCoroutine(StartFeedbackAnimation(1, userInput));
			}
			else
			{
				StartCoroutine(StartFeedbackAnimation(0, userInput));
			}
		}
	}

	private void CheckTutorialAnswer()
	{
		// Only the knob is checked, because the practice question is always fuel type.
		bool isCorrect = false;
		
		if(knobValue == answerKnobValue)
		{
			isCorrect = true;
		}
		
		StartCoroutine(StartTutorialFeedbackAnimation(isCorrect));
	}

	/// <summary>
	/// Shows the three device buttons and decides which are clickable. In the tutorial only fuel is
	/// clickable. At difficulty 1–3 only the correct device is clickable, at 4 the correct one plus
	/// one other, and at 5 all three.
	/// </summary>
	private void OnOffButtons(bool in_isOn)
	{
		if(in_isOn)
		{
			energyButtonObject.SetActive(true);
			timeButtonObject.SetActive(true);
			fuelButtonObject.SetActive(true);

			if(isInteractiveTutorial)
			{
				OnOffUserInputButton(false, false, true);
				submitButtonObject.SetActive(true);
			}
			else
			{
				Debug.Log("on off buttons: " + diff);
				if(diff == "1" || diff == "2" || diff == "3")
				{
					if(answerType == "E")
					{
						OnOffUserInputButton(true, false, false);
					}
					if(answerType == "T")
					{
						OnOffUserInputButton(false, true, false);
					}
					if(answerType == "F")
					{
						OnOffUserInputButton(false, false, true);
					}
				}
				else if(diff == "4")
				{
					// Example: an energy question at difficulty 4 enables energy and fuel and
					// greys time.
					if(answerType == "E")
					{
						OnOffUserInputButton(true, false, true);
					}
					if(answerType == "T")
					{
						OnOffUserInputButton(true, true, false);
					}
					if(answerType == "F")
					{
						OnOffUserInputButton(false, true, true);
					}
				}
				else if(diff == "5")
				{
					OnOffUserInputButton(true, true, true);
				}

				// Submit is shown but unclickable; it becomes clickable only once a correct device
				// panel opens, in OnOffHaloLightAndSubmitButtonAnimation(true).
				submitButtonObject.GetComponent<BoxCollider2D>().enabled = false;
				submitButtonObject.SetActive(true);
			}
		}
		else
		{
			energyButtonObject.SetActive(false);
			timeButtonObject.SetActive(false);
			fuelButtonObject.SetActive(false);

			submitButtonObject.SetActive(false);
		}
	}

	/// <summary>
	/// Disables and greys all three buttons first, then turns on the requested ones with their
	/// cached colors, so any combination ends in a consistent state.
	/// </summary>
	private void OnOffUserInputButton(bool in_isEnergyOn, bool in_isTimeOn, bool in_isFuelOn)
	{
		Debug.Log("isEnergyOn: " + in_isEnergyOn + ", isTimeOn: " + in_isTimeOn + ", isFuelOn: " + in_isFuelOn);

		energyButtonObject.GetComponent<BoxCollider2D>().enabled = false;
		timeButtonObject.GetComponent<BoxCollider2D>().enabled = false;
		fuelButtonObject.GetComponent<BoxCollider2D>().enabled = false;

		energyButtonObject.GetComponent<UI2DSprite>().color = Color.gray;
		timeButtonObject.GetComponent<UI2DSprite>().color = Color.gray;
		fuelButtonObject.GetComponent<UI2DSprite>().color = Color.gray;

		if(in_isEnergyOn)
		{
			energyButtonObject.GetComponent<BoxCollider2D>().enabled = true;
			energyButtonObject.GetComponent<UI2DSprite>().color = energyButtonDefaultColor;
		}
		if(in_isTimeOn)
		{
			timeButtonObject.GetComponent<BoxCollider2D>().enabled = true;
			timeButtonObject.GetComponent<UI2DSprite>().color = timeButtonDefaultColor;
		}
		if(in_isFuelOn)
		{
			fuelButtonObject.GetComponent<BoxCollider2D>().enabled = true;
			fuelButtonObject.GetComponent<UI2DSprite>().color = fuelButtonDefaultColor;
		}
	}

	/// <summary>
	/// Setting alpha to 0 makes the TweenAlpha fade-in start from transparent when a panel is next
	/// opened.
	/// </summary>
	private void OffAllAnswerInputPanel()
	{
		isOnKnob = false;
		isOnSlider = false;
		isOnTimeMeter = false;
		knobObjectsPanel.SetActive(false);
		timeObjectsPanel.SetActive(false);
		sliderObjectsPanel.SetActive(false);
		knobObjectsPanel.GetComponent<UIPanel>().alpha = 0f;
		timeObjectsPanel.GetComponent<UIPanel>().alpha = 0f;
		sliderObjectsPanel.GetComponent<UIPanel>().alpha = 0f;
	}

	private void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
	{
		// Tutorial highlight objects are switched together, on or off.
		tutorialObjectsScript.submitButtonHighlightObject.SetActive(in_isOnOff);
		tutorialObjectsScript.questionHighlightObject.SetActive(in_isOnOff);
		tutorialObjectsScript.optionHighlightObject.SetActive(in_isOnOff);
		tutorialObjectsScript.extraHighlightObject.SetActive(in_isOnOff);
	}

	/// <summary>
	/// Shows the highlights and the first instruction, then after 0.1 s builds the practice
	/// question.
	/// </summary>
	private IEnumerator StartInteractiveTutorialAnimation()
	{
		OnOffAllInteractiveTutorialObjects (true);
		tutorialObjectsScript.SetupTutorialLabelPanel ();
		tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialText1);
		yield return new WaitForSeconds (0.1f);
		SetUpInteractiveTutorialQuestion ();
	}

	/// <summary>
	/// On a correct answer, hides the highlights, shows the continue panel and covers the screen,
	/// then waits for OnClickContinueGameButton. On a wrong answer, shows the retry text, rebuilds
	/// the practice question after 1 s and restores the instruction 1 s later.
	/// </summary>
	private IEnumerator StartTutorialFeedbackAnimation(bool in_isCorrect)
	{
		OnOffButtons(false);

		if (in_isCorrect) {
			OnOffAllInteractiveTutorialObjects (false);
			tutorialObjectsScript.SetupContinueGameLabelPanel (tutorialCorrectFeedbackString);
			gameObject.GetComponent<AudioSource>().PlayOneShot (pFeedbackAudio);
			blackCoverObject.SetActive (true);
			blackCoverObject.transform.localScale = new Vector3 (100f, 100f, 1f);
			blackCoverObject.GetComponent<UI2DSprite> ().alpha = 1f;
			yield return new WaitForSeconds (0.1f);
		} else {
			tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialWrongFeedbackString);
			gameObject.GetComponent<AudioSource>().PlayOneShot (nFeedbackAudio);
			yield return new WaitForSeconds(1f);
			SetUpInteractiveTutorialQuestion();
			yield return new WaitForSeconds(1f);
			tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialText1);
		}
	}

	/// <summary>
	/// Plays about six seconds of feedback: speed-up effects for 2 s, then the home planet
	/// (correct) or the monster with a red alert (wrong) for 3 s, then a 1 s screen cover. It
	/// records the answer, updates the progress bar and score, and then advances or ends the round.
	/// </summary>
	private IEnumerator StartFeedbackAnimation(int in_resultID, string in_userAnswer)
	{
		OnOffButtons(false);
		feedbackPanel.SetActive(true);

		
		userAnswer = new AnswerP216();
		userAnswer.answer = in_userAnswer;
		// Question id is read from the entry at the current index.
		userAnswer.question_id = sQuestions.data.questions[currentQuestionIndex].id;

		gameObject.GetComponent<AudioSource>().PlayOneShot(speedUpAudio);
		portalParticle.SetActive(true);
		portalParticle.GetComponent<ParticleSystem>().Play();
		for(int i = 0; i< normalSpeedParticleArray.Length; i++)
		{
			normalSpeedParticleArray[i].SetActive(false);
			highSpeedParticleArray[i].SetActive(true);
			highSpeedParticleArray[i].GetComponent<ParticleSystem>().Play();
		}

		yield return new WaitForSeconds(2f);

		if(in_resultID == 1)
		{
			Debug.Log("correct~~");
			gameObject.GetComponent<AudioSource>().PlayOneShot(speedDownAudio1);
			gameObject.GetComponent<AudioSource>().PlayOneShot(speedDownAudio2);
			homePlanetObject.SetActive(true);
			TweenScale.Begin(homePlanetObject, 2f, new Vector3(1f, 1f, 1f));
			yield return new WaitForSeconds(1f);

			for(int i = 0; i< normalSpeedParticleArray.Length; i++)
			{
				normalSpeedParticleArray[i].SetActive(true);
				normalSpeedParticleArray[i].GetComponent<ParticleSystem>().Play();
				highSpeedParticleArray[i].GetComponent<ParticleSystem>().Stop();
			}

			pFeedbackObject.SetActive(true);
			pFeedbackObject.GetComponent<Animator>().enabled = true;
			gameObject.GetComponent<AudioSource>().PlayOneShot(pFeedbackAudio);

			yield return new WaitForSeconds(2f);

			pFeedbackObject.GetComponent<Animator>().enabled = false;
			pFeedbackObject.SetActive(false);

			userCorrectCount ++;
			userAnswer.correct = 1;
			// Progress bar slots are zero-based, so question 1 fills slot 0.
			progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQuestionIndex-1, true);
		}
		else if(in_resultID == 0)
		{
			Debug.Log("wrong!!");
			gameObject.GetComponent<AudioSource>().PlayOneShot(speedDownAudio1);
			gameObject.GetComponent<AudioSource>().PlayOneShot(speedDownAudio2);
			blueMonsterObject.SetActive(true);
			TweenAlpha.Begin(blueMonsterObject, 0.3f, 1f, 0f);
			blueMonsterObject.GetComponent<TweenScale>().enabled = true;
			gameObject.GetComponent<AudioSource>().PlayOneShot(monsterRoarAudio);
			captainObject.GetComponent<TweenScale>().enabled = true;
			sweatObjectsParent.SetActive(true);
			StartCoroutine(StartRedAlertAnimation(3f));

			yield return new WaitForSeconds(1f);

			for(int i = 0; i< normalSpeedParticleArray.Length; i++)
			{
				normalSpeedParticleArray[i].SetActive(true);
				normalSpeedParticleArray[i].GetComponent<ParticleSystem>().Play();
				highSpeedParticleArray[i].GetComponent<ParticleSystem>().Stop();
			}
			
			nFeedbackObject.SetActive(true);
			nFeedbackObject.GetComponent<Animator>().enabled = true;
			gameObject.GetComponent<AudioSource>().PlayOneShot(nFeedbackAudio);

			yield return new WaitForSeconds(2f);

			nFeedbackObject.GetComponent<Animator>().enabled = false;
			nFeedbackObject.SetActive(false);
			
			userAnswer.correct = 0;
			progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQuestionIndex-1, false);
		}

		// Score label is the correct count times 1000; three correct gives "3000".
		userScoreLabelObject.GetComponent<UILabel>().text = (userCorrectCount * 1000).ToString();
		userAnswerArray.Add(userAnswer);


		// Cover grows back to full screen; the next question's StartCaptainInAnimation fades it
		// away.
		blackCoverObject.GetComponent<UI2DSprite>().alpha = 1f;
		blackCoverObject.SetActive(true);
		TweenScale.Begin(blackCoverObject, 0.3f, new Vector3(100f, 100f, 1f));
		yield return new WaitForSeconds(1f);

		// In accuracy mode the first wrong answer ends the game with a correct count of zero.
		// Practice continues through all five questions.
		if(in_resultID != 1 && gameTypeID == GameSetting.GameTypeID.ACCURACY)
		{
			userCorrectCount = 0;
			StartCoroutine(StartCalculateResult());
		}
		else
		{
			currentQuestionIndex ++;
			SetUpQuestion();
		}
	}

	/// <summary>
	/// Plays the alert sound and shows the red alert for the given duration.
	/// </summary>
	private IEnumerator StartRedAlertAnimation(float in_duration)
	{
		gameObject.GetComponent<AudioSource>().PlayOneShot(alertAudio);
		redAlertObject.SetActive(true);
		yield return new WaitForSeconds(in_duration);
		redAlertObject.SetActive(false);
	}

	/// <summary>
	/// Fades the cover out over 0.3 s, then hides it and resets it to scale 1 and alpha 1, so the
	/// next full-screen cover only needs a scale tween. The captain then rises from -1300 to -960
	/// and settles at -975.
	/// </summary>
	private IEnumerator StartCaptainInAnimation()
	{
		TweenAlpha.Begin(blackCoverObject, 0.3f, 0f, 0f);
		yield return new WaitForSeconds(0.3f);
		blackCoverObject.SetActive(false);
		blackCoverObject.transform.localScale = new Vector3(1f, 1f, 1f);
		blackCoverObject.GetComponent<UI2DSprite>().alpha = 1f;

		TweenPosition.Begin(captainObject, 0.5f, new Vector3(0f, -960f, 0f));
		yield return new WaitForSeconds(0.5f);
		TweenPosition.Begin(captainObject, 0.2f, new Vector3(0f, -975f, 0f));
	}

	/// <summary>
	/// Fades the halo and submit in or out over 0.2 s; turning on restores the submit collider and
	/// white color, and turning off removes the collider so submit stops taking presses during
	/// feedback.
	/// </summary>
	private IEnumerator OnOffHaloLightAndSubmitButtonAnimation(bool in_isOn)
	{
		Debug.Log ("On off halo light and submit button");
		if(in_isOn)
		{
			TweenAlpha.Begin(haloLightObject, 0.2f, 1f, 0f);
			TweenAlpha.Begin(submitButtonObject, 0.2f, 1f, 0f);
			
			submitButtonObject.GetComponent<BoxCollider2D>().enabled = true;
			submitButtonObject.GetComponent<UI2DSprite>().color = Color.white;
			yield return new WaitForSeconds(0.2f);
		}
		else
		{
			TweenAlpha.Begin(haloLightObject, 0.2f, 0f, 0f);
			TweenAlpha.Begin(submitButtonObject, 0.2f, 0f, 0f);
			submitButtonObject.GetComponent<BoxCollider2D>().enabled = false;
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Pops the question icon to 3x and back to 1x over about 1 s.
	/// </summary>
	private IEnumerator StartScalingQuestionIconAnimation()
	{
		questionIconSpriteObject.transform.localScale = new Vector3(1f, 1f, 1f);
		TweenScale.Begin(questionIconSpriteObject, 0.5f, new Vector3(3f, 3f, 3f));
		yield return new WaitForSeconds(0.5f);
		TweenScale.Begin(questionIconSpriteObject, 0.5f, new Vector3(1f, 1f, 1f));
	}

	#region Server Manager
	/// <summary>
	/// Requests questions for planetID at the difficulty stored in PlayerPrefs, or "NULL" when none
	/// is stored; the response comes back through ConvertedReturnGETJSON.
	/// </summary>
	public void GETQuestion()
	{
		ServerRequest sr = new ServerRequest();
		sr.Callback_GET += new ServerRequest.CallbackEventHandler(ConvertedReturnGETJSON);
		StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff","NULL")));
	}
	
	
	/// <summary>
	/// Handles the question response: parses it, stores the difficulty per planet, shows the world
	/// top score and opens the story panel.
	/// </summary>
	void ConvertedReturnGETJSON(string jsonStr) 
	{
		//Parse to json object
		print ("jsonStr : " + jsonStr);
		
		sQuestions = JsonConvert.DeserializeObject<JsonResponseP216>(jsonStr);
		playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
		
		// save planet target score on prefs by planetID
		GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

		if(GameSetting.isOnline()){
			// Only the first top-score entry is shown; when online with an empty list, the label
			// keeps its previous text.
			if(sQuestions.data.planet_top_score.Count != 0)
			{
				worldScoreLabelObject.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
				resultPanel.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
			}
		} else {
			worldScoreLabelObject.GetComponent<UILabel>().text = "Offline";
		}
		OnStoryPanelAfterGetQuestion();
	}

	/// <summary>
	/// Stops the timer and audio, then computes the result from difficulty, correct count,
	/// questions played and remaining timeBonus. It posts the result as JSON and shows the result
	/// panel.
	/// </summary>
	IEnumerator StartCalculateResult()
	{
		isGaming = false;
		gameObject.GetComponent<AudioSource>().Stop();
		diff = sQuestions.data.status.difficulty.ToString();
		yield return new WaitForSeconds(0.2f);
		
		Debug.Log("game end and calculating score");
		GameResult gr = new GameResult();
		// Questions played is currentQuestionIndex-1: after all five the index is 6, giving 5, and
		// an accuracy-mode stop on question 2 gives 1.
		gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(),diff,userCorrectCount,currentQuestionIndex-1,timeBonus,60);
		
		print ("gr.userScore : " + gr.userScore);
		//Post Result to server
		JsonResultP216 jr = new JsonResultP216();
		BadgesP216 badges = new BadgesP216();
		
		// Set badge result
		badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
		badges.speed = gr.isAcquiredSpeedBadge.ToString();
		
		// Set game result
		jr.score = gr.userScore;
		jr.status = gr.isPassed.ToString();
		jr.difficulty = sQuestions.data.status.difficulty.ToString();
		jr.badges = badges;
		jr.answers = userAnswerArray;

		string serializedResult = JsonConvert.SerializeObject(jr);
		
		ServerRequest sr = new ServerRequest();
		sr.Callback_POST += new ServerRequest.CallbackEventHandler(sr_PostCallBack);
		// The POST runs as its own coroutine; the result panel appears without waiting for the
		// reply.
		StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), serializedResult));
		
		resultPanel.SetActive(true);
		gamePanel.SetActive(false);
		generalUIPanel.SetActive(false);
		
		resultPanel.GetComponent<ResultPageScript>().
		setScore(sQuestions.data.planet.id.ToString(),gr.userAccuracy,gr.userScore,gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, rankNameArr, worldScoreLabelObject.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
	}
	
	void sr_PostCallBack(string postResult)
	{
		// Server reply to the result POST is only logged.
		print("postResult : " + postResult);
	}

	/// <summary>
	/// Hides the loader, shows the game panel with the localized story, and asks whether to play
	/// the tutorial.
	/// </summary>
	public void OnStoryPanelAfterGetQuestion()
	{
		loadingPanel.SetActive(false);
		gamePanel.SetActive(true);
		storyLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(storyTextArray);
		tutorialConfirmationPanel.SetActive(true);
	}
	#endregion

	/// <summary>
	/// Top-level shape of the question response; property names match the JSON keys that
	/// JsonConvert maps.
	/// </summary>
	public class JsonResponseP216
	{
		public string status {get;set;}
		public ResponseDataP216 data {get;set;}
	}

	public class ResponseDataP216
	{
		public ResponsePlanetP216 planet {get;set;}
		public ResponseStatusP216 status {get;set;}
		public ResponseCoinReward coin_rewards { get; set; }
		public List<PlanetTopScoreP216> planet_top_score {get;set;}
		public List<ResponseQuestionsP216> questions {get;set;}
	}

	public class PlanetTopScoreP216
	{
		public string nickname1 {get;set;}
		public string nickname2 {get;set;}
		public string avatar {get;set;}
		public int score {get;set;}
	}

	/// <summary>
	/// One question; answer is a numeric string read as the slider value, total seconds or knob
	/// value, depending on answer_type.
	/// </summary>
	public class ResponseQuestionsP216
	{
		public int id {get;set;}
		public string question_rate {get;set;}
		public string question_target {get;set;}
		public string answer {get;set;}
		public string answer_type{get;set;}
		public int difficulty {get;set;}
	}

	public class ResponsePlanetP216
	{
		public int id {get;set;}
		public string name {get;set;}
		public string description {get;set;}
		public int question_count {get;set;}
		public BadgeGetP216 badges {get;set;}
	}

	public class SubjectP216
	{
		public string subject_code {get;set;}
		public string name {get;set;}
		public string description {get;set;}
	}

	public class ResponseSubjectsP216
	{
		public string id {get;set;}
		public string code {get;set;}
	}

	public class ResponseStatusP216
	{
		public int star {get;set;}
		public int difficulty {get;set;}
		public int top_score {get;set;}
	}

	public class BadgeGetP216
	{
		public string speed {get;set;}
		public string accuracy {get;set;}
		public string score_mul_base { get; set; }
		public string score_mul_accuracy { get; set; }
		public string score_mul_speed { get; set; }
	}

	/// <summary>
	/// Body of the result POST, serialized by JsonConvert with these property names.
	/// </summary>
	public class JsonResultP216
	{
		public int score {get;set;}
		public string status {get;set;}
		public string difficulty {get;set;}
		public BadgesP216 badges {get;set;}
		public List<AnswerP216> answers {get;set;}
	}

	/// <summary>
	/// correct is set to 1 for a right answer and 0 for a wrong one.
	/// </summary>
	public class AnswerP216
	{
		public int question_id {get;set;}
		public string answer {get;set;}
		public int correct {get;set;}
	}

	public class BadgesP216
	{
		public string speed {get;set;}
		public string accuracy {get;set;}
	}
}
