/*
 * Runs a shop money-counting round in which the player must pay a shown price by laying down bills
 * and coins, with every amount kept in cents. Each question first goes through
 * ResetObjectsBeforeQuestion, then SetUpQuestionDetail parses the price text into cents and splits
 * it greedily into the largest pieces for the correct-answer panel. Each money button click bumps
 * a shared count and starts a coroutine that spawns a stacked piece, while a per-type pressing
 * flag blocks submit and reset until that piece exists. On submit the cent total is formatted as a
 * dollar string and compared with the price, and a result animation runs; for real questions the
 * answer is then recorded, and in normal mode play moves to the next question or ends the game.
 * OnStart has to build the answer piece pools, cache the shopkeeper animator and create the
 * tutorial questions before any question is initialized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class P20_GameManager_125_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Typed envelope for the question payload; its data property is what DeserializeObjectFromJson
    /// reads and what GetQuestionResponseData hands back.
    /// </summary>
    public class JsonResponse_P125 : JsonResponse
    {
        public ResponseData_P125 data { get; set; }
    }

    /// <summary>
    /// questions is the flat list indexed directly in normal mode; all_questions groups questions
    /// by difficulty and is only read in adaptive mode.
    /// </summary>
    public class ResponseData_P125 : ResponseData
    {
        public List<ResponseQuestion_P125> questions { get; set; }
        public List<ResponseQuestion_P125_Question> all_questions { get; set; }
    }

    /// <summary>
    /// One difficulty group. The difficulty text is parsed with int.Parse when per-difficulty
    /// counts are built, but GetQuestions compares it as a plain string.
    /// </summary>
    public class ResponseQuestion_P125_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P125> questions { get; set; }
    }

    /// <summary>
    /// option_coin and option_bill are compared with "1" and "0" to decide which money buttons and
    /// indicators appear: both "1" shows all, bill only shows the two bill types, coin only shows
    /// the four coin types, and any other pair shows none.
    /// </summary>
    public class ResponseQuestion_P125 : ResponseQuestion
    {
        public string option_coin { get; set; }
        public string option_bill { get; set; }
    }

    /// <summary>
    /// Set once in DeserializeObjectFromJson; every non-tutorial question lookup reads through it.
    /// </summary>
    private JsonResponse_P125 questionData;
    /// <summary>
    /// Filled by GenerateDummyQuestions with five entries and indexed by the base class question
    /// index while in the tutorial or while useDummyData is set.
    /// </summary>
    private List<ResponseQuestion_P125> dummyQuestionList;

    /// <summary>
    /// The question being played; its question text sets the price, its id is recorded with the
    /// answer, and its option flags choose the visible money buttons.
    /// </summary>
    private ResponseQuestion_P125 currentQuestionClass = new ResponseQuestion_P125();

    /// <summary>
    /// Set by RunOnSummitAnswer when the built total equals questionAmount; the result animation
    /// and the progress bar update both read it.
    /// </summary>
    public bool isCorrect = false;

    /// <summary>
    /// Captured once in OnStart, right after the question index is reset; this class does not
    /// update it afterwards.
    /// </summary>
    public int currentQuestionId;
    /// <summary>
    /// Zeroed in OnStart and incremented once for each real question whose answer has been
    /// recorded.
    /// </summary>
    private int ownQuestionIndex;

    public GameObject submitButtonObject;
    public GameObject resetButtonObject;

    public GameObject bill1ButtonObject;
    public GameObject bill5ButtonObject;
    public GameObject coin1ButtonObject;
    public GameObject coin10ButtonObject;
    public GameObject coin5ButtonObject;
    public GameObject coin50ButtonObject;

    /// <summary>
    /// Player's total written as dollars and cents without the dollar sign, for example 1720 cents
    /// becomes "17.20". It is sent as the recorded answer and shown in the wrong-answer speech
    /// bubble.
    /// </summary>
    public string userAnswerString;

    public UILabel questionLabelClass;

    public UILabel bill1AmountLabelClass;
    public UILabel bill5AmountLabelClass;
    public UILabel coin1AmountLabelClass;
    public UILabel coin10AmountLabelClass;
    public UILabel coin5AmountLabelClass;
    public UILabel coin50AmountLabelClass;

    public UILabel speechLabelClass;

    /// <summary>
    /// How many of each piece the player has laid down. Each count runs from 0 to 30 and is
    /// multiplied by its value in cents in CalculateTotalMoney.
    /// </summary>
    public int currentBill1Amount;
    public int currentBill5Amount;
    public int currentCoin1Amount;
    public int currentCoin5Amount;
    public int currentCoin10Amount;
    public int currentCoin50Amount;

    /// <summary>
    /// Both values are in cents: questionAmount comes from the question text and
    /// currentTotalMoneyAmount from the piece counts. The answer is correct exactly when the two
    /// are equal.
    /// </summary>
    public int currentTotalMoneyAmount;
    public int questionAmount;

    /// <summary>
    /// Indicator groups that OnOffMoneyIndicators scales between zero and one, in the same coin and
    /// bill groupings as the buttons.
    /// </summary>
    public GameObject bill1IndicatorParent;
    public GameObject bill5IndicatorParent;
    public GameObject coin1IndicatorParent;
    public GameObject coin10IndicatorParent;
    public GameObject coin5IndicatorParent;
    public GameObject coin50IndicatorParent;

    /// <summary>
    /// Three stacking rows per piece type: pieces 1 to 10 go to row 1, pieces 11 to 20 to row 2,
    /// and pieces 21 onward to row 3.
    /// </summary>
    public GameObject bill1Row1Parent;
    public GameObject bill1Row2Parent;
    public GameObject bill1Row3Parent;
    public GameObject bill5Row1Parent;
    public GameObject bill5Row2Parent;
    public GameObject bill5Row3Parent;

    public GameObject coin1Row1Parent;
    public GameObject coin1Row2Parent;
    public GameObject coin1Row3Parent;
    public GameObject coin10Row1Parent;
    public GameObject coin10Row2Parent;
    public GameObject coin10Row3Parent;
    public GameObject coin5Row1Parent;
    public GameObject coin5Row2Parent;
    public GameObject coin5Row3Parent;
    public GameObject coin50Row1Parent;
    public GameObject coin50Row2Parent;
    public GameObject coin50Row3Parent;

    /// <summary>
    /// These prefabs are instantiated both for the pieces the player lays down and for the pooled
    /// pieces of the correct-answer panel.
    /// </summary>
    public GameObject bill1Prefab;
    public GameObject bill5Prefab;
    public GameObject coin1Prefab;
    public GameObject coin10Prefab;
    public GameObject coin5Prefab;
    public GameObject coin50Prefab;

    /// <summary>
    /// Each flag is true from a click until that click's piece has been spawned. It blocks another
    /// click of the same type, and any flag that is set blocks submit and reset.
    /// </summary>
    private bool isPressingBill1 = false;
    private bool isPressingBill5 = false;
    private bool isPressingCoin1 = false;
    private bool isPressingCoin10 = false;
    private bool isPressingCoin5 = false;
    private bool isPressingCoin50 = false;

    /// <summary>
    /// Correct-answer panel: labels and pre-built pieces that show the greedy breakdown of the
    /// price, shown after a wrong answer.
    /// </summary>
    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;

    public UILabel answerLabelClass;
    public UILabel answerBill1AmountLabelClass;
    public UILabel answerBill5AmountLabelClass;
    public UILabel answerCoin1AmountLabelClass;
    public UILabel answerCoin10AmountLabelClass;
    public UILabel answerCoin5AmountLabelClass;
    public UILabel answerCoin50AmountLabelClass;

    /// <summary>
    /// These answer rows receive pieces built once in GenerateMoneyForAnswer. The 5-dollar bill
    /// list is filled from both of its rows, ten pieces each.
    /// </summary>
    public GameObject answerBill1Row1Parent;

    public GameObject answerBill5Row1Parent;
    public GameObject answerBill5Row2Parent;

    public GameObject answerCoin1Row1Parent;
    public GameObject answerCoin10Row1Parent;
    public GameObject answerCoin5Row1Parent;
    public GameObject answerCoin50Row1Parent;

    /// <summary>
    /// Greedy breakdown of questionAmount into pieces, computed in SetUpQuestionDetail and set back
    /// to zero in OffAllAnswerMoney.
    /// </summary>
    private int answerBill1Amount;
    private int answerBill5Amount;
    private int answerCoin1Amount;
    private int answerCoin5Amount;
    private int answerCoin10Amount;
    private int answerCoin50Amount;

    /// <summary>
    /// Pools of answer pieces. SetUpQuestionDetail activates the first N entries of each pool, so
    /// every pool must hold at least as many objects as its largest breakdown count.
    /// </summary>
    private List<GameObject> answerBill1ObjectList = new List<GameObject>();
    private List<GameObject> answerBill5ObjectList = new List<GameObject>();
    private List<GameObject> answerCoin1ObjectList = new List<GameObject>();
    private List<GameObject> answerCoin10ObjectList = new List<GameObject>();
    private List<GameObject> answerCoin5ObjectList = new List<GameObject>();
    private List<GameObject> answerCoin50ObjectList = new List<GameObject>();

    /// <summary>
    /// Clips played through sfxAudioSource with PlayOneShot, so a clip can overlap the clip already
    /// playing.
    /// </summary>
    [Header("Other objects")]
    public AudioClip bill1CreatedAudio;
    public AudioClip bill5CreatedAudio;
    public AudioClip coin1CreatedAudio;
    public AudioClip coin10CreatedAudio;
    public AudioClip coin5CreatedAudio;
    public AudioClip coin50CreatedAudio;

    public AudioClip presentAppearedAudio;
    public AudioClip shimmeringAudio;
    public AudioClip explosionAudio;
    public AudioClip collectMoneyAudio;
    public AudioClip helloAudio;
    public AudioClip shopkeeperHappyAudio;
    public AudioClip shopkeeperAngryAudio;
    public AudioSource sfxAudioSource;

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;

    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    /// <summary>
    /// Moved off-screen to y = -1500 on every question reset and tweened to the origin during the
    /// reveal of a real question.
    /// </summary>
    public GameObject walletObject;

    public GameObject presentObject;
    public GameObject itemObject;
    public GameObject cashierObject;
    public GameObject shopkeeperObject;

    public GameObject speechSpriteObject;
    public GameObject shinnyParticle;
    public GameObject explosionParticle;
    public GameObject blackCoverSpriteObject;

    /// <summary>
    /// ResetObjectsBeforeQuestion picks one of these sprites at random for the item on each
    /// question, so the array length sets the range of choices.
    /// </summary>
    public Sprite[] itemSpriteArray = new Sprite[8];

    /// <summary>
    /// Cached in OnStart. ResetObjectsBeforeQuestion and the result animation play states on it, so
    /// OnStart must run before any question is set up.
    /// </summary>
    private Animator shopkeeperAnimator;

    /// <summary>
    /// Reused tutorial question objects; GenerateDummyQuestions overwrites their fields on every
    /// call instead of creating new ones.
    /// </summary>
    private ResponseQuestion_P125 dummyQuestion1 = new ResponseQuestion_P125();
    private ResponseQuestion_P125 dummyQuestion2 = new ResponseQuestion_P125();
    private ResponseQuestion_P125 dummyQuestion3 = new ResponseQuestion_P125();
    private ResponseQuestion_P125 dummyQuestion4 = new ResponseQuestion_P125();
    private ResponseQuestion_P125 dummyQuestion5 = new ResponseQuestion_P125();

    // Override Methods
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // The whole payload is deserialized once. In normal mode nothing more happens here, and
        // the flat questions list is read later by index.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P125>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            // When online, the manager receives the response data and the total game time before
            // the per-difficulty counts are reported.
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            // Maps each parsed difficulty to its question count for the adaptive manager. A
            // difficulty listed twice makes Dictionary.Add throw, and a non-numeric difficulty
            // makes int.Parse throw.
            Dictionary<int, int> questionAmountsPerDifficulty = new Dictionary<int, int>();
            for (int i = 0, n = questionData.data.all_questions.Count; i < n; ++i)
            {
                questionAmountsPerDifficulty.Add(
                    int.Parse(questionData.data.all_questions[i].difficulty),
                    questionData.data.all_questions[i].questions.Count
                    );
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(questionAmountsPerDifficulty);
        }
    }

    /// <summary>
    /// Linear search of the difficulty groups by exact string match. It returns the first matching
    /// group's list, or null when no group matches. For example, level 3 becomes "3", which matches
    /// a group stored as "3" but not one stored as "03".
    /// </summary>
    private List<ResponseQuestion_P125> GetQuestions(string difficulty)
    {
        for (int i = 0, n = questionData.data.all_questions.Count; i < n; ++i)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }
        return null;
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Tutorial status and useDummyData both read the built-in list at the base class index.
    /// Otherwise normal mode indexes the flat questions list, and adaptive mode asks the manager
    /// for a difficulty and for an index within that difficulty's group. The last return covers a
    /// real question played in neither mode.
    /// </summary>
    protected ResponseQuestion_P125 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
        else
        {
            if (!useDummyData)
            {
                // For normal game mode.
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                // For adaptive learning mode.
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    // The level is turned into text because GetQuestions matches the difficulty
                    // strings from the payload.
                    string difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel().ToString();
                    List<ResponseQuestion_P125> questions = GetQuestions(difficulty);
                    int index = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[index];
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
    /// Setup order matters here. The index is reset before it is captured, the animator is cached
    /// and the answer pools are built before any question touches them, the black cover is shown so
    /// the first reveal has something to shrink, and the tutorial questions exist before the
    /// tutorial initializes its first question.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        isCorrect = false;

        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        shopkeeperAnimator = shopkeeperObject.GetComponent<Animator>();

        // Builds the answer piece pools once. SetUpQuestionDetail indexes into these lists, so
        // this call must come before the first InitializeQuestion.
        GenerateMoneyForAnswer();
        ownQuestionIndex = 0;
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // The submit and reset buttons and every money button start hidden; each reveal coroutine
        // scales the ones the question needs back up.
        OnOffButtons(false);
        OnOffMoneyButtons(0);

        GenerateDummyQuestions();

        Debug.Log("on start() now");
    }

    protected override void SetUpGame()
    {
        // In adaptive mode the manager drives both new questions and replays by calling
        // InitializeQuestion through these callbacks.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = this.InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = this.InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized()
    {
        
    }

    protected override void OnGameStarted()
    {
        // The first real question is set up as soon as the game starts.
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {

    }

    /// <summary>
    /// Every question begins by clearing the previous question's pieces, counts, answer panel and
    /// scene objects. Then either the tutorial question or the real question is loaded and its
    /// reveal coroutine is started. In any other status only the reset happens.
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
    /// Submit flow: it stops the scale tween and all colliders at once, waits 0.4 s, then hides the
    /// buttons. Next it turns the cent total into a dollar string, decides correctness, and hands
    /// off to the real or tutorial result path based on the current status.
    /// </summary>
    IEnumerator RunOnSummitAnswer()
    {
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);
        TurnOnClick(false);

        yield return new WaitForSeconds(0.4f);
        OnOffButtons(false);
        OnOffMoneyButtons(0);

        isCorrect = false;

        // Cents are turned into a dollar string by inserting a point two digits from the right and
        // padding with zeros: 0 becomes "0.00", 7 becomes "0.07", 42 becomes "0.42", 172 becomes
        // "1.72", 2337 becomes "23.37", and 12345 becomes "123.45". With counts capped at 30 the
        // total is at most 19980, so five digits cover every case.
        string convertedAnswer = currentTotalMoneyAmount.ToString();
        if(convertedAnswer.Length == 1)
        {
            convertedAnswer = convertedAnswer.Insert(0, "0.0");
        }
        else if(convertedAnswer.Length == 2)
        {
            convertedAnswer = convertedAnswer.Insert(0, "0.");
        }
        else if(convertedAnswer.Length == 3)
        {
            convertedAnswer = convertedAnswer.Insert(1, ".");
        }
        else if(convertedAnswer.Length == 4)
        {
            convertedAnswer = convertedAnswer.Insert(2, ".");
        }
        else if(convertedAnswer.Length == 5)
        {
            convertedAnswer = convertedAnswer.Insert(3, ".");
        }

        userAnswerString = convertedAnswer;

        // Correctness compares integer cents, so the formatted string plays no part in it.
        if(currentTotalMoneyAmount == questionAmount)
        {
            isCorrect = true;
        }

        Debug.Log("user answer: " + userAnswerString);

        // In any status other than a real game or the tutorial, the answer is formatted but no
        // result animation runs.
        if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            RunSubmittingAnswer();
        }
        else if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            RunSubmittingAnswerForTutorial();
        }
    }

    protected override void OnAnswerSubmitted()
    {
        // Runs as a coroutine so the 0.4 s pause and the hiding of the buttons happen before any
        // result animation.
        StartCoroutine(RunOnSummitAnswer());      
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
    /// Builds the five tutorial questions, with difficulties 1 to 5, covering coin-only, bill-only
    /// and mixed payments. For example, "$1.72" splits into one 1-dollar bill, one 50-cent coin,
    /// two 10-cent coins and two 1-cent coins. The list order is the tutorial index order.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P125>();

        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question = "$0.90";
        dummyQuestion1.option_coin = "1";
        dummyQuestion1.option_bill = "0";

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question = "$1.72";
        dummyQuestion2.option_coin = "1";
        dummyQuestion2.option_bill = "0";
        
        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question = "$3.00";
        dummyQuestion3.option_coin = "0";
        dummyQuestion3.option_bill = "1";
        
        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "$23.37";
        dummyQuestion4.option_coin = "1";
        dummyQuestion4.option_bill = "1";
        
        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.question = "$63.92";
        dummyQuestion5.option_coin = "1";
        dummyQuestion5.option_bill = "1";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    /// <summary>
    /// Empty per-frame hook; all the work of this class runs in click handlers and coroutines.
    /// </summary>
    void Update()
    {
        
    }

    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");

        // Submitting while a piece is still waiting to spawn is ignored. Otherwise that piece's
        // coroutine would later re-enable its button's collider after submit had turned all clicks
        // off.
        if (!isPressingBill1 && !isPressingBill5 && !isPressingCoin1 && !isPressingCoin10 && !isPressingCoin5 && !isPressingCoin50)
        {
            OnAnswerSubmitted();
        }
    }

    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");

        // Resetting while a piece is pending is ignored, because that piece would otherwise appear
        // after RemoveAllLayMoney had cleared the table and the counts had been zeroed.
        if (!isPressingBill1 && !isPressingBill5 && !isPressingCoin1 && !isPressingCoin10 && !isPressingCoin5 && !isPressingCoin50)
        {
            ResetQuestion();
        }
    }

    /// <summary>
    /// Gives the pressed button a short bounce. It plays the button's position, rotation and alpha
    /// tweens forward, then after 0.2 s plays them in reverse. The button object must carry all
    /// three tween components.
    /// </summary>
    IEnumerator RunPlayMoneyTween(GameObject obj)
    {
        TweenPosition _tp = obj.GetComponent<TweenPosition>();
        TweenRotation _tr = obj.GetComponent<TweenRotation>();
        TweenAlpha _ta = obj.GetComponent<TweenAlpha>();

        _tp.PlayForward();
        _tr.PlayForward();
        _ta.PlayForward();

        yield return new WaitForSeconds(0.2f);

        _tp.PlayReverse();
        _tr.PlayReverse();
        _ta.PlayReverse();
    }

    /// <summary>
    /// Shared click pattern, used by all six money buttons: the button's collider is disabled, the
    /// count is raised, the pressing flag is set, and a delayed spawn is queued into the row for
    /// that count. The spawn coroutine clears the flag and re-enables the collider. The label and
    /// the total are refreshed even when the click is rejected.
    /// </summary>
    public void OnClickBill1Button()
    {
        if (!CheckIsReachMax(currentBill1Amount) && !isPressingBill1)
        {
            bill1ButtonObject.GetComponent<BoxCollider2D>().enabled = false;

            currentBill1Amount++;

            // Position within the current row of ten. For example, the 13th bill gives 3, while
            // the 10th, 20th and 30th give 0, which the spawn coroutine treats as the top of the
            // stack.
            int amount = currentBill1Amount % 10;


            // Rows start at base depth 40, 30 and 50 for this bill. The other five handlers use
            // 30, 20 and 40 instead.
            if (currentBill1Amount <= 10)
            {
                isPressingBill1 = true;
                CreateMoney(bill1Prefab, bill1Row1Parent, currentBill1Amount, amount, 40, "bill1");
            }
            else if (currentBill1Amount > 10 && currentBill1Amount <= 20)
            {
                isPressingBill1 = true;
                CreateMoney(bill1Prefab, bill1Row2Parent, currentBill1Amount, amount, 30, "bill1");
            }
            else if (currentBill1Amount > 20 && currentBill1Amount <= 29)
            {
                isPressingBill1 = true;
                CreateMoney(bill1Prefab, bill1Row3Parent, currentBill1Amount, amount, 50, "bill1");
            }

            sfxAudioSource.PlayOneShot(bill1CreatedAudio);
        }

        // Updated outside the guard, so a rejected click still rewrites the label with the
        // unchanged count.
        bill1AmountLabelClass.text = currentBill1Amount.ToString();

        CalculateTotalMoney();  
    }

    /// <summary>
    /// Same pattern as the 1-dollar bill, with its own rows, depths and clip. Each of these bills
    /// adds 500 cents to the total.
    /// </summary>
    public void OnClickBill5Button()
    {
        if (!CheckIsReachMax(currentBill5Amount) && !isPressingBill5)
        {
            bill5ButtonObject.GetComponent<BoxCollider2D>().enabled = false;

            currentBill5Amount++;

            // For example, the 7th 5-dollar bill gives 7, and it lands in row 1 at depth 30 + 7 =
            // 37.
            int amount = currentBill5Amount % 10;


            if (currentBill5Amount <= 10)
            {
                isPressingBill5 = true;
                CreateMoney(bill5Prefab, bill5Row1Parent, currentBill5Amount, amount, 30, "bill5");
            }
            else if (currentBill5Amount > 10 && currentBill5Amount <= 20)
            {
                isPressingBill5 = true;
                CreateMoney(bill5Prefab, bill5Row2Parent, currentBill5Amount, amount, 20, "bill5");
            }
            else if (currentBill5Amount > 20 && currentBill5Amount <= 29)
            {
                isPressingBill5 = true;
                CreateMoney(bill5Prefab, bill5Row3Parent, currentBill5Amount, amount, 40, "bill5");
            }

            sfxAudioSource.PlayOneShot(bill5CreatedAudio);
        }

        bill5AmountLabelClass.text = currentBill5Amount.ToString();

        CalculateTotalMoney();
    }

    /// <summary>
    /// Same pattern for the 1-cent coin, which adds 1 to the total in cents.
    /// </summary>
    public void OnClickCoin1Button()
    {
        if (!CheckIsReachMax(currentCoin1Amount) && !isPressingCoin1)
        {
            coin1ButtonObject.GetComponent<BoxCollider2D>().enabled = false;

            currentCoin1Amount++;

            // For example, the 12th coin gives 2, and it lands in row 2 at y = 20 with depth 20 +
            // 2 = 22.
            int amount = currentCoin1Amount % 10;


            if (currentCoin1Amount <= 10)
            {
                isPressingCoin1 = true;
                CreateMoney(coin1Prefab, coin1Row1Parent, currentCoin1Amount, amount, 30, "coin1");
            }
            else if (currentCoin1Amount > 10 && currentCoin1Amount <= 20)
            {
                isPressingCoin1 = true;
                CreateMoney(coin1Prefab, coin1Row2Parent, currentCoin1Amount, amount, 20, "coin1");

            }
            else if (currentCoin1Amount > 20 && currentCoin1Amount <= 29)
            {
                isPressingCoin1 = true;
                CreateMoney(coin1Prefab, coin1Row3Parent, currentCoin1Amount, amount, 40, "coin1");
            }

            sfxAudioSource.PlayOneShot(coin1CreatedAudio);
        }

        coin1AmountLabelClass.text = currentCoin1Amount.ToString();

        CalculateTotalMoney();
    }

    /// <summary>
    /// Same pattern for the 5-cent coin, which adds 5 cents per piece.
    /// </summary>
    public void OnClickCoin5Button()
    {
        if (!CheckIsReachMax(currentCoin5Amount) && !isPressingCoin5)
        {
            coin5ButtonObject.GetComponent<BoxCollider2D>().enabled = false;

            currentCoin5Amount++;

            int amount = currentCoin5Amount % 10;

            if (currentCoin5Amount <= 10)
            {
                isPressingCoin5 = true;
                CreateMoney(coin5Prefab, coin5Row1Parent, currentCoin5Amount, amount, 30, "coin5");
            }
            else if (currentCoin5Amount > 10 && currentCoin5Amount <= 20)
            {
                isPressingCoin5 = true;
                CreateMoney(coin5Prefab, coin5Row2Parent, currentCoin5Amount, amount, 20, "coin5");
            }
            else if (currentCoin5Amount > 20 && currentCoin5Amount <= 29)
            {
                isPressingCoin5 = true;
                CreateMoney(coin5Prefab, coin5Row3Parent, currentCoin5Amount, amount, 40, "coin5");
            }

            sfxAudioSource.PlayOneShot(coin5CreatedAudio);
        }

        coin5AmountLabelClass.text = currentCoin5Amount.ToString();

        CalculateTotalMoney();
    }

    /// <summary>
    /// Same pattern for the 10-cent coin, which adds 10 cents per piece.
    /// </summary>
    public void OnClickCoin10Button()
    {
        if (!CheckIsReachMax(currentCoin10Amount) && !isPressingCoin10)
        {
            coin10ButtonObject.GetComponent<BoxCollider2D>().enabled = false;

            currentCoin10Amount++;

            // The 20th coin gives 0, so it goes to the top of row 2 at y = 100 with depth 20 + 10
            // = 30, above the other nine coins in that row.
            int amount = currentCoin10Amount % 10;


            if (currentCoin10Amount <= 10)
            {
                isPressingCoin10 = true;
                CreateMoney(coin10Prefab, coin10Row1Parent, currentCoin10Amount, amount, 30, "coin10");
            }
            else if (currentCoin10Amount > 10 && currentCoin10Amount <= 20)
            {
                isPressingCoin10 = true;
                CreateMoney(coin10Prefab, coin10Row2Parent, currentCoin10Amount, amount, 20, "coin10");
            }
            else if (currentCoin10Amount > 20 && currentCoin10Amount <= 29)
            {
                isPressingCoin10 = true;
                CreateMoney(coin10Prefab, coin10Row3Parent, currentCoin10Amount, amount, 40, "coin10");
            }

            sfxAudioSource.PlayOneShot(coin10CreatedAudio);
        }

        coin10AmountLabelClass.text = currentCoin10Amount.ToString();

        CalculateTotalMoney();
    }

    /// <summary>
    /// Same pattern for the 50-cent coin, which adds 50 cents per piece.
    /// </summary>
    public void OnClickCoin50Button()
    {
        if (!CheckIsReachMax(currentCoin50Amount) && !isPressingCoin50)
        {
            coin50ButtonObject.GetComponent<BoxCollider2D>().enabled = false;

            currentCoin50Amount++;

            int amount = currentCoin50Amount % 10;


            if (currentCoin50Amount <= 10)
            {
                isPressingCoin50 = true;
                CreateMoney(coin50Prefab, coin50Row1Parent, currentCoin50Amount, amount, 30, "coin50");
            }
            else if (currentCoin50Amount > 10 && currentCoin50Amount <= 20)
            {
                isPressingCoin50 = true;
                CreateMoney(coin50Prefab, coin50Row2Parent, currentCoin50Amount, amount, 20, "coin50");
            }
            else if (currentCoin50Amount > 20 && currentCoin50Amount <= 29)
            {
                isPressingCoin50 = true;
                CreateMoney(coin50Prefab, coin50Row3Parent, currentCoin50Amount, amount, 40, "coin50");
            }

            sfxAudioSource.PlayOneShot(coin50CreatedAudio);
        }

        coin50AmountLabelClass.text = currentCoin50Amount.ToString();

        CalculateTotalMoney();
    }

    // ------------------------------------------- Question Handling ------------------------------------- //
    private void SetUpDummyQuestion()
    {
        useDummyData = true; // Always use dummy data first.

        // With useDummyData set above, GetCurrentQuestion returns the built-in entry at the
        // current index.
        currentQuestionClass = GetCurrentQuestion();

        SetUpQuestionDetail();
    }

    private void SetUpRealQuestion()
    {
        useDummyData = false; // Use real question after you finish tutorial.

        // With useDummyData cleared, GetCurrentQuestion picks by game mode: the flat list for
        // normal mode, the difficulty group for adaptive mode.
        currentQuestionClass = GetCurrentQuestion();

        SetUpQuestionDetail();
    }

    /// <summary>
    /// The question text must be a leading symbol, then dollars, a point and exactly two cent
    /// digits. For example, "$3.00" gives 300, while "$3" would be read as 3 cents. Both the
    /// question and answer labels show the full text, including the symbol.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        string _temp = currentQuestionClass.question;
        string _temp2 = _temp.Remove(0, 1); // remove $ symbol back;

        questionLabelClass.text = _temp;
        answerLabelClass.text = _temp;

        _temp = _temp2.Replace(".", string.Empty); // remove . symbol back;

        // For example, "$23.37" becomes "23.37", then "2337", then 2337. int.Parse throws if
        // anything other than digits is left.
        questionAmount = int.Parse(_temp);

        Debug.Log("question: " + currentQuestionClass.question + ", questionAmount: " + questionAmount);

        // Greedy split from the largest piece down. For 2337: 2337 / 500 gives four 5-dollar bills
        // with 337 left, 337 / 100 gives three 1-dollar bills with 37 left, then zero 50-cent
        // coins, three 10-cent coins, one 5-cent coin and two 1-cent coins.
        int _tempAmount = questionAmount / 500;
        answerBill5Amount = _tempAmount;

        int _amount = questionAmount % 500;

        _tempAmount = _amount / 100;
        answerBill1Amount = _tempAmount;

        int _newAmount = _amount % 100;

        _tempAmount = _newAmount / 50;
        answerCoin50Amount = _tempAmount;

        int _newAmount2 = _newAmount % 50;

        _tempAmount = _newAmount2 / 10;
        answerCoin10Amount = _tempAmount;

        int _newAmount3 = _newAmount2 % 10;

        _tempAmount = _newAmount3 / 5;
        answerCoin5Amount = _tempAmount;

        int _newAmount4 = _newAmount3 % 5;

        _tempAmount = _newAmount4;
        answerCoin1Amount = _tempAmount;

        Debug.Log("answerBill5Amount: " + answerBill5Amount.ToString() + ", answerBill1Amount: " + answerBill1Amount.ToString() + ", answerCoin50Amount: " + 
            answerCoin50Amount.ToString() + ", answerCoin10Amount: " + answerCoin10Amount.ToString() + ", answerCoin5Amount: " + answerCoin5Amount.ToString()
            + ", answerCoin1Amount: " + answerCoin1Amount.ToString());

        // The answer labels show the breakdown counts, including zeros, for every piece type.
        answerBill5AmountLabelClass.text = answerBill5Amount.ToString();
        answerBill1AmountLabelClass.text = answerBill1Amount.ToString();
        answerCoin5AmountLabelClass.text = answerCoin5Amount.ToString();
        answerCoin50AmountLabelClass.text = answerCoin50Amount.ToString();
        answerCoin1AmountLabelClass.text = answerCoin1Amount.ToString();
        answerCoin10AmountLabelClass.text = answerCoin10Amount.ToString();


        // Shows the first N pooled pieces of each type. The pools are only ever cleared by
        // OffAllAnswerMoney during the question reset, so the previous question's pieces are
        // already hidden.
        for (int i = 0; i < answerBill5Amount; i++)
        {
            answerBill5ObjectList[i].SetActive(true);
        }

        for (int j = 0; j < answerBill1Amount; j++)
        {
            answerBill1ObjectList[j].SetActive(true);
        }

        for (int k = 0; k < answerCoin5Amount; k++)
        {
            answerCoin5ObjectList[k].SetActive(true);
        }

        for (int l = 0; l < answerCoin50Amount; l++)
        {
            answerCoin50ObjectList[l].SetActive(true);
        }

        for (int m = 0; m < answerCoin1Amount; m++)
        {
            answerCoin1ObjectList[m].SetActive(true);
        }

        for (int n = 0; n < answerCoin10Amount; n++)
        {
            answerCoin10ObjectList[n].SetActive(true);
        }

        // Non-zero counts get their color tween enabled to draw the eye. OffAllAnswerMoney turns
        // the tweens off and sets the labels back to white.
        if (answerBill1Amount != 0)
        {
            answerBill1AmountLabelClass.GetComponent<TweenColor>().enabled = true;
        }

        if (answerBill5Amount != 0)
        {
            answerBill5AmountLabelClass.GetComponent<TweenColor>().enabled = true;
        }

        if (answerCoin1Amount != 0)
        {
            answerCoin1AmountLabelClass.GetComponent<TweenColor>().enabled = true;
        }

        if (answerCoin10Amount != 0)
        {
            answerCoin10AmountLabelClass.GetComponent<TweenColor>().enabled = true;
        }

        if (answerCoin5Amount != 0)
        {
            answerCoin5AmountLabelClass.GetComponent<TweenColor>().enabled = true;
        }

        if (answerCoin50Amount != 0)
        {
            answerCoin50AmountLabelClass.GetComponent<TweenColor>().enabled = true;
        }
    }
    // ------------------------------------------- Money Handling ------------------------------------- //
    private bool CheckIsReachMax(int in_moneyAmount)
    {
        // Reports the limit only once a count is above 29. A count of 29 still allows one more
        // click, so 30 is the highest count a click can reach.
        bool _isReach = false;

        if (in_moneyAmount > 29)
        {
            _isReach = true;
        }
        else
        {
            _isReach = false;
        }

        return _isReach;
    }

    /// <summary>
    /// Activates the object at the given index; an index outside the array throws.
    /// </summary>
    private void AddMoney(GameObject[] in_objectArray, int in_index)
    {
        in_objectArray[in_index].SetActive(true);
    }

    /// <summary>
    /// Spawning is delayed through a coroutine, so the pressing flag set by the click stays up
    /// until the piece actually exists.
    /// </summary>
    private void CreateMoney(GameObject in_prefab, GameObject in_parent, int in_totalAmount, int in_index, int in_depthIndex, string in_type)
    {
        StartCoroutine(RunCreateMoneyCoroutine(in_prefab, in_parent, in_totalAmount, in_index, in_depthIndex, in_type));
    }

    private IEnumerator RunCreateMoneyCoroutine(GameObject in_prefab, GameObject in_parent, int in_totalAmount, int in_index, int in_depthIndex, string in_type)
    {
        // After this 0.1 s delay the click's flag is still set, which keeps submit and reset
        // blocked.
        yield return new WaitForSeconds(0.1f);

        Debug.Log("create money for: " + in_prefab.name + ", with index: " + in_index);

        GameObject tempObject = Instantiate(in_prefab);
 
        // Pieces stack 10 units apart by their index in the row. Index 0 means the 10th, 20th or
        // 30th piece, which is placed at the top, at y = 100.
        Vector3 newPosition = new Vector3(0, in_index * 10, 1);

        if (in_index == 0)
        {
            newPosition = new Vector3(0, 100, 1);
        }

        tempObject.transform.parent = in_parent.transform;
        tempObject.transform.localScale = Vector3.zero;
        // The piece starts 40 units above its target at zero scale, then grows to full size in 0.1
        // s while easing down to the target over 0.5 s.
        tempObject.transform.localPosition = new Vector3(0, newPosition.y + 40, 0);
        // The "Eight" tag is how RemoveAllLayMoney finds the player's pieces and removes them.
        tempObject.tag = "Eight";

        // The row's top piece, where the count is a multiple of ten, gets depth base + 10. Every
        // other piece gets base + its index, so higher pieces draw over lower ones.
        if(in_totalAmount == 10 || in_totalAmount == 20 || in_totalAmount == 30)
        {
            tempObject.GetComponent<UI2DSprite>().depth = in_depthIndex + 10;
        }
        else
        {
            tempObject.GetComponent<UI2DSprite>().depth = in_depthIndex + in_index;
        }

        TweenScale.Begin(tempObject, 0.1f, Vector3.one);
        TweenPosition.Begin(tempObject, 0.5f, newPosition).method = UITweener.Method.EaseOut;

        GameObject _obj = null;

        // The type string picks the flag to clear and the button to bounce. An unknown type only
        // logs, so no flag is cleared and that button's collider stays disabled.
        switch (in_type)
        {
            case "bill5":
                isPressingBill5 = false;
                _obj = bill5ButtonObject;
                break;
            case "bill1":
                isPressingBill1 = false;
                _obj = bill1ButtonObject;
                break;
            case "coin5":
                isPressingCoin5 = false;
                _obj = coin5ButtonObject;
                break;
            case "coin50":
                isPressingCoin50 = false;
                _obj = coin50ButtonObject;
                break;
            case "coin1":
                isPressingCoin1 = false;
                _obj = coin1ButtonObject;
                break;
            case "coin10":
                isPressingCoin10 = false;
                _obj = coin10ButtonObject;
                break;
            default:
                Debug.Log("error in create money");
                break;
        }

        if (_obj != null)
        {
            // The collider comes back only after the 0.2 s bounce has finished, so a new click of
            // this type has to wait for both the spawn delay and the bounce.
            yield return RunPlayMoneyTween(_obj);
            _obj.GetComponent<BoxCollider2D>().enabled = true;
        }        
    }

    /// <summary>
    /// Builds a fixed pool of answer pieces, stacked 10 units apart at full scale with depth 10 +
    /// i, and appends them to the given list. The "Node" tag keeps them out of RemoveAllLayMoney's
    /// search.
    /// </summary>
    private void CreateAnswerMoney(GameObject in_prefab, GameObject in_parent, int in_amount, List<GameObject> in_objectList)
    {
        Debug.Log("create prefab answer money for: " + in_prefab.name + ", with amount: " + in_amount);

        for (int i = 0; i < in_amount; i++)
        {
            GameObject tempObject = Instantiate(in_prefab);

            Vector3 newPosition = new Vector3(0, i * 10, 1);
            tempObject.transform.parent = in_parent.transform;
            tempObject.transform.localScale = Vector3.one;
            tempObject.transform.localPosition = new Vector3(0, newPosition.y, 0);
            tempObject.tag = "Node";
            tempObject.GetComponent<UI2DSprite>().depth = i + 10;

            in_objectList.Add(tempObject);
        }
    }

    /// <summary>
    /// Pool sizes cover the largest greedy counts: at most four 1-cent, one 5-cent, four 10-cent
    /// and one 50-cent coins, and four 1-dollar bills. The two rows of ten 5-dollar bills cover
    /// prices below 10500 cents.
    /// </summary>
    private void GenerateMoneyForAnswer()
    {
        CreateAnswerMoney(coin1Prefab, answerCoin1Row1Parent, 5, answerCoin1ObjectList);
        CreateAnswerMoney(coin10Prefab, answerCoin10Row1Parent, 5, answerCoin10ObjectList);
        CreateAnswerMoney(coin5Prefab, answerCoin5Row1Parent, 5, answerCoin5ObjectList);
        CreateAnswerMoney(coin50Prefab, answerCoin50Row1Parent, 5, answerCoin50ObjectList);
        CreateAnswerMoney(bill1Prefab, answerBill1Row1Parent, 9, answerBill1ObjectList);
        CreateAnswerMoney(bill5Prefab, answerBill5Row1Parent, 10, answerBill5ObjectList);
        CreateAnswerMoney(bill5Prefab, answerBill5Row2Parent, 10, answerBill5ObjectList);
    }

    /// <summary>
    /// Total in cents. For example, two 5-dollar bills, one 1-dollar bill and three 10-cent coins
    /// give 1000 + 100 + 30 = 1130.
    /// </summary>
    private void CalculateTotalMoney()
    {
        int _tempAmount1 = currentBill1Amount * 100;
        int _tempAmount2 = currentBill5Amount * 500;
        int _tempAmount3 = currentCoin1Amount;
        int _tempAmount4 = currentCoin10Amount * 10;
        int _tempAmount5 = currentCoin5Amount * 5;
        int _tempAmount6 = currentCoin50Amount * 50;

        currentTotalMoneyAmount = _tempAmount1 + _tempAmount2 + _tempAmount3 + _tempAmount4 + _tempAmount5 + _tempAmount6;

        Debug.Log("currentTotalMoneyAmount: " + currentTotalMoneyAmount);
    }

    /// <summary>
    /// Destroys every active object in the scene tagged "Eight", which includes all the pieces the
    /// player has laid down. Pieces still waiting in a spawn coroutine are not found.
    /// </summary>
    private void RemoveAllLayMoney()
    {
        GameObject[] _EightArray;
        _EightArray = GameObject.FindGameObjectsWithTag("Eight");

        foreach (GameObject obj in _EightArray)
        {
            Destroy(obj);
        }
    }

    /// <summary>
    /// Hides every pooled answer piece without destroying it, zeroes the breakdown counts and
    /// labels, and stops the color highlight. The labels are forced back to white because the tween
    /// may have left them part-way through a color.
    /// </summary>
    private void OffAllAnswerMoney()
    {
        foreach(GameObject obj in answerBill1ObjectList)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in answerBill5ObjectList)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in answerCoin1ObjectList)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in answerCoin10ObjectList)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in answerCoin5ObjectList)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in answerCoin50ObjectList)
        {
            obj.SetActive(false);
        }

        answerBill5AmountLabelClass.text = "0";
        answerBill1AmountLabelClass.text = "0";
        answerCoin5AmountLabelClass.text = "0";
        answerCoin50AmountLabelClass.text = "0";
        answerCoin1AmountLabelClass.text = "0";
        answerCoin10AmountLabelClass.text = "0";

        answerBill5Amount = 0;
        answerBill1Amount = 0;
        answerCoin5Amount = 0;
        answerCoin50Amount = 0;
        answerCoin1Amount = 0;
        answerCoin10Amount = 0;

        answerBill5AmountLabelClass.GetComponent<TweenColor>().enabled = false;
        answerBill1AmountLabelClass.GetComponent<TweenColor>().enabled = false;
        answerCoin5AmountLabelClass.GetComponent<TweenColor>().enabled = false;
        answerCoin50AmountLabelClass.GetComponent<TweenColor>().enabled = false;
        answerCoin1AmountLabelClass.GetComponent<TweenColor>().enabled = false;
        answerCoin10AmountLabelClass.GetComponent<TweenColor>().enabled = false;

        answerBill5AmountLabelClass.color = Color.white;
        answerBill1AmountLabelClass.color = Color.white;
        answerCoin5AmountLabelClass.color = Color.white;
        answerCoin50AmountLabelClass.color = Color.white;
        answerCoin1AmountLabelClass.color = Color.white;
        answerCoin10AmountLabelClass.color = Color.white;
    }

    // ------------------------------------------- Other ------------------------------------- //
    private void ResetObjectsBeforeQuestion()
    {
        // Full per-question reset: it clears the answer string, the player's pieces, the answer
        // panel, the counts, the labels and the pressing flags. It then resets the scene to its
        // starting look and shows the black cover that the reveal coroutines shrink away.
        userAnswerString = string.Empty;

        RemoveAllLayMoney();

        OffAllAnswerMoney();

        currentBill1Amount = 0;
        currentBill5Amount = 0;
        currentCoin1Amount = 0;
        currentCoin10Amount = 0;
        currentCoin5Amount = 0;
        currentCoin50Amount = 0;
        currentTotalMoneyAmount = 0;

        bill1AmountLabelClass.text = "0";
        bill5AmountLabelClass.text = "0";
        coin1AmountLabelClass.text = "0";
        coin10AmountLabelClass.text = "0";
        coin5AmountLabelClass.text = "0";
        coin50AmountLabelClass.text = "0";

        isPressingBill1 = false;
        isPressingBill5 = false;
        isPressingCoin1 = false;
        isPressingCoin10 = false;
        isPressingCoin5 = false;
        isPressingCoin50 = false;

        // The wallet is parked off-screen; only the reveal of a real question tweens it back into
        // view.
        walletObject.transform.localPosition = new Vector3(0, -1500, 0);

        presentObject.transform.localScale = Vector3.zero;

        // Random.Range with integers excludes the upper bound, so any sprite index from 0 to
        // Length - 1 can be picked.
        itemObject.GetComponent<UI2DSprite>().sprite2D = itemSpriteArray[UnityEngine.Random.Range(0, itemSpriteArray.Length)];
        itemObject.GetComponent<UI2DSprite>().MakePixelPerfect();

        itemObject.transform.localScale = Vector3.zero;
        cashierObject.transform.localScale = Vector3.one;

        speechSpriteObject.transform.localScale = Vector3.zero;
        speechSpriteObject.SetActive(false);
        speechLabelClass.text = string.Empty;

        shinnyParticle.SetActive(false);
        explosionParticle.SetActive(false);


        // Only the indicators are hidden here. The money buttons are hidden by OnStart and by the
        // submit flow.
        OnOffMoneyIndicators(0);

        // Restarts the shopkeeper's base state from time 0, replacing any win or lose state left
        // by the last result.
        shopkeeperAnimator.Play("CasherMathling", -1, 0f);
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    /// <summary>
    /// Mid-question reset triggered by the reset button. It clears the player's pieces and counts
    /// and turns every click back on, while leaving the price, the answer panel and the visible
    /// buttons as they are.
    /// </summary>
    private void ResetQuestion()
    {
        RemoveAllLayMoney();

        TurnOnClick(true);

        currentBill1Amount = 0;
        currentBill5Amount = 0;
        currentCoin1Amount = 0;
        currentCoin10Amount = 0;
        currentCoin5Amount = 0;
        currentCoin50Amount = 0;
        currentTotalMoneyAmount = 0;

        bill1AmountLabelClass.text = "0";
        bill5AmountLabelClass.text = "0";
        coin1AmountLabelClass.text = "0";
        coin10AmountLabelClass.text = "0";
        coin5AmountLabelClass.text = "0";
        coin50AmountLabelClass.text = "0";
    }

    /// <summary>
    /// Same reset, plus it clears the answer string and re-shows the money buttons and indicators
    /// chosen by the question's option flags, then shows submit. In the tutorial, OnOffButtons
    /// keeps reset hidden.
    /// </summary>
    private void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;

        ResetQuestion();

        // Option pairs map to display modes: both "1" gives mode 3, bill-only gives mode 2 and
        // coin-only gives mode 1. Both "0" matches no branch, so no money buttons are shown.
        if (currentQuestionClass.option_bill == "1" && currentQuestionClass.option_coin == "1")
        {
            OnOffMoneyButtons(3);
            OnOffMoneyIndicators(3);

        }
        else if (currentQuestionClass.option_bill == "1" && currentQuestionClass.option_coin == "0")
        {
            OnOffMoneyButtons(2);
            OnOffMoneyIndicators(2);
        }
        else if (currentQuestionClass.option_bill == "0" && currentQuestionClass.option_coin == "1")
        {
            OnOffMoneyButtons(1);
            OnOffMoneyIndicators(1);
        }

        OnOffButtons(true);
    }

    private void OnOffMoneyButtons(int in_ID) // 0 - off all, 1 - coin only, 2 - bill only, 3 - all
    {
        // Modes 1 and 2 only scale up their own group and leave the other group as it was, so a
        // caller must hide all buttons first for only one group to show.
        switch (in_ID)
        {
            case 0:
                TweenScale.Begin(bill1ButtonObject, 0.1f, Vector3.zero);
                TweenScale.Begin(bill5ButtonObject, 0.1f, Vector3.zero);
                TweenScale.Begin(coin1ButtonObject, 0.1f, Vector3.zero);
                TweenScale.Begin(coin10ButtonObject, 0.1f, Vector3.zero);
                TweenScale.Begin(coin5ButtonObject, 0.1f, Vector3.zero);
                TweenScale.Begin(coin50ButtonObject, 0.1f, Vector3.zero);
                break;
            case 1:
                TweenScale.Begin(coin1ButtonObject, 0.1f, Vector3.one);
                TweenScale.Begin(coin10ButtonObject, 0.1f, Vector3.one);
                TweenScale.Begin(coin5ButtonObject, 0.1f, Vector3.one);
                TweenScale.Begin(coin50ButtonObject, 0.1f, Vector3.one);
                break;
            case 2:
                TweenScale.Begin(bill1ButtonObject, 0.1f, Vector3.one);
                TweenScale.Begin(bill5ButtonObject, 0.1f, Vector3.one);
                break;
            case 3:
                TweenScale.Begin(bill1ButtonObject, 0.1f, Vector3.one);
                TweenScale.Begin(bill5ButtonObject, 0.1f, Vector3.one);
                TweenScale.Begin(coin1ButtonObject, 0.1f, Vector3.one);
                TweenScale.Begin(coin10ButtonObject, 0.1f, Vector3.one);
                TweenScale.Begin(coin5ButtonObject, 0.1f, Vector3.one);
                TweenScale.Begin(coin50ButtonObject, 0.1f, Vector3.one);
                break;
            default:
                break;
        }
    }

    private void OnOffMoneyIndicators(int in_ID) // 0 - off all, 1 - coin only, 2 - bill only, 3 - all
    {
        // Same grouping as the buttons: modes 1 and 2 grow only their own indicators and rely on
        // an earlier mode 0 to hide the rest.
        switch (in_ID)
        {
            case 0:
                TweenScale.Begin(bill1IndicatorParent, 0.1f, Vector3.zero);
                TweenScale.Begin(bill5IndicatorParent, 0.1f, Vector3.zero);
                TweenScale.Begin(coin1IndicatorParent, 0.1f, Vector3.zero);
                TweenScale.Begin(coin10IndicatorParent, 0.1f, Vector3.zero);
                TweenScale.Begin(coin5IndicatorParent, 0.1f, Vector3.zero);
                TweenScale.Begin(coin50IndicatorParent, 0.1f, Vector3.zero);
                break;
            case 1:
                TweenScale.Begin(coin1IndicatorParent, 0.1f, Vector3.one);
                TweenScale.Begin(coin10IndicatorParent, 0.1f, Vector3.one);
                TweenScale.Begin(coin5IndicatorParent, 0.1f, Vector3.one);
                TweenScale.Begin(coin50IndicatorParent, 0.1f, Vector3.one);
                break;
            case 2:
                TweenScale.Begin(bill1IndicatorParent, 0.1f, Vector3.one);
                TweenScale.Begin(bill5IndicatorParent, 0.1f, Vector3.one);
                break;
            case 3:
                TweenScale.Begin(bill1IndicatorParent, 0.1f, Vector3.one);
                TweenScale.Begin(bill5IndicatorParent, 0.1f, Vector3.one);
                TweenScale.Begin(coin1IndicatorParent, 0.1f, Vector3.one);
                TweenScale.Begin(coin10IndicatorParent, 0.1f, Vector3.one);
                TweenScale.Begin(coin5IndicatorParent, 0.1f, Vector3.one);
                TweenScale.Begin(coin50IndicatorParent, 0.1f, Vector3.one);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Showing always brings up submit, and brings up reset only outside the tutorial. Hiding
    /// always shrinks both.
    /// </summary>
    private void OnOffButtons(bool in_isOn)
    {
        if (in_isOn)
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);

            if(GetCurrentGameStatus() != GameStatus.TUTORIAL)
            {
                TweenScale.Begin(resetButtonObject, 0.1f, Vector3.one);
            }
        }
        else
        {
            TweenScale.Begin(resetButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
        }
    }

    /// <summary>
    /// Normal mode parses the player's difficulty string, adaptive mode asks the manager, and any
    /// other mode falls back to 1.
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
    /// Tutorial reveal: the cover shrinks over 0.3 s and is disabled at 0.5 s, then the item
    /// bounces in at normal size and the greeting plays 1.5 s later. No wallet, money buttons or
    /// submit button are shown here.
    /// </summary>
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);

        TweenScale.Begin(itemObject, 1f, Vector3.one).method = UITweener.Method.BounceIn;
        yield return new WaitForSeconds(1.5f);

        sfxAudioSource.PlayOneShot(helloAudio);
    }

    /// <summary>
    /// The tutorial result path only waits 0.1 s; it records no answer and does not advance the
    /// question.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Real reveal timeline: the cover shrinks away, the item bounces in at double size, the
    /// greeting plays, and the wallet slides in. One second later the money buttons and indicators
    /// that match the question appear, then submit and reset, and finally input is turned back on.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);

        TweenScale.Begin(itemObject, 1f, new Vector3(2,2,1)).method = UITweener.Method.BounceIn;
        yield return new WaitForSeconds(1.5f);

        sfxAudioSource.PlayOneShot(helloAudio);

        TweenPosition.Begin(walletObject, 0.5f, Vector3.zero).method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(1f);

        // The mapping is the same as in ResetQuestionForTutorial; a question whose flags are both
        // "0" shows no money buttons.
        if (currentQuestionClass.option_bill == "1" && currentQuestionClass.option_coin == "1")
        {
            OnOffMoneyButtons(3);
            OnOffMoneyIndicators(3);

        }
        else if (currentQuestionClass.option_bill == "1" && currentQuestionClass.option_coin == "0")
        {
            OnOffMoneyButtons(2);
            OnOffMoneyIndicators(2);
        }
        else if (currentQuestionClass.option_bill == "0" && currentQuestionClass.option_coin == "1")
        {
            OnOffMoneyButtons(1);
            OnOffMoneyIndicators(1);
        }

        OnOffButtons(true);

        // The adaptive manager is told the question is ready only after the buttons are visible,
        // just before clicks are enabled.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        // Reverses the tween stop and collider disable from the submit flow, so input is only live
        // once the reveal has finished.
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
        TurnOnClick(true);
    }

    /// <summary>
    /// Enables or disables the colliders of all six money buttons and of the submit and reset
    /// buttons together.
    /// </summary>
    private void TurnOnClick(bool enable)
    {
        coin1ButtonObject.GetComponent<BoxCollider2D>().enabled = enable;
        coin5ButtonObject.GetComponent<BoxCollider2D>().enabled = enable;
        coin10ButtonObject.GetComponent<BoxCollider2D>().enabled = enable;
        coin50ButtonObject.GetComponent<BoxCollider2D>().enabled = enable;
        bill1ButtonObject.GetComponent<BoxCollider2D>().enabled = enable;
        bill5ButtonObject.GetComponent<BoxCollider2D>().enabled = enable;

        submitButtonObject.GetComponent<BoxCollider2D>().enabled = enable;
        resetButtonObject.GetComponent<BoxCollider2D>().enabled = enable;

    }

    /// <summary>
    /// Real result flow. A correct answer plays the payment, win state, sparkle and present. A
    /// wrong answer plays the explosion, shows the player's amount in a speech bubble, and opens
    /// the correct-answer panel for 3 s. Both paths then wait, record the answer, show the cover
    /// and update the progress bar. Normal mode goes on to update the score and move to the next
    /// question or end.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {      

        Debug.Log("run animation of submitting answer");

        GameManager_ZapZapMath.JsonAnswer userAnswer = new GameManager_ZapZapMath.JsonAnswer();

        yield return new WaitForSeconds(0.3f);

        if (isCorrect)
        {
            sfxAudioSource.PlayOneShot(collectMoneyAudio);

            TweenScale.Begin(cashierObject, 0.3f, new Vector3(1.1f, 1.1f, 1));
            yield return new WaitForSeconds(0.4f);

            TweenScale.Begin(cashierObject, 0.5f, Vector3.one).method = UITweener.Method.BounceIn;
            yield return new WaitForSeconds(1f);

            shopkeeperAnimator.Play("CasherMathlingWin", -1, 0f);
            shinnyParticle.SetActive(true);
            shinnyParticle.GetComponent<ParticleSystem>().Play();
            sfxAudioSource.PlayOneShot(shimmeringAudio);

            yield return new WaitForSeconds(0.2f);
            TweenScale.Begin(itemObject, 0.3f, Vector3.zero);

            TweenScale.Begin(presentObject, 1f, Vector3.one).method = UITweener.Method.BounceIn;
            yield return new WaitForSeconds(1.5f);

            sfxAudioSource.PlayOneShot(shopkeeperHappyAudio);

            yield return new WaitForSeconds(1f);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

            // The correct count is raised here. In accuracy mode a wrong answer resets it further
            // down.
            IncreaseUserCorrectCount();

            // Correctness is recorded as the string "1" or "0" on the answer sent to the base
            // class.
            userAnswer.correct = "1";
            ShowCorrect();

            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            explosionParticle.SetActive(true);
            explosionParticle.GetComponent<ParticleSystem>().Play();
            sfxAudioSource.PlayOneShot(explosionAudio);

            TweenScale.Begin(itemObject, 0.5f, Vector3.zero).method = UITweener.Method.BounceOut;
            yield return new WaitForSeconds(1f);

            shopkeeperAnimator.Play("CasherMathlingLose", -1, 0f);

            // The bubble shows what the player actually paid, as the dollar string built in
            // RunOnSummitAnswer.
            speechLabelClass.text = userAnswerString;
            speechSpriteObject.SetActive(true);
            yield return new WaitForSeconds(1f);

            sfxAudioSource.PlayOneShot(shopkeeperAngryAudio);

            TweenScale.Begin(speechSpriteObject, 0.3f, Vector3.one).method = UITweener.Method.BounceIn;
            yield return new WaitForSeconds(1f);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);

            userAnswer.correct = "0";

            ShowWrong();

            yield return new WaitForSeconds(1.5f);

            // The greedy breakdown set up in SetUpQuestionDetail becomes visible here for 3 s, and
            // only on wrong answers.
            answerDisplayScript.PlayCorrectPanelIn();

            yield return new WaitForSeconds(3);

            answerDisplayScript.PlayCorrectPanelOut();
        }

        yield return new WaitForSeconds(0.1f);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // In adaptive mode this polls once per frame until the manager's feedback animation
            // stops. The do-while always waits at least one frame.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        yield return new WaitForSeconds(0.1f);

        // The answer is recorded after the feedback, with the question id and the formatted dollar
        // string.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);

        // The cover is brought back before the progress bar update, so the next question's reveal
        // starts from a covered scene.
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);
        yield return new WaitForSeconds(0.3f);

        ownQuestionIndex++;

        // The progress bar receives the correctness together with the same id and answer that were
        // just recorded.
        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode updates the score and advances or ends the game here. In adaptive mode
        // the coroutine ends, and this method does not advance the question itself.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);

            yield return StartCoroutine( UpdateUserScore() );

            yield return new WaitForSeconds(0.2f);

            // In accuracy mode a wrong answer resets the correct streak and ends the game instead
            // of moving to the next question.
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
    #region .tuto
    /// <summary>
    /// Only logs; no tutorial state changes here.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }
    #endregion
}
