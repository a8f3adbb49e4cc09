/*
 * Runs a counting round: a localized number word is shown, the player taps number cards, a
 * passenger sprite appears for each tap, and on submit a spaceship either flies off or the correct
 * cards are revealed. The base game manager drives it through the overridden hooks. OnStart caches
 * the card components and builds five dummy questions. InitializeQuestion then chooses dummy or
 * server data from the game status, and coroutines stage the black cover, the ship and the cards.
 * Taps collect card objects in userAnswerList, and OnAnswerSubmitted turns that list into a
 * correctness flag and an answer string. In tutorial status the answer only moves the step panels;
 * in started status it is recorded and scored, and then the game advances or ends.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P02_SpaceShuttle_K_504_ScriptManager : GameManager_ZapZapMath
{
    /// <summary>
    /// Top-level payload shape; Newtonsoft fills data from the server JSON in
    /// DeserializeObjectFromJson.
    /// </summary>
    public class JsonResponse_P504 : JsonResponse
    {
        public ResponseData_P504 data { get; set; }
    }

    public class ResponseData_P504 : ResponseData
    {
        public List<ResponseQuestion_P504> questions { get; set; }
    }

    /// <summary>
    /// question holds the target number as a string, and the label supports "0" to "20". difficulty
    /// "1" to "5" sets how many options become cards (difficulty plus one). Each used option must
    /// be an integer string.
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
    /// Stays null until DeserializeObjectFromJson runs; GetCurrentQuestion and
    /// GetQuestionResponseData both read through it.
    /// </summary>
    private JsonResponse_P504 questionData;
    /// <summary>
    /// The question now on screen. The dummy and real setup methods replace it, and it is read for
    /// the label, the card values, the correctness check and the recorded question_id.
    /// </summary>
    private ResponseQuestion_P504 currentQuestionClass = new ResponseQuestion_P504();
    /// <summary>
    /// Built in GenerateDummyQuestions during OnStart and indexed by the same question index as the
    /// server data.
    /// </summary>
    private List<ResponseQuestion_P504> dummyQuestionList;

    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    /// <summary>
    /// Not read or written by any method here.
    /// </summary>
    private int tutorialIndex;

    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;
    private string tutorialText1 = "Tap the right number based on the question above.";
    private string tutorialText2 = "Tap 'Fly' to submit your answer.";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    public List<GameObject> tutorialHighlightList = new List<GameObject>();

    private ResponseQuestion_P504 dummyQuestion1 = new ResponseQuestion_P504();
    private ResponseQuestion_P504 dummyQuestion2 = new ResponseQuestion_P504();
    private ResponseQuestion_P504 dummyQuestion3 = new ResponseQuestion_P504();
    private ResponseQuestion_P504 dummyQuestion4 = new ResponseQuestion_P504();
    private ResponseQuestion_P504 dummyQuestion5 = new ResponseQuestion_P504();

    public bool isInteractiveTutorial;
    public bool isCorrect;
    public int currentQuestionId;
    /// <summary>
    /// Makes the first card tap of a tutorial question switch the step panels; later taps leave the
    /// panels alone.
    /// </summary>
    public bool isTutorialAnswered;
    public string userAnswerString;
    public GameObject resetButtonObject;
    public GameObject submitButtonObject;
    public GameObject questionLabelObject;
    public GameObject blackCoverSpriteObject;
    public bool isQuestioning;
    /// <summary>
    /// Picked per question as 0 to 5, indexing spaceShipObjectArray and shipFlameObjectArray, which
    /// both have six entries.
    /// </summary>
    public int currentShipID;
    /// <summary>
    /// Set by SetAllCardsObject to the number of cards in play (2 to 6), and it bounds most
    /// per-card loops.
    /// </summary>
    public int totalCardAmount;

    /// <summary>
    /// Both sprite arrays are indexed by card value minus one, so card values must lie from 1 to
    /// 20; for example, a card of value 4 uses element 3.
    /// </summary>
    public Sprite[] cardSpriteArray = new Sprite[20];
    public Sprite[] passangerSpriteArray = new Sprite[20];
    /// <summary>
    /// The same six card objects serve every difficulty; only the first totalCardAmount are set up
    /// and shown for a question.
    /// </summary>
    public GameObject[] cardObjectArray = new GameObject[6];
    public GameObject[] spaceShipObjectArray = new GameObject[6];
    public GameObject[] shipFlameObjectArray = new GameObject[6];
    public GameObject[] passangerObjectArray = new GameObject[20];
    public GameObject card2Parent;
    public GameObject card3Parent;
    public GameObject card4Parent;
    public GameObject card5Parent;
    public GameObject card6Parent;
    /// <summary>
    /// Parsed option values in option order. Entries past totalCardAmount keep values from an
    /// earlier question and are not read.
    /// </summary>
    public int[] optionValue = new int[6];
    /// <summary>
    /// A random permutation: element i is the slot in the layout's position array that card i moves
    /// to.
    /// </summary>
    public int[] randomCardArrangement;
    public GameObject[] card2PositionArray = new GameObject[2];
    public GameObject[] card3PositionArray = new GameObject[3];
    public GameObject[] card4PositionArray = new GameObject[4];
    public GameObject[] card5PositionArray = new GameObject[5];
    public GameObject[] card6PositionArray = new GameObject[6];
    /// <summary>
    /// These caches hold six entries, filled in OnStart from cardObjectArray, so that array must
    /// not be longer than six.
    /// </summary>
    private P02_NumberCardScript[] cardScriptArray = new P02_NumberCardScript[6];
    private UI2DSprite[] cardSpriteClassArray = new UI2DSprite[6];
    public GameObject card2SizeObject;
    public GameObject card3SizeObject;
    public GameObject card4SizeObject;
    public GameObject card5SizeObject;
    public GameObject card6SizeObject;
    /// <summary>
    /// The tapped cards in tap order; its count also picks the next passenger slot in ClickedCard.
    /// </summary>
    public List<GameObject> userAnswerList;
    public GameObject cardInitialPoint;
    public GameObject spaceShipInitialPoint;
    public GameObject spaceShipEndPoint;
    public AudioClip planeInAudio;
    public AudioClip planeOutAudio;
    public AudioClip yayAudio;
    public AudioClip booAudio;
    public AudioSource sfxAudioSource;

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P504>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }
    
    /// <summary>
    /// Callers must set useDummyData first, as SetUpDummyQuestion and SetUpRealQuestion do.
    /// Otherwise the wrong list is read, or questionData is still null. An index past the end of
    /// either list throws ArgumentOutOfRangeException.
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

    protected override void OnStart()
    {
        // Starts the background music, resets the question index and clears the answer flags. It
        // also caches the sprite and card-script components of each card so later loops avoid
        // repeated GetComponent calls.
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isInteractiveTutorial = false;
        isCorrect = false;
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();
        
        for(int i = 0; i < cardObjectArray.Length; i++)
        {
            cardScriptArray[i] = cardObjectArray[i].GetComponent<P02_NumberCardScript>();
            cardSpriteClassArray[i] = cardObjectArray[i].GetComponent<UI2DSprite>();
        }
        // The cover starts at full scale and hides the board until an initializing coroutine
        // tweens it down to zero.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // The dummy list must exist before any tutorial question is set up, because
        // SetUpDummyQuestion indexes it.
        GenerateDummyQuestions();
        OffAllInteractiveTutorialObjects();
        OnOffButtons(false);
        Debug.Log("on start() now");
    }

    protected override void SetUpGame()
    {

    }

    protected override void OnJsonDataDeserialized()
    {

    }

    protected override void OnGameReady()
    {
        // When the hint button is enabled, the hint animation is shown and play starts straight
        // away. Otherwise nothing else happens here and the game waits for another call such as
        // OnClickCloseHintButton.
        base.OnGameReady();

        if (showHintButton)
        {
            // show hint animation
            UiManager_ZapZapMath.Instance.ShowHintAnimation();

            StartGame();
        }
    }

    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }

    /// <summary>
    /// Dispatches on game status: TUTORIAL sets up a dummy question with the tutorial panels, and
    /// GAME_STARTED sets up the real question at the current index. In any other status the method
    /// only resets the board and leaves the cover shown.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus());
        // Clearing comes first so that the previous question's answers, passengers, cards and ship
        // are gone before new cards are activated and positioned.
        ResetObjectsBeforeQuestion();

        if (GetCurrentGameStatus() == GameManager_ZapZapMath.GameStatus.TUTORIAL)
        {
            isInteractiveTutorial = true;
            isTutorialAnswered = false;
            SetUpDummyQuestion();
            StartCoroutine(RunAnimationOfInitializingTutorialQuestion());
        }
        else if (GetCurrentGameStatus() == GameManager_ZapZapMath.GameStatus.GAME_STARTED)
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
    /// Works out correctness from the tapped cards. isCorrect starts true and is cleared by an
    /// empty list or by any tapped card whose value differs from the question. For example, with
    /// question "4", taps of 4 then 3 give "4, 3, " and a wrong result, while tapping both 4 cards
    /// in a question that has two of them passes.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        // Hides the buttons first so a second submit cannot start another animation while this one
        // runs.
        OnOffButtons(false);
        isCorrect = true;
        
        if (userAnswerList.Count == 0 )
        {
            // With no card tapped, the recorded answer is the string "0".
            userAnswerString = "0";
            isCorrect = false;
        } 
        else
        {
            userAnswerString = string.Empty;            
            foreach ( GameObject cardObject in userAnswerList)
            {
                // Each value is followed by ", ", so the string keeps a trailing separator, for
                // example "4, ".
                userAnswerString = userAnswerString + cardObject.GetComponent<P02_NumberCardScript>().cardIntValue + ", ";
                // Values are compared as text with the question string, so "04" would never match
                // a card value of 4.
                if (cardObject.GetComponent<P02_NumberCardScript>().cardIntValue.ToString() != currentQuestionClass.question)
                {
                    isCorrect = false;
                }
            }
        }
        
        Debug.Log("check user answer: " + userAnswerString);
        if (GetCurrentGameStatus() == GameManager_ZapZapMath.GameStatus.GAME_STARTED)
        {
            RunSubmittingAnswer();
        }
        else if (GetCurrentGameStatus() == GameManager_ZapZapMath.GameStatus.TUTORIAL)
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
    /// The next question reuses the full initialization path: reset, setup and the entry animation.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }
    
    /// <summary>
    /// Builds five tutorial questions, all with target "4". Dummy n has difficulty n and fills its
    /// first n + 1 options, and the unused options stay empty. Those empty options are never parsed
    /// because SetAllCardsObject reads only as many options as the difficulty gives. The fifth
    /// dummy lists 4 twice, so it has two correct cards.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P504>();
        
        //0 to 20
        
        //difficulty 1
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
        dummyQuestion5.answer_option_6 = "4";
        
        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }


    private void Update()
    {
    }

    /// <summary>
    /// Acts only while the first tutorial step is showing. It moves to the submit step the same way
    /// a first card tap does, and hides itself.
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
            return;
        }
    }

    /// <summary>
    /// Leaves the tutorial: hides every tutorial panel and highlight, then starts the real game.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        OffAllInteractiveTutorialObjects();
        ProceedToPlayingGame();
    }

    public void OnClickCloseHintButton()
    {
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
    /// Called when a card is tapped. It shows the passenger for that value in the next free slot,
    /// adds the card to the answer list and shrinks the card away. The slot is the list count
    /// before the add, so the first tap fills passenger 0 and the second fills passenger 1.
    /// </summary>
    public void ClickedCard(int in_cardValue, GameObject in_cardObject)
    {
        Debug.Log("clicking card : " + in_cardObject.GetComponent<P02_NumberCardScript>().cardIntValue + ", answerListCount : " + userAnswerList.Count);
        Quaternion targetRotation = Quaternion.Euler(0,0,0);
        passangerObjectArray[userAnswerList.Count].transform.localRotation = targetRotation;
        // The passenger sprite comes from the card value minus one, so a value of 3 shows
        // passangerSpriteArray[2].
        passangerObjectArray[userAnswerList.Count].GetComponent<UI2DSprite>().sprite2D = passangerSpriteArray[in_cardValue - 1];
        passangerObjectArray[userAnswerList.Count].GetComponent<UI2DSprite>().MakePixelPerfect();
        passangerObjectArray[userAnswerList.Count].SetActive(true);
        userAnswerList.Add(in_cardObject);
        
        // The card is scaled to zero rather than deactivated, so ResetCardWithoutResetPosition can
        // scale it back in place.
        TweenScale.Begin(in_cardObject, 0.1f, Vector3.zero);
        
        // Only the first tap of a tutorial question advances the panels to the submit step and
        // enables the submit button.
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
    /// Sets useDummyData before reading, so the question comes from the dummy list;
    /// SetUpRealQuestion does the same for server data.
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
    /// Sets the label and cards from currentQuestionClass. It also hides the passengers for the
    /// cards in play, although ResetObjectsBeforeQuestion has already hidden all of them.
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
    /// Maps "0" to "20" onto a localized word; for example, "4" shows the localized "Four". Any
    /// other string only logs and leaves the label's previous text.
    /// </summary>
    private void SetQuestionLabel(string in_number)
    {
        switch(in_number)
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
    /// Difficulty "1" to "5" gives 2 to 6 cards, each paired with its size sample, parent and
    /// position array. int.Parse throws if a needed option is empty or not numeric. An unknown
    /// difficulty only logs: no card is activated and totalCardAmount keeps its previous value.
    /// </summary>
    private void SetAllCardsObject(string in_difficulty)
    {
        switch(in_difficulty)
        {
            case "1":
                Debug.Log("set up 2 cards");
                optionValue[0] = int.Parse(currentQuestionClass.answer_option_1);
                optionValue[1] = int.Parse(currentQuestionClass.answer_option_2);
                totalCardAmount = 2;
                SetCardSizeAndParent(2, card2SizeObject, card2Parent, card2PositionArray);
                break;
            case "2":
                Debug.Log("set up 3 cards");
                optionValue[0] = int.Parse(currentQuestionClass.answer_option_1);
                optionValue[1] = int.Parse(currentQuestionClass.answer_option_2);
                optionValue[2] = int.Parse(currentQuestionClass.answer_option_3);
                totalCardAmount = 3;
                SetCardSizeAndParent(3, card3SizeObject, card3Parent, card3PositionArray);
                break;
            case "3":
                Debug.Log("set up 4 cards");
                optionValue[0] = int.Parse(currentQuestionClass.answer_option_1);
                optionValue[1] = int.Parse(currentQuestionClass.answer_option_2);
                optionValue[2] = int.Parse(currentQuestionClass.answer_option_3);
                optionValue[3] = int.Parse(currentQuestionClass.answer_option_4);
                totalCardAmount = 4;
                SetCardSizeAndParent(4, card4SizeObject, card4Parent, card4PositionArray);
                break;
            case "4":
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
    /// Shuffles the slots, then activates the first in_totalCard cards under the layout parent.
    /// Each card is sized to the sample sprite and given its value, sprite and randomly assigned
    /// target slot.
    /// </summary>
    private void SetCardSizeAndParent(int in_totalCard, GameObject in_cardExampleSize, GameObject in_cardParent, GameObject[] in_targetPosition)
    {
        Debug.Log("Reset card arrangement!!");
        bool duplicateRandom = false;
        int currentLoop = 0;
        int tempRandom = 0;
        
        randomCardArrangement = new int[in_totalCard];
        for (int i = 0; i < in_totalCard; i++)
        {
            // The -1 fill cannot equal any drawn value from 0 to in_totalCard - 1, so empty
            // entries never count as duplicates.
            randomCardArrangement[i] = -1;
        }

        // Draws slots until each one is used once, and repeated draws are discarded. For example,
        // with three cards the draws 2, 2, 0, 1 give [2, 0, 1], so card 0 goes to slot 2, card 1
        // to slot 0 and card 2 to slot 1.
        do {
            duplicateRandom = false;
            tempRandom = Random.Range(0, in_totalCard);

            for (int i = 0; i < in_totalCard; i++)
            {
                if (randomCardArrangement[i] == tempRandom)
                {
                    duplicateRandom = true;
                    break;
                }
            }
            if (!duplicateRandom)
            {
                randomCardArrangement[currentLoop] = tempRandom;
                currentLoop++;
            }
            
        } while(currentLoop < in_totalCard);
        
        for (int i = 0; i < in_totalCard; i++)
        {
            cardObjectArray[i].SetActive(true);
            // Reparenting under the difficulty's parent object places the card in that layout
            // before it moves to its target slot.
            cardObjectArray[i].transform.parent = in_cardParent.transform;
            cardSpriteClassArray[i].width = in_cardExampleSize.GetComponent<UI2DSprite>().width;
            cardSpriteClassArray[i].height = in_cardExampleSize.GetComponent<UI2DSprite>().height;
            cardSpriteClassArray[i].sprite2D = cardSpriteArray[optionValue[i] - 1];
            cardScriptArray[i].SetCardValueByInt(optionValue[i]);
            cardScriptArray[i].targetPosition = in_targetPosition[randomCardArrangement[i]];
            // Every card whose value matches the question is flagged correct, so duplicates of the
            // target all count.
            if (optionValue[i].ToString() == currentQuestionClass.question)
            {
                cardScriptArray[i].SetIsCorrectCard(true);
            }
        }
    }

    /// <summary>
    /// Covers all six cards whatever the current count. Each card has its tweens stopped, its
    /// position and parent restored and its collider disabled, and is then hidden.
    /// </summary>
    private void ResetAllCard()
    {
        Debug.Log("reset all card");
        for(int i = 0; i < cardObjectArray.Length; i++)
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
    /// Reset-button path: brings back the cards in play at their current slots, at white color and
    /// full scale, undoing the shrink from each tap.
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
    /// Shrinks the cards in play to zero scale without deactivating them.
    /// </summary>
    private void OffAllCards()
    {
        for (int i = 0; i < totalCardAmount; i++)
        {
            TweenScale.Begin(cardObjectArray[i], 0.1f, Vector3.zero);
        }
    }

    /// <summary>
    /// Returns every ship to the start point and hides it, so the next entry tween starts from
    /// there.
    /// </summary>
    private void OffAllShips()
    {
        foreach(GameObject shipObject in spaceShipObjectArray)
        {
            shipObject.transform.localPosition = spaceShipInitialPoint.transform.localPosition;
            shipObject.SetActive(false);
        }
    }

    /// <summary>
    /// Full clear before a new question: answers, passengers, all cards and all ships, then the
    /// cover is brought back to full scale to hide the rebuild.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        userAnswerList.Clear();

        ResetAllPassenger();
        ResetAllCard();
        OffAllShips();
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    /// <summary>
    /// Keeps the cards' slots and the ship and only undoes the taps, so the player can pick again
    /// on the same question.
    /// </summary>
    private void ResetQuestion()
    {
        userAnswerString = string.Empty;
        userAnswerList.Clear();
        
        ResetAllPassenger();
        ResetCardWithoutResetPosition();
    }

    /// <summary>
    /// Same as ResetQuestion, but it turns the buttons back on, because the wrong tutorial submit
    /// had hidden them.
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
    /// The reset button is never shown during the tutorial, only submit. Turning off hides both
    /// buttons.
    /// </summary>
    private void OnOffButtons(bool in_isOn)
    {
        if (in_isOn == true)
        {
            if (GetCurrentGameStatus() != GameManager_ZapZapMath.GameStatus.TUTORIAL)
            {
                resetButtonObject.SetActive(true);
                resetButtonObject.GetComponent<UI2DSprite>().color = Color.white;
            }
            submitButtonObject.SetActive(true);
            submitButtonObject.GetComponent<UI2DSprite>().color = Color.white;
        }
        else if( in_isOn == false)
        {
            submitButtonObject.SetActive(false);
            resetButtonObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the tutorial parent, the tap-anywhere area, every step panel and every highlight.
    /// </summary>
    private void OffAllInteractiveTutorialObjects()
    {
        tutorialMainParent.SetActive(false);
        tapAnywhereContainer.SetActive(false);
        foreach (GameObject tutorialObject in tutorialStepObjectList)
        {
            tutorialObject.SetActive(false);
        }
        foreach (GameObject tutorialObject in tutorialHighlightList)
        {
            tutorialObject.SetActive(false);
        }
    }

    /// <summary>
    /// Places the ship at the start point and plays the entry sound. It moves to x = 0 at the start
    /// height in 0.3 s, then after 0.5 s cuts the flame and settles 10 units lower.
    /// </summary>
    IEnumerator StartSpaceShipIn()
    {
        spaceShipObjectArray[currentShipID].SetActive(true);
        shipFlameObjectArray[currentShipID].SetActive(true);
        spaceShipObjectArray[currentShipID].transform.localPosition = spaceShipInitialPoint.transform.localPosition;
        sfxAudioSource.GetComponent<AudioSource>().PlayOneShot(planeInAudio);
        TweenPosition.Begin(spaceShipObjectArray[currentShipID], 0.3f
            , new Vector3(0, spaceShipInitialPoint.transform.localPosition.y, 0));
        yield return new WaitForSeconds(0.5f);
        shipFlameObjectArray[currentShipID].SetActive(false);
        TweenPosition.Begin(spaceShipObjectArray[currentShipID], 0.3f
            , new Vector3(0, spaceShipInitialPoint.transform.localPosition.y - 10, 0));
    }

    /// <summary>
    /// Lifts the ship back to the start height in 0.3 s and relights the flame after that. After
    /// 0.2 s more it plays the exit sound and moves the ship to x = -1600.
    /// </summary>
    IEnumerator StartSpaceShipOut()
    {
        TweenPosition.Begin(spaceShipObjectArray[currentShipID], 0.3f
            , new Vector3(0, spaceShipInitialPoint.transform.localPosition.y, 0));
        yield return new WaitForSeconds(0.3f);
        shipFlameObjectArray[currentShipID].SetActive(true);
        yield return new WaitForSeconds(0.2f);
        sfxAudioSource.GetComponent<AudioSource>().PlayOneShot(planeOutAudio);
        TweenPosition.Begin(spaceShipObjectArray[currentShipID], 0.3f
            , new Vector3(-1600, spaceShipInitialPoint.transform.localPosition.y, 0));
    }
    
    /// <summary>
    /// Tutorial entry: after 0.2 s the cover shrinks over 0.5 s. One second later a random ship
    /// enters, and one second after that the cards appear with the first tutorial step and every
    /// highlight. The buttons stay off until the first tap.
    /// </summary>
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(0, 0, 0));
        yield return new WaitForSeconds(1f);
        // The integer overload of Random.Range excludes its maximum, so the ID is 0 to 5.
        currentShipID = Random.Range(0, 6);
        StartCoroutine(StartSpaceShipIn());
        yield return new WaitForSeconds(1f);
        PutCardsOnScreen();
        
        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        foreach (GameObject tutorialObject in tutorialHighlightList)
        {
            tutorialObject.SetActive(true);
        }
    }

    /// <summary>
    /// A correct answer clears the cards, flies the ship out and moves to the final tutorial step
    /// after 1 s. A wrong answer shows the retry text for 1 s, then resets the taps and re-enables
    /// submit. After 1 more second it restores the submit instruction.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");
        if (isCorrect)
        {
            ResetAllCard();
            StartCoroutine(StartSpaceShipOut());
            sfxAudioSource.PlayOneShot(yayAudio);
            yield return new WaitForSeconds(1f);
            tutorialStepObjectList[1].SetActive(false);
            tutorialStepObjectList[2].SetActive(true);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            yield return new WaitForSeconds(1f);
            ResetQuestionForTutorial();
            yield return new WaitForSeconds(1f);
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
            
        }
    }

    /// <summary>
    /// Same staging as the tutorial entry, but without tutorial panels; the buttons are enabled
    /// once the cards are on screen.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(0, 0, 0));
        yield return new WaitForSeconds(1f);
        currentShipID = Random.Range(0, 6);
        StartCoroutine(StartSpaceShipIn());
        yield return new WaitForSeconds(1f);
        PutCardsOnScreen();
        OnOffButtons(true);
    }

    /// <summary>
    /// Plays out the result, records it and decides what comes next. A correct answer clears the
    /// cards and flies the ship out; a wrong one leaves the ship and reveals the correct cards. The
    /// sounds, the correct or wrong display and the progress bar update follow with fixed waits.
    /// Then the cards shrink, the cover closes and the answer is stored.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {        
        Debug.Log("run animation of submitting answer: " + userAnswerString);

        // The answer record is filled in stages: correct in the branches below, then question_id
        // and answer before it is added to the list.
        JsonAnswer userAnswer = new JsonAnswer();

        OnOffButtons(false);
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
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);
            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
            // The count is increased before the score is set further down, so the score includes
            // this question.
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
        }
        else
        {
            sfxAudioSource.PlayOneShot(booAudio);
            yield return new WaitForSeconds(2f);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            ShowWrong();
            yield return new WaitForSeconds(1.5f);
            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);
            userAnswer.correct = "0";
        }
        
        yield return new WaitForSeconds(0.5f);
        OffAllCards();
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, Vector3.one);
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);
        // The score is the correct count times 1000; three correct answers give "3000".
        SetUserScore((GetUserCorrectCount() * 1000).ToString());
        yield return new WaitForSeconds(1f);

        // do we need to end game?
        // if yes, end game 
        // if no, next question with animation

        if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            // In accuracy mode a wrong answer ends the game. The correct count is cleared only
            // after the score above has been set from it.
            ResetUserCorrectCount();
            EndGame();
        }
        else
        {
            // Every other case moves on to the next question.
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
