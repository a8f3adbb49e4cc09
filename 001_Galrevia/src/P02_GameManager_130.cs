/*
 * Runs a number-card round: each question's text is evaluated to a target, up to six cards are
 * dealt in random places, and the player taps cards onto a plate and submits, right when their sum
 * equals the target. The base game manager calls the overridden hooks; InitializeQuestion resets
 * shared state, loads a dummy question in the tutorial or a server question in the game, and
 * starts an intro coroutine that enables the buttons. A submit, by button or by the Update timer,
 * sums the picks and plays a tutorial or scored outcome; the scored one records the answer, then
 * moves on or ends the game.
 */
using UnityEngine;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.XPath;

public partial class P02_GameManager_130 : GameManager_ZapZapMath
{
	/// <summary>
	/// Filled by DeserializeObjectFromJson; GetQuestionResponseData and GetCurrentQuestion read
	/// from it, so deserialization has to have run before a real question is set up.
	/// </summary>
	private JsonResponse_P130 questionData;

	protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P130> (jsonString);
	}

	protected override ResponseData GetQuestionResponseData()
	{
		return questionData.data;
	}

	/// <summary>
	/// The same base-class index reads either the server list or the five-item dummy list,
	/// depending on useDummyData, which SetUpDummyQuestion and SetUpRealQuestion set just before
	/// calling this.
	/// </summary>
	protected ResponseQuestion_P130 GetCurrentQuestion()
	{
		if (!useDummyData) {
			return questionData.data.questions [GetCurrentQuestionIndex ()];
		} else {
			return dummyQuestionList [GetCurrentQuestionIndex ()];
		}
	}

	#region VALUES
	private List<ResponseQuestion_P130> dummyQuestionList; // This list is for collecting dummy questions for using during class making part!
	/// <summary>
	/// Holds the question being played; SetUpQuestionDetail reads its values and
	/// RunAnimationOfSubmittingAnswer reads its id when recording the answer.
	/// </summary>
	ResponseQuestion_P130 currentQuestionClass = new ResponseQuestion_P130 (); // reference to collect current question

	[Header("Interactive Tutorial")]
	private int tutorialIndex = 0;
	public GameObject tutorialMainParent;
	public List<GameObject> tutorialStepObjectList = new List<GameObject> ();
	public GameObject tapAnywhereContainer; // tap anywhere to proceed container
	public UILabel tutorial1Label;
	public UILabel tutorial2Label;
	public List<GameObject> highlightObjectList = new List<GameObject> ();
	private string tutorialText1_NT = "Using the cards below, make the correct amount of sand that you see at the top and tap Submit.";
	private string tutorialText1_WT = "Using the cards below, quickly make the correct amount of sand that you see at the top.";
	private string tutorialWrongFeedbackString = "That's not right. Try again.";


	[Header("Dummy Question")]
	ResponseQuestion_P130 dummyQuestion1 = new ResponseQuestion_P130 ();
	ResponseQuestion_P130 dummyQuestion2 = new ResponseQuestion_P130 ();
	ResponseQuestion_P130 dummyQuestion3 = new ResponseQuestion_P130 ();
	ResponseQuestion_P130 dummyQuestion4 = new ResponseQuestion_P130 ();
	ResponseQuestion_P130 dummyQuestion5 = new ResponseQuestion_P130 ();

	[HideInInspector]
	public bool isCorrect;
	[HideInInspector]
	public int currentQuestionId;

	private bool isGaming = false;

	[Header("Other Attribute")]
	public bool isGotTimer = false;
	public bool isTimerCountdown = false;
	public float timerPerQuestion = 45;
	public float timerCount;
	public float timerFillAmount;
	public GameObject timerSpriteObject;
	public GameObject timerParent;
	public GameObject resetButtonObject;
	public GameObject submitButtonObject;
	/// <summary>
	/// Card slots the player can tap; the loaded array below holds the slots that show picked cards
	/// on the plate, filled in pick order.
	/// </summary>
	public GameObject[] optionObjectArray = new GameObject[6];
	public GameObject[] loadedOptionObjectArray = new GameObject[6];
	public string userAnswerString;
	public UILabel questionLabelClass;
	public int totalOptionAmount;
	public int questionAnswer;
	/// <summary>
	/// Sum of the picked card values, built only at submit time and cleared before each question
	/// and on reset.
	/// </summary>
	private int userAnswerTotal;
	private List<int> optionValueList = new List<int> ();
	private List<int> userAnswerList = new List<int> ();
	/// <summary>
	/// Number of cards picked so far, also used as the index of the next free loaded slot.
	/// </summary>
	private int userChosenOptionCount;
	private int conditionSprite1Value;
	private int conditionSprite2Value;
	private int conditionSprite3Value;
	private int conditionSprite4Value;
	/// <summary>
	/// Objects that reveal the solution cards found by RunCheckAnswerOptionCoroutine after a wrong
	/// answer.
	/// </summary>
	public GameObject[] answerOptionObjectArray = new GameObject[3];
	private P02_OptionScript_107[] answerOptionScriptArray = new P02_OptionScript_107[3];
	private P02_OptionScript_107[] optionScriptArray = new P02_OptionScript_107[6];
	private P02_OptionScript_107[] loadedOptionScriptArray = new P02_OptionScript_107[6];
	/// <summary>
	/// Random permutation of 0 to totalOptionAmount - 1 giving each sorted card its on-screen
	/// position.
	/// </summary>
	private int[] randomOptionArrangement;

	[Header("Objects")]
	public GameObject plateObject;
	public GameObject loadedObjectPlateParent;

	[Header("SFX")]
	public GameObject timerAudioSourceObject; 
	public AudioClip hookInAudio;
	public AudioClip plateFallDownAudio;

	[Header("Intro Purpose")]
	public GameObject blackCoverSpriteObject;
	public AudioSource sfxAudioSource;

	/// <summary>
	/// Solution for the current question: up to three card values, how many are used (2 or 3), and
	/// whether any pair or triple of cards reaches the target at all.
	/// </summary>
	private int answerValue1;
	private int answerValue2;
	private int answerValue3;
	private int totalAnswerValue;
	private bool isFoundAnswerValues;
	/// <summary>
	/// Saved in OnStart so the plates can be tweened back after being moved away.
	/// </summary>
	private Vector3 initialPlatePosition;
	private Vector3 initialLoadedObjectPlatePosition;
	#endregion

	#region GAME_MANAGER
	protected override void OnStart()
	{
		GetSoundManager ().PlayBackgroundMusic (backgroundMusicClip);

		isCorrect = false;
		ResetCurrentQuestionIndex ();
		currentQuestionId = GetCurrentQuestionIndex ();
		timerParent.SetActive (true);

		// The loop runs over optionObjectArray's length and indexes the loaded array with the same
		// i, so both need the same length.
		for (int i = 0; i < optionObjectArray.Length; i++) {
			optionScriptArray [i] = optionObjectArray [i].GetComponent<P02_OptionScript_107> ();
			loadedOptionScriptArray [i] = loadedOptionObjectArray [i].GetComponent<P02_OptionScript_107> ();
		}

		for (int i = 0; i < answerOptionObjectArray.Length; i++) {
			answerOptionScriptArray [i] = answerOptionObjectArray [i].GetComponent<P02_OptionScript_107> ();
		}

		// The loaded plate's resting position is read before it is parked 1500 units up, because
		// StartPlateEaseInAnimation tweens it back to this saved spot.
		initialPlatePosition = plateObject.transform.localPosition;
		initialLoadedObjectPlatePosition = loadedObjectPlateParent.transform.localPosition;
		loadedObjectPlateParent.transform.localPosition = new Vector3 (0, 1500, 0);

		isGaming = false;
		timerAudioSourceObject.SetActive (false);
		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive (true);

		OffAllInteractiveTutorialObjects ();
		// Hides submit and reset and clears isGaming, so neither the submit button nor the timer
		// act until a question intro turns the buttons on.
		OnOffButtons (false);
		GenerateDummyQuestions ();
		Debug.Log ("on start() now");
	}

	protected override void SetUpGame()
	{
		
	}

	protected override void OnJsonDataDeserialized()
	{
	}

	protected override void OnGameStarted()
	{
		InitializeQuestion ();
	}
		
	protected override void OnGameEnded()
	{
		
	}

	protected override void InitializeQuestion()
	{
		Debug.Log ("initialize question for state" + GetCurrentGameStatus ());
		ResetObjectsBeforeQuestion ();
		// Only the tutorial and started states load a question; in any other state the objects are
		// reset but nothing is dealt.
		if (GetCurrentGameStatus () == GameStatus.TUTORIAL) {
			SetUpDummyQuestion ();
			StartCoroutine (RunAnimationOfInitializingTutorialQuestion ());
		} else if (GetCurrentGameStatus () == GameStatus.GAME_STARTED) {
			SetUpRealQuestion ();
			StartCoroutine (RunAnimationOfInitializingQuestion ());
		}
		Debug.Log ("finish initialize question");
	}

	protected override void ProceedToGameTutorial()
	{
		Debug.Log ("proceed to game tutorial () now");
		InitializeQuestion ();
	}

	protected override void ProceedToPlayingGame()
	{
		Debug.Log ("proceed to play in game () now");
		StartGame ();
	}

	protected override void OnAnswerSubmitted()
	{
		// Turning the buttons off first clears isGaming, which blocks a second submit from the
		// button or from Update while the outcome plays.
		OnOffButtons (false);
		isCorrect = false;
		// Sums the picks and builds the recorded answer text in pick order, e.g. picks 90 then 260
		// give total 350 and text "90, 260, ".
		if (userAnswerList.Count != 0) {
			foreach (int answerValue in userAnswerList) {
				userAnswerTotal += answerValue;
				userAnswerString += answerValue.ToString () + ", ";
			}
		}

		// Right only when the sum equals the evaluated target exactly; submitting with no cards
		// gives a sum of 0.
		if (userAnswerTotal == questionAnswer) {
			isCorrect = true;
		}
		if (GetCurrentGameStatus () == GameStatus.GAME_STARTED) {
			RunSubmittingAnswer ();
		} else if (GetCurrentGameStatus () == GameStatus.TUTORIAL) {
			RunSubmittingAnswerForTutorial ();
		}
	}

	protected override void RunSubmittingAnswer()
	{
		StartCoroutine (RunAnimationOfSubmittingAnswer ());
	}

	protected override void RunSubmittingAnswerForTutorial()
	{
		StartCoroutine (RunAnimationOfSubmittingAnswerDuringTutorial ());
	}

	protected override void RunNextQuestionAnimation()
	{
		Debug.Log ("run next question animation");
		InitializeQuestion ();
	}

	// Generaste dummy question which have correct answer readt for submitting without generating new questions
	protected override void GenerateDummyQuestions()
	{
		// Five fixed tutorial questions: the first three targets are plain numbers, while 4 and 5
		// are expressions that Evaluate reduces, e.g. "550-220" gives 330. Empty strings in
		// options 4 to 6 mark absent cards, as SetUpQuestionDetail expects.
		dummyQuestionList = new List<ResponseQuestion_P130> ();

		dummyQuestion1.id = "1";
		dummyQuestion1.difficulty = "1";
		dummyQuestion1.question = "350";
		dummyQuestion1.answer_option_1 = "260";
		dummyQuestion1.answer_option_2 = "90";
		dummyQuestion1.answer_option_3 = "10";
		dummyQuestion1.answer_option_4 = string.Empty;
		dummyQuestion1.answer_option_5 = string.Empty;
		dummyQuestion1.answer_option_6 = string.Empty;

		dummyQuestion2.id = "2";
		dummyQuestion2.difficulty = "2";
		dummyQuestion2.question = "420";
		dummyQuestion2.answer_option_1 = "130";
		dummyQuestion2.answer_option_2 = "290";
		dummyQuestion2.answer_option_3 = "200";
		dummyQuestion2.answer_option_4 = "10";
		dummyQuestion2.answer_option_5 = "120";
		dummyQuestion2.answer_option_6 = "180";

		dummyQuestion3.id = "3";
		dummyQuestion3.difficulty = "3";
		dummyQuestion3.question = "600";
		dummyQuestion3.answer_option_1 = "260";
		dummyQuestion3.answer_option_2 = "130";
		dummyQuestion3.answer_option_3 = "210";
		dummyQuestion3.answer_option_4 = "60";
		dummyQuestion3.answer_option_5 = "210";
		dummyQuestion3.answer_option_6 = "20";

		dummyQuestion4.id = "4";
		dummyQuestion4.difficulty = "4";
		dummyQuestion4.question = "550-220";
		dummyQuestion4.answer_option_1 = "150";
		dummyQuestion4.answer_option_2 = "70";
		dummyQuestion4.answer_option_3 = "110";
		dummyQuestion4.answer_option_4 = "10";
		dummyQuestion4.answer_option_5 = "100";
		dummyQuestion4.answer_option_6 = "20";

		dummyQuestion5.id = "5";
		dummyQuestion5.difficulty = "5";
		dummyQuestion5.question = "790+60";
		dummyQuestion5.answer_option_1 = "170";
		dummyQuestion5.answer_option_2 = "20";
		dummyQuestion5.answer_option_3 = "660";
		dummyQuestion5.answer_option_4 = "410";
		dummyQuestion5.answer_option_5 = "420";
		dummyQuestion5.answer_option_6 = "220";

		dummyQuestionList.Add (dummyQuestion1);
		dummyQuestionList.Add (dummyQuestion2);
		dummyQuestionList.Add (dummyQuestion3);
		dummyQuestionList.Add (dummyQuestion4);
		dummyQuestionList.Add (dummyQuestion5);
	}
	#endregion

	void Update()
	{
		// The countdown runs only while the buttons are on, the mode has a timer, and a question
		// intro has started it.
		if (isGaming && isGotTimer) {
			if (isTimerCountdown) {
				timerCount -= Time.deltaTime;
				// Fraction of time left drives the fill, e.g. with 45 seconds per question and 9
				// seconds gone, 36 / 45 gives 0.8.
				timerFillAmount = timerCount / timerPerQuestion;
				timerSpriteObject.GetComponent<UI2DSprite> ().fillAmount = timerFillAmount;
				// Run out time
				if (timerCount < 0) {
					// Submits whatever is on the plate; OnAnswerSubmitted turns isGaming off, so
					// this fires once per question.
					OnClickSubmitButton ();
				}
			}
		}
	}

	public void OnClickContinueGameButton()
	{
		OffAllInteractiveTutorialObjects ();
		ProceedToPlayingGame ();
	}

	public void OnClickTapAnywhereContainer()
	{
		// Acts only while the first tutorial step is showing; it swaps to the second step and
		// enables the buttons.
		if (tutorialStepObjectList [0].activeSelf) {
			tutorial2Label.text = GameSetting.GetLocalizedString (tutorialText1_NT);
			tutorialStepObjectList [0].SetActive (false);
			tutorialStepObjectList [1].SetActive (true);
			tapAnywhereContainer.SetActive (false);
			OnOffButtons (true);
		}
	}

	public void OnClickSubmitButton()
	{
		Debug.Log ("pressing submit button");

		// Ignores presses while the buttons are off, which covers the intro and outcome animations
		// too.
		if (!isGaming) {
			return;
		}
		OnAnswerSubmitted ();
	}

	public void OnClickResetButton()
	{
		Debug.Log ("pressing reset button");

		ResetQuestion ();
	}

	public void OnClickOption(int in_optionValue, int in_spriteID)
	{
		// Records the value for the submit sum and shows the card in the next loaded slot.
		userAnswerList.Add (in_optionValue);
		loadedOptionScriptArray [userChosenOptionCount].SetUpLoadedOption (in_optionValue, in_spriteID);
		userChosenOptionCount += 1;
		StartCoroutine (StartPlateBouncingAnimation());
	}

	#region SET_UP_QUESTION
	private void SetUpDummyQuestion()
	{
		useDummyData = true;
		currentQuestionClass = GetCurrentQuestion ();
		SetUpQuestionDetail ();
	}

	private void SetUpRealQuestion()
	{
		useDummyData = false;
		currentQuestionClass = GetCurrentQuestion ();
		SetUpQuestionDetail ();
	}

	private void SetUpQuestionDetail()
	{
		Debug.Log ("question ID : " + currentQuestionClass.id + ", difficulty: " + currentQuestionClass.difficulty);
		Debug.Log ("option list: " + currentQuestionClass.answer_option_1 +
			", " + currentQuestionClass.answer_option_2 + 
			", " + currentQuestionClass.answer_option_3 + 
			", " + currentQuestionClass.answer_option_4 + 
			", " + currentQuestionClass.answer_option_5 + 
			", " + currentQuestionClass.answer_option_6);

		questionLabelClass.text = currentQuestionClass.question;
		string questionString = currentQuestionClass.question;

		// Commas are removed so a thousands separator, as in "1,200", evaluates as 1200; the label
		// above still shows the original text.
		questionString = questionString.Replace (",", string.Empty);
			
		// The double result is cast to int, dropping any fraction, e.g. "7/2" becomes 7 div 2 =
		// 3.5 and then 3.
		questionAnswer = (int)Evaluate (questionString);
		Debug.Log ("questionAnswer: " + questionAnswer);

		// The first three options have to hold integers, since int.Parse throws on empty or
		// non-numeric text.
		optionValueList.Add (int.Parse (currentQuestionClass.answer_option_1));
		optionValueList.Add (int.Parse (currentQuestionClass.answer_option_2));
		optionValueList.Add (int.Parse (currentQuestionClass.answer_option_3));

		// Options 4 to 6 are read as a prefix: the card count is 3 plus the number of leading
		// non-empty fields among them, e.g. options 4 and 5 set with 6 empty gives 5 cards.
		if ((currentQuestionClass.answer_option_6 != string.Empty) &&
			(currentQuestionClass.answer_option_5 != string.Empty) && 
			(currentQuestionClass.answer_option_4 != string.Empty)) {
			optionValueList.Add (int.Parse (currentQuestionClass.answer_option_4));
			optionValueList.Add (int.Parse (currentQuestionClass.answer_option_5));
			optionValueList.Add (int.Parse (currentQuestionClass.answer_option_6));
			totalOptionAmount = 6;
		} 
		else if ((currentQuestionClass.answer_option_6 == string.Empty) &&
			(currentQuestionClass.answer_option_5 != string.Empty) && 
			(currentQuestionClass.answer_option_4 != string.Empty)) {
			optionValueList.Add (int.Parse (currentQuestionClass.answer_option_4));
			optionValueList.Add (int.Parse (currentQuestionClass.answer_option_5));
			totalOptionAmount = 5;
		}
		else if ((currentQuestionClass.answer_option_6 == string.Empty) &&
			(currentQuestionClass.answer_option_5 == string.Empty) && 
			(currentQuestionClass.answer_option_4 != string.Empty)) {
			optionValueList.Add (int.Parse (currentQuestionClass.answer_option_4));
			totalOptionAmount = 4;
		}
		else if ((currentQuestionClass.answer_option_6 == string.Empty) &&
			(currentQuestionClass.answer_option_5 == string.Empty) && 
			(currentQuestionClass.answer_option_4 == string.Empty)) {
			totalOptionAmount = 3;
		}

		// Positions are drawn before the sort, but the two are independent: position i goes to the
		// i-th smallest card.
		GenerateRandomPositionID (totalOptionAmount);
		// Cards are handed to the slots smallest first, and the solution search below walks this
		// same sorted list.
		optionValueList.Sort ((a, b) => a.CompareTo (b));
		for (int i = 0; i < totalOptionAmount; i++) {
			optionScriptArray [i].SetUpOption (optionValueList[i], randomOptionArrangement[i], totalOptionAmount, optionValueList);
		}

		// Unity runs a started coroutine up to its first yield at once, so the solution is already
		// known when this method returns.
		StartCoroutine (RunCheckAnswerOptionCoroutine ());
	}

	/// <summary>
	/// Looks for a pair, then a triple, of distinct cards whose values sum to the target, and stops
	/// at the first hit; a third card is tried only when the pair is below the target. For dummy
	/// question 1, cards 10, 90, 260 and target 350: 10 + 90 = 100 gets no match at 360 with 260,
	/// 10 + 260 = 270 has no third card left, then 90 + 260 = 350 is found with two values.
	/// </summary>
	IEnumerator RunCheckAnswerOptionCoroutine()
	{
		int questionTotalValue = 0;
		answerValue1 = 0;
		answerValue2 = 0;
		answerValue3 = 0;
		totalAnswerValue = 0;
		isFoundAnswerValues = false;

		for (int i=0; i<optionValueList.Count; i++) {
			for (int j=i+1; j< optionValueList.Count; j++) {
				questionTotalValue = optionValueList [i] + optionValueList [j];
				if (questionTotalValue == questionAnswer) {
					answerValue1 = optionValueList [i];
					answerValue2 = optionValueList [j];
					isFoundAnswerValues = true;
					totalAnswerValue = 2;
				} else if (questionTotalValue < questionAnswer) {
					for (int k = j + 1; k < optionValueList.Count; k++) {
						questionTotalValue = optionValueList [i] + optionValueList [j] + optionValueList [k];
						if (questionTotalValue == questionAnswer) {
							answerValue1 = optionValueList [i];
							answerValue2 = optionValueList [j];
							answerValue3 = optionValueList [k];
							isFoundAnswerValues = true;
							totalAnswerValue = 3;
						}
						if (isFoundAnswerValues) {
							break;
						}
					}
				}

				if (isFoundAnswerValues) {
					break;
				}
			}
			if (isFoundAnswerValues) {
				break;
			}
		}

		if (isFoundAnswerValues) {
			Debug.Log ("found answer options: " + totalAnswerValue + ", answers: " + answerValue1 + ", " + answerValue2 + ", " + answerValue3);
			// All three slots are set up even for a pair, where answerValue3 stays 0; after a
			// wrong answer only the first totalAnswerValue slots are shown.
			answerOptionScriptArray [0].SetUpAnswerOption (answerValue1, optionValueList);
			answerOptionScriptArray [1].SetUpAnswerOption (answerValue2, optionValueList);
			answerOptionScriptArray [2].SetUpAnswerOption (answerValue3, optionValueList);
		}
		else {
			Debug.Log ("fail to find answer options");
		}

		yield return new WaitForSeconds (0.1f);
	}

	/// <summary>
	/// Evaluates an arithmetic string with the XPath engine over an empty document. Spaces are put
	/// around +, - and * so each operator stands as its own token, and / and % become XPath's div
	/// and mod, e.g. "790+60" becomes "790 + 60" and yields 850.
	/// </summary>
	public static double Evaluate(string expression)
	{
		Debug.Log("expression: " + expression);
		var loDataTable = new System.Xml.XPath.XPathDocument(new System.IO.StringReader("<r/>"));
		var loNavigator = loDataTable.CreateNavigator();

		string newExpression = expression;
		newExpression = new System.Text.RegularExpressions.Regex(@"([\+\-\*])").Replace(newExpression, " ${1} ");
		newExpression = newExpression.Replace("/", " div ").Replace("%", " mod ");

		return (double)loNavigator.Evaluate("number(" + newExpression + ")");
	}
	#endregion

	#region SET_UP_GAME_OBJECTS
	private void SetUpSpriteSize(UI2DSprite in_spriteClass, int in_width, int in_height)
	{
		in_spriteClass.width = in_width;
		in_spriteClass.height = in_height;
	}

	private void SetUpLabelSizeAndText(UILabel in_labelClass, int in_width, int in_height, string in_text)
	{
		in_labelClass.width = in_width;
		in_labelClass.height = in_height;
		in_labelClass.text = in_text;
	}

	/// <summary>
	/// Builds a random permutation by drawing values and keeping only unused ones. Slots start at
	/// -1 so that 0 is not counted as already taken. E.g. for 3 options, draws 2, 2, 0, 1 keep 2,
	/// then 0, then 1, giving [2, 0, 1].
	/// </summary>
	private void GenerateRandomPositionID(int in_totalOption)
	{
		Debug.Log ("Reset options arrangement!!");
		bool checkingValue = false;
		int counterValue = 0;
		int randomValue = 0;
		randomOptionArrangement = new int[in_totalOption];

		for (int i = 0; i < in_totalOption; i++) {
			randomOptionArrangement [i] = -1;
		}

		do
		{
			checkingValue = false;
			randomValue = UnityEngine.Random.Range (0, in_totalOption);

			for (int i = 0; i < in_totalOption; i++) {
				if (randomOptionArrangement [i] == randomValue) {
					checkingValue = true;
					break;
				}
			}

			if (!checkingValue) {
				randomOptionArrangement [counterValue] = randomValue;
				counterValue++;
			}
		}
		while(counterValue < in_totalOption);
	}

	private void PutOptionOnScreen()
	{
		for (int i = 0; i < totalOptionAmount; i++) {
			optionScriptArray [i].PutOptionOnScreen ();
		}
	}
	#endregion

	/// <summary>
	/// Clears all per-question state, parks the loaded plate 1500 units up for the ease-in, refills
	/// the timer and covers the screen before an intro uncovers it.
	/// </summary>
	private void ResetObjectsBeforeQuestion()
	{
		userAnswerString = string.Empty;
		userAnswerList.Clear ();
		userChosenOptionCount = 0;
		userAnswerTotal = 0;
		optionValueList.Clear ();
		for (int i = 0; i < optionScriptArray.Length; i++) {
			optionScriptArray [i].ResetOptionObject ();
			loadedOptionScriptArray [i].ResetOptionObject ();
		}
		for (int i = 0; i < answerOptionScriptArray.Length; i++) {
			answerOptionScriptArray [i].OnOffAnswerOption (false);
		}
			
		loadedObjectPlateParent.transform.localPosition = new Vector3 (0, 1500, 0);
		plateObject.SetActive (true);
		plateObject.transform.localPosition = initialPlatePosition;
		timerCount = timerPerQuestion;
		timerSpriteObject.GetComponent<UI2DSprite> ().fillAmount = 1;

		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive (true);
	}

	/// <summary>
	/// Clears the picks and puts every card back on screen for another try, leaving the timer and
	/// target unchanged.
	/// </summary>
	private void ResetQuestion()
	{
		userAnswerList.Clear ();
		userChosenOptionCount = 0;
		userAnswerTotal = 0;

		for (int i = 0; i < optionScriptArray.Length; i++) {
			loadedOptionScriptArray [i].ResetOptionObject ();
		}
			
		PutOptionOnScreen ();
	}

	/// <summary>
	/// Same as ResetQuestion, but it also turns the buttons back on, since the tutorial submit
	/// turned them off.
	/// </summary>
	private void ResetQuestionForTutorial()
	{
		userAnswerList.Clear ();
		userChosenOptionCount = 0;
		userAnswerTotal = 0;

		for (int i = 0; i < optionScriptArray.Length; i++) {
			loadedOptionScriptArray [i].ResetOptionObject ();
		}

		PutOptionOnScreen ();
		OnOffButtons (true);
	}

	private void OffAllInteractiveTutorialObjects()
	{
		tutorialMainParent.SetActive (false);
		tapAnywhereContainer.SetActive (false);
		foreach (GameObject stepObject in tutorialStepObjectList) {
			stepObject.SetActive (false);
		}
		foreach (GameObject highlightObject in highlightObjectList) {
			highlightObject.SetActive (false);
		}
	}

	/// <summary>
	/// Also sets isGaming, which gates submitting and the timer; the reset button stays hidden
	/// during the tutorial.
	/// </summary>
	private void OnOffButtons(bool in_isOn)
	{
		if (in_isOn) {
			TweenScale.Begin (submitButtonObject, 0.1f, Vector3.one);
			if (GetCurrentGameStatus () != GameStatus.TUTORIAL) {
				TweenScale.Begin (resetButtonObject, 0.1f, Vector3.one);
			}
		} else {
			TweenScale.Begin (submitButtonObject, 0.1f, Vector3.zero);
			TweenScale.Begin (resetButtonObject, 0.1f, Vector3.zero);
		}

		isGaming = in_isOn;
	}

	/// <summary>
	/// Uncovers the screen, brings in the plate and cards, then shows the first tutorial step with
	/// its highlights and enables the buttons; the timer is not started here.
	/// </summary>
	private IEnumerator RunAnimationOfInitializingTutorialQuestion()
	{
		Debug.Log ("run animation of initializing tutorial question");

		TweenScale.Begin (blackCoverSpriteObject, 0.3f, new Vector3 (0, 0, 0));
		yield return new WaitForSeconds (0.5f);
		blackCoverSpriteObject.SetActive (false);

		StartCoroutine (StartPlateEaseInAnimation ());

		yield return new WaitForSeconds (0.6f);

		PutOptionOnScreen ();

		yield return new WaitForSeconds (0.5f);

		foreach (GameObject highlightObject in highlightObjectList) {
			highlightObject.SetActive (true);
		}
		tutorialMainParent.SetActive (true);
		tutorialStepObjectList [0].SetActive (true);
		tutorial1Label.text = GameSetting.GetLocalizedString (tutorialText1_WT);
		yield return new WaitForSeconds (0.3f);
		OnOffButtons (true);
	}

	/// <summary>
	/// Hides all cards; a right answer sends the plate up and moves to the second step, while a
	/// wrong one shows feedback for a second, resets the cards, and restores the prompt a second
	/// later.
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
	{
		Debug.Log ("run animation of submitting answer during tutorial");

		for (int i = 0; i < optionScriptArray.Length; i++) {
			optionScriptArray [i].ResetOptionObject ();
		}

		if (isCorrect) {
			StartCoroutine (StartPlateEaseOutAnimation ());
			yield return new WaitForSeconds (1f);

			GetSoundManager ().PlaySoundEffect (winningSoundClip ,1f);
			yield return new WaitForSeconds (0.1f);
			tutorialStepObjectList [0].SetActive (false);
			tutorialStepObjectList [1].SetActive (true);
		} else {
			GetSoundManager ().PlaySoundEffect (losingSoundClip ,1f);

			tutorial1Label.text = GameSetting.GetLocalizedString (tutorialWrongFeedbackString);
			yield return new WaitForSeconds (1f);
			ResetQuestionForTutorial ();

			yield return new WaitForSeconds (1f);
			tutorial1Label.text = GameSetting.GetLocalizedString (tutorialText1_NT);
		}

	}

	/// <summary>
	/// Same intro as the tutorial without the tutorial objects, and it starts the timer once the
	/// buttons are on.
	/// </summary>
	private IEnumerator RunAnimationOfInitializingQuestion()
	{
		Debug.Log ("run animation of initializing question");

		TweenScale.Begin (blackCoverSpriteObject, 0.3f, new Vector3 (0, 0, 0));
		yield return new WaitForSeconds (0.5f);
		blackCoverSpriteObject.SetActive (false);
		StartCoroutine (StartPlateEaseInAnimation ());

		yield return new WaitForSeconds (0.6f);

		PutOptionOnScreen ();

		yield return new WaitForSeconds (0.5f);
		OnOffButtons (true);

		isTimerCountdown = true;
		timerAudioSourceObject.SetActive (true);
	}

	/// <summary>
	/// Stops the timer, plays the right or wrong outcome, records the answer with its question id
	/// and text, and sets the score to correct count times 1000 (3 correct gives "3000") before
	/// covering the screen and moving on.
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswer()
	{
		Debug.Log ("run animation of submitting answer");

		for (int i = 0; i < optionScriptArray.Length; i++) {
			optionScriptArray [i].ResetOptionObject ();
		}

		JsonAnswer userAnswer = new JsonAnswer();

		isTimerCountdown = false;
		timerAudioSourceObject.SetActive (false);

		yield return new WaitForSeconds (0.5f);

		if (isCorrect) {
			StartCoroutine (StartPlateEaseOutAnimation ());

			yield return new WaitForSeconds (1f);

			GetSoundManager ().PlaySoundEffect (winningSoundClip ,1f);

			ShowCorrect ();

			yield return new WaitForSeconds (1.5f);

			IncreaseUserCorrectCount ();

			userAnswer.correct = "1";

			UpdateCurrentQuestionInProgressBar (true, string.Empty, string.Empty);
		} else {
			// On a wrong answer the solution cards are shown first, but only when the search found
			// one.
			if (isFoundAnswerValues) {
				for (int i = 0; i < totalAnswerValue; i++) {
					answerOptionScriptArray [i].OnOffAnswerOption (true);
				}
				yield return new WaitForSeconds (1f);
			}

			StartCoroutine (StartPlateFallDownAnimation ());

			yield return new WaitForSeconds (1f);

			GetSoundManager ().PlaySoundEffect (losingSoundClip ,1f);
			ShowWrong ();

			yield return new WaitForSeconds (2f);

			userAnswer.correct = "0";

			UpdateCurrentQuestionInProgressBar (false, string.Empty, string.Empty);
		}

		yield return new WaitForSeconds (1f);
		plateObject.SetActive (false);
		blackCoverSpriteObject.SetActive (true);
		TweenScale.Begin (blackCoverSpriteObject, 0.5f, new Vector3(1f, 1f, 1f));

		userAnswer.question_id = currentQuestionClass.id;
		userAnswer.answer = userAnswerString;
		AddUserAnswerIntoList (userAnswer);
		SetUserScore ((GetUserCorrectCount () * 1000).ToString ());

		yield return new WaitForSeconds (1f);
		// In accuracy mode a wrong answer resets the correct count and ends the game.
		// Any other case moves on to the next question.
		if ((!isCorrect) && (gameTypeID == GameSetting.GameTypeID.ACCURACY)) {
			ResetUserCorrectCount ();
			EndGame ();
		} else {
			NextQuestion ();
		}
	}

	/// <summary>
	/// A small dip and return on each pick, ending at the saved plate position.
	/// </summary>
	private IEnumerator StartPlateBouncingAnimation()
	{
		TweenPosition.Begin (plateObject, 0.1f, new Vector3 (0, -10f, 0));
		yield return new WaitForSeconds (0.1f);
		TweenPosition.Begin (plateObject, 0.1f, initialPlatePosition);
	}

	/// <summary>
	/// Drops the loaded plate from 1500 units up to its saved spot and enables the buttons once the
	/// half-second tween ends, before the intro coroutines enable them again.
	/// </summary>
	private IEnumerator StartPlateEaseInAnimation()
	{
		sfxAudioSource.PlayOneShot (hookInAudio);
		TweenPosition.Begin (loadedObjectPlateParent, 0.5f, initialLoadedObjectPlatePosition).method = UITweener.Method.BounceIn;

		yield return new WaitForSeconds (0.5f);
		OnOffButtons (true);
	}

	/// <summary>
	/// Sends the loaded plate back up off screen after a right answer, to the same parked height
	/// used before each question.
	/// </summary>
	private IEnumerator StartPlateEaseOutAnimation()
	{
		sfxAudioSource.PlayOneShot (hookInAudio);
		TweenPosition.Begin (loadedObjectPlateParent, 0.5f, new Vector3 (0, 1500, 0)).method = UITweener.Method.BounceOut;
		yield return new WaitForSeconds (0.5f);
	}

	private IEnumerator StartPlateFallDownAnimation()
	{
		TweenPosition.Begin (plateObject, 0.3f, new Vector3 (0, -100, 0)).method = UITweener.Method.BounceIn;
		yield return new WaitForSeconds (0.1f);
		sfxAudioSource.PlayOneShot (plateFallDownAudio);
	}

	private IEnumerator RunAnimationOfShowingNextQuestion()
	{
		yield return null;
	}

	public void GoToNextTutorialStep()
	{
		Debug.Log ("go to next tutorial step");
	}

}
