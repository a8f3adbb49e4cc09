/*
 * Runs one decimal-multiplication round in which two 'pendrives' carry tenths into a 100-cell
 * screen and the player picks a numerator and drags a decimal point so the digits read the
 * product. OnStart caches positions and helper scripts and builds five built-in questions.
 * InitializeQuestion resets the scene, loads a built-in question during the tutorial or a server
 * question during play, then starts an intro coroutine. A submit parses the numerator label and
 * the four digit labels, with a point inserted at the dial's key point, and compares both to the
 * parsed answer. The result coroutine then either moves the tutorial forward or records a
 * JsonAnswer, updates the score and ends the game or goes to the next question.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Globalization;

public class P33_GameManager_316 : GameManager_ZapZapMath {

	/// <summary>
	/// Filled only by DeserializeObjectFromJson, so GetCurrentQuestion and GetQuestionResponseData
	/// need that call to have run before they use real data.
	/// </summary>
	private JsonResponse_P316 questionData;
	/// <summary>
	/// Built-in questions from GenerateDummyQuestions, indexed by the same current question index
	/// as the server list.
	/// </summary>
	private List<ResponseQuestion_P316> dummyQuestionList;

	/*
	Game-specific class
	*/
	[System.Serializable]
	public class JsonResponse_P316 : JsonResponse {
		public ResponseData_P316 data { get; set; }
	}
	[System.Serializable]
	public class ResponseData_P316 : ResponseData {
		public List<ResponseQuestion_P316> questions { get; set; }
	}
	[System.Serializable]
	public class ResponseQuestion_P316 : ResponseQuestion {
		public string question_param_1;
		public string question_param_2;
	}
	/// <summary>
	/// The question in play, replaced on every InitializeQuestion and read again when the answer is
	/// submitted to get its id.
	/// </summary>
	private ResponseQuestion_P316 currentQuestionClass = new ResponseQuestion_P316();
	protected override void DeserializeObjectFromJson(string jsonString) {
		questionData = JsonConvert.DeserializeObject<JsonResponse_P316>(jsonString);
	}
	protected override ResponseData GetQuestionResponseData() {
		return questionData.data;
	}
	/// <summary>
	/// Picks the source by useDummyData, so callers must set that flag before calling; the index
	/// must be within the chosen list or the indexer throws.
	/// </summary>
	protected ResponseQuestion_P316 GetCurrentQuestion() {

		if (!useDummyData) {
			return questionData.data.questions[GetCurrentQuestionIndex()];
		} else {
			return dummyQuestionList[GetCurrentQuestionIndex()];
		}
	}

	public UILabel storyLabelClass;
	public UILabel continueGameLabelClass;
	public GameObject tutorialMainParent;

	private int tutorialIndex;
	public List<GameObject> tutorialStepObjectList = new List<GameObject>();
	public List<GameObject> highlightObjectList = new List<GameObject>();
	public GameObject tapAnywhereContainer;

	public UILabel tutorial1Label;
	public UILabel tutorial2Label;

	public bool isInteractiveTutorial;
	public bool isCorrect;
	public int currentQuestionId;
	public string userAnswerString;
	public GameObject submitButtonObject;
	public GameObject numeratorLeftButton;
	public GameObject numeratorRightButton;


	public UILabel userNumeratorLabelClass;
	public UILabel userDenomenatorLabelClass;
	public GameObject realNumeratorLabelObject;

	public GameObject gridScreenParent;
	public GameObject horizontalScreenParent;
	public GameObject verticalScreenParent;
	public GameObject finalScreenParent;

	public GameObject verticalPendriveObject;
	public GameObject horizontalPendriveObject;
	public GameObject verticalFinalScreenPendriveObject;
	public GameObject horizontalFinalScreenPendriveObject;
	public GameObject equationPendriveObject;
	public GameObject horizontalScreenPoint;
	public GameObject verticalScreenPoint;
	public GameObject finalScreenPoint;

	public GameObject userInputParent;

	public GameObject draggedDotSpriteObject;
	/// <summary>
	/// Position the dial must point at for the digit labels to read numerator/100, set by
	/// SetUpUserDecimalArrangement and used to show the real answer after a wrong submit.
	/// </summary>
	public int answerDraggedKeyPoint;

	public float totalAnswer;
	public float decimal1;
	public float decimal2;
	public int numerator1;
	public int numerator2;
	public int answerNumerator;
	public int userNumerator;
	/// <summary>
	/// Inclusive range the numerator arrows cycle through, from the answer's tens value to ten
	/// above it.
	/// </summary>
	public int minAnswerNumerator;
	public int maxAnswerNumerator;

	/// <summary>
	/// Picks one of three layouts for the four digit labels, chosen at random per question in
	/// ResetObjectsBeforeQuestion.
	/// </summary>
	private int decimalArrangementID;
	public UILabel[] userDecimalLabelClassArray = new UILabel[4];
	public int[] userDecimalArray = new int[4];

	public Color horizontalLabelColor;
	public Color verticalLabelColor;
	public Color finalLabelColor;

	public GameObject blackCoverSpriteObject;
	public GameObject redCoverSpriteObject;

	public AudioClip pendriveInAudio;
	public AudioClip screenOnAudio;
	public AudioClip changeScreenAudio;
	public AudioClip zapAudio;
	public AudioClip alertAudio;
	public AudioSource sfxAudioSource;

	/// <summary>
	/// Cached in OnStart and reapplied to gridScreenParent on every question.
	/// </summary>
	private Vector3 finalScreenPosition;
	/// <summary>
	/// Slide-in target for the answer panel, which is parked off screen before each question.
	/// </summary>
	private Vector3 initialUserInputParentPosition;

	private P33_ScreenScript_316 finalScreenScript;
	private P33_PendriveScript_316 horizontalPendriveScript;
	private P33_PendriveScript_316 verticalPendriveScript;
	private P33_PendriveScript_316 horizontalFinalScreenPendriveScript;
	private P33_PendriveScript_316 verticalFinalScreenPendriveScript;

	private P33_DraggedDialScript_316 draggedObjectScript;

	/** 
	Below are the variables with language string. 
	Please set the string in OnStart() using GameSetting.GetLocalizedString() method.
	**/
	private string storyTextArray = @"Oh no, our computers are infected! Please help us zap the viruses!";
	private string tutorialText1 = @"Read and understand the question.";
	private string tutorialText2 = @"Enter the correct numerator and drag to form correct decimal answer.";
	private string tutorialWrongFeedbackString = "That's not right. Try again.";
	private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

	private ResponseQuestion_P316 dummyQuestion1 = new ResponseQuestion_P316();
	private ResponseQuestion_P316 dummyQuestion2 = new ResponseQuestion_P316();
	private ResponseQuestion_P316 dummyQuestion3 = new ResponseQuestion_P316();
	private ResponseQuestion_P316 dummyQuestion4 = new ResponseQuestion_P316();
	private ResponseQuestion_P316 dummyQuestion5 = new ResponseQuestion_P316();
	
	/// <summary>
	/// Positions and component lookups here must come before any question setup, since
	/// ResetObjectsBeforeQuestion and SetUpQuestionDetail use the cached scripts. The pendrive
	/// scripts register their targets from their current layout before anything moves them.
	/// </summary>
	protected override void OnStart() {
		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
		isInteractiveTutorial = false;
		isCorrect = false;
		ResetCurrentQuestionIndex();
		currentQuestionId = GetCurrentQuestionIndex();
		finalScreenPosition = finalScreenPoint.transform.localPosition;
		initialUserInputParentPosition = userInputParent.transform.localPosition;
		
		finalScreenScript = finalScreenParent.GetComponent<P33_ScreenScript_316>();
		finalScreenScript.RegisterFinalGridPosition();
		horizontalFinalScreenPendriveScript = horizontalFinalScreenPendriveObject.GetComponent<P33_PendriveScript_316>();
		verticalFinalScreenPendriveScript = verticalFinalScreenPendriveObject.GetComponent<P33_PendriveScript_316>();
		horizontalFinalScreenPendriveScript.RegisterInitialAndTargetPosition();
		verticalFinalScreenPendriveScript.RegisterInitialAndTargetPosition();
		draggedObjectScript = draggedDotSpriteObject.GetComponent<P33_DraggedDialScript_316>();

		storyLabelClass.text = GameSetting.GetLocalizedString (storyTextArray);
		continueGameLabelClass.text = GameSetting.GetLocalizedString (tutorialCorrectFeedbackString);
		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive(true);

		OnOffAllInteractiveTutorialObjects (false);
		GenerateDummyQuestions();
		OnOffButtons (false);
		Debug.Log ("on start() now");
	}
	
	protected override void SetUpGame() {
	}

	protected override void OnJsonDataDeserialized() {
	}
	
	protected override void OnGameStarted() {
		InitializeQuestion();
	}
	
	protected override void OnGameEnded() {
	}
	
	/// <summary>
	/// Every question first goes through ResetObjectsBeforeQuestion, which also picks the new
	/// decimal layout. Any status other than TUTORIAL or GAME_STARTED only resets the scene and
	/// loads no question.
	/// </summary>
	protected override void InitializeQuestion() {

		Debug.Log ("initialize question for state" + GetCurrentGameStatus().ToString());

		ResetObjectsBeforeQuestion();

		if (GetCurrentGameStatus() == GameStatus.TUTORIAL) {

			SetUpDummyQuestion();

			StartCoroutine (RunAnimationOfInitializingTutorialQuestion());

		} else if (GetCurrentGameStatus() == GameStatus.GAME_STARTED) {

			SetUpRealQuestion();

			StartCoroutine (RunAnimationOfInitializingQuestion());
		} 

		Debug.Log ("finish initialize question");
	}

	protected override void ProceedToGameTutorial() {
		Debug.Log ("proceed to game tutorial () now");
		StartCoroutine (StartInteractiveTutorialAnimation());
	}

	protected override void ProceedToPlayingGame() {
		Debug.Log ("proceed to play in game () now");
		StartGame();
	}
	
	/// <summary>
	/// Builds the player's value from the four digit labels plus the dial. For example, labels
	/// 0,0,2,5 with key point 2 give "00.25", which parses to 0.25. Both the numerator and the
	/// decimal must match for a correct result. Buttons are hidden first so nothing can be
	/// submitted twice while the result plays.
	/// </summary>
	protected override void OnAnswerSubmitted() {

		OnOffButtons (false);

		isCorrect = false;

		userNumerator = int.Parse(userNumeratorLabelClass.text);
		int userKeyPoint = draggedObjectScript.ReturnKeyPoint();
		string userDecimalString = userDecimalLabelClassArray[0].text + userDecimalLabelClassArray[1].text + userDecimalLabelClassArray[2].text + userDecimalLabelClassArray[3].text;

		// Insert throws if the key point is outside 0 to 4.
		string userAnswerDecimalString = userDecimalString.Insert( userKeyPoint, "."); 
		// Invariant culture keeps '.' as the separator whatever the device locale, matching how
		// totalAnswer is parsed.
		float userAnswerDecimal = float.Parse(userAnswerDecimalString, CultureInfo.InvariantCulture);


		Debug.Log ("userAnswerNumerator: " + userNumerator.ToString() + ", userDecimalString: " + userDecimalString + ", userAnswerDecimal: " + userAnswerDecimal + "userKeyPoint: " + userKeyPoint.ToString());

		// Both values come from float.Parse of equivalent strings, so a matching answer compares
		// equal.
		if (totalAnswer == userAnswerDecimal && answerNumerator == userNumerator) {
			isCorrect = true;
		}

		// Sent later as the answer text in the JsonAnswer built by RunAnimationOfSubmittingAnswer.
		userAnswerString = userAnswerDecimal.ToString(CultureInfo.InvariantCulture);
		Debug.Log ("isCorrect: " + isCorrect.ToString());

		if (GetCurrentGameStatus() == GameStatus.GAME_STARTED) {
			RunSubmittingAnswer();
		} else if (GetCurrentGameStatus() == GameStatus.TUTORIAL) {
			RunSubmittingAnswerForTutorial ();
		}
	}

	protected override void RunSubmittingAnswer () {

		StartCoroutine (RunAnimationOfSubmittingAnswer());

		
	}

	protected override void RunSubmittingAnswerForTutorial () {

		StartCoroutine (RunAnimationOfSubmittingAnswerDuringTutorial());

	}
	
	protected override void RunNextQuestionAnimation() {
		Debug.Log ("run next question animation");

		InitializeQuestion();
	}
	
	/// <summary>
	/// Five fixed questions, all at difficulty 1, with the product stored as the answer. Each
	/// parameter and answer contains a '.', which SetUpQuestionDetail needs.
	/// </summary>
	protected override void GenerateDummyQuestions() {

		dummyQuestionList = new List<ResponseQuestion_P316>();

		dummyQuestion1.id = "1";
		dummyQuestion1.difficulty = "1";
		dummyQuestion1.question_param_1 = "0.5";
		dummyQuestion1.question_param_2 = "0.5";
		dummyQuestion1.answer = "0.25";

		dummyQuestion2.id = "2";
		dummyQuestion2.difficulty = "1";
		dummyQuestion2.question_param_1 = "0.2";
		dummyQuestion2.question_param_2 = "0.2";
		dummyQuestion2.answer = "0.04";

		dummyQuestion3.id = "3";
		dummyQuestion3.difficulty = "1";
		dummyQuestion3.question_param_1 = "0.5";
		dummyQuestion3.question_param_2 = "0.3";
		dummyQuestion3.answer = "0.15";

		dummyQuestion4.id = "4";
		dummyQuestion4.difficulty = "1";
		dummyQuestion4.question_param_1 = "0.5";
		dummyQuestion4.question_param_2 = "0.2";
		dummyQuestion4.answer = "0.1";

		dummyQuestion5.id = "5";
		dummyQuestion5.difficulty = "1";
		dummyQuestion5.question_param_1 = "0.8";
		dummyQuestion5.question_param_2 = "0.2";
		dummyQuestion5.answer = "0.16";


		dummyQuestionList.Add (dummyQuestion1);
		dummyQuestionList.Add (dummyQuestion2);
		dummyQuestionList.Add (dummyQuestion3);
		dummyQuestionList.Add (dummyQuestion4);
		dummyQuestionList.Add (dummyQuestion5);
		
	}

	void Update () {
	}

	/// <summary>
	/// Advances only from the first tutorial step. It swaps to the second step, hides the tap area
	/// and slides the answer panel in with the buttons enabled, so the player can answer the
	/// tutorial question.
	/// </summary>
	public void OnClickTapAnywhereContainer (){

		if (tutorialStepObjectList[0].activeSelf) { // shows label 1
			
			tutorial2Label.text = GameSetting.GetLocalizedString (tutorialText2);
			// Moves to label 2
			tutorialStepObjectList[0].SetActive (false);
			tutorialStepObjectList[1].SetActive (true);
			tapAnywhereContainer.SetActive (false);

			TweenPosition.Begin (userInputParent, 0.5f, initialUserInputParentPosition).method = UITweener.Method.BounceIn;


			OnOffButtons (true);

		}


	}

	/// <summary>
	/// Leaves the tutorial by clearing its overlays and starting real play.
	/// </summary>
	public void OnClickContinueGameButton () {

		isInteractiveTutorial = false;
		OnOffAllInteractiveTutorialObjects (false);
		ProceedToPlayingGame ();
	}


	public void OnClickSubmitButton () {

		Debug.Log ("pressing submit button");
		OnAnswerSubmitted();
	}

	public void OnClickResetButton () {
		Debug.Log ("pressing reset button");

		ResetQuestion();

	}

	/// <summary>
	/// Steps the numerator down and wraps within the inclusive range. With min 20 and max 30,
	/// pressing at 20 gives 19, which is below 20, so the label becomes 30. The digit labels are
	/// then rebuilt to match.
	/// </summary>
	public void OnClickNumeratorLeftButton (GameObject in_label) {

		int tempNumerator = int.Parse (in_label.GetComponent<UILabel>().text); 
		tempNumerator--;
		if (tempNumerator < minAnswerNumerator) {
			tempNumerator = maxAnswerNumerator;
		}
		in_label.GetComponent<UILabel>().text = tempNumerator.ToString();

		SetUpUserDecimalArrangement ();
	}

	/// <summary>
	/// Mirror of the left button: with max 30, pressing at 30 wraps to min 20.
	/// </summary>
	public void OnClickNumeratorRightButton (GameObject in_label) {

		int tempNumerator = int.Parse (in_label.GetComponent<UILabel>().text); 
		tempNumerator++;
		if (tempNumerator > maxAnswerNumerator) {
			tempNumerator = minAnswerNumerator;
		}
		in_label.GetComponent<UILabel>().text = tempNumerator.ToString();

		SetUpUserDecimalArrangement ();
	}

	private void SetUpDummyQuestion(){

		// Must be set before GetCurrentQuestion so the built-in list is used.
		useDummyData = true;

		currentQuestionClass = GetCurrentQuestion();

		SetUpQuestionDetail ();

	}	
	private void SetUpRealQuestion(){

		useDummyData = false;

		currentQuestionClass = GetCurrentQuestion();

		SetUpQuestionDetail ();

	}

	/// <summary>
	/// Parses the question into the decimal values and into numerators taken from the digits after
	/// the point. For example, "0.5", "0.5" and "0.25" give 5, 5 and 25, so the arrow range becomes
	/// 20 to 30, since 25/10*10 is 20. Each string must contain a '.' followed by digits, or
	/// indexing [1] throws. The pendrives and the screen are drawn from these numerators, and the
	/// player's numerator starts at the bottom of the range.
	/// </summary>
	private void SetUpQuestionDetail () {

		Debug.Log ("param 1: " + currentQuestionClass.question_param_1 + ", param 2: " + currentQuestionClass.question_param_2 + ", answer: " + currentQuestionClass.answer);

		decimal1 = float.Parse (currentQuestionClass.question_param_1, CultureInfo.InvariantCulture);
		decimal2 = float.Parse (currentQuestionClass.question_param_2, CultureInfo.InvariantCulture);
		totalAnswer = float.Parse (currentQuestionClass.answer, CultureInfo.InvariantCulture);

		string[] splitedParam1 = currentQuestionClass.question_param_1.Split('.');
		string[] splitedParam2 = currentQuestionClass.question_param_2.Split('.');
		string[] splitedAnswer = currentQuestionClass.answer.Split('.');
		numerator1 = int.Parse (splitedParam1[1]);
		numerator2 = int.Parse (splitedParam2[1]);
		answerNumerator = int.Parse (splitedAnswer[1]);


		minAnswerNumerator = answerNumerator / 10 * 10;
		maxAnswerNumerator = minAnswerNumerator + 10;


		Debug.Log ("decimal1: " + decimal1.ToString() + ", decimal2: " + decimal2.ToString() + ", totalAnswer: " + totalAnswer.ToString());
		Debug.Log ("splitedParam1: " + splitedParam1[1] + ", splitedParam2: " + splitedParam2[1] + ", splitedAnswer: " + splitedAnswer[1]);
		Debug.Log ("numerator1: " + numerator1.ToString() + ", numerator2: " + numerator2.ToString() + ", answerNumerator: " + answerNumerator.ToString());

		Debug.Log ("minAnswerNumerator: " + minAnswerNumerator.ToString() + ", maxAnswerNumerator: " + maxAnswerNumerator.ToString());

		// The pendrives show tenths and the screen shows hundredths out of 100 cells.
		verticalFinalScreenPendriveScript.SetUpPendriveDetail (numerator1, 10);
		horizontalFinalScreenPendriveScript.SetUpPendriveDetail (numerator2, 10);
		finalScreenScript.SetUpScreenDetail100(answerNumerator, 100, numerator1, numerator2);

		gridScreenParent.transform.localPosition = finalScreenPosition;

		userNumeratorLabelClass.text = minAnswerNumerator.ToString();
		realNumeratorLabelObject.GetComponent<UILabel>().text = answerNumerator.ToString();

		SetUpUserDecimalArrangement ();
	} // end of SetUpQuestionDetail();

	/// <summary>
	/// Spreads the current numerator over four digit labels by the layout chosen for this question
	/// and records where the point must go. With numerator 25, layout 0 gives 0,0,2,5 with point at
	/// 2 ("00.25"), layout 1 gives 0,2,5,0 with point at 1 ("0.250"), and layout 2 gives 2,5,0,0
	/// with point at 0 (".2500"). All three read 0.25. The tens and units split assumes a numerator
	/// from 0 to 99.
	/// </summary>
	private void SetUpUserDecimalArrangement () {
		int tempNumerator = int.Parse (userNumeratorLabelClass.text);

		int lowerDigit = 0;
		int higherDigit = 0;
		if (tempNumerator >= 10) {
			lowerDigit = tempNumerator % 10;
			higherDigit = tempNumerator / 10;
		} else {
			lowerDigit = tempNumerator;
			higherDigit = 0;
		}

		// decimalArrangementID is only ever 0, 1 or 2 here, so one case always applies.
		switch (decimalArrangementID) {
		case 0:
			userDecimalArray = new int[] {0, 0, higherDigit, lowerDigit};
			answerDraggedKeyPoint = 2;
			break;
		case 1:
			userDecimalArray = new int[] {0, higherDigit, lowerDigit, 0};
			answerDraggedKeyPoint = 1;
			break;
		case 2:
			userDecimalArray = new int[] {higherDigit, lowerDigit, 0, 0};
			answerDraggedKeyPoint = 0;
			break;
		}

		for (int i = 0; i < userDecimalArray.Length; i++) {
			userDecimalLabelClassArray[i].text = userDecimalArray[i].ToString();
		}
	}

	/// <summary>
	/// Clears the question values and the dial and hides the real-answer label. It parks the answer
	/// panel off screen at y -1000 and shows a full-size black cover, which the intro coroutines
	/// later shrink away. Random.Range with int bounds excludes 3, so the layout is 0, 1 or 2.
	/// </summary>
	private void ResetObjectsBeforeQuestion () {
		userAnswerString = string.Empty;

		decimal1 = 0;
		decimal2 = 0;
		totalAnswer = 0;

		minAnswerNumerator = 0;
		maxAnswerNumerator = 0;

		numerator1 = 0;
		numerator2 = 0;
		answerNumerator = 0;
		
		finalScreenScript.ResetScreen100();

		decimalArrangementID = Random.Range(0, 3);
		draggedObjectScript.ResetDial();

		answerDraggedKeyPoint = 0;

		realNumeratorLabelObject.SetActive(false);
		userNumeratorLabelClass.gameObject.SetActive(true);
		userInputParent.transform.localPosition = new Vector3 (0, -1000, 0);

		redCoverSpriteObject.SetActive(false);
		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive(true);
	}

	private void ResetQuestion () {

	}

	/// <summary>
	/// Lets the player try the tutorial question again. The digits and numerator are left as they
	/// were.
	/// </summary>
	private void ResetQuestionForTutorial () {
		userAnswerString = string.Empty;


		OnOffButtons (true);
	}

	/// <summary>
	/// Shows or hides the submit and arrow buttons by a scale tween to one or zero, and turns
	/// dragging on the dial on or off with them.
	/// </summary>
	private void OnOffButtons (bool in_isOn) {

		if (in_isOn) {
			TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
			TweenScale.Begin(numeratorLeftButton, 0.1f, Vector3.one);
			TweenScale.Begin(numeratorRightButton, 0.1f, Vector3.one);
		} else {
			TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
			TweenScale.Begin(numeratorLeftButton, 0.1f, Vector3.zero);
			TweenScale.Begin(numeratorRightButton, 0.1f, Vector3.zero);
		}

		draggedObjectScript.isActivated = in_isOn;
	}

	/// <summary>
	/// Acts only when switching off; passing true changes nothing, and the tutorial coroutine turns
	/// its own objects on.
	/// </summary>
	private void OnOffAllInteractiveTutorialObjects (bool in_isOnOff) {

		if (!in_isOnOff) {
			tutorialMainParent.SetActive(false);
			tapAnywhereContainer.SetActive(false);

			foreach (GameObject obj in tutorialStepObjectList) {
				obj.SetActive(false);
			}

			foreach (GameObject obj in highlightObjectList) {
				obj.SetActive(false);
			}
		}
	}




	/// <summary>
	/// The short wait lets the black cover appear before the question setup runs.
	/// </summary>
	private IEnumerator StartInteractiveTutorialAnimation () {
		isInteractiveTutorial = true;

		blackCoverSpriteObject.SetActive(true);

		yield return new WaitForSeconds (0.1f);

		InitializeQuestion();
	}

	/// <summary>
	/// Same staged reveal as RunAnimationOfInitializingQuestion: the cover shrinks, the vertical
	/// pendrive goes in and the screen turns on, then the horizontal pendrive and the virus grid
	/// follow. It ends on the first tutorial step with highlights and the tap area instead of
	/// showing the answer panel, which OnClickTapAnywhereContainer brings in.
	/// </summary>
	private IEnumerator RunAnimationOfInitializingTutorialQuestion () {
		Debug.Log ("run animation of initializing tutorial question");

		yield return new WaitForSeconds (0.2f);

		TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

		yield return new WaitForSeconds (0.5f);

		blackCoverSpriteObject.SetActive(false);

		verticalFinalScreenPendriveScript.PlayPendriveInHoleAnimation();

		yield return new WaitForSeconds (0.7f);

		finalScreenScript.PlayOnScreenAnimation();

		sfxAudioSource.PlayOneShot (screenOnAudio);

		yield return new WaitForSeconds (1f);

		horizontalFinalScreenPendriveScript.PlayPendriveInHoleAnimation();

		yield return new WaitForSeconds (0.7f);

		finalScreenScript.OnFinalHorizontalAndVirusGrid();
		sfxAudioSource.PlayOneShot (screenOnAudio);

		yield return new WaitForSeconds (1f);

		tutorialMainParent.SetActive(true);

		tutorialStepObjectList[0].SetActive(true);
		tutorial1Label.text = GameSetting.GetLocalizedString (tutorialText1);

		foreach (GameObject obj in highlightObjectList) {
			obj.SetActive(true);
		}

		tapAnywhereContainer.SetActive(true);
	}

	/// <summary>
	/// A correct answer plays the zap and moves to the third tutorial step. A wrong one shows the
	/// wrong-answer text for a second, re-enables the buttons and restores the instruction text.
	/// Nothing is recorded as an answer here.
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial () {
		Debug.Log ("run animation of submitting answer during tutorial");



		if (isCorrect) {

			finalScreenScript.PlayOnGridStatusIcon();

			yield return new WaitForSeconds (1f);

			finalScreenScript.PlayGridZapAnimation(userNumerator, isCorrect);

			yield return new WaitForSeconds (1f);

			sfxAudioSource.PlayOneShot (zapAudio);

			yield return new WaitForSeconds (4f);

			tutorialStepObjectList [1].SetActive (false);
			tutorialStepObjectList [2].SetActive (true);

			GetSoundManager().PlaySoundEffect(winningSoundClip, 1);

			yield return new WaitForSeconds(0.1f);

		} else {
			tutorial2Label.text = GameSetting.GetLocalizedString (tutorialWrongFeedbackString);
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
			yield return new WaitForSeconds (1f);
			ResetQuestionForTutorial();
			yield return new WaitForSeconds (1f);
			tutorial2Label.text = GameSetting.GetLocalizedString (tutorialText2);


		}

	}

	/// <summary>
	/// Timed reveal of the pendrives and the screen, then the answer panel slides back to its
	/// cached position. Buttons are enabled only at the end, so no submit can happen during the
	/// intro.
	/// </summary>
	private IEnumerator RunAnimationOfInitializingQuestion () {
		Debug.Log ("run animation of initializing question");

		yield return new WaitForSeconds (0.2f);
		
		TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

		yield return new WaitForSeconds (0.5f);

		blackCoverSpriteObject.SetActive(false);

		verticalFinalScreenPendriveScript.PlayPendriveInHoleAnimation();

		yield return new WaitForSeconds (0.7f);

		finalScreenScript.PlayOnScreenAnimation();

		sfxAudioSource.PlayOneShot (screenOnAudio);

		yield return new WaitForSeconds (1f);

		horizontalFinalScreenPendriveScript.PlayPendriveInHoleAnimation();

		yield return new WaitForSeconds (0.7f);

		finalScreenScript.OnFinalHorizontalAndVirusGrid();
		sfxAudioSource.PlayOneShot (screenOnAudio);

		yield return new WaitForSeconds (1f);

		TweenPosition.Begin (userInputParent, 0.5f, initialUserInputParentPosition).method = UITweener.Method.BounceIn;

		yield return new WaitForSeconds (0.7f);


		OnOffButtons (true);


	}

	/// <summary>
	/// Plays the zap for the submitted numerator. On a correct answer it shows the win feedback,
	/// updates the progress bar and adds to the correct count. On a wrong answer it first rewrites
	/// the numerator label to the real answer and rebuilds the digits, so the grid, labels and dial
	/// all show the right result. It then records the answer and sets the score to correct count
	/// times 1000, e.g. 3 correct gives "3000".
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswer () {
		Debug.Log ("run animation of submitting answer: " + userAnswerString);


		JsonAnswer userAnswer = new JsonAnswer ();

		yield return new WaitForSeconds (0.3f);

		finalScreenScript.PlayOnGridStatusIcon();
		yield return new WaitForSeconds (1f);

		// trigger zap animation here
		finalScreenScript.PlayGridZapAnimation(userNumerator, isCorrect);

		yield return new WaitForSeconds (1f);

		sfxAudioSource.PlayOneShot (zapAudio);

		if (isCorrect) {

			yield return new WaitForSeconds (4f);

			GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
			ShowCorrect();

			yield return new WaitForSeconds (1.5f);

			UpdateCurrentQuestionInProgressBar(true);
			IncreaseUserCorrectCount();

			userAnswer.correct = "1";

		} else {


			yield return new WaitForSeconds (1f);

			// if wrong, then show real answer on grid
			realNumeratorLabelObject.SetActive(true);
			// SetUpUserDecimalArrangement reads this label, so it must hold the real numerator
			// before the call below. The layout ID is unchanged, so answerDraggedKeyPoint matches
			// the same layout.
			userNumeratorLabelClass.text = answerNumerator.ToString();
			userNumeratorLabelClass.gameObject.SetActive(false);
			SetUpUserDecimalArrangement();

			draggedObjectScript.ShowRealAnswer(answerDraggedKeyPoint);


			yield return new WaitForSeconds (3f);

			redCoverSpriteObject.SetActive(true);
			sfxAudioSource.PlayOneShot (alertAudio);

			yield return new WaitForSeconds (1f);

			GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
			ShowWrong();

			yield return new WaitForSeconds (1.5f);

			UpdateCurrentQuestionInProgressBar(false);

			userAnswer.correct = "0";

		}

		yield return new WaitForSeconds (0.5f);

		// The black cover is grown back to full size so the next question's intro can shrink it
		// again.
		blackCoverSpriteObject.SetActive (true);
		TweenScale.Begin (blackCoverSpriteObject, 0.5f, new Vector3 (1, 1, 1));

		userAnswer.question_id = currentQuestionClass.id;
		userAnswer.answer = userAnswerString;

		AddUserAnswerIntoList(userAnswer);

		SetUserScore((GetUserCorrectCount() * 1000).ToString());

		yield return new WaitForSeconds (1f);

		// In accuracy mode one wrong answer ends the game and clears the correct count; other modes
		// move on to the next question.
		if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
			ResetUserCorrectCount();
			EndGame();
		} else {
			NextQuestion();	

		
		}

	}

	private IEnumerator RunAnimationOfShowingNextQuestion () {
		yield return null;
	}

	public void GoToNextTutorialStep () {
		Debug.Log ("go to next tutorial step");
	}


}
