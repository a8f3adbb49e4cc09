/*
 * Runs a five-question angle game: it fetches the questions from the server, asks whether to play
 * an interactive tutorial, then lets the player swing a satellite dish by holding a button, snaps
 * it to a multiple of ten degrees on release and checks it against the expected angle on submit.
 * Control passes from Start through GETQuestion and its callback to the tutorial choice, then
 * loops through SetUpQuestion, the submit check and the feedback coroutines until
 * StartCalculateResult posts the result and opens the result page. Update and FixedUpdate act only
 * while isGaming is true, and the dish angle lives in convertedZAngle and angleFromA, shared by
 * the moving, snapping and checking steps. currentQuestionIndex starts at 1 and indexes the
 * server's question list directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Newtonsoft.Json;

using System;

using TMPro;

public class P23GameScript : MonoBehaviour {
	/// <summary>
	/// Filled by ConvertedReturnGETJSON; question setup, answer checks and result posting all read
	/// from it, so none of them may run before the GET reply has been parsed.
	/// </summary>
	public JsonResponseP185 sQuestions;

	/// <summary>
	/// Raised by one in StartFeedbackAnimation for each correct answer; the score label shows it
	/// times 1000, so three correct answers show 3000.
	/// </summary>
	public int userCorrectCount;

	/// <summary>
	/// Gates Update and FixedUpdate: the angle labels, dish movement, snapping and the timeBonus
	/// countdown only run while this is true.
	/// </summary>
	public bool isGaming;
	/// <summary>
	/// Stays false until the first snap of a question finishes, so only that first snap slides the
	/// submit button into view and enables it; SetUpQuestion and the tutorial setup reset it.
	/// </summary>
	public bool isClickedAlign;

	/// <summary>
	/// One entry per answered question, added in StartFeedbackAnimation and sent whole as the
	/// answers of the posted result.
	/// </summary>
	public List<AnswerP185> userAnswerArray = new List<AnswerP185>();

	/// <summary>
	/// When set to ACCURACY, the first wrong answer ends the game early in StartFeedbackAnimation.
	/// </summary>
	public GameSetting.GameTypeID gameTypeID;

	private string planetID = "185";
	private string gameTitle = "Angle Align";
	/// <summary>
	/// Passed unchanged to the result page together with the rank from the calculated game result.
	/// </summary>
	private string[] rankNameArr = {"In Training","Rookie Aligner","Junior Technician","Senior Specialist",
	"Master Mechanic"};

	private string playerCurrentDifficulty;
	/// <summary>
	/// Overwritten with the server difficulty in StartCalculateResult before it is used for the
	/// score and the result page.
	/// </summary>
	private string diff = "1";
	private float multiplier;
	private float timeBonus;

	private bool isAcquiredSpeedBadge, isAcquiredAccuracyBadge, isPassed;
	private int rank;

	//story and tutorial
	private string storyTextArray = "Our satellite dish is out of alignment! Please help us adjust it to the correct frequency!";

	public Sprite[] storyCardSpriteArray;

	//interactive tutorial
	private string tutorialText1 = "Pay careful attention to the problem and hold the button to move the satellite dish.";

	//feedback
	private string tutorialWrongFeedbackString = "That's not right. Try again.";

	//feedback
	private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

	//satellite
	public bool isMovingSaterllite, isMovingLeft;
	/// <summary>
	/// Set by SnapToNearest10Degree and cleared by SnappingAngle once the dish is within half a
	/// degree of its target.
	/// </summary>
	public bool isSnapping;

	/// <summary>
	/// Raw Euler z of the dish sprite in the range 0 to under 360; a dish at euler 270 reads as 90
	/// once converted.
	/// </summary>
	public float saterlliteZAngle;
	//0 - 360 convert to 180 - 360
	public float convertedZAngle;
	//the nearest 10 degreee
	public float nearestZAngle;
	//the nearest 10 degreee but decreasing by 360
	public float snappedZAngle;
	/// <summary>
	/// The angle that is checked and recorded; it follows convertedZAngle while the dish moves and
	/// is set to the exact multiple of ten when snapping finishes.
	/// </summary>
	private float angleFromA;

	/// <summary>
	/// Degrees turned per FixedUpdate; with 50 fixed steps a second that is 100 degrees per second.
	/// </summary>
	private float rotateSpeed;

	private Quaternion moveingAngleQuaternion, previousQuaternion, nextQuaternion;

	/// <summary>
	/// Member order gives normal, slandedLeft and slandedRight the values 0, 1 and 2, the same
	/// numbers SetUpProtractorType switches on.
	/// </summary>
	public enum protractorIDEnum { normal, slandedLeft, slandedRight };

	/// <summary>
	/// Questions are read as questions[currentQuestionIndex] for values 1 to 5, so entry 0 is never
	/// read and the list must hold at least six entries; a value above 5 ends the game.
	/// </summary>
	public int currentQuestionIndex;

	//ui panels
	public GameObject gamePanel, loadingPanel, resultPanel, generalUIPanel, pauseGamePanel, progressBarPanel;
	public GameObject storyCardPanel, tutorialPanel, tutorialConfirmationPanel;

	public GameObject userScoreLabelObject, worldScoreLabelObject, questionIDLabelObject;
	public GameObject storyLabelObject, angleALabelObject, angleBLabelObject;
	public GameObject questionLabelObject;

	public GameObject saterlliteSpriteObject, saterlliteBranchSpriteObject;

	//screen display
	public GameObject screenDisplay1, screenDisplay2, screenDisplay3, screenDisplay4, screenDisplay5;

	//feedback animator
	public GameObject correctCardObject, wrongCardObject;

	//wrong screen sprite
	public Sprite wrongScreenSprite, wrongScreenSprite2;

	//tutorial
	public GameObject tutorialHandObject, tutorialSatelliteObject;
	public GameObject tutorialAlignButtonObject, tutorialSubmitButtonObject;
	public GameObject tutorialLabelObject;

	//interactive tutorial
	public bool isInteractiveTutorial;
	public GameObject rotateSaterlliteButtonObject;
	public GameObject submitButtonObject;

	public GameObject angleObjectsParent;

	public string localizedFromString;

	//privacy
	public bool isGotInternet;

	//music script
	public P23MusicScript musicControllerScript;

	//tutorial gameobjects script
	public TutorialObjectsManagerScript tutorialObjectsScript;

	private void Awake(){
		Debug.Log ("Angle game awaked");
	}

	// Use this for initialization
	void Start (){
		playerCurrentDifficulty = GameSetting.GetPlanetDiff (planetID);
		print ("playerDiff : " + playerCurrentDifficulty);

		//initial parameter
		rotateSpeed = 2;
		// Starting at 1 rather than 0 matches both the direct list indexing and the screenDisplay1
		// to screenDisplay5 cases.
		currentQuestionIndex = 1;
		isGaming = false;

		//play bmg n timebonus
		musicControllerScript.RunningBMGAudio();
		Time.timeScale = 1;
		// Counted down in FixedUpdate only while isGaming is true, so time spent in tutorials and
		// feedback pauses is not deducted.
		timeBonus = 240;

		//set localized string ~
		localizedFromString = I2.Loc.ScriptLocalization.Get("from");
		Debug.Log (localizedFromString);

		//disable button
		rotateSaterlliteButtonObject.GetComponent<UIButton> ().isEnabled = false;
		submitButtonObject.GetComponent<UIButton> ().isEnabled = false;
		questionLabelObject.GetComponent<UILabel>().text = string.Empty;
		OnOffAllInteractiveTutorialObjects (false);

		//all panel setting
		storyCardPanel.SetActive(false);
		resultPanel.SetActive(false);
		tutorialPanel.SetActive (false);
		gamePanel.SetActive (true);
		// The loading panel stays up until ConvertedReturnGETJSON calls
		// OnStoryTutorialPanelAfterGetQuestion.
		loadingPanel.SetActive (true);

		//get res n setUpQuestion
		GETQuestion();
	}

	void Update(){
		// The two labels always sum to 180; a converted angle of 70 shows 70° and 110°.
		if (gamePanel.activeSelf && isGaming) {
			//update angle label A n B
			angleALabelObject.GetComponent<UILabel> ().text = ((int)convertedZAngle).ToString () + "°";
			angleBLabelObject.GetComponent<UILabel> ().text = (180 - ((int)convertedZAngle)).ToString () + "°";		
		}
	}

	void FixedUpdate(){
		// Moving and snapping are exclusive here: holding the button again mid-snap takes over,
		// and the next release computes a fresh target.
		if (gamePanel.activeSelf && isGaming) {
			//if moving satellite
			if (isMovingSaterllite) {
				MovingSaterlliteTesting ();
			}

			//if not moving satelllite and snapping is true
			if (!isMovingSaterllite && isSnapping) {
				SnappingAngle ();
			}

			// In FixedUpdate Time.deltaTime returns the fixed step, so the countdown follows
			// physics time.
			timeBonus -= Time.deltaTime;
		}
	}

	//func on Ui buttons
	//////////////////////////////////////////////////////////////////
	public void OnClickYesTutorialButton(){
		//turn on tutorial
		tutorialConfirmationPanel.SetActive (false);
		// With this flag set, ClickSubmitButton routes to the tutorial check instead of
		// CheckAnswer.
		isInteractiveTutorial = true;
		StartCoroutine(StartInteractiveTutorialAnimation ());
	}

	public void OnClickNoTutorialButton(){
		tutorialConfirmationPanel.SetActive (false);
		isInteractiveTutorial = false;

		// Skipping the tutorial goes straight to question 1.
		SetUpQuestion ();
	}

	public void OnClickContinueGameButton(){
		tutorialObjectsScript.OffInteractiveTutorialMainPanel ();
		isInteractiveTutorial = false;
		SetUpQuestion ();
	}

	public void OnPressingMovingSaterlliteButton() {
		if (!isMovingSaterllite) {
			musicControllerScript.RunningAlignButtonAudio();
			// Disabling the collider keeps the player from submitting while the dish is still
			// swinging.
			submitButtonObject.GetComponent<BoxCollider2D>().enabled = false;
			submitButtonObject.GetComponent<UI2DSprite>().color = Color.grey;
			isMovingSaterllite = true;
		}
	}

	public void OnReleasingMovingSaterlliteButton(){
		if (isMovingSaterllite){
			musicControllerScript.StopButtonDisplayAudioSource();
			// Releasing re-enables the collider, but the UIButton itself stays disabled on a
			// question until its first snap completes.
			submitButtonObject.GetComponent<BoxCollider2D>().enabled = true;
			submitButtonObject.GetComponent<UI2DSprite>().color = Color.white;
			isMovingSaterllite = false;
			// angleFromA still holds the raw angle until SnappingAngle settles on the snapped
			// value.
			SnapToNearest10Degree();
		}
	}
		
	public void ClickSubmitButton(){
		musicControllerScript.RunningOkButtonAudio();
		// Both buttons are disabled so a second submit cannot start a second check; SetUpQuestion
		// re-enables only the rotate button.
		rotateSaterlliteButtonObject.GetComponent<UIButton> ().isEnabled = false;
		submitButtonObject.GetComponent<UIButton> ().isEnabled = false;

		if (isInteractiveTutorial) {
			CheckInteractiveTutorialAnswer ();
		} else {
			CheckAnswer ();
		}
	}

	public void OnClickStoryPlayGameButton(){
		storyCardPanel.SetActive (false);
		StartCoroutine (StartTutorialAnimation ());
	}

	public void OnClickSkipTutorialButton(){
		// Stops the scripted tutorial timeline so it cannot call SetUpQuestion a second time after
		// this call does.
		StopAllCoroutines ();
		tutorialPanel.SetActive (false);
		progressBarPanel.SetActive (true);
		SetUpQuestion ();
	}
	//////////////////////////////////////////////////////////////////

	//get question
	public void GETQuestion(){
		ServerRequest serverRequest = new ServerRequest ();
		// The callback is attached before the request coroutine starts so the reply cannot be
		// missed; the stored difficulty falls back to the string NULL when no preference exists.
		serverRequest.Callback_GET += ConvertedReturnGETJSON;
		StartCoroutine(serverRequest.wwwGETQuestion (planetID, PlayerPrefs.GetString("playerSelectedDiff","NULL"))); 
	}

	private void ConvertedReturnGETJSON (string jsonStr){
		print ("jsonStr : " + jsonStr);
		sQuestions = JsonConvert.DeserializeObject<JsonResponseP185> (jsonStr);

		// The server's difficulty replaces the one read in Start and is saved back for this
		// planet.
		playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
		GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

		// Only the first top-score entry is shown; an online reply with an empty list leaves the
		// label as it was, and offline mode writes Offline instead.
		if (GameSetting.isOnline ()) {
			//in case that no top score
			if (sQuestions.data.planet_top_score.Count != 0) {
				worldScoreLabelObject.GetComponent<UILabel> ().text = sQuestions.data.planet_top_score [0].score.ToString ();
				resultPanel.GetComponent<ResultPageScript> ().setWorldScore (sQuestions.data.planet_top_score [0].score.ToString ());
			} 
		} else {
			worldScoreLabelObject.GetComponent<UILabel> ().text = "Offline";
		}

		// Only after parsing does the game hide the loading panel and offer the tutorial choice.
		OnStoryTutorialPanelAfterGetQuestion ();
	}

	//start calculate the result
	IEnumerator StartCalculateResult(){
		// Clearing isGaming first stops the timeBonus countdown and any dish movement before the
		// score is computed.
		isGaming = false;
		this.gameObject.GetComponent<AudioSource> ().Stop ();
		diff = sQuestions.data.status.difficulty.ToString ();

		yield return new WaitForSeconds (0.3f);
		Debug.Log ("game end and calculating score");

		GameResult gr = new GameResult ();
		// The fourth argument counts questions reached: a normal finish leaves the index at 6 and
		// passes 5, while failing question 3 in accuracy mode leaves it at 3 and passes 2.
		gr = GameUtilZap.calculateGameResult (sQuestions.data.planet.id.ToString (), diff, userCorrectCount,(currentQuestionIndex-1), timeBonus, 60);
		print("gr.userScore : " + gr.userScore);

		//construct running result for postToServer
		JsonResultP185 jr = new JsonResultP185();
		JSONP185Badges badges = new JSONP185Badges();

		// bool.ToString yields True or False, so the badge flags and the pass status are posted as
		// those strings; the other badge fields stay null.
		badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
		badges.speed = gr.isAcquiredSpeedBadge.ToString();

		jr.score = gr.userScore.ToString();
		jr.status = gr.isPassed.ToString();
		jr.difficulty = sQuestions.data.status.difficulty.ToString();
		jr.badges = badges;
		// The list itself is assigned, so the posted answers are exactly those collected so far.
		jr.answers = userAnswerArray;

		string serializedResult = JsonConvert.SerializeObject(jr);

		ServerRequest sr = new ServerRequest ();
		sr.Callback_POST += sr_PostCallBack;

		// The result page opens right after this request starts, without waiting for the POST
		// reply.
		StartCoroutine (sr.wwwPOSTGameResult (sQuestions.data.planet.id.ToString(), serializedResult));

		resultPanel.SetActive (true);
		gamePanel.SetActive (false);
		generalUIPanel.SetActive (false);

		// The world score shown on the result page is whatever text the world score label holds,
		// including Offline.
		resultPanel.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(),gr.userAccuracy,gr.userScore,gr.rank,gr.isAcquiredSpeedBadge,
			gr.isAcquiredAccuracyBadge,gr.isPassed,diff,gameTitle,rankNameArr,
			worldScoreLabelObject.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
	}

	/// <summary>
	/// Only logs the reply; a failed post does not change what the player sees.
	/// </summary>
	private void sr_PostCallBack (string postResult){
		print ("postResult : " + postResult);
	}

	//////////////////////////////////////////////////////
	//func about story n tutorial
	//////////////////////////////////////////////////////

	public void OnStoryTutorialPanelAfterGetQuestion(){
		//turn on off main panel
		loadingPanel.SetActive (false);

		//set story label
		storyLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(storyTextArray);

		//set confirmation tutorial panel
		tutorialConfirmationPanel.SetActive (true);
	}

	//////////////////////////////////////////////////////
	//func about setup question
	//////////////////////////////////////////////////////
	public void SetUpQuestion(){
		//if user finish all questions
		if (currentQuestionIndex > 5) {
			// Reached after question 5 has been answered and the index has risen to 6.
			StartCoroutine (StartCalculateResult ());
		} else {
			Debug.Log ("setup question " + currentQuestionIndex);

			//set question on game panel
			ResetSaterliteAngle();
			// The dish is reset before the new question so a leftover angle from the last answer
			// is not carried over.
			SetUpRealDataQuestion();

			//enable rotate button
			rotateSaterlliteButtonObject.GetComponent<UIButton> ().isEnabled = true;

			//set up submit button to its original position
			submitButtonObject.transform.localPosition = new Vector3(0, -1200 , 0);

			// Clearing isClickedAlign lets the first snap of this question bring the submit button
			// back into view.
			isClickedAlign = false;
			isGaming = true;
		}
	}

	/// <summary>
	/// Builds the question text and protractor placement from the current server question.
	/// </summary>
	public void SetUpRealDataQuestion(){
		userScoreLabelObject.GetComponent<UILabel> ().text = (userCorrectCount * 1000).ToString ();

		// Each occurrence of the English word from is replaced with the localized word; with no
		// localized word the raw server text is shown.
		var text = sQuestions.data.questions [currentQuestionIndex].question;

		if (localizedFromString == string.Empty || localizedFromString == null) {
			Debug.Log ("error, no localized result");
			questionLabelObject.GetComponent<UILabel> ().text = (sQuestions.data.questions [currentQuestionIndex].question).ToString ();
		} else if (localizedFromString != string.Empty && localizedFromString != null) {
			text = text.Replace ("from", localizedFromString);
			Debug.Log (text);
			questionLabelObject.GetComponent<UILabel> ().text = text;
		}
		// The plane value picks the protractor placement; it only moves the angle graphics and
		// does not change the angle that is checked.
		SetUpProtractorType(sQuestions.data.questions[currentQuestionIndex].plane);
	}

	/// <summary>
	/// Sets up the fixed tutorial question with the normal protractor; its expected answer of 90 is
	/// checked by CheckInteractiveTutorialAnswer.
	/// </summary>
	public void SetUpInteractiveTutorialQuestion(){
		ResetSaterliteAngle ();
		// Localized the same way as server questions, by replacing the word from.
		var text = "90° from A";

		//localized
		//////////////////////////////////////////////////////
		if (localizedFromString == string.Empty || localizedFromString == null) {
			Debug.Log ("error, no localized result");
			questionLabelObject.GetComponent<UILabel> ().text = text;
		} else if (localizedFromString != string.Empty && localizedFromString != null) {
			text = text.Replace ("from", localizedFromString);
			Debug.Log (text);
			questionLabelObject.GetComponent<UILabel> ().text = text;
		}
		SetUpProtractorType(0);

		//enable rotate button
		rotateSaterlliteButtonObject.GetComponent<UIButton> ().isEnabled = true;

		//set up submit button to its original position
		submitButtonObject.transform.localPosition = new Vector3(0, -1200 , 0);

		isClickedAlign = false;
		// Setting isGaming lets the player move the dish during the tutorial even though
		// currentQuestionIndex stays 1 and nothing is recorded.
		isGaming = true;	
	}
	//////////////////////////////////////////////////////
	//func about satellite
	//////////////////////////////////////////////////////
	//reset saterlliteAngle 0
	public void ResetSaterliteAngle(){
		// convertedZAngle is set to 0 while the sprite sits at -3 degrees, which reads as a
		// converted 3; the first moving step turns it to 5 and the sweep starts upward.
		convertedZAngle = 0;
		Quaternion quaternion = new Quaternion ();
		quaternion = Quaternion.Euler (0, 0, -3);
		saterlliteSpriteObject.transform.localRotation = quaternion;

		isMovingLeft = false;
	}

	//Moving
	public void MovingSaterlliteTesting(){
		//if should rotate left
		if (isMovingLeft) {
			// A positive turn raises the Euler z and so lowers convertedZAngle; a negative turn
			// raises it.
			previousQuaternion = saterlliteSpriteObject.transform.localRotation;
			saterlliteSpriteObject.transform.Rotate (Vector3.forward * rotateSpeed);
		} else if (!isMovingLeft) {
			previousQuaternion = saterlliteSpriteObject.transform.localRotation;
			saterlliteSpriteObject.transform.Rotate (Vector3.forward * (-rotateSpeed));
		}

		saterlliteZAngle = saterlliteSpriteObject.transform.localRotation.eulerAngles.z;
		// Euler z 355 gives 5 and euler z 185 gives 175, the two ends of the sweep.
		convertedZAngle = (360 - saterlliteZAngle);
		angleFromA = convertedZAngle;

		CheckSaterlliteZAngle ();
	}

	public void CheckSaterlliteZAngle() {
		// Reversing at 5 and 175 makes the dish swing back and forth between those ends for as
		// long as the button is held.
		if (convertedZAngle <= 5) {
			isMovingLeft = false;
		} else if (convertedZAngle >= 175) {
			isMovingLeft = true;
		}
	}

	/// <summary>
	/// Places the angle graphics for plane 0, 1 or 2; any other value logs an error and leaves the
	/// previous placement.
	/// </summary>
	public void SetUpProtractorType(int in_planeID){
		Debug.Log ("currentQuestionIndex: " + currentQuestionIndex + ", protractorID: " + in_planeID);

		switch (in_planeID) {
			//for normal protractor type
			case 0:
				// Normal protractor: centred and level.
				angleObjectsParent.transform.localPosition = new Vector3(0, 180, 0);

				Quaternion quaternion = new Quaternion ();
				quaternion = Quaternion.Euler (0, 0, 0);
				angleObjectsParent.transform.localRotation = quaternion;
				break;
			//for Left slanted protractor type
			case 1:
				// Left-slanted: shifted 40 units left and tilted 10 degrees.
				angleObjectsParent.transform.localPosition = new Vector3(-40, 180, 0);

				quaternion = Quaternion.Euler (0, 0, 10);
				angleObjectsParent.transform.localRotation = quaternion;
				break;
			//for Right slanted protractor type
			case 2:
				angleObjectsParent.transform.localPosition = new Vector3(40, 180, 0);

				quaternion = Quaternion.Euler (0, 0, -10);
				angleObjectsParent.transform.localRotation = quaternion;
				break;
			// Other plane values keep whatever position and rotation were set before.
			default:
				Debug.Log ("Error in setup protractor type!!");
				break;
		}
	}

	//nearest 10 degree angle
	public void SnapToNearest10Degree(){
		//find the nearest 10 degree
		nearestZAngle = Mathf.Round (convertedZAngle / 10) * 10;

		// Rounding first, then clamping: 3 rounds to 0 and becomes 10, 87 rounds to 90 and stays
		// 90, and 176 rounds to 180 and becomes 170, so the target stays between 10 and 170.
		// Mathf.Round sends halves to the even number, so 45 gives 40.
		switch ((int)nearestZAngle / 10) {
			case 0:
				// 0 is lifted to 10 so the dish never snaps flat against side A.
				nearestZAngle = 10;
				break;
			case 1:
				nearestZAngle = 10;
				break;
			case 2:
				nearestZAngle = 20;
				break;
			case 3:
				nearestZAngle = 30;
				break;
			case 4:
				nearestZAngle = 40;
				break;
			case 5:
				nearestZAngle = 50;
				break;
			case 6:
				nearestZAngle = 60;
				break;
			case 7:
				nearestZAngle = 70;
				break;
			case 8:
				nearestZAngle = 80;
				break;
			case 9:
				nearestZAngle = 90;
				break;
			case 10:
				nearestZAngle = 100;
				break;
			case 11:
				nearestZAngle = 110;
				break;
			case 12:
				nearestZAngle = 120;
				break;
			case 13:
				nearestZAngle = 130;
				break;
			case 14:
				nearestZAngle = 140;
				break;
			case 15:
				nearestZAngle = 150;
				break;
			case 16:
				nearestZAngle = 160;
				break;
			case 17:
				nearestZAngle = 170;
				break;
			// 180 is lowered to 170 so the dish never snaps flat against side B.
			case 18:
				nearestZAngle = 170;
				break;
			// A rounded value of 190 or more is kept unchanged.
			default:
				Debug.Log ("error nearest calculation!!");
				break;
		}

		//calculate snappedZAngle by reducing it 360
		snappedZAngle = 360 - nearestZAngle;

		//start snapping
		isSnapping = true;
	}

	/// <summary>
	/// Called each FixedUpdate while snapping; it re-reads the current angle before moving so the
	/// stop test uses the real sprite rotation.
	/// </summary>
	public void SnappingAngle(){
		saterlliteZAngle = saterlliteSpriteObject.transform.localRotation.eulerAngles.z;
		convertedZAngle = (360 - saterlliteZAngle);

		previousQuaternion = saterlliteSpriteObject.transform.localRotation;
		nextQuaternion = Quaternion.Euler (0, 0, snappedZAngle);
		// Each step covers a fixed share of the remaining turn, 5 times the step length, or 10
		// percent at 0.02 seconds, so the dish slows as it nears the target.
		saterlliteSpriteObject.transform.localRotation = Quaternion.Slerp (previousQuaternion, nextQuaternion, 5*Time.deltaTime);

		// Within half a degree the angle is forced to the exact multiple of ten, which lets
		// CheckAnswer compare floats with ==.
		if (Mathf.Abs (convertedZAngle - nearestZAngle) <= 0.5) {
			convertedZAngle = nearestZAngle;
			angleFromA = convertedZAngle;

			isSnapping = false;
			Debug.Log ("Finish snapping!!");

			// Only the first finished snap of a question slides the submit button up and enables
			// it.
			if (!isClickedAlign) {
				//tween the submit button to the appropriate position
				TweenPosition.Begin (submitButtonObject, 0.5f, new Vector3 (0, -765, 0));
				//enable submit button
				submitButtonObject.GetComponent<UIButton>().isEnabled = true;

				isClickedAlign = true;
			}
		}
	}

	private void CheckAnswer(){
		// Server answers are stored in tens, so an answer of 9 expects the dish at 90 degrees.
		if (angleFromA == (sQuestions.data.questions [currentQuestionIndex].answer * 10)) {
			Debug.Log ("correct~~");
			musicControllerScript.RunningCorrectScreenAudio ();
			StartCoroutine (StartDisplayScreenAnimation (true));
		} else {
			Debug.Log ("wrong!!");
			musicControllerScript.RunningWrongScreenAudio ();
			StartCoroutine (StartDisplayScreenAnimation (false));
		}
	}

	private void CheckInteractiveTutorialAnswer(){
		// The tutorial always expects 90 degrees, matching its fixed question text.
		if (angleFromA == 90.0f) {
			Debug.Log ("interactive tutorial correct");
			StartCoroutine (StartCorrectInteractiveTutorialFeedback ());
		} else {
			Debug.Log ("interactive tutorial wrong");
			StartCoroutine (StartWrongInteractiveTutorialFeedback ());
		}
	}
	//////////////////////////////////////////////////////
	//func about ui
	//////////////////////////////////////////////////////
	private void OnOffAllInteractiveTutorialObjects(bool in_isOnOff){
		// Turns the three tutorial highlights on or off together.
		tutorialObjectsScript.submitButtonHighlightObject.SetActive (in_isOnOff);
		tutorialObjectsScript.optionHighlightObject.SetActive (in_isOnOff);
		tutorialObjectsScript.questionHighlightObject.SetActive (in_isOnOff);
	}
	//////////////////////////////////////////////////////
	//func about animation
	//////////////////////////////////////////////////////
	//start story n tutorial animation

	IEnumerator StartTutorialAnimation(){
		// Plays a fixed walkthrough of about 7.5 seconds, then starts question 1 unless
		// OnClickSkipTutorialButton stops it first.
		string localizedText = "text~~";

		tutorialPanel.SetActive (true);

		//position for first action of "Press button to rotate satellite"
		TweenPosition.Begin (tutorialHandObject, 1.0f, tutorialAlignButtonObject.transform.localPosition);

		localizedText = GameSetting.GetLocalizedString ("Press button to rotate satellite");
		Debug.Log ("localizedText : " + localizedText);
		tutorialLabelObject.GetComponent<UILabel> ().text = localizedText;
		// WaitForSeconds counts scaled time, so the waits below only advance while timeScale is
		// above zero.
		Time.timeScale = 1;

		yield return new WaitForSeconds (1.5f);

		//display button color
		tutorialAlignButtonObject.GetComponent<UI2DSprite>().color = Color.grey;

		localizedText = GameSetting.GetLocalizedString ("Long press button until desired angle");
		Debug.Log ("localizedText : " + localizedText);
		tutorialLabelObject.GetComponent<UILabel> ().text = localizedText;

		//position for second action of "Long press button until desired angle"
		Quaternion tutorialQuaternion = Quaternion.Euler(0, 0, 0);
		TweenRotation.Begin (tutorialSatelliteObject, 2.0f, tutorialQuaternion);

		yield return new WaitForSeconds (2.5f);

		//reset button color
		tutorialAlignButtonObject.GetComponent<UI2DSprite>().color = Color.white;

		//position for third action of "Click Submit"
		TweenPosition.Begin (tutorialHandObject, 1.0f, tutorialSubmitButtonObject.transform.localPosition);

		localizedText = GameSetting.GetLocalizedString ("Click Submit");
		Debug.Log ("localizedText : " + localizedText);
		tutorialLabelObject.GetComponent<UILabel> ().text = localizedText;

		yield return new WaitForSeconds (1.5f);

		//change color
		tutorialSubmitButtonObject.GetComponent<UI2DSprite>().color = Color.grey;

		yield return new WaitForSeconds (2.0f);

		//turn off tutorial panel
		tutorialPanel.SetActive (false);
		// The tutorial panel is hidden before the first question is set up.
		SetUpQuestion ();
	}

	/// <summary>
	/// The short wait lets the confirmation panel close before the highlights and tutorial prompt
	/// appear.
	/// </summary>
	IEnumerator StartInteractiveTutorialAnimation(){
		yield return new WaitForSeconds (0.1f);
		OnOffAllInteractiveTutorialObjects (true);

		//set up
		tutorialObjectsScript.SetupTutorialLabelPanel ();

		//step 1
		tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialText1);
		// The game continues only through the continue button shown after a correct answer.
		SetUpInteractiveTutorialQuestion ();
	}

	/// <summary>
	/// Shows the wrong message, resets the dish after one second, and restores the original prompt
	/// two seconds later.
	/// </summary>
	IEnumerator StartWrongInteractiveTutorialFeedback(){
		//display wrong text n play np audio
		tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialWrongFeedbackString);
		musicControllerScript.RunningNFeedbackAudio ();

		yield return new WaitForSeconds (1.0f);

		//set up the game up again
		SetUpInteractiveTutorialQuestion ();

		yield return new WaitForSeconds (2.0f);

		//display tutorial text 1 again
		tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialText1);
	}

	/// <summary>
	/// Hides the highlights and shows the continue panel; OnClickContinueGameButton then clears the
	/// tutorial flag and starts question 1.
	/// </summary>
	IEnumerator StartCorrectInteractiveTutorialFeedback(){
		//off all interactive objects
		OnOffAllInteractiveTutorialObjects (false);

		//display tutorial text n play p audio 
		tutorialObjectsScript.SetupContinueGameLabelPanel (tutorialCorrectFeedbackString);
		musicControllerScript.RunningPFeedbackAudio ();

		yield return new WaitForSeconds (0.1f);
	}

	//start display answer result
	IEnumerator StartDisplayScreenAnimation(bool in_isAnswerCorrect){
		// Both buttons stay disabled for the whole feedback sequence, about three seconds from
		// submit to the next question.
		rotateSaterlliteButtonObject.GetComponent<UIButton> ().isEnabled = false;
		submitButtonObject.GetComponent<UIButton> ().isEnabled = false;

		// Each question lights its own screen, from screenDisplay1 for question 1 to
		// screenDisplay5 for question 5.
		switch (currentQuestionIndex) {
			case 1:
				StartCoroutine(StartFeedbackScreenDisplay(screenDisplay1, in_isAnswerCorrect));
				break;
			case 2:
				StartCoroutine(StartFeedbackScreenDisplay(screenDisplay2, in_isAnswerCorrect));
				break;
			case 3:
				StartCoroutine(StartFeedbackScreenDisplay(screenDisplay3, in_isAnswerCorrect));
				break;
			case 4:
				StartCoroutine(StartFeedbackScreenDisplay(screenDisplay4, in_isAnswerCorrect));
				break;
			case 5:
				StartCoroutine(StartFeedbackScreenDisplay(screenDisplay5, in_isAnswerCorrect));
				break;
			default:
				Debug.Log ("Error in displaying screen");
				break;
		}

		// The half-second wait lets the screen start lighting before the feedback card appears.
		yield return new WaitForSeconds (0.5f);
		StartCoroutine (StartFeedbackAnimation(in_isAnswerCorrect));
	}

	/// <summary>
	/// The screen fades in for 1.5 seconds, then its alpha tween is stopped and alpha forced to 1
	/// so it stays fully visible.
	/// </summary>
	IEnumerator StartFeedbackScreenDisplay(GameObject in_screenDisplay, bool in_isCorrect){
		in_screenDisplay.SetActive (true);

		yield return new WaitForSeconds (1.5f);

		//turn off tween alpha and set alpha to 1
		in_screenDisplay.GetComponent<TweenAlpha> ().enabled = false;
		in_screenDisplay.GetComponent<UI2DSprite>().alpha = 1;

		//if wrong, flicker 
		if (!in_isCorrect) {
			//change the sprite
			in_screenDisplay.GetComponent<UI2DSprite>().sprite2D = wrongScreenSprite;
			// A wrong answer swaps in the wrong sprite and starts a flicker that lasts until the
			// result page opens.
			StartCoroutine (StartScreenDisplayFlicker (in_screenDisplay));
		}

		//off lighting
		musicControllerScript.StopButtonDisplayAudioSource ();
	}

	IEnumerator StartScreenDisplayFlicker(GameObject in_screenDisplay){
		// Checks the result panel every five seconds and swaps between the two wrong sprites; each
		// wrong answer runs its own loop on its own screen.
		while (!resultPanel.activeSelf) {
			Debug.Log ("Flickering");
			yield return new WaitForSeconds (5.0f);

			if (in_screenDisplay.GetComponent<UI2DSprite>().sprite2D == wrongScreenSprite) {
				in_screenDisplay.GetComponent<UI2DSprite>().sprite2D = wrongScreenSprite2;
			} else {
				in_screenDisplay.GetComponent<UI2DSprite>().sprite2D = wrongScreenSprite;
			}
		}
	}

	//feedback animation n off screen display
	IEnumerator StartFeedbackAnimation(bool in_isCorrect){
		// Records the answer, updates the score and progress bar, then either ends the game or
		// moves to the next question.
		AnswerP185 userAnswer = new AnswerP185 ();
		//animation of feedback card for correct user answer
		if (in_isCorrect) {
			userAnswer.correct = 1;
			// The count only rises here, so tutorial answers are never counted.
			userCorrectCount++;

			//turn on p audio
			musicControllerScript.RunningPFeedbackAudio();

			//turn on correct card
			correctCardObject.SetActive (true);
			correctCardObject.GetComponent<Animator> ().enabled = true;

		} else {
			userAnswer.correct = 0;
			musicControllerScript.RunningNFeedbackAudio();

			wrongCardObject.SetActive (true);
			wrongCardObject.GetComponent<Animator> ().enabled = true;
		}

		//store userAnswer to var
		userAnswer.question_id = sQuestions.data.questions[currentQuestionIndex].id;
		userAnswer.answer = angleFromA.ToString();
		userAnswerArray.Add (userAnswer);

		yield return new WaitForSeconds (2f);

		correctCardObject.SetActive (false);
		wrongCardObject.SetActive (false);
		// The progress bar takes a zero-based slot, so question 1 updates slot 0.
		progressBarPanel.GetComponent<ProgressBar> ().UpdateProgressBar (currentQuestionIndex - 1, in_isCorrect);

		//update score display on top right
		userScoreLabelObject.GetComponent<UILabel>().text = (userCorrectCount * 1000).ToString();
		yield return new WaitForSeconds (0.5f);

		//if failed on accuracy mode
		if (!in_isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
			userCorrectCount = 0;
			StartCoroutine (StartCalculateResult ());
		} else {
			//setup next question
			currentQuestionIndex++;
			SetUpQuestion ();
		}
	}
	//////////////////////////////////////////////////////


	public class AngleQuestionClass
	{
		public string question {get; set;}
		public int difficulty {get;set;}
		public int answer {get; set;}
		public int protractorID {get; set;}

		public AngleQuestionClass(string in_question, int in_difficulty, int in_answer, int in_protractorID)
		{
			question = in_question;
			difficulty = in_difficulty;
			answer = in_answer;
			protractorID = in_protractorID;
		}
	}

	/// <summary>
	/// Newtonsoft maps JSON keys onto these property names, so they must match the server's
	/// snake_case keys exactly.
	/// </summary>
	public class JsonResponseP185
	{
		public string status { get; set; }
		public ResponseDataP185 data { get; set; }
	}

	public class ResponseDataP185
	{
		public ResponsePlanetP185 planet { get; set; }
		public ResponseStatusP185 status { get;set;}
		public ResponseCoinReward coin_rewards {get; set;}
		public List<ResponsePlanetTopScoreP185> planet_top_score { get; set; }
		public List<ResponseQuestionsP185> questions { get; set; }
	}

	public class ResponsePlanetP185
	{
		public int id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public int question_count { get; set; }
		public ResponseBadgesP185 badges { get; set; }
	}

	public class ResponseBadgesP185
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
		public string score_mul_base { get; set; }
		public string score_mul_accuracy { get; set; }
		public string score_mul_speed { get; set; }
	}

	public class ResponseStatusP185
	{
		public int star { get; set; }
		public int difficulty { get; set; }
		public int top_score { get; set; }
	}

	public class ResponsePlanetTopScoreP185
	{
		public string nickname1 { get; set; }
		public string nickname2 { get; set; }
		public string avatar { get; set; }
		public int score { get; set; }
	}

	/// <summary>
	/// answer is in tens of degrees and plane selects the protractor placement used by
	/// SetUpProtractorType.
	/// </summary>
	public class ResponseQuestionsP185
	{
		public int id { get; set; }
		public string question { get; set; }
		public int answer { get; set; }
		public int plane { get; set; }
		public int difficulty { get; set; }
		public List<QuestionSubjectP185> subject { get; set; }
	}

	//for subject elements
	public class QuestionSubjectP185
	{
		public string subject_code { get; set; }
		public string name { get; set; }
		public string description { get; set; }
	}


	/// <summary>
	/// Serialized to the posted result body; score, status and difficulty are all sent as strings.
	/// </summary>
	public class JsonResultP185
	{
		public string score { get; set; }
		public string status { get;set;}
		public string difficulty { get; set; }
		public JSONP185Badges badges { get; set; }
		public List<AnswerP185> answers { get; set; }
	}

	/// <summary>
	/// Only speed and accuracy are filled before posting; the multiplier fields stay null.
	/// </summary>
	public class JSONP185Badges
	{
		public string speed { get; set; }
		public string accuracy { get; set; }
		public string score_mul_base { get; set; }
		public string score_mul_accuracy { get; set; }
		public string score_mul_speed { get; set; }
	}

	/// <summary>
	/// correct is 1 for a right answer and 0 for a wrong one.
	/// </summary>
	public class AnswerP185
	{
		public int question_id { get; set; }
		public string answer { get; set; }
		public int correct { get; set; }
	}
}
