/*
 * Runs a number-building round in which the player drops cards onto a plate until their values add
 * up to the sand amount shown, then submits. OnStart caches the option scripts, records the
 * plate's start positions and builds five built-in questions. InitializeQuestion then follows the
 * game status. In the tutorial it loads a built-in question, and in play it loads a server
 * question. Each question is parsed into a target number and 3 to 6 sorted card values, and the
 * cards are laid out in a random order. Card taps add values to userAnswerList, and the submit
 * handler sums them and plays the correct or wrong sequence. That sequence records the answer,
 * then either moves to the next question or ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using System;
using System.Xml;
using UnityEngine.UI;
using System.IO;


public class P02_GameManager_156 : GameManager_ZapZapMath
{
    /// <summary>
    /// Top-level shape of the question JSON; DeserializeObjectFromJson fills it and
    /// GetQuestionResponseData hands its data to the base class.
    /// </summary>
    public class JsonResponse_P156 : JsonResponse
    {
        public ResponseData_P156 data { get; set; }
    }

    public class ResponseData_P156 : ResponseData
    {
        public List<ResponseQuestion_P156> questions { get; set; }
    }

    /// <summary>
    /// One question: the question text is the target expression, and the six option strings are
    /// card values. An empty option 4, 5 or 6 means that card is absent.
    /// </summary>
    public class ResponseQuestion_P156 : ResponseQuestion
    {
        public string answer_option_1;
        public string answer_option_2; 
        public string answer_option_3; 
        public string answer_option_4; 
        public string answer_option_5; 
        public string answer_option_6; 
    }

    /// <summary>
    /// Set only by DeserializeObjectFromJson; GetCurrentQuestion reads it whenever useDummyData is
    /// false.
    /// </summary>
    private JsonResponse_P156 questionData;

    /// <summary>
    /// The question on screen; SetUpQuestionDetail reads it and the submit coroutine takes its id
    /// for the recorded answer.
    /// </summary>
    private ResponseQuestion_P156 currentQuestionClass = new ResponseQuestion_P156();
    /// <summary>
    /// Rebuilt by GenerateDummyQuestions and indexed with the same question index as the server
    /// list, so the tutorial reads entry 0 after ResetCurrentQuestionIndex.
    /// </summary>
    private List<ResponseQuestion_P156> dummyQuestionList;




    private int tutorialIndex;
    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;
    public List<GameObject> tutorialStepObjectList = new List<GameObject> ();

    public List<GameObject> highlightObjectList = new List<GameObject>();


    /// <summary>
    /// Passed through GameSetting.GetLocalizedString before display, so this English text serves as
    /// the lookup key.
    /// </summary>
    private string tutorialText1_NT = "Using the cards below, make the correct amount of sand that you see at the top and tap Submit.";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";

    private ResponseQuestion_P156 dummyQuestion1 = new ResponseQuestion_P156();
    private ResponseQuestion_P156 dummyQuestion2 = new ResponseQuestion_P156();
    private ResponseQuestion_P156 dummyQuestion3 = new ResponseQuestion_P156();
    private ResponseQuestion_P156 dummyQuestion4 = new ResponseQuestion_P156();
    private ResponseQuestion_P156 dummyQuestion5 = new ResponseQuestion_P156();


    public bool isCorrect;

    public int currentQuestionId;

    public GameObject resetButtonObject;
    public GameObject submitButtonObject;

    public string userAnswerString;



    public UILabel questionLabelClass;
    /// <summary>
    /// Number of cards in use (3 to 6), set by SetUpQuestionDetail; it bounds the layout and
    /// PutOptionOnScreen loops.
    /// </summary>
    public int totalOptionAmount;
    /// <summary>
    /// Integer target from Evaluate; a submission is correct only when the picked values sum
    /// exactly to this.
    /// </summary>
    public int questionAnswer;
    /// <summary>
    /// Filled only in OnAnswerSubmitted and zeroed by every reset path, so a fresh sum starts from
    /// 0 on each question or retry.
    /// </summary>
    private int userAnswerTotal;
    /// <summary>
    /// Index of the next free slot in loadedOptionScriptArray; each card tap advances it by one.
    /// </summary>
    private int userChosenOptionCount;
    private int conditionSprite1Value;
    private int conditionSprite2Value;
    private int conditionSprite3Value;
    private int conditionSprite4Value;
    public GameObject[] optionObjectArray = new GameObject[6];
    public GameObject[] loadedOptionObjectArray = new GameObject[6];
    /// <summary>
    /// A permutation of 0..totalOptionAmount-1 from GenerateRandomPositionID; entry i is the layout
    /// position of the i-th smallest card value.
    /// </summary>
    private int[] randomOptionArrangement;
    public GameObject plateObject;

    public GameObject loadedObjectPlateParent;

    public AudioClip hookInAudio;
    public AudioClip plateFallDownAudio;
    public GameObject blackCoverSpriteObject;
    public AudioSource sfxAudioSource;



    /// <summary>
    /// True only while the submit and reset buttons are shown (set in OnOffButtons);
    /// OnClickSubmitButton ignores presses while it is false.
    /// </summary>
    private bool isGaming;
    /// <summary>
    /// Results of the pair/triple search in RunCheckAnswerOptionCoroutine. A value stays 0 when
    /// unused, as the third value does for a two-card solution.
    /// </summary>
    private int answerValue1;
    private int answerValue2;
    private int answerValue3;
    /// <summary>
    /// How many of the three solution cards to reveal on a wrong answer: 2 or 3, or 0 when no
    /// solution was found.
    /// </summary>
    private int totalAnswerValue;
    private bool isFoundAnswerValues;
    /// <summary>
    /// Card values for the current question, cleared in ResetObjectsBeforeQuestion and sorted
    /// ascending once filled.
    /// </summary>
    private List<int> optionValueList = new List<int>(); 
    /// <summary>
    /// Values of the cards the player has dropped, in tap order.
    /// </summary>
    private List<int> userAnswerList = new List<int>(); 
    /// <summary>
    /// Three slots used to show a solution after a wrong answer; their scripts are filled in by
    /// RunCheckAnswerOptionCoroutine.
    /// </summary>
    public GameObject[] answerOptionObjectArray = new GameObject[3];
    private P02_OptionScript_107[] answerOptionScriptArray = new P02_OptionScript_107[3];
    private P02_OptionScript_107[] optionScriptArray = new P02_OptionScript_107[6];
    private P02_OptionScript_107[] loadedOptionScriptArray = new P02_OptionScript_107[6];
    /// <summary>
    /// Captured once in OnStart before anything moves, so every later reset and tween returns to
    /// the scene's authored positions.
    /// </summary>
    private Vector3 initialPlatePosition;
    private Vector3 initialLoadedObjectPlatePosition;


    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P156>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Picks the built-in list or the server list by useDummyData, indexing both by the base
    /// class's current question index. Callers set useDummyData just before calling.
    /// </summary>
    protected ResponseQuestion_P156 GetCurrentQuestion()
    {
        if(!useDummyData)
        {
            return questionData.data.questions[GetCurrentQuestionIndex()];
        }

        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// Order matters here: script lookups and start positions must be captured before the loaded
    /// plate is moved off screen to y 1500. All six optionObjectArray and loadedOptionObjectArray
    /// entries must hold a P02_OptionScript_107, since both arrays are read in the same loop.
    /// </summary>
    protected override void OnStart() 
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        isCorrect = false;


        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        for(int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i] = optionObjectArray[i].GetComponent<P02_OptionScript_107>();
            loadedOptionScriptArray[i] = loadedOptionObjectArray[i].GetComponent<P02_OptionScript_107>();
        }

        for(int i = 0; i < answerOptionObjectArray.Length; i++)
        {
            answerOptionScriptArray[i] = answerOptionObjectArray[i].GetComponent<P02_OptionScript_107>();
        }


        initialPlatePosition = plateObject.transform.localPosition;
        initialLoadedObjectPlatePosition = loadedObjectPlateParent.transform.localPosition;
        loadedObjectPlateParent.transform.localPosition = new Vector3(0, 1500, 0);
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
        OffAllInteractiveTutorialObjects();
        // Hides submit and reset and clears isGaming, so no submission can happen before a
        // question's intro animation finishes.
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
        InitializeQuestion();
    }

    protected override void OnGameEnded() 
    {

    }

    /// <summary>
    /// Every question, whether tutorial or real, passes through here. The reset clears the previous
    /// picks and card values before the new ones are added, because SetUpQuestionDetail appends to
    /// optionValueList.
    /// </summary>
    protected override void InitializeQuestion() 
    {
        Debug.Log("initialize question for state"+GetCurrentGameStatus());

        ResetObjectsBeforeQuestion();

        if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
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

    /// <summary>
    /// Sums the dropped values and compares them with the target. For example, picks 90 and 260
    /// give userAnswerTotal 350 and userAnswerString "90, 260, "; against question "350" that sets
    /// isCorrect.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        // Buttons go away first so a second press cannot resubmit while the result animation runs.
        OnOffButtons(false);
        isCorrect = false;

        if(userAnswerList.Count != 0)
        {
            foreach(int i in userAnswerList)
            {
                userAnswerTotal = userAnswerTotal+i;
                userAnswerString = userAnswerString+i+", ";
            }
        }

        if(userAnswerTotal == questionAnswer)
        {
            isCorrect = true;
        }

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

    /// <summary>
    /// Fills the five built-in questions used during the tutorial. Question 1 has only three cards,
    /// so options 4 to 6 are empty, while questions 4 and 5 use expressions that Evaluate works out
    /// (550-220 gives 330).
    /// </summary>
    protected override void GenerateDummyQuestions()
    {

        dummyQuestionList = new List<ResponseQuestion_P156>();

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



    #region ButtonHandler

    private void Update()
    {
        
    }

    public void OnClickContinueGameButton()
    {

        OffAllInteractiveTutorialObjects();
        ProceedToPlayingGame();
    }


    /// <summary>
    /// Moves the tutorial from step 0 to step 1 and enables the buttons; taps while step 0 is not
    /// active do nothing.
    /// </summary>
    public void OnClickTapAnywhereContainer()
    {
        if(tutorialStepObjectList[0].activeSelf == true)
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
        OnAnswerSubmitted();
    }

    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        ResetQuestion();
    }

    /// <summary>
    /// Called by a card with its value and sprite. Each tap fills the next of the six loaded slots
    /// in order, so the plate shows cards in the order they were picked.
    /// </summary>
    public void OnClickOption(int in_optionValue, int in_spriteID)
    {
        userAnswerList.Add(in_optionValue);
        loadedOptionScriptArray[userChosenOptionCount].SetUpLoadedOption(in_optionValue, in_spriteID);
        userChosenOptionCount++;
        StartCoroutine(StartPlateBouncingAnimation());
    }

    #endregion


    /// <summary>
    /// useDummyData is set before GetCurrentQuestion so that lookup reads the built-in list;
    /// SetUpRealQuestion does the same for the server list.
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


    private void SetUpQuestionDetail()
    {
        Debug.Log("question ID : "+currentQuestionClass.id+", difficulty: "+currentQuestionClass.difficulty);
        Debug.Log("option list: "+currentQuestionClass.answer_option_1+", "+currentQuestionClass.answer_option_2+", "+currentQuestionClass.answer_option_3+", "+currentQuestionClass.answer_option_4+", "+currentQuestionClass.answer_option_5+", "+ currentQuestionClass.answer_option_6);

        questionLabelClass.text = currentQuestionClass.question;

        // Commas are stripped so a thousands-formatted question such as "1,200" evaluates as 1200
        // rather than failing.
        string regexString = currentQuestionClass.question;
        regexString = regexString.Replace(",", string.Empty);

        // The double result is truncated by the int cast, so "7/2" would give 3.5 and then 3.
        questionAnswer = (int) Evaluate(regexString);
        Debug.Log("questionAnswer: "+questionAnswer);

        
        
        // Options 1 to 3 are always read and must parse as integers, since int.Parse throws on an
        // empty or non-numeric string.
        optionValueList.Add(int.Parse(currentQuestionClass.answer_option_1));
        optionValueList.Add(int.Parse(currentQuestionClass.answer_option_2));
        optionValueList.Add(int.Parse(currentQuestionClass.answer_option_3));
        // The extra options are taken only as a run from option 4 upward: 4-5-6 gives six cards,
        // 4-5 gives five, 4 alone gives four, and none gives three.
        if(currentQuestionClass.answer_option_6 != string.Empty && currentQuestionClass.answer_option_5 != string.Empty && currentQuestionClass.answer_option_4 != string.Empty)
        {
            optionValueList.Add(int.Parse(currentQuestionClass.answer_option_4));
            optionValueList.Add(int.Parse(currentQuestionClass.answer_option_5));
            optionValueList.Add(int.Parse(currentQuestionClass.answer_option_6));
            totalOptionAmount = 6;
        }
        else if(currentQuestionClass.answer_option_6 == string.Empty && currentQuestionClass.answer_option_5 != string.Empty && currentQuestionClass.answer_option_4 != string.Empty)
        {
            optionValueList.Add(int.Parse(currentQuestionClass.answer_option_4));
            optionValueList.Add(int.Parse(currentQuestionClass.answer_option_5));
            totalOptionAmount = 5;
        }
        else if(currentQuestionClass.answer_option_6 == string.Empty && currentQuestionClass.answer_option_5 == string.Empty && currentQuestionClass.answer_option_4 != string.Empty)
        {
            optionValueList.Add(int.Parse(currentQuestionClass.answer_option_4));
            totalOptionAmount = 4;
        }
        else if(currentQuestionClass.answer_option_6 == string.Empty && currentQuestionClass.answer_option_5 == string.Empty && currentQuestionClass.answer_option_4 == string.Empty)
        {
            totalOptionAmount = 3;
        }

        
        // The layout permutation is drawn before sorting, so it pairs random positions with the
        // values in ascending order.
        GenerateRandomPositionID(totalOptionAmount);

        optionValueList.Sort((int a, int b) => { return a.CompareTo(b); });

        // Only the first totalOptionAmount card slots are set up; the rest stay in the state
        // ResetObjectsBeforeQuestion left them in.
        for(int i = 0; i < totalOptionAmount; i++)
        {
            optionScriptArray[i].SetUpOption(optionValueList[i], randomOptionArrangement[i], totalOptionAmount, optionValueList);
        }

        StartCoroutine(RunCheckAnswerOptionCoroutine());
    }


    /// <summary>
    /// Searches the sorted values for the first pair, or failing that a triple, that sums to
    /// questionAnswer. With question 350 and cards 10, 90, 260: 10+90 is below target, so it tries
    /// 10+90+260=360, which misses. Then 10+260=270 is below and has no third card. Next 90+260=350
    /// matches, and that pair is stored. Solutions needing four or more cards are not searched, so
    /// isFoundAnswerValues stays false for them.
    /// </summary>
    private IEnumerator RunCheckAnswerOptionCoroutine()
    {
        int questionTotalValue = 0;
        answerValue1 = 0;
        answerValue2 = 0;
        answerValue3 = 0;
        totalAnswerValue = 0;
        isFoundAnswerValues = false;


        for(int i = 0; i < optionValueList.Count; i++)
        {
            for(int j = i+1; j < optionValueList.Count; j++)
            {

                questionTotalValue = optionValueList[i]+optionValueList[j];

                if(questionTotalValue == questionAnswer)
                {
                    answerValue1 = optionValueList[i];
                    answerValue2 = optionValueList[j];
                    isFoundAnswerValues = true;
                    totalAnswerValue = 2;
                }
                else if(questionTotalValue < questionAnswer)
                {

                    for(int k = j+1; k < optionValueList.Count; k++)
                    {

                        questionTotalValue = optionValueList[i]+optionValueList[j]+optionValueList[k];

                        if(questionTotalValue == questionAnswer)
                        {
                            answerValue1 = optionValueList[i];
                            answerValue2 = optionValueList[j];
                            answerValue3 = optionValueList[k];
                            isFoundAnswerValues = true;
                            totalAnswerValue = 3;
                        }
                        if(isFoundAnswerValues) break;
                    }
                }

                if(isFoundAnswerValues) break;
            }

            if(isFoundAnswerValues) break;
        }



        if(isFoundAnswerValues)
        {
            Debug.Log("found answer options: "+totalAnswerValue+", answers: "+answerValue1+", "+answerValue2+", "+answerValue3);
            // All three slots get values even for a two-card solution; the submit coroutine shows
            // only the first totalAnswerValue of them.
            answerOptionScriptArray[0].SetUpAnswerOption(answerValue1, optionValueList);
            answerOptionScriptArray[1].SetUpAnswerOption(answerValue2, optionValueList);
            answerOptionScriptArray[2].SetUpAnswerOption(answerValue3, optionValueList);
        }
        else
        {
            Debug.Log("fail to find answer options");
        }
        

        yield return new WaitForSeconds(0.1f);
    }


    /// <summary>
    /// Evaluates an arithmetic string through XPath's number() function. The operators + - * are
    /// padded with spaces, because XPath names may contain hyphens and "550-220" would otherwise
    /// not read as subtraction. Then / and % become XPath's div and mod, so "550-220" becomes
    /// "number(550 - 220)" and yields 330.
    /// </summary>
    public static double Evaluate(string expression) {
    
        Debug.Log("expression: "+expression);
        // A one-element document exists only to provide a navigator that expressions can be
        // evaluated against; the element itself is never queried.
        var loDataTable = new System.Xml.XPath.XPathDocument(new StringReader("<r/>"));

        var loNavigator = loDataTable.CreateNavigator();

        var expr = expression;

        expr = new System.Text.RegularExpressions.Regex(@"([\+\-\*])").Replace(expr, " ${1} ");

        expr = expr.Replace("/", " div ").Replace("%", " mod ");



        return (double) loNavigator.Evaluate("number(" + expr + ")");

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
    /// Builds a random permutation of 0..in_totalOption-1 by rejection. It draws a number and keeps
    /// it only if not already placed, filling slots left to right. For 3 cards one run might draw
    /// 2, 2 (rejected), 0, 1, giving {2, 0, 1}. Slots start at -1, a value that Random.Range never
    /// returns here, so unfilled slots never count as a match.
    /// </summary>
    private void GenerateRandomPositionID(int in_totalOption)
    {
        Debug.Log("Reset options arrangement!!");

        bool isChosenIDExisted = false;
        int positionCounter = 0;
        int generatedNumber = 0;

        randomOptionArrangement = new int[in_totalOption];

        for(int i = 0; i < in_totalOption; i++)
        {
            randomOptionArrangement[i] = -1;
        }

        

        do
        {
            isChosenIDExisted = false;
            generatedNumber = UnityEngine.Random.Range(0, in_totalOption);

            for(int j = 0; j < in_totalOption; j++)
            {
                if(randomOptionArrangement[j] == generatedNumber)
                {
                    isChosenIDExisted = true;
                    break;
                }
            }


            if(isChosenIDExisted == false)
            {
                randomOptionArrangement[positionCounter] = generatedNumber;
                positionCounter += 1;
            }
        }
        while(positionCounter < in_totalOption);
    }



    private void PutOptionOnScreen()
    {
        for(int i = 0; i < totalOptionAmount; i++)
        {
            optionScriptArray[i].PutOptionOnScreen();
        }
    }


    /// <summary>
    /// Full reset between questions: it clears picks, answer text and card values, hides every card
    /// and solution slot, and puts the loaded plate back above the screen and the plate at its
    /// start. It also raises the black cover, which the intro coroutines then shrink away.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        userAnswerList.Clear();
        userChosenOptionCount = 0;
        userAnswerTotal = 0;
        optionValueList.Clear();


        for(int i = 0; i < optionScriptArray.Length; i++)
        {
            optionScriptArray[i].ResetOptionObject();
            loadedOptionScriptArray[i].ResetOptionObject();
        }

        for(int i = 0; i < answerOptionScriptArray.Length; i++)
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
    /// Lets the player retry the same question: it empties the plate and re-shows the cards without
    /// touching the card values, the layout or the target.
    /// </summary>
    private void ResetQuestion()
    {
        userAnswerList.Clear();
        userChosenOptionCount = 0;
        userAnswerTotal = 0;

        for(int i = 0; i < optionScriptArray.Length; i++)
        {
            loadedOptionScriptArray[i].ResetOptionObject();
        }
        
        PutOptionOnScreen();
    }

    /// <summary>
    /// Tutorial retry after a wrong answer: it also clears the answer text and brings the submit
    /// button back, since the submit path hid it.
    /// </summary>
    private void ResetQuestionForTutorial()
    {

        userAnswerString = string.Empty;
        userAnswerList.Clear();
        userChosenOptionCount = 0;
        userAnswerTotal = 0;

        for(int i = 0; i < optionScriptArray.Length; i++)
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
        foreach(GameObject go in tutorialStepObjectList)
        {
            go.SetActive(false);
        }

        foreach(GameObject go in highlightObjectList)
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Scales the buttons in or out over 0.1 s and mirrors the state in isGaming. During the
    /// tutorial only submit is shown, so the player cannot reset there.
    /// </summary>
    private void OnOffButtons(bool in_isOn)
    {
        if(in_isOn == true)
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);

            if(GetCurrentGameStatus() != GameStatus.TUTORIAL)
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
    /// Tutorial intro: the cover shrinks, the plate drops in (which itself enables the buttons when
    /// it lands), the cards appear, and then the highlights and the step 0 instruction are shown.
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

        foreach(GameObject go in highlightObjectList)
        {
            go.SetActive(true);
        }
        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1_NT);
        yield return new WaitForSeconds(0.3f);
        OnOffButtons(true);
    }

    /// <summary>
    /// Clears the cards first. On a correct sum the plate lifts away and the tutorial advances to
    /// step 1. On a wrong sum, feedback shows for a second, then the picks are cleared, and the
    /// instruction returns a second later.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");
        for(int i = 0; i < optionScriptArray.Length; i++)
        {
            optionScriptArray[i].ResetOptionObject();
        }


        if(isCorrect == true)
        {
            StartCoroutine(StartPlateEaseOutAnimation());
            yield return new WaitForSeconds(1);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            yield return new WaitForSeconds(0.1f);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
            yield return new WaitForSeconds(1);
            ResetQuestionForTutorial();
            yield return new WaitForSeconds(1);
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1_NT);
        }
    }



    /// <summary>
    /// Same staging as the tutorial intro without the tutorial overlays: cover out, plate in after
    /// 0.5 s, cards after another 0.6 s, then buttons.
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
    }


    /// <summary>
    /// Plays the result and records it. A correct answer lifts the plate away and counts toward the
    /// score. A wrong answer first reveals the found solution cards, if any, then drops the plate.
    /// After that the cover returns, the answer is stored with its id and picked values, and the
    /// score is set to correct count times 1000, so 3 correct gives "3000".
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer");
        JsonAnswer userAnswer = new JsonAnswer();

        // Card objects are cleared before the result plays so taps cannot add values during the
        // animation.
        for(int i = 0; i < optionScriptArray.Length; i++)
        {
            optionScriptArray[i].ResetOptionObject();
        }

        yield return new WaitForSeconds(0.5f);

        if(isCorrect == true)
        {
            StartCoroutine(StartPlateEaseOutAnimation());
            yield return new WaitForSeconds(1);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
        }
        else
        {
            // The solution is revealed only when the search found one; otherwise the plate falls
            // straight away.
            if(isFoundAnswerValues == true)
            {
                for(int i = 0; i < totalAnswerValue; i++)
                {
                    answerOptionScriptArray[i].OnOffAnswerOption(true);
                }
                yield return new WaitForSeconds(1);
            }
            
            StartCoroutine(StartPlateFallDownAnimation());
            yield return new WaitForSeconds(1);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            ShowWrong();
            yield return new WaitForSeconds(2);
            userAnswer.correct = "0";
            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);
        }

        yield return new WaitForSeconds(1);
        plateObject.SetActive(false);
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1, 1, 1));
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);
        SetUserScore((GetUserCorrectCount()*1000).ToString());

        yield return new WaitForSeconds(1);

        // In accuracy mode a miss resets the correct count and ends the game. Otherwise play moves
        // on regardless of the result.
        if(isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            ResetUserCorrectCount();
            EndGame();
        }
        else
        {
            NextQuestion();
        }
    }


    /// <summary>
    /// A short dip to y -10 and back over 0.2 s, giving feedback for each dropped card.
    /// </summary>
    private IEnumerator StartPlateBouncingAnimation()
    {
        TweenPosition.Begin(plateObject, 0.1f, new Vector3(0, -10, 0));
        yield return new WaitForSeconds(0.1f);
        TweenPosition.Begin(plateObject, 0.1f, initialPlatePosition);
    }

    /// <summary>
    /// Brings the loaded plate down from its off-screen y 1500 to its recorded position, then
    /// enables the buttons once the 0.5 s tween ends.
    /// </summary>
    private IEnumerator StartPlateEaseInAnimation()
    {
        sfxAudioSource.PlayOneShot(hookInAudio);
        TweenPosition.Begin(loadedObjectPlateParent, 0.5f, initialLoadedObjectPlatePosition).method = UITweener.Method.BounceIn;
        yield return new WaitForSeconds(0.5f);
        OnOffButtons(true);
    }


    /// <summary>
    /// Sends the loaded plate back up to y 1500, the same off-screen spot that the reset paths use.
    /// </summary>
    private IEnumerator StartPlateEaseOutAnimation()
    {
        sfxAudioSource.PlayOneShot(hookInAudio);
        TweenPosition.Begin(loadedObjectPlateParent, 0.5f, new Vector3(0, 1500, 0)).method = UITweener.Method.BounceOut;
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// The fall sound is delayed 0.1 s so it lands during the 0.3 s drop instead of at its start.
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



    #region Tutorial

    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }

    #endregion
}
