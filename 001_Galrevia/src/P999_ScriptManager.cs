/*
 * Runs one timed round of a hexagon equation puzzle: it fetches a question set from the server,
 * offers a tutorial, then shows each question by writing its symbols onto seven linked hexagon
 * pieces along a path named by a letter code. The player drags across adjacent pieces.
 * RegisterNewPiece grows the equation, Update ends the drag, FormingUserEquation splits it at "="
 * and evaluates both sides with XPath arithmetic, and StartOreExplosionAnimation plays feedback,
 * records the answer and advances currentQuestionID. A countdown in FixedUpdate, or running out of
 * questions, leads to StartCalculateResult, which scores the round, posts it and fills the result
 * panel. The flags isGaming, isOffGame and isEndGame are shared by all these steps and decide
 * whether input, the timer and the next question may run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using UnityEngine;
using Newtonsoft.Json;

public class P999_ScriptManager : MonoBehaviour {

	#region setup question variable
	/// <summary>
	/// Filled only by ConvertedReturnGETJSON; every question setup, answer record and result call
	/// reads from it, so none of them may run before the GET callback has arrived.
	/// </summary>
	public JsonResponseP119 sQuestions;
	string gameTitle = "Hexcavation";
	/// <summary>
	/// Handed to the result page together with the rank from the score calculation.
	/// </summary>
	string[] rankNameArr = new string[] { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };
	/// <summary>
	/// Default difficulty text; StartCalculateResult overwrites it with the server difficulty
	/// before scoring.
	/// </summary>
	string diff = "1";
	/// <summary>
	/// Used as lookup keys for GameSetting.GetLocalizedString; which one is shown follows the same
	/// mode flag order as planetID in Start.
	/// </summary>
	string storyTextArray119 = "Help me solve these puzzles so we can get to the treasure on the other side!";
	string storyTextArray109 = "Whoa! It looks like they're doubly complicated, but they're actually simple to solve.";

	/// <summary>
	/// Shown when the interactive tutorial starts, and shown again two seconds after a wrong
	/// tutorial answer.
	/// </summary>
	string tutorialText1 = "Drag to form the correct equation.";
	string tutorialWrongFeedbackString = "That's not right. Try again.";
	string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

	#endregion

	#region question, answering variable
	/// <summary>
	/// isGaming is true while a board is live and lets the timer tick; isOffGame true makes Update
	/// ignore releases, so a board being judged or not yet set up is never checked; isEndGame true
	/// stops further transitions and equation checks once the round is over.
	/// </summary>
	[HideInInspector]
	public bool isGaming, isOffGame, isEndGame;
	string planetID;
	string playerCurrentDifficulty; //check local difficulty to prevent cheating
	float multiplier;
	bool isAcquiredSpeedBadge, isAcquiredAccuracyBadge, isPassed;
	int rank;

	/// <summary>
	/// Mode switches set on the component; Start reads the first one that is true to pick planetID
	/// "119" or "109".
	/// </summary>
	public bool isHexcavationBasic_119;
	public bool isHexcavationMulti_109;

	public Sprite[] storyCardSpriteArray;

	public bool isCountingTimer;//make start count down -> set this true

	problemSettingClass currentQuestion;
	[HideInInspector]
	public bool isPressingScreen;
	[HideInInspector]
	public bool isTouchingScreen;
	[HideInInspector]
	public Vector3 mousePosition;
	/// <summary>
	/// Index into sQuestions.data.questions of the question on the board; Start sets it to 1 and
	/// StartOreExplosionAnimation adds one after each answer, so currentQuestionID - 1 is the
	/// number answered.
	/// </summary>
	public int currentQuestionID;
	/// <summary>
	/// Values of the registered pieces concatenated in drag order, rebuilt after every change;
	/// FormingUserEquation evaluates it.
	/// </summary>
	string currentUserEquationString;
	/// <summary>
	/// One entry per answered question in a normal round, posted as the answers list of the result
	/// JSON.
	/// </summary>
	[HideInInspector]
	public List<AnswerP119> userAnswerArray = new List<AnswerP119>();

	/// <summary>
	/// Pieces in the order the drag passed over them; the last entry is used for the adjacency
	/// check and the last two for backtracking.
	/// </summary>
	[HideInInspector]
	public List<GameObject> registeredPieceList = new List<GameObject>();

	/// <summary>
	/// Number of pieces in the current equation and the next free slot in userEquationArray; on
	/// release, a value equal to totalPiecesAvailable submits the equation and any lower value
	/// resets it.
	/// </summary>
	public int userEquationIndex;
	[HideInInspector]
	public int userCorrectCount;

	/// <summary>
	/// 5, 6 or 7 depending on how many params the question fills; 7 for the tutorial board.
	/// </summary>
	public int totalPiecesAvailable;
	/// <summary>
	/// Piece values by drag position, reallocated by ResetAnswerEquation with length
	/// totalPiecesAvailable.
	/// </summary>
	[HideInInspector]
	public string[] userEquationArray;
	/// <summary>
	/// Path of piece IDs (1 to 7) from ReturnHexagonArrangement; entry k names the piece that holds
	/// the k-th symbol of the equation.
	/// </summary>
	[HideInInspector]
	public int[] generatedArrangementArray;

	/// <summary>
	/// Board pieces in ID order: Start gives element i the ID i + 1, the numbering used by
	/// CheckIsLinkable and the link line pairs.
	/// </summary>
	public GameObject[] hexagonPiecesArray = new GameObject[7];
	public GameObject[] stonePieces = new GameObject[8];
	public GameObject[] fossilePieces = new GameObject[6];
	public GameObject[] amberOrePieces = new GameObject[3];
	public GameObject[] smallStonePieces = new GameObject[3];
	public GameObject[] amberPieces = new GameObject[6];
	public GameObject[] lightRayPieces = new GameObject[5];

	/// <summary>
	/// Local positions of the stone and fossil pieces taken from the scene in Start; the random
	/// arrangements move pieces among these saved slots.
	/// </summary>
	private Vector3[] stonePiecesVectorArray = new Vector3[8];
	private Vector3[] fossilePiecesVectorArray = new Vector3[6];

	#region countdown timer
	/// <summary>
	/// Seconds left; set to timerPerLvl only in Start, so one countdown covers every question in
	/// the round.
	/// </summary>
	float gameTimeCountdown;
	public float timerPerLvl;
	#endregion
	#endregion



	#region gameObject variable
	public GameObject gamePanel;
	public GameObject loadingPanel;
	public GameObject resultPanel;
	public GameObject generalUIPanel;
	public GameObject pauseGamePanel;
	public GameObject storyCardPanel;

	public GameObject tutorialPanel;
	public GameObject tutorialConfirmationPanel;
	public GameObject storyLabelObject;

	/// <summary>
	/// True while the interactive tutorial board is up; AnswerChecked uses it to send the verdict
	/// to the tutorial feedback instead of the scored animation.
	/// </summary>
	[HideInInspector]
	public bool isInteractiveTutorial;
	/// <summary>
	/// Follows the pointer while the screen is held and is hidden on every release.
	/// </summary>
	public GameObject undraggableObject;

	/// <summary>
	/// One line object per pair of adjacent pieces; the twelve pairs are exactly those
	/// CheckIsLinkable accepts, e.g. link36 joins pieces 3 and 6.
	/// </summary>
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

	public GameObject userScoreLabelObject;
	public GameObject worldScoreLabelObject;
	public GameObject userEquationLabelObject;
	public GameObject userEquationLabelParent;
	public GameObject questionCountLabelObject;
	public GameObject timerRoundSpriteObject;
	public GameObject questionIDLabelObject;
	public GameObject PFeedbackObject;
	public GameObject NFeedbackObject;

	/// <summary>
	/// Screen edge objects whose TweenColor is switched on as a warning when less than 20 seconds
	/// remain.
	/// </summary>
	public GameObject leftScreenSideObject;
	public GameObject rightScreenSideObject;

	public GameObject backgroundEarth;
	public GameObject lightRayParentObject;
	/// <summary>
	/// When true, FixedUpdate spins the light rays and small stones each step; set after a correct
	/// answer and cleared by TurnOffDecorationPieces.
	/// </summary>
	bool isRotatingLightRay;
	#endregion



	#region tutorial variable
	public GameObject tutorialHandSpriteObject;
	public GameObject tutorialTimerObject;
	public GameObject tutorialEquationLabelObject;
	public GameObject tutorialLabelObject;
	/// <summary>
	/// Pieces of the scripted hand demo; StartTutorialAnimation visits them in the order 0, 1, 2,
	/// 3, 6, 5, 4.
	/// </summary>
	public GameObject[] tutorialPiecesObject = new GameObject[7];
	#endregion



	#region script variable
	public P08_MusicManager musicManagerScriptObject;
	public TutorialObjectsManagerScript tutorialObjectsScript;
	#endregion

	public bool isGotInternet;




	/// <summary>
	/// Resets every flag and panel, stamps piece IDs and records decoration slots, then requests
	/// the questions; the loading panel stays up until ConvertedReturnGETJSON answers.
	/// </summary>
	void Start()
	{
		if (isHexcavationBasic_119)
		{
			planetID = "119";
		}
		else if (isHexcavationMulti_109)
		{
			planetID = "109";
		}

		// Local copy of the stored planet difficulty; the GET callback replaces it with the server
		// value.
		playerCurrentDifficulty = GameSetting.GetPlanetDiff(planetID);
		print("playerDiff : " + playerCurrentDifficulty);

		isPressingScreen = false;
		isTouchingScreen = false;
		isGaming = false;
		isOffGame = true;
		isRotatingLightRay = false;
		// Only one touch is tracked, which matches Update reading touch 0 alone.
		Input.multiTouchEnabled = false;

		musicManagerScriptObject.StopTimeTick();

		leftScreenSideObject.GetComponent<TweenColor>().enabled = false;
		rightScreenSideObject.GetComponent<TweenColor>().enabled = false;
		timerRoundSpriteObject.GetComponent<TweenColor>().enabled = false;

		// IDs must exist before any drag, since RegisterNewPiece, CheckIsLinkable and the link
		// lines all compare them.
		for (int i = 0; i < hexagonPiecesArray.Length; i++)
		{
			hexagonPiecesArray[i].GetComponent<P08_HexagonPieces>().piecesID = (i + 1);
		}

		// Read once from the scene layout, before any random arrangement has moved the pieces.
		for (int i = 0; i < stonePiecesVectorArray.Length; i++)
		{
			stonePiecesVectorArray[i] = stonePieces[i].transform.localPosition;
		}

		for (int i = 0; i < fossilePiecesVectorArray.Length; i++)
		{
			fossilePiecesVectorArray[i] = fossilePieces[i].transform.localPosition;
		}


		userCorrectCount = 0;
		currentQuestionID = 1;

		// The countdown starts full but only ticks when isGaming and isCountingTimer are both
		// true.
		gameTimeCountdown = timerPerLvl;
		isCountingTimer = false;


		isInteractiveTutorial = false;
		OnOffAllInteractiveTutorialObjects(false);

		tutorialConfirmationPanel.SetActive(false);

		NFeedbackObject.SetActive(false);
		PFeedbackObject.SetActive(false);

		tutorialPanel.SetActive(false);
		gamePanel.SetActive(false);
		storyCardPanel.SetActive(false);
		resultPanel.SetActive(false);

		loadingPanel.SetActive(true);

		GETQuestion();
	}

	/// <summary>
	/// Turns pointer input into drag state: a press marks the screen as held, a release either
	/// clears an unfinished equation or submits a complete one, and while held the undraggable
	/// object follows the pointer in UI camera space.
	/// </summary>
	void Update()
	{
		//touch
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				isTouchingScreen = true;
			}

			if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
			{
				undraggableObject.SetActive(false);

				if (isGaming && !isOffGame)
				{
					// A release before every piece is used throws the attempt away; with 5 pieces
					// and 3 registered, the board is simply cleared for a new drag.
					if (userEquationIndex < totalPiecesAvailable)
					{
						Debug.Log("Reseting equation!!");
						ResetAnswerEquation();
					}
					else if (userEquationIndex == totalPiecesAvailable)
					{
						Debug.Log("Equation finished!!" + userEquationLabelObject.GetComponent<UILabel>().text);
						// Set first so any later release, including the mouse branch below in the
						// same frame, skips this block and the equation is judged once.
						isOffGame = true;

						// Colliders go off so no piece can join while the answer is judged and
						// animated.
						DisableHexagonPieces();

						// Once the timer has ended the round, a finished equation is left
						// unjudged.
						if (!isEndGame)
						{
							FormingUserEquation();
						}
					}
				}


				isTouchingScreen = false;
			}

		}


		// Mouse branch repeats the touch branch for pointer input.
		if (Input.GetMouseButtonDown(0))
		{
			isPressingScreen = true;
		}

		if (Input.GetMouseButtonUp(0))
		{
			undraggableObject.SetActive(false);

			if (isGaming && !isOffGame)
			{				
				if (userEquationIndex < totalPiecesAvailable)
				{
					Debug.Log("Reseting equation!!");
					ResetAnswerEquation();
				}
				else if (userEquationIndex == totalPiecesAvailable)
				{
					Debug.Log("Equation finished!!" + userEquationLabelObject.GetComponent<UILabel>().text);
					isOffGame = true;

					DisableHexagonPieces();

					if (!isEndGame)
					{
						FormingUserEquation();
					}
				}
			}

			isPressingScreen = false;
		}


		if (isPressingScreen || isTouchingScreen)
		{
			undraggableObject.SetActive(true);

			// The pointer follower is placed in world space of the UI camera, so it lines up with
			// the UI pieces.
			mousePosition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			undraggableObject.transform.position = mousePosition;
		}


	}

	/// <summary>
	/// Runs the countdown and the light ray spin at the fixed step rate.
	/// </summary>
	void FixedUpdate()
	{
		if (isGaming)
		{
			//timer time countdown
			if (isCountingTimer)
			{
				// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the countdown
				// drops by that step each call.
				gameTimeCountdown -= Time.deltaTime;
				// Example: with timerPerLvl 60 and 15 seconds left, the round timer sprite is
				// filled to 0.25.
				float fillPercent = gameTimeCountdown / timerPerLvl;
				timerRoundSpriteObject.GetComponent<UI2DSprite>().fillAmount = fillPercent;

				// Thresholds are absolute seconds. Below 10 both blocks run every step, and the
				// second one overwrites the edge tween duration from 1.0 to 0.3.
				if (gameTimeCountdown < 20)
				{
					leftScreenSideObject.GetComponent<TweenColor>().enabled = true;
					rightScreenSideObject.GetComponent<TweenColor>().enabled = true;
					leftScreenSideObject.GetComponent<TweenColor>().duration = 1.0f;
					rightScreenSideObject.GetComponent<TweenColor>().duration = 1.0f;
				}

				if (gameTimeCountdown < 10)
				{
					leftScreenSideObject.GetComponent<TweenColor>().duration = 0.3f;
					rightScreenSideObject.GetComponent<TweenColor>().duration = 0.3f;
					timerRoundSpriteObject.GetComponent<TweenColor>().enabled = true;
					timerRoundSpriteObject.GetComponent<TweenColor>().duration = 0.3f;
				}

				// Time-out path: stops audio and every coroutine, including a feedback animation
				// still running, then scores. Setting isGaming false keeps this block from firing
				// again.
				if (gameTimeCountdown < 0)
				{
					//stop and start calculate result
					isGaming = false;
					isOffGame = true;
					isEndGame = true;

					gameObject.GetComponent<AudioSource>().Stop();
					musicManagerScriptObject.StopTimeTick();

					StopAllCoroutines();

					leftScreenSideObject.GetComponent<TweenColor>().enabled = false;
					rightScreenSideObject.GetComponent<TweenColor>().enabled = false;
					timerRoundSpriteObject.GetComponent<TweenColor>().enabled = false;


					Debug.Log("finished time");
					StartCoroutine(StartCalculateResult());
				}
			}

		}



		if (isRotatingLightRay)
		{
			// Degrees per fixed step; the small stones turn slowly in opposite directions.
			lightRayParentObject.transform.Rotate(0, 0, 0.5f);
			smallStonePieces[0].transform.Rotate(0, 0, -0.1f);
			smallStonePieces[1].transform.Rotate(0, 0, 0.1f);
			smallStonePieces[2].transform.Rotate(0, 0, 0.1f);
		}


	}




	#region public method
	/// <summary>
	/// Interactive tutorial path from the confirmation panel; the timed questions start later
	/// through OnClickContinueGameButton.
	/// </summary>
	public void OnClickYesTutorialButton()
	{
		tutorialConfirmationPanel.SetActive(false);

		isInteractiveTutorial = true;
		StartCoroutine(StartInteractiveTutorialAnimation());
	}
	/// <summary>
	/// Skips the tutorial and goes straight to the first transition and question.
	/// </summary>
	public void OnClickNoTutorialButton()
	{
		tutorialConfirmationPanel.SetActive(false);

		isInteractiveTutorial = false;
		StartCoroutine(StartQuestionTransitionAnimation());
	}
	/// <summary>
	/// Reached after a correct tutorial answer; leaves the tutorial and begins the timed questions.
	/// </summary>
	public void OnClickContinueGameButton()
	{
		tutorialObjectsScript.OffInteractiveTutorialMainPanel();

		isInteractiveTutorial = false;
		StartCoroutine(StartQuestionTransitionAnimation());
	}
	public void OnPressingScreen()
	{
		isPressingScreen = true;
	}

	public void OnReleaseScreen()
	{
		isPressingScreen = false;
	}

	/// <summary>
	/// Story path: starts the scripted hand demo, which ends by starting the first question
	/// transition itself.
	/// </summary>
	public void OnClickStoryPlayGameButton()
	{
		Debug.Log("off story and start tutorial");
		storyCardPanel.SetActive(false);
		gamePanel.SetActive(true);
		StartCoroutine(StartTutorialAnimation());
	}

	public void OnClickSkipTutorialButton()
	{
		Debug.Log("skip tutorial!!");
		// Halts the hand demo first, so its own closing transition does not run a second time.
		StopAllCoroutines();

		tutorialPanel.SetActive(false);
		gamePanel.SetActive(true);

		StartCoroutine(StartQuestionTransitionAnimation());
	}

	#endregion


	#region get question
	/// <summary>
	/// Starts the request as a coroutine; ConvertedReturnGETJSON receives the reply text. The saved
	/// difficulty falls back to "NULL" when none has been stored.
	/// </summary>
	public void GETQuestion()
	{
		ServerRequest sr = new ServerRequest();
		sr.Callback_GET += ConvertedReturnGETJSON;
		StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
	}

	void ConvertedReturnGETJSON(string jsonStr)
	{
		print("jsonStr : " + jsonStr);

		sQuestions = JsonConvert.DeserializeObject<JsonResponseP119>(jsonStr);

		// The server difficulty replaces the local one and is saved for this planet.
		playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
		GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

		if (GameSetting.isOnline())
		{
			// Only the first top score entry is shown; an empty list leaves the label unchanged.
			if (sQuestions.data.planet_top_score.Count != 0)
			{
				worldScoreLabelObject.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
				resultPanel.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
			}

		}
		else
		{
			worldScoreLabelObject.GetComponent<UILabel>().text = "Offline";
		}


		// Runs only after the questions have been parsed, so the story and tutorial choice cannot
		// be reached earlier.
		OnStoryPanelAfterGetQuestion();
	}
	#endregion



	#region send result
	/// <summary>
	/// Ends the round and reports it. The flags are set again here because this is also reached
	/// from SetUpQuestion and StartOreExplosionAnimation, not only from the time-out.
	/// </summary>
	IEnumerator StartCalculateResult()
	{
		isEndGame = true;
		isOffGame = true;
		isGaming = false;
		gameObject.GetComponent<AudioSource>().Stop();

		musicManagerScriptObject.StopTimeTick();

		diff = sQuestions.data.status.difficulty.ToString();

		yield return new WaitForSeconds(0.2f);

		Debug.Log("game end and calculating score");

		GameResult gr = new GameResult();

		// Below three correct answers the total passed is fixed at 3; otherwise it is the number
		// answered. Example: 5 correct with currentQuestionID at 7 passes 6.
		if (userCorrectCount < 3)
		{
			gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), diff, userCorrectCount, 3, 180, 60);
		}
		else
		{
			gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), diff, userCorrectCount, (currentQuestionID - 1), 180, 60);
		}

		print("gr.userScore : " + gr.userScore);


		JsonResultP119 jr = new JsonResultP119();
		JSONP119Badges badges = new JSONP119Badges();
		badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
		badges.speed = gr.isAcquiredSpeedBadge.ToString();

		jr.score = gr.userScore.ToString();
		jr.status = gr.isPassed.ToString();
		jr.difficulty = sQuestions.data.status.difficulty.ToString();
		jr.badges = badges;
		jr.answers = userAnswerArray;

		// Newtonsoft writes the result object with its property names as JSON keys.
		string serializedResult = JsonConvert.SerializeObject(jr);


		// The POST runs in the background; the result panel below is filled without waiting for
		// its reply, and sr_PostCallBack only logs that reply.
		ServerRequest sr = new ServerRequest();
		sr.Callback_POST += sr_PostCallBack;
		StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), serializedResult));



		resultPanel.SetActive(true);
		gamePanel.SetActive(false);
		generalUIPanel.SetActive(false);





		// The world score passed here is the label text, so it is either "Offline" or the top
		// score from the GET reply.
		resultPanel.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(),gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, rankNameArr, worldScoreLabelObject.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
	}

	void sr_PostCallBack(string postResult)
	{
		print("postResult : " + postResult);
	}
	#endregion


	#region story
	/// <summary>
	/// Holds seven symbols and their concatenation; e.g. "1", "+", "2", "+", "3", "=", "6" gives
	/// correctEquation "1+2+3=6".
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
		public string correctEquation;

		public HexagonQuestionClass(
			string in_v1,
			string in_v2,
			string in_v3,
			string in_v4,
			string in_v5,
			string in_v6,
			string in_v7
		)
		{
			this.value1 = in_v1;
			this.value2 = in_v2;
			this.value3 = in_v3;
			this.value4 = in_v4;
			this.value5 = in_v5;
			this.value6 = in_v6;
			this.value7 = in_v7;
			this.correctEquation = value1 + value2 + value3 + value4 + value5 + value6 + value7;
		}


	}
	#endregion




	/// <summary>
	/// Called once the question set has arrived: swaps the loading panel for the game panel, sets
	/// the story text for the mode and asks whether to play the tutorial. Board and decoration
	/// pieces stay hidden until a question transition or the tutorial board shows them.
	/// </summary>
	public void OnStoryPanelAfterGetQuestion()
	{
		loadingPanel.SetActive(false);
		gamePanel.SetActive(true);

		if (isHexcavationBasic_119)
		{
			storyLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(storyTextArray119);
		}
		else if (isHexcavationMulti_109)
		{
			storyLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(storyTextArray109);
		}


		tutorialConfirmationPanel.SetActive(true);
		TurnOffDecorationPieces();
	}










	#region setup question
	/// <summary>
	/// Builds the fixed tutorial board on path "a" with the timer off; answers go to the tutorial
	/// feedback because isInteractiveTutorial is true.
	/// </summary>
	void SetUpInteractiveTutorialQuestion()
	{
		Debug.Log("set up tutorial question: 1+2+3=6");

		for (int i = 0; i < hexagonPiecesArray.Length; i++)
		{
			hexagonPiecesArray[i].SetActive(true);
			hexagonPiecesArray[i].GetComponentInChildren<UILabel>().text = string.Empty;
		}

		Debug.Log("set up 7 pieces");

		// Must be set before ResetAnswerEquation, which sizes userEquationArray from it.
		totalPiecesAvailable = 7;

		generatedArrangementArray = new int[7];
		generatedArrangementArray = ReturnHexagonArrangement("a");//1+2+3+4+7+6+5


		// With path "a" = 1, 2, 3, 4, 7, 6, 5: "1" goes on piece 1, "+" on 2, "2" on 3, "+" on 4,
		// "3" on 7, "=" on 6 and "6" on 5.
		hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text = "1";
		hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text = "+";
		hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text = "2";
		hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text = "+";
		hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text = "3";
		hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text = "=";
		hexagonPiecesArray[generatedArrangementArray[6] - 1].GetComponentInChildren<UILabel>().text = "6";


		ResetAnswerEquation();
		EnableHexagonPieces();

		isGaming = true;
		isOffGame = false;
		isCountingTimer = false;

	}

	/// <summary>
	/// Shows the question at currentQuestionID and starts the timer. When the index has run past
	/// the list, or the list is empty, it calculates the result instead.
	/// </summary>
	public void SetUpQuestion()
	{

		if (currentQuestionID >= sQuestions.data.questions.Count)
		{
			Debug.Log("Not more set up question");
			StartCoroutine(StartCalculateResult());
			return;
		}

		Debug.Log("question ID: " + currentQuestionID + ", path code: " + sQuestions.data.questions[currentQuestionID].hexagon_path);
		Debug.Log("difficulty: " + sQuestions.data.questions[currentQuestionID].difficulty + ", current question ID: " + currentQuestionID);
		Debug.Log("equation: " + sQuestions.data.questions[currentQuestionID].param_1
					+ sQuestions.data.questions[currentQuestionID].param_2
					+ sQuestions.data.questions[currentQuestionID].param_3
					+ sQuestions.data.questions[currentQuestionID].param_4
					+ sQuestions.data.questions[currentQuestionID].param_5
					+ sQuestions.data.questions[currentQuestionID].param_6
					+ sQuestions.data.questions[currentQuestionID].param_7);

		// Every piece is shown and blanked first, so pieces hidden by a shorter previous question
		// come back.
		for (int i = 0; i < hexagonPiecesArray.Length; i++)
		{
			hexagonPiecesArray[i].SetActive(true);
			hexagonPiecesArray[i].GetComponentInChildren<UILabel>().text = string.Empty;
		}


		// The reset has to follow this setup because it reads the new totalPiecesAvailable.
		SetUpRealDatabaseQuestion();

		ResetAnswerEquation();
		EnableHexagonPieces();




		questionCountLabelObject.GetComponent<UILabel>().text = userCorrectCount.ToString();
		// Displayed score is 1000 per correct answer, e.g. 3 correct shows 3000; the posted score
		// comes from the result calculation instead.
		userScoreLabelObject.GetComponent<UILabel>().text = (userCorrectCount * 1000).ToString();
		// Shows the question id followed by its path code, e.g. id 42 with path "c" shows "42c".
		questionIDLabelObject.GetComponent<UILabel>().text = sQuestions.data.questions[currentQuestionID].id.ToString() + sQuestions.data.questions[currentQuestionID].hexagon_path;

		isGaming = true;
		isOffGame = false;


		//time start
		isCountingTimer = true;

		// Tick audio runs alongside the countdown and is stopped by the time-out or
		// StartCalculateResult.
		musicManagerScriptObject.PlayTimeTickAudio();

	}

	/// <summary>
	/// Puts the question's params on the pieces along the path from hexagon_path. The empty params
	/// choose the board size: param_6 and param_7 both filled use all seven pieces, both empty hide
	/// the last two pieces on the path, and only param_7 empty hides the last one.
	/// </summary>
	public void SetUpRealDatabaseQuestion()
	{
		
		if (sQuestions.data.questions[currentQuestionID].param_6 != string.Empty &&
			sQuestions.data.questions[currentQuestionID].param_7 != string.Empty)
		{
			Debug.Log("set up 7 pieces");

			totalPiecesAvailable = 7;

			generatedArrangementArray = new int[7];
			generatedArrangementArray = ReturnHexagonArrangement(sQuestions.data.questions[currentQuestionID].hexagon_path);


			hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_1;
			hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_2;
			hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_3;
			hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_4;
			hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_5;
			hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_6;
			hexagonPiecesArray[generatedArrangementArray[6] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_7;

			Debug.Log("after set up : " + hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text
				   + hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text
				   + hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text
				   + hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text
				   + hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text
				   + hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text
				   + hexagonPiecesArray[generatedArrangementArray[6] - 1].GetComponentInChildren<UILabel>().text);
		}
		else if (sQuestions.data.questions[currentQuestionID].param_6 == string.Empty &&
				 sQuestions.data.questions[currentQuestionID].param_7 == string.Empty)
		{
			Debug.Log("set up 5 pieces");

			totalPiecesAvailable = 5;

			generatedArrangementArray = new int[7];
			generatedArrangementArray = ReturnHexagonArrangement(sQuestions.data.questions[currentQuestionID].hexagon_path);


			hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_1;
			hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_2;
			hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_3;
			hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_4;
			hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_5;
			// Only the tail of the path is hidden, so the remaining pieces stay a connected line,
			// because consecutive path entries are always adjacent.
			hexagonPiecesArray[generatedArrangementArray[5] - 1].SetActive(false);
			hexagonPiecesArray[generatedArrangementArray[6] - 1].SetActive(false);

			Debug.Log("after set up : " + hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text
				   + hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text
				   + hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text
				   + hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text
				   + hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text);
		}
		else if (sQuestions.data.questions[currentQuestionID].param_6 != string.Empty &&
				 sQuestions.data.questions[currentQuestionID].param_7 == string.Empty)
		{
			Debug.Log("set up 6 pieces");

			totalPiecesAvailable = 6;

			generatedArrangementArray = new int[7];
			generatedArrangementArray = ReturnHexagonArrangement(sQuestions.data.questions[currentQuestionID].hexagon_path);


			hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_1;
			hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_2;
			hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_3;
			hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_4;
			hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_5;
			hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_6;
			hexagonPiecesArray[generatedArrangementArray[6] - 1].SetActive(false);

			Debug.Log("after set up : " + hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text
				   + hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text
				   + hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text
				   + hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text
				   + hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text
				   + hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text);
		}
	}

	#endregion

	// ------------------------------
	//
	// main game play patch
	//
	// ------------------------------
	public void RegisterNewPiece(GameObject in_piece)
	{
		// Adds or removes one piece depending on its status. An unselected piece becomes the first
		// entry when the list is empty, is appended when CheckIsLinkable accepts it after the last
		// entry, and otherwise clears the attempt. A selected piece that is the second-to-last
		// entry means the drag went back, so the last entry is dropped. The equation string and
		// label are rebuilt from the list afterwards.
		if (in_piece.GetComponent<P08_HexagonPieces>().currentStatus == P08_HexagonPieces.pieceStatus.DESELECTED)
		{
			if (registeredPieceList.Count > 0)
			{
				//get the previous id
				int previousID = registeredPieceList[registeredPieceList.Count - 1].GetComponent<P08_HexagonPieces>().piecesID;
				//get the new id
				int newID = in_piece.GetComponent<P08_HexagonPieces>().piecesID;

				Debug.Log("previous ID : " + previousID + ", new ID : " + newID);

				//if the newID is linkable -> register
				if (CheckIsLinkable(previousID, newID))
				{
					registeredPieceList.Add(in_piece);
					in_piece.GetComponent<P08_HexagonPieces>().SetIsRegisteredObject(true);

					Debug.Log("regisered count: " + registeredPieceList.Count + ", pieces value : " + in_piece.GetComponent<P08_HexagonPieces>().piecesValue);

					// True marks the piece that completes the equation, e.g. with 5 pieces when
					// userEquationIndex is 4.
					if (userEquationIndex + 1 == totalPiecesAvailable)
					{
						musicManagerScriptObject.PlayHexagonPiecesSound(userEquationIndex, true);
					}
					else
					{
						musicManagerScriptObject.PlayHexagonPiecesSound(userEquationIndex, false);
					}

					// The slot is filled before the index moves on, so
					// userEquationArray[0..userEquationIndex-1] always matches the list.
					userEquationArray[userEquationIndex] = in_piece.GetComponent<P08_HexagonPieces>().piecesValue;

					// Draws the line for this step; the pair is known to be adjacent at this
					// point, so one of the twelve lines matches.
					ActivateAndDeactivateParticularLinkLine(previousID, newID, true);

					Debug.Log("update pieces string " + userEquationIndex + " : " + currentUserEquationString);
					userEquationIndex++;
				}
				else if (!CheckIsLinkable(previousID, newID))
				{
					Debug.Log("not linkable!!");
					// A jump to a non-adjacent piece discards the whole attempt rather than
					// ignoring that piece.
					ResetAnswerEquation();
				}


			}
			else if (registeredPieceList.Count == 0)
			{
				// The first piece may be any piece; it needs no adjacency check and draws no line.
				registeredPieceList.Add(in_piece);
				in_piece.GetComponent<P08_HexagonPieces>().SetIsRegisteredObject(true);

				Debug.Log("regisered count when 0: " + registeredPieceList.Count + ", userEquationIndex: " + userEquationIndex);
				musicManagerScriptObject.PlayHexagonPiecesSound(userEquationIndex, false);

				userEquationArray[userEquationIndex] = in_piece.GetComponent<P08_HexagonPieces>().piecesValue;

				Debug.Log("update pieces string when " + userEquationIndex + " : " + currentUserEquationString);
				userEquationIndex++;
			}


		}
		else if (in_piece.GetComponent<P08_HexagonPieces>().currentStatus == P08_HexagonPieces.pieceStatus.SELECTED)
		{
			//remove the last pieces
			if (registeredPieceList.Count > 1)
			{
				//check the name -> if the same name
				if (in_piece.name == registeredPieceList[registeredPieceList.Count - 2].name)
				{
					//remove the last pieces in the list -> so can drag continues

					//get the last id
					int lastID = registeredPieceList[registeredPieceList.Count - 1].GetComponent<P08_HexagonPieces>().piecesID;
					//get the second last id
					int lastSecondID = registeredPieceList[registeredPieceList.Count - 2].GetComponent<P08_HexagonPieces>().piecesID;

					Debug.Log("last ID : " + lastID + ", lastSecond ID : " + lastSecondID);


					registeredPieceList[registeredPieceList.Count - 1].GetComponent<P08_HexagonPieces>().SetIsRegisteredObject(false);


					ActivateAndDeactivateParticularLinkLine(lastID, lastSecondID, false);


					registeredPieceList.Remove(registeredPieceList[registeredPieceList.Count - 1]);


					// The index follows the list length; the dropped slot in userEquationArray
					// keeps its old value until the next append overwrites it.
					userEquationIndex = registeredPieceList.Count;

					Debug.Log("removing last pieces, userEquationIndex" + userEquationIndex);
				}
			}
		}



		// Rebuilt from scratch so appends and removals both show correctly.
		currentUserEquationString = string.Empty;

		for (int i = 0; i < registeredPieceList.Count; i++)
		{
			currentUserEquationString += registeredPieceList[i].GetComponent<P08_HexagonPieces>().piecesValue;
		}

		userEquationLabelObject.GetComponent<UILabel>().text = (currentUserEquationString);

		// Fades the label in only when the first piece arrives; ResetAnswerEquation fades it out
		// again.
		if (registeredPieceList.Count != 0 && registeredPieceList.Count == 1)
		{
			TweenAlpha.Begin(userEquationLabelParent, 0.2f, 0.9f);
		}


	}

	/// <summary>
	/// Clears the attempt: hides every link line, empties the list, zeroes the index, blanks and
	/// fades the label, restores each piece's colour and registration, then allocates a new
	/// userEquationArray of length totalPiecesAvailable.
	/// </summary>
	public void ResetAnswerEquation()
	{
		DeactiveLinkLine();

		registeredPieceList.Clear();
		userEquationArray = null;

		userEquationIndex = 0;
		currentUserEquationString = string.Empty;
		userEquationLabelObject.GetComponent<UILabel>().text = (currentUserEquationString);
		TweenAlpha.Begin(userEquationLabelParent, 0.2f, 0);

		for (int i = 0; i < hexagonPiecesArray.Length; i++)
		{
			hexagonPiecesArray[i].GetComponent<P08_HexagonPieces>().ResetPiecesColor();
			hexagonPiecesArray[i].GetComponent<P08_HexagonPieces>().SetIsRegisteredObject(false);
		}

		userEquationArray = new string[totalPiecesAvailable];
	}


	/// <summary>
	/// Judges a complete equation: split at '=', reject a side that starts or ends with an operator
	/// or holds a doubled sign, otherwise evaluate both sides and compare. Both halves are read, so
	/// the string is expected to contain '='. Example: "12=3x4" gives 12 and 12, so it is correct;
	/// "1+=3" fails the end check.
	/// </summary>
	public void FormingUserEquation()
	{
		DeactiveLinkLine();

		// With more than one '=', only the first two parts are compared.
		string[] splitArray = currentUserEquationString.Split('=');

		if (splitArray[0].StartsWith("+") || splitArray[0].StartsWith("-") || splitArray[0].StartsWith("x") ||
			splitArray[0].EndsWith("+") || splitArray[0].EndsWith("-") || splitArray[0].EndsWith("x") ||
			splitArray[1].StartsWith("+") || splitArray[1].StartsWith("-") || splitArray[1].StartsWith("x") ||
			splitArray[1].EndsWith("+") || splitArray[1].EndsWith("-") || splitArray[1].EndsWith("x") ||
			splitArray[0].Contains("++") || splitArray[1].Contains("++") || splitArray[0].Contains("--") || splitArray[1].Contains("--") ||
			splitArray[0].Contains("+-") || splitArray[1].Contains("+-") || splitArray[0].Contains("-+") || splitArray[1].Contains("-+"))
		{
			Debug.Log("Wrong!!");
			AnswerChecked(false);
			return;
		}

		double left = Evaluate(splitArray[0]);
		double right = Evaluate(splitArray[1]);

		Debug.Log("Left side: " + left + ", Right side: " + right);

		// NaN never equals anything, so a side that evaluates to NaN always lands in the wrong
		// branch.
		if (right == left)
		{
			Debug.Log("Correct!!");

			AnswerChecked(true);
		}
		else if (left.ToString() == "NaN" || right.ToString() == "NaN" || right != left)
		{
			Debug.Log("Wrong!!");
			AnswerChecked(false);
		}



	}

	/// <summary>
	/// Evaluates arithmetic with the XPath engine: 'x' becomes '*', each +, - and * gets spaces
	/// around it, '/' becomes div and '%' becomes mod, and the result is wrapped in number().
	/// Example: "3x4-2" becomes "3 * 4 - 2" and returns 10.
	/// </summary>
	public static double Evaluate(string expression)
	{
		// A one-element document gives the navigator a context node; if the expression is empty,
		// number() converts that node's empty string value, which is NaN.
		XPathDocument xpdny = new XPathDocument(new StringReader("<r/>"));
		XPathNavigator nav = xpdny.CreateNavigator();
		//get the value
		string strDivMod = expression;
		//ex: "(a / (b-c) + (d%e) + (f-g*h)) * i"
		//replace all with space and also put back the needed symbol.
		strDivMod = new Regex(@"([\+\-\*])").Replace(strDivMod.Replace("x", "*"), " ${1} ");
		strDivMod = strDivMod.Replace("/", " div ").Replace(@"%", " mod ");
		double dblStr = Convert.ToDouble(nav.Evaluate("number(" + strDivMod + ")"));
		return dblStr;
	}

	/// <summary>
	/// Colliders control whether pieces react to the drag; they are turned off while an answer is
	/// judged.
	/// </summary>
	public void DisableHexagonPieces()
	{
		for (int i = 0; i < hexagonPiecesArray.Length; i++)
		{
			hexagonPiecesArray[i].GetComponent<BoxCollider2D>().enabled = false;
		}
	}

	/// <summary>
	/// Turned back on after each board setup.
	/// </summary>
	public void EnableHexagonPieces()
	{
		for (int i = 0; i < hexagonPiecesArray.Length; i++)
		{
			hexagonPiecesArray[i].GetComponent<BoxCollider2D>().enabled = true;
		}
	}

	/// <summary>
	/// Hides all twelve lines, used on reset and before judging.
	/// </summary>
	public void DeactiveLinkLine()
	{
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

	/// <summary>
	/// Shows or hides the line for an unordered pair of IDs; a pair that is not adjacent matches no
	/// branch and changes nothing.
	/// </summary>
	public void ActivateAndDeactivateParticularLinkLine(int in_previousID, int in_newID, bool in_isActivate)
	{

		if (in_isActivate)
		{
			if ((in_previousID == 1 && in_newID == 2) || (in_previousID == 2 && in_newID == 1))
			{
				link12LineObject.SetActive(true);
			}
			else if ((in_previousID == 1 && in_newID == 3) || (in_previousID == 3 && in_newID == 1))
			{
				link13LineObject.SetActive(true);
			}
			else if ((in_previousID == 1 && in_newID == 4) || (in_previousID == 4 && in_newID == 1))
			{
				link14LineObject.SetActive(true);
			}
			else if ((in_previousID == 2 && in_newID == 3) || (in_previousID == 3 && in_newID == 2))
			{
				link23LineObject.SetActive(true);
			}
			else if ((in_previousID == 2 && in_newID == 5) || (in_previousID == 5 && in_newID == 2))
			{
				link25LineObject.SetActive(true);
			}
			else if ((in_previousID == 3 && in_newID == 4) || (in_previousID == 4 && in_newID == 3))
			{
				link34LineObject.SetActive(true);
			}
			else if ((in_previousID == 3 && in_newID == 5) || (in_previousID == 5 && in_newID == 3))
			{
				link35LineObject.SetActive(true);
			}
			else if ((in_previousID == 3 && in_newID == 6) || (in_previousID == 6 && in_newID == 3))
			{
				link36LineObject.SetActive(true);
			}
			else if ((in_previousID == 3 && in_newID == 7) || (in_previousID == 7 && in_newID == 3))
			{
				link37LineObject.SetActive(true);
			}
			else if ((in_previousID == 4 && in_newID == 7) || (in_previousID == 7 && in_newID == 4))
			{
				link47LineObject.SetActive(true);
			}
			else if ((in_previousID == 5 && in_newID == 6) || (in_previousID == 6 && in_newID == 5))
			{
				link56LineObject.SetActive(true);
			}
			else if ((in_previousID == 6 && in_newID == 7) || (in_previousID == 7 && in_newID == 6))
			{
				link67LineObject.SetActive(true);
			}
		}
		else if (!in_isActivate)
		{
			if ((in_previousID == 1 && in_newID == 2) || (in_previousID == 2 && in_newID == 1))
			{
				link12LineObject.SetActive(false);
			}
			else if ((in_previousID == 1 && in_newID == 3) || (in_previousID == 3 && in_newID == 1))
			{
				link13LineObject.SetActive(false);
			}
			else if ((in_previousID == 1 && in_newID == 4) || (in_previousID == 4 && in_newID == 1))
			{
				link14LineObject.SetActive(false);
			}
			else if ((in_previousID == 2 && in_newID == 3) || (in_previousID == 3 && in_newID == 2))
			{
				link23LineObject.SetActive(false);
			}
			else if ((in_previousID == 2 && in_newID == 5) || (in_previousID == 5 && in_newID == 2))
			{
				link25LineObject.SetActive(false);
			}
			else if ((in_previousID == 3 && in_newID == 4) || (in_previousID == 4 && in_newID == 3))
			{
				link34LineObject.SetActive(false);
			}
			else if ((in_previousID == 3 && in_newID == 5) || (in_previousID == 5 && in_newID == 3))
			{
				link35LineObject.SetActive(false);
			}
			else if ((in_previousID == 3 && in_newID == 6) || (in_previousID == 6 && in_newID == 3))
			{
				link36LineObject.SetActive(false);
			}
			else if ((in_previousID == 3 && in_newID == 7) || (in_previousID == 7 && in_newID == 3))
			{
				link37LineObject.SetActive(false);
			}
			else if ((in_previousID == 4 && in_newID == 7) || (in_previousID == 7 && in_newID == 4))
			{
				link47LineObject.SetActive(false);
			}
			else if ((in_previousID == 5 && in_newID == 6) || (in_previousID == 6 && in_newID == 5))
			{
				link56LineObject.SetActive(false);
			}
			else if ((in_previousID == 6 && in_newID == 7) || (in_previousID == 7 && in_newID == 6))
			{
				link67LineObject.SetActive(false);
			}
		}
	}


	/// <summary>
	/// Routes the verdict: normal rounds play the ore animation, which also records the answer,
	/// while the tutorial plays its own feedback and records nothing.
	/// </summary>
	void AnswerChecked(bool in_isCorrect)
	{
		if (!isInteractiveTutorial)
		{
			StartCoroutine(StartOreExplosionAnimation(in_isCorrect));
		}
		else
		{
			StartCoroutine(StartTutorialFeedbackAnimation(in_isCorrect));
		}

	}

	/// <summary>
	/// Both tutorial highlights are switched together.
	/// </summary>
	void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
	{
		tutorialObjectsScript.optionHighlightObject.SetActive(in_isOnOff);
		tutorialObjectsScript.extraHighlightObject.SetActive(in_isOnOff);
	}

	/// <summary>
	/// Packs seven piece IDs into a path array in the order given.
	/// </summary>
	public int[] GenerateSevenPiecesHexagonArray(int in_num1, int in_num2, int in_num3, int in_num4, int in_num5, int in_num6, int in_num7)
	{
		int[] _generatedArray = new int[7];

		_generatedArray[0] = in_num1;
		_generatedArray[1] = in_num2;
		_generatedArray[2] = in_num3;
		_generatedArray[3] = in_num4;
		_generatedArray[4] = in_num5;
		_generatedArray[5] = in_num6;
		_generatedArray[6] = in_num7;

		return _generatedArray;

	}

	/// <summary>
	/// Maps a question's path code to the order in which the seven pieces are walked. Each listed
	/// path starts at piece 1, visits every piece once and steps only between adjacent pieces, so
	/// the symbols in path order can always be dragged as one line. An unknown code logs an error
	/// and returns the freshly allocated array, which is all zeros.
	/// </summary>
	public int[] ReturnHexagonArrangement(string in_code)
	{
		int[] _generatedArray = new int[7];

		switch (in_code)
		{
			case "a":
				//1+2+3+4+7+6+5
				_generatedArray = GenerateSevenPiecesHexagonArray(1, 2, 3, 4, 7, 6, 5);
				break;
			case "b":
				//1+2+3+5+6+7+4
				_generatedArray = GenerateSevenPiecesHexagonArray(1, 2, 3, 5, 6, 7, 4);
				break;
			case "c":
				//1+2+5+3+4+7+6
				_generatedArray = GenerateSevenPiecesHexagonArray(1, 2, 5, 3, 4, 7, 6);
				break;
			case "d":
				//1+2+5+3+6+7+4
				_generatedArray = GenerateSevenPiecesHexagonArray(1, 2, 5, 3, 6, 7, 4);
				break;
			case "e":
				//1+2+5+6+3+4+7
				_generatedArray = GenerateSevenPiecesHexagonArray(1, 2, 5, 6, 3, 4, 7);
				break;
			case "f":
				//1+2+5+6+7+3+4
				_generatedArray = GenerateSevenPiecesHexagonArray(1, 2, 5, 6, 7, 3, 4);
				break;
			case "g":
				//1+2+5+6+7+4+3
				_generatedArray = GenerateSevenPiecesHexagonArray(1, 2, 5, 6, 7, 4, 3);
				break;
			case "h":
				//1+3+2+5+6+7+4
				_generatedArray = GenerateSevenPiecesHexagonArray(1, 3, 2, 5, 6, 7, 4);
				break;
			case "i":
				//1+3+4+7+6+5+2
				_generatedArray = GenerateSevenPiecesHexagonArray(1, 3, 4, 7, 6, 5, 2);
				break;
			case "j":
				//1+4+3+2+5+6+7
				_generatedArray = GenerateSevenPiecesHexagonArray(1, 4, 3, 2, 5, 6, 7);
				break;
			case "k":
				//1+4+3+7+6+5+2
				_generatedArray = GenerateSevenPiecesHexagonArray(1, 4, 3, 7, 6, 5, 2);
				break;
			case "l":
				//1+4+7+3+2+5+6
				_generatedArray = GenerateSevenPiecesHexagonArray(1, 4, 7, 3, 2, 5, 6);
				break;
			case "m":
				//1+4+7+3+6+5+2
				_generatedArray = GenerateSevenPiecesHexagonArray(1, 4, 7, 3, 6, 5, 2);
				break;
			case "n":
				//1+4+7+6+3+2+5
				_generatedArray = GenerateSevenPiecesHexagonArray(1, 4, 7, 6, 3, 2, 5);
				break;
			case "o":
				//1+4+7+6+5+2+3
				_generatedArray = GenerateSevenPiecesHexagonArray(1, 4, 7, 6, 5, 2, 3);
				break;
			case "p":
				//1+4+7+6+5+3+2
				_generatedArray = GenerateSevenPiecesHexagonArray(1, 4, 7, 6, 5, 3, 2);
				break;
			default:
				Debug.Log("Error in hexagon arrangement code!!");
				break;
		}

		return _generatedArray;
	}

	/// <summary>
	/// Adjacency table of the board: piece 3 is the centre and touches all six others, and each
	/// outer piece touches piece 3 and its two ring neighbours, in the ring order 1, 2, 5, 6, 7, 4.
	/// The table is symmetric and no piece links to itself.
	/// </summary>
	public bool CheckIsLinkable(int in_previousID, int in_newID)
	{
		bool _isLinkable = false;


		//ID 1
		if (in_previousID == 1)
		{
			if (in_newID == 2 ||
				in_newID == 3 ||
				in_newID == 4)
			{
				_isLinkable = true;
				return _isLinkable;
			}
		}
		//ID 2
		if (in_previousID == 2)
		{
			if (in_newID == 1 ||
				in_newID == 3 ||
				in_newID == 5)
			{
				_isLinkable = true;
				return _isLinkable;
			}
		}
		//ID 3
		if (in_previousID == 3)
		{
			if (in_newID == 1 ||
				in_newID == 2 ||
				in_newID == 4 ||
				in_newID == 5 ||
				in_newID == 6 ||
				in_newID == 7)
			{
				_isLinkable = true;
				return _isLinkable;
			}
		}
		//ID 4
		if (in_previousID == 4)
		{
			if (in_newID == 1 ||
				in_newID == 3 ||
				in_newID == 7)
			{
				_isLinkable = true;
				return _isLinkable;
			}
		}
		//ID 5
		if (in_previousID == 5)
		{
			if (in_newID == 2 ||
				in_newID == 3 ||
				in_newID == 6)
			{
				_isLinkable = true;
				return _isLinkable;
			}
		}
		//ID 6
		if (in_previousID == 6)
		{
			if (in_newID == 5 ||
				in_newID == 3 ||
				in_newID == 7)
			{
				_isLinkable = true;
				return _isLinkable;
			}
		}
		//ID 7
		if (in_previousID == 7)
		{
			if (in_newID == 4 ||
				in_newID == 3 ||
				in_newID == 6)
			{
				_isLinkable = true;
				return _isLinkable;
			}
		}


		return _isLinkable;
	}




	#region stone and fossile range
	/// <summary>
	/// Shows the six fossil pieces at a shuffled set of the six saved slots; entry i of the chosen
	/// permutation is the slot for piece i, e.g. in case 1, piece 0 goes to slot 3.
	/// </summary>
	public void RandomArrangementOfFossile()
	{
		//6pieces - 6 pos
		//random the index -> position
		int randomID = UnityEngine.Random.Range(1, 6);

		int[] _generatedArray = new int[fossilePieces.Length];

		switch (randomID)
		{
			case 1:
				//4 5 6 1 2 3
				_generatedArray = ReturnFossileArrangmentArray(3, 4, 5, 0, 1, 2);
				break;
			case 2:
				//1 2 3 4 5 6
				_generatedArray = ReturnFossileArrangmentArray(0, 1, 2, 3, 4, 5);
				break;
			case 3:
				//6 5 4 3 2 1
				_generatedArray = ReturnFossileArrangmentArray(5, 4, 3, 2, 1, 0);
				break;
			case 4:
				//5 3 2 1 6 4
				_generatedArray = ReturnFossileArrangmentArray(4, 2, 1, 0, 5, 3);
				break;
			case 5:
				//2 4 6 1 3 5
				_generatedArray = ReturnFossileArrangmentArray(1, 3, 5, 0, 2, 4);
				break;
			default:
				//6 3 1 2 4 5
				_generatedArray = ReturnFossileArrangmentArray(5, 2, 0, 1, 3, 4);
				break;
		}


		for (int i = 0; i < fossilePieces.Length; i++)
		{
			fossilePieces[i].SetActive(true);
			// Indexes the saved slots, so every piece lands on an original position and no two
			// share one.
			fossilePieces[i].transform.localPosition = fossilePiecesVectorArray[_generatedArray[i]];

			TweenAlpha.Begin(fossilePieces[i], 0.5f, 1.0f);
		}
	}

	/// <summary>
	/// Packs six slot indices, one per fossil piece.
	/// </summary>
	public int[] ReturnFossileArrangmentArray(int in_num1, int in_num2, int in_num3, int in_num4, int in_num5, int in_num6)
	{
		int[] _generatedArray = new int[fossilePieces.Length];
		_generatedArray[0] = in_num1;
		_generatedArray[1] = in_num2;
		_generatedArray[2] = in_num3;
		_generatedArray[3] = in_num4;
		_generatedArray[4] = in_num5;
		_generatedArray[5] = in_num6;
		return _generatedArray;
	}

	/// <summary>
	/// Same as the fossil arrangement, with eight stone pieces over eight saved slots; e.g. in case
	/// 2, piece 3 goes to slot 6.
	/// </summary>
	public void RandomArrangementOfStone()
	{
		//8pieces - 8 pos
		//random the index -> position
		int randomID = UnityEngine.Random.Range(1, 6);

		int[] _generatedArray = new int[stonePieces.Length];

		switch (randomID)
		{
			case 1:
				//4 5 6 1 2 3 8 7
				_generatedArray = ReturnStoneArrangmentArray(3, 4, 5, 0, 1, 2, 7, 6);
				break;
			case 2:
				//1 2 3 7 4 8 5 6
				_generatedArray = ReturnStoneArrangmentArray(0, 1, 2, 6, 3, 7, 4, 5);
				break;
			case 3:
				//6 7 5 4 3 8 2 1
				_generatedArray = ReturnStoneArrangmentArray(5, 6, 4, 3, 2, 7, 1, 0);
				break;
			case 4:
				//5 3 2 7 1 8 6 4
				_generatedArray = ReturnStoneArrangmentArray(4, 2, 1, 6, 0, 7, 5, 3);
				break;
			case 5:
				//8 7 2 4 6 1 3 5
				_generatedArray = ReturnStoneArrangmentArray(7, 6, 1, 3, 5, 0, 2, 4);
				break;
			default:
				//6 8 3 1 2 4 7 5
				_generatedArray = ReturnStoneArrangmentArray(5, 7, 2, 0, 1, 3, 6, 4);
				break;
		}


		for (int i = 0; i < stonePieces.Length; i++)
		{
			stonePieces[i].SetActive(true);
			stonePieces[i].transform.localPosition = stonePiecesVectorArray[_generatedArray[i]];
			TweenAlpha.Begin(stonePieces[i], 0.5f, 1.0f);
		}
	}

	/// <summary>
	/// Packs eight slot indices, one per stone piece.
	/// </summary>
	public int[] ReturnStoneArrangmentArray(int in_num1, int in_num2, int in_num3, int in_num4, int in_num5, int in_num6, int in_num7, int in_num8)
	{
		int[] _generatedArray = new int[stonePieces.Length];
		_generatedArray[0] = in_num1;
		_generatedArray[1] = in_num2;
		_generatedArray[2] = in_num3;
		_generatedArray[3] = in_num4;
		_generatedArray[4] = in_num5;
		_generatedArray[5] = in_num6;
		_generatedArray[6] = in_num7;
		_generatedArray[7] = in_num8;
		return _generatedArray;
	}
	#endregion












	//tutorial stuff goes here
	IEnumerator StartTutorialAnimation()
	{
		// Scripted demo for the story path: fades in a hand, moves it across the tutorial pieces,
		// greys each piece it passes and grows the sample equation label, then after five seconds
		// hides the tutorial and starts the first question transition.
		Debug.Log("start tutorial animation!!");

		string localizedText = "text~~";

		tutorialPanel.SetActive(true);
		tutorialHandSpriteObject.GetComponent<TweenAlpha>().enabled = true;

		localizedText = I2.Loc.ScriptLocalization.Get("In 1 minute");

		Debug.Log("localizedText : " + localizedText);
		tutorialLabelObject.GetComponent<UILabel>().text = localizedText;

		Debug.Log("ready start hand movement!!");
		// WaitForSeconds counts scaled time, so a time scale of zero would stall every wait below.
		Time.timeScale = 1.0f;
		yield return new WaitForSeconds(3);

		Debug.Log("start hand movement!!");
		tutorialHandSpriteObject.GetComponent<TweenAlpha>().enabled = false;
		tutorialHandSpriteObject.GetComponent<UI2DSprite>().alpha = 1.0f;

		TweenPosition.Begin(tutorialHandSpriteObject, 1.0f, tutorialPiecesObject[0].transform.localPosition);
		localizedText = I2.Loc.ScriptLocalization.Get("Form the correct equation");
		Debug.Log("localizedText : " + localizedText);
		tutorialLabelObject.GetComponent<UILabel>().text = localizedText;

		yield return new WaitForSeconds(1.0f);
		//show 1
		tutorialPiecesObject[0].GetComponent<UI2DSprite>().color = Color.grey;
		TweenPosition.Begin(tutorialHandSpriteObject, 0.5f, tutorialPiecesObject[1].transform.localPosition);
		tutorialEquationLabelObject.GetComponent<UILabel>().text = "1";

		yield return new WaitForSeconds(0.5f);
		//show 2
		tutorialPiecesObject[1].GetComponent<UI2DSprite>().color = Color.grey;
		TweenPosition.Begin(tutorialHandSpriteObject, 0.5f, tutorialPiecesObject[2].transform.localPosition);
		tutorialEquationLabelObject.GetComponent<UILabel>().text = "1+";


		yield return new WaitForSeconds(0.5f);
		//show 3
		tutorialPiecesObject[2].GetComponent<UI2DSprite>().color = Color.grey;
		TweenPosition.Begin(tutorialHandSpriteObject, 0.5f, tutorialPiecesObject[3].transform.localPosition);
		tutorialEquationLabelObject.GetComponent<UILabel>().text = "1+2";

		yield return new WaitForSeconds(0.5f);
		//show 4
		tutorialPiecesObject[3].GetComponent<UI2DSprite>().color = Color.grey;
		TweenPosition.Begin(tutorialHandSpriteObject, 0.5f, tutorialPiecesObject[6].transform.localPosition);
		tutorialEquationLabelObject.GetComponent<UILabel>().text = "1+2+";

		yield return new WaitForSeconds(0.5f);
		//show 7
		tutorialPiecesObject[6].GetComponent<UI2DSprite>().color = Color.grey;
		TweenPosition.Begin(tutorialHandSpriteObject, 0.5f, tutorialPiecesObject[5].transform.localPosition);
		tutorialEquationLabelObject.GetComponent<UILabel>().text = "1+2+2";

		yield return new WaitForSeconds(0.5f);
		//show 6
		tutorialPiecesObject[5].GetComponent<UI2DSprite>().color = Color.grey;
		TweenPosition.Begin(tutorialHandSpriteObject, 0.5f, tutorialPiecesObject[4].transform.localPosition);
		tutorialEquationLabelObject.GetComponent<UILabel>().text = "1+2+2=";

		yield return new WaitForSeconds(0.5f);
		//show 5
		tutorialPiecesObject[4].GetComponent<UI2DSprite>().color = Color.grey;
		tutorialEquationLabelObject.GetComponent<UILabel>().text = "1+2+2=5";

		yield return new WaitForSeconds(5.0f);


		Debug.Log("end hand animation!!");
		tutorialPanel.SetActive(false);
		gamePanel.SetActive(true);

		// Cleared so the transition goes on to SetUpQuestion.
		isEndGame = false;
		StartCoroutine(StartQuestionTransitionAnimation());
	}

	/// <summary>
	/// Turns on the tutorial highlights and text, then builds the tutorial board a moment later.
	/// </summary>
	IEnumerator StartInteractiveTutorialAnimation()
	{
		OnOffAllInteractiveTutorialObjects(true);
		tutorialObjectsScript.SetupTutorialLabelPanel();
		tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1);

		yield return new WaitForSeconds(0.1f);

		SetUpInteractiveTutorialQuestion();

	}

	/// <summary>
	/// Tutorial verdict: a correct answer hides the highlights and shows the continue panel, which
	/// leads to OnClickContinueGameButton; a wrong one shows the retry message, rebuilds the same
	/// board after a second and restores the instruction text two seconds later.
	/// </summary>
	IEnumerator StartTutorialFeedbackAnimation(bool in_isCorrect)
	{
		if (in_isCorrect)
		{
			OnOffAllInteractiveTutorialObjects(false);
			tutorialObjectsScript.SetupContinueGameLabelPanel(tutorialCorrectFeedbackString);

			musicManagerScriptObject.PlayPFeedbackAudio();

			yield return new WaitForSeconds(0.1f);
		}
		else
		{
			tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialWrongFeedbackString);
			musicManagerScriptObject.PlayNFeedbackAudio();

			yield return new WaitForSeconds(1.0f);

			SetUpInteractiveTutorialQuestion();

			yield return new WaitForSeconds(2.0f);

			tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1);
		}
	}




	/// <summary>
	/// Hides the board pieces and every decoration, setting alpha to 0 so each later TweenAlpha
	/// fade-in starts from transparent, and stops the light ray spin.
	/// </summary>
	public void TurnOffDecorationPieces()
	{
		for (int i = 0; i < hexagonPiecesArray.Length; i++)
		{
			hexagonPiecesArray[i].SetActive(false);
		}

		for (int i = 0; i < fossilePieces.Length; i++)
		{
			fossilePieces[i].GetComponent<UI2DSprite>().alpha = 0;
			fossilePieces[i].SetActive(false);
		}

		for (int i = 0; i < stonePieces.Length; i++)
		{
			stonePieces[i].GetComponent<UI2DSprite>().alpha = 0;
			stonePieces[i].SetActive(false);
		}

		for (int i = 0; i < smallStonePieces.Length; i++)
		{
			smallStonePieces[i].GetComponent<UI2DSprite>().alpha = 0;
			smallStonePieces[i].SetActive(false);
		}

		for (int i = 0; i < amberOrePieces.Length; i++)
		{
			amberOrePieces[i].GetComponent<UI2DSprite>().alpha = 0;
			amberOrePieces[i].SetActive(false);
		}

		for (int i = 0; i < amberPieces.Length; i++)
		{
			amberPieces[i].GetComponent<UI2DSprite>().alpha = 0;
			amberPieces[i].SetActive(false);
		}

		for (int i = 0; i < lightRayPieces.Length; i++)
		{
			lightRayPieces[i].GetComponent<UI2DSprite>().alpha = 0;
			lightRayPieces[i].SetActive(false);
		}

		isRotatingLightRay = false;
	}

	/// <summary>
	/// Runs between questions: clears the decorations, fades the equation label, moves the
	/// background to a random offset, scatters fossils and stones, shows one ore piece, then sets
	/// up the next question unless the round has ended.
	/// </summary>
	IEnumerator StartQuestionTransitionAnimation()
	{
		Debug.Log("Start background transition!!");

		TurnOffDecorationPieces();
		TweenAlpha.Begin(userEquationLabelParent, 0.1f, 0);



		float newBackgroundPosX = UnityEngine.Random.Range(-1500.0f, 1500.0f);
		float newBackgroundPosY = UnityEngine.Random.Range(-1200.0f, 1200.0f);
		TweenPosition.Begin(backgroundEarth, 0.1f, new Vector3(newBackgroundPosX, newBackgroundPosY, 0));


		yield return new WaitForSeconds(0.3f);

		RandomArrangementOfFossile();
		RandomArrangementOfStone();

		// Integer range 0 to 2, one index per ore piece.
		int randomOre = UnityEngine.Random.Range(0, 3);
		amberOrePieces[randomOre].SetActive(true);
		TweenAlpha.Begin(amberOrePieces[randomOre], 0.3f, 1.0f);


		yield return new WaitForSeconds(0.4f);

		// Stops a question from appearing if the round ended during the waits above.
		if (!isEndGame)
		{
			Debug.Log("ready next question");
			SetUpQuestion();

		}

	}

	/// <summary>
	/// Feedback after a normal answer. Both branches hide the board, flash a light ray and scatter
	/// the small stones; a correct answer adds spinning rays and an amber that flies off, a wrong
	/// one shows the negative feedback. Afterwards the answer is recorded, currentQuestionID
	/// advances and the next transition or the result follows.
	/// </summary>
	IEnumerator StartOreExplosionAnimation(bool in_correct)
	{
		AnswerP119 userAnswer = new AnswerP119();

		Debug.Log("Inside start ore explosion animation");


		for (int i = 0; i < hexagonPiecesArray.Length; i++)
		{
			hexagonPiecesArray[i].SetActive(false);
		}

		lightRayPieces[0].SetActive(true);
		TweenAlpha.Begin(lightRayPieces[0], 0.3f, 1.0f);
		yield return new WaitForSeconds(0.4f);

		Debug.Log("start explosion sound and small stone come out");
		musicManagerScriptObject.PlayRockExplosionAudio();

		for (int i = 0; i < amberOrePieces.Length; i++)
		{
			amberOrePieces[i].GetComponent<UI2DSprite>().alpha = 0;
			amberOrePieces[i].SetActive(false);
		}

		TweenAlpha.Begin(lightRayPieces[0], 0.2f, 0.5f);

		for (int i = 0; i < smallStonePieces.Length; i++)
		{
			smallStonePieces[i].SetActive(true);
			smallStonePieces[i].transform.localPosition = Vector3.zero;

			TweenAlpha.Begin(smallStonePieces[i], 0.1f, 1.0f);
		}

		// Each small stone flies into its own area, e.g. stone 0 to a point with x and y each
		// between 250 and 350.
		TweenPosition.Begin(smallStonePieces[0], 0.1f, new Vector3(UnityEngine.Random.Range(250f, 350f), UnityEngine.Random.Range(250f, 350f)));
		TweenPosition.Begin(smallStonePieces[1], 0.1f, new Vector3(UnityEngine.Random.Range(-350f, -250f), UnityEngine.Random.Range(250f, 350f)));
		TweenPosition.Begin(smallStonePieces[2], 0.1f, new Vector3(UnityEngine.Random.Range(-300f, 450f), UnityEngine.Random.Range(-450f, -250f)));

		if (in_correct)
		{
			Debug.Log("show correct feedback");
			for (int i = 1; i < lightRayPieces.Length; i++)
			{
				lightRayPieces[i].SetActive(true);
				lightRayPieces[i].transform.localPosition = Vector3.zero;

				TweenAlpha.Begin(lightRayPieces[i], 0.1f, 1.0f);
			}
			isRotatingLightRay = true;

			Debug.Log("dislay amber");
			// Integer Random.Range excludes its maximum, so any amber piece can be picked.
			int randomAmberID = UnityEngine.Random.Range(0, amberPieces.Length);
			amberPieces[randomAmberID].SetActive(true);

			amberPieces[randomAmberID].transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			amberPieces[randomAmberID].transform.localPosition = Vector3.zero;
			TweenScale.Begin(amberPieces[randomAmberID], 0.3f, new Vector3(1, 1, 1));
			TweenAlpha.Begin(amberPieces[randomAmberID], 0.3f, 1.0f);



			yield return new WaitForSeconds(0.4f);

			PFeedbackObject.SetActive(true);
			PFeedbackObject.GetComponent<Animator>().enabled = true;
			musicManagerScriptObject.PlayPFeedbackAudio();

			//move small stone out
			TweenPosition.Begin(smallStonePieces[0], 3, new Vector3(smallStonePieces[0].transform.localPosition.x + 30, smallStonePieces[0].transform.localPosition.y + 30, 0));
			TweenPosition.Begin(smallStonePieces[1], 3, new Vector3(smallStonePieces[1].transform.localPosition.x - 30, smallStonePieces[1].transform.localPosition.y + 30, 0));
			TweenPosition.Begin(smallStonePieces[2], 3, new Vector3(smallStonePieces[2].transform.localPosition.x + 30, smallStonePieces[2].transform.localPosition.y - 30, 0));


			yield return new WaitForSeconds(2.0f);

			//hide amber
			PFeedbackObject.SetActive(false);
			PFeedbackObject.GetComponent<Animator>().enabled = false;

			TweenScale.Begin(amberPieces[randomAmberID], 0.3f, new Vector3(0.2f, 0.2f, 0.2f));
			TweenPosition.Begin(amberPieces[randomAmberID], 0.3f, new Vector3(-430, 685, 0));

			for (int i = 0; i < lightRayPieces.Length; i++)
			{
				TweenAlpha.Begin(lightRayPieces[i], 0.1f, 0);
			}


			yield return new WaitForSeconds(0.4f);

			//shake to inventory
			TweenScale.Begin(amberPieces[randomAmberID], 0.1f, new Vector3(0.5f, 0.5f, 0.5f));
			yield return new WaitForSeconds(0.1f);
			TweenScale.Begin(amberPieces[randomAmberID], 0.1f, new Vector3(0, 0, 0));


			// The count rises only after the animation finishes; a time-out that stops this
			// coroutine earlier leaves the answer uncounted and unrecorded.
			userCorrectCount++;

			userAnswer.correct = 1;

			questionCountLabelObject.GetComponent<UILabel>().text = userCorrectCount.ToString();

			// Red below three correct, green from three on, the same threshold
			// StartCalculateResult uses.
			if (userCorrectCount < 3)
			{
				questionCountLabelObject.GetComponent<UILabel>().color = Color.red;
			}
			else if (userCorrectCount >= 3)
			{
				questionCountLabelObject.GetComponent<UILabel>().color = Color.green;
			}

		}
		else
		{
			Debug.Log("show wrong feedback");
			yield return new WaitForSeconds(0.5f);
			NFeedbackObject.SetActive(true);
			NFeedbackObject.GetComponent<Animator>().enabled = true;
			musicManagerScriptObject.PlayNFeedbackAudio();

			//move small stone out
			TweenPosition.Begin(smallStonePieces[0], 3, new Vector3(smallStonePieces[0].transform.localPosition.x + 30, smallStonePieces[0].transform.localPosition.y + 30, 0));
			TweenPosition.Begin(smallStonePieces[1], 3, new Vector3(smallStonePieces[1].transform.localPosition.x - 30, smallStonePieces[1].transform.localPosition.y + 30, 0));
			TweenPosition.Begin(smallStonePieces[2], 3, new Vector3(smallStonePieces[2].transform.localPosition.x + 30, smallStonePieces[2].transform.localPosition.y - 30, 0));

			yield return new WaitForSeconds(2.0f);
			NFeedbackObject.SetActive(false);
			NFeedbackObject.GetComponent<Animator>().enabled = false;

			userAnswer.correct = 0;
		}

		yield return new WaitForSeconds(0.2f);
		// The label still holds the submitted equation, since nothing resets it between the
		// release and this point.
		userAnswer.question_id = sQuestions.data.questions[currentQuestionID].id;
		userAnswer.answer = userEquationLabelObject.GetComponent<UILabel>().text;
		userAnswerArray.Add(userAnswer);

		// Advanced before the check below, so the question just answered is never shown again.
		currentQuestionID++;

		if (currentQuestionID < sQuestions.data.questions.Count)
		{
			StartCoroutine(StartQuestionTransitionAnimation());
		}
		else if (currentQuestionID >= sQuestions.data.questions.Count)
		{
			StartCoroutine(StartCalculateResult());
		}

	}


	#region NEW JSON
	/// <summary>
	/// Shape of the GET reply, filled by Newtonsoft; the code reads data.status.difficulty,
	/// data.planet.id, data.planet_top_score, data.coin_rewards and data.questions.
	/// </summary>
	public class JsonResponseP119
	{
		public JsonResponseP119() { }
		public string status { get; set; }
		public ResponseDataP119 data { get; set; }
	}

	public class ResponseDataP119
	{
		public ResponseDataP119() { }
		public ResponsePlanetP119 planet { get; set; }
		public ResponseStatusP119 status { get; set; }
		public ResponseCoinReward coin_rewards { get; set; }
		public List<ResponsePlanetTopScoreP119> planet_top_score { get; set; }
		public List<ResponseQuestionsP119> questions { get; set; }
	}

	public class ResponsePlanetP119
	{
		public ResponsePlanetP119() { }
		public int id { get; set; }
		public string name { get; set; }
		public string description { get; set; }
		public int question_count { get; set; }
		public ResponseBadgesP119 badges { get; set; }

	}

	public class ResponseBadgesP119
	{
		public ResponseBadgesP119() { }
		public string speed { get; set; }
		public string accuracy { get; set; }
		public string score_mul_base { get; set; }
		public string score_mul_accuracy { get; set; }
		public string score_mul_speed { get; set; }
	}

	public class ResponseStatusP119
	{
		public ResponseStatusP119() { }
		public int star { get; set; }
		public int difficulty { get; set; }
		public int top_score { get; set; }
	}

	/// <summary>
	/// Only score is read from these entries, from the first one only.
	/// </summary>
	public class ResponsePlanetTopScoreP119
	{
		public ResponsePlanetTopScoreP119() { }
		public string nickname1 { get; set; }
		public string nickname2 { get; set; }
		public string avatar { get; set; }
		public int score { get; set; }
	}

	/// <summary>
	/// One question: param_1 to param_7 are the symbols in path order, with param_6 and param_7
	/// empty for shorter boards, and hexagon_path is the code passed to ReturnHexagonArrangement.
	/// </summary>
	public class ResponseQuestionsP119
	{
		public ResponseQuestionsP119() { }
		public int id { get; set; }
		public string param_1 { get; set; }
		public string param_2 { get; set; }
		public string param_3 { get; set; }
		public string param_4 { get; set; }
		public string param_5 { get; set; }
		public string param_6 { get; set; }
		public string param_7 { get; set; }
		public string hexagon_path { get; set; }
		public int difficulty { get; set; }
		public List<QuestionSubjectP119> subject { get; set; }
	}

	public class QuestionSubjectP119
	{
		public QuestionSubjectP119() { }
		public string subject_code { get; set; }
		public string name { get; set; }
		public string description { get; set; }
	}













	/// <summary>
	/// Body of the result POST built in StartCalculateResult; score, status and difficulty are sent
	/// as strings.
	/// </summary>
	public class JsonResultP119
	{
		public JsonResultP119() { }
		public string score { get; set; }
		public string status { get; set; }
		public string difficulty { get; set; }
		public JSONP119Badges badges { get; set; }
		public List<AnswerP119> answers { get; set; }
	}

	public class JSONP119Badges
	{
		public JSONP119Badges() { }
		public string speed { get; set; }
		public string accuracy { get; set; }
		public string score_mul_base { get; set; }
		public string score_mul_accuracy { get; set; }
		public string score_mul_speed { get; set; }
	}

	/// <summary>
	/// One recorded answer: the question id, the equation text as formed, and correct as 1 or 0.
	/// </summary>
	public class AnswerP119
	{
		public AnswerP119() { }
		public int question_id { get; set; }
		public string answer { get; set; }
		public int correct { get; set; }
	}
	#endregion

}
