/*
 * Runs a counting round: a spaceship flies in, a number word appears at the top, and the player
 * taps number cards, each of which drops a passenger sprite into the ship, before submitting.
 * Questions come either from JSON deserialized into the nested P504 classes or from five built-in
 * dummy questions, chosen through the inherited useDummyData flag. The tutorial uses the dummies
 * and the timed game uses the JSON data. Each question goes through InitializeQuestion, which
 * clears the last round, picks 2 to 6 cards from the difficulty and shuffles their slots, then
 * starts an intro coroutine. The player submits by button or by the timer in Update; the answer is
 * graded, then a coroutine plays feedback, records the answer and score, and moves on or ends the
 * game.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class P02_SpaceShuttle_K_505_ScriptManager : GameManager_ZapZapMath
{

    /// <summary>
    /// Built by GenerateDummyQuestions and indexed with the same inherited question index as the
    /// JSON list, so in dummy mode that index has to stay below five.
    /// </summary>
    List<ResponseQuestion_P504> dummyQuestionList;
    /// <summary>
    /// The question on screen, set by SetUpDummyQuestion or SetUpRealQuestion. Grading, card
    /// building and the recorded question id all read it.
    /// </summary>
    ResponseQuestion_P504 currentQuestionClass = new ResponseQuestion_P504();

    #region parse data from json

    /// <summary>
    /// Null until DeserializeObjectFromJson runs, so GetQuestionResponseData and real-mode
    /// GetCurrentQuestion depend on deserialization having happened first.
    /// </summary>
    JsonResponse_P504 questionData;

    public class JsonResponse_P504 : JsonResponse
    {
        public ResponseData_P504 data { get; set; }        
    }

    public class ResponseData_P504 : ResponseData
    {
        public List<ResponseQuestion_P504> questions { get; set; }        
    }

    /// <summary>
    /// SetAllCardsObject parses the options with int.Parse and reads only the first difficulty + 1
    /// of them, so later options may be empty strings, as in the dummy questions.
    /// </summary>
    public class ResponseQuestion_P504 : ResponseQuestion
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
    /// Each call replaces the whole question set; property names follow the JSON keys, for example
    /// data.questions[i].answer_option_1.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P504>(jsonString);
    }

    protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Reads from the dummy list or the JSON list at the inherited index. The caller must set
    /// useDummyData beforehand, as SetUpDummyQuestion and SetUpRealQuestion do.
    /// </summary>
    protected ResponseQuestion_P504 GetCurrentQuestion()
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

    #endregion parse data from json

    #region tutorial

    int tutorialIndex;

    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    /// <summary>
    /// The code addresses indices 0, 1 and 2 directly: 0 is the card-tapping prompt, 1 the 'Fly'
    /// prompt, and 2 the step shown after a correct tutorial answer.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;

    /// <summary>
    /// These strings are used as keys for GameSetting.GetLocalizedString before display, not shown
    /// as they are.
    /// </summary>
    string tutorialText1 = "Using the cards below, quickly make the correct number of passengers that you see at the top.";
    string tutorialText2 = "Tap 'Fly' to submit your answer.";
    string tutorialWrongFeedbackString = "That's not right. Try again.";

    /// <summary>
    /// Set when a tutorial question is initialized. ClickedCard combines it with isTutorialAnswered
    /// so that only the first tap advances the tutorial.
    /// </summary>
    public bool isInteractiveTutorial;
    public List<GameObject> tutorialHighlightList = new List<GameObject>();

    /// <summary>
    /// Written by OnAnswerSubmitted and read again by the submission coroutines after their waits.
    /// </summary>
    public bool isCorrect;
    public int currentQuestionId;
    public bool isTutorialAnswered;

    #endregion tutorial

    #region setup game

    #region dummy question

    /// <summary>
    /// Kept as fields and refilled on every GenerateDummyQuestions call, so the list always holds
    /// these same five instances.
    /// </summary>
    ResponseQuestion_P504 dummyQuestion1 = new ResponseQuestion_P504();
    ResponseQuestion_P504 dummyQuestion2 = new ResponseQuestion_P504();
    ResponseQuestion_P504 dummyQuestion3 = new ResponseQuestion_P504();
    ResponseQuestion_P504 dummyQuestion4 = new ResponseQuestion_P504();
    ResponseQuestion_P504 dummyQuestion5 = new ResponseQuestion_P504();

    #endregion dummy question
    #endregion setup game

    /// <summary>
    /// Values of the tapped cards joined with ", " and ending in a trailing ", ", or "0" when
    /// nothing was tapped; stored as the recorded answer.
    /// </summary>
    public string userAnswerString;

    #region game object

    public GameObject resetButtonObject;
    public GameObject submitButtonObject;
    public GameObject questionLabelObject;
    public GameObject timerObject;
    /// <summary>
    /// Seconds allowed per question. questionTimer counts down from it, and timerAmount is the
    /// remaining fraction drawn as the timer fill.
    /// </summary>
    public float gameTimer;
    private float questionTimer;
    private float timerAmount;
    private bool isCountingTime;

    public GameObject blackCoverSpriteObject;
    public bool isQuestioning;

    /// <summary>
    /// Index into spaceShipObjectArray and shipFlameObjectArray, drawn anew from 0 to 5 for each
    /// question.
    /// </summary>
    public int currentShipID;
    public int totalCardAmount;
    public GameObject card2Parent;
    public GameObject card3Parent;
    public GameObject card4Parent;
    public GameObject card5Parent;
    public GameObject card6Parent;
    /// <summary>
    /// A permutation of 0 to totalCardAmount - 1; card i is sent to position slot
    /// randomCardArrangement[i].
    /// </summary>
    public int[] randomCardArrangement;
    public GameObject card2SizeObject;
    public GameObject card3SizeObject;
    public GameObject card4SizeObject;
    public GameObject card5SizeObject;
    public GameObject card6SizeObject;
    /// <summary>
    /// Tapped card objects in tap order; the count also selects the next free passenger slot.
    /// </summary>
    public List<GameObject> userAnswerList;
    public GameObject cardInitialPoint;
    public GameObject spaceShipInitialPoint;
    public GameObject spaceShipEndPoint;
    public AudioClip planeInAudio;
    public AudioClip planeOutAudio;
    public AudioClip yayAudio;
    public AudioClip booAudio;

    /// <summary>
    /// Both arrays are indexed by value - 1, so with these default sizes card values must be 1 to
    /// 20.
    /// </summary>
    public Sprite[] cardSpriteArray = new Sprite[20];
    public Sprite[] passangerSpriteArray = new Sprite[20];

    /// <summary>
    /// Card slots 0 to 5 run parallel with cardScriptArray, cardSpriteClassArray and optionValue; a
    /// question uses only the first totalCardAmount of them.
    /// </summary>
    public GameObject[] cardObjectArray = new GameObject[6];
    public GameObject[] spaceShipObjectArray = new GameObject[6];
    public GameObject[] shipFlameObjectArray = new GameObject[6];
    public GameObject[] passangerObjectArray = new GameObject[20];

    public int[] optionValue = new int[6];

    public GameObject[] card2PositionArray = new GameObject[2];
    public GameObject[] card3PositionArray = new GameObject[3];
    public GameObject[] card4PositionArray = new GameObject[4];
    public GameObject[] card5PositionArray = new GameObject[5];
    public GameObject[] card6PositionArray = new GameObject[6];

    /// <summary>
    /// Filled once in OnStart so the per-question loops can skip GetComponent; their fixed length
    /// of 6 caps cardObjectArray at six entries.
    /// </summary>
    private P02_NumberCardScript[] cardScriptArray = new P02_NumberCardScript[6];
    private UI2DSprite[] cardSpriteClassArray = new UI2DSprite[6];

    public AudioSource sfxAudioSource;

    #endregion game object
    #region game flow specific

    /// <summary>
    /// Prepares state before any question: caches the card components, covers the screen, builds
    /// the dummy questions, and hides the tutorial UI and buttons. The question index is reset
    /// before it is copied into currentQuestionId.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        isInteractiveTutorial = false;
        isCorrect = false;
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        for (int i = 0; i < cardObjectArray.Length; i++)
        {
            cardScriptArray[i] = cardObjectArray[i].GetComponent<P02_NumberCardScript>();
            cardSpriteClassArray[i] = cardObjectArray[i].GetComponent<UI2DSprite>();
        }

        // The full-scale black cover hides the scene until an intro coroutine shrinks it.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        GenerateDummyQuestions();
        OffAllInteractiveTutorialObjects();
        OnOffButtons(false);
        Debug.Log("on start() now");
    }

    /// <summary>
    /// Nothing is built here; cards and labels are configured per question from InitializeQuestion.
    /// </summary>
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
    /// Shared entry for the tutorial question, real questions and each next question. It resets
    /// every card, passenger, ship and the timer first, then chooses dummy or JSON data from the
    /// game status; with any other status it only resets.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus().ToString());
        ResetObjectsBeforeQuestion();
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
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
    /// Every tapped card must equal the question number, compared as strings. Example: question
    /// "4", tapping 4 gives "4, " and is correct; tapping 4 then 3 gives "4, 3, " and is wrong; no
    /// taps gives "0" and is wrong. Buttons are hidden first so they cannot be pressed while
    /// feedback plays.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        OnOffButtons(false);

        #region process answer(s) from user

        // Starts true, and any single mismatching card clears it, so one wrong tap fails the whole
        // answer.
        isCorrect = true;

        if (userAnswerList.Count == 0)
        {
            //user press submit before any input
            userAnswerString = "0";
            isCorrect = false;
        }
        else
        {
            userAnswerString = string.Empty;
            //loop through each answer from user
            foreach (GameObject eachAnswer in userAnswerList)
            {
                userAnswerString += eachAnswer.GetComponent<P02_NumberCardScript>().cardIntValue.ToString() + ", ";
                // A tapped card is hidden, so one card cannot be counted twice.
                if (eachAnswer.GetComponent<P02_NumberCardScript>().cardIntValue.ToString() != currentQuestionClass.question)
                {
                    isCorrect = false;
                }
            }
        }

        Debug.Log("check user answer: " + userAnswerString);

        // The route depends on the status at submit time; under any other status the answer is
        // graded but no feedback runs.
        if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            RunSubmittingAnswer();
        }
        else if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            RunSubmittingAnswerForTutorial();
        }
        #endregion process answer(s) from user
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
    /// InitializeQuestion already resets the scene, so no separate transition runs here.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    /// <summary>
    /// Builds five tutorial questions, all asking for 4. Difficulty k fills k + 1 options, and the
    /// unused options stay empty strings that SetAllCardsObject never parses.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P504>();

        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question = "4";
        dummyQuestion1.answer_option_1 = "4";
        dummyQuestion1.answer_option_2 = "3";
        dummyQuestion1.answer_option_3 = string.Empty;
        dummyQuestion1.answer_option_4 = string.Empty;
        dummyQuestion1.answer_option_5 = string.Empty;
        dummyQuestion1.answer_option_6 = string.Empty;

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question = "4";
        dummyQuestion2.answer_option_1 = "4";
        dummyQuestion2.answer_option_2 = "3";
        dummyQuestion2.answer_option_3 = "2";
        dummyQuestion2.answer_option_4 = string.Empty;
        dummyQuestion2.answer_option_5 = string.Empty;
        dummyQuestion2.answer_option_6 = string.Empty;

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question = "4";
        dummyQuestion3.answer_option_1 = "4";
        dummyQuestion3.answer_option_2 = "3";
        dummyQuestion3.answer_option_3 = "2";
        dummyQuestion3.answer_option_4 = "1";
        dummyQuestion3.answer_option_5 = string.Empty;
        dummyQuestion3.answer_option_6 = string.Empty;

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "4";
        dummyQuestion4.answer_option_1 = "4";
        dummyQuestion4.answer_option_2 = "3";
        dummyQuestion4.answer_option_3 = "2";
        dummyQuestion4.answer_option_4 = "5";
        dummyQuestion4.answer_option_5 = "6";
        dummyQuestion4.answer_option_6 = "7";

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.question = "4";
        dummyQuestion5.answer_option_1 = "4";
        dummyQuestion5.answer_option_2 = "3";
        dummyQuestion5.answer_option_3 = "2";
        dummyQuestion5.answer_option_4 = "9";
        dummyQuestion5.answer_option_5 = "8";
        // The correct value 4 appears twice here, so tapping both 4 cards still grades as correct.
        dummyQuestion5.answer_option_6 = "4";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    #endregion game flow specific
    #region game flow

    /// <summary>
    /// Drains the timer every frame while a real question is live. Example: with gameTimer 10,
    /// after 4 s questionTimer is 6 and the fill is 0.6. At zero it submits automatically;
    /// OnClickSubmitButton clears isCountingTime, so this fires only once per question.
    /// </summary>
    void Update()
    {
        if (isCountingTime)
        {
            questionTimer -= Time.deltaTime;
            timerAmount = (questionTimer / gameTimer);
            timerObject.GetComponent<UI2DSprite>().fillAmount = timerAmount;

            if (questionTimer <= 0)
            {
                OnClickSubmitButton();
            }
        }
    }

    /// <summary>
    /// Acts only while the first tutorial step is visible. It switches to the 'Fly' prompt and
    /// turns on submit; reset stays hidden during the tutorial.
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
    /// Hides all tutorial UI, then hands over to StartGame through ProceedToPlayingGame.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        OffAllInteractiveTutorialObjects();
        ProceedToPlayingGame();
    }

    /// <summary>
    /// Shared by the button and the timer. Stopping the count first keeps Update from submitting a
    /// second time.
    /// </summary>
    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        isCountingTime = false;
        OnAnswerSubmitted();
    }

    /// <summary>
    /// Lets the player retry the same question: it clears the taps and restores the cards where
    /// they are, without reshuffling them or refilling the timer.
    /// </summary>
    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        ResetQuestion();
    }

    /// <summary>
    /// Moves one card into the ship. The passenger slot whose index equals the taps so far gets the
    /// sprite for the card's value, and the card is hidden so it cannot be tapped again. Example: a
    /// first tap on a 3 card fills slot 0 with passangerSpriteArray[2].
    /// </summary>
    public void ClickedCard(int in_cardValue, GameObject in_cardObject)
    {
        Debug.Log("clicking card : " + in_cardObject.GetComponent<P02_NumberCardScript>().cardIntValue + ", answerListCount : " + userAnswerList.Count);
        Quaternion identityRot = Quaternion.Euler(0, 0, 0);
        passangerObjectArray[userAnswerList.Count].transform.localRotation = identityRot;
        passangerObjectArray[userAnswerList.Count].GetComponent<UI2DSprite>().sprite2D = passangerSpriteArray[in_cardValue - 1];
        passangerObjectArray[userAnswerList.Count].GetComponent<UI2DSprite>().MakePixelPerfect();
        passangerObjectArray[userAnswerList.Count].SetActive(true);
        userAnswerList.Add(in_cardObject);
        in_cardObject.SetActive(false);

        // In the tutorial, only the first tap advances to the 'Fly' prompt and shows submit.
        if (isInteractiveTutorial && !isTutorialAnswered)
        {
            isTutorialAnswered = true;
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            OnOffButtons(true);
        }
    }

    /// <summary>
    /// Dummy mode has to be set before GetCurrentQuestion chooses its list.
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
    /// Sets the label and cards, then hides the first totalCardAmount passenger slots, which is the
    /// most taps the question allows.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        Debug.Log("question: " + currentQuestionClass.question);
        SetQuestionLabel(currentQuestionClass.question);
        SetAllCardsObject(currentQuestionClass.difficulty);

        for (int i = 0; i < totalCardAmount; i++)
        {
            passangerObjectArray[i].SetActive(false);
        }
    }

    /// <summary>
    /// Maps "0" through "20" to localized number words. Anything else, such as "21" or " 4", only
    /// logs and leaves the previous label text in place.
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
    }

    /// <summary>
    /// Difficulty "1" to "5" gives 2 to 6 cards, parsing that many options in order; int.Parse
    /// throws on an empty or non-numeric option, so those options must hold numbers. An unknown
    /// difficulty logs, leaves totalCardAmount at its previous value and activates no cards.
    /// </summary>
    private void SetAllCardsObject(string in_difficulty)
    {
        switch (in_difficulty)
        {
            case "1":
                //set up 2 cards
                Debug.Log("set up 2 cards");
                optionValue[0] = int.Parse(currentQuestionClass.answer_option_1);
                optionValue[1] = int.Parse(currentQuestionClass.answer_option_2);
                totalCardAmount = 2;
                SetCardSizeAndParent(2, card2SizeObject, card2Parent, card2PositionArray);
                break;
            case "2":
                //set up 3 cards
                Debug.Log("set up 3 cards");
                optionValue[0] = int.Parse(currentQuestionClass.answer_option_1);
                optionValue[1] = int.Parse(currentQuestionClass.answer_option_2);
                optionValue[2] = int.Parse(currentQuestionClass.answer_option_3);
                totalCardAmount = 3;
                SetCardSizeAndParent(3, card3SizeObject, card3Parent, card3PositionArray);
                break;
            case "3":
                //set up 4 cards
                Debug.Log("set up 4 cards");
                optionValue[0] = int.Parse(currentQuestionClass.answer_option_1);
                optionValue[1] = int.Parse(currentQuestionClass.answer_option_2);
                optionValue[2] = int.Parse(currentQuestionClass.answer_option_3);
                optionValue[3] = int.Parse(currentQuestionClass.answer_option_4);
                totalCardAmount = 4;
                SetCardSizeAndParent(4, card4SizeObject, card4Parent, card4PositionArray);
                break;
            case "4":
                //set up 5 cards
                Debug.Log("set up 5 cards");
                optionValue[0] = int.Parse(currentQuestionClass.answer_option_1);
                optionValue[1] = int.Parse(currentQuestionClass.answer_option_2);
                optionValue[2] = int.Parse(currentQuestionClass.answer_option_3);
                optionValue[3] = int.Parse(currentQuestionClass.answer_option_4);
                optionValue[4] = int.Parse(currentQuestionClass.answer_option_5);
                totalCardAmount = 5;
                SetCardSizeAndParent(5, card5SizeObject, card5Parent, card5PositionArray);
                break;
            case "5":
                //set up 6 cards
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
                Debug.Log("error in set all cards object");
                break;
        }
    }

    /// <summary>
    /// Shuffles the target slots, then configures the first in_totalCard cards. Each card takes the
    /// reference object's size, the sprite and value for its option, and the correct flag when its
    /// value equals the question.
    /// </summary>
    private void SetCardSizeAndParent(int in_totalCard, GameObject in_cardExampleSize, GameObject in_cardParent, GameObject[] in_targetPosition)
    {
        Debug.Log("Reset card arrangement!!");

        bool isMatched = false;
        int counter = 0;
        int randomValue = 0;
        randomCardArrangement = new int[in_totalCard];

        // The -1 fill keeps empty entries from matching a draw; with a 0 fill, a draw of 0 would
        // always be rejected and the loop would never finish.
        for (int k = 0; k < in_totalCard; k++)
        {
            randomCardArrangement[k] = -1;
        }

        // Draws a value from 0 to n - 1 and keeps it only if it has not been placed yet, until all
        // n are placed. Example with n = 3: draws 2, 2, 0, 1 give [2, 0, 1], and the repeated 2 is
        // discarded.
        do
        {
            isMatched = false;
            randomValue = UnityEngine.Random.Range(0, in_totalCard);
            for (int k = 0; k < in_totalCard; k++)
            {
                if (randomCardArrangement[k] == randomValue)
                {
                    isMatched = true;
                    break;
                }
            }

            if (!isMatched)
            {
                randomCardArrangement[counter] = randomValue;
                counter += 1;
            }
        } while (counter < in_totalCard);
        for (int i = 0; i < in_totalCard; i++)
        {
            cardObjectArray[i].SetActive(true);
            // Cards are reparented under the layout for this card count; ResetAllCard calls
            // ResetCardPositionAndParent on them before the next question.
            cardObjectArray[i].transform.parent = in_cardParent.transform;
            cardSpriteClassArray[i].width = in_cardExampleSize.GetComponent<UI2DSprite>().width;
            cardSpriteClassArray[i].height = in_cardExampleSize.GetComponent<UI2DSprite>().height;
            // Value 1 uses sprite 0; a value of 0, or one above the array size, falls outside the
            // array.
            cardSpriteClassArray[i].sprite2D = cardSpriteArray[optionValue[i] - 1];
            cardScriptArray[i].SetCardValueByInt(optionValue[i]);
            cardScriptArray[i].targetPosition = in_targetPosition[randomCardArrangement[i]];
            // String comparison, so a question of "04" marks no card. Cards that do not match are
            // not set to false here.
            if (optionValue[i].ToString() == currentQuestionClass.question)
            {
                cardScriptArray[i].SetIsCorrectCard(true);
            }
        }
    }

    /// <summary>
    /// Walks all six cards rather than totalCardAmount, so cards left over from a larger earlier
    /// question are cleared too. It also disables their colliders.
    /// </summary>
    private void ResetAllCard()
    {
        Debug.Log("reset all card");
        for (int i = 0; i < cardObjectArray.Length; i++)
        {
            cardScriptArray[i].OffTweenPosition();
            cardScriptArray[i].ResetCardPositionAndParent();
            cardObjectArray[i].GetComponent<BoxCollider2D>().enabled = false;
            cardObjectArray[i].SetActive(false);
        }
    }

    private void ResetAllPassenger()
    {
        for (int i = 0; i < passangerObjectArray.Length; i++)
        {
            passangerObjectArray[i].SetActive(false);
        }
    }

    /// <summary>
    /// Used by the retry paths: reactivates the current cards, restores white colour and scales
    /// them back to full size where they stand.
    /// </summary>
    private void ResetCardWithoutResetPosition()
    {
        for (int i = 0; i < totalCardAmount; i++)
        {
            cardObjectArray[i].SetActive(true);
            cardSpriteClassArray[i].color = Color.white;
            TweenScale.Begin(cardObjectArray[i], 0.1f, Vector3.one);
        }
    }

    private void PutCardsOnScreen()
    {
        Debug.Log("put cards on screen");
        for (int i = 0; i < totalCardAmount; i++)
        {
            cardScriptArray[i].ActivateCardToScreen();
        }
    }

    private void DisplayCorrectCards()
    {
        Debug.Log("display correct cards");
        for (int i = 0; i < totalCardAmount; i++)
        {
            cardScriptArray[i].DisplayCorrectCard();
        }
    }

    /// <summary>
    /// Shrinks the cards to zero over 0.1 s; they stay active until ResetAllCard runs.
    /// </summary>
    private void OffAllCards()
    {
        for (int i = 0; i < totalCardAmount; i++)
        {
            TweenScale.Begin(cardObjectArray[i], 0.1f, Vector3.zero);
        }
    }

    /// <summary>
    /// Returns every ship to the start point and hides it, so during a question only the ship at
    /// currentShipID shows.
    /// </summary>
    private void OffAllShips()
    {
        foreach (GameObject eachObject in spaceShipObjectArray)
        {
            eachObject.transform.localPosition = spaceShipInitialPoint.transform.localPosition;
            eachObject.SetActive(false);
        }
    }

    /// <summary>
    /// Full clean-up between questions: clears answers, hides all passengers, cards and ships,
    /// stops and refills the timer, and puts the black cover back at full scale for the intro to
    /// shrink.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        userAnswerList.Clear();
        ResetAllPassenger();
        ResetAllCard();
        OffAllShips();

        isCountingTime = false;
        questionTimer = gameTimer;
        timerObject.GetComponent<UI2DSprite>().fillAmount = 1;

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    private void ResetQuestion()
    {
        userAnswerString = string.Empty;
        userAnswerList.Clear();
        ResetAllPassenger();
        ResetCardWithoutResetPosition();
    }

    /// <summary>
    /// Same as ResetQuestion, plus turning submit back on, because OnAnswerSubmitted hid it.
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
    /// Turning on never shows the reset button in the tutorial; turning off hides both buttons.
    /// </summary>
    private void OnOffButtons(bool in_isOn)
    {
        if (in_isOn)
        {
            if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
            {
                resetButtonObject.SetActive(true);
                resetButtonObject.GetComponent<UI2DSprite>().color = Color.white;
            }
            submitButtonObject.SetActive(true);
            submitButtonObject.GetComponent<UI2DSprite>().color = Color.white;
        }
        else if (!in_isOn)
        {
            submitButtonObject.SetActive(false);
            resetButtonObject.SetActive(false);
        }
    }

    private void OffAllInteractiveTutorialObjects()
    {
        tutorialMainParent.SetActive(false);
        tapAnywhereContainer.SetActive(false);
        foreach (GameObject eachObject in tutorialStepObjectList)
        {
            eachObject.SetActive(false);
        }
        foreach (GameObject eachObject in tutorialHighlightList)
        {
            eachObject.SetActive(false);
        }
    }
    #endregion game flow

    /// <summary>
    /// The ship enters from the start point to x 0 at the start height in 0.3 s. After 0.5 s the
    /// flame goes out and the ship settles 10 units lower. All positions are local.
    /// </summary>
    private IEnumerator StartSpaceShipIn()
    {
        spaceShipObjectArray[currentShipID].SetActive(true);
        shipFlameObjectArray[currentShipID].SetActive(true);
        spaceShipObjectArray[currentShipID].transform.localPosition = spaceShipInitialPoint.transform.localPosition;
        sfxAudioSource.GetComponent<AudioSource>().PlayOneShot(planeInAudio);
        TweenPosition.Begin(spaceShipObjectArray[currentShipID], 0.3f, new Vector3(0, (spaceShipInitialPoint.transform.localPosition.y), 0));
        yield return new WaitForSeconds(0.5f);
        shipFlameObjectArray[currentShipID].SetActive(false);

        TweenPosition.Begin(spaceShipObjectArray[currentShipID], 0.3f, new Vector3(0, (spaceShipInitialPoint.transform.localPosition.y - 10), 0));
    }

    /// <summary>
    /// Reverses the entry: the ship rises back to the start height, the flame lights after 0.3 s,
    /// the sound plays 0.2 s later, and the ship leaves to x -1600.
    /// </summary>
    private IEnumerator StartSpaceShipOut()
    {
        TweenPosition.Begin(spaceShipObjectArray[currentShipID], 0.3f, new Vector3(0, (spaceShipInitialPoint.transform.localPosition.y), 0));
        yield return new WaitForSeconds(0.3f);
        shipFlameObjectArray[currentShipID].SetActive(true);
        yield return new WaitForSeconds(0.2f);
        sfxAudioSource.GetComponent<AudioSource>().PlayOneShot(planeOutAudio);

        TweenPosition.Begin(spaceShipObjectArray[currentShipID], 0.3f, new Vector3(-1600, (spaceShipInitialPoint.transform.localPosition.y), 0));
    }

    #region game coroutine

    /// <summary>
    /// After 0.2 s the cover shrinks over 0.5 s, and a second later a random ship flies in. After
    /// one more second the cards appear along with the first tutorial step and its highlights. No
    /// countdown is started in the tutorial.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(0, 0, 0));
        yield return new WaitForSeconds(1f);

        // Random.Range with int arguments excludes the upper bound, giving 0 to 5 for the six
        // ships.
        currentShipID = UnityEngine.Random.Range(0, 6);
        StartCoroutine(StartSpaceShipIn());
        yield return new WaitForSeconds(1f);

        PutCardsOnScreen();
        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);

        foreach (GameObject eachObject in tutorialHighlightList)
        {
            eachObject.SetActive(true);
        }
    }

    /// <summary>
    /// When correct, the ship leaves and after 1 s the final tutorial step shows. When wrong, the
    /// prompt shows the retry text; after 1 s the taps are cleared and submit returns, and 1 s
    /// later the 'Fly' prompt comes back.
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
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
            GetSoundManager().PlaySoundEffect(losingSoundClip);
            yield return new WaitForSeconds(1);
            ResetQuestionForTutorial();

            yield return new WaitForSeconds(1f);
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
        }
    }

    /// <summary>
    /// Same intro as the tutorial, but it ends by showing the buttons and starting the countdown,
    /// so time only runs once the cards are on screen.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(0, 0, 0));
        yield return new WaitForSeconds(1f);

        currentShipID = UnityEngine.Random.Range(0, 6);
        StartCoroutine(StartSpaceShipIn());
        yield return new WaitForSeconds(1f);

        PutCardsOnScreen();
        OnOffButtons(true);
        isCountingTime = true;
    }

    /// <summary>
    /// Feedback, recording and transition for a real question. When correct, the cards are cleared
    /// and the ship leaves; when wrong, DisplayCorrectCard is called on each current card. The
    /// cards shrink about 4 s (correct) or 5 s (wrong) after the first wait, then the cover returns
    /// and the answer is recorded.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + userAnswerString);

        JsonAnswer userAnswer = new JsonAnswer();

        OnOffButtons(false);
        //show correct and open spaceship (if correct)
        ResetAllPassenger();
        if (isCorrect)
        {
            ResetAllCard();
            StartCoroutine(StartSpaceShipOut());
        }
        else
        {
            DisplayCorrectCards();
        }


        yield return new WaitForSeconds(1f);
        if (isCorrect)
        {
            sfxAudioSource.PlayOneShot(yayAudio);
            yield return new WaitForSeconds(1f);
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);
            UpdateCurrentQuestionInProgressBar(true);
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
        }
        else
        {
            sfxAudioSource.PlayOneShot(booAudio);
            yield return new WaitForSeconds(2f);
            GetSoundManager().PlaySoundEffect(losingSoundClip);
            ShowWrong();
            yield return new WaitForSeconds(1.5f);
            UpdateCurrentQuestionInProgressBar(false);
            userAnswer.correct = "0";
        }

        yield return new WaitForSeconds(0.5f);
        OffAllCards();

        //cover black and show next ship
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1, 1, 1));

        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);
        // The score is the correct count times 1000, taken after this answer was counted; for
        // example, a third correct answer gives "3000".
        SetUserScore((GetUserCorrectCount() * 1000).ToString());

        // Waits past the 0.5 s cover tween before the next setup resets the scene.
        yield return new WaitForSeconds(1f);

        // In accuracy mode a single wrong answer resets the correct count and ends the session;
        // otherwise play goes on to the next question.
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

    /// <summary>
    /// Yields one frame and ends.
    /// </summary>
    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    #endregion game coroutine

    /// <summary>
    /// Only logs. Tutorial steps are switched in OnClickTapAnywhereContainer, ClickedCard and
    /// RunAnimationOfSubmittingAnswerDuringTutorial.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }

}
