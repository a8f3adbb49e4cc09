/*
 * Runs a counting game: a number word is shown, the player taps number cards to load passengers
 * onto a spaceship, then submits before a countdown runs out. The base game manager drives the
 * lifecycle. OnStart caches card components and builds five dummy questions. InitializeQuestion
 * then uses the game status to pick either a dummy question chosen by difficulty or a real
 * question from the deserialized JSON. Each question resets the shared state (answer list, timer,
 * cards, ships), lays out difficulty-plus-one cards in shuffled slots and reveals them through a
 * chain of coroutines. Submission grades the tapped cards, plays feedback and records a
 * JsonAnswer, then moves on, ends the game, or in adaptive mode leaves the next question to the
 * learning manager's callbacks.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.ParticleSystem;

/// <summary>
/// Works only through the base class's overridden hooks plus public click handlers that UI objects
/// call, so most methods here run in whatever order the base manager and the player trigger them.
/// </summary>
public class P02_SpaceShuttle_K_505_Proto : GameManager_ZapZapMath
{
    /// <summary>
    /// Set once in DeserializeObjectFromJson. Normal mode reads data.questions by question index;
    /// adaptive mode reads data.all_questions, which is grouped by difficulty string.
    /// </summary>
    private JsonResponse_P505 questionData;
    private int tutorialIndex;
    /// <summary>
    /// Tutorial panels by step: 0 asks for card taps, 1 asks to submit, and 2 is shown after a
    /// correct tutorial answer, so the list needs at least three entries.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;
    /// <summary>
    /// These English strings also serve as keys for GameSetting.GetLocalizedString, which is called
    /// on them before display.
    /// </summary>
    private string tutorialText1 = "Using the cards below, quickly make the correct number of passengers that you see at the top.";
    private string tutorialText2 = "Tap 'Fly' to submit your answer.";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    public List<GameObject> tutorialHighlightList = new List<GameObject>();
    /// <summary>
    /// Set true by InitializeQuestion in tutorial status; it lets ClickedCard move the tutorial
    /// from step 0 to step 1 on the first tap.
    /// </summary>
    public bool isInteractiveTutorial;
    /// <summary>
    /// The question in play. SetAllCardsObject reads its options, OnAnswerSubmitted compares taps
    /// against its question string, and the submit coroutine records its id.
    /// </summary>
    private ResponseQuestion_P505 currentQuestionClass = new ResponseQuestion_P505();
    public bool isCorrect;
    public int currentQuestionId;
    /// <summary>
    /// Makes the first-tap tutorial advance in ClickedCard run only once per tutorial question;
    /// InitializeQuestion clears it.
    /// </summary>
    public bool isTutorialAnswered;
    /// <summary>
    /// Built on submit as the tapped card values joined with ", " and a trailing separator (for
    /// example "4, 3, "), or "0" when nothing was tapped.
    /// </summary>
    public string userAnswerString;
    /// <summary>
    /// Five entries filled by GenerateDummyQuestions. During the tutorial the entry at difficulty
    /// minus one is used, so difficulty 3 reads the third entry.
    /// </summary>
    private List<ResponseQuestion_P505> dummyQuestionList;
    private ResponseQuestion_P505 dummyQuestion1 = new ResponseQuestion_P505();
    private ResponseQuestion_P505 dummyQuestion2 = new ResponseQuestion_P505();
    private ResponseQuestion_P505 dummyQuestion3 = new ResponseQuestion_P505();
    private ResponseQuestion_P505 dummyQuestion4 = new ResponseQuestion_P505();
    private ResponseQuestion_P505 dummyQuestion5 = new ResponseQuestion_P505();
    public GameObject resetButtonObject;
    public GameObject submitButtonObject;
    public GameObject questionLabelObject;
    public GameObject timerObject;
    /// <summary>
    /// Seconds allowed per question; questionTimer restarts from it and timerAmount is the
    /// remaining fraction shown on the timer sprite.
    /// </summary>
    public float gameTimer;
    private float questionTimer;
    private float timerAmount;
    /// <summary>
    /// Update counts down only while this is true: from the end of the question reveal until submit
    /// or the next reset.
    /// </summary>
    private bool isCountingTime;
    /// <summary>
    /// At full scale it hides the play area between questions; the init coroutines shrink it to
    /// zero to reveal a new question, and the submit coroutine grows it back.
    /// </summary>
    public GameObject blackCoverSpriteObject;
    public bool isQuestioning;
    /// <summary>
    /// Chosen with Random.Range(0, 5) for every question, so it is 0 to 4 and indexes the ship,
    /// flame and particle lists of the current difficulty alike.
    /// </summary>
    public int currentShipID;
    /// <summary>
    /// A card or passenger with value v uses element v - 1 of these arrays, so value 1 maps to
    /// index 0.
    /// </summary>
    public Sprite[] cardSpriteArray = new Sprite[20];
    public Sprite[] passangerSpriteArray = new Sprite[20];
    /// <summary>
    /// The same six card objects are reused for every question; only the first totalCardAmount are
    /// laid out, and the rest stay hidden.
    /// </summary>
    public GameObject[] cardObjectArray = new GameObject[6];
    /// <summary>
    /// Passenger slot n is filled by the nth card tap, because ClickedCard indexes it with the
    /// answer count before adding.
    /// </summary>
    public GameObject[] passangerObjectArray = new GameObject[20];
    private GameObject selectedShipObject;
    private GameObject selectedShipFlameObject;
    private ParticleSystem selectedShipParticle;
    /// <summary>
    /// One list per difficulty 1 to 5. The ship, flame and particle lists of a difficulty share an
    /// index, and OffAllShips walks all five with the first list's count.
    /// </summary>
    public List<GameObject> diff1ShipObjectArray = new List<GameObject>();
    public List<GameObject> diff2ShipObjectArray = new List<GameObject>();
    public List<GameObject> diff3ShipObjectArray = new List<GameObject>();
    public List<GameObject> diff4ShipObjectArray = new List<GameObject>();
    public List<GameObject> diff5ShipObjectArray = new List<GameObject>();
    public List<GameObject> diff1ShipFlameObjectArray = new List<GameObject>();
    public List<GameObject> diff2ShipFlameObjectArray = new List<GameObject>();
    public List<GameObject> diff3ShipFlameObjectArray = new List<GameObject>();
    public List<GameObject> diff4ShipFlameObjectArray = new List<GameObject>();
    public List<GameObject> diff5ShipFlameObjectArray = new List<GameObject>();
    public List<GameObject> diff1ShipParticleObjectArray = new List<GameObject>();
    public List<GameObject> diff2ShipParticleObjectArray = new List<GameObject>();
    public List<GameObject> diff3ShipParticleObjectArray = new List<GameObject>();
    public List<GameObject> diff4ShipParticleObjectArray = new List<GameObject>();
    public List<GameObject> diff5ShipParticleObjectArray = new List<GameObject>();
    /// <summary>
    /// Difficulty plus one, so 2 to 6. It bounds every per-question card loop and the passenger
    /// hiding in SetUpQuestionDetail.
    /// </summary>
    public int totalCardAmount;
    /// <summary>
    /// Parsed option values for the current question; entry i belongs to card i. Only the first
    /// totalCardAmount entries are refreshed each question.
    /// </summary>
    public int[] optionValue = new int[6];
    public GameObject card2Parent;
    public GameObject card3Parent;
    public GameObject card4Parent;
    public GameObject card5Parent;
    public GameObject card6Parent;
    /// <summary>
    /// Slot targets for each layout size. Card i is sent to slot randomCardArrangement[i] of the
    /// array that matches the card count.
    /// </summary>
    public GameObject[] card2PositionArray = new GameObject[2];
    public GameObject[] card3PositionArray = new GameObject[3];
    public GameObject[] card4PositionArray = new GameObject[4];
    public GameObject[] card5PositionArray = new GameObject[5];
    public GameObject[] card6PositionArray = new GameObject[6];
    /// <summary>
    /// A shuffled permutation of 0 to card count minus one, rebuilt by SetCardSizeAndParent for
    /// every question.
    /// </summary>
    public int[] randomCardArrangement;
    /// <summary>
    /// Filled in OnStart from cardObjectArray, and kept index-parallel with it and with
    /// cardSpriteClassArray so index i always means the same card.
    /// </summary>
    private P02_NumberCardScript_Proto[] cardScriptArray = new P02_NumberCardScript_Proto[6];
    private UI2DSprite[] cardSpriteClassArray = new UI2DSprite[6];
    /// <summary>
    /// Templates whose UI2DSprite width and height are copied onto every card for layouts of that
    /// size.
    /// </summary>
    public GameObject card2SizeObject;
    public GameObject card3SizeObject;
    public GameObject card4SizeObject;
    public GameObject card5SizeObject;
    public GameObject card6SizeObject;
    /// <summary>
    /// Card objects in tap order. Its Count doubles as the next passenger slot and as the
    /// empty-answer test on submit.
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

    public QuestionAudioListScript questionAudioListScript;
    private AudioClip questionAudioClip;
    public AudioClip questionAudioPart1;
    public AudioClip questionAudioPart2;
    /// <summary>
    /// Lets the question-audio button work only while a real question can be answered; set on
    /// reveal and cleared on submit.
    /// </summary>
    private bool isAbleQuestionAudio;
    /// <summary>
    /// Set while a voice-over sequence plays, so the intro and question buttons cannot start a
    /// second overlapping sequence.
    /// </summary>
    private bool isPlayingQuestionAudio;
    /// <summary>
    /// True until the intro voice-over has started once; after that only the plain question audio
    /// is used.
    /// </summary>
    private bool isIntro;
    public AudioClip introAudio;

    /// <summary>
    /// Counts real questions completed in this session; 0 marks the first question, which plays the
    /// intro instead of the question audio.
    /// </summary>
    private int ownQuestionIndex;
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;
    /// <summary>
    /// Voice-over for the current number, looked up in SetQuestionLabel; it may be null, and
    /// RunQuestionAudio then skips it.
    /// </summary>
    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    /// <summary>
    /// While its local scale is exactly one, Update pauses the countdown; the reveal coroutine sets
    /// it to zero when its parent is inactive.
    /// </summary>
    public GameObject hintscreen;
    /// <summary>
    /// Time accumulated toward the next random card animation in Update; reset when it passes 0.5 s
    /// or when the buttons are not both active.
    /// </summary>
    float duration = 0;

    public CorrectAnswerDisplay correctAnsDisplay;
    public UILabel noOfPassengers_UiLabel;
    /// <summary>
    /// Card sprite inside the correct-answer panel, cached in OnStart and given the right card's
    /// sprite after a wrong answer.
    /// </summary>
    UI2DSprite card;
    TweenScale card_TweenScale;
    TweenPosition corrAnsUi_TweenPos;

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Deserializes into the typed response, whose data property hides the base one, so
        // questions and all_questions are filled.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P505>(jsonString);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Online adaptive play also gets the full data and total game time handed to the
            // manager before the per-difficulty counts are sent.
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            Dictionary<int, int> totalQuestionForEachDifficulty = new Dictionary<int, int>();
            // Builds difficulty number to question count. For example, groups "1" with 10
            // questions and "2" with 8 give {1: 10, 2: 8}. int.Parse throws on a non-numeric
            // difficulty, and Dictionary.Add throws on a repeated one.
            int totalNumOfDifficulty = questionData.data.all_questions.Count; 
            for (int i = 0; i < totalNumOfDifficulty; i++)
            {
                totalQuestionForEachDifficulty.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionForEachDifficulty);
        }
    }

    /// <summary>
    /// Linear search for the first group whose difficulty string equals the argument exactly;
    /// returns null when none matches.
    /// </summary>
    List<ResponseQuestion_P505> GetQuestions(string difficulty)
    {
        int totalQuestionTypeGroup = questionData.data.all_questions.Count;
        for (int i = 0; i < totalQuestionTypeGroup; i++)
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

    protected ResponseQuestion_P505 GetCurrentQuestion()
    {
        // Tutorial status takes precedence over useDummyData; otherwise normal mode indexes the
        // flat list, adaptive mode asks the manager for level and index, and dummy data uses the
        // question index.
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    // The level is turned back into a string to match the JSON difficulty field,
                    // so level 2 looks up group "2" and then takes the manager's index within it.
                    int d = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P505> questionsForCurrentDifficulty = GetQuestions(d.ToString());
                    int d2 = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questionsForCurrentDifficulty[d2];
                }
            }            
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }
        else
        {
            // Tutorial questions are picked by difficulty, not by progress: difficulty 4 gives the
            // dummy with five options.
            return dummyQuestionList[this.ReturnCurrentDifficulty() - 1];
        }

        // Reached only outside the tutorial with real data when the mode is neither normal nor
        // adaptive.
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    protected override void OnStart()
    {
        // Voice-over systems are initialized first because question setup and card taps look clips
        // up through them.
        this.numberStatementVO.Initialize();
        VoiceOverAssetBundleManager.Instance.Initialize();
        this.GetSoundManager().PlayBackgroundMusic(this.backgroundMusicClip);
        // The panel's first child is taken as the answer card; its scale tween is rewound so a
        // later PlayForward starts from the beginning.
        card = correctAnsDisplay.animStuff_Parent.GetChild(0).GetComponent<UI2DSprite>();
        card_TweenScale = card.GetComponent<TweenScale>();
        card_TweenScale.ResetToBeginning();

        isIntro = true;
        isAbleQuestionAudio = false;
        ownQuestionIndex = 0;

        isInteractiveTutorial = false;
        isCorrect = false;

        // Question progress starts at zero, and currentQuestionId keeps that starting index.
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        // Caches both components per card once so later loops can use cardScriptArray and
        // cardSpriteClassArray by the same index as cardObjectArray.
        for (int i = 0; i < cardObjectArray.Length; i++)
        {
            cardScriptArray[i] = cardObjectArray[i].GetComponent<P02_NumberCardScript_Proto>();
            cardSpriteClassArray[i] = cardObjectArray[i].GetComponent<UI2DSprite>();
        }

        // Starts with the cover fully shown so nothing is visible before the first question's
        // reveal shrinks it.
        blackCoverSpriteObject.transform.localScale = Vector3.one;

        blackCoverSpriteObject.SetActive(true);

        // Dummy questions must exist before any tutorial question, because GetCurrentQuestion
        // reads them by difficulty.
        this.GenerateDummyQuestions();
        OffAllInteractiveTutorialObjects();
        // Buttons start hidden; each question's reveal or tutorial step turns them on.
        OnOffButtons(false);

        Debug.Log("on start() now");
    }

    protected override void SetUpGame()
    {
        // In adaptive mode the manager starts and replays questions itself, so InitializeQuestion
        // is registered as both of its callbacks.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized()
    {
    }

    protected override void OnGameReady()
    {
        base.OnGameReady();
        // The hint animation is shown only in normal mode and only when the base flag allows the
        // hint button.
        if (GameSetting.IsNormalGameMode() && showHintButton)
        {
            UiManager_ZapZapMath.Instance.ShowHintAnimation();
        }
    }

    protected override void OnGameStarted()
    {
        this.InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }

    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + this.GetCurrentGameStatus());
        // Clearing happens first so the shuffle and reveal below always start from hidden cards,
        // passengers and ships, a full timer and a shown cover.
        ResetObjectsBeforeQuestion();
        
        if (this.GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            // Tutorial flags are set before the dummy setup so the first card tap can advance the
            // tutorial.
            isInteractiveTutorial = true;
            isTutorialAnswered = false;
            this.SetUpDummyQuestion();
            StartCoroutine(RunAnimationOfInitializingTutorialQuestion());
        }
        else if (this.GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {           
            // Statuses other than tutorial and started only reset objects and set up nothing.
            this.SetUpRealQuestion();
            StartCoroutine(RunAnimationOfInitializingQuestion());            
        }

        Debug.Log("finish initialize question");
    }

    protected override void ProceedToGameTutorial()
    {
        Debug.Log("proceed to game tutorial () now");
        this.InitializeQuestion();
    }

    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        this.StartGame();
    }

    protected override void OnAnswerSubmitted()
    {
        // Buttons are scaled to zero at once, before grading.
        OnOffButtons(false);
        
        // Starts as correct and is cleared by any tapped card whose value string differs from the
        // question. For question "4": [4] is correct, [4, 3] is wrong, and no taps records "0" and
        // is wrong.
        isCorrect = true;
        if (userAnswerList.Count == 0)
        {
            userAnswerString = "0";
            isCorrect = false;
        }
        else
        {
            userAnswerString = string.Empty;
            foreach (GameObject answerObject in userAnswerList)
            {
                // Each value is followed by ", ", so two taps of 4 and 3 give "4, 3, ".
                userAnswerString += answerObject.GetComponent<P02_NumberCardScript_Proto>().cardIntValue.ToString() + ", ";

                if (answerObject.GetComponent<P02_NumberCardScript_Proto>().cardIntValue.ToString() != currentQuestionClass.question)
                {
                    isCorrect = false;
                }
            }
        }

        Debug.Log("check user answer: " + userAnswerString);        

        // The grading above is shared; only the feedback coroutine differs between real play and
        // the tutorial.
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
        this.StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        this.StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        this.InitializeQuestion();
    }

    #region DUMMY DATA
    protected override void GenerateDummyQuestions()
    {
        // Builds five tutorial questions whose difficulty n has n + 1 options, all asking for 4.
        // Option slots beyond n + 1 are left empty and are never parsed, because SetAllCardsObject
        // reads only the first difficulty + 1. The fifth dummy holds 4 twice.
        this.dummyQuestionList = new List<ResponseQuestion_P505>();

        this.dummyQuestion1.id = "1";
        this.dummyQuestion1.difficulty = "1";
        this.dummyQuestion1.question = "4";
        this.dummyQuestion1.answer_option_1 = "4";
        this.dummyQuestion1.answer_option_2 = "3";
        this.dummyQuestion1.answer_option_3 = string.Empty;
        this.dummyQuestion1.answer_option_4 = string.Empty;
        this.dummyQuestion1.answer_option_5 = string.Empty;
        this.dummyQuestion1.answer_option_6 = string.Empty;
        this.dummyQuestion2.id = "2";
        this.dummyQuestion2.difficulty = "2";
        this.dummyQuestion2.question = "4";
        this.dummyQuestion2.answer_option_1 = "4";
        this.dummyQuestion2.answer_option_2 = "3";
        this.dummyQuestion2.answer_option_3 = "2";
        this.dummyQuestion2.answer_option_4 = string.Empty;
        this.dummyQuestion2.answer_option_5 = string.Empty;
        this.dummyQuestion2.answer_option_6 = string.Empty;
        this.dummyQuestion3.id = "3";
        this.dummyQuestion3.difficulty = "3";
        this.dummyQuestion3.question = "4";
        this.dummyQuestion3.answer_option_1 = "4";
        this.dummyQuestion3.answer_option_2 = "3";
        this.dummyQuestion3.answer_option_3 = "2";
        this.dummyQuestion3.answer_option_4 = "1";
        this.dummyQuestion3.answer_option_5 = string.Empty;
        this.dummyQuestion3.answer_option_6 = string.Empty;
        this.dummyQuestion4.id = "4";
        this.dummyQuestion4.difficulty = "4";
        this.dummyQuestion4.question = "4";
        this.dummyQuestion4.answer_option_1 = "4";
        this.dummyQuestion4.answer_option_2 = "3";
        this.dummyQuestion4.answer_option_3 = "2";
        this.dummyQuestion4.answer_option_4 = "5";
        this.dummyQuestion4.answer_option_5 = "6";
        this.dummyQuestion4.answer_option_6 = "7";
        this.dummyQuestion5.id = "5";
        this.dummyQuestion5.difficulty = "5";
        this.dummyQuestion5.question = "4";
        this.dummyQuestion5.answer_option_1 = "4";
        this.dummyQuestion5.answer_option_2 = "3";
        this.dummyQuestion5.answer_option_3 = "2";
        this.dummyQuestion5.answer_option_4 = "9";
        this.dummyQuestion5.answer_option_5 = "8";
        this.dummyQuestion5.answer_option_6 = "4";

        this.dummyQuestionList.Add(this.dummyQuestion1);
        this.dummyQuestionList.Add(this.dummyQuestion2);
        this.dummyQuestionList.Add(this.dummyQuestion3);
        this.dummyQuestionList.Add(this.dummyQuestion4);
        this.dummyQuestionList.Add(this.dummyQuestion5);
    }
    #endregion

    private void Update()
    {
        // The countdown pauses whenever the hint screen is at full scale.
        if (isCountingTime && hintscreen.transform.localScale != new Vector3(1f, 1f, 1f))
        {
            questionTimer -= Time.deltaTime;
            // Fraction left for the fill sprite: with gameTimer 10, after 4 s questionTimer is 6
            // and the fill is 0.6.
            timerAmount = questionTimer / gameTimer;

            timerObject.GetComponent<UI2DSprite>().fillAmount = timerAmount;

            // Time-out submits whatever has been tapped; OnClickSubmitButton clears
            // isCountingTime, so this fires only once per question.
            if (questionTimer <= 0)
            {
                this.OnClickSubmitButton();
            }
        }

        // While both button objects are active, a random card gets its "Card" animation every 0.5
        // s.
        if (submitButtonObject.activeSelf && resetButtonObject.activeSelf)
        {
            duration = duration + Time.deltaTime;

            if (duration > 0.5f)
            {
                duration = 0;
                // Integer Random.Range excludes the upper bound, so any of the six cards can be
                // picked. Inactive cards or cards without an Animator are skipped, so some ticks
                // animate nothing.
                int randomValue = Random.Range(0, cardObjectArray.Length);
                if (cardObjectArray[randomValue].activeSelf &&  cardObjectArray[randomValue].GetComponent<Animator>() != null)
                {
                    cardObjectArray[randomValue].GetComponent<Animator>().Play("Card", 0, 0);
                }
                
            }
        }
        else
        {
            duration = 0;
        }
    }

    public void OnClickTapAnywhereContainer()
    {
        // Acts only while step 0 is showing: it moves to the submit step and shows the buttons,
        // the same as the first-card path in ClickedCard.
        if (tutorialStepObjectList[0].activeSelf)
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            tapAnywhereContainer.SetActive(false);
            OnOffButtons(true);
        }
    }


    public void OnClickContinueGameButton()
    {
        // Tutorial objects are hidden before handing control to the base StartGame.
        this.OffAllInteractiveTutorialObjects();
        this.ProceedToPlayingGame();
    }

    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        // The timer is stopped before grading so Update cannot trigger another submit while
        // feedback runs.
        isCountingTime = false;
        OnAnswerSubmitted();
    }

    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        // Buttons are hidden at once; StartResetQuestionAnimation shows them again after about 0.3
        // s.
        OnOffButtons(false);
        ResetQuestion();
    }

    //Click On Card
    public void ClickedCard(int in_cardValue, GameObject in_cardObject)
    {
        // Called for each card tap. It fills the next passenger slot with that number's sprite,
        // records the card, fades the card out, advances the tutorial on its first tap and voices
        // the number. Order matters: the slot index is read before the card is added to
        // userAnswerList.
        Debug.Log("clicking card : " + in_cardObject.GetComponent<P02_NumberCardScript_Proto>().cardIntValue + ", answerListCount : " + userAnswerList.Count);
        Quaternion passanger_Quaternion = Quaternion.Euler(0, 0, 0);
        // The slot is the current answer count: the third tap has Count 2, so passenger 2 is used.
        // A card value of 7 takes passenger sprite 6.
        passangerObjectArray[userAnswerList.Count].transform.localRotation = passanger_Quaternion;
        passangerObjectArray[userAnswerList.Count].GetComponent<UI2DSprite>().sprite2D = passangerSpriteArray[in_cardValue - 1];
        passangerObjectArray[userAnswerList.Count].GetComponent<UI2DSprite>().MakePixelPerfect();
        passangerObjectArray[userAnswerList.Count].SetActive(true);
        userAnswerList.Add(in_cardObject);
        // Fades the tapped card to alpha 0 over 0.1 s; ResetCardWithoutResetPosition fades it back
        // to 1.
        TweenAlpha.Begin(in_cardObject, 0.1f, 0, 0);

        if (isInteractiveTutorial && isTutorialAnswered == false)
        {
            isTutorialAnswered = true;
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            this.OnOffButtons(true);
        }

        // Voices the tapped number when the number handler has a clip for it; the returned length
        // is not used.
        VoiceOverAssetBundleHandler.AudioClipData clipData = this.numberVoiceOverHandler.GetVoiceOverDataByContext(in_cardValue.ToString());
        if(clipData != null)
        {
            float _clipLength = this.gameVoiceOverHandler.PlayVoiceOver(clipData);
        }
    }

    public void OnClickIntroAudio()
    {
        // The intro can be started by hand only before the first real question has finished and
        // only once.
        if (isPlayingQuestionAudio == false && ownQuestionIndex == 0 && isIntro)
        {
            this.StartCoroutine(RunIntroAudio());
        }
    }

    private IEnumerator RunIntroAudio()
    {
        isPlayingQuestionAudio = true;
        // isIntro is cleared before the first wait, so later taps and the reveal coroutine will
        // not start the intro again.
        isIntro = false;
        yield return new WaitForSeconds(0.5f);
        float _clipLength = this.gameVoiceOverHandler.PlayVoiceOverByContext("PleaseHelpUsFindTheRightNumberOfPassengers");
        // Waits for the clip plus a 0.3 s pause, then clears the playing flag and chains straight
        // into the question audio.
        yield return new WaitForSeconds(_clipLength + 0.3f);

        isPlayingQuestionAudio = false;
        StartCoroutine(RunQuestionAudio());
    }

    public void OnClickQuestionAudio()
    {
        if (isPlayingQuestionAudio == false && isAbleQuestionAudio)
        {
            this.StartCoroutine(RunQuestionAudio());
        }
    }

    private IEnumerator RunQuestionAudio()
    {
        isPlayingQuestionAudio = true;

        // Plays the fixed phrase, then after its length plus 0.2 s plays the number for the
        // current question.
        float _clipLength1 = this.gameVoiceOverHandler.PlayVoiceOverByContext("NumberOfPassengers");        
        yield return new WaitForSeconds(_clipLength1 + 0.2f);

        if(questionAudioClipData != null)
        {
            float _clipLength = this.gameVoiceOverHandler.PlayVoiceOver(questionAudioClipData);            
            yield return new WaitForSeconds(_clipLength + 0.25f);
        }

        // The flag is cleared only after both clips and their pauses, so the replay button is
        // locked for the whole sequence.
        isPlayingQuestionAudio = false;
    }
    //End Click On Card

    #region SET UP QUESTION
    private void SetUpDummyQuestion()
    {
        // Dummy data is flagged before lookup; in tutorial status GetCurrentQuestion uses the
        // dummy list by difficulty either way.
        this.useDummyData = true;
        this.currentQuestionClass = this.GetCurrentQuestion();
        this.SetUpQuestionDetail();
    }

    private void SetUpRealQuestion()
    {
        this.useDummyData = false;
        this.currentQuestionClass = this.GetCurrentQuestion();
        this.SetUpQuestionDetail();
    }

    private void SetUpQuestionDetail()
    {        
        // Order matters: SetAllCardsObject sets totalCardAmount, which the passenger loop below
        // then uses.
        Debug.Log("question: " + this.currentQuestionClass.question);
        this.SetQuestionLabel(this.currentQuestionClass.question);
        this.SetAllCardsObject(this.ReturnCurrentDifficulty().ToString());

        for (int i = 0; i < totalCardAmount; i++)
        {
            passangerObjectArray[i].SetActive(false);
        }
    }

    private void SetQuestionLabel(string in_number)
    {
        // Maps "0" to "20" to localization keys. Any other string only logs and leaves the label's
        // previous text in place.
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

        // Looked up with the raw question string, so "12" looks up context "12"; a missing clip
        // leaves null, and question audio then plays only the fixed phrase.
        this.questionAudioClipData = this.numberVoiceOverHandler.GetVoiceOverDataByContext(in_number);
    }

    private void SetAllCardsObject(string in_difficulty)
    {
        // Difficulty n gives n + 1 cards: "3" parses options 1 to 4 and uses the four-card layout.
        // int.Parse throws on empty or non-numeric text, so every option up to that count must be
        // filled. Any other difficulty only logs, which leaves totalCardAmount and optionValue
        // from before.
        switch (in_difficulty)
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

    private void SetCardSizeAndParent(int in_totalCard, GameObject in_cardExampleSize, GameObject in_cardParent, GameObject[] in_targetPosition)
    {
        Debug.Log("Reset card arrangement!!");

        // Builds a random permutation by rejection sampling, then places each card and sets its
        // sprite, value and correctness.
        bool cardResetArrangementIsPass = false;

        int positionIndex = 0;
        int randomNumber = 0;

        // Slots start at -1 rather than the default 0, so 0 is not treated as already taken.
        // Otherwise 0 could never be placed and the loop below would not end.
        this.randomCardArrangement = new int[in_totalCard];
        for(int i = 0; i < in_totalCard; i++)
        {
            this.randomCardArrangement[i] = -1;
        }

        // Draws until each slot is filled with an unused number. For 3 cards: draw 1 gives
        // [1,-1,-1], a second 1 is rejected, 0 gives [1,0,-1], and 2 gives [1,0,2].
        do
        {
            cardResetArrangementIsPass = false;
            randomNumber = Random.Range(0, in_totalCard);

            for (int i = 0; i < in_totalCard; i++)
            {
                if (this.randomCardArrangement[i] == randomNumber)
                {
                    cardResetArrangementIsPass = true;
                    break;
                }
            }

            if (cardResetArrangementIsPass == false)
            {
                this.randomCardArrangement[positionIndex] = randomNumber;
                positionIndex++;
            }
        }
        while (positionIndex < in_totalCard);

        // Card i gets option i and is sent to slot randomCardArrangement[i], so with [1,0,2] card
        // 0 goes to the second slot.
        for (int i = 0; i < in_totalCard; i++)
        {
            cardObjectArray[i].SetActive(true);
            cardObjectArray[i].transform.parent = in_cardParent.transform;
            cardSpriteClassArray[i].width = in_cardExampleSize.GetComponent<UI2DSprite>().width;
            cardSpriteClassArray[i].height = in_cardExampleSize.GetComponent<UI2DSprite>().height;
            // An option value v takes card sprite v - 1.
            cardSpriteClassArray[i].sprite2D = cardSpriteArray[optionValue[i] - 1];
            cardScriptArray[i].SetCardValueByInt(optionValue[i]);
            cardScriptArray[i].targetPosition = in_targetPosition[randomCardArrangement[i]];

            // Compared as strings, so an option matches only when its decimal text equals the
            // question text exactly.
            if (optionValue[i].ToString() == currentQuestionClass.question)
            {
                cardScriptArray[i].SetIsCorrectCard(true);
            }
        }
    }
    #endregion

    //CLEAR OBJECTS
    private void ResetAllCard()
    {
        // Walks all six cards, not just totalCardAmount, so cards left over from a larger earlier
        // layout are also hidden, stripped of tween and parent changes, and made unclickable
        // through their collider.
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
        // Clears all passenger slots, whatever the current card count.
        for (int i = 0; i < passangerObjectArray.Length; i++)
        {
            passangerObjectArray[i].SetActive(false);
        }
    }

    private void ResetCardWithoutResetPosition()
    {
        // Restores the current question's cards in place: active, white, clickable and faded back
        // to full alpha, without changing their slots.
        for (int i = 0; i < totalCardAmount; i++)
        {
            cardObjectArray[i].SetActive(true);
            cardSpriteClassArray[i].color = Color.white;
            cardScriptArray[i].ActivateCard(true);
            TweenAlpha.Begin(cardObjectArray[i], 0.1f, 1, 0);
        }
    }

    private void PutCardsOnScreen()
    {
        Debug.Log("put cards on screen");

        // Only the current question's cards are sent to the screen; the script handles their
        // movement to the assigned target.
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

    private void OffAllCards()
    {
        // Shrinks the current cards to zero over 0.1 s at the end of a submission.
        for (int i = 0; i < totalCardAmount; i++)
        {
            TweenScale.Begin(cardObjectArray[i], 0.1f, Vector3.zero);
        }
    }

    private void OffAllShips()
    {
        // Indexes all five difficulty lists with the first list's count, so each list must be at
        // least that long.
        for (int i = 0; i < diff1ShipObjectArray.Count; i++)
        {
            diff1ShipObjectArray[i].SetActive(false);
            diff2ShipObjectArray[i].SetActive(false);
            diff3ShipObjectArray[i].SetActive(false);
            diff4ShipObjectArray[i].SetActive(false);
            diff5ShipObjectArray[i].SetActive(false);
        }

        // Ship selections are dropped so StartSpaceShipIn picks again for the new question.
        selectedShipObject = null;
        selectedShipFlameObject = null;
    }

    private void ResetObjectsBeforeQuestion()
    {
        // Puts every shared piece of question state back to its start before a new question:
        // answers, passengers, cards, ships, timer and cover.
        userAnswerString = string.Empty;
        userAnswerList.Clear();
        ResetAllPassenger();
        ResetAllCard();
        OffAllShips();
        isCountingTime = false;
        // The timer refills to gameTimer and the fill sprite to 1 before the countdown is
        // re-enabled by the reveal.
        questionTimer = gameTimer;
        timerObject.GetComponent<UI2DSprite>().fillAmount = 1;
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }
    //END CLEAR OBJECTS

    //RESET ANSWER
    private void ResetQuestion()
    {
        // Clears the answer immediately, then animates the cards back.
        userAnswerString = string.Empty;
        userAnswerList.Clear();
        this.StartCoroutine(StartResetQuestionAnimation());
    }

    private IEnumerator StartResetQuestionAnimation()
    {
        // The cards are locked and shrunk for 0.1 s, then restored, and the buttons return 0.2 s
        // later.
        this.ResetAllPassenger();

        for (int i = 0; i < totalCardAmount; i++)
        {
            cardScriptArray[i].ActivateCard(false);
            TweenScale.Begin(cardObjectArray[i], 0.1f, Vector3.zero);
        }

        yield return new WaitForSeconds(0.1f);
        this.ResetCardWithoutResetPosition();
        yield return new WaitForSeconds(0.2f);
        OnOffButtons(true);
    }

    private void ResetQuestionForTutorial()
    {
        // The tutorial reset is immediate, with no shrink step, and shows the buttons again at
        // once.
        userAnswerString = string.Empty;
        userAnswerList.Clear();
        this.ResetAllPassenger();
        this.ResetCardWithoutResetPosition();        
        OnOffButtons(true);
    }
    //END RESET ANSWER

    private void OnOffButtons(bool in_isOn)
    {
        // Showing tweens the buttons to full scale over 0.1 s, but the reset button stays hidden
        // during the tutorial. Hiding sets both to zero scale instantly.
        if (in_isOn == true)
        {
            if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
            {
                TweenScale.Begin(resetButtonObject, 0.1f, Vector3.one);
            }
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
        }
        else if (in_isOn == false)
        {
            submitButtonObject.transform.localScale = Vector3.zero;
            resetButtonObject.transform.localScale = Vector3.zero;
        }
    }

    private void OffAllInteractiveTutorialObjects()
    {
        // Hides the tutorial root, the tap-anywhere container, every step panel and every
        // highlight.
        tutorialMainParent.SetActive(false);
        tapAnywhereContainer.SetActive(false);

        foreach (GameObject _object in tutorialStepObjectList)
        {
            _object.SetActive(false);
        }

        foreach (GameObject _object in tutorialHighlightList)
        {
            _object.SetActive(false);
        }
    }

    private int ReturnCurrentDifficulty()
    {
        // Normal mode parses the player's difficulty string, adaptive mode asks the manager, and
        // any other mode uses 1.
        if (GameSetting.IsNormalGameMode())
        {
            return int.Parse(this.GetPlayerCurrentDifficulty());
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            return AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
        }

        return 1;
    }

    //ANIMATION
    private IEnumerator StartSpaceShipIn()
    {
        // Picks the ship, flame and particle objects for difficulty 1 to 5 at currentShipID. The
        // selection exists only for those five levels.
        if (this.ReturnCurrentDifficulty() == 1)
        {
            selectedShipObject = diff1ShipObjectArray[currentShipID];
            selectedShipFlameObject = diff1ShipFlameObjectArray[currentShipID];
            selectedShipParticle = diff1ShipParticleObjectArray[currentShipID].GetComponent<ParticleSystem>();
        }
        else if (this.ReturnCurrentDifficulty() == 2)
        {
            selectedShipObject = diff2ShipObjectArray[currentShipID];
            selectedShipFlameObject = diff2ShipFlameObjectArray[currentShipID];
            selectedShipParticle = diff2ShipParticleObjectArray[currentShipID].GetComponent<ParticleSystem>();
        }
        else if (this.ReturnCurrentDifficulty() == 3)
        {
            selectedShipObject = diff3ShipObjectArray[currentShipID];
            selectedShipFlameObject = diff3ShipFlameObjectArray[currentShipID];
            selectedShipParticle = diff3ShipParticleObjectArray[currentShipID].GetComponent<ParticleSystem>();
        }
        else if (this.ReturnCurrentDifficulty() == 4)
        {
            selectedShipObject = diff4ShipObjectArray[currentShipID];
            selectedShipFlameObject = diff4ShipFlameObjectArray[currentShipID];
            selectedShipParticle = diff4ShipParticleObjectArray[currentShipID].GetComponent<ParticleSystem>();
        }
        else if (this.ReturnCurrentDifficulty() == 5)
        {
            selectedShipObject = diff5ShipObjectArray[currentShipID];
            selectedShipFlameObject = diff5ShipFlameObjectArray[currentShipID];
            selectedShipParticle = diff5ShipParticleObjectArray[currentShipID].GetComponent<ParticleSystem>();
        }

        selectedShipObject.SetActive(true);
        selectedShipFlameObject.SetActive(true);
        selectedShipParticle.Play();
        // The ship starts at the entry point, flies to x 0 at the same height over 0.3 s, stops
        // its particles, hides its flame 0.2 s later and settles 10 units lower over 0.3 s.
        selectedShipObject.transform.localPosition = spaceShipInitialPoint.transform.localPosition;

        sfxAudioSource.GetComponent<AudioSource>().PlayOneShot(planeInAudio);
        TweenPosition.Begin(selectedShipObject, 0.3f, new Vector3(0, spaceShipInitialPoint.transform.localPosition.y, 0));
        yield return new WaitForSeconds(0.3f);
        selectedShipParticle.Stop();

        yield return new WaitForSeconds(0.2f);
        selectedShipFlameObject.SetActive(false);
        TweenPosition.Begin(selectedShipObject, 0.3f, new Vector3(0, spaceShipInitialPoint.transform.localPosition.y - 10f, 0));
    }

    private IEnumerator StartSpaceShipOut()
    {
        // Uses the ship chosen by StartSpaceShipIn: it rises back 10 units over 0.3 s, relights
        // flame and particles, then after 0.2 s flies to x -1600.
        TweenPosition.Begin(selectedShipObject, 0.3f, new Vector3(0, spaceShipInitialPoint.transform.localPosition.y, 0));

        yield return new WaitForSeconds(0.3f);
        selectedShipFlameObject.SetActive(true);
        selectedShipParticle.Play();

        yield return new WaitForSeconds(0.2f);
        sfxAudioSource.GetComponent<AudioSource>().PlayOneShot(planeOutAudio);
        TweenPosition.Begin(selectedShipObject, 0.3f, new Vector3(-1600, spaceShipInitialPoint.transform.localPosition.y, 0));
    }

    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        // Tutorial reveal: 0.2 s wait, cover shrinks over 0.2 s, 0.5 s later the ship enters, and
        // 1 s after that audio, cards and the step 0 panel appear.
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.2f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
        // The upper bound is excluded, so the id is 0 to 4 and each ship list needs five entries.
        currentShipID = Random.Range(0, 5);
        StartCoroutine(StartSpaceShipIn());
        yield return new WaitForSeconds(1f);
        StartCoroutine(RunQuestionAudio());
        this.PutCardsOnScreen();
        this.tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);

        // The buttons stay hidden here; they appear after the first card tap or the tap-anywhere
        // handler.
        foreach (GameObject _object in tutorialHighlightList)
        {
            _object.SetActive(true);
        }
    }

    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");


        // A correct answer flies the ship out and, after 1 s, shows step 2; nothing here advances
        // further, and the continue button leaves the tutorial.
        if (isCorrect)
        {
            StartCoroutine(StartSpaceShipOut());
            sfxAudioSource.PlayOneShot(yayAudio, 1f);
            yield return new WaitForSeconds(1f);

            tutorialStepObjectList[1].SetActive(false);
            tutorialStepObjectList[2].SetActive(true);
            this.GetSoundManager().PlaySoundEffect(this.winningSoundClip, 1f);
            yield return new WaitForSeconds(0.1f);

        }
        else
        {
            // A wrong answer shows feedback for 1 s, resets cards and passengers, and restores the
            // submit prompt 1 s later.
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
            this.GetSoundManager().PlaySoundEffect(this.losingSoundClip, 1f);
            yield return new WaitForSeconds(1f);
            this.ResetQuestionForTutorial();
            yield return new WaitForSeconds(1f);
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
        }
    }

    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.2f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
        currentShipID = Random.Range(0, 5);
        StartCoroutine(StartSpaceShipIn());
        yield return new WaitForSeconds(1f);
        // The first real question plays the intro, which chains into the question audio; later
        // questions play only the question audio. If the intro was already started on the first
        // question, neither branch runs.
        if (ownQuestionIndex == 0 && isIntro)
        {
            StartCoroutine(RunIntroAudio());
        }
        else if(ownQuestionIndex != 0 && !isIntro)
        {
            StartCoroutine(RunQuestionAudio());
        }

        this.PutCardsOnScreen();
        OnOffButtons(true);
        // Timing and audio replay start only after the cards and buttons are on screen.
        isCountingTime = true;
        isAbleQuestionAudio = true;

        // When the hint screen's parent is inactive, its scale is set to zero, so Update's
        // full-scale check does not pause the timer.
        if (hintscreen.transform.parent.gameObject.activeSelf == false)
        {
            hintscreen.transform.localScale = Vector3.zero;
        }

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
    }

    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        // Feeds back on a real answer, shows the right card after a wrong one, records the answer,
        // covers the screen and then advances or ends the game in normal mode. In adaptive mode it
        // stops after updating the progress bar; the manager's registered callbacks start the next
        // question.
        Debug.Log("run animation of submitting answer: " + userAnswerString);
        JsonAnswer userAnswer = new JsonAnswer();
        this.isAbleQuestionAudio = false;
        OnOffButtons(false);
        // Input is locked at once: passengers cleared, buttons hidden and every current card
        // deactivated.
        ResetAllPassenger();

        for (int i = 0; i < totalCardAmount; i++)
        {
            cardScriptArray[i].ActivateCard(false);
        }

        if (isCorrect)
        {
            // Only a correct answer clears the cards before the ship leaves; after a wrong answer
            // they stay until OffAllCards.
            ResetAllCard();
            StartCoroutine(StartSpaceShipOut());
            yield return new WaitForSeconds(1f);
        }

        if (isCorrect)
        {            
            sfxAudioSource.PlayOneShot(yayAudio, 1f);
            yield return new WaitForSeconds(1f);            
            this.GetSoundManager().PlaySoundEffect(this.winningSoundClip, 1f);
            // The correct count rises and the answer is marked "1" after the yay sound and a 1 s
            // pause.
            this.IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            this.ShowCorrect();
        }
        else
        {
            sfxAudioSource.PlayOneShot(booAudio, 1f);
            yield return new WaitForSeconds(1f);
            this.GetSoundManager().PlaySoundEffect(this.losingSoundClip, 1f);
            userAnswer.correct = "0";
            this.ShowWrong();
            yield return new WaitForSeconds(2f);

            // Wrong-answer display: the tween is rewound, the panel shown, the card sprite set
            // from the question value, and the label set to the passenger text plus the question
            // word.
            card_TweenScale.ResetToBeginning();
            correctAnsDisplay.panel.gameObject.SetActive(true);
            card.sprite2D = cardSpriteArray[int.Parse(currentQuestionClass.question)-1];
            correctAnsDisplay.corrAnsUi_qLabel().text = noOfPassengers_UiLabel.text + " " + questionLabelObject.GetComponent<UILabel>().text;
            // Slides the panel from x 2000 to 0, waits its duration plus 0.25 s, scales the card,
            // waits the card tween plus 2 s, then slides to x -2000 and hides the panel.
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);
            card_TweenScale.PlayForward();
            yield return new WaitForSeconds(card_TweenScale.duration + 2);

            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
            correctAnsDisplay.panel.gameObject.SetActive(false);
        }

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Adaptive mode polls every frame until the manager's feedback animation has stopped;
            // normal mode waits a fixed 1.5 s instead.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }
        // A further 1.5 s applies in both modes before the cards shrink.
        yield return new WaitForSeconds(1.5f);
        OffAllCards();
        // The record holds the question id and the tapped values string, including the trailing
        // separator or "0".
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        this.AddUserAnswerIntoList(userAnswer);
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);
        yield return new WaitForSeconds(0.2f);
        // The question counter rises only after the screen is covered, so the next reveal uses
        // question audio instead of the intro.
        ownQuestionIndex++;
        base.UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            // The score update coroutine is awaited before deciding whether the game continues.
            yield return this.StartCoroutine(this.UpdateUserScore());
            yield return new WaitForSeconds(0.2f);

            // In accuracy mode a single wrong answer resets the correct count and ends the game.
            if (isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                this.ResetUserCorrectCount();
                this.EndGame();
            }
            else
            {
                this.NextQuestion();
            }
        }
    }

    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }
    //END ANIMATION

    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }

    //JSON Serializable Class
    public class JsonResponse_P505 : GameManager_ZapZapMath.JsonResponse
    {
        /// <summary>
        /// Hides the base data property with the typed one so JSON deserialization fills the
        /// game-specific lists.
        /// </summary>
        public new ResponseData_P505 data { get; set; }
    }

    //store all data
    public class ResponseData_P505 : GameManager_ZapZapMath.ResponseData
    {
        /// <summary>
        /// questions is the flat list used in normal mode; all_questions groups questions by
        /// difficulty for adaptive mode.
        /// </summary>
        public List<ResponseQuestion_P505> questions { get; set; }
        public List<ResponseQuestion_P505_Question> all_questions { get; set; }
    }

    /// <summary>
    /// One difficulty group; difficulty is compared as a string in GetQuestions and parsed to int
    /// in DeserializeObjectFromJson.
    /// </summary>
    public class ResponseQuestion_P505_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P505> questions { get; set; }
    }

    //single question
    public class ResponseQuestion_P505 : GameManager_ZapZapMath.ResponseQuestion
    {
        /// <summary>
        /// Six option strings; a question at difficulty n needs options 1 to n + 1 filled with
        /// integers, since only those are parsed.
        /// </summary>
        public string answer_option_1 { get; set; }
        public string answer_option_2 { get; set; }
        public string answer_option_3 { get; set; }
        public string answer_option_4 { get; set; }
        public string answer_option_5 { get; set; }
        public string answer_option_6 { get; set; }
        public int fixed_num { get; set; }
    }
}
