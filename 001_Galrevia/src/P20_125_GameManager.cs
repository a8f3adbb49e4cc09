/*
 * Runs one round of a money-counting quiz: it fetches questions from the server, lets the player
 * tap bills and coins until their total matches the asked amount, plays feedback, and posts the
 * result. Start hides the panels and calls GETQuestion. The server callback ConvertedReturnGETJSON
 * stores the response in sQuestions and opens the tutorial prompt, and each tutorial path ends in
 * SetUpQuestion. Each submit then goes through CheckAnswer and StartFeedbackAnimation, which
 * records the answer and calls SetUpQuestion again for the next index. Money is counted in
 * hundredths, both in the player's running total and in questionAmount, so the two compare as
 * plain ints; after five questions, or a wrong answer in accuracy mode, StartCalculateResult
 * scores the round, posts it and fills the result panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class P20_125_GameManager : MonoBehaviour
{
	/// <summary>
	/// The whole server response, set only by ConvertedReturnGETJSON; every question, difficulty
	/// and planet lookup reads it, so no question can be set up before that callback has run.
	/// </summary>
	private JsonResponseP125 sQuestions;

	/// <summary>
	/// Correct answers this round; shown as this count times 1000 and passed to the score
	/// calculation. It is reset to zero when an accuracy-mode round ends on a wrong answer.
	/// </summary>
	public int userCorrectCount;
	public bool isGaming;
	private bool isGotInternet;
	/// <summary>
	/// Index into sQuestions.data.questions for the question on screen; it runs from 0 to 4, and
	/// reaching 5 ends the round in SetUpQuestion.
	/// </summary>
	public int currentQuestionIndex;
	/// <summary>
	/// Compared with GameSetting.GameTypeID.ACCURACY after a wrong answer to decide whether the
	/// round ends at once.
	/// </summary>
	public GameSetting.GameTypeID gameTypeID;

	/// <summary>
	/// Sent with the GET request for questions, and used as the key when the player's difficulty is
	/// stored through GameSetting.SetPlanetDiff.
	/// </summary>
	private string planetID = "125";
	private string gameTitle = "Counting Money";

	/// <summary>
	/// Five rank names, handed to the result page together with the rank computed by GameUtilZap.
	/// </summary>
	private string[] rankNameArr = {"Star Gazer",
		"Star Finder",
		"Star Mapper",
		"Star Player",
		"Interstellar Ace"
	};

	private string playerCurrentDifficulty;

	//Score Calculation (using in result panel)---->
	private float multiplier;
	/// <summary>
	/// Seconds left for the time bonus. Update lowers it by the frame time while isGaming is true,
	/// and StartCalculateResult passes whatever remains to the score calculation; for example, 75
	/// seconds of play leaves 165.
	/// </summary>
	private float timeBonus = 240;
	/// <summary>
	/// Difficulty sent to the result page; replaced with the server's difficulty when the round
	/// ends.
	/// </summary>
	private string diff = "1";

	private bool isAcquiredSpeedBadge;
	private bool isAcquiredAccuracyBadge;
	private bool isPassed;

	private int rank;
	//Score Calculation (using in result panel)<----

	public Sprite[] storyCardSpriteArray;

	//Set Up Question
	public GameObject gamePanel;
	public GameObject loadingPanel;
	public GameObject progressBarPanel;

	public GameObject feedbackPanel;
	public GameObject resultPanel;
	public GameObject generalUIPanel;
	public GameObject storyCardPanel;
	public GameObject tutorialConfirmationPanel;

	public GameObject storyLabelObject;

	public bool isInteractiveTutorial;

	public GameObject userScoreLabelObject;
//	Temp world score
	public GameObject worldScoreLabelObject;
	public GameObject questionLabelObject;

	public GameObject bill1IndicatorLabelObject;
	public GameObject bill5IndicatorLabelObject;
	public GameObject coin1IndicatorLabelObject;
	public GameObject coin10IndicatorLabelObject;
	public GameObject coin5IndicatorLabelObject;
	public GameObject coin50IndicatorLabelObject;

	public GameObject chatboxLabelObject;

	public GameObject resetButtonObject;
	public GameObject submitButtonObject;

	public GameObject coinOnlyButtonsParent;
	public GameObject billOnlyButtonsParent;
	public GameObject billAndCoinButtonsParent;
	public GameObject presentButtonObject;

	public GameObject tutorialHandObject;
	public GameObject tutorialSubmitButtonObject;
	public GameObject tutorialBill1ButtonObject;
	public GameObject tutorialCoin10ButtonObject;
	public GameObject tutorialCoin5ButtonObject;

	public GameObject tutorialBill1LabelObject;
	public GameObject tutorialCoin10LabelObject;
	public GameObject tutorialCoin5LabelObject;
	public GameObject tutorialQuestionLabelObject;

	public GameObject tutorialLabelObject;

	public GameObject tutorialBill1SpriteObject;
	public GameObject tutorialCoin10SpriteObject;
	public GameObject tutorialCoin5SpriteObject;

	//---> question and answer calculation
	public bool isQuestioning;
	/// <summary>
	/// Number of pieces of each denomination laid on the table. Each click handler raises its own
	/// count by one, and ResetQuestion sets them all back to zero.
	/// </summary>
	public int currentBill1Amount;
	public int currentBill5Amount;
	public int currentCoin1Amount;
	public int currentCoin5Amount;
	public int currentCoin10Amount;
	public int currentCoin50Amount;
	/// <summary>
	/// Sum of the laid money in hundredths, recomputed by CalculateTotalMoney after each money
	/// click.
	/// </summary>
	public int currentTotalMoneyAmount;
	/// <summary>
	/// Target amount in hundredths, parsed from the question text, or 90 in the tutorial.
	/// </summary>
	public int questionAmount;
	//<--- question and answer calculation
	
	public GameObject bill1IndicatorParent;
	public GameObject bill5IndicatorParent;
	public GameObject coin1IndicatorParent;
	public GameObject coin10IndicatorParent;
	public GameObject coin5IndicatorParent;
	public GameObject coin50IndicatorParent;

	/// <summary>
	/// Each denomination has three row containers: pieces 1-10 go to row 1, pieces 11-20 to row 2
	/// and pieces 21-29 to row 3.
	/// </summary>
	public GameObject bill1Row1Parent;
	public GameObject bill1Row2Parent;
	public GameObject bill1Row3Parent;

	public GameObject bill5Row1Parent;
	public GameObject bill5Row2Parent;
	public GameObject bill5Row3Parent;

	public GameObject coin1Row1Parent;
	public GameObject coin1Row2Parent;
	public GameObject coin1Row3Parent;

	public GameObject coin10Row1Parent;
	public GameObject coin10Row2Parent;
	public GameObject coin10Row3Parent;

	public GameObject coin5Row1Parent;
	public GameObject coin5Row2Parent;
	public GameObject coin5Row3Parent;

	public GameObject coin50Row1Parent;
	public GameObject coin50Row2Parent;
	public GameObject coin50Row3Parent;

	//Temp sprite for animation
	public GameObject chatBoxSpriteObject;
	public GameObject ufoLightSpriteObject;

	//prefabs
	public GameObject bill1Prefab;
	public GameObject bill5Prefab;
	public GameObject coin1Prefab;
	public GameObject coin10Prefab;
	public GameObject coin5Prefab;
	public GameObject coin50Prefab;

	public GameObject pFeedbackCardObject;
	public GameObject nFeedbackCardObject;

	//Audio
	public AudioClip correctAudio;
	public AudioClip wrongAudio;
	public AudioClip presentMovingAudio;
	public AudioClip absorbingPresentAudio;

	public TutorialObjectsManagerScript tutorialObjectsScript;

	/// <summary>
	/// Shape of the GET response; Json.NET fills these properties by matching their names to the
	/// JSON keys.
	/// </summary>
	public class JsonResponseP125
	{
		public string status { get; set; }
		public ResponseDataP125 data { get; set; }
	}

	public class ResponseDataP125
	{
		public ResponsePlanetP125 planet { get; set; }
		public ResponseStatusP125 status { get; set; }
		public ResponseCoinReward coin_rewards { get; set; }
		public List<ResponsePlanetTopScoreP125> planet_top_score { get; set; }
		public List<ResponseQuestionsP125> questions { get; set; }
	}

	public class ResponsePlanetP125
	{
		public int id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public int question_count { get; set; }
		public ResponseBadgesP125 badges { get; set; }
	}

	public class ResponseBadgesP125
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
		public string score_mul_base { get; set; }
		public string score_mul_accuracy { get; set; }
		public string score_mul_speed { get; set; }
	}

	public class ResponseStatusP125
	{
		public int star { get; set; }
		public int difficulty { get; set; }
		public int top_score { get; set; }
	}

	public class ResponsePlanetTopScoreP125
	{
		public string nickname1 { get; set; }
		public string nickname2 { get; set; }
		public string avatar { get; set; }
		public int score { get; set; }
	}

	/// <summary>
	/// One question. The question string holds the displayed amount text, while option_bill and
	/// option_coin are 1 or 0 flags that choose which money buttons SetUpRealDataQuestion shows.
	/// </summary>
	public class ResponseQuestionsP125
	{
		public int id { get; set; }
		public string question { get; set; }
		public int option_coin { get; set; }
		public int option_bill { get; set; }
		public int difficulty { get; set; }
	}

	public class QuestionSubjectP125
	{
		public string subject_code { get; set; }
		public string name { get; set; }
		public string description { get; set; }
	}

	//json class
	//POST logs
	public class JsonResultP125
	{
		/// <summary>
		/// Body posted at the end of the round; StartCalculateResult fills in the score, the pass
		/// status, the difficulty, the two badge flags and every recorded answer.
		/// </summary>
		public string score { get; set; }
		public string status { get; set; }
		public string difficulty { get; set; }
		public JSONP125Badges badges { get; set; }
		public List<AnswerP125> answers { get; set; }
	}

	/// <summary>
	/// Only speed and accuracy are set when posting; the three multiplier strings stay null and are
	/// written out as nulls under Json.NET's default settings.
	/// </summary>
	public class JSONP125Badges
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
		public string score_mul_base { get; set; }
		public string score_mul_accuracy { get; set; }
		public string score_mul_speed { get; set; }
	}

	/// <summary>
	/// One entry per answered question: the server question id, the player's total formatted as a
	/// decimal string, and 1 or 0 for correct.
	/// </summary>
	public class AnswerP125
	{
		public int question_id { get; set; }
		public string answer { get; set; }
		public int correct { get; set; }
	}

	/// <summary>
	/// Rebuilt for each question in StartFeedbackAnimation and then appended to userAnswerArray,
	/// which becomes the answers list of the posted result.
	/// </summary>
	private AnswerP125 userAnswer = new AnswerP125 ();
	private List<AnswerP125> userAnswerArray = new List<AnswerP125> ();

	/// <summary>
	/// Passed through GameSetting.GetLocalizedString before it is shown on the story label.
	/// </summary>
	private string storyTextArray = "This shop only accepts the exact amount. Please help me count the correct amount of money to pay.";

	private string tutorialText1 = "Read the question and form the correct amount of money.";
	private string tutorialWrongFeedbackString = "That's not right. Try again.";
	private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

	// Use this for initialization
	void Start ()
	{
		// Start puts the scene into its loading state. Tutorial highlights, money buttons and the
		// game panel are hidden, the present is parked off-screen at x = -1500 and the light is
		// made transparent, so nothing is playable until the question request returns.
		currentQuestionIndex = 0;
		userCorrectCount = 0;

		OnOffAllInteractiveTutorialObjects (false);
		OffAllButtonsParent ();
		OffAllButtons ();

		isInteractiveTutorial = false;

		presentButtonObject.transform.localPosition = new Vector3 (-1500.0f, 150.0f, 0.0f);

		ufoLightSpriteObject.GetComponent<UI2DSprite> ().alpha = 0.0f;

		chatBoxSpriteObject.SetActive (false);

		progressBarPanel.SetActive (true);
		gamePanel.SetActive (false);

		storyCardPanel.SetActive (false);
		resultPanel.SetActive (false);
		feedbackPanel.SetActive (false);

		loadingPanel.SetActive (true);
		tutorialConfirmationPanel.SetActive (false);

	        // The request completes asynchronously; the next step happens in
	        // ConvertedReturnGETJSON.
	        GETQuestion ();


	}

	void Update ()
	{
		// isGaming is first set in SetUpQuestion and cleared in StartCalculateResult, so time
		// before the first question and after the round ends is not counted.
		if (isGaming) {
			timeBonus -= Time.deltaTime;
		}
	}


	/// <summary>
	/// Starts the interactive tutorial; its submits go through CheckTutorialAnswer because
	/// isInteractiveTutorial is now true.
	/// </summary>
	public void OnClickYesTutorialButton ()
	{
		tutorialConfirmationPanel.SetActive (false);
		isInteractiveTutorial = true;
		StartCoroutine (StartInteractiveTutorialAnimation ());
	}

	/// <summary>
	/// Declining the tutorial goes straight to the first real question.
	/// </summary>
	public void OnClickNoTutorialButton ()
	{
		tutorialConfirmationPanel.SetActive (false);
		isInteractiveTutorial = false;
		SetUpQuestion ();
	}

	/// <summary>
	/// Called after a correct tutorial answer; clearing isInteractiveTutorial makes later submits
	/// go to CheckAnswer.
	/// </summary>
	public void OnClickContinueGameButton ()
	{
		tutorialObjectsScript.OffInteractiveTutorialMainPanel ();
		isInteractiveTutorial = false;

		SetUpQuestion ();
	}

	public void OnClickResetButton ()
	{
		Debug.Log ("reset game data");

		ResetQuestion ();
	}

	/// <summary>
	/// isInteractiveTutorial picks the checker. The tutorial checker replays the dummy question on
	/// a wrong answer, while the real one records the answer and moves on.
	/// </summary>
	public void OnClickSubmitButton ()
	{
		Debug.Log ("submit answer");

		if (!isInteractiveTutorial) {
			CheckAnswer ();
		} else {
			CheckTutorialAnswer ();
		}


	}

	/// <summary>
	/// Every money button follows the same steps: add a piece unless the count is already above 29,
	/// create its sprite in the row for that count, refresh the count label and recompute the
	/// total. Counts can run from 0 to 30, but sprites are created only for pieces 1 through 29.
	/// </summary>
	public void OnClickBill1Button ()
	{
		if (!CheckIsReachMax (currentBill1Amount)) {
			currentBill1Amount++;

			// Position of the piece within its row of ten; the tenth piece of a row gives 0, which
			// CreateMoney places at the top. Example: the 13th bill gives 3 and goes into row 2.
			int moneyIndex = currentBill1Amount % 10;

			// The last argument is the row's base drawing depth (30, 20 or 10), so row 1 draws
			// above row 2 and row 2 above row 3.
			if (currentBill1Amount <= 10) {
				CreateMoney (bill1Prefab, bill1Row1Parent, currentBill1Amount, moneyIndex, 30);
			} else if (currentBill1Amount > 10 && currentBill1Amount <= 20) {
				CreateMoney (bill1Prefab, bill1Row2Parent, currentBill1Amount, moneyIndex, 20);
			} else if (currentBill1Amount > 20 && currentBill1Amount <= 29) {
				CreateMoney (bill1Prefab, bill1Row3Parent, currentBill1Amount, moneyIndex, 10);
			}
		}

		bill1IndicatorLabelObject.GetComponent<UILabel> ().text = currentBill1Amount.ToString ();

		CalculateTotalMoney ();
	}

	/// <summary>
	/// This handler and the four after it repeat the steps of OnClickBill1Button with their own
	/// count, prefab, rows and label.
	/// </summary>
	public void OnClickBill5Button ()
	{
		if (!CheckIsReachMax (currentBill5Amount)) {
			currentBill5Amount++;

			int moneyIndex = currentBill5Amount % 10;

			if (currentBill5Amount <= 10) {
				CreateMoney (bill5Prefab, bill5Row1Parent, currentBill5Amount, moneyIndex, 30);
			} else if (currentBill5Amount > 10 && currentBill5Amount <= 20) {
				CreateMoney (bill5Prefab, bill5Row2Parent, currentBill5Amount, moneyIndex, 20);
			} else if (currentBill5Amount > 20 && currentBill5Amount <= 29) {
				CreateMoney (bill5Prefab, bill5Row3Parent, currentBill5Amount, moneyIndex, 10);
			}
		}

		bill5IndicatorLabelObject.GetComponent<UILabel> ().text = currentBill5Amount.ToString ();

		CalculateTotalMoney ();
	}

	public void OnClickCoin1Button ()
	{
		if (!CheckIsReachMax (currentCoin1Amount)) {
			currentCoin1Amount++;

			int moneyIndex = currentCoin1Amount % 10;

			if (currentCoin1Amount <= 10) {
				CreateMoney (coin1Prefab, coin1Row1Parent, currentCoin1Amount, moneyIndex, 30);
			} else if (currentCoin1Amount > 10 && currentCoin1Amount <= 20) {
				CreateMoney (coin1Prefab, coin1Row2Parent, currentCoin1Amount, moneyIndex, 20);
			} else if (currentCoin1Amount > 20 && currentCoin1Amount <= 29) {
				CreateMoney (coin1Prefab, coin1Row3Parent, currentCoin1Amount, moneyIndex, 10);
			}
		}

		coin1IndicatorLabelObject.GetComponent<UILabel> ().text = currentCoin1Amount.ToString ();

		CalculateTotalMoney ();
	}

	public void OnClickCoin5Button ()
	{
		if (!CheckIsReachMax (currentCoin5Amount)) {
			currentCoin5Amount++;

			int moneyIndex = currentCoin5Amount % 10;

			if (currentCoin5Amount <= 10) {
				CreateMoney (coin5Prefab, coin5Row1Parent, currentCoin5Amount, moneyIndex, 30);
			} else if (currentCoin5Amount > 10 && currentCoin5Amount <= 20) {
				CreateMoney (coin5Prefab, coin5Row2Parent, currentCoin5Amount, moneyIndex, 20);
			} else if (currentCoin5Amount > 20 && currentCoin5Amount <= 29) {
				CreateMoney (coin5Prefab, coin5Row3Parent, currentCoin5Amount, moneyIndex, 10);
			}
		}

		coin5IndicatorLabelObject.GetComponent<UILabel> ().text = currentCoin5Amount.ToString ();

		CalculateTotalMoney ();
	}

	public void OnClickCoin10Button ()
	{
		if (!CheckIsReachMax (currentCoin10Amount)) {
			currentCoin10Amount++;

			int moneyIndex = currentCoin10Amount % 10;

			if (currentCoin10Amount <= 10) {
				CreateMoney (coin10Prefab, coin10Row1Parent, currentCoin10Amount, moneyIndex, 30);
			} else if (currentCoin10Amount > 10 && currentCoin10Amount <= 20) {
				CreateMoney (coin10Prefab, coin10Row2Parent, currentCoin10Amount, moneyIndex, 20);
			} else if (currentCoin10Amount > 20 && currentCoin10Amount <= 29) {
				CreateMoney (coin10Prefab, coin10Row3Parent, currentCoin10Amount, moneyIndex, 10);
			}
		}

		coin10IndicatorLabelObject.GetComponent<UILabel> ().text = currentCoin10Amount.ToString ();

		CalculateTotalMoney ();
	}

	public void OnClickCoin50Button ()
	{
		if (!CheckIsReachMax (currentCoin50Amount)) {
			currentCoin50Amount++;

			int moneyIndex = currentCoin50Amount % 10;

			if (currentCoin50Amount <= 10) {
				CreateMoney (coin50Prefab, coin50Row1Parent, currentCoin50Amount, moneyIndex, 30);
			} else if (currentCoin50Amount > 10 && currentCoin50Amount <= 20) {
				CreateMoney (coin50Prefab, coin50Row2Parent, currentCoin50Amount, moneyIndex, 20);
			} else if (currentCoin50Amount > 20 && currentCoin50Amount <= 29) {
				CreateMoney (coin50Prefab, coin50Row3Parent, currentCoin50Amount, moneyIndex, 10);
			}
		}

		coin50IndicatorLabelObject.GetComponent<UILabel> ().text = currentCoin50Amount.ToString ();

		CalculateTotalMoney ();
	}


	/// <summary>
	/// Story card path: plays the scripted hand demo, which sets up the first question when it
	/// finishes.
	/// </summary>
	public void OnClickStoryPlayGameButton ()
	{
		storyCardPanel.SetActive (false);
		StartCoroutine (StartTutorialAnimation ());
	}

	/// <summary>
	/// StopAllCoroutines cancels the demo before it reaches its own SetUpQuestion call, so the
	/// first question is set up only once. It also stops any other coroutine running on this
	/// component.
	/// </summary>
	public void OnClickSkipTutorialButton ()
	{
		StopAllCoroutines ();

		gamePanel.SetActive (true);
		SetUpQuestion ();
	}

	private void OnOffAllInteractiveTutorialObjects (bool in_isOnOff)
	{
		tutorialObjectsScript.submitButtonHighlightObject.SetActive (in_isOnOff);
		tutorialObjectsScript.questionHighlightObject.SetActive (in_isOnOff);
		tutorialObjectsScript.optionHighlightObject.SetActive (in_isOnOff);
	}

	//////////////////////////////interactive tutorial stuff
	IEnumerator StartTutorialAnimation ()
	{
		// A scripted demo that takes no input. A hand tweens to the 1 bill, 10 coin and 5 coin
		// demo buttons, marking each with a count of 1, and then to submit; the waits add up to
		// 11.4 seconds before the game panel opens.
		tutorialQuestionLabelObject.GetComponent<TweenScale> ().enabled = true;
		tutorialLabelObject.GetComponent<UILabel> ().text = "Based on questions";
		yield return new WaitForSeconds (3.0f);

		tutorialQuestionLabelObject.GetComponent<TweenScale> ().enabled = false;
		tutorialLabelObject.GetComponent<UILabel> ().text = "Put same amount of money";
		TweenPosition.Begin (tutorialHandObject, 1.0f, tutorialBill1ButtonObject.transform.localPosition);

		yield return new WaitForSeconds (1.0f);

		tutorialBill1ButtonObject.GetComponent<UI2DSprite> ().color = Color.grey;
		tutorialBill1LabelObject.GetComponent<UILabel> ().text = "1";
		tutorialBill1SpriteObject.SetActive (true);

		yield return new WaitForSeconds (0.2f);

		tutorialBill1ButtonObject.GetComponent<UI2DSprite> ().color = Color.white;

		TweenPosition.Begin (tutorialHandObject, 1.0f, tutorialCoin10ButtonObject.transform.localPosition);

		yield return new WaitForSeconds (1.0f);

		tutorialCoin10ButtonObject.GetComponent<UI2DSprite> ().color = Color.grey;
		tutorialCoin10LabelObject.GetComponent<UILabel> ().text = "1";
		tutorialCoin10SpriteObject.SetActive (true);

		yield return new WaitForSeconds (0.2f);

		tutorialCoin10ButtonObject.GetComponent<UI2DSprite> ().color = Color.white;

		TweenPosition.Begin (tutorialHandObject, 1.0f, tutorialCoin5ButtonObject.transform.localPosition);

		yield return new WaitForSeconds (1.0f);

		tutorialCoin5ButtonObject.GetComponent<UI2DSprite> ().color = Color.grey;
		tutorialCoin5LabelObject.GetComponent<UILabel> ().text = "1";
		tutorialCoin5SpriteObject.SetActive (true);

		yield return new WaitForSeconds (1.0f);

		tutorialLabelObject.GetComponent<UILabel> ().text = "Click Submit";
		TweenPosition.Begin (tutorialHandObject, 1.0f, tutorialSubmitButtonObject.transform.localPosition);

		yield return new WaitForSeconds (1.0f);

		tutorialSubmitButtonObject.GetComponent<UI2DSprite> ().color = Color.grey;

		yield return new WaitForSeconds (3.0f);

		gamePanel.SetActive (true);
		SetUpQuestion ();
	}

	IEnumerator StartInteractiveTutorialAnimation ()
	{
		// Turns on the highlights and the instruction text first, then lays out the dummy question
		// after a short wait.
		OnOffAllInteractiveTutorialObjects (true);

		tutorialObjectsScript.SetupTutorialLabelPanel ();
		tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialText1);

		yield return new WaitForSeconds (0.1f);

		SetUpInteractiveTutorialQuestion ();
	}

	IEnumerator StartTutorialFeedbackAnimation (bool in_isCorrect)
	{
		// Hiding submit and reset blocks further submits while the feedback plays; on a wrong
		// answer, SetUpInteractiveTutorialQuestion turns submit back on.
		OffAllButtons ();

		if (in_isCorrect) {
			OnOffAllInteractiveTutorialObjects (false);
			tutorialObjectsScript.SetupContinueGameLabelPanel (tutorialCorrectFeedbackString);
			gameObject.GetComponent<AudioSource> ().PlayOneShot (correctAudio);
			yield return new WaitForSeconds (0.1f);
		} else {
			tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialWrongFeedbackString);
			gameObject.GetComponent<AudioSource> ().PlayOneShot (wrongAudio);
			yield return new WaitForSeconds (1.0f);
			// Clears the laid money and shows the same dummy question again, so the tutorial
			// repeats until it is answered correctly.
			SetUpInteractiveTutorialQuestion ();
			yield return new WaitForSeconds (1.0f);
			tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialText1);
		}
	}

	//////////////////////////////interactive tutorial stuff

	private void SetUpInteractiveTutorialQuestion ()
	{
		// Unlike SetUpQuestion, this shows no reset button, plays no present animation and leaves
		// currentQuestionIndex and isGaming unchanged.
		Debug.Log ("set up tutorial question");

		ResetQuestion ();
		OffAllButtonsParent ();
		OffAllButtons ();

		SetUpDummyData ();
		OnOffButton (submitButtonObject, true);
	}

	private void SetUpQuestion ()
	{
		Debug.Log ("set up question: " + currentQuestionIndex);

		// Indices 0 to 4 give five questions. The response must hold at least five, because the
		// code below indexes the list directly.
		if (currentQuestionIndex > 4) {
			Debug.Log ("5th questions already!!");
			StartCoroutine (StartCalculateResult ());

			return;
		}

		Debug.Log ("set up question: " + currentQuestionIndex + ", diff: " + sQuestions.data.questions [currentQuestionIndex].difficulty);

		// Order matters: clearing the money and hiding every button group before
		// SetUpRealDataQuestion leaves only the group for this question's options active.
		ResetQuestion ();
		OffAllButtonsParent ();
		OffAllButtons ();
		// The present slides in from x = -1500; StartPresentInAnimation resets its scale because a
		// correct answer shrinks it.
		StartCoroutine (StartPresentInAnimation ());
	
		SetUpRealDataQuestion ();

		OnOffButton (submitButtonObject, true);
		OnOffButton (resetButtonObject, true);
		
		// Starts the time bonus countdown in Update, or keeps it running.
		isGaming = true;
	}

	private void SetUpDummyData ()
	{
		//Temp question 0.90
		questionLabelObject.GetComponent<UILabel> ().text = "0.90";
		
		// 90 hundredths matches the 0.90 label. One 50 coin and four 10 coins, or any other mix
		// that sums to 90, is accepted.
		questionAmount = 90;
		Debug.Log ("questionAmount: " + questionAmount);
		
		billAndCoinButtonsParent.SetActive (true);
		bill1IndicatorParent.SetActive (true);
		bill5IndicatorParent.SetActive (true);
		coin1IndicatorParent.SetActive (true);
		coin10IndicatorParent.SetActive (true);
		coin5IndicatorParent.SetActive (true);
		coin50IndicatorParent.SetActive (true);
	}

	private void SetUpRealDataQuestion ()
	{
		string question = sQuestions.data.questions [currentQuestionIndex].question;
		// Drops the first character of the question text and then removes the decimal point, which
		// turns the amount into hundredths. Example: a question whose text after the first
		// character is 1.25 gives 125.
		string questionAmountStr = question.Remove (0, 1);

		questionLabelObject.GetComponent<UILabel> ().text = question;

		//question convert to int
		questionAmountStr = questionAmountStr.Replace (".", string.Empty);
		questionAmount = int.Parse (questionAmountStr);
		
		Debug.Log ("questionAmount: " + questionAmount);

		// Each of the three flag combinations turns on one button group. With both flags 0 no
		// group is shown, since OffAllButtonsParent has already hidden them all.
		if (sQuestions.data.questions [currentQuestionIndex].option_bill == 1 && sQuestions.data.questions [currentQuestionIndex].option_coin == 1) {
			billAndCoinButtonsParent.SetActive (true);
			bill1IndicatorParent.SetActive (true);
			bill5IndicatorParent.SetActive (true);
			coin1IndicatorParent.SetActive (true);
			coin10IndicatorParent.SetActive (true);
			coin5IndicatorParent.SetActive (true);
			coin50IndicatorParent.SetActive (true);
		} else if (sQuestions.data.questions [currentQuestionIndex].option_bill == 1 && sQuestions.data.questions [currentQuestionIndex].option_coin == 0) {
			billOnlyButtonsParent.SetActive (true);
			bill1IndicatorParent.SetActive (true);
			bill5IndicatorParent.SetActive (true);

			coin1IndicatorParent.SetActive (false);
			coin10IndicatorParent.SetActive (false);
			coin5IndicatorParent.SetActive (false);
			coin50IndicatorParent.SetActive (false);
		} else if (sQuestions.data.questions [currentQuestionIndex].option_bill == 0 && sQuestions.data.questions [currentQuestionIndex].option_coin == 1) {
			coinOnlyButtonsParent.SetActive (true);
			bill1IndicatorParent.SetActive (false);
			bill5IndicatorParent.SetActive (false);

			coin1IndicatorParent.SetActive (true);
			coin10IndicatorParent.SetActive (true);
			coin5IndicatorParent.SetActive (true);
			coin50IndicatorParent.SetActive (true);
		}
	}

	/// <summary>
	/// True only for counts above 29.
	/// </summary>
	private bool CheckIsReachMax (int in_moneyAmount)
	{
		bool isReachMax = false;

		if (in_moneyAmount > 29) {
			isReachMax = true;
		} else {
			isReachMax = false;
		}

		return isReachMax;
	}

	private void AddMoney (GameObject[] in_objectArray, int in_index)
	{
		in_objectArray [in_index].SetActive (true);
	}

	/// <summary>
	/// Spawns one money sprite under a row container and tags it so RemoveAllLayMoney can find it.
	/// Pieces stack upward by 10 units per index, with index 0 (the tenth piece) at y = 100. Depth
	/// is base plus index, but counts of 10, 20 and 30 get base plus 10, so later pieces in a row
	/// draw over earlier ones. Example: the 13th piece gets y = 30 and depth 23, and the 20th gets
	/// y = 100 and depth 30.
	/// </summary>
	private void CreateMoney (GameObject in_prefab, GameObject in_parent, int in_totalAmount, int in_index, int in_depthIndex)
	{
		Debug.Log ("create money for: " + in_prefab.name + ", with index: " + in_index);

		GameObject createdMoney = Instantiate (in_prefab);
		Vector3 posisition = new Vector3 (0.0f, in_index * 10, 1.0f);

		if (in_index == 0) {
			posisition = new Vector3 (0.0f, 100.0f, 1.0f);
		}

		createdMoney.transform.parent = in_parent.transform;
		createdMoney.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		createdMoney.transform.localPosition = posisition;
		// All laid money is later found and destroyed by this tag, so a change here must be
		// matched in RemoveAllLayMoney.
		createdMoney.tag = "Eight";

		if (in_totalAmount == 10 || in_totalAmount == 20 || in_totalAmount == 30) {
			createdMoney.GetComponent<UI2DSprite> ().depth = in_depthIndex + 10;
		} else {
			createdMoney.GetComponent<UI2DSprite> ().depth = in_depthIndex + in_index;
		}
	}

	/// <summary>
	/// Converts piece counts to hundredths: a 1 bill is 100, a 5 bill is 500, and the coins count
	/// 1, 5, 10 and 50. Example: one 1 bill, two 10 coins and one 5 coin make 125.
	/// </summary>
	private void CalculateTotalMoney ()
	{
		int bill1TotalAmount = currentBill1Amount * 100;
		int bill5TotalAmount = currentBill5Amount * 500;
		int coin1TotalAmount = currentCoin1Amount;
		int coin10TotalAmount = currentCoin10Amount * 10;
		int coin5TotalAmount = currentCoin5Amount * 5;
		int coin50TotalAmount = currentCoin50Amount * 50;

		currentTotalMoneyAmount = bill1TotalAmount + bill5TotalAmount + coin1TotalAmount + coin10TotalAmount + coin5TotalAmount + coin50TotalAmount;

		Debug.Log ("currentTotalMoneyAmount: " + currentTotalMoneyAmount);
	}

	private void CheckAnswer ()
	{
		OnOffButton (submitButtonObject, false);
		OnOffButton (resetButtonObject, false);

		// Formats the total in hundredths as a decimal string for the answer record. For example,
		// 5 becomes 0.05, 90 becomes 0.90, 125 becomes 1.25, 1250 becomes 12.50 and 12500 becomes
		// 125.00, while 0 becomes 0.00; longer values stay as plain digits.
		string answer = currentTotalMoneyAmount.ToString ();
		if (answer.Length == 1) {
			answer = answer.Insert (0, "0.0");
		} else if (answer.Length == 2) {
			answer = answer.Insert (0, "0.");
		} else if (answer.Length == 3) {
			answer = answer.Insert (1, ".");
		} else if (answer.Length == 4) {
			answer = answer.Insert (2, ".");
		} else if (answer.Length == 5) {
			answer = answer.Insert (3, ".");
		}

		Debug.Log ("convertedAnswer: " + answer);

		// Correctness compares the integer totals; the formatted string is only stored with the
		// answer.
		if (currentTotalMoneyAmount == questionAmount) {
			Debug.Log ("Correct");
			StartCoroutine (StartFeedbackAnimation (true, answer));
		} else {
			Debug.Log ("Wrong");
			StartCoroutine (StartFeedbackAnimation (false, answer));
		}
	}

	private void CheckTutorialAnswer ()
	{
		OnOffButton (submitButtonObject, false);
		OnOffButton (resetButtonObject, false);

		// Same formatting as CheckAnswer, but here the string is only logged.
		string answer = currentTotalMoneyAmount.ToString ();
		if (answer.Length == 1) {
			answer = answer.Insert (0, "0.0");
		} else if (answer.Length == 2) {
			answer = answer.Insert (0, "0.");
		} else if (answer.Length == 3) {
			answer = answer.Insert (1, ".");
		} else if (answer.Length == 4) {
			answer = answer.Insert (2, ".");
		} else if (answer.Length == 5) {
			answer = answer.Insert (3, ".");
		}

		Debug.Log ("tutorial convertedAnswer: " + answer);

		if (currentTotalMoneyAmount == questionAmount) {
			Debug.Log ("Correct");
			StartCoroutine (StartTutorialFeedbackAnimation (true));
		} else {
			Debug.Log ("Wrong");
			StartCoroutine (StartTutorialFeedbackAnimation (false));
		}
	}

	/// <summary>
	/// Destroys every laid piece, zeroes all counts and the total, and resets the six count labels,
	/// so the board and the stored state agree again.
	/// </summary>
	private void ResetQuestion ()
	{
		RemoveAllLayMoney ();

		currentBill1Amount = 0;
		currentBill5Amount = 0;
		currentCoin1Amount = 0;
		currentCoin10Amount = 0;
		currentCoin5Amount = 0;
		currentCoin50Amount = 0;
		currentTotalMoneyAmount = 0;

		SetUpIndicatorLabel (bill1IndicatorLabelObject, 0);
		SetUpIndicatorLabel (bill5IndicatorLabelObject, 0);
		SetUpIndicatorLabel (coin1IndicatorLabelObject, 0);
		SetUpIndicatorLabel (coin10IndicatorLabelObject, 0);
		SetUpIndicatorLabel (coin5IndicatorLabelObject, 0);
		SetUpIndicatorLabel (coin50IndicatorLabelObject, 0);
	}

	private void SetUpIndicatorLabel (GameObject in_indicatorObject, int in_value)
	{
		in_indicatorObject.GetComponent<UILabel> ().text = in_value.ToString ();
	}

	private void RemoveAllLayMoney ()
	{
		// Destroy all laid money objects by their tag.
		GameObject[] childs = GameObject.FindGameObjectsWithTag ("Eight");
		// The search covers the whole scene, so every object with this tag is destroyed, not only
		// children of the row containers. Destroy takes effect at the end of the frame.
		foreach (GameObject child in childs) {
			Destroy (child);
		}
	}

	private void OffAllButtons ()
	{
		resetButtonObject.SetActive (false);
		submitButtonObject.SetActive (false);
	}

	private void OffAllButtonsParent ()
	{
		coinOnlyButtonsParent.SetActive (false);
		billOnlyButtonsParent.SetActive (false);
		billAndCoinButtonsParent.SetActive (false);
	}

	private void OnOffButton (GameObject in_buttonObject, bool in_isOn)
	{
		// Turning a button on also resets its tint to white.
		if (in_isOn) {
			in_buttonObject.SetActive (true);
			in_buttonObject.GetComponent<UI2DSprite> ().color = Color.white;
		} else {
			in_buttonObject.SetActive (false);
		}
	}

	//animation
	IEnumerator StartPresentInAnimation ()
	{
		// Undoes the scale and position left by the previous feedback before the present slides
		// in.
		presentButtonObject.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		presentButtonObject.transform.localPosition = new Vector3 (-1500.0f, 150.0f, 0.0f);

		TweenPosition.Begin (presentButtonObject, 0.5f, new Vector3 (0.0f, 150.0f, 0.0f));
		gameObject.GetComponent<AudioSource> ().PlayOneShot (presentMovingAudio);

		yield return new WaitForSeconds (0.5f);
	}

	IEnumerator StartFeedbackAnimation (bool in_isCorrect, string in_answerString)
	{
		// Records which question is being answered before the animation starts; the entry is added
		// to userAnswerArray only after the animation, together with its correct flag.
		userAnswer = new AnswerP125 ();
	        userAnswer.question_id = sQuestions.data.questions[currentQuestionIndex].id;
	        userAnswer.answer = in_answerString;

		feedbackPanel.SetActive (true);

		// Correct answer: the light fades in, the present shrinks and rises toward y = 500, and
		// then the positive card plays; the whole sequence takes four seconds.
		if (in_isCorrect) {
			ufoLightSpriteObject.SetActive (true);
			ufoLightSpriteObject.GetComponent<UI2DSprite> ().alpha = 0.0f;
			TweenAlpha.Begin (ufoLightSpriteObject, 0.5f, 0.5f, 0.0f);

			yield return new WaitForSeconds (1.0f);

			gameObject.GetComponent<AudioSource> ().PlayOneShot (absorbingPresentAudio);
			TweenScale.Begin (presentButtonObject, 1.0f, new Vector3 (0.1f, 0.1f, 0.1f));
			TweenPosition.Begin (presentButtonObject, 1.0f, new Vector3 (0.0f, 500.0f, 0.0f));

			yield return new WaitForSeconds (1.0f);

			gameObject.GetComponent<AudioSource> ().PlayOneShot (correctAudio);
			pFeedbackCardObject.SetActive (true);
			pFeedbackCardObject.GetComponent<Animator> ().enabled = true;
			yield return new WaitForSeconds (2.0f);

			TweenAlpha.Begin (ufoLightSpriteObject, 0.3f, 0.0f, 0.0f);

			pFeedbackCardObject.GetComponent<Animator> ().enabled = false;
			pFeedbackCardObject.SetActive (false);

			userAnswer.correct = 1;
			userCorrectCount++;

		} else {
			// Wrong answer: the present slides back off-screen to x = -1500 while the negative
			// card plays for two seconds.
			presentButtonObject.transform.localPosition = new Vector3 (0.0f, 150.0f, 0.0f);
			TweenPosition.Begin (presentButtonObject, 1.0f, new Vector3 (-1500.0f, 150.0f, 0.0f));
			gameObject.GetComponent<AudioSource> ().PlayOneShot (presentMovingAudio);
			gameObject.GetComponent<AudioSource> ().PlayOneShot (wrongAudio);

			nFeedbackCardObject.SetActive (true);
			nFeedbackCardObject.GetComponent<Animator> ().enabled = true;
			yield return new WaitForSeconds (2.0f);

			nFeedbackCardObject.GetComponent<Animator> ().enabled = false;
			nFeedbackCardObject.SetActive (false);

			userAnswer.correct = 0;
		}

		// The progress bar, answer list and score label are updated only after the animation. The
		// label shows 1000 per correct answer, so 3 correct shows 3000.
		progressBarPanel.GetComponent<ProgressBar> ().UpdateProgressBar(currentQuestionIndex, in_isCorrect);
		userAnswerArray.Add (userAnswer);
		feedbackPanel.SetActive (false);
		userScoreLabelObject.GetComponent<UILabel> ().text = (userCorrectCount * 1000).ToString ();

		yield return new WaitForSeconds (1.0f);

		// In accuracy mode, one wrong answer ends the round at once. The correct count is
		// cleared first, so the round is scored as zero correct. The index is not advanced in this
		// branch.
		if (!in_isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
			userCorrectCount = 0;
			StartCoroutine (StartCalculateResult ());
		} else {
			currentQuestionIndex++;
			SetUpQuestion ();
		}

	}

	public void GETQuestion ()
	{
		// The callback is registered before the request coroutine starts. If no difficulty was
		// saved, the string NULL is sent.
		ServerRequest sr = new ServerRequest ();
		sr.Callback_GET += ConvertedReturnGETJSON;

		StartCoroutine (sr.wwwGETQuestion(planetID,PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
	}

	void ConvertedReturnGETJSON (string jsonStr)
	{
		print ("jsonStr : " + jsonStr);

		// Every line below reads from sQuestions.data, so the response must contain it.
		sQuestions = JsonConvert.DeserializeObject<JsonResponseP125> (jsonStr);

	        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString ();
	        // Stores the server's difficulty for this planet through GameSetting.
	        GameSetting.SetPlanetDiff (planetID, playerCurrentDifficulty);

	        // The world score label gets the first top score only when the game is online and the
	        // list is not empty; offline it shows Offline. This label text is later handed to the
	        // result page.
	        if(GameSetting.isOnline()){
	        	if(sQuestions.data.planet_top_score.Count != 0){
			        worldScoreLabelObject.GetComponent<UILabel> ().text = sQuestions.data.planet_top_score [0].score.ToString ();
			        resultPanel.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
	        	}
	  	}else{
	  		worldScoreLabelObject.GetComponent<UILabel> ().text = "Offline";
	  	}

		// Opens the tutorial prompt, which leads on to the first question.
		OnStoryPanelAfterGetQuestion ();
	}

	private IEnumerator StartCalculateResult ()
	{

		// Stops the time bonus countdown and any sound on this object's AudioSource before
		// scoring.
		isGaming = false;
		gameObject.GetComponent<AudioSource> ().Stop ();

	        diff = sQuestions.data.status.difficulty.ToString ();

		yield return new WaitForSeconds (0.3f);

		Debug.Log ("game end and calculating score");

		////////////// special game error 
		GameResult gr = new GameResult ();
		// Scores the round from the planet id, the difficulty, the correct count, the index
		// reached and the remaining time bonus. After five questions the index is 5. An
		// accuracy-mode failure instead passes the index of the failed question, with a correct
		// count of zero.
		gr = GameUtilZap.calculateGameResult (sQuestions.data.planet.id.ToString (), diff, userCorrectCount, currentQuestionIndex, timeBonus, 60);
		print ("gr.userScore : " + gr.userScore);

		JsonResultP125 jr = new JsonResultP125 ();
		JSONP125Badges badges = new JSONP125Badges ();
		// The badge flags, pass status and score are sent as strings from ToString, so the flags
		// read True or False.
		badges.accuracy = gr.isAcquiredAccuracyBadge.ToString ();
		badges.speed = gr.isAcquiredSpeedBadge.ToString ();
		jr.score = gr.userScore.ToString ();
		jr.status = gr.isPassed.ToString ();
		jr.difficulty = sQuestions.data.status.difficulty.ToString ();
		jr.badges = badges;
		jr.answers = userAnswerArray;
		string serializedResult = JsonConvert.SerializeObject (jr);
		


		//POST
		ServerRequest sr = new ServerRequest ();
		// The POST reply is only printed; the result panel below is shown without waiting for it.
		sr.Callback_POST += sr_PostCallBack;

	        StartCoroutine (sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), serializedResult));


		gamePanel.SetActive (false);
		generalUIPanel.SetActive (false);
		resultPanel.SetActive (true);

		// The result page receives the computed score, accuracy, rank and badges, plus the world
		// score label text and the coin rewards from the GET response.
		resultPanel.GetComponent<ResultPageScript> ().setScore (sQuestions.data.planet.id.ToString(), gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, rankNameArr, worldScoreLabelObject.GetComponent<UILabel> ().text, sQuestions.data.coin_rewards);
	}

	void sr_PostCallBack (string postResult)
	{
		print ("postResult : " + postResult);
	}

	public void OnStoryPanelAfterGetQuestion ()
	{
		// Ends the loading state: shows the game panel with the localized story text and the
		// tutorial yes/no prompt.
		loadingPanel.SetActive (false);
		gamePanel.SetActive (true);

		storyLabelObject.GetComponent<UILabel> ().text = GameSetting.GetLocalizedString (storyTextArray);

		tutorialConfirmationPanel.SetActive (true);
	}
}
