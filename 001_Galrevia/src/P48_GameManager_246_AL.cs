/*
 * Runs a mass-measuring question game. Each question's target mass and two weight sizes come from
 * JSON: a flat list in normal mode, lists grouped by difficulty in adaptive mode, or a built-in
 * sample in the tutorial. The mass strings are parsed to grams, and two tap buttons drop loads of
 * those sizes into a container. InitializeQuestion clears the scene, loads the question and starts
 * an intro coroutine that turns the buttons on. Submitting compares the container's reported mass
 * with the target and runs a pass or reject package animation. It then records the answer as
 * "label:taps" pairs and, in normal mode, moves on or ends the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using TMPro;

public class P48_GameManager_246_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Filled by DeserializeObjectFromJson; every question lookup except the dummy one reads
    /// through it.
    /// </summary>
    JsonResponse_P246 questionData;
    /// <summary>
    /// Built in OnStart; it holds one question and serves the tutorial, dummy-data runs and the
    /// fall-through case of GetCurrentQuestion.
    /// </summary>
    List<ResponseQuestion_P246> dummyQuestionList;

    public bool isCorrect;
    /// <summary>
    /// Set once in OnStart from the freshly reset index and only used in a log line afterwards.
    /// </summary>
    public int currentQuestionId;
    /// <summary>
    /// Counts submitted questions; it is only ever incremented, after each normal answer.
    /// </summary>
    int ownQuestionIndex;
    int tutorialIndex;
    public bool isInteractiveTutorial;

    public GameObject leftButtonObject;
    public GameObject rightButtonObject;
    public GameObject resetButtonObject;
    public GameObject submitButtonObject;
    public GameObject leftButtonMassLabelObject;
    public GameObject rightButtonMassLabelObject;
    public GameObject questionMassLabelObject;
    public GameObject minMassLabelObject;
    public GameObject maxMassLabelObject;
    public GameObject weightObjectsParent;
    public GameObject containerObject;
    public GameObject leftLoadGeneratedPoint;
    public GameObject rightLoadGeneratedPoint;
    public GameObject minDisplayObject;
    public GameObject maxDisplayObject;
    public GameObject loadObjectPrefab;
    public GameObject loadObjectParent;
    /// <summary>
    /// Captured in OnStart before any reset moves the weight group off screen; the intro animation
    /// tweens the group back to this position.
    /// </summary>
    Vector3 initialWeightParentPosition;

    /// <summary>
    /// Copied from the container's currentLoadMass at submit time and compared for exact equality
    /// with questionMassAmount.
    /// </summary>
    public int currentMassAmount;
    public int questionMassAmount;
    public int leftAddMass;
    public int rightAddMass;
    /// <summary>
    /// Upper limit in grams (10000 for kg questions, 1000 for g questions), passed to the container
    /// whenever its collider is switched.
    /// </summary>
    public int maxMassAmount;
    /// <summary>
    /// isKg and isg are written by ReturnedIntVolumeAmount on every parse, so they reflect the last
    /// string parsed that held a unit, which in setup is the question mass.
    /// </summary>
    public bool isKg;
    public bool isg;
    ResponseQuestion_P246 currentQuestionClass = new ResponseQuestion_P246();
    ResponseQuestion_P246 dummyQuestion1 = new ResponseQuestion_P246();
    List<GameObject> loadObjectList = new List<GameObject>();

    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;
    public UILabel answerLabelClass;
    public UILabel answerLeftLabelClass;
    public UILabel answerRightLabelClass;
    public UILabel answerLeftAmountLabelClass;
    public UILabel answerRightAmountLabelClass;
    int answerLeftLoadAmount;
    int answerRightLoadAmount;

    [Header("Other objects")]
    public GameObject blackCoverSpriteObject;
    public GameObject leftTubeSpriteObject;
    public GameObject rightTubeSpriteObject;
    public GameObject packageObject;
    public GameObject passedLabelObject;
    public GameObject rejectedLabelObject;
    public GameObject[] gearObjectArray;
    public GameObject[] topBeltObjectArray;
    public bool isMovingBelt;

    public AudioClip putOptionAudio;
    public AudioClip resetAudio;
    public AudioClip packagingAudio;
    public AudioClip stampedLabelAudio;
    public AudioSource sfxAudioSource;

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;
    VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;
    public TutorialObjectsManagerScript tutorialObjectsScript;

    /// <summary>
    /// Tap counts per button for the current question; they go into the submitted answer string.
    /// They are zeroed by SetUpRealQuestion and ResetQuestion only, so removing a load by clicking
    /// it does not lower them.
    /// </summary>
    int leftButtonClickCounter;
    int rightButtonClickCounter;

    #region DESERIALIZATION
    /// <summary>
    /// In adaptive mode the manager also needs, for each difficulty, how many questions exist. That
    /// count is taken from the size of each all_questions group.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P246>(jsonString);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            // Keys come from int.Parse of each group's difficulty string, so a non-numeric
            // difficulty throws, and two groups with the same difficulty make Dictionary.Add
            // throw.
            var difficultyToQuestionsCount = new Dictionary<int, int>();
            for (int i = 0, n = questionData.data.all_questions.Count; i < n; i++)
            {
                difficultyToQuestionsCount.Add(int.Parse(questionData.data.all_questions[i].difficulty),
                    questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(difficultyToQuestionsCount);
        }
    }

    /// <summary>
    /// Linear search of the adaptive groups by exact string match on difficulty; returns null when
    /// no group has that difficulty.
    /// </summary>
    List<ResponseQuestion_P246> GetQuestions(string difficulty)
    {
        for (int i = 0, n = questionData.data.all_questions.Count; i < n; i++)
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
    /// Picks the question source. Outside the tutorial with real data, normal mode indexes the flat
    /// list and adaptive mode indexes the group for the manager's current level. Dummy data, the
    /// tutorial, and a mode that is neither normal nor adaptive all use dummyQuestionList.
    /// </summary>
    protected ResponseQuestion_P246 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (useDummyData == false)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    // The level is turned into a string (level 3 becomes "3") because group
                    // difficulties are stored as strings.
                    var questions = GetQuestions("" + currentDifficultyLevel);
                    int adaptiveQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[adaptiveQuestionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }
    #endregion

    #region MAIN FUNCTION
    /// <summary>
    /// Scene setup that has to happen before any question. It captures the weight group's resting
    /// position, configures the belt tweens, shows the black cover, builds the sample question and
    /// hides the buttons until the intro animation finishes.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        isInteractiveTutorial = false;
        isCorrect = false;
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();
        // Must run before ResetObjectsBeforeQuestion, which moves this group to x 1500; otherwise
        // the off-screen position would become the resting one.
        initialWeightParentPosition = weightObjectsParent.transform.localPosition;
        SetUpRowingBeltObjectTweenPosition();
        ownQuestionIndex = 0;
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        //SETUP DUMMY DATA
        dummyQuestion1.id = "1";
        // Sample question: reach 800g using 300g and 100g weights, for example two of each.
        dummyQuestion1.question = "800g";
        dummyQuestion1.answer = "800g";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question_object_1 = "300g";
        dummyQuestion1.question_object_2 = "100g";
        dummyQuestionList = new List<ResponseQuestion_P246>();
        dummyQuestionList.Add(dummyQuestion1);

        OnOffButtons(false);

        Debug.Log("on start() now");
    }


    protected override void SetUpGame()
    {
        // In adaptive mode the manager starts and replays questions through these callbacks
        // instead of NextQuestion.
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


    //run animation of initializing question
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus().ToString());
        ResetObjectsBeforeQuestion();
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            Debug.Log("set up tutorial question");
            SetUpDummyQuestion();
        }
        else if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            Debug.Log("set up current question: " + currentQuestionId);
            SetUpRealQuestion();
        }
        Debug.Log("game start");

        StartCoroutine(RunAnimationOfInitializingQuestion());
    }


    protected override void ProceedToGameTutorial()
    {
        Debug.Log("proceed to game tutorial () now");
        StartCoroutine(StartInteractiveTutorialAnimation());
    }

    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        StartGame();
    }


    /// <summary>
    /// Stops the random scale effect and hides the buttons so nothing changes during grading.
    /// Correctness is exact equality between the container's mass and the target, for example 800
    /// against 800.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);
        OnOffButtons(false);
        currentMassAmount = containerObject.GetComponent<P48_ContainerScript_246_AL>().currentLoadMass;
        isCorrect = false;
        if (currentMassAmount == questionMassAmount)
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

    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    protected override void GenerateDummyQuestions()
    {

    }
    #endregion

    private void Update()
    {

    }
    private void FixedUpdate()
    {

    }

    #region BUTTON CLICKED
    //function for submit button
    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }

    //function for reset button
    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        sfxAudioSource.PlayOneShot(resetAudio);
        ResetQuestion();
    }

    //function for left tap button
    public void OnClickLeftTapButton()
    {
        Debug.Log("press left tap button");
        // The tap is counted before the load is spawned. Left loads are created with the size flag
        // true and right loads with false.
        leftButtonClickCounter++;
        leftTubeSpriteObject.GetComponent<TweenScale>().ResetToBeginning();
        leftTubeSpriteObject.GetComponent<TweenScale>().PlayForward();
        GenerateNewLoadObject(leftAddMass, true, true);
        containerObject.GetComponent<P48_ContainerScript_246_AL>().PlayContainerUpDownAnimation();
    }

    //function for right tap button
    public void OnClickRightTapButton()
    {
        Debug.Log("press right tap button");
        rightButtonClickCounter++;
        rightTubeSpriteObject.GetComponent<TweenScale>().ResetToBeginning();
        rightTubeSpriteObject.GetComponent<TweenScale>().PlayForward();
        GenerateNewLoadObject(rightAddMass, false, false);
        containerObject.GetComponent<P48_ContainerScript_246_AL>().PlayContainerUpDownAnimation();
    }

    //function for load object in container
    public void OnClickLoadObject(GameObject in_loadObject)
    {
        Debug.Log("click load with mass");
        // Removal goes through the container's list only; the tap counters keep their values.
        containerObject.GetComponent<P48_ContainerScript_246_AL>().RemoveLoadObjectFromList(in_loadObject);
    }
    #endregion

    /// <summary>
    /// Loads the sample question's masses and labels. Unlike SetUpRealQuestion it neither zeroes
    /// the tap counters nor fills the correct-answer panel.
    /// </summary>
    void SetUpDummyQuestion()
    {
        //SETUP DUMMY DATA
        leftAddMass = ReturnedIntVolumeAmount(dummyQuestion1.question_object_1);
        rightAddMass = ReturnedIntVolumeAmount(dummyQuestion1.question_object_2);
        questionMassAmount = ReturnedIntVolumeAmount(dummyQuestion1.question);
        SetMassLabels(dummyQuestion1.question_object_1, dummyQuestion1.question_object_2, dummyQuestion1.question);
    }

    /// <summary>
    /// Reads the current question, parses its three masses to grams and sets the labels. It then
    /// works out one combination of left and right weights that sums to the target and puts it in
    /// the correct-answer panel. The search tries, in order: left weights alone; as many left
    /// weights as fit, with right weights filling the rest; right weights alone; as many right
    /// weights as fit, with left weights filling the rest. If all four fail, it steps down one left
    /// weight at a time.
    /// </summary>
    void SetUpRealQuestion()
    {
        currentQuestionClass = GetCurrentQuestion();
        leftAddMass = ReturnedIntVolumeAmount(currentQuestionClass.question_object_1);
        rightAddMass = ReturnedIntVolumeAmount(currentQuestionClass.question_object_2);
        questionMassAmount = ReturnedIntVolumeAmount(currentQuestionClass.question);

        leftButtonClickCounter = 0;
        rightButtonClickCounter = 0;

        // At difficulty 4 and 5 the weight buttons show "?", so the player has to find the sizes;
        // the answer panel below still shows the real values.
        if (ReturnCurrentDifficulty() == 4 || ReturnCurrentDifficulty() == 5)
        {
            SetMassLabels("?", "?", currentQuestionClass.question);
        }
        else
        {
            SetMassLabels(currentQuestionClass.question_object_1,
                          currentQuestionClass.question_object_2,
                          currentQuestionClass.question);
        }

        int leftRemainder = 0;
        int rightRemainder = 0;

        int leftGetBigNumber = 0;
        int rightGetBigNumber = 0;

        answerLabelClass.text = currentQuestionClass.question;
        answerLeftLabelClass.text = currentQuestionClass.question_object_1;
        answerRightLabelClass.text = currentQuestionClass.question_object_2;

        // Example: target 800, left 300, right 100 gives leftRemainder 200 and rightRemainder 0.
        leftRemainder = questionMassAmount % leftAddMass;
        rightRemainder = questionMassAmount % rightAddMass;

        if (leftRemainder == 0)
        {
            leftGetBigNumber = questionMassAmount / leftAddMass;
            answerLeftAmountLabelClass.text = leftGetBigNumber.ToString();
            answerRightAmountLabelClass.text = "0";
        }
        else if (leftRemainder % rightAddMass == 0)
        {
            Debug.Log("no remainder from leftRemainder % rightAddMass");
            leftGetBigNumber = questionMassAmount / leftAddMass;
            rightGetBigNumber = leftRemainder / rightAddMass;
            answerLeftAmountLabelClass.text = leftGetBigNumber.ToString();
            answerRightAmountLabelClass.text = rightGetBigNumber.ToString();
        }
        else
        {
            Debug.Log("still got remainder, check from right value");
            // Example: target 500, left 300, right 250. The left remainder 200 fails, but 500 %
            // 250 = 0, so the answer is 2 right and 0 left.
            if (rightRemainder == 0)
            {
                Debug.Log("no remainder from rightRemainder");
                rightGetBigNumber = questionMassAmount / rightAddMass;
                answerRightAmountLabelClass.text = rightGetBigNumber.ToString();
                answerLeftAmountLabelClass.text = "0";
            }
            else
            {
                Debug.Log("got remainder from rightRemainder");
                // Example: target 1100, left 200, right 300. Left remainder 100 fails and right
                // remainder 200 is nonzero, but 200 % 200 = 0, so the answer is 1 left and
                // 1100/300 = 3 right.
                if (rightRemainder % leftAddMass == 0)
                {
                    Debug.Log("no remainder from rightRemainder % leftAddMass");
                    leftGetBigNumber = rightRemainder / leftAddMass;
                    rightGetBigNumber = questionMassAmount / rightAddMass;
                    answerLeftAmountLabelClass.text = leftGetBigNumber.ToString();
                    answerRightAmountLabelClass.text = rightGetBigNumber.ToString();
                }
                else
                {
                    Debug.Log("still fail, combination checking");
                    int comparareLeftAmount = questionMassAmount;
                    leftGetBigNumber = 0;
                    rightGetBigNumber = 0;
                    // Takes away one left weight per step, at most 10 steps, and stops as soon as
                    // the rest is a whole number of right weights. Example: target 1000, left 300,
                    // right 400. After one step 700 remains, and 700 % 400 = 300. After the second
                    // step 400 remains, and 400 % 400 = 0. The result is 2 left and 1 right.
                    for (int i = 0; i < 10; i++)
                    {
                        comparareLeftAmount -= leftAddMass;
                        leftGetBigNumber += 1;
                        // The search stops once the amount left over is below one right weight.
                        // If no step matches, the counts reached so far are shown as they
                        // are.
                        if (comparareLeftAmount >= rightAddMass)
                        {
                            if (comparareLeftAmount % rightAddMass == 0)
                            {
                                rightGetBigNumber = comparareLeftAmount / rightAddMass;
                                Debug.Log("combination checking, left: " + leftGetBigNumber.ToString() + ", right: " + rightGetBigNumber.ToString());
                                break;
                            }
                            else
                            {
                                Debug.Log("still cannot end, remainder: " + comparareLeftAmount.ToString());
                            }
                        }
                        else
                        {
                            Debug.Log("Error combination checking, remainder: " + comparareLeftAmount.ToString());
                            break;
                        }
                    }
                    answerLeftAmountLabelClass.text = leftGetBigNumber.ToString();
                    answerRightAmountLabelClass.text = rightGetBigNumber.ToString();
                }

            }
        }

        Debug.Log("setup question: " + currentQuestionClass.question + ", " + currentQuestionClass.question_object_1 +
                    " answer left: " + leftGetBigNumber.ToString() + ", " + currentQuestionClass.question_object_2 + " answer right: " + rightGetBigNumber.ToString());
    }

    /// <summary>
    /// Converts a mass string to grams and sets the unit flags and the limit as a side effect.
    /// "2kg" has "kg" removed and gives 2000 with limit 10000. "800g" gives 800 with limit 1000.
    /// "kg" is checked first because it also contains "g". A string with neither unit returns 0 and
    /// leaves the flags unchanged, and a non-integer number makes int.Parse throw.
    /// </summary>
    int ReturnedIntVolumeAmount(string in_paramString)
    {
        int mass = 0;
        if (in_paramString.Contains("kg"))
        {
            in_paramString = in_paramString.Replace("kg", string.Empty);
            mass = int.Parse(in_paramString);
            mass = mass * 1000;
            isKg = true;
            isg = false;
            maxMassAmount = 10000;
        }
        else if (in_paramString.Contains("g"))
        {
            in_paramString = in_paramString.Replace("g", string.Empty);
            mass = int.Parse(in_paramString);
            isKg = false;
            isg = true;
            maxMassAmount = 1000;
        }
        return mass;
    }

    void SetUpSpriteSize(GameObject in_spriteObject, int in_width, int in_height)
    {
        in_spriteObject.GetComponent<UI2DSprite>().width = in_width;
        in_spriteObject.GetComponent<UI2DSprite>().height = in_height;
    }

    //set up label mass text
    void SetMassLabels(string in_leftParam, string in_rightParam, string in_question)
    {
        leftButtonMassLabelObject.GetComponent<UILabel>().text = in_leftParam;
        rightButtonMassLabelObject.GetComponent<UILabel>().text = in_rightParam;
        questionMassLabelObject.GetComponent<UILabel>().text = in_question;
        if (isKg == true && isg == false)
        {
            minMassLabelObject.GetComponent<UILabel>().text = "0kg";
            maxMassLabelObject.GetComponent<UILabel>().text = "10kg";
        }
        else if (isKg == false && isg == true)
        {
            minMassLabelObject.GetComponent<UILabel>().text = "0g";
            maxMassLabelObject.GetComponent<UILabel>().text = "1000g";
        }
    }

    /// <summary>
    /// Each belt piece loops from its starting spot to 133 units left, every 0.5 seconds. The
    /// tweens are left disabled until OnOffBottomMovingBelt turns them on.
    /// </summary>
    void SetUpRowingBeltObjectTweenPosition()
    {
        foreach (GameObject objects in topBeltObjectArray)
        {
            Vector3 currentPosition = objects.transform.localPosition;
            TweenPosition objectTweenPosition = objects.GetComponent<TweenPosition>();
            objectTweenPosition.from = currentPosition;
            objectTweenPosition.to = new Vector3(currentPosition.x - 133, currentPosition.y, 0);
            objectTweenPosition.duration = 0.5f;
            objectTweenPosition.style = UITweener.Style.Loop;
            objectTweenPosition.enabled = false;
        }
    }

    /// <summary>
    /// Spawns one load at the left or right drop point with up to 3 units of random horizontal
    /// jitter. It gives the load its mass, its size flag and a reference back to this manager, and
    /// keeps it in loadObjectList so later resets can destroy it.
    /// </summary>
    void GenerateNewLoadObject(int in_mass, bool in_isBig, bool in_isLeft)
    {
        GameObject newLoadObj = Instantiate(loadObjectPrefab);
        Vector3 targetPosition;
        targetPosition = new Vector3();
        Vector3 leftPosition = leftLoadGeneratedPoint.transform.localPosition;
        Vector3 rightPosition = rightLoadGeneratedPoint.transform.localPosition;
        if (in_isLeft == true)
        {
            targetPosition = new Vector3(leftPosition.x + Random.Range(-3f, 3f),
                                        leftPosition.y, 0);
        }
        else
        {
            targetPosition = new Vector3(rightPosition.x + Random.Range(-3f, 3f),
                                        rightPosition.y, 0);
        }
        // The parent is set before localPosition, so the drop point's coordinates are read in the
        // load parent's space.
        newLoadObj.transform.parent = loadObjectParent.transform;
        newLoadObj.transform.localPosition = targetPosition;
        newLoadObj.GetComponent<P48_LoadScript_246_AL>().SetUpLoadObject(in_mass, in_isBig);
        newLoadObj.GetComponent<P48_LoadScript_246_AL>().scriptManagerAL = gameObject.GetComponent<P48_GameManager_246_AL>();
        loadObjectList.Add(newLoadObj);
        sfxAudioSource.PlayOneShot(putOptionAudio);
    }

    //reset gameobject before start game
    void ResetObjectsBeforeQuestion()
    {
        currentMassAmount = 0;
        foreach (GameObject load in loadObjectList)
        {
            // Entries already destroyed elsewhere show up as null and are skipped.
            if (load != null)
            {
                load.GetComponent<P48_LoadScript_246_AL>().DestroyLoadObject();
            }
        }
        loadObjectList.Clear();
        weightObjectsParent.transform.localPosition = new Vector3(1500, initialWeightParentPosition.y, 0);
        packageObject.transform.localPosition = new Vector3(0, 1700, 0);
        weightObjectsParent.SetActive(true);
        packageObject.SetActive(true);
        passedLabelObject.SetActive(false);
        rejectedLabelObject.SetActive(false);
        minDisplayObject.SetActive(false);
        maxDisplayObject.SetActive(false);
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    void ResetQuestion()
    {
        // The coroutine runs up to its first wait before the counters below are zeroed, so the
        // buttons are already hidden at that point.
        StartCoroutine(StartResetQuestionAnimation());
        leftButtonClickCounter = 0;
        rightButtonClickCounter = 0;
    }

    /// <summary>
    /// Scales the controls in or out over 0.1 seconds. The reset button only appears outside the
    /// tutorial, while hiding always covers all four buttons.
    /// </summary>
    void OnOffButtons(bool in_isOn)
    {
        if (in_isOn == true)
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
            TweenScale.Begin(leftButtonObject, 0.1f, Vector3.one);
            TweenScale.Begin(rightButtonObject, 0.1f, Vector3.one);
            if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
            {
                TweenScale.Begin(resetButtonObject, 0.1f, Vector3.one);
            }
        }
        else
        {
            TweenScale.Begin(resetButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(leftButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(rightButtonObject, 0.1f, Vector3.zero);
        }
    }

    /// <summary>
    /// Starts or stops the belt position tweens and the gear rotations together.
    /// </summary>
    void OnOffBottomMovingBelt(bool in_isOnOff)
    {
        foreach (GameObject topBelt in topBeltObjectArray)
        {
            topBelt.GetComponent<TweenPosition>().enabled = in_isOnOff;
        }
        foreach (GameObject gear in gearObjectArray)
        {
            gear.GetComponent<TweenRotation>().enabled = in_isOnOff;
        }
    }

    /// <summary>
    /// Normal mode parses the player's difficulty string, adaptive mode asks the manager, and any
    /// other mode counts as difficulty 1.
    /// </summary>
    int ReturnCurrentDifficulty()
    {
        if (GameSetting.IsNormalGameMode())
        {
            return int.Parse(GetPlayerCurrentDifficulty());
        }
        if (GameSetting.IsAdaptiveLearningMode())
        {
            return AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
        }
        return 1;
    }

    //function for routine when start interactive tutorial
    IEnumerator StartInteractiveTutorialAnimation()
    {
        isInteractiveTutorial = true;
        // The short wait lets the tutorial flag take effect before the question is built.
        yield return new WaitForSeconds(0.1f);
        InitializeQuestion();
    }

    //function for do some animation when reseting the mass loads
    IEnumerator StartResetQuestionAnimation()
    {
        OnOffButtons(false);
        containerObject.GetComponent<P48_ContainerScript_246_AL>().OnOffIsActivatedCollider(false, maxMassAmount);
        containerObject.GetComponent<P48_ContainerScript_246_AL>().ResetLoadObjectList();
        foreach (GameObject load in loadObjectList)
        {
            if (load != null)
            {
                load.GetComponent<P48_LoadScript_246_AL>().DestroyLoadObject();
            }
        }
        loadObjectList.Clear();
        yield return new WaitForSeconds(0.5f);
        containerObject.GetComponent<P48_ContainerScript_246_AL>().OnOffIsActivatedCollider(true, maxMassAmount);
        OnOffButtons(true);
    }

    //function for animation of how to initial question
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);
        TweenPosition.Begin(weightObjectsParent, 0.5f, initialWeightParentPosition).method = UITweener.Method.EaseIn;
        OnOffBottomMovingBelt(true);
        yield return new WaitForSeconds(0.5f);
        OnOffBottomMovingBelt(false);
        yield return new WaitForSeconds(0.2f);
        containerObject.GetComponent<P48_ContainerScript_246_AL>().OnOffIsActivatedCollider(true, maxMassAmount);
        minDisplayObject.SetActive(true);
        maxDisplayObject.SetActive(true);
        OnOffButtons(true);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
    }

    //function for animation of running after submitting normal question
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer");
        JsonAnswer userAnswer = new JsonAnswer();

        minDisplayObject.SetActive(false);
        maxDisplayObject.SetActive(false);
        sfxAudioSource.PlayOneShot(packagingAudio);
        TweenPosition.Begin(packageObject, 1f, new Vector3(0, -250, 0)).method = UITweener.Method.EaseInOut;
        // Waits a little longer than the 1-second package drop, so the loads stay until the
        // package covers them.
        yield return new WaitForSeconds(1.1f);
        containerObject.GetComponent<P48_ContainerScript_246_AL>().OnOffIsActivatedCollider(false, maxMassAmount);
        containerObject.GetComponent<P48_ContainerScript_246_AL>().ResetLoadObjectList();
        foreach (GameObject load in loadObjectList)
        {
            if (load != null)
            {
                load.GetComponent<P48_LoadScript_246_AL>().DestroyLoadObject();
            }
        }
        loadObjectList.Clear();
        sfxAudioSource.PlayOneShot(stampedLabelAudio);
        if (isCorrect == true)
        {
            // Each stamp starts at three times its size and shrinks to normal over 0.5 seconds.
            passedLabelObject.transform.localScale = new Vector3(3, 3, 1);
            passedLabelObject.SetActive(true);
            TweenScale.Begin(passedLabelObject, 0.5f, new Vector3(1, 1, 1));
            yield return new WaitForSeconds(1f);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            rejectedLabelObject.transform.localScale = new Vector3(3, 3, 1);
            rejectedLabelObject.SetActive(true);
            TweenScale.Begin(rejectedLabelObject, 0.5f, new Vector3(1, 1, 1));
            yield return new WaitForSeconds(1f);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            userAnswer.correct = "0";
            ShowWrong();
            yield return new WaitForSeconds(1.5f);
            answerDisplayScript.PlayCorrectPanelIn();
            yield return new WaitForSeconds(3f);
            answerDisplayScript.PlayCorrectPanelOut();
        }

        weightObjectsParent.SetActive(false);
        OnOffBottomMovingBelt(true);
        TweenPosition.Begin(packageObject, 0.5f, new Vector3(-1500, -250, 0)).method = UITweener.Method.EaseOut;
        yield return new WaitForSeconds(0.1f);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Adaptive mode waits frame by frame until the manager's feedback animation has
            // stopped playing.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }
        
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = currentMassAmount.ToString();

        // Labels are read back from the buttons, so at difficulty 4 and 5 they read "?". The
        // string has the form "300g:2\n 100g:2" and replaces the mass string stored just above.
        string leftWeightAmount = leftButtonMassLabelObject.GetComponent<UILabel>().text;
        string rightWeightAmount = rightButtonMassLabelObject.GetComponent<UILabel>().text;
        string submitAnswer = string.Format("{0}:{1}\n {2}:{3}", leftWeightAmount, leftButtonClickCounter, rightWeightAmount, rightButtonClickCounter);
        userAnswer.answer = submitAnswer;
        Debug.Log("SubmitAnswer: " + submitAnswer);
        AddUserAnswerIntoList(userAnswer);
        yield return new WaitForSeconds(0.1f);
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);
        yield return new WaitForSeconds(0.3f);
        // The black cover is back in place before the progress bar updates and the next question
        // starts behind it.
        ownQuestionIndex++;
        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);
        // Only normal mode advances from here; in adaptive mode the coroutine ends and later
        // questions come through the callbacks registered in SetUpGame.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);
            // In accuracy mode a single wrong answer resets the correct count and ends the
            // game.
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

    //function for animation of running question in tutorial
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");
        yield return new WaitForSeconds(0.1f);
    }

    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }


    /// <summary>
    /// Root of the question JSON; everything this game reads sits under data.
    /// </summary>
    public class JsonResponse_P246 : JsonResponse
    {
        public ResponseData_P246 data
        {
            get;
            set;
        }
    }

    /// <summary>
    /// questions is the flat list used in normal mode; all_questions holds one group per difficulty
    /// for adaptive mode.
    /// </summary>
    public class ResponseData_P246 : ResponseData
    {
        public List<ResponseQuestion_P246> questions
        {
            get;
            set;
        }
        public List<ResponseQuestion_P246_Question> all_questions
        {
            get;
            set;
        }
    }

    /// <summary>
    /// One adaptive group: a difficulty string such as "3" (it must parse as an integer for the
    /// count dictionary) and the questions for that level.
    /// </summary>
    public class ResponseQuestion_P246_Question
    {
        public string difficulty
        {
            get; set;
        }
        public List<ResponseQuestion_P246> questions
        {
            get;
            set;
        }
    }

    /// <summary>
    /// question_object_1 and question_object_2 are the left and right weight sizes as mass strings
    /// such as "300g", parsed by ReturnedIntVolumeAmount.
    /// </summary>
    public class ResponseQuestion_P246 : ResponseQuestion
    {
        public string question_object_1;
        public string question_object_2;
    }
}
