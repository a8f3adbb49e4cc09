/*
 * Runs a shape-sorting round on a moving sushi belt. The player drags offered pieces of 3, 4, 5
 * and 6 sides into a bowl, and the count of each shape is checked against the current question.
 * Question data comes from parsed JSON: a flat list in normal mode, difficulty buckets in adaptive
 * mode, or a built-in five-question list for the tutorial and dummy play. InitializeQuestion
 * resets the scene and fills currentQuestionClass, which ResetQuestion then uses to spawn pieces.
 * FixedUpdate moves the belt and bowl using shared flags, and a submit, the timer or the bowl
 * sliding off screen all lead to OnAnswerSubmitted. OnStart must run first, because it caches the
 * components and localized words that later steps read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Game manager for this sushi level. It overrides the base-class hooks for loading data, setting
/// up questions and submitting answers, and drives its own belt, bowl and timer from Update and
/// FixedUpdate.
/// </summary>
public class P01_GameManager_112_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Typed response wrapper, so that Newtonsoft fills the data field with the level-specific
    /// question shape.
    /// </summary>
    public class JsonResponse_P112 : JsonResponse
    {
        public ResponseData_P112 data { get; set; }
    }

    /// <summary>
    /// The questions list serves normal mode and is indexed by the base class's current question
    /// index. all_questions holds one bucket per difficulty for adaptive mode.
    /// </summary>
    public class ResponseData_P112 : ResponseData
    { 
        public List<ResponseQuestion_P112> questions { get; set; }
        public List<ResponseQuestion_P112_Question> all_questions { get; set; }
    }

    /// <summary>
    /// One difficulty bucket. The difficulty string is parsed as an int when the totals are
    /// counted, but GetQuestions compares it as a string, so it must be written the same way in
    /// both uses (for example "3", not "03").
    /// </summary>
    public class ResponseQuestion_P112_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P112> questions { get; set; }
    }

    /// <summary>
    /// The question_angleN fields give how many N-sided pieces to offer on the belt. The
    /// answer_angleN fields give how many must end up in the bowl. Both are numeric strings that
    /// int.Parse reads, and the answer fields are also compared with the ToString of the user's
    /// counters.
    /// </summary>
    public class ResponseQuestion_P112 : ResponseQuestion
    {
        public string answer_angle3 { get; set; }
        public string answer_angle4 { get; set; }
        public string answer_angle5 { get; set; }
        public string answer_angle6 { get; set; }
        public string question_angle3 { get; set; }
        public string question_angle4 { get; set; }
        public string question_angle5 { get; set; }
        public string question_angle6 { get; set; }
    }

    /// <summary>
    /// Holds four string fields, one per side count from 3 to 6. It mirrors the angle naming of the
    /// question class.
    /// </summary>
    public class P112questions
    {
        public string angle3 { get; set; }
        public string angle4 { get; set; }
        public string angle5 { get; set; }
        public string angle6 { get; set; }
    }

    /// <summary>
    /// Set in DeserializeObjectFromJson. GetQuestions, GetQuestionResponseData and the normal-mode
    /// branch of GetCurrentQuestion dereference it, so JSON must be parsed before any real question
    /// is set up.
    /// </summary>
    private JsonResponse_P112 questionData;
    /// <summary>
    /// Built by GenerateDummyQuestions from OnStart with five entries. Any index passed to it must
    /// be in the range 0 to 4.
    /// </summary>
    private List<ResponseQuestion_P112> dummyQuestionList;
    
    public bool isInteractiveTutorial;
    /// <summary>
    /// Cleared at the start of every OnAnswerSubmitted and set only when all four counts match. The
    /// submit coroutine reads it later for scoring.
    /// </summary>
    public bool isCorrect;

    public int resultID;
    public int currentQuestionId;
    /// <summary>
    /// Zeroed in OnStart and increased once for each answer the scoring coroutine records.
    /// </summary>
    private int ownQuestionIndex;
    
    public bool isTutorialAnswered;
    
    /// <summary>
    /// Remembers that the pause panel was open, so the resume handler fires once, when the panel's
    /// scale drops back below the threshold.
    /// </summary>
    private bool isPausePanelOn;
    
    //manage user answer
    public string userAnswerString;

    //normal object
    public GameObject pauseMenuPanel;
    public GameObject resetButtonObject;
    public GameObject submitButtonObject;
    public GameObject questionLabelObject;
    public GameObject blackCoverSpriteObject;
    public GameObject chefObject;
    private Animator chefAnimator;
    
    //question related
    public bool isMovingSushiBelt;
    public bool isMovingFast;
    public bool isMovingToFeedback;
    public bool isQuestioning;
    public string questionString;
    
    //timer stuff
    public bool isGotTimer;
    public bool isCountingTimer;
    public GameObject timerObjectParent;
    public GameObject timerSlotSpriteObject;
    public float timerPerQuestion;
    /// <summary>
    /// Refilled to timerPerQuestion at each question and reduced by frame time while
    /// isCountingTimer is set.
    /// </summary>
    public float currentTimerCountdown;
    
    //manage sushi object
    public GameObject[] sushiBeltObjectArray = new GameObject[15];
    /// <summary>
    /// Pools of five selectable pieces per shape. ResetQuestion activates the first N of a pool,
    /// where N is the question_angle count, so each count must stay within 0 to 5.
    /// </summary>
    public GameObject[] sushiTriangleObjectArray = new GameObject[5];
    public GameObject[] sushiHexagonObjectArray = new GameObject[5];
    public GameObject[] sushiQuadObjectArray = new GameObject[5];
    public GameObject[] sushiPentagonObjectArray = new GameObject[5];
    
    //manage served sushi
    public GameObject[] servedSushiTriangleArray = new GameObject[5];
    public GameObject[] servedSushiHexagonArray = new GameObject[5];
    public GameObject[] servedSushiQuadArray = new GameObject[5];
    public GameObject[] servedSushiPentagonArray = new GameObject[5];
    
    //manage sushi script
    P01_SushiScript_112_AL[] sushiTriangleScriptArray = new P01_SushiScript_112_AL[5];
    P01_SushiScript_112_AL[] sushiHexagonScriptArray = new P01_SushiScript_112_AL[5];
    P01_SushiScript_112_AL[] sushiQuadScriptArray = new P01_SushiScript_112_AL[5];
    P01_SushiScript_112_AL[] sushiPentagonScriptArray = new P01_SushiScript_112_AL[5];
    
    //answer side related
    public GameObject[] displayedAnswer1ObjectArray = new GameObject[5];
    public GameObject[] displayedAnswer2ObjectArray = new GameObject[5];
    private UI2DSprite[] displayedAnswer1SpriteClassArray = new UI2DSprite[5];
    private UI2DSprite[] displayedAnswer2SpriteClassArray = new UI2DSprite[5];
    
    //manage sushi object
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
    public GameObject sushiBeltLeftPoint;
    /// <summary>
    /// The belt's wrap threshold. It is read once in OnStart from sushiBeltLeftPoint and is used
    /// both for layout and for recycling segments.
    /// </summary>
    private Vector3 leftBoundryPoint;
    public GameObject sushiBowlCapObject;
    public GameObject potHighlightObject;

    //handle lesson data
    public CorrectAnswerDisplay answerDisplayScript;
    public UILabel answerLabelClass;
    
    //user answer
    private int totalUserTriangleSushi;
    private int totalUserQuadSushi;
    private int totalUserPentagonSushi;
    private int totalUserHexagonSushi;
    
    public AudioClip generateNewSushiAudio;
    public AudioClip bowlClosedAudio;
    public AudioClip vomitAudio;
    public AudioClip happyAudio;
    public AudioClip[] serveSushiAudioArray = new AudioClip[4];

    public AudioSource sfxAudioSource;
    public AudioSource timerAudioSource;

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;
    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;
    
    /// <summary>
    /// Cached in OnStart and used by SetUpLocalizedQuestionLabel in place of the English words in
    /// the question text.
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
    /// Replaced through GetCurrentQuestion each time a tutorial or real question is set up. Answer
    /// checking and piece spawning both read it.
    /// </summary>
    private ResponseQuestion_P112 currentQuestionClass = new ResponseQuestion_P112();
    /// <summary>
    /// Reused by GenerateDummyQuestions, which assigns only id, difficulty and the question text on
    /// each of them.
    /// </summary>
    private ResponseQuestion_P112 dummyQuestion1 = new ResponseQuestion_P112();
    private ResponseQuestion_P112 dummyQuestion2 = new ResponseQuestion_P112();
    private ResponseQuestion_P112 dummyQuestion3 = new ResponseQuestion_P112();
    private ResponseQuestion_P112 dummyQuestion4 = new ResponseQuestion_P112();
    private ResponseQuestion_P112 dummyQuestion5 = new ResponseQuestion_P112();
    
    /// <summary>
    /// Parses the whole payload into questionData. In adaptive mode it also hands the data to the
    /// adaptive manager when online and reports the number of questions per difficulty. For
    /// example, buckets "1" with 10 questions and "2" with 8 give {1: 10, 2: 8}.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P112>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this,questionData.data,totalGameTime);
            }
            
            var total_questions = new Dictionary<int, int>();
            for (int i = 0, n = questionData.data.all_questions.Count; i < n; i++)
            {
                // Dictionary.Add throws on a repeated key, so two buckets with the same difficulty
                // would stop the parse here. int.Parse throws on a difficulty that is not numeric.
                total_questions.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(total_questions);
        }
    }

    /// <summary>
    /// Linear search by exact string equality over the difficulty buckets. It returns null when no
    /// bucket matches, and the adaptive branch of GetCurrentQuestion indexes the result without a
    /// null check.
    /// </summary>
    private List<ResponseQuestion_P112> GetQuestions(string difficulty)
    {
        for (int i = 0, n = questionData.data.all_questions.Count; i < n; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
                return questionData.data.all_questions[i].questions;
        }
        return null;
    }
    
    protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Chooses where the question comes from. The tutorial always uses the dummy list. Otherwise
    /// useDummyData decides between the dummy list and real data, and real data depends on the
    /// mode: normal mode uses the flat list at the base index, and adaptive mode uses the bucket at
    /// the manager's difficulty and index.
    /// </summary>
    protected ResponseQuestion_P112 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            return (dummyQuestionList[GetCurrentQuestionIndex()]);
        }
        else
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    // The level number is turned into a string to match the bucket key, so level 3
                    // finds the bucket "3".
                    var questions = GetQuestions(difficulty.ToString());
                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[currentQuestionIndex];
                }
            }
            else
            {
                return (dummyQuestionList[GetCurrentQuestionIndex()]);
            }
        }
        // Reached when useDummyData is false but neither normal nor adaptive mode is set. In that
        // case the dummy list at the base index is returned.
        return (dummyQuestionList[GetCurrentQuestionIndex()]);
    }


    /// <summary>
    /// One-time scene setup before any question. It caches localized words and components, parks
    /// the belt and bowl, hides every tagged piece, shows or hides the timer, and builds the dummy
    /// questions.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();
        VoiceOverAssetBundleManager.Instance.Initialize();
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        
        isInteractiveTutorial = false;
        isCorrect = false;
        
        // The index is zeroed first, so currentQuestionId starts from the reset value.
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
        // Must be read before SetSushiBeltObjectPosition, which places the first segment at this
        // point.
        leftBoundryPoint = sushiBeltLeftPoint.transform.localPosition;
        SetSushiBeltObjectPosition();
        sushiBowlParentObject.SetActive(false);
        
        potHighlightObject.SetActive(false);
        
        // Hides any active tagged pieces and returns them to their start positions. It works
        // through tag lookups, so it does not need the script caches filled below.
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

        // The loop bound comes from the first answer row, but the loop also indexes the second row
        // and both sprite caches. All four must therefore hold at least as many entries, five as
        // declared.
        for (int i = 0; i < displayedAnswer1ObjectArray.Length; i++)
        {
            displayedAnswer1SpriteClassArray[i] = displayedAnswer1ObjectArray[i].GetComponent<UI2DSprite>();
            displayedAnswer2SpriteClassArray[i] = displayedAnswer2ObjectArray[i].GetComponent<UI2DSprite>();
        }

        // The triangle array's length bounds all four shape pools and their five-slot script
        // caches alike.
        for (int i = 0; i < sushiTriangleObjectArray.Length; i++)
        {
            sushiTriangleScriptArray[i] = sushiTriangleObjectArray[i].GetComponent<P01_SushiScript_112_AL>();
            sushiQuadScriptArray[i] = sushiQuadObjectArray[i].GetComponent<P01_SushiScript_112_AL>();
            sushiPentagonScriptArray[i] = sushiPentagonObjectArray[i].GetComponent<P01_SushiScript_112_AL>();
            sushiHexagonScriptArray[i] = sushiHexagonObjectArray[i].GetComponent<P01_SushiScript_112_AL>();
        }

        // Cached here because ResetObjectsBeforeQuestion and the scoring coroutine play chef
        // states through it.
        chefAnimator = chefObject.GetComponent<Animator>();
        
        ownQuestionIndex = 0;
        // Starts with the black cover at full size. The reveal coroutines shrink it to zero to
        // show the question.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
        
        // Built here so that tutorial lookups in GetCurrentQuestion have a list to index.
        GenerateDummyQuestions();
        OnOffButtons(false);
        
        Debug.Log("on start() now");
    }

    /// <summary>
    /// In adaptive mode both a new question and a replayed question are routed to
    /// InitializeQuestion, so the adaptive manager decides when the next question is set up.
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
    
    /// <summary>
    /// The first question of a started game is set up directly from this hook.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {

    }
    
    /// <summary>
    /// Resets the scene first, then branches on the game status. The tutorial uses dummy data and
    /// only lifts the cover. A started game uses real data and a reveal that also starts the belt
    /// and timer. Any other status only gets the reset.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state"+GetCurrentGameStatus().ToString());
        ResetObjectsBeforeQuestion();
        
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            // Marks interactive tutorial mode. In that mode FixedUpdate leaves the reset button
            // alone and the submit button submits at once, without the bowl animation.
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
    
    /// <summary>
    /// Enters the tutorial by setting up a question. InitializeQuestion's status check chooses the
    /// tutorial branch.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        
        Debug.Log("proceed to game tutorial () now");
        InitializeQuestion();
    }

    /// <summary>
    /// StartGame runs before InitializeQuestion, so the status read inside InitializeQuestion is
    /// the one in effect after StartGame.
    /// </summary>
    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        StartGame();
        InitializeQuestion();

    }
    
    /// <summary>
    /// Checks the bowl against the current answer. It is reached from the timer running out, from
    /// FixedUpdate when the bowl passes the exit point, or from the submit button in the tutorial.
    /// Stopping the timer here also keeps Update from calling it again.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        potHighlightObject.SetActive(false);
        // Turns off the hint hand and scale tween that the reveal coroutine turned on, using the
        // same difficulty value.
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(),false);
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);
        
        
        isCountingTimer = false;
        timerAudioSource.Stop();
        
        OnOffButtons(false);
        
        isCorrect = false;
        
        // Records the counts as text for the stored answer, for example "hexagon: 0,
        // quadrilateral: 1, pentagon: 0, triangle: 3".
        userAnswerString = "hexagon: " + totalUserHexagonSushi + ", quadrilateral: " + totalUserQuadSushi
                           + ", pentagon: " + totalUserPentagonSushi + ", triangle: " + totalUserTriangleSushi;
        
        Debug.Log("check user answer: " + userAnswerString);
        
        // All four counts must match, including shapes whose answer is "0". With answers 3, 1, 0,
        // 0, serving 3 triangles and 1 quad is correct, but one extra pentagon makes it wrong. The
        // match is on strings, so an answer written as "03" never equals 3.
        if (totalUserTriangleSushi.ToString() == currentQuestionClass.answer_angle3 && 
            totalUserQuadSushi.ToString() == currentQuestionClass.answer_angle4 && 
            totalUserPentagonSushi.ToString() == currentQuestionClass.answer_angle5 && 
            totalUserHexagonSushi.ToString() == currentQuestionClass.answer_angle6)
        {
            isCorrect = true;
        }
        
        // A started game scores the answer with animations. The tutorial only runs its short
        // coroutine.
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
    /// The next question is set up directly, with no transition of its own.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    /// <summary>
    /// Rebuilds the list from the five reused dummy objects in difficulty order 1 to 5, so index 0
    /// is the difficulty 1 question.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P112>();
        
        //5 dummy questions
        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question = "3 Triangles and 1 Quadrilateral";
        
        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question = "2 Triangles and 2 Pentagons";
        
        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question = "2 Quadrilaterals and 2 Hexagons";
        
        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "2 Pentagons and 2 Hexagons";
        
        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.question = "3 Triangles and 2 Hexagons";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    //update for sushi
    private void Update()
    {
        //check pause panel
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
        
        //timer countdown
        if (isGotTimer && isCountingTimer)
        {
            // The fill is the remaining share of the time. For example, with 20 seconds per
            // question and 5 elapsed, the slot shows 0.75.
            currentTimerCountdown -= Time.deltaTime;
            timerSlotSpriteObject.GetComponent<UI2DSprite>().fillAmount = currentTimerCountdown/timerPerQuestion;

            // OnAnswerSubmitted clears isCountingTimer, so this branch fires on one frame only.
            if (currentTimerCountdown <= 0)
            {
                OnAnswerSubmitted();
            }
        }

    }

     /// <summary>
     /// Moves the belt and bowl in fixed steps of local units, not scaled by time. The bowl only
     /// moves while isMovingFast or isMovingToFeedback is set, and the exit point toX is 1300 in
     /// local x.
     /// </summary>
     private void FixedUpdate()
    {
        float toX = 1300;
        
        if (isMovingSushiBelt && isQuestioning)
        {
            // Entry phase at 30 units per step. A bowl starting at local x -600, for example,
            // would reach 0 after 20 steps. The buttons are then enabled and the fast flag is
            // cleared, so the bowl stops at that point.
            if (isMovingFast)
            {
                RunSushiBeltTransition(30);
                RunSushiBowlTransition(30);

                if (sushiBowlParentObject.transform.localPosition.x >= 0)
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
            
            // If the bowl has reached the exit point while questioning, every motion flag is
            // cleared before the call, so submission happens once.
            if(sushiBowlParentObject.transform.localPosition.x >= toX)
            {
                isQuestioning = false;
                isMovingFast = false;
                isMovingSushiBelt = false;
                isMovingToFeedback = false;
                
                OnAnswerSubmitted();
            }
        }

        // Set by the submit button. The bowl and belt slide right at 50 per step, so a bowl at x 0
        // needs 26 steps to reach 1300, after which the answer is checked.
        if (isMovingToFeedback)
        {
            RunSushiBeltTransition(50);
            RunSushiBowlTransition(50);

            if (sushiBowlParentObject.transform.localPosition.x >= toX)
            {
                // The flag is cleared before the call, so the check runs only once per slide.
                isMovingToFeedback = false;
                OnAnswerSubmitted();
            }
        }
    }
    
    /// <summary>
    /// Outside the tutorial it closes the bowl: the cap is tweened in, all motion and the timer are
    /// stopped, and the feedback slide is started. OnAnswerSubmitted then runs from FixedUpdate
    /// when the bowl leaves the screen. In the interactive tutorial it submits at once.
    /// </summary>
    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnOffButtons(false);

        if (!isInteractiveTutorial)
        {
            sushiBowlCapObject.SetActive(true);
            TweenScale.Begin(sushiBowlCapObject, 0.1f, new Vector3(1,1,1));
            TweenPosition.Begin(sushiBowlCapObject, 0.3f, new Vector3(0,160,0));
        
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
    /// Clears the bowl and spawns the question's pieces again, with all counts back at zero.
    /// </summary>
    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        ResetQuestion();
    }

    /// <summary>
    /// Disables colliders on the active selectable pieces, tagged "One", and the active served
    /// pieces, tagged "Two". Unity's tag lookup returns only active objects, and the null check
    /// skips tagged objects without the script.
    /// </summary>
    public void OnClickPauseMenuButton()
    {
        GameObject[] previousSushiArray = GameObject.FindGameObjectsWithTag("One");
        if (previousSushiArray.Length != 0)
        {
            foreach (GameObject eachObject in previousSushiArray)
            {
                P01_SushiScript_112_AL script = eachObject.GetComponent<P01_SushiScript_112_AL>();
                if (script != null)
                {
                    eachObject.GetComponent<P01_SushiScript_112_AL>().OnOffCollider(false);
                }
            }
        }

        GameObject[] previousServedSushiArray = GameObject.FindGameObjectsWithTag("Two");
        if (previousServedSushiArray.Length != 0)
        {
            foreach (GameObject eachObject in previousServedSushiArray)
            {
                P01_ServedSushiScript_112_AL script = eachObject.GetComponent<P01_ServedSushiScript_112_AL>();
                if (script != null)
                {
                    eachObject.GetComponent<P01_ServedSushiScript_112_AL>().OnOffCollider(false);
                }
            }
        }
    }

    /// <summary>
    /// Colliders come back one second after resume, through the coroutine at the end of the class.
    /// </summary>
    public void OnClickResumeGameButton()
    {
        StartCoroutine(StartResumeSushiColliderAnimation());
    }
    
    /// <summary>
    /// Pot highlight is shown while a piece is held. Releasing it, or serving a piece, hides it
    /// again.
    /// </summary>
    public void OnPressSushi()
    {
        potHighlightObject.SetActive(true);
    }
    
    public void OnReleaseSushi()
    {
        potHighlightObject.SetActive(false);
    }

    /// <summary>
    /// Colliders are turned off first. Then every active tagged piece is moved back and
    /// deactivated. Unlike the pause handler there is no null check here, so every active object
    /// tagged "One" or "Two" must carry the matching script.
    /// </summary>
    private void ResetAllSushiPosition()
    {
        OnOffSushiCollider(false);
        OnOffServedSushiCollider(false);
        
        GameObject[] previousSushiArray = GameObject.FindGameObjectsWithTag("One");
        foreach (GameObject eachObject in previousSushiArray)
        {
            eachObject.GetComponent<P01_SushiScript_112_AL>().ResetToInitialPosition();
            eachObject.SetActive(false);
        }
        
        GameObject[] previousServedSushiArray = GameObject.FindGameObjectsWithTag("Two");
        foreach (GameObject eachObject in previousServedSushiArray)
        {
            eachObject.GetComponent<P01_ServedSushiScript_112_AL>().ResetToInitialPosition();
            eachObject.SetActive(false);
        }
    }

    /// <summary>
    /// Activates and spawns the first in_index hexagon pieces from the pool. A count of 0 spawns
    /// none, and a count above 5 would index past the pool.
    /// </summary>
    private void GenerateHexagonSushiInSelection(int in_index)
    {
        Debug.Log("GenerateHexagonSushi: " + in_index);
        for (int i = 0; i < in_index; i++)
        {
            sushiHexagonObjectArray[i].SetActive(true);
            sushiHexagonScriptArray[i].GenerateToGameScreen();
            sushiHexagonScriptArray[i].ActivateSushi();
        }
    }

    /// <summary>
    /// Same spawning pattern for the triangle pool.
    /// </summary>
    private void GenerateTriangleSushiInSelection(int in_index)
    {
        Debug.Log("GenerateTriangleSushi: " + in_index);
        for (int i = 0; i < in_index; i++)
        {
            sushiTriangleObjectArray[i].SetActive(true);
            sushiTriangleScriptArray[i].GenerateToGameScreen();
            sushiTriangleScriptArray[i].ActivateSushi();
        }
    }

    /// <summary>
    /// Same spawning pattern for the quad pool.
    /// </summary>
    private void GenerateQuadSushiInSelection(int in_index)
    {
        Debug.Log("GenerateQuadSushi: " + in_index);
        for (int i = 0; i < in_index; i++)
        {
            sushiQuadObjectArray[i].SetActive(true);
            sushiQuadScriptArray[i].GenerateToGameScreen();
            sushiQuadScriptArray[i].ActivateSushi();
        }
    }

    /// <summary>
    /// Same spawning pattern for the pentagon pool.
    /// </summary>
    private void GeneratePentagonSushiInSelection(int in_index)
    {
        Debug.Log("GeneratePentagonSushi: " + in_index);
        for (int i = 0; i < in_index; i++)
        {
            sushiPentagonObjectArray[i].SetActive(true);
            sushiPentagonScriptArray[i].GenerateToGameScreen();
            sushiPentagonScriptArray[i].ActivateSushi();
        }
    }

    /// <summary>
    /// Switches colliders on every active selectable piece through the tag lookup.
    /// </summary>
    private void OnOffSushiCollider(bool in_isActivating)
    {
        GameObject[] newSushiArray = GameObject.FindGameObjectsWithTag("One");
        foreach (GameObject eachObject in newSushiArray)
        {
            eachObject.GetComponent<P01_SushiScript_112_AL>().OnOffCollider(in_isActivating);
        }
    }

    /// <summary>
    /// Switches colliders on every active served piece through the tag lookup.
    /// </summary>
    private void OnOffServedSushiCollider(bool in_isActivating)
    {
        GameObject[] newServedSushiArray = GameObject.FindGameObjectsWithTag("Two");
        foreach (GameObject eachObject in newServedSushiArray)
        {
            eachObject.GetComponent<P01_ServedSushiScript_112_AL>().OnOffCollider(in_isActivating);
        }
    }

    /// <summary>
    /// Serves one piece of the given shape. The current count picks the pool slot and is then
    /// raised, so serving a third triangle uses slot 2 and leaves the count at 3. The piece is
    /// reparented under the activated served parent before it is animated into the bowl.
    /// </summary>
    public void GenerateSushiInBowl(P01_SushiScript_112_AL.ShapeType in_shapeType)
    {
        Debug.Log("generate sushi in bowl: " + in_shapeType);

        switch (in_shapeType)
        {
            case P01_SushiScript_112_AL.ShapeType.HEXAGON:
            {
                servedSushiHexagonArray[totalUserHexagonSushi].SetActive(true);
                servedSushiHexagonArray[totalUserHexagonSushi].transform.parent = activatedServedSushiParent.transform;
                servedSushiHexagonArray[totalUserHexagonSushi].GetComponent<P01_ServedSushiScript_112_AL>().GenerateToSushiBowl();
                servedSushiHexagonArray[totalUserHexagonSushi].GetComponent<P01_ServedSushiScript_112_AL>().ActivateServedSushi();
                totalUserHexagonSushi += 1;
                break;
            }
            case P01_SushiScript_112_AL.ShapeType.PENTAGON:
            {
                servedSushiPentagonArray[totalUserPentagonSushi].SetActive(true);
                servedSushiPentagonArray[totalUserPentagonSushi].transform.parent = activatedServedSushiParent.transform;
                servedSushiPentagonArray[totalUserPentagonSushi].GetComponent<P01_ServedSushiScript_112_AL>().GenerateToSushiBowl();
                servedSushiPentagonArray[totalUserPentagonSushi].GetComponent<P01_ServedSushiScript_112_AL>().ActivateServedSushi();
                totalUserPentagonSushi += 1;
                break;
            }
            case P01_SushiScript_112_AL.ShapeType.QUADRILATERAL:
            {
                servedSushiQuadArray[totalUserQuadSushi].SetActive(true);
                servedSushiQuadArray[totalUserQuadSushi].transform.parent = activatedServedSushiParent.transform;
                servedSushiQuadArray[totalUserQuadSushi].GetComponent<P01_ServedSushiScript_112_AL>().GenerateToSushiBowl();
                servedSushiQuadArray[totalUserQuadSushi].GetComponent<P01_ServedSushiScript_112_AL>().ActivateServedSushi();
                totalUserQuadSushi += 1;
                break;
            }
            case P01_SushiScript_112_AL.ShapeType.TRIANGLE:
            {
                servedSushiTriangleArray[totalUserTriangleSushi].SetActive(true);
                servedSushiTriangleArray[totalUserTriangleSushi].transform.parent = activatedServedSushiParent.transform;
                servedSushiTriangleArray[totalUserTriangleSushi].GetComponent<P01_ServedSushiScript_112_AL>().GenerateToSushiBowl();
                servedSushiTriangleArray[totalUserTriangleSushi].GetComponent<P01_ServedSushiScript_112_AL>().ActivateServedSushi();
                totalUserTriangleSushi += 1;
                break;
            }    
            default:
            {
                // An unknown shape changes no count, but the serve sound and the highlight release
                // below still run.
                Debug.Log("error in generate sushi in bowl");
                break;
            }
        }

        // The int overload of Random.Range excludes its upper bound, so the index is 0 to 3,
        // covering the four serve clips.
        int randomAudioIndex = Random.Range(0, 4);
        sfxAudioSource.PlayOneShot(serveSushiAudioArray[randomAudioIndex]);

        OnReleaseSushi();
    }

    /// <summary>
    /// useDummyData must be set before GetCurrentQuestion, which reads it to choose the source.
    /// </summary>
    private void SetUpDummyQuestion()
    {
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    /// <summary>
    /// Clears the dummy flag, so GetCurrentQuestion reads the normal or adaptive data.
    /// </summary>
    private void SetUpRealQuestion()
    {
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }
    
    /// <summary>
    /// Fills the question label and the answer label with the localized text, then lays out the
    /// correct-answer rows from the answer counts and spawns the selectable pieces. int.Parse
    /// throws if any answer or question count field is missing or not numeric.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        Debug.Log("question: " + currentQuestionClass.question);
        questionString = currentQuestionClass.question;
        
        //set up localized
        questionString = SetUpLocalizedQuestionLabel(questionString);
        
        Debug.Log("questionString: " + questionString);
        questionLabelObject.GetComponent<UILabel>().text = questionString;
        answerLabelClass.text = questionString;

        //set answer sushi
        int answerAngle3 = int.Parse(currentQuestionClass.answer_angle3);
        int answerAngle4 = int.Parse(currentQuestionClass.answer_angle4);
        int answerAngle5 = int.Parse(currentQuestionClass.answer_angle5);
        int answerAngle6 = int.Parse(currentQuestionClass.answer_angle6);

        // answerIndex counts the non-zero shapes in triangle, quad, pentagon, hexagon order. For
        // example, answers 3, 0, 0, 2 put 3 triangles in row 1 and 2 hexagons in row 2. A third
        // non-zero shape is only logged.
        int answerIndex = 0;
        if (answerAngle3 != 0)
        {
            SetAnswerSushiSprite("T", answerAngle3, answerIndex);
            answerIndex += 1;
        }
        if (answerAngle4 != 0)
        {
            SetAnswerSushiSprite("Q", answerAngle4, answerIndex);
            answerIndex += 1;
        }
        if (answerAngle5 != 0)
        {
            SetAnswerSushiSprite("P", answerAngle5, answerIndex);
            answerIndex += 1;
        }
        if (answerAngle6 != 0)
        {
            SetAnswerSushiSprite("H", answerAngle6, answerIndex);
            answerIndex += 1;
        }
        
        //set answer sushi size
        for (int i = 0; i < displayedAnswer1ObjectArray.Length; i++)
        {
            displayedAnswer1SpriteClassArray[i].MakePixelPerfect();
            displayedAnswer1ObjectArray[i].transform.localScale = new Vector3(0.75f,0.75f,1);
            
            displayedAnswer2SpriteClassArray[i].MakePixelPerfect();
            displayedAnswer2ObjectArray[i].transform.localScale = new Vector3(0.75f,0.75f,1);
        }
        
        // Spawning the pieces comes last, because it reads the question_angle counts from
        // currentQuestionClass set above.
        ResetQuestion();
    }

    /// <summary>
    /// Fills one answer row with in_amount copies of a shape sprite. Row 1 is used for index 0 and
    /// row 2 for index 1. The shape codes are T, Q, P and H, and in_amount above 5 would index past
    /// a row.
    /// </summary>
    private void SetAnswerSushiSprite(string in_sushiID, int in_amount, int in_answerIndex)
    {
        if (in_answerIndex < 2)
        {
            switch (in_sushiID)
            {
                case "T":
                {
                    if (in_answerIndex == 0)
                    {
                        for (int i = 0; i < in_amount; i++)
                        {
                            displayedAnswer1ObjectArray[i].SetActive(true);
                            displayedAnswer1SpriteClassArray[i].sprite2D = sushiTriangleSprite;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < in_amount; i++)
                        {
                            displayedAnswer2ObjectArray[i].SetActive(true);
                            displayedAnswer2SpriteClassArray[i].sprite2D = sushiTriangleSprite;
                        }
                    }
                    
                    break;
                }
                case "Q":
                {
                    if (in_answerIndex == 0)
                    {
                        for (int i = 0; i < in_amount; i++)
                        {
                            displayedAnswer1ObjectArray[i].SetActive(true);
                            displayedAnswer1SpriteClassArray[i].sprite2D = sushiQuadSprite;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < in_amount; i++)
                        {
                            displayedAnswer2ObjectArray[i].SetActive(true);
                            displayedAnswer2SpriteClassArray[i].sprite2D = sushiQuadSprite;
                        }
                    }
                    
                    break;
                }
                case "P":
                {
                    if (in_answerIndex == 0)
                    {
                        for (int i = 0; i < in_amount; i++)
                        {
                            displayedAnswer1ObjectArray[i].SetActive(true);
                            displayedAnswer1SpriteClassArray[i].sprite2D = sushiPentagonSprite;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < in_amount; i++)
                        {
                            displayedAnswer2ObjectArray[i].SetActive(true);
                            displayedAnswer2SpriteClassArray[i].sprite2D = sushiPentagonSprite;
                        }
                    }
                    
                    break;
                }
                case "H":
                {
                    if (in_answerIndex == 0)
                    {
                        for (int i = 0; i < in_amount; i++)
                        {
                            displayedAnswer1ObjectArray[i].SetActive(true);
                            displayedAnswer1SpriteClassArray[i].sprite2D = sushiHexagonSprite;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < in_amount; i++)
                        {
                            displayedAnswer2ObjectArray[i].SetActive(true);
                            displayedAnswer2SpriteClassArray[i].sprite2D = sushiHexagonSprite;
                        }
                    }
                    
                    break;
                }
                default:
                {
                    Debug.Log("error in set answer sushi sprite: " + in_sushiID);
                    break;
                }
            }
        }
        else
        {
            Debug.Log("error in set answer sushi index: " + in_answerIndex);
        }
    }

    /// <summary>
    /// Puts the bowl back at its spawn point in world space and resets the cap to hidden, scale 0.1
    /// and height 300. The submit tweens then grow the cap to scale 1 and lower it to 160.
    /// </summary>
    private void ResetSushiBowlPosition()
    {
        sushiBowlParentObject.transform.position = sushiBowlGeneratedPoint.transform.position;
        sushiBowlParentObject.SetActive(true);
        sushiBowlCapObject.SetActive(false);
        sushiBowlCapObject.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
        sushiBowlCapObject.transform.localPosition = new Vector3(0,300,0);
    }

    /// <summary>
    /// Moves the bowl right by in_speed local units, keeps its y and sets z to 0.
    /// </summary>
    private void RunSushiBowlTransition(float in_speed)
    {
        Vector3 oldPosition = sushiBowlParentObject.transform.localPosition;
        sushiBowlParentObject.transform.localPosition = new Vector3(oldPosition.x + in_speed, oldPosition.y, 0);
    }

    /// <summary>
    /// Puts segment 0 on the boundary and each later segment 190 units left of the previous one.
    /// With the boundary at x 500, the first segments sit at 500, 310 and 120, and the last at 500
    /// - 14 × 190 = -2160.
    /// </summary>
    private void SetSushiBeltObjectPosition()
    {
        sushiBeltObjectArray[0].transform.localPosition = leftBoundryPoint;

        //prepare new belt position for fixed update
        for (int i = 1; i < sushiBeltObjectArray.Length; i++)
        {
            sushiBeltObjectArray[i].transform.localPosition = new Vector3(sushiBeltObjectArray[i-1].transform.localPosition.x - 190, leftBoundryPoint.y,0);
        }
    }
    
    /// <summary>
    /// Moves every segment right by in_speed. A segment whose x before the move was already past
    /// the boundary is placed back behind the segment before it. Segments are handled in array
    /// order, so segment i is placed 190 left of a predecessor that has already moved this step.
    /// Segment 0 is placed 180 left of the last segment, which has not moved yet.
    /// </summary>
    private void RunSushiBeltTransition(float in_speed)
    {
        for (int i = 0; i < sushiBeltObjectArray.Length; i++)
        {
            Vector3 oldPosition = sushiBeltObjectArray[i].transform.localPosition;
            sushiBeltObjectArray[i].transform.localPosition = new Vector3(oldPosition.x + in_speed, oldPosition.y,0);
            
            //check position
            if (oldPosition.x > leftBoundryPoint.x)
            {
                if (i == 0)
                {
                    sushiBeltObjectArray[i].transform.localPosition = new Vector3(sushiBeltObjectArray[sushiBeltObjectArray.Length - 1].transform.localPosition.x - 180, leftBoundryPoint.y,0);
                }
                else if(i != 0)
                {
                    sushiBeltObjectArray[i].transform.localPosition = new Vector3(sushiBeltObjectArray[i-1].transform.localPosition.x - 190, leftBoundryPoint.y,0);
                }
            }
        }
    }

    /// <summary>
    /// Grades a bowl of one target shape. It returns 1 if any other shape was served. Otherwise it
    /// returns 2 when the target count is reached (5 below difficulty 5, 3 at difficulty 5) and 0
    /// when the count is below it. For example, (4, 0, 0, 0, "2") gives 0, (3, 0, 0, 0, "5") gives
    /// 2, and (6, 0, 0, 0, "1") keeps the -1 default.
    /// </summary>
    private int CheckCorrectWrongStatus(int in_totalCorrectSushi, int in_otherSushi1, int in_otherSushi2, int in_otherSushi3, string in_difficulty)
    {
        int intValue = -1;
        int questionDifficulty = int.Parse(in_difficulty);
        
        //if user select wrong sushi
        if (in_otherSushi1 != 0 || in_otherSushi2 != 0 || in_otherSushi3 != 0)
        {
            intValue = 1;
        }
        else
        {
            if (questionDifficulty < 5)
            {
                if (in_totalCorrectSushi == 5)
                {
                    intValue = 2;
                }
                else if (in_totalCorrectSushi < 5)
                {
                    intValue = 0;
                }
            }
            else if (questionDifficulty == 5)
            {
                if (in_totalCorrectSushi == 3)
                {
                    intValue = 2;
                }
                else if (in_totalCorrectSushi < 3)
                {
                    intValue = 0;
                }
            }
        }
        
        return intValue;
    }
    
    /// <summary>
    /// Scene reset shared by tutorial and real questions. It rebuilds the belt layout, reparks the
    /// bowl, refills the timer, hides the answer rows, restarts the chef's idle state and shows the
    /// full black cover, which the reveal coroutines then shrink.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        
        SetSushiBeltObjectPosition();
        potHighlightObject.SetActive(false);
        
        ResetSushiBowlPosition();

        if (isGotTimer)
        {
            currentTimerCountdown = timerPerQuestion;
            timerSlotSpriteObject.GetComponent<UI2DSprite>().fillAmount = 1;
        }
        
        for (int i = 0; i < displayedAnswer1ObjectArray.Length; i++)
        {
            displayedAnswer1ObjectArray[i].SetActive(false);
            displayedAnswer2ObjectArray[i].SetActive(false);
        }

        chefAnimator.Play("Char_Idle", -1, 0f);

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    /// <summary>
    /// Called from SetUpQuestionDetail and the reset button. It clears the pieces, zeroes the
    /// counters, then spawns the offered counts from currentQuestionClass, which must already be
    /// set.
    /// </summary>
    private void ResetQuestion()
    {
        userAnswerString = string.Empty;
        ResetAllSushiPosition();
        totalUserHexagonSushi = 0;
        totalUserPentagonSushi = 0;
        totalUserQuadSushi = 0;
        totalUserTriangleSushi = 0;
        
        GenerateTriangleSushiInSelection(int.Parse(currentQuestionClass.question_angle3));
        GenerateQuadSushiInSelection(int.Parse(currentQuestionClass.question_angle4));
        GeneratePentagonSushiInSelection(int.Parse(currentQuestionClass.question_angle5));
        GenerateHexagonSushiInSelection(int.Parse(currentQuestionClass.question_angle6));
        
        sfxAudioSource.PlayOneShot(generateNewSushiAudio);
    }

    /// <summary>
    /// Clears the bowl and the pieces without spawning new ones, then re-enables the buttons. In
    /// the tutorial the reset button stays hidden.
    /// </summary>
    private void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
        totalUserHexagonSushi = 0;
        totalUserPentagonSushi = 0;
        totalUserQuadSushi = 0;
        totalUserTriangleSushi = 0;
        
        ResetAllSushiPosition();
        
        OnOffButtons(true);
    }

    /// <summary>
    /// Swaps the English words for their cached localized forms. Replace matches substrings, so
    /// every lowercase "and" is swapped, even inside other words. For each shape, only the plural
    /// is replaced when the plural appears, so "3 Triangles and 1 Quadrilateral" swaps "Triangles"
    /// and the singular "Quadrilateral".
    /// </summary>
    private string SetUpLocalizedQuestionLabel(string in_questionString)
    {
        string resultString = in_questionString;
        
        if(resultString.Contains("and"))
        {
            resultString = resultString.Replace("and", localizedAnd);
        }
        
        if(resultString.Contains("Triangle"))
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
        
        Debug.Log(resultString);

        return resultString;
    }
    
    /// <summary>
    /// Turning the buttons on shows submit always, and reset only outside the tutorial, both tinted
    /// white. Turning them off hides both buttons in every status.
    /// </summary>
    private void OnOffButtons(bool in_isOn)
    {
        if (in_isOn)
        {
            if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
            {
                resetButtonObject.SetActive(true);
                resetButtonObject.GetComponent<UI2DSprite>().color = Color.white;
            }
            
            submitButtonObject.SetActive(true);
            submitButtonObject.GetComponent<UI2DSprite>().color = Color.white;
        }
        else if (!in_isOn)
        {
            submitButtonObject.SetActive(false);
            resetButtonObject.SetActive(false);
        }
    }

    /// <summary>
    /// Normal mode parses the player's difficulty string, and adaptive mode asks the manager. If
    /// neither mode is set, it returns 1.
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
    
    /// <summary>
    /// Tutorial reveal: after 0.2 seconds the cover shrinks over 0.5 seconds. The belt and timer
    /// are not started here.
    /// </summary>
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        
        yield return new WaitForSeconds(0.2f);
        
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(0, 0, 0));
    }

    /// <summary>
    /// Tutorial submission only waits 0.1 seconds, with no scoring, recording or advance.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");
        
        yield return new WaitForSeconds(0.1f);
    }
    
    /// <summary>
    /// Waits 0.2 seconds, shrinks the cover over 0.3 seconds, then after 0.5 more seconds starts
    /// the fast belt entry, the timer and the buttons. It also tells the adaptive manager the
    /// question is ready and turns on the hint hand for the current difficulty.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        
        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

        yield return new WaitForSeconds(0.5f);
        
        isMovingSushiBelt = true;
        isMovingFast = true;
        isQuestioning = true;

        if (isGotTimer)
        {
            isCountingTimer = true;
            timerAudioSource.Play();
        }
        
        OnOffButtons(true);
        
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(),true);
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
    }
    
    /// <summary>
    /// Plays the result, records the answer and advances. In normal mode the fixed waits add up to
    /// 4.3 seconds for a correct answer and 7.6 seconds for a wrong one, plus the score update. In
    /// adaptive mode it stops after the progress bar. InitializeQuestion is registered with the
    /// adaptive manager in SetUpGame.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + userAnswerString);
        
        var userAnswer = new JsonAnswer();
        
        OnOffButtons(false);
        
        yield return new WaitForSeconds(0.1f);
        
        if(isCorrect)
        {
            chefAnimator.Play("Char_Win", -1, 0f);
            sfxAudioSource.PlayOneShot(happyAudio);
            
            GetSoundManager().PlaySoundEffect(winningSoundClip,1);
            IncreaseUserCorrectCount();

            // The correct field is stored as the string "1" here and "0" in the wrong branch.
            userAnswer.correct = 1.ToString();
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);
        }
        else if(!isCorrect)
        {
            chefAnimator.Play("Char_Lose", -1, 0f);
            yield return new WaitForSeconds(0.3f);
            
            sfxAudioSource.PlayOneShot(vomitAudio);
            GetSoundManager().PlaySoundEffect(losingSoundClip,1);
            
            userAnswer.correct = 0.ToString();
            ShowWrong();
            yield return new WaitForSeconds(1.5f);
            
            // After a wrong answer the correct-answer panel stays in for 3 seconds before sliding
            // out.
            answerDisplayScript.PlayCorrectPanelIn();
            yield return new WaitForSeconds(3f);
            answerDisplayScript.PlayCorrectPanelOut();

        }
        
        yield return new WaitForSeconds(0.2f);
       
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Waits at least one frame, then keeps polling until the adaptive feedback animation
            // has finished.
            do {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }
        
        yield return new WaitForSeconds(0.1f);
        
        // The answer is recorded only after the feedback has played, with the id and the count
        // string of the question just answered.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        
        AddUserAnswerIntoList(userAnswer);
        
        // The cover is brought back to full size before the next question, matching the state
        // ResetObjectsBeforeQuestion sets.
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);
        
        yield return new WaitForSeconds(0.2f);
        
        ownQuestionIndex += 1;
        UpdateCurrentQuestionInProgressBar(isCorrect,userAnswer.question_id,userAnswer.answer);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);

            // In accuracy mode a wrong answer resets the correct streak and ends the game.
            // Otherwise play continues.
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
    /// Yields a single frame and does nothing else.
    /// </summary>
    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Only writes a log line.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }
    
    /// <summary>
    /// After a one-second wait, turns the colliders back on for every active selectable and served
    /// piece. This undoes OnClickPauseMenuButton, with the same null checks.
    /// </summary>
    IEnumerator StartResumeSushiColliderAnimation()
    {
        yield return new WaitForSeconds(1);
        
        GameObject[] previousSushiArray = GameObject.FindGameObjectsWithTag("One");
        if (previousSushiArray.Length != 0)
        {
            foreach (GameObject eachObject in previousSushiArray)
            {
                P01_SushiScript_112_AL script = eachObject.GetComponent<P01_SushiScript_112_AL>();
                if (script != null)
                {
                    eachObject.GetComponent<P01_SushiScript_112_AL>().OnOffCollider(true);
                }
            }
        }

        GameObject[] previousServedSushiArray = GameObject.FindGameObjectsWithTag("Two");
        if (previousServedSushiArray.Length != 0)
        {
            foreach (GameObject eachObject in previousServedSushiArray)
            {
                P01_ServedSushiScript_112_AL script = eachObject.GetComponent<P01_ServedSushiScript_112_AL>();
                if (script != null)
                {
                    eachObject.GetComponent<P01_ServedSushiScript_112_AL>().OnOffCollider(true);
                }
            }
        }
    }
    
}
