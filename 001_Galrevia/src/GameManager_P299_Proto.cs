/*
 * Runs a counting round where twelve slots are filled with creatures of three different kinds and
 * the player reports how many of the asked kind are shown. The question's answer, question_param_1
 * and question_param_2 give the three counts. Questions come from parsed JSON (a flat list in
 * normal mode, lists grouped by difficulty in adaptive mode), from a five-item dummy list, or from
 * a fixed tutorial question, and GetCurrentQuestion chooses among them. InitializeQuestion clears
 * the old board and stores random kinds and slot order in shared fields;
 * RunAnimationOfInitializingQuestion then reads those fields after a half-second delay to spawn
 * creatures and start the voice-over. Submission compares the stored answer with the answer field,
 * plays feedback, records the result and, in normal mode, goes on or ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

/// <summary>
/// Subclass of GameManager_ZapZapMath that fills in its question, tutorial and submit hooks; the
/// fields shared across these calls are declared further down, after the nested JSON types.
/// </summary>
public class GameManager_P299_Proto : GameManager_ZapZapMath
{
    /// <summary>
    /// Parsed response kept for the whole session. GetCurrentQuestion and GetQuestions index into
    /// it, so DeserializeObjectFromJson must have run before any non-tutorial, non-dummy question
    /// is read.
    /// </summary>
    private JsonResponse_P299 questionData;

    /// <summary>
    /// Tutorial overlays that GoToNextTutorialStep shows one at a time by tutorialIndex; once the
    /// index runs past the last entry, the tutorial ends and real play starts.
    /// </summary>
    public System.Collections.Generic.List<GameObject> tutorialStepObjectList = new System.Collections.Generic.List<GameObject>();

    /// <summary>
    /// Filled only by GenerateDummyQuestions and read by GetCurrentQuestion when useDummyData is
    /// set, indexed by the current question index, which must therefore stay below its five
    /// entries.
    /// </summary>
    private List<ResponseQuestion_P299> dummyQuestionList;
    /// <summary>
    /// Next tutorial step to show. GoToNextTutorialStep reads it and then increments it,
    /// ProceedToGameTutorial resets it to 0, and the tutorial submit path pins it back to 1.
    /// </summary>
    private int tutorialIndex = 0;

    /// <summary>
    /// Parses the whole response into questionData. In adaptive mode it also hands the data to
    /// AdaptiveLearningManager when online, and it always reports how many questions each
    /// difficulty group holds.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P299>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            // Maps numeric difficulty to the size of its question group; for example, groups "1"
            // with 4 questions and "2" with 6 give {1: 4, 2: 6}. A difficulty that int.Parse
            // cannot read throws FormatException, and a difficulty that appears twice makes
            // Dictionary.Add throw ArgumentException.
            var questionDict = new Dictionary<int, int>();
            var count = questionData.data.all_questions.Count;
            for (int i = 0; i < count; i++)
            {
                questionDict.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(questionDict);
        }
    }

    /// <summary>
    /// Linear search for the group whose difficulty text equals the argument exactly; returns that
    /// group's list, or null when no group matches. The caller passes level.ToString(), so a group
    /// stored as "3" matches level 3 but one stored as " 3" or "03" does not.
    /// </summary>
    private List<ResponseQuestion_P299> GetQuestions(string difficulty)
    {
        var count = questionData.data.all_questions.Count;
        for (int i = 0; i < count; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }
        return null;
    }

    /// <summary>
    /// Gives the base class the parsed data object; it stays null until DeserializeObjectFromJson
    /// has run.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Chooses the question source by game state. The tutorial always gets the fixed question at
    /// the end. Otherwise, dummy data reads dummyQuestionList, normal mode indexes the flat
    /// questions list by the base class's question index, and adaptive mode indexes the current
    /// difficulty's group by the manager's own index. If neither mode check passes, the fixed
    /// question is returned as well.
    /// </summary>
    protected ResponseQuestion_P299 GetCurrentQuestion()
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
                    // Adaptive mode ignores GetCurrentQuestionIndex; both the difficulty and the
                    // position inside that difficulty's list come from AdaptiveLearningManager.
                    var level = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    var questions = GetQuestions(level.ToString());
                    var questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[questionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // Fixed question has 3 of the asked kind, 2 of the second kind and 4 of the third, so 9
        // creatures are visible and the last 3 slots get hidden fill-ins.
        return new ResponseQuestion_P299() { question = "3", question_param_1 = "2", question_param_2 = "4", answer = "3", difficulty = "1" };
    }


    /// <summary>
    /// One-time scene setup. It clears the count, starts the music and marks the first question as
    /// the intro, so RunAnimationOfInitializingQuestion routes its audio through RunIntroAudio.
    /// Question-audio replay stays disabled until a board has been built.
    /// </summary>
    protected override void OnStart()
    {
        answer = 0;
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isIntro = true;
        isAbleQuestionAudio = false;

        // The chained assignment sets manager on the TapAnimal_Proto of all four creature prefabs
        // to this game manager; every creature spawned for a question is instantiated from one of
        // these four prefabs.
        bearprefab.GetComponent<TapAnimal_Proto>().manager = rabbitprefab.GetComponent<TapAnimal_Proto>().manager = lionprefab.GetComponent<TapAnimal_Proto>().manager = alienprefab.GetComponent<TapAnimal_Proto>().manager = this;

        // Both voice-over helpers are initialized here, before any question audio or number
        // voice-over can be requested.
        numberStatementVO.Initialize();

        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
    }

    /// <summary>
    /// In adaptive mode both the new-question and the replay callbacks rebuild the board through
    /// InitializeQuestion. That method then reads the manager's current difficulty and index
    /// through GetCurrentQuestion.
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

    /// <summary>
    /// With the hint button on in normal mode, the hint animation is shown and the game starts at
    /// once; in any other case this override only runs the base version.
    /// </summary>
    protected override void OnGameReady()
    {
        base.OnGameReady();

        if (showHintButton)
        {
            if (GameSetting.IsNormalGameMode())
            {
                UiManager_ZapZapMath.Instance.ShowHintAnimation();
                StartGame();
            }
        }

    }

    /// <summary>
    /// Every start of play builds the first board.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }

    /// <summary>
    /// Resets the board, picks the question's layout at random and hands off to
    /// RunAnimationOfInitializingQuestion, which spawns the creatures after a delay. It writes the
    /// shared fields selectedprefab1 to selectedprefab3, correctprefab and random1 to random12;
    /// both the coroutine and the submit path read these fields.
    /// </summary>
    protected override void InitializeQuestion()
    {
        // Hides every digit that Anim_Numbers showed for the previous question.
        foreach (Transform child in numbers_Obj.transform.GetChild(0).GetChild(0))
        {
            child.gameObject.SetActive(false);
        }

        // In proto mode the selector is collapsed to zero scale and put back at x = 60, which
        // Anim_Numbers and OnClickAnimal map to the number 1, since (60 + 27) / 87 = 1.
        if (proto)
        {
            selectorscale.transform.localScale = new Vector3(0f, 0f, 0f);
            selectorscale.transform.localPosition = new Vector3(60f, 1f, 0f);
        }

        // The player's count starts over at zero; submission compares this field with the
        // question's answer.
        answer = 0;

        lionui.SetActive(false);
        rabbitui.SetActive(false);
        bearui.SetActive(false);
        alienui.SetActive(false);

        // Re-enabled here because RunAnimationOfSubmittingAnswer disables it on every submit.
        submitcollider.enabled = true;

        // UnityEngine.Random.Range with ints excludes the upper bound, so each draw is 1 to 4. The
        // do-while loops redraw until all three differ: random is the asked kind, and random2 and
        // random3 are the two other kinds shown.
        int random = UnityEngine.Random.Range(1, 5);
        do
        {
            random2 = UnityEngine.Random.Range(1, 5);
        }
        while (random == random2);
        do
        {
            random3 = UnityEngine.Random.Range(1, 5);
        }
        while (random3 == random || random3 == random2);

        // Kind codes are 1 bear, 2 rabbit, 3 lion and 4 alien. The asked kind also decides the
        // on-screen icon, the prefab used for the answer reveal and the localized question text.
        if (random == 1)
        {
            selectedprefab1 = bearprefab;
            bearui.SetActive(true);
            correctprefab = showcorrectbear;
            howmanycreaturelabel.text = GameSetting.GetLocalizedString("How many orange bears are there?");
        }
        if (random == 2)
        {
            selectedprefab1 = rabbitprefab;
            rabbitui.SetActive(true);
            correctprefab = showcorrectrabbit;
            howmanycreaturelabel.text = GameSetting.GetLocalizedString("How many purple rabbits are there?");
        }
        if (random == 3)
        {
            selectedprefab1 = lionprefab;
            lionui.SetActive(true);
            correctprefab = showcorrectlion;
            howmanycreaturelabel.text = GameSetting.GetLocalizedString("How many yellow lions are there?");
        }
        if (random == 4)
        {
            selectedprefab1 = alienprefab;
            alienui.SetActive(true);
            correctprefab = showcorrectalien;
            howmanycreaturelabel.text = GameSetting.GetLocalizedString("How many green creatures are there?");
        }
        // The second and third kinds are turned into prefabs now because random2 and random3 are
        // overwritten just below with slot numbers.
        if (random2 == 1)
        {
            selectedprefab2 = bearprefab;
        }
        if (random2 == 2)
        {
            selectedprefab2 = rabbitprefab;
        }
        if (random2 == 3)
        {
            selectedprefab2 = lionprefab;
        }
        if (random2 == 4)
        {
            selectedprefab2 = alienprefab;
        }
        if (random3 == 1)
        {
            selectedprefab3 = bearprefab;
        }
        if (random3 == 2)
        {
            selectedprefab3 = rabbitprefab;
        }
        if (random3 == 3)
        {
            selectedprefab3 = lionprefab;
        }
        if (random3 == 4)
        {
            selectedprefab3 = alienprefab;
        }

        // Draws random1 to random12 as a shuffle of 1 to 12 by rejection: each draw repeats until
        // it differs from all earlier ones. Each value names a slot in aliens, used as
        // aliens[value - 1], so the k-th creature spawned goes to slot random k and no slot is
        // used twice. The last draw succeeds with only a 1 in 12 chance per try, so it may loop
        // several times.
        random1 = UnityEngine.Random.Range(1, 13);
        do
        {
            random2 = UnityEngine.Random.Range(1, 13);
        }
        while (random1 == random2);
        do
        {
            random3 = UnityEngine.Random.Range(1, 13);
        }
        while (random3 == random1 || random3 == random2);
        do
        {
            random4 = UnityEngine.Random.Range(1, 13);
        }
        while (random4 == random1 || random4 == random2 || random4 == random3);
        do
        {
            random5 = UnityEngine.Random.Range(1, 13);
        }
        while (random5 == random1 || random5 == random2 || random5 == random3 || random5 == random4);
        do
        {
            random6 = UnityEngine.Random.Range(1, 13);
        }
        while (random6 == random1 || random6 == random2 || random6 == random3 || random6 == random4 || random6 == random5);
        do
        {
            random7 = UnityEngine.Random.Range(1, 13);
        }
        while (random7 == random1 || random7 == random2 || random7 == random3 || random7 == random4 || random7 == random5 || random7 == random6);
        do
        {
            random8 = UnityEngine.Random.Range(1, 13);
        }
        while (random8 == random1 || random8 == random2 || random8 == random3 || random8 == random4 || random8 == random5 || random8 == random6 || random8 == random7);
        do
        {
            random9 = UnityEngine.Random.Range(1, 13);
        }
        while (random9 == random1 || random9 == random2 || random9 == random3 || random9 == random4 || random9 == random5 || random9 == random6 || random9 == random7 || random9 == random8);
        do
        {
            random10 = UnityEngine.Random.Range(1, 13);
        }
        while (random10 == random1 || random10 == random2 || random10 == random3 || random10 == random4 || random10 == random5 || random10 == random6 || random10 == random7 || random10 == random8 || random10 == random9);
        do
        {
            random11 = UnityEngine.Random.Range(1, 13);
        }
        while (random11 == random1 || random11 == random2 || random11 == random3 || random11 == random4 || random11 == random5 || random11 == random6 || random11 == random7 || random11 == random8 || random11 == random9 || random11 == random10);
        do
        {
            random12 = UnityEngine.Random.Range(1, 13);
        }
        while (random12 == random1 || random12 == random2 || random12 == random3 || random12 == random4 || random12 == random5 || random12 == random6 || random12 == random7 || random12 == random8 || random12 == random9 || random12 == random10 || random12 == random11);

        // Clears the previous board. It reactivates the tracked creatures, destroys whatever is
        // parented under each slot, destroys the answer-reveal clones, and empties both lists so
        // the coroutine rebuilds them from index 0.
        foreach (TapAnimal_Proto child in animals)
        {
            child.gameObject.SetActive(true);
        }

        foreach (GameObject child in aliens)
        {
            NGUITools.DestroyChildren(child.transform);
        }

        foreach (GameObject child in showcorrectanimals)
        {
            Destroy(child); ;
        }

        showcorrectanimals.Clear();
        animals.Clear();

        // Spawning is deferred to the coroutine; until it runs, animals and showcorrectanimals
        // stay empty.
        StartCoroutine(RunAnimationOfInitializingQuestion());
    }


    /// <summary>
    /// Builds a board and, while the status is TUTORIAL, shows tutorial step 0; in that status
    /// GetCurrentQuestion supplies the fixed question and tutorialIndex ends at 1.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        InitializeQuestion();
        tutorialIndex = 0;
        GoToNextTutorialStep();
    }

    protected override void ProceedToPlayingGame()
    {
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {
    }

    /// <summary>
    /// Submission runs as a coroutine because its feedback waits on timers and, in adaptive mode,
    /// on the feedback controller.
    /// </summary>
    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    /// <summary>
    /// Moving to the next question rebuilds the whole board with a new random layout.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }

    /// <summary>
    /// Builds five fixed questions with difficulties 1 to 5. In each, question is the count of the
    /// asked kind and the two params are the counts of the other two kinds. Their totals are 9, 9,
    /// 12, 11 and 12, all within the twelve slots.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P299>();

        ResponseQuestion_P299 dQuestion;
        dQuestion = new ResponseQuestion_P299();
        dQuestion.id = "1";
        dQuestion.question = "3";
        dQuestion.question_param_1 = "2";
        dQuestion.question_param_2 = "4";
        dQuestion.difficulty = "1";
        dummyQuestionList.Add(dQuestion);

        dQuestion = new ResponseQuestion_P299();
        dQuestion.id = "2";
        dQuestion.question = "6";
        dQuestion.question_param_1 = "1";
        dQuestion.question_param_2 = "2";
        dQuestion.difficulty = "2";
        dummyQuestionList.Add(dQuestion);

        dQuestion = new ResponseQuestion_P299();
        dQuestion.id = "3";
        dQuestion.question = "2";
        dQuestion.question_param_1 = "4";
        dQuestion.question_param_2 = "6";
        dQuestion.difficulty = "3";
        dummyQuestionList.Add(dQuestion);

        dQuestion = new ResponseQuestion_P299();
        dQuestion.id = "4";
        dQuestion.question = "7";
        dQuestion.question_param_1 = "1";
        dQuestion.question_param_2 = "3";
        dQuestion.difficulty = "4";
        dummyQuestionList.Add(dQuestion);

        dQuestion = new ResponseQuestion_P299();
        dQuestion.id = "5";
        dQuestion.question = "5";
        dQuestion.question_param_1 = "5";
        dQuestion.question_param_2 = "2";
        dQuestion.difficulty = "5";
        dummyQuestionList.Add(dQuestion);
        // Each answer is the count of the asked kind, the question itself.
        dummyQuestionList.ForEach(q => q.answer = q.question);
    }

    #region From ZapZap Master 1

    /// <summary>
    /// JSON shape for this game: data holds a flat questions list, read in normal mode, and
    /// all_questions grouped by difficulty, read in adaptive mode.
    /// </summary>
    public class JsonResponse_P299 : JsonResponse
    {
        public ResponseData_P299 data
        {
            get; set;
        }
    }

    public class ResponseData_P299 : ResponseData
    {
        public List<ResponseQuestion_P299> questions
        {
            get; set;
        }
        public List<ResponseQuestion_P299_Question> all_questions
        {
            get; set;
        }
    }

    /// <summary>
    /// One difficulty group; its difficulty is kept as text and parsed to int only when totals are
    /// reported to the adaptive manager.
    /// </summary>
    public class ResponseQuestion_P299_Question
    {
        public string difficulty
        {
            get; set;
        }
        public List<ResponseQuestion_P299> questions
        {
            get; set;
        }
    }

    /// <summary>
    /// question_param_1 and question_param_2 are the counts of the second and third kinds shown
    /// beside the answer count of the asked kind. All three are strings and pass through int.Parse
    /// when the board is built.
    /// </summary>
    public class ResponseQuestion_P299 : ResponseQuestion
    {
        public string question_param_1;
        public string question_param_2;
    }

    #endregion From ZapZap Master 1

    private void Update()
    {
    }


    /// <summary>
    /// Turns on the selector and number display: InitializeQuestion resets the selector only when
    /// this is set, and OnClickAnimal does nothing unless it is set.
    /// </summary>
    public bool proto = false;

    public GameObject panelgame;

    public GameObject bearui, alienui, rabbitui, lionui;
    /// <summary>
    /// Template prefabs, one per kind; each question clones three of them into the slots.
    /// </summary>
    public GameObject bearprefab, rabbitprefab, lionprefab, alienprefab;
    /// <summary>
    /// Reveal prefabs, one per kind; correctprefab is set to one of these, and its clones fill the
    /// correct-answer display.
    /// </summary>
    public GameObject showcorrectbear, showcorrectrabbit, showcorrectlion, showcorrectalien;
    /// <summary>
    /// Set per question: selectedprefab1 is the asked kind, selectedprefab2 and selectedprefab3 are
    /// the other two, and correctprefab is the asked kind's reveal prefab. RunQuestionAudio
    /// compares correctprefab with the four reveal prefabs to pick its voice-over.
    /// </summary>
    public GameObject selectedprefab1, selectedprefab2, selectedprefab3, correctprefab;

    public GameObject alienhide1, alienhide2, alienhide3, alienhide4, alienhide5;
    public GameObject fieldalien1, fieldalien2, fieldalien3, fieldalien4, fieldalien5;

    /// <summary>
    /// Player's current count; it is reset to 0 for each board and compared on submit with
    /// int.Parse of the question's answer.
    /// </summary>
    public int answer = 0;
    /// <summary>
    /// Its local x position encodes the selected number; see Anim_Numbers for the mapping.
    /// </summary>
    public TweenPosition selector;
    public TweenScale selectorscale;

    public CorrectAnswerDisplay correctAnsDisplay;
    public UILabel correctansnumlabel;
    public UILabel howmanycreaturelabel;
    /// <summary>
    /// random1 to random12 hold the slot numbers 1 to 12 for the current board, drawn in
    /// InitializeQuestion; the k-th creature spawned goes into aliens[random k - 1].
    /// </summary>
    private int random1;
    private int random2;
    private int random3;
    private int random4;
    private int random5;
    private int random6;
    private int random7;
    private int random8;
    private int random9;
    private int random10;
    private int random11;
    private int random12;
    /// <summary>
    /// Disabled once an answer is submitted and re-enabled by InitializeQuestion, so each board
    /// accepts one submit.
    /// </summary>
    public BoxCollider2D submitcollider;
    public BoxCollider2D resetcollider;
    /// <summary>
    /// Toggled off and on after feedback so that it activates again every time.
    /// </summary>
    public GameObject transition;
    public GameObject tutorialsuccess;

    public bool submit;
    public bool input;
    public bool playedtutorial = false;
    private Vector3 submittextup;
    private Vector3 resettextup;

    public float timer;
    public float timelimit;

    private string[] split;

    public List<GameObject> diff1Qfeedback = new List<GameObject>();
    public List<GameObject> diff2Qfeedback = new List<GameObject>();
    public List<GameObject> diff3Qfeedback = new List<GameObject>();
    public List<GameObject> diff4Qfeedback = new List<GameObject>();
    public List<GameObject> diff5Qfeedback = new List<GameObject>();
    public List<GameObject> Wrongfeedback = new List<GameObject>();
    /// <summary>
    /// The twelve slot parents, indexed with random1 to random12 minus one, so the list needs at
    /// least twelve entries.
    /// </summary>
    public List<GameObject> aliens = new List<GameObject>();
    /// <summary>
    /// Every creature spawned for the current board, hidden fill-ins included; submit animations
    /// skip entries whose GameObject is inactive.
    /// </summary>
    public List<TapAnimal_Proto> animals = new List<TapAnimal_Proto>();
    /// <summary>
    /// Index 0 is the single clone under showcorrectanimalsparent[10]; indices 1 up to 10 are one
    /// clone per asked creature, with at most ten.
    /// </summary>
    public List<GameObject> showcorrectanimals = new List<GameObject>();
    /// <summary>
    /// Needs at least eleven entries: 0 to 9 hold the per-creature reveal clones and 10 holds the
    /// extra clone made first.
    /// </summary>
    public List<GameObject> showcorrectanimalsparent = new List<GameObject>();

    /// <summary>
    /// Sorts arr[left..right] in place in ascending order, splitting at the index Partition
    /// returns. Trace for {3, 1, 2} from 0 to 2: Partition swaps to {2, 1, 3} and returns 2; the
    /// range 0 to 1 is then partitioned to {1, 2, 3} and returns 1, after which neither guard
    /// allows further recursion.
    /// </summary>
    public static void QuickSort_Recursive(int[] arr, int left, int right)
    {
        if (left < right)
        {
            int pivot = Partition(arr, left, right);

            if (pivot > 1)
            {
                QuickSort_Recursive(arr, left, pivot - 1);
            }
            if (pivot + 1 < right)
            {
                QuickSort_Recursive(arr, pivot + 1, right);
            }
        }
    }

    /// <summary>
    /// Partitions around the value first found at numbers[left]. It moves left forward past smaller
    /// values and right back past larger ones, swaps the two elements where they stop and repeats.
    /// Once left no longer lies before right, it returns right as the split index.
    /// </summary>
    public static int Partition(int[] numbers, int left, int right)
    {
        int pivot = numbers[left];
        while (true)
        {

            while (numbers[left] < pivot)
            {
                left++;
            }

            while (numbers[right] > pivot)
            {
                right--;
            }

            if (left < right)
            {
                int temp = numbers[right];
                numbers[right] = numbers[left];
                numbers[left] = temp;
                // Swapping two values equal to the pivot changes nothing, so left is advanced to
                // keep the loop from swapping the same pair forever; {2, 2} swaps once, moves left
                // to 1 and returns 1.
                if (numbers[left] == numbers[right])
                {
                    left++;
                }
            }
            else
            {
                return right;
            }
        }
    }

    /// <summary>
    /// Shows the selector's number as digit children under the first grandchild of numbers_Obj and
    /// plays their scale tween. The number is ceil((x + 27) / 87) of the selector's local x, so x =
    /// 60 gives 1, x = 100 gives 2 (127 / 87 is about 1.46) and x = 843 gives 10.
    /// </summary>
    public void Anim_Numbers()
    {
        Transform Numbers = numbers_Obj.transform.GetChild(0).GetChild(0);

        TweenScale Tweenscale = Numbers.GetComponent<TweenScale>();
        TweenAlpha TweenAlpha = Numbers.GetComponent<TweenAlpha>();

        var num = Mathf.CeilToInt((selector.transform.localPosition.x + 27) / (87)).ToString();

        Tweenscale.ResetToBeginning();
        TweenAlpha.ResetToBeginning();

        foreach (Transform child in Numbers)
        {
            child.gameObject.SetActive(false);
        }

        // Below 10, a single child is shown centred, and the child index is the digit itself.
        if (int.Parse(num) < 10)
        {
            Numbers.GetChild(int.Parse(num)).gameObject.SetActive(true);
            Numbers.GetChild(int.Parse(num)).localPosition = Vector2.zero;
        }
        else if (int.Parse(num) < 20)
        {
            // From 10 to 19, a 1 is placed on the left and the units digit on the right; 14 shows
            // child 1 at x -90 and child 4 at x 90.
            Numbers.GetChild(1).gameObject.SetActive(true);
            Numbers.GetChild(1).localPosition = new Vector2(-90, 0);

            // For 11 the right-hand digit uses child 10, because child 1 already sits on the left
            // and one transform cannot be in both places.
            if (num == "11")
            {
                Numbers.GetChild(10).gameObject.SetActive(true);
                Numbers.GetChild(10).localPosition = new Vector2(90, 0);
            }
            else
            {
                Numbers.GetChild(int.Parse(num) - 10).gameObject.SetActive(true);
                Numbers.GetChild(int.Parse(num) - 10).localPosition = new Vector2(90, 0);
            }
        }
        else
        {
            // Any number of 20 or more is drawn as a 2 followed by a 0.
            Numbers.GetChild(2).gameObject.SetActive(true);
            Numbers.GetChild(2).localPosition = new Vector2(-95, 0);
            Numbers.GetChild(0).gameObject.SetActive(true);
            Numbers.GetChild(0).localPosition = new Vector2(95, 0);
        }
        // Only the scale tween is played; the alpha tween is reset but not started here.
        Tweenscale.PlayForward();
    }

    /// <summary>
    /// Builds the board chosen by InitializeQuestion. After half a second it spawns answer
    /// creatures of the asked kind, question_param_1 of the second kind and question_param_2 of the
    /// third, each into the next slot in random1 to random12 order. It fills the remaining slots
    /// with hidden third-kind clones, so each of the twelve slots gets exactly one clone. It also
    /// creates the reveal clones used after a wrong answer, starts the jump-in animations and plays
    /// the question audio.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        // Unity's Destroy, used by InitializeQuestion, takes effect at the end of the frame; this
        // wait lets the old objects go before new clones are parented to the same slots.
        yield return new WaitForSeconds(0.5f);

        ResponseQuestion_P299 _currentQuestion = GetCurrentQuestion();

        // The first reveal clone goes under showcorrectanimalsparent[10] and is shown at once; it
        // takes index 0 of showcorrectanimals, so the per-creature clones added below land at
        // indices 1 and up.
        GameObject temp = Instantiate(correctprefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        temp.transform.transform.parent = showcorrectanimalsparent[10].transform;

        temp.transform.localPosition = new Vector3(0, 0, 0);
        temp.transform.localScale = new Vector3(1, 1, 1);
        temp.transform.localRotation = Quaternion.Euler(0, 0, 0);

        showcorrectanimals.Add(temp);
        showcorrectanimals[0].SetActive(true);

        // Positions 1 to answer hold the asked kind, and the k-th goes into slot random k. For k
        // up to 10 a reveal clone is also placed under showcorrectanimalsparent[k - 1], so answers
        // of 11 or 12 still get only ten. Values of x past 12 match no branch and spawn nothing.
        for (int x = 1; x <= int.Parse(_currentQuestion.answer); x++)
        {
            if (x == 1)
            {
                GameObject temp1 = Instantiate(selectedprefab1, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp1.transform.transform.parent = aliens[random1 - 1].transform;

                temp1.transform.localPosition = new Vector3(0, 0, 0);
                temp1.transform.localScale = new Vector3(1, 1, 1);
                temp1.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp1.GetComponent<TapAnimal_Proto>());

                temp1 = Instantiate(correctprefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp1.transform.transform.parent = showcorrectanimalsparent[0].transform;

                temp1.transform.localPosition = new Vector3(0, 0, 0);
                temp1.transform.localScale = new Vector3(1, 1, 1);
                temp1.transform.localRotation = Quaternion.Euler(0, 0, 0);

                showcorrectanimals.Add(temp1);
            }
            if (x == 2)
            {
                GameObject temp2 = Instantiate(selectedprefab1, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp2.transform.transform.parent = aliens[random2 - 1].transform;

                temp2.transform.localPosition = new Vector3(0, 0, 0);
                temp2.transform.localScale = new Vector3(1, 1, 1);
                temp2.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp2.GetComponent<TapAnimal_Proto>());

                temp2 = Instantiate(correctprefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp2.transform.transform.parent = showcorrectanimalsparent[1].transform;

                temp2.transform.localPosition = new Vector3(0, 0, 0);
                temp2.transform.localScale = new Vector3(1, 1, 1);
                temp2.transform.localRotation = Quaternion.Euler(0, 0, 0);

                showcorrectanimals.Add(temp2);
            }
            if (x == 3)
            {
                GameObject temp3 = Instantiate(selectedprefab1, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp3.transform.transform.parent = aliens[random3- 1].transform;

                temp3.transform.localPosition = new Vector3(0, 0, 0);
                temp3.transform.localScale = new Vector3(1, 1, 1);
                temp3.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp3.GetComponent<TapAnimal_Proto>());

                temp3 = Instantiate(correctprefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp3.transform.transform.parent = showcorrectanimalsparent[2].transform;

                temp3.transform.localPosition = new Vector3(0, 0, 0);
                temp3.transform.localScale = new Vector3(1, 1, 1);
                temp3.transform.localRotation = Quaternion.Euler(0, 0, 0);

                showcorrectanimals.Add(temp3);
            }
            if (x == 4)
            {
                GameObject temp4 = Instantiate(selectedprefab1, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp4.transform.transform.parent = aliens[random4 - 1].transform;

                temp4.transform.localPosition = new Vector3(0, 0, 0);
                temp4.transform.localScale = new Vector3(1, 1, 1);
                temp4.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp4.GetComponent<TapAnimal_Proto>());

                temp4 = Instantiate(correctprefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp4.transform.transform.parent = showcorrectanimalsparent[3].transform;

                temp4.transform.localPosition = new Vector3(0, 0, 0);
                temp4.transform.localScale = new Vector3(1, 1, 1);
                temp4.transform.localRotation = Quaternion.Euler(0, 0, 0);

                showcorrectanimals.Add(temp4);
            }
            if (x == 5)
            {
                GameObject temp5 = Instantiate(selectedprefab1, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp5.transform.transform.parent = aliens[random5 - 1].transform;

                temp5.transform.localPosition = new Vector3(0, 0, 0);
                temp5.transform.localScale = new Vector3(1, 1, 1);
                temp5.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp5.GetComponent<TapAnimal_Proto>());

                temp5 = Instantiate(correctprefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp5.transform.transform.parent = showcorrectanimalsparent[4].transform;

                temp5.transform.localPosition = new Vector3(0, 0, 0);
                temp5.transform.localScale = new Vector3(1, 1, 1);
                temp5.transform.localRotation = Quaternion.Euler(0, 0, 0);

                showcorrectanimals.Add(temp5);
            }
            if (x == 6)
            {
                GameObject temp6 = Instantiate(selectedprefab1, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp6.transform.transform.parent = aliens[random6 - 1].transform;

                temp6.transform.localPosition = new Vector3(0, 0, 0);
                temp6.transform.localScale = new Vector3(1, 1, 1);
                temp6.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp6.GetComponent<TapAnimal_Proto>());

                temp6 = Instantiate(correctprefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp6.transform.transform.parent = showcorrectanimalsparent[5].transform;

                temp6.transform.localPosition = new Vector3(0, 0, 0);
                temp6.transform.localScale = new Vector3(1, 1, 1);
                temp6.transform.localRotation = Quaternion.Euler(0, 0, 0);

                showcorrectanimals.Add(temp6);
            }
            if (x == 7)
            {
                GameObject temp7 = Instantiate(selectedprefab1, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp7.transform.transform.parent = aliens[random7 - 1].transform;

                temp7.transform.localPosition = new Vector3(0, 0, 0);
                temp7.transform.localScale = new Vector3(1, 1, 1);
                temp7.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp7.GetComponent<TapAnimal_Proto>());

                temp7 = Instantiate(correctprefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp7.transform.transform.parent = showcorrectanimalsparent[6].transform;

                temp7.transform.localPosition = new Vector3(0, 0, 0);
                temp7.transform.localScale = new Vector3(1, 1, 1);
                temp7.transform.localRotation = Quaternion.Euler(0, 0, 0);

                showcorrectanimals.Add(temp7);
            }
            if (x == 8)
            {
                GameObject temp8 = Instantiate(selectedprefab1, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp8.transform.transform.parent = aliens[random8 - 1].transform;

                temp8.transform.localPosition = new Vector3(0, 0, 0);
                temp8.transform.localScale = new Vector3(1, 1, 1);
                temp8.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp8.GetComponent<TapAnimal_Proto>());

                temp8 = Instantiate(correctprefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp8.transform.transform.parent = showcorrectanimalsparent[7].transform;

                temp8.transform.localPosition = new Vector3(0, 0, 0);
                temp8.transform.localScale = new Vector3(1, 1, 1);
                temp8.transform.localRotation = Quaternion.Euler(0, 0, 0);

                showcorrectanimals.Add(temp8);
            }
            if (x == 9)
            {
                GameObject temp9 = Instantiate(selectedprefab1, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp9.transform.transform.parent = aliens[random9 - 1].transform;

                temp9.transform.localPosition = new Vector3(0, 0, 0);
                temp9.transform.localScale = new Vector3(1, 1, 1);
                temp9.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp9.GetComponent<TapAnimal_Proto>());

                temp9 = Instantiate(correctprefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp9.transform.transform.parent = showcorrectanimalsparent[8].transform;

                temp9.transform.localPosition = new Vector3(0, 0, 0);
                temp9.transform.localScale = new Vector3(1, 1, 1);
                temp9.transform.localRotation = Quaternion.Euler(0, 0, 0);

                showcorrectanimals.Add(temp9);
            }
            if (x == 10)
            {
                GameObject temp10 = Instantiate(selectedprefab1, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp10.transform.transform.parent = aliens[random10 - 1].transform;

                temp10.transform.localPosition = new Vector3(0, 0, 0);
                temp10.transform.localScale = new Vector3(1, 1, 1);
                temp10.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp10.GetComponent<TapAnimal_Proto>());

                temp10 = Instantiate(correctprefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp10.transform.transform.parent = showcorrectanimalsparent[9].transform;

                temp10.transform.localPosition = new Vector3(0, 0, 0);
                temp10.transform.localScale = new Vector3(1, 1, 1);
                temp10.transform.localRotation = Quaternion.Euler(0, 0, 0);

                showcorrectanimals.Add(temp10);
            }
            if (x == 11)
            {
                GameObject temp11 = Instantiate(selectedprefab1, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp11.transform.transform.parent = aliens[random11 - 1].transform;

                temp11.transform.localPosition = new Vector3(0, 0, 0);
                temp11.transform.localScale = new Vector3(1, 1, 1);
                temp11.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp11.GetComponent<TapAnimal_Proto>());
            }
            if (x == 12)
            {
                GameObject temp12 = Instantiate(selectedprefab1, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp12.transform.transform.parent = aliens[random12 - 1].transform;

                temp12.transform.localPosition = new Vector3(0, 0, 0);
                temp12.transform.localScale = new Vector3(1, 1, 1);
                temp12.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp12.GetComponent<TapAnimal_Proto>());
            }
        }

        // The next question_param_1 positions hold the second kind. For the tutorial question
        // (answer 3, params 2 and 4), this loop covers positions 4 and 5, the next loop 6 to 9,
        // and the fill loop 10 to 12.
        for (int x = int.Parse(_currentQuestion.answer) + 1; x <= int.Parse(_currentQuestion.answer) + int.Parse(_currentQuestion.question_param_1); x++)
        {
            if (x == 1)
            {
                GameObject temp13 = Instantiate(selectedprefab2, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp13.transform.transform.parent = aliens[random1 - 1].transform;

                temp13.transform.localPosition = new Vector3(0, 0, 0);
                temp13.transform.localScale = new Vector3(1, 1, 1);
                temp13.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp13.GetComponent<TapAnimal_Proto>());
            }
            if (x == 2)
            {
                GameObject temp14 = Instantiate(selectedprefab2, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp14.transform.transform.parent = aliens[random2 - 1].transform;

                temp14.transform.localPosition = new Vector3(0, 0, 0);
                temp14.transform.localScale = new Vector3(1, 1, 1);
                temp14.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp14.GetComponent<TapAnimal_Proto>());
            }
            if (x == 3)
            {
                GameObject temp15 = Instantiate(selectedprefab2, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp15.transform.transform.parent = aliens[random3 - 1].transform;

                temp15.transform.localPosition = new Vector3(0, 0, 0);
                temp15.transform.localScale = new Vector3(1, 1, 1);
                temp15.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp15.GetComponent<TapAnimal_Proto>());
            }
            if (x == 4)
            {
                GameObject temp16 = Instantiate(selectedprefab2, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp16.transform.transform.parent = aliens[random4 - 1].transform;

                temp16.transform.localPosition = new Vector3(0, 0, 0);
                temp16.transform.localScale = new Vector3(1, 1, 1);
                temp16.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp16.GetComponent<TapAnimal_Proto>());
            }
            if (x == 5)
            {
                GameObject temp17 = Instantiate(selectedprefab2, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp17.transform.transform.parent = aliens[random5 - 1].transform;

                temp17.transform.localPosition = new Vector3(0, 0, 0);
                temp17.transform.localScale = new Vector3(1, 1, 1);
                temp17.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp17.GetComponent<TapAnimal_Proto>());
            }
            if (x == 6)
            {
                GameObject temp18 = Instantiate(selectedprefab2, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp18.transform.transform.parent = aliens[random6 - 1].transform;

                temp18.transform.localPosition = new Vector3(0, 0, 0);
                temp18.transform.localScale = new Vector3(1, 1, 1);
                temp18.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp18.GetComponent<TapAnimal_Proto>());
            }
            if (x == 7)
            {
                GameObject temp19 = Instantiate(selectedprefab2, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp19.transform.transform.parent = aliens[random7 - 1].transform;

                temp19.transform.localPosition = new Vector3(0, 0, 0);
                temp19.transform.localScale = new Vector3(1, 1, 1);
                temp19.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp19.GetComponent<TapAnimal_Proto>());
            }
            if (x == 8)
            {
                GameObject temp20 = Instantiate(selectedprefab2, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp20.transform.transform.parent = aliens[random8 - 1].transform;

                temp20.transform.localPosition = new Vector3(0, 0, 0);
                temp20.transform.localScale = new Vector3(1, 1, 1);
                temp20.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp20.GetComponent<TapAnimal_Proto>());
            }
            if (x == 9)
            {
                GameObject temp21 = Instantiate(selectedprefab2, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp21.transform.transform.parent = aliens[random9 - 1].transform;

                temp21.transform.localPosition = new Vector3(0, 0, 0);
                temp21.transform.localScale = new Vector3(1, 1, 1);
                temp21.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp21.GetComponent<TapAnimal_Proto>());
            }
            if (x == 10)
            {
                GameObject temp22 = Instantiate(selectedprefab2, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp22.transform.transform.parent = aliens[random10 - 1].transform;

                temp22.transform.localPosition = new Vector3(0, 0, 0);
                temp22.transform.localScale = new Vector3(1, 1, 1);
                temp22.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp22.GetComponent<TapAnimal_Proto>());
            }
            if (x == 11)
            {
                GameObject temp23 = Instantiate(selectedprefab2, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp23.transform.transform.parent = aliens[random11 - 1].transform;

                temp23.transform.localPosition = new Vector3(0, 0, 0);
                temp23.transform.localScale = new Vector3(1, 1, 1);
                temp23.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp23.GetComponent<TapAnimal_Proto>());
            }
            if (x == 12)
            {
                GameObject temp24 = Instantiate(selectedprefab2, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp24.transform.transform.parent = aliens[random12 - 1].transform;

                temp24.transform.localPosition = new Vector3(0, 0, 0);
                temp24.transform.localScale = new Vector3(1, 1, 1);
                temp24.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp24.GetComponent<TapAnimal_Proto>());
            }
        }

        // The question_param_2 positions after the second kind hold the third kind.
        for (int x = int.Parse(_currentQuestion.answer) + int.Parse(_currentQuestion.question_param_1) + 1; x <= int.Parse(_currentQuestion.answer) + int.Parse(_currentQuestion.question_param_1) + int.Parse(_currentQuestion.question_param_2); x++)
        {
            if (x == 1)
            {
                GameObject temp25 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp25.transform.transform.parent = aliens[random1 - 1].transform;

                temp25.transform.localPosition = new Vector3(0, 0, 0);
                temp25.transform.localScale = new Vector3(1, 1, 1);
                temp25.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp25.GetComponent<TapAnimal_Proto>());
            }
            if (x == 2)
            {
                GameObject temp26 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp26.transform.transform.parent = aliens[random2 - 1].transform;

                temp26.transform.localPosition = new Vector3(0, 0, 0);
                temp26.transform.localScale = new Vector3(1, 1, 1);
                temp26.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp26.GetComponent<TapAnimal_Proto>());
            }
            if (x == 3)
            {
                GameObject temp27 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp27.transform.transform.parent = aliens[random3 - 1].transform;

                temp27.transform.localPosition = new Vector3(0, 0, 0);
                temp27.transform.localScale = new Vector3(1, 1, 1);
                temp27.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp27.GetComponent<TapAnimal_Proto>());
            }
            if (x == 4)
            {
                GameObject temp28 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp28.transform.transform.parent = aliens[random4 - 1].transform;

                temp28.transform.localPosition = new Vector3(0, 0, 0);
                temp28.transform.localScale = new Vector3(1, 1, 1);
                temp28.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp28.GetComponent<TapAnimal_Proto>());
            }
            if (x == 5)
            {
                GameObject temp29 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp29.transform.transform.parent = aliens[random5 - 1].transform;

                temp29.transform.localPosition = new Vector3(0, 0, 0);
                temp29.transform.localScale = new Vector3(1, 1, 1);
                temp29.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp29.GetComponent<TapAnimal_Proto>());
            }
            if (x == 6)
            {
                GameObject temp30 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp30.transform.transform.parent = aliens[random6 - 1].transform;

                temp30.transform.localPosition = new Vector3(0, 0, 0);
                temp30.transform.localScale = new Vector3(1, 1, 1);
                temp30.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp30.GetComponent<TapAnimal_Proto>());
            }
            if (x == 7)
            {
                GameObject temp31 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp31.transform.transform.parent = aliens[random7 - 1].transform;

                temp31.transform.localPosition = new Vector3(0, 0, 0);
                temp31.transform.localScale = new Vector3(1, 1, 1);
                temp31.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp31.GetComponent<TapAnimal_Proto>());
            }
            if (x == 8)
            {
                GameObject temp32 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp32.transform.transform.parent = aliens[random8 - 1].transform;

                temp32.transform.localPosition = new Vector3(0, 0, 0);
                temp32.transform.localScale = new Vector3(1, 1, 1);
                temp32.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp32.GetComponent<TapAnimal_Proto>());
            }
            if (x == 9)
            {
                GameObject temp33 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp33.transform.transform.parent = aliens[random9 - 1].transform;

                temp33.transform.localPosition = new Vector3(0, 0, 0);
                temp33.transform.localScale = new Vector3(1, 1, 1);
                temp33.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp33.GetComponent<TapAnimal_Proto>());
            }
            if (x == 10)
            {
                GameObject temp34 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp34.transform.transform.parent = aliens[random10 - 1].transform;

                temp34.transform.localPosition = new Vector3(0, 0, 0);
                temp34.transform.localScale = new Vector3(1, 1, 1);
                temp34.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp34.GetComponent<TapAnimal_Proto>());
            }
            if (x == 11)
            {
                GameObject temp35 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp35.transform.transform.parent = aliens[random11 - 1].transform;

                temp35.transform.localPosition = new Vector3(0, 0, 0);
                temp35.transform.localScale = new Vector3(1, 1, 1);
                temp35.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp35.GetComponent<TapAnimal_Proto>());
            }
            if (x == 12)
            {
                GameObject temp36 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp36.transform.transform.parent = aliens[random12 - 1].transform;

                temp36.transform.localPosition = new Vector3(0, 0, 0);
                temp36.transform.localScale = new Vector3(1, 1, 1);
                temp36.transform.localRotation = Quaternion.Euler(0, 0, 0);

                animals.Add(temp36.GetComponent<TapAnimal_Proto>());
            }
        }

        // Positions left up to 12 get third-kind clones that are made inactive at once, so every
        // slot has a child but only the counted creatures are visible; when the three counts reach
        // 12, this loop does not run.
        for (int x = int.Parse(_currentQuestion.answer) + int.Parse(_currentQuestion.question_param_1) + int.Parse(_currentQuestion.question_param_2) + 1; x <= 12; x++)
        {
            if (x == 1)
            {
                GameObject temp37 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp37.transform.transform.parent = aliens[random1 - 1].transform;

                temp37.transform.localPosition = new Vector3(0, 0, 0);
                temp37.transform.localScale = new Vector3(1, 1, 1);
                temp37.transform.localRotation = Quaternion.Euler(0, 0, 0);
                temp37.gameObject.SetActive(false);

                animals.Add(temp37.GetComponent<TapAnimal_Proto>());
            }
            if (x == 2)
            {
                GameObject temp38 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp38.transform.transform.parent = aliens[random2 - 1].transform;

                temp38.transform.localPosition = new Vector3(0, 0, 0);
                temp38.transform.localScale = new Vector3(1, 1, 1);
                temp38.transform.localRotation = Quaternion.Euler(0, 0, 0);
                temp38.gameObject.SetActive(false);

                animals.Add(temp38.GetComponent<TapAnimal_Proto>());
            }
            if (x == 3)
            {
                GameObject temp39 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp39.transform.transform.parent = aliens[random3 - 1].transform;

                temp39.transform.localPosition = new Vector3(0, 0, 0);
                temp39.transform.localScale = new Vector3(1, 1, 1);
                temp39.transform.localRotation = Quaternion.Euler(0, 0, 0);
                temp39.gameObject.SetActive(false);

                animals.Add(temp39.GetComponent<TapAnimal_Proto>());
            }
            if (x == 4)
            {
                GameObject temp40 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp40.transform.transform.parent = aliens[random4 - 1].transform;

                temp40.transform.localPosition = new Vector3(0, 0, 0);
                temp40.transform.localScale = new Vector3(1, 1, 1);
                temp40.transform.localRotation = Quaternion.Euler(0, 0, 0);
                temp40.gameObject.SetActive(false);

                animals.Add(temp40.GetComponent<TapAnimal_Proto>());
            }
            if (x == 5)
            {
                GameObject temp41 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp41.transform.transform.parent = aliens[random5 - 1].transform;

                temp41.transform.localPosition = new Vector3(0, 0, 0);
                temp41.transform.localScale = new Vector3(1, 1, 1);
                temp41.transform.localRotation = Quaternion.Euler(0, 0, 0);
                temp41.gameObject.SetActive(false);

                animals.Add(temp41.GetComponent<TapAnimal_Proto>());
            }
            if (x == 6)
            {
                GameObject temp42 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp42.transform.transform.parent = aliens[random6 - 1].transform;

                temp42.transform.localPosition = new Vector3(0, 0, 0);
                temp42.transform.localScale = new Vector3(1, 1, 1);
                temp42.transform.localRotation = Quaternion.Euler(0, 0, 0);
                temp42.gameObject.SetActive(false);

                animals.Add(temp42.GetComponent<TapAnimal_Proto>());
            }
            if (x == 7)
            {
                GameObject temp43 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp43.transform.transform.parent = aliens[random7 - 1].transform;

                temp43.transform.localPosition = new Vector3(0, 0, 0);
                temp43.transform.localScale = new Vector3(1, 1, 1);
                temp43.transform.localRotation = Quaternion.Euler(0, 0, 0);
                temp43.gameObject.SetActive(false);

                animals.Add(temp43.GetComponent<TapAnimal_Proto>());
            }
            if (x == 8)
            {
                GameObject temp44 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp44.transform.transform.parent = aliens[random8 - 1].transform;

                temp44.transform.localPosition = new Vector3(0, 0, 0);
                temp44.transform.localScale = new Vector3(1, 1, 1);
                temp44.transform.localRotation = Quaternion.Euler(0, 0, 0);
                temp44.gameObject.SetActive(false);

                animals.Add(temp44.GetComponent<TapAnimal_Proto>());
            }
            if (x == 9)
            {
                GameObject temp45 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp45.transform.transform.parent = aliens[random9 - 1].transform;

                temp45.transform.localPosition = new Vector3(0, 0, 0);
                temp45.transform.localScale = new Vector3(1, 1, 1);
                temp45.transform.localRotation = Quaternion.Euler(0, 0, 0);
                temp45.gameObject.SetActive(false);

                animals.Add(temp45.GetComponent<TapAnimal_Proto>());
            }
            if (x == 10)
            {
                GameObject temp46 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp46.transform.transform.parent = aliens[random10 - 1].transform;

                temp46.transform.localPosition = new Vector3(0, 0, 0);
                temp46.transform.localScale = new Vector3(1, 1, 1);
                temp46.transform.localRotation = Quaternion.Euler(0, 0, 0);
                temp46.gameObject.SetActive(false);

                animals.Add(temp46.GetComponent<TapAnimal_Proto>());
            }
            if (x == 11)
            {
                GameObject temp47 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp47.transform.transform.parent = aliens[random11 - 1].transform;

                temp47.transform.localPosition = new Vector3(0, 0, 0);
                temp47.transform.localScale = new Vector3(1, 1, 1);
                temp47.transform.localRotation = Quaternion.Euler(0, 0, 0);
                temp47.gameObject.SetActive(false);

                animals.Add(temp47.GetComponent<TapAnimal_Proto>());
            }
            if (x == 12)
            {
                GameObject temp48 = Instantiate(selectedprefab3, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                temp48.transform.transform.parent = aliens[random12 - 1].transform;

                temp48.transform.localPosition = new Vector3(0, 0, 0);
                temp48.transform.localScale = new Vector3(1, 1, 1);
                temp48.transform.localRotation = Quaternion.Euler(0, 0, 0);
                temp48.gameObject.SetActive(false);

                animals.Add(temp48.GetComponent<TapAnimal_Proto>());
            }
        }

        // Every tracked creature, hidden or not, gets the jump-in state for its kind and is marked
        // idle.
        foreach (TapAnimal_Proto child in animals)
        {
            if (child.lion == true)
            {
                child.selfanim.Play("KodomoJumpIn");
            }
            if (child.bear == true)
            {
                child.selfanim.Play("JamesJumpIn");
            }
            if (child.rabbit == true)
            {
                child.selfanim.Play("DvaJumpIn");
            }
            if (child.alien == true)
            {
                child.selfanim.Play("KTJumpIn");
            }
            child.idle = true;
        }

        // Tells the adaptive manager the board is built and can be answered.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        // The first question of a session routes its audio through RunIntroAudio once. isIntro is
        // cleared, so later boards, including a rebuilt first one, go straight to
        // RunQuestionAudio.
        if (GetCurrentQuestionIndex() == 0 && isIntro)
        {
            StartCoroutine(RunIntroAudio());
            isIntro = false;
        }
        else
        {
            StartCoroutine(RunQuestionAudio());
        }
        // Replaying the question audio is allowed from here until the next submit clears the flag.
        isAbleQuestionAudio = true;
    }

    #region Question Audio

    [Header("Sound")]
    public QuestionAudioListScript questionAudioListScript;
    public AudioClip questionAudioClip;
    public AudioClip showcorrrectsound;
    public AudioClip howmanyalien, howmanylion, howmanyrabbit, howmanybear;
    private AudioClip numberAudioClip;
    /// <summary>
    /// True while a board is ready and not yet submitted; it gates OnClickQuestionAudio.
    /// </summary>
    private bool isAbleQuestionAudio;
    /// <summary>
    /// Set while the intro or question-audio coroutines run, so the click handlers don't start
    /// overlapping audio.
    /// </summary>
    private bool isPlayingQuestionAudio;


    /// <summary>
    /// True from OnStart until the first board's audio has started.
    /// </summary>
    private bool isIntro;
    public AudioClip introAudio;
    public Transform numbers_Obj ;
    /// <summary>
    /// In proto mode, speaks and shows the number at the selector's current position. num + 1
    /// equals the value Anim_Numbers computes: x = 60 gives num 0 and the voice-over context "1".
    /// </summary>
    public void OnClickAnimal()
    {
        if(proto == true)
        {
            var num = Mathf.CeilToInt((selector.transform.localPosition.x + 27) / (87)) -1 ;
            numberVoiceOverHandler.PlayVoiceOverByContext((num+1).ToString());
            Anim_Numbers();
        }
    }

    /// <summary>
    /// Replays the intro only on the first question, only while isIntro is still set, and only when
    /// no audio is running.
    /// </summary>
    public void OnClickIntroAudio()
    {
        if (isPlayingQuestionAudio)
            return;

        if (GetCurrentQuestionIndex() == 0 && isIntro)
        {
            StartCoroutine(RunIntroAudio());
        }

    }

    /// <summary>
    /// Holds the playing flag through a half-second pause, then clears it just before starting
    /// RunQuestionAudio, which sets it again.
    /// </summary>
    private IEnumerator RunIntroAudio()
    {
        isPlayingQuestionAudio = true;
        isIntro = false;
        yield return new WaitForSeconds(0.5f);

        isPlayingQuestionAudio = false;
        StartCoroutine(RunQuestionAudio());
    }

    public void OnClickQuestionAudio()
    {
        if (isPlayingQuestionAudio)
            return;

        if (isAbleQuestionAudio)
        {
            StartCoroutine(RunQuestionAudio());
        }
    }

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;

    public NumberStatementVoiceOver numberStatementVO;
    /// <summary>
    /// Plays the voice-over for the asked kind, found by comparing correctprefab with each reveal
    /// prefab. It keeps isPlayingQuestionAudio set for the clip length plus half a second, so
    /// repeated clicks are ignored. At most one of the four checks can match; if none does, the
    /// flag is cleared at once.
    /// </summary>
    private IEnumerator RunQuestionAudio()
    {
        isPlayingQuestionAudio = true;

        if (correctprefab == showcorrectbear)
        {
            float clipLength = gameVoiceOverHandler.PlayVoiceOverByContext("HowManyOrangeBears");
            yield return new WaitForSeconds(clipLength + 0.5f);
        }

        if (correctprefab == showcorrectlion)
        {
            float clipLength = gameVoiceOverHandler.PlayVoiceOverByContext("HowManyYellowLions");
            yield return new WaitForSeconds(clipLength + 0.5f);
        }

        if (correctprefab == showcorrectalien)
        {
            float clipLength = gameVoiceOverHandler.PlayVoiceOverByContext("HowManyGreenCreatures");
            yield return new WaitForSeconds(clipLength + 0.5f);
        }

        if (correctprefab == showcorrectrabbit)
        {
            float clipLength = gameVoiceOverHandler.PlayVoiceOverByContext("HowManyPurpleRabbits");
            yield return new WaitForSeconds(clipLength + 0.5f);
        }

        isPlayingQuestionAudio = false;
    }

    #endregion

    #region animations

    /// <summary>
    /// Grades the count, plays win or lose feedback, records the answer, updates the progress bar
    /// and, in normal mode, updates the score before ending the game or moving on. Correct answers
    /// get happy animations. Wrong ones get sad animations, then a panel slides in, reveals the
    /// right count one creature at a time and slides out.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;

        JsonAnswer userAnswer = new JsonAnswer();

        // Stops question-audio replay until the next board is ready.
        isAbleQuestionAudio = false;

        ResponseQuestion_P299 _currentQuestion = GetCurrentQuestion();

        // The stored answer is text and is parsed here; a value that is not a number throws
        // FormatException.
        if (int.Parse(_currentQuestion.answer) == answer)
        {
            isAnswerCorrect = true;
        }

        // Blocks any further submit until InitializeQuestion re-enables the collider.
        submitcollider.enabled = false;

            if (isAnswerCorrect)
            {
                GetSoundManager().PlaySoundEffect(winningSoundClip);
                // Only correct answers raise the correct count; in accuracy mode a wrong answer
                // resets it further down.
                IncreaseUserCorrectCount();
                // JsonAnswer fields are strings: correct is "1" or "0", and answer is the player's
                // count as text.
                userAnswer.correct = "1";
                userAnswer.question_id = _currentQuestion.id;
                userAnswer.answer = answer.ToString();

                ShowCorrect();

                yield return new WaitForSeconds(0.2f);
                // Only visible creatures react, so the hidden fill-ins stay still. Play with layer
                // 0 and time 0 restarts each happy state from its start, and a shadow animator is
                // enabled and played only when its object is active.
                foreach (TapAnimal_Proto child in animals)
                {
                    if (child.gameObject.activeSelf == true)
                    {
                        child.idle = false;
                        child.selfanim.SetBool("once", true);
                        if (child.bear == true)
                        {
                            child.selfanim.Play("JamesHappy", 0, 0f);
                            if (child.shadowanim.gameObject.activeSelf == true)
                            {
                                child.shadowanim.Play("JamesHappy", 0, 0f);
                                child.shadowanim.enabled = true;
                                child.shadowanim.SetBool("once", true);
                            }
                        }
                        if (child.alien == true)
                        {
                            child.selfanim.Play("KTHappy", 0, 0f);
                            if (child.shadowanim.gameObject.activeSelf == true)
                            {
                                child.shadowanim.Play("KTHappy", 0, 0f);
                                child.shadowanim.enabled = true;
                                child.shadowanim.SetBool("once", true);
                            }
                        }
                        if (child.rabbit == true)
                        {
                            child.selfanim.Play("DvaHappy", 0, 0f);
                            if (child.shadowanim.gameObject.activeSelf == true)
                            {
                                child.shadowanim.Play("DvaHappy", 0, 0f);
                                child.shadowanim.enabled = true;
                                child.shadowanim.SetBool("once", true);
                            }
                        }
                        if (child.lion == true)
                        {
                            child.selfanim.Play("KodomoHappy", 0, 0f);
                            if (child.shadowanim.gameObject.activeSelf == true)
                            {
                                child.shadowanim.Play("KodomoHappy", 0, 0f);
                                child.shadowanim.enabled = true;
                                child.shadowanim.SetBool("once", true);
                            }
                        }
                    }
                }
            }
            else
            {
                GetSoundManager().PlaySoundEffect(losingSoundClip);

                userAnswer.correct = "0";
                userAnswer.question_id = _currentQuestion.id;
                userAnswer.answer = answer.ToString();

                ShowWrong();

                foreach (TapAnimal_Proto child in animals)
                {
                    if (child.gameObject.activeSelf == true)
                    {
                        child.idle = false;
                        child.selfanim.SetBool("once", true);
                        if (child.bear == true)
                        {
                            child.selfanim.Play("JamesSad 1");
                            if (child.shadowanim.gameObject.activeSelf == true)
                            {
                                child.shadowanim.Play("JamesSad 1");
                                child.shadowanim.enabled = true;
                                child.shadowanim.SetBool("once", true);
                            }
                        }
                        if (child.alien == true)
                        {
                            child.selfanim.Play("KTSad 1");
                            if (child.shadowanim.gameObject.activeSelf == true)
                            {
                                child.shadowanim.Play("KTSad 1");
                                child.shadowanim.enabled = true;
                                child.shadowanim.SetBool("once", true);
                            }
                        }
                        if (child.rabbit == true)
                        {
                            child.selfanim.Play("DvaSad 1");
                            if (child.shadowanim.gameObject.activeSelf == true)
                            {
                                child.shadowanim.Play("DvaSad 1");
                                child.shadowanim.enabled = true;
                                child.shadowanim.SetBool("once", true);
                            }
                        }
                        if (child.lion == true)
                        {
                            child.selfanim.Play("KodomoSad 1");
                            if (child.shadowanim.gameObject.activeSelf == true)
                            {
                                child.shadowanim.Play("KodomoSad 1");
                                child.shadowanim.enabled = true;
                                child.shadowanim.SetBool("once", true);
                            }
                        }
                    }
                }
                // Lets the sad animations run before the correct-answer panel appears.
                yield return new WaitForSeconds(1.45f);

                correctAnsDisplay.panel.gameObject.SetActive(true);
                // The label shows the answer text exactly as stored in the question data.
                correctansnumlabel.text = _currentQuestion.answer;

                // The panel slides in from x 2000 to 0; later the same tween is pointed from 0 to
                // -2000, so the panel leaves on the other side.
                correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
                correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(0, 0);

                correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
                correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();


                // Moves the first five reveal parents to y 40 when more than five creatures will
                // be revealed, and to y -64 otherwise, keeping x. For example, answer 8 puts them
                // at y 40 and answer 4 at y -64.
                if (int.Parse(_currentQuestion.answer) > 5)
                {
                    showcorrectanimalsparent[0].transform.localPosition = new Vector3(showcorrectanimalsparent[0].transform.localPosition.x, 40, 0);
                    showcorrectanimalsparent[1].transform.localPosition = new Vector3(showcorrectanimalsparent[1].transform.localPosition.x, 40, 0);
                    showcorrectanimalsparent[2].transform.localPosition = new Vector3(showcorrectanimalsparent[2].transform.localPosition.x, 40, 0);
                    showcorrectanimalsparent[3].transform.localPosition = new Vector3(showcorrectanimalsparent[3].transform.localPosition.x, 40, 0);
                    showcorrectanimalsparent[4].transform.localPosition = new Vector3(showcorrectanimalsparent[4].transform.localPosition.x, 40, 0);
                }
                else
                {
                    showcorrectanimalsparent[0].transform.localPosition = new Vector3(showcorrectanimalsparent[0].transform.localPosition.x, -64, 0);
                    showcorrectanimalsparent[1].transform.localPosition = new Vector3(showcorrectanimalsparent[1].transform.localPosition.x, -64, 0);
                    showcorrectanimalsparent[2].transform.localPosition = new Vector3(showcorrectanimalsparent[2].transform.localPosition.x, -64, 0);
                    showcorrectanimalsparent[3].transform.localPosition = new Vector3(showcorrectanimalsparent[3].transform.localPosition.x, -64, 0);
                    showcorrectanimalsparent[4].transform.localPosition = new Vector3(showcorrectanimalsparent[4].transform.localPosition.x, -64, 0);
                }

                // Waits for the slide-in to finish plus a quarter second.
                yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

                // Reveals clones 1 to answer, one every 0.1 s with a sound, bounded by the list
                // size. The list holds at most eleven, so at most ten are revealed: answer 7
                // reveals indices 1 to 7 over 0.7 s, and answer 12 stops after index 10.
                for (int x = 1; x < int.Parse(_currentQuestion.answer) + 1 && x < showcorrectanimals.Count; x++)
                {

                    showcorrectanimals[x].SetActive(true);
                    GetSoundManager().PlaySoundEffect(showcorrrectsound);
                    yield return new WaitForSeconds(0.1f);
                }

                // Keeps the full reveal on screen for two seconds before the panel slides out.
                yield return new WaitForSeconds(2f);

                correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(0, 0);
                correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);

                correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
                correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

                yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
                correctAnsDisplay.panel.gameObject.SetActive(false);
            }

            // The answer is recorded after the feedback in both branches.
            AddUserAnswerIntoList(userAnswer);

            if (GameSetting.IsNormalGameMode())
            {
                yield return new WaitForSeconds(1.5f);
            }
            else if (GameSetting.IsAdaptiveLearningMode())
            {
                // Adaptive mode waits one frame at a time, always at least one frame, until the
                // manager's feedback controller stops animating.
                do
                {
                    yield return null;
                }
                while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
            }

            // The progress bar is updated only after feedback and the mode-specific wait, with the
            // same correctness, question id and answer text that were recorded.
            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

            // Setting the transition inactive and then active makes it activate again even if it
            // was still active.
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);

            // Only normal mode continues from here; in adaptive mode this coroutine ends after the
            // transition and does not start the next question itself.
            if (GameSetting.IsNormalGameMode())
            {
                yield return new WaitForSeconds(0.5f);
                // Waits for the score-update coroutine to finish before deciding what comes next.
                yield return StartCoroutine(UpdateUserScore());

                yield return new WaitForSeconds(0.2f);

                // In normal mode, a wrong answer in accuracy mode resets the correct count and
                // ends the game. Every other case moves on to the next question.
                if (isAnswerCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
                {
                    ResetUserCorrectCount();
                    EndGame();
                }
                else
                {
                    NextQuestion();
                }
            }
    }

    /// <summary>
    /// Tutorial version of submission, which plays feedback without recording an answer. The wrong
    /// branch advances the tutorial overlay, pins tutorialIndex to 1, marks the tutorial as played
    /// and builds a new tutorial board.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        bool isAnswerCorrect = false;

        yield return null;

            if (isAnswerCorrect)
            {
                GetSoundManager().PlaySoundEffect(winningSoundClip);

                ShowCorrect();

                yield return new WaitForSeconds(2.5f);
                transition.SetActive(false);
                transition.SetActive(true);
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                GetSoundManager().PlaySoundEffect(losingSoundClip);

                ShowWrong();

                yield return new WaitForSeconds(2.5f);
                transition.SetActive(false);
                transition.SetActive(true);
                yield return new WaitForSeconds(0.5f);

                // GoToNextTutorialStep shows the step at the current index and increments it; the
                // next line then sets the index to 1 whatever its value, so a later call shows
                // step 1 again.
                GoToNextTutorialStep();
                tutorialIndex = 1;
                playedtutorial = true;
                RunNextQuestionAnimation();
            }

    }

    /// <summary>
    /// Yields a single frame and does nothing else.
    /// </summary>
    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    #endregion

    #region helpers

    /// <summary>
    /// Acts only while the status is TUTORIAL. It hides all steps, then shows the step at
    /// tutorialIndex or, once the index is past the last step, shows the success object, starts the
    /// game and builds the first real board. The index is incremented in both cases; with three
    /// steps, calls at index 0, 1 and 2 show steps 0 to 2, and the call at index 3 starts the game.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            for (int i = 0; i < tutorialStepObjectList.Count; i++)
            {
                tutorialStepObjectList[i].SetActive(false);
            }

            if (tutorialIndex < tutorialStepObjectList.Count)
            {
                tutorialStepObjectList[tutorialIndex].SetActive(true);
            }
            else
            {
                tutorialsuccess.SetActive(true);
                // Ending the tutorial starts real play and builds its first board right away.
                StartGame();
                InitializeQuestion();
            }

            tutorialIndex++;
        }
    }

    #endregion
}
