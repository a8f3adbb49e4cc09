/*
 * A Unity minigame manager for a parts-catching math question, layered on GameManager_ZapZapMath.
 * Question JSON is deserialized into nested response types, where adaptive mode also reads
 * per-difficulty question groups. GameLoopAnswerInput runs one round as a coroutine. It spawns a
 * shuffled mix of three part types whose counts come from the question parameters, and counts the
 * parts the player catches with the dragged bin. It then scrolls to a second screen where three
 * candidate answers cycle until the submit flag is raised. GameResult, started from
 * RunSubmittingAnswer, plays the result animations, scores the answer and moves to the next
 * question or back into the tutorial. State shared between these coroutines includes the per-type
 * caught counters (also drawn every frame by Update and UpdateLabelPartsQuantityInContainer), the
 * tappedSubmit flag set by TapButtonSubmit, and immediateFailure and userAnswerInput, which carry
 * the round's outcome into GameResult.
 */
using System.Collections;
using System.Collections.Generic;

using System;

using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Game manager for this minigame; overrides the base class's lifecycle hooks to start its own
/// coroutines for the round loop and the result sequence.
/// </summary>
public class GameManager_DatabarFactoryV2 : GameManager_ZapZapMath
{

    #region JSON response format for this game
    /// <summary>
    /// The new modifier hides the base data member, so code that reads questionData.data gets the
    /// P264 response shape with its per-difficulty groups and three question parameters.
    /// </summary>
    public class JsonResponse_P264 : GameManager_ZapZapMath.JsonResponse
    {
        public new ResponseData_P264 data { get; set; }
    }

    public new class ResponseData_P264 : GameManager_ZapZapMath.ResponseData
    {
        /// <summary>
        /// Flat question list used in normal mode, indexed by the base class's current question
        /// index.
        /// </summary>
        public new List<ResponseQuestion_P264> questions { get; set; }
        /// <summary>
        /// Questions grouped by difficulty, read only in adaptive learning mode through
        /// GetQuestions and DeserializeObjectFromJson.
        /// </summary>
        public List<ResponseData_P264_Question> all_questions { get; set; }
    }

    public class ResponseData_P264_Question
    {
        /// <summary>
        /// Kept as text: GetQuestions compares it to a difficulty level's ToString, and
        /// DeserializeObjectFromJson runs int.Parse on it, so it must hold integer digits.
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P264> questions { get; set; }
    }

    public new class ResponseQuestion_P264 : GameManager_ZapZapMath.ResponseQuestion
    {
        /// <summary>
        /// Count of part type 0 to spawn and catch; parsed with int.Parse each round, and also used
        /// for the answer panel's gauge bars after a wrong adaptive answer.
        /// </summary>
        public string question_param_1;
        /// <summary>
        /// Count of part type 1, handled the same way as question_param_1.
        /// </summary>
        public string question_param_2;
        /// <summary>
        /// Count of part type 2, handled the same way as question_param_1.
        /// </summary>
        public string question_param_3;
    }
    #endregion

    /// <summary>
    /// Holds the whole deserialized response; it stays null until DeserializeObjectFromJson has
    /// run, and every question lookup reads it.
    /// </summary>
    JsonResponse_P264 questionData;

    [Space(10f)]

    public GameObject gameObjectParent;
    /// <summary>
    /// Indexed by part type 0, 1 and 2 when parts are instantiated, so it needs one prefab per type
    /// in that order.
    /// </summary>
    public ObjectPart_DatalienFactory[] objectPartsPrefab;
    /// <summary>
    /// Base local spawn position; each part gets a random X offset of up to plus or minus
    /// objectPartsSpawnRandomOffsetX from here.
    /// </summary>
    public Vector3 objectPartsSpawnPoint;
    public DraggableCollectionBin draggableBin;
    public UI2DSprite spriteDraggableBin;
    /// <summary>
    /// Captured once in OnStart and restored at the start of every round, after
    /// MoveBinToEndLocation has moved the bin away.
    /// </summary>
    Vector3 draggableBinStartPos;
    /// <summary>
    /// Final bin position on the answer screen; MoveBinToEndLocation first heads 120 units above
    /// it, then settles onto it.
    /// </summary>
    public Vector3 draggableBinEndPos;
    /// <summary>
    /// Half-extents of the random local offset given to a caught part inside the bin, and where the
    /// bin particle effect is placed.
    /// </summary>
    public Vector2 binPartPositionOffset;
    public ParticleSystem particleSystemBin;

    public GameObject objectMovableScene;

    /// <summary>
    /// Update colors the first partsMissed entries red and the rest green.
    /// </summary>
    public UI2DSprite[] spriteMissIndicator;
    /// <summary>
    /// Indexed by partsMissed when a miss is registered, so slot 0 animates for the first miss and
    /// slot 1 for the second.
    /// </summary>
    public UI2DSprite[] tweenMissIndicator;

    public GameObject groupPartsDisplayWindow;
    public float groupPartsDisplayWindowMovePosY;
    public GameObject[] groupPartsDisplay;
    public UILabel[] labelPartsQuantity;
    /// <summary>
    /// One object per unit of part type 0; a bar is shown at full scale when its index plus one is
    /// within the caught count, otherwise scaled to zero.
    /// </summary>
    public GameObject[] groupPartsQuantityGaugeBar1;
    public GameObject[] groupPartsQuantityGaugeBar2;
    public GameObject[] groupPartsQuantityGaugeBar3;
    public UI2DSprite spritePartsWindowPulsing;

    public UILabel labelPartsCaughtAndTotal;
    public UI2DSprite spriteGaugePartsCaught;
    public UILabel labelCurrentQuestion;
    public UILabel labelCurrentAnswer;
    public UILabel labelPreviousAnswer;
    public GameObject pivotLabelAnswers;

    /// <summary>
    /// Each object is moved up and back down by objectShakeOnSubmitIntensity during the submit
    /// shake in GameResult.
    /// </summary>
    public GameObject[] objectShakeOnSubmit;
    public UI2DSprite spriteLeverHandleSubmit;
    public UI2DSprite spriteLeverKnobSubmit;
    public UI2DSprite spriteLeverKnobGlow;

    public UI2DSprite spriteSmoke;
    Vector3 spriteSmokeInitialPosition;
    /// <summary>
    /// Shown and tweened only on a wrong answer that was not an immediate failure; GameResult hides
    /// them again at its end.
    /// </summary>
    public UI2DSprite[] spriteFailSmoke;

    public UI2DSprite spriteQuestionResult;
    public UI2DSprite spriteResultAttention;
    Vector3 spriteQuestionResultInitialPosition;
    public Sprite spriteQuestionResultRight;
    public Sprite spriteQuestionResultWrong;

    public UI2DSprite spriteScreenCover;

    public CorrectAnswerDisplay panelAnswerDisplay;
    public UILabel labelAnswerDisplayA;
    public UILabel labelAnswerDisplayB;
    /// <summary>
    /// Expected to hold three labels, filled with question_param_1 to question_param_3 when the
    /// array is not empty.
    /// </summary>
    public UILabel[] labelAnswerDisplayC;
    public GameObject[] groupAnswerDisplayGaugeBar1;
    public GameObject[] groupAnswerDisplayGaugeBar2;
    public GameObject[] groupAnswerDisplayGaugeBar3;

    /// <summary>
    /// Played in a loop under the key "0", which is the same key both MoveBinToEndLocation and
    /// GameResult stop.
    /// </summary>
    public AudioClip clipConveyorBelt;
    public AudioClip clipAssembly;
    public AudioClip clipCollectPart;
    public AudioClip clipDropBlue;
    public AudioClip clipDropRed;
    public AudioClip clipDropYellow;
    public AudioClip clipWindowAttach;
    public AudioClip clipAnswerChange;
    public AudioClip clipMachineSwitch;
    public AudioClip clipMachineShake;

    [Space(10f)]

