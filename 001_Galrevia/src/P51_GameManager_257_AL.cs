/*
 * Runs a shape-identification round: three shape characters stand in a row, the player slides the
 * row left or right with buttons or a horizontal swipe, the detector reports which shape is
 * chosen, and submitting drops a jail on that shape. JSON question data is deserialized into the
 * nested response classes below; normal mode reads a flat question list, adaptive learning picks a
 * difficulty list and an index from AdaptiveLearningManager, and the tutorial uses five built-in
 * questions. Each question runs InitializeQuestion, then ResetObjectsBeforeQuestion (which also
 * shuffles the slot order), then SetUpOptions, then an intro coroutine. Each submission runs
 * OnAnswerSubmitted, then a jail coroutine that records the answer and, in normal mode, moves to
 * the next question or ends the game. OnStart must run first, because it caches the option scripts
 * and labels that every later step uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class P51_GameManager_257_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Holds the deserialized server response. It stays null until DeserializeObjectFromJson runs,
    /// so real questions and GetQuestionResponseData depend on that call having happened.
    /// </summary>
    JsonResponse_P257 questionData;

    /// <summary>
    /// Top-level JSON wrapper that narrows the base response's data to this game's question layout.
    /// </summary>
    public class JsonResponse_P257 : JsonResponse
    {
        public ResponseData_P257 data { get; set; }
    }

    public class ResponseData_P257 : ResponseData
    {
        /// <summary>
        /// Flat list used in normal mode and indexed directly by the base class's current question
        /// index.
        /// </summary>
        public List<ResponseQuestion_P257> questions { get; set; }
        /// <summary>
        /// Questions grouped by difficulty, used only in adaptive learning mode. GetQuestions
        /// searches it and DeserializeObjectFromJson counts its groups.
        /// </summary>
        public List<ResponseQuestion_P257_Question> all_questions { get; set; }
    }

    public class ResponseQuestion_P257_Question
    {
        /// <summary>
        /// Kept as a string in JSON. It is matched by exact text in GetQuestions and parsed with
        /// int.Parse when totals are counted, so "2" and "02" are different keys.
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P257> questions {get; set;}
    }

    /// <summary>
    /// One question. answer, answer_option_1 and answer_option_2 are shape IDs such as "Trapezoid
    /// 1" that the switches below map to scene objects. question_2 is the text shown to the player;
    /// question_1 is only written to the log here.
    /// </summary>
    public class ResponseQuestion_P257 : ResponseQuestion
    {
        public string question_1;
        public string question_2;
        public string answer_option_1;
        public string answer_option_2;
    }

    /// <summary>
    /// Runs when the base class hands over the question JSON. It parses the whole payload and, in
    /// adaptive mode, also gives the manager the per-difficulty question totals it needs to choose
    /// questions.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P257>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            // The online setup receives the parsed data before the totals are counted. In offline
            // adaptive mode only the totals are passed.
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            //Count total questions for each difficulty
            Dictionary<int, int> questionsMap = new Dictionary<int, int>();

            // Builds a map from difficulty to question count. For example, groups "1" with 8
            // questions and "2" with 5 give {1:8, 2:5}. A non-numeric difficulty makes int.Parse
            // throw, and a repeated difficulty makes Dictionary.Add throw, so each group needs a
            // unique numeric difficulty.
            for (int i = 0, count = questionData.data.all_questions.Count; i < count; ++i)
            {
                questionsMap.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(questionsMap);
        }
    }

    /// <summary>
    /// The five tutorial questions. GenerateDummyQuestions rebuilds the list, and whenever
    /// useDummyData is set or the status is TUTORIAL it is indexed by GetCurrentQuestionIndex, so
    /// that index must stay below 5 in those cases.
    /// </summary>
    List<ResponseQuestion_P257> dummyQuestionList;

    /// <summary>
    /// The question now being played. The SetUp*Question methods assign it; OnAnswerSubmitted
    /// compares against its answer, and the submit coroutine reads its id at the end, so it must
    /// not change while an answer is animating.
    /// </summary>
    private ResponseQuestion_P257 currentQuestionClass = new ResponseQuestion_P257();
    /// <summary>
    /// These five objects are reused by GenerateDummyQuestions, which overwrites their fields each
    /// time it runs rather than creating new ones.
    /// </summary>
    private ResponseQuestion_P257 dummyQuestion1 = new ResponseQuestion_P257();
    private ResponseQuestion_P257 dummyQuestion2 = new ResponseQuestion_P257();
    private ResponseQuestion_P257 dummyQuestion3 = new ResponseQuestion_P257();
    private ResponseQuestion_P257 dummyQuestion4 = new ResponseQuestion_P257();
    private ResponseQuestion_P257 dummyQuestion5 = new ResponseQuestion_P257();

    /// <summary>
    /// Linear search of all_questions for the group whose difficulty string equals the argument
    /// exactly. It returns that group's list itself, or null when no group matches.
    /// </summary>
    private List<ResponseQuestion_P257> GetQuestions(string difficulty)
    {
        for (int i = 0, count = questionData.data.all_questions.Count; i < count; ++i)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
                return questionData.data.all_questions[i].questions;
        }

        return null;
    }

    /// <summary>
    /// Gives the base class the whole data block, including both the flat and the grouped question
    /// lists.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Chooses the question source. Tutorial status or useDummyData reads the dummy list. Otherwise
    /// normal mode reads data.questions and adaptive mode reads the manager's difficulty and index;
    /// any other mode falls through to the dummy list.
    /// </summary>
    protected ResponseQuestion_P257 GetCurrentQuestion()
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
                    // The manager's difficulty is an int, but groups are keyed by strings, so it
                    // is converted with ToString before the search. If no group matches,
                    // questionsArray is null and indexing it throws.
                    int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P257> questionsArray = GetQuestions(currentDifficultyLevel.ToString());

                    int currentIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                    // The index comes from AdaptiveLearningManager, not from the base class, so in
                    // this mode the manager alone decides which question within the difficulty
                    // comes next.
                    return questionsArray[currentIndex];
                }
            }
            else
                return dummyQuestionList[GetCurrentQuestionIndex()];
        }
        else
            return dummyQuestionList[GetCurrentQuestionIndex()];

        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// Scene references wired in the Inspector. Left and right are hidden by disabling their sprite
    /// and collider (see OnOffButtons), while submit is hidden by deactivating its GameObject.
    /// </summary>
    public GameObject submitButtonObject, leftButtonObject, rightButtonObject;
    public GameObject userInputObjectsParent;
    public GameObject questionLabelObject, shapeCodeNameLabelObject, shapeRealNameLabelObject;
    public GameObject currentDisplayShapeObject;
    public GameObject topQuestionPanel, bottomQuestionPanel, instructionPanel;
    /// <summary>
    /// Parent of the three option objects. Sliding it to x 600, 0 or -600 is how the row moves
    /// between the "left", "middle" and "right" positions.
    /// </summary>
    public GameObject optionParent;
    public GameObject userChosenOptionObject;
    public GameObject detectorContainerObject;
    public GameObject defaultShapeObject;
    /// <summary>
    /// Slot-ordered option objects: index 0 always holds the correct answer and indexes 1 and 2 the
    /// two distractors, as filled by SetUpOptions.
    /// </summary>
    public GameObject[] optionObjectArray = new GameObject[3];
    /// <summary>
    /// Three placement anchors, indexed by slot ID. SetUpOptions treats slot 1 as the middle, the
    /// slot whose option becomes the detector's default choice.
    /// </summary>
    public GameObject[] initialPositionObjectArray = new GameObject[3];
    /// <summary>
    /// One option object per supported shape ID. A question activates only the three its answer and
    /// options name.
    /// </summary>
    public GameObject equilateralOptionObject;
    public GameObject isoscelesOptionObject;
    public GameObject scaleneOptionObject;
    public GameObject acuteOptionObject;
    public GameObject rightOptionObject;
    public GameObject obtuseOptionObject;
    public GameObject trapezoid1OptionObject;
    public GameObject trapezoid2OptionObject;
    public GameObject trapezoid3OptionObject;
    public GameObject trapezium1OptionObject;
    public GameObject trapezium2OptionObject;
    public GameObject trapezium3OptionObject;
    public GameObject parallelogram1OptionObject;
    public GameObject parallelogram2OptionObject;
    public GameObject parallelogram3OptionObject;
    public GameObject parallelogram4OptionObject;
    /// <summary>
    /// Large display images, one per shape. CurrentShapeCodeAndName makes one active, and the
    /// option transition fades it in beside the code name and real name labels.
    /// </summary>
    public GameObject equilateralDisplayShapeObject;
    public GameObject isoscelesDisplayShapeObject;
    public GameObject scaleneDisplayShapeObject;
    public GameObject acuteDisplayShapeObject;
    public GameObject rightDisplayShapeObject;
    public GameObject obtuseDisplayShapeObject;
    public GameObject trapezoid1DisplayShapeObject;
    public GameObject trapezoid2DisplayShapeObject;
    public GameObject trapezoid3DisplayShapeObject;
    public GameObject trapezium1DisplayShapeObject;
    public GameObject trapezium2DisplayShapeObject;
    public GameObject trapezium3DisplayShapeObject;
    public GameObject parallelogram1DisplayShapeObject;
    public GameObject parallelogram2DisplayShapeObject;
    public GameObject parallelogram3DisplayShapeObject;
    public GameObject parallelogram4DisplayShapeObject;

    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;
    public UILabel answerQuestionLabelClass;
    /// <summary>
    /// Answer-panel images, one per shape. SetUpAnswerDetail turns on the one for the correct
    /// answer so the panel shown after a wrong answer has the right shape.
    /// </summary>
    public GameObject equilateralAnswerObject;
    public GameObject isoscelesAnswerObject;
    public GameObject scaleneAnswerObject;
    public GameObject acuteAnswerObject;
    public GameObject rightAnswerObject;
    public GameObject obtuseAnswerObject;
    public GameObject trapezoid1AnswerObject;
    public GameObject trapezoid2AnswerObject;
    public GameObject trapezoid3AnswerObject;
    public GameObject trapezium1AnswerObject;
    public GameObject trapezium2AnswerObject;
    public GameObject trapezium3AnswerObject;
    public GameObject parallelogram1AnswerObject;
    public GameObject parallelogram2AnswerObject;
    public GameObject parallelogram3AnswerObject;
    public GameObject parallelogram4AnswerObject;

    //variables
    public bool isInteractiveTutorial;
    /// <summary>
    /// Set by OnAnswerSubmitted and read later by the submit coroutine to pick the correct or wrong
    /// branch and to update the progress bar.
    /// </summary>
    public bool isCorrect;
    public int currentQuestionId;
    /// <summary>
    /// Counts submitted answers in the timed game; it goes up by one per submission.
    /// </summary>
    private int ownQuestionIndex;

    /// <summary>
    /// Cached from the option objects in OnStart. SetUpOptionDetail and OffAllShapeObjects call
    /// these directly, so OnStart must run before any question is set up.
    /// </summary>
    private P51_CriminalScript_257 equilateralOptionScript;
    private P51_CriminalScript_257 isoscelesOptionScript;
    private P51_CriminalScript_257 scaleneOptionScript;
    private P51_CriminalScript_257 acuteOptionScript;
    private P51_CriminalScript_257 rightOptionScript;
    private P51_CriminalScript_257 obtuseOptionScript;
    private P51_CriminalScript_257 trapezoid1OptionScript;
    private P51_CriminalScript_257 trapezoid2OptionScript;
    private P51_CriminalScript_257 trapezoid3OptionScript;
    private P51_CriminalScript_257 trapezium1OptionScript;
    private P51_CriminalScript_257 trapezium2OptionScript;
    private P51_CriminalScript_257 trapezium3OptionScript;
    private P51_CriminalScript_257 parallelogram1OptionScript;
    private P51_CriminalScript_257 parallelogram2OptionScript;
    private P51_CriminalScript_257 parallelogram3OptionScript;
    private P51_CriminalScript_257 parallelogram4OptionScript;

    private UILabel codeNameLabelClass, realNameLabelClass, questionLabelClass;
    private TweenColor realNameTColorClass, questionLabelTColorClass;
    /// <summary>
    /// Captured once in OnStart. ResetObjectsBeforeQuestion moves the panels away and the intro
    /// coroutine tweens them back to these saved positions.
    /// </summary>
    private Vector3 initialTopQuestionPanelPosition;
    private Vector3 initialBottomQuestionPanelPosition;
    /// <summary>
    /// Set with the shuffled arrangement to the row offset at which the answer's slot comes to the
    /// middle: 600 for slot 0, 0 for slot 1, -600 for slot 2.
    /// </summary>
    private float answerPosX;

    public bool isOnSwipeArea;
    [Header("Other objects")]
    public int[] randomArrangementArray = new int[3];

    public GameObject spotlightSpriteObject, blackCoverSpriteObject;
    public GameObject jailDoorObject, jailInnerObject;
    public AudioClip cryingAudio, jailAudio, smirkAudio, cheerAudio, shockedAudio, lightOnAudio, switchingOptionAudio, instructionInOutAudio;
    public AudioSource sfxAudioSource;
    public AudioSource typingAudioSource;
    /// <summary>
    /// Captured in OnStart. The jail drops to these y values at the chosen option's x.
    /// </summary>
    private Vector3 initialJailDoorPosition;
    private Vector3 initialJailInnerPosition;
    public GameObject jailDropParticle;

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;
    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    private P51_DetectorScript detectorScriptClass;
    /// <summary>
    /// Current row position, "left", "middle" or "right". The button handlers use it as a small
    /// state machine, and it is passed to each option's OnUnhappyFace.
    /// </summary>
    private string optionParentPositionID;
    public string userAnswerString;
    /// <summary>
    /// A swipe counts only if the press is released within 0.5 s and the pointer has moved more
    /// than 50 screen pixels. For example, a 120-pixel drag in 0.3 s counts, while the same drag in
    /// 0.6 s does not.
    /// </summary>
    private float maxSwipeTime = 0.5f;
    private float minSwipeDist = 50;
    /// <summary>
    /// isGameStarted gates swipe handling in Update. OnOffButtons sets it to the same value as the
    /// submit button's visibility, so swipes work only while submit is shown.
    /// </summary>
    public bool isTouchingScreen, isGameStarted;
    private Vector2 initialTouchPosition;
    private Vector3 currentTouchPosition;
    private float touchStartTime;
    private string currentCodeName, currentRealName;

    private static Dictionary<string, int> dnd;

    private static Dictionary<string, int> dne;

    private static Dictionary<string, int> dnf;

    private static Dictionary<string, int> dng;

    /// <summary>
    /// One-time scene setup. It starts the voice-over systems and music, resets the question index,
    /// caches every component the later steps use, stores initial panel and jail positions, puts
    /// the black cover up at full scale, and builds the tutorial questions.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        //Play BGM
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        //reset varialbles
        isInteractiveTutorial = false;
        isCorrect = false;
        // The index is reset before currentQuestionId is read, so currentQuestionId starts at
        // whatever the reset index is.
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        //get components
        detectorScriptClass = detectorContainerObject.GetComponent<P51_DetectorScript>();
        equilateralOptionScript = equilateralOptionObject.GetComponent<P51_CriminalScript_257>();
        isoscelesOptionScript = isoscelesOptionObject.GetComponent<P51_CriminalScript_257>();
        scaleneOptionScript = scaleneOptionObject.GetComponent<P51_CriminalScript_257>();
        acuteOptionScript = acuteOptionObject.GetComponent<P51_CriminalScript_257>();
        rightOptionScript = rightOptionObject.GetComponent<P51_CriminalScript_257>();
        obtuseOptionScript = obtuseOptionObject.GetComponent<P51_CriminalScript_257>();
        trapezoid1OptionScript = trapezoid1OptionObject.GetComponent<P51_CriminalScript_257>();
        trapezoid2OptionScript = trapezoid2OptionObject.GetComponent<P51_CriminalScript_257>();
        trapezoid3OptionScript = trapezoid3OptionObject.GetComponent<P51_CriminalScript_257>();
        trapezium1OptionScript = trapezium1OptionObject.GetComponent<P51_CriminalScript_257>();
        trapezium2OptionScript = trapezium2OptionObject.GetComponent<P51_CriminalScript_257>();
        trapezium3OptionScript = trapezium3OptionObject.GetComponent<P51_CriminalScript_257>();
        parallelogram1OptionScript = parallelogram1OptionObject.GetComponent<P51_CriminalScript_257>();
        parallelogram2OptionScript = parallelogram2OptionObject.GetComponent<P51_CriminalScript_257>();
        parallelogram3OptionScript = parallelogram3OptionObject.GetComponent<P51_CriminalScript_257>();
        parallelogram4OptionScript = parallelogram4OptionObject.GetComponent<P51_CriminalScript_257>();
        codeNameLabelClass = shapeCodeNameLabelObject.GetComponent<UILabel>();
        realNameLabelClass = shapeRealNameLabelObject.GetComponent<UILabel>();
        questionLabelClass = questionLabelObject.GetComponent<UILabel>();
        realNameTColorClass = shapeRealNameLabelObject.GetComponent<TweenColor>();
        questionLabelTColorClass = questionLabelObject.GetComponent<TweenColor>();

        //set variables
        initialTopQuestionPanelPosition = topQuestionPanel.transform.localPosition;
        initialBottomQuestionPanelPosition = bottomQuestionPanel.transform.localPosition;
        initialJailDoorPosition = jailDoorObject.transform.localPosition;
        initialJailInnerPosition = jailInnerObject.transform.localPosition;
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        // The cover starts shown at scale 1. Each intro coroutine shrinks it to zero and then
        // deactivates it to reveal the round.
        blackCoverSpriteObject.SetActive(true);

        //set up dummy question
        GenerateDummyQuestions();
        Debug.Log("on start() now");
    }

    /// <summary>
    /// In adaptive mode the manager drives question flow: both a new question and a replay call
    /// back into InitializeQuestion. Assignment with = replaces any handler already stored on those
    /// delegates.
    /// </summary>
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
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
    /// Common entry for every question. Resetting comes first because it reshuffles slots and hides
    /// all shapes before setup. TUTORIAL then uses a dummy question and GAME_STARTED a real one;
    /// any other status leaves the scene in its reset state.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state"  + GetCurrentGameStatus());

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
    /// Works out the player's choice and whether it is right, positions the jail, then hands off to
    /// the status-specific animation. The tween on this object is turned off first so the scaling
    /// effect stops.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);

        isCorrect = false;

        //check userAnswerString; if no object detected, use defaultObject
        if (detectorScriptClass.collidedObject != null)
        {
            userAnswerString = detectorScriptClass.ReturnCollidedObjectShapeID();
            userChosenOptionObject = detectorScriptClass.collidedObject;
        }
        else
        {
            userAnswerString = detectorScriptClass.ReturnDefaultObjectShapeID();
            userChosenOptionObject = detectorScriptClass.defaultObject;
        }

        Debug.Log("user answer before conversion: "+ userAnswerString);
        Debug.Log("user answer: " + ConvertShapeIDToActualShapeName(userAnswerString));

        // The jail parts are placed above the scene at the chosen option's x before the submit
        // coroutine tweens them down to their saved y.
        jailDoorObject.transform.localPosition = new Vector3(userChosenOptionObject.transform.localPosition.x, 1500, 0);
        jailInnerObject.transform.localPosition = new Vector3(userChosenOptionObject.transform.localPosition.x, 1500, 0);

        //check correct or not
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

    /// <summary>
    /// The next question is built the same way as the first, through InitializeQuestion.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    /// <summary>
    /// Builds the five tutorial questions. Every ID used below is one that SetUpOptionDetail
    /// recognizes, so each tutorial question yields three option objects. All of them have
    /// difficulty "1".
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P257>();

        dummyQuestion1.id = "1";
        dummyQuestion1.question_1 = "Quadrilateral";
        dummyQuestion1.question_2 = "It's a trapezoid";
        dummyQuestion1.answer = "Trapezoid 1";
        dummyQuestion1.answer_option_1 =  "Equilateral";
        dummyQuestion1.answer_option_2 = "Isosceles";
        dummyQuestion1.difficulty = "1";

        dummyQuestion2.id = "2";
        dummyQuestion2.question_1 = "Trapezium";
        dummyQuestion2.question_2 = "Have no parallel side";
        dummyQuestion2.answer = "Trapezium 1";
        dummyQuestion2.answer_option_1 =  "Scalene";
        dummyQuestion2.answer_option_2 = "Parallelogram 4";
        dummyQuestion2.difficulty = "1";

        dummyQuestion3.id = "3";
        dummyQuestion3.question_1 = "Obtuse triangle";
        dummyQuestion3.question_2 = "Have more than 90-degree angle";
        dummyQuestion3.answer = "Obtuse";
        dummyQuestion3.answer_option_1 =  "Right angle";
        dummyQuestion3.answer_option_2 = "Parallelogram 2";
        dummyQuestion3.difficulty = "1";

        dummyQuestion4.id = "4";
        dummyQuestion4.question_1 = "Parallelogram";
        dummyQuestion4.question_2 = "Have 2 parallel pair";
        dummyQuestion4.answer = "Parallelogram 1";
        dummyQuestion4.answer_option_1 =  "Trapezoid 1";
        dummyQuestion4.answer_option_2 = "Trapezium 2";
        dummyQuestion4.difficulty = "1";

        dummyQuestion5.id = "5";
        dummyQuestion5.question_1 = "Scalene triangle";
        dummyQuestion5.question_2 = "Have no equal length";
        dummyQuestion5.answer = "Scalene";
        dummyQuestion5.answer_option_1 =  "Equilateral";
        dummyQuestion5.answer_option_2 = "Trapezoid 1";
        dummyQuestion5.difficulty = "1";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    /// <summary>
    /// Reads swipes only while isGameStarted. On iPhone and Android it uses the first touch; in the
    /// Windows and macOS editors it uses the left mouse button. A swipe that passes the time and
    /// distance test is passed to CheckSwipeDirection.
    /// </summary>
    private void Update()
    {
        if (isGameStarted)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                if (Input.touchCount > 0)
                {
                    Touch touch = Input.touches[0];

                    switch (touch.phase)
                    {
                        // Began records where and when the press started. Canceled clears
                        // isTouchingScreen so a later Ended cannot count as a swipe.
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
                            float timeCheck = Time.time - touchStartTime;
                            float touchDistance = (touch.position - initialTouchPosition).magnitude;

                            // isTouchingScreen guards against an Ended phase whose Began was not
                            // seen while isGameStarted was true.
                            if (isTouchingScreen && timeCheck < maxSwipeTime && touchDistance > minSwipeDist)
                            {
                                Vector2 touchDirection = touch.position - initialTouchPosition;
                                Vector2 directionType = Vector2.zero;

                                CheckSwipeDirection(touchDirection, directionType);
                            }
                            isTouchingScreen = false;
                            break;
                    }
                }
            }

            // The same swipe test driven by the mouse, so swiping can be tried in the editor
            // without a device.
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
                    float timeCheck = Time.time - touchStartTime;
                    Vector2 touchEndPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    float touchDistance = (touchEndPosition - initialTouchPosition).magnitude;

                    if (isTouchingScreen && timeCheck < maxSwipeTime && touchDistance > minSwipeDist)
                    {
                        Vector2 touchDirection = touchEndPosition - initialTouchPosition;
                        Vector2 directionType = Vector2.zero;

                        CheckSwipeDirection(touchDirection, directionType);
                    }

                    isTouchingScreen = false;
                }
            }

        }
    }

    #region Buttons

    /// <summary>
    /// Submit button handler; it goes straight into the shared submission path.
    /// </summary>
    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }

    /// <summary>
    /// Moves the row one step toward "left". From middle it goes to x 600 with the left button off;
    /// from right it goes back to x 0 with both buttons on. Pressing it while already "left" only
    /// logs.
    /// </summary>
    public void OnClickLeftButton()
    {
        Debug.Log("click left button to see left option");

        if (optionParentPositionID == "middle")
        {
            // The coroutine runs up to its first yield before the next line sets
            // optionParentPositionID, so its later OnUnhappyFace call sees the new position, here
            // "left".
            StartCoroutine(RunChangeOptionTransitionAnimation(600, false, true, true));
            optionParentPositionID = "left";
        }
        else if (optionParentPositionID == "right")
        {
            StartCoroutine(RunChangeOptionTransitionAnimation(0, true, true, true));
            optionParentPositionID = "middle";
        }
        else
        {
            Debug.Log("error on click left button");
        }
    }

    /// <summary>
    /// Mirror of the left handler: from middle it goes to x -600 with the right button off; from
    /// left it goes back to x 0. Pressing it while already "right" only logs.
    /// </summary>
    public void OnClickRightButton()
    {
        Debug.Log("click right button to see right option");

        if (optionParentPositionID == "middle")
        {
            StartCoroutine(RunChangeOptionTransitionAnimation(-600, true, false, true));
            optionParentPositionID = "right";
        }
        else if (optionParentPositionID == "left")
        {
            StartCoroutine(RunChangeOptionTransitionAnimation(0, true, true, true));
            optionParentPositionID = "middle";
        }
        else
        {
            Debug.Log("error on click right button");
        }
    }

    #endregion

    /// <summary>
    /// Decides a swipe by its dominant axis. For example, (120, 30) is horizontal with sign +1, a
    /// swipe right, which calls OnClickLeftButton and slides the row to +600. Vertical swipes are
    /// only logged and do not move anything.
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
                    Debug.Log("swipe up: " + in_directionType.y);
                }
                else
                {
                    Debug.Log("swipe down: " + in_directionType.y);
                }
            }
        }
    }

    public void StopTypingAudio()
    {
        Debug.Log("stop typing audio");
        typingAudioSource.Stop();
    }

    /// <summary>
    /// Tutorial setup. useDummyData is set before GetCurrentQuestion so the dummy list is read. The
    /// answer panel is not prepared on this path.
    /// </summary>
    void SetUpDummyQuestion()
    {
        useDummyData = true;

        currentQuestionClass = GetCurrentQuestion();

        Debug.Log("set up dummy question: " + currentQuestionClass.question_1 + ", option list: " + currentQuestionClass.answer + ", " + currentQuestionClass.answer_option_1 + ", " + currentQuestionClass.answer_option_2);

        SetUpOptions();
    }

    /// <summary>
    /// Real-question setup. useDummyData is cleared so GetCurrentQuestion uses the server data, and
    /// the answer panel's label and shape are filled in ahead of any wrong-answer display.
    /// </summary>
    void SetUpRealQuestion()
    {
        useDummyData = false;

        currentQuestionClass = GetCurrentQuestion();

        Debug.Log("set up question: " + currentQuestionClass.question_1 + ", option list: " + currentQuestionClass.answer + ", " + currentQuestionClass.answer_option_1 + ", " + currentQuestionClass.answer_option_2);

        SetUpOptions();

        answerQuestionLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.question_2);
        SetUpAnswerDetail(currentQuestionClass.answer);
    }

    /// <summary>
    /// Places the answer and two distractors in the slots chosen by randomArrangementArray, and
    /// makes the option in slot 1 the detector's default. For example, with {1,2,0} the answer goes
    /// to anchor 1 and becomes the default, so the name labels first describe the correct shape.
    /// </summary>
    void SetUpOptions()
    {
        optionObjectArray[0] = SetUpOptionDetail(currentQuestionClass.answer, initialPositionObjectArray[randomArrangementArray[0]], randomArrangementArray[0]);
        optionObjectArray[1] = SetUpOptionDetail(currentQuestionClass.answer_option_1, initialPositionObjectArray[randomArrangementArray[1]], randomArrangementArray[1]);
        optionObjectArray[2] = SetUpOptionDetail(currentQuestionClass.answer_option_2, initialPositionObjectArray[randomArrangementArray[2]], randomArrangementArray[2]);

        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            if (randomArrangementArray[i] == 1)
            {
                Debug.Log("middle is optionObject" + i + ", answerPosX: " + answerPosX);
                detectorScriptClass.SetUpDefaultObject(optionObjectArray[i]);
            }
        }

        // The name and shape for the default object are chosen now but stay at alpha 0 until an
        // option transition fades them in.
        CurrentShapeCodeAndName(detectorScriptClass.ReturnDefaultObjectShapeID());
    }

    /// <summary>
    /// Maps a shape ID to its option object, tells that object's script its ID, anchor and slot,
    /// and returns the object. "Isoceles" is taken as Isosceles. Any unrecognized ID is logged and
    /// yields null.
    /// </summary>
    GameObject SetUpOptionDetail(string in_shapeID, GameObject in_positionObject, int in_positionID)
    {
        GameObject returnGameObject = null;

        switch (in_shapeID)
        {
            case "Equilateral":
                equilateralOptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);
                returnGameObject = equilateralOptionObject;
                break;
            case "Isosceles":
            case "Isoceles":
                isoscelesOptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);
                returnGameObject = isoscelesOptionObject;
                break;
            case "Scalene":
                scaleneOptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);
                returnGameObject = scaleneOptionObject;
                break;
            case "Acute":
                acuteOptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);
                returnGameObject = acuteOptionObject;
                break;
            case "Right angle":
                rightOptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);
                returnGameObject = rightOptionObject;
                break;
            case "Obtuse":
                obtuseOptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);
                returnGameObject = obtuseOptionObject;
                break;
            case "Trapezoid 1":
                trapezoid1OptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);
                returnGameObject = trapezoid1OptionObject;
                break;
            case "Trapezoid 2":              
                trapezoid2OptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);
                returnGameObject = trapezoid2OptionObject;
                break;
            case "Trapezoid 3":
                trapezoid3OptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);
                returnGameObject = trapezoid3OptionObject;
                break;
            case "Trapezium 1":
                trapezium1OptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);
                returnGameObject = trapezium1OptionObject;
                break;
            case "Trapezium 2":
                trapezium2OptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);
                returnGameObject = trapezium2OptionObject;
                break;
            case "Trapezium 3":
                trapezium3OptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);
                returnGameObject = trapezium3OptionObject;
                break;
            case "Parallelogram 1":
                parallelogram1OptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);
                returnGameObject = parallelogram1OptionObject;
                break;
            case "Parallelogram 2":
                parallelogram2OptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);
                returnGameObject = parallelogram2OptionObject;
                break;
            case "Parallelogram 3":
                parallelogram3OptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);
                returnGameObject = parallelogram3OptionObject;
                break;
            case "Parallelogram 4":
                parallelogram4OptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);
                returnGameObject = parallelogram4OptionObject;
                break;
            default:
                Debug.Log("error in setup option reskin: " + in_shapeID);
                returnGameObject = null;
                break;
        }

        return returnGameObject;
    }

    /// <summary>
    /// Turns on the answer-panel image for the correct shape. It accepts more spellings than the
    /// option setup: forms without spaces, plain "Trapezoid", and "Square", "Rhombus" and
    /// "Rectangle", which map to parallelograms 1 to 3. Unknown IDs are only logged.
    /// </summary>
    void SetUpAnswerDetail(string in_shapeID)
    {
        switch (in_shapeID)
        {
            case "Equilateral":
                equilateralAnswerObject.SetActive(true);
                break;
            case "Isosceles":
            case "Isoceles":
                isoscelesAnswerObject.SetActive(true);
                break;
            case "Scalene":
                scaleneAnswerObject.SetActive(true);
                break;
            case "Acute":
                acuteAnswerObject.SetActive(true);
                break;
            case "Right angle":
                rightAnswerObject.SetActive(true);
                break;
            case "Obtuse":
                obtuseAnswerObject.SetActive(true);
                break;
            case "Trapezoid 1":
            case "Trapezoid1":
            case "Trapezoid":
                trapezoid1AnswerObject.SetActive(true);
                break;
            case "Trapezoid 2":
            case "Trapezoid2":
                trapezoid2AnswerObject.SetActive(true);
                break;
            case "Trapezoid 3":
            case "Trapezoid3":
                trapezoid3AnswerObject.SetActive(true);
                break;
            case "Trapezium 1":
            case "Trapezium1":
                trapezium1AnswerObject.SetActive(true);
                break;
            case "Trapezium 2":
            case "Trapezium2":
                trapezium2AnswerObject.SetActive(true);
                break;
            case "Trapezium 3":
            case "Trapezium3":
                trapezium3AnswerObject.SetActive(true);
                break;
            case "Parallelogram 1":
            case "Parallelogram1":
            case "Square":
                parallelogram1AnswerObject.SetActive(true);
                break;
            case "Parallelogram 2":
            case "Parallelogram2":
            case "Rhombus":
                parallelogram2AnswerObject.SetActive(true);
                break;
            case "Parallelogram 3":
            case "Parallelogram3":
            case "Rectangle":
                parallelogram3AnswerObject.SetActive(true);
                break;
            case "Parallelogram 4":
            case "Parallelogram4":
                parallelogram4AnswerObject.SetActive(true);
                break;
            default:
                Debug.Log("error in setup answer: " + in_shapeID);
                break;
        }

    }

    /// <summary>
    /// Chooses the display image, code name and real name for the shape at the detector. An unknown
    /// ID falls back to the first parallelogram image with the code name "The Error".
    /// </summary>
    void CurrentShapeCodeAndName(string in_shapeID)
    {
        switch (in_shapeID)
        {
            case "Equilateral":
                currentDisplayShapeObject = equilateralDisplayShapeObject;
                currentCodeName = "The Gangster";
                currentRealName = "Equilateral Triangle";
                break;
            case "Isosceles":
            case "Isoceles":
                currentDisplayShapeObject = isoscelesDisplayShapeObject;
                currentCodeName = "The Model";
                currentRealName = "Isosceles Triangle";
                break;
            case "Scalene":
                currentDisplayShapeObject = scaleneDisplayShapeObject;
                currentCodeName = "The Punk";
                currentRealName = "Scalene Triangle";
                break;
            case "Acute":
                currentDisplayShapeObject = acuteDisplayShapeObject;
                currentCodeName = "The Maid";
                currentRealName = "Acute Triangle";
                break;
            case "Right angle":
                currentDisplayShapeObject = rightDisplayShapeObject;
                currentCodeName = "The Popstar";
                currentRealName = "Right Angle Triangle";
                break;
            case "Obtuse":
                currentDisplayShapeObject = obtuseDisplayShapeObject;
                currentCodeName = "The Secretary";
                currentRealName = "Obtuse Angle Triangle";
                break;
            case "Trapezoid 1":
                currentDisplayShapeObject = trapezoid1DisplayShapeObject;
                currentCodeName = "The Gentleman";
                currentRealName = "Trapezoid";
                break;
            case "Trapezoid 2":              
                currentDisplayShapeObject = trapezoid2DisplayShapeObject;
                currentCodeName = "The Champion";
                currentRealName = "Trapezoid";
                break;
            case "Trapezoid 3":
                currentDisplayShapeObject = trapezoid3DisplayShapeObject;
                currentCodeName = "The Thug";
                currentRealName = "Trapezoid";
                break;
            case "Trapezium 1":
                currentDisplayShapeObject = trapezium1DisplayShapeObject;
                currentCodeName = "The General";
                currentRealName = "Trapezium";
                break;
            case "Trapezium 2":
                currentDisplayShapeObject = trapezium2DisplayShapeObject;
                currentCodeName = "The Lady";
                currentRealName = "Trapezium";
                break;
            case "Trapezium 3":
                currentDisplayShapeObject = trapezium3DisplayShapeObject;
                currentCodeName = "The Bully";
                currentRealName = "Trapezium";
                break;
            case "Parallelogram 1":
                currentDisplayShapeObject = parallelogram1DisplayShapeObject;
                currentCodeName = "The Clown";
                currentRealName = "Parallelogram";
                break;
            case "Parallelogram 2":
                currentDisplayShapeObject = parallelogram2DisplayShapeObject;
                currentCodeName = "The Spy";
                currentRealName = "Parallelogram";
                break;
            case "Parallelogram 3":
                currentDisplayShapeObject = parallelogram3DisplayShapeObject;
                currentCodeName = "The Boss";
                currentRealName = "Parallelogram";
                break;
            case "Parallelogram 4":
                currentDisplayShapeObject = parallelogram4DisplayShapeObject;
                currentCodeName = "The Ninja";
                currentRealName = "Parallelogram";
                break;
            default:
                Debug.Log("error in setup option reskin");
                currentDisplayShapeObject = parallelogram1DisplayShapeObject;
                currentCodeName = "The Error";
                currentRealName = "Parallelogram";
                break;
        }

        // The image is activated at alpha 0 so the transition can fade it in. Images chosen
        // earlier stay active but were faded to 0 by the transition before this switch;
        // OffAllDisplayShapes turns them off between questions.
        currentDisplayShapeObject.GetComponent<UI2DSprite>().alpha = 0;
        currentDisplayShapeObject.SetActive(true);

        Debug.Log("current code name: " + currentCodeName + ", real name: " + currentRealName);
    }

    /// <summary>
    /// Hides every option object, resets their faces, and hides every answer-panel image, so only
    /// the current question's three options and one answer image can be visible after setup.
    /// </summary>
    void OffAllShapeObjects()
    {
        //set all criminal shape off
        equilateralOptionObject.SetActive(false);
        isoscelesOptionObject.SetActive(false);
        scaleneOptionObject.SetActive(false);
        acuteOptionObject.SetActive(false);
        rightOptionObject.SetActive(false);
        obtuseOptionObject.SetActive(false);
        trapezoid1OptionObject.SetActive(false);
        trapezoid2OptionObject.SetActive(false);
        trapezoid3OptionObject.SetActive(false);
        trapezium1OptionObject.SetActive(false);
        trapezium2OptionObject.SetActive(false);
        trapezium3OptionObject.SetActive(false);
        parallelogram1OptionObject.SetActive(false);
        parallelogram2OptionObject.SetActive(false);
        parallelogram3OptionObject.SetActive(false);
        parallelogram4OptionObject.SetActive(false);

        equilateralOptionScript.OffAndResetAllFaces();
        isoscelesOptionScript.OffAndResetAllFaces();
        scaleneOptionScript.OffAndResetAllFaces();
        acuteOptionScript.OffAndResetAllFaces();
        rightOptionScript.OffAndResetAllFaces();
        obtuseOptionScript.OffAndResetAllFaces();
        trapezoid1OptionScript.OffAndResetAllFaces();
        trapezoid2OptionScript.OffAndResetAllFaces();
        trapezoid3OptionScript.OffAndResetAllFaces();
        trapezium1OptionScript.OffAndResetAllFaces();
        trapezium2OptionScript.OffAndResetAllFaces();
        trapezium3OptionScript.OffAndResetAllFaces();
        parallelogram1OptionScript.OffAndResetAllFaces();
        parallelogram2OptionScript.OffAndResetAllFaces();
        parallelogram3OptionScript.OffAndResetAllFaces();
        parallelogram4OptionScript.OffAndResetAllFaces();

        //reset display answer state
        equilateralAnswerObject.SetActive(false);
        isoscelesAnswerObject.SetActive(false);
        scaleneAnswerObject.SetActive(false);
        acuteAnswerObject.SetActive(false);
        rightAnswerObject.SetActive(false);
        obtuseAnswerObject.SetActive(false);
        trapezoid1AnswerObject.SetActive(false);
        trapezoid2AnswerObject.SetActive(false);
        trapezoid3AnswerObject.SetActive(false);
        trapezium1AnswerObject.SetActive(false);
        trapezium2AnswerObject.SetActive(false);
        trapezium3AnswerObject.SetActive(false);
        parallelogram1AnswerObject.SetActive(false);
        parallelogram2AnswerObject.SetActive(false);
        parallelogram3AnswerObject.SetActive(false);
        parallelogram4AnswerObject.SetActive(false);
    }

    void OffAllDisplayShapes()
    {
        equilateralDisplayShapeObject.SetActive(false);
        isoscelesDisplayShapeObject.SetActive(false);
        scaleneDisplayShapeObject.SetActive(false);
        acuteDisplayShapeObject.SetActive(false);
        rightDisplayShapeObject.SetActive(false);
        obtuseDisplayShapeObject.SetActive(false);
        trapezoid1DisplayShapeObject.SetActive(false);
        trapezoid2DisplayShapeObject.SetActive(false);
        trapezoid3DisplayShapeObject.SetActive(false);
        trapezium1DisplayShapeObject.SetActive(false);
        trapezium2DisplayShapeObject.SetActive(false);
        trapezium3DisplayShapeObject.SetActive(false);
        parallelogram1DisplayShapeObject.SetActive(false);
        parallelogram2DisplayShapeObject.SetActive(false);
        parallelogram3DisplayShapeObject.SetActive(false);
        parallelogram4DisplayShapeObject.SetActive(false);
    }

    /// <summary>
    /// Chooses one of the six orders of three slots. Random.Range with int bounds excludes the
    /// maximum, so randomID is 0 to 5 and every value has a case.
    /// </summary>
    void RandomizeOptionArrangement()
    {
        int randomID = UnityEngine.Random.Range(0, 6);
        Debug.Log("randomize options arrangement with ID: " + randomID);

        switch (randomID)
        {
            case 0:
                randomArrangementArray = new int[]{ 0, 1, 2 };
                answerPosX = 600;
                break;
            case 1:
                randomArrangementArray = new int[]{ 0, 2, 1 };
                answerPosX = 600;
                break;

            case 2:
                randomArrangementArray = new int[]{ 1, 0, 2 };
                answerPosX = 0;
                break;
            case 3:
                randomArrangementArray = new int[]{ 1, 2, 0 };
                answerPosX = 0;
                break;
            case 4:
                randomArrangementArray = new int[]{ 2, 1, 0 };
                answerPosX = -600;
                break;
            case 5:
                randomArrangementArray = new int[]{ 2, 0, 1 };
                answerPosX = -600;
                break;
            default:
                 Debug.Log("error randomize option arrangement");
                break;
        }
    }

    void SetUpSpriteSize(UI2DSprite in_spriteClass, int in_width, int in_height)
    {
        in_spriteClass.width = in_width;
        in_spriteClass.height = in_height;
    }

    /// <summary>
    /// Puts the scene back to its pre-question state: new slot order, blank and transparent labels,
    /// panels and jail moved out, row centered at "middle", spotlight cleared, cover up, and all
    /// buttons, display shapes and options off.
    /// </summary>
    void ResetObjectsBeforeQuestion()
    {
        RandomizeOptionArrangement();
        realNameTColorClass.enabled = false;
        questionLabelTColorClass.enabled = false;
        realNameLabelClass.color = Color.white;
        questionLabelClass.color = Color.white;

        questionLabelClass.text = string.Empty;
        questionLabelClass.alpha = 0;

        codeNameLabelClass.text = string.Empty;
        codeNameLabelClass.alpha = 0;

        realNameLabelClass.text = string.Empty;
        realNameLabelClass.alpha = 0;

        topQuestionPanel.transform.localPosition = new Vector3(0f, 1000f, 0f);
        bottomQuestionPanel.transform.localPosition = new Vector3(0f, -1600f, 0f);
        // Parks the instruction panel at x 2000 so the intro coroutine can slide it in to x 0 and
        // out to x -2000.
        instructionPanel.transform.localPosition = new Vector3(2000, -300, 0);             
        jailDoorObject.transform.localPosition = new Vector3(0, 1500, 0);
        jailInnerObject.transform.localPosition = new Vector3(0, 1500, 0);
        jailDropParticle.SetActive(false);
        userAnswerString = string.Empty;
        userChosenOptionObject = null;

        optionParent.transform.localPosition = Vector3.zero;
        optionParentPositionID = "middle";
        spotlightSpriteObject.GetComponent<UI2DSprite>().alpha = 0;
        spotlightSpriteObject.GetComponent<TweenAlpha>().enabled = false;
        spotlightSpriteObject.GetComponent<TweenAlpha>().ResetToBeginning();
        blackCoverSpriteObject.SetActive(true);
        blackCoverSpriteObject.transform.localScale = new Vector3(1f, 1f, 1f);

        // Turning the buttons off also clears isGameStarted, so swipes are ignored until an option
        // transition turns submit back on.
        OnOffButtons(false, false, false);
        OffAllDisplayShapes();
        OffAllShapeObjects();
    }

    /// <summary>
    /// Clears the current choice and slides the row back to middle with all buttons on. The
    /// position ID is updated after the coroutine starts, as in the button handlers.
    /// </summary>
    void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
        userChosenOptionObject = null;

        StartCoroutine(RunChangeOptionTransitionAnimation(0, true, true, true));
        optionParentPositionID = "middle";
    }

    /// <summary>
    /// Each option is positioned by its script before being activated and put into shadow form.
    /// This assumes SetUpOptions has filled all three entries of optionObjectArray.
    /// </summary>
    void PutOptionsOnScreen()
    {
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionObjectArray[i].GetComponent<P51_CriminalScript_257>().PutOptionInScreen();
            optionObjectArray[i].SetActive(true);
            optionObjectArray[i].GetComponent<P51_CriminalScript_257>().OnOffShadowForm(true);
        }
    }

    /// <summary>
    /// Hides the side buttons by disabling their sprite and collider, so they can be neither seen
    /// nor clicked. It also ties isGameStarted to the submit flag.
    /// </summary>
    void OnOffButtons(bool in_isOnSubmit, bool in_isOnLeft, bool in_isOnRight)
    {
        submitButtonObject.SetActive(in_isOnSubmit);

        leftButtonObject.GetComponent<UI2DSprite>().enabled = in_isOnLeft;
        leftButtonObject.GetComponent<BoxCollider2D>().enabled = in_isOnLeft;

        rightButtonObject.GetComponent<UI2DSprite>().enabled = in_isOnRight;
        rightButtonObject.GetComponent<BoxCollider2D>().enabled = in_isOnRight;

        isGameStarted = in_isOnSubmit;
    }

    /// <summary>
    /// Looping playback sets the clip and uses Play, which replaces whatever the source was
    /// playing. Non-looping playback uses PlayOneShot, which plays alongside it.
    /// </summary>
    void PlayFeedbackAudio(AudioSource in_audioSource, AudioClip in_clip, bool in_isLoop)
    {
        if (in_isLoop == true)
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

    #region animations

    /// <summary>
    /// Slides the row to in_targetPosX over 0.3 s with every button off. Halfway it updates faces
    /// and the displayed name from whatever the detector now reports. After about 0.5 s it restores
    /// the given button states, which also turns swipe input back on.
    /// </summary>
    IEnumerator RunChangeOptionTransitionAnimation(float in_targetPosX, bool in_isOnLeft, bool in_isOnRight, bool in_isOnSubmit)
    {
        OnOffButtons(false, false, false);
        TweenPosition.Begin(optionParent, 0.3f, new Vector3(in_targetPosX, 0f, 0f)).method = UITweener.Method.EaseInOut;

        sfxAudioSource.PlayOneShot(switchingOptionAudio);

        TweenAlpha.Begin(shapeCodeNameLabelObject, 0.2f, 0);
        TweenAlpha.Begin(shapeRealNameLabelObject, 0.2f, 0);
        // The display shape faded here is the old one; currentDisplayShapeObject is reassigned
        // later in this coroutine and the new one is faded in.
        TweenAlpha.Begin(currentDisplayShapeObject, 0.2f, 0);

        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionObjectArray[i].GetComponent<P51_CriminalScript_257>().OnOffShadowForm(true);
        }

        yield return new WaitForSeconds(0.2f);

        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionObjectArray[i].GetComponent<P51_CriminalScript_257>().OnUnhappyFace(optionParentPositionID);
        }

        yield return new WaitForSeconds(0.1f);

        // By this point 0.3 s have passed, the length of the row tween, so the detector reflects
        // the row's new position. With nothing colliding, the middle-slot default is used.
        if (detectorScriptClass.collidedObject == null)
        {
            CurrentShapeCodeAndName(detectorScriptClass.ReturnDefaultObjectShapeID());
        }
        else
        {
            CurrentShapeCodeAndName(detectorScriptClass.ReturnCollidedObjectShapeID());
        }

        yield return new WaitForSeconds(0.1f);

        codeNameLabelClass.text = GameSetting.GetLocalizedString(currentCodeName);
        realNameLabelClass.text = GameSetting.GetLocalizedString(currentRealName);

        yield return new WaitForSeconds(0.1f);

        TweenAlpha.Begin(shapeCodeNameLabelObject, 0.1f, 1);
        TweenAlpha.Begin(shapeRealNameLabelObject, 0.1f, 1);
        TweenAlpha.Begin(currentDisplayShapeObject, 0.1f, 1);

        OnOffButtons(in_isOnSubmit, in_isOnLeft, in_isOnRight);
    }

    /// <summary>
    /// Tutorial intro: shows the options and removes the black cover. It starts no option
    /// transition, so the buttons stay off from the reset.
    /// </summary>
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");

        PutOptionsOnScreen();

        yield return new WaitForSeconds(0.1f);

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));

        yield return new WaitForSeconds(0.5f);

        blackCoverSpriteObject.SetActive(false);

    }

    /// <summary>
    /// During the tutorial a submission only turns the buttons off; nothing is recorded or scored
    /// here.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        OnOffButtons(false, false, false);

        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Timed intro for a real question, about 7 s long: reveal the options, bounce the instruction
    /// panel in and out, bring the question panels back, show the question text, light the
    /// spotlight, then run the transition that shows names and enables buttons. The detector is
    /// turned on last.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        yield return new WaitForSeconds(0.3f);

        PutOptionsOnScreen();

        yield return new WaitForSeconds(0.1f);

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));

        yield return new WaitForSeconds(0.5f);

        blackCoverSpriteObject.SetActive(false);

        //instruction panel
        sfxAudioSource.PlayOneShot(instructionInOutAudio);

        var tpIPanelIn = TweenPosition.Begin(instructionPanel, 0.3f, new Vector3(0f, -300f, 0f));
        tpIPanelIn.method = UITweener.Method.BounceIn;

        yield return new WaitForSeconds(2f);

        var tpIPanelOut = TweenPosition.Begin(instructionPanel, 0.3f, new Vector3(-2000, -300, 0));
        tpIPanelOut.method = UITweener.Method.EaseOut;

        yield return new WaitForSeconds(1f);

        //show question
        var tpTQPanel = TweenPosition.Begin(topQuestionPanel, 0.5f, initialTopQuestionPanelPosition);
        tpTQPanel.method = UITweener.Method.BounceIn;

        var tpBQPanel = TweenPosition.Begin(bottomQuestionPanel, 0.5f, initialBottomQuestionPanelPosition);
        tpBQPanel.method = UITweener.Method.BounceIn;

        yield return new WaitForSeconds(1f);

        questionLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.question_2);
        TweenAlpha.Begin(questionLabelObject, 0.3f, 1).method = UITweener.Method.BounceIn;

        //display options
        yield return new WaitForSeconds(0.5f);

        spotlightSpriteObject.GetComponent<TweenAlpha>().enabled = true;
        spotlightSpriteObject.GetComponent<TweenAlpha>().PlayForward();
        sfxAudioSource.PlayOneShot(lightOnAudio);

        yield return new WaitForSeconds(0.3f);

        // This transition to x 0 is what first fills the name labels and turns the buttons and
        // swipe input on for this question.
        StartCoroutine(RunChangeOptionTransitionAnimation(0, true, true, true));

        yield return new WaitForSeconds(1.5f);

        // The detector is turned on 1.5 s after the transition starts, about 1 s after the buttons
        // come back.
        detectorScriptClass.OnOffDetector(true);

        if(GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
    }


    /// <summary>
    /// Plays the jail drop for the chosen option, plays the correct or wrong feedback, records the
    /// answer, and updates progress. In normal mode it then scores and advances; in adaptive mode
    /// it stops after the progress update.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer");

        GameManager_ZapZapMath.JsonAnswer userAnswer = new GameManager_ZapZapMath.JsonAnswer();

        // Input and detection are turned off first so the choice cannot change while the jail
        // falls and the answer is recorded.
        OnOffButtons(false, false, false);

        detectorScriptClass.OnOffDetector(false);

        TweenPosition.Begin(jailInnerObject, 0.2f, new Vector3(userChosenOptionObject.transform.localPosition.x, initialJailInnerPosition.y, 0f));

        sfxAudioSource.PlayOneShot(jailAudio);

        yield return new WaitForSeconds(0.1f);

        jailDropParticle.SetActive(true);
        jailDropParticle.GetComponent<ParticleSystem>().Play();

        yield return new WaitForSeconds(0.3f);

        // The door follows the inner part about 0.4 s later, both at the chosen option's x.
        TweenPosition.Begin(jailDoorObject, 0.2f, new Vector3(userChosenOptionObject.transform.localPosition.x, initialJailDoorPosition.y, 0f));

        if (isCorrect)
        {
            userChosenOptionObject.GetComponent<P51_CriminalScript_257>().OnShockedAndCryFace();
            sfxAudioSource.PlayOneShot(shockedAudio);

            yield return new WaitForSeconds(1.3f);

            sfxAudioSource.PlayOneShot(cryingAudio);

            yield return new WaitForSeconds(1f);

            GetSoundManager().PlaySoundEffect(winningSoundClip);
            // The correct count is raised only on this branch; the wrong branch leaves it
            // unchanged.
            IncreaseUserCorrectCount();

            userAnswer.correct = "1";           

            ShowCorrect();
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            userChosenOptionObject.GetComponent<P51_CriminalScript_257>().OnShockedFace();
            sfxAudioSource.PlayOneShot(shockedAudio);

            yield return new WaitForSeconds(1f);

            GetSoundManager().PlaySoundEffect(losingSoundClip);

            userAnswer.correct = "0";            

            ShowWrong();
            yield return new WaitForSeconds(1.5f);

            // After a wrong answer the correct-answer panel prepared by SetUpAnswerDetail is shown
            // for about 3 s before sliding out.
            answerDisplayScript.PlayCorrectPanelIn();

            yield return new WaitForSeconds(1f);

            sfxAudioSource.PlayOneShot(smirkAudio);

            yield return new WaitForSeconds(2f);

            answerDisplayScript.PlayCorrectPanelOut();
        }

        yield return new WaitForSeconds(0.1f);

        if (GameSetting.IsNormalGameMode())
            yield return new WaitForSeconds(1.5f);
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // The do-while waits at least one frame and then until the adaptive feedback animation
            // finishes, so recording never overlaps it.
            do
                yield return null;
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        userAnswer.question_id = currentQuestionClass.id;
        // The recorded answer is the family name, not the shape ID. For example, "Parallelogram 3"
        // is recorded as "Parallelogram". An unrecognized ID is recorded as an empty string.
        userAnswer.answer = ConvertShapeIDToActualShapeName(userAnswerString);
        Debug.Log("CHECK USER ANWSER: " + userAnswer.answer);

        AddUserAnswerIntoList(userAnswer);

        yield return new WaitForSeconds(0.1f);

        // The cover returns before the next question so the reset and new setup happen out of
        // view.
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);

        yield return new WaitForSeconds(0.3f);

        ownQuestionIndex++;
        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        if(GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);

            yield return StartCoroutine(UpdateUserScore());

            yield return new WaitForSeconds(0.2f);

            //go to next question or end game
            if (isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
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

    IEnumerator RunAnimationOfShowingNextQuestion()
    { 
        yield return null;
    }

    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }

    #endregion

    #region convertAnswerToShapeName

    /// <summary>
    /// Converts the shape ID to the actual shape name
    /// </summary>
    private string ConvertShapeIDToActualShapeName(string _shapeid)
    {
        string _shapename = string.Empty;

        // Collapses the numbered variants of each family to one name; for example, "Trapezium 1"
        // to "Trapezium 3" all give "Trapezium". Both "Isosceles" and "Isoceles" give "Isoceles
        // Triangle". IDs not listed leave _shapename as the empty string.
        switch(_shapeid)
        {
            case "Equilateral":
                _shapename = "Equilateral Triangle";
                break;
            case "Isosceles":
            case "Isoceles":
                _shapename = "Isoceles Triangle";
                break;
            case "Scalene":
                _shapename = "Scalene Triangle";
                break;
            case "Acute":
                _shapename = "Acute Triangle";
                break;
            case "Right angle":
                _shapename = "Right Angle Triangle";
                break;
            case "Obtuse":
                _shapename = "Obtuse Triangle";
                break;
            case "Trapezoid 1":
                _shapename = "Trapezoid";
                break;
            case "Trapezoid 2":
                _shapename = "Trapezoid";
                break;
            case "Trapezoid 3":
                _shapename = "Trapezoid";
                break;
            case "Trapezium 1":
                _shapename = "Trapezium";
                break;
            case "Trapezium 2":
                _shapename = "Trapezium";
                break;
            case "Trapezium 3":
                _shapename = "Trapezium";
                break;
            case "Parallelogram 1":
                _shapename = "Parallelogram";
                break;
            case "Parallelogram 2":
                _shapename = "Parallelogram";
                break;
            case "Parallelogram 3":
                _shapename = "Parallelogram";
                break;
            case "Parallelogram 4":
                _shapename = "Parallelogram";
                break;
            default:
                break;
        }

        return _shapename;
    }

    #endregion
}
