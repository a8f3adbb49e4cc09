/*
 * Runs a drag-and-drop addition round on top of the GameManager_ZapZapMath base class: the player
 * moves numbered options into one or two slots so that the slots add up to a shown total. The
 * base-class hooks all lead to one of two coroutines. GameLoopAnswerInput plays the arrival
 * animations for the current difficulty, swaps label texts when an option is released near a slot,
 * and runs the countdown until a valid submit or a timeout, then calls SubmitAnswer. GameResult
 * reads the slot labels back, checks the sum, plays the success or failure animation, records the
 * answer and moves the game on. UI callbacks share state with these coroutines only through the
 * tappedSubmit, isDragging and isTimedOut flags and through the label texts themselves, where "0"
 * marks an empty slot and an empty string marks a used option.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Difficulty levels 1 to 5 each have their own set of spaceship, workshop and door objects, and
/// ReturnCurrentDifficulty picks which set every animation helper drives.
/// </summary>
public class GameManager_EngineSlotter_Proto: GameManager_ZapZapMath
{
    #region classes

    /// <summary>
    /// Typed wrapper that DeserializeObjectFromJson fills from the server JSON, so that data has
    /// the P282-specific question lists.
    /// </summary>
    public class JsonResponse_P282: JsonResponse
    {
        public ResponseData_P282 data {
            get;
            set;
        }
    }

    /// <summary>
    /// questions is the flat list used in normal mode, indexed by the base class's current question
    /// index; all_questions groups questions by difficulty for adaptive learning mode.
    /// </summary>
    public class ResponseData_P282: ResponseData
    {
        public List<ResponseQuestion_P282> questions {
            get;
            set;
        }

        public List<ResponseQuestion_P282_Question> all_questions {
            get;
            set;
        }
    }

    /// <summary>
    /// difficulty is matched by exact text in GetQuestions and parsed with int.Parse in
    /// DeserializeObjectFromJson, so it must be a plain decimal such as "1".
    /// </summary>
    public class ResponseQuestion_P282_Question
    {
        public string difficulty {
            get;
            set;
        }

        public List<ResponseQuestion_P282> questions {
            get;
            set;
        }
    }

    /// <summary>
    /// Every field holds a number as text. question is the target total, question_multiplier_1 and
    /// question_multiplier_2 are the left and right slot values with "0" meaning the slot starts
    /// empty, and question_row_1, question_row_2 and the inherited answer field become the three
    /// draggable options.
    /// </summary>
    public class ResponseQuestion_P282: ResponseQuestion
    {
        public string question_multiplier_1;
        public string question_multiplier_2;
        public string question_row_1;
        public string question_row_2;
    }
    #endregion classes

    #region variables

    /// <summary>
    /// Seconds GameLoopAnswerInput waits after starting the spaceship tween before it plays the
    /// workshop tweens.
    /// </summary>
    public float delaySpaceship = 1.2f;

    /// <summary>
    /// Length of the shake in MoveSpaceship. Each loop pass moves up and then down, waiting
    /// spaceshipShakeInterval after each move, and adds twice the interval to the timer; with 0.6
    /// and 0.12 the timer goes 0.24, 0.48, 0.72, so three up-down cycles run.
    /// </summary>
    public float spaceshipShakeDuration = 0.6f;

    public float spaceshipShakeInterval = 0.12f;

    /// <summary>
    /// Local units added to and then taken from the y position of both the spaceship and the
    /// door-rotation object on each shake step, so they return to their starting height after every
    /// cycle.
    /// </summary>
    public float spaceshipShakeStrength = 40.0f;

    /// <summary>
    /// Pause in MoveSpaceship between the end of the shake and the leave or smoke effect.
    /// </summary>
    public float spaceshipLeaveDelay = 0.4f;

    /// <summary>
    /// Local units per second the spaceship moves left after a correct answer until its x reaches
    /// -1500; starting from x = 0 that takes 3 seconds at 500.
    /// </summary>
    public float spaceshipLeaveSpeed = 500.0f;

    /// <summary>
    /// Used twice: the wait between the workshop tweens and the door opening, and the wait after
    /// the workshop tweens reverse in GameResult.
    /// </summary>
    public float delayBeforeGameStart = 1.5f;

    /// <summary>
    /// The coroutines wait these fixed times after starting the door tweens; the tweens' own
    /// durations are not read.
    /// </summary>
    public float durationTweenDoorOpen = 0.3f;

    public float durationTweenDoorRotate = 0.5f;

    /// <summary>
    /// Scaled to zero when a round starts, grown to full size once input is open, and shrunk again
    /// when the answer loop ends.
    /// </summary>
    public GameObject submitButtonObject;

    /// <summary>
    /// One arrival tween per difficulty. All five are reset every round, but only the one matching
    /// ReturnCurrentDifficulty is played forward.
    /// </summary>
    public TweenPosition tPositionSpaceshipDiff1;
    public TweenPosition tPositionSpaceshipDiff2;
    public TweenPosition tPositionSpaceshipDiff3;
    public TweenPosition tPositionSpaceshipDiff4;
    public TweenPosition tPositionSpaceshipDiff5;

    public TweenPosition tweenPositionSpaceship;

    /// <summary>
    /// Smoke effects enabled in MoveSpaceship after a correct or a wrong answer, and hidden again
    /// at the start of each round.
    /// </summary>
    public GameObject[] tweenSmokeRight;

    public GameObject[] tweenSmokeWrong;

    public GameObject groupWorkshop;
    /// <summary>
    /// Per-difficulty workshop groups that OnOffGroupWorkshop shows or hides.
    /// </summary>
    public GameObject groupWorkshopDiff1;
    public GameObject groupWorkshopDiff2;
    public GameObject groupWorkshopDiff3;
    public GameObject groupWorkshopDiff4;
    public GameObject groupWorkshopDiff5;
    /// <summary>
    /// Played forward once the spaceship has arrived, reversed at the start of GameResult, and
    /// reset in OnStart.
    /// </summary>
    public TweenPosition[] listTweenPositionWorkshop;
    public TweenScale[] listTweenScaleWorkshop;

    public TweenPosition[] listTweenPositionDoor;

    public TweenRotation rotationPivotDoor;

    /// <summary>
    /// Door slide tweens per difficulty; every tween in the chosen array is played together by
    /// RunEngineDoorTPosition.
    /// </summary>
    public TweenPosition[] tPositionDoorListDiff1;
    public TweenPosition[] tPositionDoorListDiff2;
    public TweenPosition[] tPositionDoorListDiff3;
    public TweenPosition[] tPositionDoorListDiff4;
    public TweenPosition[] tPositionDoorListDiff5;

    /// <summary>
    /// Door rotation tween per difficulty. MoveSpaceship also shakes its transform along with the
    /// spaceship.
    /// </summary>
    public TweenRotation tRotationDoorDiff1;
    public TweenRotation tRotationDoorDiff2;
    public TweenRotation tRotationDoorDiff3;
    public TweenRotation tRotationDoorDiff4;
    public TweenRotation tRotationDoorDiff5;

    /// <summary>
    /// Seconds allowed per question. The countdown only advances on frames when no option is being
    /// dragged, the round is not a tutorial, and the hint screen is not at full scale.
    /// </summary>
    public float timeLimitPerQuestion = 60.0f;

    /// <summary>
    /// fillAmount is remaining time over the limit, so 30 seconds left of 60 gives 0.5.
    /// </summary>
    public UI2DSprite spriteGaugeTimer;

    /// <summary>
    /// Trays are played forward as the door opens, reversed after the answer loop ends, and
    /// reactivated near the end of GameResult.
    /// </summary>
    public TweenPosition[] tweenPositionTray;

    /// <summary>
    /// Objects for the total, the two slots and the three options. Their labels below hold the live
    /// game state that GameResult reads back.
    /// </summary>
    public GameObject objectQuestionTotal;

    public GameObject objectQuestionSide1;
    public GameObject objectQuestionSide2;

    public GameObject objectAnswer1;
    public GameObject objectAnswer2;
    public GameObject objectAnswer3;

    public UILabel labelQuestionTotal;

    public UILabel labelQuestionSide1;
    public UILabel labelQuestionSide2;

    public UILabel labelAnswer1;
    public UILabel labelAnswer2;
    public UILabel labelAnswer3;

    /// <summary>
    /// Filled by GenerateDummyQuestions and read by GetCurrentQuestion when useDummyData is set,
    /// using the base class's question index.
    /// </summary>
    private List<GameManager_EngineSlotter_Proto.ResponseQuestion_P282> dummyQuestionList = new List<GameManager_EngineSlotter_Proto.ResponseQuestion_P282>();

    /// <summary>
    /// Full-screen cover that ScreenCoverFadeOut reveals the scene from and ScreenCoverFadeIn
    /// closes over it.
    /// </summary>
    public UI2DSprite spriteScreenCover;

    /// <summary>
    /// Each frame an option that is not being dragged moves this rate times deltaTime of its
    /// remaining distance toward its start; at 60 fps, 16 gives about 0.27 of the gap per frame.
    /// </summary>
    public float objectAnswerReturnLerpRate = 16.0f;

    /// <summary>
    /// Local-space distance between an option and a slot below which a release counts as a drop
    /// into that slot.
    /// </summary>
    public float objectAnswerSwitchRadius = 200.0f;

    /// <summary>
    /// Alpha change per second for the cover fades, so 0.5 makes a full fade take about 2 seconds.
    /// </summary>
    public float spriteScreenCoverOpacityAdjustRate = 0.5f;

    /// <summary>
    /// Tutorial result panels: index 0 and then 2 follow a correct answer, index 1 follows a wrong
    /// one, and each waits for a submit tap.
    /// </summary>
    public GameObject[] objectTutorialResult;

    /// <summary>
    /// Tutorial step panels shown one at a time by GameLoopAnswerInput, each dismissed by a submit
    /// tap, and also driven by GoToNextTutorialStep.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    /// <summary>
    /// Position used by GoToNextTutorialStep; set back to 0 when a tutorial answer is wrong.
    /// </summary>
    private int tutorialIndex;

    /// <summary>
    /// Which slots accept drops this round: difficulty 1 only the right slot, difficulty 2 only the
    /// left, difficulties 3 to 5 both.
    /// </summary>
    private bool isOnLeft;
    private bool isOnRight;

    public AudioClip clipAfterFail;
    public AudioClip clipAfterSlotting;
    public AudioClip clipCharge;
    public AudioClip clipEngineOpen;
    public AudioClip clipFail;
    public AudioClip clipSlottingPower;
    public AudioClip clipVehicleComingIn;
    public AudioClip clipWin1;
    public AudioClip clipWin2;

    /// <summary>
    /// Sprites of the three options. CheckLabeledObjects disables one when its option is used up,
    /// each round re-enables them, and waveanswer reveals their objects one after another.
    /// </summary>
    public UI2DSprite answer1child;
    public UI2DSprite answer2child;
    public UI2DSprite answer3child;
    /// <summary>
    /// Seconds between each option appearing in waveanswer.
    /// </summary>
    public float wavedelay;
    /// <summary>
    /// The countdown is paused while this object's scale is exactly (1, 1, 1).
    /// </summary>
    public GameObject hintscreen;

    /// <summary>
    /// Set by TapButtonSubmit and cleared by whichever loop is waiting for it: the tutorial steps,
    /// the answer loop, or the tutorial result panels.
    /// </summary>
    private bool tappedSubmit;
    /// <summary>
    /// Set by DragOn and DragOff. While it is true the answer loop skips the timer, the drop check
    /// and the return lerp.
    /// </summary>
    private bool isDragging;
    /// <summary>
    /// Set when the countdown drops below zero; GameResult then scores the round as wrong whatever
    /// the slots hold.
    /// </summary>
    private bool isTimedOut;

    /// <summary>
    /// Option start positions captured in OnStart; options are lerped back here on every frame they
    /// are not being dragged.
    /// </summary>
    private Vector3 positionInitialOption1;
    private Vector3 positionInitialOption2;
    private Vector3 positionInitialOption3;

    private GameManager_EngineSlotter_Proto.JsonResponse_P282 questionData;

    /// <summary>
    /// Shows the correct-answer panel after a wrong answer, with the equation text that
    /// SetUpCorrectAnswer writes into answerDisplayLabelClass.
    /// </summary>
    public CorrectAnswerDisplay answerDisplayScript;
    public UILabel answerDisplayLabelClass;
    // for spaceship labels
    public GameObject only1AnswerParent;
    /// <summary>
    /// Slot labels on the answer panel. only1AnswerParent is used when one slot started empty and
    /// got2AnswerParent when both are filled by the player.
    /// </summary>
    public UILabel only1AnswerSlotLabelClass;
    public GameObject got2AnswerParent;
    public UILabel leftAnswerSlotLabelClass;
    public UILabel rightAnswerSlotLabelClass;

    public QuestionAudioListScript questionAudioListScript;
    private AudioClip questionAudioClip;

    // p282 audio
    public AudioClip howMakeAudio;
    /// <summary>
    /// True from the moment the door finishes opening until GameResult starts, which is when
    /// OnClickQuestionAudio is allowed to replay the prompt.
    /// </summary>
    private bool isAbleQuestionAudio;
    /// <summary>
    /// Stops a second voice-over coroutine from starting while one is still running.
    /// </summary>
    private bool isPlayingQuestionAudio;
    /// <summary>
    /// True until RunIntroAudio first runs, so the intro plays at most once whether it is started
    /// by a tap or by the answer loop.
    /// </summary>
    private bool isIntro;
    public AudioClip introAudio;
    /// <summary>
    /// Count of finished rounds, tutorial rounds included; 0 selects the intro audio path in
    /// GameLoopAnswerInput.
    /// </summary>
    private int ownQuestionIndex;

    /// <summary>
    /// gameVoiceOverHandler plays every clip, while numberVoiceOverHandler is only used to look up
    /// number clips by their text.
    /// </summary>
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;

    public NumberStatementVoiceOver numberStatementVO;

    /// <summary>
    /// Looked up from the total's text at the start of each round; when it is null RunQuestionAudio
    /// plays only the spoken prompt.
    /// </summary>
    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    #endregion variables

    #region base

    /// <summary>
    /// Parses the whole response into questionData. In adaptive mode it also builds a map from
    /// difficulty to question count, for example groups "1" with 10 questions and "2" with 8 give
    /// {1: 10, 2: 8}; a repeated difficulty makes Dictionary.Add throw, and a non-numeric one makes
    /// int.Parse throw.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<GameManager_EngineSlotter_Proto.JsonResponse_P282>(jsonString);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }
            Dictionary<int, int> totalQuestionsDictionary = new Dictionary<int, int>();
            int count = questionData.data.all_questions.Count;
            for (int i = 0; i < count; i++)
            {
                totalQuestionsDictionary.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsDictionary);
        }
    }

    /// <summary>
    /// Linear search that returns the first group whose difficulty text matches exactly, or null
    /// when none does, in which case a caller that indexes the result gets a
    /// NullReferenceException.
    /// </summary>
    private List<ResponseQuestion_P282> GetQuestions(string difficulty)
    {
        int count = questionData.data.all_questions.Count;
        for (int i = 0; i < count; i++) 
        {
            if (questionData.data.all_questions[i].difficulty == difficulty) 
            {
                return questionData.data.all_questions[i].questions;
            }
        }
        return null;
    }

    protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Outside the tutorial the question comes from the server list in normal mode, from the
    /// adaptive manager's difficulty and index in adaptive mode, or from the dummy list. Both
    /// GameLoopAnswerInput and GameResult call this, so the index must not change between them. Any
    /// other case, and the tutorial, fall through to a fixed question: total 3 with the left slot
    /// holding 2, so the right slot needs 1 from the options 4, 1 and 5.
    /// </summary>
    protected GameManager_EngineSlotter_Proto.ResponseQuestion_P282 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameManager_ZapZapMath.GameStatus.TUTORIAL) 
        {
            if (!useDummyData) 
            {
                if (GameSetting.IsNormalGameMode()) 
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode()) 
                {
                    int _currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P282> _questions = GetQuestions(_currentDifficulty.ToString());
                    int _currentlyAnsweredQuestionNumber = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return _questions[_currentlyAnsweredQuestionNumber];
                }
            }
            else 
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }
        ResponseQuestion_P282 tutorialQuestion = new GameManager_EngineSlotter_Proto.ResponseQuestion_P282()
        {
            id = "1",
            difficulty = "1",
            question = "3",
            question_multiplier_1 = "2",
            question_multiplier_2 = "0",
            question_row_1 = "4",
            question_row_2 = "1",
            answer = "5"
        };
        return tutorialQuestion;
    }

    /// <summary>
    /// Captures the option start positions before any drag can move them, then puts the scene in
    /// its opening state: cover shown, workshop visible, smoke hidden, trays and workshop tweens
    /// rewound.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        isIntro = true;
        isAbleQuestionAudio = false;
        ownQuestionIndex = 0;

        positionInitialOption1 = objectAnswer1.transform.localPosition;
        positionInitialOption2 = objectAnswer2.transform.localPosition;
        positionInitialOption3 = objectAnswer3.transform.localPosition;

        spriteScreenCover.gameObject.SetActive(true);
        OnOffGroupWorkshop(true);
        GameObject[] smokeObjects = tweenSmokeRight;
        for (int i = 0; i < smokeObjects.Length; i++) 
        {
            smokeObjects[i].SetActive(false);
        }
        smokeObjects = tweenSmokeWrong;
        for (int i = 0; i < smokeObjects.Length; i++) 
        {
            smokeObjects[i].SetActive(false);
        }
        TweenPosition[] trayTweens = tweenPositionTray;
        for (int i = 0; i < trayTweens.Length; i++)
        {
            trayTweens[i].gameObject.SetActive(true);
            trayTweens[i].ResetToBeginning();
        }

        TweenPosition[] workshopPositionTweens = listTweenPositionWorkshop;
        for (int i = 0; i < workshopPositionTweens.Length; i++)
        {
            workshopPositionTweens[i].ResetToBeginning();
        }

        TweenScale[] workshopScaleTweens = listTweenScaleWorkshop;
        for (int i = 0; i < workshopScaleTweens.Length; i++)
        {
            workshopScaleTweens[i].ResetToBeginning();
        }

        StartCoroutine(waveanswer());
    }

    /// <summary>
    /// In adaptive mode both a new question and a replayed one start the answer loop through
    /// OnGameStarted.
    /// </summary>
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = OnGameStarted;
            AdaptiveLearningManager.Instance.onQuestionReplayed = OnGameStarted;
        }
    }

    protected override void OnJsonDataDeserialized()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }

    /// <summary>
    /// Also restarts the staggered option reveal that OnStart began.
    /// </summary>
    protected override void OnGameReady()
    {
        base.OnGameReady();
        if (GameSetting.IsNormalGameMode() && showHintButton) 
        {
            UiManager_ZapZapMath.Instance.ShowHintAnimation();    
        }
        StartCoroutine(waveanswer());
    }

    /// <summary>
    /// Each of these hooks starts a fresh GameLoopAnswerInput; ProceedToGameTutorial passes true so
    /// the loop shows the tutorial steps and does not run the countdown.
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

    protected override void ProceedToGameTutorial() 
    {
        StartCoroutine(GameLoopAnswerInput(true));
    }

    protected override void ProceedToPlayingGame() 
    {
        StartCoroutine(GameLoopAnswerInput());
    }

    protected override void OnAnswerSubmitted() 
    {
    }

    /// <summary>
    /// Result handling runs as a coroutine; the tutorial variant skips score counting and replays
    /// or leaves the tutorial depending on the answer.
    /// </summary>
    protected override void RunSubmittingAnswer() 
    {
        StartCoroutine (GameResult());
    }

    protected override void RunSubmittingAnswerForTutorial() 
    {
        StartCoroutine (GameResult(isTutorial:true));
    }

    protected override void RunNextQuestionAnimation() 
    {
        StartCoroutine(GameLoopAnswerInput());

    }

    /// <summary>
    /// Builds five random questions. Random.Range with ints excludes its upper bound, so the total
    /// is 3 to 5 and each slot is 0 to 5; the right slot is redrawn only while it is nonzero and
    /// equal to the left, so both may be 0. rows1 is 1 to 5, and rows2 and rows3 are 1 to 4 and
    /// redrawn until all three options differ.
    /// </summary>
    protected override void GenerateDummyQuestions() 
    {
        for (int i = 0; i < 5; i++) 
        {
            GameManager_EngineSlotter_Proto.ResponseQuestion_P282 rqx = new GameManager_EngineSlotter_Proto.ResponseQuestion_P282();
            rqx.id = i.ToString();
            int q = UnityEngine.Random.Range(3, 6);
            int mux1 = UnityEngine.Random.Range(0, 6);
            int mux2 = 0;
            do 
            {
                mux2 = UnityEngine.Random.Range(0, 6);
            } while (mux2 != 0 && mux1 == mux2);
            int rows1 = UnityEngine.Random.Range(1, 6);
            int rows2 = 0;
            do 
            {
                rows2 = UnityEngine.Random.Range(1, 5);
            } while (rows2 == rows1);
            int rows3 = 0;
            do 
            {
                rows3 = UnityEngine.Random.Range(1, 5);
            } while (rows3 == rows1 || rows3 == rows2);
            rqx.question                = q.ToString();
            rqx.question_multiplier_1   = mux1.ToString();
            rqx.question_multiplier_2   = mux2.ToString();
            rqx.question_row_1          = rows1.ToString();
            rqx.question_row_2          = rows2.ToString();
            rqx.answer                  = rows3.ToString();
            dummyQuestionList.Add(rqx);
            Debug.Log((i+1).ToString()  + ": " 
                    + rqx.question      + " | " 
                    + rqx.question_multiplier_1 + " | " 
                    + rqx.question_multiplier_2 + " | "
                    + rqx.question_row_1 + " | "
                    + rqx.question_row_2 + " | "
                    + rqx.answer
                    );
            
        }
    }

    #endregion base

    private void Update()
    {
    }

    /// <summary>
    /// Only allowed on the first round, before the intro has played, and when no voice-over is
    /// running.
    /// </summary>
    public void OnClickIntroAudio() 
    {
        if (!isPlayingQuestionAudio && ownQuestionIndex == 0 && isIntro) 
        {
            StartCoroutine(RunIntroAudio());
        }
    }

    /// <summary>
    /// isIntro is cleared at once, so the answer loop's own check will not start the intro a second
    /// time. After the intro clip plus 0.3 seconds the flag is released and the question prompt
    /// follows.
    /// </summary>
    private IEnumerator RunIntroAudio()
    {
        isPlayingQuestionAudio = true;
        isIntro = false;

        yield return new WaitForSeconds(0.5f);

        float _clipLength = gameVoiceOverHandler.PlayVoiceOverByContext("ThisEngineHasBrokenDown");
        yield return new WaitForSeconds(_clipLength + 0.3f);

        isPlayingQuestionAudio = false;

        StartCoroutine(RunQuestionAudio());
    }

    /// <summary>
    /// Replays the prompt only after the door has opened in the current round and when nothing else
    /// is playing.
    /// </summary>
    public void OnClickQuestionAudio() 
    {
        if (!isPlayingQuestionAudio && isAbleQuestionAudio) 
        {
            StartCoroutine(RunQuestionAudio());
        }
    }

    /// <summary>
    /// Plays the spoken prompt and then, if a clip was found, the number for the current total,
    /// with short gaps after each.
    /// </summary>
    private IEnumerator RunQuestionAudio()
    {
        isPlayingQuestionAudio = true;

        float _clipLength = gameVoiceOverHandler.PlayVoiceOverByContext("HowDoWeMake");
        yield return new WaitForSeconds(_clipLength + 0.2f);

        if (questionAudioClipData != null) 
        {
            float _secondClipLength = gameVoiceOverHandler.PlayVoiceOver(questionAudioClipData);
            yield return new WaitForSeconds(_secondClipLength + 0.25f);
        }

        isPlayingQuestionAudio = false;
    }

    /// <summary>
    /// Normal mode parses the player's difficulty text, adaptive mode asks the manager, and any
    /// other mode gets 1. A result outside 1 to 5 makes every per-difficulty helper below do
    /// nothing.
    /// </summary>
    private int ReturnCurrentDifficulty()
    {
        if (GameSetting.IsNormalGameMode()) {
            return int.Parse(GetPlayerCurrentDifficulty());
        }
        else if (GameSetting.IsAdaptiveLearningMode()) {
            return AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
        }
        return 1;
    }

    /// <summary>
    /// Shows or hides only the workshop group for the current difficulty.
    /// </summary>
    private void OnOffGroupWorkshop(bool in_isOn)
    {
        if (ReturnCurrentDifficulty() == 1)
        {
            groupWorkshopDiff1.SetActive(in_isOn);
        }
        else if (ReturnCurrentDifficulty() == 2)
        {
            groupWorkshopDiff2.SetActive(in_isOn);
        }
        else if (ReturnCurrentDifficulty() == 3)
        {
            groupWorkshopDiff3.SetActive(in_isOn);
        }
        else if (ReturnCurrentDifficulty() == 4)
        {
            groupWorkshopDiff4.SetActive(in_isOn);
        }
        else if (ReturnCurrentDifficulty() == 5)
        {
            groupWorkshopDiff5.SetActive(in_isOn);
        }
    }

    /// <summary>
    /// Only the arrival is handled here; the spaceship goes back to its start through the
    /// ResetToBeginning calls at the top of the next round.
    /// </summary>
    private void RunSpaceshipTPosition(bool in_isInScreen)
    {
        if (in_isInScreen)
        {
            if (ReturnCurrentDifficulty() == 1)
            {
                tPositionSpaceshipDiff1.PlayForward();
            }
            else if (ReturnCurrentDifficulty() == 2)
            {
                tPositionSpaceshipDiff2.PlayForward();
            }
            else if (ReturnCurrentDifficulty() == 3)
            {
                tPositionSpaceshipDiff3.PlayForward();
            }
            else if (ReturnCurrentDifficulty() == 4)
            {
                tPositionSpaceshipDiff4.PlayForward();
            }
            else if (ReturnCurrentDifficulty() == 5)
            {
                tPositionSpaceshipDiff5.PlayForward();
            }
        }
    }

    /// <summary>
    /// Opening plays the current difficulty's door rotation forward and closing plays it in
    /// reverse.
    /// </summary>
    private void RunEngineDoorTRotation(bool in_isOpenDoor)
    {
        if (in_isOpenDoor)
        {
            if (ReturnCurrentDifficulty() == 1)
            {
                tRotationDoorDiff1.PlayForward();
            }
            else if (ReturnCurrentDifficulty() == 2)
            {
                tRotationDoorDiff2.PlayForward();
            }
            else if (ReturnCurrentDifficulty() == 3)
            {
                tRotationDoorDiff3.PlayForward();
            }
            else if (ReturnCurrentDifficulty() == 4)
            {
                tRotationDoorDiff4.PlayForward();
            }
            else if (ReturnCurrentDifficulty() == 5)
            {
                tRotationDoorDiff5.PlayForward();
            }
        }
        else
        {
            if (ReturnCurrentDifficulty() == 1)
            {
                tRotationDoorDiff1.PlayReverse();
            }
            else if (ReturnCurrentDifficulty() == 2)
            {
                tRotationDoorDiff2.PlayReverse();
            }
            else if (ReturnCurrentDifficulty() == 3)
            {
                tRotationDoorDiff3.PlayReverse();
            }
            else if (ReturnCurrentDifficulty() == 4)
            {
                tRotationDoorDiff4.PlayReverse();
            }
            else if (ReturnCurrentDifficulty() == 5)
            {
                tRotationDoorDiff5.PlayReverse();
            }
        }
    }

    /// <summary>
    /// Same selection as the rotation, but every slide tween in the difficulty's array is played.
    /// </summary>
    private void RunEngineDoorTPosition(bool in_isOpenDoor)
    {
        if (in_isOpenDoor)
        {
            if (ReturnCurrentDifficulty() == 1)
            {
                foreach (TweenPosition _tp in tPositionDoorListDiff1)
                {
                    _tp.PlayForward();
                }
            }
            else if (ReturnCurrentDifficulty() == 2)
            {
                foreach (TweenPosition _tp in tPositionDoorListDiff2)
                {
                    _tp.PlayForward();
                }
            }
            else if (ReturnCurrentDifficulty() == 3)
            {
                foreach (TweenPosition _tp in tPositionDoorListDiff3)
                {
                    _tp.PlayForward();
                }
            }
            else if (ReturnCurrentDifficulty() == 4)
            {
                foreach (TweenPosition _tp in tPositionDoorListDiff4)
                {
                    _tp.PlayForward();
                }
            }
            else if (ReturnCurrentDifficulty() == 5)
            {
                foreach (TweenPosition _tp in tPositionDoorListDiff5)
                {
                    _tp.PlayForward();
                }
            }
        }
        else
        {
            if (ReturnCurrentDifficulty() == 1)
            {
                foreach (TweenPosition _tp in tPositionDoorListDiff1)
                {
                    _tp.PlayReverse();
                }
            }
            else if (ReturnCurrentDifficulty() == 2)
            {
                foreach (TweenPosition _tp in tPositionDoorListDiff2)
                {
                    _tp.PlayReverse();
                }
            }
            else if (ReturnCurrentDifficulty() == 3)
            {
                foreach (TweenPosition _tp in tPositionDoorListDiff3)
                {
                    _tp.PlayReverse();
                }
            }
            else if (ReturnCurrentDifficulty() == 4)
            {
                foreach (TweenPosition _tp in tPositionDoorListDiff4)
                {
                    _tp.PlayReverse();
                }
            }
            else if (ReturnCurrentDifficulty() == 5)
            {
                foreach (TweenPosition _tp in tPositionDoorListDiff5)
                {
                    _tp.PlayReverse();
                }
            }
        }
    }

    /// <summary>
    /// Fills the correct-answer panel that is shown after a wrong answer. One empty slot: its value
    /// is the total minus the given side, so total 7 with left "3" shows "3 + ? = 7" and slot 4.
    /// Both empty: the first of row_1+row_2, row_1+answer, row_2+answer that equals the total is
    /// used. Both given with difficulty 3 to 5: the first ordered pair of the five values that sums
    /// to the total is used. Both given at difficulty 1 or 2: both panels stay hidden.
    /// </summary>
    private void SetUpCorrectAnswer(GameManager_EngineSlotter_Proto.ResponseQuestion_P282 in_question)
    {
        int _answer = int.Parse(in_question.question);
        int _answer1 = int.Parse(in_question.question_multiplier_1);
        int _answer2 = int.Parse(in_question.question_multiplier_2);

        // turn off all sections
        only1AnswerParent.SetActive(false);
        got2AnswerParent.SetActive(false);

        if (in_question.question_multiplier_1 == "0" && in_question.question_multiplier_2 != "0") 
        {
            only1AnswerParent.SetActive(true);
            only1AnswerSlotLabelClass.text = (_answer - _answer2).ToString();
            answerDisplayLabelClass.text = "? + " + _answer2.ToString() + " = " + _answer.ToString();
            Debug.Log(_answer.ToString() + ", left empty, answer: " + only1AnswerSlotLabelClass.text);
        }
        else if (in_question.question_multiplier_1 != "0" && in_question.question_multiplier_2 == "0") 
        {
            only1AnswerParent.SetActive(true);
            only1AnswerSlotLabelClass.text = (_answer - _answer1).ToString();
            answerDisplayLabelClass.text = _answer1 + " + ? = " + _answer.ToString();
            Debug.Log(_answer.ToString() + ", right empty, answer: " + only1AnswerSlotLabelClass.text);
        }
        else if (in_question.question_multiplier_1 == "0" && in_question.question_multiplier_2 == "0") 
        {
            answerDisplayLabelClass.text = "? + ? = " + _answer.ToString();
            got2AnswerParent.SetActive(true);
            int _row1 = int.Parse(in_question.question_row_1);
            int _row2 = int.Parse(in_question.question_row_2);
            int _answer3 = int.Parse(in_question.answer);
            if (_answer == _row1 + _row2) 
            {
                leftAnswerSlotLabelClass.text = _row1.ToString();
                rightAnswerSlotLabelClass.text = _row2.ToString();
            }
            else if (_answer == _row1 + _answer3) 
            {
                leftAnswerSlotLabelClass.text = _row1.ToString();
                rightAnswerSlotLabelClass.text = _answer3.ToString();
            }
            else if (_answer == _row2 + _answer3) 
            {
                leftAnswerSlotLabelClass.text = _row2.ToString();
                rightAnswerSlotLabelClass.text = _answer3.ToString();
            }
            else 
            {
                Debug.Log("error set up answer");
            }
            Debug.Log(_answer.ToString() + ", left and right empty and 3 options, left: "+leftAnswerSlotLabelClass.text+", right: "+rightAnswerSlotLabelClass.text);
        }
        else if ((ReturnCurrentDifficulty() == 3 || ReturnCurrentDifficulty() == 4 || ReturnCurrentDifficulty() == 5) && 
            (in_question.question_multiplier_1 != "0" && in_question.question_multiplier_2 != "0")) 
        {
            Debug.Log("left and right unlocked and 5 options");
            answerDisplayLabelClass.text = "? + ? = " + _answer.ToString();
            got2AnswerParent.SetActive(true);
            int[] _allAnswers = new int[5];
            _allAnswers[0] = _answer1;
            _allAnswers[1] = _answer2;
            _allAnswers[2] = int.Parse(in_question.question_row_1);
            _allAnswers[3] = int.Parse(in_question.question_row_2);
            _allAnswers[4] = int.Parse(in_question.answer);
            int _left = 0;
            int _right = 0;
            bool _breakPlease = false;
            // Pairs are tried with i ascending and, for each i, j ascending, skipping j == i. With
            // values 2, 3, 6, 1, 4 and total 7, the first hit is i = 1, j = 4, giving left 3 and
            // right 4. If no pair matches, the labels keep the last pair tried, answer and row_2.
            for (int i = 0; i < _allAnswers.Length; i++) 
            {
                for (int j = 0; j < _allAnswers.Length; j++) 
                {
                    if (j != i) 
                    {
                        _left = _allAnswers[i];
                        _right = _allAnswers[j];
                        if (_answer == _left + _right) 
                        {
                            _breakPlease = true;
                            break;
                        }
                    }
                }
                if (_breakPlease) 
                {
                    break;
                }
            }
            leftAnswerSlotLabelClass.text = _left.ToString();
            rightAnswerSlotLabelClass.text = _right.ToString();
            Debug.Log(_answer.ToString() + ", set up two unlock answer, left: "+_left+", right: "+_right);
        }
    }

    /// <summary>
    /// These two swap which of two sprites is drawn and move the label under the visible one at the
    /// same local offset.
    /// </summary>
    public void DisableSelfEnableParent(UI2DSprite parent, UI2DSprite self, UILabel label) {
        parent.enabled = true;
        self.enabled = false;
        label.transform.SetParent(parent.transform);
        label.transform.localPosition = new Vector3(0.0f, -16.0f, 0.0f);
    }

    public void EnableSelfDisableParent(UI2DSprite parent, UI2DSprite self, UILabel label) {
        parent.enabled = false;
        self.enabled = true;
        label.transform.SetParent(self.transform);
        label.transform.localPosition = new Vector3(0.0f, -16.0f, 0.0f);
    }

    /// <summary>
    /// Only raises the flag; the coroutine waiting on it decides what the tap means and clears it.
    /// </summary>
    public void TapButtonSubmit()
    {
        tappedSubmit = true;
    }

    public void DragOn()
    {
        isDragging = true;
    }

    public void DragOff()
    {
        isDragging = false;
    }

    /// <summary>
    /// Plays the slotting sound and then the number voice-over for the dropped label's text, if one
    /// exists for it.
    /// </summary>
    public void PlaySoundSlotPower(GameObject in_labelObject)
    {
        GetSoundManager().PlaySoundEffect(clipSlottingPower);

        VoiceOverAssetBundleHandler.AudioClipData _clip = numberVoiceOverHandler.GetVoiceOverDataByContext(in_labelObject.GetComponent<UILabel>().text);
        if (_clip != null) 
        {
            float _clipLength = gameVoiceOverHandler.PlayVoiceOver(_clip);
        }
    }

    //waves answer
    private IEnumerator waveanswer()
    {
        answer1child.gameObject.SetActive(false);
        answer2child.gameObject.SetActive(false);
        answer3child.gameObject.SetActive(false);
        yield return new WaitForSeconds(2f);
        answer1child.gameObject.SetActive(true);
        yield return new WaitForSeconds(wavedelay);
        answer2child.gameObject.SetActive(true);
        yield return new WaitForSeconds(wavedelay);
        answer3child.gameObject.SetActive(true);

    }
    /// <summary>
    /// One full round: set up the labels and panels, play the arrival animations, take drag input
    /// until a valid submit or a timeout, then close the door and call SubmitAnswer.
    /// </summary>
    private IEnumerator GameLoopAnswerInput(bool isTutorial = false)
    {
        // The body starts on the next frame, after the caller has returned.
        yield return null;


        GameManager_EngineSlotter_Proto.ResponseQuestion_P282 _question = GetCurrentQuestion();

        bool dragEnd = false;


        float timer = timeLimitPerQuestion;

        submitButtonObject.transform.localScale = Vector3.zero;

        #region disable or enable some things first
        // The slot that cannot take a drop is tinted grey at 175/255 of full brightness, about 69
        // percent.
        if (ReturnCurrentDifficulty() == 1)
        {
            Debug.Log("on right only");
            isOnRight = true;
            isOnLeft = false;

            objectQuestionSide1.GetComponent<UI2DSprite>().color = new Color( 175 / 255f,  175 / 255f,  175 / 255f,  255 / 255f);
            objectQuestionSide2.GetComponent<UI2DSprite>().color = Color.white;
        }
        else if (ReturnCurrentDifficulty() == 2)
        {
            Debug.Log("on left only");
            isOnRight = false;
            isOnLeft = true;

            objectQuestionSide1.GetComponent<UI2DSprite>().color = Color.white;
            objectQuestionSide2.GetComponent<UI2DSprite>().color = new Color( 175 / 255f,  175 / 255f,  175 / 255f,  255 / 255f);
        }
        else if (ReturnCurrentDifficulty() == 3 || ReturnCurrentDifficulty() == 4 || ReturnCurrentDifficulty() == 5)
        {
            Debug.Log("on left and right");
            isOnRight = true;
            isOnLeft = true;

            objectQuestionSide1.GetComponent<UI2DSprite>().color = Color.white;
            objectQuestionSide2.GetComponent<UI2DSprite>().color = Color.white;
        }
        #endregion
        OnOffGroupWorkshop(true);

        // The question values are copied into the labels, and from here on the labels are the only
        // record of what the player has placed.
        labelQuestionTotal.text = _question.question;
        labelQuestionSide1.text = _question.question_multiplier_1;
        labelQuestionSide2.text = _question.question_multiplier_2;
        labelAnswer1.text = _question.question_row_1;
        labelAnswer2.text = _question.question_row_2;
        labelAnswer3.text = _question.answer;

        spriteGaugeTimer.fillAmount = 1.0f;

        GameObject[] smokeObjects = tweenSmokeRight;
        for (int i = 0; i < smokeObjects.Length; i++) {
            smokeObjects[i].SetActive(false);
        }
        smokeObjects = tweenSmokeWrong;
        for (int i = 0; i < smokeObjects.Length; i++) {
            smokeObjects[i].SetActive(false);
        }

        // Option scale tweens and sprites are reset, since the previous round may have used
        // options up and disabled their sprites.
        objectAnswer1.GetComponent<TweenScale>().ResetToBeginning();
        objectAnswer2.GetComponent<TweenScale>().ResetToBeginning();
        objectAnswer3.GetComponent<TweenScale>().ResetToBeginning();

        answer1child.enabled = true;
        answer2child.enabled = true;
        answer3child.enabled = true;

        // The second child under each slot's parent is switched off here and is switched off and
        // on again after each drop, so its components run their enable logic again.
        labelQuestionSide1.transform.parent.GetChild(1).gameObject.SetActive(false);
        labelQuestionSide2.transform.parent.GetChild(1).gameObject.SetActive(false);

        // set up answer here, for both normal and adaptive
        SetUpCorrectAnswer(_question);
        
        // For example a total of "7" looks up the voice-over for that text.
        questionAudioClipData = numberVoiceOverHandler.GetVoiceOverDataByContext(labelQuestionTotal.text);

        // when not tutorial
        if (!isTutorial) 
        {
            spriteGaugeTimer.GetComponent<TweenColor>().PlayForward();
        }

        CheckLabeledObjects();
        
        // All five arrival tweens are rewound so the one played below starts from its off-screen
        // position again.
        tPositionSpaceshipDiff1.ResetToBeginning();
        tPositionSpaceshipDiff2.ResetToBeginning();
        tPositionSpaceshipDiff3.ResetToBeginning();
        tPositionSpaceshipDiff4.ResetToBeginning();
        tPositionSpaceshipDiff5.ResetToBeginning();
        // wait for screen fade out
        StartCoroutine(ScreenCoverFadeOut());
        yield return new WaitForSeconds(1.0f);

        GetSoundManager().PlaySoundEffect(clipVehicleComingIn);
        RunSpaceshipTPosition(true);

        // wait for spaceship animation
        yield return new WaitForSeconds(delaySpaceship);

        TweenPosition[] workshopPositionTweens = listTweenPositionWorkshop;
        for (int i = 0; i < workshopPositionTweens.Length; i++)
        {
            workshopPositionTweens[i].PlayForward();
        }

        TweenScale[] bruh = listTweenScaleWorkshop;
        for (int i = 0; i < bruh.Length; i++)
        {
            bruh[i].PlayForward();
        }

        yield return new WaitForSeconds(delayBeforeGameStart);

        // The workshop group is hidden once its tweens have had delayBeforeGameStart to play.
        OnOffGroupWorkshop(false);

        GetSoundManager().PlaySoundEffect(clipEngineOpen);
        // Door rotation and trays start together; the slide starts only after the rotation wait,
        // and input opens after the slide wait.
        RunEngineDoorTRotation(true);

        TweenPosition[] openingTrayTweens = tweenPositionTray;
        for (int i = 0; i < openingTrayTweens.Length; i++)
        {
            openingTrayTweens[i].PlayForward();
        }
        yield return new WaitForSeconds(durationTweenDoorRotate);
        RunEngineDoorTPosition(true);
        yield return new WaitForSeconds(durationTweenDoorOpen);

        // On the first round the intro plays if it has not run yet, and it chains into the prompt;
        // on later rounds only the prompt plays. If the intro was already started by a tap, the
        // first round plays nothing automatically.
        if(ownQuestionIndex == 0 && isIntro)
        {
            StartCoroutine(RunIntroAudio());
        }
        else if(ownQuestionIndex != 0)
        {
            StartCoroutine(RunQuestionAudio());
        }

        isAbleQuestionAudio = true;

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
        TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);

        // Each step panel stays active until a submit tap, and the flag is cleared before each
        // step so one tap dismisses only one panel.
        if(isTutorial)
        {
            for (int i = 0; i < tutorialStepObjectList.Count; i++)
            {
                tappedSubmit = false;
                while (!tappedSubmit)
                {
                    tutorialStepObjectList[i].SetActive(true);
                    yield return null;
                }
                tutorialStepObjectList[i].SetActive(false);
            }
        }

        // Clears any tap left over from the tutorial steps or from before input opened, so it
        // cannot submit this round.
        tappedSubmit = isTimedOut = false;

        // This tint reads the player's difficulty text directly rather than
        // ReturnCurrentDifficulty.
        if (GetPlayerCurrentDifficulty() == "1" || GetPlayerCurrentDifficulty() == "2") 
        {
            labelQuestionSide1.transform.parent.GetComponent<UI2DSprite>().color = new Color(203 / 255f, 173 / 255f, 1.0f, 1.0f);
        }

        while (true)
        {
            // While dragging, the loop only notes that a drag happened; the drop check runs on the
            // first frame after release.
            if (isDragging)
            {
                dragEnd = true;
            }
            else
            {
                if (!isTutorial && 
                    hintscreen.transform.localScale != new Vector3(1f, 1f, 1f)
                    )
                {
                    timer -= Time.deltaTime;
                    spriteGaugeTimer.fillAmount = 1.0f * (timer / timeLimitPerQuestion);
                }

                // Each option within the radius of an enabled slot has its text swapped with the
                // slot's. Dropping "4" on an empty slot gives the slot "4" and the option "0",
                // which CheckLabeledObjects then blanks; dropping on a filled slot hands the old
                // value back to the option.
                if (dragEnd)
                {
                    dragEnd = false;

                    float _d = 0;

                    // check if one of the 3 answer is close to the question
                    if (isOnLeft) 
                    {
                        _d = Vector3.Distance(objectAnswer1.transform.localPosition, objectQuestionSide1.transform.localPosition);
                        if (_d < objectAnswerSwitchRadius)
                        {
                            string _temp = labelAnswer1.text;
                            labelAnswer1.text = labelQuestionSide1.text;
                            labelQuestionSide1.text = _temp;
                            GetSoundManager().PlaySoundEffect(clipAfterSlotting);
                            // The slot's position tween is restarted and its child toggled as
                            // feedback for the drop.
                            objectQuestionSide1.GetComponent<TweenPosition>().ResetToBeginning();
                            objectQuestionSide1.GetComponent<TweenPosition>().PlayForward();
                            labelQuestionSide1.transform.parent.GetChild(1).gameObject.SetActive(false);
                            labelQuestionSide1.transform.parent.GetChild(1).gameObject.SetActive(true);
                        }
                        _d = Vector3.Distance(objectAnswer2.transform.localPosition, objectQuestionSide1.transform.localPosition);
                        if (_d < objectAnswerSwitchRadius)
                        {
                            string _temp = labelAnswer2.text;
                            labelAnswer2.text = labelQuestionSide1.text;
                            labelQuestionSide1.text = _temp;
                            GetSoundManager().PlaySoundEffect(clipAfterSlotting);
                            objectQuestionSide1.GetComponent<TweenPosition>().ResetToBeginning();
                            objectQuestionSide1.GetComponent<TweenPosition>().PlayForward();
                            labelQuestionSide1.transform.parent.GetChild(1).gameObject.SetActive(false);
                            labelQuestionSide1.transform.parent.GetChild(1).gameObject.SetActive(true);

                        }
                        _d = Vector3.Distance(objectAnswer3.transform.localPosition, objectQuestionSide1.transform.localPosition);
                        if (_d < objectAnswerSwitchRadius)
                        {
                            string _temp = labelAnswer3.text;
                            labelAnswer3.text = labelQuestionSide1.text;
                            labelQuestionSide1.text = _temp;
                            GetSoundManager().PlaySoundEffect(clipAfterSlotting);
                            objectQuestionSide1.GetComponent<TweenPosition>().ResetToBeginning();
                            objectQuestionSide1.GetComponent<TweenPosition>().PlayForward();
                            labelQuestionSide1.transform.parent.GetChild(1).gameObject.SetActive(false);
                            labelQuestionSide1.transform.parent.GetChild(1).gameObject.SetActive(true);

                        }
                    }
                    if (isOnRight) 
                    {
                        _d = Vector3.Distance(objectAnswer1.transform.localPosition, objectQuestionSide2.transform.localPosition);
                        if (_d < objectAnswerSwitchRadius)
                        {
                            string _temp = labelAnswer1.text;
                            labelAnswer1.text = labelQuestionSide2.text;
                            labelQuestionSide2.text = _temp;
                            GetSoundManager().PlaySoundEffect(clipAfterSlotting);
                            objectQuestionSide2.GetComponent<TweenPosition>().ResetToBeginning();
                            objectQuestionSide2.GetComponent<TweenPosition>().PlayForward();
                            labelQuestionSide2.transform.parent.GetChild(1).gameObject.SetActive(false);
                            labelQuestionSide2.transform.parent.GetChild(1).gameObject.SetActive(true);

                        }
                        _d = Vector3.Distance(objectAnswer2.transform.localPosition, objectQuestionSide2.transform.localPosition);
                        if (_d < objectAnswerSwitchRadius)
                        {
                            string _temp = labelAnswer2.text;
                            labelAnswer2.text = labelQuestionSide2.text;
                            labelQuestionSide2.text = _temp;
                            GetSoundManager().PlaySoundEffect(clipAfterSlotting);
                            objectQuestionSide2.GetComponent<TweenPosition>().ResetToBeginning();
                            objectQuestionSide2.GetComponent<TweenPosition>().PlayForward();
                            labelQuestionSide2.transform.parent.GetChild(1).gameObject.SetActive(false);
                            labelQuestionSide2.transform.parent.GetChild(1).gameObject.SetActive(true);

                        }
                        _d = Vector3.Distance(objectAnswer3.transform.localPosition, objectQuestionSide2.transform.localPosition);
                        if (_d < objectAnswerSwitchRadius)
                        {
                            string _temp = labelAnswer3.text;
                            labelAnswer3.text = labelQuestionSide2.text;
                            labelQuestionSide2.text = _temp;
                            GetSoundManager().PlaySoundEffect(clipAfterSlotting);
                            objectQuestionSide2.GetComponent<TweenPosition>().ResetToBeginning();
                            objectQuestionSide2.GetComponent<TweenPosition>().PlayForward();
                            labelQuestionSide2.transform.parent.GetChild(1).gameObject.SetActive(false);
                            labelQuestionSide2.transform.parent.GetChild(1).gameObject.SetActive(true);

                        }
                    }




                }

                // Options return toward their start positions on every frame they are not dragged,
                // including the release frame after the drop check has read their positions.
                objectAnswer1.transform.localPosition = Vector3.Lerp(objectAnswer1.transform.localPosition, positionInitialOption1, objectAnswerReturnLerpRate * Time.deltaTime);
                objectAnswer2.transform.localPosition = Vector3.Lerp(objectAnswer2.transform.localPosition, positionInitialOption2, objectAnswerReturnLerpRate * Time.deltaTime);
                objectAnswer3.transform.localPosition = Vector3.Lerp(objectAnswer3.transform.localPosition, positionInitialOption3, objectAnswerReturnLerpRate * Time.deltaTime);

                CheckLabeledObjects();
            }

            // A tap is always consumed, but it only ends the loop when neither slot is "0";
            // otherwise the player keeps playing.
            if (tappedSubmit && !isDragging)
            {
                tappedSubmit = false;
                if (labelQuestionSide1.text != "0" && labelQuestionSide2.text != "0")
                {
                    break;
                }
            }

            // The timeout is checked after the submit, so a valid submit on the same frame still
            // counts as answered.
            if (timer < 0.0f)
            {
                isTimedOut = true;
                break;
            }

            yield return null;
        }

        // Closing runs the opening in reverse order: slide back, wait, rotate closed, wait, then
        // hand over to SubmitAnswer.
        TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);

        TweenPosition[] closingTrayTweens = tweenPositionTray;
        for (int i = 0; i < closingTrayTweens.Length; i++)
        {
            closingTrayTweens[i].PlayReverse();
        }

        objectAnswer1.GetComponent<TweenScale>().ResetToBeginning();
        objectAnswer2.GetComponent<TweenScale>().ResetToBeginning();
        objectAnswer3.GetComponent<TweenScale>().ResetToBeginning();
        // sound and closing door
        GetSoundManager().PlaySoundEffect(clipCharge, 0.7f);
        RunEngineDoorTPosition(false);

        yield return new WaitForSeconds(durationTweenDoorOpen);

        GetSoundManager().PlaySoundEffect(clipEngineOpen);
        RunEngineDoorTRotation(false);

        yield return new WaitForSeconds(durationTweenDoorRotate);

        SubmitAnswer();
    }

    /// <summary>
    /// The result is taken from the slot labels, not from the question data, so any pair that adds
    /// up is accepted: total 7 with slots 3 and 4, or 5 and 2, is correct. A timeout scores the
    /// round as wrong even when the sum is right.
    /// </summary>
    private IEnumerator GameResult(bool isTutorial = false)
    {
        isAbleQuestionAudio = false;

        JsonAnswer userAnswer = new JsonAnswer();

        GameManager_EngineSlotter_Proto.ResponseQuestion_P282 _question = GetCurrentQuestion();

        // The slots can be parsed because CheckLabeledObjects never leaves them empty; an unfilled
        // slot reads "0".
        int questionAnswer = int.Parse(labelQuestionTotal.text);
        int questionSide1 = int.Parse(labelQuestionSide1.text);
        int questionSide2 = int.Parse(labelQuestionSide2.text);

        bool isAnswerCorrect = questionSide1 + questionSide2 == questionAnswer;

        // Move Workshop
        yield return new WaitForSeconds(0.3f);
        OnOffGroupWorkshop(true);

        TweenPosition[] workshopPositionTweens = listTweenPositionWorkshop;
        for (int i = 0; i < workshopPositionTweens.Length; i++)
        {
            workshopPositionTweens[i].PlayReverse();
        }

        TweenScale[] workshopScaleTweens = listTweenScaleWorkshop;
        for (int i = 0; i < workshopScaleTweens.Length; i++)
        {
            workshopScaleTweens[i].PlayReverse();
        }

        yield return new WaitForSeconds(delayBeforeGameStart);

        // MoveSpaceship runs on its own while this waits shake, leave delay and 1.5 seconds, which
        // is 2.5 seconds with the defaults.
        StartCoroutine(MoveSpaceship(isAnswerCorrect && !isTimedOut));

        yield return new WaitForSeconds(spaceshipShakeDuration + spaceshipLeaveDelay + 1.5f);



        if (isAnswerCorrect && !isTimedOut)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            // Tutorial rounds never add to the correct count.
            if (isTutorial == false)
            {
                IncreaseUserCorrectCount();
            }

            userAnswer.answer = questionSide1 + " + " + questionSide2 + " = " + questionAnswer;
            userAnswer.correct = "1";

            ShowCorrect();

            StartCoroutine(ScreenCoverFadeIn());
            yield return new WaitForSeconds(0.8f);

            // Each tutorial result panel waits for a separate submit tap before the next one
            // appears.
            if (isTutorial)
            {
                objectTutorialResult[0].SetActive(true);
                tappedSubmit = false;
                yield return new WaitUntil(() => tappedSubmit);
                objectTutorialResult[0].SetActive(false);

                objectTutorialResult[2].SetActive(true);
                tappedSubmit = false;
                yield return new WaitUntil(() => tappedSubmit);
                objectTutorialResult[2].SetActive(false);
            }
        }
        else
        {
            if (isTimedOut)
            {
                userAnswer.answer = "Question was not answered on time.";
            }
            else
            {
                userAnswer.answer = questionSide1 + " + " + questionSide2 + " = " + questionAnswer;
            }

            GetSoundManager().PlaySoundEffect(losingSoundClip);
            GetSoundManager().PlaySoundEffect(clipAfterFail);

            userAnswer.correct = "0";

            ShowWrong();

            yield return new WaitForSeconds(1.5f);

            // After a wrong answer the correct-answer panel stays in for 3 seconds before going
            // out.
            answerDisplayScript.PlayCorrectPanelIn();

            yield return new WaitForSeconds(3f);

            answerDisplayScript.PlayCorrectPanelOut();

            yield return new WaitForSeconds(0.5f);

            StartCoroutine(ScreenCoverFadeIn());
            yield return new WaitForSeconds(0.8f);

            if (isTutorial)
            {
                objectTutorialResult[1].SetActive(true);
                tappedSubmit = false;
                yield return new WaitUntil(() => tappedSubmit);
                objectTutorialResult[1].SetActive(false);
            }
        }

        Debug.Log("User answer: " + userAnswer.answer);


        TweenPosition[] trayTweens = tweenPositionTray;
        for (int i = 0; i < trayTweens.Length; i++)
        {
            trayTweens[i].gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(0.5f);

        // Normal mode waits a fixed time. Adaptive mode waits at least one frame and then until
        // the feedback controller's animation has finished.
        if (GameSetting.IsNormalGameMode()) 
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode()) 
        {
            do 
            {
                yield return null;

            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
            
        }

        // Counted for tutorial rounds too, so the round after a tutorial no longer takes the intro
        // audio path.
        ownQuestionIndex = ownQuestionIndex + 1;

        // Outside the tutorial the answer is stored and shown on the progress bar. Only normal
        // mode then moves on from here, after updating the score.
        if (!isTutorial)
        {
            userAnswer.question_id = _question.id;
            AddUserAnswerIntoList(userAnswer);
            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

            if (GameSetting.IsNormalGameMode()) 
            {
                yield return new WaitForSeconds(0.5f);

                yield return StartCoroutine(UpdateUserScore());
                yield return new WaitForSeconds(0.2f);

                // In accuracy mode one wrong answer resets the correct count and ends the game
                // instead of moving to the next question.
                if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) 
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
        else
        {
            // A correct tutorial answer starts the real game; a wrong one resets the step index
            // and runs the tutorial round again.
            if (isAnswerCorrect)
            {
                StartGame();
            }
            else
            {
                tutorialIndex = 0;
                ProceedToGameTutorial();
            }
        }
    }

    /// <summary>
    /// Keeps the label conventions in step after any change: slots use "0" for empty and their
    /// objects are hidden, options turn "0" into an empty string with their sprite disabled, and a
    /// total of "0" hides the total.
    /// </summary>
    private void CheckLabeledObjects()
    {
        // A blanked option swapped into a slot leaves the slot empty again.
        if (labelQuestionSide1.text == string.Empty)
        {
            labelQuestionSide1.text = "0";
        }

        if (labelQuestionSide2.text == string.Empty)
        {
            labelQuestionSide2.text = "0";
        }

        objectQuestionTotal.SetActive(labelQuestionTotal.text != "0");
        objectQuestionSide1.SetActive(labelQuestionSide1.text != "0");
        objectQuestionSide2.SetActive(labelQuestionSide2.text != "0");

        if (labelAnswer1.text == "0")
        {
            answer1child.enabled = false;
            labelAnswer1.text = string.Empty;
        }

        if (labelAnswer2.text == "0")
        {
            answer2child.enabled = false;
            labelAnswer2.text = string.Empty;
        }

        if (labelAnswer3.text == "0")
        {
            answer3child.enabled = false;
            labelAnswer3.text = string.Empty;
        }

    }

    /// <summary>
    /// Shakes the current difficulty's spaceship and door object, then either sends the ship left
    /// with the success smoke or plays the failure smoke. After a wrong answer the ship stays where
    /// it is until the next round rewinds its tween.
    /// </summary>
    private IEnumerator MoveSpaceship(bool isCorrect)
    {
        yield return null;

        GetSoundManager().PlaySoundEffect(clipWin1);

        float timer = 0.0f;
        while (timer < spaceshipShakeDuration)
        {
            if (ReturnCurrentDifficulty() == 1)
            {
                tPositionSpaceshipDiff1.transform.localPosition += Vector3.up * spaceshipShakeStrength;
                tRotationDoorDiff1.transform.localPosition += Vector3.up * spaceshipShakeStrength;
            }
            else if (ReturnCurrentDifficulty() == 2)
            {
                tPositionSpaceshipDiff2.transform.localPosition += Vector3.up * spaceshipShakeStrength;
                tRotationDoorDiff2.transform.localPosition += Vector3.up * spaceshipShakeStrength;
            }
            else if (ReturnCurrentDifficulty() == 3)
            {
                tPositionSpaceshipDiff3.transform.localPosition += Vector3.up * spaceshipShakeStrength;
                tRotationDoorDiff3.transform.localPosition += Vector3.up * spaceshipShakeStrength;
            }
            else if (ReturnCurrentDifficulty() == 4)
            {
                tPositionSpaceshipDiff4.transform.localPosition += Vector3.up * spaceshipShakeStrength;
                tRotationDoorDiff4.transform.localPosition += Vector3.up * spaceshipShakeStrength;
            }
            else if (ReturnCurrentDifficulty() == 5)
            {
                tPositionSpaceshipDiff5.transform.localPosition += Vector3.up * spaceshipShakeStrength;
                tRotationDoorDiff5.transform.localPosition += Vector3.up * spaceshipShakeStrength;
            }

            yield return new WaitForSeconds(spaceshipShakeInterval);

            if (ReturnCurrentDifficulty() == 1)
            {
                tPositionSpaceshipDiff1.transform.localPosition += Vector3.down * spaceshipShakeStrength;
                tRotationDoorDiff1.transform.localPosition += Vector3.down * spaceshipShakeStrength;
            }
            else if (ReturnCurrentDifficulty() == 2)
            {
                tPositionSpaceshipDiff2.transform.localPosition += Vector3.down * spaceshipShakeStrength;
                tRotationDoorDiff2.transform.localPosition += Vector3.down * spaceshipShakeStrength;
            }
            else if (ReturnCurrentDifficulty() == 3)
            {
                tPositionSpaceshipDiff3.transform.localPosition += Vector3.down * spaceshipShakeStrength;
                tRotationDoorDiff3.transform.localPosition += Vector3.down * spaceshipShakeStrength;
            }
            else if (ReturnCurrentDifficulty() == 4)
            {
                tPositionSpaceshipDiff4.transform.localPosition += Vector3.down * spaceshipShakeStrength;
                tRotationDoorDiff4.transform.localPosition += Vector3.down * spaceshipShakeStrength;
            }
            else if (ReturnCurrentDifficulty() == 5)
            {
                tPositionSpaceshipDiff5.transform.localPosition += Vector3.down * spaceshipShakeStrength;
                tRotationDoorDiff5.transform.localPosition += Vector3.down * spaceshipShakeStrength;
            }

            yield return new WaitForSeconds(spaceshipShakeInterval);

            timer += spaceshipShakeInterval * 2.0f;
        }

        yield return new WaitForSeconds(spaceshipLeaveDelay);

        if (isCorrect)
        {
            GetSoundManager().PlaySoundEffect(clipWin2);
            GameObject[] smokeObjects = tweenSmokeRight;
            for (int i = 0; i < smokeObjects.Length; i++) {
                smokeObjects [i].SetActive(true);
                if (smokeObjects [i].GetComponent<TweenPosition> () != null) {
                    smokeObjects [i].GetComponent<TweenPosition> ().ResetToBeginning ();
                    smokeObjects [i].GetComponent<TweenPosition> ().PlayForward ();
                }

                if (smokeObjects [i].GetComponent<TweenAlpha> () != null) {
                    smokeObjects [i].GetComponent<TweenAlpha> ().ResetToBeginning ();
                    smokeObjects [i].GetComponent<TweenAlpha> ().PlayForward ();
                }

                if (smokeObjects [i].GetComponent<TweenScale> () != null) {
                    smokeObjects [i].GetComponent<TweenScale> ().ResetToBeginning ();
                    smokeObjects [i].GetComponent<TweenScale> ().PlayForward ();
                }
            }

            // Movement is scaled by deltaTime, so the exit speed does not depend on frame rate;
            // the loop stops on the first frame the x position is at or below -1500.
            float endPos = -1500.0f;
            if (ReturnCurrentDifficulty() == 1)
            {
                while (tPositionSpaceshipDiff1.transform.localPosition.x > endPos)
                {
                    tPositionSpaceshipDiff1.transform.localPosition += Vector3.left * Time.deltaTime * spaceshipLeaveSpeed;
                    yield return null;
                }
            }
            else if (ReturnCurrentDifficulty() == 2)
            {
                while (tPositionSpaceshipDiff2.transform.localPosition.x > endPos)
                {
                    tPositionSpaceshipDiff2.transform.localPosition += Vector3.left * Time.deltaTime * spaceshipLeaveSpeed;
                    yield return null;
                }
            }
            else if (ReturnCurrentDifficulty() == 3)
            {
                while (tPositionSpaceshipDiff3.transform.localPosition.x > endPos)
                {
                    tPositionSpaceshipDiff3.transform.localPosition += Vector3.left * Time.deltaTime * spaceshipLeaveSpeed;
                    yield return null;
                }
            }
            else if (ReturnCurrentDifficulty() == 4)
            {
                while (tPositionSpaceshipDiff4.transform.localPosition.x > endPos)
                {
                    tPositionSpaceshipDiff4.transform.localPosition += Vector3.left * Time.deltaTime * spaceshipLeaveSpeed;
                    yield return null;
                }
            }
            else if (ReturnCurrentDifficulty() == 5)
            {
                while (tPositionSpaceshipDiff5.transform.localPosition.x > endPos)
                {
                    tPositionSpaceshipDiff5.transform.localPosition += Vector3.left * Time.deltaTime * spaceshipLeaveSpeed;
                    yield return null;
                }
            }
        }
        else {
            GetSoundManager().PlaySoundEffect(clipFail);
            GameObject[] smokeObjects = tweenSmokeWrong;
            for (int i = 0; i < smokeObjects.Length; i++) {
                smokeObjects [i].SetActive(true);
                if (smokeObjects [i].GetComponent<TweenPosition> () != null) {
                    smokeObjects [i].GetComponent<TweenPosition> ().ResetToBeginning ();
                    smokeObjects [i].GetComponent<TweenPosition> ().PlayForward ();
                }

                if (smokeObjects [i].GetComponent<TweenAlpha> () != null) {
                    smokeObjects [i].GetComponent<TweenAlpha> ().ResetToBeginning ();
                    smokeObjects [i].GetComponent<TweenAlpha> ().PlayForward ();
                }
            }
        }
    }

    /// <summary>
    /// Alpha always starts at 0 and rises by rate times deltaTime each frame, then is set to
    /// exactly 1, because the last step can stop just under it.
    /// </summary>
    private IEnumerator ScreenCoverFadeIn()
    {
        StopCoroutine(ScreenCoverFadeOut());
        yield return null;

        spriteScreenCover.gameObject.SetActive(true);

        Color _tempColor = spriteScreenCover.color;
        for (float _opacity = 0.0f; _opacity < 1.0f; _opacity += spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
        {
            _tempColor.a = _opacity;
            spriteScreenCover.color = _tempColor;
            yield return null;
        }

        _tempColor.a = 1.0f;
        spriteScreenCover.color = _tempColor;
    }

    /// <summary>
    /// Alpha starts at 1 and falls each frame; the cover is then deactivated rather than left
    /// transparent, so it stops drawing until the next fade in.
    /// </summary>
    private IEnumerator ScreenCoverFadeOut()
    {
        StopCoroutine(ScreenCoverFadeIn());
        yield return null;

        Color _tempColor = spriteScreenCover.color;
        for (float _opacity = 1.0f; _opacity > 0.0f; _opacity -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
        {
            _tempColor.a = _opacity;
            spriteScreenCover.color = _tempColor;
            yield return null;
        }

        spriteScreenCover.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides every step and then shows the one at tutorialIndex if it is in range. During the
    /// tutorial the index then advances, so index 0 shows step 0 and becomes 1; in any other status
    /// it goes back to 0.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        foreach (GameObject _gameObject in tutorialStepObjectList)
        {
            _gameObject.SetActive(false);
        }

        if (tutorialIndex < tutorialStepObjectList.Count)
        {
            tutorialStepObjectList[tutorialIndex].SetActive(true);
        }

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            tutorialIndex = tutorialIndex + 1;
        }
        else
        {
            tutorialIndex = 0;
        }
    }
    
}
