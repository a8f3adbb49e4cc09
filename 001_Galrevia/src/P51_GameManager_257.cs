/*
 * Runs a three-choice shape-identification round. Each question shows a title and a description,
 * places the answer and two distractors in randomly shuffled slots, and lets the player slide
 * between slots with the left and right buttons or a horizontal swipe before submitting.
 * InitializeQuestion resets the scene, loads either a built-in tutorial question or a deserialized
 * server question, and plays an intro coroutine. Submitting reads the option under the detector,
 * compares its shape ID with the question's answer and hands off to a tutorial coroutine or a
 * scoring coroutine. The scoring coroutine records the answer, updates the score, then either ends
 * the game or calls NextQuestion, while RunNextQuestionAnimation re-enters InitializeQuestion.
 * Shared state lives in fields: the current question, the slot permutation, the view position ID
 * and isGameStarted, which also gates swipe input.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class P51_GameManager_257 : GameManager_ZapZapMath
{
	/// <summary>
	/// Deserialized server payload. It is only read when useDummyData is false, so it must be set
	/// before a real question is set up.
	/// </summary>
	JsonResponse_P257 questionData;
	/// <summary>
	/// Tutorial question list, rebuilt from the five dummyQuestion fields by
	/// GenerateDummyQuestions.
	/// </summary>
	List<ResponseQuestion_P257> dummyQuestionList;

    /// <summary>
    /// Question currently on screen. SetUpOptions builds the options from it, and OnAnswerSubmitted
    /// compares the chosen shape ID against its answer.
    /// </summary>
    ResponseQuestion_P257 currentQuestionClass = new ResponseQuestion_P257();

	public List<GameObject> tutorialStepObjectList = new List<GameObject>();

	int tutorialIndex = 0;
	/// <summary>
	/// Tutorial strings are passed through GameSetting.GetLocalizedString each time they are shown,
	/// so the labels always display the localized form.
	/// </summary>
	string tutorialText1 = "Read the question and description.";
	string tutorialText2 = "Click left or right to find the real answer.";
	string tutorialWrongFeedbackString = "That's not right. Try again.";

	public GameObject tutorialMainParent;
	public GameObject tapAnywhereContainer;
	public UILabel tutorial1Label;
	public UILabel tutorial2Label;
	public GameObject bookHighlightObject;
	/// <summary>
	/// Highlights for the three buttons, turned on together at tutorial step 1 and off together by
	/// OffAllInteractiveTutorialObjects.
	/// </summary>
	public GameObject[] buttonHighlightObjectArray = new GameObject[3];

	public bool isInteractiveTutorial = false;

	public bool isCorrect = false;
	public int currentQuestionId = 0;
	public bool isOnSwipeArea = false;

	public GameObject submitButtonObject;
	public GameObject leftButtonObject;
	public GameObject rightButtonObject;

	public GameObject userInputObjectsParent;
	public GameObject questionLabelObject;
	public GameObject questionDescriptionLabelObject;
	public GameObject optionParent;
	public GameObject userChosenOptionObject;
	public GameObject detectorContainerObject;

	/// <summary>
	/// Which slot the option row is centred on: "middle", "left" or "right". The left and right
	/// handlers branch on this value, so it must be reset to "middle" whenever optionParent is
	/// moved back to x 0.
	/// </summary>
	string optionParentPositionID;

	public string userAnswerString = "";

	ResponseQuestion_P257 dummyQuestion1 = new ResponseQuestion_P257();
	ResponseQuestion_P257 dummyQuestion2 = new ResponseQuestion_P257();
	ResponseQuestion_P257 dummyQuestion3 = new ResponseQuestion_P257();
	ResponseQuestion_P257 dummyQuestion4 = new ResponseQuestion_P257();
	ResponseQuestion_P257 dummyQuestion5 = new ResponseQuestion_P257();

	/// <summary>
	/// Index-aligned arrays: optionObjectArray[0] always receives the answer and [1] and [2] the
	/// two distractors, while randomArrangementArray[i] picks which initialPositionObjectArray slot
	/// option i starts in.
	/// </summary>
	public GameObject[] optionObjectArray = new GameObject[3];
	public GameObject[] initialPositionObjectArray = new GameObject[3];
	public int[] randomArrangementArray = new int[3];

	public GameObject bookParent;
	public GameObject bookCoverSpriteObject;
	public GameObject spotlightSpriteObject;
	public GameObject blackCoverSpriteObject;
	public GameObject jailSpriteObject;

	public AudioClip cryingAudio;
	public AudioClip jailAudio;
	public AudioClip smirkAudio;
	public AudioClip cheerAudio;

	public AudioSource sfxAudioSource;

	public GameObject jailDropParticle;

	P51_DetectorScript detectorScriptClass;

	/// <summary>
	/// Swipe thresholds: a gesture counts only if it lasts under 0.5 seconds and travels more than
	/// 50 screen pixels.
	/// </summary>
	float maxSwipeTime = 0.5f;
	float minSwipeDist = 50f;
	/// <summary>
	/// optionParent x that centres the answer's slot, matching the values the buttons use: 600 for
	/// slot 0, 0 for the middle slot, -600 for slot 2.
	/// </summary>
	float answerPosX = 0f;

	public bool isTouchingScreen = false;
	/// <summary>
	/// Written by OnOffButtons to match the submit button's visibility, so Update ignores swipes
	/// while the buttons are hidden during transitions.
	/// </summary>
	public bool isGameStarted = false;
	/// <summary>
	/// Start point and start time of the current gesture, shared by the touch and mouse paths.
	/// </summary>
	Vector2 initialTouchPosition;
	Vector3 currentTouchPosition;
	float touchStartTime;

	protected override void DeserializeObjectFromJson(string jsonString)
    {
		questionData = JsonConvert.DeserializeObject<JsonResponse_P257>(jsonString);
	}

	protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }
    
    /// <summary>
    /// Takes the question at the base class's current index, from the dummy list or from the
    /// deserialized data depending on useDummyData. The index must fit the chosen list, which holds
    /// five entries in tutorial mode.
    /// </summary>
    protected ResponseQuestion_P257 GetCurrentQuestion()
    {
		if (!useDummyData)
        {
			return questionData.data.questions[GetCurrentQuestionIndex()];
		}
        else
        {
			return dummyQuestionList[GetCurrentQuestionIndex()];
        }
    }

	/// <summary>
	/// Resets the question index before building the dummy list and hiding the tutorial overlay, so
	/// the first InitializeQuestion reads entry zero. The detector component is looked up here, and
	/// every later submit depends on it.
	/// </summary>
	protected override void OnStart()
	{
		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

		isInteractiveTutorial = false;
		isCorrect = false;

		ResetCurrentQuestionIndex();
		currentQuestionId = GetCurrentQuestionIndex();

		detectorScriptClass = detectorContainerObject.GetComponent<P51_DetectorScript>();

		OffAllInteractiveTutorialObjects();

		GenerateDummyQuestions();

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
	/// The reset must run before the question setup, because it randomizes the slot permutation
	/// that SetUpOptions reads. Statuses other than TUTORIAL and GAME_STARTED only reset the scene.
	/// </summary>
	protected override void InitializeQuestion()
	{
		Debug.Log("initialize question for state" + GetCurrentGameStatus());

		ResetObjectsBeforeQuestion();

		if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
			SetUpDummyQuestion();

			StartCoroutine(RunAnimationOfInitializingTutorialQuestion());
		}
		else if(GetCurrentGameStatus() == GameStatus.GAME_STARTED)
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
	/// When nothing is over the detector, the default object is taken instead. SetUpOptions sets
	/// that object to the option placed in the middle slot, so submitting without moving chooses
	/// the middle option.
	/// </summary>
	protected override void OnAnswerSubmitted()
	{
		isCorrect = false;

		if (detectorScriptClass.collidedObject != null)
        {
			Debug.Log("get collided object");
			userAnswerString = detectorScriptClass.ReturnCollidedObjectShapeID();
			userChosenOptionObject = detectorScriptClass.collidedObject;
        }
		else
        {
			Debug.Log("get default object");
			userAnswerString = detectorScriptClass.ReturnDefaultObjectShapeID();
			userChosenOptionObject = detectorScriptClass.defaultObject;
		}

		// Places the jail above the chosen option at y 1500, so the scoring coroutine can drop it
		// straight down to y 0.
		jailSpriteObject.transform.localPosition = new Vector3(userChosenOptionObject.transform.localPosition.x, 1500f, 0);


		// A string match of the shape ID against the answer is the only correctness test; the
		// answer option is built from this same answer string in SetUpOptions.
		if (userAnswerString == currentQuestionClass.answer)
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
	/// Reuses the same five question objects on each call, overwriting their fields and rebuilding
	/// the list in order 1 to 5.
	/// </summary>
	protected override void GenerateDummyQuestions()
    {
		dummyQuestionList = new List<ResponseQuestion_P257>();

		dummyQuestion1.id = "1";
		dummyQuestion1.question_1 = "Quadrilateral";
		dummyQuestion1.question_2 = "It's a trapezoid";
		dummyQuestion1.answer = "Trapezoid 1";
		dummyQuestion1.answer_option_1 = "Equilateral";
		dummyQuestion1.answer_option_2 = "Isosceles";
		dummyQuestion1.difficulty = "1";

		dummyQuestion2.id = "2";
		dummyQuestion2.question_1 = "Trapezium";
		dummyQuestion2.question_2 = "Have no parallel side";
		dummyQuestion2.answer = "Trapezium 1";
		dummyQuestion2.answer_option_1 = "Scalene";
		dummyQuestion2.answer_option_2 = "Parallelogram 4";
		dummyQuestion2.difficulty = "1";

		dummyQuestion3.id = "3";
		dummyQuestion3.question_1 = "Obtuse triangle";
		dummyQuestion3.question_2 = "Have more than 90-degree angle";
		dummyQuestion3.answer = "Obtuse";
		dummyQuestion3.answer_option_1 = "Right angle";
		dummyQuestion3.answer_option_2 = "Parallelogram 2";
		dummyQuestion3.difficulty = "1";

		dummyQuestion4.id = "4";
		dummyQuestion4.question_1 = "Parallelogram";
		dummyQuestion4.question_2 = "Have 2 parallel pair";
		dummyQuestion4.answer = "Parallelogram 1";
		dummyQuestion4.answer_option_1 = "Trapezoid 1";
		dummyQuestion4.answer_option_2 = "Trapezium 2";
		dummyQuestion4.difficulty = "1";

		dummyQuestion5.id = "5";
		dummyQuestion5.question_1 = "Scalene triangle";
		dummyQuestion5.question_2 = "Have no equal length";
		dummyQuestion5.answer = "Scalene";
		dummyQuestion5.answer_option_1 = "Equilateral";
		dummyQuestion5.answer_option_2 = "Trapezoid 1";
		dummyQuestion5.difficulty = "1";

		dummyQuestionList.Add(dummyQuestion1);
		dummyQuestionList.Add(dummyQuestion2);
		dummyQuestionList.Add(dummyQuestion3);
		dummyQuestionList.Add(dummyQuestion4);
		dummyQuestionList.Add(dummyQuestion5);
    }

	/// <summary>
	/// Leaves the tutorial: hides every overlay object before handing control to
	/// ProceedToPlayingGame, which starts the real game.
	/// </summary>
	public void OnClickContinueGameButton()
    {
		OffAllInteractiveTutorialObjects();

		isInteractiveTutorial = false;

		ProceedToPlayingGame();
    }

	/// <summary>
	/// Advances the tutorial only from step 0 to step 1; taps at any other step do nothing. Step 1
	/// is where the buttons and the detector first become active in the tutorial, so this is what
	/// lets the player answer.
	/// </summary>
	public void OnClickTapAnywhereContainer()
    {
		if (tutorialStepObjectList[0].activeSelf)
		{
			tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
			tutorialStepObjectList[0].SetActive(false);
			tutorialStepObjectList[1].SetActive(true);
			tapAnywhereContainer.SetActive(false);
			OnOffButtons(true, true, true);
			detectorScriptClass.OnOffDetector(true);
			bookHighlightObject.SetActive(true);
            foreach (GameObject buttonHighlightObject in buttonHighlightObjectArray)
            {
				buttonHighlightObject.SetActive(true);
            }

		}
	}

	public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");

		OnAnswerSubmitted();
    }

	/// <summary>
	/// From the middle view it slides to x 600 and leaves only the right button usable; from the
	/// right view it returns to the middle with both buttons enabled. The ID changes at once, while
	/// the slide finishes 0.3 seconds later.
	/// </summary>
	public void OnClickLeftButton()
    {
        Debug.Log("click left button to see left option");

        if (optionParentPositionID == "middle")
        {
			StartCoroutine(RunChangeOptionTransitionAnimation(600f, false, true));
			optionParentPositionID = "left";
		}
        else if(optionParentPositionID == "right")
        {
			StartCoroutine(RunChangeOptionTransitionAnimation(0f, true, true));
			optionParentPositionID = "middle";
        }
        else
        {
			Debug.Log("error on click left button");
        }
	}

	/// <summary>
	/// Mirror of OnClickLeftButton: middle goes to x -600 with only the left button usable, and
	/// left returns to middle.
	/// </summary>
	public void OnClickRightButton()
    {
		Debug.Log("click right button to see right option");

		if (optionParentPositionID == "middle")
		{
			StartCoroutine(RunChangeOptionTransitionAnimation(-600f, true, false));
			optionParentPositionID = "right";
		}
		else if (optionParentPositionID == "left")
		{
			StartCoroutine(RunChangeOptionTransitionAnimation(0f, true, true));
			optionParentPositionID = "middle";
		}
		else
		{
			Debug.Log("error on click right button");
		}
	}

	/// <summary>
	/// Only mobile touch and the mouse in the Windows and macOS editors are read; on other
	/// platforms no swipe is detected. Both paths end in CheckSwipeDirection.
	/// </summary>
	void Update()
	{
		if (isGameStarted)
        {
			// Track a single touch as a direction control.
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{
				if (Input.touchCount > 0)
				{
					// Only the first touch is followed, so a second finger does not start its own
					// gesture.
					Touch touch = Input.touches[0];

					// Handle finger movements based on touch phase.
					switch (touch.phase)
					{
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
							float touchDuration = Time.time - touchStartTime;
							float touchDist = (touch.position - initialTouchPosition).magnitude;

							// Requires a matching Began, because isTouchingScreen is set there and
							// cleared on Canceled. Example: a touch starts at (100, 200) and ends
							// 0.3 seconds later at (300, 220); the distance is about 201, which is
							// over 50, and the time is under 0.5, so it counts as a swipe.
							if (isTouchingScreen && touchDuration < maxSwipeTime && touchDist > minSwipeDist)
							{
								Vector2 initialDirection = touch.position - initialTouchPosition;
								Vector2 directionType = Vector2.zero;

								CheckSwipeDirection(initialDirection, directionType);
							}
							isTouchingScreen = false;
							break;
					}
				}
			}

			// Mouse input in the editor
			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
			{
				if (Input.GetMouseButtonDown(0))
				{
					initialTouchPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
					touchStartTime = Time.time;
					isTouchingScreen = true;
						
				}

				if (Input.GetMouseButtonUp(0))
				{
					float touchDuration = Time.time - touchStartTime;
					Vector2 currentTouchPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

					float touchDist = (currentTouchPosition - initialTouchPosition).magnitude;

					// Same test as the touch path, using the mouse position when the button is
					// released.
					if (isTouchingScreen && touchDuration < maxSwipeTime && touchDist > minSwipeDist)
					{
						Vector2 initialDirection = currentTouchPosition - initialTouchPosition;
						Vector2 directionType = Vector2.zero;

						CheckSwipeDirection(initialDirection, directionType);
					}
						
					isTouchingScreen = false;
				}
			}
		}
	}

	/// <summary>
	/// The larger axis decides the direction. Continuing the example, the offset (200, 20) is
	/// mainly horizontal with sign +1, a swipe to the right, which calls OnClickLeftButton to bring
	/// the left option into view, like dragging the row. Vertical swipes are only logged.
	/// </summary>
	private void CheckSwipeDirection(Vector2 in_touchDirection, Vector2 in_directionType)
	{
		if (Mathf.Abs(in_touchDirection.x) > Mathf.Abs(in_touchDirection.y))
		{
			in_directionType = Vector2.right * Mathf.Sign(in_touchDirection.x);

			if (in_directionType.x != 0)
			{
				if (in_directionType.x > 0)
				{
					Debug.Log("swipe right: " + in_directionType.x);

					OnClickLeftButton();
				}
				else
				{
					Debug.Log("swipe left: " + in_directionType.x);

					OnClickRightButton();
				}

			}
		}
		else
		{
			in_directionType = Vector2.up * Mathf.Sign(in_touchDirection.y);

			if (in_directionType.y != 0)
			{
				if (in_directionType.y > 0)
				{
					Debug.Log("swipe up: " + in_directionType.y );
				}
				else
				{
					Debug.Log("swipe down: " + in_directionType.y );
				}

			}
		}
	}

    /// <summary>
    /// Switching useDummyData here is what makes GetCurrentQuestion read the tutorial list.
    /// </summary>
    private void SetUpDummyQuestion()
    {
		useDummyData = true;

		currentQuestionClass = GetCurrentQuestion();

		Debug.Log("set up dummy question: " + currentQuestionClass.question_1
							+ ", option list: "
							+ currentQuestionClass.answer + ", "
							+ currentQuestionClass.answer_option_1 + ", "
							+ currentQuestionClass.answer_option_2);

		SetUpOptions();

	}

	/// <summary>
	/// Clearing useDummyData sends GetCurrentQuestion to the deserialized data, so questionData
	/// must be loaded before the game starts.
	/// </summary>
	private void SetUpRealQuestion()
    {
		useDummyData = false;

		currentQuestionClass = GetCurrentQuestion();

		Debug.Log("set up question: " + currentQuestionClass.question_1
							+ ", option list: "
							+ currentQuestionClass.answer + ", "
							+ currentQuestionClass.answer_option_1 + ", "
							+ currentQuestionClass.answer_option_2);

		SetUpOptions();
	}

	/// <summary>
	/// The answer always goes to optionObjectArray[0]; the permutation only decides where each
	/// option sits. Whichever option lands in slot 1, the middle, becomes the detector's default.
	/// Example: permutation {1,2,0} puts the answer in slot 1, option 1 in slot 2 and option 2 in
	/// slot 0, so option 0 becomes the default.
	/// </summary>
	private void SetUpOptions()
    {
		optionObjectArray[0].GetComponent<P51_OptionScript>().SetUpOptionShape(currentQuestionClass.answer, initialPositionObjectArray[randomArrangementArray[0]]);
		optionObjectArray[1].GetComponent<P51_OptionScript>().SetUpOptionShape(currentQuestionClass.answer_option_1, initialPositionObjectArray[randomArrangementArray[1]]);
		optionObjectArray[2].GetComponent<P51_OptionScript>().SetUpOptionShape(currentQuestionClass.answer_option_2, initialPositionObjectArray[randomArrangementArray[2]]);

		questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(currentQuestionClass.question_1);
		questionDescriptionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(currentQuestionClass.question_2);

		if (randomArrangementArray[0] == 1)
        {
			Debug.Log("middle is optionObject[0], answerPosX: " + answerPosX);
			detectorScriptClass.SetUpDefaultObject(optionObjectArray[0]);
		}
		else if (randomArrangementArray[1] == 1)
        {
			Debug.Log("middle is optionObject[1], answerPosX: " + answerPosX);
			detectorScriptClass.SetUpDefaultObject(optionObjectArray[1]);

		}
		else if (randomArrangementArray[2] == 1)
        {
			Debug.Log("middle is optionObject[2], answerPosX: " + answerPosX);
			detectorScriptClass.SetUpDefaultObject(optionObjectArray[2]);
		}
	}

	/// <summary>
	/// Random.Range with int bounds excludes 6, giving one of the six orderings of three slots.
	/// answerPosX follows the answer's slot: slot 0 gives 600, slot 1 gives 0, and slot 2 gives
	/// -600.
	/// </summary>
	private void RandomizeOptionArrangement()
    {
		int rnd = Random.Range(0, 6);

		Debug.Log("randomize options arrangement with ID: " + rnd);

		switch (rnd)
        {
			case 0:

				randomArrangementArray = new int[3] { 0,1,2 };
				answerPosX = 600f;

				break;

			case 1:

				randomArrangementArray = new int[3] { 0,2,1 };
				answerPosX = 600f;

				break;

			case 2:

				randomArrangementArray = new int[3] { 1,0,2 };
				answerPosX = 0f;

				break;

			case 3:

				randomArrangementArray = new int[3] { 1,2,0 };
				answerPosX = 0f;

				break;
			case 4:

				randomArrangementArray = new int[3] { 2,1,0 };
				answerPosX = -600f;

				break;

			case 5:

				randomArrangementArray = new int[3]{ 2,0,1 };
				answerPosX = -600f;

				break;

			default:

				Debug.Log("error randomize option arrangement");

				break;
        }
    }

	private void SetUpSpriteSize(UI2DSprite in_spriteClass, int in_width, int in_height)
    {
		in_spriteClass.width = in_width;
		in_spriteClass.height = in_height;
    }

	/// <summary>
	/// Puts every piece back to its pre-intro state: options hidden, jail and book moved off
	/// screen, spotlight cleared, book cover and black overlay restored at full scale. The intro
	/// coroutines animate from exactly these positions, and switching the buttons off also clears
	/// isGameStarted, so swipes stop.
	/// </summary>
	private void ResetObjectsBeforeQuestion()
    {
		OnOffAllOptions(false);
		RandomizeOptionArrangement();

		optionObjectArray[0].GetComponent<P51_OptionScript>().ResetAllHeadObject();

		jailDropParticle.SetActive(false);

		userAnswerString = "";
		userChosenOptionObject = null;
		jailSpriteObject.transform.localPosition = new Vector3(0f, 1500f, 0);

		optionParent.transform.localPosition = new Vector3(0f, 0f, 0);
		optionParentPositionID = "middle";

		spotlightSpriteObject.GetComponent<UI2DSprite>().alpha = 0f;
		spotlightSpriteObject.GetComponent<TweenAlpha>().enabled = false;
		spotlightSpriteObject.GetComponent<TweenAlpha>().ResetToBeginning();

		bookParent.transform.localPosition = new Vector3(0f, -1500f, 0);

		bookCoverSpriteObject.SetActive(true);
		bookCoverSpriteObject.GetComponent<UI2DSpriteAnimation>().ResetToBeginning();

		blackCoverSpriteObject.SetActive(true);
		blackCoverSpriteObject.transform.localScale = new Vector3(1f, 1f, 1f);

		OnOffButtons(false, false, false);

	}

	/// <summary>
	/// Lighter reset used after a wrong tutorial answer. It snaps the row back to the middle
	/// without a tween and keeps the current question and arrangement, so the player retries the
	/// same layout.
	/// </summary>
	private void ResetQuestionForTutorial()
    {
		userAnswerString = "";
		userChosenOptionObject = null;

		optionParent.transform.localPosition = new Vector3(0f, 0f, 0);
		optionParentPositionID = "middle";

		OnOffButtons(true, true, true);

	}

	private void PutOptionsOnScreen()
    {
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
			optionObjectArray[i].GetComponent<P51_OptionScript>().PutOptionInScreen();
		}
    }


	private void OnOffAllOptions(bool in_isOn)
    {
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
			optionObjectArray[i].SetActive(in_isOn);
		}
    }

	private void OffAllInteractiveTutorialObjects()
    {
		tutorialMainParent.SetActive(false);

        foreach (GameObject tempObject in tutorialStepObjectList)
        {
			tempObject.SetActive(false);
        }

		bookHighlightObject.SetActive(false);

        foreach (GameObject btnHighlightObject in buttonHighlightObjectArray)
        {
			btnHighlightObject.SetActive(false);
		}
	}

	/// <summary>
	/// Each side button is hidden by disabling its sprite and its collider rather than its
	/// GameObject. isGameStarted follows the submit flag, so these calls also switch swipe input on
	/// and off.
	/// </summary>
	private void OnOffButtons(bool in_isOnSubmit, bool in_isOnLeft, bool in_isOnRight)
    {
		submitButtonObject.SetActive(in_isOnSubmit);
		leftButtonObject.GetComponent<UI2DSprite>().enabled = in_isOnLeft;
		leftButtonObject.GetComponent<BoxCollider2D>().enabled = in_isOnLeft;

		rightButtonObject.GetComponent<UI2DSprite>().enabled = in_isOnRight;
		rightButtonObject.GetComponent<BoxCollider2D>().enabled = in_isOnRight;

		isGameStarted = in_isOnSubmit;
	}

	public void GoToNextTutorialStep()
    {
		Debug.Log("go to next tutorial step");
    }

	/// <summary>
	/// Looping playback replaces the source's clip; one-shot playback layers over whatever is
	/// already playing.
	/// </summary>
	void PlayFeedbackAudio(AudioSource in_audioSource, AudioClip in_clip, bool in_isLoop)
    {
        if (in_isLoop)
        {
			in_audioSource.clip = in_clip;
			in_audioSource.loop = in_isLoop;
			in_audioSource.Play();
        }
        else
        {
			in_audioSource.loop = in_isLoop;
			in_audioSource.PlayOneShot(in_clip);
		}
	}

	/// <summary>
	/// The buttons stay off for 0.5 seconds, longer than the 0.3 second slide, so a new tap cannot
	/// start while the row is moving.
	/// </summary>
	IEnumerator RunChangeOptionTransitionAnimation(float in_targetPosX, bool in_isOnLeftButton, bool in_isOnRightButton)
    {
		OnOffButtons(false, false, false);

		TweenPosition.Begin(optionParent, 0.3f, new Vector3(in_targetPosX, 0f, 0f)).method = UITweener.Method.EaseInOut;

		yield return new WaitForSeconds(0.5f);

		OnOffButtons(true, in_isOnLeftButton, in_isOnRightButton);
	}

	/// <summary>
	/// Tutorial intro: shrinks the black overlay away, raises the book to y -630, settles it at
	/// -650, opens the cover and fades in the spotlight. Unlike the game intro, it ends by showing
	/// tutorial step 0 and the tap-anywhere area instead of enabling the buttons.
	/// </summary>
	IEnumerator RunAnimationOfInitializingTutorialQuestion()
	{
		Debug.Log("run animation of initializing tutorial question");
		PutOptionsOnScreen();

		OnOffAllOptions(true);

		yield return new WaitForSeconds(0.1f);

		TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0f, 0f, 0));

		yield return new WaitForSeconds(0.5f);

		blackCoverSpriteObject.SetActive(false);

		TweenPosition.Begin(bookParent, 0.5f, new Vector3(0f, -630f, 0));

		yield return new WaitForSeconds(0.5f);

		TweenPosition.Begin(bookParent, 0.2f, new Vector3(0f, -650f, 0));

		yield return new WaitForSeconds(0.5f);

		bookCoverSpriteObject.GetComponent<UI2DSpriteAnimation>().enabled = true;
		bookCoverSpriteObject.GetComponent<UI2DSpriteAnimation>().Play();

		yield return new WaitForSeconds(1f);

		spotlightSpriteObject.GetComponent<TweenAlpha>().enabled = true;
		spotlightSpriteObject.GetComponent<TweenAlpha>().PlayForward();

		yield return new WaitForSeconds(1f);

		tutorialMainParent.SetActive(true);
		tutorialStepObjectList[0].SetActive(true);
		tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
		bookHighlightObject.SetActive(true);

		yield return new WaitForSeconds(0.3f);

		tapAnywhereContainer.SetActive(true);
    }

	/// <summary>
	/// A correct answer leaves the buttons off and moves to step 2. A wrong one shows the feedback
	/// text, resets the row after one second and restores the instruction text one second later.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
		Debug.Log("run animation of submitting answer during tutorial");

		OnOffButtons(false, false, false);

		if (isCorrect)
        {
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

			yield return new WaitForSeconds(0.1f);

			tutorialStepObjectList[1].SetActive(false);
			tutorialStepObjectList[2].SetActive(true);
        }
		else
        {
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
			tutorial2Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);

			yield return new WaitForSeconds(1f);

            ResetQuestionForTutorial();

            yield return new WaitForSeconds(1f);

			tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
        }
    }

	/// <summary>
	/// Same intro sequence as the tutorial version. After 0.1 + 0.5 + 0.5 + 0.5 + 1 + 1.5 = 4.1
	/// seconds it enables every button and the detector, which also turns on swipe input.
	/// </summary>
	IEnumerator RunAnimationOfInitializingQuestion()
    {

		Debug.Log("run animation of initializing question");
		PutOptionsOnScreen();

		OnOffAllOptions(true);

		yield return new WaitForSeconds(0.1f);

		TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0f, 0f, 0));

		yield return new WaitForSeconds(0.5f);

		blackCoverSpriteObject.SetActive(false);

		TweenPosition.Begin(bookParent, 0.5f, new Vector3(0f, -630f, 0));

		yield return new WaitForSeconds(0.5f);

		TweenPosition.Begin(bookParent, 0.2f, new Vector3(0f, -650f, 0));

		yield return new WaitForSeconds(0.5f);

		bookCoverSpriteObject.GetComponent<UI2DSpriteAnimation>().enabled = true;
		bookCoverSpriteObject.GetComponent<UI2DSpriteAnimation>().Play();

		yield return new WaitForSeconds(1f);

		spotlightSpriteObject.GetComponent<TweenAlpha>().enabled = true;
		spotlightSpriteObject.GetComponent<TweenAlpha>().PlayForward();

		yield return new WaitForSeconds(1.5f);

		OnOffButtons(true, true, true);
		detectorScriptClass.OnOffDetector(true);

	}

	/// <summary>
	/// Drops the jail onto the chosen option, then plays the outcome. On a wrong answer the row
	/// slides to answerPosX so the answer's slot is centred, and option 0, which always holds the
	/// answer, runs away.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswer()
    {
		Debug.Log("run animation of submitting answer");

		JsonAnswer userAnswer = new JsonAnswer();

		OnOffButtons(false, false, false);
		detectorScriptClass.OnOffDetector(false);

		TweenPosition.Begin(jailSpriteObject, 0.2f, new Vector3(userChosenOptionObject.transform.localPosition.x, 0, 0));
		sfxAudioSource.PlayOneShot(jailAudio);

		yield return new WaitForSeconds(0.1f);

		jailDropParticle.SetActive(true);
		jailDropParticle.GetComponent<ParticleSystem>().Play();

		if (isCorrect)
		{
			userChosenOptionObject.GetComponent<P51_OptionScript>().RunShockAndCryingAnimation();

			yield return new WaitForSeconds(1f);
			sfxAudioSource.PlayOneShot(cryingAudio);
			yield return new WaitForSeconds(1f);

			GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

			ShowCorrect();

			yield return new WaitForSeconds(1.5f);

			IncreaseUserCorrectCount();

            userAnswer.correct = "1";
            UpdateCurrentQuestionInProgressBar(true, "", ""); 
		}
		else
		{
			userChosenOptionObject.GetComponent<P51_OptionScript>().OnOffShockedFace(true);

			yield return new WaitForSeconds(0.5f);

			TweenPosition.Begin(optionParent, 0.3f, new Vector3(answerPosX, 0f,0f));

			yield return new WaitForSeconds(0.3f);
			optionObjectArray[0].GetComponent<P51_OptionScript>().RunSmirkAndRunAwayAnimation();

			sfxAudioSource.PlayOneShot(smirkAudio);

			yield return new WaitForSeconds(1f);
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);

			ShowWrong();

			yield return new WaitForSeconds(2f);

            userAnswer.correct = "0";
            UpdateCurrentQuestionInProgressBar(false,"","");
        }

		// Bringing the black overlay back to full scale covers the scene before the next intro,
		// which starts by shrinking it.
		blackCoverSpriteObject.SetActive(true);
		TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1f, 1f, 1f));

		userAnswer.question_id = currentQuestionClass.id;
		userAnswer.answer = userAnswerString;

		AddUserAnswerIntoList(userAnswer);
		// The score is rebuilt from the correct count each time: 3 correct answers give "3000".
		SetUserScore((GetUserCorrectCount()*1000).ToString());

		yield return new WaitForSeconds(1f);

		// In accuracy mode a single wrong answer clears the correct count and ends the game;
		// in every other case play goes on to the next question.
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

	/// <summary>
	/// Shape of the server JSON: a data object whose questions list GetCurrentQuestion indexes.
	/// </summary>
	public class JsonResponse_P257 : JsonResponse
	{
		public ResponseData_P257 data { get; set; }
	}

	public class ResponseData_P257 : ResponseData
	{
		public List<ResponseQuestion_P257> questions { get; set; }
	}

	/// <summary>
	/// question_1 is shown as the title and question_2 as the description; the two answer options
	/// are the distractors placed beside the answer.
	/// </summary>
	public class ResponseQuestion_P257 : ResponseQuestion
	{
		public string question_1;
		public string question_2;
		public string answer_option_1;
		public string answer_option_2;
	}
}
