/*
 * Runs a sum-building maths round: each question's text is an arithmetic expression whose value is
 * the target, and the player drops option values onto a plate until their total matches it.
 * Questions come from JSON, from five built-in questions during the tutorial, or, in adaptive
 * mode, from the difficulty group that AdaptiveLearningManager picks. InitializeQuestion clears
 * the shared pick and option state, loads the question, parses and shuffles its options, searches
 * for a two- or three-value solution to show as the explanation, then starts an intro coroutine.
 * Submitting, by button or by the timer in Update, totals the picks, scores them and runs a result
 * coroutine that records the answer and moves on.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P02_GameManager_107_AL : GameManager_ZapZapMath
{
    #region Json Class

    /// <summary>
    /// Lets JsonConvert fill data with this game's own question types instead of the base
    /// ResponseData.
    /// </summary>
    public class JsonResponse_P107 : JsonResponse
    {
        public ResponseData_P107 data { set; get; }
    }

    public class ResponseData_P107 : ResponseData
    {
        /// <summary>
        /// questions is read by plain index in normal mode; all_questions groups the same question
        /// type by difficulty for adaptive mode.
        /// </summary>
        public List<ResponseQuestion_P107> questions { set; get; }
        public List<ResponseQuestion_P107_Question> all_questions { set; get; }
    }

    public class ResponseQuestion_P107_Question
    {
        /// <summary>
        /// Held as text: DeserializeObjectFromJson parses it with int.Parse, and GetQuestions
        /// matches it against the difficulty level's ToString.
        /// </summary>
        public string difficulty { set; get; }
        public List<ResponseQuestion_P107> questions { set; get; }
    }

    public class ResponseQuestion_P107 : ResponseQuestion
    {
        /// <summary>
        /// Each option is an integer in text form. Options 1 to 3 are always parsed; options 4 to 6
        /// may be string.Empty, which SetUpQuestionDetail reads as fewer options.
        /// </summary>
        public string answer_option_1;
        public string answer_option_2;
        public string answer_option_3;
        public string answer_option_4;
        public string answer_option_5;
        public string answer_option_6;
    }

    #endregion
    /// <summary>
    /// Null until DeserializeObjectFromJson runs; every real-question lookup dereferences it.
    /// </summary>
    private JsonResponse_P107 questionData;
    private ResponseQuestion_P107 currentQuestionClass = new ResponseQuestion_P107();
    /// <summary>
    /// Filled by GenerateDummyQuestions during OnStart; serves the tutorial and any state that is
    /// neither mode.
    /// </summary>
    private List<ResponseQuestion_P107> dummyQuestionList;
    private ResponseQuestion_P107 dummyQuestion1 = new ResponseQuestion_P107();
    private ResponseQuestion_P107 dummyQuestion2 = new ResponseQuestion_P107();
    private ResponseQuestion_P107 dummyQuestion3 = new ResponseQuestion_P107();
    private ResponseQuestion_P107 dummyQuestion4 = new ResponseQuestion_P107();
    private ResponseQuestion_P107 dummyQuestion5 = new ResponseQuestion_P107();

    public bool isCorrect;
    public int currentQuestionId;
    private int ownQuestionIndex;

    public bool isGotTimer;
    public bool isTimerCountdown;
    /// <summary>
    /// Counts down from timerPerQuestion in seconds; for example, 22.5 seconds left of 45 gives a
    /// fill of 0.5.
    /// </summary>
    public float timerCount;
    public float timerPerQuestion = 45;
    float timerFillAmount;

    public GameObject timerSpriteObject;
    public GameObject timerParent;
    public GameObject resetButtonObject;
    public GameObject submitButtonObject;

    public string userAnswerString;
    public UILabel questionLabelClass;
    /// <summary>
    /// Index i of both arrays forms one slot. OnStart caches each slot's P02_OptionScript_107_AL
    /// into the six-entry private arrays, so every object needs that component and no more than six
    /// slots are allowed.
    /// </summary>
    public GameObject[] optionObjectArray = new GameObject[6];
    public GameObject[] loadedOptionObjectArray = new GameObject[6];
    private P02_OptionScript_107_AL[] optionScriptArray = new P02_OptionScript_107_AL[6];
    private P02_OptionScript_107_AL[] loadedOptionScriptArray = new P02_OptionScript_107_AL[6];
    public int totalOptionAmount;
    /// <summary>
    /// Integer value of the question expression; the double from Evaluate is truncated by the cast.
    /// </summary>
    public int questionAnswer;
    private int userAnswerTotal;
    /// <summary>
    /// Index of the next free loaded slot on the plate; picks fill slots 0, 1, 2 and on in order.
    /// </summary>
    private int userChosenOptionCount;
    private int conditionSprite1Value;
    private int conditionSprite2Value;
    private int conditionSprite3Value;
    private int conditionSprite4Value;

    /// <summary>
    /// A permutation of 0 to n-1 from GenerateRandomPositionID; entry i is the position id handed
    /// to option slot i.
    /// </summary>
    private int[] randomOptionArrangement;

    public GameObject plateObject;
    public GameObject loadedObjectPlateParent;


    public GameObject blackCoverSpriteObject;

    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;
    public UILabel answerLabelClass;
    /// <summary>
    /// Output of the solution search in RunCheckAnswerOptionCoroutine. totalAnswerValue becomes 2
    /// or 3 when a solution is found and stays 0 otherwise; for a pair, answerValue3 stays 0.
    /// </summary>
    private int answerValue1;
    private int answerValue2;
    private int answerValue3;
    private int totalAnswerValue;
    private bool isFoundAnswerValues;
    /// <summary>
    /// Three explanation pieces, placed by copying position and scale from the two- or three-slot
    /// template objects below.
    /// </summary>
    public GameObject[] answerOptionObjectArray = new GameObject[3];
    private P02_OptionScript_107_AL[] answerOptionScriptArray = new P02_OptionScript_107_AL[3];

    public GameObject answerPosition2Parent;
    public GameObject[] answerPosition2ObjectArray = new GameObject[2];
    public GameObject answerPosition3Parent;
    public GameObject[] answerPosition3ObjectArray = new GameObject[3];

    /// <summary>
    /// optionValueList holds the current options' values and is sorted ascending once set up;
    /// userAnswerList holds the values picked, in pick order.
    /// </summary>
    private List<int> optionValueList = new List<int>();
    private List<int> userAnswerList = new List<int>();

    public AudioClip hookInAudio;
    public AudioClip plateFallDownAudio;
    public AudioClip putOptionAudio;

    public AudioSource timeTickAudioSource;
    public AudioSource sfxAudioSource;

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;

    public NumberStatementVoiceOver numberStatementVO;

    VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    /// <summary>
    /// Captured in OnStart and used as tween targets. While hidden, the loaded plate is parked at y
    /// 1500.
    /// </summary>
    private Vector3 initialPlatePosition;
    private Vector3 initialLoadedObjectPlatePosition;

    /// <summary>
    /// Stores the payload. In adaptive mode it also builds a difficulty-to-question-count map, so
    /// all_questions must be present there. A repeated difficulty makes Dictionary.Add throw
    /// ArgumentException, and a non-numeric one makes int.Parse throw FormatException.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P107>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                // Online setup happens only when connected, but the count map below is sent in
                // both cases.
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            Dictionary<int, int> numberOfQuestionDict = new Dictionary<int, int>();
            for(int i = 0; i < questionData.data.all_questions.Count; i++)
            {
                numberOfQuestionDict.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(numberOfQuestionDict);
        }
    }

    /// <summary>
    /// Linear search that returns the first group whose difficulty string is exactly equal. It
    /// returns null when none matches, and GetCurrentQuestion then throws on indexing.
    /// </summary>
    private List<ResponseQuestion_P107> GetQuestions(string difficulty)
    {
        for(int i = 0; i < questionData.data.all_questions.Count; i++)
        {
            if(questionData.data.all_questions[i].difficulty == difficulty)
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
    /// In the tutorial, and whenever useDummyData is set, the built-in list is indexed by
    /// GetCurrentQuestionIndex, so that index must stay below five.
    /// </summary>
    protected ResponseQuestion_P107 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (useDummyData)
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
            else
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    // For example, level 3 selects the "3" group, and the manager's own question
                    // index is used within that group.
                    int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P107> currentQuestions = GetQuestions(difficulty.ToString());

                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return currentQuestions[questionIndex];
                }
            }
        }

        // Reached during the tutorial and when neither mode flag is set.
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// Order matters here. The script arrays must be cached before any ResetObjectsBeforeQuestion
    /// call, and the dummy questions must exist before the tutorial asks for one.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        isCorrect = false;

        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        isTimerCountdown = false;
        timeTickAudioSource.Stop();

        if (isGotTimer)
        {
            timerParent.SetActive(true);
        }
        else
        {
            timerParent.SetActive(false);
        }

        // Uses optionObjectArray.Length to index loadedOptionObjectArray as well, so both arrays
        // must be the same length.
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i] = optionObjectArray[i].GetComponent<P02_OptionScript_107_AL>();
            loadedOptionScriptArray[i] = loadedOptionObjectArray[i].GetComponent<P02_OptionScript_107_AL>();
        }

        for (int i = 0; i < answerOptionObjectArray.Length; i++)
        {
            answerOptionScriptArray[i] = answerOptionObjectArray[i].GetComponent<P02_OptionScript_107_AL>();
        }

        // Positions are captured before the loaded plate is moved off screen, so later tweens
        // return it to its placement in the scene.
        initialPlatePosition = plateObject.transform.localPosition;
        initialLoadedObjectPlatePosition = loadedObjectPlateParent.transform.localPosition;
        loadedObjectPlateParent.transform.localPosition = new Vector3(0, 1500, 0);

        // Starts with the full-size cover; the initializing coroutines shrink it away.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // Buttons stay hidden until the plate and options have animated in.
        OnOffButtons(false);

        GenerateDummyQuestions();

        Debug.Log("on start() now");
    }

    protected override void SetUpGame()
    {
        // Registers the question callbacks with AdaptiveLearningManager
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
    /// Resetting comes first because SetUpQuestionDetail appends to optionValueList. In any status
    /// other than TUTORIAL or GAME_STARTED, only the reset happens.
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

    #region After answer submitted

    /// <summary>
    /// Stopping the countdown first keeps Update from submitting again on the next frame after the
    /// timer runs out.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);
        isTimerCountdown = false;
        timeTickAudioSource.Stop();

        OnOffButtons(false);

        isCorrect = false;

        // Builds the total and the answer text together. For example, picks 260 then 90 give 350
        // and "260 + 90". With no picks, the total is 0 and the text is empty. The sum adds onto
        // userAnswerTotal, which ResetObjectsBeforeQuestion or ResetQuestion set to zero.
        int j = 0;
        if (userAnswerList.Count > 0)
        {
            foreach (int i in userAnswerList)
            {
                j++;
                userAnswerTotal += i;
                userAnswerString += i.ToString();

                // j counts the values already added, so the separator goes only between values and
                // never after the last one.
                if (j != userAnswerList.Count)
                {
                    userAnswerString += " + ";
                }
            }
        }

        if (userAnswerTotal == questionAnswer)
        {
            isCorrect = true;
        }

        // In any other status the total and isCorrect are set, but no result animation runs.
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

    #endregion

    /// <summary>
    /// Goes straight to InitializeQuestion, which runs its own cover and plate intro.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    /// <summary>
    /// Five fixed questions whose index matches the tutorial question index. Question 1 leaves
    /// options 4 to 6 empty, so it shows three options. Questions 4 and 5 use expressions that go
    /// through Evaluate.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P107>();

        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question = "350";
        dummyQuestion1.answer_option_1 = "260";
        dummyQuestion1.answer_option_2 = "90";
        dummyQuestion1.answer_option_3 = "10";
        dummyQuestion1.answer_option_4 = string.Empty;
        dummyQuestion1.answer_option_5 = string.Empty;
        dummyQuestion1.answer_option_6 = string.Empty;

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question = "420";
        dummyQuestion2.answer_option_1 = "130";
        dummyQuestion2.answer_option_2 = "290";
        dummyQuestion2.answer_option_3 = "200";
        dummyQuestion2.answer_option_4 = "10";
        dummyQuestion2.answer_option_5 = "120";
        dummyQuestion2.answer_option_6 = "180";

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question = "600";
        dummyQuestion3.answer_option_1 = "260";
        dummyQuestion3.answer_option_2 = "130";
        dummyQuestion3.answer_option_3 = "210";
        dummyQuestion3.answer_option_4 = "60";
        dummyQuestion3.answer_option_5 = "210";
        dummyQuestion3.answer_option_6 = "20";

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "550-220";
        dummyQuestion4.answer_option_1 = "150";
        dummyQuestion4.answer_option_2 = "70";
        dummyQuestion4.answer_option_3 = "110";
        dummyQuestion4.answer_option_4 = "10";
        dummyQuestion4.answer_option_5 = "100";
        dummyQuestion4.answer_option_6 = "20";

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.question = "790+60";
        dummyQuestion5.answer_option_1 = "170";
        dummyQuestion5.answer_option_2 = "20";
        dummyQuestion5.answer_option_3 = "660";
        dummyQuestion5.answer_option_4 = "410";
        dummyQuestion5.answer_option_5 = "420";
        dummyQuestion5.answer_option_6 = "220";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    /// <summary>
    /// Runs only when a timer is configured and a countdown is active. When the time drops below
    /// zero it submits whatever has been picked.
    /// </summary>
    private void Update()
    {
        if (isGotTimer)
        {
            if (isTimerCountdown)
            {
                timerCount -= Time.deltaTime;
                timerFillAmount = timerCount / timerPerQuestion;
                timerSpriteObject.GetComponent<UI2DSprite>().fillAmount = timerFillAmount;

                if (timerCount < 0)
                {
                    OnClickSubmitButton();
                }
            }
        }
    }

    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }

    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        ResetQuestion();
    }

    /// <summary>
    /// Records one pick. The value goes into userAnswerList, the next loaded slot shows it, and the
    /// plate bounces. ResetQuestion and ResetObjectsBeforeQuestion set the slot counter back to
    /// zero.
    /// </summary>
    public void OnClickOption(int in_optionValue, int in_spriteID)
    {
        userAnswerList.Add(in_optionValue);
        loadedOptionScriptArray[userChosenOptionCount].SetUpLoadedOption(in_optionValue, in_spriteID);
        userChosenOptionCount++;

        StartCoroutine(StartPlateBouncingAnimation());
    }

    /// <summary>
    /// useDummyData must be set before GetCurrentQuestion so that the lookup reads the built-in
    /// list; SetUpRealQuestion clears it for the same reason.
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
    /// Fills the labels, computes the target and the sorted option values, assigns shuffled
    /// positions, then runs the solution search.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        Debug.Log("question ID : " + currentQuestionClass.id + ", difficulty: " + ReturnCurrentDifficulty());
        Debug.Log("option list: " + currentQuestionClass.answer_option_1 + ", " + currentQuestionClass.answer_option_2 + ", " + currentQuestionClass.answer_option_3 + ", " + currentQuestionClass.answer_option_4 + ", " + currentQuestionClass.answer_option_5 + ", " + currentQuestionClass.answer_option_6);

        questionLabelClass.text = currentQuestionClass.question;
        answerLabelClass.text = currentQuestionClass.question;

        string copyQuestion = currentQuestionClass.question;
        // Removes thousands separators so that, for example, "1,200" evaluates as 1200.
        copyQuestion = copyQuestion.Replace(",", string.Empty);
        questionAnswer = (int)Evaluate(copyQuestion);

        Debug.Log("questionAnswer: " + questionAnswer);
        optionValueList.Add(int.Parse(currentQuestionClass.answer_option_1));
        optionValueList.Add(int.Parse(currentQuestionClass.answer_option_2));
        optionValueList.Add(int.Parse(currentQuestionClass.answer_option_3));

        // Options 4 to 6 count only when filled as a contiguous run. An empty option must be
        // string.Empty; a null one counts as present, and int.Parse then throws
        // ArgumentNullException.
        if (currentQuestionClass.answer_option_6 != string.Empty && currentQuestionClass.answer_option_5 != string.Empty && currentQuestionClass.answer_option_4 != string.Empty)
        {
            optionValueList.Add(int.Parse(currentQuestionClass.answer_option_4));
            optionValueList.Add(int.Parse(currentQuestionClass.answer_option_5));
            optionValueList.Add(int.Parse(currentQuestionClass.answer_option_6));

            totalOptionAmount = 6;
        }
        else if (currentQuestionClass.answer_option_6 == string.Empty && currentQuestionClass.answer_option_5 != string.Empty && currentQuestionClass.answer_option_4 != string.Empty)
        {
            optionValueList.Add(int.Parse(currentQuestionClass.answer_option_4));
            optionValueList.Add(int.Parse(currentQuestionClass.answer_option_5));

            totalOptionAmount = 5;
        }
        else if (currentQuestionClass.answer_option_6 == string.Empty && currentQuestionClass.answer_option_5 == string.Empty && currentQuestionClass.answer_option_4 != string.Empty)
        {
            optionValueList.Add(int.Parse(currentQuestionClass.answer_option_4));

            totalOptionAmount = 4;
        }
        else if (currentQuestionClass.answer_option_6 == string.Empty && currentQuestionClass.answer_option_5 == string.Empty && currentQuestionClass.answer_option_4 == string.Empty)
        {
            totalOptionAmount = 3;
        }

        // The permutation is built before the values are sorted. Slot i gets the i-th smallest
        // value plus a random position id; for dummy question 1 the values become 10, 90, 260.
        GenerateRandomPositionID(totalOptionAmount);

        optionValueList.Sort((a, b) => a.CompareTo(b));
        for (int i = 0; i < totalOptionAmount; i++)
        {
            optionScriptArray[i].SetUpOption(optionValueList[i], randomOptionArrangement[i], totalOptionAmount, optionValueList);
        }

        // StartCoroutine runs the search synchronously up to its first yield, so the explanation
        // pieces are set before this method returns.
        StartCoroutine(RunCheckAnswerOptionCoroutine());
    }

    /// <summary>
    /// Evaluates a + - * / % expression with XPath's number(). The regex puts spaces around + - and
    /// * so the tokens separate, and / and % become XPath's div and mod. For example, "790+60"
    /// becomes "number(790 + 60)", which gives 850. An invalid expression makes XPath throw.
    /// </summary>
    public static double Evaluate(string expression)
    {
        Debug.Log("expression: " + expression);
        var loDataTable = new System.Xml.XPath.XPathDocument(
            new System.IO.StringReader("<r/>"));

        var loNavigator = loDataTable.CreateNavigator();

        string exp = expression;

        System.Text.RegularExpressions.Regex opReg = new System.Text.RegularExpressions.Regex(@"([\+\-\*])");

        exp = opReg.Replace(exp, " ${1} "); // Add space around operators
        exp = exp.Replace("/", " div "). // Change to XPath division operator
                Replace("%", " mod "); // Change to XPath modulus operator
        return (double)loNavigator.Evaluate("number(" + exp + ")");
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

    /// <summary>
    /// Builds a random permutation by rejection sampling. Slots start at -1 so that no real value
    /// looks already used. Random.Range with integer arguments excludes its maximum, so draws fall
    /// in 0 to n-1. For example, with n = 3, the draws 2, 2, 0, 1 give [2, 0, 1]. The number of
    /// draws varies, and callers pass at least 3.
    /// </summary>
    private void GenerateRandomPositionID(int in_totalOption)
    {
        Debug.Log("Reset options arrangement!!");
        bool checkStatus = false;
        int idCheck = 0;
        int randomValue = 0;

        randomOptionArrangement = new int[in_totalOption];
        for (int j = 0; j < in_totalOption; j++)
        {
            randomOptionArrangement[j] = -1;
        }

        do
        {
            checkStatus = false;
            randomValue = UnityEngine.Random.Range(0, in_totalOption);
            for (int j = 0; j < in_totalOption; j++)
            {
                if (randomOptionArrangement[j] == randomValue)
                {
                    checkStatus = true;
                    break;
                }
            }

            if (checkStatus == false)
            {
                randomOptionArrangement[idCheck] = randomValue;
                idCheck++;
            }
        }
        while (idCheck < in_totalOption);
    }

    /// <summary>
    /// Shows only the slots used by the current question.
    /// </summary>
    private void PutOptionOnScreen()
    {
        for (int i = 0; i < totalOptionAmount; i++)
        {
            optionScriptArray[i].PutOptionOnScreen();
        }
    }

    /// <summary>
    /// Full per-question reset. It clears picks and options, resets all six slots regardless of the
    /// option count, hides the explanation pieces at scale zero, parks the loaded plate, refills
    /// the timer and restores the cover.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        userAnswerList.Clear();
        userChosenOptionCount = 0;
        userAnswerTotal = 0;

        optionValueList.Clear();

        for (int i = 0; i < optionScriptArray.Length; i++)
        {
            optionScriptArray[i].ResetOptionObject();
            loadedOptionScriptArray[i].ResetOptionObject();
        }

        for (int i = 0; i < answerOptionScriptArray.Length; i++)
        {
            answerOptionObjectArray[i].transform.localScale = Vector3.zero;
        }

        loadedObjectPlateParent.transform.localPosition = new Vector3(0, 1500, 0);
        plateObject.SetActive(true);
        plateObject.transform.localPosition = initialPlatePosition;

        timerCount = timerPerQuestion;

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    /// <summary>
    /// Mid-question reset from the reset button. It clears picks and returns options to the screen
    /// while leaving the timer and optionValueList as they are.
    /// </summary>
    private void ResetQuestion()
    {
        userAnswerList.Clear();
        userChosenOptionCount = 0;
        userAnswerTotal = 0;

        for (int i = 0; i < optionScriptArray.Length; i++)
        {
            loadedOptionScriptArray[i].ResetOptionObject();
        }

        PutOptionOnScreen();
    }

    /// <summary>
    /// Same as ResetQuestion, but it also clears the answer text and shows the buttons again, since
    /// tutorial submission hides them.
    /// </summary>
    private void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
        userAnswerList.Clear();
        userChosenOptionCount = 0;
        userAnswerTotal = 0;

        for (int i = 0; i < optionScriptArray.Length; i++)
        {
            loadedOptionScriptArray[i].ResetOptionObject();
        }

        PutOptionOnScreen();
        OnOffButtons(true);
    }

    /// <summary>
    /// Hiding is immediate (scale zero), and showing tweens over 0.1 seconds. The reset button is
    /// never shown during the tutorial.
    /// </summary>
    private void OnOffButtons(bool in_isOn)
    {
        if (in_isOn)
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
            if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
            {
                TweenScale.Begin(resetButtonObject, 0.1f, Vector3.one);
            }
        }
        else
        {
            submitButtonObject.transform.localScale = Vector3.zero;
            resetButtonObject.transform.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// Used here only for logging. It returns 1 when neither mode is active, and in normal mode
    /// int.Parse throws on a non-numeric difficulty.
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
    /// Searches the ascending list for a pair, then a triple, that sums to the target, and lays out
    /// the explanation pieces.
    /// </summary>
    private IEnumerator RunCheckAnswerOptionCoroutine()
    {
        #region Finding answer options

        int questionTotalValue = 0;
        answerValue1 = 0;
        answerValue2 = 0;
        answerValue3 = 0;
        totalAnswerValue = 0;
        isFoundAnswerValues = false;

        // The first hit breaks out of all loops. Triples are tried only when the pair sum is below
        // the target; in an ascending list a larger pair sum cannot be fixed by adding a third
        // value. For example, with [10, 90, 260] and 350, the pair 10+90=100 leads to
        // 10+90+260=360, then 10+260=270 finds nothing, and 90+260 matches.
        for (int i = 0; i < optionValueList.Count; i++)
        {
            for (int j = i + 1; j < optionValueList.Count; j++)
            {
                questionTotalValue = optionValueList[i] + optionValueList[j];
                if (questionTotalValue == questionAnswer)
                {
                    answerValue1 = optionValueList[i];
                    answerValue2 = optionValueList[j];
                    isFoundAnswerValues = true;
                    totalAnswerValue = 2;
                }
                else if (questionTotalValue < questionAnswer)
                {
                    for (int k = j + 1; k < optionValueList.Count; k++)
                    {
                        questionTotalValue = optionValueList[i] + optionValueList[j] + optionValueList[k];
                        if (questionTotalValue == questionAnswer)
                        {
                            answerValue1 = optionValueList[i];
                            answerValue2 = optionValueList[j];
                            answerValue3 = optionValueList[k];
                            isFoundAnswerValues = true;
                            totalAnswerValue = 3;
                        }

                        if (isFoundAnswerValues)
                        {
                            break;
                        }
                    }
                }

                if (isFoundAnswerValues)
                {
                    break;
                }
            }

            if (isFoundAnswerValues)
            {
                break;
            }
        }
        #endregion
        if (isFoundAnswerValues)
        {
            Debug.Log("found answer options: " + totalAnswerValue + ", answers: " + answerValue1 + ", " + answerValue2 + ", " + answerValue3);

            // All three pieces are set up even for a pair. The third keeps its zero scale from
            // ResetObjectsBeforeQuestion because only the first two are positioned.
            answerOptionScriptArray[0].SetUpAnswerOption(answerValue1, optionValueList);
            answerOptionScriptArray[1].SetUpAnswerOption(answerValue2, optionValueList);
            answerOptionScriptArray[2].SetUpAnswerOption(answerValue3, optionValueList);

            // Both templates are hidden first, so only the one matching the solution size is
            // shown.
            answerPosition2Parent.SetActive(false);
            answerPosition3Parent.SetActive(false);

            if (totalAnswerValue == 2)
            {
                answerPosition2Parent.SetActive(true);
                for (int i = 0; i < 2; i++)
                {
                    answerOptionObjectArray[i].transform.localPosition = answerPosition2ObjectArray[i].transform.localPosition;
                    answerOptionObjectArray[i].transform.localScale = answerPosition2ObjectArray[i].transform.localScale;
                }
            }
            else if (totalAnswerValue == 3)
            {
                answerPosition3Parent.SetActive(true);
                for (int i = 0; i < 3; i++)
                {
                    answerOptionObjectArray[i].transform.localPosition = answerPosition3ObjectArray[i].transform.localPosition;
                    answerOptionObjectArray[i].transform.localScale = answerPosition3ObjectArray[i].transform.localScale;
                }
            }

            

        }
        else
        {
            // The explanation pieces stay at zero scale when no solution exists.
            Debug.Log("fail to find answer options");
        }

        yield return new WaitForSeconds(0.1f);
    }

    #region Animation

    /// <summary>
    /// Tutorial intro: the cover shrinks over 0.3 seconds, the plate eases in (which also shows the
    /// buttons), and options appear 1.1 seconds after start. No timer runs and the adaptive manager
    /// is not notified.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);

        StartCoroutine(StartPlateEaseInAnimation());

        yield return new WaitForSeconds(0.6f);
        PutOptionOnScreen();
    }

    /// <summary>
    /// Tutorial submission only clears the option objects; nothing is scored, recorded or advanced
    /// here.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");
        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < optionScriptArray.Length; i++)
        {
            optionScriptArray[i].ResetOptionObject();
        }
    }

    /// <summary>
    /// Real intro: cover, plate, then options at 1.1 seconds and buttons at 1.6 seconds. Readiness
    /// is reported to the adaptive manager, and the countdown starts only after that.
    /// RandomTScaleScript is enabled a second later; OnAnswerSubmitted disables it.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);

        StartCoroutine(StartPlateEaseInAnimation());

        yield return new WaitForSeconds(0.6f);
        PutOptionOnScreen();
        yield return new WaitForSeconds(0.5f);
        OnOffButtons(true);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        if (isGotTimer)
        {
            isTimerCountdown = true;
            timeTickAudioSource.Play();
        }

        yield return new WaitForSeconds(1f);
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
    }

    /// <summary>
    /// Result sequence: clear the options, then either lift the plate away (correct) or drop it and
    /// show the correct panel for 3 seconds (wrong). After that it waits for feedback, records the
    /// answer, covers the screen and, in normal mode, updates the score and advances.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer");
        yield return new WaitForSeconds(0.1f);

        // Created early so each branch can set correct; the question id and answer text are filled
        // in after the waits.
        var userAnswer = new JsonAnswer();
        for (int i = 0; i < optionScriptArray.Length; i++)
        {
            optionScriptArray[i].ResetOptionObject();
        }

        yield return new WaitForSeconds(0.5f);
        if (isCorrect)
        {
            StartCoroutine(StartPlateEaseOutAnimation());
            yield return new WaitForSeconds(1f);
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            IncreaseUserCorrectCount();

            userAnswer.correct = "1";

            ShowCorrect();
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            StartCoroutine(StartPlateFallDownAnimation());
            yield return new WaitForSeconds(1f);
            GetSoundManager().PlaySoundEffect(losingSoundClip);
            userAnswer.correct = "0";

            ShowWrong();

            #region For answer explanation
            
            yield return new WaitForSeconds(1.5f);
            answerDisplayScript.PlayCorrectPanelIn();
            yield return new WaitForSeconds(3);
            answerDisplayScript.PlayCorrectPanelOut();
            #endregion
        }
            
        yield return new WaitForSeconds(0.1f);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // The do-while yields at least one frame before the feedback controller's animation
            // flag is checked.
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        yield return new WaitForSeconds(0.1f);

        // The answer text is the "a + b" form built in OnAnswerSubmitted, not the total.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;

        AddUserAnswerIntoList(userAnswer);

        Debug.Log("Check User Answer: " + userAnswerString);
        plateObject.SetActive(false);
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);
        yield return new WaitForSeconds(0.3f);

        ownQuestionIndex++;

        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode moves on from here. In accuracy mode, a wrong answer resets the correct
        // count and ends the game instead of going to the next question.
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
    /// Bounce on each pick: the plate goes down to y -10 over 0.1 seconds, then back to its initial
    /// position.
    /// </summary>
    private IEnumerator StartPlateBouncingAnimation()
    {
        sfxAudioSource.PlayOneShot(putOptionAudio);
        TweenPosition.Begin(plateObject, 0.1f, new Vector3(0, -10, 0));
        yield return new WaitForSeconds(0.1f);
        TweenPosition.Begin(plateObject, 0.1f, initialPlatePosition);
    }

    /// <summary>
    /// Moves the parked plate from y 1500 back to its captured position, then shows the buttons
    /// half a second later.
    /// </summary>
    private IEnumerator StartPlateEaseInAnimation()
    {
        sfxAudioSource.PlayOneShot(hookInAudio);
        TweenPosition.Begin(loadedObjectPlateParent, 0.5f, initialLoadedObjectPlatePosition).method = UITweener.Method.BounceIn;
        yield return new WaitForSeconds(0.5f);
        OnOffButtons(true);
    }

    /// <summary>
    /// Sends the loaded plate back to the parked height of 1500.
    /// </summary>
    private IEnumerator StartPlateEaseOutAnimation()
    {
        sfxAudioSource.PlayOneShot(hookInAudio);
        TweenPosition.Begin(loadedObjectPlateParent, 0.5f, new Vector3(0, 1500, 0)).method = UITweener.Method.BounceOut;

        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Drops the plate to y -100, and the fall sound starts 0.1 seconds after the drop begins.
    /// </summary>
    private IEnumerator StartPlateFallDownAnimation()
    {
        TweenPosition.Begin(plateObject, 0.3f, new Vector3(0, -100, 0)).method = UITweener.Method.BounceIn;
        yield return new WaitForSeconds(0.1f);

        sfxAudioSource.PlayOneShot(plateFallDownAudio);
    }

    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Only logs; it changes no state.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }
    #endregion
}
