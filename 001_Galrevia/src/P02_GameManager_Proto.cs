/*
 * Runs a card-sum round: each question shows a target number, the player taps number cards that
 * board passengers onto a spaceship, and Fly submits the sum of the tapped cards for comparison
 * with the target. Questions come either from JSON deserialized into the nested response classes
 * or from five built-in dummy questions used by the tutorial, and GetCurrentQuestion picks between
 * them with the inherited useDummyData flag and current question index. InitializeQuestion resets
 * the scene, sets up a tutorial or real question, then starts a coroutine that lifts the black
 * cover, flies in a random ship and deals the cards. OnAnswerSubmitted sums the tapped cards, sets
 * isCorrect and hands off to the tutorial or game coroutine, which records the answer and then
 * moves on or ends the game. Update drives the optional countdown and submits automatically when
 * it reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Xml.XPath;

/// <summary>
/// Fills in the GameManager_ZapZapMath override hooks; game status, question index, scoring,
/// useDummyData and the sound clips are inherited members, not declared here.
/// </summary>
public class P02_GameManager_Proto : GameManager_ZapZapMath
{	
	#region JsonClass

	//Json Class For Deserializing
	public class JsonResponse_P157 : JsonResponse
	{
		/// <summary>
		/// Holds the deserialized question list that GetCurrentQuestion indexes when dummy data is
		/// off.
		/// </summary>
		public ResponseData_P157 data { get; set; }
	}

	public class ResponseData_P157 : ResponseData
	{
		public List<ResponseQuestion_P157> questions { get; set; }
	}

	public class ResponseQuestion_P157 : ResponseQuestion
	{
		/// <summary>
		/// Options are strings that SetAllCardsObject turns into card values with int.Parse; an
		/// empty string marks an unused slot, and options 1 to 3 are always parsed.
		/// </summary>
		public string answer_option_1 { get; set; }

		public string answer_option_2 { get; set; }

		public string answer_option_3 { get; set; }

		public string answer_option_4 { get; set; }

		public string answer_option_5 { get; set; }

		public string answer_option_6 { get; set; }
	
		public int fixed_num { get; set; }

    }	
    #endregion
		
	#region Variable
	/// <summary>
	/// Null until DeserializeObjectFromJson runs; GetCurrentQuestion reads it only when
	/// useDummyData is false.
	/// </summary>
	private JsonResponse_P157 questionData;
	/// <summary>
	/// The question in play: OnAnswerSubmitted compares the card sum with its question string, and
	/// the submit coroutine sends its id with the answer.
	/// </summary>
	private ResponseQuestion_P157 currentQuestionClass = new ResponseQuestion_P157();
    /// <summary>
    /// Rebuilt by GenerateDummyQuestions during OnStart, so it exists before the tutorial asks for
    /// a dummy question.
    /// </summary>
    private List<ResponseQuestion_P157> dummyQuestionList;

    //tutorial
    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    private int tutorialIndex;
    public bool isInteractiveTutorial;
    /// <summary>
    /// These texts are passed to GameSetting.GetLocalizedString as keys before being shown.
    /// </summary>
    private string tutorialText1 = ("Using the cards below, make the correct number of passengers that you see at the top and tap Fly.");
	private string tutorialText2 = ("Tap 'Fly' to submit your answer.");
	private string tutorialWrongFeedbackString = ("That's not right. Try again.");
	public List<GameObject> tutorialHighlightList = new List<GameObject>();

    //dummy question list
    private ResponseQuestion_P157 dummyQuestion1 = new ResponseQuestion_P157();
    private ResponseQuestion_P157 dummyQuestion2 = new ResponseQuestion_P157();
    private ResponseQuestion_P157 dummyQuestion3 = new ResponseQuestion_P157();
    private ResponseQuestion_P157 dummyQuestion4 = new ResponseQuestion_P157();
    private ResponseQuestion_P157 dummyQuestion5 = new ResponseQuestion_P157();

    /// <summary>
    /// Set by OnAnswerSubmitted and read later by the submit coroutines, after their waits.
    /// </summary>
    public bool isCorrect;
    public int currentQuestionId;
    /// <summary>
    /// Makes the step switch in ClickedCard happen once per tutorial question; InitializeQuestion
    /// clears it.
    /// </summary>
    public bool isTutorialAnswered;
    /// <summary>
    /// Built as each card value followed by ", ", so cards 3 and 4 give "3, 4, "; an empty
    /// selection gives "0".
    /// </summary>
    public string userAnswerString;
    public GameObject resetButtonObject,submitButtonObject, questionLabelObject, blackCoverSpriteObject, timerParent, timerSpriteObject;
	public bool isGotTimer;
    /// <summary>
    /// Full countdown length in seconds; questionTimer is rearmed to it before each question and
    /// timerAmount is the remaining fraction.
    /// </summary>
    public float gameTimer;
    private float questionTimer, timerAmount;
    private bool isCountingTime;
    public bool isQuestioning;
    /// <summary>
    /// Index 0 to 5 into the ship and flame arrays, drawn anew for every question.
    /// </summary>
    public int currentShipID;
	/// <summary>
	/// Indexed by card value minus one, so card values 1 to 20 have a sprite; passenger sprites use
	/// the same indexing.
	/// </summary>
	public Sprite[] cardSpriteArray = new Sprite[20];
	public Sprite[] passangerSpriteArray = new Sprite[20];
	public GameObject[] cardObjectArray = new GameObject[6];
	public GameObject[] spaceShipObjectArray = new GameObject[6];
	public GameObject[] shipFlameObjectArray = new GameObject[6];
	/// <summary>
	/// Slot n shows the passenger for the nth card the player tapped.
	/// </summary>
	public GameObject[] passangerObjectArray = new GameObject[6];
	/// <summary>
	/// Parsed option values; only the first totalCardAmount entries belong to the current question.
	/// </summary>
	public int[] optionValue = new int[6];
	public int totalCardAmount;
	public GameObject card2Parent, card3Parent, card4Parent, card5Parent, card6Parent;
	/// <summary>
	/// A permutation of 0..n-1: entry i is the position slot that card i moves to.
	/// </summary>
	public int[] randomCardArrangement;
	public GameObject card2SizeObject, card3SizeObject, card4SizeObject, card5SizeObject, card6SizeObject;
	public GameObject[] card2PositionArray = new GameObject[2];
	public GameObject[] card3PositionArray = new GameObject[3];
	public GameObject[] card4PositionArray = new GameObject[4];
	public GameObject[] card5PositionArray = new GameObject[5];
	public GameObject[] card6PositionArray = new GameObject[6];
	/// <summary>
	/// Cards tapped in order; its count also picks the next free passenger slot.
	/// </summary>
	public List<GameObject> userAnswerList;
	public int answerTotalAmount;
	public GameObject cardInitialPoint, spaceShipInitialPoint, spaceShipEndPoint;
	public AudioClip planeInAudio, planeOutAudio, yayAudio, booAudio;
	public AudioSource sfxAudioSource, timerAudioSource;
    /// <summary>
    /// delay is the gap between idle card animations in Update and duration is the time collected
    /// toward it.
    /// </summary>
    private float delay;
    private float duration;
    #endregion

    #region Overrided Functions
    /// <summary>
    /// The JSON must match the nested JsonResponse_P157 shape; question fields not present in the
    /// text stay at their defaults.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P157>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Returns the dummy or real question at the inherited current index; with dummy data the index
    /// must stay below five, the dummy list length.
    /// </summary>
    protected ResponseQuestion_P157 GetCurrentQuestion()
    {
        if (useDummyData)
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
        else
        {
            return questionData.data.questions[GetCurrentQuestionIndex()];
        }
    }

    /// <summary>
    /// The index is reset before it is read into currentQuestionId, dummy questions are built here
    /// so the tutorial can use them, and buttons stay off until cards are dealt.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        delay = 1f;
        isInteractiveTutorial = false;
        isCorrect = false;
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();
        if (isGotTimer)
		{
			timerParent.SetActive(true);
		}
		else
		{
			timerParent.SetActive(false);
		}
        // The cover starts at full scale and each question's start coroutine shrinks it to zero to
        // reveal the scene.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
        GenerateDummyQuestions();
        OffAllInteractiveTutorialObjects();
        OnOffButtons(false);
        Debug.Log("on start() now");
    }

    protected override void SetUpGame() { }

    protected override void OnJsonDataDeserialized() { }

    /// <summary>
    /// StartGame is called here only when showHintButton is set; otherwise the game waits for
    /// whatever the base class or a button does next.
    /// </summary>
    protected override void OnGameReady()
    {
        base.OnGameReady();
        if (showHintButton)
        {
            UiManager_ZapZapMath.Instance.ShowHintAnimation();
            StartGame();
        }
    }

    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded() { }

	/// <summary>
	/// Reset first so leftovers from the previous question are cleared, then the game status
	/// chooses dummy or real data and the matching intro coroutine.
	/// </summary>
	protected override void InitializeQuestion()
	{
		Debug.Log("initialize question for state" + GetCurrentGameStatus().ToString());
		ResetObjectsBeforeQuestion();
		if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            isInteractiveTutorial = true;
			isTutorialAnswered = false;
            SetUpDummyQuestion();
            StartCoroutine(RunAnimationOfInitializingTutorialQuestion());
		}
		else if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
		{
            SetUpRealQuestion();
            StartCoroutine(RunAnimationOfInitializingQuestion());
		}
		Debug.Log("finish initialize question");
	}

    protected override void ProceedToGameTutorial()
    {
        Debug.Log("proceed to game tutorial () now");
        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        StartGame();
    }

    /// <summary>
    /// Example: dummy question 1 with cards 1 and 6 tapped gives userAnswerString "1, 6, ",
    /// answerTotalAmount 7, and "7" equals the question "7", so isCorrect is true.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
		if (isGotTimer)
		{
			// Stopping the count here matters because Update calls the submit button every frame
			// while the timer is at or below zero and counting.
			isCountingTime = false;
			timerAudioSource.Stop();
		}
		// Hiding Fly and Reset keeps a second submission from starting while the result animation
		// runs.
		OnOffButtons(false);
		isCorrect = true;
		answerTotalAmount = 0;
		// No cards tapped always counts as wrong, even for a target of "0", and the answer is
		// recorded as "0".
		if (userAnswerList.Count == 0)
		{
			userAnswerString = ("0");
			isCorrect = false;
		}
		else
		{
            userAnswerString = string.Empty;
			foreach (GameObject cardObject in userAnswerList)
			{
				userAnswerString = userAnswerString + cardObject.GetComponent<P02_NumberCardScript_Proto>().cardIntValue.ToString() + ", ";
				answerTotalAmount += cardObject.GetComponent<P02_NumberCardScript_Proto>().cardIntValue;
			}
			Debug.Log("answerTotalAmount: " + answerTotalAmount);

			// The match is a string comparison with the question text, so a target written as "07"
			// would not match a sum of 7.
			if (answerTotalAmount.ToString() == currentQuestionClass.question)
			{
				isCorrect = true;
			}
			else
			{
				isCorrect = false;
			}
		}
        Debug.Log("check user answer: " + userAnswerString);

		// Status decides which coroutine plays the result; in any other status nothing plays after
		// scoring.
		if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
		{
			RunSubmittingAnswer();
		}
		else if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
		{
			RunSubmittingAnswerForTutorial();
		}
	}

    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    /// <summary>
    /// The next question is set up directly with no extra transition.
    /// </summary>
    protected override void RunNextQuestionAnimation() 
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    /// <summary>
    /// The same five question objects are reused and overwritten on each call while the list itself
    /// is rebuilt; each one leaves trailing options empty so SetUpQuestionDetail deals three to six
    /// cards.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P157>();

        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question = "7";
        dummyQuestion1.answer_option_1 = "1";
        dummyQuestion1.answer_option_2 = "6";
        dummyQuestion1.answer_option_3 = "2";
        dummyQuestion1.answer_option_4 = string.Empty;
        dummyQuestion1.answer_option_5 = string.Empty;
        dummyQuestion1.answer_option_6 = string.Empty;

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question = "9";
        dummyQuestion2.answer_option_1 = "1";
        dummyQuestion2.answer_option_2 = "8";
        dummyQuestion2.answer_option_3 = "2";
        dummyQuestion2.answer_option_4 = "3";
        dummyQuestion2.answer_option_5 = string.Empty;
        dummyQuestion2.answer_option_6 = string.Empty;

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question = "3";
        dummyQuestion3.answer_option_1 = "1";
        dummyQuestion3.answer_option_2 = "1";
        dummyQuestion3.answer_option_3 = "1";
        dummyQuestion3.answer_option_4 = "2";
        // Question 3 fills five options (1, 1, 1, 2, 4), so five cards are dealt and 1+2 or 1+1+1
        // reach the target 3.
        dummyQuestion3.answer_option_5 = "4";
        dummyQuestion3.answer_option_6 = string.Empty;

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "10";
        dummyQuestion4.answer_option_1 = "2";
        dummyQuestion4.answer_option_2 = "4";
        dummyQuestion4.answer_option_3 = "4";
        dummyQuestion4.answer_option_4 = "3";
        dummyQuestion4.answer_option_5 = string.Empty;
        dummyQuestion4.answer_option_6 = string.Empty;

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.question = "10";
        dummyQuestion5.answer_option_1 = "1";
        dummyQuestion5.answer_option_2 = "3";
        dummyQuestion5.answer_option_3 = "6";
        dummyQuestion5.answer_option_4 = "8";
        dummyQuestion5.answer_option_5 = "6";
        dummyQuestion5.answer_option_6 = "5";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

	#endregion
	
	#region Unity Functions
    /// <summary>
    /// Runs every frame: first the optional countdown, then the idle card animation.
    /// </summary>
    private void Update()
    {
        if (isGotTimer)
		{
            if (isCountingTime)
            {
                questionTimer -= Time.deltaTime;
                // Example: gameTimer 10 and questionTimer 2.5 leave the fill at 0.25.
                timerAmount = questionTimer / gameTimer;
                timerSpriteObject.GetComponent<UI2DSprite>().fillAmount = timerAmount;
                // On reaching zero the cards already tapped are submitted, or "0" if none were.
                if (questionTimer <= 0)
                {
                    OnClickSubmitButton();
                }
            }
        }
        // Both buttons are visible together only in real play, since the tutorial never shows
        // Reset; every delay seconds a random one of the six cards restarts its "Card" animation
        // from the beginning.
        if (submitButtonObject.activeSelf && resetButtonObject.activeSelf)
        {
            duration += Time.deltaTime;
            if (duration > delay)
            {
                duration = 0f;
                cardObjectArray[UnityEngine.Random.Range(0, cardObjectArray.Length)].GetComponent<Animator>().Play("Card", 0, 0);
            }
        }
        else
        {
            // Clearing the time here makes the first animation wait a full delay after the buttons
            // come back.
            duration = 0.0f;
        }
    }
    #endregion

    #region Button Function
    /// <summary>
    /// Moves the tutorial from step 0 to step 1 and shows Fly; it does nothing once step 0 is
    /// hidden.
    /// </summary>
    public void OnClickTapAnywhereContainer()
	{
		if (tutorialStepObjectList[0].activeSelf)
		{
			tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
			tutorialStepObjectList[0].SetActive(false);
			tutorialStepObjectList[1].SetActive(true);
			tapAnywhereContainer.SetActive(false);
			OnOffButtons(true);
		}
	}

	/// <summary>
	/// Clears every tutorial object before play starts so none stay over the real game.
	/// </summary>
	public void OnClickContinueGameButton()
	{
		OffAllInteractiveTutorialObjects();
		ProceedToPlayingGame();
	}	

	/// <summary>
	/// Called both by the button and by the timer in Update.
	/// </summary>
	public void OnClickSubmitButton()
	{
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
	}

	/// <summary>
	/// Returns the tapped cards to the hand without dealing new ones or moving card positions.
	/// </summary>
	public void OnClickResetButton()
	{
		Debug.Log("pressing reset button");
		ResetQuestion();
	}
	#endregion

	/// <summary>
	/// The passenger slot is userAnswerList.Count read before the add, so the first tap fills slot
	/// 0; tapping 6 then 1 shows passenger sprites 5 and 0 in slots 0 and 1.
	/// </summary>
	public void ClickedCard(int in_cardValue, GameObject in_cardObject)
	{
		Debug.Log("clicking card : " + in_cardObject.GetComponent<P02_NumberCardScript_Proto>().cardIntValue + ", answerListCount : " + userAnswerList.Count);
		Quaternion tempRot = Quaternion.Euler(0f, 0f, 0f);

		// The passenger is set to zero rotation before it is shown.
		passangerObjectArray[userAnswerList.Count].transform.localRotation = tempRot;
		passangerObjectArray[userAnswerList.Count].GetComponent<UI2DSprite>().sprite2D = passangerSpriteArray[in_cardValue - 1];
		passangerObjectArray[userAnswerList.Count].GetComponent<UI2DSprite>().MakePixelPerfect();
		passangerObjectArray[userAnswerList.Count].SetActive(true);

		userAnswerList.Add(in_cardObject);
		// Hiding the card keeps it from being tapped twice; the reset methods reactivate it.
		in_cardObject.SetActive(false);

		// The first tap in the tutorial swaps to step 1 and shows Fly, which is the other way step
		// 0 ends besides tapping anywhere.
		if (isInteractiveTutorial && !isTutorialAnswered)
		{
			isTutorialAnswered = true;
			tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
			tutorialStepObjectList[0].SetActive(false);
			tutorialStepObjectList[1].SetActive(true);
			OnOffButtons(true);
		}
	}

	#region Private Void
	/// <summary>
	/// The flag must be set before GetCurrentQuestion, which reads it to pick the list.
	/// </summary>
	private void SetUpDummyQuestion()
    {
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    private void SetUpRealQuestion()
    {
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    /// <summary>
    /// Evaluates an arithmetic string through XPath against an empty document: + - * get spaces
    /// around them so they stay separate tokens, and / and % become div and mod. Example "6/2+1"
    /// becomes "6 div 2 + 1" and returns 4.
    /// </summary>
    public static double Evaluate(string expression)
    {
        Debug.Log("expression: " + expression);

        string expr2 = expression;
        expr2 = new System.Text.RegularExpressions.Regex(@"([\+\-\*])").Replace(expr2, " ${1} ");
        expr2 = expr2.Replace("/", " div ").Replace("%", " mod ");

        XPathDocument xdoc = new XPathDocument(new System.IO.StringReader("<r/>"));
        XPathNavigator nav = xdoc.CreateNavigator();
        return (double)nav.Evaluate("number(" + expr2 + ")");
    }

    /// <summary>
    /// The card count comes from which of options 4 to 6 are empty: all filled gives 6 and all
    /// empty gives 3. A pattern such as 4 empty with 5 filled matches no branch, so no cards are
    /// set up and totalCardAmount keeps its previous value; a null option counts as filled.
    /// </summary>
    private void SetUpQuestionDetail()
	{
		Debug.Log("question: " + currentQuestionClass.question);
		SetQuestionLabel(currentQuestionClass.question);
		if (currentQuestionClass.answer_option_6 != string.Empty && currentQuestionClass.answer_option_5 != string.Empty && currentQuestionClass.answer_option_4 != string.Empty)
		{
			SetAllCardsObject(6);
		}
		else if (currentQuestionClass.answer_option_6 == string.Empty && currentQuestionClass.answer_option_5 != string.Empty && currentQuestionClass.answer_option_4 != string.Empty)
		{
			SetAllCardsObject(5);
		}
		else if (currentQuestionClass.answer_option_6 == string.Empty && currentQuestionClass.answer_option_5 == string.Empty && currentQuestionClass.answer_option_4 != string.Empty)
		{
			SetAllCardsObject(4);
		}
		else if (currentQuestionClass.answer_option_6 == string.Empty && currentQuestionClass.answer_option_5 == string.Empty && currentQuestionClass.answer_option_4 == string.Empty)
		{
			SetAllCardsObject(3);
		}
		// Hides passengers only for the slots this question can use.
		for (int i = 0; i < totalCardAmount; i++)
		{
			passangerObjectArray[i].SetActive(false);
		}
	}

	/// <summary>
	/// Maps "0" to "20" to localized word keys; any other text is only logged and the label keeps
	/// its earlier text.
	/// </summary>
	private void SetQuestionLabel(string in_number)
	{
		switch (in_number)
		{
			case "0":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Zero");
				break;
			case "1":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("One");
				break;
			case "2":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Two");
				break;
			case "3":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Three");
				break;
			case "4":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Four");
				break;
			case "5":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Five");
				break;
			case "6":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Six");
				break;
			case "7":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Seven");
				break;
			case "8":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Eight");
				break;
			case "9":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Nine");
				break;
			case "10":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Ten");
				break;
			case "11":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Eleven");
				break;
			case "12":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Twelve");
				break;
			case "13":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Thirteen");
				break;
			case "14":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Fourteen");
				break;
			case "15":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Fifteen");
				break;
			case "16":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Sixteen");
				break;
			case "17":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Seventeen");
				break;
			case "18":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Eighteen");
				break;
			case "19":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Nineteen");
				break;
			case "20":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Twenty");
				break;
			default:
				Debug.Log("error at convert question to string");
				break;
		}
	}

	/// <summary>
	/// Copies the first n options into optionValue and deals n cards with the layout for n;
	/// int.Parse throws on text that is not a whole number.
	/// </summary>
	private void SetAllCardsObject(int in_totalCard)
	{
		switch (in_totalCard)
		{
			case 2:
				Debug.Log("set up 2 cards");
				optionValue[0] = int.Parse(currentQuestionClass.answer_option_1);
				optionValue[1] = int.Parse(currentQuestionClass.answer_option_2);
				totalCardAmount = 2;
				SetCardSizeAndParent(2, card2SizeObject, card2Parent, card2PositionArray);
				break;
			case 3:
				Debug.Log("set up 3 cards");
				optionValue[0] = int.Parse(currentQuestionClass.answer_option_1);
				optionValue[1] = int.Parse(currentQuestionClass.answer_option_2);
				optionValue[2] = int.Parse(currentQuestionClass.answer_option_3);
				totalCardAmount = 3;
				SetCardSizeAndParent(3, card3SizeObject, card3Parent, card3PositionArray);
				break;
			case 4:
				Debug.Log("set up 4 cards");
				optionValue[0] = int.Parse(currentQuestionClass.answer_option_1);
				optionValue[1] = int.Parse(currentQuestionClass.answer_option_2);
				optionValue[2] = int.Parse(currentQuestionClass.answer_option_3);
				optionValue[3] = int.Parse(currentQuestionClass.answer_option_4);
				totalCardAmount = 4;
				SetCardSizeAndParent(4, card4SizeObject, card4Parent, card4PositionArray);
				break;
			case 5:
				Debug.Log("set up 5 cards");
				optionValue[0] = int.Parse(currentQuestionClass.answer_option_1);
				optionValue[1] = int.Parse(currentQuestionClass.answer_option_2);
				optionValue[2] = int.Parse(currentQuestionClass.answer_option_3);
				optionValue[3] = int.Parse(currentQuestionClass.answer_option_4);
				optionValue[4] = int.Parse(currentQuestionClass.answer_option_5);
				totalCardAmount = 5;
				SetCardSizeAndParent(5, card5SizeObject, card5Parent, card5PositionArray);
				break;
			case 6:
				Debug.Log("set up 6 cards");
				optionValue[0] = int.Parse(currentQuestionClass.answer_option_1);
				optionValue[1] = int.Parse(currentQuestionClass.answer_option_2);
				optionValue[2] = int.Parse(currentQuestionClass.answer_option_3);
				optionValue[3] = int.Parse(currentQuestionClass.answer_option_4);
				optionValue[4] = int.Parse(currentQuestionClass.answer_option_5);
				optionValue[5] = int.Parse(currentQuestionClass.answer_option_6);
				totalCardAmount = 6;
				SetCardSizeAndParent(6, card6SizeObject, card6Parent, card6PositionArray);
				break;
			default:
				Debug.Log("error in set all cards object: " + in_totalCard);
				break;
		}
	}

	/// <summary>
	/// Builds randomCardArrangement by drawing random slots and rejecting repeats until all n are
	/// placed. Example n = 3: draws 2, 2, 0, 1 give [2, 0, 1], with the second 2 rejected. Filling
	/// with -1 first means no real draw counts as already taken.
	/// </summary>
	private void SetCardSizeAndParent(int in_totalCard, GameObject in_cardExampleSize, GameObject in_cardParent, GameObject[] in_targetPosition)
	{
		Debug.Log("Reset card arrangement!!");

		//reset
		bool tempIsFound = false;
		int j = 0;
		int tempRandom = 0;
		randomCardArrangement = new int[in_totalCard];
		for (int k = 0; k < in_totalCard; k++)
		{
			randomCardArrangement[k] = -1;
		}

		do
		{
			tempIsFound = false;
			tempRandom = UnityEngine.Random.Range(0, in_totalCard);
			for (int k = 0; k < in_totalCard; k++)
			{
				if (randomCardArrangement[k] == tempRandom)
				{
					tempIsFound = true;
					break;
				}
			}
			if (!tempIsFound)
			{
				randomCardArrangement[j] = tempRandom;
				j++;
			}
		} while (j < in_totalCard);

		//send data to the object
		for (int i = 0; i < in_totalCard; i++)
		{
			// Card i keeps value optionValue[i] but moves to slot randomCardArrangement[i], so the
			// on-screen order is shuffled while values stay tied to cards; size is copied from the
			// template object for this layout.
			cardObjectArray[i].SetActive(true);
			cardObjectArray[i].transform.parent = in_cardParent.transform;
			cardObjectArray[i].GetComponent<UI2DSprite>().width = in_cardExampleSize.GetComponent<UI2DSprite>().width;
			cardObjectArray[i].GetComponent<UI2DSprite>().height = in_cardExampleSize.GetComponent<UI2DSprite>().height;
			cardObjectArray[i].GetComponent<UI2DSprite>().sprite2D = cardSpriteArray[optionValue[i] - 1];
			cardObjectArray[i].GetComponent<P02_NumberCardScript_Proto>().SetCardValueByInt(optionValue[i]);
			cardObjectArray[i].GetComponent<P02_NumberCardScript_Proto>().targetPosition = in_targetPosition[randomCardArrangement[i]];
		}
	}

	/// <summary>
	/// Acts on all six cards, not just the dealt ones, stopping tweens, returning them to their
	/// start parent and position, disabling colliders and hiding them.
	/// </summary>
	private void ResetAllCard()
	{
		Debug.Log("reset all card");
		for (int i = 0; i < cardObjectArray.Length; i++)
		{
			cardObjectArray[i].GetComponent<P02_NumberCardScript_Proto>().OffTweenPosition();
			cardObjectArray[i].GetComponent<P02_NumberCardScript_Proto>().ResetCardPositionAndParent();
			cardObjectArray[i].GetComponent<BoxCollider2D>().enabled = false;
			cardObjectArray[i].SetActive(false);
		}
	}

	private void ResetAllPassenger()
	{
		for (int i = 0; i < passangerObjectArray.Length; i++)
		{
			passangerObjectArray[i].SetActive(false);
		}
	}

	/// <summary>
	/// Only the dealt cards are reactivated and tinted white; positions stay where the deal left
	/// them.
	/// </summary>
	private void ResetCardWithoutResetPosition()
	{
		for (int i = 0; i < totalCardAmount; i++)
		{
			cardObjectArray[i].SetActive(true);
			cardObjectArray[i].GetComponent<UI2DSprite>().color = Color.white;
		}
	}

	private void PutCardsOnScreen()
	{
		Debug.Log("put cards on screen");
		for (int i = 0; i < totalCardAmount; i++)
		{
			cardObjectArray[i].GetComponent<P02_NumberCardScript_Proto>().ActivateCardToScreen();
		}
	}

	private void OffAllShip()
	{
		foreach (GameObject shipObject in spaceShipObjectArray)
		{
			shipObject.SetActive(false);
		}
	}

	/// <summary>
	/// Rearms the timer to full but leaves it stopped; RunAnimationOfInitializingQuestion starts it
	/// once cards are on screen.
	/// </summary>
	private void ResetObjectsBeforeQuestion()
	{
		userAnswerString = string.Empty;
		userAnswerList.Clear();
		ResetAllPassenger();
		ResetAllCard();
		if (isGotTimer)
		{
			isCountingTime = false;
			timerAudioSource.Stop();
			questionTimer = gameTimer;
			timerSpriteObject.GetComponent<UI2DSprite>().fillAmount = 1f;
		}
		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive(true);
	}

	private void ResetQuestion()
    {
        userAnswerString = string.Empty;
        userAnswerList.Clear();
        ResetAllPassenger();
        ResetCardWithoutResetPosition();
	}
	/// <summary>
	/// Unlike ResetQuestion this turns the buttons back on, because the tutorial submission turned
	/// them off and the player must try again.
	/// </summary>
	private void ResetQuestionForTutorial()
    {
	    userAnswerString=string.Empty;
	    userAnswerList.Clear();
	    ResetAllPassenger();
	    ResetCardWithoutResetPosition();
	    OnOffButtons(true);
	}

	/// <summary>
	/// In the tutorial only Fly is shown; turning off hides both.
	/// </summary>
	private void OnOffButtons(bool in_isOn)
	{
		if (in_isOn)
		{
			if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
			{
				resetButtonObject.SetActive(true);
				resetButtonObject.GetComponent<UI2DSprite>().color = Color.white;
			}
			submitButtonObject.SetActive(true);
			submitButtonObject.GetComponent<UI2DSprite>().color = Color.white;
		}
		else if (!in_isOn)
		{
			submitButtonObject.SetActive(false);
			resetButtonObject.SetActive(false);
		}
	}

	/// <summary>
	/// Hides the tutorial parent, tap prompt, every step and every highlight.
	/// </summary>
	private void OffAllInteractiveTutorialObjects()
	{
		tutorialMainParent.SetActive(false);
		tapAnywhereContainer.SetActive(false);
		foreach (GameObject stepObject in tutorialStepObjectList)
		{
			stepObject.SetActive(false);
		}
		foreach (GameObject highlightObject in tutorialHighlightList)
		{
			highlightObject.SetActive(false);
		}
	}
    #endregion

    #region Coroutine
    /// <summary>
    /// Places the ship at the start point, tweens it to x = 0 in 0.3 s, then after 0.5 s turns off
    /// the flame and settles it 10 units lower.
    /// </summary>
    private IEnumerator StartSpaceShipIn()
    {
		spaceShipObjectArray[currentShipID].SetActive(true);
		shipFlameObjectArray[currentShipID].SetActive(true);
		spaceShipObjectArray[currentShipID].transform.localPosition = spaceShipInitialPoint.transform.localPosition;

		sfxAudioSource.GetComponent<AudioSource>().PlayOneShot(planeInAudio);
		TweenPosition.Begin(spaceShipObjectArray[currentShipID], .3f, new Vector3(0, spaceShipInitialPoint.transform.localPosition.y, 0));

        yield return new WaitForSeconds(.5f);
		shipFlameObjectArray[currentShipID].SetActive(false);

		TweenPosition.Begin(spaceShipObjectArray[currentShipID], .3f, new Vector3(0, spaceShipInitialPoint.transform.localPosition.y - 10, 0));

	}

	/// <summary>
	/// Lifts the ship back the 10 units, relights the flame after 0.3 s and after 0.2 s more sends
	/// it to x = -1600.
	/// </summary>
	private IEnumerator StartSpaceShipOut()
    {
		TweenPosition.Begin(spaceShipObjectArray[currentShipID], .3f, new Vector3(0, spaceShipInitialPoint.transform.localPosition.y, 0));

		yield return new WaitForSeconds(.3f);
		shipFlameObjectArray[currentShipID].SetActive(true);

		yield return new WaitForSeconds(.2f);
		sfxAudioSource.GetComponent<AudioSource>().PlayOneShot(planeOutAudio);
		TweenPosition.Begin(spaceShipObjectArray[currentShipID], .3f, new Vector3(-1600, spaceShipInitialPoint.transform.localPosition.y, 0));
	}

	/// <summary>
	/// Timeline: 0.2 s wait, cover shrinks over 0.5 s, 1 s later the ship flies in, 1 s later cards
	/// are dealt and tutorial step 0 with highlights appears; buttons stay off until the player
	/// acts.
	/// </summary>
	private IEnumerator RunAnimationOfInitializingTutorialQuestion()
	{
		Debug.Log("run animation of initializing tutorial question");
		yield return new WaitForSeconds(.2f);
		TweenScale.Begin(blackCoverSpriteObject, .5f, new Vector3(0, 0, 0));

		yield return new WaitForSeconds(1f);
		// Integer Random.Range excludes the upper bound, giving 0 to 5 to match the six ships.
		currentShipID = UnityEngine.Random.Range(0, 6);
		StartCoroutine(StartSpaceShipIn());

		yield return new WaitForSeconds(1f);
		PutCardsOnScreen();

		tutorialMainParent.SetActive(true);
		tutorialStepObjectList[0].SetActive(true);
		tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
		foreach (GameObject highlightObject in tutorialHighlightList)
		{
			highlightObject.SetActive(true);
		}
	}

    /// <summary>
    /// Correct: the ship leaves and step 2 replaces step 1. Wrong: the wrong-answer text shows for
    /// 1 s, the question resets with buttons back on, and the prompt returns after 1 s more;
    /// isTutorialAnswered stays true, so later taps do not switch steps again.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");
		if (isCorrect == true)
		{
            StartCoroutine(StartSpaceShipOut());
            sfxAudioSource.PlayOneShot(yayAudio);

            yield return new WaitForSeconds(1f);
			tutorialStepObjectList[1].SetActive(false);
			tutorialStepObjectList[2].SetActive(true);
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

			yield return new WaitForSeconds(.1f);
		}
		else
		{
			tutorial2Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
			yield return new WaitForSeconds(1f);

			ResetQuestionForTutorial();

			yield return new WaitForSeconds(1f);
			tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
		}
	}

	/// <summary>
	/// Buttons and the countdown start only after the cards are dealt, about 2.2 s after this
	/// begins, so time is not lost to the intro.
	/// </summary>
	private IEnumerator RunAnimationOfInitializingQuestion()
	{
		Debug.Log("run animation of initializing question");
		yield return new WaitForSeconds(.2f);
		TweenScale.Begin(blackCoverSpriteObject, .5f, new Vector3(0, 0, 0));

		yield return new WaitForSeconds(1f);
		currentShipID = UnityEngine.Random.Range(0, 6);
		StartCoroutine(StartSpaceShipIn());

		yield return new WaitForSeconds(1f);
		PutCardsOnScreen();
		OnOffButtons(true);

		if (isGotTimer)
		{
			isCountingTime = true;
			timerAudioSource.Play();
		}
	}

	/// <summary>
	/// Clears the scene, flies the ship out, plays correct or wrong feedback, updates progress,
	/// covers the screen, records the answer and score, then after 1 s goes on or ends.
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + userAnswerString);

        // Filled across both branches: correct is "1" or "0", then id and answer string are added
        // after the cover closes.
        JsonAnswer userAnswer = new JsonAnswer();
		OnOffButtons(false);

		// Cards and passengers are cleared before the ship leaves so they do not stay on screen
		// during the feedback.
		ResetAllPassenger();
		ResetAllCard();
		StartCoroutine(StartSpaceShipOut());

		yield return new WaitForSeconds(0.8f);
		if (isCorrect)
        {
            sfxAudioSource.PlayOneShot(yayAudio);

            yield return new WaitForSeconds(1f);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

            ShowCorrect();
            yield return new WaitForSeconds(1.5f);

            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
			IncreaseUserCorrectCount();

            userAnswer.correct = "1";
        }
        else
        {
            sfxAudioSource.PlayOneShot(booAudio);

            yield return new WaitForSeconds(1f);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);

            ShowWrong();
            yield return new WaitForSeconds(1.5f);

            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);
            userAnswer.correct = "0";
        }

		yield return new WaitForSeconds(.5f);
		blackCoverSpriteObject.SetActive(true);
		TweenScale.Begin(blackCoverSpriteObject, .5f, new Vector3(1, 1, 1));

        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);

        //to add user score after submit
        SetUserScore((GetUserCorrectCount() * 1000).ToString());
		yield return new WaitForSeconds(1f);
		// In accuracy mode the first wrong answer clears the correct count and ends the game.
		// Every other case goes on to the next question.
		if (isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
		{
			ResetUserCorrectCount();
			EndGame();
		}
		else
		{
			NextQuestion();
		}
    }

    /// <summary>
    /// Yields for a single frame and does nothing else.
    /// </summary>
    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }
    #endregion

    #region Temporary/Unused Functions

    /// <summary>
    /// Only writes a log line.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }
    #endregion
}
