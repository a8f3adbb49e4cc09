/*
 * Runs one math mini-game in which the player studies four numbered gems, dials a two-digit answer
 * on a tens scroller and a ones scroller, and submits it. OnStart caches components and builds
 * five fixed tutorial questions. InitializeQuestion then resets the scene and loads either a
 * tutorial question or a JSON-deserialized question into currentQuestionClass, then starts an
 * intro coroutine that ends by enabling the controls. A submit combines the two scroller values,
 * compares the result with the question's answer string and starts a tutorial or game coroutine.
 * The game coroutine plays a success or gem-breaking sequence, records the answer and score, then
 * ends the game or moves to the next question; useDummyData, set just before each fetch, decides
 * which question list GetCurrentQuestion reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Newtonsoft.Json;

/// <summary>
/// Overrides the GameManager_ZapZapMath hooks; the question index, game status, score, answer list
/// and sound manager calls used here all come from that base class.
/// </summary>
public class P13_GameManager_128 : GameManager_ZapZapMath
{
    /// <summary>
    /// Top-level JSON shape: a response whose data holds a questions list, filled by JsonConvert
    /// matching JSON property names to these properties.
    /// </summary>
    public class JsonResponse_P128 : JsonResponse
    {
        public ResponseData_P128 data { get; set; }
    }

    public class ResponseData_P128 : ResponseData
    {
        public List<ResponseQuestion_P128> questions { get; set; }
    }

    /// <summary>
    /// Each question carries four groups of five string fields, c1 to c4, one group per gem slot;
    /// SetUpQuestionDetail hands group n to display gem and question gem n-1. The au and ad fields
    /// are run through int.Parse there, so they must be numeric, while u and d are passed on as
    /// strings and may hold "?" as in the tutorial data.
    /// </summary>
    public class ResponseQuestion_P128 : ResponseQuestion
    {
        public string c1 { get; set; }
        public string c1u { get; set; }
        public string c1d { get; set; }
        public string c1au { get; set; }
        public string c1ad { get; set; }
        public string c2 { get; set; }
        public string c2u { get; set; }
        public string c2d { get; set; }
        public string c2au { get; set; }
        public string c2ad { get; set; }
        public string c3 { get; set; }
        public string c3u { get; set; }
        public string c3d { get; set; }
        public string c3au { get; set; }
        public string c3ad { get; set; }
        public string c4 { get; set; }
        public string c4u { get; set; }
        public string c4d { get; set; }
        public string c4au { get; set; }
        public string c4ad { get; set; }
    }

    /// <summary>
    /// Set by DeserializeObjectFromJson and null until then, so GetCurrentQuestion with
    /// useDummyData false needs the JSON to have been deserialized first.
    /// </summary>
    private JsonResponse_P128 questionData;
    /// <summary>
    /// The question on screen; the answer check and the question_id sent with the user's answer
    /// both read it, so SetUpDummyQuestion or SetUpRealQuestion must replace it before the controls
    /// are enabled.
    /// </summary>
    private ResponseQuestion_P128 currentQuestionClass = new ResponseQuestion_P128();
    private List<ResponseQuestion_P128> dummyQuestionList;
    /// <summary>
    /// Tutorial step panels; entries 0 and 1 are addressed directly, so the list needs at least
    /// two.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public List<GameObject> highlightObjectList = new List<GameObject>();
    private string storyTextArray = "Hello. We would like you to evaluate these gems CAREFULLY.";
    private string tutorialText1 = "Figure out what the numbers mean!";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";
    public UILabel storyLabelClass;
    public UILabel continueGameLabelClass;
    private int tutorialIndex;
    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;

    private ResponseQuestion_P128 dummyQuestion1 = new ResponseQuestion_P128();
    private ResponseQuestion_P128 dummyQuestion2 = new ResponseQuestion_P128();
    private ResponseQuestion_P128 dummyQuestion3 = new ResponseQuestion_P128();
    private ResponseQuestion_P128 dummyQuestion4 = new ResponseQuestion_P128();
    private ResponseQuestion_P128 dummyQuestion5 = new ResponseQuestion_P128();

    public bool isCorrect;
    public int currentQuestionId;

    public GameObject submitButtonObject;
    public GameObject scrollerValue1Object;
    public GameObject scrollerValue10Object;
    /// <summary>
    /// Components of the ones and tens scroller objects, cached in OnStart; every scroller call in
    /// this class goes through these two.
    /// </summary>
    private P62_NumberScroller_309 scroller1Script;
    private P62_NumberScroller_309 scroller10Script;
    /// <summary>
    /// True between OnDraggingScrollBar and OnReleaseScrollBar; StartOnSubmitButtonAnimation checks
    /// it after its delay.
    /// </summary>
    private bool isDraggingScrollBar;

    public string userAnswerString;
    public int totalAnswer;
    public int userSubmitedAnswer;


    public string currentQuestionGemColorID;
    public int currentQuestionGemIndex;
    /// <summary>
    /// Parallel arrays: slot i of each is set up from the same c(i+1) field group, and loops use
    /// questionGemObjectArray.Length for both, so displayGemObjectArray must be at least as long.
    /// </summary>
    public GameObject[] questionGemObjectArray = new GameObject[4];
    public GameObject[] displayGemObjectArray = new GameObject[4];
    /// <summary>
    /// Sprite pools for broken pieces, one per currentQuestionGemColorID value "0" to "3".
    /// SetUpBrokenPieces draws distinct indices below the green pool's length, so every pool needs
    /// at least that many sprites and the green pool needs at least as many sprites as
    /// brokenGemObjectArray has entries.
    /// </summary>
    public Sprite[] brokenGreenTriangleGemSpriteArray = new Sprite[5];
    public Sprite[] brokenRedSquareGemSpriteArray = new Sprite[5];
    public Sprite[] brokenPurplePentagonGemSpriteArray = new Sprite[5];
    public Sprite[] brokenYellowHexagonGemSpriteArray = new Sprite[5];
    public GameObject[] brokenGemObjectArray = new GameObject[3];

    private P13_GemScript_128[] questionGemScriptArray = new P13_GemScript_128[4];
    private P13_GemScript_128[] displayGemScriptArray = new P13_GemScript_128[4];

    public GameObject scannerObject;
    /// <summary>
    /// Scanner position in the scene when OnStart runs; intro coroutines tween the scanner back
    /// here from the off-screen spot ResetObjectsBeforeQuestion puts it at.
    /// </summary>
    private Vector3 initialScannerPosition;

    public GameObject brokenGemParent;
    /// <summary>
    /// Scale of the first broken piece at start, reapplied to every piece each time the pieces are
    /// set up.
    /// </summary>
    private Vector3 initialBrokenGemScale;

    public GameObject shinyParticle;
    public GameObject brokenParticle;

    public GameObject gentlemanObject;
    private Animator gentlemanAnimator;

    public GameObject blackCoverSpriteObject;

    public AudioClip helloAudio;
    public AudioClip gentlemanHappyAudio;
    public AudioClip gentlemanAngryAudio;

    public AudioClip scannerInAudio;
    public AudioClip displayQuestionAudio;
    public AudioClip shimmeringAudio;
    public AudioClip gemBreakAudio;

    public AudioSource sfxAudioSource;

    /// <summary>
    /// A malformed string makes DeserializeObject throw before the assignment, leaving questionData
    /// as it was.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P128>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Chooses the source list by useDummyData and indexes it with the base class's current index.
    /// The dummy list has five entries, so during the tutorial the index must stay within 0 to 4 or
    /// the list indexer throws.
    /// </summary>
    protected ResponseQuestion_P128 GetCurrentQuestion()
    {
        return useDummyData == false ? questionData.data.questions[GetCurrentQuestionIndex()] : dummyQuestionList[GetCurrentQuestionIndex()];
    }

    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        
        isCorrect = false;
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        // Scroller scripts are cached here, before OnOffButtons(false) and any question reset,
        // since both of those dereference them.
        scroller1Script = scrollerValue1Object.GetComponent<P62_NumberScroller_309>();
        scroller10Script = scrollerValue10Object.GetComponent<P62_NumberScroller_309>();
        for (int i = 0; i < questionGemObjectArray.Length; i++)
        {
            questionGemScriptArray[i] = questionGemObjectArray[i].GetComponent<P13_GemScript_128>();
            displayGemScriptArray[i] = displayGemObjectArray[i].GetComponent<P13_GemScript_128>();
            // Display gems get their starting placement once here, not per question.
            displayGemScriptArray[i].InitializeDisplayGemPosition();
        }

        scannerObject.SetActive(true);
        // Read while the scanner is still at its scene position; ResetObjectsBeforeQuestion later
        // moves it to y -1500, so reading it after a reset would store the off-screen spot
        // instead.
        initialScannerPosition = scannerObject.transform.localPosition;
        initialBrokenGemScale = brokenGemObjectArray[0].transform.localScale;

        gentlemanAnimator = gentlemanObject.GetComponent<Animator>();

        isDraggingScrollBar = false;

        storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray);
        continueGameLabelClass.text = GameSetting.GetLocalizedString(tutorialCorrectFeedbackString);
        // The cover starts full size and active so the scene stays hidden until an intro coroutine
        // shrinks it to zero.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
        OffAllInteractiveTutorialObjects();
        // Controls stay off until an intro coroutine turns them on at the end of its timeline.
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
    /// Always resets the scene first. Statuses other than TUTORIAL and GAME_STARTED get only the
    /// reset, with no question loaded and no animation started.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus().ToString());
        ResetObjectsBeforeQuestion();
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            // The question is configured synchronously before the coroutine starts, so the gems
            // already hold their values when the coroutine fades them in.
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

    /// <summary>
    /// Reuses InitializeQuestion, which loads a dummy question only when the current status is
    /// TUTORIAL.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        Debug.Log("proceed to game tutorial () now");
        InitializeQuestion();
    }

    /// <summary>
    /// Hands over to the base class's StartGame; OnGameStarted then initializes the first real
    /// question.
    /// </summary>
    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {
        // Shrinks the submit button and switches the scrollers off before the answer is read,
        // keeping them off while the result animation runs.
        OnOffButtons(false);
        isCorrect = false;
        userSubmitedAnswer = 0;
        int scroller1Value = scroller1Script.ReturnCurrentValue();
        int scroller10Value = scroller10Script.ReturnCurrentValue();
        // Example: tens at 2 and ones at 4 give 2*10+4 = 24, which matches answer "24". The check
        // compares strings, and int.ToString never adds leading zeros, so an answer stored as
        // "024" or " 24" would never match.
        userSubmitedAnswer = (scroller10Value * 10) + scroller1Value;
        userAnswerString = userSubmitedAnswer.ToString();
        if (userSubmitedAnswer.ToString() == currentQuestionClass.answer)
        {
            isCorrect = true;
        }
        Debug.Log("user answer: " + userAnswerString);

        // isCorrect is already set here, and both coroutines branch on it.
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
    /// Re-runs InitializeQuestion, which resets the scene and loads whatever question index the
    /// base class now holds.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    /// <summary>
    /// Builds the five tutorial questions with ids "1" to "5". Each has exactly one of its u or d
    /// fields set to "?", and every answer, au and ad value is a numeric string that int.Parse
    /// accepts. The five objects are fields, so a repeat call overwrites the same instances and
    /// wraps them in a fresh list.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P128>();
        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.answer = "3";
        dummyQuestion1.c1 = "0";
        dummyQuestion1.c1u = "3";
        dummyQuestion1.c1d = "1";
        dummyQuestion1.c1au = "3";
        dummyQuestion1.c1ad = "1";
        dummyQuestion1.c2 = "2";
        dummyQuestion1.c2u = "5";
        dummyQuestion1.c2d = "2";
        dummyQuestion1.c2au = "5";
        dummyQuestion1.c2ad = "2";
        dummyQuestion1.c3 = "0";
        dummyQuestion1.c3u = "3";
        dummyQuestion1.c3d = "2";
        dummyQuestion1.c3au = "3";
        dummyQuestion1.c3ad = "2";
        dummyQuestion1.c4 = "2";
        dummyQuestion1.c4u = "5";
        dummyQuestion1.c4d = "?";
        dummyQuestion1.c4au = "5";
        dummyQuestion1.c4ad = "3";

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.answer = "24";
        dummyQuestion2.c1 = "3";
        dummyQuestion2.c1u = "30";
        dummyQuestion2.c1d = "20";
        dummyQuestion2.c1au = "30";
        dummyQuestion2.c1ad = "20";
        dummyQuestion2.c2 = "2";
        dummyQuestion2.c2u = "25";
        dummyQuestion2.c2d = "15";
        dummyQuestion2.c2au = "25";
        dummyQuestion2.c2ad = "15";
        dummyQuestion2.c3 = "1";
        dummyQuestion2.c3u = "?";
        dummyQuestion2.c3d = "12";
        dummyQuestion2.c3au = "24";
        dummyQuestion2.c3ad = "12";
        dummyQuestion2.c4 = "0";
        dummyQuestion2.c4u = "21";
        dummyQuestion2.c4d = "14";
        dummyQuestion2.c4au = "21";
        dummyQuestion2.c4ad = "14";

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.answer = "5";
        dummyQuestion3.c1 = "2";
        dummyQuestion3.c1u = "5";
        dummyQuestion3.c1d = "3";
        dummyQuestion3.c1au = "5";
        dummyQuestion3.c1ad = "2";
        dummyQuestion3.c2 = "2";
        dummyQuestion3.c2u = "5";
        dummyQuestion3.c2d = "4";
        dummyQuestion3.c2au = "5";
        dummyQuestion3.c2ad = "3";
        dummyQuestion3.c3 = "2";
        dummyQuestion3.c3u = "5";
        dummyQuestion3.c3d = "5";
        dummyQuestion3.c3au = "5";
        dummyQuestion3.c3ad = "4";
        dummyQuestion3.c4 = "2";
        dummyQuestion3.c4u = "?";
        dummyQuestion3.c4d = "2";
        dummyQuestion3.c4au = "5";
        dummyQuestion3.c4ad = "1";

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.answer = "13";
        dummyQuestion4.c1 = "3";
        dummyQuestion4.c1u = "24";
        dummyQuestion4.c1d = "5";
        dummyQuestion4.c1au = "6";
        dummyQuestion4.c1ad = "5";
        dummyQuestion4.c2 = "3";
        dummyQuestion4.c2u = "24";
        dummyQuestion4.c2d = "?";
        dummyQuestion4.c2au = "6";
        dummyQuestion4.c2ad = "3";
        dummyQuestion4.c3 = "3";
        dummyQuestion4.c3u = "24";
        dummyQuestion4.c3d = "21";
        dummyQuestion4.c3au = "6";
        dummyQuestion4.c3ad = "1";
        dummyQuestion4.c4 = "3";
        dummyQuestion4.c4u = "24";
        dummyQuestion4.c4d = "1";
        dummyQuestion4.c4au = "6";
        dummyQuestion4.c4ad = "6";

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.answer = "5";
        dummyQuestion5.c1 = "1";
        dummyQuestion5.c1u = "10";
        dummyQuestion5.c1d = "11";
        dummyQuestion5.c1au = "4";
        dummyQuestion5.c1ad = "4";
        dummyQuestion5.c2 = "1";
        dummyQuestion5.c2u = "20";
        dummyQuestion5.c2d = "7";
        dummyQuestion5.c2au = "4";
        dummyQuestion5.c2ad = "1";
        dummyQuestion5.c3 = "1";
        dummyQuestion5.c3u = "20";
        dummyQuestion5.c3d = "17";
        dummyQuestion5.c3au = "4";
        dummyQuestion5.c3ad = "3";
        dummyQuestion5.c4 = "1";
        dummyQuestion5.c4u = "?";
        dummyQuestion5.c4d = "3";
        dummyQuestion5.c4au = "4";
        dummyQuestion5.c4ad = "2";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Clears all tutorial UI before switching to real play, so no tutorial panel or highlight
    /// stays over the game.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        OffAllInteractiveTutorialObjects();
        ProceedToPlayingGame();
    }

    /// <summary>
    /// Acts only while tutorial step 0 is visible: it shows step 1, hides the tap area and enables
    /// the controls. A tap at any other time does nothing.
    /// </summary>
    public void OnClickTapAnywhereContainer()
    {
        if(tutorialStepObjectList[0].activeSelf) {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText1);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            tapAnywhereContainer.SetActive(false);
            OnOffButtons(true);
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
    /// Hides the submit button at once while a scroller is dragged.
    /// </summary>
    public void OnDraggingScrollBar()
    {
        isDraggingScrollBar = true;
        TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
    }

    /// <summary>
    /// Schedules the submit button to reappear; if a new drag begins within the 0.5 second delay,
    /// the button stays hidden.
    /// </summary>
    public void OnReleaseScrollBar()
    {
        isDraggingScrollBar = false;
        StartCoroutine(StartOnSubmitButtonAnimation());
    }

    /// <summary>
    /// Stores the gem color id and slot used by the wrong-answer animation. The id must be "0" to
    /// "3" for a broken sprite to be picked, and the index must fall within the four-slot gem
    /// arrays.
    /// </summary>
    public void SetUpCurrentQuestionGemID(string in_gemID, int in_gemIndex)
    {
        currentQuestionGemColorID = in_gemID;
        currentQuestionGemIndex = in_gemIndex;
    }

    /// <summary>
    /// useDummyData must be set before GetCurrentQuestion, which reads it to pick the list.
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
    /// int.Parse throws a FormatException if answer or any au or ad field is not a whole number,
    /// which stops the setup partway with some gems already configured.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        Debug.Log("current question answer: " + currentQuestionClass.answer);
        totalAnswer = int.Parse(currentQuestionClass.answer);
        displayGemScriptArray[0].SetUpDisplayGem(currentQuestionClass.c1);
        displayGemScriptArray[1].SetUpDisplayGem(currentQuestionClass.c2);
        displayGemScriptArray[2].SetUpDisplayGem(currentQuestionClass.c3);
        displayGemScriptArray[3].SetUpDisplayGem(currentQuestionClass.c4);

        // Each question gem also receives its slot number 0 to 3 and the question's difficulty
        // string.
        questionGemScriptArray[0].SetUpQuestionGem(currentQuestionClass.c1, currentQuestionClass.c1u, currentQuestionClass.c1d, int.Parse(currentQuestionClass.c1au), int.Parse(currentQuestionClass.c1ad), 0, currentQuestionClass.difficulty);
        questionGemScriptArray[1].SetUpQuestionGem(currentQuestionClass.c2, currentQuestionClass.c2u, currentQuestionClass.c2d, int.Parse(currentQuestionClass.c2au), int.Parse(currentQuestionClass.c2ad), 1, currentQuestionClass.difficulty);
        questionGemScriptArray[2].SetUpQuestionGem(currentQuestionClass.c3, currentQuestionClass.c3u, currentQuestionClass.c3d, int.Parse(currentQuestionClass.c3au), int.Parse(currentQuestionClass.c3ad), 2, currentQuestionClass.difficulty);
        questionGemScriptArray[3].SetUpQuestionGem(currentQuestionClass.c4, currentQuestionClass.c4u, currentQuestionClass.c4d, int.Parse(currentQuestionClass.c4au), int.Parse(currentQuestionClass.c4ad), 3, currentQuestionClass.difficulty);
    }

    /// <summary>
    /// Chooses distinct random sprites for the broken pieces from the pool matching
    /// currentQuestionGemColorID, then puts every piece back at the parent's center at its starting
    /// scale.
    /// </summary>
    private void SetUpBrokenPieces()
    {
        int[] randomNumbers = new int[brokenGemObjectArray.Length];
        int count = 0;
        for (int j = 0; j < randomNumbers.Length; j++)
        {
            // -1 marks an empty slot; it can never equal a draw, which is never negative, so
            // unfilled slots never cause a false duplicate.
            randomNumbers[j] = -1;
        }
        do
        {
            // Integer Random.Range excludes its upper bound, so draws run from 0 to Length-1.
            // Example with 5 sprites and 3 pieces: draws 2, 2, 4, 0 reject the second 2 and leave
            // [2, 4, 0]. The loop ends only once enough distinct values have been found.
            int randomNum = Random.Range(0, brokenGreenTriangleGemSpriteArray.Length);
            bool haveSameValueInList = false;

            for (int j = 0; j < randomNumbers.Length; j++)
            {
                if (randomNumbers[j] == randomNum)
                {
                    haveSameValueInList = true;
                    break;
                }
            }

            if (!haveSameValueInList)
            {
                randomNumbers[count] = randomNum;
                count += 1;
            }

        } while (count < randomNumbers.Length);

        for (int k = 0; k < randomNumbers.Length; k++)
        {
            // An unknown color id logs and leaves the piece's previous sprite, though the piece
            // still gets its position and scale reset below.
            switch (currentQuestionGemColorID)
            {
                case "0":
                    brokenGemObjectArray[k].GetComponent<UI2DSprite>().sprite2D = brokenGreenTriangleGemSpriteArray[randomNumbers[k]];
                    break;
                case "1":
                    brokenGemObjectArray[k].GetComponent<UI2DSprite>().sprite2D = brokenRedSquareGemSpriteArray[randomNumbers[k]];
                    break;
                case "2":
                    brokenGemObjectArray[k].GetComponent<UI2DSprite>().sprite2D = brokenPurplePentagonGemSpriteArray[randomNumbers[k]];
                    break;
                case "3":
                    brokenGemObjectArray[k].GetComponent<UI2DSprite>().sprite2D = brokenYellowHexagonGemSpriteArray[randomNumbers[k]];
                    break;
                default:
                    Debug.Log("error set up broken gem: " + currentQuestionGemColorID);
                    break;
            }

            // MakePixelPerfect sizes the widget to its new sprite. Position and scale are reset
            // afterwards because the wrong-answer animation tweens pieces away from the center.
            brokenGemObjectArray[k].GetComponent<UI2DSprite>().MakePixelPerfect();
            brokenGemObjectArray[k].transform.localPosition = Vector3.zero;
            brokenGemObjectArray[k].transform.localScale = initialBrokenGemScale;
        }
    }

    private void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        for (int i = 0; i < questionGemObjectArray.Length; i++)
        {
            questionGemScriptArray[i].OffAllQuestionGems();
            // Display gems are reactivated because the wrong-answer path deactivates the chosen
            // one.
            displayGemObjectArray[i].SetActive(true);
            displayGemScriptArray[i].OffAllDisplayGems();
        }

        for (int j = 0; j < brokenGemObjectArray.Length; j++)
        {
            brokenGemObjectArray[j].SetActive(false);
        }

        scroller1Script.ResetNumberScroll();
        scroller10Script.ResetNumberScroll();
        // The same off-screen y the correct-answer path tweens the scanner to; the intro tween
        // brings it back to initialScannerPosition.
        scannerObject.transform.localPosition = new Vector3(0, -1500, 0);
        // Restarts the idle clip from time 0, replacing any win or lose clip left from the last
        // answer.
        gentlemanAnimator.Play("CasherMathling", -1, 0f);
        shinyParticle.GetComponent<ParticleSystem>().Stop();
        shinyParticle.SetActive(false);
        brokenParticle.GetComponent<ParticleSystem>().Stop();
        brokenParticle.SetActive(false);
        // The cover returns to full size so the next intro can shrink it away again.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    private void ResetQuestion()
    {

    }

    /// <summary>
    /// Tutorial retry: clears the answer string and re-enables the controls without resetting the
    /// scrollers, so they keep the values last submitted.
    /// </summary>
    private void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
        OnOffButtons(true);
    }

    private void OffAllInteractiveTutorialObjects()
    {
        tutorialMainParent.SetActive(false);
        tapAnywhereContainer.SetActive(false);
        foreach(GameObject tutorialObject in tutorialStepObjectList)
        {
            tutorialObject.SetActive(false);
        }

        foreach (GameObject highlightObject in highlightObjectList)
        {
            highlightObject.SetActive(false);
        }
    }

    /// <summary>
    /// Tweens the submit button to full or zero scale over 0.1 seconds and toggles both scrollers
    /// together.
    /// </summary>
    private void OnOffButtons(bool in_isOn)
    {
        if(in_isOn)
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
            scroller1Script.OnOffScrollObject(true);
            scroller10Script.OnOffScrollObject(true);

        }
        else
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
            scroller1Script.OnOffScrollObject(false);
            scroller10Script.OnOffScrollObject(false);
        }
    }

    IEnumerator StartOnSubmitButtonAnimation()
    {
        // Waits 0.5 seconds before deciding whether to show the submit button.
        yield return new WaitForSeconds(0.5f);
        if(!isDraggingScrollBar)
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
        }
    }

    /// <summary>
    /// Tutorial intro: cover shrinks, greeting, scanner bounces in, question gems fade in, then
    /// highlights and tutorial step 0 appear. Counting the waits of 0.5, 1, 1, 1.5 and 0.5 seconds,
    /// the controls come on about 4.5 seconds after the start.
    /// </summary>
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);
        sfxAudioSource.PlayOneShot(helloAudio);
        yield return new WaitForSeconds(1f);
        TweenPosition.Begin(scannerObject, 0.7f, initialScannerPosition).method = UITweener.Method.BounceIn;
        sfxAudioSource.PlayOneShot(scannerInAudio);
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < questionGemObjectArray.Length; i++)
        {
            questionGemScriptArray[i].PlayQuestionGemParentTAlpha(1f);
        }
        sfxAudioSource.PlayOneShot(displayQuestionAudio);
        yield return new WaitForSeconds(1.5f);

        foreach (GameObject highlightObject in highlightObjectList)
        {
            highlightObject.SetActive(true);
        }
        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        yield return new WaitForSeconds(0.5f);
        OnOffButtons(true);
    }


    /// <summary>
    /// A correct tutorial answer plays the win sound and advances from step 0 to step 1. A wrong
    /// one shows the retry text, re-enables the controls after a second, and a second later puts
    /// back the original prompt.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");
        if (isCorrect)
        {
            yield return new WaitForSeconds(1f);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            yield return new WaitForSeconds(0.1f);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
            yield return new WaitForSeconds(1f);
            ResetQuestionForTutorial();
            yield return new WaitForSeconds(1f);

            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        }
    }

    /// <summary>
    /// Game intro, the same timeline as the tutorial one without the tutorial panels, so the
    /// controls come on after about 0.5+1+1+1.5 = 4 seconds.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);
        sfxAudioSource.PlayOneShot(helloAudio);
        yield return new WaitForSeconds(1f);
        TweenPosition.Begin(scannerObject, 0.7f, initialScannerPosition).method = UITweener.Method.BounceIn;
        sfxAudioSource.PlayOneShot(scannerInAudio);
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < questionGemObjectArray.Length; i++)
        {
            questionGemScriptArray[i].PlayQuestionGemParentTAlpha(1f);
        }
        sfxAudioSource.PlayOneShot(displayQuestionAudio);
        yield return new WaitForSeconds(1.5f);
        OnOffButtons(true);
    }

    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer");
        JsonAnswer userAnswer = new JsonAnswer();
        // The broken-piece parent is moved onto the chosen display gem before either branch, so
        // the pieces burst from that gem.
        brokenGemParent.transform.localPosition = displayGemObjectArray[currentQuestionGemIndex].transform.localPosition;
        yield return new WaitForSeconds(0.3f);
        
        if(isCorrect)
        {
            Debug.Log("correct");
            // Correct path: question gems fade out, the scanner eases off to y -1500, the shine
            // particle plays, then the win animation and ShowCorrect, about 7 seconds in total.
            for (int i = 0; i < questionGemObjectArray.Length; i++)
            {
                questionGemScriptArray[i].PlayQuestionGemParentTAlpha(0f);
            }
            sfxAudioSource.PlayOneShot(displayQuestionAudio);
            yield return new WaitForSeconds(1.5f);
            TweenPosition.Begin(scannerObject, 0.5f, new Vector3(0, -1500f, 0)).method = UITweener.Method.EaseOut;
            sfxAudioSource.PlayOneShot(scannerInAudio);
            yield return new WaitForSeconds(1f);
            shinyParticle.SetActive(true);
            shinyParticle.GetComponent<ParticleSystem>().Play();
            sfxAudioSource.PlayOneShot(shimmeringAudio);
            yield return new WaitForSeconds(1f);
            gentlemanAnimator.Play("CasherMathlingWin", -1, 0f);
            sfxAudioSource.PlayOneShot(gentlemanHappyAudio);
            yield return new WaitForSeconds(1f);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);

            // The count rises before the score is computed below, so this answer is included in
            // the score.
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
        }
        else
        {
            Debug.Log("wrong");
            // Sprites are chosen while the pieces are still inactive; they are shown only after
            // the chosen display gem is hidden.
            SetUpBrokenPieces();

            questionGemScriptArray[currentQuestionGemIndex].PlayQuestionGemTAlpha();
            yield return new WaitForSeconds(1f);
            displayGemScriptArray[currentQuestionGemIndex].OnOffDisplayGemTPosition(true);
            yield return new WaitForSeconds(2f);
            displayGemScriptArray[currentQuestionGemIndex].OnOffDisplayGemTPosition(false);
            brokenParticle.SetActive(true);
            brokenParticle.GetComponent<ParticleSystem>().Play();
            displayGemObjectArray[currentQuestionGemIndex].SetActive(false);
            questionGemScriptArray[currentQuestionGemIndex].PlayShowAnswerTColor(currentQuestionClass.answer);
            sfxAudioSource.PlayOneShot(gemBreakAudio);

            yield return new WaitForSeconds(0.2f);
            for (int i = 0; i < brokenGemObjectArray.Length; i++)
            {
                brokenGemObjectArray[i].SetActive(true);
                // Each piece flies to a random offset from the parent, x in -50 to 50 and y in -30
                // to 10.
                TweenPosition.Begin(brokenGemObjectArray[i], 0.2f, new Vector3(Random.Range(-50f, 50f), Random.Range(-30f, 10f), 0f));
            }
            yield return new WaitForSeconds(2f);
            gentlemanAnimator.Play("CasherMathlingLose", -1, 0f);
            sfxAudioSource.PlayOneShot(gentlemanAngryAudio);
            yield return new WaitForSeconds(1f);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            ShowWrong();
            yield return new WaitForSeconds(2f);
            userAnswer.correct = "0";
            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);
        }
        // Shared tail: the cover grows back over the scene, then the answer is recorded with the
        // question id and the dialed string.
        yield return new WaitForSeconds(1f);
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1, 1, 1));
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);
        // Score is the correct count times 1000, so a third correct answer sets "3000"; a wrong
        // answer leaves the count, and so the score, unchanged.
        SetUserScore((GetUserCorrectCount() * 1000).ToString());
        yield return new WaitForSeconds(1f);
        
        // In accuracy mode a miss resets the correct count and ends the game; in other modes play
        // always goes on.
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
    /// Only logs; no tutorial state changes here.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }
}