    #region REMOVE IF NO TUTORIAL IS NEEDED
    public GameObject objectPremotionHand;
    /// <summary>
    /// Counts how long the bin has stayed at local X of about zero during the catch phase; any
    /// movement resets it to zero.
    /// </summary>
    float floatIdleTimer;

    public GameObject[] objectTutorialResult;
    /// <summary>
    /// Position in tutorialStepObjectList; reset to 0 when a tutorial answer is wrong so the steps
    /// start again.
    /// </summary>
    int tutorialIndex;

    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    #endregion

    #region GAME VARIABLES
    /// <summary>
    /// Filled by GenerateDummyQuestions and read by GetCurrentQuestion when useDummyData is set.
    /// </summary>
    List<ResponseQuestion_P264> dummyQuestionList = new List<ResponseQuestion_P264>();

    public float objectPartsSpawnRandomOffsetX = 300f;

    /// <summary>
    /// Delay per spawn slot before a part starts moving; part i gets (2.2 + i) times this value
    /// plus the difficulty adjustment.
    /// </summary>
    public float objectPartsTimeBeforeMovePerPart = 5.0f;
    /// <summary>
    /// Extra delay added when a missed part is sent back to its spawn point, on top of the longest
    /// delay among parts still in the scene.
    /// </summary>
    public float objectPartsTimeBeforeMoveAfterMiss = 3.0f;
    /// <summary>
    /// Added once per difficulty level to the per-part delay; with 5.0 and -0.1 at difficulty 3,
    /// each slot is 4.7.
    /// </summary>
    public float objectPartsTimeBeforeMovePerPartAdjustPerDifficulty = -0.1f;
    /// <summary>
    /// Added once per difficulty level to the after-miss delay; with 3.0 and -0.1 at difficulty 3,
    /// a re-queued part waits 2.7 more.
    /// </summary>
    public float objectPartsTimeBeforeMoveAfterMissAdjustPerDifficulty = -0.1f;

    /// <summary>
    /// A part is caught once the distance between the bin's and the part's local positions is at or
    /// below this value.
    /// </summary>
    public float binPartCatchRadius = 300f;
    public float binPartScaleAdjust = 0.6f;
    /// <summary>
    /// Scale snapped onto the bin sprite when a part is caught; Update then eases it back toward
    /// one.
    /// </summary>
    public Vector3 binScaleAdjustOnCatchPart = Vector3.one;
    /// <summary>
    /// Update lerps the bin sprite scale toward one by this factor times deltaTime each frame.
    /// </summary>
    public float binScaleReadjust = 4f;

    /// <summary>
    /// Per-frame step for the scene scroll and the bin and window moves; at 16 the 1920-unit scroll
    /// takes 120 frames.
    /// </summary>
    public int sceneMoveRate = 16;

    /// <summary>
    /// The shuffled sequence of part types for this round, one entry per part to spawn.
    /// </summary>
    List<int> objectPartsToSpawn = new List<int>();
    /// <summary>
    /// Parts that are spawned but not yet caught; entries are removed as they are caught, and the
    /// rest are destroyed when the catch loop ends.
    /// </summary>
    List<ObjectPart_DatalienFactory> objectPartsInScene = new List<ObjectPart_DatalienFactory>();
    /// <summary>
    /// Caught parts, reparented under the bin; they are hidden on the answer screen and destroyed
    /// at the start of the next round.
    /// </summary>
    List<ObjectPart_DatalienFactory> objectPartsInContainer = new List<ObjectPart_DatalienFactory>();
    /// <summary>
    /// Caught count of part type 0, compared with quantityInContainerPart1Total to end the catch
    /// phase.
    /// </summary>
    int quantityInContainerPart1;
    int quantityInContainerPart2;
    int quantityInContainerPart3;
    /// <summary>
    /// Target count of part type 0, parsed from question_param_1 at the start of each round.
    /// </summary>
    int quantityInContainerPart1Total;
    int quantityInContainerPart2Total;
    int quantityInContainerPart3Total;

    public float groupPartsDisplayWindowScaleTarget = 1.3f;
    public float groupPartsDisplayWindowScaleIncreaseRate = 0.25f;
    public float spritePartsWindowPulsingScaleIncreaseRate = 0.5f;
    public float spritePartsWindowPulsingOpacityDecrementRate = 1f;

    /// <summary>
    /// Seconds each candidate answer stays on screen; at 2.5, a full cycle through the three
    /// answers takes 7.5 seconds.
    /// </summary>
    public float timeInBetweenSwitchingAnswers = 2.5f;
    /// <summary>
    /// Angle the answer pivot jumps to when the answer changes, before RotateAnswersAnimation turns
    /// it back to zero.
    /// </summary>
    public float pivotLabelAnswersStartingRotation = 30f;
    public float pivotLabelAnswersRotationRate = 120f;

    /// <summary>
    /// Distance in local units each shake object moves up, then back down, per shake pass.
    /// </summary>
    public float objectShakeOnSubmitIntensity = 20f;
    public float objectShakeOnSubmitVibrationDelay = 0.4f;
    public float objectShakeOnSubmitLengthInSeconds = 0.4f;

    /// <summary>
    /// Rate per second at which the lever handle's Y scale shrinks; it grows back at twice this
    /// rate.
    /// </summary>
    public float spriteLeverSubmitAdjustRate = 1f;
    /// <summary>
    /// Y scale the lever handle shrinks to before it springs back to 1.
    /// </summary>
    public float spriteLeverSubmitAdjustTarget = 0.4f;

    public float spriteSmokeMoveSpeed = 100f;
    public float spriteSmokeOpacityDecreaseRate = 1f;

    /// <summary>
    /// Peak sliding speed of the result sprite; the speed falls linearly to zero over
    /// spriteQuestionResultMoveTime.
    /// </summary>
    public float spriteQuestionResultMoveRate = 10f;
    public float spriteQuestionResultMoveTime = 1.5f;

    /// <summary>
    /// Alpha change per second for the screen cover; at 1.2, a full fade takes about 0.83 seconds.
    /// </summary>
    public float spriteScreenCoverOpacityAdjustRate = 1.2f;

    [HideInInspector]
    public int currentStep;

    /// <summary>
    /// Raised by TapButtonSubmit and cleared by whichever loop consumes it; it is cleared before
    /// each wait so an earlier tap is not counted.
    /// </summary>
    bool tappedSubmit;

    /// <summary>
    /// Misses counted this round outside the tutorial; reaching 2 ends the catch phase as an
    /// immediate failure.
    /// </summary>
    int partsMissed;
    #endregion

    // User input
    string userAnswerInput = string.Empty;

    /// <summary>
    /// Exclusive upper bound for the random wrong numeric answers; set to 8 just before use, so
    /// they fall between 1 and 7.
    /// </summary>
    int totalParts;

    /// <summary>
    /// Set when the catch phase ended through two misses; GameResult then skips the machine
    /// animations and treats the answer as wrong.
    /// </summary>
    bool immediateFailure;

    /// <summary>
    /// Deserializes the whole response. In adaptive mode it also reports online setup data and a
    /// map from difficulty to question count to the adaptive manager.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P264>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {

            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                // Passes the P264 response data and the base class's totalGameTime to the adaptive
                // manager when it is online.
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            Dictionary<int, int> totalQuestionsForDifficulties = new Dictionary<int, int>();

