/*
 * Runs a number-bond round: a passenger count is shown as a number word, and the player picks
 * number cards whose values must add up to it, then submits. Questions come from deserialized JSON
 * or from five built-in tutorial questions. Normal mode reads them by index, and adaptive mode
 * uses the difficulty and index from AdaptiveLearningManager. Each question passes through
 * InitializeQuestion, SetUpQuestionDetail and SetAllCardsObject, which fill optionValue, lay the
 * cards out in a random order and search for a two- or three-card solution that sets the
 * answer-card sprites. ClickedCard fills userAnswerList and the passenger slots in pick order, and
 * OnAnswerSubmitted sums that list and compares it with the question text. Coroutines then run the
 * ship, sound and cover animations, record the answer and, in normal mode, move on or end the
 * game; shared fields such as totalCardAmount, currentQuestionClass and the selected ship mean a
 * question must be set up before its cards, ship or answer are used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Xml.XPath;
using System;
using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

/// <summary>
/// Overrides GameManager_ZapZapMath hooks: OnStart caches card components, SetUpGame wires the
/// adaptive callbacks, and OnGameStarted, ProceedToGameTutorial and RunNextQuestionAnimation all
/// lead into InitializeQuestion.
/// </summary>
public class P02_GameManager_157_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// JSON root for this game; data holds both the flat question list read in normal mode and the
    /// per-difficulty buckets read in adaptive mode.
    /// </summary>
    public class JsonResponse_P157 : JsonResponse
    {
        public ResponseData_P157 data { get; set; }
    }

    public class ResponseData_P157 : ResponseData
    {
        public List<ResponseQuestion_P157> questions { get; set; }
        public List<ResponseQuestion_P157_Question> all_questions { get; set; }
    }

    /// <summary>
    /// One difficulty bucket; difficulty is a numeric string that DeserializeObjectFromJson parses
    /// with int.Parse and GetQuestions matches by exact string equality.
    /// </summary>
    public class ResponseQuestion_P157_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P157> questions { get; set; }
    }

    /// <summary>
    /// Holds up to six card values as strings, with trailing options left empty to use fewer cards;
    /// every filled option must parse as an int of at least 1, because it indexes cardSpriteArray
    /// and passangerSpriteArray at value minus one.
    /// </summary>
    public class ResponseQuestion_P157 : ResponseQuestion
    {
        public string answer_option_1 { get; set; }
        public string answer_option_2 { get; set; }
        public string answer_option_3 { get; set; }
        public string answer_option_4 { get; set; }
        public string answer_option_5 { get; set; }
        public string answer_option_6 { get; set; }
        public int fixed_num { get; set; }
    }

    /// <summary>
    /// Set by DeserializeObjectFromJson; every real-question lookup and GetQuestionResponseData
    /// read through it.
    /// </summary>
    private JsonResponse_P157 questionData;
    /// <summary>
    /// Built by GenerateDummyQuestions in OnStart and indexed by GetCurrentQuestionIndex during the
    /// tutorial and whenever useDummyData is set.
    /// </summary>
    private List<ResponseQuestion_P157> dummyQuestionList;
    /// <summary>
    /// The question being played; SetUpDummyQuestion and SetUpRealQuestion replace it, and answer
    /// checking, the solution search and the recorded question id all read it.
    /// </summary>
    private ResponseQuestion_P157 currentQuestionClass = new ResponseQuestion_P157();
    /// <summary>
    /// Step panels used at indexes 0, 1 and 2: 0 asks the player to build the number, 1 asks for
    /// Fly, and 2 appears after a correct tutorial answer.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    private int tutorialIndex = 0;

    /// <summary>
    /// Each of these texts goes through GameSetting.GetLocalizedString before it is shown on the
    /// tutorial labels.
    /// </summary>
    private string tutorialText1 = "Using the cards below, make the correct number of passengers that you see at the top and tap Fly.";
    private string tutorialText2 = "Tap 'Fly' to submit your answer.";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    public UILabel tutorial1Label, tutorial2Label;
    public List<GameObject> tutorialHighlightList = new List<GameObject>();

    /// <summary>
    /// Set false in OnStart and true when a tutorial question is initialized; ClickedCard checks it
    /// with isTutorialAnswered so that the first card picked advances the tutorial panel once.
    /// </summary>
    public bool isInteractiveTutorial;
    /// <summary>
    /// Result of the last OnAnswerSubmitted; both submit coroutines branch on it, and
    /// UpdateCurrentQuestionInProgressBar receives it.
    /// </summary>
    public bool isCorrect;
    public int currentQuestionId;
    public bool isTutorialAnswered;
    public string userAnswerString;
    /// <summary>
    /// While true, Update replays the animation of a random active card every half second; it is
    /// set at the end of RunAnimationOfInitializingQuestion and cleared on submit.
    /// </summary>
    private bool isQuestioning;
    private float cardAnimatorCountdown;

    public GameObject resetButtonObject;
    public GameObject submitButtonObject;
    public GameObject questionLabelObject;
    public GameObject blackCoverSpriteObject;
    public GameObject hintPanel;

    /// <summary>
    /// Turns on the per-question countdown; when false, OnStart hides the timer UI and Update skips
    /// the countdown.
    /// </summary>
    public bool isGotTimer;
    public GameObject timerParent;
    public GameObject timerSpriteObject;
    /// <summary>
    /// Seconds allowed per question; questionTimer starts from this value and Update divides by it
    /// to get the timer fill.
    /// </summary>
    public float gameTimer;
    private float questionTimer;
    private float timerAmount;
    /// <summary>
    /// Turned on only after the cards are on screen in RunAnimationOfInitializingQuestion, and
    /// turned off on submit and on reset, so the automatic submit in Update fires once per
    /// question.
    /// </summary>
    private bool isCountingTime;
    /// <summary>
    /// Counts submitted real questions; RunAnimationOfSubmittingAnswer raises it once per answer.
    /// </summary>
    private int ownQuestionIndex;

    /// <summary>
    /// Index 0 to 4 into each difficulty's ship lists, rolled with Random.Range(0, 5) before each
    /// ship entrance.
    /// </summary>
    public int currentShipID;
    /// <summary>
    /// Chosen by StartSpaceShipIn and reused by StartSpaceShipOut, so the exit animation expects
    /// the entrance for the same question to have run; OffAllShips clears this and the flame
    /// reference.
    /// </summary>
    private GameObject selectedShipObject;
    private GameObject selectedShipFlameObject;
    private ParticleSystem selectedShipParticle;

    /// <summary>
    /// Number of cards in play (SetUpQuestionDetail picks 3 to 6); loops over cards, passengers and
    /// the solution search stop at it, and cards above it stay hidden.
    /// </summary>
    private int totalCardAmount;
    public GameObject card2Parent;
    public GameObject card3Parent;
    public GameObject card4Parent;
    public GameObject card5Parent;
    public GameObject card6Parent;
    /// <summary>
    /// Random permutation of slot indexes: card i is sent to layout slot randomCardArrangement[i].
    /// </summary>
    private int[] randomCardArrangement;
    public GameObject card2SizeObject;
    public GameObject card3SizeObject;
    public GameObject card4SizeObject;
    public GameObject card5SizeObject;
    public GameObject card6SizeObject;

    /// <summary>
    /// Card objects in the order they were picked; its Count is the next free passenger slot in
    /// ClickedCard, and its card values are summed on submit.
    /// </summary>
    public List<GameObject> userAnswerList;
    private int answerTotalAmount;
    /// <summary>
    /// Target sum, parsed from the question text by the solution search.
    /// </summary>
    private int questionAnswer;
    /// <summary>
    /// Solution values found by RunCheckAnswerOptionCoroutine; answerValue3 stays 0 for a two-card
    /// solution.
    /// </summary>
    private int answerValue1;
    private int answerValue2;
    private int answerValue3;
    /// <summary>
    /// 2 or 3 when a solution is found, which selects the answer-card parent to show.
    /// </summary>
    private int totalAnswerAmount;
    private bool isFoundAnswerValues;

    public CorrectAnswerDisplay answerDisplayScript;
    public UILabel displayAnswerLabelClass;
    public GameObject answer2CardsParent;
    public GameObject answer3CardsParent;
    public UI2DSprite answer2Card12DSpriteClass;
    public UI2DSprite answer2Card22DSpriteClass;
    public UI2DSprite answer3Card12DSpriteClass;
    public UI2DSprite answer3Card22DSpriteClass;
    public UI2DSprite answer3Card32DSpriteClass;

    public GameObject cardInitialPoint;
    public GameObject spaceShipInitialPoint;
    public GameObject spaceShipEndPoint;

    public AudioClip planeInAudio;
    public AudioClip planeOutAudio;
    public AudioClip yayAudio;
    public AudioClip booAudio;
    public AudioSource sfxAudioSource;
    public AudioSource timerAudioSource;

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;
    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    /// <summary>
    /// Reused instances: GenerateDummyQuestions overwrites their fields on each call instead of
    /// creating new questions.
    /// </summary>
    private ResponseQuestion_P157 dummyQuestion1 = new ResponseQuestion_P157();
    private ResponseQuestion_P157 dummyQuestion2 = new ResponseQuestion_P157();
    private ResponseQuestion_P157 dummyQuestion3 = new ResponseQuestion_P157();
    private ResponseQuestion_P157 dummyQuestion4 = new ResponseQuestion_P157();
    private ResponseQuestion_P157 dummyQuestion5 = new ResponseQuestion_P157();

    /// <summary>
    /// Indexed by card value minus one, so a card worth 1 uses element 0; ClickedCard indexes
    /// passangerSpriteArray the same way.
    /// </summary>
    public Sprite[] cardSpriteArray = new Sprite[20];
    public Sprite[] passangerSpriteArray = new Sprite[20];
    /// <summary>
    /// Six reusable card objects; OnStart caches their P02_NumberCardScript_AL and UI2DSprite
    /// components at the same indexes in cardScriptArray and cardSpriteClassArray, so the three
    /// arrays must keep the same order and this one must not exceed six entries.
    /// </summary>
    public GameObject[] cardObjectArray = new GameObject[6];
    /// <summary>
    /// Slot i shows the i-th card picked, using the passenger sprite for that card's value.
    /// </summary>
    public GameObject[] passangerObjectArray = new GameObject[6];
    private P02_NumberCardScript_AL[] cardScriptArray = new P02_NumberCardScript_AL[6];
    private UI2DSprite[] cardSpriteClassArray = new UI2DSprite[6];

    /// <summary>
    /// Ships for difficulties 1 to 5; StartSpaceShipIn indexes them by currentShipID (0 to 4), and
    /// OffAllShips walks all five ship lists using diff1's count. Each ship, flame and particle
    /// list therefore needs at least five entries, and the ship lists at least as many as
    /// diff1ShipObjectArray.
    /// </summary>
    public List<GameObject> diff1ShipObjectArray = new List<GameObject>();
    public List<GameObject> diff2ShipObjectArray = new List<GameObject>();
    public List<GameObject> diff3ShipObjectArray = new List<GameObject>();
    public List<GameObject> diff4ShipObjectArray = new List<GameObject>();
    public List<GameObject> diff5ShipObjectArray = new List<GameObject>();
    public List<GameObject> diff1ShipFlameObjectArray = new List<GameObject>();
    public List<GameObject> diff2ShipFlameObjectArray = new List<GameObject>();
    public List<GameObject> diff3ShipFlameObjectArray = new List<GameObject>();
    public List<GameObject> diff4ShipFlameObjectArray = new List<GameObject>();
    public List<GameObject> diff5ShipFlameObjectArray = new List<GameObject>();
    public List<GameObject> diff1ShipParticleObjectArray = new List<GameObject>();
    public List<GameObject> diff2ShipParticleObjectArray = new List<GameObject>();
    public List<GameObject> diff3ShipParticleObjectArray = new List<GameObject>();
    public List<GameObject> diff4ShipParticleObjectArray = new List<GameObject>();
    public List<GameObject> diff5ShipParticleObjectArray = new List<GameObject>();

    /// <summary>
    /// Parsed card values for the current question, aligned by index with cardObjectArray; each
    /// question refreshes only the first totalCardAmount entries.
    /// </summary>
    private int[] optionValue = new int[6];
    /// <summary>
    /// Layout slots for each card count; SetCardSizeAndParent sends card i to slot
    /// randomCardArrangement[i] of the array for that count.
    /// </summary>
    public GameObject[] card2PositionArray = new GameObject[2];
    public GameObject[] card3PositionArray = new GameObject[3];
    public GameObject[] card4PositionArray = new GameObject[4];
    public GameObject[] card5PositionArray = new GameObject[5];
    public GameObject[] card6PositionArray = new GameObject[6];

    /// <summary>
    /// Parses the JSON into questionData. In adaptive mode it also passes the data to
    /// AdaptiveLearningManager when online, and reports how many questions each difficulty holds.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P157>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            // Keyed by the parsed difficulty: buckets "1" with 10 questions and "2" with 8 give
            // {1: 10, 2: 8}. A difficulty that does not parse throws FormatException, and two
            // buckets with the same difficulty make Dictionary.Add throw.
            var dictionary = new Dictionary<int, int>();
            var questionsWithDifficulty = questionData.data.all_questions;
            var totalDifficulty = questionsWithDifficulty.Count;
            for (var index = 0; index < totalDifficulty; index++)
            {
                dictionary.Add(int.Parse(questionsWithDifficulty[index].difficulty), questionsWithDifficulty[index].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(dictionary);
        }
    }

    /// <summary>
    /// Linear search by exact string match, so "1" and "01" are different buckets; it returns the
    /// first matching list, or null when no bucket has that difficulty.
    /// </summary>
    private List<ResponseQuestion_P157> GetQuestions(string difficulty)
    {
        var questionsWithDifficulty = questionData.data.all_questions;
        var totalDifficulty = questionsWithDifficulty.Count;
        for (var index = 0; index < totalDifficulty; index++)
        {
            if (questionsWithDifficulty[index].difficulty == difficulty)
            {
                return questionsWithDifficulty[index].questions;
            }
        }

        return null;
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Picks the active question from the game state. Tutorial and dummy-data play read
    /// dummyQuestionList at GetCurrentQuestionIndex, and normal mode reads the JSON list at the
    /// same index. Adaptive mode reads the bucket for the manager's current difficulty at the
    /// manager's own question index.
    /// </summary>
    protected ResponseQuestion_P157 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
        else
        {
            // SetUpDummyQuestion and SetUpRealQuestion set useDummyData just before calling here,
            // so it reflects which setup path called.
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    // The int difficulty is turned back into a string to match the JSON bucket; if
                    // no bucket matches, questions is null and the indexing below throws.
                    var currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    var questions = GetQuestions(currentDifficulty.ToString());
                    var currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[currentQuestionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // Reached when real data is requested but neither normal nor adaptive mode is set.
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// Runs before any question; the card component caches must be filled here because every later
    /// card loop reads cardScriptArray and cardSpriteClassArray.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        isInteractiveTutorial = false;
        isCorrect = false;
        // The question index is reset before currentQuestionId copies it, so currentQuestionId
        // holds the starting index.
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();
        for (var index = 0; index < cardObjectArray.Length; index++)
        {
            cardScriptArray[index] = cardObjectArray[index].GetComponent<P02_NumberCardScript_AL>();
            cardSpriteClassArray[index] = cardObjectArray[index].GetComponent<UI2DSprite>();
        }

        if (isGotTimer)
        {
            timerParent.SetActive(true);
        }
        else
        {
            timerParent.SetActive(false);
        }

        // The black cover starts at full size and visible; the initialize coroutines shrink it to
        // reveal the scene.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // The dummy questions must exist before the tutorial's first InitializeQuestion reads
        // dummyQuestionList.
        GenerateDummyQuestions();
        OffAllInteractiveTutorialObjects();
        // Submit and reset stay hidden until a question's cards are on screen.
        OnOffButtons(false);
        Debug.Log("on start() now");
    }

    /// <summary>
    /// In adaptive mode the manager calls InitializeQuestion itself, both for a new question and
    /// for a replay. The delegates are assigned, not added, so they replace any earlier handlers.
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

    protected override void OnGameReady()
    {
        base.OnGameReady();

        // The hint animation plays only in normal mode, and only when the base class's
        // showHintButton flag is on.
        if (GameSetting.IsNormalGameMode() && showHintButton)
        {
            UiManager_ZapZapMath.Instance.ShowHintAnimation();
        }
    }

    /// <summary>
    /// Entry into the real game: the first playable question is set up here, and later ones come
    /// through RunNextQuestionAnimation or the adaptive callbacks.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {

    }

    /// <summary>
    /// Common entry for every question: it clears the previous question's cards, passengers, ships
    /// and timer, then branches on the game status. Any status other than tutorial or started
    /// leaves the scene reset with the black cover up.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus());
        ResetObjectsBeforeQuestion();
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            // isTutorialAnswered is cleared so that the first card picked in this question
            // advances the tutorial panel.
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
        StartGame();
    }

    /// <summary>
    /// Checks the picked cards against the question: their values are summed, and the sum's decimal
    /// text must equal the question string. For question "7", cards 1 then 6 give answerTotalAmount
    /// 7, userAnswerString "1, 6, " and isCorrect true, while 1 and 2 give 3 and false.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        // The timer is stopped first so that Update cannot submit again while the result animation
        // runs.
        if (isGotTimer)
        {
            isCountingTime = false;
            timerAudioSource.Stop();
        }

        OnOffButtons(false);
        isQuestioning = false;
        // Clearing isQuestioning ends the idle card animation in Update.
        cardAnimatorCountdown = 0;

        isCorrect = true;
        answerTotalAmount = 0;
        // Submitting with no cards picked, including when the timer runs out, records "0" and
        // counts as wrong.
        if (userAnswerList.Count == 0)
        {
            userAnswerString = "0";
            isCorrect = false;
        }
        else
        {
            userAnswerString = string.Empty;
            foreach (var element in userAnswerList)
            {
                userAnswerString = userAnswerString + element.GetComponent<P02_NumberCardScript_AL>().cardIntValue + ", ";
                answerTotalAmount += element.GetComponent<P02_NumberCardScript_AL>().cardIntValue;
            }

            Debug.Log("answerTotalAmount: " + answerTotalAmount);
            // This is a string comparison, so a question text with a leading zero or spaces never
            // matches a sum.
            if (answerTotalAmount.ToString() == currentQuestionClass.question)
            {
                isCorrect = true;
            }
            else
            {
                isCorrect = false;
            }
        }

        Debug.Log("check user answer: " + userAnswerString);

        // The status at submit time picks the follow-up; under any other status the result is
        // computed but not animated.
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
    /// Five fixed tutorial questions; an empty option leaves that card unused, so question 1 uses
    /// three cards and question 5 uses six. Each one has a two- or three-card solution; for
    /// example, question 4 (target 10, cards 2, 4, 4, 3) is solved by 2 + 4 + 4.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        // A new list is created on each call, so calling this again does not add duplicates.
        dummyQuestionList = new List<ResponseQuestion_P157>();
        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question = "7";
        dummyQuestion1.answer_option_1 = "1";
        dummyQuestion1.answer_option_2 = "6";
        dummyQuestion1.answer_option_3 = "2";
        dummyQuestion1.answer_option_4 = string.Empty;
        dummyQuestion1.answer_option_5 = string.Empty;
        dummyQuestion1.answer_option_6 = string.Empty;

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question = "9";
        dummyQuestion2.answer_option_1 = "1";
        dummyQuestion2.answer_option_2 = "8";
        dummyQuestion2.answer_option_3 = "2";
        dummyQuestion2.answer_option_4 = "3";
        dummyQuestion2.answer_option_5 = string.Empty;
        dummyQuestion2.answer_option_6 = string.Empty;

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question = "3";
        dummyQuestion3.answer_option_1 = "1";
        dummyQuestion3.answer_option_2 = "1";
        dummyQuestion3.answer_option_3 = "1";
        dummyQuestion3.answer_option_4 = "2";
        dummyQuestion3.answer_option_5 = "4";
        dummyQuestion3.answer_option_6 = string.Empty;

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "10";
        dummyQuestion4.answer_option_1 = "2";
        dummyQuestion4.answer_option_2 = "4";
        dummyQuestion4.answer_option_3 = "4";
        dummyQuestion4.answer_option_4 = "3";
        dummyQuestion4.answer_option_5 = string.Empty;
        dummyQuestion4.answer_option_6 = string.Empty;

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.question = "10";
        dummyQuestion5.answer_option_1 = "1";
        dummyQuestion5.answer_option_2 = "3";
        dummyQuestion5.answer_option_3 = "6";
        dummyQuestion5.answer_option_4 = "8";
        dummyQuestion5.answer_option_5 = "6";
        dummyQuestion5.answer_option_6 = "5";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    /// <summary>
    /// Runs two per-frame tasks: the question countdown and the random card animation.
    /// </summary>
    private void Update()
    {
        #region counting question timer
        if (isGotTimer)
        {
            // The countdown pauses while the hint panel is open.
            if (isCountingTime && !hintPanel.activeSelf)
            {
                questionTimer -= Time.deltaTime;
                // The fill is remaining time over allowed time: with gameTimer 20 and 5 seconds
                // gone, questionTimer is 15 and the fill is 0.75.
                timerAmount = questionTimer / gameTimer;
                timerSpriteObject.GetComponent<UI2DSprite>().fillAmount = timerAmount;
                // When time runs out, whatever cards have been picked are submitted;
                // OnAnswerSubmitted clears isCountingTime, so this happens once.
                if (questionTimer <= 0)
                {
                    OnClickSubmitButton();
                }
            }
        }
        #endregion

        if (isQuestioning)
        {
            cardAnimatorCountdown += Time.deltaTime;
            // Every half second of questioning one card index is drawn; a draw that lands on a
            // hidden card plays nothing, so questions with fewer cards animate less often.
            if (cardAnimatorCountdown > 0.5f)
            {
                cardAnimatorCountdown = 0;
                // Integer Random.Range excludes the upper bound, which gives 0 to
                // cardObjectArray.Length - 1.
                int randomCount = UnityEngine.Random.Range(0, cardObjectArray.Length);
                if (cardObjectArray[randomCount].activeSelf && cardObjectArray[randomCount].GetComponent<Animator>() != null)
                {
                    // Playing state "Card" on layer 0 from normalized time 0 restarts the
                    // animation even if it is already running.
                    cardObjectArray[randomCount].GetComponent<Animator>().Play("Card", 0, 0);
                }
            }
        }
    }
    #region buttons
    /// <summary>
    /// Moves the tutorial from step 0 to step 1 and shows the buttons; once step 0 is hidden,
    /// further taps have no effect.
    /// </summary>
    public void OnClickTapAnywhereContainer()
    {
        if (tutorialStepObjectList[0].activeSelf)
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            tapAnywhereContainer.SetActive(false);
            OnOffButtons(true);
        }
    }

    /// <summary>
    /// Hides all tutorial overlays before leaving the tutorial for the real game.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        OffAllInteractiveTutorialObjects();
        ProceedToPlayingGame();
    }

    /// <summary>
    /// Update also calls this when the timer runs out.
    /// </summary>
    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }

    /// <summary>
    /// Clears the picked cards and plays the reset animation.
    /// </summary>
    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        ResetQuestion();
    }
    #endregion
    #region game logic
    /// <summary>
    /// Records one picked card. The passenger slot comes from the answer count before the card is
    /// added, so the first pick fills slot 0, the second slot 1, and so on. in_cardValue must be at
    /// least 1, because it indexes passangerSpriteArray at value minus one.
    /// </summary>
    public void ClickedCard(int in_cardValue, GameObject in_cardObject)
    {
        Debug.Log("clicking card : " + in_cardObject.GetComponent<P02_NumberCardScript_AL>().cardIntValue + ", answerListCount : " + userAnswerList.Count);
        // Each passenger's rotation is zeroed before it is shown.
        Quaternion fixedPassangerCardRotation = Quaternion.Euler(0, 0, 0);
        passangerObjectArray[userAnswerList.Count].transform.localRotation = fixedPassangerCardRotation;
        passangerObjectArray[userAnswerList.Count].GetComponent<UI2DSprite>().sprite2D = passangerSpriteArray[in_cardValue - 1];
        passangerObjectArray[userAnswerList.Count].GetComponent<UI2DSprite>().MakePixelPerfect();
        passangerObjectArray[userAnswerList.Count].SetActive(true);
        // The card is added to the answer and then hidden until a reset reactivates it.
        userAnswerList.Add(in_cardObject);
        in_cardObject.SetActive(false);

        // Only the first card picked in a tutorial question advances the panel from step 0 to step
        // 1; later picks skip this.
        if (isInteractiveTutorial && !isTutorialAnswered)
        {
            isTutorialAnswered = true;
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            OnOffButtons(true);
        }
    }
    #endregion
    #region question
    /// <summary>
    /// useDummyData must be set before GetCurrentQuestion so that the lookup uses
    /// dummyQuestionList.
    /// </summary>
    private void SetUpDummyQuestion()
    {
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    /// <summary>
    /// useDummyData is cleared before GetCurrentQuestion so that the lookup reads the JSON data for
    /// the current mode.
    /// </summary>
    private void SetUpRealQuestion()
    {
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    /// <summary>
    /// Evaluates an arithmetic string as XPath: +, - and * are padded with spaces, / becomes div, %
    /// becomes mod, and the result is wrapped in number(). For example, "6/2+1" becomes "6 div 2 +
    /// 1" and evaluates to 4.
    /// </summary>
    public static double Evaluate(string expression)
    {
        Debug.Log("expression: " + expression);
        // A one-element document is built only to obtain a navigator; the expression reads no
        // nodes from it.
        var loDataTable = new XPathDocument(new StringReader("<r/>"));
        var loNavigator = loDataTable.CreateNavigator();
        var loExpression = expression;
        loExpression = new Regex(@"([\+\-\*])").Replace(loExpression, " ${1} ");
        loExpression = loExpression.Replace("/", " div ").Replace("%", " mod ");

        return (double)loNavigator.Evaluate(string.Format("number({0})", loExpression));
    }

    /// <summary>
    /// Sets the label and picks the card count from which of options 4 to 6 are empty, then hides
    /// the passenger slots in use. Dummy question 3 has options 4 and 5 filled and 6 empty, so five
    /// cards are set up.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        Debug.Log("question: " + currentQuestionClass.question);
        SetQuestionLabel(currentQuestionClass.question);
        // Options must be filled from the front: the four branches accept only an empty tail among
        // options 4 to 6.
        if (currentQuestionClass.answer_option_6 != string.Empty && currentQuestionClass.answer_option_5 != string.Empty && currentQuestionClass.answer_option_4 != string.Empty)
        {
            SetAllCardsObject(6);
        }
        else if (currentQuestionClass.answer_option_6 == string.Empty && currentQuestionClass.answer_option_5 != string.Empty && currentQuestionClass.answer_option_4 != string.Empty)
        {
            SetAllCardsObject(5);
        }
        else if (currentQuestionClass.answer_option_6 == string.Empty && currentQuestionClass.answer_option_5 == string.Empty && currentQuestionClass.answer_option_4 != string.Empty)
        {
            SetAllCardsObject(4);
        }
        else if (currentQuestionClass.answer_option_6 == string.Empty && currentQuestionClass.answer_option_5 == string.Empty && currentQuestionClass.answer_option_4 == string.Empty)
        {
            SetAllCardsObject(3);
        }

        // Runs after SetAllCardsObject, so totalCardAmount is already the new count.
        for (int index = 0; index < totalCardAmount; index++)
        {
            passangerObjectArray[index].SetActive(false);
        }
    }

    /// <summary>
    /// Maps "0" to "20" to localized number words and copies the result to the answer display
    /// label; any other text only logs and leaves the previous label text in both places.
    /// </summary>
    private void SetQuestionLabel(string in_number)
    {
        switch (in_number)
        {
            case "0":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Zero");
                break;

            case "1":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("One");
                break;

            case "2":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Two");
                break;

            case "3":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Three");
                break;

            case "4":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Four");
                break;

            case "5":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Five");
                break;

            case "6":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Six");
                break;

            case "7":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Seven");
                break;

            case "8":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Eight");
                break;

            case "9":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Nine");
                break;

            case "10":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Ten");
                break;

            case "11":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Eleven");
                break;

            case "12":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Twelve");
                break;

            case "13":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Thirteen");
                break;

            case "14":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Fourteen");
                break;

            case "15":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Fifteen");
                break;

            case "16":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Sixteen");
                break;

            case "17":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Seventeen");
                break;

            case "18":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Eighteen");
                break;

            case "19":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Nineteen");
                break;

            case "20":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Twenty");
                break;

            default:
                Debug.Log("error at convert question to string");
                break;
        }

        // The answer display always mirrors the question label, including when no case matched.
        displayAnswerLabelClass.text = questionLabelObject.GetComponent<UILabel>().text;
    }

    /// <summary>
    /// Parses the option strings for the chosen count into optionValue, records totalCardAmount,
    /// lays the cards out and then starts the solution search. int.Parse throws on an empty or
    /// non-numeric option, so in_totalCard must not exceed the filled options.
    /// </summary>
    private void SetAllCardsObject(int in_totalCard)
    {
        switch (in_totalCard)
        {
            case 2:
                Debug.Log("set up 2 cards");
                optionValue[0] = int.Parse(currentQuestionClass.answer_option_1);
                optionValue[1] = int.Parse(currentQuestionClass.answer_option_2);
                totalCardAmount = 2;
                SetCardSizeAndParent(2, card2SizeObject, card2Parent, card2PositionArray);
                break;

            case 3:
                Debug.Log("set up 3 cards");
                optionValue[0] = int.Parse(currentQuestionClass.answer_option_1);
                optionValue[1] = int.Parse(currentQuestionClass.answer_option_2);
                optionValue[2] = int.Parse(currentQuestionClass.answer_option_3);
                totalCardAmount = 3;
                SetCardSizeAndParent(3, card3SizeObject, card3Parent, card3PositionArray);
                break;

            case 4:
                Debug.Log("set up 4 cards");
                optionValue[0] = int.Parse(currentQuestionClass.answer_option_1);
                optionValue[1] = int.Parse(currentQuestionClass.answer_option_2);
                optionValue[2] = int.Parse(currentQuestionClass.answer_option_3);
                optionValue[3] = int.Parse(currentQuestionClass.answer_option_4);
                totalCardAmount = 4;
                SetCardSizeAndParent(4, card4SizeObject, card4Parent, card4PositionArray);
                break;

            case 5:
                Debug.Log("set up 5 cards");
                optionValue[0] = int.Parse(currentQuestionClass.answer_option_1);
                optionValue[1] = int.Parse(currentQuestionClass.answer_option_2);
                optionValue[2] = int.Parse(currentQuestionClass.answer_option_3);
                optionValue[3] = int.Parse(currentQuestionClass.answer_option_4);
                optionValue[4] = int.Parse(currentQuestionClass.answer_option_5);
                totalCardAmount = 5;
                SetCardSizeAndParent(5, card5SizeObject, card5Parent, card5PositionArray);
                break;

            case 6:
                Debug.Log("set up 6 cards");
                optionValue[0] = int.Parse(currentQuestionClass.answer_option_1);
                optionValue[1] = int.Parse(currentQuestionClass.answer_option_2);
                optionValue[2] = int.Parse(currentQuestionClass.answer_option_3);
                optionValue[3] = int.Parse(currentQuestionClass.answer_option_4);
                optionValue[4] = int.Parse(currentQuestionClass.answer_option_5);
                optionValue[5] = int.Parse(currentQuestionClass.answer_option_6);
                totalCardAmount = 6;
                SetCardSizeAndParent(6, card6SizeObject, card6Parent, card6PositionArray);
                break;

            default:
                Debug.Log("error in set all cards object: " + in_totalCard);
                break;
        }

        // Started after optionValue and totalCardAmount are set; the search runs synchronously up
        // to its only yield, so the answer cards are ready when this call returns.
        StartCoroutine(RunCheckAnswerOptionCoroutine());
    }

    /// <summary>
    /// Finds the first combination of two or three distinct cards, in card order, that sums to the
    /// question. Pairs are tried in order, and triples that extend a pair are tried only when that
    /// pair falls short.
    /// </summary>
    private IEnumerator RunCheckAnswerOptionCoroutine()
    {
        int questionTotalValue = 0;

        questionAnswer = int.Parse(currentQuestionClass.question);
        answerValue1 = 0;
        answerValue2 = 0;
        answerValue3 = 0;
        totalAnswerAmount = 0;
        isFoundAnswerValues = false;

        // With dummy question 4 (target 10, options 2, 4, 4, 3), the pair 2+4 = 6 is under 10, so
        // triples start and 2+4+4 = 10 is found first. With question 1 (target 7, options 1, 6,
        // 2), the pair 1+6 matches at once.
        for (int index = 0; index < totalCardAmount; index++)
        {
            for (int index2 = index + 1; index2 < totalCardAmount; index2++)
            {
                questionTotalValue = optionValue[index] + optionValue[index2];
                if (questionTotalValue == questionAnswer)
                {
                    answerValue1 = optionValue[index];
                    answerValue2 = optionValue[index2];
                    answerValue3 = 0;
                    isFoundAnswerValues = true;
                    totalAnswerAmount = 2;
                }
                else if (questionTotalValue < questionAnswer)
                {
                    // A triple is tried only when its first two cards already sum below the
                    // target; with positive card values, other triples could only overshoot.
                    for (int index3 = index2 + 1; index3 < totalCardAmount; index3++)
                    {
                        questionTotalValue = optionValue[index] + optionValue[index2] + optionValue[index3];
                        if (questionTotalValue == questionAnswer)
                        {
                            answerValue1 = optionValue[index];
                            answerValue2 = optionValue[index2];
                            answerValue3 = optionValue[index3];
                            isFoundAnswerValues = true;
                            totalAnswerAmount = 3;
                        }

                        // These breaks unwind all three loops at the first match, so the earliest
                        // combination in card order wins.
                        if (isFoundAnswerValues) break;
                    }
                }

                if (isFoundAnswerValues) break;
            }

            if (isFoundAnswerValues) break;
        }
        // When no combination is found, the answer-card parents and sprites keep whatever the
        // previous question set.
        if (isFoundAnswerValues)
        {
            Debug.Log("found answer options: " + totalAnswerAmount + ", answers: " + answerValue1 + ", " + answerValue2 + ", " + answerValue3);
            if (totalAnswerAmount == 2)
            {
                answer2CardsParent.SetActive(true);
                answer3CardsParent.SetActive(false);
                // Solution values index cardSpriteArray at value minus one, the same as the
                // playing cards.
                answer2Card12DSpriteClass.sprite2D = cardSpriteArray[answerValue1 - 1];
                answer2Card22DSpriteClass.sprite2D = cardSpriteArray[answerValue2 - 1];
            }
            else if (totalAnswerAmount == 3)
            {
                answer2CardsParent.SetActive(false);
                answer3CardsParent.SetActive(true);
                answer3Card12DSpriteClass.sprite2D = cardSpriteArray[answerValue1 - 1];
                answer3Card22DSpriteClass.sprite2D = cardSpriteArray[answerValue2 - 1];
                answer3Card32DSpriteClass.sprite2D = cardSpriteArray[answerValue3 - 1];
            }
        }
        else
        {
            Debug.Log("fail to find answer options");
        }

        // The only yield in the search; the result is already stored, so the short wait does not
        // affect it.
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Shuffles which layout slot each card goes to, then sets up the first in_totalCard cards.
    /// Each is activated, moved under the container for that count and sized like the template
    /// card. It also gets the sprite for its value and its shuffled slot as the target.
    /// </summary>
    private void SetCardSizeAndParent(int in_totalCard, GameObject in_cardExampleSize, GameObject in_cardParent, GameObject[] in_targetPosition)
    {
        Debug.Log("Reset card arrangement!!");
        bool isDuplicateCardPosition = false;
        int arrangementIndex = 0;
        int tryValue = 0;
        // Filled with -1 first, so no real slot (0 or more) counts as already taken.
        randomCardArrangement = new int[in_totalCard];

        for (int index = 0; index < in_totalCard; index++)
        {
            randomCardArrangement[index] = -1;
        }

        // Rejection sampling: a slot from 0 to in_totalCard - 1 is drawn and kept only if unused,
        // until every card has one. For 3 cards, draws of 2, 2, 0, 1 give [2, 0, 1], and the
        // repeated 2 is discarded.
        do
        {
            isDuplicateCardPosition = false;
            tryValue = UnityEngine.Random.Range(0, in_totalCard);
            for (int index = 0; index < in_totalCard; index++)
            {
                if (randomCardArrangement[index] == tryValue)
                {
                    isDuplicateCardPosition = true;
                    break;
                }
            }

            if (!isDuplicateCardPosition)
            {
                randomCardArrangement[arrangementIndex] = tryValue;
                arrangementIndex++;
            }
        }
        while (arrangementIndex < in_totalCard);

        for (int index = 0; index < in_totalCard; index++)
        {
            cardObjectArray[index].SetActive(true);
            // Setting transform.parent keeps the card's world position.
            cardObjectArray[index].transform.parent = in_cardParent.transform;
            cardSpriteClassArray[index].width = in_cardExampleSize.GetComponent<UI2DSprite>().width;
            cardSpriteClassArray[index].height = in_cardExampleSize.GetComponent<UI2DSprite>().height;
            // Cards take their values in option order, while their slots are random, so the
            // on-screen order differs from the option order.
            cardSpriteClassArray[index].sprite2D = cardSpriteArray[optionValue[index] - 1];
            cardScriptArray[index].SetCardValueByInt(optionValue[index]);
            // Only the target is stored here; PutCardsOnScreen later calls ActivateCardToScreen on
            // each card in play.
            cardScriptArray[index].targetPosition = in_targetPosition[randomCardArrangement[index]];
        }
    }

    /// <summary>
    /// Every card, not only those in play, goes back to its start position and parent, loses its
    /// collider and is hidden, so a question with fewer cards cannot show leftover cards.
    /// </summary>
    private void ResetAllCard()
    {
        Debug.Log("reset all card");
        for (int index = 0; index < cardObjectArray.Length; index++)
        {
            cardScriptArray[index].OffTweenPosition();
            cardScriptArray[index].ResetCardPositionAndParent();
            cardObjectArray[index].GetComponent<BoxCollider2D>().enabled = false;
            cardObjectArray[index].SetActive(false);
        }
    }

    /// <summary>
    /// Hides all passenger slots, whatever the current card count.
    /// </summary>
    private void ResetAllPassenger()
    {
        for (int index = 0; index < passangerObjectArray.Length; index++)
        {
            passangerObjectArray[index].SetActive(false);
        }
    }

    /// <summary>
    /// Brings back the cards in play where they already sit. It restores their colour, their active
    /// state, full alpha and full scale over 0.1 seconds. Both reset paths use it after picked
    /// cards were hidden.
    /// </summary>
    private void ResetCardWithoutResetPosition()
    {
        for (int index = 0; index < totalCardAmount; index++)
        {
            cardObjectArray[index].SetActive(true);
            cardSpriteClassArray[index].color = Color.white;
            cardScriptArray[index].ActivateCard(true);
            TweenAlpha.Begin(cardObjectArray[index], 0.1f, 1);
            TweenScale.Begin(cardObjectArray[index], 0.1f, Vector3.one);
        }
    }

    /// <summary>
    /// Calls ActivateCardToScreen on each card in play, once its value and target have been set.
    /// </summary>
    private void PutCardsOnScreen()
    {
        Debug.Log("put cards on screen");
        for (int index = 0; index < totalCardAmount; index++)
        {
            cardScriptArray[index].ActivateCardToScreen();
        }
    }

    /// <summary>
    /// Fades only the cards in play; they stay active until ResetAllCard hides them at the next
    /// question.
    /// </summary>
    private void OffAllCards()
    {
        for (int index = 0; index < totalCardAmount; index++)
        {
            TweenAlpha.Begin(cardObjectArray[index], 0.1f, 0);
        }
    }

    /// <summary>
    /// The loop bound comes from diff1ShipObjectArray, so the other four ship lists need at least
    /// as many entries.
    /// </summary>
    private void OffAllShips()
    {
        for (int index = 0; index < diff1ShipObjectArray.Count; index++)
        {
            diff1ShipObjectArray[index].SetActive(false);
            diff2ShipObjectArray[index].SetActive(false);
            diff3ShipObjectArray[index].SetActive(false);
            diff4ShipObjectArray[index].SetActive(false);
            diff5ShipObjectArray[index].SetActive(false);
        }

        // Only the ship and flame references are cleared; selectedShipParticle keeps its last
        // value until the next StartSpaceShipIn.
        selectedShipObject = null;
        selectedShipFlameObject = null;
    }
    #endregion

    #region reset and on/off all objs
    /// <summary>
    /// Clears per-question state before setup: answers, passengers, all six cards, ships and the
    /// timer. It then raises the black cover, which the initialize coroutines shrink again.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        userAnswerList.Clear();
        ResetAllPassenger();
        ResetAllCard();
        OffAllShips();

        if (isGotTimer)
        {
            isCountingTime = false;
            timerAudioSource.Stop();
            // The countdown is refilled but not started; RunAnimationOfInitializingQuestion starts
            // it once the cards are on screen.
            questionTimer = gameTimer;
            timerSpriteObject.GetComponent<UI2DSprite>().fillAmount = 1;
        }

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    /// <summary>
    /// Reset in the real game: the answers are cleared at once, the buttons are hidden, and the
    /// animation restores the cards.
    /// </summary>
    private void ResetQuestion()
    {
        userAnswerString = string.Empty;
        userAnswerList.Clear();
        OnOffButtons(false);
        StartCoroutine(StartResetQuestionAnimation());
    }

    /// <summary>
    /// Shrinks the cards in play over 0.1 seconds, then regrows them with
    /// ResetCardWithoutResetPosition. The buttons come back 0.2 seconds later, so the animation
    /// finishes before another submit is possible.
    /// </summary>
    private IEnumerator StartResetQuestionAnimation()
    {
        ResetAllPassenger();
        for (int index = 0; index < totalCardAmount; index++)
        {
            cardScriptArray[index].ActivateCard(false);
            TweenScale.Begin(cardObjectArray[index], 0.1f, Vector3.zero);
        }
        yield return new WaitForSeconds(0.1f);
        ResetCardWithoutResetPosition();
        yield return new WaitForSeconds(0.2f);
        OnOffButtons(true);
    }

    /// <summary>
    /// Immediate reset used after a wrong tutorial answer, without the shrink animation.
    /// </summary>
    private void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
        userAnswerList.Clear();
        ResetAllPassenger();
        ResetCardWithoutResetPosition();
        OnOffButtons(true);
    }

    /// <summary>
    /// Showing tweens the buttons up over 0.1 seconds and leaves reset hidden during the tutorial;
    /// hiding sets both scales to zero at once.
    /// </summary>
    private void OnOffButtons(bool in_isOn)
    {
        if (in_isOn)
        {
            if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
            {
                TweenScale.Begin(resetButtonObject, 0.1f, Vector3.one);
            }
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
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
        for (int index = 0; index < tutorialStepObjectList.Count; index++)
        {
            tutorialStepObjectList[index].SetActive(false);
        }
        for (int index = 0; index < tutorialHighlightList.Count; index++)
        {
            tutorialHighlightList[index].SetActive(false);
        }
    }

    /// <summary>
    /// Normal mode parses the player's stored difficulty string, adaptive mode asks the manager,
    /// and any other mode uses 1.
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
    /// Picks the ship for the current difficulty and currentShipID, then flies it in. It starts at
    /// spaceShipInitialPoint and reaches x = 0 in 0.3 seconds, where its particles stop. 0.2
    /// seconds later the flame is hidden and the ship sinks 10 units. Difficulty must be 1 to 5,
    /// since only those values choose a ship.
    /// </summary>
    private IEnumerator StartSpaceShipIn()
    {
        // ReturnCurrentDifficulty is evaluated again for each branch test.
        if (ReturnCurrentDifficulty() == 1)
        {
            selectedShipObject = diff1ShipObjectArray[currentShipID];
            selectedShipFlameObject = diff1ShipFlameObjectArray[currentShipID];
            selectedShipParticle = diff1ShipParticleObjectArray[currentShipID].GetComponent<ParticleSystem>();
        }
        else if (ReturnCurrentDifficulty() == 2)
        {
            selectedShipObject = diff2ShipObjectArray[currentShipID];
            selectedShipFlameObject = diff2ShipFlameObjectArray[currentShipID];
            selectedShipParticle = diff2ShipParticleObjectArray[currentShipID].GetComponent<ParticleSystem>();
        }
        else if (ReturnCurrentDifficulty() == 3)
        {
            selectedShipObject = diff3ShipObjectArray[currentShipID];
            selectedShipFlameObject = diff3ShipFlameObjectArray[currentShipID];
            selectedShipParticle = diff3ShipParticleObjectArray[currentShipID].GetComponent<ParticleSystem>();
        }
        else if (ReturnCurrentDifficulty() == 4)
        {
            selectedShipObject = diff4ShipObjectArray[currentShipID];
            selectedShipFlameObject = diff4ShipFlameObjectArray[currentShipID];
            selectedShipParticle = diff4ShipParticleObjectArray[currentShipID].GetComponent<ParticleSystem>();
        }
        else if (ReturnCurrentDifficulty() == 5)
        {
            selectedShipObject = diff5ShipObjectArray[currentShipID];
            selectedShipFlameObject = diff5ShipFlameObjectArray[currentShipID];
            selectedShipParticle = diff5ShipParticleObjectArray[currentShipID].GetComponent<ParticleSystem>();
        }
        selectedShipObject.SetActive(true);
        selectedShipFlameObject.SetActive(true);
        selectedShipParticle.Play();
        selectedShipObject.transform.localPosition = spaceShipInitialPoint.transform.localPosition;
        sfxAudioSource.GetComponent<AudioSource>().PlayOneShot(planeInAudio);
        // Only x changes; y stays at the start point's height and z is 0.
        TweenPosition.Begin(selectedShipObject, 0.3f, new Vector3(0, spaceShipInitialPoint.transform.localPosition.y, 0));
        yield return new WaitForSeconds(0.3f);
        selectedShipParticle.Stop();
        yield return new WaitForSeconds(0.2f);
        selectedShipFlameObject.SetActive(false);
        TweenPosition.Begin(selectedShipObject, 0.3f, new Vector3(0, spaceShipInitialPoint.transform.localPosition.y - 10, 0));
    }

    /// <summary>
    /// Reverses the landing: the ship rises back 10 units in 0.3 seconds and relights its flame and
    /// particles. After 0.2 seconds it flies to x = -1600, using the objects chosen by
    /// StartSpaceShipIn.
    /// </summary>
    private IEnumerator StartSpaceShipOut()
    {
        TweenPosition.Begin(selectedShipObject, 0.3f, new Vector3(0, spaceShipInitialPoint.transform.localPosition.y, 0));
        yield return new WaitForSeconds(0.3f);
        selectedShipFlameObject.SetActive(true);
        selectedShipParticle.Play();
        yield return new WaitForSeconds(0.2f);
        sfxAudioSource.GetComponent<AudioSource>().PlayOneShot(planeOutAudio);
        TweenPosition.Begin(selectedShipObject, 0.3f, new Vector3(-1600, spaceShipInitialPoint.transform.localPosition.y, 0));
    }
    #endregion
    #region animations
    /// <summary>
    /// Tutorial reveal: the cover shrinks over 0.5 seconds, a random ship lands, the cards come in,
    /// and step 0 appears with its highlights. The buttons stay hidden until the first card is
    /// picked or the tap-anywhere container advances the tutorial.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");

        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(0, 0, 0));
        yield return new WaitForSeconds(1f);
        // Random.Range(0, 5) gives 0 to 4, so each difficulty's lists need five ships.
        currentShipID = UnityEngine.Random.Range(0, 5);
        StartCoroutine(StartSpaceShipIn());
        yield return new WaitForSeconds(1f);
        PutCardsOnScreen();
        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);

        for (int index = 0; index < tutorialHighlightList.Count; index++)
        {
            tutorialHighlightList[index].SetActive(true);
        }
    }

    /// <summary>
    /// A correct answer flies the ship out and shows step 2 after one second. A wrong one shows the
    /// try-again text, resets the cards after one second and restores the Fly prompt one second
    /// later.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        if (isCorrect)
        {
            StartCoroutine(StartSpaceShipOut());
            sfxAudioSource.PlayOneShot(yayAudio);
            yield return new WaitForSeconds(1f);
            tutorialStepObjectList[1].SetActive(false);
            tutorialStepObjectList[2].SetActive(true);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            yield return new WaitForSeconds(1f);
            ResetQuestionForTutorial();
            yield return new WaitForSeconds(1f);
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
        }
    }

    /// <summary>
    /// Real-question reveal on a shorter schedule than the tutorial: the cover shrinks in 0.3
    /// seconds, the ship lands, cards and buttons appear, then the timer and adaptive tracking
    /// start.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));
        yield return new WaitForSeconds(0.5f);
        currentShipID = UnityEngine.Random.Range(0, 5);
        StartCoroutine(StartSpaceShipIn());
        yield return new WaitForSeconds(0.5f);
        PutCardsOnScreen();
        OnOffButtons(true);

        if (isGotTimer)
        {
            isCountingTime = true;
            timerAudioSource.Play();
        }

        // Adaptive mode is told the question can be answered only after the cards and buttons are
        // up.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        // Set last, so the idle card animation starts only once everything is shown.
        isQuestioning = true;
    }

    /// <summary>
    /// Plays the result, records the answer and, in normal mode, moves on. After a 0.3-second
    /// pause, the correct branch waits 3.3 seconds, and the wrong branch waits 5 seconds, which
    /// includes the correct-answer panel coming in and going out.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + userAnswerString);

        // The correct flag is set as soon as the result plays; question_id and answer are added
        // after the feedback, and then the whole record is stored.
        JsonAnswer userAnswer = new JsonAnswer();

        OnOffButtons(false);
        ResetAllPassenger();
        for (int index = 0; index < totalCardAmount; index++)
        {
            cardScriptArray[index].ActivateCard(false);
        }
        yield return new WaitForSeconds(0.3f);

        if (isCorrect)
        {
            StartCoroutine(StartSpaceShipOut());
            yield return new WaitForSeconds(0.8f);
            sfxAudioSource.PlayOneShot(yayAudio);
            yield return new WaitForSeconds(1f);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            // The correct count is raised only on a correct answer.
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            sfxAudioSource.PlayOneShot(booAudio);
            yield return new WaitForSeconds(1f);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            userAnswer.correct = "0";
            ShowWrong();
            yield return new WaitForSeconds(2f);
            // After a wrong answer, answerDisplayScript's panel comes in and goes out again two
            // seconds later.
            answerDisplayScript.PlayCorrectPanelIn();
            yield return new WaitForSeconds(2f);
            answerDisplayScript.PlayCorrectPanelOut();
        }

        yield return new WaitForSeconds(0.5f);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Adaptive mode checks every frame until the manager's feedback animation ends,
            // instead of using a fixed wait.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        yield return new WaitForSeconds(0.5f);
        // The cards fade before the answer is recorded and the cover comes back.
        OffAllCards();

        // userAnswerString keeps its trailing ", " separator, so a stored answer looks like "1, 6,
        // ".
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);

        // The cover is reactivated and grown back over 0.1 seconds, so the next question's reset
        // happens out of view.
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);
        yield return new WaitForSeconds(0.2f);

        ownQuestionIndex++;
        // The progress bar receives the same id and answer that were just stored.
        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);
        // Only normal mode moves on from here. In accuracy mode a wrong answer resets the correct
        // count and ends the game.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);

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
    /// Yields one frame and does nothing else.
    /// </summary>
    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }
    #endregion

    /// <summary>
    /// Only logs; the tutorial steps advance through OnClickTapAnywhereContainer, ClickedCard and
    /// the tutorial submit coroutine.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }
}
