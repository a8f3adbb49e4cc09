/*
 * Runs one round of a timed equation puzzle: seven hexagon pieces carry the symbols of an
 * equation, and the player drags through adjacent pieces to spell it out before a shared 60-second
 * clock runs down. Start requests the question set from the server, and the JSON callback then
 * offers a tutorial choice; every path ends in StartQuestionTransitionAnimation, which calls
 * SetUpQuestion to lay the current question's symbols along a route given by its path code.
 * RegisterNewPiece builds the answer as the pointer moves, and Update submits it on release
 * through FormingUserEquation and Evaluate. StartOreExplosionAnimation records the answer and
 * moves on either to the next question or to StartCalculateResult, which scores and posts the
 * round. The flags isGaming, isOffGame and isEndGame, together with currentQuestionID and
 * userCorrectCount, are the state all of these read and change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;
using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

/// <summary>
/// Unity calls Start, Update and FixedUpdate on this component. The many public GameObject fields
/// are scene references that Start and the setup methods use directly, so each one must be assigned
/// before the scene runs.
/// </summary>
public class P08_Hexagon2GameScript : MonoBehaviour {	
	#region Variable Declaration
	
	//Game type spcific param -- CONSTANT
	private string planetID = string.Empty;
	private string gameTitle = string.Empty;

	//localization
	private string storyTextArray = "(Wait, something's different here.) What?";
	//tutorial
	private string tutorialText1 = "Drag to form the correct equation.";
	
	/// <summary>
	/// Feedback texts for the interactive tutorial only; StartTutorialFeedbackAnimation picks one
	/// by whether the formed equation evaluated as correct.
	/// </summary>
	private string tutorialWrongFeedbackString = "That's not right. Try again.";
	private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

	/// <summary>
	/// Passed whole to ResultPageScript.setScore alongside gr.rank when the round is scored.
	/// </summary>
	private string[] rankNameArr = new string[]{"Beginner","Rookie","Captain","Ranger","Champion"};
	/// <summary>
	/// Set in the inspector. Start checks is172 first and is241 second, so if both are true,
	/// planetID and gameTitle end up with the is241 values.
	/// </summary>
	public bool is172 = false;
	public bool is241 = false;
    /// <summary>
    /// Deserialized server response, filled by ConvertedReturnGETJSON. SetUpQuestion,
    /// SetUpRealDatabaseQuestion, StartOreExplosionAnimation and StartCalculateResult all read it,
    /// so none of them may run before the GET callback has arrived.
    /// </summary>
    public JsonResponseP172 sQuestions;
	/// <summary>
	/// Overwritten from the server difficulty in StartCalculateResult before it is passed to the
	/// scoring call and the result page.
	/// </summary>
	private string diff = "1";
	/// <summary>
	/// Incremented once per correct answer in StartOreExplosionAnimation. In accuracy mode, a wrong
	/// answer sets it back to 0 before the round is scored.
	/// </summary>
	public int userCorrectCount = 0;
	/// <summary>
	/// True while a question is live: the clock counts down and releases are evaluated. The time-up
	/// branch of FixedUpdate and StartCalculateResult clear it.
	/// </summary>
	public bool isGaming = false;
	/// <summary>
	/// Set when a full-length equation is submitted, so later releases cannot evaluate the same
	/// answer twice. The next question setup clears it.
	/// </summary>
	public bool isOffGame = false;
	/// <summary>
	/// Mirrors whether the current question's difficulty is 5. When it is, RegisterNewPiece wraps
	/// the first three symbols of the displayed equation in parentheses.
	/// </summary>
	public bool isDifficulty5 = false;
	/// <summary>
	/// Set by StartCalculateResult. Once it is true, a finished equation is no longer evaluated,
	/// and StartQuestionTransitionAnimation stops before setting up another question.
	/// </summary>
	public bool isEndGame = false;
	public GameSetting.GameTypeID gameTypeID;
	/// <summary>
	/// Starts as the difficulty GameSetting has stored for this planet. It is replaced by the
	/// server's difficulty once the questions arrive.
	/// </summary>
	private string playerCurrentDifficulty;
	private float multiplier = 1.0f;
	private bool isAcquiredSpeedBadge = false;
	private bool isAcquiredAccuracyBadge = false;
	private bool isPassed = false;
	private int rank = 0;

	/// <summary>
	/// Filled in normal play only, with one AnswerP172 per judged question. It is sent as the
	/// answers list in the result JSON.
	/// </summary>
	public List<AnswerP172> userAnswerArray = new List<AnswerP172>();
	public Sprite[] storyCardSpriteArray;

	/// <summary>
	/// Lets the clock pause while isGaming stays true. The interactive tutorial sets it false so
	/// practice does not use up the round's time.
	/// </summary>
	public bool isCountingTimer;

	/// <summary>
	/// Either flag marks a pointer held down, and while one is set, Update keeps undraggableObject
	/// under the pointer. Touch sets isTouchingScreen; the mouse and the
	/// OnPressingScreen/OnReleaseScreen events set isPressingScreen.
	/// </summary>
	public bool isPressingScreen;
	public bool isTouchingScreen;
	/// <summary>
	/// Last pointer position in the UI camera's world space, updated each frame while the pointer
	/// is down.
	/// </summary>
	public Vector3 mousePosition;

	/// <summary>
	/// Index into sQuestions.data.questions. Start sets it to 1 and each judged answer adds one, so
	/// after n answers it equals n + 1.
	/// </summary>
	public int currentQuestionID;
	/// <summary>
	/// Concatenated piece values shown in the label when the question is not difficulty 5. It is
	/// rebuilt from registeredPieceList after every registration change.
	/// </summary>
	private string currentUserEquationString = string.Empty;
	/// <summary>
	/// Count of pieces in the current chain, used as the write index into userEquationArray. A
	/// release with fewer than totalPiecesAvailable pieces throws the chain away; a release with
	/// exactly that many submits it.
	/// </summary>
	public int userEquationIndex = 0;
	/// <summary>
	/// 5, 6 or 7, chosen by how many symbols the current question fills.
	/// </summary>
	public int totalPiecesAvailable;
	/// <summary>
	/// Reallocated by ResetAnswerEquation with totalPiecesAvailable slots, so ResetAnswerEquation
	/// must run after totalPiecesAvailable is set for a new question.
	/// </summary>
	public string[] userEquationArray;
	/// <summary>
	/// Piece IDs from 1 to 7 in the order the question's symbols are laid out. Subtracting 1 from
	/// an entry gives that piece's index in hexagonPiecesArray.
	/// </summary>
	public int[] generatedArrangementArray;

	/// <summary>
	/// One 60-second budget for the whole round: Start sets it, and nothing refills it between
	/// questions.
	/// </summary>
	public float gameTimeCountdown;

	//game panel
	public GameObject gamePanel;
	public GameObject loadingPanel;
	public GameObject resultPanel;
	public GameObject generalUIPanel;
	public GameObject pauseGamePanel;
	public GameObject storyCardPanel;
	public GameObject tutorialPanel;
	public GameObject tutorialConfirmationPanel;
	public GameObject storyLabelObject;
	public bool isInteractiveTutorial;
	/// <summary>
	/// Follows the pointer while it is held and is hidden on release.
	/// </summary>
	public GameObject undraggableObject;

	//line object
	public GameObject link12LineObject;
	public GameObject link13LineObject;
	public GameObject link14LineObject;
	public GameObject link23LineObject;
	public GameObject link25LineObject;
	public GameObject link34LineObject;
	public GameObject link35LineObject;
	public GameObject link36LineObject;
	public GameObject link37LineObject;
	public GameObject link47LineObject;
	public GameObject link56LineObject;
	public GameObject link67LineObject;

	//def label object
	public GameObject userScoreLabelObject;
	public GameObject worldScoreLabelObject;
	public GameObject userEquationLabelObject;
    public GameObject userEquationLabelParent;
	public GameObject questionCountLabelObject;
	public GameObject timerRoundSpriteObject;
	public GameObject questionIDLabelObject;

	//feedBack object
	public GameObject PFeedbackObject;
	public GameObject NFeedbackObject;

	//screen side
	public GameObject leftScreenSideObject;
	public GameObject rightScreenSideObject;

	//background
	public GameObject backgroundEarth;

	//player pieces
	public List<GameObject> registeredPieceList = new List<GameObject>();
	/// <summary>
	/// Start gives the piece at index i the ID i + 1. These are the IDs 1 to 7 used by
	/// CheckIsLinkable, the link lines and the arrangement tables.
	/// </summary>
	public GameObject[] hexagonPiecesArray = new GameObject[7];

	//decoration pieces
	public GameObject[] stonePieces = new GameObject[8];
	public GameObject[] fossilePieces = new GameObject[6];
	public GameObject[] amberOrePieces = new GameObject[3];
	public GameObject[] smallStonePieces = new GameObject[3];
	public GameObject[] amberPieces = new GameObject[6];
	public GameObject[] lightRayPieces = new GameObject[5];
	/// <summary>
	/// Start copies each stone's and fossil's local position here once. RandomArrangementOfStone
	/// and RandomArrangementOfFossile can then shuffle the pieces among their original spots.
	/// </summary>
	private Vector3[] stonePiecesVectorArray = new Vector3[8];
	private Vector3[] fossilePiecesVectorArray = new Vector3[6];
	public GameObject lightRayParentObject;
	/// <summary>
	/// While true, FixedUpdate spins the light-ray parent and the three small stones.
	/// StartOreExplosionAnimation sets it on a correct answer, and TurnOffDecorationPieces clears
	/// it.
	/// </summary>
	private bool isRotatingLightRay = false;
	/// <summary>
	/// Anchor objects indexed 0 to 19 by the tables in RandomArrangementOfAllDecorations; only
	/// their local positions are read.
	/// </summary>
	public GameObject[] decorationPositionArray = new GameObject[20];

	//tutorial object
	public GameObject tutorialHandSpriteObject;
	/// <summary>
	/// Pieces of the animated tutorial, visited by the hand in index order 0, 1, 2, 3, 6, 5, 4.
	/// </summary>
	public GameObject[] tutorialPiecesObject = new GameObject[7];
	public GameObject tutorialTimerObject;
	public GameObject tutorialEquationLabelObject;
	public GameObject tutorialLabelObject;

	//music and sound
	public P08_MusicManager musicManagerScriptObject;

	//dummy
	public List<HexagonQuestionClass> dummyQuestionList = new List<HexagonQuestionClass>();
	/// <summary>
	/// Questions keyed by currentQuestionID for SetUpDummyQuestion. That method looks the key up
	/// directly, so an entry must exist for each ID it is called with.
	/// </summary>
	public Dictionary<int,HexagonQuestionClass> dummyQuestionDic = new Dictionary<int, HexagonQuestionClass>();
	
	//tutorial script
	public TutorialObjectsManagerScript tutorialObjectsScript;
	
	public bool isGotInternet;
	

	#endregion
	#region UnityCallBackFunction
	
	// Use this for initialization
	void Start ()
	{
		// The planet choice comes first because GameSetting.GetPlanetDiff below and the question
		// request at the end both use planetID.
		if(is172)
		{
			planetID="172";
			gameTitle = "Hexcavation X";
		}
		if(is241)
		{
			planetID="241";
			gameTitle = "Hexcavation X";
		}
		playerCurrentDifficulty = GameSetting.GetPlanetDiff(planetID);
		print("playerDiff : "+playerCurrentDifficulty);

		//===== start booting initial value	=====
		isPressingScreen = false;
		isTouchingScreen = false;
		isGaming = false;
		isRotatingLightRay = false;
		// Single touch means only one touch is reported, which matches Update reading only touch 0
		// and keeps a second finger from starting another drag.
		Input.multiTouchEnabled = false;
		musicManagerScriptObject.StopTimeTick();
		//reset timer color
		leftScreenSideObject.GetComponent<TweenColor> ().enabled = false;
		rightScreenSideObject.GetComponent<TweenColor> ().enabled = false;
		timerRoundSpriteObject.GetComponent<TweenColor> ().enabled = false;
		//ID and vector registration hexagon pieces
		for(int i = 0;i < hexagonPiecesArray.Length;i++)
		{
			// IDs start at 1 to match CheckIsLinkable, the link lines and the arrangement codes.
			// For example, hexagonPiecesArray[2] becomes piece 3, the only piece that links to all
			// six others.
			hexagonPiecesArray[i].GetComponent<P08_Hexagon2Pieces>().piecesID = i+1;
		}
		//Vector registration stone pieces
		for(int i = 0;i < stonePiecesVectorArray.Length;i++)
		{
			// Capture the inspector positions before any shuffle moves them. The stone and fossil
			// shuffles read only these saved copies, so repeated shuffles always choose from the
			// same set of spots.
			stonePiecesVectorArray[i] = stonePieces[i].transform.localPosition;
		}
		//Vector registration fossile pieces
		for(int i = 0;i < fossilePiecesVectorArray.Length;i++)
		{
			fossilePiecesVectorArray[i] = fossilePieces[i].transform.localPosition;
		}

		// currentQuestionID begins at 1, so the first question shown is index 1 of the server
		// list. Questions judged so far later equal currentQuestionID - 1.
		userCorrectCount = 0;
		currentQuestionID = 1;
		gameTimeCountdown = 60;
		isCountingTimer = false;
		isInteractiveTutorial = false;
		// The tutorial highlight objects stay off until the player accepts the interactive
		// tutorial.
		OnOffAllInteractiveTutorialObjects (false);
		//====== end booting value =====

		tutorialConfirmationPanel.SetActive (false);
		tutorialPanel.SetActive (false);
		gamePanel.SetActive (false);
		storyCardPanel.SetActive (false);
		resultPanel.SetActive (false);
		loadingPanel.SetActive (true);

		// The request is asynchronous: the rest of the flow continues in ConvertedReturnGETJSON
		// when the server answers.
		GETQuestion ();
	}
	
	//Called once per frame
	void Update () 
	{
		//recognize touch
		if(Input.touchCount > 0)
		{
			// On the touch path only touch 0 is read, matching the single-touch setting made in
			// Start.
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				isTouchingScreen = true;
			}
			// Lifting or cancelling the finger ends a drag; the handling here mirrors the mouse-up
			// branch below.
			if(Input.GetTouch(0).phase == TouchPhase.Canceled || 
			   Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				undraggableObject.SetActive(false);
				
				// Only a live, unsubmitted question reacts to a release. During feedback
				// animations and after the round, a release only hides the drag helper.
				if(isGaming && !isOffGame)
				{
					//Reset equation
					if(userEquationIndex < totalPiecesAvailable)
					{
						// An incomplete chain is discarded outright. For example, lifting after 4
						// of 5 pieces clears the lines and the label, so the player restarts from
						// any piece.
						Debug.Log("Reseting equation!!");
						ResetAnswerEquation();
					}
					else if(userEquationIndex == totalPiecesAvailable && isGaming)
					{
						Debug.Log("Equation finished!!");
						//notice
						isOffGame = true;
						//disable hexagon pieces
						DisableHexagonPieces ();	
						// After the round ends the chain is frozen but not evaluated, so no
						// feedback coroutine starts over the result screen.
						if(!isEndGame)
						{
							FormingUserEquation();
						}							
					}	
				}	
				isTouchingScreen = false;
			}		
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			isPressingScreen = true;
		}
		// Mouse path with the same release logic. If both paths fire in one frame, the first sets
		// isOffGame and the second does nothing further.
		if(Input.GetMouseButtonUp(0))
		{
			undraggableObject.SetActive(false);
			
			if(isGaming && !isOffGame)
			{
				//Reset equation
				if(userEquationIndex < totalPiecesAvailable)
				{
					Debug.Log("Reseting equation!!");
					ResetAnswerEquation();
				}
				else if(userEquationIndex == totalPiecesAvailable && isGaming)
				{
					Debug.Log("Equation finished!!");
					//notice
					isOffGame = true;
					//disable hexagon pieces
					DisableHexagonPieces ();	
					if(!isEndGame)
					{
						FormingUserEquation();
					}	
				}	
			}		
			isPressingScreen = false;
		}	
		// The helper object tracks the pointer every frame while it is down, converted from screen
		// pixels into the UI camera's world space.
		if(isPressingScreen || isTouchingScreen)
		{
			undraggableObject.SetActive(true);
			mousePosition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			undraggableObject.transform.position = mousePosition;
		}	
	}
	
	// //Called at fixed rate
	void FixedUpdate () {
		// The clock runs in FixedUpdate, where Time.deltaTime is the fixed step. It keeps running
		// during feedback animations, because isGaming stays true after a submission.
		if(isGaming && isCountingTimer)
		{
			gameTimeCountdown -= Time.deltaTime;
			// Fraction of the 60 seconds left, used for the round dial. For example, 45 s left
			// gives a fill of 0.75 and 15 s gives 0.25.
			float value = gameTimeCountdown/60.0f;
			
			timerRoundSpriteObject.GetComponent<UI2DSprite> ().fillAmount = value;
			
			//doinTween
			if(gameTimeCountdown < 20)
			{
				// Below 20 s the screen-edge colour tweens run with a 1 s duration. Below 10 s
				// both conditions hold on every step; the later block wins, shortening the
				// duration to 0.3 s and starting the dial's tween too.
				leftScreenSideObject.GetComponent<TweenColor> ().enabled = true;
				rightScreenSideObject.GetComponent<TweenColor> ().enabled = true;
				leftScreenSideObject.GetComponent<TweenColor> ().duration = 1.0f;
				rightScreenSideObject.GetComponent<TweenColor> ().duration = 1.0f;
			}
			if(gameTimeCountdown < 10)
			{
				leftScreenSideObject.GetComponent<TweenColor> ().duration = 0.3f;
				rightScreenSideObject.GetComponent<TweenColor> ().duration = 0.3f;
				timerRoundSpriteObject.GetComponent<TweenColor> ().enabled = true;
				timerRoundSpriteObject.GetComponent<TweenColor> ().duration = 0.3f;
			}
			//active time up
			if(gameTimeCountdown < 0)
			{
				// Time up. isGaming is cleared first so this branch runs only once.
				// StopAllCoroutines cancels any feedback or transition in flight, so an answer
				// whose animation has not reached its recording step is not recorded.
				isGaming = false;
				gameObject.GetComponent<AudioSource>().Stop();
				musicManagerScriptObject.StopTimeTick();
				StopAllCoroutines ();
				//reset timer color
				leftScreenSideObject.GetComponent<TweenColor> ().enabled = false;
				rightScreenSideObject.GetComponent<TweenColor> ().enabled = false;
				timerRoundSpriteObject.GetComponent<TweenColor> ().enabled = false;
				StartCoroutine(StartCalculateResult());
			}
		}
		//art effect feature
		if(isRotatingLightRay)
		{
			// Decorative spin after a correct answer. The angle is fixed per physics step, so the
			// speed follows the fixed time step rather than the frame rate.
			lightRayParentObject.transform.Rotate(0,0,0.5f,Space.Self);
			smallStonePieces[0].transform.Rotate(0,0,-0.1f,Space.Self);
			smallStonePieces[1].transform.Rotate(0,0,0.1f,Space.Self);
			smallStonePieces[2].transform.Rotate(0,0,0.1f,Space.Self);
			
		}
	}
	#endregion
	#region ButtonEventHandler

	//btnEvent
	public void OnClickYesTutorialButton()
	{
		// Accepting the tutorial: StartInteractiveTutorialAnimation sets up the practice question,
		// and real questions start only from OnClickContinueGameButton.
		tutorialConfirmationPanel.SetActive (false);
		isInteractiveTutorial = true;
		StartCoroutine (StartInteractiveTutorialAnimation ());
	}
	
	//btnEvent
	public void OnClickNoTutorialButton()
	{
		// Declining goes straight to the first real question.
		tutorialConfirmationPanel.SetActive (false);
		isInteractiveTutorial = false;
		StartCoroutine (StartQuestionTransitionAnimation ());
	}	

	//btnEvent
	public void OnClickContinueGameButton()
	{
		// Reached after a correct tutorial answer. Clearing isInteractiveTutorial sends later
		// answers to StartOreExplosionAnimation instead of the tutorial feedback.
		tutorialObjectsScript.OffInteractiveTutorialMainPanel ();
		isInteractiveTutorial = false;
		StartCoroutine (StartQuestionTransitionAnimation ());
	}

	//btnEvent
	public void OnPressingScreen()
	{
		// UI press and release hooks that drive the same flag as the mouse path in Update.
		isPressingScreen = true;
	}

	public void OnReleaseScreen()
	{
		isPressingScreen = false;
	}

	public void OnClickStoryPlayGameButton()
	{
		Debug.Log ("off story and start tutorial");
		// The story screen leads into the non-interactive hand animation, which itself ends in the
		// first question transition.
		storyCardPanel.SetActive (false);
		gamePanel.SetActive (true);
		StartCoroutine (StartTutorialAnimation ());
	}
	
	public void OnClickSkipTutorialButton()
	{
		Debug.Log ("skip tutorial!!");
		// Stops every coroutine on this component, including the hand animation, before starting
		// the first question transition.
		StopAllCoroutines ();
		tutorialPanel.SetActive (false);
		gamePanel.SetActive (true);
		StartCoroutine (StartQuestionTransitionAnimation ());
	}

	#endregion
	#region GameFunction

	public void GETQuestion(){
		// The request coroutine runs on this component, so a StopAllCoroutines here also cancels
		// it. The chosen difficulty comes from PlayerPrefs, with "NULL" sent when the key is
		// absent.
		ServerRequest sr = new ServerRequest ();
		sr.Callback_GET += ConvertedReturnGETJSON;
		StartCoroutine (sr.wwwGETQuestion (planetID, PlayerPrefs.GetString ("playerSelectedDiff", "NULL")));
	}

	private void ConvertedReturnGETJSON(string jsonStr){

		print ("jsonStr : " + jsonStr);

		// The server's difficulty replaces the locally stored one and is saved back through
		// GameSetting under this planet.
		sQuestions = JsonConvert.DeserializeObject<JsonResponseP172> (jsonStr);
		playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString ();
		GameSetting.SetPlanetDiff (planetID, playerCurrentDifficulty);

		// World best: online with a non-empty top-score list shows entry 0; online with an empty
		// list leaves the label's existing text; offline shows "Offline". This label text is later
		// passed to the result page.
		if (GameSetting.isOnline ()) {
			if (sQuestions.data.planet_top_score.Count != 0) {
				worldScoreLabelObject.GetComponent<UILabel> ().text = sQuestions.data.planet_top_score [0].score.ToString ();
				resultPanel.GetComponent<ResultPageScript> ().setWorldScore (sQuestions.data.planet_top_score [0].score.ToString ());
			}
		} else {
			worldScoreLabelObject.GetComponent<UILabel> ().text = "Offline";
		}

		// Moves on to the story and tutorial choice only after sQuestions has been filled.
		OnStoryPanelAfterGetQuestion ();
	}

	IEnumerator StartCalculateResult () {
		// All three flags are set first, so no release, transition or timer branch can act on the
		// round while it is being scored.
		isEndGame = true;
		isOffGame = true;
		isGaming = false;
		GetComponent<AudioSource>().Stop();
		musicManagerScriptObject.StopTimeTick();	

		diff = sQuestions.data.status.difficulty.ToString();

		// The result panel appears only after this short pause.
		yield return new WaitForSeconds (0.2f);
		
		Debug.Log("game end and calculating score");
		GameResult gr = new GameResult();
		// With fewer than 3 correct, the question count passed is fixed at 3; otherwise it is
		// currentQuestionID - 1, the number of questions judged. For example, 2 correct passes (2,
		// 3), and 5 correct after 7 answers, with currentQuestionID at 8, passes (5, 7). The last
		// two arguments are passed as they stand.
		if(userCorrectCount < 3)
		{
			gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(),diff,userCorrectCount,3,180f,60);
		}
		else
		{
			gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(),diff,userCorrectCount,currentQuestionID-1,180f,60);
		}
		print("gr.userScore : "+gr.userScore);

		JsonResultP172 jr = new JsonResultP172();
		JSONP172Badges badges = new JSONP172Badges();
		// Badges and pass status are sent as the strings of the bools, "True" or "False", and the
		// score as its decimal text.
		badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
		badges.speed = gr.isAcquiredSpeedBadge.ToString();
		
		jr.score = gr.userScore.ToString();
		jr.status = gr.isPassed.ToString();
		jr.difficulty = sQuestions.data.status.difficulty.ToString();
		jr.badges = badges;
		jr.answers = userAnswerArray;
		
		string serializedResult = JsonConvert.SerializeObject(jr);
		
		// The post is fire-and-forget: the result panel below is shown at once, and
		// sr_PostCallBack only logs the reply.
		ServerRequest sr = new ServerRequest();
		sr.Callback_POST += sr_PostCallBack;
		StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(),serializedResult));
		
		resultPanel.SetActive(true);
		gamePanel.SetActive(false);
		generalUIPanel.SetActive(false);
		// The world score shown on the result page is the label's text, so it reads "Offline" when
		// the GET ran offline.
		resultPanel.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(),gr.userAccuracy,gr.userScore,gr.rank,gr.isAcquiredSpeedBadge,gr.isAcquiredAccuracyBadge,gr.isPassed,diff,gameTitle,rankNameArr,worldScoreLabelObject.GetComponent<UILabel>().text,sQuestions.data.coin_rewards);
	}
	
	/// <summary>
	/// Only logs the server's reply to the result post.
	/// </summary>
	private void sr_PostCallBack(string postResult){
		print("postResult : "+postResult);
	}
	
	//establish
	public void OnStoryPanelAfterGetQuestion()
	{
		//display proper panel
		loadingPanel.SetActive (false);
		// Shows the game panel with every piece and decoration hidden while the tutorial choice
		// panel waits for the player.
		gamePanel.SetActive (true);

		storyLabelObject.GetComponent<UILabel> ().text = GameSetting.GetLocalizedString (storyTextArray);

		//active tutorial panel
		tutorialConfirmationPanel.SetActive (true);

		//turn off decorations
		TurnOffDecorationPieces ();

	}

	void SetUpInteractiveTutorialQuestion()
	{
		// Fixed practice board on arrangement a: pieces 1, 2, 3, 4 and 7 carry 2, X, 2, = and 4
		// along a linkable chain, and pieces 6 and 5 are hidden.
		Debug.Log ("set up tutorial question: 2X2=4");
		//set true all objects
		for(int i = 0;i<hexagonPiecesArray.Length;i++)
		{
			// Labels are cleared on all seven pieces first, so none keeps a symbol from the
			// previous board.
			hexagonPiecesArray[i].SetActive(true);
			hexagonPiecesArray[i].GetComponentInChildren<UILabel>().text = string.Empty;
		}

		Debug.Log ("set up 5 pieces");
		// totalPiecesAvailable must be set before ResetAnswerEquation, which sizes
		// userEquationArray from it.
		totalPiecesAvailable = 5;
		generatedArrangementArray = new int[5];
		//direction a and link 46 57, 64 67 have no link, special case
		generatedArrangementArray = ReturnHexagonArrangement ("a");
		//arrange pieces
		hexagonPiecesArray [generatedArrangementArray [0] - 1].GetComponentInChildren<UILabel> ().text = "2";
		hexagonPiecesArray [generatedArrangementArray [1] - 1].GetComponentInChildren<UILabel> ().text = "X";
		hexagonPiecesArray [generatedArrangementArray [2] - 1].GetComponentInChildren<UILabel> ().text = "2";
		hexagonPiecesArray [generatedArrangementArray [3] - 1].GetComponentInChildren<UILabel> ().text = "=";
		hexagonPiecesArray [generatedArrangementArray [4] - 1].GetComponentInChildren<UILabel> ().text = "4";
		hexagonPiecesArray [generatedArrangementArray [5] - 1].SetActive (false);
		hexagonPiecesArray [generatedArrangementArray [6] - 1].SetActive (false);

		// Clears any earlier chain, for instance after a wrong tutorial attempt, and re-enables
		// the colliders that a submission turned off.
		ResetAnswerEquation ();
		EnableHexagonPieces();

		// The clock is left paused, so practice costs none of the 60 seconds.
		isGaming = true;
		isOffGame = false;
		isCountingTimer = false;
	}

	//establish
	public void SetUpQuestion()
	{
		// Once currentQuestionID reaches the list length, the round is scored instead. For
		// example, with 10 questions this triggers at ID 10, after indices 1 to 9 have been
		// played.
		if(sQuestions.data.questions.Count != 0 && currentQuestionID >=sQuestions.data.questions.Count)
		{
			StartCoroutine(StartCalculateResult());
			return;
		}

		Debug.Log ("total question:"+sQuestions.data.questions.Count+", question ID: "+currentQuestionID+", path code: "+sQuestions.data.questions[currentQuestionID].hexagon_path);
		Debug.Log ("difficulty: "+sQuestions.data.questions[currentQuestionID].difficulty+", current question ID: "+currentQuestionID);
		Debug.Log ("equation: "+sQuestions.data.questions[currentQuestionID].param_1+
		           sQuestions.data.questions[currentQuestionID].param_2+
		           sQuestions.data.questions[currentQuestionID].param_3+
		           sQuestions.data.questions[currentQuestionID].param_4+
		           sQuestions.data.questions[currentQuestionID].param_5+
		           sQuestions.data.questions[currentQuestionID].param_6+
		           sQuestions.data.questions[currentQuestionID].param_7);

		//set true all objects
		for(int i = 0;i<hexagonPiecesArray.Length;i++)
		{
			// Every piece is shown and blanked before the setup hides the unused ones, so a
			// 5-piece question after a 7-piece one still starts clean.
			hexagonPiecesArray[i].SetActive(true);
			hexagonPiecesArray[i].GetComponentInChildren<UILabel>().text = string.Empty;
		}
		//real database
		SetUpRealDatabaseQuestion ();

		//refresh answer equation;
		ResetAnswerEquation ();
		EnableHexagonPieces();

		//transition label
		questionCountLabelObject.GetComponent<UILabel> ().text = userCorrectCount.ToString();
		// The display score is 1000 per correct answer, so 4 correct shows 4000. The real score
		// comes from GameUtilZap at the end.
		userScoreLabelObject.GetComponent<UILabel> ().text = (userCorrectCount*1000).ToString();
		// The ID label shows the question id joined directly to its path code; for example, id 57
		// with path c shows "57c".
		questionIDLabelObject.GetComponent<UILabel> ().text = sQuestions.data.questions[currentQuestionID].id.ToString()+
			sQuestions.data.questions[currentQuestionID].hexagon_path;
		
		// Reopen input and restart the clock; the previous submission left isOffGame true.
		isGaming = true;
		isOffGame = false;
		isCountingTimer = true;

		musicManagerScriptObject.PlayTimeTickAudio ();
	}

	//establish
	public void SetUpDummyQuestion()
	{
		//7pieces option
		if(dummyQuestionDic[currentQuestionID].value6!=null
		   &&
		   dummyQuestionDic[currentQuestionID].value7!=null)
		{
			// Same layout logic as SetUpRealDatabaseQuestion, but reading dummyQuestionDic, where
			// a null value6 or value7 marks that slot as unused. The arrangement codes are fixed:
			// a for 7 pieces, b for 5, c for 6.
			Debug.Log ("set up 7 pieces");
			totalPiecesAvailable = 7;
			generatedArrangementArray = new int[7];
			generatedArrangementArray = ReturnHexagonArrangement ("a");

			//arrange pieces
			hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text = dummyQuestionDic[currentQuestionID].value1;
			hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text = dummyQuestionDic[currentQuestionID].value2;
			hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text = dummyQuestionDic[currentQuestionID].value3;
			hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text = dummyQuestionDic[currentQuestionID].value4;
			hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text = dummyQuestionDic[currentQuestionID].value5;
			hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text = dummyQuestionDic[currentQuestionID].value6;
			hexagonPiecesArray[generatedArrangementArray[6] - 1].GetComponentInChildren<UILabel>().text = dummyQuestionDic[currentQuestionID].value7;
			Debug.Log ("after set up : "+hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[6] - 1].GetComponentInChildren<UILabel>().text);
		}
		//5pieces option
		else if(dummyQuestionDic[currentQuestionID].value6==null
		        &&
		        dummyQuestionDic[currentQuestionID].value7==null)
		{
			Debug.Log ("set up 5 pieces");
			totalPiecesAvailable = 5;
			generatedArrangementArray = new int[7];
			generatedArrangementArray = ReturnHexagonArrangement ("b");
			//arrange pieces
			hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text = dummyQuestionDic[currentQuestionID].value1;
			hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text = dummyQuestionDic[currentQuestionID].value2;
			hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text = dummyQuestionDic[currentQuestionID].value3;
			hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text = dummyQuestionDic[currentQuestionID].value4;
			hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text = dummyQuestionDic[currentQuestionID].value5;

			hexagonPiecesArray[generatedArrangementArray[5] - 1].SetActive(false);
			hexagonPiecesArray[generatedArrangementArray[6] - 1].SetActive(false);
			Debug.Log ("after set up : "+hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text);
		}
		//6pieces option
		else if(dummyQuestionDic[currentQuestionID].value6!=null
		        &&
		        dummyQuestionDic[currentQuestionID].value7==null)
		{
			Debug.Log ("set up 6 pieces");
			totalPiecesAvailable = 6;
			generatedArrangementArray = new int[7];
			generatedArrangementArray = ReturnHexagonArrangement ("c");

			//arrange pieces
			hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text = dummyQuestionDic[currentQuestionID].value1;
			hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text = dummyQuestionDic[currentQuestionID].value2;
			hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text = dummyQuestionDic[currentQuestionID].value3;
			hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text = dummyQuestionDic[currentQuestionID].value4;
			hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text = dummyQuestionDic[currentQuestionID].value5;
			hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text = dummyQuestionDic[currentQuestionID].value6;

			hexagonPiecesArray[generatedArrangementArray[6] - 1].SetActive(false);
			Debug.Log ("after set up : "+hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text);
		}
		// isDifficulty5 must be set before the player starts registering, since RegisterNewPiece
		// reads it on every change.
		if(dummyQuestionDic[currentQuestionID].difficulty == 5)
		{
			Debug.Log ("difficulty 5!!");
			isDifficulty5 = true;
		}
		else
		{
			isDifficulty5 = false;
		}
	}
	
	//establish
	public void SetUpRealDatabaseQuestion()
	{
		//7pieces option
		if(sQuestions.data.questions[currentQuestionID].param_6 != string.Empty
		   &&
		   sQuestions.data.questions[currentQuestionID].param_7!=string.Empty)
		{
			// The piece count depends on which of param_6 and param_7 are empty strings: both
			// filled gives 7, both empty gives 5, and only param_7 empty gives 6. A null value is
			// not equal to string.Empty, so it counts as filled.
			Debug.Log ("set up 7 pieces");
			totalPiecesAvailable = 7;
			generatedArrangementArray = new int[7];
			// The question's hexagon_path code picks the route, and param_k goes on the piece at
			// generatedArrangementArray[k-1]. For example, path b is 1,2,3,5,6,7,4, so param_4
			// lands on piece 5, which is array index 4.
			generatedArrangementArray = ReturnHexagonArrangement (sQuestions.data.questions[currentQuestionID].hexagon_path);
			//arrange pieces
			hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_1;
			hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_2;
			hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_3;
			hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_4;
			hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_5;
			hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_6;
			hexagonPiecesArray[generatedArrangementArray[6] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_7;
			Debug.Log ("after set up : "+hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[6] - 1].GetComponentInChildren<UILabel>().text);
		}
		//5pieces option
		else if(sQuestions.data.questions[currentQuestionID].param_6 == string.Empty
		        &&
		        sQuestions.data.questions[currentQuestionID].param_7 == string.Empty)
		{
			Debug.Log ("set up 5 pieces");
			totalPiecesAvailable = 5;
			generatedArrangementArray = new int[7];
			generatedArrangementArray = ReturnHexagonArrangement (sQuestions.data.questions[currentQuestionID].hexagon_path);
			//arrange pieces
			hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_1;
			hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_2;
			hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_3;
			hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_4;
			hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_5;
			
			// For a 5-piece question the last two route entries are hidden. Under path b that
			// hides pieces 7 and 4, leaving 1, 2, 3, 5 and 6, each adjacent to the next according
			// to CheckIsLinkable.
			hexagonPiecesArray[generatedArrangementArray[5] - 1].SetActive(false);
			hexagonPiecesArray[generatedArrangementArray[6] - 1].SetActive(false);
			Debug.Log ("after set up : "+hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text);
		}
		//6pieces option
		else if(sQuestions.data.questions[currentQuestionID].param_6 != string.Empty
		        &&
		        sQuestions.data.questions[currentQuestionID].param_7 == string.Empty)
		{
			Debug.Log ("set up 6 pieces");
			totalPiecesAvailable = 6;
			generatedArrangementArray = new int[7];
			generatedArrangementArray = ReturnHexagonArrangement (sQuestions.data.questions[currentQuestionID].hexagon_path);
			//arrange pieces
			hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_1;
			hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_2;
			hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_3;
			hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_4;
			hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_5;
			hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_6;
			
			hexagonPiecesArray[generatedArrangementArray[6] - 1].SetActive(false);
			Debug.Log ("after set up : "+hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text+
			           hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text);
		}
		//set value status
		for(int i = 0;i<totalPiecesAvailable;i++)
		{
			// SetValueStatus is called only on the visible pieces, after their labels have been
			// written.
			hexagonPiecesArray[generatedArrangementArray[i] - 1].GetComponent<P08_Hexagon2Pieces>().SetValueStatus();
		}
		
		if(sQuestions.data.questions[currentQuestionID].difficulty == 5)
		{
			Debug.Log ("difficulty 5!!");
			isDifficulty5 = true;
		}
		else
		{
			isDifficulty5 = false;
		}
	}

	//establish
	public void RegisterNewPiece(GameObject in_piece)
	{
		//count increment when
		if(in_piece.GetComponent<P08_Hexagon2Pieces>().currentStatus == P08_Hexagon2Pieces.pieceStatus.DESELECTED)
		{
			// Called with a piece the pointer has reached. A DESELECTED piece extends the chain,
			// but only if it is adjacent to the last piece; otherwise the whole chain is reset. A
			// SELECTED piece that is second-to-last in the chain undoes the last step; any other
			// SELECTED piece changes nothing except the label refresh at the end.
			if(registeredPieceList.Count > 0)
			{
				int previousPieceID = registeredPieceList[(registeredPieceList.Count - 1)].GetComponent<P08_Hexagon2Pieces>().piecesID;
				int newPieceID = in_piece.GetComponent<P08_Hexagon2Pieces>().piecesID;
				Debug.Log("previous ID : "+previousPieceID+", new ID : "+newPieceID);
				//add into registeredPiece
				if(CheckIsLinkable(previousPieceID,newPieceID))
				{
					// Order matters here: the value is written at the old userEquationIndex before
					// it is incremented, so after each registration the index equals
					// registeredPieceList.Count.
					registeredPieceList.Add(in_piece);
					
					in_piece.GetComponent<P08_Hexagon2Pieces>().SetIsRegisteredObject(true);
					Debug.Log("regisered count: "+registeredPieceList.Count+", pieces value : "+in_piece.GetComponent<P08_Hexagon2Pieces>().piecesValue);
					//if last element, play special sound
					if((userEquationIndex + 1) == totalPiecesAvailable)
					{
						// The sound call gets the chain position and whether this piece completes
						// the equation. For example, with 5 pieces the fifth piece arrives at
						// userEquationIndex 4, so 4 + 1 == 5 selects the final sound.
						musicManagerScriptObject.PlayHexagonPiecesSound(userEquationIndex,true);
					}
					else
					{
						musicManagerScriptObject.PlayHexagonPiecesSound(userEquationIndex,false);
					}
					
					userEquationArray[userEquationIndex] = in_piece.GetComponent<P08_Hexagon2Pieces>().piecesValue;
					// Lights the line between the previous and the new piece; the pair was just
					// checked as linkable, so a line exists for it.
					ActivateAndDeactivateParticularLinkLine(previousPieceID,newPieceID,true);
					Debug.Log("update pieces string "+userEquationIndex+" : "+currentUserEquationString);
					userEquationIndex++;
				}
				//reset when not linkable
				else if(!CheckIsLinkable(previousPieceID,newPieceID))
				{
					// A jump to a non-adjacent piece drops the whole chain, not just the last
					// step; for example, going from piece 1 straight to piece 5 clears everything.
					Debug.Log("not linkable!!");
					ResetAnswerEquation();
				}
			}
			//first element
			else if(registeredPieceList.Count == 0)
			{
				// First piece: there is no adjacency check, so a chain may start on any visible
				// piece.
				registeredPieceList.Add(in_piece);
				in_piece.GetComponent<P08_Hexagon2Pieces>().SetIsRegisteredObject(true);
				Debug.Log("regisered count when 0: "+registeredPieceList.Count);
				musicManagerScriptObject.PlayHexagonPiecesSound(userEquationIndex,false);
				
				userEquationArray[userEquationIndex] = in_piece.GetComponent<P08_Hexagon2Pieces>().piecesValue;
				in_piece.GetComponent<P08_Hexagon2Pieces>().SetIsRegisteredObject(true);
				Debug.Log("update pieces string when 0"+userEquationIndex+" : "+currentUserEquationString);
				userEquationIndex++;
			}
		}
		else if(in_piece.GetComponent<P08_Hexagon2Pieces>().currentStatus == P08_Hexagon2Pieces.pieceStatus.SELECTED
		        && registeredPieceList.Count > 1 
		        && in_piece.name == registeredPieceList[registeredPieceList.Count - 2].name)
		{
			// Backtracking: returning to the second-to-last piece, matched by GameObject name,
			// removes the last piece, hides its line and sets userEquationIndex back to the new
			// count. For example, with chain 1,2,3, returning to 2 gives chain 1,2 and index 2.
			int lastPieceID = registeredPieceList[(registeredPieceList.Count - 1)].GetComponent<P08_Hexagon2Pieces>().piecesID;
			int lastSecondPieceID = registeredPieceList[(registeredPieceList.Count - 2)].GetComponent<P08_Hexagon2Pieces>().piecesID;
			Debug.Log("last ID : "+lastPieceID+", lastSecond ID : "+lastSecondPieceID);
			
			//turn of register ;
			registeredPieceList[(registeredPieceList.Count - 1)].GetComponent<P08_Hexagon2Pieces>().SetIsRegisteredObject(false);
			ActivateAndDeactivateParticularLinkLine(lastPieceID,lastSecondPieceID,false);
			//remove last elemont in registeredPiece
			registeredPieceList.Remove(registeredPieceList[(registeredPieceList.Count - 1)]);
			//reset userEquationIndex
			userEquationIndex = registeredPieceList.Count;
			
			Debug.Log("removing last pieces, userEquationIndex"+userEquationIndex);
		}
		
		//Display
		currentUserEquationString = string.Empty;
		// The label is rebuilt from the full list after every change, so it matches
		// registeredPieceList rather than being patched step by step.
		string editedUserEquation = string.Empty;
		if(!isDifficulty5)
		{
			for(int i = 0;i<registeredPieceList.Count;i++)
			{
				currentUserEquationString += registeredPieceList[i].GetComponent<P08_Hexagon2Pieces>().piecesValue;
			}		
			userEquationLabelObject.GetComponent<UILabel> ().text = currentUserEquationString;
		}
		//different label display when difficulty 5 to avoid somtimes incorrect answer range(scores)
		else if(isDifficulty5)
		{
			// Difficulty 5 shows the first three symbols grouped: 3,+,4,X,2 displays as (3+4)X2,
			// and a two-piece chain 3,+ displays as (3+). FormingUserEquation evaluates this label
			// text, so the grouping changes the value: (3+4)*2 is 14, where 3+4*2 would be 8.
			if(registeredPieceList.Count != 0)
			{
				editedUserEquation += "(";
				if(registeredPieceList.Count <= 3)
				{
					for(int i = 0;i<registeredPieceList.Count;i++)
						{
							editedUserEquation += registeredPieceList[i].GetComponent<P08_Hexagon2Pieces>().piecesValue;
						}
						editedUserEquation += ")";
					Debug.Log ("pieces count: "+registeredPieceList.Count+", edited equation: "+editedUserEquation);
				}
				else if(registeredPieceList.Count  > 3)
				{
					for(int i = 0;i<3;i++)
						{
							editedUserEquation += registeredPieceList[i].GetComponent<P08_Hexagon2Pieces>().piecesValue;
						}
					editedUserEquation += ")";
					for(int i = 3;i<registeredPieceList.Count;i++)
						{
							editedUserEquation += registeredPieceList[i].GetComponent<P08_Hexagon2Pieces>().piecesValue;
						}
					
						
						
					Debug.Log ("pieces count: "+registeredPieceList.Count+", edited equation: "+editedUserEquation);
				}
			}
			userEquationLabelObject.GetComponent<UILabel> ().text = editedUserEquation;
		}

        // The label fades in when the first piece is registered; ResetAnswerEquation fades it out
        // again.
        if (registeredPieceList.Count != 0 && registeredPieceList.Count == 1)
        {
            TweenAlpha.Begin(userEquationLabelParent, 0.2f, .9f);
        }
        
	}

	//establish
	public void ResetAnswerEquation()
	{
		// Returns the board to an empty chain: lines off, list cleared, index 0, label blank and
		// faded, and every piece's colour and registered flag reset.
		DeactiveLinkLine ();
		//reset register
		registeredPieceList.Clear();
		//reset array
		userEquationArray = null;
		//reset current userEquationIndex
		userEquationIndex = 0;
		//reset current userEquation
		currentUserEquationString = string.Empty;
		userEquationLabelObject.GetComponent<UILabel> ().text = currentUserEquationString;
        TweenAlpha.Begin(userEquationLabelParent, 0.2f, 0f);
		for(int i = 0;i<hexagonPiecesArray.Length;i++)
		{
			hexagonPiecesArray[i].GetComponent<P08_Hexagon2Pieces>().ResetPiecesColor();
			hexagonPiecesArray[i].GetComponent<P08_Hexagon2Pieces>().SetIsRegisteredObject(false);
		}
		//reswet with correct length array
		userEquationArray = new string[totalPiecesAvailable];
	}
	
	//establish
	public void FormingUserEquation()
	{
		// Judges the answer from the displayed label text, not from userEquationArray, so any
		// parentheses added for difficulty 5 take part in the calculation.
		DeactiveLinkLine ();
		//forming calculation
		string userAnswerString = userEquationLabelObject.GetComponent<UILabel> ().text;
		Debug.Log ("userAnswerString: "+userAnswerString);
		
		//replace all "x" to "*" in query
		var replacedString = userAnswerString.Replace("x","*");
		// Both x and X mean multiplication; after this step, 3x2+2=8 reads 3*2+2=8.
		replacedString = replacedString.Replace("X","*");
		Debug.Log ("replaced x with * : "+replacedString);
		
		double result1;//calculated left side of equation
		double result2;//calculated right side of equation
		
		string[] splitedString = replacedString.Split('=');
		// Rejected before evaluation: an operator at the start or end of either side; * next to +
		// or - on either side; an opening parenthesis followed by an operator on the left; an
		// operator before a closing parenthesis on either side; an operator after a closing
		// parenthesis on the right; and a digit right after a closing parenthesis on the left. For
		// example, 3+*2 and (3+4)2 are marked wrong without calling Evaluate.
		Debug.Log ("splitedString[0]: "+splitedString[0]+", splitedString[1]: "+splitedString[1]);
		//wrong when "+","-","*" was in beginning or end of user input and continuous multiple
		if(splitedString[0].StartsWith("+") || splitedString[0].StartsWith("-") || splitedString[0].StartsWith("*") || 
		   splitedString[0].EndsWith("+") || splitedString[0].EndsWith("-") || splitedString[0].EndsWith("*") ||
		   splitedString[1].StartsWith("+") || splitedString[1].StartsWith("-") || splitedString[1].StartsWith("*") || 
		   splitedString[1].EndsWith("+") || splitedString[1].EndsWith("-") || splitedString[1].EndsWith("*") ||
		    
		   splitedString[0].Contains("+*") || splitedString[0].Contains("*+") || splitedString[0].Contains("-*") || splitedString[0].Contains("*-") ||
		   splitedString[1].Contains("+*") || splitedString[1].Contains("*+") || splitedString[1].Contains("-*") || splitedString[1].Contains("*-") ||
		    
		   splitedString[0].Contains("(*") || splitedString[1].Contains(")*") ||
		   splitedString[0].Contains("(+") || splitedString[1].Contains(")+") ||
		   splitedString[0].Contains("(-") || splitedString[1].Contains(")-") ||
		   splitedString[0].Contains("*)") || splitedString[1].Contains("*)") ||
		   splitedString[0].Contains("+)") || splitedString[1].Contains("+)") ||
		   splitedString[0].Contains("-)") || splitedString[1].Contains("-)") ||		   
		   splitedString[0].Contains(")0") || splitedString[0].Contains(")1") ||splitedString[0].Contains(")2") ||
		   splitedString[0].Contains(")3") || splitedString[0].Contains(")4") ||splitedString[0].Contains(")5") ||
		   splitedString[0].Contains(")6") || splitedString[0].Contains(")7") ||splitedString[0].Contains(")8") ||
		   splitedString[0].Contains(")9")
		   ){
			Debug.Log("Wrong, Left side: "+splitedString[0]+", Right side: "+splitedString[1]);
			AnswerChecked(false);
			return;
		}
		
		// Each side is evaluated separately as a number; for example, 3*2+2 gives 8 and 8 gives 8.
		result1 = Evaluate(splitedString[0]);
		result2 = Evaluate(splitedString[1]);
		Debug.Log ("Left side: "+result1.ToString()+", Right side: "+result2.ToString());
		
		// A side that failed to evaluate comes back as NaN and is judged wrong. Otherwise the two
		// doubles must be exactly equal, so 3*2+2=8 passes and 3*2+2=9 does not.
		if(result1.ToString() == "NaN" || result2.ToString() == "NaN" || result2 != result1)
		{
			Debug.Log ("Wrong, got null side!!");
			AnswerChecked (false);
		}
		else if(result2 == result1)
		{
			Debug.Log ("Correct!!");
			AnswerChecked (true);
		}
	}
	
	//establish
	public static double Evaluate(string expression)
	{
		Debug.Log ("expression: "+expression);
		// Evaluates simple arithmetic through the XPath number() function against an empty
		// document, so XPath's double arithmetic and operator rules apply.
		var loDataTable = new XPathDocument(new StringReader("<r/>"));
		var loNavigator = loDataTable.CreateNavigator();
		// Each of +, - and * is padded with spaces so it stands as its own token, turning 3*2+2
		// into 3 * 2 + 2. The / and % signs become div and mod, the word forms XPath uses for
		// those operators.
		var lcExpression = expression;
		
		// *** Pad operators with spaces
		lcExpression = new Regex(@"([\+\-\*])").Replace(lcExpression, " ${1} ");
		
		// *** Replace some operators
		lcExpression =lcExpression.Replace("/", " div ").Replace("%", " mod ");
		
		try
		{
			return (double) loNavigator.Evaluate("number(" + lcExpression + ")");
		}
		catch (System.Exception)
		{
			// Any exception from the XPath evaluation becomes NaN, which FormingUserEquation
			// treats as a wrong side.
			return double.NaN;
		}
	}
	
	//establish
	public void DisableHexagonPieces()
	{
		// With colliders off the pieces cannot be hit while an answer is judged;
		// EnableHexagonPieces restores them at each setup.
		for(int i = 0;i<hexagonPiecesArray.Length;i++)
		{
			hexagonPiecesArray[i].GetComponent<BoxCollider2D>().enabled = false;
		}
	}
	
	//establish
	public void EnableHexagonPieces()
	{
		for(int i = 0;i<hexagonPiecesArray.Length;i++)
		{
			hexagonPiecesArray[i].GetComponent<BoxCollider2D>().enabled = true;
		}
	}
	
	//establish
	public void DeactiveLinkLine()
	{
		// Hides all twelve lines; used on reset and when a finished equation is submitted.
		link12LineObject.SetActive(false);
		link13LineObject.SetActive(false);
		link14LineObject.SetActive(false);
		link23LineObject.SetActive(false);
		link25LineObject.SetActive(false);
		link34LineObject.SetActive(false);
		link35LineObject.SetActive(false);
		link36LineObject.SetActive(false);
		link37LineObject.SetActive(false);
		link47LineObject.SetActive(false);
		link56LineObject.SetActive(false);
		link67LineObject.SetActive(false);
	}
	
	//establish
	public void ActivateAndDeactivateParticularLinkLine(int in_previousID,int in_newID,bool in_isActivate)
	{
		//if true -> activate
		if(in_isActivate)
		{
			// Lines are looked up by unordered pair, so (3,7) and (7,3) both pick link37. A pair
			// with no line matches no branch, and nothing changes.
			if((in_previousID==1 && in_newID==2) || (in_previousID==2 && in_newID==1))
				{
					link12LineObject.SetActive(true);
				}
				else if((in_previousID==1 && in_newID==3) || (in_previousID==3 && in_newID==1))
				{
					link13LineObject.SetActive(true);
				}
				else if((in_previousID==1 && in_newID==4) || (in_previousID==4 && in_newID==1))
				{
					link14LineObject.SetActive(true);
				}
				else if((in_previousID==2 && in_newID==3) || (in_previousID==3 && in_newID==2))
				{
					link23LineObject.SetActive(true);
				}
				else if((in_previousID==2 && in_newID==5) || (in_previousID==5 && in_newID==2))
				{
					link25LineObject.SetActive(true);
				}
				else if((in_previousID==3 && in_newID==4) || (in_previousID==4 && in_newID==3))
				{
					link34LineObject.SetActive(true);
				}
				else if((in_previousID==3 && in_newID==5) || (in_previousID==5 && in_newID==3))
				{
					link35LineObject.SetActive(true);
				}
				else if((in_previousID==3 && in_newID==6) || (in_previousID==6 && in_newID==3))
				{
					link36LineObject.SetActive(true);
				}
				else if((in_previousID==3 && in_newID==7) || (in_previousID==7 && in_newID==3))
				{
					link37LineObject.SetActive(true);
				}
				else if((in_previousID==4 && in_newID==7) || (in_previousID==7 && in_newID==4))
				{
					link47LineObject.SetActive(true);
				}
				else if((in_previousID==5 && in_newID==6) || (in_previousID==6 && in_newID==5))
				{
					link56LineObject.SetActive(true);
				}
				else if((in_previousID==6 && in_newID==7) || (in_previousID==7 && in_newID==6))
				{
					link67LineObject.SetActive(true);
				}
		}
		//if false -> DeActivate
		else if(!in_isActivate)
		{
			// The same pair table, used for hiding when backtracking removes the last link.
			if((in_previousID==1 && in_newID==2) || (in_previousID==2 && in_newID==1))
				{
					link12LineObject.SetActive(false);
				}
				else if((in_previousID==1 && in_newID==3) || (in_previousID==3 && in_newID==1))
				{
					link13LineObject.SetActive(false);
				}
				else if((in_previousID==1 && in_newID==4) || (in_previousID==4 && in_newID==1))
				{
					link14LineObject.SetActive(false);
				}
				else if((in_previousID==2 && in_newID==3) || (in_previousID==3 && in_newID==2))
				{
					link23LineObject.SetActive(false);
				}
				else if((in_previousID==2 && in_newID==5) || (in_previousID==5 && in_newID==2))
				{
					link25LineObject.SetActive(false);
				}
				else if((in_previousID==3 && in_newID==4) || (in_previousID==4 && in_newID==3))
				{
					link34LineObject.SetActive(false);
				}
				else if((in_previousID==3 && in_newID==5) || (in_previousID==5 && in_newID==3))
				{
					link35LineObject.SetActive(false);
				}
				else if((in_previousID==3 && in_newID==6) || (in_previousID==6 && in_newID==3))
				{
					link36LineObject.SetActive(false);
				}
				else if((in_previousID==3 && in_newID==7) || (in_previousID==7 && in_newID==3))
				{
					link37LineObject.SetActive(false);
				}
				else if((in_previousID==4 && in_newID==7) || (in_previousID==7 && in_newID==4))
				{
					link47LineObject.SetActive(false);
				}
				else if((in_previousID==5 && in_newID==6) || (in_previousID==6 && in_newID==5))
				{
					link56LineObject.SetActive(false);
				}
				else if((in_previousID==6 && in_newID==7) || (in_previousID==7 && in_newID==6))
				{
					link67LineObject.SetActive(false);
				}
		}
	}
	

	//establish
	private void AnswerChecked(bool in_isCorrect)
	{
		// Routes a judged answer. During the interactive tutorial only feedback is shown, and
		// nothing is recorded or counted; otherwise the full animation records the answer and
		// advances the round.
		if(!isInteractiveTutorial)
		{
			StartCoroutine (StartOreExplosionAnimation (in_isCorrect));
		}
		else
		{
			StartCoroutine (StartTutorialFeedbackAnimation (in_isCorrect));
		}		
	}

	//establish
	private void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
	{
		// Both highlight objects from the tutorial script switch together.
		tutorialObjectsScript.optionHighlightObject.SetActive (in_isOnOff);
		tutorialObjectsScript.extraHighlightObject.SetActive (in_isOnOff);
	}
	//establish
	//registeredpiece according to direction
	//direction a = standard
	public int[] GenerateSevenPiecesHexagonArray(int in_num1,int in_num2,int in_num3,int in_num4,int in_num5,int in_num6,int in_num7)
	{
		// Packs seven piece IDs into a route array in the given order.
		int[] array = new int[7];
		array[0] = in_num1;
		array[1] = in_num2;
		array[2] = in_num3;
		array[3] = in_num4;
		array[4] = in_num5;
		array[5] = in_num6;
		array[6] = in_num7;
		return array;
	}

	//establish
	public int[] ReturnHexagonArrangement(string in_code)
	{
		// Maps a path code to the route of piece IDs along which a question's symbols are laid.
		// Every route from a to p starts at piece 1, and each consecutive pair is one
		// CheckIsLinkable accepts, so the correct symbol order can be traced by dragging. A 5- or
		// 6-piece question uses only the first 5 or 6 entries.
		int[] myArray = new int[7];

		switch(in_code)
		{
		case "a":
			myArray = GenerateSevenPiecesHexagonArray(1,2,3,4,7,6,5);
			break;
		case "b":
			myArray = GenerateSevenPiecesHexagonArray(1,2,3,5,6,7,4);
			break;
		case "c":
			myArray = GenerateSevenPiecesHexagonArray(1,2,5,3,4,7,6);
			break;
		case "d":
			myArray = GenerateSevenPiecesHexagonArray(1,2,5,3,6,7,4);
			break;
		case "e":
			myArray = GenerateSevenPiecesHexagonArray(1,2,5,6,3,4,7);
			break;
		case "f":
			myArray = GenerateSevenPiecesHexagonArray(1,2,5,6,7,3,4);
			break;
		case "g":
			myArray = GenerateSevenPiecesHexagonArray(1,2,5,6,7,4,3);			
			break;
		case "h":
			myArray = GenerateSevenPiecesHexagonArray(1,3,2,5,6,7,4);			
			break;
		case "i":
			myArray = GenerateSevenPiecesHexagonArray(1,3,4,7,6,5,2);			
			break;
		case "j":
			myArray = GenerateSevenPiecesHexagonArray(1,4,3,2,5,6,7);			
			break;
		case "k":
			myArray = GenerateSevenPiecesHexagonArray(1,4,3,7,6,5,2);			
			break;
		case "l":
			myArray = GenerateSevenPiecesHexagonArray(1,4,7,3,2,5,6);			
			break;
		case "m":
			myArray = GenerateSevenPiecesHexagonArray(1,4,7,3,6,5,2);			
			break;
		case "n":
			myArray = GenerateSevenPiecesHexagonArray(1,4,7,6,3,2,5);			
			break;
		case "o":
			myArray = GenerateSevenPiecesHexagonArray(1,4,7,6,5,2,3);			
			break;
		case "p":
			myArray = GenerateSevenPiecesHexagonArray(1,4,7,6,5,3,2);			
			break;
		// An unknown code is only logged, and the method returns the seven zeros the array was
		// created with.
		default:
			Debug.Log ("Error in hexagon arrangement code!!");
			break;
		}
		return myArray;
	}

	//establish
	//direction a  46 57 64 67 have no link(no line)
	public bool CheckIsLinkable(int in_previousID, int in_newID)
	{
		// Adjacency of the seven pieces, checked from the previous piece to the new one. Piece 3
		// touches all six others, and every other piece has exactly three neighbours. The relation
		// is symmetric (2 to 5 and 5 to 2 are both allowed), and a piece is never linkable to
		// itself.
		bool isLinkable = false;
		//near 1
		if(in_previousID == 1 
		   && (in_newID == 2 || in_newID == 3 || in_newID == 4)
		   )
		{
			isLinkable = true;
		}
		//near 2
		if(in_previousID == 2
		   && (in_newID == 1 || in_newID == 3 || in_newID == 5)
		   )
		{
			isLinkable = true;
		}
		//near 3
		if(in_previousID == 3
		   && (in_newID == 1 || in_newID == 2 || in_newID == 4 || in_newID == 5 || in_newID == 6 || in_newID == 7)
		   )
		{
			isLinkable = true;
		}
		//near 4
		if(in_previousID == 4
		   && (in_newID == 1 || in_newID == 3 || in_newID == 7)
		   )
		{
			isLinkable = true;
		}
		//near 5
		if(in_previousID == 5
		   && (in_newID == 2 || in_newID == 3 || in_newID == 6)
		   )
		{
			isLinkable = true;
		}
		//near 6
		if(in_previousID == 6
		   && (in_newID == 5 || in_newID == 3 || in_newID == 7)
		   )
		{
			isLinkable = true;
		}
		//near 7
		if(in_previousID == 7
		   && (in_newID == 4 || in_newID == 3 || in_newID == 6)
		   )
		{
			isLinkable = true;
		}

		return isLinkable;
	}

	//establish
	public void RandomArrangementOfFossile()
	{
		// Integer Random.Range excludes its upper bound, so this picks a value from 1 to 5.
		int randomFossileNo = UnityEngine.Random.Range (1, 6);

		int[] arrayOfRandomFossilePiece = new int[fossilePieces.Length] ;

		switch (randomFossileNo)
		{
		case 1:	arrayOfRandomFossilePiece = ReturnFossileArrangmentArray(3,4,5,0,1,2);	break;
		case 2:	arrayOfRandomFossilePiece = ReturnFossileArrangmentArray(0,1,2,3,4,5);	break;
		case 3:	arrayOfRandomFossilePiece = ReturnFossileArrangmentArray(5,4,3,2,1,0);	break;
		case 4:	arrayOfRandomFossilePiece = ReturnFossileArrangmentArray(4,2,1,0,5,3);	break;
		case 5:	arrayOfRandomFossilePiece = ReturnFossileArrangmentArray(1,3,5,0,2,4);	break;
		default:arrayOfRandomFossilePiece = ReturnFossileArrangmentArray(5,2,0,1,3,4);	break;
		}

		for(int i = 0;i<fossilePieces.Length;i++)
		{
			fossilePieces[i].SetActive(true);
			// Each fossil moves to the saved start position of the fossil its entry names; for
			// example, case 3 sends fossil 0 to fossil 5's spot. It then fades in from the alpha
			// of 0 that TurnOffDecorationPieces left.
			fossilePieces[i].transform.localPosition = fossilePiecesVectorArray[arrayOfRandomFossilePiece[i]];
			TweenAlpha.Begin(fossilePieces[i],0.5f,1);
		}
	}

	//establish
	//registeredpiece according to direction
	//direction a = standard
	public int[] ReturnFossileArrangmentArray(int in_num1,int in_num2,int in_num3,int in_num4,int in_num5,int in_num6)
	{
		// The array length follows fossilePieces.Length, but six entries are written, so
		// fossilePieces needs at least six elements.
		int[] array = new int[fossilePieces.Length];
		array[0] = in_num1;
		array[1] = in_num2;
		array[2] = in_num3;
		array[3] = in_num4;
		array[4] = in_num5;
		array[5] = in_num6;
		return array;
	}

	//establish
	public void RandomArrangementOfStone()
	{
		// Same scheme as RandomArrangementOfFossile for the eight stones, over their saved start
		// positions.
		int randomStoneNo = UnityEngine.Random.Range (1, 6);
		
		int[] arrayOfRandomStonePiece = new int[stonePieces.Length] ;
		
		switch (randomStoneNo)
		{
		case 1:	arrayOfRandomStonePiece = ReturnStoneArrangmentArray(3,4,5,0,1,2,7,6);	break;
		case 2:	arrayOfRandomStonePiece = ReturnStoneArrangmentArray(0,1,2,6,3,7,4,5);	break;
		case 3:	arrayOfRandomStonePiece = ReturnStoneArrangmentArray(5,6,4,3,2,7,1,0);	break;
		case 4:	arrayOfRandomStonePiece = ReturnStoneArrangmentArray(4,2,1,6,0,7,5,3);	break;
		case 5:	arrayOfRandomStonePiece = ReturnStoneArrangmentArray(7,6,1,3,5,0,2,4);	break;
		default:arrayOfRandomStonePiece = ReturnStoneArrangmentArray(5,7,2,0,1,3,6,4);	break;
		}
		
		for(int i = 0;i<stonePieces.Length;i++)
		{
			stonePieces[i].SetActive(true);
			stonePieces[i].transform.localPosition = stonePiecesVectorArray[arrayOfRandomStonePiece[i]];
			TweenAlpha.Begin(stonePieces[i],0.5f,1);
		}
	}
	
	//establish
	//registeredpiece according to direction
	//direction a = standard
	public int[] ReturnStoneArrangmentArray(int in_num1,int in_num2,int in_num3,int in_num4,int in_num5,int in_num6,int in_num7,int in_num8)
	{
		// Writes eight entries into an array sized by stonePieces.Length, so stonePieces needs at
		// least eight elements.
		int[] array = new int[stonePieces.Length];
		array[0] = in_num1;
		array[1] = in_num2;
		array[2] = in_num3;
		array[3] = in_num4;
		array[4] = in_num5;
		array[5] = in_num6;
		array[6] = in_num7;
		array[7] = in_num8;
		return array;
	}



	//establish
	public void RandomArrangementOfAllDecorations()
	{
		// Picks one of nine fixed layouts, numbered 1 to 9, that place the 8 stones and 6 fossils
		// on anchors 0 to 19 of decorationPositionArray. For example, layout 8 puts the stones on
		// the odd anchors 1 to 15 and the fossils on the even anchors 2 to 12.
		int randomDecorationNo = UnityEngine.Random.Range (1, 10);
		int[] arrayOfRandomStonePiece = new int[stonePieces.Length];
		int[] arrayOfRandomFossilePiece = new int[fossilePieces.Length];
		switch (randomDecorationNo)
		{
		case 1://3 num stone, 0 num fossile
			arrayOfRandomStonePiece = ReturnStoneArrangmentArray(3,11,5,10,16,2,7,6);	
			arrayOfRandomFossilePiece = ReturnFossileArrangmentArray(1,12,15,3,8,19);	
			break;
		case 2: //2 num stone, 1 num fossile
			arrayOfRandomStonePiece = ReturnStoneArrangmentArray(12,8,4,16,3,19,0,2);	
			arrayOfRandomFossilePiece = ReturnFossileArrangmentArray(5,11,18,6,9,15);	
			break;
		case 3: //1 num stone, 2 num fossile
			arrayOfRandomStonePiece = ReturnStoneArrangmentArray(2,12,3,13,4,14,5,15);	
			arrayOfRandomFossilePiece = ReturnFossileArrangmentArray(0,10,1,11,6,16);	
			break;
		case 4: //0 num stone, 3 num fossile
			arrayOfRandomStonePiece = ReturnStoneArrangmentArray(0,9,10,19,1,8,11,18);	
			arrayOfRandomFossilePiece = ReturnFossileArrangmentArray(2,7,12,17,3,6);	
			break;
		case 5: //3 num stone, 0 num fossile
			arrayOfRandomStonePiece = ReturnStoneArrangmentArray(9,19,8,18,7,17,6,16);	
			arrayOfRandomFossilePiece = ReturnFossileArrangmentArray(0,10,1,11,2,12);	
			break;
		case 6: //2 num stone, 1 num fossile
			arrayOfRandomStonePiece = ReturnStoneArrangmentArray(2,14,6,18,10,0,4,8);	
			arrayOfRandomFossilePiece = ReturnFossileArrangmentArray(3,15,7,19,1,11);	
			break;
		case 7: //1 num stone, 2 num fossile
			arrayOfRandomStonePiece = ReturnStoneArrangmentArray(12,4,16,8,0,10,14,18);	
			arrayOfRandomFossilePiece = ReturnFossileArrangmentArray(13,5,17,9,11,1);	
			break;
		case 8: //0 num stone, 3 num fossile
			arrayOfRandomStonePiece = ReturnStoneArrangmentArray(1,3,5,7,9,11,13,15);	
			arrayOfRandomFossilePiece = ReturnFossileArrangmentArray(2,4,6,8,10,12);	
			break;
		case 9: //3 num stone, 0 num fossile
			arrayOfRandomStonePiece = ReturnStoneArrangmentArray(6,3,0,18,15,12,9,1);	
			arrayOfRandomFossilePiece = ReturnFossileArrangmentArray(8,7,4,11,13,17);	
			break;
		default:
			arrayOfRandomStonePiece = ReturnStoneArrangmentArray(3,11,5,10,16,2,7,6);	
			arrayOfRandomFossilePiece = ReturnFossileArrangmentArray(1,12,15,3,8,19);	
			break;
		}

		for(int i = 0;i<stonePieces.Length;i++)
		{
			stonePieces[i].SetActive(true);
			// Positions are copied from the anchors each time, so the layout does not depend on
			// where the last question left the pieces.
			stonePieces[i].transform.localPosition = decorationPositionArray[arrayOfRandomStonePiece[i]].transform.localPosition;
			TweenAlpha.Begin(stonePieces[i],0.5f,1);
		}

		for(int i = 0;i<fossilePieces.Length;i++)
		{
			fossilePieces[i].SetActive(true);
			fossilePieces[i].transform.localPosition = decorationPositionArray[arrayOfRandomFossilePiece[i]].transform.localPosition;
			TweenAlpha.Begin(fossilePieces[i],0.5f,1);
		}
	}

	//establish
	IEnumerator StartTutorialAnimation(){
		// Scripted demonstration lasting about 9 seconds: a hand moves over the tutorial pieces
		// while the label spells 3x2+2=8. The first real question transition starts afterwards.
		Debug.Log ("start tutorial animation!!");
		string localizedText = "text~~";

		//init and part 1 displaying
		tutorialPanel.SetActive (true);
		//start waving hand placing to 2nd hexagon
		tutorialHandSpriteObject.GetComponent<TweenAlpha>().enabled = true;
		// Label texts come from the localization lookup, keyed by these source strings.
		localizedText = I2.Loc.ScriptLocalization.Get("In 1 minute");
		Debug.Log ("localizedText : "+localizedText);
		tutorialLabelObject.GetComponent<UILabel> ().text = localizedText;

		Debug.Log ("ready start hand movement!!");
		// timeScale is forced to 1 because WaitForSeconds counts scaled time; a scale of 0 would
		// freeze the demo.
		Time.timeScale = 1;
		yield return new WaitForSeconds (3);
		Debug.Log ("start hand movement!!");
		tutorialHandSpriteObject.GetComponent<TweenAlpha>().enabled = false;
		tutorialHandSpriteObject.GetComponent<UI2DSprite>().alpha = 1;
		// Each step tweens the hand to the next piece, greys the piece just reached, and extends
		// the label by one symbol.
		TweenPosition.Begin (tutorialHandSpriteObject,1,tutorialPiecesObject[0].transform.localPosition);
		localizedText = I2.Loc.ScriptLocalization.Get("Form the correct equation");
		Debug.Log ("localizedText : "+localizedText);
		tutorialLabelObject.GetComponent<UILabel> ().text = localizedText;

		yield return new WaitForSeconds (1);
		tutorialPiecesObject[0].GetComponent<UI2DSprite> ().color = Color.grey;
		TweenPosition.Begin (tutorialHandSpriteObject,0.5f,tutorialPiecesObject[1].transform.localPosition);
		tutorialEquationLabelObject.GetComponent<UILabel> ().text = "3";
		yield return new WaitForSeconds (0.5f);
		tutorialPiecesObject[1].GetComponent<UI2DSprite> ().color = Color.grey;
		TweenPosition.Begin (tutorialHandSpriteObject,0.5f,tutorialPiecesObject[2].transform.localPosition);
		tutorialEquationLabelObject.GetComponent<UILabel> ().text = "3x";
		yield return new WaitForSeconds (0.5f);
		tutorialPiecesObject[2].GetComponent<UI2DSprite> ().color = Color.grey;
		TweenPosition.Begin (tutorialHandSpriteObject,0.5f,tutorialPiecesObject[3].transform.localPosition);
		tutorialEquationLabelObject.GetComponent<UILabel> ().text = "3x2";
		yield return new WaitForSeconds (0.5f);
		tutorialPiecesObject[3].GetComponent<UI2DSprite> ().color = Color.grey;
		TweenPosition.Begin (tutorialHandSpriteObject,0.5f,tutorialPiecesObject[6].transform.localPosition);
		tutorialEquationLabelObject.GetComponent<UILabel> ().text = "3x2+";
		yield return new WaitForSeconds (0.5f);
		tutorialPiecesObject[6].GetComponent<UI2DSprite> ().color = Color.grey;
		TweenPosition.Begin (tutorialHandSpriteObject,0.5f,tutorialPiecesObject[5].transform.localPosition);
		tutorialEquationLabelObject.GetComponent<UILabel> ().text = "3x2+2";
		yield return new WaitForSeconds (0.5f);
		tutorialPiecesObject[5].GetComponent<UI2DSprite> ().color = Color.grey;
		TweenPosition.Begin (tutorialHandSpriteObject,0.5f,tutorialPiecesObject[4].transform.localPosition);
		tutorialEquationLabelObject.GetComponent<UILabel> ().text = "3x2+2=";
		yield return new WaitForSeconds (0.5f);
		tutorialPiecesObject[4].GetComponent<UI2DSprite> ().color = Color.grey;
		tutorialEquationLabelObject.GetComponent<UILabel> ().text = "3x2+2=8";
		yield return new WaitForSeconds (2);

		Debug.Log ("end hand animation!!");
		
		//ready to start game
		tutorialPanel.SetActive (false);
		gamePanel.SetActive (true);
		// Cleared so the following transition goes on to SetUpQuestion.
		isEndGame = false;
		StartCoroutine (StartQuestionTransitionAnimation ());

	}
	//establish
	IEnumerator StartInteractiveTutorialAnimation(){
		// Shows the highlights and the instruction, then builds the practice board a tenth of a
		// second later.
		OnOffAllInteractiveTutorialObjects(true);
		tutorialObjectsScript.SetupTutorialLabelPanel();
		tutorialObjectsScript.OnOffTutorialTextParentWithText(1,tutorialText1);
		yield return new WaitForSeconds(0.1f);
		SetUpInteractiveTutorialQuestion ();
	}

	//establish
	IEnumerator StartTutorialFeedbackAnimation(bool in_isCorrect){
		// Correct: the highlights turn off and the continue panel appears; the game waits there
		// for OnClickContinueGameButton.
		if(in_isCorrect)
		{
			OnOffAllInteractiveTutorialObjects(false);
			tutorialObjectsScript.SetupContinueGameLabelPanel(tutorialCorrectFeedbackString);
			musicManagerScriptObject.PlayPFeedbackAudio();
			yield return new WaitForSeconds(0.1f);
		}
		else
		{
			// Wrong: the error text shows for one second, then the practice board is rebuilt, and
			// two seconds later the instruction replaces the error.
			tutorialObjectsScript.OnOffTutorialTextParentWithText(1,tutorialWrongFeedbackString);
			musicManagerScriptObject.PlayNFeedbackAudio();
			yield return new WaitForSeconds(1);
			SetUpInteractiveTutorialQuestion ();
			yield return new WaitForSeconds(2);
			tutorialObjectsScript.OnOffTutorialTextParentWithText(1,tutorialText1);
		}		
	}
	//establish
	public void TurnOffDecorationPieces()
	{
		//turn off all hexagon pieces
		for(int j = 0;j<hexagonPiecesArray.Length;j++)
		{
			// The hexagon pieces are hidden too; the next setup shows them again.
			hexagonPiecesArray[j].SetActive(false);
			
		}
		
		//turn off all decoration pieces
		for(int i = 0;i<fossilePieces.Length;i++)
		{
			// Alpha is set to 0 before deactivation, so the later TweenAlpha.Begin calls fade each
			// piece in from invisible.
			fossilePieces[i].GetComponent<UI2DSprite>().alpha = 0;
			fossilePieces[i].SetActive(false);
		}
		
		for(int i = 0;i<stonePieces.Length;i++)
		{
			stonePieces[i].GetComponent<UI2DSprite>().alpha = 0;
			stonePieces[i].SetActive(false);
		}
		
		for(int i = 0;i<smallStonePieces.Length;i++)
		{
			smallStonePieces[i].GetComponent<UI2DSprite>().alpha = 0;
			smallStonePieces[i].SetActive(false);
		}
		
		for(int i = 0;i<amberOrePieces.Length;i++)
		{
			amberOrePieces[i].GetComponent<UI2DSprite>().alpha = 0;
			amberOrePieces[i].SetActive(false);
		}	
		
		for(int i = 0;i<amberPieces.Length;i++)
		{
			amberPieces[i].GetComponent<UI2DSprite>().alpha = 0;
			amberPieces[i].SetActive(false);
		}
		
		for(int i = 0;i<lightRayPieces.Length;i++)
		{
			lightRayPieces[i].GetComponent<UI2DSprite>().alpha = 0;
			lightRayPieces[i].SetActive(false);
		}
		isRotatingLightRay = false;
	}
	//establish
	IEnumerator StartQuestionTransitionAnimation(){
		// Between questions: clears the scene, slides the background to a random offset, lays out
		// the decorations and shows one ore. It then sets up the question unless the round has
		// ended; the two pauses add up to 0.6 s.
		Debug.Log ("Start background transition!!");
		//deactive all game object
		TurnOffDecorationPieces ();

        // Fades the equation label out quickly so the old answer is gone before the new board
        // appears.
        TweenAlpha.Begin(userEquationLabelParent, 0.1f, 0f);

		//background transition
		float newBackgroundPosX = UnityEngine.Random.Range(-1500f,1500f);
		float newBackgroundPosY = UnityEngine.Random.Range(-1200f,1200f);
		TweenPosition.Begin (backgroundEarth,0.2f,new Vector3(newBackgroundPosX,newBackgroundPosY,0));		
		yield return new WaitForSeconds(0.3f);
		RandomArrangementOfAllDecorations ();
		
		//display one of random amber ore
		int randomOre = UnityEngine.Random.Range (0, 3);
		amberOrePieces[randomOre].SetActive(true);
		TweenAlpha.Begin(amberOrePieces[randomOre],0.2f,1);
		yield return new WaitForSeconds(0.3f);
		// If the round was scored during the pauses above, isEndGame stops a new question from
		// appearing.
		if(!isEndGame)
		{
			SetUpQuestion();
		}
	}

	//establish
	IEnumerator StartOreExplosionAnimation(bool in_isCorrect)
	{
		// Plays the feedback for a judged answer, then records it and advances the round. The
		// pieces vanish and the ore bursts with three small stones flung outward. A correct answer
		// adds rays, an amber and the positive mark; a wrong one shows the negative mark. About
		// 3.5 s pass for a correct answer and 3.1 s for a wrong one before the next step.
		Animator feedbackAnimator;		
		// One answer record per call, filled in as the animation runs and added to userAnswerArray
		// at the end.
		AnswerP172 userAnswer = new AnswerP172 ();
		Debug.Log ("Inside start ore explosion animation");
		//deactive pieces object
		for(int i = 0;i<hexagonPiecesArray.Length;i++)
		{
			hexagonPiecesArray[i].SetActive(false);
		}
		
		//manipulate light ray
		lightRayPieces[0].SetActive (true);
		TweenAlpha.Begin (lightRayPieces[0],0.3f,1);
		yield return new WaitForSeconds (0.4f);
		
		//manipulate small stone object
		//display main ray and small stone to rondom direction
		Debug.Log ("start explosion sound and small stone come out");
		//[music]explosive sound here
		musicManagerScriptObject.PlayRockExplosionAudio ();

		// Every ore is hidden and its alpha zeroed, not just the one shown in the transition.
		for(int i = 0;i<amberOrePieces.Length;i++)
		{
			amberOrePieces[i].GetComponent<UI2DSprite>().alpha = 0;
			amberOrePieces[i].SetActive(false);
		}
		TweenAlpha.Begin (lightRayPieces[0],0.2f,0.5f);
		// The small stones start at the centre and are thrown to random points: up-right, up-left
		// and downward.
		for(int i = 0;i<smallStonePieces.Length;i++)
		{
			smallStonePieces[i].SetActive(true);
			smallStonePieces[i].transform.localPosition = new Vector3(0,0,0);
			TweenAlpha.Begin (smallStonePieces[i],0.1f,1);
		}
		TweenPosition.Begin (smallStonePieces[0],0.1f,new Vector3(UnityEngine.Random.Range(250f,350f),UnityEngine.Random.Range(250f,350f),0));
		TweenPosition.Begin (smallStonePieces[1],0.1f,new Vector3(UnityEngine.Random.Range(-350f,-250f),UnityEngine.Random.Range(250f,350f),0));
		TweenPosition.Begin (smallStonePieces[2],0.1f,new Vector3(UnityEngine.Random.Range(-300f,450f),UnityEngine.Random.Range(-450f,-250f),0));
		
		//condition
		if(in_isCorrect)
		{
			Debug.Log ("show correct feedback");
			//manipulate light ray
			for(int i = 1;i<lightRayPieces.Length;i++)
			{
				lightRayPieces[i].SetActive (true);
				lightRayPieces[i].transform.localPosition = new Vector3(0,0,0);
				TweenAlpha.Begin (lightRayPieces[i],0.1f,1);
			}
			// Starts the FixedUpdate spin, which continues until TurnOffDecorationPieces runs in
			// the next transition.
			isRotatingLightRay = true;
			//display random amber
			Debug.Log ("dislay amber");
			// Range(0, amberPieces.Length) can pick any of the ambers.
			int randomAmberID = UnityEngine.Random.Range (0, amberPieces.Length);
			amberPieces[randomAmberID].SetActive(true);
			amberPieces[randomAmberID].transform.localScale =  new Vector3(0.1f,0.1f,0.1f);
			amberPieces[randomAmberID].transform.localPosition = new Vector3(0,0,0);
			TweenScale.Begin (amberPieces[randomAmberID],0.3f,new Vector3(1,1,1));
			TweenAlpha.Begin (amberPieces[randomAmberID],0.3f,1);
			yield return new WaitForSeconds (0.4f);
			//show "P"
			PFeedbackObject.SetActive(true);
			feedbackAnimator = PFeedbackObject.GetComponent<Animator>();
			feedbackAnimator.enabled = true;
			musicManagerScriptObject.PlayPFeedbackAudio();
			// A slow 3-second drift of 30 units per stone, continuing from wherever the first
			// throw left it.
			TweenPosition.Begin (smallStonePieces[0],3,new Vector3(smallStonePieces[0].transform.localPosition.x + 30f,smallStonePieces[0].transform.localPosition.y + 30f,0));
			TweenPosition.Begin (smallStonePieces[1],3,new Vector3(smallStonePieces[1].transform.localPosition.x - 30f,smallStonePieces[1].transform.localPosition.y + 30f,0));
			TweenPosition.Begin (smallStonePieces[2],3,new Vector3(smallStonePieces[2].transform.localPosition.x + 30f,smallStonePieces[2].transform.localPosition.y - 30f,0));
			yield return new WaitForSeconds(2);
			
			//deactive P feedback
			PFeedbackObject.SetActive(false);
			feedbackAnimator.enabled = false;
			
			TweenScale.Begin (amberPieces[randomAmberID],0.3f,new Vector3(0.2f,0.2f,0.2f));
			// The amber shrinks and travels to a fixed point while the rays fade out.
			TweenPosition.Begin (amberPieces[randomAmberID],0.3f,new Vector3(-430,685,0));
			
			//deactive light ray
			for(int i = 0;i<lightRayPieces.Length;i++)
			{
				TweenAlpha.Begin (lightRayPieces[i],0.1f,0);
			}
			yield return new WaitForSeconds (0.4f);
			
			//scale up and down
			TweenScale.Begin (amberPieces[randomAmberID],0.1f,new Vector3(0.5f,0.5f,0.5f));
			yield return new WaitForSeconds (0.1f);
			TweenScale.Begin (amberPieces[randomAmberID],0.1f,new Vector3(0,0,0));
			// The count rises only after the whole correct animation has played. A time-up during
			// the animation stops this coroutine and leaves the count unchanged.
			userCorrectCount++;
			userAnswer.correct = 1;
			questionCountLabelObject.GetComponent<UILabel>().text = userCorrectCount.ToString();
			// The counter colour turns from red to green at 3 correct, the same threshold at which
			// StartCalculateResult switches its question-count argument.
			if(userCorrectCount < 3)
			{
				questionCountLabelObject.GetComponent<UILabel>().color = Color.red;
			}
			else if(userCorrectCount >= 3)
			{
				questionCountLabelObject.GetComponent<UILabel>().color = Color.green;
			}
			
		}
		else
		{
			Debug.Log ("show wrong feedback");
			yield return new WaitForSeconds(0.5f);
			//show "N"
			NFeedbackObject.SetActive(true);
			feedbackAnimator = NFeedbackObject.GetComponent<Animator>();
			feedbackAnimator.enabled = true;
			musicManagerScriptObject.PlayNFeedbackAudio();
			TweenPosition.Begin (smallStonePieces[0],3,new Vector3(smallStonePieces[0].transform.localPosition.x + 30f,smallStonePieces[0].transform.localPosition.y + 30f,0));
			TweenPosition.Begin (smallStonePieces[1],3,new Vector3(smallStonePieces[1].transform.localPosition.x - 30f,smallStonePieces[1].transform.localPosition.y + 30f,0));
			TweenPosition.Begin (smallStonePieces[2],3,new Vector3(smallStonePieces[2].transform.localPosition.x + 30f,smallStonePieces[2].transform.localPosition.y - 30f,0));
			yield return new WaitForSeconds(2);
			
			//deactive N feedback
			NFeedbackObject.SetActive(false);
			feedbackAnimator.enabled = false;
			userAnswer.correct = 0;
		}
		yield return new WaitForSeconds(0.2f);

		// The record uses the question's server id and the label text as displayed, including any
		// difficulty-5 parentheses.
		userAnswer.question_id = sQuestions.data.questions[currentQuestionID].id;
		userAnswer.answer = userEquationLabelObject.GetComponent<UILabel>().text;
		userAnswerArray.Add(userAnswer);
		// The ID advances before the next-question check, so the test below asks whether the
		// following question exists.
		currentQuestionID++;
		//condition to check next question exist or not
        
        if (currentQuestionID< sQuestions.data.questions.Count){
            // In accuracy mode, the first wrong answer zeroes the correct count and ends
            // the round at once.
            if (!in_isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
                userCorrectCount = 0;
                StartCoroutine(StartCalculateResult());
            }else{
                StartCoroutine(StartQuestionTransitionAnimation());
            }
        }
		else if(currentQuestionID>=sQuestions.data.questions.Count)
        {
            // On the last question, an accuracy-mode wrong answer still zeroes the count, and the
            // round is scored either way.
            if (!in_isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
                userCorrectCount = 0;
            }
            StartCoroutine(StartCalculateResult());
        }
	}
	#endregion
	#region Class Definition
	/// <summary>
	/// Local question form read by SetUpDummyQuestion; a null value6 or value7 marks an unused
	/// piece.
	/// </summary>
	public class HexagonQuestionClass
	{
		public string value1;
		public string value2;
		public string value3;
		public string value4;
		public string value5;
		public string value6;
		public string value7;
		
		//will be the same length as used hexagon piece, or null
		public string correctEquation;
		
		//easy(3) for equation 3 or 5 or 7 = 4 or 8 or  12 with equal sign and medium(4) n hard(5)
		public int difficulty;
		public HexagonQuestionClass(string in_v1,string in_v2,string in_v3,string in_v4,string in_v5,string in_v6,string in_v7,int in_difficulty)
		{
			value1 = in_v1;
			value2 = in_v2;
			value3 = in_v3;
			value4 = in_v4;
			value5 = in_v5;
			value6 = in_v6;
			value7 = in_v7;
			// String concatenation treats null as empty, so values 3, +, 4, = and 7 with a null
			// sixth and seventh give "3+4=7".
			correctEquation = value1+value2+value3+value4+value5+value6+value7;
			difficulty = in_difficulty;
		}
	}

	/// <summary>
	/// Shapes for Newtonsoft.Json: the property names match the JSON keys of the question response,
	/// whose nested objects are read throughout the round.
	/// </summary>
	public class JsonResponseP172 {
		public string status { get; set; }
		public ResponseDataP172 data { get; set; }
	}
	
	public class ResponseDataP172 {
		public ResponsePlanetP172 planet { get; set;}
		public ResponseStatusP172 status { get; set;}
		public ResponseCoinReward coin_rewards { get; set;}
		/// <summary>
		/// ConvertedReturnGETJSON reads entry 0 as the world best, and only when this list is
		/// non-empty.
		/// </summary>
		public List<ResponsePlanetTopScoreP172> planet_top_score { get; set; }
		public List<ResponseQuestionsP172> questions { get; set; }
	}

	public class ResponsePlanetP172{
		public int id { get; set;}
		public string name { get; set; }
		public string description { get; set; }
		public int question_count { get; set; }
		public ResponseBadgesP172 badges { get; set; }
	}

	public class ResponseBadgesP172{
		public string speed { get; set; }
		public string accuracy { get; set; }
		public string score_mul_base { get; set; }
		public string score_mul_accuracy { get; set; }
		public string score_mul_speed { get; set; }
	}

	public class ResponseStatusP172{
		public int star { get; set;}
		public int difficulty { get; set; }
		public int top_score {get;set;}
	}

	public class ResponsePlanetTopScoreP172{
		public string nickname1 { get; set;}
		public string nickname2 { get; set;}
		public string avatar { get; set;}
		public int score {get;set;}
	}

	/// <summary>
	/// param_1 to param_7 hold the symbols in route order. param_6 and param_7 must be empty
	/// strings, not absent, for a question to use 5 or 6 pieces.
	/// </summary>
	public class ResponseQuestionsP172{
		public int id { get; set; }
		public string param_1 { get; set; }
		public string param_2 { get; set; }
		public string param_3 { get; set; }
		public string param_4 { get; set; }
		public string param_5 { get; set; }
		public string param_6 { get; set; }
		public string param_7 { get; set; }
		/// <summary>
		/// One of the codes a to p that ReturnHexagonArrangement recognises.
		/// </summary>
		public string hexagon_path { get; set; }
		public int difficulty { get; set; }
		public List<QuestionSubjectP172> subject { get; set;}
	}

	public class QuestionSubjectP172{
		public string subject_code { get; set;}
		public string name { get; set;}
		public string description { get; set;}
	}
	
	/// <summary>
	/// Body of the result post, serialized with Newtonsoft.Json in StartCalculateResult; every
	/// field except badges and answers is text.
	/// </summary>
	public class JsonResultP172 {
		public string score { get; set; }
		public string status { get; set; }
		public string difficulty { get; set; }
		public JSONP172Badges badges { get; set; }
		public List<AnswerP172> answers { get; set; }
	}
	
	public class JSONP172Badges {
		public string speed { get; set; }
		public string accuracy { get; set; }
		public string score_mul_base { get; set; }
		public string score_mul_accuracy { get; set; }
		public string score_mul_speed { get; set; }
	}
	
	/// <summary>
	/// correct is 1 or 0, and answer is the equation label text at the moment of judgement.
	/// </summary>
	public class AnswerP172 {
		public int question_id { get; set; }
		public string answer { get; set; }
		public int correct { get; set; }
	}
	#endregion
}
