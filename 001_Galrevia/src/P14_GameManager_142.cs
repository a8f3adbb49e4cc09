/*
 * Runs a fraction puzzle in which the player completes an equation by placing one of four option
 * batteries into the single blank slot among three question batteries. The tutorial draws its
 * questions from five built-in samples, and real play draws them from JSON read by the base class.
 * Each question starts in InitializeQuestion, which resets the scene, loads the question, lays out
 * the operator, the question slots and the shuffled options, and then runs coroutines that animate
 * the pieces in and may start a countdown. An answer arrives through SetAndCheckAnswer or through
 * the timer running out, and OnAnswerSubmitted checks it by cross-multiplication. A feedback
 * coroutine then records the answer and the score and either moves on or ends the game. The
 * methods share the current question, the answer and user fractions, isCorrect and the timer
 * flags, so they depend on running in this order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class P14_GameManager_142 : GameManager_ZapZapMath
{
    //array
    private string storyTextArray142 = "Hurry and help us quickly charge or discharge the batteries!";
    private string storyTextArray171 = "These batteries need to either be charged or discharged, please help us!";
    private string tutorialText1 = "Solve the fractions and drag the correct answer to the empty slot.";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

    //parenting class
    [Header("Parenting class")]
    [HideInInspector] P14_GameManager_142.JsonResponse_P142 questionData;
    [HideInInspector] List<P14_GameManager_142.ResponseQuestion_P142> dummyQuestionList;
    [HideInInspector] int tutorialIndex;
    [HideInInspector] public bool isInteractiveTutorial;
    [HideInInspector] public bool isCorrect;
    [HideInInspector] public int currentQuestionId;
    [HideInInspector] public bool isTutorialAnswered;
    [HideInInspector] public int totalQuestionAvailabel;
    [HideInInspector] public int userTotalCorrectCount;

    //UILabel parent class
    [Header("UILabel parent class")]
    public UILabel storyLabelClass;
    public UILabel continueGameLabelClass;

    //gameobject parent class
    [Header("Gameobject parent class")]
    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;

    //tutorial
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    
    //UILabel
    public UILabel tutorial1Label, tutorial2Label;

    //game object variables
    public List<GameObject> tutorialHighlightList = new List<GameObject>();
    /// <summary>
    /// The submitted fraction as text, such as "2/6", exactly as entered and not reduced; the game
    /// answer record stores it.
    /// </summary>
    public string userAnswerString;
    public bool isGaming;
    /// <summary>
    /// Parsed from the question's answer string in SetUpQuestionDetail and compared against
    /// userNumerator/userDenomenator on submit.
    /// </summary>
    public int answerDenominator;
    public int answerNumerator;
    public int userDenomenator;
    public int userNumerator;
    public Sprite addOperatorSprite;
    public Sprite minusOperatorSprite;
    public GameObject operatorSpriteObject;
    public GameObject rotatingObject;

    //general game property
    public bool isGotTimer;
    public bool isCountingTimer;
    /// <summary>
    /// timerPerQuestion is the full duration and timerCountdown the time left; each question resets
    /// the countdown to the full value.
    /// </summary>
    public float timerPerQuestion;
    public float timerCountdown;
    public GameObject timerParent;
    public GameObject timerFillingSpriteObject;
    
    //battery object variables
    public GameObject leftBatteryObject;
    public GameObject rightBatteryObject;
    public GameObject middleBatteryObject;
    public GameObject option1BatteryObject;
    public GameObject option2BatteryObject;
    public GameObject option3BatteryObject;
    public GameObject option4BatteryObject;
    public GameObject operatorSticksParent;
    public GameObject greenHookParent;
    public GameObject greenHookQuestionPoint;
    public GameObject leftBatteryColliderPoint;
    public GameObject rightBatteryColliderPoint;
    public GameObject middleBatteryColliderPoint;

    //sfx
    public AudioClip engineUpAudio;
    public AudioClip engineDownAudio;
    public AudioSource timeTickAudioSource;
    public AudioSource sfxAudioSource;

    //dummy data list
    private ResponseQuestion_P142 dummyQuestion1 = new ResponseQuestion_P142();
    private ResponseQuestion_P142 dummyQuestion2 = new ResponseQuestion_P142();
    private ResponseQuestion_P142 dummyQuestion3 = new ResponseQuestion_P142();
    private ResponseQuestion_P142 dummyQuestion4 = new ResponseQuestion_P142();
    private ResponseQuestion_P142 dummyQuestion5 = new ResponseQuestion_P142();

    //outside object
    public GameObject blackCoverSpriteObject;

    //question class
    private ResponseQuestion_P142 currentQuestionClass = new ResponseQuestion_P142();

    private P14_BatteryScript option1BatteryScript;
    private P14_BatteryScript option2BatteryScript;
    private P14_BatteryScript option3BatteryScript;
    private P14_BatteryScript option4BatteryScript;
    /// <summary>
    /// Points at whichever option battery was given the correct fraction, so wrong-answer feedback
    /// can reveal it.
    /// </summary>
    private P14_BatteryScript answerBatteryScript;
    
    /// <summary>
    /// The three distractor fractions, where index i of the denominator array pairs with index i of
    /// the numerator array.
    /// </summary>
    public int[] optionDenominatorArray = new int[3];
    public int[] optionNumeratorArray = new int[3];

    public GameObject[] topLightObjectArray = new GameObject[3];

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Newtonsoft fills the nested P142 classes, so property names such as number1_multiplier
        // must match the JSON keys.
        questionData = JsonConvert.DeserializeObject<P14_GameManager_142.JsonResponse_P142>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// The same base index picks from either source, so during the tutorial it must stay below the
    /// five entries of the sample list.
    /// </summary>
    protected ResponseQuestion_P142 GetCurrentQuestion()
    {
        if (!useDummyData)
        {
            return questionData.data.questions[GetCurrentQuestionIndex()];
        }
        else
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
    }

    /// <summary>
    /// Puts the scene into its covered, idle state before any question exists: no timer counting,
    /// cover at full scale and tutorial panels hidden.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        isInteractiveTutorial = false;
        isCorrect = false;
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();
        isGaming = false;
        isCountingTimer = false;
        timeTickAudioSource.Stop();

        // The timer choice also picks which story text is shown, so the two stay in step.
        if (isGotTimer)
        {
            storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray142);
            timerParent.SetActive(true);
        }
        else
        {
            storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray171);
            timerParent.SetActive(false);
        }

        // The option scripts have to be cached here before ResetAllBatteries, which calls
        // SwitchingParent on them.
        option1BatteryScript = option1BatteryObject.GetComponent<P14_BatteryScript>();
        option2BatteryScript = option2BatteryObject.GetComponent<P14_BatteryScript>();
        option3BatteryScript = option3BatteryObject.GetComponent<P14_BatteryScript>();
        option4BatteryScript = option4BatteryObject.GetComponent<P14_BatteryScript>();
        
        ResetOperatorStickPosition();
        ResetGreenHookPosition();
        ResetAllBatteries();

        continueGameLabelClass.text = GameSetting.GetLocalizedString(tutorialCorrectFeedbackString);

        // Full scale hides the board; the initializing coroutines later shrink the cover to zero
        // to reveal it.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // Fills the sample list that the tutorial's SetUpDummyQuestion reads by index.
        GenerateDummyQuestions();

        OffAllInteractiveTutorialObjects();

        Debug.Log("on start() now");
    }

    protected override void SetUpGame()
    {
      
    }

    protected override void OnJsonDataDeserialized()
    {
       
    }

    /// <summary>
    /// Builds the first question as soon as the base reports that the game has started.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
       
    }

    /// <summary>
    /// Clears and re-covers the scene first, then picks the question source from the game status. A
    /// status other than TUTORIAL or GAME_STARTED only does the reset and leaves the board covered.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus());

        ResetObjectsBeforeQuestion();

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            // Marks the tutorial as in progress, and the question comes from the sample list.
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
    /// Hands control to the base StartGame; this runs from the tutorial's continue button.
    /// </summary>
    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        StartGame();
    }

    /// <summary>
    /// Shared path for button submits, slot submits and timeouts. It fixes isCorrect, then branches
    /// on the status to the matching feedback coroutine.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        isCorrect = false;
        // Stopping the count first keeps Update from submitting again while the feedback coroutine
        // runs.
        if (isGotTimer)
        {
            isCountingTimer = false;
            timeTickAudioSource.Stop();
        }
        // Disables every option collider and question battery button so no second answer can be
        // entered during feedback.
        OffAllButtons();

        userAnswerString = userNumerator + "/" + userDenomenator;

        // A timeout submits 0/0, which fails this guard, so running out of time always leaves
        // isCorrect false.
        if (userNumerator != 0 && userDenomenator != 0)
        {
            // Compares the fractions by cross-multiplying, so equivalent forms count as correct:
            // user 2/6 against answer 1/3 gives 2*3 = 6 and 1*6 = 6, so the answer is accepted.
            if (userNumerator * answerDenominator == answerNumerator * userDenomenator && userDenomenator * answerDenominator == answerDenominator * userDenomenator)
            {
                isCorrect = true;
            }
        }

        Debug.Log("check user answer: " + userAnswerString);

        // The tutorial branch never records answers or score; only the game branch does.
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
    /// Rebuilds the board for whatever question index the base reports at this point.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    protected override void GenerateDummyQuestions()
    {
        // Recreated on each call, so repeated calls never pile up duplicates.
        dummyQuestionList = new List<ResponseQuestion_P142>();

        // Each sample leaves exactly one slot blank, marked by an empty number and a multiplier of
        // "0", which SetUpQuestionDetail turns into the drop target.
        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.answer = "1/3";
        dummyQuestion1.op  = "+";
        dummyQuestion1.number1 = string.Empty;
        dummyQuestion1.number1_multiplier = "0";
        dummyQuestion1.number2 = "1/4";
        dummyQuestion1.number2_multiplier = "3";
        dummyQuestion1.number3 = "7/12";
        dummyQuestion1.number3_multiplier = "1";

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.answer = "2/6";
        dummyQuestion2.op  = "-";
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

    public class JsonResponse_P142 : JsonResponse
    {
        public ResponseData_P142 data { get; set; }
    }

    public class ResponseData_P142 : ResponseData
    {
        public List<ResponseQuestion_P142> questions { get; set; }
    }

    /// <summary>
    /// Fractions are "n/d" strings read by ConvertDataToInt, and multipliers are integer strings
    /// given to int.Parse, so a non-numeric multiplier throws during setup.
    /// </summary>
    public class ResponseQuestion_P142 : ResponseQuestion
    {
        public string op { get; set; }
        public string number1 { get; set; }
        public string number1_multiplier { get; set; }
        public string number2 { get; set; }
        public string number2_multiplier { get; set; }
        public string number3 { get; set; }
        public string number3_multiplier { get; set; }
        public string answer_option_1 { get; set; }
        public string answer_option_2 { get; set; }
        public string answer_option_3 { get; set; }
        public string answer_option_4 { get; set; }
    }

    /// <summary>
    /// Runs every frame but does nothing unless the timer is enabled and counting.
    /// </summary>
    private void Update()
    {
        if (isGotTimer)
        {
            if (isCountingTimer)
            {
                timerCountdown -= Time.deltaTime;
                // The fill shows the share of time left: 2.5 s left of 10 s gives 0.25.
                timerFillingSpriteObject.GetComponent<UI2DSprite>().fillAmount = timerCountdown / timerPerQuestion;

                if (timerCountdown <= 0)
                {
                    // This fires only once, because OnAnswerSubmitted clears isCountingTimer.
                    SetAndCheckAnswer(0, 0);
                }
            }
        }
    }

    /// <summary>
    /// Acts only while tutorial step 0 is showing: it swaps to step 1 and hides the tap catcher, so
    /// later taps do nothing.
    /// </summary>
    public void OnClickTapAnywhereContainer()
    {
        GameObject TempTutorial = tutorialStepObjectList[0];

        if (TempTutorial.activeSelf)
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText1);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            tapAnywhereContainer.SetActive(false);
        }
    }

    /// <summary>
    /// Hides every tutorial panel before play starts so none of them covers the first real
    /// question.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        OffAllInteractiveTutorialObjects();
        ProceedToPlayingGame();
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
    /// Stores the fraction and submits it at once; the timeout calls it with 0 and 0.
    /// </summary>
    public void SetAndCheckAnswer(int in_numerator, int in_denomenator)
    {
        userNumerator = in_numerator;
        userDenomenator = in_denomenator;
        OnAnswerSubmitted();
    }

    /// <summary>
    /// The flag is set before GetCurrentQuestion because that method branches on it.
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
    /// Needs currentQuestionClass to be set already, and it writes the answer fraction that the
    /// submit check reads later.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        Debug.Log("question equation: " + currentQuestionClass.op);
        // Only the exact string "+" gives the add sprite; "-" or any other value shows the minus
        // sprite.
        if (currentQuestionClass.op == "+")
        {
            operatorSpriteObject.GetComponent<UI2DSprite>().sprite2D = addOperatorSprite;
        }
        else
        {
            operatorSpriteObject.GetComponent<UI2DSprite>().sprite2D = minusOperatorSprite;
        }

        operatorSpriteObject.GetComponent<UI2DSprite>().MakePixelPerfect();

        // An answer of "2/6" gives numerator 2 and denominator 6, and denominator 6 is then kept
        // out of the distractor denominators.
        int[] answerArray = new int[2];
        answerArray = ConvertDataToInt(currentQuestionClass.answer);
        answerNumerator = answerArray[0];
        answerDenominator = answerArray[1];
        SetUpOptionBatteries(answerDenominator);

        // All three drop points are turned off first so that only the blank slot's point ends up
        // active.
        leftBatteryColliderPoint.SetActive(false);
        middleBatteryColliderPoint.SetActive(false);
        rightBatteryColliderPoint.SetActive(false);

        // These were hidden by ResetAllBatteries at the start of the question and must be shown
        // again before each slot is decided.
        leftBatteryObject.SetActive(true);
        rightBatteryObject.SetActive(true);
        middleBatteryObject.SetActive(true);
        int tempMultiplier1 = int.Parse(currentQuestionClass.number1_multiplier);
        int tempMultiplier2 = int.Parse(currentQuestionClass.number2_multiplier);
        int tempMultiplier3 = int.Parse(currentQuestionClass.number3_multiplier);

        // A multiplier of 0 marks the blank slot: the battery is hidden and its collider point
        // becomes the drop target. Such a slot's number string is never parsed.
        if (tempMultiplier1 != 0)
        {
            SetUpQuestionBattery(currentQuestionClass.number1, leftBatteryObject, tempMultiplier1);
            leftBatteryColliderPoint.SetActive(false);
        }
        else
        {
            leftBatteryObject.GetComponent<P14_BatteryScript>().OnOffFractionLabel(false);
            leftBatteryObject.SetActive(false);
            leftBatteryColliderPoint.SetActive(true);
        }

        if (tempMultiplier2 != 0)
        {
            SetUpQuestionBattery(currentQuestionClass.number2, middleBatteryObject, tempMultiplier2);
            middleBatteryColliderPoint.SetActive(false);
        }
        else
        {
            middleBatteryObject.GetComponent<P14_BatteryScript>().OnOffFractionLabel(false);
            middleBatteryObject.SetActive(false);
            middleBatteryColliderPoint.SetActive(true);
        }

        if (tempMultiplier3 != 0)
        {
            SetUpQuestionBattery(currentQuestionClass.number3, rightBatteryObject, tempMultiplier3);
            rightBatteryColliderPoint.SetActive(false);
        }
        else
        {
            rightBatteryObject.GetComponent<P14_BatteryScript>().OnOffFractionLabel(false);
            rightBatteryObject.SetActive(false);
            rightBatteryColliderPoint.SetActive(true);
        }
    }

    /// <summary>
    /// Puts the correct fraction on one of four option batteries at random and fills the other
    /// three with random proper fractions.
    /// </summary>
    private void SetUpOptionBatteries(int in_answerDenominator)
    {
        Debug.Log("Randomize options answer: " + answerNumerator + "/" + answerDenominator);
        // Unity's integer Range excludes the maximum, so the position is 1 to 4 and all four cases
        // below can occur.
        int tempRandomPosition = UnityEngine.Random.Range(1, 5);

        int tempRunning = 0;

        // Draws denominators from 2 to 15 and skips any equal to the answer's. With 14 candidates
        // and at most one skipped, the loop ends, and the distractors may repeat each other.
        do
        {
            int tempRandom = UnityEngine.Random.Range(2, 16);
            if (tempRandom != in_answerDenominator)
            {
                optionDenominatorArray[tempRunning] = tempRandom;
                tempRunning++;
            }
        }
        while (tempRunning < 3);

        // The numerator runs from 1 to one less than its denominator, so a drawn denominator of 5
        // gives a numerator of 1 to 4.
        optionNumeratorArray[0] = UnityEngine.Random.Range(1, optionDenominatorArray[0]);
        optionNumeratorArray[1] = UnityEngine.Random.Range(1, optionDenominatorArray[1]);
        optionNumeratorArray[2] = UnityEngine.Random.Range(1, optionDenominatorArray[2]);

        // For example, position 3 gives options 1, 2 and 4 the distractors 0, 1 and 2 in order,
        // puts the answer on option 3 and remembers option 3 as the answer battery.
        switch (tempRandomPosition)
        {
            case 1:
                option1BatteryScript.SetUpBattery(true, answerDenominator, answerNumerator, 1);
                option2BatteryScript.SetUpBattery(true, optionDenominatorArray[0], optionNumeratorArray[0], 1);
                option3BatteryScript.SetUpBattery(true, optionDenominatorArray[1], optionNumeratorArray[1], 1);
                option4BatteryScript.SetUpBattery(true, optionDenominatorArray[2], optionNumeratorArray[2], 1);
                answerBatteryScript = option1BatteryScript;
                break;
            case 2:
                option1BatteryScript.SetUpBattery(true, optionDenominatorArray[0], optionNumeratorArray[0], 1);
                option2BatteryScript.SetUpBattery(true, answerDenominator, answerNumerator, 1);
                option3BatteryScript.SetUpBattery(true, optionDenominatorArray[1], optionNumeratorArray[1], 1);
                option4BatteryScript.SetUpBattery(true, optionDenominatorArray[2], optionNumeratorArray[2], 1);
                answerBatteryScript = option2BatteryScript;
                break;
            case 3:
                option1BatteryScript.SetUpBattery(true, optionDenominatorArray[0], optionNumeratorArray[0], 1);
                option2BatteryScript.SetUpBattery(true, optionDenominatorArray[1], optionNumeratorArray[1], 1);
                option3BatteryScript.SetUpBattery(true, answerDenominator, answerNumerator, 1);
                option4BatteryScript.SetUpBattery(true, optionDenominatorArray[2], optionNumeratorArray[2], 1);
                answerBatteryScript = option3BatteryScript;
                break;
            case 4:
                option1BatteryScript.SetUpBattery(true, optionDenominatorArray[0], optionNumeratorArray[0], 1);
                option2BatteryScript.SetUpBattery(true, optionDenominatorArray[1], optionNumeratorArray[1], 1);
                option3BatteryScript.SetUpBattery(true, optionDenominatorArray[2], optionNumeratorArray[2], 1);
                option4BatteryScript.SetUpBattery(true, answerDenominator, answerNumerator, 1);
                answerBatteryScript = option4BatteryScript;
                break;
            default:
                Debug.Log("error in set up option battery");
                break;
        }
        // Brings each option back to its start position after the last round, then shows it.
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
    /// Sets up a fixed question battery. Option batteries pass true with multiplier 1, while these
    /// pass false with the question's own multiplier, and the denominator comes before the
    /// numerator.
    /// </summary>
    private void SetUpQuestionBattery(string in_data, GameObject in_battery, int in_multiplier)
    {
        int[] tempArray = new int[2];
        tempArray = ConvertDataToInt(in_data);

        int tempNumerator = tempArray[0];
        int tempDenominator = tempArray[1];

        Debug.Log("tempNumerator: " + tempNumerator + ", tempDenominator: " + tempDenominator);

        in_battery.GetComponent<P14_BatteryScript>().SetUpBattery(false, tempDenominator, tempNumerator, in_multiplier);
    }

    private int[] ConvertDataToInt(string in_data)
    {
        int[] fractionContainer = new int[2];
        // The length picks the split: "1/3" reads 1 and 3, "7/12" reads 7 and 12, "17/21" reads 17
        // and 21. For four characters the slash position decides, so "12/5" reads 12 and
        // 5.
        if(in_data.Length == 3)
        {
            fractionContainer[0] = int.Parse(in_data.Substring(0, 1));
            fractionContainer[1] = int.Parse(in_data.Substring(2, 1));
        }
        else if(in_data.Length == 4)
        {
            fractionContainer[0] = int.Parse(in_data.Substring(0, in_data.IndexOf('/')));
            fractionContainer[1] = int.Parse(in_data.Substring(in_data.IndexOf('/') + 1));
        }
        else if (in_data.Length == 5)
        {
            fractionContainer[0] = int.Parse(in_data.Substring(0, 2));
            fractionContainer[1] = int.Parse(in_data.Substring(3, 2));
        }
        else
        {
            // Any other length parses the whole string as one integer into both places, so "10"
            // gives 10 and 10, and text that is not a plain integer throws.
            fractionContainer[0] = int.Parse(in_data);
            fractionContainer[1] = int.Parse(in_data);
        }

        Debug.Log("convert data to int: "
            + in_data + " to numerator: "
            + fractionContainer[0] + ", denominator: "
            + fractionContainer[1]);

        return fractionContainer;
    }

    

    /// <summary>
    /// Hides all seven batteries at the start of each question; SetUpQuestionDetail and
    /// SetUpOptionBatteries turn them back on.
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

        option1BatteryScript.SwitchingParent(false);
        option2BatteryScript.SwitchingParent(false);
        option3BatteryScript.SwitchingParent(false);
        option4BatteryScript.SwitchingParent(false);
    }

    private void OffAllButtons()
    {
        option1BatteryScript.OnOffBatteryCollider(false);
        option2BatteryScript.OnOffBatteryCollider(false);
        option3BatteryScript.OnOffBatteryCollider(false);
        option4BatteryScript.OnOffBatteryCollider(false);

        // The question batteries take their own button switch, unlike the colliders turned off on
        // the options.
        leftBatteryObject.GetComponent<P14_BatteryScript>().OnOffBatteryButtons(false);
        middleBatteryObject.GetComponent<P14_BatteryScript>().OnOffBatteryButtons(false);
        rightBatteryObject.GetComponent<P14_BatteryScript>().OnOffBatteryButtons(false);
    }

    private void ResetGreenHookPosition()
    {
        // The same parked position that StartQuestionOutAnimation tweens the hook back to.
        greenHookParent.transform.localPosition = new Vector3(0f, 2500f, 0f);
    }

    private void ResetOperatorStickPosition()
    {
        // The sticks wait at x = -1500, slide to 0 for a question and leave toward +1500, so this
        // jumps them back to the start side.
        operatorSticksParent.transform.localPosition = new Vector3(-1500f, 0f, 0f);
    }

    /// <summary>
    /// Runs at the start of every question: it refills the timer and fill bar, parks the moving
    /// parts, hides the batteries and covers the board.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        if (isGotTimer)
        {
            timerCountdown = timerPerQuestion;
            timerFillingSpriteObject.GetComponent<UI2DSprite>().fillAmount = 1f;
        }
        ResetOperatorStickPosition();
        ResetGreenHookPosition();
        ResetAllBatteries();
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    private void ResetQuestion()
    {
        userAnswerString = string.Empty;
    }

    private void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
    }

    private void OnOffButtons(bool in_isOn)
    {
        if (in_isOn)
        {
            if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
            {
                
            }
            else
            {
                
            }
        }
        else if (!in_isOn)
        {
           
        }
    }

    /// <summary>
    /// Hides the main panel, the tap catcher, every step and every highlight, which leaves the
    /// tutorial completely closed.
    /// </summary>
    private void OffAllInteractiveTutorialObjects()
    {
        tutorialMainParent.SetActive(false);
        tapAnywhereContainer.SetActive(false);

        foreach (GameObject TempObject in tutorialStepObjectList)
        {
            TempObject.SetActive(false);
        }

        foreach (GameObject TempObject in tutorialHighlightList)
        {
            TempObject.SetActive(false);
        }
    }
    /// <summary>
    /// The sticks and hook tween in over 0.5 s, and the 0.7 s wait lets them settle before the
    /// countdown and tick sound start, which happens only outside the tutorial.
    /// </summary>
    IEnumerator StartQuestionInAnimation()
    {
        TweenPosition.Begin(operatorSticksParent, 0.5f, new Vector3(0f, 0f, 0f));
        TweenPosition.Begin(greenHookParent, 0.5f, greenHookQuestionPoint.transform.localPosition);

        yield return new WaitForSeconds(0.7f);

        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (isGotTimer)
            {
                isCountingTimer = true;
                timeTickAudioSource.Play();
            } 
        }
    }

    /// <summary>
    /// Sends the pieces out the opposite way, then stops the rotation and sets the lights back to
    /// white for the next question.
    /// </summary>
    IEnumerator StartQuestionOutAnimation()
    {
        TweenPosition.Begin(operatorSticksParent, 0.5f, new Vector3(1500f, 0f, 0f));
        TweenPosition.Begin(greenHookParent, 0.5f, new Vector3(0f, 2500f, 0f));

        yield return new WaitForSeconds(0.5f);

        rotatingObject.GetComponent<TweenRotation>().enabled = false;

        for (int i = 0; i < topLightObjectArray.Length; i++)
        {
            topLightObjectArray[i].GetComponent<UI2DSprite>().color = Color.white;
        }
    }

    /// <summary>
    /// Timing from the start: the cover begins shrinking at 0.2 s, the pieces start moving in at
    /// 1.0 s and the tutorial panel with its highlights appears at 1.5 s.
    /// </summary>
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(StartQuestionInAnimation());
        yield return new WaitForSeconds(0.5f);
        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);

        foreach (GameObject TempObject in tutorialHighlightList)
        {
            TempObject.SetActive(true);
        }
    }

    /// <summary>
    /// A correct answer lights the lamps and moves to step 1. A wrong one shows the retry text,
    /// rebuilds the same sample question after 1 s and puts the instruction back 1 s later.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");
        yield return new WaitForSeconds(0.3f);

        if (isCorrect)
        {
            sfxAudioSource.PlayOneShot(engineUpAudio);

            for (int i = 0; i < topLightObjectArray.Length; i++)
            {
                TweenColor.Begin(topLightObjectArray[i], 1f, Color.green);
            }

            yield return new WaitForSeconds(0.5f);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            yield return new WaitForSeconds(1f);
            InitializeQuestion();
            yield return new WaitForSeconds(1f);
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        }
    }

    /// <summary>
    /// Reveals the board after 0.1 s plus a 0.5 s wait, then runs the in-animation, which also
    /// starts the countdown.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        yield return new WaitForSeconds(0.1f);

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(StartQuestionInAnimation());
    }

    /// <summary>
    /// Shows feedback, records the answer and moves on. A correct answer reaches the progress bar
    /// after about 2.3 s and a wrong one after about 4.8 s, because of the 3 s pause that shows the
    /// right option.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + userAnswerString);

        JsonAnswer userAnswer = new JsonAnswer();

        // The rotation runs during feedback and is stopped by StartQuestionOutAnimation.
        rotatingObject.GetComponent<TweenRotation>().enabled = true;

        yield return new WaitForSeconds(0.3f);

        if (isCorrect)
        {
            Debug.Log("show correct feedback");
            sfxAudioSource.PlayOneShot(engineUpAudio);

            for(int i = 0; i < topLightObjectArray.Length; i++)
            {
                TweenColor.Begin(topLightObjectArray[i], 1f, Color.green);
            }

            yield return new WaitForSeconds(0.5f);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);

            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
            // Only correct answers raise the count that the score is built from.
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
        }
        else
        {
            Debug.Log("show wrong feedback");
            sfxAudioSource.PlayOneShot(engineDownAudio);

            for (int i = 0; i < topLightObjectArray.Length; i++)
            {
                TweenColor.Begin(topLightObjectArray[i], 1f, Color.red);
            }
            // Shows the player which option held the correct fraction before the wrong-answer
            // sound.
            answerBatteryScript.OnOffAnswerBattery(true);
            yield return new WaitForSeconds(3f);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            ShowWrong();
            yield return new WaitForSeconds(1.5f);

            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);
            userAnswer.correct = "0";
        }

        // Covers the board again after the pieces leave, so the next question begins hidden.
        StartCoroutine(StartQuestionOutAnimation());
        yield return new WaitForSeconds(1f);
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1f, 1f, 1f));
        yield return new WaitForSeconds(1f);
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        // Each record carries the shown question's id and the raw answer text. The score that
        // follows is the correct count times 1000, so 3 correct answers give "3000".
        AddUserAnswerIntoList(userAnswer);
        // add score

        SetUserScore((GetUserCorrectCount() * 1000).ToString());

        yield return new WaitForSeconds(0.1f);

        // On a wrong answer in accuracy mode, the correct count is reset and the game ends.
        // In every other case it goes on to the next question.
        if (!isCorrect)
        {
            if (gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                // The score has already been written with the old count, so resetting it here does
                // not change the stored score before EndGame.
                ResetUserCorrectCount();
                EndGame();
            }
            else
            {
                NextQuestion();
            }
        }
        else
        {
            NextQuestion();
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
}
