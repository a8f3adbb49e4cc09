/*
 * Runs a coordinate-grid puzzle in which the player moves three or four aiming markers across a
 * grid by swiping, placing each suspect from relative moves such as "X+1, Y+1", then submits and
 * watches a police animation reveal which markers were right. Questions come either from JSON
 * deserialized into the nested response classes or from five built-in tutorial questions.
 * SetUpQuestionDetail turns the chosen question's strings into label text and integer answer
 * pairs, which OnAnswerSubmitted later compares with each marker's current coordinate. OnStart
 * must run first, because it builds the grid objects that ReturnGridObjectPosition searches and
 * every later placement depends on them. Each question passes through ResetObjectsBeforeQuestion,
 * a set-up step, an intro coroutine, player swipes gated by isAbleSwiping, and a submit coroutine
 * that records the answer and moves on, or in the tutorial loops back on a wrong answer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills in the base game manager's hooks, and reaches the base class's status, question index,
/// scoring and sound helpers through calls it inherits.
/// </summary>
public class P57_GameManager_274 : GameManager_ZapZapMath {

	/// <summary>
	/// Holds the last deserialized server response and stays null until DeserializeObjectFromJson
	/// runs, so GetCurrentQuestion must not read it with useDummyData false before then.
	/// </summary>
	private JsonResponse_P274 questionData;

	/// <summary>
	/// Parses the raw JSON into the game-specific response type, so the question list carries the
	/// start point, move and answer strings declared in the nested classes below.
	/// </summary>
	protected override void DeserializeObjectFromJson (string jsonString) {
		questionData = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponse_P274> (jsonString);
	}

	/// <summary>
	/// Hands the base class the data section of the parsed response, typed as the shared base
	/// response data.
	/// </summary>
	protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData () {
		return questionData.data;
	}

	/// <summary>
	/// Filled by GenerateDummyQuestions with the five tutorial questions; each call replaces it
	/// with a new list.
	/// </summary>
	private List<ResponseQuestion_P274> dummyQuestionList = new List<ResponseQuestion_P274>();
	private int tutorialIndex;

	/// <summary>
	/// Picks the question at the base class's current index from whichever source useDummyData
	/// selects. SetUpDummyQuestion and SetUpRealQuestion set that flag just before calling here,
	/// and the index must lie within the chosen list, which for the dummy list means 0 to 4.
	/// </summary>
	protected ResponseQuestion_P274 GetCurrentQuestion () {
		if (useDummyData) {
			return dummyQuestionList [GetCurrentQuestionIndex ()];
		} else {
			return questionData.data.questions [GetCurrentQuestionIndex ()];
		}
	}

	/// <summary>
	/// Captures starting positions, builds the grid and caches components. The order matters:
	/// leftBottomPosition is computed before SetUpGridObjects uses it, and the grid list must exist
	/// before SetUpGridIndicatorObjects or any later ReturnGridObjectPosition call can find cells.
	/// </summary>
	protected override void OnStart () {
		GetSoundManager ().PlayBackgroundMusic (backgroundMusicClip);

		isInteractiveTutorial = false;
		isCorrect = false;
		ResetCurrentQuestionIndex ();
		currentQuestionId = GetCurrentQuestionIndex ();

		// Resting positions of the doors, question panel and airship, used later as tween targets
		// to put them back after they have been moved aside or off screen.
		initialLeftDoorPosition = leftDoorSpriteObject.transform.localPosition;
		initialRightDoorPosition = rightDoorSpriteObject.transform.localPosition;
		initialQuestionPanelPosition = questionPanel.transform.localPosition;
		initialAirshipPosition = airshipSpriteObject.transform.localPosition;

		gridCenterPosition = gridCenterPoint.transform.localPosition;
		// Offsets the grid's lower-left origin by half the grid's width and height from the centre
		// point. For example, with centre x 0, seven columns and gridSize 100, xPos is -350, and
		// SetUpGridObjects then puts column 1 at -250 and column 7 at 350.
		float xPos = gridCenterPosition.x - totalGridX * gridSize / 2;
		float yPos = gridCenterPosition.y - totalGridY * gridSize / 2;
		leftBottomPosition = new Vector3 (xPos, yPos, 0);

		localizedFromString = GameSetting.GetLocalizedString ("from");
		Debug.Log ("localizedFrom: " + localizedFromString);

		SetUpGridObjects ();
		SetUpGridIndicatorObjects ();
		// Caches colour, result sprite and suspect script by index, so marker i, result marker i,
		// answer object i and suspect i all describe the same suspect; the loop runs over the four
		// entries of aimingObjectArray.
		for (int i = 0; i < aimingObjectArray.Length; i++) {
			aimColorArray [i] = aimingObjectArray [i].GetComponent<UI2DSprite> ().color;
			resultAimUI2DSpriteClass [i] = resultAimObjectArray [i].GetComponent<UI2DSprite> ();
			suspectScriptArray [i] = suspectObjectArray [i].GetComponent<P57_CharacterScript> ();
		}
		for (int i = 0; i < policemanObjectArray.Length; i++) {
			policeScriptArray [i] = policemanObjectArray [i].GetComponent<P57_CharacterScript> ();
		}

		storyLabelClass.text = GameSetting.GetLocalizedString (storyTextArray);
		continueGameLabelClass.text = GameSetting.GetLocalizedString (tutorialCorrectFeedbackString);
		// The scene starts with the black cover at full scale, and the intro coroutines later
		// shrink it to zero to reveal the scene.
		blackCoverSpriteObject.transform.localScale = new Vector3 (1f, 1f, 1f);
		blackCoverSpriteObject.SetActive (true);

		// Hides all tutorial panels and shrinks the submit button, so nothing can be pressed until
		// a question is set up.
		OffAllInteractiveTutorialObjects ();
		OnOffButtons (false);
		GenerateDummyQuestions ();
		Debug.Log ("on start() now");
	}

	protected override void SetUpGame () {
		
	}

	protected override void OnJsonDataDeserialized () {

	}

	/// <summary>
	/// Real play begins here, and InitializeQuestion reads the base game status to take the
	/// real-question path.
	/// </summary>
	protected override void OnGameStarted () {
		InitializeQuestion ();
	}

	protected override void OnGameEnded () {

	}

	private ResponseQuestion_P274 currentQuestionClass = new ResponseQuestion_P274();
	public List<GameObject> tutorialStepObjectList = new List<GameObject>();

	/// <summary>
	/// Resets the board, then picks dummy or real data by the current game status and starts the
	/// matching intro coroutine. Any status other than TUTORIAL or GAME_STARTED gets only the
	/// reset.
	/// </summary>
	protected override void InitializeQuestion () {
		Debug.Log ("initialize question for state" + GetCurrentGameStatus().ToString());
		ResetObjectsBeforeQuestion ();
		if (GetCurrentGameStatus () == GameStatus.TUTORIAL) {
			SetUpDummyQuestion ();
			StartCoroutine (RunAnimationOfInitializingTutorialQuestion ());
		} else if (GetCurrentGameStatus () == GameStatus.GAME_STARTED) {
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
	/// Locks input and compares each marker's current grid coordinate with its parsed answer pair.
	/// It then shows a result marker over each aim in play and hands off to the submit coroutine
	/// for the current status. The per-marker flags are only ever set to true here, so a new
	/// attempt depends on ResetObjectsBeforeQuestion or ResetQuestionForTutorial clearing them
	/// first.
	/// </summary>
	protected override void OnAnswerSubmitted () {
		OnOffButtons (false);
		isAbleSwiping = false;
		isCorrect = false;
		CoordinateGetSetScript aim1_GetSet_Class = aimingObjectArray [0].GetComponent<CoordinateGetSetScript> ();
		CoordinateGetSetScript aim2_GetSet_Class = aimingObjectArray [1].GetComponent<CoordinateGetSetScript> ();
		CoordinateGetSetScript aim3_GetSet_Class = aimingObjectArray [2].GetComponent<CoordinateGetSetScript> ();
		CoordinateGetSetScript aim4_GetSet_Class = aimingObjectArray [3].GetComponent<CoordinateGetSetScript> ();
		string aim1_Coordinate = aim1_GetSet_Class.ReturnCurrentCoordinate ();
		string aim2_Coordinate = aim2_GetSet_Class.ReturnCurrentCoordinate ();
		string aim3_Coordinate = aim3_GetSet_Class.ReturnCurrentCoordinate ();
		// The fourth coordinate stays empty for three-suspect questions, so the recorded answer
		// string ends with an empty fourth slot.
		string aim4_Coordinate = string.Empty;
		if (totalAnswerAmount == 4) {
			aim4_Coordinate = aim4_GetSet_Class.ReturnCurrentCoordinate ();
		}
		userAnswerString = "First: " + aim1_Coordinate + ", second: " + aim2_Coordinate + ", third: " + aim3_Coordinate + ", forth: " + aim4_Coordinate;
		Debug.Log ("check user answer: " + userAnswerString);

		// Each answer array holds x at index 0 and y at index 1, as parsed in SetUpQuestionDetail,
		// and a marker counts as right only when both match. Example: answer "2, 2" becomes {2, 2}
		// and matches a marker at currentX 2, currentY 2.
		if (answer1IntArray [0] == aim1_GetSet_Class.currentX && answer1IntArray [1] == aim1_GetSet_Class.currentY) {
			isAimCorrectArray [0] = true;
		}
		if (answer2IntArray [0] == aim2_GetSet_Class.currentX && answer2IntArray [1] == aim2_GetSet_Class.currentY) {
			isAimCorrectArray [1] = true;
		}
		if (answer3IntArray [0] == aim3_GetSet_Class.currentX && answer3IntArray [1] == aim3_GetSet_Class.currentY) {
			isAimCorrectArray [2] = true;
		}
		// A three-suspect question is correct only when all three markers match. In the
		// four-suspect case below, isCorrect is set only when the fourth marker matches as well.
		if (totalAnswerAmount == 3 && isAimCorrectArray [0] && isAimCorrectArray [1] && isAimCorrectArray [2]) {
			isCorrect = true;
		}
		if (totalAnswerAmount == 4) {
			if(answer4IntArray [0] == aim4_GetSet_Class.currentX && answer4IntArray [1] == aim4_GetSet_Class.currentY) {
				isAimCorrectArray [3] = true;
				if(isAimCorrectArray [0] && isAimCorrectArray [1] && isAimCorrectArray [2] && isAimCorrectArray [3]) {
					isCorrect = true;
				}
			}
		}

		// Result markers are placed exactly where each aim sits, and only for the suspects in
		// play.
		for (int i = 0; i < totalAnswerAmount; i++) {
			resultAimObjectArray [i].transform.localPosition = aimingObjectArray [i].transform.localPosition;
			SetUpResultAimSprite (resultAimUI2DSpriteClass [i], isAimCorrectArray [i]);
			resultAimObjectArray [i].SetActive (true);
		}

		if (GetCurrentGameStatus () == GameStatus.GAME_STARTED) {
			RunSubmittingAnswer ();
		} else if (GetCurrentGameStatus () == GameStatus.TUTORIAL) {
			RunSubmittingAnswerForTutorial ();
		}
	}

	protected override void RunSubmittingAnswer () {
		StartCoroutine (RunAnimationOfSubmittingAnswer ());
	}

	protected override void RunSubmittingAnswerForTutorial () {
		StartCoroutine (RunAnimationOfSubmittingAnswerDuringTutorial ());
	}

	/// <summary>
	/// Moving on re-runs the full reset and intro for whatever question index the base class now
	/// reports.
	/// </summary>
	protected override void RunNextQuestionAnimation () {
		Debug.Log ("run next question animation");
		InitializeQuestion ();
	}

	/// <summary>
	/// Builds the tutorial question set. All five use the same three moves and answers. The first
	/// four have answer_4 "0", which SetUpQuestionDetail treats as a three-suspect question, and
	/// the fifth adds a fourth suspect at (4, 4) with a free-text prompt. The five field objects
	/// are overwritten in place, so the new list refers to those same instances.
	/// </summary>
	protected override void GenerateDummyQuestions () {
		dummyQuestionList = new List<ResponseQuestion_P274>();

		dummyQuestion1.id = "1";
		dummyQuestion1.start_point = "0";
		dummyQuestion1.question_1 = "X+1, Y+1";
		dummyQuestion1.question_2 = "X+1, Y+1";
		dummyQuestion1.question_3 = "X+1, Y+1";
		dummyQuestion1.question_4 = "0";
		dummyQuestion1.answer_1 = "1, 1";
		dummyQuestion1.answer_2 = "2, 2";
		dummyQuestion1.answer_3 = "3, 3";
		dummyQuestion1.answer_4 = "0";
		dummyQuestion1.difficulty = "1";

		dummyQuestion2.id = "2";
		dummyQuestion2.start_point = "0";
		dummyQuestion2.question_1 = "X+1, Y+1";
		dummyQuestion2.question_2 = "X+1, Y+1";
		dummyQuestion2.question_3 = "X+1, Y+1";
		dummyQuestion2.question_4 = "0";
		dummyQuestion2.answer_1 = "1, 1";
		dummyQuestion2.answer_2 = "2, 2";
		dummyQuestion2.answer_3 = "3, 3";
		dummyQuestion2.answer_4 = "0";
		dummyQuestion2.difficulty = "1";

		dummyQuestion3.id = "3";
		dummyQuestion3.start_point = "0";
		dummyQuestion3.question_1 = "X+1, Y+1";
		dummyQuestion3.question_2 = "X+1, Y+1";
		dummyQuestion3.question_3 = "X+1, Y+1";
		dummyQuestion3.question_4 = "0";
		dummyQuestion3.answer_1 = "1, 1";
		dummyQuestion3.answer_2 = "2, 2";
		dummyQuestion3.answer_3 = "3, 3";
		dummyQuestion3.answer_4 = "0";
		dummyQuestion3.difficulty = "1";

		dummyQuestion4.id = "4";
		dummyQuestion4.start_point = "0";
		dummyQuestion4.question_1 = "X+1, Y+1";
		dummyQuestion4.question_2 = "X+1, Y+1";
		dummyQuestion4.question_3 = "X+1, Y+1";
		dummyQuestion4.question_4 = "0";
		dummyQuestion4.answer_1 = "1, 1";
		dummyQuestion4.answer_2 = "2, 2";
		dummyQuestion4.answer_3 = "3, 3";
		dummyQuestion4.answer_4 = "0";
		dummyQuestion4.difficulty = "1";

		dummyQuestion5.id = "5";
		dummyQuestion5.start_point = "0";
		dummyQuestion5.question_1 = "X+1, Y+1";
		dummyQuestion5.question_2 = "X+1, Y+1";
		dummyQuestion5.question_3 = "X+1, Y+1";
		dummyQuestion5.question_4 = "Predict 4th suspect";
		dummyQuestion5.answer_1 = "1, 1";
		dummyQuestion5.answer_2 = "2, 2";
		dummyQuestion5.answer_3 = "3, 3";
		dummyQuestion5.answer_4 = "4, 4";
		dummyQuestion5.difficulty = "1";

		dummyQuestionList.Add (dummyQuestion1);
		dummyQuestionList.Add (dummyQuestion2);
		dummyQuestionList.Add (dummyQuestion3);
		dummyQuestionList.Add (dummyQuestion4);
		dummyQuestionList.Add (dummyQuestion5);
	}

	// data for creating question
	public int totalAnswerAmount;
	/// <summary>
	/// Index of the marker that swipes move and that the detail panel describes. Only
	/// SetUpScreenDetail sets it, and it stays in the range 0 to totalAnswerAmount - 1.
	/// </summary>
	public int currentAimingIndex;
	/// <summary>
	/// Spacing in local units between neighbouring grid cells, as opposed to gridSpriteSize, which
	/// is the width and height given to each cell sprite.
	/// </summary>
	public int gridSize;
	public int gridSpriteSize;
	/// <summary>
	/// Grid dimensions; coordinates run from 1 to these values on each axis and bound the swipes.
	/// </summary>
	public int totalGridX;
	public int totalGridY;
	public int questionStartingPoint;
	/// <summary>
	/// After parsing, each question array holds the x move at index 0 and the y move at index 1,
	/// and each answer array holds x then y. ResetObjectsBeforeQuestion reallocates all of them
	/// with length 2.
	/// </summary>
	public string[] question1StringArray;
	public string[] question2StringArray;
	public string[] question3StringArray;
	public string[] question4StringArray;
	public int[] answer1IntArray;
	public int[] answer2IntArray;
	public int[] answer3IntArray;
	public int[] answer4IntArray;
	/// <summary>
	/// Every grid cell created in OnStart, each tagged with its 1-based coordinate;
	/// ReturnGridObjectPosition searches this list.
	/// </summary>
	public List<GameObject> gridObjectList = new List<GameObject>();

	// data for swiping
	public bool isAbleSwiping;
	/// <summary>
	/// Set on press and cleared on release or cancel, so only a release whose press was seen while
	/// swiping was enabled can count as a swipe.
	/// </summary>
	public bool isTouchingScreen;
	/// <summary>
	/// A press counts as a swipe only if it is released within 0.5 seconds and more than 50 screen
	/// pixels from where it started.
	/// </summary>
	private float maxSwipeTime = 0.5f;
	private float minSwipeDist = 50f;
	private Vector2 initialTouchPosition;
	private Vector3 currentTouchPosition;
	private float touchStartTime = 0.0f;

	// data for checking user answer
	public string userAnswerString;

	// data for referencing objects
	public GameObject blackCoverSpriteObject;
	public GameObject airshipSpriteObject;
	public GameObject leftDoorSpriteObject;
	public GameObject rightDoorSpriteObject;
	public GameObject[] suspectObjectArray = new GameObject[4];
	public GameObject[] policemanObjectArray = new GameObject[2];
	/// <summary>
	/// Colours read from the aim sprites in OnStart, used to tint the detail panel to match the
	/// selected marker.
	/// </summary>
	private Color[] aimColorArray = new Color[4];
	/// <summary>
	/// Result of the last check for each suspect, indexed like aimingObjectArray.
	/// </summary>
	private bool[] isAimCorrectArray = new bool[4];
	private UI2DSprite[] resultAimUI2DSpriteClass = new UI2DSprite[4];
	private P57_CharacterScript[] suspectScriptArray = new P57_CharacterScript[5];
	private P57_CharacterScript[] policeScriptArray = new P57_CharacterScript[2];
	private Vector3 gridCenterPosition;
	private Vector3 initialAimingPosition;
	/// <summary>
	/// Lower-left corner derived from the grid centre; cell (1, 1) sits one gridSize right of it
	/// and one gridSize up.
	/// </summary>
	private Vector3 leftBottomPosition;
	private Vector3 initialQuestionPanelPosition;
	private Vector3 initialLeftDoorPosition;
	private Vector3 initialRightDoorPosition;
	private Vector3 initialOperatorPosition;
	private Vector3 initialAirshipPosition;
	public List<GameObject> userAnswerObjectArray = new List<GameObject>();
	public GameObject[] aimingObjectArray = new GameObject[4];
	public UILabel[] aimLabelClassArray = new UILabel[4];
	public GameObject[] resultAimObjectArray = new GameObject[4];
	/// <summary>
	/// Seven x indicators and six y indicators. SetUpGridIndicatorObjects indexes them up to
	/// totalGridX and totalGridY, so those counts must not exceed these lengths.
	/// </summary>
	public GameObject[] xLineIndicatorObjectArray = new GameObject[7];
	public UILabel[] xLineLabelArray = new UILabel[7];
	public GameObject[] yLineIndicatorObjectArray = new GameObject[6];
	public UILabel[] yLineLabelArray = new UILabel[6];
	/// <summary>
	/// Markers at the true answer cells, kept hidden and revealed in the submit animation for any
	/// suspect the player missed.
	/// </summary>
	public GameObject[] answerObjectArray = new GameObject[4];

	// data for showing questions
	public List<int> leftAnswerList = new List<int> ();
	public List<int> rightAnswerList = new List<int> ();

	// data for screen detail
	private string localizedFromString;

	// data for story detail
	private string storyTextArray = "The thieves are hiding in this building. Please help us find and capture the thieves!";

	// data for interactive tutorial
	public UILabel storyLabelClass;
	public UILabel continueGameLabelClass;
	public GameObject tutorialMainParent;
	public GameObject tapAnywhereContainer;
	public UILabel tutorial1Label;
	public UILabel tutorial2Label;
	public GameObject progressBarPanel;

	/// <summary>
	/// English keys passed to GameSetting.GetLocalizedString when shown. The wrong-answer feedback
	/// temporarily replaces the label of tutorial step two.
	/// </summary>
	private string tutorialText1 = "Read the question and identify the coordinates by swiping, don't forget other suspects.";
	private string tutorialText2 = "After identified all coordinates, click submit.";
	private string tutorialWrongFeedbackString = "That's not right. Try again.";
	private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

	public bool isInteractiveTutorial;
	public bool isCorrect;
	public int currentQuestionId;
	public GameObject submitButtonObject;
	public GameObject lineIndicatorsParent;
	public GameObject gridCenterPoint;
	public GameObject gridPrefab;
	public GameObject gridParent;
	public GameObject questionPanel;
	public GameObject screenDetailParent;
	public UI2DSprite suspectAimIcon2DSpriteClass;
	public UILabel suspectNuberUILabelClass;
	public UILabel suspectLabelUILabelClass;
	public UILabel xQuestionUILabelClass;
	public UILabel yQuestionUILabelClass;
	public UILabel xFromTargetUILabelClass;
	public UILabel yFromTargetUILabelClass;
	public GameObject currentCoordinateLabelObject;
	public Sprite correctAimSprite;
	public Sprite wrongAimSprite;
	public AudioClip targetingAudio;
	public AudioClip swipingAudio;
	public AudioClip alarmAudio;
	public AudioClip airshipInAudio;
	public AudioClip airshipOutAudio;
	public AudioClip laughAudio;
	public AudioSource sfxAudioSource;

	/// <summary>
	/// Backing objects for the tutorial questions, filled in by GenerateDummyQuestions.
	/// </summary>
	private ResponseQuestion_P274 dummyQuestion1 = new ResponseQuestion_P274();
	private ResponseQuestion_P274 dummyQuestion2 = new ResponseQuestion_P274();
	private ResponseQuestion_P274 dummyQuestion3 = new ResponseQuestion_P274();
	private ResponseQuestion_P274 dummyQuestion4 = new ResponseQuestion_P274();
	private ResponseQuestion_P274 dummyQuestion5 = new ResponseQuestion_P274();

	/// <summary>
	/// Reads one swipe per press and release while isAbleSwiping is set. On Android and iPhone it
	/// reads the first touch; on Windows and macOS players and editors it reads the left mouse
	/// button; other platforms read no input. Input is ignored while swiping is off, so presses
	/// made during an aim or panel animation are dropped.
	/// </summary>
	private void Update() {
		if (isAbleSwiping) {
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
				if (Input.touchCount > 0) {
					Touch touch = Input.touches [0];
					switch (touch.phase) {
					case TouchPhase.Began:
						initialTouchPosition = touch.position;
						touchStartTime = Time.time;
						isTouchingScreen = true;
						break;
					case TouchPhase.Moved:
						break;
					case TouchPhase.Canceled:
						isTouchingScreen = false;
						break;
					case TouchPhase.Ended:
						Debug.Log ("end touch");
						// Example: a touch that starts at (100, 100) and ends at (180, 130) after
						// 0.3 seconds has travelled about 85 pixels, more than 50, in under 0.5
						// seconds, so it becomes a right swipe.
						float touchDuration = Time.time - touchStartTime;
						// get difference between initial position and current position
						float touchDistance = (touch.position - initialTouchPosition).magnitude;
						if (isTouchingScreen && touchDuration < maxSwipeTime && touchDistance > minSwipeDist) {
							Vector2 touchDirection = touch.position - initialTouchPosition;
							Vector2 directionType = Vector2.zero;
							CheckSwipeDirection (touchDirection, directionType);
						}
						isTouchingScreen = false;
						break;                       
					}
				}
			} else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor) {
				if (Input.GetMouseButtonDown (0)) {
					initialTouchPosition = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
					touchStartTime = Time.time;
					isTouchingScreen = true;
				}
				// Same timing and distance test as the touch path, using the mouse position at the
				// moment of release.
				if (Input.GetMouseButtonUp (0)) {
					float touchDuration = Time.time - touchStartTime;
					Vector2 currentPosition = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
					// get difference between initial position and current position
					float touchDistance = (currentPosition - initialTouchPosition).magnitude;
					if (isTouchingScreen && touchDuration < maxSwipeTime && touchDistance > minSwipeDist) {
						Vector2 touchDirection = currentPosition - initialTouchPosition;
						Vector2 directionType = Vector2.zero;
						CheckSwipeDirection (touchDirection, directionType);
					}
					isTouchingScreen = false;
				}
			}
		}
	}

	/// <summary>
	/// Shown by the final tutorial step. It clears the tutorial and hands over to the base class to
	/// start the real game.
	/// </summary>
	public void OnClickContinueGameButton () {
		OffAllInteractiveTutorialObjects ();
		isInteractiveTutorial = false;
		ProceedToPlayingGame ();
	}

	/// <summary>
	/// Advances only from tutorial step one to step two; once step one is hidden, further taps do
	/// nothing. It reveals the markers, shows the submit button and opens the first suspect's
	/// details, which also turns swiping on.
	/// </summary>
	public void OnClickTapAnywhereContainer () {
		if (tutorialStepObjectList [0].activeSelf) {
			tutorial2Label.text = GameSetting.GetLocalizedString (tutorialText2);
			tutorialStepObjectList [0].SetActive (false);
			tutorialStepObjectList [1].SetActive (true);
			tapAnywhereContainer.SetActive (false);
			StartCoroutine (StartChangeScreenDetailAnimation (0));
			for (int i = 0; i < totalAnswerAmount; i++) {
				aimingObjectArray [i].SetActive (true);
			}
			OnOffButtons (true);
		}
	}

	public void OnClickSubmitButton () {
		Debug.Log ("pressing submit button");
		OnAnswerSubmitted ();
	}

	/// <summary>
	/// Cycles the selected suspect backwards and wraps from the first to the last one in play: with
	/// three suspects, 0 goes to 2, and with four, 0 goes to 3.
	/// </summary>
	public void OnClickLeftSuspectButton () {
		Debug.Log ("click left: " + currentAimingIndex);
		switch (currentAimingIndex) {
		case 0:
			StartCoroutine (StartChangeScreenDetailAnimation (totalAnswerAmount - 1));
			break;
		case 1:
			StartCoroutine (StartChangeScreenDetailAnimation (0));
			break;
		case 2:
			StartCoroutine (StartChangeScreenDetailAnimation (1));
			break;
		case 3:
			StartCoroutine (StartChangeScreenDetailAnimation (2));
			break;
		default:
			Debug.Log ("error at on click left suspect button");
			break;
		}
	}

	/// <summary>
	/// Cycles forwards. From index 2 it wraps to 0 when only three suspects are in play and
	/// otherwise goes on to 3; from 3 it wraps to 0.
	/// </summary>
	public void OnClickRightSuspectButton () {
		Debug.Log ("click right: " + currentAimingIndex);
		switch (currentAimingIndex) {
		case 0:
			StartCoroutine (StartChangeScreenDetailAnimation (1));
			break;
		case 1:
			StartCoroutine (StartChangeScreenDetailAnimation (2));
			break;
		case 2:
			if (totalAnswerAmount == 3) {
				StartCoroutine (StartChangeScreenDetailAnimation (0));
			} else if (totalAnswerAmount == 4) {
				StartCoroutine (StartChangeScreenDetailAnimation (3));
			}
			break;
		case 3:
			StartCoroutine (StartChangeScreenDetailAnimation (0));
			break;
		default:
			Debug.Log ("error at on click right suspect button");
			break;
		}
	}

	/// <summary>
	/// Moves the selected marker one cell left unless it is already in column 1. The coordinate and
	/// label change at once, while the tween takes 0.1 seconds and swipes stay blocked for 0.2, so
	/// a second swipe cannot start from a half-moved marker.
	/// </summary>
	public void SwipingToLeft () {
		CoordinateGetSetScript aimingClass = aimingObjectArray [currentAimingIndex].GetComponent<CoordinateGetSetScript> ();
		if (aimingClass.currentX <= 1) {
			Debug.Log ("cannot swipe left already");
			return;
		}
		int currentGridX = aimingClass.currentX;
		int currentGridY = aimingClass.currentY;
		int targetGridX = currentGridX - 1;
		int targetGridY = currentGridY;
		Vector3 targetPosition = ReturnGridObjectPosition (targetGridX, targetGridY);
		StartCoroutine (StartSwipingAimAnimation (aimingObjectArray [currentAimingIndex], targetPosition));
		aimLabelClassArray [currentAimingIndex].text = "(" + targetGridX.ToString() + "," + targetGridY.ToString() + ")";
		aimingClass.SetCurrentCoordinate (targetGridX, targetGridY);
		sfxAudioSource.PlayOneShot (swipingAudio);
	}
	/// <summary>
	/// Mirrors SwipingToLeft in the other direction and stops at column totalGridX.
	/// </summary>
	public void SwipingToRight () {
		CoordinateGetSetScript aimingClass = aimingObjectArray [currentAimingIndex].GetComponent<CoordinateGetSetScript> ();
		if (aimingClass.currentX >= totalGridX) {
			Debug.Log ("cannot swipe right already");
			return;
		}
		int currentGridX = aimingClass.currentX;
		int currentGridY = aimingClass.currentY;
		int targetGridX = currentGridX + 1;
		int targetGridY = currentGridY;
		Vector3 targetPosition = ReturnGridObjectPosition (targetGridX, targetGridY);
		StartCoroutine (StartSwipingAimAnimation (aimingObjectArray [currentAimingIndex], targetPosition));
		aimLabelClassArray [currentAimingIndex].text = "(" + targetGridX.ToString() + "," + targetGridY.ToString() + ")";
		aimingClass.SetCurrentCoordinate (targetGridX, targetGridY);
		sfxAudioSource.PlayOneShot (swipingAudio);
	}
	/// <summary>
	/// Moves the marker up one row, capped at totalGridY; grid y grows upward, as laid out in
	/// SetUpGridObjects.
	/// </summary>
	public void SwipingToUp () {
		CoordinateGetSetScript aimingClass = aimingObjectArray [currentAimingIndex].GetComponent<CoordinateGetSetScript> ();
		if (aimingClass.currentY >= totalGridY) {
			Debug.Log ("cannot swipe up already");
			return;
		}
		int currentGridX = aimingClass.currentX;
		int currentGridY = aimingClass.currentY;
		int targetGridX = currentGridX;
		int targetGridY = currentGridY + 1;
		Vector3 targetPosition = ReturnGridObjectPosition (targetGridX, targetGridY);
		StartCoroutine (StartSwipingAimAnimation (aimingObjectArray [currentAimingIndex], targetPosition));
		aimLabelClassArray [currentAimingIndex].text = "(" + targetGridX.ToString() + "," + targetGridY.ToString() + ")";
		aimingClass.SetCurrentCoordinate (targetGridX, targetGridY);
		sfxAudioSource.PlayOneShot (swipingAudio);
	}
	/// <summary>
	/// Moves the marker down one row and stops at row 1.
	/// </summary>
	public void SwipingToDown () {
		CoordinateGetSetScript aimingClass = aimingObjectArray [currentAimingIndex].GetComponent<CoordinateGetSetScript> ();
		if (aimingClass.currentY <= 1) {
			Debug.Log ("cannot swipe down already");
			return;
		}
		int currentGridX = aimingClass.currentX;
		int currentGridY = aimingClass.currentY;
		int targetGridX = currentGridX;
		int targetGridY = currentGridY - 1;
		Vector3 targetPosition = ReturnGridObjectPosition (targetGridX, targetGridY);
		StartCoroutine (StartSwipingAimAnimation (aimingObjectArray [currentAimingIndex], targetPosition));
		aimLabelClassArray [currentAimingIndex].text = "(" + targetGridX.ToString() + "," + targetGridY.ToString() + ")";
		aimingClass.SetCurrentCoordinate (targetGridX, targetGridY);
		sfxAudioSource.PlayOneShot (swipingAudio);
	}

	public void OnClickResetButton () {
		Debug.Log ("pressing reset button");
		ResetQuestion ();
	}

	/// <summary>
	/// Chooses the dominant axis of the drag and acts on its sign; a tie between the axes goes to
	/// the vertical branch. Mathf.Sign returns 1 for zero, so the direction value is never zero and
	/// one of the four moves always runs.
	/// </summary>
	private void CheckSwipeDirection (Vector2 in_touchDirection, Vector2 in_directionType) {
		if (Mathf.Abs(in_touchDirection.x) > Mathf.Abs(in_touchDirection.y)) {
			in_directionType = Vector2.right * Mathf.Sign (in_touchDirection.x);
			if (in_directionType.x != 0) {
				if (in_directionType.x > 0) {
					SwipingToRight ();
				} else {
					SwipingToLeft ();

				}
			}
		} else {
			in_directionType = Vector2.up * Mathf.Sign(in_touchDirection.y);
			if (in_directionType.y != 0) {
				if(in_directionType.y > 0) {
					SwipingToUp ();
				} else {
					SwipingToDown ();
				}
			}
		}
	}

	/// <summary>
	/// Switches GetCurrentQuestion to the tutorial list before reading, so the tutorial never
	/// touches server data.
	/// </summary>
	private void SetUpDummyQuestion () {
		useDummyData = true;
		currentQuestionClass = GetCurrentQuestion ();
		Debug.Log ("set up dummy question with start point: " + currentQuestionClass.start_point
			+ ", " + currentQuestionClass.question_1
			+ ", " + currentQuestionClass.question_2
			+ ", " + currentQuestionClass.question_3
			+ ", " + currentQuestionClass.answer_4);
		Debug.Log ("set up option answer, answer1: " + currentQuestionClass.answer_1 + ", answer2: " + currentQuestionClass.answer_2 + ", answer3: " + currentQuestionClass.answer_3 + ", answer4: " + currentQuestionClass.answer_4);
		SetUpQuestionDetail ();
	}

	/// <summary>
	/// Switches to server data before reading the question, so questionData must already be
	/// deserialized.
	/// </summary>
	private void SetUpRealQuestion () {
		useDummyData = false;
		currentQuestionClass = GetCurrentQuestion ();
		Debug.Log ("set up question with start point: " + currentQuestionClass.start_point
			+ ", " + currentQuestionClass.question_1
			+ ", " + currentQuestionClass.question_2
			+ ", " + currentQuestionClass.question_3
			+ ", " + currentQuestionClass.answer_4);
		Debug.Log ("set up option answer, answer1: " + currentQuestionClass.answer_1 + ", answer2: " + currentQuestionClass.answer_2 + ", answer3: " + currentQuestionClass.answer_3 + ", answer4: " + currentQuestionClass.answer_4);
		SetUpQuestionDetail ();
	}

	/// <summary>
	/// Parses the current question into the arrays used for display and checking. Each move and
	/// answer string is split on commas and stripped of spaces, so "X+1, Y+1" becomes {"X+1",
	/// "Y+1"} and "2, 2" becomes {2, 2}. Each string must have exactly two parts, matching the
	/// arrays ResetObjectsBeforeQuestion allocates, and the answers must be text int.Parse accepts.
	/// The hidden answer markers are then placed on their grid cells.
	/// </summary>
	private void SetUpQuestionDetail () {
		// question detail
		questionStartingPoint = int.Parse (currentQuestionClass.start_point);
		// question
		string[] splitedQuestion1 = currentQuestionClass.question_1.Split (',');
		string[] splitedQuestion2 = currentQuestionClass.question_2.Split (',');
		string[] splitedQuestion3 = currentQuestionClass.question_3.Split (',');
		// answer
		string[] splitedAnswer1 = currentQuestionClass.answer_1.Split (',');
		string[] splitedAnswer2 = currentQuestionClass.answer_2.Split (',');
		string[] splitedAnswer3 = currentQuestionClass.answer_3.Split (',');
		Debug.Log ("count of splitedQuestion1: " + splitedQuestion1.Length + ", splitedQuestion2: " + splitedQuestion2.Length + ", splitedQuestion3: " + splitedQuestion3.Length);
		Debug.Log ("count of splitedAnswer1: " + splitedAnswer1.Length + ", splitedAnswer2: " + splitedAnswer2.Length + ", splitedAnswer3: " + splitedAnswer3.Length);
		// remove blank space
		RemoveBlankSpace (splitedQuestion1);
		RemoveBlankSpace (splitedQuestion2);
		RemoveBlankSpace (splitedQuestion3);
		RemoveBlankSpace (splitedAnswer1);
		RemoveBlankSpace (splitedAnswer2);
		RemoveBlankSpace (splitedAnswer3);

		// The loop length comes from the first answer, so all six split arrays must have that same
		// number of parts.
		for (int i = 0; i < splitedAnswer1.Length; i++) {
			Debug.Log ("splitedQuestion1: " + splitedQuestion1 [i] + ", splitedQuestion2: " + splitedQuestion2 [i] + ", splitedQuestion3: " + splitedQuestion3 [i]);
			Debug.Log ("splitedAnswer1: " + splitedAnswer1[i] + ", splitedAnswer2: " + splitedAnswer2[i] + ", splitedAnswer3: " + splitedAnswer3[i]);
			question1StringArray [i] = splitedQuestion1 [i];
			question2StringArray [i] = splitedQuestion2 [i];
			question3StringArray [i] = splitedQuestion3 [i];
			answer1IntArray [i] = int.Parse (splitedAnswer1 [i]);
			answer2IntArray [i] = int.Parse (splitedAnswer2 [i]);
			answer3IntArray [i] = int.Parse (splitedAnswer3 [i]);
		}
		answerObjectArray [0].transform.localPosition = ReturnGridObjectPosition (answer1IntArray [0], answer1IntArray [1]);
		answerObjectArray [1].transform.localPosition = ReturnGridObjectPosition (answer2IntArray [0], answer2IntArray [1]);
		answerObjectArray [2].transform.localPosition = ReturnGridObjectPosition (answer3IntArray [0], answer3IntArray [1]);

		// An answer_4 of "0" or null means three suspects and hides the fourth marker. Any other
		// value is parsed as a fourth pair, such as "4, 4" in the fifth tutorial question.
		if (currentQuestionClass.answer_4 == "0" || currentQuestionClass.answer_4 == null) {
			totalAnswerAmount = 3;
			aimingObjectArray [3].SetActive (false);
		} else {
			string[] splitedAnswer4 = currentQuestionClass.answer_4.Split (',');
			RemoveBlankSpace (splitedAnswer4);
			for (int i = 0; i < splitedAnswer4.Length; i++) {
				answer4IntArray [i] = int.Parse (splitedAnswer4 [i]);
			}
			totalAnswerAmount = 4;
			answerObjectArray [3].transform.localPosition = ReturnGridObjectPosition (answer4IntArray [0], answer4IntArray [1]);
		}
	}

	/// <summary>
	/// Fills the detail panel for suspect in_index and makes it the one that swipes move. The first
	/// suspect's moves are measured from the start point, the second's from the first suspect and
	/// the third's from the second, each tinted with the colour of the suspect it starts from. The
	/// fourth shows question_4 as plain text. All marker pulses are stopped and only the selected
	/// one is restarted, then its current coordinate is shown.
	/// </summary>
	private void SetUpScreenDetail (int in_index) {
		for (int i = 0; i < aimingObjectArray.Length; i++) {
			aimingObjectArray [i].GetComponent<TweenScale> ().enabled = false;
			aimingObjectArray [i].transform.localScale = new Vector3 (1f, 1f, 1f);
		}
		if (in_index == 0) {
			suspectNuberUILabelClass.text = "1st";
			xQuestionUILabelClass.text = question1StringArray [0] + " " + localizedFromString;
			yQuestionUILabelClass.text = question1StringArray [1] + " " + localizedFromString;
			xFromTargetUILabelClass.text = questionStartingPoint.ToString ();
			yFromTargetUILabelClass.text = questionStartingPoint.ToString ();
			xFromTargetUILabelClass.color = aimColorArray [0];
			yFromTargetUILabelClass.color = aimColorArray [0];
		} else if (in_index == 1) {
			suspectNuberUILabelClass.text = "2nd";
			xQuestionUILabelClass.text = question2StringArray [0] + " " + localizedFromString;
			yQuestionUILabelClass.text = question2StringArray [1] + " " + localizedFromString;
			xFromTargetUILabelClass.text = GameSetting.GetLocalizedString ("1st suspect's");
			yFromTargetUILabelClass.text = GameSetting.GetLocalizedString ("1st suspect's");
			xFromTargetUILabelClass.color = aimColorArray [0];
			yFromTargetUILabelClass.color = aimColorArray [0];
		} else if (in_index == 2) {
			suspectNuberUILabelClass.text = "3rd";
			xQuestionUILabelClass.text = question3StringArray [0] + " " + localizedFromString;
			yQuestionUILabelClass.text = question3StringArray [1] + " " + localizedFromString;
			xFromTargetUILabelClass.text = GameSetting.GetLocalizedString ("2nd suspect's");
			yFromTargetUILabelClass.text = GameSetting.GetLocalizedString ("2nd suspect's");
			xFromTargetUILabelClass.color = aimColorArray [1];
			yFromTargetUILabelClass.color = aimColorArray [1];
		} else if (in_index == 3) {
			suspectNuberUILabelClass.text = "4th";
			xQuestionUILabelClass.text = currentQuestionClass.question_4;
			yQuestionUILabelClass.text = string.Empty;
		} else {
			Debug.Log ("error in set up screen detail");
		}
		currentAimingIndex = in_index;
		// Callers must pass an index from 0 to 3, because it is used here to read the colour and
		// marker arrays even after the error branch above.
		suspectAimIcon2DSpriteClass.color = aimColorArray [in_index];
		suspectLabelUILabelClass.color = aimColorArray [in_index];
		aimingObjectArray [in_index].GetComponent<TweenScale> ().enabled = true;
		sfxAudioSource.PlayOneShot (targetingAudio);
		currentCoordinateLabelObject.GetComponent<UILabel> ().text = aimingObjectArray [currentAimingIndex].GetComponent<CoordinateGetSetScript> ().ReturnCurrentCoordinate ();
	}

	/// <summary>
	/// Strips spaces in place, so the caller's array holds the trimmed values afterwards; only the
	/// space character is removed.
	/// </summary>
	private void RemoveBlankSpace (string[] in_stringArray) {
		for (int i = 0; i < in_stringArray.Length; i++) {
			in_stringArray [i] = in_stringArray [i].Replace (" ", "");
		}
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
	/// A correct marker gets the correct sprite in white at 60 by 38; a wrong one gets the wrong
	/// sprite tinted red at 60 by 53.
	/// </summary>
	private void SetUpResultAimSprite (UI2DSprite in_spriteClass, bool in_isCorrect) {
		if (in_isCorrect) {
			in_spriteClass.sprite2D = correctAimSprite;
			in_spriteClass.color = Color.white;
			SetUpSpriteSize (in_spriteClass, 60, 38);
		} else {
			in_spriteClass.sprite2D = wrongAimSprite;
			in_spriteClass.color = Color.red;
			SetUpSpriteSize (in_spriteClass, 60, 53);
		}
	}

	/// <summary>
	/// Creates totalGridX by totalGridY cells, row by row, under gridParent and tags each with its
	/// 1-based coordinate. Example: loop indices x 0 and y 2 give coordinate (1, 3), placed one
	/// gridSize right of leftBottomPosition and three gridSize up.
	/// </summary>
	private void SetUpGridObjects () {
		Debug.Log ("set up grid objects");
		for (int y = 0; y < totalGridY; y++) {
			for (int x = 0; x < totalGridX; x++) {
				GameObject gridObject = Instantiate (gridPrefab);
				gridObject.transform.parent = gridParent.transform;
				gridObject.transform.localScale = new Vector3 (1f, 1f, 1f);
				float xPos = leftBottomPosition.x + (x + 1) * gridSize;
				float yPos = leftBottomPosition.y + (y + 1) * gridSize;
				gridObject.transform.localPosition = new Vector3 (xPos, yPos, 0);
				SetUpSpriteSize (gridObject.GetComponent<UI2DSprite> (), gridSpriteSize, gridSpriteSize);
				gridObject.GetComponent<CoordinateGetSetScript> ().SetCurrentCoordinate (x + 1, y + 1);
				gridObjectList.Add (gridObject);
			}
		}
	}

	/// <summary>
	/// Lines the axis indicators up with the column and row centres by reading cell positions, so
	/// it must run after SetUpGridObjects; the labels read 1 up to the grid size.
	/// </summary>
	private void SetUpGridIndicatorObjects () {
		for (int i = 0; i < totalGridX; i++) {
			Vector3 gridObjectPosition = ReturnGridObjectPosition (i + 1, 1);
			xLineIndicatorObjectArray [i].transform.localPosition = new Vector3 (gridObjectPosition.x, 0, 0);
			xLineLabelArray [i].text = (i + 1).ToString ();
		}
		for (int i = 0; i < totalGridY; i++) {
			Vector3 gridObjectPosition = ReturnGridObjectPosition (1, i + 1);
			yLineIndicatorObjectArray [i].transform.localPosition = new Vector3 (0, gridObjectPosition.y, 0);
			yLineLabelArray [i].text = (i + 1).ToString ();
		}
	}

	/// <summary>
	/// Finds the cell with the given coordinate by scanning the grid list, first by x and then by
	/// y. When no cell matches, such as (0, 1), or the list is still empty before OnStart, it logs
	/// and returns Vector3.zero instead of failing.
	/// </summary>
	private Vector3 ReturnGridObjectPosition (int in_x, int in_y) {
		Vector3 returnPosition = Vector3.zero;
		bool isFound = false;
		List<GameObject> found = gridObjectList.FindAll (x => x.GetComponent<CoordinateGetSetScript> ().currentX == in_x);
		foreach (GameObject gridObject in found) {
			if (gridObject.GetComponent<CoordinateGetSetScript> ().currentY == in_y) {
				returnPosition = gridObject.transform.localPosition;
				isFound = true;
				break;
			}
		}
		if (!isFound) {
			Debug.Log ("cannot find grid : " + in_x + ", " + in_y);
		} else {
			Debug.Log ("return grid object position with : " + in_x + ", " + in_y + ": " + returnPosition.ToString ());
		}
		return returnPosition;
	}

	// reset object position and set it to original position before question is displayed
	private void ResetObjectsBeforeQuestion () {
		// data
		userAnswerString = string.Empty;
		isAbleSwiping = false;
		question1StringArray = new string[2];
		question2StringArray = new string[2];
		question3StringArray = new string[2];
		question4StringArray = new string[2];
		answer1IntArray = new int[2];
		answer2IntArray = new int[2];
		answer3IntArray = new int[2];
		answer4IntArray = new int[2];
		// gameObject
		for (int i = 0; i < aimingObjectArray.Length; i++) {
			aimingObjectArray [i].transform.localPosition = ReturnGridObjectPosition (1, 1);
			aimingObjectArray [i].SetActive (false);
			aimingObjectArray [i].transform.localScale = new Vector3 (1f, 1f, 1f);
			aimingObjectArray [i].GetComponent<CoordinateGetSetScript> ().SetCurrentCoordinate (1, 1);
			aimLabelClassArray [i].text = "(1,1)";
			resultAimObjectArray [i].SetActive (false);
			isAimCorrectArray [i] = false;
			answerObjectArray [i].GetComponent<UIWidget> ().alpha = 0;
		}
		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive (true);
		lineIndicatorsParent.SetActive (false);
		screenDetailParent.GetComponent<UIWidget> ().alpha = 0;
		// Parks the airship and question panel off screen, so the intro and submit tweens slide
		// them in from there.
		airshipSpriteObject.transform.localPosition = new Vector3 (2000, 800, 0);
		questionPanel.transform.localPosition = new Vector3 (0, -1500, 0);
		// Uses the previous question's suspect count, which is still set here because
		// SetUpQuestionDetail runs after this reset.
		for (int i = 0; i < totalAnswerAmount; i++) {
			suspectScriptArray [i].ResetSuspectOutScreen ();
		}
		policeScriptArray [0].ResetPoliceOutScreen ();
		policeScriptArray [1].ResetPoliceOutScreen ();
	}

	private void ResetQuestion () {
	}

	/// <summary>
	/// Puts the markers back at (1, 1) for another tutorial attempt without replaying the intro.
	/// The markers stay visible, and reselecting the first suspect turns swiping and submit back
	/// on.
	/// </summary>
	private void ResetQuestionForTutorial () {
		userAnswerString = string.Empty;
		for (int i = 0; i < aimingObjectArray.Length; i++) {
			aimingObjectArray [i].transform.localPosition = ReturnGridObjectPosition (1, 1);
			aimingObjectArray [i].transform.localScale = new Vector3 (1f, 1f, 1f);
			aimingObjectArray [i].GetComponent<CoordinateGetSetScript> ().SetCurrentCoordinate (1, 1);
			aimLabelClassArray [i].text = "(1,1)";
			resultAimObjectArray [i].SetActive (false);
			isAimCorrectArray [i] = false;
		}
		StartCoroutine (StartChangeScreenDetailAnimation (0));
		OnOffButtons (true);
	}

	private void OffAllInteractiveTutorialObjects () {
		tutorialMainParent.SetActive (false);
		foreach (GameObject tutorial in tutorialStepObjectList) {
			tutorial.SetActive (false);
		}
	}

	// on/off submit button
	private void OnOffButtons (bool in_isOnSubmit) {
		// Shows or hides the submit button by tweening its scale to one or to zero over 0.1
		// seconds, without deactivating it.
		if (in_isOnSubmit) {
			TweenScale.Begin (submitButtonObject, 0.1f, new Vector3 (1f, 1f, 1f));
		} else {
			TweenScale.Begin (submitButtonObject, 0.1f, new Vector3 (0f, 0f, 0f));
		}
	}

	/// <summary>
	/// For looping sound the clip becomes the source's own clip; for a one-shot, loop is cleared
	/// and the clip plays over whatever the source is already playing.
	/// </summary>
	private void PlayFeedbackAudio (AudioSource in_audioSource, AudioClip in_clip, bool in_isLoop) {
		if (in_isLoop) {
			in_audioSource.clip = in_clip;
			in_audioSource.loop = in_isLoop;
			in_audioSource.Play ();
		} else {
			in_audioSource.loop = in_isLoop;
			in_audioSource.PlayOneShot (in_clip);
		}
	}

	// run animation when initializing question with tutorial
	private IEnumerator RunAnimationOfInitializingTutorialQuestion () {
		Debug.Log ("run animation of initializing tutorial question");
		// Hides the progress bar during the tutorial; the real intro turns it back on.
		progressBarPanel.SetActive (false);
		TweenScale.Begin (blackCoverSpriteObject, 0.3f, new Vector3 (0f, 0f, 0f));
		yield return new WaitForSeconds (0.5f);
		sfxAudioSource.PlayOneShot (alarmAudio);
		blackCoverSpriteObject.SetActive (false);
		for (int i = 0; i < totalAnswerAmount; i++) {
			// Suspects walk in half a second apart: at 0, 0.5 and 1.0 seconds, and with four
			// suspects also at 1.5.
			suspectScriptArray [i].PlaySuspectWalkIntoBuilding (i * 0.5f);
		}
		yield return new WaitForSeconds (0.3f);
		StartCoroutine (StartDoorOpenAnimation ());
		yield return new WaitForSeconds (3f);
		StartCoroutine (StartDoorCloseAnimation ());
		yield return new WaitForSeconds (1f);
		lineIndicatorsParent.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		TweenPosition.Begin (questionPanel, 0.3f, new Vector3 (0f, initialQuestionPanelPosition.y - 30f, 0f));
		yield return new WaitForSeconds (0.3f);
		TweenPosition.Begin (questionPanel, 0.1f, initialQuestionPanelPosition);
		// Unlike the real intro, this leaves the markers hidden and swiping off until the player
		// taps through step one.
		tutorialMainParent.SetActive (true);
		tutorialStepObjectList [0].SetActive (true);
		tutorial1Label.text = GameSetting.GetLocalizedString (tutorialText1);
		yield return new WaitForSeconds (0.3f);
		tapAnywhereContainer.SetActive (true);
	}

	// run animation when getting result from submit answer only in tutorial
	private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial () {
		Debug.Log ("run animation of submitting answer during tutorial");
		// On a correct answer it plays the full capture scene and then shows step three, whose
		// continue button starts the real game. On a wrong answer no scene plays: the feedback
		// text shows for one second, the board resets, and the instruction returns a second later.
		if (isCorrect) {
			lineIndicatorsParent.SetActive (false);
			for (int i = 0; i < totalAnswerAmount; i++) {
				aimingObjectArray [i].SetActive (false);
			}
			TweenPosition.Begin (questionPanel, 0.3f, new Vector3 (0f, -1500f, 0f)).method = UITweener.Method.BounceOut;
			yield return new WaitForSeconds (0.5f);
			sfxAudioSource.PlayOneShot (airshipInAudio);
			TweenPosition.Begin (airshipSpriteObject, 1f, new Vector3 (300f, initialAirshipPosition.y, 0f)).method = UITweener.Method.EaseOut;
			yield return new WaitForSeconds (1f);
			TweenPosition.Begin (airshipSpriteObject, 0.5f, initialAirshipPosition).method = UITweener.Method.EaseOut;
			yield return new WaitForSeconds (1f);
			StartCoroutine (StartDoorOpenAnimation ());
			policeScriptArray [0].PlayPoliceWalkIntoBuilding (0f);
			policeScriptArray [1].PlayPoliceWalkIntoBuilding (0.5f);
			yield return new WaitForSeconds (2f);
			policeScriptArray [0].PlayPoliceWalkOutBuilding ();
			yield return new WaitForSeconds (0.5f);
			for (int i = 0; i < totalAnswerAmount; i++) {
				suspectScriptArray [i].PlaySuspectWalkOutBuilding (isAimCorrectArray [i], i * 0.5f);
			}
			yield return new WaitForSeconds (2.5f);
			policeScriptArray [1].PlayPoliceWalkOutBuilding ();
			yield return new WaitForSeconds (2f);
			policeScriptArray [0].ResetPoliceOutScreen ();
			policeScriptArray [1].ResetPoliceOutScreen ();
			for (int i = 0; i < totalAnswerAmount; i++) {
				suspectScriptArray [i].ResetSuspectOutScreen ();
			}
			StartCoroutine (StartDoorCloseAnimation ());
			yield return new WaitForSeconds (0.5f);
			sfxAudioSource.PlayOneShot (airshipOutAudio);
			TweenPosition.Begin (airshipSpriteObject, 0.5f, new Vector3 (-300f, initialAirshipPosition.y, 0f)).method = UITweener.Method.EaseIn;
			yield return new WaitForSeconds (0.5f);
			TweenPosition.Begin (airshipSpriteObject, 1f, new Vector3 (-2000f, 800f, 0f)).method = UITweener.Method.EaseIn;
			yield return new WaitForSeconds (1f);
			GetSoundManager ().PlaySoundEffect (winningSoundClip, 1f);
			yield return new WaitForSeconds (0.1f);
			tutorialStepObjectList [1].SetActive (false);
			tutorialStepObjectList [2].SetActive (true);
		} else {
			GetSoundManager ().PlaySoundEffect (losingSoundClip, 1f);
			tutorial2Label.text = GameSetting.GetLocalizedString (tutorialWrongFeedbackString);
			yield return new WaitForSeconds (1f);
			ResetQuestionForTutorial ();
			yield return new WaitForSeconds (1f);
			tutorial2Label.text = GameSetting.GetLocalizedString (tutorialText2);
		}
	}

	// run animation when initializing question
	private IEnumerator RunAnimationOfInitializingQuestion () {
		Debug.Log ("run animation of initializing question");
		progressBarPanel.SetActive (true);
		TweenScale.Begin (blackCoverSpriteObject, 0.3f, new Vector3 (0f, 0f, 0f));
		yield return new WaitForSeconds (0.5f);
		sfxAudioSource.PlayOneShot (alarmAudio);
		blackCoverSpriteObject.SetActive (false);
		for (int i = 0; i < totalAnswerAmount; i++) {
			suspectScriptArray [i].PlaySuspectWalkIntoBuilding (i * 0.5f);
		}
		yield return new WaitForSeconds (0.3f);
		StartCoroutine (StartDoorOpenAnimation ());
		yield return new WaitForSeconds (3f);
		StartCoroutine (StartDoorCloseAnimation ());
		yield return new WaitForSeconds (1f);
		lineIndicatorsParent.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		TweenPosition.Begin (questionPanel, 0.3f, new Vector3 (0f, initialQuestionPanelPosition.y - 30f, 0f));
		yield return new WaitForSeconds (0.3f);
		TweenPosition.Begin (questionPanel, 0.1f, initialQuestionPanelPosition);
		// Opening the first suspect's details is the step that enables swiping and the submit
		// button for real play.
		StartCoroutine (StartChangeScreenDetailAnimation (0));
		for (int i = 0; i < totalAnswerAmount; i++) {
			aimingObjectArray [i].SetActive (true);
		}
		yield return new WaitForSeconds (0.5f);
	}

	private IEnumerator RunAnimationOfSubmittingAnswer () {
		Debug.Log ("run animation of submitting answer");

		// Record handed to the base class at the end, holding correct as "1" or "0", the question
		// id and the combined coordinate string.
		JsonAnswer userAnswer = new JsonAnswer ();
		lineIndicatorsParent.SetActive (false);
		for (int i = 0; i < totalAnswerAmount; i++) {
			aimingObjectArray [i].SetActive (false);
		}
		TweenPosition.Begin (questionPanel, 0.3f, new Vector3 (0f, -1500f, 0f)).method = UITweener.Method.BounceOut;
		yield return new WaitForSeconds (0.5f);
		sfxAudioSource.PlayOneShot (airshipInAudio);
		TweenPosition.Begin (airshipSpriteObject, 1f, new Vector3 (300f, initialAirshipPosition.y, 0f)).method = UITweener.Method.EaseOut;
		yield return new WaitForSeconds (1f);
		TweenPosition.Begin (airshipSpriteObject, 0.5f, initialAirshipPosition).method = UITweener.Method.EaseOut;
		yield return new WaitForSeconds (1f);
		StartCoroutine (StartDoorOpenAnimation ());
		policeScriptArray [0].PlayPoliceWalkIntoBuilding (0f);
		policeScriptArray [1].PlayPoliceWalkIntoBuilding (0.5f);
		yield return new WaitForSeconds (2f);
		policeScriptArray [0].PlayPoliceWalkOutBuilding ();
		yield return new WaitForSeconds (0.5f);
		for (int i = 0; i < totalAnswerAmount; i++) {
			suspectScriptArray [i].PlaySuspectWalkOutBuilding (isAimCorrectArray [i], i * 0.5f);
		}
		// On a wrong answer, the true positions of the missed suspects fade in and their result
		// markers are hidden, showing where those suspects really were.
		if (!isCorrect) {
			for (int i = 0; i < totalAnswerAmount; i++) {
				if (!isAimCorrectArray [i]) {
					TweenAlpha.Begin (answerObjectArray [i], 0.5f, 1f, 0f).method = UITweener.Method.BounceIn;
					resultAimObjectArray [i].SetActive (false);
				}
			}
			sfxAudioSource.PlayOneShot (laughAudio);
		}
		yield return new WaitForSeconds (2.5f);
		policeScriptArray [1].PlayPoliceWalkOutBuilding ();
		yield return new WaitForSeconds (2f);
		policeScriptArray [0].ResetPoliceOutScreen ();
		policeScriptArray [1].ResetPoliceOutScreen ();
		for (int i = 0; i < totalAnswerAmount; i++) {
			suspectScriptArray [i].ResetSuspectOutScreen ();
		}
		StartCoroutine (StartDoorCloseAnimation ());
		yield return new WaitForSeconds (0.5f);
		sfxAudioSource.PlayOneShot (airshipOutAudio);
		TweenPosition.Begin (airshipSpriteObject, 0.5f, new Vector3 (-300f, initialAirshipPosition.y, 0f)).method = UITweener.Method.EaseIn;
		yield return new WaitForSeconds (0.5f);
		TweenPosition.Begin (airshipSpriteObject, 1f, new Vector3 (-2000f, 800f, 0.0f)).method = UITweener.Method.EaseIn;
		// The airship's exit tween is not awaited; feedback starts at once for a correct answer
		// and two seconds later for a wrong one.
		if (isCorrect) {
			GetSoundManager ().PlaySoundEffect (winningSoundClip, 1f);
			ShowCorrect ();
			yield return new WaitForSeconds (1.5f);
			IncreaseUserCorrectCount();
			userAnswer.correct = "1";
			UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
		} else {
			yield return new WaitForSeconds (2f);
			GetSoundManager ().PlaySoundEffect (losingSoundClip, 1f);
			ShowWrong ();
			yield return new WaitForSeconds (2f);
			userAnswer.correct = "0";
			UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);
		}
		yield return new WaitForSeconds (1f);
		// The black cover grows back over the scene before the next question, whose intro shrinks
		// it again.
		blackCoverSpriteObject.SetActive (true);
		TweenScale.Begin (blackCoverSpriteObject, 0.5f, new Vector3 (1f, 1f, 1f));
		userAnswer.question_id = currentQuestionClass.id;
		userAnswer.answer = userAnswerString;
		AddUserAnswerIntoList (userAnswer);
		// The score is the correct count times 1000, so three correct answers show 3000.
		SetUserScore ((GetUserCorrectCount () * 1000).ToString());
		yield return new WaitForSeconds (1f);
		// In accuracy mode, the first wrong answer resets the correct count and ends the
		// game. Other game types continue to the next question.
		if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
			ResetUserCorrectCount ();
			EndGame ();
		} else {
			NextQuestion ();
		}
	}

	/// <summary>
	/// Fades the detail panel out, swaps its content halfway through and fades it back in, with
	/// swipes and submit disabled for the 0.2 seconds in between. When it finishes, both are
	/// enabled whatever their state was before.
	/// </summary>
	private IEnumerator StartChangeScreenDetailAnimation (int in_index) {
		isAbleSwiping = false;
		OnOffButtons (false);
		TweenAlpha.Begin (screenDetailParent, 0.1f, 0f, 0f);
		yield return new WaitForSeconds (0.1f);
		SetUpScreenDetail (in_index);
		yield return new WaitForSeconds (0.1f);
		TweenAlpha.Begin (screenDetailParent, 0.1f, 1f, 0f);
		isAbleSwiping = true;
		OnOffButtons (true);
	}

	/// <summary>
	/// Input stays blocked for 0.2 seconds, twice the 0.1-second tween, so the marker has arrived
	/// before the next swipe is read.
	/// </summary>
	private IEnumerator StartSwipingAimAnimation (GameObject in_aimObject, Vector3 in_targetPosition) {
		isAbleSwiping = false;
		OnOffButtons (false);
		TweenPosition.Begin (in_aimObject, 0.1f, in_targetPosition);
		yield return new WaitForSeconds (0.2f);	
		isAbleSwiping = true;
		OnOffButtons (true);
	}

	/// <summary>
	/// Slides each door 100 units outward from its resting position; the close animation returns
	/// both to the positions saved in OnStart.
	/// </summary>
	private IEnumerator StartDoorOpenAnimation () {
		TweenPosition.Begin (leftDoorSpriteObject, 0.5f, new Vector3 (initialLeftDoorPosition.x - 100, initialLeftDoorPosition.y, 0f));
		TweenPosition.Begin (rightDoorSpriteObject, 0.5f, new Vector3 (initialRightDoorPosition.x + 100, initialRightDoorPosition.y, 0f));
		yield return null;
	}

	private IEnumerator StartDoorCloseAnimation () {
		TweenPosition.Begin (leftDoorSpriteObject, 0.5f, initialLeftDoorPosition);
		TweenPosition.Begin (rightDoorSpriteObject, 0.5f, initialRightDoorPosition);
		yield return null;
	}

	IEnumerator RunAnimationOfShowingNextQuestion () {
		yield return null;
	}

	public void GoToNextTutorialStep () {
		Debug.Log ("go to next tutorial step");
	}

	/// <summary>
	/// Shape of the server response; its data section holds the question list that
	/// GetCurrentQuestion indexes.
	/// </summary>
	public class JsonResponse_P274 : GameManager_ZapZapMath.JsonResponse {
		public ResponseData_P274 data { get; set; }
	}

	public class ResponseData_P274 : GameManager_ZapZapMath.ResponseData {
		public List<ResponseQuestion_P274> questions { get; set; }
	}

	/// <summary>
	/// Every field is a string and is parsed later: start_point as one integer, question_1 to
	/// question_3 as comma-separated x and y moves, answer_1 to answer_3 as comma-separated x and y
	/// cells, question_4 as display text, and answer_4 as a fourth cell, or "0" for none.
	/// </summary>
	public class ResponseQuestion_P274 : GameManager_ZapZapMath.ResponseQuestion {
		public string start_point;
		public string question_1;
		public string question_2;
		public string question_3;
		public string question_4;
		public string answer_1;
		public string answer_2;
		public string answer_3;
		public string answer_4;
	}
}
