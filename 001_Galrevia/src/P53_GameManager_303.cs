/*
 * Runs a dot-grid geometry round in which the player drags lines between dots and arrow connectors
 * to draw the shape a question names: a line, ray, segment, angle, parallel or perpendicular. Each
 * question comes from deserialized JSON, or from a built-in dummy list during the tutorial, and it
 * picks a 3x3 or 4x4 grid and sets the labels and the answer panel. Pressing a trigger starts a
 * line sprite, and FixedUpdate stretches it toward the pointer. Each trigger the line reaches
 * records an unordered "start:end" string in lineStringList and registers both ends. Submitting
 * sorts the registered triggers into dots and arrows, counts the distinct straight runs, and hands
 * off to a per-shape checker that reads those shared lists and flags. A timed coroutine then plays
 * the result, records the answer and score, and moves on; the reset methods must run before each
 * question or retry because all of this state lives in fields.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class P53_GameManager_303 : GameManager_ZapZapMath
{
	/// <summary>
	/// Filled only by DeserializeObjectFromJson. GetQuestionResponseData and the non-dummy branch
	/// of GetCurrentQuestion read it without a null check, so JSON must be deserialized before
	/// either is used.
	/// </summary>
	private JsonResponse_P303 questionData = null;
	/// <summary>
	/// Built by GenerateDummyQuestions from OnStart. It is indexed by the current question index
	/// whenever useDummyData is set, which SetUpDummyQuestion does for the tutorial.
	/// </summary>
	private List<ResponseQuestion_P303> dummyQuestionList;

	/// <summary>
	/// The question being played. SetUpQuestionDetail, SetUpAnswerPanel, OnAnswerSubmitted and the
	/// recorded answer all read its fields, so it must be set before any of them run.
	/// </summary>
	private ResponseQuestion_P303 currentQuestionClass = new ResponseQuestion_P303();

	[Header("Character's Label Class")]
	public UILabel storyLabelClass;
	public UILabel continueGameLabelClass;

	[Header("Tutorial Containers")]
	public List<GameObject> tutorialStepObjectList = new List<GameObject>();
	public List<GameObject> highlightObjectList = new List<GameObject>();
	public GameObject tutorialMainParent;
	public GameObject tapAnywhereContainer;
	private int tutorialIndex = 0;

	[Header("Tutorial Labels")]
	public UILabel tutorial1Label;
	public UILabel tutorial2Label;

	[Header("Answer Checking Parameters")]
	public bool isInteractiveTutorial;
	/// <summary>
	/// Written by OnAnswerSubmitted and read by both submit coroutines. It stays false when fewer
	/// than two triggers were registered.
	/// </summary>
	public bool isCorrect;
	public int currentQuestionId;
	/// <summary>
	/// Holds "True" or "False" from bool.ToString, and this text is what the recorded answer sends.
	/// </summary>
	public string userAnswerString;
	/// <summary>
	/// Kept in step with userTriggerScriptList. An object and its script are added together, and
	/// only once each, so index i of one list matches index i of the other;
	/// CheckIsCorrectCombination walks the script list.
	/// </summary>
	public List<GameObject> userTriggeredObjectList = new List<GameObject>();
	public List<P53_TriggerScript_303> userTriggerScriptList = new List<P53_TriggerScript_303>();

	[Header("Game Status")]
	private bool isGaming;
	private bool isDrawingLine;
	/// <summary>
	/// True from a trigger press until release. While it is true, FixedUpdate drags the line and
	/// AddOrRemoveTrigger chains a new line from each trigger it reaches.
	/// </summary>
	public bool isTouchingScreen;

	[Header("Cursor Locationt")]
	private Vector2 initialTouchPoint;
	private Vector2 currentTouchPoint;
	/// <summary>
	/// Trigger the current line began at. DestroyCurrentLineObject asks it to recheck its lit
	/// sprite after the unfinished line is removed.
	/// </summary>
	private P53_TriggerScript_303 initialLineTriggerScript;

	[Header("Manipulation Buttons")]
	public GameObject resetButtonObject;
	public GameObject submitButtonObject;

	[Header("Question UI Container")]
	public UILabel questionLabelClass;
	public GameObject hintObjectParent;
	public UILabel hintLabelClass;
	public UILabel answerHintLabel;
	
	[Header("UI Cover From Animation")]
	public GameObject blackCoverSpriteObject;

	[Header("Dot Style Mapping")]
	public GameObject dotStyle3x3;
	public GameObject dotStyle4x4;

	[Header("Trigger Node Transform Container")]
	public GameObject dotStyle3x3NodeParent;
	public GameObject dotStyle3x3ArrowParent;
	public GameObject dotStyle4x4NodeParent;
	public GameObject dotStyle4x4ArrowParent;
	/// <summary>
	/// Copied from question_param_1. "3" or "4" selects the grid, and the checkers also int.Parse
	/// it into the row width used for neighbour arithmetic.
	/// </summary>
	public string dotStyleID;
	/// <summary>
	/// Set during each check. It is true when every registered trigger, arrows included, shares the
	/// first trigger's columnX; isAllSameY does the same for rowY. Checkers read either flag as a
	/// straight horizontal or vertical run.
	/// </summary>
	private bool isAllSameX;
	private bool isAllSameY;

	[Header("Line Drawing Parameters")]
	private int totalLineDrew;
	/// <summary>
	/// Raised when a line sprite is created and lowered when an unfinished one is destroyed.
	/// ResetQuestion and ResetObjectsBeforeQuestion zero it.
	/// </summary>
	private int currentLineDrew;
	private GameObject startPoint;
	private GameObject endPoint;
	/// <summary>
	/// "A" for an arrow trigger, otherwise the dot's ID as text. Together with lineEndPoint it
	/// forms the "start:end" key stored in lineStringList.
	/// </summary>
	private string lineStartPoint;
	private string lineEndPoint;
	public GameObject lineObjectPrefab;
	public GameObject line3x3Parent;
	public GameObject line4x4Parent;
	/// <summary>
	/// Set by SetUpQuestionDetail to the 3x3 or 4x4 line parent, and new line sprites are parented
	/// here. A question must therefore be set up before any line is drawn.
	/// </summary>
	private GameObject drawingAreaParent;
	public GameObject currentDrawingLineObject;
	private UI2DSprite currentDrawingLine2DSpriteClass;
	private bool isLineCompleted;
	public GameObject draggedItemSpriteObject;
	/// <summary>
	/// Rebuilt on every check. It holds the arrowID of each registered arrow trigger, in
	/// registration order.
	/// </summary>
	private List<int> arrowIDList = new List<int>();
	/// <summary>
	/// Dot scripts gathered by the most recent check. The submit coroutines blink exactly these, so
	/// they reflect the submission just made.
	/// </summary>
	private List<P53_TriggerScript_303> triggeredDotScriptList = new List<P53_TriggerScript_303>();
	private List<P53_TriggerScript_303> triggeredArrowScriptList = new List<P53_TriggerScript_303>();
	/// <summary>
	/// One "a:b" entry per drawn segment, where a and b are dot IDs or "A" for an arrow.
	/// AddOrRemoveTrigger rejects a segment if either "a:b" or "b:a" is already present, so each
	/// segment appears once in one orientation. For that reason every lookup elsewhere tests both
	/// orientations.
	/// </summary>
	private List<string> lineStringList = new List<string>();

	[Header("Network Lighting Container")]
	public GameObject buildingLightParent;
	public GameObject normalTeslaCoilsParent;
	public GameObject brokenTeslaCoilsParent;
	public GameObject electricSpriteObject;
	public GameObject displayAnswerPanel;
	/// <summary>
	/// Exactly two particle objects. The reset and wrong-answer code index both slots, so each must
	/// be assigned.
	/// </summary>
	public GameObject[] breakDownParticleObjectArray = new GameObject[2];

	[Header("Answer Display Parent")]
	public GameObject lineSegmentAnswerParent;
	public GameObject lineAnswerParent;
	public GameObject rayAnswerParent;
	public GameObject rightAngleAnswerParent;
	public GameObject acuteAngleAnswerParent;
	public GameObject obtuseAngleAnswerParent;
	public GameObject perpendicularAnswerParent;
	public GameObject parallelAnswerParent;

	[Header("In Game Effect Audio Clips")]
	public AudioClip questionInAudio;
	public AudioClip linkingAudio;
	public AudioClip electricChargingAudio;
	public AudioClip lightOnAudio;
	public AudioClip breakDownAudio;
	public AudioSource sfxAudioSource;

	private string storyTextArray = "Oh no, the city lights are out! Can you help us fix the circuits to switch them back on?";
	private string tutorialText1 = "Read and understand the question.";
	private string tutorialText2 = "Drag to form correct line pattern and click submit.";
	private string tutorialWrongFeedbackString = "That's not right. Try again.";
	private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";
	/// <summary>
	/// Captured in OnStart. SetUpAnswerPanel parks the panel at x = -2000 at this y, and a wrong
	/// answer tweens it back to this position.
	/// </summary>
	private Vector3 initialAnswerPanelPosition;
	#region GenerateDummyList
	/// <summary>
	/// Single instances reused across calls. GenerateDummyQuestions overwrites their fields and
	/// re-adds them, so the tutorial order comes from the Add order, not from these declarations.
	/// </summary>
	private ResponseQuestion_P303 dummyQuestion1 = new ResponseQuestion_P303();
	private ResponseQuestion_P303 dummyQuestion2 = new ResponseQuestion_P303();
	private ResponseQuestion_P303 dummyQuestion3 = new ResponseQuestion_P303();
	private ResponseQuestion_P303 dummyQuestion4 = new ResponseQuestion_P303();
    private ResponseQuestion_P303 dummyQuestion5 = new ResponseQuestion_P303();
    #endregion

    /// <summary>
    /// Newtonsoft maps the JSON onto the nested JsonResponse_P303 / ResponseData_P303 /
    /// ResponseQuestion_P303 classes declared at the end of this class.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
    	questionData = JsonConvert.DeserializeObject<JsonResponse_P303>(jsonString);
    }

    /// <summary>
    /// Throws NullReferenceException if no JSON has been deserialized, because questionData starts
    /// as null.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
    	return questionData.data;
    }

    /// <summary>
    /// The source depends on useDummyData, which SetUpDummyQuestion and SetUpRealQuestion set just
    /// before calling here. The index comes from the base class, so it must be within range of
    /// whichever list is chosen.
    /// </summary>
    protected ResponseQuestion_P303 GetCurrentQuestion()
    {
    	if (!useDummyData)
    		return questionData.data.questions[GetCurrentQuestionIndex()];
    	else
    		return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// One-time scene preparation. It resets the question index and records the answer panel's home
    /// position. It covers the screen with the black sprite at full scale so the intro coroutines
    /// can shrink it away. It also hides the tutorial, builds the dummy list and hides the buttons,
    /// which clears isGaming so no drawing is possible yet.
    /// </summary>
    protected override void OnStart()
    {
    	GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    	isInteractiveTutorial = false;
    	isCorrect = false;
    	ResetCurrentQuestionIndex();
    	currentQuestionId = GetCurrentQuestionIndex();
    	// After this the panel is moved on and off screen by position only. It is never
    	// deactivated again here.
    	displayAnswerPanel.SetActive(true);
    	initialAnswerPanelPosition = displayAnswerPanel.transform.localPosition;

    	storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray);
    	continueGameLabelClass.text = GameSetting.GetLocalizedString(tutorialCorrectFeedbackString);
    	blackCoverSpriteObject.transform.localScale = Vector3.one;
    	blackCoverSpriteObject.SetActive(true);
    	OnOffAllInteractiveTutorialObjects(false);
    	GenerateDummyQuestions();
    	OnOffButtons(false);
    	Debug.Log("on start() now");
    }

    protected override void SetUpGame()
    {
    }

    protected override void OnJsonDataDeserialized()
    {
    }

    protected override void OnGameStarted()
    {
    	InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }

    /// <summary>
    /// Clears the previous round's lines, lists and UI first. It then loads a dummy or real
    /// question based on game status and starts the matching intro coroutine. In any other status,
    /// only the reset happens.
    /// </summary>
    protected override void InitializeQuestion()
    {
    	Debug.Log("initialize question for state" + GetCurrentGameStatus().ToString());
    	ResetObjectsBeforeQuestion();
    	if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
    	{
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

    /// <summary>
    /// The coroutine sets the tutorial flag and waits briefly before calling InitializeQuestion.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
    	Debug.Log("proceed to game tutorial () now");
    	StartCoroutine(StartInteractiveTutorialAnimation());
    }

    protected override void ProceedToPlayingGame()
    {
    	Debug.Log("proceed to play in game () now");
    	StartGame();
    }

    /// <summary>
    /// Buttons are hidden first, which also clears isGaming, so the board cannot change during the
    /// result animation. A check needs at least two registered triggers. With one or none,
    /// isCorrect stays false and CheckIsCorrectCombination, which reads index 0 of the trigger
    /// list, is not reached.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
    	OnOffButtons(false);
    	isCorrect = false;
    	if (userTriggerScriptList.Count > 1)
    	{
    		isCorrect = CheckIsCorrectCombination(currentQuestionClass.question);
    	}
    	
    	userAnswerString = isCorrect.ToString();
    	Debug.Log("isCorrect: " + isCorrect.ToString());
    	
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
    	StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
    	StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    /// <summary>
    /// The next question reuses InitializeQuestion, so each one gets the full reset and intro.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
    	Debug.Log("run next question animation");
    	InitializeQuestion();
    }

    /// <summary>
    /// The question strings must match the labels compared in SetUpQuestionDetail, SetUpAnswerPanel
    /// and CheckIsCorrectCombination exactly. question_param_1 "3" or "4" selects the grid.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
    	// Load dummy questions
    	dummyQuestionList = new List<ResponseQuestion_P303>();
    	
		dummyQuestion1.id = "1";
    	dummyQuestion1.difficulty = "1";
    	dummyQuestion1.question = "Right Angle";
    	dummyQuestion1.question_param_1 = "3";
    	dummyQuestion1.question_param_2 = "An angle whose measure is exactly 90°";

		dummyQuestion2.id = "1";
    	dummyQuestion2.difficulty = "1";
    	dummyQuestion2.question = "Obtuse Angle";
    	dummyQuestion2.question_param_1 = "3";
    	dummyQuestion2.question_param_2 = "An angle whose measure is more than 90°";

		dummyQuestion3.id = "1";
    	dummyQuestion3.difficulty = "1";
    	dummyQuestion3.question = "Acute Angle";
    	dummyQuestion3.question_param_1 = "3";
    	dummyQuestion3.question_param_2 = "An angle whose measure is less than 90°";

		dummyQuestion4.id = "4";
    	dummyQuestion4.difficulty = "1";
    	dummyQuestion4.question = "Line Segment";
    	dummyQuestion4.question_param_1 = "4";
    	dummyQuestion4.question_param_2 = "A straight line which links two points without extending beyond them";

		dummyQuestion5.id = "5";
    	dummyQuestion5.difficulty = "1";
    	dummyQuestion5.question = "Parallel Line";
    	dummyQuestion5.question_param_1 = "4";
    	dummyQuestion5.question_param_2 = "2 lines that lie in the same plane, the same distance apart over their entire length and they extend infinitely";

    	// Added in the order 1, 4, 3, 2, 5. Tutorial index 0 is therefore the Right Angle question
    	// on the 3x3 grid.
    	dummyQuestionList.Add(dummyQuestion1);
    	dummyQuestionList.Add(dummyQuestion4);
    	dummyQuestionList.Add(dummyQuestion3);
    	dummyQuestionList.Add(dummyQuestion2);
    	dummyQuestionList.Add(dummyQuestion5);
    }

    private void Update()
    {
    }

    /// <summary>
    /// While a drag is active, this converts the pointer's screen position to world space through
    /// NGUI's UICamera.mainCamera and moves the dragged sprite there. It then passes the sprite's
    /// local position so the current line stretches toward it. This runs on the physics step, not
    /// every rendered frame.
    /// </summary>
    void FixedUpdate()
	{
		if (isGaming)
		{
			if (isTouchingScreen)
			{
				currentTouchPoint = (Vector2) UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
				draggedItemSpriteObject.transform.position = (Vector3) currentTouchPoint;
				SetUpLineAngle(draggedItemSpriteObject.transform.localPosition);
			}
		}
	}

	/// <summary>
	/// Moves the tutorial from step 0 to step 1 only while step 0 is visible, so further taps do
	/// nothing. Showing the buttons also sets isGaming, which is what lets the player start
	/// drawing.
	/// </summary>
	public void OnClickTapAnywhereContainer()
	{
		if (tutorialStepObjectList[0].activeSelf)
		{
			// Set up second label here
			tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
			
			tutorialStepObjectList[0].SetActive(false);
			tutorialStepObjectList[1].SetActive(true);
			tapAnywhereContainer.SetActive(false);
			OnOffButtons(true);
		}
	}

	/// <summary>
	/// The flag is cleared before the game starts, so OnOffButtons manages the reset button again
	/// during real questions.
	/// </summary>
	public void OnClickContinueGameButton()
	{
		isInteractiveTutorial = false;
		OnOffAllInteractiveTutorialObjects(false);
		ProceedToPlayingGame();
	}

	public void OnClickSubmitButton()
	{
		Debug.Log("pressing submit button");
		OnAnswerSubmitted();
	}

	public void OnClickResetButton()
	{
		Debug.Log("pressing reset button");
		ResetQuestion();
	}

	/// <summary>
	/// Ends the drag and discards only the unfinished line. Completed segments stay, because
	/// completing a segment in AddOrRemoveTrigger replaces the current line with a fresh one.
	/// </summary>
	public void OnReleaseTriggerObject()
	{
		Debug.Log("release points");
		isTouchingScreen = false;
		DestroyCurrentLineObject();
		draggedItemSpriteObject.SetActive(false);
	}

	/// <summary>
	/// Ignored unless isGaming is set, so triggers cannot start lines during intros or result
	/// animations.
	/// </summary>
	public void OnPressTriggerObject(GameObject in_triggerObject)
	{
		if (isGaming)
		{
			CreateNewLineObject(in_triggerObject);
			isTouchingScreen = true;
		}
	}

	/// <summary>
	/// Acts only while a line is in progress. The reference is cleared before Destroy, so a second
	/// call does nothing and the counter is not lowered twice.
	/// </summary>
	public void DestroyCurrentLineObject()
	{
		Debug.Log("destroy line once: " + currentLineDrew.ToString());
		if (currentDrawingLine2DSpriteClass != null)
		{
			currentDrawingLine2DSpriteClass = null;
			Destroy(currentDrawingLineObject);
			currentLineDrew -= 1;
			initialLineTriggerScript.CheckIsOnLightSprite();
		}
	}

	/// <summary>
	/// Starts a line at the pressed trigger. The sprite goes inside the current drawing area at the
	/// trigger's local position with width 1, so it begins as a point. It records the start key,
	/// lights the trigger, and enables the dragged sprite with its detector bound to this trigger.
	/// </summary>
	private void CreateNewLineObject(GameObject in_triggerObject)
	{
		initialTouchPoint = (Vector2) in_triggerObject.transform.localPosition;
		var triggerTransformScript = in_triggerObject.GetComponent<P53_TriggerScript_303>();
		initialLineTriggerScript = in_triggerObject.GetComponent<P53_TriggerScript_303>();
		var lineObject = Instantiate(lineObjectPrefab);
		lineObject.transform.parent = drawingAreaParent.transform;
		lineObject.transform.localScale = Vector3.one;
		lineObject.transform.localPosition = initialTouchPoint;
		// DeleteLineObjects finds every line by this tag, so the two places must use the same tag
		// string.
		lineObject.tag = "Ten";
		currentDrawingLineObject = lineObject;
		currentDrawingLine2DSpriteClass = lineObject.GetComponent<UI2DSprite>();
		currentDrawingLine2DSpriteClass.width = 1;
		currentDrawingLineObject.SetActive(true);
		if (triggerTransformScript.isDot)
		{
			lineStartPoint = triggerTransformScript.dotID.ToString();
		}
		else
		{
			lineStartPoint = "A";
		}
		triggerTransformScript.OnLightSprite();
		draggedItemSpriteObject.SetActive(true);
		draggedItemSpriteObject.GetComponent<P53_DetectorScript_303>().OnOffDetector(true, in_triggerObject);
		sfxAudioSource.PlayOneShot(linkingAudio);
		currentLineDrew += 1;
		Debug.Log("start a new line with current line index: " + currentLineDrew.ToString());
	}

	/// <summary>
	/// Called when the dragged line reaches another trigger. For a new segment, it keeps the line
	/// snapped to the target, registers both ends and adds each trigger to the user lists once. A
	/// segment already drawn in either direction is discarded instead. For example, after "5:2"
	/// exists, dragging from 2 to 5 builds "2:5", finds "5:2" as the check string, and destroys the
	/// line.
	/// </summary>
	public void AddOrRemoveTrigger(GameObject in_previousTrigger, GameObject in_targetTrigger)
	{
		P53_TriggerScript_303 previousTriggerScript = in_previousTrigger.GetComponent<P53_TriggerScript_303>();
		P53_TriggerScript_303 targetTriggerScript = in_targetTrigger.GetComponent<P53_TriggerScript_303>();

		// Build line string
		if (targetTriggerScript.isDot)
		{
			lineEndPoint = targetTriggerScript.dotID.ToString();
		}
		else
		{
			lineEndPoint = "A";
		}
		
		string lineString = lineStartPoint + ":" + lineEndPoint;
		string checkString = lineEndPoint + ":" + lineStartPoint;
		if (!lineStringList.Contains(lineString) && !lineStringList.Contains(checkString))
		{
			Debug.Log("add new line string: " + lineString);
			lineStringList.Add(lineString);
			FormingCompleteLine(in_targetTrigger);
			
			// Every new segment registers both of its ends. The checkers later read
			// totalRegisterCount to find the dot where two segments meet, or a dot crossed by more
			// than two.
			previousTriggerScript.AddRegisteredCount();
			targetTriggerScript.AddRegisteredCount();
			if (!userTriggeredObjectList.Contains(in_previousTrigger))
			{
				userTriggeredObjectList.Add(in_previousTrigger);
				userTriggerScriptList.Add(previousTriggerScript);
			}

			if (!userTriggeredObjectList.Contains(in_targetTrigger))
			{
				userTriggeredObjectList.Add(in_targetTrigger);
				userTriggerScriptList.Add(targetTriggerScript);
			}
		}
		else
		{
			Debug.Log("already existed line string: " + lineString);
			DestroyCurrentLineObject();
		}

		// While the pointer is still down, a new line starts at the reached trigger. This lets one
		// drag chain segments, such as 1 to 2 to 3.
		if (isTouchingScreen)
		{
			CreateNewLineObject(in_targetTrigger);
		}
	}

	/// <summary>
	/// Snaps the dragged sprite onto the target and re-aims the line there. The finished segment
	/// then ends exactly at the trigger rather than at the pointer.
	/// </summary>
	public void FormingCompleteLine(GameObject in_targetTrigger)
	{
		draggedItemSpriteObject.transform.localPosition = in_targetTrigger.transform.localPosition;
		SetUpLineAngle(in_targetTrigger.transform.localPosition);
	}

	/// <summary>
	/// Width is the distance from the start point, truncated to an int. Rotation comes from the
	/// dragged sprite's offset from the line's origin, so callers move the sprite first. Atan2(x,
	/// y) measures clockwise from +y; adding 270 and negating gives the z rotation. For a target
	/// straight to the right, dir = (d, 0) and Atan2 = 90, so angle = 360 and the z rotation is
	/// -360, the same as 0 (along +x). For a target straight above, the z rotation is -270, which
	/// points up.
	/// </summary>
	private void SetUpLineAngle(Vector3 in_targetPosition)
	{
		int lineLength = (int) Vector2.Distance(initialTouchPoint, in_targetPosition);

		if (currentDrawingLine2DSpriteClass != null)
		{
			currentDrawingLine2DSpriteClass.width = lineLength;
			Vector3 dir = draggedItemSpriteObject.transform.localPosition - currentDrawingLineObject.transform.localPosition;
			float angle = Mathf.Atan2(dir.x, dir.y) * Mathf.Rad2Deg + 270;

			Quaternion q = Quaternion.Euler(new Vector3(0, 0, -angle));
			currentDrawingLineObject.transform.localRotation = q;
		}
	}

	private void SetUpDummyQuestion()
	{
		// The flag must be set before GetCurrentQuestion, because that method picks its list from
		// it.
		useDummyData = true;
		currentQuestionClass = GetCurrentQuestion();
		SetUpQuestionDetail();
	}

	private void SetUpRealQuestion()
	{
		useDummyData = false;
		currentQuestionClass = GetCurrentQuestion();
		SetUpQuestionDetail();
	}

	/// <summary>
	/// Applies the current question. It sends the question and hint through localization, with the
	/// hint written to both hint labels. It shows the arrow connectors for line-type questions and
	/// hides them for angles and perpendicular. It then selects the grid and drawing parent, and
	/// prepares the answer panel. An unrecognised question name leaves the arrows as they were, and
	/// a param_1 other than "3" or "4" leaves the grid and drawing area unchanged.
	/// </summary>
	private void SetUpQuestionDetail()
	{
		dotStyleID = currentQuestionClass.question_param_1;
    	Debug.Log("dotStyle ID: " + currentQuestionClass.question_param_1 + ", question type: " + currentQuestionClass.question + ", hint: " + currentQuestionClass.question_param_2);
    	
    	// Set Up Labels
    	questionLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.question);
    	hintLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.question_param_2);
    	answerHintLabel.text = GameSetting.GetLocalizedString(currentQuestionClass.question_param_2);

    	// Arrange Positions
    	if (currentQuestionClass.question == "Line Segment" || currentQuestionClass.question == "Line" || currentQuestionClass.question == "Ray" || currentQuestionClass.question == "Parallel Line" || currentQuestionClass.question == "Parallel" || currentQuestionClass.question == "Parallel line")
    	{
    		Debug.Log("on arrow");
    		dotStyle3x3ArrowParent.SetActive(true);
    		dotStyle4x4ArrowParent.SetActive(true);
    	}
    	else if (currentQuestionClass.question == "Acute Angle" || currentQuestionClass.question == "Right Angle" || currentQuestionClass.question == "Obtuse Angle" || currentQuestionClass.question == "Perpendicular")
    	{
    		Debug.Log("off arrow");
    		dotStyle3x3ArrowParent.SetActive(false);
    		dotStyle4x4ArrowParent.SetActive(false);
    	}
    	else
    	{
    		Debug.Log("error set up arrow parent: " + currentQuestionClass.question);
    	}

    	if (currentQuestionClass.question_param_1 == "3")
    	{
    		dotStyle3x3.SetActive(true);
    		dotStyle4x4.SetActive(false);

    		// Align Drawing Area
    		drawingAreaParent = line3x3Parent;
    		// The dragged sprite shares a parent with the lines. Its localPosition is then in the
    		// same space as the line's, which SetUpLineAngle's direction math relies on.
    		draggedItemSpriteObject.transform.parent = line3x3Parent.transform;
    	}
    	else if (currentQuestionClass.question_param_1 == "4")
    	{
    		dotStyle3x3.SetActive(false);
    		dotStyle4x4.SetActive(true);

    		// Align Drawing Area
    		drawingAreaParent = line4x4Parent;
    		draggedItemSpriteObject.transform.parent = line4x4Parent.transform;
    	}

    	// Set up displaying anser prefab
    	SetUpAnswerPanel();
	}

	private void SetUpAnswerPanel()
	{
		// Parks the panel off screen at x = -2000 while keeping its home y. The wrong-answer
		// branch later slides it back to initialAnswerPanelPosition.
		displayAnswerPanel.transform.localPosition = new Vector3(-2000, initialAnswerPanelPosition.y, 0);

		// Default close all objects
		lineAnswerParent.SetActive(false);
		lineSegmentAnswerParent.SetActive(false);
		rayAnswerParent.SetActive(false);
		acuteAngleAnswerParent.SetActive(false);
		rightAngleAnswerParent.SetActive(false);
		obtuseAngleAnswerParent.SetActive(false);
		perpendicularAnswerParent.SetActive(false);
		parallelAnswerParent.SetActive(false);

		// Exactly one illustration is shown for a recognised type. The three spellings of parallel
		// share one illustration, matching the labels accepted by the checker.
		switch (currentQuestionClass.question)
		{
			case "Line":
				lineAnswerParent.SetActive(true);
				break;
			case "Ray":
				rayAnswerParent.SetActive(true);
				break;
			case "Line Segment":
				lineSegmentAnswerParent.SetActive(true);
				break;
			case "Right Angle":
				rightAngleAnswerParent.SetActive(true);
				break;
			case "Acute Angle":
				acuteAngleAnswerParent.SetActive(true);
				break;
			case "Obtuse Angle":
				obtuseAngleAnswerParent.SetActive(true);
				break;
			case "Parallel":
			case "Parallel line":
			case "Parallel Line":
				parallelAnswerParent.SetActive(true);
				break;
			case "Perpendicular":
				perpendicularAnswerParent.SetActive(true);
				break;
			default:
				Debug.Log("error question type: " + currentQuestionClass.question);
				break;
		}
	}

	/// <summary>
	/// Full reset before each question. It clears the answer, counters, segment lists, line objects
	/// and trigger counts. It also returns the UI to its hidden starting state, with the black
	/// cover at full size for the intro to shrink.
	/// </summary>
	private void ResetObjectsBeforeQuestion()
	{
		userAnswerString = string.Empty;
		currentLineDrew = 0;
		totalLineDrew = 0;
		userTriggeredObjectList.Clear();
		userTriggerScriptList.Clear();
		lineStringList.Clear();
		DeleteLineObjects();
		
		// Reset UI and Animation components
		questionLabelClass.alpha = 0;
		hintObjectParent.transform.localScale = Vector3.zero;
		buildingLightParent.GetComponent<UIWidget>().alpha = 0;
		buildingLightParent.GetComponent<TweenAlpha>().ResetToBeginning();
		normalTeslaCoilsParent.SetActive(true);
		brokenTeslaCoilsParent.SetActive(false);
		breakDownParticleObjectArray[0].SetActive(false);
		breakDownParticleObjectArray[1].SetActive(false);
		electricSpriteObject.SetActive(false);
		electricSpriteObject.GetComponent<UI2DSprite>().alpha = 0;
		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive(true);
	}

	/// <summary>
	/// Reset button: clears the drawn segments but leaves the question UI alone. totalLineDrew is
	/// recomputed at submit, so it does not need clearing here.
	/// </summary>
	private void ResetQuestion()
	{
		currentLineDrew = 0;
		userTriggeredObjectList.Clear();
		userTriggerScriptList.Clear();
		lineStringList.Clear();
		DeleteLineObjects();
	}

	/// <summary>
	/// Retry after a wrong tutorial answer. It clears the board the same way and shows the submit
	/// button again, which also re-enables drawing.
	/// </summary>
	private void ResetQuestionForTutorial()
	{
		userAnswerString = string.Empty;
		userTriggeredObjectList.Clear();
		userTriggerScriptList.Clear();
		lineStringList.Clear();
		DeleteLineObjects();
		OnOffButtons(true);
	}

	private void DeleteLineObjects()
	{
		// FindGameObjectsWithTag returns only active objects, so this removes every visible line
		// sprite, both finished and in progress.
		GameObject[] allLines = GameObject.FindGameObjectsWithTag("Ten");
        foreach(GameObject currentLine in allLines)
        {
            Destroy(currentLine);
        }

        // Trigger scripts under both grid roots are reset, so registration counts from the last
        // attempt do not carry into the next check.
        var allRegisteredDot3x3 = dotStyle3x3.GetComponentsInChildren<P53_TriggerScript_303>();
		foreach (var triggerScript in allRegisteredDot3x3)
		{
			triggerScript.ResetRegisterCount();
	    }

	    var allRegisteredDot4x4 = dotStyle4x4.GetComponentsInChildren<P53_TriggerScript_303>();
		foreach (var triggerScript in allRegisteredDot4x4)
		{
			triggerScript.ResetRegisterCount();
	    }
	}

	/// <summary>
	/// Scales the buttons in or out over 0.1 seconds. The same call sets isGaming, so showing the
	/// buttons enables drawing and hiding them disables it.
	/// </summary>
	private void OnOffButtons(bool in_isOn)
	{
		if (!isInteractiveTutorial)
		{
			if (in_isOn)
			{
				TweenScale.Begin(resetButtonObject, 0.1f, Vector3.one);
			}
			else
			{
				TweenScale.Begin(resetButtonObject, 0.1f, Vector3.zero);
			}
		}

		if (in_isOn)
		{
			TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
		}
		else
		{
			TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
		}

		isGaming = in_isOn;
	}

	private void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
	{
		// Only switching off is handled here. The tutorial coroutine turns the individual objects
		// on itself.
		if (!in_isOnOff)
		{
			tutorialMainParent.SetActive(false);
			tapAnywhereContainer.SetActive(false);

			foreach (var stepObject in tutorialStepObjectList)
			{
				stepObject.SetActive(false);
			}
			
			foreach (var hightlightObject in highlightObjectList)
			{
				hightlightObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The tutorial flag is set before InitializeQuestion, so the OnOffButtons calls in this round
	/// leave the reset button hidden.
	/// </summary>
	private IEnumerator StartInteractiveTutorialAnimation()
	{
		isInteractiveTutorial = true;
		blackCoverSpriteObject.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		InitializeQuestion();
	}

	/// <summary>
	/// Timed tutorial intro: wait 0.2 s, shrink the cover over 0.3 s, hide it, fade in the
	/// question, pop in the hint, then show step 0, the highlights and the tap-anywhere layer.
	/// Buttons stay hidden until OnClickTapAnywhereContainer.
	/// </summary>
	private IEnumerator RunAnimationOfInitializingTutorialQuestion()
	{
		Debug.Log("run animation of initializing tutorial question");
		yield return new WaitForSeconds(0.2f);
		TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

		// Slide question panel in
		yield return new WaitForSeconds(0.5f);
		blackCoverSpriteObject.SetActive(false);
		TweenAlpha.Begin(questionLabelClass.gameObject, 1f, 1.0f, 0.0f).method = UITweener.Method.BounceIn;
		sfxAudioSource.PlayOneShot(questionInAudio);
		// Show up hint label
		yield return new WaitForSeconds(1f);
		TweenScale.Begin(hintObjectParent, 0.5f, Vector3.one).method = UITweener.Method.BounceIn;

		yield return new WaitForSeconds(0.5f);
		OnOffAllInteractiveTutorialObjects(true);
		tutorialMainParent.SetActive(true);
		tutorialStepObjectList[0].SetActive(true);
		// Set up first label here
		tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
		foreach (var hightlightObject in highlightObjectList)
		{
			hightlightObject.SetActive(true);
		}

		tapAnywhereContainer.SetActive(true);
	}

	/// <summary>
	/// A correct answer plays the same charge and light-up sequence as the real game, then moves
	/// from step 1 to step 2. No answer or score is recorded. A wrong answer shows feedback for one
	/// second, clears the board and shows the button again, then restores the instruction text a
	/// second later.
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
	{
		Debug.Log("run animation of submitting answer during tutorial");

		if (isCorrect)
		{
			// Turnoff hint label
			yield return new WaitForSeconds(0.3f);
			TweenScale.Begin(hintObjectParent, 0.5f, Vector3.zero).method = UITweener.Method.BounceOut;
			
			yield return new WaitForSeconds(0.5f);
			electricSpriteObject.SetActive(true);
			TweenAlpha.Begin(electricSpriteObject, 0.5f, 1f, 0f).method = UITweener.Method.BounceIn;
			sfxAudioSource.PlayOneShot(electricChargingAudio);
			foreach (var nodeTriggerScript in triggeredDotScriptList)
			{
				nodeTriggerScript.OnOffNodeBlinkAnimation(true);
			}

			yield return new WaitForSeconds(1f);
			foreach (var nodeTriggerScript in triggeredDotScriptList)
			{
				nodeTriggerScript.OnOffNodeBlinkAnimation(false);
			}

			yield return new WaitForSeconds(0.5f);
			sfxAudioSource.PlayOneShot(lightOnAudio);
			buildingLightParent.GetComponent<TweenAlpha>().PlayForward();

			// Move to next tutorial step!
			yield return new WaitForSeconds(1.5f);
			tutorialStepObjectList[1].SetActive(false);
			tutorialStepObjectList[2].SetActive(true);
			
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
			yield return new WaitForSeconds(0.1f);
		}
		else
		{
			// Wrong Feedback
			tutorial2Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
			yield return new WaitForSeconds(1f);
			ResetQuestionForTutorial();
			yield return new WaitForSeconds(1f);
			tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
		}
	}

	/// <summary>
	/// Real-question intro. Buttons, and with them drawing, become available after 0.2 + 0.5 + 1 +
	/// 0.5 = 2.2 seconds of waits.
	/// </summary>
	private IEnumerator RunAnimationOfInitializingQuestion()
	{
		Debug.Log("run animation of initializing question");
		//  Slide question panel in
		yield return new WaitForSeconds(0.2f);
		TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

		yield return new WaitForSeconds(0.5f);
		blackCoverSpriteObject.SetActive(false);
		TweenAlpha.Begin(questionLabelClass.gameObject, 1f, 1.0f, 0.0f).method = UITweener.Method.BounceIn;
		sfxAudioSource.PlayOneShot(questionInAudio);
		// Show up hint label
		yield return new WaitForSeconds(1f);
		TweenScale.Begin(hintObjectParent, 0.5f, Vector3.one).method = UITweener.Method.BounceIn;

		yield return new WaitForSeconds(0.5f);
		OnOffButtons(true);
	}

	/// <summary>
	/// Plays the shared charge sequence and then branches. A correct answer lights the buildings,
	/// raises the correct count and marks the answer "1". A wrong answer breaks the coils, slides
	/// the answer panel in and marks it "0". The answer is then recorded with the question id and
	/// "True"/"False", and the score is set to the correct count times 1000.
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswer()
	{
		Debug.Log("run animation of submitting answer: " + userAnswerString);
		JsonAnswer userAnswer = new JsonAnswer();

		// Turnoff hint label
		yield return new WaitForSeconds(0.3f);
		TweenScale.Begin(hintObjectParent, 0.5f, Vector3.zero).method = UITweener.Method.BounceOut;
		
		yield return new WaitForSeconds(0.5f);
		electricSpriteObject.SetActive(true);
		TweenAlpha.Begin(electricSpriteObject, 0.5f, 1f, 0f).method = UITweener.Method.BounceIn;
		sfxAudioSource.PlayOneShot(electricChargingAudio);
		foreach (var nodeTriggerScript in triggeredDotScriptList)
		{
			nodeTriggerScript.OnOffNodeBlinkAnimation(true);
		}

		yield return new WaitForSeconds(1f);
		foreach (var nodeTriggerScript in triggeredDotScriptList)
		{
			nodeTriggerScript.OnOffNodeBlinkAnimation(false);
		}

		yield return new WaitForSeconds(0.5f);
		if (isCorrect)
		{
			sfxAudioSource.PlayOneShot(lightOnAudio);
			buildingLightParent.GetComponent<TweenAlpha>().PlayForward();

			// Correct Feedback
			yield return new WaitForSeconds(1.5f);
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
			ShowCorrect();
			yield return new WaitForSeconds(1.5f);
			// The progress bar is updated before the correct count is raised.
			UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
			IncreaseUserCorrectCount();
			userAnswer.correct = "1";
		}
		else
		{
			sfxAudioSource.PlayOneShot(breakDownAudio);
			for (int ii = 0; ii < breakDownParticleObjectArray.Length; ii++)
			{
				breakDownParticleObjectArray[ii].SetActive(true);
				breakDownParticleObjectArray[ii].GetComponent<ParticleSystem>().Play();
			}
			TweenAlpha.Begin(electricSpriteObject, 0.2f, 0f, 0f).method = UITweener.Method.BounceOut;
			yield return new WaitForSeconds(0.3f);
			electricSpriteObject.SetActive(false);
			normalTeslaCoilsParent.SetActive(false);
			brokenTeslaCoilsParent.SetActive(true);
			// Show answer here
			TweenPosition.Begin(displayAnswerPanel, 0.3f, initialAnswerPanelPosition).method = UITweener.Method.EaseIn;
			// Wrong Feedback
			yield return new WaitForSeconds(3f);
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
			ShowWrong();
			yield return new WaitForSeconds(1.5f);
			UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);
			userAnswer.correct = "0";

		}

		yield return new WaitForSeconds(0.5f);
		blackCoverSpriteObject.SetActive(true);
		TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1f, 1f, 1f));

		// Set User Answer
		userAnswer.question_id = currentQuestionClass.id;
		userAnswer.answer = userAnswerString;
		AddUserAnswerIntoList(userAnswer);
		// Computed after IncreaseUserCorrectCount, so a correct answer counts itself. For example,
		// three correct answers give "3000".
		SetUserScore((GetUserCorrectCount() * 1000).ToString());

		yield return new WaitForSeconds(1f);
		// In accuracy mode a wrong answer zeroes the correct count and ends the game.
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

	private IEnumerator RunAnimationOfShowingNextQuestion()
	{
		// Yields one frame and does nothing else.
		yield return null;
	}

	public void GoToNextTutorialStep()
	{
		Debug.Log("go to next tutorial step");
	}

	/// <summary>
	/// Sorts every registered trigger into the arrow and dot lists. A dot registered more than
	/// twice counts as a possible crossing, and the last such dotID is kept. isAllSameX and
	/// isAllSameY are compared against the first trigger. It then recomputes totalLineDrew and
	/// applies per-type count guards before the detailed checker; an unknown type returns false.
	/// For example, a 3x3 Line Segment drawn 1 to 2 to 3 stores "1:2" and "2:3", counts one top-row
	/// run and no arrows, and goes to CheckIsLineSegmentCorrect.
	/// </summary>
	private bool CheckIsCorrectCombination(string in_questionType)
	{
		bool isCorrectCombination = false;
		int previousColumn = userTriggerScriptList[0].columnX;
		int previousRow = userTriggerScriptList[0].rowY;
		isAllSameX = true;
		isAllSameY = true;
		// The lists are replaced on every call, so nothing from an earlier submission remains in
		// them.
		arrowIDList = new List<int>();
		triggeredDotScriptList = new List<P53_TriggerScript_303>();
		triggeredArrowScriptList = new List<P53_TriggerScript_303>();

		int possiblePerpendicularIntersections = 0;
		int perpendicularID = 0;
		foreach (P53_TriggerScript_303 userTriggerScript in userTriggerScriptList)
		{
			if (userTriggerScript.isArrow)
			{
				arrowIDList.Add(userTriggerScript.arrowID);
				triggeredArrowScriptList.Add(userTriggerScript);
			}
			else if (userTriggerScript.isDot)
			{
				triggeredDotScriptList.Add(userTriggerScript);
				if (userTriggerScript.totalRegisterCount > 2)
				{
					possiblePerpendicularIntersections += 1;
					perpendicularID = userTriggerScript.dotID;
				}
			}

			if (previousColumn != userTriggerScript.columnX)
			{
				isAllSameX = false;
			}
			if (previousRow != userTriggerScript.rowY)
			{
				isAllSameY = false;
			}
		}

		CheckTotalDrewLine();
		Debug.Log("arrow count: " + triggeredArrowScriptList.Count.ToString() + ", dot count: " + triggeredDotScriptList.Count.ToString() + ", possible perpendicular count: " + possiblePerpendicularIntersections.ToString());
		Debug.Log("is all sameX: " + isAllSameX.ToString() + ", is all sameY: " + isAllSameY.ToString());
		Debug.Log("total line drew: " + totalLineDrew.ToString() + ", current question type: " + in_questionType);

		switch (in_questionType)
		{
			case "Line":
				/* Drawing Rules
				 * - Can draw to any direction
				 * - Made of Straight or Diagonal Line
				 * - Got 2 Arrow Connector
				 * - isAllSameX || isAllSameY [true=>straight line, false=>diagonal line]
				 * - TotalTrigger of triggeredNodeList = 3 [By Style]
				 * - arrowID in [2,7||4,5] [By style]
				 * - arrowID in [1,8||3,6] [By style]
				 */
				if (arrowIDList.Count == 2 && totalLineDrew == 1)
				{
					// Exact 1 line drew with 2 arrow?
					isCorrectCombination = CheckIsLineCorrect();
				}
				break;
			case "Ray":
				/*
				 * - Can draw to any direction
				 * - Made of Straight or Diagonal Line
				 * - Got 1 Arrow Connector
				 * - Arrow connector are not on corner (1,3,6,8) isAll?
				 * - Dot node must be able to link in columnX or rowY arrangment or merely 1 dot
				 */
				if (arrowIDList.Count != 0 && triggeredDotScriptList.Count != 0)
                {
					// Exact 1 line drew with 1 arrow?
					isCorrectCombination = CheckIsRayCorrect();
				}
				break;
			case "Line Segment":
				/*
				 * - Can draw to any direction
				 * - Made of Straight or Diagonal Line
				 * - Dot node must be able to link in columnX or rowY arrangment and one of them is isAllEqual
				 * - triggeredNodeList.Count > 1, if got more than 2 nodes?
				 */
				if (arrowIDList.Count == 0 && totalLineDrew == 1)
				{
					// Exact 1 line drew with 0 arrow?
					isCorrectCombination = CheckIsLineSegmentCorrect();
				}
				break;
			case "Right Angle":
				/*
				 * - Can draw perpendicular in ANY direction to the center
				 * - Made of Straight with 90 angle
				 * - At least 3 points on dots
				 * - Must be able to form data of (personalTriggerCount = 2) totalTriggerCount > 2 for 1point
				 */
				if (totalLineDrew == 2 && triggeredDotScriptList.Count >= 3)
				{
					isCorrectCombination = CheckIsRightAngleCorrect();
				}
				break;
			case "Acute Angle":
				/*
				 * - Can draw perpendicular in SIDE direction to the center
				 * - Made of Straight with 45 angle
				 * - At least 3 points on dots
				 * - Must be able to form data of (personalTriggerCount = 2) totalTriggerCount > 2 for 1point
				 */
				if (totalLineDrew == 2 && triggeredDotScriptList.Count >= 3)
				{
					isCorrectCombination = CheckIsAcuteAngleCorrect();
				}
				break;
			case "Obtuse Angle":
				/*
				 * - Can draw perpendicular in CORNER direction to the center
				 * - Made of Straight with 135 angle
				 * - At least 3 points on dots
				 * - Must be able to form data of (personalTriggerCount = 2) totalTriggerCount > 2 for 1point
				 */
				if (totalLineDrew == 2 && triggeredDotScriptList.Count >= 3)
				{
					isCorrectCombination = CheckIsObtuseAngleCorrect();
				}
				break;
			case "Parallel":
			case "Parallel line":
			case "Parallel Line":
				/* 
				 * - Can draw any number of points in to any direction
				 * - 4 Arrows in x:2 y:2 pattern 
				 * - Must be able to form data of (personalTriggerCount = 2) totalTriggerCount > 2 for 1point
				 */
				if (arrowIDList.Count == 4 && possiblePerpendicularIntersections == 0 && totalLineDrew == 2 && triggeredDotScriptList.Count == 8 && dotStyleID == "4")
				{
					isCorrectCombination = CheckIsParallelCorrect();
				}
				break;
			case "Perpendicular":
				/*
				 * - Can draw to any direction
				 * - Made of Straight or Diagonal Line and must be 90 angle
				 * - At least 4 points on dots
				 * - Must be able to form data of (personalTriggerCount = 2) totalTriggerCount > 2 for 1point
				 */
				if (arrowIDList.Count == 0 && totalLineDrew == 2 && triggeredDotScriptList.Count >= 4)
				{
					isCorrectCombination = CheckIsPerpendicularCorrect(possiblePerpendicularIntersections, perpendicularID);
				}
				break;
			default:
				Debug.Log("error question type: " + in_questionType);
				break;
		}

		Debug.Log("returnedIsCorrectCombination: " + isCorrectCombination.ToString());
		return isCorrectCombination;
	}

	/// <summary>
	/// Counts runs, not segments. Each row, column, diagonal and anti-diagonal adds one if any of
	/// its segments is drawn, so 1 to 2 to 3 along a row counts once. Arrow segments contain "A"
	/// and never match, so arrows add nothing. Dots are numbered row by row from 1, for example 1,
	/// 2, 3 across the top of the 3x3 grid and 1, 4, 7 down its first column.
	/// </summary>
	private void CheckTotalDrewLine()
	{
		totalLineDrew = 0;
		if (dotStyleID == "3")
		{
			// 3x3 grid: three rows, three columns, three diagonals and three anti-diagonals. The
			// two-dot diagonals have only one segment to test.
			if (lineStringList.Contains("1:2") || lineStringList.Contains("2:1") || lineStringList.Contains("2:3") || lineStringList.Contains("3:2"))
			{
				totalLineDrew += 1;
			}

			if (lineStringList.Contains("4:5") || lineStringList.Contains("5:4") || lineStringList.Contains("5:6") || lineStringList.Contains("6:5"))
			{
				totalLineDrew += 1;
			}

			if (lineStringList.Contains("7:8") || lineStringList.Contains("8:7") || lineStringList.Contains("8:9") || lineStringList.Contains("9:8"))
			{
				totalLineDrew += 1;
			}

			if (lineStringList.Contains("1:4") || lineStringList.Contains("4:1") || lineStringList.Contains("4:7") || lineStringList.Contains("7:4"))
			{
				totalLineDrew += 1;
			}

			if (lineStringList.Contains("2:5") || lineStringList.Contains("5:2") || lineStringList.Contains("5:8") || lineStringList.Contains("8:5"))
			{
				totalLineDrew += 1;
			}

			if (lineStringList.Contains("3:6") || lineStringList.Contains("6:3") || lineStringList.Contains("6:9") || lineStringList.Contains("9:6"))
			{
				totalLineDrew += 1;
			}

			// Diagonal
			if (lineStringList.Contains("1:5") || lineStringList.Contains("5:1") || lineStringList.Contains("5:9") || lineStringList.Contains("9:5"))
			{
				totalLineDrew += 1;
			}

			if (lineStringList.Contains("2:6") || lineStringList.Contains("6:2"))
			{
				totalLineDrew += 1;
			}

			if (lineStringList.Contains("4:8") || lineStringList.Contains("8:4"))
			{
				totalLineDrew += 1;
			}

			// Reverse Diagonal
			if (lineStringList.Contains("3:5") || lineStringList.Contains("5:3") || lineStringList.Contains("5:7") || lineStringList.Contains("7:5"))
			{
				totalLineDrew += 1;
			}

			if (lineStringList.Contains("2:4") || lineStringList.Contains("4:2"))
			{
				totalLineDrew += 1;
			}

			if (lineStringList.Contains("6:8") || lineStringList.Contains("8:6"))
			{
				totalLineDrew += 1;
			}
		}
		else if (dotStyleID == "4")
		{
			// Top
			if (lineStringList.Contains("1:2") || lineStringList.Contains("2:1") || lineStringList.Contains("2:3") || lineStringList.Contains("3:2") || lineStringList.Contains("3:4") || lineStringList.Contains("4:3"))
			{
				totalLineDrew += 1;
				// On a four-dot run, a second run is counted only when the first and third
				// segments are drawn without the middle one. For example, "1:2" and "3:4" without
				// "2:3" give 2 for the top row, while adding "2:3" gives 1. The three-dot and
				// two-dot diagonals count at most once.
				if (lineStringList.Contains("1:2") || lineStringList.Contains("2:1"))
				{
					if (!lineStringList.Contains("2:3") && !lineStringList.Contains("3:2"))
					{
						if (lineStringList.Contains("3:4") || lineStringList.Contains("4:3"))
						{
							totalLineDrew += 1;
						}
					}
				}
			}

			// Mid
			if (lineStringList.Contains("5:6") || lineStringList.Contains("6:5") || lineStringList.Contains("6:7") || lineStringList.Contains("7:6") || lineStringList.Contains("7:8") || lineStringList.Contains("8:7"))
			{
				totalLineDrew += 1;
				if (lineStringList.Contains("5:6") || lineStringList.Contains("6:5"))
				{
					if (!lineStringList.Contains("6:7") && !lineStringList.Contains("7:6"))
					{
						if (lineStringList.Contains("7:8") || lineStringList.Contains("8:7"))
						{
							totalLineDrew += 1;
						}
					}
				}
			}

			// Bottom
			if (lineStringList.Contains("9:10") || lineStringList.Contains("10:9") || lineStringList.Contains("10:11") || lineStringList.Contains("11:10") || lineStringList.Contains("11:12") || lineStringList.Contains("12:11"))
			{
				totalLineDrew += 1;
				if (lineStringList.Contains("9:10") || lineStringList.Contains("10:9"))
				{
					if (!lineStringList.Contains("10:11") && !lineStringList.Contains("11:10"))
					{
						if (lineStringList.Contains("11:12") || lineStringList.Contains("12:11"))
						{
							totalLineDrew += 1;
						}
					}
				}
			}

			// sideLast
			if (lineStringList.Contains("13:14") || lineStringList.Contains("14:13") || lineStringList.Contains("14:15") || lineStringList.Contains("15:14") || lineStringList.Contains("15:16") || lineStringList.Contains("16:15"))
			{
				totalLineDrew += 1;
				if (lineStringList.Contains("13:14") || lineStringList.Contains("14:13"))
				{
					if (!lineStringList.Contains("14:15") && !lineStringList.Contains("15:14"))
					{
						if (lineStringList.Contains("15:16") || lineStringList.Contains("16:15"))
						{
							totalLineDrew += 1;
						}
					}
				}
			}

			// side first
			if (lineStringList.Contains("1:5") || lineStringList.Contains("5:1") || lineStringList.Contains("5:9") || lineStringList.Contains("9:5") || lineStringList.Contains("9:13") || lineStringList.Contains("13:9"))
			{
				totalLineDrew += 1;
				if (lineStringList.Contains("1:5") || lineStringList.Contains("5:1"))
				{
					if (!lineStringList.Contains("5:9") && !lineStringList.Contains("9:5"))
					{
						if (lineStringList.Contains("9:13") || lineStringList.Contains("13:9"))
						{
							totalLineDrew += 1;
						}
					}
				}				
			}

			// side second
			if (lineStringList.Contains("2:6") || lineStringList.Contains("6:2") || lineStringList.Contains("6:10") || lineStringList.Contains("10:6") || lineStringList.Contains("10:14") || lineStringList.Contains("14:10"))
			{
				totalLineDrew += 1;
				if (lineStringList.Contains("2:6") || lineStringList.Contains("6:2"))
				{
					if (!lineStringList.Contains("6:10") && !lineStringList.Contains("10:6"))
					{
						if (lineStringList.Contains("10:14") || lineStringList.Contains("14:10"))
						{
							totalLineDrew += 1;
						}
					}
				}				
			}

			// Sider third
			if (lineStringList.Contains("3:7") || lineStringList.Contains("7:3") || lineStringList.Contains("7:11") || lineStringList.Contains("11:7") || lineStringList.Contains("11:15") || lineStringList.Contains("15:11"))
			{
				totalLineDrew += 1;
				if (lineStringList.Contains("3:7") || lineStringList.Contains("7:3"))
				{
					if (!lineStringList.Contains("7:11") && !lineStringList.Contains("11:7"))
					{
						if (lineStringList.Contains("11:15") || lineStringList.Contains("15:11"))
						{
							totalLineDrew += 1;
						}
					}
				}				
			}

			// Sider fouth
			if (lineStringList.Contains("4:8") || lineStringList.Contains("8:4") || lineStringList.Contains("8:12") || lineStringList.Contains("12:8") || lineStringList.Contains("12:16") || lineStringList.Contains("16:12"))
			{
				totalLineDrew += 1;
				if (lineStringList.Contains("4:8") || lineStringList.Contains("8:4"))
				{
					if (!lineStringList.Contains("8:12") && !lineStringList.Contains("12:8"))
					{
						if (lineStringList.Contains("12:16") || lineStringList.Contains("16:12"))
						{
							totalLineDrew += 1;
						}
					}
				}				
			}

			// Diagonal
			if (lineStringList.Contains("1:6") || lineStringList.Contains("6:1") || lineStringList.Contains("6:11") || lineStringList.Contains("11:6") || lineStringList.Contains("11:16") || lineStringList.Contains("16:11"))
			{
				totalLineDrew += 1;
				if (lineStringList.Contains("1:6") || lineStringList.Contains("6:1"))
				{
					if (!lineStringList.Contains("6:11") && !lineStringList.Contains("11:6"))
					{
						if (lineStringList.Contains("11:16") || lineStringList.Contains("16:11"))
						{
							totalLineDrew += 1;
						}
					}
				}				
			}

			if (lineStringList.Contains("5:10") || lineStringList.Contains("10:5") || lineStringList.Contains("10:15") || lineStringList.Contains("15:10"))
			{
				totalLineDrew += 1;
			}

			if (lineStringList.Contains("2:7") || lineStringList.Contains("7:2") || lineStringList.Contains("7:12") || lineStringList.Contains("12:7"))
			{
				totalLineDrew += 1;
			}

			if (lineStringList.Contains("9:14") || lineStringList.Contains("14:9"))
			{
				totalLineDrew += 1;
			}

			if (lineStringList.Contains("3:8") || lineStringList.Contains("8:3"))
			{
				totalLineDrew += 1;
			}

			// Reverse Diagonal
			if (lineStringList.Contains("4:7") || lineStringList.Contains("7:4") || lineStringList.Contains("7:10") || lineStringList.Contains("10:7") || lineStringList.Contains("10:13") || lineStringList.Contains("13:10"))
			{
				totalLineDrew += 1;
				if (lineStringList.Contains("4:7") || lineStringList.Contains("7:4"))
				{
					if (!lineStringList.Contains("7:10") && !lineStringList.Contains("10:7"))
					{
						if (lineStringList.Contains("10:13") || lineStringList.Contains("13:10"))
						{
							totalLineDrew += 1;
						}
					}
				}				
			}

			if (lineStringList.Contains("3:6") || lineStringList.Contains("6:3") || lineStringList.Contains("6:9") || lineStringList.Contains("9:6"))
			{
				totalLineDrew += 1;
			}

			if (lineStringList.Contains("8:11") || lineStringList.Contains("11:8") || lineStringList.Contains("11:14") || lineStringList.Contains("14:11"))
			{
				totalLineDrew += 1;
			}

			if (lineStringList.Contains("2:5") || lineStringList.Contains("5:2"))
			{
				totalLineDrew += 1;
			}

			if (lineStringList.Contains("12:15") || lineStringList.Contains("15:12"))
			{
				totalLineDrew += 1;
			}
		}

		Debug.Log("total line: " + totalLineDrew.ToString());
	}

	/// <summary>
	/// True only when the main dot has a segment to both other dots, in either orientation. The
	/// angle checkers use it to test two arms meeting at one vertex.
	/// </summary>
	private bool CheckIsContainLineString2Points(int in_mainDotID, int in_dotID1, int in_dotID2)
	{
		bool isContain = false;

		string firstString = in_mainDotID.ToString() + ":" + in_dotID1.ToString();
		string secondString = in_dotID1.ToString() + ":" + in_mainDotID.ToString();
		string firstStringSecond = in_mainDotID.ToString() + ":" + in_dotID2.ToString();
		string secondStringSecond = in_dotID2.ToString() + ":" + in_mainDotID.ToString();

		if ((lineStringList.Contains(firstString) || lineStringList.Contains(secondString)) && (lineStringList.Contains(firstStringSecond) || lineStringList.Contains(secondStringSecond)))
		{
			isContain = true;
		}

		return isContain;
	}

	/// <summary>
	/// Same test with three arms, used to find a dot where one line is crossed or met by another.
	/// </summary>
	private bool CheckIsContainLineString3Points(int in_mainDotID, int in_dotID1, int in_dotID2, int in_dotID3)
	{
		bool isContain = false;

		string firstString = in_mainDotID.ToString() + ":" + in_dotID1.ToString();
		string secondString = in_dotID1.ToString() + ":" + in_mainDotID.ToString();
		string firstStringSecond = in_mainDotID.ToString() + ":" + in_dotID2.ToString();
		string secondStringSecond = in_dotID2.ToString() + ":" + in_mainDotID.ToString();
		string firstStringThird = in_mainDotID.ToString() + ":" + in_dotID3.ToString();
		string secondStringThird = in_dotID3.ToString() + ":" + in_mainDotID.ToString();

		if ((lineStringList.Contains(firstString) || lineStringList.Contains(secondString)) && (lineStringList.Contains(firstStringSecond) || lineStringList.Contains(secondStringSecond)) && (lineStringList.Contains(firstStringThird) || lineStringList.Contains(secondStringThird)))
		{
			isContain = true;
		}

		return isContain;
	}

	/// <summary>
	/// Requires a full run of grid-width dots: 3 on 3x3, 4 on 4x4. It also requires the matching
	/// pair of arrows at its two ends. A straight run, per isAllSameX/Y, accepts arrows 2 and 7 or
	/// 4 and 5 on 3x3, and 2 and 10, 3 and 11, 5 and 6, or 7 and 8 on 4x4. A diagonal accepts 1 and
	/// 8 or 3 and 6 on 3x3, and 1 and 12 or 4 and 9 on 4x4.
	/// </summary>
	private bool CheckIsLineCorrect()
	{
		bool isLineCorrect = false;
		Debug.Log("check is line correct");
		if ((dotStyleID == "3" && triggeredDotScriptList.Count == 3) || (dotStyleID == "4" && triggeredDotScriptList.Count == 4))
		{
			// straight line
			if (isAllSameX || isAllSameY)
			{
				Debug.Log("straight line with 2 arrow, isAllSameX: " + isAllSameX.ToString() + ", isAllSameY: " + isAllSameY.ToString());
				if (dotStyleID == "3")
				{
					if ((arrowIDList.Contains(2) && arrowIDList.Contains(7)) || (arrowIDList.Contains(4) && arrowIDList.Contains(5)))
					{
						Debug.Log("straight line for 3x3, arrowIDList[0]: " + arrowIDList[0].ToString() + ", arrowIDList[0]: " + arrowIDList[1].ToString());
						isLineCorrect = true;
					}
				}
				else if (dotStyleID == "4")
				{
					if ((arrowIDList.Contains(2) && arrowIDList.Contains(10)) || (arrowIDList.Contains(3) && arrowIDList.Contains(11)) || (arrowIDList.Contains(5) && arrowIDList.Contains(6)) || (arrowIDList.Contains(7) && arrowIDList.Contains(8)))
					{
						Debug.Log("straight line for 4x4, arrowIDList[0]: " + arrowIDList[0].ToString() + ", arrowIDList[0]: " + arrowIDList[1].ToString());
						isLineCorrect = true;
					}
				}
			}
			else
			{
				Debug.Log("2 arrow might be diagonal line, isAllSameX: " + isAllSameX.ToString() + ", isAllSameY: " + isAllSameY.ToString());
				if (dotStyleID == "3")
				{
					if ((arrowIDList.Contains(1) && arrowIDList.Contains(8)) || (arrowIDList.Contains(3) && arrowIDList.Contains(6)))
					{
						Debug.Log("diagonal line for 3x3, arrowIDList[0]: " + arrowIDList[0].ToString() + ", arrowIDList[0]: " + arrowIDList[1].ToString());
						isLineCorrect = true;
					}
				}
				else if (dotStyleID == "4")
				{
					if ((arrowIDList.Contains(1) && arrowIDList.Contains(12)) || (arrowIDList.Contains(4) && arrowIDList.Contains(9)))
					{
						Debug.Log("diagonal line for 4x4, arrowIDList[0]: " + arrowIDList[0].ToString() + ", arrowIDList[0]: " + arrowIDList[1].ToString());
						isLineCorrect = true;
					}
				}	
			}
		}

		return isLineCorrect;
	}

	/// <summary>
	/// Requires no arrows and at least two dots. It accepts at once if they share a column or row.
	/// Otherwise it sorts the dots by columnX, requires each column to be one more than the
	/// previous, and requires the first and last rowY to differ by count − 1 in either direction,
	/// which is one row per column. For example, dots at (0,0), (1,1), (2,2) step one column each,
	/// and their rows run 0 to 2 = 0 + 3 − 1, so the check passes.
	/// </summary>
	private bool CheckIsLineSegmentCorrect()
	{
		bool isLineSegmentCorrect = false;
		Debug.Log("check is line segment correct");
		if (triggeredArrowScriptList.Count == 0 && triggeredDotScriptList.Count > 1)
		{
			// straight line
			if (isAllSameX || isAllSameY)
			{
				Debug.Log("straight line segment, isAllSameX: " + isAllSameX.ToString() + ", isAllSameY: " + isAllSameY.ToString());
				isLineSegmentCorrect = true;
			}
			else
			{
				Debug.Log("might be diagonal line segment, isAllSameX: " + isAllSameX.ToString() + ", isAllSameY: " + isAllSameY.ToString());
				// try to find correct arrangment
				triggeredDotScriptList.Sort((P53_TriggerScript_303 a, P53_TriggerScript_303 b) => a.columnX.CompareTo(b.columnX));
				bool isCorrectDrawing = true;
				int dotIndex = 0;
				foreach (var nodeTriggerScript in triggeredDotScriptList)
				{
					if (dotIndex > 0)
					{
						int previousColumnX = triggeredDotScriptList[dotIndex - 1].columnX;
						if ((nodeTriggerScript.columnX - previousColumnX) != 1)
						{
							isCorrectDrawing = false;
						}
					}

					dotIndex++;
				}

				if (isCorrectDrawing)
				{
					Debug.Log("correct x arrangment, continue checking");
					// After the column sort, these two variables hold the first and last dots'
					// rowY values.
					int previousColumnX = triggeredDotScriptList[0].rowY;
					int lastColumnX = triggeredDotScriptList[triggeredDotScriptList.Count - 1].rowY;
					if (previousColumnX < lastColumnX && lastColumnX == previousColumnX + triggeredDotScriptList.Count - 1)
					{
						isLineSegmentCorrect = true;
					}
					else if (previousColumnX > lastColumnX && lastColumnX == previousColumnX - triggeredDotScriptList.Count + 1)
					{
						isLineSegmentCorrect = true;
					}
				}
			}
		}
		
		return isLineSegmentCorrect;		
	}

	/// <summary>
	/// Needs exactly one arrow and at least one dot. The arrow's own columnX and rowY are part of
	/// isAllSameX/Y. For a straight ray, a non-corner arrow passes, and a corner arrow (1, 3, 6, 8
	/// on 3x3; 1, 4, 9, 12 on 4x4) passes only with a single dot. A diagonal ray needs a corner
	/// arrow, and its dots must step one column at a time with a row span matching the dot count,
	/// or be a single dot.
	/// </summary>
	private bool CheckIsRayCorrect()
	{
		bool isRayCorrect = false;
		Debug.Log("check is ray correct");
		if (triggeredArrowScriptList.Count == 1 && triggeredDotScriptList.Count > 0)
		{
			// straight line, even 1 or more dots, but got arrow
			if (isAllSameX || isAllSameY)
			{
				Debug.Log("straight line with 1 arrow, isAllSameX: " + isAllSameX.ToString() + ", isAllSameY: " + isAllSameY.ToString());
				if (dotStyleID == "3")
				{
					if (!arrowIDList.Contains(1) && !arrowIDList.Contains(3) && !arrowIDList.Contains(6) && !arrowIDList.Contains(8))
					{
						Debug.Log("dont have corner arrows for 3x3");
						isRayCorrect = true;
					}
					// else, also need to check one dot thing
					else if (triggeredDotScriptList.Count == 1)
					{
						Debug.Log("have corner arrows for 3x3 and only 1 dot");
						isRayCorrect = true;
					}
				}
				else if (dotStyleID == "4")
				{
					if (!arrowIDList.Contains(1) && !arrowIDList.Contains(4) && !arrowIDList.Contains(9) && !arrowIDList.Contains(12))
					{
						Debug.Log("dont have corner arrows for 4x4");
						isRayCorrect = true;
					}
					// else, also need to check one dot thing
					else if (triggeredDotScriptList.Count == 1)
					{
						Debug.Log("have corner arrows for 4x4 and only 1 dot");
						isRayCorrect = true;
					}
				}
			}
			else
			{
				Debug.Log("1 arrow might be diagonal line, isAllSameX: " + isAllSameX.ToString() + ", isAllSameY: " + isAllSameY.ToString());
				bool isContainAnchorArrows = false;
				if (dotStyleID == "3")
				{
					if (arrowIDList.Contains(1) || arrowIDList.Contains(3) || arrowIDList.Contains(6) || arrowIDList.Contains(8))
					{
						Debug.Log("have corner arrows for 3x3");
						isContainAnchorArrows = true;
					}
				}
				else if (dotStyleID == "4")
				{
					if (arrowIDList.Contains(1) || arrowIDList.Contains(4) || arrowIDList.Contains(9) || arrowIDList.Contains(12))
					{
						Debug.Log("have corner arrows for 4x4");
						isContainAnchorArrows = true;
					}
				}

				if (isContainAnchorArrows)
				{
					// Find dot then
					// try to find correct arrangment
					triggeredDotScriptList.Sort((P53_TriggerScript_303 a, P53_TriggerScript_303 b) => a.columnX.CompareTo(b.columnX));
					bool isCorrectDrawing = true;
					int dotIndex = 0;
					foreach (var nodeTriggerScript in triggeredDotScriptList)
					{
						if (dotIndex > 0)
						{
							int previousColumnX = triggeredDotScriptList[dotIndex - 1].columnX;
							if (Mathf.Abs(nodeTriggerScript.columnX - previousColumnX) != 1)
							{
								isCorrectDrawing = false;
							}
						}

						dotIndex++;
					}

					if (isCorrectDrawing)
					{
						Debug.Log("correct x arrangment and got match arrow, continue checking with arrow id: " + arrowIDList[0].ToString());
						// also need to check one dot thing
						if (triggeredDotScriptList.Count == 1)
						{
							Debug.Log("only 1 dot");
							isRayCorrect = true;
						}
						else
						{
							Debug.Log("more than 1 dot");
							int previousColumnX = triggeredDotScriptList[0].rowY;
							int lastColumnX = triggeredDotScriptList[triggeredDotScriptList.Count - 1].rowY;
							if (previousColumnX < lastColumnX && lastColumnX == previousColumnX + triggeredDotScriptList.Count - 1)
							{
								isRayCorrect = true;
							}
							else if (previousColumnX > lastColumnX && lastColumnX == previousColumnX - triggeredDotScriptList.Count + 1)
							{
								isRayCorrect = true;
							}
						}		
					}
				}
			}
		}
		
		return isRayCorrect;		
	}

	/// <summary>
	/// Uses a dot registered exactly twice as the vertex. Its neighbours are found by row-major
	/// arithmetic with the grid width parsed from dotStyleID. On 3x3, vertex 5 has top 2, down 8,
	/// left 4, right 6, top-left 1, top-right 3, down-left 7 and down-right 9. A right angle is one
	/// vertical arm plus one horizontal arm, such as 5 to 2 and 5 to 4, or two diagonal arms at
	/// right angles, such as 5 to 1 and 5 to 3. The first vertex that matches ends the search.
	/// </summary>
	private bool CheckIsRightAngleCorrect()
	{
		bool isRightAngleCorrect = false;
		Debug.Log("check is right angle correct");
		int mainDotID = 0;
		int topDotID = 0;
		int downDotID = 0;
		int leftDotID = 0;
		int rightDotID = 0;
		int topLeftDotID = 0;
		int topRightDotID = 0;
		int downLeftDotID = 0;
		int downRightDotID = 0;
		int dotStyle = int.Parse(dotStyleID);
		bool[] resultArray = new bool[8];

		foreach (var triggerDotScript in triggeredDotScriptList)
		{
			// Find dot that has 2 lines
			if (triggerDotScript.totalRegisterCount == 2)
			{
				Debug.Log("dot with 2 linked: " + triggerDotScript.dotID.ToString());
				mainDotID = triggerDotScript.dotID;
				topDotID = mainDotID - dotStyle;
				downDotID = mainDotID + dotStyle;
				leftDotID = mainDotID - 1;
				rightDotID = mainDotID + 1;
				topLeftDotID = mainDotID - (dotStyle + 1);
				topRightDotID = mainDotID - (dotStyle - 1);
				downLeftDotID = mainDotID + (dotStyle - 1);
				downRightDotID = mainDotID + (dotStyle + 1);
				resultArray[0] = CheckIsContainLineString2Points(mainDotID, topDotID, leftDotID);
				resultArray[1] = CheckIsContainLineString2Points(mainDotID, topDotID, rightDotID);
				resultArray[2] = CheckIsContainLineString2Points(mainDotID, downDotID, leftDotID);
				resultArray[3] = CheckIsContainLineString2Points(mainDotID, downDotID, rightDotID);
				resultArray[4] = CheckIsContainLineString2Points(mainDotID, topLeftDotID, topRightDotID);
				resultArray[5] = CheckIsContainLineString2Points(mainDotID, topLeftDotID, downLeftDotID);
				resultArray[6] = CheckIsContainLineString2Points(mainDotID, downRightDotID, topRightDotID);
				resultArray[7] = CheckIsContainLineString2Points(mainDotID, downRightDotID, downLeftDotID);
				for (int ii = 0; ii < resultArray.Length; ii++)
				{
					if (resultArray[ii])
					{
						isRightAngleCorrect = true;
						break;
					}
				}

				if (isRightAngleCorrect)
				{
					// At least 1 is enough
					Debug.Log("found dot with 2 linked: " + triggerDotScript.dotID.ToString());
					break;
				}
			}
		}

		return isRightAngleCorrect;
	}

	/// <summary>
	/// Same vertex search as the right-angle check, but an acute angle pairs an orthogonal arm with
	/// the diagonal beside it, 45 degrees apart. On 3x3 with vertex 5, segments to 2 and to 1
	/// match.
	/// </summary>
	private bool CheckIsAcuteAngleCorrect()
	{
		bool isAcuteAngleCorrect = false;
		Debug.Log("check is acute angle correct");
		int mainDotID = 0;
		int topDotID = 0;
		int downDotID = 0;
		int leftDotID = 0;
		int rightDotID = 0;
		int topLeftDotID = 0;
		int topRightDotID = 0;
		int downLeftDotID = 0;
		int downRightDotID = 0;
		int dotStyle = int.Parse(dotStyleID);
		bool[] resultArray = new bool[8];

		foreach (var triggerDotScript in triggeredDotScriptList)
		{
			if (triggerDotScript.totalRegisterCount == 2)
			{
				Debug.Log("dot with 2 linked: " + triggerDotScript.dotID.ToString());
				mainDotID = triggerDotScript.dotID;
				topDotID = mainDotID - dotStyle;
				downDotID = mainDotID + dotStyle;
				leftDotID = mainDotID - 1;
				rightDotID = mainDotID + 1;
				topLeftDotID = mainDotID - (dotStyle + 1);
				topRightDotID = mainDotID - (dotStyle - 1);
				downLeftDotID = mainDotID + (dotStyle - 1);
				downRightDotID = mainDotID + (dotStyle + 1);
				resultArray[0] = CheckIsContainLineString2Points(mainDotID, topDotID, topLeftDotID);
				resultArray[1] = CheckIsContainLineString2Points(mainDotID, topDotID, topRightDotID);
				resultArray[2] = CheckIsContainLineString2Points(mainDotID, downDotID, downLeftDotID);
				resultArray[3] = CheckIsContainLineString2Points(mainDotID, downDotID, downRightDotID);
				resultArray[4] = CheckIsContainLineString2Points(mainDotID, leftDotID, topLeftDotID);
				resultArray[5] = CheckIsContainLineString2Points(mainDotID, leftDotID, downLeftDotID);
				resultArray[6] = CheckIsContainLineString2Points(mainDotID, rightDotID, topRightDotID);
				resultArray[7] = CheckIsContainLineString2Points(mainDotID, rightDotID, downRightDotID);
				for (int ii = 0; ii < resultArray.Length; ii++)
				{
					if (resultArray[ii])
					{
						isAcuteAngleCorrect = true;
						break;
					}
				}

				if (isAcuteAngleCorrect)
				{
					// At least 1 is enough
					Debug.Log("found dot with 2 linked: " + triggerDotScript.dotID.ToString());
					break;
				}
			}
		}

		return isAcuteAngleCorrect;
	}

	/// <summary>
	/// Same vertex search, but an obtuse angle pairs an orthogonal arm with the diagonal on the far
	/// side, 135 degrees apart. On 3x3 with vertex 5, segments to 2 and to 7 match.
	/// </summary>
	private bool CheckIsObtuseAngleCorrect()
	{
		bool isObtuseAngleCorrect = false;
		Debug.Log("check is obtuse angle correct");
		int mainDotID = 0;
		int topDotID = 0;
		int downDotID = 0;
		int leftDotID = 0;
		int rightDotID = 0;
		int topLeftDotID = 0;
		int topRightDotID = 0;
		int downLeftDotID = 0;
		int downRightDotID = 0;
		int dotStyle = int.Parse(dotStyleID);
		bool[] resultArray = new bool[8];

		foreach (var triggerDotScript in triggeredDotScriptList)
		{
			if (triggerDotScript.totalRegisterCount == 2)
			{
				Debug.Log("dot with 2 linked: " + triggerDotScript.dotID.ToString());
				mainDotID = triggerDotScript.dotID;
				topDotID = mainDotID - dotStyle;
				downDotID = mainDotID + dotStyle;
				leftDotID = mainDotID - 1;
				rightDotID = mainDotID + 1;
				topLeftDotID = mainDotID - (dotStyle + 1);
				topRightDotID = mainDotID - (dotStyle - 1);
				downLeftDotID = mainDotID + (dotStyle - 1);
				downRightDotID = mainDotID + (dotStyle + 1);
				resultArray[0] = CheckIsContainLineString2Points(mainDotID, topDotID, downLeftDotID);
				resultArray[1] = CheckIsContainLineString2Points(mainDotID, topDotID, downRightDotID);
				resultArray[2] = CheckIsContainLineString2Points(mainDotID, downDotID, topLeftDotID);
				resultArray[3] = CheckIsContainLineString2Points(mainDotID, downDotID, topRightDotID);
				resultArray[4] = CheckIsContainLineString2Points(mainDotID, leftDotID, topRightDotID);
				resultArray[5] = CheckIsContainLineString2Points(mainDotID, leftDotID, downRightDotID);
				resultArray[6] = CheckIsContainLineString2Points(mainDotID, rightDotID, topLeftDotID);
				resultArray[7] = CheckIsContainLineString2Points(mainDotID, rightDotID, downLeftDotID);
				for (int ii = 0; ii < resultArray.Length; ii++)
				{
					if (resultArray[ii])
					{
						isObtuseAngleCorrect = true;
						break;
					}
				}

				if (isObtuseAngleCorrect)
				{
					// At least 1 is enough
					Debug.Log("found dot with 2 linked: " + triggerDotScript.dotID.ToString());
					break;
				}
			}
		}

		return isObtuseAngleCorrect;
	}

	/// <summary>
	/// With no dot registered more than twice, it looks for two diagonals crossing inside one grid
	/// cell: main to main + width + 1, and main + 1 to main + width. On 4x4 with main 1, that is
	/// "1:6" with "2:5". Otherwise it uses the last over-registered dot as the centre. It then
	/// needs three arms from that centre: one orthogonal arm with the two perpendicular to it, or
	/// three diagonal arms.
	/// </summary>
	private bool CheckIsPerpendicularCorrect(int in_possiblePerpendicularIntersectPoint, int in_perpendicularID)
	{
		bool isPerpendicularCorrect = false;
		Debug.Log("check is perpendicular correct, possible point count: " + in_possiblePerpendicularIntersectPoint.ToString() + ", perpendicularID: " + in_perpendicularID.ToString());
		if (in_possiblePerpendicularIntersectPoint == 0)
		{
			Debug.Log("no point of possible intersection");
			int dotStyle = int.Parse(dotStyleID);
			foreach (var triggerDotScript in triggeredDotScriptList)
			{
				int mainDotID = triggerDotScript.dotID;
				int bottomDotID = mainDotID + dotStyle + 1;
				int rightDotID = mainDotID + 1;
				int topDotID = rightDotID + dotStyle - 1;
				string firstLineString = mainDotID.ToString() + ":" + bottomDotID.ToString();
				string firstLineCheckString = bottomDotID.ToString() + ":" + mainDotID.ToString();
				string secondLineString = rightDotID.ToString() + ":" + topDotID.ToString();
				string secondLineCheckString = topDotID.ToString() + ":" + rightDotID.ToString();
				if ((lineStringList.Contains(firstLineString) || lineStringList.Contains(firstLineCheckString)) && (lineStringList.Contains(secondLineString) || lineStringList.Contains(secondLineCheckString)))
				{
					isPerpendicularCorrect = true;
					break;
				}
			}
		}
		else
		{
			Debug.Log("got point of possible intersection");
			int dotStyle = int.Parse(dotStyleID);
			int mainDotID = in_perpendicularID;
			int topDotID = mainDotID - dotStyle;
			int downDotID = mainDotID + dotStyle;
			int leftDotID = mainDotID - 1;
			int rightDotID = mainDotID + 1;
			int topLeftDotID = mainDotID - (dotStyle + 1);
			int topRightDotID = mainDotID - (dotStyle - 1);
			int downLeftDotID = mainDotID + (dotStyle - 1);
			int downRightDotID = mainDotID + (dotStyle + 1);
			Debug.Log("mainDotID: " + mainDotID.ToString() + ", top: " + topDotID.ToString() + ", down: " + downDotID.ToString() + ", left: " + leftDotID.ToString() + ", right: " + rightDotID.ToString());
			Debug.Log("topLeft: " + topLeftDotID.ToString() + ", topRight: " + topRightDotID.ToString() + ", downLeft: " + downLeftDotID.ToString() + ", downRight: " + downRightDotID.ToString());
			bool[] resultArray = new bool[8];
			resultArray[0] = CheckIsContainLineString3Points(mainDotID, topDotID, leftDotID, rightDotID);
			resultArray[1] = CheckIsContainLineString3Points(mainDotID, downDotID, leftDotID, rightDotID);
			resultArray[2] = CheckIsContainLineString3Points(mainDotID, leftDotID, topDotID, downDotID);
			resultArray[3] = CheckIsContainLineString3Points(mainDotID, rightDotID, topDotID, downDotID);
			resultArray[4] = CheckIsContainLineString3Points(mainDotID, topLeftDotID, topRightDotID, downRightDotID);
			resultArray[5] = CheckIsContainLineString3Points(mainDotID, topLeftDotID, downLeftDotID, downRightDotID);
			resultArray[6] = CheckIsContainLineString3Points(mainDotID, topRightDotID, downLeftDotID, downRightDotID);
			resultArray[7] = CheckIsContainLineString3Points(mainDotID, topLeftDotID, topRightDotID, downLeftDotID);
			for (int ii = 0; ii < resultArray.Length; ii++)
			{
				if (resultArray[ii])
				{
					isPerpendicularCorrect = true;
					break;
				}
			}
		}

		return isPerpendicularCorrect;
	}

	/// <summary>
	/// Reached only after the 4x4 guard. It accepts the four arrows of two straight lines in the
	/// same direction: arrows 2 and 10 with 3 and 11, or arrows 5 and 6 with 7 and 8. These are the
	/// pairs CheckIsLineCorrect accepts as straight lines.
	/// </summary>
	private bool CheckIsParallelCorrect()
	{
		bool isParallelCorrect = false;
		Debug.Log("check is parallel correct");
		if (arrowIDList.Contains(2) && arrowIDList.Contains(3) && arrowIDList.Contains(10) && arrowIDList.Contains(11))
		{
			isParallelCorrect = true;
		}
		else if (arrowIDList.Contains(5) && arrowIDList.Contains(6) && arrowIDList.Contains(7) && arrowIDList.Contains(8))
		{
			isParallelCorrect = true;
		}

		return isParallelCorrect;
	}

    /// <summary>
    /// Target shape for JsonConvert: the response carries a data object, and that object holds the
    /// question list.
    /// </summary>
    public class JsonResponse_P303 : JsonResponse
    {
        public ResponseData_P303 data { get; set; }
    }

    public class ResponseData_P303 : ResponseData
    {
        public List<ResponseQuestion_P303> questions { get; set; }
    }

    public class ResponseQuestion_P303 : ResponseQuestion
    {
    	/// <summary>
    	/// question_param_1 is "3" or "4" and selects the grid. question_param_2 is the hint text,
    	/// localized and shown on both hint labels.
    	/// </summary>
    	public string question_param_1; 	// DotType X-Y
    	public string question_param_2; 	// Hint
    }
}