            // Builds the difficulty-to-count map; int.Parse throws on non-numeric difficulty text,
            // and Dictionary.Add throws if two groups share a difficulty.
            for (int i = 0, j = questionData.data.all_questions.Count; i < j; i++)
            {
                totalQuestionsForDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulties);
        }
    }

    /// <summary>
    /// Linear search over the difficulty groups that returns the first group's list whose
    /// difficulty text matches exactly, or null when none does.
    /// </summary>
    List<ResponseQuestion_P264> GetQuestions(string difficulty)
    {
        for (int i = 0, j = questionData.data.all_questions.Count; i < j; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }

        return null;
    }

    /// <summary>
    /// Exposes the P264 data through the base type so the base class can read the shared response
    /// fields.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Outside TUTORIAL, the question comes from dummy data, the normal list or the adaptive
    /// manager's difficulty and index. A mode that is neither normal nor adaptive, or TUTORIAL,
    /// falls through to the fixed sample question below.
    /// </summary>
    protected ResponseQuestion_P264 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    // Normal mode reads the flat list at the base class's current index.
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    var difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    // The difficulty level is turned into text to match the string difficulty
                    // field in the groups.
                    var questions = GetQuestions(difficulty.ToString());
                    var index = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                    // The adaptive manager's index selects within the chosen difficulty group, not
                    // within the flat list.
                    return questions[index];
                }
            }
            else
            {
                // Dummy data is indexed with the same base question index as normal mode.
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // The fallback sample asks for four type-0 parts, one type-1 part and no type-2 parts,
        // with answer "3", which is 4 minus 1. A new object is built on every call.
        return new ResponseQuestion_P264
        {
            id = "0",
            difficulty = "1",
            question = "What's the difference between Parts A & B?",
            answer = "3",

            question_param_1 = "4",
            question_param_2 = "1",
            question_param_3 = "0",
        };
    }

    /// <summary>
    /// Records initial positions before any animation moves them and sets the starting visibility
    /// of the machine sprites. It also starts the gauge-bar coroutine, which runs for the life of
    /// this component.
    /// </summary>
    protected override void OnStart()
    {
        draggableBinStartPos = draggableBin.transform.localPosition;

        spriteSmoke.gameObject.SetActive(false);
        spriteLeverKnobGlow.gameObject.SetActive(false);
        spriteScreenCover.gameObject.SetActive(true);

        spriteSmokeInitialPosition = spriteSmoke.transform.localPosition;

        spriteQuestionResultInitialPosition = spriteQuestionResult.transform.localPosition;

        // Puts the lever knob at the top of the handle: the handle position plus its full height,
        // matching the knob formula in LeverAnimation at scale 1.
        spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height;

        spriteQuestionResult.gameObject.SetActive(false);

        foreach (GameObject go in groupPartsDisplay) { go.SetActive(true); }
        foreach (UI2DSprite sprite in spriteFailSmoke) { sprite.gameObject.SetActive(false); }
        spritePartsWindowPulsing.gameObject.SetActive(false);

        if (objectPremotionHand != null) objectPremotionHand.SetActive(false);

        if (VoiceOverAssetBundleManager.Instance != null)
        {
            VoiceOverAssetBundleManager.Instance.Initialize();
        }

        // Started once here; it keeps redrawing the caught-part gauges every frame from the shared
        // counters.
        StartCoroutine(UpdateLabelPartsQuantityInContainer());
    }

    /// <summary>
    /// In adaptive mode, both a newly initialized question and a replayed one start a fresh round
    /// through ProceedToPlayingGame.
    /// </summary>
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = ProceedToPlayingGame;
            AdaptiveLearningManager.Instance.onQuestionReplayed = ProceedToPlayingGame;
        }
    }

    protected override void OnJsonDataDeserialized()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }

    /// <summary>
    /// Each of these entry points starts a new round coroutine; the round itself resets the parts
    /// and counters left over from the previous one.
    /// </summary>
    protected override void OnGameStarted()
    {
        StartCoroutine(GameLoopAnswerInput());
    }

    protected override void OnGameEnded()
    {

    }

    protected override void InitializeQuestion()
    {

    }

    #region REMOVE IF NO TUTORIAL IS NEEDED
    protected override void ProceedToGameTutorial()
    {
        // Runs the round in tutorial mode, where misses are not counted and cannot end the catch
        // phase.
        StartCoroutine(GameLoopAnswerInput(true));
    }
    #endregion


    protected override void ProceedToPlayingGame()
    {
        StartCoroutine(GameLoopAnswerInput());
    }

    protected override void OnAnswerSubmitted()
    {

    }

    #region REMOVE IF NO TUTORIAL IS NEEDED
    protected override void RunSubmittingAnswer()
    {
        // Starts the result sequence for a scored answer; the tutorial variant below passes true
        // so the correct count is not raised.
        StartCoroutine(GameResult());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(GameResult(true));
    }
    #endregion

    protected override void RunNextQuestionAnimation()
    {
        StartCoroutine(GameLoopAnswerInput());
    }

    /// <summary>
    /// Adds five dummy questions with ids 0 to 4, difficulty 1 and answer "1", logging each one.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        for (int i = 0; i < 5; i++)
        {
            ResponseQuestion_P264 tQuestion = new ResponseQuestion_P264();
            tQuestion.id = i.ToString();
            tQuestion.difficulty = "1";
            tQuestion.question = "Solve this equation!";
            tQuestion.answer = "1";
            dummyQuestionList.Add(tQuestion);

            Debug.Log((i + 1).ToString() + ": " + tQuestion.question + " | " + tQuestion.answer);
        }
    }

    /// <summary>
    /// Redraws the miss indicators and the caught-over-total label every frame and eases the bin
    /// sprite back to normal scale. With totals 4, 1 and 0 and two parts caught, the label reads
    /// "2/5" and the gauge fill is 1 minus 2/5, which is 0.6.
    /// </summary>
    private void Update()
    {
        for (int i = 0; i < spriteMissIndicator.Length; i++)
        {
            if (partsMissed > i)
            {
                spriteMissIndicator[i].color = Color.red;
            }
            else spriteMissIndicator[i].color = Color.green;
        }

        labelPartsCaughtAndTotal.text = (quantityInContainerPart1 + quantityInContainerPart2 + quantityInContainerPart3).ToString() + "/" + (quantityInContainerPart1Total + quantityInContainerPart2Total + quantityInContainerPart3Total).ToString();
        spriteGaugePartsCaught.fillAmount = 1f - 1f * (quantityInContainerPart1 + quantityInContainerPart2 + quantityInContainerPart3) / (quantityInContainerPart1Total + quantityInContainerPart2Total + quantityInContainerPart3Total);

        spriteDraggableBin.transform.localScale = Vector3.Lerp(spriteDraggableBin.transform.localScale, Vector3.one, binScaleReadjust * Time.deltaTime);
    }

    /// <summary>
    /// Only raises the flag; the answer loop and the tutorial result waits poll it and clear it.
    /// </summary>
    public void TapButtonSubmit()
    {
        tappedSubmit = true;
    }

    /// <summary>
    /// Runs one round: reset, spawn, catch phase, then, unless two parts were missed, the answer
    /// selection phase. It ends by storing the chosen answer and calling SubmitAnswer.
    /// </summary>
    IEnumerator GameLoopAnswerInput(bool isTutorial = false)
    {
        #region Data-loading-in questions
        ResponseQuestion_P264 _question = GetCurrentQuestion();

        Debug.Log("Question: " + _question.question);
        Debug.Log("Answer: " + _question.answer);
        #endregion

        #region Generating & assigning objects on start
        // Destroys parts left from the previous round, including caught ones now parented under
        // the bin, before the lists are cleared.
        for (int i = 0; i < objectPartsInScene.Count; i++)
        {
            Destroy(objectPartsInScene[i].gameObject);
        }

        for (int i = 0; i < objectPartsInContainer.Count; i++)
        {
            Destroy(objectPartsInContainer[i].gameObject);
        }

        objectPartsToSpawn.Clear();
        objectPartsInScene.Clear();
        objectPartsInContainer.Clear();

        // The chained assignment sets both the scrolling scene and the parts window back to the
        // local origin.
        objectMovableScene.transform.localPosition = groupPartsDisplayWindow.transform.localPosition = Vector3.zero;
        groupPartsDisplayWindow.transform.localScale = Vector3.one;

        draggableBin.transform.localPosition = draggableBinStartPos;
        spriteQuestionResult.transform.localPosition = spriteQuestionResultInitialPosition;
        #endregion

        #region Variable initialization
        string playerAnswer = string.Empty;

        // The difficulty level being played (the adaptive manager's, or the player's in normal mode)
        // scales the release timing.
        int difficulty = GetPlayingDifficultyLevel();

        currentStep = 0;

        // Resets the idle timer so the helper hand is not shown at once from the previous round's
        // idle time.
        floatIdleTimer = 0;

        // Targets come from the question parameters; int.Parse throws if a parameter is missing or
        // not a number.
        quantityInContainerPart1Total = int.Parse(_question.question_param_1);
        quantityInContainerPart2Total = int.Parse(_question.question_param_2);
        quantityInContainerPart3Total = int.Parse(_question.question_param_3);
        quantityInContainerPart1 = 0;
        quantityInContainerPart2 = 0;
        quantityInContainerPart3 = 0;
        #endregion

        #region Parts spawn

        // To ensure that all parts spawns, the amount of each part is added to be spawned, then the order of the parts are shuffled for random spawns
        int partType1SpawnQuantity = int.Parse(_question.question_param_1);
        // Same parameter values as the targets, so exactly the required number of each part type
        // is spawned.
        int partType2SpawnQuantity = int.Parse(_question.question_param_2);
        int partType3SpawnQuantity = int.Parse(_question.question_param_3);

        // One entry per part, grouped by type; with parameters 4, 1 and 0 this is [0, 0, 0, 0, 1].
        List<int> partsList = new List<int>();
        for (int i = 0; i < partType1SpawnQuantity; i++) { partsList.Add(0); }
        for (int i = 0; i < partType2SpawnQuantity; i++) { partsList.Add(1); }
        for (int i = 0; i < partType3SpawnQuantity; i++) { partsList.Add(2); }

        int numberOfItems = partsList.Count;

        Debug.Log("[Items in spawn list]");
        for (int i = 0; i < numberOfItems; i++)
        {
            // Drawing a random remaining entry and removing it each time gives a random order that
            // still contains every entry once.
            int randomIndex = UnityEngine.Random.Range(0, partsList.Count);

            Debug.Log(((i + 1).ToString()) + ". Type " + (partsList[randomIndex] + 1).ToString());

            objectPartsToSpawn.Add(partsList[randomIndex]);

            partsList.RemoveAt(randomIndex);
        }

        for (int i = 0; i < objectPartsToSpawn.Count; i++)
        {
            // The prefab is chosen by part type, so a type outside 0 to 2 would index past a
            // three-prefab array.
            ObjectPart_DatalienFactory objectPart = Instantiate(objectPartsPrefab[objectPartsToSpawn[i]]);

            objectPart.transform.parent = gameObjectParent.transform;

            // The randomized position is also stored as spawnPoint so a missed part can be sent
            // back to the same place.
            objectPart.transform.localPosition = objectPart.spawnPoint = objectPartsSpawnPoint + new Vector3(UnityEngine.Random.Range(-objectPartsSpawnRandomOffsetX, objectPartsSpawnRandomOffsetX), 0f, 0f);
            objectPart.transform.localScale = Vector3.one;

            // Later slots wait longer: with a per-slot value of 4.7, slot 0 waits 2.2 times 4.7,
            // which is 10.34, and slot 1 waits 3.2 times 4.7, which is 15.04.
            objectPart.delayBeforeMoving = (2.2f + (float)i) * (objectPartsTimeBeforeMovePerPart + objectPartsTimeBeforeMovePerPartAdjustPerDifficulty * difficulty);

            objectPart.partID = objectPartsToSpawn[i];

            objectPartsInScene.Add(objectPart);
        }
        #endregion

        #region Generate answers

        // Blank out the answers for the meantime
        labelCurrentQuestion.text = string.Empty;
        // The answer label stays blank during the catch phase; MoveBinToEndLocation later fills
        // the question label.
        labelCurrentAnswer.text = string.Empty;

        // Looped under key "0" so MoveBinToEndLocation or GameResult can stop this exact loop
        // later.
        GetSoundManager().PlaySoundEffectInLoop("0", clipConveyorBelt, 1.0f);

        // Lights turned on, screen cover faded out
        StartCoroutine(ScreenCoverFadeOut());
        #endregion

        // Clears any earlier tap and the miss count before the catch phase starts, then tells the
        // adaptive manager the question is ready.
        tappedSubmit = false;

        partsMissed = 0;
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        // Catch parts until all part quantities are completed. Destroy the rest of the parts
        while (true)
        {
            // Removing a caught part at index i shifts the next part into slot i, so that part is
            // skipped this frame and checked on the next one.
            for (int i = 0; i < objectPartsInScene.Count; i++)
            {
                // Both positions are local, so the catch radius is measured in these local units.
                float distanceFromBin = Vector3.Distance(draggableBin.transform.localPosition, objectPartsInScene[i].transform.localPosition);

                if (distanceFromBin <= binPartCatchRadius)
                {
                    // Collect part from system
                    objectPartsInContainer.Add(objectPartsInScene[i]);
                    // Reparenting under the bin makes the caught part move with the bin from now
                    // on.
                    objectPartsInScene[i].transform.parent = draggableBin.transform;

                    // Fling the part into the bin
                    Vector3 tVector = new Vector3(UnityEngine.Random.Range(-binPartPositionOffset.x, binPartPositionOffset.x),
                        UnityEngine.Random.Range(-binPartPositionOffset.y, binPartPositionOffset.y),
                        0f);
                    // The random offset is local to the bin, so the part lands somewhere within
                    // binPartPositionOffset of the bin's center.
                    objectPartsInScene[i].transform.localPosition = tVector;
                    objectPartsInScene[i].transform.localScale = Vector3.one * binPartScaleAdjust;

                    // Stop the movement of the collected part
                    objectPartsInScene[i].stopMoving = true;
                    // Marks the caught part to stop moving and enables its BoxCollider2D.
                    objectPartsInScene[i].GetComponent<BoxCollider2D>().enabled = true;

                    #region Bin functions shortened into script

                    // Add correct part to meter
                    switch (objectPartsInScene[i].partID)
                    {
                        // Raises the caught counter for the part's type; these counters drive the
                        // loop exit test, the label in Update and the gauge bars.
                        case 0: quantityInContainerPart1++; break;
                        case 1: quantityInContainerPart2++; break;
                        case 2: quantityInContainerPart3++; break;
                        default: Debug.LogError("ERROR: Object part's ID is invalid and undefined. Part ID: " + objectPartsInScene[i].partID); break;
                    }

                    // Remove the part from the conveyor belt
                    spriteDraggableBin.transform.localScale = binScaleAdjustOnCatchPart;
                    // Removed from the scene list so later catch checks and the end-of-phase
                    // cleanup no longer see it.
                    objectPartsInScene.RemoveAt(i);

                    // Sound
                    GetSoundManager().PlaySoundEffect(clipCollectPart, 1.0f);

                    // The particle effect is optional and is placed at the same in-bin offset the
                    // part received.
                    if (particleSystemBin != null)
                    {
                        particleSystemBin.transform.localPosition = tVector;
                        particleSystemBin.Play();
                    }
                    #endregion
                }
                else
                {
                    // An uncaught part that falls below its own despawnAtPositionY counts as a
                    // miss and is recycled, not destroyed.
                    Vector3 partPos = objectPartsInScene[i].transform.localPosition;

                    if (partPos.y < objectPartsInScene[i].despawnAtPositionY)
                    {
                        // Made fully transparent and returned to its stored spawn point.
                        objectPartsInScene[i].GetComponent<UI2DSprite>().color = Color.clear;
                        objectPartsInScene[i].transform.localPosition = objectPartsInScene[i].spawnPoint;

                        // DatalienFactory-specific
                        // Adjust the delay before moving of all objects in scene
                        float longestPartDelayBeforeMoving = 0f;
                        // Re-queues the missed part behind every other part: with scene delays
                        // 10.34 and 15.04 and an after-miss value of 2.7, it gets 17.74.
                        foreach (ObjectPart_DatalienFactory part in objectPartsInScene)
                        {
                            float temp = part.delayBeforeMoving + objectPartsTimeBeforeMoveAfterMiss + objectPartsTimeBeforeMoveAfterMissAdjustPerDifficulty * difficulty;
                            if (longestPartDelayBeforeMoving < temp) longestPartDelayBeforeMoving = temp;
                        }

                        objectPartsInScene[i].delayBeforeMoving = longestPartDelayBeforeMoving;
                        // Restores the part's starting speed for its next run.
                        objectPartsInScene[i].moveSpeed = objectPartsInScene[i].initialMoveSpeed;

                        // Indicator that a part is missed!

                        if (!isTutorial)
                        {
                            // The indicator for this miss is the slot at the current count, and
                            // its alpha and scale tweens replay from the start before the count is
                            // raised.
                            tweenMissIndicator[partsMissed].GetComponent<TweenAlpha>().ResetToBeginning();
                            tweenMissIndicator[partsMissed].GetComponent<TweenAlpha>().PlayForward();
                            tweenMissIndicator[partsMissed].GetComponent<TweenScale>().ResetToBeginning();
                            tweenMissIndicator[partsMissed].GetComponent<TweenScale>().PlayForward();
                            partsMissed++;
                        }

                        // Sound
                        switch (objectPartsInScene[i].partID)
                        {
                            // Drop sound by part type: 0, 1 and 2 each have their own clip.
                            case 0: GetSoundManager().PlaySoundEffect(clipDropBlue, 1.0f); break;
                            case 1: GetSoundManager().PlaySoundEffect(clipDropRed, 1.0f); break;
                            case 2: GetSoundManager().PlaySoundEffect(clipDropYellow, 1.0f); break;
                            default: Debug.LogError("ERROR: Object part's ID is invalid and undefined. Part ID: " + objectPartsInScene[i].partID); break;
                        }

                        Debug.Log("Oh no, you missed a part. partsMissed: " + partsMissed);
                    }
                }
            }

            // Ends the catch phase once every type has reached its target; a type with a target of
            // 0 is already satisfied.
            if (quantityInContainerPart1 >= quantityInContainerPart1Total && quantityInContainerPart2 >= quantityInContainerPart2Total && quantityInContainerPart3 >= quantityInContainerPart3Total)
            {
                break;
            }

            // Outside the tutorial, two misses end the phase and the round counts as an immediate
            // failure.
            if (!isTutorial && partsMissed >= 2)
            {
                break;
            }

            // In debug builds the Space key skips the rest of the catch phase.
            if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Space))
            {
                break;
            }

            #region REMOVE IF NO TUTORIAL IS NEEDED
            // The helper hand appears after 0.5 seconds of the bin sitting at X of about zero at
            // difficulty 1, or after 2 seconds at any difficulty.
            if (objectPremotionHand != null)
            {
                if (Mathf.Abs(draggableBin.transform.localPosition.x) < Mathf.Epsilon)
                {
                    floatIdleTimer += Time.deltaTime;
                }
                else
                {
                    floatIdleTimer = 0f;
                }

                objectPremotionHand.SetActive((difficulty == 1 && floatIdleTimer > 0.5f) || floatIdleTimer > 2f);
            }
            #endregion

            // Waits one frame, so the catch checks run once per frame.
            yield return null;
        }

        // Hides the hand and destroys every part still on the conveyor; caught parts stay in the
        // bin.
        if (objectPremotionHand != null) objectPremotionHand.SetActive(false);

        for (int i = 0; i < objectPartsInScene.Count; i++)
        {
            Destroy(objectPartsInScene[i].gameObject);
        }

        objectPartsInScene.Clear();

        // On immediate failure the answer phase is skipped, so the submitted answer is the empty
        // string.
        if (!isTutorial && partsMissed >= 2)
        {
            Debug.Log("Missed at least two parts. Moving on to next question.");
            immediateFailure = true;
        }
        else
        {
            Debug.Log("Alright! Move on to part 2!");
            immediateFailure = false;
            currentStep = 1;

            #region Make bin undraggable
            foreach (ObjectPart_DatalienFactory part in objectPartsInScene)
            {
                part.GetComponent<BoxCollider2D>().enabled = false;
            }
            #endregion

            #region Move into second half of screen
            // These three coroutines run alongside the scroll below: the bin travels to its end
            // position while the parts window rises and grows.
            StartCoroutine(MoveBinToEndLocation());
            StartCoroutine(MoveBinWindowUp());
            StartCoroutine(MoveBinWindowScale());

            // The scroll steps sceneMoveRate units per frame, 120 frames at 16, and is scaled by
            // timeScale. It finally snaps to 1920, the value MoveBinToEndLocation waits for.
            for (int i = 0; i < 1920; i += sceneMoveRate)
            {
                objectMovableScene.transform.localPosition = Vector3.up * i * Time.timeScale;
                yield return null;
            }

            objectMovableScene.transform.localPosition = Vector3.up * 1920;
            #endregion

            #region Generate answers
            List<string> listSelectableAnswers = new List<string>();

            Debug.Log("[List of selectable answers]");
            // Letter answers always offer A, B and C in a random order.
            if (_question.answer == "A" || _question.answer == "B" || _question.answer == "C")
            {
                List<string> listPossibleAnswers = new List<string>();
                listPossibleAnswers.Add("A");
                listPossibleAnswers.Add("B");
                listPossibleAnswers.Add("C");

                for (int i = 0; i < 3; i++)
                {
                    int tRandomNumber = UnityEngine.Random.Range(0, listPossibleAnswers.Count);
                    Debug.Log("Item " + i + ": " + listPossibleAnswers[tRandomNumber]);
                    listSelectableAnswers.Add(listPossibleAnswers[tRandomNumber]);

                    listPossibleAnswers.RemoveAt(tRandomNumber);
                }
            }
            else
            {
                List<string> listPossibleAnswers = new List<string>();
                // Int32.Parse throws if the answer is neither a letter A to C nor an integer.
                int correctAnswer = Int32.Parse(_question.answer);
                listPossibleAnswers.Add(_question.answer);

                totalParts = 8;

                int additionalAnswerTemp1 = 0;
                // The first wrong answer is drawn from 1 to 7 until it differs from the correct
                // one; for answer 3 it comes from 1, 2, 4, 5, 6 or 7.
                do
                {
                    additionalAnswerTemp1 = UnityEngine.Random.Range(1, totalParts);

                } while (correctAnswer == additionalAnswerTemp1);

                int additionalAnswerTemp2 = 0;
                // The second wrong answer must differ from both the correct answer and the first
                // wrong one, giving three distinct choices.
                do
                {
                    additionalAnswerTemp2 = UnityEngine.Random.Range(1, totalParts);

                } while (correctAnswer == additionalAnswerTemp2 || additionalAnswerTemp1 == additionalAnswerTemp2);

                listPossibleAnswers.Add(additionalAnswerTemp1.ToString());
                listPossibleAnswers.Add(additionalAnswerTemp2.ToString());

                // Shuffles the three choices with the same draw-and-remove method used for the
                // parts.
                for (int i = 0; i < 3; i++)
                {
                    int tRandomNumber = UnityEngine.Random.Range(0, listPossibleAnswers.Count);
                    Debug.Log("Item " + (i + 1).ToString() + ": " + listPossibleAnswers[tRandomNumber] + " (" + (tRandomNumber + 1).ToString() + "/" + listPossibleAnswers.Count.ToString() + " in temporary list)");
                    listSelectableAnswers.Add(listPossibleAnswers[tRandomNumber]);

                    listPossibleAnswers.RemoveAt(tRandomNumber);
                }
            }
            #endregion

            // Hides the caught parts by setting their alpha to zero; they stay in the list until
            // the next round destroys them.
            for (int i = 0; i < objectPartsInContainer.Count; i++)
            {
                objectPartsInContainer[i].GetComponent<UI2DSprite>().alpha = 0f;
            }

            // Clears any tap made during the catch phase so it cannot submit an answer at once.
            tappedSubmit = false;

            int currentAnswerID = 0;

            float timer = 0f;

            spriteLeverKnobGlow.gameObject.SetActive(true);
            while (true)
            {
                timer += Time.deltaTime;

                // Every timeInBetweenSwitchingAnswers seconds the pivot rotation replays and the
                // next answer is selected.
                if (timer >= timeInBetweenSwitchingAnswers)
                {
                    timer = 0f;
                    StartCoroutine(RotateAnswersAnimation());
                    currentAnswerID++;
                }

                // Wraps the index after the third answer, so the choices cycle 0, 1, 2, 0 and so
                // on.
                if (currentAnswerID > 2) currentAnswerID = 0;

                labelCurrentAnswer.text = listSelectableAnswers[currentAnswerID];

                // Display the prior answer while the answer is still rotating
                if (currentAnswerID == 0) labelPreviousAnswer.text = listSelectableAnswers[listSelectableAnswers.Count - 1];
                else labelPreviousAnswer.text = listSelectableAnswers[currentAnswerID - 1];

                // A tap submits whichever answer is on screen in that frame.
                if (tappedSubmit == true)
                {
                    tappedSubmit = false;
                    playerAnswer = listSelectableAnswers[currentAnswerID];
                    break;
                }

                yield return null;
            }
            spriteLeverKnobGlow.gameObject.SetActive(false);
        }

        // Stores the answer for GameResult and hands control to the base class's submit flow.
        userAnswerInput = playerAnswer;
        SubmitAnswer();
    }

    /// <summary>
    /// Plays the result sequence for the current question and records the outcome. Normal mode then
    /// moves to the next question or ends an accuracy game, and adaptive mode reports to the
    /// progress bar. In the tutorial a correct answer starts the real game and a wrong one restarts
    /// the tutorial.
    /// </summary>
    IEnumerator GameResult(bool isTutorial = false)
    {
        GameManager_ZapZapMath.JsonAnswer userAnswer = new GameManager_ZapZapMath.JsonAnswer();

        #region Data-loading-in questions
        // Reads the same question again; this only matches the round's question while the base or
        // adaptive index is unchanged.
        ResponseQuestion_P264 _question = GetCurrentQuestion();
        #endregion

        // DatalienFactory-specific
        bool isAnswerCorrect = (userAnswerInput == _question.answer) && (!immediateFailure);

        #region Animation
        // After an immediate failure the lever, smoke and shake are skipped and the code goes
        // straight to scoring.
        if (!immediateFailure)
        {
            // Animate lever
            StartCoroutine(LeverAnimation());

            // Wait
            for (float i = 0f; i < 1.2f; i += Time.deltaTime)
            {
                yield return null;
            }

            // Smoke!
            StartCoroutine(SmokeAnimation(new Color(0.5f, 0.5f, 0.5f, 0.3f)));

            // Machine Shakes
            GetSoundManager().PlaySoundEffect(clipMachineShake, 1.0f);

            // Each pass moves up, waits, moves down and waits, and time is only checked after the
            // down half. With 0.4 for both delay and length, one pass takes about 0.8 seconds.
            float shakeTimer = 0f;
            while (shakeTimer < objectShakeOnSubmitLengthInSeconds)
            {
                // Shake the object
                foreach (GameObject go in objectShakeOnSubmit)
                {
                    go.transform.localPosition += Vector3.up * objectShakeOnSubmitIntensity;
                }

                for (float j = 0f; j < objectShakeOnSubmitVibrationDelay; j += Time.deltaTime)
                {
                    shakeTimer += Time.deltaTime;
                    yield return null;
                }

                // Back to original position
                foreach (GameObject go in objectShakeOnSubmit)
                {
                    // Equal up and down moves return each object to its starting position after
                    // every pass.
                    go.transform.localPosition += Vector3.down * objectShakeOnSubmitIntensity;
                }

                for (float j = 0f; j < objectShakeOnSubmitVibrationDelay; j += Time.deltaTime)
                {
                    shakeTimer += Time.deltaTime;
                    yield return null;
                }
            }

            yield return null;
        }
        #endregion

        #region Answer animation
        // A correct answer waits 0.8 seconds, then plays the assembly sound, the attention tweens
        // and the slide of the right-answer sprite.
        if (isAnswerCorrect)
        {
            // Wait
            for (float i = 0f; i < 0.8f; i += Time.deltaTime)
            {
                yield return null;
            }

            // Right answer - continuing movement of conveyor belt
            GetSoundManager().PlaySoundEffect(clipAssembly, 1.0f);

            spriteResultAttention.gameObject.SetActive(true);
            spriteResultAttention.GetComponent<TweenScale>().ResetToBeginning();
            spriteResultAttention.GetComponent<TweenScale>().PlayForward();
            spriteResultAttention.GetComponent<TweenAlpha>().ResetToBeginning();
            spriteResultAttention.GetComponent<TweenAlpha>().PlayForward();

            spriteQuestionResult.sprite2D = spriteQuestionResultRight;
            spriteQuestionResult.gameObject.SetActive(true);
            for (float i = 0f; i < spriteQuestionResultMoveTime; i += Time.deltaTime)
            {
                // Speed falls linearly from spriteQuestionResultMoveRate to zero, so the sprite
                // travels about rate times time over 2: 10 times 1.5 over 2 is 7.5 units.
                spriteQuestionResult.transform.localPosition += Vector3.right * spriteQuestionResultMoveRate * Time.deltaTime * (spriteQuestionResultMoveTime - i) / spriteQuestionResultMoveTime;
                yield return null;
            }
        }
        else if (!immediateFailure)
        {
            // Wait
            for (float i = 0f; i < 0.8f; i += Time.deltaTime)
            {
                yield return null;
            }

            // Wrong answer - contraption springs open - play sound
            GetSoundManager().PlaySoundEffect(clipWindowAttach, 1.0f);

            spriteQuestionResult.sprite2D = spriteQuestionResultWrong;
            spriteQuestionResult.gameObject.SetActive(true);

            foreach (UI2DSprite sprite in spriteFailSmoke)
            {
                sprite.gameObject.SetActive(true);
                sprite.GetComponent<TweenPosition>().ResetToBeginning();
                sprite.GetComponent<TweenAlpha>().ResetToBeginning();
                sprite.GetComponent<TweenPosition>().PlayForward();
                sprite.GetComponent<TweenAlpha>().PlayForward();
            }

            for (float i = 0f; i < spriteQuestionResultMoveTime; i += Time.deltaTime)
            {
                spriteQuestionResult.transform.localPosition += Vector3.right * spriteQuestionResultMoveRate * Time.deltaTime * (spriteQuestionResultMoveTime - i) / spriteQuestionResultMoveTime;
                yield return null;
            }
        }
        #endregion

        #region Normal game play
        // In normal mode, scoring waits 1 second, fades the cover in, waits 1 more second, then
        // reports progress; in the tutorial it shows a result overlay instead.
        if (GameSetting.IsNormalGameMode())
        {
            // If the answer is correct...
            if (isAnswerCorrect)
            {
                GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);

                // Tutorial answers never raise the correct count, but the score label is still
                // rewritten from it.
                if (!isTutorial)
                    IncreaseUserCorrectCount();
                userAnswer.correct = "1";
                ShowCorrect();
                // The score shown is the correct count times 1000.
                UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = (GetUserCorrectCount() * 1000).ToString();

                // In-between-questions wait time
                yield return new WaitForSeconds(1.0f);

                StartCoroutine(ScreenCoverFadeIn());

                yield return new WaitForSeconds(1f);

                if (!isTutorial)
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, _question.id, userAnswerInput);
                else
                {
                    objectTutorialResult[0].SetActive(true);
                    tappedSubmit = false;
                    // The tutorial overlay stays until TapButtonSubmit raises the flag again.
                    yield return new WaitUntil(() => tappedSubmit);
                    objectTutorialResult[0].SetActive(false);
                }
            }
            else
            {
                GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);

                userAnswer.correct = "0";
                ShowWrong();

                // In-between-questions wait time
                yield return new WaitForSeconds(1.0f);

                StartCoroutine(ScreenCoverFadeIn());

                yield return new WaitForSeconds(1f);

                // If the answer is wrong...
                if (!isTutorial)
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, _question.id, userAnswerInput);
                else
                {
                    objectTutorialResult[1].SetActive(true);
                    tappedSubmit = false;
                    yield return new WaitUntil(() => tappedSubmit);
                    objectTutorialResult[1].SetActive(false);
                }
            }
            // Stops the conveyor loop here too, because after an immediate failure
            // MoveBinToEndLocation, which normally stops it, never ran.
            GetSoundManager().StopSoundEffectInLoop("0");
            #endregion

            yield return null;

            #region Game logic in-between questions
            // Only real answers are recorded; the id and answer are copied into the answer object
            // before it is stored.
            if (!isTutorial)
            {
                #region Wrap up variables and stuff obtained from question and and user answer
                userAnswer.question_id = _question.id;
                userAnswer.answer = userAnswerInput;
                #endregion

                #region Store this round's question and user answer
                AddUserAnswerIntoList(userAnswer);
                #endregion

                // Ends game if game type ID is ACCURACY (1)
                if (isAnswerCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
                {
                    // In an accuracy game a wrong answer resets the correct count and ends the
                    // game at once.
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
                // A correct tutorial answer starts the real game; a wrong one resets the step
                // index and replays the tutorial round.
                if (isAnswerCorrect) StartGame();
                else
                {
                    tutorialIndex = 0;
                    ProceedToGameTutorial();
                }
            }
        }
        #endregion

        #region Adaptive Learning mode
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // In adaptive mode the cover starts fading in at once and runs alongside the feedback
            // below.
            StartCoroutine(ScreenCoverFadeIn());

            // If the answer is correct...
            if (isAnswerCorrect)

            {
                GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);

                IncreaseUserCorrectCount();
                userAnswer.correct = "1";
                ShowCorrect();
            }
            else
            {
                GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);

                userAnswer.correct = "0";
                ShowWrong();

                // After a wrong adaptive answer, waits 1.5 seconds, then fills the answer panel
                // with the question, the answer and the three part counts.
                yield return new WaitForSeconds(1.5f);

                // Giving the last answer respective to the wrong question(s)
                if (labelAnswerDisplayA != null)
                {
                    labelAnswerDisplayA.text = labelCurrentQuestion.text;
                }

                if (labelAnswerDisplayB != null)
                {
                    labelAnswerDisplayB.text = GetCurrentQuestion().answer;
                }

                if (labelAnswerDisplayC.Length > 0)
                {
                    labelAnswerDisplayC[0].text = GetCurrentQuestion().question_param_1;
                    labelAnswerDisplayC[1].text = GetCurrentQuestion().question_param_2;
                    labelAnswerDisplayC[2].text = GetCurrentQuestion().question_param_3;
                }

                for (int i = 0; i < groupAnswerDisplayGaugeBar1.Length; i++)
                {
                    // Shows bar i only if i plus one is within the parameter value; with "3", bars
                    // 0 to 2 are at full scale and the rest are scaled to zero.
                    if ((i + 1) <= int.Parse(GetCurrentQuestion().question_param_1))
                    {
                        groupAnswerDisplayGaugeBar1[i].transform.localScale = Vector3.one;
                    }
                    else
                    {
                        groupAnswerDisplayGaugeBar1[i].transform.localScale = Vector3.zero;
                    }
                }
                for (int i = 0; i < groupAnswerDisplayGaugeBar2.Length; i++)
                {
                    if ((i + 1) <= int.Parse(GetCurrentQuestion().question_param_2))
                    {
                        groupAnswerDisplayGaugeBar2[i].transform.localScale = Vector3.one;
                    }
                    else
                    {
                        groupAnswerDisplayGaugeBar2[i].transform.localScale = Vector3.zero;
                    }
                }
                for (int i = 0; i < groupAnswerDisplayGaugeBar3.Length; i++)
                {
                    if ((i + 1) <= int.Parse(GetCurrentQuestion().question_param_3))
                    {
                        groupAnswerDisplayGaugeBar3[i].transform.localScale = Vector3.one;
                    }
                    else
                    {
                        groupAnswerDisplayGaugeBar3[i].transform.localScale = Vector3.zero;
                    }
                }

                // The panel stays in for 4 seconds, then plays out, followed by a 0.5-second wait.
                panelAnswerDisplay.PlayCorrectPanelIn();
                yield return new WaitForSeconds(4f);
                panelAnswerDisplay.PlayCorrectPanelOut();

                yield return new WaitForSeconds(0.5f);
            }

            // Waits at least one frame, then until the adaptive feedback animation has finished,
            // before reporting progress.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());

            #region Wrap up variables and stuff obtained from question and and user answer
            userAnswer.question_id = _question.id;
            userAnswer.answer = userAnswerInput;
            #endregion

            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
            #endregion
        }

        // Hides the result sprite and fail smoke for the next round.
        spriteQuestionResult.gameObject.SetActive(false);
        foreach (UI2DSprite sprite in spriteFailSmoke) { sprite.gameObject.SetActive(false); }
    }

    /// <summary>
    /// Shows the cover and raises its alpha from 0 by spriteScreenCoverOpacityAdjustRate per
    /// second, then sets alpha to exactly 1 at the end.
    /// </summary>
    IEnumerator ScreenCoverFadeIn()
    {
        StopCoroutine(ScreenCoverFadeOut());
        yield return null;

        spriteScreenCover.gameObject.SetActive(true);
        Color tc = spriteScreenCover.color;

        // Cover fades into view
        for (float i = 0f; i < 1f; i += spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
        {
            tc.a = i;
            spriteScreenCover.color = tc;
            yield return null;
        }
        tc.a = 1f;
        spriteScreenCover.color = tc;
    }

    /// <summary>
    /// Lowers the cover's alpha from 1 toward 0 at the same rate, then deactivates the cover
    /// object.
    /// </summary>
    IEnumerator ScreenCoverFadeOut()
    {
        StopCoroutine(ScreenCoverFadeIn());
        yield return null;

        Color tc = spriteScreenCover.color;

        // Cover fades out of view
        for (float i = 1f; i > 0f; i -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
        {
            tc.a = i;
            spriteScreenCover.color = tc;
            yield return null;
        }

        spriteScreenCover.gameObject.SetActive(false);
    }

    #region REMOVE IF NO TUTORIAL IS NEEDED
    /// <summary>
    /// Shows only the step at tutorialIndex, or none when the index is past the list. The index
    /// advances only when the game status is TUTORIAL. Otherwise it resets to 0.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        foreach (GameObject obj in tutorialStepObjectList)
        {
            obj.SetActive(false);
        }

        if (tutorialIndex < tutorialStepObjectList.Count)
        {
            tutorialStepObjectList[tutorialIndex].SetActive(true);
        }

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            tutorialIndex++;
        }
        else
        {
            tutorialIndex = 0;
        }
    }
    #endregion

    /// <summary>
    /// Moves the bin in two stages. It first heads for a point 120 units above the end position,
    /// then waits for the scene scroll to finish, then settles onto the end position. After that it
    /// shows the localized question and plays the window pulse.
    /// </summary>
    IEnumerator MoveBinToEndLocation()
    {
        yield return null;

        while (true)
        {
            Vector3 moveDir = draggableBinEndPos - draggableBin.transform.localPosition;
            // Offsets the target 120 units upward, so the first stage stops above the end
            // position.
            moveDir.y += 120f;
            // Steps are per frame, 0.7 times sceneMoveRate (11.2 at 16), scaled by timeScale; the
            // stage ends once the bin is within one step of the raised target.
            draggableBin.transform.localPosition += moveDir.normalized * 0.7f * sceneMoveRate * Time.timeScale;

            if (Vector3.Distance(draggableBin.transform.localPosition, draggableBinEndPos + new Vector3(0f, 120f, 0f)) < 0.7f * sceneMoveRate)
            {
                break;
            }
            yield return null;
        }

        // The conveyor loop stops once the bin leaves the belt area.
        GetSoundManager().StopSoundEffectInLoop("0");

        // Wait until the stuff on screen has vanished
        while (objectMovableScene.transform.localPosition.y < 1919f) { yield return null; }

        // Second stage: 0.4 times sceneMoveRate per frame (6.4 at 16) until the bin is within 0.5
        // times the rate (8 units), then it snaps exactly onto the end position.
        while (true)
        {
            Vector3 moveDir = (draggableBinEndPos - draggableBin.transform.localPosition).normalized;

            draggableBin.transform.localPosition += moveDir * 0.4f * sceneMoveRate * Time.timeScale;

            if (Vector3.Distance(draggableBin.transform.localPosition, draggableBinEndPos) < 0.5f * sceneMoveRate)
            {
                break;
            }
            yield return null;
        }

        GetSoundManager().PlaySoundEffect(clipWindowAttach, 1.0f);

        // Special display of words of the question
        labelCurrentQuestion.text = GameSetting.GetLocalizedString(GetCurrentQuestion().question);

        draggableBin.transform.localPosition = draggableBinEndPos;

        spritePartsWindowPulsing.gameObject.SetActive(true);

        float currentScale = 1f;

        // The pulse fades from alpha 1 at spritePartsWindowPulsingOpacityDecrementRate per second
        // while growing; with the defaults it lasts about 1 second and reaches a scale of about
        // 1.5.
        for (float i = 1f; i > 0f; i -= Time.deltaTime * spritePartsWindowPulsingOpacityDecrementRate)
        {
            currentScale += spritePartsWindowPulsingScaleIncreaseRate * Time.deltaTime;
            spritePartsWindowPulsing.transform.localScale = Vector3.one * currentScale;

            Color c = spritePartsWindowPulsing.color;
            c.a = i;
            spritePartsWindowPulsing.color = c;

            yield return null;
        }

        spritePartsWindowPulsing.gameObject.SetActive(false);
    }

    /// <summary>
    /// Raises the parts window 0.4 times sceneMoveRate per frame until it passes
    /// groupPartsDisplayWindowMovePosY, then clamps it there with X and Z set to zero.
    /// </summary>
    IEnumerator MoveBinWindowUp()
    {
        yield return null;

        while (true)
        {
            groupPartsDisplayWindow.transform.localPosition += Vector3.up * 0.4f * sceneMoveRate * Time.timeScale;

            if (groupPartsDisplayWindow.transform.localPosition.y > groupPartsDisplayWindowMovePosY)
            {
                groupPartsDisplayWindow.transform.localPosition = new Vector3(0f, groupPartsDisplayWindowMovePosY, 0f);
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Grows the parts window from scale 1 by groupPartsDisplayWindowScaleIncreaseRate per second
    /// and clamps it at the target; with 0.25 and 1.3 this takes about 1.2 seconds.
    /// </summary>
    IEnumerator MoveBinWindowScale()
    {
        yield return null;

        float windowScale = 1f;

        while (true)
        {
            windowScale += groupPartsDisplayWindowScaleIncreaseRate * Time.deltaTime;
            groupPartsDisplayWindow.transform.localScale = Vector3.one * windowScale;

            if (windowScale > groupPartsDisplayWindowScaleTarget)
            {
                groupPartsDisplayWindow.transform.localScale = Vector3.one * groupPartsDisplayWindowScaleTarget;
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Jumps the answer pivot to the starting angle, plays the change sound, turns it at the
    /// rotation rate while the angle is below zero, then snaps it to zero. A start at or above zero
    /// gets a single step before the snap.
    /// </summary>
    IEnumerator RotateAnswersAnimation()
    {
        float cRotation = pivotLabelAnswersStartingRotation;

        pivotLabelAnswers.transform.localRotation = Quaternion.Euler(0f, 0f, cRotation);

        GetSoundManager().PlaySoundEffect(clipAnswerChange, 1.0f);

        do
        {
            yield return null;
            cRotation += pivotLabelAnswersRotationRate * Time.deltaTime;
            pivotLabelAnswers.transform.localRotation = Quaternion.Euler(0f, 0f, cRotation);
        } while (cRotation < 0f);

        pivotLabelAnswers.transform.localRotation = Quaternion.Euler(Vector3.zero);

        yield return null;
    }

    /// <summary>
    /// Shrinks the lever handle's Y scale from 1 down to the target, then grows it back at twice
    /// the rate, keeping the knob at the handle's top. With rate 1 and target 0.4 this takes about
    /// 0.6 seconds down and 0.3 seconds up.
    /// </summary>
    IEnumerator LeverAnimation()
    {
        yield return null;

        // Play sound of lever element
        GetSoundManager().PlaySoundEffect(clipMachineSwitch, 1.0f);

        for (float i = 1f; i > spriteLeverSubmitAdjustTarget; i -= spriteLeverSubmitAdjustRate * Time.deltaTime)
        {
            spriteLeverHandleSubmit.transform.localScale = new Vector3(1f, i, 1f);
            // The knob sits at the handle position plus its height times the current scale, so it
            // follows the top of the shrinking handle.
            spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height * i;
            yield return null;

        }

        // Speed pop back up
        for (float i = spriteLeverSubmitAdjustTarget; i < 1f; i += (spriteLeverSubmitAdjustRate * Time.deltaTime * 2f))
        {
            spriteLeverHandleSubmit.transform.localScale = new Vector3(1f, i, 1f);
            spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height * i;
            yield return null;
        }

        // Adjust back to original size
        spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height;
        spriteLeverHandleSubmit.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Resets the smoke to its initial position, moves it up at spriteSmokeMoveSpeed per second and
    /// fades it out, then hides it.
    /// </summary>
    IEnumerator SmokeAnimation(Color tColor)
    {
        yield return null;

        spriteSmoke.gameObject.SetActive(true);
        spriteSmoke.transform.localPosition = spriteSmokeInitialPosition;

        for (float i = 1f; i > 0f; i -= spriteSmokeOpacityDecreaseRate * Time.deltaTime)
        {
            spriteSmoke.transform.localPosition += Vector3.up * Time.deltaTime * spriteSmokeMoveSpeed;

            // The alpha of the passed color is replaced by half the fade value, so the smoke
            // starts at alpha 0.5 and fades to 0.
            tColor.a = i * 0.5f;
            spriteSmoke.color = tColor;

            yield return null;
        }

        spriteSmoke.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs for the life of this component, redrawing the three sets of gauge bars every frame from
    /// the shared caught counters.
    /// </summary>
    IEnumerator UpdateLabelPartsQuantityInContainer()
    {
        yield return null;

        while (true)
        {
            for (int i = 0; i < groupPartsQuantityGaugeBar1.Length; i++)
            {
                // Bar i of a type is shown once at least i plus one parts of that type are caught;
                // with two caught, bars 0 and 1 are at full scale.
                if ((i + 1) <= quantityInContainerPart1)
                {
                    groupPartsQuantityGaugeBar1[i].transform.localScale = Vector3.one;
                }
                else
                {
                    groupPartsQuantityGaugeBar1[i].transform.localScale = Vector3.zero;
                }
            }
            for (int i = 0; i < groupPartsQuantityGaugeBar2.Length; i++)
            {
                if ((i + 1) <= quantityInContainerPart2)
                {
                    groupPartsQuantityGaugeBar2[i].transform.localScale = Vector3.one;
                }
                else
                {
                    groupPartsQuantityGaugeBar2[i].transform.localScale = Vector3.zero;
                }
            }
            for (int i = 0; i < groupPartsQuantityGaugeBar3.Length; i++)
            {
                if ((i + 1) <= quantityInContainerPart3)
                {
                    groupPartsQuantityGaugeBar3[i].transform.localScale = Vector3.one;
                }
                else
                {
                    groupPartsQuantityGaugeBar3[i].transform.localScale = Vector3.zero;
                }
            }

            yield return null;
        }
    }
}
