/*
 * Runs a shape-identification quiz in which each question shows a clue and three shape "culprits"
 * on a sliding strip. The player swipes or taps to bring one culprit under a detector, then
 * submits it. Question data comes from JSON into questionData, or from a fixed dummy list during
 * the tutorial. GetCurrentQuestion picks the question from the tutorial list, the flat question
 * list or the current difficulty group; SetUpOptions then places the answer and two distractors in
 * a random arrangement. Each strip move asks the detector which culprit is in the centre and
 * updates the name labels. On submit, the detector's shape ID is compared with the answer string,
 * a jail animation plays, and the answer is recorded before the game moves on. OnStart must cache
 * components and starting positions before the first InitializeQuestion, and the reset step must
 * re-randomise the arrangement before the options are placed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Extends the shared game manager with this game's JSON shapes, scene references and question
/// flow; the base class drives the lifecycle overrides below.
/// </summary>
public class P51_GameManager_304_AL : GameManager_ZapZapMath {
    /// <summary>
    /// Top-level JSON envelope whose data member is typed to this game's payload, so
    /// deserialization fills the nested question types directly.
    /// </summary>
    public class JsonResponse_P304 : GameManager_ZapZapMath.JsonResponse {
        public ResponseData_P304 data { get; set; }
    }

    /// <summary>
    /// questions is the flat list read in normal mode by base index; all_questions groups questions
    /// by difficulty and is read only in adaptive mode.
    /// </summary>
    public class ResponseData_P304 : GameManager_ZapZapMath.ResponseData {
        public List<ResponseQuestion_P304> questions { get; set; }

        public List<ResponseQuestion_P304_Question> all_questions { get; set; }
    }

    /// <summary>
    /// One difficulty group; difficulty is kept as a string and matched by exact text in
    /// GetQuestions.
    /// </summary>
    public class ResponseQuestion_P304_Question {
        public string difficulty { get; set; }

        public List<ResponseQuestion_P304> questions { get; set; }
    }

    /// <summary>
    /// One question. answer (inherited) and the two answer_option fields are shape IDs that the
    /// shape switches below map to scene objects, and question_2 is the clue text shown to the
    /// player. question_1 is read here only for logging.
    /// </summary>
    public class ResponseQuestion_P304 : GameManager_ZapZapMath.ResponseQuestion {
        public string question_1;

        public string question_2;

        public string answer_option_1;

        public string answer_option_2;
    }

    /// <summary>
    /// Filled once by DeserializeObjectFromJson and read by every real-question lookup; it stays
    /// null until that runs.
    /// </summary>
    private JsonResponse_P304 questionData;

    /// <summary>
    /// Built by GenerateDummyQuestions in OnStart; read during the tutorial and whenever
    /// useDummyData is set.
    /// </summary>
    private List<ResponseQuestion_P304> dummyQuestionList;

    /// <summary>
    /// The question now on screen. SetUpDummyQuestion and SetUpRealQuestion replace it, and both
    /// the correctness check and the submitted answer record read from it.
    /// </summary>
    private ResponseQuestion_P304 currentQuestionClass = new ResponseQuestion_P304();

    private ResponseQuestion_P304 dummyQuestion1 = new ResponseQuestion_P304();

    private ResponseQuestion_P304 dummyQuestion2 = new ResponseQuestion_P304();

    private ResponseQuestion_P304 dummyQuestion3 = new ResponseQuestion_P304();

    private ResponseQuestion_P304 dummyQuestion4 = new ResponseQuestion_P304();

    private ResponseQuestion_P304 dummyQuestion5 = new ResponseQuestion_P304();

    public bool isInteractiveTutorial; //For interactive tutorial to disable some codes of game proceedure

    public bool isCorrect;

    public int currentQuestionId; //Question id of original game

    /// <summary>
    /// Only incremented after each submitted answer in normal or adaptive play; nothing in this
    /// class reads it back.
    /// </summary>
    private int ownQuestionIndex; //Question index of this game

    /// <summary>
    /// Nothing in this class sets or reads it.
    /// </summary>
    public bool isOnSwipeArea = false;

    public GameObject submitButtonObject;

    public GameObject leftButtonObject;

    public GameObject rightButtonObject;

    public GameObject userInputObjectsParent;

    public GameObject questionLabelObject; //Shape name label holder

    public GameObject shapeCodeNameLabelObject; //Culprit codename

    public GameObject shapeRealNameLabelObject; //Culprit realname

    public GameObject currentDisplayShapeObject; //Displayed shape for swapping culprit detail

    public GameObject topQuestionPanel; //Top panel to display upper half question text

    public GameObject bottomQuestionPanel; //Bottom panel to display lower half question text

    public GameObject instructionPanel;

    public GameObject optionParent; //User can swipe left or right on this object

    public GameObject userChosenOptionObject; //User chosen option

    public GameObject detectorContainerObject; //Container of detector for determining chosen option

    public GameObject defaultShapeObject;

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

    public GameObject kiteOptionObject;

    public GameObject equilateralDisplayShapeObject; //Display shape when swipe to equilateral triangle

    public GameObject isoscelesDisplayShapeObject; //Display shape when swipe to isosceles triangle

    public GameObject scaleneDisplayShapeObject; //Display shape when swipe to scalene triangle

    public GameObject acuteDisplayShapeObject; //Display shape when swipe to acute triangle

    public GameObject rightDisplayShapeObject; //Display shape when swipe to right triangle

    public GameObject obtuseDisplayShapeObject; //Display shape when swipe to obtuse triangle

    public GameObject trapezoid1DisplayShapeObject; //Display shape when swipe to trapezoid type 1

    public GameObject trapezoid2DisplayShapeObject; //Display shape when swipe to trapezoid type 2

    public GameObject trapezoid3DisplayShapeObject; //Display shape when swipe to trapezoid type 3

    public GameObject trapezium1DisplayShapeObject; //Display shape when swipe to trapezium type 1

    public GameObject trapezium2DisplayShapeObject; //Display shape when swipe to trapezium type 2

    public GameObject trapezium3DisplayShapeObject; //Display shape when swipe to trapezium type 3

    public GameObject parallelogram1DisplayShapeObject; //Display shape when swipe to square

    public GameObject parallelogram2DisplayShapeObject; //Display shape when swipe to rhombus

    public GameObject parallelogram3DisplayShapeObject; //Display shape when swipe to rectangle

    public GameObject parallelogram4DisplayShapeObject; //Display shape when swipe to parallelogram

    public GameObject kiteDisplayShapeObject; //Display shape when swipe to kite

    /// <summary>
    /// The seventeen answer objects below pair with the seventeen option and display objects above;
    /// SetUpAnswerDetail activates one per real question and OffAllShapeObjects hides them all.
    /// </summary>
    [Header("Answer objects")]

    public CorrectAnswerDisplay answerDisplayScript;

    public UILabel answerQuestionLabelClass;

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

    public GameObject kiteAnswerObject;

    /// <summary>
    /// Cached in OnStart from detectorContainerObject; it reports which option sits in the detector
    /// (collidedObject) or falls back to the registered default object.
    /// </summary>
    private P51_DetectorScript detectorScriptClass;

    /// <summary>
    /// Strip x position that would centre the answer option: 600, 0 or -600, set by
    /// RandomizeOptionArrangement and used only in a log line.
    /// </summary>
    private float answerPosX;

    /// <summary>
    /// One of "middle", "left" or "right", matching strip x positions 0, 600 and -600. It is reset
    /// to "middle" before each question and read by the click handlers and the transition
    /// coroutine.
    /// </summary>
    private string optionParentPositionID;

    /// <summary>
    /// randomArrangementArray[i] is the position index (0, 1 or 2) into initialPositionObjectArray
    /// for option i. Option 0 is always the answer and options 1 and 2 are the distractors.
    /// </summary>
    [Header("Other objects")]

    public int[] randomArrangementArray = new int[3];

    /// <summary>
    /// Filled by SetUpOptions in the order answer, answer_option_1, answer_option_2, regardless of
    /// where each one is placed on screen.
    /// </summary>
    public GameObject[] optionObjectArray = new GameObject[3];

    public GameObject[] initialPositionObjectArray = new GameObject[3];

    public string userAnswerString;

    public GameObject spotlightSpriteObject;

    public GameObject blackCoverSpriteObject;

    public GameObject jailDoorObject;

    public GameObject jailInnerObject;

    public AudioClip cryingAudio;

    public AudioClip jailAudio;

    public AudioClip smirkAudio;

    public AudioClip cheerAudio;

    public AudioClip shockedAudio;

    public AudioClip lightOnAudio;

    public AudioClip switchingOptionAudio;

    public AudioClip instructionInOutAudio;

    public AudioSource sfxAudioSource;

    public AudioSource typingAudioSource;

    public GameObject jailDropParticle;

    //Voice over
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;

    /// <summary>
    /// numberVoiceOverHandler, numberStatementVO and questionAudioClipData: only numberStatementVO
    /// is touched in this class, once in OnStart.
    /// </summary>
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;

    public NumberStatementVoiceOver numberStatementVO;

    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    /// <summary>
    /// Gates swipe handling in Update. OnOffButtons sets it to the submit button's state, so swipes
    /// work only while submit is shown.
    /// </summary>
    public bool isGameStarted = false;

    //Touch swipe area
    public bool isTouchingScreen = false;

    /// <summary>
    /// Screen position and time where the current press began; Update compares them with the
    /// release to decide whether a swipe happened.
    /// </summary>
    private Vector2 initialTouchPosition = new Vector2();

    private Vector3 currentTouchPosition = new Vector3();

    private float touchStartTime;

    /// <summary>
    /// A release counts as a swipe only if it comes within 0.5 s of the press and travels more than
    /// 50 pixels. For example, a 120-pixel drag over 0.3 s qualifies, while the same drag over 0.6
    /// s does not.
    /// </summary>
    private float maxSwipeTime = 0.5f;

    private float minSwipeDist = 50f;

    /// <summary>
    /// Set by CurrentShapeCodeAndName and pushed into the labels, after localisation, by
    /// RunChangeOptionTransitionAnimation.
    /// </summary>
    private string currentCodeName;

    private string currentRealName;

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

    private P51_CriminalScript_257 kiteOptionScript;

    private UILabel codeNameLabelClass;

    private UILabel realNameLabelClass;

    private UILabel questionLabelClass;

    private TweenColor realNameTColorClass;

    private TweenColor questionLabelTColorClass;

    /// <summary>
    /// Recorded in OnStart before any reset moves these objects. The intro animation tweens the
    /// question panels back to these positions, and the submit animation drops the jail pieces to
    /// these heights.
    /// </summary>
    private Vector3 initialTopQuestionPanelPosition;

    private Vector3 initialBottomQuestionPanelPosition;

    private Vector3 initialJailDoorPosition;

    private Vector3 initialJailInnerPosition;

    protected override void DeserializeObjectFromJson(string jsonString) {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P304>(jsonString);

        // Only adaptive mode needs the per-difficulty totals. Normal mode uses
        // questionData.data.questions directly.
        if (GameSetting.IsAdaptiveLearningMode()) {
            if (AdaptiveLearningManager.Instance.GetIsOnline()) {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            // Maps each numeric difficulty to its question count; for example, groups "1" with 10
            // questions and "2" with 8 give {1:10, 2:8}. int.Parse throws on a non-numeric
            // difficulty, and Dictionary.Add throws if two groups share the same difficulty.
            Dictionary<int, int> difficultyQuestionCountDict = new Dictionary<int, int>();

            int questionListCountInAllQuestions = questionData.data.all_questions.Count;

            for (int index = 0; index < questionListCountInAllQuestions; index++) {
                difficultyQuestionCountDict.Add(int.Parse(questionData.data.all_questions[index].difficulty), questionData.data.all_questions[index].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(difficultyQuestionCountDict);
        }
    }

    /// <summary>
    /// Linear scan over all_questions that returns the first group whose difficulty text equals the
    /// argument exactly, or null if none does. Because the comparison is on strings, "1" matches
    /// only "1", not "01".
    /// </summary>
    private List<ResponseQuestion_P304> GetQuestions(string difficulty) {
        int allQuestionCount = questionData.data.all_questions.Count;

        for (int indexForAllQuestionDifficulties = 0; indexForAllQuestionDifficulties < allQuestionCount; indexForAllQuestionDifficulties++) {
            if (questionData.data.all_questions[indexForAllQuestionDifficulties].difficulty == difficulty) {
                return questionData.data.all_questions[indexForAllQuestionDifficulties].questions;
            }
        }

        return null;
    }

    /// <summary>
    /// Hands the base class the whole deserialized payload.
    /// </summary>
    protected override ResponseData GetQuestionResponseData() {
        return questionData.data;
    }

    /// <summary>
    /// Picks the question by game state. The tutorial always uses the dummy list. Real play uses
    /// the flat list in normal mode, or in adaptive mode the group for the manager's current level
    /// indexed by the manager's own index. Dummy data is used when useDummyData is set.
    /// </summary>
    protected ResponseQuestion_P304 GetCurrentQuestion() {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL) {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        } else if (!useDummyData) {
            if (GameSetting.IsNormalGameMode()) {
                return questionData.data.questions[GetCurrentQuestionIndex()];
            } else if (GameSetting.IsAdaptiveLearningMode()) {
                int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();

                // Example: at level 2 with adaptive index 3, this becomes GetQuestions("2")[3].
                // The level must exist in all_questions, and the index must be below that group's
                // count.
                List<ResponseQuestion_P304> questionList = GetQuestions(currentDifficultyLevel.ToString());

                int currentQuestionOfDifficulty = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                return questionList[currentQuestionOfDifficulty];
            }
        } else {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }

        // Reached when the game is neither in normal nor adaptive mode while real data is
        // selected; in that case the dummy list is used with the base index.
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    protected override void OnStart() {
        numberStatementVO.Initialize();

        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isInteractiveTutorial = false;

        isCorrect = false;

        // The index is reset before currentQuestionId copies it, so currentQuestionId starts at
        // the first question.
        ResetCurrentQuestionIndex();

        currentQuestionId = GetCurrentQuestionIndex();

        // Every component used later is cached here once. A missing component leaves a null that
        // only fails when a later method uses it.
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

        kiteOptionScript = kiteOptionObject.GetComponent<P51_CriminalScript_257>();

        codeNameLabelClass = shapeCodeNameLabelObject.GetComponent<UILabel>();

        realNameLabelClass = shapeRealNameLabelObject.GetComponent<UILabel>();

        questionLabelClass = questionLabelObject.GetComponent<UILabel>();

        realNameTColorClass = shapeRealNameLabelObject.GetComponent<TweenColor>();

        questionLabelTColorClass = questionLabelObject.GetComponent<TweenColor>();

        // These must be read before the first ResetObjectsBeforeQuestion, which moves the panels
        // and jail pieces away from their scene positions.
        initialTopQuestionPanelPosition = topQuestionPanel.transform.localPosition;

        initialBottomQuestionPanelPosition = bottomQuestionPanel.transform.localPosition;

        initialJailDoorPosition = jailDoorObject.transform.localPosition;

        initialJailInnerPosition = jailInnerObject.transform.localPosition;

        // The black cover starts fully shown at scale 1; each question's intro animation shrinks
        // it away.
        blackCoverSpriteObject.SetActive(true);

        blackCoverSpriteObject.transform.localScale = Vector3.one;

        // The dummy list has to exist before the tutorial's first InitializeQuestion reads it.
        GenerateDummyQuestions();

        Debug.Log("on start() now");
    }

    protected override void SetUpGame() {
        if (GameSetting.IsAdaptiveLearningMode()) {
            // In adaptive mode the manager calls back into InitializeQuestion both for a new
            // question and for a replay, so both paths go through the same reset-and-setup
            // sequence.
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;

            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized() {
    }

    protected override void OnGameStarted() {
        InitializeQuestion();
    }

    protected override void OnGameEnded() {
    }

    /// <summary>
    /// Always resets the scene first, then sets up and animates a dummy question during the
    /// tutorial or a real one once the game has started. In any other state only the reset runs.
    /// </summary>
    protected override void InitializeQuestion() {
        Debug.Log("initialize question for state" + GetCurrentGameStatus().ToString());

        ResetObjectsBeforeQuestion();

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL) {
            SetUpDummyQuestion();

            StartCoroutine(RunAnimationOfInitializingTutorialQuestion());
        } else if (GetCurrentGameStatus() == GameStatus.GAME_STARTED) {
            SetUpRealQuestion();

            StartCoroutine(RunAnimationOfInitializingQuestion());
        }

        Debug.Log("finish initialize question");
    }

    protected override void ProceedToGameTutorial() {
        Debug.Log("proceed to game tutorial () now");

        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame() {
        Debug.Log("proceed to play in game () now");

        StartGame();
    }

    protected override void OnAnswerSubmitted() {
        // Stops the idle scale tween on this object as soon as the answer is taken.
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);

        isCorrect = false;

        // If no option is touching the detector, the default (middle) option set in SetUpOptions
        // is taken as the answer, so a submit always has a chosen object.
        if (detectorScriptClass.collidedObject != null) {
            userAnswerString = detectorScriptClass.ReturnCollidedObjectShapeID();

            userChosenOptionObject = detectorScriptClass.collidedObject;
        } else {
            userAnswerString = detectorScriptClass.ReturnDefaultObjectShapeID();

            userChosenOptionObject = detectorScriptClass.defaultObject;
        }

        Debug.Log("user answer: " + ConvertShapeIDToActualShapeName(userAnswerString));

        // Both jail pieces are moved to the chosen option's x while staying at height 1500, so the
        // submit animation only has to drop them vertically onto that culprit.
        jailDoorObject.transform.localPosition = new Vector3(userChosenOptionObject.transform.localPosition.x, 1500.0f, 0.0f);

        jailInnerObject.transform.localPosition = new Vector3(userChosenOptionObject.transform.localPosition.x, 1500.0f, 0.0f);

        // Exact string comparison, so it is true only when the detector reports the same spelling
        // as the question's answer field.
        if (userAnswerString == currentQuestionClass.answer) {
            isCorrect = true;
        }

        if (GetCurrentGameStatus() == GameStatus.GAME_STARTED) {
            RunSubmittingAnswer();
        } else if (GetCurrentGameStatus() == GameStatus.TUTORIAL) {
            RunSubmittingAnswerForTutorial();
        }
    }

    protected override void RunSubmittingAnswer() {
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    protected override void RunSubmittingAnswerForTutorial() {
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }
    /// <summary>
    /// The next question reuses the full InitializeQuestion path, including a fresh random
    /// arrangement.
    /// </summary>
    protected override void RunNextQuestionAnimation() {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    /// <summary>
    /// Builds five fixed tutorial questions, all with difficulty "1". Their answer and option
    /// strings use both spaced and unspaced spellings such as "Trapezoid 1" and "Trapezoid3", and
    /// each of these has a case in SetUpOptionDetail.
    /// </summary>
    protected override void GenerateDummyQuestions() {
        dummyQuestionList = new List<ResponseQuestion_P304>();

        dummyQuestion1 = new ResponseQuestion_P304 {
            id = "1",
            question_1 = "Square",
            question_2 = "Has four side with equal length and right angle",
            answer = "Square",
            answer_option_1 = "Trapezium3",
            answer_option_2 = "Trapezoid3",
            difficulty = "1",
        };

        dummyQuestion2 = new ResponseQuestion_P304 {
            id = "2",
            question_1 = "Kite",
            question_2 = "Has two pair of equal side",
            answer = "Kite",
            answer_option_1 = "Trapezium2",
            answer_option_2 = "Trapezoid1",
            difficulty = "1",
        };

        dummyQuestion3 = new ResponseQuestion_P304 {
            id = "3",
            question_1 = "Kite",
            question_2 = "It's a quadrilateral",
            answer = "Kite",
            answer_option_1 = "Equilateral",
            answer_option_2 = "Acute",
            difficulty = "1",
        };

        dummyQuestion4 = new ResponseQuestion_P304
        {
            id = "4",
            question_1 = "Parallelogram",
            question_2 = "Have 2 parallel pair",
            answer = "Parallelogram",
            answer_option_1 = "Trapezoid 1",
            answer_option_2 = "Trapezium 2",
            difficulty = "1",
        };

        dummyQuestion5 = new ResponseQuestion_P304
        {
            id = "5",
            question_1 = "Scalene triangle",
            question_2 = "Have no equal length",
            answer = "Scalene",
            answer_option_1 = "Equilateral",
            answer_option_2 = "Trapezoid 1",
            difficulty = "1",
        };

        dummyQuestionList.Add(dummyQuestion1);

        dummyQuestionList.Add(dummyQuestion2);

        dummyQuestionList.Add(dummyQuestion3);

        dummyQuestionList.Add(dummyQuestion4);

        dummyQuestionList.Add(dummyQuestion5);
    }

    void Update() {
        if (isGameStarted) {
            // Touch input is read only on Android and iOS players, and mouse input only in the
            // Windows and macOS editors. On other platforms no swipe is ever detected.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
                if (Input.touchCount > 0) {
                    // Only the first touch is followed; any extra fingers are ignored.
                    Touch touch = Input.touches[0];

                    switch (touch.phase) {
                        case TouchPhase.Began:
                            initialTouchPosition = touch.position;

                            touchStartTime = Time.time;

                            isTouchingScreen = true;

                            break;
                        case TouchPhase.Moved:
                            break;
                        case TouchPhase.Canceled:
                            // A cancelled touch clears the flag, so a later release cannot
                            // complete a swipe that started with it.
                            isTouchingScreen = false;

                            break;
                        case TouchPhase.Ended:
                            float touchDeltaTime = Time.time - touchStartTime;

                            float swipeDistance = (touch.position - initialTouchPosition).magnitude;

                            // All three conditions must hold: the press started while tracking, it
                            // lasted under maxSwipeTime, and it moved more than minSwipeDist
                            // pixels.
                            if (isTouchingScreen && touchDeltaTime < maxSwipeTime && swipeDistance > minSwipeDist) {
                                Vector2 touchDirection = touch.position - initialTouchPosition;

                                Vector2 directionType = Vector2.zero;

                                CheckSwipeDirection(touchDirection, directionType);
                            }

                            // Cleared after every release, swipe or not, so each swipe needs a
                            // fresh press.
                            isTouchingScreen = false;
                            break;
                    }
                }
            }

            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
                if (Input.GetMouseButtonDown(0)) {
                    initialTouchPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

                    touchStartTime = Time.time;

                    isTouchingScreen = true;
                }

                // Same rules as the touch path, with the mouse position standing in for the touch
                // point.
                if (Input.GetMouseButtonUp(0)) {
                    float touchDeltaTime = Time.time - touchStartTime;

                    Vector2 touchPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

                    float swipeDistance = (touchPos - initialTouchPosition).magnitude;

                    if (isTouchingScreen && touchDeltaTime < maxSwipeTime && swipeDistance > minSwipeDist) {
                        Vector2 touchDirection = touchPos - initialTouchPosition;

                        Vector2 directionType = Vector2.zero;

                        CheckSwipeDirection(touchDirection, directionType);
                    }

                    isTouchingScreen = false;
                }
            }
        }
    }

    public void OnClickSubmitButton() {
        Debug.Log("pressing submit button");

        OnAnswerSubmitted();
    }

    /// <summary>
    /// Moves the strip one step right so the option to the left comes to centre: middle goes to x
    /// 600 ("left"), and right goes back to 0 ("middle"). At "left" nothing moves. The flags passed
    /// in hide the left button at the left end and leave the other buttons on.
    /// </summary>
    public void OnClickLeftButton() {
        Debug.Log("click left button to see left option");

        if (optionParentPositionID == "middle") {
            StartCoroutine(RunChangeOptionTransitionAnimation(600.0f, false, true, true));

            // StartCoroutine runs the coroutine only up to its first yield, so this new ID is
            // already set when the coroutine's later steps read optionParentPositionID.
            optionParentPositionID = "left";
        }  else if (optionParentPositionID == "right") {
            StartCoroutine(RunChangeOptionTransitionAnimation(0.0f, true, true, true));

            optionParentPositionID = "middle";
        } else {
            Debug.Log("error on click left button");
        }
    }

    /// <summary>
    /// Mirror of OnClickLeftButton: middle goes to x -600 ("right"), and left goes back to 0. At
    /// "right" nothing moves, and at the right end the right button stays hidden.
    /// </summary>
    public void OnClickRightButton() {
        Debug.Log("click right button to see right option");

        if (optionParentPositionID == "middle") {
            StartCoroutine(RunChangeOptionTransitionAnimation(-600.0f, true, false, true));

            optionParentPositionID = "right";
        } else if (optionParentPositionID == "left") {
            StartCoroutine(RunChangeOptionTransitionAnimation(0.0f, true, true, true));

            optionParentPositionID = "middle";
        } else {
            Debug.Log("error on click right button");
        }
    }

    /// <summary>
    /// Only horizontal swipes act; vertical ones are just logged. When |x| equals |y| the vertical
    /// branch is taken. The direction parameter is a local copy, so the caller's vector is
    /// unchanged.
    /// </summary>
    private void CheckSwipeDirection(Vector2 in_touchDirection, Vector2 in_directionType) {
        if (Mathf.Abs(in_touchDirection.x) > Mathf.Abs(in_touchDirection.y)) {
            in_directionType = Vector2.right * Mathf.Sign(in_touchDirection.x);

            if (in_directionType.x != 0.0f) {
                if (in_directionType.x > 0.0f) {
                    Debug.Log("swipe right: " + in_directionType.x);

                    OnClickLeftButton(); //Swipe right equals to move left
                } else {
                    Debug.Log("swipe left: " + in_directionType.x);

                    OnClickRightButton(); //Swipe left equals to move right
                }
            }
        } else {
            in_directionType = Vector2.up * Mathf.Sign(in_touchDirection.y);

            if (in_directionType.y != 0.0f) {
                if (in_directionType.y > 0.0f) {
                    Debug.Log("swipe up: " + in_directionType.y);
                } else {
                    Debug.Log("swipe down: " + in_directionType.y);
                }
            }
        }
    }
    //Call when option moved
    public void StopTypingAudio() {
        Debug.Log("stop typing audio");

        typingAudioSource.Stop();
    }

    /// <summary>
    /// useDummyData is set before GetCurrentQuestion so the lookup reads the dummy list. Unlike the
    /// real path, the tutorial shows no answer panel and sets no answer label.
    /// </summary>
    private void SetUpDummyQuestion() {
        useDummyData = true;

        currentQuestionClass = GetCurrentQuestion();

        Debug.Log("set up dummy question: " + currentQuestionClass.question_1 + ", option list: " + currentQuestionClass.answer + ", " + currentQuestionClass.answer_option_1 + ", " + currentQuestionClass.answer_option_2);

        SetUpOptions();
    }

    /// <summary>
    /// Clearing useDummyData sends GetCurrentQuestion to the JSON data. It also prepares the answer
    /// panel text and its shape object, which RunAnimationOfSubmittingAnswer shows after a wrong
    /// answer.
    /// </summary>
    private void SetUpRealQuestion() {
        useDummyData = false;

        currentQuestionClass = GetCurrentQuestion();

        Debug.Log("set up question: " + currentQuestionClass.question_1 + ", question2: " + currentQuestionClass.question_2 + ", option list: " + currentQuestionClass.answer + ", " + currentQuestionClass.answer_option_1 + ", " + currentQuestionClass.answer_option_2);

        SetUpOptions();

        answerQuestionLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.question_2);

        SetUpAnswerDetail(currentQuestionClass.answer);
    }

    /// <summary>
    /// Places the answer and both distractors at the positions given by randomArrangementArray. For
    /// example, {1, 2, 0} puts the answer at position 1, answer_option_1 at 2 and answer_option_2
    /// at 0. All three IDs need a case in SetUpOptionDetail, because later loops call GetComponent
    /// on every entry of optionObjectArray.
    /// </summary>
    private void SetUpOptions() {
        optionObjectArray[0] = SetUpOptionDetail(currentQuestionClass.answer, initialPositionObjectArray[randomArrangementArray[0]], randomArrangementArray[0]);

        optionObjectArray[1] = SetUpOptionDetail(currentQuestionClass.answer_option_1, initialPositionObjectArray[randomArrangementArray[1]], randomArrangementArray[1]);

        optionObjectArray[2] = SetUpOptionDetail(currentQuestionClass.answer_option_2, initialPositionObjectArray[randomArrangementArray[2]], randomArrangementArray[2]);

        // Position 1 is the centre, so whichever option was placed there becomes the detector's
        // default, the one a submit falls back to with nothing in the detector.
        for (int i = 0; i < optionObjectArray.Length; i++) {
            if (randomArrangementArray[i] == 1) {
                Debug.Log("middle is optionObject" + i + ", answerPosX: " + answerPosX);

                detectorScriptClass.SetUpDefaultObject(optionObjectArray[i]);
            }
        }

        // Prepares the display shape and names for the centred option. The labels stay empty until
        // the first RunChangeOptionTransitionAnimation writes them.
        CurrentShapeCodeAndName(detectorScriptClass.ReturnDefaultObjectShapeID());
    }

    /// <summary>
    /// Maps a shape ID to one of the seventeen option objects and places it through its culprit
    /// script. Several spellings share an object; for example, "Trapezoid 1", "Trapezoid1" and
    /// "Trapezoid" all use trapezoid1. An unknown ID is logged and returns null.
    /// </summary>
    private GameObject SetUpOptionDetail(string in_shapeID, GameObject in_positionObject, int in_positionID) {
        GameObject optionObject = null;

        switch (in_shapeID) {
            case "Equilateral":
                equilateralOptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);

                optionObject = equilateralOptionObject;

                break;
            case "Isosceles":
                isoscelesOptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);

                optionObject = isoscelesOptionObject;

                break;
            case "Scalene":
                scaleneOptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);

                optionObject = scaleneOptionObject;

                break;
            case "Acute":
                acuteOptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);

                optionObject = acuteOptionObject;

                break;
            case "Right angle":
                rightOptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);

                optionObject = rightOptionObject;

                break;
            case "Obtuse":
                obtuseOptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);

                optionObject = obtuseOptionObject;

                break;
            case "Trapezoid 1":
            case "Trapezoid1":
            case "Trapezoid":
                trapezoid1OptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);

                optionObject = trapezoid1OptionObject;

                break;
            case "Trapezoid 2":
            case "Trapezoid2":
                trapezoid2OptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);

                optionObject = trapezoid2OptionObject;

                break;
            case "Trapezoid 3":
            case "Trapezoid3":
                trapezoid3OptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);

                optionObject = trapezoid3OptionObject;

                break;
            case "Trapezium 1":
            case "Trapezium1":
                trapezium1OptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);

                optionObject = trapezium1OptionObject;

                break;
            case "Trapezium 2":
            case "Trapezium2":
                trapezium2OptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);

                optionObject = trapezium2OptionObject;

                break;
            case "Trapezium 3":
            case "Trapezium3":
                trapezium3OptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);

                optionObject = trapezium3OptionObject;

                break;
            case "Square":
                parallelogram1OptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);

                optionObject = parallelogram1OptionObject;

                break;
            case "Rhombus":
                parallelogram2OptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);

                optionObject = parallelogram2OptionObject;

                break;
            case "Rectangle":
                parallelogram3OptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);

                optionObject = parallelogram3OptionObject;

                break;
            case "Parallelogram":
                parallelogram4OptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);

                optionObject = parallelogram4OptionObject;

                break;
            case "Kite":
                kiteOptionScript.SetUpOption(in_shapeID, in_positionObject, in_positionID);

                optionObject = kiteOptionObject;

                break;
            default:
                Debug.Log("error in setup option reskin: " + in_shapeID);

                optionObject = null;

                break;
        }

        return optionObject;
    }

    //Set up culprit names and stuff when swipes to new shape
    private void CurrentShapeCodeAndName(string in_shapeID) {
        // Uses the same spellings as SetUpOptionDetail, except that plain "Trapezoid" has no case
        // here and falls to the default branch, which shows the square display shape with the "The
        // Error" code name.
        switch (in_shapeID) {
            case "Equilateral":
                currentDisplayShapeObject = equilateralDisplayShapeObject;

                currentCodeName = "The Gangster";

                currentRealName = "Equilateral Triangle";

                break;
            case "Isosceles":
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
            case "Trapezoid1":
                currentDisplayShapeObject = trapezoid1DisplayShapeObject;

                currentCodeName = "The Gentleman";

                currentRealName = "Trapezoid";

                break;
            case "Trapezoid 2":
            case "Trapezoid2":
                currentDisplayShapeObject = trapezoid2DisplayShapeObject;

                currentCodeName = "The Champion";

                currentRealName = "Trapezoid";

                break;
            case "Trapezoid 3":
            case "Trapezoid3":
                currentDisplayShapeObject = trapezoid3DisplayShapeObject;

                currentCodeName = "The Thug";

                currentRealName = "Trapezoid";

                break;
            case "Trapezium 1":
            case "Trapezium1":
                currentDisplayShapeObject = trapezium1DisplayShapeObject;

                currentCodeName = "The General";

                currentRealName = "Trapezium";

                break;
            case "Trapezium 2":
            case "Trapezium2":
                currentDisplayShapeObject = trapezium2DisplayShapeObject;

                currentCodeName = "The Lady";

                currentRealName = "Trapezium";

                break;
            case "Trapezium 3":
            case "Trapezium3":
                currentDisplayShapeObject = trapezium3DisplayShapeObject;

                currentCodeName = "The Bully";

                currentRealName = "Trapezium";

                break;
            case "Square":
                currentDisplayShapeObject = parallelogram1DisplayShapeObject;

                currentCodeName = "The Clown";

                currentRealName = "Square";

                break;
            case "Rhombus":
                currentDisplayShapeObject = parallelogram2DisplayShapeObject;

                currentCodeName = "The Spy";

                currentRealName = "Rhombus";

                break;
            case "Rectangle":
                currentDisplayShapeObject = parallelogram3DisplayShapeObject;

                currentCodeName = "The Boss";

                currentRealName = "Rectangle";

                break;
            case "Parallelogram":
                currentDisplayShapeObject = parallelogram4DisplayShapeObject;

                currentCodeName = "The Ninja";

                currentRealName = "Parallelogram";

                break;
            case "Kite":
                currentDisplayShapeObject = kiteDisplayShapeObject;

                currentCodeName = "The Fisher";

                currentRealName = "Kite";

                break;
            default:
                Debug.Log("error in setup option code name and real name: " + in_shapeID);

                currentDisplayShapeObject = parallelogram1DisplayShapeObject;

                currentCodeName = "The Error";

                currentRealName = "Parallelogram";

                break;
        }

        // The new display shape starts invisible and active so the transition coroutine can fade
        // it in. Shapes shown earlier stay active with alpha faded to zero until
        // OffAllDisplayShapes runs at the next reset.
        currentDisplayShapeObject.GetComponent<UI2DSprite>().alpha = 0.0f;

        currentDisplayShapeObject.SetActive(true);

        Debug.Log("current code name: " + currentCodeName + ", real name: " + currentRealName);
    }

    //Show specific objects, note answer panel will show info of any triangle
    private void SetUpAnswerDetail(string in_shapeID) {
        // Only one answer object is switched on per question; OffAllShapeObjects turns them all
        // off again at the next reset.
        switch (in_shapeID) {
            case "Equilateral":
                equilateralAnswerObject.SetActive(true);

                break;
            case "Isosceles":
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
            case "Square":
                parallelogram1AnswerObject.SetActive(true);

                break;
            case "Rhombus":
                parallelogram2AnswerObject.SetActive(true);

                break;
            case "Rectangle":
                parallelogram3AnswerObject.SetActive(true);

                break;
            case "Parallelogram":
                parallelogram4AnswerObject.SetActive(true);

                break;
            case "Kite":
                kiteAnswerObject.SetActive(true);

                break;
            default:
                Debug.Log("error in setup answer: " + in_shapeID);

                break;
        }
    }

    /// <summary>
    /// Hides every option object and resets its faces, then hides every answer object, so nothing
    /// from the previous question stays visible.
    /// </summary>
    private void OffAllShapeObjects() {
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

        kiteOptionObject.SetActive(false);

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

        kiteOptionScript.OffAndResetAllFaces();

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

        kiteAnswerObject.SetActive(false);
    }

    /// <summary>
    /// Clears all display shapes left active by CurrentShapeCodeAndName during the previous
    /// question.
    /// </summary>
    private void OffAllDisplayShapes() {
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

        kiteDisplayShapeObject.SetActive(false);
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so randomNumber is 0 to 5 and each of
    /// the six orderings of three positions is chosen equally. The default branch cannot be
    /// reached. answerPosX is the strip x that centres option 0: 600 when it is at position 0, 0 at
    /// position 1 and -600 at position 2.
    /// </summary>
    private void RandomizeOptionArrangement() {
        int randomNumber = Random.Range(0, 6);

        Debug.Log("randomize options arrangement with ID: " + randomNumber);

        switch (randomNumber) {
            case 0:
                randomArrangementArray = new int[3] {0, 1, 2};

                answerPosX = 600.0f;

                break;
            case 1:
                randomArrangementArray = new int[3] {0, 2, 1};

                answerPosX = 600.0f;

                break;
            case 2:
                randomArrangementArray = new int[3] {1, 0, 2};

                answerPosX = 0.0f;

                break;
            case 3:
                randomArrangementArray = new int[3] {1, 2, 0};

                answerPosX = 0.0f;

                break;
            case 4:
                randomArrangementArray = new int[3] {2, 1, 0};

                answerPosX = -600.0f;

                break;
            case 5:
                randomArrangementArray = new int[3] {2, 0, 1};

                answerPosX = -600.0f;

                break;
            default:
                Debug.Log("error randomize option arrangement");

                break;
        }
    }

    /// <summary>
    /// Sets a sprite's pixel width and height in one call; nothing in this class calls it.
    /// </summary>
    private void SetUpSpriteSize(UI2DSprite in_spriteClass, int in_width, int in_height) {
        in_spriteClass.width = in_width;

        in_spriteClass.height = in_height;
    }

    /// <summary>
    /// Runs before every question. It re-randomises the arrangement that SetUpOptions will read,
    /// blanks and hides the labels, and parks the question panels, instruction panel and jail at
    /// the start points the animations move them from. It also turns off all buttons, which stops
    /// swipes as well.
    /// </summary>
    private void ResetObjectsBeforeQuestion() {
        RandomizeOptionArrangement();

        realNameTColorClass.enabled = false;

        questionLabelTColorClass.enabled = false;

        realNameLabelClass.color = Color.white;

        questionLabelClass.color = Color.white;

        questionLabelClass.text = string.Empty;

        questionLabelClass.alpha = 0.0f;

        codeNameLabelClass.text = string.Empty;

        codeNameLabelClass.alpha = 0.0f;

        realNameLabelClass.text = string.Empty;

        realNameLabelClass.alpha = 0.0f;

        // These parked positions are where the intro animation starts; the panels then tween back
        // to the positions recorded in OnStart.
        topQuestionPanel.transform.localPosition = new Vector3(0.0f, 1000.0f, 0.0f);

        bottomQuestionPanel.transform.localPosition = new Vector3(0.0f, -1600.0f, 0.0f);

        instructionPanel.transform.localPosition = new Vector3(2000.0f, -300.0f, 0.0f);

        jailDoorObject.transform.localPosition = new Vector3(0.0f, 1500.0f, 0.0f);

        jailInnerObject.transform.localPosition = new Vector3(0.0f, 1500.0f, 0.0f);

        jailDropParticle.SetActive(false);

        userAnswerString = string.Empty;

        userChosenOptionObject = null;

        optionParent.transform.localPosition = Vector3.zero;

        optionParentPositionID = "middle";

        spotlightSpriteObject.GetComponent<UI2DSprite>().alpha = 0.0f;

        spotlightSpriteObject.GetComponent<TweenAlpha>().enabled = false;

        spotlightSpriteObject.GetComponent<TweenAlpha>().ResetToBeginning();

        blackCoverSpriteObject.SetActive(true);

        blackCoverSpriteObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        OnOffButtons(false, false, false);

        OffAllDisplayShapes();

        OffAllShapeObjects();
    }

    /// <summary>
    /// Returns the strip to the centre with all buttons on and clears the chosen answer, without
    /// rebuilding the question; nothing in this class calls it.
    /// </summary>
    private void ResetQuestionForTutorial() {
        userAnswerString = string.Empty;

        userChosenOptionObject = null;

        StartCoroutine(RunChangeOptionTransitionAnimation(0.0f, true, true, true));

        optionParentPositionID = "middle";
    }

    /// <summary>
    /// Requires optionObjectArray to hold three non-null objects, which SetUpOptions guarantees
    /// only when every shape ID is known.
    /// </summary>
    private void PutOptionsOnScreen() {
        for (int i = 0; i < optionObjectArray.Length; i++) {
            optionObjectArray[i].GetComponent<P51_CriminalScript_257>().PutOptionInScreen();

            optionObjectArray[i].SetActive(true);

            optionObjectArray[i].GetComponent<P51_CriminalScript_257>().OnOffShadowForm(true);
        }
    }

    /// <summary>
    /// Left and right are hidden by disabling their sprite and collider, so the objects stay
    /// active. Submit is switched with SetActive. isGameStarted follows the submit flag, tying
    /// swipe input to whether submitting is allowed.
    /// </summary>
    private void OnOffButtons(bool in_isOnSubmit, bool in_isOnLeft, bool in_isOnRight) {
        submitButtonObject.SetActive(in_isOnSubmit);

        leftButtonObject.GetComponent<UI2DSprite>().enabled = in_isOnLeft;

        leftButtonObject.GetComponent<BoxCollider2D>().enabled = in_isOnLeft;

        rightButtonObject.GetComponent<UI2DSprite>().enabled = in_isOnRight;

        rightButtonObject.GetComponent<BoxCollider2D>().enabled = in_isOnRight;

        isGameStarted = in_isOnSubmit;
    }

    /// <summary>
    /// Looping audio replaces the source's clip and restarts it. One-shot audio plays over whatever
    /// is already playing, and in that case the loop flag only affects the source's own clip.
    /// Nothing in this class calls it.
    /// </summary>
    private void PlayFeedbackAudio(AudioSource in_audioSource, AudioClip in_clip, bool in_isLoop) {
        if (in_isLoop) {
            in_audioSource.clip = in_clip;

            in_audioSource.loop = in_isLoop;

            in_audioSource.Play();
        } else {
            in_audioSource.loop = in_isLoop;

            in_audioSource.PlayOneShot(in_clip);
        }
    }

    /// <summary>
    /// Turns off all input, slides the strip to in_targetPosX over 0.3 s and fades the name labels
    /// and display shape out. After 0.3 s, once the slide has finished, it asks the detector which
    /// option is now centred, writes that option's localized names, fades everything back in and
    /// restores the requested buttons.
    /// </summary>
    private IEnumerator RunChangeOptionTransitionAnimation(float in_targetPosX, bool in_isOnLeft, bool in_isOnRight, bool in_isOnSubmit) {
        OnOffButtons(false, false, false);

        TweenPosition.Begin(optionParent, 0.3f, new Vector3(in_targetPosX, 0.0f, 0.0f)).method = UITweener.Method.EaseInOut;

        sfxAudioSource.PlayOneShot(switchingOptionAudio);

        TweenAlpha.Begin(shapeCodeNameLabelObject, 0.1f, 0.0f);

        TweenAlpha.Begin(shapeRealNameLabelObject, 0.1f, 0.0f);

        TweenAlpha.Begin(currentDisplayShapeObject, 0.1f, 0.0f);

        for (int i = 0; i < optionObjectArray.Length; i++) {
            optionObjectArray[i].GetComponent<P51_CriminalScript_257>().OnOffShadowForm(true);
        }

        // The 0.1 s wait matches the fade-out, and the following 0.2 s wait lets the 0.3 s slide
        // finish before the detector is read.
        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < optionObjectArray.Length; i++) {
            optionObjectArray[i].GetComponent<P51_CriminalScript_257>().OnUnhappyFace(optionParentPositionID);
        }

        yield return new WaitForSeconds(0.2f);

        // With nothing in the detector, the default (middle) option's names are shown.
        if (detectorScriptClass.collidedObject == null) {
            CurrentShapeCodeAndName(detectorScriptClass.ReturnDefaultObjectShapeID());
        } else {
            CurrentShapeCodeAndName(detectorScriptClass.ReturnCollidedObjectShapeID());
        }

        codeNameLabelClass.text = GameSetting.GetLocalizedString(currentCodeName);

        realNameLabelClass.text = GameSetting.GetLocalizedString(currentRealName);

        yield return new WaitForSeconds(0.1f);

        TweenAlpha.Begin(shapeCodeNameLabelObject, 0.1f, 1.0f);

        TweenAlpha.Begin(shapeRealNameLabelObject, 0.1f, 1.0f);

        TweenAlpha.Begin(currentDisplayShapeObject, 0.1f, 1.0f);

        OnOffButtons(in_isOnSubmit, in_isOnLeft, in_isOnRight);
    }

    /// <summary>
    /// The tutorial intro only places the options and shrinks the black cover. It shows no question
    /// panels or instructions, and no button is enabled here.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingTutorialQuestion() {
        Debug.Log("run animation of initializing tutorial question");

        PutOptionsOnScreen();

        yield return new WaitForSeconds(0.1f);

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0.0f, 0.0f, 0.0f));

        yield return new WaitForSeconds(0.5f);

        blackCoverSpriteObject.SetActive(false);
    }

    /// <summary>
    /// Only disables input; the tutorial submit path plays no jail or feedback animation.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial() {
        Debug.Log("run animation of submitting answer during tutorial");

        OnOffButtons(false, false, false);

        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Intro timeline of about 6.4 s: reveal the scene (0.6 s), bounce the instruction panel in and
    /// hold it for 2 s, slide it out, bounce the question panels back to their recorded positions,
    /// fade in the clue, turn on the spotlight, then run a centre transition. Buttons come on about
    /// 0.3 s into the last step, and the detector is switched on 1 s after it starts.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion() {
        Debug.Log("run animation of initializing question");

        PutOptionsOnScreen();

        yield return new WaitForSeconds(0.1f);

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0.0f, 0.0f, 0.0f));

        yield return new WaitForSeconds(0.5f);

        blackCoverSpriteObject.SetActive(false);

        sfxAudioSource.PlayOneShot(instructionInOutAudio);

        // The instruction panel enters from x 2000, where the reset parked it, and later leaves to
        // x -2000.
        UITweener tpIPanelIn = TweenPosition.Begin(instructionPanel, 0.3f, new Vector3(0.0f, -300.0f, 0.0f));

        tpIPanelIn.method = UITweener.Method.BounceIn;

        yield return new WaitForSeconds(2.0f);

        UITweener tpIPanelOut = TweenPosition.Begin(instructionPanel, 0.3f, new Vector3(-2000.0f, -300.0f, 0.0f));

        tpIPanelOut.method = UITweener.Method.EaseOut;

        yield return new WaitForSeconds(1.0f);

        UITweener tpTQPanel = TweenPosition.Begin(topQuestionPanel, 0.5f, initialTopQuestionPanelPosition);

        tpTQPanel.method = UITweener.Method.BounceIn;

        UITweener tpBQPanel = TweenPosition.Begin(bottomQuestionPanel, 0.5f, initialBottomQuestionPanelPosition);

        tpBQPanel.method = UITweener.Method.BounceIn;

        yield return new WaitForSeconds(1.0f);

        questionLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.question_2);

        UITweener taQLabel = TweenAlpha.Begin(questionLabelObject, 0.3f, 1.0f);

        taQLabel.method = UITweener.Method.BounceIn;

        yield return new WaitForSeconds(0.5f);

        spotlightSpriteObject.GetComponent<TweenAlpha>().enabled = true;

        spotlightSpriteObject.GetComponent<TweenAlpha>().PlayForward();

        sfxAudioSource.PlayOneShot(lightOnAudio);

        yield return new WaitForSeconds(0.3f);

        // The strip is already at 0. This transition is used to write the centred option's names
        // and to enable the buttons and swipes.
        StartCoroutine(RunChangeOptionTransitionAnimation(0.0f, true, true, true));

        yield return new WaitForSeconds(1.0f);

        // Adaptive mode is told the question is answerable only after the detector is on.
        detectorScriptClass.OnOffDetector(true);

        if (GameSetting.IsAdaptiveLearningMode()) {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
    }

    /// <summary>
    /// Locks input, drops the jail onto the chosen option, then plays the correct or wrong
    /// feedback. In normal mode it waits a fixed 1.5 s, and in adaptive mode it waits for the
    /// feedback controller. It then records the answer, covers the screen and updates the progress
    /// bar. Only normal mode scores and advances here; in adaptive mode, moving on goes through the
    /// callbacks set in SetUpGame.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer() {
        Debug.Log("run animation of submitting answer");

        JsonAnswer userAnswer = new JsonAnswer();

        OnOffButtons(false, false, false);

        detectorScriptClass.OnOffDetector(false);

        // The jail pieces drop to their recorded scene heights at the chosen option's x, which
        // OnAnswerSubmitted already gave them.
        TweenPosition.Begin(jailInnerObject, 0.2f, new Vector3(userChosenOptionObject.transform.localPosition.x, initialJailInnerPosition.y, 0.0f));

        sfxAudioSource.PlayOneShot(jailAudio);

        yield return new WaitForSeconds(0.1f);

        jailDropParticle.SetActive(true);

        jailDropParticle.GetComponent<ParticleSystem>().Play();

        yield return new WaitForSeconds(0.3f);

        TweenPosition.Begin(jailDoorObject, 0.2f, new Vector3(userChosenOptionObject.transform.localPosition.x, initialJailDoorPosition.y, 0.0f));

        // A correct pick plays shocked and then crying on the captured culprit, adds to the
        // correct count and marks the record "1".
        if (isCorrect) {
            userChosenOptionObject.GetComponent<P51_CriminalScript_257>().OnShockedAndCryFace();

            sfxAudioSource.PlayOneShot(shockedAudio);

            yield return new WaitForSeconds(1.3f);

            sfxAudioSource.PlayOneShot(cryingAudio);

            yield return new WaitForSeconds(1.0f);

            GetSoundManager().PlaySoundEffect(winningSoundClip);

            IncreaseUserCorrectCount();

            userAnswer.correct = "1";

            ShowCorrect();

            yield return new WaitForSeconds(1.5f);
        } else {
            userChosenOptionObject.GetComponent<P51_CriminalScript_257>().OnShockedFace();

            sfxAudioSource.PlayOneShot(shockedAudio);

            yield return new WaitForSeconds(1.0f);

            GetSoundManager().PlaySoundEffect(losingSoundClip);

            userAnswer.correct = "0";

            ShowWrong();

            yield return new WaitForSeconds(1.5f);

            answerDisplayScript.PlayCorrectPanelIn();

            yield return new WaitForSeconds(1.0f);

            sfxAudioSource.PlayOneShot(smirkAudio);

            yield return new WaitForSeconds(2.0f);

            answerDisplayScript.PlayCorrectPanelOut();
        }

        yield return new WaitForSeconds(0.1f);

        if (GameSetting.IsNormalGameMode()) {
            yield return new WaitForSeconds(1.5f);
        } else if (GameSetting.IsAdaptiveLearningMode()) {
            // do-while waits at least one frame, then keeps waiting while the feedback controller
            // reports that its animation is still playing.
            do {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        userAnswer.question_id = currentQuestionClass.id;

        // Stores the readable shape name, not the raw ID; an unrecognised ID is stored as an empty
        // string.
        userAnswer.answer = ConvertShapeIDToActualShapeName(userAnswerString);

        AddUserAnswerIntoList(userAnswer);

        Debug.Log("Check user Answer: " + userAnswer.answer);

        // Covers the screen again before the next question so the reset of objects happens out of
        // view.
        blackCoverSpriteObject.SetActive(true);

        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);

        yield return new WaitForSeconds(0.3f);

        ownQuestionIndex++;

        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        if (GameSetting.IsNormalGameMode()) {
            yield return new WaitForSeconds(0.5f);

            yield return StartCoroutine(UpdateUserScore());

            yield return new WaitForSeconds(0.2f);

            // In accuracy mode, one wrong answer resets the correct count and ends
            // the game. Otherwise play continues to the next question.
            if (isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
                // ResetUserCorrectCount runs before EndGame, so the game ends with the correct
                // count already reset.
                ResetUserCorrectCount();

                EndGame();
            } else {
                NextQuestion();
            }
        }
    }

    /// <summary>
    /// Yields once and ends; nothing in this class starts it.
    /// </summary>
    private IEnumerator RunAnimationOfShowingNextQuestion() {
        yield return null;
    }

    /// <summary>
    /// Only logs; no tutorial step logic runs here.
    /// </summary>
    public void GoToNextTutorialStep() {
        Debug.Log("go to next tutorial step");
    }

    /// <summary>
    /// Fades the culprit details out, swaps in the given localized names and display shape, then
    /// fades them in. currentDisplayShapeObject is reassigned between the two fades, so the fade-in
    /// acts on the new shape. The new shape's active state and starting alpha are not set here.
    /// Nothing in this class starts this coroutine.
    /// </summary>
    private IEnumerator StartChangeCulpritDetailAnimation(string in_codeName, string in_realName, GameObject in_displayShape) {
        TweenAlpha.Begin(shapeCodeNameLabelObject, 0.1f, 0.0f);

        TweenAlpha.Begin(shapeRealNameLabelObject, 0.1f, 0.0f);

        TweenAlpha.Begin(currentDisplayShapeObject, 0.1f, 0.0f);

        yield return new WaitForSeconds(0.1f);

        shapeCodeNameLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(in_codeName);

        shapeRealNameLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(in_realName);

        currentDisplayShapeObject = in_displayShape;

        yield return new WaitForSeconds(0.1f);

        TweenAlpha.Begin(shapeCodeNameLabelObject, 0.1f, 1.0f);

        TweenAlpha.Begin(shapeRealNameLabelObject, 0.1f, 1.0f);

        TweenAlpha.Begin(currentDisplayShapeObject, 0.1f, 1.0f);
    }

    /// <summary>
    /// Converts a shape ID to the name stored in the answer record. Variants share a name; for
    /// example, all trapezoid IDs give "Trapezoid". These names are separate from the display names
    /// in CurrentShapeCodeAndName; "Right angle" gives "Right angle Triangle" here but "Right Angle
    /// Triangle" there. An unknown ID returns an empty string.
    /// </summary>
    private string ConvertShapeIDToActualShapeName(string _shapeid) {
        string _actualShapeName = string.Empty;

        switch (_shapeid) {
            case "Equilateral":
                _actualShapeName = "Equilateral Triangle";

                break;
            case "Isosceles":
                _actualShapeName = "Isosceles Triangle";

                break;
            case "Scalene":
                _actualShapeName = "Scalene Triangle";

                break;
            case "Acute":
                _actualShapeName = "Acute Triangle";

                break;
            case "Right angle":
                _actualShapeName = "Right angle Triangle";

                break;
            case "Obtuse":
                _actualShapeName = "Obtuse Triangle";

                break;
            case "Trapezoid 1":
            case "Trapezoid1":
            case "Trapezoid":
                _actualShapeName = "Trapezoid";

                break;
            case "Trapezoid 2":
            case "Trapezoid2":
                _actualShapeName = "Trapezoid";

                break;
            case "Trapezoid 3":
            case "Trapezoid3":
                _actualShapeName = "Trapezoid";

                break;
            case "Trapezium 1":
            case "Trapezium1":
                _actualShapeName = "Trapezium";

                break;
            case "Trapezium 2":
            case "Trapezium2":
                _actualShapeName = "Trapezium";

                break;
            case "Trapezium 3":
            case "Trapezium3":
                _actualShapeName = "Trapezium";

                break;
            case "Square":
                _actualShapeName = "Square";

                break;
            case "Rhombus":
                _actualShapeName = "Rhombus";

                break;
            case "Rectangle":
                _actualShapeName = "Rectangle";

                break;
            case "Parallelogram":
                _actualShapeName = "Parallelogram";

                break;
            case "Kite":
                _actualShapeName = "Kite";

                break;
        }

        return _actualShapeName;
    }
}
