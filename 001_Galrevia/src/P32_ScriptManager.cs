/*
 * Runs one round of a coordinate-grid game. At start it measures the axis end markers to build a
 * ten-step grid, places snap colliders and asks the server for questions. The JSON reply sets the
 * stored difficulty and the world score label, then shows a tutorial choice. From there play goes
 * through the guided tutorial, the scripted demo or straight to the cloud animation, then into
 * SetUpQuestion. There the player drags an X and a Y laser that snap to whole grid steps and
 * submits. Each graded submit records an answer, plays feedback and advances currentQuestionIndex.
 * After five questions, or the first miss in accuracy mode, StartCalculateResult scores the round
 * and posts it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class P32_ScriptManager : MonoBehaviour {

	/// <summary>
	/// Key for this planet, used both for the locally stored difficulty and for the question
	/// request.
	/// </summary>
	string planetID = "225";

	string gameTitle = "Comradinates";
	/// <summary>
	/// Five rank titles handed to the result page together with the computed rank.
	/// </summary>
	string[] rankNameArr = new string[]{"Star Gazer", "Star Finder", "Star Mapper", "Star Player", "Interstellar Ace"};
	/// <summary>
	/// Difficulty sent to scoring; overwritten from the server response in StartCalculateResult
	/// before it is used.
	/// </summary>
	string diff = "1";

	/// <summary>
	/// Deserialized server reply; stays null until ConvertedReturnGETJSON runs, so every method
	/// that reads question data must run after the GET callback.
	/// </summary>
	JsonResponseP225 sQuestions;
	/// <summary>
	/// Replaced with a fresh instance on every graded submit, so each entry added to
	/// userAnswerArray is a separate object.
	/// </summary>
	AnswerP225 userAnswer = new AnswerP225();
	/// <summary>
	/// One entry per graded (non-tutorial) submit, sent as the answers list of the result payload.
	/// </summary>
	List<AnswerP225> userAnswerArray = new List<AnswerP225>();

	/// <summary>
	/// Raised by one per correct answer; the visible score is this times 1000, and accuracy mode
	/// zeroes it on the first miss.
	/// </summary>
	public int userCorrectCount;

	/// <summary>
	/// Gates Update: only while true does the intersection particle follow the lasers and timeBonus
	/// count down.
	/// </summary>
	public bool isGaming;

	public GameSetting.GameTypeID gameTypeID;
	private string playerCurrentDifficulty;
	private float multiplier;
	/// <summary>
	/// Starts at 240 in Start and loses Time.deltaTime each frame while isGaming, with no lower
	/// bound; the remainder is passed to scoring.
	/// </summary>
	private float timeBonus;
	private bool isAcquiredSpeedBadge;
	private bool isAcquiredAccuracyBadge;
	private bool isPassed;
	private int rank;
	public Sprite[] storyCardSpriteArray;
	/// <summary>
	/// A single string, not an array, used as the localization key for the story label.
	/// </summary>
	private string storyTextArray = "Searching for extraterrestrial intelligence. Beginning search from single plane.";

	/// <summary>
	/// Shown as the interactive tutorial instruction, and shown again after a wrong tutorial
	/// attempt.
	/// </summary>
	private string tutorialText1 = "Drag the lasers to indicate the correct coordinate.";
	private string tutorialWrongFeedbackString = "That's not right. Try again.";
	private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

	/// <summary>
	/// Local-space width of one grid step: (right.x - left.x) / 10. For example, markers at -400
	/// and 400 give 80.
	/// </summary>
	private float unitBaseX;
	private float currentDistanceX;
	/// <summary>
	/// Grid step index (0 to 10) that the X laser rests on; submit compares it directly with
	/// answer_x.
	/// </summary>
	public float nearestPointX;
	/// <summary>
	/// Laser offset from the left marker, rounded to whole local units before it is divided by
	/// unitBaseX.
	/// </summary>
	private float roundDistanceX;
	public float targetPosX;
	/// <summary>
	/// Number of grid steps; it sets the keyPointX length and is the upper clamp for nearestPointX.
	/// </summary>
	private int totalBetweenX;
	/// <summary>
	/// Rest position of the X laser; its y is kept fixed whenever the laser is moved or tweened
	/// along X.
	/// </summary>
	private Vector3 initialDraggableXPos;

	/// <summary>
	/// Local-space height of one grid step on the vertical axis: (top.y - bottom.y) / 10.
	/// </summary>
	private float unitBaseY;
	private float currentDistanceY;
	public float nearestPointY;
	private float roundDistanceY;
	public float targetPosY;
	private int totalBetweenY;
	/// <summary>
	/// Rest position of the Y laser; its x is kept fixed whenever the laser is moved along Y.
	/// </summary>
	private Vector3 initialDraggableYPos;

	/// <summary>
	/// Set by SetUpQuestion when a question presets one coordinate; EnableButtonsObject reads these
	/// to keep the locked laser's collider off.
	/// </summary>
	private bool isLockX = false;
	private bool isLockY = false;

	/// <summary>
	/// Index into the question list. Values above 4 end the round, and the value is also passed to
	/// scoring as the number of questions reached.
	/// </summary>
	public int currentQuestionIndex;

	/// <summary>
	/// Offsets from the left marker at (i + 1) * unitBaseX, so the ten entries cover steps 1 to 10
	/// and leave out the origin.
	/// </summary>
	public float[] keyPointX;
	public float[] keyPointY;

	public GameObject gamePanel;
	public GameObject loadingPanel;
	public GameObject progressBarPanel;
	public GameObject feedbackPanel;
	public GameObject resultPanel;
	public GameObject generalUIPanel;
	public GameObject tutorialPanel;
	public GameObject storyCardPanel;
	public GameObject tutorialConfirmationPanel;
	public GameObject storyLabelObject;
	public bool isInteractiveTutorial;

	/// <summary>
	/// Index 0 and 3 light at question start, 1 and 4 on a correct answer, 2 and 5 on a wrong one.
	/// </summary>
	public GameObject[] lightObjectArray = new GameObject[6];

	public GameObject[] cloudsObjectArray = new GameObject[5];
	Vector3[] cloudsInitialPosArray = new Vector3[5];

	public GameObject leftXObject;
	public GameObject rightXObject;
	public GameObject draggableXObject;
	public GameObject bottomYObject;
	public GameObject topYObject;
	public GameObject draggableYObject;

	public GameObject keyPointColliderPrefab;
	public GameObject keyPointXParent;
	public GameObject keyPointYParent;

	public GameObject originLabelObject;
	public GameObject x10LabelObject;
	public GameObject y10LabelObject;
	public GameObject submitButtonObject;

	public GameObject planetAObject;
	public GameObject planetBObject;
	public GameObject planetALabelObject;
	public GameObject planetBLabelObject;
	public GameObject intersectParticleObject;

	public GameObject questionLabelObject;
    public GameObject questionIDLabelObject;
	public GameObject userScoreLabelObject;
	public GameObject worldScoreLabelObject;
	public GameObject pFeedbackObject;
	public GameObject nFeedbackObject;
	/// <summary>
	/// Alien sprites for the positive feedback popup; one of them is chosen at random per correct
	/// answer.
	/// </summary>
	public GameObject[] pFeedbackAlienArray = new GameObject[5];

	public GameObject handSpriteObject;
	public GameObject tutorialDraggableXObject;
	public GameObject tutorialDraggableYObject;
	public GameObject tutorialSubmitButtonObject;
	public GameObject tutorialLabelObject;

	/// <summary>
	/// Plays the feedback sounds and starts the star rotation once question data has arrived.
	/// </summary>
	public P32_MusicManager musicManagerScriptObject;
	public TutorialObjectsManagerScript tutorialObjectsScript;

	public bool isGotInternet;	

	// Use this for initialization
	void Start () {

        // Seeds the difficulty from local storage; the server reply later overwrites and re-stores
        // it.
        playerCurrentDifficulty = GameSetting.GetPlanetDiff(planetID);
		print("playerDiff : " + playerCurrentDifficulty);

		// Captures the laser rest positions before the lasers are hidden, because every later
		// placement reuses their fixed axis coordinate.
		initialDraggableXPos = draggableXObject.transform.localPosition;
		initialDraggableYPos = draggableYObject.transform.localPosition;
		draggableXObject.SetActive (false);
		draggableYObject.SetActive (false);

		totalBetweenX = 10;
		// Example: left marker at x = -400 and right marker at x = 400 give unitBaseX = 80, so
		// step 3 sits at -160.
		unitBaseX = (rightXObject.transform.localPosition.x - leftXObject.transform.localPosition.x)/(float)totalBetweenX;

		totalBetweenY = 10;
		unitBaseY = (topYObject.transform.localPosition.y - bottomYObject.transform.localPosition.y)/(float)totalBetweenY;

		Debug.Log ("unitbaseX: " + unitBaseX + ", unitbaseY: " + unitBaseY);

		keyPointX = new float[totalBetweenX];
		for (int i = 0; i < keyPointX.Length; i++) {
			keyPointX [i] = (i + 1) * unitBaseX;

			// Each X snap point gets a collider tagged "One"; the Y loop below tags its colliders
			// "Two".
			GameObject groundObject = Instantiate (keyPointColliderPrefab);
			groundObject.tag = "One";
			groundObject.transform.parent = keyPointXParent.transform;
			// Assigning transform.parent keeps the world transform and so alters localScale; scale
			// is reset to 1 after parenting.
			groundObject.transform.localScale = new Vector3 (1f, 1f, 1f);
			groundObject.transform.localPosition = new Vector3 (leftXObject.transform.localPosition.x + keyPointX[i], leftXObject.transform.localPosition.y, 0f);
		}

		keyPointY = new float[totalBetweenY];
		for (int i = 0; i < keyPointY.Length; i++) {
			keyPointY [i] = (i + 1) * unitBaseY;

			GameObject groundObject = Instantiate (keyPointColliderPrefab);
			groundObject.tag = "Two";
			groundObject.transform.parent = keyPointYParent.transform;
			groundObject.transform.localScale = new Vector3 (1f, 1f, 1f);
			groundObject.transform.localPosition = new Vector3 (bottomYObject.transform.localPosition.x, bottomYObject.transform.localPosition.y + keyPointY[i], 0f);
		}

		for (int i = 0; i < cloudsObjectArray.Length; i++) {
			cloudsInitialPosArray [i] = cloudsObjectArray [i].transform.localPosition;
		}

		isGaming = false;
		currentQuestionIndex = 0;
		// The countdown begins from 240 and only runs once isGaming becomes true.
		timeBonus = 240f;

		// Disables and greys all inputs so nothing can be dragged or submitted before questions
		// are loaded.
		DisableButtonsObject ();
		isInteractiveTutorial = false;
		OnOffAllInteractiveTutorialObjects (false);

		tutorialConfirmationPanel.SetActive (false);
		tutorialPanel.SetActive (false);
		progressBarPanel.SetActive (true);
		gamePanel.SetActive (false);
		storyCardPanel.SetActive (false);
		resultPanel.SetActive (false);
		feedbackPanel.SetActive (false);
		// The loading panel stays visible until ConvertedReturnGETJSON hides it.
		loadingPanel.SetActive (true);

		// Asynchronous request; the rest of the setup continues in ConvertedReturnGETJSON when the
		// reply arrives.
		GETQuestion ();
	}

	// Update is called once per frame
	void Update () {

		if (isGaming == true) {
			// Places the particle at (X laser x, Y laser y), so it marks the crossing point every
			// frame, including while a snap tween is running.
			intersectParticleObject.transform.localPosition = new Vector3 (draggableXObject.transform.localPosition.x, draggableYObject.transform.localPosition.y, 0f);
			timeBonus -= Time.deltaTime;
		}

	}

    /// <summary>
    /// Starts the guided tutorial, whose submit is graded against the fixed point (3, 5) instead of
    /// server answers.
    /// </summary>
    public void OnClickYesTutorialButton()
    {
		tutorialConfirmationPanel.SetActive (false);
		isInteractiveTutorial = true;
        StartCoroutine(StartInteractiveTutorialAnimation());
    }

    /// <summary>
    /// Skips all tutorials and goes straight to the cloud animation, which then sets up the first
    /// question.
    /// </summary>
    public void OnClickNoTutorialButton()
    {
		tutorialConfirmationPanel.SetActive (false);
		isInteractiveTutorial = false;
		progressBarPanel.SetActive (true);
		StartCoroutine(StartCloudAnimation());
    }

	/// <summary>
	/// Clearing isInteractiveTutorial here makes later submits use the server answers and count
	/// toward the score.
	/// </summary>
	public void OnClickContinueGameButton()
    {
		tutorialObjectsScript.OffInteractiveTutorialMainPanel();
		isInteractiveTutorial = false;
		StartCoroutine(StartCloudAnimation());
    }
		
	public void OnPressingDraggableX () {

	}

	/// <summary>
	/// Snapping happens only on release; while dragging, the laser moves freely.
	/// </summary>
	public void OnReleasingDraggableX () {

		RoundUpDistanceX ();
	}

	public void OnPressingDraggableY () {
		
	}

	public void OnReleasingDraggableY () {

		RoundUpDistanceY ();
	}

	/// <summary>
	/// Disabling inputs first blocks a second submit while the feedback coroutine runs; inputs come
	/// back only when the next question is set up.
	/// </summary>
	public void OnPressingSubmitButton () {
		
		DisableButtonsObject ();

		if (isInteractiveTutorial == false) {
			// Both sides are whole grid step indices, because the snap code stores whole numbers
			// in nearestPointX/Y, so exact float equality works.
			if (nearestPointX == sQuestions.data.questions[currentQuestionIndex].answer_x && nearestPointY == sQuestions.data.questions[currentQuestionIndex].answer_y) {
				
				print ("correct~~");
				StartCoroutine (StartFeedbackAnimation (true));
			} else {
				
				print ("wrong~~");
				StartCoroutine (StartFeedbackAnimation (false));
			}
		} else {
			// The tutorial target (3, 5) matches the label set in SetUpInteractiveTutorialQuestion
			// and the scripted demo positions.
			if (nearestPointX == 3f && nearestPointY == 5f) {

				print ("correct~~");
				StartCoroutine (StartTutorialFeedbackAnimation (true));
			} else {

				print ("wrong~~");
				StartCoroutine (StartTutorialFeedbackAnimation (false));
			}
		}
	}

	/// <summary>
	/// Hides the story card and starts the scripted hand demo.
	/// </summary>
	public void OnClickStoryPlayGameButton()
	{
		storyCardPanel.SetActive (false);
		StartCoroutine (StartTutorialAnimation ());
	}

	public void OnClickSkipTutorialButton()
	{
		// Stops every coroutine this component started, which halts the scripted demo; otherwise
		// it would start a second cloud animation when it finished.
		StopAllCoroutines ();
		tutorialPanel.SetActive (false);
		progressBarPanel.SetActive(true);
		StartCoroutine(StartCloudAnimation());
	}
		
	/// <summary>
	/// Sends the planet key and the player's chosen difficulty from PlayerPrefs, or the literal
	/// string "NULL" if none is stored; the reply goes to ConvertedReturnGETJSON.
	/// </summary>
	public void GETQuestion(){

		ServerRequest sr = new ServerRequest ();
		sr.Callback_GET += ConvertedReturnGETJSON;
		StartCoroutine (sr.wwwGETQuestion (planetID, PlayerPrefs.GetString ("playerSelectedDiff", "NULL")));
	}

	void ConvertedReturnGETJSON(string jsonStr){
		print ("jsonStr : " + jsonStr);
		// Newtonsoft maps JSON keys onto the nested serialize classes below by property name.
		sQuestions = JsonConvert.DeserializeObject<JsonResponseP225>(jsonStr);

		// The difficulty returned by the server replaces the local one and is saved back for this
		// planet.
		playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString ();
        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

        if (GameSetting.isOnline()) {
			// Only the first top-score entry is shown; with an empty list the label keeps whatever
			// text it already had.
			if (sQuestions.data.planet_top_score.Count != 0) {
				worldScoreLabelObject.GetComponent<UILabel> ().text = sQuestions.data.planet_top_score [0].score.ToString ();
				resultPanel.GetComponent<ResultPageScript> ().setWorldScore (sQuestions.data.planet_top_score [0].score.ToString ());
			}
		}
		else {
			// This label text is later passed unchanged to the result page as the world score.
			worldScoreLabelObject.GetComponent<UILabel> ().text = "Offline";
		}

		// Moves on to the tutorial choice only once question data exists, because every later step
		// reads sQuestions.
		OnStoryPanelAfterGetQuestion ();
	}

	/// <summary>
	/// Ends the round: stops input timing, builds the score from correct count, questions reached
	/// and remaining timeBonus, posts the result and shows the result page.
	/// </summary>
	IEnumerator StartCalculateResult(){
		isGaming = false;
		
		this.gameObject.GetComponent<AudioSource> ().Stop ();

		diff = sQuestions.data.status.difficulty.ToString ();
		yield return new WaitForSeconds (0.3f);

		Debug.Log ("game end and calculating score");
		
		GameResult gr = new GameResult ();
		// currentQuestionIndex counts the questions reached: five after a full round, fewer when
		// accuracy mode ends early.
		gr = GameUtilZap.calculateGameResult (sQuestions.data.planet.id.ToString (), diff, userCorrectCount, currentQuestionIndex, timeBonus, 60);

		print ("gr.userScore : " + gr.userScore);
		
		JsonResultP225 jr = new JsonResultP225 ();
		JSONP225Badges badges = new JSONP225Badges ();
		// bool.ToString yields "True" or "False", which is what the payload carries for the badges
		// and the pass status.
		badges.accuracy = gr.isAcquiredAccuracyBadge.ToString ();
		badges.speed = gr.isAcquiredSpeedBadge.ToString ();
		
		jr.score = gr.userScore.ToString ();
		jr.status = gr.isPassed.ToString ();
		jr.difficulty = sQuestions.data.status.difficulty.ToString ();
		jr.badges = badges;
		jr.answers = userAnswerArray;
		
		string serializedResult = JsonConvert.SerializeObject (jr);
		
		ServerRequest sr = new ServerRequest ();
		sr.Callback_POST += sr_PostCallBack;
		// The post is not awaited; its callback only logs the reply, and the result page is shown
		// immediately.
		StartCoroutine (sr.wwwPOSTGameResult (sQuestions.data.planet.id.ToString (), serializedResult));
		
		resultPanel.SetActive (true);
		gamePanel.SetActive(false);
		generalUIPanel.SetActive (false);
		resultPanel.GetComponent<ResultPageScript> ().setScore (
			sQuestions.data.planet.id.ToString(), gr.userAccuracy, gr.userScore, gr.rank,
			gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle,
			rankNameArr, worldScoreLabelObject.GetComponent<UILabel> ().text, sQuestions.data.coin_rewards);
	}

	void sr_PostCallBack(string postResult){
		print ("postResult : " + postResult);
	}
		
	/// <summary>
	/// Called once per load, after the reply is parsed; it swaps the loading panel for the game
	/// panel and offers the tutorial.
	/// </summary>
	public void OnStoryPanelAfterGetQuestion(){
	
		loadingPanel.SetActive (false);
		gamePanel.SetActive (true);

		storyLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(storyTextArray);
		tutorialConfirmationPanel.SetActive (true);

		musicManagerScriptObject.StartRotatingMilkyStar();
	}

	/// <summary>
	/// Prepares the fixed tutorial point (3, 5): both lasers unlocked at the origin, labels and
	/// lights on and inputs enabled.
	/// </summary>
	void SetUpInteractiveTutorialQuestion(){

		Debug.Log ("set up interactive tutorial question: (3, 5)");
		questionLabelObject.GetComponent<UILabel> ().text = "(3, 5)";

		isLockX = false;
		isLockY = false;

		draggableXObject.GetComponent<UI2DSprite> ().color = Color.white;
		// The Y laser is tinted only through its child named exactly "DragY2D Sprite"; renaming
		// that child stops the tint from changing.
		UI2DSprite[] uISpriteObjectArray = draggableYObject.GetComponentsInChildren<UI2DSprite> ();
		foreach (UI2DSprite uiSpriteObject in uISpriteObjectArray) {
			if (uiSpriteObject.gameObject.name == "DragY2D Sprite") {
				
				Debug.Log ("locking Y");
				uiSpriteObject.color = Color.white;
			}
		}

		submitButtonObject.GetComponent<UI2DSprite> ().color = Color.white;

		Debug.Log ("no locking any X or Y");
		isLockX = false;
		isLockY = false;

		draggableXObject.transform.localPosition = new Vector3 (leftXObject.transform.localPosition.x, 
			initialDraggableXPos.y, 
			0f);
		draggableYObject.transform.localPosition = new Vector3 (initialDraggableYPos.x, 
			bottomYObject.transform.localPosition.y, 
			0f);

		nearestPointX = sQuestions.data.questions[currentQuestionIndex].initial_x;
		nearestPointY = sQuestions.data.questions[currentQuestionIndex].initial_y;
		intersectParticleObject.transform.localPosition = new Vector3 (draggableXObject.transform.localPosition.x, draggableYObject.transform.localPosition.y, 0f);

		originLabelObject.SetActive(true);
		x10LabelObject.SetActive(true);
		y10LabelObject.SetActive(true);

		draggableXObject.SetActive (true);
		draggableYObject.SetActive (true);

		ResetLightsObject ();
		lightObjectArray [0].SetActive (true);
		lightObjectArray [3].SetActive (true);
		intersectParticleObject.SetActive (true);

		// EnableButtonsObject reads the lock flags, so they must be cleared before this call.
		EnableButtonsObject ();
		isGaming = true;
	}

	void SetUpQuestion(){

		// Indices 0 to 4 are played, so the question list needs at least five entries; the sixth
		// call ends the round.
		if (currentQuestionIndex > 4) {
			Debug.Log ("5th questions already!!");
			StartCoroutine (StartCalculateResult ());
			return;
		}

		Debug.Log ("question ID : " + sQuestions.data.questions[currentQuestionIndex].id + 
			", difficulty: " + sQuestions.data.questions[currentQuestionIndex].difficulty);
		Debug.Log ("question : " + sQuestions.data.questions[currentQuestionIndex].question + 
			", answer: " + sQuestions.data.questions[currentQuestionIndex].answer_x + ", " + sQuestions.data.questions[currentQuestionIndex].answer_y);
		Debug.Log ("originX : " + sQuestions.data.questions[currentQuestionIndex].origin_x + 
			", originY : " + sQuestions.data.questions[currentQuestionIndex].origin_y);
		Debug.Log ("initialX : " + sQuestions.data.questions[currentQuestionIndex].initial_x + 
			", initialY : " + sQuestions.data.questions[currentQuestionIndex].initial_y);
		Debug.Log ("set up question " + currentQuestionIndex +
			" planet A: " + sQuestions.data.questions[currentQuestionIndex].planet_1 +
			", planet B: " + sQuestions.data.questions[currentQuestionIndex].planet_2);

		questionLabelObject.GetComponent<UILabel> ().text = sQuestions.data.questions [currentQuestionIndex].question;
        questionIDLabelObject.GetComponent<UILabel>().text = sQuestions.data.questions[currentQuestionIndex].id.ToString();

		isLockX = false;
		isLockY = false;

		draggableXObject.GetComponent<UI2DSprite> ().color = Color.white;
		UI2DSprite[] uISpriteObjectArray = draggableYObject.GetComponentsInChildren<UI2DSprite> ();
		foreach (UI2DSprite uiSpriteObject in uISpriteObjectArray) {
			if (uiSpriteObject.gameObject.name == "DragY2D Sprite") {

				Debug.Log ("locking Y");
				uiSpriteObject.color = Color.white;
			}
		}

		submitButtonObject.GetComponent<UI2DSprite> ().color = Color.white;

		// For difficulty 1 or 3, a single non-zero initial coordinate presets and locks that
		// laser. For example, initial_x = 4 with unitBaseX = 80 puts the greyed X laser at left.x
		// + 320, and only Y can move.
		if (sQuestions.data.questions[currentQuestionIndex].difficulty == 1 || sQuestions.data.questions[currentQuestionIndex].difficulty == 3) {
			if (sQuestions.data.questions [currentQuestionIndex].initial_x != 0 && sQuestions.data.questions [currentQuestionIndex].initial_y == 0) {
				
				Debug.Log ("lock X : " + sQuestions.data.questions [currentQuestionIndex].initial_x);
				draggableXObject.transform.localPosition = new Vector3 (leftXObject.transform.localPosition.x + (sQuestions.data.questions [currentQuestionIndex].initial_x * unitBaseX), 
					initialDraggableXPos.y, 
					0f);
				draggableYObject.transform.localPosition = new Vector3 (initialDraggableYPos.x, 
					bottomYObject.transform.localPosition.y, 
					0f);
				draggableXObject.GetComponent<UI2DSprite> ().color = Color.grey;
				isLockX = true;
			} else if (sQuestions.data.questions [currentQuestionIndex].initial_y != 0 && sQuestions.data.questions [currentQuestionIndex].initial_x == 0) {

				Debug.Log ("lock Y : " + sQuestions.data.questions [currentQuestionIndex].initial_y);
				draggableXObject.transform.localPosition = new Vector3 (leftXObject.transform.localPosition.x, 
					initialDraggableXPos.y, 
					0f);
				draggableYObject.transform.localPosition = new Vector3 (initialDraggableYPos.x, 
					bottomYObject.transform.localPosition.y + (sQuestions.data.questions [currentQuestionIndex].initial_y * unitBaseY), 
					0f);
				
				uISpriteObjectArray = draggableYObject.GetComponentsInChildren<UI2DSprite> ();
				foreach (UI2DSprite uiSpriteObject in uISpriteObjectArray) {
					if (uiSpriteObject.gameObject.name == "DragY2D Sprite") {

						Debug.Log ("locking Y");
						uiSpriteObject.color = Color.grey;
					}
				}
				isLockY = true;
			} else if (sQuestions.data.questions [currentQuestionIndex].initial_y == 0 && sQuestions.data.questions [currentQuestionIndex].initial_x == 0) {

				Debug.Log ("no locking any X or Y");
				isLockX = false;
				isLockY = false;

				draggableXObject.transform.localPosition = new Vector3 (leftXObject.transform.localPosition.x, 
					initialDraggableXPos.y, 
					0f);
				draggableYObject.transform.localPosition = new Vector3 (initialDraggableYPos.x, 
					bottomYObject.transform.localPosition.y, 
					0f);
			}
		} else {

			Debug.Log ("no locking any X or Y");
			isLockX = false;
			isLockY = false;

			draggableXObject.transform.localPosition = new Vector3 (leftXObject.transform.localPosition.x, 
				initialDraggableXPos.y, 
				0f);
			draggableYObject.transform.localPosition = new Vector3 (initialDraggableYPos.x, 
				bottomYObject.transform.localPosition.y, 
				0f);
		}
	
		// Seeding from the initial values lets a locked axis hold its preset step index even
		// though that laser is never released.
		nearestPointX = sQuestions.data.questions[currentQuestionIndex].initial_x;
		nearestPointY = sQuestions.data.questions[currentQuestionIndex].initial_y;
		intersectParticleObject.transform.localPosition = new Vector3 (draggableXObject.transform.localPosition.x, draggableYObject.transform.localPosition.y, 0f);

		// A planet is hidden when it has no name or sits at grid (0, 0); otherwise it is placed
		// with the same step mapping as the lasers.
		if (sQuestions.data.questions [currentQuestionIndex].planet_1 == null ||
			(sQuestions.data.questions [currentQuestionIndex].planet_1_x == 0 && sQuestions.data.questions [currentQuestionIndex].planet_1_y == 0)) {
			
			Debug.Log ("off planet A");
			planetAObject.SetActive (false);
		} else {
			
			Debug.Log ("on planet A");
			planetAObject.SetActive (true);
			float planetALocalPosX = leftXObject.transform.localPosition.x + (sQuestions.data.questions [currentQuestionIndex].planet_1_x * unitBaseX);
			float planetALocalPosY = bottomYObject.transform.localPosition.y + (sQuestions.data.questions [currentQuestionIndex].planet_1_y * unitBaseY);
			planetAObject.transform.localPosition = new Vector3 (planetALocalPosX, planetALocalPosY, 0f);
			planetALabelObject.GetComponent<UILabel> ().text = sQuestions.data.questions [currentQuestionIndex].planet_1;
		}

		if (sQuestions.data.questions [currentQuestionIndex].planet_2 == null ||
			(sQuestions.data.questions [currentQuestionIndex].planet_2_x == 0 && sQuestions.data.questions [currentQuestionIndex].planet_2_y == 0)) {

			Debug.Log ("off planet B");
			planetBObject.SetActive (false);
		} else {

			Debug.Log ("on planet B");
			planetBObject.SetActive (true);
			float planetBLocalPosX = leftXObject.transform.localPosition.x + (sQuestions.data.questions [currentQuestionIndex].planet_2_x * unitBaseX);
			float planetBLocalPosY = bottomYObject.transform.localPosition.y + (sQuestions.data.questions [currentQuestionIndex].planet_2_y * unitBaseY);
			planetBObject.transform.localPosition = new Vector3 (planetBLocalPosX, planetBLocalPosY, 0f);
			planetBLabelObject.GetComponent<UILabel> ().text = sQuestions.data.questions [currentQuestionIndex].planet_2;
		}

		// Must run after currentQuestionIndex is final, because the label choice reads the current
		// question.
		OnOffXYLabel ();

		ResetLightsObject ();
		lightObjectArray [0].SetActive (true);
		lightObjectArray [3].SetActive (true);
		intersectParticleObject.SetActive (true);

		EnableButtonsObject ();
		// Setting isGaming starts the particle tracking and the timeBonus countdown in Update.
		isGaming = true;
	}

	/// <summary>
	/// The origin label shows only when origin_x and origin_y are both 0, and the "10" axis labels
	/// only for difficulty 1 or 2; each else-if is just the opposite case.
	/// </summary>
	void OnOffXYLabel(){
		if (sQuestions.data.questions [currentQuestionIndex].origin_x == 0 && sQuestions.data.questions [currentQuestionIndex].origin_y == 0) {
			originLabelObject.SetActive (true);
		} else if (sQuestions.data.questions [currentQuestionIndex].origin_x != 0 || sQuestions.data.questions [currentQuestionIndex].origin_y != 0) {
			originLabelObject.SetActive (false);
		}

		if (sQuestions.data.questions[currentQuestionIndex].difficulty == 1 || sQuestions.data.questions[currentQuestionIndex].difficulty == 2) {
			x10LabelObject.SetActive (true);
			y10LabelObject.SetActive (true);
		} else if (sQuestions.data.questions[currentQuestionIndex].difficulty != 1 && sQuestions.data.questions[currentQuestionIndex].difficulty != 2) {
			x10LabelObject.SetActive (false);
			y10LabelObject.SetActive (false);
		}
	}

	/// <summary>
	/// Snaps the X laser to the nearest step, rounding half up. For example, with unitBaseX = 80 an
	/// offset of 130 gives 1.625, whole part 1, fraction 0.625, so step 2 at left.x + 160. An
	/// offset of 900 gives 11, which is clamped to 10. Negative offsets truncate toward 0 and clamp
	/// to 0.
	/// </summary>
	void RoundUpDistanceX(){
		currentDistanceX = (draggableXObject.transform.localPosition.x - leftXObject.transform.localPosition.x);
		roundDistanceX = Mathf.Round (currentDistanceX);
		nearestPointX = (int)(roundDistanceX / unitBaseX);

        var exactPointX = (roundDistanceX / unitBaseX);
        var wholePointX = (int)(roundDistanceX / unitBaseX);
        if ((exactPointX - wholePointX) >=0.5f) nearestPointX = wholePointX + 1;

		if (nearestPointX < 0) {
			nearestPointX = 0;
		} else if (nearestPointX > totalBetweenX) {
			nearestPointX = totalBetweenX;
		}

		targetPosX = leftXObject.transform.localPosition.x + (nearestPointX * unitBaseX);
		Debug.Log ("targetPosX: " + targetPosX);

		// Tweens over 0.3 s to the exact step position, keeping the rest y of the X laser.
		TweenPosition.Begin (draggableXObject, 0.3f, new Vector3 (targetPosX, initialDraggableXPos.y, 0f));
	}

	/// <summary>
	/// Same snapping as the X axis, measured upward from the bottom marker and clamped to 0 to 10.
	/// </summary>
	void RoundUpDistanceY(){
		currentDistanceY = (draggableYObject.transform.localPosition.y - bottomYObject.transform.localPosition.y);
		roundDistanceY = Mathf.Round (currentDistanceY);
		nearestPointY = (int)(roundDistanceY / unitBaseY);

        var exactPointY = (roundDistanceY / unitBaseY);
        var wholePointY = (int)(roundDistanceY / unitBaseY);
        if ((exactPointY - wholePointY) >= 0.5f) nearestPointY = wholePointY + 1;

        if (nearestPointY < 0) {
			nearestPointY = 0;
		} else if (nearestPointY > totalBetweenY) {
			nearestPointY = totalBetweenY;
		}

		targetPosY = bottomYObject.transform.localPosition.y + (nearestPointY * unitBaseY);
		Debug.Log ("targetPosY: " + targetPosY);

		TweenPosition.Begin (draggableYObject, 0.3f, new Vector3 (initialDraggableYPos.x, targetPosY, 0f));
	}

	/// <summary>
	/// Turns every light off so that only the lights for the current state are shown.
	/// </summary>
	public void ResetLightsObject(){
		for (int i = 0; i < lightObjectArray.Length; i++) {
			lightObjectArray [i].SetActive (false);
		}
	}

	/// <summary>
	/// Turning the colliders off stops all drag and click input; the grey tint marks the inputs as
	/// inactive.
	/// </summary>
	public void DisableButtonsObject(){
		draggableXObject.GetComponent<BoxCollider2D> ().enabled = false;
		draggableYObject.GetComponent<BoxCollider2D> ().enabled = false;
		submitButtonObject.GetComponent<BoxCollider2D> ().enabled = false;

		draggableXObject.GetComponent<UI2DSprite> ().color = Color.grey;
		UI2DSprite[] uISpriteObjectArray = draggableYObject.GetComponentsInChildren<UI2DSprite> ();
		foreach (UI2DSprite uiSpriteObject in uISpriteObjectArray) {
			if (uiSpriteObject.gameObject.name == "DragY2D Sprite") {

				Debug.Log ("locking Y");
				uiSpriteObject.color = Color.grey;
			}
		}
		submitButtonObject.GetComponent<UI2DSprite> ().color = Color.grey;
	}

	/// <summary>
	/// Restores colliders according to the lock flags: a locked laser stays undraggable, and submit
	/// is always re-enabled. Tints are not restored here; the setup methods set them before calling
	/// this.
	/// </summary>
	public void EnableButtonsObject(){

		if (isLockX == true) {
			draggableXObject.GetComponent<BoxCollider2D> ().enabled = false;
			draggableYObject.GetComponent<BoxCollider2D> ().enabled = true;
		}

		if (isLockY == true) {
			draggableXObject.GetComponent<BoxCollider2D> ().enabled = true;
			draggableYObject.GetComponent<BoxCollider2D> ().enabled = false;
		}

		if (isLockX == false && isLockY == false) {
			draggableXObject.GetComponent<BoxCollider2D> ().enabled = true;
			draggableYObject.GetComponent<BoxCollider2D> ().enabled = true;
		}

		submitButtonObject.GetComponent<BoxCollider2D> ().enabled = true;
	}

	/// <summary>
	/// Shows or hides the four tutorial highlight objects together.
	/// </summary>
	void OnOffAllInteractiveTutorialObjects(bool in_isOnOff){
		tutorialObjectsScript.submitButtonHighlightObject.SetActive(in_isOnOff);
		tutorialObjectsScript.questionHighlightObject.SetActive(in_isOnOff);
		tutorialObjectsScript.optionHighlightObject.SetActive(in_isOnOff);
		tutorialObjectsScript.extraHighlightObject.SetActive(in_isOnOff);
	}

	/// <summary>
	/// Moves the five clouds off to fixed positions, hides them all after 3 s (two of them before
	/// their 3.5 s tween ends), reveals the lasers and sets up the current question.
	/// cloudsObjectArray needs at least five entries.
	/// </summary>
	IEnumerator StartCloudAnimation(){
		TweenPosition.Begin(cloudsObjectArray[0], 3f, new Vector3(-1100f, 800, 0f));
		TweenPosition.Begin(cloudsObjectArray[1], 3.5f, new Vector3(1100f, 800 , 0f));
		TweenPosition.Begin(cloudsObjectArray[2], 3f, new Vector3(600f, 1100, 0f));
		TweenPosition.Begin(cloudsObjectArray[3], 3.5f, new Vector3(-1100f, -800, 0f));
		TweenPosition.Begin(cloudsObjectArray[4], 3f, new Vector3(1100f, -800, 0f));
		yield return new WaitForSeconds(3f);
		for (int i = 0; i < cloudsObjectArray.Length; i++) {
			cloudsObjectArray[i].SetActive(false);
		}

		draggableXObject.SetActive(true);
		draggableYObject.SetActive (true);
		SetUpQuestion ();
	}

	/// <summary>
	/// The short wait lets the tutorial labels appear before the tutorial question enables input.
	/// </summary>
	IEnumerator StartInteractiveTutorialAnimation(){

        OnOffAllInteractiveTutorialObjects (true);
        tutorialObjectsScript.SetupTutorialLabelPanel ();
        tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialText1);

        yield return new WaitForSeconds (0.1f);

        SetUpInteractiveTutorialQuestion();
    }

    /// <summary>
    /// On a correct answer it hides the highlights and offers to continue. On a wrong one it shows
    /// the retry text, resets the tutorial question after 1 s, and restores the instruction text 2
    /// s later.
    /// </summary>
    IEnumerator StartTutorialFeedbackAnimation(bool in_isCorrect){
        if (in_isCorrect == true) {

            OnOffAllInteractiveTutorialObjects(false);
            tutorialObjectsScript.SetupContinueGameLabelPanel(tutorialCorrectFeedbackString);
            musicManagerScriptObject.PlayPFeedbackAudio ();

            yield return new WaitForSeconds (0.1f);
            
        } else {
            tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialWrongFeedbackString);
            musicManagerScriptObject.PlayNFeedbackAudio ();

            yield return new WaitForSeconds (1f);

			SetUpInteractiveTutorialQuestion();

            yield return new WaitForSeconds (2f);
            tutorialObjectsScript.OnOffTutorialTextParentWithText (1, tutorialText1);

        }
    }

    /// <summary>
    /// Records the answer, lights and fades in the result lights, waits 3 s in total, then updates
    /// progress and score and moves on or ends the round.
    /// </summary>
    IEnumerator StartFeedbackAnimation(bool in_isCorrect){
		userAnswer = new AnswerP225 ();

		if (in_isCorrect == true) {
			userAnswer.correct = 1;
			userCorrectCount += 1;

			StartCoroutine (StartPFeedbackAnimation ());

			lightObjectArray [1].SetActive (true);
			lightObjectArray [1].GetComponent<UI2DSprite> ().alpha = 0f;
			TweenAlpha.Begin (lightObjectArray [1], 1f, 1f, 0f);

			lightObjectArray [4].SetActive (true);
			lightObjectArray [4].GetComponent<UI2DSprite> ().alpha = 0f;
			TweenAlpha.Begin (lightObjectArray [4], 1f, 1f, 0f);
		} else {
			userAnswer.correct = 0;
			StartCoroutine (StartNFeedbackAnimation ());

			lightObjectArray [2].SetActive (true);
			lightObjectArray [2].GetComponent<UI2DSprite> ().alpha = 0f;
			TweenAlpha.Begin (lightObjectArray [2], 1f, 1f, 0f);

			lightObjectArray [5].SetActive (true);
			lightObjectArray [5].GetComponent<UI2DSprite> ().alpha = 0f;
			TweenAlpha.Begin (lightObjectArray [5], 1f, 1f, 0f);
		}

		userAnswer.question_id = sQuestions.data.questions [currentQuestionIndex].id;

		// The submitted value is the step index times the question's step value; for example, step
		// 3 with diff_x = 2 is reported as "6".
		float currentAnswerX = nearestPointX * sQuestions.data.questions [currentQuestionIndex].diff_x;
		float currentAnswerY = nearestPointY * sQuestions.data.questions [currentQuestionIndex].diff_y;
		string currentUserAnswerString = "(" + currentAnswerX.ToString () + ", " + currentAnswerY.ToString () + ")";
		Debug.Log ("current user answer : " + currentUserAnswerString);

		userAnswer.answer_x = currentAnswerX.ToString ();
		userAnswer.answer_y = currentAnswerY.ToString ();

		userAnswerArray.Add (userAnswer);

		yield return new WaitForSeconds (2.5f);

		// Receives the index before it is incremented, so the slot matches the question just
		// answered.
		progressBarPanel.GetComponent<ProgressBar> ().UpdateProgressBar (currentQuestionIndex, in_isCorrect);
		userScoreLabelObject.GetComponent<UILabel> ().text = (userCorrectCount * 1000).ToString ();
		
		// The total 3 s wait outlasts the 2 s feedback popup, so the popup closes before the next
		// question appears.
		yield return new WaitForSeconds (0.5f);

		// In accuracy mode, the first wrong answer ends the round and resets the correct count to 0
		// before the result is calculated.
		if (in_isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
			userCorrectCount = 0;
			StartCoroutine (StartCalculateResult ());
		} else {
			// Advancing past index 4 makes SetUpQuestion end the round on this call.
			currentQuestionIndex += 1;
			SetUpQuestion ();
		}
	}

	/// <summary>
	/// Shows the positive popup with one random alien, runs its animator and sound for 2 s, then
	/// hides it.
	/// </summary>
	IEnumerator StartPFeedbackAnimation(){
		feedbackPanel.SetActive (true);

		pFeedbackObject.SetActive (true);

		for (int i = 0; i < pFeedbackAlienArray.Length; i++) {
			pFeedbackAlienArray [i].SetActive (false);
		}

		int randomAlien = UnityEngine.Random.Range (0, 4);
		pFeedbackAlienArray [randomAlien].SetActive (true);
		
		pFeedbackObject.GetComponent<Animator> ().enabled = true;

		musicManagerScriptObject.PlayPFeedbackAudio ();
		yield return new WaitForSeconds (2f);

		pFeedbackObject.GetComponent<Animator> ().enabled = false;

		pFeedbackObject.SetActive (false);

		feedbackPanel.SetActive (false);
	}

	/// <summary>
	/// Shows the negative popup with its animator and sound for 2 s, then hides it.
	/// </summary>
	IEnumerator StartNFeedbackAnimation(){
		feedbackPanel.SetActive (true);

		nFeedbackObject.SetActive (true);
		nFeedbackObject.GetComponent<Animator> ().enabled = true;

		musicManagerScriptObject.PlayNFeedbackAudio ();
		yield return new WaitForSeconds (2f);

		nFeedbackObject.GetComponent<Animator> ().enabled = false;

		nFeedbackObject.SetActive (false);

		feedbackPanel.SetActive (false);
	}

	/// <summary>
	/// Scripted demo: a hand moves the demo lasers to step 3 on X and step 5 on Y, points at
	/// submit, then hands off to the cloud animation after about 14.5 s.
	/// </summary>
	IEnumerator StartTutorialAnimation(){

		string localizedText = "text~~";
		
		tutorialPanel.SetActive (true);

		TweenPosition.Begin (handSpriteObject, 1f, tutorialDraggableXObject.transform.localPosition);

		localizedText = I2.Loc.ScriptLocalization.Get ("Drag X to desired position");
		Debug.Log ("localizedText : " + localizedText);
		tutorialLabelObject.GetComponent<UILabel> ().text = localizedText;

		// WaitForSeconds runs on scaled time, so the time scale is forced to 1 to keep the waits
		// below from stalling.
		Time.timeScale = 1f;
		yield return new WaitForSeconds (1f);

		TweenPosition.Begin (handSpriteObject, 0.5f, new Vector3(leftXObject.transform.localPosition.x + (3f * unitBaseX), tutorialDraggableXObject.transform.localPosition.y, 0f));
		TweenPosition.Begin (tutorialDraggableXObject, 0.5f, new Vector3(leftXObject.transform.localPosition.x + (3f * unitBaseX), tutorialDraggableXObject.transform.localPosition.y, 0f));

		yield return new WaitForSeconds (4f);

		TweenPosition.Begin (handSpriteObject, 1f, tutorialDraggableYObject.transform.localPosition);

		localizedText = I2.Loc.ScriptLocalization.Get ("Drag Y to desired position");
		Debug.Log ("localizedText : " + localizedText);
		tutorialLabelObject.GetComponent<UILabel> ().text = localizedText;

		yield return new WaitForSeconds (1f);

		TweenPosition.Begin (handSpriteObject, 0.5f, new Vector3(tutorialDraggableYObject.transform.localPosition.x, bottomYObject.transform.localPosition.y + (5f * unitBaseY), 0f));
		TweenPosition.Begin (tutorialDraggableYObject, 0.5f, new Vector3(tutorialDraggableYObject.transform.localPosition.x, bottomYObject.transform.localPosition.y + (5f * unitBaseY), 0f));

		yield return new WaitForSeconds (4f);

		TweenPosition.Begin (handSpriteObject, 1f, tutorialSubmitButtonObject.transform.localPosition);

		localizedText = I2.Loc.ScriptLocalization.Get ("Click Submit");
		Debug.Log ("localizedText : " + localizedText);
		tutorialLabelObject.GetComponent<UILabel> ().text = localizedText;

		yield return new WaitForSeconds (1.5f);

		tutorialSubmitButtonObject.GetComponentInChildren<UI2DSprite> ().color = Color.grey;

		yield return new WaitForSeconds (2f);

		tutorialPanel.SetActive(false);
		progressBarPanel.SetActive (true);
		StartCoroutine(StartCloudAnimation());
	}

	#region serializeClasses
	/// <summary>
	/// Root of the question reply; only data is read.
	/// </summary>
	public class JsonResponseP225{
		public string status { get; set; }
		public ResponseDataP225 data { get; set; }
	}

	public class ResponseDataP225{
		public ResponsePlanetP225 planet { get; set; }
		public ResponseStatusP225 status { get; set; }
		public ResponseCoinReward coin_rewards { get; set; }
		/// <summary>
		/// Only the score of entry 0 is used, for the world score label and the result page.
		/// </summary>
		public List<ResponsePlanetTopScoreP225> planet_top_score { get; set; }
		public List<ResponseQuestionsP225> questions { get; set; }
	}

	public class ResponsePlanetP225{
		public int id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public int question_count { get; set; }
		public ResponseBadgesP225 badges { get; set; }
	}
	public class ResponseBadgesP225{
		public string speed { get; set; }
		public string accuracy { get; set; }

		public string score_mul_base { get; set; }
		public string score_mul_accuracy { get; set; }
		public string score_mul_speed { get; set; }
	}
	/// <summary>
	/// difficulty is read both after loading and when the result is built.
	/// </summary>
	public class ResponseStatusP225{
		public int star { get; set; }
		public int difficulty { get; set; }
		public int top_score { get; set; }
	}
	public class ResponsePlanetTopScoreP225{
		public string nickname1 { get; set; }
		public string nickname2 { get; set; }
		public string avatar { get; set; }
		public int score { get; set; }
	}

	/// <summary>
	/// answer_x/answer_y, initial_x/initial_y and the planet coordinates are grid step indices.
	/// diff_x/diff_y scale a step index into the reported answer, and difficulty selects the
	/// locking and label rules.
	/// </summary>
	public class ResponseQuestionsP225{
		public int id { get; set; }
		public string question { get; set; }
		public int answer_x { get; set; }
		public int answer_y { get; set; }
		public int origin_x { get; set; }
		public int origin_y { get; set; }
		public int diff_x { get; set; }
		public int diff_y { get; set; }
		public int initial_x { get; set; }
		public int initial_y { get; set; }
		public string planet_1 { get; set; }
		public int planet_1_x { get; set; }
		public int planet_1_y { get; set; }
		public string planet_2 { get; set; }
		public int planet_2_x { get; set; }
		public int planet_2_y { get; set; }
		public int difficulty { get; set; }
		public List<QuestionSubjectP225> subject { get; set; }
	}

	public class QuestionSubjectP225{
		public string subject_code { get; set; }
		public string name { get; set; }
		public string description { get; set; }
	}

	/// <summary>
	/// Result payload posted to the server; every value is a string except the answers list.
	/// </summary>
	public class JsonResultP225
	{
		public string score { get; set; }
		public string status { get; set; }
		public string difficulty { get; set; }
		public JSONP225Badges badges { get; set; }
		public List<AnswerP225> answers { get; set; }
	}

	/// <summary>
	/// Only speed and accuracy are filled in; the multiplier fields stay null in the serialized
	/// result.
	/// </summary>
	public class JSONP225Badges
	{
		public string speed { get; set; }
		public string accuracy { get; set; }

		public string score_mul_base { get; set; }
		public string score_mul_accuracy { get; set; }
		public string score_mul_speed { get; set; }
	}

	/// <summary>
	/// One graded answer: the question id, the scaled answer values as strings, and correct set to
	/// 1 or 0.
	/// </summary>
	public class AnswerP225{
		public int question_id { get; set; }

		public string answer_x { get; set; }

		public string answer_y { get; set; }

		public int correct { get; set; }
	}
	#endregion
}
