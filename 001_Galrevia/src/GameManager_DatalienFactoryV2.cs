/*
 * Runs one question of a part-catching counting game and then judges the answer.
 * GameLoopAnswerInput reads three part counts from the current question, shuffles and spawns that
 * many parts, and moves the draggable bin's catches into per-type counters; FixedUpdate and
 * UpdateLabelPartsQuantityInContainer read those counters every frame to draw the gauge and
 * labels. The catch phase ends when every count is met, after two misses outside the tutorial, or
 * on Space in a debug build. On success the scene scrolls up, the bin docks at a window, and three
 * candidate answers cycle until TapButtonSubmit sets tappedSubmit. The chosen text goes to
 * userAnswerInput before SubmitAnswer is called; GameResult, started by RunSubmittingAnswer or its
 * tutorial variant, compares it with the question, with immediateFailure forcing a wrong result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

using Newtonsoft.Json;
using System.Linq;
using Random = UnityEngine.Random;


/// <summary>
/// Main game related functions in this class
/// </summary>
public class GameManager_DatalienFactoryV2 : GameManager_ZapZapMath
{
    /// <summary>
    /// Filled by DeserializeObjectFromJson and read by GetQuestions, GetQuestionResponseData and
    /// GetCurrentQuestion, so deserialization has to come before any of them runs.
    /// </summary>
    private JsonResponse_P202 questionData;

    public GameObject gameObjectParent;

    /// <summary>
    /// Indexed by part type id 0, 1 or 2, taken from objectPartsToSpawn.
    /// </summary>
    public ObjectPart_DatalienFactory[] objectPartsPrefab;
    /// <summary>
    /// Each spawned part gets a random x offset in [-300, 300] around objectPartsSpawnPoint by
    /// default, and keeps that point as its respawn point.
    /// </summary>
    public float objectPartsSpawnRandomOffsetX = 300f;
    public Vector3 objectPartsSpawnPoint;
    /// <summary>
    /// Multiplied by (2.2 + spawn order) to give each part its delayBeforeMoving value; see the
    /// worked example where parts are spawned.
    /// </summary>
    public float objectPartsTimeBeforeMovePerPart = 5f;
    /// <summary>
    /// Added to the largest delayBeforeMoving among the parts still in the scene when a part is
    /// missed, so the missed part gets a value at least this much above every other one.
    /// </summary>
    public float objectPartsTimeBeforeMoveAfterMiss = 3f;
    /// <summary>
    /// Multiplied by the playing difficulty and added to the per-part factor; at difficulty 3 the
    /// default factor becomes 5 + (-0.1 × 3) = 4.7.
    /// </summary>
    public float objectPartsTimeBeforeMovePerPartAdjustPerDifficulty = -.1f;
    public float objectPartsTimeBeforeMoveAfterMissAdjustPerDifficulty = -.1f;

    /// <summary>
    /// The radius to determine if a part should be picked up by the container
    /// </summary>
    public float binPartCatchRadius = 300f;
    /// <summary>
    /// The distance to apply to the parts inside the bin when a part has collided with the bin
    /// </summary>
    public Vector2 binPartPositionOffset;
    /// <summary>
    /// Adjustable scale (percent) of the parts inside the bin
    /// </summary>
    public float binPartScaleAdjust = .6f;
    /// <summary>
    /// Set on the bin sprite at each catch as a bump; FixedUpdate eases it back to one at
    /// binScaleReadjust per second.
    /// </summary>
    public Vector3 binScaleAdjustOnCatchPart = Vector3.one;
    public float binScaleReadjust = 4f;

    public DraggableCollectionBin draggableBin;
    public UI2DSprite spriteDraggableBin;
    /// <summary>
    /// Captured in OnStart and restored at the start of each question, because MoveBinToEndLocation
    /// leaves the bin at draggableBinEndPos.
    /// </summary>
    private Vector3 draggableBinStartPos;
    /// <summary>
    /// MoveBinToEndLocation first aims 120 units above this point, then settles onto it.
    /// </summary>
    public Vector3 draggableBinEndPos;

    public ParticleSystem particleSystemBin;

    /// <summary>
    /// Per-frame step in units. The scene scroll advances by this amount to 1920, so the default 16
    /// takes 120 frames. The bin and window movement speeds are fractions of it.
    /// </summary>
    public int sceneMoveRate = 16;

    public GameObject objectMovableScene;

    /// <summary>
    /// FixedUpdate colours the first partsMissed entries red and the rest green.
    /// </summary>
    public UI2DSprite[] spriteMissIndicator;
    /// <summary>
    /// Indexed by partsMissed before it is incremented, so the first miss plays entry 0 and the
    /// second plays entry 1.
    /// </summary>
    public UI2DSprite[] tweenMissIndicator;

    /// <summary>
    /// Shuffled part type ids, one per part to spawn, rebuilt at each question.
    /// </summary>
    List<int> objectPartsToSpawn = new List<int>();
    /// <summary>
    /// Parts that are still moving and can still be caught or missed. A part leaves this list when
    /// it is caught.
    /// </summary>
    List<ObjectPart_DatalienFactory> objectPartsInScene = new List<ObjectPart_DatalienFactory>();
    /// <summary>
    /// Caught parts, parented under the bin. They are destroyed at the start of the next question.
    /// </summary>
    List<ObjectPart_DatalienFactory> objectPartsInContainer = new List<ObjectPart_DatalienFactory>();

    public GameObject groupPartsDisplayWindow;
    /// <summary>
    /// Initial positions captured once in OnStart, so the per-difficulty offsets are always applied
    /// from the same base and do not add up across questions.
    /// </summary>
    List<Vector3> groupPartsDisplayPosInit = new List<Vector3>();
    /// <summary>
    /// Target local y for MoveBinWindowUp, which then snaps the window to x 0 at this height.
    /// </summary>
    public float groupPartsDisplayWindowMovePosY;
    public float groupPartsDisplayWindowScaleTarget = 1.3f;
    public float groupPartsDisplayWindowScaleIncreaseRate = .25f;
    public GameObject[] groupPartsDisplay;
    public UILabel[] labelPartsQuantity;

    public UI2DSprite spritePartsWindowPulsing;
    public float spritePartsWindowPulsingScaleIncreaseRate = .5f;
    public float spritePartsWindowPulsingOpacityDecrementRate = 1f;

    public UILabel labelPartsCaughtAndTotal;
    public UI2DSprite spriteGaugePartsCaught;

    public UILabel labelCurrentQuestion;
    public UILabel labelCurrentAnswer;
    public UILabel labelPreviousAnswer;
    /// <summary>
    /// Seconds each candidate answer stays shown before the next one rotates in.
    /// </summary>
    public float timeInBetweenSwitchingAnswers = 2.5f; 

    public GameObject pivotLabelAnswers;
    /// <summary>
    /// RotateAnswersAnimation steps up from this angle while it is below zero. A non-negative value
    /// like the default 30 gives a single step before the snap back to zero.
    /// </summary>
    public float pivotLabelAnswersStartingRotation = 30f;
    public float pivotLabelAnswersRotationRate = 120f;

    public GameObject[] objectShakeOnSubmit;
    public float objectShakeOnSubmitIntensity = 20f;
    /// <summary>
    /// Each shake cycle moves the objects up, waits this long, moves them down and waits again.
    /// Elapsed time is checked only between cycles, so with defaults 0.4 and 0.4 exactly one full
    /// up-down cycle runs, lasting about 0.8 s.
    /// </summary>
    public float objectShakeOnSubmitVibrationDelay = .4f;
    public float objectShakeOnSubmitLengthInSeconds = .4f;

    public UI2DSprite spriteLeverHandleSubmit;
    public UI2DSprite spriteLeverKnobSubmit;
    public UI2DSprite spriteLeverKnobGlow;
    /// <summary>
    /// The lever handle's y scale falls from 1 to spriteLeverSubmitAdjustTarget at this rate per
    /// second, then rises back at twice the rate. With defaults that is about 0.6 s down and 0.3 s
    /// up.
    /// </summary>
    public float spriteLeverSubmitAdjustRate = 1f;
    public float spriteLeverSubmitAdjustTarget = .4f;
    public UI2DSprite spriteSmoke;
    /// <summary>
    /// Captured in OnStart so that each SmokeAnimation starts from the same place, not from where
    /// the previous rise ended.
    /// </summary>
    private Vector3 spriteSmokeInitialPosition;
    public float spriteSmokeMoveSpeed = 100f;
    public float spriteSmokeOpacityDecreaseRate = 1f;
    public UI2DSprite[] spriteFailSmoke;

    public UI2DSprite spriteQuestionResult;
    public UI2DSprite spriteResultAttention;
    /// <summary>
    /// Restored at each question start, because GameResult slides the result sprite to the right.
    /// </summary>
    private Vector3 spriteQuestionResultInitialPosition;
    /// <summary>
    /// The slide speed falls linearly from this rate to zero over spriteQuestionResultMoveTime, so
    /// the total distance is about rate × time / 2, which is 7.5 units with the defaults.
    /// </summary>
    public float spriteQuestionResultMoveRate = 10f;
    public float spriteQuestionResultMoveTime = 1.5f;
    public Sprite spriteQuestionResultRight;
    public Sprite spriteQuestionResultWrong;

    public UI2DSprite spriteScreenCover;
    /// <summary>
    /// Alpha change per second for both screen-cover fades; at 1.2 a fade takes about 0.83 s.
    /// </summary>
    public float spriteScreenCoverOpacityAdjustRate = 1.2f;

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

    public GameObject objectPremotionHand;
    /// <summary>
    /// Seconds the bin has sat at local x zero; it drives the hint hand during the catch phase.
    /// </summary>
    private float floatIdleTimer;

    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public GameObject[] objectTutorialResult;
    /// <summary>
    /// Next entry of tutorialStepObjectList to show. It is set back to 0 when a wrong tutorial
    /// answer replays the tutorial.
    /// </summary>
    private int tutorialIndex;

    public CorrectAnswerDisplay panelAnswerDisplay;
    public UILabel labelAnswerDisplayA;
    public UILabel labelAnswerDisplayB;
    public GameObject objectAnswerDisplayCFinal;
    public UILabel[] labelAnswerDisplayC;

    /// <summary>
    /// Set to 0 when a question starts and to 1 once the catch phase succeeds and the answer phase
    /// begins.
    /// </summary>
    [HideInInspector]
    public int currentStep;

    /// <summary>
    /// Answer text chosen in GameLoopAnswerInput and compared in GameResult; it is empty after an
    /// immediate failure.
    /// </summary>
    private string userAnswerInput = string.Empty;

    /// <summary>
    /// Set by TapButtonSubmit. It is consumed both by the answer-cycling loop and by the tutorial
    /// result screens, so each of them clears it before waiting.
    /// </summary>
    private bool tappedSubmit;

    /// <summary>
    /// Filled by GenerateDummyQuestions and indexed by the current question index when useDummyData
    /// is set.
    /// </summary>
    private List<ResponseQuestion_P202> dummyQuestionList = new List<ResponseQuestion_P202>();

    /// <summary>
    /// Parts of types 0, 1 and 2 caught in the current question.
    /// </summary>
    private int quantityInContainerPart1;
    private int quantityInContainerPart2;
    private int quantityInContainerPart3;

    /// <summary>
    /// Targets parsed from question_param_1 to question_param_3. A target of zero counts as met
    /// straight away.
    /// </summary>
    private int quantityInContainerPart1Total;
    private int quantityInContainerPart2Total;
    private int quantityInContainerPart3Total;

    /// <summary>
    /// Misses in the current question; it is reset at each question and ends the catch phase at 2
    /// outside the tutorial.
    /// </summary>
    private int partsMissed;
    /// <summary>
    /// Exclusive upper bound for random wrong answers, chosen from the difficulty.
    /// </summary>
    private int totalParts;
    /// <summary>
    /// Set when the catch phase ends; GameResult then skips the lever and shake and treats the
    /// answer as wrong.
    /// </summary>
    private bool immediateFailure;

    /// <summary>
    /// Parses the response. In adaptive mode it also builds a difficulty-to-question-count map.
    /// Each difficulty string must parse as an integer and appear only once, since int.Parse and
    /// Dictionary.Add throw otherwise.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P202>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                // Only when the adaptive manager reports it is online does it receive the question
                // data and totalGameTime.
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            Dictionary<int, int> totalQuestionCountPerDifficulty = new Dictionary<int, int>();

            for (int i = 0; i < questionData.data.all_questions.Count; i++)
            {
                totalQuestionCountPerDifficulty.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionCountPerDifficulty);
        }
    }

    /// <summary>
    /// Returns the question list of the first group whose difficulty text matches exactly, or null
    /// when no group matches.
    /// </summary>
    private List<ResponseQuestion_P202> GetQuestions(string difficulty)
    {
        for (int i = 0; i < questionData.data.all_questions.Count; i++)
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
    /// <summary>
    /// Outside the tutorial it picks by mode: the normal list by question index, the dummy list, or
    /// the adaptive group at the manager's index. The tutorial, and any other mode, gets the fixed
    /// sample question below.
    /// </summary>
    protected ResponseQuestion_P202 GetCurrentQuestion()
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
                    int currentQuestionDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    // The adaptive difficulty level is turned into text so it can match the string
                    // difficulty stored in all_questions.
                    List<ResponseQuestion_P202> questions = GetQuestions(currentQuestionDifficulty.ToString());
                    int difficultyBaseQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                    // Indexes into the list for the current difficulty, not into the normal-mode
                    // questions list.
                    return questions[difficultyBaseQuestionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // A fixed tutorial question with two type-0 parts, one type-1 part and no type-2 parts, so
        // its answer is 2 + 1 + 0 = 3.
        return new ResponseQuestion_P202()
        {
            id = "0",
            difficulty = "1",
            question = "What is the total number of parts?",
            answer = "3",
            question_param_1 = "2",
            question_param_2 = "1",
            question_param_3 = "0"
        };
    }

    protected override void OnStart()
    {
        // Positions are captured before any coroutine moves these objects; later questions reset
        // to these values.
        draggableBinStartPos = draggableBin.transform.localPosition;
        spriteSmoke.gameObject.SetActive(false);
        spriteLeverKnobGlow.gameObject.SetActive(false);
        spriteScreenCover.gameObject.SetActive(true);
        spriteSmokeInitialPosition = spriteSmoke.transform.localPosition;
        spriteQuestionResultInitialPosition = spriteQuestionResult.transform.localPosition;
        // Puts the knob at the top of the handle, at the handle's position plus its height.
        // LeverAnimation moves it the same way as it scales the handle.
        spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height;
        spriteQuestionResult.gameObject.SetActive(false);
        // Every display group is enabled here; GameLoopAnswerInput hides the third one at low
        // difficulty.
        foreach (GameObject item in groupPartsDisplay)
        {
            item.SetActive(true);
        }
        foreach (UI2DSprite item in spriteFailSmoke)
        {
            item.gameObject.SetActive(false);
        }
        spritePartsWindowPulsing.gameObject.SetActive(false);
        if (objectPremotionHand != null)
        {
            objectPremotionHand.SetActive(false);
        }


        foreach (GameObject item in groupPartsDisplay)
        {
            groupPartsDisplayPosInit.Add(item.transform.localPosition);
        }

        if (SingletonForScene<VoiceOverAssetBundleManager>.Instance != null)
        {
            SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        }

        // This label refresh loop never ends, so it runs for as long as this component does.
        StartCoroutine(UpdateLabelPartsQuantityInContainer());
    }

    /// <summary>
    /// In adaptive mode the game loop starts whenever the manager initializes or replays a
    /// question, rather than from this method.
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

    protected override void OnGameStarted()
    {
        // Starts the catch and answer loop for the first question.
        StartCoroutine(GameLoopAnswerInput());
    }

    protected override void OnGameEnded()
    {

    }

    protected override void InitializeQuestion()
    {

    }

    protected override void ProceedToGameTutorial()
    {
        // Same loop in tutorial mode, where misses are not counted and the catch phase cannot
        // fail.
        StartCoroutine(GameLoopAnswerInput(true));
    }

    protected override void ProceedToPlayingGame()
    {
        StartCoroutine(GameLoopAnswerInput());
    }

    protected override void OnAnswerSubmitted()
    {
    }

    protected override void RunSubmittingAnswer()
    {
        // GameResult judges userAnswerInput, which GameLoopAnswerInput set just before calling
        // SubmitAnswer.
        StartCoroutine(GameResult());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(GameResult(true));
    }

    protected override void RunNextQuestionAnimation()
    {
        // Each new question reruns the full loop, which first clears the previous question's
        // parts.
        StartCoroutine(GameLoopAnswerInput());
    }

    /// <summary>
    /// Builds five fixed questions, each with difficulty "1" and answer "1", and no part
    /// parameters.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        for (int i = 0; i < 5; i++)
        {
            ResponseQuestion_P202 dummyQuestion = new ResponseQuestion_P202();
            dummyQuestion.id = i.ToString();
            dummyQuestion.difficulty = "1";
            dummyQuestion.question = "Solve this equation!";
            dummyQuestion.answer = "1";

            dummyQuestionList.Add(dummyQuestion);

            Debug.Log(((i + 1).ToString()) + ": " + dummyQuestion.question + " | " + dummyQuestion.answer);

        }
    }

    /// <summary>
    /// Each physics step refreshes the miss lights, the caught/total label and the gauge from the
    /// shared counters, and eases the bin bump back.
    /// </summary>
    void FixedUpdate()
    {

        for (int i = 0; i < spriteMissIndicator.Length; i++)
        {
            if (partsMissed > i)
            {
                spriteMissIndicator[i].color = Color.red;
            }
            else
            {
                spriteMissIndicator[i].color = Color.green;
            }
        }

        labelPartsCaughtAndTotal.text = (quantityInContainerPart1 + quantityInContainerPart2 + quantityInContainerPart3).ToString() + "/" + (quantityInContainerPart1Total + quantityInContainerPart2Total + +quantityInContainerPart3Total).ToString();

        // The gauge shows the fraction still to catch: with 3 of 4 parts caught, the fill is 1 -
        // 3/4 = 0.25. Multiplying by 1f makes the division floating point.
        spriteGaugePartsCaught.fillAmount = 1f - ((1f * (quantityInContainerPart1 + quantityInContainerPart2 + quantityInContainerPart3)) / (quantityInContainerPart1Total + quantityInContainerPart2Total + quantityInContainerPart3Total));

        // Time.deltaTime reports the fixed step inside FixedUpdate, so the bin scale eases toward
        // one at a frame-rate-independent pace.
        spriteDraggableBin.transform.localScale = Vector3.Lerp(spriteDraggableBin.transform.localScale, Vector3.one, binScaleReadjust * Time.deltaTime);
    }

    public void TapButtonSubmit()
    {
        // Only raises a flag; the loop waiting for it consumes it on its next frame.
        tappedSubmit = true;
    }

    /// <summary>
    /// Runs one whole question: it resets the scene, spawns the parts, runs the catch loop and then
    /// the answer loop, and ends by calling SubmitAnswer.
    /// </summary>
    System.Collections.IEnumerator GameLoopAnswerInput(bool isTutorial = false)
    {
        ResponseQuestion_P202 _question = GetCurrentQuestion();

        Debug.Log("Question: " + _question.question);
        Debug.Log("Answer: " + _question.answer);

        // Parts left from the previous question, whether moving or caught, are destroyed before
        // the lists are cleared.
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

        // A chained assignment that puts both the scrolling scene and the parts window back at the
        // origin.
        objectMovableScene.transform.localPosition = groupPartsDisplayWindow.transform.localPosition = Vector3.zero;
        groupPartsDisplayWindow.transform.localScale = Vector3.one;

        draggableBin.transform.localPosition = draggableBinStartPos;
        spriteQuestionResult.transform.localPosition = spriteQuestionResultInitialPosition;

        quantityInContainerPart1 = quantityInContainerPart2 = quantityInContainerPart3 = 0;

        string playerAnswer = string.Empty;

        // The difficulty being played (the adaptive manager's, or the player's in normal mode)
        // scales the spawn delays below.
        int difficulty = GetPlayingDifficultyLevel();
        currentStep = 0;

        // Each count is parsed twice, once as the target and once as the spawn count; for example
        // "2", "1", "0" gives targets 2, 1, 0 and three parts.
        quantityInContainerPart1Total = int.Parse(_question.question_param_1);
        int partType1SpawnQuantity = int.Parse(_question.question_param_1);
        quantityInContainerPart2Total = int.Parse(_question.question_param_2);
        int partType2SpawnQuantity = int.Parse(_question.question_param_2);
        quantityInContainerPart3Total = int.Parse(_question.question_param_3);
        int partType3SpawnQuantity = int.Parse(_question.question_param_3);

        // Builds the ordered type list, for example [0, 0, 1] for counts 2, 1, 0.
        List<int> partsList = new List<int>();
        for (int i = 0; i < partType1SpawnQuantity; i++)
        {
            partsList.Add(0);
        }
        for (int i = 0; i < partType2SpawnQuantity; i++)
        {
            partsList.Add(1);
        }
        for (int i = 0; i < partType3SpawnQuantity; i++)
        {
            partsList.Add(2);
        }

        const int NUMBER_OF_ITEMS = 3;
        int numberOfItems = partsList.Count;

        Debug.Log("[Items in spawn list]");
        // Shuffles by picking a random remaining index and removing it; Range's integer upper
        // bound is exclusive, so the index is always valid and each part is taken exactly once.
        for (int i = 0; i < numberOfItems; i++)
        {
            int randomIndex = UnityEngine.Random.Range(0, partsList.Count);
            Debug.Log(((i + 1).ToString()) + ". Type " + (partsList[randomIndex] + 1));
            objectPartsToSpawn.Add(partsList[randomIndex]);
            partsList.RemoveAt(randomIndex);
        }

        // Below difficulty 3 the third part display is hidden and the first two move down by 25
        // and 50 units to fill the space.
        if (difficulty < 3)
        {
            groupPartsDisplay[0].transform.localPosition = groupPartsDisplayPosInit[0] + Vector3.down * 25f;
            groupPartsDisplay[1].transform.localPosition = groupPartsDisplayPosInit[1] + Vector3.down * 50f;
            groupPartsDisplay[2].SetActive(false);
        }
        else
        {
            groupPartsDisplay[0].transform.localPosition = groupPartsDisplayPosInit[0];
            groupPartsDisplay[1].transform.localPosition = groupPartsDisplayPosInit[1];
            groupPartsDisplay[2].transform.localPosition = groupPartsDisplayPosInit[2];
            groupPartsDisplay[2].SetActive(true);
        }

        for (int i = 0; i < objectPartsToSpawn.Count; i++)
        {
            ObjectPart_DatalienFactory newObject = Instantiate<ObjectPart_DatalienFactory>(objectPartsPrefab[objectPartsToSpawn[i]]);
            newObject.transform.parent = gameObjectParent.transform;
            // The spawn point is stored on the part so that a missed part can be sent back to it.
            newObject.spawnPoint = newObject.transform.localPosition = objectPartsSpawnPoint + new Vector3(Random.Range(-objectPartsSpawnRandomOffsetX, objectPartsSpawnRandomOffsetX), 0f, 0f);
            newObject.transform.localScale = Vector3.one;
            // Example with defaults at difficulty 1: the factor is 5 - 0.1 = 4.9, so part 0 gets
            // 2.2 × 4.9 = 10.78 and part 1 gets 3.2 × 4.9 = 15.68, 4.9 apart.
            newObject.delayBeforeMoving = (float)(2.2f + i) * (objectPartsTimeBeforeMovePerPart + (objectPartsTimeBeforeMovePerPartAdjustPerDifficulty * difficulty));
            newObject.partID = objectPartsToSpawn[i];

            objectPartsInScene.Add(newObject);
        }

        labelCurrentQuestion.text = string.Empty;
        labelCurrentAnswer.text = string.Empty;

        // The conveyor loop uses the key "0"; MoveBinToEndLocation or the end of GameResult stops
        // it.
        GetSoundManager().PlaySoundEffectInLoop("0", clipConveyorBelt, 1f);

        // The fade-out runs alongside the catch loop; it is not waited for.
        StartCoroutine(ScreenCoverFadeOut());

        tappedSubmit = false;
        partsMissed = 0;

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        // Runs once per frame. Each pass either catches or recycles parts, then checks the exit
        // conditions.
        while (true)
        {
            for (int i = 0; i < objectPartsInScene.Count; i++)
            {
                float distance = Vector3.Distance(draggableBin.transform.localPosition, objectPartsInScene[i].transform.localPosition);
                // A part within binPartCatchRadius of the bin's local position counts as caught.
                if (distance <= binPartCatchRadius)
                {
                    objectPartsInContainer.Add(objectPartsInScene[i]);

                    // The part is reparented under the bin and scattered within
                    // ±binPartPositionOffset so that caught parts overlap loosely.
                    objectPartsInScene[i].transform.parent = draggableBin.transform;
                    Vector3 overlapPos = new Vector3(UnityEngine.Random.Range(-this.binPartPositionOffset.x, this.binPartPositionOffset.x), UnityEngine.Random.Range(-this.binPartPositionOffset.y, this.binPartPositionOffset.y), 0f);
                    objectPartsInScene[i].transform.localPosition = overlapPos;
                    objectPartsInScene[i].transform.localScale = Vector3.one * binPartScaleAdjust;
                    objectPartsInScene[i].stopMoving = true;
                    objectPartsInScene[i].GetComponent<BoxCollider2D>().enabled = true;

                    spriteDraggableBin.transform.localScale = binScaleAdjustOnCatchPart;
                    // The type id decides which counter goes up; ids other than 0–2 are only
                    // logged.
                    switch (objectPartsInScene[i].partID)
                    {
                        case 0:
                            quantityInContainerPart1++;
                            break;
                        case 1:
                            quantityInContainerPart2++;
                            break;
                        case 2:
                            quantityInContainerPart3++;
                            break;
                        default:
                            Debug.LogError("ERROR: Object part's ID is invalid and undefined. Part ID: " + objectPartsInScene[i].partID);
                            break;
                    }

                    // Removing at i while the for loop still advances means the part that shifts
                    // into slot i is checked on the next frame, not this one.
                    objectPartsInScene.RemoveAt(i);

                    GetSoundManager().PlaySoundEffect(clipCollectPart);
                    if (particleSystemBin != null)
                    {
                        // The particle effect is placed at the part's offset inside the bin.
                        particleSystemBin.transform.localPosition = overlapPos;
                        particleSystemBin.Play();
                    }
                }
                else
                {
                    // A part below its despawnAtPositionY is missed; it is recycled to its spawn
                    // point rather than destroyed.
                    if (objectPartsInScene[i].transform.localPosition.y < objectPartsInScene[i].despawnAtPositionY)
                    {
                        objectPartsInScene[i].GetComponent<UI2DSprite>().color = Color.clear; //Sprite colour is set to invisible as opposed to disabling the game object. This is so the particle effect can continue running!
                        objectPartsInScene[i].transform.localPosition = objectPartsInScene[i].spawnPoint;

                        // Takes the largest of (delay + miss delay + difficulty adjustment) over
                        // all parts still in the scene, including the missed one. For delays 10.78
                        // and 15.68 at difficulty 1 that is 15.68 + 3 - 0.1 = 18.58.
                        float longestTimeBeforeMove = 0;
                        foreach (ObjectPart_DatalienFactory x in objectPartsInScene)
                        {
                            float tempTimeBeforeMove = x.delayBeforeMoving + this.objectPartsTimeBeforeMoveAfterMiss + (this.objectPartsTimeBeforeMoveAfterMissAdjustPerDifficulty * difficulty);
                            if (longestTimeBeforeMove < tempTimeBeforeMove)
                            {
                                longestTimeBeforeMove = tempTimeBeforeMove;
                            }
                        }

                        objectPartsInScene[i].delayBeforeMoving = longestTimeBeforeMove;

                        // Restores the part's speed to its initial value.
                        objectPartsInScene[i].moveSpeed = objectPartsInScene[i].initialMoveSpeed;

                        if (!isTutorial)
                        {
                            // Both tweens are reset before playing so that the indicator animates
                            // again from the start.
                            tweenMissIndicator[partsMissed].GetComponent<TweenAlpha>().ResetToBeginning();
                            tweenMissIndicator[partsMissed].GetComponent<TweenAlpha>().PlayForward();
                            tweenMissIndicator[partsMissed].GetComponent<TweenScale>().ResetToBeginning();
                            tweenMissIndicator[partsMissed].GetComponent<TweenScale>().PlayForward();
                            partsMissed++;
                        }

                        switch (objectPartsInScene[i].partID)
                        {
                            case 0:
                                GetSoundManager().PlaySoundEffect(clipDropBlue);
                                break;
                            case 1:
                                GetSoundManager().PlaySoundEffect(clipDropRed);
                                break;
                            case 2:
                                GetSoundManager().PlaySoundEffect(clipDropYellow);
                                break;
                            default:
                                Debug.LogError("ERROR: Object part's ID is invalid and undefined. Part ID: " + objectPartsInScene[i].partID);
                                break;
                        }

                        Debug.Log("Oh no, you missed a part. partsMissed: " + partsMissed);
                    }
                }
            }


            // The catch phase succeeds once every type count reaches its target; types with a
            // target of zero count as met.
            if (quantityInContainerPart1 >= quantityInContainerPart1Total && quantityInContainerPart2 >= quantityInContainerPart2Total && quantityInContainerPart3 >= quantityInContainerPart3Total)
            {
                break;
            }


            // Outside the tutorial, two misses end the catch phase as a failure.
            if (partsMissed >= 2 && !isTutorial)
            {
                break;
            }

            // In debug builds Space skips the catch phase and falls through to the success path.
            if (Debug.isDebugBuild)
            {
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    break;
                }
            }

            if (objectPremotionHand != null)
            {
                // The idle timer grows only while the bin sits at local x zero, and any other x
                // resets it.
                if (Mathf.Abs(draggableBin.transform.localPosition.x) < Mathf.Epsilon)
                {
                    floatIdleTimer += Time.deltaTime;
                }
                else
                {
                    floatIdleTimer = 0f;
                }

                // Since && binds tighter than ||, the hint shows after 0.5 s of idling at
                // difficulty 1 or after 2 s at any difficulty.
                objectPremotionHand.SetActive((difficulty == 1) && floatIdleTimer > .5f || floatIdleTimer > 2f);
            }

            yield return null;
        }

        if(objectPremotionHand != null)
        {
            objectPremotionHand.SetActive(false);
        }

        // Parts not yet caught are destroyed; caught ones stay in the bin until the next question.
        for (int i = 0; i < objectPartsInScene.Count; i++)
        {
            Destroy(objectPartsInScene[i].gameObject);
        }
        objectPartsInScene.Clear();

        // On failure the answer phase is skipped, so playerAnswer stays empty and GameResult sees
        // immediateFailure.
        if (partsMissed >= 2 && !isTutorial)
        {
            Debug.Log("Missed at least two parts. Moving on to next question.");
            immediateFailure = true;
        }
        else
        {
            Debug.Log("Alright! Move on to part 2!");
            immediateFailure = false;

            currentStep = 1;

            foreach (ObjectPart_DatalienFactory item in objectPartsInScene)
            {
                item.GetComponent<BoxCollider2D>().enabled = false;
            }

            // These three coroutines run alongside the scroll below; MoveBinToEndLocation waits
            // for the scroll to finish before it docks the bin.
            StartCoroutine(MoveBinToEndLocation());
            StartCoroutine(MoveBinWindowUp());
            StartCoroutine(MoveBinWindowScale());

            // The scroll is frame-based: each frame adds sceneMoveRate units (16 by default, so
            // 120 frames) scaled by Time.timeScale, and the position is then snapped to exactly
            // 1920.
            for (int i = 0; i < 1920; i += sceneMoveRate)
            {
                objectMovableScene.transform.localPosition = Vector3.up * i * Time.timeScale;
                yield return null;
            }

            objectMovableScene.transform.localPosition = Vector3.up * 1920f;

            List<string> listSelectableAnswers = new List<string>();

            Debug.Log("[List of selectable answers]");
            // Letter answers are shown as all three letters A, B and C in random order.
            if (_question.answer == "A" || _question.answer == "B" || _question.answer == "C")
            {
                List<string> tempList = new List<string>();
                tempList.Add("A");
                tempList.Add("B");
                tempList.Add("C");

                for (int i = 0; i < NUMBER_OF_ITEMS; i++)
                {
                    int randomIndex = UnityEngine.Random.Range(0, tempList.Count);
                    Debug.Log("Item " + i + ": " + tempList[randomIndex]);
                    listSelectableAnswers.Add(tempList[randomIndex]);
                    tempList.RemoveAt(randomIndex);
                }
            }
            else
            {
                List<string> tempList = new List<string>();
                // Numeric answers must parse as integers; the correct one is kept alongside two
                // distinct random distractors.
                int correctAnswer = int.Parse(_question.answer);

                tempList.Add(_question.answer);

                // Picks the exclusive upper bound for distractors by difficulty: 8 by default, 10,
                // 12, 14 or 15 for difficulties 2 to 5.
                switch (difficulty)
                {
                    case 2:
                        totalParts = 10;
                        break;
                    case 3:
                        totalParts = 12;
                        break;
                    case 4:
                        totalParts = 14;
                        break;
                    case 5:
                        totalParts = 15;
                        break;
                    default:
                        totalParts = 8;
                        break;
                }

                int val2Check = 0;
                int val3Check = 0;

                // Range(1, totalParts) excludes totalParts, so at difficulty 1 the distractors are
                // 1–7. The loops redraw until each differs from the answer and from each other.
                do
                {
                    val2Check = UnityEngine.Random.Range(1, totalParts);
                } while (correctAnswer == val2Check);

                do
                {
                    val3Check = UnityEngine.Random.Range(1, totalParts);
                } while ((correctAnswer == val3Check) || (val2Check == val3Check));

                tempList.Add(val2Check.ToString());
                tempList.Add(val3Check.ToString());

                // Shuffles the answer and the two distractors into display order with the same
                // pick-and-remove method used for the spawn list.
                for (int i = 0; i < NUMBER_OF_ITEMS; i++)
                {
                    int randomIndex = UnityEngine.Random.Range(0, tempList.Count);
                    Debug.Log("Item " + (i + 1) + ": " + tempList[randomIndex] + " (" + (randomIndex + 1) + "/" + tempList.Count + " in temporary list)");
                    listSelectableAnswers.Add(tempList[randomIndex]);
                    tempList.RemoveAt(randomIndex);
                }
            }


            for (int i = 0; i < objectPartsInContainer.Count; i++)
            {
                // The caught parts are made fully transparent while the answers are shown.
                objectPartsInContainer[i].GetComponent<UI2DSprite>().alpha = 0f;
            }

            tappedSubmit = false;

            // currentAnswerID cycles 0, 1, 2 and wraps, advancing each time the timer passes
            // timeInBetweenSwitchingAnswers.
            int currentAnswerID = 0;
            float timer = 0f;

            spriteLeverKnobGlow.gameObject.SetActive(true);

            while (true)
            {
                timer += Time.deltaTime;

                if (timer >= timeInBetweenSwitchingAnswers)
                {
                    timer = 0f;
                    // The rotate animation starts on each switch; the new label text is set in the
                    // same frame.
                    StartCoroutine(RotateAnswersAnimation());
                    currentAnswerID++;
                }

                if (currentAnswerID > 2)
                {
                    currentAnswerID = 0;
                }

                labelCurrentAnswer.text = listSelectableAnswers[currentAnswerID];

                if (currentAnswerID == 0)
                {
                    // When the first item is shown, the previous label wraps to the last item, for
                    // example item 2 before item 0.
                    labelPreviousAnswer.text = listSelectableAnswers[listSelectableAnswers.Count - 1];
                }
                else
                {
                    labelPreviousAnswer.text = listSelectableAnswers[currentAnswerID - 1];
                }

                if (tappedSubmit)
                {
                    tappedSubmit = false;
                    // The answer that is on screen when submit is tapped becomes the player's
                    // answer.
                    playerAnswer = listSelectableAnswers[currentAnswerID];
                    break;
                }

                yield return null;
            }

            spriteLeverKnobGlow.gameObject.SetActive(false);
        }

        // userAnswerInput must be set before SubmitAnswer so that GameResult compares the right
        // text.
        userAnswerInput = playerAnswer;
        SubmitAnswer();
    }

    /// <summary>
    /// Plays the result sequence and reports the answer. It branches on normal or adaptive mode,
    /// and in the tutorial it either starts the game or replays the tutorial.
    /// </summary>
    System.Collections.IEnumerator GameResult(bool isTutorial = false)
    {
        GameManager_ZapZapMath.JsonAnswer userAnswer = new GameManager_ZapZapMath.JsonAnswer();
        ResponseQuestion_P202 _question = GetCurrentQuestion();

        // An exact text match with the question's answer counts as correct, and only when the
        // catch phase did not fail.
        bool isAnswerCorrect = (userAnswerInput == _question.answer) && !immediateFailure;

        if (!immediateFailure)
        {
            // The lever, a 1.2 s wait, smoke and a shake play only when the player actually
            // reached the answer phase.
            StartCoroutine(LeverAnimation());

            for (float i = 0f; i < 1.2f; i += Time.deltaTime)
            {
                yield return null;
            }

            StartCoroutine(SmokeAnimation(new Color(.5f, .5f, .5f, .3f)));
            GetSoundManager().PlaySoundEffect(clipMachineShake);

            // i advances inside the two wait loops, so the length is checked only after each
            // complete up-and-down cycle, and the objects always end back where they started.
            for (float i = 0f; i < objectShakeOnSubmitLengthInSeconds; )
            {
                for (int j = 0; j < objectShakeOnSubmit.Length; j++)
                {
                    objectShakeOnSubmit[j].transform.localPosition += Vector3.up * objectShakeOnSubmitIntensity;
                }

                for (float time = 0; time < objectShakeOnSubmitVibrationDelay; time += Time.deltaTime)
                {
                    i += Time.deltaTime;
                    yield return null;
                }

                for (int j = 0; j < objectShakeOnSubmit.Length; j++)
                {
                    objectShakeOnSubmit[j].transform.localPosition += Vector3.down * objectShakeOnSubmitIntensity;
                }

                for (float time = 0; time < objectShakeOnSubmitVibrationDelay; time += Time.deltaTime)
                {
                    i += Time.deltaTime;
                    yield return null;
                }
            }

            yield return null;
        }

        if (isAnswerCorrect)
        {
            // A correct answer waits 0.8 s, plays the assembly sound and the attention tweens, and
            // slides in the right-result sprite.
            for (float i = 0f; i < .8f; i += Time.deltaTime)
            {
                yield return null;
            }

            GetSoundManager().PlaySoundEffect(clipAssembly);

            spriteResultAttention.gameObject.SetActive(true);
            spriteResultAttention.GetComponent<TweenScale>().ResetToBeginning();
            spriteResultAttention.GetComponent<TweenScale>().PlayForward();
            spriteResultAttention.GetComponent<TweenAlpha>().ResetToBeginning();
            spriteResultAttention.GetComponent<TweenAlpha>().PlayForward();

            spriteQuestionResult.sprite2D = spriteQuestionResultRight;
            spriteQuestionResult.gameObject.SetActive(true);

            for (float i = 0; i < spriteQuestionResultMoveTime; i += Time.deltaTime)
            {
                spriteQuestionResult.transform.localPosition += Vector3.right * spriteQuestionResultMoveRate * Time.deltaTime * ((spriteQuestionResultMoveTime - i) / spriteQuestionResultMoveTime);

                yield return null;
            }
        }
        else
        {
            // An immediate failure skips all of the wrong-answer visuals and goes straight to
            // scoring.
            if (!immediateFailure)
            {
                for (float i = 0f; i < .8f; i += Time.deltaTime)
                {
                    yield return null;
                }

                GetSoundManager().PlaySoundEffect(clipWindowAttach);

                spriteQuestionResult.sprite2D = spriteQuestionResultWrong;
                spriteQuestionResult.gameObject.SetActive(true);

                foreach (UI2DSprite item in spriteFailSmoke)
                {
                    item.gameObject.SetActive(true);
                    item.GetComponent<TweenPosition>().ResetToBeginning();
                    item.GetComponent<TweenAlpha>().ResetToBeginning();
                    item.GetComponent<TweenPosition>().PlayForward();
                    item.GetComponent<TweenAlpha>().PlayForward();
                }

                for (float i = 0; i < spriteQuestionResultMoveTime; i += Time.deltaTime)
                {
                    spriteQuestionResult.transform.localPosition += Vector3.right * spriteQuestionResultMoveRate * Time.deltaTime * ((spriteQuestionResultMoveTime - i) / spriteQuestionResultMoveTime);

                    yield return null;
                }
            }
        }


        if (GameSetting.IsNormalGameMode())
        {
            if (isAnswerCorrect)
            {
                GetSoundManager().PlaySoundEffect(winningSoundClip);

                if (!isTutorial)
                {
                    IncreaseUserCorrectCount();
                }

                userAnswer.correct = "1";
                userAnswer.question_id = _question.id;
                userAnswer.answer = userAnswerInput;

                ShowCorrect();
                // The score shown is 1000 per correct answer; three correct answers give "3000".
                UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = (1000 * GetUserCorrectCount()).ToString();

                yield return new WaitForSeconds(1f);

                // The cover fade starts and then gets 1 s, longer than the roughly 0.83 s a
                // default fade takes.
                StartCoroutine(ScreenCoverFadeIn());

                yield return new WaitForSeconds(1f);

                if (!isTutorial)
                {
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                }
                else
                {
                    // The tutorial result screens wait for the same submit flag, which is cleared
                    // first so the tap that submitted the answer does not dismiss them.
                    objectTutorialResult[0].SetActive(true);
                    tappedSubmit = false;
                    yield return new WaitUntil(() => { return tappedSubmit; });
                    objectTutorialResult[0].SetActive(false);
                }
            }
            else
            {
                GetSoundManager().PlaySoundEffect(losingSoundClip);

                userAnswer.correct = "0";

                ShowWrong();

                yield return new WaitForSeconds(1f);

                StartCoroutine(ScreenCoverFadeIn());

                yield return new WaitForSeconds(1f);

                if (!isTutorial)
                {
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                }
                else
                {
                    objectTutorialResult[1].SetActive(true);
                    tappedSubmit = false;
                    yield return new WaitUntil(() => { return tappedSubmit; });
                    objectTutorialResult[1].SetActive(false);
                }

                // The fail smoke enabled for a wrong answer is hidden only after the wrong-answer
                // wait.
                foreach (UI2DSprite item in spriteFailSmoke)
                {
                    item.gameObject.SetActive(false);
                }
            }

            yield return null;

            if (!isTutorial)
            {
                userAnswer.question_id = _question.id;
                userAnswer.answer = userAnswerInput;

                // Outside the tutorial each answer is recorded before moving on.
                AddUserAnswerIntoList(userAnswer);
                // In accuracy mode one wrong answer resets the correct count and ends the
                // game instead of moving on.
                if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
                {
                    // In accuracy mode a wrong answer resets the correct count and ends the game
                    // instead of going to the next question.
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
                if (isAnswerCorrect)
                {
                    // A correct tutorial answer starts the real game; a wrong one resets the step
                    // index and replays the tutorial.
                    StartGame();
                }
                else
                {
                    tutorialIndex = 0;
                    ProceedToGameTutorial();
                }
            }
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // In adaptive mode the cover fades straight away, before the correct or wrong
            // feedback.
            StartCoroutine(ScreenCoverFadeIn());

            if (isAnswerCorrect)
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

                // A wrong adaptive answer shows the correct-answer panel: 1.5 s, then in, 3 s
                // shown, out, and 0.5 s more.
                yield return new WaitForSeconds(1.5f);
                panelAnswerDisplay.PlayCorrectPanelIn();
                yield return new WaitForSeconds(3f);
                panelAnswerDisplay.PlayCorrectPanelOut();
                yield return new WaitForSeconds(.5f);
            }

            foreach (UI2DSprite item in spriteFailSmoke)
            {
                item.gameObject.SetActive(false);
            }

            // Waits at least one frame, then until the adaptive feedback animation has finished,
            // before reporting the answer.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());

            userAnswer.question_id = _question.id;
            userAnswer.answer = userAnswerInput;

            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
        }


        // Clean-up for every path: the result sprite is hidden and the conveyor loop "0" is
        // stopped.
        spriteQuestionResult.gameObject.SetActive(false);
        GetSoundManager().StopSoundEffectInLoop("0");
    }

    /// <summary>
    /// Raises the cover's alpha from 0 to 1 at spriteScreenCoverOpacityAdjustRate per second and
    /// finishes at exactly 1.
    /// </summary>
    System.Collections.IEnumerator ScreenCoverFadeIn()
    {
        StopCoroutine(ScreenCoverFadeOut());

        yield return null;

        spriteScreenCover.gameObject.SetActive(true);
        Color tc = spriteScreenCover.color;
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
    /// Lowers the cover's alpha from 1 to 0, whatever its current alpha, then disables it so it no
    /// longer covers the screen.
    /// </summary>
    System.Collections.IEnumerator ScreenCoverFadeOut()
    {
        StopCoroutine(ScreenCoverFadeIn());

        yield return null;

        Color tc = spriteScreenCover.color;
        for (float i = 1f; i > 0f; i -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
        {
            tc.a = i;
            spriteScreenCover.color = tc;
            yield return null;
        }

        spriteScreenCover.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides every tutorial step and shows the one at tutorialIndex if it is in range. The index
    /// advances only during the tutorial status and is reset to 0 otherwise.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        foreach (var item in tutorialStepObjectList)
        {
            item.SetActive(false);
        }

        if (tutorialIndex < tutorialStepObjectList.Count)
        {
            tutorialStepObjectList[tutorialIndex].SetActive(true);
        }

        if (GetCurrentGameStatus() == GameManager_ZapZapMath.GameStatus.TUTORIAL)
        {
            tutorialIndex++;
        }
        else
        {
            tutorialIndex = 0;
        }
    }

    /// <summary>
    /// Moves the bin in two legs: first toward a point 120 units above draggableBinEndPos, then
    /// after the scroll onto the end point itself. Then it fills in the question text and the
    /// answer display, and pulses the window.
    /// </summary>
    System.Collections.IEnumerator MoveBinToEndLocation()
    {
        yield return null;

        while (true)
        {
            Vector3 moveDir = (draggableBinEndPos - draggableBin.transform.localPosition);
            // Adding 120 to y aims at the point above the end position, not at the end position.
            moveDir.y += 120f;

            // Frame-based step of 0.7 × sceneMoveRate, 11.2 units by default. The leg stops once
            // the bin is within one step of the target, so it cannot overshoot and oscillate.
            draggableBin.transform.localPosition += moveDir.normalized * .7f * (float)sceneMoveRate * Time.timeScale;

            if (Vector3.Distance(draggableBin.transform.localPosition, draggableBinEndPos + new Vector3(0f, 120f, 0f)) < (.7f * sceneMoveRate))
            {
                break;
            }

            yield return null;
        }

        GetSoundManager().StopSoundEffectInLoop("0");

        // Waits for the scroll in GameLoopAnswerInput to reach its final 1920 position.
        while (objectMovableScene.transform.localPosition.y < 1919f)
        {
            yield return null;
        }

        while (true)
        {
            Vector3 moveDir = (draggableBinEndPos - draggableBin.transform.localPosition).normalized;
            draggableBin.transform.localPosition += moveDir * .4f * (float)sceneMoveRate * Time.timeScale;

            // The second leg steps 0.4 × rate (6.4 units) and stops within 0.5 × rate (8 units),
            // then snaps exactly onto the end point.
            if (Vector3.Distance(draggableBin.transform.localPosition, draggableBinEndPos) < (.5f * sceneMoveRate))
            {
                break;
            }

            yield return null;
        }

        GetSoundManager().PlaySoundEffect(clipWindowAttach);

        // The question text appears only once the bin has docked.
        labelCurrentQuestion.text = GameSetting.GetLocalizedString(GetCurrentQuestion().question);

        if(labelAnswerDisplayA != null)
        {
            labelAnswerDisplayA.text = labelCurrentQuestion.text;
        }
        if (labelAnswerDisplayB != null)
        {
            labelAnswerDisplayB.text = GetCurrentQuestion().answer;
        }
        // The third answer-display entry is shown only when the question has a nonzero third part
        // count.
        if (labelAnswerDisplayC.Length > 0)
        {
            labelAnswerDisplayC[0].text = GetCurrentQuestion().question_param_1;
            labelAnswerDisplayC[1].text = GetCurrentQuestion().question_param_2;
            labelAnswerDisplayC[2].text = GetCurrentQuestion().question_param_3;
            objectAnswerDisplayCFinal.SetActive(int.Parse(GetCurrentQuestion().question_param_3) > 0);
        }

        draggableBin.transform.localPosition = draggableBinEndPos;

        spritePartsWindowPulsing.gameObject.SetActive(true);

        // Over the pulse, alpha falls from 1 to 0 at spritePartsWindowPulsingOpacityDecrementRate
        // per second while the scale grows. With defaults that is 1 s, ending near scale 1.5.
        float currentScale = 1f;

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
    /// Raises the parts window 0.4 × sceneMoveRate units per frame until it passes
    /// groupPartsDisplayWindowMovePosY, then snaps it there.
    /// </summary>
    System.Collections.IEnumerator MoveBinWindowUp()
    {
        yield return null;

        while (true)
        {
            groupPartsDisplayWindow.transform.localPosition += Vector3.up * .4f * (float)sceneMoveRate * Time.timeScale;

            if (groupPartsDisplayWindow.transform.localPosition.y > groupPartsDisplayWindowMovePosY)
            {
                groupPartsDisplayWindow.transform.localPosition = new Vector3(0f, groupPartsDisplayWindowMovePosY, 0f);
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Grows the window scale from 1 at groupPartsDisplayWindowScaleIncreaseRate per second until
    /// it passes the target. With defaults, 0.25 per second to 1.3 takes about 1.2 s.
    /// </summary>
    System.Collections.IEnumerator MoveBinWindowScale()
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
    /// Sets the answer pivot to the starting angle, plays the change sound and steps the rotation
    /// up while it is below zero, then snaps it back to zero.
    /// </summary>
    System.Collections.IEnumerator RotateAnswersAnimation()
    {
        float cRotation = pivotLabelAnswersStartingRotation;
        pivotLabelAnswers.transform.localRotation = Quaternion.Euler(0f, 0f, cRotation);

        GetSoundManager().PlaySoundEffect(clipAnswerChange);

        do
        {
            yield return null;

            cRotation += pivotLabelAnswersRotationRate * Time.deltaTime;

            pivotLabelAnswers.transform.localRotation = Quaternion.Euler(0f, 0f, cRotation);
        } while (cRotation < 0);

        pivotLabelAnswers.transform.localRotation = Quaternion.Euler(Vector3.zero);
        yield return null;
    }

    /// <summary>
    /// Squashes the lever handle in y and back while the knob follows the handle's scaled top.
    /// </summary>
    System.Collections.IEnumerator LeverAnimation()
    {
        yield return null;

        GetSoundManager().PlaySoundEffect(clipMachineSwitch);

        for (float i = 1f; i > spriteLeverSubmitAdjustTarget; i -= spriteLeverSubmitAdjustRate * Time.deltaTime)
        {
            spriteLeverHandleSubmit.transform.localScale = new Vector3(1f, i, 1f);
            spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height * i;

            yield return null;
        }

        for (float i = spriteLeverSubmitAdjustTarget; i < 1f; i += (spriteLeverSubmitAdjustRate * Time.deltaTime) * 2f)
        {
            spriteLeverHandleSubmit.transform.localScale = new Vector3(1f, i, 1f);
            spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height * i;

            yield return null;
        }

        spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height;
        spriteLeverHandleSubmit.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Resets the smoke to its start position and lets it rise as it fades. Alpha is half of the
    /// fade value, so it starts at 0.5 whatever alpha the passed colour had.
    /// </summary>
    System.Collections.IEnumerator SmokeAnimation(Color tColor)
    {
        yield return null;

        spriteSmoke.gameObject.SetActive(true);
        spriteSmoke.transform.localPosition = spriteSmokeInitialPosition;

        for (float i = 1f; i > 0f; i -= spriteSmokeOpacityDecreaseRate * Time.deltaTime)
        {
            spriteSmoke.transform.localPosition += Vector3.up * Time.deltaTime * spriteSmokeMoveSpeed;
            tColor.a = i * .5f;
            spriteSmoke.color = tColor;
            yield return null;
        }

        spriteSmoke.gameObject.SetActive(false);
    }

    /// <summary>
    /// Copies the three counters into their labels every frame. Entry 0 is read without a length
    /// check, so the array needs at least one element; entries 1 and 2 are optional.
    /// </summary>
    System.Collections.IEnumerator UpdateLabelPartsQuantityInContainer()
    {
        yield return null;

        while (true)
        {
            if (labelPartsQuantity[0] != null)
            {
                labelPartsQuantity[0].text = quantityInContainerPart1.ToString();
            }
            if (labelPartsQuantity.Length > 1 && labelPartsQuantity[1] != null)
            {
                labelPartsQuantity[1].text = quantityInContainerPart2.ToString();
            }
            if (labelPartsQuantity.Length > 2 && labelPartsQuantity[2] != null)
            {
                labelPartsQuantity[2].text = quantityInContainerPart3.ToString();
            }

            yield return null;
        }
    }

    /// <summary>
    /// Top-level shape of the deserialized response.
    /// </summary>
    public class JsonResponse_P202 : GameManager_ZapZapMath.JsonResponse
    {
        public ResponseData_P202 data { get; set; }
    }

    /// <summary>
    /// questions is used by index in normal mode; all_questions holds the same kind of question
    /// grouped by difficulty for adaptive mode.
    /// </summary>
    public class ResponseData_P202 : GameManager_ZapZapMath.ResponseData
    {
        public List<ResponseQuestion_P202> questions { get; set; }
        public List<ResponseData_P202_Question> all_questions { get; set; }
    }

    public class ResponseData_P202_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P202> questions { get; set; }
    }

    /// <summary>
    /// The three parameters are the part counts for types 0, 1 and 2, stored as integer text and
    /// parsed with int.Parse.
    /// </summary>
    public class ResponseQuestion_P202 : GameManager_ZapZapMath.ResponseQuestion
    {
        public string question_param_1;
        public string question_param_2;
        public string question_param_3;
    }
}
