/*
 * Runs a math round in which the player taps number cards onto a hanging plate until the cards add
 * up to the value of the expression shown at the top, then submits. Questions come from JSON
 * deserialized into the nested types in normal play, or from five built-in questions during the
 * tutorial, and the useDummyData flag picks the source. Each question is reset, set up (options
 * parsed, sorted, placed at shuffled positions, and a pair or triple that sums to the answer is
 * searched for), then animated in. Taps and submit lead to a coroutine that shows success or
 * failure and, in normal play, records the answer and score before moving on. Shared fields such
 * as userAnswerList, userAnswerTotal, optionValueList and isGaming carry state between tap
 * handlers and coroutines, so a reset method runs before each new question or retry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using Newtonsoft.Json;
using UnityEngine;

public class P02_GameManager_107 : GameManager_ZapZapMath
{
    
    /// <summary>
    /// The tutorial code turns entries 0 and 1 on and off by index, so the list needs at least two
    /// entries. Entry 0 holds the instructions and entry 1 is the step shown after it.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    /// <summary>
    /// Shown while the tutorial question is on screen. OffAllInteractiveTutorialObjects hides them
    /// again.
    /// </summary>
    public List<GameObject> highlightObjectList = new List<GameObject>();
    
    private JsonResponse_P107 questionData;

    /// <summary>
    /// These strings are passed through GameSetting.GetLocalizedString before they reach a label.
    /// </summary>
    private string storyTextArray = "Mathling! We need your help to transport the sand construction!";
    private string tutorialText1_NT = "Using the cards below, make the correct amount of sand that you see at the top and tap Submit.";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

    private ResponseQuestion_P107 dummyQuestion1 = new ResponseQuestion_P107();
    private ResponseQuestion_P107 dummyQuestion2 = new ResponseQuestion_P107();
    private ResponseQuestion_P107 dummyQuestion3 = new ResponseQuestion_P107();
    private ResponseQuestion_P107 dummyQuestion4 = new ResponseQuestion_P107();
    private ResponseQuestion_P107 dummyQuestion5 = new ResponseQuestion_P107();

    /// <summary>
    /// Built by GenerateDummyQuestions in OnStart. During the tutorial GetCurrentQuestion indexes
    /// it with the current question index.
    /// </summary>
    private List<ResponseQuestion_P107> dummyQuestionList; 
    
    
    /// <summary>
    /// The question in play. Its id is copied into the recorded answer when a normal-play answer is
    /// submitted.
    /// </summary>
    private ResponseQuestion_P107 currentQuestionClass = new ResponseQuestion_P107();
    private int tutorialIndex;
    
    public UILabel storyLabelClass;
    public UILabel continueGameLabelClass;
    
    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;
    
    /// <summary>
    /// Set in OnAnswerSubmitted. The submit coroutines read it, and so does the accuracy-mode check
    /// that decides whether the game ends.
    /// </summary>
    public bool isCorrect;
    
    public int currentQuestionId;

    public GameObject resetButtonObject;
    public GameObject submitButtonObject;
    
    /// <summary>
    /// Built only at submit as each chosen value followed by ", ". Choosing 90 then 260 gives "90,
    /// 260, ". It is stored as the answer text.
    /// </summary>
    public string userAnswerString;
    
    public UILabel questionLabelClass;
    
    /// <summary>
    /// Set by SetUpQuestionDetail to 3, 4, 5 or 6. It limits how many option cards are filled and
    /// placed on screen.
    /// </summary>
    public int totalOptionAmount;

    /// <summary>
    /// optionObjectArray holds the cards the player taps. loadedOptionObjectArray holds the cards
    /// drawn on the plate, filled in the order the player taps.
    /// </summary>
    public GameObject[] optionObjectArray = new GameObject[6];
    public GameObject[] loadedOptionObjectArray = new GameObject[6];
    private P02_OptionScript_107[] optionScriptArray = new P02_OptionScript_107[6];
    private P02_OptionScript_107[] loadedOptionScriptArray = new P02_OptionScript_107[6];
    
    /// <summary>
    /// optionValueList holds the current question's option values, sorted ascending. userAnswerList
    /// holds the values the player has tapped, in tap order, including repeats.
    /// </summary>
    private List<int> optionValueList = new List<int>();
    private List<int> userAnswerList = new List<int>();

    public int questionAnswer;

    private int userAnswerTotal;
    
    /// <summary>
    /// Index of the next loaded-card slot on the plate. It is zeroed by every reset method.
    /// </summary>
    private int userChosenOptionCount;
    
    private int conditionSprite1Value;
    private int conditionSprite2Value;
    private int conditionSprite3Value;
    private int conditionSprite4Value;

    /// <summary>
    /// A permutation of 0..totalOptionAmount-1 made by GenerateRandomPositionID. Entry i is the
    /// screen position for the i-th smallest option.
    /// </summary>
    private int[] randomOptionArrangement;

    public GameObject plateObject;
    public GameObject loadedObjectPlateParent;
    
    public AudioClip hookInAudio;
    public AudioClip plateFallDownAudio;
    public AudioClip putOptionAudio;
    public AudioClip minerAngryAudio;

    /// <summary>
    /// Three cards that reveal a correct combination after a wrong answer. Only the first
    /// totalAnswerValue of them are switched on.
    /// </summary>
    public GameObject[] answerOptionObjectArray = new GameObject[3];
    private P02_OptionScript_107[] answerOptionScriptArray = new P02_OptionScript_107[3];
    
    public GameObject blackCoverSpriteObject;
    
    /// <summary>
    /// Filled by RunCheckAnswerOptionCoroutine. totalAnswerValue is 2 or 3 when a combination is
    /// found, and answerValue3 stays 0 when the combination is a pair.
    /// </summary>
    private int answerValue1;
    private int answerValue2;
    private int answerValue3;
    private int totalAnswerValue;
    private bool isFoundAnswerValues;
    /// <summary>
    /// Mirrors the last OnOffButtons call. OnClickSubmitButton ignores presses while it is false,
    /// which blocks submits during animations.
    /// </summary>
    private bool isGaming;
    
    public AudioSource sfxAudioSource;
    
    /// <summary>
    /// Captured in OnStart so resets and tweens can return the plates to where they were placed in
    /// the scene.
    /// </summary>
    private Vector3 initialPlatePosition;
    private Vector3 initialLoadedObjectPlatePosition;
    
    /// <summary>
    /// Called by the base class with the downloaded JSON. The nested JsonResponse_P107 types define
    /// the shape it expects.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        this.questionData = JsonConvert.DeserializeObject<JsonResponse_P107>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return this.questionData.data;
    }

    /// <summary>
    /// Picks the dummy list or the server questions with the useDummyData flag. SetUpDummyQuestion
    /// and SetUpRealQuestion set that flag just before calling this. Both lists share the same
    /// current question index.
    /// </summary>
    protected ResponseQuestion_P107 GetCurrentQuestion()
    {
        if (useDummyData == false)
        {
            return questionData.data.questions[this.GetCurrentQuestionIndex()];   
        }
        else
        {
            return dummyQuestionList[this.GetCurrentQuestionIndex()];
        }
    }

    /// <summary>
    /// Option components are fetched once here because the reset, setup and animation methods all
    /// use the cached script arrays. The loaded plate is parked at y 1500, the position the ease-in
    /// tween starts from. The black cover starts full size, and the buttons start hidden with
    /// isGaming false.
    /// </summary>
    protected override void OnStart()
    {
        SoundManager_ZapZapMath soundManager = this.GetSoundManager();
        soundManager.PlayBackgroundMusic(this.backgroundMusicClip);
        
        this.isCorrect = false;
        this.ResetCurrentQuestionIndex();
        this.currentQuestionId = this.GetCurrentQuestionIndex();
        // The loop length comes from optionObjectArray, so loadedOptionObjectArray must have at
        // least as many entries.
        for (int i = 0; i < this.optionObjectArray.Length; i++)
        {
            this.optionScriptArray[i] = this.optionObjectArray[i].GetComponent<P02_OptionScript_107>();
            this.loadedOptionScriptArray[i] = this.loadedOptionObjectArray[i].GetComponent<P02_OptionScript_107>();
        }
        
        for (int i = 0; i < this.answerOptionObjectArray.Length; i++)
        {
            this.answerOptionScriptArray[i] = this.answerOptionObjectArray[i].GetComponent<P02_OptionScript_107>();
        }
        
        initialPlatePosition = plateObject.transform.localPosition;
        initialLoadedObjectPlatePosition = loadedObjectPlateParent.transform.localPosition;
        loadedObjectPlateParent.transform.localPosition = new Vector3(0, 1500, 0);
        
        //initialize story and continue label
        storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray);
        // The continue label reuses the tutorial's correct-answer feedback text.
        continueGameLabelClass.text = GameSetting.GetLocalizedString(tutorialCorrectFeedbackString);

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
        OffAllInteractiveTutorialObjects();
        OnOffButtons(false);
        
        GenerateDummyQuestions();
        Debug.Log("on start() now");
        
    }

    protected override void SetUpGame()
    {
    }

    protected override void OnJsonDataDeserialized()
    {
    }

    protected override void OnGameStarted()
    {
        
        this.InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
        
    }

    /// <summary>
    /// The reset runs first because SetUpQuestionDetail appends to optionValueList. Without the
    /// Clear in ResetObjectsBeforeQuestion, each question's options would pile onto the previous
    /// ones. Any status other than TUTORIAL or GAME_STARTED leaves the question reset but not set
    /// up.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + this.GetCurrentGameStatus());
        
        ResetObjectsBeforeQuestion();
        
        if (this.GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            SetUpDummyQuestion();
            StartCoroutine(RunAnimationOfInitializingTutorialQuestion());
        }
        else if (this.GetCurrentGameStatus() == GameStatus.GAME_STARTED)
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
        this.StartGame();
    }

    //Submit answer
    protected override void OnAnswerSubmitted()
    {
        OnOffButtons(false);

        
        this.isCorrect = false;
        if (this.userAnswerList.Count != 0)
        {
            foreach (var option in this.userAnswerList)
            {
                this.userAnswerTotal += option;
                userAnswerString = userAnswerString + option.ToString() + ", ";
            }
        }
        
        if (userAnswerTotal == questionAnswer)
        {
            this.isCorrect = true;
        }
        else
        {
            this.isCorrect = false;
        }

        if (this.GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            this.RunSubmittingAnswer();
        }
        else if (this.GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            this.RunSubmittingAnswerForTutorial();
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
    /// Each question holds an expression in question and up to six option strings. Empty strings
    /// mark options that are absent. For question 1 (350 from 260, 90, 10) only the first three
    /// options are used, and 90 + 260 is the combination found.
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
        dummyQuestion1.answer_option_4 = "";
        dummyQuestion1.answer_option_5 = "";
        dummyQuestion1.answer_option_6 = "";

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
    
    //Update
    void Update()
    {
        
    }

    public void OnClickContinueGameButton()
    {
        OffAllInteractiveTutorialObjects();
        ProceedToPlayingGame();
    }

    /// <summary>
    /// Acts only while tutorial step 0 is visible. It swaps to step 1, hides the tap catcher and
    /// shows the buttons, which also sets isGaming.
    /// </summary>
    public void OnClickTapAnywhereContainer()
    {
        if (tutorialStepObjectList[0].activeSelf)
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText1_NT);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            
            tapAnywhereContainer.SetActive(false);
            
            OnOffButtons(true);
        }
    }

    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        if (!isGaming)
        {
            return;
        }
        this.OnAnswerSubmitted();
    }

    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        this.ResetQuestion();
    }

    /// <summary>
    /// The tapped value is both queued for the sum and drawn on the next free plate slot. The third
    /// tap, for example, fills loaded slot 2. A bounce plays for every tap.
    /// </summary>
    public void OnClickOption(int in_optionValue, int in_spriteID)
    {
        userAnswerList.Add(in_optionValue);
        
        loadedOptionScriptArray[userChosenOptionCount].SetUpLoadedOption(in_optionValue, in_spriteID);
        userChosenOptionCount += 1;

        StartCoroutine(StartPlateBouncingAnimation());
    }
    
    /// <summary>
    /// Both setup paths set useDummyData before GetCurrentQuestion reads it, so the tutorial always
    /// reads the built-in list and normal play always reads the server data.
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
    /// The label shows the raw expression, such as "550-220", while questionAnswer holds its value,
    /// 330. Options 1 to 3 are always parsed. Options 4 to 6 are added according to which of them
    /// are non-empty: all three give 6, only 6 empty gives 5, and 5 and 6 empty gives 4. Positions
    /// are shuffled before the values are sorted, so the value order and the screen order are
    /// independent.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        Debug.Log("question ID : " + currentQuestionClass.id + ", difficulty: " + currentQuestionClass.difficulty );
        Debug.Log("option list: " + currentQuestionClass.answer_option_1 + ", " + currentQuestionClass.answer_option_2 + ", " + currentQuestionClass.answer_option_3 + ", " + currentQuestionClass.answer_option_4 + ", " + currentQuestionClass.answer_option_5 + ", " + currentQuestionClass.answer_option_6);

        this.questionLabelClass.text = currentQuestionClass.question;
        
        string tempQuestionString = currentQuestionClass.question;
        // Commas are stripped so that grouped numbers such as "1,200" reach Evaluate as 1200.
        tempQuestionString = tempQuestionString.Replace(",", string.Empty);
        // The double result is cast to int, which truncates: "7/2" evaluates to 3.5 and becomes 3.
        questionAnswer = (int) Evaluate(tempQuestionString);
        Debug.Log("questionAnswer: " + questionAnswer);

        this.optionValueList.Add(Int32.Parse(currentQuestionClass.answer_option_1));
        this.optionValueList.Add(Int32.Parse(currentQuestionClass.answer_option_2));
        this.optionValueList.Add(Int32.Parse(currentQuestionClass.answer_option_3));
        
        if ((currentQuestionClass.answer_option_6 != string.Empty) && (currentQuestionClass.answer_option_5 != string.Empty) && (currentQuestionClass.answer_option_4 != string.Empty))
        {
            this.optionValueList.Add(Int32.Parse(currentQuestionClass.answer_option_4));
            this.optionValueList.Add(Int32.Parse(currentQuestionClass.answer_option_5));
            this.optionValueList.Add(Int32.Parse(currentQuestionClass.answer_option_6));
            this.totalOptionAmount = 6;
        }
        else if ((currentQuestionClass.answer_option_6 == string.Empty) && (currentQuestionClass.answer_option_5 != string.Empty) && (currentQuestionClass.answer_option_4 != string.Empty))
        {
            this.optionValueList.Add(Int32.Parse(currentQuestionClass.answer_option_4));
            this.optionValueList.Add(Int32.Parse(currentQuestionClass.answer_option_5));
            this.totalOptionAmount = 5;
        }
        else if ((currentQuestionClass.answer_option_6 == string.Empty) && (currentQuestionClass.answer_option_5 == string.Empty) && (currentQuestionClass.answer_option_4 != string.Empty))
        {
            this.optionValueList.Add(Int32.Parse(currentQuestionClass.answer_option_4));
            this.totalOptionAmount = 4;
        }
        else if ((currentQuestionClass.answer_option_6 == string.Empty) && (currentQuestionClass.answer_option_5 == string.Empty) && (currentQuestionClass.answer_option_4 == string.Empty))
        {
            this.totalOptionAmount = 3;
        }

        GenerateRandomPositionID(totalOptionAmount);
        
        this.optionValueList.Sort((a, b) => a.CompareTo(b));
        
        // Card i gets the i-th smallest value and screen slot randomOptionArrangement[i]. It also
        // gets the option count and the full sorted list.
        for (int i = 0; i < totalOptionAmount; i++)
        {
            optionScriptArray[i].SetUpOption(this.optionValueList[i], randomOptionArrangement[i], this.totalOptionAmount, this.optionValueList);
        }
        
        //FIND ANSWER SET UP
        StartCoroutine(RunCheckAnswerOptionCoroutine());

    }
    
    
    /// <summary>
    /// Evaluates the arithmetic as an XPath number expression against an empty document. Spaces are
    /// put around + - * because XPath would otherwise read "550-220" as a single name. / and %
    /// become XPath's div and mod. So "790+60" becomes "number(790 + 60)", which gives 850.
    /// </summary>
    public static double Evaluate(string expression)
    {
        Debug.Log("expression: " + expression);
        XPathDocument t = new XPathDocument(new System.IO.StringReader("<r/>"));
        XPathNavigator n = t.CreateNavigator();
        var v = expression;
        v = new Regex(@"([\+\-\*])").Replace(v, " ${1} ");
        v = v.Replace("/", " div ").Replace("%", " mod ");
        return (double)n.Evaluate("number(" + v + ")");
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
    /// Builds a random permutation by rejection. A random value in 0..n-1 is drawn and kept only if
    /// it is not already in the array. Slots start at -1 so no empty slot matches a drawn value.
    /// For n = 3, draws of 2, 2, 0, 1 give [2, 0, 1]. The loop runs until every slot is filled, so
    /// the number of draws varies.
    /// </summary>
    private void GenerateRandomPositionID(int in_totalOption)
    {
        Debug.Log("Reset options arrangement!!");

        bool isContainTheNumber = false;
        int slotIndex = 0;
        int randomNumber = 0;
        
        randomOptionArrangement = new int[in_totalOption];
        for (int i = 0; i < in_totalOption; i++)
        {
            randomOptionArrangement[i] = -1;
        }
        
        do
        {
            isContainTheNumber = false;
            randomNumber = UnityEngine.Random.Range(0, in_totalOption);

            for (int i = 0; i < in_totalOption; i++)
            {
                if (randomOptionArrangement[i] == randomNumber)
                {
                    isContainTheNumber = true;
                    break;
                }
            }

            if (isContainTheNumber == false)
            {
                randomOptionArrangement[slotIndex] = randomNumber;
                slotIndex += 1;
            }
        } while (slotIndex < in_totalOption);
    }

    /// <summary>
    /// Only the first totalOptionAmount cards are shown. The rest stay in the state
    /// ResetObjectsBeforeQuestion left them in.
    /// </summary>
    private void PutOptionOnScreen()
    {
        for (int i = 0; i < totalOptionAmount; i++)
        {
            optionScriptArray[i].PutOptionOnScreen();
        }
    }
    
    /// <summary>
    /// Used before every question, in the tutorial and in normal play. It clears all per-question
    /// answer state and option values. It resets every option and loaded card and hides the three
    /// answer cards. The loaded plate goes back up to y 1500, the main plate returns to its start,
    /// and the black cover is shown at full scale for the intro tween to shrink.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        //RESET SETTING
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
            answerOptionScriptArray[i].OnOffAnswerOption(false);
        }

        loadedObjectPlateParent.transform.localPosition = new Vector3(0, 1500, 0);
        plateObject.SetActive(true);
        plateObject.transform.localPosition = initialPlatePosition;

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }
    
    /// <summary>
    /// Retry during play. It empties the plate and the running answer but keeps the same options
    /// and values, then places the option cards again.
    /// </summary>
    private void ResetQuestion()
    {
        this.userAnswerList.Clear();
        this.userChosenOptionCount = 0;
        this.userAnswerTotal = 0;

        for (int i = 0; i < optionScriptArray.Length; i++)
        {
            loadedOptionScriptArray[i].ResetOptionObject();
        }
        
        PutOptionOnScreen();
    }
    
    /// <summary>
    /// Like ResetQuestion, but it also clears the answer text and turns the buttons back on. The
    /// tutorial's wrong-answer path uses it after the buttons were hidden at submit.
    /// </summary>
    private void ResetQuestionForTutorial()
    {
        //RESET SETTING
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

    private void OffAllInteractiveTutorialObjects()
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

    /// <summary>
    /// Buttons are shown or hidden with a 0.1 second scale tween. In the tutorial only Submit is
    /// shown, while hiding always hides both. isGaming follows the requested state so submit
    /// presses are accepted only while the buttons are up.
    /// </summary>
    private void OnOffButtons(bool in_isOn)
    {
        if (in_isOn)
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
            
            if (this.GetCurrentGameStatus() != GameStatus.TUTORIAL)
            {
                TweenScale.Begin(resetButtonObject, 0.1f, Vector3.one);
            }
        }
        else
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(resetButtonObject, 0.1f, Vector3.zero);
        }
        isGaming = in_isOn;
    }
    
    /// <summary>
    /// Searches the sorted options for the first pair, scanning i then j, that sums to
    /// questionAnswer. When a pair's sum is below the answer, it also tries adding each later
    /// option k. The first hit stops all three loops. For sorted [10, 90, 260] and answer 350, the
    /// triple 10 + 90 + 260 = 360 fails, 10 + 260 = 270 has no later k, and 90 + 260 = 350 is
    /// found. If nothing matches, the answer cards keep their earlier setup and stay hidden.
    /// </summary>
    private IEnumerator RunCheckAnswerOptionCoroutine()
    {
        int questionTotalValue = 0;
        answerValue1 = 0;
        answerValue2 = 0;
        answerValue3 = 0;
        totalAnswerValue = 0;
        isFoundAnswerValues = false;
        for (int i = 0; i < optionValueList.Count; i++)
        {
            for (int j = i + 1; j < optionValueList.Count; j++)
            {
                questionTotalValue = this.optionValueList[i] + this.optionValueList[j];

                if (questionTotalValue == questionAnswer)
                {
                    answerValue1 = this.optionValueList[i];
                    answerValue2 = this.optionValueList[j];
                    isFoundAnswerValues = true;
                    totalAnswerValue = 2;
                }
                else if (questionTotalValue < questionAnswer)
                {
                    for (int k = j+1; k < optionValueList.Count; k++)
                    {
                        questionTotalValue = this.optionValueList[i] + this.optionValueList[j] + this.optionValueList[k];
                
                        if (questionTotalValue == questionAnswer)
                        {
                            answerValue1 = this.optionValueList[i];
                            answerValue2 = this.optionValueList[j];
                            answerValue3 = this.optionValueList[k];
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

        if (isFoundAnswerValues)
        {
            Debug.Log("found answer options: " + totalAnswerValue + ", answers: " + answerValue1 + ", " + answerValue2 + ", " + answerValue3);
            this.answerOptionScriptArray[0].SetUpAnswerOption(answerValue1, this.optionValueList);
            this.answerOptionScriptArray[1].SetUpAnswerOption(answerValue2, this.optionValueList);
            this.answerOptionScriptArray[2].SetUpAnswerOption(answerValue3, this.optionValueList);
        }
        else
        {
            Debug.Log("fail to find answer options");
        }
        
        yield return new WaitForSeconds(0.1f);
    }
    
        /// <summary>
        /// The cover shrinks, then the loaded plate drops in, then the options appear. After that
        /// the tutorial highlights and step 0 instructions appear, and finally the buttons. Each
        /// wait matches or outlasts the tween before it.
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
        
        yield return new WaitForSeconds(0.5f);
        
        foreach (GameObject gameObject in highlightObjectList)
        {
            gameObject.SetActive(true);
        }
        
        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1_NT);
        
        yield return new WaitForSeconds(0.3f);
        OnOffButtons(true);

    }

    /// <summary>
    /// The option cards are cleared first so no more can be tapped. A correct answer lifts the
    /// plate away and moves to step 1, and nothing is recorded. A wrong answer shows the feedback
    /// text for one second, resets the plate for a retry, then restores the instructions a second
    /// later.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");
        
        //hide option button
        for (int i = 0; i < optionScriptArray.Length; i++)
        {
            optionScriptArray[i].ResetOptionObject();
        }
        
        if (isCorrect)
        {
            //UI response
            StartCoroutine(StartPlateEaseOutAnimation());
            yield return new WaitForSeconds(1f);
            
            //play winning sound
            this.GetSoundManager().PlaySoundEffect(this.winningSoundClip);
            
            yield return new WaitForSeconds(0.1f);
            
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
        }
        else
        {
            this.GetSoundManager().PlaySoundEffect(this.losingSoundClip);
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);

            yield return new WaitForSeconds(1f);
            ResetQuestionForTutorial();
            
            yield return new WaitForSeconds(1f);
            
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1_NT);
        }
    }

    /// <summary>
    /// Same intro as the tutorial version without the tutorial overlays. The buttons come on at the
    /// end, and StartPlateEaseInAnimation has already turned them on partway through.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);

        StartCoroutine(StartPlateEaseInAnimation());
        yield return new WaitForSeconds(0.6f);
        
        PutOptionOnScreen();
        yield return new WaitForSeconds(0.5f);
        
        OnOffButtons(true);
    }

    /// <summary>
    /// A wrong answer first reveals the combination found by RunCheckAnswerOptionCoroutine, if
    /// there is one, and then drops the plate. Both paths update the progress bar and store a
    /// JsonAnswer with the question id and the chosen values. The score is set to correct count
    /// times 1000, so three correct answers give "3000". The black cover grows back over the scene
    /// before the next question or the end of the game.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer");
        JsonAnswer userAnswer = new JsonAnswer();

        //hide option button
        for (int i = 0; i < optionScriptArray.Length; i++)
        {
            optionScriptArray[i].ResetOptionObject();
        }

        yield return new WaitForSeconds(0.5f);
        
        if (isCorrect)
        {
            StartCoroutine(StartPlateEaseOutAnimation());
            yield return new WaitForSeconds(1f);

            //play winning sound
            this.GetSoundManager().PlaySoundEffect(this.winningSoundClip);

            this.ShowCorrect();

            yield return new WaitForSeconds(1.5f);

            this.IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            this.UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
        }
        else
        {
            if (isFoundAnswerValues == true)
            {
                for (int i = 0; i < totalAnswerValue; i++)
                {
                    answerOptionScriptArray[i].OnOffAnswerOption(true);
                }
                
                yield return new WaitForSeconds(1f);
            }

            StartCoroutine(StartPlateFallDownAnimation());
            yield return new WaitForSeconds(2f);
            
            //play losing sound
            this.GetSoundManager().PlaySoundEffect(this.losingSoundClip);
            
            this.ShowWrong();

            yield return new WaitForSeconds(2f);

            userAnswer.correct = "0";
            this.UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);
        }

        yield return new WaitForSeconds(1f);
        
        plateObject.SetActive(false);
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1f, 1f, 1f));

        userAnswer.question_id = this.currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        base.AddUserAnswerIntoList(userAnswer);
        this.SetUserScore((this.GetUserCorrectCount() * 1000).ToString());

        yield return new WaitForSeconds(1f);

        // In accuracy mode the first wrong answer ends the game and resets the correct count. In
        // other modes play always continues to the next question.
        if (this.isCorrect == false && this.gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            this.ResetUserCorrectCount();
            this.EndGame();
        }
        else
        {
            this.NextQuestion();
        }
    }

    /// <summary>
    /// Dips the plate to local y -10 over 0.1 seconds, then tweens it back to its start position.
    /// It plays on every card tap.
    /// </summary>
    private IEnumerator StartPlateBouncingAnimation()
    {
        sfxAudioSource.PlayOneShot(putOptionAudio);
        
        TweenPosition.Begin(plateObject, 0.1f , new Vector3(0, -10f, 0));
        yield return new WaitForSeconds(0.1f);
        TweenPosition.Begin(plateObject, 0.1f , initialPlatePosition);
        
    }
    
    /// <summary>
    /// Tweens the loaded plate from its parked height back to its scene position. After 0.5 seconds
    /// it shows the buttons, so they can appear before the option cards are placed.
    /// </summary>
    private IEnumerator StartPlateEaseInAnimation()
    {
        sfxAudioSource.PlayOneShot(hookInAudio);
        TweenPosition.Begin(loadedObjectPlateParent, 0.5f, initialLoadedObjectPlatePosition).method = UITweener.Method.BounceIn;
        yield return new WaitForSeconds(0.5f);
        OnOffButtons(true);
    }
    
    /// <summary>
    /// Lifts the loaded plate back to y 1500, the same parked height used by the resets, so the
    /// next ease-in starts from there.
    /// </summary>
    private IEnumerator StartPlateEaseOutAnimation()
    {
        sfxAudioSource.PlayOneShot(hookInAudio);
        TweenPosition.Begin(loadedObjectPlateParent, 0.5f, new Vector3(0, 1500, 0)).method = UITweener.Method.BounceOut;
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// The drop takes 0.3 seconds, and the fall sound starts 0.1 seconds in.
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
    /// Json.NET maps the top-level "data" object onto this property, and GetQuestionResponseData
    /// returns it to the base class.
    /// </summary>
    public class JsonResponse_P107 : JsonResponse
    {
        public ResponseData_P107 data { get; set; }
    }

    public class ResponseData_P107 : ResponseData
    {
        public List<ResponseQuestion_P107> questions { get; set; }
    }

    /// <summary>
    /// Options arrive as strings. SetUpQuestionDetail parses them with Int32.Parse and treats empty
    /// strings in options 4 to 6 as absent.
    /// </summary>
    public class ResponseQuestion_P107 : ResponseQuestion
    {
        public string answer_option_1;
        public string answer_option_2;
        public string answer_option_3;
        public string answer_option_4;
        public string answer_option_5;
        public string answer_option_6;
    }

    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }
}
