/*
 * Runs one shape-sorting round at a time. A question comes from the parsed JSON (a flat list in
 * normal mode, or lists grouped by difficulty in adaptive mode) or from the built-in dummy list
 * during the tutorial, and SetUpQuestionDetail turns it into a target shape plus one random
 * distractor shape. Sushi of both shapes are dealt onto the selection area, and each sushi the
 * player drops adds to a per-shape counter through GenerateSushiInBowl. FixedUpdate slides the
 * belt and bowl; when the bowl passes x 1300 it calls OnAnswerSubmitted, which grades the four
 * counters and hands off to the tutorial or game feedback coroutine. The game coroutine records
 * the answer and then calls NextQuestion or EndGame. OnStart must run before any question starts
 * because it caches the component arrays that every later step indexes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// The base class decides when each overridden hook runs. The public object fields below are
/// dereferenced from OnStart onward, so each must be assigned before then.
/// </summary>
public class P01_Sushimetry_K_503_ScriptManager_Proto : GameManager_ZapZapMath
{
    /// <summary>
    /// JsonIgnore keeps these fields out of anything Json.NET writes for this manager. questionData
    /// holds the parsed response that GetQuestions and GetCurrentQuestion read from.
    /// </summary>
    [JsonIgnore]
    private JsonResponse_P503 questionData;
    [JsonIgnore]
    private ResponseQuestion_P503 currentQuestionClass = new ResponseQuestion_P503();
    [JsonIgnore]
    private List<ResponseQuestion_P503> dummyQuestionList;
    /// <summary>
    /// Indices 0, 1 and 2 are used: step 0 is the drag prompt, step 1 is the submit prompt, and
    /// step 2 appears after a correct tutorial answer. The list therefore needs at least three
    /// entries.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    private int tutorialIndex;
    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;
    /// <summary>
    /// These strings are used as keys for GameSetting.GetLocalizedString rather than shown
    /// directly.
    /// </summary>
    private string tutorialText1 = "Drag the right sushi into the bowl based on the question above.";
    private string tutorialText2 = "Tap 'Submit' to submit your answer.";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    /// <summary>
    /// These are switched on once the tutorial question has been dealt, and switched off by
    /// OffAllInteractiveTutorialObjects.
    /// </summary>
    public List<GameObject> tutorialHighlightList = new List<GameObject>();
    /// <summary>
    /// Set to false in OnStart and to true when a tutorial question starts. While true, Submit
    /// grades at once without moving the bowl, the reset button is not reactivated, and serving two
    /// sushi advances the tutorial step.
    /// </summary>
    public bool isInteractiveTutorial;
    public bool isCorrect;
    /// <summary>
    /// Holds the value returned by CheckCorrectWrongStatus. Only 2 sets isCorrect.
    /// </summary>
    public int resultID;
    public int currentQuestionId;
    /// <summary>
    /// Set to true the first time two sushi are in the bowl during the tutorial, so the step change
    /// in GenerateSushiInBowl happens once per tutorial question.
    /// </summary>
    public bool isTutorialAnswered;
    /// <summary>
    /// Remembers that a panel was seen open, so the resume call in Update fires once, on the frame
    /// the panel shrinks.
    /// </summary>
    private bool isPausePanelOn;
    /// <summary>
    /// StartResumeSushiColliderAnimation reads this after a one-second delay. If the game is paused
    /// again within that second, the colliders stay off.
    /// </summary>
    private bool isOffCollider;
    /// <summary>
    /// Built at submit time, for example "circle: 5, rectangle: 0, square: 0, triangle: 0", and
    /// stored as the answer text.
    /// </summary>
    public string userAnswerString;
    public GameObject pauseMenuPanel;
    public GameObject tutorialAnimationPanel;
    public GameObject resetButtonObject;
    public GameObject submitButtonObject;
    public GameObject questionLabelObject;
    /// <summary>
    /// A full-screen cover. It is scaled to one between questions and tweened to zero to reveal a
    /// new question.
    /// </summary>
    public GameObject blackCoverSpriteObject;

    /// <summary>
    /// There is one chef object per difficulty from 1 to 5. PlayChefAnimation picks the animator
    /// that matches ReturnCurrentDifficulty.
    /// </summary>
    public GameObject chefDiff1Object;
    public GameObject chefDiff2Object;
    public GameObject chefDiff3Object;
    public GameObject chefDiff4Object;
    public GameObject chefDiff5Object;
    private Animator chefDiff1Animator;
    private Animator chefDiff2Animator;
    private Animator chefDiff3Animator;
    private Animator chefDiff4Animator;
    private Animator chefDiff5Animator;
    /// <summary>
    /// FixedUpdate moves things only while isMovingSushiBelt and isQuestioning are both true.
    /// isMovingFast covers the entry slide until the bowl reaches local x 0. isMovingToFeedback
    /// covers the exit slide after Submit.
    /// </summary>
    public bool isMovingSushiBelt;
    public bool isMovingFast;
    public bool isMovingToFeedback;
    public bool isQuestioning;
    /// <summary>
    /// SetUpQuestionDetail normalizes questionSushiID to Circles, Triangles, Squares or Rectangles.
    /// otherSushiID is the distractor shape dealt next to it.
    /// </summary>
    public string questionSushiID;
    public string otherSushiID;
    public GameObject sushiObjectsParent;
    public GameObject servedSushiObjectsParent;
    public GameObject sushiBowlParentObject;
    public GameObject activatedServedSushiParent;
    public GameObject sushiObjectGeneratedPoint;
    public GameObject servedSushiGeneratedPoint;
    public GameObject sushiBowlGeneratedPoint;
    /// <summary>
    /// Its local position is copied into leftBoundryPoint in OnStart. That point is where belt
    /// piece 0 starts and where pieces wrap back behind the queue.
    /// </summary>
    public GameObject sushiBeltLeftPoint;
    private Vector3 leftBoundryPoint;
    /// <summary>
    /// The belt pieces. They start 190 units apart, running leftwards from the boundary.
    /// </summary>
    public GameObject[] sushiBeltObjectArray = new GameObject[15];

    public GameObject sushiBowlCapObject;

    /// <summary>
    /// Each shape has four sprite variants, and the variant for each slot is picked by index 0 to
    /// 3.
    /// </summary>
    public Sprite[] sushiSquareSpriteArray = new Sprite[4];
    public Sprite[] sushiRectangleSpriteArray = new Sprite[4];
    public Sprite[] sushiCircleSpriteArray = new Sprite[4];
    public Sprite[] sushiTriangleSpriteArray = new Sprite[4];
    /// <summary>
    /// Holds one random variant index for each of the five slots. The same index is used for all
    /// four shapes in that slot.
    /// </summary>
    public int[] sushiSpriteIndexArray = new int[5];
    /// <summary>
    /// There are five selection sushi per shape. Their script components are cached into the
    /// matching private arrays in OnStart.
    /// </summary>
    public GameObject[] sushiTriangleObjectArray = new GameObject[5];
    public GameObject[] sushiCircleObjectArray = new GameObject[5];
    public GameObject[] sushiSquareObjectArray = new GameObject[5];
    public GameObject[] sushiRectangleObjectArray = new GameObject[5];
    private P01_Sushimetry_K_SushiScript_Proto[] sushiTriangleScriptArray = new P01_Sushimetry_K_SushiScript_Proto[5];
    private P01_Sushimetry_K_SushiScript_Proto[] sushiCircleScriptArray = new P01_Sushimetry_K_SushiScript_Proto[5];
    private P01_Sushimetry_K_SushiScript_Proto[] sushiSquareScriptArray = new P01_Sushimetry_K_SushiScript_Proto[5];
    private P01_Sushimetry_K_SushiScript_Proto[] sushiRectangleScriptArray = new P01_Sushimetry_K_SushiScript_Proto[5];

    /// <summary>
    /// These are the bowl copies. The current count for a shape is the index of the next copy used,
    /// so each array's length is how many of that shape can be served.
    /// </summary>
    public GameObject[] servedSushiTriangleArray = new GameObject[5];
    public GameObject[] servedSushiCircleArray = new GameObject[5];
    public GameObject[] servedSushiSquareArray = new GameObject[5];
    public GameObject[] servedSushiRectangleArray = new GameObject[5];

    /// <summary>
    /// The icons on the correct-answer panel. ResetObjectsBeforeQuestion scales all of them to
    /// zero. PutSushiOnGameScreen fills indices 0 to 4, and SetAnswerSushiDifficulty5 fills index 5
    /// and above.
    /// </summary>
    public GameObject[] displayedAnswerObjectArray = new GameObject[5];
    /// <summary>
    /// OnStart rebuilds this array to match displayedAnswerObjectArray's length, so the two stay
    /// index-aligned.
    /// </summary>
    private UI2DSprite[] displayedAnswerSpriteClassArray = new UI2DSprite[5];

    public CorrectAnswerDisplay answerDisplayScript;
    public UILabel answerDisplayLabelClass;

    public GameObject correctAnswerPanelObject;

    /// <summary>
    /// These are per-shape counts of sushi in the bowl. They are set to zero when a new question
    /// starts and when the question is reset.
    /// </summary>
    private int totalUserTriangleSushi;
    private int totalUserSquareSushi;
    private int totalUserRectangleSushi;
    private int totalUserCircleSushi;

    public AudioClip generateNewSushiAudio;
    public AudioClip bowlClosedAudio;

    public AudioClip vomitAudio;
    public AudioClip happyAudio;

    /// <summary>
    /// One clip is picked at random each time a sushi lands in the bowl.
    /// </summary>
    public AudioClip[] serveSushiAudioArray = new AudioClip[4];

    public AudioSource sfxAudioSource;

    public QuestionAudioListScript questionAudioListScript;

    private AudioClip questionAudioClip;

    public AudioClip collectAllAudioClip;

    /// <summary>
    /// Gates the question-audio button. It becomes true once a question is ready and false when a
    /// game answer is submitted.
    /// </summary>
    bool isAbleQuestionAudio;

    /// <summary>
    /// Set while a voice-over coroutine runs, so the buttons cannot start overlapping playback.
    /// </summary>
    bool isPlayingQuestionAudio;

    /// <summary>
    /// Set to true in OnStart and cleared when RunIntroAudio starts, so the intro plays at most
    /// once per session.
    /// </summary>
    bool isIntro;

    public AudioClip introAudio;

    /// <summary>
    /// Counts submitted game answers. Zero means the first question, which plays the intro instead
    /// of the question audio.
    /// </summary>
    int ownQuestionIndex = 0;
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler shapeVoiceOverHandler;
    /// <summary>
    /// SetUpQuestionDetail sets this for each question from shapeVoiceOverHandler. RunQuestionAudio
    /// plays it after the "CollectAll" line.
    /// </summary>
    VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    /// <summary>
    /// hand is a hint shown after the player has been idle for a while. glow is shown between
    /// Sushi_OnPress and Sushi_OnRelease.
    /// </summary>
    public GameObject hand;
    public GameObject glow;
    /// <summary>
    /// handtimer grows only on frames when the mouse button is not held. While handbool is true,
    /// Update checks the timer against the idle threshold.
    /// </summary>
    public float handtimer;
    public bool handbool;
    /// <summary>
    /// In adaptive mode this also registers a question count for each difficulty. For example,
    /// groups with difficulty "1" holding 10 questions and "2" holding 8 produce {1: 10, 2: 8}. A
    /// non-numeric difficulty makes int.Parse throw, and two groups with the same difficulty make
    /// Dictionary.Add throw.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P503>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                // The online setup receives the whole response data together with the session's
                // total game time.
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            // The key is the parsed difficulty and the value is how many questions that group
            // holds.
            Dictionary<int, int> totalQuestionPerDifficultyDict = new Dictionary<int, int>();
            for (int i = 0, count = questionData.data.all_questions.Count; i < count; i++)
            {
                totalQuestionPerDifficultyDict.Add(int.Parse(questionData.data.all_questions[i].difficulty),
                    questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionPerDifficultyDict);
        }
    }

    /// <summary>
    /// Gets the questions.
    /// </summary>
    /// <returns>The questions.</returns>
    /// <param name="difficulty">Difficulty.</param>
    private List<ResponseQuestion_P503> GetQuestions(string difficulty)
    {
        // Returns the first group whose difficulty string matches exactly; the comparison is
        // ordinal, so "1" does not match " 1". Null is returned when nothing matches.
        for(int i = 0, count = questionData.data.all_questions.Count; i < count; i++)
        {
            if(questionData.data.all_questions[i].difficulty == difficulty)
                return questionData.data.all_questions[i].questions;            
        }

        return null;
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Order matters here. Every component array must be cached before any question can deal sushi.
    /// Setting isSubmitting to true keeps the idle pulse in Update off, and delay = 1 makes the
    /// pulse fire once a second once it is on.
    /// </summary>
    protected override void OnStart()
    {
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        glow.SetActive(false);
        delay = 1;
        // question audio
        isIntro = true;
        isAbleQuestionAudio = false;
        ownQuestionIndex = 0;

        Debug.Log("Normal Mode: " + GameSetting.IsNormalGameMode() + ", Adaptive Mode: " + GameSetting.IsAdaptiveLearningMode());

        isInteractiveTutorial = false;
        isCorrect = false;

        ResetCurrentQuestionIndex();
        // Read once here from the base class's index, right after it is reset.
        currentQuestionId = GetCurrentQuestionIndex();

        isMovingSushiBelt = isQuestioning = false;
        isSubmitting = true;
        // This must be set before SetSushiBeltObjectPosition, which lays out the belt from this
        // point.
        leftBoundryPoint = sushiBeltLeftPoint.transform.localPosition;
        SetSushiBeltObjectPosition();

        sushiBowlParentObject.SetActive(false);
        // FindGameObjectsWithTag only returns active objects, so this hides every sushi that the
        // scene starts with active.
        ResetAllSushiPosition();

        displayedAnswerSpriteClassArray = new UI2DSprite[displayedAnswerObjectArray.Length];
        for (int i = 0; i < displayedAnswerObjectArray.Length; i++)
        {
            displayedAnswerSpriteClassArray[i] = displayedAnswerObjectArray[i].GetComponent<UI2DSprite>();
        }

        // The loop length comes from the circle array but indexes all eight arrays, so every
        // shape's object and script arrays must be at least that long.
        for (int i = 0; i < sushiCircleObjectArray.Length; i++)
        {
            sushiCircleScriptArray[i] = sushiCircleObjectArray[i].GetComponent<P01_Sushimetry_K_SushiScript_Proto>();
            sushiRectangleScriptArray[i] = sushiRectangleObjectArray[i].GetComponent<P01_Sushimetry_K_SushiScript_Proto>();
            sushiSquareScriptArray[i] = sushiSquareObjectArray[i].GetComponent<P01_Sushimetry_K_SushiScript_Proto>();
            sushiTriangleScriptArray[i] = sushiTriangleObjectArray[i].GetComponent<P01_Sushimetry_K_SushiScript_Proto>();
        }

        chefDiff1Animator = chefDiff1Object.GetComponent<Animator>();
        chefDiff2Animator = chefDiff2Object.GetComponent<Animator>();
        chefDiff3Animator = chefDiff3Object.GetComponent<Animator>();
        chefDiff4Animator = chefDiff4Object.GetComponent<Animator>();
        chefDiff5Animator = chefDiff5Object.GetComponent<Animator>();

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // Built here so that a tutorial started at any point has questions to index.
        GenerateDummyQuestions();
        OffAllInteractiveTutorialObjects();
        OnOffButtons(false);

        Debug.Log("on start() now");

        hand.SetActive(false);
    }

    /// <summary>
    /// In adaptive mode the manager starts both new and replayed questions through
    /// InitializeQuestion.
    /// </summary>
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized() { }
    /// <summary>
    /// The hint animation is shown only in normal mode and only when showHintButton is set.
    /// </summary>
    protected override void OnGameReady() { 
        base.OnGameReady();
        if (GameSetting.IsNormalGameMode() && showHintButton)
        {
            UiManager_ZapZapMath.Instance.ShowHintAnimation();
        }
    }

    protected override void OnGameStarted() { InitializeQuestion(); }
    protected override void OnGameEnded() { }

    /// <summary>
    /// Clears the board first, then branches on game status. The tutorial uses a dummy question and
    /// the game uses a real one. Any other status gets the reset with no question.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus());

        ResetObjectsBeforeQuestion();

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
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

    /// <summary>
    /// StartGame runs before InitializeQuestion, whose branch depends on GetCurrentGameStatus.
    /// </summary>
    protected override void ProceedToPlayingGame()
    {
        Debug.Log ("proceed to play in game () now");

        StartGame();
        InitializeQuestion();
    }

    /// <summary>
    /// Reached from FixedUpdate once the bowl passes x 1300, or straight from Submit during the
    /// tutorial. The asked shape's count is always passed first and the other three follow in any
    /// order. For example, with Circles asked at difficulty 3: five circles and nothing else give
    /// 2, four circles give 0, and any triangle gives 1. An unknown questionSushiID leaves resultID
    /// at 0.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        OnOffButtons(false);
        isCorrect = false;
        userAnswerString = "circle: " + totalUserCircleSushi + ", rectangle: " + totalUserRectangleSushi + ", square: " + totalUserSquareSushi + ", triangle: " + totalUserTriangleSushi;
        Debug.Log("check user answer: " + userAnswerString);

        resultID = 0;
        switch (questionSushiID)
        {
            case "Circle":
            case "Circles":
            case "circle":
            case "circles":
                resultID = CheckCorrectWrongStatus(totalUserCircleSushi, totalUserRectangleSushi, totalUserSquareSushi, totalUserTriangleSushi, ReturnCurrentDifficulty().ToString());
                break;
            case "Triangle":
            case "Triangles":
            case "triangle":
            case "triangles":
                resultID = CheckCorrectWrongStatus(totalUserTriangleSushi, totalUserRectangleSushi, totalUserSquareSushi, totalUserCircleSushi, ReturnCurrentDifficulty().ToString());
                break;
            case "Square":
            case "Squares":
            case "square":
            case "squares":
                resultID = CheckCorrectWrongStatus(totalUserSquareSushi, totalUserRectangleSushi, totalUserCircleSushi, totalUserTriangleSushi, ReturnCurrentDifficulty().ToString());
                break;
            case "Rectangle":
            case "Rectangles":
            case "rectangle":
            case "rectangles":
                resultID = CheckCorrectWrongStatus(totalUserRectangleSushi, totalUserCircleSushi, totalUserSquareSushi, totalUserTriangleSushi, ReturnCurrentDifficulty().ToString());
                break;
            default:
                Debug.Log("error in check is correct according question sushi id: " + questionSushiID);
                break;
        }
        if (resultID == 2)
        {
            isCorrect = true;
        }
        else
        {
            isCorrect = false;
        }
        // Game questions go to the scored coroutine and tutorial questions to the retry flow. Any
        // other status stops here after grading.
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
    /// There is no transition animation; the next question is set up at once.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");

        InitializeQuestion();
    }
    /// <summary>
    /// Five fixed questions with difficulties 1 to 5, chosen by the current question index. The
    /// same five instances are reused each time, so calling this again refills a new list with the
    /// same objects.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P503>();

        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question = "Circles";

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question = "Triangles";

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question = "Rectangles";

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "Squares";

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.question = "Circles";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    ResponseQuestion_P503 dummyQuestion1 = new ResponseQuestion_P503();
    ResponseQuestion_P503 dummyQuestion2 = new ResponseQuestion_P503();
    ResponseQuestion_P503 dummyQuestion3 = new ResponseQuestion_P503();
    ResponseQuestion_P503 dummyQuestion4 = new ResponseQuestion_P503();
    ResponseQuestion_P503 dummyQuestion5 = new ResponseQuestion_P503();

    /// <summary>
    /// The tutorial or useDummyData reads the dummy list by the base index, and normal mode reads
    /// questions at that index. Adaptive mode reads the manager's index inside the list for the
    /// manager's difficulty. The final return covers a mode that is neither normal nor adaptive. An
    /// index past the list end throws ArgumentOutOfRangeException.
    /// </summary>
    protected ResponseQuestion_P503 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
        else
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P503> listOfQuestionForSpecificDifficulty = GetQuestions(difficulty.ToString());
                    int indexInList = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                    return listOfQuestionForSpecificDifficulty[indexInList];
                }

            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// Pause is detected by polling panel scale rather than by events. While a panel is wider than
    /// 0.2, OnClickPauseMenuButton runs every frame, which only turns colliders off again. The
    /// resume call fires once, after the scale drops below 0.2. Both panels share isPausePanelOn.
    /// </summary>
    private void Update()
    {
        if (pauseMenuPanel.transform.localScale.x > 0.2f)
        {
            isPausePanelOn = true;
            OnClickPauseMenuButton();
        }
        else if (pauseMenuPanel.transform.localScale.x < 0.2f && isPausePanelOn == true)
        {
            isPausePanelOn = false;
            OnClickResumeGameButton();
        }

        if (tutorialAnimationPanel.transform.localScale.x > 0.2f)
        {
            isPausePanelOn = true;
            OnClickPauseMenuButton();
        }
        else if (tutorialAnimationPanel.transform.localScale.x < 0.2f && isPausePanelOn == true)
        {
            isPausePanelOn = false;
            OnClickResumeGameButton();
        }
        // Once per delay seconds, a random child of sushiObjectsParent restarts its "Sushi_Pulse"
        // state from time 0 if it is active. Random.Range with ints excludes the upper bound, so
        // every child index can be picked.
        if (!isSubmitting){
            duration += Time.deltaTime;
            if (duration > delay)
            {
                duration = 0;
                int prob = Random.Range(0, sushiObjectsParent.transform.childCount);
                if (sushiObjectsParent.transform.GetChild(prob).gameObject.activeSelf)
                {
                    sushiObjectsParent.transform.GetChild(prob).GetComponent<Animator>().Play("Sushi_Pulse", 0, 0);
                }
            }
        }

        // The hint appears after 5 idle seconds at difficulty "1" and after 10 at any other
        // difficulty. For example, at difficulty "2" with 6 seconds idle neither branch fires.
        // Clearing handbool makes the hint fire once; RunAnimationOfInitializingQuestion re-arms
        // it for each question.
        if (handbool == true)
        {
            if (!Input.GetMouseButton(0))
            {
                handtimer += Time.deltaTime;
            }

            if (handtimer >= 5 && GetPlayerCurrentDifficulty() == "1")
            {
                handbool = false;
                handtimer = 0;
                hand.SetActive(true);
            }
            else if (handtimer >= 10)
            {
                handbool = false;
                handtimer = 0;
                hand.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Movement runs at a fixed number of units per physics step, so its speed does not depend on
    /// frame rate. At 30 per step, a bowl starting at local x -600 reaches 0 in 20 steps.
    /// </summary>
    private void FixedUpdate()
    {
        float targetPointX = 1300f;

        // question moving
        if (isMovingSushiBelt == true && isQuestioning == true)
        {
            if (isMovingFast == true)
            {
                RunSushiBeltTransition(30f);
                RunSushiBowlTransition(30f);

                //  STOP
                if (sushiBowlParentObject.transform.localPosition.x >= 0f)
                {
                    if (!isInteractiveTutorial)
                    {
                        resetButtonObject.SetActive(true);
                        resetButtonObject.GetComponent<UI2DSprite>().color = Color.white;
                    }

                    OnOffButtons(true);
                    isMovingFast = false;
                }
            }

            // feedback moving
            if (sushiBowlParentObject.transform.localPosition.x >= targetPointX)
            {
                isQuestioning = isMovingFast = isMovingSushiBelt = isMovingToFeedback = false;
                OnAnswerSubmitted();
            }
        }

        // The faster exit slide begins after Submit and ends with grading once the bowl reaches x
        // 1300.
        if (isMovingToFeedback == true)
        {
            RunSushiBeltTransition(50f);
            RunSushiBowlTransition(50f);

            if (sushiBowlParentObject.transform.localPosition.x >= targetPointX)
            {
                isMovingToFeedback = false;
                OnAnswerSubmitted();
            }
        }
    }

    /// <summary>
    /// Acts only while step 0 is showing. It moves the tutorial to the submit step and shows the
    /// buttons.
    /// </summary>
    public void OnClickTapAnywhereContainer()
    {
        if (tutorialStepObjectList[0].activeSelf == true)
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            tapAnywhereContainer.SetActive(false);
            OnOffButtons(true);
        }
    }

    public void OnClickContinueGameButton()
    {
        OffAllInteractiveTutorialObjects();
        ProceedToPlayingGame();
    }

    /// <summary>
    /// Buttons and selection colliders go off first so no more sushi can be dragged. In the game,
    /// the bowl cap grows from 0.1 to full scale over 0.1 s and drops from y 300 to 160 over 0.3 s.
    /// The exit slide then starts, and grading waits until FixedUpdate sees the bowl reach x 1300.
    /// </summary>
    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnOffButtons(false);
        OnOffSushiCollider(false);

        if (!isInteractiveTutorial)
        {
            sushiBowlCapObject.SetActive(true);

            TweenScale.Begin(sushiBowlCapObject, .1f, new Vector3(1f, 1f, 1f));
            TweenPosition.Begin(sushiBowlCapObject, .3f, new Vector3(0f, 160f, 0f));

            isQuestioning = isMovingFast = isMovingSushiBelt = false;
            isMovingToFeedback = true;
        }
        else
        {
            OnAnswerSubmitted();
        }
    }

    /// <summary>
    /// Empties the bowl and re-deals the same shapes. The dealing coroutine shows the buttons again
    /// once it finishes.
    /// </summary>
    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        OnOffButtons(false);
        ResetQuestion();
    }

    /// <summary>
    /// Only the colliders of tagged, active objects carrying the matching script are turned off,
    /// and only while a question is active.
    /// </summary>
    public void OnClickPauseMenuButton()
    {
        isOffCollider = true;
        if (isQuestioning == true)
        {
            Debug.Log("off all sushi collider");
            GameObject[] sushiGameObjects = GameObject.FindGameObjectsWithTag("One");
            if (sushiGameObjects.Length != 0) foreach (GameObject go in sushiGameObjects)
                {
                    P01_Sushimetry_K_SushiScript_Proto scriptOne = go.GetComponent<P01_Sushimetry_K_SushiScript_Proto>();
                    if (scriptOne != null)
                    {
                        go.GetComponent<P01_Sushimetry_K_SushiScript_Proto>().OnOffCollider(false);
                    }
                }

            GameObject[] servedSushiGameObjects = GameObject.FindGameObjectsWithTag("Two");
            if (servedSushiGameObjects.Length != 0) foreach (GameObject go in servedSushiGameObjects)
                {
                    P01_Sushimetry_K_ServedSushiScript scriptTwo = go.GetComponent<P01_Sushimetry_K_ServedSushiScript>();
                    if (scriptTwo != null)
                    {
                        go.GetComponent<P01_Sushimetry_K_ServedSushiScript>().OnOffCollider(false);
                    }
                }
        }
    }

    /// <summary>
    /// Colliders come back after a one-second delay, and only if the game is not paused again by
    /// then.
    /// </summary>
    public void OnClickResumeGameButton()
    {
        isOffCollider = false;

        if (isQuestioning == true)
        {
            Debug.Log("on all sushi collider");
            StartCoroutine(StartResumeSushiColliderAnimation());
        }
    }

    /// <summary>
    /// Works only before the first game answer and only until the intro has started once.
    /// </summary>
    public void OnClickIntroAudio()
    {
        if (!isPlayingQuestionAudio && ownQuestionIndex == 0 && isIntro)
            StartCoroutine(RunIntroAudio());
    }

    /// <summary>
    /// Waits 0.5 s, plays the intro line, waits the clip length plus 0.3 s, then chains straight
    /// into the question audio.
    /// </summary>
    IEnumerator RunIntroAudio()
    {
        isPlayingQuestionAudio = true;
        isIntro = false;
        yield return new WaitForSeconds(0.5f);

        var _clipLength = gameVoiceOverHandler.PlayVoiceOverByContext("OurGuestsAreHungry");
        yield return new WaitForSeconds(_clipLength + 0.3f);

        isPlayingQuestionAudio = false;
        StartCoroutine(RunQuestionAudio());
    }

    public void OnClickQuestionAudio()
    {
        if (!isPlayingQuestionAudio && isAbleQuestionAudio)
            StartCoroutine(RunQuestionAudio());
    }

    /// <summary>
    /// The busy flag covers both clips, so the button cannot restart playback between them. The
    /// shape clip is skipped when no data has been set.
    /// </summary>
    IEnumerator RunQuestionAudio()
    {
        isPlayingQuestionAudio = true;
        
        var _clipLength = gameVoiceOverHandler.PlayVoiceOverByContext("CollectAll");
        yield return new WaitForSeconds(_clipLength + 0.3f);

        if (questionAudioClipData != null)
        {
            var _clipLength2 = gameVoiceOverHandler.PlayVoiceOver(questionAudioClipData);
            yield return new WaitForSeconds(_clipLength2 + 0.15f);
        }
        isPlayingQuestionAudio = false;
    }

    /// <summary>
    /// Resets all sushi position.
    /// </summary>
    private void ResetAllSushiPosition()
    {
        OnOffSushiCollider(false);
        OnOffServedSushiCollider(false);

        GameObject[] sushiGameObjects = GameObject.FindGameObjectsWithTag("One");
        foreach (GameObject go in sushiGameObjects)
        {
            go.GetComponent<P01_Sushimetry_K_SushiScript_Proto>().ResetToInitialPosition();
            go.SetActive(false);
        }

        GameObject[] servedSushiGameObjects = GameObject.FindGameObjectsWithTag("Two");
        foreach (GameObject go in servedSushiGameObjects)
        {
            go.GetComponent<P01_Sushimetry_K_ServedSushiScript>().ResetToInitialPosition();
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Generates the circle sushi.
    /// </summary>
    private void GenerateCircleSushiInSelection(int in_index)
    {
        Debug.Log("GenerateCircleSushi");
        for (int i = 0; i < in_index; i++)
        {
            sushiCircleObjectArray[i].SetActive(true);
            sushiCircleScriptArray[i].GenerateToGameScreen();
            sushiCircleScriptArray[i].ActivateSushi();
        }
    }

    /// <summary>
    /// Generates the triangle sushi.
    /// </summary>
    private void GenerateTriangleSushiInSelection(int in_index)
    {
        Debug.Log("GenerateTriangleSushi");
        for (int i = 0; i < in_index; i++)
        {
            sushiTriangleObjectArray[i].SetActive(true);
            sushiTriangleScriptArray[i].GenerateToGameScreen();
            sushiTriangleScriptArray[i].ActivateSushi();
        }
    }

    /// <summary>
    /// Generates the square sushi.
    /// </summary>
    private void GenerateSquareSushiInSelection(int in_index)
    {
        Debug.Log("GenerateSquareSushi");
        for (int i = 0; i < in_index; i++)
        {
            sushiSquareObjectArray[i].SetActive(true);
            sushiSquareScriptArray[i].GenerateToGameScreen();
            sushiSquareScriptArray[i].ActivateSushi();
        }
    }

    /// <summary>
    /// Generates the rectangle sushi.
    /// </summary>
    private void GenerateRectangleSushiInSelection(int in_index)
    {
        Debug.Log("GenerateRectangleSushi");
        for (int i = 0; i < in_index; i++)
        {
            sushiRectangleObjectArray[i].SetActive(true);
            sushiRectangleScriptArray[i].GenerateToGameScreen();
            sushiRectangleScriptArray[i].ActivateSushi();
        }
    }

    /// <summary>
    /// Places the sushi in selection difficulty 5.
    /// </summary>
    private void PlaceSushiInSelectionDifficulty5()
    {
        GenerateCircleSushiInSelection(3);
        GenerateRectangleSushiInSelection(3);
        GenerateSquareSushiInSelection(3);
        GenerateTriangleSushiInSelection(3);
    }

    /// <summary>
    /// Randomizes the sushi sprite.
    /// </summary>
    private void RandomizeSushiSprite(int in_id)
    {
        for (int i = 0; i < 5; i++)
        {
            sushiSpriteIndexArray[i] = Random.Range(0, 4);
        }

        for (int i = 0; i < 5; i++)
        {
            sushiCircleObjectArray[i].GetComponent<UI2DSprite>().sprite2D = sushiCircleSpriteArray[sushiSpriteIndexArray[i]];
            sushiTriangleObjectArray[i].GetComponent<UI2DSprite>().sprite2D = sushiTriangleSpriteArray[sushiSpriteIndexArray[i]];
            sushiRectangleObjectArray[i].GetComponent<UI2DSprite>().sprite2D = sushiRectangleSpriteArray[sushiSpriteIndexArray[i]];
            sushiSquareObjectArray[i].GetComponent<UI2DSprite>().sprite2D = sushiSquareSpriteArray[sushiSpriteIndexArray[i]];

            sushiCircleScriptArray[i].spriteID = sushiSpriteIndexArray[i];
            sushiTriangleScriptArray[i].spriteID = sushiSpriteIndexArray[i];
            sushiRectangleScriptArray[i].spriteID = sushiSpriteIndexArray[i];
            sushiSquareScriptArray[i].spriteID = sushiSpriteIndexArray[i];
        }
    }

    /// <summary>
    /// Only active objects tagged "One" are found, so hidden sushi keep their collider state.
    /// </summary>
    private void OnOffSushiCollider(bool in_isActivating)
    {
        GameObject[] sushiGameObjects = GameObject.FindGameObjectsWithTag("One");
        foreach (GameObject go in sushiGameObjects)
        {
            go.GetComponent<P01_Sushimetry_K_SushiScript_Proto>().OnOffCollider(in_isActivating);
        }
    }

    private void OnOffServedSushiCollider(bool in_isActivating)
    {
        GameObject[] servedSushiGameObjects = GameObject.FindGameObjectsWithTag("Two");
        foreach (GameObject go in servedSushiGameObjects)
        {
            go.GetComponent<P01_Sushimetry_K_ServedSushiScript>().OnOffCollider(in_isActivating);
        }
    }

    /// <summary>
    /// Takes the next free bowl slot for the shape, using the current count as the index. For
    /// example, with two circles already served, slot 2 is used and the count becomes 3. The
    /// default case shows a circle slot without counting it. In the tutorial, the step advances
    /// when the total first reaches exactly two.
    /// </summary>
    public void GenerateSushiInBowl(P01_Sushimetry_K_SushiScript_Proto.ShapeType in_shapeType, int in_spriteID)
    {
        Debug.Log("generate sushi in bowl: " + in_shapeType.ToString());
        GameObject tempServedSushiGameObject;
        switch (in_shapeType)
        {
            case P01_Sushimetry_K_SushiScript_Proto.ShapeType.CIRCLE:
                tempServedSushiGameObject = servedSushiCircleArray[totalUserCircleSushi];
                tempServedSushiGameObject.GetComponent<UI2DSprite>().sprite2D = sushiCircleSpriteArray[in_spriteID];
                totalUserCircleSushi++;
                break;
            case P01_Sushimetry_K_SushiScript_Proto.ShapeType.RECTANGLE:
                tempServedSushiGameObject = servedSushiRectangleArray[totalUserRectangleSushi];
                tempServedSushiGameObject.GetComponent<UI2DSprite>().sprite2D = sushiRectangleSpriteArray[in_spriteID];
                totalUserRectangleSushi++;
                break;
            case P01_Sushimetry_K_SushiScript_Proto.ShapeType.SQUARE:
                tempServedSushiGameObject = servedSushiSquareArray[totalUserSquareSushi];
                tempServedSushiGameObject.GetComponent<UI2DSprite>().sprite2D = sushiSquareSpriteArray[in_spriteID];
                totalUserSquareSushi++;
                break;
            case P01_Sushimetry_K_SushiScript_Proto.ShapeType.TRIANGLE:
                tempServedSushiGameObject = servedSushiTriangleArray[totalUserTriangleSushi];
                tempServedSushiGameObject.GetComponent<UI2DSprite>().sprite2D = sushiTriangleSpriteArray[in_spriteID];
                totalUserTriangleSushi++;
                break;
            default:
                tempServedSushiGameObject = servedSushiCircleArray[totalUserCircleSushi];
                Debug.Log("error in generate sushi in bowl: " + in_shapeType.ToString());
                break;
        }

        tempServedSushiGameObject.SetActive(true);
        // Moving the copy under activatedServedSushiParent groups it with the other served sushi.
        tempServedSushiGameObject.transform.parent = activatedServedSushiParent.transform;
        tempServedSushiGameObject.GetComponent<P01_Sushimetry_K_ServedSushiScript>().GenerateToSushiBowl();
        tempServedSushiGameObject.GetComponent<P01_Sushimetry_K_ServedSushiScript>().ActivateServedSushi();
        int rand = Random.Range(0, serveSushiAudioArray.Length);
        sfxAudioSource.PlayOneShot(serveSushiAudioArray[rand]);

        // The total across all four shapes drives the tutorial step check below.
        int totalSushiNumber = totalUserCircleSushi + totalUserRectangleSushi + totalUserSquareSushi + totalUserTriangleSushi;

        if (isInteractiveTutorial && !isTutorialAnswered && totalSushiNumber == 2)
        {
            isTutorialAnswered = true;
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            OnOffButtons(true);
        }
        // The dragged sushi has been placed, so its glow is turned off here.
        Sushi_OnRelease();
    }
    public void Sushi_OnPress()
    {
        glow.SetActive(true);
    }
    public void Sushi_OnRelease()
    {
        glow.SetActive(false);
    }
    /// <summary>
    /// useDummyData must be set before GetCurrentQuestion, which reads it.
    /// </summary>
    private void SetUpDummyQuestion()
    {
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
    /// Accepts a single letter in either case, or a singular or plural name in lower or title case,
    /// and maps it to one plural name. An unknown question leaves questionSushiID at the previous
    /// question's value. The same localized text goes into both labels. Then the distractor and the
    /// voice-over are chosen and sprite variants are randomized.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        Debug.Log("question: " + currentQuestionClass.question);

        switch (currentQuestionClass.question)
        {
            case "c":
            case "C":
            case "Circle":
            case "Circles":
            case "circle":
            case "circles":
                questionSushiID = "Circles";
                break;
            case "t":
            case "T":
            case "Triangle":
            case "Triangles":
            case "triangle":
            case "triangles":
                questionSushiID = "Triangles";
                break;
            case "s":
            case "S":
            case "Square":
            case "Squares":
            case "square":
            case "squares":
                questionSushiID = "Squares";
                break;
            case "r":
            case "R":
            case "Rectangle":
            case "Rectangles":
            case "rectangle":
            case "rectangles":
                questionSushiID = "Rectangles";
                break;
            default:
                Debug.Log("error of question sushi id: " + currentQuestionClass.question);
                break;
        }

        string questionPart1String = GameSetting.GetLocalizedString("Collect ALL");
        string questionPart2String = GameSetting.GetLocalizedString(questionSushiID);
        answerDisplayLabelClass.text = questionPart1String + " " + questionPart2String;

        Debug.Log("questionPart1String: " + questionPart1String + ", questionPart2String: " + questionPart2String);

        questionLabelObject.GetComponent<UILabel>().text = questionPart1String + " " + questionPart2String;

        // After the normalization above, questionSushiID holds one of the four plural names, so
        // those are the cases that match here.
        switch (questionSushiID)
        {
            case "Circle":
            case "Circles":
            case "circle":
            case "circles":
                otherSushiID = RandomizePairSushi("Circles", "Rectangles", "Squares", "Triangles");
                questionAudioClipData = shapeVoiceOverHandler.GetVoiceOverDataByContext("Circle");
                break;
            case "Triangle":
            case "Triangles":
            case "triangle":
            case "triangles":
                otherSushiID = RandomizePairSushi("Triangles", "Rectangles", "Circles", "Squares");
                questionAudioClipData = shapeVoiceOverHandler.GetVoiceOverDataByContext("Triangle");
                break;
            case "Square":
            case "Squares":
            case "square":
            case "squares":
                otherSushiID = RandomizePairSushi("Squares", "Rectangles", "Circles", "Triangles");
                questionAudioClipData = shapeVoiceOverHandler.GetVoiceOverDataByContext("Square");
                break;
            case "Rectangle":
            case "Rectangles":
            case "rectangle":
            case "rectangles":
                otherSushiID = RandomizePairSushi("Rectangles", "Circles", "Squares", "Triangles");
                questionAudioClipData = shapeVoiceOverHandler.GetVoiceOverDataByContext("Rectangle");
                break;
            default:
                Debug.Log("error in random dummy question sushi id: " + questionSushiID);
                break;
        }

        Debug.Log("questionSushiID: " + questionSushiID + ", otherSushiID: " + otherSushiID);

        RandomizeSushiSprite(0);
    }

    /// <summary>
    /// Random.Range(0, 3) yields 0, 1 or 2, one for each case, so each of the three other shapes is
    /// picked with equal chance.
    /// </summary>
    private string RandomizePairSushi(string in_questionSushiID, string in_otherSushiID1, string in_otherSushiID2, string in_otherSushiID3)
    {
        string targetSushiID = "E";
        int rand = Random.Range(0, 3);

        switch (rand)
        {
            case 0:
                targetSushiID = in_otherSushiID1;
                break;
            case 1:
                targetSushiID = in_otherSushiID2;
                break;
            case 2:
                targetSushiID = in_otherSushiID3;
                break;
            default:
                Debug.Log("error in random dummy question sushi id: " + rand);
                break;
        }
        return targetSushiID;
    }

    /// <summary>
    /// Deals five of the shape. For the asked shape it also fills answer icons 0 to 4 with variant
    /// 0, sized pixel-perfect and then scaled to 1.1, or 0.7 for rectangles.
    /// </summary>
    private void PutSushiOnGameScreen(string in_sushiID, bool in_isCorrectAnswer)
    {
        Debug.Log("putting sushi on screen: " + in_sushiID);
        switch (in_sushiID)
        {
            case "Circle":
            case "Circles":
            case "circle":
            case "circles":
                GenerateCircleSushiInSelection(5);
                if (in_isCorrectAnswer)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        displayedAnswerSpriteClassArray[i].sprite2D = sushiCircleSpriteArray[0];
                        displayedAnswerSpriteClassArray[i].MakePixelPerfect();
                        displayedAnswerObjectArray[i].transform.localScale = new Vector3(1.1f, 1.1f, 1f);
                    }
                }

                break;
            case "Triangle":
            case "Triangles":
            case "triangle":
            case "triangles":
                GenerateTriangleSushiInSelection(5);
                if (in_isCorrectAnswer)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        displayedAnswerSpriteClassArray[i].sprite2D = sushiTriangleSpriteArray[0];
                        displayedAnswerSpriteClassArray[i].MakePixelPerfect();
                        displayedAnswerObjectArray[i].transform.localScale = new Vector3(1.1f, 1.1f, 1f);
                    }
                }

                break;
            case "Square":
            case "Squares":
            case "square":
            case "squares":
                GenerateSquareSushiInSelection(5);
                if (in_isCorrectAnswer)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        displayedAnswerSpriteClassArray[i].sprite2D = sushiSquareSpriteArray[0];
                        displayedAnswerSpriteClassArray[i].MakePixelPerfect();
                        displayedAnswerObjectArray[i].transform.localScale = new Vector3(1.1f, 1.1f, 1f);
                    }
                }

                break;
            case "Rectangle":
            case "Rectangles":
            case "rectangle":
            case "rectangles":
                GenerateRectangleSushiInSelection(5);
                if (in_isCorrectAnswer)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        displayedAnswerSpriteClassArray[i].sprite2D = sushiRectangleSpriteArray[0];
                        displayedAnswerSpriteClassArray[i].MakePixelPerfect();
                        displayedAnswerObjectArray[i].transform.localScale = new Vector3(0.7f, 0.7f, 1f);
                    }
                }

                break;
            default:
                Debug.Log("error in generate sushi");
                break;
        }
    }

    /// <summary>
    /// Fills only icons at index 5 and above. Icons 0 to 4 stay at the zero scale set by
    /// ResetObjectsBeforeQuestion.
    /// </summary>
    private void SetAnswerSushiDifficulty5(string in_sushiID)
    {
        Debug.Log("putting sushi on screen: " + in_sushiID);
        switch (in_sushiID)
        {
            case "Circle":
            case "Circles":
            case "circle":
            case "circles":
                for (int i = 5; i < displayedAnswerObjectArray.Length; i++)
                {
                    displayedAnswerSpriteClassArray[i].sprite2D = sushiCircleSpriteArray[0];
                    displayedAnswerSpriteClassArray[i].MakePixelPerfect();
                    displayedAnswerObjectArray[i].transform.localScale = new Vector3(1.1f, 1.1f, 1f);
                }
                break;
            case "Triangle":
            case "Triangles":
            case "triangle":
            case "triangles":
                for (int i = 5; i < displayedAnswerObjectArray.Length; i++)
                {
                    displayedAnswerSpriteClassArray[i].sprite2D = sushiTriangleSpriteArray[0];
                    displayedAnswerSpriteClassArray[i].MakePixelPerfect();
                    displayedAnswerObjectArray[i].transform.localScale = new Vector3(1.1f, 1.1f, 1f);
                }
                break;
            case "Square":
            case "Squares":
            case "square":
            case "squares":
                for (int i = 5; i < displayedAnswerObjectArray.Length; i++)
                {
                    displayedAnswerSpriteClassArray[i].sprite2D = sushiSquareSpriteArray[0];
                    displayedAnswerSpriteClassArray[i].MakePixelPerfect();
                    displayedAnswerObjectArray[i].transform.localScale = new Vector3(1.1f, 1.1f, 1f);
                }
                break;
            case "Rectangle":
            case "Rectangles":
            case "rectangle":
            case "rectangles":
                for (int i = 5; i < displayedAnswerObjectArray.Length; i++)
                {
                    displayedAnswerSpriteClassArray[i].sprite2D = sushiRectangleSpriteArray[0];
                    displayedAnswerSpriteClassArray[i].MakePixelPerfect();
                    displayedAnswerObjectArray[i].transform.localScale = new Vector3(0.7f, 0.7f, 1f);
                }
                break;
            default:
                Debug.Log("error in set up answer sushi diff 5");
                break;
        }
    }

    /// <summary>
    /// The bowl is placed by world position. The cap is hidden at scale 0.1 and local y 300, the
    /// start values that OnClickSubmitButton tweens from.
    /// </summary>
    private void ResetSushiBowlPosition()
    {
        sushiBowlParentObject.transform.position = sushiBowlGeneratedPoint.transform.position;
        sushiBowlParentObject.SetActive(true);

        sushiBowlCapObject.SetActive(false);
        sushiBowlCapObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        sushiBowlCapObject.transform.localPosition = new Vector3(0f, 300f, 0f);
    }

    /// <summary>
    /// Moves right along local x only and forces z to 0.
    /// </summary>
    void RunSushiBowlTransition(float in_speed)
    {
        Vector3 posi = sushiBowlParentObject.transform.localPosition;
        sushiBowlParentObject.transform.localPosition = new Vector3(posi.x + in_speed, posi.y, 0f);
    }

    /// <summary>
    /// For example, with the boundary at x 100, piece 1 sits at -90 and piece 14 at 100 - 14 × 190
    /// = -2560.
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
    /// Each piece moves right. If its position before this step's move was already past the
    /// boundary, it is placed back behind the queue: piece 0 goes 180 behind the last piece, and
    /// any other piece 190 behind the piece before it, which has already moved this step. For
    /// example, with the boundary at 100 and a speed of 30, a piece at 95 moves to 125 and wraps on
    /// the next step.
    /// </summary>
    void RunSushiBeltTransition(float in_speed)
    {
        for (int i = 0; i < sushiBeltObjectArray.Length; i++)
        {
            Vector3 posi = sushiBeltObjectArray[i].transform.localPosition;
            sushiBeltObjectArray[i].transform.localPosition = new Vector3(posi.x + in_speed, posi.y, 0f);

            if (posi.x > leftBoundryPoint.x)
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
    /// Checks the total sushi.
    /// </summary>
    /// <returns>2 if correct, 1 if other sushi was served, 0 if too few correct sushi, -1 otherwise.</returns>
    /// <param name="in_totalCorrectSushi">In total correct sushi.</param>
    /// <param name="in_otherSushi1">In other sushi1.</param>
    /// <param name="in_otherSushi2">In other sushi2.</param>
    /// <param name="in_otherSushi3">In other sushi3.</param>
    /// <param name="in_difficulty">In difficulty.</param>
    private int CheckCorrectWrongStatus(int in_totalCorrectSushi, int in_otherSushi1, int in_otherSushi2, int in_otherSushi3, string in_difficulty)
    {
        // Any distractor makes the result 1, before the count is checked. The target count is 5
        // below difficulty 5 and 3 at difficulty 5. For example, at difficulty 5, three give 2,
        // two give 0 and four give -1. A count over the target, or a difficulty above 5, leaves
        // -1. A non-numeric difficulty makes int.Parse throw.
        int tempResultBool = -1;
        int intDifficulty = int.Parse(in_difficulty);
        if (in_otherSushi1 != 0 || in_otherSushi2 != 0 || in_otherSushi3 != 0)
        {
            tempResultBool = 1;
        }
        else
        {
            if (intDifficulty < 5)
            {
                if (in_totalCorrectSushi == 5)
                {
                    tempResultBool = 2;
                }
                else if (in_totalCorrectSushi < 5)
                {
                    tempResultBool = 0;
                }
            }
            else if (intDifficulty == 5)
            {
                if (in_totalCorrectSushi == 3)
                {
                    tempResultBool = 2;
                }
                else if (in_totalCorrectSushi < 3)
                {
                    tempResultBool = 0;
                }
            }
        }

        return tempResultBool;
    }
    #region Difficulty or level related methods
    /// <summary>
    /// Normal mode parses the player's difficulty string and adaptive mode asks the manager. Any
    /// other mode gets 1.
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
    #endregion // difficulty or level methods

    /// <summary>
    /// Restarts the named state from normalized time 0 on the chef for the current difficulty. A
    /// difficulty outside 1 to 5 plays nothing.
    /// </summary>
    private void PlayChefAnimation(string in_stateString)
    {
        if (ReturnCurrentDifficulty() == 1)
        {
            chefDiff1Animator.Play(in_stateString, -1, 0f);
        }
        else if (ReturnCurrentDifficulty() == 2)
        {
            chefDiff2Animator.Play(in_stateString, -1, 0f);
        }
        else if (ReturnCurrentDifficulty() == 3)
        {
            chefDiff3Animator.Play(in_stateString, -1, 0f);
        }
        else if (ReturnCurrentDifficulty() == 4)
        {
            chefDiff4Animator.Play(in_stateString, -1, 0f);
        }
        else if (ReturnCurrentDifficulty() == 5)
        {
            chefDiff5Animator.Play(in_stateString, -1, 0f);
        }
    }

    /// <summary>
    /// Runs at the start of every question. It re-lays the belt, puts the bowl back with its cap
    /// hidden, hides all sushi, zeroes the counts and answer icons, and covers the screen.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        isQuestioning = false;

        SetSushiBeltObjectPosition();
        ResetSushiBowlPosition();
        ResetAllSushiPosition();

        totalUserCircleSushi = 0;
        totalUserRectangleSushi = 0;
        totalUserSquareSushi = 0;
        totalUserTriangleSushi = 0;

        for (int i = 0; i < displayedAnswerObjectArray.Length; i++)
        {
            displayedAnswerObjectArray[i].transform.localScale = Vector3.zero;
        }

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        glow.SetActive(false);
    }

    /// <summary>
    /// Keeps the current question and its distractor, and re-deals them from scratch.
    /// </summary>
    private void ResetQuestion()
    {
        userAnswerString = string.Empty;
        Debug.Log("reset question data, questionSushiID: " + questionSushiID + ", otherSushiID: " + otherSushiID);

        totalUserCircleSushi = 0;
        totalUserRectangleSushi = 0;
        totalUserSquareSushi = 0;
        totalUserTriangleSushi = 0;

        ResetAllSushiPosition();
        PutAllQuestionSushiOnGameScreen();
    }

    /// <summary>
    /// Same as ResetQuestion, but also shows the submit button at once, because the tutorial's
    /// retry flow does not wait for the dealing coroutine to finish.
    /// </summary>
    private void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;

        totalUserCircleSushi = 0;
        totalUserRectangleSushi = 0;
        totalUserSquareSushi = 0;
        totalUserTriangleSushi = 0;
        ResetAllSushiPosition();
        PutAllQuestionSushiOnGameScreen();
        OnOffButtons(true);
    }

    /// <summary>
    /// Difficulty 5 deals all four shapes; any other difficulty deals the target shape and the
    /// distractor.
    /// </summary>
    private void PutAllQuestionSushiOnGameScreen()
    {
        sfxAudioSource.PlayOneShot(generateNewSushiAudio);

        if (ReturnCurrentDifficulty().ToString() != "5")
        {
            StartCoroutine(RunPutSushiInScreen());
        }
        else if (ReturnCurrentDifficulty().ToString() == "5")
        {
            StartCoroutine(RunGenerateSushiDifficulty5Animation());
        }
    }

    /// <summary>
    /// The asked shape goes first, so the answer icons are set. The distractor follows 0.1 s later,
    /// and the buttons appear 0.5 s after that, with ten sushi dealt in all.
    /// </summary>
    private IEnumerator RunPutSushiInScreen()
    {
        PutSushiOnGameScreen(questionSushiID, true);
        yield return new WaitForSeconds(0.1f);
        PutSushiOnGameScreen(otherSushiID, false);
        yield return new WaitForSeconds(0.5f);
        OnOffButtons(true);
    }

    /// <summary>
    /// Deals three of each shape 0.1 s apart, twelve in all, and then fills the difficulty-5 answer
    /// icons.
    /// </summary>
    private IEnumerator RunGenerateSushiDifficulty5Animation()
    {
        GenerateCircleSushiInSelection(3);
        yield return new WaitForSeconds(0.1f);
        GenerateRectangleSushiInSelection(3);
        yield return new WaitForSeconds(0.1f);
        GenerateSquareSushiInSelection(3);
        yield return new WaitForSeconds(0.1f);
        GenerateTriangleSushiInSelection(3);
        SetAnswerSushiDifficulty5(questionSushiID);
        yield return new WaitForSeconds(0.5f);
        OnOffButtons(true);
    }

    /// <summary>
    /// Showing tweens to full size over 0.1 s, and the reset button is left hidden during the
    /// tutorial. Hiding snaps both buttons to zero at once.
    /// </summary>
    private void OnOffButtons(bool in_isOn)
    {
        if (in_isOn)
        {
            if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
            {
                TweenScale.Begin(resetButtonObject, .1f, Vector3.one);
            }

            TweenScale.Begin(submitButtonObject, .1f, Vector3.one);
        }
        else if (!in_isOn)
        {
            submitButtonObject.transform.localScale = Vector3.zero;
            resetButtonObject.transform.localScale = Vector3.zero;
        }
    }

    private void OffAllInteractiveTutorialObjects()
    {
        tutorialMainParent.SetActive(false);
        tapAnywhereContainer.SetActive(false);
        foreach (GameObject tutorialObject in tutorialStepObjectList)
        {
            tutorialObject.SetActive(false);
        }

        foreach (GameObject tutorialObject in tutorialHighlightList)
        {
            tutorialObject.SetActive(false);
        }
    }

    /// <summary>
    /// Timeline: after 0.2 s the cover shrinks, after 0.5 s more the sushi are dealt and the belt
    /// starts, and the question audio begins. One second later the first tutorial step and its
    /// highlights appear.
    /// </summary>
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

        yield return new WaitForSeconds(0.5f);
        PutAllQuestionSushiOnGameScreen();
        isMovingSushiBelt = isMovingFast = isQuestioning = true;

        StartCoroutine(RunQuestionAudio());

        yield return new WaitForSeconds(1f);
        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        foreach (GameObject tutorialObject in tutorialHighlightList)
        {
            tutorialObject.SetActive(true);
        }
    }

    /// <summary>
    /// A correct answer waits 1 s, swaps to step 2 and plays the win sound. A wrong answer shows
    /// the retry text and plays the lose sound, re-deals after 1 s and restores the submit prompt 1
    /// s later.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        if (isCorrect)
        {
            yield return new WaitForSeconds(1f);

            tutorialStepObjectList[1].SetActive(false);
            tutorialStepObjectList[2].SetActive(true);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            yield return new WaitForSeconds(1f);

            ResetQuestionForTutorial(); // reset question for answer after being wrong at least 1 on tutorial

            yield return new WaitForSeconds(1f);

            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
        }
        isAbleQuestionAudio = true;
    }

    /// <summary>
    /// Timeline: wait 0.5 s, set the chef to idle and uncover, then wait 0.3 s. The first question
    /// plays the intro and later ones play the question audio. After 1 s the belt and the idle
    /// pulse start; after 1 s more the sushi are dealt, the hint timer is armed and the
    /// question-audio button is enabled.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        // add delay
        yield return new WaitForSeconds(0.5f);

        PlayChefAnimation("Char_Idle");
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.zero);
        yield return new WaitForSeconds(0.3f);

        if (ownQuestionIndex == 0 && isIntro)
            StartCoroutine(RunIntroAudio());
        else if (ownQuestionIndex != 0 && !isIntro)
            StartCoroutine(RunQuestionAudio());

        yield return new WaitForSeconds(1f);

        isMovingSushiBelt = isMovingFast = isQuestioning = true;
        isSubmitting = false;
        yield return new WaitForSeconds(1f);

        PutAllQuestionSushiOnGameScreen();
        handtimer = 0;
        handbool = true;
        hand.SetActive(false);
        // question audio
        isAbleQuestionAudio = true;

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
    }

    /// <summary>
    /// Plays the win or lose feedback. A wrong answer also slides the correct-answer panel in after
    /// 1.5 s and out 3 s later. Normal mode then waits 1.5 s, and adaptive mode checks once per
    /// frame until the feedback animation ends. The answer is then recorded, the screen covered and
    /// the progress bar updated. In adaptive mode the coroutine stops there, and the callbacks set
    /// in SetUpGame start the next question.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + userAnswerString);
        JsonAnswer userAnswer = new JsonAnswer();
        OnOffButtons(false);
        glow.SetActive(false);
        isAbleQuestionAudio = false;
        yield return new WaitForSeconds(0.1f);

        if (isCorrect)
        {
            PlayChefAnimation("Char_Win");
            sfxAudioSource.PlayOneShot(happyAudio, 0.7f);
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            IncreaseUserCorrectCount();

            // The correct field is stored as the string "1" or "0".
            userAnswer.correct = "1";

            ShowCorrect();
        }
        else
        {
            PlayChefAnimation("Char_Lose");
            sfxAudioSource.PlayOneShot(vomitAudio, 0.7f);
            GetSoundManager().PlaySoundEffect(losingSoundClip);

            userAnswer.correct = "0";

            ShowWrong();
            yield return new WaitForSeconds(1.5f);
            answerDisplayScript.PlayCorrectPanelIn();
            yield return new WaitForSeconds(3f);
            answerDisplayScript.PlayCorrectPanelOut();
        }
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // will be handled by moving to next question logic
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);
        yield return new WaitForSeconds(0.2f);
        // Counted only after the answer is recorded. From here on,
        // RunAnimationOfInitializingQuestion plays the question audio instead of the intro.
        ownQuestionIndex += 1;
        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);


            // Yielding on StartCoroutine waits until the score update coroutine has finished.
            yield return StartCoroutine(UpdateUserScore());

            yield return new WaitForSeconds(0.2f);

            // In accuracy mode one wrong answer ends the game and clears the correct streak.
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

    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Waits one second so that a new pause in the meantime, which sets isOffCollider, cancels the
    /// re-enable.
    /// </summary>
    IEnumerator StartResumeSushiColliderAnimation()
    {
        yield return new WaitForSeconds(1f);

        if (!isOffCollider)
        {
            GameObject[] sushiGameObjects = GameObject.FindGameObjectsWithTag("One");
            if (sushiGameObjects.Length != 0) foreach (GameObject go in sushiGameObjects)
                {
                    P01_Sushimetry_K_SushiScript_Proto scriptOne = go.GetComponent<P01_Sushimetry_K_SushiScript_Proto>();
                    if (scriptOne != null)
                    {
                        go.GetComponent<P01_Sushimetry_K_SushiScript_Proto>().OnOffCollider(true);
                    }
                }

            GameObject[] servedSushiGameObjects = GameObject.FindGameObjectsWithTag("Two");
            if (servedSushiGameObjects.Length != 0) foreach (GameObject go in servedSushiGameObjects)
                {
                    P01_Sushimetry_K_ServedSushiScript scriptTwo = go.GetComponent<P01_Sushimetry_K_ServedSushiScript>();
                    if (scriptTwo != null)
                    {
                        go.GetComponent<P01_Sushimetry_K_ServedSushiScript>().OnOffCollider(true);
                    }
                }
        }
    }
    /// <summary>
    /// Json.NET maps the root "data" key onto this property.
    /// </summary>
    public class JsonResponse_P503 : JsonResponse
    {
        public ResponseData_P503 data { get; set; }
    }

    /// <summary>
    /// questions is the flat list used in normal mode; all_questions groups questions by difficulty
    /// string for adaptive mode.
    /// </summary>
    public class ResponseData_P503 : ResponseData
    {
        public List<ResponseQuestion_P503> questions { get; set; }
        public List<ResponseQuestion_P503_Question> all_questions { get; set; }
    }
    public class ResponseQuestion_P503_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P503> questions { get; set; }
    }
    /// <summary>
    /// Adds no members. id, difficulty and question, as used by the dummy questions, come from
    /// ResponseQuestion.
    /// </summary>
    public class ResponseQuestion_P503 : ResponseQuestion
    {

    }
    public class p503answerObj
    {
        public int angle3 { get; set; }
        public int angle4 { get; set; }
        public int angle5 { get; set; }
        public int angle6 { get; set; }
    }
    /// <summary>
    /// The idle-pulse timer read in Update: duration counts up to delay, which OnStart sets to 1.
    /// isSubmitting keeps the pulse off; OnStart sets it and RunAnimationOfInitializingQuestion
    /// clears it.
    /// </summary>
    public float duration = 0;
    public float delay;
    public bool isSubmitting;
}
