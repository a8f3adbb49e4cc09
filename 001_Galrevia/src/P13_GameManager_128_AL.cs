/*
 * Runs a gem question round: it parses the question JSON, picks the current question, fills four
 * gem slots from its c1–c4 field groups, and scores the player's two-digit answer. The question
 * comes from the built-in tutorial list, from the normal-mode `questions` list, or, in adaptive
 * learning mode, from the difficulty bucket and index that the adaptive learning manager reports.
 * The answer is read from a tens scroller and a units scroller and compared as a string with the
 * question's `answer`. Coroutines then play the reveal, then either a success sequence or a
 * gem-breaking failure sequence, record a JsonAnswer, and in normal mode update the score and move
 * on or end the game. OnStart has to run before any question is set up, because it caches the
 * components and start positions that InitializeQuestion and the reset step rely on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class P13_GameManager_128_AL : GameManager_ZapZapMath
{

    /// <summary>
    /// Stores the parsed payload in questionData, which every real-question lookup reads. In
    /// adaptive mode it also passes the data to the manager (only when online) and tells the
    /// manager how many questions each difficulty bucket holds.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString) {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P128>(jsonString);

        // If it is in adaptive learning mode, initialize the adaptive learning manager
        if(GameSetting.IsAdaptiveLearningMode()) {
            if(AdaptiveLearningManager.Instance.GetIsOnline()) {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            // Get the total number of questions for each difficulty and set them to the adaptive learning manager
            Dictionary<int, int> _difficultyAndTotalQuestionsCount = new Dictionary<int, int>();
            for(int i = 0, _length = questionData.data.all_questions.Count; i < _length; i++) {
                // Difficulty keys are strings parsed to int. For example, buckets "1" with 10
                // questions and "2" with 8 give {1:10, 2:8}. A repeated difficulty makes
                // Dictionary.Add throw, and a non-numeric one makes int.Parse throw.
                _difficultyAndTotalQuestionsCount.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            // The counts go to the manager only after the loop has seen every bucket, so the
            // manager receives one complete map.
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(_difficultyAndTotalQuestionsCount);
        }
    }

    /// <summary>
    /// Scans all_questions in order and returns the first bucket whose difficulty string equals the
    /// argument exactly, or null if none matches. Callers pass an int formatted with ToString, so a
    /// bucket stored as "01" would not match difficulty 1.
    /// </summary>
    private List<ResponseQuestion_P128> GetQuestions(string difficulty) {
        for(int i = 0, _length = questionData.data.all_questions.Count; i < _length; i++) {
            if(questionData.data.all_questions[i].difficulty == difficulty) {
                return questionData.data.all_questions[i].questions;
            }
        }

        return null;
    }

    protected override ResponseData GetQuestionResponseData() {
        return questionData.data;
    }

    /// <summary>
    /// Picks the question source. The tutorial always reads the dummy list at the base class
    /// question index. Outside the tutorial, useDummyData also selects the dummy list. Otherwise
    /// normal mode reads `questions` at that same index, adaptive mode reads a difficulty bucket,
    /// and any other mode falls back to the dummy list. The dummy list has five entries, so an
    /// index of 5 or more throws.
    /// </summary>
    protected ResponseQuestion_P128 GetCurrentQuestion() {
        if(GetCurrentGameStatus() == GameStatus.TUTORIAL) {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
        else {
            if(useDummyData) {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
            else {
                if(GameSetting.IsNormalGameMode()) {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if(GameSetting.IsAdaptiveLearningMode()) {
                    // Logically the game in adaptive learning mode will not configure to use dummy data
                    int _currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    // Adaptive mode ignores the base class index and uses the manager's own
                    // difficulty and its position inside that bucket.
                    List<ResponseQuestion_P128> _questions = GetQuestions(_currentDifficulty.ToString());
                    int _currentIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                    // If the manager's difficulty has no bucket, _questions is null and this
                    // indexing throws.
                    return _questions[_currentIndex];
                }
                else {
                    return dummyQuestionList[GetCurrentQuestionIndex()];
                }
            }
        }
    }















    /// <summary>
    /// Filled only by DeserializeObjectFromJson, so it must be set before any non-dummy question is
    /// requested.
    /// </summary>
    JsonResponse_P128 questionData;
    /// <summary>
    /// Rebuilt by GenerateDummyQuestions during OnStart. Its order decides which dummy each
    /// tutorial index shows.
    /// </summary>
    List<ResponseQuestion_P128> dummyQuestionList;
    /// <summary>
    /// Cleared at the start of each submission and set only when the submitted number's string
    /// equals the current answer.
    /// </summary>
    public bool isCorrect;

    /// <summary>
    /// Holds whichever question the last setup picked. Submission compares against its answer and
    /// records its id.
    /// </summary>
    ResponseQuestion_P128 currentQuestionClass = new ResponseQuestion_P128();
    /// <summary>
    /// The five dummy objects are reused, so calling GenerateDummyQuestions again overwrites these
    /// same instances rather than creating new ones.
    /// </summary>
    ResponseQuestion_P128 dummyQuestion1 = new ResponseQuestion_P128();
    ResponseQuestion_P128 dummyQuestion2 = new ResponseQuestion_P128();
    ResponseQuestion_P128 dummyQuestion3 = new ResponseQuestion_P128();
    ResponseQuestion_P128 dummyQuestion4 = new ResponseQuestion_P128();
    ResponseQuestion_P128 dummyQuestion5 = new ResponseQuestion_P128();
    public int currentQuestionId;
    /// <summary>
    /// Set to zero in OnStart and incremented after each real-game submission.
    /// </summary>
    int ownQuestionIndex = 0;

    public GameObject submitButtonObject;

    public GameObject scrollerValue1Object;
    public GameObject scrollerValue10Object;

    /// <summary>
    /// Records whether a scroll drag is active, so the delayed re-show of the submit button can be
    /// cancelled.
    /// </summary>
    bool isDraggingScrollBar = false;

    public string userAnswerString;
    /// <summary>
    /// Parsed from the current answer in SetUpQuestionDetail. A non-numeric answer throws there.
    /// </summary>
    public int totalAnswer;
    public int userSubmitedAnswer;

    /// <summary>
    /// The question, display and answer gem arrays are index-aligned: slot i of each shows group
    /// c(i+1). OnStart loops over questionGemObjectArray.Length for all of them, so the other
    /// arrays need at least that many entries.
    /// </summary>
    public GameObject[] questionGemObjectArray = new GameObject[4];
    public GameObject[] displayGemObjectArray = new GameObject[4];
    P13_GemScript_128_AL[] questionGemScriptArray = new P13_GemScript_128_AL[4];
    P13_GemScript_128_AL[] displayGemScriptArray = new P13_GemScript_128_AL[4];
    /// <summary>
    /// SetUpBrokenPieces draws sprite indexes from the green array's length and uses them in
    /// whichever colour array is active. Each colour array therefore needs at least that many
    /// sprites. The green array also needs at least as many sprites as brokenGemObjectArray has
    /// pieces, or the unique-index loop cannot finish.
    /// </summary>
    public Sprite[] brokenGreenTriangleGemSpriteArray = new Sprite[5];
    public Sprite[] brokenRedSquareGemSpriteArray = new Sprite[5];
    public Sprite[] brokenPurplePentagonGemSpriteArray = new Sprite[5];
    public Sprite[] brokenYellowHexagonGemSpriteArray = new Sprite[5];
    /// <summary>
    /// Set from outside through SetUpCurrentQuestionGemID. The values "0" to "3" choose the
    /// broken-sprite colour set.
    /// </summary>
    public string currentQuestionGemColorID;
    /// <summary>
    /// The slot the failure sequence animates, and over which the broken pieces are placed.
    /// </summary>
    public int currentQuestionGemIndex;

    public GameObject[] answerGemObjectArray = new GameObject[4];
    public GameObject[] answerDisplayGemObjectArray = new GameObject[4];
    P13_GemScript_128_AL[] answerGemScriptArray = new P13_GemScript_128_AL[4];
    P13_GemScript_128_AL[] answerDisplayGemScriptArray = new P13_GemScript_128_AL[4];


    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;

    [Header("Other objects")]
    public GameObject scannerObject;
    /// <summary>
    /// Captured in OnStart before any reset moves the scanner off-screen, so the reveal tween has a
    /// real target to return to.
    /// </summary>
    Vector3 initialScannerPosition;
    public GameObject[] brokenGemObjectArray = new GameObject[3];
    public GameObject brokenGemParent;
    /// <summary>
    /// Taken from the first broken piece and reapplied to every piece each time the pieces are set
    /// up.
    /// </summary>
    Vector3 initialBrokenGemScale;
    public GameObject shinyParticle;
    public GameObject brokenParticle;
    public GameObject gentlemanObject;
    Animator gentlemanAnimator;
    public GameObject blackCoverSpriteObject;

    public AudioClip helloAudio;
    public AudioClip gentlemanHappyAudio;
    public AudioClip gentlemanAngryAudio;
    public AudioClip scannerInAudio;
    public AudioClip displayQuestionAudio;
    public AudioClip shimmeringAudio;
    public AudioClip gemBreakAudio;
    public AudioSource sfxAudioSource;
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;
    VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;


    /// <summary>
    /// scroller1Script gives the units digit and scroller10Script the tens digit of the submitted
    /// number.
    /// </summary>
    P62_NumberScroller_309 scroller1Script;
    P62_NumberScroller_309 scroller10Script;

    /// <summary>
    /// The order here matters. Components must be cached before OnOffButtons and the reset step use
    /// them. The scanner and broken-piece start values must be read before anything moves them. The
    /// dummy list must exist before a tutorial question is requested.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();

        // Initialize the audio to play the question number
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        // Play the background music
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isCorrect = false;

        // Resets the base class question index so the first question, tutorial or real, is index
        // 0.
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        scroller1Script = scrollerValue1Object.GetComponent<P62_NumberScroller_309>();
        scroller10Script = scrollerValue10Object.GetComponent<P62_NumberScroller_309>();

        for (int i = 0; i < questionGemObjectArray.Length; i++) {
            questionGemScriptArray[i] = questionGemObjectArray[i].GetComponent<P13_GemScript_128_AL>();
            displayGemScriptArray[i] = displayGemObjectArray[i].GetComponent<P13_GemScript_128_AL>();
            // Each display gem records its own starting position here, before any animation moves
            // it.
            displayGemScriptArray[i].InitializeDisplayGemPosition();

            answerGemScriptArray[i] = answerGemObjectArray[i].GetComponent<P13_GemScript_128_AL>();
            answerDisplayGemScriptArray[i] = answerDisplayGemObjectArray[i].GetComponent<P13_GemScript_128_AL>();
            answerDisplayGemScriptArray[i].InitializeDisplayGemPosition();
        }

        scannerObject.SetActive(true);
        // Read while the scanner still sits where the scene placed it. ResetObjectsBeforeQuestion
        // later moves it to y = -1500.
        initialScannerPosition = scannerObject.transform.localPosition;
        initialBrokenGemScale = brokenGemObjectArray[0].transform.localScale;
        
        gentlemanAnimator = gentlemanObject.GetComponent<Animator>();

        isDraggingScrollBar = false;
        ownQuestionIndex = 0;

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        // The scene starts fully covered. The initialisation coroutines shrink and hide the cover.
        blackCoverSpriteObject.SetActive(true);

        // Keeps the submit button and scrollers hidden until the reveal sequence finishes.
        OnOffButtons(false);
        
        GenerateDummyQuestions();

        Debug.Log("on start() now");
    }

    /// <summary>
    /// In adaptive mode the manager calls InitializeQuestion for both a new question and a replay,
    /// so the manager decides when the board is rebuilt.
    /// </summary>
    protected override void SetUpGame() 
    {
        // If it is in adaptive learning mode, set up callback of initialize question and replay question
        if(GameSetting.IsAdaptiveLearningMode()) {
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized() 
    {
        
    }

    protected override void OnGameStarted() 
    {
        // When game started, proceed to play in game

        InitializeQuestion();
    }

    protected override void OnGameEnded() 
    {
        
    }
    
    /// <summary>
    /// Always resets the board first. The game status then chooses dummy or real setup and its
    /// reveal coroutine. Any other status only resets.
    /// </summary>
    protected override void InitializeQuestion() {
        Debug.Log("initialize question for state" + GetCurrentGameStatus());

        ResetObjectsBeforeQuestion();

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL) {
            SetUpDummyQuestion();
            StartCoroutine(RunAnimationOfInitializingTutorialQuestion());
            
        } else if(GetCurrentGameStatus() == GameStatus.GAME_STARTED) {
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
        // Hides the helper hand for the current difficulty as soon as an answer goes in.
        this.gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), false);
        
        // Hides the submit button and scrollers while the result sequence plays.
        OnOffButtons(false);

        isCorrect = false;

        userSubmitedAnswer = 0;
        int _scrollerValue1 = scroller1Script.ReturnCurrentValue();
        int _scrollerValue10 = scroller10Script.ReturnCurrentValue();

        // For example, tens 2 and units 4 give 24, then "24". Because the comparison is on
        // strings, an answer stored with a leading zero such as "07" would never match "7".
        userSubmitedAnswer = (_scrollerValue10 * 10) + _scrollerValue1;
        userAnswerString = userSubmitedAnswer.ToString();
        
        if(userSubmitedAnswer.ToString() == currentQuestionClass.answer) {
            isCorrect = true;
        }
        Debug.Log("user answer: " + userAnswerString);

        // A submission in any other status is scored but plays no animation.
        if(GetCurrentGameStatus() == GameStatus.GAME_STARTED) {
            RunSubmittingAnswer();
        } else if(GetCurrentGameStatus() == GameStatus.TUTORIAL) {
            RunSubmittingAnswerForTutorial();
        }
    }

    protected override void RunSubmittingAnswer() {
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    protected override void RunSubmittingAnswerForTutorial() {
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    protected override void RunNextQuestionAnimation() {
        Debug.Log("run next question animation");

        InitializeQuestion();
    }

    /// <summary>
    /// Builds five tutorial questions with difficulties "1" to "5". Each has exactly one field set
    /// to "?", and every au/ad field and every answer is numeric, as SetUpQuestionDetail's
    /// int.Parse calls require.
    /// </summary>
    protected override void GenerateDummyQuestions() {
        dummyQuestionList = new List<ResponseQuestion_P128>();

        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.answer = "3";
        dummyQuestion1.c1 = "0";
        dummyQuestion1.c1u = "3";
        dummyQuestion1.c1d = "1";
        dummyQuestion1.c1au = "3";
        dummyQuestion1.c1ad = "1";
        dummyQuestion1.c2 = "2";
        dummyQuestion1.c2u = "5";
        dummyQuestion1.c2d = "2";
        dummyQuestion1.c2au = "5";
        dummyQuestion1.c2ad = "2";
        dummyQuestion1.c3 = "0";
        dummyQuestion1.c3u = "3";
        dummyQuestion1.c3d = "2";
        dummyQuestion1.c3au = "3";
        dummyQuestion1.c3ad = "2";
        dummyQuestion1.c4 = "2";
        dummyQuestion1.c4u = "5";
        dummyQuestion1.c4d = "?";
        dummyQuestion1.c4au = "5";
        dummyQuestion1.c4ad = "3";

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.answer = "24";
        dummyQuestion2.c1 = "3";
        dummyQuestion2.c1u = "30";
        dummyQuestion2.c1d = "20";
        dummyQuestion2.c1au = "30";
        dummyQuestion2.c1ad = "20";
        dummyQuestion2.c2 = "2";
        dummyQuestion2.c2u = "25";
        dummyQuestion2.c2d = "15";
        dummyQuestion2.c2au = "25";
        dummyQuestion2.c2ad = "15";
        dummyQuestion2.c3 = "1";
        dummyQuestion2.c3u = "?";
        dummyQuestion2.c3d = "12";
        dummyQuestion2.c3au = "24";
        dummyQuestion2.c3ad = "12";
        dummyQuestion2.c4 = "0";
        dummyQuestion2.c4u = "21";
        dummyQuestion2.c4d = "14";
        dummyQuestion2.c4au = "21";
        dummyQuestion2.c4ad = "14";

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.answer = "5";
        dummyQuestion3.c1 = "2";
        dummyQuestion3.c1u = "5";
        dummyQuestion3.c1d = "3";
        dummyQuestion3.c1au = "5";
        dummyQuestion3.c1ad = "2";
        dummyQuestion3.c2 = "2";
        dummyQuestion3.c2u = "5";
        dummyQuestion3.c2d = "4";
        dummyQuestion3.c2au = "5";
        dummyQuestion3.c2ad = "3";
        dummyQuestion3.c3 = "2";
        dummyQuestion3.c3u = "5";
        dummyQuestion3.c3d = "5";
        dummyQuestion3.c3au = "5";
        dummyQuestion3.c3ad = "4";
        dummyQuestion3.c4 = "2";
        dummyQuestion3.c4u = "?";
        dummyQuestion3.c4d = "2";
        dummyQuestion3.c4au = "5";
        dummyQuestion3.c4ad = "1";

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.answer = "13";
        dummyQuestion4.c1 = "3";
        dummyQuestion4.c1u = "24";
        dummyQuestion4.c1d = "5";
        dummyQuestion4.c1au = "6";
        dummyQuestion4.c1ad = "5";
        dummyQuestion4.c2 = "3";
        dummyQuestion4.c2u = "24";
        dummyQuestion4.c2d = "?";
        dummyQuestion4.c2au = "6";
        dummyQuestion4.c2ad = "3";
        dummyQuestion4.c3 = "3";
        dummyQuestion4.c3u = "24";
        dummyQuestion4.c3d = "21";
        dummyQuestion4.c3au = "6";
        dummyQuestion4.c3ad = "1";
        dummyQuestion4.c4 = "3";
        dummyQuestion4.c4u = "24";
        dummyQuestion4.c4d = "1";
        dummyQuestion4.c4au = "6";
        dummyQuestion4.c4ad = "6";

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.answer = "5";
        dummyQuestion5.c1 = "1";
        dummyQuestion5.c1u = "10";
        dummyQuestion5.c1d = "11";
        dummyQuestion5.c1au = "4";
        dummyQuestion5.c1ad = "4";
        dummyQuestion5.c2 = "1";
        dummyQuestion5.c2u = "20";
        dummyQuestion5.c2d = "7";
        dummyQuestion5.c2au = "4";
        dummyQuestion5.c2ad = "1";
        dummyQuestion5.c3 = "1";
        dummyQuestion5.c3u = "20";
        dummyQuestion5.c3d = "17";
        dummyQuestion5.c3au = "4";
        dummyQuestion5.c3ad = "3";
        dummyQuestion5.c4 = "1";
        dummyQuestion5.c4u = "?";
        dummyQuestion5.c4d = "3";
        dummyQuestion5.c4au = "4";
        dummyQuestion5.c4ad = "2";

        // Adding in this order maps tutorial index 0 to dummyQuestion1 through index 4 to
        // dummyQuestion5.
        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    void Update()
    {
        
    }





    //*** INTERACTION FUNCTION

    public void OnClickSubmitButton() {
        Debug.Log("pressing submit button");

        OnAnswerSubmitted();
    }

    public void OnClickResetButton() {
        Debug.Log("pressing reset button");

        ResetQuestion();
    }

    public void OnDraggingScrollBar() {
        // Shrinks the submit button to zero while a scroller is being dragged.
        isDraggingScrollBar = true;
        TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
    }

    /// <summary>
    /// Starts a 0.5 s delayed re-show. StartOnSubmitButtonAnimation checks the flag again after the
    /// delay, so a new drag within that time keeps the button hidden.
    /// </summary>
    public void OnReleaseScrollBar() {
        isDraggingScrollBar = false;
        StartCoroutine(StartOnSubmitButtonAnimation());
    }

    /// <summary>
    /// Stores the colour id and slot that the failure sequence and SetUpBrokenPieces use. It needs
    /// to be called before a wrong answer is submitted.
    /// </summary>
    public void SetUpCurrentQuestionGemID(string in_gemID, int in_gemIndex) {
        currentQuestionGemColorID = in_gemID;
        currentQuestionGemIndex = in_gemIndex;
    }





    //*** SETUP & RESET FUNCTION

    void SetUpDummyQuestion() {
        // GetCurrentQuestion checks this flag outside the tutorial, so it has to be set before the
        // lookup.
        useDummyData = true;

        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }
    
    void SetUpRealQuestion() {
        // Clearing the flag lets GetCurrentQuestion use the source for the current game mode.
        useDummyData = false;

        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    /// <summary>
    /// Loads the same question into both the question gems and the answer gems, passing slot
    /// numbers 0–3 and the difficulty as a string. The u and d fields pass through as strings, so
    /// "?" is allowed there. The au, ad and answer fields are parsed and throw if they are not
    /// numeric.
    /// </summary>
    void SetUpQuestionDetail() {
        Debug.Log("current question answer: " + currentQuestionClass.answer);
        totalAnswer = int.Parse(currentQuestionClass.answer);

        displayGemScriptArray[0].SetUpDisplayGem(currentQuestionClass.c1);
        displayGemScriptArray[1].SetUpDisplayGem(currentQuestionClass.c2);
        displayGemScriptArray[2].SetUpDisplayGem(currentQuestionClass.c3);
        displayGemScriptArray[3].SetUpDisplayGem(currentQuestionClass.c4);

        questionGemScriptArray[0].SetUpQuestionGem(currentQuestionClass.c1, currentQuestionClass.c1u, currentQuestionClass.c1d, int.Parse(currentQuestionClass.c1au), int.Parse(currentQuestionClass.c1ad), 0, ReturnCurrentDifficulty().ToString());
        questionGemScriptArray[1].SetUpQuestionGem(currentQuestionClass.c2, currentQuestionClass.c2u, currentQuestionClass.c2d, int.Parse(currentQuestionClass.c2au), int.Parse(currentQuestionClass.c2ad), 1, ReturnCurrentDifficulty().ToString());
        questionGemScriptArray[2].SetUpQuestionGem(currentQuestionClass.c3, currentQuestionClass.c3u, currentQuestionClass.c3d, int.Parse(currentQuestionClass.c3au), int.Parse(currentQuestionClass.c3ad), 2, ReturnCurrentDifficulty().ToString());
        questionGemScriptArray[3].SetUpQuestionGem(currentQuestionClass.c4, currentQuestionClass.c4u, currentQuestionClass.c4d, int.Parse(currentQuestionClass.c4au), int.Parse(currentQuestionClass.c4ad), 3, ReturnCurrentDifficulty().ToString());

        answerDisplayGemScriptArray[0].SetUpDisplayGem(currentQuestionClass.c1);
        answerDisplayGemScriptArray[1].SetUpDisplayGem(currentQuestionClass.c2);
        answerDisplayGemScriptArray[2].SetUpDisplayGem(currentQuestionClass.c3);
        answerDisplayGemScriptArray[3].SetUpDisplayGem(currentQuestionClass.c4);

        answerGemScriptArray[0].SetUpQuestionGem(currentQuestionClass.c1, currentQuestionClass.c1u, currentQuestionClass.c1d, int.Parse(currentQuestionClass.c1au), int.Parse(currentQuestionClass.c1ad), 0, ReturnCurrentDifficulty().ToString());
        answerGemScriptArray[1].SetUpQuestionGem(currentQuestionClass.c2, currentQuestionClass.c2u, currentQuestionClass.c2d, int.Parse(currentQuestionClass.c2au), int.Parse(currentQuestionClass.c2ad), 1, ReturnCurrentDifficulty().ToString());
        answerGemScriptArray[2].SetUpQuestionGem(currentQuestionClass.c3, currentQuestionClass.c3u, currentQuestionClass.c3d, int.Parse(currentQuestionClass.c3au), int.Parse(currentQuestionClass.c3ad), 2, ReturnCurrentDifficulty().ToString());
        answerGemScriptArray[3].SetUpQuestionGem(currentQuestionClass.c4, currentQuestionClass.c4u, currentQuestionClass.c4d, int.Parse(currentQuestionClass.c4au), int.Parse(currentQuestionClass.c4ad), 3, ReturnCurrentDifficulty().ToString());
    }

    /// <summary>
    /// Chooses distinct sprite indexes by rejection sampling, one per broken piece. The -1 sentinel
    /// can never equal a drawn value, because Range returns 0 to n-1. For example, with 5 sprites
    /// and 3 pieces, the draws 2, 2, 4, 0 give [2, 4, 0].
    /// </summary>
    void SetUpBrokenPieces() {
        int[] _randomPieceIndexes = new int[brokenGemObjectArray.Length];
        int _counter = 0;

        // The index -1 means it is an empty value
        for(int i = 0; i < _randomPieceIndexes.Length; i++) {
            _randomPieceIndexes[i] = -1;
        }

        // Get 3 unique random index
        do {
            // The integer overload of Random.Range excludes its maximum, so with 5 sprites the
            // values are 0 to 4.
            int _indexValue = UnityEngine.Random.Range(0, brokenGreenTriangleGemSpriteArray.Length);

            bool _isFound = false;
            for(int i = 0; i < _randomPieceIndexes.Length; i++) {
                if(_randomPieceIndexes[i] == _indexValue) {
                    _isFound = true;
                    break;
                }
            }
            
            if(!_isFound) {
                _randomPieceIndexes[_counter] = _indexValue;
                _counter++;
            }
            
        } while (_counter < _randomPieceIndexes.Length);


        // Set up the broken pieces according to the current gem color id
        for(int i = 0; i < _randomPieceIndexes.Length; i++) {
            // An unknown colour id only logs. The piece keeps whatever sprite it already had, but
            // its position and scale are still reset below.
            switch (currentQuestionGemColorID) {
                case "0":
                    brokenGemObjectArray[i].GetComponent<UI2DSprite>().sprite2D = brokenGreenTriangleGemSpriteArray[_randomPieceIndexes[i]];
                    break;

                case "1":
                    brokenGemObjectArray[i].GetComponent<UI2DSprite>().sprite2D = brokenRedSquareGemSpriteArray[_randomPieceIndexes[i]];
                    break;

                case "2":
                    brokenGemObjectArray[i].GetComponent<UI2DSprite>().sprite2D = brokenPurplePentagonGemSpriteArray[_randomPieceIndexes[i]];
                    break;

                case "3":
                    brokenGemObjectArray[i].GetComponent<UI2DSprite>().sprite2D = brokenYellowHexagonGemSpriteArray[_randomPieceIndexes[i]];
                    break;

                default:
                    Debug.Log("error set up broken gem: " + currentQuestionGemColorID);
                    break;
            }

            brokenGemObjectArray[i].GetComponent<UI2DSprite>().MakePixelPerfect();
            // Pieces start stacked at the parent origin. The submit coroutine has already moved
            // the parent onto the chosen display gem.
            brokenGemObjectArray[i].transform.localPosition = Vector3.zero;
            brokenGemObjectArray[i].transform.localScale = initialBrokenGemScale;
        }
    }

    /// <summary>
    /// Returns every shared object to its pre-question state: gems hidden, display gems re-enabled,
    /// pieces hidden, scrollers cleared, scanner off-screen, particles stopped and the cover shown.
    /// Both the tutorial and the real question path rely on this.
    /// </summary>
    void ResetObjectsBeforeQuestion() {
        userAnswerString = string.Empty;
    
        for(int i = 0; i < questionGemObjectArray.Length; i++) {
            questionGemScriptArray[i].OffAllQuestionGems();

            displayGemObjectArray[i].SetActive(true);
            displayGemScriptArray[i].OffAllDisplayGems();

            answerGemScriptArray[i].OffAllQuestionGems();

            answerDisplayGemObjectArray[i].SetActive(true);
            answerDisplayGemScriptArray[i].OffAllDisplayGems();
        }

        for(int i = 0; i < brokenGemObjectArray.Length; i++) {
            brokenGemObjectArray[i].SetActive(false);
        }

        scroller1Script.ResetNumberScroll();
        scroller10Script.ResetNumberScroll();

        // This off-screen point is where the reveal tween starts, and where the correct-answer
        // sequence sends the scanner back.
        scannerObject.transform.localPosition = new Vector3(0, -1500, 0);
        // Restarts this animator state from normalized time 0. Layer -1 lets the Animator find the
        // state by name in any layer.
        gentlemanAnimator.Play("CasherMathling", -1, 0f);

        shinyParticle.GetComponent<ParticleSystem>().Stop();
        shinyParticle.SetActive(false);
        brokenParticle.GetComponent<ParticleSystem>().Stop();
        brokenParticle.SetActive(false);

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    void ResetQuestion() {
        
    }

    void ResetQuestionForTutorial() {
        userAnswerString = string.Empty;
        OnOffButtons(true);
    }

    /// <summary>
    /// Shows or hides the submit button and both scrollers together, so they never disagree.
    /// </summary>
    void OnOffButtons(bool in_isOn) {
        if (in_isOn) {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);

            scroller1Script.OnOffScrollObject(true);
            scroller10Script.OnOffScrollObject(true);

        } else {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);

            scroller1Script.OnOffScrollObject(false);
            scroller10Script.OnOffScrollObject(false);
        }
    }

    // This method is for returning the effective difficulty for the game
    int ReturnCurrentDifficulty() {
        // If the game is in normal game mode
        if(GameSetting.IsNormalGameMode()) {
            // Normal mode stores the player's difficulty as a string. A non-numeric value throws
            // here.
            return int.Parse(GetPlayerCurrentDifficulty());
        }
        // If the game is in adaptive learning mode
        else if(GameSetting.IsAdaptiveLearningMode()) {
            // Always get the difficulty from adaptive learning manager
            return AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
        }
        else {
            // Any mode other than normal or adaptive is treated as difficulty 1.
            return 1;
        }
    }

    IEnumerator StartOnSubmitButtonAnimation() {
        // The delay gives the player a moment to grab a scroller again before the button returns.
        yield return new WaitForSeconds(0.5f);
        if (!isDraggingScrollBar) {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
        }
    }
    





    
    //**** ANIMATION FUNCTION ****//

    IEnumerator RunAnimationOfInitializingTutorialQuestion () {
        // Only lifts the black cover. The tutorial path does not play the scanner or gem reveal.
        Debug.Log("run animation of initializing tutorial question");
        
        // Remove the black cover
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

        // The 0.5 s wait outlasts the 0.3 s shrink tween, so the cover is deactivated only after
        // it has vanished.
        yield return new WaitForSeconds(0.5f);
        
        blackCoverSpriteObject.SetActive(false);
    }

    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial () {
        Debug.Log("run animation of submitting answer during tutorial");
        
        yield return new WaitForSeconds(0.1f);
    }

    IEnumerator RunAnimationOfInitializingQuestion () {
        Debug.Log("run animation of initializing question");

        // Remove the black cover
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

        yield return new WaitForSeconds(0.5f);

        blackCoverSpriteObject.SetActive(false);

        // Play voice over "hello"
        sfxAudioSource.PlayOneShot(helloAudio);

        // The steps are spaced 0.5 + 1 + 1 + 1.5 = 4 s in total before the player can answer.
        yield return new WaitForSeconds(1f);

        // Display scanner
        TweenPosition.Begin(scannerObject, 0.7f, initialScannerPosition).method = UITweener.Method.BounceIn;
        sfxAudioSource.PlayOneShot(scannerInAudio);

        yield return new WaitForSeconds(1f);

        // Show the question and answer panel
        for(int i = 0; i < questionGemObjectArray.Length; i++) {
            // Fades in the question gems and the answer gems together. The answer gems are the
            // ones that later reveal the correct value.
            questionGemScriptArray[i].PlayQuestionGemParentTAlpha(1f);
            answerGemScriptArray[i].PlayQuestionGemParentTAlpha(1f);
        }
        sfxAudioSource.PlayOneShot(displayQuestionAudio);

        yield return new WaitForSeconds(1.5f);

        OnOffButtons(true);
        // Tells the adaptive manager the question is ready. This runs in every mode, not only
        // adaptive mode.
        AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        this.gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), true);
    }

    IEnumerator RunAnimationOfSubmittingAnswer () {
        Debug.Log("run animation of submitting answer");
        JsonAnswer userAnswer = new JsonAnswer();

        // Moves the broken-piece parent over the chosen slot before either branch runs, so the
        // pieces appear where that gem was.
        brokenGemParent.transform.localPosition = displayGemObjectArray[currentQuestionGemIndex].transform.localPosition;

        yield return new WaitForSeconds(0.3f);

        // On a correct answer the gems fade out, the scanner leaves, sparkles play and the
        // animated figure wins. Counting the 0.3 s lead-in, this branch takes about 7.3 s before
        // the shared tail.
        if(isCorrect) {
            Debug.Log("correct");
            
            for(int i = 0; i < questionGemObjectArray.Length; i++) {
                questionGemScriptArray[i].PlayQuestionGemParentTAlpha(0f);
            }

            sfxAudioSource.PlayOneShot(displayQuestionAudio);

            yield return new WaitForSeconds(1.5f);

            TweenPosition.Begin(scannerObject, 0.5f, new Vector3(0, -1500, 0)).method = UITweener.Method.EaseOut;
            sfxAudioSource.PlayOneShot(scannerInAudio);

            yield return new WaitForSeconds(1f);

            shinyParticle.SetActive(true);
            shinyParticle.GetComponent<ParticleSystem>().Play();
            sfxAudioSource.PlayOneShot(shimmeringAudio);

            yield return new WaitForSeconds(1f);

            gentlemanAnimator.Play("CasherMathlingWin", -1, 0f);
            sfxAudioSource.PlayOneShot(gentlemanHappyAudio);

            yield return new WaitForSeconds(1f);
            
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            // The correct count goes up here, before ShowCorrect, which may use it.
            IncreaseUserCorrectCount();

            userAnswer.correct = "1";
            ShowCorrect();

            yield return new WaitForSeconds(1.5f);
        } else {
            Debug.Log("wrong");

            // The pieces are prepared before the chosen gem fades, so they are ready when the
            // display gem is hidden.
            SetUpBrokenPieces();
            questionGemScriptArray[currentQuestionGemIndex].PlayQuestionGemTAlpha();

            yield return new WaitForSeconds(1f);

            displayGemScriptArray[currentQuestionGemIndex].OnOffDisplayGemTPosition(true);

            yield return new WaitForSeconds(2f);

            displayGemScriptArray[currentQuestionGemIndex].OnOffDisplayGemTPosition(false);

            brokenParticle.SetActive(true);
            brokenParticle.GetComponent<ParticleSystem>().Play();

            // Hides the whole display gem at the same moment the pieces scatter, so the gem
            // appears to shatter.
            displayGemObjectArray[currentQuestionGemIndex].SetActive(false);

            sfxAudioSource.PlayOneShot(gemBreakAudio);

            yield return new WaitForSeconds(0.2f);

            for(int i = 0; i < brokenGemObjectArray.Length; i++) {
                brokenGemObjectArray[i].SetActive(true);
                // Each piece flies to a random offset, with x from -50 to 50 and y from -30 to 10,
                // around the parent.
                TweenPosition.Begin(brokenGemObjectArray[i], 0.2f, new Vector3(UnityEngine.Random.Range(-50f, 50f), UnityEngine.Random.Range(-30f, 10f), 0));
            }

            yield return new WaitForSeconds(2f);

            gentlemanAnimator.Play("CasherMathlingLose", -1, 0f);
            sfxAudioSource.PlayOneShot(gentlemanAngryAudio);

            yield return new WaitForSeconds(1f);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);

            userAnswer.correct = "0";
            ShowWrong();

            yield return new WaitForSeconds(1.5f);

            answerDisplayScript.PlayCorrectPanelIn();
            // After a wrong answer, the chosen answer gem reveals the correct value while the
            // panel is shown.
            answerGemScriptArray[currentQuestionGemIndex].PlayShowAnswerTColor(currentQuestionClass.answer);

            yield return new WaitForSeconds(3f);

            answerDisplayScript.PlayCorrectPanelOut();

        }

        yield return new WaitForSeconds(0.1f);

        // If the game is running in normal game mode, play the wait animation time directly
        if(GameSetting.IsNormalGameMode()) {
            // Give the time for animation of toggling total yellow numbers
            yield return new WaitForSeconds(1.5f);
        }
        // If the game is running in adaptive learning mode, wait until the animation of feedback controller is done
        else if(GameSetting.IsAdaptiveLearningMode()) {
            // Wait until the playing animation is finished
            do {
                // Polls once per frame until the feedback controller's animation ends. It always
                // waits at least one frame.
                yield return null;
            } while(AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }
        


        // The answer is recorded after feedback finishes, using the question id and the string
        // built at submission.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);

        yield return new WaitForSeconds(0.1f);

        // Brings the cover back so the next InitializeQuestion starts hidden.
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);

        ownQuestionIndex++;
        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode advances from here. In adaptive mode this coroutine ends, and the
        // callbacks registered in SetUpGame are the shown route to the next question.
        if(GameSetting.IsNormalGameMode()) {
            yield return new WaitForSeconds(0.5f);

            // update the current user point
            yield return StartCoroutine(UpdateUserScore());

            yield return new WaitForSeconds(0.2f);

            // If the question is wrong and game type is accuracy, end game without showing next question
            // Player only has a chance to do one question
            if(!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
                // In accuracy games a wrong answer clears the correct count and ends the game
                // instead of moving on.
                ResetUserCorrectCount();
                EndGame();
            } else {
                // Proceed to run the next question animation
                NextQuestion();
            }
        }
    }

    IEnumerator RunAnimationOfShowingNextQuestion() {
        yield return null;
    }

    //***DUMMY TUTORIAL FUNCTION

    public void GoToNextTutorialStep() {
        Debug.Log("go to next tutorial step");
    }







    #region Json data

    // Json data from the Internet

    public class JsonResponse_P128 : JsonResponse {
        /// <summary>
        /// Newtonsoft.Json fills this property from the payload's data object.
        /// </summary>
        public ResponseData_P128 data { get; set; }
    }

    // Normal game mode uses questions
    // Adaptive learning mode uses all_questions
    public class ResponseData_P128 : ResponseData {
        /// <summary>
        /// Normal mode reads `questions`, indexed by the base class index. Adaptive mode reads
        /// `all_questions`, grouped by difficulty.
        /// </summary>
        public List<ResponseQuestion_P128> questions { get; set; }
        public List<ResponseQuestion_P128_Question> all_questions { get; set; }
    }
    
    // Adaptive learning mode - Single player game
    public class ResponseQuestion_P128_Question {
        /// <summary>
        /// Kept as a string. Lookups match it exactly against an int's ToString, and the count
        /// setup parses it.
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P128> questions { get; set; }
    }

    
    /// <summary>
    /// Holds four groups of five strings, c1 to c4, and each group fills one gem slot. The u and d
    /// strings are passed through unchanged and may be "?". The au and ad strings must parse as
    /// integers.
    /// </summary>
    public class ResponseQuestion_P128 : ResponseQuestion {
        public string c1 { get; set; }
        public string c1u { get; set; }
        public string c1d { get; set; }
        public string c1au { get; set; }
        public string c1ad { get; set; }

        public string c2 { get; set; }
        public string c2u { get; set; }
        public string c2d { get; set; }
        public string c2au { get; set; }
        public string c2ad { get; set; }

        public string c3 { get; set; }
        public string c3u { get; set; }
        public string c3d { get; set; }
        public string c3au { get; set; }
        public string c3ad { get; set; }

        public string c4 { get; set; }
        public string c4u { get; set; }
        public string c4d { get; set; }
        public string c4au { get; set; }
        public string c4ad { get; set; }
    }
    #endregion

}
