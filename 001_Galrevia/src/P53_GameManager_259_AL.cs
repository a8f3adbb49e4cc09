/*
 * Runs a two-stage multiplication minigame in which each "AxB" question is split into a part and a
 * remainder for each factor, giving four partial products. In stage one the player drags value
 * chips from four option buttons onto four slots. When the slot count reaches four, Update starts
 * the pan to stage two, where the player dials the full product digit by digit with up and down
 * arrows. Questions come from deserialized JSON, as a flat list in normal mode or as lists grouped
 * by difficulty in adaptive mode; the tutorial uses a built-in dummy list. InitializeQuestion
 * resets the shared flags, chips, labels and covers, fills every label through SetUpDetail, then
 * starts the intro coroutine. On submit the digit labels are compared with the product, a success
 * or failure sequence plays, and a JsonAnswer is recorded.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Subclass of GameManager_ZapZapMath that fills the base hooks (deserialization, question setup,
/// submission) and adds its own drag and dial input, read in Update.
/// </summary>
public class P53_GameManager_259_AL : GameManager_ZapZapMath
{
    // sample json parse
    public class ResponseData_P259 : ResponseData
    {
        /// <summary>
        /// Flat question list, indexed by GetCurrentQuestionIndex in normal mode.
        /// </summary>
        public List<ResponseQuestion_P259> questions { get; set; }
        /// <summary>
        /// Questions grouped by difficulty string; read only in adaptive mode, both to count
        /// questions per level and to pick the current question.
        /// </summary>
        public List<ResponseQuestion_P259_Question> all_questions { get; set; }
    }
    /// <summary>
    /// Top-level JSON envelope whose data property is typed to this game's payload so that both
    /// question lists deserialize.
    /// </summary>
    public class JsonResponse_P259 : JsonResponse
    {
        public ResponseData_P259 data { get; set; }
    }

    /// <summary>
    /// One difficulty group: the difficulty is kept as a string and parsed to int only when the
    /// per-level totals are built.
    /// </summary>
    public class ResponseQuestion_P259_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P259> questions { get; set; }
    }

    /// <summary>
    /// The question string has the form "AxB". question_param_1 is subtracted from A and
    /// question_param_2 from B to get the two remainders used in the partial products.
    /// </summary>
    public class ResponseQuestion_P259 : ResponseQuestion
    {
        public string question_param_1;
        public string question_param_2;
    }

    /// <summary>
    /// Set once in DeserializeObjectFromJson; every non-dummy question lookup reads from it.
    /// </summary>
    JsonResponse_P259 questionData;
    /// <summary>
    /// Filled by GenerateDummyQuestions during OnStart; used for the tutorial and whenever
    /// useDummyData is set.
    /// </summary>
    List<ResponseQuestion_P259> dummyQuestionList;

    // object references
    public bool isInteractiveTutorial;
    /// <summary>
    /// Set by OnAnswerSubmitted and read later by the submit coroutine to choose between the
    /// success and failure branches.
    /// </summary>
    public bool isCorrect;
    public int currentQuestionId;
    /// <summary>
    /// Reset to 0 in OnStart and incremented once per finished submit sequence.
    /// </summary>
    int ownQuestionIndex;

    public GameObject pauseMenuPanel;
    public GameObject submitButtonObject;
    public GameObject value1UpButtonObject;
    public GameObject value1DownButtonObject;
    public GameObject value10UpButtonObject;
    public GameObject value10DownButtonObject;
    public GameObject value100UpButtonObject;
    public GameObject value100DownButtonObject;
    public GameObject value1000UpButtonObject;
    public GameObject value1000DownButtonObject;

	public GameObject value1UpContainerObject;
	public GameObject value1DownContainerObject;
	public GameObject value10UpContainerObject;
	public GameObject value10DownContainerObject;
	public GameObject value100UpContainerObject;
	public GameObject value100DownContainerObject;
	public GameObject value1000UpContainerObject;
	public GameObject value1000DownContainerObject;

    /// <summary>
    /// Four draggable option buttons; their label texts are written in SetUpDetail in the order red
    /// part, red remainder, yellow part, yellow remainder.
    /// </summary>
    public GameObject[] optionButtonObjectArray = new GameObject[4];
    public UILabel[] optionButtonLabelClassArray = new UILabel[4];

    /// <summary>
    /// Seconds left before the next arrow-button pulse; counted down in Update only while
    /// isButtonTScaleCountdowning is true.
    /// </summary>
    float buttonCountdown;
    /// <summary>
    /// Delay in seconds that buttonCountdown is reset to before each pulse cycle.
    /// </summary>
    float buttonTScaleTimer = 1;
    bool isButtonTScaleCountdowning;

    public UILabel question1MainRedLabelClass;
    public UILabel question1MainYellowLabelClass;
    public UILabel question2MainRedLabelClass;
    public UILabel question2MainYellowLabelClass;

    // question1 label references
    public UILabel question1RedValue1LabelClass;
    public UILabel question1RedValue10LabelClass;
    public UILabel question1YellowValue1LabelClass;
    public UILabel question1YellowValue10LabelClass;

    /// <summary>
    /// Each of these four arrays shows one partial product, one digit per label, with index 0
    /// holding the ones digit (see SetUpQuestion2ValueLabelClassArray).
    /// </summary>
    public UILabel[] question2Label1ClassArray = new UILabel[4];
    public UILabel[] question2Label2ClassArray = new UILabel[4];
    public UILabel[] question2Label3ClassArray = new UILabel[4];
    public UILabel[] question2Label4ClassArray = new UILabel[4];
	/// <summary>
	/// Stage-two dial digits, index 0 for ones up to index 3 for thousands. They are reset to "0"
	/// per question and parsed with int.Parse on submit, so every text must stay a single digit.
	/// </summary>
	public UILabel[] userAnswerLabelClassArray = new UILabel[4];
    public UILabel[] realAnswerLabelClassArray = new UILabel[4];

    // vibrating scene objects
    public GameObject vibratingGamePanel;
    public GameObject gameParentPanel;
    public GameObject questionPanel1;
    public GameObject questionPanel2;
    public GameObject questionPanel1CoverObject;
    public GameObject questionPanel2CoverObject;

    public GameObject optionParent;
    public GameObject optionPrefab;

    public bool isPressingScreen;
    public Vector3 mousePosition;
    public GameObject mousePosTracerObject;

    public GameObject selectedShapeObject;

    public GameObject blackCoverSpriteObject;
    public GameObject robotObject;

    // object references
    public GameObject[] slotColliderObjectArray = new GameObject[4];

    /// <summary>
    /// Permutation of 0..3 rebuilt each question by RandomizeOptionArrangement.
    /// </summary>
    int[] randomArrangementArray;

	/// <summary>
	/// Stage-one values derived in SetUpDetail. The "10" fields hold the supplied parameter and the
	/// "1" fields hold the factor minus that parameter.
	/// </summary>
	public int question1RedValue1;
	public int question1RedValue10;
	public int question1YellowValue1;
	public int question1YellowValue10;
    /// <summary>
    /// The four partial products: part times part, part times remainder, remainder times part and
    /// remainder times remainder.
    /// </summary>
    public int question1LeftTopValue;
    public int question1RightTopValue;
    public int question1LeftBottomValue;
    public int question1RightBottomValue;
    /// <summary>
    /// The full product A times B, which equals the sum of the four partial products and is what
    /// the dial must match.
    /// </summary>
    public int question2RealAnswer;
	/// <summary>
	/// Decimal text of the submitted dial value; stored in the JsonAnswer sent for the question.
	/// </summary>
	public string userAnswerString;

    // AL
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

	public VoiceOverAssetBundleHandler numberVoiceOverHandler;
	public NumberStatementVoiceOver numberStatementVO;

    #region custom variables

    Animator robotAnimator;
    TweenPosition vibratingTPositionClass;

    /// <summary>
    /// Every chip instantiated this question, kept so ResetObjectsBeforeQuestion can destroy the
    /// leftovers.
    /// </summary>
    List<GameObject> createdOptionObjectList = new List<GameObject>();

    /// <summary>
    /// The question being played; the submit coroutine reads its id for the recorded answer.
    /// </summary>
    ResponseQuestion_P259 currentQuestionClass = new ResponseQuestion_P259();
    ResponseQuestion_P259 dummyQuestion1 = new ResponseQuestion_P259();
    ResponseQuestion_P259 dummyQuestion2 = new ResponseQuestion_P259();
    ResponseQuestion_P259 dummyQuestion3 = new ResponseQuestion_P259();
    ResponseQuestion_P259 dummyQuestion4 = new ResponseQuestion_P259();
    ResponseQuestion_P259 dummyQuestion5 = new ResponseQuestion_P259();

	/// <summary>
	/// Gate for stage one: while true, Update handles drag input and watches the slot count. It is
	/// set at the end of the intro coroutine and cleared on reset or when all slots are filled.
	/// </summary>
	public bool isQuestioning1;
	/// <summary>
	/// Number of slots reported as correctly filled; stage two starts when it reaches 4, one per
	/// slot.
	/// </summary>
	public int isCorrectSlotCount;
	/// <summary>
	/// True while a chip is being carried, which blocks OnPressOptionButton from creating a second
	/// one.
	/// </summary>
	public bool isPuttingOption;

    /// <summary>
    /// Filled in OnStart from slotColliderObjectArray at matching indices, so both arrays must hold
    /// four entries in the same order.
    /// </summary>
    P53_SlotScript_259_AL[] slotScriptArray = new P53_SlotScript_259_AL[4];

    /// <summary>
    /// The game panel grows from unit scale to ten times for the stage-one close-up and returns to
    /// unit scale on success.
    /// </summary>
    Vector3 initialGamePanelScale = Vector3.one;
    Vector3 zoomedGamePanelScale = new Vector3(10, 10, 1);

    /// <summary>
    /// Local positions tweened to during the stage-one, stage-two and reset sequences.
    /// </summary>
    Vector3 initialGamePanelPosition = Vector3.zero;
    Vector3 gamePanelQuestion1Position = new Vector3(0, -1915, 0);
    Vector3 gamePanelQuestion2Position = new Vector3(0, 675, 0);

    /// <summary>
    /// Each cover has a closed position, set on reset and when a stage ends, and an opened position
    /// tweened to when its stage begins.
    /// </summary>
    Vector3 closedQuestionPanel1CoverPosition = new Vector3(0, -20, 0);
    Vector3 openedQuestionPanel1CoverPosition = new Vector3(0, -1700, 0);
    Vector3 closedQuestionPanel2CoverPosition = new Vector3(0, -2535, 0);
    Vector3 openedQuestionPanel2CoverPosition = new Vector3(0, -4150, 0);

    [Header("Other objects")]
    public AudioClip breakDownAudio;
    public AudioClip coverOpenedAudio;
    public AudioClip coverClosedAudio;
    public AudioClip optionInputAudio;
    public AudioClip robotActivatedAudio;
    public AudioClip robotTryActivatingAudio;

    public AudioSource sfxAudioSource;
    public AudioSource loopAudioSource;

    public GameObject brokeDownParticle;

    // correct answer display script
    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;
    public UILabel answerYellowLabelClass;
    public UILabel answerRedLabelClass;

    public UILabel answerValue1LabelClass;
    public UILabel answerValue2LabelClass;
    public UILabel answerValue3LabelClass;
    public UILabel answerValue4LabelClass;

    public UILabel answerValueLabelClass;

    #endregion

    // overrided methods ==========================================
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Deserializes the whole response once. In adaptive mode it also reports the
        // per-difficulty question counts, for example groups "1" with 5 questions and "2" with 3
        // give {1: 5, 2: 3}.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P259>(jsonString);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                // Only the online case passes the data and totalGameTime to the manager; the
                // per-level totals below are set in both cases.
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            // Set answered question for every level:
            Dictionary<int, int> totalQuestionsForDifficulties = new Dictionary<int, int>();
            for (int i = 0; i < questionData.data.all_questions.Count; i++)
            {
                // int.Parse throws on a non-numeric difficulty, and Dictionary.Add throws
                // ArgumentException if two groups parse to the same level.
                totalQuestionsForDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulties);
        }
    }

    /// <summary>
    /// Linear search by exact string match, so "1" matches only a group whose difficulty is exactly
    /// "1". The first match wins, and null is returned when no group matches.
    /// </summary>
    private List<ResponseQuestion_P259> GetQuestions(string difficulty)
    {
        for (int i = 0; i < questionData.data.all_questions.Count; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }

        return null;
    }
    /// <summary>
    /// Gives the base class the deserialized payload.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Chooses the question source. The tutorial always uses the dummy list; outside it, a set
    /// useDummyData also means the dummy list. Normal mode indexes the flat list, and adaptive mode
    /// takes the manager's difficulty level and index. Any other mode falls through to the dummy
    /// list.
    /// </summary>
    protected ResponseQuestion_P259 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    int currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P259> listOfQuestions = this.GetQuestions(currentDifficulty.ToString());
                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    // The index comes from the adaptive manager, not from the base question index,
                    // so the two counters move independently.
                    return listOfQuestions[currentQuestionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    // new game methods
    protected override void OnStart()
    {
		// One-time scene setup. The order matters here, because InitializeQuestion needs
		// slotScriptArray, robotAnimator, vibratingTPositionClass and dummyQuestionList to be
		// filled first.
		numberStatementVO.Initialize ();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        isInteractiveTutorial = false;

        isCorrect = false;

        // The base index is reset before it is copied into currentQuestionId, so the copy is the
        // starting index.
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        OnOffColliders(false);

        for (int i = 0; i < slotColliderObjectArray.Length; i++)
        {
            // Caches one slot script per collider at the same index so SetUpDetail can assign
            // partial products by position.
            slotScriptArray[i] = slotColliderObjectArray[i].GetComponent<P53_SlotScript_259_AL>();
        }

        robotAnimator = robotObject.GetComponent<Animator>();
        // The robot animation stays off until the success branch or the closing reset frame
        // enables it.
        robotAnimator.enabled = false;

        vibratingTPositionClass = vibratingGamePanel.GetComponent<TweenPosition>();
        vibratingTPositionClass.enabled = false;

        ownQuestionIndex = 0;

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        // Starts with the black cover fully scaled and visible; the intro coroutines shrink and
        // hide it.
        blackCoverSpriteObject.SetActive(true);

        isButtonTScaleCountdowning = false;
        OnOffButtons(false);

        GenerateDummyQuestions();
        Debug.Log("on start() now");
    }

    /// <summary>
    /// In adaptive mode both the new-question and replay callbacks rebuild the question through
    /// InitializeQuestion.
    /// </summary>
    protected override void SetUpGame(){
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = this.InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = this.InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized()
    {
        //Do nothing.
    }

    /// <summary>
    /// The first real question is set up as soon as the base class reports the game started.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }

    /// <summary>
    /// Resets first so nothing from the previous question survives. The status then picks dummy or
    /// real data and the matching intro coroutine. Under any other status only the reset runs.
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
    /// Entering the tutorial reuses InitializeQuestion, which sees the TUTORIAL status and loads a
    /// dummy question.
    /// </summary>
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
    /// Stops the pulse timer and hides the options and dial before scoring, so no input or
    /// animation runs during the result sequence.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        isButtonTScaleCountdowning = false;

        OnOffAllOptions(false);
        OnOffButtons(false);

        isCorrect = false;

		// Rebuilds the number from the dial digits, ones at index 0. For example, labels 6, 9, 1
		// and 0 give 6 + 90 + 100 + 0 = 196.
		int userValue = int.Parse(userAnswerLabelClassArray[0].text)
			+ int.Parse(userAnswerLabelClassArray[1].text) * 10
			+ int.Parse(userAnswerLabelClassArray[2].text) * 100
			+ int.Parse(userAnswerLabelClassArray[3].text) * 1000;

        // Exact integer comparison with the full product, so leading zeros on the dial do not
        // matter.
        if (userValue == question2RealAnswer)
        {
            isCorrect = true;
        }

        userAnswerString = userValue.ToString();
        Debug.Log("check user answer: " + userAnswerString);

        // The scored result sequence runs only during GAME_STARTED; the tutorial gets a short
        // placeholder coroutine.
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
    /// Moving to the next question rebuilds everything through InitializeQuestion, which reads the
    /// already advanced index.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    /// <summary>
    /// Builds five fixed questions, each with difficulty "1". For "14x14" with parameters "10" and
    /// "10", the parts are 10 and 10 and the remainders are 4 and 4.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        // A new list replaces any earlier one, but the same five question objects are reused and
        // overwritten on each call.
        dummyQuestionList = new List<ResponseQuestion_P259>();

        dummyQuestion1.id = "1";
        dummyQuestion1.question = "14x14";
        dummyQuestion1.question_param_1 = "10";
        dummyQuestion1.question_param_2 = "10";
        dummyQuestion1.difficulty = "1";

        dummyQuestion2.id = "2";
        dummyQuestion2.question = "13x18";
        dummyQuestion2.question_param_1 = "10";
        dummyQuestion2.question_param_2 = "10";
        dummyQuestion2.difficulty = "1";

        dummyQuestion3.id = "3";
        dummyQuestion3.question = "25x19";
        dummyQuestion3.question_param_1 = "20";
        dummyQuestion3.question_param_2 = "10";
        dummyQuestion3.difficulty = "1";

        dummyQuestion4.id = "4";
        dummyQuestion4.question = "37x15";
        dummyQuestion4.question_param_1 = "30";
        dummyQuestion4.question_param_2 = "10";
        dummyQuestion4.difficulty = "1";

        dummyQuestion5.id = "5";
        dummyQuestion5.question = "39x39";
        dummyQuestion5.question_param_1 = "30";
        dummyQuestion5.question_param_2 = "30";
        dummyQuestion5.difficulty = "1";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    // unity methods =====================================================================
    void Update()
    {
        // The particle is hidden whenever the pause panel is scaled past 0.2 on x, so it is not
        // drawn over an open pause menu.
        if (pauseMenuPanel.transform.localScale.x > 0.2f)
        {
            brokeDownParticle.SetActive(false);
        }


        // Touch and mouse input both drive the same isPressingScreen flag, so drag works on
        // devices and in the editor.
        if (isQuestioning1)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    isPressingScreen = true;
                }
				// Lifting or cancelling the first touch hides the tracer and asks the held chip to
				// handle its release.
				if (Input.GetTouch (0).phase == TouchPhase.Canceled || Input.GetTouch (0).phase == TouchPhase.Ended) {
					mousePosTracerObject.SetActive (false);
					isPressingScreen = false;

					if (selectedShapeObject != null) {
						selectedShapeObject.GetComponent<P53_ChipScript_259_AL> ().OnReleaseOption ();
					}
				}
            }

            if (Input.GetMouseButtonDown(0)) {
                isPressingScreen = true;
            }
			if (Input.GetMouseButtonUp(0)) {
				mousePosTracerObject.SetActive (false);
				isPressingScreen = false;

				if (selectedShapeObject != null) {
					selectedShapeObject.GetComponent<P53_ChipScript_259_AL> ().OnReleaseOption ();
				}
			}

            // While pressed, the pointer is converted to NGUI world space each frame, and the
            // tracer and any held chip follow it.
            if (isPressingScreen)
            {
                mousePosTracerObject.SetActive(true);
                mousePosition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
                mousePosTracerObject.transform.position = mousePosition;

                MovingShape();
            }

            // isQuestioning1 is cleared before the coroutine starts, so the panel change is
            // started only once even though Update runs every frame.
            if (isCorrectSlotCount == 4)
            {
                isQuestioning1 = false;
                StartCoroutine(RunChangeQuestionPanel2Animation());
            }
        }

        // Frame-based countdown: once it reaches zero the flag is cleared and one pulse coroutine
        // starts, which sets the flag again when it finishes.
        if (isButtonTScaleCountdowning)
        {
            buttonCountdown -= Time.deltaTime;

            if (buttonCountdown <= 0)
            {
                isButtonTScaleCountdowning = false;
                StartCoroutine(RunButtonTScaleAnimation());
            }
        }
    }

    /// <summary>
    /// Submit button handler; scoring happens in OnAnswerSubmitted.
    /// </summary>
    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }
    #region user custom methods

    /// <summary>
    /// Snaps the held chip to the latest pointer position; does nothing when no chip is held.
    /// </summary>
    private void MovingShape()
    {
        if (selectedShapeObject != null)
        {
            selectedShapeObject.transform.position = mousePosition;
        }
    }

    /// <summary>
    /// Creates a chip from the pressed option's label, taking its value from the text and its color
    /// from the label. The chip gets a reference to this manager, is parented under optionParent,
    /// grows from zero to full scale in 0.1 s and becomes the held object. The options are then
    /// hidden until ResetIsPuttingOption reopens them.
    /// </summary>
    public void OnPressOptionButton(GameObject in_optionButton)
    {
        if (isPuttingOption)
        {
            Debug.Log("got another option");
            return;
        }
        else
        {
            if (!isPuttingOption && selectedShapeObject == null)
            {
                UILabel optionLabelClass = in_optionButton.GetComponent<UILabel>();
                Debug.Log("pressed value: " + optionLabelClass.text);

				GameObject createdOptionObject = Instantiate(optionPrefab);
                P53_ChipScript_259_AL questionOptionScript = createdOptionObject.GetComponent<P53_ChipScript_259_AL>();
                questionOptionScript.gameManager259AL = gameObject.GetComponent<P53_GameManager_259_AL>();
				// int.Parse on the option text, so option labels must hold plain integers, which
				// SetUpDetail guarantees.
				questionOptionScript.SetUpOption(int.Parse(optionLabelClass.text), optionLabelClass.color);

                createdOptionObject.transform.parent = optionParent.transform;
                createdOptionObject.transform.localScale = Vector3.zero;

                // The chip is tracked before any drop so ClearAllTempOptions can remove it even if
                // it is never placed.
                AddOrRemoveTempOption(createdOptionObject, true);

                TweenScale.Begin(createdOptionObject, 0.1f, Vector3.one);

                selectedShapeObject = createdOptionObject;

                isPuttingOption = true;

                OnOffAllOptions(false);
            }
        }
    }

    /// <summary>
    /// Clears the carrying flag and tweens the option buttons back in, ready for the next chip.
    /// </summary>
    public void ResetIsPuttingOption()
    {
        isPuttingOption = false;
        OnOffAllOptions(true);
    }

    /// <summary>
    /// Drops the held reference so MovingShape stops moving the chip and a new option press is
    /// allowed.
    /// </summary>
    public void ResetSelectedShapeObject()
    {
        selectedShapeObject = null;
    }

    /// <summary>
    /// Each call counts one correct slot; Update compares the total with 4.
    /// </summary>
    public void IncreaseCorrectSlotAmount()
    {
        isCorrectSlotCount++;
    }

    // arrow buttons
    public void OnClickIncreaseNumberButton(GameObject in_labelObject)
    {
        // Cycles one dial digit upward, wrapping 9 to 0. The label text must already parse as an
        // integer.
        int labelValue = int.Parse(in_labelObject.GetComponent<UILabel>().text);
        labelValue++;
        
        if (labelValue >= 10)
        {
            labelValue = 0;
        }

        in_labelObject.GetComponent<UILabel>().text = labelValue.ToString();
    }

    public void OnClickMinusNumberButton(GameObject in_labelObject)
    {
        // Cycles one dial digit downward, wrapping 0 to 9, so every digit stays in 0..9.
        int labelValue = int.Parse(in_labelObject.GetComponent<UILabel>().text);
        labelValue--;

        if (labelValue < 0)
        {
            labelValue = 9;
        }

        in_labelObject.GetComponent<UILabel>().text = labelValue.ToString();
    }

    /// <summary>
    /// The tutorial flag is set before the lookup, since GetCurrentQuestion reads useDummyData.
    /// </summary>
    private void SetUpDummyQuestion()
    {
        useDummyData = true;

        currentQuestionClass = GetCurrentQuestion();
        Debug.Log("set up dummy question: " + currentQuestionClass.question + ", " + currentQuestionClass.question_param_1 + ", " + currentQuestionClass.question_param_2);

        SetUpDetail();
    }

    private void SetUpRealQuestion()
    {
        // Clears the dummy flag so GetCurrentQuestion reads the deserialized data outside the
        // tutorial.
        useDummyData = false;

        currentQuestionClass = GetCurrentQuestion();
        Debug.Log("set up question: " + currentQuestionClass.question + ", " + currentQuestionClass.question_param_1 + ", " + currentQuestionClass.question_param_2);

        SetUpDetail();
    }

    /// <summary>
    /// Derives every value from the current question and writes all labels, slots and options. For
    /// "14x14" with parameters 10 and 10: parts 10 and 10, remainders 4 and 4, partial products
    /// 100, 40, 40 and 16, and a full product of 196.
    /// </summary>
    private void SetUpDetail()
    {
        // set up question 1 and 2 labels
        string[] questionNumberArray = currentQuestionClass.question.Split(new char[] { 'x' });
        // Split on lowercase 'x' only, so the question must be exactly two integers joined by 'x'.
        int question1MainRedValue = int.Parse(questionNumberArray[0]);
        int question1MainYellowValue = int.Parse(questionNumberArray[1]);

        // question 1 values
        question1RedValue10 = int.Parse(currentQuestionClass.question_param_1);
        // The remainder is the factor minus the parameter; with "25x19" and parameter 20 the red
        // remainder is 5.
        question1RedValue1 = question1MainRedValue - question1RedValue10;

        question1YellowValue10 = int.Parse(currentQuestionClass.question_param_2);
        question1YellowValue1 = question1MainYellowValue - question1YellowValue10;
        
        // question 2 values
        question1LeftTopValue = question1RedValue10 * question1YellowValue10;
        // Products follow a grid layout, with the red values as rows and the yellow values as
        // columns.
        question1RightTopValue = question1RedValue10 * question1YellowValue1;
        question1LeftBottomValue = question1RedValue1 * question1YellowValue10;
        question1RightBottomValue = question1RedValue1 * question1YellowValue1;
        question2RealAnswer = question1MainRedValue * question1MainYellowValue;

        Debug.Log("question1, left top: " + question1LeftTopValue
            + ", right top: " + question1RightTopValue
            + ", left bottom: " + question1LeftBottomValue
            + ", right bottom: " + question1RightBottomValue
            + ", real answer: " + question2RealAnswer);

        // question1 label assignments
        question1MainRedLabelClass.text = question1MainRedValue.ToString();
        question1MainYellowLabelClass.text = question1MainYellowValue.ToString();
        question1RedValue10LabelClass.text = question1RedValue10.ToString();
        question1RedValue1LabelClass.text = question1RedValue1.ToString();
        question1YellowValue10LabelClass.text = question1YellowValue10.ToString();
        question1YellowValue1LabelClass.text = question1YellowValue1.ToString();

        // question2 label assignments
        question2MainRedLabelClass.text = question1MainRedValue.ToString();
        question2MainYellowLabelClass.text = question1MainYellowValue.ToString();

        // Each partial product is spread over its four digit labels, ones first.
        SetUpQuestion2ValueLabelClassArray(question1LeftTopValue, question2Label1ClassArray);
        SetUpQuestion2ValueLabelClassArray(question1RightTopValue, question2Label2ClassArray);
        SetUpQuestion2ValueLabelClassArray(question1LeftBottomValue, question2Label3ClassArray);
        SetUpQuestion2ValueLabelClassArray(question1RightBottomValue, question2Label4ClassArray);

        // slot calculating setups
        slotScriptArray[0].SetUpSlotObject(question1RedValue10, question1YellowValue10);
        slotScriptArray[1].SetUpSlotObject(question1RedValue10, question1YellowValue1);
        slotScriptArray[2].SetUpSlotObject(question1RedValue1, question1YellowValue10);
        slotScriptArray[3].SetUpSlotObject(question1RedValue1, question1YellowValue1);

        // Option order is fixed here: red part, red remainder, yellow part, yellow remainder.
        optionButtonLabelClassArray[0].text = question1RedValue10.ToString();
        optionButtonLabelClassArray[1].text = question1RedValue1.ToString();
        optionButtonLabelClassArray[2].text = question1YellowValue10.ToString();
        optionButtonLabelClassArray[3].text = question1YellowValue1.ToString();

        // answer setups
	    answerRedLabelClass.text = question1MainRedValue.ToString();
		answerYellowLabelClass.text = question1MainYellowValue.ToString();

		// The answer panel shown after a wrong submit repeats the four partial products and the
		// full product.
		answerValue1LabelClass.text = question1LeftTopValue.ToString();
		answerValue2LabelClass.text = question1RightTopValue.ToString();
		answerValue3LabelClass.text = question1LeftBottomValue.ToString();
		answerValue4LabelClass.text = question1RightBottomValue.ToString();

		answerValueLabelClass.text = question2RealAnswer.ToString();
    }

    /// <summary>
    /// Writes digits from the right: for 40, label 0 gets "0", label 1 gets "4", and labels 2 and 3
    /// are cleared. A value with more digits than labels shows only its lowest digits.
    /// </summary>
    private void SetUpQuestion2ValueLabelClassArray(int in_value, UILabel[] in_labelArray)
    {
        char[] numberValue = in_value.ToString().ToCharArray();
        int numberIndex = 0;
        int twoDigitsIndex = 1;

        for (int i = 0; i < in_labelArray.Length; i++)
        {
            if (numberIndex < numberValue.Length)
            {
                in_labelArray[i].text = numberValue[numberValue.Length - twoDigitsIndex].ToString();
                numberIndex++;
                twoDigitsIndex++;
            }
            else
            {
                in_labelArray[i].text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Adds or removes one chip reference; removing a chip that is not in the list leaves the list
    /// unchanged.
    /// </summary>
    public void AddOrRemoveTempOption(GameObject in_tempOption, bool in_isAdd)
    {
        if (in_isAdd)
        {
            createdOptionObjectList.Add(in_tempOption);
        }
        else
        {
            createdOptionObjectList.Remove(in_tempOption);
        }
    }

    /// <summary>
    /// Destroys chips still alive. Entries already destroyed compare equal to null under Unity's
    /// object equality and are skipped; the caller clears the list afterwards.
    /// </summary>
    private void ClearAllTempOptions()
    {
        foreach (GameObject go in createdOptionObjectList)
        {
            if (go != null)
            {
                Destroy(go);
            }
        }
    }

    /// <summary>
    /// Rejection sampling: a random index 0..3 is kept only if it has not been picked yet, until
    /// all four places are filled. The result is a permutation of 0..3.
    /// </summary>
    private void RandomizeOptionArrangement()
    {
        // this for randomizing printing option values on buttons
        // due to 0 value index, it fills with -1 value
        randomArrangementArray = new int[4];
        for (int i = 0; i < randomArrangementArray.Length; i++)
        {
            randomArrangementArray[i] = -1;
        }

        // index counts filled places; a duplicate pick leaves it unchanged and the loop draws
        // again.
        int index = 0;
        bool hasPickedInto = false;
        do
        {
            hasPickedInto = false;
            int randomValue = UnityEngine.Random.Range(0, randomArrangementArray.Length);

            for (int i = 0; i < randomArrangementArray.Length; i++)
            {
                if (randomValue == randomArrangementArray[i])
                {
                    hasPickedInto = true;
                    break;
                }
            }

            if (!hasPickedInto)
            {
                randomArrangementArray[index] = randomValue;
                index++;
            }

        } while (index < randomArrangementArray.Length);
    }

    private void SetUpSpriteSize(UI2DSprite in_spriteClass, int in_width, int in_height)
    {
        in_spriteClass.width = in_width;
        in_spriteClass.height = in_height;
    }

    private void SetUpLabelSizeAndText(UILabel in_labelClass, int in_width, int in_height, string in_text)
    {
        in_labelClass.width = in_width;
        in_labelClass.height = in_height;
        in_labelClass.text = in_text;
    }

    private void SetUpColliderSize(UIWidget in_widgetClass, int in_width, int in_height)
    {
        in_widgetClass.width = in_width;
        in_widgetClass.height = in_height;
    }

    /// <summary>
    /// Returns the scene to the pre-question state: options hidden, cover panels closed, panel at
    /// unit scale and origin, dial at zero, chips destroyed, flags and slot count cleared, particle
    /// stopped, pulse timer rearmed and the black cover shown.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        OnOffAllOptions(false);

        RandomizeOptionArrangement();

        userAnswerString = string.Empty;

        vibratingTPositionClass.enabled = false;
        vibratingGamePanel.transform.localPosition = Vector3.zero;

        gameParentPanel.transform.localScale = initialGamePanelScale;
        gameParentPanel.transform.localPosition = initialGamePanelPosition;

        questionPanel1CoverObject.transform.localPosition = closedQuestionPanel1CoverPosition;
        questionPanel2CoverObject.transform.localPosition = closedQuestionPanel2CoverPosition;

        // reset user value 
        for (int i = 0; i < userAnswerLabelClassArray.Length; i++)
        {
            // Each dial digit starts at "0" so the int.Parse in OnAnswerSubmitted always sees
            // valid text.
            userAnswerLabelClassArray[i].text = "0";
        }

        // move option references
        ClearAllTempOptions();

        // The list is cleared after destruction so stale references are not destroyed again.
        createdOptionObjectList.Clear();
        selectedShapeObject = null;

        isPuttingOption = false;
        isQuestioning1 = false;
        isCorrectSlotCount = 0;

        // Stopping alone would leave the object shown, so the particle is also deactivated.
        brokeDownParticle.GetComponent<ParticleSystem>().Stop();
        brokeDownParticle.SetActive(false);

        isButtonTScaleCountdowning = false;
        // The countdown is preloaded but not running; it starts only when stage two shows the
        // dial.
        buttonCountdown = buttonTScaleTimer;

        blackCoverSpriteObject.transform.localScale = new Vector3(1, 1, 1);
        blackCoverSpriteObject.SetActive(true);
    }

    private void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;

        OnOffButtons(true);
    }

    /// <summary>
    /// Shown options tween to 0.8 scale in 0.2 s; hidden ones shrink to zero in 0.1 s.
    /// </summary>
    private void OnOffAllOptions(bool in_isOn)
    {
        for (int i = 0; i < optionButtonObjectArray.Length; i++)
        {
            if (in_isOn)
            {
                TweenScale.Begin(optionButtonObjectArray[i], 0.2f, new Vector3(0.8f, 0.8f, 1));
            }
            else
            {
                TweenScale.Begin(optionButtonObjectArray[i], 0.1f, Vector3.zero);
            }
        }
    }

    /// <summary>
    /// Slot colliders ease in to full scale when shown and shrink to zero when hidden.
    /// </summary>
    private void OnOffColliders(bool in_isOn)
    {
        for (int i = 0; i < slotColliderObjectArray.Length; i++)
        {
            if (in_isOn)
            {
                TweenScale.Begin(slotColliderObjectArray[i], 0.2f, Vector3.one).method = UITweener.Method.EaseIn;
            }
            else
            {
                TweenScale.Begin(slotColliderObjectArray[i], 0.1f, Vector3.zero);
            }
        }
    }

    /// <summary>
    /// Scales are set to one before tweening so each tween starts from full size, then the submit
    /// button and the eight arrow buttons tween in or out together in 0.1 s.
    /// </summary>
    private void OnOffButtons(bool in_isOn)
    {
        value1UpContainerObject.transform.localScale = Vector3.one;
		value1DownButtonObject.transform.localScale = Vector3.one;
		value10UpButtonObject.transform.localScale = Vector3.one;
		value10DownButtonObject.transform.localScale = Vector3.one;
		value100UpButtonObject.transform.localScale = Vector3.one;
		value100DownButtonObject.transform.localScale = Vector3.one;
		value1000UpButtonObject.transform.localScale = Vector3.one;
		value1000DownButtonObject.transform.localScale = Vector3.one;

        if (in_isOn)
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);

            TweenScale.Begin(value1UpButtonObject, 0.1f, Vector3.one);
            TweenScale.Begin(value1DownButtonObject, 0.1f, Vector3.one);
            TweenScale.Begin(value10UpButtonObject, 0.1f, Vector3.one);
            TweenScale.Begin(value10DownButtonObject, 0.1f, Vector3.one);
            TweenScale.Begin(value100UpButtonObject, 0.1f, Vector3.one);
            TweenScale.Begin(value100DownButtonObject, 0.1f, Vector3.one);
            TweenScale.Begin(value1000UpButtonObject, 0.1f, Vector3.one);
            TweenScale.Begin(value1000DownButtonObject, 0.1f, Vector3.one);
        }
        else
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);

            TweenScale.Begin(value1UpButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(value1DownButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(value10UpButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(value10DownButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(value100UpButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(value100DownButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(value1000UpButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(value1000DownButtonObject, 0.1f, Vector3.zero);
        }
    }

    /// <summary>
    /// Difficulty used for the hint scripts: normal mode parses the player's difficulty string,
    /// adaptive mode asks the manager, and any other mode returns 1.
    /// </summary>
    private int ReturnCurrentDifficulty()
    {
        if (GameSetting.IsNormalGameMode())
        {
            return int.Parse(GetPlayerCurrentDifficulty());
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            return AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
        }

        return 1;
    }
    #endregion

    #region user custom coroutine methods

    /// <summary>
    /// Moves from stage one to stage two over about six seconds: the hints stop, cover 1 closes,
    /// the panel pans to the stage-two position, cover 2 opens, and then the dial appears and the
    /// pulse countdown starts.
    /// </summary>
    private IEnumerator RunChangeQuestionPanel2Animation()
    {
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), false);

        yield return new WaitForSeconds(3);

        TweenPosition.Begin(questionPanel1CoverObject, 0.8f, closedQuestionPanel1CoverPosition).method = UITweener.Method.BounceOut;
        sfxAudioSource.PlayOneShot(coverClosedAudio);

        yield return new WaitForSeconds(1);

        TweenPosition.Begin(gameParentPanel, 0.8f, gamePanelQuestion2Position).method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(1);

        TweenPosition.Begin(questionPanel2CoverObject, 0.8f, openedQuestionPanel2CoverPosition).method = UITweener.Method.BounceOut;
        sfxAudioSource.PlayOneShot(coverOpenedAudio);

        yield return new WaitForSeconds(1);

        OnOffButtons(true);
        isButtonTScaleCountdowning = true;

        yield break;
    }

    /// <summary>
    /// Tutorial intro: only the black cover shrinks away; there is no zoom and no cover animation.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

        yield return new WaitForSeconds(0.5f);

        blackCoverSpriteObject.SetActive(false);

        yield break;
    }

    /// <summary>
    /// Tutorial submit does nothing beyond a 0.1 s wait.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");
        yield return new WaitForSeconds(0.1f);

        yield break;
    }

    /// <summary>
    /// Stage-one intro: the black cover shrinks in 0.3 s, the panel zooms and moves to the
    /// stage-one view over 1 s, then cover 1 opens. After a 1.5 s wait, options and slots appear
    /// and isQuestioning1 lets Update accept drags.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));; 

        yield return new WaitForSeconds(0.5f);

        blackCoverSpriteObject.SetActive(false);

        TweenScale.Begin(gameParentPanel, 1f, zoomedGamePanelScale).method = UITweener.Method.EaseInOut;
        TweenPosition.Begin(gameParentPanel, 1f, gamePanelQuestion1Position).method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(2);

        TweenPosition.Begin(questionPanel1CoverObject, 1f, openedQuestionPanel1CoverPosition).method = UITweener.Method.BounceOut;
        sfxAudioSource.PlayOneShot(coverOpenedAudio);

        yield return new WaitForSeconds(1.5f);

        OnOffAllOptions(true);
        OnOffColliders(true);

        isQuestioning1 = true;

        // The adaptive manager is told the question is answerable only after every intro tween has
        // finished.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), true);
    }

    /// <summary>
    /// Result sequence: cover 2 closes, then the robot either activates (success) or the panel
    /// shakes with particles and the correct answer is shown (failure). The answer is then
    /// recorded, the scene covered, and in normal mode the score is updated before advancing.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer");

        // Created first so each branch can set correct to "1" or "0" before the answer is stored.
        JsonAnswer userAnswer = new JsonAnswer();

        yield return new WaitForSeconds(0.3f);

        TweenPosition.Begin(questionPanel2CoverObject, 1f, closedQuestionPanel2CoverPosition).method = UITweener.Method.BounceIn;
        sfxAudioSource.PlayOneShot(coverClosedAudio);

        yield return new WaitForSeconds(2);

        sfxAudioSource.PlayOneShot(robotTryActivatingAudio);

        if (isCorrect)
        {
            // success animation
            TweenScale.Begin(gameParentPanel, 1f, initialGamePanelScale);
            // On success the panel zooms back out so the whole robot is visible for its
            // activation.
            TweenPosition.Begin(gameParentPanel, 1f, initialGamePanelPosition);

            yield return new WaitForSeconds(1.5f);

            robotAnimator.enabled = true;
            sfxAudioSource.PlayOneShot(robotActivatedAudio);

            yield return new WaitForSeconds(4f);

            GetSoundManager().PlaySoundEffect(winningSoundClip);
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);

        }
        else
        {
            // failure animation
            yield return new WaitForSeconds(0.5f);

            // Enabling the position tween makes the panel shake; it is disabled and the panel
            // recentred two seconds later.
            vibratingTPositionClass.enabled = true;
            sfxAudioSource.PlayOneShot(breakDownAudio);

            yield return new WaitForSeconds(1);

            brokeDownParticle.SetActive(true);
            brokeDownParticle.GetComponent<ParticleSystem>().Play();

            yield return new WaitForSeconds(2);

            vibratingTPositionClass.enabled = false;
            vibratingGamePanel.transform.localPosition = Vector3.zero;

            yield return new WaitForSeconds(1);

            GetSoundManager().PlaySoundEffect(losingSoundClip);
            userAnswer.correct = "0";
			ShowWrong();
			yield return new WaitForSeconds(1.5f);
            // After a wrong answer the correct-answer panel stays in for three seconds, then
            // slides out.
            answerDisplayScript.PlayCorrectPanelIn();

            yield return new WaitForSeconds(3f);

            answerDisplayScript.PlayCorrectPanelOut();
        }

        yield return new WaitForSeconds(0.1f);

        // Normal mode waits a fixed 1.5 s; adaptive mode checks every frame until the feedback
        // controller finishes its animation.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // The recorded answer holds the question id and the dial value as a string.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);

        // closure
        blackCoverSpriteObject.SetActive(true);
        // The black cover comes back over the scene before the next question is built.
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);

        // The animator is briefly enabled to play one state from its start, then disabled again to
        // freeze the robot.
        robotAnimator.enabled = true;
        robotAnimator.Play("RobtoWi", -1, 0);

        yield return new WaitForSeconds(0.1f);

        robotAnimator.enabled = false;

        yield return new WaitForSeconds(0.3f);

        ownQuestionIndex++;

        // The progress bar is updated in every mode; the score update and the move to the next
        // question below run in normal mode only.
        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        // run without timer
        if (GameSetting.IsNormalGameMode())
        {
            // In adaptive mode nothing below runs, and the next question comes through the
            // callbacks registered in SetUpGame.
            yield return new WaitForSeconds(0.5f);

            // show profile response and update it to panel
            yield return StartCoroutine(UpdateUserScore());
            // The score coroutine is awaited, so the end or the next question starts only after it
            // completes.
            yield return new WaitForSeconds(0.2f);

            // In accuracy mode a wrong answer ends the run and resets the correct count. Otherwise
            // the game goes to the next question.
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
    }

    /// <summary>
    /// Pulses the arrow button pairs from thousands down to ones: each pair grows to 1.1 in 0.3 s,
    /// shrinks back in 0.3 s, then waits 0.5 s. One cycle lasts 3.2 s, after which the countdown is
    /// rearmed.
    /// </summary>
    private IEnumerator RunButtonTScaleAnimation()
    {
        TweenScale.Begin(value1000UpContainerObject, 0.3f, new Vector3(1.1f, 1.1f, 1)).method = UITweener.Method.EaseInOut;
        TweenScale.Begin(value1000DownContainerObject, 0.3f, new Vector3(1.1f, 1.1f, 1)).method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(0.3f);
        TweenScale.Begin(value1000UpContainerObject, 0.3f, Vector3.one).method = UITweener.Method.EaseInOut;
        TweenScale.Begin(value1000DownContainerObject, 0.3f, Vector3.one).method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(0.5f);
        TweenScale.Begin(value100UpContainerObject, 0.3f, new Vector3(1.1f, 1.1f, 1)).method = UITweener.Method.EaseInOut;
        TweenScale.Begin(value100DownContainerObject, 0.3f, new Vector3(1.1f, 1.1f, 1)).method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(0.3f);
        TweenScale.Begin(value100UpContainerObject, 0.3f, Vector3.one).method = UITweener.Method.EaseInOut;
        TweenScale.Begin(value100DownContainerObject, 0.3f, Vector3.one).method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(0.5f);
        TweenScale.Begin(value10UpContainerObject, 0.3f, new Vector3(1.1f, 1.1f, 1)).method = UITweener.Method.EaseInOut;
        TweenScale.Begin(value10DownContainerObject, 0.3f, new Vector3(1.1f, 1.1f, 1)).method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(0.3f);
        TweenScale.Begin(value10UpContainerObject, 0.3f, Vector3.one).method = UITweener.Method.EaseInOut;
        TweenScale.Begin(value10DownContainerObject, 0.3f, Vector3.one).method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(0.5f);
        TweenScale.Begin(value1UpContainerObject, 0.3f, new Vector3(1.1f, 1.1f, 1)).method = UITweener.Method.EaseInOut;
        TweenScale.Begin(value1DownContainerObject, 0.3f, new Vector3(1.1f, 1.1f, 1)).method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(0.3f);
        TweenScale.Begin(value1UpContainerObject, 0.3f, Vector3.one).method = UITweener.Method.EaseInOut;
        TweenScale.Begin(value1DownContainerObject, 0.3f, Vector3.one).method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(0.5f);
        // Rearming here keeps the pulses repeating every buttonTScaleTimer seconds until a submit
        // or reset clears the flag.
        buttonCountdown = buttonTScaleTimer;
        isButtonTScaleCountdowning = true;
    }

    /// <summary>
    /// Yields a single frame and does nothing else.
    /// </summary>
    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Only logs the call.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }
    #endregion
}
