/*
 * Runs a fraction-equation round where a three-slot equation (left op middle = right) has one
 * empty slot and four option batteries offer candidate fractions for it. JSON is deserialized into
 * the nested response classes below. Normal mode indexes a flat question list; adaptive learning
 * mode picks from difficulty groups using the adaptive manager's level and index.
 * InitializeQuestion resets the scene, loads the current question (the five hard-coded ones during
 * TUTORIAL), fills the slots and options, then coroutines reveal the board and may start a
 * countdown. A submission, from SetAndCheckAnswer, the submit button or a timeout, is checked by
 * cross-multiplication, given feedback, recorded as a JsonAnswer, and followed by the next
 * question or the end of the game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Overrides the GameManager_ZapZapMath hooks (deserialize, start, initialize question, submit
/// answer). The fields set in SetUpQuestionDetail are read later by OnAnswerSubmitted and the
/// coroutines.
/// </summary>
public class P14_GameManager_142_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Question being played. GetCurrentQuestion replaces it in SetUpDummyQuestion and
    /// SetUpRealQuestion. SetUpQuestionDetail reads its fractions, StartQuestionInAnimation reads
    /// op, and the submit coroutine reads id.
    /// </summary>
    private ResponseQuestion_P142 currentQuestionClass = new ResponseQuestion_P142();
    /// <summary>
    /// Filled only by DeserializeObjectFromJson. GetQuestions and the non-tutorial branches of
    /// GetCurrentQuestion dereference it.
    /// </summary>
    private JsonResponse_P142 questionData;
    /// <summary>
    /// Built with five entries by GenerateDummyQuestions in OnStart. It is indexed by
    /// GetCurrentQuestionIndex during the tutorial, so that index must stay between 0 and 4.
    /// </summary>
    private List<ResponseQuestion_P142> dummyQuestionList;
    /// <summary>
    /// The five instances are created once with the component, and GenerateDummyQuestions
    /// overwrites their fields in place each time it runs.
    /// </summary>
    private ResponseQuestion_P142 dummyQuestion1 = new ResponseQuestion_P142();
    private ResponseQuestion_P142 dummyQuestion2 = new ResponseQuestion_P142();
    private ResponseQuestion_P142 dummyQuestion3 = new ResponseQuestion_P142();
    private ResponseQuestion_P142 dummyQuestion4 = new ResponseQuestion_P142();
    private ResponseQuestion_P142 dummyQuestion5 = new ResponseQuestion_P142();

    public bool isInteractiveTutorial = false;
    public bool isCorrect = false;
	public int currentQuestionId = 0;
    /// <summary>
    /// Set to 0 in OnStart and advanced once per answer handled by RunAnimationOfSubmittingAnswer.
    /// </summary>
    private int ownQuestionIndex = 0;
    public bool isTutorialAnswered;
    public int totalQuestionAvailabel = 0;
    public int userTotalCorrectCount = 0;
    public string userAnswerString;

    public bool isGaming = false;

    /// <summary>
    /// Correct fraction for the current question, parsed from its answer string by
    /// SetUpQuestionDetail. OnAnswerSubmitted compares the player's fraction with it.
    /// </summary>
    public int answerDenominator = 0;
    public int answerNumerator = 0;

    /// <summary>
    /// The player's fraction, written by SetAndCheckAnswer. A timeout writes 0/0, which the zero
    /// checks in OnAnswerSubmitted always reject.
    /// </summary>
    public int userDenomenator = 0;
    public int userNumerator = 0;

    /// <summary>
    /// isGotTimer is a per-scene switch. isCountingTimer gates the countdown in Update: it turns on
    /// at the end of the intro animation outside the tutorial and off on every submission.
    /// </summary>
    public bool isGotTimer = false;
    public bool isCountingTimer = false;
    /// <summary>
    /// timerPerQuestion is the full time in seconds. timerCountdown is reset to it before each
    /// question, and their ratio drives the fill sprite from 1 down to 0.
    /// </summary>
    public float timerPerQuestion;
    public float timerCountdown;

    public GameObject timerParent;
    public GameObject timerFillingSpriteObject;


    public GameObject leftBatteryObject;
    public GameObject rightBatteryObject;
    public GameObject middleBatteryObject;
    private P14_BatteryScript_142_AL leftBatteryScript;
    private P14_BatteryScript_142_AL rightBatteryScript;
    private P14_BatteryScript_142_AL middleBatteryScript;

    public GameObject option1BatteryObject;
    public GameObject option2BatteryObject;
    public GameObject option3BatteryObject;
    public GameObject option4BatteryObject;
    private P14_BatteryScript_142_AL option1BatteryScript;
    private P14_BatteryScript_142_AL option2BatteryScript;
    private P14_BatteryScript_142_AL option3BatteryScript;
    private P14_BatteryScript_142_AL option4BatteryScript;
    /// <summary>
    /// Three distractor fractions. Each denominator is drawn from 2 to 15, excluding the answer's
    /// denominator, and each numerator from 1 to denominator-1, so every distractor is a proper
    /// fraction.
    /// </summary>
    public int[] optionDenominatorArray = new int[3];
    public int[] optionNumeratorArray = new int[3];

    public GameObject addCarSpriteObject;
    public GameObject minusCarSpriteObject;
    public GameObject equalCarSpriteObject;
    /// <summary>
    /// Captured once in OnStart from the add car. Both the add and minus cars tween back to this
    /// point, so the minus car shares the add car's on-screen position.
    /// </summary>
    private Vector3 initialEquationCarPosition;
    private Vector3 initialEqualCarPosition;

    /// <summary>
    /// Only the point for the empty slot (multiplier 0) is enabled in SetUpQuestionDetail. The
    /// other two stay off.
    /// </summary>
    public GameObject leftBatteryColliderPoint;
    public GameObject rightBatteryColliderPoint;
    public GameObject middleBatteryColliderPoint;

    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;
    public UILabel answerLeftNumeratorLabelClass;
    public UILabel answerLeftDenomenatorLabelClass;
    public UILabel answerMiddleNumeratorLabelClass;
    public UILabel answerMiddleDenomenatorLabelClass;
    public UILabel answerRightNumeratorLabelClass;
    public UILabel answerRightDenomenatorLabelClass;
    public Sprite addSprite;
    public Sprite minusSprite;
    public UI2DSprite answerEquationSignSpriteClass;
    /// <summary>
    /// Battery shown in the correct-answer panel. It is set up with the answer fraction on every
    /// question so a wrong answer can reveal it.
    /// </summary>
    public P14_BatteryScript_142_AL answerOptionScript;

    [Header("Other objects")]
    public AudioClip engineUpAudio;
    public AudioClip engineDownAudio;
    public AudioSource timeTickAudioSource;
    public AudioSource sfxAudioSource;

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;

    public VoiceOverAssetBundleHandler numberVoiceOverHandler;

    public NumberStatementVoiceOver numberStatementVO;
    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    public GameObject blackCoverSpriteObject;
    public UIPanel wrongCoverPanel;

    #region json response class

	/// <summary>
	/// Root of the JSON payload. DeserializeObjectFromJson reads only its data member.
	/// </summary>
	public class JsonResponse_P142 : JsonResponse
	{
        // Constructor
		public JsonResponse_P142()
		{ }

        // Variables
        public ResponseData_P142 data {get;set;}
    }

    /// <summary>
    /// questions is the flat list used in normal mode. all_questions groups the questions by
    /// difficulty for adaptive learning mode.
    /// </summary>
    public class ResponseData_P142 : ResponseData
    {
        // Constructor
        public ResponseData_P142()
        { }

        // Variables
        public List<ResponseQuestion_P142> questions {get;set;}
        public List<ResponseQuestion_P142_Question> all_questions {get;set;}
        
    }

    /// <summary>
    /// difficulty is text. GetQuestions compares it as a string, and DeserializeObjectFromJson
    /// parses it as an int.
    /// </summary>
    public class ResponseQuestion_P142_Question
    {
        // Constructor
        public ResponseQuestion_P142_Question()
        { }

        public string difficulty {get;set;}
        public List<ResponseQuestion_P142> questions {get;set;}
    }

    /// <summary>
    /// Each number field holds a fraction as "n/d". A multiplier of "0" marks the empty slot, whose
    /// number may be an empty string. op is "+" or "-", and id and answer come from
    /// ResponseQuestion.
    /// </summary>
    public class ResponseQuestion_P142 : ResponseQuestion
    {
        // Constructor
        public ResponseQuestion_P142()
        { }

        // Variables
        public string op {get;set;}
        public string number1 {get;set;}
        public string number1_multiplier {get;set;}
        public string number2 {get;set;}
        public string number2_multiplier {get;set;}
        public string number3 {get;set;}
        public string number3_multiplier {get;set;}
        public string answer_option_1 {get;set;}
        public string answer_option_2 {get;set;}
        public string answer_option_3 {get;set;}
        public string answer_option_4 {get;set;}
    }
    #endregion


    /// <summary>
    /// In adaptive mode, the manager gets the data first when online, then a map from difficulty to
    /// question count. int.Parse throws on a non-numeric difficulty, and Dictionary.Add throws if
    /// two groups share one.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P142>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            Dictionary<int, int> totalQuestionsForDifficuties = new Dictionary<int, int>();
            for (int i=0; i<questionData.data.all_questions.Count; i++)
            {
                totalQuestionsForDifficuties.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficuties);
        }
    }

    /// <summary>
    /// Returns the first group whose difficulty string matches exactly, so "3" and "03" differ.
    /// Returns null when none matches, and GetCurrentQuestion indexes the result without a check.
    /// </summary>
    private List<ResponseQuestion_P142> GetQuestions(string difficulty)
    {
        for (int i=0; i<questionData.data.all_questions.Count; i++)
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
    /// The tutorial always uses the hard-coded list. Outside it, useDummyData selects that list
    /// too. Otherwise the game mode picks the source, and if neither mode matches, control reaches
    /// the final return and the hard-coded list is used.
    /// </summary>
    protected ResponseQuestion_P142 GetCurrentQuestion()
    {
        if(GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if(!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    // The manager's level becomes the group key, for example level 3 selects the
                    // group with difficulty "3". The manager's own index then picks the question
                    // inside that group.
                    int currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P142> questions = GetQuestions(currentDifficulty.ToString());
                    int currentIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                    return questions[currentIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }
        
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    // Use this for initialization
    protected override void OnStart()
    {
        // Startup order matters: voice-over and music first, then counters reset, component
        // lookups, then positions captured while the cars are still at their scene positions.
        numberStatementVO.Initialize();

        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isInteractiveTutorial = false;
        isCorrect = false;
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();
        isGaming = false;
        isCountingTimer = false;

        timeTickAudioSource.Stop();

        if(isGotTimer)
        {
            timerParent.SetActive(true);
        }
        else
        {
            timerParent.SetActive(false);
        }

        // Cached once here because OffAllButtons, SetUpQuestionDetail and SetUpOptionBatteries use
        // these scripts on every question.
        leftBatteryScript = leftBatteryObject.GetComponent<P14_BatteryScript_142_AL>();
        rightBatteryScript = rightBatteryObject.GetComponent<P14_BatteryScript_142_AL>();
        middleBatteryScript = middleBatteryObject.GetComponent<P14_BatteryScript_142_AL>();

        option1BatteryScript = option1BatteryObject.GetComponent<P14_BatteryScript_142_AL>();
        option2BatteryScript = option2BatteryObject.GetComponent<P14_BatteryScript_142_AL>();
        option3BatteryScript = option3BatteryObject.GetComponent<P14_BatteryScript_142_AL>();
        option4BatteryScript = option4BatteryObject.GetComponent<P14_BatteryScript_142_AL>();


        ResetAllBatteries();
        // Must run before any ResetObjectsBeforeQuestion call, which moves the cars to x = ±1000;
        // capturing later would store the off-screen positions.
        initialEqualCarPosition = equalCarSpriteObject.transform.localPosition;
        initialEquationCarPosition = addCarSpriteObject.transform.localPosition;
        ownQuestionIndex = 0;
        
        //Set black cover
		blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // The tutorial path of InitializeQuestion reads dummyQuestionList, so it has to be built
        // before any question is initialized.
        GenerateDummyQuestions();
        Debug.Log("on start() now");
    }

    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // The adaptive manager calls InitializeQuestion both for a new question and for a
            // replayed one. In that mode the submit coroutine does not advance to the next
            // question itself.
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

    #region Questions, Annimations
    /// <summary>
    /// For any status other than TUTORIAL or GAME_STARTED, the scene is only reset and the black
    /// cover stays up.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state"+GetCurrentGameStatus().ToString());

        ResetObjectsBeforeQuestion();
        if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            isInteractiveTutorial = true;
            isTutorialAnswered = false;
            SetUpDummyQuestion();

            StartCoroutine(RunAnimationOfInitializingTutorialQuestion());
        }
        else if(GetCurrentGameStatus() == GameStatus.GAME_STARTED)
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

    protected override void OnAnswerSubmitted()
    {
        // Stops the hint scaling and hand started at the end of
        // RunAnimationOfInitializingQuestion.
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(),false);
        isCorrect = false;

        // Clearing isCountingTimer here keeps Update from submitting again on later frames after a
        // timeout has reached zero.
        if(isGotTimer)
        {
            isCountingTimer = false;
            timeTickAudioSource.Stop();
        }
        
        // Disables the option colliders and the slot buttons so no second answer can arrive during
        // the feedback coroutine.
        OffAllButtons();
        userAnswerString = userNumerator+"/"+userDenomenator;
        // Both parts must be nonzero, and the fractions are compared by cross-multiplying, so
        // equivalent forms pass. For example, answer 2/6 and a chosen 1/3 give 1*6 == 2*3.
        if(userNumerator !=0 && userDenomenator !=0 && 
        (userNumerator*answerDenominator == answerNumerator*userDenomenator) && 
        (userDenomenator*answerDenominator == answerDenominator*userDenomenator))
        {
            isCorrect = true;
        }

        Debug.Log("check user answer: "+userAnswerString);

        // Only real play records the answer and moves on. The tutorial branch just waits briefly.
        if(GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            RunSubmittingAnswer();
        }
        else if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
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
    #endregion

    #region Dummy data

    /// <summary>
    /// Five fixed tutorial questions with difficulties 1 to 5. Each has one empty-string number
    /// with multiplier "0" as the slot to fill, and its answer is the missing fraction. For
    /// example, question 4 is 1/4 + ? = 7/12, and 7/12 - 3/12 = 4/12 = 1/3.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P142>();

        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.answer = "1/3";

        dummyQuestion1.op = "+";
        dummyQuestion1.number1 = string.Empty;
        dummyQuestion1.number1_multiplier = "0";
        dummyQuestion1.number2 = "1/4";
        dummyQuestion1.number2_multiplier = "3";
        dummyQuestion1.number3 = "7/12";
        dummyQuestion1.number3_multiplier = "1";

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.answer = "2/6";

        dummyQuestion2.op = "-";
        dummyQuestion2.number1 = "3/4";
        dummyQuestion2.number1_multiplier = "1";
        dummyQuestion2.number2 = string.Empty;
        dummyQuestion2.number2_multiplier = "0";
        dummyQuestion2.number3 = "5/12";
        dummyQuestion2.number3_multiplier = "1";

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.answer = "2/3";

        dummyQuestion3.op = "-";
        dummyQuestion3.number1 = string.Empty;
        dummyQuestion3.number1_multiplier = "0";
        dummyQuestion3.number2 = "3/9";
        dummyQuestion3.number2_multiplier = "1";
        dummyQuestion3.number3 = "1/3";
        dummyQuestion3.number3_multiplier = "1";

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.answer = "1/3";

        dummyQuestion4.op = "+";
        dummyQuestion4.number1 = "1/4";
        dummyQuestion4.number1_multiplier = "1";
        dummyQuestion4.number2 = string.Empty;
        dummyQuestion4.number2_multiplier = "0";
        dummyQuestion4.number3 = "7/12";
        dummyQuestion4.number3_multiplier = "1";

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.answer = "1/7";

        dummyQuestion5.op = "+";
        dummyQuestion5.number1 = string.Empty;
        dummyQuestion5.number1_multiplier = "0";
        dummyQuestion5.number2 = "4/6";
        dummyQuestion5.number2_multiplier = "1";
        dummyQuestion5.number3 = "17/21";
        dummyQuestion5.number3_multiplier = "1";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }
    #endregion

    /// <summary>
    /// Counts down per frame while a question is live. On reaching zero it submits 0/0, which is
    /// always judged wrong, and OnAnswerSubmitted then stops the count, so this fires once.
    /// </summary>
    private void Update()
    {
        if(isGotTimer && isCountingTimer)
        {
            timerCountdown -= Time.deltaTime;
            // The fill is the remaining fraction, for example 3 s left of 10 gives 0.3.
            timerFillingSpriteObject.GetComponent<UI2DSprite>().fillAmount = timerCountdown/timerPerQuestion;

            if(timerCountdown <= 0)
            {
                SetAndCheckAnswer(0,0);
            }
        }
    }

    /// <summary>
    /// Submits whatever userNumerator and userDenomenator currently hold, without setting them.
    /// </summary>
    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }

    /// <summary>
    /// Clears only the answer text. Batteries and the stored numerator and denominator are left as
    /// they are.
    /// </summary>
    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        ResetQuestion();
    }

    /// <summary>
    /// Stores the fraction and judges it at once. Update calls this with 0,0 on timeout.
    /// </summary>
    public void SetAndCheckAnswer(int in_numerator, int in_denomenator)
    {
        userNumerator = in_numerator;
        userDenomenator = in_denomenator;
        
        OnAnswerSubmitted();
    }

    #region Set-upQuestion
    /// <summary>
    /// useDummyData stays true after the tutorial until SetUpRealQuestion clears it.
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
    /// The answer is parsed first because SetUpOptionBatteries and the answer-panel battery need
    /// it. Each of the three slots is then either filled from its fraction or turned off, with its
    /// collider point enabled and "?" labels in the answer panel.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        Debug.Log("question equation: "+currentQuestionClass.op+", answer: "+currentQuestionClass.answer);
        int[] answerArray = new int[2];
        answerArray = ConvertDataToInt(currentQuestionClass.answer);
        answerNumerator = answerArray[0];
        answerDenominator = (answerArray[1]);
        SetUpOptionBatteries(answerDenominator);

        answerOptionScript.SetUpAnswerBattery(answerDenominator, answerNumerator, 1);
        leftBatteryColliderPoint.SetActive(false);
        middleBatteryColliderPoint.SetActive(false);
        rightBatteryColliderPoint.SetActive(false);

        leftBatteryObject.SetActive(true);
        rightBatteryObject.SetActive(true);
        middleBatteryObject.SetActive(true);

        // int.Parse throws if a multiplier is missing or not a whole number.
        int multi1 = int.Parse(currentQuestionClass.number1_multiplier);
        int multi2 = int.Parse(currentQuestionClass.number2_multiplier);
        int multi3 = int.Parse(currentQuestionClass.number3_multiplier);

        // A nonzero multiplier means the slot shows a given fraction. The else branch never parses
        // the number, which can be an empty string that ConvertDataToInt would reject.
        if(multi1 != 0)
        {
            Debug.Log("left battery: "+currentQuestionClass.number1);
            SetUpQuestionBattery(currentQuestionClass.number1, leftBatteryObject, multi1);
            leftBatteryColliderPoint.SetActive(false);

            int[] tempArray = new int[2];
            tempArray = ConvertDataToInt(currentQuestionClass.number1);
            answerLeftNumeratorLabelClass.text = tempArray[0].ToString();
            answerLeftDenomenatorLabelClass.text = tempArray[1].ToString();
        }
        else
        {
            leftBatteryScript.TurnOffBatteryForSlot();
            leftBatteryColliderPoint.SetActive(true);
            answerLeftNumeratorLabelClass.text = "?";
            answerLeftDenomenatorLabelClass.text = "?";
        }

        if(multi2 != 0)
        {
            Debug.Log("middle battery: "+currentQuestionClass.number2);
            SetUpQuestionBattery(currentQuestionClass.number2, middleBatteryObject, multi2);
            middleBatteryColliderPoint.SetActive(false);

            int[] tempArray = new int[2];
            tempArray = ConvertDataToInt(currentQuestionClass.number2);
            answerMiddleNumeratorLabelClass.text = tempArray[0].ToString();
            answerMiddleDenomenatorLabelClass.text = tempArray[1].ToString();
        }
        else
        {
            middleBatteryScript.TurnOffBatteryForSlot();
            middleBatteryColliderPoint.SetActive(true);
            answerMiddleNumeratorLabelClass.text = "?";
            answerMiddleDenomenatorLabelClass.text = "?";
        }

        if(multi3 != 0)
        {
            Debug.Log("right battery: "+currentQuestionClass.number3);
            SetUpQuestionBattery(currentQuestionClass.number3, rightBatteryObject, multi3);
            rightBatteryColliderPoint.SetActive(false);

            int[] tempArray = new int[2];
            tempArray = ConvertDataToInt(currentQuestionClass.number3);
            answerRightNumeratorLabelClass.text = tempArray[0].ToString();
            answerRightDenomenatorLabelClass.text = tempArray[1].ToString();
        }
        else
        {
            rightBatteryScript.TurnOffBatteryForSlot();
            rightBatteryColliderPoint.SetActive(true);
            answerRightNumeratorLabelClass.text = "?";
            answerRightDenomenatorLabelClass.text = "?";
        }
        Debug.Log("question miao 3");
    }

    /// <summary>
    /// Places the correct fraction at a random one of the four options and fills the other three
    /// with distractors. Unity's integer Random.Range excludes its upper bound, so Range(1,5) gives
    /// 1 to 4 and the default case is not reached.
    /// </summary>
    private void SetUpOptionBatteries(int in_answerDenominator)
    {
        Debug.Log("Randomize options answer: "+answerNumerator+"/"+answerDenominator);
        int ranAnswerOrderInt = UnityEngine.Random.Range(1,5);

        int tempArrayCounter = 0;
        // Draws that equal the answer's denominator are discarded and redrawn. Distractors may
        // repeat one another.
        do
        {
            int ranDenom = UnityEngine.Random.Range(2,16);

            if(ranDenom != in_answerDenominator)
            {
                optionDenominatorArray[tempArrayCounter] = ranDenom;
                tempArrayCounter = tempArrayCounter + 1;
            }
        }while(tempArrayCounter < 3);

        // Range(1, d) gives 1 to d-1. For example, d = 4 yields a numerator of 1, 2 or 3.
        optionNumeratorArray[0] = UnityEngine.Random.Range(1, optionDenominatorArray[0]);
        optionNumeratorArray[1] = UnityEngine.Random.Range(1, optionDenominatorArray[1]);
        optionNumeratorArray[2] = UnityEngine.Random.Range(1, optionDenominatorArray[2]);

        switch(ranAnswerOrderInt)
        {
            case 1:
                option1BatteryScript.SetUpBattery (true, answerDenominator, answerNumerator, 1);
                option2BatteryScript.SetUpBattery (true, optionDenominatorArray[0], optionNumeratorArray[0], 1);
                option3BatteryScript.SetUpBattery (true, optionDenominatorArray[1], optionNumeratorArray[1], 1);
                option4BatteryScript.SetUpBattery (true, optionDenominatorArray[2], optionNumeratorArray[2], 1);
                break;
            case 2:
                option1BatteryScript.SetUpBattery (true, optionDenominatorArray[0], optionNumeratorArray[0], 1);
                option2BatteryScript.SetUpBattery (true, answerDenominator, answerNumerator, 1);
                option3BatteryScript.SetUpBattery (true, optionDenominatorArray[1], optionNumeratorArray[1], 1);
                option4BatteryScript.SetUpBattery (true, optionDenominatorArray[2], optionNumeratorArray[2], 1);
                break;
            case 3:
                option1BatteryScript.SetUpBattery (true, optionDenominatorArray[0], optionNumeratorArray[0], 1);
                option2BatteryScript.SetUpBattery (true, optionDenominatorArray[1], optionNumeratorArray[1], 1);
                option3BatteryScript.SetUpBattery (true, answerDenominator, answerNumerator, 1);
                option4BatteryScript.SetUpBattery (true, optionDenominatorArray[2], optionNumeratorArray[2], 1);
                break;
            case 4:
                option1BatteryScript.SetUpBattery (true, optionDenominatorArray[0], optionNumeratorArray[0], 1);
                option2BatteryScript.SetUpBattery (true, optionDenominatorArray[1], optionNumeratorArray[1], 1);
                option3BatteryScript.SetUpBattery (true, optionDenominatorArray[2], optionNumeratorArray[2],1);
                option4BatteryScript.SetUpBattery (true, answerDenominator, answerNumerator,1);
                break;
            default:
                UnityEngine.Debug.Log("error in set up option battery");
                break;
        }

        // Positions are reset and the objects shown only after every option's value has been set.
        option1BatteryScript.ResetBatteryPosition();
        option2BatteryScript.ResetBatteryPosition();
        option3BatteryScript.ResetBatteryPosition();
        option4BatteryScript.ResetBatteryPosition();

        option1BatteryScript.OnOffBatteryObject(true);
        option2BatteryScript.OnOffBatteryObject(true);
        option3BatteryScript.OnOffBatteryObject(true);
        option4BatteryScript.OnOffBatteryObject(true);

    }

    /// <summary>
    /// Parses one "n/d" fraction and hands it to the slot battery. SetUpChargerBattery takes the
    /// denominator before the numerator, followed by the multiplier.
    /// </summary>
    private void SetUpQuestionBattery(string in_data, GameObject in_battery, int in_multiplier)
    {
        int[] tempArray = new int[2];
        tempArray = ConvertDataToInt(in_data);

        int tempNumerator = tempArray[0];
        int tempDenominator = tempArray[1];

        UnityEngine.Debug.Log("tempNumerator: "+tempNumerator+", tempDenominator: "+tempDenominator);

        in_battery.GetComponent<P14_BatteryScript_142_AL>().SetUpChargerBattery (tempDenominator, tempNumerator, in_multiplier);
    }

    #endregion

    #region Button and Battery functions
    /// <summary>
    /// Parses "n/d" by string length: length 3 is one digit over one digit ("1/4"), 4 is split at
    /// the slash, so it covers one digit over two ("7/12") and two digits over one ("12/5"), and 5
    /// is two over two ("17/21"). Any other length is parsed as a whole number and used as both
    /// numerator and denominator, so "2" becomes 2/2.
    /// </summary>
    private int[] ConvertDataToInt(string in_data)
    {
        int[] convertedArray = new int[2];
        if(in_data.Length == 3)
        {
            convertedArray[0] = int.Parse(in_data.Substring(0,1));
            convertedArray[1] = int.Parse(in_data.Substring(2,1));
        }
        else if(in_data.Length == 4)
        {
            convertedArray[0] = int.Parse(in_data.Substring(0,in_data.IndexOf('/')));
            convertedArray[1] = int.Parse(in_data.Substring(in_data.IndexOf('/')+1));
        }
        else if(in_data.Length == 5)
        {
            convertedArray[0] = int.Parse(in_data.Substring(0,2));
            convertedArray[1] = int.Parse(in_data.Substring(3,2));
        }
        else
        {
            convertedArray[0] = int.Parse(in_data);
            convertedArray[1] = int.Parse(in_data);
        }

        UnityEngine.Debug.Log("convert data to int: "+in_data+" to numerator: "+convertedArray[0]+", denominator: "+convertedArray[1]);

        return convertedArray;
    }

    /// <summary>
    /// Hides the three slots and four options. SetUpQuestionDetail reactivates the slots, and
    /// SetUpOptionBatteries turns the options back on.
    /// </summary>
    private void ResetAllBatteries()
    {
        leftBatteryObject.SetActive(false);
        middleBatteryObject.SetActive(false);
        rightBatteryObject.SetActive(false);

        option1BatteryObject.SetActive(false);
        option2BatteryObject.SetActive(false);
        option3BatteryObject.SetActive(false);
        option4BatteryObject.SetActive(false);
    }

    /// <summary>
    /// Called on submission so options can no longer be dragged and the slot buttons no longer
    /// respond until the next setup.
    /// </summary>
    private void OffAllButtons()
    {
        option1BatteryScript.OnOffBatteryCollider (false);
        option2BatteryScript.OnOffBatteryCollider (false);
        option3BatteryScript.OnOffBatteryCollider (false);
        option4BatteryScript.OnOffBatteryCollider (false);

        leftBatteryObject.GetComponent<P14_BatteryScript_142_AL>().OnOffBatteryButtons(false);
        middleBatteryObject.GetComponent<P14_BatteryScript_142_AL>().OnOffBatteryButtons(false);
        rightBatteryObject.GetComponent<P14_BatteryScript_142_AL>().OnOffBatteryButtons(false);
    }

    /// <summary>
    /// Runs at the start of every InitializeQuestion. It refills the timer, hides all batteries,
    /// parks the cars off-screen and raises the cover, so the next question is built out of view.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        if(isGotTimer)
        {
            timerCountdown = timerPerQuestion;
        
            timerFillingSpriteObject.GetComponent<UI2DSprite>().fillAmount = 1;
        }
        
        ResetAllBatteries();

        // Both operator cars wait at x = -1000 and the equal car at x = +1000, all at the equal
        // car's original height. StartQuestionInAnimation slides back only the car matching op.
        minusCarSpriteObject.transform.localPosition = new Vector3(-1000, initialEqualCarPosition.y, 0);
        addCarSpriteObject.transform.localPosition = new Vector3(-1000, initialEqualCarPosition.y, 0);

        equalCarSpriteObject.transform.localPosition = new Vector3(1000, initialEqualCarPosition.y, 0);

        // Undoes the fade applied by the wrong-answer feedback.
        wrongCoverPanel.alpha = 0;
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }
    #endregion

    #region Functions of animatings
    void ResetQuestion()
    {
        userAnswerString = string.Empty;
    }

    void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
    }

    /// <summary>
    /// Normal mode parses the player's difficulty string, adaptive mode asks the manager for its
    /// level, and any other mode uses 1.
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
    /// Cars tween in over 0.5 s, then after 0.7 s the options scale in, and after another 0.7 s the
    /// timer starts. The countdown therefore begins about 1.4 s after the call, and never during
    /// the tutorial.
    /// </summary>
    IEnumerator StartQuestionInAnimation()
    {
        if(currentQuestionClass.op == "+")
        {
            TweenPosition.Begin(addCarSpriteObject, 0.5f, initialEquationCarPosition).method = UITweener.Method.EaseIn;
            answerEquationSignSpriteClass.sprite2D = addSprite;
        }
        else if(currentQuestionClass.op == "-")
        {
            TweenPosition.Begin(minusCarSpriteObject, 0.5f, initialEquationCarPosition).method = UITweener.Method.EaseIn;
            answerEquationSignSpriteClass.sprite2D = minusSprite;
        }
        else
        {
            UnityEngine.Debug.Log("error in equation car");
        }
        TweenPosition.Begin(equalCarSpriteObject, 0.5f, initialEqualCarPosition).method = UITweener.Method.EaseIn;

        yield return new WaitForSeconds(0.7f);

        option1BatteryScript.PlayFillTScale();
        option2BatteryScript.PlayFillTScale();
        option3BatteryScript.PlayFillTScale();
        option4BatteryScript.PlayFillTScale();

        yield return new WaitForSeconds(0.7f);
        
        if(GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if(isGotTimer)
            {
                isCountingTimer = true;
                timeTickAudioSource.Play();
            }
            
        }
    }
    #endregion


    #region Functions of handle routines
    /// <summary>
    /// Only reveals the board. The tutorial never starts the countdown, because
    /// StartQuestionInAnimation is not run here.
    /// </summary>
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");

        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
    }

    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");
        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// The cover shrinks after 0.1 s, and the intro starts 0.5 s later. That intro is started
    /// rather than awaited, so the adaptive ready call and the hint scaling run in the same frame
    /// the intro begins.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        yield return new WaitForSeconds(0.1f);

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(StartQuestionInAnimation());

        if(GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(),true);
    }

    /// <summary>
    /// Correct answers take 0.3 + 0.5 + 1.5 s of feedback; wrong ones take 0.3 + 1 + 1.5 + 3 s,
    /// including the correct-answer panel. The answer is then recorded, the cover closes and the
    /// progress bar updates. In normal mode the score updates and the game continues or ends; in
    /// adaptive mode the manager's callbacks start the next question.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: "+userAnswerString);

        JsonAnswer userAnswer = new JsonAnswer();

        yield return new WaitForSeconds(0.3f);

        if(isCorrect)
        {
            Debug.Log("show correct feedback");
            sfxAudioSource.PlayOneShot(engineUpAudio);
            yield return new WaitForSeconds(0.5f);
            
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            Debug.Log("show wrong feedback");
            sfxAudioSource.PlayOneShot(engineDownAudio);
            // Fades the wrong-answer panel from its current alpha to 0.7 over one second.
            // ResetObjectsBeforeQuestion sets it back to 0.
            TweenAlpha.Begin(wrongCoverPanel.gameObject, 1f,0.7f).method = UITweener.Method.BounceIn;
            yield return new WaitForSeconds(1f);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            userAnswer.correct = "0";
            ShowWrong();
            yield return new WaitForSeconds(1.5f);

            answerDisplayScript.PlayCorrectPanelIn();
            yield return new WaitForSeconds(3f);
            answerDisplayScript.PlayCorrectPanelOut();
        }

        yield return new WaitForSeconds(0.1f);

        if(GameSetting.IsNormalGameMode())
        {
        	yield return new WaitForSeconds(1.5f);
        }
		else if(GameSetting.IsAdaptiveLearningMode())
		{
			// The do-while yields at least one frame before checking whether the feedback
			// controller is still animating.
			do
        		yield return null;
			while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
		}

        // The id and answer text are recorded after the feedback. The text is "n/d" as built in
        // OnAnswerSubmitted, for example "0/0" after a timeout.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;

        AddUserAnswerIntoList(userAnswer);
        
        yield return new WaitForSeconds(1f);

        // Reactivates the cover and grows it over 0.1 s to hide the board before the next setup.
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);

        yield return new WaitForSeconds(0.3f);

        ownQuestionIndex ++;
		
        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id,userAnswer.answer);

        if(GameSetting.IsNormalGameMode())
        {
        	yield return new WaitForSeconds(0.5f);

        	// yield return on StartCoroutine waits for the score update to finish before deciding
        	// what comes next.
        	yield return StartCoroutine(UpdateUserScore());

        	yield return new WaitForSeconds(0.2f);

            // In accuracy mode a wrong answer ends the session and clears the correct count. Other
            // game types continue after a wrong answer.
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
    #endregion

    #region for interactive tutorial

    /// <summary>
    /// Only logs.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }
    #endregion
}
