/*
 * Runs a counting minigame: food tables are laid out, the player reads a question about one or two
 * foods and dials a two-digit answer on a ones scroller and a tens scroller. Questions come from
 * deserialized JSON or, during the tutorial, from five built-in dummy questions.
 * SetUpQuestionDetail parses the current question's amounts and ratios, computes totalAnswer, and
 * fills either three plain tables or four ratio tables whose slots and draw depth are shuffled.
 * OnAnswerSubmitted rebuilds the number from the scrollers, compares it with totalAnswer and hands
 * off to a tutorial or game coroutine, which records the answer and score and then moves on or, in
 * accuracy mode, ends the game. The fields cleared in ResetObjectsBeforeQuestion carry state from
 * setup to submission, so a question must be set up before the answer controls are enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.UI;

/// <summary>
/// Derives from GameManager_ZapZapMath and fills in its overridable hooks for question loading,
/// question setup and answer handling.
/// </summary>
public class P62_GameManager_309 : GameManager_ZapZapMath
{
    #region ClassInstance
    /// <summary>
    /// Filled by DeserializeObjectFromJson and read by GetCurrentQuestion only when useDummyData is
    /// false, so real questions need this set first.
    /// </summary>
    JsonResponse_P309 questionData;
    /// <summary>
    /// Built by GenerateDummyQuestions and indexed by the same question index as the real list when
    /// useDummyData is true.
    /// </summary>
    List<ResponseQuestion_P309> dummyQuestionList;
    #endregion

    #region PublicVariable
    [Header("Set these in inspector respectively")]
    int tutorialIndex;
    public UILabel storyLabelClass;
    public UILabel continueGameLabelClass;
    #endregion

    #region InteractiveTutorial
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    public List<GameObject> highlightObjectList = new List<GameObject>();
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;
    public bool isInteractiveTutorial;
    #endregion

    #region ReferenceObjects
    /// <summary>
    /// Result of the last OnAnswerSubmitted; the submit coroutines read it after the comparison
    /// with totalAnswer has been made.
    /// </summary>
    public bool isCorrect;
    public int currentQuestionId;
    /// <summary>
    /// The dialed answer kept as text so it can go into the JsonAnswer; cleared before each
    /// question and after a wrong tutorial attempt.
    /// </summary>
    public string userAnswerString;
    public GameObject blackCoverSpriteObject;
    public GameObject submitButtonObject;
    public GameObject questionDisplayParent;
    public GameObject questionDisplayNullParent;
    public UI2DSprite nullFoodIconSpriteClass;
    public UILabel nullQuestionLabelClass;
    public GameObject questionDisplayEquationParent;
    public UI2DSprite equationFoodIcon1SpriteClass;
    public UI2DSprite equationFoodIcon2SpriteClass;
    public UI2DSprite equationIconSpriteClass;
    public UILabel equationQuestionLabelClass;
    public GameObject nullNumScrollValue1Object;
    public GameObject nullNumScrollValue10Object;
    public GameObject equationNumScrollValue1Object;
    public GameObject equationNumScrollValue10Object;
    /// <summary>
    /// Set while the player drags a scroller; StartOnSubmitButtonAnimation checks it after its
    /// delay, so the submit button stays hidden if a new drag has begun.
    /// </summary>
    public bool isDraggingScrollBar;
    /// <summary>
    /// Correct-answer panel, shown only after a wrong answer in the game; its two labels get the
    /// tens and ones digits in SetUpQuestionDetail.
    /// </summary>
    public GameObject realAnswerDisplayObject;
    public UILabel realAnswerValue1LabelClass;
    public UILabel realAnswerValue10LabelClass;
    public GameObject normalFoodParent;
    public GameObject normalTable1;
    public GameObject normalTable2;
    public GameObject normalTable3;
    public GameObject ratioFoodParent;
    public GameObject ratioTable1;
    public GameObject ratioTable2;
    public GameObject ratioTable3;
    public GameObject ratioTable4;
    public Sprite addSprite;
    public Sprite subSprite;
    public Sprite cupcakeSprite;
    public Sprite saladSprite;
    public Sprite hamSprite;
    public Sprite sandwishSprite;
    #endregion

    #region PrivateVariable
    /// <summary>
    /// Amounts and ratios of the current question. Foods 1 and 2 come from the question data and
    /// count toward totalAnswer; foods 3 and 4 are random fillers for the extra tables.
    /// Difficulties 1 and 2 leave the ratio fields at 0 and pass ratio 1 directly.
    /// </summary>
    int food1Amount;
    int food2Amount;
    int food3Amount;
    int food4Amount;
    int food1Ratio;
    int food2Ratio;
    int food3Ratio;
    int food4Ratio;
    /// <summary>
    /// Expected answer set in SetUpQuestionLabelAndAnswer; it stays 0 when the difficulty or
    /// question type matches no case.
    /// </summary>
    int totalAnswer;
    int questionFoodID1;
    int questionFoodID2;
    P62_TableScript_309 normalTable1Script;
    P62_TableScript_309 normalTable2Script;
    P62_TableScript_309 normalTable3Script;
    P62_TableScript_309 ratioTable1Script;
    P62_TableScript_309 ratioTable2Script;
    P62_TableScript_309 ratioTable3Script;
    P62_TableScript_309 ratioTable4Script;
    P62_NumberScroller_309 nullNumScrollValue1Script;
    P62_NumberScroller_309 nullNumScrollValue10Script;
    P62_NumberScroller_309 equationNumScrollValue1Script;
    P62_NumberScroller_309 equationNumScrollValue10Script;
    /// <summary>
    /// Slot positions captured once in OnStart. The shuffles move tables between these stored slots
    /// rather than from wherever the tables now stand, so one question's shuffle does not compound
    /// on the last.
    /// </summary>
    Vector3 normalTable1Position;
    Vector3 normalTable2Position;
    Vector3 normalTable3Position;
    Vector3 ratioTable1Position;
    Vector3 ratioTable2Position;
    Vector3 ratioTable3Position;
    Vector3 ratioTable4Position;
    /// <summary>
    /// Starts as an empty instance with no difficulty set; OnOffButtons(true), OnAnswerSubmitted
    /// and the animation coroutines parse difficulty, so they need a real question assigned first.
    /// </summary>
    ResponseQuestion_P309 currentQuestionClass = new ResponseQuestion_P309();
    /// <summary>
    /// Passed through GameSetting.GetLocalizedString whenever it is shown.
    /// </summary>
    string storyTextArray = "The manager wishes to know how many customers enjoyed their meal. Please help to count them.";
    string tutorialText1 = "Look and identify amount of different foods. Then, read the question.";
    string tutorialText2 = "Scrolling the number list to select correct answer and click submit.";
    string tutorialWrongFeedbackString = "That's not right. Try again.";
    string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";
    /// <summary>
    /// Fixed tutorial questions, filled in by GenerateDummyQuestions.
    /// </summary>
    ResponseQuestion_P309 dummyQuestion1 = new ResponseQuestion_P309();
    ResponseQuestion_P309 dummyQuestion2 = new ResponseQuestion_P309();
    ResponseQuestion_P309 dummyQuestion3 = new ResponseQuestion_P309();
    ResponseQuestion_P309 dummyQuestion4 = new ResponseQuestion_P309();
    ResponseQuestion_P309 dummyQuestion5 = new ResponseQuestion_P309();
    /// <summary>
    /// Orders of 0 to 3, redrawn for every question by SetUpRandomCharacterAndFood. Entry k picks
    /// the character and food for table k+1. foodIDList[0] and [1] also pick the question icons, so
    /// the icons match the foods on the first two tables.
    /// </summary>
    List<int> charIDList = new List<int>();
    List<int> foodIDList = new List<int>();

    [Header("Animation")]
    public AudioClip yayAudio;
    public AudioClip booAudio;

    /// <summary>
    /// Plays the yay and boo clips directly, apart from the sound manager's effects.
    /// </summary>
    public AudioSource sfxAudioSource;

    #endregion

    #region ClassImplementation


    /// <summary>
    /// Json.NET fills the P309 types, so each question carries its used_object and question_type
    /// fields.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P309>(jsonString);
    }

    /// <summary>
    /// Returns the derived data object as its base type; questionData must already be deserialized,
    /// or the member access throws NullReferenceException.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Picks the source list from useDummyData, which SetUpDummyQuestion and SetUpRealQuestion set
    /// just before calling this. The index comes from the base class and is not range-checked here.
    /// </summary>
    protected ResponseQuestion_P309 GetCurrentQuestion()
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
    /// Caches the table and scroller components and records each table's starting localPosition for
    /// later shuffles. It then shows the story text under a full-size black cover, hides every
    /// tutorial object and the answer controls, and builds the dummy question list.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isInteractiveTutorial = false;
        isCorrect = false;
        // Reset before reading, so currentQuestionId starts from the base class's initial index.
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        normalTable1Script = normalTable1.GetComponent<P62_TableScript_309>();
        normalTable2Script = normalTable2.GetComponent<P62_TableScript_309>();
        normalTable3Script = normalTable3.GetComponent<P62_TableScript_309>();
        ratioTable1Script = ratioTable1.GetComponent<P62_TableScript_309>();
        ratioTable2Script = ratioTable2.GetComponent<P62_TableScript_309>();
        ratioTable3Script = ratioTable3.GetComponent<P62_TableScript_309>();
        ratioTable4Script = ratioTable4.GetComponent<P62_TableScript_309>();

        // Called once per table, here during start-up.
        normalTable1Script.RegisterInitialFoodPosition();
        normalTable2Script.RegisterInitialFoodPosition();
        normalTable3Script.RegisterInitialFoodPosition();
        ratioTable1Script.RegisterInitialFoodPosition();
        ratioTable2Script.RegisterInitialFoodPosition();
        ratioTable3Script.RegisterInitialFoodPosition();
        ratioTable4Script.RegisterInitialFoodPosition();

        // Captured before any shuffle, so these hold the scene's original slots.
        normalTable1Position = normalTable1.transform.localPosition;
        normalTable2Position = normalTable2.transform.localPosition;
        normalTable3Position = normalTable3.transform.localPosition;
        ratioTable1Position = ratioTable1.transform.localPosition;
        ratioTable2Position = ratioTable2.transform.localPosition;
        ratioTable3Position = ratioTable3.transform.localPosition;
        ratioTable4Position = ratioTable4.transform.localPosition;

        nullNumScrollValue1Script = nullNumScrollValue1Object.GetComponent<P62_NumberScroller_309>();
        nullNumScrollValue10Script = nullNumScrollValue10Object.GetComponent<P62_NumberScroller_309>();
        equationNumScrollValue1Script = equationNumScrollValue1Object.GetComponent<P62_NumberScroller_309>();
        equationNumScrollValue10Script = equationNumScrollValue10Object.GetComponent<P62_NumberScroller_309>();

        storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray);
        continueGameLabelClass.text = GameSetting.GetLocalizedString(tutorialCorrectFeedbackString);
        // Set to full scale so the initializing coroutines can tween it down to zero and reveal
        // the tables.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        OnOffAllInteractiveTutorialObjects(false);
        GenerateDummyQuestions();
        // Passing false never reads currentQuestionClass.difficulty, so this works while no
        // question is loaded yet.
        OnOffButtons(false);


        Debug.Log("on start() now");
    }

    protected override void SetUpGame()
    {

    }

    protected override void OnJsonDataDeserialized()
    {


    }


    /// <summary>
    /// Sets up and reveals the first question.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }


    protected override void OnGameEnded()
    {
    }

    /// <summary>
    /// Clears the previous question, then sets up and animates a dummy question in TUTORIAL or a
    /// real one in GAME_STARTED. In any other status only the reset runs, and the black cover stays
    /// up.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus().ToString());
        // Must run first: it zeroes the amounts and rebuilds charIDList and foodIDList, which the
        // setup methods index into.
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
        // The coroutine waits 0.1 s before calling InitializeQuestion, so the game status is read
        // at that later moment.
        StartCoroutine(StartInteractiveTutorialAnimation());
    }
    /// <summary>
    /// Reached from the continue button after the tutorial; StartGame belongs to the base class.
    /// </summary>
    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        StartGame();

    }

    /// <summary>
    /// Hides the controls so the answer cannot be sent twice while the result plays. It then
    /// rebuilds the number from the scroller pair chosen by difficulty and compares it with
    /// totalAnswer.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        OnOffButtons(false);

        // Cleared first so a previous correct result does not carry over.
        isCorrect = false;

        int userAnswer = 0;

        // Difficulty 1 reads the scrollers under the Null display and every other difficulty reads
        // the equation pair, matching the pair OnOffButtons enabled.
        if (int.Parse(currentQuestionClass.difficulty) == 1)
        {
            int num1 = nullNumScrollValue1Script.ReturnCurrentValue();
            int num10 = nullNumScrollValue10Script.ReturnCurrentValue() * 10;
            // The tens value times ten plus the ones value; scrollers at 3 and 7 give 30 + 7 = 37.
            userAnswer = num1 + num10;
        }
        else
        {
            int num1 = equationNumScrollValue1Script.ReturnCurrentValue();
            int num10 = equationNumScrollValue10Script.ReturnCurrentValue() * 10;
            userAnswer = num1 + num10;
        }

        if (userAnswer == totalAnswer)
        {
            isCorrect = true;
        }

        userAnswerString = userAnswer.ToString();

        Debug.Log("user answer: " + userAnswerString);

        // In any other status the answer is computed, but nothing further happens.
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
    /// Sets up the next question directly, with no transition of its own.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");

        InitializeQuestion();
    }

    /// <summary>
    /// Builds five fixed questions. Difficulties 1 and 2 hold single counts in the used_object
    /// fields, while difficulties 3 to 5 hold "amount, ratio" pairs that SetUpDifficulty345 splits
    /// at the comma. The expected answers are 1 (Null), 3 + 4 = 7, 3*10 - 4*5 = 10, 2*3 + 4*1 = 10
    /// and 3*10 - 4*2 = 22.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        // Recreated on each call; the five question objects are shared fields, so a repeat call
        // overwrites the same objects instead of adding new ones.
        dummyQuestionList = new List<ResponseQuestion_P309>();

        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question = "What is the total number of";
        dummyQuestion1.used_object_1 = "1";
        dummyQuestion1.used_object_2 = "4";
        dummyQuestion1.question_type = "Null";

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question = "What is the total number of";
        dummyQuestion2.used_object_1 = "3";
        dummyQuestion2.used_object_2 = "4";
        dummyQuestion2.question_type = "Add";

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question = "What is the total number of";
        dummyQuestion3.used_object_1 = "3, 10";
        dummyQuestion3.used_object_2 = "4, 5";
        dummyQuestion3.question_type = "Sub";

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "What is the total number of";
        dummyQuestion4.used_object_1 = "2, 3";
        dummyQuestion4.used_object_2 = "4, 1";
        dummyQuestion4.question_type = "Add";

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.question = "What is the total number of";
        dummyQuestion5.used_object_1 = "3, 10";
        dummyQuestion5.used_object_2 = "4, 2"; 
        dummyQuestion5.question_type = "Sub"; 

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);

    }

    #endregion

    #region UnityClassImplementation
    void Update()
    {

    }

    void FixedUpdate()
    {

    }

    public void OnClickTapAnywhereContainer()
    {

        // Acts only while step 0 is showing, so taps at any other time do nothing. Enabling the
        // controls reads the dummy question's difficulty, which the tutorial setup has loaded by
        // then.
        if (tutorialStepObjectList[0].activeSelf)
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
            // Step 0 (Tap anywhere) -> 1 (well done, select number here..)
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            tapAnywhereContainer.SetActive(false);
            OnOffButtons(true);
        }
    }

    /// <summary>
    /// Leaves the tutorial by hiding all of its objects, then hands over to ProceedToPlayingGame.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        isInteractiveTutorial = false;
        OnOffAllInteractiveTutorialObjects(false);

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
    /// Steps a digit label up with wrap-around, so 9 becomes 0. The label text must parse as an
    /// integer, or Int32.Parse throws FormatException.
    /// </summary>
    public void OnClickDigitUpButton(GameObject in_labelObject)
    {
        int intValue = Int32.Parse(in_labelObject.GetComponent<UILabel>().text);

        intValue = intValue + 1;
        if (intValue > 9)
        {
            intValue = 0;
        }

        in_labelObject.GetComponent<UILabel>().text = intValue.ToString();
    }

    /// <summary>
    /// Steps a digit label down with wrap-around, so 0 becomes 9; the same parse requirement
    /// applies.
    /// </summary>
    public void OnClickDigitDownButton(GameObject in_labelObject)
    {
        int intValue = Int32.Parse(in_labelObject.GetComponent<UILabel>().text);

        intValue = intValue - 1;
        if (intValue < 0)
        {
            intValue = 9;
        }

        in_labelObject.GetComponent<UILabel>().text = intValue.ToString();
    }

    /// <summary>
    /// Hides the submit button at once while a scroller is being dragged.
    /// </summary>
    public void OnDraggingScrollBar()
    {
        isDraggingScrollBar = true;
        TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
    }

    /// <summary>
    /// The button comes back only after StartOnSubmitButtonAnimation's 0.5 s delay, and only if no
    /// new drag has started in between.
    /// </summary>
    public void OnReleaseScrollBar()
    {
        isDraggingScrollBar = false;
        StartCoroutine(StartOnSubmitButtonAnimation());
    }
    #endregion


    #region PrivateFunction

    /// <summary>
    /// useDummyData must be set before GetCurrentQuestion runs, because that method reads it to
    /// choose the dummy list.
    /// </summary>
    void SetUpDummyQuestion()
    {
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion();

        SetUpQuestionDetail();
    }

    /// <summary>
    /// Same as the dummy path, but switches GetCurrentQuestion back to the deserialized questions.
    /// </summary>
    void SetUpRealQuestion()
    {
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    /// <summary>
    /// Dispatches on the difficulty string to fill the tables and totalAnswer, then splits
    /// totalAnswer into digits for the correct-answer panel.
    /// </summary>
    void SetUpQuestionDetail()
    {
        Debug.Log("food1: " + currentQuestionClass.used_object_1
                      + "; food2: " + currentQuestionClass.used_object_2
                      + "; type: " + currentQuestionClass.question_type);

        // An unknown difficulty only logs, so totalAnswer stays at the 0 set by
        // ResetObjectsBeforeQuestion and no tables are shown.
        switch (currentQuestionClass.difficulty)
        {
            case "1":
                SetUpDifficulty1();
                break;
            case "2":
                SetUpDifficulty2();
                break;
            case "3":
            case "4":
            case "5":
                SetUpDifficulty345();
                break;
            default:
                Debug.Log("error in set up question");
                break;
        }

        // UI ANS
        int realAnswerValue1 = totalAnswer % 10;
        // Together with the ones digit above, a total of 37 gives 7 and 3. C# % and / keep the
        // sign, so a negative total such as -14 gives -4 and -1, and a total of 100 or more gives
        // a tens value above 9.
        int realAnswerValue10 = totalAnswer / 10;
        realAnswerValue1LabelClass.text = realAnswerValue1.ToString();
        realAnswerValue10LabelClass.text = realAnswerValue10.ToString();

        Debug.Log("total answer: " + totalAnswer.ToString() + ", realAnswerValue1: " + realAnswerValue1.ToString() + ", realAnswerValue10: " + realAnswerValue10.ToString());
    }

    /// <summary>
    /// Fills charIDList and foodIDList each with 0, 1, 2 and 3 in random order. It draws
    /// Random.Range(0, 4), which excludes the maximum and so yields 0 to 3, keeps only values not
    /// yet present, and stops each loop once four distinct values are in.
    /// </summary>
    void SetUpRandomCharacterAndFood()
    {
        //USE THIS TO random number without repeating number

        int charIDCount = 0;
        int foodIDCount = 0;
        // New lists on each call, so the Contains checks start empty.
        charIDList = new List<int>();
        foodIDList = new List<int>();

        do
        {
            int randomValue = UnityEngine.Random.Range(0, 4);
            if (!charIDList.Contains(randomValue))
            {
                charIDList.Add(randomValue);
                charIDCount = charIDCount + 1;
            }
        } while (charIDCount < 4);

        do
        {
            int randomValue = UnityEngine.Random.Range(0, 4);
            if (!foodIDList.Contains(randomValue))
            {
                foodIDList.Add(randomValue);
                foodIDCount = foodIDCount + 1;
            }
        } while (foodIDCount < 4);
    }

    /// <summary>
    /// Fills three tables from the first three IDs in each list, then moves them into one of five
    /// fixed arrangements of the stored slots. Random.Range(1, 6) yields 1 to 5, so the default
    /// case is never reached.
    /// </summary>
    void SetUpNormalTables(int in_food1Amount, int in_food2Amount, int in_food3Amount)
    {
        int randomPosition = UnityEngine.Random.Range(1, 6);
        normalFoodParent.SetActive(true);
        // Table 1 gets food 1's amount, table 2 gets food 2's, and table 3 gets the random filler.
        normalTable1Script.SetUpTableDetail(in_food1Amount, charIDList[0], foodIDList[0]);
        normalTable2Script.SetUpTableDetail(in_food2Amount, charIDList[1], foodIDList[1]);
        normalTable3Script.SetUpTableDetail(in_food3Amount, charIDList[2], foodIDList[2]);

        switch (randomPosition)
        {
            case 1:
                normalTable1.transform.localPosition = normalTable1Position;
                normalTable2.transform.localPosition = normalTable2Position;
                normalTable3.transform.localPosition = normalTable3Position;
                break;
            case 2:
                normalTable1.transform.localPosition = normalTable3Position;
                normalTable2.transform.localPosition = normalTable2Position;
                normalTable3.transform.localPosition = normalTable1Position;
                break;
            case 3:
                normalTable1.transform.localPosition = normalTable3Position;
                normalTable2.transform.localPosition = normalTable1Position;
                normalTable3.transform.localPosition = normalTable2Position;
                break;
            case 4:
                normalTable1.transform.localPosition = normalTable2Position;
                normalTable2.transform.localPosition = normalTable1Position;
                normalTable3.transform.localPosition = normalTable3Position;
                break;
            case 5:
                normalTable1.transform.localPosition = normalTable1Position;
                normalTable2.transform.localPosition = normalTable3Position;
                normalTable3.transform.localPosition = normalTable2Position;
                break;
            default:
                Debug.Log("error in set up question position 3 input");
                break;
        }
    }

    /// <summary>
    /// Four-table counterpart of SetUpNormalTables that also passes ratios; Random.Range(1, 9)
    /// picks one of eight arrangements, numbered 1 to 8.
    /// </summary>
    void SetUpEquationTables(int in_food1Amount, int in_food2Amount, int in_food3Amount, int in_food4Amount,
                          int in_ratio1, int in_ratio2, int in_ratio3, int in_ratio4)
    {
        int randomPosition = UnityEngine.Random.Range(1, 9);
        ratioFoodParent.SetActive(true);
        ratioTable1Script.SetUpTableDetail(in_food1Amount, in_ratio1, charIDList[0], foodIDList[0]);
        ratioTable2Script.SetUpTableDetail(in_food2Amount, in_ratio2, charIDList[1], foodIDList[1]);
        ratioTable3Script.SetUpTableDetail(in_food3Amount, in_ratio3, charIDList[2], foodIDList[2]);
        ratioTable4Script.SetUpTableDetail(in_food4Amount, in_ratio4, charIDList[3], foodIDList[3]);

        // In every case, each table's UIPanel depth is 5 plus the number of the slot it lands in:
        // slot 1 gets 6 and slot 4 gets 9, so later slots draw on top. Case 2, for example, puts
        // table 1 in slot 4 with depth 9. Keep this rule when changing an arrangement.
        switch (randomPosition)
        {
            case 1:
                ratioTable1.transform.localPosition = ratioTable1Position;
                ratioTable2.transform.localPosition = ratioTable2Position;
                ratioTable3.transform.localPosition = ratioTable3Position;
                ratioTable4.transform.localPosition = ratioTable4Position;

                ratioTable1.GetComponent<UIPanel>().depth = 6;
                ratioTable2.GetComponent<UIPanel>().depth = 7;
                ratioTable3.GetComponent<UIPanel>().depth = 8;
                ratioTable4.GetComponent<UIPanel>().depth = 9;
                break;
            case 2:
                ratioTable1.transform.localPosition = ratioTable4Position;
                ratioTable2.transform.localPosition = ratioTable3Position;
                ratioTable3.transform.localPosition = ratioTable2Position;
                ratioTable4.transform.localPosition = ratioTable1Position;

                ratioTable1.GetComponent<UIPanel>().depth = 9;
                ratioTable2.GetComponent<UIPanel>().depth = 8;
                ratioTable3.GetComponent<UIPanel>().depth = 7;
                ratioTable4.GetComponent<UIPanel>().depth = 6;
                break;
            case 3:
                ratioTable1.transform.localPosition = ratioTable1Position;
                ratioTable2.transform.localPosition = ratioTable3Position;
                ratioTable3.transform.localPosition = ratioTable2Position;
                ratioTable4.transform.localPosition = ratioTable4Position;

                ratioTable1.GetComponent<UIPanel>().depth = 6;
                ratioTable2.GetComponent<UIPanel>().depth = 8;
                ratioTable3.GetComponent<UIPanel>().depth = 7;
                ratioTable4.GetComponent<UIPanel>().depth = 9;
                break;
            case 4:
                ratioTable1.transform.localPosition = ratioTable2Position;
                ratioTable2.transform.localPosition = ratioTable4Position;
                ratioTable3.transform.localPosition = ratioTable1Position;
                ratioTable4.transform.localPosition = ratioTable3Position;

                ratioTable1.GetComponent<UIPanel>().depth = 7;
                ratioTable2.GetComponent<UIPanel>().depth = 9;
                ratioTable3.GetComponent<UIPanel>().depth = 6;
                ratioTable4.GetComponent<UIPanel>().depth = 8;
                break;
            case 5:
                ratioTable1.transform.localPosition = ratioTable3Position;
                ratioTable2.transform.localPosition = ratioTable2Position;
                ratioTable3.transform.localPosition = ratioTable1Position;
                ratioTable4.transform.localPosition = ratioTable4Position;

                ratioTable1.GetComponent<UIPanel>().depth = 8;
                ratioTable2.GetComponent<UIPanel>().depth = 7;
                ratioTable3.GetComponent<UIPanel>().depth = 6;
                ratioTable4.GetComponent<UIPanel>().depth = 9;
                break;
            case 6:
                ratioTable1.transform.localPosition = ratioTable2Position;
                ratioTable2.transform.localPosition = ratioTable1Position;
                ratioTable3.transform.localPosition = ratioTable4Position;
                ratioTable4.transform.localPosition = ratioTable3Position;

                ratioTable1.GetComponent<UIPanel>().depth = 7;
                ratioTable2.GetComponent<UIPanel>().depth = 6;
                ratioTable3.GetComponent<UIPanel>().depth = 9;
                ratioTable4.GetComponent<UIPanel>().depth = 8;
                break;
            case 7:
                ratioTable1.transform.localPosition = ratioTable2Position;
                ratioTable2.transform.localPosition = ratioTable1Position;
                ratioTable3.transform.localPosition = ratioTable3Position;
                ratioTable4.transform.localPosition = ratioTable4Position;

                ratioTable1.GetComponent<UIPanel>().depth = 7;
                ratioTable2.GetComponent<UIPanel>().depth = 6;
                ratioTable3.GetComponent<UIPanel>().depth = 8;
                ratioTable4.GetComponent<UIPanel>().depth = 9;
                break;
            case 8:
                ratioTable1.transform.localPosition = ratioTable4Position;
                ratioTable2.transform.localPosition = ratioTable1Position;
                ratioTable3.transform.localPosition = ratioTable2Position;
                ratioTable4.transform.localPosition = ratioTable3Position;

                ratioTable1.GetComponent<UIPanel>().depth = 9;
                ratioTable2.GetComponent<UIPanel>().depth = 6;
                ratioTable3.GetComponent<UIPanel>().depth = 7;
                ratioTable4.GetComponent<UIPanel>().depth = 8;
                break;
            default:
                Debug.Log("error in set up question position 4 input");
                break;
        }
    }

    /// <summary>
    /// Maps food IDs 0 to 3 to the cupcake, salad, ham and sandwich sprites. Any other ID leaves
    /// the current sprite in place, and MakePixelPerfect is applied either way.
    /// </summary>
    void SetUpFoodIconSprite(int in_foodID, UI2DSprite in_foodIconObject)
    {
        switch (in_foodID)
        {
            case 0:
                in_foodIconObject.sprite2D = cupcakeSprite;
                break;
            case 1:
                in_foodIconObject.sprite2D = saladSprite;
                break;
            case 2:
                in_foodIconObject.sprite2D = hamSprite;
                break;
            case 3:
                in_foodIconObject.sprite2D = sandwishSprite;
                break;
        }
        in_foodIconObject.MakePixelPerfect();
    }

    /// <summary>
    /// Computes totalAnswer from the question type and shows the matching question display. Add
    /// sums amount times ratio for both foods, so dummy question 4 gives 2*3 + 4*1 = 10.
    /// Difficulties 1 and 2 pass ratio 1, so Add there is a plain sum such as 3 + 4 = 7. An unknown
    /// type only logs and shows no question display.
    /// </summary>
    void SetUpQuestionLabelAndAnswer(int in_amount1, int in_amount2, int in_ratio1, int in_ratio2, string in_type)
    {
        switch (in_type)
        {
            case "Null":
                // Only amount 1 counts; amount 2 and both ratios are ignored for this type.
                totalAnswer = in_amount1;
                questionDisplayNullParent.SetActive(true);
                nullQuestionLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.question);
                // The icon uses foodIDList[0], the same food as table 1, which holds amount 1.
                SetUpFoodIconSprite(foodIDList[0], nullFoodIconSpriteClass);
                break;

            case "Add":
                totalAnswer = in_amount1 * in_ratio1 + in_amount2 * in_ratio2;
                equationIconSpriteClass.sprite2D = addSprite;
                questionDisplayEquationParent.SetActive(true);
                equationQuestionLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.question);
                SetUpFoodIconSprite(foodIDList[0], equationFoodIcon1SpriteClass);
                SetUpFoodIconSprite(foodIDList[1], equationFoodIcon2SpriteClass);
                break;

            // The type strings "Sub" and "Subtract" reach this branch, and the result can be
            // negative when the second product is larger, e.g. 2*3 - 4*5 = -14.
            case "Sub":
            case "Subtract":
                totalAnswer = in_amount1 * in_ratio1 - in_amount2 * in_ratio2;
                equationIconSpriteClass.sprite2D = subSprite;
                questionDisplayEquationParent.SetActive(true);
                equationQuestionLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.question);
                SetUpFoodIconSprite(foodIDList[0], equationFoodIcon1SpriteClass);
                SetUpFoodIconSprite(foodIDList[1], equationFoodIcon2SpriteClass);
                break;

            default:
                Debug.Log("error calculate total answer: " + in_type);
                break;
        }

    }

    /// <summary>
    /// Parses each whole string as an integer, so the used_object fields for this difficulty must
    /// be a single number, or FormatException is thrown. Table 3 gets a random filler from 1 to 9.
    /// </summary>
    void SetUpDifficulty1()
    {
        Debug.Log("set up diff 1");
        food1Amount = Int32.Parse(currentQuestionClass.used_object_1);
        food2Amount = Int32.Parse(currentQuestionClass.used_object_2);
        food3Amount = UnityEngine.Random.Range(1, 10);

        SetUpQuestionLabelAndAnswer(food1Amount, food2Amount, 1, 1, currentQuestionClass.question_type);
        SetUpNormalTables(food1Amount, food2Amount, food3Amount);
        Debug.Log("diff 1, food1: " + food1Amount.ToString() + ", food2: " + food2Amount.ToString() + ", food3: " + food3Amount.ToString());
    }

    /// <summary>
    /// Same steps as SetUpDifficulty1 apart from the log text; the question type decides whether
    /// one food or both count.
    /// </summary>
    void SetUpDifficulty2()
    {
        Debug.Log("set up diff 2");
        food1Amount = Int32.Parse(currentQuestionClass.used_object_1);
        food2Amount = Int32.Parse(currentQuestionClass.used_object_2);
        food3Amount = UnityEngine.Random.Range(1, 10);

        SetUpQuestionLabelAndAnswer(food1Amount, food2Amount, 1, 1, currentQuestionClass.question_type);
        SetUpNormalTables(food1Amount, food2Amount, food3Amount);
        Debug.Log("diff 2, food1: " + food1Amount.ToString() + ", food2: " + food2Amount.ToString() + ", food3: " + food3Amount.ToString());
    }

    /// <summary>
    /// Splits each used_object field at the comma into amount and ratio, so "3, 10" becomes "3" and
    /// " 10", and strips spaces before parsing. A field with no comma has no index 1, and reading
    /// it throws IndexOutOfRangeException. Filler ratios are 2 to 5 for difficulties 3 and 4 and 6
    /// to 10 for difficulty 5.
    /// </summary>
    void SetUpDifficulty345()
    {
        Debug.Log("set up diff 3,4,5");
        string[] param1 = currentQuestionClass.used_object_1.Split(',');
        string[] param2 = currentQuestionClass.used_object_2.Split(',');
        Debug.Log("param1 count: " + param1.Length + ", param2 count: " + param2.Length);
        RemoveEmptySpace(param1);
        RemoveEmptySpace(param2);
        food1Amount = Int32.Parse(param1[0]);
        food1Ratio = Int32.Parse(param1[1]);
        food2Amount = Int32.Parse(param2[0]);
        food2Ratio = Int32.Parse(param2[1]);

        // Fillers from 1 to 4 for tables 3 and 4; they are displayed but never enter totalAnswer.
        food3Amount = UnityEngine.Random.Range(1, 5);
        food4Amount = UnityEngine.Random.Range(1, 5);

        if (currentQuestionClass.difficulty == "3" || currentQuestionClass.difficulty == "4")
        {
            food3Ratio = UnityEngine.Random.Range(2, 6);
            food4Ratio = UnityEngine.Random.Range(2, 6);
        }
        else if (currentQuestionClass.difficulty == "5")
        {
            food3Ratio = UnityEngine.Random.Range(6, 11);
            food4Ratio = UnityEngine.Random.Range(6, 11);
        }

        SetUpQuestionLabelAndAnswer(food1Amount, food2Amount, food1Ratio, food2Ratio, currentQuestionClass.question_type);
        SetUpEquationTables(food1Amount, food2Amount, food3Amount, food4Amount, food1Ratio, food2Ratio, food3Ratio, food4Ratio);
        Debug.Log("diff 345, food1: " + food1Amount.ToString() + ", food2: " + food2Amount.ToString()
                      + ", food3: " + food3Amount.ToString() + ", food4: " + food4Amount.ToString());
    }

    /// <summary>
    /// Removes every space inside each entry and writes the result back into the same array, so the
    /// caller's array holds the trimmed strings afterward.
    /// </summary>
    void RemoveEmptySpace(string[] in_stringArray)
    {
        for (int i = 0; i < in_stringArray.Length; i++)
        {
            in_stringArray[i] = in_stringArray[i].Replace(" ", string.Empty);
        }

    }

    /// <summary>
    /// Clears the per-question fields, hides all tables and question displays, and resets the
    /// scrollers. It shrinks the correct-answer panel to zero so its later bounce tween grows from
    /// nothing, draws new character and food orders, and raises the black cover at full size for
    /// the next reveal.
    /// </summary>
    void ResetObjectsBeforeQuestion()
    {
        userAnswerString = String.Empty;
        food1Amount = 0;
        food1Ratio = 0;
        food2Amount = 0;
        food2Ratio = 0;
        food3Amount = 0;
        food3Ratio = 0;
        food4Amount = 0;
        food4Ratio = 0;
        totalAnswer = 0;
        normalFoodParent.SetActive(false);
        ratioFoodParent.SetActive(false);
        normalTable1Script.OffAllCharactersAndFoods();
        normalTable2Script.OffAllCharactersAndFoods();
        normalTable3Script.OffAllCharactersAndFoods();
        ratioTable1Script.OffAllCharactersAndFoods();
        ratioTable2Script.OffAllCharactersAndFoods();
        ratioTable3Script.OffAllCharactersAndFoods();
        ratioTable4Script.OffAllCharactersAndFoods();
        nullNumScrollValue1Script.ResetNumberScroll();
        nullNumScrollValue10Script.ResetNumberScroll();
        equationNumScrollValue1Script.ResetNumberScroll();
        equationNumScrollValue10Script.ResetNumberScroll();
        realAnswerDisplayObject.SetActive(false);
        realAnswerDisplayObject.transform.localScale = Vector3.zero;
        questionDisplayNullParent.SetActive(false);
        questionDisplayEquationParent.SetActive(false);
        SetUpRandomCharacterAndFood();
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    void ResetQuestion()
    {
    }

    /// <summary>
    /// After a wrong tutorial attempt, clears the stored answer and re-enables the controls so the
    /// player can retry the same question; the scrollers keep their values.
    /// </summary>
    void ResetQuestionForTutorial()
    {
        userAnswerString = String.Empty;
        OnOffButtons(true);
    }

    /// <summary>
    /// Turning on shows the submit button and only the scroller pair for the current difficulty
    /// (difficulty 1 uses the Null pair, any other the equation pair), so a question must be
    /// loaded. Turning off hides the button and all four scrollers without reading the question.
    /// </summary>
    void OnOffButtons(bool in_isOn)
    {
        if (in_isOn)
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
            if (Int32.Parse(currentQuestionClass.difficulty) == 1)
            {
                nullNumScrollValue1Script.OnOffScrollObject(true);
                nullNumScrollValue10Script.OnOffScrollObject(true);
            }
            else
            {
                equationNumScrollValue1Script.OnOffScrollObject(true);
                equationNumScrollValue10Script.OnOffScrollObject(true);
            }
        }
        else
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
            nullNumScrollValue1Script.OnOffScrollObject(false);
            nullNumScrollValue10Script.OnOffScrollObject(false);
            equationNumScrollValue1Script.OnOffScrollObject(false);
            equationNumScrollValue10Script.OnOffScrollObject(false);
        }
    }

    /// <summary>
    /// Only false has an effect; passing true leaves every object as it is, so
    /// RunAnimationOfInitializingTutorialQuestion enables the parent, the step and the highlights
    /// itself.
    /// </summary>
    void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
    {
        if (!in_isOnOff)
        {
            tutorialMainParent.SetActive(false);
            tapAnywhereContainer.SetActive(false);
            foreach (GameObject gameObject in tutorialStepObjectList)
            {
                gameObject.SetActive(false);
            }

            foreach (GameObject gameObject in highlightObjectList)
            {
                gameObject.SetActive(false);
            }
        }
    }

    #endregion

    #region Animation
    /// <summary>
    /// Waits 0.5 s, then shows the submit button only if the player is not dragging again.
    /// </summary>
    IEnumerator StartOnSubmitButtonAnimation()
    {
        yield return new WaitForSeconds(0.5f);
        if (!isDraggingScrollBar)
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
        }
    }

    /// <summary>
    /// Sets the tutorial flag and covers the screen before InitializeQuestion picks the dummy path.
    /// </summary>
    IEnumerator StartInteractiveTutorialAnimation()
    {
        isInteractiveTutorial = true;
        blackCoverSpriteObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        InitializeQuestion();
    }

    /// <summary>
    /// Reveals the table area and plays the food animation on the three normal tables. About 1.5 s
    /// later it shows tutorial step 0, its label, the highlights and the tap-anywhere catcher; the
    /// controls stay off until that tap.
    /// </summary>
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0f, 0f, 0f));
        yield return new WaitForSeconds(0.5f);
        normalTable1Script.PlayFoodInAnimation();
        normalTable2Script.PlayFoodInAnimation();
        normalTable3Script.PlayFoodInAnimation();
        yield return new WaitForSeconds(1.5f);
        OnOffAllInteractiveTutorialObjects(true);
        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);

        foreach (GameObject gameObject in highlightObjectList)
        {
            gameObject.SetActive(true);
        }

        tapAnywhereContainer.SetActive(true);
    }

    /// <summary>
    /// A correct answer moves from step 1 to step 2 and plays the win sound. A wrong answer shows
    /// the retry text for about 1 s, re-enables the controls, then restores the step 1 instructions
    /// a second later.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        if (isCorrect)
        {
            yield return new WaitForSeconds(0.5f);
            tutorialStepObjectList[1].SetActive(false);
            tutorialStepObjectList[2].SetActive(true);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
            yield return new WaitForSeconds(1.0f);
            ResetQuestionForTutorial();
            yield return new WaitForSeconds(1.0f);
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
        }
    }

    /// <summary>
    /// Shrinks the cover and plays the food animation on the normal tables for difficulties below
    /// 3, or on the ratio tables otherwise. The controls are enabled 1.5 s later.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(0f, 0f, 0f));
        yield return new WaitForSeconds(0.5f);
        if (Int32.Parse(currentQuestionClass.difficulty) < 3)
        {
            normalTable1Script.PlayFoodInAnimation();
            normalTable2Script.PlayFoodInAnimation();
            normalTable3Script.PlayFoodInAnimation();
        }
        else
        {
            ratioTable1Script.PlayFoodInAnimation();
            ratioTable2Script.PlayFoodInAnimation();
            ratioTable3Script.PlayFoodInAnimation();
            ratioTable4Script.PlayFoodInAnimation();
        }
        yield return new WaitForSeconds(1.5f);
        OnOffButtons(true);
    }

    /// <summary>
    /// Plays each table's result animation, then either celebrates or shows the correct-answer
    /// panel and updates the progress bar. It records a JsonAnswer holding the question id, the
    /// dialed answer and a correct flag of "1" or "0".
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + userAnswerString);
        JsonAnswer userAnswer = new JsonAnswer();

        if (Int32.Parse(currentQuestionClass.difficulty) < 3)
        {
            normalTable1Script.PlayResultAnimation(isCorrect);
            normalTable2Script.PlayResultAnimation(isCorrect);
            normalTable3Script.PlayResultAnimation(isCorrect);
        }
        else
        {
            ratioTable1Script.PlayResultAnimation(isCorrect);
            ratioTable2Script.PlayResultAnimation(isCorrect);
            ratioTable3Script.PlayResultAnimation(isCorrect);
            ratioTable4Script.PlayResultAnimation(isCorrect);
        }

        yield return new WaitForSeconds(0.5f);

        if (isCorrect)
        {
            sfxAudioSource.PlayOneShot(yayAudio);
            yield return new WaitForSeconds(1.5f);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);
            // The correct count rises only on this path, before SetUserScore reads it below.
            UpdateCurrentQuestionInProgressBar(true, String.Empty, String.Empty);
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
        }
        else
        {
            sfxAudioSource.PlayOneShot(booAudio);
            realAnswerDisplayObject.SetActive(true);
            // Grows the panel from the zero scale set in ResetObjectsBeforeQuestion.
            TweenScale.Begin(realAnswerDisplayObject, 0.2f, Vector3.one).method = UITweener.Method.BounceIn;
            yield return new WaitForSeconds(2.0f);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
            ShowWrong();
            yield return new WaitForSeconds(1.5f);
            UpdateCurrentQuestionInProgressBar(false, String.Empty, String.Empty);
            userAnswer.correct = "0";
        }

        yield return new WaitForSeconds(0.5f);
        // Covers the screen again so the next question's setup happens out of sight.
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1f, 1f, 1f));

        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;

        AddUserAnswerIntoList(userAnswer);
        // Score is the correct count times 1000, so 4 correct answers give "4000".
        SetUserScore((GetUserCorrectCount() * 1000).ToString());

        yield return new WaitForSeconds(1.0f);
        // In accuracy mode a wrong answer resets the correct count and ends the game; every other
        // case moves on to the next question.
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

    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    #endregion

    #region InteractiveFunction

    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }
    #endregion

    // Data struct CLASS
    public class JsonResponse_P309 : JsonResponse
    {

        /// <summary>
        /// Redeclared with new so the data is read through the P309 types, which is how
        /// GetCurrentQuestion reaches the extra question fields.
        /// </summary>
        public new ResponseData_P309 data { get; set; }

    }

    /// <summary>
    /// Carries the question list typed as ResponseQuestion_P309.
    /// </summary>
    public class ResponseData_P309 : ResponseData
    {

        /// <summary>
        /// Indexed with GetCurrentQuestionIndex when real questions are in use.
        /// </summary>
        public new List<ResponseQuestion_P309> questions { get; set; }
    }

    public class ResponseQuestion_P309 : ResponseQuestion
    {

        /// <summary>
        /// For difficulties 1 and 2 a single integer count; for difficulties 3 to 5 an "amount,
        /// ratio" pair such as "3, 10".
        /// </summary>
        public string used_object_1;
        public string used_object_2;
        /// <summary>
        /// Chooses the formula in SetUpQuestionLabelAndAnswer: "Null", "Add", "Sub" or "Subtract".
        /// </summary>
        public string question_type;

    }
}
