/*
 * Runs a fencing puzzle on a 7 by 5 grid and judges the fenced shape by its area, the count of
 * fenced cells, and its perimeter, the count of visible fence segments on those cells. Targets
 * come from JSON, either as one flat list or, in adaptive learning mode, grouped by difficulty. On
 * submit, a walk keeps only the fenced cells connected to the start cell, Anim_Submit judges the
 * shape, and Question_Submit records the result and moves on. The bool_Submitting flag is the
 * shared lock that gates submit, reset, label updates and the idle hint hand.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Grid cells are pooled objects whose children follow one layout used throughout the class. Child
/// 0 is the grass sprite, and child 1 is the fenced ground; its active state marks a cell as part
/// of the shape. Child 2 holds the fence segments, child 3 the sheep and child 4 the slime shown
/// after judging.
/// </summary>
public class GameManager_P296_AL : GameManager_ZapZapMath
{

    /// <summary>
    /// Root of the deserialized JSON; only the typed data property is declared here, and the rest
    /// comes from the base JsonResponse.
    /// </summary>
    public class JsonResponse_P296 : JsonResponse
    {
        /// <summary>
        /// Holds both question layouts; which one is read depends on the game mode checked in
        /// GetCurrentQuestion.
        /// </summary>
        public ResponseData_P296 data { get; set; }
    }

    public class ResponseData_P296 : ResponseData
    {
        /// <summary>
        /// Flat question list read by GetCurrentQuestion in normal game mode, indexed by
        /// GetCurrentQuestionIndex.
        /// </summary>
        public List<ResponseQuestion_P296> questions { get; set; }
        /// <summary>
        /// Questions grouped by difficulty for adaptive learning; DeserializeObjectFromJson reports
        /// each group's size and GetQuestions picks a group by its difficulty text.
        /// </summary>
        public List<ResponseData_P296_Question> all_questions { get; set; }
    }

    public class ResponseData_P296_Question
    {
        /// <summary>
        /// Kept as text. DeserializeObjectFromJson turns it into a number with int.Parse, while
        /// GetQuestions compares it as text against the level number's ToString, so a value such as
        /// "01" parses as 1 but never matches there.
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P296> questions { get; set; }
    }

    /// <summary>
    /// Declares no fields of its own; id, question and answer come from ResponseQuestion.
    /// </summary>
    public class ResponseQuestion_P296 : ResponseQuestion
    {

    }

    /// <summary>
    /// Null until DeserializeObjectFromJson runs; Question_SetUp treats null as no JSON and falls
    /// back to dummy data.
    /// </summary>
    private JsonResponse_P296 questionData;

    /// <summary>
    /// Filled by GenerateDummyQuestions with five entries whose ids are "0" to "4"; read in
    /// tutorial status, when useDummyData is set, or when the mode is neither normal nor adaptive.
    /// </summary>
    private List<ResponseQuestion_P296> dummyQuestionList;

    private string question;
    /// <summary>
    /// Target for the current question. Difficulties 1 and 2 hold one number, 3 and 4 hold one
    /// number once Question_SetUp has stripped the "&gt;", and 5 holds "area,perimeter".
    /// </summary>
    private string answer;
    /// <summary>
    /// Level number as text, "1" to "5". The labelling, judging, recording and display branches all
    /// switch on it, and any other value matches none of them.
    /// </summary>
    private string difficulty;

    /// <summary>
    /// Set by Anim_Submit and read afterwards by Question_Submit, so it only has meaning once
    /// judging has finished.
    /// </summary>
    private bool bool_QuestionCorrect;
    /// <summary>
    /// Input lock. It is true from OnStart until Anim_Start ends, from a submit until the next
    /// question is ready, and briefly inside Grid_Reset. While it is true, submit and reset are
    /// ignored, area and perimeter labels are not updated and the hint hand stays hidden.
    /// </summary>
    private bool bool_Submitting;
    private AudioSource audioSource;

    public UILabel q_Label;
    public UILabel area_Label;
    public UILabel peri_Label;
    public GameObject selector;
    public GameObject questionBox;
    public GameObject farmer;
    public GameObject grid_Points;
    /// <summary>
    /// Template for pooled cells. OnStart sizes its collider to its widget and sets its child
    /// states before handing it to the pool.
    /// </summary>
    public GameObject grid_Point;
    /// <summary>
    /// Start cell of the connectivity walk in Button_Submit. Grid_Reset clears it, and when it is
    /// null the walk starts at cell [0,0].
    /// </summary>
    public GameObject grid_FirstPoint;
    /// <summary>
    /// Grid size in cells, set to 7 by 5 in OnStart. Both grid arrays, the pool size and every loop
    /// over the grid use these values.
    /// </summary>
    private int grid_Width;
    private int grid_Height;
    /// <summary>
    /// Results of Grid_AreaAndPerimeterCheck; Anim_Submit compares them with answer and
    /// Question_Submit reports them.
    /// </summary>
    private int area;
    private int perimeter;

    /// <summary>
    /// Spacing multipliers applied to the cell widget size when the grid is laid out; both are 1,
    /// so cells sit edge to edge.
    /// </summary>
    private float offsetX;
    private float offsetY;
    /// <summary>
    /// Seconds of idle time counted by Update. The hint hand appears once the count reaches
    /// handDuration, which Question_SetUp sets to 5 for difficulty "1" and to 10 otherwise.
    /// </summary>
    private float handTimer;
    private float handDuration;

    private Animator questionBoxAnimator;
    private Animator farmerAnimator;
    private TweenColor qLabelTweenColor;

    /// <summary>
    /// Play grid indexed [column, row] and rebuilt for each question. Each cell is named
    /// "column,row" so the fence and check methods can recover its index from the GameObject alone.
    /// </summary>
    private GameObject[,] arr_GridPoints;
    public Sprite submit1;
    public Sprite submit2;
    public Sprite reset1;
    public Sprite reset2;
    public List<Sprite> list_GroundSprite = new List<Sprite>();
    /// <summary>
    /// Queue for the walk in Grid_PolygonCheck: the head is processed and removed, and newly
    /// reached fenced neighbours are appended at the end.
    /// </summary>
    private List<GameObject> list_PointsToCheck = new List<GameObject>();
    /// <summary>
    /// Cells the walk has already processed; any fenced cell missing from here when the walk ends
    /// is turned back to grass.
    /// </summary>
    private List<GameObject> list_PointsIsChecked = new List<GameObject>();
    /// <summary>
    /// Grass cells that Grid_EnclosedCheck found sealed in by fence; the fence segments bordering
    /// them are hidden.
    /// </summary>
    private List<GameObject> list_PointsIsEnclosed = new List<GameObject>();
    public Animator hand;
    public AudioClip audio_Baa;
    public AudioClip audio_Squish;
    public AudioClip audio_Dig;

    public CorrectAnswerDisplay correctAnsDisplay;
    /// <summary>
    /// Cells of the correct-answer display, indexed [column, row] like arr_GridPoints and filled in
    /// OnStart; CorrectAnswer_GridSetUp draws the sample shape on them.
    /// </summary>
    public GameObject[,] arr_GridPoints2;

    /// <summary>
    /// Guards the question voice-over buttons so a clip cannot be started while another question
    /// clip is still running.
    /// </summary>
    private bool isPlayingVO;
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;

    /// <summary>
    /// Parses the JSON into questionData. In adaptive mode it also sets up the adaptive manager
    /// when online and gives it the question count for each difficulty level.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P296>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Online setup receives the whole payload and the game time. The per-difficulty totals
            // below are sent whether or not the manager is online.
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            // Maps each difficulty level to the size of its group. Example: groups "1" with 5
            // questions and "2" with 3 give {1: 5, 2: 3}. int.Parse throws on non-numeric
            // difficulty text, and Dictionary.Add throws if two groups share a level.
            Dictionary<int, int> totalQuestionsDictionary = new Dictionary<int, int>();
            int difficultyCount = questionData.data.all_questions.Count;
            for (int d = 0; d < difficultyCount; d++)
            {
                totalQuestionsDictionary.Add(int.Parse(questionData.data.all_questions[d].difficulty), questionData.data.all_questions[d].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsDictionary);
        }
    }

    /// <summary>
    /// Linear search for the group whose difficulty text equals the given string. The first match
    /// wins, and null is returned when no group matches.
    /// </summary>
    private List<ResponseQuestion_P296> GetQuestions(string difficulty)
    {
        int count = questionData.data.all_questions.Count;
        for (int x = 0; x < count; x++)
        {
            if (questionData.data.all_questions[x].difficulty == difficulty)
            {
                return questionData.data.all_questions[x].questions;
            }
        }
        return null;
    }

    /// <summary>
    /// Gives the base class the whole payload, with both the flat and the grouped lists.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Picks the current question by mode. Normal mode indexes the flat list, and adaptive mode
    /// indexes the group for the current difficulty with the adaptive manager's own index. Tutorial
    /// status, the dummy flag, or a mode that is neither normal nor adaptive fall through to
    /// dummyQuestionList.
    /// </summary>
    protected ResponseQuestion_P296 GetCurrentQuestion()
    {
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
                    // Get the data by pulling a specific list from the questionData, then select it by index
                    int difficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    // The level is turned into text so it can match the group's difficulty string.
                    List<ResponseQuestion_P296> questionList = GetQuestions(difficultyLevel.ToString());
                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questionList[questionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// One-time scene setup before any question. It starts music, wires the selector, prepares the
    /// cell template, creates the cell pool and maps the correct-answer display cells into
    /// arr_GridPoints2.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        // Starts locked so the hint hand and the submit and reset buttons stay inactive until
        // Anim_Start of the first question unlocks them.
        bool_Submitting = true;
        audioSource = GetComponent<AudioSource>();

        //Initialize VOManager
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        isPlayingVO = false;

        // Functions for Addtional Setups from Test Project
        selector.SetActive(false);
        // The selector gets a back reference to this manager.
        selector.GetComponent<FenceBuilder_Selector_AL>().gameManager = this;
        // The collider takes the widget's width and height at scale 1, so the touch area matches
        // the drawn cell.
        grid_Point.GetComponent<BoxCollider2D>().size = new Vector2(grid_Point.GetComponent<UIWidget>().width * 1f, grid_Point.GetComponent<UIWidget>().height * 1f);
        // The template starts with grass (child 0) shown and fenced ground (child 1) hidden.
        grid_Point.transform.GetChild(0).gameObject.SetActive(true);
        grid_Point.transform.GetChild(1).gameObject.SetActive(false);
        // The layouts in CorrectAnswer_GridSetUp reach column 6 and row 4, and OnStart maps 35
        // display children. Changing these values therefore requires matching changes there and
        // under correctAnsDisplay.animStuff_Parent.
        grid_Width = 7;
        grid_Height = 5;
        offsetX = offsetY = 1f;
        // Both animators sit on the first child of their objects, not on the objects themselves.
        questionBoxAnimator = questionBox.transform.GetChild(0).GetComponent<Animator>();
        farmerAnimator = farmer.transform.GetChild(0).GetComponent<Animator>();
        qLabelTweenColor = q_Label.GetComponent<TweenColor>();
        // Rewinding the label colour tween lets the first PlayForward in Anim_Start fade the label
        // in from its start.
        qLabelTweenColor.ResetToBeginning();

        foreach (Transform child in grid_Points.transform)
        {
            Destroy(child.gameObject);
        }

        // Pool of 7 times 5 = 35 cells under grid_Points, registered under the key "Point" that
        // Question_SetUp spawns from.
        PoolingSystem.Instance.Create("Point", grid_Point, grid_Width * grid_Height, grid_Points.transform);

        // The hint hand starts hidden with a zero timer, and Update controls it from here on.
        hand.gameObject.SetActive(false);
        handTimer = 0;

        // Display cells are taken in row-major order, child index w + h * 7. Example: column 3,
        // row 2 is child 17. animStuff_Parent therefore needs at least 35 children.
        arr_GridPoints2 = new GameObject[grid_Width, grid_Height];

        for (int h = 0; h < grid_Height; h++)
        {
            for (int w = 0; w < grid_Width; w++)
            {
                arr_GridPoints2[w, h] = correctAnsDisplay.animStuff_Parent.GetChild(w + (h * grid_Width)).gameObject;
            }
        }
    }

    /// <summary>
    /// In adaptive mode the adaptive manager calls InitializeQuestion both for a new question and
    /// for a replay, so both rebuild the grid through Question_SetUp.
    /// </summary>
    protected override void SetUpGame()
    {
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
    }

    protected override void OnGameStarted()
    {
        // Game start runs the full question setup, which also plays the intro.
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {

    }

    protected override void InitializeQuestion()
    {
        Question_SetUp();
    }

    protected override void ProceedToGameTutorial()
    {
        // The tutorial begins with the same question setup as normal play.
        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame()
    {
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {
    }

    protected override void RunSubmittingAnswer()
    {
        // Normal and tutorial submits run the same judging coroutine.
        StartCoroutine(Anim_Submit());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(Anim_Submit());
    }

    protected override void RunNextQuestionAnimation()
    {
        // The next question reuses the full setup, which returns and re-spawns the grid cells.
        InitializeQuestion();
    }

    /// <summary>
    /// Builds five placeholder entries with ids "0" to "4" and sets the manager's question and
    /// answer for the current difficulty. When no JSON was loaded, Question_SetUp sets difficulty
    /// to "5" first, so answer becomes "4,8" and the label asks for area 4 and perimeter 8.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        Debug.Log("Dummy Question Used");
        dummyQuestionList = new List<ResponseQuestion_P296>();

        for (int i = 0; i < 5; i++)
        {
            ResponseQuestion_P296 rq = new ResponseQuestion_P296();
            rq.id = i.ToString();

            if (difficulty == "1")
            {
                question = "A";
                answer = "2";
            }
            else if (difficulty == "2")
            {
                question = "P";
                answer = "4";
            }
            else if (difficulty == "3")
            {
                question = "A";
                answer = "4";
            }
            else if (difficulty == "4")
            {
                question = "P";
                answer = "6";
            }
            else if (difficulty == "5")
            {
                question = "A,P";
                answer = "4,8";
            }

            dummyQuestionList.Add(rq);
        }
    }

    /// <summary>
    /// Idle hint. A touch, a held mouse button or the submit lock resets the timer and hides the
    /// hand. Otherwise the timer runs while the hand is hidden and shows it once the timer reaches
    /// handDuration. Example: with difficulty "1" the hand appears after 5 seconds without input.
    /// </summary>
    private void Update()
    {
        if (bool_Submitting || Input.touchCount > 0 || Input.GetMouseButton(0))
        {
            handTimer = 0;
            hand.gameObject.SetActive(false);
        }
        else
        {
            if (!hand.gameObject.activeSelf)
            {
                // Counting stops while the hand is visible, so it stays shown until the next input
                // or lock.
                handTimer += Time.deltaTime;
                if (handTimer >= handDuration)
                {
                    hand.gameObject.SetActive(true);
                }
            }
        }

    }

    #region Question Functions
    /// <summary>
    /// Intro for each question: the farmer walks in, then the question box and label fade in, then
    /// the selector appears at (0, 100). The adaptive manager is told the question is ready, and
    /// only then is the lock released, about 3.9 seconds after the start.
    /// </summary>
    private IEnumerator Anim_Start()
    {
        Debug.Log("Anim Start");
        farmerAnimator.Play("Farmer_WalkIn");
        yield return new WaitForSeconds(1.9f);
        questionBoxAnimator.Play("QuestionBox_Appear");
        qLabelTweenColor.PlayForward();

        yield return new WaitForSeconds(2f);
        farmerAnimator.Play("Farmer_Idle");

        selector.transform.localPosition = new Vector2(0, 100);
        selector.SetActive(true);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        // Unlocking last keeps submit and reset blocked for the whole intro.
        bool_Submitting = false;
    }
    /// <summary>
    /// Judges the grid after the walk in Grid_PolygonCheck. It hides the selector and question box,
    /// recomputes area and perimeter, compares them with answer by difficulty, and pops a sheep or
    /// a slime on each fenced cell. It then sets the farmer's reaction and starts Question_Submit.
    /// </summary>
    private IEnumerator Anim_Submit()
    {
        // Starts false so each difficulty branch only sets it on success; an unknown difficulty is
        // judged wrong.
        bool_QuestionCorrect = false;
        selector.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        qLabelTweenColor.PlayReverse();
        // Waits the label tween's own duration so the fade-out finishes before the box disappears.
        yield return new WaitForSeconds(qLabelTweenColor.duration);

        questionBoxAnimator.Play("QuestionBox_Disappear");
        yield return new WaitForSeconds(1f);
        // Rebind resets the animator before "Null" is played, so the box stays in its resting
        // state until the next "QuestionBox_Appear".
        questionBoxAnimator.Rebind();
        questionBoxAnimator.Play("Null");

        // Recomputed here because the walk may have turned stray cells back to grass.
        Grid_AreaAndPerimeterCheck();

        // Difficulty "5" needs both values to match exactly. Example: answer "4,8" accepts only
        // area 4 together with perimeter 8.
        if (difficulty == "5")
        {
            string[] userAnswerSplitBeforeReplace = answer.Split(',');
            if (area.ToString() == userAnswerSplitBeforeReplace[0] && perimeter.ToString() == userAnswerSplitBeforeReplace[1])
            {
                bool_QuestionCorrect = true;
            }
        }
        else if (difficulty == "4")
        {
            // Difficulties "4" and "3" accept any value strictly above the target. Example: answer
            // "10" accepts perimeter 12 but not 10.
            if (perimeter > int.Parse(answer))
            {
                bool_QuestionCorrect = true;
            }
        }
        else if (difficulty == "3")
        {
            if (area > int.Parse(answer))
            {
                bool_QuestionCorrect = true;
            }
        }
        else if (difficulty == "2")
        {
            // Difficulties "2" and "1" compare the count as text, so it must equal the target
            // exactly.
            if (perimeter.ToString() == answer)
            {
                bool_QuestionCorrect = true;
            }
        }
        else if (difficulty == "1")
        {
            if (area.ToString() == answer)
            {
                bool_QuestionCorrect = true;
            }
        }

        if (bool_QuestionCorrect)
        {
            // Sheep appear one fenced cell at a time, 0.1 seconds apart, and grass cells are
            // skipped without delay. foreach over the [column, row] array changes the row index
            // fastest, so the sheep fill in column by column.
            foreach (GameObject point in arr_GridPoints)
            {
                if (point.transform.GetChild(1).gameObject.activeSelf)
                {
                    Transform sheep = point.transform.GetChild(3);
                    sheep.gameObject.SetActive(true);
                    sheep.GetComponent<TweenScale>().PlayForward();
                    yield return new WaitForSeconds(0.1f);
                }
            }

            // Waits one sheep tween length, read from cell [0,0], before the sound plays and every
            // cell's sheep animator switches to its idle state.
            yield return new WaitForSeconds(arr_GridPoints[0, 0].transform.GetChild(3).GetComponent<TweenScale>().duration);
            audioSource.PlayOneShot(audio_Baa);
            foreach (GameObject point in arr_GridPoints)
            {
                point.transform.GetChild(3).GetChild(0).GetComponent<Animator>().Play("Sheep_Idle2");
            }
        }
        else
        {
            // A wrong answer follows the same timing, with the slime child instead of the sheep.
            foreach (GameObject point in arr_GridPoints)
            {
                if (point.transform.GetChild(1).gameObject.activeSelf)
                {
                    Transform slime = point.transform.GetChild(4);
                    slime.gameObject.SetActive(true);
                    slime.GetComponent<TweenScale>().PlayForward();
                    yield return new WaitForSeconds(0.1f);
                }
            }

            yield return new WaitForSeconds(arr_GridPoints[0, 0].transform.GetChild(4).GetComponent<TweenScale>().duration);
            audioSource.PlayOneShot(audio_Squish);
            foreach (GameObject bg in arr_GridPoints)
            {
                bg.transform.GetChild(4).GetChild(0).GetComponent<Animator>().Play("GreenAlien_Failed");
            }
        }

        // The farmer reacts one second after the creatures have settled.
        yield return new WaitForSeconds(1f);

        if (bool_QuestionCorrect)
        {
            farmerAnimator.Play("Farmer_Succeed");
        }
        else
        {
            farmerAnimator.Play("Farmer_Failed");
        }

        // Question_Submit runs as its own coroutine, and Anim_Submit ends right after starting it.
        StartCoroutine(Question_Submit());
    }

    #endregion

    #region Button Voice Over Codes
    /// <summary>
    /// Plays the intro voice-over, waits for the clip length returned by the handler plus 0.2
    /// seconds, then chains straight into the question clip.
    /// </summary>
    private IEnumerator RunIntroAudio()
    {
        yield return new WaitForSeconds(0.5f);
        string lvc = "ItsABusyDayInTheKitchen";

        gameVoiceOverHandler.PlayVoiceOverByContext(lvc);
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext(lvc) + 0.2f);

        isPlayingVO = false;
        StartCoroutine(RunQuestionAudio());
    }

    /// <summary>
    /// Clicks are ignored while isPlayingVO is set, so one question clip finishes before another
    /// can start.
    /// </summary>
    public void OnClickQuestionAudio()
    {
        if (!isPlayingVO)
        {
            StartCoroutine(RunQuestionAudio());
        }
    }

    public void OnClickQuestionAudio2()
    {
        if (!isPlayingVO)
        {
            StartCoroutine(RunQuestionAudio2());
        }
    }

    /// <summary>
    /// Holds isPlayingVO for the clip length returned by the handler plus 0.2 seconds.
    /// </summary>
    private IEnumerator RunQuestionAudio()
    {
        isPlayingVO = true;
        string lvc = "MakeA10";

        gameVoiceOverHandler.PlayVoiceOverByContext(lvc);
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext(lvc) + 0.2f);

        isPlayingVO = false;
    }

    /// <summary>
    /// Same pattern as RunQuestionAudio with a different voice-over context.
    /// </summary>
    private IEnumerator RunQuestionAudio2()
    {
        isPlayingVO = true;
        string lvc = "HowManyApplesAreThereInTotal";

        gameVoiceOverHandler.PlayVoiceOverByContext(lvc);
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext(lvc) + 0.2f);

        isPlayingVO = false;
    }
    #endregion

    #region Touch Functions
    /// <summary>
    /// Starts judging only when unlocked, and takes the lock at once so repeat taps and reset do
    /// nothing while judging runs. The walk is seeded with grid_FirstPoint, or with cell [0,0] when
    /// none is set.
    /// </summary>
    public void Button_Submit()
    {
        if (!bool_Submitting)
        {
            bool_Submitting = true;

            // Both walk lists are cleared here. The isChecked flags on cells are cleared by
            // Grid_Reset, which Question_SetUp calls before each question.
            list_PointsToCheck.Clear();
            list_PointsIsChecked.Clear();

            if (grid_FirstPoint != null)
            {
                list_PointsToCheck.Add(grid_FirstPoint);
            }
            else
            {
                list_PointsToCheck.Add(arr_GridPoints[0, 0]);
            }

            // The seed is marked checked before processing so no neighbour can queue it again.
            list_PointsToCheck[0].GetComponent<FenceBuilder_Point_AL>().isChecked = true;
            Grid_PolygonCheck(list_PointsToCheck[0]);
        }
    }
    /// <summary>
    /// Builds one question: reads the target, writes the localized question label, spawns and lays
    /// out a fresh grid, clears it, prepares the correct-answer display and starts the intro. New
    /// questions, replays and tutorial starts all come through here.
    /// </summary>
    private void Question_SetUp()
    {
        Debug.Log("Setting Up Question");

        //Get Question Data
        if (questionData != null)
        {
            // With JSON present, the level comes from the adaptive manager, in normal mode as
            // well.
            difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel().ToString();
        }
        else
        {
            //If JSON data is not found
            //Set the difficulty for dummy data
            difficulty = "5";
        }

        // Without JSON, the manager's question and answer come from GenerateDummyQuestions instead
        // of the current question.
        if (questionData == null)
        {
            GenerateDummyQuestions();
        }
        else
        {
            Debug.Log("Question Found");
            question = GetCurrentQuestion().question;
            answer = GetCurrentQuestion().answer;
        }

        //Set the Question Label
        if (difficulty == "5")
        {
            string[] userAnswerSplitBeforeReplace = answer.Split(',');
            // Splits "area,perimeter" and shows both parts. Example: "4,8" gives the area line
            // with 4 square units, then a new line with a perimeter of 8 units.
            q_Label.text = GameSetting.GetLocalizedString("Area") + " = " + userAnswerSplitBeforeReplace[0] + " " + GameSetting.GetLocalizedString("square units.") + "\n" + GameSetting.GetLocalizedString("Perimeter") + " = " + userAnswerSplitBeforeReplace[1] + " " + GameSetting.GetLocalizedString("units.");
        }
        else if (difficulty == "4")
        {
            // The ">" is removed from the stored answer so Anim_Submit and CorrectAnswer_GridSetUp
            // can parse it as a number; the label puts its own " > " back. Example: ">10" becomes
            // "10".
            answer = answer.Replace(">", string.Empty);
            q_Label.text = GameSetting.GetLocalizedString("Perimeter") + " > " + answer + " " + GameSetting.GetLocalizedString("units.");
        }
        else if (difficulty == "3")
        {
            answer = answer.Replace(">", string.Empty);
            q_Label.text = GameSetting.GetLocalizedString("Area") + " > " + answer + " " + GameSetting.GetLocalizedString("square units.");
        }
        else if (difficulty == "2")
        {
            q_Label.text = GameSetting.GetLocalizedString("Perimeter") + " = " + answer + " " + GameSetting.GetLocalizedString("units.");
        }
        else if (difficulty == "1")
        {
            q_Label.text = GameSetting.GetLocalizedString("Area") + " = " + answer + " " + GameSetting.GetLocalizedString("square units.");
        }

        // A new array is made for each question. The old cells go back to the pool first, and 35
        // cells are spawned again.
        arr_GridPoints = new GameObject[grid_Width, grid_Height];

        foreach (Transform child in grid_Points.transform)
        {
            PoolingSystem.Instance.Destroy(child.gameObject);
        }

        for (int h = 0; h < grid_Height; h++)
        {
            for (int w = 0; w < grid_Width; w++)
            {
                arr_GridPoints[w, h] = PoolingSystem.Instance.Spawn("Point");
                // The name "column,row" is what Grid_FenceDraw, Grid_PolygonCheck and
                // Grid_EnclosedCheck split to recover the cell index.
                arr_GridPoints[w, h].name = w + "," + h;

                // Centres the grid on its parent: x = -(6 * cellWidth) / 2 + cellWidth * w, and
                // likewise y with 4 row gaps. Example: a cell 100 wide puts column 0 at -300 and
                // column 6 at 300. Row 0 is at the bottom, so higher rows sit higher.
                arr_GridPoints[w, h].transform.localPosition = new Vector2(-(((grid_Width - 1) * (grid_Point.GetComponent<UIWidget>().width * offsetX)) / 2) + ((grid_Point.GetComponent<UIWidget>().width * offsetX) * w), -(((grid_Height - 1) * (grid_Point.GetComponent<UIWidget>().height * offsetY)) / 2) + ((grid_Point.GetComponent<UIWidget>().height * offsetY) * h));

                UI2DSprite sp_Point = arr_GridPoints[w, h].transform.GetChild(0).GetComponent<UI2DSprite>();
                UI2DSprite sp_Point_D = arr_GridPoints[w, h].transform.GetChild(1).GetComponent<UI2DSprite>();

                // The four corner cells take sprite 0, flipped to fit each corner. Other cells
                // take a random sprite from index 1 to the last, because the integer Random.Range
                // excludes its upper bound.
                if ((w == 0 && h == 0) || (w == (grid_Width - 1) && h == 0) || (w == 0 && h == (grid_Height - 1)) || (w == (grid_Width - 1) && h == (grid_Height - 1)))
                {
                    sp_Point_D.sprite2D = sp_Point.sprite2D = list_GroundSprite[0];

                    if (w == 0 && h == 0)
                    {
                        sp_Point.flip = sp_Point_D.flip = UIBasicSprite.Flip.Vertically;
                    }
                    else if (w == (grid_Width - 1) && h == 0)
                    {
                        sp_Point.flip = sp_Point_D.flip = UIBasicSprite.Flip.Both;
                    }
                    else if (w == 0 && h == (grid_Height - 1))
                    {
                        sp_Point.flip = sp_Point_D.flip = UIBasicSprite.Flip.Nothing;
                    }
                    else if (w == (grid_Width - 1) && h == (grid_Height - 1))
                    {
                        sp_Point.flip = sp_Point_D.flip = UIBasicSprite.Flip.Horizontally;
                    }
                }
                else
                {
                    sp_Point_D.sprite2D = sp_Point.sprite2D = list_GroundSprite[Random.Range(1, list_GroundSprite.Count)];
                    sp_Point.flip = sp_Point_D.flip = UIBasicSprite.Flip.Nothing;
                }
            }
        }

        Debug.Log("Q: " + question + ", A: " + answer + ", D: " + difficulty);

        // Grid_Reset only runs while unlocked and unlocks on exit. The lock is dropped for the
        // call and taken back afterwards, keeping input blocked until Anim_Start finishes.
        bool_Submitting = false;
        Grid_Reset();
        bool_Submitting = true;
        // The display shape is drawn now, so it is ready if the answer is judged wrong.
        CorrectAnswer_GridSetUp();

        // The easiest level shows the hint hand after half the idle time of the others.
        if (difficulty == "1")
        {
            handDuration = 5;
        }
        else
        {
            handDuration = 10;
        }

        StartCoroutine(Anim_Start());

    }
    /// <summary>
    /// Records the judged result: sound, correct count, the correct-answer panel after a wrong
    /// answer, the answer string and the progress bar. Normal mode then updates the score and
    /// either ends the game or moves on; adaptive mode does neither in this coroutine.
    /// </summary>
    private IEnumerator Question_Submit()
    {
        Debug.Log("Question Submit");

        JsonAnswer userAnswer = new JsonAnswer();

        // Only a correct answer raises the user's correct count.
        if (bool_QuestionCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            ShowCorrect();
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip);
            userAnswer.correct = "0";
            ShowWrong();
        }

        //Animation Delay
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Adaptive mode waits frame by frame until the feedback animation stops. The do-while
            // lets at least one frame pass even when it has already stopped.
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // After a wrong answer, the correct-answer panel, carrying the same question text, slides
        // in from x 2000 to 0. It holds for 2.25 seconds, then slides out to -2000 and is hidden.
        if (bool_QuestionCorrect == false)
        {
            correctAnsDisplay.corrAnsUi_qLabel().text = q_Label.text;
            correctAnsDisplay.panel.gameObject.SetActive(true);
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000F, 0F);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);
            yield return new WaitForSeconds(2F);
            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000F, 0F);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
            correctAnsDisplay.panel.gameObject.SetActive(false);
        }

        // The id comes from the current question, which is the dummy list when no JSON was loaded.
        userAnswer.question_id = GetCurrentQuestion().id;

        // The answer string names only what the level asks for. Example: "5" with a 2 by 2 square
        // gives "Area: 4, Perimeter: 8".
        if (difficulty == "1")
        {
            userAnswer.answer = "Area: " + area.ToString();
        }
        else if (difficulty == "2")
        {
            userAnswer.answer = "Perimeter: " + perimeter.ToString();
        }
        else if (difficulty == "3")
        {
            userAnswer.answer = "Area: " + area.ToString();
        }
        else if (difficulty == "4")
        {
            userAnswer.answer = "Perimeter: " + perimeter.ToString();
        }
        else if (difficulty == "5")
        {
            userAnswer.answer = "Area: " + area.ToString() + ", Perimeter: " + perimeter.ToString();
        }

        // The answer is stored and shown on the progress bar in both modes, before any
        // mode-specific step.
        AddUserAnswerIntoList(userAnswer);

        UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, userAnswer.question_id, userAnswer.answer);

        Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);

            yield return StartCoroutine(UpdateUserScore());

            yield return new WaitForSeconds(0.2f);
            // In accuracy games a wrong answer resets the correct count and ends the game;
            // otherwise the next question follows.
            if (!bool_QuestionCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                ResetUserCorrectCount();
                EndGame();
            }
            else
                NextQuestion();
        }
    }

    /// <summary>
    /// Clears the play grid to grass. Fenced ground, sheep, slime and fence segments are switched
    /// off, tweens rewound, and checked and enclosed flags cleared. The first point is forgotten
    /// and the enclosed list emptied before area and perimeter are recomputed. Nothing happens
    /// while locked, and the lock is held while it runs.
    /// </summary>
    public void Grid_Reset()
    {

        if (!bool_Submitting)
        {
            bool_Submitting = true;

            foreach (GameObject point in arr_GridPoints)
            {
                FenceBuilder_Point_AL sc = point.GetComponent<FenceBuilder_Point_AL>();
                point.transform.GetChild(0).gameObject.SetActive(true);
                point.transform.GetChild(1).gameObject.SetActive(false);
                point.transform.GetChild(3).gameObject.SetActive(false);
                point.transform.GetChild(4).gameObject.SetActive(false);
                // Tweens are rewound so the next PlayForward grows each creature from its start
                // scale.
                point.transform.GetChild(3).GetComponent<TweenScale>().ResetToBeginning();
                point.transform.GetChild(4).GetComponent<TweenScale>().ResetToBeginning();

                foreach (Transform fence in point.transform.GetChild(2))
                {
                    fence.gameObject.SetActive(false);
                }

                // Clearing isChecked here lets the next submit's walk visit every cell again.
                sc.isChecked = sc.isEnclosed = false;
            }

            grid_FirstPoint = null;
            list_PointsIsEnclosed.Clear();

            // With every cell back to grass, this sets area and perimeter to zero.
            Grid_AreaAndPerimeterCheck();

            bool_Submitting = false;
        }
    }
    /// <summary>
    /// Finds grass cells sealed in by fence and hides the fence segments facing them, so a hole
    /// does not add to the perimeter. Pass one casts eight rays from each grass cell. Pass two
    /// drops cells on the grid border or next to unsealed grass. Pass three hides the bordering
    /// segments.
    /// </summary>
    private void Grid_EnclosedCheck()
    {
        list_PointsIsEnclosed.Clear();

        for (int h = 0; h < grid_Height; h++)
        {
            for (int w = 0; w < grid_Width; w++)
            {
                // Only grass cells are tested. The flag starts true, and any ray that escapes
                // clears it.
                if (arr_GridPoints[w, h].transform.GetChild(0).gameObject.activeSelf)
                {
                    FenceBuilder_Point_AL sc = arr_GridPoints[w, h].GetComponent<FenceBuilder_Point_AL>();
                    sc.isEnclosed = true;

                    //Check Left Side
                    for (int x = 0; x < grid_Width; x++)
                    {
                        // Each ray starts at the cell itself and walks outward. Reaching fenced
                        // ground ends the ray, and stepping off the grid clears the flag. Example:
                        // grass in column 0 fails the left ray on the step to column -1.
                        if ((w - x) >= 0)
                        {
                            if (arr_GridPoints[w - x, h].transform.GetChild(1).gameObject.activeSelf)
                            {
                                break;
                            }
                        }
                        else
                        {
                            sc.isEnclosed = false;
                            break;
                        }
                    }

                    //Check Right Side
                    if (sc.isEnclosed)
                    {
                        // Each further direction is tried only while the flag still holds.
                        for (int x = 0; x < grid_Width; x++)
                        {
                            if ((w + x) < grid_Width)
                            {
                                if (arr_GridPoints[w + x, h].transform.GetChild(1).gameObject.activeSelf)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                sc.isEnclosed = false;
                                break;
                            }
                        }
                    }

                    //Check Up Side
                    if (sc.isEnclosed)
                    {
                        for (int y = 0; y < grid_Height; y++)
                        {
                            if ((h + y) < grid_Height)
                            {
                                if (arr_GridPoints[w, h + y].transform.GetChild(1).gameObject.activeSelf)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                sc.isEnclosed = false;
                                break;
                            }
                        }
                    }

                    //Check Down Side
                    if (sc.isEnclosed)
                    {
                        for (int y = 0; y < grid_Height; y++)
                        {
                            if ((h - y) >= 0)
                            {
                                if (arr_GridPoints[w, h - y].transform.GetChild(1).gameObject.activeSelf)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                sc.isEnclosed = false;
                                break;
                            }
                        }
                    }

                    //Check Up-Left Side
                    if (sc.isEnclosed)
                    {
                        // Diagonal rays step one column and one row together and fail as soon as
                        // either index leaves the grid.
                        for (int y = 0; y < grid_Width; y++)
                        {
                            if ((w - y) >= 0 && (h + y) < grid_Height)
                            {
                                if (arr_GridPoints[w - y, h + y].transform.GetChild(1).gameObject.activeSelf)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                sc.isEnclosed = false;
                                break;
                            }
                        }
                    }

                    //Check Up-Right Side
                    if (sc.isEnclosed)
                    {
                        for (int y = 0; y < grid_Width; y++)
                        {
                            if ((w + y) < grid_Width && (h + y) < grid_Height)
                            {
                                if (arr_GridPoints[w + y, h + y].transform.GetChild(1).gameObject.activeSelf)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                sc.isEnclosed = false;
                                break;
                            }
                        }
                    }

                    //Check Down-Left Side
                    if (sc.isEnclosed)
                    {
                        for (int y = 0; y < grid_Width; y++)
                        {
                            if ((w - y) >= 0 && (h - y) >= 0)
                            {
                                if (arr_GridPoints[w - y, h - y].transform.GetChild(1).gameObject.activeSelf)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                sc.isEnclosed = false;
                                break;
                            }
                        }
                    }

                    //Check Down-Right Side
                    if (sc.isEnclosed)
                    {
                        for (int y = 0; y < grid_Width; y++)
                        {
                            if ((w + y) < grid_Width && (h - y) >= 0)
                            {
                                if (arr_GridPoints[w + y, h - y].transform.GetChild(1).gameObject.activeSelf)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                sc.isEnclosed = false;
                                break;
                            }
                        }
                    }
                }
            }
        }

        // Second pass. A sealed cell on the outer ring of the grid is dropped, and an inner one is
        // dropped when one of its eight neighbours is grass that is not sealed.
        for (int h = 0; h < grid_Height; h++)
        {
            for (int w = 0; w < grid_Width; w++)
            {
                if (arr_GridPoints[w, h].transform.GetChild(0).gameObject.activeSelf)
                {
                    if (arr_GridPoints[w, h].GetComponent<FenceBuilder_Point_AL>().isEnclosed)
                    {
                        FenceBuilder_Point_AL sc = arr_GridPoints[w, h].GetComponent<FenceBuilder_Point_AL>();

                        // Cells inside this bound have all eight neighbours on the grid.
                        if ((w - 1) >= 0 && (w + 1) < grid_Width && (h - 1) >= 0 && (h + 1) < grid_Height)
                        {
                            //Check Ground near surrounding if available
                            if (arr_GridPoints[w - 1, h].transform.GetChild(0).gameObject.activeSelf && !arr_GridPoints[w - 1, h].GetComponent<FenceBuilder_Point_AL>().isEnclosed)
                            {
                                sc.isEnclosed = false;
                                break;
                            }

                            if (sc.isEnclosed && arr_GridPoints[w + 1, h].transform.GetChild(0).gameObject.activeSelf && !arr_GridPoints[w + 1, h].GetComponent<FenceBuilder_Point_AL>().isEnclosed)
                            {
                                sc.isEnclosed = false;
                                break;
                            }

                            if (sc.isEnclosed && arr_GridPoints[w, h + 1].transform.GetChild(0).gameObject.activeSelf && !arr_GridPoints[w, h + 1].GetComponent<FenceBuilder_Point_AL>().isEnclosed)
                            {
                                sc.isEnclosed = false;
                                break;
                            }

                            if (sc.isEnclosed && arr_GridPoints[w, h - 1].transform.GetChild(0).gameObject.activeSelf && !arr_GridPoints[w, h - 1].GetComponent<FenceBuilder_Point_AL>().isEnclosed)
                            {
                                sc.isEnclosed = false;
                                break;
                            }

                            if (sc.isEnclosed && arr_GridPoints[w - 1, h + 1].transform.GetChild(0).gameObject.activeSelf && !arr_GridPoints[w - 1, h + 1].GetComponent<FenceBuilder_Point_AL>().isEnclosed)
                            {
                                sc.isEnclosed = false;
                                break;
                            }

                            if (sc.isEnclosed && arr_GridPoints[w + 1, h + 1].transform.GetChild(0).gameObject.activeSelf && !arr_GridPoints[w + 1, h + 1].GetComponent<FenceBuilder_Point_AL>().isEnclosed)
                            {
                                sc.isEnclosed = false;
                                break;
                            }

                            if (sc.isEnclosed && arr_GridPoints[w - 1, h - 1].transform.GetChild(0).gameObject.activeSelf && !arr_GridPoints[w - 1, h - 1].GetComponent<FenceBuilder_Point_AL>().isEnclosed)
                            {
                                sc.isEnclosed = false;
                                break;
                            }

                            if (sc.isEnclosed && arr_GridPoints[w + 1, h - 1].transform.GetChild(0).gameObject.activeSelf && !arr_GridPoints[w + 1, h - 1].GetComponent<FenceBuilder_Point_AL>().isEnclosed)
                            {
                                sc.isEnclosed = false;
                                break;
                            }
                        }
                        else
                        {
                            sc.isEnclosed = false;
                            break;
                        }

                        if (sc.isEnclosed)
                        {
                            // Cells that keep the flag after both passes are collected for the
                            // third pass.
                            list_PointsIsEnclosed.Add(arr_GridPoints[w, h]);
                        }
                    }
                }
            }
        }

        // Third pass: for each sealed cell, its fenced neighbours lose the segment facing it.
        // Example: eight fenced cells ringing one grass cell lose their four inner segments,
        // leaving the 12 outer ones as the perimeter.
        foreach (GameObject point in list_PointsIsEnclosed)
        {
            // The index is recovered from the "column,row" name.
            string[] arr = point.name.Split(',');
            int x = int.Parse(arr[0]);
            int y = int.Parse(arr[1]);

            if ((x - 1) >= 0 && arr_GridPoints[x - 1, y].transform.GetChild(1).gameObject.activeSelf)
            {
                arr_GridPoints[x - 1, y].GetComponent<FenceBuilder_Point_AL>().line_R.gameObject.SetActive(false);
            }

            if ((x + 1) < grid_Width && arr_GridPoints[x + 1, y].transform.GetChild(1).gameObject.activeSelf)
            {
                arr_GridPoints[x + 1, y].GetComponent<FenceBuilder_Point_AL>().line_L.gameObject.SetActive(false);
            }

            if ((y + 1) < grid_Height && arr_GridPoints[x, y + 1].transform.GetChild(1).gameObject.activeSelf)
            {
                arr_GridPoints[x, y + 1].GetComponent<FenceBuilder_Point_AL>().line_D.gameObject.SetActive(false);
            }

            if ((y - 1) < grid_Height && arr_GridPoints[x, y - 1].transform.GetChild(1).gameObject.activeSelf)
            {
                arr_GridPoints[x, y - 1].GetComponent<FenceBuilder_Point_AL>().line_U.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Updates fence segments after one cell's fenced state has changed. A fenced cell hides the
    /// facing segment of each fenced neighbour and shows its own segment where the neighbour is
    /// grass or off the grid. A grass cell does the reverse. Sealed holes and the totals are then
    /// recomputed.
    /// </summary>
    public void Grid_FenceDraw(GameObject point)
    {
        string[] arr = point.name.Split(',');
        int x = int.Parse(arr[0]);
        int y = int.Parse(arr[1]);

        // Example: fencing column 3 beside a fenced column 2, with grass above, below and to the
        // right, hides column 2's right segment and shows column 3's right, up and down segments,
        // so the two cells give perimeter 6.
        if (point.transform.GetChild(1).gameObject.activeSelf)
        {
            if ((x - 1) > -1 && arr_GridPoints[x - 1, y].transform.GetChild(1).gameObject.activeSelf)
            {
                arr_GridPoints[x - 1, y].GetComponent<FenceBuilder_Point_AL>().line_R.SetActive(false);
            }
            else
            {
                point.GetComponent<FenceBuilder_Point_AL>().line_L.SetActive(true);
            }

            if ((x + 1) < grid_Width && arr_GridPoints[x + 1, y].transform.GetChild(1).gameObject.activeSelf)
            {
                arr_GridPoints[x + 1, y].GetComponent<FenceBuilder_Point_AL>().line_L.SetActive(false);
            }
            else
            {
                point.GetComponent<FenceBuilder_Point_AL>().line_R.SetActive(true);
            }

            // Up is row + 1 and down is row - 1, matching the layout where higher rows sit higher.
            if ((y + 1) < grid_Height && arr_GridPoints[x, y + 1].transform.GetChild(1).gameObject.activeSelf)
            {
                arr_GridPoints[x, y + 1].GetComponent<FenceBuilder_Point_AL>().line_D.SetActive(false);
            }
            else
            {
                point.GetComponent<FenceBuilder_Point_AL>().line_U.SetActive(true);
            }

            if ((y - 1) > -1 && arr_GridPoints[x, y - 1].transform.GetChild(1).gameObject.activeSelf)
            {
                arr_GridPoints[x, y - 1].GetComponent<FenceBuilder_Point_AL>().line_U.SetActive(false);
            }
            else
            {
                point.GetComponent<FenceBuilder_Point_AL>().line_D.SetActive(true);
            }
        }
        else
        {
            // The cell is grass now, so fenced neighbours regain the segment facing it and its own
            // segments are hidden.
            if ((x - 1) > -1 && arr_GridPoints[x - 1, y].transform.GetChild(1).gameObject.activeSelf)
            {
                arr_GridPoints[x - 1, y].GetComponent<FenceBuilder_Point_AL>().line_R.SetActive(true);
            }
            else
            {
                point.GetComponent<FenceBuilder_Point_AL>().line_L.SetActive(false);
            }

            if ((x + 1) < grid_Width && arr_GridPoints[x + 1, y].transform.GetChild(1).gameObject.activeSelf)
            {
                arr_GridPoints[x + 1, y].GetComponent<FenceBuilder_Point_AL>().line_L.SetActive(true);
            }
            else
            {
                point.GetComponent<FenceBuilder_Point_AL>().line_R.SetActive(false);
            }

            if ((y + 1) < grid_Height && arr_GridPoints[x, y + 1].transform.GetChild(1).gameObject.activeSelf)
            {
                arr_GridPoints[x, y + 1].GetComponent<FenceBuilder_Point_AL>().line_D.SetActive(true);
            }
            else
            {
                point.GetComponent<FenceBuilder_Point_AL>().line_U.SetActive(false);
            }

            if ((y - 1) > -1 && arr_GridPoints[x, y - 1].transform.GetChild(1).gameObject.activeSelf)
            {
                arr_GridPoints[x, y - 1].GetComponent<FenceBuilder_Point_AL>().line_U.SetActive(true);
            }
            else
            {
                point.GetComponent<FenceBuilder_Point_AL>().line_D.SetActive(false);
            }
        }

        // Hole detection runs before the totals so hidden hole segments are not counted.
        Grid_EnclosedCheck();
        Grid_AreaAndPerimeterCheck();
    }
    /// <summary>
    /// Breadth-first walk over fenced cells joined by shared sides, done by recursion. Each call
    /// queues the unchecked fenced neighbours of the head, moves the head to the checked list and
    /// recurses on the new head. Cells are marked checked when queued, so each cell is queued at
    /// most once per walk.
    /// </summary>
    private void Grid_PolygonCheck(GameObject point)
    {
        string[] arr = point.name.Split(',');
        int x = int.Parse(arr[0]);
        int y = int.Parse(arr[1]);

        // A neighbour is queued only if it is on the grid, not yet checked and fenced.
        if ((x - 1) > -1 && !arr_GridPoints[x - 1, y].GetComponent<FenceBuilder_Point_AL>().isChecked && arr_GridPoints[x - 1, y].transform.GetChild(1).gameObject.activeSelf)
        {
            GameObject pointToCheck = arr_GridPoints[x - 1, y];
            pointToCheck.GetComponent<FenceBuilder_Point_AL>().isChecked = true;
            list_PointsToCheck.Add(pointToCheck);
        }

        if ((x + 1) < grid_Width && !arr_GridPoints[x + 1, y].GetComponent<FenceBuilder_Point_AL>().isChecked && arr_GridPoints[x + 1, y].transform.GetChild(1).gameObject.activeSelf)
        {
            GameObject pointToCheck = arr_GridPoints[x + 1, y];
            pointToCheck.GetComponent<FenceBuilder_Point_AL>().isChecked = true;
            list_PointsToCheck.Add(pointToCheck);
        }

        if ((y + 1) < grid_Height && !arr_GridPoints[x, y + 1].GetComponent<FenceBuilder_Point_AL>().isChecked && arr_GridPoints[x, y + 1].transform.GetChild(1).gameObject.activeSelf)
        {
            GameObject pointToCheck = arr_GridPoints[x, y + 1];
            pointToCheck.GetComponent<FenceBuilder_Point_AL>().isChecked = true;
            list_PointsToCheck.Add(pointToCheck);
        }

        if ((y - 1) > -1 && !arr_GridPoints[x, y - 1].GetComponent<FenceBuilder_Point_AL>().isChecked && arr_GridPoints[x, y - 1].transform.GetChild(1).gameObject.activeSelf)
        {
            GameObject pointToCheck = arr_GridPoints[x, y - 1];
            pointToCheck.GetComponent<FenceBuilder_Point_AL>().isChecked = true;
            list_PointsToCheck.Add(pointToCheck);
        }

        // The head is list_PointsToCheck[0], which is the point passed into this call.
        list_PointsIsChecked.Add(list_PointsToCheck[0]);
        list_PointsToCheck.RemoveAt(0);

        if (list_PointsToCheck.Count > 0)
        {
            Grid_PolygonCheck(list_PointsToCheck[0]);
        }
        else
        {
            Debug.Log("Checking for second polygon");
            bool isPointAlreadyChecked = false;
            // When the queue empties, each fenced cell the walk never reached is turned back to
            // grass, its fences are hidden and Grid_FenceDraw restores its neighbours' facing
            // segments. Only the shape connected to the start survives. With no first point and
            // grass at [0,0], only fenced cells connected to that corner stay.
            foreach (GameObject gridPoint in arr_GridPoints)
            {
                foreach (GameObject pointAlreadyChecked in list_PointsIsChecked)
                {
                    // Cells are matched by name, which is unique within the grid.
                    if (gridPoint.name == pointAlreadyChecked.name)
                    {
                        isPointAlreadyChecked = true;
                        break;
                    }
                }

                if (!isPointAlreadyChecked && gridPoint.transform.GetChild(1).gameObject.activeSelf)
                {
                    Debug.Log("Changed back to grass");
                    //Change the ground back to grass
                    gridPoint.transform.GetChild(0).gameObject.SetActive(true);
                    gridPoint.transform.GetChild(1).gameObject.SetActive(false);

                    foreach (Transform fence in gridPoint.transform.GetChild(2))
                    {
                        fence.gameObject.SetActive(false);
                    }

                    // Grid_FenceDraw also recomputes holes and totals, and because the lock is
                    // held, the labels do not change.
                    Grid_FenceDraw(gridPoint);
                }

                // Reset before the next grid cell is tested.
                isPointAlreadyChecked = false;
            }

            // Judging starts only after the cleanup, so stray cells never count.
            StartCoroutine(Anim_Submit());
        }
    }
    /// <summary>
    /// Area counts fenced cells, and perimeter counts the active segments under child 2 of those
    /// cells. Example: a 2 by 2 square has 4 cells, each showing two outer segments, which gives
    /// area 4 and perimeter 8.
    /// </summary>
    private void Grid_AreaAndPerimeterCheck()
    {
        area = 0;
        perimeter = 0;

        foreach (GameObject point in arr_GridPoints)
        {

            if (point.transform.GetChild(1).gameObject.activeSelf)
            {
                area += 1;
                foreach (Transform fence in point.transform.GetChild(2))
                {
                    if (fence.gameObject.activeSelf)
                    {
                        perimeter += 1;
                    }
                }
            }
        }

        // Labels change only while unlocked, so they keep the player's last values during judging.
        if (!bool_Submitting)
        {
            area_Label.text = "Area: " + area;
            peri_Label.text = "Perimeter: " + perimeter;
        }
    }

    /// <summary>
    /// Draws a sample shape that meets the current target on the correct-answer display. It first
    /// clears the display cells, then picks a hard-coded layout: by area for "1" and "3", by
    /// perimeter for "2" and "4", and by the area and perimeter pair for "5".
    /// </summary>
    private void CorrectAnswer_GridSetUp()
    {
        // Turns off fenced ground and fences on the display cells, because
        // CorrectAnswer_SetUpFence only switches fenced ground on.
        foreach (Transform point in correctAnsDisplay.animStuff_Parent)
        {

            point.GetChild(1).gameObject.SetActive(false);
            foreach (Transform fence in point.GetChild(2))
            {
                fence.gameObject.SetActive(false);
            }
        }

        if (difficulty == "1" || difficulty == "3")
        {
            int ansRand = 0;

            if (difficulty == "1")
            {
                ansRand = (int.Parse(answer));
            }
            else
            {
                // Difficulty "1" draws exactly the target, and "3" picks a random area above it up
                // to 20, since the integer Random.Range excludes 21. Example: answer "4" gives 5
                // to 20. Layouts cover areas 1 to 20 only, and any other value leaves the display
                // empty.
                ansRand = Random.Range((int.Parse(answer) + 1), 21);
            }

            if (ansRand == 1)
            {
                // Area 1 is one cell with four segments, perimeter 4.
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], true, true, true, true);
            }
            else if (ansRand == 2)
            {
                // Area 2 is column 3, rows 2 and 3; the shared side has no segment, giving
                // perimeter 6.
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], true, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], true, true, true, false);
            }
            else if (ansRand == 3)
            {
                // Area 3 is a row of three on row 2, perimeter 8.
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, true, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, true, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, true, true, true);
            }
            else if (ansRand == 4)
            {
                // Area 4 is that row with one cell above its middle, a T shape with perimeter 10.
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, true, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, true, true, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], true, true, true, false);
            }
            else if (ansRand == 5)
            {
                // Area 5 is a plus shape centred on column 3, row 2.
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 1], true, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, true, true);
                // A cell with every flag false still counts as fenced area; its four sides are
                // shared with other cells of the shape.
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, true, true, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], true, true, true, false);
            }
            else if (ansRand == 6)
            {
                // Area 6 is a 3 by 2 block on rows 2 and 3, and area 7 adds one cell below its
                // middle.
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], true, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, true, true, false);
            }
            else if (ansRand == 7)
            {
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 1], true, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], true, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, true, true, false);
            }
            else if (ansRand == 8)
            {
                // Area 8 is that 3 by 2 block with two cells below its outer columns.
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 1], true, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 1], true, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, true, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], true, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, true, true, false);
            }
            else if (ansRand == 9)
            {
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 1], true, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 1], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 1], false, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, true, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], true, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, true, true, false);
            }
            else if (ansRand == 10)
            {
                // Area 10 is a 3 by 3 block on rows 1 to 3 with one cell above its middle column;
                // area 9 is the block alone.
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 1], true, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 1], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 1], false, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, true, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], true, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, true, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 4], true, true, true, false);

            }
            else if (ansRand == 11)
            {
                // Area 11 is the 3 by 3 block with cells above its outer columns.
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 1], true, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 1], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 1], false, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, true, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], true, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, true, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 4], true, true, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 4], true, true, true, false);
            }
            else if (ansRand == 12)
            {
                // Area 12 is a 3 by 4 block on columns 2 to 4; areas 13 and 14 add one or two
                // cells on row 0.
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 1], true, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 1], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 1], false, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, true, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], true, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, true, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 4], true, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 4], false, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 4], false, true, true, false);
            }
            else if (ansRand == 13)
            {
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 0], true, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 1], true, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 1], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 1], false, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, true, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], true, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, true, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 4], true, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 4], false, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 4], false, true, true, false);
            }
            else if (ansRand == 14)
            {
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 0], true, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 0], true, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 1], true, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 1], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 1], false, true, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, true, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], true, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, true, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 4], true, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 4], false, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 4], false, true, true, false);

            }
            else if (ansRand == 15)
            {
                // Area 15 is a 5 by 3 block on columns 1 to 5, rows 1 to 3. Areas 16 to 19 add
                // cells on row 4, on columns 0 and 6 of row 2, and on row 0.
                CorrectAnswer_SetUpFence(arr_GridPoints2[1, 1], true, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 1], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 1], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 1], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[5, 1], false, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[1, 2], true, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[5, 2], false, true, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[1, 3], true, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], false, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[5, 3], false, true, true, false);
            }
            else if (ansRand == 16)
            {
                CorrectAnswer_SetUpFence(arr_GridPoints2[1, 1], true, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 1], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 1], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 1], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[5, 1], false, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[1, 2], true, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[5, 2], false, true, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[1, 3], true, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], false, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[5, 3], false, true, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 4], true, true, true, false);
            }
            else if (ansRand == 17)
            {
                CorrectAnswer_SetUpFence(arr_GridPoints2[1, 1], true, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 1], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 1], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 1], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[5, 1], false, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[0, 2], true, false, true, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[1, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[5, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[6, 2], false, true, true, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[1, 3], true, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], false, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[5, 3], false, true, true, false);
            }
            else if (ansRand == 18)
            {
                CorrectAnswer_SetUpFence(arr_GridPoints2[1, 1], true, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 1], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 1], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 1], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[5, 1], false, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[0, 2], true, false, true, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[1, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[5, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[6, 2], false, true, true, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[1, 3], true, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], false, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[5, 3], false, true, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 4], true, true, true, false);
            }
            else if (ansRand == 19)
            {
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 0], true, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[1, 1], true, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 1], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 1], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 1], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[5, 1], false, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[0, 2], true, false, true, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[1, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[5, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[6, 2], false, true, true, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[1, 3], true, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], false, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[5, 3], false, true, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 4], true, true, true, false);
            }
            else if (ansRand == 20)
            {
                // Area 20 is a 4 by 5 block on columns 2 to 5 filling every row.
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 0], true, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 0], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 0], false, false, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[5, 0], false, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 1], true, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 1], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 1], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[5, 1], false, true, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[5, 2], false, true, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], true, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, false, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[5, 3], false, true, false, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 4], true, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 4], false, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 4], false, false, true, false);
                CorrectAnswer_SetUpFence(arr_GridPoints2[5, 4], false, true, true, false);
            }
        }
        else if (difficulty == "2" || difficulty == "4")
        {
            int ansRand = 0;

            if (difficulty == "2")
            {
                // Difficulty "2" uses the target as the case, so an odd or out-of-range target
                // matches no case and leaves the display empty.
                ansRand = (int.Parse(answer));
            }
            else
            {
                // Draws repeat until the value is an even number of at least 4 that is greater
                // than the target. This is because perimeters of these shapes are even and the
                // cases stop at 24. Example: target 10 accepts 12, 14, and so on up to 24.
                // A target of 24 or more has no listed case, so nothing is fenced.
                while (int.Parse(answer) < 24 && (ansRand < 4 || ansRand % 2 != 0 || ansRand <= int.Parse(answer)))
                {
                    ansRand = Random.Range(0, 25);
                }
            }

            // Cases are perimeters 4 to 24 in steps of 2.
            switch (ansRand)
            {
                case 4:
                    // Perimeter 4 is a single cell, 6 two stacked cells, and 8 a row of three.
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], true, true, true, true);
                    break;
                case 6:
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], true, true, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], true, true, true, false);
                    break;
                case 8:
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, true, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, true, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, true, true, true);
                    break;
                case 10:
                    // Perimeter 10 is a 3 by 2 block.
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, true, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], true, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, true, true, false);
                    break;
                case 12:
                    // Perimeter 12 is a 4 by 2 block, and 14 is a 5 by 2 block.
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 2], true, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, true, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 3], true, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, true, true, false);
                    break;
                case 14:
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 2], true, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 2], false, true, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 3], true, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 3], false, true, true, false);
                    break;
                case 16:
                    // Perimeter 16 is a 6 by 2 block from column 0.
                    CorrectAnswer_SetUpFence(arr_GridPoints2[0, 2], true, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 2], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 2], false, true, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[0, 3], true, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 3], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 3], false, true, true, false);
                    break;
                case 18:
                    // Perimeter 18 is a 7 by 2 block spanning the full grid width.
                    CorrectAnswer_SetUpFence(arr_GridPoints2[0, 2], true, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 2], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 2], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[6, 2], false, true, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[0, 3], true, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 3], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 3], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[6, 3], false, true, true, false);
                    break;
                case 20:
                    // Perimeter 20 is a 5 by 4 block on rows 1 to 4 with one cell below its middle
                    // column, which adds 2.
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 0], true, true, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 1], true, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 1], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 1], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 1], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 1], false, true, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 2], true, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 2], false, true, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 3], true, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 3], false, true, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 4], true, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 4], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 4], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 4], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 4], false, true, true, false);
                    break;
                case 22:
                    // Perimeter 22 is the same 5 by 4 block with cells below columns 2 and 4, each
                    // adding 2.
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 0], true, true, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 0], true, true, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 1], true, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 1], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 1], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 1], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 1], false, true, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 2], true, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 2], false, true, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 3], true, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 3], false, true, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 4], true, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 4], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 4], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 4], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 4], false, true, true, false);
                    break;
                case 24:
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 0], true, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 0], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 0], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 0], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 0], false, true, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 1], true, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 1], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 1], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 1], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 1], false, true, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[0, 2], true, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 2], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 2], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[6, 2], false, true, true, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 3], true, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 3], false, true, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 4], true, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 4], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 4], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 4], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 4], false, true, true, false);
                    break;
                default:
                    break;
            }

        }
        else
        {
            // Difficulty "5" splits "area,perimeter" and matches known pairs as text. A pair with
            // no layout leaves the display empty.
            string[] userAnswerSplitBeforeReplace = answer.Split(',');
            /*
             * AP2
             */
            if (userAnswerSplitBeforeReplace[0] == "2" && userAnswerSplitBeforeReplace[1] == "6")
            {
                // Area 2 with perimeter 6 is two stacked cells.
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], true, true, false, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], true, true, true, false);
            }
            /*
             * AP3
             */
            else if (userAnswerSplitBeforeReplace[0] == "3" && userAnswerSplitBeforeReplace[1] == "8")
            {
                // Area 3 with perimeter 8 is a row of three.
                CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, true, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, true, true);
                CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, true, true, true);
            }
            /*
             * AP4
             */
            else if (userAnswerSplitBeforeReplace[0] == "4")
            {
                if (userAnswerSplitBeforeReplace[1] == "8")
                {
                    // Area 4 with perimeter 8 is a 2 by 2 square; any other perimeter draws a row
                    // of four, perimeter 10.
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, true, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], true, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, true, true, false);
                }
                else
                {
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, true, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, true, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, false, true, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 2], false, true, true, true);
                }
            }
            /*
             * AP5
             */
            else if (userAnswerSplitBeforeReplace[0] == "5")
            {
                if (userAnswerSplitBeforeReplace[1] == "10")
                {
                    // Area 5 with perimeter 10 is a 2 by 2 square with one more cell right of its
                    // upper row; otherwise a row of five, perimeter 12.
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, true, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], true, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, true, true, true);
                }
                else
                {
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 2], true, false, true, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], false, false, true, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, true, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, false, true, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 2], false, true, true, true);
                }
            }
            /*
             * AP6
             */
            else if (userAnswerSplitBeforeReplace[0] == "6")
            {
                if (userAnswerSplitBeforeReplace[1] == "10")
                {
                    // Area 6 with perimeter 10 is a 3 by 2 block; otherwise a row of six,
                    // perimeter 14.
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, true, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], true, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, true, true, false);
                }
                else
                {
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 2], true, false, true, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], false, false, true, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, true, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, false, true, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 2], false, false, true, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[6, 2], false, true, true, true);
                }
            }
            /*
             * AP7
             */
            else if (userAnswerSplitBeforeReplace[0] == "7")
            {
                if (userAnswerSplitBeforeReplace[1] == "12")
                {
                    // Area 7 with perimeter 12 is a 3 by 2 block plus one cell right of its upper
                    // row. "14" has its own layout, and any other perimeter draws a row of seven,
                    // perimeter 16.
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, true, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], true, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 3], false, true, true, true);
                }
                else if (userAnswerSplitBeforeReplace[1] == "14")
                {
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 1], true, true, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, true, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], true, true, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], true, true, true, false);
                }
                else
                {
                    CorrectAnswer_SetUpFence(arr_GridPoints2[0, 2], true, false, true, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 2], false, false, true, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], false, false, true, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, true, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, false, true, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[5, 2], false, false, true, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[6, 2], false, true, true, true);
                }
            }
            /*
             * AP8
             */
            else if (userAnswerSplitBeforeReplace[0] == "8")
            {
                if (userAnswerSplitBeforeReplace[1] == "12")
                {
                    // Area 8 with perimeter 12 is a 4 by 2 block. Otherwise eight cells ring an
                    // empty centre at column 3, row 2.
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 2], true, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 2], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, true, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[1, 3], true, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, true, true, false);
                }
                else
                {
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 1], true, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 1], false, false, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 1], false, true, false, true);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 2], true, false, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 2], false, true, false, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[2, 3], true, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[3, 3], false, false, true, false);
                    CorrectAnswer_SetUpFence(arr_GridPoints2[4, 3], false, true, true, false);
                }
            }
        }
    }
    /// <summary>
    /// Marks one display cell as fenced and sets its four segments. Children 0 to 3 of child 2 take
    /// boolL, boolR, boolU and boolD in that order. Fenced ground is only switched on here, so
    /// clearing happens at the start of CorrectAnswer_GridSetUp.
    /// </summary>
    private void CorrectAnswer_SetUpFence(GameObject point, bool boolL, bool boolR, bool boolU, bool boolD)
    {
        point.transform.GetChild(1).gameObject.SetActive(true);
        point.transform.GetChild(2).GetChild(0).gameObject.SetActive(boolL);
        point.transform.GetChild(2).GetChild(1).gameObject.SetActive(boolR);
        point.transform.GetChild(2).GetChild(2).gameObject.SetActive(boolU);
        point.transform.GetChild(2).GetChild(3).gameObject.SetActive(boolD);
    }
    #endregion

}
