/*
 * Runs one round of a unit-ratio quiz: it fetches questions from the server, offers an optional
 * guided tutorial on a fixed question, then shows up to five server questions whose correct answer
 * is shuffled among four draggable options. Start sends the GET request, and its callback
 * deserializes the reply and opens the tutorial prompt, whose buttons lead into SetUpQuestion.
 * Each answer, whether dropped on the slot or submitted, goes through CheckAnswer to
 * StartFeedbackAnimation. That coroutine animates the conversion machine, records the answer, and
 * either advances the index or ends the round. StartCalculateResult scores the round, posts a JSON
 * result and fills the result page, and the nested classes mirror the JSON payloads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class P34_GameManager_239 : MonoBehaviour {

	/// <summary>
	/// Holds the whole deserialized GET reply. It is set once in ConvertedReturnGETJSON and then
	/// read by every question setup, every answer record and the result step, so none of those may
	/// run before the request returns.
	/// </summary>
	public JsonResponseP239 sQuestions ;
	
	/// <summary>
	/// Gets one entry per answered real question, appended in StartFeedbackAnimation and posted as
	/// the answers list of the result. Tutorial answers are never added.
	/// </summary>
	public List<AnswerP239> userAnswerArray = new List<AnswerP239>() ;
	public AnswerP239 userAnswer = new AnswerP239() ;
	/// <summary>
	/// Counts correct real answers. It is passed to the result calculation as the correct total.
	/// </summary>
	public int userCorrectCount ;

	/// <summary>
	/// True from the first SetUpQuestion until StartCalculateResult. While it is true, Update
	/// drains timeBonus, and this includes the time spent in feedback animations.
	/// </summary>
	public bool isGaming;
	public bool isOffGame;
    public bool isEndGame;

	public GameSetting.GameTypeID gameTypeID;
	private string playerCurrentDifficulty;
	private int rank;

	private string planetID = "239";
	private string gameTitle = "Ratio Converter";
	private string[] rankNameArr = { "Beginner","Rookie","Captain","Ranger","Champion" };
	private string diff = string.Empty;

	/// <summary>
	/// This 1-based position in the round is also the index into the questions list. Entries 1 to 5
	/// are used, so the list needs at least six entries; questions[0] is read only for its
	/// difficulty.
	/// </summary>
	public int currentQuestionIndex;
	/// <summary>
	/// Countdown in seconds passed to the result calculation. It starts at 240 and only decreases
	/// while isGaming is true, so a long round can take it below zero.
	/// </summary>
	private float timeBonus = 240;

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
    public bool isInteractiveTutorial;

	public GameObject userScoreLabelObject;
	public GameObject worldScoreLabelObject;
	public GameObject questionLeftLabelObject;
	public GameObject questionRightLabelObject;
	public GameObject answerSlotObject;

	public string questionString;
	public string option1String;
	public string option2String;
	public string option3String;
	public string option4String;
	public string questionLeftString;
	public string questionRightString;
	public string measurementTypeLeft;
	public string measurementTypeRight;

	public GameObject leftMeasurementObject;
	public GameObject rightMeasurementObject;
	public GameObject machineObject;

	public GameObject gFeatherObject;
	public GameObject mlDropperObject;
	public GameObject lPailObject;
	public GameObject kgWeighterObject;
	public GameObject ftFootObject;
	public GameObject mRulerObject;
	public GameObject kmBoardObject;
	public GameObject ydYardstickObject;
	public GameObject inRulerObject;
	public GameObject cmRulerObject;
	public GameObject galBottleObject;
	public GameObject qBottleObject;
	public GameObject ptBottleObject;
	public GameObject failDustObject;

	public GameObject leftEntryPositionObject;
	public GameObject rightOutputPositionObject;

	/// <summary>
	/// Slot 0 always carries the correct answer. Where it appears on screen depends on
	/// randomArrangementArray.
	/// </summary>
	public GameObject[] optionObjectArray = new GameObject[4];
	public GameObject[] optionPositionObjectArray = new GameObject[4];

	/// <summary>
	/// A permutation of 0 to 3: entry n is the index into optionPositionObjectArray where option n
	/// is placed.
	/// </summary>
	public int[] randomArrangementArray = new int[4];

	public GameObject[] smokeParticleArray = new GameObject[5];
	public GameObject[] beltObjectArray = new GameObject[3];
	
	public GameObject[] lightIndicatorObjectArray = new GameObject[9];

	public GameObject pFeedbackObject;
	public GameObject nFeedbackObject;

	public AudioClip pFeedbackAudio;
	public AudioClip nFeedbackAudio;
	public AudioClip machineShakeAudio;
	public AudioClip correctProductAudio;
	public AudioClip wrongProductAudio;

	public TutorialObjectsManagerScript tutorialObjectsScript ;

	/// <summary>
	/// Passed to GameSetting.GetLocalizedString in OnStoryPanelAfterGetQuestion before it is shown.
	/// </summary>
	private string storyTextArray = "We are converting material according ratio." ;
	private	string tutorialText1 = "Read the question, drag the correct answers to answer slot." ;
	private string tutorialWrongFeedbackString = "That's not right. Try again.";
	private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

	// Use this for initialization
	void Start () {

		// Starts at 1 because SetUpQuestion ends the round once the index passes 5, and the result
		// step reports index − 1 as the number of questions.
		currentQuestionIndex = 1;
        isInteractiveTutorial = false;
		OnOffAllInteractiveTutorialObjects(false);
		OnOffButtons(false);

		// The machine shake is tweened only while a product is being made.
		// StartMachineProducingAnimation enables it and afterwards restores scale 1.
		machineObject.GetComponent<TweenScale>().enabled = false;

		OnOffBeltObjectAnimation(false);
		OnOffSmokeParticleObject(false);
		OnOffLightIndicatorObject(false,0);

		tutorialConfirmationPanel.SetActive(false);

		progressBarPanel.SetActive(true);
		gamePanel.SetActive(false);
		storyCardPanel.SetActive(false);
		resultPanel.SetActive(false);
		feedbackPanel.SetActive(false);
		// The loading panel stays up until the GET callback swaps it for the game panel.
		loadingPanel.SetActive(true);
        
        // Everything else waits on the server; the callback ConvertedReturnGETJSON is the only
        // path onward to the tutorial prompt.
        GETQuestion() ;
	}
	
	// Update is called once per frame
	void Update () {
        if (isGaming) {
			// Subtracts frame time each frame. At 60 fps about 1/60 s is removed per frame, so 240
			// reaches 0 after four minutes of play.
			timeBonus -= Time.deltaTime;
		}

	}

	/// <summary>
	/// Starts the guided run on the fixed dummy question. Real questions begin only after the
	/// tutorial is answered correctly and Continue is pressed.
	/// </summary>
	public void OnClickYesTutorialButton()
	{
		tutorialConfirmationPanel.SetActive(false);
		isInteractiveTutorial = true;
		StartCoroutine(StartInteractiveTutorialAnimation());
	}

	public void OnClickNoTutorialButton()
	{
		tutorialConfirmationPanel.SetActive(false);
		isInteractiveTutorial = false;
		SetUpQuestion();
	}
	
	/// <summary>
	/// Called from the tutorial's continue panel. The tutorial flag is cleared first so that later
	/// answers are routed to CheckAnswer and recorded.
	/// </summary>
	public void OnClickContinueGameButton()
	{
		tutorialObjectsScript.OffInteractiveTutorialMainPanel();
		isInteractiveTutorial = false;
		SetUpQuestion();
	}

	/// <summary>
	/// Submitting without dropping an option sends an empty answer through the same check that a
	/// drop uses.
	/// </summary>
	public void OnClickSubmitButton()
	{
		Debug.Log ("pressing submit button");
        if (isInteractiveTutorial == false)
        {
            CheckAnswer(string.Empty);
        }
        else {
            CheckTutorialAnswer(string.Empty);
        }
	}
	
	/// <summary>
	/// Rebuilds the current question without changing currentQuestionIndex. The options are hidden,
	/// reshuffled and brought back, and the left object enters again.
	/// </summary>
	public void OnClickResetButton()
	{
		Debug.Log ("pressing reset button");
		SetUpQuestion();
	}
	
	/// <summary>
	/// Entry point for a drop on the answer slot. The option's P34_OptionScript.optionValue is the
	/// string compared with option1String, so it must match the text the option was set up with.
	/// </summary>
	public void PutOptionInSlotAndCheckIsCorrect(GameObject in_optionObject)
	{
        if (isInteractiveTutorial == false)
        {
            CheckAnswer(in_optionObject.GetComponent<P34_OptionScript>().optionValue);
        }
        else {
            CheckTutorialAnswer(in_optionObject.GetComponent<P34_OptionScript>().optionValue);
        }
	}
	
	/// <summary>
	/// Builds a random permutation by rejection. Each step draws 0 to 3 (Random.Range with int
	/// arguments excludes the upper bound) and keeps the value only if it is not already stored.
	/// </summary>
	private void RandomizeOptionArrangement()
	{
		Debug.Log ("randomize options arrangement");
		
		randomArrangementArray = new int[4];
		
		// The array is prefilled with -1 so that an unfilled slot never equals a drawn value. With
		// the default zeros, a drawn 0 would always be rejected and the loop could never end.
		for (int n = 0; n < randomArrangementArray.Length; n++)
		{
			randomArrangementArray[n] = -1;	
		}
		
		int count = 0;
		bool hasSameValue = false;
		
		// Example: the draws 2, 2, 0, 3, 0, 1 give [2, 0, 3, 1]. Repeats are discarded, and the
		// loop runs until all four slots are filled.
		do{
			hasSameValue = false;
			
			int randomValue = Random.Range(0,4);
			
			for (int n = 0; n < randomArrangementArray.Length; n++)
			{
				if(randomValue == randomArrangementArray[n])
				{
					hasSameValue = true;
					break;
				}
			}			
			
			if(hasSameValue == false)
			{
				randomArrangementArray[count] = randomValue;
				count++;
			}
		}while (count < 4);
	}
	
	/// <summary>
	/// Overwrites options 2 and 3 only, because n starts at 2. Each gets a value a × b with a G or
	/// N suffix, where a is 1 to 9 and b runs from in_min up to in_max − 1. Example: a = 4, b = 3
	/// and type 0 give "12G". randomArrangementArray must be filled first to supply the positions.
	/// </summary>
	private void RandomizeOptionValueAndSpriteType(int in_min, int in_max)
	{
		Debug.Log ("randomize 4 other options");
		
		for (int n = 2; n < optionObjectArray.Length; n++)
		{
			int randomNumber = Random.Range(1,10);
			int randomMultiplierNumber = Random.Range(in_min,in_max);
			
			int temp1 = randomNumber * randomMultiplierNumber;
			
			int randomMeasurementType = Random.Range(0,2);
			
			string tempString = string.Empty;
			
			if(randomMeasurementType == 0)
			{
				tempString = temp1.ToString()+"G"; 	
			}
			else if(randomMeasurementType == 1)
			{
				tempString = temp1.ToString()+"N";
			}
			
			optionObjectArray[n].GetComponent<P34_OptionScript>().SetUpOptionObject(tempString,optionPositionObjectArray[randomArrangementArray[n]]);
		}
	}

	/// <summary>
	/// Follows the same order as SetUpQuestion but uses the fixed question and leaves the index,
	/// isGaming and the question list untouched.
	/// </summary>
	private void SetUpInteractiveTutorialQuestion()
	{
		Debug.Log ("set up tutorial question");

		ResetObjectsBeforeQuestion();
		RandomizeOptionArrangement();
		SetUpDummyQuestion();

		StartCoroutine(StartLeftMeasurementObjectInAnimation());

		PutOptionsOnScreen();
		OnOffButtons(true);
	}

	private void SetUpQuestion()
	{
		// Past the fifth question the round ends instead of reading another entry.
		if (currentQuestionIndex > 5)
		{
			Debug.Log ("5th questions already!!");

			StartCoroutine(StartCalculateResult());
			return;
		}

		Debug.Log ("set up question " + currentQuestionIndex);

		// The order matters. The reset clears the old objects, the shuffle must exist before
		// SetUpRealQuestion places the options, and SetUpRealQuestion must assign
		// leftMeasurementObject before the entry animation moves it.
		ResetObjectsBeforeQuestion();
		RandomizeOptionArrangement();
		SetUpRealQuestion();
		
		StartCoroutine(StartLeftMeasurementObjectInAnimation());

		PutOptionsOnScreen();
		OnOffButtons(true);
        
        // Starts or keeps the timeBonus countdown. It is set again on every question but cleared
        // only at the result step.
        isGaming = true;
		Debug.Log("game start with question slide: ") ;
	}

	private void SetUpDummyQuestion()
	{
		// Fixed tutorial item: "1kg" maps to the kg object and "1000g" to the g object.
		// option1String "1:1000" is the answer CheckTutorialAnswer accepts.
		questionString = "1kg:1000g";
		option1String = "1:1000";
		option2String = "1:10";
		option3String = "1:100";
		option4String = "1:1";

		string[] tempDummyQuestionString = questionString.Split(new char[]{':'});

		questionLeftString = tempDummyQuestionString[0];
		questionRightString = tempDummyQuestionString[1];
		
		measurementTypeLeft = ReturnMeasurementType(questionLeftString);
		measurementTypeRight = ReturnMeasurementType(questionRightString);

		leftMeasurementObject = SetUpMeasurementObject(measurementTypeLeft);
		leftMeasurementObject.transform.localScale = new Vector3(1f,1f,1f);
		
		questionLeftLabelObject.GetComponent<UILabel>().text = questionLeftString; 
		questionRightLabelObject.GetComponent<UILabel>().text = questionRightString;
		
		optionObjectArray[0].GetComponent<P34_OptionScript>().SetUpOptionObject(option1String,optionPositionObjectArray[randomArrangementArray[0]]);
		optionObjectArray[1].GetComponent<P34_OptionScript>().SetUpOptionObject(option2String,optionPositionObjectArray[randomArrangementArray[1]]);
		optionObjectArray[2].GetComponent<P34_OptionScript>().SetUpOptionObject(option3String,optionPositionObjectArray[randomArrangementArray[2]]);
		optionObjectArray[3].GetComponent<P34_OptionScript>().SetUpOptionObject(option4String,optionPositionObjectArray[randomArrangementArray[3]]);
	}

	private void SetUpRealQuestion()
	{
		
		// This diff comes from the first list entry. StartCalculateResult replaces it with
		// status.difficulty before scoring.
		diff = sQuestions.data.questions[0].difficulty.ToString();
		questionString = sQuestions.data.questions[currentQuestionIndex].question;
		// The server's answer field always goes into option slot 0, which makes option1String the
		// correct answer that CheckAnswer compares against.
		option1String = sQuestions.data.questions[currentQuestionIndex].answer;
		option2String = sQuestions.data.questions[currentQuestionIndex].answer_option_1;
		option3String = sQuestions.data.questions[currentQuestionIndex].answer_option_2;
		option4String = sQuestions.data.questions[currentQuestionIndex].answer_option_3;
		
		// The question text is split on ':' into left and right quantities, so "1m:100cm" gives
		// "1m" and "100cm". Text without a colon leaves no index 1, and reading it throws.
		string[] tempQuestionString = questionString.Split(new char[]{':'});
		
		questionLeftString = tempQuestionString[0];
		questionRightString = tempQuestionString[1];
		
		measurementTypeLeft = ReturnMeasurementType(questionLeftString);
		measurementTypeRight = ReturnMeasurementType(questionRightString);
		
		Debug.Log ("question: " + questionString + ", left measurement type: " + measurementTypeLeft + ", right measurement type: " + measurementTypeRight);
		
		leftMeasurementObject = SetUpMeasurementObject(measurementTypeLeft);
		// The left object enters at full scale; StartMachineProducingAnimation later shrinks it to
		// 0.1 as it goes into the machine.
		leftMeasurementObject.transform.localScale = new Vector3(1f,1f,1f);
		
		questionLeftLabelObject.GetComponent<UILabel>().text = questionLeftString; 
		questionRightLabelObject.GetComponent<UILabel>().text = questionRightString;
		
		// Options are both shown and compared with colons, so a server value like "1/100" becomes
		// "1:100". The replaced strings serve as the display text and as the comparison key.
		option1String = option1String.Replace("/",":");
		option2String = option2String.Replace("/",":");
		option3String = option3String.Replace("/",":");
		option4String = option4String.Replace("/",":");
		
		optionObjectArray[0].GetComponent<P34_OptionScript>().SetUpOptionObject(option1String,optionPositionObjectArray[randomArrangementArray[0]]);
		optionObjectArray[1].GetComponent<P34_OptionScript>().SetUpOptionObject(option2String,optionPositionObjectArray[randomArrangementArray[1]]);
		optionObjectArray[2].GetComponent<P34_OptionScript>().SetUpOptionObject(option3String,optionPositionObjectArray[randomArrangementArray[2]]);
		optionObjectArray[3].GetComponent<P34_OptionScript>().SetUpOptionObject(option4String,optionPositionObjectArray[randomArrangementArray[3]]);
	}

	private void PutOptionsOnScreen()
	{
		for (int n = 0; n < optionObjectArray.Length ; n++)
		{
			optionObjectArray[n].SetActive(true);
			optionObjectArray[n].GetComponent<P34_OptionScript>().PutOptionInScreen();
		}
	}
	
	private void PutOptionsOutScreen()
	{
		for (int n = 0; n < optionObjectArray.Length ; n++)
		{
			optionObjectArray[n].SetActive(false);
		}
	}

	/// <summary>
	/// Each test overwrites the previous match, so later, longer units win. "1kg" first matches "g"
	/// and then "kg", "5gal" ends as "gal", and "200mℓ" ends as "mℓ" rather than "m" or "ℓ".
	/// </summary>
	private string ReturnMeasurementType(string in_optionString)
	{
		string returnString = string.Empty;
		
		if(in_optionString.Contains("m"))
		{
			returnString = "m";
		}
		
		if(in_optionString.Contains("ℓ"))
		{
			returnString = "ℓ";
		}
		
		if(in_optionString.Contains("q"))
		{
			returnString = "q";
		}
		
		if(in_optionString.Contains("g"))
		{
			returnString = "g";
		}
		
		if(in_optionString.Contains("yd"))
		{
			returnString = "yd";
		}
		
		if(in_optionString.Contains("ft"))
		{
			returnString = "ft";
		}
		
		if(in_optionString.Contains("in"))
		{
			returnString = "in";
		}
		
		if(in_optionString.Contains("cm"))
		{
			returnString = "cm";
		}
		
		if(in_optionString.Contains("km"))
		{
			returnString = "km";
		}
		
		if(in_optionString.Contains("mℓ"))
		{
			returnString = "mℓ";
		}
		
		if(in_optionString.Contains("pt"))
		{
			returnString = "pt";
		}
		
		if(in_optionString.Contains("gal"))
		{
			returnString = "gal";
		}
		
		if(in_optionString.Contains("kg"))
		{
			returnString = "kg";
		}
		
		return returnString;
	}
	
	/// <summary>
	/// Returns one of the scene's existing objects rather than a new one, so the same objects are
	/// reused across questions. Any unlisted unit returns null after logging.
	/// </summary>
	private GameObject SetUpMeasurementObject(string in_measurementTypeString)
	{
		GameObject tempMeasurementObject = null;
		
		switch (in_measurementTypeString) 
		{
		case "m":
			tempMeasurementObject = mRulerObject;
			break;
		case "ℓ":
			tempMeasurementObject = lPailObject;
			break;
		case "q":
			tempMeasurementObject = qBottleObject;
			break;
		case "g":
			tempMeasurementObject = gFeatherObject;
			break;
		case "yd":
			tempMeasurementObject = ydYardstickObject;
			break;
		case "ft":
			tempMeasurementObject = ftFootObject;
			break;
		case "in":
			tempMeasurementObject = inRulerObject;
			break;
		case "cm":
			tempMeasurementObject = cmRulerObject;
			break;
		case "km":
			tempMeasurementObject = kmBoardObject;
			break;
		case "mℓ":
			tempMeasurementObject = mlDropperObject;
			break;
		case "pt":
			tempMeasurementObject = ptBottleObject;
			break;
		case "gal":
			tempMeasurementObject = galBottleObject;
			break;
		case "kg":
			tempMeasurementObject = kgWeighterObject;
			break;
		default :
			Debug.Log ("error in set up measurement object");
			tempMeasurementObject = null;
			break;
		}
		
		return tempMeasurementObject;
	}
	
	/// <summary>
	/// Hides everything a previous question may have left on screen, including the fail dust, and
	/// turns the indicator lights back to white before the next setup.
	/// </summary>
	private void ResetObjectsBeforeQuestion()
	{
		PutOptionsOutScreen();
		
		OffAllMeasurementObjects();
		
		leftMeasurementObject = null;
		rightMeasurementObject = null;

		OnOffLightIndicatorObject(false,0);
	}

	private void ResetQuestion()
	{
		SetUpQuestion();
	}

	private void CheckAnswer(string in_userAnswer)
	{
		// Colliders are turned off so that no second option can be dropped while the feedback
		// sequence runs.
		for (int n = 0; n < optionObjectArray.Length; n++)
		{
			optionObjectArray[n].GetComponent<P34_OptionScript>().OnOffCollider(false);	
		}
		
		if(in_userAnswer == option1String)
		{
			Debug.Log("correct");

			// On a correct answer the right-hand unit's object is the product. It starts at 0.1
			// scale so the machine animation can grow it back to 1.
			rightMeasurementObject = SetUpMeasurementObject(measurementTypeRight);
			rightMeasurementObject.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
			
			StartCoroutine(StartFeedbackAnimation(1,in_userAnswer));
		}
		else
		{
			Debug.Log("wrong");

			// On a wrong answer the fail dust object is used as the product instead.
			rightMeasurementObject = failDustObject;
			
			StartCoroutine(StartFeedbackAnimation(0,in_userAnswer));
		}
	}

	/// <summary>
	/// Checks tutorial answers only. It does not disable colliders, record an answer, or change the
	/// score or index.
	/// </summary>
	private void CheckTutorialAnswer(string in_userAnswer)
	{
		if(in_userAnswer == option1String)
		{
			Debug.Log("correct");
						
			StartCoroutine(StartTutorialFeedbackAnimation(true));
		}
		else
		{
			Debug.Log("wrong");
			
			StartCoroutine(StartTutorialFeedbackAnimation(false));
		}
	}

	private void OffAllMeasurementObjects()
	{
		gFeatherObject.SetActive(false);
		mlDropperObject.SetActive(false);
		lPailObject.SetActive(false);
		kgWeighterObject.SetActive(false);
		ftFootObject.SetActive(false);
		mRulerObject.SetActive(false);
		kmBoardObject.SetActive(false);
		ydYardstickObject.SetActive(false);
		inRulerObject.SetActive(false);
		cmRulerObject.SetActive(false);
		galBottleObject.SetActive(false);
		qBottleObject.SetActive(false);
		ptBottleObject.SetActive(false);
		failDustObject.SetActive(false);
	}

	/// <summary>
	/// Shows or hides the answer slot object.
	/// </summary>
	private void OnOffButtons(bool in_isOn)
	{
		if (isInteractiveTutorial == true)
		{
		}

	
		answerSlotObject.SetActive(in_isOn);
	}

	private void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
	{
		tutorialObjectsScript.extraHighlightObject.SetActive(in_isOnOff);
		tutorialObjectsScript.questionHighlightObject.SetActive(in_isOnOff);
		tutorialObjectsScript.optionHighlightObject.SetActive(in_isOnOff);
	}

	private void OnOffBeltObjectAnimation(bool in_isOnOff)
	{
		for (int n = 0; n < beltObjectArray.Length; n++) 
		{
			beltObjectArray[n].GetComponent<UI2DSpriteAnimation>().enabled = in_isOnOff;	
		}
	}
	
	private void OnOffSmokeParticleObject(bool in_isOnOff)
	{
		if(in_isOnOff == true)
		{
			for (int n = 0; n < smokeParticleArray.Length; n++) 
			{
				smokeParticleArray[n].GetComponent<ParticleSystem>().Play();	
			}	
		}
		else
		{
			for (int n = 0; n < smokeParticleArray.Length; n++) 
			{
				smokeParticleArray[n].GetComponent<ParticleSystem>().Stop();	
			}	
		}
	}

	/// <summary>
	/// With in_isOnOff true, an in_isCorrect of 1 tweens every light to green over one second, and
	/// any other value tweens them to red. Turning off sets white at once, with no tween.
	/// </summary>
	private void OnOffLightIndicatorObject(bool in_isOnOff,int in_isCorrect)
	{
		if(in_isOnOff == true)
		{
			for (int n = 0; n < lightIndicatorObjectArray.Length; n++) 
			{
				if(in_isCorrect == 1)
				{
					TweenColor.Begin(lightIndicatorObjectArray[n], 1f, Color.green);
				}
				else
				{
					TweenColor.Begin(lightIndicatorObjectArray[n], 1f, Color.red);
				}
			}	
		}
		else
		{
			for (int n = 0; n < lightIndicatorObjectArray.Length; n++) 
			{
				lightIndicatorObjectArray[n].GetComponent<UI2DSprite>().color = Color.white;
			}	
		}
	}

	/// <summary>
	/// Shows the highlights and instruction text first, then waits 0.1 s before building the dummy
	/// question.
	/// </summary>
	private IEnumerator StartInteractiveTutorialAnimation()
	{
		OnOffAllInteractiveTutorialObjects(true);
		tutorialObjectsScript.SetupTutorialLabelPanel();
		
		tutorialObjectsScript.OnOffTutorialTextParentWithText (1,tutorialText1);

		yield return new WaitForSeconds(0.1f);

		SetUpInteractiveTutorialQuestion();
	}

	/// <summary>
	/// A correct answer ends the tutorial and leaves the continue panel waiting for
	/// OnClickContinueGameButton. A wrong one shows a retry message, rebuilds the dummy question
	/// with a new shuffle after 1 s, and restores the instruction text 1 s later.
	/// </summary>
	private IEnumerator StartTutorialFeedbackAnimation(bool in_isCorrect)
	{
		OnOffButtons(false);
		
		if(in_isCorrect == true)
		{	
			OnOffAllInteractiveTutorialObjects(false);
			
			tutorialObjectsScript.SetupContinueGameLabelPanel(tutorialCorrectFeedbackString);
			
			this.gameObject.GetComponent<AudioSource>().PlayOneShot(pFeedbackAudio);
			
			yield return new WaitForSeconds(0.1f);
		}
		else
		{
			tutorialObjectsScript.OnOffTutorialTextParentWithText (1,tutorialWrongFeedbackString);
			
			this.gameObject.GetComponent<AudioSource>().PlayOneShot(nFeedbackAudio);
			
			yield return new WaitForSeconds(1f);
			
			SetUpInteractiveTutorialQuestion();

			yield return new WaitForSeconds(1f);
			
			tutorialObjectsScript.OnOffTutorialTextParentWithText (1,tutorialText1);
		}
	}

	/// <summary>
	/// Timeline for one real answer: the machine animation starts at once and runs in parallel, the
	/// lights change at 1 s, the feedback plays from 2 s to 4 s, and the next step starts at 4.5 s.
	/// in_resultID is 1 for correct and 0 for wrong.
	/// </summary>
	private IEnumerator StartFeedbackAnimation(int in_resultID,string in_userAnswer)
	{
		OnOffButtons(false);
		
		feedbackPanel.SetActive(true);
		
		// A new object is made for each answer because the same reference is added to
		// userAnswerArray, and reusing one object would change earlier entries.
		userAnswer = new AnswerP239();	
		
		userAnswer.answer = in_userAnswer;
		userAnswer.question_id = sQuestions.data.questions[currentQuestionIndex].id;
		
		StartCoroutine(StartMachineProducingAnimation(in_resultID));
		
		yield return new WaitForSeconds(1f);
		
		OnOffLightIndicatorObject(true,in_resultID);
		
		yield return new WaitForSeconds(1f);

		if(in_resultID == 1)
		{
			Debug.Log("correct~~");

			pFeedbackObject.SetActive(true);
			pFeedbackObject.GetComponent<Animator>().enabled = true;
			
			this.gameObject.GetComponent<AudioSource>().PlayOneShot(pFeedbackAudio);
			
			yield return new WaitForSeconds(2f);
			
			pFeedbackObject.GetComponent<Animator>().enabled = false;
			pFeedbackObject.SetActive(false);

			userCorrectCount++ ;
			userAnswer.correct = 1;

			// The progress bar is 0-based, so question 1 updates slot 0.
			progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar((currentQuestionIndex-1),true);
		}
		else if(in_resultID == 0)
		{
			Debug.Log("wrong!!");

			nFeedbackObject.SetActive(true);
			nFeedbackObject.GetComponent<Animator>().enabled = true;
			
			this.gameObject.GetComponent<AudioSource>().PlayOneShot(nFeedbackAudio);
			
			yield return new WaitForSeconds(2f);
			
			nFeedbackObject.GetComponent<Animator>().enabled = false;		
			nFeedbackObject.SetActive(false);

			userAnswer.correct = 0;
			
			progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar((currentQuestionIndex-1),false);
		}

		// Shows the running correct count times 1000, so 3 correct displays 3000.
		userScoreLabelObject.GetComponent<UILabel>().text = (userCorrectCount * 1000).ToString();

		userAnswerArray.Add(userAnswer);

		yield return new WaitForSeconds(0.5f);

		// In accuracy mode, one wrong answer ends the round and clears the correct count before
		// scoring. The index is not advanced here, so a miss on question 3 reports 2 questions to
		// the result calculation.
		if (in_resultID != 1 && gameTypeID == GameSetting.GameTypeID.ACCURACY)
		{
			userCorrectCount = 0;
			StartCoroutine(StartCalculateResult());
		}
		else
		{
			// Advancing and then calling SetUpQuestion reaches the result step once the index
			// becomes 6, so a full round reports 5 questions.
			currentQuestionIndex++;
			SetUpQuestion();
		}
	}	

	/// <summary>
	/// Places the left object off screen at x = -1300 on the entry row and slides it to the entry
	/// point over 1 s while the belts animate. leftMeasurementObject must already be chosen.
	/// </summary>
	private IEnumerator StartLeftMeasurementObjectInAnimation()
	{
		OnOffBeltObjectAnimation(true);

		leftMeasurementObject.transform.localPosition = new Vector3(-1300, leftEntryPositionObject.transform.localPosition.y, 0);
		
		leftMeasurementObject.SetActive(true);
		
		TweenPosition.Begin(leftMeasurementObject, 1f, leftEntryPositionObject.transform.localPosition);

		yield return new WaitForSeconds(1f);	

		OnOffBeltObjectAnimation(false);
	}

	/// <summary>
	/// Runs alongside StartFeedbackAnimation. The left object shrinks and moves to x = 0 over 1 s,
	/// then the product appears at x = 0 on the output row and slides out over 1 s, and half a
	/// second in it starts scaling to full size. CheckAnswer must set rightMeasurementObject before
	/// this starts.
	/// </summary>
	private IEnumerator StartMachineProducingAnimation(int in_resultID)
	{
		OnOffBeltObjectAnimation(true);
		OnOffSmokeParticleObject(true);

		machineObject.GetComponent<TweenScale>().enabled = true;
		
		this.gameObject.GetComponent<AudioSource>().PlayOneShot(machineShakeAudio);
		
		TweenScale.Begin(leftMeasurementObject, 0.5f, new Vector3(0.1f,0.1f,0.1f));
		TweenPosition.Begin(leftMeasurementObject, 1f, new Vector3(0,leftEntryPositionObject.transform.localPosition.y, 0));
		
		yield return new WaitForSeconds(1f);
		
		if(in_resultID == 1)
		{
			this.gameObject.GetComponent<AudioSource>().PlayOneShot(correctProductAudio);	
		}
		else
		{
			this.gameObject.GetComponent<AudioSource>().PlayOneShot(wrongProductAudio);
		}
		
		rightMeasurementObject.transform.localPosition = new Vector3(0,rightOutputPositionObject.transform.localPosition.y, 0);
		
		rightMeasurementObject.SetActive(true);
		
		TweenPosition.Begin(rightMeasurementObject, 1f, rightOutputPositionObject.transform.localPosition);
		
		yield return new WaitForSeconds(0.5f);

		TweenScale.Begin(rightMeasurementObject, 0.5f, new Vector3(1f,1f,1f));

		yield return new WaitForSeconds(0.5f);

		// Disabling the tween leaves the machine at whatever scale it had reached, so the scale is
		// reset explicitly.
		machineObject.GetComponent<TweenScale>().enabled = false;
		machineObject.transform.localScale = new Vector3(1f,1f,1f);
		

		OnOffBeltObjectAnimation(false);
		OnOffSmokeParticleObject(false);
	}
	
	/// <summary>
	/// Requests questions for this planet at the difficulty stored in PlayerPrefs under
	/// playerSelectedDiff, falling back to the text "NULL". The reply arrives through Callback_GET.
	/// </summary>
	public void GETQuestion(){
        ServerRequest server = new ServerRequest ();
        server.Callback_GET += ConvertedReturnGETJSON;
        StartCoroutine (server.wwwGETQuestion (planetID, PlayerPrefs.GetString ("playerSelectedDiff", "NULL")));
    }

    private void ConvertedReturnGETJSON(string jsonStr)
    {
        print ("jsonStr : " + jsonStr);

		// Newtonsoft fills the nested classes below by matching JSON keys to their property names.
		sQuestions = JsonConvert.DeserializeObject<JsonResponseP239>(jsonStr);

		// Stores the server's current difficulty for this planet through GameSetting before
		// anything is shown.
		playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
        
        GameSetting.SetPlanetDiff(planetID,playerCurrentDifficulty);
		
		if (GameSetting.isOnline()) {
            // Without top scores, the world score label keeps its scene text and the result page
            // gets no world score.
            if (sQuestions.data.planet_top_score.Count != 0)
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
	/// Ends the round: it stops the timer and audio, and after 0.2 s computes the result from
	/// userCorrectCount and currentQuestionIndex − 1. For example, 4 correct after a full round
	/// passes 4 and 5.
	/// </summary>
	private IEnumerator StartCalculateResult()
	{
        isGaming = false;
        this.gameObject.GetComponent<AudioSource>().Stop();
        diff = sQuestions.data.status.difficulty.ToString();

        yield return new WaitForSeconds(0.2f);

		Debug.Log ("game end and calculating score");

        GameResult gr = new GameResult();
        // timeBonus is passed with its value at this moment, which is after the last feedback
        // sequence has finished.
        gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), diff, userCorrectCount, (currentQuestionIndex - 1), timeBonus, 60);
        print("gr.userScore : " + gr.userScore);
		
		JsonResultP239 jr = new JsonResultP239();
		
		BadgesP239 badges = new BadgesP239();

		// Badge flags and pass status are sent as their ToString text.
		badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
		badges.speed = gr.isAcquiredSpeedBadge.ToString();

		jr.score = gr.userScore;
		jr.status = gr.isPassed.ToString(); 
		jr.difficulty = sQuestions.data.status.difficulty.ToString();
		jr.badges = badges;
		// The list itself is attached, so the posted answers are every entry added during the
		// round.
		jr.answers = userAnswerArray;

        string serializedResult = JsonConvert.SerializeObject (jr);

        // post to server
        ServerRequest sr = new ServerRequest ();
        sr.Callback_POST += sr_PostCallBack;
        // The post runs as a coroutine, and the result page is shown right away without waiting
        // for sr_PostCallBack, which only prints the reply.
        StartCoroutine (sr.wwwPOSTGameResult (sQuestions.data.planet.id.ToString(), serializedResult));

		resultPanel.SetActive(true);
		gamePanel.SetActive(false);
		generalUIPanel.SetActive(false);

		// The world score text passed here is whatever the label shows, which is "Offline" if
		// GameSetting.isOnline() was false when the questions loaded.
		resultPanel.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(),gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, 
			diff, gameTitle,rankNameArr,worldScoreLabelObject.GetComponent<UILabel>().text,sQuestions.data.coin_rewards);
    }		

    private void sr_PostCallBack(string postResult)
    {
        print("postResult : " + postResult);
    }

	/// <summary>
	/// Swaps the loading panel for the game panel and shows the tutorial prompt. No question is
	/// built until one of the prompt's buttons is pressed.
	/// </summary>
	public void OnStoryPanelAfterGetQuestion()
	{
		loadingPanel.SetActive(false);
		gamePanel.SetActive(true);
		
		storyLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(storyTextArray);
		tutorialConfirmationPanel.SetActive(true);
	}	

    //以下是json格式封装类
    public class JsonResponseP239
    {
        public string status { get; set; } 
		public ResponseDataP239 data { get; set; }
    }

    /// <summary>
    /// Payload of the GET reply: planet and status feed the result post, planet_top_score feeds the
    /// world score, coin_rewards goes to the result page, and questions drive the round.
    /// </summary>
    public class ResponseDataP239
    {
        public ResponsePlanetP239 planet { get; set; }

		public ResponseStatusP239 status { get; set; }
		
		public ResponseCoinReward coin_rewards { get; set; }

		public List<PlanetTopScoreP239> planet_top_score { get; set; }

		public List<ResponseQuestionsP239> questions { get; set; }
    }

	public class PlanetTopScoreP239
	{
		public string nickname1 { get; set; }

		public string nickname2 { get; set; }

		public string avatar { get; set; }

		public int score { get; set; }
	}
    
    /// <summary>
    /// One quiz item: question holds the "left:right" text, answer holds the correct ratio, and the
    /// three answer_option fields hold the distractors. A '/' in any of the four is shown as ':'.
    /// </summary>
    public class ResponseQuestionsP239
    {
        public int id { get; set; }

        public string question { get; set; } 

        public string answer { get; set; }

        public string answer_option_1 { get; set; }

        public string answer_option_2 { get; set; }

        public string answer_option_3 { get; set; }

        public int difficulty { get; set; }
    }

    public class ResponsePlanetP239
    {
        public int id { get; set; }

        public string name { get; set; }

        public string description { get; set; }

        public int question_count { get; set; }

		public BadgeGetP239 badges { get; set; }
    }

	public class SubjectP239
	{
		public string subject_code { get; set; }
		public string name { get; set; }
		public string description { get; set; }
	}

	//學科
	public class ResponseSubjectsP239
	{
		public string id { get; set; }
		public string code { get; set; }
	}
    
    public class ResponseStatusP239
    {
        public int star { get; set; }

		public int difficulty { get; set; }

		public int top_score { get; set; }
    }

    public class BadgeGetP239
    {
        public string speed { get; set; }

        public string accuracy { get; set; }

        public string score_mul_base { get; set; }

        public string score_mul_accuracy { get; set; }

        public string score_mul_speed { get; set; }
    }

    /// <summary>
    /// Body of the result POST, serialized with these property names as its keys.
    /// </summary>
    public class JsonResultP239
    {
        public int score { get; set; }

		public string status { get; set; }

		public string difficulty { get; set; }

		public BadgesP239 badges { get; set; }

		public List<AnswerP239> answers { get; set; } 

    }

	/// <summary>
	/// One answered question as posted, where correct is 1 for a right answer and 0 for a wrong
	/// one.
	/// </summary>
	public class AnswerP239
	{
		public int question_id { get; set; } 

		public string answer { get; set; } 

		public int correct { get; set; }
	}

	public class BadgesP239
	{
		public string speed { get; set; }

		public string accuracy { get; set; }
	}
}
