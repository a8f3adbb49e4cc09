/*
 * Runs one sand-measuring math round in which the player taps number cards whose values must add
 * up to the amount shown at the top, then submits the sum. Each question, from the deserialized
 * JSON or from a built-in list used during the tutorial, is parsed by SetUpQuestionDetail: the
 * question text is evaluated as an arithmetic expression, the card values are sorted and laid out
 * at random positions, and a two- or three-card solution is searched for. Card picks accumulate in
 * userAnswerList until OnAnswerSubmitted compares their total with the evaluated answer and starts
 * either the tutorial or the scored submit coroutine. The isGaming flag, set only by OnOffButtons,
 * gates both the submit button and the per-question countdown in Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P02_GameManager_108 : GameManager_ZapZapMath {
	///////////////////////////////////////////

	#region - Class - Structure in Json Response Data
    public class JsonResponse_P108 : JsonResponse {
        public ResponseData_P108 data { get; set; }
    }

    public class ResponseData_P108 : ResponseData {
        public List<ResponseQuestion_P108> questions { get; set; }
    }

    /// <summary>
    /// One question; options 1 to 3 must hold integer text, while 4 to 6 may be empty strings, and
    /// the empty pattern decides how many cards are used.
    /// </summary>
    public class ResponseQuestion_P108 : ResponseQuestion {
		public string answer_option_1;
		public string answer_option_2;
		public string answer_option_3;
		public string answer_option_4;
		public string answer_option_5;
		public string answer_option_6;
    }
	#endregion

	/// <summary>
	/// Filled by DeserializeObjectFromJson and read by GetCurrentQuestion whenever useDummyData is
	/// false.
	/// </summary>
	private JsonResponse_P108 questionData;
	/// <summary>
	/// Built by GenerateDummyQuestions in OnStart and read by GetCurrentQuestion whenever
	/// useDummyData is true, which is the tutorial case.
	/// </summary>
	private List<ResponseQuestion_P108> dummyQuestionList;
	/// <summary>
	/// Question being played; SetUpQuestionDetail parses it and the submit coroutine reports its
	/// id.
	/// </summary>
	private ResponseQuestion_P108 currentQuestionClass = new ResponseQuestion_P108();
	/// <summary>
	/// Only entries 0 and 1 are used: entry 0 is the first tutorial step and entry 1 the step shown
	/// after it is cleared.
	/// </summary>
	public List<GameObject> tutorialStepObjectList = new List<GameObject>();
	public List<GameObject> highlightObjectList = new List<GameObject>();
	private int tutorialIndex;
	[Header("Game Tutorial Attribute")]
	public GameObject tutorialMainParent;
	public GameObject tapAnywhereContainer;
	public UILabel tutorial1Label;
	public UILabel tutorial2Label;
	private string tutorialText1_NT = "Using the cards below, make the correct amount of sand that you see at the top and tap Submit.";
	private string tutorialText1_WT = "Using the cards below, quickly make the correct amount of sand that you see at the top.";
	private string tutorialWrongFeedbackString = "That's not right. Try again.";

	public bool isCorrect;
	public int currentQuestionId;

	/// <summary>
	/// True only while the submit and reset buttons are shown; OnClickSubmitButton ignores taps and
	/// Update freezes the timer while it is false.
	/// </summary>
	private bool isGaming;

	[Header("Timer")]
	public bool isGotTimer;
	public bool isTimerCountdown;
	public float timerCount;
	/// <summary>
	/// Seconds per question; also the divisor for the timer fill, so 45 seconds with 30 left gives
	/// a fill of about 0.667.
	/// </summary>
	public float timerPerQuestion = 45f;
	public float timerFillAmount;
	public GameObject timerSpriteObject;
	public GameObject timerParent;

	public GameObject resetButtonObject;
	public GameObject submitButtonObject;

	public string userAnswerString;
	public UILabel questionLabelClass;
	/// <summary>
	/// Six card slots on screen; only the first totalOptionAmount are set up for a question.
	/// </summary>
	public GameObject[] optionObjectArray = new GameObject[6];
	/// <summary>
	/// Slots on the loaded plate, filled in pick order, so the nth card tapped goes into slot n-1.
	/// </summary>
	public GameObject[] loadedOptionObjectArray = new GameObject[6];
	/// <summary>
	/// Three cards that show the solution found by RunCheckAnswerOptionCoroutine when the player
	/// answers wrongly.
	/// </summary>
	public GameObject[] answerOptionObjectArray = new GameObject[3];

	public int totalOptionAmount;
	public int questionAnswer;
	/// <summary>
	/// Sum of the picked values; it is built at submit time and must be zeroed before each new
	/// attempt, because OnAnswerSubmitted adds to it.
	/// </summary>
	private int userAnswerTotal;
	/// <summary>
	/// Count of picks so far, which is also the index of the next free loaded slot.
	/// </summary>
	private int userChosenOptionCount;

	private int conditionSprite1Value;
	private int conditionSprite2Value;
	private int conditionSprite3Value;
	private int conditionSprite4Value;

	/// <summary>
	/// Card values of the current question, sorted ascending; ResetObjectsBeforeQuestion must clear
	/// it, because SetUpQuestionDetail only appends.
	/// </summary>
	private List<int> optionValueList = new List<int>();
	private List<int> userAnswerList = new List<int>();
	private P02_OptionScript_107[] answerOptionScriptArray = new P02_OptionScript_107[3];
	private P02_OptionScript_107[] optionScriptArray = new P02_OptionScript_107[6];
	private P02_OptionScript_107[] loadedOptionScriptArray = new P02_OptionScript_107[6];
	/// <summary>
	/// Permutation of 0 to totalOptionAmount-1 that gives each card its random position.
	/// </summary>
	private int[] randomOptionArrangement;

	public GameObject plateObject;
	public GameObject loadedObjectPlateParent;
	public GameObject timerAudioSourceObject;

	public AudioClip hookInAudio;
	public AudioClip plateFallDownAudio;

	public GameObject blackCoverSpriteObject;

	public AudioSource sfxAudioSource;

	/// <summary>
	/// Solution cards found by the search; answerValue3 stays 0 when the solution is a pair.
	/// </summary>
	private int answerValue1;
	private int answerValue2;
	private int answerValue3;
	private int totalAnswerValue;
	/// <summary>
	/// False when no pair or triple of cards matches the answer, in which case no solution cards
	/// are shown after a wrong answer.
	/// </summary>
	private bool isFoundAnswerValues;

	/// <summary>
	/// Recorded once in OnStart and used to return the plates to their resting places after each
	/// move.
	/// </summary>
	private Vector3 initialPlatePosition;
	private Vector3 initialLoadedObjectPlatePosition;

	///////////////////////////////////////////

	#region - Class - Dummy Data
	private ResponseQuestion_P108 dummyQuestion1 = new ResponseQuestion_P108();
	private ResponseQuestion_P108 dummyQuestion2 = new ResponseQuestion_P108();
	private ResponseQuestion_P108 dummyQuestion3 = new ResponseQuestion_P108();
	private ResponseQuestion_P108 dummyQuestion4 = new ResponseQuestion_P108();
	private ResponseQuestion_P108 dummyQuestion5 = new ResponseQuestion_P108();
	#endregion

	#region - Class - Abstract Variable
	/// <summary>
	/// Newtonsoft maps the JSON field names straight onto the nested response classes.
	/// </summary>
	protected override void DeserializeObjectFromJson (string jsonString) {
		questionData = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponse_P108> (jsonString);
	}

	protected override ResponseData GetQuestionResponseData () {
		return questionData.data;
	}

	/// <summary>
	/// The index comes from the base class; the same index is applied to whichever list
	/// useDummyData selects.
	/// </summary>
	protected ResponseQuestion_P108 GetCurrentQuestion () {
		if (!useDummyData) {
			return questionData.data.questions [GetCurrentQuestionIndex ()];
		} else {
			return dummyQuestionList [GetCurrentQuestionIndex ()];
		}
	}
	#endregion

	#region Optional Virtual Method for Additional Process

	/// <summary>
	/// Runs once: it caches the card components, records the plate positions and builds the
	/// tutorial question list before any question is set up.
	/// </summary>
	protected override void OnStart () {
		GetSoundManager ().PlayBackgroundMusic (backgroundMusicClip);
		isCorrect = false;
		ResetCurrentQuestionIndex ();
		currentQuestionId = GetCurrentQuestionIndex ();

		timerParent.SetActive (true);

		for (int i = 0; i < optionObjectArray.Length; i++) {
			// Loaded slots are paired with cards by index, so both arrays need the same length.
			optionScriptArray [i] = optionObjectArray [i].GetComponent<P02_OptionScript_107> ();
			loadedOptionScriptArray [i] = loadedOptionObjectArray [i].GetComponent<P02_OptionScript_107> ();
		}

		for (int i = 0; i < answerOptionObjectArray.Length; i++) {
			answerOptionScriptArray [i] = answerOptionObjectArray [i].GetComponent<P02_OptionScript_107> ();
		}

		// Positions are recorded before the loaded plate is moved to y 1500; recording them
		// afterwards would make every later ease-in tween return it to 1500.
		initialPlatePosition = plateObject.transform.localPosition;
		initialLoadedObjectPlatePosition = loadedObjectPlateParent.transform.localPosition;
		loadedObjectPlateParent.transform.localPosition = new Vector3 (0, 1500, 0);

		isGaming = false;
		timerAudioSourceObject.SetActive (false);

		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive (true);

		// Hides the tutorial overlays and the buttons, which also clears isGaming, so nothing can
		// be submitted before a question is ready.
		OffAllInteractiveTutorialObjects ();
		OnOffButtons (false);

		// Has to run before the tutorial's first InitializeQuestion, because GetCurrentQuestion
		// reads this list there.
		GenerateDummyQuestions ();

		Debug.Log ("on start() now");
	}

	protected override void SetUpGame () {
	}

	protected override void OnJsonDataDeserialized () {
	}

	protected override void OnGameStarted () {
		InitializeQuestion ();
	}

	protected override void OnGameEnded () {
	}
	
	/// <summary>
	/// Resets first so that stale values and picks are cleared before the new question appends its
	/// own; statuses other than TUTORIAL and GAME_STARTED only get the reset.
	/// </summary>
	protected override void InitializeQuestion () {
		Debug.Log ("initialize question for state" + GetCurrentGameStatus().ToString());
		ResetObjectsBeforeQuestion ();

		if (GetCurrentGameStatus() == GameStatus.TUTORIAL) {
			SetUpDummyQuestion ();
			StartCoroutine (RunAnimationOfInitializingTutorialQuestion ());
		} else if (GetCurrentGameStatus() == GameStatus.GAME_STARTED) {
			SetUpRealQuestion ();
			StartCoroutine (RunAnimationOfInitializingQuestion ());
		}
		Debug.Log ("finish initialize question");

	}

	protected override void ProceedToGameTutorial () {
		Debug.Log ("proceed to game tutorial () now");
		InitializeQuestion ();
	}

	protected override void ProceedToPlayingGame () {
		Debug.Log ("proceed to play in game () now");
		StartGame ();
	}

	/// <summary>
	/// Hiding the buttons first clears isGaming, which stops Update from calling submit again on
	/// every frame after the timer runs out.
	/// </summary>
	protected override void OnAnswerSubmitted () {
		OnOffButtons (false);
		isCorrect = false;

		// Builds the reported answer text and the sum together; picks 90 and 260 give "90, 260, "
		// and a total of 350.
		if (userAnswerList.Count != 0) {
			foreach (int item in userAnswerList) {
				userAnswerTotal += item;
				userAnswerString += item.ToString () + ", ";
			}
		}

		// An empty pick list leaves the total at 0, which is correct only for a question that
		// evaluates to 0.
		if (userAnswerTotal == questionAnswer) {
			isCorrect = true;
		}

		if (GetCurrentGameStatus() == GameStatus.GAME_STARTED) {
			RunSubmittingAnswer ();
		} else if (GetCurrentGameStatus() == GameStatus.TUTORIAL) {
			RunSubmittingAnswerForTutorial ();
		}
	}

	protected override void RunSubmittingAnswer () {
		StartCoroutine (RunAnimationOfSubmittingAnswer ());
	}

	protected override void RunSubmittingAnswerForTutorial () {
		StartCoroutine (RunAnimationOfSubmittingAnswerDuringTutorial ());
	}

	protected override void RunNextQuestionAnimation () {
		Debug.Log ("run next question animation");
		InitializeQuestion ();
	}

	/// <summary>
	/// Five fixed questions; text such as 550-220 is evaluated to 330 by SetUpQuestionDetail, and
	/// the first question's empty options 4 to 6 select a three-card layout.
	/// </summary>
	protected override void GenerateDummyQuestions () {
		dummyQuestionList = new List<ResponseQuestion_P108> ();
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

	#region - Class - Custom Method

	/// <summary>
	/// Per-frame countdown; the fill shrinks from 1 toward 0 as timerCount falls.
	/// </summary>
	private void Update () {
		if (isGaming && isGotTimer && isTimerCountdown) {
			timerCount -= Time.deltaTime;
			timerFillAmount = timerCount / timerPerQuestion;
			timerSpriteObject.GetComponent<UI2DSprite> ().fillAmount = timerFillAmount;

			// When time is up the current picks are submitted as they stand, so a partial or empty
			// answer is scored.
			if (timerCount < 0f) {
				OnClickSubmitButton ();
			}
		}
	}

    #region On Click Button
    public void OnClickContinueGameButton () {
		OffAllInteractiveTutorialObjects ();
		ProceedToPlayingGame ();
	}

	/// <summary>
	/// Acts only while the first tutorial step is showing: it switches to the second step, hides
	/// the tap catcher and turns the buttons on.
	/// </summary>
	public void OnClickTapAnywhereContainer () {
		if (tutorialStepObjectList [0].activeSelf) {
			tutorial2Label.text = GameSetting.GetLocalizedString (tutorialText1_NT);
			tutorialStepObjectList [0].SetActive (false);
			tutorialStepObjectList [1].SetActive (true);
			tapAnywhereContainer.SetActive (false);
			OnOffButtons (true);
		}
	}

	/// <summary>
	/// Also called from Update when time runs out; the isGaming check drops taps during animations.
	/// </summary>
	public void OnClickSubmitButton () {
		Debug.Log ("pressing submit button");
		if (!isGaming) {
			return;
		}
		OnAnswerSubmitted ();
	}

	public void OnClickResetButton () {
		Debug.Log ("pressing reset button");
		ResetQuestion ();
	}

	/// <summary>
	/// Card callback: records the value and shows it in the next loaded slot, with the sprite id
	/// selecting its look, then bounces the plate.
	/// </summary>
	public void OnClickOption (int in_optionValue, int in_spriteID) {
		userAnswerList.Add (in_optionValue);
		loadedOptionScriptArray [userChosenOptionCount].SetUpLoadedOption (in_optionValue, in_spriteID);
		userChosenOptionCount++;
		StartCoroutine (StartPlateBouncingAnimation ());
	}
	#endregion

	/// <summary>
	/// Sets the flag that GetCurrentQuestion reads before fetching, so tutorial questions come from
	/// the built-in list.
	/// </summary>
	private void SetUpDummyQuestion () {
		useDummyData = true;
		currentQuestionClass = GetCurrentQuestion ();
		SetUpQuestionDetail ();
	}

	/// <summary>
	/// Clears the same flag so scored questions are taken from the deserialized JSON.
	/// </summary>
	private void SetUpRealQuestion () {
		useDummyData = false;
		currentQuestionClass = GetCurrentQuestion ();
		SetUpQuestionDetail ();
	}

	/// <summary>
	/// Turns the current question into an evaluated answer, a sorted value list, placed cards and a
	/// precomputed solution.
	/// </summary>
	private void SetUpQuestionDetail () {
		Debug.Log ("question ID : " + currentQuestionClass.id + ", difficulty: " + currentQuestionClass.difficulty);
		Debug.Log ("option list: " + currentQuestionClass.answer_option_1 + ", " + currentQuestionClass.answer_option_2 + ", " + currentQuestionClass.answer_option_3 + ", " + currentQuestionClass.answer_option_4 + ", " + currentQuestionClass.answer_option_5 + ", " + currentQuestionClass.answer_option_6);

		questionLabelClass.text = currentQuestionClass.question;
		string tempString = currentQuestionClass.question;

		// Commas are stripped so that grouped numbers such as 1,200 evaluate as 1200.
		tempString = tempString.Replace (",", string.Empty);
		// The double result is truncated to int; 790+60 gives 850.
		questionAnswer = (int)Evaluate (tempString);

		Debug.Log ("questionAnswer: " + questionAnswer);

		// from answer option 1 - 3, option will always exist.
		optionValueList.Add (int.Parse (currentQuestionClass.answer_option_1));
		optionValueList.Add (int.Parse (currentQuestionClass.answer_option_2));
		optionValueList.Add (int.Parse (currentQuestionClass.answer_option_3));
		// answer option 4 will be set up if it contains string value.
		if (currentQuestionClass.answer_option_6 != string.Empty && currentQuestionClass.answer_option_5 != string.Empty && currentQuestionClass.answer_option_4 != string.Empty) {
			optionValueList.Add (int.Parse (currentQuestionClass.answer_option_4));
			optionValueList.Add (int.Parse (currentQuestionClass.answer_option_5));
			optionValueList.Add (int.Parse (currentQuestionClass.answer_option_6));
			totalOptionAmount = 6;
		} else if (currentQuestionClass.answer_option_6 == string.Empty && currentQuestionClass.answer_option_5 != string.Empty && currentQuestionClass.answer_option_4 != string.Empty) {
			optionValueList.Add (int.Parse (currentQuestionClass.answer_option_4));
			optionValueList.Add (int.Parse (currentQuestionClass.answer_option_5));
			totalOptionAmount = 5;
		} else if (currentQuestionClass.answer_option_6 == string.Empty && currentQuestionClass.answer_option_5 == string.Empty && currentQuestionClass.answer_option_4 != string.Empty) {
			optionValueList.Add (int.Parse (currentQuestionClass.answer_option_4));
			totalOptionAmount = 4;
		} else if (currentQuestionClass.answer_option_6 == string.Empty && currentQuestionClass.answer_option_5 == string.Empty && currentQuestionClass.answer_option_4 == string.Empty) {
			totalOptionAmount = 3;
		}

		// The permutation depends only on the count, so it can be drawn before sorting; the nth
		// smallest value then gets the nth random position.
		GenerateRandomPositionID (totalOptionAmount);
		// Ascending order lets the solution search skip triples once a pair already exceeds the
		// answer, given non-negative card values.
		optionValueList.Sort ((int a, int b) => a.CompareTo (b));
		for (int i = 0; i < totalOptionAmount; i++) {
			optionScriptArray [i].SetUpOption (optionValueList [i], randomOptionArrangement[i], totalOptionAmount, optionValueList);
		}
		StartCoroutine (RunCheckAnswerOptionCoroutine ());
	}

	/// <summary>
	/// Finds the first pair, or failing that the first triple in index order, whose values sum to
	/// questionAnswer, and loads it into the three solution cards.
	/// </summary>
	IEnumerator RunCheckAnswerOptionCoroutine () {
		int questionTotalValue = 0;
		answerValue1 = 0;
		answerValue2 = 0;
		answerValue3 = 0;
		totalAnswerValue = 0;
		isFoundAnswerValues = false;

		// Example with 350 and cards 10, 90, 260: 10+90 is below, and 10+90+260 gives 360; 10+260
		// gives 270 with no third card; then 90+260 matches as a pair.
		for (int i = 0; i < optionValueList.Count; i++) {
			for (int j = i + 1; j < optionValueList.Count; j++) {
				questionTotalValue = optionValueList [i] + optionValueList [j];
				if (questionTotalValue == questionAnswer) {
					answerValue1 = optionValueList [i];
					answerValue2 = optionValueList [j];
					isFoundAnswerValues = true;
					totalAnswerValue = 2;
				} else if (questionTotalValue < questionAnswer) {
					for (int k = j + 1; k < optionValueList.Count; k++) {
						questionTotalValue = optionValueList [i] + optionValueList [j] + optionValueList[k];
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
		// All three solution slots are set up, but after a wrong answer the submit coroutine shows
		// only the first totalAnswerValue of them.
		if (isFoundAnswerValues) {
			Debug.Log ("found answer options: " + totalAnswerValue + ", answers: " + answerValue1 +", " + answerValue2 + ", " + answerValue3);
			answerOptionScriptArray [0].SetUpAnswerOption (answerValue1, optionValueList);
			answerOptionScriptArray [1].SetUpAnswerOption (answerValue2, optionValueList);
			answerOptionScriptArray [2].SetUpAnswerOption (answerValue3, optionValueList);
		} else {
			Debug.Log ("fail to find answer options");
		}
		yield return new WaitForSeconds (0.1f);
	}

    /// <summary>
    /// Evaluates + - * / % arithmetic by handing the text to the XPath number() function on an
    /// empty document, so 550-220 returns 330.
    /// </summary>
    public static double Evaluate(string expression) {
        Debug.Log("expression: " + expression);
        var loDataTable = new System.Xml.XPath.XPathDocument(new System.IO.StringReader("<r/>"));
        var loNavigator = loDataTable.CreateNavigator();
        var lcExpression = expression;

        // Surround the + - * operator signs with spaces so that they stay
        // separate from the numbers as expected by XPath Evaluate
        lcExpression = new System.Text.RegularExpressions.Regex(@"([\+\-\*])").
                        Replace(lcExpression, " ${1} ");
        // XPath has no / or % operators, so they are rewritten as div and mod.
        lcExpression = lcExpression.
                        Replace("/", " div ").
                        Replace("%", " mod ");
        // number() returns a double, and it gives NaN for text it cannot read as a number.
        return (double)loNavigator.Evaluate("number(" + lcExpression + ")");
    }

    private void SetUpSpriteSize (UI2DSprite in_spriteClass, int in_width, int in_height) {
		in_spriteClass.width = in_width;
		in_spriteClass.height = in_height;
	}

	private void SetUpLabelSizeAndText (UILabel in_labelClass, int in_width, int in_height, string in_text) {
		in_labelClass.width = in_width;
		in_labelClass.height = in_height;
		in_labelClass.text = in_text;
	}

	/// <summary>
	/// Rejection sampling: random indices are drawn and duplicates discarded until every position 0
	/// to in_totalOption-1 has been used once.
	/// </summary>
	private void GenerateRandomPositionID (int in_totalOption) {
		Debug.Log ("Reset options arrangement!!");
		bool isFoundDuplicate = false;
		int numberOfChoosenOption = 0;
		int randumNoTemp = 0;
		randomOptionArrangement = new int[in_totalOption];
		for (int i = 0; i < in_totalOption; i++) {
			// Filled with -1 so that an unfilled slot never matches a drawn index, which always
			// lies in 0 to in_totalOption-1.
			randomOptionArrangement [i] = -1;
		}
		// Example with 3: draws 2, 2, 0, 1 give [2, 0, 1], with the second 2 rejected.
		do {
			isFoundDuplicate = false;
			randumNoTemp = Random.Range (0, in_totalOption);
			for (int j = 0; j < in_totalOption; j++) {
				if (randomOptionArrangement [j] == randumNoTemp) {
					isFoundDuplicate = true;
					break;
				}
			}
			if (!isFoundDuplicate) {
				randomOptionArrangement [numberOfChoosenOption] = randumNoTemp;
				numberOfChoosenOption++;
			}
		} while (numberOfChoosenOption < in_totalOption);
	}

	private void PutOptionOnScreen () {
		for (int i = 0; i < totalOptionAmount; i++) {
			optionScriptArray [i].PutOptionOnScreen ();
		}
	}

	/// <summary>
	/// Full reset between questions; unlike ResetQuestion it also clears the value list, refills
	/// the timer and covers the screen again.
	/// </summary>
	private void ResetObjectsBeforeQuestion () {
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

		// to set default position for loaded plate object.
		loadedObjectPlateParent.transform.localPosition = new Vector3 (0, 1500, 0);
		plateObject.SetActive (true);
		plateObject.transform.localPosition = initialPlatePosition;

		timerCount = timerPerQuestion;
		timerSpriteObject.GetComponent<UI2DSprite> ().fillAmount = 1f;

		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive (true);
	}

	/// <summary>
	/// Undoes only the player's picks within the same question: the loaded slots are emptied and
	/// the cards returned, while the timer and values are kept.
	/// </summary>
	private void ResetQuestion () {
		userAnswerList.Clear ();
		userChosenOptionCount = 0;
		userAnswerTotal = 0;
		for (int i = 0; i < optionScriptArray.Length; i++) {
			loadedOptionScriptArray [i].ResetOptionObject ();
		}
		PutOptionOnScreen ();
	}

	/// <summary>
	/// Same as ResetQuestion, then turns the buttons back on, since the tutorial submit had turned
	/// them off.
	/// </summary>
	private void ResetQuestionForTutorial () {
		userAnswerList.Clear ();
		userChosenOptionCount = 0;
		userAnswerTotal = 0;
		for (int i = 0; i < optionScriptArray.Length; i++) {
			loadedOptionScriptArray [i].ResetOptionObject ();
		}
		PutOptionOnScreen ();
		OnOffButtons (true);
	}

	private void OffAllInteractiveTutorialObjects () {
		tutorialMainParent.SetActive (false);
		tapAnywhereContainer.SetActive (false);
		foreach (GameObject item in tutorialStepObjectList) {
			item.SetActive (false);
		}
		foreach (GameObject item in highlightObjectList) {
			item.SetActive (false);
		}
	}

	/// <summary>
	/// Buttons scale in or out over 0.1 seconds; isGaming follows their state, so hiding them also
	/// blocks submit and freezes the timer.
	/// </summary>
	private void OnOffButtons (bool in_isOn) {
		if (in_isOn) {
			TweenScale.Begin (submitButtonObject, 0.1f, Vector3.one);
			// The tutorial shows only the submit button.
			if (GetCurrentGameStatus() != GameStatus.TUTORIAL) {
				TweenScale.Begin (resetButtonObject, 0.1f, Vector3.one);
			}
		} else {
			TweenScale.Begin (submitButtonObject, 0.1f, Vector3.zero);
			TweenScale.Begin (resetButtonObject, 0.1f, Vector3.zero);
		}
		isGaming = in_isOn;
	}
	#endregion

	#region - Class - IEnumerator
	/// <summary>
	/// Shrinks the cover away, drops in the plate, deals the cards, then shows the highlights and
	/// the first tutorial step; no timer runs here.
	/// </summary>
	IEnumerator RunAnimationOfInitializingTutorialQuestion () {
		Debug.Log ("run animation of initializing tutorial question");
		TweenScale.Begin (blackCoverSpriteObject, 0.3f, new Vector3 (0f, 0f, 0f));
		yield return new WaitForSeconds (0.5f);
		blackCoverSpriteObject.SetActive (false);

		// StartPlateEaseInAnimation itself turns the buttons on 0.5 seconds after it starts, which
		// is before this coroutine's own OnOffButtons call.
		StartCoroutine (StartPlateEaseInAnimation ());
		yield return new WaitForSeconds (0.6f);

		PutOptionOnScreen ();
		yield return new WaitForSeconds (0.5f);
		// to turn on highlight objects
		foreach (GameObject item in highlightObjectList) {
			item.SetActive (true);
		}
		tutorialMainParent.SetActive (true);
		tutorialStepObjectList [0].SetActive (true);
		tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1_WT);
		yield return new WaitForSeconds (0.3f);
		OnOffButtons (true);
	}

	/// <summary>
	/// A correct sum advances the tutorial to its second step; a wrong one shows feedback, then
	/// resets the picks and restores the instruction text one second apart.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial () {
		Debug.Log ("run animation of submitting answer during tutorial");

		for (int i = 0; i < optionScriptArray.Length; i++) {
			optionScriptArray [i].ResetOptionObject ();
		}

		// The loaded plate is lifted away before the win sound plays.
		if (isCorrect) {
			StartCoroutine (StartPlateEaseOutAnimation ());
			yield return new WaitForSeconds (1f);
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
			yield return new WaitForSeconds (0.1f);

            tutorialStepObjectList [0].SetActive (false);
			tutorialStepObjectList [1].SetActive (true);
        } else {
			GetSoundManager ().PlaySoundEffect (losingSoundClip, 1f);
			tutorial1Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
			yield return new WaitForSeconds (1f);

			ResetQuestionForTutorial ();
			yield return new WaitForSeconds (1f);
			tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1_NT);
		}
	}

	/// <summary>
	/// Same opening sequence as the tutorial, except that the countdown and its audio start once
	/// the buttons are shown.
	/// </summary>
	IEnumerator RunAnimationOfInitializingQuestion () {
		Debug.Log ("run animation of initializing question");
		TweenScale.Begin (blackCoverSpriteObject, 0.3f, new Vector3 (0, 0, 0));
		yield return new WaitForSeconds (0.5f);
		blackCoverSpriteObject.SetActive (false);

		StartCoroutine (StartPlateEaseInAnimation ());
		yield return new WaitForSeconds (0.6f);

		PutOptionOnScreen ();
		yield return new WaitForSeconds (0.5f);
		OnOffButtons (true);
		// Countdown begins only after the cards are on screen, so the intro animation does not use
		// up answer time.
		isTimerCountdown = true;
		timerAudioSourceObject.SetActive (true);
	}

	/// <summary>
	/// Stops the timer, plays the correct or wrong sequence, records the answer and score, then
	/// ends the game or moves to the next question.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswer () {
		Debug.Log ("run animation of submitting answer");
		for (int i = 0; i < optionScriptArray.Length; i++) {
			optionScriptArray [i].ResetOptionObject ();
		}
		JsonAnswer userAnswer = new GameManager_ZapZapMath.JsonAnswer ();
		// Stopped at once so the clock cannot run during the result animation.
		isTimerCountdown = false;
		timerAudioSourceObject.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		if (isCorrect) {
			StartCoroutine (StartPlateEaseOutAnimation ());
			yield return new WaitForSeconds (1f);
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
			ShowCorrect ();
			yield return new WaitForSeconds (1.5f);
			IncreaseUserCorrectCount ();
			userAnswer.correct = "1";
			UpdateCurrentQuestionInProgressBar (true, string.Empty, string.Empty);
		} else {
			// Shows the solution cards before the plate falls, but only when a solution was found.
			if (isFoundAnswerValues) {
				for (int i = 0; i < totalAnswerValue; i++) {
					answerOptionScriptArray [i].OnOffAnswerOption (true);
				}
				yield return new WaitForSeconds (1f);
			}
			StartCoroutine (StartPlateFallDownAnimation ());
			yield return new WaitForSeconds (1f);
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
			ShowWrong ();
			yield return new WaitForSeconds (2f);
			userAnswer.correct = "0";
			UpdateCurrentQuestionInProgressBar (false, string.Empty, string.Empty);
		}
		yield return new WaitForSeconds (1f);
		plateObject.SetActive (false);

		blackCoverSpriteObject.SetActive (true);
		TweenScale.Begin (blackCoverSpriteObject, 0.5f, new Vector3 (1f, 1f, 1f));
		
		// The recorded answer is the comma list of picks built in OnAnswerSubmitted, not the sum.
		userAnswer.question_id = currentQuestionClass.id;
		userAnswer.answer = userAnswerString;
		AddUserAnswerIntoList (userAnswer);

		// Score is 1000 per correct answer, so three correct answers give 3000.
		SetUserScore ((GetUserCorrectCount () * 1000).ToString ());

		yield return new WaitForSeconds (1f);
		// In accuracy mode one wrong answer clears the correct count and ends the game. Other
		// modes move on to the next question.
		if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
			ResetUserCorrectCount ();
			EndGame ();
		} else {
			NextQuestion ();
		}
    }

	/// <summary>
	/// Short bounce on each pick: the plate moves to y -10 and back to its resting place, 0.1
	/// seconds each way.
	/// </summary>
	IEnumerator StartPlateBouncingAnimation () {
		TweenPosition.Begin (plateObject, 0.1f, new Vector3 (0f, -10f, 0f));
		yield return new WaitForSeconds (0.1f);
		TweenPosition.Begin (plateObject, 0.1f, initialPlatePosition);
	}

	/// <summary>
	/// Brings the loaded plate down from y 1500 with a bounce, plays the hook sound and then
	/// enables the buttons.
	/// </summary>
	IEnumerator StartPlateEaseInAnimation () {
		sfxAudioSource.PlayOneShot (hookInAudio);
		TweenPosition.Begin (loadedObjectPlateParent, 0.5f, initialLoadedObjectPlatePosition).method = UITweener.Method.BounceIn;
		yield return new WaitForSeconds (0.5f);
		OnOffButtons (true);
	}

	/// <summary>
	/// Lifts the loaded plate back to y 1500, which is where ResetObjectsBeforeQuestion expects it
	/// to be.
	/// </summary>
	IEnumerator StartPlateEaseOutAnimation () {
		sfxAudioSource.PlayOneShot (hookInAudio);
		TweenPosition.Begin (loadedObjectPlateParent, 0.5f, new Vector3(0, 1500, 0)).method = UITweener.Method.BounceOut;
		yield return new WaitForSeconds (0.5f);
	}

	/// <summary>
	/// Drops the plate to y -100 over 0.3 seconds, with the fall sound starting 0.1 seconds in.
	/// </summary>
	IEnumerator StartPlateFallDownAnimation () {
		TweenPosition.Begin (plateObject, 0.3f, new Vector3(0, -100f, 0)).method = UITweener.Method.BounceIn;
		yield return new WaitForSeconds (0.1f);
		sfxAudioSource.PlayOneShot (plateFallDownAudio);
	}

	IEnumerator RunAnimationOfShowingNextQuestion () {
		yield return null;
	}
	#endregion

	public void GoToNextTutorialStep () {
		Debug.Log ("go to next tutorial step");
	}
}
