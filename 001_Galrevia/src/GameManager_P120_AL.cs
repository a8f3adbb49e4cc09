/*
 * Runs one question type in which a digit card is dragged onto a machine, multiplied by a box
 * count, and shown as flies landing in a grid of nests. Question data comes from JSON.
 * GetCurrentQuestion picks a question by game mode, and Question_SetUp copies its rows, columns,
 * box count and answer into the row, col, question_box and answer fields. Anim_Start then lays out
 * the scene and enables dragging. A drop reaches SubmitDraggableAnswer, which sets userAnswer and
 * isCorrect and runs Anim_Submit; that coroutine ends in Submit_Answer or Submit_Tutorial_Answer,
 * which record the result and lead into the next question. Reset must run before each layout,
 * because the nests, flies and question sets are reused rather than created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Newtonsoft.Json;

/// <summary>
/// Grid size, box count and answer come from the current question; the machine's product is
/// userAnswer times question_box.
/// </summary>
public class GameManager_P120_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// The deserialized response; its data holds both the flat question list and the per-difficulty
    /// groups.
    /// </summary>
    public class JsonResponse_P120 : JsonResponse
    {
        public ResponseData_P120 data { get; set; }
    }

    public class ResponseData_P120 : ResponseData
    {
        /// <summary>
        /// questions is indexed by GetCurrentQuestionIndex in normal mode; all_questions is grouped
        /// by difficulty for adaptive mode.
        /// </summary>
        public List<ResponseQuestion_P120> questions { get; set; }
        public List<ResponseQuestion_P120_Question> all_questions { get; set; }
    }

    public class ResponseQuestion_P120_Question
    {
        /// <summary>
        /// Compared as text with the adaptive difficulty level's ToString and parsed with
        /// int.Parse, so it must be integer text such as "1".
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P120> questions { get; set; }
    }

    public class ResponseQuestion_P120 : ResponseQuestion
    {
        /// <summary>
        /// option_rows and option_columns size the nest grid, and option_boxes picks the question
        /// set and the machine's count.
        /// </summary>
        public int option_rows { get; set; }
        public int option_columns { get; set; }
        public int option_boxes { get; set; }
        public int option_product { get; set; }
    }
    // PRIVATE  

    JsonResponse_P120 questionData;

    /// <summary>
    /// Box count of the active question; question_box - 2 indexes questionSetList, so 2 boxes maps
    /// to index 0.
    /// </summary>
    int question_box;
    /// <summary>
    /// Held as floats so the nest loops in Anim_Start can start at half values such as -1.5 and
    /// stay centred.
    /// </summary>
    float row;
    float col;

    List<ResponseQuestion_P120> dummyQuestionList = new List<ResponseQuestion_P120>();

    // PUBLIC
    public string answer;
    public string difficulty;
    /// <summary>
    /// Text of the dropped card; Anim_Submit parses it with int.Parse to get the number of flies.
    /// </summary>
    public string userAnswer;
    [HideInInspector] public bool isCorrect;
    [HideInInspector] public bool isTutorial;

    public int tutorialIndex;
    /// <summary>
    /// Index into questionSetList for the shown question set, derived from question_box in
    /// Question_SetUp.
    /// </summary>
    public int currentQuestionSet;

    public GameObject nestParent;
    public List<Transform> nestList;
    /// <summary>
    /// Spacing and size in local units for the nest grid; each cell pitch is width plus offset, 132
    /// by 86.
    /// </summary>
    float nestOffsetRow = 10;
    float nestOffsetCol = 10;
    float nestWidth = 122;
    float nestHeight = 76;

    public GameObject flyParent;
    /// <summary>
    /// Target scale for each fly's grow tween; SetUpGame sets it to 0.7 by 0.7.
    /// </summary>
    public Vector3 flyScale;
    public List<Transform> flyList;

    public GameObject questionSetParent;
    public List<Transform> questionSetList;
    /// <summary>
    /// Labels named "QuestionNumber" inside the question sets; they show "?" while a question waits
    /// and userAnswer after a drop.
    /// </summary>
    public List<UILabel> questionNumberList;

    public GameObject draggableParent;
    public List<Transform> draggableObjectList;
    /// <summary>
    /// Parallel to draggableObjectList and recorded before draggableParent is moved off screen, so
    /// these are the cards' layout positions.
    /// </summary>
    public List<Vector3> draggableStartPos;
    /// <summary>
    /// Toggled off and on and slid to (0, 260) on submit, then reset and set to null at the end of
    /// each round, so it must be assigned again before the next submit.
    /// </summary>
    public GameObject draggableHolder;

    // TUTORIAL
    [Header("Tutorial")]
    public GameObject tutorialStepOneHighlightBox;
    public GameObject tutorialInteraction;
    public GameObject tutorialMoveObject;
    public Vector3 tutorialMoveObjectStartPos;
    public Animator fingerInteraction;
    public GameObject interactBox;

    public GameObject tutorialCard;
    public UILabel tutorialCardText;

    public GameObject tutorialObject;
    public List<Transform> tutorialStep;

    /// <summary>
    /// Handle of the looping finger coroutine, kept so stopTeaching can stop that exact run.
    /// </summary>
    public Coroutine teachingIntro;

    // MACHINE
    [Header("Machine")]
    Vector3 machinePos;
    /// <summary>
    /// SetUpGame parks the machine at machinePos (0, 1900, 0); Anim_Start brings it to y 1000, and
    /// the end animations send it back.
    /// </summary>
    public GameObject machine;
    public GameObject indicatorArrow;

    /// <summary>
    /// Element 0 is played forward before the box count and element 1 before the product; both are
    /// reversed at the end of a round.
    /// </summary>
    public GameObject[] machineStep;
    /// <summary>
    /// numberCounter counts from 1 to question_box, numberAnswer shows userAnswer, and
    /// displayAnswer shows their product.
    /// </summary>
    public UILabel numberCounter;
    public UILabel numberAnswer;
    public UILabel displayAnswer;

    // SOUND
    [Header("Sound")]
    public AudioClip s_Spawn;
    public AudioClip s_SlideSound;
    public AudioClip s_SlotCount;
    public AudioClip s_SlotFallBack;

    public CorrectAnswerDisplay correctAnsDisplay;
    /// <summary>
    /// One question set and answer set per box count from 2 to 5; the wrong-answer display turns on
    /// only the pair that matches option_boxes.
    /// </summary>
    public GameObject qset2, qset3, qset4, qset5;
    public GameObject answerset2, answerset3, answerset4, answerset5;

    public GameObject showcorrectinsectprefab;
    public GameObject showcorrectinsectparent;

    /// <summary>
    /// While handbool is true, Update adds frame time to handtimer and shows the hint hand once the
    /// idle limit is reached.
    /// </summary>
    public GameObject hand;
    public float handtimer = 0;
    public bool handbool = false;

    /// <summary>
    /// Odd box counts (3 and 5) write into oddsetnumber and even counts (2 and 4) into
    /// evensetnumber on the wrong-answer display.
    /// </summary>
    public List<UILabel> oddsetnumber = new List<UILabel>();
    public List<UILabel> evensetnumber = new List<UILabel>();
    /// <summary>
    /// Insects made for the worked solution; each wrong answer destroys them before new ones are
    /// made.
    /// </summary>
    List<GameObject> showcorrectinsects = new List<GameObject>();

    // GAME
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // In adaptive mode the manager also receives, for each difficulty, how many questions it
        // holds.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P120>(jsonString);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }
            // Dictionary.Add throws if two groups share a difficulty, and int.Parse throws on
            // non-numeric difficulty text.
            Dictionary<int, int> totalQuestionsForDifficulty = new Dictionary<int, int>();
            int dataCount = questionData.data.all_questions.Count;
            for (int i = 0; i < dataCount; i++)
            {
                totalQuestionsForDifficulty.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulty);
        }
    }

    /// <summary>
    /// Linear search that returns the first group whose difficulty text matches exactly;
    /// GetCurrentQuestion indexes the result directly, so the level must exist in the data.
    /// </summary>
    List<ResponseQuestion_P120> GetQuestions(string difficulty)
    {
        int dataCount = questionData.data.all_questions.Count;
        for (int i = 0; i < dataCount; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }
        // No group matched the requested difficulty.
        return null;
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Picks the source by state: normal mode uses the flat list, adaptive mode uses the difficulty
    /// group at the manager's index, and dummy mode uses dummyQuestionList. Any other case, the
    /// TUTORIAL status included, gets a fixed question whose option fields are all 0.
    /// </summary>
    protected ResponseQuestion_P120 GetCurrentQuestion()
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
                    int difficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P120> questions = GetQuestions(difficultyLevel.ToString());
                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[questionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }
        // With option_boxes 0, a tutorial setup fails the question_box < 2 test in Question_SetUp
        // and uses the dummy values instead: 4 rows, 3 columns, 3 boxes, answer "4".
        return new ResponseQuestion_P120()
        {
            question = "1/2",
            answer = "2/4",
            difficulty = "1"
        };
    }

    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        hand.SetActive(false);
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
    }

    /// <summary>
    /// Rebuilds every object list from the hierarchy, then parks the draggables and machine off
    /// screen; the lists must be filled before Reset and Anim_Start use them.
    /// </summary>
    protected override void SetUpGame()
    {
        nestList = new List<Transform>();
        flyList = new List<Transform>();
        questionSetList = new List<Transform>();
        draggableObjectList = new List<Transform>();
        draggableStartPos = new List<Vector3>();
        questionNumberList = new List<UILabel>();
        tutorialStep = new List<Transform>();

        // Get All Object
        var nests = nestParent.GetComponentsInChildren<Transform>(true);
        foreach (var item in nests)
        {
            // Only direct children of nestParent count as nests, so nested decoration under a nest
            // is skipped.
            if (item != nestParent.transform && item.parent.gameObject == nestParent)
            {
                nestList.Add(item);
            }
        }

        var flys = flyParent.GetComponentsInChildren<Transform>(true);
        foreach (var item in flys)
        {
            // A fly is any descendant that has a UIPanel; the P120_Fly itself may sit on a child,
            // as Reset and Anim_Submit look it up with GetComponentInChildren.
            if (item.GetComponent<UIPanel>())
            {
                flyList.Add(item);
            }
        }

        var questionSet = questionSetParent.GetComponentsInChildren<Transform>(true);
        foreach (var item in questionSet)
        {
            // Question sets are collected in hierarchy order, and that order must match box counts
            // 2, 3, 4, 5 because currentQuestionSet is question_box - 2.
            if (item.GetComponent<P120_QuestionSet>())
            {
                questionSetList.Add(item);
            }
        }

        foreach (var item in questionSet)
        {
            // Matched by exact object name, including those under inactive sets because the search
            // passed true.
            if (item.name == "QuestionNumber")
            {
                questionNumberList.Add(item.GetComponent<UILabel>());
            }
        }

        var draggable = draggableParent.GetComponentsInChildren<Transform>(true);
        foreach (var item in draggable)
        {
            // A draggable card is any descendant with a BoxCollider2D; its start position is
            // stored at the same index.
            if (item.GetComponent<BoxCollider2D>())
            {
                draggableObjectList.Add(item);
                draggableStartPos.Add(item.transform.localPosition);
            }
        }

        indicatorArrow.SetActive(false);
        // Off to the right at x 1400; Anim_Start plays its TweenPosition forward to slide in and
        // Anim_Submit reverses it.
        draggableParent.transform.localPosition = new Vector3(1400, 0, 0);
        flyScale = new Vector3(0.7f, 0.7f, 1);
        machinePos = new Vector3(0, 1900, 0);
        machine.transform.localPosition = machinePos;
        // Runs after the lists are filled, since Reset walks them to hide everything.
        Reset();


        if (GameSetting.IsAdaptiveLearningMode())
        {
            // The adaptive manager calls back into InitializeQuestion both for a new question and
            // for a replay.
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

    /// <summary>
    /// Builds the question first and only then tells the adaptive manager it can be answered.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Question_SetUp();
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
    }

    protected override void ProceedToGameTutorial()
    {
        // Set before InitializeQuestion so Question_SetUp applies the tutorial size limit and
        // Anim_Start shows the tutorial steps.
        isTutorial = true;
        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame()
    {
        // The game is started before the first question is built.
        StartGame();
        InitializeQuestion();
    }

    protected override void OnAnswerSubmitted()
    {

    }

    /// <summary>
    /// Both submit overrides run the same animation; Anim_Submit chooses the tutorial or normal
    /// result path from isTutorial at its end.
    /// </summary>
    protected override void RunSubmittingAnswer()
    {

        StartCoroutine(Anim_Submit());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(Anim_Submit());
    }

    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }

    protected override void GenerateDummyQuestions()
    {
        // Writes the fields directly, replacing whatever the JSON question set; used when
        // questionData is null and for oversized tutorial questions.
        Debug.Log("Dummy Question Used");
        // _dummy Data to try
        difficulty = "1";
        row = 4;
        col = 3;
        question_box = 3;
        answer = "4";
    }
    /// <summary>
    /// Shows the hint hand after an idle period: 5 seconds at adaptive difficulty level 1,
    /// otherwise 10. The timer resets each time, so the hand is set active again every interval
    /// until Anim_Submit clears handbool.
    /// </summary>
    private void Update()
    {
        if (handbool)
        {
            handtimer += Time.deltaTime;
            // At level 1 this branch fires first at 5 seconds, so the 10-second branch only
            // applies to other levels.
            if (handtimer >= 5 && AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
            {
                handtimer = 0;
                hand.SetActive(true);
                // set true Hand
            }
            else
                if(handtimer >= 10)
            {
                // set true Hand
                handtimer = 0;
                hand.SetActive(true);
            }
        }
        
    }
    /// <summary>
    /// Returns all reusable objects to a hidden state: question sets lifted to y 1000 and reset,
    /// nests hidden, flies reset and hidden.
    /// </summary>
    private void Reset()
    {
        foreach (var item in questionSetList)
        {
            var pos = item.localPosition;
            item.localPosition = new Vector3(pos.x, 1000, pos.z);
            // Each set's own Reset runs while it is still active, before it is hidden.
            item.GetComponent<P120_QuestionSet>().Reset();
            item.gameObject.SetActive(false);
        }

        foreach (var item in nestList)
        {
            item.gameObject.SetActive(false);
        }

        foreach (var item in flyList)
        {
            // The true flag finds the P120_Fly even on an inactive child.
            item.GetComponentInChildren<P120_Fly>(true).Reset();
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the scene, loads the current question's values into the shared fields, and starts the
    /// entry animation.
    /// </summary>
    private void Question_SetUp()
    {
        Reset();
        // Without loaded JSON the dummy values are used.
        if (questionData != null)
        {
            question_box = GetCurrentQuestion().option_boxes;
            difficulty = GetCurrentQuestion().difficulty;
            answer = GetCurrentQuestion().answer;
            row = GetCurrentQuestion().option_rows;
            col = GetCurrentQuestion().option_columns;
        }
        else
        {
            GenerateDummyQuestions();
        }

        // Tutorial questions with 4 or more rows or columns, or fewer than 2 boxes, are swapped for
        // the fixed dummy values from GenerateDummyQuestions.
        if (isTutorial)
        {
            // For example, a 5-row question in the tutorial becomes the 4 by 3 grid with 3 boxes
            // and answer "4".
            if (row >= 4 || col >= 4 || question_box < 2)
            {
                GenerateDummyQuestions();
            }
        }



        // 3 boxes gives index 1, the second collected question set.
        currentQuestionSet = question_box - 2;

        foreach (var item in questionNumberList)
        {
            item.text = "?";
        }

        Debug.Log("Row: " + row + ", Col: " + col + ", Ans: " + answer);

        StartCoroutine(Anim_Start());
    }

    /// <summary>
    /// Brings the machine down, slides the cards in, pops in the question set, lays out the nests
    /// and then allows dragging; the waits keep these steps in order.
    /// </summary>
    private IEnumerator Anim_Start()
    {
        TweenPosition.Begin(machine, 0.5f, new Vector3(0, 1000, 0));
        GetComponent<AudioSource>().PlayOneShot(s_SlotFallBack);
        yield return new WaitForSeconds(0.5f);

        draggableParent.GetComponent<TweenPosition>().PlayForward();
        yield return new WaitForSeconds(1f);
        // The set is moved from its parked y of 1000 to 0 and scaled from zero to one over 0.1
        // seconds.
        questionSetList[currentQuestionSet].gameObject.SetActive(true);
        var pos = questionSetList[currentQuestionSet].transform.localPosition;
        questionSetList[currentQuestionSet].transform.localPosition = new Vector3(pos.x, 0, pos.z);
        questionSetList[currentQuestionSet].transform.localScale = Vector3.zero;

        var ts = TweenScale.Begin(questionSetList[currentQuestionSet].gameObject,
            0.1f, Vector3.one);
        ts.method = UITweener.Method.EaseIn;

        // Spawn Nest
        int counter = 0;
        // Centres a col by row grid on the origin. For col 3 and row 4, i takes -1.5, -0.5, 0.5
        // and j takes -2, -1, 0, 1, so 12 nests are placed; nestList must hold at least that many.
        for (float i = -col / 2; i < col / 2; i++)
        {
            for (float j = -row / 2; j < row / 2; j++)
            {
                nestList[counter].gameObject.SetActive(true);
                // x is 132·i + 66 and y is 86·j + 43; col 3 gives x -132, 0, 132, and row 4 gives
                // y -129, -43, 43, 129.
                nestList[counter].transform.localPosition = new Vector3((nestWidth + nestOffsetCol) * i + (nestWidth / 2 + nestOffsetCol / 2),
                 (nestHeight + nestOffsetRow) * j + (nestHeight / 2 + nestOffsetRow / 2), 0);
                counter++;
            }
        }

        // Nests beyond the grid are shown at a random x between -320 and 320 and y -500; flies
        // whose index passes the grid size land on these.
        for (int i = counter; i < nestList.Count; i++)
        {
            nestList[i].gameObject.SetActive(true);
            nestList[i].transform.localPosition = new Vector3(UnityEngine.Random.Range(-320f, 320f), -500);
        }

        foreach (var item in draggableObjectList)
        {
            // Dragging opens only after the layout is complete; SubmitDraggableAnswer disables it
            // again.
            item.GetComponent<P120_DraggableCard_AL>().EnableDrag();
        }

        indicatorArrow.SetActive(true);
        // The hint timer restarts for each question.
        handtimer = 0;
        handbool = true;
        hand.SetActive(false);
       
        // TUTORIAL
        if (isTutorial && tutorialIndex == 0)
        {
            // Shows step 0; GoToNextTutorialStep also moves tutorialIndex on while the status is
            // TUTORIAL.
            GoToNextTutorialStep();
        }

        // The finger demonstration runs only while at least one more step remains after the
        // current index.
        if (isTutorial && tutorialIndex < tutorialStep.Count - 1)
        {
            SetupTutorialTeachingIntro();
            startTeaching();
        }
    }

    /// <summary>
    /// Points the tutorial finger and moving card at the card whose value is the answer and writes
    /// the answer on the tutorial card.
    /// </summary>
    public void SetupTutorialTeachingIntro()
    {
        tutorialInteraction.SetActive(true);
        fingerInteraction.Play("Click", 0, 0);
        int ans = int.Parse(answer);
        // Uses the answer as a 1-based card index, so answer "4" uses the fourth card's start x; a
        // non-numeric answer makes int.Parse throw.
        var _targetObjectPos = draggableStartPos[ans - 1];
        tutorialMoveObject.transform.localPosition = new Vector3(_targetObjectPos.x,
            tutorialMoveObjectStartPos.y, tutorialMoveObjectStartPos.z);
        tutorialMoveObject.GetComponent<TweenPosition>().from = new Vector3(_targetObjectPos.x,
            tutorialMoveObjectStartPos.y, tutorialMoveObjectStartPos.z);
        tutorialMoveObject.GetComponent<TweenPosition>().ResetToBeginning();
        tutorialCard.GetComponent<TweenAlpha>().ResetToBeginning();
        tutorialCard.GetComponent<TweenScale>().ResetToBeginning();

        var fingerPos = interactBox.transform.localPosition;
        interactBox.transform.localPosition = new Vector3(_targetObjectPos.x, fingerPos.y, fingerPos.z);

        tutorialCardText.text = answer;
    }

    public void setupTeaching()
    {

    }
    public void startTeaching()
    {
        // Keeps the coroutine handle so stopTeaching can end this loop.
        teachingIntro = StartCoroutine(tutorialTeachingIntro());
    }

    public void stopTeaching()
    {
        // teachingIntro must hold a started coroutine when this is called.
        StopCoroutine(teachingIntro);
    }

    public IEnumerator tutorialTeachingIntro()
    {
        // Loops a 2-second click and release cycle; it ends on its own once a correct tutorial
        // answer sets isTutorial to false.
        while (isTutorial)
        {
            fingerInteraction.Play("Click",-1,0);
            yield return new WaitForSeconds(1.4f);
            fingerInteraction.Play("Release");
            yield return new WaitForSeconds(0.6f);
        }
    }

    /// <summary>
    /// Disables every card first so only one answer is accepted per question, then compares the
    /// card text with the answer as strings.
    /// </summary>
    public void SubmitDraggableAnswer(string draggableAnswer)
    {
        foreach (var item in draggableObjectList)
        {
            item.GetComponent<P120_DraggableCard_AL>().DisableDrag();
        }

        userAnswer = draggableAnswer;

        // Exact text match, so "04" would not equal "4".
        if (answer == draggableAnswer)
        {
            isCorrect = true;
        }
        else
        {
            isCorrect = false;
        }

        StartCoroutine(Anim_Submit());
    }

    /// <summary>
    /// Plays the full machine sequence for the dropped card, spawns userAnswer × question_box
    /// flies, and then hands off to the tutorial or normal result coroutine.
    /// </summary>
    private IEnumerator Anim_Submit()
    {
        foreach (var item in tutorialStep)
        {
            item.gameObject.SetActive(false);
        }

        handbool = false;
        handtimer = 0;
        hand.SetActive(false);

        // The hint hand is switched off before this wait so it cannot appear during the animation.
        yield return new WaitForSeconds(1f);

        draggableHolder.SetActive(false);
        draggableHolder.SetActive(true);
        // The dropped card slides up to y 260 while every question label shows the chosen number.
        TweenPosition.Begin(draggableHolder, 0.5f, new Vector3(0, 260, 0));
        GetComponent<AudioSource>().PlayOneShot(s_SlideSound);

        foreach (var item in questionNumberList)
        {
            item.text = userAnswer;
        }

        yield return new WaitForSeconds(1f);

        draggableParent.GetComponent<TweenPosition>().PlayReverse();
        yield return new WaitForSeconds(0.5f);

        // The machine tween runs for 0.65 seconds, is then stopped and reset, and its rotation is
        // forced back to zero so the machine ends upright.
        machine.GetComponent<UITweener>().PlayForward();
        yield return new WaitForSeconds(0.65f);
        machine.GetComponent<UITweener>().enabled = false;
        machine.GetComponent<UITweener>().ResetToBeginning();
        machine.transform.localRotation = Quaternion.Euler(Vector3.zero);
        yield return new WaitForSeconds(0.1f);

        numberAnswer.text = userAnswer;

        machineStep[0].GetComponent<UITweener>().PlayForward();
        yield return new WaitForSeconds(1f);

        questionSetList[currentQuestionSet].GetComponent<P120_QuestionSet>().TurnOnHighLight();

        // Counts 1 to question_box at 0.5 seconds each; 3 boxes shows 1, 2, 3 over 1.5 seconds.
        int counter = 1;
        for (int i = 0; i < question_box; i++)
        {
            GetComponent<AudioSource>().PlayOneShot(s_SlotCount);
            numberCounter.text = counter.ToString();
            counter++;
            yield return new WaitForSeconds(0.5f);
        }
        yield return new WaitForSeconds(0.5f);

        machineStep[1].GetComponent<UITweener>().PlayForward();
        GetComponent<AudioSource>().PlayOneShot(s_SlideSound);

        // For card "4" and 3 boxes, total is 12; flyList and nestList need at least total entries.
        int total = int.Parse(userAnswer) * question_box;
        displayAnswer.text = total.ToString();
        yield return new WaitForSeconds(1.5f);

        // All flies are first placed at the origin with zero scale, then grown one at a time 0.1
        // seconds apart.
        for (int i = 0; i < total; i++)
        {
            flyList[i].gameObject.SetActive(true);
            flyList[i].transform.localPosition = Vector3.zero;
            flyList[i].transform.localScale = Vector3.zero;
        }

        for (int i = 0; i < total; i++)
        {
            TweenScale.Begin(flyList[i].gameObject, 0.15f, flyScale);
            // A rising depth draws each later fly over the earlier ones.
            flyList[i].GetComponentInChildren<P120_Fly>().layer.depth = 11 + i;
            // Fly i lands on nest i, so with the 4 by 3 grid and total 12 every grid nest gets one
            // fly.
            flyList[i].GetComponentInChildren<P120_Fly>().target = nestList[i].transform;
            flyList[i].GetComponentInChildren<P120_Fly>().isReadyToFly = true;
            yield return new WaitForSeconds(.1f);
            GetComponent<AudioSource>().PlayOneShot(s_Spawn);
        }

        yield return new WaitForSeconds(2.5f);

        // isTutorial is read here, after the animation, so the result path follows the current
        // mode.
        if (isTutorial)
        {
            StartCoroutine(Submit_Tutorial_Answer());
        }
        else
        {
            StartCoroutine(Submit_Answer());
        }
    }

    /// <summary>
    /// Shows the result, builds the recorded answer, updates progress and score, then either ends
    /// the game, goes to the next question or plays the adaptive end animation.
    /// </summary>
    private IEnumerator Submit_Answer()
    {
        JsonAnswer userJsonAnswer = new JsonAnswer();

        if (isCorrect)
        {
            ShowCorrect();
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            IncreaseUserCorrectCount();

            userJsonAnswer.correct = "1";
        }
        else
        {
            ShowWrong();
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);

            userJsonAnswer.correct = "0";

            // A wrong answer builds a worked solution from the current question's own rows,
            // columns and box count.
            ResponseQuestion_P120 _currentquestion = GetCurrentQuestion();

            // Every set is hidden first so only the one matching option_boxes shows.
            qset2.SetActive(false);
            qset3.SetActive(false);
            qset4.SetActive(false);
            qset5.SetActive(false);

            answerset2.SetActive(false);
            answerset3.SetActive(false);
            answerset4.SetActive(false);
            answerset5.SetActive(false);

            foreach (var item in evensetnumber)
            {
                item.text = string.Empty;
            }
            foreach (var item in oddsetnumber)
            {
                item.text = string.Empty;
            }

            // Insects from an earlier wrong answer are destroyed before new ones are made.
            foreach (var item in showcorrectinsects)
            {
                Destroy(item);
            }
            showcorrectinsects.Clear();
            
            // Each branch places one insect per grid cell in a 130 by 62 pitch and differs only in
            // starting x (-67, -136, -202, -266) and label list; for 2 columns here, x is -67 and
            // 63.
            if (_currentquestion.option_boxes == 2)
            {
                qset2.SetActive(true);
                answerset2.SetActive(true);

                for (int x = 0; x < _currentquestion.option_columns; x++)
                {
                    for (int y = 0; y < _currentquestion.option_rows; y++)
                    {
                        GameObject go = Instantiate(showcorrectinsectprefab);
                        go.transform.SetParent(showcorrectinsectparent.transform);
                        go.transform.localPosition = new Vector3(-67 + (x * 130), -44 - (y * 62), 0);
                        go.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                        showcorrectinsects.Add(go);

                        foreach (var item in evensetnumber)
                        {
                            item.text = _currentquestion.answer;
                        }

                        // For 2 boxes the first and fourth even labels stay blank, so
                        // evensetnumber needs at least four entries.
                        evensetnumber[0].text = string.Empty;
                        evensetnumber[3].text = string.Empty;
                    }
                }
            }
            else if (_currentquestion.option_boxes == 3)
            {
                qset3.SetActive(true);
                answerset3.SetActive(true);

                for (int x = 0; x < _currentquestion.option_columns; x++)
                {
                    for (int y = 0; y < _currentquestion.option_rows; y++)
                    {
                        GameObject go = Instantiate(showcorrectinsectprefab);
                        go.transform.SetParent(showcorrectinsectparent.transform);
                        go.transform.localPosition = new Vector3(-136 + (x * 130), -44 - (y * 62), 0);
                        go.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                        showcorrectinsects.Add(go);

                        foreach (var item in oddsetnumber)
                        {
                            item.text = _currentquestion.answer;
                        }

                        // For 3 boxes the first and fifth odd labels stay blank, so oddsetnumber
                        // needs at least five entries.
                        oddsetnumber[0].text = string.Empty;
                        oddsetnumber[4].text = string.Empty;
                    }
                }
            }
            else if (_currentquestion.option_boxes == 4)
            {
                qset4.SetActive(true);
                answerset4.SetActive(true);

                for (int x = 0; x < _currentquestion.option_columns; x++)
                {
                    for (int y = 0; y < _currentquestion.option_rows; y++)
                    {
                        GameObject go = Instantiate(showcorrectinsectprefab);
                        go.transform.SetParent(showcorrectinsectparent.transform);
                        go.transform.localPosition = new Vector3(-202 + (x * 130), -44 - (y * 62), 0);
                        go.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                        showcorrectinsects.Add(go);

                        // For 4 boxes every even label shows the answer, with none blanked.
                        foreach (var item in evensetnumber)
                        {
                            item.text = _currentquestion.answer;
                        }
                    }
                }
            }
            else if (_currentquestion.option_boxes == 5)
            {
                qset5.SetActive(true);
                answerset5.SetActive(true);

                for (int x = 0; x < _currentquestion.option_columns; x++)
                {
                    for (int y = 0; y < _currentquestion.option_rows; y++)
                    {
                        GameObject go = Instantiate(showcorrectinsectprefab);
                        go.transform.SetParent(showcorrectinsectparent.transform);
                        go.transform.localPosition = new Vector3(-266 + (x * 130), -44 - (y * 62), 0);
                        go.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                        showcorrectinsects.Add(go);

                        foreach (var item in oddsetnumber)
                        {
                            item.text = _currentquestion.answer;
                        }
                    }
                }
            }

            // The correct-answer panel slides in from x 2000, holds for the tween time plus 2.25
            // seconds, slides out to x -2000 and is then hidden.
            yield return new WaitForSeconds(1.45f);

            correctAnsDisplay.panel.gameObject.SetActive(true);
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

            yield return new WaitForSeconds(2f);
            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);

            correctAnsDisplay.panel.gameObject.SetActive(false);
        }

        // An answer record is added only when real JSON data is loaded.
        if (questionData != null)
        {
            // Add user answer
            userJsonAnswer.question_id = GetCurrentQuestion().id;

            // Repeats the answer once per row or column: with answer "4", row 4 and col 3, "4"
            // equals row text, so it repeats col times. Card "4" gives "4+4+4=12" and card "5"
            // gives "4+4+4=15", since the total uses userAnswer.
            int denominator = 0;
            if (answer == row.ToString())
            {
                denominator = (int)col;
            }
            else
            {
                denominator = (int)row;
            }

            // With a count of 1 only the first branch runs and no "=" part is added; with 0 the
            // answer text is never set.
            for (int i = 0; i < denominator; i++)
            {
                if (i == 0)
                {
                    userJsonAnswer.answer = answer;
                }
                else if (i == denominator - 1)
                {
                    userJsonAnswer.answer += "+" + answer + "=" + (int.Parse(userAnswer) * denominator).ToString();
                }
                else
                {
                    userJsonAnswer.answer += "+" + answer;
                }
            }

            AddUserAnswerIntoList(userJsonAnswer);
        }

        yield return new WaitForSeconds(0.5f);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Adaptive mode waits at least one frame and then until the feedback animation stops
            // before updating progress.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // Called for both modes with the recorded id and answer text.
        UpdateCurrentQuestionInProgressBar(isCorrect, userJsonAnswer.question_id, userJsonAnswer.answer);

        if (GameSetting.IsNormalGameMode())
        {
            // Normal mode waits for the score update before choosing between ending and moving on.
            yield return StartCoroutine(UpdateUserScore());

            // In accuracy mode a wrong answer resets the streak and ends the game instead of moving
            // on.
            if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                // The streak is reset before EndGame.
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
            // Adaptive mode returns the machine through Anim_End, which then calls NextQuestion.
            StartCoroutine(Anim_End());
        }

    }

    /// <summary>
    /// Shows the tutorial result and moves the tutorial steps. While the status stays TUTORIAL, a
    /// wrong answer from index 1 shows step 1 again and leaves the index at 1 for a retry, and a
    /// correct answer moves on two steps and ends the tutorial flag.
    /// </summary>
    private IEnumerator Submit_Tutorial_Answer()
    {
        if (isCorrect)
        {
            ShowCorrect();
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            yield return new WaitForSeconds(2f);
            // Raising the index before GoToNextTutorialStep skips a step; clearing isTutorial
            // afterwards also ends the finger loop.
            tutorialIndex += 1;
            GoToNextTutorialStep();
            isTutorial = false;
        }
        else
        {
            ShowWrong();
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);

            yield return new WaitForSeconds(2f);
            // The step is shown at the current index first and then the index is lowered to undo
            // the increment.
            GoToNextTutorialStep();
            tutorialIndex -= 1;
        }

        StartCoroutine(Anim_Tutorial_End());
    }

    /// <summary>
    /// Hides all steps and shows the one at tutorialIndex, or starts the game once the index passes
    /// the last step.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        foreach (var item in tutorialStep)
        {
            item.gameObject.SetActive(false);
        }

        // An index equal to the step count or beyond calls StartGame instead of showing a step.
        if (tutorialIndex < tutorialStep.Count)
        {
            tutorialStep[tutorialIndex].gameObject.SetActive(true);
        }
        else
        {
            StartGame();
        }

        // The index advances only while the status is TUTORIAL; otherwise it returns to 0.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            tutorialIndex += 1;
        }
        else
        {
            tutorialIndex = 0;
        }
    }
    /// <summary>
    /// Reverses the machine in the opposite order to Anim_Submit, 0.5 seconds per step, then
    /// returns it to machinePos.
    /// </summary>
    private IEnumerator Anim_End()
    {
        Reset();
        machineStep[1].GetComponent<UITweener>().PlayReverse();
        GetComponent<AudioSource>().PlayOneShot(s_SlotFallBack);
        yield return new WaitForSeconds(0.5f);

        machineStep[0].GetComponent<UITweener>().PlayReverse();
        GetComponent<AudioSource>().PlayOneShot(s_SlotFallBack);
        yield return new WaitForSeconds(0.5f);

        TweenPosition.Begin(machine, 0.5f, machinePos);
        GetComponent<AudioSource>().PlayOneShot(s_SlotFallBack);
        yield return new WaitForSeconds(1f);

        draggableHolder.GetComponent<P120_DraggableCard_AL>().ResetPosition();
        // Cleared so the next round's card must be assigned again before Anim_Submit uses it.
        draggableHolder = null;
        NextQuestion();
    }
    /// <summary>
    /// Matches Anim_End but also hides the tutorial object and builds the next question through
    /// RunNextQuestionAnimation instead of NextQuestion.
    /// </summary>
    private IEnumerator Anim_Tutorial_End()
    {
        Reset();
        tutorialObject.SetActive(false);
        machineStep[1].GetComponent<UITweener>().PlayReverse();
        GetComponent<AudioSource>().PlayOneShot(s_SlotFallBack);
        yield return new WaitForSeconds(0.5f);

        machineStep[0].GetComponent<UITweener>().PlayReverse();
        GetComponent<AudioSource>().PlayOneShot(s_SlotFallBack);
        yield return new WaitForSeconds(0.5f);

        TweenPosition.Begin(machine, 0.5f, machinePos);
        GetComponent<AudioSource>().PlayOneShot(s_SlotFallBack);
        yield return new WaitForSeconds(1f);

        draggableHolder.GetComponent<P120_DraggableCard_AL>().ResetPosition();
        draggableHolder = null;
        // Calls InitializeQuestion, so isTutorial decides whether the next setup is still a
        // tutorial question.
        RunNextQuestionAnimation();
    }
}
