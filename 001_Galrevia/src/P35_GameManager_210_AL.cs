/*
 * Runs one area-counting round of a sand-dig game on a fixed 7 by 7 grid, from loading the
 * question JSON to recording the answer. The question comes from the normal list, from an
 * adaptive-learning difficulty group, or from built-in tutorial data. Its one to three fossil
 * areas are placed at random, non-overlapping spots on the grid. Once the player has uncovered as
 * many fossil cells as the total area, a 0 to 30 slider and the submit button appear. Submitting
 * compares the slider value with the total and picks that many cells for a UFO to absorb, then
 * plays the result and moves on. The grid must be built in OnStart before any question is set up,
 * and ResetObjectsBeforeQuestion must run before each new fossil layout, because the shared cell
 * lists and counters carry over between rounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class P35_GameManager_210_AL : GameManager_ZapZapMath
{

    #region ***** Json classes *****
	
	/// <summary>
	/// Top-level shape of the question JSON; only its data member is added here.
	/// </summary>
	public class JsonResponse_P210 : JsonResponse	//[Class 01]
	{
		/// <summary>
		/// Filled by JsonConvert in DeserializeObjectFromJson and read by every question lookup in
		/// this class.
		/// </summary>
		public ResponseData_P210 data { get; set; }
	}
	
	/// <summary>
	/// Holds two question sources: questions is indexed directly in normal mode, and all_questions
	/// is searched by difficulty in adaptive mode.
	/// </summary>
	public class ResponseData_P210 : ResponseData	//[Class 02]
	{
		/// <summary>
		/// Indexed by GetCurrentQuestionIndex in normal game mode.
		/// </summary>
		public List<ResponseQuestion_P210> questions { get; set; }
        /// <summary>
        /// One group per difficulty; DeserializeObjectFromJson counts each group, and GetQuestions
        /// picks a group by comparing difficulty strings.
        /// </summary>
        public List<ResponseQuestion_P210_Question> all_questions { get; set; }
    }

    /// <summary>
    /// A difficulty label with the questions that belong to it, used only in adaptive-learning
    /// mode.
    /// </summary>
    public class ResponseQuestion_P210_Question	//[Class 02]
    {
        /// <summary>
        /// Kept as text: it is parsed with int.Parse when counting groups and compared as a string
        /// in GetQuestions, so it must hold a plain integer such as "3".
        /// </summary>
        public string difficulty { get; set; }
        /// <summary>
        /// Its Count becomes the value stored for this difficulty in the dictionary sent to the
        /// adaptive manager.
        /// </summary>
        public List<ResponseQuestion_P210> questions { get; set; }

    }

        /// <summary>
        /// One question: three fossil areas and the orientation letter of each fossil.
        /// </summary>
        public class ResponseQuestion_P210 : ResponseQuestion	//[Class 03]
	{
        /// <summary>
        /// Fossil area as integer text; SetUpQuestionDetail parses all three with int.Parse, so an
        /// unused fossil needs "0" rather than an empty string. Only 2, 6, 8 and 24 produce a
        /// fossil shape on the grid.
        /// </summary>
        public string question_object_1;
		public string question_object_2;
		public string question_object_3;
		/// <summary>
		/// Orientation for fossil 1: "h" or "v" in either case selects horizontal or vertical
		/// placement in SetUpFossilAccordingFossilData.
		/// </summary>
		public string question_param_1;
		public string question_param_2;
        public string question_param_3;
	}
    #endregion


    #region ***** Device Other Functions *****

    /// <summary>
    /// Stores the parsed response, and in adaptive-learning mode also reports to the adaptive
    /// manager how many questions exist at each difficulty.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Replaces any earlier response wholesale; every later lookup reads questionData.data.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P210>(jsonString);

        // In normal mode nothing else is needed, because questions are read by index later.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // The online setup is handed the response data and totalGameTime only when the manager
            // reports it is online; the difficulty counts below are sent either way.
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }
            // Maps difficulty number to question count, for example groups "1" with 4 questions
            // and "2" with 6 give {1:4, 2:6}.
            Dictionary<int, int> qDictionary = new Dictionary<int, int>();
            // all_questions must be present in adaptive mode; the loop reads its Count directly.
            int allQuestionsCount = questionData.data.all_questions.Count;
            for (int i = 0; i < allQuestionsCount; i++)
            {
                // Dictionary.Add throws on a repeated key, so two groups with the same difficulty
                // text stop this step, and int.Parse throws on non-numeric difficulty text.
                qDictionary.Add(
                    int.Parse(questionData.data.all_questions[i].difficulty),
                    questionData.data.all_questions[i].questions.Count
                );
            }
            // Handed over only after every group has been counted.
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(qDictionary);
        }
    }

    /// <summary>
    /// Returns the question list of the first group whose difficulty text equals the argument
    /// exactly, for example "3" matches but "03" does not.
    /// </summary>
    List<ResponseQuestion_P210> GetQuestions(string difficulty)
    {
        int allQuestionsCount = questionData.data.all_questions.Count;
        for (int i = 0; i < allQuestionsCount; i++)
        {
            // String equality, so the caller's int.ToString() form must match the JSON text.
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }
        // Reached when no group matches; GetCurrentQuestion indexes the result without a check.
        return null;
    }

    /// <summary>
    /// Exposes the parsed data object to the base class.
    /// </summary>
    protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()	// Get response data
	{
		return questionData.data;
	}

    /// <summary>
    /// Chooses which question object the current round uses from the game status, the useDummyData
    /// flag and the game mode.
    /// </summary>
    protected ResponseQuestion_P210 GetCurrentQuestion()
    {
        // The tutorial always uses the built-in dummy questions, whatever useDummyData says.
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData)
            {
                // Normal mode indexes the flat list by the base-class question index, so index 2
                // gives the third question.
                if (GameSetting.IsNormalGameMode())
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    // Adaptive mode looks the level up as a string group, then takes the manager's
                    // own index within that group; for example level 3 and index 1 give the second
                    // question of group "3".
                    int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P210> questions = GetQuestions(difficulty.ToString());
                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    // The index comes from the adaptive manager, not from GetCurrentQuestionIndex.
                    return questions[currentQuestionIndex];
                }

            }
            else
            {
                // useDummyData is set by SetUpDummyQuestion or SetUpRealQuestion just before this
                // is called.
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }
        else
        {
            // Tutorial path: the dummy list must already exist, which OnStart ensures by calling
            // GenerateDummyQuestions.
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
        // Reached only when the mode is neither normal nor adaptive learning; the dummy list is
        // used then too.
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    #endregion

    #region ***** Private Variale *****
    /// <summary>
    /// Set by OnAnswerSubmitted only when the slider value equals the total fossil area, and read
    /// by the result animation and the progress update.
    /// </summary>
    public bool isCorrect = false;

    /// <summary>
    /// The question currently on screen; its id is written into the recorded answer at the end of
    /// RunAnimationOfSubmittingAnswer.
    /// </summary>
    ResponseQuestion_P210 currentQuestionClass = new ResponseQuestion_P210();

    /// <summary>
    /// Stays null until DeserializeObjectFromJson runs, so a real question must not be read before
    /// then.
    /// </summary>
    private JsonResponse_P210 questionData;
    /// <summary>
    /// Five built-in questions, one for each difficulty from 1 to 5, filled by
    /// GenerateDummyQuestions.
    /// </summary>
    private List<ResponseQuestion_P210> dummyQuestionList;
    ResponseQuestion_P210 dummyQuestion1 = new ResponseQuestion_P210();
    ResponseQuestion_P210 dummyQuestion2 = new ResponseQuestion_P210();
    ResponseQuestion_P210 dummyQuestion3 = new ResponseQuestion_P210();
    ResponseQuestion_P210 dummyQuestion4 = new ResponseQuestion_P210();
    ResponseQuestion_P210 dummyQuestion5 = new ResponseQuestion_P210();

    /// <summary>
    /// Set once in OnStart from the freshly reset question index.
    /// </summary>
    public int currentQuestionId;

    /// <summary>
    /// Incremented after each answered real question; it is not used to choose questions here.
    /// </summary>
    private int ownQuestionIndex;
    /// <summary>
    /// True while a real or tutorial question is playable; only then does Update watch the pause
    /// menu.
    /// </summary>
    private bool isGaming;
    
    public GameObject pauseMenuPanel;
    public GameObject submitButtonObject;

    public string userAnswerString;
    public GameObject instructionParent1;
    public GameObject instructionParent2;
    public UILabel userFossilAreaLabelClass;
    public GameObject fossilListPanel;
    public GameObject fossilAreaInputPanel;
    public GameObject sliderControllerObject;
    /// <summary>
    /// Set by StartUserSliderPanelOnAnimation once all fossil cells are found; while true, Update
    /// turns the slider position into userAreaAmount each frame.
    /// </summary>
    public bool isAreaAmountSliderOn;
    public GameObject draggedObject;
    /// <summary>
    /// Pointer position in world space that draggedObject follows while a press is held.
    /// </summary>
    Vector3 fingerPosition;
    /// <summary>
    /// True between a press and its release, from either touch 0 or the left mouse button.
    /// </summary>
    bool isSenseTouch;
    /// <summary>
    /// Allows draggedObject to follow the pointer; the pause check in Update and the start and end
    /// of a question turn it on and off.
    /// </summary>
    bool isCanOnParticle;
    public GameObject sandGridPrefab;
    public GameObject sandGridParent;
    /// <summary>
    /// All 49 cells in row-major order: index = row * 7 + column, so index 10 is row 1, column 3.
    /// </summary>
    GameObject[] sandGridObjectArray = new GameObject[7 * 7];
    /// <summary>
    /// Seven markers: marker j gives the x of column j and marker i gives the y of row i.
    /// </summary>
    public GameObject[] gridPositionIndicatorArray = new GameObject[7];
    /// <summary>
    /// Size of one cell in UI units; fossil sprites are cellCount * 125 wide or high, for example a
    /// 4x2 fossil is 500 by 250.
    /// </summary>
    int gridSize = 125;
    
    /// <summary>
    /// Number of fossils in the current question, 1 to 3; StartUserSliderPanelOnAnimation pulses
    /// only that many fossil objects.
    /// </summary>
    public int totalFossilNumber;
    /// <summary>
    /// Sum of the three parsed areas; it is both the correct answer and the number of found cells
    /// that unlocks the slider.
    /// </summary>
    public int totalFossilGridArea;
    /// <summary>
    /// Counts calls to Found1FossilSandGrid since the last reset.
    /// </summary>
    public int userFoundFossilGridNumber;
    /// <summary>
    /// Slider value times 30, cut down to an integer, so always 0 to 30; this is the submitted
    /// answer.
    /// </summary>
    public int userAreaAmount;
    /// <summary>
    /// Grid-sized fossil images, one per fossil slot; slot i is placed by
    /// SetUpFossilAccordingFossilData with index i.
    /// </summary>
    public GameObject[] fossilObjectArray = new GameObject[3];
    /// <summary>
    /// Small preview copies of the fossils shown in the fossil list panel.
    /// </summary>
    public GameObject[] displayFossilObjectArray = new GameObject[3];

    public GameObject oneDisplayFossilPosition;
    public GameObject[] twoDisplayFossilPositionArray = new GameObject[2];
    public GameObject[] threeDisplayFossilPositionArray = new GameObject[3];

    /// <summary>
    /// The display and grid sprite arrays are indexed with the same random index, so their entries
    /// must correspond.
    /// </summary>
    public Sprite[] spriteDisplayFossil3x2Array = new Sprite[3];
    public Sprite[] spriteDisplayFossil2x1Array = new Sprite[3];
    public Sprite spriteDisplayFossil4x2;

    public Sprite[] spriteFossil3x2Array = new Sprite[3];
    public Sprite[] spriteFossil2x1Array = new Sprite[3];
    public Sprite spriteFossil4x2;

    public GameObject sliderThumbObject;
    public GameObject leftSliderSide;
    public GameObject rightSliderSide;

    /// <summary>
    /// Every cell covered by a fossil in the current question; placement checks it to avoid
    /// overlap, and SetUpQuestionDetail marks these cells.
    /// </summary>
    List<GameObject> fossiledSandGridList = new List<GameObject>();
    /// <summary>
    /// The cells blackened after submit; OnAnswerSubmitted sizes it to exactly userAreaAmount
    /// entries.
    /// </summary>
    List<GameObject> absorbedSandGridList = new List<GameObject>();

    public GameObject diggerAlienObject;
    public GameObject professorAlienObject;
    public GameObject ufoSpriteObject;
    public GameObject lightSpriteObject;
    public GameObject rocksParent;

    Animator diggerAnimatorClass;
    Animator professorAnimatorClass;
    /// <summary>
    /// Captured in OnStart before ResetObjectsBeforeQuestion moves the UFO to y 1500, so the submit
    /// animation brings it back to its authored scene position.
    /// </summary>
    Vector3 targetUFOPosition;
    Vector3 targetRockParentPosition;

    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;
    public UILabel answerLabelClass;
    public GameObject answerDisplay42Object;
    public GameObject answerDisplay42Label;
    public GameObject answerDisplayPosition1;
    
    public GameObject[] answerDisplay21ObjectArray = new GameObject[3];
    public GameObject[] answerDisplay21LabelArray = new GameObject[3];

    public GameObject[] answerDisplay32ObjectArray = new GameObject[3];
    public GameObject[] answerDisplay32LabelArray = new GameObject[3];

    public GameObject[] answerDisplayPosition2Array = new GameObject[2];
    public GameObject[] answerDisplayPosition3Array = new GameObject[3];

    /// <summary>
    /// Per-fossil areas written on the answer labels; they must be set before the fossils are
    /// placed, because SetAnswerDisplayFossilOnList reads them then.
    /// </summary>
    public int displayCorrectFossil1;
    public int displayCorrectFossil2;
    public int displayCorrectFossil3;

    [Header("Other objects")]
    public AudioClip clearSandAudio;
    public AudioClip absorbFossilAudio;
    public AudioSource sfxAudioSource;
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;
    /// <summary>
    /// Declared here but not assigned in the code shown.
    /// </summary>
    VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;
    public GameObject blackCoverSpriteObject;

    #endregion

    /// <summary>
    /// Runs the one-time scene setup; the order matters, because the grid and animators must exist
    /// before InitializeQuestion and ResetObjectsBeforeQuestion use them.
    /// </summary>
    protected override void OnStart()
    { 
        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isCorrect = false;

        // The question id below is read right after this reset, so it holds the first index.
        ResetCurrentQuestionIndex();

        currentQuestionId = GetCurrentQuestionIndex();

        // Creates the 49 cells once; later questions reuse them through SetUpSandGridData instead
        // of creating new ones.
        SetUpSandGridAndPosition();
        SetUpSandGridID();

        isCanOnParticle = false;
        draggedObject.SetActive(false);
        // Both home positions must be read here, before any reset moves these objects.
        targetUFOPosition = ufoSpriteObject.transform.localPosition;
        targetRockParentPosition = rocksParent.transform.localPosition;
        // Cached because ResetObjectsBeforeQuestion and the result animation play states on these
        // animators.
        diggerAnimatorClass = diggerAlienObject.GetComponent<Animator>();
        professorAnimatorClass = professorAlienObject.GetComponent<Animator>();
        for (int i =0; i < displayFossilObjectArray.Length; i++) {
            displayFossilObjectArray[i].SetActive(false);
        }
        // The cover starts at full size so the first question's opening animation can shrink it
        // away.
        ownQuestionIndex = 0;
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
        // Hides the submit button and locks the slider thumb until all fossil cells are found.
        OnOffButtons(false);
        // Must run before the tutorial question is set up, because GetCurrentQuestion indexes
        // dummyQuestionList.
        GenerateDummyQuestions();
        Debug.Log("on start() now");
    }

    /// <summary>
    /// In adaptive mode the manager calls back into InitializeQuestion both for a new question and
    /// for a replay.
    /// </summary>
    protected override void SetUpGame() {
        if (GameSetting.IsAdaptiveLearningMode()) {
            // Plain assignment, so any earlier handler in these slots is replaced rather than
            // added to.
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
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
    /// Resets the scene, then builds the tutorial question or a real question with its opening
    /// animation; in any other status only the reset happens.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus());
        ResetObjectsBeforeQuestion();
        // The tutorial path sets useDummyData to true; the game path sets it to false before
        // reading the question.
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
    /// Checks the slider value and builds the list of cells the UFO will absorb, so that the number
    /// of blackened cells always equals the player's answer.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        // Stops the scaling prompt and hides the buttons so the answer cannot be submitted twice
        // during the animation.
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);
        OnOffButtons(false);
        isCorrect = false;

        // Starts from a copy so the fossil list itself is left unchanged.
        absorbedSandGridList = new List<GameObject>(fossiledSandGridList);
        userAnswerString = userAreaAmount.ToString();
        // Example: a total area of 10 and a slider value of 10 is correct; the copy stays at all
        // 10 fossil cells.
        if (userAreaAmount == totalFossilGridArea)
        {
            Debug.Log("answer correct");
            isCorrect = true;
        }
        else if (userAreaAmount < totalFossilGridArea)
        {
            // Too small: random fossil cells are dropped until the list holds userAreaAmount
            // cells; for example a total of 8 and an answer of 5 drops 3.
            int lessNumber = totalFossilGridArea - userAreaAmount;
            Debug.Log("answer too less, less number: " + lessNumber);
            int addCount = 0;
            int randomAbsorbedGridIndex;
            // Runs at least once, which suits this branch because lessNumber is at least 1 here.
            do
            {
                randomAbsorbedGridIndex = UnityEngine.Random.Range(0, absorbedSandGridList.Count);
                absorbedSandGridList.RemoveAt(randomAbsorbedGridIndex);

                addCount++;
            } while (addCount < lessNumber);
        }
        else if (userAreaAmount > totalFossilGridArea)
        {
            // Too large: random cells not already in the list are added, for example a total of 8
            // and an answer of 11 adds 3 non-fossil cells.
            int extraNumber = userAreaAmount - totalFossilGridArea;
            Debug.Log("answer too much, extra number: " + extraNumber);
            int addCount = 0;
            int randomAbsorbedGridIndex;
            do
            {
                // Draws over all 49 cells; since the answer is at most 30, enough unused cells are
                // always left to reach the count.
                randomAbsorbedGridIndex = UnityEngine.Random.Range(0, 49);
                if (!absorbedSandGridList.Contains(sandGridObjectArray[randomAbsorbedGridIndex]))
                {
                    absorbedSandGridList.Add(sandGridObjectArray[randomAbsorbedGridIndex]);
                    addCount++;
                }
            } while (addCount < extraNumber);
        }

        // The tutorial path runs a short animation that shows and records nothing.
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
    /// Moving to the next question just rebuilds the round through InitializeQuestion.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }



    /// <summary>
    /// Builds five tutorial questions, one for each difficulty 1 to 5, reusing the same five
    /// objects on each call.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P210>();

        //-----

        dummyQuestion1.id = "1";
        // The areas are strings, as in the JSON; this one has a single fossil of area 8 laid
        // horizontally.
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question_object_1 = "8";
        dummyQuestion1.question_object_2 = "0";
        dummyQuestion1.question_object_3 = "0";
        dummyQuestion1.question_param_1 = "h";
        dummyQuestion1.question_param_2 = string.Empty;
        dummyQuestion1.question_param_3 = string.Empty;

        //-----

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question_object_1 = "6";
        dummyQuestion2.question_object_2 = "0";
        dummyQuestion2.question_object_3 = "0";
        dummyQuestion2.question_param_1 = "v";
        dummyQuestion2.question_param_2 = string.Empty;
        dummyQuestion2.question_param_3 = string.Empty;
        //-----
        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        // Two fossils, 8 horizontal and 2 vertical, so the answer label reads "8 + 2 = 10".
        dummyQuestion3.question_object_1 = "8";
        dummyQuestion3.question_object_2 = "2";
        dummyQuestion3.question_object_3 = "0";
        dummyQuestion3.question_param_1 = "h";
        dummyQuestion3.question_param_2 = "v";
        dummyQuestion3.question_param_3 = string.Empty;
        //-----
        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question_object_1 = "2";
        dummyQuestion4.question_object_2 = "2";
        dummyQuestion4.question_object_3 = "0";
        dummyQuestion4.question_param_1 = "v";
        dummyQuestion4.question_param_2 = "h";
        dummyQuestion4.question_param_3 = string.Empty;
        //-----
        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        // Three fossils totalling 24 + 2 + 2 = 28 cells out of 49.
        dummyQuestion5.question_object_1 = "24";
        dummyQuestion5.question_object_2 = "2";
        dummyQuestion5.question_object_3 = "2";
        dummyQuestion5.question_param_1 = "v";
        dummyQuestion5.question_param_2 = "h";
        dummyQuestion5.question_param_3 = "v";
        //-----

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    /// <summary>
    /// Runs every frame to track presses, move the drag marker, read the slider, and stop or
    /// restore dragging while the pause menu is shown.
    /// </summary>
    private void Update()
    {
        // Only the first touch counts; release or cancel hides the marker.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                isSenseTouch = true;
            }
            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                draggedObject.SetActive(false);
                isSenseTouch = false;
            }
        }
        // Mouse input is checked too, so the same flag works in the editor and on desktop.
        if (Input.GetMouseButtonDown(0))
        {
            isSenseTouch = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            draggedObject.SetActive(false);
            isSenseTouch = false;
        }
        // The marker follows Input.mousePosition through the UI camera only while a press is held
        // and dragging is allowed.
        if (isSenseTouch && isCanOnParticle)
        {
            draggedObject.SetActive(true);
            fingerPosition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            draggedObject.transform.position = fingerPosition;
        }
        // The thumb is held within -445 to 445 local x; the slider value is then scaled to 0 to 30
        // and cut down to an integer, for example 0.52 * 30 = 15.6 becomes 15.
        if (isAreaAmountSliderOn)
        {
            Vector3 tempPosition = sliderThumbObject.transform.localPosition;
            tempPosition.x = Mathf.Clamp(tempPosition.x, -445, 445);
            sliderThumbObject.transform.localPosition = tempPosition;
            userAreaAmount = (int)(sliderControllerObject.GetComponent<UISlider>().value * 30);
            userFossilAreaLabelClass.text = userAreaAmount.ToString();
        }
        // The pause menu counts as open above 0.5 x scale and as closed below 0.2; between those
        // the previous setting is kept.
        if (isGaming)
        {
            // While paused, smoke is switched off on every cell and dragging stops.
            if (pauseMenuPanel.transform.localScale.x > 0.5f)
            {
                for (int i = 0; i < sandGridObjectArray.Length; i++)
                {
                    sandGridObjectArray[i].GetComponent<P35_SandGrid_210_AL>().OnOffSmokeParticleObject(false);
                }
                isCanOnParticle = false;
            }
            if (pauseMenuPanel.transform.localScale.x < 0.2f)
            {
                isCanOnParticle = true;
            }
        }
    }

    /// <summary>
    /// Only logs.
    /// </summary>
    public void OnClickSomeButton()
    {
        Debug.Log("pressing some button");
    }

    /// <summary>
    /// Goes straight to OnAnswerSubmitted; the button is only visible once OnOffButtons(true) has
    /// run.
    /// </summary>
    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }

    /// <summary>
    /// ResetQuestion has an empty body, so this currently only logs.
    /// </summary>
    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        ResetQuestion();
    }

    /// <summary>
    /// When the thumb is released beyond either end marker, it is tweened back to that marker over
    /// 0.2 seconds; inside the range it stays put.
    /// </summary>
    public void OnReleasingThumb()
    {
        if (sliderThumbObject.transform.localPosition.x < leftSliderSide.transform.localPosition.x)
        {
            Debug.Log("lesser than min");
            TweenPosition.Begin(sliderThumbObject, 0.2f, leftSliderSide.transform.localPosition);
        }
        else if (sliderThumbObject.transform.localPosition.x > rightSliderSide.transform.localPosition.x)
        {
            Debug.Log("over than max");
            TweenPosition.Begin(sliderThumbObject, 0.2f, rightSliderSide.transform.localPosition);
        }
    }

    /// <summary>
    /// Counts one more uncovered fossil cell, plays the dig sound, and opens the answer slider when
    /// the count reaches the total area.
    /// </summary>
    public void Found1FossilSandGrid()
    {
        userFoundFossilGridNumber++;
        Debug.Log("founded fossiled grid: " + userFoundFossilGridNumber.ToString());
        sfxAudioSource.PlayOneShot(clearSandAudio);
        // Equality rather than greater-than-or-equal, so the slider animation starts once per
        // question, on the call that reaches the total.
        if (userFoundFossilGridNumber == totalFossilGridArea)
        {
            StartCoroutine(StartUserSliderPanelOnAnimation());
        }
    }

    /// <summary>
    /// Creates 49 cell objects from the prefab, row i and column j, and stores them row-major so
    /// index = i * 7 + j.
    /// </summary>
    private void SetUpSandGridAndPosition()
    {
        int indexNumber = 0;
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                GameObject newSandGrid = Instantiate(sandGridPrefab);
                newSandGrid.transform.parent = sandGridParent.transform;
                newSandGrid.transform.localScale = new Vector3(1, 1, 1);
                // x comes from the column marker and y from the row marker, so each cell lines up
                // under both.
                float tempX = gridPositionIndicatorArray[j].transform.localPosition.x;
                float tempY = gridPositionIndicatorArray[i].transform.localPosition.y;
                newSandGrid.transform.localPosition = new Vector3(tempX, tempY, 0);
                // The ids are 1-based: the cell at row 2, column 0 gets gridXID 1 and gridYID 3.
                newSandGrid.GetComponent<P35_SandGrid_210_AL>().gridXID = (j + 1);
                newSandGrid.GetComponent<P35_SandGrid_210_AL>().gridYID = (i + 1);
                newSandGrid.GetComponent<P35_SandGrid_210_AL>().gameManager210AL = gameObject.GetComponent<P35_GameManager_210_AL>();
                newSandGrid.GetComponent<P35_SandGrid_210_AL>().OnOffSmokeParticleObject(false);
                newSandGrid.SetActive(true);
                // This indexing is what the fossil placement's index arithmetic relies on: +1 is
                // the next column and +7 is the next row.
                sandGridObjectArray[indexNumber] = newSandGrid;
                indexNumber++;
            }
        }
    }

    /// <summary>
    /// Writes the same 1-based column and row ids again, walking the array in the same row-major
    /// order.
    /// </summary>
    private void SetUpSandGridID()
    {
        int[] columnNumberArray = { 1, 2, 3, 4, 5, 6, 7 };
        int infoIndex = 0;
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                sandGridObjectArray[infoIndex].GetComponent<P35_SandGrid_210_AL>().gridXID = columnNumberArray[j];
                sandGridObjectArray[infoIndex].GetComponent<P35_SandGrid_210_AL>().gridYID = columnNumberArray[i];
                infoIndex++;
            }
        }
    }

    /// <summary>
    /// Clears the fossil cells and places fossil slot 0 at the single display position.
    /// </summary>
    private void SetUpOnly1Fossil(int in_fossilArea, string in_HorV)
    {
        totalFossilNumber = 1;
        fossiledSandGridList.Clear();
        SetUpFossilAccordingFossilData(0, oneDisplayFossilPosition, in_fossilArea, in_HorV);
        Debug.Log("finish set up fossil 1 with total area: " + fossiledSandGridList.Count);
    }

    /// <summary>
    /// Both fossils are placed in order, so the second one avoids the cells taken by the first.
    /// </summary>
    private void SetUp2Fossil(int in_fossil1Area, string in_HorV1, int in_fossil2Area, string in_HorV2)
    {
        totalFossilNumber = 2;
        fossiledSandGridList.Clear();
        SetUpFossilAccordingFossilData(0, twoDisplayFossilPositionArray[0], in_fossil1Area, in_HorV1);
        SetUpFossilAccordingFossilData(1, twoDisplayFossilPositionArray[1], in_fossil2Area, in_HorV2);
        Debug.Log("finish set up fossil 2 with total area: " + fossiledSandGridList.Count);
    }

    /// <summary>
    /// Each placement sees the cells already claimed in fossiledSandGridList, so the three fossils
    /// never overlap.
    /// </summary>
    private void SetUp3Fossil(int in_fossil1Area, string in_HorV1, int in_fossil2Area, string in_HorV2, int in_fossil3Area, string in_HorV3)
    {
        totalFossilNumber = 3;
        fossiledSandGridList.Clear();
        SetUpFossilAccordingFossilData(0, threeDisplayFossilPositionArray[0], in_fossil1Area, in_HorV1);
        SetUpFossilAccordingFossilData(1, threeDisplayFossilPositionArray[1], in_fossil2Area, in_HorV2);
        SetUpFossilAccordingFossilData(2, threeDisplayFossilPositionArray[2], in_fossil3Area, in_HorV3);
        Debug.Log("finish set up fossil 3 with total area: " + fossiledSandGridList.Count);
    }

    /// <summary>
    /// Places one fossil of area 2, 6, 8 or 24 at a random free spot, sets up its preview and
    /// answer images, then claims its cells; any other area places nothing.
    /// </summary>
    private void SetUpFossilAccordingFossilData(int in_fossilIndex, GameObject in_displayPosition, int in_fossilSpriteType, string in_HorV)
    {
        Debug.Log("set up fossil: " + in_fossilIndex + ", with type" + in_fossilSpriteType + ", isHorV: " + in_HorV);

        // Area 2 is a 2 by 1 block: horizontal uses columns 0 to 5 so the cell to the right
        // exists, and vertical uses rows 0 to 5 so the cell below exists.
        if (in_fossilSpriteType == 2)           // use sprite 2 * 1
        {
            // This index chooses both the grid sprite and the matching preview sprite.
            int randomSpriteIndex = UnityEngine.Random.Range(0, spriteFossil2x1Array.Length);
            int randomColumnID = -1;
            int randomRowID = -1;
            int gridIndex1 = -1;
            int gridIndex2 = -1;
            Quaternion fossilRotation = Quaternion.Euler(0, 0, 0);
            int isComplete = 0;

            if (in_HorV == "h" || in_HorV == "H")
            {
                fossilRotation = Quaternion.Euler(0, 0, 0);
                do
                {
                    //random number
                    randomColumnID = UnityEngine.Random.Range(0, 6);
                    // Example: row 3, column 4 gives gridIndex1 = 25 and gridIndex2 = 26.
                    randomRowID = UnityEngine.Random.Range(0, 7);
                    gridIndex1 = (randomRowID * 7) + randomColumnID;
                    gridIndex2 = gridIndex1 + 1;

                    //check if can put
                    if (!fossiledSandGridList.Contains(sandGridObjectArray[gridIndex1]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndex2]))
                    {
                        //set fossil now size = 2 * 1 grid
                        SetFossilOnSandGrid(spriteFossil2x1Array[randomSpriteIndex], fossilObjectArray[in_fossilIndex], sandGridObjectArray[gridIndex1], 2, 1, 2, 1, fossilRotation);
                        // Draws repeat until a spot with both cells free is found; the counter
                        // ends the loop after the first success.
                        isComplete++;
                        Debug.Log("fossil " + in_fossilIndex + ", 2x1, 2x1 horizontal, selected grid index: " + gridIndex1);
                    }
                } while (isComplete < 1);
            }
            else if (in_HorV == "v" || in_HorV == "V")
            {
                // Vertical fossils reuse the 2 by 1 sprite rotated 90 degrees, so the grid
                // footprint is passed as 1 by 2 while the sprite size stays 2 by 1.
                fossilRotation = Quaternion.Euler(0, 0, 90);
                do
                {
                    //random number
                    randomColumnID = UnityEngine.Random.Range(0, 7);
                    randomRowID = UnityEngine.Random.Range(0, 6);
                    gridIndex1 = (randomRowID * 7) + randomColumnID;
                    // +7 is the cell directly below in row-major order, for example 25 and 32.
                    gridIndex2 = gridIndex1 + 7;

                    //check if can put
                    if (!fossiledSandGridList.Contains(sandGridObjectArray[gridIndex1]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndex2]))
                    {
                        //set fossil now size = 2 * 1 grid
                        SetFossilOnSandGrid(spriteFossil2x1Array[randomSpriteIndex], fossilObjectArray[in_fossilIndex], sandGridObjectArray[gridIndex1], 1, 2, 2, 1, fossilRotation);
                        isComplete++;
                        Debug.Log("fossil " + in_fossilIndex + ", 1x2, 2x1 vertical, selected grid index: " + gridIndex1);
                    }
                } while (isComplete < 1);
            }
            //set fossil on display position
            SetDisplayFossilOnList(spriteDisplayFossil2x1Array[randomSpriteIndex], displayFossilObjectArray[in_fossilIndex], in_displayPosition, 2, 1, 100, fossilRotation);
            // The answer label for this slot takes its text from displayCorrectFossilN, so
            // SetUpQuestionDetail sets those first.
            SetAnswerDisplayFossilOnList(spriteDisplayFossil2x1Array[randomSpriteIndex], answerDisplay21ObjectArray[in_fossilIndex], answerDisplay21LabelArray[in_fossilIndex], in_fossilIndex, fossilRotation);
            // Cells are claimed only after a spot is chosen, so the overlap check above sees only
            // earlier fossils.
            fossiledSandGridList.Add(sandGridObjectArray[gridIndex1]);
            fossiledSandGridList.Add(sandGridObjectArray[gridIndex2]);
        }
        else if (in_fossilSpriteType == 6)      // use sprite 3 * 2
        {
            // Area 6 is a 3 by 2 block: horizontal starts in columns 0 to 4 and rows 0 to 5.
            int randomSpriteIndex = UnityEngine.Random.Range(0, spriteFossil3x2Array.Length);
            int randomColumnID = -1;
            int randomRowID = -1;
            int gridIndex1 = -1;
            int gridIndex2 = -1;
            int gridIndex3 = -1;
            int gridIndex4 = -1;
            int gridIndex5 = -1;
            int gridIndex6 = -1;
            Quaternion fossilRotation = Quaternion.Euler(0, 0, 0);
            int isComplete = 0;

            // The horizontal 3 by 2 branch keeps the default zero rotation.
            if (in_HorV == "h" || in_HorV == "H")
            {
                do
                {
                    //random number
                    randomColumnID = UnityEngine.Random.Range(0, 5);
                    randomRowID = UnityEngine.Random.Range(0, 6);
                    // Offsets 0, 1, 2 cover the top row and 7, 8, 9 the row below; for example
                    // start 8 claims 8, 9, 10, 15, 16, 17.
                    gridIndex1 = (randomRowID * 7) + randomColumnID;
                    gridIndex2 = gridIndex1 + 1;
                    gridIndex3 = gridIndex1 + 2;
                    gridIndex4 = gridIndex1 + 7;
                    gridIndex5 = gridIndex1 + 8;
                    gridIndex6 = gridIndex1 + 9;

                    //check if can put
                    if (!fossiledSandGridList.Contains(sandGridObjectArray[gridIndex1]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndex2]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndex3]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndex4]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndex5]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndex6]))
                    {
                        //set fossil now size = 3 * 2 grid
                        SetFossilOnSandGrid(spriteFossil3x2Array[randomSpriteIndex], fossilObjectArray[in_fossilIndex], sandGridObjectArray[gridIndex1], 3, 2, 3, 2, fossilRotation);
                        isComplete++;
                        Debug.Log("fossil " + in_fossilIndex + ", 3x2, 3x2 horizontal, selected grid index: " + gridIndex1);
                    }
                } while (isComplete < 1);
            }
            else if (in_HorV == "v" || in_HorV == "V")
            {
                fossilRotation = Quaternion.Euler(0, 0, 90);
                do
                {
                    //random number
                    randomColumnID = UnityEngine.Random.Range(0, 6);
                    // Vertical is 2 wide and 3 tall: columns 0 to 5 and rows 0 to 4, with offsets
                    // 0, 1, 7, 8, 14, 15.
                    randomRowID = UnityEngine.Random.Range(0, 5);
                    gridIndex1 = (randomRowID * 7) + randomColumnID;
                    gridIndex2 = gridIndex1 + 1;
                    gridIndex3 = gridIndex1 + 7;
                    gridIndex4 = gridIndex1 + 8;
                    gridIndex5 = gridIndex1 + 14;
                    gridIndex6 = gridIndex1 + 15;

                    //check if can put
                    if (!fossiledSandGridList.Contains(sandGridObjectArray[gridIndex1]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndex2]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndex3]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndex4]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndex5]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndex6]))
                    {
                        //set fossil now size = 2 * 3 grid
                        SetFossilOnSandGrid(spriteFossil3x2Array[randomSpriteIndex], fossilObjectArray[in_fossilIndex], sandGridObjectArray[gridIndex1], 2, 3, 3, 2, fossilRotation);
                        isComplete++;
                        Debug.Log("fossil " + in_fossilIndex + ", 2x3, 3x2 horizontal, selected grid index: " + gridIndex1);
                    }
                } while (isComplete < 1);
            }
            //set fossil on display position
            SetDisplayFossilOnList(spriteDisplayFossil3x2Array[randomSpriteIndex], displayFossilObjectArray[in_fossilIndex], in_displayPosition, 3, 2, 75, fossilRotation);
            SetAnswerDisplayFossilOnList(spriteDisplayFossil3x2Array[randomSpriteIndex], answerDisplay32ObjectArray[in_fossilIndex], answerDisplay32LabelArray[in_fossilIndex], in_fossilIndex, fossilRotation);
            // All six cells are claimed after placement; together with the areas this keeps the
            // list length equal to the total area.
            fossiledSandGridList.Add(sandGridObjectArray[gridIndex1]);
            fossiledSandGridList.Add(sandGridObjectArray[gridIndex2]);
            fossiledSandGridList.Add(sandGridObjectArray[gridIndex3]);
            fossiledSandGridList.Add(sandGridObjectArray[gridIndex4]);
            fossiledSandGridList.Add(sandGridObjectArray[gridIndex5]);
            fossiledSandGridList.Add(sandGridObjectArray[gridIndex6]);
        }
        else if (in_fossilSpriteType == 8)      // use sprite 4 * 2
        {
            int randomColumnID = -1;
            int randomRowID = -1;
            // Area 8 is a 4 by 2 block with a single sprite, so it does not pick a random sprite
            // index.
            int[] gridIndexArray = new int[4 * 2];
            Quaternion fossilRotation = Quaternion.Euler(0, 0, 0);
            int isComplete = 0;

            for (int gridIndexArrayIndex = 0; gridIndexArrayIndex < gridIndexArray.Length; gridIndexArrayIndex++)
            {
                gridIndexArray[gridIndexArrayIndex] = -1;
            }
            if (in_HorV == "h" || in_HorV == "H")
            {
                do
                {
                    //random 
                    randomColumnID = UnityEngine.Random.Range(0, 4);
                    // Horizontal: columns 0 to 3 and rows 0 to 5; for example start 3 covers 3 to
                    // 6 and 10 to 13.
                    randomRowID = UnityEngine.Random.Range(0, 6);
                    gridIndexArray[0] = (randomRowID * 7) + randomColumnID;
                    gridIndexArray[1] = gridIndexArray[0] + 1;
                    gridIndexArray[2] = gridIndexArray[0] + 2;
                    gridIndexArray[3] = gridIndexArray[0] + 3;
                    gridIndexArray[4] = gridIndexArray[0] + 7;
                    gridIndexArray[5] = gridIndexArray[0] + 8;
                    gridIndexArray[6] = gridIndexArray[0] + 9;
                    gridIndexArray[7] = gridIndexArray[0] + 10;

                    //check if can put
                    if (!fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[0]]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[1]]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[2]]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[3]]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[4]]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[5]]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[6]]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[7]]))
                    {
                        //set fossil now size = 4 * 2 grid
                        SetFossilOnSandGrid(spriteFossil4x2, fossilObjectArray[in_fossilIndex], sandGridObjectArray[gridIndexArray[0]], 4, 2, 4, 2, fossilRotation);
                        isComplete++;
                        Debug.Log("fossil " + in_fossilIndex + ", 4x2, 4x2 horizontal, selected grid index: " + gridIndexArray[0]);
                    }
                } while (isComplete < 1);
            }
            else if (in_HorV == "v" || in_HorV == "V")
            {
                fossilRotation = Quaternion.Euler(0, 0, 90);
                do
                {
                    //random 
                    randomColumnID = UnityEngine.Random.Range(0, 6);
                    // Vertical is 2 wide and 4 tall: columns 0 to 5 and rows 0 to 3, using rows
                    // offset by 0, 7, 14 and 21.
                    randomRowID = UnityEngine.Random.Range(0, 4);
                    gridIndexArray[0] = (randomRowID * 7) + randomColumnID;
                    gridIndexArray[1] = gridIndexArray[0] + 1;
                    gridIndexArray[2] = gridIndexArray[0] + 7;
                    gridIndexArray[3] = gridIndexArray[0] + 8;
                    gridIndexArray[4] = gridIndexArray[0] + 14;
                    gridIndexArray[5] = gridIndexArray[0] + 15;
                    gridIndexArray[6] = gridIndexArray[0] + 21;
                    gridIndexArray[7] = gridIndexArray[0] + 22;

                    //check if can put
                    if (!fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[0]]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[1]]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[2]]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[3]]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[4]]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[5]]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[6]]) && !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[7]]))
                    {
                        //set fossil now size = 2 * 4 grid
                        SetFossilOnSandGrid(spriteFossil4x2, fossilObjectArray[in_fossilIndex], sandGridObjectArray[gridIndexArray[0]], 2, 4, 4, 2, fossilRotation);
                        isComplete++;
                        Debug.Log("fossil " + in_fossilIndex + ", 2x4, 4x2 horizontal, selected grid index: " + gridIndexArray[0]);
                    }
                } while (isComplete < 1);
            }
            //set fossil on display position
            SetDisplayFossilOnList(spriteDisplayFossil4x2, displayFossilObjectArray[in_fossilIndex], in_displayPosition, 3, 2, 75, fossilRotation);
            // All 4 by 2 fossils share the single answer object and label rather than the per-slot
            // arrays.
            SetAnswerDisplayFossilOnList(spriteDisplayFossil4x2, answerDisplay42Object, answerDisplay42Label, in_fossilIndex, fossilRotation);
            // Claims all eight cells collected in the index array.
            for (int gridIndexArrayIndex = 0; gridIndexArrayIndex < gridIndexArray.Length; gridIndexArrayIndex++)
            {
                fossiledSandGridList.Add(sandGridObjectArray[gridIndexArray[gridIndexArrayIndex]]);
            }
        }
        else if (in_fossilSpriteType == 24)      // use sprite 3 * 2
        {
            // Area 24 reuses a 3 by 2 sprite scaled to 6 by 4 cells.
            int randomSpriteIndex = UnityEngine.Random.Range(0, spriteFossil3x2Array.Length);
            int randomColumnID = -1;
            int randomRowID = -1;
            // 24 cells, filled with -1 until a start cell is drawn.
            int[] gridIndexArray = new int[(2 * 3) * 4];
            for (int i = 0; i < gridIndexArray.Length; i++)
            {
                gridIndexArray[i] = -1;
            }
            Quaternion fossilRotation = Quaternion.Euler(0, 0, 0);
            int isComplete = 0;

            if (in_HorV == "h" || in_HorV == "H")
            {
                do
                {
                    //random number
                    randomColumnID = UnityEngine.Random.Range(0, 2);
                    // Horizontal 6 by 4: columns 0 to 1 and rows 0 to 3; the last cell of the
                    // largest start is 3*7+1+26 = 48, the last grid index.
                    randomRowID = UnityEngine.Random.Range(0, 4);
                    // Row blocks start at offsets 0, 7, 14 and 21, each six cells wide.
                    gridIndexArray[0] = (randomRowID * 7) + randomColumnID;
                    gridIndexArray[1] = gridIndexArray[0] + 1;
                    gridIndexArray[2] = gridIndexArray[0] + 2;
                    gridIndexArray[3] = gridIndexArray[0] + 3;
                    gridIndexArray[4] = gridIndexArray[0] + 4;
                    gridIndexArray[5] = gridIndexArray[0] + 5;

                    gridIndexArray[6] = gridIndexArray[0] + 7;
                    gridIndexArray[7] = gridIndexArray[0] + 8;
                    gridIndexArray[8] = gridIndexArray[0] + 9;
                    gridIndexArray[9] = gridIndexArray[0] + 10;
                    gridIndexArray[10] = gridIndexArray[0] + 11;
                    gridIndexArray[11] = gridIndexArray[0] + 12;

                    gridIndexArray[12] = gridIndexArray[0] + 14;
                    gridIndexArray[13] = gridIndexArray[0] + 15;
                    gridIndexArray[14] = gridIndexArray[0] + 16;
                    gridIndexArray[15] = gridIndexArray[0] + 17;
                    gridIndexArray[16] = gridIndexArray[0] + 18;
                    gridIndexArray[17] = gridIndexArray[0] + 19;

                    gridIndexArray[18] = gridIndexArray[0] + 21;
                    gridIndexArray[19] = gridIndexArray[0] + 22;
                    gridIndexArray[20] = gridIndexArray[0] + 23;
                    gridIndexArray[21] = gridIndexArray[0] + 24;
                    gridIndexArray[22] = gridIndexArray[0] + 25;
                    gridIndexArray[23] = gridIndexArray[0] + 26;

                    //check if can put
                    if (!fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[0]]) && 
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[1]]) && 
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[2]]) && 
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[3]]) && 
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[4]]) && 
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[5]]) && 
                        
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[6]]) && 
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[7]]) && 
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[8]]) && 
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[9]]) && 
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[10]]) && 
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[11]]) &&

                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[12]]) && 
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[13]]) && 
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[14]]) && 
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[15]]) && 
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[16]]) && 
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[17]]) &&

                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[18]]) && 
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[19]]) && 
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[20]]) && 
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[21]]) && 
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[22]]) && 
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[23]])
                        )
                    {
                        //set fossil now size = 6 * 4 grid
                        SetFossilOnSandGrid(spriteFossil3x2Array[randomSpriteIndex], fossilObjectArray[in_fossilIndex], sandGridObjectArray[gridIndexArray[0]], 6, 4, 6, 4, fossilRotation);
                        isComplete++;
                        Debug.Log("fossil " + in_fossilIndex + ", 6x4, 3x2 horizontal, selected grid index: " + gridIndexArray[0]);
                    }
                } while (isComplete < 1);
            }
            else if (in_HorV == "v" || in_HorV == "V")
            {
                fossilRotation = Quaternion.Euler(0, 0, 90);
                do
                {
                    //random number
                    randomColumnID = UnityEngine.Random.Range(0, 4);
                    randomRowID = UnityEngine.Random.Range(0, 2);
                    // Vertical 4 by 6: columns 0 to 3 and rows 0 to 1; the offsets step by 7
                    // through six rows, and the largest start reaches 7+3+38 = 48.
                    gridIndexArray[0] = (randomRowID * 7) + randomColumnID;
                    gridIndexArray[1] = gridIndexArray[0] + 1;
                    gridIndexArray[2] = gridIndexArray[0] + 2;
                    gridIndexArray[3] = gridIndexArray[0] + 3;
                    
                    gridIndexArray[4] = gridIndexArray[0] + 7;
                        gridIndexArray[5] = gridIndexArray[0] + 8;
                        gridIndexArray[6] = gridIndexArray[0] + 9;
                        gridIndexArray[7] = gridIndexArray[0] + 10;
                        
                    gridIndexArray[8] = gridIndexArray[0] + 14;
                        gridIndexArray[9] = gridIndexArray[0] + 15;
                        gridIndexArray[10] = gridIndexArray[0] + 16;
                        gridIndexArray[11] = gridIndexArray[0] + 17;
                        
                    gridIndexArray[12] = gridIndexArray[0] + 21;
                        gridIndexArray[13] = gridIndexArray[0] + 22;
                        gridIndexArray[14] = gridIndexArray[0] + 23;
                        gridIndexArray[15] = gridIndexArray[0] + 24;
                        
                    gridIndexArray[16] = gridIndexArray[0] + 28;
                        gridIndexArray[17] = gridIndexArray[0] + 29;
                        gridIndexArray[18] = gridIndexArray[0] + 30;
                        gridIndexArray[19] = gridIndexArray[0] + 31;
                        
                    gridIndexArray[20] = gridIndexArray[0] + 35;
                        gridIndexArray[21] = gridIndexArray[0] + 36;
                        gridIndexArray[22] = gridIndexArray[0] + 37;
                        gridIndexArray[23] = gridIndexArray[0] + 38;

                    //check if can put
                    if (!fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[0]]) &&
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[1]]) &&
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[2]]) &&
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[3]]) &&
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[4]]) &&
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[5]]) &&
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[6]]) &&
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[7]]) &&
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[8]]) &&
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[9]]) &&

                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[10]]) &&
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[11]]) &&
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[12]]) &&
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[13]]) &&
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[14]]) &&
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[15]]) &&
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[16]]) &&

                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[17]]) &&
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[18]]) &&
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[19]]) &&
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[20]]) &&
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[21]]) &&
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[22]]) &&
                        !fossiledSandGridList.Contains(sandGridObjectArray[gridIndexArray[23]])
                        )
                    {
                        //set fossil now size = 4 * 6 grid
                        SetFossilOnSandGrid(spriteFossil3x2Array[randomSpriteIndex], fossilObjectArray[in_fossilIndex], sandGridObjectArray[gridIndexArray[0]], 4, 6, 6, 4, fossilRotation);
                        isComplete++;
                        Debug.Log("fossil " + in_fossilIndex + ", 6x4, 3x2 horizontal, selected grid index: " + gridIndexArray[0]);
                    }
                } while (isComplete < 1);
            }
            //set fossil on display position
            SetDisplayFossilOnList(spriteDisplayFossil3x2Array[randomSpriteIndex], displayFossilObjectArray[in_fossilIndex], in_displayPosition, 3, 2, 75, fossilRotation);
            SetAnswerDisplayFossilOnList(spriteDisplayFossil3x2Array[randomSpriteIndex], answerDisplay32ObjectArray[in_fossilIndex], answerDisplay32LabelArray[in_fossilIndex], in_fossilIndex, fossilRotation);
            // Claims all 24 cells, more than half of the 49-cell grid.
            for (int gridIndexArrayIndex = 0; gridIndexArrayIndex < gridIndexArray.Length; gridIndexArrayIndex++)
            {
                fossiledSandGridList.Add(sandGridObjectArray[gridIndexArray[gridIndexArrayIndex]]);
            }
        }
    }

    /// <summary>
    /// Sets a fossil's sprite, rotation and size, then centres it over its footprint, working from
    /// the top-left cell's position.
    /// </summary>
    private void SetFossilOnSandGrid(Sprite in_fossilSprite, GameObject in_fossilObject, GameObject in_mainGridObject, int in_gridTotalX, int in_gridTotalY, int in_spriteTotalX, int in_spriteTotalY, Quaternion in_rotation)
    {
        //set up sprite
        in_fossilObject.GetComponent<UI2DSprite>().sprite2D = in_fossilSprite;

        //set up rotation
        in_fossilObject.transform.localRotation = in_rotation;

        //set up size
        SetUpSpriteSize(in_fossilObject, (in_spriteTotalX * gridSize), (in_spriteTotalY * gridSize));

        //set up position
        float tempX = in_mainGridObject.transform.localPosition.x + (((in_gridTotalX) - 1) * ((in_gridTotalX * gridSize) / (in_gridTotalX * 2)));
        // The step (n*125)/(n*2) is integer division and gives 62 for every size used, so a 4 by 2
        // fossil moves +186 in x and -62 in y from its first cell.
        float tempY = in_mainGridObject.transform.localPosition.y - (((in_gridTotalY) - 1) * ((in_gridTotalY * gridSize) / (in_gridTotalY * 2)));
        // y is subtracted, so this relies on rows with higher indices sitting lower on screen.
        in_fossilObject.transform.localPosition = new Vector3(tempX, tempY, 0);
        
        //set active on
        in_fossilObject.SetActive(true);
    }

    /// <summary>
    /// Sets a preview fossil's sprite, sets its size to amount times unit (for example 3 by 2 at 75
    /// gives 225 by 150), and moves it to the given slot position.
    /// </summary>
    private void SetDisplayFossilOnList(Sprite in_fossilSprite, GameObject in_displayFossilObject, GameObject in_position, int in_amountX, int in_amountY, int in_size1, Quaternion in_rotation)
    {
        //set up sprite
        in_displayFossilObject.GetComponent<UI2DSprite>().sprite2D = in_fossilSprite;

        //set up size
        SetUpSpriteSize(in_displayFossilObject, (in_amountX * in_size1), (in_amountY *in_size1));

        //set up pior display position
        in_displayFossilObject.transform.localPosition = in_position.transform.localPosition;

        //set up rotation
        in_displayFossilObject.transform.localRotation = in_rotation;

        //set active on
        in_displayFossilObject.SetActive(true);
    }

    /// <summary>
    /// Shows the fossil image used in the answer panel at its slot position, with a label 155 units
    /// below it carrying that fossil's area.
    /// </summary>
    private void SetAnswerDisplayFossilOnList(Sprite in_fossilSprite, GameObject in_answerDisplayFossil, GameObject in_answerDisplayLabel, int in_fossilIndex, Quaternion in_rotation)
    {
        //set up sprite
        in_answerDisplayFossil.GetComponent<UI2DSprite>().sprite2D = in_fossilSprite;
        
        //set up rotation
        in_answerDisplayFossil.transform.localRotation = in_rotation;

        //set active on
        in_answerDisplayFossil.SetActive(true);

        // Labels are turned on first; the single-fossil case below turns its label off again.
        in_answerDisplayLabel.SetActive(true);

        // The layout follows totalFossilNumber, which the SetUp methods set before placing any
        // fossil.
        if (totalFossilNumber == 1)
        {
            //set up position
            in_answerDisplayFossil.transform.localPosition = answerDisplayPosition1.transform.localPosition;
            Vector3 extraPosition = answerDisplayPosition1.transform.localPosition;
            // The label sits 155 units below the image.
            extraPosition.y -= 155;
            in_answerDisplayLabel.transform.localPosition = extraPosition;
            in_answerDisplayLabel.GetComponent<UILabel>().text = displayCorrectFossil1.ToString();
            // A lone fossil shows no area label.
            in_answerDisplayLabel.SetActive(false);
        }
        else if (totalFossilNumber == 2)
        {
            //set up position
            in_answerDisplayFossil.transform.localPosition = answerDisplayPosition2Array[in_fossilIndex].transform.localPosition;
            Vector3 extraPosition = answerDisplayPosition2Array[in_fossilIndex].transform.localPosition;
            extraPosition.y -= 155;
            in_answerDisplayLabel.transform.localPosition = extraPosition;
            // Slot 0 shows the first area and slot 1 the second.
            if (in_fossilIndex == 0)
            {
                in_answerDisplayLabel.GetComponent<UILabel>().text = displayCorrectFossil1.ToString();
            }
            else if (in_fossilIndex == 1)
            {
                in_answerDisplayLabel.GetComponent<UILabel>().text = displayCorrectFossil2.ToString();
            }
        }
        else if (totalFossilNumber == 3)
        {
            //set up position
            in_answerDisplayFossil.transform.localPosition = answerDisplayPosition3Array[in_fossilIndex].transform.localPosition;
            Vector3 extraPosition = answerDisplayPosition3Array[in_fossilIndex].transform.localPosition;
            extraPosition.y -= 155;
            in_answerDisplayLabel.transform.localPosition = extraPosition;
            if (in_fossilIndex == 0)
            {
                in_answerDisplayLabel.GetComponent<UILabel>().text = displayCorrectFossil1.ToString();
            }
            else if (in_fossilIndex == 1)
            {
                in_answerDisplayLabel.GetComponent<UILabel>().text = displayCorrectFossil2.ToString();
            }
            else if (in_fossilIndex == 2)
            {
                in_answerDisplayLabel.GetComponent<UILabel>().text = displayCorrectFossil3.ToString();
            }
        }
    }

    /// <summary>
    /// Hides every answer image and label; the three per-slot arrays are indexed with the 2x1
    /// array's length, so they must be at least as long.
    /// </summary>
    private void OffAllAnswerFossilObjects()
    {
        for (int i = 0; i < answerDisplay21ObjectArray.Length; i++)
        {
            answerDisplay21ObjectArray[i].SetActive(false);
            answerDisplay32ObjectArray[i].SetActive(false);
            answerDisplay21LabelArray[i].SetActive(false);
            answerDisplay32LabelArray[i].SetActive(false);
        }
        answerDisplay42Object.SetActive(false);
        answerDisplay42Label.SetActive(false);
    }

    /// <summary>
    /// The flag must be set before GetCurrentQuestion, which reads it.
    /// </summary>
    private void SetUpDummyQuestion()
    {
        useDummyData = true;
        //--------------------
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    /// <summary>
    /// Clears the flag so GetCurrentQuestion reads the parsed response instead of the dummy list.
    /// </summary>
    private void SetUpRealQuestion()
    {
        useDummyData = false;
        //--------------------
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    /// <summary>
    /// Parses the current question's areas, builds the answer text, places the fossils for the
    /// current difficulty and marks the covered cells.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        Debug.Log("question ID : " + currentQuestionClass.id + ", difficulty: " + ReturnCurrentDifficulty());
        Debug.Log("option list: " + currentQuestionClass.question_object_1 + ", " + currentQuestionClass.question_object_2 + ", " + currentQuestionClass.question_object_3 + ", " + currentQuestionClass.question_param_1 + ", " + currentQuestionClass.question_param_2 + ", " + currentQuestionClass.question_param_3);
        // All three area strings must parse as integers, or int.Parse throws.
        int fossil1Area = int.Parse(currentQuestionClass.question_object_1);
        int fossil2Area = int.Parse(currentQuestionClass.question_object_2);
        int fossil3Area = int.Parse(currentQuestionClass.question_object_3);
        displayCorrectFossil1 = fossil1Area;
        displayCorrectFossil2 = fossil2Area;
        displayCorrectFossil3 = fossil3Area;
        // Example: 24, 2 and 2 give a total of 28, the value the slider must match.
        totalFossilGridArea = fossil1Area + fossil2Area + fossil3Area;

        // Text examples: 8, 2, 0 gives "8 + 2 = 10", and 8, 0, 0 gives just "8".
        string totalFossilDisplay = fossil1Area.ToString();
        if (fossil2Area > 0)
        {
            totalFossilDisplay += (" + " + fossil2Area.ToString());
        }
        if (fossil3Area > 0)
        {
            totalFossilDisplay += (" + " + fossil3Area.ToString());
        }
        if (fossil2Area > 0 || fossil3Area > 0)
        {
            totalFossilDisplay += (" = " + totalFossilGridArea.ToString());
        }
        else
        {
            // With one fossil the text is just the total.
            totalFossilDisplay = totalFossilGridArea.ToString();
        }
        answerLabelClass.text = totalFossilDisplay;
        Debug.Log("set up fossil1: " + fossil1Area.ToString() + ", fossil2: " + fossil2Area.ToString() + ", fossil3: " + fossil3Area.ToString());
        // The fossil count follows the current difficulty, not the question's difficulty field: 1
        // and 2 place one fossil, 3 and 4 place two, and 5 places three.
        switch (ReturnCurrentDifficulty().ToString())
        {
            case "1":
            case "2":
                SetUpOnly1Fossil(fossil1Area, currentQuestionClass.question_param_1);
                break;

            case "3":
            case "4":
                SetUp2Fossil(fossil1Area, currentQuestionClass.question_param_1, fossil2Area, currentQuestionClass.question_param_2);
                break;

            case "5":
                SetUp3Fossil(fossil1Area, currentQuestionClass.question_param_1, fossil2Area, currentQuestionClass.question_param_2, fossil3Area, currentQuestionClass.question_param_3);
                break;

            // Any other difficulty places no fossils but still keeps the total computed above.
            default:
                Debug.Log("something wrong in set up question detail");
                break;
        }
        // Marks the covered cells; this must come after placement, since the list was empty until
        // then.
        foreach (GameObject go in fossiledSandGridList)
        {
            go.GetComponent<P35_SandGrid_210_AL>().isFossilUnderneth = true;
        }
        // Shows the fossil list and hides the slider panel until every fossil cell is found.
        fossilListPanel.SetActive(true);
        fossilAreaInputPanel.SetActive(false);
    }

    /// <summary>
    /// Sets width and height on the object's UI2DSprite.
    /// </summary>
    private void SetUpSpriteSize(GameObject in_spriteObject, int in_width, int in_height)
    {
        in_spriteObject.GetComponent<UI2DSprite>().width = in_width;
        in_spriteObject.GetComponent<UI2DSprite>().height = in_height;
    }

    /// <summary>
    /// Sets a label's width, height and text; it is not called in the code shown.
    /// </summary>
    private void SetUpLabelSizeAndText(UILabel in_labelClass, int in_width, int in_height, string in_text)
    {
        in_labelClass.width = in_width;
        in_labelClass.height = in_height;
        in_labelClass.text = in_text;
    }

    /// <summary>
    /// Returns every per-question value and object to its starting state; InitializeQuestion runs
    /// it before each new fossil layout.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        sliderControllerObject.GetComponent<UISlider>().value = 0;
        userFossilAreaLabelClass.text = string.Empty;
        userFossilAreaLabelClass.color = Color.white;
        userFoundFossilGridNumber = 0;
        // The correct total is also zeroed, until SetUpQuestionDetail computes the new one.
        userAreaAmount = 0;
        totalFossilGridArea = 0;
        totalFossilNumber = 0;
        isAreaAmountSliderOn = false;
        // Both cell lists must be empty, or the overlap check would block cells from the previous
        // question.
        fossiledSandGridList.Clear();
        absorbedSandGridList.Clear();
        OffAllAnswerFossilObjects();
        for (int i = 0; i < 3; i++)
        {
            // Restores scale, because the slider-opening pulse may have left a fossil mid-tween.
            fossilObjectArray[i].transform.localScale = new Vector3(1, 1, 1);
            fossilObjectArray[i].SetActive(false);
            displayFossilObjectArray[i].SetActive(false);
        }
        foreach (GameObject go in sandGridObjectArray)
        {
            // Each cell's own reset is called with false, and the fossil cells are marked again
            // after placement.
            go.GetComponent<P35_SandGrid_210_AL>().SetUpSandGridData(false);
        }
        ufoSpriteObject.SetActive(true);
        lightSpriteObject.SetActive(true);
        rocksParent.SetActive(true);
        // The UFO is parked at y 1500, and the submit animation tweens it to the scene position
        // captured in OnStart.
        ufoSpriteObject.transform.localPosition = new Vector3(0, 1500, 0);
        rocksParent.transform.localPosition = Vector3.zero;
        // Rocks and light start invisible and are faded in only during the submit animation.
        rocksParent.GetComponent<UIWidget>().alpha = 0;
        lightSpriteObject.GetComponent<UI2DSprite>().alpha = 0;
        instructionParent1.SetActive(true);
        instructionParent2.SetActive(true);
        // Both instruction groups start at zero scale; the opening animation and the
        // slider-opening step grow them.
        instructionParent1.transform.localScale = Vector3.zero;
        instructionParent2.transform.localScale = Vector3.zero;
        // Picks one of two animation pairings for the two aliens, 50/50.
        int randomAlienAnimationIndex = UnityEngine.Random.Range(0, 2);
        if (randomAlienAnimationIndex == 0)
        {
            diggerAnimatorClass.Play("Character", -1, 0);
            professorAnimatorClass.Play("CharacterIdle02", -1, 0);
        }
        else
        {
            diggerAnimatorClass.Play("CharacterIdle02", -1, 0);
            professorAnimatorClass.Play("Character", -1, 0);
        }
        // Turns off the hint hand and the scaling prompt from the previous question.
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), false);
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);
        // The cover is restored so the opening animation can shrink it again.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    /// <summary>
    /// Has an empty body, so the reset button changes nothing.
    /// </summary>
    private void ResetQuestion()
    {

    }

    /// <summary>
    /// Makes the tutorial question playable right away and shows the submit button and slider
    /// without first needing all fossil cells found.
    /// </summary>
    private void ResetQuestionForTutorial()
    {
        isGaming = true;
        isCanOnParticle = true;
        OnOffButtons(true);
    }

    /// <summary>
    /// Scales the submit button in or out over 0.1 seconds and toggles the thumb collider, so the
    /// slider can be dragged only while the button shows.
    /// </summary>
    private void OnOffButtons(bool in_isOn)
    {
        if (in_isOn)
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
            sliderThumbObject.GetComponent<BoxCollider2D>().enabled = in_isOn;
        }
        else
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
            sliderThumbObject.GetComponent<BoxCollider2D>().enabled = in_isOn;
        }
    } 

    #region ***** Animation Section ***** 

    /// <summary>
    /// Gives the difficulty that picks the fossil count and the hint setting.
    /// </summary>
    int ReturnCurrentDifficulty()
    {
        if (GameSetting.IsNormalGameMode())
        {
            // Normal mode parses the player's difficulty text, which must be an integer.
            return int.Parse(GetPlayerCurrentDifficulty());
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            return AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
        }

        // With neither mode active, difficulty 1 is used, so one fossil is placed.
        return 1;
    }

    /// <summary>
    /// Opens a tutorial question: shrinks the cover, hides it after 0.5 seconds, then enables input
    /// after another 0.3.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        // The tutorial removes the cover but, unlike normal play, does not show the first
        // instruction here.
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        // Input, particles and buttons come on only after the cover is gone.
        ResetQuestionForTutorial();
    }

    /// <summary>
    /// Only waits 0.1 seconds; no result is shown or recorded and no next step starts.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");
        yield return new WaitForSeconds(0.1f);

    }

    /// <summary>
    /// Opens a real question: removes the cover, shows the first instruction, then enables digging
    /// and tells the adaptive manager the question is ready.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        // The cover shrinks over 0.3 seconds and is deactivated after a 0.5 second wait.
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);
        TweenScale.Begin(instructionParent1, 0.3f, Vector3.one);
        yield return new WaitForSeconds(0.2f);
        // Only from here does Update react to the pause menu and allow dragging.
        isGaming = true;
        isCanOnParticle = true;

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
        // Shows the hint hand for the current difficulty; ResetObjectsBeforeQuestion and the
        // slider opening turn it off.
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), true);
    }

    /// <summary>
    /// Plays the absorb sequence, shows right or wrong, records the answer, then in normal mode
    /// updates the score and moves on or ends the game.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer");
        JsonAnswer userAnswer = new JsonAnswer();
        // Stops dragging and pause handling during the sequence.
        isGaming = false;
        isCanOnParticle = false;
        // The UFO comes down from y 1500 to its captured scene position.
        TweenPosition.Begin(ufoSpriteObject, 0.5f, targetUFOPosition);
        yield return new WaitForSeconds(0.7f);
        sfxAudioSource.PlayOneShot(absorbFossilAudio);
        TweenAlpha.Begin(lightSpriteObject, 0.5f, 0.7f, 0);
        yield return new WaitForSeconds(0.1f);
        // Exactly userAreaAmount cells turn black, so the player sees the size of their answer on
        // the grid.
        foreach (GameObject go in absorbedSandGridList)
        {
            go.GetComponent<P35_SandGrid_210_AL>().ChangeGridToBlack();
        }
        // The rocks appear at full alpha and slide to their captured home position over 1 second.
        TweenAlpha.Begin(rocksParent, 0.1f, 1, 0);
        TweenPosition.Begin(rocksParent, 1f, targetRockParentPosition);
        yield return new WaitForSeconds(1.5f);
        rocksParent.SetActive(false);
        TweenAlpha.Begin(lightSpriteObject, 0.5f, 0, 0);
        yield return new WaitForSeconds(0.7f);
        TweenPosition.Begin(ufoSpriteObject, 0.5f, new Vector3(0, 1500, 0));
        // The correct count goes up only on a correct answer, after a 2 second wait for the
        // celebration.
        if (isCorrect)
        {
            diggerAnimatorClass.Play("CharacterCorrect", -1, 0);
            professorAnimatorClass.Play("CharacterCorrect", -1, 0);
            yield return new WaitForSeconds(2);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);
        }
        else
            {
            // On a wrong answer, the correct-answer panel is shown for 2 seconds after the loss
            // sound.
            diggerAnimatorClass.Play("CharacterWrong", -1, 0);
            professorAnimatorClass.Play("CharacterWrong", -1, 0);
            yield return new WaitForSeconds(1f);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            userAnswer.correct = "0";
            ShowWrong();
            yield return new WaitForSeconds(1.5f);
            answerDisplayScript.PlayCorrectPanelIn();
            yield return new WaitForSeconds(2f);
            answerDisplayScript.PlayCorrectPanelOut();
        }
        yield return new WaitForSeconds(0.1f);

        // Normal mode waits a fixed 1.5 seconds; adaptive mode waits frame by frame until the
        // feedback animation stops, checking after at least one frame.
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
        yield return new WaitForSeconds(0.1f);

        // The recorded answer is the slider value as text, together with the id of the question on
        // screen.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        Debug.Log("Check user Answer: " + userAnswerString);

        // Recorded in both modes before the cover comes back.
        AddUserAnswerIntoList(userAnswer);

        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);
        yield return new WaitForSeconds(0.3f);

        // Counts answered real questions in both modes.
        ownQuestionIndex++;
        // The progress bar gets the result together with the question id and answer.
        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            // Waits for the score update to finish before deciding what comes next.
            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);
            // In accuracy mode a wrong answer clears the correct count and ends the game. Otherwise
            // the next question follows.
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
    /// Runs once all fossil cells are found: pulses the placed fossils, swaps to the slider
    /// instructions, and unlocks the slider and submit button.
    /// </summary>
    private IEnumerator StartUserSliderPanelOnAnimation()
    {
        // Pulses only the first totalFossilNumber fossil objects, the ones placed for this
        // question.
        for (int i = 0; i < totalFossilNumber; i++)
        {
            TweenScale.Begin(fossilObjectArray[i], 0.2f, new Vector3(1.1f, 1.1f, 1.1f));
        }
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < totalFossilNumber; i++)
        {
            TweenScale.Begin(fossilObjectArray[i], 0.2f, new Vector3(1f, 1f, 1f));
        }
        TweenScale.Begin(instructionParent1, 0.1f, Vector3.zero);
        yield return new WaitForSeconds(0.1f);
        TweenScale.Begin(instructionParent2, 0.3f, Vector3.one);
        // The fossil list is swapped for the slider panel.
        fossilListPanel.SetActive(false);
        fossilAreaInputPanel.SetActive(true);
        // From here Update reads the slider into userAreaAmount each frame.
        isAreaAmountSliderOn = true;
        OnOffButtons(true);
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), false);
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
    }
    #endregion

    /// <summary>
    /// Only logs.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }
}
