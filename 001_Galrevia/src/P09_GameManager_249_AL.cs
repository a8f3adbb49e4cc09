/*
 * Runs a number-pattern round. A row of five values has one or two hidden gaps, there are four
 * step options such as "+2" or "x3", and workers fill the gaps using the chosen step. Questions
 * come from JSON (a flat list in normal mode, groups by difficulty in adaptive mode), or from one
 * built-in dummy question during the tutorial. Each question goes InitializeQuestion, then
 * ResetObjectsBeforeQuestion (which also shuffles option positions), then SetUpDummyQuestion or
 * SetUpRealQuestion, then an intro coroutine that brings workers and options on screen. A click
 * fills the user answer fields, and OnAnswerSubmitted compares the option string with the
 * question's answer. A coroutine then animates the repair, shows right or wrong feedback and
 * records the answer; in normal mode it also moves on or ends the game. The reset must run before
 * setup, because SetUpRandomAnswer reads the shuffled arrangement that the reset produces.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P09_GameManager_249_AL : GameManager_ZapZapMath
{
    // for data from Json
    private JsonResponse_P249 questionData;
    /// <summary>
    /// Built by GenerateDummyQuestions and indexed by the base class question index whenever dummy
    /// data is in use, mainly during the tutorial.
    /// </summary>
    private List<ResponseQuestion_P249> dummyQuestionList;
    public bool isInteractiveTutorial = false;
    /// <summary>
    /// The question being shown; OnAnswerSubmitted compares against its answer and
    /// RunAnimationOfSubmittingAnswer logs its id.
    /// </summary>
    private ResponseQuestion_P249 currentQuestionClass = new ResponseQuestion_P249();
    public bool isCorrect = false;

    /// <summary>
    /// The only entry of dummyQuestionList; its fields are overwritten each time
    /// GenerateDummyQuestions runs.
    /// </summary>
    private ResponseQuestion_P249 dummyQuestion1 = new ResponseQuestion_P249();

    /// <summary>
    /// Set from the base question index in OnStart, right after that index is reset.
    /// </summary>
    public int currentQuestionId; // for incrementing
    /// <summary>
    /// Set to zero in OnStart and incremented once per answered question at the end of
    /// RunAnimationOfSubmittingAnswer.
    /// </summary>
    int ownQuestionIndex; // for making sure we have a correct index
    public GameObject blackCoverSpriteObject;
    public GameObject answerSlotLabelObject;
    public GameObject answerSlotObject;
    public GameObject slot1Object;
    /// <summary>
    /// Index into the five display slots of the first hidden gap. It is always 1 to 3, so
    /// emptySlotID1 - 1 is a valid index of a visible neighbour.
    /// </summary>
    public int emptySlotID1;
    public GameObject slot2Object;

    /// <summary>
    /// Each label is reset to "?" before a question and set to the chosen option string once an
    /// answer is submitted.
    /// </summary>
    public GameObject[] patternLabelObjectArray = new GameObject[4];
    /// <summary>
    /// The five sequence slots, in the same order as question_object1 to question_object5.
    /// </summary>
    public GameObject[] displaySlotObjectArray = new GameObject[5];
    public GameObject[] displayLabelObjectArray = new GameObject[5];

    /// <summary>
    /// Second hidden gap, used only at difficulties 2, 4 and 5; it is always greater than
    /// emptySlotID1.
    /// </summary>
    public int emptySlotID2;

    public GameObject[] optionObjectArray = new GameObject[4];
    /// <summary>
    /// Filled from optionObjectArray in OnStart. Entry 0 always carries the correct answer, and
    /// entries 1 to 3 carry the wrong ones.
    /// </summary>
    private P09_OptionScript_249_AL[] optionScriptArray = new P09_OptionScript_249_AL[4];
    /// <summary>
    /// Screen anchors for the options; randomArrangementArray chooses which anchor each option
    /// uses.
    /// </summary>
    public GameObject[] initialPositionObjectArray = new GameObject[4];
    /// <summary>
    /// Keeps all five sequence values, including the hidden ones. Only the labels are hidden, so
    /// the repair maths reads the original neighbour value.
    /// </summary>
    public string[] displaySlotValueArray = new string[5];
    /// <summary>
    /// A permutation of 0 to 3 built by RandomizeOptionArrangement; entry i is the anchor index for
    /// option i.
    /// </summary>
    public int[] randomArrangementArray = new int[4];

    /// <summary>
    /// The chosen option's string, such as "+2". It is compared exactly with the question answer
    /// and is stored as the user answer.
    /// </summary>
    public string userAnswerString;
    public int userAnswerIntValue;
    public bool userAnswerIsAdd = false;

    /// <summary>
    /// Slot positions cached in OnStart. Used to restore moved slots before each question and to
    /// place the repair particles.
    /// </summary>
    private Vector3[] initialSlotObjectPosition = new Vector3[5];
    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;
    public UILabel answerQuestionClass;
    /// <summary>
    /// Answer-panel labels that show the full sequence with no gaps.
    /// </summary>
    public UILabel[] answerWoodLabelClassArray = new UILabel[5];
    /// <summary>
    /// Every label in this array is given the same correct answer string.
    /// </summary>
    public UILabel[] answerLabelClassArray = new UILabel[4];
    [Header("Other objects")]
    public GameObject worker1Object;
    public GameObject worker2Object;
    private P09_WorkerScript_249_AL worker1ScriptClass;
    private P09_WorkerScript_249_AL worker2ScriptClass;
    /// <summary>
    /// Repair effects placed on the gap slots; they are hidden at each reset and whenever the pause
    /// panel is open.
    /// </summary>
    public GameObject fixingParticle1;
    public GameObject fixingParticle2;

    public GameObject pauseMenuPanel;

    /// <summary>
    /// Source 1 loops the repair sound until the result step stops it; it also plays the one-shot
    /// water drop on a wrong answer.
    /// </summary>
    public AudioSource workerAudioSource1;
    public AudioSource workerAudioSource2;
    public AudioClip waterDropAudio;
    public AudioClip fixingBridgeAudio;

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;
    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    /// <summary>
    /// Parses the full response. In adaptive mode it also tells AdaptiveLearningManager how many
    /// questions each difficulty group holds.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponse_P249>(jsonString);
        // Normal mode needs nothing more, because GetCurrentQuestion indexes data.questions
        // directly.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                // Only done when the manager reports being online; the per-difficulty totals below
                // are sent either way.
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }
            // Dictionary.Add throws on a repeated key, so each difficulty may appear in only one
            // group.
            Dictionary<int, int> gameQuestions = new Dictionary<int, int>(); //Dictionary difficulty vs total questions
            for (int dictIndex = questionData.data.all_questions.Count, index = 0; index < dictIndex; index++)
            {
                // The difficulty is stored as a string and must parse as an integer, for example
                // "3" gives key 3.
                gameQuestions.Add(int.Parse(questionData.data.all_questions[index].difficulty), questionData.data.all_questions[index].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(gameQuestions);
        }
    }

    /// <summary>
    /// Linear search for the group whose difficulty string matches exactly. Returns its question
    /// list, or null when no group matches.
    /// </summary>
    private List<ResponseQuestion_P249> GetQuestions(string difficulty)
    {
        for (int i = questionData.data.all_questions.Count, index = 0; index < i; index++)
        {
            if (questionData.data.all_questions[index].difficulty == difficulty)
            {
                return questionData.data.all_questions[index].questions;
            }
        }
        return null;
    }

    /// <summary>
    /// Hands the parsed data to the base class.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return this.questionData.data;
    }

    /// <summary>
    /// Picks the question to show from the game status, the dummy flag and the game mode.
    /// </summary>
    protected ResponseQuestion_P249 GetCurrentQuestion()
    {
        // Tutorial always uses the dummy list, whatever the mode.
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            // The dummy flag is set by SetUpDummyQuestion or SetUpRealQuestion just before this
            // call.
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    // Normal mode uses the flat list, indexed by the base class counter.
                    return this.questionData.data.questions[this.GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    // Adaptive mode: the manager owns both the difficulty and the index within
                    // that difficulty's group. For example, difficulty 3 with index 2 gives the
                    // third question of the "3" group.
                    int currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    // Retrieve the correct set of questions of current difficulty, then using the question index in adaptive learning manager to retrieve the right question 
                    List<ResponseQuestion_P249> selectedQuestionList = GetQuestions(currentDifficulty.ToString());
                    int index = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return selectedQuestionList[index];
                }
            }
            else
            {
                // Real questions requested while the dummy flag is still set fall back to the
                // dummy list.
                return this.dummyQuestionList[this.GetCurrentQuestionIndex()];
            }
        }
        else
        {
            return this.dummyQuestionList[this.GetCurrentQuestionIndex()];
        }
        // Reached when the mode is neither normal nor adaptive.
        return this.dummyQuestionList[this.GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// One-time scene setup. It caches positions and components that later resets and animations
    /// depend on, then builds the dummy question.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        // background music =======================
        GetSoundManager().PlayBackgroundMusic(this.backgroundMusicClip);
        isInteractiveTutorial = false;
        isCorrect = false;
        // The counter is reset first so that currentQuestionId below reads the fresh value.
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();
        worker1ScriptClass = worker1Object.GetComponent<P09_WorkerScript_249_AL>();
        worker2ScriptClass = worker2Object.GetComponent<P09_WorkerScript_249_AL>();
        // initialization
        for (int i = 0; i < displaySlotObjectArray.Length; i++)
        {
            // These positions are what ResetObjectsBeforeQuestion puts the slots back to, so they
            // must be read before any animation moves them.
            initialSlotObjectPosition[i] = displaySlotObjectArray[i].transform.localPosition;
        }

        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            // Cached so later code does not look up each option's script on every call.
            optionScriptArray[i] = optionObjectArray[i].GetComponent<P09_OptionScript_249_AL>();
        }

        // Particles start hidden and are shown only while a gap is being repaired.
        this.fixingParticle1.SetActive(false);
        this.fixingParticle2.SetActive(false);
        ownQuestionIndex = 0;

        // The cover starts at full size and visible; each intro coroutine shrinks it to reveal the
        // board.
        this.blackCoverSpriteObject.transform.localScale = Vector3.one;
        this.blackCoverSpriteObject.SetActive(true);
        // Must run before the tutorial's first InitializeQuestion, which reads dummyQuestionList.
        this.GenerateDummyQuestions();
        Debug.Log("on start() now");
    }

    /// <summary>
    /// In adaptive mode both a new question and a replay go through InitializeQuestion, so the
    /// manager drives question changes.
    /// </summary>
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = this.InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = this.InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized()
    {
        // nothing
    }

    /// <summary>
    /// The first real question is shown as soon as the base class reports the game started.
    /// </summary>
    protected override void OnGameStarted()
    {
        this.InitializeQuestion();
    }

    protected override void OnGameEnded()
    {

    }

    /// <summary>
    /// Resets the board, fills it from the current question and starts the matching intro
    /// animation. Statuses other than tutorial and game-started get only the reset.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus().ToString());
        // The reset comes first because it also shuffles option anchors, and the setup methods
        // place options using that shuffle.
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


    /// <summary>
    /// The tutorial uses the same question flow, just with dummy data.
    /// </summary>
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

    /// <summary>
    /// Handles a chosen option. It stops hint effects, locks the options, judges the answer and
    /// starts the result animation that fits the status.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        // The hint scaling and the hand are switched off so they do not keep playing during the
        // result animation.
        this.gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);
        this.gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), false);
        // Colliders are turned off so no second option can be submitted while the result plays.
        OffAllOptions();
        // check answers

        // set current answer to false first
        isCorrect = false;
        // Exact string match. For example, "+2" matches an answer of "+2", but "x2" or "2" does
        // not.
        if (userAnswerString == currentQuestionClass.answer)
        {
            isCorrect = true;
        }
        // play

        if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            // Normal and adaptive play share this path; only the tutorial uses a different one.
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
    /// The next question is shown through the same path as the first one.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");

        InitializeQuestion();
    }

    /// <summary>
    /// Builds the single tutorial question: the sequence 2, 4, 6, 8, 10 with the step "+2" at
    /// difficulty 1.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        // A new list each call, so calling again does not add a second copy.
        dummyQuestionList = new List<ResponseQuestion_P249>();

        // dummyQuestion object ===========
        dummyQuestion1.id = "1";
        // The question text and the answer are both the step string.
        dummyQuestion1.question = "+2";
        dummyQuestion1.answer = "+2";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question_object1 = "2";
        dummyQuestion1.question_object2 = "4";
        dummyQuestion1.question_object3 = "6";
        dummyQuestion1.question_object4 = "8";
        dummyQuestion1.question_object5 = "10";

        dummyQuestionList.Add(dummyQuestion1);
    }

    /// <summary>
    /// Hides the repair particles while the pause panel is scaled open (x above 0.2), so they do
    /// not show over the menu.
    /// </summary>
    private void Update()
    {
        if (this.pauseMenuPanel.transform.localScale.x > 0.2f)
        {
            this.fixingParticle1.SetActive(false);
            this.fixingParticle2.SetActive(false);
        }
    }

    //
    // ========================================== for functions
    //

    public void OnClickSubmitButton(GameObject in_optionObject)
    {
        // Copies the clicked option's string, number and operation type into the user answer
        // fields, which the result animation reads.
        Debug.Log("pressing submit button");
        // The string is used for judging; the number and the add flag are used to compute what the
        // workers put into the gaps.
        userAnswerString = in_optionObject.GetComponent<P09_OptionScript_249_AL>().optionValue;
        userAnswerIntValue = in_optionObject.GetComponent<P09_OptionScript_249_AL>().optionIntValue;
        userAnswerIsAdd = in_optionObject.GetComponent<P09_OptionScript_249_AL>().isAddition;
        // All three user fields are set before judging, because OnAnswerSubmitted and the
        // coroutine after it read them.
        OnAnswerSubmitted();
    }

    /// <summary>
    /// Tutorial setup: always one gap, and the answer-panel labels are not filled.
    /// </summary>
    private void SetUpDummyQuestion()
    {
        // Must be set before GetCurrentQuestion so that the dummy list is chosen.
        useDummyData = true;
        this.currentQuestionClass = GetCurrentQuestion();
        // set up display slot
        displaySlotValueArray[0] = currentQuestionClass.question_object1;
        // question_object1 to question_object5 fill slots 0 to 4 in order.
        displaySlotValueArray[1] = currentQuestionClass.question_object2;
        displaySlotValueArray[2] = currentQuestionClass.question_object3;
        displaySlotValueArray[3] = currentQuestionClass.question_object4;
        displaySlotValueArray[4] = currentQuestionClass.question_object5;
        // set up empty slot;
        SetUpEmptySlotDifficulty1();
        // set up answer
        SetUpRandomAnswer();
    }

    /// <summary>
    /// Real-question setup: fills the five values, hides one or two gaps depending on difficulty,
    /// fills the answer panel and places the options.
    /// </summary>
    private void SetUpRealQuestion()
    {
        // Cleared before GetCurrentQuestion so the JSON data is used.
        useDummyData = false;
        // The values logged below are the answer and the five sequence values.
        this.currentQuestionClass = GetCurrentQuestion();

        Debug.Log("set up question: " + currentQuestionClass.answer + ", option list: " + currentQuestionClass.question_object1 + ", " + currentQuestionClass.question_object2 + ", " + currentQuestionClass.question_object3 + ", " + currentQuestionClass.question_object4 + ", " + currentQuestionClass.question_object5);

        // set up display slot
        displaySlotValueArray[0] = currentQuestionClass.question_object1;
        displaySlotValueArray[1] = currentQuestionClass.question_object2;
        displaySlotValueArray[2] = currentQuestionClass.question_object3;
        displaySlotValueArray[3] = currentQuestionClass.question_object4;
        displaySlotValueArray[4] = currentQuestionClass.question_object5;

        // set up empty slot;
        switch (ReturnCurrentDifficulty().ToString())
        {
            // Difficulties 1 and 3 hide one gap; 2, 4 and 5 hide two. The worker-2 checks in the
            // animations use the same set {2, 4, 5}.
            case "1":
                SetUpEmptySlotDifficulty1();
                break;
            case "2":
                SetUpEmptySlotDifficulty2();
                break;
            // Difficulty 3 uses multiplication steps but still has only one gap.
            case "3":
                SetUpEmptySlotDifficulty1();
                break;
            case "4":
                SetUpEmptySlotDifficulty2();
                break;
            case "5":
                SetUpEmptySlotDifficulty2();
                break;
            // Any other difficulty hides no slot and leaves the previous question text in the
            // answer label.
            default:
                Debug.Log("error in set up real question");
                break;
        }

        // set up  in board
        for (int i = 0; i < answerWoodLabelClassArray.Length; i++)
        {
            // The answer panel shows all five values, including the ones hidden on the board.
            answerWoodLabelClassArray[i].text = displaySlotValueArray[i];
        }
        // set up option
        for (int i = 0; i < answerLabelClassArray.Length; i++)
        {
            // Each option-style label on the answer panel shows the correct step.
            answerLabelClassArray[i].text = currentQuestionClass.answer;
        }
        // set up answer 
        SetUpRandomAnswer();
    }

    /// <summary>
    /// Hides one random inner slot and builds the question text with "?" at the gap.
    /// </summary>
    private void SetUpEmptySlotDifficulty1()
    {
        // Random.Range with int arguments excludes the maximum, so the gap is 1, 2 or 3 and never
        // the first or last slot.
        emptySlotID1 = UnityEngine.Random.Range(1, 4);
        // slot1Object stays non-null for the whole question; slot2Object stays null here, which
        // keeps the submit animation to one repair.
        slot1Object = displaySlotObjectArray[emptySlotID1];
        displayLabelObjectArray[emptySlotID1].SetActive(false);
        displaySlotObjectArray[emptySlotID1].SetActive(false);
        // Built comma-separated. For example, values 2,4,6,8,10 with a gap at 2 give "2,4,?,8,10".
        answerQuestionClass.text = String.Empty;
        for (int i = 0; i < displaySlotObjectArray.Length; i++)
        {
            // A comma goes before every entry except the first.
            if (i != 0)
            {
                answerQuestionClass.text += ",";
            }
            // Visible slots are reactivated and relabelled because a previous question may have
            // hidden them.
            if (i != emptySlotID1)
            {
                displaySlotObjectArray[i].SetActive(true);
                displayLabelObjectArray[i].SetActive(true);
                displayLabelObjectArray[i].GetComponent<UILabel>().text = displaySlotValueArray[i];
                answerQuestionClass.text += displaySlotValueArray[i];
            }
            else
            {
                answerQuestionClass.text += "?";
            }
        }
    }

    /// <summary>
    /// Hides two inner slots chosen from fixed pairs and builds the text with two "?" marks.
    /// </summary>
    private void SetUpEmptySlotDifficulty2()
    {
        // The pair always has its smaller index first.
        int[] selectedSlotID = ReturnTwoEmptySlotID();
        emptySlotID1 = selectedSlotID[0];
        slot1Object = displaySlotObjectArray[emptySlotID1];
        displayLabelObjectArray[emptySlotID1].SetActive(false);
        displaySlotObjectArray[emptySlotID1].SetActive(false);
        // Setting slot2Object here is what makes the submit animation run the second repair.
        emptySlotID2 = selectedSlotID[1];
        slot2Object = displaySlotObjectArray[emptySlotID2];
        displayLabelObjectArray[emptySlotID2].SetActive(false);
        displaySlotObjectArray[emptySlotID2].SetActive(false);


        // For example, the pair {1,3} over 2,4,6,8,10 gives "2,?,6,?,10".
        answerQuestionClass.text = String.Empty;
        for (int i = 0; i < displaySlotObjectArray.Length; i++)
        {
            if (i != 0)
            {
                answerQuestionClass.text += ",";
            }
            // Each visible slot is shown and labelled again, as in the one-gap version.
            if (i != emptySlotID1 && i != emptySlotID2)
            {
                displaySlotObjectArray[i].SetActive(true);
                displayLabelObjectArray[i].SetActive(true);
                displayLabelObjectArray[i].GetComponent<UILabel>().text = displaySlotValueArray[i];
                answerQuestionClass.text += displaySlotValueArray[i];
            }
            else if (i == emptySlotID1 || i == emptySlotID2)
            {
                // A gap adds a "?" in place of its value.
                answerQuestionClass.text += "?";
            }
        }
    }
    /// <summary>
    /// Produces a random order of 0 to 3 in randomArrangementArray by drawing numbers and rejecting
    /// repeats until four are placed.
    /// </summary>
    private void RandomizeOptionArrangement()
    {
        Debug.Log("randomize options arrangement");
        // A new array each call, so an order from the previous question never carries over.
        randomArrangementArray = new int[4];
        for (int i = 0; i < randomArrangementArray.Length; i++)
        {
            // -1 marks an empty entry. No draw in 0 to 3 can match it, so unfilled entries never
            // block a draw.
            randomArrangementArray[i] = -1;
        }
        // to calculate the random answer, it will also be the list for the initial arrangement
        // assign random value
        int loopIndex = 0;
        // Set whenever a draw repeats a number already placed; that draw is then thrown away.
        bool reloop = false;
        do
        {
            reloop = false;
            // Draws 0 to 3. For example, the draws 2, 2, 0, 3, 0, 1 yield [2, 0, 3, 1].
            int newValue = UnityEngine.Random.Range(0, 4);
            //check whether it has existed in the random list;
            // compare with old value
            for (int i = 0; i < randomArrangementArray.Length; i++)
            {
                // Checks the whole array, including the entries still at -1.
                if (newValue == randomArrangementArray[i])
                {
                    reloop = true;
                    break;
                }
            }
            // Only an unused number is stored; loopIndex counts how many are filled.
            if (!reloop)
            {
                randomArrangementArray[loopIndex] = newValue;
                loopIndex++;
            }
        }
        // for eliminating dup
        while (loopIndex < 4);
    }

    /// <summary>
    /// Chooses one of three equally likely gap pairs, each made of inner slots 1 to 3.
    /// </summary>
    private int[] ReturnTwoEmptySlotID()
    {

        int[] selectedSlotID = new int[2];
        // Range(0, 3) gives 0, 1 or 2, so only these three cases occur.
        int tempSelect = UnityEngine.Random.Range(0, 3);
        switch (tempSelect)
        {
            case 0:
                // The lower index comes first in each pair, and the repairs run in that order.
                selectedSlotID = new int[] { 1, 2 };
                break;
            case 1:
                selectedSlotID = new int[] { 1, 3 };
                break;
            case 2:
                selectedSlotID = new int[] { 2, 3 };
                break;
        }
        return selectedSlotID;
    }

    /// <summary>
    /// Places the correct answer on option 0 and the three wrong answers on options 1 to 3. The
    /// shuffled anchors decide where each one appears on screen.
    /// </summary>
    private void SetUpRandomAnswer()
    {
        // right answer  first

        this.optionScriptArray[0].SetUpOption(currentQuestionClass.answer, initialPositionObjectArray[randomArrangementArray[0]]);
        // Three wrong strings, none equal to the correct step number, built for the current
        // difficulty.
        string[] tempWrongAnswerArray = ReturnRandomAnswerArray();
        // Starts at 1 because option 0 already has the correct answer; wrong entry i - 1 goes to
        // option i.
        for (int i = 1; i < optionObjectArray.Length; i++)
        {
            // The anchor comes from the arrangement made in ResetObjectsBeforeQuestion, so the
            // right answer's position changes from question to question.
            optionScriptArray[i].SetUpOption(tempWrongAnswerArray[i - 1], initialPositionObjectArray[randomArrangementArray[i]]);
        }
    }

    /// <summary>
    /// Builds three distractor strings. Difficulties 1 and 2 use "+n", 3 and 4 use "xn" from fixed
    /// tables, and 5 mixes both.
    /// </summary>
    private string[] ReturnRandomAnswerArray()
    {
        // Stays null for any difficulty outside 1 to 5.
        string[] tempStringArray = new string[3];
        int[] tempIntArray = new int[3];
        // One draw from 0 to 10 chooses which fixed table row is used at difficulties 3 and 4.
        int tempAddOrMul = UnityEngine.Random.Range(0, 11); // 0~10
        // The answer is expected to be a sign followed by an integer, such as "+3" or "x4".
        string rightAnswer = currentQuestionClass.answer;
        // set up the addition of multiplication here
        if (ReturnCurrentDifficulty() == 1 || ReturnCurrentDifficulty() == 2)
        {
            // addition, random new value
            tempIntArray = new int[3];
            // -1 marks unfilled entries, so they cannot match a draw from 1 to 10.
            for (int i = 0; i < tempIntArray.Length; i++)
            {
                tempIntArray[i] = -1;
            }

            // The "+" is removed before parsing, so "+3" becomes 3.
            int rightAnswerInt = int.Parse(rightAnswer.Replace("+", String.Empty));
            // to calculate the random answer, it will also be the list for the initial arrangement
            // assign random value
            int loopIndex = 0;
            bool reloop = false;
            do
            {
                reloop = false;
                // Rejection sampling: a draw is kept only if it is new and not the right step. For
                // example, with right step 3 the draws 3, 5, 5, 1, 9 keep 5, 1 and 9.
                int newValue = UnityEngine.Random.Range(1, 11); // 1 ~ 10;
                // check whether it has existed in the random list;
                for (int i = 0; i < tempIntArray.Length; i++)
                {
                    //compare to the former value
                    if (newValue == tempIntArray[i] || newValue == rightAnswerInt)
                    {
                        // Any repeat or a match with the right step sends the loop back for
                        // another draw.
                        reloop = true;
                        break;
                    }
                }
                // A kept value fills the next entry; the loop stops once three are kept.
                if (!reloop)
                {
                    tempIntArray[loopIndex] = newValue;
                    loopIndex++;
                }
            }
            // for eliminating dup
            while (loopIndex < 3);
            // we get the list now, assign to the array
            for (int i = 0; i < tempStringArray.Length; i++)
            {
                // Distractors share the "+" prefix so they look like the right answer.
                tempStringArray[i] = "+" + tempIntArray[i];
            }
        }
        else if (ReturnCurrentDifficulty() == 3 || ReturnCurrentDifficulty() == 4)
        {
            // The "x" is removed, so "x4" becomes 4.
            int rightAnswerInt = int.Parse(rightAnswer.Replace("x", String.Empty));
            // Only the right steps 1 to 5 have tables. Each row lists three multipliers from 1 to
            // 5 other than the right one.
            switch (rightAnswerInt)
            {
                // Draws 0 to 3 pick the first row, 4 to 7 the second and 8 to 10 the third. For
                // example, a draw of 9 with right step 1 gives x2, x3, x5.
                case 1:
                    if (tempAddOrMul <= 3)
                    {
                        tempIntArray = new int[] { 2, 3, 4 };
                    }
                    else if (tempAddOrMul > 3 && tempAddOrMul <= 7)
                    {
                        tempIntArray = new int[] { 3, 4, 5 };
                    }
                    else if (tempAddOrMul > 7 && tempAddOrMul <= 10)
                    {
                        tempIntArray = new int[] { 2, 3, 5 };
                    }
                    break;
                // The same three-row choice applies for each right step up to 5.
                case 2:
                    if (tempAddOrMul <= 3)
                    {
                        tempIntArray = new int[] { 1, 3, 4 };
                    }
                    else if (tempAddOrMul > 3 && tempAddOrMul <= 7)
                    {
                        tempIntArray = new int[] { 3, 4, 5 };
                    }
                    else if (tempAddOrMul > 7 && tempAddOrMul <= 10)
                    {
                        tempIntArray = new int[] { 1, 3, 5 };
                    }
                    break;
                case 3:
                    if (tempAddOrMul <= 3)
                    {
                        tempIntArray = new int[] { 2, 1, 4 };
                    }
                    else if (tempAddOrMul > 3 && tempAddOrMul <= 7)
                    {
                        tempIntArray = new int[] { 1, 4, 5 };
                    }
                    else if (tempAddOrMul > 7 && tempAddOrMul <= 10)
                    {
                        tempIntArray = new int[] { 2, 1, 5 };
                    }
                    break;
                case 4:
                    if (tempAddOrMul <= 3)
                    {
                        tempIntArray = new int[] { 2, 3, 1 };
                    }
                    else if (tempAddOrMul > 3 && tempAddOrMul <= 7)
                    {
                        tempIntArray = new int[] { 3, 1, 5 };
                    }
                    else if (tempAddOrMul > 7 && tempAddOrMul <= 10)
                    {
                        tempIntArray = new int[] { 2, 3, 5 };
                    }
                    break;
                case 5:
                    if (tempAddOrMul <= 3)
                    {
                        tempIntArray = new int[] { 2, 3, 4 };
                    }
                    else if (tempAddOrMul > 3 && tempAddOrMul <= 7)
                    {
                        tempIntArray = new int[] { 3, 4, 1 };
                    }
                    else if (tempAddOrMul > 7 && tempAddOrMul <= 10)
                    {
                        tempIntArray = new int[] { 2, 3, 1 };
                    }
                    break;
            }
            // Each table value is written as a multiplier string such as "x3".
            for (int i = 0; i < tempStringArray.Length; i++)
            {
                tempStringArray[i] = "x" + tempIntArray[i];
            }
        }
        else if (ReturnCurrentDifficulty() == 5)
        {
            // random with x and +
            tempIntArray = new int[3];
            // Same -1 filling as the addition branch, for the same reason.
            for (int i = 0; i < tempIntArray.Length; i++)
            {
                tempIntArray[i] = -1;
            }
            // Stays empty if the answer has neither "+" nor "x", and int.Parse would then throw on
            // the empty string.
            string tempRightAnswer = String.Empty;
            // "+" is checked first, so an answer containing both signs loses only its plus signs.
            if (rightAnswer.Contains("+"))
            {
                Debug.Log("set up option by remove +: " + rightAnswer);
                tempRightAnswer = rightAnswer.Replace("+", String.Empty);
            }
            else if (rightAnswer.Contains("x"))
            {
                Debug.Log("set up option by remove x: " + rightAnswer);
                tempRightAnswer = rightAnswer.Replace("x", String.Empty);
            }
            // Difficulty 5 excludes the right step's number whichever sign it had, so neither "+3"
            // nor "x3" can appear as a distractor when the answer is "x3".
            int rightAnswerInt = int.Parse(tempRightAnswer);
            // to calculate the random answer, it will also be the list for the initial arrangement
            // assign random value
            int loopIndex = 0;
            bool reloop = false;
            do
            {
                reloop = false;
                // Draws from 1 to 10, keeping three distinct values that differ from the right
                // number.
                int newValue = UnityEngine.Random.Range(1, 11); // 1 ~ 10;
                // check whether it has existed in the random list;
                for (int i = 0; i < tempIntArray.Length; i++)
                {
                    //compare to the former value
                    if (newValue == tempIntArray[i] || newValue == rightAnswerInt)
                    {
                        // A repeat or a match with the right number causes another draw.
                        reloop = true;
                        break;
                    }
                }
                if (!reloop)
                {
                    tempIntArray[loopIndex] = newValue;
                    loopIndex++;
                }
            }
            // for eliminating dup
            while (loopIndex < 3);

            // we get the list, each one is randomly addition or multiplication
            for (int i = 0; i < tempStringArray.Length; i++)
            {
                // Range(0, 5) gives 0 to 4, so each distractor is "+" with a chance of 4 in 5 and
                // "x" otherwise.
                int additionOrMultiplication = UnityEngine.Random.Range(0, 5);
                if (additionOrMultiplication < 4)
                    tempStringArray[i] = "+" + tempIntArray[i];
                else
                    tempStringArray[i] = "x" + tempIntArray[i];
            }

        }
        // All three entries are filled for difficulties 1 to 5.
        return tempStringArray;
    }

    /// <summary>
    /// Returns an addition step from 1 to 10, or a multiplier from 2 to 5, depending on the flag.
    /// </summary>
    private int ReturnRandomNumber(bool in_isAdd)
    {
        int randomNumber = 0;

        if (in_isAdd)
        {
            randomNumber = UnityEngine.Random.Range(1, 11);
        }
        else
        {
            // The exclusive maximum of 6 makes the largest multiplier 5.
            randomNumber = UnityEngine.Random.Range(2, 6);
        }

        return randomNumber;
    }

    /// <summary>
    /// Puts the board back to its starting state before a question. It clears the user answer,
    /// restores slots, moves options off screen, hides workers and effects, shuffles option anchors
    /// and covers the board.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        // Both slot references are cleared. The setup methods set slot1Object, and slot2Object
        // only for two-gap questions, which is what the submit animation checks.
        slot1Object = null;
        slot2Object = null;
        // -1 stands for no numeric answer chosen yet.
        userAnswerIntValue = -1;
        userAnswerIsAdd = false;
        userAnswerString = String.Empty;
        // Euler angles (0,0,0) give the identity rotation, used to straighten slots that were
        // tilted.
        Quaternion rotation = Quaternion.Euler(0f, 0f, 0f);
        // questions
        for (int i = 0; i < displaySlotValueArray.Length; i++)
        {
            // questions default position
            displaySlotValueArray[i] = String.Empty;
            // Restores the positions cached in OnStart.
            displaySlotObjectArray[i].transform.localPosition = initialSlotObjectPosition[i];
            // The rotation tween is disabled before the rotation is reset, so the tween cannot
            // override the reset value.
            displaySlotObjectArray[i].GetComponent<TweenRotation>().enabled = false;
            displaySlotObjectArray[i].transform.localRotation = rotation; // identity;
        }

        // Options move off screen here and come back in the intro coroutine.
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            // options out 
            optionScriptArray[i].ResetOptionOutScreen();
        }

        // Pattern labels show "?" until an answer is submitted.
        for (int i = 0; i < patternLabelObjectArray.Length; i++)
        {
            this.patternLabelObjectArray[i].GetComponent<UILabel>().text = "?";
        }

        // The answer slot is empty until the submit animation writes the chosen option into it.
        answerSlotLabelObject.GetComponent<UILabel>().text = String.Empty;

        // hide
        this.worker1Object.SetActive(false);
        // Workers are hidden here and become active again in the intro coroutines.
        this.worker2Object.SetActive(false);
        this.fixingParticle1.SetActive(false);
        this.fixingParticle2.SetActive(false);

        // Must run before SetUpRandomAnswer, which reads the new arrangement.
        RandomizeOptionArrangement();

        // Full-size visible cover; the intro coroutine shrinks it to zero to reveal the new board.
        this.blackCoverSpriteObject.transform.localScale = Vector3.one;
        this.blackCoverSpriteObject.SetActive(true);
    }

    /// <summary>
    /// Clears the chosen answer and brings every option back on screen, clickable again, for
    /// another try.
    /// </summary>
    private void ResetQuestionForTutorial()
    {
        // Only the answer string is cleared; the numeric value and the add flag keep their last
        // values.
        userAnswerString = String.Empty;
        answerSlotLabelObject.GetComponent<UILabel>().text = String.Empty;

        // put options in
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            // options out 
            optionScriptArray[i].ResetOptionOutScreen();
            // Each option is reset off screen before being put back in, so it always enters from
            // the same starting state.
            optionScriptArray[i].PutOptionInScreen();
            // Colliders are re-enabled because OffAllOptions disables them on every submit.
            optionScriptArray[i].OnOffCollider(true);
        }
    }

    /// <summary>
    /// Disables every option's collider so no further clicks register; ResetQuestionForTutorial
    /// turns them back on.
    /// </summary>
    private void OffAllOptions()
    {
        // options out 
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i].OnOffCollider(false);
        }
    }

    /// <summary>
    /// Plays a clip on the given source, either looping or as a one-shot.
    /// </summary>
    private void PlayFeedbackAudio(AudioSource in_audioSource, AudioClip in_clip, bool in_isLoop)
    {
        // A looping sound is assigned as the source's clip so that Stop can end it later, as the
        // submit animation does after the repairs.
        if (in_isLoop)
        {
            in_audioSource.clip = in_clip;
            in_audioSource.loop = in_isLoop;
            in_audioSource.Play();
        }
        else
        {
            // loop is cleared before the one-shot; PlayOneShot does not replace the clip already
            // assigned to the source.
            in_audioSource.loop = in_isLoop;
            in_audioSource.PlayOneShot(in_clip);
        }
    }

    /// <summary>
    /// Gives the difficulty as an integer for the current mode.
    /// </summary>
    private int ReturnCurrentDifficulty()
    {
        if (GameSetting.IsNormalGameMode())
        {
            // Normal mode stores the difficulty as a string and parses it, so "2" gives 2.
            return int.Parse(GetPlayerCurrentDifficulty());
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Adaptive mode asks the manager, which can change the difficulty between questions.
            return AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
        }
        else
        {
            // Any other mode is treated as difficulty 1.
            return 1;
        }
    }

    //
    // ========================================== for animation
    //

    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        // Reveals the board for the tutorial: the cover shrinks, then only worker 1 walks in, and
        // options are not brought on screen here.
        Debug.Log("run animation of initializing tutorial question");
        // The cover shrinks over 0.3 seconds; the 0.5 second wait lets the tween finish before the
        // cover is deactivated.
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);
        this.worker1Object.SetActive(true);
        // The tutorial always has one gap, so only one worker appears.
        this.worker1ScriptClass.WalkInLeftScreen();
    }

    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");
        // Tutorial submissions only wait briefly; no result is recorded here.
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Reveals a real question: the cover shrinks, the workers enter, the options slide in, then
    /// adaptive mode is told the question is ready and the hints start.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        // Same 0.3 second shrink and 0.5 second wait as the tutorial intro.
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);
        this.worker1Object.SetActive(true);
        this.worker1ScriptClass.WalkInLeftScreen();
        // The second worker appears only at the two-gap difficulties 2, 4 and 5.
        if (ReturnCurrentDifficulty() == 2 || ReturnCurrentDifficulty() == 4 || ReturnCurrentDifficulty() == 5)
        {
            this.worker2Object.SetActive(true);
            this.worker2ScriptClass.WalkInLeftScreen();
        }
        // A short pause so the workers start walking before the options arrive.
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            // options in 
            optionScriptArray[i].PutOptionInScreen();
        }
        // Sent only after the options are on screen, so the manager starts the question once it
        // can be answered.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
        // The hint scaling and the pre-motion hand are started last; OnAnswerSubmitted switches
        // them off again.
        this.gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
        this.gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), true);
    }

    /// <summary>
    /// Plays the result of an answer. Workers fill the gaps using the chosen step, the result is
    /// judged, the answer is recorded and the next step is chosen for normal mode.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer");

        // Collects the correctness, question id and answer string for AddUserAnswerIntoList.
        JsonAnswer userAnswer = new JsonAnswer();
        // A short pause before the options leave the screen.
        yield return new WaitForSeconds(0.1f);
        // options out 
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i].ResetOptionOutScreen();
        }
        // The chosen step is shown in the answer slot and in every pattern label.
        answerSlotLabelObject.GetComponent<UILabel>().text = userAnswerString;

        for (int i = 0; i < patternLabelObjectArray.Length; i++)
        {
            this.patternLabelObjectArray[i].GetComponent<UILabel>().text = userAnswerString;
        }
        // worker do the solving
        worker1ScriptClass.WalkAndFixSlot(emptySlotID1);
        // Waits about a second before the gap is filled, so the fill follows the worker's walk.
        yield return new WaitForSeconds(1f);
        // -1 is replaced below by the left neighbour's value combined with the chosen step.
        int slot1TempAnswer = -1;
        if (userAnswerIsAdd)
        {
            // Uses the value just left of the gap. For example, values 2,4,?,8,10 with a gap at 2
            // and the option +2 give 4 + 2 = 6.
            slot1TempAnswer = int.Parse(displaySlotValueArray[emptySlotID1 - 1]) + userAnswerIntValue;
        }
        else
        {
            slot1TempAnswer = int.Parse(displaySlotValueArray[emptySlotID1 - 1]) * userAnswerIntValue;
        }
        // The particle goes to the cached slot position, not the slot's current one.
        fixingParticle1.transform.localPosition = initialSlotObjectPosition[emptySlotID1];
        this.fixingParticle1.SetActive(true);
        this.fixingParticle1.GetComponent<ParticleSystem>().Play();
        // The repair sound loops until workerAudioSource1.Stop runs after the 3 second wait.
        PlayFeedbackAudio(workerAudioSource1, fixingBridgeAudio, true);
        // The filled slot shows what the chosen step produces, even if that is wrong; for example,
        // x3 on a left neighbour of 4 shows 12.
        displaySlotObjectArray[emptySlotID1].SetActive(true);
        displayLabelObjectArray[emptySlotID1].SetActive(true);
        displayLabelObjectArray[emptySlotID1].GetComponent<UILabel>().text = slot1TempAnswer.ToString();
        // slot2Object is set only by the two-gap setup, so one-gap questions skip this block.
        if (slot2Object != null)
        {
            yield return new WaitForSeconds(1f);

            // Worker 2 starts one second after the first gap is filled.
            worker2ScriptClass.WalkAndFixSlot(emptySlotID2);
            yield return new WaitForSeconds(1f);
            int slot2TempAnswer = -1;
            if (userAnswerIsAdd)
            {
                // Reads the left neighbour's original value from displaySlotValueArray, not the
                // number just written into the first gap. For example, gaps {1,2} over 2,?,?,8,10
                // with +2 fill the second gap with 4 + 2 = 6.
                slot2TempAnswer = int.Parse(displaySlotValueArray[emptySlotID2 - 1]) + userAnswerIntValue;
            }
            else
            {
                slot2TempAnswer = int.Parse(displaySlotValueArray[emptySlotID2 - 1]) * userAnswerIntValue;
            }
            // Second repair particle at the cached position of the second gap; no second repair
            // sound is started.
            fixingParticle2.transform.localPosition = initialSlotObjectPosition[emptySlotID2];
            this.fixingParticle2.SetActive(true);
            // Play is called after activation so the burst starts from the beginning.
            this.fixingParticle2.GetComponent<ParticleSystem>().Play();
            displaySlotObjectArray[emptySlotID2].SetActive(true);
            displayLabelObjectArray[emptySlotID2].SetActive(true);
            displayLabelObjectArray[emptySlotID2].GetComponent<UILabel>().text = slot2TempAnswer.ToString();
        }
        // Gives the repairs time to finish before the result is judged and the loop sound is
        // stopped.
        yield return new WaitForSeconds(3f);
        // Stops the looping repair sound started above.
        workerAudioSource1.Stop();
        // check answer and show correct panel
        if (isCorrect)
        {
            // Correct: the active workers play the success walk, then the win sound, then the
            // correct feedback.
            this.worker1ScriptClass.TestWalkingSuccess();
            // Worker 2 reacts only at the difficulties where it was brought on.
            if (ReturnCurrentDifficulty() == 2 || ReturnCurrentDifficulty() == 4 || ReturnCurrentDifficulty() == 5)
            {
                this.worker2ScriptClass.TestWalkingSuccess();
            }
            yield return new WaitForSeconds(1f);
            // The win sound plays one second after the walk starts.
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            // The correct count is raised only on this branch.
            IncreaseUserCorrectCount();
            // "1" marks a correct answer in the recorded result.
            userAnswer.correct = "1";
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            // Wrong: each worker gets its gap index and slot object for the fail animation.
            this.worker1ScriptClass.TestWalkingFail(emptySlotID1, this.displaySlotObjectArray[emptySlotID1]);
            if (ReturnCurrentDifficulty() == 2 || ReturnCurrentDifficulty() == 4 || ReturnCurrentDifficulty() == 5)
            {
                this.worker2ScriptClass.TestWalkingFail(emptySlotID2, this.displaySlotObjectArray[emptySlotID2]);
            }
            yield return new WaitForSeconds(1f);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
            // "0" marks a wrong answer.
            userAnswer.correct = "0";
            ShowWrong();
            yield return new WaitForSeconds(1.5f);
            // The correct-answer panel filled in SetUpRealQuestion slides in after the wrong
            // feedback.
            this.answerDisplayScript.PlayCorrectPanelIn();
            yield return new WaitForSeconds(0.5f);
            // The water drop plays as a one-shot on the source whose repair loop was already
            // stopped.
            PlayFeedbackAudio(workerAudioSource1, waterDropAudio, false);
            yield return new WaitForSeconds(2.5f);
            // The panel stays up for about 2.5 seconds before sliding out.
            this.answerDisplayScript.PlayCorrectPanelOut();
        }
        // Normal mode then waits a fixed 1.5 seconds, while adaptive mode waits for the manager's
        // feedback animation.
        yield return new WaitForSeconds(0.2f);
        // Both modes need the feedback to finish before the board is covered.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Wait until the feedback animation are completed (correct star or wrong cat)
            do
            {
                // Checks once per frame until the feedback controller reports that its animation
                // has stopped.
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }
        // stat logging ==============================
        yield return new WaitForSeconds(.1f);

        // The answer is recorded in both modes, before the board is covered.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        // Adds this result to the base class list of user answers.
        AddUserAnswerIntoList(userAnswer);
        // play animation for next set of question
        blackCoverSpriteObject.SetActive(true);
        // The 0.3 second wait after this lets the tween finish.
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);
        yield return new WaitForSeconds(0.3f);

        // Counts answered questions in this class only.
        ownQuestionIndex++;

        // Uses the id and answer just recorded, so the progress bar matches the stored result.
        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode moves on here; in adaptive mode the manager calls InitializeQuestion
        // through the callbacks set in SetUpGame.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);

            // The score update is awaited before any end-or-continue decision.
            yield return StartCoroutine(UpdateUserScore());

            yield return new WaitForSeconds(0.2f);
            
            // In accuracy mode a wrong answer ends the game and clears the correct count.
            if(!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                // The correct count is cleared before EndGame is called.
                ResetUserCorrectCount();
                EndGame();
            }
            else
            {
                // Any other result goes on to the next question, which comes back through
                // RunNextQuestionAnimation.
                NextQuestion();
            }
        }
    }

    /// <summary>
    /// Waits one frame and does nothing more.
    /// </summary>
    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        // Returning null resumes the coroutine on the next frame.
        yield return null;
    }


    /// <summary>
    /// Only writes a log line.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }

    /// <summary>
    /// Top-level JSON wrapper; its data is what GetQuestionResponseData returns.
    /// </summary>
    public class JsonResponse_P249 : JsonResponse
    {
        /// <summary>
        /// Holds the questions in the layout used by both modes.
        /// </summary>
        public ResponseData_P249 data { get; set; }
    }

    /// <summary>
    /// Response payload with two layouts: a flat list for normal mode and difficulty groups for
    /// adaptive mode.
    /// </summary>
    public class ResponseData_P249 : ResponseData
    {
        /// <summary>
        /// Indexed directly by the base question index in normal mode.
        /// </summary>
        public List<ResponseQuestion_P249> questions { get; set; }

        // for adaptive learning mode, questions are grouped by difficulty level in the response json
        public List<ResponseQuestion_P249_Question> all_questions { get; set; }
    }

    // One difficulty level's group of questions in the json data
    public class ResponseQuestion_P249_Question
    {
        /// <summary>
        /// Compared as a string in GetQuestions and parsed as an integer in
        /// DeserializeObjectFromJson, so it must be a plain number.
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P249> questions { get; set; }
    }

    /// <summary>
    /// One sequence question; the answer field holds the step, such as "+2" or "x3".
    /// </summary>
    public class ResponseQuestion_P249 : ResponseQuestion
    {
        /// <summary>
        /// The five sequence values, written to display slots 0 to 4 in order. They must parse as
        /// integers whenever they sit just left of a gap.
        /// </summary>
        public string question_object1;
        public string question_object2;
        public string question_object3;
        public string question_object4;
        public string question_object5;
    }


}
