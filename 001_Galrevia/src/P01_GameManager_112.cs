/*
 * Runs a Unity sushi minigame in which the player puts triangle, quadrilateral, pentagon and
 * hexagon sushi into a bowl to match a question's count of each shape. OnStart caches components
 * and localized words and builds five tutorial questions. InitializeQuestion then resets the
 * scene, loads a tutorial or server question, and a coroutine reveals the screen and starts the
 * belt. FixedUpdate moves the belt and bowl through a small set of flags. A submit, the bowl
 * reaching its end point, or the timer running out calls OnAnswerSubmitted. That method compares
 * the per-shape counters kept by GenerateSushiInBowl with the answer, then plays feedback and
 * records the result before moving on.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class P01_GameManager_112 : GameManager_ZapZapMath
{
	/// <summary>
	/// Filled by DeserializeObjectFromJson; GetCurrentQuestion reads its question list only while
	/// useDummyData is false.
	/// </summary>
	private JsonResponse_P112 questionData;

	/// <summary>
	/// The five tutorial questions built by GenerateDummyQuestions in OnStart; GetCurrentQuestion
	/// indexes it with the same question index as the server list.
	/// </summary>
	private List<ResponseQuestion_P112> dummyQuestionList;

	/// <summary>
	/// The active question. Its questions field sets how many of each shape are spawned, and its
	/// answers field sets the counts the player must serve. All values are numeric strings.
	/// </summary>
	private ResponseQuestion_P112 currentQuestionClass = new ResponseQuestion_P112();

	private int tutorialIndex;

	/// <summary>
	/// Tutorial steps are used by index: 0 is the drag hint, 1 the submit hint, and 2 the success
	/// panel. The list must hold at least three entries.
	/// </summary>
	public List<GameObject> tutorialStepObjectList = new List<GameObject>();

	public UILabel storyLabelClass;

	public UILabel continueGameLabelClass;

	/// <summary>
	/// Despite the name this is a single string, used as a localization key in OnStart.
	/// </summary>
	private string storyTextArray = "Mathling! Some of the staff have fallen sick, you need to help prepare the sushi!";

	public GameObject tutorialMainParent;

	public GameObject tapAnywhereContainer;

	/// <summary>
	/// This text and the three strings after it are passed to GameSetting.GetLocalizedString as
	/// keys, not shown directly.
	/// </summary>
	private string tutorialText1 = "Drag the right sushi into the bowl based on the question above.";

	private string tutorialText2 = "Tap 'Submit' to submit your answer.";

	private string tutorialWrongFeedbackString = "That's not right. Try again.";

	private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

	public UILabel tutorial1Label;

	public UILabel tutorial2Label;

	public List<GameObject> tutorialHighlightList = new List<GameObject>();

	/// <summary>
	/// Set true when a tutorial question starts. While true, submit evaluates at once, and
	/// FixedUpdate leaves the reset button hidden when the bowl arrives.
	/// </summary>
	public bool isInteractiveTutorial;

	public bool isCorrect;

	public int resultID;

	public int currentQuestionId;

	/// <summary>
	/// Keeps the tutorial from moving to the submit step more than once per tutorial question.
	/// </summary>
	public bool isTutorialAnswered;

	/// <summary>
	/// Remembers that the pause panel was seen open, so Update calls the resume handler only once
	/// when the panel shrinks again.
	/// </summary>
	private bool isPausePanelOn;

	private ResponseQuestion_P112 dummyQuestion1 = new ResponseQuestion_P112();

	private ResponseQuestion_P112 dummyQuestion2 = new ResponseQuestion_P112();

	private ResponseQuestion_P112 dummyQuestion3 = new ResponseQuestion_P112();

	private ResponseQuestion_P112 dummyQuestion4 = new ResponseQuestion_P112();

	private ResponseQuestion_P112 dummyQuestion5 = new ResponseQuestion_P112();

	public string userAnswerString;

	public GameObject pauseMenuPanel;

	public GameObject resetButtonObject;

	public GameObject submitButtonObject;

	public GameObject questionLabelObject;

	public GameObject blackCoverSpriteObject;

	/// <summary>
	/// Fifteen belt segments, laid out 190 units apart by SetSushiBeltObjectPosition and scrolled
	/// and wrapped by RunSushiBeltTransition.
	/// </summary>
	public GameObject[] sushiBeltObjectArray = new GameObject[15];

	public GameObject chefObject;

	/// <summary>
	/// Each shape has a pool of five sushi for the belt. The Generate…InSelection methods turn on
	/// the first N, so a question's count for a shape must not exceed the pool length.
	/// </summary>
	public GameObject[] sushiTriangleObjectArray = new GameObject[5];

	public GameObject[] sushiHexagonObjectArray = new GameObject[5];

	public GameObject[] sushiQuadObjectArray = new GameObject[5];

	public GameObject[] sushiPentagonObjectArray = new GameObject[5];

	private Animator chefAnimator;

	/// <summary>
	/// isMovingSushiBelt and isQuestioning must both be true for the fast intro movement.
	/// isMovingFast is cleared once the bowl reaches x 0. isMovingToFeedback drives the exit
	/// movement after a submit.
	/// </summary>
	public bool isMovingSushiBelt;

	public bool isMovingFast;

	public bool isMovingToFeedback;

	public bool isQuestioning;

	public string questionString;

	/// <summary>
	/// Turns on the per-question countdown; without it the timer UI is hidden and Update never
	/// counts down.
	/// </summary>
	public bool isGotTimer;

	public bool isCountingTimer;

	public GameObject timerObjectParent;

	public GameObject timerSlotSpriteObject;

	public float timerPerQuestion;

	/// <summary>
	/// Counts down from timerPerQuestion in Update; when it reaches zero or below, the answer is
	/// submitted.
	/// </summary>
	public float currentTimerCountdown;

	public Sprite sushiTriangleSprite;

	public Sprite sushiQuadSprite;

	public Sprite sushiPentagonSprite;

	public Sprite sushiHexagonSprite;

	public GameObject sushiObjectsParent;

	public GameObject servedSushiObjectsParent;

	public GameObject sushiBowlParentObject;

	public GameObject activatedServedSushiParent;

	public GameObject sushiObjectGeneratedPoint;

	public GameObject servedSushiGeneratedPoint;

	public GameObject sushiBowlGeneratedPoint;

	/// <summary>
	/// Served sushi pools, indexed by the current per-shape counter in GenerateSushiInBowl. A sixth
	/// serve of one shape would index past these five slots.
	/// </summary>
	public GameObject[] servedSushiTriangleArray = new GameObject[5];

	public GameObject[] servedSushiHexagonArray = new GameObject[5];

	public GameObject[] servedSushiQuadArray = new GameObject[5];

	public GameObject[] servedSushiPentagonArray = new GameObject[5];

	public GameObject sushiBeltLeftPoint;

	/// <summary>
	/// Captured in OnStart from sushiBeltLeftPoint. Segment 0 starts here, and any segment found to
	/// the right of this x wraps back behind the others.
	/// </summary>
	private Vector3 leftBoundryPoint;

	public GameObject sushiBowlCapObject;

	public GameObject correctAnswerPanelObject;

	/// <summary>
	/// Two rows of the correct-answer panel. Each row shows one shape repeated up to five times, so
	/// at most two shape types can be shown.
	/// </summary>
	public GameObject[] displayedAnswer1ObjectArray = new GameObject[5];

	public GameObject[] displayedAnswer2ObjectArray = new GameObject[5];

	/// <summary>
	/// Player's served counts per shape. They are zeroed by ResetQuestion and
	/// ResetQuestionForTutorial, increased by GenerateSushiInBowl, and compared as strings with the
	/// answers.
	/// </summary>
	private int totalUserTriangleSushi;

	private int totalUserQuadSushi;

	private int totalUserPentagonSushi;

	private int totalUserHexagonSushi;

	public AudioClip generateNewSushiAudio;

	public AudioClip bowlClosedAudio;

	/// <summary>
	/// Four clips; Random.Range(0, 4) with ints excludes 4, so it always picks index 0 to 3.
	/// </summary>
	public AudioClip[] serveSushiAudioArray = new AudioClip[4];

	public AudioClip vomitAudio;

	public AudioClip happyAudio;

	public AudioSource sfxAudioSource;

	public AudioSource timerAudioSource;

	/// <summary>
	/// Component caches parallel to the sushi object arrays, filled in OnStart.
	/// </summary>
	private P01_Sushimetry_K_SushiScript[] sushiTriangleScriptArray = new P01_Sushimetry_K_SushiScript[5];

	private P01_Sushimetry_K_SushiScript[] sushiHexagonScriptArray = new P01_Sushimetry_K_SushiScript[5];

	private P01_Sushimetry_K_SushiScript[] sushiQuadScriptArray = new P01_Sushimetry_K_SushiScript[5];

	private P01_Sushimetry_K_SushiScript[] sushiPentagonScriptArray = new P01_Sushimetry_K_SushiScript[5];

	private UI2DSprite[] displayedAnswer1SpriteClassArray = new UI2DSprite[5];

	private UI2DSprite[] displayedAnswer2SpriteClassArray = new UI2DSprite[5];

	/// <summary>
	/// Localized words cached in OnStart and swapped into the English question text by
	/// SetUpLocalizedQuestionLabel.
	/// </summary>
	private string localizedAnd;

	private string localizedTriangle;

	private string localizedTriangles;

	private string localizedPentagon;

	private string localizedPentagons;

	private string localizedHexagon;

	private string localizedHexagons;

	private string localizedQuadrilateral;

	private string localizedQuadrilaterals;

	/// <summary>
	/// Parses the question payload with Json.NET into the nested types at the end of this class.
	/// </summary>
	protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P112>(jsonString);
	}

	protected override ResponseData GetQuestionResponseData()
	{
		return questionData.data;
	}

	/// <summary>
	/// useDummyData must be set before calling; SetUpDummyQuestion and SetUpRealQuestion set it
	/// just before they call this method.
	/// </summary>
	protected ResponseQuestion_P112 GetCurrentQuestion()
	{
		if (!useDummyData)
		{
			return questionData.data.questions[GetCurrentQuestionIndex()];
		}
		return dummyQuestionList[GetCurrentQuestionIndex()];
	}

	protected override void OnStart()
	{
		// Sets up per-session state. The component caches and dummy questions are filled here,
		// before any question initialisation reads them.
		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
		isInteractiveTutorial = false;
		isCorrect = false;
		ResetCurrentQuestionIndex();
		currentQuestionId = GetCurrentQuestionIndex();
		localizedAnd = GameSetting.GetLocalizedString("and");
		localizedTriangle = GameSetting.GetLocalizedString("Triangle");
		localizedTriangles = GameSetting.GetLocalizedString("Triangles");
		localizedPentagon = GameSetting.GetLocalizedString("Pentagon");
		localizedPentagons = GameSetting.GetLocalizedString("Pentagons");
		localizedHexagon = GameSetting.GetLocalizedString("Hexagon");
		localizedHexagons = GameSetting.GetLocalizedString("Hexagons");
		localizedQuadrilateral = GameSetting.GetLocalizedString("Quadrilateral");
		localizedQuadrilaterals = GameSetting.GetLocalizedString("Quadrilaterals");
		isMovingSushiBelt = false;
		isQuestioning = false;
		// Must be read before SetSushiBeltObjectPosition, which places segment 0 at this point.
		leftBoundryPoint = sushiBeltLeftPoint.transform.localPosition;
		SetSushiBeltObjectPosition();
		sushiBowlParentObject.SetActive(false);
		ResetAllSushiPosition();
		if (isGotTimer)
		{
			timerObjectParent.SetActive(true);
		}
		else
		{
			timerObjectParent.SetActive(false);
		}
		isCountingTimer = false;
		timerAudioSource.Stop();
		// The panel stays active; between questions it is hidden by placing it at x -2000 in
		// ResetObjectsBeforeQuestion.
		correctAnswerPanelObject.SetActive(true);
		// The loop length comes from displayedAnswer1ObjectArray but also indexes the second-row
		// arrays, so all four arrays need the same length.
		for (int i = 0; i < displayedAnswer1ObjectArray.Length; i++)
		{
			displayedAnswer1SpriteClassArray[i] = displayedAnswer1ObjectArray[i].GetComponent<UI2DSprite>();
			displayedAnswer2SpriteClassArray[i] = displayedAnswer2ObjectArray[i].GetComponent<UI2DSprite>();
		}
		// The triangle array length bounds all four shape arrays, so every pool must be at least
		// as long.
		for (int j = 0; j < sushiTriangleObjectArray.Length; j++)
		{
			sushiTriangleScriptArray[j] = sushiTriangleObjectArray[j].GetComponent<P01_Sushimetry_K_SushiScript>();
			sushiQuadScriptArray[j] = sushiQuadObjectArray[j].GetComponent<P01_Sushimetry_K_SushiScript>();
			sushiPentagonScriptArray[j] = sushiPentagonObjectArray[j].GetComponent<P01_Sushimetry_K_SushiScript>();
			sushiHexagonScriptArray[j] = sushiHexagonObjectArray[j].GetComponent<P01_Sushimetry_K_SushiScript>();
		}
		chefAnimator = chefObject.GetComponent<Animator>();
		storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray);
		continueGameLabelClass.text = GameSetting.GetLocalizedString(tutorialCorrectFeedbackString);
		// The scene starts fully covered; the initializing coroutines tween this cover to scale 0
		// to reveal the belt.
		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive(true);
		GenerateDummyQuestions();
		OffAllInteractiveTutorialObjects();
		// Buttons stay hidden until the bowl has arrived or the play coroutine turns them on.
		OnOffButtons(in_isOn: false);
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
	/// In the tutorial it loads a dummy question and starts the tutorial animation. During play it loads the question and starts the belt
	/// after the cover opens.
	/// </summary>
	protected override void InitializeQuestion()
	{
		Debug.Log("initialize question for state" + GetCurrentGameStatus());
		// This reset runs before the question is loaded, because it hides the answer rows that
		// SetUpQuestionDetail then turns back on.
		ResetObjectsBeforeQuestion();
		if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
		{
			// isTutorialAnswered is cleared so GenerateSushiInBowl can advance the tutorial once
			// for this question.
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
		// InitializeQuestion branches on GetCurrentGameStatus, so it runs after StartGame.
		StartGame();
		InitializeQuestion();
	}

	/// <summary>
	/// Reached from the tutorial submit button, from FixedUpdate when the bowl passes x 1300, and
	/// from Update when the timer expires. Clearing isCountingTimer first stops Update from calling
	/// it again on later frames. The answer is correct only when all four counters, turned into
	/// strings, equal the answer strings. For example, tutorial question 1 expects "3", "1", "0",
	/// "0", so 3 triangles plus 1 quadrilateral passes. In any status other than play or tutorial,
	/// nothing is evaluated further.
	/// </summary>
	protected override void OnAnswerSubmitted()
	{
		isCountingTimer = false;
		timerAudioSource.Stop();
		OnOffButtons(in_isOn: false);
		isCorrect = false;
		// This text is stored as the recorded answer by RunAnimationOfSubmittingAnswer.
		userAnswerString = "hexagon: " + totalUserHexagonSushi + ", quad: " + totalUserQuadSushi + ", pentagon: " + totalUserPentagonSushi + ", triangle: " + totalUserTriangleSushi;
		Debug.Log("check user answer: " + userAnswerString);
		if (totalUserTriangleSushi.ToString() == currentQuestionClass.answers.angle3 && totalUserQuadSushi.ToString() == currentQuestionClass.answers.angle4 && totalUserPentagonSushi.ToString() == currentQuestionClass.answers.angle5 && totalUserHexagonSushi.ToString() == currentQuestionClass.answers.angle6)
		{
			isCorrect = true;
		}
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

	protected override void RunNextQuestionAnimation()
	{
		Debug.Log("run next question animation");
		InitializeQuestion();
	}

	/// <summary>
	/// Builds five tutorial questions. In each, questions gives the belt counts and answers gives
	/// the target counts. angle3 to angle6 map to triangle, quadrilateral, pentagon and hexagon, as
	/// ResetQuestion shows. For example, question 5 offers 4 triangles, 4 pentagons and 4 hexagons
	/// and expects 3 triangles and 2 hexagons. Each question text spells out its answers.
	/// </summary>
	protected override void GenerateDummyQuestions()
	{
		dummyQuestionList = new List<ResponseQuestion_P112>();
		dummyQuestion1.id = "1";
		dummyQuestion1.difficulty = "1";
		dummyQuestion1.question = "3 Triangles and 1 Quadrilateral";
		dummyQuestion1.questions = new P112questions();
		dummyQuestion1.answers = new P112questions();
		dummyQuestion1.questions.angle3 = "4";
		dummyQuestion1.questions.angle4 = "4";
		dummyQuestion1.questions.angle5 = "4";
		dummyQuestion1.questions.angle6 = "0";
		dummyQuestion1.answers.angle3 = "3";
		dummyQuestion1.answers.angle4 = "1";
		dummyQuestion1.answers.angle5 = "0";
		dummyQuestion1.answers.angle6 = "0";
		dummyQuestion2.id = "2";
		dummyQuestion2.difficulty = "2";
		dummyQuestion2.question = "2 Triangles and 2 Pentagons";
		dummyQuestion2.questions = new P112questions();
		dummyQuestion2.answers = new P112questions();
		dummyQuestion2.questions.angle3 = "4";
		dummyQuestion2.questions.angle4 = "0";
		dummyQuestion2.questions.angle5 = "4";
		dummyQuestion2.questions.angle6 = "4";
		dummyQuestion2.answers.angle3 = "2";
		dummyQuestion2.answers.angle4 = "0";
		dummyQuestion2.answers.angle5 = "2";
		dummyQuestion2.answers.angle6 = "0";
		dummyQuestion3.id = "3";
		dummyQuestion3.difficulty = "3";
		dummyQuestion3.question = "2 Quadrilaterals and 2 Hexagons";
		dummyQuestion3.questions = new P112questions();
		dummyQuestion3.answers = new P112questions();
		dummyQuestion3.questions.angle3 = "3";
		dummyQuestion3.questions.angle4 = "3";
		dummyQuestion3.questions.angle5 = "3";
		dummyQuestion3.questions.angle6 = "3";
		dummyQuestion3.answers.angle3 = "0";
		dummyQuestion3.answers.angle4 = "2";
		dummyQuestion3.answers.angle5 = "0";
		dummyQuestion3.answers.angle6 = "2";
		dummyQuestion4.id = "4";
		dummyQuestion4.difficulty = "4";
		dummyQuestion4.question = "2 Pentagons and 2 Hexagons";
		dummyQuestion4.questions = new P112questions();
		dummyQuestion4.answers = new P112questions();
		dummyQuestion4.questions.angle3 = "3";
		dummyQuestion4.questions.angle4 = "3";
		dummyQuestion4.questions.angle5 = "3";
		dummyQuestion4.questions.angle6 = "3";
		dummyQuestion4.answers.angle3 = "0";
		dummyQuestion4.answers.angle4 = "0";
		dummyQuestion4.answers.angle5 = "2";
		dummyQuestion4.answers.angle6 = "2";
		dummyQuestion5.id = "5";
		dummyQuestion5.difficulty = "5";
		dummyQuestion5.question = "3 Triangles and 2 Hexagons";
		dummyQuestion5.questions = new P112questions();
		dummyQuestion5.answers = new P112questions();
		dummyQuestion5.questions.angle3 = "4";
		dummyQuestion5.questions.angle4 = "0";
		dummyQuestion5.questions.angle5 = "4";
		dummyQuestion5.questions.angle6 = "4";
		dummyQuestion5.answers.angle3 = "3";
		dummyQuestion5.answers.angle4 = "0";
		dummyQuestion5.answers.angle5 = "0";
		dummyQuestion5.answers.angle6 = "2";
		dummyQuestionList.Add(dummyQuestion1);
		dummyQuestionList.Add(dummyQuestion2);
		dummyQuestionList.Add(dummyQuestion3);
		dummyQuestionList.Add(dummyQuestion4);
		dummyQuestionList.Add(dummyQuestion5);
	}

	private void Update()
	{
		// Pause is detected by polling the panel's scale, not by an event. While the scale is
		// above 0.2, colliders are turned off on every frame. The first frame below 0.2 after that
		// triggers resume once. A scale of exactly 0.2 matches neither branch.
		if (pauseMenuPanel.transform.localScale.x > 0.2f)
		{
			OnClickPauseMenuButton();
			isPausePanelOn = true;
		}
		else if (pauseMenuPanel.transform.localScale.x < 0.2f && isPausePanelOn)
		{
			isPausePanelOn = false;
			OnClickResumeGameButton();
		}
		if (isGotTimer && isCountingTimer)
		{
			currentTimerCountdown -= Time.deltaTime;
			// The fill is the fraction of time left. For example, with a 10 s limit and 2.5 s
			// gone, 7.5 / 10 gives 0.75.
			timerSlotSpriteObject.GetComponent<UI2DSprite>().fillAmount = currentTimerCountdown / timerPerQuestion;
			if (currentTimerCountdown <= 0f)
			{
				OnAnswerSubmitted();
			}
		}
	}

	/// <summary>
	/// Physics-step movement. In the fast phase, the belt and bowl move 30 units per step until the
	/// bowl's local x reaches 0. Then the buttons appear and fast mode ends, so the bowl stops. The
	/// non-fast branch moves nothing.
	/// </summary>
	private void FixedUpdate()
	{
		if (isMovingSushiBelt && isQuestioning)
		{
			if (isMovingFast)
			{
				RunSushiBeltTransition(30f);
				RunSushiBowlTransition(30f);
				if (sushiBowlParentObject.transform.localPosition.x >= 0f)
				{
					// The reset button is only brought back outside the interactive tutorial;
					// OnOffButtons then shows submit.
					if (!isInteractiveTutorial)
					{
						resetButtonObject.SetActive(value: true);
						resetButtonObject.GetComponent<UI2DSprite>().color = UnityEngine.Color.white;
					}
					OnOffButtons(in_isOn: true);
					isMovingFast = false;
				}
			}
			else if (!isMovingFast)
			{
			}
			// If the bowl reaches x 1300 while still questioning, all movement flags clear and the
			// answer is submitted.
			if (sushiBowlParentObject.transform.localPosition.x >= 1300f)
			{
				isQuestioning = false;
				isMovingFast = false;
				isMovingSushiBelt = false;
				isMovingToFeedback = false;
				OnAnswerSubmitted();
			}
		}
		// After a play-mode submit, the belt and bowl move 50 units per step until the bowl
		// reaches x 1300, and only then is the answer evaluated. From x 0 this takes 26 steps.
		if (isMovingToFeedback)
		{
			RunSushiBeltTransition(50f);
			RunSushiBowlTransition(50f);
			if (sushiBowlParentObject.transform.localPosition.x >= 1300f)
			{
				isMovingToFeedback = false;
				OnAnswerSubmitted();
			}
		}
	}

	/// <summary>
	/// Does anything only while tutorial step 0 is showing. It moves to the submit step just as
	/// serving two sushi does.
	/// </summary>
	public void OnClickTapAnywhereContainer()
	{
		if (tutorialStepObjectList[0].activeSelf)
		{
			tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
			tutorialStepObjectList[0].SetActive(value: false);
			tutorialStepObjectList[1].SetActive(value: true);
			tapAnywhereContainer.SetActive(value: false);
			OnOffButtons(in_isOn: true);
		}
	}

	/// <summary>
	/// Hides every tutorial object before starting real play.
	/// </summary>
	public void OnClickContinueGameButton()
	{
		OffAllInteractiveTutorialObjects();
		ProceedToPlayingGame();
	}

	/// <summary>
	/// Starts real play directly, without hiding the tutorial objects the way the continue button
	/// does.
	/// </summary>
	public void OnClickOffHintButton()
	{
		ProceedToPlayingGame();
	}

	/// <summary>
	/// In play, the bowl cap grows from 0.1 to full scale and drops from y 300 to 160. Then
	/// isMovingToFeedback lets FixedUpdate carry the bowl off screen before OnAnswerSubmitted runs.
	/// In the tutorial, the answer is evaluated at once.
	/// </summary>
	public void OnClickSubmitButton()
	{
		Debug.Log("pressing submit button");
		OnOffButtons(in_isOn: false);
		if (!isInteractiveTutorial)
		{
			sushiBowlCapObject.SetActive(value: true);
			TweenScale.Begin(sushiBowlCapObject, 0.1f, new Vector3(1f, 1f, 1f));
			TweenPosition.Begin(sushiBowlCapObject, 0.3f, new Vector3(0f, 160f, 0f));
			sfxAudioSource.PlayOneShot(bowlClosedAudio);
			isQuestioning = false;
			isMovingFast = false;
			isMovingSushiBelt = false;
			isCountingTimer = false;
			isMovingToFeedback = true;
		}
		else
		{
			OnAnswerSubmitted();
		}
	}

	/// <summary>
	/// Clears the bowl and respawns the belt sushi for the current question through ResetQuestion.
	/// </summary>
	public void OnClickResetButton()
	{
		Debug.Log("pressing reset button");
		ResetQuestion();
	}

	/// <summary>
	/// Turns off colliders on every active object tagged "One" (belt sushi) and "Two" (served
	/// sushi). Objects without the matching script are skipped. If no served sushi exist, the
	/// method returns early.
	/// </summary>
	public void OnClickPauseMenuButton()
	{
		GameObject[] previousSushiArray = GameObject.FindGameObjectsWithTag("One");
		if (previousSushiArray.Length != 0)
		{
			foreach (GameObject eachObject in previousSushiArray)
			{
				P01_Sushimetry_K_SushiScript script = eachObject.GetComponent<P01_Sushimetry_K_SushiScript>();
				if (script != null)
				{
					eachObject.GetComponent<P01_Sushimetry_K_SushiScript>().OnOffCollider(in_isActivating: false);
				}
			}
		}
		GameObject[] previousServedSushiArray = GameObject.FindGameObjectsWithTag("Two");
		if (previousServedSushiArray.Length == 0)
		{
			return;
		}
		foreach (GameObject eachObject in previousServedSushiArray)
		{
			P01_Sushimetry_K_ServedSushiScript script = eachObject.GetComponent<P01_Sushimetry_K_ServedSushiScript>();
			if (script != null)
			{
				eachObject.GetComponent<P01_Sushimetry_K_ServedSushiScript>().OnOffCollider(in_isActivating: false);
			}
		}
	}

	public void OnClickResumeGameButton()
	{
		// Colliders come back after the coroutine's one-second delay, not at once.
		StartCoroutine(StartResumeSushiColliderAnimation());
	}

	/// <summary>
	/// FindGameObjectsWithTag returns only active objects, so only sushi on screen are reset and
	/// hidden. Colliders are switched off first. Unlike the pause handlers, there is no null check
	/// here, so every tagged object must carry the matching script.
	/// </summary>
	private void ResetAllSushiPosition()
	{
		OnOffSushiCollider(in_isActivating: false);
		OnOffServedSushiCollider(in_isActivating: false);
		GameObject[] previousSushiArray = GameObject.FindGameObjectsWithTag("One");
		foreach (GameObject eachObject in previousSushiArray)
		{
			eachObject.GetComponent<P01_Sushimetry_K_SushiScript>().ResetToInitialPosition();
			eachObject.SetActive(value: false);
		}
		GameObject[] previousServedSushiArray = GameObject.FindGameObjectsWithTag("Two");
		foreach (GameObject eachObject in previousServedSushiArray)
		{
			eachObject.GetComponent<P01_Sushimetry_K_ServedSushiScript>().ResetToInitialPosition();
			eachObject.SetActive(value: false);
		}
	}

	/// <summary>
	/// Turns on and spawns the first in_index hexagons from the pool; 0 spawns none. The three
	/// methods below do the same for the other shapes.
	/// </summary>
	private void GenerateHexagonSushiInSelection(int in_index)
	{
		Debug.Log("GenerateHexagonSushi: " + in_index);
		for (int i = 0; i < in_index; i++)
		{
			sushiHexagonObjectArray[i].SetActive(value: true);
			sushiHexagonScriptArray[i].GenerateToGameScreen();
			sushiHexagonScriptArray[i].ActivateSushi();
		}
	}

	private void GenerateTriangleSushiInSelection(int in_index)
	{
		Debug.Log("GenerateTriangleSushi: " + in_index);
		for (int i = 0; i < in_index; i++)
		{
			sushiTriangleObjectArray[i].SetActive(value: true);
			sushiTriangleScriptArray[i].GenerateToGameScreen();
			sushiTriangleScriptArray[i].ActivateSushi();
		}
	}

	private void GenerateQuadSushiInSelection(int in_index)
	{
		Debug.Log("GenerateQuadSushi: " + in_index);
		for (int i = 0; i < in_index; i++)
		{
			sushiQuadObjectArray[i].SetActive(value: true);
			sushiQuadScriptArray[i].GenerateToGameScreen();
			sushiQuadScriptArray[i].ActivateSushi();
		}
	}

	private void GeneratePentagonSushiInSelection(int in_index)
	{
		Debug.Log("GeneratePentagonSushi: " + in_index);
		for (int i = 0; i < in_index; i++)
		{
			sushiPentagonObjectArray[i].SetActive(value: true);
			sushiPentagonScriptArray[i].GenerateToGameScreen();
			sushiPentagonScriptArray[i].ActivateSushi();
		}
	}

	/// <summary>
	/// Reaches only active objects tagged "One", because inactive ones are not found by tag.
	/// </summary>
	private void OnOffSushiCollider(bool in_isActivating)
	{
		GameObject[] newSushiArray = GameObject.FindGameObjectsWithTag("One");
		foreach (GameObject eachObject in newSushiArray)
		{
			eachObject.GetComponent<P01_Sushimetry_K_SushiScript>().OnOffCollider(in_isActivating);
		}
	}

	private void OnOffServedSushiCollider(bool in_isActivating)
	{
		GameObject[] newServedSushiArray = GameObject.FindGameObjectsWithTag("Two");
		foreach (GameObject eachObject in newServedSushiArray)
		{
			eachObject.GetComponent<P01_Sushimetry_K_ServedSushiScript>().OnOffCollider(in_isActivating);
		}
	}

	/// <summary>
	/// Each case uses the shape's current counter as the served-pool slot, then increments it, so
	/// the first hexagon takes slot 0. The sushi is reparented under activatedServedSushiParent. An
	/// unknown shape changes no counter but still plays a serve sound.
	/// </summary>
	public void GenerateSushiInBowl(P01_Sushimetry_K_SushiScript.ShapeType in_shapeType)
	{
		Debug.Log("generate sushi in bowl: " + in_shapeType);
		switch (in_shapeType)
		{
		case P01_Sushimetry_K_SushiScript.ShapeType.HEXAGON:
			servedSushiHexagonArray[totalUserHexagonSushi].SetActive(value: true);
			servedSushiHexagonArray[totalUserHexagonSushi].transform.parent = activatedServedSushiParent.transform;
			servedSushiHexagonArray[totalUserHexagonSushi].GetComponent<P01_Sushimetry_K_ServedSushiScript>().GenerateToSushiBowl();
			servedSushiHexagonArray[totalUserHexagonSushi].GetComponent<P01_Sushimetry_K_ServedSushiScript>().ActivateServedSushi();
			totalUserHexagonSushi++;
			break;
		case P01_Sushimetry_K_SushiScript.ShapeType.PENTAGON:
			servedSushiPentagonArray[totalUserPentagonSushi].SetActive(value: true);
			servedSushiPentagonArray[totalUserPentagonSushi].transform.parent = activatedServedSushiParent.transform;
			servedSushiPentagonArray[totalUserPentagonSushi].GetComponent<P01_Sushimetry_K_ServedSushiScript>().GenerateToSushiBowl();
			servedSushiPentagonArray[totalUserPentagonSushi].GetComponent<P01_Sushimetry_K_ServedSushiScript>().ActivateServedSushi();
			totalUserPentagonSushi++;
			break;
		case P01_Sushimetry_K_SushiScript.ShapeType.QUADRILATERAL:
			servedSushiQuadArray[totalUserQuadSushi].SetActive(value: true);
			servedSushiQuadArray[totalUserQuadSushi].transform.parent = activatedServedSushiParent.transform;
			servedSushiQuadArray[totalUserQuadSushi].GetComponent<P01_Sushimetry_K_ServedSushiScript>().GenerateToSushiBowl();
			servedSushiQuadArray[totalUserQuadSushi].GetComponent<P01_Sushimetry_K_ServedSushiScript>().ActivateServedSushi();
			totalUserQuadSushi++;
			break;
		case P01_Sushimetry_K_SushiScript.ShapeType.TRIANGLE:
			servedSushiTriangleArray[totalUserTriangleSushi].SetActive(value: true);
			servedSushiTriangleArray[totalUserTriangleSushi].transform.parent = activatedServedSushiParent.transform;
			servedSushiTriangleArray[totalUserTriangleSushi].GetComponent<P01_Sushimetry_K_ServedSushiScript>().GenerateToSushiBowl();
			servedSushiTriangleArray[totalUserTriangleSushi].GetComponent<P01_Sushimetry_K_ServedSushiScript>().ActivateServedSushi();
			totalUserTriangleSushi++;
			break;
		default:
			Debug.Log("error in generate sushi in bowl");
			break;
		}
		int totalServedSushi = totalUserHexagonSushi + totalUserPentagonSushi + totalUserQuadSushi + totalUserTriangleSushi;
		int randomAudioIndex = Random.Range(0, 4);
		sfxAudioSource.PlayOneShot(serveSushiAudioArray[randomAudioIndex]);
		// The tutorial advances when the total served reaches exactly 2, for example 1 triangle
		// and 1 quadrilateral. The flag stops it from firing again on later serves.
		if (isInteractiveTutorial && !isTutorialAnswered && totalServedSushi == 2)
		{
			isTutorialAnswered = true;
			tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
			tutorialStepObjectList[0].SetActive(value: false);
			tutorialStepObjectList[1].SetActive(value: true);
			OnOffButtons(in_isOn: true);
		}
	}

	private void SetUpDummyQuestion()
	{
		// The flag is set first because GetCurrentQuestion reads it to choose the tutorial list.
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
	/// Sets the localized label, then fills the answer rows in the order triangle, quadrilateral,
	/// pentagon, hexagon, skipping zero counts. For example, answers 3,0,0,2 give row 1 three
	/// triangles and row 2 two hexagons. A third non-zero shape would get index 2 and only be
	/// logged. Every answer slot, hidden or not, is then resized, and ResetQuestion spawns the belt
	/// sushi.
	/// </summary>
	private void SetUpQuestionDetail()
	{
		Debug.Log("question: " + currentQuestionClass.question);
		questionString = currentQuestionClass.question;
		questionString = SetUpLocalizedQuestionLabel(questionString);
		Debug.Log("questionString: " + questionString);
		questionLabelObject.GetComponent<UILabel>().text = questionString;
		// int.Parse throws if an answer value is not a whole number.
		int answerAngle3 = int.Parse(currentQuestionClass.answers.angle3);
		int answerAngle4 = int.Parse(currentQuestionClass.answers.angle4);
		int answerAngle5 = int.Parse(currentQuestionClass.answers.angle5);
		int answerAngle6 = int.Parse(currentQuestionClass.answers.angle6);
		int answerIndex = 0;
		if (answerAngle3 != 0)
		{
			SetAnswerSushiSprite("T", answerAngle3, answerIndex);
			answerIndex++;
		}
		if (answerAngle4 != 0)
		{
			SetAnswerSushiSprite("Q", answerAngle4, answerIndex);
			answerIndex++;
		}
		if (answerAngle5 != 0)
		{
			SetAnswerSushiSprite("P", answerAngle5, answerIndex);
			answerIndex++;
		}
		if (answerAngle6 != 0)
		{
			SetAnswerSushiSprite("H", answerAngle6, answerIndex);
			answerIndex++;
		}
		for (int i = 0; i < displayedAnswer1ObjectArray.Length; i++)
		{
			displayedAnswer1SpriteClassArray[i].MakePixelPerfect();
			displayedAnswer1ObjectArray[i].transform.localScale = new Vector3(0.8f, 0.8f, 1f);
			displayedAnswer2SpriteClassArray[i].MakePixelPerfect();
			displayedAnswer2ObjectArray[i].transform.localScale = new Vector3(0.8f, 0.8f, 1f);
		}
		ResetQuestion();
	}

	/// <summary>
	/// in_answerIndex 0 fills row 1 and 1 fills row 2; anything higher is only logged. in_amount
	/// must not exceed the row length of five.
	/// </summary>
	private void SetAnswerSushiSprite(string in_sushiID, int in_amount, int in_answerIndex)
	{
		if (in_answerIndex < 2)
		{
			switch (in_sushiID)
			{
			case "T":
				if (in_answerIndex == 0)
				{
					for (int i = 0; i < in_amount; i++)
					{
						displayedAnswer1ObjectArray[i].SetActive(value: true);
						displayedAnswer1SpriteClassArray[i].sprite2D = sushiTriangleSprite;
					}
				}
				else
				{
					for (int i = 0; i < in_amount; i++)
					{
						displayedAnswer2ObjectArray[i].SetActive(value: true);
						displayedAnswer2SpriteClassArray[i].sprite2D = sushiTriangleSprite;
					}
				}
				break;
			case "Q":
				if (in_answerIndex == 0)
				{
					for (int i = 0; i < in_amount; i++)
					{
						displayedAnswer1ObjectArray[i].SetActive(value: true);
						displayedAnswer1SpriteClassArray[i].sprite2D = sushiQuadSprite;
					}
				}
				else
				{
					for (int i = 0; i < in_amount; i++)
					{
						displayedAnswer2ObjectArray[i].SetActive(value: true);
						displayedAnswer2SpriteClassArray[i].sprite2D = sushiQuadSprite;
					}
				}
				break;
			case "P":
				if (in_answerIndex == 0)
				{
					for (int i = 0; i < in_amount; i++)
					{
						displayedAnswer1ObjectArray[i].SetActive(value: true);
						displayedAnswer1SpriteClassArray[i].sprite2D = sushiPentagonSprite;
					}
				}
				else
				{
					for (int i = 0; i < in_amount; i++)
					{
						displayedAnswer2ObjectArray[i].SetActive(value: true);
						displayedAnswer2SpriteClassArray[i].sprite2D = sushiPentagonSprite;
					}
				}
				break;
			case "H":
				if (in_answerIndex == 0)
				{
					for (int i = 0; i < in_amount; i++)
					{
						displayedAnswer1ObjectArray[i].SetActive(value: true);
						displayedAnswer1SpriteClassArray[i].sprite2D = sushiHexagonSprite;
					}
				}
				else
				{
					for (int i = 0; i < in_amount; i++)
					{
						displayedAnswer2ObjectArray[i].SetActive(value: true);
						displayedAnswer2SpriteClassArray[i].sprite2D = sushiHexagonSprite;
					}
				}
				break;
			default:
				Debug.Log("error in set answer sushi sprite: " + in_sushiID);
				break;
			}
		}
		else
		{
			Debug.Log("error in set answer sushi index: " + in_answerIndex);
		}
	}

	/// <summary>
	/// The bowl moves to its spawn point in world space. The cap is hidden, shrunk to 0.1 and
	/// raised to y 300, ready for the submit tween.
	/// </summary>
	private void ResetSushiBowlPosition()
	{
		sushiBowlParentObject.transform.position = sushiBowlGeneratedPoint.transform.position;
		sushiBowlParentObject.SetActive(value: true);
		sushiBowlCapObject.SetActive(value: false);
		sushiBowlCapObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		sushiBowlCapObject.transform.localPosition = new Vector3(0f, 300f, 0f);
	}

	/// <summary>
	/// Moves only along x and forces local z to 0.
	/// </summary>
	private void RunSushiBowlTransition(float in_speed)
	{
		Vector3 localPosition = sushiBowlParentObject.transform.localPosition;
		sushiBowlParentObject.transform.localPosition = new Vector3(localPosition.x + in_speed, localPosition.y, 0f);
	}

	/// <summary>
	/// Chains the segments leftward at 190-unit spacing. For example, with the boundary at x 500,
	/// segment 0 is at 500, segment 1 at 310, and segment 14 at 500 − 14×190 = −2160.
	/// </summary>
	private void SetSushiBeltObjectPosition()
	{
		sushiBeltObjectArray[0].transform.localPosition = leftBoundryPoint;
		for (int i = 1; i < sushiBeltObjectArray.Length; i++)
		{
			sushiBeltObjectArray[i].transform.localPosition = new Vector3(sushiBeltObjectArray[i - 1].transform.localPosition.x - 190f, leftBoundryPoint.y, 0f);
		}
	}

	/// <summary>
	/// Each segment moves right by in_speed. The wrap test uses its x from before this move. A
	/// segment already past the boundary is placed 190 left of segment i−1, which has already moved
	/// in this pass. Segment 0 instead goes 180 left of the last segment, which has not yet moved
	/// in this pass.
	/// </summary>
	private void RunSushiBeltTransition(float in_speed)
	{
		for (int i = 0; i < sushiBeltObjectArray.Length; i++)
		{
			Vector3 localPosition = sushiBeltObjectArray[i].transform.localPosition;
			sushiBeltObjectArray[i].transform.localPosition = new Vector3(localPosition.x + in_speed, localPosition.y, 0f);
			if (localPosition.x > leftBoundryPoint.x)
			{
				if (i == 0)
				{
					sushiBeltObjectArray[i].transform.localPosition = new Vector3(sushiBeltObjectArray[sushiBeltObjectArray.Length - 1].transform.localPosition.x - 180f, leftBoundryPoint.y, 0f);
				}
				else if (i != 0)
				{
					sushiBeltObjectArray[i].transform.localPosition = new Vector3(sushiBeltObjectArray[i - 1].transform.localPosition.x - 190f, leftBoundryPoint.y, 0f);
				}
			}
		}
	}

	/// <summary>
	/// Starts at −1. It returns 1 if any other shape count is non-zero. Otherwise, below difficulty
	/// 5 a correct total of 5 gives 2 and fewer gives 0; at difficulty 5 the thresholds are 3 and
	/// fewer. Totals above the threshold, or difficulties above 5, stay −1. For example,
	/// (5,0,0,0,"2") gives 2 and (4,0,1,0,"1") gives 1.
	/// </summary>
	private int CheckCorrectWrongStatus(int in_totalCorrectSushi, int in_otherSushi1, int in_otherSushi2, int in_otherSushi3, string in_difficulty)
	{
		int result = -1;
		int questionDifficulty = int.Parse(in_difficulty);
		if (in_otherSushi1 != 0 || in_otherSushi2 != 0 || in_otherSushi3 != 0)
		{
			result = 1;
		}
		else if (questionDifficulty < 5)
		{
			if (in_totalCorrectSushi == 5)
			{
				result = 2;
			}
			else if (in_totalCorrectSushi < 5)
			{
				result = 0;
			}
		}
		else if (questionDifficulty == 5)
		{
			if (in_totalCorrectSushi == 3)
			{
				result = 2;
			}
			else if (in_totalCorrectSushi < 3)
			{
				result = 0;
			}
		}
		return result;
	}

	/// <summary>
	/// Prepares the scene for a question. It re-lays the belt, returns the bowl, refills the timer,
	/// hides both answer rows, and parks the answer panel off screen at x −2000. The chef's idle
	/// animation restarts from time 0, and the black cover is made full again so the reveal tween
	/// starts from covered.
	/// </summary>
	private void ResetObjectsBeforeQuestion()
	{
		userAnswerString = string.Empty;
		SetSushiBeltObjectPosition();
		ResetSushiBowlPosition();
		if (isGotTimer)
		{
			currentTimerCountdown = timerPerQuestion;
			timerSlotSpriteObject.GetComponent<UI2DSprite>().fillAmount = 1f;
		}
		for (int i = 0; i < displayedAnswer1ObjectArray.Length; i++)
		{
			displayedAnswer1ObjectArray[i].SetActive(value: false);
			displayedAnswer2ObjectArray[i].SetActive(value: false);
		}
		correctAnswerPanelObject.transform.localPosition = new Vector3(-2000f, 0f, 0f);
		chefAnimator.Play("Char_Idle", -1, 0f);
		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive(value: true);
	}

	/// <summary>
	/// Hides the current sushi before the counters are zeroed and the pools are turned back on.
	/// int.Parse throws if a belt count is not numeric.
	/// </summary>
	private void ResetQuestion()
	{
		userAnswerString = string.Empty;
		ResetAllSushiPosition();
		totalUserHexagonSushi = 0;
		totalUserPentagonSushi = 0;
		totalUserQuadSushi = 0;
		totalUserTriangleSushi = 0;
		GenerateTriangleSushiInSelection(int.Parse(currentQuestionClass.questions.angle3));
		GenerateQuadSushiInSelection(int.Parse(currentQuestionClass.questions.angle4));
		GeneratePentagonSushiInSelection(int.Parse(currentQuestionClass.questions.angle5));
		GenerateHexagonSushiInSelection(int.Parse(currentQuestionClass.questions.angle6));
		sfxAudioSource.PlayOneShot(generateNewSushiAudio);
	}

	/// <summary>
	/// Zeroes the counters, hides all tagged sushi and shows the buttons again. It does not call
	/// the Generate methods the way ResetQuestion does.
	/// </summary>
	private void ResetQuestionForTutorial()
	{
		userAnswerString = string.Empty;
		totalUserHexagonSushi = 0;
		totalUserPentagonSushi = 0;
		totalUserQuadSushi = 0;
		totalUserTriangleSushi = 0;
		ResetAllSushiPosition();
		OnOffButtons(in_isOn: true);
	}

	/// <summary>
	/// Replaces the English words in the question with cached localized ones. The plural form is
	/// checked first because the singular is a prefix of it, and replacing the singular would leave
	/// a stray "s".
	/// </summary>
	private string SetUpLocalizedQuestionLabel(string in_questionString)
	{
		string resultString = in_questionString;
		if (resultString.Contains("and"))
		{
			resultString = resultString.Replace("and", localizedAnd);
		}
		if (resultString.Contains("Triangle"))
		{
			if (resultString.Contains("Triangles"))
			{
				resultString = resultString.Replace("Triangles", localizedTriangles);
			}
			else
			{
				resultString = resultString.Replace("Triangle", localizedTriangle);
			}
		}
		if (resultString.Contains("Hexagon"))
		{
			if (resultString.Contains("Hexagons"))
			{
				resultString = resultString.Replace("Hexagons", localizedHexagons);
			}
			else
			{
				resultString = resultString.Replace("Hexagon", localizedHexagon);
			}
		}
		if (resultString.Contains("Pentagon"))
		{
			if (resultString.Contains("Pentagons"))
			{
				resultString = resultString.Replace("Pentagons", localizedPentagons);
			}
			else
			{
				resultString = resultString.Replace("Pentagon", localizedPentagon);
			}
		}
		if (resultString.Contains("Quadrilateral"))
		{
			if (resultString.Contains("Quadrilaterals"))
			{
				resultString = resultString.Replace("Quadrilaterals", localizedQuadrilaterals);
			}
			else
			{
				resultString = resultString.Replace("Quadrilateral", localizedQuadrilateral);
			}
		}
		// For zh-CN, the counter character is appended after each digit 1 to 5. For example, "3 …
		// 1 …" becomes "3个 … 1个 …".
		if (GameUtilZap.GetSelectedLanguageCode() == "zh-CN")
		{
			if (resultString.Contains("1"))
			{
				resultString = resultString.Replace("1", "1个");
			}
			if (resultString.Contains("2"))
			{
				resultString = resultString.Replace("2", "2个");
			}
			if (resultString.Contains("3"))
			{
				resultString = resultString.Replace("3", "3个");
			}
			if (resultString.Contains("4"))
			{
				resultString = resultString.Replace("4", "4个");
			}
			if (resultString.Contains("5"))
			{
				resultString = resultString.Replace("5", "5个");
			}
		}
		Debug.Log(resultString);
		return resultString;
	}

	/// <summary>
	/// Turning on shows submit always and reset only outside tutorial status, both tinted white.
	/// Turning off hides both.
	/// </summary>
	private void OnOffButtons(bool in_isOn)
	{
		if (in_isOn)
		{
			if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
			{
				resetButtonObject.SetActive(value: true);
				resetButtonObject.GetComponent<UI2DSprite>().color = UnityEngine.Color.white;
			}
			submitButtonObject.SetActive(value: true);
			submitButtonObject.GetComponent<UI2DSprite>().color = UnityEngine.Color.white;
		}
		else if (!in_isOn)
		{
			submitButtonObject.SetActive(value: false);
			resetButtonObject.SetActive(value: false);
		}
	}

	private void OffAllInteractiveTutorialObjects()
	{
		tutorialMainParent.SetActive(value: false);
		tapAnywhereContainer.SetActive(value: false);
		foreach (GameObject tutorialStepObject in tutorialStepObjectList)
		{
			tutorialStepObject.SetActive(value: false);
		}
		foreach (GameObject tutorialHighlight in tutorialHighlightList)
		{
			tutorialHighlight.SetActive(value: false);
		}
	}

	/// <summary>
	/// After 0.2 s, the cover starts shrinking and the belt starts at once. One second later,
	/// tutorial step 0 and its highlights appear. No timer runs in the tutorial.
	/// </summary>
	private IEnumerator RunAnimationOfInitializingTutorialQuestion()
	{
		Debug.Log("run animation of initializing tutorial question");
		yield return new WaitForSeconds(0.2f);
		TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(0f, 0f, 0f));
		isMovingSushiBelt = true;
		isMovingFast = true;
		isQuestioning = true;
		yield return new WaitForSeconds(1f);
		tutorialMainParent.SetActive(value: true);
		tutorialStepObjectList[0].SetActive(value: true);
		tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
		foreach (GameObject tutorialHighlight in tutorialHighlightList)
		{
			tutorialHighlight.SetActive(value: true);
		}
	}

	/// <summary>
	/// A correct answer swaps step 1 for the success step 2 after one second. A wrong answer shows
	/// the retry text, resets after one second, and restores the submit prompt after another
	/// second.
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
	{
		Debug.Log("run animation of submitting answer during tutorial");
		if (isCorrect)
		{
			yield return new WaitForSeconds(1f);
			tutorialStepObjectList[1].SetActive(value: false);
			tutorialStepObjectList[2].SetActive(value: true);
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
			yield return new WaitForSeconds(0.1f);
		}
		else
		{
			tutorial2Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
			yield return new WaitForSeconds(1f);
			ResetQuestionForTutorial();
			yield return new WaitForSeconds(1f);
			tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
		}
	}

	/// <summary>
	/// Unlike the tutorial, the belt, timer and buttons start only after the cover has had 0.2 + 1
	/// s to open.
	/// </summary>
	private IEnumerator RunAnimationOfInitializingQuestion()
	{
		Debug.Log("run animation of initializing question");
		yield return new WaitForSeconds(0.2f);
		TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(0f, 0f, 0f));
		yield return new WaitForSeconds(1f);
		isMovingSushiBelt = true;
		isMovingFast = true;
		isQuestioning = true;
		if (isGotTimer)
		{
			isCountingTimer = true;
			timerAudioSource.Play();
		}
		OnOffButtons(in_isOn: true);
	}

	/// <summary>
	/// A correct answer plays the win animation, updates progress and raises the correct count. A
	/// wrong answer slides the answer panel in from −2000 to 0, holds it 2.5 s, and slides it out
	/// to +2000 before the lose feedback. The answer is then recorded, and the score is set to the
	/// correct count × 1000; for example, 4 correct gives "4000".
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswer()
	{
		Debug.Log("run animation of submitting answer: " + userAnswerString);
		JsonAnswer userAnswer = new JsonAnswer();
		OnOffButtons(in_isOn: false);
		yield return new WaitForSeconds(0.1f);
		if (isCorrect)
		{
			chefAnimator.Play("Char_Win", -1, 0f);
			sfxAudioSource.PlayOneShot(happyAudio);
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
			ShowCorrect();
			yield return new WaitForSeconds(1.5f);
			UpdateCurrentQuestionInProgressBar(isCorrect: true, string.Empty, string.Empty);
			IncreaseUserCorrectCount();
			userAnswer.correct = "1";
		}
		else
		{
			chefAnimator.Play("Char_Lose", -1, 0f);
			TweenPosition.Begin(correctAnswerPanelObject, 0.3f, Vector3.zero).method = UITweener.Method.EaseIn;
			yield return new WaitForSeconds(2.5f);
			TweenPosition.Begin(correctAnswerPanelObject, 0.3f, new Vector3(2000f, 0f, 0f)).method = UITweener.Method.EaseIn;
			yield return new WaitForSeconds(0.7f);
			sfxAudioSource.PlayOneShot(vomitAudio);
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
			ShowWrong();
			yield return new WaitForSeconds(1.5f);
			UpdateCurrentQuestionInProgressBar(isCorrect: false, string.Empty, string.Empty);
			userAnswer.correct = "0";
		}
		yield return new WaitForSeconds(0.5f);
		blackCoverSpriteObject.SetActive(value: true);
		TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1f, 1f, 1f));
		userAnswer.question_id = currentQuestionClass.id;
		userAnswer.answer = userAnswerString;
		AddUserAnswerIntoList(userAnswer);
		SetUserScore((GetUserCorrectCount() * 1000).ToString());
		yield return new WaitForSeconds(1f);
		// In accuracy mode one wrong answer ends the run. The correct count is cleared before
		// EndGame; the score was already set from it above.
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

	/// <summary>
	/// Waits one frame and ends.
	/// </summary>
	private IEnumerator RunAnimationOfShowingNextQuestion()
	{
		yield return null;
	}

	public void GoToNextTutorialStep()
	{
		Debug.Log("go to next tutorial step");
	}

	/// <summary>
	/// Mirrors OnClickPauseMenuButton, turning colliders back on for active tagged sushi after a
	/// one-second wait.
	/// </summary>
	private IEnumerator StartResumeSushiColliderAnimation()
	{
		yield return new WaitForSeconds(1f);
		GameObject[] previousSushiArray = GameObject.FindGameObjectsWithTag("One");
		if (previousSushiArray.Length != 0)
		{
			foreach (GameObject eachObject in previousSushiArray)
			{
				P01_Sushimetry_K_SushiScript script = eachObject.GetComponent<P01_Sushimetry_K_SushiScript>();
				if (script != null)
				{
					eachObject.GetComponent<P01_Sushimetry_K_SushiScript>().OnOffCollider(in_isActivating: true);
				}
			}
		}
		GameObject[] previousServedSushiArray = GameObject.FindGameObjectsWithTag("Two");
		if (previousServedSushiArray.Length == 0)
		{
			yield break;
		}
		foreach (GameObject eachObject in previousServedSushiArray)
		{
			P01_Sushimetry_K_ServedSushiScript script = eachObject.GetComponent<P01_Sushimetry_K_ServedSushiScript>();
			if (script != null)
			{
				eachObject.GetComponent<P01_Sushimetry_K_ServedSushiScript>().OnOffCollider(in_isActivating: true);
			}
		}
	}

	/// <summary>
	/// Json.NET maps the payload onto these types by property name. angle3 to angle6 hold numeric
	/// strings, which are parsed with int.Parse and compared as strings in OnAnswerSubmitted.
	/// </summary>
	public class JsonResponse_P112 : JsonResponse
	{
		public ResponseData_P112 data { get; set; }
	}

	public class ResponseData_P112 : ResponseData
	{
		public List<ResponseQuestion_P112> questions { get; set; }
	}

	/// <summary>
	/// questions holds the per-shape counts placed on the belt, and answers holds the counts the
	/// player must serve.
	/// </summary>
	public class ResponseQuestion_P112 : ResponseQuestion
	{
		public P112questions questions { get; set; }

		public P112questions answers { get; set; }
	}

	public class P112questions
	{
		public string angle3 { get; set; }

		public string angle4 { get; set; }

		public string angle5 { get; set; }

		public string angle6 { get; set; }
	}
}
