/*
 * Runs one counting round in which the player taps number cards so that their values add up to the
 * passenger count shown at the top, then submits. Questions come either from JSON that Newtonsoft
 * deserializes into the nested response classes, or from five built-in tutorial questions.
 * InitializeQuestion clears the board, loads the current question and starts a coroutine that
 * reveals the cover, flies a ship in and deals the cards. A card tap (ClickedCard) fills the next
 * passenger seat, and a submit (a button, or the timer running out in Update) sums the picked
 * cards and compares the total with the question. In the real game that coroutine records the
 * answer, updates the score and moves on to NextQuestion or EndGame; in the tutorial it only gives
 * feedback.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using UnityEngine;
using UnityEngine.UI;

public class P02_GameManager_157 : GameManager_ZapZapMath
{
	public class JsonResponse_P157 : JsonResponse
	{
		/// <summary>
		/// Filled by Newtonsoft from the response's data object, matched by property name.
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
		/// Card values as strings. Options 1 to 3 are always parsed with int.Parse; options 4 to 6
		/// are used only when they are not string.Empty.
		/// </summary>
		public string answer_option_1 { get; set; }
		public string answer_option_2 { get; set; }
		public string answer_option_3 { get; set; }
		public string answer_option_4 { get; set; }
		public string answer_option_5 { get; set; }
		public string answer_option_6 { get; set; }

		public int fixed_num { get; set; }
	}

	private JsonResponse_P157 questionData;

	/// <summary>
	/// The question now on screen. SetUpDummyQuestion and SetUpRealQuestion replace it, and
	/// submission compares against its question string and records its id.
	/// </summary>
	ResponseQuestion_P157 currentQuestionClass = new ResponseQuestion_P157();

	/// <summary>
	/// Holds the five tutorial questions built in GenerateDummyQuestions; GetCurrentQuestion reads
	/// it when useDummyData is set.
	/// </summary>
	List<ResponseQuestion_P157> dummyQuestionList;

	/// <summary>
	/// Tutorial panels by index: 0 is the instruction, 1 is the submit prompt and 2 is shown after
	/// a correct tutorial answer, so the list needs at least three entries.
	/// </summary>
	public List<GameObject> tutorialStepObjectList = new List<GameObject>();
	int tutorialIndex = 0;

	public GameObject tutorialMainParent;
	public GameObject tapAnywhereContainer;
	public UILabel tutorial1Label;
	public UILabel tutorial2Label;

	private string tutorialText1 = "Using the cards below, make the correct number of passengers that you see at the top and tap Fly.";
	private string tutorialText2 = "Tap 'Fly' to submit your answer.";
	private string tutorialWrongFeedbackString = "That's not right. Try again.";

	public List<GameObject> tutorialHighlightList = new List<GameObject>();

	/// <summary>
	/// True once a tutorial question has been set up; ClickedCard uses it to advance the tutorial
	/// on the first card tap.
	/// </summary>
	public bool isInteractiveTutorial = false;

	public bool isCorrect = false;
	public int currentQuestionId = 0;
	/// <summary>
	/// Guards the tutorial so the step 0 to step 1 switch in ClickedCard happens only once per
	/// tutorial question.
	/// </summary>
	public bool isTutorialAnswered = false;
	/// <summary>
	/// Card values joined as "a, b, " in tap order, or "0" when nothing was picked; sent as the
	/// recorded answer.
	/// </summary>
	public string userAnswerString;

	ResponseQuestion_P157 dummyQuestion1 = new ResponseQuestion_P157();
	ResponseQuestion_P157 dummyQuestion2 = new ResponseQuestion_P157();
	ResponseQuestion_P157 dummyQuestion3 = new ResponseQuestion_P157();
	ResponseQuestion_P157 dummyQuestion4 = new ResponseQuestion_P157();
	ResponseQuestion_P157 dummyQuestion5 = new ResponseQuestion_P157();

	public GameObject resetButtonObject;
	public GameObject submitButtonObject;
	public GameObject questionLabelObject;
	public GameObject blackCoverSpriteObject;

	public bool isGotTimer = false;
	public GameObject timerParent;
	public GameObject timerSpriteObject;
	/// <summary>
	/// Seconds allowed per question; questionTimer restarts from this value before each question
	/// and the timer fill is questionTimer divided by it.
	/// </summary>
	public float gameTimer = 0f;
	float questionTimer = 0f;
	float timerAmount = 1f;
	/// <summary>
	/// Set only once the cards are dealt in RunAnimationOfInitializingQuestion, and cleared on
	/// submit or reset, so time runs only while the player can act.
	/// </summary>
	bool isCountingTime = false;
	public bool isQuestioning = false;

	/// <summary>
	/// Indexed by card value minus one, so card values from 1 to 20 fit the 20 sprites;
	/// passangerSpriteArray uses the same mapping.
	/// </summary>
	public Sprite[] cardSpriteArray = new Sprite[20];
	public Sprite[] passangerSpriteArray = new Sprite[20];
	/// <summary>
	/// Pool of six reusable card objects; the first totalCardAmount of them are in play for the
	/// current question.
	/// </summary>
	public GameObject[] cardObjectArray = new GameObject[6];

	public int currentShipID = 0;
	public GameObject[] spaceShipObjectArray = new GameObject[6];
	public GameObject[] shipFlameObjectArray = new GameObject[6];

	public GameObject[] passangerObjectArray = new GameObject[6];
	public int totalCardAmount = 0;
	public GameObject card2Parent;
	public GameObject card3Parent;
	public GameObject card4Parent;
	public GameObject card5Parent;
	public GameObject card6Parent;

	/// <summary>
	/// Parsed option values; entry i is the value of cardObjectArray[i].
	/// </summary>
	public int[] optionValue = new int[6];

	/// <summary>
	/// Random permutation of screen slots, rebuilt at the size of the current card count by
	/// SetCardSizeAndParent.
	/// </summary>
	public int[] randomCardArrangement = new int[6];

	public GameObject card2SizeObject;
	public GameObject card3SizeObject;
	public GameObject card4SizeObject;
	public GameObject card5SizeObject;
	public GameObject card6SizeObject;

	public GameObject[] card2PositionArray = new GameObject[2];
	public GameObject[] card3PositionArray = new GameObject[3];
	public GameObject[] card4PositionArray = new GameObject[4];
	public GameObject[] card5PositionArray = new GameObject[5];
	public GameObject[] card6PositionArray = new GameObject[6];

	/// <summary>
	/// Card objects in the order they were tapped. Its Count is also the index of the next
	/// passenger seat to fill.
	/// </summary>
	public List<GameObject> userAnswerList = new List<GameObject>();
	public int answerTotalAmount = 0;

	public GameObject cardInitialPoint;
	public GameObject spaceShipInitialPoint;
	public GameObject spaceShipEndPoint;

	public AudioClip planeInAudio;
	public AudioClip planeOutAudio;
	public AudioClip yayAudio;
	public AudioClip booAudio;

	public AudioSource sfxAudioSource;
	public AudioSource timerAudioSource;
	/// <summary>
	/// Newtonsoft maps JSON keys to the JsonResponse_P157 property names, so the key names must
	/// match answer_option_1 and the others.
	/// </summary>
	protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P157>(jsonString);
	}

	protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
	{
		return questionData.data;
	}

	/// <summary>
	/// useDummyData must be set before this call, which SetUpDummyQuestion and SetUpRealQuestion
	/// do; both lists are indexed by the base class's current question index.
	/// </summary>
	protected ResponseQuestion_P157 GetCurrentQuestion()
	{
		if (!useDummyData)
			return questionData.data.questions[GetCurrentQuestionIndex()];
		else
			return dummyQuestionList[GetCurrentQuestionIndex()];
	}

	/// <summary>
	/// GenerateDummyQuestions has to run here, before any tutorial question is read from
	/// dummyQuestionList. The cover starts at full scale and the buttons and tutorial objects start
	/// hidden, so nothing can be tapped until a question is dealt.
	/// </summary>
	protected override void OnStart()
	{
		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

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

		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive(true);

		GenerateDummyQuestions();

		OffAllInteractiveTutorialObjects();
		OnOffButtons(false);

		Debug.Log("on start() now");
	}
	protected override void SetUpGame()
	{
	}

	protected override void OnJsonDataDeserialized()
	{
	}

	/// <summary>
	/// The game is started here only when showHintButton is set; otherwise this override adds
	/// nothing to the base behaviour.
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

	protected override void OnGameEnded()
	{
	}

	/// <summary>
	/// The board is cleared before either path so that cards, passengers, ships and the timer from
	/// the previous question never carry over. The state decides the question source: TUTORIAL uses
	/// the dummy list, GAME_STARTED uses the server data.
	/// </summary>
	protected override void InitializeQuestion()
	{
		Debug.Log("initialize question for state" + GetCurrentGameStatus());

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
	/// Acts only while tutorial step 0 is visible. It moves to the submit prompt and turns on the
	/// buttons; ClickedCard does the same when the player taps a card first.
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
	/// Hides every tutorial object before starting the real game, so tutorial panels do not stay
	/// over the first real question.
	/// </summary>
	public void OnClickContinueGameButton()
	{
		OffAllInteractiveTutorialObjects();
		ProceedToPlayingGame();
	}

	public void OnClickSubmitButton()
	{
		Debug.Log("pressing submit button");

		OnAnswerSubmitted();
	}

	/// <summary>
	/// Returns the picked cards to the hand without reshuffling them or reloading the question.
	/// </summary>
	public void OnClickResetButton()
	{
		Debug.Log("pressing reset button");

		ResetQuestion();
	}

	/// <summary>
	/// The passenger seat is chosen by userAnswerList.Count before the card is added. For example,
	/// with two cards already picked, a card of value 4 fills seat 2 with passangerSpriteArray[3].
	/// The card is then hidden, so the same card cannot be picked twice.
	/// </summary>
	public void ClickedCard(int in_cardValue, GameObject in_cardObject)
	{
		Debug.Log("clicking card : " + in_cardObject.GetComponent<P02_NumberCardScript>().cardIntValue + ", answerListCount : " + userAnswerList.Count);

		Quaternion newRotation = Quaternion.Euler(0, 0, 0);
		passangerObjectArray[userAnswerList.Count].transform.localRotation = newRotation;

		passangerObjectArray[userAnswerList.Count].GetComponent<UI2DSprite>().sprite2D = passangerSpriteArray[in_cardValue - 1];
		passangerObjectArray[userAnswerList.Count].GetComponent<UI2DSprite>().MakePixelPerfect();
		passangerObjectArray[userAnswerList.Count].SetActive(true);

		userAnswerList.Add(in_cardObject);
		in_cardObject.SetActive(false);

		// On the first card tap in the tutorial, the tutorial skips straight to the submit prompt
		// and shows the Fly button.
		if (isInteractiveTutorial && !isTutorialAnswered)
		{
			isTutorialAnswered = true;

			tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);

			tutorialStepObjectList[0].SetActive(false);
			tutorialStepObjectList[1].SetActive(true);

			OnOffButtons(true);
		}
	}

	void SetUpDummyQuestion()
	{
		useDummyData = true;
		currentQuestionClass = GetCurrentQuestion();
		SetUpQuestionDetail();
	}

	void SetUpRealQuestion()
	{
		useDummyData = false;
		currentQuestionClass = GetCurrentQuestion();
		SetUpQuestionDetail();
	}

	/// <summary>
	/// The answer is correct only when the sum of the picked card values, written as a string,
	/// equals the question string. Example with the first dummy question "7": picking 1 and 6 gives
	/// 7, userAnswerString "1, 6, ", and the answer is correct. Picking 1, 6 and 2 gives 9 and is
	/// wrong. With no cards picked the answer is wrong and recorded as "0". Stopping the timer
	/// first means the time-out in Update submits only once.
	/// </summary>
	protected override void OnAnswerSubmitted()
	{
		if (isGotTimer)
		{
			isCountingTime = false;
			timerAudioSource.Stop();
		}

		OnOffButtons(false);

		isCorrect = true;
		answerTotalAmount = 0;

		if (userAnswerList.Count == 0)
		{
			userAnswerString = "0";
			isCorrect = false;
		}
		else
		{
			userAnswerString = string.Empty;
			foreach (var answerCard in userAnswerList)
			{
				userAnswerString = userAnswerString + answerCard.GetComponent<P02_NumberCardScript>().cardIntValue + ", ";
				answerTotalAmount += answerCard.GetComponent<P02_NumberCardScript>().cardIntValue;
			}

			Debug.Log("answerTotalAmount: " + answerTotalAmount);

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

		// The same check serves both modes; only the feedback coroutine differs, and only the
		// GAME_STARTED path records answers and score.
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
		base.StartCoroutine(RunAnimationOfSubmittingAnswer());
	}

	protected override void RunSubmittingAnswerForTutorial()
	{
		base.StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
	}

	protected override void RunNextQuestionAnimation()
	{
		Debug.Log("run next question animation");

		InitializeQuestion();
	}

	/// <summary>
	/// Builds the five tutorial questions with fixed values and fills the same five field instances
	/// each time. The number of non-empty options sets the card count: for example, question 3 has
	/// options 1, 1, 1, 2, 4 and an empty sixth option, so it deals five cards.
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

	/// <summary>
	/// The waits give the cover tween (0.5 s) and the ship entry time to finish before the cards
	/// are dealt and the tutorial prompt and highlights appear.
	/// </summary>
	IEnumerator RunAnimationOfInitializingTutorialQuestion()
	{
		Debug.Log("run animation of initializing tutorial question");

		yield return new WaitForSeconds(0.2f);

		TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(0f, 0f, 0f));

		yield return new WaitForSeconds(1f);

		// Random.Range with int arguments excludes the upper bound, so this picks ship 0 to 5,
		// matching the six-entry ship and flame arrays.
		currentShipID = Random.Range(0, 6);
		base.StartCoroutine(StartSpaceShipIn());

		yield return new WaitForSeconds(1f);

		PutCardsOnScreen();

		tutorialMainParent.SetActive(true);
		tutorialStepObjectList[0].SetActive(true);
		tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
		foreach (var highlight in tutorialHighlightList)
		{
			highlight.SetActive(true);
		}
	}

	/// <summary>
	/// A correct answer flies the ship out and shows tutorial step 2. A wrong answer shows the
	/// retry text, returns the cards after one second and restores the prompt one second later.
	/// Nothing is recorded or scored here.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
	{
		Debug.Log("run animation of submitting answer during tutorial");

		if (isCorrect)
		{
			base.StartCoroutine(StartSpaceShipOut());

			sfxAudioSource.PlayOneShot(yayAudio);

			yield return new WaitForSeconds(1f);

			tutorialStepObjectList[1].SetActive(false);
			tutorialStepObjectList[2].SetActive(true);

			GetSoundManager().PlaySoundEffect(winningSoundClip);

			yield return new WaitForSeconds(0.1f);
		}
		else
		{
			tutorial2Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);

			GetSoundManager().PlaySoundEffect(losingSoundClip);

			yield return new WaitForSeconds(1f);

			ResetQuestionForTutorial();

			yield return new WaitForSeconds(1f);

			tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
		}
	}

	/// <summary>
	/// Same reveal sequence as the tutorial. The buttons and the timer start only after
	/// PutCardsOnScreen, so the countdown does not include the entry animation.
	/// </summary>
	IEnumerator RunAnimationOfInitializingQuestion()
	{
		Debug.Log("run animation of initializing question");

		yield return new WaitForSeconds(0.2f);

		TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(0f, 0f, 0f));

		yield return new WaitForSeconds(1f);

		currentShipID = Random.Range(0, 6);
		base.StartCoroutine(StartSpaceShipIn());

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
	/// The board is cleared at once so no further taps count while feedback plays. A correct answer
	/// flies the ship out and adds to the correct count, while a wrong one plays the losing sounds.
	/// Both paths cover the screen again, record the answer with its question id, and set the score
	/// to correct count times 1000 (for example, 3 correct gives "3000").
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswer()
	{
		Debug.Log("run animation of submitting answer: " + userAnswerString);

		JsonAnswer userAnswer = new JsonAnswer();

		OnOffButtons(false);
		ResetAllPassenger();
		ResetAllCard();

		yield return new WaitForSeconds(0.3f);

		if (isCorrect)
		{
			base.StartCoroutine(StartSpaceShipOut());

			yield return new WaitForSeconds(0.8f);

			sfxAudioSource.PlayOneShot(yayAudio);

			yield return new WaitForSeconds(1f);

			GetSoundManager().PlaySoundEffect(winningSoundClip);

			ShowCorrect();

			yield return new WaitForSeconds(1.5f);

			UpdateCurrentQuestionInProgressBar(true);

			IncreaseUserCorrectCount();

			userAnswer.correct = "1";
		}
		else
		{
			sfxAudioSource.PlayOneShot(booAudio);

			yield return new WaitForSeconds(1f);

			GetSoundManager().PlaySoundEffect(losingSoundClip);

			ShowWrong();

			yield return new WaitForSeconds(1.5f);

			UpdateCurrentQuestionInProgressBar(false);

			userAnswer.correct = "0";
		}

		yield return new WaitForSeconds(0.5f);

		// The cover is grown back to full size here; the next InitializeQuestion starts from that
		// full size and shrinks it again to reveal the new question.
		blackCoverSpriteObject.SetActive(true);
		TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1f, 1f, 1f));

		userAnswer.question_id = currentQuestionClass.id;
		userAnswer.answer = userAnswerString;
		AddUserAnswerIntoList(userAnswer);

		SetUserScore((GetUserCorrectCount() * 1000).ToString());

		yield return new WaitForSeconds(1f);

		// In accuracy mode, one wrong answer ends the game. In other modes, play moves on to the
		// next question either way.
		if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
		{
			ResetUserCorrectCount();
			EndGame();
		}
		else
		{
			NextQuestion();
		}
	}

	IEnumerator RunAnimationOfShowingNextQuestion()
	{
		yield return null;
	}

	public static double Evaluate(string expression)
	{
		Debug.Log("expression: " + expression);
		var loDataTable = new XPathDocument(new System.IO.StringReader("<r/>"));
		var loNavigator = loDataTable.CreateNavigator();
		string lsExpression = expression;
		lsExpression = new System.Text.RegularExpressions.Regex(@"([\+\-\*])").Replace(lsExpression, " ${1} ");
		lsExpression = lsExpression.Replace("/", " div ").Replace("%", " mod ");
		return (double)loNavigator.Evaluate("number(" + lsExpression + ")");
	}

	/// <summary>
	/// The card count comes from which of options 4 to 6 equal string.Empty. For example, the
	/// second dummy question has option 4 set and options 5 and 6 empty, so it deals four cards.
	/// Only the passengers for the cards in play are hidden here; ResetObjectsBeforeQuestion has
	/// already hidden all of them.
	/// </summary>
	void SetUpQuestionDetail()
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

		for (int i = 0; i < totalCardAmount; i++)
		{
			passangerObjectArray[i].SetActive(false);
		}
	}

	/// <summary>
	/// Shows the target as a localized word for "0" through "20". Any other string is only logged,
	/// and the label keeps its previous text.
	/// </summary>
	void SetQuestionLabel(string in_number)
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
	/// Each case parses the first in_totalCard options into optionValue and passes the layout
	/// objects for that count. int.Parse throws if an option is not a whole number.
	/// </summary>
	void SetAllCardsObject(int in_totalCard)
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
	/// Shuffles by rejection: it draws slots from 0 to n-1 and keeps only those not yet used, until
	/// all n are placed. The -1 fill matters because a 0 default would make slot 0 look already
	/// taken. Example with n = 3: the draws 2, 2, 0, 1 give [2, 0, 1], so card 0 moves to slot 2,
	/// card 1 to slot 0 and card 2 to slot 1.
	/// </summary>
	void SetCardSizeAndParent(int in_totalCard, GameObject in_cardExampleSize, GameObject in_cardParent, GameObject[] in_targetPosition)
	{
		Debug.Log("Reset card arrangement!!");
		bool checkSameValue = false;
		int assignedNumber = 0;
		int randomValue = 0;

		randomCardArrangement = new int[in_totalCard];

		for (int j = 0; j < in_totalCard; j++)
		{
			randomCardArrangement[j] = -1;
		}

		do
		{
			checkSameValue = false;
			randomValue = UnityEngine.Random.Range(0, in_totalCard);

			for (int k = 0; k < in_totalCard; k++)
			{
				if (randomCardArrangement[k] == randomValue)
				{
					checkSameValue = true;
					break;
				}
			}

			if (!checkSameValue)
			{
				randomCardArrangement[assignedNumber] = randomValue;
				assignedNumber++;
			}
		} while (assignedNumber < in_totalCard);

		// Each card takes its size from the layout's example sprite, its face from
		// cardSpriteArray[value - 1], and its destination from the shuffled slot. The card
		// script's ActivateCardToScreen later moves it to that destination.
		for (int i = 0; i < in_totalCard; i++)
		{
			cardObjectArray[i].SetActive(true);
			cardObjectArray[i].transform.parent = in_cardParent.transform;

			cardObjectArray[i].GetComponent<UI2DSprite>().width = in_cardExampleSize.GetComponent<UI2DSprite>().width;
			cardObjectArray[i].GetComponent<UI2DSprite>().height = in_cardExampleSize.GetComponent<UI2DSprite>().height;

			cardObjectArray[i].GetComponent<UI2DSprite>().sprite2D = cardSpriteArray[optionValue[i] - 1];

			cardObjectArray[i].GetComponent<P02_NumberCardScript>().SetCardValueByInt(optionValue[i]);

			cardObjectArray[i].GetComponent<P02_NumberCardScript>().targetPosition = in_targetPosition[randomCardArrangement[i]];
		}
	}

	/// <summary>
	/// Covers all six pooled cards, not only those in play, and turns off their colliders so hidden
	/// or moving cards cannot be tapped.
	/// </summary>
	void ResetAllCard()
	{
		Debug.Log("reset all card");

		for (int i = 0; i < cardObjectArray.Length; i++)
		{
			cardObjectArray[i].GetComponent<P02_NumberCardScript>().OffTweenPosition();
			cardObjectArray[i].GetComponent<P02_NumberCardScript>().ResetCardPositionAndParent();
			cardObjectArray[i].GetComponent<BoxCollider2D>().enabled = false;
			cardObjectArray[i].SetActive(false);
		}
	}

	void ResetAllPassenger()
	{
		for (int i = 0; i < passangerObjectArray.Length; i++)
		{
			passangerObjectArray[i].SetActive(false);
		}
	}

	/// <summary>
	/// Used by the reset paths: the cards in play come back at their dealt positions with normal
	/// colour and full scale, and the layout is not shuffled again.
	/// </summary>
	void ResetCardWithoutResetPosition()
	{
		for (int i = 0; i < totalCardAmount; i++)
		{
			cardObjectArray[i].SetActive(true);
			cardObjectArray[i].GetComponent<UI2DSprite>().color = Color.white;
			TweenScale.Begin(cardObjectArray[i], 0.1f, Vector3.one);
		}
	}

	void PutCardsOnScreen()
	{
		Debug.Log("put cards on screen");
		for (int i = 0; i < totalCardAmount; i++)
		{
			cardObjectArray[i].GetComponent<P02_NumberCardScript>().ActivateCardToScreen();
		}
	}

	void OffAllShip()
	{
		foreach (var ship in spaceShipObjectArray)
		{
			ship.transform.localPosition = spaceShipInitialPoint.transform.localPosition;
			ship.SetActive(false);
		}
	}

	/// <summary>
	/// Restarts the timer at the full gameTimer with a full fill, and puts the cover back at full
	/// scale so the next reveal tween starts from a covered screen.
	/// </summary>
	void ResetObjectsBeforeQuestion()
	{
		userAnswerString = string.Empty;
		userAnswerList.Clear();

		ResetAllPassenger();
		ResetAllCard();
		OffAllShip();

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

	void ResetQuestion()
	{
		userAnswerString = string.Empty;
		userAnswerList.Clear();

		ResetAllPassenger();
		ResetCardWithoutResetPosition();
	}

	/// <summary>
	/// Same as ResetQuestion, and it also turns the tutorial's submit button back on after a wrong
	/// tutorial answer.
	/// </summary>
	void ResetQuestionForTutorial()
	{
		userAnswerString = string.Empty;
		userAnswerList.Clear();

		ResetAllPassenger();
		ResetCardWithoutResetPosition();
		OnOffButtons(true);
	}

	/// <summary>
	/// Counts down only while a timed question is active. The fill shows the fraction of time left:
	/// with gameTimer 10, after 2.5 seconds the fill is 0.75. At zero it submits whatever has been
	/// picked, and that submission sets isCountingTime to false.
	/// </summary>
	void Update()
	{
		if (isGotTimer)
		{
			if (isCountingTime)
			{
				questionTimer -= Time.deltaTime;

				timerAmount = (questionTimer / gameTimer);

				timerSpriteObject.GetComponent<UI2DSprite>().fillAmount = timerAmount;

				if (questionTimer <= 0)
				{
					OnClickSubmitButton();
				}
			}
		}
	}

	/// <summary>
	/// In the tutorial, turning the buttons on shows only the Fly button; the reset button appears
	/// only outside the tutorial. Turning them off always hides both.
	/// </summary>
	void OnOffButtons(bool in_isOn)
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

	void OffAllInteractiveTutorialObjects()
	{
		tutorialMainParent.SetActive(false);
		tapAnywhereContainer.SetActive(false);

		foreach (var tutorialObject in tutorialStepObjectList)
		{
			tutorialObject.SetActive(false);
		}

		foreach (var highlightObject in tutorialHighlightList)
		{
			highlightObject.SetActive(false);
		}
	}

	/// <summary>
	/// The ship starts at the initial point, slides to x = 0 at the same height, and after 0.5 s
	/// drops its flame and settles 10 units lower.
	/// </summary>
	IEnumerator StartSpaceShipIn()
	{
		spaceShipObjectArray[currentShipID].SetActive(true);
		shipFlameObjectArray[currentShipID].SetActive(true);

		spaceShipObjectArray[currentShipID].transform.localPosition = spaceShipInitialPoint.transform.localPosition;

		sfxAudioSource.GetComponent<AudioSource>().PlayOneShot(planeInAudio);

		TweenPosition.Begin(spaceShipObjectArray[currentShipID], 0.3f, new Vector3(0f, spaceShipInitialPoint.transform.localPosition.y, 0f));

		yield return new WaitForSeconds(0.5f);

		shipFlameObjectArray[currentShipID].SetActive(false);

		TweenPosition.Begin(spaceShipObjectArray[currentShipID], 0.3f, new Vector3(0f, spaceShipInitialPoint.transform.localPosition.y - 10f, 0f));
	}

	/// <summary>
	/// The reverse of the entry: the ship rises back to the initial height, relights its flame,
	/// then leaves to x = -1600.
	/// </summary>
	IEnumerator StartSpaceShipOut()
	{
		TweenPosition.Begin(spaceShipObjectArray[currentShipID], 0.3f, new Vector3(0f, spaceShipInitialPoint.transform.localPosition.y, 0f));

		yield return new WaitForSeconds(0.3f);

		shipFlameObjectArray[currentShipID].SetActive(true);

		yield return new WaitForSeconds(0.2f);

		sfxAudioSource.GetComponent<AudioSource>().PlayOneShot(planeOutAudio);

		TweenPosition.Begin(spaceShipObjectArray[currentShipID], 0.3f, new Vector3(-1600f, spaceShipInitialPoint.transform.localPosition.y, 0f));
	}

	public void GoToNextTutorialStep()
	{
		Debug.Log("go to next tutorial step");
	}
}
